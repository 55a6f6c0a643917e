/*
 * Reads the uncertainty results of a measurement back from the Uncertainty XML block that
 * XmlTQUncertaintySave writes. It finds the block, then copies each result element it contains
 * into the matching result property of the TQMeasurementObject, parsing the text with
 * XmlHelper.XmlToFloat. A result missing from the XML leaves its property as it was, so a result
 * that was skipped as NaN on save keeps whatever value the object already had.
 */
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Xml;
using System.Xml.Linq;

namespace Commander.Core.Database.Helper.TQ.Uncertainty.Xml
{
    /// <summary>
    /// Xml-Konvertierung von Uncertainty (Only RFC on this time)
    /// </summary>
    class XmlTQUncertaintyLoad
    {
        /// <summary>
        /// Returns CMD_DECL only for a null root; in every other case it returns CMD_OK, including
        /// a root with no Uncertainty block.
        /// </summary>
        internal static int LoadUncertaintyXml(XElement xroot, TQMeasurementObject measurement)
        {
            if (xroot != null)
            {
                XElement xElement = xroot;
                // The caller may pass either the Uncertainty element itself or a parent that holds
                // it as a child.
                if (xElement.Name != XmlTQUncertaintyConstants.XML_ROOT_UNCERTAINTY)
                {
                    xElement = xroot.SelectXElement(XmlTQUncertaintyConstants.XML_ROOT_UNCERTAINTY);
                }
                // If no block is found, nothing on the measurement changes, yet the result is
                // still CMD_OK.
                if (xElement != null)
                {
                    // The Info and Version elements are not read here; only the result values are
                    // loaded, each independently of the others.
                    var xitem = xElement.SelectXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_MASS);
                    if (xitem != null)
                        measurement.UncertaintyResultMass = XmlHelper.XmlToFloat(xitem.Value);

                    xitem = xElement.SelectXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_TIME);
                    if (xitem != null)
                        measurement.UncertaintyResultTime = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_TEMPERATURE);
                    if (xitem != null)
                        measurement.UncertaintyResultTemperature = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_CALIBRATIONFACTOR);
                    if (xitem != null)
                        measurement.UncertaintyResultCalibrationFactor = XmlHelper.XmlToFloat(xitem.Value);
                    // The Range element feeds UncertaintyResultCalibrationRange, the one result
                    // whose element name differs from its property name.
                    xitem = xElement.SelectXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_RANGE);
                    if (xitem != null)
                        measurement.UncertaintyResultCalibrationRange = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_MIXING);
                    if (xitem != null)
                        measurement.UncertaintyResultMixing = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_TRACERLOSS);
                    if (xitem != null)
                        measurement.UncertaintyResultTracerLoss = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_FLOWSTEADINESS);
                    if (xitem != null)
                        measurement.UncertaintyResultFlowSteadiness = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_RESIDUALERRORS);
                    if (xitem != null)
                        measurement.UncertaintyResultResidualErrors = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_SIGNALTONOISE);
                    if (xitem != null)
                        measurement.UncertaintyResultSignalToNoise = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_BASE);
                    if (xitem != null)
                        measurement.UncertaintyResultBase = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_SAMPLING);
                    if (xitem != null)
                        measurement.UncertaintyResultSampling = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_LIMITS);
                    if (xitem != null)
                        measurement.UncertaintyResultLimits = XmlHelper.XmlToFloat(xitem.Value);
                }

                return (int)Commander.Core.Base.Constants.CmdErrors.CMD_OK;
            }
            return (int)Commander.Core.Base.Constants.CmdErrors.CMD_DECL;
        }
    }
}

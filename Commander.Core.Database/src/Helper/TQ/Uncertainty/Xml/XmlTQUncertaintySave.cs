/*
 * Writes the uncertainty results of a measurement as an Uncertainty XML block, the inverse of
 * XmlTQUncertaintyLoad. Nothing is written unless IsSave is set on the uncertainty parameters of
 * the measurement setup. The block gets an Info element carrying
 * TQUncertaintyConstants.UNCERTAINTY_VERSION, then one element for each result that is not NaN.
 * Each value is formatted with XmlHelper.FloatToXml and named from XmlTQUncertaintyConstants.
 */
using Commander.Core.Database.Helper.TQ.Uncertainty.Constants;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Xml;
using System.Xml.Linq;

namespace Commander.Core.Database.Helper.TQ.Uncertainty.Xml
{
    /// <summary>
    /// Xml-Konvertierung von Uncertainty (Nur von der RFC genutzt)
    /// </summary>
    class XmlTQUncertaintySave
    {
        /// <summary>
        /// Every path returns CMD_OK. measurement, MeasurementSetup and UncertaintyParam are
        /// dereferenced without a check, and xroot is too once IsSave is true.
        /// </summary>
        internal static int SaveUncertaintyXml(XElement xroot, TQMeasurementObject measurement)
        {
            // With IsSave false the call writes nothing but still reports CMD_OK, so the return
            // value does not distinguish a skipped save from a written one.
            if (!measurement.MeasurementSetup.UncertaintyParam.IsSave)
            {
                return (int)Commander.Core.Base.Constants.CmdErrors.CMD_OK;
            }
            XElement xElement = xroot;
            // If xroot is already the Uncertainty element, the results go straight into it;
            // otherwise a new Uncertainty child is created under xroot.
            if (xElement.Name != XmlTQUncertaintyConstants.XML_ROOT_UNCERTAINTY)
            {
                xElement = xroot.AddXElement(XmlTQUncertaintyConstants.XML_ROOT_UNCERTAINTY);
            }
            // Info and its Version come before the results; XmlTQUncertaintyLoad does not read
            // them.
            var xinfo = xElement.AddXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_INFO);
            xinfo.AddXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_VERSION, TQUncertaintyConstants.UNCERTAINTY_VERSION);
            // Each result is written only when it is not NaN. An omitted element makes
            // XmlTQUncertaintyLoad leave the matching property unchanged.
            if (!double.IsNaN(measurement.UncertaintyResultMass))
                xElement.AddXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_MASS, XmlHelper.FloatToXml(measurement.UncertaintyResultMass));
            if (!double.IsNaN(measurement.UncertaintyResultTime))
                xElement.AddXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_TIME, XmlHelper.FloatToXml(measurement.UncertaintyResultTime));
            if (!double.IsNaN(measurement.UncertaintyResultTemperature))
                xElement.AddXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_TEMPERATURE, XmlHelper.FloatToXml(measurement.UncertaintyResultTemperature));
            if (!double.IsNaN(measurement.UncertaintyResultCalibrationFactor))
                xElement.AddXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_CALIBRATIONFACTOR, XmlHelper.FloatToXml(measurement.UncertaintyResultCalibrationFactor));
            // UncertaintyResultCalibrationRange is written under the Range name, which the loader
            // maps back to the same property.
            if (!double.IsNaN(measurement.UncertaintyResultCalibrationRange))
                xElement.AddXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_RANGE, XmlHelper.FloatToXml(measurement.UncertaintyResultCalibrationRange));
            if (!double.IsNaN(measurement.UncertaintyResultMixing))
                xElement.AddXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_MIXING, XmlHelper.FloatToXml(measurement.UncertaintyResultMixing));
            if (!double.IsNaN(measurement.UncertaintyResultTracerLoss))
                xElement.AddXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_TRACERLOSS, XmlHelper.FloatToXml(measurement.UncertaintyResultTracerLoss));
            if (!double.IsNaN(measurement.UncertaintyResultFlowSteadiness))
                xElement.AddXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_FLOWSTEADINESS, XmlHelper.FloatToXml(measurement.UncertaintyResultFlowSteadiness));
            if (!double.IsNaN(measurement.UncertaintyResultResidualErrors))
                xElement.AddXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_RESIDUALERRORS, XmlHelper.FloatToXml(measurement.UncertaintyResultResidualErrors));
            if (!double.IsNaN(measurement.UncertaintyResultSignalToNoise))
                xElement.AddXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_SIGNALTONOISE, XmlHelper.FloatToXml(measurement.UncertaintyResultSignalToNoise));
            if (!double.IsNaN(measurement.UncertaintyResultBase))
                xElement.AddXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_BASE, XmlHelper.FloatToXml(measurement.UncertaintyResultBase));
            if (!double.IsNaN(measurement.UncertaintyResultSampling))
                xElement.AddXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_SAMPLING, XmlHelper.FloatToXml(measurement.UncertaintyResultSampling));
            if (!double.IsNaN(measurement.UncertaintyResultLimits))
                xElement.AddXElement(XmlTQUncertaintyConstants.XML_UNCERTAINTY_LIMITS, XmlHelper.FloatToXml(measurement.UncertaintyResultLimits));
            return (int)Commander.Core.Base.Constants.CmdErrors.CMD_OK;
        }
    }
}

/*
 * Loads uncertainty parameters from an UncertaintyParam XML block into either a measurement or a
 * calibration parameter object. Both methods follow the same path: find the block and record in
 * IsSave whether it exists. They then read the Info/Version text and the Creation and ID values,
 * followed by the kind-specific values, and finally clear Modified. Each value element is
 * optional, so an absent element leaves its property unchanged. The two methods differ only in the
 * target type and in the set of value elements they read.
 */
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Xml;
using System.Xml.Linq;

namespace Commander.Core.Database.Helper.TQ.UncertaintyParam.Xml
{
    /// <summary>
    /// Xml-Konvertierung von UncertaintyParam (Nur von der RFC genutzt)
    /// </summary>
    class XmlTQUncertaintyParamLoad
    {
        /// <summary>
        /// Returns CMD_DECL for a null root, leaving the object untouched. Otherwise it returns
        /// CMD_OK, whether or not a parameter block was found.
        /// </summary>
        internal static int LoadUncertaintyParamMeasurementXml(XElement xroot, TQUncertaintyParamMeasurementObject uncertaintyparam)
        {
            if (xroot != null)
            {
                XElement xElement = xroot;
                // Accepts the UncertaintyParam element itself or a parent that holds it as a
                // child.
                if (xElement.Name != XmlTQUncertaintyParamConstants.XML_ROOT_UNCERTAINTYPARAM)
                {
                    xElement = xroot.SelectXElement(XmlTQUncertaintyParamConstants.XML_ROOT_UNCERTAINTYPARAM);
                }
                // IsSave is reset before the search, so an object loaded from XML without a
                // parameter block ends with IsSave false even if it was true before.
                // XmlTQUncertaintySave checks a flag of this name before writing any results.
                uncertaintyparam.IsSave = false;
                if (xElement != null)
                {
                    uncertaintyparam.IsSave = true;
                    // Version is taken from Info/Version as raw text without parsing; a missing
                    // Info or Version element keeps the previous Version.
                    var xinfo = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_INFO);
                    if (xinfo != null)
                    {
                        var xc = xinfo.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_VERSION);
                        if (xc != null)
                            uncertaintyparam.Version = xc.Value;
                    }
                    // XmlHelper parses Creation as a date and time and ID as a Guid.
                    var xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_CREATION);
                    if (xitem != null)
                        uncertaintyparam.CreationTime = XmlHelper.XmlToDateTime(xitem.Value);

                    xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_ID);
                    if (xitem != null)
                        uncertaintyparam.ID = XmlHelper.XmlToGuid(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_UNCERTAINTY_TRACERAMOUNT);
                    if (xitem != null)
                        uncertaintyparam.UncertaintyTracerAmount = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_UNCERTAINTY_LIMIT);
                    if (xitem != null)
                        uncertaintyparam.UncertaintyLimit = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_UNCERTAINTY_MIXINGONEPROBEONLY);
                    if (xitem != null)
                        uncertaintyparam.UncertaintyMixingOneProbeOnly = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_UNCERTAINTY_INTERVALTIME);
                    if (xitem != null)
                        uncertaintyparam.UncertaintyIntervalTime = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_UNCERTAINTY_TRACERLOSS);
                    if (xitem != null)
                        uncertaintyparam.UncertaintyTracerLoss = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_UNCERTAINTY_FLOWSTEADINESS);
                    if (xitem != null)
                        uncertaintyparam.UncertaintyFlowSteadiness = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_UNCERTAINTY_RESIDUALERRORS);
                    if (xitem != null)
                        uncertaintyparam.UncertaintyResidualErrors = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_UNCERTAINTY_TEMPERATURE);
                    if (xitem != null)
                        uncertaintyparam.UncertaintyTemperature = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_UNCERTAINTY_DELTATEMPERATURE);
                    if (xitem != null)
                        uncertaintyparam.UncertaintyDeltaTemperature = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_RESOLUTION_PROBE);
                    if (xitem != null)
                        uncertaintyparam.ResolutionProbe = XmlHelper.XmlToFloat(xitem.Value);
                    // Modified is cleared after every assignment, so whatever the property setters
                    // do to it, the loaded object ends the call unmodified. When no block is
                    // found, Modified is not touched.
                    uncertaintyparam.Modified = false;
                }

                return (int)Commander.Core.Base.Constants.CmdErrors.CMD_OK;
            }
            return (int)Commander.Core.Base.Constants.CmdErrors.CMD_DECL;
        }

        /// <summary>
        /// Same flow and return codes as LoadUncertaintyParamMeasurementXml, but this method reads
        /// the flask, pipette, operator and calibration-solution values instead of the measurement
        /// values.
        /// </summary>
        internal static int LoadUncertaintyParamCalibrationXml(XElement xroot, TQUncertaintyParamCalibrationObject uncertaintyparam)
        {
            if (xroot != null)
            {
                XElement xElement = xroot;
                if (xElement.Name != XmlTQUncertaintyParamConstants.XML_ROOT_UNCERTAINTYPARAM)
                {
                    xElement = xroot.SelectXElement(XmlTQUncertaintyParamConstants.XML_ROOT_UNCERTAINTYPARAM);
                }
                // As in the measurement loader, IsSave ends true only when an UncertaintyParam
                // block exists at or under xroot.
                uncertaintyparam.IsSave = false;
                if (xElement != null)
                {
                    uncertaintyparam.IsSave = true;
                    var xinfo = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_INFO);
                    if (xinfo != null)
                    {
                        var xc = xinfo.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_VERSION);
                        if (xc != null)
                            uncertaintyparam.Version = xc.Value;
                    }
                    var xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_CREATION);
                    if (xitem != null)
                        uncertaintyparam.CreationTime = XmlHelper.XmlToDateTime(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_ID);
                    if (xitem != null)
                        uncertaintyparam.ID = XmlHelper.XmlToGuid(xitem.Value);
                    // Each calibration value is read independently, so a block may carry any
                    // subset of them.
                    xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_TOLERANCE_FLASK);
                    if (xitem != null)
                        uncertaintyparam.ToleranceFlask = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_TOLERANCE_PIPETTE);
                    if (xitem != null)
                        uncertaintyparam.TolerancePipette = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_UNCERTAINTY_OPERATOR);
                    if (xitem != null)
                        uncertaintyparam.UncertaintyOperator = XmlHelper.XmlToFloat(xitem.Value);
                    xitem = xElement.SelectXElement(XmlTQUncertaintyParamConstants.XML_UNCERTAINTYPARAM_UNCERTAINTY_CALIBRATIONSOLUTION);
                    if (xitem != null)
                        uncertaintyparam.UncertaintyCalibrationSolution = XmlHelper.XmlToFloat(xitem.Value);
                    // Cleared last for the same reason as in the measurement loader.
                    uncertaintyparam.Modified = false;
                }

                return (int)Commander.Core.Base.Constants.CmdErrors.CMD_OK;
            }
            return (int)Commander.Core.Base.Constants.CmdErrors.CMD_DECL;
        }

    }
}

/*
 * Writes measurement and calibration uncertainty parameters to XML under an UncertaintyParam
 * element: first an Info block with version, creation time and ID, then the values. Both methods
 * skip writing when the uncertainty module is off and the object is not flagged to be saved, but
 * they still clear Modified. Both return 0 on every path.
 */
using System;

namespace Commander.Core.Database.Helper.TQ.UncertaintyParam.Xml
{
    using System.Xml.Linq;

    using Commander.Core.Base.Model.Config;
    using Commander.Core.Database.Models.Items.TQ;

    using Melvato.Core.Common.Helpers.Xml;

    using static Commander.Core.Database.Helper.TQ.UncertaintyParam.Constants.TQUncertaintyParamConstants;

    internal class XmlTQUncertaintyParamSave
    {
        #region Methods

        #region Internal

        /// <summary>
        /// Writes the measurement-side values, each as a float via FloatToXml, directly under the
        /// UncertaintyParam element.
        /// </summary>
        internal static int SaveUncertaintyParamMeasurementXml(XElement xroot, TQUncertaintyParamMeasurementObject uncertaintyparam)
        {
            // Either the enabled uncertainty module or IsSave is enough to write. When neither
            // holds, nothing is added to xroot, yet the object is still marked unmodified.
            if (!ConfigSession.Instance.ModuleUncertainty && !uncertaintyparam.IsSave)
            {
                uncertaintyparam.Modified = false;
                return 0;
            }

            var xroot1 = xroot;
            // Element names are literal strings here. If xroot is not an UncertaintyParam element,
            // a new child of that name receives the data.
            if (xroot1.Name != "UncertaintyParam")
            {
                xroot1 = xroot.AddXElement("UncertaintyParam");
            }
            var xelement = xroot1.AddXElement("Info");
            _ = xelement.AddXElement("Version", UNCERTAINTYPARAM_VERSION);
            _ = xelement.AddXElement("Creation", uncertaintyparam.CreationTime.DateTimeToXml());
            _ = xelement.AddXElement("ID", uncertaintyparam.ID.GuidToXml());
            _ = xroot1.AddXElement("UncertaintyTracerAmount", uncertaintyparam.UncertaintyTracerAmount.FloatToXml());
            _ = xroot1.AddXElement("UncertaintyLimit", uncertaintyparam.UncertaintyLimit.FloatToXml());
            _ = xroot1.AddXElement("UncertaintyMixingOneProbeOnly", uncertaintyparam.UncertaintyMixingOneProbeOnly.FloatToXml());
            _ = xroot1.AddXElement("UncertaintyIntervalTime", uncertaintyparam.UncertaintyIntervalTime.FloatToXml());
            _ = xroot1.AddXElement("UncertaintyTracerLoss", uncertaintyparam.UncertaintyTracerLoss.FloatToXml());
            _ = xroot1.AddXElement("UncertaintyFlowSteadiness", uncertaintyparam.UncertaintyFlowSteadiness.FloatToXml());
            _ = xroot1.AddXElement("UncertaintyResidualErrors", uncertaintyparam.UncertaintyResidualErrors.FloatToXml());
            _ = xroot1.AddXElement("UncertaintyTemperature", uncertaintyparam.UncertaintyTemperature.FloatToXml());
            _ = xroot1.AddXElement("UncertaintyDeltaTemperature", uncertaintyparam.UncertaintyDeltaTemperature.FloatToXml());
            _ = xroot1.AddXElement("ResolutionProbe", uncertaintyparam.ResolutionProbe.FloatToXml());

            uncertaintyparam.Modified = false;
            return 0;
        }

        /// <summary>
        /// Same flow for the calibration side, writing the flask and pipette tolerances and the
        /// operator and calibration solution uncertainties.
        /// </summary>
        internal static int SaveUncertaintyParamCalibrationXml(XElement xroot, TQUncertaintyParamCalibrationObject uncertaintyparam)
        {
            if (!ConfigSession.Instance.ModuleUncertainty && !uncertaintyparam.IsSave)
            {
                uncertaintyparam.Modified = false;
                return 0;
            }

            var xroot1 = xroot;
            if (xroot1.Name != "UncertaintyParam")
            {
                xroot1 = xroot.AddXElement("UncertaintyParam");
            }
            // The Info block matches the one in the measurement variant, so both kinds share the
            // same header.
            var xelement = xroot1.AddXElement("Info");
            _ = xelement.AddXElement("Version", UNCERTAINTYPARAM_VERSION);
            _ = xelement.AddXElement("Creation", uncertaintyparam.CreationTime.DateTimeToXml());
            _ = xelement.AddXElement("ID", uncertaintyparam.ID.GuidToXml());
            _ = xroot1.AddXElement("ToleranceFlask", uncertaintyparam.ToleranceFlask.FloatToXml());
            _ = xroot1.AddXElement("TolerancePipette", uncertaintyparam.TolerancePipette.FloatToXml());
            _ = xroot1.AddXElement("UncertaintyOperator", uncertaintyparam.UncertaintyOperator.FloatToXml());
            _ = xroot1.AddXElement("UncertaintyCalibrationSolution", uncertaintyparam.UncertaintyCalibrationSolution.FloatToXml());

            uncertaintyparam.Modified = false;
            return 0;
        }

        #endregion Internal

        #endregion Methods
    }
}

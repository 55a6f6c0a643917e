/*
 * Element names for the UncertaintyParam XML block read by XmlTQUncertaintyParamLoad. The block
 * holds an Info element with a Version child, plus Creation and ID elements used by both parameter
 * kinds. After those come either the measurement parameters or the calibration parameters.
 */
namespace Commander.Core.Database.Helper.TQ.UncertaintyParam.Xml
{
    /// <summary>
    /// Wird nur von der RFC als Message XFT_TQ_WRITE_TEMP_DATA (Version 2.9.0) genutzt
    /// </summary>
    class XmlTQUncertaintyParamConstants
    {
        /// <summary>
        /// The root, Info and Version names are internal, while the remaining names are public.
        /// </summary>
        internal const string XML_ROOT_UNCERTAINTYPARAM = "UncertaintyParam";
        internal const string XML_UNCERTAINTYPARAM_INFO = "Info";
        internal const string XML_UNCERTAINTYPARAM_VERSION = "Version";
        public const string XML_UNCERTAINTYPARAM_CREATION = "Creation";
        public const string XML_UNCERTAINTYPARAM_ID = "ID";
        /// <summary>
        /// The names from here to ResolutionProbe are read only by
        /// LoadUncertaintyParamMeasurementXml.
        /// </summary>
        public const string XML_UNCERTAINTYPARAM_UNCERTAINTY_TRACERAMOUNT = "UncertaintyTracerAmount";
        public const string XML_UNCERTAINTYPARAM_UNCERTAINTY_LIMIT = "UncertaintyLimit";
        public const string XML_UNCERTAINTYPARAM_UNCERTAINTY_MIXINGONEPROBEONLY = "UncertaintyMixingOneProbeOnly";
        public const string XML_UNCERTAINTYPARAM_UNCERTAINTY_INTERVALTIME = "UncertaintyIntervalTime";
        public const string XML_UNCERTAINTYPARAM_UNCERTAINTY_TRACERLOSS = "UncertaintyTracerLoss";
        public const string XML_UNCERTAINTYPARAM_UNCERTAINTY_FLOWSTEADINESS = "UncertaintyFlowSteadiness";
        public const string XML_UNCERTAINTYPARAM_UNCERTAINTY_RESIDUALERRORS = "UncertaintyResidualErrors";
        public const string XML_UNCERTAINTYPARAM_UNCERTAINTY_TEMPERATURE = "UncertaintyTemperature";
        public const string XML_UNCERTAINTYPARAM_UNCERTAINTY_DELTATEMPERATURE = "UncertaintyDeltaTemperature";
        public const string XML_UNCERTAINTYPARAM_RESOLUTION_PROBE = "ResolutionProbe";

        /// <summary>
        /// These four names are read only by LoadUncertaintyParamCalibrationXml.
        /// </summary>
        public const string XML_UNCERTAINTYPARAM_TOLERANCE_FLASK = "ToleranceFlask";
        public const string XML_UNCERTAINTYPARAM_TOLERANCE_PIPETTE = "TolerancePipette";
        public const string XML_UNCERTAINTYPARAM_UNCERTAINTY_OPERATOR = "UncertaintyOperator";
        public const string XML_UNCERTAINTYPARAM_UNCERTAINTY_CALIBRATIONSOLUTION = "UncertaintyCalibrationSolution";
    }
}

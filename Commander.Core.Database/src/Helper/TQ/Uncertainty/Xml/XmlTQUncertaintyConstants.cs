/*
 * Element names for the Uncertainty XML block, shared by XmlTQUncertaintyLoad and
 * XmlTQUncertaintySave so both read and write the same structure. That structure is an Uncertainty
 * root holding an Info element with a Version child, followed by one element per uncertainty
 * result.
 */
namespace Commander.Core.Database.Helper.TQ.Uncertainty.Xml
{
    /// <summary>
    /// Wird nur von der RFC als Message XFT_TQ_WRITE_TEMP_DATA (Version 2.9.0) genutzt
    /// </summary>
    class XmlTQUncertaintyConstants
    {
        /// <summary>
        /// The loader and the saver both accept an element that already carries this name;
        /// otherwise the loader looks for a child with it and the saver adds one.
        /// </summary>
        internal const string XML_ROOT_UNCERTAINTY = "Uncertainty";
        internal const string XML_UNCERTAINTY_INFO = "Info";
        internal const string XML_UNCERTAINTY_VERSION = "Version";
        internal const string XML_UNCERTAINTY_MASS = "Mass";
        internal const string XML_UNCERTAINTY_TIME = "Time";
        internal const string XML_UNCERTAINTY_TEMPERATURE = "Temperature";
        internal const string XML_UNCERTAINTY_CALIBRATIONFACTOR = "CalibrationFactor";
        internal const string XML_UNCERTAINTY_RANGE = "Range";
        internal const string XML_UNCERTAINTY_MIXING = "Mixing";
        internal const string XML_UNCERTAINTY_TRACERLOSS = "TracerLoss";
        internal const string XML_UNCERTAINTY_FLOWSTEADINESS = "FlowSteadiness";
        internal const string XML_UNCERTAINTY_RESIDUALERRORS = "ResidualErrors";
        internal const string XML_UNCERTAINTY_SIGNALTONOISE = "SignalToNoise";
        internal const string XML_UNCERTAINTY_BASE = "Base";
        internal const string XML_UNCERTAINTY_SAMPLING = "Sampling";
        internal const string XML_UNCERTAINTY_LIMITS = "Limits";
    }
}

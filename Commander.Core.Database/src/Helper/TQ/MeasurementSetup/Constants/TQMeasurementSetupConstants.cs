/*
 * Holds the version string written into saved measurement setup XML.
 */
namespace Commander.Core.Database.Helper.TQ.MeasurementSetup.Constants
{
    internal class TQMeasurementSetupConstants
    {
        internal const string MEASUREMENTSETUP_VERSION = "2.1.1";
    }
}

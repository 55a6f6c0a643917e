/*
 * Holds the format version string written into measurement XML, plus a one-letter prefix constant.
 */
namespace Commander.Core.Database.Helper.Profiler.Measurement.Constants
{
    internal class ProfilerMeasurementConstants
    {
        #region static properties

        internal const string MEASUREMENT_VERSION = "2.0.0";

        internal const string PREFIX_MEASUREMENT = "M";
        #endregion
    }
}

/*
 * Holds defaults and version values for time series XML; the save code writes TIMESERIES_VERSION
 * and stores it back on the series.
 */
using Commander.Core.Base.Helpers.TQ;

namespace Commander.Core.Database.Helper.TQ.TimeSeries.Constants
{
    internal class TQTimeSeriesConstants
    {
        #region Fields

        internal const TQAmplifierTypes AMPLIFIERTYPE_DEFAULT = TQAmplifierTypes.TQAmpClassic;
        internal const TQMeasurementModes TQMEASUREMENTMODE_DEFAULT = TQMeasurementModes.None;
        internal const TQFluorescenceModes FLUORESCENCEMODE_DEFAULT = TQFluorescenceModes.None;
        /// <summary>
        /// Compared with the word form of a loaded file's version; below it, a missing
        /// AmplifierType is taken from the calibrated sensor.
        /// </summary>
        internal const ushort TIMESERIES_VERSION_LIMIT_AMPLIFIERTYPE = 20001;
        internal const string TIMESERIES_VERSION = "2.2.0";
        #endregion Fields
    }
}

using System;

namespace Commander.Core.Database.Helper.TQ.Events
{
    /// <summary>
    /// Carries a relative time shift for one sensor's background curve. The default of zero means
    /// no shift.
    /// </summary>
    public class TQSensorBackgroundShiftArgs
    {
        /// <summary>
        /// Id des Sensors im Storage
        /// </summary>
        public string SensorId;

        /// <summary>
        /// Zeitliche Verschiebung der Hintergrundkurve
        /// </summary>
        public TimeSpan DeltaOffset = TimeSpan.Zero;
    }
}

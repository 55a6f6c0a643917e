/*
 * Event payload for a TQ sensor header: it pairs a start time with an unsigned measurement ID,
 * both public fields filled by the constructor.
 */
using System;

namespace Commander.Core.Base.Helpers.TQ.Events
{
    public class NewTQSensorHeaderEventArgs : EventArgs
    {
        #region fields

        public DateTime StartTime;
        public uint MeasurementID;

        #endregion

        #region constructor

        public NewTQSensorHeaderEventArgs(
            DateTime timestamp,
            uint measurementid)
        {
            // The constructor's timestamp argument becomes StartTime.
            StartTime = timestamp;
            MeasurementID = measurementid;
        }

        #endregion
    }
}

/*
 * Event payload for one TQ sensor reading: the kind of value, its timestamp, the value itself and
 * a temperature, all public fields set by the constructor.
 */
using Commander.Core.Base.Helpers.Measurement;
using System;

namespace Commander.Core.Base.Helpers.TQ.Events
{
    public class NewTQSensorValuesEventArgs : EventArgs
    {
        #region fields

        /// <summary>
        /// Tells handlers what Value represents.
        /// </summary>
        public TQValuesTypes ValuesType;
        public DateTime TimeStamp;
        /// <summary>
        /// No unit is fixed here for Value or Temperature; they carry whatever the raiser passes.
        /// </summary>
        public double Value;
        public double Temperature;

        #endregion

        #region constructor

        public NewTQSensorValuesEventArgs(
            TQValuesTypes valuestype,
            DateTime timestamp,
            double value,
            double temperature)
        {
            ValuesType = valuestype;
            TimeStamp = timestamp;
            Value = value;
            Temperature = temperature;
        }

        #endregion
    }
}

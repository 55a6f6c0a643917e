/*
 * Mutable record of one sensor's latest reading, status and measurement start data, copied out for
 * event handlers.
 */
using System;
using Commander.Core.Base.Helpers.TQ;

namespace Commander.Core.TQAmp
{
    public class SensorValues
    {
        //Indicates Slots
        public int CurrentPackage { get; set; }
        //TQSensor Parameters
        public DateTime TimeStamp { get; set; }
        public TQMeasurementModes MeasuringType { get; set; }
        public TQValuesTypes ValuesType { get; set; }
        /// <summary>
        /// NaN until set, so an unset reading can be told apart from a real zero.
        /// </summary>
        public double Value { get; set; } = double.NaN;
        public double Temperature { get; set; } = double.NaN;
        public double Battery { get; set; } = double.NaN;
        public DateTime StartTime { get; set; }
        public uint MeasurementID { get; set; }

        public SensorValues Clone()
        {
            // MemberwiseClone copies every property, all value types, so the copy is independent.
            return (SensorValues)MemberwiseClone();
        }
    }
}

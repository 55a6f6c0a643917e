/*
 * Carries a copy of a sensor's values so handlers see a fixed snapshot.
 */
using System;

namespace Commander.Core.TQAmp
{
    public class SensorEventArgs : EventArgs
    {
        public SensorValues Sensor;
        public SensorEventArgs(SensorValues newValue)
        {
            Sensor = newValue.Clone();
        }
    }
}

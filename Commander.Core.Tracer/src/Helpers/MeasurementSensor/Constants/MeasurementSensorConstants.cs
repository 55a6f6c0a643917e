namespace Commander.Core.Tracer.Helpers.MeasurementSensor.Constants
{
    public class MeasurementSensorConstants
    {
        public const int CONNECTIONTIMER_TICK = 200;            //ms
        public const int REQUESTTIMER_TICK = 200;               //ms
        public const int TQAMP_COUNTER_MAX = 9999;              // counter rolls over after 9999
        /// <summary>
        /// In seconds, not ms like the ticks above.
        /// </summary>
        public const int TQAMP_COUNTER_BUFFER_RESET = 120;      // reset Counter Buffer after time in seconds

        /// <summary>
        /// Kept well below the 200 ms tick so a connection attempt ends before the next tick.
        /// </summary>
        public const int BLUETOOTH_CONNECT_TIMEOUT = 50;        // max 50ms Timeout for Bluetooth Connection Request; Interval 200ms
        public const int BLUETOOTH_CHECK_TIMEOUT = 10;          // max 10ms Timeout for Bluetooth Check Request; Interval 200ms; Marked as connected
        public const string BLUETOOTH_LE_DEVICENAME_TQ_AMP = "TQ-Amp";
    }
}

namespace Commander.Core.Tracer.Helpers.Communication.Constants
{
    /// <summary>
    /// Error codes of the measurement data jobs, as CommunicationTaskErrorsHelper maps and
    /// describes them. Constants, so they can be compared and returned as int.
    /// </summary>
    public static class CommunicationErrorConstants
    {
        public const int NoMeasurementIdFound = -1114;                  // MsgTracerErrorSensorMeasurementIDsEmpty
        public const int NoDataAvailable = -1115;                       // MsgTracerErrorSensorMeasurementNoNewData
        public const int WrongDeviceIdTypeMismatch = -1118;             // MsgSensorTracerTypeWrong
    }
}

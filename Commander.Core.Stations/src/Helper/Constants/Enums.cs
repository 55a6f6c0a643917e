namespace Commander.Core.Stations.Helper.Constants
{
    /// <summary>
    /// Polling modes.
    /// </summary>
    public enum PollingModes
    {
        /// <summary>
        /// No polling mode.
        /// </summary>
        None,
        /// <summary>
        /// Values polling mode.
        /// </summary>
        Values,
        /// <summary>
        /// Testmode polling mode.
        /// </summary>
        Testmode,
        /// <summary>
        /// Storage polling mode.
        /// </summary>
        Storage
    }
    /// <summary>
    /// Allowed station types.
    /// </summary>
    public enum StationType
    {
        /// <summary>
        /// Undefined station. Is defined from connected loger.<para/>
        /// Or is used as non-logger profiler.
        /// </summary>
        None = 0,
        /// <summary>
        /// Classic station. File extension = .logger[1]
        /// </summary>
        Logger = 1,
        /// <summary>
        /// Simple station. File extension = .sensor[2]
        /// </summary>
        Sensor = 2,
        /// <summary>
        /// Complex station. File extension = .sensor[4]
        /// </summary>
        SmartSensor = 4
    }
    /// <summary>
    /// What is the expert type of the Profiler?<para/>
    /// </summary>
    public enum StationTypeSpecial
    {
        /// <summary>
        /// No expert profiler.
        /// </summary>
        None,
        /// <summary>
        /// Profiler from LAZlog.
        /// </summary>
        Profiler
    }
}

namespace Commander.Core.Base.Helpers.DeviceClass
{
    /// <summary>
    /// Members have implicit values 0 to 3 in the order they are declared.
    /// </summary>
    public enum DeviceClass
    {
        /// <summary>
        /// SensorClass
        /// </summary>
        Sensor,

        /// <summary>
        /// LoggerClass
        /// </summary>
        Logger,

        /// <summary>
        /// SmartSensorClass
        /// </summary>
        SmartSensor,

        /// <summary>
        /// SensorWithMeasList
        /// </summary>
        SensorWithMeasList,
        UNDEFINED,
        INTERMEDIATE,
        LOG_BATTERY,
        F2G2,
        F2G2V2,
        DeviceClassIOStation,
        Hydro,
        HydroLine,
        HAND_DEVICE,
        RADAR
    }
}

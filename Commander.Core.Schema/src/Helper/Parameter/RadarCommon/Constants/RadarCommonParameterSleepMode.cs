namespace Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Sleep Mode"-Parameter Values
    /// </summary>
    public enum RadarCommonParameterSleepMode
    {
        /// <summary>
        /// Implicit values from 0; Standard is 2.
        /// </summary>
        ModbusFast,         // Modbus Fast Mode
        ModbusSlow,         // Modbus Slow mode
        Standard,           // Standard
        Unknown,            // Undefined
    }
    #endregion
}

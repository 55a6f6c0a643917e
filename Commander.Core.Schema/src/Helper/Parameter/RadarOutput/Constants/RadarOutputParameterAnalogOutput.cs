namespace Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Analog-Output - Output Value"-Parameter Values
    /// </summary>
    public enum RadarOutputParameterAnalogOutputOutputValue
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        Discharge,      // Discharge
        Velocity,       // Velocity
        Unknown,        // Undefined
    }

    /// <summary>
    /// Radar "Analog-Output - Status"-Parameter Values
    /// </summary>
    public enum RadarOutputParameterAnalogOutputStatus
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        Off,        // Off
        Trigger,    // Trigger
        AlwaysOn,   // Always On
        Unknown,    // Undefined
    }

    #endregion
}

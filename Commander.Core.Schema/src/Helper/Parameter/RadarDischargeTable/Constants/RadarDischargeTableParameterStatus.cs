namespace Commander.Core.Schema.Helper.Parameter.RadarDischargeTable.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Discharge Table - Status"-Parameter Values
    /// </summary>
    public enum RadarDischargeTableParameterStatus
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        Off,            // Off
        Theoretical,    // Theoretical
        Calibrated,     // Calibrated
        Unknown,        // Undefined
    }
    #endregion
}

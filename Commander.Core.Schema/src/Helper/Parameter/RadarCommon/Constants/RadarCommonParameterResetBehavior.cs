namespace Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Reset Behavior"-Parameter Values
    /// </summary>
    public enum RadarCommonParameterResetBehavior
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        HardReset,      // Hard Reset
        SoftReset,      // Soft Reset
        Unknown,        // Undefined
    }
    #endregion
}

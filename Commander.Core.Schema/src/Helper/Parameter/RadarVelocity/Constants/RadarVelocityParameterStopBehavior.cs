namespace Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Stop Behavior"-Parameter Values
    /// </summary>
    public enum RadarVelocityParameterStopBehavior
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        HoldValue,      // Hold Value
        UseReplaceValue,    // Use Replace Value
        UseLearnedValue,    // Use learned value
        Unknown,            // Undefined
    }
    #endregion
}

namespace Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Viewing Direction"-Parameter Values
    /// </summary>
    public enum RadarVelocityParameterViewingDirection
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        Downstream,     // Downstream
        Upstream,       // Upstream
        Unknown,        // Undefined
    }
    #endregion
}

namespace Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Possible Flow Direction"-Parameter Values
    /// </summary>
    public enum RadarVelocityParameterPossibleFlowDirection
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        JustDownstream,     // Just Downstream
        Two,                // Two
        Unknown,            // Undefined
    }
    #endregion
}

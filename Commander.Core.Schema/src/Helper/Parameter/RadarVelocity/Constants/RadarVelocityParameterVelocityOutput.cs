namespace Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Velocity Output"-Parameter Values
    /// </summary>
    public enum RadarVelocityParameterVelocityOutput
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        SurfaceVelocity,        // Surface Velocity
        MeanVelocity,           // Mean Velocity
        Unknown,                // Undefined
    }
    #endregion
}

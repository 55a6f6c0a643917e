namespace Commander.Core.Schema.Helper.Parameter.RadarLevel.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Level Source"-Parameter Values
    /// </summary>
    public enum RadarLevelParameterLevelSource
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        Internal,       // Internal
        External,       // External
        Unknown,        // Undefined
    }

    #endregion
}

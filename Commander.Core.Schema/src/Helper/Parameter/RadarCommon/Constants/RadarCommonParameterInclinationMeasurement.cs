namespace Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Inclination Measurement"-Parameter Values
    /// </summary>
    public enum RadarCommonParameterInclinationMeasurement
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        FirstMeasurement,       // First Measurement
        EveryMeasurement,       // Every Measurement
        Unknown,                // Undefined
    }
    #endregion
}

namespace Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants
{
    #region Enumerators

    /// <summary>
    /// Observation DigitalIO "DigitalIO-Output"-Parameter Values
    /// </summary>
    public enum OutputSettingsParameterDigitalOutputOutput
    {
        /// <summary>
        /// Implicit values from 0; Unknown marks an unrecognised value.
        /// </summary>
        MeasurementValue,       // Measurement Values
        StatisticValue,         // Statistic Values
        Unknown,                // Undefined
    }
    #endregion
}

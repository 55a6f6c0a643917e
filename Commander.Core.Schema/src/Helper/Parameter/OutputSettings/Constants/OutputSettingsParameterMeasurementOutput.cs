namespace Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants
{
    #region Enumerators

    /// <summary>
    /// "Measurement Output-Gauge" or "Measurement Output-Display"-Parameter Values
    /// </summary>
    public enum OutputSettingsParameterMeasurementOutput
    {
        /// <summary>
        /// Values run from 0 across the grouped modes; Unknown is 9 and must remain last.
        /// </summary>
        Off,                    // Off
        JustPerCommand,         // Just Per Command
        MeasuredAutomatic,      // Measured, Automatic
        StorageAutomatic,       // Storage, Automatic

        AfterMeasurement,       // After Measurement
        PositiveTRIGSlope,      // Positive TRIG Slope
        MeasuredValuesPush,     // Measured Values, Pushbutton

        StorageValuesPush,      // Storage Values, Pushbutton
        StatisticPush,          // Statistic, Pushbutton

        Unknown,                // Undefined
    }
    #endregion
}

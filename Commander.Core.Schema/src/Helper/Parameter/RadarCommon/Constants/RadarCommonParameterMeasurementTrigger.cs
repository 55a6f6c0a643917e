namespace Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Measurement Trigger"-Parameter Values
    /// </summary>
    public enum RadarCommonParameterMeasurementTrigger
    {
        /// <summary>
        /// Interval also covers measuring on command.
        /// </summary>
        Interval,       // Interval/PerCommand
        TriggerInput,   // Trigger Input

        /// <summary>
        /// Interface is marked legacy but keeps value 2.
        /// </summary>
        Interface,      // Interface // Legacy
        Unknown,        // Undefined
    }
    #endregion
}

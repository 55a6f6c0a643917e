namespace Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants
{
    #region Enumerators

    /// <summary>
    /// "Information"-Parameter Values
    /// </summary>
    public enum OutputSettingsParameterInformation
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        MainValues,         // Main Values
        SpecialValues,      // Special Values
        AnalysisValues,     // Analysis Values
        AuxValues,          // Aux Values
        Unknown,            // Undefined
    }
    #endregion
}

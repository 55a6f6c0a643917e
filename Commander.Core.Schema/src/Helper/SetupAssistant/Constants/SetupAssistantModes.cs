namespace Commander.Core.Schema.Helper.SetupAssistant.Constants
{
    #region Enumerators

    /// <summary>
    /// SetupAssistant-Modes
    /// </summary>
    public enum SetupAssistantModes
    {
        /// <summary>
        /// Implicit values from 0.
        /// </summary>
        None,                   // None
        Setup,                  // Setup
        Profile,                // Profile
        ProfileWithoutSchema,   // Profile Without Schema
        ProfileConversionTable, // Profile, Using Conversion Table Tab
        QualityCheck,           // Quality Check
    }

    #endregion
}

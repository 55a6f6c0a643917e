namespace Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants
{
    #region Enumerators

    /// <summary>
    /// "Wake-Up Sequence"-Parameter
    /// </summary>
    public enum OutputSettingsParameterWakeupSequence
    {
        /// <summary>
        /// Off, Sync and PrefixSync are marked legacy but are kept so that Prefix stays at 2.
        /// </summary>
        Off,                // Off // Legacy
        Sync,               // Sync // Legacy
        Prefix,             // Prefix (null byte)
        PrefixSync,         // Prefix (null byte) + Sync // Legacy
        Unknown,            // Undefined
    }
    #endregion
}

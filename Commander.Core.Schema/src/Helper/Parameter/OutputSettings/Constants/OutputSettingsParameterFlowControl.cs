namespace Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants
{
    #region Enumerators

    /// <summary>
    /// "Flow Control"-Parameter
    /// </summary>
    public enum OutputSettingsParameterFlowControl
    {
        /// <summary>
        /// Implicit values from 0; the legacy modes keep their positions so later values stay
        /// fixed.
        /// </summary>
        Off,        // Off
        XonXoff,    // XON/XOFF
        RTSCTS,     // RTS/CTS
        RTSlow,     // RTSlow
        XoffXonBlocking,    // XON/XOFF Blocking
        DFMRC,      // DFMRC
        DFMTM,      // DFMTM
        Unknown,    // Undefined
    }
    #endregion
}

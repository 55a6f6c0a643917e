namespace Commander.Core.Schema.Helper.Parameter.ModemSettings.Constants
{
    #region Enumerators

    /// <summary>
    /// "Access Source"-Parameter Values
    /// </summary>
    public enum ModemSettingsParameterAccess
    {
        /// <summary>
        /// Implicit values from 0; Unknown marks an unrecognised value.
        /// </summary>
        Modem,      // Modem
        Ethernet,   // Ethernet
        Unknown,    // Undefined
    }

    /// <summary>
    /// "Background Functions"-Parameter Values
    /// </summary>
    public enum ModemSettingsParameterBackgroundFunction
    {
        /// <summary>
        /// Combined entries sit between the single modes, so the numeric values do not follow a bit
        /// pattern.
        /// </summary>
        Off,                    // Off
        TimeWindow,             // Time Window
        TimeWindowIPCall,       // Time Window, IP-Call
        TimeWindowSocket,       // Time Window, Socket
        IPCall,                 // IP Call
        Socket,                 // Socket
        Unknown,                // Undefined
    }

    /// <summary>
    /// "NetType Selection"-Parameter Values
    /// </summary>
    public enum ModemSettingsParameterConfigNetType
    {
        /// <summary>
        /// Values are not in generation order, with 3G before 2G; TypeAutoUSCA was added after 4G.
        /// </summary>
        TypeAuto,    // Auto
        Type3G,      // 3G only
        Type2G,      // 2G only
        Type4G,      // 4G only
        TypeAutoUSCA, // Auto for North America
        Unknown,     // Undefined
    }

    /// <summary>
    /// "Operator Selection"-Parameter Values
    /// </summary>
    public enum ModemSettingsParameterConfigOperatorSelect
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        Auto,       // Auto
        Home,       // Home
        PreferHome, // Prefer Home
        Unknown,    // Undefined
    }
    /// <summary>
    /// "Modem Functionality"-Parameter Values
    /// </summary>
    public enum ModemSettingsParameterModemFunctionality
    {
        /// <summary>
        /// Off and On come before the single-interface modes, so ModemOnly is 2.
        /// </summary>
        Off,            // Off
        On,             // On
        ModemOnly,      // Only Modem
        EthernetOnly,   // Only Ethernet
        Unknown,        // Undefined
    }

    /// <summary>
    /// "Time Source"-Parameter Values
    /// </summary>
    public enum ModemSettingsParameterTimeSourceType
    {
        Off,        // Off
        Provider,   // Provider
        /// <summary>
        /// Satellite is marked legacy but keeps its position so that NTP stays at 3.
        /// </summary>
        Satellite,  // Satellite // Legacy
        NTP,    // NTP
        Unknown,    // Undefined
    }
    #endregion
}

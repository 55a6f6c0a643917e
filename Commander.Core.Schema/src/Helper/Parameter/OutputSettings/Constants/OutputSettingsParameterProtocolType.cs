using System;

namespace Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants
{
    #region Enumerators

    /// <summary>
    /// "Protocol Type"-Parameter Values
    /// </summary>
    public enum OutputSettingsParameterProtocolType
    {
        /// <summary>
        /// Implicit values from 0; MelvatoOld comes after Modbus, so the order is not
        /// chronological.
        /// </summary>
        Melvato,                 // Melvato
        Standard,               // Standard
        MelvatoNew,              // Melvato New
        CompatibleRQ24_A,       // Compatible RQ24 A
        CompatibleRQ24_B,       // Compatible RQ24 B
        CompatibleRQ24_C,       // Compatible RQ24 C
        Modbus,                 // Modbus
        MelvatoOld,              // Melvato Old
        Unknown,                // Undefined
    }
    #endregion
}

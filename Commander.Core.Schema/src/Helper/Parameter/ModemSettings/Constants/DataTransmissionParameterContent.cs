using System;

namespace Commander.Core.Schema.Helper.Parameter.ModemSettings.Constants
{
    #region Enumerators

    /// <summary>
    /// "Content"-Parameter Values
    /// </summary>
    public enum DataTransmissionParameterContent
    {
        /// <summary>
        /// Implicit values from 0; Unknown marks an unrecognised value.
        /// </summary>
        Data,   // Data
        Camera, // Camera
        Unknown, // Undefined
    }

    /// <summary>
    /// "FTP-Mode"-Parameter Values
    /// </summary>
    public enum DataTransmissionParameterFtpMode
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        Active,         // Active
        Passive,        // Passive
        Unknown,        // Undefined
    }
    /// <summary>
    /// "Server Type"-Parameter Values
    /// </summary>
    public enum DataTransmissionParameterTargetServerType
    {
        /// <summary>
        /// Off is 0; the secure variants follow their plain forms rather than pairing in order.
        /// </summary>
        Off,            // Off
        Http,           // HTTP
        Ftp,            // FTP
        Https,          // HTTPS
        Ftps,           // FTPS
        Unknown,        // Undefined
    }
    #endregion
}

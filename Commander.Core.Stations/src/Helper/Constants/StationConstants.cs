using System;

using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Connections.Helper.Constants;

namespace Commander.Core.Stations.Helper.Constants
{
    /// <summary>
    /// Constants of Station.
    /// </summary>
    public static class StationConstants
    {
        /// <summary>
        /// Station version.
        /// </summary>
        public const string STATION_VERSION = "1.0.2";
        /// <summary>
        /// Seperator between station and sensor ID.
        /// </summary>
        public const string STATIONID_SEPARATOR = "-";
        /// <summary>
        /// Expert station ID prefix.
        /// </summary>
        public const string STATIONID_SENSOR = "S-";
        /// <summary>
        /// Profiler station ID prefix.
        /// </summary>
        public const string STATIONID_PROFILER = "RP-";
        #region Station Type
        /// <summary>
        /// Default station type.
        /// </summary>
        public const StationType TYPE_DEFAULT = StationType.Logger;
        #endregion Station Type
        #region Station Number
        /// <summary>
        /// Default station number.
        /// </summary>
        public const string STATIONNUMBER_DEFAULT = "";
        /// <summary>
        /// Maximum length of station number.
        /// </summary>
        public const int STATIONNUMBER_MAXLENGTH = 8;
        /// <summary>
        /// String representation of station number.
        /// </summary>
        public const string STATIONNUMBER_STRINGFORMAT = "D8";
        /// <summary>
        /// Regular expression of disallowed characters in station number.
        /// </summary>
        public const string STATIONNUMBER_REGEX = "[^A-Za-z0-9_]";
        #endregion Station Number
        #region Sensor ID
        /// <summary>
        /// Default melvato ID.
        /// </summary>
        public const uint SOMMERID_DEFAULT = 0;
        /// <summary>
        /// Minimum melvato ID.
        /// </summary>
        public const uint SOMMERID_MINIMUM = 0;
        /// <summary>
        /// Maximum melvato ID.
        /// </summary>
        public const uint SOMMERID_MAXIMUM = 99999999;
        /// <summary>
        /// Maximum length of melvato ID.
        /// </summary>
        public const int SOMMERID_MAXLENGTH = 8;
        /// <summary>
        /// String representation of melvato ID.
        /// </summary>
        public const string SOMMERID_STRINGFORMAT = "D8";
        #endregion Sensor ID
        #region Station Label
        /// <summary>
        /// Default station label.
        /// </summary>
        public const string LABEL_DEFAULT = "";
        /// <summary>
        /// Maximum length of station label.
        /// </summary>
        public const int LABEL_MAXLENGTH = 255;
        #endregion Station Label
        #region Comment
        /// <summary>
        /// Default comment.
        /// </summary>
        public const string COMMENT_DEFAULT = "";
        /// <summary>
        /// Maximum number of in comment.
        /// </summary>
        public const int COMMENT_MAXLINES = 2;
        /// <summary>
        /// Maximum length of comment.
        /// </summary>
        public const int COMMENT_MAXLENGTH = 255;
        #endregion Comment
        #region Bluetooth Type
        /// <summary>
        /// Default bluetooth type.
        /// </summary>
        public const BluetoothTypes BLUETOOTH_TYPE_DEFAULT = BluetoothTypes.Bluetooth;
        #endregion Bluetooth Type
        #region Bluetooth Address
        /// <summary>
        /// Maximum length of bluetooth address.
        /// </summary>
        public const int BLUETOOTH_ADDRESS_MAXLENGTH = 255;
        /// <summary>
        /// Default bluetooth address.
        /// </summary>
        public const string BLUETOOTH_ADDRESS_DEFAULT = "";
        #endregion Bluetooth Address
        #region Bluetooth PIN
        /// <summary>
        /// Maximum length of bluetooth PIN.
        /// </summary>
        public const int BLUETOOTH_PIN_MAXLENGTH = 32;
        /// <summary>
        /// Default bluetooth PIN.
        /// </summary>
        public const string BLUETOOTH_PIN_DEFAULT = "";
        #endregion Bluetooth PIN
        #region IPCall IMSI
        /// <summary>
        /// Maximum length of IPCall IMSI.
        /// </summary>
        public const int IPCALLIMSI_MAXLENGTH = 255;
        /// <summary>
        /// Default IPCall IMSI.
        /// </summary>
        public const string IPCALL_IMSI_DEFAULT = "";
        /// <summary>
        /// Replacement for IPCall IMSI, if it is empty!
        /// </summary>
        public const string IPCALL_IMSI_EMPTYREPLACEMENT = "123lazy159empty";
        #endregion IPCall IMSI
        #region Socket Address
        /// <summary>
        /// Maximum length of socket address.
        /// </summary>
        public const int SOCKET_ADDRESS_MAXLENGTH = 255;
        /// <summary>
        /// Default socket address.
        /// </summary>
        public const string SOCKET_ADDRESS_DEFAULT = "";
        #endregion Socket Address
        #region Socket Port
        /// <summary>
        /// Maximum length of socket port.
        /// </summary>
        public const int SOCKET_PORT_MAXLENGTH = 5;
        /// <summary>
        /// Minimum socket port.
        /// </summary>
        public const int SOCKET_PORT_MINIMUM = 1;
        /// <summary>
        /// Maximum socket port.
        /// </summary>
        public const int SOCKET_PORT_MAXIMUM = 65535;
        /// <summary>
        /// Default socket port.
        /// </summary>
        public const int SOCKET_PORT_DEFAULT = 4646;
        #endregion Socket Port
        #region Modem Number
        /// <summary>
        /// Maximum length of modem number.
        /// </summary>
        public const int MODEMNUMBER_MAXLENGTH = 255;
        /// <summary>
        /// Default modem number.
        /// </summary>
        public const string MODEM_NUMBER_DEFAULT = "";
        #endregion Modem Number
        #region ComplexeKey
        /// <summary>
        /// Default complexeKey.
        /// </summary>
        public const byte COMPLEXEKEY_DEFAULT = 99;
        /// <summary>
        /// Minimum complexeKey.
        /// </summary>
        public const byte COMPLEXEKEY_MINIMUM = 0;
        /// <summary>
        /// Maximum complexeKey.
        /// </summary>
        public const byte COMPLEXEKEY_MAXIMUM = 99;
        /// <summary>
        /// Maximum length of complexeKey.
        /// </summary>
        public const int COMPLEXEKEY_MAXLENGTH = 2;
        /// <summary>
        /// String representation of complexeKey.
        /// </summary>
        public const string COMPLEXEKEY_STRINGFORMAT = "D2";
        #endregion ComplexeKey
        #region Device Number
        /// <summary>
        /// Default deviceNumber.
        /// </summary>
        public const byte DEVICENUMBER_DEFAULT = 99;
        /// <summary>
        /// Minimum deviceNumber.
        /// </summary>
        public const byte DEVICENUMBER_MINIMUM = 0;
        /// <summary>
        /// Maximum deviceNumber.
        /// </summary>
        public const byte DEVICENUMBER_MAXIMUM = 99;
        /// <summary>
        /// Maximum length of deviceNumber.
        /// </summary>
        public const int DEVICENUMBER_MAXLENGTH = 2;
        /// <summary>
        /// String representation of deviceNumber.
        /// </summary>
        public const string DEVICENUMBER_STRINGFORMAT = "D2";
        #endregion Device Number
        #region Data Recovery Time
        /// <summary>
        /// Default recovery time.
        /// </summary>
        public const double RECOVERYTIME_DEFAULT = double.NaN;
        #endregion Data Recovery Time
        #region Data Pointer
        /// <summary>
        /// Default data pointernumber.
        /// </summary>
        public const int DATA_POINTERNUMBER_DEFAULT = -1;
        /// <summary>
        /// Maximum data pointernumber.
        /// </summary>
        public const int DATA_POINTERNUMBER_MAXIMUM = 16;
        #endregion Data Pointer
        #region Data Pointer
        /// <summary>
        /// Default data pointer.
        /// </summary>
        public const int DATA_POINTER_DEFAULT = -1;
        #endregion Data Pointer
        #region Data DateTime
        /// <summary>
        /// Default data date time.
        /// </summary>
        public static DateTime DATA_DATETIME_DEFAULT = ValueConstants.DEFAULT_DATETIME;
        /// <summary>
        /// String representation of data date time.
        /// </summary>
        public const string DATADATETIME_STRINGFORMAT = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Maximum length of data date time.
        /// </summary>
        public const int DATADATETIME_MAXLENGTH = 19;
        #endregion Data DateTime
    }
}

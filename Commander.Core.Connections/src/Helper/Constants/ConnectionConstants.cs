using System;
using Commander.Core.Lng;
using static Commander.Core.Connections.Helper.Constants.ConnectionConstants;

namespace Commander.Core.Connections.Helper.Constants
{
    /// <summary>
    /// Compile-time constants are copied into every calling assembly, so a changed value reaches
    /// callers only after they are rebuilt. Paired limits are kept consistent: a MAXLENGTH of 5
    /// holds the widest port, 65535, and a MAXLENGTH of 2 holds the widest wait time, 30 or 60. The
    /// regex strings are negated character classes, so they match the characters to strip rather
    /// than the ones to keep. The "D8" formats left-pad an integer with zeros to eight digits, so
    /// 42 becomes "00000042". SOMMERID_MAXIMUM of 99999999 is the largest value that still fits
    /// that width without growing past SOMMERID_MAXLENGTH. The IP call port range starts at 0 while
    /// the socket port range starts at 1, so the two cannot share one validator without changing
    /// one of them.
    /// </summary>
    public static class ConnectionConstants
    {
        /// <summary>Version of Connection</summary>
        public const string CONNECTION_VERSION = "1.0.2";

        #region Label
        /// <summary>Default value for Label.</summary>
        public const string LABEL_DEFAULT = "";

        /// <summary>Maximum Length of Label.</summary>
        public const int LABEL_MAXLENGTH = 32;

        /// <summary>Regex Filter for Label</summary>
        public const string LABEL_REGEX = "[^A-Za-z0-9-_ ()]";
        #endregion

        #region Type
        /// <summary>Default value for Type.</summary>
        public const ConnectionType TYPE_DEFAULT = ConnectionType.None;
        #endregion

        #region Port
        /// <summary>Default value for Port.</summary>
        public const byte PORT_DEFAULT = 1;

        /// <summary>Minimum value for Port</summary>
        public const byte PORT_MINIMUM = 1;

        /// <summary>Maximum value for Port.</summary>
        public const byte PORT_MAXIMUM = 99;

        /// <summary>Invalid value for Port.</summary>
        public const byte PORT_INVALID = 0;
        #endregion

        #region Baudrate
        /// <summary>Default value for Baudrate.</summary>
        public const int BAUDRATE_DEFAULT = 115200;
        #endregion

        #region RTS/CTS
        /// <summary>Default value for RTS/CTS.</summary>
        public const bool RTSCTS_DEFAULT = false;
        #endregion

        #region Xon/Xoff
        /// <summary>Default value for Xon/Xoff.</summary>
        public const bool XONXOFF_DEFAULT = false;
        #endregion

        #region ParityStopBits
        /// <summary>Default value for ParityStopBits.</summary>
        public const ConnectionParityStopBits PARITYSTOPBITS_DEFAULT = ConnectionParityStopBits.NoParityOneStopBit;
        #endregion

        #region BluetoothDeviceName
        /// <summary>Default Value of Bluetooth Devicename.</summary>
        public const string BLUETOOTH_DEVICENAME_DEFAULT = "";
        #endregion

        #region BluetoothType
        /// <summary>Default value for Bluetooth type.</summary>
        public const BluetoothTypes BLUETOOTH_TYPE_DEFAULT = BluetoothTypes.Bluetooth;
        #endregion

        #region Bluetooth address
        /// <summary>Maximum Length for Bluetooth address.</summary>
        public const int BLUETOOTH_ADDRESS_MAXLENGTH = 255;

        /// <summary>Default Value of Bluetooth Address.</summary>
        public const string BLUETOOTH_ADDRESS_DEFAULT = "";
        #endregion

        #region Bluetooth pin
        /// <summary>Maximum Length for Bluetooth pin.</summary>
        public const int BLUETOOTH_PIN_MAXLENGTH = 32;

        /// <summary>Default Value of Bluetooth pin.</summary>
        public const string BLUETOOTH_PIN_DEFAULT = "";
        #endregion

        #region Bluetooth Waittime
        /// <summary>Minimum Value for Bluetooth Waittime.</summary>
        public const int BLUETOOTH_WAITTIME_MINIMUM = 5;

        /// <summary>Maximum Value for Bluetooth Waittime.</summary>
        public const int BLUETOOTH_WAITTIME_MAXIMUM = 30;

        /// <summary>Default value for Bluetooth Waittime.</summary>
        public const int BLUETOOTH_WAITTIME_DEFAULT = 10;
        #endregion

        #region Server
        /// <summary>Maximum Length for Server.</summary>
        public const int IPCALL_SERVER_MAXLENGTH = 255;

        /// <summary>Default Value of Server.</summary>
        public const string IPCALL_SERVER_DEFAULT = "mds.example";
        #endregion

        #region Port
        /// <summary>Maximum Length for Port.</summary>
        public const int IPCALL_PORT_MAXLENGTH = 5;

        /// <summary>Minimum Value for Port.</summary>
        public const int IPCALL_PORT_MINIMUM = 0;

        /// <summary>Maximum Value for Port.</summary>
        public const int IPCALL_PORT_MAXIMUM = 65535;

        /// <summary>Default Value of Port.</summary>
        public const int IPCALL_PORT_DEFAULT = 4646;
        #endregion

        #region Wait Time
        /// <summary>Minimum Value of Waiting Time.</summary>
        public const int IPCALL_WAITTIME_MINIMUM = 5;

        /// <summary>Maximum Value of Waiting Time.</summary>
        public const int IPCALL_WAITTIME_MAXIMUM = 30;

        /// <summary>Default Value of Waiting Time.</summary>
        public const int IPCALL_WAITTIME_DEFAULT = 10;

        /// <summary>Maximum Length of Waiting Time.</summary>
        public const int IPCALL_WAITTIME_MAXLENGTH = 2;
        #endregion

        #region IMSI
        /// <summary>Maximum Length for IMSI.</summary>
        public const int IPCALLIMSI_MAXLENGTH = 255;

        /// <summary>Default Value of IMSI.</summary>
        public const string IPCALL_IMSI_DEFAULT = "";

        /// <summary>Replacement for empty IMSIs.</summary>
        public const string IPCALL_IMSI_EMPTYREPLACEMENT = "123lazy159empty";
        #endregion

        #region Socket Address
        /// <summary>Maximum length of Socket Address.</summary>
        public const int SOCKET_ADDRESS_MAXLENGTH = 255;

        /// <summary>Default value of Socket Address.</summary>
        public const string SOCKET_ADDRESS_DEFAULT = "";
        #endregion

        #region Socket Port
        /// <summary>Maximum length of Socket Port.</summary>
        public const int SOCKET_PORT_MAXLENGTH = 5;

        /// <summary>Minimum Value of Socket Port.</summary>
        public const int SOCKET_PORT_MINIMUM = 1;

        /// <summary>Maximum Value of Socket Port.</summary>
        public const int SOCKET_PORT_MAXIMUM = 65535;

        /// <summary>Default value of Socket Port.</summary>
        public const int SOCKET_PORT_DEFAULT = 4646;
        #endregion

        #region WaitTime
        /// <summary>Minimum value of Waittime</summary>
        public const int SOCKET_WAITTIME_MINIMUM = 5;

        /// <summary>Maximum value of Waittime</summary>
        public const int SOCKET_WAITTIME_MAXIMUM = 60;

        /// <summary>Default value of Waittime</summary>
        public const int SOCKET_WAITTIME_DEFAULT = 5;

        /// <summary>Maximum length of Waittime</summary>
        public const int SOCKET_WAITTIME_MAXLENGTH = 2;
        #endregion

        #region Init
        /// <summary>Maximum Length of Init</summary>
        public const int MODEM_INIT_MAXLENGTH = 255;

        /// <summary>Default Value of Init</summary>
        public const string MODEM_INIT_DEFAULT = "";
        #endregion

        #region Prefix
        /// <summary>Maximum Length of Prefix</summary>
        public const int MODEM_PREFIX_MAXLENGTH = 255;

        /// <summary>Default Value of Prefix</summary>
        public const string MODEM_PREFIX_DEFAULT = "";
        #endregion

        #region Modem Config
        /// <summary>Maximum Length of modem Config</summary>
        public const int MODEM_CONFIG_MAXLENGTH = 255;

        /// <summary>Default Value of modem Config</summary>
        public const string MODEM_CONFIG_DEFAULT = "";
        #endregion

        #region Baudrate
        /// <summary>Default Value for Radio Baudrate</summary>
        public const int RADIO_BAUDRATE_DEFAULT = 19200;
        #endregion

        #region WaitTime
        /// <summary>Minimum value of Radio Waittime</summary>
        public const int RADIO_WAITTIME_MINIMUM = 5;

        /// <summary>Maximum value of Radio Waittime</summary>
        public const int RADIO_WAITTIME_MAXIMUM = 60;

        /// <summary>Default value of Radio Waittime</summary>
        public const int RADIO_WAITTIME_DEFAULT = 10;

        /// <summary>Maximum length of Radio Waittime</summary>
        public const int RADIO_WAITTIME_MAXLENGTH = 2;
        #endregion

        #region DataTransferMode
        /// <summary>Default Value of DataTransferMode.</summary>
        public const ConnectionDataTransferMode DATA_TRANSFER_MODE_DEFAULT = ConnectionDataTransferMode.Streaming;
        #endregion

        #region StationNumber
        /// <summary>Default Value of StationNumber.</summary>
        public const string STATIONNUMBER_DEFAULT = "";

        /// <summary>Maximum Length of StationNumber.</summary>
        public const int STATIONNUMBER_MAXLENGTH = 8;

        /// <summary>String Format of StationNumber.</summary>
        public const string STATIONNUMBER_STRINGFORMAT = "D8";

        /// <summary>Regex Filter for StationNumber</summary>
        public const string STATIONNUMBER_REGEX = "[^A-Za-z0-9_]";
        #endregion

        #region MelvatoId
        /// <summary>Default Value of MelvatoId.</summary>
        public const UInt32 SOMMERID_DEFAULT = 0;

        /// <summary>Minimum Value of MelvatoId.</summary>
        public const UInt32 SOMMERID_MINIMUM = 0;

        /// <summary>Maximum Value of MelvatoId.</summary>
        public const UInt32 SOMMERID_MAXIMUM = 99999999;

        /// <summary>Maximum Length of MelvatoId.</summary>
        public const int SOMMERID_MAXLENGTH = 8;

        /// <summary>StringFormat of MelvatoId.</summary>
        public const string SOMMERID_STRINGFORMAT = "D8";
        #endregion
        #region Logger
        /// <summary>Baudrate for logger.</summary>
        public const int BAUDRATE_LOGGER = 115200;

        /// <summary>Paritystopbits for logger.</summary>
        public const ConnectionParityStopBits PARITYSTOPBITS_LOGGER = ConnectionParityStopBits.NoParityOneStopBit;
        #endregion

        #region Sensor
        /// <summary>Baudrate for sensor.</summary>
        public const int BAUDRATE_SENSOR = 9600;

        /// <summary>Paritystopbits for sensor.</summary>
        public const ConnectionParityStopBits PARITYSTOPBITS_SENSOR = ConnectionParityStopBits.NoParityOneStopBit;
        #endregion

        #region MODBus

        /// <summary>Baudrate for MODBus.</summary>
        public const int BAUDRATE_MODBUS = 19200;
        /// <summary>Paritystopbits for MODBus.</summary>
        public const ConnectionParityStopBits PARITYSTOPBITS_MODBUS = ConnectionParityStopBits.EvenParityOneStopBit;
        #endregion
    }

    /// <summary>
    /// Each member has its own bit (1, 2, 4, 8), so a set of allowed settings can be held in one
    /// integer mask. A new member needs the next free power of two to keep that property. Zero is
    /// not a member, so default(ConnectionParityStopBits) names none of them and needs explicit
    /// handling.
    /// </summary>
    public enum ConnectionParityStopBits
    {
        /// <summary>
        /// Used as the default and for the logger and sensor profiles.
        /// </summary>
        NoParityOneStopBit = 1,
        NoParityTwoStopBits = 2,
        /// <summary>
        /// Used by the MODBus profile together with 19200 baud.
        /// </summary>
        EvenParityOneStopBit = 4,
        OddParityOneStopBit = 8,

        /// <summary>One stop bit.</summary>
        OnePoint0 = 16,

        /// <summary>One and a half stop bits.</summary>
        OnePoint5 = 32,

        /// <summary>Two stop bits.</summary>
        Two = 64
    }

    /// <summary>
    /// All is its own bit (4), not Blockwise | Streaming (3). A bitwise test such as (mode &amp;
    /// Blockwise) != 0 is therefore false for All, and code that means "every mode" has to check
    /// for All explicitly. Zero is Undefined, so an uninitialised value matches no mode.
    /// </summary>
    public enum ConnectionDataTransferMode
    {
        /// <summary>No Data Transfer Mode</summary>
        Undefined = 0,

        /// <summary>Blockwise Data Transfer Mode</summary>
        Blockwise = 1,

        /// <summary>Streaming Data Transfer Mode</summary>
        Streaming = 2,

        /// <summary>All Data Transfer Modes</summary>
        All = 4,

        /// <summary>Raw Data Transfer Mode</summary>
        RawData = 8,

        /// <summary>AT Transfer Mode</summary>
        ATTMode = 16,

        /// <summary>Bluegiga Transfer Mode</summary>
        Bluegiga = 32,

        /// <summary>Qualcomm Transfer Mode</summary>
        Qualcomm = 64
    }

    /// <summary>
    /// None is 0, so default(ConnectionType) and TYPE_DEFAULT agree. A freshly created or
    /// uninitialised setting therefore reads as "no connection". The other members are single bits
    /// (1 to 32), so several types can be combined into a mask. A new type should take the next
    /// power of two, 64, to avoid overlapping an existing bit. Stored in files by enum name, so
    /// renaming a member makes older files fail to load.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>Default Value for Connection Type.</summary>
        None = 0,

        /// <summary>Serial Connection.</summary>
        Serial = 1,

        /// <summary>Bluetooth Connection.</summary>
        Bluetooth = 2,

        /// <summary>MelvatoIPCall Connection.</summary>
        IPCall = 4,

        /// <summary>IP Socket Connection.</summary>
        Socket = 8,

        /// <summary>Modem Connection.</summary>
        Modem = 16,

        /// <summary>Radio Connection.</summary>
        Radio = 32
    }
}

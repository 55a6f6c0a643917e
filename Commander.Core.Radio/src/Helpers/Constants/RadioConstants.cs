/*
 * Holds the fixed settings the radio code shares: serial link parameters, starting values for
 * radio parameters, byte codes for address modes and device types, markers used in radio files,
 * and per-model power class IDs with range labels. Nearly all members are const. The five class 5
 * range labels are static fields instead, because they are built at run time from a localized unit
 * string.
 */
using System;
using System.Text;
using Commander.Core.Lng;

namespace Commander.Core.Radio.Helpers.Constants
{
    public class RadioConstants
    {
        public const double INFO_RADIO_VERSION = 1.2;
        
        /// <summary>
        /// Serial link settings are 19200 baud, 8 data bits, 1 stop bit, parity code 0 and no
        /// hardware or software handshake; the microbutton rate is its own constant and has the
        /// same value as the main rate.
        /// </summary>
        public const Int32 CONNECTION_BAUDRATE = 19200;

        public const Int32 CONNECTION_BAUDRATE_MICROBUTTON = 19200;

        public const Int32 CONNECTION_DATABITS = 8;

        public const Int32 CONNECTION_STOPBITS = 1;

        public const Int32 CONNECTION_PARITY = 0;

        public const Boolean CONNECTION_HANDSHAKE_HARDWARE = false;

        public const Boolean CONNECTION_HANDSHAKE_SOFTWARE = false;

        /// <summary>
        /// Starting values for a fresh parameter set; RF channel, power and data rate all start at
        /// 0.
        /// </summary>
        public const Byte RFCHANNEL_DEFAULT = 0;

        public const Byte RFPOWER_DEFAULT = 0;

        public const Byte RFDATARATE_DEFAULT = 0;

        /// <summary>
        /// DEVICETYPE_DEFAULT and ADDRESSMODE_DEFAULT are enum values, while the ADDRESSMODE_ and
        /// DEVICETYPE_ constants further down are raw bytes; this class makes no mapping between
        /// the two.
        /// </summary>
        public const RadioParamDeviceTypes DEVICETYPE_DEFAULT = RadioParamDeviceTypes.Router;

        public const RadioParamAddressModes ADDRESSMODE_DEFAULT = RadioParamAddressModes.NoAddressing;

        public const Byte ADDRESSMODE_NOADDRESSING = 0;

        public const Byte ADDRESSMODE_USEADDRESSING = 2;

        public const Byte ADDRESSMODE_ONEBYTEADDRESSING = 2;

        public const Byte ADDRESSMODE_FOURBYTEADDRESSING = 8;

        /// <summary>
        /// Default unique and system IDs are four separate bytes, each 1; the default destination
        /// is 1, 0, 0, 0.
        /// </summary>
        public const Byte UNIQUEID1_DEFAULT = 1;

        public const Byte UNIQUEID2_DEFAULT = 1;

        public const Byte UNIQUEID3_DEFAULT = 1;

        public const Byte UNIQUEID4_DEFAULT = 1;

        public const Byte SYSTEMID1_DEFAULT = 1;

        public const Byte SYSTEMID2_DEFAULT = 1;

        public const Byte SYSTEMID3_DEFAULT = 1;

        public const Byte SYSTEMID4_DEFAULT = 1;

        public const Byte DESTINATIONID1_DEFAULT = 1;

        public const Byte DESTINATIONID2_DEFAULT = 0;

        public const Byte DESTINATIONID3_DEFAULT = 0;

        public const Byte DESTINATIONID4_DEFAULT = 0;

        public const Byte BROADCASTADDRESS_DEFAULT = 0xFF;

        public const Byte PACKETTIMEOUT_DEFAULT = 0;

        public const Byte PACKETENDCHARACTER_DEFAULT = 0;

        public const Byte PROTOCOLMODE_DEFAULT = 0;

        /// <summary>
        /// Raw device type codes: 1 for gateway, 2 for router, 3 for end device.
        /// </summary>
        public const Byte DEVICETYPE_GATEWAY = 1;

        public const Byte DEVICETYPE_ROUTER = 2;

        public const Byte DEVICETYPE_ENDDEVICE = 3;

        public const Byte UARTBAUDRATE_DEFAULT = 0;

        /// <summary>
        /// File extensions include the leading dot, so joining one to a base name needs no
        /// separator.
        /// </summary>
        public const String EXT_RCC_RADIOSETUP = ".rcc";

        public const Int32 UPDATE_DELAY = 10;

        public const String FILE_EXT_RADIO = ".rmd";

        /// <summary>
        /// Keys and markers matched in radio files; "[M 0x", "[TESTMODE ", "[EDITABLE_CELLS",
        /// "[ADVANCED_CELL_ADDRESS" and "[LOCKED_CELLS" have no closing bracket, so the text they
        /// are matched against carries more characters after the marker.
        /// </summary>
        public const String FILE_SECTION_DEVICEMODEL = "DEVICE_MODEL";

        public const String FILE_SECTION_WRITE = "[M 0x";

        public const String FILE_SECTION_TESTMODE = "[TESTMODE ";

        public const String FILE_SECTION_NAME = "NAME";

        public const String FILE_SECTION_HINT = "HINT";

        public const String FILE_SECTION_MIN_MAX = "MIN_MAX";

        public const String FILE_SECTION_NUMBER = "NUMBER";

        public const String FILE_SECTION_SEQUENCE_ON = "SEQUENCE_ON";

        public const String FILE_SECTION_SEQUENCE_OFF = "SEQUENCE_OFF";

        /// <summary>
        /// Sequence markers: "a" as the start and "#&gt;" as the prompt.
        /// </summary>
        public const String FILE_SECTION_SEQUENCE_START = "a";

        public const String FILE_SECTION_SEQUENCE_PROMPT = "#>";

        public const String FILE_SECTION_EDITABLE_CELLS = "[EDITABLE_CELLS";

        public const String FILE_SECTION_ADVANCED_CELL_ADDRESS = "[ADVANCED_CELL_ADDRESS";

        public const String FILE_SECTION_LOCKED_CELLS = "[LOCKED_CELLS";

        /// <summary>
        /// Unlike the range labels below, this hint is a fixed literal and does not go through
        /// LanguageMng.
        /// </summary>
        public const String FILE_HINT_CARRIERTX = "TX carrier";

        /// <summary>
        /// Each model has power class IDs 1 to 5 with matching DISTANCE_ labels; classes 1 to 4
        /// have empty labels, and only class 5 carries a range text.
        /// </summary>
        public const Int32 RFPOWERCLASS_RC1190HP_RC232_ID_1 = 1;

        public const Int32 RFPOWERCLASS_RC1190HP_RC232_ID_2 = 2;

        public const Int32 RFPOWERCLASS_RC1190HP_RC232_ID_3 = 3;

        public const Int32 RFPOWERCLASS_RC1190HP_RC232_ID_4 = 4;

        public const Int32 RFPOWERCLASS_RC1190HP_RC232_ID_5 = 5;

        public const String RFPOWERCLASS_RC1190HP_RC232_DISTANCE_1 = "";

        public const String RFPOWERCLASS_RC1190HP_RC232_DISTANCE_2 = "";

        public const String RFPOWERCLASS_RC1190HP_RC232_DISTANCE_3 = "";

        public const String RFPOWERCLASS_RC1190HP_RC232_DISTANCE_4 = "";
        /// <summary>
        /// Static rather than const because it calls LanguageMng; the string is built once, when
        /// the static fields of RadioConstants are initialized, so a later language change leaves
        /// it as it was. For example, with a unit text of "km" the result is "&lt;4 km".
        /// </summary>
        public static String RFPOWERCLASS_RC1190HP_RC232_DISTANCE_5 = String.Format("{0}{1} {2}", "<", "4", LanguageMng.Instance.GetString("UnitDistance_km"));

        public const Int32 RFPOWERCLASS_RC1190HP_TM_ID_1 = 1;

        public const Int32 RFPOWERCLASS_RC1190HP_TM_ID_2 = 2;

        public const Int32 RFPOWERCLASS_RC1190HP_TM_ID_3 = 3;

        public const Int32 RFPOWERCLASS_RC1190HP_TM_ID_4 = 4;

        public const Int32 RFPOWERCLASS_RC1190HP_TM_ID_5 = 5;

        public const String RFPOWERCLASS_RC1190HP_TM_DISTANCE_1 = "";

        public const String RFPOWERCLASS_RC1190HP_TM_DISTANCE_2 = "";

        public const String RFPOWERCLASS_RC1190HP_TM_DISTANCE_3 = "";

        public const String RFPOWERCLASS_RC1190HP_TM_DISTANCE_4 = "";
        /// <summary>
        /// Same "&lt;4" label as RC1190HP-RC232 class 5.
        /// </summary>
        public static String RFPOWERCLASS_RC1190HP_TM_DISTANCE_5 = String.Format("{0}{1} {2}", "<", "4", LanguageMng.Instance.GetString("UnitDistance_km"));

        public const Int32 RFPOWERCLASS_RC1740HP_RC232_ID_1 = 1;

        public const Int32 RFPOWERCLASS_RC1740HP_RC232_ID_2 = 2;

        public const Int32 RFPOWERCLASS_RC1740HP_RC232_ID_3 = 3;

        public const Int32 RFPOWERCLASS_RC1740HP_RC232_ID_4 = 4;

        public const Int32 RFPOWERCLASS_RC1740HP_RC232_ID_5 = 5;

        public const String RFPOWERCLASS_RC1740HP_RC232_DISTANCE_1 = "";

        public const String RFPOWERCLASS_RC1740HP_RC232_DISTANCE_2 = "";

        public const String RFPOWERCLASS_RC1740HP_RC232_DISTANCE_3 = "";

        public const String RFPOWERCLASS_RC1740HP_RC232_DISTANCE_4 = "";
        /// <summary>
        /// RC1740HP models use "&lt;10" for class 5.
        /// </summary>
        public static String RFPOWERCLASS_RC1740HP_RC232_DISTANCE_5 = String.Format("{0}{1} {2}", "<", "10", LanguageMng.Instance.GetString("UnitDistance_km"));

        public const Int32 RFPOWERCLASS_RC1740HP_TM_ID_1 = 1;

        public const 
        Int32 RFPOWERCLASS_RC1740HP_TM_ID_2 = 2;

        public const Int32 RFPOWERCLASS_RC1740HP_TM_ID_3 = 3;

        public const Int32 RFPOWERCLASS_RC1740HP_TM_ID_4 = 4;

        public const Int32 RFPOWERCLASS_RC1740HP_TM_ID_5 = 5;

        public const String RFPOWERCLASS_RC1740HP_TM_DISTANCE_1 = "";

        public const String RFPOWERCLASS_RC1740HP_TM_DISTANCE_2 = "";

        public const String RFPOWERCLASS_RC1740HP_TM_DISTANCE_3 = "";

        public const String RFPOWERCLASS_RC1740HP_TM_DISTANCE_4 = "";
        public static String RFPOWERCLASS_RC1740HP_TM_DISTANCE_5 = String.Format("{0}{1} {2}", "<", "10", LanguageMng.Instance.GetString("UnitDistance_km"));

        public const Int32 RFPOWERCLASS_RC1780HP_RC232_ID_1 = 1;

        public const Int32 RFPOWERCLASS_RC1780HP_RC232_ID_2 = 2;

        public const Int32 RFPOWERCLASS_RC1780HP_RC232_ID_3 = 3;

        public const Int32 RFPOWERCLASS_RC1780HP_RC232_ID_4 = 4;

        public const Int32 RFPOWERCLASS_RC1780HP_RC232_ID_5 = 5;

        public const String RFPOWERCLASS_RC1780HP_RC232_DISTANCE_1 = "";

        public const String RFPOWERCLASS_RC1780HP_RC232_DISTANCE_2 = "";

        public const String RFPOWERCLASS_RC1780HP_RC232_DISTANCE_3 = "";

        public const String RFPOWERCLASS_RC1780HP_RC232_DISTANCE_4 = "";
        /// <summary>
        /// RC1780HP models use "&lt;5".
        /// </summary>
        public static String RFPOWERCLASS_RC1780HP_RC232_DISTANCE_5 = String.Format("{0}{1} {2}", "<", "5", LanguageMng.Instance.GetString("UnitDistance_km"));

        public const Int32 RFPOWERCLASS_RC1780HP_TM_ID_1 = 1;

        public const Int32 RFPOWERCLASS_RC1780HP_TM_ID_2 = 2;

        public const Int32 RFPOWERCLASS_RC1780HP_TM_ID_3 = 3;

        public const Int32 RFPOWERCLASS_RC1780HP_TM_ID_4 = 4;

        public const Int32 RFPOWERCLASS_RC1780HP_TM_ID_5 = 5;

        public const String RFPOWERCLASS_RC1780HP_TM_DISTANCE_1 = "";

        public const String RFPOWERCLASS_RC1780HP_TM_DISTANCE_2 = "";

        public const String RFPOWERCLASS_RC1780HP_TM_DISTANCE_3 = "";

        public const String RFPOWERCLASS_RC1780HP_TM_DISTANCE_4 = "";
        public static String RFPOWERCLASS_RC1780HP_TM_DISTANCE_5 = String.Format("{0}{1} {2}", "<", "5", LanguageMng.Instance.GetString("UnitDistance_km"));

        public const Int32 RFPOWERCLASS_RC2500HP_RC232_ID_1 = 1;

        public const Int32 RFPOWERCLASS_RC2500HP_RC232_ID_2 = 2;

        public const Int32 RFPOWERCLASS_RC2500HP_RC232_ID_3 = 3;

        public const Int32 RFPOWERCLASS_RC2500HP_RC232_ID_4 = 4;

        public const Int32 RFPOWERCLASS_RC2500HP_RC232_ID_5 = 5;

        public const String RFPOWERCLASS_RC2500HP_RC232_DISTANCE_1 = "";

        public const String RFPOWERCLASS_RC2500HP_RC232_DISTANCE_2 = "";

        public const String RFPOWERCLASS_RC2500HP_RC232_DISTANCE_3 = "";

        public const String RFPOWERCLASS_RC2500HP_RC232_DISTANCE_4 = "";
        /// <summary>
        /// RC2500HP-RC232 uses "&lt;1"; like the others, its unit text depends on LanguageMng being
        /// usable when these static fields are initialized.
        /// </summary>
        public static String RFPOWERCLASS_RC2500HP_RC232_DISTANCE_5 = String.Format("{0}{1} {2}", "<", "1", LanguageMng.Instance.GetString("UnitDistance_km"));
    }
}

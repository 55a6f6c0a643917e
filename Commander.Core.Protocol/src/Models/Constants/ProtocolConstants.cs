/*
 * Gathers the fixed values of the device protocol in one static class: wait and timeout values,
 * retry and repeat counts, length limits, wildcard numbers, frame markers, and the short string
 * identifiers for messages, commands, answers, parameters, and the block markers of measurement,
 * spectrum, image and test-mode output. Most members are const, so their values are compiled into
 * the code that uses them. The few built from StringConstants are static fields read at run time.
 * Several constants are defined in terms of others, so changing a base value moves every alias
 * with it.
 */
using Melvato.Core.Common.Helpers.Strings;

namespace Commander.Core.Protocol.Models.Constants
{
    public static class ProtocolConstants
    {
        /// <summary>
        /// Base activity time. WAIT_WAKEUP, WAIT_SHORT and WAIT_SCANDEVICE_WAKEUP are defined as
        /// this value, so changing it changes all three.
        /// </summary>
        public const double TIME_ACTIVITY = 1.0;
        public const double WAIT_FOR_POPUP = 0.1;
        public const double WAIT_FOR_UPDATE = 0.01;

        public const double WAIT_WAKEUP = TIME_ACTIVITY;
        public const double WAIT_SHORT = TIME_ACTIVITY;
        public const double WAIT_NORMAL = 5.0;
        public const double WAIT_LONG = 20.0;
        public const double WAIT_VERYLONG = 60.0;
        /// <summary>
        /// WAIT_MINIMUM and WAIT_MAXIMUM are plain values here. WAIT_FOR_UPDATE (0.01) and the two
        /// 0.020 switch waits below lie under WAIT_MINIMUM, so they would be raised by any caller
        /// that bounds waits by these limits.
        /// </summary>
        public const double WAIT_MINIMUM = 0.1;
        public const double WAIT_MAXIMUM = 1000.0;
        public const double WAIT_TESTMODE = 900.0;
        public const double WAIT_SWITCHOFFDATASTRINGS = 0.020;
        public const double WAIT_SWITCHONNORMALMODE = 0.020;
        public const double WAIT_SWITCHBROADCAST_RADIO = 1.0;

        public const double WAIT_SCANDEVICE_DEVICEINFO = 10.0;
        public const double WAIT_SCANDEVICE_WAKEUP = TIME_ACTIVITY;

        public const double WAIT_CHECKBLUETOOTH = 120.0;
        public const double WAIT_CONFIRMATION_DATAMAINTENANCE = 60.0;
        public const double WAIT_CONFIRMATION_DATETIME = 60.0;
        public const double WAIT_CONFIRMATION_BLUETOOTH = 60.0;
        public const double WAIT_CONFIRMATION_SETUPDEVICE = 90.0;
        public const double WAIT_CONFIRMATION_PERMISSION = 60.0;
        public const double WAIT_CONFIRMATION_TESTMODEREPLACEMENT = 60.0;
        public const double WAIT_PORTSCAN = 1.0;

        public const double WAIT_MEASUREMENT_AFTER_PARAMLOADED = 2.5;
        /// <summary>
        /// The int values in this block and the next two sit beside double waits. An expression
        /// made only of these ints stays in integer arithmetic and drops fractions; for example, 25
        /// / 10 gives 2, not 2.5.
        /// </summary>
        public const int WAIT_MEASUREMENT_DURATION_RESERVE = 10;

        public const int WAIT_TESTMODEREPLACEMENT_MEASUREMENTMINIMUM = 5;
        public const int WAIT_TESTMODEREPLACEMENT_MULT = 10;
        public const int WAIT_TESTMODEREPLACEMENT_RESERVE = 10;

        public const double WAIT_BLE_RECONNECTDELAY = 2.0;
        public const double WAIT_RECOVERY_BEQUIET = 1.0;
        public const double WAIT_RECOVERY_WAKEUP = 0.5;
        public const double WAIT_RECOVERY_WAKEUPLONG = 1.0;
        public const double WAIT_RECOVERY_BROADCAST_MIN = 0.5;

        public const double WAIT_DELAY_RESERVE_SHORT = 120.0;
        public const double WAIT_DELAY_RESERVE_LONG = 300.0;
        public const double WAIT_DELAY_RESERVE_LIMIT_SHORT = 900.0;
        public const double WAIT_DELAY_RESERVE_LIMIT_LONG = 3000.0;

        public const int TIMEOUT_BEQUIET = 90;
        public const int TIMEOUT_TRANSPARENCY = 90;
        public const int TIMEOUT_HIDEDEVICE = 30;

        public const int TIMEMULT_DELAY_SHORT = 10;
        public const int TIMEMULT_DELAY_LONG = 1000;
        public const int WAIT_TIMEMULT_RADIO_9600 = 5;
        public const int WAIT_TIMEMULT_RADIO_19200 = 2;

        public const int RETRIES = 3;
        public const int NUMBER_SWITCHOFFDATASTRINGS = 5;
        public const int NUMBER_SWITCHONNORMALMODE = 5;
        public const int NUMBER_SWITCHBROADCAST_RADIO = 3;
        public const int NUMBER_SWITCHBROADCAST_RECOVERY = 3;
        public const int NUMBER_SCANDEVICE_LOOP_INTERUPT = 5;
        public const int NUMBER_BYTEARRAY_CHECK = -256;
        public const int NUMBER_DATA_UPDATA = 4;

        public const int MAXIMUM_REQUEST_LENGTH = 256;
        public const int MAXIMUM_LENGTH_COMMAND_TEXT = 64;
        public const int MAXIMUM_LENGTH_COMMAND_DEFAULTLENGTH = 9;
        public const int MAXIMUM_LENGTH_COMMAND_CHECKBOXGROUP = 16;
        public const int MAXIMUM_LENGTH_COMMAND_FRAMEMINIMUM = 16;
        public const int MAXIMUM_RX30_OLD_REQUEST_LENGTH = 80;
        public const int MAXIMUM_RX30_OLD_REQUEST_COUNT = 4;
        public const int MAXIMUM_RADIO_REQUEST_LENGTH = 90;
        public const int MAXIMUM_RADIO_REQUEST_COUNT = 4;

        /// <summary>
        /// Both wildcards are 99 and both are bytes. A real complex key or device number of 99
        /// therefore cannot be told apart from the wildcard by value.
        /// </summary>
        public const byte COMPLEXEKEY_WILDCARD = 99;
        public const byte DEVICENUMBER_WILDCARD = 99;

        /// <summary>
        /// The frame start, separator and end markers are "#", "|" and ";". The matching trigger
        /// constant further down is also ";", so the end marker and that trigger must change
        /// together to keep frame ends detectable.
        /// </summary>
        public const string SOMMERPROTOCOL_FRAME_START = "#";
        public const string SOMMERPROTOCOL_FRAME_SEPARATOR = "|";
        public const string SOMMERPROTOCOL_FRAME_END = ";";

        /// <summary>
        /// These are static fields, not const, because their values come from StringConstants. They
        /// are read at run time when the class is first used, so they cannot appear in const
        /// expressions or switch case labels, as the const members can.
        /// </summary>
        public static string PROTOCOL_ID_CARRIAGERETURN = StringConstants.STRING_CARRIAGERETURN;
        public static string PROTOCOL_ID_LINEFEED = StringConstants.STRING_LINEFEED;
        public const string PROTOCOL_ID_RESULT = "=";
        public const string PROTOCOL_ID_PARAMINFO = "?";
        /// <summary>
        /// PROTOCOL_ID_ERROR and COMMAND_ID_ERRORLIST are both "&amp;", so a lone "&amp;" does not
        /// show which one was meant.
        /// </summary>
        public const string PROTOCOL_ID_ERROR = "&";
        public const string PROTOCOL_ID_ERRORCODE = ":";
        public const string PROTOCOL_ID_BLANK = " ";
        /// <summary>
        /// PROTOCOL_ID_ERRORCODE (":") is reused here and as PARAM_ID_COLON, so editing it changes
        /// all three.
        /// </summary>
        public const string PROTOCOL_ID_DEFAULT = PROTOCOL_ID_ERRORCODE;

        /// <summary>
        /// The first seven message letters follow the same order as the ProtocolMessages members
        /// Identify through Silent. The enum's numeric values are positions, not these letters, so
        /// converting between them needs an explicit mapping.
        /// </summary>
        public const string MESSAGE_IDENTIFY = "I";
        public const string MESSAGE_READ = "R";
        public const string MESSAGE_WRITE = "W";
        public const string MESSAGE_ANSWER = "A";
        public const string MESSAGE_MESSAGE = "M";
        public const string MESSAGE_TEMPORARYWRITE = "T";
        public const string MESSAGE_SILENT = "S";
        /// <summary>
        /// The lowercase "p", "e" and "n" carry the names of the ProtocolDelayModes members Wait,
        /// Part and Stream.
        /// </summary>
        public const string MESSAGE_WAIT = "p";
        public const string MESSAGE_PART = "e";
        public const string MESSAGE_STREAM = "n";

        public const string SUBJECT_DEVICE = "G";
        /// <summary>
        /// "T" is also MESSAGE_TEMPORARYWRITE and PARAM_ID_DEVICETYPE, so matching on "T" alone
        /// needs the surrounding position to tell them apart.
        /// </summary>
        public const string SUBJECT_MEASUREMENT = "T";

        public const string COMMAND_ID_INIT = "*";
        public const string COMMAND_ID_STATUS = "<";
        public const string COMMAND_ID_REINITIALIZE = "_ts";
        public const string COMMAND_ID_BEQUIET = "_bq";
        public const string COMMAND_ID_PARAMETERLIST = "/";
        public const string COMMAND_ID_ERRORLIST = "&";
        public const string COMMAND_ID_SWITCHON_BATCHMODE = "!!!";
        public const string COMMAND_ID_PERFORMMEASUREMENT = "$mt";
        public const string COMMAND_ID_REQUESTVALUES = "$pt";
        public const string COMMAND_ID_REQUESTSTORAGE = "$st";
        public const string COMMAND_ID_SINGLEMEASUREMENT = "$sm";
        public const string COMMAND_ID_HIDEDEVICE = "_hi";
        public const string COMMAND_ID_TRANSPARENCY_ON = "_t";
        public const string COMMAND_ID_TRANSPARENCY_OFF = "_to";
        public const string COMMAND_ID_SETSUM = "_ss";

        /// <summary>
        /// COMMAND_ID_SWITCHON_COMMANDMODE and COMMAND_ID_SWITCHOFF_TESTMODE are both the escape
        /// string, so sending one sends exactly the same characters as the other.
        /// </summary>
        public static string COMMAND_ID_WAKEUP = StringConstants.STRING_BLANK;
        public static string COMMAND_ID_SWITCHON_COMMANDMODE = StringConstants.STRING_ESCAPE;
        public static string COMMAND_ID_SWITCHOFF_TESTMODE = StringConstants.STRING_ESCAPE;
        public static string COMMAND_ID_CARRIAGERETURN = StringConstants.STRING_CARRIAGERETURN;
        public const string COMMAND_ID_LOGGER_INFO = "<E";
        public const string COMMAND_ID_LOGGER_CHECKPOINTER = "<P";
        public const string COMMAND_ID_LOGGER_QUITPOINTER = "<Q";
        public const string COMMAND_ID_LOGGER_TRANSFER_BLOCKWISE = "<B";
        public const string COMMAND_ID_LOGGER_TRANSFER_STREAMING = "<S";
        public const string COMMAND_ID_LOGGER_TRANSFER_ALL = "<A";
        public const string COMMAND_ID_LOGGER_TRANSFER_SETUP = "s";
        public const string COMMAND_ID_LOGGER_TRANSFER_DATA = "d";
        public const string COMMAND_ID_LOGGER_TRANSFER_BOTH = "b";
        public const string ANSWER_OK = "ok";
        public const string ANSWER_NOTAVAILABLE = "na";
        public const string ANSWER_CRC16 = "c:";
        public const string ANSWER_COMMAND = ">";
        public const string ANSWER_SENT = "se";
        public const string ANSWER_MEASUREMENT_STARTED = "et";
        public const string TRIGGER_SOMMERPROTOCOL = ";";
        public const string TRIGGER_PROMPT = ":=";
        public const string TRIGGER_COMMANDMODE = "-->";
        public const string TRIGGER_ARROW = "=>";

        public const string PARAM_ID_COLON = PROTOCOL_ID_ERRORCODE;
        /// <summary>
        /// This is CR followed by LF. STANDARD_ID_STOP and LASERSPECTRUM_LINE_SEPARATOR are built
        /// the same way, so all three hold the same two-character string but remain separate
        /// fields.
        /// </summary>
        public static string TRIGGER_CARRIAGERETURN_LINEFEED = StringConstants.STRING_CARRIAGERETURN + StringConstants.STRING_LINEFEED;
        /// <summary>
        /// Several parameter letters differ only in case: "O"/"o", "T"/"t", "S"/"s", "I"/"i".
        /// Comparisons against them must be case-sensitive.
        /// </summary>
        public const string PARAM_ID_OPERATINGSYSTEM = "O";
        public const string PARAM_ID_DEVICETYPE = "T";
        public const string PARAM_ID_SETUPTYPE = "S";
        public const string PARAM_ID_CONFIGURATION = "K";
        public const string PARAM_ID_LANGUAGE = "L";
        public const string PARAM_ID_EPROMCRC = "C";
        public const string PARAM_ID_SOFTWAREVERSION = "V";
        public const string PARAM_ID_HARDWAREVERSION = "h";
        public const string PARAM_ID_SERIALNUMBER = "N";
        public const string PARAM_ID_OVERLAYNUMBER = "o";
        public const string PARAM_ID_ERRORCODE = "E";
        public const string PARAM_ID_CONNECTIONPORT = "P";
        public const string PARAM_ID_BITPATTERN = "B";
        public const string PARAM_ID_RECOVERY = "R";
        public const string PARAM_ID_PUSHPULL = "U";
        public const string PARAM_ID_DEVICELABEL = "t";
        public const string PARAM_ID_DEVICECLASS = "s";
        public const string PARAM_ID_STATIONNUMBER = "I";
        public const string PARAM_ID_SOMMERID = "i";
        public const string PARAM_ID_SETUPHASH = "H";
        /// <summary>
        /// This shares "R" with PARAM_ID_RECOVERY, so mapping the letter back to a parameter cannot
        /// tell the two apart by value alone.
        /// </summary>
        public const string PARAM_ID_RINGBUFFER_SIZE = "R";
        public const string PARAM_ID_DATE = "D";
        public const string PARAM_ID_TIME = "Z";
        public const string PARAM_ID_POINTER = "p";
        public const string PARAM_ID_POINTER_NUMBER = "f";
        public const string PARAM_ID_POINTER_END = "e";
        public const string PARAM_ID_GAPMESSAGE = "g";
        public const string PARAM_ID_POINTER_REPARAMETERIZATION = "r";
        public const string PARAM_ID_TESTMODE = "M";

        public const string SCHEMA_ID_COMMENT = "!";
        public const string SCHEMA_ID_BLANK = PROTOCOL_ID_BLANK;
        /// <summary>
        /// This is a one-character string holding a double quote character.
        /// </summary>
        public const string SCHEMA_ID_STRINGID = "\"";
        public const string SCHEMA_ID_COMMA = ",";
        public const string SCHEMA_ID_LENGTH = "L";
        public const string SCHEMA_ID_MENU = "/";
        public const string SCHEMA_ID_COMMAND = ">";
        public const string SCHEMA_ID_PARAMETER = "=";

        public const string STANDARD_ID_START_MEASUREMENTVALUES_PART1 = "M";
        public const string STANDARD_ID_START_MEASUREMENTVALUES_PART2 = "_";
        /// <summary>
        /// Concatenated at compile time into "M_", the same two-character shape as the "S_", "V_"
        /// and "Z_" prefixes below.
        /// </summary>
        public const string STANDARD_ID_START_MEASUREMENTVALUES = STANDARD_ID_START_MEASUREMENTVALUES_PART1 + STANDARD_ID_START_MEASUREMENTVALUES_PART2;
        public const string STANDARD_ID_START_SPECIALVALUES = "S_";
        public const string STANDARD_ID_START_ANALYSISVALUES = "V_";
        public const string STANDARD_ID_START_ANALYSISVALUES_OLD = "Z_";
        /// <summary>
        /// A single space. LASERSPECTRUM_VALUE_SEPARATOR is defined as this value and changes with
        /// it.
        /// </summary>
        public const string STANDARD_ID_SEPARATOR = " ";
        public static string STANDARD_ID_STOP = StringConstants.STRING_CARRIAGERETURN + StringConstants.STRING_LINEFEED;

        public const string MIO_ID_START = "I";
        /// <summary>
        /// The end marker ";" equals the frame end and the info separators below.
        /// </summary>
        public const string MIO_ID_END = ";";

        public const string SPECTRUM_START_BLOCK = "Start Block";
        public const string SPECTRUM_STOP_BLOCK = "Stop Block";
        /// <summary>
        /// This value has a leading space. Concatenated after a marker it yields, for example,
        /// "Start Block" + " Calc" = "Start Block Calc".
        /// </summary>
        public const string SPECTRUM_CALC = " Calc";
        public const string SPECTRUM_RAW = "RAW";

        public const string USHSPECTRUM_GROUP_START = "Start USH";
        public const string USHSPECTRUM_GROUP_END = "End USH";
        public const string USHSPECTRUM_SPECTRUM_START = "Start Spectrum";
        public const string USHSPECTRUM_SPECTRUM_END = "End Spectrum";
        public const string USHSPECTRUM_VALUES = "I1";
        public const string USHSPECTRUM_VALUES_EMPTY = "I0";
        public const string USHSPECTRUM_INFO_ID = "ID";
        public const string USHSPECTRUM_INFO_START = "StartP";
        public const string USHSPECTRUM_INFO_STEP = "Step";
        public const string USHSPECTRUM_INFO_NUMBER = "NumP";
        public const string USHSPECTRUM_INFO_TEMPERATURE = "TempC";
        public const string USHSPECTRUM_INFO_SEPARATOR = ";";

        public const string LASERSPECTRUM_START = "Start LaserProfile";
        public const string LASERSPECTRUM_END = "End LaserProfile";
        public static string LASERSPECTRUM_LINE_SEPARATOR = StringConstants.STRING_CARRIAGERETURN + StringConstants.STRING_LINEFEED;
        public const string LASERSPECTRUM_VALUE_SEPARATOR = STANDARD_ID_SEPARATOR;

        public const string CAMERAIMAGES_GROUP_START = "Start Cam";
        public const string CAMERAIMAGES_GROUP_END = "End Cam";
        public const string CAMERAIMAGES_IMAGE_START = "Start Img";
        public const string CAMERAIMAGES_IMAGE_END = "End Img";
        public const string CAMERAIMAGES_INFO_ID = "ID";
        public const string CAMERAIMAGES_INFO_SIZE = "Size";
        public const string CAMERAIMAGES_INFO_FORMAT = "Format";
        public const string CAMERAIMAGES_INFO_NAME = "Name";
        public const string CAMERAIMAGES_INFO_SEPARATOR = ";";

        /// <summary>
        /// "Start ExtProt" is a prefix of "Start ExtProtData", and "End ExtProt" is a prefix of
        /// "End ExtProtData". A prefix or substring test for a shorter marker therefore also
        /// matches the longer one.
        /// </summary>
        public const string EXTERNALPROTOCOL_TESTMODE_START = "Start ExtProt";
        public const string EXTERNALPROTOCOL_TESTMODE_END = "End ExtProt";
        public const string EXTERNALPROTOCOL_TESTMODE_VALUES_START = "Start ExtProtData";
        public const string EXTERNALPROTOCOL_TESTMODE_VALUES_END = "End ExtProtData";

        public const double DATASTRING_DATETIME_CATCH = 3.0;
        public const int MELVATO_FLOAT_MAXLENGTH = 9;
        public const int LENGTH_COMMAND_POSSIBLE_ERRORCODE = 7;
        public const int LENGTH_COMMAND_TIME_STRING = 8;
        public const int STREAMING_POINTER_MAX_INCREASE = 250;

        /// <summary>
        /// This text starts with TRIGGER_ARROW "=&gt;", so a search for "=&gt;" also matches it.
        /// </summary>
        public const string POLLINGCANCELED_TRIGGER = "=> Test";

        /// <summary>
        /// Code points 17 and 19 are the ASCII DC1 and DC3 control characters used for XON/XOFF
        /// software flow control.
        /// </summary>
        public static string HANDSHAKE_XON = char.ConvertFromUtf32(17);
        public static string HANDSHAKE_XOFF = char.ConvertFromUtf32(19);
    }
}

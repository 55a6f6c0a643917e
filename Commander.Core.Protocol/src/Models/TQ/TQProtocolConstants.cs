/*
 * Collects the fixed values of the TQ sensor text protocol. These include frame characters,
 * one-letter command and answer codes, field positions inside answer lines, divisors and failure
 * sentinels. They also include the parameter IDs with their length limits, multipliers and unit
 * types. TQParametersList reads the PARAM_ entries to decide how each parameter is encoded and
 * decoded. Most members are const, but LINE_SEPARATOR, TRIGGER, FAILURE_INVALID_CHAR and
 * INVALID_DATETIME are static fields rather than constants.
 */
using Commander.Core.Base.Helpers.TQ;
using Melvato.Core.Common.Helpers.Unit;
using System;

namespace Commander.Core.Protocol.Models.TQ
{
    public class TQProtocolConstants
    {
        /// <summary>
        /// Carriage return, character 13, as a string; it is the same character as
        /// CHAR_LINE_SEPARATOR.
        /// </summary>
        public static string LINE_SEPARATOR = ((char)13).ToString();

        /// <summary>
        /// TRIGGER has the same text as FRAME_START.
        /// </summary>
        public static string TRIGGER = "!";

        /// <summary>
        /// U+FFFD, the Unicode replacement character.
        /// </summary>
        public static string FAILURE_INVALID_CHAR = Char.ConvertFromUtf32(0xFFFD);
        public static DateTime INVALID_DATETIME = DateTime.MinValue;

        public const double WAIT_NORMAL = 2;
        public const double WAIT_SENSORMEASUREMENTSLIST = 60;
        public const double WAIT_DATA = 600;
        public const double WAIT_CONFIRMATION_SENSORMEASUREMENT = 120;
        public const double WAIT_UPDATE_PROGRESS = 0.1;

        public const int RETRIES_NORMAL = 0;
        public const int RETRIES_STOP = 1;
        public const int RETRIES_INFO = 0;
        public const int RETRIES_PUSH = 1;
        public const int RETRIES_DATA = 0;

        /// <summary>
        /// A frame starts with "!", separates fields with "|" and ends with ";". CHAR_SEPARATOR is
        /// the char form of FRAME_SEPARATOR.
        /// </summary>
        public const string FRAME_START = "!";
        public const string FRAME_SEPARATOR = "|";
        public const string FRAME_END = ";";
        public const char CHAR_SEPARATOR = '|';
        public const char CHAR_LINE_SEPARATOR = '\r';

        /// <summary>
        /// Command letters sent to the device. The letters "j", "y", "z", "i" and "g" also appear
        /// below as answer codes with other meanings, so a letter has to be read together with its
        /// direction.
        /// </summary>
        public const string COMMAND_GET_INFO = "i";
        public const string COMMAND_START_PUSHING = "b";
        public const string COMMAND_START_MEASUREMENT_PUSHING = "s";
        public const string COMMAND_START_MEASUREMENT_QUIET = "q";
        public const string COMMAND_STOP = "p";
        public const string COMMAND_DATALINES_GET_PUSHING = "d";
        public const string COMMAND_DATALINES_GET_LAST = "l";
        public const string COMMAND_DATALINES_GET_NOTSENT = "n";
        public const string COMMAND_DATALINES_GET_LINESFROMTIME = "m";
        public const string COMMAND_SET_DATETIME = "t";
        public const string COMMAND_WRITE = "w";
        public const string COMMAND_READ = "v";
        public const string COMMAND_DATA_GET_MEASUREMENTS_LAST = "r";
        public const string COMMAND_DATA_GET_MEASUREMENTS_ALL = "a";
        public const string COMMAND_DATA_GET_MEASUREMENTS_ID = "f";
        public const string COMMAND_DATA_GET_MEASUREMENTS_LIST = "g";
        public const string COMMAND_CALIBRATION_START = "c";
        public const string COMMAND_CALIBRATION_ADDITION = "z";
        public const string COMMAND_DATA_GET_CALIBRATION_ID = "y";
        public const string COMMAND_MACADDRESS = "j";

        public const string COMMANDANSWER_OK = "o";
        public const string COMMANDANSWER_ERROR = "e";
        public const string COMMANDANSWER_INFO = "j";
        public const string COMMANDANSWER_PUSHING_VALUES = "y";
        public const string COMMANDANSWER_MEASUREMENT_VALUES = "z";
        public const string COMMANDANSWER_MEASUREMENT_HEADER = "h";
        public const string COMMANDANSWER_CALIBRATION_HEADER = "k";
        public const string COMMANDANSWER_CALIBRATION_ADDITION = "i";
        public const string COMMANDANSWER_PARAMETER = "u";
        public const string COMMANDANSWER_MACADDRESS = "g";

        /// <summary>
        /// The "|" inside this format equals FRAME_SEPARATOR, so a formatted timestamp forms two
        /// fields. This matches date and time having separate positions, 1 and 2, in the header,
        /// value and calibration lines.
        /// </summary>
        public const string FORMAT_DATETIME = "yyyy-MM-dd|HH:mm:ss";
        /// <summary>
        /// Writes the key padded to at least two digits, followed by the value. For example, key 2
        /// with "ABC" gives "02ABC", the shape TQParametersList.ParseParam reads.
        /// FORMAT_PARAMETERINDEX and FORMAT_ADDITIONNUMBER pad in the same way, turning 7 into
        /// "07".
        /// </summary>
        public const string FORMAT_PARAMETER = "{0:00}{1}";
        public const string FORMAT_PARAMETERINDEX = "{0:00}";
        public const string FORMAT_ADDITIONNUMBER = "{0:00}";

        public const string ADDRESS_WILDCARD = "x";
        public const string ANSWER_OK = "ok";
        public const string ANSWER_NACK = "NACK";

        /// <summary>
        /// LENGTH_VALUE, LENGTH_CALIBRATION and LENGTH_ADDITION equal the number of VALUE_,
        /// CALIBRATION_ and ADDITION_ positions defined below: 6, 10 and 4.
        /// </summary>
        public const int LENGTH_VALUE = 6;
        public const int LENGTH_HEADER = 5;
        public const int LENGTH_INFO = 4;
        public const int LENGTH_CALIBRATION = 10;
        public const int LENGTH_ADDITION = 4;
        public const int LENGTH_MINIMUM = 2;

        public const int POSITION_PREFIX = 0;
        /// <summary>
        /// POSITION_STATUSCODE and POSITION_ERRORCODE share index 1, the field directly after the
        /// prefix at 0.
        /// </summary>
        public const int POSITION_STATUSCODE = 1;
        public const int POSITION_ERRORCODE = 1;

        /// <summary>
        /// Header, value, calibration and addition positions all start with the prefix at 0, and
        /// the first three types put date and time at 1 and 2.
        /// </summary>
        public const int HEADER_POSITION_PREFIX = 0;
        public const int HEADER_POSITION_DATE = 1;
        public const int HEADER_POSITION_TIME = 2;
        public const int HEADER_POSITION_SENSORMEASUREMENTID = 3;
        public const int HEADER_POSITION_STATIONID = 4;
        public const int HEADER_POSITION_SENSORTYPE = 5;
        public const int HEADER_POSITION_FLUORESCENCETYPE = 6;

        public const int VALUE_POSITION_PREFIX = 0;
        public const int VALUE_POSITION_DATE = 1;
        public const int VALUE_POSITION_TIME = 2;
        public const int VALUE_POSITION_VALUE = 3;
        public const int VALUE_POSITION_TEMPERATURE = 4;
        public const int VALUE_POSITION_BATTERY = 5;

        public const int CALIBRATION_POSITION_PREFIX = 0;
        public const int CALIBRATION_POSITION_DATE = 1;
        public const int CALIBRATION_POSITION_TIME = 2;
        public const int CALIBRATION_POSITION_CALIBRATIONID = 3;
        public const int CALIBRATION_POSITION_STATIONID = 4;
        public const int CALIBRATION_POSITION_INITIALVOLUME = 5;
        public const int CALIBRATION_POSITION_ADDITIONVOLUME = 6;
        public const int CALIBRATION_POSITION_ADDITIONCONCENTRATION = 7;
        public const int CALIBRATION_POSITION_CALCULATIONTYPE = 8;
        public const int CALIBRATION_POSITION_ADDITIONNUMBER = 9;

        public const int ADDITION_POSITION_PREFIX = 0;
        public const int ADDITION_POSITION_ADDITIONNUMBER = 1;
        public const int ADDITION_POSITION_VALUE = 2;
        public const int ADDITION_POSITION_TEMPERATURE = 3;

        public const int VALUE_DIV_VALUE = 10000;
        public const int VALUE_DIV_TEMPERATURE = 100;
        public const int VALUE_DIV_BATTERY = 1000;

        public const int VALUE_DECIMALPLACES_CONDUCTIVITY = 10;
        public const int VALUE_DECIMALPLACES_FLUORESCENCE = 8;
        public const int VALUE_DECIMALPLACES_TEMPERATURE = 2;

        public const int VALUE_FAILURE_VALUE = 99999997;
        public const int VALUE_FAILURE_TEMPERATURE_POS = 32765;
        public const int VALUE_FAILURE_TEMPERATURE_NEG = -9999;
        /// <summary>
        /// Equals VALUE_FAILURE_TEMPERATURE_POS divided by VALUE_DIV_TEMPERATURE: 32765 / 100 =
        /// 327.65.
        /// </summary>
        public const double VALUE_FAILURE_TEMPERATURE_CELSIUS = 327.65;
        public const int VALUE_FAILURE_BATTERY = 32765;

        /// <summary>
        /// Info positions run from 0 to 8 with no gaps.
        /// </summary>
        public const int INFO_POSITION_ADDRESS = 0;
        public const int INFO_POSITION_SENSORTYPE = 1;
        public const int INFO_POSITION_LABEL = 2;
        public const int INFO_POSITION_DEVICESTATUS = 3;
        public const int INFO_POSITION_DEVICEID = 4;
        public const int INFO_POSITION_CONNECTIONTYPE = 5;
        public const int INFO_POSITION_MODULETYPE = 6;
        public const int INFO_POSITION_FLUORESCENCTYPE = 7;
        public const int INFO_POSITION_RADIOCHANNEL = 8;

        public const string SENSORTYPE_CONDUCTIVITY = "1";
        public const string SENSORTYPE_FLUORECENCE = "2";

        public const string STATUS_NONE = "0";
        public const string STATUS_MEASUREMENT_QUIET = "1";
        public const string STATUS_PUSHING = "2";
        public const string STATUS_MEASUREMENT_PUSHING = "3";

        /// <summary>
        /// Connection type and module type use the same letters for Bluetooth ("B") and radio
        /// ("F"). USB differs: it is "C" as a connection type and "0" as a module type.
        /// </summary>
        public const string CONNECTIONTYPE_BLUETOOTH = "B";
        public const string CONNECTIONTYPE_RADIO = "F";
        public const string CONNECTIONTYPE_USB = "C";

        public const string MODULETYPE_BLUETOOTH = "B";
        public const string MODULETYPE_RADIO = "F";
        public const string MODULETYPE_USB = "0";

        public const string FLUORESCENCETYPE_NONE = "0";
        public const string FLUORESCENCETYPE_FLUORESCEIN = "1";
        public const string FLUORESCENCETYPE_RHODAMINE = "2";

        /// <summary>
        /// Protocol parameter IDs are 1–6 and 8–20. TQParametersList cuts station and measurement
        /// text to these MAXLENGTH values and blanks tracer amounts and distances that are too
        /// long.
        /// </summary>
        public const byte PARAM_ID_SENSOR_LABEL = 1;
        public const int PARAM_MAXLENGTH_LABEL = 4;

        public const byte PARAM_ID_SENSOR_DEVICEADDRESS = 14;
        public const int PARAM_MAXLENGTH_DEVICEADDRESS = 1;

        public const byte PARAM_ID_SENSOR_DEVICEID = 13;
        public const int PARAM_MAXLENGHT_DEVICEID = 8;

        public const byte PARAM_ID_SENSOR_FLUORESCENCETYPE = 15;
        public const int PARAM_MAXLENGTH_FLUORESCENCETYPE = 1;

        public const byte PARAM_ID_SENSOR_RADIOCHANNEL = 20;
        public const int PARAM_MAXLENGTH_RADIOCHANNEL = 1;

        public const byte PARAM_ID_STATION_STATIONID = 2;
        public const int PARAM_MAXLENGTH_STATIONID = 16;

        public const byte PARAM_ID_STATION_LOCATION = 3;
        public const int PARAM_MAXLENGTH_LOCATION = 40;

        public const byte PARAM_ID_STATION_WATER = 4;
        public const int PARAM_MAXLENGTH_WATER = 40;

        public const byte PARAM_ID_MEASUREMENT_OPERATORS = 5;
        public const int PARAM_MAXLENGTH_OPERATORS = 40;

        public const byte PARAM_ID_MEASUREMENT_TRACERAMOUNT = 11;
        public const int PARAM_MAXLENGTH_TRACERAMOUNT = 10;
        public const Constants.UnitTypes PARAM_UNITTYPE_TRACERAMOUNT = Constants.UnitTypes.UT_TQ_MASS_COND;

        public const byte PARAM_ID_MEASUREMENT_INPUTSITE = 6;
        public const int PARAM_MAXLENGTH_INPUTSITE = 40;

        public const byte PARAM_ID_MEASUREMENT_DISSOLUTIONDISTANCE = 9;
        public const int PARAM_MAXLENGTH_DISSOLUTIONDISTANCE = 10;
        public const int PARAM_MAXLENGTH_DISSOLUTIONDISTANCE_UNIT = 1;
        /// <summary>
        /// Multipliers are applied after unit conversion and before rounding when encoding, and
        /// divided out when decoding. A multiplier of 1 keeps whole units, while
        /// PARAM_MULT_WATERLEVEL (1000) keeps three more decimal digits.
        /// </summary>
        public const int PARAM_MULT_DISSOLUTIONDISTANCE = 1;
        public const Constants.UnitTypes PARAM_UNITTYPE_SI_DISSOLUTIONDISTANCE = Constants.UnitTypes.UT_SI_CM;
        public const Constants.UnitTypes PARAM_UNITTYPE_IMP_DISSOLUTIONDISTANCE = Constants.UnitTypes.UT_IMP_FT;

        public const byte PARAM_ID_MEASUREMENT_WATERLEVEL = 8;
        public const int PARAM_MAXLENGTH_WATERLEVEL = 10;
        public const int PARAM_MAXLENGTH_WATERLEVEL_UNIT = 1;
        public const int PARAM_MULT_WATERLEVEL = 1000;
        public const Constants.UnitTypes PARAM_UNITTYPE_SI_WATERLEVEL = Constants.UnitTypes.UT_SI_CM;
        public const Constants.UnitTypes PARAM_UNITTYPE_IMP_WATERLEVEL = Constants.UnitTypes.UT_IMP_FT;

        public const byte PARAM_ID_CALIBRATION_CALIBRATIONID = 10;
        public const int PARAM_MAXLENGTH_CALIBRATIONID = 8;

        public const byte PARAM_ID_CALIBRATION_COEFFICIENT = 12;
        /// <summary>
        /// Encoding prints the fractional part with PARAM_DECIMALS_COEFFICIENT decimals, strips the
        /// leading "0." and accepts only exactly PARAM_LENGTH_COEFFICIENT characters. If the two
        /// differed, every coefficient would be blanked.
        /// </summary>
        public const int PARAM_DECIMALS_COEFFICIENT = 6;
        public const int PARAM_LENGTH_COEFFICIENT = 6;

        public const byte PARAM_ID_CALIBRATIONPARAM_INITIALVOLUME = 16;
        public const byte PARAM_ID_CALIBRATIONPARAM_ADDITIONVOLUME = 17;
        public const int PARAM_MAXLENGTH_VOLUME = 10;
        public const int PARAM_MULT_VOLUME = 1000;
        public const Constants.UnitTypes PARAM_UNITTYPE_VOLUME = Constants.UnitTypes.UT_TQ_MICRO_L;

        public const byte PARAM_ID_CALIBRATIONPARAM_ADDITIONCONCENTRATION = 18;
        public const int PARAM_MAXLENGTH_ADDITIONCONCENTRATION = 10;
        public const int PARAM_MULT_ADDITIONCONCENTRATION = 10;
        public const Constants.UnitTypes PARAM_UNITTYPE_ADDITIONCONCENTRATION = Constants.UnitTypes.UT_TQ_MASS_CALC;

        public const byte PARAM_ID_CALIBRATIONPARAM_CALCULATIONTYPE = 19;

        /// <summary>
        /// The additional IDs 146–154 lie above this private base, which is used only to compute
        /// PARAM_DUMMY_LIMIT.
        /// </summary>
        private const byte PARAM_ADDITIONAL = 100;

        public const byte PARAM_ID_ADD_TQMEASUREMENTMODE = 154;
        public const byte PARAM_ID_ADD_CREATETIME = 153;
        public const byte PARAM_ID_ADD_BLUETOOTHADDRESS = 152;

        public const byte PARAM_ID_ADD_STATION_SITE = 151;
        public const byte PARAM_ID_ADD_STATION_FOLDER = 150;
        public const byte PARAM_ID_ADD_STATION_LATITUDE = 149;
        public const byte PARAM_ID_ADD_STATION_LONGITUDE = 148;
        public const byte PARAM_ID_ADD_STATION_PICTURE = 147;
        public const byte PARAM_ID_ADD_STATION_COMMENT = 146;

        /// <summary>
        /// 155 is the dummy key of ID 100 under TQParametersList's 255-minus-key mapping; the
        /// highest additional ID, 154, maps to 101.
        /// </summary>
        public const byte PARAM_DUMMY_LIMIT = PARAM_ADDITIONAL + 55; //=155

        /// <summary>
        /// Comparisons with NaN are always false, so invalid values are tested with Double.IsNaN,
        /// as TQParametersList does, not with ==.
        /// </summary>
        public const double INVALID_VALUE = Double.NaN;
        public const TQMeasurementModes INVALID_SENSORTYPE = TQMeasurementModes.None;
        public const TQFluorescenceModes INVALID_FLUORESCENCETYPE = TQFluorescenceModes.None;
        /// <summary>
        /// UInt32.MaxValue, 4294967295, marks an invalid sensor measurement ID.
        /// </summary>
        public const UInt32 INVALID_SENSORMEASUREMENTID = UInt32.MaxValue;
        public const String INVALID_STATIONID = "";

        /// <summary>
        /// A tab character, unlike the "|" used between frame fields.
        /// </summary>
        public const char VALUE_SEPARATOR = '\t';
        public const float TEMP_NOT_CONNECTED = ((float)-9.99);

        /// <summary>
        /// Folder and file names for the tracer log.
        /// </summary>
        public const string LOG_FOLDER = "TracerLog";
        public const string LOG_FILENAME = "TracerLog.txt";
    }
}

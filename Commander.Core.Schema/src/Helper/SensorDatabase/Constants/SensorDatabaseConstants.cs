/*
 * Holds the fixed values the sensor database code shares: a format version number, reserved "none"
 * IDs, default values for the analog, common and measurement-table setting enums imported above,
 * numeric bounds and text lengths, device codes, composite-format strings for file and image
 * names, and the element, attribute and text names used for the XML and markup content. Every
 * member except DEVICE_LIST is a compile-time const, so callers get the value copied in at build
 * time, and changing one here only takes effect in other assemblies once they are rebuilt.
 */
using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Melvato.Core.Common.Helpers.Unit.Constants;
using System.Collections.Generic;

namespace Commander.Core.Schema.Helper.SensorDatabase.Constants {
	/// <summary>
	/// The class has no members besides static and const fields, so every value is reached through
	/// the type name and no instance is ever needed.
	/// </summary>
	public class SensorDatabaseConstants {
		#region Version
		/// <summary>
		/// Compile-time number kept as a ushort; changing it changes only what readers of this
		/// constant see, nothing in this class checks it.
		/// </summary>
		public const ushort SENSORDATABASE_VERSION = 11000;
		#endregion

		#region ID-Number
		// Reserved key words
		public const ushort SENSOR_NONE = 65535;
		/// <summary>
		/// Like SENSOR_NONE, this equals ushort.MaxValue, so it is the one 16-bit value that cannot
		/// also be a real ID; the three reserved values are separate constants and can be changed
		/// independently.
		/// </summary>
		public const ushort MEASUREMENT_NONE = 65535;
		public const ushort SUBSENSOR_NONE = 65535;
		#endregion

		#region Constants
		/// <summary>
		/// These defaults are enum members, which C# allows as const because enum values are
		/// compile-time integers.
		/// </summary>
		public const SensorDatabaseParamTypes PARAMTYPE_DEFAULT = SensorDatabaseParamTypes.None;
		public const UnitTypes UNIT_DEFAULT = UnitTypes.NONE;
		public const SensorDatabaseCalculationTypes CALCULATIONTYPE_DEFAULT = SensorDatabaseCalculationTypes.None;
		/// <summary>
		/// Holds the same 0.1 as HOLDBACKTIME_DEFAULT_DOUBLE below; the two are separate constants,
		/// so editing one leaves the other unchanged.
		/// </summary>
		public const double HOLDBACKTIME_DEFAULT = 0.1;
		#endregion

		#region AnalogSettings
		/// <summary>
		/// A List cannot be const, so this is a static field built when the type is first used; a
		/// const from later in the class can appear here because consts are resolved at compile
		/// time. It holds two device codes, 65 and 66, and leaves out DEVICE_MRL6 and DEVICE_MRL8.
		/// Being one shared mutable list, any change made through it is seen by every reader.
		/// </summary>
		public static List<byte> DEVICE_LIST = new List<byte>() { DEVICE_MRL7, DEVICE_MRLIE };
		public const AnalogSettingsParameterADCRates ADCRATE_DEFAULT = AnalogSettingsParameterADCRates.Frequency_62Hz;
		public const AnalogSettingsParameterADCFilters ADCFILTER_DEFAULT = AnalogSettingsParameterADCFilters.Off;
		public const AnalogSettingsParameterAnalogTypes ANALOGTYPE_AN3N_MRL_DEFAULT = AnalogSettingsParameterAnalogTypes.None;
		public const AnalogSettingsParameterAnalogTypes ANALOGTYPE_AN4D_MRL_DEFAULT = AnalogSettingsParameterAnalogTypes.None;
		public const AnalogSettingsParameterSensorSupplies SENSORSUPPLY_5V_MRL_DEFAULT = AnalogSettingsParameterSensorSupplies.Off;
		public const AnalogSettingsParameterSensorSupplies SENSORSUPPLY_12V_MRL_DEFAULT = AnalogSettingsParameterSensorSupplies.Off;
		public const AnalogSettingsParameterSensorSupplies SENSORSUPPLY_5V_12V_MRL_DEFAULT = AnalogSettingsParameterSensorSupplies.Off;
		public const AnalogSettingsParameterExtendedSupplies EXTENDEDSUPPLY_MRL_DEFAULT = AnalogSettingsParameterExtendedSupplies.Off;
		public const AnalogSettingsParameterSwitchUsages SWITCHUSAGE_MRL_DEFAULT = AnalogSettingsParameterSwitchUsages.Off;
		public const AnalogSettingsParameterAnalogTypes ANALOGTYPE_MAE_DEFAULT = AnalogSettingsParameterAnalogTypes.None;
		public const AnalogSettingsParameterSensorSupplies SENSORSUPPLY_SW2_MAE_DEFAULT = AnalogSettingsParameterSensorSupplies.Off;
		public const AnalogSettingsParameterSensorSupplies SENSORSUPPLY_12V14V_MAE_DEFAULT = AnalogSettingsParameterSensorSupplies.Off;
		public const AnalogSettingsParameterSensorSupplies SENSORSUPPLY_5V_MAE_DEFAULT = AnalogSettingsParameterSensorSupplies.Off;
		public const AnalogSettingsParameterSensorSupplies SENSORREFERENCE2_5V_MAE_DEFAULT = AnalogSettingsParameterSensorSupplies.Off;
		/// <summary>
		/// Differs from the other supply defaults in this region, which are Off.
		/// </summary>
		public const AnalogSettingsParameterExtendedSupplies SUPPLY_12VOR14V_MAE_DEFAULT = AnalogSettingsParameterExtendedSupplies.U12V;
		#endregion

		#region CommonSettings
		/// <summary>
		/// Belongs to the CommonSettings enum family rather than AnalogSettings, even though the
		/// name ends like the analog supply defaults above it.
		/// </summary>
		public const CommonSettingsParameterOnOff SENSORSUPPLY_EXTERNAL_MAE_DEFAULT = CommonSettingsParameterOnOff.Off;
		#endregion

		#region StationSettings
		/// <summary>
		/// A byte, so any device number stored from this default must fit in 0 to 255.
		/// </summary>
		public const byte DEVICENUMBER_DEFAULT = 1;
		#endregion

		#region Holdbacktime
		public const double HOLDBACKTIME_DEFAULT_DOUBLE = 0.1;
		/// <summary>
		/// The integer form has its own default of -1, unlike the 0.1 of the double form, so code
		/// must pick the matching pair of default and bounds for the representation it uses.
		/// </summary>
		public const int HOLDBACKTIME_DEFAULT_INT = -1;
		/// <summary>
		/// The f suffix makes this a float literal widened to double; 0 is exact in both, so the
		/// stored value is exactly 0.0.
		/// </summary>
		public const double HOLDBACKTIME_MINIMUM_DOUBLE = 0.0f;
		public const int HOLDBACKTIME_MINIMUM_INT = -15;
		public const int HOLDBACKTIME_MAXIMUM = 250;
		/// <summary>
		/// Both integer bounds take three characters as text: "-15" and "250".
		/// </summary>
		public const int HOLDBACKTIME_MAXLENGTH = 3;
		/// <summary>
		/// 1.5 is exactly representable as a float, so widening the 1.5f literal to double keeps
		/// the value 1.5.
		/// </summary>
		public const double HOLDBACKTIME_SWITCHVALUE = 1.5f;
		#endregion

		#region MeasurementTable
		public const MeasurementTableParameterFunctions FUNCTIONS_DEFAULT = MeasurementTableParameterFunctions.Off;
		/// <summary>
		/// 1.0f, and 0.0f for OFFSET_DEFAULT, widen to exactly 1.0 and 0.0.
		/// </summary>
		public const double SCALE_DEFAULT = 1.0f;
		public const double SCALE_MINIMUM = -999999.9;
		public const double SCALE_MAXIMUM = 9999999.9;
		/// <summary>
		/// Each bound written out, "-999999.9" and "9999999.9", is nine characters, the same as
		/// this length.
		/// </summary>
		public const int SCALE_MAXLENGTH = 9;
		public const double OFFSET_DEFAULT = 0.0f;
		public const double OFFSET_MINIMUM = -999999.9;
		public const double OFFSET_MAXIMUM = 9999999.9;
		/// <summary>
		/// Scale and offset share the same bounds and length but are separate constants, so they
		/// can be changed independently.
		/// </summary>
		public const int OFFSET_MAXLENGTH = 9;
		#endregion

		#region AnalogSetup
		public const double SHUNT_DEFAULT = 100.0f;
		public const double SHUNT_MINIMUM = 0.0f;
		/// <summary>
		/// Written as text, the maximum "99999999" has eight characters, one fewer than
		/// SHUNT_MAXLENGTH.
		/// </summary>
		public const double SHUNT_MAXIMUM = 99999999.0;
		public const int SHUNT_MAXLENGTH = 9;
		#endregion

		#region xml
		public const string UNIT_PHYSICAL_DEFAULT = "*";
		public const string UNIT_MEASUREMENT_DEFAULT = "";
		public const double MINIMUM_DEFAULT = 0.0;
		public const double MAXIMUM_DEFAULT = 100.0f;
		/// <summary>
		/// MAXIMUM_DEFAULT minus MINIMUM_DEFAULT, 100 - 0, equals this value, but nothing ties the
		/// three together, so changing one does not update the others.
		/// </summary>
		public const double RANGE_DEFAULT = 100.0f;
		#endregion

		#region Device
		/// <summary>
		/// 255 is byte.MaxValue and differs from all four device codes below (64 to 67).
		/// </summary>
		public const byte DEVICE_NONE = 255;
		public const byte DEVICE_MRL6 = 64;
		public const byte DEVICE_MRL7 = 65;
		public const byte DEVICE_MRLIE = 66;
		public const byte DEVICE_MRL8 = 67;
		#endregion

		#region File
		public const string OUTPUT_FOLDER = "SensorDatabase";
		public const string FILE_SDB = "SDB";
		public const string FILE_ID = "ID";
		/// <summary>
		/// With String.Format, {2:D3} pads an integer to at least three digits: arguments "A",
		/// FILE_SDB, 7 and "B" give "A_SDB007_B", and 1234 stays "1234". The D specifier accepts
		/// only integral types, so a double in that slot throws FormatException.
		/// </summary>
		public const string FILE_FORMAT = "{0}_{1}{2:D3}_{3}";
		/// <summary>
		/// Same as FILE_FORMAT without the trailing "_{3}" part, so "A", FILE_ID and 7 give
		/// "A_ID007"; FILE_EXTENSION is not part of either format and has to be appended
		/// separately.
		/// </summary>
		public const string FILE_FORMAT_ID = "{0}_{1}{2:D3}";
		public const string FILE_EXTENSION = ".xml";
		#endregion

		#region Xml-Tags
		/// <summary>
		/// Has the same text as OUTPUT_FOLDER, as XML_ID does with FILE_ID, but each is its own
		/// constant and can change independently.
		/// </summary>
		public const string XML_ROOT = "SensorDatabase";
		public const string XML_INFO = "Info";
		public const string XML_VERSION = "Version";
		public const string XML_TIME = "Time";
		public const string XML_SENSOR = "Sensor";
		public const string XML_ID = "ID";
		public const string XML_NAME = "Name";
		public const string XML_MANUFACTURER = "Manufacturer";
		public const string XML_DESCRIPTION = "Description";
		public const string XML_VALUE = "Value";
		public const string XML_ITEM = "Item";
		public const string XML_UNIT = "Unit";
		/// <summary>
		/// The two-letter names here (UT, PT, ST, MT, IT) are the literal XML names, used as they
		/// stand next to the longer collection names such as ParamTypes and SignalTypes.
		/// </summary>
		public const string XML_UT = "UT";
		public const string XML_TYPE = "Type";
		public const string XML_INPUT = "Input";
		public const string XML_SUBSENSORS = "Subsensors";
		public const string XML_SUBSENSOR = "Subsensor";
		public const string XML_PARAM = "Param";
		public const string XML_PARAMTYPES = "ParamTypes";
		public const string XML_PT = "PT";
		public const string XML_SIGNALTYPES = "SignalTypes";
		public const string XML_ST = "ST";
		public const string XML_MT = "MT";
		public const string XML_INPUTTYPES = "InputTypes";
		public const string XML_IT = "IT";
		public const string XML_CALCULATIONTYPE = "CalculationType";
		public const string XML_SHUNT = "Shunt";
		public const string XML_MEASUREMENTRANGES = "MeasurementRanges";
		public const string XML_MEASUREMENTS = "Measurements";
		public const string XML_MEASUREMENT = "Measurement";
		public const string XML_ANALOGSETUP = "AnalogSetup";
		public const string XML_SETTINGS = "Settings";
		public const string XML_IMAGE = "Image";
		public const string XML_WIRING = "Wiring";
		public const string XML_TYPES = "Types";
		public const string XML_MIN = "Min";
		public const string XML_MAX = "Max";
		public const string XML_EXTERNALPROTOCOLSETUP = "ExternalProtocol";
		public const string XML_ANALOG = "Analog";
		public const string XML_SBP = "MelvatoBusProtocol";
		public const string XML_SDI12 = "SDI-12";
		public const string XML_EXTERNALPROTOCOL = "External";
		/// <summary>
		/// These device tag strings have the same text as the BASE_FOLDER_* names further down, but
		/// folders and tags are separate constants.
		/// </summary>
		public const string XML_MRL7 = "MRL-7";
		public const string XML_MRLIE = "MRL-IE";
		public const string XML_MRL8 = "MRL-8";
		#endregion

		#region SensorImage
		public const string IMAGE_FOLDER = "Image";
		public const string IMAGE_FILE_ID = "img";
		/// <summary>
		/// Pads the sensor ID to three digits: 12 gives "-id012", while 1000 gives "-id1000".
		/// </summary>
		public const string IMAGE_SENSORID_FORMAT = "-id{0:D3}";
		/// <summary>
		/// Has the same "{0}_{1}" pattern as PDF_FORMAT; joining "img" and "x" with it gives
		/// "img_x".
		/// </summary>
		public const string IMAGE_FORMAT = "{0}_{1}";
		public const string PDF_FOLDER = "Pdf";
		public const string PDF_FORMAT = "{0}_{1}";
		public const string BASE_EXTENSION_HTM = ".htm";
		public const string BASE_EXTENSION_FLSNP = ".flsnp";
		/// <summary>
		/// Unlike most base file names below, this one has no extension, so a caller must add one
		/// such as BASE_EXTENSION_HTM or BASE_EXTENSION_FLSNP.
		/// </summary>
		public const string BASE_FILE_CONFIGURATION = "configuration";
		public const string BASE_FILE_DESCRIPTION = "description.flsnp";
		public const string BASE_FILE_SENSOR_INFO = "tbl-sensor-info.flsnp";
		public const string BASE_FILE_ANALOG_SETUP = "tbl-analog-setup.flsnp";
		public const string BASE_FILE_WIRING_ANALOG = "img-wiring-analog.svg";
		public const string BASE_FILE_WIRING_SBP = "img-wiring-SBP.svg";
		public const string BASE_FILE_WIRING_SDI12 = "img-wiring-SDI.svg";
		public const string BASE_FILE_MEASUREMENTRANGE = "tbl-range.flsnp";
		public const string BASE_FILE_MEASUREMENTTABLE_ANALOG = "tbl-measurement-table-analog.flsnp";
		public const string BASE_FILE_MEASUREMENTTABLE_SBP = "tbl-measurement-table-SBP.flsnp";
		public const string BASE_FILE_MEASUREMENTTABLE_SDI12 = "tbl-measurement-table-SDI.flsnp";
		public const string BASE_FOLDER_MRL7 = "MRL-7";
		public const string BASE_FOLDER_MRLIE = "MRL-IE";
		public const string BASE_FOLDER_MRL8 = "MRL-8";
		/// <summary>
		/// The markup names from here down to BASE_XML_SID are element and attribute names, kept
		/// separate from the XML_* tags of the database file.
		/// </summary>
		public const string BASE_XML_BODY = "body";
		public const string BASE_XML_P = "p";
		public const string BASE_XML_TR = "tr";
		public const string BASE_XML_TABLE = "table";
		public const string BASE_XML_THEAD = "thead";
		public const string BASE_XML_TBODY = "tbody";
		public const string BASE_XML_COL = "col";
		public const string BASE_XML_SPAN = "span";
		public const string BASE_XML_BIG = "big";
		public const string BASE_XML_CLASS = "class";
		public const string BASE_XML_SRC = "src";
		public const string BASE_XML_SID = "sid";
		public const string BASE_XML_VALUE_NAME = "Name";
		public const string BASE_XML_VALUE_MANUFACTURER = "Manufacturer";
		/// <summary>
		/// Kept exactly as written, ending in "Quantit".
		/// </summary>
		public const string BASE_XML_VALUE_QUANTITY = "Quantit";
		public const string BASE_XML_VALUE_ID = "ID";
		public const string BASE_XML_VALUE_PARAMETERS = "Parameters";
		public const string BASE_XML_VALUE_OPTION = "optn";
		public const string BASE_XML_CONDITIONS = "conditions";
		public const string BASE_XML_VALUE_SIGNALCLASS = "Signal-class";
		/// <summary>
		/// The parameter-type texts include both long and short forms, such as "Direction" and
		/// "Dir", or "Conductivity" and "Cond.", each as its own constant.
		/// </summary>
		public const string BASE_XML_PARAMTYPES_SNOWDEPTH = "Snow Depth";
		public const string BASE_XML_PARAMTYPES_WATERLEVEL = "Water Level";
		public const string BASE_XML_PARAMTYPES_LEVEL = "Level";
		public const string BASE_XML_PARAMTYPES_DISTANCE = "Distance";
		public const string BASE_XML_PARAMTYPES_TEMPERATURE = "Temperature";
		public const string BASE_XML_PARAMTYPES_HUMIDITY = "Humidity";
		public const string BASE_XML_PARAMTYPES_WIND = "Wind";
		public const string BASE_XML_PARAMTYPES_SPEED = "Speed";
		public const string BASE_XML_PARAMTYPES_DIRECTION = "Direction";
		public const string BASE_XML_PARAMTYPES_DIR = "Dir";
		public const string BASE_XML_PARAMTYPES_PRECIPITATION = "Precip";
		public const string BASE_XML_PARAMTYPES_RAIN = "Rain";
		public const string BASE_XML_PARAMTYPES_HAIL = "Hail";
		public const string BASE_XML_PARAMTYPES_HITS = "Hits";
		public const string BASE_XML_PARAMTYPES_HITCOUNT = "Hit count";
		public const string BASE_XML_PARAMTYPES_HITRATE = "hit rate";
		public const string BASE_XML_PARAMTYPES_INTENSITY = "Intensity";
		public const string BASE_XML_PARAMTYPES_RATE = "Rate";
		public const string BASE_XML_PARAMTYPES_CONDUCTIVITY = "Conductivity";
		public const string BASE_XML_PARAMTYPES_COND = "Cond.";
		public const string BASE_XML_PARAMTYPES_SALINITY = "Salinity";
		public const string BASE_XML_PARAMTYPES_TDS = "TDS-";
		public const string BASE_XML_PARAMTYPES_VELOCITY = "Velocity";
		public const string BASE_XML_PARAMTYPES_FLOWVELOCITY = "Flow velocity";
		public const string BASE_XML_PARAMTYPES_DISCHARGE = "Discharge";
		public const string BASE_XML_PARAMTYPES_FLOW = "Flow";
		public const string BASE_XML_PARAMTYPES_AREA = "Area";
		public const string BASE_XML_PARAMTYPES_FLOWSUM = "Flow sum";
		public const string BASE_XML_PARAMTYPES_DAILYFLOW = "Daily flow";
		public const string BASE_XML_PARAMTYPES_GLOBALRADIATION = "Global radiation";
		public const string BASE_XML_PARAMTYPES_BAROMETRICPRESSURE = "Barometric pressure";
		public const string BASE_XML_PARAMTYPES_EXTENSION = "Extension";
		public const string BASE_XML_PARAMTYPES_EVAPORATION = "Evaporation";
		public const string BASE_XML_PARAMTYPES_SWE = "SWE";
		public const string BASE_XML_PARAMTYPES_SNOWWATEREQUIVALENT = "Snow water equivalent";
		public const string BASE_XML_PARAMTYPES_DENSITY = "Density";
		public const string BASE_XML_PARAMTYPES_SNOWDENSITY = "Snow density";
		public const string BASE_XML_PARAMTYPES_ICELAYERTHICKNESS = "Ice layer thickness";
		public const string BASE_XML_PARAMTYPES_SUPPLYV = "Supply V";
		public const string BASE_XML_PARAMTYPES_CONCENTRATION = "Concentration";
		public const string BASE_XML_PARAMTYPES_WEIGHT = "Weight";
		public const string BASE_XML_PARAMTYPES_TURBIDITY = "Turbidity";
		public const string BASE_XML_PARAMTYPES_CONTENT = "Content";
		public const string BASE_XML_PARAMTYPES_OPPOSITEDIR = "Opposite dir";
		public const string BASE_XML_PARAMTYPES_ICE = "Ice";
		public const string BASE_XML_PARAMTYPES_WATER = "Water";
		/// <summary>
		/// Column header texts; the last four (S-TYP, S-NUM, S-MEA, S-ADD) share the "S-" prefix.
		/// </summary>
		public const string BASE_XML_MEASUREMENTTABLECOLUMN_FUNCTION = "Function";
		public const string BASE_XML_MEASUREMENTTABLECOLUMN_IDENTIFIER = "Identifier";
		public const string BASE_XML_MEASUREMENTTABLECOLUMN_UNIT = "Unit";
		public const string BASE_XML_MEASUREMENTTABLECOLUMN_DECIMALS = "Decimals";
		public const string BASE_XML_MEASUREMENTTABLECOLUMN_SCALE = "Scale";
		public const string BASE_XML_MEASUREMENTTABLECOLUMN_OFFSET = "Offset";
		public const string BASE_XML_MEASUREMENTTABLECOLUMN_S_TYP = "S-TYP";
		public const string BASE_XML_MEASUREMENTTABLECOLUMN_S_NUM = "S-NUM";
		public const string BASE_XML_MEASUREMENTTABLECOLUMN_S_MEA = "S-MEA";
		public const string BASE_XML_MEASUREMENTTABLECOLUMN_S_ADD = "S-ADD";
		/// <summary>
		/// Each signal-type value begins with BASE_XML_VALUE_OPTION ("optn") followed by a hyphen,
		/// for example "optn-voltage", but each is written out in full rather than built from that
		/// constant.
		/// </summary>
		public const string BASE_XML_SIGNALTYPE_VOLTAGE = "optn-voltage";
		public const string BASE_XML_SIGNALTYPE_CURRENT = "optn-current";
		public const string BASE_XML_SIGNALTYPE_RESISTANT = "optn-resistance";
		public const string BASE_XML_SIGNALTYPE_WIND = "optn-wind";
		public const string BASE_XML_SIGNALTYPE_COUNTER = "optn-counter";
		public const string BASE_XML_SIGNALTYPE_ENCODER = "optn-encoder";
		#endregion
	}
}

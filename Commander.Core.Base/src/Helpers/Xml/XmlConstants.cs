/*
 * Holds nothing but public string constants, split into a settings region and a chart-parameter
 * region, with no methods and no state. Callers refer to each value by its constant name. C#
 * inlines const strings into the code that uses them, so a changed value reaches another assembly
 * only after that assembly is rebuilt. Several values repeat under different constant names, for
 * example "Default", "Path" and "CalculationType", so the text alone does not tell which constant
 * a caller meant.
 */
using System;
namespace Commander.Core.Base.Helpers.Xml
{
    /// <summary>
    /// Every member is a const string and so is accessed through the type as XmlConstants.NAME; no
    /// instance is needed to read any value.
    /// </summary>
    public class XmlConstants
    {
        #region Settings-File

        //Tags
        public const String XML_SETTINGS_ROOT = "Commander";
        /// <summary>
        /// Holds the same text as XML_SETTINGS_ROOT, so the two cannot be told apart by value, and
        /// editing one leaves the other at "Commander".
        /// </summary>
        public const String XML_SETTINGS_COMMANDER = "Commander";
        /// <summary>
        /// Constant names here do not spell their values letter for letter;
        /// XML_SETTINGS_RQCOMMANDER holds "Q-Commander", not "RQ-Commander". A hyphen is legal
        /// inside an XML name as long as it is not the first character, but it is not legal in a C#
        /// identifier.
        /// </summary>
        public const String XML_SETTINGS_RQCOMMANDER = "Q-Commander";
        public const String XML_SETTINGS_RPCOMMANDER = "RP-Commander";
        public const String XML_SETTINGS_TQCOMMANDER = "TQ-Commander";

        //Program
        public const String XML_SETTINGS_PROGRAM = "Program";
        public const String XML_SETTINGS_PROGRAM_LANGUAGE = "Language";
        public const String XML_SETTINGS_PROGRAM_FONTSIZE = "FontSize";
        public const String XML_SETTINGS_PROGRAM_AUTHORIZATION = "Authorization";
        /// <summary>
        /// The identifier and value use different words here: XML_SETTINGS_PROGRAM_STARTUP holds
        /// "StartMode" and XML_SETTINGS_PROGRAM_UPDATEINFOSHOW holds "UpdateInfo". Searching stored
        /// text for the identifier's wording will therefore miss them.
        /// </summary>
        public const String XML_SETTINGS_PROGRAM_STARTUP = "StartMode";
        public const String XML_SETTINGS_PROGRAM_UPDATEINFOSHOW = "UpdateInfo";
        public const String XML_SETTINGS_PROGRAM_UPDATE = "Update";

        //Program-Config
        public const String XML_SETTINGS_CONFIG = "ProgramDirectories";
        /// <summary>
        /// Shares the text "Path" with XML_SETTINGS_PATH in the logging group; both constants
        /// produce the identical string.
        /// </summary>
        public const String XML_SETTINGS_CONFIG_PATH = "Path";
        public const String XML_SETTINGS_CONFIG_SCHEMA = "FolderSchema";
        public const String XML_SETTINGS_CONFIG_SETUP = "FolderSetup";
        public const String XML_SETTINGS_CONFIG_PARAMETER = "FolderParameter";
        public const String XML_SETTINGS_CONFIG_FIRMWARE = "FolderFirmware";
        public const String XML_SETTINGS_CONFIG_CONNECTIONS = "FolderConnections";
        public const String XML_SETTINGS_CONFIG_STATIONS = "FolderStations";
        public const String XML_SETTINGS_CONFIG_DATA = "FolderData";
        public const String XML_SETTINGS_CONFIG_DATASETUP = "SubfolderDataSetup";
        public const String XML_SETTINGS_CONFIG_DATAIMAGES = "SubfolderDataImages";
        public const String XML_SETTINGS_CONFIG_SPECTRUM = "FolderSpectrum";
        public const String XML_SETTINGS_CONFIG_PROFILE = "FolderProfile";
        public const String XML_SETTINGS_CONFIG_PICTURES = "FolderPictures";

        //Program-Data
        public const String XML_SETTINGS_SOMMERDATA = "MelvatoData";

        //Program-Default
        public const String XML_SETTINGS_DEFAULT = "Default";
        public const String XML_SETTINGS_INFOS = "Infos";
        public const String XML_SETTINGS_ADMINISTRATOR = "Administrator";

        public const String XML_SETTINGS_DIRECTORIES = "Directories";
        public const String XML_SETTINGS_PARAMETER = "Parameter";
        public const String XML_SETTINGS_SPECTRUM = "Spectrum";
        public const String XML_SETTINGS_SPECTRUMPDF = "SpectrumPdf";
        public const String XML_SETTINGS_PROFILE = "Profile";
        public const String XML_SETTINGS_SCHEMA = "Schema";
        public const String XML_SETTINGS_MEASUREMENT = "Measurement";

        //Program-Default-Export
        public const string XML_SETTINGS_PROFILEIMPORT = "ProfileImport";
        public const string XML_SETTINGS_PROFILECOMMANDER = "ProfileCommander";
        public const string XML_SETTINGS_PROFILEPDF = "ProfilePdf";
        public const string XML_SETTINGS_QUALITYCHECK = "QualityCheck";

        //Program-Default-Import
        public const String XML_SETTINGS_IMPORT = "Import";
        public const String XML_SETTINGS_IMPORT_PICTURE = "ImportPicture";
        public const String XML_SETTINGS_IMPORT_STATION = "ImportStation";
        public const String XML_SETTINGS_IMPORT_PROFILE = "ImportProfile";
        public const String XML_SETTINGS_IMPORT_MEASUREMENT = "ImportMeasurement";

        public const String XML_SETTINGS_EXPORT = "Export";
        public const String XML_SETTINGS_STATIONIMPORT = "StationImport";
        public const String XML_SETTINGS_OUTPUT_FENDEZA = "OutputFendeza";
        public const String XML_SETTINGS_OUTPUT_CSV = "OutputCsv";
        public const String XML_SETTINGS_OUTPUT_REPORT = "OutputReport";

        public const String XML_SETTINGS_ANDROID = "Android";
        public const String XML_SETTINGS_PICTURES = "Pictures";

        //Program-Default-Database
        public const String XML_SETTINGS_DATABASE = "Database";
        public const String XML_SETTINGS_DATABASE_RATINGCURVE = "RatingCurve";
        public const string XML_SETTINGS_CALIBRATIONSETUP = "CalibrationSetup";
        public const string XML_SETTINGS_SENSORCALIBRATION = "SensorCalibration";
        /// <summary>
        /// "Sensor" is also the value of XML_SETTINGS_COLUMNS_SENSOR, so both constants yield one
        /// and the same name.
        /// </summary>
        public const string XML_SETTINGS_SENSOR = "Sensor";

        //Program-Default-Communication
        public const String XML_SETTINGS_AUTOCONNECT = "AutoConnect";
        public const String XML_SETTINGS_STARTUPSCANTIME = "StartupScanTime";
        /// <summary>
        /// The value is just "Pin", shorter than the identifier, and XML names are case-sensitive,
        /// so "PIN" or "pin" would be a different name.
        /// </summary>
        public const String XML_SETTINGS_BLUETOOTHPIN = "Pin";
        /// <summary>
        /// Written in capitals; under XML's case-sensitive matching, "Usb" would not equal this
        /// value.
        /// </summary>
        public const String XML_SETTINGS_USB = "USB";

        //Program-Default-MeasurementSetup
        public const String XML_SETTINGS_DISTANCE_LEVEL = "Level";
        public const String XML_SETTINGS_DISTANCE_DISSOLUTION = "Dissolution";
        public const String XML_SETTINGS_ADDITION = "Addition";
        public const String XML_SETTINGS_VOLUME = "Volume";
        public const String XML_SETTINGS_CONDUCTIVITY = "Conductivity";
        public const String XML_SETTINGS_FLUORESCENCE = "Fluorescence";
        public const String XML_SETTINGS_VOLTAGE = "Voltage";
        /// <summary>
        /// "Temperature" is also held by XML_SETTINGS_COLUMNS_TEMPERATURE, so the two are
        /// interchangeable as text.
        /// </summary>
        public const String XML_SETTINGS_TEMPERATURE = "Temperature";
        public const String XML_SETTINGS_MASS = "Mass";
        public const String XML_SETTINGS_CONCENTRATION = "Concentration";
        public const String XML_SETTINGS_PERCENT = "Percent";
        /// <summary>
        /// XML_SETTINGS_COLUMNS_INJECTIONMODE holds the same "InjectionMode" string.
        /// </summary>
        public const String XML_SETTINGS_INJECTIONMODE = "InjectionMode";
        public const String XML_SETTINGS_INPUTAMOUNT = "InputAmount";
        public const String XML_SETTINGS_INJECTIONRATE = "InjectionRate";
        public const String XML_SETTINGS_OPERATOR = "Operator";
        public const String XML_SETTINGS_TIMERANGEFIXED = "TimeRangeFixed";
        public const String XML_SETTINGS_GAPS = "Gaps";



        public const String XML_SETTINGS_CORRECTION = "Correction";
        public const String XML_SETTINGS_CALIBRATION = "Calibration";
        public const String XML_SETTINGS_DELTA = "Delta";
        public const String XML_SETTINGS_DEVIATION = "Deviation";
        /// <summary>
        /// "Coefficient" is repeated as XML_SETTINGS_COLUMNS_COEFFICIENT; changing one constant
        /// does not change the other.
        /// </summary>
        public const String XML_SETTINGS_COEFFICIENT = "Coefficient";
        public const String XML_SETTINGS_CORRELATION = "Correlation";
        public const String XML_SETTINGS_REGRESSION = "Regression";

        /// <summary>
        /// XML_SETTINGS_PROFILER_CALCULATIONTYPE in the profile group holds the same
        /// "CalculationType" text.
        /// </summary>
        public const String XML_SETTINGS_CALCULATIONTYPE = "CalculationType";
        public const String XML_SETTINGS_CALCULATIONUSEDPOINTS = "CalculationUsedPoints";

        public const String XML_SETTINGS_ASSISTANTWAITINGDURATION = "AssistantWaitingDuration";
        public const String XML_SETTINGS_ASSISTANTMIXINGDURATION = "AssistantMixingDuration";
        public const String XML_SETTINGS_MINIMUMADDITIONSNUMBER = "MinimumAdditionsNumber";

        public const String XML_SETTINGS_INITALVOLUME = "InitialVolume";
        public const String XML_SETTINGS_ADDITIONVOLUME = "AdditionVolume";
        public const String XML_SETTINGS_ADDITIONCONCENTRATION = "AdditionConcentration";
        /// <summary>
        /// These two values carry a "SecondarySolution" prefix that
        /// XML_SETTINGS_INJECTIONSOLUTIONVOLUME's identifier lacks. For example, that constant
        /// yields "SecondarySolutionInjectionSolutionVolume", so match on the full value, not on
        /// the identifier.
        /// </summary>
        public const String XML_SETTINGS_SECONDARYINITIALVOLUME = "SecondarySolutionInitialVolume";
        public const String XML_SETTINGS_INJECTIONSOLUTIONVOLUME = "SecondarySolutionInjectionSolutionVolume";

        public const String XML_SETTINGS_MINIMUMINCREASE = "MinimumIncrease";
        /// <summary>
        /// "TimeRange" and XML_SETTINGS_RANGE's "Range" are distinct names; a case-sensitive
        /// whole-name match never treats one as the other.
        /// </summary>
        public const String XML_SETTINGS_TIMERANGE = "TimeRange";

        public const String XML_SETTINGS_CONSTANTRATE = "ConstantRate";

        public const String XML_SETTINGS_EVALUATION = "Evaluation";
        /// <summary>
        /// "Active" is also the value of XML_SETTINGS_COLUMNS_ACTIVE.
        /// </summary>
        public const String XML_SETTINGS_ACTIVE = "Active";
        public const String XML_SETTINGS_RED = "Red";
        public const String XML_SETTINGS_YELLOW = "Yellow";
        public const String XML_SETTINGS_START = "Start";
        public const String XML_SETTINGS_END = "End";
        /// <summary>
        /// See XML_SETTINGS_TIMERANGE: "Range" here and "TimeRange" there are separate names.
        /// </summary>
        public const String XML_SETTINGS_RANGE = "Range";
        public const String XML_SETTINGS_MINIMUM = "Minimum";
        public const String XML_SETTINGS_MAXIMUM = "Maximum";
        public const String XML_SETTINGS_POINTS = "Points";

        public const String XML_SETTINGS_TRACERREQUIREMENTCALCULATION = "TracerRequirementCalculation";
        public const String XML_SETTINGS_TARGET = "Target";
        public const String XML_SETTINGS_UNCERTAINTY = "Uncertainty";
        public const String XML_SETTINGS_LIST = "List";
        /// <summary>
        /// The identifiers carry a TOLERANCE prefix but the values are only "Flask" and "Pipette".
        /// </summary>
        public const String XML_SETTINGS_TOLERANCEFLASK = "Flask";
        public const String XML_SETTINGS_TOLERANCEPIPETTE = "Pipette";

        public const string XML_SETTINGS_TRACERLOSS = "TracerLoss";

        public const String XML_SETTINGS_FLOWSTEADINESS = "FlowSteadiness";
        public const String XML_SETTINGS_MIXINGONEPROBEONLY = "MixingOneProbeOnly";
        public const String XML_SETTINGS_INTERVALTIME = "IntervalTime";
        public const String XML_SETTINGS_LIMIT = "Limit";
        public const String XML_SETTINGS_RESIDUALERRORS = "ResidualErrors";

        public const String XML_SETTINGS_RESOLUTION = "Resolution";

        public const String XML_SETTINGS_ASSESSMENT = "Assessment";
        /// <summary>
        /// XML_SETTINGS_COLUMNS_MODE holds the same "Mode" string.
        /// </summary>
        public const String XML_SETTINGS_MODE = "Mode";
        public const String XML_SETTINGS_LIMITEXCELLENT = "LimitExcellent";
        public const String XML_SETTINGS_LIMITGOOD = "LimitGood";
        public const String XML_SETTINGS_LIMITFAIR = "LimitFair";

        public const String XML_SETTINGS_PLOT = "Plot";
        public const String XML_SETTINGS_LINETHICKNESS = "LineThickness";

        public const String XML_SETTINGS_REPORT = "Report";
        public const String XML_SETTINGS_PAGESIZE = "PageSize";
        public const String XML_SETTINGS_PROMINENTPOINTS = "ProminentPoints";

        /// <summary>
        /// "Fendeza" is the element name. XML_SETTINGS_OUTPUT_FENDEZA ("OutputFendeza") is a different
        /// element.
        /// </summary>
        public const String XML_SETTINGS_FENDEZA = "Fendeza";
        public const String XML_SETTINGS_DEVICENUMBER = "DeviceNumber";

        public const String XML_SETTINGS_CSV = "Csv";
        /// <summary>
        /// Both values name separator settings only; the separator characters themselves are not
        /// defined in this class.
        /// </summary>
        public const String XML_SETTINGS_COLUMNSEPARATOR = "ColumnSeparator";
        public const String XML_SETTINGS_DECIMALSEPARATOR = "DecimalSeparator";

        public const string XML_SETTINGS_RADIOSETUP = "RadioSetup";
        public const string XML_SETTINGS_RADIO = "Radio";
        /// <summary>
        /// "Port" and "BaudRate" hold names only; no port or rate value is stored here.
        /// </summary>
        public const string XML_SETTINGS_RADIO_PORT = "Port";
        public const string XML_SETTINGS_RADIO_BAUDRATE = "BaudRate";
        /// <summary>
        /// The identifier ends in ACCESSTYPE while the value is just "ConfigAccess".
        /// </summary>
        public const string XML_SETTINGS_RADIO_CONFIGACCESSTYPE = "ConfigAccess";
        public const string XML_SETTINGS_RADIO_REGION = "Region";

        public const string XML_SETTINGS_TOOLS = "Tools";
        public const string XML_SETTINGS_TOOLS_JAVAPATH = "JavaPath";

        //Program-Default-Android
        public const String XML_SETTINGS_ANDROID_EXTERNALSTORAGE = "ExternalStorage";
        public const String XML_SETTINGS_ANDROID_DISCONNECTWAITTIME = "DisconnectWaitTime";

        //Program-Communication
        public const string XML_SETTINGS_COMMUNICATION = "Communication";
        /// <summary>
        /// The constants in this group hold names such as "MaxLength" and "IPCallTimeOut", not
        /// numeric limits or timeouts.
        /// </summary>
        public const String XML_SETTINGS_COMMUNICATION_PROTOCOL_MAXLENGTH = "MaxLength";
        public const String XML_SETTINGS_COMMUNICATION_PROTOCOL_MAXCOMMANDS = "MaxCommands";
        public const String XML_SETTINGS_COMMUNICATION_SCHEMA_LOADFROMWEB = "LoadSchemaFromWeb";
        public const String XML_SETTINGS_COMMUNICATION_DATAPOLLINGINTERVAL = "DataPollingInterval";
        public const String XML_SETTINGS_COMMUNICATION_BLUETOOTHSCANTYPE = "BluetoothScanType";
        /// <summary>
        /// The value is spelled "IPCallTimeOut" with a capital O; with case-sensitive XML names,
        /// "IPCallTimeout" would not match it.
        /// </summary>
        public const String XML_SETTINGS_COMMUNICATION_IPCALLCONNECTTIMEOUT = "IPCallTimeOut";

        //Program-Views
        public const String XML_SETTINGS_VIEWS = "Views";
        /// <summary>
        /// "Station" is singular, while XML_SETTINGS_CONFIG_STATIONS holds "FolderStations"; they
        /// are separate values.
        /// </summary>
        public const String XML_SETTINGS_STATION = "Station";
        public const String XML_SETTINGS_TERMINAL = "Terminal";
        public const String XML_SETTINGS_CONNECTION = "Connection";

        //Connection
        public const String XML_SETTINGS_CONNECTION_DEFAULT = "Default";

        //Stations
        public const String XML_SETTINGS_STATION_DEFAULT = "Default";
        public const String XML_SETTINGS_STATION_SORTTYPE = "SortType";

        //Program-Data
        public const String XML_SETTINGS_DATA = "Data";
        /// <summary>
        /// Written entirely in capitals; case-sensitive matching means "Utf8Bom" is a different
        /// name.
        /// </summary>
        public const String XML_SETTINGS_DATA_UTF8BOM = "UTF8BOM";

        //Program-Graph
        public const String XML_SETTINGS_GRAPH = "Graph";
        /// <summary>
        /// The value "InvalidValues" is longer than the identifier suggests, so look it up through
        /// XML_SETTINGS_GRAPH_INVALID rather than by guessing.
        /// </summary>
        public const String XML_SETTINGS_GRAPH_INVALID = "InvalidValues";

        //Program-Logging
        public const String XML_SETTINGS_LOGGING = "Logging";
        /// <summary>
        /// Shares "Path" with XML_SETTINGS_CONFIG_PATH; both yield the same string.
        /// </summary>
        public const String XML_SETTINGS_PATH = "Path";
        public const String XML_SETTINGS_FILE = "File";
        public const String XML_SETTINGS_FOLDER = "Folder";
        public const String XML_SETTINGS_OUT = "Out";

        //Program-Units
        public const String XML_SETTINGS_UNITS = "Units";
        public const String XML_SETTINGS_DISTANCE = "Distance";
        public const String XML_SETTINGS_VELOCITY = "Velocity";
        /// <summary>
        /// "Discharge" and "Area" here equal XML_SETTINGS_COLUMNS_DISCHARGE and
        /// XML_SETTINGS_COLUMNS_AREA exactly.
        /// </summary>
        public const String XML_SETTINGS_DISCHARGE = "Discharge";
        public const String XML_SETTINGS_AREA = "Area";

        //Station
        public const string XML_SETTINGS_TRANSECT = "Transect";
        public const string XML_SETTINGS_SECTION = "Section";

        //HydrometricStationMeasurement
        public const string XML_SETTINGS_STATIONMEASUREMENT = "StationMeasurement";

        //Profil
        public const String XML_SETTINGS_PROFILE_DISTORTION = "Distortion";
        public const String XML_SETTINGS_PROFILE_ROUGHNESS = "Roughness";
        public const String XML_SETTINGS_PROFILE_LINESPACINGMAXIMUM = "LineSpacingMaximum";
        public const String XML_SETTINGS_PROFILE_DEVICEUNIT = "DeviceUnit";
        /// <summary>
        /// These identifiers use a PROFILER_ prefix while the ones above use PROFILE_; all of them
        /// sit in the same group. Keep each prefix as written when referring to them.
        /// </summary>
        public const String XML_SETTINGS_PROFILER_CALCULATIONTYPE = "CalculationType";
        /// <summary>
        /// "CalculationType" above also equals XML_SETTINGS_CALCULATIONTYPE; "CalculationPercent"
        /// has no twin.
        /// </summary>
        public const String XML_SETTINGS_PROFILER_CALCULATIONPERCENT = "CalculationPercent";
        public const String XML_SETTINGS_PROFILER_PLOTTYPE = "PlotType";
        public const String XML_SETTINGS_PROFILER_VELOCITYCOUNT = "VelocityCount";
        public const String XML_SETTINGS_PROFILER_VELOCITYMEASUREALL = "VelocityMeasureAll";
        public const String XML_SETTINGS_PROFILER_WATERLEVELTYPE = "WaterLevelType";

        //Columns
        public const String XML_SETTINGS_COLUMNS = "Columns";
        public const String XML_SETTINGS_COLUMNS_DATETIME = "DateTime";
        public const String XML_SETTINGS_COLUMNS_LOCATION = "Location";
        public const String XML_SETTINGS_COLUMNS_WATER = "Water";
        public const String XML_SETTINGS_COLUMNS_SITE = "Site";
        public const String XML_SETTINGS_COLUMNS_DIRECTION = "Direction";
        public const String XML_SETTINGS_COLUMNS_WATERLEVEL = "WaterLevel";
        /// <summary>
        /// Same text as XML_SETTINGS_DISCHARGE, and the next constant matches XML_SETTINGS_AREA.
        /// </summary>
        public const String XML_SETTINGS_COLUMNS_DISCHARGE = "Discharge";
        public const String XML_SETTINGS_COLUMNS_AREA = "Area";
        public const string XML_SETTINGS_COLUMNS_KFACTOR = "KFactor";
        public const String XML_SETTINGS_COLUMNS_POSITION = "Position";
        public const String XML_SETTINGS_COLUMNS_MULTIVELOCITY = "MultiVelocity";
        public const String XML_SETTINGS_COLUMNS_DEPTH = "Depth";
        public const String XML_SETTINGS_COLUMNS_WIDTH = "Width";
        /// <summary>
        /// "Level" is also the value of XML_SETTINGS_DISTANCE_LEVEL in the measurement-setup group.
        /// </summary>
        public const String XML_SETTINGS_COLUMNS_LEVEL = "Level";
        /// <summary>
        /// "Time" is also the value of XML_PARAM_TIME in the chart-parameter region, so the same
        /// string appears across both regions.
        /// </summary>
        public const String XML_SETTINGS_COLUMNS_TIME = "Time";
        public const String XML_SETTINGS_COLUMNS_LEVELSTART = "LevelStart";
        public const String XML_SETTINGS_COLUMNS_TIMESTART = "TimeStart";
        public const String XML_SETTINGS_COLUMNS_QUALITY = "Quality";
        public const String XML_SETTINGS_COLUMNS_OPPOSITEDIRECTION = "OppositeDirection";
        /// <summary>
        /// Repeats "Active" from XML_SETTINGS_ACTIVE; the next constant repeats "Mode" from
        /// XML_SETTINGS_MODE.
        /// </summary>
        public const String XML_SETTINGS_COLUMNS_ACTIVE = "Active";
        public const String XML_SETTINGS_COLUMNS_ORIGIN = "Origin";
        public const String XML_SETTINGS_COLUMNS_MODE = "Mode";
        public const String XML_SETTINGS_COLUMNS_TYPE = "Type";
        /// <summary>
        /// Duplicates XML_SETTINGS_INJECTIONMODE's text "InjectionMode".
        /// </summary>
        public const String XML_SETTINGS_COLUMNS_INJECTIONMODE = "InjectionMode";

        public const String XML_SETTINGS_COLUMNS_SENSORS = "Sensors";
        /// <summary>
        /// Repeats XML_SETTINGS_SENSOR's "Sensor". "Sensors" on the line above differs by its final
        /// s and is a separate name.
        /// </summary>
        public const String XML_SETTINGS_COLUMNS_SENSOR = "Sensor";
        public const String XML_SETTINGS_COLUMNS_BASEVALUE = "BaseValue";
        /// <summary>
        /// Temperature and Coefficient here match XML_SETTINGS_TEMPERATURE and
        /// XML_SETTINGS_COEFFICIENT character for character.
        /// </summary>
        public const String XML_SETTINGS_COLUMNS_TEMPERATURE = "Temperature";
        public const String XML_SETTINGS_COLUMNS_COEFFICIENT = "Coefficient";
        public const String XML_SETTINGS_COLUMNS_LABEL = "Label";
        public const String XML_SETTINGS_COLUMNS_ADDRESS = "Address";
        /// <summary>
        /// The value is the shortened "AmpType", not the identifier's wording.
        /// </summary>
        public const String XML_SETTINGS_COLUMNS_AMPLIFIER_TYPE = "AmpType";

        //Spektrum
        public const String XML_SETTINGS_SPECTRUM_USHXAXIS = "UshXAxis";

        //Proxy
        public const String XML_SETTINGS_WEB = "Web";
        /// <summary>
        /// The value "ProxyType" names a setting only; no proxy kinds are listed in this class.
        /// </summary>
        public const String XML_SETTINGS_PROXYTYPE = "ProxyType";

        #endregion

        #region Xll-File (Chart-Parameter)
        /// <summary>
        /// Constants in this region use the XML_PARAM_ prefix, yet their values can still equal
        /// settings values elsewhere in the class.
        /// </summary>
        public const String XML_PARAM_INFO = "Info";
        public const String XML_PARAM_VERSION = "Version";
        public const String XML_PARAM_TIME = "Time";
        public const String XML_PARAM_GUID = "Guid";
        /// <summary>
        /// Written as capital "ID". Case-sensitive XML matching keeps it apart from "Id".
        /// </summary>
        public const String XML_PARAM_ID = "ID";
        public const String XML_PARAM_ITEM = "Item";
        /// <summary>
        /// Four constants in this class hold "Default": this one, XML_SETTINGS_DEFAULT,
        /// XML_SETTINGS_CONNECTION_DEFAULT and XML_SETTINGS_STATION_DEFAULT.
        /// </summary>
        public const String XML_PARAM_DEFAULT = "Default";
        public const String XML_PARAM_SETUP = "Setup";
        public const String XML_PARAM_SYSTEM = "System";
        /// <summary>
        /// The value is the shortened "Config", not "Configuration".
        /// </summary>
        public const String XML_PARAM_CONFIGURATION = "Config";
        public const String XML_PARAM_DEVICE = "Device";
        public const String XML_PARAM_CLASS = "Class";
        public const String XML_PARAM_COMMENT = "Comment";
        public const String XML_PARAM_CREATION = "Creation";
        /// <summary>
        /// "Picture" is singular, while XML_SETTINGS_PICTURES holds "Pictures"; the two are
        /// different names.
        /// </summary>
        public const String XML_PARAM_PICTURE = "Picture";
        #endregion

    }
}

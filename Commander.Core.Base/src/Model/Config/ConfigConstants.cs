#region using System;
using System;
#endregion using System;

#region using System.IO;
using System.IO;
#endregion using System.IO;

#region using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers;
#endregion using Commander.Core.Base.Helpers;

#region using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Database;
#endregion using Commander.Core.Base.Helpers.Database;

#region using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Base.Helpers.Profiler;
#endregion using Commander.Core.Base.Helpers.Profiler;

#region using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.ProgramMode;
#endregion using Commander.Core.Base.Helpers.ProgramMode;

#region using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.TQ;
#endregion using Commander.Core.Base.Helpers.TQ;

#region using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Helpers.Unit;
#endregion using Commander.Core.Base.Helpers.Unit;

#region using Melvato.Core.Common.Models;
using Melvato.Core.Common.Models;
#endregion using Melvato.Core.Common.Models;

#region using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Constants;
#endregion using Melvato.Core.Common.Helpers.Unit.Constants;

#region using Melvato.Core.Connection.Helper.Bluetooth;
using Melvato.Core.Connection.Helper.Bluetooth;
#endregion using Melvato.Core.Connection.Helper.Bluetooth;

namespace Commander.Core.Base.Model.Config
{
    #region class ConfigConstants
    /// <summary>
    /// Static class with no static constructor, so its static field initializers run in textual
    /// order no later than the first read of a static field. An exception thrown by any
    /// ValueToBaseAsFloat call there would surface as a TypeInitializationException on access to
    /// any static field of the class, while reading a const entry does not trigger initialization
    /// at all. Each literal DEF value that has a MIN and MAX pair lies inside that pair, e.g.
    /// protocol max length 80 within 20 to 160. Each MAXLENGTH equals the digit count of its MAX:
    /// 160 and 900 have 3 digits, 16 and 60 have 2.
    /// </summary>
    public static class ConfigConstants
    {
        // Datacolumn Profiler Measurement

        /// <summary>DateTime</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_MEASUREMENT_DATETIME = true;

        /// <summary>Location</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_MEASUREMENT_LOCATION = true;

        /// <summary>Water</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_MEASUREMENT_WATER = false;

        /// <summary>Site</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_MEASUREMENT_SITE = false;

        /// <summary>Discharge</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_MEASUREMENT_DISCHARGE = false;

        // Datacolumn Profiler Profile

        /// <summary>DateTime</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_PROFILE_DATETIME = true;

        /// <summary>Location</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_PROFILE_LOCATION = true;

        /// <summary>Water</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_PROFILE_WATER = false;

        /// <summary>Site</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_PROFILE_SITE = false;

        // Datacolumn Profiler Station

        /// <summary>Location</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_STATION_LOCATION = true;

        /// <summary>Water</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_STATION_WATER = true;

        /// <summary>Site</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_STATION_SITE = true;

        /// <summary>Active</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_STATIONMEASUREMENT_ACTIVE = true;

        /// <summary>DateTime</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_STATIONMEASUREMENT_DATETIME = true;

        /// <summary>Discharge</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_STATIONMEASUREMENT_DISCHARGE = true;

        /// <summary>Waterlevel</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_STATIONMEASUREMENT_WATERLEVEL = true;

        // Datacolumn Profiler Transect

        /// <summary>Active</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_TRANSECT_ACTIVE = true;

        /// <summary>Direction</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_TRANSECT_DIRECTION = true;

        /// <summary>Discharge</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_TRANSECT_DISCHARGE = true;

        /// <summary>Area</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_TRANSECT_AREA = true;

        /// <summary>Timestart</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_TRANSECT_TIMESTART = true;

        /// <summary>Levelstart</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_TRANSECT_LEVELSTART = true;

        // Datacolumn Profiler Section

        /// <summary>Active</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_SECTION_ACTIVE = true;

        /// <summary>Position</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_SECTION_POSITION = true;

        /// <summary>MultiVelocity</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_SECTION_MULTIVELOCITY = true;

        /// <summary>Level</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_SECTION_LEVEL = true;

        /// <summary>Depth</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_SECTION_DEPTH = true;

        /// <summary>Width</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_SECTION_WIDTH = true;

        /// <summary>Area</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_SECTION_AREA = true;

        /// <summary>KFactor</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_SECTION_KFACTOR = true;

        /// <summary>Discharge</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_SECTION_DISCHARGE = true;

        /// <summary>Quality</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_SECTION_QUALITY = true;

        /// <summary>OppositeDirection</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_SECTION_OPPOSITEDIRECTION = true;

        /// <summary>Time</summary>
        public const bool CONFIG_DEF_DATACOLUMN_PROFILER_SECTION_TIME = true;


        // Measurement

        /// <summary>Injection Mode</summary>
        public const TQInjectionModes CONFIG_DEF_MEASUREMENT_INJECTIONMODE = TQInjectionModes.SlugInjection;

        // Plot

        // MinimumValue
        public const int CONFIG_MIN_PLOT_VALUERANGE = 0;

        // MaximumValue
        public const int CONFIG_MAX_PLOT_VALUERANGE = 1000;

        // Calibration

        /// <summary>Minimum Calibration Points</summary>
        public const int CONFIG_DEF_CALIBRATION_POINTS_MINIMUM = 3;

        // Datacolumn TQMeasurement

        /// <summary>DateTime</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_MEASUREMENT_DATETIME = true;

        /// <summary>Origin</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_MEASUREMENT_ORIGIN = true;

        /// <summary>Location</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_MEASUREMENT_LOCATION = true;

        /// <summary>Water</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_MEASUREMENT_WATER = true;

        /// <summary>Site</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_MEASUREMENT_SITE = true;

        /// <summary>Discharge</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_MEASUREMENT_DISCHARGE = false;

        /// <summary>TQMeasurementMode</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_MEASUREMENT_TQMEASUREMENTMODE = false;

        /// <summary>InjectionMode</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_MEASUREMENT_INJECTIONMODE = false;

        /// <summary>Amplifier type</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_MEASUREMENT_AMPLIFIER_TYPE = false;


        // Datacolumn TQCalibrationSetup

        /// <summary>DateTime</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_CALIBRATIONSETUP_DATETIME = true;

        /// <summary>Location</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_CALIBRATIONSETUP_LOCATION = true;

        /// <summary>Water</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_CALIBRATIONSETUP_WATER = true;

        /// <summary>Site</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_CALIBRATIONSETUP_SITE = true;

        /// <summary>TQMeasurementMode</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_CALIBRATIONSETUP_TQMEASUREMENTMODE = false;

        /// <summary>InjectionMode</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_CALIBRATIONSETUP_INJECTIONMODE = false;

        /// <summary>Sensors</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_CALIBRATIONSETUP_SENSORS = false;

        /// <summary>Baseline</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_CALIBRATIONSETUP_BASEVALUE = false;

        /// <summary>Temperature</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_CALIBRATIONSETUP_TEMPERATURE = false;



        // Datacolumn TQSensorCalibration

        /// <summary>DateTime</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_SENSORCALIBRATION_DATETIME = true;

        /// <summary>Location</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_SENSORCALIBRATION_LOCATION = true;

        /// <summary>Water</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_SENSORCALIBRATION_WATER = true;

        /// <summary>Site</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_SENSORCALIBRATION_SITE = true;

        /// <summary>TQMeasurementMode</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_SENSORCALIBRATION_TQMEASUREMENTMODE = false;

        /// <summary>InjectionMode</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_SENSORCALIBRATION_INJECTIONMODE = false;

        /// <summary>Sensor</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_SENSORCALIBRATION_SENSOR = false;

        /// <summary>Coefficient</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_SENSORCALIBRATION_COEFFICIENT = false;

        /// <summary>Baseline</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_SENSORCALIBRATION_BASEVALUE = false;

        /// <summary>Temperature</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_SENSORCALIBRATION_TEMPERATURE = false;

        // Datacolumn TQStation

        /// <summary>Location</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_STATION_LOCATION = true;

        /// <summary>Water</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_STATION_WATER = true;

        /// <summary>Site</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_STATION_SITE = true;


        /// <summary>Active</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_STATIONMEASUREMENT_ACTIVE = true;

        /// <summary>DateTime</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_STATIONMEASUREMENT_DATETIME = true;

        /// <summary>Origin</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_STATIONMEASUREMENT_ORIGIN = false;

        /// <summary>Discharge</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_STATIONMEASUREMENT_DISCHARGE = true;

        /// <summary>Waterlevel</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_STATIONMEASUREMENT_WATERLEVEL = true;

        /// <summary>TQMeasurementMode</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_STATIONMEASUREMENT_TQMEASUREMENTMODE = false;

        /// <summary>InjectionTMode</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_STATIONMEASUREMENT_INJECTIONTMODE = false;

        /// <summary>Label</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_SENSOR_LABEL = true;

        /// <summary>TQMeasurementMode</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_SENSOR_TQMEASUREMENTMODE = true;

        /// <summary>Amplifier type</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_SENSOR_AMPLIFIER_TYPE = false;

        /// <summary>Address</summary>
        public const bool CONFIG_DEF_DATACOLUMN_TQ_SENSOR_ADDRESS = false;

        // Settings Common

        // Language
        public static string CONFIG_DEF_LANGUAGE = CommonConstants.COMMON_DEF_LANGUAGE;

        // Font size
        public static int CONFIG_DEF_FONTSIZE = CommonConstants.COMMON_DEF_FONTSIZE;

        // MinimumValue
        public static int CONFIG_MIN_FONTSIZE = 10;

        // MaximumValue
        public static int CONFIG_MAX_FONTSIZE = 18;

        // Login
        public static AuthorizationType CONFIG_AUTHORIZATIONTYPE = AuthorizationType.Normal;

        // StartUpType
        public static StartUpTypes CONFIG_STARTUPTYPE = StartUpTypes.StartUpPage;

        // ShowUpdateInformation
        public static bool CONFIG_UPDATEINFO_SHOW = true;

        // Settings Database

        // DefaultValue for MelvatoData Folder
        public static string CONFIG_DEF_SOMMERDATA_FOLDER = "MelvatoData";

        // DefaultValue for Measurement StationFolder
        public static StationFolderDefault CONFIG_DEF_SOMMERDATA_DEFAULT = StationFolderDefault.Location;

        // DefaultValue for Disconnect Wait Time
        public static int CONFIG_DEF_DISCONNECTWAITTIME = 5;

        // MinimumValue for Disconnect Wait Time
        public static int CONFIG_MIN_DISCONNECTWAITTIME = 1;

        // MaximumValue for Disconnect Wait Time
        public static int CONFIG_MAX_DISCONNECTWAITTIME = 30;

        // Settings ProgramMode

        // DefaultValue for Profile Measurement MaxLength
        public static int CONFIG_DEF_PROTOCOL_MAXLENGTH = 80;

        // MinimumValue for Profile Measurement MaxLength
        public static int CONFIG_MIN_PROTOCOL_MAXLENGTH = 20;

        // MaximumValue for Profile Measurement MaxLength
        public static int CONFIG_MAX_PROTOCOL_MAXLENGTH = 160;

        // MaxLength for Profile Measurement MaxLength
        public static int CONFIG_MAXLENGTH_PROTOCOL_MAXLENGTH = 3;

        // DefaultValue for Profile Commands MaxCommands
        public static int CONFIG_DEF_PROTOCOL_MAXCOMMANDS = 4;

        // MinimumValue for Profile Commands MaxCommands
        public static int CONFIG_MIN_PROTOCOL_MAXCOMMANDS = 1;

        // MaximumValue for Profile Commands MaxCommands
        public static int CONFIG_MAX_PROTOCOL_MAXCOMMANDS = 16;

        // MaxLength for Profile Commands MaxCommands
        public static int CONFIG_MAXLENGTH_PROTOCOL_MAXCOMMANDS = 2;

        // DefaultValue for Polling Interval
        public static int CONFIG_DEF_POLLINGINTERVAL = 10;

        // MinimumValue for Polling Interval
        public static int CONFIG_MIN_POLLINGINTERVAL = 5;

        // MaximumValue for Polling Interval
        public static int CONFIG_MAX_POLLINGINTERVAL = 60;

        // MaxLength for Polling Interval
        public static int CONFIG_MAXLENGTH_POLLINGINTERVAL = 2;

        // DefaultValue for IPCall Connection Timeout
        public static int CONFIG_DEF_IPCALLCONNECTTIMEOUT = 90;

        // MinimumValue for IPCall Connection Timeout
        public static int CONFIG_MIN_IPCALLCONNECTTIMEOUT = 60;

        // MaximumValue for IPCall Connection Timeout
        public static int CONFIG_MAX_IPCALLCONNECTTIMEOUT = 900;

        // MaxLength for IPCall Connection Timeout
        public static int CONFIG_MAXLENGTH_IPCALLCONNECTTIMEOUT = 3;

        // Settings LogFile

        // DefaultValue for Logging Outgoing
        public static bool CONFIG_DEF_LOGGINGOUTGOING = false;

        // Settings RemoteCommand

        // DefaultValue for LineSpacingMaximum
        public static double CONFIG_DEF_LINESPACINGMAXIMUM = 0.5;

        // MinimumValue for LineSpacingMaximum
        public static double CONFIG_MIN_LINESPACINGMAXIMUM = 0.01;

        // MaximumValue for LineSpacingMaximum
        public static double CONFIG_MAX_LINESPACINGMAXIMUM = 10.00;



        // Settings DeviceUnit

        /// <summary>DefaultValue for DeviceUnit Active</summary>
        public static bool CONFIG_DEF_DEVICEUNITACTIVE = true;



        // Settings BluetoothScan

        // DefaultValue for BluetoothScanType
        public static BluetoothScanTypes CONFIG_DEF_BLUETOOTHSCANTYPE = BluetoothScanTypes.BLE_Classic;

        // Constants for File Names
        public static string FOLDER_HELP = "Help";
        /// <summary>
        /// Help file paths are built from FOLDER_HELP by Path.Combine, which joins the parts with
        /// the platform's directory separator. Here that yields "Help\Commander_xx.chm" on Windows,
        /// a relative path with no root. Static initializers run in textual order, so FOLDER_HELP
        /// must stay declared above these lines. If it were moved below, it would still be null
        /// when this line runs, Path.Combine would throw ArgumentNullException, and the whole type
        /// initializer would fail.
        /// </summary>
        public static string FILE_HELP_COMMANDER = Path.Combine(FOLDER_HELP, "Commander_xx.chm");
        /// <summary>
        /// Computed once during type initialization. FOLDER_HELP is a public static field that any
        /// code can reassign, but a later change to it leaves this path and the other help paths
        /// with the folder they were built from. The field name says RQ while the file name written
        /// here has no R; the overlay entry on the next line is the one whose file name starts with
        /// RQ.
        /// </summary>
        public static string FILE_HELP_RQCOMMANDER = Path.Combine(FOLDER_HELP, "Q-Commander_xx.chm");
        /// <summary>
        /// Overlay help path. Path.Combine only joins strings and does not touch the file system,
        /// so this initializer succeeds whether or not the named file is present.
        /// </summary>
        public static string FILE_HELP_RQCOMMANDER_OVERLAY = Path.Combine(FOLDER_HELP, "RQ-Commander_xx.chm");
        /// <summary>
        /// Built the same way as the entries above. These strings are public static and not
        /// readonly, so any caller can replace one at runtime, and every later reader then sees the
        /// new value.
        /// </summary>
        public static string FILE_HELP_SQCOMMANDER = Path.Combine(FOLDER_HELP, "SQ-Commander_xx.chm");
        /// <summary>
        /// Like each help path here, the stored string keeps the literal _xx in the file name,
        /// since nothing on these lines alters the name after combining.
        /// </summary>
        public static string FILE_HELP_RPCOMMANDER = Path.Combine(FOLDER_HELP, "RP-Commander_xx.chm");
        /// <summary>
        /// For each of the seven help entries the first argument is the same FOLDER_HELP value. All
        /// of them therefore share one parent folder and differ only in file name, e.g. "Help"
        /// joined with "TQ-Commander_xx.chm" on this line.
        /// </summary>
        public static string FILE_HELP_TQCOMMANDER = Path.Combine(FOLDER_HELP, "TQ-Commander_xx.chm");
        /// <summary>
        /// Field name and file name differ here: the field says HSR while the string names another
        /// file. Go by the string, not the field name, to know which file this path refers to.
        /// </summary>
        public static string FILE_HELP_HSRCOMMANDER = Path.Combine(FOLDER_HELP, "TELMELIN-Commander_xx.chm");

        // Settings RatingCurve

        // DefaultValue for RatingCurve
        public static bool CONFIG_DEF_DATABASE_RATINGCURVE = false;

        // Settings Profiler

        // Communications Radio Baudrate
        public static int PROFILER_RADIO_BAUDRATE_DEFAULT = 19200;

        // Communications Radio RTSCTS
        public static bool PROFILER_RADIO_RTSCTS_DEFAULT = false;

        // Communications USB Baudrate
        public static int PROFILER_USB_BAUDRATE_DEFAULT = 9600;

        // Communications USB RTSCTS
        public static bool PROFILER_USB_RTSCTS_DEFAULT = false;

        // Communications Bluetooth ScanType
        public static BluetoothScanTypes PROFILER_BLUETOOTH_SCANTYPE = BluetoothScanTypes.BLE;

        // Communications Radio PortFilter
        public static bool PROFILER_RADIO_PORT_FILTER_DEFAULT = true;

        // Measurement

        // CalculationType
        public static ProfilerCalculationTypes CONFIG_DEF_PROFILER_CALCULATIONTYPE = ProfilerCalculationTypes.PointVelocity;

        // CalculationPercent
        public static double CONFIG_DEF_PROFILER_CALCULATIONPERCENT = 0.9;

        // MinimumValue
        public static double CONFIG_MIN_PROFILER_CALCULATIONPERCENT = 0.5;

        // MaximumValue
        public static double CONFIG_MAX_PROFILER_CALCULATIONPERCENT = 2.0;

        // PlotType
        public static ProfilerPlotTypes CONFIG_DEF_PROFILER_PLOTTYPE = ProfilerPlotTypes.Bars;

        // VelocityCount
        public static int CONFIG_DEF_PROFILER_VELOCITYCOUNT = 1;

        // MinimumValue
        public static int CONFIG_MIN_PROFILER_VELOCITYCOUNT = 1;

        // MaximumValue
        public static int CONFIG_MAX_PROFILER_VELOCITYCOUNT = 5;

        // WaterLevelType
        public static ProfilerWaterLevelTypes CONFIG_DEF_PROFILER_WATERLEVELTYPE = ProfilerWaterLevelTypes.InterpolationTemporal;

        // Warning Quality
        public static double CONFIG_DEF_PROFILER_WARNING_QUALITY = 30.0;

        // Warning OppositeDirection
        public static double CONFIG_DEF_PROFILER_WARNING_OPPOSITEDIRECTION = 50.0;

        // Warning SupplyVoltage
        public static double CONFIG_DEF_PROFILER_WARNING_SUPPLYVOLTAGE = 12.0;

        // Settings TQ

        // Startup AutoConnect
        public static bool CONFIG_DEF_AUTOCONNECT = true;

        // Startup ScanTime
        public static int CONFIG_DEF_STARTUP_SCANTIME = 2;

        // MinimumValue
        public static int CONFIG_MIN_STARTUP_SCANTIME = 0;

        // MaximumValue
        public static int CONFIG_MAX_STARTUP_SCANTIME = 10;

        // ValueRequest Interval
        public static int CONFIG_DEF_VALUE_REQUEST_INTERVAL = 2;

        // MinimumValue
        public static int CONFIG_MIN_VALUE_REQUEST_INTERVAL = 1;

        // MaximumValue
        public static int CONFIG_MAX_VALUE_REQUEST_INTERVAL = 15;

        // Communications Bluetooth PIN
        public static string CONFIG_DEF_BLUETOOTHPIN = "1234";

        // MinLength
        public static int CONFIG_MINLENGTH_BLUETOOTHPIN = 4;

        // MaxLength
        public static int CONFIG_MAXLENGTH_BLUETOOTHPIN = 16;

        // Communications Bluetooth LE PIN
        public static string CONFIG_DEF_BLUETOOTHLEPIN = "";

        // Communications radar gun socket address
        public static string CONFIG_DEF_RADARGUNADDRESS = "10.10.100.254";

        // Settings Tracer   

        // Communications Radio Baudrate
        public static int TRACER_RADIO_BAUDRATE_DEFAULT = 19200;

        // Communications Radio RTSCTS
        public static bool TRACER_RADIO_RTSCTS_DEFAULT = false;

        // Communications USB Baudrate
        public static int TRACER_USB_BAUDRATE_DEFAULT = 115200;

        // Communications USB RTSCTS
        public static bool TRACER_USB_RTSCTS_DEFAULT = true;

        // Communications Bluetooth ScanType
        public static BluetoothScanTypes TRACER_BLUETOOTH_SCANTYPE = BluetoothScanTypes.BLE;

        // Communications Radio PortFilter
        public static bool TRACER_RADIO_PORT_FILTER_DEFAULT = true;

        // Settings General 

        // TracerAmount
        public static double CONFIG_DEF_CONDUCTIVITY_TRACERAMOUNT = 1.0;

        // TracerAmount
        public static double CONFIG_DEF_FLUORESCENCE_TRACERAMOUNT = 0.001;

        // InjectionRate
        public static double CONFIG_DEF_CONDUCTIVITY_INJECTIONRATE = 5.000000000000001e-5;

        // Injectionrate
        public static double CONFIG_DEF_FLUORESCENCE_INJECTIONRATE = 1.666666666666667e-5;

        // Measurement Plot Timerange Fixed
        public static bool CONFIG_DEF_MEASUREMENT_PLOT_TIMERANGE_FIXED = true;

        // Plot Timerange
        public static int CONFIG_DEF_PLOT_TIMERANGE = 5;

        // MinimumValue
        public static int CONFIG_MIN_PLOT_TIMERANGE = 1;

        // MaximumValue
        public static int CONFIG_MAX_PLOT_TIMERANGE = 60;

        // MaxLength
        public static int CONFIG_MAXLENGTH_PLOT_TIMERANGE = 2;

        // Backup Interval
        public static int CONFIG_DEF_BACKUP_INTERVAL = 30;

        // Measurement CalibrationRange
        public static bool CONFIG_DEF_MEASUREMENT_CALIBRATIONRANGE = false;

        // Measurement BaseCalculation Type
        public static TQMeasurementCalculationTypes CONFIG_DEF_MEASUREMENT_BASECALCULATION_TYPE = TQMeasurementCalculationTypes.First;

        // Measurement BaseCalculation MedianRange
        public static int CONFIG_DEF_MEASUREMENT_BASECALCULATION_MEDIANRANGE = 30;

        // MinimumValue
        public static int CONFIG_MIN_MEASUREMENT_BASECALCULATION_MEDIANRANGE = 1;

        // MaximumValue
        public static int CONFIG_MAX_MEASUREMENT_BASECALCULATION_MEDIANRANGE = 120;

        // Measurement ConstantRate Offset Calculation Type
        public static TQMeasurementCalculationTypes CONFIG_DEF_MEASUREMENT_CONSTANTRATEOFFSET_CALCULATION_TYPE = TQMeasurementCalculationTypes.LinearRegressionMean;

        // Measurement ConstantRate Offset Calculation QueueSize
        public static int CONFIG_DEF_MEASUREMENT_CONSTANTRATEOFFSET_CALCULATION_QUEUE_SIZE = 30;

        // Measurement ConstantRate Offset Calculation IncreaseRatio
        public static double CONFIG_DEF_MEASUREMENT_CONSTANTRATEOFFSET_CALCULATION_INCREASE_RATIO = 0.6666666666666666;

        // Measurement ConstantRate Offset Calculation NormalLimit Conductivity
        public static double CONFIG_DEF_MEASUREMENT_CONSTANTRATEOFFSET_CALCULATION_REGRESSION_LIMIT_CONDUCTIVITY = UnitConductivityList.Instance.ValueToBaseAsFloat(0.05, UnitTypes.CONDUCTIVITY_US_PER_CM);

        // Measurement ConstantRate Offset Calculation NormalLimit Fluorescence
        public static double CONFIG_DEF_MEASUREMENT_CONSTANTRATEOFFSET_CALCULATION_REGRESSION_LIMIT_FLUORESCENCE = UnitVoltageList.Instance.ValueToBaseAsFloat(0.05, UnitTypes.UnitTypeVoltage_mV);

        // MaximumValue Conductivity
        public static double CONFIG_DEF_CONDUCTIVITY_MAXIMUM = UnitConductivityList.Instance.ValueToBaseAsFloat(9999.0, UnitTypes.CONDUCTIVITY_US_PER_CM);

        // MaximumValue Fluorescence
        public static double CONFIG_DEF_FLUORESCENCE_MAXIMUM = UnitVoltageList.Instance.ValueToBaseAsFloat(5000.0, UnitTypes.UnitTypeVoltage_mV);

        // Measurement ShowInformation
        public static bool CONFIG_DEF_MEASUREMENT_SHOWINFORMATION = true;

        // Measurement GapMode
        public static TQMeasurementGapModes CONFIG_DEF_MEASUREMENT_GAP_MODE = TQMeasurementGapModes.Grayed;

        // Measurement GapLimit
        public static int CONFIG_DEF_MEASUREMENT_GAP_LIMIT = 30;

        // MinimumValue
        public static int CONFIG_MIN_MEASUREMENT_GAP_LIMIT = 10;

        // MaximumValue
        public static int CONFIG_MAX_MEASUREMENT_GAP_LIMIT = 120;

        // MaxLength
        public static int CONFIG_MAXLENGTH_MEASUREMENT_GAP_LIMIT = 3;

        // Measurement TemperatureCorrection
        public static bool CONFIG_DEF_MEASUREMENT_FLUORESCENCE_TEMPERATURE_CORRECTION = true;

        // Calibration Assistant Automatic Countdown WaitTime
        public static int CONFIG_DEF_CALIBRATION_ASSISTANT_AUTOMATIC_COUNTDOWN_WAIT_TIME = 5;

        // Calibration Assistant Countdown Duration
        public static int CONFIG_DEF_CALIBRATION_ASSISTANT_COUNTDOWN_DURATION = 20;

        // Calibration Type
        public static TQCalibrationCalculationTypes CONFIG_DEF_CALIBRATION_CALCULATIONTYPE = TQCalibrationCalculationTypes.ThreeComponents;

        // CalibrationUseddPoints
        public static bool CONFIG_DEF_CALIBRATION_CALCULATIONUSEDPOINTS = true;

        // CalibrationUseddPoints MinimumPoints
        public static int CONFIG_DEF_CALIBRATION_CALCULATIONUSEDPOINTSMINNUMBER = 2;

        // Calibration KeepDisplayType
        public static bool CONFIG_DEF_CALIBRATION_KEEPDISPLAYTYPE = true;

        // Lines Regression
        public static bool CONFIG_DEF_LINES_REGRESSION = false;

        // Calibration MeasurementRange limitation
        public static bool CONFIG_DEF_CALIBRATION_MEASUREMENTRANGE = true;

        // Calibration Addition
        public static bool CONFIG_DEF_COLUMNS_ADDITION = true;

        // Calibration Volume
        public static bool CONFIG_DEF_COLUMNS_VOLUME = true;

        // Calibration Concentration
        public static bool CONFIG_DEF_COLUMNS_CONCENTRATION = true;

        // Calibration Activity
        public static bool CONFIG_DEF_COLUMNS_ACTIVITY = true;

        // Calibration Delta
        public static bool CONFIG_DEF_COLUMNS_DELTA = false;

        // Calibration Deviation
        public static bool CONFIG_DEF_COLUMNS_DEVIATION = false;

        // Calibration Coefficient
        public static bool CONFIG_DEF_COLUMNS_COEFFICIENT = false;

        // Calibration Correlation
        public static bool CONFIG_DEF_COLUMNS_CORRELATION = false;

        // Calibration Temperature
        public static bool CONFIG_DEF_COLUMNS_TEMPERATURE = false;



        // Calibration InitialVolume
        public static double CONFIG_DEF_CONDUCTIVITY_INITALVOLUME = 0.0005;

        // Calibration AdditionVolume
        public static double CONFIG_DEF_CONDUCTIVITY_ADDITIONVOLUME = 5e-7;

        // Calibration AdditionConcentration
        public static double CONFIG_DEF_CONDUCTIVITY_ADDITIONCONCENTRATION = 9.999999999999998;


        // Calibration InitialVolume
        public static double CONFIG_DEF_FLUORESCENCE_INITALVOLUME = 0.0005;

        // Calibration AdditionVolume
        public static double CONFIG_DEF_FLUORESCENCE_ADDITIONVOLUME = 5.0e-7;

        // Calibration AdditionConcentration
        public static double CONFIG_DEF_FLUORESCENCE_ADDITIONCONCENTRATION = 0.0009999999999999998;



        // Calibration SecondaryInitialVolume
        public static double CONFIG_DEF_CONDUCTIVITY_SECONDARYINITIALVOLUME = 2.5000000000000006e-4;

        // Calibration InjectionSolutionVolume
        public static double CONFIG_DEF_CONDUCTIVITY_INJECTIONSOLUTIONVOLUME = 4.000000000000001e-6;



        // Calibration SecondaryInitialVolume
        public static double CONFIG_DEF_FLUORESCENCE_SECONDARYINITIALVOLUME = 2.5000000000000006e-4;

        // Calibration InjectionSolutionVolume
        public static double CONFIG_DEF_FLUORESCENCE_INJECTIONSOLUTIONVOLUME = 4.000000000000001e-6;




        // Calibration MinimumIncrease
        public static double CONFIG_DEF_CONDUCTIVITY_MINIMUMINCREASE = UnitConductivityList.Instance.ValueToBaseAsFloat(10.0, UnitTypes.CONDUCTIVITY_US_PER_CM);

        // Calibration MinimumIncrease
        public static double CONFIG_DEF_FLUORESCENCE_MINIMUMINCREASE = UnitVoltageList.Instance.ValueToBaseAsFloat(10.0, UnitTypes.UnitTypeVoltage_mV);




        // Calibration MinimumIncrease Constant Rate
        public static double CONFIG_DEF_CONDUCTIVITY_MINIMUMINCREASE_CONSTANTRATE = UnitConductivityList.Instance.ValueToBaseAsFloat(2.0, UnitTypes.CONDUCTIVITY_US_PER_CM);

        // Calibration MinimumIncrease Constant Rate
        public static double CONFIG_DEF_FLUORESCENCE_MINIMUMINCREASE_CONSTANTRATE = UnitVoltageList.Instance.ValueToBaseAsFloat(5.0, UnitTypes.UnitTypeVoltage_mV);



        // Calibration Evaluation Active
        public static bool CONFIG_DEF_EVALUATION_SHOW = true;



        // EvaluationLimit Deviation Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_DEVIATION_RED = 3.0;

        // EvaluationLimit Deviation Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_DEVIATION_YELLOW = 2.0;

        // EvaluationLimit Maximumdelta Conductivity Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_MAXIMUMDELTA_CONDUCTIVITY_RED = UnitConductivityList.Instance.ValueToBaseAsFloat(80.0, UnitTypes.CONDUCTIVITY_US_PER_CM);

        // EvaluationLimit Maximumdelta Conductivity Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_MAXIMUMDELTA_CONDUCTIVITY_YELLOW = UnitConductivityList.Instance.ValueToBaseAsFloat(100.0, UnitTypes.CONDUCTIVITY_US_PER_CM);

        // EvaluationLimit Maximumdelta Fluorescence Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_MAXIMUMDELTA_FLUORESCENCE_RED = UnitVoltageList.Instance.ValueToBaseAsFloat(200.0, UnitTypes.UnitTypeVoltage_mV);

        // EvaluationLimit Maximumdelta Fluorescence Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_MAXIMUMDELTA_FLUORESCENCE_YELLOW = UnitVoltageList.Instance.ValueToBaseAsFloat(300.0, UnitTypes.UnitTypeVoltage_mV);

        // EvaluationLimit Maximumpercent Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_MAXIMUMPERCENT_RED = 50.0;

        // EvaluationLimit Maximumpercent Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_MAXIMUMPERCENT_YELLOW = 100.0;

        // EvaluationLimit Startdelta Conductivity Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_STARTDELTA_CONDUCTIVITY_RED = UnitConductivityList.Instance.ValueToBaseAsFloat(5.0, UnitTypes.CONDUCTIVITY_US_PER_CM);

        // EvaluationLimit Startdelta Conductivity Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_STARTDELTA_CONDUCTIVITY_YELLOW = UnitConductivityList.Instance.ValueToBaseAsFloat(2.0, UnitTypes.CONDUCTIVITY_US_PER_CM);

        // EvaluationLimit Startdelta Fluorescence Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_STARTDELTA_FLUORESCENCE_RED = UnitVoltageList.Instance.ValueToBaseAsFloat(5.0, UnitTypes.UnitTypeVoltage_mV);

        // EvaluationLimit Startdelta Fluorescence Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_STARTDELTA_FLUORESCENCE_YELLOW = UnitVoltageList.Instance.ValueToBaseAsFloat(2.0, UnitTypes.UnitTypeVoltage_mV);

        // EvaluationLimit Enddelta Conductivity Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_ENDDELTA_CONDUCTIVITY_RED = UnitConductivityList.Instance.ValueToBaseAsFloat(5.0, UnitTypes.CONDUCTIVITY_US_PER_CM);

        // EvaluationLimit Enddelta Conductivity Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_ENDDELTA_CONDUCTIVITY_YELLOW = UnitConductivityList.Instance.ValueToBaseAsFloat(2.0, UnitTypes.CONDUCTIVITY_US_PER_CM);

        // EvaluationLimit Enddelta Fluorescence Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_ENDDELTA_FLUORESCENCE_RED = UnitVoltageList.Instance.ValueToBaseAsFloat(5.0, UnitTypes.UnitTypeVoltage_mV);

        // EvaluationLimit Enddelta Fluorescence Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_ENDDELTA_FLUORESCENCE_YELLOW = UnitVoltageList.Instance.ValueToBaseAsFloat(2.0, UnitTypes.UnitTypeVoltage_mV);

        // EvaluationLimit Coefficient Minmumvalue Conductivity Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_COEFFICIENT_MINIMUM_CONDUCTIVITY_RED = 350.0;

        // EvaluationLimit Coefficient Minmumvalue Conductivity Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_COEFFICIENT_MINIMUM_CONDUCTIVITY_YELLOW = 400.0;

        // EvaluationLimit Coefficient Maximumvalue Conductivity Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_COEFFICIENT_MAXIMUM_CONDUCTIVITY_RED = 600.0;

        // EvaluationLimit Coefficient Maximumvalue Conductivity Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_COEFFICIENT_MAXIMUM_CONDUCTIVITY_YELLOW = 550.0;

        // EvaluationLimit Coefficient Minmumvalue Fluorescence Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_COEFFICIENT_MINIMUM_FLUORESCENCE_RED = 6.0e-6;

        // EvaluationLimit Coefficient Minmumvalue Fluorescence Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_COEFFICIENT_MINIMUM_FLUORESCENCE_YELLOW = 6.5e-6;

        // EvaluationLimit Coefficient Maximumvalue Fluorescence Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_COEFFICIENT_MAXIMUM_FLUORESCENCE_RED = 7.0e-6;

        // EvaluationLimit Coefficient Maximumvalue Fluorescence Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_COEFFICIENT_MAXIMUM_FLUORESCENCE_YELLOW = 6.799999999999999e-6;

        // EvaluationLimit Correlation Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_CORRELATION_RED = 0.9995;

        // EvaluationLimit Correlation Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_CORRELATION_YELLOW = 0.9997;

        // EvaluationLimit Polynomialdegree Minimumpoints Red
        public static int CONFIG_DEF_EVALUATIONLIMIT_POINTS_RED = 3;

        // EvaluationLimit Polynomialdegree Minimumpoints Yellow
        public static int CONFIG_DEF_EVALUATIONLIMIT_POINTS_YELLOW = 5;

        // EvaluationLimit Calibrationrange Conductivity Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONRANGE_CONDUCTIVITY_RED = UnitConductivityList.Instance.ValueToBaseAsFloat(80.0, UnitTypes.CONDUCTIVITY_US_PER_CM);

        // EvaluationLimit Calibrationrange Conductivity Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONRANGE_CONDUCTIVITY_YELLOW = UnitConductivityList.Instance.ValueToBaseAsFloat(60.0, UnitTypes.CONDUCTIVITY_US_PER_CM);

        // EvaluationLimit Calibrationrange Fluorescence Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONRANGE_FLUORESCENCE_RED = UnitVoltageList.Instance.ValueToBaseAsFloat(150.0, UnitTypes.UnitTypeVoltage_mV);

        // EvaluationLimit Calibrationrange Fluorescence Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONRANGE_FLUORESCENCE_YELLOW = UnitVoltageList.Instance.ValueToBaseAsFloat(100.0, UnitTypes.UnitTypeVoltage_mV);

        // EvaluationLimit Calibrationrange Percent Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONRANGE_PERCENT_RED = 50.0;

        // EvaluationLimit Calibrationrange Percent Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONRANGE_PERCENT_YELLOW = 75.0;

        // EvaluationLimit Calibrationmaximumvalue Conductivity Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONBASEVALUE_CONDUCTIVITY_RED = UnitConductivityList.Instance.ValueToBaseAsFloat(10.0, UnitTypes.CONDUCTIVITY_US_PER_CM);

        // EvaluationLimit Calibrationmaximumvalue Conductivity Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONBASEVALUE_CONDUCTIVITY_YELLOW = UnitConductivityList.Instance.ValueToBaseAsFloat(5.0, UnitTypes.CONDUCTIVITY_US_PER_CM);

        // EvaluationLimit Calibrationmaximumvalue Fluorescence Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONBASEVALUE_FLUORESCENCE_RED = UnitVoltageList.Instance.ValueToBaseAsFloat(10.0, UnitTypes.UnitTypeVoltage_mV);

        // EvaluationLimit Calibrationmaximumvalue Fluorescence Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONBASEVALUE_FLUORESCENCE_YELLOW = UnitVoltageList.Instance.ValueToBaseAsFloat(5.0, UnitTypes.UnitTypeVoltage_mV);

        // EvaluationLimit Calibrationmaximumvalue Conductivity Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONMAXIMUMVALUE_CONDUCTIVITY_RED = UnitConductivityList.Instance.ValueToBaseAsFloat(10.0, UnitTypes.CONDUCTIVITY_US_PER_CM);

        // EvaluationLimit Calibrationmaximumvalue Conductivity Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONMAXIMUMVALUE_CONDUCTIVITY_YELLOW = UnitConductivityList.Instance.ValueToBaseAsFloat(1.0, UnitTypes.CONDUCTIVITY_US_PER_CM);

        // EvaluationLimit Calibrationmaximumvalue Fluorescence Red
        public static double CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONMAXIMUMVALUE_FLUORESCENCE_RED = UnitVoltageList.Instance.ValueToBaseAsFloat(10.0, UnitTypes.UnitTypeVoltage_mV);

        // EvaluationLimit Calibrationmaximumvalue Fluorescence Yellow
        public static double CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONMAXIMUMVALUE_FLUORESCENCE_YELLOW = UnitVoltageList.Instance.ValueToBaseAsFloat(1.0, UnitTypes.UnitTypeVoltage_mV);

        // Calibration TracerRequirementCalculation

        /// <summary>Measuring Range for Conductivity</summary>
        public static double CONFIG_DEF_TRACERREQUIREMENTCALCULATION_INCREASE_CONDUCTIVITY = UnitConductivityList.Instance.ValueToBaseAsFloat(100.0, UnitTypes.CONDUCTIVITY_US_PER_CM);

        /// <summary>Measuring Range List for Conductivity</summary>
        public static double[] CONFIG_LIST_TRACERREQUIREMENTCALCULATION_INCREASE_CONDUCTIVITY = new double[] {
            UnitConductivityList.Instance.ValueToBaseAsFloat(100.0, UnitTypes.CONDUCTIVITY_US_PER_CM),
            UnitConductivityList.Instance.ValueToBaseAsFloat(75.0, UnitTypes.CONDUCTIVITY_US_PER_CM),
            UnitConductivityList.Instance.ValueToBaseAsFloat(50.0, UnitTypes.CONDUCTIVITY_US_PER_CM),
            UnitConductivityList.Instance.ValueToBaseAsFloat(25.0, UnitTypes.CONDUCTIVITY_US_PER_CM)
        };

        /// <summary>Measuring Range for Fluorescence</summary>
        public static double CONFIG_DEF_TRACERREQUIREMENTCALCULATION_INCREASE_FLUORESCENCE = UnitVoltageList.Instance.ValueToBaseAsFloat(300, UnitTypes.UnitTypeVoltage_mV);

        /// <summary>Measuring Range List for Fluorescence</summary>
        public static double[] CONFIG_LIST_TRACERREQUIREMENTCALCULATION_INCREASE_FLUORESCENCE = new double[] {
            UnitVoltageList.Instance.ValueToBaseAsFloat(500, UnitTypes.UnitTypeVoltage_mV),
            UnitVoltageList.Instance.ValueToBaseAsFloat(400, UnitTypes.UnitTypeVoltage_mV),
            UnitVoltageList.Instance.ValueToBaseAsFloat(300, UnitTypes.UnitTypeVoltage_mV),
            UnitVoltageList.Instance.ValueToBaseAsFloat(200, UnitTypes.UnitTypeVoltage_mV),
            UnitVoltageList.Instance.ValueToBaseAsFloat(100, UnitTypes.UnitTypeVoltage_mV)
        };

        /// <summary>Percent</summary>
        public static double CONFIG_DEF_TRACERREQUIREMENTCALCULATION_PERCENT = 50.0;

        /// <summary>Percent List</summary>
        public static double[] CONFIG_LIST_TRACERREQUIREMENTCALCULATION_PERCENT = new double[] {
            100.0,
            90.0,
            80.0,
            70.0,
            60.0,
            50.0,
            40.0,
            30.0,
            20.0,
            10.0
        };

        // Calibration Uncertainty Active
        public static bool CONFIG_DEF_UNCERTAINTY_SHOW = true;

        // Calibration Uncertainty Active
        public static bool CONFIG_DEF_UNCERTAINTY_SHOWPARAMLIST = true;


        // Calibration Uncertainty UncertaintyTracerAmount

        /// <summary>Uncertainty Conductivity Tracer Amount</summary>
        public static double CONFIG_DEF_UNCERTAINTY_CONDUCTIVITY_UNCERTAINTYTRACERAMOUNT = UnitPercentList.Instance.ValueToBaseAsFloat(0.5, UnitTypes.PCN);

        /// <summary>Uncertainty Fluorescence Tracer Amount</summary>
        public static double CONFIG_DEF_UNCERTAINTY_FLUORESCENCE_UNCERTAINTYTRACERAMOUNT = UnitPercentList.Instance.ValueToBaseAsFloat(0.5, UnitTypes.PCN);

        /// <summary>Uncertainty Limit</summary>
        public static double CONFIG_DEF_UNCERTAINTY_UNCERTAINTYLIMIT = TQUncertaintyListConstants.UNCERTAINTYLIST_LIMIT_10_PERCENT;

        /// <summary>Uncertainty Mixing One Probe Only</summary>
        public static double CONFIG_DEF_UNCERTAINTY_UNCERTAINTYMIXINGONEPROBEONLY = UnitPercentList.Instance.ValueToBaseAsFloat(15.0, UnitTypes.PCN);

        /// <summary>Uncertainty Interval Time</summary>
        public static double CONFIG_DEF_UNCERTAINTY_UNCERTAINTYINTERVALTIME = UnitPercentList.Instance.ValueToBaseAsFloat(0.0, UnitTypes.PCN);

        /// <summary>Uncertainty Tracer Loss</summary>
        public static double CONFIG_DEF_UNCERTAINTY_UNCERTAINTYTRACERLOSS = 0.0;

        /// <summary>Uncertainty Flow Steadiness</summary>
        public static double CONFIG_DEF_UNCERTAINTY_UNCERTAINTYFLOWSTEADINESS = 0.0;

        /// <summary>Uncertainty Residual Errors</summary>
        public static double CONFIG_DEF_UNCERTAINTY_UNCERTAINTYRESIDUALERRORS = 0.0;

        /// <summary>Uncertainty Temperature</summary>
        public static double CONFIG_DEF_UNCERTAINTY_UNCERTAINTYTEMPERATURE = UnitTemperatureList.Instance.ValueToBaseAsFloat(0.5, UnitTypes.Celsius);

        /// <summary>Uncertainty Delta Temperature</summary>
        public static double CONFIG_DEF_UNCERTAINTY_UNCERTAINTYDELTATEMPERATURE = UnitTemperatureList.Instance.ValueToBaseAsFloat(1.0, UnitTypes.Celsius);

        /// <summary>Uncertainty Conductivity Resolution Probe</summary>
        public static double CONFIG_DEF_UNCERTAINTY_CONDUCTIVITY_RESOLUTIONPROBE = UnitConductivityList.Instance.ValueToBaseAsFloat(0.1, UnitTypes.CONDUCTIVITY_US_PER_CM);

        /// <summary>Uncertainty Fluorescence Resolution Probe</summary>
        public static double CONFIG_DEF_UNCERTAINTY_FLUORESCENCE_RESOLUTIONPROBE = UnitVoltageList.Instance.ValueToBaseAsFloat(0.1, UnitTypes.UnitTypeVoltage_mV);

        /// <summary>Uncertainty Conductivity Tolerance Flask</summary>
        public static double CONFIG_DEF_UNCERTAINTY_CONDUCTIVITY_TOLERANCEFLASK = UnitPercentList.Instance.ValueToBaseAsFloat(0.1, UnitTypes.PCN);

        /// <summary>Uncertainty Fluorescence Tolerance Flask</summary>
        public static double CONFIG_DEF_UNCERTAINTY_FLUORESCENCE_TOLERANCEFLASK = UnitPercentList.Instance.ValueToBaseAsFloat(0.1, UnitTypes.PCN);

        /// <summary>Uncertainty Conductivity Tolerance Pipette</summary>
        public static double CONFIG_DEF_UNCERTAINTY_CONDUCTIVITY_TOLERANCEPIPETTE = UnitPercentList.Instance.ValueToBaseAsFloat(1.0, UnitTypes.PCN);

        /// <summary>Uncertainty Fluorescence Tolerance Pipette</summary>
        public static double CONFIG_DEF_UNCERTAINTY_FLUORESCENCE_TOLERANCEPIPETTE = UnitPercentList.Instance.ValueToBaseAsFloat(1.0, UnitTypes.PCN);

        /// <summary>Uncertainty Conductivity Uncertainty Operator</summary>
        public static double CONFIG_DEF_UNCERTAINTY_CONDUCTIVITY_UNCERTAINTYOPERATOR = TQUncertaintyListConstants.UNCERTAINTYLIST_OPERATOR_2_PERCENT;

        /// <summary>Uncertainty Fluorescence Uncertainty Operator</summary>
        public static double CONFIG_DEF_UNCERTAINTY_FLUORESCENCE_UNCERTAINTYOPERATOR = TQUncertaintyListConstants.UNCERTAINTYLIST_OPERATOR_2_PERCENT;

        /// <summary>Uncertainty Conductivity Uncertainty Calibration Solution</summary>
        public static double CONFIG_DEF_UNCERTAINTY_CONDUCTIVITY_UNCERTAINTYCALIBRATIONSOLUTION = UnitPercentList.Instance.ValueToBaseAsFloat(1.0, UnitTypes.PCN);

        /// <summary>Uncertainty Fluorescence Uncertainty Calibration Solution</summary>
        public static double CONFIG_DEF_UNCERTAINTY_FLUORESCENCE_UNCERTAINTYCALIBRATIONSOLUTION = UnitPercentList.Instance.ValueToBaseAsFloat(1.0, UnitTypes.PCN);

        // Calibration Uncertainty Assessment

        public static TQUncertaintyAssessmentModes CONFIG_DEF_UNCERTAINTY_ASSESSMENT_MODE = TQUncertaintyAssessmentModes.Melvato;

        /// <summary>
        /// The three assessment limits are copied from TQUncertaintyAssessmentConstants once, at
        /// type initialization. Being doubles, they are stored by value, so reassigning one of
        /// these fields at runtime does not alter the source constant. They take the entries whose
        /// prefix matches the enum value chosen for CONFIG_DEF_UNCERTAINTY_ASSESSMENT_MODE just
        /// above, and nothing here links them to that mode. Changing the default mode therefore
        /// leaves these three limits as they are.
        /// </summary>
        public static double CONFIG_DEF_UNCERTAINTY_ASSESSMENT_LIMIT_EXCELLENT = TQUncertaintyAssessmentConstants.MELVATO_LIMIT_EXCELLENT;

        /// <summary>
        /// The middle of the three limits. The shown code imposes no ordering among the excellent,
        /// good and fair limits, so how they relate comes entirely from the source constants.
        /// </summary>
        public static double CONFIG_DEF_UNCERTAINTY_ASSESSMENT_LIMIT_GOOD = TQUncertaintyAssessmentConstants.MELVATO_LIMIT_GOOD;

        /// <summary>
        /// Last of the three assessment limits. Like the other two, it is public static and not
        /// readonly, so code elsewhere can overwrite this default for the rest of the process.
        /// </summary>
        public static double CONFIG_DEF_UNCERTAINTY_ASSESSMENT_LIMIT_FAIR = TQUncertaintyAssessmentConstants.MELVATO_LIMIT_FAIR;

        // BatteryCharge Message

        // Amp
        public static double CONFIG_DEF_MESSAGE_BATTERY_TQAMP_CLASSIC = 3.5;

        // TQ-Amp V2
        public static double CONFIG_DEF_MESSAGE_BATTERY_TQAMP_V2 = 4.2;

        // Settings Plot Linethickness
        public static int CONFIG_DEF_PLOT_LINETHICKNESS = 2;

        // MinimumValue
        public static int CONFIG_MIN_PLOTTHICKNESS = 1;

        // MaximumValue
        public static int CONFIG_MAX_PLOTTHICKNESS = 3;

        // Settings Plot Area
        public static bool CONFIG_DEF_PLOT_AREA = false;

        // Settings Report 

        // ReportPage Pictures
        public static bool CONFIG_DEF_REPORT_PAGE_PICTURES = true;

        // ReportPage Calibration
        public static bool CONFIG_DEF_REPORT_PAGE_CALIBRATION = true;

        // ReportPage ProminentPoints
        public static bool CONFIG_DEF_REPORT_PAGE_PROMINENTPOINTS = true;

        // ReportPage Uncertainty
        public static bool CONFIG_DEF_REPORT_PAGE_UNCERTAINTY = true;



        // Settings Fendeza TQ 

        // Fendeza DeviceNumber
        public static string CONFIG_DEF_FENDEZA_DEVICENUMBER = "SO-0000";

        // Automatic File Location
        public static bool CONFIG_DEF_FENDEZA_AUTOMATIC = false;

        // Automatic File Location Path
        public static string CONFIG_DEF_FENDEZA_AUTOMATICPATH = "";

        // CSV Write 

        // DefaultValue RatingCurve ColumnSeparator
        public static string CONFIG_DEF_CSV_COLUMNSEPARATOR = ";";

        // DefaultValue RatingCurve DecimalSeparator
        public static string CONFIG_DEF_CSV_DECIMALSEPARATOR = ".";

        // ReportGenerator 

        // Java Executable File
        public static string CONFIG_JAVA_EXE = "Java.exe";

        // Java Download Uniform Resource Locator
        public static string CONFIG_JAVA_DOWNLOAD_LINK = "java.com";

        // Path
        public static string FOLDER_PLACEHOLDER = "%Path%";
    }
    #endregion class ConfigConstants
}

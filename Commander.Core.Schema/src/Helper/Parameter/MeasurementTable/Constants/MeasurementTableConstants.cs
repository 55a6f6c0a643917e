using System;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants
{
    #region Attributes

    /// <summary>
    /// Constant Attributes of the "Measurement Table"-Parameter
    /// </summary>
    public static class MeasurementTableConstants
    {
        /// <summary>
        /// Separates the add-on parts of a sensor value, for example device and command.
        /// </summary>
        public const string SENSORADDON_SEPARATOR = " ";        // Parameter Value Separator
        /// <summary>
        /// Separates a sub-sensor index from its parent sensor, as in "1.2".
        /// </summary>
        public const string SENSORADDON_SEPARATOR_SUBSENSOR = "."; // Parameter Value Separator for SubSensors

        // Addons

        #region SDI12

        #region Device

        public const int SDI12_DEVICENUMBER_MINIMUM = 0;            // SDI12
        /// <summary>
        /// Two digits at most, matching the maximum length and the "D2" format, so 7 is written as
        /// "07".
        /// </summary>
        public const int SDI12_DEVICENUMBER_MAXIMUM = 99;
        public const int SDI12_DEVICENUMBER_MAXLENGTH = 2;
        /// <summary>
        /// Zero-padded to two digits: 5 becomes "05" and 99 stays "99".
        /// </summary>
        public const string SDI12_DEVICENUMBER_STRINGFORMAT = "D2";

        #endregion

        #region Measurement

        public const int SDI12_MEASUREMENTNUMBER_MINIMUM = 0;            // SDI12
        /// <summary>
        /// Same 0 to 99 range and two-digit form as the SDI12 device number.
        /// </summary>
        public const int SDI12_MEASUREMENTNUMBER_MAXIMUM = 99;
        public const int SDI12_MEASUREMENTNUMBER_MAXLENGTH = 2;
        public const string SDI12_MEASUREMENTNUMBER_STRINGFORMAT = "D2";

        #endregion

        #region Command

        /// <summary>
        /// Command used when no SDI12 command add-on is given.
        /// </summary>
        public const MeasurementTableSensorAddOns SDI12_COMMAND_DEFAULT = MeasurementTableSensorAddOns._M;

        #endregion

        #endregion

        #region External

        /// <summary>
        /// External device numbers start at 1, unlike SDI12 device numbers, which start at 0.
        /// </summary>
        public const int EXT_DEVICENUMBER_MINIMUM = 1;              // External

        public const int EXT_DEVICENUMBER_MAXIMUM = 4;

        public const int EXT_MEASUREMENTNUMBER_MINIMUM = 0;            // External

        /// <summary>
        /// Two digits at most, written zero-padded as with SDI12, so 3 becomes "03".
        /// </summary>
        public const int EXT_MEASUREMENTNUMBER_MAXIMUM = 99;
        public const int EXT_MEASUREMENTNUMBER_MAXLENGTH = 2;
        public const string EXT_MEASUREMENTNUMBER_STRINGFORMAT = "D2";

        #endregion

        #region Moving Average

        /// <summary>
        /// A window of 1 sample leaves the value unaveraged, so 1 means no moving average rather
        /// than 0.
        /// </summary>
        public const byte MOVINGAVERAGE_NONE = 1;
        public const byte MOVINGAVERAGE_5 = 5;
        public const byte MOVINGAVERAGE_12 = 12;
        public const byte MOVINGAVERAGE_24 = 24;
        public const byte MOVINGAVERAGE_48 = 48;
        public const byte MOVINGAVERAGE_96 = 96;

        #endregion

        #region Limit

        /// <summary>
        /// The lower bound has one digit fewer than the upper bound because the minus sign takes a
        /// place: both "-999999.9" and "9999999.9" fit the nine-character maximum length.
        /// </summary>
        public const double LIMIT_MINIMUM = -999999.9;

        public const double LIMIT_MAXIMUM = 9999999.9;
        /// <summary>
        /// Nine characters, counting the sign and the decimal point.
        /// </summary>
        public const int LIMIT_MAXLENGTH = 9;

        #endregion
    }

    #endregion

    #region Enumerators

    /// <summary>
    /// Measurement Table-Function Types
    /// </summary>
    public enum MeasurementTableFunctionTypes
    {
        /// <summary>
        /// Implicit values from 0 in order; inserting or reordering members shifts every later
        /// value.
        /// </summary>
        None,               // None
        Copy,               // Copy
        Addition,           // Addition
        Subtraction,        // Subtraction
        Multiplication,     // Multiplication
        Division,           // Division
        MaxMin,             // Maximum/Minimum
        Power,              // Power
        Exponential,        // Exponential
        /// <summary>
        /// Lookup table functions mirror LookupTableType A and B.
        /// </summary>
        LookupTableA,       // Lookup Table A
        LookupTableB,       // Lookup Table B
        LimitStatus,        // Limit Status
    }

    /// <summary>
    /// Measurement Table-Item Types
    /// </summary>
    public enum MeasurementTableItemTypes
    {
        /// <summary>
        /// Implicit values from 0; keep the order stable for anything that stores the numeric
        /// value.
        /// </summary>
        Melvato,     // Melvato
        Analog,     // Analog
        Wind,       // Wind
        SDI12,      // SDI12
        Counter,    // Counter
        Function,   // Function
        System,     // System
        GPS,        // GPS
        EXT,        // External
    }

    /// <summary>
    /// Measurement Table-Decimal Places
    /// </summary>
    public enum MeasurementTableParameterDecimalPlaces
    {
        /// <summary>
        /// DP1 is 0, so the numeric value is one less than the decimal places it names; None,
        /// Source and Unknown come after DP5, not at 0.
        /// </summary>
        DP1,        // 1 Decimal Place
        DP2,        // 2 Decimal Places
        DP3,        // 3 Decimal Places
        DP4,        // 4 Decimal Places
        DP5,        // 5 Decimal Places
        None,       // No Decimal Place
        Source,     // Depending on Source
        Unknown,    // Unknown or initialized
    }

    /// <summary>
    /// Measurement Table "Function"-Parameter Values
    /// </summary>
    public enum MeasurementTableParameterFunctions
    {
        /// <summary>
        /// Values are implicit from 0; Unknown must stay last to mark an unparsed value.
        /// </summary>
        Off,                // Off
        Actual,             // Actual
        MeanValue,          // Mean Value             (Pre Radar B3.9.3 => AV24)
        Minimum,            // Minimum                (Pre Radar B3.9.3 => MI24)
        Maximum,            // Maximum                (Pre Radar B3.9.3 => MA24)
        Sum,                // Sum                    (Pre Radar B3.9.3 => SU24)
        Intensity,          // Intensity              (Pre Radar B3.9.3 => IN24)
        /// <summary>
        /// Difference, Custom1 and Custom2 apply only to radar devices.
        /// </summary>
        Difference,         // Difference, Only Radar (Pre Radar B3.9.3 => DI24)
        Custom1,            // Custom1, Only Radar
        Custom2,            // Custom2, Only Radar
        Threshold,          // Threshold, no device code
        Unknown,            // Undefined
    }
    /// <summary>
    /// Measurement Table "Limit Violation"-Parameter Values
    /// </summary>
    public enum MeasurementTableParameterLimitViolations
    {
        GreaterThan,        // >        Greater Than
        LessThan,           // <        Less Than
    }

    /// <summary>
    /// Measurement Table "Function, Source, Measurement"-Parameter Values
    /// </summary>
    public enum MeasurementTableParameterSensorMeasurements
    {
        /// <summary>
        /// None is 0; the grouped regions rely on implicit sequential values, so inserting a member
        /// shifts every later one.
        /// </summary>
        None,               // None

        #region Analog

        Analog1,            // Analog Sensor 1
        Analog2,            // Analog Sensor 2
        Analog3N,           // Analog Sensor 3N
        Analog4D,           // Analog Sensor 4D

        /// <summary>
        /// The Type variants run from 1 to 8, while the plain analog entries cover only four
        /// sensors with mixed suffixes.
        /// </summary>
        Analog1Type,        // Analog Sensor 1 with Series Number
        Analog2Type,        // Analog Sensor 2 with Series Number
        Analog3Type,        // Analog Sensor 3 with Series Number
        Analog4Type,        // Analog Sensor 4 with Series Number
        Analog5Type,        // Analog Sensor 5 with Series Number
        Analog6Type,        // Analog Sensor 6 with Series Number
        Analog7Type,        // Analog Sensor 7 with Series Number
        Analog8Type,        // Analog Sensor 8 with Series Number

        #endregion

        #region Wind

        Wind,               // Wind Sensor
        WindSpeed,          // Wind Sensor - Speed
        WindDirection,      // Wind Sensor - Direction

        #endregion

        #region System

        SystemKeyA,         // System - Key A
        SystemKeyB,         // System - Key B
        SystemManual,       // System - Manual
        SystemExceptionA,   // System - Exception A
        SystemExceptionB,   // System - Exception B
        SystemLight,        // System - Light
        SystemSupV,         // System - Supply Voltage
        SystemBatV,         // System - Battery Voltage
        SystemSup5V,        // System - Supply 5V
        SystemModemCSQ,     // System - Modem CSQ
        SystemModemException,   // System - Modem "Exception"
        SystemModemServer,      // System - Modem Server
        SystemModemServer1,     // System - Modem Server 1
        SystemModemServer2,     // System - Modem Server 2
        SystemModemServer3,     // System - Modem Server 3
        SystemSwitch,       // System - Switch
        SystemMessage,      // System - Message
        SystemSDFree,       // System - SD Free Space
        SystemStatusA,      // System - Status A
        SystemStatusB,      // System - Status B
        SystemHB,           // System - HB (Heartbeat)
        System12V14V,       // System - 12V - 14V
        System5V,           // System - 5V
        System2_5V,         // System - 2.5V

        #endregion
        #region Counter

        Counter,            // Counter
        Counter1,           // Counter 1
        Counter2,           // Counter 2
        Counter2a,          // Counter 2a
        Counter2ab,         // Counter 2ab

        #endregion

        #region GPS

        GPSLatitude,        // GPS Latitude
        GPSLongitude,       // GPS Longitude
        GPSAltitude,        // GPS Altitude
        GPSSatellites,      // GPS Satellites

        #endregion

        Unknown,            // Undefined
        SPhaseRMS,
    }

    /// <summary>
    /// Measurement Table-Sensor Types
    /// </summary>
    public enum MeasurementTableParameterSensorTypes
    {
        /// <summary>
        /// Values are explicit because they are matched numerically; GPS is 11 and EXT is 10, so
        /// declaration order does not give the value.
        /// </summary>
        AIN = 1,            // AIN
        WIND = 2,           // WIND
        COUNT = 3,          // COUNT
        SDI12 = 4,          // SDI-12
        SBP = 5,            // SensorBusProtocol
        /// <summary>
        /// Used only for AIO versions below 8.0.
        /// </summary>
        MIO = 6,            // MR21-MultiConnector      (AIO Version < 8.0)
        SYS = 7,            // SYSTEM
        /// <summary>
        /// RECYC carries over to RECYCM.
        /// </summary>
        RECYC = 8,          // RECYC -> RECYCM
        RECYCM = 9,         // RECYC MOD
        GPS = 11,           // GPS
        EXT = 10,           // External Protocol
        /// <summary>
        /// Unknown is 0, so an uninitialized value reads as Unknown.
        /// </summary>
        Unknown = 0,        // Other Type
        Frequency = 12,
        Period = 13,
        SDI12_SerialString = 14,
        AtmosVUE50 = 15,
        AtmosVUE30 = 16,
        DR100 = 17,
    }

    /// <summary>
    /// Measurement Table-Row Info
    /// </summary>
    public enum MeasurementTableRowInfo
    {
        /// <summary>
        /// Each state maps to a row colour; keep the colour notes in step with the view code.
        /// </summary>
        Set,                // Yellow, Profile Value Set
        NotSet,             // Blue, Profile Value Not Set
        Hidden,             // Grey
        TechnicsSet,        // Green, Technics-Mode Value Set
        TechnicsNotSet,     // Orange, Technics-Mode Value Not Set
        ORIGINAL,
        MODIFIED,
        ADDED,
        ADDEDMODIFIED,
    }

    /// <summary>
    /// Measurement Table-Sensor Addons
    /// </summary>
    public enum MeasurementTableSensorAddOns
    {
        #region Analog

        /// <summary>
        /// Analog and SBP add-ons take implicit values 0 to 16; keep them below 20, where the SDI12
        /// block starts explicitly.
        /// </summary>
        SW,                 // Sonderwert
        NR,
        MR,
        DD,
        AS,
        SY,
        EX,
        PT,

        VA,
        VB,
        MA,
        ST,

        TR, SX, GS,

        Dplus,              // SBP D+
        Dmult,              // SBP D*
        Dminus,             // SBP D-
        Ddiv,               // SBP D/
        Dminmax,            // SBP -/+
        #endregion
        #region SDI12

        /// <summary>
        /// The SDI12 block starts at 20, so each family is 11 values wide, for example _C is 20,
        /// _C0 is 21 and _C9 is 30, and CC is 31.
        /// </summary>
        _C = 20,            // _C

        _C0, _C1, _C2, _C3, _C4, _C5, _C6, _C7, _C8, _C9,   // _C0

        CC,                 // CC

        CC0, CC1, CC2, CC3, CC4, CC5, CC6, CC7, CC8, CC9,   // CC0

        /// <summary>
        /// _M is 42, which is the SDI12 default command.
        /// </summary>
        _M,                 // _M

        _M0, _M1, _M2, _M3, _M4, _M5, _M6, _M7, _M8, _M9,   // _M0

        MC,                 // MC

        MC0, MC1, MC2, MC3, MC4, MC5, MC6, MC7, MC8, MC9,   // MC0

        _R,                 // _R

        _R0, _R1, _R2, _R3, _R4, _R5, _R6, _R7, _R8, _R9,   // _R0

        RC,                 // RC

        RC0, RC1, RC2, RC3, RC4, RC5, RC6, RC7, RC8, RC9,   // RC0

        #endregion
        #region External

        /// <summary>
        /// The External block continues after RC9, so TD is 86; adding an SDI12 member shifts these
        /// values.
        /// </summary>
        TD,
        SC,

        #endregion
        #region System

        TF,
        PS,
        PM,
        PH,
        PD,
        PV,
        SA,
        SU,
        VL,
        VK,

        #endregion
        #region GPS

        ID,                 // GNSS-ID

        #endregion
    }

    /// <summary>
    /// Measurement Table-Time Base Types
    /// </summary>
    public enum MeasurementTableTimeBaseTypes
    {
        /// <summary>
        /// None is used for values with no time reference.
        /// </summary>
        None,       // None                 - No Time
        Second,     // Second
        Minute,     // Minute
        Hour,       // Hour
        Day,        // Day
    }

    /// <summary>
    /// Measurement Table "Wind Type"-Parameter Values
    /// </summary>
    public enum MeasurementTableWindTypes
    {
        /// <summary>
        /// Implicit values from 0; keep the order.
        /// </summary>
        SpeedAndDirection,      // Speed and Direction
        MaxSpeedAndDirection,   // Max. Speed and Direction
        Speed,                  // Speed
        Direction,              // Direction
    }
    #endregion
}

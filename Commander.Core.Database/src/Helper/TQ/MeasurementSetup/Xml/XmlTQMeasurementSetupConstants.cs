/*
 * Holds the fixed text names used in the XML form of a measurement setup, so that code reading or
 * writing that XML can share one spelling for each name. One group of names sits under a
 * "MeasurementSetup" root and covers info, mode, injection, site, interval, base values and
 * display settings; a separate group under a "ConstantRate" root covers a sensor ID and an offset.
 */
using System;

namespace Commander.Core.Database.Helper.TQ.MeasurementSetup.Xml
{
    /// <summary>
    /// The class has no access modifier, so it is internal, and its public constants are reachable
    /// only from within this assembly, just like the internal ones.
    /// </summary>
    class XmlTQMeasurementSetupConstants
    {
        /// <summary>
        /// Root name for a whole measurement setup.
        /// </summary>
        internal const string XML_ROOT_MEASUREMENTSETUP = "MeasurementSetup";

        internal const string XML_MEASUREMENTSETUP_INFO = "Info";

        internal const string XML_MEASUREMENTSETUP_VERSION = "Version";

        public const string XML_MEASUREMENTSETUP_CREATION = "Creation";

        public const string XML_MEASUREMENTSETUP_ID = "ID";

        public const string XML_MEASUREMENTSETUP_MODE = "Mode";

        public const string XML_MEASUREMENTSETUP_TQMEASUREMENTMODE = "MeasurementMode";

        public const string XML_MEASUREMENTSETUP_INJECTIONTMODE = "InjectionMode";

        public const string XML_MEASUREMENTSETUP_TRACERAMOUNT = "TracerAmount";

        public const string XML_MEASUREMENTSETUP_INJECTIONRATE = "InjectionRate";

        public const string XML_MEASUREMENTSETUP_TRACERSUBSTANCE = "TracerSubstance";

        public const string XML_MEASUREMENTSETUP_SITE = "Site";

        public const string XML_MEASUREMENTSETUP_DISTANCE = "Distance";

        public const string XML_MEASUREMENTSETUP_WATERLEVEL = "WaterLevel";

        public const string XML_MEASUREMENTSETUP_OPERATOR = "Operator";

        public const string XML_MEASUREMENTSETUP_COMMENT = "Comment";

        public const string XML_MEASUREMENTSETUP_INTERVAL = "Interval";

        public const string XML_MEASUREMENTSETUP_BASEVALUES = "BaseValues";

        internal const string XML_MEASUREMENTSETUP_CONSTANTRATES = "ConstantRates";

        /// <summary>
        /// The names from Zoom through Maximum follow this picture name.
        /// </summary>
        internal const string XML_MEASUREMENTSETUP_PICTURE = "Picture";

        public const string XML_MEASUREMENTSETUP_ZOOM = "Zoom";

        public const string XML_MEASUREMENTSETUP_TIMEAXIS = "TimeAxis";

        public const string XML_MEASUREMENTSETUP_VALUEAXIS = "ValueAxis";

        /// <summary>
        /// There is just one Minimum and one Maximum name, so each axis uses these same two
        /// strings.
        /// </summary>
        public const string XML_MEASUREMENTSETUP_MINIMUM = "Minimum";

        public const string XML_MEASUREMENTSETUP_MAXIMUM = "Maximum";


        /// <summary>
        /// Root name for a single constant rate, kept apart from the measurement setup names above.
        /// </summary>
        internal const string XML_ROOT_CONSTANTRATE = "ConstantRate";

        /// <summary>
        /// Both names below belong to the ConstantRate group.
        /// </summary>
        public const string XML_CONSTANTRATE_SENSORID = "SensorID";

        public const string XML_CONSTANTRATE_OFFSET = "Offset";
    }
}

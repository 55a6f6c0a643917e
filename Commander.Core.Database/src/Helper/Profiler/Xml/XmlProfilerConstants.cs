/*
 * XML element and attribute names used by profiler data files, covering the header, site, water
 * and result values, measurement timing and the per-item velocity readings.
 */
namespace Commander.Core.Database.Helper.Profiler.Xml
{
    internal class XmlProfilerConstants
    {
        /// <summary>
        /// XML_ROOT and XML_PROFILER share the same text, as do the two _OLD constants. The _OLD
        /// pair gives a second root and profiler name beside the current one.
        /// </summary>
        public const string XML_ROOT = "Profiler";
        public const string XML_ROOT_OLD = "CableWay";

        public const string XML_PROFILER = "Profiler";
        public const string XML_PROFILER_OLD = "CableWay";
        public const string XML_VERSION = "Version";
        public const string XML_PROGRAM = "Program";

        public const string XML_INFO = "Info";
        public const string XML_TITLE = "Title";

        public const string XML_SITE = "Site";
        public const string XML_ID = "ID";
        public const string XML_NAME = "Name";

        public const string XML_WATER = "Water";
        public const string XML_TIME = "Time";
        public const string XML_PARAM = "Param";
        public const string XML_UNIT = "Unit";
        public const string XML_VELOCITYCOUNT = "VelocityCount";
        public const string XML_WATERLEVELTYPE = "WaterLevelType";
        public const string XML_CALCULATIONTYPE = "CalculationType";
        public const string XML_CALCULATIONPERCENT = "CalculationPercent";

        public const string XML_RESULTS = "Results";
        public const string XML_DISCHARGE = "Discharge";
        public const string XML_AREA = "Area";
        public const string XML_WATERLEVEL = "WaterLevel";

        public const string XML_DATETIME = "DateTime";
        public const string XML_START = "Start";
        public const string XML_END = "End";

        public const string XML_MEASUREMENTS = "Measurements";
        public const string XML_MEASUREMENT = "Measurement";

        public const string XML_ITEMS = "Items";
        public const string XML_ITEM = "Item";

        public const string XML_ACTIVE = "Active";
        public const string XML_POS_Y = "YPos";
        public const string XML_VELOCITY = "Velocity";
        public const string XML_QUALITY = "Quality";
        public const string XML_OPPOSITEDIRECTION = "OppDirection";
        /// <summary>
        /// Three numbered velocity fields, Vel1 to Vel3, are stored beside Velocity.
        /// </summary>
        public const string XML_VEL_1 = "Vel1";
        public const string XML_VEL_2 = "Vel2";
        public const string XML_VEL_3 = "Vel3";

        /// <summary>
        /// Has the same text as XmlProfilerProfileConstants.XML_ROOT_PROFILE, the root element of a
        /// separate profile file.
        /// </summary>
        public const string XML_PROFILE = "Profile";
    }
}

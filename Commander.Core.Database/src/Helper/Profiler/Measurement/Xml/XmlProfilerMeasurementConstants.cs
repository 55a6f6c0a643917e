/*
 * Holds the fixed names used inside the profiler measurement XML as string constants, so every
 * caller spells them the same way. The first group belongs to a single measurement under the
 * "RPMeasurement" root: its info part, values, passages, sections and velocities, and their
 * per-point fields. The second group belongs to the "RPMeasurementInfos" root with its item
 * entries.
 */
namespace Commander.Core.Database.Helper.Profiler.Measurement.Xml
{   
    /// <summary>
    /// Alle Konstanten bezüglich der Xml-Datei des Messvorganges.
    /// </summary>
    internal class XmlProfilerMeasurementConstants
    {
        // -----------------------------------------------------------------------------------------------
        // Messvorgang

        // Xml Root-Element für den Messvorgang
        public const string XML_ROOT_MEASUREMENT = "RPMeasurement";

        /// <summary>
        /// Each value is the literal text in the stored XML. Because const values are compiled into
        /// each caller, renaming one changes what every caller writes or looks for.
        /// </summary>
        public const string XML_MEASUREMENT_INFO = "Info";
        public const string XML_MEASUREMENT_VERSION = "Version";
        public const string XML_MEASUREMENT_TIME = "Time";
        public const string XML_MEASUREMENT_CREATION = "Creation";
        public const string XML_MEASUREMENT_ID = "ID";
        public const string XML_MEASUREMENT_COPY = "Copy";
        public const string XML_MEASUREMENT_CALCSTART = "CalcStart";
        public const string XML_MEASUREMENT_CALCEND = "CalcEnd";

        public const string XML_MEASUREMENT_VALUES = "Values";
        public const string XML_MEASUREMENT_DISCHARGE = "Discharge";
        public const string XML_MEASUREMENT_AREA = "Area";
        public const string XML_MEASUREMENT_PARAMETER = "Param";              
        public const string XML_MEASUREMENT_VELOCITYCOUNT = "VelocityCount";
        public const string XML_MEASUREMENT_WATERLEVEL_TYPE = "WaterLevelType";
        public const string XML_MEASUREMENT_CALCULATION_TYPE = "CalculationType";
        public const string XML_MEASUREMENT_CALCULATION_PERCENT = "CalculationPercent";
        public const string XML_MEASUREMENT_PICTURE = "Picture";

        /// <summary>
        /// Plural and singular names come in pairs, such as "Passages"/"Passage",
        /// "Sections"/"Section" and "Velocities"/"Velocity".
        /// </summary>
        public const string XML_MEASUREMENT_PASSAGES = "Passages";
        public const string XML_MEASUREMENT_PASSAGE = "Passage";

        public const string XML_MEASUREMENT_SECTIONS = "Sections";
        public const string XML_MEASUREMENT_SECTION = "Section";
        public const string XML_MEASUREMENT_VELOCITIES = "Velocities";
        public const string XML_MEASUREMENT_VELOCITY = "Velocity";

        /// <summary>
        /// Several stored texts are shorter than their constant names, such as "OppDirection" for
        /// XML_MEASUREMENT_OPPOSITEDIRECTION, so search the XML for the value rather than the
        /// constant name.
        /// </summary>
        public const string XML_MEASUREMENT_ACTIVE = "Active";
        public const string XML_MEASUREMENT_START = "Start";
        public const string XML_MEASUREMENT_END = "End";        
        public const string XML_MEASUREMENT_ZPOS = "ZPos";
        public const string XML_MEASUREMENT_YPOS = "YPos";
        public const string XML_MEASUREMENT_DATETIME = "DateTime";
        public const string XML_MEASUREMENT_DIRECTION = "Direction";
        public const string XML_MEASUREMENT_WATERLEVEL = "WaterLevel";
        public const string XML_MEASUREMENT_PROFILELEVEL = "ProfileLevel";
        public const string XML_MEASUREMENT_QUALITY = "Quality";
        public const string XML_MEASUREMENT_OPPOSITEDIRECTION = "OppDirection";
        public const string XML_MEASUREMENT_RESULT = "Result";
        public const string XML_MEASUREMENT_LISTS = "Lists";

        // -----------------------------------------------------------------------------------------------
        // Messvorganginfos

        // Xml Root-Element für die Messvorganginfos
        public const string XML_ROOT_MEASUREMENTINFOS = "RPMeasurementInfos";

        /// <summary>
        /// These names start a second set under their own root, separate from the
        /// single-measurement root above.
        /// </summary>
        public const string XML_MEASUREMENTINFOS_MEASUREMENTINFOS = "MeasurementInfos";

        public const string XML_MEASUREMENTINFOS_ITEM = "Item";

        /// <summary>
        /// The stored texts here are short as well: "File" and "Old".
        /// </summary>
        public const string XML_MEASUREMENTINFOS_FILENAME = "File";
        public const string XML_MEASUREMENTINFOS_OLDFORMAT = "Old";
    }
}

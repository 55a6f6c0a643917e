/*
 * Holds the element and attribute names used for measurement XML, plus the format version numbers.
 */
namespace Commander.Core.Schema.Helper.Measurement.Xml
{
    public class XmlMeasurementConstants
    {
        #region constants
        // tags
        public const string XML_MEASUREMENT_ITEM = "Item";
        /// <summary>
        /// Element names for the document version, the timestamp and each measured quantity.
        /// </summary>
        public const string XML_MEASUREMENT_VERSION = "Version";
        public const string XML_MEASUREMENT_DATETIME = "DateTime";
        public const string XML_MEASUREMENT_VELOCITY = "Velocity";
        public const string XML_MEASUREMENT_WATERLEVEL = "WaterLevel";
        public const string XML_MEASUREMENT_DISCHARGE = "Discharge";
        public const string XML_MEASUREMENT_EXTMEAS = "ExtMeas";
        public const string XML_MEASUREMENT_QUALITY = "Quality";
        public const string XML_MEASUREMENT_DISCHARGESUM = "DischargeSum";
        public const string XML_MEASUREMENT_AREA = "Area";
        public const string XML_MEASUREMENT_VELOCITYLEARNED = "VelocityLearned";
        public const string XML_MEASUREMENT_DISCHARGELEARNED = "DischargeLearned";
        public const string XML_MEASUREMENT_OPPOSITEDIRECTION = "OppDirection";
        public const string XML_MEASUREMENT_SUPPLYVOLTAGE = "Supply";
        // item atttributes
        public const string XML_MEASUREMENT_ID = "ID";
        /// <summary>
        /// Attributes holding the identifier, label and unit of an Item element.
        /// </summary>
        public const string XML_MEASUREMENT_LABEL = "Label";
        public const string XML_MEASUREMENT_UNIT = "Unit";
        // versions
        public const int XML_MEASUREMENT_VERSION_00000 = 0x0000;
        /// <summary>
        /// 0x8CA0 is 36000 in decimal, matching the suffix in the name, while the other version
        /// constant is 0.
        /// </summary>
        public const int XML_MEASUREMENT_VERSION_36000 = 0x8CA0;
        #endregion
    }
}

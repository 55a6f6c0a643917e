/*
 * Element names for the base-value XML block, shared by XmlTQBaseValueLoad and XmlTQBaseValueSave
 * so that the reader and the writer use the same layout.
 */
namespace Commander.Core.Database.Helper.TQ.BaseValue.Xml
{
    internal class XmlTQBaseValueConstants
    {
        #region root

        internal const string XML_ROOT_BASEVALUE = "BaseValue";
        public const string XML_BASEVALUE_SENSORID = "SensorID";
        public const string XML_BASEVALUE_CONSTANT = "Constant";
        public const string XML_BASEVALUE_VALUE = "Value";
        public const string XML_BASEVALUE_LINE = "Line";
        internal const string XML_ROOT_BASEVALUELINEPOINT = "LinePoint";
        public const string XML_BASEVALUELINEPOINT_TIME = "Time";
        /// <summary>
        /// This has the same text as XML_BASEVALUE_VALUE. They do not clash because each lookup
        /// searches only under its own parent, Constant or LinePoint.
        /// </summary>
        public const string XML_BASEVALUELINEPOINT_VALUE = "Value";

        #endregion root
    }
}

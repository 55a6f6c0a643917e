/*
 * Fixed text for the decimal separator and for boolean values in XML.
 */
namespace Melvato.Core.Common.Helpers.Xml
{
    public class XmlCommonConstants
    {
        public const string DECIMAL_SEPARATOR = ".";
        public const string XML_TRUE = "true";
		public const string XML_FALSE = "false";
    }
}

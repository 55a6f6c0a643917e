/*
 * Holds the fixed strings for locating, parsing and rendering parameter information: file name
 * patterns, XML element names, HTML tag and attribute names, entity escapes, condition and
 * notification values, and placeholder markers.
 */
namespace Commander.Core.Schema.Helper.ParameterInfo.Constants
{
    public class ParameterInfoConstants
    {
        #region constants
        /// <summary>
        /// Version string of the parameter info format.
        /// </summary>
        public const string PARAMETERINFO_VERSION = "1.0.0";

        public const string FILENAME_DEVICE_ID = "T";
        /// <summary>
        /// Composite format with the device type as two uppercase hex digits. Type 0x1A gives
        /// "T1A_ParameterInfo", and type 5 gives "T05_ParameterInfo".
        /// </summary>
        public const string FILENAME_DEVICE = "T{0:X2}_ParameterInfo";
        /// <summary>
        /// Values that tell device-specific info files apart from system ones.
        /// </summary>
        public const string FILETYPE_DEVICE = "Device";
        public const string FILETYPE_SYSTEM = "System";

        /// <summary>
        /// Composite format: the caller fills in {0}, for example 3 gives "Image_3".
        /// </summary>
        public const string IMAGEFOLDER = "Image_{0}";

        /// <summary>
        /// Parent directory in a relative path.
        /// </summary>
        public const string FOLDER_ROOT = "..";

        /// <summary>
        /// Element names of the parameter info XML, from the root down to the language, condition,
        /// unit, value, default and image entries.
        /// </summary>
        public const string XML_ROOT = "MelvatoParameterInfo";
        public const string XML_PARAMETERS = "Parameters";
        public const string XML_PARAMETER = "Parameter";
        public const string XML_INFO = "Info";
        public const string XML_VERSION = "Version";
        public const string XML_TIME = "Time";
        public const string XML_DEVICES = "Devices";
        public const string XML_DEVICE = "Device";
        public const string XML_TYPE = "Type";
        public const string XML_LABEL = "Label";
        public const string XML_DESCRIPTION = "Description";
        public const string XML_OPTIONS = "Options";
        public const string XML_RANGE = "Range";
        public const string XML_NOTIFICATION = "Notification";
        public const string XML_HEADER = "Header";
        public const string XML_OPTION = "Option";
        public const string XML_ID = "ID";
        public const string XML_ITEM = "Item";
        public const string XML_LANGUAGE = "Lng";
        public const string XML_CONDITIONS = "Cond";
        public const string XML_UNIT = "Unit";
        public const string XML_VALUE = "Value";
        public const string XML_DEFAULT = "Default";
        public const string XML_IMAGE = "Image";

        /// <summary>
        /// File extensions of the source files.
        /// </summary>
        public const string BASE_EXTENSION_HTM = ".htm";
        public const string BASE_EXTENSION_FLSNP = ".flsnp";
        public const string BASE_EXTENSION_SVG = ".svg";

        /// <summary>
        /// Identifiers of source file parts. The ones ending in a hyphen are combined with a
        /// further identifier, while the others are complete ids.
        /// </summary>
        public const string BASE_FILEID_CONCEPT = "cnpt-";
        public const string BASE_FILEID_DESCRIPTION = "snip-description";
        public const string BASE_FILEID_OPTIONS = "tbl-options";
        public const string BASE_FILEID_RANGE = "tbl-range";
        public const string BASE_FILEID_OPTION = "optn-";
        public const string BASE_FILEID_OPTIONS_S_TYPE = "tbl-options-s-typ";

        /// <summary>
        /// HTML tag and attribute names. The identifier attribute is "pid", not the standard "id".
        /// </summary>
        public const string BASE_XML_HTML = "html";
        public const string BASE_XML_BODY = "body";
        public const string BASE_XML_TABLE = "table";
        public const string BASE_XML_THEAD = "thead";
        public const string BASE_XML_TBODY = "tbody";
        public const string BASE_XML_H1 = "h1";
        public const string BASE_XML_P = "p";
        public const string BASE_XML_TR = "tr";
        public const string BASE_XML_TD = "td";
        public const string BASE_XML_TH = "th";
        public const string BASE_XML_DL = "dl";
        public const string BASE_XML_DT = "dt";
        public const string BASE_XML_DD = "dd";
        public const string BASE_XML_DIV = "div";
        public const string BASE_XML_CLASS = "class";
        public const string BASE_XML_ID = "pid";
        public const string BASE_XML_SRC = "src";
        public const string BASE_XML_PARAMETER = "parameter";
        public const string BASE_XML_LANGUAGE = "lang";
        public const string BASE_XML_CONDITIONS = "conditions";
        public const string BASE_XML_VARIABLE = "variable";
        public const string BASE_XML_NAME = "name";
        public const string BASE_XML_HREF = "href";
        public const string BASE_XML_CODE = "code";
        public const string BASE_XML_BOLD = "bold";
        public const string BASE_XML_SUB = "sub";
        public const string BASE_XML_GUICONTROL = "guiControl";
        public const string BASE_XML_GUIVALUE = "guiValue";

        /// <summary>
        /// The five predefined XML entity references for &amp;, &lt;, &gt;, " and '.
        /// </summary>
        public const string BASE_CHARACTER_AMP = "&amp;";
        public const string BASE_CHARACTER_LESSTHAN = "&lt;";
        public const string BASE_CHARACTER_GREATERTHAN = "&gt;";
        public const string BASE_CHARACTER_QUOT = "&quot;";
        public const string BASE_CHARACTER_APOS = "&apos;";

        /// <summary>
        /// Text shown for an option that has no description.
        /// </summary>
        public const string BASE_OPTIONS_DESCRIPTION_EMPTY = "-";

        /// <summary>
        /// The condition identifier and its allowed product values. The member constants that
        /// follow are the model names a condition can list.
        /// </summary>
        public const string BASE_CONDITION_ID_PRODUCT = "product";
        public const string BASE_CONDITION_PRODUCT_SMARTSENSORONLY = "SmartSensorOnly";
        public const string BASE_CONDITION_PRODUCT_SENSORONLY = "SensorOnly";
        public const string BASE_CONDITION_PRODUCT_DATALOGGERONLY = "DataLoggerOnly";
        public const string BASE_CONDITION_MEMBER_RQ30 = "RQ30";
        public const string BASE_CONDITION_MEMBER_RQ30D = "RQ30D";
        public const string BASE_CONDITION_MEMBER_RQ30L = "RQ30L";
        public const string BASE_CONDITION_MEMBER_RQ30G = "RQ30G";
        public const string BASE_CONDITION_MEMBER_SQMOBILE = "SQ-Mobile";
        public const string BASE_CONDITION_MEMBER_RQ30ADMS = "RQ30-ADMS";
        public const string BASE_CONDITION_MEMBER_RG30 = "RG30";
        public const string BASE_CONDITION_MEMBER_RP30 = "RP30";
        public const string BASE_CONDITION_MEMBER_SQR = "SQ-R";
        public const string BASE_CONDITION_MEMBER_SQRCL = "SQ-Rcl";
        public const string BASE_CONDITION_MEMBER_SQU = "SQ-U";
        public const string BASE_CONDITION_MEMBER_SV = "SV";
        public const string BASE_CONDITION_MEMBER_SQATEX = "SQ-ATEX";
        public const string BASE_CONDITION_MEMBER_SVATEX = "SV-ATEX";
        public const string BASE_CONDITION_MEMBER_MRL6 = "MRL-6";
        public const string BASE_CONDITION_MEMBER_MRL7 = "MRL-7";
        public const string BASE_CONDITION_MEMBER_MRL7B = "MRL-7B";
        public const string BASE_CONDITION_MEMBER_MRL7E = "MRL-7E";
        public const string BASE_CONDITION_MEMBER_MRL8 = "MRL-8";
        public const string BASE_CONDITION_MEMBER_MRLIEA = "MRL-IEa";
        public const string BASE_CONDITION_MEMBER_MRLIE = "MRL-IE";
        public const string BASE_CONDITION_MEMBER_MRL61A = "MRL-61a";
        public const string BASE_CONDITION_MEMBER_MRL61 = "MRL-61";

        /// <summary>
        /// Notification kinds a condition can carry.
        /// </summary>
        public const string BASE_CONDITION_NOTIFICTATION_NOTE = "Note";
        public const string BASE_CONDITION_NOTIFICTATION_WARNING = "Warning";
        public const string BASE_CONDITION_NOTIFICTATION_TIP = "Tip";
        public const string BASE_CONDITION_NOTIFICTATION_EXAMPLE = "Example";

        /// <summary>
        /// Variable names as they appear in the source content.
        /// </summary>
        public const string BASE_VARIABLE_PRODUCT_NAME = "Product.Name";
        public const string BASE_VARIABLE_SOFTWARE_NAME = "Software.SoftwareName";

        /// <summary>
        /// Marker character that surrounds a variable name in a placeholder.
        /// </summary>
        public const string BASE_PLACEHOLDER_ID = "%";
        public const string BASE_PLACEHOLDER_PRODUCT_NAME = "%Product.Name%";
        /// <summary>
        /// The software placeholder uses "Software.Name" while the variable name is
        /// "Software.SoftwareName", so this placeholder is not just the variable wrapped in
        /// markers.
        /// </summary>
        public const string BASE_PLACEHOLDER_SOFTWARE_NAME = "%Software.Name%";

        /// <summary>
        /// Wraps a value in double quotes, for example abc becomes "abc".
        /// </summary>
        public const string BASE_FORMAT_REFERENCE = "\"{0}\"";
        #endregion
    }
}

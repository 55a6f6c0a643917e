/*
 * Holds the element and attribute names for the XML parameter and schema files; XmlParamSave takes
 * its node names from these constants, apart from the literal Station and MelvatoID. Several names
 * serve more than one role, as both element and attribute or at more than one nesting level, so
 * changing one value changes every place where it is written.
 */
namespace Commander.Core.Schema.Helper.Xml
{
    /// <summary>
    /// XML-Schema constant definition
    /// </summary>
    public class XmlSchemaConstants
    {
        // Schema data
        public const string XML_UITSCHEMA_ROOT_SCHEMA = "LANLEDORSchema";
        /// <summary>
        /// The LANLEDOR roots are an alternate set of root names; the save code shown writes only
        /// the Melvato roots.
        /// </summary>
        public const string XML_UITSCHEMA_ROOT_DATA = "LANLEDORParam";

        /// <summary>
        /// Wraps the schema definition written by XmlSchemaSave, which comes after the Device and
        /// Menu data in each parameter block.
        /// </summary>
        public const string XML_SOMMERSCHEMA_ROOT_SCHEMA = "MelvatoSchema";
        /// <summary>
        /// MelvatoParam is the root of a single-device file, and it is also reused as the
        /// per-device element inside a device list, so both layouts share one reader path.
        /// </summary>
        public const string XML_SOMMERSCHEMA_ROOT_DATA = "MelvatoParam";
        /// <summary>
        /// Root of the device-list files, and also the wrapper for a device's sub-device list
        /// inside its MelvatoDevice element.
        /// </summary>
        public const string XML_SOMMERSCHEMA_ROOT_DEVICES = "MelvatoDevices";

        /// <summary>
        /// Names both the header block and the element inside it that holds the assembly name and
        /// version.
        /// </summary>
        public const string XML_SOMMERSCHEMA_INFO = "Info";
        public const string XML_SOMMERSCHEMA_TIME = "Time";

        /// <summary>
        /// Used for the device data block, for the device-name element inside that block, and as an
        /// attribute of MelvatoDevice.
        /// </summary>
        public const string XML_SOMMERSCHEMA_DEVICE = "Device";
        public const string XML_SOMMERSCHEMA_MENU = "Menu";
        public const string XML_SOMMERSCHEMA_ITEMS = "Items";
        public const string XML_SOMMERSCHEMA_ITEM = "Item";
        /// <summary>
        /// Used as an attribute on items, menus, Config and MelvatoDevice, and as an element inside
        /// the Device block that holds the device type.
        /// </summary>
        public const string XML_SOMMERSCHEMA_ID = "ID";
        public const string XML_SOMMERSCHEMA_TYPE = "Type";
        public const string XML_SOMMERSCHEMA_ATTRIBUTE = "Attribute";
        public const string XML_SOMMERSCHEMA_ADDRESS = "Address";
        public const string XML_SOMMERSCHEMA_VERSION = "Version";
        public const string XML_SOMMERSCHEMA_SETUP = "Setup";
        public const string XML_SOMMERSCHEMA_SYSTEM = "System";
        public const string XML_SOMMERSCHEMA_CONFIGURATION = "Config";
        public const string XML_SOMMERSCHEMA_LANGUAGE = "Language";
        public const string XML_SOMMERSCHEMA_DEVICECLASS = "Class";

        public const string XML_SOMMERSCHEMA_LIST = "List";
        public const string XML_SOMMERSCHEMA_COUNT = "Count";
        /// <summary>
        /// Holds the station number inside the Station block of a device-list file.
        /// </summary>
        public const string XML_SOMMERSCHEMA_NUMBER = "Number";

        public const string XML_SOMMERSCHEMA_PROPERTIES = "Prop";
        public const string XML_SOMMERSCHEMA_LABEL = "Label";
        public const string XML_SOMMERSCHEMA_UNIT = "Unit";
        public const string XML_SOMMERSCHEMA_MIN = "Min";
        public const string XML_SOMMERSCHEMA_MAX = "Max";
        public const string XML_SOMMERSCHEMA_DECIMALPLACE = "DP";
        public const string XML_SOMMERSCHEMA_LENGTH = "Length";
        /// <summary>
        /// Holds a single item value, wraps the columns of a table, and marks each cell inside a
        /// Column.
        /// </summary>
        public const string XML_SOMMERSCHEMA_VALUE = "Value";
        public const string XML_SOMMERSCHEMA_COLUMNS = "Columns";
        public const string XML_SOMMERSCHEMA_ROWS = "Rows";
        /// <summary>
        /// One element per table column, containing one Value per row.
        /// </summary>
        public const string XML_SOMMERSCHEMA_COLUMN = "Column";

        public const string XML_SOMMERSCHEMA_REFERENCE = "Reference";
        public const string XML_SOMMERSCHEMA_COMMAND = "Command";
        public const string XML_SOMMERSCHEMA_WAITTIME = "WaitTime";
        public const string XML_SOMMERSCHEMA_DESCRIPTION = "Description";

        public const string XML_SOMMERSCHEMA_ERRORLIST = "ErrorList";
        public const string XML_SOMMERSCHEMA_MULT = "Mult";

        public const string XML_SOMMERSCHEMA_SOFTWARE = "Software";
        /// <summary>
        /// Written only when HardwareVersionID is below 255.
        /// </summary>
        public const string XML_SOMMERSCHEMA_HARDWARE = "Hardware";
        public const string XML_SOMMERSCHEMA_SERIALNUMBER = "SerialNumber";
        /// <summary>
        /// Written only when OverlayNumber is below 255.
        /// </summary>
        public const string XML_SOMMERSCHEMA_OVERLAYNUMBER = "Overlay";

        public const string XML_SOMMERSCHEMA_REFERENCES = "References";
        public const string XML_SOMMERSCHEMA_BITPATTERN = "BitPattern";
        public const string XML_SOMMERSCHEMA_CONFIGURATIONS = "Configurations";
        public const string XML_SOMMERSCHEMA_EDITORMODE = "EditorMode";

        public const string XML_SOMMERSCHEMA_REFERENCEASSIGNMENT = "ReferenceAssignment";
        public const string XML_SOMMERSCHEMA_DEFAULT = "Default";
        public const string XML_SOMMERSCHEMA_START = "Start";
        public const string XML_SOMMERSCHEMA_TECHNICSROWS = "Technics";
        public const string XML_SOMMERSCHEMA_TECHNICSREFERENCE = "TechnicsReference";

        /// <summary>
        /// One element per saved device in a device list, carrying Address, ID and Device
        /// attributes.
        /// </summary>
        public const string XML_SOMMERSCHEMA_SOMMERDEVICE = "MelvatoDevice";

        public const string XML_SOMMERSCHEMA_DYNAMICROWS = "DynamicRows";
        public const string XML_SOMMERSCHEMA_DYNAMICROWSREFERENCE = "DynamicRowsReference";

    }
}

using Commander.Core.Base.Helpers.Device;

namespace Commander.Core.Schema.Helper.Schema.Constants
{
    /// <summary>
    /// Fixed values for schema files, editor modes and formats.
    /// </summary>
    public class SchemaConstants
    {

        public const string SCHEMA_VERSION_SCHEMA = "1.2.3";
        public const string SCHEMA_VERSION_PARAM = "1.2.3";

        public const string SCHEMA_DIR_SOMMERADMIN = "Melvato";
        public const string SCHEMA_FILE_ID_SOMMERADMIN = "_S";

        public const byte TYPE_INTEGERCOMBO_EDITORMODE_NONE = 0x02;
        public const byte TYPE_INTEGERCOMBO_EDITORMODE_COMBO = 0x03;
        public const byte TYPE_INTEGERCOMBO_EDITORMODE_INTEGER = 0x04;

        /// <summary>
        /// Column labels go in index order, so at most 26 columns can get a single-letter label.
        /// </summary>
        public const string SCHEMA_ARRAY_COLUMNLABELS = "abcdefghijklmnopqrstuvwxyz";

        /// <summary>
        /// MaxLength of SerialNumber. Used because there ara numbers/devices with 7 digits and 8 digits.
        /// </summary>
        public const int SERIALNUMBER_MAXLENGTH = 8;

        /// <summary>
        /// StringFormat of SerialNumber. Used for added leading "0" up to SERIALNUMBER_MAXLENGHT.
        /// </summary>
        public const string SERIALNUMBER_STRINGFORMAT = "D8";

        /// <summary>
        /// This value lies outside the valid time range, so it marks an empty time field instead of
        /// a real time.
        /// </summary>
        public const string TIME_EMPTY_VALUE = "24:00:01";

        /// <summary>
        /// Overlay modes as SchemaHelper.OverlayMode gives them.
        /// </summary>
        public enum OverlayMode
        {
            None = 0,
            /// <summary>
            /// Radar device on overlay 1: its sub devices are hidden.
            /// </summary>
            Radar = 1,
            /// <summary>
            /// Overlays 2 and 3 carry a discharge table.
            /// </summary>
            PiezoSensor = 2,
            DoublePiezoSensor = 3,
        }

        /// <summary>
        /// Device type IDs the schemas look for by name.
        /// </summary>
        public enum KnownDeviceTypeID
        {
            RBG0042_Radar = DeviceConstants.DEV_BYTE_RXEX,
        }
    }
}

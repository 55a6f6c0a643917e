using Commander.Core.Schema.Helper.Schema.Constants;

namespace Commander.Core.Schema.Models.Items
{
    /// <summary>
    /// Item type codes under the names the XML schema writer uses. The codes are those of
    /// ItemTypeConstants, so an item keeps the type it was read with from the device.
    /// </summary>
    public static class SchemaItemConstants
    {
        public const byte ID_INTEGER = ItemTypeConstants.INTEGER;
        public const byte ID_INTEGER_PERCENT = ItemTypeConstants.BYTE;
        public const byte ID_INTEGER_MULT = ItemTypeConstants.BYTE_SIGNED;

        public const byte ID_FLOAT = ItemTypeConstants.FLOAT;
        public const byte ID_FLOAT_ONE = ItemTypeConstants.FLOAT_SELECT;
        public const byte ID_FLOAT_MULT = ItemTypeConstants.FLOAT_EMPTY;

        public const byte ID_COMBO = ItemTypeConstants.COMBO_2;
        public const byte ID_COMBO_STOP = ItemTypeConstants.COMBO_4;
        public const byte ID_COMBO_VERT = ItemTypeConstants.COMBO_8;
        public const byte ID_COMBO_MULT = ItemTypeConstants.COMBO_8_MULT;
        /// <summary>
        /// The two reference combos take their entries from another item.
        /// </summary>
        public const byte ID_COMBO_LANGREF = ItemTypeConstants.COMBO_REF_8;
        public const byte ID_COMBO_BITMASK = ItemTypeConstants.COMBO_X;
        public const byte ID_COMBO_BITREF = ItemTypeConstants.COMBO_REF_X;
        public const byte ID_COMBO_INTEGER = ItemTypeConstants.INTEGER_COMBO;

        public const byte ID_MENU = ItemTypeConstants.MENU;
        public const byte ID_TABLE = ItemTypeConstants.TABLE;
        public const byte ID_TABLE_HORIZONTAL = ItemTypeConstants.ADVANCED_TABLE;
        public const byte ID_TABLE_ACTIVE = ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE;
        /// <summary>
        /// The table whose shown rows follow a referenced item (DynamicRowsReference).
        /// </summary>
        public const byte ID_TABLE_DYNAMIC = ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE_STATIC;

        public const byte ID_COMMAND = ItemTypeConstants.COMMAND;
        public const byte ID_TEXT = ItemTypeConstants.TEXT;
        public const byte ID_TEXT_ASCII = ItemTypeConstants.TEXT_HEX;
        public const byte ID_TIME = ItemTypeConstants.TIME;
        public const byte ID_TIME_SHORT = ItemTypeConstants.TIME_EMPTY;
        public const byte ID_DATE = ItemTypeConstants.DATE;
        public const byte ID_CHECKBOX = ItemTypeConstants.CHECKBOXGROUP;
    }
}

/*
 * Aliases item type codes for the schema helper; as const fields, their values are copied into
 * each caller at compile time, so a changed ItemTypeConstants code reaches callers only when they
 * are rebuilt.
 */
namespace Commander.Core.Schema.Helper.Schema.Constants
{
    /// <summary>
    /// Item type codes under the names the schema helper uses. The codes are those of
    /// ItemTypeConstants; the reference combos 0x12 to 0x14 have no name here.
    /// </summary>
    public static class SchemaItemType
    {
        public const byte ITEMINTEGER = ItemTypeConstants.INTEGER;
        public const byte ITEMFLOAT = ItemTypeConstants.FLOAT;
        public const byte ITEMFLOATINTERPOLATED = ItemTypeConstants.FLOAT_SELECT;
        public const byte ITEMBYTE = ItemTypeConstants.BYTE;
        /// <summary>
        /// The four named combos are COMBO_2, COMBO_4, COMBO_8 and COMBO_8_MULT; COMBO_X has no
        /// name here either.
        /// </summary>
        public const byte ITEMCOMBO = ItemTypeConstants.COMBO_2;
        public const byte ITEMECOMBO = ItemTypeConstants.COMBO_4;
        public const byte ITEMADVANCEDCOMBO = ItemTypeConstants.COMBO_8;
        public const byte ITEMSINGLECHOICECHECKBOXGROUP = ItemTypeConstants.COMBO_8_MULT;
        public const byte ITEMMENU = ItemTypeConstants.MENU;
        public const byte ITEMTABLE = ItemTypeConstants.TABLE;
        public const byte ITEMADVANCEDTABLE = ItemTypeConstants.ADVANCED_TABLE;
        public const byte ITEMMEASTABLE = ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE;
        /// <summary>
        /// This code is the one SchemaItemConstants calls ID_TABLE_DYNAMIC.
        /// </summary>
        public const byte ITEMMEASTABLESTATIC = ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE_STATIC;
        public const byte ITEMCOMMAND = ItemTypeConstants.COMMAND;
        public const byte ITEMTEXT = ItemTypeConstants.TEXT;
        public const byte ITEMINTEGERCOMBO = ItemTypeConstants.INTEGER_COMBO;
        public const byte ITEMTIME = ItemTypeConstants.TIME;
        public const byte ITEMDATE = ItemTypeConstants.DATE;
        public const byte ITEMMULTIPLECHOICECHECKBOXGROUP = ItemTypeConstants.CHECKBOXGROUP;
        public const byte ITEMFLOATEMPTY = ItemTypeConstants.FLOAT_EMPTY;
        /// <summary>
        /// This code is the one SchemaItemHelper calls SchemaItemTimeDynamicMax, a time that may
        /// hold the empty value "24:00:01".
        /// </summary>
        public const byte ITEMTIMEGROUP = ItemTypeConstants.TIME_EMPTY;
        public const byte ITEMBYTESIGNED = ItemTypeConstants.BYTE_SIGNED;
        /// <summary>
        /// ProtocolItemTypes calls this same code PASSWORD.
        /// </summary>
        public const byte ITEMHEXTEXT = ItemTypeConstants.TEXT_HEX;
    }
}

using Commander.Core.Schema.Helper.Schema.Constants;

namespace Commander.Core.Schema.Models.Items
{
    /// <summary>
    /// Item type codes as the text protocol sends them in the parameter list ("/" block, second
    /// field of an entry). They are the codes of ItemTypeConstants under the names the protocol
    /// parser uses: three integer, three float, seven combo, four table and two text and time codes.
    /// </summary>
    public static class ProtocolItemTypes
    {
        public const byte INTEGER = ItemTypeConstants.INTEGER;
        public const byte FLOAT = ItemTypeConstants.FLOAT;
        public const byte FLOAT_REF = ItemTypeConstants.FLOAT_SELECT;
        public const byte INTEGER_REF = ItemTypeConstants.BYTE;
        public const byte COMBO_SHORT = ItemTypeConstants.COMBO_2;
        public const byte COMBO_LONG = ItemTypeConstants.COMBO_4;
        public const byte COMBO_FLOAT = ItemTypeConstants.COMBO_8;
        public const byte COMBO_FLOAT_EXT = ItemTypeConstants.COMBO_8_MULT;
        /// <summary>
        /// The first entry of the list must have this type.
        /// </summary>
        public const byte MAIN_MENU = ItemTypeConstants.MENU;
        public const byte TABLE_INFO_1 = ItemTypeConstants.TABLE;
        public const byte TABLE_INFO_2 = ItemTypeConstants.ADVANCED_TABLE;
        public const byte TABLE_INFO_3 = ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE;
        public const byte TABLE_INFO_4 = ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE_STATIC;
        public const byte COMMAND = ItemTypeConstants.COMMAND;
        public const byte TEXT = ItemTypeConstants.TEXT;
        public const byte IDENT_MOD = ItemTypeConstants.COMBO_REF_8;
        public const byte IDENT_CHK = ItemTypeConstants.COMBO_X;
        public const byte IDENT_REM = ItemTypeConstants.COMBO_REF_X;
        public const byte COMBO_INTEGER = ItemTypeConstants.INTEGER_COMBO;
        public const byte TIME = ItemTypeConstants.TIME;
        public const byte DATE = ItemTypeConstants.DATE;
        public const byte CHECKGROUP = ItemTypeConstants.CHECKBOXGROUP;
        public const byte FLOAT_EXT = ItemTypeConstants.FLOAT_EMPTY;
        public const byte TIME_DIFF = ItemTypeConstants.TIME_EMPTY;
        public const byte MEM_CONF = ItemTypeConstants.BYTE_SIGNED;
        public const byte PASSWORD = ItemTypeConstants.TEXT_HEX;
    }
}

using Commander.Core.Schema.Helper.Schema.Constants;

namespace Commander.Core.Schema.Models.Items
{
    /// <summary>
    /// Item type codes as seen by the command list and the parameter upgrade. Menu and Command are
    /// the protocol codes. The VALUE names are the value-holding codes (combos, numbers, texts,
    /// times, dates, check groups); the three names left over when every value code had a name take
    /// the unused codes 0x0D to 0x0F.
    /// </summary>
    public static class ItemType
    {
        public const byte Menu = ItemTypeConstants.MENU;
        public const byte Command = ItemTypeConstants.COMMAND;

        public const byte VALUECHOICE = ItemTypeConstants.COMBO_2;
        public const byte VALUECHOICEAUTOUPDATE = ItemTypeConstants.COMBO_4;
        public const byte VALUECHOICEMULTIINTLIST = ItemTypeConstants.COMBO_8;
        public const byte VALUECHOICEMULTIINTSTRINGLIST = ItemTypeConstants.COMBO_8_MULT;
        public const byte VALUECHOICEMULTISTRINGLIST = ItemTypeConstants.COMBO_REF_8;
        public const byte VALUECHOICEONLINECHANGE = ItemTypeConstants.COMBO_X;
        public const byte VALUECHOICEWITHONLINEINFORMATION = ItemTypeConstants.COMBO_REF_X;

        public const byte VALUEINTEGER = ItemTypeConstants.INTEGER;
        public const byte VALUEINT8 = ItemTypeConstants.BYTE;
        public const byte VALUEINT8_SIGNED = ItemTypeConstants.BYTE_SIGNED;
        public const byte VALUEINT16 = ItemTypeConstants.FLOAT;
        public const byte VALUEINT32 = ItemTypeConstants.FLOAT_SELECT;
        public const byte VALUEINT64 = ItemTypeConstants.FLOAT_EMPTY;
        public const byte VALUEINTEGERARRAY = ItemTypeConstants.INTEGER_COMBO;
        public const byte VALUEINT8_IFN = ItemTypeConstants.CHECKBOXGROUP;
        public const byte VALUEINT8_INVERTED = 0x0D;

        public const byte VALUESTRING = ItemTypeConstants.TEXT;
        public const byte VALUESTRINGARRAY = ItemTypeConstants.TEXT_HEX;
        public const byte VALUESTRINGWITHUNITS = ItemTypeConstants.TIME;
        public const byte VALUESTRINGARRAYWITHUNITS = ItemTypeConstants.TIME_EMPTY;
        public const byte VALUEPASSWORD = ItemTypeConstants.DATE;
        public const byte VALUEPASSWORDALPHA = 0x0E;
        public const byte VALUEPASSWORDNUMONLY = 0x0F;
    }
}

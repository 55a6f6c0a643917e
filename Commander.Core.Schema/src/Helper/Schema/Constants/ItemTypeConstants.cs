/*
 * Byte codes for schema item types, compared against ItemType values, as EventHelper does in its
 * switches. Values run 0x00–0x0C, 0x10–0x17 and 0x19–0x1D, with 0x0D–0x0F and 0x18 unused here.
 * Being const bytes, they work directly as case labels.
 */
namespace Commander.Core.Schema.Helper.Schema.Constants
{
    public class ItemTypeConstants
    {
        public const byte INTEGER = 0x00;
        public const byte FLOAT = 0x01;
        public const byte FLOAT_SELECT = 0x02;
        public const byte BYTE = 0x03;
        public const byte COMBO_2 = 0x04;

        public const byte COMBO_4 = 0x05;
        public const byte COMBO_8 = 0x06;
        public const byte COMBO_8_MULT = 0x07;
        public const byte MENU = 0x08;
        public const byte TABLE = 0x09;
        public const byte ADVANCED_TABLE = 0x0A;
        public const byte ADVANCED_MEASUREMENT_TABLE = 0x0B;
        public const byte ADVANCED_MEASUREMENT_TABLE_STATIC = 0x0C;
        public const byte COMMAND = 0x10;
        public const byte TEXT = 0x11;
        public const byte COMBO_REF_8 = 0x12;
        public const byte COMBO_X = 0x13;

        public const byte COMBO_REF_X = 0x14;
        public const byte INTEGER_COMBO = 0x15;
        public const byte TIME = 0x16;
        public const byte DATE = 0x17;
        public const byte CHECKBOXGROUP = 0x19;
        public const byte FLOAT_EMPTY = 0x1A;
        public const byte TIME_EMPTY = 0x1B;
        public const byte BYTE_SIGNED = 0x1C;
        public const byte TEXT_HEX = 0x1D;

        /// <summary>
        /// 0xFF lies outside every range above, so it cannot collide with a type code.
        /// </summary>
        public const byte NOT_SET = 0xFF;
    }
}

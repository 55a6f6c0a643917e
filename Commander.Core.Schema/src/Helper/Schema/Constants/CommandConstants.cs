/*
 * Byte command codes, grouped loosely by value. The eighteen values are all distinct, so each can
 * serve as a switch case label, but they are sparse, not a contiguous range.
 */
namespace Commander.Core.Schema.Helper.Schema.Constants
{
    public class CommandConstants
    {
        public const byte DEVICE_STATUS = 0x01;

        public const byte VIEW_SETUP = 0x02;
        public const byte CMD_STARTPOLLING = 0x03;
        public const byte DEFINE_FACTORY_DEFAULT = 0x05;
        public const byte SET_FACTORY_DEFAULT = 0x07;
        public const byte SET_MODBUS_DEFAULT = 0x09;

        public const byte VIEW_SPECTRUMMODE = 0x20;
        public const byte CLEAR_WV_RELATION = 0x29;


        public const byte CAMERA_IMAGES = 0x2F;

        public const byte CONTINUOUS_MEASUREMENT_MODE = 0xC0;
        public const byte RESET = 0xC1;
        public const byte RESET_FOR_BOOTLOADER = 0xC2;

        public const byte SIMULATE_CURRENT_OUTPUT = 0xD2;

        /// <summary>
        /// The external-protocol group spans 0x30 to 0x34, with SHOWDATA at 0x30 listed after the
        /// four test codes.
        /// </summary>
        public const byte EXTERNALPROTOCOL_TEST_1 = 0x31;
        public const byte EXTERNALPROTOCOL_TEST_2 = 0x32;
        public const byte EXTERNALPROTOCOL_TEST_3 = 0x33;
        public const byte EXTERNALPROTOCOL_TEST_4 = 0x34;
        public const byte EXTERNALPROTOCOL_SHOWDATA = 0x30;
    }
}

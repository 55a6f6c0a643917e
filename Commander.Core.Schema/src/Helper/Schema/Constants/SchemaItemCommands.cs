namespace Commander.Core.Schema.Helper.Schema.Constants
{
    /// <summary>
    /// Command codes of command items. They lie below the test-mode block (0xD0 to 0xFE), which
    /// the command visibility handles as a range.
    /// </summary>
    public static class SchemaItemCommands
    {
        public const byte MRL_SET_DEFAULT = 0x01;
        public const byte MRL_NEW_DEFAULT = 0x02;
        public const byte MRL_OVERLAY_DEFAULT = 0x03;
        public const byte MRL_CONFIG_ALL_DEFAULT = 0x04;
        public const byte MRL_EXTERNAL_PROTOCOL_FUNCTION = 0x05;

        public const byte MRL_TARIF_RESET = 0x10;
        public const byte MRL_TARIF_100 = 0x11;
        public const byte MRL_TARIF_80 = 0x12;
        public const byte MRL_TARIF_50 = 0x13;
        public const byte MRL_TARIF_DYNNODE = 0x14;

        public const byte MRL_PROV_CALIBRATE_P_START = 0x20;
        public const byte MRL_PROV_CALIBRATE_W_START = 0x21;
        public const byte MRL_SIM_PIN_CHG = 0x30;

        public const byte MRL_TEST_WATER_MODE = 0x40;
        public const byte MRL_WINDOWS_ARM_MODE = 0x41;
    }
}

using Commander.Core.Base.Helpers.Device;

namespace Commander.Core.Schema.Helper
{
    /// <summary>
    /// Device type IDs (DeviceTypeID of a schema). The MRL and radar families are the family codes
    /// of DeviceConstants. The others have no code in the program; they take free IDs above the
    /// known families, and ALL (0) keys settings shared by every device type.
    /// </summary>
    public static class DeviceTypes
    {
        public const byte ALL = 0x00;

        public const byte MRL_7 = DeviceConstants.DEV_BYTE_MRL7;
        public const byte MRL_IE = DeviceConstants.DEV_BYTE_MAE;
        public const byte MRL_8 = DeviceConstants.DEV_BYTE_MRL8;

        // Radar devices
        public const byte RK420 = DeviceConstants.DEV_BYTE_RX30;
        public const byte RK421 = DeviceConstants.DEV_BYTE_RXFW4;
        public const byte Pluto_adjust_sw_class = DeviceConstants.DEV_BYTE_RXEX;

        // Spectrum devices
        public const byte ARC60 = 0x70;
        public const byte STH60 = 0x71;
        public const byte DH30 = 0x72;

        // Parameter info files
        public const byte Systemset = 0x73;
        public const byte Development = 0x74;
        public const byte MiniStationalog = 0x75;
        public const byte MrslClient = 0x76;
        public const byte MrslServer = 0x77;
        public const byte Materialog = 0x78;
    }
}

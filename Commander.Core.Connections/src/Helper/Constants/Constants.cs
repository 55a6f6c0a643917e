/*
 * Shared constants for connections: the Bluetooth kinds that the converters and helpers switch on,
 * and the standard serial baud rates from 1200 to 115200.
 */
namespace Commander.Core.Connections.Helper.Constants
{
    public enum BluetoothTypes
    {
        Bluetooth = 0,
        BluetoothLE = 1,
        /// <summary>
        /// The converter and the device-type helper have no case for this value and never produce
        /// it.
        /// </summary>
        POWERSPP = 2
    }

    public static class ConnectionBaudRates
    {
        public const int BAUD_1200   = 1200;
        public const int BAUD_2400   = 2400;
        public const int BAUD_4800   = 4800;
        public const int BAUD_9600   = 9600;
        public const int BAUD_19200  = 19200;
        public const int BAUD_38400  = 38400;
        public const int BAUD_57600  = 57600;
        public const int BAUD_115200 = 115200;
    }
}

/*
 * Named error codes kept as negative signed 32-bit values, so they compare directly with an int
 * HResult such as BluetoothException.ErrorCode.
 */
namespace Melvato.Core.Connection.Helper.Constants
{
    public class ConnectionErrors
    {
        public static readonly int E_BLUETOOTH_ATT_WRITE_NOT_PERMITTED = -2140864509;
    
        public static readonly int E_BLUETOOTH_ATT_INVALID_PDU = -2140864508;

        public static readonly int E_ACCESSDENIED = -2147024891;

        public static readonly int E_DEVICE_NOT_AVAILABLE = -2147020577;

        public static readonly int E_ABORT = -2147467260;
    
        public static readonly int E_BLUETOOTH_CLOSED = -2147483629;
    
        public static readonly int E_NETWORK_ERROR = -2147483634;
    }
}

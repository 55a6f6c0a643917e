/*
 * Holds Bluetooth service and characteristic UUID strings plus a scan timeout value. Each const is
 * copied into every assembly that reads it at compile time, so changing a value means rebuilding
 * those assemblies.
 */
namespace Melvato.Core.Connection.Helper.Constants
{
    public class ConnectionParameters
    {
        public const string SPP_UUID = "00001101-0000-1000-8000-00805f9b34fb";
        /// <summary>
        /// SPP_UUID, RFCOMM_UUID and DUN_UUID hold the same string, so code cannot tell them apart
        /// by value.
        /// </summary>
        public const string RFCOMM_UUID = "00001101-0000-1000-8000-00805f9b34fb";
        public const string DUN_UUID = "00001101-0000-1000-8000-00805f9b34fb";  //dial-up networking (into modems/mobiles),  RFCOMM
        public const string TIO_UUID = "0000FEFB-0000-1000-8000-00805F9B34FB";
        public const string TIO_UUID_TX_CREDIT = "00000004-0000-1000-8000-008025000000";
        public const string TIO_UUID_RX_CREDIT = "00000003-0000-1000-8000-008025000000";
        public const string TIO_UUID_TX_DATA = "00000002-0000-1000-8000-008025000000";
        public const string TIO_UUID_RX_DATA = "00000001-0000-1000-8000-008025000000";

        public const double BLUETOOTH_SCAN_TIMEOUT = 120.0;
    }
}

using System;

namespace Melvato.Core.Connection.Helper.Constants
{
    public class MelvatoDeviceIdentifiers
    {
        /// <summary>
        /// Service names are matched as strings, so they must match exactly what devices report.
        /// </summary>
        public static readonly string MELVATO_SERIAL_SERVICE = "SPP";
        public static readonly string MELVATO_BT_DEVICES_SERVICE = "156";
        public static readonly uint MELVATO_BT_DEVICE_OLD_CLASSOFDEVICE = 1278016u;
        /// <summary>
        /// The decimal value 132368 equals 0x20510.
        /// </summary>
        public static readonly Int32  MELVATO_CLASS_OF_DEVICE = 132368; //Silabs Device ID (= 0x20510)
        public static readonly string ROVING_NETWORK_SERVICE_NAME = "RNI-SPP";
        public static readonly string MELVATO_TQ_SERVICE_NAME = "Melvato-Tracer";

        /// <summary>
        /// "TQ-Amp" appears in both the classic and the low energy lists, so a name match alone
        /// does not decide the Bluetooth type.
        /// </summary>
        public static readonly string[] MELVATO_BT_DEVICES_NAMES = { MELVATO_TQ_SERVICE_NAME, "TQ-Amp" };
        /// <summary>
        /// Per the note below, names starting with "BLE" count as low energy devices, so these
        /// entries are presumably matched as prefixes.
        /// </summary>
        public static readonly string[] MELVATO_BTLE_DEVICES_NAMES = { "BLE", "MELVATO_BT5", "TQ-Amp" };    //deviceNames starting with "BLE" are Bluetooth 4/LE devices.

        /// <summary>
        /// Three service GUIDs; the SPP one here is the same value as SPP_UUID in
        /// ConnectionParameters.
        /// </summary>
        public static readonly Guid BLUETOOTH_SERVICE_RFCOMM = new Guid("00000003-0000-1000-8000-00805f9b34fb");   //this GUID is used by RNBT Bluetooth Stick
        public static readonly Guid BLUETOOTH_SERVICE_SPP = new Guid("00001101-0000-1000-8000-00805f9b34fb");    //this GUID is used by USB-Stick and Tracer
        public static readonly Guid BLUETOOTH_SERVICE_TIO= new Guid("0000fefb-0000-1000-8000-00805f9b34fb");     //this GUID is used by BLE-sticks/BLE-devices
    }
}

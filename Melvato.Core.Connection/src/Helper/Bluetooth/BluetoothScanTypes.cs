namespace Melvato.Core.Connection.Helper.Bluetooth
{
    /// <summary>
    /// Bluetooth scan defintions as an enumeration.
    /// </summary>
    public enum BluetoothScanTypes { BLE_Classic = 0, BLE, Classic, Selection };
}

namespace Melvato.Core.Connection {
    /// <summary>
    /// Port types as an enumeration.
    /// </summary>
    public enum Port_Type { undefined, Serial, USB, Bluetooth, NPort, com0com };

    /// <summary>
    /// Data sources as an enumeration.
    /// </summary>
    public enum DataSource { serial, bluetooth, bluetoothle, ip_call, socket, modem};

    /// <summary>
    /// Bluetooth devics types.
    /// </summary>
    public enum BluetoothType { undefined, classic, le}
}

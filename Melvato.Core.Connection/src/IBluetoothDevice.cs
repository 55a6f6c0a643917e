/*
 * Describes a Bluetooth device address that is set from a string and read back as text.
 */
namespace Melvato.Core.Connection
{
    /// <summary>
    /// Bluetooth device interface.
    /// </summary>
    public interface IBluetoothDevice
    {
        string ToString();

        string AddressString { get; }

        bool SetAddress(string address);

        IBluetoothDevice GetAddress();
    }
}

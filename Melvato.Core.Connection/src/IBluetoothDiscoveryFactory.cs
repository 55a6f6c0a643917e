namespace Melvato.Core.Connection {
    /// <summary>
    /// IDeviceDiscovery Factory.
    /// </summary>
    public interface IBluetoothDiscoveryFactory {
        /// <summary>
        /// Returns a new discovery instance, which the caller disposes.
        /// </summary>
        IDeviceDiscovery Create();
    }
}

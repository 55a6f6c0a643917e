namespace Melvato.Core.Connection {
    /// <summary>
    /// ICoreBluetoothAdapter Factory
    /// </summary>
    public interface ICoreBluetoothAdapterFactory {
        /// <summary>
        /// Each call creates an adapter, which the caller disposes.
        /// </summary>
        ICoreBluetoothAdapter Create();
    }
}

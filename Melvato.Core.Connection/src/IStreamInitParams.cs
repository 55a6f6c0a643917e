namespace Melvato.Core.Connection {
    /// <summary>
    /// Stream initialization parameters: the settings an IStreamFactory needs to create a stream
    /// for a data source (SerialParams, SocketParams, BluetoothParams).
    /// </summary>
    public interface IStreamInitParams {
    }
}

namespace Melvato.Core.Connection {
    /// <summary>
    /// Stream factory.
    /// </summary>
	public interface IStreamFactory
	{
		/// <summary>
		/// The type of the parameter object must match the data source, for example BluetoothParams
		/// for a Bluetooth source.
		/// </summary>
		IStreamWrapper Create(DataSource type, IStreamInitParams parameter);
	}
}

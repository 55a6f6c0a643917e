using Melvato.Core.Connection;

namespace Melvato.Platform.Droid.Connection
{
	public class BluetoothDiscoveryFactory : IBluetoothDiscoveryFactory
	{
		/// <summary>
		/// Each call returns a new discovery, which the caller disposes.
		/// </summary>
		public IDeviceDiscovery Create()
		{
			return new BluetoothDiscoveryDroid();
		}
	}
}

/*
 * Supplies the core Bluetooth adapter by constructing a new BluetoothAdapterDroid on each Create
 * call.
 */
using Melvato.Core.Connection;

namespace Melvato.Platform.Droid.Connection
{
	public class CoreBluetoothAdapterWindowsFactory : ICoreBluetoothAdapterFactory
	{
		public CoreBluetoothAdapterWindowsFactory()
		{
		}

		public ICoreBluetoothAdapter Create()
		{
			return new BluetoothAdapterDroid();
		}
	}
}

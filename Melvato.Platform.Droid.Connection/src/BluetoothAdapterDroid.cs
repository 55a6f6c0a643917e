using Android.App;
using Android.Bluetooth;
using Android.Content;

using Plugin.BLE;

using Melvato.Core.Connection;

namespace Melvato.Platform.Droid.Connection
{
	/// <summary>
	/// The Bluetooth adapter of the device, as the system's Bluetooth service gives it.
	/// </summary>
	public class BluetoothAdapterDroid : ICoreBluetoothAdapter
	{
		private BluetoothAdapter m_adapter;

		public BluetoothAdapterDroid()
		{
			BluetoothManager manager = (BluetoothManager)Application.Context.GetSystemService(Context.BluetoothService);
			m_adapter = manager?.Adapter;
		}

		/// <summary>
		/// True when the device has an adapter and it is switched on.
		/// </summary>
		public bool Available()
		{
			return m_adapter != null && m_adapter.IsEnabled;
		}

		public bool IsLeSupported()
		{
			return m_adapter != null && CrossBluetoothLE.Current.IsAvailable;
		}

		public bool IsClassicSupported()
		{
			return m_adapter != null;
		}

		public void Dispose()
		{
			m_adapter = null;
		}
	}
}

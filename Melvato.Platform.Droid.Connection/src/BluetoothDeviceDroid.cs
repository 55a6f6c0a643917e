using System;

using Melvato.Core.Connection;

namespace Melvato.Platform.Droid.Connection
{
	/// <summary>
	/// A device found by the Android Bluetooth helpers (classic or LE).
	/// </summary>
	public class BluetoothDeviceDroid : BaseDiscoveredDevice
	{
		public BluetoothDeviceDroid(string name, IBluetoothDevice address, Guid serviceUuid, bool connected, bool inRange, int rssi, BluetoothType type)
			: base(name, address, serviceUuid, connected, inRange, rssi, type)
		{
		}
	}
}

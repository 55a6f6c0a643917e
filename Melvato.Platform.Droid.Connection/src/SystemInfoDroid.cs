using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Bluetooth;
using Android.Content;

using Melvato.Core.Connection;

namespace Melvato.Platform.Droid.Connection
{
	/// <summary>
	/// The serial ports of the device: on Android a serial port is the serial port profile link
	/// to a device paired with the Bluetooth adapter, which BluetoothHandlerConnection opens. Port
	/// n (from 1) is the n-th paired device in the order of their addresses.
	/// </summary>
	public class SystemInfoDroid : BaseSystemInfo
	{
		/// <summary>
		/// None without an adapter or while it is switched off.
		/// </summary>
		public override PortObject[] GetPortNamesExt()
		{
			List<PortObject> ports = new List<PortObject>();
			BluetoothManager manager = (BluetoothManager)Application.Context.GetSystemService(Context.BluetoothService);
			BluetoothAdapter adapter = manager?.Adapter;
			if (adapter == null || !adapter.IsEnabled)
			{
				return ports.ToArray();
			}
			int count = SerialPortDevices(adapter).Count;
			for (int port = 1; port <= count; port++)
			{
				ports.Add(new PortObject
				{
					PortNumber = port,
					PortType = Port_Type.Bluetooth
				});
			}
			return ports.ToArray();
		}

		/// <summary>
		/// The devices behind the serial ports: the adapter's paired devices by address, port n at
		/// index n - 1.
		/// </summary>
		public static List<BluetoothDevice> SerialPortDevices(BluetoothAdapter adapter)
		{
			return adapter.BondedDevices.OrderBy(d => d.Address, StringComparer.Ordinal).ToList();
		}
	}
}

using Android.App;
using Android.Bluetooth;
using Android.Content;

using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;

using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Bluetooth;
using Melvato.Core.Connection.Helper.Constants;
using Melvato.Core.Connection.Helper.Exceptions;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Melvato.Platform.Droid.Connection
{
	/// <summary>
	/// Finds the Melvato devices around the Bluetooth adapter of the device: classic devices among
	/// those paired with the adapter, LE devices by a scan of the LE adapter.
	/// </summary>
	public class BluetoothDiscoveryDroid : BaseDiscovery
	{
		private BluetoothAdapter m_adapter;

		public BluetoothDiscoveryDroid()
		{
			BluetoothManager manager = (BluetoothManager)Application.Context.GetSystemService(Context.BluetoothService);
			m_adapter = manager?.Adapter;
		}

		/// <summary>
		/// True when the device has an adapter and it is switched on.
		/// </summary>
		public override bool IsBluetoothAvailable()
		{
			return m_adapter != null && m_adapter.IsEnabled;
		}

		/// <summary>
		/// Classic and LE as the scan type asks (both for BLE_Classic and Selection); LE only where
		/// the device supports it. Throws BluetoothNotFoundException without adapter and
		/// BluetoothNotEnabledException when it is switched off.
		/// </summary>
		public override async Task<IEnumerable<IDiscoveredDevice>> DiscoveryAsync(CancellationToken token, BluetoothScanTypes scanType)
		{
			if (m_adapter == null)
			{
				throw new BluetoothNotFoundException(ConnectionErrors.E_DEVICE_NOT_AVAILABLE);
			}
			if (!m_adapter.IsEnabled)
			{
				throw new BluetoothNotEnabledException(ConnectionErrors.E_DEVICE_NOT_AVAILABLE);
			}
			List<IDiscoveredDevice> devices = new List<IDiscoveredDevice>();
			if (scanType != BluetoothScanTypes.BLE)
			{
				// The BTClass helpers work on the radio published in btRadio.
				BTClass.btRadio = m_adapter;
				foreach (BluetoothDevice device in m_adapter.BondedDevices)
				{
					if (BTClass.FilterMelvatoDevice(new MelvatoBluetoothDevice(BTClass.ConvertDroidAddressToMelvato(device.Address)), false))
					{
						devices.Add(BTClass.TranslateDevice(device));
					}
				}
			}
			IAdapter leAdapter = CrossBluetoothLE.Current.Adapter;
			if (scanType != BluetoothScanTypes.Classic && CrossBluetoothLE.Current.IsAvailable && leAdapter != null)
			{
				BTLEClass.btRadio = leAdapter;
				await leAdapter.StartScanningForDevicesAsync(cancellationToken: token);
				foreach (IDevice device in leAdapter.DiscoveredDevices)
				{
					IDiscoveredDevice found = await BTLEClass.TranslateDevice(device, token);
					if (BTLEClass.FilterDiscoveredDevice(found, false))
					{
						devices.Add(found);
					}
				}
			}
			return devices;
		}
	}
}

using Android.App;
using Android.Bluetooth;
using Android.Content;

using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;

using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Bluetooth;
using Melvato.Core.Connection.Helper.Constants;
using Melvato.Core.Connection.Helper.Exceptions;
using Melvato.Core.Logging;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Melvato.Platform.Droid.Connection
{
	/// <summary>
	/// Finds the Melvato devices around the Bluetooth adapter of the device: classic devices among
	/// those paired with the adapter and those that its discovery finds in range, LE devices by a
	/// scan of the LE adapter.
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
		/// the device supports it. Classic runs the adapter's discovery until it ends or the token
		/// ends it. Throws BluetoothNotFoundException without adapter and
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
				List<BluetoothDevice> classic = new List<BluetoothDevice>(m_adapter.BondedDevices);
				foreach (BluetoothDevice device in await ClassicDiscoveryAsync(token))
				{
					if (!classic.Exists(d => d.Address == device.Address))
					{
						classic.Add(device);
					}
				}
				foreach (BluetoothDevice device in classic)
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

		/// <summary>
		/// Runs the adapter's discovery and returns the devices that it reported until it finished
		/// or the token ended it.
		/// </summary>
		private async Task<List<BluetoothDevice>> ClassicDiscoveryAsync(CancellationToken token)
		{
			DiscoveryReceiver receiver = new DiscoveryReceiver();
			IntentFilter filter = new IntentFilter(BluetoothDevice.ActionFound);
			filter.AddAction(BluetoothAdapter.ActionDiscoveryFinished);
			Application.Context.RegisterReceiver(receiver, filter);
			try
			{
				if (m_adapter.StartDiscovery())
				{
					using (token.Register(() => receiver.Finished.TrySetResult(false)))
					{
						await receiver.Finished.Task;
					}
				}
				else
				{
					Logger.ClassedError(this, "Bluetooth discovery not started");
				}
			}
			finally
			{
				m_adapter.CancelDiscovery();
				Application.Context.UnregisterReceiver(receiver);
			}
			lock (receiver.Devices)
			{
				return new List<BluetoothDevice>(receiver.Devices);
			}
		}

		/// <summary>
		/// Collects the devices that the discovery reports, until it reports its end.
		/// </summary>
		private class DiscoveryReceiver : BroadcastReceiver
		{
			public readonly List<BluetoothDevice> Devices = new List<BluetoothDevice>();
			public readonly TaskCompletionSource<bool> Finished = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

			public override void OnReceive(Context context, Intent intent)
			{
				switch (intent.Action)
				{
					case BluetoothDevice.ActionFound:
						BluetoothDevice device = (BluetoothDevice)intent.GetParcelableExtra(BluetoothDevice.ExtraDevice);
						lock (Devices)
						{
							if (device != null && !Devices.Exists(d => d.Address == device.Address))
							{
								Devices.Add(device);
							}
						}
						break;
					case BluetoothAdapter.ActionDiscoveryFinished:
						Finished.TrySetResult(true);
						break;
				}
			}
		}
	}
}

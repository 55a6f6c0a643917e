using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Bluetooth;
using Android.Content;

using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Constants;
using Melvato.Core.Connection.Helper.Parameters;
using Melvato.Core.Logging;

namespace Melvato.Platform.Droid.Connection
{
	/// <summary>
	/// Serial port profile (RFCOMM) connection to a classic Bluetooth device of BluetoothParams;
	/// the serial data source of the platform runs over it too: the port of SerialParams is the
	/// paired device that SystemInfoDroid lists under it (baud rate and framing are the device's
	/// own on such a link). The socket's streams serve reading and writing.
	/// </summary>
	public class BluetoothHandlerConnection : BaseImplementerConnection
	{
		private BluetoothParams bluetoothParameters;
		private readonly SerialParams serialParameters;
		private BluetoothDevice m_device;
		private BluetoothSocket m_socket;
		private bool m_paired;

		/// <summary>
		/// Parameters other than BluetoothParams and SerialParams leave the connection without a
		/// device; Open then fails.
		/// </summary>
		public BluetoothHandlerConnection(DataSource type, IStreamInitParams parameters) : base(type, parameters)
		{
			bluetoothParameters = parameters as BluetoothParams;
			serialParameters = parameters as SerialParams;
		}

		protected override bool IsSupported(DataSource type)
		{
			switch (type)
			{
				case DataSource.serial:
				case DataSource.bluetooth:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns 0 when connected; 99 when there is no device, no adapter (or it is switched
		/// off), no paired device at the serial port or the device cannot be reached; -171 when the
		/// connection is already open. The service is the one of the parameters, else the serial
		/// port profile. Only a device that is not paired yet is paired with the PIN.
		/// </summary>
		public override async Task<int> Open()
		{
			if (m_StreamsOpened)
			{
				return -171;
			}
			if (bluetoothParameters == null && serialParameters == null)
			{
				return 99;
			}
			BluetoothManager manager = (BluetoothManager)Application.Context.GetSystemService(Context.BluetoothService);
			BluetoothAdapter adapter = manager?.Adapter;
			if (adapter == null || !adapter.IsEnabled)
			{
				Logger.ClassedError(this, "no Bluetooth adapter to connect " + (serialParameters != null ? "port " + serialParameters.port : bluetoothParameters.connectTo));
				return 99;
			}
			if (serialParameters != null)
			{
				List<BluetoothDevice> ports = SystemInfoDroid.SerialPortDevices(adapter);
				if (serialParameters.port < 1 || serialParameters.port > ports.Count)
				{
					Logger.ClassedError(this, "no paired device at port " + serialParameters.port);
					return 99;
				}
				bluetoothParameters = new BluetoothParams(BTClass.ConvertDroidAddressToMelvato(ports[serialParameters.port - 1].Address), null);
			}
			// Publishes the adapter so the static BTClass helpers use the same radio.
			BTClass.btRadio = adapter;
			m_Opening = true;
			try
			{
				m_device = adapter.GetRemoteDevice(BTClass.ConvertMelvatoAddressToDroid(bluetoothParameters.connectTo));
				if (bluetoothParameters.pairing && !string.IsNullOrEmpty(bluetoothParameters.pin) && m_device.BondState != Bond.Bonded)
				{
					m_paired = BTClass.PairDevice(m_device, bluetoothParameters.pin);
				}
				string service = bluetoothParameters.serviceID == Guid.Empty ? ConnectionParameters.SPP_UUID : bluetoothParameters.serviceID.ToString();
				m_socket = m_device.CreateRfcommSocketToServiceRecord(Java.Util.UUID.FromString(service));
				await m_socket.ConnectAsync();
				inputStream = m_socket.InputStream;
				outputStream = m_socket.OutputStream;
				m_StreamsOpened = true;
			}
			catch (Exception exc)
			{
				Logger.ClassedError(this, "connect to " + bluetoothParameters.connectTo + ": " + exc.Message);
				m_socket?.Close();
				m_socket = null;
				return 99;
			}
			finally
			{
				m_Opening = false;
			}
			DoOnConnect();
			return 0;
		}

		/// <summary>
		/// A pairing made by Open is removed again unless the parameters keep it.
		/// </summary>
		public override async Task<bool> Close()
		{
			bool closed = await base.Close();
			m_socket?.Close();
			m_socket = null;
			if (m_paired && !bluetoothParameters.keepPaired)
			{
				BTClass.UnpairDevice(m_device);
				m_paired = false;
			}
			return closed;
		}
	}
}

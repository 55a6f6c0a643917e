/*
 * Provides a BLE stream connection on top of Plugin.BLE. The constructor normalises the parameters
 * and calls Init, which takes the plugin's adapter, publishes it to BTLEClass and falls back to
 * the TIO_UUID service. Open then connects to the device by GUID, resolves the service and its
 * four credit and data characteristics, and wraps them in a TerminalIOStream that serves as both
 * input and output stream. Close, called directly or when the adapter reports the device lost,
 * tears this down and raises the disconnect notification; Open and the stream share the
 * cancellation source created in Init.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

using Android.App;

using MvvmCross;
using MvvmCross.Platforms.Android;

using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Constants;
using Melvato.Core.Connection.Helper.Parameters;
using Melvato.Core.Logging;

namespace Melvato.Platform.Droid.Connection
{
	public class BluetoothLeConnection : BaseImplementerConnection
	{
		private readonly BluetoothParams bluetoothParameters;
		TerminalIOStream m_tioStream;
		IAdapter m_adapter;
		IDevice m_device;
		CancellationTokenSource bt_cts;
		protected Activity CurrentActivity
		{
			get
			{
				// Resolved through MvvmCross on every read, so it gives whichever activity is on
				// top at that moment.
				return Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
			}
		}
		Activity m_registeredActivity;
		readonly Timer m_RssiUpdateTimer;
		ICharacteristic creditTx;
		ICharacteristic creditRx;
		ICharacteristic dataTx;
		ICharacteristic dataRx;
		private void DeviceConnectionLost(object sender, DeviceErrorEventArgs e)
		{
			// Only the device this connection opened triggers Close.
			if (e.Device.Equals(m_device))
			{
				Close();
			}
		}

		private void Init()
        {
			try
			{
				bt_cts = new CancellationTokenSource();
				m_adapter = null;
				IBluetoothLE ble = CrossBluetoothLE.Current;
				m_adapter = CrossBluetoothLE.Current.Adapter;
				// With no adapter, Init stops here and Open later returns 99.
				if (m_adapter == null) { return; }
#pragma warning disable CA1416 // Prüfen Sie die Pla:tformkompatibilität
				// With Bluetooth switched off, m_adapter is already set, but btRadio and the
				// default service id are left untouched.
				if (ble != null && !ble.IsOn) { return; }
#pragma warning restore CA1416 // Prüfen Sie die Pla:tformkompatibilität
				BTLEClass.btRadio = m_adapter;
				// An empty service id falls back to the TIO_UUID constant.
				if(bluetoothParameters.serviceID == Guid.Empty)
                {
					bluetoothParameters.serviceID = new Guid(ConnectionParameters.TIO_UUID);
				}
			}
			#pragma warning disable CA1031 // throw specified exceptions only
			catch(System.Net.Sockets.SocketException) { }
			#pragma warning restore CA1031 // throw specified exceptions only
		}



		/// <summary>
		/// As async void, this cannot be awaited by its caller, and its exceptions do not reach
		/// that caller.
		/// </summary>
		private async void UpdateRssiAndLog()
		{
			//Rssi value
			await m_device.UpdateRssiAsync();
			Logger.ClassedWarning(this, "RSSI value = ()" + m_device.Rssi);
		}


		public override async Task<int> Open()
		{
			// A stream that is still present means an earlier open: the disconnect notification is
			// raised and -171 is returned without reconnecting.
			if (m_tioStream != null)
			{
				DoOnDisconnect();
				return -171;
			}
			if (m_adapter == null)
            {
				return 99;
            }
			m_registeredActivity = CurrentActivity;
			try
			{
				// connectTo must be a GUID string; a parse failure or any failed connect returns
				// 99.
				Guid deviceGuid = Guid.Parse( bluetoothParameters.connectTo );
				m_device = await m_adapter.ConnectToKnownDeviceAsync(deviceGuid, new ConnectParameters(false, true), bt_cts.Token);
			}
			catch
			{
				return 99;
			}
			// Cancellation is checked after each awaited step, and a cancelled open returns -170.
			if (bt_cts.IsCancellationRequested)
			{
				return -170;
			}
			IService terminalIO;
			try
			{
				terminalIO = await m_device.GetServiceAsync(bluetoothParameters.serviceID, bt_cts.Token);
			}
			catch (Exception) // CancelledUserException is not part of Exceptions in plugin
			{
				DoOnDisconnect();
				return 99;
			}
			if (bt_cts.IsCancellationRequested)
			{
				return -170;
			}
			// A missing service returns 99 without the disconnect notification, unlike an
			// exception during the lookup.
			if(terminalIO == null)
            {
				return 99;
            }

			try
			{
				// The four characteristics are looked up by fixed UUIDs; any exception raises the
				// disconnect notification and returns 99.
				creditTx = await terminalIO.GetCharacteristicAsync(Guid.Parse(ConnectionParameters.TIO_UUID_TX_CREDIT));
				creditRx = await terminalIO.GetCharacteristicAsync(Guid.Parse(ConnectionParameters.TIO_UUID_RX_CREDIT));
				dataTx = await terminalIO.GetCharacteristicAsync(Guid.Parse(ConnectionParameters.TIO_UUID_TX_DATA));
				dataRx = await terminalIO.GetCharacteristicAsync(Guid.Parse(ConnectionParameters.TIO_UUID_RX_DATA));
			}
			catch (Exception)
			{
				DoOnDisconnect();
				return 99;
			}

			if (bt_cts.IsCancellationRequested)
			{
				return -170;
			}
			// The stream receives the same cancellation token that the open steps used.
			m_tioStream = new TerminalIOStream(bt_cts.Token, creditTx, dataTx, creditRx, dataRx);
			await m_tioStream.Open();

			inputStream = m_tioStream;
			outputStream = m_tioStream;
			m_StreamsOpened = true;
			// The loss handler is attached only once the stream is ready, and DoOnConnect comes
			// last; 0 means success.
			m_adapter.DeviceConnectionLost += DeviceConnectionLost;
			DoOnConnect();
			return 0;
		}
		public override async Task<bool> Close()
		{
			// Only an opened stream is torn down, so calls after the first do nothing and still
			// return true; the loss handler is removed before the device is disconnected.
			if ((m_tioStream != null) && m_StreamsOpened)
			{
				if (m_RssiUpdateTimer != null) { m_RssiUpdateTimer.Dispose(); }
				m_StreamsOpened = false;
				m_tioStream.Close();
				m_tioStream = null;
				m_adapter.DeviceConnectionLost -= DeviceConnectionLost;
				m_adapter.DisconnectDeviceAsync(m_device);
				DoOnDisconnect();
			}
			return true;
		}
		/// <summary>
		/// Only the bluetooth data source is accepted.
		/// </summary>
		protected override bool IsSupported(DataSource type)
		{
			switch (type)
			{
				case DataSource.bluetooth:
					return true;
			}
			return false;
		}

		public BluetoothLeConnection(DataSource type, IStreamInitParams parameters) : base(type, parameters)
        {
			bluetoothParameters = null;
			// Only an exact BluetoothParams instance is used, since a subclass fails the type
			// comparison; otherwise Init never runs, m_adapter stays null and Open returns 99.
			if (parameters != null && parameters.GetType() == typeof(BluetoothParams))
			{
				bluetoothParameters = (BluetoothParams)parameters;
				// A non-GUID address such as "00:1a:7d:da:71:13" is rewritten to
				// "00000000-0000-0000-0000-001A7DDA7113".
				if (!BTLEClass.IsDroidLeConformAddress(bluetoothParameters.connectTo))
				{
					bluetoothParameters.connectTo = BTLEClass.ConvertCommanderAddressToDroidLe(bluetoothParameters.connectTo);
				}
				// An empty PIN defaults to "1234"; a null PIN throws on the length check.
				if (bluetoothParameters.pin.Length == 0)
				{
					bluetoothParameters.pin = "1234";
				}
				Init();
			}
		}

	}
}

/*
 * Static helpers around the Android classic Bluetooth API for the connection layer: pairing and
 * unpairing, reading a device's first known service UUID, checking and converting addresses,
 * turning an Android device into an IDiscoveredDevice, and deciding whether a device counts as a
 * Melvato device. Most lookups go through the shared static btRadio adapter, which must be
 * assigned before those calls; GetRadioAt only fetches an adapter and does not store it there.
 * Addresses are lowercase on the Melvato side and uppercase for Android, and FilterMelvatoDevice
 * converts back before asking the adapter.
 */
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;

using MvvmCross;
using MvvmCross.Platforms.Android;

using Melvato.Core.Common.Models;
using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Constants;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Melvato.Platform.Droid.Connection
{
	public class BTClass
	{
		static readonly MajorDeviceClass MELVATO_BT_DEVICES_MAJORDC = MajorDeviceClass.Peripheral;
		/// <summary>
		/// Minor device class value matched together with the Peripheral major class in
		/// FilterMelvatoDevice.
		/// </summary>
		static readonly DeviceClass MELVATO_BT_DEVICES_MINORDC = (DeviceClass)0x0510;

		/// <summary>
		/// Shared adapter read by GetFirstSupportedService, IsDeviceInRange, TranslateDevice and
		/// FilterMelvatoDevice; while it is null those calls throw a NullReferenceException.
		/// </summary>
		public static BluetoothAdapter btRadio = null;
		static string pinstring = null;

		public static bool PairDevice(BluetoothDevice device, string pin)
		{

			pinstring = pin;
			// The PIN is kept in pinstring first and sent as ASCII bytes, so "1234" becomes four
			// bytes; the return value is whatever SetPin reports.
			if (!device.SetPin(Encoding.ASCII.GetBytes(pin))) { return false; }
			return true;

		}
		[SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")]
		public static bool UnpairDevice(BluetoothDevice device)
		{
			// removeBond is reached through Java reflection on the device's class; true is
			// returned without reading any result from the call.
			Java.Lang.Reflect.Method unpairMethod = device.Class.GetMethod("removeBond", (Java.Lang.Class[])null);
			unpairMethod.Invoke(device, (Java.Lang.Object[])null);
			return true;
		}
		public static bool GetFirstSupportedService(string address, out Guid firstService)
		{
			firstService = Guid.Empty;
			// These are the UUIDs Android holds for the device; when there are none (null or
			// empty), firstService stays Guid.Empty and false is returned.
			ParcelUuid[] uuids = btRadio.GetRemoteDevice(address).GetUuids();
			if (uuids != null && uuids.Length > 0)
			{
				firstService = new Guid(uuids[0].ToString());
				return true;
			}
			return false;
		}
		public static BluetoothAdapter GetRadioAt(int index)
		{
			// Any non-negative index yields the adapter from the BluetoothManager of the current
			// top activity, resolved through the MvvmCross container; a negative index gives null.
			if (index < 0) { return null; }
			Activity currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
			var btManager = (BluetoothManager)currentActivity.GetSystemService(Context.BluetoothService);
			return btManager.Adapter;
		}

		public static BluetoothAdapter GetFirstRadio()
		{
			return GetRadioAt(0);
		}
		public static BluetoothAdapter GetSpecificRadio(string desiredRadioAddress)
		{
			// The address argument is not consulted, so the result is the same as GetFirstRadio.
			return GetRadioAt(0);
		}
		public static bool IsDroidConformAddress(string address)
		{
			// Any lowercase hex letter rejects the address, so "00:1a:7d:da:71:13" fails here and
			// has to go through ConvertMelvatoAddressToDroid first.
			if (Regex.IsMatch(address, "[a-f]")) { return false; }
			// Only the first 17 characters are checked, the length of six two-digit groups joined
			// by five colons; a shorter string makes Substring throw.
			string[] tokens = address.Substring(0, 17).Split(':');
			if (tokens.Length != 6) { return false; }
			int x = 0;
			for (int i = 0; i < 6; i++)
			{
				if (tokens[i].Length != 2) { return false; }
				// Each group must also parse as hex, so "00:1A:7D:DA:71:13" passes all six checks.
				if (!int.TryParse(tokens[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out x)) { return false; }
			}
			return true;
		}
		public static bool IsDeviceInRange(string address)
		{
			bool inRange = false;
			BluetoothDevice Device = btRadio.GetRemoteDevice(address);
			// True whenever GetRemoteDevice hands back an object; no signal strength or connection
			// state is checked.
			if (Device != null) { inRange = true; }
			return inRange;
		}
		public static string ConvertDroidAddressToMelvato(string droidAddress)
		{
			return droidAddress.ToLower();
		}
		public static string ConvertMelvatoAddressToDroid(string commanderAddress)
		{
			return commanderAddress.ToUpper();
		}
		public static IDiscoveredDevice TranslateDevice(BluetoothDevice proprietary)
		{
			bool found = false;
			int retry = 3;
			string name = "";
			bool inrange = true;
			bool connected = false;
			sbyte rssi = 0;
			Guid firstService = Guid.Empty;

			// The device is looked up again on btRadio by its address, and that instance supplies
			// the service UUID, the name and the address.
			BluetoothDevice localDevice = btRadio.GetRemoteDevice(proprietary.Address);
			if (localDevice != null)
            {
				found = true;
            }
			if (found)
			{
				ParcelUuid[] uuids = localDevice.GetUuids();
				if (uuids != null && uuids.Length > 0)
				{
					firstService =  new Guid(uuids[0].ToString());
				}
			}
			// The name is read at most three times while it is null or empty; after the third read
			// it is passed on unchanged.
			do
			{
				name = localDevice.Name;
				retry--;
			}
			while (string.IsNullOrEmpty(name) && (retry > 0));

			// Connection state, RSSI and range are not measured: the record carries false, 0 and
			// true, and the address is lowercased for the Melvato side.
			return new BluetoothDeviceDroid(name,
				new MelvatoBluetoothDevice(ConvertDroidAddressToMelvato(localDevice.Address)),
				firstService,
				connected,
				inrange,
				rssi,
				BluetoothType.classic);

		}
		public static bool FilterMelvatoDevice(MelvatoBluetoothDevice address, [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")] bool unused)
		{
			bool isMelvato = false;
			BluetoothClass cod = null;
			// The Melvato address is uppercased back to the Android form before the adapter
			// lookup; the second parameter is never read.
			string adr = ConvertMelvatoAddressToDroid(address.AddressString);
			BluetoothDevice myDev = btRadio.GetRemoteDevice(adr);
			cod = myDev.BluetoothClass;
			var programType = CommonObject.Instance.ProgramType;
			// A RemoteView session with no known program type is treated as Desktop, so only the
			// name check applies to it.
			if (programType == Melvato.Core.Common.Helpers.Program.ProgramTypes.Unknown && CommonObject.Instance.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.RemoteView)
			{
				programType = Melvato.Core.Common.Helpers.Program.ProgramTypes.Desktop;
			}
			switch (programType)
			{
				case Melvato.Core.Common.Helpers.Program.ProgramTypes.Unknown:
					// For an unknown program type, a class of device matching both the Peripheral
					// major class and the minor class is enough; otherwise the name must start
					// with one of the known prefixes.
					if ((cod.MajorDeviceClass == MELVATO_BT_DEVICES_MAJORDC) && (cod.DeviceClass == MELVATO_BT_DEVICES_MINORDC))
					{
						isMelvato = true;
						break;
					}
					if (myDev.Name != null && myDev.Name.Length > 0)
					{
						foreach (var name in MelvatoDeviceIdentifiers.MELVATO_BT_DEVICES_NAMES)
						{
							if (myDev.Name.StartsWith(name))
							{
								isMelvato = true;
								break;
							}
						}
					}
					break;
				// Desktop relies on name prefixes alone, and any other program type never matches.
				case Melvato.Core.Common.Helpers.Program.ProgramTypes.Desktop:
					if (myDev.Name != null && myDev.Name.Length > 0)
					{
						foreach (string name in MelvatoDeviceIdentifiers.MELVATO_BT_DEVICES_NAMES)
						{
							if (myDev.Name.StartsWith(name))
							{
								isMelvato = true;
								break;
							}
						}
					}
					break;
				default:
					break;
			}
			return isMelvato;
		}
	}
}

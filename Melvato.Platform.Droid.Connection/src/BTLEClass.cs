/*
 * Static helpers for Bluetooth Low Energy devices built on the Plugin.BLE abstractions, in
 * parallel with the classic helpers: service lookup, address checking and conversion, translation
 * into an IDiscoveredDevice and name-based filtering. The shared btRadio adapter is assigned by
 * BluetoothLeConnection during its initialisation and is what GetRadioAt and IsDeviceInRange read.
 * LE addresses use a GUID form, and ConvertCommanderAddressToDroidLe builds that form from a
 * colon-separated address.
 */
using Android.Bluetooth;

using MvvmCross;
using MvvmCross.Platforms.Android;

using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;

using Melvato.Core.Common.Models;
using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Constants;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Melvato.Platform.Droid.Connection
{
	public class BTLEClass
	{
		public static IAdapter btRadio;
		static readonly string pinstring;

		/// <summary>
		/// Pairing and unpairing do no work here and report success unconditionally.
		/// </summary>
		public static bool PairDevice(IDevice device, string pin)
		{
			return true;
		}
		public static bool UnpairDevice(IDevice device)
		{
			return true;
		}
		/// <summary>
		/// Services are fetched from the device and the first one's id is returned, or Guid.Empty
		/// when the list is empty; the token can cancel the query.
		/// </summary>
		public static async Task<Guid> GetFirstSupportedService(IDevice device, CancellationToken token)
		{
			var services = await device.GetServicesAsync(token);
			if (services.Count > 0)
			{
				return services[0].Id;
			}
			return Guid.Empty;
		}
		public static IAdapter GetRadioAt(int index)
		{
			// Every non-negative index returns the shared btRadio, which stays null until it has
			// been assigned.
			if (index < 0) { return null; }
			return btRadio;
		}
		public static IAdapter GetFirstRadio()
		{
			return GetRadioAt(0);
		}
		public static IAdapter GetSpecificRadio(string desiredRadioAddress)
		{
			return GetRadioAt(0);
		}
		public static bool IsDroidLeConformAddress(string address)
		{
			// Expects an uppercase 36-character GUID-shaped string in groups of 8-4-4-4-12; any
			// lowercase a–f rejects it.
			if (Regex.IsMatch(address, "[a-f]")) { return false; }
			if (address.Length != 36) { return false; }
			string[] tokens = address.Substring(0, 36).Split('-');
			if (tokens.Length != 5) { return false; }
			for (int i = 0; i < 5; i++)
			{
				switch (i)
				{
					case 0:
						if (tokens[i].Length != 8) { return false; }
						break;
					case 1:
					case 2:
					case 3:
						if (tokens[i].Length != 4) { return false; }
						break;
					case 4:
						long x = 0;
						if (tokens[i].Length != 12) { return false; }
						// Only the last, twelve-digit group is parsed as hex; the first four
						// groups are checked for length alone.
						if (!long.TryParse(tokens[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out x)) { return false; }
						break;
				}
			}
			return true;
		}
		public static bool IsDeviceInRange(string address)
		{
			// Only devices currently connected count, compared by the string form of their
			// id, ignoring case.
			foreach (IDevice item in btRadio.ConnectedDevices)
			{
				if (string.Equals(item.Id.ToString(), address, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}
		public static string ConvertDroidAddressToCommander(string droidAddress)
		{
			return droidAddress.ToLower();
		}
		public static string ConvertCommanderAddressToDroidLe(string commanderAddress)
		{
			// Pads a colon-separated address into GUID form, e.g. "00:1a:7d:da:71:13" becomes
			// "00000000-0000-0000-0000-001A7DDA7113", which then passes IsDroidLeConformAddress.
			return "00000000-0000-0000-0000-" + commanderAddress.ToUpper().Replace(":", "");
		}

		public static async Task<IDiscoveredDevice> TranslateDevice(IDevice proprietary, CancellationToken token)
		{
			bool found = false;
			int retry = 3;
			string name = "";
			bool inrange = true;
			bool connected = false;
			sbyte rssi = 0;
			Guid firstService = Guid.Empty;

			// The device passed in is used as it is; found only gates the service query.
			IDevice localDevice = proprietary;
			if (localDevice != null)
			{
				found = true;
			}
			if (found)
			{
				// A null or empty service list leaves firstService as Guid.Empty.
				var services = await localDevice.GetServicesAsync(token);
				if ((services != null) && (services.Count > 0))
				{
					firstService = services[0].Id;
				}
			}
			// The name is read at most three times while it is null or empty.
			do
			{
				name = localDevice.Name;
				retry--;
			}
			while (string.IsNullOrEmpty(name) && (retry > 0));

			// The lowercased string form of the device id becomes the Melvato address, and the
			// record is tagged LE with fixed values: not connected, RSSI 0, in range.
			return new BluetoothDeviceDroid(name,
				new MelvatoBluetoothDevice(BTClass.ConvertDroidAddressToMelvato(localDevice.Id.ToString())),
				firstService,
				connected,
				inrange,
				rssi,
				BluetoothType.le);

		}
		/// <summary>
		/// Only the discovered name is checked: for Unknown and Desktop program types it must start
		/// with one of the known prefixes, and other types never match. Unknown during a RemoteView
		/// session is treated as Desktop, which gives the same result here; the second parameter is
		/// never read.
		/// </summary>
		public static bool FilterDiscoveredDevice(IDiscoveredDevice device, [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "<Ausstehend>")] bool unused)
		{
			bool isMelvato = false;
			var programType = CommonObject.Instance.ProgramType;
			if (programType == Melvato.Core.Common.Helpers.Program.ProgramTypes.Unknown && CommonObject.Instance.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.RemoteView)
			{
				programType = Melvato.Core.Common.Helpers.Program.ProgramTypes.Desktop;
			}
			switch (programType)
			{
				case Melvato.Core.Common.Helpers.Program.ProgramTypes.Unknown:
					if (device.Name != null && device.Name.Length > 0)
					{
						foreach (var name in MelvatoDeviceIdentifiers.MELVATO_BT_DEVICES_NAMES)
						{
							if (device.Name.StartsWith(name))
							{
								isMelvato = true;
								break;
							}
						}
					}
					break;
				case Melvato.Core.Common.Helpers.Program.ProgramTypes.Desktop:
					if (device.Name != null && device.Name.Length > 0)
					{
						foreach (string name in MelvatoDeviceIdentifiers.MELVATO_BT_DEVICES_NAMES)
						{
							if (device.Name.StartsWith(name))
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

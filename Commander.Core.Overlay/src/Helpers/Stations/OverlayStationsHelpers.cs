/*
 * Looks up stations and their connections in shared lists and links a station to the current
 * connection parameters. Station lookups go through StationsHelper or StationsListObject, while
 * the GetStationConnection overloads scan the station's own connection list, each matching on the
 * fields its connection type needs. SelectStationConnection dispatches by type to a Select method.
 * That method first reuses a matching station connection, otherwise finds or creates and saves a
 * global connection through ConnectionsHelpers and activates it on the station.
 * UpdateStationConnection activates a connection and syncs stored Bluetooth or socket details, and
 * SaveConnectionStation persists the station and reports the outcome in dialogs.
 */
using System;
using Commander.Core.Stations.Models;
using Commander.Core.Stations.Helper.Constants;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Communication.Helpers.Station;
using Commander.Core.Lng;

using Melvato.Core.Common.Services;
using Melvato.Core.Common.Helpers.Values;
using MvvmCross;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Program;
using Commander.Core.Connections.Helper.Connection;

namespace Commander.Core.Overlay.Helpers.Stations
{
	/// <summary>
	/// Lookup and update helpers linking stations to their connections.
	/// </summary>
	public class OverlayStationsHelpers
	{
		#region Methods


/// <summary>
/// Creates the station.
/// </summary>
/// <returns>The station.</returns>
/// <param name="stationnumber">Stationnumber.</param>
/// <param name="sommerid">Sommerid.</param>
		public static StationObject CreateStation (string stationnumber, uint sommerid)
		{
			StationObject station = new StationObject ();
			// A null or empty station number gives a station of type None with no number,
			// otherwise type Logger with the number set; for example ("", 5) yields Type None and
			// MelvatoID 5.
			if (string.IsNullOrEmpty (stationnumber)) {
				station.Type = StationType.None;
			} else {
				station.Type = StationType.Logger;
				station.StationNumber = stationnumber;
			}
			station.MelvatoID = sommerid;

			return station;
		}

/// <summary>
/// Gets the station.
/// </summary>
/// <returns>The station.</returns>
/// <param name="stationnumber">Stationnumber.</param>
/// <param name="sommerid">Sommerid.</param>
		public static StationObject GetStation (string stationnumber, uint sommerid)
		{
			// Tries the exact match on station number and ID first; only if that fails does it
			// fall back to the ID alone, so a station with the same ID but a different number can
			// still be returned.
			StationObject station = StationsHelper.StationOfStationID (stationnumber, sommerid);
			if (station == null) {
				station = StationsHelper.StationOfMelvatoID (sommerid);
			}
			if (station != null) {
				// A found station whose ID is Guid.Empty is reported as not found, so
				// CheckSaveStation treats it as a new station.
				if (station.ID.Equals (Guid.Empty)) {
					return null;
				}
			}
			return station;
		}

/// <summary>
/// Gets the station.
/// </summary>
/// <returns>The station.</returns>
/// <param name="connectiontype">Connectiontype.</param>
/// <param name="bluetoothaddress">Bluetoothaddress.</param>
		public static StationObject GetStation (ConnectionType connectiontype, string bluetoothaddress)
		{
			// Only Bluetooth lookups are supported; every other connection type returns null
			// without searching.
			switch (connectiontype) {
			case ConnectionType.Bluetooth:
				return StationsListObject.Instance.StationFromBluetoothAddress (bluetoothaddress);
			}
			return null;
		}

/// <summary>
/// Gets the station.
/// </summary>
/// <returns>The station.</returns>
/// <param name="socketaddress">Socketaddress.</param>
/// <param name="socketport">Socketport.</param>
		public static StationObject GetStation (string socketaddress, int socketport)
		{
			// Returns the first match in the order StationObjects.Values enumerates, so with
			// duplicate address and port pairs the result depends on that order.
			foreach (StationObject station in StationsListObject.Instance.StationObjects.Values) {
				// Address matches case-insensitively, while the port is compared as text, so
				// "0080" does not match 80.
				if (station.SocketAddress.Equals (socketaddress, StringComparison.OrdinalIgnoreCase) && station.SocketPort.Equals (socketport.ToString ())) {
					return station;
				}
			}
			return null;
		}

		public static StationConnection GetStationConnection (StationObject station, ConnectionType connectiontype)
		{
			// Returns the first connection of the given type and ignores all other fields, so a
			// station holding several connections of one type always yields the earliest in list
			// order.
			foreach (StationConnection stationconnection in station.ConnectionList.Connections) {
				if (stationconnection.Connection.Type == connectiontype) {
					return stationconnection;
				}
			}
			return null;
		}

		/// <summary>
		/// A null checkconnection skips the RTS/CTS and Xon/Xoff comparison.
		/// </summary>
		public static StationConnection GetStationConnection (StationObject station, ConnectionType connectiontype, byte port, int baudrate, ConnectionParityStopBits paritystopbits, ConnectionParamObject checkconnection)
		{
			// All of type, port, baud rate and parity/stop bits must match; for example a stored
			// port 3 at 9600 baud with equal parity is returned only if checkconnection is null or
			// its handshake flags equal the stored ones.
			foreach (StationConnection stationconnection in station.ConnectionList.Connections) {
				if (stationconnection.Connection.Type == connectiontype) {
					if (stationconnection.Connection.Port == port) {
						if (stationconnection.Connection.BaudRate == baudrate) {
							if (stationconnection.Connection.ParityStopBits == paritystopbits) {
								if (checkconnection == null) {
									return stationconnection;
								} else if (stationconnection.Connection.RTSCTS == checkconnection.RTSCTS && stationconnection.Connection.XonXoff == checkconnection.XonXoff) {
									return stationconnection;
								}
							}
						}
					}
				}
			}
			return null;
		}

		public static StationConnection GetStationConnection (StationObject station, ConnectionType connectiontype, string server, int port)
		{
			foreach (StationConnection stationconnection in station.ConnectionList.Connections) {
				if (stationconnection.Connection.Type == connectiontype) {
					// A non-matching IPCall entry breaks out of the switch and the loop moves on
					// to the next connection; the port must equal port.ToString() exactly as text.
					switch (connectiontype) {
					case ConnectionType.IPCall:
						if (stationconnection.Connection.IPCallServer.Equals (server, StringComparison.OrdinalIgnoreCase)) {
							if (stationconnection.Connection.IPCallPort.Equals (port.ToString ())) {
								return stationconnection;
							}
						}
						break;
					// Any ModuleInternal connection matches regardless of server and port.
					case ConnectionType.Socket:
						return stationconnection;
					}
				}
			}
			// Types other than IPCall and Socket never match in the switch, so they always end
			// here with null.
			return null;
		}

		public static StationConnection GetStationConnection (StationObject station, ConnectionType connectiontype, byte port, int baudrate)
		{
			// Used for Radio connections: it matches type, port and baud rate only, without the
			// parity or handshake checks of the serial overload.
			foreach (StationConnection stationconnection in station.ConnectionList.Connections) {
				if (stationconnection.Connection.Type == connectiontype) {
					if (stationconnection.Connection.Port == port) {
						if (stationconnection.Connection.BaudRate == baudrate) {
							return stationconnection;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Unknown types return false. The TCP port falls back to 4646 when the text does not
		/// parse.
		/// </summary>
		public static bool SelectStationConnection (StationObject station, ConnectionParamObject connection)
		{
			// The connection's own fields are passed on, so each Select method matches only on the
			// subset its type needs.
			switch (connection.Type) {
			case ConnectionType.Serial:
				return SelectStationConnectionSerial (station, connection.Type, connection.Port, connection.BaudRate, connection.ParityStopBits, connection);
			case ConnectionType.Bluetooth:
				return SelectStationConnectionBluetooth (station, connection.Type, connection.BluetoothType, connection.BluetoothDeviceName, connection.BluetoothAddress);
			case ConnectionType.Socket:
				return SelectStationConnectionSocket (station, connection.Type);
			case ConnectionType.IPCall:
				return SelectStationConnectionIPCall (station, connection.Type, connection.IPCallServer, ValueHelper.StringToInt (connection.IPCallPort, 4646));
			case ConnectionType.Radio:
				return SelectStationConnectionRadio (station, connection.Type, connection.Port, connection.BaudRate);
			}
			return false;
		}

		/// <summary>
		/// Reactivates an existing matching connection, otherwise reuses or creates and saves a
		/// global connection and activates it. Returns false on every path, so the caller always
		/// flags UpdateConnection.
		/// </summary>
		public static bool SelectStationConnectionSerial (StationObject station, ConnectionType connectiontype, byte port, int baudrate, ConnectionParityStopBits paritystopbits, ConnectionParamObject checkconnection)
		{
			bool result = false;

			if (station != null) {
				StationConnection stationconnection = OverlayStationsHelpers.GetStationConnection (station, ConnectionType.Serial, port, baudrate, paritystopbits, checkconnection);
				if (stationconnection != null) {
					// Switching an inactive connection to active marks the station as modified.
					if (!stationconnection.Active) {
						station.Modified = true;
					}
					stationconnection.Active = true;
					station.ConnectionList.SelectedConnection = stationconnection;
					return result;
				} else {
					// Fallback order: an existing global connection with the same settings is
					// reused, and a new one is created and saved only when that lookup finds none;
					// either way it is then activated on the station.
					ConnectionParamObject connection = ConnectionsHelpers.GetConnection (connectiontype, port, baudrate, paritystopbits, checkconnection);
					if (connection == null) {
						connection = ConnectionsHelpers.CreateConnectionParameter (ConnectionType.Serial, port, baudrate, paritystopbits);
						ConnectionsHelpers.SaveConnection (connection);
					}
					station.ActivateConnection (connection);
				}
			}
			return result;
		}

		/// <summary>
		/// Matches by type only, so any existing Bluetooth connection is reused whatever its name
		/// or address.
		/// </summary>
		public static bool SelectStationConnectionBluetooth (StationObject station, ConnectionType connectiontype, BluetoothTypes bluetoothtype, string bluetoothname, string bluetoothaddress)
		{
			bool result = false;

			if (station != null) {
				StationConnection stationconnection = OverlayStationsHelpers.GetStationConnection (station, connectiontype);
				if (stationconnection != null) {
					if (!stationconnection.Active) {
						station.Modified = true;
					}
					stationconnection.Active = true;
					station.ConnectionList.SelectedConnection = stationconnection;
					// BluetoothType is written on both paths, so the station always takes the type
					// from the current parameters even when a stored connection is reused.
					station.BluetoothType = bluetoothtype;
					return result;
				} else {
					ConnectionParamObject connection = ConnectionsHelpers.GetConnection (connectiontype);
					if (connection == null) {
						// The name and address are used only here, when a new global connection is
						// created; an existing one found by type alone is activated as it is.
						connection = ConnectionsHelpers.CreateConnectionParameter (connectiontype, bluetoothtype, bluetoothname, bluetoothaddress);
						ConnectionsHelpers.SaveConnection (connection);
					}
					station.ActivateConnection (connection);
					station.BluetoothType = bluetoothtype;
				}
			}
			return result;
		}

		public static bool SelectStationConnectionIPCall (StationObject station, ConnectionType connectiontype, string server, int port)
		{
			bool result = false;

			if (station != null) {
				// Matching uses the server and the already parsed port, so a different port skips
				// the station entry and goes to the global lookup.
				StationConnection stationconnection = OverlayStationsHelpers.GetStationConnection (station, connectiontype, server, port);
				if (stationconnection != null) {
					if (!stationconnection.Active) {
						station.Modified = true;
					}
					stationconnection.Active = true;
					station.ConnectionList.SelectedConnection = stationconnection;
					return result;
				} else {
					ConnectionParamObject connection = ConnectionsHelpers.GetConnection (connectiontype, server, port);
					if (connection == null) {
						connection = ConnectionsHelpers.CreateConnectionParameter (connectiontype, server, port);
						ConnectionsHelpers.SaveConnection (connection);
					}
					station.ActivateConnection (connection);
				}
			}
			return result;
		}

		public static bool SelectStationConnectionSocket (StationObject station, ConnectionType connectiontype)
		{
			bool result = false;

			if (station != null) {
				StationConnection stationconnection = OverlayStationsHelpers.GetStationConnection (station, connectiontype);
				if (stationconnection != null) {
					if (!stationconnection.Active) {
						station.Modified = true;
					}
					stationconnection.Active = true;
					station.ConnectionList.SelectedConnection = stationconnection;
					return result;
				} else {
					ConnectionParamObject connection = ConnectionsHelpers.GetConnection (connectiontype);
					if (connection == null) {
						// Socket connections are created from the type alone; no address or port
						// is passed at this step.
						connection = ConnectionsHelpers.CreateConnection (connectiontype);
						ConnectionsHelpers.SaveConnection (connection);
					}
					station.ActivateConnection (connection);
				}
			}
			return result;
		}

		public static bool SelectStationConnectionRadio (StationObject station, ConnectionType connectiontype, byte port, int baudrate)
		{
			bool result = false;

			if (station != null) {
				// Uses the type, port and baud rate overload, so a radio connection that differs
				// only in other settings is still reused.
				StationConnection stationconnection = OverlayStationsHelpers.GetStationConnection (station, ConnectionType.Radio, port, baudrate);
				if (stationconnection != null) {
					if (!stationconnection.Active) {
						station.Modified = true;
					}
					stationconnection.Active = true;
					station.ConnectionList.SelectedConnection = stationconnection;
					return result;
				} else {
					ConnectionParamObject connection = ConnectionsHelpers.GetConnection (connectiontype, port, baudrate);
					if (connection == null) {
						connection = ConnectionsHelpers.CreateConnectionParameter (ConnectionType.Radio, port, baudrate);
						ConnectionsHelpers.SaveConnection (connection);
					}
					station.ActivateConnection (connection);
				}
			}
			return result;
		}

		/// <summary>
		/// False when the connection was not yet in the station's list or when stored Bluetooth or
		/// socket details differed; the connection is activated either way.
		/// </summary>
		public static bool UpdateStationConnection (StationObject station, ConnectionParamObject connection)
		{
			bool result = true;
			// Checked before ActivateConnection runs, so the result reflects the station's list as
			// it was on entry.
			if (!station.ConnectionList.ConnectionObjects.ContainsKey (connection.ID)) {
				result = false;
			}

			station.ActivateConnection (connection);
			// Only Bluetooth and socket types have stored details to sync; for other types the
			// result comes from the membership check alone.
			switch (connection.Type) {
			case ConnectionType.Bluetooth:
				if (UpdateStationConnectionBluetooth (station, connection.Type, connection.BluetoothAddress, connection.BluetoothPin)) {
				} else {
					result = false;
				}
				break;
			case ConnectionType.Socket:
				if (!UpdateStationConnectionSocket (station, connection.SocketAddress, connection.SocketPort)) {
					result = false;
				}
				break;
			}

			return result;
		}

		/// <summary>
		/// Returns false when the address or PIN had to be overwritten; throws if the stored value
		/// is null.
		/// </summary>
		public static bool UpdateStationConnectionBluetooth (StationObject station, ConnectionType connectiontype, string bluetoothaddress, string bluetoothpin)
		{
			bool result = false;

			if (station != null) {
				// The result starts true only for a non-null station; a null station returns false
				// without changes, the same value a changed address gives.
				result = true;
				if (connectiontype == ConnectionType.Bluetooth) {
					// Both fields are checked and written independently, so a changed PIN is still
					// stored even when the address already differed.
					if (!station.BluetoothAddress.Equals (bluetoothaddress)) {
						result = false;
						station.BluetoothAddress = bluetoothaddress;
					}
					if (!station.BluetoothPin.Equals (bluetoothpin)) {
						result = false;
						station.BluetoothPin = bluetoothpin;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Same rule as the Bluetooth update: false means the stored address or port changed.
		/// </summary>
		public static bool UpdateStationConnectionSocket (StationObject station, string address, string port)
		{
			bool result = false;
			if (station != null) {
				if (station != null) {
					result = true;
					// string.Equals here is ordinal and case-sensitive, unlike the
					// case-insensitive address match in GetStation, so an address differing only
					// in case is rewritten and reported as a change.
					if (!station.SocketAddress.Equals (address)) {
						result = false;
						station.SocketAddress = address;
					}
					if (!station.SocketPort.Equals (port)) {
						result = false;
						station.SocketPort = port;
					}

				}
			}
			return result;
		}

		/// <summary>
		/// Shows the helper's message, or a generic one, on failure; the success notice appears on
		/// Android only.
		/// </summary>
		public static bool SaveConnectionStation (StationObject _station)
		{
			string message;
			// The alerts never change the outcome: the result is false exactly when
			// StationHelper.SaveConnectionStation reports failure, and true otherwise.
			if (!StationHelper.SaveConnectionStation (_station, out message)) {
                if (!string.IsNullOrEmpty(message)) {
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(message, null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                } else {
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LanguageMng.Instance.GetString("MsgStationSavingNotPossible"), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                }
				return false;
			}

			// On other platforms a successful save returns true without any dialog.
			if (ConfigObject.Instance.ProgramPlatform == ProgramPlatform.Android) {
				Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LanguageMng.Instance.GetString("MsgStationSaved"), null, null, LanguageMng.Instance.GetString("ButtonOk"));
			}
			return true;
		}

		#endregion
}
}

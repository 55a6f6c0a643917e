/*
 * Creates, finds and selects stored connection entries in the shared ConnectionParamListObject
 * singleton. The CreateConnection* methods build a fresh ConnectionParamObject for one connection
 * type, fill in the type-specific fields, and then derive a unique default label. The
 * GetConnection overloads scan ConnectionObjects.Values and return the first entry whose fields
 * match, or null. Each SelectConnection overload joins the two: it reuses a match by making it the
 * selected connection, or creates one and saves it, and SaveConnection then selects it on success.
 * Several SelectConnection overloads then write the call's extra values onto whatever is now
 * selected.
 */
using MvvmCross;
using Melvato.Core.Connection;
using System;
using System.Linq;
using System.Text;

namespace Commander.Core.Connections.Helper.Connection
{
    public class ConnectionsHelpers
    {
        /// <summary>
        /// The public form always includes the port number in serial and radio labels.
        /// </summary>
        public static string ConnectionLabel(Constants.ConnectionType connectiontype, Models.ConnectionParamObject connection)
        {
            return ConnectionLabel(connectiontype, connection, true);
        }

        /// <summary>
        /// Builds a base label from the type and its settings, then appends _1, _2 and so on until
        /// no stored connection uses it. For example, if the localized port text is P, serial port
        /// 3 at 9600 baud gives "P3 (9600)", and if that exists already, "P3 (9600)_1". With
        /// serialwithport false, the port number is left out, giving "P (9600)". Unhandled types
        /// give an empty base label.
        /// </summary>
        private static string ConnectionLabel(Constants.ConnectionType connectiontype, Models.ConnectionParamObject connection, bool serialwithport)
        {
            string label = "";
            switch (connectiontype)
            {
                case Constants.ConnectionType.Serial:
                    // A serial connection at the Modbus baud-rate constant with even parity and
                    // one stop bit is labelled "(Modbus)" instead of showing the baud rate.
                    if (connection.BaudRate == Constants.ConnectionConstants.BAUDRATE_MODBUS && connection.ParityStopBits == Constants.ConnectionParityStopBits.EvenParityOneStopBit)
                    {
                        if(serialwithport == true)
                        {
                            label = string.Format("{0}{1} ({2})", Core.Lng.LanguageMng.Instance.GetString("ConnectionPort"), connection.Port, "Modbus");
                        }
                        else
	                    {
                            label = string.Format("{0} ({1})", Core.Lng.LanguageMng.Instance.GetString("ConnectionPort"), "Modbus");
                        }
                    }
                    else
                    {
                        if (serialwithport == true)
                        {
                            label = string.Format("{0}{1} ({2})", Core.Lng.LanguageMng.Instance.GetString("ConnectionPort"), connection.Port, connection.BaudRate);
                        }
                        else
                        {
                            label = string.Format("{0} ({1})", Core.Lng.LanguageMng.Instance.GetString("ConnectionPort"), connection.BaudRate);
                        }
                    }
                    break;
                case Constants.ConnectionType.Bluetooth:
                    label = string.Format("{0}", Core.Lng.LanguageMng.Instance.GetString("ConnectionTypeBluetooth"));
                    break;
                case Constants.ConnectionType.IPCall:
                    // The server name is compared case-insensitively against a fixed host, and a
                    // match adds a fixed suffix to the label.
                    if(connection.IPCallServer.ToUpper().Equals("mds.provider.example".ToUpper()))
                    {
                        label = string.Format("{0} ({1})", Core.Lng.LanguageMng.Instance.GetString("ConnectionTypeIPCall"), "MDS");
                    }
                    else
                    {
                        label = string.Format("{0}", Core.Lng.LanguageMng.Instance.GetString("ConnectionTypeIPCall"));
                    }
                    break;
                case Constants.ConnectionType.Socket:
                    label = string.Format("{0}", Core.Lng.LanguageMng.Instance.GetString("ConnectionSocket"));
                    break;
                case Constants.ConnectionType.Modem:
                    label = string.Format("{0}", Core.Lng.LanguageMng.Instance.GetString("ConnectionModem"));
                    break;
                case Constants.ConnectionType.Radio:
                    if (serialwithport == true)
                    {
                        label = string.Format("{0}{1} ({2})", Core.Lng.LanguageMng.Instance.GetString("ConnectionRadio"), connection.Port, connection.BaudRate);
                    }
                    else
                    {
                        label = string.Format("{0} ({1})", Core.Lng.LanguageMng.Instance.GetString("ConnectionRadio"), connection.BaudRate);
                    }
                    break;
            }

            string checklabel = label;
            int counter = 0;
            // The loop relies on ConnectionLabelExists comparing case-insensitively, so "p3
            // (9600)" and "P3 (9600)" count as the same label.
            while (ConnectionLabelExists(checklabel))
            {
                counter++;
                checklabel = string.Format("{0}_{1}", label, counter);
            }
            return checklabel;
        }

        /// <summary>
        /// Scans the Connections collection, not ConnectionObjects, and compares labels in upper
        /// case. With an empty collection, it is false at once.
        /// </summary>
        private static bool ConnectionLabelExists(string label)
        {
            foreach (var item in Models.ConnectionParamListObject.Instance.Connections)
            {
                if (item.Label.ToUpper() == label.ToUpper())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null device, or any device type other than le, is treated as classic Bluetooth.
        /// </summary>
        public static Constants.BluetoothTypes BluetoothTypeFromDevice(IDiscoveredDevice bluetoothdevice)
        {
            if(bluetoothdevice != null)
            {
                if (bluetoothdevice.Type == BluetoothType.le)
                {
                    return Constants.BluetoothTypes.BluetoothLE;
                }
            }
            return Constants.BluetoothTypes.Bluetooth;
        }

        /// <summary>
        /// Only Bluetooth and Socket get a label here, because their labels use no other fields.
        /// Serial, IPCall, Modem and Radio stay unlabelled so the callers can label them after
        /// setting port, baud rate or server. Any other type, such as None, yields null.
        /// </summary>
        public static Models.ConnectionParamObject CreateConnection(Constants.ConnectionType connectiontype)
        {
            Models.ConnectionParamObject connection = new Models.ConnectionParamObject();
            connection.Type = connectiontype;
            switch (connectiontype)
            {
                case Constants.ConnectionType.Bluetooth:
                    connection.Label = ConnectionLabel(connectiontype, connection);
                    break;
                case Constants.ConnectionType.Socket:
                    connection.Label = ConnectionLabel(connectiontype, connection);
                    break;
                case Constants.ConnectionType.Serial:
                case Constants.ConnectionType.IPCall:
                case Constants.ConnectionType.Modem:
                case Constants.ConnectionType.Radio:
                    break;
                default:
                    connection = null;
                    break;
            }
            return connection;
        }

		/// <summary>
		/// Only Serial and Radio are accepted; any other type returns null. The label is computed
		/// after port, baud rate and parity are set, because it is built from them. Hardware
		/// (RTS/CTS) and software (XON/XOFF) flow control both start off.
		/// </summary>
		public static Models.ConnectionParamObject CreateConnectionParameter(Constants.ConnectionType connectiontype, byte port, int baudrate, Constants.ConnectionParityStopBits paritystopbits)
        {
            Models.ConnectionParamObject connection = CreateConnection(connectiontype);
            if(connectiontype == Constants.ConnectionType.Serial || connectiontype == Constants.ConnectionType.Radio)
            {
                connection.Port = port;
                connection.BaudRate = baudrate;
                connection.ParityStopBits = paritystopbits;
                connection.Label = ConnectionLabel(connectiontype, connection);
				connection.RTSCTS = false;
                connection.XonXoff = false;
            }
            else
            {
                connection = null;
            }
            return connection;
        }

        /// <summary>
        /// Only Bluetooth is accepted; other types return null. The label comes from
        /// CreateConnection and does not include the device name or address.
        /// </summary>
        public static Models.ConnectionParamObject CreateConnectionParameter(Constants.ConnectionType connectiontype, Constants.BluetoothTypes bluetoothtype, string bluetoothname, string bluetoothaddress)
        {
            Models.ConnectionParamObject connection = CreateConnection(connectiontype);
            if (connectiontype == Constants.ConnectionType.Bluetooth)
            {
                connection.BluetoothType = bluetoothtype;
                connection.BluetoothDeviceName = bluetoothname;
                connection.BluetoothAddress = bluetoothaddress;
            }
            else
            {
                connection = null;
            }
            return connection;
        }

        /// <summary>
        /// The port is stored as text in IPCallPort or SocketPort, and the label is set afterwards
        /// so the IPCall label can check the server name. Types other than IPCall and Socket return
        /// null.
        /// </summary>
        public static Models.ConnectionParamObject CreateConnectionParameter(Constants.ConnectionType connectiontype, string address, int port)
        {
            Models.ConnectionParamObject connection = CreateConnection(connectiontype);
            switch (connectiontype)
            {
                case Constants.ConnectionType.IPCall:
                    connection.IPCallServer = address;
                    connection.IPCallPort = port.ToString();
                    connection.Label = ConnectionLabel(connectiontype, connection);
                    break;
                case Constants.ConnectionType.Socket:
                    connection.SocketAddress = address;
                    connection.SocketPort = port.ToString();
                    connection.Label = ConnectionLabel(connectiontype, connection);
                    break;
                default:
                    connection = null;
                    break;
            }
            return connection;
        }

		/// <summary>
		/// Only Radio is accepted. Parity and stop bits and flow control keep the defaults of a new
		/// ConnectionParamObject.
		/// </summary>
		public static Models.ConnectionParamObject CreateConnectionParameter(Constants.ConnectionType connectiontype, byte port, int baudrate)
        {
            Models.ConnectionParamObject connection = CreateConnection(connectiontype);
            if (connectiontype == Constants.ConnectionType.Radio)
            {
                connection.Port = port;
                connection.BaudRate = baudrate;
                connection.Label = ConnectionLabel(connectiontype, connection);
            }
            else
            {
                connection = null;
            }
            return connection;
        }
 
        /// <summary>
        /// The connection becomes the selected one only when the list reports a successful save. On
        /// failure the previous selection stays.
        /// </summary>
        public static bool SaveConnection(Models.ConnectionParamObject connection)
        {
            bool result = Models.ConnectionParamListObject.Instance.SaveConnection(connection);
            if (result == true)
            {
                Models.ConnectionParamListObject.Instance.SelectedConnection = connection;
            }
            return result;
        }

        /// <summary>
        /// Returns the first entry of that type in the order ConnectionObjects.Values yields them,
        /// or null when there is none.
        /// </summary>
        public static Models.ConnectionParamObject GetConnection(Constants.ConnectionType connectiontype)
        {
            foreach (var item in Models.ConnectionParamListObject.Instance.ConnectionObjects.Values)
            {
                if (item.Type == connectiontype)
                {
                    return item;
                }
            }
            return null;
        }
		/// <summary>
		/// Matches type, port, baud rate and parity exactly. A null checkconnection skips the
		/// flow-control check; otherwise RTS/CTS and XON/XOFF must also match those of
		/// checkconnection.
		/// </summary>
		public static Models.ConnectionParamObject GetConnection(Constants.ConnectionType connectiontype, byte port, int baudrate, Constants.ConnectionParityStopBits paritystopbits, Models.ConnectionParamObject checkconnection)
		{
			foreach (var item in Models.ConnectionParamListObject.Instance.ConnectionObjects.Values)
			{
				if (item.Type == connectiontype && item.Port == port && item.BaudRate == baudrate && item.ParityStopBits == paritystopbits)
				{
                    if (checkconnection == null)
                    {
						return item;
                    }
                    else
                    {
                        if (item.RTSCTS == checkconnection.RTSCTS && item.XonXoff == checkconnection.XonXoff)
                        {
							return item;
                        }
                    }
				}
			}
			return null;
		}

        /// <summary>
        /// The port is not compared, so any serial entry with the same baud rate and parity
        /// matches, whatever its port.
        /// </summary>
        public static Models.ConnectionParamObject GetConnection(Constants.ConnectionType connectiontype, int baudrate, Constants.ConnectionParityStopBits paritystopbits)
        {
            foreach (var item in Models.ConnectionParamListObject.Instance.ConnectionObjects.Values)
            {
                if (item.Type == connectiontype && item.BaudRate == baudrate && item.ParityStopBits == paritystopbits)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// IPCall entries match when the server is equal ignoring case and the stored port text
        /// equals port.ToString(). For example, a stored "0080" does not match 80. Socket entries
        /// match on type alone, so server and port are ignored.
        /// </summary>
        public static Models.ConnectionParamObject GetConnection(Constants.ConnectionType connectiontype, string server, int port) 
        {
            foreach (var item in Models.ConnectionParamListObject.Instance.ConnectionObjects.Values)
            {
                if (item.Type == connectiontype)
                {
                    switch (connectiontype)
                    {
                        case Constants.ConnectionType.IPCall:
                            if (item.IPCallServer.Equals(server, StringComparison.OrdinalIgnoreCase) && item.IPCallPort.Equals(port.ToString()))
                            {
                                return item;
                            }
                            break;
                        case Constants.ConnectionType.Socket:
                            return item;
                    }
                }
            }
            return null;
        }

		/// <summary>
		/// Parity and flow control are ignored; only type, port and baud rate must match.
		/// </summary>
		public static Models.ConnectionParamObject GetConnection(Constants.ConnectionType connectiontype, byte port, int baudrate)
		{
			foreach (var item in Models.ConnectionParamListObject.Instance.ConnectionObjects.Values)
			{
				if (item.Type == connectiontype && item.Port == port && item.BaudRate == baudrate)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Reuses an entry that matches all serial settings and, when checkconnection is given, its
		/// flow control. Otherwise a new entry is built with flow control off and saved, which also
		/// selects it.
		/// </summary>
		public static void SelectConnection(Constants.ConnectionType connectiontype, byte port, int baudrate, Constants.ConnectionParityStopBits paritystopbits, Models.ConnectionParamObject checkconnection)
        {
            Models.ConnectionParamObject connection = GetConnection(connectiontype, port, baudrate, paritystopbits, checkconnection);
            if (connection != null)
            {
                Models.ConnectionParamListObject.Instance.SelectedConnection = connection;
            }
            else
            {
                connection = CreateConnectionParameter(connectiontype, port, baudrate, paritystopbits);
                ConnectionsHelpers.SaveConnection(connection);
            }
        }

        /// <summary>
        /// The lookup ignores the port and rtscts. When nothing matches, the port list is refreshed
        /// and its first key is used, or port 1 when the list is empty.
        /// </summary>
        public static void SelectConnection(Constants.ConnectionType connectiontype, int baudrate, Constants.ConnectionParityStopBits paritystopbits, bool rtscts)
        {
            Models.ConnectionParamObject connection = GetConnection(connectiontype, baudrate, paritystopbits);
            if (connection != null)
            {
                Models.ConnectionParamListObject.Instance.SelectedConnection = connection;
            }
            else
            {
                byte port = 1;
                Lists.ConnectionPortsList.Instance.Update();
                if (Lists.ConnectionPortsList.Instance.Count > 0)
                {
                    port = Lists.ConnectionPortsList.Instance.Keys.First();
                }
                connection = CreateConnectionParameter(connectiontype, port, baudrate, paritystopbits);
                // The label is rebuilt without the port number, replacing the one
                // CreateConnectionParameter set, so it reads as the port text followed by the baud
                // rate or Modbus.
                connection.RTSCTS = rtscts;
                connection.Label = ConnectionLabel(connectiontype, connection, false);
                ConnectionsHelpers.SaveConnection(connection);
            }
        }

        /// <summary>
        /// Any stored Bluetooth entry is reused, whatever its address. The lines after the branch
        /// then overwrite the selected entry's type, name and address, so one stored Bluetooth
        /// entry is pointed at the new device.
        /// </summary>
        public static void SelectConnection(Constants.ConnectionType connectiontype, Constants.BluetoothTypes bluetoothtype, string bluetoothname, string bluetoothaddress)
        {
            Models.ConnectionParamObject connection = GetConnection(connectiontype);
            if (connection != null)
            {
                Models.ConnectionParamListObject.Instance.SelectedConnection = connection;
                Models.ConnectionParamListObject.Instance.SelectedConnection.BluetoothType = bluetoothtype;
            }
            else
            {
                connection = CreateConnectionParameter(connectiontype, bluetoothtype, bluetoothname, bluetoothaddress);
                ConnectionsHelpers.SaveConnection(connection);
            }
            // These writes go through SelectedConnection, so they rely on the branch above having
            // selected an entry, either directly or through a successful SaveConnection.
            Models.ConnectionParamListObject.Instance.SelectedConnection.BluetoothType = bluetoothtype;
            Models.ConnectionParamListObject.Instance.SelectedConnection.BluetoothDeviceName = bluetoothname;
            Models.ConnectionParamListObject.Instance.SelectedConnection.BluetoothAddress = bluetoothaddress;
        }

        public static void SelectConnection(Constants.ConnectionType connectiontype, string server, int port)
        {
            Models.ConnectionParamObject connection = null;
            // Only the Socket type is looked up here, and the first Socket entry is reused
            // whatever server and port it held.
            if (connectiontype == Constants.ConnectionType.Socket)
            {
			    connection = GetConnection(connectiontype);
            }
            if (connection != null)
            {
                Models.ConnectionParamListObject.Instance.SelectedConnection = connection;
            }
            else
            {
                if (connectiontype == Constants.ConnectionType.Socket)
                {
                    connection = CreateConnection(connectiontype);
                }
                ConnectionsHelpers.SaveConnection(connection);
            }
            // The server and port are written onto the selected Socket entry after selection, so a
            // reused entry takes the new address.
            if(connectiontype == Constants.ConnectionType.Socket)
            {
                Models.ConnectionParamListObject.Instance.SelectedConnection.SocketAddress = server;
                Models.ConnectionParamListObject.Instance.SelectedConnection.SocketPort = port.ToString();
            }
        }

        public static void SelectConnection(Constants.ConnectionType connectiontype, string address, int port, string imsi, string stationnumber, uint sommerid)
        {
            Models.ConnectionParamObject connection = null;
            if (connectiontype == Constants.ConnectionType.IPCall)
            {
                // Only IPCall is looked up, by server ignoring case and by port text, so a
                // different server or port creates a new entry.
                connection = GetConnection(connectiontype, address, port);
            }
            if (connection != null)
            {
                Models.ConnectionParamListObject.Instance.SelectedConnection = connection;
            }
            else
            {
                switch (connectiontype)
                {
                    case Constants.ConnectionType.IPCall:
                        connection = CreateConnectionParameter(connectiontype, address, port);
                        break;
                    case Constants.ConnectionType.Socket:
                        connection = CreateConnection(connectiontype);
                        break;
                }
                ConnectionsHelpers.SaveConnection(connection);
            }
            // Station number, ID and IMSI are not part of the lookup. They are written onto the
            // selected IPCall entry each time, replacing earlier values on a reused entry.
            if (connectiontype == Constants.ConnectionType.IPCall)
            {
                Models.ConnectionParamListObject.Instance.SelectedConnection.IPCallStationNumber = stationnumber;
                Models.ConnectionParamListObject.Instance.SelectedConnection.IPCallMelvatoID = sommerid;
                Models.ConnectionParamListObject.Instance.SelectedConnection.IPCallIMSI = imsi;
            }
        }
    }
}

/*
 * Chooses, checks and opens the link to a station or to a bare connection setup. A station's
 * connection is resolved by picking its selected one, or by storing its first active one when none
 * is selected. Before opening, the address fields that the global connection mode needs are
 * checked and a localized reason is returned on failure. Opening turns connection and station
 * fields into parameter objects for the shared ConnectionObject singleton. Serial, modem and radio
 * links share one builder for their line settings, and an attempt counts as connected only when
 * the singleton's Connect returns 0.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Progress;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connections.Converters;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Lng;
using Commander.Core.Stations.Helper;
using Commander.Core.Stations.Models;
using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Bluetooth;
using Melvato.Core.Connection.Helper.Parameters;

namespace Commander.Core.Communication.Helpers.Connect
{
    /// <summary>
    /// Holds no state of its own; all shared state lives in the ConnectionObject,
    /// ConnectionParamListObject and StationsListObject singletons and in the station and
    /// connection objects passed in.
    /// </summary>
    public static class ConnectHelper
    {
        /// <summary>
        /// Gibt die Verbindung einer Station zurück
        /// </summary>
        /// <param name="station">Station</param>
        internal static ConnectionParamObject ConnectionOfStation(StationObject station)
        {
            // Stays null for a null station, so that case returns null without touching any list.
            ConnectionParamObject connection = null;
            if (station != null)
            {
                // If no selected connection was found, find the first usable connection and use this one instead
                if (station.ConnectionList.SelectedConnection == null)
                {
                    // Only the first active connection is taken, because the loop assigns it and
                    // breaks at once. The choice is written back into the station's list, so later
                    // calls and other readers see it as selected.
                    foreach (var stationConnection in station.ConnectionList.ActiveConnections)
                    {
                        station.ConnectionList.SelectedConnection = stationConnection;
                        break;
                    }
                    // Still null means the station has no active connections, and null is returned
                    // instead of a connection.
                    if (station.ConnectionList.SelectedConnection == null)
                    {
                        return null;
                    }
                }

                // Used connection
                connection = station.ConnectionList.SelectedConnection.Connection;

                // Bluetooth
                if (connection.Type == ConnectionType.Bluetooth)
                {
                    // Override Bluetooth settings with those of the station
                    connection.BluetoothType = station.BluetoothType;
                }
            }
            // Null for a null station or for a station without active connections. Otherwise it is
            // the selected connection, and a Bluetooth one carries the station's BluetoothType.
            return connection;
        }

        /// <summary>
        /// Check a connection param. If no connection param is submitted, the first usable connection is used
        /// </summary>
        /// <param name="connection">ConnectionParamObject</param>
        /// <param name="station">StationObject</param>
        /// <param name="message">Output-message</param>
        /// <returns>Paramter correct?</returns>
        public static bool CheckConnection(ConnectionParamObject connection, StationObject station, out string message)
        {
            // Stays empty whenever true is returned; on false it holds the localized reason.
            message = "";
            // In CONNECT mode, the address checks read the connection parameter, or the global
            // selected connection when none is passed. In STATION mode they read the station's fields.
            var connectionMode = ConnectionObject.Instance.ConnectionMode;
            // A mode other than Connection or Station skips every check and returns true.
            switch (connectionMode)
            {
                case ConnectionMode.Connection:
                    // Check
                    if (connection == null)
                    {
                        // A null parameter falls back to the globally selected connection, which
                        // must exist because its Type is read next.
                        connection = ConnectionParamListObject.Instance.SelectedConnection;
                    }
                    // Types without a case here, such as Serial and Radio, need no address and
                    // pass.
                    switch (connection.Type)
                    {
                        case ConnectionType.Bluetooth:
                            if (string.IsNullOrEmpty(connection.BluetoothAddress))
                            {
                                message = LanguageMng.Instance.GetString("MsgConnectionErrorNoBluetoothSelected");
                                return false;
                            }
                            break;
                        case ConnectionType.IPCall:
                            if (string.IsNullOrEmpty(connection.IPCallStationNumber))
                            {
                                message = LanguageMng.Instance.GetString("MsgConnectionErrorStationNumberNotValid");
                                return false;
                            }
                            break;
                        case ConnectionType.Socket:
                            if (string.IsNullOrEmpty(connection.SocketAddress))
                            {
                                message = LanguageMng.Instance.GetString("MsgConnectionErrorSocketAddressNotValid");
                                return false;
                            }
                            break;
                        // In Connection mode a modem is always rejected: the message says it works
                        // only through a station and names the type by the converter's display
                        // string.
                        case ConnectionType.Modem:
                            var conv = new ConnectionTypeValueConverter();
                            // Only the value is given to the converter; the target type, parameter
                            // and culture arguments are null.
                            var str = (string)conv.Convert(connection.Type, null, null, null);
                            message = string.Format(LanguageMng.Instance.GetString("MsgConnectionErrorOnlyStationConnection"), str);
                            return false;
                    }

                    // Connection param check OK
                    break;
                case ConnectionMode.Station:
                    // Check
                    if (station == null)
                    {
                        // Without a station, the selected station from the global list is used,
                        // and its connection is resolved through ConnectionOfStation, which may
                        // pick and store its first active connection. A passed station keeps the
                        // passed connection, so the caller supplies both.
                        station = StationsListObject.Instance.SelectedStation;
                        connection = ConnectionOfStation(station);
                    }

                    // Connection-Art:
                    switch (connection.Type)
                    {
                        // An IPCall link needs no station field in this mode.
                        case ConnectionType.IPCall:
                            // OK
                            break;
                        case ConnectionType.Bluetooth:
                            // In Station mode the address is read from the station, not from the
                            // connection.
                            if (string.IsNullOrEmpty(station.BluetoothAddress))
                            {
                                message = LanguageMng.Instance.GetString("MsgConnectionErrorNoBluetoothSelected");
                                return false;
                            }
                            break;
                        case ConnectionType.Socket:
                            if (string.IsNullOrEmpty(station.SocketAddress))
                            {
                                message = LanguageMng.Instance.GetString("MsgConnectionErrorSocketAddressNotValid");
                                return false;
                            }
                            break;
                        // Unlike Connection mode, a modem is allowed here as long as the station
                        // has a dial number.
                        case ConnectionType.Modem:
                            if (string.IsNullOrEmpty(station.ModemNumber))
                            {
                                message = LanguageMng.Instance.GetString("MsgConnectionErrorModemNumberNotValid");
                                return false;
                            }
                            break;
                    }
                    break;
            }
            // Reached when no check failed, including for types that have no case.
            return true;
        }

        /// <summary>
        /// Connect
        /// </summary>
        /// <param name="connection">Connection to be used</param>
        /// <param name="station">Station to connect</param>
        /// <param name="cancellationToken">Token</param>
        /// <param name="progress">Progress and info handler</param>
        /// <returns>Verbindung in Ordnung</returns>
        public static async Task<bool> Connect(ConnectionParamObject connection, StationObject station,
                                               CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            var protprog = new ProtocolProgress()
            {
                Info = LanguageMng.Instance.GetString("ProgressInitCommunication"),
            };
            // The first progress report comes before any setup, so progress must not be null.
            progress.Report(protprog);

            // Token and progress go to the shared ConnectionObject before any Connect call, so the
            // connection layer reports into them and can be cancelled by them.
            ConnectionObject.Instance.SetTokenAndProgress(cancellationToken, progress);
            // With a null connection no link is tried and false is returned.
            if (connection != null)
            {
                switch (connection.Type)
                {
                    case ConnectionType.Serial:
                        var serialParamCom = SerialParameter(connection.Port, connection);
                        // ConnectionObject.Connect yields a numeric status; only 0 counts as
                        // connected, and any other value gives false.
                        return await ConnectionObject.Instance.Connect(DataSource.serial, serialParamCom) == 0;

                    case ConnectionType.Bluetooth:
                        // When a station is given, its Bluetooth address, PIN and type take
                        // precedence over those on the connection.
                        if (station != null)
                        {
                            var paramsBluetooth = new BluetoothParams(station.BluetoothAddress, station.BluetoothPin);
                            // Use now connection and Bluetooth info
                            switch (station.BluetoothType)
                            {
                                // The Bluetooth type picks the classic or the LE data source with
                                // the same parameters; any other type leaves the switch and ends
                                // in false.
                                case BluetoothTypes.Bluetooth:
                                    return await ConnectionObject.Instance.Connect(DataSource.bluetooth, paramsBluetooth) == 0;
                                case BluetoothTypes.BluetoothLE:
                                    return await ConnectionObject.Instance.Connect(DataSource.bluetoothle, paramsBluetooth) == 0;
                            }
                        }
                        else if (connection != null)
                        {
                            var paramsBluetooth = new BluetoothParams(connection.BluetoothAddress, connection.BluetoothPin);
                            // Use now connection and Bluetooth info
                            switch (connection.BluetoothType)
                            {
                                case BluetoothTypes.Bluetooth:
                                    return await ConnectionObject.Instance.Connect(DataSource.bluetooth, paramsBluetooth) == 0;
                                case BluetoothTypes.BluetoothLE:
                                    return await ConnectionObject.Instance.Connect(DataSource.bluetoothle, paramsBluetooth) == 0;
                            }
                        }
                        break;

                    case ConnectionType.IPCall:
                        if (station != null)
                        {
                            // Server and port always come from the connection, even with a
                            // station; only the registration data comes from the station.
                            var paramsSocket = new SocketParams(connection.IPCallServer, System.Convert.ToInt32(connection.IPCallPort));
                            // The configured timeout is multiplied by 1000, so 30 becomes 30000.
                            // The IMSI is replaced by a fixed literal when the station has none,
                            // and an integer Melvato ID is sent zero-padded to eight digits, so
                            // 4711 becomes "00004711".
                            var paramsRegStation = new RegisterInformation()
                            {
                                IMSI = string.IsNullOrEmpty(station.IPCallIMSI) ? "123lazy159empty" : station.IPCallIMSI,
                                timeout = ConfigObject.Instance.IPCallConnectTimeOut * 1000,
                                StationID = station.StationNumber,
                                SerialNr = station.MelvatoID.ToString("D8")
                            };
                            return await ConnectionObject.Instance.Connect(DataSource.ip_call, paramsSocket, paramsRegStation) == 0;
                        }
                        else if (connection != null)
                        {
                            var paramsSocket = new SocketParams(connection.IPCallServer, System.Convert.ToInt32(connection.IPCallPort));
                            // This is the same registration as above, but every value comes from
                            // the connection's IPCall fields.
                            var paramsRegStation = new RegisterInformation()
                            {
                                IMSI = string.IsNullOrEmpty(connection.IPCallIMSI) ? "123lazy159empty" : connection.IPCallIMSI,
                                timeout = ConfigObject.Instance.IPCallConnectTimeOut * 1000,
                                StationID = connection.IPCallStationNumber,
                                SerialNr =
                                    connection.IPCallMelvatoID.ToString("D8")
                            };
                            return await ConnectionObject.Instance.Connect(DataSource.ip_call, paramsSocket, paramsRegStation) == 0;
                        }
                        break;

                    case ConnectionType.Socket:
                        if (station != null)
                        {
                            // The station's socket address and port are preferred over the
                            // connection's.
                            var paramsSocket = new SocketParams(station.SocketAddress, System.Convert.ToInt32(station.SocketPort));
                            return await ConnectionObject.Instance.Connect(DataSource.socket, paramsSocket) == 0;
                        }
                        else if (connection != null)
                        {
                            var paramsSocket = new SocketParams(connection.SocketAddress, System.Convert.ToInt32(connection.SocketPort));
                            return await ConnectionObject.Instance.Connect(DataSource.socket, paramsSocket) == 0;
                        }
                        break;

                    case ConnectionType.Modem:
                        // A modem dial needs a station for its number; without one the case breaks
                        // and false is returned.
                        if (station != null)
                        {
                            var paramsSerial = SerialParameter(connection.Port, connection);
                            // Line settings, init string and prefix come from the connection, and
                            // only the dial number comes from the station. A carriage return is
                            // appended to the init string and to the number, so "0123" is dialled
                            // as "0123" followed by CR, while the prefix is passed unchanged.
                            var paramsModem = new ModemInformation()
                            {
                                InitString = connection.ModemInit + "\r",
                                DialPrefix = connection.ModemPrefix,
                                DialNumber = station.ModemNumber + "\r",
                                GenerousOverallTimeoutSeconds = 60, //=60s
                                DialInWait = 50000, //=50s
                                PostHangupWait = 2000, //=2s
                                PreInitWait = 1, //=1ms
                                WaitForHangup = true
                            };
                            return await ConnectionObject.Instance.Connect(DataSource.modem, paramsSerial, paramsModem) == 0;
                        }
                        break;
                    case ConnectionType.Radio:
                        // Radio opens through the plain serial data source; its fixed line
                        // settings come from SerialParameter.
                        var serialParamLazy = SerialParameter(connection.Port, connection);
                        return await ConnectionObject.Instance.Connect(DataSource.serial, serialParamLazy) == 0;
                }
            }

            // Reached for a null connection, an unlisted type, a modem link without a station, or
            // an unlisted Bluetooth type.
            return false;
        }

        /// <summary>
        /// Builds serial line settings for Serial, Modem and Radio connections. The port is used as
        /// passed rather than read from the connection, and the callers here pass connection.Port.
        /// A null connection or any other type returns null.
        /// </summary>
        public static SerialParams SerialParameter(byte port, ConnectionParamObject connection)
        {
            if (connection != null)
            {
                switch (connection.Type)
                {
                    case ConnectionType.Serial:
                        // Baud rate and both handshake flags come from the connection; parity and
                        // stop bits are set from the combined enum below.
                        var serialParams = new SerialParams(port, connection.BaudRate)
                        {
                            handshake_hardware = connection.RTSCTS,
                            handshake_software = connection.XonXoff
                        };

                        // Maps the combined enum to the numeric stop-bit count (1 or 2) and parity
                        // code (0 none, 1 odd, 2 even). For example, EvenParityOneStopBit gives
                        // stopbits 1 and parity 2.
                        switch (connection.ParityStopBits)
                        {
                            case ConnectionParityStopBits.NoParityOneStopBit:
                                serialParams.stopbits = 1; //stop bits, 1 or 2 
                                serialParams.parity = 0; //1 odd parity 2 for even parity
                                break;

                            case ConnectionParityStopBits.NoParityTwoStopBits:
                                serialParams.stopbits = 2; //stop bits, 1 or 2
                                serialParams.parity = 0; //0 = no parity
                                break;

                            case ConnectionParityStopBits.EvenParityOneStopBit:
                                serialParams.stopbits = 1; //stop bits, 1 or 2 
                                serialParams.parity = 2; //1 odd parity 2 for even parity
                                break;

                            case ConnectionParityStopBits.OddParityOneStopBit:
                                serialParams.stopbits = 1; //stop bits, 1 or 2 
                                serialParams.parity = 1; //1 odd parity 2 for even parity
                                break;

                            // Any unlisted value falls back to one stop bit without parity.
                            default:
                                serialParams.stopbits = 1; //stop bits, 1 or 2 
                                serialParams.parity = 0; //0 = no parity
                                break;
                        }
                        return serialParams;

                    case ConnectionType.Modem:
                        // Modem lines set only port and baud rate; every other setting keeps the
                        // SerialParams default.
                        return new SerialParams(port, connection.BaudRate);

                    case ConnectionType.Radio:
                        // Radio settings are fixed regardless of the connection's handshake and
                        // parity fields: 8 data bits, 1 stop bit, no parity, no handshake and RTS
                        // disabled.
                        return new SerialParams(port, connection.BaudRate)
                        {
                            handshake_hardware = false,
                            handshake_software = false,
                            databits = 8,
                            stopbits = 1, //stop bits, 1 or 2 
                            parity = 0, //0 = no parity
                            rtsdisabled = true
                        };
                }
            }
            return null;
        }
    }
}

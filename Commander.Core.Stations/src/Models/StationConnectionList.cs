/*
 * Keeps one station's set of connections in two maps: ConnectionObjects holds the parameter
 * objects the station actually uses, and a private map of StationConnection entries, rebuilt by
 * ConnectionsUpdate, covers every globally known connection plus any station-only one, with Active
 * marking those the station uses. ConnectionsActivation is the usual entry point: it edits
 * ConnectionObjects from an entry's flags, settles the default, then rebuilds. Default and
 * selection are tracked by ID, and the default setter falls back to the first active entry by
 * label when given an unknown ID. Derived lists and availability flags are recomputed from the
 * map, not stored.
 */
using System;
using Commander.Core.Connections.Helper.Constants;
using System.Collections.Generic;
using Commander.Core.Connections.Models;
using System.Collections.ObjectModel;
using System.Linq;
using MvvmCross.ViewModels;

namespace Commander.Core.Stations.Models
{
    public class StationConnectionList : MvxNotifyPropertyChanged
    {
        #region Variables + Properties
        /// <summary>
        /// Station-owned connections keyed by ID; changing this does not touch the display map
        /// until ConnectionsUpdate runs.
        /// </summary>
        private Dictionary<Guid, ConnectionParamObject> _connectionobjects;
        public Dictionary<Guid, ConnectionParamObject> ConnectionObjects
        {
            get => _connectionobjects;
            set
            {
                _connectionobjects = value;
            }
        }

        /// <summary>
        /// Display entries keyed by connection ID; only ConnectionsUpdate fills it, so it is empty
        /// until the first rebuild.
        /// </summary>
        private readonly Dictionary<Guid, StationConnection> _connections;
        public ObservableCollection<StationConnection> Connections
        {
            get
            {
                // Builds a fresh collection on each read, ordered by Label; its entries are the
                // same objects as in the map, so setting a flag on one changes the map's entry
                // too.
                return new ObservableCollection<StationConnection>(_connections.OrderBy(x => x.Value.Label).ToDictionary(x => x.Key, x => x.Value).Values);
            }
        }

        public ObservableCollection<StationConnection> ActiveConnections
        {
            get
            {
                // Subset of Connections with Active set, keeping the label order.
                return new ObservableCollection<StationConnection>(GetActiveConnections(Connections));
            }
        }

        private Guid _defaultconnectionid = Guid.Empty;
        public Guid DefaultConnectionID
        {
            get => _defaultconnectionid;
            set
            {
                // Assigning the current value does nothing, so the Default flags are not refreshed
                // in that case.
                if (_defaultconnectionid != value)
                {
                    // A known ID becomes the default; each entry's Default flag is reset to match,
                    // and the selection follows the new default.
                    if (_connections.ContainsKey(value))
                    {
                        _defaultconnectionid = value;
                        foreach (StationConnection conn in Connections)
                        {
                            if (conn.Connection.ID == _defaultconnectionid)
                            {
                                conn.Default = true;
                            }
                            else
                            {
                                conn.Default = false;
                            }
                        }
                        SelectedConnectionID = value;
                        return;
                    }
                    else
                    {
                        // An unknown ID, Guid.Empty included, is replaced by the first active
                        // entry in label order through a recursive set, which ends because that ID
                        // is known. For example, setting Empty with active entries "Alpha" and
                        // "Beta" makes Alpha's ID the default, so Empty is kept only when no entry
                        // is active.
                        foreach (StationConnection conn in ActiveConnections)
                        {
                            DefaultConnectionID = conn.Connection.ID;
                            return;
                        }
                    }

                    // Reached only when no entry is active.
                    _defaultconnectionid = Guid.Empty;
                }
            }
        }

        public ConnectionType DefaultConnectionType
        {
            // Returns None when there is no default or its ID is not in the map.
            get => _connections.ContainsKey(_defaultconnectionid) ? _connections[_defaultconnectionid].Connection.Type : ConnectionType.None;
        }

        private Guid _selectedconnectionid = Guid.Empty;
        public Guid SelectedConnectionID
        {
            get => _selectedconnectionid;
            set
            {
                // Any new ID is stored, even one not in the map, and every property is raised
                // because SelectedConnection derives from it.
                if (_selectedconnectionid != value)
                {
                    if (_connections.ContainsKey(value))
                    {
                        _selectedconnectionid = value;
                    }
                    else
                    {
                        _selectedconnectionid = value;
                    }
                    RaiseAllPropertiesChanged();
                }
            }
        }

        public StationConnection SelectedConnection
        {
            // Null when the selected ID is Empty or not in the map.
            get => _connections.ContainsKey(SelectedConnectionID) ? _connections[SelectedConnectionID] : null;
            set
            {
                // Null, already selected or unknown entries are ignored, so an entry object from
                // another list is matched by its ID only.
                if (value != null && SelectedConnectionID != value.Connection.ID && _connections.ContainsKey(value.Connection.ID))
                {
                    SelectedConnectionID = value.Connection.ID;
                }
            }
        }

        /// <summary>
        /// The four availability flags are set by ConnectionsUpdate and are true when the station
        /// uses at least one connection of that type.
        /// </summary>
        private bool _bluetoothavailable;
        public bool BluetoothAvailable
        {
            get => _bluetoothavailable;
            set
            {
                if (_bluetoothavailable != value)
                {
                    _bluetoothavailable = value;
                    RaisePropertyChanged(() => BluetoothAvailable);
                }
            }
        }

        private bool _ipcallavailable;
        public bool IPCallAvailable
        {
            get => _ipcallavailable;
            set
            {
                if (_ipcallavailable != value)
                {
                    _ipcallavailable = value;
                    RaisePropertyChanged(() => IPCallAvailable);
                }
            }
        }

        private bool _socketavailable;
        public bool SocketAvailable
        {
            get => _socketavailable;
            set
            {
                if (_socketavailable != value)
                {
                    _socketavailable = value;
                    RaisePropertyChanged(() => SocketAvailable);
                }
            }
        }

        private bool _modemavailable;
        public bool ModemAvailable
        {
            get => _modemavailable;
            set
            {
                if (_modemavailable != value)
                {
                    _modemavailable = value;
                    RaisePropertyChanged(() => ModemAvailable);
                }
            }
        }
        #endregion

        #region Constructors
        public StationConnectionList()
        {
            _connectionobjects = new Dictionary<Guid, ConnectionParamObject>();
            _connections = new Dictionary<Guid, StationConnection>();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns false and changes nothing on a duplicate ID. Only ConnectionObjects changes
        /// here; the display map gains the entry at the next ConnectionsUpdate.
        /// </summary>
        public bool AddConnection(ConnectionParamObject connection)
        {
            if (!ConnectionObjects.ContainsKey(connection.ID))
            {
                ConnectionObjects.Add(connection.ID, connection);
                RaisePropertyChanged(() => Connections);
                RaisePropertyChanged(() => ActiveConnections);
                return true;
            }
            return false;
        }

        public StationConnection StationConnectionFromType(ConnectionType type)
        {
            // Returns the first entry of the given type in map order, active or not, or null when
            // none matches.
            foreach(KeyValuePair<Guid, StationConnection> conn in _connections)
            {
                if (conn.Value.Connection.Type == type)
                {
                    return conn.Value;
                }
            }
            return null;
        }

        public StationConnection StationConnectionSerialFromPortAndBaudRate(byte port, int baudrate, ConnectionParamObject checkconnection)
        {
            foreach (KeyValuePair<Guid, StationConnection> conn in _connections)
            {
                // Serial links are stored under ConnectionType.Serial. A null checkconnection matches
                // on port and baud rate alone.
                if (conn.Value.Connection.Type == ConnectionType.Serial && conn.Value.Connection.Port == port && conn.Value.Connection.BaudRate == baudrate)
                {
                    if (checkconnection == null)
                    {
                        return conn.Value;
                    }
                    // Otherwise the RTS/CTS, Xon/Xoff and parity/stop-bit settings must match too;
                    // a mismatch keeps the search going, so a later entry on the same port and
                    // rate can still match.
                    if(conn.Value.Connection.RTSCTS == checkconnection.RTSCTS && conn.Value.Connection.XonXoff == checkconnection.XonXoff && conn.Value.Connection.ParityStopBits == checkconnection.ParityStopBits)
                    {
                        return conn.Value;
                    }
                }
            }
            return null;
        }

        public void CopyFrom(StationConnectionList copyfrom)
        {
            // A null source leaves this list untouched.
            if (copyfrom != null)
            {
                // This station's connections are replaced by the source's.
                ConnectionObjects.Clear();
                foreach(KeyValuePair<Guid, ConnectionParamObject> connobj in copyfrom.ConnectionObjects)
                {
                    AddConnection(connobj.Value);
                }
                // Each source entry is replayed through ConnectionsActivation, so its Active and
                // Default flags add or remove the connection and can set the default; every call
                // also rebuilds the map.
                foreach(StationConnection conn in copyfrom.Connections)
                {
                    ConnectionsActivation(conn);
                }
                // Rebuilds once more so the map and its flags reflect the final ConnectionObjects.
                ConnectionsUpdate();
                DefaultConnectionID = copyfrom.DefaultConnectionID;
                // Clearing first makes the next assignment a change even when both IDs match, so
                // the setter runs and raises its notifications.
                SelectedConnectionID = Guid.Empty;
                SelectedConnectionID = copyfrom.SelectedConnectionID;
                RaiseAllPropertiesChanged();
            }
        }

        internal void ConnectionsUpdate()
        {
            // Every global connection gets a fresh entry that is inactive, managed and not
            // default. Entries from before the rebuild are dropped, so references held to them no
            // longer sit in the map.
            _connections.Clear();
            foreach (KeyValuePair<Guid, ConnectionParamObject> conobj in ConnectionParamListObject.Instance.ConnectionObjects)
            {
                StationConnection stconn = new StationConnection(conobj.Value);
                _connections.Add(conobj.Key, stconn);
            }

            bool bluetoothavailable = false;
            bool ipcallavailable = false;
            bool socketavailable = false;
            bool modemavailable = false;
            // Marks each station connection active; one missing from the global list is added as
            // an unmanaged, active entry.
            foreach (KeyValuePair<Guid, ConnectionParamObject> connobj in ConnectionObjects)
            {
                if (_connections.ContainsKey(connobj.Key))
                {
                    _connections[connobj.Key].Active = true;
                }
                else
                {
                    StationConnection stconn = new StationConnection(connobj.Value)
                    {
                        Active = true,
                        Managed = false,
                    };
                    _connections.Add(connobj.Key, stconn);
                }
                // Serial and other types set no availability flag.
                switch (connobj.Value.Type)
                {
                    case ConnectionType.Bluetooth:
                        bluetoothavailable = true;
                        break;
                    case ConnectionType.IPCall:
                        ipcallavailable = true;
                        break;
                    case ConnectionType.Socket:
                        socketavailable = true;
                        break;
                    case ConnectionType.Modem:
                        modemavailable = true;
                        break;
                }
            }

            // Flags are computed into locals first, so each property is set once and notifies only
            // if its value changed.
            BluetoothAvailable = bluetoothavailable;
            IPCallAvailable = ipcallavailable;
            SocketAvailable = socketavailable;
            ModemAvailable = modemavailable;

            // Default flags are redrawn from the stored ID, because the new entries start with
            // Default false.
            foreach(KeyValuePair<Guid, StationConnection> conn in _connections)
            {
                if (conn.Key == DefaultConnectionID)
                {
                    conn.Value.Default = true;
                }
                else
                {
                    conn.Value.Default = false;
                }
            }

            // Raises every property, since Connections, ActiveConnections and the selection all
            // depend on the rebuilt map.
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Applies an entry's Active and Default flags to ConnectionObjects and the default, then
        /// rebuilds the map and selects the entry by ID; callers set the flags first, as
        /// StationConnection's activation command does.
        /// </summary>
        public void ConnectionsActivation(StationConnection connection)
        {
            if (connection.Active)
            {
                if (!ConnectionObjects.ContainsKey(connection.Connection.ID))
                {
                    ConnectionObjects.Add(connection.Connection.ID, connection.Connection);
                }
                // An active entry marked Default takes the default; otherwise it becomes the
                // default only when none exists yet. The default setter accepts only IDs already
                // in the map and falls back to the first active entry for any other.
                if (connection.Default)
                {
                    DefaultConnectionID = connection.Connection.ID;
                }
                else if (DefaultConnectionID == Guid.Empty)
                {
                    DefaultConnectionID = connection.Connection.ID;
                }
            }
            else if (!connection.Active)
            {
                if (ConnectionObjects.ContainsKey(connection.Connection.ID))
                {
                    ConnectionObjects.Remove(connection.Connection.ID);
                }
                // Removing the default hands it to the first active entry in map order, or to
                // Empty when none is active.
                if (connection.Default)
                {
                    bool exist = false;
                    foreach (KeyValuePair<Guid, StationConnection> conn in _connections)
                    {
                        if (conn.Value.Active)
                        {
                            DefaultConnectionID = conn.Value.Connection.ID;
                            exist = true;
                            break;
                        }
                    }
                    if (!exist)
                    {
                        DefaultConnectionID = Guid.Empty;
                    }
                }
            }

            // Rebuilding after the default is set lets ConnectionsUpdate redraw every Default flag
            // from it.
            ConnectionsUpdate();
            SelectedConnection = connection;
        }

        internal void ConnectionsRemoveUnmanaged()
        {
            // Requires every key of ConnectionObjects to be in the map, as it is after
            // ConnectionsUpdate, since the indexer throws KeyNotFoundException for a missing key.
            // Keys are gathered first because removing from a dictionary while enumerating it
            // throws. Right after a rebuild all such entries are active, so removal happens only
            // once an entry's Active has been cleared afterward.
            List<Guid> remconnections = new List<Guid>();
            foreach (KeyValuePair<Guid, ConnectionParamObject> connobj in ConnectionObjects)
            {
                StationConnection stconn = _connections[connobj.Key];
                if (!stconn.Managed && !stconn.Active)
                {
                    remconnections.Add(connobj.Key);
                }
            }
            foreach(Guid remkey in remconnections)
            {
                ConnectionObjects.Remove(remkey);
            }
        }

        public bool ContainsConnectionID(Guid id)
        {
            // Checks the display map, so any globally known or station-only ID counts, active or
            // not.
            return _connections.ContainsKey(id);
        }
        #endregion

        #region Methods Filter
        private ObservableCollection<StationConnection> GetActiveConnections(ObservableCollection<StationConnection> connections)
        {
            ObservableCollection<StationConnection> list = new ObservableCollection<StationConnection>();

            foreach (var conn in connections.Where(p => FilterActive(p, true)))
            {
                list.Add(conn);
            }

            return list;
        }

        /// <summary>
        /// Null entries never count as a match.
        /// </summary>
        private bool FilterActive(StationConnection connection, bool active)
        {
            if (connection == null)
            {
                return false;
            }
            return connection.Active == active;
        }
        #endregion
    }
}

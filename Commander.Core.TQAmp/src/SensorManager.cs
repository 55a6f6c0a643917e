/*
 * Keeps a registry of sensors keyed by identifier and wires each one to a stream managed by a
 * ConnectionControl. The wireless AddSensor creates a Bluetooth stream. The serial AddSensor
 * either creates a serial stream for a port or, when sensors already use that port, shares its
 * connected stream. Both overloads open the stream if needed, start event-based reads, create a
 * Sensor and register its OnNewData and OnConnected handlers under its identifier. _portslist
 * records which identifiers share each serial port, so RemoveSensor can decide whether to drop the
 * whole connection or only one user of a shared one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Parameters;

using Commander.Core.Connections.Models;
using Commander.Core.Communication;

using MvvmCross;

namespace Commander.Core.TQAmp
{
    /// <summary>
    /// Signature for data and header events; handlers receive a snapshot of the sensor's values.
    /// </summary>
    public delegate void SensorDataEvent(object o, SensorEventArgs a);
    /// <summary>
    /// Signature for sensor error events, passing the code taken from a parsed error line.
    /// </summary>
    public delegate void SensorErrorEvent(object o, Protocol.Models.TQ.TQErrorCodes errorcodes);

    public class SensorManager : IDisposable
    {
        /// <summary>
        /// Every added sensor, keyed by identifier; Dictionary.Add in AddSensor rejects a duplicate
        /// identifier.
        /// </summary>
        protected Dictionary<string, Sensor> _sensors;
        /// <summary>
        /// Maps a serial port number to the identifiers sharing that port's stream. A port can keep
        /// an empty list after its last sensor is removed or after an open fails.
        /// </summary>
        private readonly Dictionary<byte, List<string>> _portslist;
        /// <summary>
        /// Assigned once in the constructor and used by every add, remove and lookup.
        /// </summary>
        private readonly ConnectionControl _control;

        /// <summary>
        /// Get all Ports, that have a connection
        /// </summary>
        /// <returns>List of Ports with Connection</returns>
        public Dictionary<byte, Tuple<Base.Helpers.TQ.TQRequestModes, IStreamWrapper>> ConnectedPorts
        {
            // For each port with at least one identifier, reports the request mode of the first
            // identifier's sensor and that identifier's stream; ports with empty lists are
            // omitted.
            get
            {
                Dictionary<byte, Tuple<Base.Helpers.TQ.TQRequestModes, IStreamWrapper>> list = new();
                foreach (KeyValuePair<byte, List<string>> pair in _portslist)
                {
                    if (pair.Value.Count > 0)
                    {
                        //Get the Reference Stream
                        IStreamWrapper wrapper = GetConnection(pair.Value.First());

                        Sensor sensor = GetItem(pair.Value.First());

                        foreach (string item in pair.Value)
                        {
                            IStreamWrapper streamwrapper = GetConnection(item);
                            Sensor sensorref = GetItem(item);
                        }
                        list.Add(pair.Key, new Tuple<Base.Helpers.TQ.TQRequestModes, IStreamWrapper>(sensor.RequestModes, wrapper));
                    }
                }
                return list;
            }
        }

        public SensorManager()
        {
            _sensors = new Dictionary<string, Sensor>();
            _control = new ConnectionControl();
            // Set before any connection is added; the wireless AddSensor passes this value to
            // SetKeepConnectedConnection after a successful open.
            _control.KeepConnected = true;
            _portslist = new Dictionary<byte, List<string>>();
        }

        public void Dispose()
        {
            // Handlers are unregistered while the dictionary still holds the keys and sensors
            // needed to find them.
            if(_sensors != null)
            {
                foreach(KeyValuePair<string, Sensor> item in _sensors)
                {
                    _control.UnregisterIdentifierNewData(item.Key, item.Value.OnNewData);
                }
                _sensors.Clear();
            }

            if (_portslist != null)
            {
                foreach (KeyValuePair<byte, List<string>> item in _portslist)
                {
                    item.Value.Clear();
                }
                _portslist.Clear();
            }

            // Disposed last, after the unregister calls that still use it.
            _control?.Dispose();
        }

        public void Sensor_Connected(object o, DataEventArgs a)
        {
            BaseImplementerConnection source = o as BaseImplementerConnection;

        }

        public IStreamWrapper GetConnection(string identifier)
        {
            return _control.GetConnection(identifier);
        }

        public Sensor GetItem(string identifier)
        {
            if (_sensors != null)
            {
                // An unknown identifier gives null rather than an exception, so callers must check
                // the result.
                if (_sensors.ContainsKey(identifier))
                {
                    return _sensors[identifier];
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Wireless connection. Any exception, a failed open or a cancellation gives null. BLE maps
        /// to TQAmpV2 and Bluetooth to TQAmpClassic; other connection types fall back to BLE and TQAmpV2.
        /// </summary>
        public async Task<Sensor> AddSensor(Base.Helpers.TQ.TQConnectionTypes connectiontype, Base.Helpers.TQ.TQRequestModes requestmode, CancellationToken cancel, string identifier, string address, string pin)
        {
            try
            {
                // Resolve throws when no factory is registered; the catch below turns that into a
                // null result.
                IStreamFactory bluetooth = Mvx.IoCProvider.Resolve<IStreamFactory>();
                if (bluetooth != null)
                {
                    // Pairing is switched off; the pin travels together with the identifier in the
                    // parameters.
                    BluetoothParams config = new(identifier, pin)
                    {
                        pairing = false
                    };

                    DataSource source = DataSource.bluetoothle;
                    Base.Helpers.TQ.TQAmplifierTypes amplifierType = Base.Helpers.TQ.TQAmplifierTypes.TQAmpV2;

                    switch (connectiontype)
                    {
                        case Base.Helpers.TQ.TQConnectionTypes.BluetoothLE:
                            source = DataSource.bluetoothle;
                            amplifierType = Base.Helpers.TQ.TQAmplifierTypes.TQAmpV2;
                            break;
                        case Base.Helpers.TQ.TQConnectionTypes.BluetoothClassic:
                            source = DataSource.bluetooth;
                            amplifierType = Base.Helpers.TQ.TQAmplifierTypes.TQAmpClassic;
                            break;
                    }

                    // A null stream from the factory ends the call before anything is registered
                    // with the control.
                    IStreamWrapper stream = bluetooth.Create(source, config);

                    if (stream == null)
                    {
                        return null;
                    }

                    //HookUp
                    stream.OnConnected += Sensor_Connected;

                    // Cancellation is checked only after the control accepts the identifier. A
                    // cancel at that point removes the connection again, and the method returns
                    // null.
                    if (await _control.AddConnection(identifier, stream))
                    {
                        if (!cancel.IsCancellationRequested)
                        {
                            if (!stream.isConnected)
                            {
                                // Open returns 0 on success; any other value undoes the
                                // registration and returns null.
                                if (await stream.Open() != 0)
                                {
                                    //No Connection Possible
                                    stream.OnConnected -= Sensor_Connected;
                                    _control.RemoveConnection(identifier);
                                    return null;
                                }
                                else
                                {
                                    //Open/Close on keep connected
                                    _control.SetKeepConnectedConnection(identifier, _control.KeepConnected);
                                }
                            }
                            //Tell Device to Start
                            stream.StartEventBasedRead();

                            //HookDown
                            stream.OnConnected -= Sensor_Connected;

                            // Dictionary.Add throws on an identifier that is already present, and
                            // the catch turns that into null.
                            Sensor newsensor = new(amplifierType, connectiontype, requestmode, identifier, address);
                            _sensors.Add(identifier, newsensor);

                            //HookUp
                            _control.RegisterIdentifierNewData(identifier, newsensor.OnNewData);
                            // Handlers are registered under the identifier, so data the control
                            // routes for it reaches this sensor's OnNewData.
                            _control.RegisterIdentifierConnected(identifier, newsensor.OnConnected);

                            return newsensor;
                        }
                        else
                        {
                            _control.RemoveConnection(identifier);
                        }
                    }
                }
            }
            catch
            {

            }
            // Reached on any exception, a null factory, a connection the control rejects, or a
            // cancellation.
            return null;
        }

        /// <summary>
        /// Serial connection on a port; the amplifier type is always TQAmpClassic. Returns null
        /// when no usable shared stream exists, the factory gives no stream, the control rejects
        /// the identifier, or the open fails.
        /// </summary>
        public async Task<Sensor> AddSensor(Base.Helpers.TQ.TQConnectionTypes connectiontype, ConnectionParamObject connection, Base.Helpers.TQ.TQRequestModes requestmode, string identifier, string address, byte port)
        {
            try
            {
                IStreamWrapper stream = null;
                Base.Helpers.TQ.TQAmplifierTypes amplifierType = Base.Helpers.TQ.TQAmplifierTypes.TQAmpClassic;
                bool success = false;

                // The Count check also sends a port with an empty list to the create branch, for
                // example after its last sensor was removed.
                if (_portslist.ContainsKey(port) && _portslist[port].Count > 0)
                {
                    //Get the Reference Stream
                    foreach (string item in _portslist[port])
                    {
                        // The first identifier whose connection the control still returns supplies
                        // the shared stream.
                        stream = GetConnection(item);
                        if (stream != null)
                        {
                            break;
                        }
                    }

                    //Check if an Instance exists
                    if (stream == null)
                    {
                        return null;
                    }

                    //Check for Connection
                    if (!stream.isConnected)
                    {
                        // A shared stream must already be open; this branch never opens it.
                        return null;
                    }

                    success = await _control.AddMultipleConnection(identifier, stream);
                }
                else
                {
                    IStreamFactory serial = Mvx.IoCProvider.Resolve<IStreamFactory>();
                    if (serial != null)
                    {
                        // Serial settings are built from the port number and the given connection
                        // parameters.
                        SerialParams config = Communication.Helpers.Connect.ConnectHelper.SerialParameter(port, connection);
                        DataSource source = DataSource.serial;

                        stream = serial.Create(source, config);

                        if (stream == null)
                        {
                            return null;
                        }

                        //Init List
                        if (!_portslist.ContainsKey(port))
                        {
                            // The list is created before the connection is added and stays even if
                            // adding or opening fails.
                            _portslist.Add(port, new List<string>());
                        }

                        success = await _control.AddConnection(identifier, stream);
                    }
                }

                if (success)
                {
                    // A shared stream was already checked for isConnected above, so this open only
                    // runs for a newly created stream.
                    if (!stream.isConnected)
                    {
                        if (await stream.Open() != 0)
                        {
                            //No Connection Possible
                            _control.RemoveConnection(identifier);
                            return null;
                        }
                    }

                    // Recorded only after the stream is open, so a failed open leaves the
                    // identifier off the port list.
                    _portslist[port].Add(identifier);

                    //Tell Device to Start
                    stream.StartEventBasedRead();

                    //HookDown
                    stream.OnConnected -= Sensor_Connected;

                    Sensor newsensor = new(amplifierType, connectiontype, requestmode, identifier, address);
                    _sensors.Add(identifier, newsensor);

                    //HookUp
                    _control.RegisterIdentifierNewData(identifier, newsensor.OnNewData);
                    _control.RegisterIdentifierConnected(identifier, newsensor.OnConnected);

                    return newsensor;
                }
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Removes the identifier from every port list, unregisters its handlers and drops its
        /// connection. Returns the control's result, or true when there is no control.
        /// </summary>
        public bool RemoveSensor(string identifier)
        {
            // Stays true unless a port still has other identifiers after the removal; an
            // identifier on no port, such as a wireless sensor, keeps it true.
            bool removeallportStreams = true;

            //Remove Item from PortList
            foreach(KeyValuePair<byte, List<string>> item in _portslist)
            {
                //Check if Port Contains Identifier
                if (item.Value.Contains(identifier))
                {
                    item.Value.Remove(identifier);
                    // Example: port 3 holds a and b. Removing a leaves b, so the shared stream
                    // stays and RemoveMultipleConnection runs. Removing b later empties the list,
                    // and RemoveConnection runs.
                    if (item.Value.Count > 0) {
                        removeallportStreams = false;
                    }
                }
            }

            //Unhook the Sensor
            if(_sensors.ContainsKey(identifier))
            {
                //HookDown
                _control.UnregisterIdentifierNewData(identifier, _sensors[identifier].OnNewData);
                _control.UnregisterIdentifierConnected(identifier, _sensors[identifier].OnConnected);

                _sensors.Remove(identifier);
            }

            if (_control != null)
            {
                if (removeallportStreams)
                {
                    // Last user of the stream, or a sensor on no port, so the whole connection is
                    // removed.
                    return _control.RemoveConnection(identifier);
                }
                else
                {
                    return _control.RemoveMultipleConnection(identifier);
                }
            }
            return true;
        }
    }
}

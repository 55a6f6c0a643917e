/*
 * Keeps an in-memory set of measurement sensor entries keyed by Guid. The set is seeded from the
 * database sensor list when constructed, and devices found over Bluetooth, radio and USB are
 * merged into it. Each Add method either updates a matching entry, setting its connection types,
 * ports and Found flag and saving changed database sensors through
 * TracerCommunicationCommands.SaveSensor, or adds a new entry. The list properties build a fresh
 * sorted or filtered collection on every read, several of them using the current measurement mode
 * from the TracerMeasurementDialogObject singleton. Selection is stored as a Guid, and per-port
 * request lists are created by AddRequest before they can be started, stopped or trimmed.
 */
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.TQ.Sensor;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Tracer.Helpers.MeasurementSensor;
using Commander.Core.Tracer.Helpers.MeasurementSensor.Constants;
using MvvmCross;
using MvvmCross.ViewModels;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Commander.Core.Tracer.Helpers.Communication;
using Melvato.Core.Connection;
using Melvato.Core.Common.Helpers.Values;
using System.Diagnostics.CodeAnalysis;

namespace Commander.Core.Tracer.Models
{
    public class MeasurementSensorListObject : MvxNotifyPropertyChanged, IDisposable
    {
        #region Public Properties

        /// <summary>
        /// Returns the backing dictionary itself, so callers that change it change this list
        /// directly, and no property change is raised for such changes.
        /// </summary>
        public Dictionary<Guid, MeasurementSensorObject> MeasurementSensorObjects
        {
            get { return _measurementsensorobjects; }
        }

        public ObservableCollection<MeasurementSensorObject> MeasurementSensors
        {
            // Every read copies the dictionary values into a new collection sorted by Label, then
            // DeviceID, then measurement mode. Callers get a snapshot that later Add calls do not
            // update.
            get {return GetSortedMeasurementSensors(new ObservableCollection<MeasurementSensorObject>(_measurementsensorobjects.Values)); }
        }

        public ObservableCollection<MeasurementSensorObject> FoundMeasurementSensors
        {
            // Keeps only entries marked Found whose measurement mode passes
            // FilterTQMeasurementMode for the dialog's current mode.
            get { return GetFilteredFoundMeasurementSensors(MeasurementSensors); }
        }

        public ObservableCollection<MeasurementSensorObject> ManagementMeasurementSensors
        {
            get
            {
                // In management mode every entry is listed; otherwise only the found entries that
                // fit the current measurement mode.
                if (TracerMeasurementDialogObject.Instance.FlagManagement)
                {
                    return MeasurementSensors;
                }
                else
                {
                    return FoundMeasurementSensors;
                }
            }
        }

        /// <summary>
        /// Built from the sorted snapshot, so connected entries keep the Label, DeviceID, mode
        /// order.
        /// </summary>
        public ObservableCollection<MeasurementSensorObject> ConnectedMeasurementSensors
        {
            get { return GetFilteredConnectedMeasurementSensors(MeasurementSensors); }
        }

        public ObservableCollection<MeasurementSensorObject> AutoConnectMeasurementSensors
        {
            get { return GetFilteredAutoConnectMeasurementSensors(MeasurementSensors); }
        }

        /// <summary>
        /// An id that is not a key in the dictionary is stored as Guid.Empty. Notifications are
        /// raised only when the incoming value differs from the stored one. For example, setting an
        /// unknown id while Guid.Empty is stored still enters the branch, stores Guid.Empty again
        /// and raises both notifications.
        /// </summary>
        public Guid SelectedID
        {
            get { return _selectedid; }

            set
            {
                if (_selectedid != value)
                {
                    if (MeasurementSensorObjects.ContainsKey(value))
                    {
                        _selectedid = value;
                    }
                    else
                    {
                        _selectedid = Guid.Empty;
                    }

                    RaisePropertyChanged(() => SelectedID);
                    RaisePropertyChanged(() => SelectedMeasurementSensor);
                }
            }
        }

        /// <summary>
        /// Returns null when SelectedID is Guid.Empty or its entry is no longer in the dictionary.
        /// </summary>
        public MeasurementSensorObject SelectedMeasurementSensor
        {
            get
            {
                if (_measurementsensorobjects.ContainsKey(SelectedID))
                {
                    return _measurementsensorobjects[SelectedID];
                }
                else
                {
                    return null;
                }
            }

            // Selecting an entry whose Mode is still NotInitialized runs its ConnectCommand, so
            // selecting a sensor is enough to start a connection attempt. Setting null clears the
            // selection.
            set
            {
                if (value != null)
                {
                    SelectedID = value.ID;

                    if (SelectedMeasurementSensor.Mode == MeasurementSensorMode.NotInitialized)
                    {
                        SelectedMeasurementSensor.ConnectCommand.Execute();
                    }
                }
                else
                {
                    SelectedID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Reads the connected sensors of the list held by TracerMeasurementDialogObject.Instance,
        /// not of this instance. It keeps the device address only of sensors whose module and
        /// amplifier types give the Serial request mode.
        /// </summary>
        public List<string> ConnectedSerialAddresses
        {
            get
            {
                var list = new List<string>();

                foreach (MeasurementSensorObject measurementsensor in TracerMeasurementDialogObject.Instance.MeasurementSensorList.ConnectedMeasurementSensors)
                {
                    if (TQSensorHelpers.RequestMode(measurementsensor.ModuleType, measurementsensor.AmplifierType) == TQRequestModes.Serial)
                    {
                        list.Add(measurementsensor.DeviceAddress);
                    }
                }

                return list;
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// The main store, keyed by each entry's own ID. It is filled by the constructor and by the
        /// Add methods.
        /// </summary>
        private readonly Dictionary<Guid, MeasurementSensorObject> _measurementsensorobjects = new Dictionary<Guid, MeasurementSensorObject>();

        /// <summary>
        /// Guid.Empty means that nothing is selected.
        /// </summary>
        private Guid _selectedid = Guid.Empty;

        /// <summary>
        /// One request list per port number. AddRequest creates a port's list the first time it
        /// sees that port.
        /// </summary>
        private readonly Dictionary<byte, TracerRequestListObject> _portrequestlist = new Dictionary<byte, TracerRequestListObject>();

        #endregion

        #region Constructions

        /// <summary>
        /// Entries reflect the database sensor list as it is at construction time. Sensors added to
        /// the database afterwards are not picked up here.
        /// </summary>
        public MeasurementSensorListObject()
        {
            InitDataSensors();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only empties the two dictionaries. Nothing is called on the entries or on the request
        /// lists themselves.
        /// </summary>
        public void Dispose()
        {
            _measurementsensorobjects.Clear();

            _portrequestlist.Clear();
        }

        /// <summary>
        /// Classic and LE devices are mapped to their connection types, and any other type returns
        /// without adding anything. deviceid keeps uint.MaxValue as the "no id" value unless a
        /// classic device name yields one.
        /// </summary>
        public void AddBluetoothDevice(IDiscoveredDevice bluetoothdevice)
        {
            TQConnectionTypes connectiontype;
            uint deviceid = uint.MaxValue;

            switch (bluetoothdevice.Type)
            {
                case BluetoothType.classic:
                {
                    connectiontype = TQConnectionTypes.BluetoothClassic;

                    // Case-insensitive prefix check. Eight characters are removed from the front
                    // (the six of "TQ-Amp" plus two more), and the rest is parsed as hex only when
                    // exactly eight characters remain. For example, a 16-character name leaves 8
                    // characters and is parsed, while a 15-character name leaves 7 and keeps
                    // uint.MaxValue.
                    if (bluetoothdevice.Name.StartsWith("TQ-Amp", StringComparison.OrdinalIgnoreCase))
                    {
                        string deviceidtext = bluetoothdevice.Name.Remove(0, "TQ-Amp".Length + 2);
                        if (deviceidtext.Length == 8)
                        {
                            deviceid = ValueHelper.HexStrToUInt(deviceidtext);
                        }
                    }
                }

                break;

                case BluetoothType.le:
                {
                    connectiontype = TQConnectionTypes.BluetoothLE;
                }

                break;

                default:
                {
                    return;
                }
            }

            // Passes allsensors as true, so every matching entry is updated, not just the first.
            AddBluetoothDevice(connectiontype, deviceid, bluetoothdevice.Address.ToString(), true);
        }

        /// <summary>
        /// An entry matches by ordinal-equal Bluetooth address. For classic devices with a known id
        /// (not uint.MaxValue) it can also match by equal DeviceID. When no entry matches, a new
        /// one is added.
        /// </summary>
        public void AddBluetoothDevice(TQConnectionTypes connectiontype, uint deviceid, string bluetoothaddress, bool allsensors)
        {
            var found = false;

            foreach (KeyValuePair<Guid, MeasurementSensorObject> keyvaluepair in _measurementsensorobjects)
            {
                var match = false;
                MeasurementSensorObject measurementsensor = keyvaluepair.Value;

                if (measurementsensor.BluetoothAddress.Equals(bluetoothaddress, StringComparison.Ordinal))
                {
                    match = true;
                }
                else if (connectiontype == TQConnectionTypes.BluetoothClassic && !deviceid.Equals(uint.MaxValue))
                {
                    if (measurementsensor.DeviceID.Equals(deviceid))
                    {
                        match = true;
                    }
                }

                if (match)
                {
                    // When the dialog is in Fluorescence or Photosynthesis mode, a candidate whose
                    // own mode differs is dropped. In any other dialog mode, the mode of the entry
                    // is not checked.
                    TQMeasurementModes tqmeasurementmode = TracerMeasurementDialogObject.Instance.Measurement.MeasurementSetup.TQMeasurementMode;
                    switch (tqmeasurementmode)
                    {
                        case TQMeasurementModes.Fluorescence:
                        case TQMeasurementModes.Photosynthesis:
                        {
                            if (measurementsensor.TQMeasurementMode != TracerMeasurementDialogObject.Instance.Measurement.MeasurementSetup.TQMeasurementMode)
                            {
                                match = false;
                            }
                        }

                        break;
                    }
                }

                if (match)
                {
                    found = true;

                    if (connectiontype == TQConnectionTypes.BluetoothClassic)
                    {
                        // Switching an entry to classic Bluetooth from another connection type
                        // resets its list of connection types. USB is kept if it was present, and
                        // every other type is removed.
                        if (measurementsensor.ConnectionType != connectiontype)
                        {
                            bool connectiontypeusb = measurementsensor.ConnectionTypesList.ContainsKey(TQConnectionTypes.USB);

                            measurementsensor.ConnectionTypesList.Clear();

                            if (connectiontypeusb)
                            {
                                measurementsensor.ConnectionTypesList.Add(TQConnectionTypes.USB, new TQConnectionTypeValueConverter().Convert(TQConnectionTypes.USB, null, null, null) as string);
                            }
                        }

                        // The stored address is replaced only while the entry is not yet
                        // initialised. This applies when the match came from the DeviceID rather
                        // than the address.
                        if (measurementsensor.Mode == MeasurementSensorMode.NotInitialized)
                        {
                            if (measurementsensor.BluetoothAddress != bluetoothaddress)
                            {
                                measurementsensor.BluetoothAddress = bluetoothaddress;
                            }
                        }
                    }

                    // The value converter supplies the display text stored for each connection
                    // type. The ContainsKey check keeps the dictionary Add from meeting a
                    // duplicate key.
                    if (!measurementsensor.ConnectionTypesList.ContainsKey(connectiontype))
                    {
                        measurementsensor.ConnectionTypesList.Add(connectiontype, new TQConnectionTypeValueConverter().Convert(connectiontype, null, null, null) as string);
                    }

                    measurementsensor.ConnectionType = connectiontype;

                    measurementsensor.Found = true;

                    // Every database sensor with the same Bluetooth address is switched to the
                    // Bluetooth module type. SaveSensor is called only for sensors whose module
                    // type actually changed. This loop runs once for each matched entry.
                    if (connectiontype == TQConnectionTypes.BluetoothClassic)
                    {
                        foreach (TQSensorObject sensor in DatabaseListModel.Instance.TQSensorsList.Sensors)
                        {
                            if (sensor.BluetoothAddress.Equals(bluetoothaddress, StringComparison.Ordinal))
                            {
                                var ok = false;

                                if (sensor.ModuleType != TQModuleTypes.Bluetooth)
                                {
                                    sensor.ModuleType = TQModuleTypes.Bluetooth;
                                    ok = true;
                                }

                                if (ok)
                                {
                                    TracerCommunicationCommands.SaveSensor(sensor);
                                }
                            }
                        }
                    }

                    // With allsensors false, the loop stops after the first matching entry.
                    if (!allsensors)
                    {
                        break;
                    }
                }
            }

            if (found)
            {
                return;
            }

            // No entry matched. The new entry takes the dialog's current measurement mode and
            // fluorescence mode None.
            var measurementsensor1 = new MeasurementSensorObject(connectiontype, bluetoothaddress, deviceid, TracerMeasurementDialogObject.Instance.Measurement.MeasurementSetup.TQMeasurementMode, TQFluorescenceModes.None);

            _measurementsensorobjects.Add(measurementsensor1.ID, measurementsensor1);
        }

        /// <summary>
        /// Looks up an entry by device id, measurement mode and fluorescence mode. A found entry is
        /// switched to radio with the same reset of connection types used for classic Bluetooth.
        /// The port is written to the entry, to the passed sensor and to the database copy.
        /// </summary>
        public void AddRadioDevice(TQSensorObject sensor, byte port)
        {
            TQModuleTypes moduletype = TQModuleTypes.Radio;
            TQConnectionTypes connectiontype = TQConnectionTypes.Radio;

            MeasurementSensorObject measurementsensor = ExistingMeasurementSensor(sensor);

            if (measurementsensor != null)
            {
                if (measurementsensor.ConnectionType != connectiontype)
                {
                    bool connectiontypeusb = measurementsensor.ConnectionTypesList.ContainsKey(TQConnectionTypes.USB);

                    measurementsensor.ConnectionTypesList.Clear();

                    if (connectiontypeusb)
                    {
                        measurementsensor.ConnectionTypesList.Add(TQConnectionTypes.USB, new TQConnectionTypeValueConverter().Convert(TQConnectionTypes.USB, null, null, null) as string);
                    }
                }

                if (!measurementsensor.ConnectionTypesList.ContainsKey(connectiontype))
                {
                    measurementsensor.ConnectionTypesList.Add(connectiontype, new TQConnectionTypeValueConverter().Convert(connectiontype, null, null, null) as string);
                }

                measurementsensor.ConnectionType = connectiontype;

                measurementsensor.RadioPort = port;

                measurementsensor.Found = true;

                sensor.RadioPort = port;

                // The database copy is saved only when its device address, radio channel or module
                // type differed. These values are taken from the passed sensor, except the module
                // type, which is forced to Radio.
                if (DatabaseListModel.Instance.TQSensorsList.SensorObjects.ContainsKey(sensor.SensorID))
                {
                    TQSensorObject dbsensor = DatabaseListModel.Instance.TQSensorsList.SensorObjects[sensor.SensorID];

                    var ok = false;

                    // The port is assigned without setting ok, so a change of port alone does not
                    // lead to a SaveSensor call.
                    dbsensor.RadioPort = port;

                    if (dbsensor.DeviceAddress != sensor.DeviceAddress)
                    {
                        dbsensor.DeviceAddress = sensor.DeviceAddress;
                        ok = true;
                    }

                    if (dbsensor.RadioChannel != sensor.RadioChannel)
                    {
                        dbsensor.RadioChannel = sensor.RadioChannel;
                        ok = true;
                    }

                    if (dbsensor.ModuleType != moduletype)
                    {
                        dbsensor.ModuleType = moduletype;
                        ok = true;
                    }

                    if (ok)
                    {
                        TracerCommunicationCommands.SaveSensor(dbsensor);
                    }
                }

                // Raises notifications for every property of the entry, because several of its
                // properties were set above.
                measurementsensor.RaiseAllPropertiesChanged();
            }
            else
            {
                // The new entry keeps the module type of the passed sensor as it is. Only the
                // connection type is Radio.
                var measurementsensor1 = new MeasurementSensorObject(sensor.Label, sensor.DeviceID, port, sensor.DeviceAddress, sensor.RadioChannel, sensor.ModuleType, connectiontype, sensor.TQMeasurementMode, sensor.FluorescenceMode);

                _measurementsensorobjects.Add(measurementsensor1.ID, measurementsensor1);
            }
        }

        /// <summary>
        /// Unlike the radio and classic Bluetooth paths, the entry's existing connection types are
        /// kept here and USB is only added to them. The database copy's module type follows the
        /// passed sensor instead of a fixed value.
        /// </summary>
        public void AddUSBDevice(TQSensorObject sensor, byte port)
        {
            TQConnectionTypes connectiontype = TQConnectionTypes.USB;

            MeasurementSensorObject measurementsensor = ExistingMeasurementSensor(sensor);

            if (measurementsensor != null)
            {
                if (!measurementsensor.ConnectionTypesList.ContainsKey(connectiontype))
                {
                    measurementsensor.ConnectionTypesList.Add(connectiontype, new TQConnectionTypeValueConverter().Convert(connectiontype, null, null, null) as string);
                }

                measurementsensor.ConnectionType = connectiontype;

                measurementsensor.UsbPort = port;

                measurementsensor.Found = true;

                sensor.UsbPort = port;

                if (DatabaseListModel.Instance.TQSensorsList.SensorObjects.ContainsKey(sensor.SensorID))
                {
                    TQSensorObject dbsensor = DatabaseListModel.Instance.TQSensorsList.SensorObjects[sensor.SensorID];

                    var ok = false;

                    dbsensor.UsbPort = port;

                    if (dbsensor.DeviceAddress != sensor.DeviceAddress)
                    {
                        dbsensor.DeviceAddress = sensor.DeviceAddress;
                        ok = true;
                    }

                    if (dbsensor.ModuleType != sensor.ModuleType)
                    {
                        dbsensor.ModuleType = sensor.ModuleType;
                        ok = true;
                    }

                    if (ok)
                    {
                        TracerCommunicationCommands.SaveSensor(dbsensor);
                    }
                }

                measurementsensor.RaiseAllPropertiesChanged();
            }
            else
            {
                // The new entry uses the same constructor as the radio path, with USB as its
                // connection type and the port passed as the USB port.
                var measurementsensor1 = new MeasurementSensorObject(sensor.Label, sensor.DeviceID, port, sensor.DeviceAddress, sensor.RadioChannel, sensor.ModuleType, connectiontype, sensor.TQMeasurementMode, sensor.FluorescenceMode);

                _measurementsensorobjects.Add(measurementsensor1.ID, measurementsensor1);
            }
        }

        /// <summary>
        /// Matches on the sensor's DeviceID, measurement mode and fluorescence mode by way of the
        /// overload below.
        /// </summary>
        public MeasurementSensorObject ExistingMeasurementSensor(TQSensorObject sensor)
        {
            return ExistingMeasurementSensor(sensor.DeviceID, sensor.TQMeasurementMode, sensor.FluorescenceMode);
        }

        /// <summary>
        /// Returns the first entry, in dictionary enumeration order, whose DeviceID and measurement
        /// mode are equal to the arguments. The fluorescence mode is compared only in Fluorescence
        /// mode. For example, device 5 in Photosynthesis mode matches whatever its fluorescence
        /// mode is. Returns null when nothing matches.
        /// </summary>
        public MeasurementSensorObject ExistingMeasurementSensor(uint deviceid, TQMeasurementModes tqmeasurementmode, TQFluorescenceModes fluorescencemode)
        {
            foreach (KeyValuePair<Guid, MeasurementSensorObject> keyvaluepair in _measurementsensorobjects)
            {
                MeasurementSensorObject measurementsensor = keyvaluepair.Value;

                if (!measurementsensor.DeviceID.Equals(deviceid))
                {
                    continue;
                }

                if (!measurementsensor.TQMeasurementMode.Equals(tqmeasurementmode))
                {
                    continue;
                }

                switch (tqmeasurementmode)
                {
                    case TQMeasurementModes.Fluorescence:
                    {
                        if (!measurementsensor.FluorescenceMode.Equals(fluorescencemode))
                        {
                            continue;
                        }
                        else
                        {
                            return measurementsensor;
                        }
                    }

                    default:
                    {
                        return measurementsensor;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The port's request list is created even for an id that is not in the dictionary. Such an
        /// id is then not added to it.
        /// </summary>
        public void AddRequest(byte port, Guid id)
        {
            if (!_portrequestlist.ContainsKey(port))
            {
                _portrequestlist.Add(port, new TracerRequestListObject());
            }

            if (_measurementsensorobjects.ContainsKey(id))
            {
                _portrequestlist[port].AddRequest(id, _measurementsensorobjects[id]);
            }
        }

        /// <summary>
        /// Does nothing when the port has no request list or the id is not a known entry. Otherwise
        /// it awaits the removal in that port's list.
        /// </summary>
        public async Task RemoveRequest(byte port, Guid id)
        {
            if (_portrequestlist.ContainsKey(port))
            {
                if (_measurementsensorobjects.ContainsKey(id))
                {
                    await _portrequestlist[port].RemoveRequest(id);
                }
            }
        }

        /// <summary>
        /// Does nothing for a port that never had a request added.
        /// </summary>
        public void StartRequests(byte port)
        {
            if (_portrequestlist.ContainsKey(port))
            {
                _portrequestlist[port].StartRequests();
            }
        }

        /// <summary>
        /// Like StartRequests, this does nothing for a port without a request list.
        /// </summary>
        public void StopRequests(byte port)
        {
            if (_portrequestlist.ContainsKey(port))
            {
                _portrequestlist[port].StopRequests();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// One entry is built per database sensor. Each entry's ID becomes its dictionary key, so a
        /// repeated ID would make Add throw.
        /// </summary>
        private void InitDataSensors()
        {
            foreach (TQSensorObject sensor in DatabaseListModel.Instance.TQSensorsList.Sensors)
            {
                var measurementsensor = new MeasurementSensorObject(sensor);

                _measurementsensorobjects.Add(measurementsensor.ID, measurementsensor);
            }
        }

        /// <summary>
        /// The sort is by Label with the default string comparer, then by DeviceID, then by
        /// measurement mode. Entries equal on all three keep their input order because OrderBy is
        /// stable.
        /// </summary>
        private ObservableCollection<MeasurementSensorObject> GetSortedMeasurementSensors(ObservableCollection<MeasurementSensorObject> measurementsensors)
        {
            return new ObservableCollection<MeasurementSensorObject>(measurementsensors.OrderBy(x => x.Label).ThenBy(x => x.DeviceID).ThenBy(x => x.TQMeasurementMode));
        }

        private bool FilterFound(MeasurementSensorObject measurementsensor)
        {
            if (measurementsensor == null)
            {
                return false;
            }

            return measurementsensor.Found;
        }

        /// <summary>
        /// Only the Connected mode passes. Every other mode, and null, fails.
        /// </summary>
        private bool FilterConnected(MeasurementSensorObject measurementsensor)
        {
            if (measurementsensor == null)
            {
                return false;
            }

            switch (measurementsensor.Mode)
            {
                case MeasurementSensorMode.Connected:
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An entry that is still NotInitialized fails even with AutoConnect set. Otherwise the
        /// AutoConnect flag decides.
        /// </summary>
        private bool FilterAutoConnect(MeasurementSensorObject measurementsensor)
        {
            if (measurementsensor == null)
            {
                return false;
            }

            if (measurementsensor.Mode == MeasurementSensorMode.NotInitialized)
            {
                return false;
            }

            if (measurementsensor.AutoConnect)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Restricts entries only when both the requested mode and the entry's mode are
        /// Fluorescence or Photosynthesis; those two must then be equal. For example, requested
        /// Fluorescence rejects a Photosynthesis entry but accepts an entry of any other mode. Any
        /// other requested mode accepts everything except null.
        /// </summary>
        private bool FilterTQMeasurementMode(MeasurementSensorObject measurementsensor, TQMeasurementModes tqmeasurementmode)
        {
            if (measurementsensor == null)
            {
                return false;
            }

            switch (tqmeasurementmode)
            {
                case TQMeasurementModes.Fluorescence:
                case TQMeasurementModes.Photosynthesis:
                {
                    TQMeasurementModes tqmeasurementmode1 = measurementsensor.TQMeasurementMode;
                    switch (tqmeasurementmode1)
                    {
                        case TQMeasurementModes.Fluorescence:
                        case TQMeasurementModes.Photosynthesis:
                        {
                            return tqmeasurementmode == measurementsensor.TQMeasurementMode;
                        }
                    }

                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// The dialog mode is read once, before filtering, so every entry is checked against the
        /// same mode.
        /// </summary>
        private ObservableCollection<MeasurementSensorObject> GetFilteredFoundMeasurementSensors(ObservableCollection<MeasurementSensorObject> measurementsensors)
        {
            var filtered = new ObservableCollection<MeasurementSensorObject>();

            TQMeasurementModes tqmeasurementmode = TracerMeasurementDialogObject.Instance.Measurement.MeasurementSetup.TQMeasurementMode;
            foreach (MeasurementSensorObject measurementsensor in measurementsensors.Where(p => FilterFound(p) && FilterTQMeasurementMode(p, tqmeasurementmode)))
            {
                filtered.Add(measurementsensor);
            }

            return filtered;
        }

        private ObservableCollection<MeasurementSensorObject> GetFilteredConnectedMeasurementSensors(ObservableCollection<MeasurementSensorObject> measurementsensors)
        {
            var filtered = new ObservableCollection<MeasurementSensorObject>();

            foreach (MeasurementSensorObject measurementsensor in measurementsensors.Where(p => FilterConnected(p)))
            {
                filtered.Add(measurementsensor);
            }

            return filtered;
        }

        /// <summary>
        /// Keeps the Label, DeviceID, mode order of the snapshot it is given.
        /// </summary>
        private ObservableCollection<MeasurementSensorObject> GetFilteredAutoConnectMeasurementSensors(ObservableCollection<MeasurementSensorObject> measurementsensors)
        {
            var filtered = new ObservableCollection<MeasurementSensorObject>();

            foreach (MeasurementSensorObject measurementsensor in measurementsensors.Where(p => FilterAutoConnect(p)))
            {
                filtered.Add(measurementsensor);
            }

            return filtered;
        }

        /// <summary>
        /// Public, and filtered from the sorted snapshot by the mode that is passed in, not by the
        /// dialog's current mode.
        /// </summary>
        public ObservableCollection<MeasurementSensorObject> GetFilteredMeasurementModeMeasurementSensors(TQMeasurementModes tqmeasurementmode)
        {
            var filtered = new ObservableCollection<MeasurementSensorObject>();

            foreach (MeasurementSensorObject measurementsensor in MeasurementSensors.Where(p => FilterTQMeasurementMode(p, tqmeasurementmode)))
            {
                filtered.Add(measurementsensor);
            }

            return filtered;
        }

        #endregion
    }
}

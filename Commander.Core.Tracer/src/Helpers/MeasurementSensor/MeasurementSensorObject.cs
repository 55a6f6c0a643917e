/*
 * Wraps one tracer-measurement sensor for a bound view. It presents either an attached stored
 * TQSensorObject or, when none is attached, the values captured at construction from a discovered
 * device. Incoming sensor events (new data, header, error) convert readings to base units, update
 * the fields and are passed on through this object's own events. A background loop ticking every
 * 200 ms counts down two counters that drive the green and red signal flags. Setting Mode to
 * Connected starts that loop and, in serial request mode, registers Port and ID with the shared
 * sensor list; setting it to NotConnected stops the loop and unregisters. Commands only post
 * mediator messages carrying this object, and many properties read shared singletons, so their
 * answers follow global state.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.TQ.Events;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connections.Models;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.TQ.Sensor;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;
using Commander.Core.Protocol;
using Commander.Core.Protocol.Models.TQ;
using Commander.Core.TQAmp;
using Commander.Core.Tracer.Helpers.Communication;
using Commander.Core.Tracer.Helpers.MeasurementSensor.Constants;
using Commander.Core.Tracer.Models;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Commander.Core.Tracer.Helpers.MeasurementSensor
{
    public class MeasurementSensorObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Each constructor replaces this empty value with a new Guid, and assigning a non-null
        /// Sensor copies that sensor's ID in here.
        /// </summary>
        private Guid _id = Guid.Empty;
        private MeasurementSensorMode _mode;
        public Guid ID
        {
            get { return _id; }
            set
            {
                _id = value;
                // Raised on every assignment, even when the value is unchanged, unlike the other
                // setters here.
                RaisePropertyChanged(() => ID);
            }
        }
        /// <summary>
        /// Side effects run only on a real change, so setting Connected twice does not start a
        /// second timer loop. Modes other than Connected and NotConnected, such as the
        /// NotInitialized set by the discovery constructors, only raise the change.
        /// </summary>
        public MeasurementSensorMode Mode
        {
            get { return _mode; }
            set
            {
                if (_mode != value)
                {
                    _mode = value;
                    switch (_mode)
                    {
                        case MeasurementSensorMode.Connected:
                            StartReceiveTimer();
                            // The shared request list is keyed by Port and ID. Port is read from
                            // the current connection type at the moment of this call.
                            if (_requestmode == TQRequestModes.Serial)
                            {
                                TracerMeasurementDialogObject.Instance.MeasurementSensorList.AddRequest(Port, ID);
                            }
                            break;
                        case MeasurementSensorMode.NotConnected:
                            StopReceiveTimer();
                            if (_requestmode == TQRequestModes.Serial)
                            {
                                TracerMeasurementDialogObject.Instance.MeasurementSensorList.RemoveRequest(Port, ID);
                            }
                            break;
                    }
                    RaisePropertyChanged(() => Mode);
                }
            }
        }
        /// <summary>
        /// ModeCorrect and ConnectIsEnabled both depend on whether requests are serial, so they are
        /// refreshed with it.
        /// </summary>
        private TQRequestModes _requestmode;
        public TQRequestModes RequestMode
        {
            get { return _requestmode; }
            set
            {
                if (_requestmode != value)
                {
                    _requestmode = value;
                    RaisePropertyChanged(() => RequestMode);
                    RaisePropertyChanged(() => ModeCorrect);
                    RaisePropertyChanged(() => ConnectIsEnabled);
                }
            }
        }
        /// <summary>
        /// The two discovery constructors set this to true; wrapping a stored sensor sets it to
        /// false.
        /// </summary>
        private bool _found = false;
        public bool Found
        {
            get { return _found; }
            set
            {
                if (_found != value)
                {
                    _found = value;
                    RaisePropertyChanged(() => Found);
                }
            }
        }
        /// <summary>
        /// Plain flags without change notification. Transferring feeds SignalRed and SignalYellow,
        /// which refresh only when something else raises them.
        /// </summary>
        public bool Recording { get; set; }
        public bool Transferring { get; set; }

        /// <summary>
        /// False when the stored sensor is of the wrong tracer type. In request mode it is also
        /// false when another connected sensor has the same radio channel and device address,
        /// because two polled sensors must not share that pair. Otherwise, for conductivity or
        /// fluorescence sessions, the sensor's known mode must match the session mode. A sensor with
        /// no stored data always passes this last check.
        /// </summary>
        public bool ModeCorrect
        {
            get
            {
                if (_sensor != null && _sensor.WrongTracerType)
                {
                    return false;
                }
                else
                {
                    if (RequestMode == TQRequestModes.Serial)
                    {
                        // The shared list of connected sensors may hold this object itself; the ID
                        // check skips it. Channel and address are compared as plain strings, so
                        // two serial sensors with both values empty also count as a clash.
                        foreach (MeasurementSensorObject measurementsensor in TracerMeasurementDialogObject.Instance.MeasurementSensorList.ConnectedMeasurementSensors)
                        {
                            if ((ID != measurementsensor.ID) &&
                               (RequestMode == measurementsensor.RequestMode) &&
                               (RadioChannel == measurementsensor.RadioChannel) &&
                               (DeviceAddress == measurementsensor.DeviceAddress))
                            {
                                return false;
                            }
                        }
                    }
                    switch (ConfigSession.Instance.TQMeasurementMode)
                    {
                        case TQMeasurementModes.Conductivity:
                        case TQMeasurementModes.Fluorescence:
                            return (_sensor == null || _sensor.TQMeasurementMode == ConfigSession.Instance.TQMeasurementMode);
                    }
                    return true;
                }
            }
        }
        /// <summary>
        /// Uses the same wrong-type and channel/address checks as ModeCorrect, but the mode rule
        /// differs. It compares the current measurement setup's mode with this object's
        /// TQMeasurementMode, which falls back to the discovered mode when nothing is attached, and
        /// a sensor whose mode is still None passes. Example: setup Fluorescence with a sensor
        /// reporting Conductivity gives false.
        /// </summary>
        public bool ConnectIsEnabled
        {
            get
            {
                if (_sensor != null && _sensor.WrongTracerType)
                {
                    return false;
                }
                else
                {
                    if (RequestMode == TQRequestModes.Serial)
                    {
                        foreach (MeasurementSensorObject measurementsensor in TracerMeasurementDialogObject.Instance.MeasurementSensorList.ConnectedMeasurementSensors)
                        {
                            if ((ID != measurementsensor.ID) &&
                               (RequestMode == measurementsensor.RequestMode) &&
                               (RadioChannel == measurementsensor.RadioChannel) &&
                               (DeviceAddress == measurementsensor.DeviceAddress))
                            {
                                return false;
                            }
                        }
                    }
                    // A setup mode other than Conductivity or Fluorescence lets every sensor
                    // through.
                    switch (TracerMeasurementDialogObject.Instance.Measurement.MeasurementSetup.TQMeasurementMode)
                    {
                        case TQMeasurementModes.Conductivity:
                            switch (TQMeasurementMode)
                            {
                                case TQMeasurementModes.None:
                                case TQMeasurementModes.Conductivity:
                                    return true;
                            }
                            return false;
                        case TQMeasurementModes.Fluorescence:
                            switch (TQMeasurementMode)
                            {
                                case TQMeasurementModes.None:
                                case TQMeasurementModes.Fluorescence:
                                    return true;
                            }
                            return false;
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Used only while no sensor is attached; the stored-sensor constructor resets it to
        /// UInt32.MaxValue because the getter then reads the sensor.
        /// </summary>
        private uint _deviceid = UInt32.MaxValue;
        /// <summary>
        /// Like several properties below, this prefers the attached sensor's value and falls back
        /// to the field filled by a constructor or by UpdateFromProtocol.
        /// </summary>
        public uint DeviceID
        {
            get
            {
                if (_sensor != null)
                {
                    return _sensor.DeviceID;
                }
                else
                {
                    return _deviceid;
                }
            }
        }
        private string _label = "";
        public string Label
        {
            get
            {
                if (_sensor != null)
                {
                    return _sensor.Label;
                }
                else
                {
                    return _label;
                }
            }
        }
        /// <summary>
        /// Each constructor overwrites this initializer, so it never survives construction.
        /// </summary>
        private readonly TQAmplifierTypes _amplifiertype = TQAmplifierTypes.TQAmpClassic;
        public TQAmplifierTypes AmplifierType
        {
            get
            {
                if (_sensor != null)
                {
                    return _sensor.AmplifierType;
                }
                else
                {
                    return _amplifiertype;
                }
            }
        }
        private readonly TQModuleTypes _moduletype;
        public TQModuleTypes ModuleType
        {
            get
            {
                if (_sensor != null)
                {
                    return _sensor.ModuleType;
                }
                else
                {
                    return _moduletype;
                }
            }
        }
        private TQConnectionTypes _connectiontype = TQConnectionTypes.BluetoothClassic;
        public TQConnectionTypes ConnectionType
        {
            get { return _connectiontype; }
            set
            {
                if (_connectiontype != value)
                {
                    _connectiontype = value;
                    RaisePropertyChanged(() => ConnectionType);
                    RaisePropertyChanged(() => SelectedConnectionType);
                }
            }
        }
        /// <summary>
        /// Each constructor replaces this empty dictionary with one holding at least one entry.
        /// Keys are kept in enum order, and the values are display texts from the connection-type
        /// value converter.
        /// </summary>
        private readonly SortedDictionary<TQConnectionTypes, string> _connectiontypeslist = new SortedDictionary<TQConnectionTypes, string>();
        public SortedDictionary<TQConnectionTypes, string> ConnectionTypesList
        {
            get { return _connectiontypeslist; }
        }
        /// <summary>
        /// Searches the list for the current connection type. If it is absent, the USB entry is
        /// returned instead, and if USB is missing too the dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public KeyValuePair<TQConnectionTypes, string> SelectedConnectionType
        {
            get
            {
                foreach (KeyValuePair<TQConnectionTypes, string> kvp in _connectiontypeslist)
                {
                    if (kvp.Key == _connectiontype)
                    {
                        return kvp;
                    }
                }
                return new KeyValuePair<TQConnectionTypes, string>(TQConnectionTypes.USB, _connectiontypeslist[TQConnectionTypes.USB]);
            }
            // Goes through ConnectionType so that both change notifications fire. The key is not
            // checked against the list.
            set
            {
                if (_connectiontype != value.Key)
                {
                    ConnectionType = value.Key;
                }
            }
        }
        private TQMeasurementModes _tqmeasurementmode = TQMeasurementModes.None;
        public TQMeasurementModes TQMeasurementMode
        {
            get
            {
                if (_sensor != null)
                {
                    return _sensor.TQMeasurementMode;
                }
                else
                {
                    return _tqmeasurementmode;
                }
            }
        }
        private TQFluorescenceModes _fluorescencemode = TQFluorescenceModes.None;
        public TQFluorescenceModes FluorescenceMode
        {
            get
            {
                if (_sensor != null)
                {
                    return _sensor.FluorescenceMode;
                }
                else
                {
                    return _fluorescencemode;
                }
            }
        }
        /// <summary>
        /// OnNewSensorData switches this on for fluorescence readings from non-Classic amplifiers
        /// that carry a temperature.
        /// </summary>
        private bool _hastemperature = false;
        public bool HasTemperature
        {
            get
            {
                if (_sensor != null)
                {
                    return _sensor.HasTemperature;
                }
                else
                {
                    return _hastemperature;
                }
            }
        }
        private string _deviceaddress = "";
        public string DeviceAddress
        {
            get
            {
                if (_sensor != null)
                {
                    return _sensor.DeviceAddress;
                }
                else
                {
                    return _deviceaddress;
                }
            }
        }
        private string _radiochannel = "";
        public string RadioChannel
        {
            get
            {
                if (_sensor != null)
                {
                    return _sensor.RadioChannel;
                }
                else
                {
                    return _radiochannel;
                }
            }
        }
        private string _bluetoothaddress = "";
        public string BluetoothAddress
        {
            get
            {
                if (_sensor != null)
                {
                    return _sensor.BluetoothAddress;
                }
                else
                {
                    return _bluetoothaddress;
                }
            }
            // Writes only the fallback field, which is ignored while a sensor is attached, and
            // raises no change.
            set
            {
                _bluetoothaddress = value;
            }
        }
        private byte _radioport = 0;
        public byte RadioPort
        {
            get
            {
                if (_sensor != null)
                {
                    return _sensor.RadioPort;
                }
                else
                {
                    return _radioport;
                }
            }
            // Same as BluetoothAddress: only the fallback is written, and nothing is raised.
            set
            {
                _radioport = value;
            }
        }
        private byte _usbport = 0;
        public byte UsbPort
        {
            get { return _usbport; }
            set { _usbport = value; }
        }
        /// <summary>
        /// Returns 0 for Bluetooth and any other non-Radio, non-USB type. This value goes with ID
        /// into the shared request list.
        /// </summary>
        public byte Port
        {
            get
            {
                switch (_connectiontype)
                {
                    case TQConnectionTypes.Radio:
                        return RadioPort;
                    case TQConnectionTypes.USB:
                        return UsbPort;
                    default:
                        return 0;
                }
            }
        }
        /// <summary>
        /// Bluetooth types are identified by address, Radio and USB by DeviceID formatted through
        /// ValueHelper.UIntToHexStr, and any other type by null.
        /// </summary>
        public string Identifier
        {
            get
            {
                switch (_connectiontype)
                {
                    case TQConnectionTypes.BluetoothClassic:
                    case TQConnectionTypes.BluetoothLE:
                        return BluetoothAddress;
                    case TQConnectionTypes.Radio:
                    case TQConnectionTypes.USB:
                        return ValueHelper.UIntToHexStr(DeviceID, false);
                }
                return null;
            }
        }
        /// <summary>
        /// An unattached object reports true, and its setter does nothing. On a real change the
        /// stored sensor is saved, the activation message is broadcast, and the list's
        /// AutoConnectMeasurementSensors binding is refreshed.
        /// </summary>
        public bool AutoConnect
        {
            get
            {
                return (_sensor == null || _sensor.AutoConnect);
            }
            set
            {
                if (_sensor != null && _sensor.AutoConnect != value)
                {
                    _sensor.AutoConnect = value;
                    TracerCommunicationCommands.SaveSensor(_sensor);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_SENSOR_ACTIVATION, null);
                    TracerMeasurementDialogObject.Instance.MeasurementSensorList.RaisePropertyChanged(() => TracerMeasurementDialogObject.Instance.MeasurementSensorList.AutoConnectMeasurementSensors);
                }
            }
        }
        /// <summary>
        /// For TQAmpV2 this comes from the packet; for TQAmpClassic DoNewSensorValues builds it
        /// from the package index.
        /// </summary>
        private DateTime _timestamp;
        public DateTime TimeStamp
        {
            get { return _timestamp; }
        }
        /// <summary>
        /// Package counter of the last data event; ClearValues sets it to -1.
        /// </summary>
        private int _index;
        private TQValuesTypes _valuestype;
        public TQValuesTypes ValuesType
        {
            get { return _valuestype; }
        }
        /// <summary>
        /// Kept in base units after the conversion in OnNewSensorData. NaN means either no value
        /// yet or a value above the configured maximum.
        /// </summary>
        private double _value = Double.NaN;
        public double ValueFloat
        {
            get { return _value; }
        }
        /// <summary>
        /// Converts the base value to the configured display unit. Classic amplifiers are formatted
        /// to one decimal here, while V2 lets the unit list format the number. NaN gives an empty
        /// string.
        /// </summary>
        public string Value
        {
            get
            {
                if (!Double.IsNaN(_value))
                {
                    double value = _value;
                    switch (TQMeasurementMode)
                    {
                        case TQMeasurementModes.Conductivity:
                            switch (AmplifierType)
                            {
                                case TQAmplifierTypes.TQAmpClassic:
                                    value = UnitConductivityList.Instance.ValueFromBaseAsFloat(value, Config.UnitTypeTQConductivity);
                                    return String.Format("{0} {1}", ValueHelper.FloatToString(value, 1, false), Config.UnitConductivity);
                                case TQAmplifierTypes.TQAmpV2:
                                    return String.Format("{0} {1}", UnitConductivityList.Instance.ValueFromBaseAsString(value, Config.UnitTypeTQConductivity, false), Config.UnitConductivity);
                            }
                            break;
                        case TQMeasurementModes.Fluorescence:
                            switch (AmplifierType)
                            {
                                case TQAmplifierTypes.TQAmpClassic:
                                    value = UnitVoltageList.Instance.ValueFromBaseAsFloat(value, Config.UnitTypeTQVoltage);
                                    return String.Format("{0} {1}", ValueHelper.FloatToString(value, 1, false), Config.UnitVoltage);
                                case TQAmplifierTypes.TQAmpV2:
                                    return String.Format("{0} {1}", UnitVoltageList.Instance.ValueFromBaseAsString(value, Config.UnitTypeTQVoltage, false), Config.UnitVoltage);
                            }
                            break;
                    }
                    // Reached for mode None or for amplifier types other than the two above; the
                    // base value is shown with no unit.
                    return ValueHelper.FloatToString(value, 1, false);
                }
                else
                {
                    return "";
                }
            }
        }
        private double _temperature = Double.NaN;
        public double TemperatureFloat
        {
            get { return _temperature; }
        }
        /// <summary>
        /// Empty unless HasTemperature is set, so a received temperature stays hidden until that
        /// flag is on.
        /// </summary>
        public string Temperature
        {
            get
            {
                if (HasTemperature && !Double.IsNaN(_temperature))
                {
                    double value = _temperature;
                    value = UnitTemperatureList.Instance.ValueFromBaseAsFloat(value, Config.UnitTypeTQTemperature);
                    return String.Format("{0} {1}", ValueHelper.FloatToString(value, 1, false), Config.UnitTemperature);
                }
                else
                {
                    return "";
                }
            }
        }
        private double _battery = Double.NaN;
        /// <summary>
        /// Shown in volts exactly as received, with no unit conversion.
        /// </summary>
        public string Battery
        {
            get
            {
                if (!Double.IsNaN(_battery))
                {
                    return String.Format("{0} {1}", ValueHelper.FloatToString(_battery, 1, false), "V");
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Each amplifier type has its own threshold from the config. Example: threshold 3.3 with
        /// battery 3.2 gives true. NaN, or any other amplifier type, never alerts.
        /// </summary>
        public bool BatteryAlert
        {
            get
            {
                if (!Double.IsNaN(_battery))
                {
                    switch (AmplifierType)
                    {
                        case TQAmplifierTypes.TQAmpClassic:
                            return (_battery < ConfigObject.Instance.MessageBatteryTQAmpClassic);
                        case TQAmplifierTypes.TQAmpV2:
                            return (_battery < ConfigObject.Instance.MessageBatteryTQAmpV2);
                    }
                }
                return false;
            }
        }
        private DateTime _starttime;
        public DateTime StartTime
        {
            get { return _starttime; }
        }
        private uint _measurementid;
        public uint MeasurementID
        {
            get { return _measurementid; }
        }
        /// <summary>
        /// Set for about 200 ms by each RequestTimerTask run.
        /// </summary>
        private bool _signalyellow = false;
        /// <summary>
        /// Red only while the timer is active and the sensor is Connected: either transferring, or
        /// the wait counter has run down to 0. Example: the default 5000 ms becomes 25 ticks, so
        /// red appears after about 5 s without data.
        /// </summary>
        public bool SignalRed
        {
            get
            {
                if (!_timeractive)
                {
                    return false;
                }
                else
                {
                    switch (_mode)
                    {
                        case MeasurementSensorMode.Connected:
                            if (Transferring)
                            {
                                return true;
                            }
                            if (_waittimercounter < 1)
                            {
                                return true;
                            }
                            break;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Green while the receive counter, refilled by InitReceiveTimer after each accepted
        /// packet, is above zero. Example: 3 ticks stay green for about 600 ms outside serial mode.
        /// </summary>
        public bool SignalGreen
        {
            get
            {
                if (!_timeractive)
                {
                    return false;
                }
                else
                {
                    switch (_mode)
                    {
                        case MeasurementSensorMode.Connected:
                            if (_receivetimercounter > 0)
                            {
                                return true;
                            }
                            break;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Transferring forces yellow regardless of whether the timer is active.
        /// </summary>
        public bool SignalYellow
        {
            get
            {
                if (Transferring)
                {
                    return true;
                }
                else
                {
                    return _signalyellow;
                }
            }
        }
        /// <summary>
        /// Only stored and returned here; nothing in this class completes it.
        /// </summary>
        private TaskCompletionSource<int> _taskcompletionsource = null;
        public TaskCompletionSource<int> TaskCompletionSource
        {
            get { return _taskcompletionsource; }
            set { _taskcompletionsource = value; }
        }
        /// <summary>
        /// Replaced by each StartReceiveTimer call; StopReceiveTimer cancels the current one.
        /// </summary>
        private CancellationTokenSource _cancellationtokensource;
        /// <summary>
        /// Both counters count 200 ms ticks of ReceiveTimerTask.
        /// </summary>
        private int _waittimercounter;
        private int _receivetimercounter;
        /// <summary>
        /// While false, SignalGreen and SignalRed both report false. The property is write-only,
        /// and the counters keep running underneath.
        /// </summary>
        private bool _timeractive = true;
        public bool TimerActive
        {
            set
            {
                if (_timeractive != value)
                {
                    _timeractive = value;

                    RaisePropertyChanged(() => SignalGreen);
                    RaisePropertyChanged(() => SignalRed);
                }
            }
        }
        private TQSensorObject _sensor;
        public TQSensorObject Sensor
        {
            get { return _sensor; }
            // Copies the sensor's ID into _id without raising ID or any dependent property. Null
            // detaches the sensor but keeps the current ID.
            set
            {
                _sensor = value;
                if (value != null)
                {
                    _id = _sensor.ID;
                }
            }
        }
        /// <summary>
        /// When nothing is attached, a fresh TQSensorObject is built from the fallback fields on
        /// every read, so changes to it never reach this object. HasTemperature and the ports are
        /// not copied.
        /// </summary>
        public TQSensorObject SensorForConverter
        {
            get
            {
                if (_sensor == null)
                {
                    TQSensorObject sensor = new TQSensorObject();
                    sensor.AmplifierType = _amplifiertype;
                    sensor.ModuleType = _moduletype;
                    sensor.ConnectionType = _connectiontype;
                    sensor.TQMeasurementMode = _tqmeasurementmode;
                    sensor.FluorescenceMode = _fluorescencemode;
                    sensor.Label = _label;
                    sensor.DeviceID = _deviceid;
                    sensor.DeviceAddress = _deviceaddress;
                    sensor.RadioChannel = _radiochannel;
                    sensor.BluetoothAddress = _bluetoothaddress;
                    return sensor;
                }
                else
                {
                    return _sensor;
                }
            }
        }
        public ConfigObject Config
        {
            get { return ConfigObject.Instance; }
        }
        /// <summary>
        /// Indexer that looks up localized text through the language manager.
        /// </summary>
        public string this[string index]
        {
            get { return LngMng.GetString(index); }
        }
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        /// <summary>
        /// -1 means no earlier package, so the next Classic packet is stamped with wall-clock time.
        /// </summary>
        private int _lastindex = -1;
        /// <summary>
        /// Builds an entry for a discovered Bluetooth device. BluetoothClassic maps to the Classic
        /// amplifier and BluetoothLE to V2. Mode starts as NotInitialized so that a later Connected
        /// runs its side effects, and the selectable list holds only that one connection type.
        /// </summary>
        public MeasurementSensorObject(TQConnectionTypes connectiontype, string bluetoothaddress, uint deviceid, TQMeasurementModes tqmeasurementmode, TQFluorescenceModes fluorescencemode)
        {
            _id = Guid.NewGuid();
            _mode = MeasurementSensorMode.NotInitialized;
            _found = true;
            _tqmeasurementmode = tqmeasurementmode;
            _fluorescencemode = fluorescencemode;
            _label = "";
            _deviceid = deviceid;
            _deviceaddress = "";
            _radiochannel = "";
            _bluetoothaddress = bluetoothaddress;
            switch (connectiontype)
            {
                case TQConnectionTypes.BluetoothClassic:
                    _amplifiertype = TQAmplifierTypes.TQAmpClassic;
                    _moduletype = TQModuleTypes.Bluetooth;
                    _connectiontype = TQConnectionTypes.BluetoothClassic;
                    break;
                case TQConnectionTypes.BluetoothLE:
                    _amplifiertype = TQAmplifierTypes.TQAmpV2;
                    _moduletype = TQModuleTypes.Bluetooth;
                    _connectiontype = TQConnectionTypes.BluetoothLE;
                    break;
                default:
                    _amplifiertype = TQAmplifierTypes.None;
                    _moduletype = TQModuleTypes.None;
                    _connectiontype = TQConnectionTypes.None;
                    // Any other type throws, so no half-built object reaches the caller.
                    throw new Exception("No type of Bluetooth connection");
            }
            _connectiontypeslist = new SortedDictionary<TQConnectionTypes, string>
            {
                { _connectiontype, new TQConnectionTypeValueConverter().Convert(_connectiontype, null, null, null) as string }
            };
            _sensor = null;
        }
        /// <summary>
        /// Builds an entry for a Radio or USB device found by discovery, always as a TQAmpV2
        /// amplifier. The port goes into the radio or USB slot according to the type, and any other
        /// type throws.
        /// </summary>
        public MeasurementSensorObject(string label, uint deviceid, byte port, string deviceaddress, string radiochannel, TQModuleTypes moduletype, TQConnectionTypes connectiontype, TQMeasurementModes tqmeasurementmode, TQFluorescenceModes fluorescencemode)
        {
            _id = Guid.NewGuid();
            _mode = MeasurementSensorMode.NotInitialized;
            _found = true;
            _tqmeasurementmode = tqmeasurementmode;
            _fluorescencemode = fluorescencemode;
            _amplifiertype = TQAmplifierTypes.TQAmpV2;
            _moduletype = moduletype;
            _connectiontype = connectiontype;
            _label = label;
            _deviceid = deviceid;
            _deviceaddress = deviceaddress;
            _radiochannel = radiochannel;
            _bluetoothaddress = "";
            switch (connectiontype)
            {
                case TQConnectionTypes.Radio:
                    _radioport = port;
                    break;
                case TQConnectionTypes.USB:
                    _usbport = port;
                    break;
                default:
                    throw new Exception("Unknown connection type");
            }
            // The list starts with the default type for this module and amplifier and gains the
            // actual type if it differs. Example: with default Radio and a device found over USB,
            // both entries appear, ordered by enum value.
            TQConnectionTypes connectiontypedefault = TQSensorHelpers.DefaultConnectionType(_moduletype, _amplifiertype);
            _connectiontypeslist = new SortedDictionary<TQConnectionTypes, string>
            {
                { connectiontypedefault, new TQConnectionTypeValueConverter().Convert(connectiontypedefault, null, null, null) as string }
            };
            if (!_connectiontypeslist.ContainsKey(connectiontype))
            {
                _connectiontypeslist.Add(connectiontype, new TQConnectionTypeValueConverter().Convert(connectiontype, null, null, null) as string);
            }
            _sensor = null;
        }
        /// <summary>
        /// Wraps a stored sensor, so it starts NotConnected and not Found. Every fallback field is
        /// reset because the getters read the sensor instead.
        /// </summary>
        public MeasurementSensorObject(TQSensorObject sensor)
        {
            _id = Guid.NewGuid();
            _mode = MeasurementSensorMode.NotConnected;
            _found = false;
            _amplifiertype = TQAmplifierTypes.None;
            _moduletype = TQModuleTypes.None;
            _connectiontype = sensor.ConnectionType;
            _connectiontypeslist.Clear();
            _tqmeasurementmode = TQMeasurementModes.None;
            _fluorescencemode = TQFluorescenceModes.None;
            _hastemperature = false;
            _label = "";
            _deviceid = UInt32.MaxValue;
            _deviceaddress = "";
            _radiochannel = "";
            _bluetoothaddress = "";
            _sensor = sensor;
            _connectiontypeslist = new SortedDictionary<TQConnectionTypes, string>
            {
                { sensor.ConnectionType, new TQConnectionTypeValueConverter().Convert(sensor.ConnectionType, null, null, null) as string }
            };
            switch (_sensor.ModuleType)
            {
                case TQModuleTypes.Radio:
                    // A radio module without a port asks for a radio connection and writes that
                    // connection's port into the stored sensor; if none is returned, the port
                    // stays 0.
                    if (_sensor.RadioPort.Equals(0))
                    {
                        ConnectionParamObject connectionparam = TracerCommunicationCommands.SelectConnection(TQConnectionTypes.Radio);
                        if (connectionparam != null)
                        {
                            _sensor.RadioPort = connectionparam.Port;
                        }
                    }
                    break;
                case TQModuleTypes.USBOnly:
                    break;
            }
            // A stored USB port adds USB as a selectable connection type next to the sensor's own
            // type.
            if (!_sensor.UsbPort.Equals(0))
            {
                _usbport = _sensor.UsbPort;
                if (!_connectiontypeslist.ContainsKey(TQConnectionTypes.USB))
                {
                    _connectiontypeslist.Add(TQConnectionTypes.USB, new TQConnectionTypeValueConverter().Convert(TQConnectionTypes.USB, null, null, null) as string);
                }
            }
            // The stored sensor takes this wrapper's new ID, so lookups by ID on either object
            // agree, but the sensor's previous ID is replaced.
            sensor.ID = _id;
        }
        public IMvxCommand ConnectCommand
        {
            // A new command object is created on every read.
            get { return new MvxCommand(() => Connect()); }
        }
        /// <summary>
        /// Acts as a toggle: Connected posts a disconnect request, and any other mode posts a
        /// connect request.
        /// </summary>
        private void Connect()
        {
            switch (Mode)
            {
                case MeasurementSensorMode.Connected:
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_SENSOR_DISCONNECT, this);
                    break;
                default:
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_SENSOR_CONNECT, this);
                    break;
            }
        }
        public IMvxCommand DisconnectCommand
        {
            get { return new MvxCommand(() => Disconnect()); }
        }
        private void Disconnect()
        {
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_SENSOR_DISCONNECT, this);
        }
        public IMvxCommand EditCommand
        {
            get { return new MvxCommand(() => Edit()); }
        }
        private void Edit()
        {
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_SENSOR_EDIT, this);
        }
        public IMvxCommand RestartCommand
        {
            get { return new MvxCommand(() => Restart()); }
        }
        private void Restart()
        {
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_SENSOR_RESTART, this);
        }

        /// <summary>
        /// Handles one data packet. If no mode is known yet, the packet's measuring type is
        /// adopted; a packet of a different mode is dropped. Otherwise the value is converted to
        /// base units and capped, temperature and battery are stored, subscribers are told, and the
        /// signal counters are restarted.
        /// </summary>
        public void OnNewSensorData(object o, SensorEventArgs a)
        {
            // Fires before the mismatch check, so listeners also learn the type of packets that
            // get dropped.
            DoNewTQMeasurementMode(a.Sensor.MeasuringType);
            if (TQMeasurementMode == TQMeasurementModes.None)
            {
                if (_sensor == null)
                {
                    // With nothing attached, the mode is kept in the fallback field; otherwise it
                    // is written into the stored sensor.
                    _tqmeasurementmode = a.Sensor.MeasuringType;
                }
                else
                {
                    _sensor.TQMeasurementMode = a.Sensor.MeasuringType;
                }
                RaisePropertyChanged(() => TQMeasurementMode);
                RaisePropertyChanged(() => ConnectIsEnabled);
            }
            else if (TQMeasurementMode != a.Sensor.MeasuringType)
            {
                // A dropped packet leaves values and counters untouched, so the red signal can
                // still come on.
                return;
            }
            _index = a.Sensor.CurrentPackage;
            // Classic timestamps are built later, in DoNewSensorValues.
            if (AmplifierType == TQAmplifierTypes.TQAmpV2)
            {
                _timestamp = a.Sensor.TimeStamp;
            }

            _valuestype = a.Sensor.ValuesType;
            _value = a.Sensor.Value;
            switch (TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    // Converted from µS/cm into the unit list's base unit. The configured maximum
                    // is compared in that base, and anything above it becomes NaN.
                    _value = UnitConductivityList.Instance.ValueToBaseAsFloat(_value, UnitTypes.CONDUCTIVITY_US_PER_CM);
                    if (_value > Config.MeasurementConductivityMaximum)
                    {
                        _value = Double.NaN;
                    }
                    break;
                case TQMeasurementModes.Fluorescence:
                    // Fluorescence arrives in mV and follows the same base conversion and cap.
                    _value = UnitVoltageList.Instance.ValueToBaseAsFloat(_value, UnitTypes.UnitTypeVoltage_mV);
                    if (_value > Config.MeasurementFluorescenceMaximum)
                    {
                        _value = Double.NaN;
                    }
                    break;
            }
            _temperature = UnitTemperatureList.Instance.ValueToBaseAsFloat(a.Sensor.Temperature, UnitTypes.Celsius);
            _battery = a.Sensor.Battery;
            // Only fluorescence readings from non-Classic amplifiers with a real temperature turn
            // the flag on. Nothing in this class turns it off again.
            if (!HasTemperature && !Double.IsNaN(_temperature) && (TQMeasurementMode == TQMeasurementModes.Fluorescence) && (AmplifierType != TQAmplifierTypes.TQAmpClassic))
            {
                if (_sensor != null)
                {
                    _sensor.HasTemperature = true;
                }
                else
                {
                    _hastemperature = true;
                }
            }
            DoNewSensorValues();

            RaisePropertyChanged(() => Value);
            RaisePropertyChanged(() => Temperature);
            RaisePropertyChanged(() => Battery);
            // The reset reloads the wait counter and zeroes the receive counter; the init then
            // refills the receive counter. Swapping the two calls would leave green off after
            // every packet.
            ResetReceiveTimer();
            InitReceiveTimer();
        }
        /// <summary>
        /// Stores the measurement start time and ID, then forwards them.
        /// </summary>
        public void OnNewSensorHeader(object o, SensorEventArgs a)
        {
            _starttime = a.Sensor.StartTime;
            _measurementid = a.Sensor.MeasurementID;
            DoNewSensorHeader();
        }
        public void OnSensorError(object sender, TQErrorCodes errorcode)
        {
            // Only errors whose sender is a Sensor are forwarded; any other sender is ignored.
            if (sender is Sensor)
            {
                DoSensorError(errorcode);
            }
        }

        public delegate void NewTQSensorValuesEvent(object sender, NewTQSensorValuesEventArgs e);
        public event NewTQSensorValuesEvent OnNewSensorValuesEvent;
        /// <summary>
        /// The whole body, including Classic timestamp building and the discharge update, is
        /// skipped when no one subscribes. The event's sender is _sensor, which is null for an
        /// unattached object.
        /// </summary>
        protected void DoNewSensorValues()
        {
            if (OnNewSensorValuesEvent != null)
            {
                if (AmplifierType == TQAmplifierTypes.TQAmpClassic)
                {
                    // Classic packets carry no time, so time is built from the index. The first
                    // packet takes the current time cut to whole seconds. A larger index adds the
                    // difference in seconds: last 100 and new 103 gives +3 s.
                    if (_lastindex < 0)
                    {
                        _timestamp = ValueHelper.TruncateMilliseconds(DateTime.Now);
                    }
                    else if (_index > _lastindex)
                    {
                        _timestamp = _timestamp.AddSeconds(_index - _lastindex);
                    }
                    else if (_lastindex >= (10000 - 120))
                    {
                        _timestamp = _timestamp.AddSeconds((10000 - 1) - _lastindex + _index);
                    }
                    else
                    {
                        _timestamp = ValueHelper.TruncateMilliseconds(DateTime.Now);
                    }
                    _lastindex = _index;
                }
                OnNewSensorValuesEvent(_sensor, new NewTQSensorValuesEventArgs(_valuestype, _timestamp, _value, _temperature));
                // While recording, discharge is recalculated for each packet, except with slug
                // injection, which returns here. This step needs an attached sensor, because
                // _sensor is dereferenced.
                if (TracerMeasurementDialogObject.Instance.FlagRecording)
                {
                    switch (TracerMeasurementDialogObject.Instance.Measurement.MeasurementSetup.InjectionMode)
                    {
                        case TQInjectionModes.ConstantRate:
                            break;
                        case TQInjectionModes.SlugInjection:
                            return;
                    }
                    TracerMeasurementDialogObject.Instance.Measurement.CalculateDischarge(_sensor.SensorID, true, false);
                }
            }
        }

        public delegate void NewTQSensorHeaderEvent(object sender, NewTQSensorHeaderEventArgs e);
        public event NewTQSensorHeaderEvent OnNewSensorHeaderEvent;
        protected void DoNewSensorHeader()
        {
            if (OnNewSensorHeaderEvent != null)
            {
                OnNewSensorHeaderEvent(_sensor, new NewTQSensorHeaderEventArgs(_starttime, _measurementid));
            }
        }

        public delegate void NewTQMeasurementModeEvent(object sender, NewTQMeasurementModeEventArgs e);
        public event NewTQMeasurementModeEvent OnNewTQMeasurementModeEvent;
        /// <summary>
        /// Unlike the other raisers, this one passes the wrapper itself as the sender.
        /// </summary>
        protected void DoNewTQMeasurementMode(TQMeasurementModes tqmeasurementmode)
        {
            if (OnNewTQMeasurementModeEvent != null)
            {
                OnNewTQMeasurementModeEvent(this, new NewTQMeasurementModeEventArgs(tqmeasurementmode));
            }
        }

        public delegate void TQSensorErrorEvent(object sender, TQErrorCodes errorcode);
        public event TQSensorErrorEvent OnSensorErrorEvent;
        protected void DoSensorError(TQErrorCodes errorcode)
        {
            if (OnSensorErrorEvent != null)
            {
                OnSensorErrorEvent(_sensor, errorcode);
            }
        }

        /// <summary>
        /// The empty continuation absorbs the cancellation of Task.Delay, so the loop ends by
        /// checking the token instead of throwing. On each tick, every counter above zero is
        /// lowered by one and its signal is refreshed.
        /// </summary>
        private async Task ReceiveTimerTask(CancellationToken cancellationtoken)
        {
            while (!cancellationtoken.IsCancellationRequested)
            {
                await Task.Delay(200, cancellationtoken).ContinueWith(task => { });
                if (_receivetimercounter > 0)
                {
                    --_receivetimercounter;
                    await RaisePropertyChanged(() => SignalGreen);
                }
                if (_waittimercounter > 0)
                {
                    --_waittimercounter;
                    await RaisePropertyChanged(() => SignalRed);
                }
            }
        }
        /// <summary>
        /// Counters are reloaded before the loop starts, so red does not show right after
        /// connecting.
        /// </summary>
        private void StartReceiveTimer()
        {
            ResetReceiveTimer();
            _cancellationtokensource = new CancellationTokenSource();
            Task.Factory.StartNew(() => ReceiveTimerTask(_cancellationtokensource.Token), _cancellationtokensource.Token);
        }
        private void StopReceiveTimer()
        {
            _cancellationtokensource?.Cancel();
        }
        /// <summary>
        /// Sets the wait time in ms, then turns it into 200 ms ticks by integer division. Example:
        /// 5000 ms gives 25 ticks. In serial mode with a 10 s request interval, max(5000, 10000)
        /// gives 50 ticks.
        /// </summary>
        private void ResetReceiveTimer()
        {
            _waittimercounter = 5000;
            if (RequestMode == TQRequestModes.Serial)
            {
                _waittimercounter = Math.Max(_waittimercounter, ConfigObject.Instance.ValueRequestInterval * 1000);
            }
            _waittimercounter /= 200;
            _receivetimercounter = 0;
        }
        /// <summary>
        /// Sets three ticks, about 600 ms. In serial mode the division runs first, so 3 / 2
        /// truncates to 1 and is then multiplied by the interval: a 10 s interval gives 10 ticks,
        /// about 2 s.
        /// </summary>
        private void InitReceiveTimer()
        {
            _receivetimercounter = 3;
            if (RequestMode == TQRequestModes.Serial)
            {
                _receivetimercounter /= 2;
                _receivetimercounter *= ConfigObject.Instance.ValueRequestInterval;
            }
        }

        /// <summary>
        /// Fire-and-forget: the yellow signal blinks for about 200 ms per request.
        /// </summary>
        public void StartRequestTimer()
        {
            Task.Factory.StartNew(() => RequestTimerTask());
        }
        private async Task RequestTimerTask()
        {
            _signalyellow = true;
            await RaisePropertyChanged(() => SignalYellow);
            await Task.Delay(200);
            _signalyellow = false;
            await RaisePropertyChanged(() => SignalYellow);
        }

        /// <summary>
        /// Forgets all readings and index history, so the next Classic packet restarts timing from
        /// wall-clock time. No change is raised, so the bound text updates only on the next
        /// notification.
        /// </summary>
        public void ClearValues()
        {
            _index = -1;
            _lastindex = -1;
            _value = Double.NaN;
            _temperature = Double.NaN;
            _battery = Double.NaN;
        }
        /// <summary>
        /// Mode goes through its setter, so timer and request-list side effects fire when it
        /// differs. Because Mode is applied before Sensor, any AddRequest or RemoveRequest here
        /// uses this object's ID from before the item's sensor ID is copied in.
        /// </summary>
        public void CopyFrom(MeasurementSensorObject item)
        {
            Mode = item.Mode;
            Found = item.Found;
            Sensor = item.Sensor;
        }
        /// <summary>
        /// For an attached sensor, only fields that differ are written, and if the sensor is then
        /// marked Modified a parameter-update message carrying this object is posted. For an
        /// unattached object the fallback fields are overwritten without any notification.
        /// </summary>
        public void UpdateFromProtocol(ProtocolTQObject protocol)
        {
            if (_sensor != null)
            {
                if (Sensor.TQMeasurementMode != protocol.SensorType)
                {
                    Sensor.TQMeasurementMode = protocol.SensorType;
                }
                if (Sensor.Label != protocol.Label)
                {
                    Sensor.Label = protocol.Label;
                }
                if (Sensor.DeviceID != protocol.DeviceID)
                {
                    Sensor.DeviceID = protocol.DeviceID;
                }
                if (Sensor.DeviceAddress != protocol.Address)
                {
                    Sensor.DeviceAddress = protocol.Address;
                }
                if (Sensor.RadioChannel != protocol.RadioChannel)
                {
                    Sensor.RadioChannel = protocol.RadioChannel;
                }
                if (Sensor.FluorescenceMode != protocol.FluorescenceMode)
                {
                    Sensor.FluorescenceMode = protocol.FluorescenceMode;
                }
                if (Sensor.Modified)
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_SENSOR_PARAM_UPDATE, this);
                }
            }
            else
            {
                _tqmeasurementmode = protocol.SensorType;
                _label = protocol.Label;
                _deviceid = protocol.DeviceID;
                _deviceaddress = protocol.Address;
                _radiochannel = protocol.RadioChannel;
                _fluorescencemode = protocol.FluorescenceMode;
            }
        }
    }
}

/*
 * Holds the identifying and connection data of one TQ sensor: device id and address, radio
 * channel, label, amplifier, module and connection types, Bluetooth address, serial number and the
 * measurement and fluorescence modes. Each public property routes its write through an internal
 * virtual Set method, so a derived class can validate input or track changes before the base
 * stores the value and raises the change notification. SensorID is a lazily built cache filled by
 * TQSensorHelpers on first read. Changing the fluorescence mode, Bluetooth address or serial
 * number empties that cache and announces SensorID again, so the next read rebuilds it.
 */
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Helper.TQ.Sensor;
using Commander.Core.Database.Models.Items.Database;

namespace Commander.Core.Database.Models.Items.TQ
{
    public class TQSensorInfoObject : DatabaseBaseObject
    {
        #region Fields

        /// <summary>
        /// Empty means "not built yet"; the SensorID getter fills it on demand, and the setters
        /// below reset it to empty.
        /// </summary>
        internal string _sensorid = string.Empty;

        #region Header

        /// <summary>
        /// Starts at uint.MaxValue rather than zero.
        /// </summary>
        internal uint _deviceid = uint.MaxValue;

        internal string _deviceaddress = string.Empty;

        internal string _radiochannel = "";

        internal string _label = string.Empty;

        /// <summary>
        /// Together with the defaults below, a fresh object starts with module type None and
        /// connection BluetoothClassic, which the ModuleType getter reports as Bluetooth.
        /// </summary>
        internal TQAmplifierTypes _amplifiertype = TQAmplifierTypes.TQAmpClassic;

        internal TQModuleTypes _moduletype = TQModuleTypes.None;

        internal TQConnectionTypes _connectiontype = TQConnectionTypes.BluetoothClassic;

        #endregion Header

        internal string _bluetoothaddress = string.Empty;

        internal string _serialnumber = string.Empty;

        /// <summary>
        /// Both modes start at their enum's default value, since no initializer is given.
        /// </summary>
        internal TQMeasurementModes _tqmeasurementmode;

        internal TQFluorescenceModes _fluorescencemode;

        #endregion Fields

        #region Constructor

        public TQSensorInfoObject()
        {
        }

        #endregion Constructor

        #region Properties

        public string SensorID
        {
            get
            {
                // If the helper returns an empty string, nothing is cached and the helper is
                // called again on every read.
                if (string.IsNullOrEmpty(_sensorid)) _sensorid = TQSensorHelpers.SensorID(this);
                return _sensorid;
            }
            // The setter does not write _sensorid itself; it hands the value and this object to
            // the helper.
            set => TQSensorHelpers.SetSensorID(value, this);
        }

        #region Header

        public uint DeviceID
        {
            get => _deviceid;
            set
            {
                if (_deviceid != value)
                {
                    _deviceid = value;
                    RaisePropertyChanged(() => DeviceID);
                }
            }
        }

        public string DeviceAddress
        {
            get => _deviceaddress;
            set => SetDeviceAddress(value);
        }

        /// <summary>
        /// Internal virtual hook so TQSensorObject can validate the address before it is stored;
        /// notifies only when the value actually changes.
        /// </summary>
        internal virtual void SetDeviceAddress(string value)
        {
            if (_deviceaddress != value)
            {
                _deviceaddress = value;
                RaisePropertyChanged(() => DeviceAddress);
            }
        }

        public string RadioChannel
        {
            get => _radiochannel;
            set => SetRadioChannel(value);
        }

        internal virtual void SetRadioChannel(string value)
        {
            if (_radiochannel != value)
            {
                _radiochannel = value;
                RaisePropertyChanged(() => RadioChannel);
            }
        }

        public string Label
        {
            get => _label;
            set => SetLabel(value);
        }

        /// <summary>
        /// Unlike most setters here there is no equality check, so every call raises Label even for
        /// an unchanged value.
        /// </summary>
        internal virtual void SetLabel(string value)
        {
            _label = value;
            RaisePropertyChanged(() => Label);
        }

        public TQAmplifierTypes AmplifierType
        {
            get => _amplifiertype;
            set
            {
                if (_amplifiertype != value)
                {
                    _amplifiertype = value;
                    // Switching to TQAmpClassic forces module Bluetooth and connection
                    // BluetoothClassic by writing the fields directly, so no ModuleType or
                    // ConnectionType notification is raised. Other amplifier types leave both
                    // untouched.
                    if (AmplifierType == TQAmplifierTypes.TQAmpClassic)
                    {
                        _moduletype = TQModuleTypes.Bluetooth;
                        _connectiontype = TQConnectionTypes.BluetoothClassic;
                    }

                    RaisePropertyChanged(() => AmplifierType);
                }
            }
        }

        public TQModuleTypes ModuleType
        {
            get
            {
                // The stored None is reported as Bluetooth while the connection is
                // BluetoothClassic, without changing the field. The setter still compares against
                // the stored field, so setting Bluetooth in that state does change _moduletype and
                // raises the event.
                if (_moduletype == TQModuleTypes.None && _connectiontype == TQConnectionTypes.BluetoothClassic)
                    return TQModuleTypes.Bluetooth;
                return _moduletype;
            }
            set
            {
                if (_moduletype != value)
                {
                    _moduletype = value;
                    RaisePropertyChanged(() => ModuleType);
                }
            }
        }

        public TQConnectionTypes ConnectionType
        {
            get => _connectiontype;
            set
            {
                if (_connectiontype != value)
                {
                    _connectiontype = value;
                    RaisePropertyChanged(() => ConnectionType);
                }
            }
        }

        /// <summary>
        /// Uses the raw _moduletype, so the None-to-Bluetooth mapping of the ModuleType getter is
        /// not applied here.
        /// </summary>
        public TQConnectionTypes DefaultConnectionType => TQSensorHelpers.DefaultConnectionType(_moduletype, _amplifiertype);

        #endregion Header

        public TQMeasurementModes TQMeasurementMode
        {
            get => _tqmeasurementmode;
            set => SetTQMeasurementMode(value);
        }

        internal virtual void SetTQMeasurementMode(TQMeasurementModes value)
        {
            // No equality check: every call raises the change even for the same mode.
            _tqmeasurementmode = value;
            RaisePropertyChanged(() => TQMeasurementMode);
        }

        public TQFluorescenceModes FluorescenceMode
        {
            get => _fluorescencemode;
            set => SetFluorescenceModes(value);
        }

        internal virtual void SetFluorescenceModes(TQFluorescenceModes value)
        {
            if (_fluorescencemode != value)
            {
                _fluorescencemode = value;
                // The fluorescence mode takes part in SensorID, so the cache is cleared here too.
                _sensorid = "";
                RaisePropertyChanged(() => FluorescenceMode);
                RaisePropertyChanged(() => SensorID);
            }
        }

        public string BluetoothAddress
        {
            get => _bluetoothaddress;
            set => SetBluetoothAddress(value);
        }

        internal virtual void SetBluetoothAddress(string value)
        {
            if (_bluetoothaddress != value)
            {
                _bluetoothaddress = value;
                // An address without any colon is lowercased and cut into colon-separated pairs.
                // For example, "A1B2C" becomes "a1:" then "a1:b2:", the loop stops at the single
                // "c", and the trailing character is appended to give "a1:b2:c". An address that
                // already contains a colon is stored exactly as given, case included.
                if (!_bluetoothaddress.Contains(":"))
                {
                    #region BluetoothAdresse zerlegen

                    string inputbluetoothaddress = _bluetoothaddress.ToLower();
                    _bluetoothaddress = "";
                    while (inputbluetoothaddress.Length > 1)
                    {
                        _bluetoothaddress += inputbluetoothaddress.Substring(0, 2);
                        inputbluetoothaddress = inputbluetoothaddress.Remove(0, 2);
                        if (inputbluetoothaddress.Length > 0) _bluetoothaddress += ":";
                    }

                    if (inputbluetoothaddress.Length > 0) _bluetoothaddress += inputbluetoothaddress;

                    #endregion BluetoothAdresse zerlegen
                }

                // The cached SensorID is dropped and announced, so the next read rebuilds it from
                // the new address.
                _sensorid = "";
                RaisePropertyChanged(() => BluetoothAddress);
                RaisePropertyChanged(() => SensorID);
            }
        }

        public string SerialNumber
        {
            get => _serialnumber;
            set => SetSerialNumber(value);
        }

        internal virtual void SetSerialNumber(string value)
        {
            if (_serialnumber != value)
            {
                _serialnumber = value;
                // As with the Bluetooth address, a new serial number empties the SensorID cache so
                // it is rebuilt on the next read.
                _sensorid = "";
                RaisePropertyChanged(() => SerialNumber);
                RaisePropertyChanged(() => SensorID);
            }
        }

        #endregion Properties
    }
}

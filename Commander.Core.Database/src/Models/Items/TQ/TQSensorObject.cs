/*
 * An editable, savable TQ sensor built on TQSensorInfoObject. It adds an id, creation time,
 * version, unit, temperature flag, ports, auto-connect and a Modified flag. It overrides the base
 * setter hooks to filter or range-check input (label, device address 1–4, radio channel 1–8) and
 * to set Modified when a stored value changes. Setting Modified broadcasts an update through the
 * Mediator. Load and Save delegate to the XML helpers, and a save returning 0 clears Modified.
 * CopyFrom writes the backing fields directly from another sensor, bypassing validation and
 * per-property notifications. Edit hands the sensor to whoever listens on the edit-sensor mediator
 * channel.
 */
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.TQ.Communication;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Database.Helper.TQ.Sensor.Xml;
using Commander.Core.Database.Helper.TQ.Sensor.Constants;
using Commander.Core.Lng;
using MvvmCross;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

namespace Commander.Core.Database.Models.Items.TQ
{
    public class TQSensorObject : TQSensorInfoObject
    {
        #region Fields

        readonly LanguageMng LngMng = LanguageMng.Instance;

        Guid _id = Guid.Empty;
        System.DateTime _creationtime;
        /// <summary>
        /// Version has a plain setter: no notification and no Modified change.
        /// </summary>
        string _version = "2.1.2";
        bool _hastemperature;

        string _unit = String.Empty;

        byte _radioport;
        byte _usbport;
        bool _wrongtracertype;

        /// <summary>
        /// Auto-connect starts enabled for new sensors.
        /// </summary>
        bool _autoconnect = true;

        bool _modified;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// CreationTime is stamped with local time when the object is created; loading or CopyFrom
        /// may overwrite it later.
        /// </summary>
        public TQSensorObject()
        {
            DataType = DataTypes.TQSensor;
            CreationTime = System.DateTime.Now;
        }

        /// <summary>
        /// Returns the XML helper's result code unchanged and does not touch Modified itself.
        /// </summary>
        public int Load(string filename)
        {
            return XmlTQSensorLoad.LoadSensorXmlFile(filename, this);
        }

        public int Save()
        {
            int result = XmlTQSensorSave.SaveSensorXmlFile(this);
            // Code -16 shows the invalid-file-name alert, 0 clears Modified, and any other code is
            // only returned, with no message and Modified left as it was.
            switch (result)
            {
                case -16:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorInvalidFileName"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case 0:
                    Modified = false;
                    break;
                default:
                    break;
            }

            return (result);
        }

        /// <summary>
        /// Does not navigate itself: it packs the navigation service, this sensor and the wanted
        /// connection type and sends them to the colleagues registered for the edit-sensor message.
        /// </summary>
        public void Edit(IMvxNavigationService navigationservice, TQConnectionTypes connectiontype)
        {
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TRACER_COMMUNICATION_EDIT_SENSOR, new TQCommunicationNestedParameters()
            {
                NavigationService = navigationservice,
                Sensor = this,
                ConnectionType = connectiontype,
            });
        }

        /// <summary>
        /// A null reference does nothing. Otherwise fields are written directly, so no per-property
        /// change events fire and the label, address and channel checks of the setters are skipped.
        /// </summary>
        public void CopyFrom(TQSensorObject reference)
        {
            if (reference != null)
            {
                _creationtime = reference.CreationTime;
                _id = reference.ID;
                _label = reference.Label;
                _amplifiertype = reference.AmplifierType;
                // Reads the ModuleType getter, so a reference holding None with BluetoothClassic
                // is copied as Bluetooth.
                _moduletype = reference.ModuleType;
                _connectiontype = reference.ConnectionType;
                _tqmeasurementmode = reference.TQMeasurementMode;
                _fluorescencemode = reference.FluorescenceMode;
                _hastemperature = reference.HasTemperature;
                _unit = reference.Unit;
                // Tests the amplifier type just copied from the reference; for anything but
                // TQAmpV2 this sensor keeps its own device id, address and channel.
                if (_amplifiertype == TQAmplifierTypes.TQAmpV2)
                {
                    _deviceid = reference.DeviceID;
                    _deviceaddress = reference.DeviceAddress;
                    _radiochannel = reference.RadioChannel;
                }
                _bluetoothaddress = reference.BluetoothAddress;
                _serialnumber = reference.SerialNumber;
                _autoconnect = reference.AutoConnect;
                _radioport = reference.RadioPort;
                _usbport = reference.UsbPort;
                _wrongtracertype = reference.WrongTracerType;
                FileName = reference.FileName;
                // Only this assignment and FileName go through setters; Modified raises its
                // notification and mediator message only if it was true before.
                Modified = false;
            }
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Raises on every assignment, even with the same value, and never sets Modified.
        /// </summary>
        public Guid ID
        {
            get => _id;
            set
            {
                _id = value;
                RaisePropertyChanged(() => ID);
            }
        }

        public string Version
        {
            get => _version;
            set => _version = value;
        }

        public System.DateTime CreationTime
        {
            get => _creationtime;
            set
            {
                _creationtime = value;
                RaisePropertyChanged(() => CreationTime);
            }
        }

        /// <summary>
        /// For TQAmpV2 every non-alphanumeric character is stripped first, so "Tank #1" becomes
        /// "Tank1". Any amplifier then truncates to LABEL_MAXLENGTH. Label is raised at the end
        /// even when nothing changed, so a view still showing the raw input re-reads the stored
        /// label.
        /// </summary>
        internal override void SetLabel(string value)
        {
            if (_amplifiertype == TQAmplifierTypes.TQAmpV2)
            {
                Regex rgx = new Regex("[^A-Za-z0-9]");
                value = rgx.Replace(value, "");
            }

            if (value.Length > TQSensorConstants.LABEL_MAXLENGTH)
            {
                value = value.Substring(0, TQSensorConstants.LABEL_MAXLENGTH);
            }

            if (_label != value)
            {
                base.SetLabel(value);
                Modified = true;
            }

            RaisePropertyChanged(() => Label);
        }

        /// <summary>
        /// Picking a mode also picks the unit. Conductivity takes the conductivity list's current
        /// unit and turns HasTemperature on. Fluorescence takes the voltage unit and leaves
        /// HasTemperature as it was. Any other mode clears the unit. The unit is written to the
        /// field, so no Unit notification is raised.
        /// </summary>
        internal override void SetTQMeasurementMode(TQMeasurementModes value)
        {
            if (_tqmeasurementmode != value)
            {
                base.SetTQMeasurementMode(value);
                _tqmeasurementmode = value;
                switch (_tqmeasurementmode)
                {
                    case TQMeasurementModes.Conductivity:
                        _unit = UnitConductivityList.Instance.Unit;
                        HasTemperature = true;
                        break;

                    case TQMeasurementModes.Fluorescence:
                        _unit = UnitVoltageList.Instance.Unit;
                        break;

                    default:
                        _unit = String.Empty;
                        break;
                }
                Modified = true;
            }
        }

        /// <summary>
        /// The base call also empties the SensorID cache and raises SensorID.
        /// </summary>
        internal override void SetFluorescenceModes(TQFluorescenceModes value)
        {
            if (_fluorescencemode != value)
            {
                base.SetFluorescenceModes(value);
                Modified = true;
            }
        }

        public bool HasTemperature
        {
            get => _hastemperature;
            set
            {
                if (_hastemperature != value)
                {
                    _hastemperature = value;
                    RaisePropertyChanged(() => HasTemperature);
                }
            }
        }

        /// <summary>
        /// Neither notifies nor sets Modified, unlike most other settable properties here.
        /// </summary>
        public string Unit
        {
            get => _unit;
            set => _unit = value;
        }

        /// <summary>
        /// Only a single character that converts to 1 through 4 is stored, so "5" or "12" is
        /// dropped. Either way DeviceAddress is raised, so a bound field shows the stored value
        /// again.
        /// </summary>
        internal override void SetDeviceAddress(string value)
        {
            if (value.Length == 1)
            {
                int tsensoraddress = ValueHelper.StringToInt(value, -1);
                if ((tsensoraddress >= 1) && (tsensoraddress <= 4))
                {
                    if (_deviceaddress != value)
                    {
                        base.SetDeviceAddress(value);
                        Modified = true;
                    }
                }
            }
            RaisePropertyChanged(() => DeviceAddress);
        }

        /// <summary>
        /// Same pattern as the device address but with the range 1 through 8; rejected input is
        /// dropped and RadioChannel is still raised.
        /// </summary>
        internal override void SetRadioChannel(string value)
        {
            if (value.Length == 1)
            {
                int tradiochannel = ValueHelper.StringToInt(value, -1);
                if ((tradiochannel >= 1) && (tradiochannel <= 8))
                {
                    if (_radiochannel != value)
                    {
                        base.SetRadioChannel(value);
                        Modified = true;
                    }
                }
            }
            RaisePropertyChanged(() => RadioChannel);
        }

        /// <summary>
        /// The check compares the raw input with the stored, normalized address. Entering "A1B2"
        /// while "a1:b2" is stored therefore passes, is normalized to the same text again, and
        /// still sets Modified.
        /// </summary>
        internal override void SetBluetoothAddress(string value)
        {
            if (_bluetoothaddress != value)
            {
                base.SetBluetoothAddress(value);
                Modified = true;
            }
        }

        internal override void SetSerialNumber(string value)
        {
            if (_serialnumber != value)
            {
                base.SetSerialNumber(value);
                Modified = true;
            }
        }

        /// <summary>
        /// Of this property and the three after it, only AutoConnect marks the sensor as Modified;
        /// port and tracer-type changes do not.
        /// </summary>
        public bool AutoConnect
        {
            get => _autoconnect;
            set
            {
                if (_autoconnect != value)
                {
                    _autoconnect = value;
                    Modified = true;
                    RaisePropertyChanged(() => AutoConnect);
                }
            }
        }

        public byte RadioPort
        {
            get => _radioport;
            set
            {
                if (_radioport != value)
                {
                    _radioport = value;
                    RaisePropertyChanged(() => RadioPort);
                }
            }
        }

        public byte UsbPort
        {
            get => _usbport;
            set
            {
                if (_usbport != value)
                {
                    _usbport = value;
                    RaisePropertyChanged(() => UsbPort);
                }
            }
        }

        public bool WrongTracerType
        {
            get => _wrongtracertype;
            set
            {
                if (_wrongtracertype != value)
                {
                    _wrongtracertype = value;
                    RaisePropertyChanged(() => WrongTracerType);
                }
            }
        }

        public Dictionary<TQFluorescenceModes, string> FluorescenceModesComboList => TQFluorescenceModesList.Instance;

        /// <summary>
        /// Looks up the current mode in the combo list. If it is missing, the value converter
        /// supplies a display text, so the combo always gets a pair for the current mode. Writing
        /// goes through FluorescenceMode, so Modified and the SensorID reset apply.
        /// </summary>
        public KeyValuePair<TQFluorescenceModes, string> SelectedFluorescenceMode
        {
            get
            {
                foreach (KeyValuePair<TQFluorescenceModes, string> fluorescencemodeitem in FluorescenceModesComboList)
                {
                    if (fluorescencemodeitem.Key == _fluorescencemode)
                    {
                        return fluorescencemodeitem;
                    }
                }

                TQFluorescenceModesValueConverter fluorescencemodeconverter = new TQFluorescenceModesValueConverter();

                return new KeyValuePair<TQFluorescenceModes, string>(_fluorescencemode, (string)fluorescencemodeconverter.Convert(_fluorescencemode, null, null, null));
            }
            set => FluorescenceMode = value.Key;
        }

        /// <summary>
        /// Gets the <see cref="LanguageMng.GetString"/> with the specified index.
        /// </summary>
        public string this[string index] => LngMng.GetString(index);

        /// <summary>
        /// On a real change it raises Modified and broadcasts MEDIATOR_DATA_UPDATE_MODIFIED with no
        /// payload; assigning the current value again sends nothing.
        /// </summary>
        public bool Modified
        {
            get => _modified;
            set
            {
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_MODIFIED, null);
                }
            }
        }

        /// <summary>
        /// Returns this same instance.
        /// </summary>
        public TQSensorObject Self => this;

        /// <summary>
        /// Exposes the shared ConfigObject singleton, not a per-sensor copy.
        /// </summary>
        public ConfigObject Config => ConfigObject.Instance;

        #endregion Properties
    }
}

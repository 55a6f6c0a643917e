/*
 * Holds one row of tracer calibration data as bindable properties: numbers in base units, flags,
 * sensor identity, and the amplifier type and measurement mode that decide how the numbers are
 * shown. Each setter stores its field and raises a property notification only when the new value
 * differs. The Float setters for value, delta and deviation notify the matching string properties.
 * Those string getters convert and format on every read, using the units of the shared
 * configuration singleton. Changing Activity also fires OnCalibrationItemActivityChanged unless
 * Loading is set, and CopyFrom fills every backing field except Loading without any notification.
 */
using MvvmCross.ViewModels;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.Events;
using Melvato.Core.Common.Helpers.Values;
using System.Linq.Expressions;

namespace Commander.Core.Database.Models.Items.TQ
{
    /// <summary>
    /// One row of a tracer calibration table. Numbers are stored in base units; the string
    /// properties format them for display in the configured units.
    /// </summary>
    public class TQCalibrationItem : MvxNotifyPropertyChanged
    {
        #region definitions

        /// <summary>
        /// While true, changing Activity raises no OnCalibrationItemActivityChanged event, so
        /// populating an item does not fire change handlers.
        /// </summary>
        public bool Loading;

        /// <summary>
        /// Plain notifying property, following the same pattern as the numeric and flag properties
        /// below: assigning the current value again raises nothing.
        /// </summary>
        public int Additions
        {
            get { return _additions; }
            set
            {
                if (_additions != value)
                {
                    _additions = value;
                    RaisePropertyChanged(() => Additions);
                }
            }
        }
        private int _additions;

        /// <summary>
        /// The != comparison on doubles treats NaN as unequal to itself, so assigning NaN over a
        /// stored NaN still stores it and raises a notification.
        /// </summary>
        public double Volume
        {
            get { return _volume; }
            set
            {
                if (_volume != value)
                {
                    _volume = value;
                    RaisePropertyChanged(() => Volume);
                }
            }
        }
        private double _volume;


        public double Concentration
        {
            get { return _concentration; }
            set
            {
                if (_concentration != value)
                {
                    _concentration = value;
                    RaisePropertyChanged(() => Concentration);
                }
            }
        }
        private double _concentration;

        /// <summary>
        /// Unlike the other flags, a real change here reaches outside listeners through
        /// OnCalibrationItemActivityChanged as well as through RaisePropertyChanged.
        /// </summary>
        public bool Activity
        {
            get { return _activity; }
            set
            {
                if (_activity != value)
                {
                    // The field is written before the event fires, so a handler that reads
                    // Activity already sees the new value.
                    _activity = value;
                    if (!Loading && OnCalibrationItemActivityChanged != null)
                        OnCalibrationItemActivityChanged(this, new TQCalibrationItemChangedArgs(_sensorid, this));
                    // The property notification comes after the event, so event handlers run
                    // before bindings refresh.
                    RaisePropertyChanged(() => Activity);
                }
            }
        }
        private bool _activity;

        public double ValueFloat
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    // Notifies Value, not ValueFloat, so bindings to the formatted string refresh.
                    RaisePropertyChanged(() => Value);
                }
            }
        }

        /// <summary>
        /// Display text for the stored value. Returns an empty string for NaN. For sac1 the value
        /// is converted to the configured unit and shown with one decimal. For sac2 the unit list
        /// formats the value itself. Any other mode or amplifier shows the raw base value with one
        /// decimal.
        /// </summary>
        public string Value
        {
            // The conversion and formatting run on every read and are never cached, so a change to
            // the configured unit shows up at the next read of the string.
            get
            {
                if (!double.IsNaN(_value))
                {
                    // d starts as the raw base value. It is replaced only in the TQAmpClassic
                    // branches; any other mode or amplifier type leaves it unchanged for the
                    // fallback at the end.
                    var d = _value;
                    switch (TQMeasurementMode)
                    {
                        case TQMeasurementModes.Conductivity:
                            {
                                switch (AmplifierType)
                                {
                                    case TQAmplifierTypes.TQAmpClassic:
                                        {
                                            // Example: in Conductivity mode with TQAmpClassic, the
                                            // base value is first converted to
                                            // Config.UnitTypeTQConductivity and then formatted
                                            // with one decimal here, not by the unit list.
                                            d = UnitConductivityList.Instance.ValueFromBaseAsFloat(d, Config.UnitTypeTQConductivity);
                                            return ValueHelper.FloatToString(d, 1, false);
                                        }
                                    case TQAmplifierTypes.TQAmpV2:
                                        {
                                            // With TQAmpV2 the unit list converts and formats in
                                            // one call, so the number of decimals depends on that
                                            // list and not on this property.
                                            return UnitConductivityList.Instance.ValueFromBaseAsString(d, Config.UnitTypeTQConductivity, false);
                                        }
                                    default:
                                        {
                                            // This break only leaves the inner switch. The outer
                                            // break then runs, and control reaches the fallback
                                            // formatting with d still in base units.
                                            break;
                                        }
                                }
                                break;
                            }
                        case TQMeasurementModes.Fluorescence:
                            {
                                switch (AmplifierType)
                                {
                                    case TQAmplifierTypes.TQAmpClassic:
                                        {
                                            d = UnitVoltageList.Instance.ValueFromBaseAsFloat(d, Config.UnitTypeTQVoltage);
                                            return ValueHelper.FloatToString(d, 1, false);
                                        }
                                    case TQAmplifierTypes.TQAmpV2:
                                        {
                                            return UnitVoltageList.Instance.ValueFromBaseAsString(d, Config.UnitTypeTQVoltage, false);
                                        }
                                    default:
                                        {
                                            break;
                                        }
                                }
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }

                    // Fallback for any mode other than Conductivity or Fluorescence, and for any
                    // amplifier type other than the two handled ones: formats the unconverted base
                    // value.
                    return ValueHelper.FloatToString(d, 1, false);
                }

                return "";
            }
        }
        /// <summary>
        /// Starts at 0.0, not NaN, so a new item, including a blank padding row, goes through
        /// formatting rather than returning the empty string.
        /// </summary>
        private double _value;

        public double DeltaFloat
        {
            get { return _delta; }
            set
            {
                if (_delta != value)
                {
                    _delta = value;
                    // Notifies the formatted Delta string; Delta uses the same formatting rules as
                    // Value.
                    RaisePropertyChanged(() => Delta);
                }
            }
        }

        /// <summary>
        /// Repeats the branch structure of Value over _delta. A change to the formatting rules has
        /// to be made in Value, Delta and Deviation alike to keep the three columns consistent.
        /// </summary>
        public string Delta
        {
            get
            {
                if (!double.IsNaN(_delta))
                {
                    var d = _delta;
                    switch (TQMeasurementMode)
                    {
                        case TQMeasurementModes.Conductivity:
                            {
                                switch (AmplifierType)
                                {
                                    case TQAmplifierTypes.TQAmpClassic:
                                        {
                                            d = UnitConductivityList.Instance.ValueFromBaseAsFloat(d, Config.UnitTypeTQConductivity);
                                            return ValueHelper.FloatToString(d, 1, false);
                                        }
                                    case TQAmplifierTypes.TQAmpV2:
                                        {
                                            return UnitConductivityList.Instance.ValueFromBaseAsString(d, Config.UnitTypeTQConductivity, false);
                                        }
                                    default:
                                        {
                                            break;
                                        }
                                }
                                break;
                            }
                        case TQMeasurementModes.Fluorescence:
                            {
                                switch (AmplifierType)
                                {
                                    case TQAmplifierTypes.TQAmpClassic:
                                        {
                                            d = UnitVoltageList.Instance.ValueFromBaseAsFloat(d, Config.UnitTypeTQVoltage);
                                            return ValueHelper.FloatToString(d, 1, false);
                                        }
                                    case TQAmplifierTypes.TQAmpV2:
                                        {
                                            return UnitVoltageList.Instance.ValueFromBaseAsString(d, Config.UnitTypeTQVoltage, false);
                                        }
                                    default:
                                        {
                                            break;
                                        }
                                }
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }

                    return ValueHelper.FloatToString(d, 1, false);
                }

                return "";
            }
        }
        private double _delta;

        public double DeviationFloat
        {
            get { return _deviation; }
            set
            {
                if (_deviation != value)
                {
                    _deviation = value;
                    // Notifies the formatted Deviation string; Deviation uses the same formatting
                    // rules as Value.
                    RaisePropertyChanged(() => Deviation);
                }
            }
        }

        /// <summary>
        /// Same branches as Value and Delta, applied to _deviation.
        /// </summary>
        public string Deviation
        {
            get
            {
                if (!double.IsNaN(_deviation))
                {
                    var d = _deviation;
                    switch (TQMeasurementMode)
                    {
                        case TQMeasurementModes.Conductivity:
                            {
                                switch (AmplifierType)
                                {
                                    case TQAmplifierTypes.TQAmpClassic:
                                        {
                                            d = UnitConductivityList.Instance.ValueFromBaseAsFloat(d, Config.UnitTypeTQConductivity);
                                            return ValueHelper.FloatToString(d, 1, false);
                                        }
                                    case TQAmplifierTypes.TQAmpV2:
                                        {
                                            return UnitConductivityList.Instance.ValueFromBaseAsString(d, Config.UnitTypeTQConductivity, false);
                                        }
                                    default:
                                        {
                                            break;
                                        }
                                }
                                break;
                            }
                        case TQMeasurementModes.Fluorescence:
                            {
                                switch (AmplifierType)
                                {
                                    case TQAmplifierTypes.TQAmpClassic:
                                        {
                                            d = UnitVoltageList.Instance.ValueFromBaseAsFloat(d, Config.UnitTypeTQVoltage);
                                            return ValueHelper.FloatToString(d, 1, false);
                                        }
                                    case TQAmplifierTypes.TQAmpV2:
                                        {
                                            return UnitVoltageList.Instance.ValueFromBaseAsString(d, Config.UnitTypeTQVoltage, false);
                                        }
                                    default:
                                        {
                                            break;
                                        }
                                }
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }

                    return ValueHelper.FloatToString(d, 1, false);
                }

                return "";
            }
        }
        private double _deviation;

        /// <summary>
        /// Coefficient, Correlation and Temperature are stored and shown as plain doubles, with no
        /// unit conversion in this class.
        /// </summary>
        public double Coefficient
        {
            get { return _coefficient; }
            set
            {
                if (_coefficient != value)
                {
                    _coefficient = value;
                    RaisePropertyChanged(() => Coefficient);
                }
            }
        }
        private double _coefficient;

        public double Correlation
        {
            get { return _correlation; }
            set
            {
                if (_correlation != value)
                {
                    _correlation = value;
                    RaisePropertyChanged(() => Correlation);
                }
            }
        }
        private double _correlation;

        public double Temperature
        {
            get { return _temperature; }
            set
            {
                if (_temperature != value)
                {
                    _temperature = value;
                    RaisePropertyChanged(() => Temperature);
                }
            }
        }
        private double _temperature;

        public bool Used
        {
            get { return _used; }
            set
            {
                if (_used != value)
                {
                    _used = value;
                    RaisePropertyChanged(() => Used);
                }
            }
        }
        /// <summary>
        /// New items count as used by default.
        /// </summary>
        private bool _used = true;

        /// <summary>
        /// Changing the ID raises no activity event. The event reads _sensorid only when Activity
        /// changes, so it always carries the ID current at that moment.
        /// </summary>
        public string SensorID
        {
            get { return _sensorid; }
            set
            {
                if (_sensorid != value)
                {
                    _sensorid = value;
                    RaisePropertyChanged(() => SensorID);
                }
            }
        }
        /// <summary>
        /// Internal so other code in the assembly can read the ID directly, as the activity event
        /// does.
        /// </summary>
        internal string _sensorid = string.Empty;

        public string SensorLabel
        {
            get { return _sensorlabel; }
            set
            {
                if (_sensorlabel != value)
                {
                    _sensorlabel = value;
                    RaisePropertyChanged(() => SensorLabel);
                }
            }
        }
        private string _sensorlabel = "";

        public TQAmplifierTypes AmplifierType
        {
            get { return _amplifiertype; }
            set
            {
                if (_amplifiertype != value)
                {
                    _amplifiertype = value;
                    RaisePropertyChanged(() => AmplifierType);
                }
            }
        }
        /// <summary>
        /// Defaults to sac1, so an item without an explicit amplifier type is converted to the
        /// configured unit and shown with one decimal.
        /// </summary>
        private TQAmplifierTypes _amplifiertype = TQAmplifierTypes.TQAmpClassic;

        /// <summary>
        /// Only this property is notified. Value, Delta and Deviation depend on it and on
        /// AmplifierType, but bindings to those strings refresh only when their Float setters
        /// change a value.
        /// </summary>
        public TQMeasurementModes TQMeasurementMode
        {
            get { return _tqmeasurementmode; }
            set
            {
                if (_tqmeasurementmode != value)
                {
                    _tqmeasurementmode = value;
                    RaisePropertyChanged(() => TQMeasurementMode);
                }
            }
        }
        /// <summary>
        /// Without an initializer this holds the enum's zero value until it is set or copied.
        /// </summary>
        private TQMeasurementModes _tqmeasurementmode;

        public bool IsBackground
        {
            get { return _isbackground; }
            set
            {
                if (_isbackground != value)
                {
                    _isbackground = value;
                    RaisePropertyChanged(() => IsBackground);
                }
            }
        }
        private bool _isbackground;

        public bool HasTemperature
        {
            get { return _hastemperature; }
            set
            {
                if (_hastemperature != value)
                {
                    _hastemperature = value;
                    RaisePropertyChanged(() => HasTemperature);
                }
            }
        }
        private bool _hastemperature;

        /// <summary>
        /// Each read returns the shared singleton, so every item formats with the same current unit
        /// settings.
        /// </summary>
        public ConfigObject Config
        {
            get { return ConfigObject.Instance; }
        }

        #endregion

        #region events

        /// <summary>
        /// Handlers receive the sender and a TQCalibrationItemChangedArgs built from the sensor ID
        /// and the item itself.
        /// </summary>
        public delegate void CalibrationItemChangedEvent(object sender, TQCalibrationItemChangedArgs e);
        /// <summary>
        /// Raised only from the Activity setter, and only while Loading is false and at least one
        /// handler is attached.
        /// </summary>
        public event CalibrationItemChangedEvent OnCalibrationItemActivityChanged;
        public event CalibrationItemChangedEvent OnCalibrationItemValueChanged;

        #endregion

        #region constructors

        /// <summary>
        /// All state comes from the field initializers: Used is true, the amplifier type is
        /// TQAmpClassic, the IDs are empty, Loading is false and the numbers are zero.
        /// </summary>
        public TQCalibrationItem()
        { }

        #endregion

        #region methods

        /// <summary>
        /// Writes the fields directly, so copying raises no property notifications and no activity
        /// event. A null reference leaves the item unchanged.
        /// </summary>
        public void CopyFrom(TQCalibrationItem reference)
        {
            // Only data moves: handlers attached to this item stay in place and none are taken
            // from the reference. Loading keeps this item's own value.
            if (reference != null)
            {
                _additions = reference.Additions;
                _volume = reference.Volume;
                _concentration = reference.Concentration;
                _activity = reference.Activity;

                // Copies the raw doubles through the Float getters, not the formatted strings, so
                // NaN values and full precision carry over with no unit conversion.
                _value = reference.ValueFloat;
                _delta = reference.DeltaFloat;
                _deviation = reference.DeviationFloat;
                _coefficient = reference.Coefficient;
                _correlation = reference.Correlation;

                _temperature = reference.Temperature;

                _used = reference.Used;

                // Writing _sensorid directly means a later activity event from this item reports
                // the copied ID, even though no SensorID notification was raised.
                _sensorid = reference.SensorID;
                _sensorlabel = reference.SensorLabel;
                _amplifiertype = reference.AmplifierType;
                _tqmeasurementmode = reference.TQMeasurementMode;

                _isbackground = reference.IsBackground;

                _hastemperature = reference.HasTemperature;
            }
        }

        #endregion
    }
}

/*
 * Holds the radar output settings (digital output, analog output and the Modbus device address) as
 * a bindable object and moves them between a SchemaObject's main menu and the UI. CreateParameter
 * checks which menu items the schema has, sets the read-only *Active flags and reads each numeric
 * item's minimum and maximum strings. UpdateParameter then loads the current values and rebuilds
 * the combo choices, and UpdateSchema writes the edited values back into the same menu items.
 * CopyParameterToEditor fills a second instance that serves as an editable copy, and
 * CopyParameterFromEditor takes its changes back. Every value setter clamps to its bounds, ignores
 * an equal value, sets Modified and raises change notices for bindings.
 */
using Commander.Core.Schema.Converters.Parameter.Radar;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Parameter.OutputSettings;
using Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;

namespace Commander.Core.Schema.Helper.Parameter.RadarOutput
{
    using Commander.Core.Base.Helpers.Mediators;
    using MvvmCross.ViewModels;

    /// <summary>
    /// Derives from MvvmCross's MvxNotifyPropertyChanged, which supplies the RaisePropertyChanged
    /// calls every setter here uses to refresh bound views. The expected call order is
    /// CreateParameter, then UpdateParameter, then edits, then UpdateSchema. CreateParameter must
    /// come first because it sets the capability flags and clamp bounds that the later steps rely
    /// on.
    /// </summary>
    public class RadarOutputObject : MvxNotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Capability flags like this one start false. Only CreateParameter and CopyInformation set
        /// them, and Clear resets them. They decide which groups of menu items UpdateParameter
        /// reads and UpdateSchema writes. The flags have getters only, so the UI can read them but
        /// cannot change them.
        /// </summary>
        private bool _digitaloutputactive;
        /// <summary>
        /// True only when the schema has the digital-output function item. The limit trigger item
        /// by itself sets _digitaloutputactive but leaves this flag false.
        /// </summary>
        private bool _digitaloutputfunctionactive;
        private RadarOutputParameterDigitalOutputImpulseWidth _digitaloutputimpulsewidth;
        private RadarOutputParameterDigitalOutputLimitTrigger _digitaloutputlimittrigger;
        private RadarOutputParameterDigitalOutputLimitType _digitaloutputlimittype;
        private double _digitaloutputlimitvalue;
        private double _digitaloutputlimithysteresis;
        /// <summary>
        /// This field has no initializer, so it starts at 0, and CreateParameter also passes 0 as
        /// the default for it. With that minimum, a negative hysteresis is raised to 0.
        /// </summary>
        private double _digitaloutputlimithysteresisminimum;
        private bool _digitaloutputsimulationimpulseoutputactive;
        private bool _analogoutputactive;
        private bool _analogoutputauxactive;
        private bool _analogoutputlevelactive;
        private double _analogoutputlevelvalue;
        private bool _analogoutputvelocityactive;
        private bool _analogoutputdischargeactive;
        private bool _analogoutputoutputvalueactive;
        private RadarOutputParameterAnalogOutputOutputValue _analogoutputoutputvalue;
        private bool _analogoutputsimulatecurrentoutputactive;
        private bool _modbusactive;
        private bool _modbussetdefaultactive;
        private bool _modbusadvanced;
        /// <summary>
        /// Each combo dictionary maps an enum choice to the display text its value converter
        /// produces. All of them start empty in the constructor and UpdateParameter rebuilds them.
        /// CopyComboItems can make two instances share the same dictionaries.
        /// </summary>
        private Dictionary<RadarOutputParameterDigitalOutputFunction, string> _digitaloutputfunctioncomboitems;
        /// <summary>
        /// The explicit initializers on the function, impulse volume and analog status fields match
        /// the choices Clear restores.
        /// </summary>
        private RadarOutputParameterDigitalOutputFunction _digitaloutputfunction = RadarOutputParameterDigitalOutputFunction.ImpulseOutput;
        private Dictionary<RadarOutputParameterDigitalOutputImpulseVolume, string> _digitaloutputimpulsevolumecomboitems;
        private RadarOutputParameterDigitalOutputImpulseVolume _digitaloutputimpulsevolume = RadarOutputParameterDigitalOutputImpulseVolume.Impulse10;
        private Dictionary<RadarOutputParameterDigitalOutputImpulseWidth, string> _digitaloutputimpulsewidthcomboitems;
        private Dictionary<RadarOutputParameterDigitalOutputLimitTrigger, string> _digitaloutputlimittriggercomboitems;
        private Dictionary<RadarOutputParameterDigitalOutputLimitType, string> _digitaloutputlimittypecomboitems;
        /// <summary>
        /// Each minimum/maximum pair like this one bounds the matching property setter. The initial
        /// numbers equal the defaults CreateParameter passes to ValueHelper when it reads the
        /// schema's limits, and CopyInformation copies the pairs between instances.
        /// </summary>
        private double _digitaloutputlimitvalueminimum = -99999.99;
        private double _digitaloutputlimitvaluemaximum = 999999.99;
        private double _digitaloutputlimithysteresismaximum = 999999.99;
        private Dictionary<RadarOutputParameterAnalogOutputStatus, string> _analogoutputstatuscomboitems;
        private RadarOutputParameterAnalogOutputStatus _analogoutputstatus = RadarOutputParameterAnalogOutputStatus.AlwaysOn;
        /// <summary>
        /// The starting values 100 and -20 equal the defaults UpdateParameter passes when it parses
        /// the aux span and aux 4 mA items.
        /// </summary>
        private double _analogoutputauxspan = 100;
        private double _analogoutputauxspanminimum = -99999.99;
        private double _analogoutputauxspanmaximum = 999999.99;
        private double _analogoutputauxvalue = -20;
        private double _analogoutputauxvalueminimum = -99999.99;
        private double _analogoutputauxvaluemaximum = 999999.99;
        /// <summary>
        /// 35 is also UpdateParameter's default when it parses the level span item.
        /// </summary>
        private double _analogoutputlevelspan = 35;
        /// <summary>
        /// The level pairs use wider limits (-9999999 to 99999999) than the other float items,
        /// matching CreateParameter's defaults for the level items.
        /// </summary>
        private double _analogoutputlevelspanminimum = -9999999;
        private double _analogoutputlevelspanmaximum = 99999999;
        private double _analogoutputlevelvalueminimum = -9999999;
        private double _analogoutputlevelvaluemaximum = 99999999;
        /// <summary>
        /// One value and one pair of bounds serve both the iout3 and iout4 velocity items.
        /// </summary>
        private double _analogoutputvelocitymaximum = 10;
        private double _analogoutputvelocitymaximumminimum = -9999.999;
        private double _analogoutputvelocitymaximummaximum = 99999.999;
        private double _analogoutputdischargemaximum = 100;
        private double _analogoutputdischargemaximumminimum = -99999.99;
        private double _analogoutputdischargemaximummaximum = 999999.99;
        private Dictionary<RadarOutputParameterAnalogOutputOutputValue, string> _analogoutputoutputvaluecomboitems;
        /// <summary>
        /// 35 is UpdateParameter's default when it parses the address. 1 and 247 are the defaults
        /// CreateParameter passes to StringToInt for the schema's integer limits.
        /// </summary>
        private int _modbusdeviceaddress = 35;
        private int _modbusdeviceaddressminimum = 1;
        private int _modbusdeviceaddressmaximum = 247;
        /// <summary>
        /// Value setters set this to true. It is set back to false after loading, copying and
        /// writing back. Its setter sends a Mediator message on each flip.
        /// </summary>
        private bool _modified;
        /// <summary>
        /// Set by the constructor, CreateParameter and UpdateParameter. CreateParameter,
        /// UpdateParameter and UpdateSchema read MainMenu from this field.
        /// </summary>
        private SchemaObject _schema;

        #endregion Fields

        #region Properties

        /// <summary>
        /// True when CreateParameter finds either the function item or the limit trigger item.
        /// Every digital step in UpdateParameter and UpdateSchema is gated on it.
        /// </summary>
        public bool DigitalOutputActive
        {
            get { return _digitaloutputactive; }
        }

        /// <summary>
        /// Read-only. It tells the UI whether the function combo applies.
        /// </summary>
        public bool DigitalOutputFunctionActive
        {
            get { return _digitaloutputfunctionactive; }
        }

        /// <summary>
        /// Setting a different choice marks the object modified. It also raises
        /// SelectedDigitalOutputFunction, so a combo bound to the key/value pair re-reads its
        /// selection. An equal value changes nothing and sends no notice.
        /// </summary>
        public RadarOutputParameterDigitalOutputFunction DigitalOutputFunction
        {
            get
            {
                return _digitaloutputfunction;
            }
            set
            {
                if (_digitaloutputfunction != value)
                {
                    _digitaloutputfunction = value;
                    Modified = true;
                    RaisePropertyChanged(() => DigitalOutputFunction);
                    RaisePropertyChanged(() => SelectedDigitalOutputFunction);
                }
            }
        }

        /// <summary>
        /// Works like DigitalOutputFunction: a real change sets Modified and refreshes both this
        /// property and its Selected pair.
        /// </summary>
        public RadarOutputParameterDigitalOutputImpulseVolume DigitalOutputImpulseVolume
        {
            get
            {
                return _digitaloutputimpulsevolume;
            }
            set
            {
                if (_digitaloutputimpulsevolume != value)
                {
                    _digitaloutputimpulsevolume = value;
                    Modified = true;
                    RaisePropertyChanged(() => DigitalOutputImpulseVolume);
                    RaisePropertyChanged(() => SelectedDigitalOutputImpulseVolume);
                }
            }
        }

        /// <summary>
        /// Has no field initializer, so before any load it holds the enum's default value. Clear
        /// sets it to Width500ms.
        /// </summary>
        public RadarOutputParameterDigitalOutputImpulseWidth DigitalOutputImpulseWidth
        {
            get
            {
                return _digitaloutputimpulsewidth;
            }
            set
            {
                if (_digitaloutputimpulsewidth != value)
                {
                    _digitaloutputimpulsewidth = value;
                    Modified = true;
                    RaisePropertyChanged(() => DigitalOutputImpulseWidth);
                    RaisePropertyChanged(() => SelectedDigitalOutputImpulseWidth);
                }
            }
        }

        /// <summary>
        /// A change sets Modified and raises both this property and
        /// SelectedDigitalOutputLimitTrigger.
        /// </summary>
        public RadarOutputParameterDigitalOutputLimitTrigger DigitalOutputLimitTrigger
        {
            get
            {
                return _digitaloutputlimittrigger;
            }
            set
            {
                if (_digitaloutputlimittrigger != value)
                {
                    _digitaloutputlimittrigger = value;
                    Modified = true;
                    RaisePropertyChanged(() => DigitalOutputLimitTrigger);
                    RaisePropertyChanged(() => SelectedDigitalOutputLimitTrigger);
                }
            }
        }

        /// <summary>
        /// A change sets Modified and raises both this property and SelectedDigitalOutputLimitType.
        /// </summary>
        public RadarOutputParameterDigitalOutputLimitType DigitalOutputLimitType
        {
            get
            {
                return _digitaloutputlimittype;
            }
            set
            {
                if (_digitaloutputlimittype != value)
                {
                    _digitaloutputlimittype = value;
                    Modified = true;
                    RaisePropertyChanged(() => DigitalOutputLimitType);
                    RaisePropertyChanged(() => SelectedDigitalOutputLimitType);
                }
            }
        }

        /// <summary>
        /// Clamps before it compares. With the starting bounds -99999.99 to 999999.99, setting
        /// 1500000 stores 999999.99 and setting -200000 stores -99999.99. Only a value that still
        /// differs after clamping sets Modified and notifies, so repeating an out-of-range number
        /// that clamps to the stored value does nothing.
        /// </summary>
        public double DigitalOutputLimitValue
        {
            get { return _digitaloutputlimitvalue; }
            set
            {
                if (value < _digitaloutputlimitvalueminimum)
                {
                    value = _digitaloutputlimitvalueminimum;
                }
                else if (value > _digitaloutputlimitvaluemaximum)
                {
                    value = _digitaloutputlimitvaluemaximum;
                }
                if (_digitaloutputlimitvalue != value)
                {
                    _digitaloutputlimitvalue = value;
                    Modified = true;
                    RaisePropertyChanged(() => DigitalOutputLimitValue);
                }
            }
        }

        /// <summary>
        /// Clamped like the limit value. With the starting minimum of 0, setting -3 stores 0 unless
        /// CreateParameter read a lower minimum from the schema.
        /// </summary>
        public double DigitalOutputLimitHysteresis
        {
            get { return _digitaloutputlimithysteresis; }
            set
            {
                if (value < _digitaloutputlimithysteresisminimum)
                {
                    value = _digitaloutputlimithysteresisminimum;
                }
                else if (value > _digitaloutputlimithysteresismaximum)
                {
                    value = _digitaloutputlimithysteresismaximum;
                }
                if (_digitaloutputlimithysteresis != value)
                {
                    _digitaloutputlimithysteresis = value;
                    Modified = true;
                    RaisePropertyChanged(() => DigitalOutputLimitHysteresis);
                }
            }
        }

        /// <summary>
        /// Set when the schema has the simulation impulse output item. CreateParameter only looks
        /// for that item while digital output is active.
        /// </summary>
        public bool DigitalOutputSimulationImpulseOutputActive
        {
            get { return _digitaloutputsimulationimpulseoutputactive; }
        }

        /// <summary>
        /// True when the schema has the analog status item. When it is false, UpdateParameter and
        /// UpdateSchema skip every analog item.
        /// </summary>
        public bool AnalogOutputActive
        {
            get { return _analogoutputactive; }
        }

        /// <summary>
        /// A change sets Modified and raises SelectedAnalogOutputStatus as well, so the status
        /// combo follows.
        /// </summary>
        public RadarOutputParameterAnalogOutputStatus AnalogOutputStatus
        {
            get
            {
                return _analogoutputstatus;
            }
            set
            {
                if (_analogoutputstatus != value)
                {
                    _analogoutputstatus = value;
                    Modified = true;
                    RaisePropertyChanged(() => AnalogOutputStatus);
                    RaisePropertyChanged(() => SelectedAnalogOutputStatus);
                }
            }
        }

        /// <summary>
        /// Set when either the aux span item or the aux 4 mA item is a SchemaItemFloat. It gates
        /// loading and writing both aux values.
        /// </summary>
        public bool AnalogOutputAuxActive
        {
            get { return _analogoutputauxactive; }
        }

        /// <summary>
        /// With the starting bounds, setting 2000000 stores 999999.99. A value inside the bounds,
        /// such as the starting 100, is stored unchanged if it differs from the current value.
        /// </summary>
        public double AnalogOutputAuxSpan
        {
            get { return _analogoutputauxspan; }
            set
            {
                if (value < _analogoutputauxspanminimum)
                {
                    value = _analogoutputauxspanminimum;
                }
                else if (value > _analogoutputauxspanmaximum)
                {
                    value = _analogoutputauxspanmaximum;
                }
                if (_analogoutputauxspan != value)
                {
                    _analogoutputauxspan = value;
                    Modified = true;
                    RaisePropertyChanged(() => AnalogOutputAuxSpan);
                }
            }
        }

        /// <summary>
        /// Clamped to the aux value bounds, which only CreateParameter sets. Its starting value is
        /// -20.
        /// </summary>
        public double AnalogOutputAuxValue
        {
            get { return _analogoutputauxvalue; }
            set
            {
                if (value < _analogoutputauxvalueminimum)
                {
                    value = _analogoutputauxvalueminimum;
                }
                else if (value > _analogoutputauxvaluemaximum)
                {
                    value = _analogoutputauxvaluemaximum;
                }
                if (_analogoutputauxvalue != value)
                {
                    _analogoutputauxvalue = value;
                    Modified = true;
                    RaisePropertyChanged(() => AnalogOutputAuxValue);
                }
            }
        }

        /// <summary>
        /// Set when either level item is a SchemaItemFloat. It gates loading and writing the level
        /// span and the level 4 mA value.
        /// </summary>
        public bool AnalogOutputLevelActive
        {
            get { return _analogoutputlevelactive; }
        }

        /// <summary>
        /// Uses the wider level bounds. Setting 1e9 stores 99999999, and setting -2e7 stores
        /// -9999999.
        /// </summary>
        public double AnalogOutputLevelSpan
        {
            get { return _analogoutputlevelspan; }
            set
            {
                if (value < _analogoutputlevelspanminimum)
                {
                    value = _analogoutputlevelspanminimum;
                }
                else if (value > _analogoutputlevelspanmaximum)
                {
                    value = _analogoutputlevelspanmaximum;
                }
                if (_analogoutputlevelspan != value)
                {
                    _analogoutputlevelspan = value;
                    Modified = true;
                    RaisePropertyChanged(() => AnalogOutputLevelSpan);
                }
            }
        }

        /// <summary>
        /// Clamped to the level value bounds. It has no field initializer and starts at 0.
        /// </summary>
        public double AnalogOutputLevelValue
        {
            get { return _analogoutputlevelvalue; }
            set
            {
                if (value < _analogoutputlevelvalueminimum)
                {
                    value = _analogoutputlevelvalueminimum;
                }
                else if (value > _analogoutputlevelvaluemaximum)
                {
                    value = _analogoutputlevelvaluemaximum;
                }
                if (_analogoutputlevelvalue != value)
                {
                    _analogoutputlevelvalue = value;
                    Modified = true;
                    RaisePropertyChanged(() => AnalogOutputLevelValue);
                }
            }
        }

        /// <summary>
        /// Only the iout3 velocity item sets this flag. UpdateParameter and UpdateSchema handle
        /// both velocity items whenever analog output is active, without checking it.
        /// </summary>
        public bool AnalogOutputVelocityActive
        {
            get { return _analogoutputvelocityactive; }
        }

        /// <summary>
        /// One value serves both velocity items. UpdateParameter reads iout3 and then iout4, so
        /// iout4's value is kept if both exist. UpdateSchema writes this one value to both items.
        /// The bounds come from iout4 when it is a float, otherwise from iout3.
        /// </summary>
        public double AnalogOutputVelocityMaximum
        {
            get { return _analogoutputvelocitymaximum; }
            set
            {
                if (value < _analogoutputvelocitymaximumminimum)
                {
                    value = _analogoutputvelocitymaximumminimum;
                }
                else if (value > _analogoutputvelocitymaximummaximum)
                {
                    value = _analogoutputvelocitymaximummaximum;
                }
                if (_analogoutputvelocitymaximum != value)
                {
                    _analogoutputvelocitymaximum = value;
                    Modified = true;
                    RaisePropertyChanged(() => AnalogOutputVelocityMaximum);
                }
            }
        }

        /// <summary>
        /// Set when the iout4 max discharge item is a SchemaItemFloat. UpdateParameter and
        /// UpdateSchema handle that item whenever it exists, without reading this flag.
        /// </summary>
        public bool AnalogOutputDischargeActive
        {
            get { return _analogoutputdischargeactive; }
        }

        /// <summary>
        /// With the starting bounds, setting 1000000 stores 999999.99. Its starting value is 100.
        /// </summary>
        public double AnalogOutputDischargeMaximum
        {
            get { return _analogoutputdischargemaximum; }
            set
            {
                if (value < _analogoutputdischargemaximumminimum)
                {
                    value = _analogoutputdischargemaximumminimum;
                }
                else if (value > _analogoutputdischargemaximummaximum)
                {
                    value = _analogoutputdischargemaximummaximum;
                }
                if (_analogoutputdischargemaximum != value)
                {
                    _analogoutputdischargemaximum = value;
                    Modified = true;
                    RaisePropertyChanged(() => AnalogOutputDischargeMaximum);
                }
            }
        }

        /// <summary>
        /// Set when the iout4 output value item is a SchemaItemCombo. It gates loading and writing
        /// that combo.
        /// </summary>
        public bool AnalogOutputOutputValueActive
        {
            get { return _analogoutputoutputvalueactive; }
        }

        /// <summary>
        /// A change sets Modified and raises SelectedAnalogOutputOutputValue so the combo follows.
        /// </summary>
        public RadarOutputParameterAnalogOutputOutputValue AnalogOutputOutputValue
        {
            get
            {
                return _analogoutputoutputvalue;
            }
            set
            {
                if (_analogoutputoutputvalue != value)
                {
                    _analogoutputoutputvalue = value;
                    Modified = true;
                    RaisePropertyChanged(() => AnalogOutputOutputValue);
                    RaisePropertyChanged(() => SelectedAnalogOutputOutputValue);
                }
            }
        }

        /// <summary>
        /// Set when the analog simulate current item exists. No method here reads or writes that
        /// item.
        /// </summary>
        public bool AnalogOutputSimulateCurrentOutputActive
        {
            get { return _analogoutputsimulatecurrentoutputactive; }
        }

        /// <summary>
        /// True only when the Modbus device address item is a SchemaItemInteger. It gates loading
        /// and writing the address.
        /// </summary>
        public bool ModbusActive
        {
            get { return _modbusactive; }
        }

        /// <summary>
        /// Set when the Modbus set-default item is a SchemaItemCommand. No method here reads or
        /// writes that item.
        /// </summary>
        public bool ModbusSetDefaultActive
        {
            get { return _modbussetdefaultactive; }
        }

        /// <summary>
        /// Unlike the other settable properties, this one has no equality check and no clamping,
        /// and it does not set Modified, so toggling it does not count as an edit. It always raises
        /// its change notice. CopyInformation copies the field without a notice.
        /// </summary>
        public bool ModbusAdvanced
        {
            get
            {
                return _modbusadvanced;
            }
            set
            {
                _modbusadvanced = value;
                RaisePropertyChanged(() => ModbusAdvanced);
            }
        }

        /// <summary>
        /// An integer clamped to the schema's limits. With bounds 1 to 247, setting 0 stores 1 and
        /// setting 300 stores 247.
        /// </summary>
        public int ModbusDeviceAddress
        {
            get { return _modbusdeviceaddress; }
            set
            {
                if (value < _modbusdeviceaddressminimum)
                {
                    value = _modbusdeviceaddressminimum;
                }
                else if (value > _modbusdeviceaddressmaximum)
                {
                    value = _modbusdeviceaddressmaximum;
                }
                if (_modbusdeviceaddress != value)
                {
                    _modbusdeviceaddress = value;
                    Modified = true;
                    RaisePropertyChanged(() => ModbusDeviceAddress);
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so bound views see UpdateParameter's in-place
        /// rebuild only when they re-read it.
        /// </summary>
        public Dictionary<RadarOutputParameterDigitalOutputFunction, string> DigitalOutputFunctionComboItems
        {
            get { return _digitaloutputfunctioncomboitems; }
        }

        /// <summary>
        /// The getter searches the dictionary for the entry whose key is the current function. If
        /// there is none, for example before UpdateParameter has filled the dictionary, it builds a
        /// pair whose text comes from the same converter, so it always returns a pair. The setter
        /// passes only the key to DigitalOutputFunction, which does the change check and the
        /// notices.
        /// </summary>
        public KeyValuePair<RadarOutputParameterDigitalOutputFunction, string> SelectedDigitalOutputFunction
        {
            get
            {
                foreach (var item in _digitaloutputfunctioncomboitems)
                {
                    if (item.Key == _digitaloutputfunction)
                    {
                        return item;
                    }
                }
                var converter = new RadarOutputParameterDigitalOutputFunctionValueConverter();
                return new KeyValuePair<RadarOutputParameterDigitalOutputFunction, string>(_digitaloutputfunction, (string)converter.Convert(_digitaloutputfunction, null, null, null));
            }
            set
            {
                this.DigitalOutputFunction = value.Key;
            }
        }

        /// <summary>
        /// Filled by UpdateParameter from the impulse volume combo item.
        /// </summary>
        public Dictionary<RadarOutputParameterDigitalOutputImpulseVolume, string> DigitalOutputImpulseVolumeComboItems
        {
            get { return _digitaloutputimpulsevolumecomboitems; }
        }

        /// <summary>
        /// Same lookup as SelectedDigitalOutputFunction. If the current volume is not in the
        /// dictionary, it returns a pair built with the impulse volume converter.
        /// </summary>
        public KeyValuePair<RadarOutputParameterDigitalOutputImpulseVolume, string> SelectedDigitalOutputImpulseVolume
        {
            get
            {
                foreach (var item in _digitaloutputimpulsevolumecomboitems)
                {
                    if (item.Key == _digitaloutputimpulsevolume)
                    {
                        return item;
                    }
                }
                var converter = new RadarOutputParameterDigitalOutputImpulseVolumeValueConverter();
                return new KeyValuePair<RadarOutputParameterDigitalOutputImpulseVolume, string>(_digitaloutputimpulsevolume, (string)converter.Convert(_digitaloutputimpulsevolume, null, null, null));
            }
            set
            {
                this.DigitalOutputImpulseVolume = value.Key;
            }
        }

        /// <summary>
        /// Filled by UpdateParameter from the impulse width combo item.
        /// </summary>
        public Dictionary<RadarOutputParameterDigitalOutputImpulseWidth, string> DigitalOutputImpulseWidthComboItems
        {
            get { return _digitaloutputimpulsewidthcomboitems; }
        }

        /// <summary>
        /// Finds the current width's entry. If it is missing, it returns a pair built with the
        /// width converter. The setter uses only the key.
        /// </summary>
        public KeyValuePair<RadarOutputParameterDigitalOutputImpulseWidth, string> SelectedDigitalOutputImpulseWidth
        {
            get
            {
                foreach (var item in _digitaloutputimpulsewidthcomboitems)
                {
                    if (item.Key == _digitaloutputimpulsewidth)
                    {
                        return item;
                    }
                }
                var converter = new RadarOutputParameterDigitalOutputImpulseWidthValueConverter();
                return new KeyValuePair<RadarOutputParameterDigitalOutputImpulseWidth, string>(_digitaloutputimpulsewidth, (string)converter.Convert(_digitaloutputimpulsewidth, null, null, null));
            }
            set
            {
                this.DigitalOutputImpulseWidth = value.Key;
            }
        }

        /// <summary>
        /// Filled by UpdateParameter from the limit trigger combo item.
        /// </summary>
        public Dictionary<RadarOutputParameterDigitalOutputLimitTrigger, string> DigitalOutputLimitTriggerComboItems
        {
            get { return _digitaloutputlimittriggercomboitems; }
        }

        /// <summary>
        /// Finds the current trigger's entry. If it is missing, it falls back to a pair built with
        /// the trigger converter.
        /// </summary>
        public KeyValuePair<RadarOutputParameterDigitalOutputLimitTrigger, string> SelectedDigitalOutputLimitTrigger
        {
            get
            {
                foreach (var item in _digitaloutputlimittriggercomboitems)
                {
                    if (item.Key == _digitaloutputlimittrigger)
                    {
                        return item;
                    }
                }
                var converter = new RadarOutputParameterDigitalOutputLimitTriggerValueConverter();
                return new KeyValuePair<RadarOutputParameterDigitalOutputLimitTrigger, string>(_digitaloutputlimittrigger, (string)converter.Convert(_digitaloutputlimittrigger, null, null, null));
            }
            set
            {
                this.DigitalOutputLimitTrigger = value.Key;
            }
        }

        /// <summary>
        /// Filled by UpdateParameter from the limit type combo item.
        /// </summary>
        public Dictionary<RadarOutputParameterDigitalOutputLimitType, string> DigitalOutputLimitTypeComboItems
        {
            get { return _digitaloutputlimittypecomboitems; }
        }

        /// <summary>
        /// Finds the current limit type's entry. If it is missing, it falls back to a pair built
        /// with the limit type converter.
        /// </summary>
        public KeyValuePair<RadarOutputParameterDigitalOutputLimitType, string> SelectedDigitalOutputLimitType
        {
            get
            {
                foreach (var item in _digitaloutputlimittypecomboitems)
                {
                    if (item.Key == _digitaloutputlimittype)
                    {
                        return item;
                    }
                }
                var converter = new RadarOutputParameterDigitalOutputLimitTypeValueConverter();
                return new KeyValuePair<RadarOutputParameterDigitalOutputLimitType, string>(_digitaloutputlimittype, (string)converter.Convert(_digitaloutputlimittype, null, null, null));
            }
            set
            {
                this.DigitalOutputLimitType = value.Key;
            }
        }

        /// <summary>
        /// Filled by UpdateParameter from the analog status combo item.
        /// </summary>
        public Dictionary<RadarOutputParameterAnalogOutputStatus, string> AnalogOutputStatusComboItems
        {
            get { return _analogoutputstatuscomboitems; }
        }

        /// <summary>
        /// Finds the current status's entry. If it is missing, it falls back to a pair built with
        /// the status converter.
        /// </summary>
        public KeyValuePair<RadarOutputParameterAnalogOutputStatus, string> SelectedAnalogOutputStatus
        {
            get
            {
                foreach (var item in _analogoutputstatuscomboitems)
                {
                    if (item.Key == _analogoutputstatus)
                    {
                        return item;
                    }
                }
                var converter = new RadarOutputParameterAnalogOutputStatusValueConverter();
                return new KeyValuePair<RadarOutputParameterAnalogOutputStatus, string>(_analogoutputstatus, (string)converter.Convert(_analogoutputstatus, null, null, null));
            }
            set
            {
                this.AnalogOutputStatus = value.Key;
            }
        }

        /// <summary>
        /// Filled by UpdateParameter only when the output value combo is active.
        /// </summary>
        public Dictionary<RadarOutputParameterAnalogOutputOutputValue, string> AnalogOutputOutputValueComboItems
        {
            get { return _analogoutputoutputvaluecomboitems; }
        }

        /// <summary>
        /// Finds the current output value's entry. If it is missing, it falls back to a pair built
        /// with its converter. The setter uses only the key.
        /// </summary>
        public KeyValuePair<RadarOutputParameterAnalogOutputOutputValue, string> SelectedAnalogOutputOutputValue
        {
            get
            {
                foreach (var item in _analogoutputoutputvaluecomboitems)
                {
                    if (item.Key == _analogoutputoutputvalue)
                    {
                        return item;
                    }
                }
                var converter = new RadarOutputParameterAnalogOutputOutputValueValueConverter();
                return new KeyValuePair<RadarOutputParameterAnalogOutputOutputValue, string>(_analogoutputoutputvalue, (string)converter.Convert(_analogoutputoutputvalue, null, null, null));
            }
            set
            {
                this.AnalogOutputOutputValue = value.Key;
            }
        }

        /// <summary>
        /// Notices are raised only on a real flip. Each flip also sends the
        /// setup-assistant-step-modified message through the Mediator with a null payload. A load
        /// that changes values (Modified becomes true) and then resets it to false therefore sends
        /// two messages.
        /// </summary>
        public bool Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, (object)null);
                }
            }
        }

        #endregion Properties

        #region Ctor

        /// <summary>
        /// Only stores the schema and creates empty combo dictionaries. The flags stay false and
        /// the values keep their field initializers until CreateParameter and UpdateParameter run.
        /// </summary>
        public RadarOutputObject(SchemaObject schema)
        {
            _schema = schema;
            _digitaloutputfunctioncomboitems = new Dictionary<RadarOutputParameterDigitalOutputFunction, string>();
            _digitaloutputimpulsevolumecomboitems = new Dictionary<RadarOutputParameterDigitalOutputImpulseVolume, string>();
            _digitaloutputimpulsewidthcomboitems = new Dictionary<RadarOutputParameterDigitalOutputImpulseWidth, string>();
            _digitaloutputlimittriggercomboitems = new Dictionary<RadarOutputParameterDigitalOutputLimitTrigger, string>();
            _digitaloutputlimittypecomboitems = new Dictionary<RadarOutputParameterDigitalOutputLimitType, string>();
            _analogoutputstatuscomboitems = new Dictionary<RadarOutputParameterAnalogOutputStatus, string>();
            _analogoutputoutputvaluecomboitems = new Dictionary<RadarOutputParameterAnalogOutputOutputValue, string>();
        }

        #endregion Ctor

        #region Methods

        /// <summary>
        /// Writes the flags straight to their fields, with no notices. Values go through the
        /// setters, so they are clamped against the current bounds and can set Modified and message
        /// the Mediator. The bounds, ModbusAdvanced and the combo dictionaries keep what they held.
        /// </summary>
        public void Clear()
        {
            _digitaloutputactive = false;
            _digitaloutputfunctionactive = false;
            DigitalOutputFunction = RadarOutputParameterDigitalOutputFunction.ImpulseOutput;
            DigitalOutputImpulseVolume = RadarOutputParameterDigitalOutputImpulseVolume.Impulse10;
            DigitalOutputImpulseWidth = RadarOutputParameterDigitalOutputImpulseWidth.Width500ms;
            DigitalOutputLimitTrigger = RadarOutputParameterDigitalOutputLimitTrigger.Off;
            DigitalOutputLimitType = RadarOutputParameterDigitalOutputLimitType.Overrun;
            DigitalOutputLimitValue = RadarOutputConstants.DIGITALOUTPUTLIMITVALUE_DEFAULT;
            DigitalOutputLimitHysteresis = RadarOutputConstants.DIGITALOUTPUTLIMITHYSTERESIS_DEFAULT;
            _digitaloutputsimulationimpulseoutputactive = false;
            _analogoutputactive = false;
            AnalogOutputStatus = RadarOutputParameterAnalogOutputStatus.AlwaysOn;
            _analogoutputauxactive = false;
            AnalogOutputAuxSpan = RadarOutputConstants.ANALOGOUTPUTAUXSPAN_DEFAULT;
            AnalogOutputAuxValue = RadarOutputConstants.ANALOGOUTPUTAUXVALUE_DEFAULT;
            _analogoutputlevelactive = false;
            AnalogOutputLevelSpan = RadarOutputConstants.ANALOGOUTPUTLEVELSPAN_DEFAULT;
            AnalogOutputLevelValue = RadarOutputConstants.ANALOGOUTPUTLEVELVALUE_DEFAULT;
            _analogoutputvelocityactive = false;
            AnalogOutputVelocityMaximum = RadarOutputConstants.ANALOGOUTPUTVELOCITYMAXIMUM_DEFAULT;
            _analogoutputdischargeactive = false;
            AnalogOutputDischargeMaximum = RadarOutputConstants.ANALOGOUTPUTDISCHARGEMAXIMUM_DEFAULT;
            _analogoutputoutputvalueactive = false;
            AnalogOutputOutputValue = RadarOutputParameterAnalogOutputOutputValue.Discharge;
            _analogoutputsimulatecurrentoutputactive = false;
            _modbusactive = false;
            _modbussetdefaultactive = false;
            ModbusDeviceAddress = RadarOutputConstants.MODBUSDEVICEADDRESS_DEFAULT;
            // Written to the field rather than the setter, so bindings and the Mediator are not
            // told that Modified was reset.
            _modified = false;
        }

        /// <summary>
        /// Order matters. Combo items come first, so the Selected* notices raised by the setters
        /// find the copied entries. Flags and bounds come next, so the value setters clamp against
        /// the source's bounds. Example: the source's hysteresis minimum is -10 and it holds -5,
        /// while this object's minimum is 0. Copying the bounds first stores -5; copying the values
        /// first would store 0.
        /// </summary>
        public void CopyParameterToEditor(RadarOutputObject item)
        {
            CopyComboItems(item);
            CopyInformation(item);
            CopyParameter(item);
            // CopyParameter already clears Modified when item is not null. This line also covers a
            // null item.
            Modified = false;
        }

        /// <summary>
        /// Takes the editor's values only when the editor reports edits. item must not be null,
        /// because its Modified is read before any check. Afterwards this object's Modified is
        /// false even though its values changed.
        /// </summary>
        public void CopyParameterFromEditor(RadarOutputObject item)
        {
            if (item.Modified)
            {
                CopyParameter(item);
            }
        }

        /// <summary>
        /// Copies only the editable values, through the setters, so each is clamped to this
        /// object's bounds and raises its notices. Flags, bounds, combo items and ModbusAdvanced
        /// are not copied here. A null item leaves everything unchanged.
        /// </summary>
        private void CopyParameter(RadarOutputObject item)
        {
            if (item != null)
            {
                this.DigitalOutputFunction = item.DigitalOutputFunction;
                this.DigitalOutputImpulseVolume = item.DigitalOutputImpulseVolume;
                this.DigitalOutputImpulseWidth = item.DigitalOutputImpulseWidth;
                this.DigitalOutputLimitTrigger = item.DigitalOutputLimitTrigger;
                this.DigitalOutputLimitType = item.DigitalOutputLimitType;
                this.DigitalOutputLimitValue = item.DigitalOutputLimitValue;
                this.DigitalOutputLimitHysteresis = item.DigitalOutputLimitHysteresis;
                this.AnalogOutputStatus = item.AnalogOutputStatus;
                this.AnalogOutputAuxSpan = item.AnalogOutputAuxSpan;
                this.AnalogOutputAuxValue = item.AnalogOutputAuxValue;
                this.AnalogOutputLevelSpan = item.AnalogOutputLevelSpan;
                this.AnalogOutputLevelValue = item.AnalogOutputLevelValue;
                this.AnalogOutputVelocityMaximum = item.AnalogOutputVelocityMaximum;
                this.AnalogOutputDischargeMaximum = item.AnalogOutputDischargeMaximum;
                this.AnalogOutputOutputValue = item.AnalogOutputOutputValue;
                this.ModbusDeviceAddress = item.ModbusDeviceAddress;
                // Clears Modified that the setters above raised, so a copy alone does not count as
                // an edit.
                Modified = false;
            }
        }

        /// <summary>
        /// Assigns references, so afterwards both objects hold the same dictionary instances. A
        /// later UpdateParameter on either one clears and refills them in place, which changes the
        /// other's choices too. The fields are written directly, so no Selected* notices are
        /// raised.
        /// </summary>
        private void CopyComboItems(RadarOutputObject item)
        {
            if (item != null)
            {
                _digitaloutputfunctioncomboitems = item.DigitalOutputFunctionComboItems;
                _digitaloutputimpulsevolumecomboitems = item._digitaloutputimpulsevolumecomboitems;
                _digitaloutputimpulsewidthcomboitems = item._digitaloutputimpulsewidthcomboitems;
                _digitaloutputlimittriggercomboitems = item._digitaloutputlimittriggercomboitems;
                _digitaloutputlimittypecomboitems = item._digitaloutputlimittypecomboitems;
                _analogoutputstatuscomboitems = item._analogoutputstatuscomboitems;
                _analogoutputoutputvaluecomboitems = item._analogoutputoutputvaluecomboitems;
            }
        }

        /// <summary>
        /// Copies capability flags, clamp bounds and the ModbusAdvanced field one by one, writing
        /// straight to fields, so no change notices are raised. It has to run before CopyParameter
        /// so the values are clamped to the copied bounds.
        /// </summary>
        private void CopyInformation(RadarOutputObject item)
        {
            if (item != null)
            {
                _digitaloutputactive = item._digitaloutputactive;
                _digitaloutputfunctionactive = item._digitaloutputfunctionactive;
                _digitaloutputlimitvalueminimum = item._digitaloutputlimitvalueminimum;
                _digitaloutputlimitvaluemaximum = item._digitaloutputlimitvaluemaximum;
                _digitaloutputlimithysteresisminimum = item._digitaloutputlimithysteresisminimum;
                _digitaloutputlimithysteresismaximum = item._digitaloutputlimithysteresismaximum;
                _digitaloutputsimulationimpulseoutputactive = item._digitaloutputsimulationimpulseoutputactive;
                _analogoutputactive = item._analogoutputactive;
                _analogoutputauxactive = item._analogoutputauxactive;
                _analogoutputauxspanminimum = item._analogoutputauxspanminimum;
                _analogoutputauxspanmaximum = item._analogoutputauxspanmaximum;
                _analogoutputlevelactive = item._analogoutputlevelactive;
                _analogoutputlevelspanminimum = item._analogoutputlevelspanminimum;
                _analogoutputlevelspanmaximum = item._analogoutputlevelspanmaximum;
                _analogoutputlevelvalueminimum = item._analogoutputlevelvalueminimum;
                _analogoutputlevelvaluemaximum = item._analogoutputlevelvaluemaximum;
                _analogoutputvelocityactive = item._analogoutputvelocityactive;
                _analogoutputvelocitymaximumminimum = item._analogoutputvelocitymaximumminimum;
                _analogoutputvelocitymaximummaximum = item._analogoutputvelocitymaximummaximum;
                _analogoutputdischargeactive = item._analogoutputdischargeactive;
                _analogoutputdischargemaximumminimum = item._analogoutputdischargemaximumminimum;
                _analogoutputdischargemaximummaximum = item._analogoutputdischargemaximummaximum;
                _analogoutputoutputvalueactive = item._analogoutputoutputvalueactive;
                _analogoutputsimulatecurrentoutputactive = item._analogoutputsimulatecurrentoutputactive;
                _modbusactive = item._modbusactive;
                _modbussetdefaultactive = item._modbussetdefaultactive;
                _modbusadvanced = item._modbusadvanced;
                _modbusdeviceaddressminimum = item._modbusdeviceaddressminimum;
                _modbusdeviceaddressmaximum = item._modbusdeviceaddressmaximum;
            }
        }

        /// <summary>
        /// Rebuilds the capability information from a schema; the values themselves are read later
        /// by UpdateParameter. Clear resets values and flags. Each group is then probed by item
        /// index: if an item is present (and, for numeric items, of the right type), its flag turns
        /// on and its minimum and maximum strings are parsed through ValueHelper, with the field's
        /// starting bounds as defaults. The schema must not be null, because MainMenu is read
        /// without a check.
        /// </summary>
        public void CreateParameter(SchemaObject schema)
        {
            _schema = schema;
            Clear();
            var menu = _schema.MainMenu;
            // A menu that is not a SchemaItemMenu is treated like no menu, so every flag stays
            // false after Clear.
            if (menu != null && menu is SchemaItemMenu)
            {
                // Finding the function item turns on both the digital group and the function
                // combo.
                var item = menu.ItemOfIndex("rq-pulse-out-dig-out-function");
                if (item != null)
                {
                    _digitaloutputactive = true;
                    _digitaloutputfunctionactive = true;
                }

                // The limit trigger item alone is enough to turn on the digital group, so the
                // limit items below are probed even when the schema has no function item.
                item = menu.ItemOfIndex("rq-discharge-lm-trigger-via");
                if (item != null)
                {
                    _digitaloutputactive = true;
                }
                // The limit and simulation items are only probed when one of the two items above
                // was found. Otherwise the limit bounds keep whatever they held.
                if (_digitaloutputactive)
                {
                    item = menu.ItemOfIndex("rq-discharge-lm-limit-value");
                    if (item != null && item is SchemaItemFloat)
                    {
                        var itemFloat = (item as SchemaItemFloat);
                        if (itemFloat != null)
                        {
                            // The schema holds its limits as strings. The second argument is the
                            // default and equals the field's starting bound.
                            _digitaloutputlimitvalueminimum = ValueHelper.DecimalStringToFloat(itemFloat.Minimum, -99999.99);
                            _digitaloutputlimitvaluemaximum = ValueHelper.DecimalStringToFloat(itemFloat.Maximum, 999999.99);
                        }
                    }
                    item = menu.ItemOfIndex("rq-discharge-lm-hysteresis");
                    if (item != null && item is SchemaItemFloat)
                    {
                        var itemFloat = (item as SchemaItemFloat);
                        if (itemFloat != null)
                        {
                            // The default minimum here is 0, matching the field's uninitialized
                            // value.
                            _digitaloutputlimithysteresisminimum = ValueHelper.DecimalStringToFloat(itemFloat.Minimum, 0);
                            _digitaloutputlimithysteresismaximum = ValueHelper.DecimalStringToFloat(itemFloat.Maximum, 999999.99);
                        }
                    }
                    // Presence alone counts; the item's type is not checked.
                    item = menu.ItemOfIndex("rq-pulse-out-io-simulation-impulse-output");
                    if (item != null)
                    {
                        _digitaloutputsimulationimpulseoutputactive = true;
                    }
                }

                // Check Analog Out
                item = menu.ItemOfIndex("generic-analog-out-status");
                // All analog probing is nested under the status item, so without it no analog flag
                // can turn on.
                if (item != null)
                {
                    _analogoutputactive = true;
                }
                if (_analogoutputactive)
                {
                    // Either aux item being a float turns on the aux flag. Each item sets only its
                    // own pair of bounds.
                    item = menu.ItemOfIndex("rq-analog-out-iout1-aux-span");
                    if (item != null && item is SchemaItemFloat)
                    {
                        var itemFloat = (item as SchemaItemFloat);
                        if (itemFloat != null)
                        {
                            _analogoutputauxactive = true;
                            _analogoutputauxspanminimum = ValueHelper.DecimalStringToFloat(itemFloat.Minimum, -99999.99);
                            _analogoutputauxspanmaximum = ValueHelper.DecimalStringToFloat(itemFloat.Maximum, 999999.99);
                        }
                    }
                    item = menu.ItemOfIndex("rq-analog-out-iout1-aux-4ma-value");
                    if (item != null && item is SchemaItemFloat)
                    {
                        var itemFloat = (item as SchemaItemFloat);
                        if (itemFloat != null)
                        {
                            _analogoutputauxactive = true;
                            _analogoutputauxvalueminimum = ValueHelper.DecimalStringToFloat(itemFloat.Minimum, -99999.99);
                            _analogoutputauxvaluemaximum = ValueHelper.DecimalStringToFloat(itemFloat.Maximum, 999999.99);
                        }
                    }
                    // Either level item being a float turns on the level flag. The defaults here
                    // are the wider level limits.
                    item = menu.ItemOfIndex("rq-analog-out-iout2-level-span");
                    if (item != null && item is SchemaItemFloat)
                    {
                        var itemFloat = (item as SchemaItemFloat);
                        if (itemFloat != null)
                        {
                            _analogoutputlevelactive = true;
                            _analogoutputlevelspanminimum = ValueHelper.DecimalStringToFloat(itemFloat.Minimum, -9999999);
                            _analogoutputlevelspanmaximum = ValueHelper.DecimalStringToFloat(itemFloat.Maximum, 99999999);
                        }
                    }
                    item = menu.ItemOfIndex("rq-analog-out-iout2-level-4ma-value");
                    if (item != null && item is SchemaItemFloat)
                    {
                        var itemFloat = (item as SchemaItemFloat);
                        if (itemFloat != null)
                        {
                            _analogoutputlevelactive = true;
                            _analogoutputlevelvalueminimum = ValueHelper.DecimalStringToFloat(itemFloat.Minimum, -9999999);
                            _analogoutputlevelvaluemaximum = ValueHelper.DecimalStringToFloat(itemFloat.Maximum, 99999999);
                        }
                    }
                    // The iout3 velocity item sets the velocity flag and the velocity bounds.
                    item = menu.ItemOfIndex("rq-analog-out-iout3-max-velocity");
                    if (item != null && item is SchemaItemFloat)
                    {
                        var itemFloat = (item as SchemaItemFloat);
                        if (itemFloat != null)
                        {
                            _analogoutputvelocityactive = true;
                            _analogoutputvelocitymaximumminimum = ValueHelper.DecimalStringToFloat(itemFloat.Minimum, -9999.999);
                            _analogoutputvelocitymaximummaximum = ValueHelper.DecimalStringToFloat(itemFloat.Maximum, 99999.999);
                        }
                    }
                    // The iout4 velocity item writes the same bounds but does not set the velocity
                    // flag. When both items are floats, these bounds replace the ones from iout3.
                    item = menu.ItemOfIndex("rq-analog-out-iout4-max-velocity");
                    if (item != null)
                    {
                        var itemFloat = (item as SchemaItemFloat);
                        if (itemFloat != null)
                        {
                            _analogoutputvelocitymaximumminimum = ValueHelper.DecimalStringToFloat(itemFloat.Minimum, -9999.999);
                            _analogoutputvelocitymaximummaximum = ValueHelper.DecimalStringToFloat(itemFloat.Maximum, 99999.999);
                        }
                    }
                    // Here the type test is only the as cast. A non-float item with this index
                    // leaves discharge off and its bounds unchanged.
                    item = menu.ItemOfIndex("rq-analog-out-iout4-max-discharge");
                    if (item != null)
                    {
                        var itemFloat = (item as SchemaItemFloat);
                        if (itemFloat != null)
                        {
                            _analogoutputdischargeactive = true;
                            _analogoutputdischargemaximumminimum = ValueHelper.DecimalStringToFloat(itemFloat.Minimum, -99999.99);
                            _analogoutputdischargemaximummaximum = ValueHelper.DecimalStringToFloat(itemFloat.Maximum, 999999.99);
                        }
                    }
                    // Only the type matters here; a combo has no numeric bounds.
                    item = menu.ItemOfIndex("rq-analog-out-iout4-output-value");
                    if (item != null && item is SchemaItemCombo)
                    {
                        _analogoutputoutputvalueactive = true;
                    }
                    // Presence alone turns on the simulate-current flag.
                    item = menu.ItemOfIndex("generic-analog-out-simulate-current");
                    if (item != null)
                    {
                        _analogoutputsimulatecurrentoutputactive = true;
                    }
                }
                // Modbus probing is not nested under any other flag, so it runs even when no
                // digital or analog item exists.
                item = menu.ItemOfIndex("generic-rs-485-protocol-modbus-set-default");
                if (item != null && item is SchemaItemCommand)
                {
                    _modbussetdefaultactive = true;
                }
                // The address item must be a SchemaItemInteger. Its limits are parsed with
                // StringToInt, using 1 and 247 as defaults.
                item = menu.ItemOfIndex("generic-rs-485-protocol-modbus-device-address");
                if (item != null)
                {
                    var itemInteger = item as SchemaItemInteger;
                    if (itemInteger != null)
                    {
                        _modbusactive = true;
                        _modbusdeviceaddressminimum = ValueHelper.StringToInt(itemInteger.Minimum, 1);
                        _modbusdeviceaddressmaximum = ValueHelper.StringToInt(itemInteger.Maximum, 247);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the current values from the schema's menu, only for the groups whose flags
        /// CreateParameter set, so CreateParameter must have run first. Values go through the
        /// setters and are clamped to the bounds CreateParameter read. Modified becomes true during
        /// the load and is cleared at the end, even when the menu is missing.
        /// </summary>
        public void UpdateParameter(SchemaObject schema)
        {
            _schema = schema;
            var menu = _schema.MainMenu;
            if (menu != null && menu is SchemaItemMenu)
            {
                // Digital Output
                if (_digitaloutputactive)
                {
                    // Digital Output Function
                    var item = menu.ItemOfIndex("rq-pulse-out-dig-out-function");
                    if (item != null)
                    {
                        var itemSelect = item as SchemaItemCombo;
                        if (itemSelect != null)
                        {
                            // Cleared and refilled in place, so any instance sharing this
                            // dictionary through CopyComboItems sees the new choices.
                            _digitaloutputfunctioncomboitems.Clear();
                            var converter = new RadarOutputParameterDigitalOutputFunctionValueConverter();
                            foreach (var value in itemSelect.ComboItems)
                            {
                                // Each combo entry's ID is mapped to the enum through
                                // DigitalOutputStatus with the schema. If two IDs map to the same
                                // value, the ContainsKey guard keeps the first, because
                                // Dictionary.Add throws on a duplicate key.
                                var status = value.ID.DigitalOutputStatus(_schema);
                                if (!_digitaloutputfunctioncomboitems.ContainsKey(status))
                                {
                                    _digitaloutputfunctioncomboitems.Add(status, (string)converter.Convert(status, null, null, null));
                                }
                            }
                            this.DigitalOutputFunction = item.Value.DigitalOutputStatus(schema);
                        }
                    }

                    // Digital Output Impulse Quantity
                    item = menu.ItemOfIndex("rq-pulse-out-io-discharge-volume-per-impulse");
                    // Impulse volume combo. It uses the same rebuild-then-select steps as the
                    // function, with DigitalOutputImpulseQuantity as the mapping.
                    if (item != null)
                    {
                        var itemSelect = item as SchemaItemCombo;
                        if (itemSelect != null)
                        {
                            _digitaloutputimpulsevolumecomboitems.Clear();
                            var converter = new RadarOutputParameterDigitalOutputImpulseVolumeValueConverter();
                            foreach (var value in itemSelect.ComboItems)
                            {
                                var quantity = value.ID.DigitalOutputImpulseQuantity(_schema);
                                if (!_digitaloutputimpulsevolumecomboitems.ContainsKey(quantity))
                                {
                                    _digitaloutputimpulsevolumecomboitems.Add(quantity, (string)converter.Convert(quantity, null, null, null));
                                }
                            }
                            this.DigitalOutputImpulseVolume = item.Value.DigitalOutputImpulseQuantity(schema);
                        }
                    }

                    // Digital Output Impulse Width
                    item = menu.ItemOfIndex("rq-pulse-out-io-impulse-width");
                    // Impulse width combo. Duplicate widths from the mapping are dropped by the
                    // ContainsKey check.
                    if (item != null)
                    {
                        var itemSelect = item as SchemaItemCombo;
                        if (itemSelect != null)
                        {
                            _digitaloutputimpulsewidthcomboitems.Clear();
                            var converter = new RadarOutputParameterDigitalOutputImpulseWidthValueConverter();
                            foreach (var value in itemSelect.ComboItems)
                            {
                                var width = value.ID.DigitalOutputImpulseWidth(_schema);
                                if (!_digitaloutputimpulsewidthcomboitems.ContainsKey(width))
                                {
                                    _digitaloutputimpulsewidthcomboitems.Add(width, (string)converter.Convert(width, null, null, null));
                                }
                            }
                            this.DigitalOutputImpulseWidth = item.Value.DigitalOutputImpulseWidth(schema);
                        }
                    }

                    // Digital Output Limit Trigger
                    item = menu.ItemOfIndex("rq-discharge-lm-trigger-via");
                    // Limit trigger combo. Rebuilt before the selection is set, so the Selected
                    // pair resolves.
                    if (item != null)
                    {
                        var itemSelect = item as SchemaItemCombo;
                        if (itemSelect != null)
                        {
                            _digitaloutputlimittriggercomboitems.Clear();
                            var converter = new RadarOutputParameterDigitalOutputLimitTriggerValueConverter();
                            foreach (var value in itemSelect.ComboItems)
                            {
                                var trigger = value.ID.DigitalOutputLimitTrigger(_schema);
                                if (!_digitaloutputlimittriggercomboitems.ContainsKey(trigger))
                                {
                                    _digitaloutputlimittriggercomboitems.Add(trigger, (string)converter.Convert(trigger, null, null, null));
                                }
                            }
                            this.DigitalOutputLimitTrigger = item.Value.DigitalOutputLimitTrigger(schema);
                        }
                    }

                    // Digital Output Limit Type
                    item = menu.ItemOfIndex("rq-discharge-lm-limit-type");
                    // Limit type combo. Same pattern, mapped through DigitalOutputLimitType.
                    if (item != null)
                    {
                        var itemSelect = item as SchemaItemCombo;
                        if (itemSelect != null)
                        {
                            _digitaloutputlimittypecomboitems.Clear();
                            var converter = new RadarOutputParameterDigitalOutputLimitTypeValueConverter();
                            foreach (var value in itemSelect.ComboItems)
                            {
                                var type = value.ID.DigitalOutputLimitType(_schema);
                                if (!_digitaloutputlimittypecomboitems.ContainsKey(type))
                                {
                                    _digitaloutputlimittypecomboitems.Add(type, (string)converter.Convert(type, null, null, null));
                                }
                            }
                            this.DigitalOutputLimitType = item.Value.DigitalOutputLimitType(schema);
                        }
                    }

                    // Digital Output Limit Value
                    item = menu.ItemOfIndex("rq-discharge-lm-limit-value");
                    if (item != null)
                    {
                        // Parsed with 0 as the default and then clamped. With the starting bounds,
                        // a value parsed as 2000000 is stored as 999999.99.
                        this.DigitalOutputLimitValue = ValueHelper.DecimalStringToFloat(item.Value, 0);
                    }

                    // Digital Output Limit Hysteresis
                    item = menu.ItemOfIndex("rq-discharge-lm-hysteresis");
                    if (item != null)
                    {
                        // Parsed with 0 as the default and clamped to the hysteresis bounds, whose
                        // minimum starts at 0.
                        this.DigitalOutputLimitHysteresis = ValueHelper.DecimalStringToFloat(item.Value, 0);
                    }
                }

                if (_analogoutputactive)
                {
                    // Analog Output Status
                    var item = menu.ItemOfIndex("generic-analog-out-status");
                    // Status combo. It is read whenever analog output is active; no separate flag
                    // exists for it.
                    if (item != null)
                    {
                        var itemSelect = item as SchemaItemCombo;
                        if (itemSelect != null)
                        {
                            _analogoutputstatuscomboitems.Clear();
                            var converter = new RadarOutputParameterAnalogOutputStatusValueConverter();
                            foreach (var value in itemSelect.ComboItems)
                            {
                                var status = value.ID.AnalogOutputStatus(_schema);
                                if (!_analogoutputstatuscomboitems.ContainsKey(status))
                                {
                                    _analogoutputstatuscomboitems.Add(status, (string)converter.Convert(status, null, null, null));
                                }
                            }
                            this.AnalogOutputStatus = item.Value.AnalogOutputStatus(schema);
                        }
                    }

                    // Analog Aux
                    if (_analogoutputauxactive)
                    {
                        // The aux pair is read only if CreateParameter found an aux float item.
                        // The defaults 100 and -20 match the fields' starting values.
                        item = menu.ItemOfIndex("rq-analog-out-iout1-aux-span");
                        if (item != null)
                        {
                            this.AnalogOutputAuxSpan = ValueHelper.DecimalStringToFloat(item.Value, 100);
                        }
                        item = menu.ItemOfIndex("rq-analog-out-iout1-aux-4ma-value");
                        if (item != null)
                        {
                            this.AnalogOutputAuxValue = ValueHelper.DecimalStringToFloat(item.Value, -20);
                        }
                    }

                    // Analog Level
                    if (_analogoutputlevelactive)
                    {
                        // The level pair is gated by its own flag. 35 and 0 are its defaults.
                        item = menu.ItemOfIndex("rq-analog-out-iout2-level-span");
                        if (item != null)
                        {
                            this.AnalogOutputLevelSpan = ValueHelper.DecimalStringToFloat(item.Value, 35);
                        }
                        item = menu.ItemOfIndex("rq-analog-out-iout2-level-4ma-value");
                        if (item != null)
                        {
                            this.AnalogOutputLevelValue = ValueHelper.DecimalStringToFloat(item.Value, 0);
                        }
                    }

                    // Analog Velocity
                    item = menu.ItemOfIndex("rq-analog-out-iout3-max-velocity");
                    // Both velocity items feed the same property, and neither read checks
                    // _analogoutputvelocityactive. The iout4 read comes second, so its value is
                    // kept when both exist.
                    if (item != null)
                    {
                        this.AnalogOutputVelocityMaximum = ValueHelper.DecimalStringToFloat(item.Value, 0);
                    }

                    // Analog Velocity
                    item = menu.ItemOfIndex("rq-analog-out-iout4-max-velocity");
                    if (item != null)
                    {
                        this.AnalogOutputVelocityMaximum = ValueHelper.DecimalStringToFloat(item.Value, 0);
                    }

                    // Analog Discharge
                    item = menu.ItemOfIndex("rq-analog-out-iout4-max-discharge");
                    // Read whenever the item exists, without checking
                    // _analogoutputdischargeactive.
                    if (item != null)
                    {
                        this.AnalogOutputDischargeMaximum = ValueHelper.DecimalStringToFloat(item.Value, 0);
                    }

                    // Analog Output Value
                    if (_analogoutputoutputvalueactive)
                    {
                        // The output value combo is rebuilt and selected only when CreateParameter
                        // found it as a SchemaItemCombo.
                        item = menu.ItemOfIndex("rq-analog-out-iout4-output-value");
                        if (item != null)
                        {
                            var itemSelect = item as SchemaItemCombo;
                            if (itemSelect != null)
                            {
                                _analogoutputoutputvaluecomboitems.Clear();
                                var converter = new RadarOutputParameterAnalogOutputOutputValueValueConverter();
                                foreach (var value in itemSelect.ComboItems)
                                {
                                    var outputvalue = value.ID.AnalogOutputOutputValue(_schema);
                                    if (!_analogoutputoutputvaluecomboitems.ContainsKey(outputvalue))
                                    {
                                        _analogoutputoutputvaluecomboitems.Add(outputvalue, (string)converter.Convert(outputvalue, null, null, null));
                                    }
                                }
                                this.AnalogOutputOutputValue = item.Value.AnalogOutputOutputValue(schema);
                            }
                        }
                    }
                }

                // Modbus
                if (_modbusactive)
                {
                    // Parsed with 35 as the default and then clamped to the address limits read
                    // from the schema.
                    var item = menu.ItemOfIndex("generic-rs-485-protocol-modbus-device-address");
                    if (item != null)
                    {
                        this.ModbusDeviceAddress = ValueHelper.StringToInt(item.Value, 35);
                    }
                }
            }
            // Reached even when the menu is missing, so after any call Modified is false. This
            // clears the flag that the setters raised while loading.
            Modified = false;
        }

        /// <summary>
        /// Writes this object's values back into the menu items as strings, using the same groups
        /// and flags as UpdateParameter, and then clears Modified. A null schema skips everything,
        /// including the Modified reset. Enum choices are mapped to schema codes with the passed
        /// schema.
        /// </summary>
        public void UpdateSchema(SchemaObject schema)
        {
            if (schema != null)
            {
                var menu = _schema.MainMenu;
                if (menu != null && menu is SchemaItemMenu)
                {
                    // Digital Output
                    if (_digitaloutputactive)
                    {
                        // Digital Output Function
                        var item = menu.ItemOfIndex("rq-pulse-out-dig-out-function");
                        if (item != null)
                        {
                            // ByteToString receives the mapped code of the current choice and, as
                            // its second argument, the text of ImpulseOutput's mapped code.
                            item.Value = ValueHelper.ByteToString(this.DigitalOutputFunction.DigitalOutputStatus(schema), RadarOutputParameterDigitalOutputFunction.ImpulseOutput.DigitalOutputStatus(schema).ToString());
                        }

                        // Digital Output Impulse Quantity
                        item = menu.ItemOfIndex("rq-pulse-out-io-discharge-volume-per-impulse");
                        if (item != null)
                        {
                            // The second argument here is the text of Impulse10's mapped code, the
                            // same choice Clear restores.
                            item.Value = ValueHelper.ByteToString(this.DigitalOutputImpulseVolume.DigitalOutputImpulseQuantity(schema), RadarOutputParameterDigitalOutputImpulseVolume.Impulse10.DigitalOutputImpulseQuantity(schema).ToString());
                        }

                        // Digital Output Impulse Width
                        item = menu.ItemOfIndex("rq-pulse-out-io-impulse-width");
                        if (item != null)
                        {
                            // Uses Width500ms's mapped code as the second argument, matching
                            // Clear.
                            item.Value = ValueHelper.ByteToString(this.DigitalOutputImpulseWidth.DigitalOutputImpulseWidth(schema), RadarOutputParameterDigitalOutputImpulseWidth.Width500ms.DigitalOutputImpulseWidth(schema).ToString());
                        }

                        // Digital Output Limit Trigger
                        item = menu.ItemOfIndex("rq-discharge-lm-trigger-via");
                        if (item != null)
                        {
                            // Uses the Off trigger's mapped code as the second argument, matching
                            // Clear.
                            item.Value = ValueHelper.ByteToString(this.DigitalOutputLimitTrigger.DigitalOutputLimitTrigger(schema), RadarOutputParameterDigitalOutputLimitTrigger.Off.DigitalOutputLimitTrigger(schema).ToString());
                        }

                        // Digital Output Limit Type
                        item = menu.ItemOfIndex("rq-discharge-lm-limit-type");
                        if (item != null)
                        {
                            // Uses Overrun's mapped code as the second argument, matching Clear.
                            item.Value = ValueHelper.ByteToString(this.DigitalOutputLimitType.DigitalOutputLimitType(schema), RadarOutputParameterDigitalOutputLimitType.Overrun.DigitalOutputLimitType(schema).ToString());
                        }

                        // Digital Output Limit Value
                        item = menu.ItemOfIndex("rq-discharge-lm-limit-value");
                        if (item != null)
                        {
                            // Every float item in this method is formatted with the same
                            // FloatToString(value, 10, true) call.
                            item.Value = ValueHelper.FloatToString(this.DigitalOutputLimitValue, 10, true);
                        }

                        // Digital Output Limit Hysteresis
                        item = menu.ItemOfIndex("rq-discharge-lm-hysteresis");
                        if (item != null)
                        {
                            item.Value = ValueHelper.FloatToString(this.DigitalOutputLimitHysteresis, 10, true);
                        }
                    }

                    // Analog Output
                    if (_analogoutputactive)
                    {
                        var item = menu.ItemOfIndex("generic-analog-out-status");
                        if (item != null)
                        {
                            // Written whenever analog output is active. AlwaysOn's mapped code is
                            // the second argument.
                            item.Value = ValueHelper.ByteToString(this.AnalogOutputStatus.AnalogOutputStatus(schema), RadarOutputParameterAnalogOutputStatus.AlwaysOn.AnalogOutputStatus(schema).ToString());
                        }

                        // Analog Aux
                        if (_analogoutputauxactive)
                        {
                            // The aux values are written only when CreateParameter found an aux
                            // float item.
                            item = menu.ItemOfIndex("rq-analog-out-iout1-aux-span");
                            if (item != null)
                            {
                                item.Value = ValueHelper.FloatToString(this.AnalogOutputAuxSpan, 10, true);
                            }
                            item = menu.ItemOfIndex("rq-analog-out-iout1-aux-4ma-value");
                            if (item != null)
                            {
                                item.Value = ValueHelper.FloatToString(this.AnalogOutputAuxValue, 10, true);
                            }
                        }

                        // Analog Level
                        if (_analogoutputlevelactive)
                        {
                            // The level values are written only when the level flag is set.
                            item = menu.ItemOfIndex("rq-analog-out-iout2-level-span");
                            if (item != null)
                            {
                                item.Value = ValueHelper.FloatToString(this.AnalogOutputLevelSpan, 10, true);
                            }
                            item = menu.ItemOfIndex("rq-analog-out-iout2-level-4ma-value");
                            if (item != null)
                            {
                                item.Value = ValueHelper.FloatToString(this.AnalogOutputLevelValue, 10, true);
                            }
                        }

                        // Analog Velocity
                        item = menu.ItemOfIndex("rq-analog-out-iout3-max-velocity");
                        // The single velocity value is written to both velocity items when they
                        // exist, without checking the velocity flag.
                        if (item != null)
                        {
                            item.Value = ValueHelper.FloatToString(this.AnalogOutputVelocityMaximum, 10, true);
                        }

                        // Analog Velocity
                        item = menu.ItemOfIndex("rq-analog-out-iout4-max-velocity");
                        if (item != null)
                        {
                            item.Value = ValueHelper.FloatToString(this.AnalogOutputVelocityMaximum, 10, true);
                        }

                        // Analog Discharge
                        item = menu.ItemOfIndex("rq-analog-out-iout4-max-discharge");
                        if (item != null)
                        {
                            // Written whenever the item exists, like the matching read in
                            // UpdateParameter.
                            item.Value = ValueHelper.FloatToString(this.AnalogOutputDischargeMaximum, 10, true);
                        }

                        // Analog Output Value
                        if (_analogoutputoutputvalueactive)
                        {
                            item = menu.ItemOfIndex("rq-analog-out-iout4-output-value");
                            if (item != null)
                            {
                                // Written only when the output value combo is active. Discharge's
                                // mapped code is the second argument.
                                item.Value = ValueHelper.ByteToString(this.AnalogOutputOutputValue.AnalogOutputOutputValue(schema), RadarOutputParameterAnalogOutputOutputValue.Discharge.AnalogOutputOutputValue(schema).ToString());
                            }
                        }
                    }

                    // Modbus
                    if (_modbusactive)
                    {
                        var item = menu.ItemOfIndex("generic-rs-485-protocol-modbus-device-address");
                        if (item != null)
                        {
                            // The second argument is the string "10", produced by 10.ToString().
                            item.Value = ValueHelper.IntToString(this.ModbusDeviceAddress, 10.ToString());
                        }
                    }
                }
                // The menu now holds the edited values, so Modified is cleared. If it was true,
                // the setter notifies bindings and the Mediator.
                Modified = false;
            }
        }

        #endregion Methods
    }
}

/*
 * Holds a schema's communication settings and its analog and digital output settings as bindable
 * MvvmCross properties. CreateParameter clears the object, then reads limits, active flags and
 * output items from the schema's main menu. UpdateParameter loads the current values and the
 * communication choice lists. UpdateSchema writes changed values back into the schema. An editor
 * copy is filled with CopyParameterToEditor, and its changes come back through
 * CopyParameterFromEditor. Setters clamp to the limits, raise change notifications and set
 * Modified, which also reports modified output items and notifies the mediator.
 */
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Parameter.OutputSettings;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Visibility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Commander.Core.Schema.Helper.Parameter.OutputSettings
{
    /// <summary>
    /// Class OutputSettingsObject.
    /// Implements the <see cref="MvvmCross.ViewModels.MvxNotifyPropertyChanged" />
    /// </summary>
    /// <seealso cref="MvvmCross.ViewModels.MvxNotifyPropertyChanged" />
    public class OutputSettingsObject : MvxNotifyPropertyChanged
    {
        #region Member

        #region Output

        /// <summary>
        /// Bounds for the analog channel number, value and span, read by editors through the public
        /// getters. These are field defaults. CreateParameter overwrites a pair only when the
        /// schema holds the matching column item, and CopyInformation copies them from another
        /// instance. If a later schema lacks an item, the limits from an earlier schema stay.
        /// </summary>
        private byte _analogoutputmeasurementchannelnumberminimum = 1;
        private byte _analogoutputmeasurementchannelnumbermaximum = 99;
        private double _analogoutputvalueminimum = -99999.99;
        private double _analogoutputvaluemaximum = 999999.99;
        private double _analogoutputspanminimum = -99999.99;
        private double _analogoutputspanmaximum = 999999.99;

        /// <summary>
        /// Created once in the constructor and readonly, so views bound to AnalogOutputItems keep
        /// the same instance. Clear and CreateParameter empty and refill it instead of replacing
        /// it. UpdateParameter and UpdateSchema address it by position, so its order must match the
        /// rows of the schema columns.
        /// </summary>
        private readonly System.Collections.ObjectModel.ObservableCollection<OutputSettingsAnalogOutputObject> _analogoutputitems;
        private OutputSettingsAnalogOutputObject _selectedanalogoutput;
        /// <summary>
        /// Each combo list maps a choice to display text produced by a value converter. Unlike the
        /// item collections, these dictionaries are not readonly. CopyComboItems replaces them with
        /// the source object's instances, so an editor copy and its source then share the same
        /// dictionaries.
        /// </summary>
        private Dictionary<RadarOutput.Constants.RadarOutputParameterAnalogOutputStatus, string> _analogoutputstatuscomboitems;

        /// <summary>
        /// Same role as the analog collection: readonly, emptied and refilled in place, and
        /// addressed by position when values move between the schema and the outputs.
        /// </summary>
        private readonly System.Collections.ObjectModel.ObservableCollection<OutputSettingsDigitalOutputObject> _digitaloutputitems;
        private OutputSettingsDigitalOutputObject _selecteddigitaloutput;
        private Dictionary<RadarOutput.Constants.RadarOutputParameterDigitalOutputFunction, string> _digitaloutputstatuscomboitems;
        private Dictionary<RadarOutput.Constants.RadarOutputParameterDigitalOutputLimitType, string> _digitaloutputlimittypecomboitems;
        /// <summary>
        /// Digital channel, limit value and hysteresis bounds. They follow the same rules as the
        /// analog bounds: field defaults first, then replaced per pair by CreateParameter when the
        /// column item exists, or copied by CopyInformation.
        /// </summary>
        private byte _digitaloutputmeasurementchannelnumberminimum = 1;
        private byte _digitaloutputmeasurementchannelnumbermaximum = 99;
        private double _digitaloutputlimitvalueminimum = -99999.99;
        private double _digitaloutputlimitvaluemaximum = 999999.99;
        private double _digitaloutputlimithysteresisminimum = -99999.99;
        private double _digitaloutputlimithysteresismaximum = 999999.99;
        private Dictionary<RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseVolume, string> _digitaloutputimpulsequantitycomboitems;
        private Dictionary<RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseWidth, string> _digitaloutputimpulsewidthcomboitems;
        private Dictionary<Constants.OutputSettingsParameterDigitalOutputOutput, string> _digitaloutputoutputcomboitems;

        #endregion Output

        #region Communication

        /// <summary>
        /// Exposed as DeviceNumberVisibilityMode. Clear, UpdateParameter and CopyInformation assign
        /// it directly, so no change notification is raised for it.
        /// </summary>
        private Melvato.Core.Common.Helpers.Visibility.VisibilityModes _devicenumbervisibilitymode;
        private byte _devicenumber;
        /// <summary>
        /// The minimum starts at the byte default 0 and the maximum at 98 until CreateParameter
        /// reads them from the schema. The DeviceNumber setter clamps to this range.
        /// </summary>
        private byte _devicenumberminimum;
        private byte _devicenumbermaximum = 98;
        /// <summary>
        /// The complex key is clamped to this range by its setter: 0 to 99 unless CreateParameter
        /// reads other bounds from the schema.
        /// </summary>
        private byte _complexekey;
        private byte _complexekeyminimum;
        private byte _complexekeymaximum = 99;
        /// <summary>
        /// Each ...active flag is set by CreateParameter when the schema holds the matching item,
        /// and decides whether UpdateParameter and UpdateSchema touch that item at all. Clear
        /// resets them to false. They have no setters, so only Clear, CreateParameter and
        /// CopyInformation change them.
        /// </summary>
        private bool _outputprotocoltypeactive;
        private Constants.OutputSettingsParameterProtocolType _outputprotocoltype;
        private bool _outputmeasurementoutputactive;
        /// <summary>
        /// Initial value before Clear runs. Clear assigns the same choice again through the
        /// property.
        /// </summary>
        private Constants.OutputSettingsParameterMeasurementOutput _outputmeasurementoutput = Constants.OutputSettingsParameterMeasurementOutput.JustPerCommand;
        private bool _outputinformationactive;
        private Constants.OutputSettingsParameterInformation _outputinformation;
        private Constants.OutputSettingsParameterWakeupSequence _outputwakeupsequence = Constants.OutputSettingsParameterWakeupSequence.Prefix;
        /// <summary>
        /// The holdback starts at 300 and is clamped to 0..5000 until CreateParameter replaces
        /// either bound from the schema.
        /// </summary>
        private int _outputprefixholdback = 300;
        private int _outputprefixholdbackminimum;
        private int _outputprefixholdbackmaximum = 5000;
        private bool _modbusactive;
        private bool _modbussetdefaultactive;
        /// <summary>
        /// The Modbus address starts at 35 and is clamped to 1..247 unless the schema item supplies
        /// other bounds.
        /// </summary>
        private int _modbusdeviceaddress = 35;
        private int _modbusdeviceaddressminimum = 1;
        private int _modbusdeviceaddressmaximum = 247;
        private bool _sdi12active;
        /// <summary>
        /// The SDI-12 address starts as "0" and is cut by the setter to _sdi12addresslength
        /// characters (1 by default). CreateParameter reads that length from the text item's
        /// MaxLength.
        /// </summary>
        private string _sdi12address = "0";
        private int _sdi12addresslength = 1;
        /// <summary>
        /// The baud rate has no range fields. UpdateParameter takes it from the combo labels, and
        /// UpdateSchema maps it back to a combo ID.
        /// </summary>
        private int _baudrate = 115200;
        private bool _paritystopbitsactive;
        private Constants.OutputSettingsParameterParityStopBits _paritystopbits;
        /// <summary>
        /// Starts at 10 and is clamped to 0..2000 unless the schema item gives other bounds. The
        /// transmitter warm-up time below uses the same defaults.
        /// </summary>
        private int _minimumresponsetime = 10;
        private int _minimumresponsetimeminimum;
        private int _minimumresponsetimemaximum = 2000;
        private bool _transmitterwarmuptimeactive;
        private int _transmitterwarmuptime = 10;
        private int _transmitterwarmuptimeminimum;
        private int _transmitterwarmuptimemaximum = 2000;
        private Constants.OutputSettingsParameterFlowControl _flowcontrol;
        private bool _sendingwindowactive;
        /// <summary>
        /// The sending window starts at 300 and is clamped to 50..5000. The receiving window below
        /// has the same defaults.
        /// </summary>
        private int _sendingwindow = 300;
        private int _sendingwindowminimum = 50;
        private int _sendingwindowmaximum = 5000;
        private bool _receivingwindowactive;
        private int _receivingwindow = 300;
        private int _receivingwindowminimum = 50;
        private int _receivingwindowmaximum = 5000;

        /// <summary>
        /// Choice lists for the communication combos. They are filled by UpdateParameter, not
        /// CreateParameter, and each is cleared and rebuilt on every UpdateParameter call that
        /// reaches it.
        /// </summary>
        private Dictionary<Constants.OutputSettingsParameterProtocolType, string> _outputprotocoltypecomboitems;
        private Dictionary<Constants.OutputSettingsParameterMeasurementOutput, string> _outputmeasurementoutputcomboitems;
        private Dictionary<Constants.OutputSettingsParameterInformation, string> _outputinformationcomboitems;
        private Dictionary<Constants.OutputSettingsParameterWakeupSequence, string> _outputwakeupsequencecomboitems;
        /// <summary>
        /// Baud choices are keyed by the number parsed from each combo label, and the label itself
        /// is the display text.
        /// </summary>
        private Dictionary<int, string> _baudratecomboitems;
        private Dictionary<Constants.OutputSettingsParameterParityStopBits, string> _paritystopbitscomboitems;
        private Dictionary<Constants.OutputSettingsParameterFlowControl, string> _flowcontrolcomboitems;

        /// <summary>
        /// Readonly, so only the constructor can change it. It becomes false there when the
        /// schema's overlay mode is 1, 2 or 3, and stays true otherwise.
        /// </summary>
        private readonly bool _visibilitymeasurementnumber = true;

        #endregion Communication



        /// <summary>
        /// This object's own change flag only. The Modified getter also reports true while any
        /// analog or digital output item reports Modified.
        /// </summary>
        private bool _modified;
        /// <summary>
        /// Schema the object works on. It is replaced by each CreateParameter and UpdateParameter
        /// call and read by UpdateSchema for the menu it writes into. The DeviceNumber setter reads
        /// the overlay mode from it.
        /// </summary>
        private SchemaObject _schema;

        #endregion Member

        #region Property

        #region Public

        #region Output

        #region Analog

        /// <summary>
        /// Checks if analog outputs are available
        /// </summary>
        /// <value><c>true</c> if analog outputs are available; otherwise, <c>false</c>.</value>
        public bool AnalogOutputsActive => _analogoutputitems.Count > 0;

        /// <summary>
        /// Gets the analog output items.
        /// </summary>
        /// <value>The analog output items.</value>
        public System.Collections.ObjectModel.ObservableCollection<OutputSettingsAnalogOutputObject> AnalogOutputItems => _analogoutputitems;

        /// <summary>
        /// Gets the filtered analog output items.
        /// </summary>
        /// <value>The analog output  items.</value>
        public System.Collections.ObjectModel.ObservableCollection<OutputSettingsAnalogOutputObject> FilteredAnalogOutputItems => GetFilteredAnalogOutputItems(_analogoutputitems);

        /// <summary>
        /// Gets or sets the selected analog output.
        /// </summary>
        /// <value>The selected analog output.</value>
        public OutputSettingsAnalogOutputObject SelectedAnalogOutput
        {
            get
            {
                return _selectedanalogoutput;
            }
            set
            {
                // Only an item that belongs to AnalogOutputItems can be selected. Any other value,
                // null included, clears the selection. The notification is raised every time, even
                // when nothing changed, so bound views re-read the stored selection.
                if (_analogoutputitems.Contains(value))
                {
                    _selectedanalogoutput = value;
                }
                else
                {
                    _selectedanalogoutput = null;
                }

                RaisePropertyChanged(() => SelectedAnalogOutput);
            }
        }

        /// <summary>
        /// Gets the analog output status combo items.
        /// </summary>
        /// <value>The analog output status combo items.</value>
        public Dictionary<RadarOutput.Constants.RadarOutputParameterAnalogOutputStatus, string> AnalogOutputStatusComboItems => _analogoutputstatuscomboitems;

        /// <summary>
        /// Gets the analog output measurement channel number minimum.
        /// </summary>
        /// <value>Minimum for analog output measurement channel number.</value>
        public byte AnalogOutputMeasurementChannelNumberMinimum => _analogoutputmeasurementchannelnumberminimum;

        /// <summary>
        /// Gets the analog output measurement channel number maximum.
        /// </summary>
        /// <value>Maximum for analog output measurement channel number.</value>
        public byte AnalogOutputMeasurementChannelNumberMaximum => _analogoutputmeasurementchannelnumbermaximum;

        /// <summary>
        /// Gets the analog output value minimum.
        /// </summary>
        /// <value>Minimum for analog output value.</value>
        public double AnalogOutputValueMinimum => _analogoutputvalueminimum;

        /// <summary>
        /// Gets the analog output value maximum.
        /// </summary>
        /// <value>Maximum for analog output value.</value>
        public double AnalogOutputValueMaximum => _analogoutputvaluemaximum;

        /// <summary>
        /// Gets the analog output span minimum.
        /// </summary>
        /// <value>Minimum for analog output span.</value>
        public double AnalogOutputSpanMinimum => _analogoutputspanminimum;

        /// <summary>
        /// Gets the analog output span maximum.
        /// </summary>
        /// <value>Maximum for analog output span.</value>
        public double AnalogOutputSpanMaximum => _analogoutputspanmaximum;

        #endregion Analog

        #region Digital

        /// <summary>
        /// Checks if digital outputs are available
        /// </summary>
        /// <value><c>true</c> if digital outputs are available; otherwise, <c>false</c>.</value>
        public bool DigitalOutputsActive => _digitaloutputitems.Count > 0;

        /// <summary>
        /// Gets the digital output items.
        /// </summary>
        /// <value>The digital output items.</value>
        public System.Collections.ObjectModel.ObservableCollection<OutputSettingsDigitalOutputObject> DigitalOutputItems => _digitaloutputitems;

        /// <summary>
        /// Gets the filtered digital output items.
        /// </summary>
        /// <value>The digital output  items.</value>
        public System.Collections.ObjectModel.ObservableCollection<OutputSettingsDigitalOutputObject> FilteredDigitalOutputItems => GetFilteredDigitalOutputItems(_digitaloutputitems);

        /// <summary>
        /// Gets or sets the selected digital output.
        /// </summary>
        /// <value>The selected digital output.</value>
        public OutputSettingsDigitalOutputObject SelectedDigitalOutput
        {
            get
            {
                return _selecteddigitaloutput;
            }
            set
            {
                // Same rule as the analog selection: outputs not held in DigitalOutputItems, and
                // null, clear the selection, and the notification is always raised.
                if (_digitaloutputitems.Contains(value))
                {
                    _selecteddigitaloutput = value;
                }
                else
                {
                    _selecteddigitaloutput = null;
                }

                RaisePropertyChanged(() => SelectedDigitalOutput);
            }
        }

        /// <summary>
        /// Gets the digital output status combo items.
        /// </summary>
        /// <value>The digital output status combo items.</value>
        public Dictionary<RadarOutput.Constants.RadarOutputParameterDigitalOutputFunction, string> DigitalOutputStatusComboItems => _digitaloutputstatuscomboitems;

        /// <summary>
        /// Gets the digital output measurement channel number minimum.
        /// </summary>
        /// <value>Minimum for digital output measurement channel number.</value>
        public byte DigitalOutputMeasurementChannelNumberMinimum => _digitaloutputmeasurementchannelnumberminimum;

        /// <summary>
        /// Gets the digital output measurement channel number maximum.
        /// </summary>
        /// <value>Maximum for digital output measurement channel number.</value>
        public byte DigitalOutputMeasurementChannelNumberMaximum => _digitaloutputmeasurementchannelnumbermaximum;

        /// <summary>
        /// Gets the digital output limit type combo items.
        /// </summary>
        /// <value>The digital output limit type combo items.</value>
        public Dictionary<RadarOutput.Constants.RadarOutputParameterDigitalOutputLimitType, string> DigitalOutputLimitTypeComboItems => _digitaloutputlimittypecomboitems;

        /// <summary>
        /// Gets the digital output limit value minimum.
        /// </summary>
        /// <value>Minimum for digital output limit value.</value>
        public double DigitalOutputLimitValueMinimum => _digitaloutputlimitvalueminimum;

        /// <summary>
        /// Gets the digital output limit value maximum.
        /// </summary>
        /// <value>Maximum for digital output limit value.</value>
        public double DigitalOutputLimitValueMaximum => _digitaloutputlimitvaluemaximum;

        /// <summary>
        /// Gets the digital output limit hysteresis minimum.
        /// </summary>
        /// <value>Minimum for digital output limit hysteresis.</value>
        public double DigitalOutputLimitHysteresisMinimum => _digitaloutputlimithysteresisminimum;

        /// <summary>
        /// Gets the digital output limit hysteresis maximum.
        /// </summary>
        /// <value>Maximum for digital output limit hysteresis.</value>
        public double DigitalOutputLimitHysteresisMaximum => _digitaloutputlimithysteresismaximum;

        /// <summary>
        /// Gets the digital output impulse quantity combo items.
        /// </summary>
        /// <value>The digital output impulse quantity combo items.</value>
        public Dictionary<RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseVolume, string> DigitalOutputImpulseQuantityComboItems => _digitaloutputimpulsequantitycomboitems;

        /// <summary>
        /// Gets the digital output impulse width combo items.
        /// </summary>
        /// <value>The digital output impulse width combo items.</value>
        public Dictionary<RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseWidth, string> DigitalOutputImpulseWidthComboItems => _digitaloutputimpulsewidthcomboitems;

        /// <summary>
        /// Gets the digital output output combo items.
        /// </summary>
        /// <value>The digital output output combo items.</value>
        public Dictionary<Constants.OutputSettingsParameterDigitalOutputOutput, string> DigitalOutputOutputComboItems => _digitaloutputoutputcomboitems;

        #endregion Digital

        #endregion Output

        #region Communication

        /// <summary>
        /// Gets the device number visibility mode.
        /// </summary>
        /// <value>The device number visibility mode.</value>
        public VisibilityModes DeviceNumberVisibilityMode => _devicenumbervisibilitymode;

        /// <summary>
        /// Gets or sets the device number.
        /// </summary>
        /// <value>The device number.</value>
        public byte DeviceNumber
        {
            get
            {
                return _devicenumber;
            }
            // Clamps first. With the default range 0..98, setting 120 stores 98. An equal value
            // changes nothing, so Modified and the notification follow only a real change.
            set
            {
                // Check if we have to update
                // Invalidate value
                if (value < _devicenumberminimum)
                {
                    value = _devicenumberminimum;
                }
                else if (value > _devicenumbermaximum)
                {
                    value = _devicenumbermaximum;
                }

                // When the schema's overlay mode is 1, a clamped value of 2 is never stored. Only
                // a change notification is raised, so a bound view re-reads the current number,
                // and Modified stays as it is.
                if (Helper.Schema.SchemaHelper.OverlayMode(_schema) == 1 && value == 2)
                {
                    RaisePropertyChanged(() => DeviceNumber);
                }
                // Update value
                else if (_devicenumber != value)
                {
                    _devicenumber = value;
                    Modified = true;

                    RaisePropertyChanged(() => DeviceNumber);
                }
            }
        }

        /// <summary>
        /// Gets or sets the complexe key.
        /// </summary>
        /// <value>The complexe key.</value>
        public byte ComplexeKey
        {
            get
            {
                return _complexekey;
            }
            // Clamped like the device number. With the default range 0..99, setting 150 stores 99.
            // There is no overlay-mode case here.
            set
            {
                // Check if we have to update
                // Invalidate value
                if (value < _complexekeyminimum)
                {
                    value = _complexekeyminimum;
                }
                else if (value > _complexekeymaximum)
                {
                    value = _complexekeymaximum;
                }

                // Update value
                if (_complexekey != value)
                {
                    _complexekey = value;
                    Modified = true;

                    RaisePropertyChanged(() => ComplexeKey);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="OutputSettingsObject"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public bool OutputProtocolTypeActive => _outputprotocoltypeactive;

        /// <summary>
        /// Gets or sets the type of the output protocol.
        /// </summary>
        /// <value>The type of the output protocol.</value>
        public Constants.OutputSettingsParameterProtocolType OutputProtocolType
        {
            get
            {
                return _outputprotocoltype;
            }
            // Raises both the enum property and SelectedOutputProtocolType, because the combo
            // binding reads the pair built from this field. No range check applies. Any enum value
            // is accepted, and the Selected getter falls back to converter text if the combo list
            // lacks it.
            set
            {
                // Check if we have to update
                if (_outputprotocoltype != value)
                {
                    _outputprotocoltype = value;
                    Modified = true;

                    RaisePropertyChanged(() => OutputProtocolType);
                    RaisePropertyChanged(() => SelectedOutputProtocolType);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="OutputSettingsObject"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public bool OutputMeasurementOutputActive => _outputmeasurementoutputactive;

        /// <summary>
        /// Gets or sets the type of the output measurement output.
        /// </summary>
        /// <value>The type of the output measurement output.</value>
        public Constants.OutputSettingsParameterMeasurementOutput OutputMeasurementOutput
        {
            get
            {
                return _outputmeasurementoutput;
            }
            // Same pattern as the protocol type. A real change sets Modified and notifies both the
            // enum property and its Selected pair.
            set
            {
                // Check if we have to update
                if (_outputmeasurementoutput != value)
                {
                    _outputmeasurementoutput = value;
                    Modified = true;

                    RaisePropertyChanged(() => OutputMeasurementOutput);
                    RaisePropertyChanged(() => SelectedOutputMeasurementOutput);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="OutputSettingsObject"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public bool OutputInformationActive => _outputinformationactive;

        /// <summary>
        /// Gets or sets the type of the output information.
        /// </summary>
        /// <value>The type of the output information.</value>
        public Constants.OutputSettingsParameterInformation OutputInformation
        {
            get
            {
                return _outputinformation;
            }
            // A change notifies OutputInformation and SelectedOutputInformation together, so a
            // combo bound to the pair follows the enum.
            set
            {
                // Check if we have to update
                if (_outputinformation != value)
                {
                    _outputinformation = value;
                    Modified = true;

                    RaisePropertyChanged(() => OutputInformation);
                    RaisePropertyChanged(() => SelectedOutputInformation);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the output wake up sequence.
        /// </summary>
        /// <value>The type of the output wake up sequence.</value>
        public Constants.OutputSettingsParameterWakeupSequence OutputWakeupSequence
        {
            get
            {
                return _outputwakeupsequence;
            }
            // A wake-up sequence change notifies both names and marks the object modified. Values
            // equal to the current one are ignored.
            set
            {
                // Check if we have to update
                if (_outputwakeupsequence != value)
                {
                    _outputwakeupsequence = value;
                    Modified = true;

                    RaisePropertyChanged(() => OutputWakeupSequence);
                    RaisePropertyChanged(() => SelectedOutputWakeupSequence);
                }
            }
        }

        /// <summary>
        /// Gets or sets the output prefix holdback.
        /// </summary>
        /// <value>The output prefix holdback.</value>
        public int OutputPrefixHoldback
        {
            get
            {
                return _outputprefixholdback;
            }
            // Clamped to the holdback bounds. With the defaults 0..5000, setting 7000 stores 5000
            // and setting -5 stores 0.
            set
            {
                // Check if we have to update
                // Invalidate value
                if (value < _outputprefixholdbackminimum)
                {
                    value = _outputprefixholdbackminimum;
                }
                else if (value > _outputprefixholdbackmaximum)
                {
                    value = _outputprefixholdbackmaximum;
                }

                // Update value
                if (_outputprefixholdback != value)
                {
                    _outputprefixholdback = value;
                    Modified = true;

                    RaisePropertyChanged(() => OutputPrefixHoldback);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="OutputSettingsObject"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public bool ModbusActive => _modbusactive;

        /// <summary>
        /// Gets a value indicating whether this <see cref="OutputSettingsObject"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public bool ModbusSetDefaultActive => _modbussetdefaultactive;

        /// <summary>
        /// Gets or sets the modbus device address.
        /// </summary>
        /// <value>The modbus device address.</value>
        public int ModbusDeviceAddress
        {
            get
            {
                return _modbusdeviceaddress;
            }
            // Clamped to the Modbus address bounds. With the defaults 1..247, setting 0 stores 1
            // and setting 300 stores 247.
            set
            {
                // Check if we have to update
                // Invalidate value
                if (value < _modbusdeviceaddressminimum)
                {
                    value = _modbusdeviceaddressminimum;
                }
                else if (value > _modbusdeviceaddressmaximum)
                {
                    value = _modbusdeviceaddressmaximum;
                }

                // Update value
                if (_modbusdeviceaddress != value)
                {
                    _modbusdeviceaddress = value;
                    Modified = true;

                    RaisePropertyChanged(() => ModbusDeviceAddress);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="OutputSettingsObject"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public bool SDI12Active => _sdi12active;

        /// <summary>
        /// Gets or sets the SDI 12 address.
        /// </summary>
        /// <value>The SDI 12 address.</value>
        public string SDI12Address
        {
            get
            {
                return _sdi12address;
            }
            // The value is first cut to the configured length: with length 1, "12" becomes "1". A
            // changed value is stored and sets Modified only when it matches the
            // SDI12ADDRESS_REGEX pattern. A non-matching value leaves the old address in place,
            // yet the notification still fires, so bound views show the stored address again.
            set
            {
                // Check if we have to update
                // Invalidate value
                if (value.Length > _sdi12addresslength)
                {
                    value = value.Substring(0, _sdi12addresslength);
                }

                // Update value
                if (_sdi12address != value)
                {
                    if (new Regex(Constants.OutputSettingsConstants.SDI12ADDRESS_REGEX).IsMatch(value))
                    {
                        _sdi12address = value;
                        Modified = true;
                    }

                    RaisePropertyChanged(() => SDI12Address);
                }
            }
        }

        /// <summary>
        /// Gets or sets the baud rate.
        /// </summary>
        /// <value>The baud rate.</value>
        public int BaudRate
        {
            get
            {
                return _baudrate;
            }
            // Not clamped, so any integer is stored. UpdateSchema writes it back only when some
            // combo label parses to the same number.
            set
            {
                // Check if we have to update
                if (_baudrate != value)
                {
                    _baudrate = value;
                    Modified = true;

                    RaisePropertyChanged(() => BaudRate);
                    RaisePropertyChanged(() => SelectedBaudRate);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="OutputSettingsObject"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public bool ParityStopBitsActive => _paritystopbitsactive;

        /// <summary>
        /// Gets or sets the type of the parity stop bits.
        /// </summary>
        /// <value>The type of the parity stop bits.</value>
        public Constants.OutputSettingsParameterParityStopBits ParityStopBits
        {
            get
            {
                return _paritystopbits;
            }
            // A parity and stop bits change notifies the enum property and its Selected pair and
            // marks the object modified.
            set
            {
                // Check if we have to update
                if (_paritystopbits != value)
                {
                    _paritystopbits = value;
                    Modified = true;

                    RaisePropertyChanged(() => ParityStopBits);
                    RaisePropertyChanged(() => SelectedParityStopBits);
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimumresponse time.
        /// </summary>
        /// <value>The minimumresponse time.</value>
        public int MinimumResponseTime
        {
            get
            {
                return _minimumresponsetime;
            }
            // Clamped to the response-time bounds. With the defaults 0..2000, setting 2500 stores
            // 2000.
            set
            {
                // Check if we have to update
                // Invalidate value
                if (value < _minimumresponsetimeminimum)
                {
                    value = _minimumresponsetimeminimum;
                }
                else if (value > _minimumresponsetimemaximum)
                {
                    value = _minimumresponsetimemaximum;
                }

                // Update value
                if (_minimumresponsetime != value)
                {
                    _minimumresponsetime = value;
                    Modified = true;

                    RaisePropertyChanged(() => MinimumResponseTime);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="OutputSettingsObject"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public bool TransmitterWarmupTimeActive => _transmitterwarmuptimeactive;

        /// <summary>
        /// Gets or sets the transmitter warmup time.
        /// </summary>
        /// <value>The transmitter warmup time.</value>
        public int TransmitterWarmupTime
        {
            get
            {
                return _transmitterwarmuptime;
            }
            // Clamped to the warm-up bounds, 0..2000 by default, before the change check.
            set
            {
                // Check if we have to update
                // Invalidate value
                if (value < _transmitterwarmuptimeminimum)
                {
                    value = _transmitterwarmuptimeminimum;
                }
                else if (value > _transmitterwarmuptimemaximum)
                {
                    value = _transmitterwarmuptimemaximum;
                }

                // Update value
                if (_transmitterwarmuptime != value)
                {
                    _transmitterwarmuptime = value;
                    Modified = true;

                    RaisePropertyChanged(() => TransmitterWarmupTime);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the flow control.
        /// </summary>
        /// <value>The type of the flow control.</value>
        public Constants.OutputSettingsParameterFlowControl FlowControl
        {
            get
            {
                return _flowcontrol;
            }
            // A flow control change notifies the enum property and SelectedFlowControl and sets
            // Modified.
            set
            {
                // Check if we have to update
                if (_flowcontrol != value)
                {
                    _flowcontrol = value;
                    Modified = true;

                    RaisePropertyChanged(() => FlowControl);
                    RaisePropertyChanged(() => SelectedFlowControl);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="OutputSettingsObject"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public bool SendingWindowActive => _sendingwindowactive;

        /// <summary>
        /// Gets or sets the sending window.
        /// </summary>
        /// <value>The sending window.</value>
        public int SendingWindow
        {
            get
            {
                return _sendingwindow;
            }
            // Clamped to the sending-window bounds. With the defaults 50..5000, setting 30 stores
            // 50.
            set
            {
                // Check if we have to update
                // Invalidate value
                if (value < _sendingwindowminimum)
                {
                    value = _sendingwindowminimum;
                }
                else if (value > _sendingwindowmaximum)
                {
                    value = _sendingwindowmaximum;
                }

                // Update value
                if (_sendingwindow != value)
                {
                    _sendingwindow = value;
                    Modified = true;

                    RaisePropertyChanged(() => SendingWindow);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="OutputSettingsObject"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public bool ReceivingWindowActive => _receivingwindowactive;

        /// <summary>
        /// Gets or sets the receiving window.
        /// </summary>
        /// <value>The receiving window.</value>
        public int ReceivingWindow
        {
            get
            {
                return _receivingwindow;
            }
            // Clamped to the receiving-window bounds, 50..5000 by default. Only a real change
            // marks the object modified.
            set
            {
                // Check if we have to update
                // Invalidate value
                if (value < _receivingwindowminimum)
                {
                    value = _receivingwindowminimum;
                }
                else if (value > _receivingwindowmaximum)
                {
                    value = _receivingwindowmaximum;
                }

                // Update value
                if (_receivingwindow != value)
                {
                    _receivingwindow = value;
                    Modified = true;

                    RaisePropertyChanged(() => ReceivingWindow);
                }
            }
        }

        /// <summary>
        /// Gets the type of the output protocol combo items.
        /// </summary>
        /// <value>The type of the output protocol combo items.</value>
        public Dictionary<Constants.OutputSettingsParameterProtocolType, string> OutputProtocolTypeComboItems => _outputprotocoltypecomboitems;

        /// <summary>
        /// Gets or sets the selected type of the output protocol.
        /// </summary>
        /// <value>The selected type of the output protocol.</value>
        public KeyValuePair<Constants.OutputSettingsParameterProtocolType, string> SelectedOutputProtocolType
        {
            // Scans the combo dictionary for the entry whose key is the current type, so the
            // returned pair equals one entry of OutputProtocolTypeComboItems and the combo can
            // match it. If the list does not hold the type, for example before UpdateParameter has
            // filled it, a new pair is built with the converter's text.
            get
            {
                foreach (var entry in _outputprotocoltypecomboitems)
                {
                    if (entry.Key == _outputprotocoltype)
                    {
                        return entry;
                    }
                }

                // The fallback text comes from the same converter that UpdateParameter uses to
                // label the list, so the shown text reads the same either way. The converter is
                // called with null for target type, parameter and culture.
                Converters.Parameter.OutputSettings.OutputSettingsParameterProtocolTypeValueConverter convert = new Converters.Parameter.OutputSettings.OutputSettingsParameterProtocolTypeValueConverter();
                return new KeyValuePair<Constants.OutputSettingsParameterProtocolType, string>(_outputprotocoltype, (string)convert.Convert(_outputprotocoltype, null, null, null));
            }
            // Routes through OutputProtocolType, so the change check, the Modified flag and both
            // notifications stay in one place. The text part of the pair is ignored.
            set
            {
                OutputProtocolType = value.Key;
            }
        }

        /// <summary>
        /// Gets the type of the output measurement output combo items.
        /// </summary>
        /// <value>The type of the output measurement output combo items.</value>
        public Dictionary<Constants.OutputSettingsParameterMeasurementOutput, string> OutputMeasurementOutputComboItems => _outputmeasurementoutputcomboitems;

        /// <summary>
        /// Gets or sets the selected type of the output measurement output.
        /// </summary>
        /// <value>The selected type of the output measurement output.</value>
        public KeyValuePair<Constants.OutputSettingsParameterMeasurementOutput, string> SelectedOutputMeasurementOutput
        {
            // Returns the matching list entry, or a pair labelled by the measurement output
            // converter when the current value is not in the list.
            get
            {
                foreach (var entry in _outputmeasurementoutputcomboitems)
                {
                    if (entry.Key == _outputmeasurementoutput)
                    {
                        return entry;
                    }
                }

                Converters.Parameter.OutputSettings.OutputSettingsParameterMeasurementOutputValueConverter convert = new Converters.Parameter.OutputSettings.OutputSettingsParameterMeasurementOutputValueConverter();
                return new KeyValuePair<Constants.OutputSettingsParameterMeasurementOutput, string>(_outputmeasurementoutput, (string)convert.Convert(_outputmeasurementoutput, null, null, null));
            }
            // Only the key is used. The OutputMeasurementOutput setter then decides whether
            // anything changed.
            set
            {
                OutputMeasurementOutput = value.Key;
            }
        }

        /// <summary>
        /// Gets the type of the output information combo items.
        /// </summary>
        /// <value>The type of the output information combo items.</value>
        public Dictionary<Constants.OutputSettingsParameterInformation, string> OutputInformationComboItems => _outputinformationcomboitems;

        /// <summary>
        /// Gets or sets the selected type of the output information.
        /// </summary>
        /// <value>The selected type of the output information.</value>
        public KeyValuePair<Constants.OutputSettingsParameterInformation, string> SelectedOutputInformation
        {
            // Looks up the current information choice in its list and falls back to converter text
            // for a value the list does not contain.
            get
            {
                foreach (var entry in _outputinformationcomboitems)
                {
                    if (entry.Key == _outputinformation)
                    {
                        return entry;
                    }
                }

                Converters.Parameter.OutputSettings.OutputSettingsParameterInformationValueConverter convert = new Converters.Parameter.OutputSettings.OutputSettingsParameterInformationValueConverter();
                return new KeyValuePair<Constants.OutputSettingsParameterInformation, string>(_outputinformation, (string)convert.Convert(_outputinformation, null, null, null));
            }
            // The selection is written through OutputInformation, which raises this pair's
            // notification as well.
            set
            {
                OutputInformation = value.Key;
            }
        }

        /// <summary>
        /// Gets the type of the output wake up sequence combo items.
        /// </summary>
        /// <value>The type of the output wake up sequence combo items.</value>
        public Dictionary<Constants.OutputSettingsParameterWakeupSequence, string> OutputWakeupSequenceComboItems => _outputwakeupsequencecomboitems;

        /// <summary>
        /// Gets or sets the selected type of the output wake up sequence.
        /// </summary>
        /// <value>The selected type of the output wake up sequence.</value>
        public KeyValuePair<Constants.OutputSettingsParameterWakeupSequence, string> SelectedOutputWakeupSequence
        {
            // Same lookup as the other Selected pairs, with the wake-up sequence converter
            // providing text for an unlisted value.
            get
            {
                foreach (var entry in _outputwakeupsequencecomboitems)
                {
                    if (entry.Key == _outputwakeupsequence)
                    {
                        return entry;
                    }
                }

                Converters.Parameter.OutputSettings.OutputSettingsParameterWakeupSequenceValueConverter convert = new Converters.Parameter.OutputSettings.OutputSettingsParameterWakeupSequenceValueConverter();
                return new KeyValuePair<Constants.OutputSettingsParameterWakeupSequence, string>(_outputwakeupsequence, (string)convert.Convert(_outputwakeupsequence, null, null, null));
            }
            // Only the key is used; the wake-up sequence setter raises both notifications.
            set
            {
                OutputWakeupSequence = value.Key;
            }
        }

        /// <summary>
        /// Gets the baud rate combo items.
        /// </summary>
        /// <value>The baud rate combo items.</value>
        public Dictionary<int, string> BaudRateComboItems => _baudratecomboitems;

        /// <summary>
        /// Gets or sets the selected baud rate.
        /// </summary>
        /// <value>The selected baud rate.</value>
        public KeyValuePair<int, string> SelectedBaudRate
        {
            // Baud keys are plain integers, so the fallback needs no converter. A rate of 9600
            // missing from the list yields the pair (9600, "9600").
            get
            {
                foreach (var entry in _baudratecomboitems)
                {
                    if (entry.Key == _baudrate)
                    {
                        return entry;
                    }
                }

                return new KeyValuePair<int, string>(_baudrate, Convert.ToString(_baudrate));
            }
            // The key is taken as the new rate. The label is not used, and no range check applies.
            set
            {
                BaudRate = value.Key;
            }
        }

        /// <summary>
        /// Gets the type of the parity stop bits combo items.
        /// </summary>
        /// <value>The type of the parity stop bits combo items.</value>
        public Dictionary<Constants.OutputSettingsParameterParityStopBits, string> ParityStopBitsComboItems => _paritystopbitscomboitems;

        /// <summary>
        /// Gets or sets the selected type of the parity stop bits.
        /// </summary>
        /// <value>The selected type of the parity stop bits.</value>
        public KeyValuePair<Constants.OutputSettingsParameterParityStopBits, string> SelectedParityStopBits
        {
            // Returns the list entry for the current parity and stop bits, or a converter-labelled
            // pair when the list lacks it.
            get
            {
                foreach (var entry in _paritystopbitscomboitems)
                {
                    if (entry.Key == _paritystopbits)
                    {
                        return entry;
                    }
                }

                Converters.Parameter.OutputSettings.OutputSettingsParameterParityStopBitsValueConverter convert = new Converters.Parameter.OutputSettings.OutputSettingsParameterParityStopBitsValueConverter();
                return new KeyValuePair<Constants.OutputSettingsParameterParityStopBits, string>(_paritystopbits, (string)convert.Convert(_paritystopbits, null, null, null));
            }
            // Writes through ParityStopBits so Modified and both notifications are handled there.
            set
            {
                ParityStopBits = value.Key;
            }
        }

        /// <summary>
        /// Gets the type of the flow control combo items.
        /// </summary>
        /// <value>The type of the flow control combo items.</value>
        public Dictionary<Constants.OutputSettingsParameterFlowControl, string> FlowControlComboItems => _flowcontrolcomboitems;

        /// <summary>
        /// Gets or sets the selected type of the flow control.
        /// </summary>
        /// <value>The selected type of the flow control.</value>
        public KeyValuePair<Constants.OutputSettingsParameterFlowControl, string> SelectedFlowControl
        {
            // Finds the current flow control in its list, or builds a pair with the flow control
            // converter's text.
            get
            {
                foreach (var entry in _flowcontrolcomboitems)
                {
                    if (entry.Key == _flowcontrol)
                    {
                        return entry;
                    }
                }

                Converters.Parameter.OutputSettings.OutputSettingsParameterFlowControlValueConverter convert = new Converters.Parameter.OutputSettings.OutputSettingsParameterFlowControlValueConverter();
                return new KeyValuePair<Constants.OutputSettingsParameterFlowControl, string>(_flowcontrol, (string)convert.Convert(_flowcontrol, null, null, null));
            }
            // Only the key is used, and the change goes through FlowControl.
            set
            {
                FlowControl = value.Key;
            }
        }

        #endregion Communication

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="OutputSettingsObject"/> is modified.
        /// </summary>
        /// <value><c>true</c> if modified; otherwise, <c>false</c>.</value>
        public bool Modified
        {
            // Reports true if any analog output reports Modified, then any digital output, and
            // otherwise returns this object's own flag. A change inside an output item therefore
            // makes the whole object modified without touching _modified.
            get
            {
                if (_analogoutputitems.Any(output => output.Modified))
                {
                    return true;
                }

                if (_digitaloutputitems.Any(output => output.Modified))
                {
                    return true;
                }

                return _modified;
            }
            // Only a real change of the own flag raises the notification and sends
            // MEDIATOR_SETUPASSISTANTSTEP_MODIFIED to the mediator's colleagues with null data.
            // Setting false does not reset the output items, so the getter can still return true
            // afterwards.
            set
            {
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, null);
                }
            }
        }

        /// <summary>
        /// Gets the visibility measurement number.
        /// </summary>
        /// <value>The visibility measurement number.</value>
        public bool VisibilityMeasurementNumber => _visibilitymeasurementnumber;

        #endregion Public
        
        #endregion Property

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputSettingsObject" /> class.
        /// </summary>
        /// <param name="schema">The schema.</param>
        public OutputSettingsObject(SchemaObject schema)
        {
            // Only the schema and empty collections and lists are set up here. Limits, active
            // flags and output items are filled by CreateParameter or by the copy methods.
            _schema = schema;

            // Output
            // Analog
            _analogoutputitems = new System.Collections.ObjectModel.ObservableCollection<OutputSettingsAnalogOutputObject>();
            _analogoutputstatuscomboitems = new Dictionary<RadarOutput.Constants.RadarOutputParameterAnalogOutputStatus, string>();

            // Digital
            _digitaloutputitems = new System.Collections.ObjectModel.ObservableCollection<OutputSettingsDigitalOutputObject>();
            _digitaloutputstatuscomboitems = new Dictionary<RadarOutput.Constants.RadarOutputParameterDigitalOutputFunction, string>();
            _digitaloutputlimittypecomboitems = new Dictionary<RadarOutput.Constants.RadarOutputParameterDigitalOutputLimitType, string>();
            _digitaloutputimpulsequantitycomboitems = new Dictionary<RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseVolume, string>();
            _digitaloutputimpulsewidthcomboitems = new Dictionary<RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseWidth, string>();
            _digitaloutputoutputcomboitems = new Dictionary<Constants.OutputSettingsParameterDigitalOutputOutput, string>();

            // Communication
            _outputprotocoltypecomboitems = new Dictionary<Constants.OutputSettingsParameterProtocolType, string>();
            _outputmeasurementoutputcomboitems = new Dictionary<Constants.OutputSettingsParameterMeasurementOutput, string>();
            _outputinformationcomboitems = new Dictionary<Constants.OutputSettingsParameterInformation, string>();
            _outputwakeupsequencecomboitems = new Dictionary<Constants.OutputSettingsParameterWakeupSequence, string>();
            _baudratecomboitems = new Dictionary<int, string>();
            _paritystopbitscomboitems = new Dictionary<Constants.OutputSettingsParameterParityStopBits, string>();
            _flowcontrolcomboitems = new Dictionary<Constants.OutputSettingsParameterFlowControl, string>();

            // Overlay modes 1, 2 and 3 hide the measurement number. Because the field is readonly
            // this is decided once here, so a different schema passed later to CreateParameter or
            // UpdateParameter does not change it.
            switch (Helper.Schema.SchemaHelper.OverlayMode(_schema))
            {
                case 1:
                case 2:
                case 3:
                    _visibilitymeasurementnumber = false;
                    break;
            }
        }

        #endregion Constructor

        #region Logic

        #region Set / Get

        /// <summary>
        /// Sets all parameter to default values
        /// </summary>
        public void Clear()
        {
            // Output
            _analogoutputitems.Clear();
            // Both output collections are emptied in place, keeping bound views attached.
            // AnalogOutputsActive and DigitalOutputsActive, derived from the counts, become false.
            _digitaloutputitems.Clear();

            // Communication
            _devicenumbervisibilitymode = VisibilityModes.Visible;
            // Defaults go through the property setters, so each is clamped to the current limits
            // and, when it differs, sets Modified and notifies. Clear does not touch the limits,
            // so they are whatever the field defaults, CreateParameter or CopyInformation last
            // left.
            DeviceNumber = Constants.OutputSettingsConstants.DEVICENUMBER_DEFAULT;
            ComplexeKey = Constants.OutputSettingsConstants.COMPLEXEKEY_DEFAULT;
            // Active flags are written straight to the fields without notifications, so a view
            // bound to them sees the change only once another notification makes it re-read.
            _outputprotocoltypeactive = false;
            OutputProtocolType = Constants.OutputSettingsParameterProtocolType.Melvato;
            _outputmeasurementoutputactive = false;
            _outputinformationactive = false;
            OutputMeasurementOutput = Constants.OutputSettingsParameterMeasurementOutput.JustPerCommand;
            OutputInformation = Constants.OutputSettingsParameterInformation.MainValues;
            OutputWakeupSequence = Constants.OutputSettingsParameterWakeupSequence.Prefix;
            OutputPrefixHoldback = Constants.OutputSettingsConstants.OUTPUTPREFIXHOLDBACK_DEFAULT;
            _modbusactive = false;
            _modbussetdefaultactive = false;
            ModbusDeviceAddress = Constants.OutputSettingsConstants.MODBUSDEVICEADDRESS_DEFAULT;
            _sdi12active = false;
            // Set through the setter, so "0" is stored only if it matches the address pattern;
            // otherwise the previous address stays.
            SDI12Address = "0";
            BaudRate = Constants.OutputSettingsConstants.BAUDRATE_DEFAULT;
            _paritystopbitsactive = false;
            ParityStopBits = Constants.OutputSettingsParameterParityStopBits.NoParityOneStopBit;
            MinimumResponseTime = Constants.OutputSettingsConstants.MINIMUMRESPONSETIME_DEFAULT;
            _transmitterwarmuptimeactive = false;
            TransmitterWarmupTime = Constants.OutputSettingsConstants.TRANSMITTERWARMUPTIME_DEFAULT;
            FlowControl = Constants.OutputSettingsParameterFlowControl.Off;
            _sendingwindowactive = false;
            SendingWindow = Constants.OutputSettingsConstants.SENDINGWINDOW_DEFAULT;
            _receivingwindowactive = false;
            ReceivingWindow = Constants.OutputSettingsConstants.RECEIVINGWINDOW_DEFAULT;

            // Assigned to the field, not the property. The Modified flag raised by the setters
            // above is therefore reset without a change notification or mediator message for the
            // reset itself.
            _modified = false;
        }

        /// <summary>
        /// Copies the parameter to editor.
        /// </summary>
        /// <param name="item">The item.</param>
        public void CopyParameterToEditor(OutputSettingsObject item)
        {
            // The order matters. Combo lists and limits are taken over before CopyParameter, so
            // values are clamped against the source's limits instead of this object's older ones.
            // If the source allows sending windows up to 5000 while this copy still held the
            // default range, copying 4000 keeps 4000.
            CopyComboItems(item);
            CopyInformation(item);
            CopyParameter(item);

            // Replace analog outputs
            foreach (var source in item.AnalogOutputItems)
            {
                // Outputs are matched by Index, not by position. A source output missing here is
                // added as a new object built from this object's schema, with the source's Index
                // passed to the constructor. Outputs that exist only here are kept.
                bool found = false;
                foreach (var existing in _analogoutputitems)
                {
                    if (existing.Index.Equals(source.Index))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    _analogoutputitems.Add(new OutputSettingsAnalogOutputObject(_schema, source.Index));
                }

                // The second scan finds the matching output, possibly the one just added, and
                // copies the source's parameters into it.
                foreach (var oso in _analogoutputitems)
                {
                    if (oso.Index.Equals(source.Index))
                    {
                        oso.CopyParameterToEditor(source);
                        break;
                    }
                }
            }

            // Replace digital outputs
            foreach (var source in item.DigitalOutputItems)
            {
                // Digital outputs are merged the same way: matched by Index, added when missing,
                // then filled from the source.
                bool found = false;
                foreach (var existing in _digitaloutputitems)
                {
                    if (existing.Index.Equals(source.Index))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    _digitaloutputitems.Add(new OutputSettingsDigitalOutputObject(_schema, source.Index));
                }

                foreach (var oso in _digitaloutputitems)
                {
                    if (oso.Index.Equals(source.Index))
                    {
                        oso.CopyParameterToEditor(source);
                        break;
                    }
                }
            }

            // Resets only the own flag. Whether the whole object reads as unmodified also depends
            // on each output item's own Modified flag after its copy.
            Modified = false;
        }

        /// <summary>
        /// Copies the parameter from editor.
        /// </summary>
        /// <param name="item">The item.</param>
        public void CopyParameterFromEditor(OutputSettingsObject item)
        {
            // Nothing is copied back unless the editor reports a change, which includes changes in
            // any of its outputs. Limits and combo lists are not copied in this direction.
            if (item.Modified)
            {
                CopyParameter(item);

                // Outputs are paired by position here, unlike CopyParameterToEditor which matches
                // by Index. This object must therefore hold at least as many outputs as the
                // editor, in the same order. Only outputs flagged modified in the editor are
                // copied, each through the output's own CopyParameterToEditor.
                for (int i = 0; i < item.AnalogOutputItems.Count; i++)
                {
                    if (item.AnalogOutputItems[i].Modified)
                    {
                        _analogoutputitems[i].CopyParameterToEditor(item.AnalogOutputItems[i]);
                    }
                }

                // Digital outputs are copied back by position as well, skipping those the editor
                // does not report as modified.
                for (int i = 0; i < item.DigitalOutputItems.Count; i++)
                {
                    if (item.DigitalOutputItems[i].Modified)
                    {
                        _digitaloutputitems[i].CopyParameterToEditor(item.DigitalOutputItems[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Makes a deep copy of parameter from given item to current
        /// </summary>
        /// <param name="item">OutputSettings item.</param>
        private void CopyParameter(OutputSettingsObject item)
        {
            // Values are assigned through the setters. Each is clamped to this object's current
            // limits, only changes set Modified, and an SDI-12 address failing the pattern is not
            // taken over. A null item copies nothing.
            if (item != null)
            {
                // Communication
                DeviceNumber = item.DeviceNumber;
                ComplexeKey = item.ComplexeKey;
                OutputProtocolType = item.OutputProtocolType;
                OutputMeasurementOutput = item.OutputMeasurementOutput;
                OutputInformation = item.OutputInformation;
                OutputWakeupSequence = item.OutputWakeupSequence;
                OutputPrefixHoldback = item.OutputPrefixHoldback;
                ModbusDeviceAddress = item.ModbusDeviceAddress;
                SDI12Address = item.SDI12Address;
                BaudRate = item.BaudRate;
                ParityStopBits = item.ParityStopBits;
                MinimumResponseTime = item.MinimumResponseTime;
                TransmitterWarmupTime = item.TransmitterWarmupTime;
                FlowControl = item.FlowControl;
                SendingWindow = item.SendingWindow;
                ReceivingWindow = item.ReceivingWindow;
            }
        }

        /// <summary>
        /// Copies the combo items.
        /// </summary>
        /// <param name="item">The item.</param>
        private void CopyComboItems(OutputSettingsObject item)
        {
            // Dictionary references are shared, not duplicated. A later UpdateParameter on either
            // object clears and refills lists that the other object also shows. The output lists
            // are read from private fields and the communication ones through their getters, which
            // return the same references.
            if (item != null)
            {
                // Output
                _analogoutputstatuscomboitems = item._analogoutputstatuscomboitems;
                _digitaloutputstatuscomboitems = item._digitaloutputstatuscomboitems;
                _digitaloutputlimittypecomboitems = item._digitaloutputlimittypecomboitems;
                _digitaloutputimpulsequantitycomboitems = item._digitaloutputimpulsequantitycomboitems;
                _digitaloutputimpulsewidthcomboitems = item._digitaloutputimpulsewidthcomboitems;
                _digitaloutputoutputcomboitems = item._digitaloutputoutputcomboitems;

                // Communication
                _outputprotocoltypecomboitems = item.OutputProtocolTypeComboItems;
                _outputmeasurementoutputcomboitems = item.OutputMeasurementOutputComboItems;
                _outputinformationcomboitems = item.OutputInformationComboItems;
                _outputwakeupsequencecomboitems = item.OutputWakeupSequenceComboItems;
                _baudratecomboitems = item.BaudRateComboItems;
                _paritystopbitscomboitems = item.ParityStopBitsComboItems;
                _flowcontrolcomboitems = item.FlowControlComboItems;
            }
        }

        /// <summary>
        /// Copies the information.
        /// </summary>
        /// <param name="item">The item.</param>
        private void CopyInformation(OutputSettingsObject item)
        {
            // Copies the limits, active flags, SDI-12 address length and device number visibility
            // mode as plain field writes. The current values are not re-clamped, and no
            // notifications are raised.
            if (item != null)
            {
                // Output
                _analogoutputmeasurementchannelnumberminimum = item._analogoutputmeasurementchannelnumberminimum;
                _analogoutputmeasurementchannelnumbermaximum = item._analogoutputmeasurementchannelnumbermaximum;
                _analogoutputvalueminimum = item._analogoutputvalueminimum;
                _analogoutputvaluemaximum = item._analogoutputvaluemaximum;
                _analogoutputspanminimum = item._analogoutputspanminimum;
                _analogoutputspanmaximum = item._analogoutputspanmaximum;
                _digitaloutputmeasurementchannelnumberminimum = item._digitaloutputmeasurementchannelnumberminimum;
                _digitaloutputmeasurementchannelnumbermaximum = item._digitaloutputmeasurementchannelnumbermaximum;
                _digitaloutputlimitvalueminimum = item._digitaloutputlimitvalueminimum;
                _digitaloutputlimitvaluemaximum = item._digitaloutputlimitvaluemaximum;
                _digitaloutputlimithysteresisminimum = item._digitaloutputlimithysteresisminimum;
                _digitaloutputlimithysteresismaximum = item._digitaloutputlimithysteresismaximum;

                // Communication
                _devicenumbervisibilitymode = item._devicenumbervisibilitymode;
                _devicenumberminimum = item._devicenumberminimum;
                _devicenumbermaximum = item._devicenumbermaximum;
                _complexekeyminimum = item._complexekeyminimum;
                _complexekeymaximum = item._complexekeymaximum;
                _outputprotocoltypeactive = item._outputprotocoltypeactive;
                _outputmeasurementoutputactive = item._outputmeasurementoutputactive;
                _outputinformationactive = item._outputinformationactive;
                _outputprefixholdbackminimum = item._outputprefixholdbackminimum;
                _outputprefixholdbackmaximum = item._outputprefixholdbackmaximum;
                _modbusactive = item._modbusactive;
                _modbussetdefaultactive = item._modbussetdefaultactive;
                _modbusdeviceaddressminimum = item._modbusdeviceaddressminimum;
                _modbusdeviceaddressmaximum = item._modbusdeviceaddressmaximum;
                _sdi12active = item._sdi12active;
                _sdi12addresslength = item._sdi12addresslength;
                _paritystopbitsactive = item._paritystopbitsactive;
                _minimumresponsetimeminimum = item._minimumresponsetimeminimum;
                _minimumresponsetimemaximum = item._minimumresponsetimemaximum;
                _transmitterwarmuptimeactive = item._transmitterwarmuptimeactive;
                _transmitterwarmuptimeminimum = item._transmitterwarmuptimeminimum;
                _transmitterwarmuptimemaximum = item._transmitterwarmuptimemaximum;
                _sendingwindowactive = item._sendingwindowactive;
                _sendingwindowminimum = item._sendingwindowminimum;
                _sendingwindowmaximum = item._sendingwindowmaximum;
                _receivingwindowactive = item._receivingwindowactive;
                _receivingwindowminimum = item._receivingwindowminimum;
                _receivingwindowmaximum = item._receivingwindowmaximum;
            }
        }

        #endregion Set / Get

        #region Update

        /// <summary>
        /// Creates parameter from schema
        /// </summary>
        public void CreateParameter(SchemaObject schema)
        {
            // Stores the schema, then resets all values and both output collections, so the object
            // is rebuilt from scratch. Clear does not reset limits, so where the schema lacks an
            // item the earlier bounds remain.
            _schema = schema;
            Clear();

            // Nothing beyond the reset happens unless the main menu exists and is a menu item.
            // Items are then looked up below it by their index key through
            // SchemaHelper.ItemOfIndex.
            SchemaItem rootmenu = _schema.MainMenu;
            if (rootmenu != null)
            {
                if (rootmenu is SchemaItemMenu)
                {
                    // Communication
                    SchemaItem schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-device-number");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaItemInteger)
                        {
                            // Bounds come from the integer item's Minimum and Maximum text. The
                            // second argument is the fallback handed to StrToByte, matching the
                            // field defaults 0 and 98. The device number has no active flag, so
                            // its range is read whenever the item is an integer item.
                            _devicenumberminimum = ValueHelper.StrToByte(((SchemaItemInteger)schemaitem).Minimum, (byte)0);
                            _devicenumbermaximum = ValueHelper.StrToByte(((SchemaItemInteger)schemaitem).Maximum, (byte)98);
                        }
                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-system-key");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaItemInteger)
                        {
                            // Complex key bounds are read the same way, with fallbacks 0 and 99
                            // and no active flag.
                            _complexekeyminimum = ValueHelper.StrToByte(((SchemaItemInteger)schemaitem).Minimum, (byte)0);
                            _complexekeymaximum = ValueHelper.StrToByte(((SchemaItemInteger)schemaitem).Maximum, (byte)99);
                        }
                    }

                    // Protocol type, measurement output and information only need to be combo
                    // items to be enabled here. Their choice lists are built later, in
                    // UpdateParameter.
                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-output-protocol");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaItemCombo)
                        {
                            _outputprotocoltypeactive = true;
                        }
                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-measurement-output");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaItemCombo)
                        {
                            _outputmeasurementoutputactive = true;
                        }
                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-information");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaItemCombo)
                        {
                            _outputinformationactive = true;
                        }
                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-prefix-holdback");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaItemInteger)
                        {
                            // Holdback bounds with fallbacks 0 and 5000. There is no active flag,
                            // so UpdateParameter and UpdateSchema handle the holdback whenever its
                            // item exists.
                            _outputprefixholdbackminimum = ValueHelper.StringToInt(((SchemaItemInteger)schemaitem).Minimum,0);
                            _outputprefixholdbackmaximum = ValueHelper.StringToInt(((SchemaItemInteger)schemaitem).Maximum,5000);
                        }
                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-modbus-set-default");
                    if (schemaitem != null)
                    {
                        // The set-default entry is enabled only by a command item. Nothing else is
                        // read from it here.
                        if (schemaitem is SchemaItemCommand)
                        {
                            _modbussetdefaultactive = true;
                        }
                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-modbus-device-address");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaItemInteger)
                        {
                            // Finding the address as an integer item enables Modbus and reads its
                            // bounds, with fallbacks 1 and 247.
                            _modbusactive = true;
                            _modbusdeviceaddressminimum = ValueHelper.StringToInt(((SchemaItemInteger)schemaitem).Minimum,1);
                            _modbusdeviceaddressmaximum = ValueHelper.StringToInt(((SchemaItemInteger)schemaitem).Maximum,247);
                        }
                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "SYSTEM_SDI12_SLAVE_SENSORADDRESS");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaItemText)
                        {
                            // A text item enables SDI-12. Its MaxLength becomes the truncation
                            // length used by the SDI12Address setter, with fallback 1.
                            _sdi12active = true;
                            _sdi12addresslength = ValueHelper.StringToInt(((SchemaItemText)schemaitem).MaxLength,1);
                        }
                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-parity-stop-bits");
                    if (schemaitem != null)
                    {
                        // Unlike the other entries, parity and stop bits are enabled when the item
                        // exists at all, regardless of its type. UpdateParameter still needs a
                        // combo item to read it.
                        _paritystopbitsactive = true;
                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-minimum-response-time");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaItemInteger)
                        {
                            // Response-time bounds with fallbacks 0 and 2000. There is no active
                            // flag, so only the range is taken here.
                            _minimumresponsetimeminimum = ValueHelper.StringToInt(((SchemaItemInteger)schemaitem).Minimum,0);
                            _minimumresponsetimemaximum = ValueHelper.StringToInt(((SchemaItemInteger)schemaitem).Maximum,2000);
                        }
                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-transmitter-warm-up-time");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaItemInteger)
                        {
                            // An integer warm-up item enables the warm-up time and supplies its
                            // bounds, with fallbacks 0 and 2000.
                            _transmitterwarmuptimeactive = true;
                            _transmitterwarmuptimeminimum = ValueHelper.StringToInt(((SchemaItemInteger)schemaitem).Minimum,0);
                            _transmitterwarmuptimemaximum = ValueHelper.StringToInt(((SchemaItemInteger)schemaitem).Maximum,2000);
                        }
                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-sending-window");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaItemInteger)
                        {
                            // An integer sending-window item enables the window and supplies
                            // bounds, with fallbacks 50 and 5000.
                            _sendingwindowactive = true;
                            _sendingwindowminimum = ValueHelper.StringToInt(((SchemaItemInteger)schemaitem).Minimum,50);
                            _sendingwindowmaximum = ValueHelper.StringToInt(((SchemaItemInteger)schemaitem).Maximum,5000);
                        }
                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-receiving-window");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaItemInteger)
                        {
                            // The receiving window is enabled and bounded the same way, with
                            // fallbacks 50 and 5000.
                            _receivingwindowactive = true;
                            _receivingwindowminimum = ValueHelper.StringToInt(((SchemaItemInteger)schemaitem).Minimum,50);
                            _receivingwindowmaximum = ValueHelper.StringToInt(((SchemaItemInteger)schemaitem).Maximum,5000);
                        }
                    }

                    // Output
                    // Analog
                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-analog-output-identifier");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaColumnItem)
                        {
                            // One output object is created for each row i of the identifier
                            // column, with i passed to its constructor. UpdateParameter and
                            // UpdateSchema rely on this count and order when they address outputs
                            // by position. A column with four rows gives four outputs, passed 0 to
                            // 3.
                            for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                            {
                                _analogoutputitems.Add(new OutputSettingsAnalogOutputObject(schema, i));
                            }
                        }
                    }

                    // The remaining analog lookups run only when at least one analog output was
                    // created.
                    if (AnalogOutputsActive)
                    {
                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-analog-output-status");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItemCombo)
                            {
                                // The status list is cleared and rebuilt. Each combo ID is mapped
                                // to a status by OutputSettingsParameterHelpers and labelled by
                                // the converter. The ContainsKey check skips IDs that map to a
                                // status already present, since Dictionary.Add would throw on a
                                // duplicate key.
                                _analogoutputstatuscomboitems.Clear();

                                // Translation converter
                                Converters.Parameter.Radar.RadarOutputParameterAnalogOutputStatusValueConverter convert = new Converters.Parameter.Radar.RadarOutputParameterAnalogOutputStatusValueConverter();
                                foreach (ComboItem item in ((SchemaColumnItemCombo)schemaitem).ComboItems)
                                {
                                    // Crate new parameter status object
                                    var s = OutputSettingsParameterHelpers.AnalogOutputStatus(item.ID, _schema);

                                    // Check if new one and we can add
                                    if (_analogoutputstatuscomboitems.ContainsKey(s) == false)
                                    {
                                        _analogoutputstatuscomboitems.Add(s, (string)convert.Convert(s, null, null, null));
                                    }
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-analog-output-measurement-channel-number");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItemInteger)
                            {
                                // Channel number bounds for all analog rows come from the column
                                // item, with fallbacks 1 and 99.
                                _analogoutputmeasurementchannelnumberminimum = ValueHelper.StrToByte(((SchemaColumnItemInteger)schemaitem).Minimum, (byte)1);
                                _analogoutputmeasurementchannelnumbermaximum = ValueHelper.StrToByte(((SchemaColumnItemInteger)schemaitem).Maximum, (byte)99);
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-analog-output-4ma-value");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItemFloat)
                            {
                                // Value bounds are parsed as decimal text, with fallbacks
                                // -99999.99 and 999999.99, the same as the field defaults.
                                _analogoutputvalueminimum = ValueHelper.DecimalStringToFloat(((SchemaColumnItemFloat)schemaitem).Minimum, -99999.99);
                                _analogoutputvaluemaximum = ValueHelper.DecimalStringToFloat(((SchemaColumnItemFloat)schemaitem).Maximum, 999999.99);
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-analog-output-4-20ma-span");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItemFloat)
                            {
                                // Span bounds use the same parsing and fallbacks as the value
                                // bounds.
                                _analogoutputspanminimum = ValueHelper.DecimalStringToFloat(((SchemaColumnItemFloat)schemaitem).Minimum, -99999.99);
                                _analogoutputspanmaximum = ValueHelper.DecimalStringToFloat(((SchemaColumnItemFloat)schemaitem).Maximum, 999999.99);
                            }
                        }
                    }

                    // Digital
                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-identifier");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaColumnItem)
                        {
                            for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                            {
                                // Digital outputs are created per identifier row in the same way,
                                // and are later addressed by the same positions.
                                _digitaloutputitems.Add(new OutputSettingsDigitalOutputObject(schema, i));
                            }
                        }
                    }

                    // Digital combo lists and bounds are read only when digital outputs exist.
                    if (DigitalOutputsActive)
                    {
                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-status");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItemCombo)
                            {
                                // The digital function list is rebuilt from the combo IDs,
                                // skipping IDs that map to a function already listed.
                                _digitaloutputstatuscomboitems.Clear();

                                // Translation converter
                                Converters.Parameter.Radar.RadarOutputParameterDigitalOutputFunctionValueConverter convert = new Converters.Parameter.Radar.RadarOutputParameterDigitalOutputFunctionValueConverter();
                                foreach (ComboItem item in ((SchemaColumnItemCombo)schemaitem).ComboItems)
                                {
                                    // Crate new parameter status object
                                    var s = OutputSettingsParameterHelpers.DigitalOutputStatus(item.ID, _schema);

                                    // Check if new one and we can add
                                    if (_digitaloutputstatuscomboitems.ContainsKey(s) == false)
                                    {
                                        _digitaloutputstatuscomboitems.Add(s, (string)convert.Convert(s, null, null, null));
                                    }
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-measurement-channel-number");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItemInteger)
                            {
                                // Digital channel bounds, with fallbacks 1 and 99.
                                _digitaloutputmeasurementchannelnumberminimum = ValueHelper.StrToByte(((SchemaColumnItemInteger)schemaitem).Minimum, (byte)1);
                                _digitaloutputmeasurementchannelnumbermaximum = ValueHelper.StrToByte(((SchemaColumnItemInteger)schemaitem).Maximum, (byte)99);
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-limit-type");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItemCombo)
                            {
                                // Limit type choices are rebuilt with the same de-duplication,
                                // labelled by the limit type converter.
                                _digitaloutputlimittypecomboitems.Clear();

                                // Translation converter
                                Converters.Parameter.Radar.RadarOutputParameterDigitalOutputLimitTypeValueConverter convert = new Converters.Parameter.Radar.RadarOutputParameterDigitalOutputLimitTypeValueConverter();
                                foreach (ComboItem item in ((SchemaColumnItemCombo)schemaitem).ComboItems)
                                {
                                    // Crate new parameter status object
                                    var s = OutputSettingsParameterHelpers.DigitalOutputLimitType(item.ID, _schema);

                                    // Check if new one and we can add
                                    if (_digitaloutputlimittypecomboitems.ContainsKey(s) == false)
                                    {
                                        _digitaloutputlimittypecomboitems.Add(s, (string)convert.Convert(s, null, null, null));
                                    }
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-limit-value");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItemFloat)
                            {
                                // Limit value bounds, parsed as decimal text with the wide
                                // defaults as fallback.
                                _digitaloutputlimitvalueminimum = ValueHelper.DecimalStringToFloat(((SchemaColumnItemFloat)schemaitem).Minimum, -99999.99);
                                _digitaloutputlimitvaluemaximum = ValueHelper.DecimalStringToFloat(((SchemaColumnItemFloat)schemaitem).Maximum, 999999.99);
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-hysteresis");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItemFloat)
                            {
                                // Hysteresis bounds are read the same way as the limit value
                                // bounds.
                                _digitaloutputlimithysteresisminimum = ValueHelper.DecimalStringToFloat(((SchemaColumnItemFloat)schemaitem).Minimum, -99999.99);
                                _digitaloutputlimithysteresismaximum = ValueHelper.DecimalStringToFloat(((SchemaColumnItemFloat)schemaitem).Maximum, 999999.99);
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-quanity-per-impuls");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItemCombo)
                            {
                                // Impulse quantity choices are rebuilt from the column combo, with
                                // each mapped value added once.
                                _digitaloutputimpulsequantitycomboitems.Clear();

                                // Translation converter
                                Converters.Parameter.Radar.RadarOutputParameterDigitalOutputImpulseVolumeValueConverter convert = new Converters.Parameter.Radar.RadarOutputParameterDigitalOutputImpulseVolumeValueConverter();
                                foreach (ComboItem item in ((SchemaColumnItemCombo)schemaitem).ComboItems)
                                {
                                    // Crate new parameter status object
                                    var s = OutputSettingsParameterHelpers.DigitalOutputImpulseQuantity(item.ID, _schema);

                                    // Check if new one and we can add
                                    if (_digitaloutputimpulsequantitycomboitems.ContainsKey(s) == false)
                                    {
                                        _digitaloutputimpulsequantitycomboitems.Add(s, (string)convert.Convert(s, null, null, null));
                                    }
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-min-impulse-width");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItemCombo)
                            {
                                // Impulse width choices are rebuilt likewise, labelled by the
                                // impulse width converter.
                                _digitaloutputimpulsewidthcomboitems.Clear();

                                // Translation converter
                                Converters.Parameter.Radar.RadarOutputParameterDigitalOutputImpulseWidthValueConverter convert = new Converters.Parameter.Radar.RadarOutputParameterDigitalOutputImpulseWidthValueConverter();
                                foreach (ComboItem item in ((SchemaColumnItemCombo)schemaitem).ComboItems)
                                {
                                    // Crate new parameter status object
                                    var s = OutputSettingsParameterHelpers.DigitalOutputImpulseWidth(item.ID, _schema);

                                    // Check if new one and we can add
                                    if (_digitaloutputimpulsewidthcomboitems.ContainsKey(s) == false)
                                    {
                                        _digitaloutputimpulsewidthcomboitems.Add(s, (string)convert.Convert(s, null, null, null));
                                    }
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-output");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItemCombo)
                            {
                                // The output choice list uses the output-settings converter rather
                                // than a radar converter, but the same rebuild-and-skip-duplicates
                                // steps.
                                _digitaloutputoutputcomboitems.Clear();

                                // Translation converter
                                Converters.Parameter.OutputSettings.OutputSettingsParameterDigitalOutputOutputValueConverter convert = new Converters.Parameter.OutputSettings.OutputSettingsParameterDigitalOutputOutputValueConverter();
                                foreach (ComboItem item in ((SchemaColumnItemCombo)schemaitem).ComboItems)
                                {
                                    // Crate new parameter status object
                                    var s = OutputSettingsParameterHelpers.DigitalOutputOutput(item.ID, _schema);

                                    // Check if new one and we can add
                                    if (_digitaloutputoutputcomboitems.ContainsKey(s) == false)
                                    {
                                        _digitaloutputoutputcomboitems.Add(s, (string)convert.Convert(s, null, null, null));
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Updates parameter from schema
        /// </summary>
        public void UpdateParameter(SchemaObject schema)
        {
            // Loads current values into the properties. It relies on the active flags, limits and
            // output collections set up by an earlier CreateParameter, and replaces _schema before
            // reading.
            _schema = schema;
            
            SchemaItem rootmenu = _schema.MainMenu;
            if (rootmenu != null)
            {
                if (rootmenu is SchemaItemMenu)
                {
                    // Communication
                    SchemaItem schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-device-number");
                    if (schemaitem != null)
                    {
                        // Set through the setter, so the value is clamped to the limits from
                        // CreateParameter and subject to the overlay-mode rule. 0 is the fallback
                        // handed to StrToByte.
                        DeviceNumber = ValueHelper.StrToByte(schemaitem.Value, 0);
                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-system-key");
                    if (schemaitem != null)
                    {
                        // The complex key is read with fallback 0 and clamped by its setter.
                        ComplexeKey = ValueHelper.StrToByte(schemaitem.Value, 0);
                    }

                    // Communication combo lists are built here rather than in CreateParameter, and
                    // only for entries whose active flag CreateParameter set.
                    if (_outputprotocoltypeactive)
                    {
                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-output-protocol");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaItemCombo)
                            {
                                // The list is rebuilt before the value is set. When the setter
                                // raises SelectedOutputProtocolType, the getter then finds the
                                // matching entry instead of building a fallback pair.
                                _outputprotocoltypecomboitems.Clear();

                                // Translation converter
                                Converters.Parameter.OutputSettings.OutputSettingsParameterProtocolTypeValueConverter convert = new Converters.Parameter.OutputSettings.OutputSettingsParameterProtocolTypeValueConverter();
                                foreach (ComboItem item in ((SchemaItemCombo)schemaitem).ComboItems)
                                {
                                    // Crate new parameter status object
                                    var s = OutputSettingsParameterHelpers.OutputProtocolType(item.ID, _schema);

                                    // Check if new one and we can add
                                    if (_outputprotocoltypecomboitems.ContainsKey(s) == false)
                                    {
                                        _outputprotocoltypecomboitems.Add(s, (string)convert.Convert(s, null, null, null));
                                    }
                                }

                                // The current choice is derived from the item's Value by the same
                                // helper that maps combo IDs. It therefore lands on a key of the
                                // rebuilt list when the Value is one of the listed IDs.
                                OutputProtocolType = OutputSettingsParameterHelpers.OutputProtocolType(schemaitem.Value,schema);
                            }
                        }
                    }
                    
                    if (_outputmeasurementoutputactive)
                    {
                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-measurement-output");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaItemCombo)
                            {
                                // The measurement output list and value are refreshed in the same
                                // order: list first, then the value through its setter.
                                _outputmeasurementoutputcomboitems.Clear();

                                // Translation converter
                                Converters.Parameter.OutputSettings.OutputSettingsParameterMeasurementOutputValueConverter convert = new Converters.Parameter.OutputSettings.OutputSettingsParameterMeasurementOutputValueConverter();
                                foreach (ComboItem item in ((SchemaItemCombo)schemaitem).ComboItems)
                                {
                                    // Crate new parameter status object
                                    var s = OutputSettingsParameterHelpers.OutputMeasurementOutput(item.ID, _schema);

                                    // Check if new one and we can add
                                    if (_outputmeasurementoutputcomboitems.ContainsKey(s) == false)
                                    {
                                        _outputmeasurementoutputcomboitems.Add(s, (string)convert.Convert(s, null, null, null));
                                    }
                                }

                                OutputMeasurementOutput = OutputSettingsParameterHelpers.OutputMeasurementOutput(schemaitem.Value, schema);
                            }
                        }
                    }

                    if (_outputinformationactive)
                    {
                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-information");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaItemCombo)
                            {
                                // The information list is rebuilt before its value is set, for the
                                // same reason as the protocol type.
                                _outputinformationcomboitems.Clear();

                                // Translation converter
                                Converters.Parameter.OutputSettings.OutputSettingsParameterInformationValueConverter convert = new Converters.Parameter.OutputSettings.OutputSettingsParameterInformationValueConverter();
                                foreach (ComboItem item in ((SchemaItemCombo)schemaitem).ComboItems)
                                {
                                    // Crate new parameter status object
                                    var s = OutputSettingsParameterHelpers.OutputInformation(item.ID, _schema);

                                    // Check if new one and we can add
                                    if (_outputinformationcomboitems.ContainsKey(s) == false)
                                    {
                                        _outputinformationcomboitems.Add(s, (string)convert.Convert(s, null, null, null));
                                    }
                                }

                                OutputInformation = OutputSettingsParameterHelpers.OutputInformation(schemaitem.Value, schema);
                            }
                        }
                    }

                    // Wake-up sequence, baud rate and flow control have no active flag. They are
                    // read whenever the item exists as a combo item.
                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-wake-up-sequence");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaItemCombo)
                        {
                            _outputwakeupsequencecomboitems.Clear();

                            // Translation converter
                            Converters.Parameter.OutputSettings.OutputSettingsParameterWakeupSequenceValueConverter convert = new Converters.Parameter.OutputSettings.OutputSettingsParameterWakeupSequenceValueConverter();
                            foreach (ComboItem item in ((SchemaItemCombo)schemaitem).ComboItems)
                            {
                                // Crate new parameter status object
                                var s = OutputSettingsParameterHelpers.OutputWakeupSequence(item.ID, _schema);

                                // Check if new one and we can add
                                if (_outputwakeupsequencecomboitems.ContainsKey(s) == false)
                                {
                                    _outputwakeupsequencecomboitems.Add(s, (string)convert.Convert(s, null, null, null));
                                }
                            }

                            OutputWakeupSequence = OutputSettingsParameterHelpers.OutputWakeupSequence(schemaitem.Value, schema);
                        }
                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-prefix-holdback");
                    if (schemaitem != null)
                    {
                        // Falls back to 300 when the text cannot be parsed, then the setter clamps
                        // to the holdback bounds.
                        OutputPrefixHoldback = ValueHelper.StringToInt(schemaitem.Value, 300);
                    }

                    if (_modbusactive)
                    {
                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-modbus-device-address");
                        if (schemaitem != null)
                        {
                            // Read only when Modbus is enabled, with fallback 35, and clamped to
                            // the address bounds.
                            ModbusDeviceAddress = ValueHelper.StringToInt(schemaitem.Value, 35);
                        }
                    }

                    if (_sdi12active)
                    {
                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "SYSTEM_SDI12_SLAVE_SENSORADDRESS");
                        if (schemaitem != null)
                        {
                            // Passed through the setter, so it is cut to the configured length and
                            // stored only if it matches the address pattern.
                            SDI12Address = schemaitem.Value;
                        }
                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-baud-rate");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaItemCombo)
                        {
                            // Baud choices are keyed by the number parsed from each label, so no
                            // converter is needed. Labels that yield 0 or less are skipped, and
                            // duplicates are ignored. Labels "9600" and "115200" give keys 9600
                            // and 115200.
                            _baudratecomboitems.Clear();

                            // No converter - we use integer values as strings
                            foreach (ComboItem item in ((SchemaItemCombo)schemaitem).ComboItems)
                            {
                                // Create new parameter status object
                                var s = ValueHelper.StringToInt(item.Label,0);

                                // Check value
                                if (s > 0)
                                {
                                    // Check if new one and we can add
                                    if (_baudratecomboitems.ContainsKey(s) == false)
                                    {
                                        _baudratecomboitems.Add(s, item.Label);
                                    }
                                }
                            }

                            // The current rate is the label of the combo item whose ID equals the
                            // item's Value, parsed as a number with 115200 as fallback.
                            BaudRate = ValueHelper.StringToInt(((SchemaItemCombo)schemaitem).ComboItems.ItemOfID(((SchemaItemCombo)schemaitem).Value).Label, 115200);
                        }
                    }

                    if (_paritystopbitsactive)
                    {
                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-parity-stop-bits");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaItemCombo)
                            {
                                _paritystopbitscomboitems.Clear();

                                // Translation converter
                                Converters.Parameter.OutputSettings.OutputSettingsParameterParityStopBitsValueConverter convert = new Converters.Parameter.OutputSettings.OutputSettingsParameterParityStopBitsValueConverter();
                                foreach (ComboItem item in ((SchemaItemCombo)schemaitem).ComboItems)
                                {
                                    // Crate new parameter status object
                                    var s = OutputSettingsParameterHelpers.ParityStopBits(item.ID, _schema);

                                    // Check if new one and we can add
                                    if (_paritystopbitscomboitems.ContainsKey(s) == false)
                                    {
                                        _paritystopbitscomboitems.Add(s, (string)convert.Convert(s, null, null, null));
                                    }
                                }

                                // Parity and stop bits are set only after their list is rebuilt,
                                // and only when the entry was enabled and is a combo item.
                                ParityStopBits = OutputSettingsParameterHelpers.ParityStopBits(schemaitem.Value, schema);
                            }
                        }
                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-minimum-response-time");
                    if (schemaitem != null)
                    {
                        // Fallback 10, then clamped to the response-time bounds.
                        MinimumResponseTime = ValueHelper.StringToInt(schemaitem.Value, 10);
                    }

                    if (_transmitterwarmuptimeactive)
                    {
                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-transmitter-warm-up-time");
                        if (schemaitem != null)
                        {
                            // Read only when the warm-up item was enabled, with fallback 10.
                            TransmitterWarmupTime = ValueHelper.StringToInt(schemaitem.Value, 10);
                        }

                    }

                    schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-flow-control");
                    if (schemaitem != null)
                    {
                        if (schemaitem is SchemaItemCombo)
                        {
                            _flowcontrolcomboitems.Clear();

                            // Translation converter
                            Converters.Parameter.OutputSettings.OutputSettingsParameterFlowControlValueConverter convert = new Converters.Parameter.OutputSettings.OutputSettingsParameterFlowControlValueConverter();
                            foreach (ComboItem item in ((SchemaItemCombo)schemaitem).ComboItems)
                            {
                                // Crate new parameter status object
                                var s = OutputSettingsParameterHelpers.FlowControl(item.ID,_schema);

                                // Check if new one and we can add
                                if (_flowcontrolcomboitems.ContainsKey(s) == false)
                                {
                                    _flowcontrolcomboitems.Add(s, (string)convert.Convert(s, null, null, null));
                                }
                            }

                            // Flow control is set from the item's Value after its choice list is
                            // rebuilt.
                            FlowControl = OutputSettingsParameterHelpers.FlowControl(schemaitem.Value, schema);
                        }
                    }

                    if (_sendingwindowactive)
                    {
                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-sending-window");
                        if (schemaitem != null)
                        {
                            // Fallback 300, then clamped to the sending-window bounds.
                            SendingWindow = ValueHelper.StringToInt(schemaitem.Value, 300);
                        }
                    }

                    if (_receivingwindowactive)
                    {
                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-receiving-window");
                        if (schemaitem != null)
                        {
                            // Fallback 300, then clamped to the receiving-window bounds.
                            ReceivingWindow = ValueHelper.StringToInt(schemaitem.Value, 300);
                        }
                    }

                    //Output
                    // Analog
                    if (AnalogOutputsActive)
                    {
                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-analog-output-identifier");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItem)
                            {
                                // Each identifier row's text becomes the matching output's Label.
                                // Outputs are addressed by position, so the column must not hold
                                // more rows than the collection built by CreateParameter.
                                for(int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i ++)
                                {
                                    _analogoutputitems[i].Label = ((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value;
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-analog-output-status");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItem)
                            {
                                for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                {
                                    // Each row's Value is mapped to a status enum by the same
                                    // helper that built the status list.
                                    _analogoutputitems[i].Status = OutputSettingsParameterHelpers.AnalogOutputStatus(((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value,schema);
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-analog-output-measurement-channel-number");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItem)
                            {
                                for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                {
                                    // Channel numbers are read per row, with fallback 1.
                                    _analogoutputitems[i].MeasurementChannelNumber = ValueHelper.StrToByte(((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value, (byte)1);
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-analog-output-4ma-value");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItem)
                            {
                                for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                {
                                    // The per-row value falls back to 0.0 when it cannot be
                                    // parsed, unlike the bounds, which fall back to the wide
                                    // defaults.
                                    _analogoutputitems[i].Value = ValueHelper.DecimalStringToFloat(((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value, 0.0);
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-analog-output-4-20ma-span");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItem)
                            {
                                for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                {
                                    // Span is read per row with fallback 0.0.
                                    _analogoutputitems[i].Span = ValueHelper.DecimalStringToFloat(((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value, 0.0);
                                }
                            }
                        }
                    }

                    // Digital
                    if (DigitalOutputsActive)
                    {
                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-identifier");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItem)
                            {
                                for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                {
                                    // Digital labels come from the identifier rows by position, as
                                    // for analog outputs.
                                    _digitaloutputitems[i].Label = ((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value;
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-status");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItem)
                            {
                                for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                {
                                    // Each digital row's Value is mapped to a function enum by
                                    // OutputSettingsParameterHelpers.
                                    _digitaloutputitems[i].Status = OutputSettingsParameterHelpers.DigitalOutputStatus(((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value, schema);
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-measurement-channel-number");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItem)
                            {
                                for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                {
                                    // Digital channel numbers are read per row, with fallback 1.
                                    _digitaloutputitems[i].MeasurementChannelNumber = ValueHelper.StrToByte(((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value, (byte)1);
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-limit-type");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItem)
                            {
                                for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                {
                                    // The limit type per row is mapped from the row's Value.
                                    _digitaloutputitems[i].LimitType = OutputSettingsParameterHelpers.DigitalOutputLimitType(((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value, schema);
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-limit-value");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItem)
                            {
                                for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                {
                                    // The limit value per row falls back to 0.0.
                                    _digitaloutputitems[i].LimitValue = ValueHelper.DecimalStringToFloat(((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value, 0.0);
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-hysteresis");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItem)
                            {
                                for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                {
                                    // Hysteresis per row falls back to 0.0.
                                    _digitaloutputitems[i].LimitHysteresis = ValueHelper.DecimalStringToFloat(((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value, 0.0);
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-quanity-per-impuls");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItem)
                            {
                                for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                {
                                    // The impulse quantity per row is mapped from the row's Value.
                                    _digitaloutputitems[i].ImpulseQuantity = OutputSettingsParameterHelpers.DigitalOutputImpulseQuantity(((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value, schema);
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-min-impulse-width");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItem)
                            {
                                for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                {
                                    // The impulse width per row is mapped from the row's Value.
                                    _digitaloutputitems[i].ImpulseWidth = OutputSettingsParameterHelpers.DigitalOutputImpulseWidth(((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value, schema);
                                }
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-output");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaColumnItem)
                            {
                                for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                {
                                    // The output choice per row is mapped from the row's Value.
                                    _digitaloutputitems[i].Output = OutputSettingsParameterHelpers.DigitalOutputOutput(((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value, schema);
                                }
                            }
                        }
                    }

                    // Setting values above marks the object modified. This reset makes a freshly
                    // loaded state count as unmodified as far as the own flag goes, and it runs
                    // only when the main menu is a menu item.
                    Modified = false;
                }
            }

            if (Helper.Schema.SchemaHelper.OverlayMode(_schema) == 1)
            {
                _devicenumbervisibilitymode = VisibilityModes.Visible;
            }
            else
            {
                _devicenumbervisibilitymode = VisibilityModes.Visible;
            }
        }

        /// <summary>
        /// Updates schema from paramter
        /// </summary>
        public void UpdateSchema(SchemaObject schema)
        {
            // Check for modification
            if (Modified && schema != null)
            {
                // Writes only when something changed and a schema is passed. The menu written into
                // belongs to _schema, stored by CreateParameter or UpdateParameter; the schema
                // argument is handed to the mapping helpers.
                SchemaItem rootmenu = _schema.MainMenu;
                if (rootmenu != null)
                {
                    if (rootmenu is SchemaItemMenu)
                    {
                        //Main parameter
                        // Communication
                        SchemaItem schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-device-number");
                        if (schemaitem != null)
                        {
                            // ByteToString receives the text "0" as its second argument.
                            schemaitem.Value = ValueHelper.ByteToString(DeviceNumber, 0.ToString());
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-system-key");
                        if (schemaitem != null)
                        {
                            schemaitem.Value = ValueHelper.ByteToString(ComplexeKey, 0.ToString());
                        }

                        // As in UpdateParameter, items whose active flag is false are left
                        // untouched in the schema.
                        if (_outputprotocoltypeactive)
                        {
                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-output-protocol");
                            if (schemaitem != null)
                            {
                                // The enum is mapped back to its schema ID by the helper and
                                // written as text. The second argument is the ID text of the
                                // default protocol choice.
                                schemaitem.Value = ValueHelper.ByteToString(OutputSettingsParameterHelpers.OutputProtocolType(OutputProtocolType,schema), OutputSettingsParameterHelpers.OutputProtocolType(Constants.OutputSettingsParameterProtocolType.Melvato, schema).ToString());
                            }
                        }

                        if (_outputmeasurementoutputactive)
                        {
                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-measurement-output");
                            if (schemaitem != null)
                            {
                                // The measurement output is written as its mapped ID, with the
                                // default choice's ID text as the second argument.
                                schemaitem.Value = ValueHelper.ByteToString(OutputSettingsParameterHelpers.OutputMeasurementOutput(OutputMeasurementOutput, schema), OutputSettingsParameterHelpers.OutputMeasurementOutput(Constants.OutputSettingsParameterMeasurementOutput.JustPerCommand, schema).ToString());
                            }
                        }

                        if (_outputinformationactive)
                        {
                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-information");
                            if (schemaitem != null)
                            {
                                // The information choice is written as its mapped ID, with the
                                // MainValues ID text as the second argument.
                                schemaitem.Value = ValueHelper.ByteToString(OutputSettingsParameterHelpers.OutputInformation(OutputInformation, schema), OutputSettingsParameterHelpers.OutputInformation(Constants.OutputSettingsParameterInformation.MainValues,schema).ToString());
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-wake-up-sequence");
                        if (schemaitem != null)
                        {
                            // The wake-up sequence is always written when its item exists, since
                            // it has no active flag.
                            schemaitem.Value = ValueHelper.ByteToString(OutputSettingsParameterHelpers.OutputWakeupSequence(OutputWakeupSequence,schema), OutputSettingsParameterHelpers.OutputWakeupSequence(Constants.OutputSettingsParameterWakeupSequence.Prefix,schema).ToString());
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-prefix-holdback");
                        if (schemaitem != null)
                        {
                            // The holdback is written as integer text, with "300" as the second
                            // argument.
                            schemaitem.Value = ValueHelper.IntToString(OutputPrefixHoldback, 300.ToString());
                        }

                        if (_modbusactive)
                        {
                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-protocol-modbus-device-address");
                            if (schemaitem != null)
                            {
                                // The Modbus address is written only when Modbus is enabled, with
                                // "35" as the second argument.
                                schemaitem.Value = ValueHelper.IntToString(ModbusDeviceAddress, 35.ToString());
                            }
                        }

                        if (_sdi12active)
                        {
                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "SYSTEM_SDI12_SLAVE_SENSORADDRESS");
                            if (schemaitem != null)
                            {
                                // The address is written exactly as stored, already cut and
                                // checked by its setter.
                                schemaitem.Value = SDI12Address;
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-baud-rate");
                        if (schemaitem != null)
                        {
                            if (schemaitem is SchemaItemCombo)
                            {
                                // No converter - we use integer values as strings
                                foreach (ComboItem item in ((SchemaItemCombo)schemaitem).ComboItems)
                                {
                                    // Finds the combo item whose label parses to the current rate
                                    // and writes that item's ID as the Value. If no label matches,
                                    // for example a rate of 14400 absent from the list, the item's
                                    // Value is left unchanged.
                                    if (ValueHelper.StringToInt(item.Label, 0) == BaudRate)
                                    {
                                        schemaitem.Value = ValueHelper.IntToString((int)item.ID,"");
                                        break;
                                    }
                                }
                            }
                        }

                        if (_paritystopbitsactive)
                        {
                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-parity-stop-bits");
                            if (schemaitem != null)
                            {
                                // Parity and stop bits are written as a mapped ID only when the
                                // entry was enabled.
                                schemaitem.Value = ValueHelper.ByteToString(OutputSettingsParameterHelpers.ParityStopBits(ParityStopBits, schema), OutputSettingsParameterHelpers.ParityStopBits(Constants.OutputSettingsParameterParityStopBits.NoParityOneStopBit,schema).ToString());
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-minimum-response-time");
                        if (schemaitem != null)
                        {
                            // The response time is written with "10" as the second argument.
                            schemaitem.Value = ValueHelper.IntToString(MinimumResponseTime, 10.ToString());
                        }

                        if (_transmitterwarmuptimeactive)
                        {
                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-transmitter-warm-up-time");
                            if (schemaitem != null)
                            {
                                // The warm-up time is written only when enabled, with "10" as the
                                // second argument.
                                schemaitem.Value = ValueHelper.IntToString(TransmitterWarmupTime, 10.ToString());
                            }
                        }

                        schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-flow-control");
                        if (schemaitem != null)
                        {
                            // Flow control is written as its mapped ID, with the ID text of Off as
                            // the second argument.
                            schemaitem.Value = ValueHelper.ByteToString(OutputSettingsParameterHelpers.FlowControl(FlowControl, schema), OutputSettingsParameterHelpers.FlowControl(Constants.OutputSettingsParameterFlowControl.Off,schema).ToString());
                        }

                        if (_sendingwindowactive)
                        {
                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-sending-window");
                            if (schemaitem != null)
                            {
                                // The sending window is written when enabled, with "300" as the
                                // second argument.
                                schemaitem.Value = ValueHelper.IntToString(SendingWindow, 300.ToString());
                            }
                        }

                        if (_receivingwindowactive)
                        {
                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "generic-rs-485-port-receiving-window");
                            if (schemaitem != null)
                            {
                                // The receiving window is written when enabled, with "300" as the
                                // second argument.
                                schemaitem.Value = ValueHelper.IntToString(ReceivingWindow, 300.ToString());
                            }
                        }

                        //Output
                        // Analog
                        if (AnalogOutputsActive)
                        {
                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-analog-output-identifier");
                            if (schemaitem != null)
                            {
                                if (schemaitem is SchemaColumnItem)
                                {
                                    // Labels are written back row by row. Like UpdateParameter,
                                    // this pairs rows and outputs by position, so the collection
                                    // must hold at least as many outputs as the column has rows.
                                    for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                    {
                                        ((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value = _analogoutputitems[i].Label;
                                    }
                                }
                            }

                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-analog-output-status");
                            if (schemaitem != null)
                            {
                                if (schemaitem is SchemaColumnItem)
                                {
                                    // Each output's status is mapped back to a schema ID. The ID
                                    // text of the Off status is the second argument.
                                    for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                    {
                                        ((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value = ValueHelper.ByteToString(OutputSettingsParameterHelpers.AnalogOutputStatus(_analogoutputitems[i].Status,schema), OutputSettingsParameterHelpers.AnalogOutputStatus(RadarOutput.Constants.RadarOutputParameterAnalogOutputStatus.Off,schema).ToString());
                                    }
                                }
                            }

                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-analog-output-measurement-channel-number");
                            if (schemaitem != null)
                            {
                                if (schemaitem is SchemaColumnItem)
                                {
                                    // Channel numbers are written per row, with "1" as the second
                                    // argument.
                                    for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                    {
                                        ((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value = ValueHelper.ByteToString(_analogoutputitems[i].MeasurementChannelNumber,1.ToString());
                                    }
                                }
                            }

                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-analog-output-4ma-value");
                            if (schemaitem != null)
                            {
                                if (schemaitem is SchemaColumnItem)
                                {
                                    // Values are written per row as float text through
                                    // FloatToString.
                                    for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                    {
                                        ((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value = ValueHelper.FloatToString(_analogoutputitems[i].Value, 10, true);
                                    }
                                }
                            }

                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-analog-output-4-20ma-span");
                            if (schemaitem != null)
                            {
                                if (schemaitem is SchemaColumnItem)
                                {
                                    // Spans are written per row the same way as the values.
                                    for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                    {
                                        ((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value = ValueHelper.FloatToString(_analogoutputitems[i].Span, 10, true);
                                    }
                                }
                            }
                        }

                        // Digital
                        if (DigitalOutputsActive)
                        {
                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-identifier");
                            if (schemaitem != null)
                            {
                                if (schemaitem is SchemaColumnItem)
                                {
                                    // Digital labels are written back by position.
                                    for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                    {
                                        ((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value = _digitaloutputitems[i].Label;
                                    }
                                }
                            }

                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-status");
                            if (schemaitem != null)
                            {
                                if (schemaitem is SchemaColumnItem)
                                {
                                    // Digital functions are written as mapped IDs, with the Off
                                    // function's ID text as the second argument.
                                    for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                    {
                                        ((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value = ValueHelper.ByteToString(OutputSettingsParameterHelpers.DigitalOutputStatus(_digitaloutputitems[i].Status, schema), OutputSettingsParameterHelpers.DigitalOutputStatus(RadarOutput.Constants.RadarOutputParameterDigitalOutputFunction.Off, schema).ToString());
                                    }
                                }
                            }

                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-measurement-channel-number");
                            if (schemaitem != null)
                            {
                                if (schemaitem is SchemaColumnItem)
                                {
                                    // Digital channel numbers are written per row, with "1" as the
                                    // second argument.
                                    for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                    {
                                        ((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value = ValueHelper.ByteToString(_digitaloutputitems[i].MeasurementChannelNumber,1.ToString());
                                    }
                                }
                            }

                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-limit-type");
                            if (schemaitem != null)
                            {
                                if (schemaitem is SchemaColumnItem)
                                {
                                    // Limit types are written as mapped IDs, with the Overrun ID
                                    // text as the second argument.
                                    for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                    {
                                        ((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value = ValueHelper.ByteToString(OutputSettingsParameterHelpers.DigitalOutputLimitType(_digitaloutputitems[i].LimitType, schema), OutputSettingsParameterHelpers.DigitalOutputLimitType(RadarOutput.Constants.RadarOutputParameterDigitalOutputLimitType.Overrun, schema).ToString());
                                    }
                                }
                            }

                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-limit-value");
                            if (schemaitem != null)
                            {
                                if (schemaitem is SchemaColumnItem)
                                {
                                    // Limit values are written per row as float text.
                                    for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                    {
                                        ((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value = ValueHelper.FloatToString(_digitaloutputitems[i].LimitValue, 10, true);
                                    }
                                }
                            }

                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-hysteresis");
                            if (schemaitem != null)
                            {
                                if (schemaitem is SchemaColumnItem)
                                {
                                    // Hysteresis values are written per row as float text.
                                    for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                    {
                                        ((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value = ValueHelper.FloatToString(_digitaloutputitems[i].LimitHysteresis, 10, true);
                                    }
                                }
                            }

                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-quanity-per-impuls");
                            if (schemaitem != null)
                            {
                                if (schemaitem is SchemaColumnItem)
                                {
                                    // Impulse quantities are written as mapped IDs, with the
                                    // Impulse1 ID text as the second argument.
                                    for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                    {
                                        ((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value = ValueHelper.ByteToString(OutputSettingsParameterHelpers.DigitalOutputImpulseQuantity(_digitaloutputitems[i].ImpulseQuantity, schema), OutputSettingsParameterHelpers.DigitalOutputImpulseQuantity(RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseVolume.Impulse1,schema).ToString());
                                    }
                                }
                            }

                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-min-impulse-width");
                            if (schemaitem != null)
                            {
                                if (schemaitem is SchemaColumnItem)
                                {
                                    // Impulse widths are written as mapped IDs, with the
                                    // Width500ms ID text as the second argument.
                                    for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                    {
                                        ((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value = ValueHelper.ByteToString(OutputSettingsParameterHelpers.DigitalOutputImpulseWidth(_digitaloutputitems[i].ImpulseWidth,schema), OutputSettingsParameterHelpers.DigitalOutputImpulseWidth(RadarOutput.Constants.RadarOutputParameterDigitalOutputImpulseWidth.Width500ms,schema).ToString());
                                    }
                                }
                            }

                            schemaitem = Helper.Schema.SchemaHelper.ItemOfIndex(rootmenu, "mrl-digital-output-output");
                            if (schemaitem != null)
                            {
                                if (schemaitem is SchemaColumnItem)
                                {
                                    // Output choices are written as mapped IDs, with the
                                    // MeasurementValue ID text as the second argument.
                                    for (int i = 0; i < ((SchemaColumnItem)schemaitem).ItemsCount; i++)
                                    {
                                        ((SchemaColumnItem)schemaitem).BaseSchemaItems[i].Value = ValueHelper.ByteToString(OutputSettingsParameterHelpers.DigitalOutputOutput(_digitaloutputitems[i].Output, schema), OutputSettingsParameterHelpers.DigitalOutputOutput(Constants.OutputSettingsParameterDigitalOutputOutput.MeasurementValue,schema).ToString());
                                    }
                                }
                            }
                        }

                        // Clears the own flag after writing. A second call then writes nothing
                        // until a setter marks a change again, unless an output item still reports
                        // Modified, which keeps the getter true.
                        Modified = false;
                    }
                }
            }
        }

        #region Filter

        /// <summary>
        /// Filter visibility
        /// </summary>
        /// <param name="item">Item to check</param>
        /// <returns></returns>
        private bool FilterVisibility(OutputSettingsBaseOutputObject item)
        {
            // Null items and items whose VisibilityMode is Invisible are excluded. Every other
            // mode passes.
            if (item == null)
            {
                return false;
            }

            if (item.VisibilityMode == VisibilityModes.Invisible)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the filtered analog output items.
        /// </summary>
        /// <returns></returns>
        private System.Collections.ObjectModel.ObservableCollection<OutputSettingsAnalogOutputObject> GetFilteredAnalogOutputItems(System.Collections.ObjectModel.ObservableCollection<OutputSettingsAnalogOutputObject> items)
        {
            // A new collection is built on each read of FilteredAnalogOutputItems, holding the
            // same output objects. Adding or removing items in the result does not affect
            // AnalogOutputItems, and the result does not follow later changes to the source.
            var result = new System.Collections.ObjectModel.ObservableCollection<OutputSettingsAnalogOutputObject>();

            foreach (OutputSettingsAnalogOutputObject item in items.Where(p => FilterVisibility(p)).ToList())
            {
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Gets the filtered digital output items.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns></returns>
        private System.Collections.ObjectModel.ObservableCollection<OutputSettingsDigitalOutputObject> GetFilteredDigitalOutputItems(System.Collections.ObjectModel.ObservableCollection<OutputSettingsDigitalOutputObject> items)
        {
            // Builds a fresh filtered collection of the digital outputs on each read, with the
            // same visibility rule and the same detachment from the source collection.
            var result = new System.Collections.ObjectModel.ObservableCollection<OutputSettingsDigitalOutputObject>();

            foreach (OutputSettingsDigitalOutputObject item in items.Where(p => FilterVisibility(p)).ToList())
            {
                result.Add(item);
            }

            return result;
        }

        #endregion Filter

        #endregion Update

        #endregion Logic
    }
}

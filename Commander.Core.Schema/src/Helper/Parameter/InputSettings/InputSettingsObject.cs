/*
 * Holds input-interface settings read from a schema's main menu as a bindable MvvmCross object:
 * clamped integers, enum selections with their combo lists, and external protocol sub-objects
 * keyed by a byte index. CreateParameter resets values and reads limits, flags and the external
 * protocol combo lists. UpdateParameter must follow it, since it reads values only within those
 * limits and flags, and it adds missing sub-objects. CopyParameterToEditor and
 * CopyParameterFromEditor move data between a stored copy and an editor copy, and UpdateSchema
 * writes values back only while Modified, which also reports any modified sub-object.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Schema.Converters.Parameter.CommonSettings;
using Commander.Core.Schema.Converters.Parameter.InputSettings;
using Commander.Core.Schema.Converters.Parameter.OutputSettings;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.InputSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.OutputSettings;
using Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace Commander.Core.Schema.Helper.Parameter.InputSettings
{
    /// <summary>
    /// Most setters below share one pattern. An assignment equal to the stored value is ignored.
    /// Otherwise the value is stored, Modified is set and PropertyChanged is raised, so a binding
    /// that writes back the same value neither marks the object modified nor sends the mediator
    /// message. Integer setters first pull the value into a per-property minimum and maximum, which
    /// CreateParameter or CopyInformation can replace.
    /// </summary>
    public class InputSettingsObject : MvxNotifyPropertyChanged
    {
        #region Felder

        /// <summary>
        /// Sensor supply choice. It holds the enum's default value until Clear or UpdateParameter
        /// assigns it.
        /// </summary>
        private InputSettingsParameterSensorSupply _sensorsupply;
        public InputSettingsParameterSensorSupply SensorSupply
        {
            get { return _sensorsupply; }
            set
            {
                // Assigning the current value does nothing, so a combo that rebinds the same
                // choice does not set Modified.
                if (_sensorsupply != value)
                {
                    _sensorsupply = value;
                    Modified = true;
                    RaisePropertyChanged(() => SensorSupply);
                    // SelectedSensorSupply is derived from this field, so it is raised as well;
                    // without it a combo bound to the pair would keep showing the old entry.
                    RaisePropertyChanged(() => SelectedSensorSupply);
                }
            }
        }

        /// <summary>
        /// Starts at 9600 before any schema is read. Unlike the integer settings below, it has no
        /// clamping, so any int is accepted here. In UpdateSchema, a value with no matching combo
        /// label leaves the schema item unchanged.
        /// </summary>
        private int _baudrate = 9600;
        public int BaudRate
        {
            get { return _baudrate; }
            set
            {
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
        /// Parity and stop bits use the enum type of the output settings, so the output-settings
        /// helpers and converter translate it.
        /// </summary>
        private OutputSettingsParameterParityStopBits _paritystopbits;
        public OutputSettingsParameterParityStopBits ParityStopBits
        {
            get { return _paritystopbits; }
            set
            {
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
        /// Bounds for MinimumResponseTime are 0 to 2000 until CreateParameter reads them from the
        /// schema item or CopyInformation copies them from another instance.
        /// </summary>
        private int _minimumresponsetime;
        private int _minimumresponsetimeminimum;
        private int _minimumresponsetimemaximum = 2000;
        public int MinimumResponseTime
        {
            get { return _minimumresponsetime; }
            set
            {
                // The value is pulled into range before the change check. With bounds 0..2000, an
                // assignment of 2500 stores 2000 and an assignment of -5 stores 0. Only one bound
                // is applied per assignment, and the minimum is tested first.
                if (value < _minimumresponsetimeminimum)
                {
                    value = _minimumresponsetimeminimum;
                }
                else if (value > _minimumresponsetimemaximum)
                {
                    value = _minimumresponsetimemaximum;
                }
                // The comparison uses the clamped value, so assigning 2500 while 2000 is already
                // stored changes nothing and leaves Modified as it was.
                if (_minimumresponsetime != value)
                {
                    _minimumresponsetime = value;
                    Modified = true;
                    RaisePropertyChanged(() => MinimumResponseTime);
                }
            }
        }

        /// <summary>
        /// Warm-up time starts at 10 within bounds 0..2000 and uses the same clamp-then-compare
        /// setter.
        /// </summary>
        private int _transmitterwarmuptime = 10;
        private int _transmitterwarmuptimeminimum;
        private int _transmitterwarmuptimemaximum = 2000;
        public int TransmitterWarmupTime
        {
            get { return _transmitterwarmuptime; }
            set
            {
                if (value < _transmitterwarmuptimeminimum)
                {
                    value = _transmitterwarmuptimeminimum;
                }
                else if (value > _transmitterwarmuptimemaximum)
                {
                    value = _transmitterwarmuptimemaximum;
                }
                if (_transmitterwarmuptime != value)
                {
                    _transmitterwarmuptime = value;
                    Modified = true;
                    RaisePropertyChanged(() => TransmitterWarmupTime);
                }
            }
        }

        private OutputSettingsParameterFlowControl _flowcontrol;
        public OutputSettingsParameterFlowControl FlowControl
        {
            get { return _flowcontrol; }
            set
            {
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
        /// Sending window starts at 300 with bounds 50..5000. Because the minimum is 50, assigning
        /// 0 stores 50, which still counts as a change when 300 was stored.
        /// </summary>
        private int _sendingwindow = 300;
        private int _sendingwindowminimum = 50;
        private int _sendingwindowmaximum = 5000;
        public int SendingWindow
        {
            get { return _sendingwindow; }
            set
            {
                if (value < _sendingwindowminimum)
                {
                    value = _sendingwindowminimum;
                }
                else if (value > _sendingwindowmaximum)
                {
                    value = _sendingwindowmaximum;
                }
                if (_sendingwindow != value)
                {
                    _sendingwindow = value;
                    Modified = true;
                    RaisePropertyChanged(() => SendingWindow);
                }
            }
        }

        /// <summary>
        /// Mirrors the sending window: it starts at 300 with bounds 50..5000, so 6000 is stored as
        /// 5000.
        /// </summary>
        private int _receivingwindow = 300;
        private int _receivingwindowminimum = 50;
        private int _receivingwindowmaximum = 5000;
        public int ReceivingWindow
        {
            get { return _receivingwindow; }
            set
            {
                if (value < _receivingwindowminimum)
                {
                    value = _receivingwindowminimum;
                }
                else if (value > _receivingwindowmaximum)
                {
                    value = _receivingwindowmaximum;
                }
                if (_receivingwindow != value)
                {
                    _receivingwindow = value;
                    Modified = true;
                    RaisePropertyChanged(() => ReceivingWindow);
                }
            }
        }

        /// <summary>
        /// On/off choice, sharing CommonSettingsParameterOnOff with two other settings. Its combo
        /// list is filled separately in UpdateParameter from its own schema item.
        /// </summary>
        private CommonSettingsParameterOnOff _triggerpolling;
        public CommonSettingsParameterOnOff TriggerPolling
        {
            get { return _triggerpolling; }
            set
            {
                if (_triggerpolling != value)
                {
                    _triggerpolling = value;
                    Modified = true;
                    RaisePropertyChanged(() => TriggerPolling);
                    RaisePropertyChanged(() => SelectedTriggerPolling);
                }
            }
        }

        /// <summary>
        /// Set to true only by CreateParameter, when the trigger-timeout schema item is an integer
        /// item. Clear resets it and CopyInformation copies it, both writing the field directly, so
        /// no PropertyChanged is raised for it. UpdateParameter and UpdateSchema read and write
        /// TriggerTimeout only while it is true.
        /// </summary>
        private bool _triggertimeoutactive;
        public bool TriggerTimeoutActive
        {
            get { return _triggertimeoutactive; }
        }

        /// <summary>
        /// Trigger timeout starts at 70 with bounds 3..250, so assigning 1 stores 3 and assigning
        /// 300 stores 250.
        /// </summary>
        private int _triggertimeout = 70;
        private int _triggertimeoutminimum = 3;
        private int _triggertimeoutmaximum = 250;
        public int TriggerTimeout
        {
            get { return _triggertimeout; }
            set
            {
                if (value < _triggertimeoutminimum)
                {
                    value = _triggertimeoutminimum;
                }
                else if (value > _triggertimeoutmaximum)
                {
                    value = _triggertimeoutmaximum;
                }
                if (_triggertimeout != value)
                {
                    _triggertimeout = value;
                    Modified = true;
                    RaisePropertyChanged(() => TriggerTimeout);
                }
            }
        }

        /// <summary>
        /// Second on/off choice. Like TriggerPolling, it raises its Selected pair alongside itself.
        /// </summary>
        private CommonSettingsParameterOnOff _triggersleepwhiletimeout;
        public CommonSettingsParameterOnOff TriggerSleepWhileTimeout
        {
            get { return _triggersleepwhiletimeout; }
            set
            {
                if (_triggersleepwhiletimeout != value)
                {
                    _triggersleepwhiletimeout = value;
                    Modified = true;
                    RaisePropertyChanged(() => TriggerSleepWhileTimeout);
                    RaisePropertyChanged(() => SelectedTriggerSleepWhileTimeout);
                }
            }
        }

        /// <summary>
        /// Polling delay starts at 2 within bounds 0..20, so an assignment of 25 stores 20.
        /// </summary>
        private int _pollingdelay = 2;
        private int _pollingdelayminimum;
        private int _pollingdelaymaximum = 20;
        public int PollingDelay
        {
            get { return _pollingdelay; }
            set
            {
                if (value < _pollingdelayminimum)
                {
                    value = _pollingdelayminimum;
                }
                else if (value > _pollingdelaymaximum)
                {
                    value = _pollingdelaymaximum;
                }
                if (_pollingdelay != value)
                {
                    _pollingdelay = value;
                    Modified = true;
                    RaisePropertyChanged(() => PollingDelay);
                }
            }
        }

        /// <summary>
        /// Turned on only when CreateParameter finds the parallel-output schema item as a combo.
        /// While it is false, UpdateParameter and UpdateSchema skip ParallelMeasurementOutput, so
        /// that value stays as Clear left it.
        /// </summary>
        private bool _parallelmeasurementoutputactive;
        public bool ParallelMeasurementOutputActive
        {
            get { return _parallelmeasurementoutputactive; }
        }

        private CommonSettingsParameterOnOff _parallelmeasurementoutput;
        public CommonSettingsParameterOnOff ParallelMeasurementOutput
        {
            get { return _parallelmeasurementoutput; }
            set
            {
                if (_parallelmeasurementoutput != value)
                {
                    _parallelmeasurementoutput = value;
                    Modified = true;
                    RaisePropertyChanged(() => ParallelMeasurementOutput);
                    RaisePropertyChanged(() => SelectedParallelMeasurementOutput);
                }
            }
        }

        /// <summary>
        /// Measurement-output selection. The output-settings converter gives its text, and
        /// InputSettingsParameterHelpers.OutputMeasurementOutput maps it to and from schema IDs.
        /// </summary>
        private OutputSettingsParameterMeasurementOutput _outputmeasurementoutput;
        public OutputSettingsParameterMeasurementOutput OutputMeasurementOutput
        {
            get { return _outputmeasurementoutput; }
            set
            {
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
        /// Starts at AuxValues, the same value that Clear restores and that UpdateSchema translates
        /// as its default text.
        /// </summary>
        private OutputSettingsParameterInformation _outputinformation = OutputSettingsParameterInformation.AuxValues;
        public OutputSettingsParameterInformation OutputInformation
        {
            get { return _outputinformation; }
            set
            {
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
        /// Output delay starts at 0 with bounds 0..250.
        /// </summary>
        private int _outputdelay;
        private int _outputdelayminimum;
        private int _outputdelaymaximum = 250;
        public int OutputDelay
        {
            get { return _outputdelay; }
            set
            {
                if (value < _outputdelayminimum)
                {
                    value = _outputdelayminimum;
                }
                else if (value > _outputdelaymaximum)
                {
                    value = _outputdelaymaximum;
                }
                if (_outputdelay != value)
                {
                    _outputdelay = value;
                    Modified = true;
                    RaisePropertyChanged(() => OutputDelay);
                }
            }
        }

        /// <summary>
        /// Starts at Prefix, matching Clear and the default translated in UpdateSchema.
        /// </summary>
        private OutputSettingsParameterWakeupSequence _outputwakeupsequence = OutputSettingsParameterWakeupSequence.Prefix;
        public OutputSettingsParameterWakeupSequence OutputWakeupSequence
        {
            get { return _outputwakeupsequence; }
            set
            {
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
        /// Prefix holdback starts at 300 within bounds 0..5000.
        /// </summary>
        private int _outputprefixholdback = 300;
        private int _outputprefixholdbackminimum;
        private int _outputprefixholdbackmaximum = 5000;
        public int OutputPrefixHoldback
        {
            get { return _outputprefixholdback; }
            set
            {
                if (value < _outputprefixholdbackminimum)
                {
                    value = _outputprefixholdbackminimum;
                }
                else if (value > _outputprefixholdbackmaximum)
                {
                    value = _outputprefixholdbackmaximum;
                }
                if (_outputprefixholdback != value)
                {
                    _outputprefixholdback = value;
                    Modified = true;
                    RaisePropertyChanged(() => OutputPrefixHoldback);
                }
            }
        }

        /// <summary>
        /// Choices for the sensor supply combo, keyed by enum value and mapped to converter text.
        /// The list is empty until UpdateParameter rebuilds it. After CopyComboItems it is the same
        /// dictionary object as the source instance's.
        /// </summary>
        private Dictionary<InputSettingsParameterSensorSupply, string> _sensorsupplycomboitems;
        public Dictionary<InputSettingsParameterSensorSupply, string> SensorSupplyComboItems
        {
            get { return _sensorsupplycomboitems; }
        }
        /// <summary>
        /// Binding wrapper that pairs the current SensorSupply with its display text. The setter
        /// forwards only the key, so all change tracking happens in SensorSupply.
        /// </summary>
        public KeyValuePair<InputSettingsParameterSensorSupply, string> SelectedSensorSupply
        {
            get
            {
                // Searches the list in order. When the stored key is listed, the list's own pair
                // is returned, so the combo receives an entry it contains.
                foreach (KeyValuePair<InputSettingsParameterSensorSupply, string> item in _sensorsupplycomboitems)
                {
                    if (item.Key == _sensorsupply)
                    {
                        return item;
                    }
                }
                // When the value is not in the list, for instance before UpdateParameter has
                // filled it, a pair is built on the spot with converter text, so the getter still
                // returns a usable pair.
                InputSettingsParameterSensorSupplyValueConverter converter = new InputSettingsParameterSensorSupplyValueConverter();
                return new KeyValuePair<InputSettingsParameterSensorSupply, string>(_sensorsupply, (string)converter.Convert(_sensorsupply, null, null, null));
            }
            set
            {
                // Only the key is taken, so a pair whose text differs from the list's text is
                // still accepted.
                SensorSupply = value.Key;
            }
        }

        /// <summary>
        /// Baud-rate choices keyed by the number parsed from each schema label, with the label
        /// itself as text. For example, label 19200 becomes key 19200 with text 19200.
        /// </summary>
        private Dictionary<int, string> _baudratecomboitems;
        public Dictionary<int, string> BaudRateComboItems
        {
            get { return _baudratecomboitems; }
        }
        public KeyValuePair<int, string> SelectedBaudRate
        {
            get
            {
                foreach (KeyValuePair<int, string> item in _baudratecomboitems)
                {
                    if (item.Key == _baudrate)
                    {
                        return item;
                    }
                }
                // When the baud rate has no entry, the fallback is the number's own text. With an
                // empty list, 9600 yields the pair 9600 and "9600".
                return new KeyValuePair<int, string>(_baudrate, Convert.ToString(_baudrate));
            }
            set
            {
                // Any key is taken, including one that is not in BaudRateComboItems.
                BaudRate = value.Key;
            }
        }

        /// <summary>
        /// Parity and stop-bits choices, rebuilt in UpdateParameter from the schema combo through
        /// OutputSettingsParameterHelpers.
        /// </summary>
        private Dictionary<OutputSettingsParameterParityStopBits, string> _paritystopbitscomboitems;
        public Dictionary<OutputSettingsParameterParityStopBits, string> ParityStopBitsComboItems
        {
            get { return _paritystopbitscomboitems; }
        }
        public KeyValuePair<OutputSettingsParameterParityStopBits, string> SelectedParityStopBits
        {
            get
            {
                foreach (KeyValuePair<OutputSettingsParameterParityStopBits, string> item in _paritystopbitscomboitems)
                {
                    if (item.Key == _paritystopbits)
                    {
                        return item;
                    }
                }
                // Unlisted values get text from the output-settings parity converter, just as the
                // sensor supply getter uses its own converter.
                OutputSettingsParameterParityStopBitsValueConverter converter = new OutputSettingsParameterParityStopBitsValueConverter();
                return new KeyValuePair<OutputSettingsParameterParityStopBits, string>(
                    _paritystopbits,
                    (string)converter.Convert(_paritystopbits, null, null, null)
                );
            }
            set
            {
                ParityStopBits = value.Key;
            }
        }

        /// <summary>
        /// Flow-control choices. The enum comes from the output settings, but the ID mapping uses
        /// InputSettingsParameterHelpers.FlowControl.
        /// </summary>
        private Dictionary<OutputSettingsParameterFlowControl, string> _flowcontrolcomboitems;
        public Dictionary<OutputSettingsParameterFlowControl, string> FlowControlComboItems
        {
            get { return _flowcontrolcomboitems; }
        }
        public KeyValuePair<OutputSettingsParameterFlowControl, string> SelectedFlowControl
        {
            get
            {
                foreach (KeyValuePair<OutputSettingsParameterFlowControl, string> item in _flowcontrolcomboitems)
                {
                    if (item.Key == _flowcontrol)
                    {
                        return item;
                    }
                }
                OutputSettingsParameterFlowControlValueConverter converter = new OutputSettingsParameterFlowControlValueConverter();
                return new KeyValuePair<OutputSettingsParameterFlowControl, string>(
                    _flowcontrol,
                    (string)converter.Convert(_flowcontrol, null, null, null)
                );
            }
            set
            {
                FlowControl = value.Key;
            }
        }

        /// <summary>
        /// Trigger-polling choices. This list and the next two share the key type but are filled
        /// from different schema items, so their contents can differ.
        /// </summary>
        private Dictionary<CommonSettingsParameterOnOff, string> _triggerpollingcomboitems;
        public Dictionary<CommonSettingsParameterOnOff, string> TriggerPollingComboItems
        {
            get { return _triggerpollingcomboitems; }
        }
        public KeyValuePair<CommonSettingsParameterOnOff, string> SelectedTriggerPolling
        {
            get
            {
                foreach (KeyValuePair<CommonSettingsParameterOnOff, string> item in _triggerpollingcomboitems)
                {
                    if (item.Key == _triggerpolling)
                    {
                        return item;
                    }
                }
                // All three on/off pairs use the same converter type for values that are not
                // listed.
                CommonSettingsParameterOnOffValueConverter converter = new CommonSettingsParameterOnOffValueConverter();
                return new KeyValuePair<CommonSettingsParameterOnOff, string>(
                    _triggerpolling,
                    (string)converter.Convert(_triggerpolling, null, null, null)
                );
            }
            set
            {
                TriggerPolling = value.Key;
            }
        }

        /// <summary>
        /// Sleep-while-timeout choices, rebuilt from their own schema item in UpdateParameter.
        /// </summary>
        private Dictionary<CommonSettingsParameterOnOff, string> _triggersleepwhiletimeoutcomboitems;
        public Dictionary<CommonSettingsParameterOnOff, string> TriggerSleepWhileTimeoutComboItems
        {
            get { return _triggersleepwhiletimeoutcomboitems; }
        }
        public KeyValuePair<CommonSettingsParameterOnOff, string> SelectedTriggerSleepWhileTimeout
        {
            get
            {
                foreach (KeyValuePair<CommonSettingsParameterOnOff, string> item in _triggersleepwhiletimeoutcomboitems)
                {
                    if (item.Key == _triggersleepwhiletimeout)
                    {
                        return item;
                    }
                }
                CommonSettingsParameterOnOffValueConverter converter = new CommonSettingsParameterOnOffValueConverter();
                return new KeyValuePair<CommonSettingsParameterOnOff, string>(
                    _triggersleepwhiletimeout,
                    (string)converter.Convert(_triggersleepwhiletimeout, null, null, null)
                );
            }
            set
            {
                TriggerSleepWhileTimeout = value.Key;
            }
        }

        /// <summary>
        /// Stays empty unless ParallelMeasurementOutputActive was true when UpdateParameter ran,
        /// because the list is rebuilt only inside that check.
        /// </summary>
        private Dictionary<CommonSettingsParameterOnOff, string> _parallelmeasurementoutputcomboitems;
        public Dictionary<CommonSettingsParameterOnOff, string> ParallelMeasurementOutputComboItems
        {
            get { return _parallelmeasurementoutputcomboitems; }
        }
        public KeyValuePair<CommonSettingsParameterOnOff, string> SelectedParallelMeasurementOutput
        {
            get
            {
                foreach (KeyValuePair<CommonSettingsParameterOnOff, string> item in _parallelmeasurementoutputcomboitems)
                {
                    if (item.Key == _parallelmeasurementoutput)
                    {
                        return item;
                    }
                }
                CommonSettingsParameterOnOffValueConverter converter = new CommonSettingsParameterOnOffValueConverter();
                return new KeyValuePair<CommonSettingsParameterOnOff, string>(
                    _parallelmeasurementoutput,
                    (string)converter.Convert(_parallelmeasurementoutput, null, null, null)
                );
            }
            set
            {
                ParallelMeasurementOutput = value.Key;
            }
        }

        /// <summary>
        /// Measurement-output choices, rebuilt from their schema combo in UpdateParameter.
        /// </summary>
        private Dictionary<OutputSettingsParameterMeasurementOutput, string> _outputmeasurementoutputcomboitems;
        public Dictionary<OutputSettingsParameterMeasurementOutput, string> OutputMeasurementOutputComboItems
        {
            get { return _outputmeasurementoutputcomboitems; }
        }
        public KeyValuePair<OutputSettingsParameterMeasurementOutput, string> SelectedOutputMeasurementOutput
        {
            get
            {
                foreach (KeyValuePair<OutputSettingsParameterMeasurementOutput, string> item in _outputmeasurementoutputcomboitems)
                {
                    if (item.Key == _outputmeasurementoutput)
                    {
                        return item;
                    }
                }
                OutputSettingsParameterMeasurementOutputValueConverter converter = new OutputSettingsParameterMeasurementOutputValueConverter();
                return new KeyValuePair<OutputSettingsParameterMeasurementOutput, string>(
                    _outputmeasurementoutput,
                    (string)converter.Convert(_outputmeasurementoutput, null, null, null)
                );
            }
            set
            {
                OutputMeasurementOutput = value.Key;
            }
        }

        /// <summary>
        /// Information choices. If the stored value, such as the initial AuxValues, is not among
        /// them, the Selected pair falls back to converter text.
        /// </summary>
        private Dictionary<OutputSettingsParameterInformation, string> _outputinformationcomboitems;
        public Dictionary<OutputSettingsParameterInformation, string> OutputInformationComboItems
        {
            get { return _outputinformationcomboitems; }
        }
        public KeyValuePair<OutputSettingsParameterInformation, string> SelectedOutputInformation
        {
            get
            {
                foreach (KeyValuePair<OutputSettingsParameterInformation, string> item in _outputinformationcomboitems)
                {
                    if (item.Key == _outputinformation)
                    {
                        return item;
                    }
                }
                OutputSettingsParameterInformationValueConverter converter = new OutputSettingsParameterInformationValueConverter();
                return new KeyValuePair<OutputSettingsParameterInformation, string>(
                    _outputinformation,
                    (string)converter.Convert(_outputinformation, null, null, null)
                );
            }
            set
            {
                OutputInformation = value.Key;
            }
        }

        /// <summary>
        /// Wake-up sequence choices, rebuilt from their schema combo in UpdateParameter.
        /// </summary>
        private Dictionary<OutputSettingsParameterWakeupSequence, string> _outputwakeupsequencecomboitems;
        public Dictionary<OutputSettingsParameterWakeupSequence, string> OutputWakeupSequenceComboItems
        {
            get { return _outputwakeupsequencecomboitems; }
        }
        public KeyValuePair<OutputSettingsParameterWakeupSequence, string> SelectedOutputWakeupSequence
        {
            get
            {
                foreach (KeyValuePair<OutputSettingsParameterWakeupSequence, string> item in _outputwakeupsequencecomboitems)
                {
                    if (item.Key == _outputwakeupsequence)
                    {
                        return item;
                    }
                }
                OutputSettingsParameterWakeupSequenceValueConverter converter = new OutputSettingsParameterWakeupSequenceValueConverter();
                return new KeyValuePair<OutputSettingsParameterWakeupSequence, string>(
                    _outputwakeupsequence,
                    (string)converter.Convert(_outputwakeupsequence, null, null, null)
                );
            }
            set
            {
                OutputWakeupSequence = value.Key;
            }
        }

        /// <summary>
        /// True once at least one external protocol sub-object exists. Clear empties the
        /// dictionary, so this turns false again on reset. No PropertyChanged is raised for it when
        /// entries are added.
        /// </summary>
        public bool ExternalProtocolActive
        {
            get { return (_externalprotocolitems.Count > 0); }
        }
        /// <summary>
        /// Sub-objects keyed by their byte index. UpdateParameter adds keys 1 to 4 when the
        /// matching schema items exist, and CopyParameterToEditor adds any index the source has.
        /// The reference is readonly, so only its contents change.
        /// </summary>
        private readonly Dictionary<byte, InputSettingsExternalProtocolObject> _externalprotocolitems;
        public Dictionary<byte, InputSettingsExternalProtocolObject> ExternalProtocolList
        {
            get { return _externalprotocolitems; }
        }
        /// <summary>
        /// Each read builds a new collection from the current dictionary values. The result is
        /// therefore a snapshot: items added later do not appear in it, and changes to the returned
        /// collection do not reach the dictionary.
        /// </summary>
        public ObservableCollection<InputSettingsExternalProtocolObject> ExternalProtocolItems
        {
            get { return new ObservableCollection<InputSettingsExternalProtocolObject>(_externalprotocolitems.Values); }
        }

        private InputSettingsExternalProtocolObject _selectedexternalprotocol;
        public InputSettingsExternalProtocolObject SelectedExternalProtocol
        {
            get { return _selectedexternalprotocol; }
            set
            {
                // A value is accepted only if its Index is a key in the dictionary; anything else,
                // including null, clears the selection. The check is by index, not by reference,
                // so an object from another instance with a known index is accepted.
                // PropertyChanged is raised even when nothing changed.
                if (value != null && _externalprotocolitems.ContainsKey(value.Index))
                {
                    _selectedexternalprotocol = value;
                }
                else
                {
                    _selectedexternalprotocol = null;
                }
                RaisePropertyChanged(() => SelectedExternalProtocol);
            }
        }

        /// <summary>
        /// Function choices for the external protocol sub-objects. They are read from the index-1
        /// schema item in CreateParameter and UpdateComboLists.
        /// </summary>
        private Dictionary<InputSettingsParameterExternalProtocolFunction, string> _externalprotocolfunctioncomboitems;
        public Dictionary<InputSettingsParameterExternalProtocolFunction, string> ExternalProtocolFunctionComboItems
        {
            get { return _externalprotocolfunctioncomboitems; }
        }

        /// <summary>
        /// Length limits for external protocol entries, 1..255 until CreateParameter reads them
        /// from the index-1 schema item. They are exposed read-only for the sub-object editors.
        /// </summary>
        private int _externalprotocollengthminimum = 1;
        public int ExternalProtocolLengthMinimum
        {
            get { return _externalprotocollengthminimum; }
        }
        private int _externalprotocollengthmaximum = 255;
        public int ExternalProtocolLengthMaximum
        {
            get { return _externalprotocollengthmaximum; }
        }

        /// <summary>
        /// Maximum text lengths: separator 16, start 32, stop 32 and trigger 16 characters. Each is
        /// replaced by the MaxLength of the matching index-1 text item when that item is present.
        /// </summary>
        private int _externalprotocolseparatormaxlength = 16;
        public int ExternalProtocolSeparatorMaxLength
        {
            get { return _externalprotocolseparatormaxlength; }
        }

        private int _externalprotocolstartmaxlength = 32;
        public int ExternalProtocolStartMaxLength
        {
            get { return _externalprotocolstartmaxlength; }
        }

        private int _externalprotocolstopmaxlength = 32;
        public int ExternalProtocolStopMaxLength
        {
            get { return _externalprotocolstopmaxlength; }
        }

        private int _externalprotocoltriggermaxlength = 16;
        public int ExternalProtocolTriggerMaxLength
        {
            get { return _externalprotocoltriggermaxlength; }
        }

        /// <summary>
        /// Receive-timeout bounds start at 1..240. CreateParameter replaces them when the index-1
        /// schema item is an integer item.
        /// </summary>
        private int _externalprotocolreceivetimeoutminimum = 1;
        public int ExternalProtocolReceiveTimeoutMinimum
        {
            get { return _externalprotocolreceivetimeoutminimum; }
        }
        private int _externalprotocolreceivetimeoutmaximum = 240;
        public int ExternalProtocolReceiveTimeoutMaximum
        {
            get { return _externalprotocolreceivetimeoutmaximum; }
        }

        /// <summary>
        /// Binary-mode choices for the external protocol sub-objects, built from the index-1 schema
        /// combo.
        /// </summary>
        private Dictionary<InputSettingsParameterExternalProtocolBinary, string> _externalprotocolbinarycomboitems;
        public Dictionary<InputSettingsParameterExternalProtocolBinary, string> ExternalProtocolBinaryComboItems
        {
            get { return _externalprotocolbinarycomboitems; }
        }

        /// <summary>
        /// Position-table start has default 1 and bounds 1..250. CreateParameter reads all three
        /// from a column integer item.
        /// </summary>
        private int _externalprotocolpositiontablestartdefaultvalue = 1;
        private int _externalprotocolpositiontablestartminimum = 1;
        private int _externalprotocolpositiontablestartmaximum = 250;
        public int ExternalProtocolPositionTableStartDefaultValue
        {
            get { return _externalprotocolpositiontablestartdefaultvalue; }
        }
        public int ExternalProtocolPositionTableStartMinimum
        {
            get { return _externalprotocolpositiontablestartminimum; }
        }
        public int ExternalProtocolPositionTableStartMaximum
        {
            get { return _externalprotocolpositiontablestartmaximum; }
        }

        /// <summary>
        /// Position-table length has default and minimum 0 and maximum 10 until the schema supplies
        /// them.
        /// </summary>
        private int _externalprotocolpositiontablelengthdefaultvalue;
        private int _externalprotocolpositiontablelengthminimum;
        private int _externalprotocolpositiontablelengthmaximum = 10;
        public int ExternalProtocolPositionTableLengthDefaultValue
        {
            get { return _externalprotocolpositiontablelengthdefaultvalue; }
        }
        public int ExternalProtocolPositionTableLengthMinimum
        {
            get { return _externalprotocolpositiontablelengthminimum; }
        }
        public int ExternalProtocolPositionTableLengthMaximum
        {
            get { return _externalprotocolpositiontablelengthmaximum; }
        }

        /// <summary>
        /// View flag. Unlike the settings above, it does not touch Modified, so toggling it never
        /// marks the object for writing to the schema.
        /// </summary>
        private bool _showcontrols = true;
        public bool ShowControls
        {
            get { return _showcontrols; }
            set
            {
                if (_showcontrols != value)
                {
                    _showcontrols = value;
                    RaisePropertyChanged(() => ShowControls);
                }
            }
        }

        /// <summary>
        /// A display switch that, like ShowControls, is outside change tracking; it starts false.
        /// </summary>
        private bool _showhex;
        public bool ShowHex
        {
            get { return _showhex; }
            set
            {
                if (_showhex != value)
                {
                    _showhex = value;
                    RaisePropertyChanged(() => ShowHex);
                }
            }
        }

        /// <summary>
        /// Local change flag. The getter also reports true when any external protocol sub-object
        /// reports Modified, so the result can be true while this field is false.
        /// </summary>
        private bool _modified;
        public bool Modified
        {
            get
            {
                // Sub-objects are checked first. With an empty dictionary, the getter returns the
                // field alone.
                foreach (KeyValuePair<byte, InputSettingsExternalProtocolObject> item in _externalprotocolitems)
                {
                    if (item.Value.Modified == true)
                    {
                        return true;
                    }
                }
                return _modified;
            }
            set
            {
                // The setter compares against the field, not the combined getter. Setting false
                // therefore clears only the local flag; sub-objects keep their own flags, and the
                // getter may still return true afterwards.
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    // After the property notification, a mediator message tagged with the
                    // setup-assistant-step modified constant is sent with a null payload. It fires
                    // only when the local flag actually changes, not on every setter call.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, null);
                }
            }
        }

        /// <summary>
        /// Schema that the object reads from and that UpdateSchema searches for items. The
        /// constructor sets it, and CreateParameter and UpdateParameter replace it.
        /// </summary>
        private Models.SchemaObject _schema;

        #endregion

        #region Konstruktor

        /// <summary>
        /// Creates every dictionary empty, so the Selected getters, ExternalProtocolActive and the
        /// Modified getter can iterate before any schema is read. Values keep their field
        /// initialisers until Clear or UpdateParameter runs.
        /// </summary>
        public InputSettingsObject(SchemaObject schema)
        {
            _schema = schema;

            _sensorsupplycomboitems = new Dictionary<InputSettingsParameterSensorSupply, string>();
            _baudratecomboitems = new Dictionary<int, string>();
            _paritystopbitscomboitems = new Dictionary<OutputSettingsParameterParityStopBits, string>();
            _flowcontrolcomboitems = new Dictionary<OutputSettingsParameterFlowControl, string>();
            _triggerpollingcomboitems = new Dictionary<CommonSettingsParameterOnOff, string>();
            _triggersleepwhiletimeoutcomboitems = new Dictionary<CommonSettingsParameterOnOff, string>();
            _parallelmeasurementoutputcomboitems = new Dictionary<CommonSettingsParameterOnOff, string>();
            _outputmeasurementoutputcomboitems = new Dictionary<OutputSettingsParameterMeasurementOutput, string>();
            _outputinformationcomboitems = new Dictionary<OutputSettingsParameterInformation, string>();
            _outputwakeupsequencecomboitems = new Dictionary<OutputSettingsParameterWakeupSequence, string>();
            _externalprotocolitems = new Dictionary<byte, InputSettingsExternalProtocolObject>();
            _externalprotocolfunctioncomboitems = new Dictionary<InputSettingsParameterExternalProtocolFunction, string>();
            _externalprotocolbinarycomboitems = new Dictionary<InputSettingsParameterExternalProtocolBinary, string>();
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Restores default values through the public setters. Each value is clamped against the
        /// current limits, and each change raises PropertyChanged and sets Modified. Limits and
        /// combo lists are left as they are.
        /// </summary>
        public void Clear()
        {
            SensorSupply = InputSettingsParameterSensorSupply.Off;
            BaudRate = InputSettingsConstants.BAUDRATE_DEFAULT;
            ParityStopBits = OutputSettingsParameterParityStopBits.NoParityOneStopBit;
            MinimumResponseTime = InputSettingsConstants.MINIMUMRESPONSETIME_DEFAULT;
            TransmitterWarmupTime = InputSettingsConstants.TRANSMITTERWARMUPTIME_DEFAULT;
            FlowControl = OutputSettingsParameterFlowControl.Off;
            SendingWindow = InputSettingsConstants.SENDINGWINDOW_DEFAULT;
            ReceivingWindow = InputSettingsConstants.RECEIVINGWINDOW_DEFAULT;
            TriggerPolling = CommonSettingsParameterOnOff.Off;
            // The two active flags are reset directly, without notification. CreateParameter sets
            // them again when the schema has the items.
            _triggertimeoutactive = false;
            TriggerTimeout = InputSettingsConstants.TRIGGERTIMEOUT_DEFAULT;
            TriggerSleepWhileTimeout = CommonSettingsParameterOnOff.Off;
            PollingDelay = InputSettingsConstants.POLLINGDELAY_DEFAULT;
            _parallelmeasurementoutputactive = false;
            ParallelMeasurementOutput = CommonSettingsParameterOnOff.Off;
            OutputMeasurementOutput = OutputSettingsParameterMeasurementOutput.Off;
            OutputInformation = OutputSettingsParameterInformation.AuxValues;
            OutputDelay = InputSettingsConstants.OUTPUTDELAY_DEFAULT;
            OutputWakeupSequence = OutputSettingsParameterWakeupSequence.Prefix;
            OutputPrefixHoldback = InputSettingsConstants.OUTPUTPREFIXHOLDBACK_DEFAULT;
            // Drops all external protocol sub-objects, so ExternalProtocolActive becomes false and
            // their Modified flags no longer count.
            _externalprotocolitems.Clear();

            // The field is cleared directly after the setters have set it. The final state is
            // unmodified, but no PropertyChanged or mediator message reports the reset.
            _modified = false;
        }

        #endregion

        #region Parameter

        #region ParameterToEditor

        /// <summary>
        /// The order of the three copies decides the clamping. CopyInformation first takes over
        /// the source's limits, and CopyParameter then runs its values through the clamping
        /// setters using those limits.
        /// </summary>
        public void CopyParameterToEditor(InputSettingsObject item)
        {
            // Takes the source's combo dictionaries by reference, so a later in-place rebuild in
            // either instance shows in both.
            CopyComboItems(item);
            CopyInformation(item);
            CopyParameter(item);

            // Each source sub-object is matched by Index. A missing one is created with this
            // instance's schema before its values are copied, and sub-objects that only this
            // instance has are kept.
            foreach (InputSettingsExternalProtocolObject erm in item.ExternalProtocolItems)
            {
                if (!_externalprotocolitems.ContainsKey(erm.Index))
                {
                    _externalprotocolitems.Add(erm.Index, new InputSettingsExternalProtocolObject(_schema, erm.Index));
                }
                _externalprotocolitems[erm.Index].CopyParameterToEditor(erm);

            }

            // The setters above set Modified wherever a value differed, so the local flag is reset
            // here. Any sub-object that is still flagged keeps the getter true.
            Modified = false;
        }

        /// <summary>
        /// Takes edits back from an editor instance, but only when the editor reports Modified,
        /// which includes its sub-objects. The setters then set Modified here for each value that
        /// differs, which later lets UpdateSchema write them.
        /// </summary>
        public void CopyParameterFromEditor(InputSettingsObject item)
        {
            if (item.Modified == true)
            {
                if (item.Modified == true)
                {
                    CopyParameter(item);
                }

                // Only sub-objects that the editor flags as modified and that already exist here
                // are updated. An index the editor has but this instance lacks is skipped.
                foreach (InputSettingsExternalProtocolObject erm in item.ExternalProtocolItems)
                {
                    if (erm.Modified == true && _externalprotocolitems.ContainsKey(erm.Index))
                    {
                        _externalprotocolitems[erm.Index].CopyParameterToEditor(erm);
                    }
                }
            }
        }

        /// <summary>
        /// Copies values only, through the setters, so each value is clamped against this
        /// instance's limits rather than the source's. For example, a source SendingWindow of 6000
        /// under a source maximum of 8000 becomes 5000 under a local maximum of 5000. Active flags
        /// and limits are not copied here, and a null source does nothing.
        /// </summary>
        private void CopyParameter(InputSettingsObject item)
        {
            if (item != null)
            {
                // No setter reads another setting, so the order of these assignments affects only
                // the order of notifications.
                SensorSupply = item.SensorSupply;
                BaudRate = item.BaudRate;
                ParityStopBits = item.ParityStopBits;
                MinimumResponseTime = item.MinimumResponseTime;
                TransmitterWarmupTime = item.TransmitterWarmupTime;
                FlowControl = item.FlowControl;
                SendingWindow = item.SendingWindow;
                ReceivingWindow = item.ReceivingWindow;
                TriggerPolling = item.TriggerPolling;
                TriggerTimeout = item.TriggerTimeout;
                TriggerSleepWhileTimeout = item.TriggerSleepWhileTimeout;
                PollingDelay = item.PollingDelay;
                ParallelMeasurementOutput = item.ParallelMeasurementOutput;
                OutputMeasurementOutput = item.OutputMeasurementOutput;
                OutputInformation = item.OutputInformation;
                OutputDelay = item.OutputDelay;
                OutputWakeupSequence = item.OutputWakeupSequence;
                OutputPrefixHoldback = item.OutputPrefixHoldback;
            }
        }

        /// <summary>
        /// Assigns the source's dictionary references instead of copying entries, so both instances
        /// use the same dictionaries afterwards. The two external protocol lists are read through
        /// the source's private fields.
        /// </summary>
        private void CopyComboItems(InputSettingsObject item)
        {
            if (item != null)
            {
                _sensorsupplycomboitems = item.SensorSupplyComboItems;
                _baudratecomboitems = item.BaudRateComboItems;
                _paritystopbitscomboitems = item.ParityStopBitsComboItems;
                _flowcontrolcomboitems = item.FlowControlComboItems;
                _triggerpollingcomboitems = item.TriggerPollingComboItems;
                _triggersleepwhiletimeoutcomboitems = item.TriggerSleepWhileTimeoutComboItems;
                _parallelmeasurementoutputcomboitems = item.ParallelMeasurementOutputComboItems;
                _outputmeasurementoutputcomboitems = item.OutputMeasurementOutputComboItems;
                _outputinformationcomboitems = item.OutputInformationComboItems;
                _outputwakeupsequencecomboitems = item.OutputWakeupSequenceComboItems;
                _externalprotocolfunctioncomboitems = item._externalprotocolfunctioncomboitems;
                _externalprotocolbinarycomboitems = item._externalprotocolbinarycomboitems;
            }
        }

        /// <summary>
        /// Copies limits, maximum lengths, position-table defaults and the two active flags
        /// straight into the fields, bypassing the setters. Nothing is clamped, notified or marked
        /// modified here. Current values are not re-clamped to the new limits; that happens when
        /// CopyParameter assigns values afterwards.
        /// </summary>
        private void CopyInformation(InputSettingsObject item)
        {
            if (item != null)
            {
                _minimumresponsetimeminimum = item._minimumresponsetimeminimum;
                _minimumresponsetimemaximum = item._minimumresponsetimemaximum;
                _transmitterwarmuptimeminimum = item._transmitterwarmuptimeminimum;
                _transmitterwarmuptimemaximum = item._transmitterwarmuptimemaximum;
                _sendingwindowminimum = item._sendingwindowminimum;
                _sendingwindowmaximum = item._sendingwindowmaximum;
                _receivingwindowminimum = item._receivingwindowminimum;
                _receivingwindowmaximum = item._receivingwindowmaximum;
                // The active flags travel with the limits, so the copy reads and writes the
                // optional settings in UpdateParameter and UpdateSchema the same way as its
                // source.
                _triggertimeoutactive = item._triggertimeoutactive;
                _triggertimeoutminimum = item._triggertimeoutminimum;
                _triggertimeoutmaximum = item._triggertimeoutmaximum;
                _pollingdelayminimum = item._pollingdelayminimum;
                _pollingdelaymaximum = item._pollingdelaymaximum;
                _parallelmeasurementoutputactive = item._parallelmeasurementoutputactive;
                _outputdelayminimum = item._outputdelayminimum;
                _outputdelaymaximum = item._outputdelaymaximum;
                _outputprefixholdbackminimum = item._outputprefixholdbackminimum;
                _outputprefixholdbackmaximum = item._outputprefixholdbackmaximum;
                _externalprotocollengthminimum = item._externalprotocollengthminimum;
                _externalprotocollengthmaximum = item._externalprotocollengthmaximum;
                _externalprotocolseparatormaxlength = item._externalprotocolseparatormaxlength;
                _externalprotocolstartmaxlength = item._externalprotocolstartmaxlength;
                _externalprotocolstopmaxlength = item._externalprotocolstopmaxlength;
                _externalprotocoltriggermaxlength = item._externalprotocoltriggermaxlength;
                _externalprotocolreceivetimeoutminimum = item._externalprotocolreceivetimeoutminimum;
                _externalprotocolreceivetimeoutmaximum = item._externalprotocolreceivetimeoutmaximum;
                _externalprotocolpositiontablestartdefaultvalue = item._externalprotocolpositiontablestartdefaultvalue;
                _externalprotocolpositiontablestartminimum = item._externalprotocolpositiontablestartminimum;
                _externalprotocolpositiontablestartmaximum = item._externalprotocolpositiontablestartmaximum;
                _externalprotocolpositiontablelengthdefaultvalue = item._externalprotocolpositiontablelengthdefaultvalue;
                _externalprotocolpositiontablelengthminimum = item._externalprotocolpositiontablelengthminimum;
                _externalprotocolpositiontablelengthmaximum = item._externalprotocolpositiontablelengthmaximum;
            }
        }

        #endregion

        #region Schema

        /// <summary>
        /// Clear runs first, so default values are clamped against the limits still in place from
        /// before. Only afterwards are limits, active flags and the external protocol combo lists
        /// read from the schema. A schema item that is absent or of another type leaves that limit
        /// as it was earlier, not reset to its initial value.
        /// </summary>
        public void CreateParameter(SchemaObject schema)
        {
            _schema = schema;

            Clear();

            // Nothing is read unless the main menu exists and is a menu item. Otherwise the object
            // stays cleared but keeps its previous limits.
            SchemaItem root = _schema.MainMenu;
            if (root != null)
            {
                if (root is SchemaItemMenu)
                {
                    // Each setting is found by its schema index string and cast to the expected
                    // item type. The as-cast yields null for any other type, which skips the
                    // block.
                    SchemaItem item = SchemaHelper.ItemOfIndex(root, "SYSTEM_INPUTINTERFACE_MINIMUMRESPONSETIME");
                    if (item != null)
                    {
                        SchemaItemInteger it = item as SchemaItemInteger;
                        if (it != null)
                        {
                            // Minimum and maximum come from the item's text, with 0 and 2000
                            // passed as the defaults, matching the field initialisers.
                            _minimumresponsetimeminimum = ValueHelper.StringToInt(it.Minimum, 0);
                            _minimumresponsetimemaximum = ValueHelper.StringToInt(it.Maximum, 2000);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "SYSTEM_INPUTINTERFACE_TRANSMITTERWARMUPTIME");
                    if (item != null)
                    {
                        SchemaItemInteger it = item as SchemaItemInteger;
                        if (it != null)
                        {
                            _transmitterwarmuptimeminimum = ValueHelper.StringToInt(it.Minimum, 0);
                            _transmitterwarmuptimemaximum = ValueHelper.StringToInt(it.Maximum, 2000);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "SYSTEM_INPUTINTERFACE_SENDINGWINDOW");
                    if (item != null)
                    {
                        SchemaItemInteger it = item as SchemaItemInteger;
                        if (it != null)
                        {
                            _sendingwindowminimum = ValueHelper.StringToInt(it.Minimum, 50);
                            _sendingwindowmaximum = ValueHelper.StringToInt(it.Maximum, 5000);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "SYSTEM_INPUTINTERFACE_RECEIVINGWINDOW");
                    if (item != null)
                    {
                        SchemaItemInteger it = item as SchemaItemInteger;
                        if (it != null)
                        {
                            _receivingwindowminimum = ValueHelper.StringToInt(it.Minimum, 50);
                            _receivingwindowmaximum = ValueHelper.StringToInt(it.Maximum, 5000);
                        }
                    }

                    // The trigger timeout is optional. Finding it as an integer item sets its
                    // bounds, with defaults 3 and 250, and switches TriggerTimeoutActive on. When
                    // it is absent, the flag stays false from Clear.
                    item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-port-trig-timeout");
                    if (item != null)
                    {
                        SchemaItemInteger it = item as SchemaItemInteger;
                        if (it != null)
                        {
                            _triggertimeoutactive = true;
                            _triggertimeoutminimum = ValueHelper.StringToInt(it.Minimum, 3);
                            _triggertimeoutmaximum = ValueHelper.StringToInt(it.Maximum, 250);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-polling-delay");
                    if (item != null)
                    {
                        SchemaItemInteger it = item as SchemaItemInteger;
                        if (it != null)
                        {
                            _pollingdelayminimum = ValueHelper.StringToInt(it.Minimum, 0);
                            _pollingdelaymaximum = ValueHelper.StringToInt(it.Maximum, 20);
                        }
                    }

                    // Only the item's presence and type matter here; its combo contents are read
                    // later in UpdateParameter.
                    item = SchemaHelper.ItemOfIndex(root, "mrl-parallel-measurement-output");
                    if (item != null && item is SchemaItemCombo)
                    {
                        _parallelmeasurementoutputactive = true;
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-output-delay");
                    if (item != null)
                    {
                        SchemaItemInteger it = item as SchemaItemInteger;
                        if (it != null)
                        {
                            _outputdelayminimum = ValueHelper.StringToInt(it.Minimum, 0);
                            _outputdelaymaximum = ValueHelper.StringToInt(it.Maximum, 250);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-2-protocol-prefix-holdback");
                    if (item != null)
                    {
                        SchemaItemInteger it = item as SchemaItemInteger;
                        if (it != null)
                        {
                            _outputprefixholdbackminimum = ValueHelper.StringToInt(it.Minimum, 0);
                            _outputprefixholdbackmaximum = ValueHelper.StringToInt(it.Maximum, 5000);
                        }
                    }

                    // The external protocol combo lists come only from the index-1 items. The same
                    // block appears again in UpdateComboLists.
                    item = SchemaHelper.ItemOfIndex(root, "MRL_EXTERNAL_PROTOCOL_FUNCTION_1");
                    if (item != null)
                    {
                        SchemaItemCombo it = item as SchemaItemCombo;
                        if (it != null)
                        {
                            // The list is emptied in place, which also empties it for any instance
                            // that received it through CopyComboItems.
                            _externalprotocolfunctioncomboitems.Clear();
                            InputSettingsParameterExternalProtocolFunctionValueConverter converter = new InputSettingsParameterExternalProtocolFunctionValueConverter();
                            foreach (ComboItem c in it.ComboItems)
                            {
                                // Schema IDs are translated into enum values. When two IDs map to
                                // the same value, the ContainsKey check keeps only the first
                                // entry.
                                InputSettingsParameterExternalProtocolFunction id = InputSettingsParameterHelpers.ExternalProtocolFunction(c.ID, _schema);
                                if (!_externalprotocolfunctioncomboitems.ContainsKey(id))
                                {
                                    _externalprotocolfunctioncomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "MRL_EXTERNAL_PROTOCOL_LENGTH_1");
                    if (item != null)
                    {
                        SchemaItemInteger it = item as SchemaItemInteger;
                        if (it != null)
                        {
                            // Length limits are read through StrToByte with 1 and 255 passed as
                            // defaults, then stored as ints.
                            _externalprotocollengthminimum = ValueHelper.StrToByte(it.Minimum, 1);
                            _externalprotocollengthmaximum = ValueHelper.StrToByte(it.Maximum, 255);
                        }
                    }

                    // For text items, only MaxLength is used.
                    item = SchemaHelper.ItemOfIndex(root, "MRL_EXTERNAL_PROTOCOL_SEPARATOR_1");
                    if (item != null)
                    {
                        SchemaItemText it = item as SchemaItemText;
                        if (it != null)
                        {
                            _externalprotocolseparatormaxlength = ValueHelper.StrToByte(it.MaxLength, 16);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "MRL_EXTERNAL_PROTOCOL_STARTCHARS_1");
                    if (item != null)
                    {
                        SchemaItemText it = item as SchemaItemText;
                        if (it != null)
                        {
                            _externalprotocolstartmaxlength = ValueHelper.StrToByte(it.MaxLength, 32);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "MRL_EXTERNAL_PROTOCOL_STOPCHARS_1");
                    if (item != null)
                    {
                        SchemaItemText it = item as SchemaItemText;
                        if (it != null)
                        {
                            _externalprotocolstopmaxlength = ValueHelper.StrToByte(it.MaxLength, 32);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_1");
                    if (item != null)
                    {
                        SchemaItemText it = item as SchemaItemText;
                        if (it != null)
                        {
                            _externalprotocoltriggermaxlength = ValueHelper.StrToByte(it.MaxLength, 16);
                        }
                    }

                    // Receive-timeout bounds are read through StrToByte with 1 and 255 passed as
                    // defaults.
                    item = SchemaHelper.ItemOfIndex(root, "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_1");
                    if (item != null)
                    {
                        SchemaItemInteger it = item as SchemaItemInteger;
                        if (it != null)
                        {
                            _externalprotocolreceivetimeoutminimum = ValueHelper.StrToByte(it.Minimum, 1);
                            _externalprotocolreceivetimeoutmaximum = ValueHelper.StrToByte(it.Maximum, 255);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "MRL_EXTERNAL_PROTOCOL_BINARY_1");
                    if (item != null)
                    {
                        SchemaItemCombo it = item as SchemaItemCombo;
                        if (it != null)
                        {
                            _externalprotocolbinarycomboitems.Clear();
                            InputSettingsParameterExternalProtocolBinaryValueConverter converter = new InputSettingsParameterExternalProtocolBinaryValueConverter();
                            foreach (ComboItem c in it.ComboItems)
                            {
                                InputSettingsParameterExternalProtocolBinary id = InputSettingsParameterHelpers.ExternalProtocolBinary(c.ID, _schema);
                                if (!_externalprotocolbinarycomboitems.ContainsKey(id))
                                {
                                    _externalprotocolbinarycomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                        }
                    }

                    // Position-table entries are column integer items. The default comes from the
                    // base item's ValueDefault through StringToInt, while the bounds come from the
                    // column item.
                    item = SchemaHelper.ItemOfIndex(root, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_1");
                    if (item != null)
                    {
                        SchemaColumnItemInteger it = item as SchemaColumnItemInteger;
                        if (it != null)
                        {
                            _externalprotocolpositiontablestartdefaultvalue = ValueHelper.StringToInt(item.ValueDefault, 1);
                            _externalprotocolpositiontablestartminimum = ValueHelper.StrToByte(it.Minimum, 1);
                            _externalprotocolpositiontablestartmaximum = ValueHelper.StrToByte(it.Maximum, 250);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_1");
                    if (item != null)
                    {
                        SchemaColumnItemInteger it = item as SchemaColumnItemInteger;
                        if (it != null)
                        {
                            // Length default and minimum use 0 as their fallback, and the maximum
                            // uses 10.
                            _externalprotocolpositiontablelengthdefaultvalue = ValueHelper.StringToInt(item.ValueDefault, 0);
                            _externalprotocolpositiontablelengthminimum = ValueHelper.StrToByte(it.Minimum, 0);
                            _externalprotocolpositiontablelengthmaximum = ValueHelper.StrToByte(it.Maximum, 10);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Reads current values and the remaining combo lists from the schema. TriggerTimeout and
        /// ParallelMeasurementOutput are read only when CreateParameter has set their active flags,
        /// and the clamping limits also come from CreateParameter, so that call has to come first
        /// for the same schema. Values go through the setters, which mark Modified, and the flag is
        /// reset at the end.
        /// </summary>
        public void UpdateParameter(SchemaObject schema)
        {
            _schema = schema;

            SchemaItem root = _schema.MainMenu;
            if (root != null)
            {
                if (root is SchemaItemMenu)
                {
                    // Combo pattern: empty the list, add one entry per schema combo item with
                    // converter text, then set the value from the item's current Value through the
                    // helper translation. The list is rebuilt before the value, so the Selected
                    // pair raised by the setter finds its entry.
                    SchemaItem item = SchemaHelper.ItemOfIndex(root, "MRL_SENSOR_SUPPLY_RS485_2");
                    if (item != null)
                    {
                        SchemaItemCombo it = item as SchemaItemCombo;
                        if (it != null)
                        {
                            // Rebuilt on every call, so entries from an earlier schema do not
                            // survive.
                            _sensorsupplycomboitems.Clear();
                            InputSettingsParameterSensorSupplyValueConverter converter = new InputSettingsParameterSensorSupplyValueConverter();
                            foreach (ComboItem c in it.ComboItems)
                            {
                                InputSettingsParameterSensorSupply id = InputSettingsParameterHelpers.SensorSupply(c.ID, _schema);
                                if (!_sensorsupplycomboitems.ContainsKey(id))
                                {
                                    _sensorsupplycomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                            // Uses the schema argument while the loop above uses _schema. After
                            // the assignment at the top, both refer to the same object.
                            SensorSupply = InputSettingsParameterHelpers.SensorSupply(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "SYSTEM_INPUTINTERFACE_BAUDRATE");
                    if (item != null)
                    {
                        SchemaItemCombo it = item as SchemaItemCombo;
                        if (it != null)
                        {
                            _baudratecomboitems.Clear();
                            foreach (ComboItem c in it.ComboItems)
                            {
                                // Baud-rate entries are keyed by their parsed label, with 0 passed
                                // as the default. A label that does not give a number above 0 is
                                // left out, and a repeated number keeps its first label.
                                int id = ValueHelper.StringToInt(c.Label, 0);
                                if (id > 0 && !_baudratecomboitems.ContainsKey(id))
                                {
                                    _baudratecomboitems.Add(id, c.Label);
                                }
                            }
                            // The item's Value is taken as a combo ID and resolved to its combo
                            // item, whose label is parsed, with 115200 passed as the default. For
                            // example, a Value pointing to the item labelled 19200 sets BaudRate
                            // to 19200.
                            BaudRate = ValueHelper.StringToInt(it.ComboItems.ItemOfID(it.Value).Label, 115200);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "SYSTEM_INPUTINTERFACE_PARITYSTOPBITS");
                    if (item != null)
                    {
                        SchemaItemCombo it = item as SchemaItemCombo;
                        if (it != null)
                        {
                            _paritystopbitscomboitems.Clear();
                            OutputSettingsParameterParityStopBitsValueConverter converter = new OutputSettingsParameterParityStopBitsValueConverter();
                            foreach (ComboItem c in it.ComboItems)
                            {
                                OutputSettingsParameterParityStopBits id = OutputSettingsParameterHelpers.ParityStopBits(c.ID, _schema);
                                if (!_paritystopbitscomboitems.ContainsKey(id))
                                {
                                    _paritystopbitscomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                            ParityStopBits = OutputSettingsParameterHelpers.ParityStopBits(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "SYSTEM_INPUTINTERFACE_MINIMUMRESPONSETIME");
                    if (item != null)
                    {
                        // Plain integer items are parsed and then clamped by the setter, so a
                        // schema value of 2500 with a maximum of 2000 is stored as 2000.
                        MinimumResponseTime = ValueHelper.StringToInt(item.Value, 0);
                    }

                    item = SchemaHelper.ItemOfIndex(root, "SYSTEM_INPUTINTERFACE_TRANSMITTERWARMUPTIME");
                    if (item != null)
                    {
                        TransmitterWarmupTime = ValueHelper.StringToInt(item.Value, 10);
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-com-port-flow-control");
                    if (item != null)
                    {
                        SchemaItemCombo it = item as SchemaItemCombo;
                        if (it != null)
                        {
                            _flowcontrolcomboitems.Clear();
                            OutputSettingsParameterFlowControlValueConverter converter = new OutputSettingsParameterFlowControlValueConverter();
                            foreach (ComboItem c in it.ComboItems)
                            {
                                // Flow-control IDs go through InputSettingsParameterHelpers, while
                                // the text comes from the output-settings converter.
                                OutputSettingsParameterFlowControl id = InputSettingsParameterHelpers.FlowControl(c.ID, _schema);
                                if (!_flowcontrolcomboitems.ContainsKey(id))
                                {
                                    _flowcontrolcomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                            FlowControl = InputSettingsParameterHelpers.FlowControl(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "SYSTEM_INPUTINTERFACE_SENDINGWINDOW");
                    if (item != null)
                    {
                        SendingWindow = ValueHelper.StringToInt(item.Value, 300);
                    }

                    item = SchemaHelper.ItemOfIndex(root, "SYSTEM_INPUTINTERFACE_RECEIVINGWINDOW");
                    if (item != null)
                    {
                        ReceivingWindow = ValueHelper.StringToInt(item.Value, 300);
                    }

                    item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-port-trig-polling");
                    if (item != null)
                    {
                        SchemaItemCombo it = item as SchemaItemCombo;
                        if (it != null)
                        {
                            _triggerpollingcomboitems.Clear();
                            CommonSettingsParameterOnOffValueConverter converter = new CommonSettingsParameterOnOffValueConverter();
                            foreach (ComboItem c in it.ComboItems)
                            {
                                CommonSettingsParameterOnOff id = CommonSettingsParameterHelpers.OnOff(c.ID, _schema);
                                if (!_triggerpollingcomboitems.ContainsKey(id))
                                {
                                    _triggerpollingcomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                            TriggerPolling = CommonSettingsParameterHelpers.OnOff(item.Value, schema);
                        }
                    }

                    // Without the flag from CreateParameter, TriggerTimeout keeps the value that
                    // Clear set.
                    if (_triggertimeoutactive == true)
                    {
                        item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-port-trig-timeout");
                        if (item != null)
                        {
                            TriggerTimeout = ValueHelper.StringToInt(item.Value, 70);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-port-trig-sleep-timeout");
                    if (item != null)
                    {
                        SchemaItemCombo it = item as SchemaItemCombo;
                        if (it != null)
                        {
                            _triggersleepwhiletimeoutcomboitems.Clear();
                            CommonSettingsParameterOnOffValueConverter converter = new CommonSettingsParameterOnOffValueConverter();
                            foreach (ComboItem c in it.ComboItems)
                            {
                                CommonSettingsParameterOnOff id = CommonSettingsParameterHelpers.OnOff(c.ID, _schema);
                                if (!_triggersleepwhiletimeoutcomboitems.ContainsKey(id))
                                {
                                    _triggersleepwhiletimeoutcomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                            TriggerSleepWhileTimeout = CommonSettingsParameterHelpers.OnOff(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-polling-delay");
                    if (item != null)
                    {
                        PollingDelay = ValueHelper.StringToInt(item.Value, 2);
                    }

                    // While the flag is off, both the list and the value are skipped, so
                    // SelectedParallelMeasurementOutput falls back to converter text.
                    if (_parallelmeasurementoutputactive == true)
                    {
                        item = SchemaHelper.ItemOfIndex(root, "mrl-parallel-measurement-output");
                        if (item != null)
                        {
                            SchemaItemCombo it = item as SchemaItemCombo;
                            if (it != null)
                            {
                                _parallelmeasurementoutputcomboitems.Clear();
                                CommonSettingsParameterOnOffValueConverter converter = new CommonSettingsParameterOnOffValueConverter();
                                foreach (ComboItem c in it.ComboItems)
                                {
                                    CommonSettingsParameterOnOff id = CommonSettingsParameterHelpers.OnOff(c.ID, _schema);
                                    if (!_parallelmeasurementoutputcomboitems.ContainsKey(id))
                                    {
                                        _parallelmeasurementoutputcomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                    }
                                }
                                ParallelMeasurementOutput = CommonSettingsParameterHelpers.OnOff(item.Value, schema);
                            }
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-2-protocol-measurement-output");
                    if (item != null)
                    {
                        SchemaItemCombo it = item as SchemaItemCombo;
                        if (it != null)
                        {
                            _outputmeasurementoutputcomboitems.Clear();
                            OutputSettingsParameterMeasurementOutputValueConverter converter = new OutputSettingsParameterMeasurementOutputValueConverter();
                            foreach (ComboItem c in it.ComboItems)
                            {
                                OutputSettingsParameterMeasurementOutput id = InputSettingsParameterHelpers.OutputMeasurementOutput(c.ID, _schema);
                                if (!_outputmeasurementoutputcomboitems.ContainsKey(id))
                                {
                                    _outputmeasurementoutputcomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                            OutputMeasurementOutput = InputSettingsParameterHelpers.OutputMeasurementOutput(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-2-protocol-information");
                    if (item != null)
                    {
                        SchemaItemCombo it = item as SchemaItemCombo;
                        if (it != null)
                        {
                            _outputinformationcomboitems.Clear();
                            OutputSettingsParameterInformationValueConverter converter = new OutputSettingsParameterInformationValueConverter();
                            foreach (ComboItem c in it.ComboItems)
                            {
                                OutputSettingsParameterInformation id = InputSettingsParameterHelpers.OutputInformation(c.ID, _schema);
                                if (!_outputinformationcomboitems.ContainsKey(id))
                                {
                                    _outputinformationcomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                            OutputInformation = InputSettingsParameterHelpers.OutputInformation(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "mrl-output-delay");
                    if (item != null)
                    {
                        OutputDelay = ValueHelper.StringToInt(item.Value, 0);
                    }

                    item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-2-protocol-wake-up-sequence");
                    if (item != null)
                    {
                        SchemaItemCombo it = item as SchemaItemCombo;
                        if (it != null)
                        {
                            _outputwakeupsequencecomboitems.Clear();
                            OutputSettingsParameterWakeupSequenceValueConverter converter = new OutputSettingsParameterWakeupSequenceValueConverter();
                            foreach (ComboItem c in it.ComboItems)
                            {
                                OutputSettingsParameterWakeupSequence id = InputSettingsParameterHelpers.OutputWakeupSequence(c.ID, _schema);
                                if (!_outputwakeupsequencecomboitems.ContainsKey(id))
                                {
                                    _outputwakeupsequencecomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                            OutputWakeupSequence = InputSettingsParameterHelpers.OutputWakeupSequence(item.Value, schema);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-2-protocol-prefix-holdback");
                    if (item != null)
                    {
                        OutputPrefixHoldback = ValueHelper.StringToInt(item.Value, 300);
                    }

                    // External protocols 1 to 4 are added only for function items that the schema
                    // has, and only when that key is not yet present. An existing sub-object is
                    // not re-read here. Because CreateParameter clears the dictionary, calling it
                    // first makes every sub-object fresh.
                    item = SchemaHelper.ItemOfIndex(root, "MRL_EXTERNAL_PROTOCOL_FUNCTION_1");
                    if (item != null)
                    {
                        byte key = 1;
                        if (!_externalprotocolitems.ContainsKey(key))
                        {
                            // A new sub-object gets the current schema and its index, then goes
                            // through the same CreateParameter-then-UpdateParameter order as this
                            // object before it is stored.
                            InputSettingsExternalProtocolObject erm = new InputSettingsExternalProtocolObject(_schema, key);
                            erm.CreateParameter(schema);
                            erm.UpdateParameter(schema);
                            _externalprotocolitems.Add(key, erm);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "MRL_EXTERNAL_PROTOCOL_FUNCTION_2");
                    if (item != null)
                    {
                        byte key = 2;
                        if (!_externalprotocolitems.ContainsKey(key))
                        {
                            InputSettingsExternalProtocolObject erm = new InputSettingsExternalProtocolObject(_schema, key);
                            erm.CreateParameter(schema);
                            erm.UpdateParameter(schema);
                            _externalprotocolitems.Add(key, erm);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "MRL_EXTERNAL_PROTOCOL_FUNCTION_3");
                    if (item != null)
                    {
                        byte key = 3;
                        if (!_externalprotocolitems.ContainsKey(key))
                        {
                            InputSettingsExternalProtocolObject erm = new InputSettingsExternalProtocolObject(_schema, key);
                            erm.CreateParameter(schema);
                            erm.UpdateParameter(schema);
                            _externalprotocolitems.Add(key, erm);
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "MRL_EXTERNAL_PROTOCOL_FUNCTION_4");
                    if (item != null)
                    {
                        byte key = 4;
                        if (!_externalprotocolitems.ContainsKey(key))
                        {
                            InputSettingsExternalProtocolObject erm = new InputSettingsExternalProtocolObject(_schema, key);
                            erm.CreateParameter(schema);
                            erm.UpdateParameter(schema);
                            _externalprotocolitems.Add(key, erm);
                        }
                    }

                    // Clears the local flag that the setters above set, so a freshly read object
                    // reports no change. This line is reached only when the root is a menu.
                    Modified = false;
                }
            }
        }

        /// <summary>
        /// Rebuilds only the two external protocol combo lists and leaves every value untouched.
        /// The dictionaries are refilled in place, so instances that share them through
        /// CopyComboItems see the new entries.
        /// </summary>
        public void UpdateComboLists()
        {
            // Works on the stored _schema, the one last given to the constructor, CreateParameter
            // or UpdateParameter.
            SchemaItem root = _schema.MainMenu;
            if (root != null)
            {
                if (root is SchemaItemMenu)
                {
                    SchemaItem item = SchemaHelper.ItemOfIndex(root, "MRL_EXTERNAL_PROTOCOL_FUNCTION_1");
                    if (item != null)
                    {
                        SchemaItemCombo it = item as SchemaItemCombo;
                        if (it != null)
                        {
                            _externalprotocolfunctioncomboitems.Clear();
                            InputSettingsParameterExternalProtocolFunctionValueConverter converter = new InputSettingsParameterExternalProtocolFunctionValueConverter();
                            foreach (ComboItem c in it.ComboItems)
                            {
                                InputSettingsParameterExternalProtocolFunction id = InputSettingsParameterHelpers.ExternalProtocolFunction(c.ID, _schema);
                                if (!_externalprotocolfunctioncomboitems.ContainsKey(id))
                                {
                                    _externalprotocolfunctioncomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                        }
                    }

                    item = SchemaHelper.ItemOfIndex(root, "MRL_EXTERNAL_PROTOCOL_BINARY_1");
                    if (item != null)
                    {
                        SchemaItemCombo it = item as SchemaItemCombo;
                        if (it != null)
                        {
                            _externalprotocolbinarycomboitems.Clear();
                            InputSettingsParameterExternalProtocolBinaryValueConverter converter = new InputSettingsParameterExternalProtocolBinaryValueConverter();
                            foreach (ComboItem c in it.ComboItems)
                            {
                                InputSettingsParameterExternalProtocolBinary id = InputSettingsParameterHelpers.ExternalProtocolBinary(c.ID, _schema);
                                if (!_externalprotocolbinarycomboitems.ContainsKey(id))
                                {
                                    _externalprotocolbinarycomboitems.Add(id, (string)converter.Convert(id, null, null, null));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes values back into the schema items, and does so only while Modified is true, which
        /// includes modified sub-objects. Items are found under the stored _schema's main menu. The
        /// schema argument feeds the helper translations and is passed on to the sub-objects, and a
        /// null argument skips the write.
        /// </summary>
        public void UpdateSchema(SchemaObject schema)
        {
            if (Modified == true)
            {
                if (schema != null)
                {
                    SchemaItem root = _schema.MainMenu;
                    if (root != null)
                    {
                        if (root is SchemaItemMenu)
                        {
                            SchemaItem item = SchemaHelper.ItemOfIndex(root, "MRL_SENSOR_SUPPLY_RS485_2");
                            if (item != null)
                            {
                                // Enum values are translated to schema IDs and written as text.
                                // The second argument is the text of the translated Off value,
                                // given as the default.
                                item.Value = ValueHelper.ByteToString(InputSettingsParameterHelpers.SensorSupply(SensorSupply, schema), InputSettingsParameterHelpers.SensorSupply(InputSettingsParameterSensorSupply.Off, schema).ToString());
                            }

                            item = SchemaHelper.ItemOfIndex(root, "SYSTEM_INPUTINTERFACE_BAUDRATE");
                            if (item != null)
                            {
                                SchemaItemCombo it = item as SchemaItemCombo;
                                if (it != null)
                                {
                                    // The baud rate is written as the ID of the first combo item
                                    // whose label parses to the current value; if no label
                                    // matches, the item keeps its old Value. For example, BaudRate
                                    // 19200 with an item labelled 19200 writes that item's ID.
                                    foreach (ComboItem c in it.ComboItems)
                                    {
                                        if (ValueHelper.StringToInt(c.Label, 0) == BaudRate)
                                        {
                                            item.Value = Convert.ToString(c.ID);
                                            break;
                                        }
                                    }
                                }
                            }

                            item = SchemaHelper.ItemOfIndex(root, "SYSTEM_INPUTINTERFACE_PARITYSTOPBITS");
                            if (item != null)
                            {
                                item.Value = ValueHelper.ByteToString(OutputSettingsParameterHelpers.ParityStopBits(ParityStopBits, schema), OutputSettingsParameterHelpers.ParityStopBits(OutputSettingsParameterParityStopBits.NoParityOneStopBit, schema).ToString());
                            }

                            item = SchemaHelper.ItemOfIndex(root, "SYSTEM_INPUTINTERFACE_MINIMUMRESPONSETIME");
                            if (item != null)
                            {
                                // Integer settings are written through IntToString with the
                                // field's initial value as default text: 0 here, 10 for warm-up
                                // time and 300 for the two windows.
                                item.Value = ValueHelper.IntToString(MinimumResponseTime, 0.ToString());
                            }

                            item = SchemaHelper.ItemOfIndex(root, "SYSTEM_INPUTINTERFACE_TRANSMITTERWARMUPTIME");
                            if (item != null)
                            {
                                item.Value = ValueHelper.IntToString(TransmitterWarmupTime, 10.ToString());
                            }

                            item = SchemaHelper.ItemOfIndex(root, "mrl-com-port-flow-control");
                            if (item != null)
                            {
                                item.Value = ValueHelper.ByteToString(InputSettingsParameterHelpers.FlowControl(FlowControl, schema), InputSettingsParameterHelpers.FlowControl(OutputSettingsParameterFlowControl.Off, schema).ToString());
                            }

                            item = SchemaHelper.ItemOfIndex(root, "SYSTEM_INPUTINTERFACE_SENDINGWINDOW");
                            if (item != null)
                            {
                                item.Value = ValueHelper.IntToString(SendingWindow, 300.ToString());
                            }

                            item = SchemaHelper.ItemOfIndex(root, "SYSTEM_INPUTINTERFACE_RECEIVINGWINDOW");
                            if (item != null)
                            {
                                item.Value = ValueHelper.IntToString(ReceivingWindow, 300.ToString());
                            }

                            item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-port-trig-polling");
                            if (item != null)
                            {
                                item.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.OnOff(TriggerPolling, schema), CommonSettingsParameterHelpers.OnOff(CommonSettingsParameterOnOff.Off, schema).ToString());
                            }

                            // The active flags guard these writes just as they guard the reads, so
                            // an item the schema lacked when CreateParameter ran is not written.
                            if (_triggertimeoutactive == true)
                            {
                                item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-port-trig-timeout");
                                if (item != null)
                                {
                                    item.Value = ValueHelper.IntToString(TriggerTimeout, 70.ToString());
                                }
                            }

                            item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-port-trig-sleep-timeout");
                            if (item != null)
                            {
                                item.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.OnOff(TriggerSleepWhileTimeout, schema), CommonSettingsParameterHelpers.OnOff(CommonSettingsParameterOnOff.Off, schema).ToString());
                            }

                            item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-polling-delay");
                            if (item != null)
                            {
                                item.Value = ValueHelper.IntToString(PollingDelay, 2.ToString());
                            }

                            // The item is looked up before the flag is tested, but it is written
                            // only when both conditions hold.
                            item = SchemaHelper.ItemOfIndex(root, "mrl-parallel-measurement-output");
                            if (_parallelmeasurementoutputactive == true && item != null)
                            {
                                item.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.OnOff(ParallelMeasurementOutput, schema), CommonSettingsParameterHelpers.OnOff(CommonSettingsParameterOnOff.Off, schema).ToString());
                            }

                            item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-2-protocol-measurement-output");
                            if (item != null)
                            {
                                item.Value = ValueHelper.ByteToString(InputSettingsParameterHelpers.OutputMeasurementOutput(OutputMeasurementOutput, schema), InputSettingsParameterHelpers.OutputMeasurementOutput(OutputSettingsParameterMeasurementOutput.Off, schema).ToString());
                            }

                            item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-2-protocol-information");
                            if (item != null)
                            {
                                item.Value = ValueHelper.ByteToString(InputSettingsParameterHelpers.OutputInformation(OutputInformation, schema), InputSettingsParameterHelpers.OutputInformation(OutputSettingsParameterInformation.AuxValues, schema).ToString());
                            }

                            item = SchemaHelper.ItemOfIndex(root, "mrl-output-delay");
                            if (item != null)
                            {
                                item.Value = ValueHelper.IntToString(OutputDelay, 0.ToString());
                            }

                            item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-2-protocol-wake-up-sequence");
                            if (item != null)
                            {
                                item.Value = ValueHelper.ByteToString(InputSettingsParameterHelpers.OutputWakeupSequence(OutputWakeupSequence, schema), InputSettingsParameterHelpers.OutputWakeupSequence(OutputSettingsParameterWakeupSequence.Prefix, schema).ToString());
                            }

                            item = SchemaHelper.ItemOfIndex(root, "generic-rs-485-2-protocol-prefix-holdback");
                            if (item != null)
                            {
                                item.Value = ValueHelper.IntToString(OutputPrefixHoldback, 300.ToString());
                            }

                            // Each sub-object writes its own items using the passed schema.
                            foreach (KeyValuePair<byte, InputSettingsExternalProtocolObject> item1 in _externalprotocolitems)
                            {
                                item1.Value.UpdateSchema(schema);
                            }

                            // Clears the local flag after writing. The getter's result afterwards
                            // still depends on the sub-objects' own flags.
                            Modified = false;
                        }
                    }
                }
            }
        }

        #endregion

        #endregion

    }
}

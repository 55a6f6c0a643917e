/*
 * Holds a group of time-string, integer and reset-choice settings that are read from and written
 * back to named items of a schema's main menu; every setting except the reset choice is clamped
 * into its own limits whenever it is set. CreateParameter first finds which items the menu offers
 * and takes their limits, UpdateParameter then loads the current values from the same items, and
 * UpdateSchema writes the edited values back into them. An editing copy is filled with
 * CopyParameterToEditor, and its edits are taken back with CopyParameterFromEditor, which copies
 * the values only when the copy reports Modified. Each setter that really changes a value sets
 * Modified. A change of Modified raises a property change and a mediator notification, so
 * listeners hear about the first edit and about each reset of the flag.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Schema.Converters.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Parameter.AdditionalTimeSettings
{
    /// <summary>
    /// Each setting has a value field and, except for X20Reset, a pair of limit fields. Nine
    /// settings also have an Active flag, which is set to true by CreateParameter, copied by
    /// CopyInformation and set to false by Clear. UpdateParameter and UpdateSchema skip a flagged
    /// setting while its flag is false. SumResetTime, ConditionalStorageInterval, MinHoldOnMessage,
    /// MaxHoldOnMessage and HoldCom1 have no flag and are handled whenever their menu item exists.
    /// </summary>
    public class AdditionalTimeSettingsObject : MvxNotifyPropertyChanged
    {
        /*
         * sum-reset-time
         */
        private string _sumresettime = "";
        /// <summary>
        /// The limits are kept as time strings and converted again on each comparison in the
        /// setter. CreateParameter can replace them with the Minimum and Maximum strings of the
        /// schema item.
        /// </summary>
        private string _sumresettimeminimum = "00:00:00"; // etp#69146
        private string _sumresettimemaximum = "24:00:01"; // etp#69145
        public string SumResetTime
        {
            get { return _sumresettime; }
            set
            {
                // An empty string means "no value" and is stored as it is, without clamping. Any
                // other string goes through MelvatoTimeToTimeSpan and is compared against the
                // limits, which are converted the same way. For example, with the default maximum,
                // "25:00:00" is stored as "24:00:01".
                if (!String.IsNullOrEmpty(value))
                {
                    if (value.MelvatoTimeToTimeSpan() < _sumresettimeminimum.MelvatoTimeToTimeSpan())
                        value = _sumresettimeminimum;
                    else if (value.MelvatoTimeToTimeSpan() > _sumresettimemaximum.MelvatoTimeToTimeSpan())
                        value = _sumresettimemaximum;
                }

                // Only a real change marks the object modified and raises the notification.
                // Because the clamping happens first, setting "26:00:00" after "25:00:00" with the
                // default maximum stores "24:00:01" again and raises nothing.
                if (_sumresettime != value)
                {
                    _sumresettime = value;
                    Modified = true;
                    RaisePropertyChanged(() => SumResetTime);
                }
            }
        }

        /*
         * monthly-reset-day
         */
        private bool _monthlyresetdayactive = false;
        /// <summary>
        /// This flag is read-only from outside. It stays false until CreateParameter finds an
        /// integer item for the monthly event. While it is false, UpdateParameter and UpdateSchema
        /// leave the day alone, so the value keeps whatever Clear set.
        /// </summary>
        public bool MonthlyResetDayActive
        {
            get { return _monthlyresetdayactive; }
        }
        private int _monthlyresetday = 1;
        /// <summary>
        /// Integer limits need no conversion. The defaults allow days 1 to 31, and CreateParameter
        /// can narrow or widen them from the schema item.
        /// </summary>
        private int _monthlyresetdayminimum = 1; // etp#69148
        private int _monthlyresetdaymaximum = 31; // etp#69144
        public int MonthlyResetDay
        {
            get
            {
                return _monthlyresetday;
            }
            set
            {
                // The value is clamped before the change check. With the default limits, 0 is
                // stored as 1 and 40 is stored as 31.
                if (value < _monthlyresetdayminimum)
                    value = _monthlyresetdayminimum;
                else if (value > _monthlyresetdaymaximum)
                    value = _monthlyresetdaymaximum;

                if (_monthlyresetday != value)
                {
                    _monthlyresetday = value;
                    Modified = true;
                    RaisePropertyChanged(() => MonthlyResetDay);
                }
            }
        }

        /*
         * conditional-storage-interval
         */
        private string _conditionalstorageinterval = "";
        private string _conditionalstorageintervalminimum = "00:00:00"; // etp#69141
        /// <summary>
        /// Clamping works as for SumResetTime, but this upper limit is "23:59:59" rather than
        /// "24:00:01". With the default limits, any value that converts later than "23:59:59" is
        /// stored as that string.
        /// </summary>
        private string _conditionalstorageintervalmaximum = "23:59:59"; // etp#69147
        public string ConditionalStorageInterval
        {
            get { return _conditionalstorageinterval; }
            set
            {
                // An empty string bypasses the limits here too, so "" remains a storable value
                // even though it is not a time.
                if (!String.IsNullOrEmpty(value))
                {
                    if (value.MelvatoTimeToTimeSpan() < _conditionalstorageintervalminimum.MelvatoTimeToTimeSpan())
                        value = _conditionalstorageintervalminimum;
                    else if (value.MelvatoTimeToTimeSpan() > _conditionalstorageintervalmaximum.MelvatoTimeToTimeSpan())
                        value = _conditionalstorageintervalmaximum;
                }

                if (_conditionalstorageinterval != value)
                {
                    _conditionalstorageinterval = value;
                    Modified = true;
                    RaisePropertyChanged(() => ConditionalStorageInterval);
                }
            }
        }

        /*
         * min-hold-on-message
         */
        private int _minholdonmessage = 5;
        /// <summary>
        /// The default value equals the lower limit, so a freshly built object starts at the
        /// smallest allowed hold time.
        /// </summary>
        private int _minholdonmessageminimum = 5; // etp#69139
        private int _minholdonmessagemaximum = 250; // etp#69139
        public int MinHoldOnMessage
        {
            get
            {
                return _minholdonmessage;
            }
            set
            {
                // With the default limits, 3 becomes 5 and 300 becomes 250 before the change
                // check.
                if (value < _minholdonmessageminimum)
                    value = _minholdonmessageminimum;
                else if (value > _minholdonmessagemaximum)
                    value = _minholdonmessagemaximum;

                if (_minholdonmessage != value)
                {
                    _minholdonmessage = value;
                    Modified = true;
                    RaisePropertyChanged(() => MinHoldOnMessage);
                }
            }
        }

        /*
         * max-hold-on-message
         */
        private int _maxholdonmessage = 0;
        /// <summary>
        /// Both the default value and the lower limit are 0, so 0 is allowed here, unlike
        /// MinHoldOnMessage.
        /// </summary>
        private int _maxholdonmessageminimum = 0; // etp#69143
        private int _maxholdonmessagemaximum = 240; // etp#69143
        public int MaxHoldOnMessage
        {
            get
            {
                return _maxholdonmessage;
            }
            set
            {
                // With the default limits, -1 becomes 0 and 241 becomes 240.
                if (value < _maxholdonmessageminimum)
                    value = _maxholdonmessageminimum;
                else if (value > _maxholdonmessagemaximum)
                    value = _maxholdonmessagemaximum;

                if (_maxholdonmessage != value)
                {
                    _maxholdonmessage = value;
                    Modified = true;
                    RaisePropertyChanged(() => MaxHoldOnMessage);
                }
            }
        }

        /*
         * hold-com1
         */
        private int _holdcom1 = 8;
        /// <summary>
        /// These limits can be replaced by CreateParameter from the mrl-hold-commander item.
        /// CopyInformation copies them along with the other limits.
        /// </summary>
        private int _holdcom1minimum = 1; // etp#169142
        private int _holdcom1maximum = 30; // etp#169142
        public int HoldCom1
        {
            get
            {
                return _holdcom1;
            }
            set
            {
                // With the default limits, 0 becomes 1 and 31 becomes 30. After CreateParameter,
                // the bounds come from the schema item instead.
                if (value < _holdcom1minimum)
                    value = _holdcom1minimum;
                else if (value > _holdcom1maximum)
                    value = _holdcom1maximum;

                if (_holdcom1 != value)
                {
                    _holdcom1 = value;
                    Modified = true;
                    RaisePropertyChanged(() => HoldCom1);
                }
            }
        }

        /*
         * x20reset
         */
        private bool _x20resetactive = false;
        /// <summary>
        /// The reset choice is an enum and is not clamped. Any member can be stored, whether or not
        /// the combo dictionary lists it.
        /// </summary>
        private CommonSettingsParameterReset _x20reset = CommonSettingsParameterReset.Off;
        /// <summary>
        /// Maps each offered reset choice to its display text. UpdateParameter fills it from the
        /// schema combo items. After CopyComboItems, this field and the source object's field point
        /// to the same dictionary instance.
        /// </summary>
        private Dictionary<CommonSettingsParameterReset, string> _x20resetcomboitems = null;
        public bool X20ResetActive
        {
            get { return _x20resetactive; }
        }
        public CommonSettingsParameterReset X20Reset
        {
            get { return _x20reset; }
            set
            {
                if (_x20reset != value)
                {
                    _x20reset = value;
                    Modified = true;
                    RaisePropertyChanged(() => X20Reset);
                    // SelectedX20Reset is computed from _x20reset, so it must be announced with
                    // every change of X20Reset, or a bound selection would show the old entry.
                    RaisePropertyChanged(() => SelectedX20Reset);
                }
            }
        }

        /*
         * loggerreboottime
         */
        private bool _loggerreboottimeactive = false;
        private string _loggerreboottime = "";
        private string _loggerreboottimeminimum = "00:00:00"; // etp#69141
        /// <summary>
        /// The upper limit matches SumResetTime's default of "24:00:01", while the lower limit is
        /// "00:00:00".
        /// </summary>
        private string _loggerreboottimemaximum = "24:00:01"; // etp#69145
        public bool LoggerRebootTimeActive
        {
            get { return _loggerreboottimeactive; }
        }
        public string LoggerRebootTime
        {
            get { return _loggerreboottime; }
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    if (value.MelvatoTimeToTimeSpan() < _loggerreboottimeminimum.MelvatoTimeToTimeSpan())
                        value = _loggerreboottimeminimum;
                    else if (value.MelvatoTimeToTimeSpan() > _loggerreboottimemaximum.MelvatoTimeToTimeSpan())
                        value = _loggerreboottimemaximum;
                }

                if (_loggerreboottime != value)
                {
                    _loggerreboottime = value;
                    Modified = true;
                    RaisePropertyChanged(() => LoggerRebootTime);
                }
            }
        }

        /*
         * windspeedmeasurementduration
         */
        private bool _windspeedmeasurementdurationactive = false;
        /// <summary>
        /// The duration is an integer defaulting to 1000 within 500 to 2000. The schema item can
        /// change these limits when CreateParameter finds it.
        /// </summary>
        private int _windspeedmeasurementduration = 1000;
        private int _windspeedmeasurementdurationminimum = 500;
        private int _windspeedmeasurementdurationmaximum = 2000;
        public bool WindSpeedMeasurementDurationActive
        {
            get { return _windspeedmeasurementdurationactive; }
        }
        public int WindSpeedMeasurementDuration
        {
            get { return _windspeedmeasurementduration; }
            set
            {
                // With the default limits, 400 becomes 500 and 2500 becomes 2000.
                if (value < _windspeedmeasurementdurationminimum)
                    value = _windspeedmeasurementdurationminimum;
                else if (value > _windspeedmeasurementdurationmaximum)
                    value = _windspeedmeasurementdurationmaximum;

                if (_windspeedmeasurementduration != value)
                {
                    _windspeedmeasurementduration = value;
                    Modified = true;
                    RaisePropertyChanged(() => WindSpeedMeasurementDuration);
                }
            }
        }

        /*
         * measurementintervalwind
         */
        private bool _measurementintervalwindactive = false;
        private string _measurementintervalwind = "";
        /// <summary>
        /// The lower limit is one second, so a non-empty value that converts below "00:00:01" is
        /// stored as "00:00:01". The upper limit is "12:00:00".
        /// </summary>
        private string _measurementintervalwindminimum = "00:00:01";
        private string _measurementintervalwindmaximum = "12:00:00";
        public bool MeasurementIntervalWindActive
        {
            get { return _measurementintervalwindactive; }
        }
        public string MeasurementIntervalWind
        {
            get { return _measurementintervalwind; }
            set
            {
                // Only non-empty strings are compared. An empty value skips the one-second minimum
                // and is stored as "".
                if (!String.IsNullOrEmpty(value))
                {
                    if (value.MelvatoTimeToTimeSpan() < _measurementintervalwindminimum.MelvatoTimeToTimeSpan())
                        value = _measurementintervalwindminimum;
                    else if (value.MelvatoTimeToTimeSpan() > _measurementintervalwindmaximum.MelvatoTimeToTimeSpan())
                        value = _measurementintervalwindmaximum;
                }

                if (_measurementintervalwind != value)
                {
                    _measurementintervalwind = value;
                    Modified = true;
                    RaisePropertyChanged(() => MeasurementIntervalWind);
                }
            }
        }

        /*
         * measurementintervalrs485
         */
        private bool _measurementintervalrs485active = false;
        private string _measurementintervalrs485 = "";
        /// <summary>
        /// The limits equal the wind interval's defaults but are separate fields, so the schema can
        /// give each interval its own range.
        /// </summary>
        private string _measurementintervalrs485minimum = "00:00:01";
        private string _measurementintervalrs485maximum = "12:00:00";
        public bool MeasurementIntervalRS485Active
        {
            get { return _measurementintervalrs485active; }
        }
        public string MeasurementIntervalRS485
        {
            get { return _measurementintervalrs485; }
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    if (value.MelvatoTimeToTimeSpan() < _measurementintervalrs485minimum.MelvatoTimeToTimeSpan())
                        value = _measurementintervalrs485minimum;
                    else if (value.MelvatoTimeToTimeSpan() > _measurementintervalrs485maximum.MelvatoTimeToTimeSpan())
                        value = _measurementintervalrs485maximum;
                }

                if (_measurementintervalrs485 != value)
                {
                    _measurementintervalrs485 = value;
                    Modified = true;
                    RaisePropertyChanged(() => MeasurementIntervalRS485);
                }
            }
        }

        /*
         * measurementintervalsdi12
         */
        private bool _measurementintervalsdi12active = false;
        private string _measurementintervalsdi12 = "";
        /// <summary>
        /// The defaults again equal the wind interval's limits, and they are replaced only by the
        /// SDI12 schema item.
        /// </summary>
        private string _measurementintervalsdi12minimum = "00:00:01";
        private string _measurementintervalsdi12maximum = "12:00:00";
        public bool MeasurementIntervalSDI12Active
        {
            get { return _measurementintervalsdi12active; }
        }
        public string MeasurementIntervalSDI12
        {
            get { return _measurementintervalsdi12; }
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    if (value.MelvatoTimeToTimeSpan() < _measurementintervalsdi12minimum.MelvatoTimeToTimeSpan())
                        value = _measurementintervalsdi12minimum;
                    else if (value.MelvatoTimeToTimeSpan() > _measurementintervalsdi12maximum.MelvatoTimeToTimeSpan())
                        value = _measurementintervalsdi12maximum;
                }

                if (_measurementintervalsdi12 != value)
                {
                    _measurementintervalsdi12 = value;
                    Modified = true;
                    RaisePropertyChanged(() => MeasurementIntervalSDI12);
                }
            }
        }

        /// <summary>
        /// Changing AdvancedMode does not count as a modification; its setter never touches
        /// Modified.
        /// </summary>
        private bool _advancedmode = false;
        public Dictionary<CommonSettingsParameterReset, string> X20ResetComboItems
        {
            get { return _x20resetcomboitems; }
        }
        /// <summary>
        /// Presents the stored reset choice as a dictionary entry, which lets a combo box bind its
        /// selection to an entry of X20ResetComboItems.
        /// </summary>
        public KeyValuePair<CommonSettingsParameterReset, string> SelectedX20Reset
        {
            get
            {
                // search index and select value
                foreach (KeyValuePair<CommonSettingsParameterReset, string> item in _x20resetcomboitems)
                {
                    if (item.Key == _x20reset)
                        return item;
                }
                // Used when the stored choice has no entry in the dictionary, for example right
                // after construction or Clear, before UpdateParameter has filled it. The text is
                // made by the same converter that UpdateParameter uses for the entries, called
                // with only the value argument.
                CommonSettingsParameterResetValueConverter converter = new CommonSettingsParameterResetValueConverter();
                return new KeyValuePair<CommonSettingsParameterReset, string>(_x20reset, (string)converter.Convert(_x20reset, null, null, null));
            }
            set
            {
                // Only the key is used; the text part of the incoming pair is ignored.
                X20Reset = value.Key;
            }
        }
        public bool AdvancedMode
        {
            get { return _advancedmode; }
            // The setter raises its notification on every assignment, even an unchanged one, and
            // does not mark the object modified.
            set
            {
                _advancedmode = value;
                RaisePropertyChanged(() => AdvancedMode);
            }
        }
        private bool _modified = false;
        public bool Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // The notifications fire only when the flag flips. Repeated edits while Modified
                // is already true send one mediator message, and a later reset to false sends one
                // more. The message carries no payload.
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, null);
                }
            }
        }

        private Commander.Core.Schema.Models.SchemaObject _schema = null;
        /// <summary>
        /// The dictionary is created here so that SelectedX20Reset can iterate it before
        /// UpdateParameter fills it.
        /// </summary>
        public AdditionalTimeSettingsObject(Commander.Core.Schema.Models.SchemaObject schema)
        {
            _schema = schema;
            _x20resetcomboitems = new Dictionary<CommonSettingsParameterReset, string>();
        }

        /// <summary>
        /// Resets every value and Active flag but leaves the limits as they are. Values go through
        /// their setters, so they are clamped against the current limits, and any change sets
        /// Modified and may send the mediator message. The active flags are written directly,
        /// without notifications.
        /// </summary>
        public void Clear()
        {
            AdvancedMode = false;
            SumResetTime = "";
            MonthlyResetDay = Constants.AdditionalTimeSettingsConstants.MONTHLYRESETDAY_DEFAULT;
            _monthlyresetdayactive = false;
            ConditionalStorageInterval = "";
            MinHoldOnMessage = Constants.AdditionalTimeSettingsConstants.MINHOLDONMESSAGE_DEFAULT;
            MaxHoldOnMessage = Constants.AdditionalTimeSettingsConstants.MAXHOLDONMESSAGE_DEFAULT;
            HoldCom1 = Constants.AdditionalTimeSettingsConstants.HOLDCOM1_DEFAULT;
            _x20resetactive = false;
            X20Reset = CommonSettingsParameterReset.Off;
            _loggerreboottimeactive = false;
            LoggerRebootTime = "";
            _windspeedmeasurementdurationactive = false;
            WindSpeedMeasurementDuration = Constants.AdditionalTimeSettingsConstants.WINDSPEEDMEASUREMENTDURATION_DEFAULT;
            _measurementintervalwindactive = false;
            MeasurementIntervalWind = "";
            _measurementintervalrs485active = false;
            MeasurementIntervalRS485 = "";
            _measurementintervalsdi12active = false;
            MeasurementIntervalSDI12 = "";
            // The field is written directly, so no property change or mediator message reports
            // this reset. Listeners that saw Modified become true from the setters above are not
            // told it is false again.
            _modified = false;
        }
        /// <summary>
        /// The order matters here. The combo items are copied first, so that the change raised by
        /// X20Reset in CopyParameter finds its entry in SelectedX20Reset. The limits are copied
        /// before the values, so the values are clamped against the copied limits.
        /// Modified is cleared last because every setter may have set it.
        /// </summary>
        public void CopyParameterToEditor(AdditionalTimeSettingsObject item)
        {
            CopyComboItems(item);
            CopyInformation(item);
            CopyParameter(item);
            Modified = false;
        }
        /// <summary>
        /// Takes edits back from an editing copy. AdvancedMode is copied every time. The values are
        /// copied only if the copy reports Modified, so an untouched editor leaves this object's
        /// values alone.
        /// </summary>
        public void CopyParameterFromEditor(AdditionalTimeSettingsObject item)
        {
            AdvancedMode = item.AdvancedMode;
            if (item.Modified)
                CopyParameter(item);
        }
        /// <summary>
        /// Values are copied through the setters, so they are clamped against this object's limits,
        /// not the source's. Each value that changes sets this object's Modified, which stays true
        /// here. A null source is ignored.
        /// </summary>
        private void CopyParameter(AdditionalTimeSettingsObject item)
        {
            if (item != null)
            {
                SumResetTime = item.SumResetTime;
                MonthlyResetDay = item.MonthlyResetDay;
                ConditionalStorageInterval = item.ConditionalStorageInterval;
                MinHoldOnMessage = item.MinHoldOnMessage;
                MaxHoldOnMessage = item.MaxHoldOnMessage;
                HoldCom1 = item.HoldCom1;
                X20Reset = item.X20Reset;
                LoggerRebootTime = item.LoggerRebootTime;
                WindSpeedMeasurementDuration = item.WindSpeedMeasurementDuration;
                MeasurementIntervalWind = item.MeasurementIntervalWind;
                MeasurementIntervalRS485 = item.MeasurementIntervalRS485;
                MeasurementIntervalSDI12 = item.MeasurementIntervalSDI12;
            }
        }
        /// <summary>
        /// Shares the dictionary reference instead of copying it. When UpdateParameter later clears
        /// and refills the dictionary on either object, both objects see the new entries.
        /// </summary>
        private void CopyComboItems(AdditionalTimeSettingsObject item)
        {
            if (item != null)
            {
                _x20resetcomboitems = item.X20ResetComboItems;
            }
        }
        /// <summary>
        /// Copies the limits and Active flags straight into the fields. The stored values are not
        /// clamped again, and no notifications are raised; only AdvancedMode goes through its
        /// setter. The three interval flags are read through their public getters, which return the
        /// same fields.
        /// </summary>
        private void CopyInformation(AdditionalTimeSettingsObject item)
        {
            if (item != null)
            {
                AdvancedMode = item.AdvancedMode;
                _sumresettimeminimum = item._sumresettimeminimum;
                _sumresettimemaximum = item._sumresettimemaximum;
                _monthlyresetdayactive = item._monthlyresetdayactive;
                _monthlyresetdayminimum = item._monthlyresetdayminimum;
                _monthlyresetdaymaximum = item._monthlyresetdaymaximum;
                _conditionalstorageintervalminimum = item._conditionalstorageintervalminimum;
                _conditionalstorageintervalmaximum = item._conditionalstorageintervalmaximum;
                _minholdonmessageminimum = item._minholdonmessageminimum;
                _minholdonmessagemaximum = item._minholdonmessagemaximum;
                _maxholdonmessageminimum = item._maxholdonmessageminimum;
                _maxholdonmessagemaximum = item._maxholdonmessagemaximum;
                _holdcom1minimum = item._holdcom1minimum;
                _holdcom1maximum = item._holdcom1maximum;
                _x20resetactive = item._x20resetactive;
                _loggerreboottimeactive = item._loggerreboottimeactive;
                _loggerreboottimeminimum = item._loggerreboottimeminimum;
                _loggerreboottimemaximum = item._loggerreboottimemaximum;
                _windspeedmeasurementdurationactive = item._windspeedmeasurementdurationactive;
                _windspeedmeasurementdurationminimum = item._windspeedmeasurementdurationminimum;
                _windspeedmeasurementdurationmaximum = item._windspeedmeasurementdurationmaximum;

                _measurementintervalwindactive = item.MeasurementIntervalWindActive; // etp#69150
                _measurementintervalwindminimum = item._measurementintervalwindminimum;
                _measurementintervalwindmaximum = item._measurementintervalwindmaximum;
                _measurementintervalrs485active = item.MeasurementIntervalRS485Active; // etp#69150
                _measurementintervalrs485minimum = item._measurementintervalrs485minimum;
                _measurementintervalrs485maximum = item._measurementintervalrs485maximum;
                _measurementintervalsdi12active = item.MeasurementIntervalSDI12Active; // etp#69579
                _measurementintervalsdi12minimum = item._measurementintervalsdi12minimum;
                _measurementintervalsdi12maximum = item._measurementintervalsdi12maximum;
            }
        }

        /// <summary>
        /// Prepares the object for a schema: it resets everything, then reads from the main menu
        /// which items exist and what their limits are. It loads no current values; UpdateParameter
        /// does that and relies on the flags and limits set here.
        /// </summary>
        public void CreateParameter(SchemaObject schema)
        {
            _schema = schema;
            // Clear runs first so that features missing from the new schema end with their flags
            // false. The default values it sets are clamped against the limits still held from
            // before. Limits for items that the new menu lacks keep their earlier values.
            Clear();
            // If MainMenu is null or is not a SchemaItemMenu, nothing below runs. Every Active
            // flag then stays false after Clear.
            SchemaItem schemacontrollerinfo = _schema.MainMenu;
            if (schemacontrollerinfo != null)
            {
                if (schemacontrollerinfo is SchemaItemMenu)
                {
                    SchemaItem item;
                    item = schemacontrollerinfo.ItemOfIndex("mrl-sum-reset-time");
                    if (item != null)
                    {
                        if (item is SchemaItemTime)
                        {
                            // The schema's time strings are stored as they are. They are converted
                            // only when a setter compares against them.
                            _sumresettimeminimum = ((SchemaItemTime)item).Minimum;
                            _sumresettimemaximum = ((SchemaItemTime)item).Maximum;
                        }
                    }
                    item = schemacontrollerinfo.ItemOfIndex("mrl-monthly-event");
                    if (item != null)
                    {
                        if (item is SchemaItemInteger)
                        {
                            _monthlyresetdayactive = true;
                            // The second argument of each StringToInt call here is the same number
                            // as the matching field's initializer.
                            _monthlyresetdayminimum = ((SchemaItemInteger)item).Minimum.StringToInt(1);
                            _monthlyresetdaymaximum = ((SchemaItemInteger)item).Maximum.StringToInt(31);
                        }
                    }
                    item = schemacontrollerinfo.ItemOfIndex("mrl-occasional-storage-interval");
                    if (item != null)
                    {
                        if (item is SchemaItemTime)
                        {
                            _conditionalstorageintervalminimum = ((SchemaItemTime)item).Minimum;
                            _conditionalstorageintervalmaximum = ((SchemaItemTime)item).Maximum;
                        }
                    }
                    item = schemacontrollerinfo.ItemOfIndex("mrl-min-hold-on-message");
                    if (item != null)
                    {
                        if (item is SchemaItemInteger)
                        {
                            _minholdonmessageminimum = ((SchemaItemInteger)item).Minimum.StringToInt(5);
                            _minholdonmessagemaximum = ((SchemaItemInteger)item).Maximum.StringToInt(250);
                        }
                    }
                    item = schemacontrollerinfo.ItemOfIndex("mrl-max-hold-on-message");
                    if (item != null)
                    {
                        if (item is SchemaItemInteger)
                        {
                            _maxholdonmessageminimum = ((SchemaItemInteger)item).Minimum.StringToInt(0);
                            _maxholdonmessagemaximum = ((SchemaItemInteger)item).Maximum.StringToInt(240);
                        }
                    }
                    item = schemacontrollerinfo.ItemOfIndex("mrl-hold-commander");
                    if (item != null)
                    {
                        if (item is SchemaItemInteger)
                        {
                            _holdcom1minimum = ((SchemaItemInteger)item).Minimum.StringToInt(1);
                            _holdcom1maximum = ((SchemaItemInteger)item).Maximum.StringToInt(30);
                        }
                    }
                    item = schemacontrollerinfo.ItemOfIndex("mrl-x20-reset");
                    if (item != null)
                    {
                        // Unlike the other items, the reset item activates its setting whatever
                        // its type is. UpdateParameter fills the combo only if the item is a
                        // SchemaItemCombo.
                        _x20resetactive = true;
                    }
                    item = schemacontrollerinfo.ItemOfIndex("mrl-logger-reboot-time");
                    if (item != null)
                    {
                        if (item is SchemaItemTime)
                        {
                            _loggerreboottimeactive = true;
                            _loggerreboottimeminimum = ((SchemaItemTime)item).Minimum;
                            _loggerreboottimemaximum = ((SchemaItemTime)item).Maximum;
                        }
                    }
                    item = schemacontrollerinfo.ItemOfIndex("mrl-wind-speed-measurement-duration");
                    if (item != null)
                    {
                        if (item is SchemaItemInteger)
                        {
                            _windspeedmeasurementdurationactive = true;
                            _windspeedmeasurementdurationminimum = ((SchemaItemInteger)item).Minimum.StringToInt(500);
                            _windspeedmeasurementdurationmaximum = ((SchemaItemInteger)item).Maximum.StringToInt(2000);
                        }
                    }

                    item = schemacontrollerinfo.ItemOfIndex("MRL_TIME_MEASUREMENTINTERVAL_WIND");
                    if (item != null)
                    {
                        if (item is SchemaItemTime)
                        {
                            _measurementintervalwindactive = true;
                            _measurementintervalwindminimum = ((SchemaItemTime)item).Minimum;
                            _measurementintervalwindmaximum = ((SchemaItemTime)item).Maximum;
                        }
                    }

                    item = schemacontrollerinfo.ItemOfIndex("MRL_TIME_MEASUREMENTINTERVAL_RS485");
                    if (item != null)
                    {
                        if (item is SchemaItemTime)
                        {
                            _measurementintervalrs485active = true;
                            _measurementintervalrs485minimum = ((SchemaItemTime)item).Minimum;
                            _measurementintervalrs485maximum = ((SchemaItemTime)item).Maximum;
                        }
                    }

                    item = schemacontrollerinfo.ItemOfIndex("MRL_TIME_MEASUREMENTINTERVAL_SDI12");
                    if (item != null)
                    {
                        if (item is SchemaItemTime)
                        {
                            _measurementintervalsdi12active = true;
                            _measurementintervalsdi12minimum = ((SchemaItemTime)item).Minimum;
                            _measurementintervalsdi12maximum = ((SchemaItemTime)item).Maximum;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads the current values from the menu items into the properties. Every value passes
        /// through its setter, so it is clamped against the limits found by CreateParameter.
        /// Flagged settings are read only when CreateParameter has activated them.
        /// </summary>
        public void UpdateParameter(SchemaObject schema)
        {
            _schema = schema;
            SchemaItem schemacontrollerinfo = _schema.MainMenu;
            if (schemacontrollerinfo != null)
            {
                if (schemacontrollerinfo is SchemaItemMenu)
                {
                    SchemaItem item;
                    item = schemacontrollerinfo.ItemOfIndex("mrl-sum-reset-time");
                    if (item != null)
                    {
                        // A time item's Value string is assigned unchanged. An empty Value clears
                        // the setting and is not clamped.
                        SumResetTime = item.Value;
                    }
                    if (_monthlyresetdayactive)
                    {
                        item = schemacontrollerinfo.ItemOfIndex("mrl-monthly-event");
                        if (item != null)
                        {
                            // item.Value is parsed with StringToInt. Its second argument is the
                            // item's ValueDefault, itself parsed with 1 as the second argument.
                            MonthlyResetDay = item.Value.StringToInt(item.ValueDefault.StringToInt(1));
                        }
                    }
                    item = schemacontrollerinfo.ItemOfIndex("mrl-occasional-storage-interval");
                    if (item != null)
                    {
                        ConditionalStorageInterval = item.Value;
                    }
                    item = schemacontrollerinfo.ItemOfIndex("mrl-min-hold-on-message");
                    if (item != null)
                    {
                        MinHoldOnMessage = item.Value.StringToInt(item.ValueDefault.StringToInt(5));
                    }
                    item = schemacontrollerinfo.ItemOfIndex("mrl-max-hold-on-message");
                    if (item != null)
                    {
                        MaxHoldOnMessage = item.Value.StringToInt(item.ValueDefault.StringToInt(0));
                    }
                    item = schemacontrollerinfo.ItemOfIndex("mrl-hold-commander");
                    if (item != null)
                    {
                        HoldCom1 = item.Value.StringToInt(item.ValueDefault.StringToInt(8));
                    }
                    if (_x20resetactive)
                    {
                        item = schemacontrollerinfo.ItemOfIndex("mrl-x20-reset");
                        if (item != null)
                        {
                            if (item is SchemaItemCombo)
                            {
                                // The dictionary is cleared in place rather than replaced, so an
                                // object that shares it through CopyComboItems sees the same new
                                // entries.
                                _x20resetcomboitems.Clear();
                                CommonSettingsParameterResetValueConverter converter = new CommonSettingsParameterResetValueConverter();
                                foreach (ComboItem comboitem in ((SchemaItemCombo)item).ComboItems)
                                {
                                    CommonSettingsParameterReset reset = CommonSettingsParameterHelpers.X20Reset(comboitem.ID, _schema);
                                    // Several combo IDs can map to the same reset choice. The
                                    // ContainsKey check keeps the first one's text and avoids the
                                    // ArgumentException that Dictionary.Add throws for a duplicate
                                    // key.
                                    if (!_x20resetcomboitems.ContainsKey(reset))
                                        _x20resetcomboitems.Add(reset, (string)converter.Convert(reset, null, null, null));
                                }
                                // The choice is set after the dictionary has been rebuilt, so the
                                // SelectedX20Reset notification raised by the setter finds a
                                // matching entry when one exists.
                                X20Reset = CommonSettingsParameterHelpers.X20Reset(item.Value, schema);
                            }
                        }
                    }
                    if (_loggerreboottimeactive)
                    {
                        item = schemacontrollerinfo.ItemOfIndex("mrl-logger-reboot-time");
                        if (item != null)
                        {
                            LoggerRebootTime = item.Value;
                        }
                    }
                    if (_windspeedmeasurementdurationactive)
                    {
                        item = schemacontrollerinfo.ItemOfIndex("mrl-wind-speed-measurement-duration");
                        if (item != null)
                        {
                            WindSpeedMeasurementDuration = item.Value.StringToInt(item.ValueDefault.StringToInt(1000));
                        }
                    }
                    if (_measurementintervalwindactive)
                    {
                        item = schemacontrollerinfo.ItemOfIndex("MRL_TIME_MEASUREMENTINTERVAL_WIND");
                        if (item != null)
                        {
                            MeasurementIntervalWind = item.Value;
                        }
                    }
                    if (_measurementintervalrs485active)
                    {
                        item = schemacontrollerinfo.ItemOfIndex("MRL_TIME_MEASUREMENTINTERVAL_RS485");
                        if (item != null)
                        {
                            MeasurementIntervalRS485 = item.Value;
                        }
                    }
                    if (_measurementintervalsdi12active)
                    {
                        item = schemacontrollerinfo.ItemOfIndex("MRL_TIME_MEASUREMENTINTERVAL_SDI12");
                        if (item != null)
                        {
                            MeasurementIntervalSDI12 = item.Value;
                        }
                    }
                    // The load itself is not counted as an edit. If Modified was true, resetting
                    // it here sends one mediator message. This line is reached only when the main
                    // menu is a SchemaItemMenu.
                    Modified = false;
                }
            }
        }
        /// <summary>
        /// Writes the current values back into the menu items of the schema stored in _schema by
        /// the constructor, CreateParameter or UpdateParameter. The parameter is checked for null
        /// and passed to the X20Reset helper, but the items are looked up through _schema.
        /// </summary>
        public void UpdateSchema(SchemaObject schema)
        {
            if (schema != null)
            {
                SchemaItem schemacontrollerinfo = _schema.MainMenu;
                if (schemacontrollerinfo != null)
                {
                    if (schemacontrollerinfo is SchemaItemMenu)
                    {
                        SchemaItem item;
                        item = schemacontrollerinfo.ItemOfIndex("mrl-sum-reset-time");
                        if (item != null)
                        {
                            // Time strings go back unchanged, including an empty string.
                            item.Value = SumResetTime;
                        }
                        if (_monthlyresetdayactive)
                        {
                            item = schemacontrollerinfo.ItemOfIndex("mrl-monthly-event");
                            if (item != null)
                            {
                                // The day goes back through IntToString, whose second argument
                                // here is the string "1".
                                item.Value = MonthlyResetDay.IntToString(1.ToString());
                            }
                        }
                        item = schemacontrollerinfo.ItemOfIndex("mrl-occasional-storage-interval");
                        if (item != null)
                        {
                            item.Value = ConditionalStorageInterval;
                        }
                        item = schemacontrollerinfo.ItemOfIndex("mrl-min-hold-on-message");
                        if (item != null)
                        {
                            item.Value = MinHoldOnMessage.IntToString(5.ToString());
                        }
                        item = schemacontrollerinfo.ItemOfIndex("mrl-max-hold-on-message");
                        if (item != null)
                        {
                            item.Value = MaxHoldOnMessage.IntToString(0.ToString());
                        }
                        item = schemacontrollerinfo.ItemOfIndex("mrl-hold-commander");
                        if (item != null)
                        {
                            item.Value = HoldCom1.IntToString(8.ToString());
                        }
                        if (_x20resetactive)
                        {
                            item = schemacontrollerinfo.ItemOfIndex("mrl-x20-reset");
                            if (item != null)
                            {
                                // The reset choice is mapped back through the X20Reset helper and
                                // ByteToString. The second argument is the string of the helper's
                                // mapping for Off.
                                item.Value = CommonSettingsParameterHelpers.X20Reset(X20Reset, schema).ByteToString(CommonSettingsParameterHelpers.X20Reset(CommonSettingsParameterReset.Off, schema).ToString());
                            }
                        }
                        if (_loggerreboottimeactive)
                        {
                            item = schemacontrollerinfo.ItemOfIndex("mrl-logger-reboot-time");
                            if (item != null)
                            {
                                item.Value = LoggerRebootTime;
                            }
                        }
                        if (_windspeedmeasurementdurationactive)
                        {
                            item = schemacontrollerinfo.ItemOfIndex("mrl-wind-speed-measurement-duration");
                            if (item != null)
                            {
                                item.Value = WindSpeedMeasurementDuration.IntToString(1000.ToString());
                            }
                        }
                        if (_measurementintervalwindactive)
                        {
                            item = schemacontrollerinfo.ItemOfIndex("MRL_TIME_MEASUREMENTINTERVAL_WIND");
                            if (item != null)
                            {
                                item.Value = MeasurementIntervalWind;
                            }
                        }
                        if (_measurementintervalrs485active)
                        {
                            item = schemacontrollerinfo.ItemOfIndex("MRL_TIME_MEASUREMENTINTERVAL_RS485");
                            if (item != null)
                            {
                                item.Value = MeasurementIntervalRS485;
                            }
                        }
                        if (_measurementintervalsdi12active)
                        {
                            item = schemacontrollerinfo.ItemOfIndex("MRL_TIME_MEASUREMENTINTERVAL_SDI12");
                            if (item != null)
                            {
                                item.Value = MeasurementIntervalSDI12;
                            }
                        }
                        // Once the values are written back, the object counts as unmodified again,
                        // and a change from true sends the mediator message.
                        Modified = false;
                    }
                }
            }
        }
    }
}

/*
 * Drives the setup-assistant step that chooses between full-energy and low-energy power management
 * for an overlay setup. UpdateParameter loads editable copies of the analog, common and input
 * settings from the main schema, loads the radar velocity settings from the sub-schema of device
 * type DEV_BYTE_RXEX, and infers the current mode from the SW2 sensor supply. Choosing a mode
 * through PowerManagement or SelectedPowerManagement rewrites supply, warm-up and delay values,
 * raises the dependent timings and rebuilds the info rows. UpdateSchema later copies each modified
 * editor back, sending radar velocity to the sub-schema. The editors that a mode change writes to
 * are created in UpdateParameter.
 */
using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.Overlay;
using Commander.Core.Lng;
using Commander.Core.Schema.Converters.Parameter.AnalogSettings;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings;
using Commander.Core.Schema.Helper.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.InputSettings;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.SetupAssistant.Objects;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using AnalogSettingsConstants = Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using CommonSettingsConstants = Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
    public class SetupAssistantStepOverlayPowerManagementItem : SetupAssistantStepBaseItem
    {
        /// <summary>
        /// Editor copies are created lazily on the first overlay pass of UpdateParameter and reused
        /// afterwards. They stay null until then, and GetModified and UpdateSchema skip null
        /// editors.
        /// </summary>
        private AnalogSettingsObject _analogsettings = null;
        private CommonSettingsObject _commonsettings = null;
        private InputSettingsObject _inputsettings = null;
        private RadarVelocityObject _radarvelocity = null;

        /// <summary>
        /// Holds the result of SchemaHelper.OverlayMode. Every power-management branch runs only
        /// when it equals OverlayConstants.Overlay.
        /// </summary>
        private int _overlaymode = 0;
        /// <summary>
        /// This sub-schema of device type DEV_BYTE_RXEX is both the source and the target of the
        /// radar velocity editor, instead of the main schema.
        /// </summary>
        private SchemaObject _subschema = null;

        /// <summary>
        /// Set by UpdateParameter from the SW2 supply, or by the user through the two properties
        /// below.
        /// </summary>
        private OverlayPowerManagementTypes _powermanagement;
        /// <summary>
        /// Ten rows are created in the constructor and the collection itself is never replaced;
        /// rows are only updated in place.
        /// </summary>
        private readonly ObservableCollection<SetupAssistantParameterInfoObject> _powermanagementinfos;
        /// <summary>
        /// Recreated on each UpdateParameter call that has update schemas. It holds both modes only
        /// when the matching sub-schema was found, and is empty otherwise.
        /// </summary>
        private Dictionary<OverlayPowerManagementTypes, string> _powermanagementcomboitems;

        public OverlayPowerManagementTypes PowerManagement
        {
            get
            {
                return _powermanagement;
            }

            // Only a real change calls UpdatePowerManagement, so assigning the mode that is
            // already current rewrites no settings. The settings are updated before the
            // notifications are raised, so listeners reading Modified see the new editor state.
            set
            {
                if (_powermanagement != value)
                {
                    _powermanagement = value;

                    UpdatePowerManagement(_powermanagement);

                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => PowerManagement);
                    RaisePropertyChanged(() => SelectedPowerManagement);
                }
            }
        }
        public ObservableCollection<SetupAssistantParameterInfoObject> PowerManagementInfos
        {
            get
            {
                return _powermanagementinfos;
            }
        }
        public Dictionary<OverlayPowerManagementTypes, string> PowerManagementComboItems
        {
            get
            {
                return _powermanagementcomboitems;
            }
        }
        /// <summary>
        /// Returns the combo entry whose key matches the current mode. When the combo items are
        /// null or lack that mode, it builds a pair on the fly, using the converter's text for the
        /// mode.
        /// </summary>
        public KeyValuePair<OverlayPowerManagementTypes, string> SelectedPowerManagement
        {
            get
            {
                foreach (KeyValuePair<OverlayPowerManagementTypes, string> item in _powermanagementcomboitems ?? new Dictionary<OverlayPowerManagementTypes, string>())
                {
                    if (item.Key == _powermanagement)
                    {
                        return item;
                    }
                }

                var converter = new OverlayPowerManagementTypesValueConverter();
                return new KeyValuePair<OverlayPowerManagementTypes, string>(_powermanagement, (string)converter.Convert(_powermanagement, null, null, null));
            }
            // Only the key is used; the display text of the assigned pair is ignored.
            set
            {
                PowerManagement = value.Key;
            }
        }

        /// <summary>
        /// Returns true as soon as any existing editor reports a change, checking analog, common,
        /// input and then radar velocity. Editors not yet created count as unmodified.
        /// </summary>
        public override bool GetModified()
        {
            if (_analogsettings != null && _analogsettings.Modified)
            {
                return _analogsettings.Modified;
            }

            if (_commonsettings != null && _commonsettings.Modified)
            {
                return _commonsettings.Modified;
            }

            if (_inputsettings != null && _inputsettings.Modified)
            {
                return _inputsettings.Modified;
            }

            if (_radarvelocity != null && _radarvelocity.Modified)
            {
                return _radarvelocity.Modified;
            }

            return false;
        }

        /// <summary>
        /// Pre-fills ten empty info rows so that UpdatePowerManagementInfos can address rows 0 to 6
        /// by index even before any parameters are loaded.
        /// </summary>
        public SetupAssistantStepOverlayPowerManagementItem(SchemaObject schema, SchemaObject baseschema, List<SchemaObject> updateschemas)
            : base(schema, baseschema, updateschemas)
        {
            _powermanagementinfos = new ObservableCollection<SetupAssistantParameterInfoObject>();
            for (int i = 0; i < 10; i++)
            {
                _powermanagementinfos.Add(new SetupAssistantParameterInfoObject());
            }
        }

        /// <summary>
        /// Does nothing unless update schemas exist. In overlay mode with a matching sub-schema, it
        /// refreshes the editors from the schemas, fills the two combo entries and infers the mode.
        /// The mode is applied through the property, so when it differs from the current one, the
        /// dependent settings just loaded are rewritten as well.
        /// </summary>
        public override void UpdateParameter(SchemaObject schema, bool create)
        {
            if (UpdateSchemas != null && UpdateSchemas.Count > 0)
            {
                _powermanagementcomboitems = new Dictionary<OverlayPowerManagementTypes, string>();
                var converter = new OverlayPowerManagementTypesValueConverter();

                _overlaymode = SchemaHelper.OverlayMode(schema);
                if (_overlaymode == OverlayConstants.Overlay)
                {
                    // When several sub-schemas have this device type, the last one in the list is
                    // kept.
                    foreach (SchemaObject subschema in UpdateSchemas)
                    {
                        if (subschema.DeviceTypeID == DeviceConstants.DEV_BYTE_RXEX)
                        {
                            _subschema = subschema;
                        }
                    }

                    // Without the sub-schema no editor is loaded and the combo stays empty, so
                    // only the info-row refresh below takes effect.
                    if (_subschema != null)
                    {
                        // Each editor is created once and afterwards only refreshed from the
                        // current schema values.
                        if (_analogsettings == null)
                        {
                            _analogsettings = new AnalogSettingsObject(schema);
                        }
                        _analogsettings.CopyParameterToEditor(schema.Parameter.MeasurementTableList.AnalogSettings);

                        if (_commonsettings == null)
                        {
                            _commonsettings = new CommonSettingsObject(schema);
                        }
                        _commonsettings.CopyParameterToEditor(schema.Parameter.CommonSettings);

                        if (_inputsettings == null)
                        {
                            _inputsettings = new InputSettingsObject(schema);
                        }
                        _inputsettings.CopyParameterToEditor(schema.Parameter.InputSettings);

                        if (_radarvelocity == null)
                        {
                            _radarvelocity = new RadarVelocityObject(_subschema);
                        }
                        _radarvelocity.CopyParameterToEditor(_subschema.Parameter.RadarVelocity);

                        // The dictionary was recreated at the start of this call, so these two
                        // keys are new; adding an existing key to a Dictionary throws.
                        _powermanagementcomboitems.Add(OverlayPowerManagementTypes.FullEnergy, (string)converter.Convert(OverlayPowerManagementTypes.FullEnergy, null, null, null));
                        _powermanagementcomboitems.Add(OverlayPowerManagementTypes.LowEnergy, (string)converter.Convert(OverlayPowerManagementTypes.LowEnergy, null, null, null));

                        // SW2 set to AlwaysOn maps to LowEnergy; any other supply setting,
                        // Switched included, maps to FullEnergy.
                        if (_analogsettings.SensorSupplySW2 == AnalogSettingsConstants.AnalogSettingsParameterSensorSupplies.AlwaysOn)
                        {
                            PowerManagement = OverlayPowerManagementTypes.LowEnergy;
                        }
                        else
                        {
                            PowerManagement = OverlayPowerManagementTypes.FullEnergy;
                        }
                    }
                }

                // Also runs outside overlay mode, where it just deactivates every row.
                UpdatePowerManagementInfos();
            }
        }

        /// <summary>
        /// Writes back only when the step reports a modification, and then only the editors that
        /// changed. Analog, common and input settings go to the schema passed in, while radar
        /// velocity goes to the stored sub-schema. Each target runs its own UpdateSchema before the
        /// base step runs.
        /// </summary>
        public override void UpdateSchema(SchemaObject schema)
        {
            if (Modified)
            {
                if (_analogsettings != null && _analogsettings.Modified)
                {
                    schema.Parameter.MeasurementTableList.AnalogSettings.CopyParameterFromEditor(_analogsettings);
                    schema.Parameter.MeasurementTableList.AnalogSettings.UpdateSchema(schema);
                }

                if (_commonsettings != null && _commonsettings.Modified)
                {
                    schema.Parameter.CommonSettings.CopyParameterFromEditor(_commonsettings);
                    schema.Parameter.CommonSettings.UpdateSchema(schema);
                }

                if (_inputsettings != null && _inputsettings.Modified)
                {
                    schema.Parameter.InputSettings.CopyParameterFromEditor(_inputsettings);
                    schema.Parameter.InputSettings.UpdateSchema(schema);
                }

                if (_radarvelocity != null && _radarvelocity.Modified)
                {
                    _subschema.Parameter.RadarVelocity.CopyParameterFromEditor(_radarvelocity);
                    _subschema.Parameter.RadarVelocity.UpdateSchema(_subschema);
                }

                base.UpdateSchema(schema);
            }
        }

        /// <summary>
        /// Applies the preset for the chosen mode, then enforces a timing chain. The measurement
        /// duration must be at least warm-up plus delay plus 8 s, and the trigger timeout and the
        /// measurement interval must each be at least that duration plus 10 s. Values are only ever
        /// raised, never lowered.
        /// </summary>
        private void UpdatePowerManagement(OverlayPowerManagementTypes powermanagement)
        {
            if (_overlaymode == OverlayConstants.Overlay)
            {
                switch (powermanagement)
                {
                    case OverlayPowerManagementTypes.FullEnergy:
                        _analogsettings.SensorSupply12V14V = AnalogSettingsConstants.AnalogSettingsParameterSensorSupplies.AlwaysOn;
                        _analogsettings.SensorSupplySW2 = AnalogSettingsConstants.AnalogSettingsParameterSensorSupplies.Switched;
                        _analogsettings.HoldbackTime = 20;
                        // Software version IDs below 30300 use OutputDelay; later versions use
                        // PollingDelay instead.
                        if (Schema.SoftwareVersionID < 30300)
                        {
                            _inputsettings.OutputDelay = 0;
                        }
                        else
                        {
                            _inputsettings.PollingDelay = 2; //if sensor always on or set to on demand      2s
                        }
                        break;

                    // Both supplies stay on and the warm-up is 0. On software below 30300 the
                    // chain then gives at least 0 + 2 + 8 = 10 s of duration, and at least 20 s
                    // each for the timeout and the interval.
                    case OverlayPowerManagementTypes.LowEnergy:
                        _analogsettings.SensorSupply12V14V = AnalogSettingsConstants.AnalogSettingsParameterSensorSupplies.AlwaysOn;
                        _analogsettings.SensorSupplySW2 = AnalogSettingsConstants.AnalogSettingsParameterSensorSupplies.AlwaysOn;
                        _analogsettings.HoldbackTime = 0;
                        if (Schema.SoftwareVersionID < 30300)
                        {
                            _inputsettings.OutputDelay = 2;
                        }
                        else
                        {
                            _inputsettings.PollingDelay = 2; //if sensor always on or set to on demand      2s
                        }
                        break;

                    // Any other mode leaves the presets untouched but still enforces the timing
                    // minimums below.
                    default:
                        break;
                }

                //velocity measurement duration
                double holdbacktime = _analogsettings.HoldbackTime;
                // Same version split as the presets: the delay that enters the chain is
                // OutputDelay before 30300 and PollingDelay from 30300 on.
                int polldelay;
                if (Schema.SoftwareVersionID < 30300)
                {
                    polldelay = _inputsettings.OutputDelay;
                }
                else
                {
                    polldelay = _inputsettings.PollingDelay;
                }

                // Example for FullEnergy on version 30300 or later: 20 s warm-up plus 2 s delay
                // plus 8 gives 30, so a duration of 25 becomes 30. The comparison uses the double
                // warm-up time, while the assignment rounds it with Convert.ToInt32.
                if (_radarvelocity.MeasurementDuration < (holdbacktime + polldelay + 8))
                {
                    _radarvelocity.MeasurementDuration = (Convert.ToInt32(holdbacktime) + polldelay + 8); //velocity.output + holdback + polldelay + 8s      (for holdback power time and poll delay system time) 
                }

                //input timeout
                if (_inputsettings.TriggerTimeout < (_radarvelocity.MeasurementDuration + 10))
                {
                    // Continuing the example, a 30 s duration lifts a 35 s trigger timeout to 40
                    // s.
                    _inputsettings.TriggerTimeout = (_radarvelocity.MeasurementDuration + 10); //velocity.output + 10s
                }

                //measurement interval
                TimeSpan measinterval = ValueHelper.TimeSpanRoundToSeconds(ValueHelper.MelvatoTimeToTimeSpan(_commonsettings.MeasurementInterval));
                // The stored interval is converted to a TimeSpan and rounded to whole seconds
                // before it is compared with the duration plus 10 s.
                if (measinterval.TotalSeconds < (_radarvelocity.MeasurementDuration + 10))
                {
                    // The seconds-only TimeSpan constructor normalises values over 59: 40 becomes
                    // 0:00:40 and 70 becomes 0:01:10. The result is then converted back to the
                    // stored interval format.
                    measinterval = new TimeSpan(0, 0, _radarvelocity.MeasurementDuration + 10); //velocity.output + 10s
                    _commonsettings.MeasurementInterval = ValueHelper.TimeSpanToMelvatoTime(measinterval);
                }
            }

            // Runs in every case, so the info rows match the settings after each mode change.
            UpdatePowerManagementInfos();
        }

        /// <summary>
        /// Deactivates all ten rows. In overlay mode with loaded editors, it then fills rows 0 to 6
        /// with a label, a display value and an Index key: the two supplies, warm-up, delay,
        /// duration, trigger timeout and, depending on the trigger, the measurement interval. Rows
        /// 7 to 9 stay inactive here.
        /// </summary>
        private void UpdatePowerManagementInfos()
        {
            foreach (SetupAssistantParameterInfoObject info in _powermanagementinfos)
            {
                info.Active = false;
            }

            if (_overlaymode == OverlayConstants.Overlay && _analogsettings != null)
            {
                PowerManagementInfos[0].Active = true;
                PowerManagementInfos[0].Label = string.Format(LngMng.GetString("OverlayPowerManagementSupplyXSensor"), Schema.Device);

                // Both branches produce the same value. Only older software sets an Index key on
                // this row; newer software keeps whatever Index the row already had.
                if (Schema.SoftwareVersionID < 30300)
                {
                    PowerManagementInfos[0].Value = (string)new AnalogSettingsParameterSensorSupplyValueConverter().Convert(_analogsettings.SensorSupply12V14V, null, null, null);
                    PowerManagementInfos[0].Index = "mrl-sensor-supply-12v-14v";
                }
                else
                {
                    PowerManagementInfos[0].Value = (string)new AnalogSettingsParameterSensorSupplyValueConverter().Convert(_analogsettings.SensorSupply12V14V, null, null, null);
                }

                PowerManagementInfos[1].Active = true;
                PowerManagementInfos[1].Label = LngMng.GetString("OverlayPowerManagementSupplyLevelSensor");
                PowerManagementInfos[1].Value = (string)new AnalogSettingsParameterSensorSupplyValueConverter().Convert(_analogsettings.SensorSupplySW2, null, null, null);
                PowerManagementInfos[1].Index = "mrl-sensor-supply-sw2";

                PowerManagementInfos[2].Active = true;
                PowerManagementInfos[2].Label = string.Format("{0} [{1}]", LngMng.GetString("ParamWarmUpTime"), LngMng.GetString("UnitTime_s"));
                PowerManagementInfos[2].Value = ValueHelper.FloatToString(_analogsettings.HoldbackTime, 10, true);
                PowerManagementInfos[2].Index = "generic-warm-up-time";

                // On software 30300 or later the polling-delay row is filled but left inactive.
                if (Schema.SoftwareVersionID < 30300)
                {
                    PowerManagementInfos[3].Active = true;
                    PowerManagementInfos[3].Label = string.Format("{0} [{1}]", LngMng.GetString("ParameterInternalOutputDelay"), LngMng.GetString("UnitTime_s"));
                    PowerManagementInfos[3].Value = ValueHelper.FloatToString(_inputsettings.OutputDelay, 10, true);
                    PowerManagementInfos[3].Index = "mrl-output-delay";
                }
                else
                {
                    PowerManagementInfos[3].Active = false;
                    PowerManagementInfos[3].Label = string.Format("{0} [{1}]", LngMng.GetString("ParameterInternalPollingDelay"), LngMng.GetString("UnitTime_s"));
                    PowerManagementInfos[3].Value = ValueHelper.FloatToString(_inputsettings.PollingDelay, 10, true);
                    PowerManagementInfos[3].Index = "generic-rs-485-polling-delay";
                }

                PowerManagementInfos[4].Active = true;
                PowerManagementInfos[4].Label = string.Format("{0} [{1}]", LngMng.GetString("RadarVelocityMeasurementDuration"), LngMng.GetString("UnitTime_s"));
                PowerManagementInfos[4].Value = ValueHelper.IntToString(_radarvelocity.MeasurementDuration, "");
                PowerManagementInfos[4].Index = "rq-discharge-measurement-duration";

                PowerManagementInfos[5].Active = true;
                PowerManagementInfos[5].Label = string.Format("{0} [{1}]", LngMng.GetString("OverlayPowerManagementTriggerTimeout"), LngMng.GetString("UnitTime_s"));
                PowerManagementInfos[5].Value = ValueHelper.IntToString(_inputsettings.TriggerTimeout, "");
                PowerManagementInfos[5].Index = "generic-rs-485-port-trig-timeout";

                // The interval row is shown only for the Interval and All triggers. For any other
                // trigger it stays inactive from the reset above, and its earlier content remains.
                switch (_commonsettings.MeasurementTrigger)
                {
                    case CommonSettingsConstants.CommonSettingsParameterMeasurementTriggers.Interval:
                    case CommonSettingsConstants.CommonSettingsParameterMeasurementTriggers.All:
                        PowerManagementInfos[6].Active = true;
                        PowerManagementInfos[6].Label = LngMng.GetString("CommonLabelMeasurementInterval");
                        PowerManagementInfos[6].Value = _commonsettings.MeasurementInterval;
                        PowerManagementInfos[6].Index = "generic-measurement-interval";
                        break;

                    default:
                        break;
                }
            }
        }
    }
}

/*
 * Keeps editable copies of a schema's shared radar and radar velocity settings for a setup
 * assistant step. In Overlay mode, it also keeps copies of the analog, common and input settings
 * of a main schema taken from the update schemas. UpdateParameter fills the copies and finds the
 * overlay mode and main schema. The MeasurementDuration setter ties the velocity duration to the
 * main schema's hold-back time, delay, trigger timeout and measurement interval. UpdateSchema
 * writes the radar groups into the given schema and the main-schema groups into the main schema.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings;
using Commander.Core.Schema.Helper.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.InputSettings;
using Commander.Core.Schema.Helper.Parameter.RadarCommon;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
    public class SetupAssistantStepRadarVelocityItem : SetupAssistantStepBaseItem
    {
        // Private
        private RadarCommonObject _radarcommon;
        private RadarVelocityObject _radarvelocity;
        private AnalogSettingsObject _analogsettings;
        private CommonSettingsObject _commonsettings;
        private InputSettingsObject _inputsettings;
        /// <summary>
        /// Overlay mode of the given schema, or of the first update schema when the given schema is
        /// in none of the three overlay modes.
        /// </summary>
        private int _overlaymode;
        /// <summary>
        /// The first update schema when in Overlay mode, otherwise null. The analog, common and
        /// input copies are read from it and written back to it, not to the schema passed to
        /// UpdateSchema.
        /// </summary>
        private SchemaObject _mainschema;
        private bool _commandsactive;
        private bool _siteactive;
        public bool _measurementdurationreplacement;

        public RadarCommonObject RadarCommon { get { return _radarcommon; } }
        public RadarVelocityObject RadarVelocity { get { return _radarvelocity; } }

        /// <summary>
        /// Change-notifying flag. UpdateParameter sets it to true once a main schema is found, and
        /// nothing in this class sets it back to false.
        /// </summary>
        public bool CommandsActive
        {
            get
            {
                return _commandsactive;
            }
            set
            {
                // Notification fires only on an actual change, so assigning the same value again
                // raises nothing.
                if (_commandsactive != value)
                {
                    _commandsactive = value;
                    RaisePropertyChanged(() => CommandsActive);
                }
            }
        }
        public bool SiteActive
        {
            get
            {
                return _siteactive;
            }
            set
            {
                if (_siteactive != value)
                {
                    _siteactive = value;
                    RaisePropertyChanged(() => SiteActive);
                }
            }
        }
        public bool MeasurementDurationReplacement
        {
            get
            {
                return _measurementdurationreplacement;
            }
            set
            {
                if (_measurementdurationreplacement != value)
                {
                    _measurementdurationreplacement = value;
                    RaisePropertyChanged(() => MeasurementDurationReplacement);
                }
            }
        }

        public int MeasurementDuration // Pflichtlasten bei Overlay
        {
            get
            {
                return _radarvelocity.MeasurementDuration;
            }
            set
            {
                // Equal values are ignored entirely: no clamping, no side effects and no
                // notification.
                if (_radarvelocity.MeasurementDuration != value)
                {
                    _radarvelocity.MeasurementDuration = value;
                    // Outside Overlay mode the value is stored as given. In Overlay mode it is
                    // clamped and also pushes values into the main-schema copies, which exist only
                    // after UpdateParameter found a main schema.
                    if (_overlaymode == OverlayConstants.Overlay)
                    {
                        // Hold-back time comes from the main schema's analog copy and is converted
                        // to an int.
                        int holdbacktime = ValueHelper.ObjectToInt(AnalogSettingsParameterHelpers.HoldbackTime(_analogsettings.HoldbackTime, 0.0, _mainschema));
                        int pollingdelay;
                        // Schemas whose SoftwareVersionID is below 30300 take the delay from
                        // OutputDelay; newer ones take it from PollingDelay.
                        if (_mainschema.SoftwareVersionID < 30300)
                        {
                            pollingdelay = _inputsettings.OutputDelay;
                        }
                        else
                        {
                            pollingdelay = _inputsettings.PollingDelay;
                        }
                        // The floor is hold-back time plus delay plus 8. Example: hold-back 5 and
                        // delay 3 give 16, so a requested 10 becomes 16 and a requested 20 stays
                        // 20.
                        if (_radarvelocity.MeasurementDuration < holdbacktime + pollingdelay + 8)
                        {
                            _radarvelocity.MeasurementDuration = holdbacktime + pollingdelay + 8;
                        }
                        // The trigger timeout always follows the final duration plus 10, so a
                        // duration of 16 gives 26.
                        _inputsettings.TriggerTimeout = _radarvelocity.MeasurementDuration + 10;
                        // The interval is read in seconds and only ever raised. With a duration of
                        // 16, an interval of 20 becomes 26, while an interval of 60 stays
                        // unchanged.
                        int commoninterval = ValueHelper.TimeSpanToSeconds(ValueHelper.MelvatoTimeToTimeSpan(_commonsettings.MeasurementInterval));
                        if (commoninterval < _radarvelocity.MeasurementDuration + 10)
                        {
                            _commonsettings.MeasurementInterval = ValueHelper.IntToString(_radarvelocity.MeasurementDuration + 10, commoninterval.ToString());
                        }
                    }
                    // This fires even when the value was clamped, so bindings read back the stored
                    // duration rather than the requested one.
                    RaisePropertyChanged(() => MeasurementDuration);
                }
            }
        }
        
        public override bool GetModified()
        {
            // A modified main-schema copy returns true at once. The null checks cover steps where
            // no main schema was found and these copies were never built.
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
            // Reached only when no main-schema copy is modified, so the radar copies decide the
            // result.
            return _radarcommon.Modified || _radarvelocity.Modified;
        }

        // Constructor
        public SetupAssistantStepRadarVelocityItem(SchemaObject schema, SchemaObject baseschema) : base(schema, baseschema)
        { }

        public SetupAssistantStepRadarVelocityItem(SchemaObject schema, SchemaObject baseschema, List<SchemaObject> updateschemas) : base(schema, baseschema, updateschemas)
        { }

        // Methoden
        public override void UpdateParameter(SchemaObject schema, bool create)
        {
            // Copy from schema
            if (create)
            {
                // The radar copies are built only when create is true, so the first call must pass
                // true.
                _radarcommon = new RadarCommonObject(schema);
            }
            _radarcommon.CopyParameterToEditor(schema.Parameter.RadarCommon);
            if (create)
            {
                _radarvelocity = new RadarVelocityObject(schema);
            }
            _radarvelocity.CopyParameterToEditor(schema.Parameter.RadarVelocity);
            _overlaymode = Commander.Core.Schema.Helper.Schema.SchemaHelper.OverlayMode(schema);
            // Example: the given schema is not in any overlay mode and UpdateSchemas holds A, so
            // A's mode is used. With no update schemas, the given schema's own mode stays.
            if (_overlaymode != OverlayConstants.Overlay && _overlaymode != OverlayConstants.OverlayOnlyIR && _overlaymode != OverlayConstants.OverlayRRB)
            {
                if (UpdateSchemas != null && UpdateSchemas.Count > 0)
                {
                    _overlaymode = Commander.Core.Schema.Helper.Schema.SchemaHelper.OverlayMode(UpdateSchemas[0]);
                }
            }

            // Cleared on every call, so a main schema is kept only while the overlay mode is still
            // Overlay.
            _mainschema = null;

            if (_overlaymode == OverlayConstants.Overlay)
            {
                // Pflichtlasten (und gesperrte Subzyklusdauer)
                if (UpdateSchemas != null && UpdateSchemas.Count > 0)
                {
                    _mainschema = UpdateSchemas[0];
                }
                if (_mainschema != null)
                {
                    // Von Hauptanlage
                    if (_analogsettings == null)
                    {
                        _analogsettings = new AnalogSettingsObject(_mainschema);
                    }
                    // Analog settings are read from the main schema's measurement table list, and
                    // UpdateSchema writes them back to the same place.
                    _analogsettings.CopyParameterToEditor(_mainschema.Parameter.MeasurementTableList.AnalogSettings);
                    if (_commonsettings == null)
                    {
                        _commonsettings = new CommonSettingsObject(_mainschema);
                    }
                    _commonsettings.CopyParameterToEditor(_mainschema.Parameter.CommonSettings);
                    if (_inputsettings == null)
                    {
                        _inputsettings = new InputSettingsObject(_mainschema);
                    }
                    _inputsettings.CopyParameterToEditor(_mainschema.Parameter.InputSettings);
                    // All three flags are set only when a main schema was found; they are not
                    // cleared when none is found.
                    MeasurementDurationReplacement = true;
                    CommandsActive = true;
                    SiteActive = true;
                }
            }
        }

        public override void UpdateSchema(SchemaObject schema)
        {
            // Gated by the inherited Modified flag. Each modified copy is written back to its own
            // target and followed by that group's UpdateSchema, and base.UpdateSchema runs last,
            // with the given schema.
            if (Modified)
            {
                // Copy to schema
                if (_radarcommon.Modified)
                {
                    schema.Parameter.RadarCommon.CopyParameterFromEditor(_radarcommon);
                    schema.Parameter.RadarCommon.UpdateSchema(schema);
                }
                if (_radarvelocity.Modified)
                {
                    schema.Parameter.RadarVelocity.CopyParameterFromEditor(_radarvelocity);
                    schema.Parameter.RadarVelocity.UpdateSchema(schema);
                }
                if (_analogsettings != null && _analogsettings.Modified)
                {
                    // Main-schema groups are written to _mainschema and updated against it, not
                    // against the schema passed in.
                    _mainschema.Parameter.MeasurementTableList.AnalogSettings.CopyParameterFromEditor(_analogsettings);
                    _mainschema.Parameter.MeasurementTableList.AnalogSettings.UpdateSchema(_mainschema);
                }
                if (_commonsettings != null && _commonsettings.Modified)
                {
                    _mainschema.Parameter.CommonSettings.CopyParameterFromEditor(_commonsettings);
                    _mainschema.Parameter.CommonSettings.UpdateSchema(_mainschema);
                }
                if (_inputsettings != null && _inputsettings.Modified)
                {
                    _mainschema.Parameter.InputSettings.CopyParameterFromEditor(_inputsettings);
                    _mainschema.Parameter.InputSettings.UpdateSchema(_mainschema);
                }
                base.UpdateSchema(schema);
            }
        }
    }
}

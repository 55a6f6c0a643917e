/*
 * Keeps editable copies of three parameter groups of one schema for a setup assistant step: output
 * settings, radar output and shared radar settings. UpdateParameter fills all three from the
 * schema, building them when create is true. The view edits them through the read-only properties.
 * GetModified and UpdateSchema both look at all three copies; UpdateSchema writes back only the
 * groups that changed, each followed by that group's UpdateSchema.
 */
using Commander.Core.Schema.Helper.Parameter.OutputSettings;
using Commander.Core.Schema.Helper.Parameter.RadarCommon;
using Commander.Core.Schema.Helper.Parameter.RadarOutput;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
    public class SetupAssistantStepRadarOutputItem : SetupAssistantStepBaseItem
    {
        // Private
        private OutputSettingsObject _outputsettings;
        private RadarOutputObject _radaroutput;
        private RadarCommonObject _radarcommon;

        // Properties
        public OutputSettingsObject OutputSettings { get { return _outputsettings; } }
        public RadarOutputObject RadarOutput { get { return _radaroutput; } }
        public RadarCommonObject RadarCommon { get { return _radarcommon; } }

        public override bool GetModified()
        {
            // A change in any one of the three copies marks the step as modified.
            return _outputsettings.Modified || _radaroutput.Modified || _radarcommon.Modified;
        }

        // Konstruktor
        public SetupAssistantStepRadarOutputItem(SchemaObject schema, SchemaObject baseschema) : base(schema, baseschema)
        { }

        // Methoden
        public override void UpdateParameter(SchemaObject schema, bool create)
        {
            // Copy from schema
            if (create)
            {
                // Each copy is built only when create is true. Later calls with false refill the
                // same objects, so the first call must pass true.
                _outputsettings = new OutputSettingsObject(schema);
            }
            _outputsettings.CopyParameterToEditor(schema.Parameter.OutputSettings);
            if (create)
            {
                _radaroutput = new RadarOutputObject(schema);
            }
            _radaroutput.CopyParameterToEditor(schema.Parameter.RadarOutput);
            if (create)
            {
                _radarcommon = new RadarCommonObject(schema);
            }
            _radarcommon.CopyParameterToEditor(schema.Parameter.RadarCommon);
        }

        public override void UpdateSchema(SchemaObject schema)
        {
            // Groups are written back independently. If only the radar output changed, only that
            // group is copied and updated, but base.UpdateSchema still runs once at the end.
            if (_outputsettings.Modified || _radaroutput.Modified || _radarcommon.Modified)
            {
                // Copy to schema
                if (_outputsettings.Modified)
                {
                    schema.Parameter.OutputSettings.CopyParameterFromEditor(_outputsettings);
                    schema.Parameter.OutputSettings.UpdateSchema(schema);
                }
                if (_radaroutput.Modified)
                {
                    schema.Parameter.RadarOutput.CopyParameterFromEditor(_radaroutput);
                    schema.Parameter.RadarOutput.UpdateSchema(schema);
                }
                if (_radarcommon.Modified)
                {
                    schema.Parameter.RadarCommon.CopyParameterFromEditor(_radarcommon);
                    schema.Parameter.RadarCommon.UpdateSchema(schema);
                }
                base.UpdateSchema(schema);
            }
        }
    }
}

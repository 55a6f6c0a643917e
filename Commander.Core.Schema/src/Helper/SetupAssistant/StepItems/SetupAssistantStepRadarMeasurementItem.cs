/*
 * Keeps one editable copy of a schema's shared radar settings for a setup assistant step.
 * UpdateParameter fills it from the schema, building it first when create is true. UpdateSchema
 * copies it back, then runs the group's update and the base step's update, but only when the copy
 * was modified.
 */
using Commander.Core.Schema.Helper.Parameter.RadarCommon;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
    public class SetupAssistantStepRadarMeasurementItem : SetupAssistantStepBaseItem
    {
        // Private
        private RadarCommonObject _radarcommon;

        // Properties
        public RadarCommonObject RadarCommon { get { return _radarcommon; } }

        public override bool GetModified()
        {
            return _radarcommon.Modified;
        }

        // Konstruktor
        public SetupAssistantStepRadarMeasurementItem(SchemaObject schema, SchemaObject baseschema) : base(schema, baseschema)
        { }

        // Methoden
        public override void UpdateParameter(SchemaObject schema, bool create)
        {
            // Copy from schema
            if (create)
            {
                // With create false the existing copy is refilled, so an earlier call with true is
                // required or the next line dereferences null.
                _radarcommon = new RadarCommonObject(schema);
            }
            _radarcommon.CopyParameterToEditor(schema.Parameter.RadarCommon);
        }

        public override void UpdateSchema(SchemaObject schema)
        {
            if (_radarcommon.Modified)
            {
                // Copy to schema
                schema.Parameter.RadarCommon.CopyParameterFromEditor(_radarcommon);
                // The group's own update runs before the base step's update.
                schema.Parameter.RadarCommon.UpdateSchema(schema);
                base.UpdateSchema(schema);
            }
        }
    }
}

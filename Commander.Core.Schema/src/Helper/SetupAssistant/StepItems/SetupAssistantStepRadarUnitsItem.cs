/*
 * Keeps editable copies of a schema's radar units, shared radar settings and auxiliary radar
 * settings for a setup assistant step. UpdateParameter fills all three from the schema, creating
 * them when create is true. UpdateSchema writes back only the units and shared copies, and only
 * the ones that changed. The auxiliary copy is read by the step but never written back.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Schema.Helper.Parameter.RadarAux;
using Commander.Core.Schema.Helper.Parameter.RadarCommon;
using Commander.Core.Schema.Helper.Parameter.RadarUnits;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
    public class SetupAssistantStepRadarUnitsItem : SetupAssistantStepBaseItem
    {
        // Private
        private RadarUnitsObject _radarunits;
        private RadarCommonObject _radarcommon;
        private RadarAuxObject _radaraux;

        // Properties
        public RadarUnitsObject RadarUnits { get { return _radarunits; } }
        public RadarCommonObject RadarCommon { get { return _radarcommon; } }
        public RadarAuxObject RadarAux { get { return _radaraux; } }
        /// <summary>
        /// Evaluated on every read from the step's Schema device type and configuration IDs; the
        /// result is not stored.
        /// </summary>
        public bool RadarDeviceIsSQ { get { return DeviceHelper.RadarDeviceIsSQ(Schema.DeviceTypeID, Schema.ConfigID); } }

        public override bool GetModified()
        {
            // Reports only the units copy. UpdateSchema checks the shared radar copy on its own.
            return _radarunits.Modified;
        }

        // Konstruktor
        public SetupAssistantStepRadarUnitsItem(SchemaObject schema, SchemaObject baseschema) : base(schema, baseschema)
        { }

        // Methoden
        public override void UpdateParameter(SchemaObject schema, bool create)
        {
            // Copy from schema
            if (create)
            {
                // New objects are built only when create is true. A first call with false would
                // dereference null on the next copy.
                _radarunits = new RadarUnitsObject(schema);
            }
            _radarunits.CopyParameterToEditor(schema.Parameter.RadarUnits);
            if (create)
            {
                _radarcommon = new RadarCommonObject(schema);
            }
            _radarcommon.CopyParameterToEditor(schema.Parameter.RadarCommon);
            if (create)
            {
                _radaraux = new RadarAuxObject(schema);
            }
            _radaraux.CopyParameterToEditor(schema.Parameter.RadarAux);
        }

        public override void UpdateSchema(SchemaObject schema)
        {
            // The auxiliary copy is not part of this check, so edits to it are never copied into
            // the schema here.
            if (_radarunits.Modified || _radarcommon.Modified)
            {
                // Copy to schema
                if (_radarunits.Modified)
                {
                    schema.Parameter.RadarUnits.CopyParameterFromEditor(_radarunits);
                    schema.Parameter.RadarUnits.UpdateSchema(schema);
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

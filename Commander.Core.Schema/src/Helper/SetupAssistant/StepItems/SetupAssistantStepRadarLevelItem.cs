/*
 * Keeps editable copies of a schema's radar level settings and shared radar settings for one setup
 * assistant step, and decides which parts of the step are shown. UpdateParameter fills both copies
 * from a schema. It also works out an overlay mode and three visibility modes, which the view
 * reads through the read-only properties. GetModified reports a change in either copy.
 * UpdateSchema writes back only the copies that changed and then calls the base step's update.
 */
using System.Collections.Generic;
using Commander.Core.Schema.Helper.Parameter.RadarCommon;
using Commander.Core.Schema.Helper.Parameter.RadarLevel;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Visibility;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
    public class SetupAssistantStepRadarLevelItem : SetupAssistantStepBaseItem
    {
        // Private
        private RadarLevelObject _radarlevel;
        private RadarCommonObject _radarcommon;
        private VisibilityModes _testvisibilitymode;
        private VisibilityModes _adjustvisibilitymode;
        private VisibilityModes _wvpriorityvisibilitymode;
        /// <summary>
        /// Overlay mode of the given schema, or of the first update schema when the given schema is
        /// in none of the three overlay modes. It is used only to pick the visibility modes.
        /// </summary>
        private int _overlaymode;

        public RadarLevelObject RadarLevel { get { return _radarlevel; } }
        public RadarCommonObject RadarCommon { get { return _radarcommon; } }
        public VisibilityModes TestVisibilityMode { get { return _testvisibilitymode; } }
        public VisibilityModes AdjustVisibilityMode { get { return _adjustvisibilitymode; } }
        public VisibilityModes WVPriorityVisibilityMode { get { return _wvpriorityvisibilitymode; } }

        public override bool GetModified()
        {
            // Either group counts on its own. UpdateSchema uses the same check to decide whether
            // to write anything back.
            return _radarlevel.Modified || _radarcommon.Modified;
        }

        // Constructor
        public SetupAssistantStepRadarLevelItem(SchemaObject schema, SchemaObject baseschema) : base(schema, baseschema)
        { }

        public SetupAssistantStepRadarLevelItem(SchemaObject schema, SchemaObject baseschema, List<SchemaObject> updateschemas) : base(schema, baseschema, updateschemas)
        { }

        // Methoden
        public override void UpdateParameter(SchemaObject schema, bool create)
        {
            // Copy from schema
            if (create)
            {
                // With create true, new editor objects are built. With create false, the existing
                // ones are refilled, so the first call must pass true or the copy on the next line
                // dereferences null.
                _radarlevel = new RadarLevelObject(schema);
            }
            _radarlevel.CopyParameterToEditor(schema.Parameter.RadarLevel);
            if (create)
            {
                _radarcommon = new RadarCommonObject(schema);
            }
            _radarcommon.CopyParameterToEditor(schema.Parameter.RadarCommon);
            _overlaymode = Commander.Core.Schema.Helper.Schema.SchemaHelper.OverlayMode(schema);
            // Example: the given schema is not in Overlay, OverlayOnlyIR or OverlayRRB, and
            // UpdateSchemas holds schemas A and B, so the mode of A is used. With no update
            // schemas, the given schema's own mode stays.
            if (_overlaymode != OverlayConstants.Overlay && _overlaymode != OverlayConstants.OverlayOnlyIR && _overlaymode != OverlayConstants.OverlayRRB)
            {
                if (UpdateSchemas != null && UpdateSchemas.Count > 0)
                {
                    _overlaymode = Commander.Core.Schema.Helper.Schema.SchemaHelper.OverlayMode(UpdateSchemas[0]);
                }
            }
            // All three start visible on every call, so a hidden state from an earlier call does
            // not carry over.
            _testvisibilitymode = VisibilityModes.Visible;
            _adjustvisibilitymode = VisibilityModes.Visible;
            _wvpriorityvisibilitymode = VisibilityModes.Visible;
            // This reads the shared settings that were just copied, so it must stay after the copy
            // above.
            if (!RadarCommon.WVPriorityActive)
            {
                _wvpriorityvisibilitymode = VisibilityModes.Invisible;
            }
            // Overlay overrides the check above: test and adjust are hidden, and WV priority is
            // shown even when WVPriorityActive is false.
            if (_overlaymode == OverlayConstants.Overlay)
            {
                _testvisibilitymode = VisibilityModes.Invisible;
                _adjustvisibilitymode = VisibilityModes.Invisible;
                _wvpriorityvisibilitymode = VisibilityModes.Visible;
            }
        }

        public override void UpdateSchema(SchemaObject schema)
        {
            // When neither copy changed, nothing is written and the base update is skipped.
            // Otherwise each changed group is copied into the schema and its own UpdateSchema runs
            // before base.UpdateSchema.
            if (_radarlevel.Modified || _radarcommon.Modified)
            {
                // Copy to schema
                if (_radarlevel.Modified)
                {
                    schema.Parameter.RadarLevel.CopyParameterFromEditor(_radarlevel);
                    schema.Parameter.RadarLevel.UpdateSchema(schema);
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

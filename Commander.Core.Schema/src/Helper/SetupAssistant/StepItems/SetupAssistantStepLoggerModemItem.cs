/*
 * Edits a schema's modem settings for one setup-assistant step. UpdateParameter builds or
 * refreshes an editor copy of the settings, and bindings read and change that copy through the
 * exposed properties. UpdateSchema writes the copy back only when the editor or any data
 * transmission reports a change. The APN selection command passes the schema and the editor to a
 * mediator overlay. UpdateParameter with create set must run first, because every other member
 * dereferences the editor field.
 */
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Schema.Helper.Parameter.ModemSettings;
using Commander.Core.Schema.Helper.Parameter.ModemSettings.Constants;
using Commander.Core.Schema.Models;
using MvvmCross.Commands;
using Melvato.Core.Common.Helpers.Mediators;
using System.Collections.ObjectModel;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
    public class SetupAssistantStepLoggerModemItem : SetupAssistantStepBaseItem
    {
        #region ModemSettings

        /// <summary>
        /// Editor copy of the schema's modem settings; null until UpdateParameter is called with
        /// create set.
        /// </summary>
        ModemSettingsObject _modemsettings;

        public ModemSettingsObject ModemSettings
        {
            get
            {
                return _modemsettings;
            }
        }

        public ObservableCollection<ModemDataTransmissionObject> DataTransmissions
        {
            get
            {
                return _modemsettings.DataTransmissions;
            }
        }

        public ModemDataTransmissionObject SelectedDataTransmission
        {
            get
            {
                return _modemsettings.SelectedDataTransmission;
            }
            set
            {
                _modemsettings.SelectedDataTransmission = value;
                // Notifies bindings on this item, since the value itself is stored on the editor
                // object.
                RaisePropertyChanged(() => SelectedDataTransmission);
            }
        }

        private bool DataTransmissionsModified
        {
            get
            {
                // Returns at the first modified entry; an empty collection counts as unmodified.
                foreach (ModemDataTransmissionObject obj in DataTransmissions)
                {
                    if (obj.Modified)
                        return true;
                }
                return false;
            }
        }

        #endregion ModemSettings

        public override bool GetModified()
        {
            return _modemsettings.Modified || DataTransmissionsModified;
        }

        public SetupAssistantStepLoggerModemItem(SchemaObject schema, SchemaObject baseschema) : base(schema, baseschema) { }

        public IMvxCommand APNSelectCommand
        {
            get
            {
                // A new command instance is created on every get.
                return new MvxCommand(() => { APNSelect(); });
            }
        }

        private void APNSelect()
        {
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OVERLAY_APNSELECTION, new APNSelectionNestedParameters() { Schema = Schema, ModemSettings = ModemSettings });
        }

        public override void UpdateParameter(SchemaObject schema, bool create)
        {
            if (create)
            {
                _modemsettings = new ModemSettingsObject(schema);
            }
            // Runs whether or not create is set, so a later refresh reloads the existing editor
            // from the schema's current parameters.
            _modemsettings.CopyParameterToEditor(schema.Parameter.ModemSettings);
        }

        public override void UpdateSchema(SchemaObject schema)
        {
            // Uses the same test as GetModified; when nothing changed, neither the schema nor the
            // base step is touched.
            if (_modemsettings.Modified || DataTransmissionsModified)
            {
                // Editor values are copied into the parameter object first, so the two schema
                // updates below work on the edited values.
                schema.Parameter.ModemSettings.CopyParameterFromEditor(_modemsettings);
                schema.Parameter.ModemSettings.UpdateSchema(schema);
                base.UpdateSchema(schema);
            }
        }
    }
}

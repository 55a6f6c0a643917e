/*
 * Holds the editable state behind the logger messages step of the setup assistant: editor copies
 * of the messages table, the additional time settings and the modem settings, plus the schema's
 * own measurement table. UpdateParameter must run with create set to true before anything else,
 * because it builds the three editor objects that GetModified, UpdateSchema and the commands
 * dereference. Later calls with create false refill those same objects from the schema.
 * UpdateSchema writes back only the parts whose Modified flag is set. The subject and content
 * commands pass the selected message item through the mediator to open a code overlay, and
 * ShowMeasurements shows or hides the measurements panel.
 */
using System;
using System.Linq.Expressions;

using MvvmCross.Commands;

using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Visibility;

using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Schema.Helper.Parameter.AdditionalTimeSettings;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MessagesTable;
using Commander.Core.Schema.Helper.Parameter.MessagesTable.Constants;
using Commander.Core.Schema.Helper.Parameter.ModemSettings;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
    public class SetupAssistantStepLoggerMessagesItem : SetupAssistantStepBaseItem
    {
        #region "Public properties"

        /// <summary>
        /// Null until UpdateParameter runs with create true; the same instance is then refilled on
        /// every later call.
        /// </summary>
        private MessagesTableListObject _messagestablelist;
        public MessagesTableListObject MessagesTableList
        {
            get { return _messagestablelist; }
        }
        
        /// <summary>
        /// Unlike the other three parts, this is read live from Schema.Parameter rather than held
        /// as an editor copy, which is why UpdateSchema only forces its json update and copies
        /// nothing back for it.
        /// </summary>
        public MeasurementTableListObject MeasurementTableList
        {
            get { return Schema.Parameter.MeasurementTableList; }
        }

        private AdditionalTimeSettingsObject _additionaltimesettings;
        public AdditionalTimeSettingsObject AdditionalTimeSettings
        {
            get { return _additionaltimesettings; }
        }

        private ModemSettingsObject _modemsettings;
        public ModemSettingsObject ModemSettings
        {
            get { return _modemsettings; }
        }

        /// <summary>
        /// UpdateParameter collapses the panel on first create; ShowMeasurements then toggles it
        /// between Collapsed and Visible.
        /// </summary>
        private VisibilityModes _measurementsvisibilitymode = VisibilityModes.Collapsed;
        public VisibilityModes MeasurementsVisibilityMode
        {
            get { return _measurementsvisibilitymode; }
            set
            {
                if (_measurementsvisibilitymode != value)
                {
                    _measurementsvisibilitymode = value;
                    RaisePropertyChanged(() => MeasurementsVisibilityMode);
                }
            }
        }

        public int SubjectSelectionStart { get; set; }

        public int SubjectSelectionLength { get; set; }

        public string SubjectSelectedText { get; set; } = "";

        public int ContentSelectionStart { get; set; }

        public int ContentSelectionLength { get; set; }

        public string ContentSelectedText { get; set; } = "";

        #endregion

        #region "Construction"

        public SetupAssistantStepLoggerMessagesItem(SchemaObject schema, SchemaObject baseschema)
            : base(schema, baseschema)
        { }

        #endregion

        #region "Destruction"

        /// <summary>
        /// Requires a prior UpdateParameter with create true, since the three editor fields are
        /// null until then.
        /// </summary>
        public override bool GetModified()
        {
            return _messagestablelist.Modified || MeasurementTableList.Modified || _additionaltimesettings.Modified || _modemsettings.Modified;
        }

        #endregion

        #region "Public event handling"

        public delegate void MessagesItemModifiedChangedEvent(object sender, EventArgs e);
        public event MessagesItemModifiedChangedEvent OnModifiedChanged;
        
        /// <summary>
        /// Forwards a table item's change only while the step as a whole reports Modified, so an
        /// item returning to unmodified raises nothing; the step itself, not the item, is passed as
        /// sender.
        /// </summary>
        private void DoModifiedChanged(object sender, EventArgs e)
        {
            if (OnModifiedChanged != null)
                if (Modified)
                    OnModifiedChanged(this, new EventArgs());
        }

        /// <summary>
        /// Each read builds a new command; with a null canExecute it can always execute.
        /// </summary>
        public IMvxCommand SubjectCodeCommand
        {
            get
            {
                return new MvxCommand(() => this.SubjectCode(),null);
            }
        }

        /// <summary>
        /// Does nothing when no message item is selected; otherwise the mediator carries the
        /// Subject code type, the schema and the selected item to whichever colleague handles the
        /// message code overlay.
        /// </summary>
        private void SubjectCode()
        {
            if (_messagestablelist.SelectedMessagesTableItem != null)
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OVERLAY_MESSAGECODE, new MessagesCodeNestedParameters() { Code = MessagesCodeTypes.Subject, Schema = this.Schema, MessagesTableItem = _messagestablelist.SelectedMessagesTableItem });
        }

        public IMvxCommand ContentCodeCommand
        {
            get
            {
                return new MvxCommand(() => this.ContentCode(), null);
            }
        }

        /// <summary>
        /// Same as SubjectCode but with the Content code type, so one overlay handler serves both
        /// fields.
        /// </summary>
        private void ContentCode()
        {
            if (_messagestablelist.SelectedMessagesTableItem != null)
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OVERLAY_MESSAGECODE, new MessagesCodeNestedParameters() { Code = MessagesCodeTypes.Content, Schema = this.Schema, MessagesTableItem = _messagestablelist.SelectedMessagesTableItem });
        }

        public IMvxCommand ShowMeasurementsCommand
        {
            get
            {
                return new MvxCommand(() => this.ShowMeasurements(), null);
            }
        }

        private void ShowMeasurements()
        {
            // Invisible matches neither case and is left unchanged, so this only toggles between
            // Visible and Collapsed.
            switch (_measurementsvisibilitymode)
            {
                case VisibilityModes.Visible:
                    MeasurementsVisibilityMode = VisibilityModes.Collapsed;
                    break;
                case VisibilityModes.Collapsed:
                    MeasurementsVisibilityMode = VisibilityModes.Visible;
                    break;
            }
        }
        #endregion

        #region "Public functions"

        /// <summary>
        /// The first call must pass create true, or the editor fields below are still null.
        /// </summary>
        public override void UpdateParameter(SchemaObject schema, bool create)
        {
            if (create)
                _messagestablelist = new MessagesTableListObject(schema);
            _messagestablelist.CreateTableItems(schema);
            _messagestablelist.UpdateTableItems(schema);
            // Handlers are attached only if something already subscribes to OnModifiedChanged at
            // this moment, so subscribe before calling UpdateParameter.
            if (OnModifiedChanged != null)
                foreach (var bmti in _messagestablelist.BaseMessagesTableItems)
                    bmti.OnModifiedChanged += new MessagesTableObject.MessagesTableModifiedChangedEvent(DoModifiedChanged);

            // First create
            if (create)
                _additionaltimesettings = new AdditionalTimeSettingsObject(schema);
            // The editor object is created only once, but it is reloaded from the schema on every
            // call, which discards unsaved edits.
            _additionaltimesettings.CopyParameterToEditor(schema.Parameter.AdditionalTimeSettings);

            // First create
            if (create)
                _modemsettings = new ModemSettingsObject(schema);
            _modemsettings.CopyParameterToEditor(schema.Parameter.ModemSettings);

            // Only a first create resets the panel, so a refresh keeps the user's current Visible
            // or Collapsed choice.
            if (create)
                _measurementsvisibilitymode = VisibilityModes.Collapsed;
        }

        public override void UpdateSchema(SchemaObject schema)
        {
            // When no part is modified, nothing is written and base.UpdateSchema is not called
            // either.
            if (_messagestablelist.Modified || MeasurementTableList.Modified || _additionaltimesettings.Modified || _modemsettings.Modified)
            {
                // The editor is copied into the schema before UpdateSchema runs, so the forced
                // json update serialises the new values.
                if (_messagestablelist.Modified)
                {
                    // Copy modified to schema
                    schema.Parameter.MessagesTableList.CopyParameterFromEditor(_messagestablelist);

                    // Force update of json
                    schema.Parameter.MessagesTableList.UpdateSchema(schema);
                }

                if (MeasurementTableList.Modified)
                {
                    // Force update of json
                    schema.Parameter.MeasurementTableList.UpdateSchema(schema);
                }

                if (_additionaltimesettings.Modified)
                {
                    // Copy modified to schema
                    schema.Parameter.AdditionalTimeSettings.CopyParameterFromEditor(_additionaltimesettings);

                    // Force update of json
                    schema.Parameter.AdditionalTimeSettings.UpdateSchema(schema);
                }

                // A modem change calls base.UpdateSchema twice, once here and once after all the
                // blocks.
                if (_modemsettings.Modified)
                {
                    // Copy modified to schema
                    schema.Parameter.ModemSettings.CopyParameterFromEditor(_modemsettings);

                    // Force update of json
                    schema.Parameter.ModemSettings.UpdateSchema(schema);

                    // Update schema operatingmode
                    base.UpdateSchema(schema);
                }

                // Update schema at base class
                base.UpdateSchema(schema);
            }

            #endregion
        }
    }
}

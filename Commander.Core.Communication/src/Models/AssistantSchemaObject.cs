/*
 * Binds an assistant to one of four external protocols in a schema's input settings and sends its
 * edited parameters to a device. AssistantCommand and Schema must be set before InitializeSteps
 * runs, because it rebuilds the input settings, picks the protocol with key 1 to 4, subscribes to
 * its change event and adds the protocol step. Modified mirrors the bound protocol's flag.
 * RunJobSendParameter writes the settings back and starts a communication job only when something
 * is modified. HandleCloseJob clears the flags when the job ends with no infos, and Dispose
 * removes the subscription.
 */
using System;
using Commander.Core.Communication.Helpers;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Communication.Models;
using Commander.Core.Schema.Helper.Parameter.InputSettings;
using Commander.Core.Schema.Helper.Parameter.InputSettings.Constants;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Models;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers;


namespace Commander.Core.Communication.Models
{
    public class AssistantSchemaObject : AssistantBaseObject
    {
        #region Fields

        /// <summary>
        /// Set only by InitializeSteps, and only when the protocol list has the command's key;
        /// otherwise it stays null.
        /// </summary>
        private InputSettingsExternalProtocolObject _externalprotocol;

        #endregion


        #region Properties

        public AssistantCommands AssistantCommand { get; set; }
        public SchemaObject Schema { get; set; }
        public InputSettingsExternalProtocolObject ExternalProtocol => _externalprotocol;
        /// <summary>
        /// For ExternalProtocol3, for example, this yields the localized "BaseExternalProtocol"
        /// text followed by " 3"; any other command yields "Unknown".
        /// </summary>
        public String Header
        {
            get
            {
                switch (AssistantCommand)
                {
                    case AssistantCommands.ExternalProtocol1:
                        return $"{LngMng.GetString("BaseExternalProtocol")} {1}";
                    case AssistantCommands.ExternalProtocol2:
                        return $"{LngMng.GetString("BaseExternalProtocol")} {2}";
                    case AssistantCommands.ExternalProtocol3:
                        return $"{LngMng.GetString("BaseExternalProtocol")} {3}";
                    case AssistantCommands.ExternalProtocol4:
                        return $"{LngMng.GetString("BaseExternalProtocol")} {4}";

                    default:
                        return "Unknown";
                }
            }
        }

        public Boolean Modified
        {
            get
            {
                switch (AssistantCommand)
                {
                    case AssistantCommands.ExternalProtocol1:
                    case AssistantCommands.ExternalProtocol2:
                    case AssistantCommands.ExternalProtocol3:
                    case AssistantCommands.ExternalProtocol4:
                        // Reads false while no protocol is bound, so an unmatched key never counts
                        // as modified.
                        return _externalprotocol is not null && _externalprotocol.Modified;

                    default:
                        return false;
                }
            }
            // The assigned value is not used: any assignment under a protocol command clears the
            // protocol flag and every position table item flag.
            set
            {
                switch(AssistantCommand)
                {
                    case AssistantCommands.ExternalProtocol1:
                    case AssistantCommands.ExternalProtocol2:
                    case AssistantCommands.ExternalProtocol3:
                    case AssistantCommands.ExternalProtocol4:
                        _externalprotocol.Modified = false;
                        foreach (InputSettingsExternalProtocolPositionTableItem item in _externalprotocol.PositionTableItems)
                        {
                            item.Modified = false;
                        }
                        break;
                }

                // Raised for every command, even when nothing was reset.
                RaisePropertyChanged(() => Modified);
            }
        }

        #endregion


        #region Constructors

        public AssistantSchemaObject(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        #endregion


        #region Methods
        #region Base Methods

        public override void Dispose()
        {
            base.Dispose();

            // Unsubscribing lets the protocol, which lives on in the schema, stop holding a
            // reference to this disposed assistant.
            if (_externalprotocol is not null)
            {
                // Event Changed entfernen
                _externalprotocol.OnModifiedChanged -= new InputSettingsExternalProtocolObject.ChangedEvent(OnModifiedChanged);
            }
        }

        public override void InitializeSteps()
        {
           base.InitializeSteps();

            // Commands other than the four protocols add no step of their own here.
            switch (AssistantCommand)
            {
                case AssistantCommands.ExternalProtocol1:
                case AssistantCommands.ExternalProtocol2:
                case AssistantCommands.ExternalProtocol3:
                case AssistantCommands.ExternalProtocol4:

                    // Gives 1 to 4 for the protocol commands, matching the keys of
                    // ExternalProtocolList.
                    Byte index = IndexOfAssitantCommand();

                    // Parameter aktualisieren
                    UpdateParameter();
                    // When the key is missing, no protocol is bound and Modified stays false, but
                    // the step is still added.
                    if (Schema.Parameter.InputSettings.ExternalProtocolList.ContainsKey(index))
                    {
                        // Protokoll zuordnen
                        _externalprotocol = Schema.Parameter.InputSettings.ExternalProtocolList[index];

                        // Event Changed hinzufügen
                        _externalprotocol.OnModifiedChanged += new InputSettingsExternalProtocolObject.ChangedEvent(OnModifiedChanged);
                    }

                    AddStep(AssistantSteps.SchemaExternalProtocol);
                    break;
            }
        }

        public void RunJobSendParameter(SchemaObject schema)
        {
            // When nothing is modified or the command is not a protocol one, no communication
            // object is made and no job starts.
            if (UpdateSchema())
            {
                CommunicationObject = new CommunicationSchemaObject();

                StartJob();

                // The job and the target schema are set before Start so the job runs with them;
                // note the job gets the schema argument while UpdateSchema wrote into the Schema
                // property.
                CommunicationObject.Job = CommunicationJobs.SendParamDeviceModified;
                ((CommunicationSchemaObject)CommunicationObject).Schema = schema;
                CommunicationObject.Start();
            }
        }

        internal override void HandleCloseJob(object sender, EventArgs e)
        {
            // Any error is shown first, then the flags are cleared only when the job reported no
            // infos, so after a problem the settings still show as modified.
            CommunicationErrorHelper.ShowErrorMessage(CommunicationObject, NavigationService);

            if (CommunicationObject.Infos == CommunicationInfos.None)
            {
                Modified = false;
            }

            // CommunicationObject entsorgen und CommunicationObjectRunning auf False
            CommunicationObject.Dispose();
            // Reset after disposal so a new job can be started.
            CommunicationObjectRunning = false;
        }

        #endregion


        #region Event-Methods

        /// <summary>
        /// Forwards the protocol's change to bindings on Modified of this object.
        /// </summary>
        private void OnModifiedChanged(Object sender, EventArgs e)
        {
            RaisePropertyChanged(() => Modified);
        }

        #endregion


        #region Private-Methods

        private void UpdateParameter()
        {
            switch (AssistantCommand)
            {
                case AssistantCommands.ExternalProtocol1:
                case AssistantCommands.ExternalProtocol2:
                case AssistantCommands.ExternalProtocol3:
                case AssistantCommands.ExternalProtocol4:
                    //Parameterliste zurücksetzen, wenn keine vorhanden
                    if (Schema.Parameter.InputSettings is null)
                    {
                        Schema.Parameter.InputSettings = new InputSettingsObject(Schema);
                    }

                    //Parameterliste aktualisieren
                    Schema.Parameter.InputSettings.Clear();
                    Schema.Parameter.InputSettings.CreateParameter(Schema);
                    Schema.Parameter.InputSettings.UpdateParameter(Schema);
                    break;
            }
        }

        /// <summary>
        /// Returns true only for a protocol command with pending changes, after copying the input
        /// settings back into Schema.
        /// </summary>
        private Boolean UpdateSchema()
        {
            switch (AssistantCommand)
            {
                case AssistantCommands.ExternalProtocol1:
                case AssistantCommands.ExternalProtocol2:
                case AssistantCommands.ExternalProtocol3:
                case AssistantCommands.ExternalProtocol4:
                    if (Modified)
                    {
                        Schema.Parameter.InputSettings.UpdateSchema(Schema);
                        return true;
                    }
                    break;
            }

            return false;
        }

        private Byte IndexOfAssitantCommand()
        {
            switch (AssistantCommand)
            {
                case AssistantCommands.ExternalProtocol1:
                    return 1;

                case AssistantCommands.ExternalProtocol2:
                    return 2;

                case AssistantCommands.ExternalProtocol3:
                    return 3;

                case AssistantCommands.ExternalProtocol4:
                    return 4;

                // 255 lies outside the keys 1 to 4; InitializeSteps only calls this for the four
                // protocol commands.
                default:
                    return 255;
            }
        }

        #endregion
        #endregion
    }
}

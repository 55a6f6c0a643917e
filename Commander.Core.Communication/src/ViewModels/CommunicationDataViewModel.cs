/*
 * Hosts one data communication job on screen. Prepare() builds a CommunicationDataObject for the
 * currently selected schema and subscribes to its OnClose. Prepare(parameter) then sets the job
 * and callback on that object, and Initialize starts it. When the object raises OnClose,
 * HandleClose shuts the view, shows any error through CommunicationErrorHelper and runs the
 * callback. The Back and maintenance-confirm commands pass user actions on to the running object.
 */
using System;
using System.Linq.Expressions;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Communication.Models;
using Commander.Core.Schema.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Program;

namespace Commander.Core.Communication.ViewModels
{
    public class CommunicationDataViewModel : CommunicationBaseViewModel, IMvxViewModel<CommunicationParameter>
    {
        #region Properties
        /// <summary>
        /// Backing field, created anew on each Prepare() call; Prepare(parameter), Initialize and
        /// both commands dereference it, so they need Prepare() to have run first.
        /// </summary>
        private CommunicationDataObject _communicationobject;

        public CommunicationDataObject CommunicationObject
        {
            get
            {
                return _communicationobject;
            }
            set
            {
                this._communicationobject = value;
                this.RaisePropertyChanged(() => this.CommunicationObject);
            }
        }

        public SchemaListObject SchemaList
        {
            get { return SchemaListObject.Instance; }
        }
        #endregion

        #region Constructor
        public CommunicationDataViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        #endregion

        #region Method

        public override void Prepare()
        {
            base.Prepare();
            this.CommunicationObject = new CommunicationDataObject();
            // Subscribing here, before Start is called in Initialize, lets a close raised by the
            // job reach HandleClose.
            this.CommunicationObject.OnClose += HandleClose;
            this.CommunicationObject.Schema = this.SchemaList.SelectedSchema;
        }

        /// <summary>
        /// Prepares viewmodel with specified parameter.
        /// </summary>
        /// <param name="parameter">Our job object.</param>
        public void Prepare(CommunicationParameter parameter)
        {
            // Dereferences the object created in Prepare(); a null parameter throws here.
            this.CommunicationObject.Job = parameter.Job;
            this.CallbackMediator = parameter.Callback;
        }

        public override async System.Threading.Tasks.Task Initialize()
        {
            await base.Initialize();
            this.CommunicationObject.Start();
        }

        public void HandleClose(object sender, EventArgs e)
        {
            // The view is closed first; then the error message is shown and the callback runs,
            // both on the same finished object.
            this.NavigationService.Close(this);
            CommunicationErrorHelper.ShowErrorMessage(this.CommunicationObject, this.NavigationService);
            this.CallCallback(this.CommunicationObject);
        }
        #endregion

        #region Command
        public MvxCommand BackCommand
        {
            get
            {
                // Each read of this property builds a new command instance.
                return new MvxCommand(() => 
                  this.Back());
            }
        }

        void Back()
        {
            CommunicationObject.ManualCancel();
        }

        public MvxCommand ConfirmMaintenanceCommand
        {
            get
            {
                return new MvxCommand(() =>
                  this.ConfirmMaintenance());
            }
        }

        void ConfirmMaintenance()
        {
            this.CommunicationObject.ConfirmMaintenancePointer();
        }
        #endregion

        #region Callback
        public override void CallCallback(CommunicationBaseObject communicationobject, object args = null)
        {
            // On Windows, a DownloadConfig, DownloadConstants or DownloadSettings job that ends
            // with Infos other than None returns without calling the base callback. Every other
            // job, and every other platform, falls through to base.CallCallback. For example, a
            // DownloadSettings job with Infos None still reaches the callback.
            if (Config.ProgramPlatform == ProgramPlatform.Windows)
            {
                switch (CommunicationObject.Job)
                {
                    case CommunicationJobs.DownloadConfig:
                    case CommunicationJobs.DownloadConstants:
                    case CommunicationJobs.DownloadSettings:
                        if (CommunicationObject.Infos != CommunicationInfos.None)
                        {
                            return;
                        }
                        break;

                }
            }

            base.CallCallback(communicationobject, args);
        }
        #endregion
    }
}

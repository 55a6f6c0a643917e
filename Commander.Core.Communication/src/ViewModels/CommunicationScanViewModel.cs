/*
 * Runs a device scan. Prepare() creates a CommunicationScanObject and fixes its job to
 * ScanDevices, Prepare(parameter) keeps only the callback, and Initialize starts the scan. When
 * the object raises OnClose, HandleClose turns the object's close result into a bool and returns
 * it to the navigating caller as a ValueReference<bool>. It then shows any error and runs the
 * callback. Back cancels the scan through the object.
 */
using System;
using System.Linq.Expressions;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Communication.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Communication.ViewModels
{
    public class CommunicationScanViewModel : CommunicationBaseViewModel, IMvxViewModel<CommunicationParameter, ValueReference<bool>>
    {
        #region Properties
        private CommunicationScanObject _communicationobject;

        public CommunicationScanObject CommunicationObject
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
        #endregion

        #region Constructor
        public CommunicationScanViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        #endregion

        #region Method

        public override void Prepare()
        {
            base.Prepare();
            this.CommunicationObject = new CommunicationScanObject();
            this.CommunicationObject.OnClose += HandleClose;
            // The job is set here and not from the parameter, so any Job passed in
            // CommunicationParameter has no effect.
            this.CommunicationObject.Job = CommunicationJobs.ScanDevices;
        }

        /// <summary>
        /// Prepares viewmodel with specified parameter.
        /// </summary>
        /// <param name="parameter">Our job object.</param>
        public void Prepare(CommunicationParameter parameter)
        {
            // Only the callback is taken from the parameter; its other fields are not read.
            this.CallbackMediator = parameter.Callback;
        }

        public override async System.Threading.Tasks.Task Initialize()
        {
            await base.Initialize();
            this.CommunicationObject.Start();
        }

        public void HandleClose(object sender, EventArgs e)
        {
            // The unboxing cast throws if CloseObject returns null or a non-bool value, and that
            // happens before the view is closed.
            var result = (bool)this.CloseObject(this.CommunicationObject);
            // The result goes to the awaiting navigation caller; the callback below receives only
            // the object, with no args.
            this.NavigationService.Close(this, new ValueReference<bool>(result));
            CommunicationErrorHelper.ShowErrorMessage(this.CommunicationObject, this.NavigationService);
            this.CallCallback(this.CommunicationObject);
        }
        #endregion

        #region Command
        public MvxCommand BackCommand
        {
            get
            {
                return new MvxCommand(() => 
                  this.Back());
            }
        }

        void Back()
        {
            this.CommunicationObject.ManualCancel();
        }
        #endregion
    }
}

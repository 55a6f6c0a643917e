/*
 * Runs a date and time communication job. Prepare() creates a CommunicationDateTimeObject, hooks
 * its OnClose, and gives it the selected schema and the selected station device.
 * Prepare(parameter) adds the job, an optional time zone request and the callback, and Initialize
 * starts the object. When the object closes, HandleClose closes the view, shows any error and
 * calls the callback. The Back and confirm commands pass user actions on to the object.
 */
using System;
using System.Linq.Expressions;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Communication.Models;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Helper.Station;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace Commander.Core.Communication.ViewModels
{
    public class CommunicationDateTimeViewModel : CommunicationBaseViewModel, IMvxViewModel<CommunicationParameter>
    {
        #region Properties
        private CommunicationDateTimeObject _communicationobject;

        public CommunicationDateTimeObject CommunicationObject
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
        public CommunicationDateTimeViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        #endregion

        #region Method

        public override void Prepare()
        {
            base.Prepare();
            this.CommunicationObject = new CommunicationDateTimeObject();
            this.CommunicationObject.OnClose += HandleClose;
            this.CommunicationObject.Schema = this.SchemaList.SelectedSchema;
            // The device is read once at prepare time, so later changes to the selected device are
            // not picked up by this job.
            this.CommunicationObject.StationDevice = StationDeviceHelper.SelectedStationDevice();
        }

        /// <summary>
        /// Prepares viewmodel with specified parameter.
        /// </summary>
        /// <param name="parameter">Our job object.</param>
        public void Prepare(CommunicationParameter parameter)
        {
            this.CommunicationObject.Job = parameter.Job;
            // SetNtpTimeZone is only ever switched on here; without the SetTimeZone flag it keeps
            // whatever value the new object starts with.
            if (parameter.SpecialParam.HasFlag(CommunicationSpecialParam.SetTimeZone))
            {
                this.CommunicationObject.SetNtpTimeZone = true;
            }
            // Stored so that the callback can run after the object closes.
            this.CallbackMediator = parameter.Callback;
        }

        public override async System.Threading.Tasks.Task Initialize()
        {
            await base.Initialize();
            this.CommunicationObject.Start();
        }

        public void HandleClose(object sender, EventArgs e)
        {
            // The view closes before the error is shown. The finished object then goes to the base
            // CallCallback, because this class does not override it.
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
                return new MvxCommand(() => 
                  this.Back());
            }
        }

        void Back()
        {
            // Back does not close the view itself; the view closes only in HandleClose, when the
            // object raises OnClose.
            CommunicationObject.ManualCancel();
        }

        public MvxCommand ConfirmDateTimeCommand
        {
            get
            {
                return new MvxCommand(() =>
                  this.ConfirmDateTime());
            }
        }

        void ConfirmDateTime()
        {
            this.CommunicationObject.ConfirmDateTime();
        }
        #endregion
    }
}

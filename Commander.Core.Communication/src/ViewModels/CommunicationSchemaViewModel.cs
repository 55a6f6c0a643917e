using System;
using System.Linq.Expressions;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Communication.Models;
using Commander.Core.Connection;
using Commander.Core.Connection.ViewModels;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Helper.Station;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Communication.ViewModels
{
    public class CommunicationSchemaViewModel : CommunicationBaseViewModel, IMvxViewModel<CommunicationParameter, ValueReference<bool>>
    {
        #region Properties

        public TerminalViewModelBase Terminal
        {
            get { return TerminalViewModelBase.Instance; }
        }

        public SchemaListObject SchemaList
        {
            get { return SchemaListObject.Instance; }
        }

        private CommunicationSchemaObject _communicationobject;

        public CommunicationSchemaObject CommunicationObject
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
        public CommunicationSchemaViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        #endregion

        #region Method

        public override void Prepare()
        {
            base.Prepare();
            this.CommunicationObject = new CommunicationSchemaObject();
            this.CommunicationObject.OnClose += HandleClose;
            this.CommunicationObject.Schema = this.SchemaList.SelectedSchema;

            // Registered under the schema key, which is separate from the terminal key used by
            // CommunicationTerminalViewModel; the handler expects a bool argument.
            Mediator.Register(MediatorConstants.MEDIATOR_SETOBFUSCATION_SCHEMA, SetObfuscation);
        }

        /// <summary>
        /// Prepares viewmodel with specified parameter.
        /// </summary>
        /// <param name="parameter">Our job object.</param>
        public void Prepare(CommunicationParameter parameter)
        {
            this.CommunicationObject.Job = parameter.Job;
            this.CommunicationObject.SpecialParam = parameter.SpecialParam;
            this.CommunicationObject.Command = parameter.Command;

            var stationdevice = StationDeviceHelper.SelectedStationDevice();
            // With a selected station device, its ComplexeKey and DeviceNumber address the
            // protocol. Without one, both fall back to the fixed value 99 and the shared
            // connection's IsRouted is cleared.
            if (stationdevice != null)
            {
                this.CommunicationObject._protocol.ComplexeKey = stationdevice.ComplexeKey;
                this.CommunicationObject._protocol.DeviceNumber = stationdevice.DeviceNumber;
            }
            else
            {
                this.CommunicationObject._protocol.ComplexeKey = 99;
                this.CommunicationObject._protocol.DeviceNumber = 99;
                ConnectionObject.Instance.IsRouted = false;
            }
            // Stored so that HandleClose can pass the result on through CallCallback.
            this.CallbackMediator = parameter.Callback;
        }

        public override async System.Threading.Tasks.Task Initialize()
        {
            await base.Initialize();
            this.CommunicationObject.Start();
        }
        public void HandleClose(object sender, EventArgs e)
        {
            // The unboxing cast throws on a null or non-bool close result before the view is
            // closed.
            var result = (bool)this.CloseObject(this.CommunicationObject);
            this.NavigationService.Close(this, new ValueReference<bool>(result));
            CommunicationErrorHelper.ShowErrorMessage(this.CommunicationObject, this.NavigationService);
            // Unlike the scan view model, this one also passes the bool result to the callback as
            // args.
            this.CallCallback(this.CommunicationObject, result);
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
            // Cancelling goes through the object; the view closes only when the object raises
            // OnClose.
            this.CommunicationObject.ManualCancel();
        }

        public MvxCommand ConfirmCommand
        {
            get
            {
                return new MvxCommand(() =>
                  this.Confirm());
            }
        }

        void Confirm()
        {
            this.CommunicationObject.Confirm();
        }
        #endregion

        #region Mediator
        void SetObfuscation(object args)
        {
            // Unboxes the mediator argument: a null argument throws NullReferenceException, and a
            // non-bool one throws InvalidCastException.
            this.Terminal.Obfuscate = (bool)args;
        }
        #endregion
    }
}

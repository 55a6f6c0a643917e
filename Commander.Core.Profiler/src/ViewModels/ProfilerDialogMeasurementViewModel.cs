/*
 * Runs a profiler measurement exchange as a dialog through a CommunicationProfilerObject and hands
 * the caller a boolean result when the dialog closes. The parameterless Prepare creates that
 * object, subscribes to its OnClose event and seeds it from the selected schema and the shared
 * dialog measurement. Prepare(parameter) depends on that object already existing and adds the job,
 * command and station routing data. Initialize then starts the exchange, the three commands
 * forward user actions to the object, and OnClose ends the dialog.
 */
using System.Linq.Expressions;
using System.Threading.Tasks;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Communication.Models;
using Commander.Core.Communication.ViewModels;
using Commander.Core.Connection;
using Commander.Core.Profiler.Models;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Helper.Station;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Values;
using System;

namespace Commander.Core.Profiler.ViewModels
{
    public class ProfilerDialogMeasurementViewModel : CommunicationBaseViewModel, IMvxViewModel<CommunicationParameter, ValueReference<bool>>
    {
        #region properties

        public SchemaListObject SchemaList => SchemaListObject.Instance;

        private CommunicationProfilerObject _communicationobject;
        public CommunicationProfilerObject CommunicationObject
        {
            get => _communicationobject;
            set { _communicationobject = value; RaisePropertyChanged(() => CommunicationObject); }
        }

        #endregion

        #region init

        public ProfilerDialogMeasurementViewModel(IMvxNavigationService navigationservice) : base(navigationservice) { }

        public override void Prepare()
        {
            base.Prepare();

            CommunicationObject = new CommunicationProfilerObject();
            // Without this subscription the dialog would never close or return a result when the
            // exchange finishes.
            CommunicationObject.OnClose += HandleClose;
          
			CommunicationObject.Schema = SchemaList.SelectedSchema;
			// The schema's earlier measurements are discarded before this run begins.
			CommunicationObject.Schema.MeasurementList.Clear();
            CommunicationObject.Measurement = ProfilerMeasurementDialogObject.Instance.Measurement;
        }
        
        public void Prepare(CommunicationParameter parameter)
        {
            CommunicationObject.Job = parameter.Job;
            CommunicationObject.SpecialParam = parameter.SpecialParam;
            CommunicationObject.Command = parameter.Command;

            var station = StationDeviceHelper.SelectedStationDevice();

            // When no station device is selected, 99 goes into both protocol fields and routing is
            // switched off on the shared connection object.
            if (station != null)
            {
                CommunicationObject.Protocol.ComplexeKey = station.ComplexeKey;
                CommunicationObject.Protocol.DeviceNumber = station.DeviceNumber;
            }
            else
            {
                CommunicationObject.Protocol.ComplexeKey = 99;
                CommunicationObject.Protocol.DeviceNumber = 99;

                ConnectionObject.Instance.IsRouted = false;
            }
        }

        public async override Task Initialize()
        {
            await base.Initialize();

            CommunicationObject.Start();
        }

        public void HandleClose(object sender, EventArgs e)
        {
            // The cast throws if CloseObject returns anything other than a boolean. The value is
            // wrapped in a ValueReference<bool> as the dialog's result.
            var success = (bool)CloseObject(CommunicationObject);
            NavigationService.Close(this, new ValueReference<bool>(success));

            // The error message is shown after the close is requested, based on the communication
            // object's final state.
            CommunicationErrorHelper.ShowErrorMessage(CommunicationObject, NavigationService);
        }
    
        #endregion

        #region buttons

        /// <summary>
        /// Each read of this property builds a new MvxCommand.
        /// </summary>
        public IMvxCommand ConfirmCommand => new MvvmCross.Commands.MvxCommand(() => Confirm());

        private void Confirm()
        {
            CommunicationObject.Confirm();
        }

        public IMvxCommand RepeatCommand => new MvvmCross.Commands.MvxCommand(() => Repeat());

        private void Repeat()
        {
            CommunicationObject.Repeat();
        }

        public IMvxCommand BackCommand => new MvvmCross.Commands.MvxCommand(() => Back());

        private void Back()
        {
            CommunicationObject.ManualCancel();
        }

        #endregion
    }
}

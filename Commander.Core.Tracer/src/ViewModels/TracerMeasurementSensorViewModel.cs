using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Tracer.Helpers.Communication.Constants;
using Commander.Core.Tracer.Helpers.MeasurementSensor;
using Commander.Core.Tracer.Helpers.MeasurementSensor.Parameter;
using Commander.Core.Tracer.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Values;
using System.Threading;
using System.Threading.Tasks;

namespace Commander.Core.Tracer.ViewModels
{
    /// <summary>
    /// Sensor step of the measurement dialog: lists the measurement sensors, scans for new ones
    /// and connects the selected one through the connect dialog. The first time the step appears
    /// a scan is started by itself.
    /// </summary>
    public class TracerMeasurementSensorViewModel : TracerMeasurementBaseViewModel
    {
        #region Properties

        public MeasurementSensorListObject MeasurementSensorList => Dialog.MeasurementSensorList;

        #endregion

        #region Constructors

        public TracerMeasurementSensorViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        #endregion

        #region Methods

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // Only the first visit scans by itself; later visits show the list as it is.
            if (Dialog.FlagFirstTimeSensorView)
            {
                Dialog.FlagFirstTimeSensorView = false;
                ScanCommand.Execute(TQConnectionTypes.BluetoothClassic);
            }
        }

        #endregion

        #region Command - Scan

        public IMvxAsyncCommand<TQConnectionTypes> ScanCommand
        {
            get => new MvxAsyncCommand<TQConnectionTypes>((connectiontype) => Scan(connectiontype));
        }

        /// <summary>
        /// The scan dialog adds what it finds to the sensor list; the list is raised afterwards so
        /// the bindings show the found sensors.
        /// </summary>
        private async Task Scan(TQConnectionTypes connectiontype)
        {
            await NavigationService.Navigate<TracerDialogScanViewModel, TQConnectionTypes, ValueReference<bool>>(connectiontype);
            await RaisePropertyChanged(() => MeasurementSensorList);
        }

        #endregion

        #region Command - Connect

        public IMvxAsyncCommand ConnectCommand
        {
            get => new MvxAsyncCommand(() => Connect());
        }

        /// <summary>
        /// Connects the selected sensor; without a selection nothing happens. Returns the result
        /// of the connect dialog (RequestOkay on success).
        /// </summary>
        internal async Task<int> Connect()
        {
            MeasurementSensorObject measurementsensor = MeasurementSensorList.SelectedMeasurementSensor;
            if (measurementsensor == null)
            {
                return CommunicationConstants.NoConnectionAvailable;
            }

            ValueReference<int> result = await NavigationService.Navigate<TracerDialogConnectViewModel, MeasurementSensorNestedParameter, ValueReference<int>>(
                new MeasurementSensorNestedParameter()
                {
                    MeasurementSensor = measurementsensor,
                    Mode = ConnectDialogModes.Connect,
                    CancellationTokenSource = new CancellationTokenSource()
                });
            await RaisePropertyChanged(() => MeasurementSensorList);
            return result?.Value ?? CommunicationConstants.OperationCanceled;
        }

        #endregion
    }
}

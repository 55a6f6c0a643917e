/*
 * Runs a device scan for the connection type passed in by the opener and closes itself when the
 * scan ends. Bluetooth types run a scan followed by an init step. Radio and USB run a port and
 * device scan. Both paths share one CancellationTokenSource, which is created in Initialize,
 * triggered by the cancel command or a timeout, and cancelled again after the dialog closes. On
 * Windows the scan starts in Initialize, and on Android it starts when the view first appears. A
 * failing result code is shown to the user in an alert after the dialog has closed.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Shortcuts;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.ViewModels;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Communication.Models;
using Commander.Core.Database.Models;
using Commander.Core.Tracer.Helpers.Communication;
using Commander.Core.Tracer.Helpers.MeasurementSensor;
using Commander.Core.Tracer.Models;
using System.Linq.Expressions;

namespace Commander.Core.Tracer.ViewModels
{
    /// <summary>
    /// The result is true whenever a scan path finishes and closes the dialog, whether it succeeded
    /// or failed.
    /// </summary>
    public class TracerDialogScanViewModel : ViewModelBase, IMvxViewModel<TQConnectionTypes, ValueReference<bool>>
    {
        private TQConnectionTypes _connectiontype;
        private CancellationTokenSource _cancellationtokensource;
        /// <summary>
        /// On Android, this keeps the scan from starting again when the view reappears.
        /// </summary>
        private bool _scanstarted;

        public TQConnectionTypes ConnectionType
        {
            get { return _connectiontype; }
        }

        private TracerCommunicationTaskObject _communicationobject;
        public TracerCommunicationTaskObject CommunicationObject
        {
            get { return _communicationobject; }
            set
            {
                _communicationobject = value;
                RaisePropertyChanged(() => CommunicationObject);
            }
        }

        public TracerDialogScanViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public void Prepare(TQConnectionTypes parameter)
        {
            _connectiontype = parameter;
        }

        public async override Task Initialize()
        {
            await base.Initialize();

            // This token source is shared by the scan helpers, Cancel, ViewDestroy and the cleanup
            // after a scan, so each of them sees the others' cancellation.
            _cancellationtokensource = new CancellationTokenSource();

            if (Config.ProgramPlatform == ProgramPlatform.Windows)
            {
                PerformTask();
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            if (Config.ProgramPlatform == ProgramPlatform.Android && !_scanstarted)
            {
                _scanstarted = true;
                PerformTask();
            }
        }

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted)
            {
                // Only on Windows does destroying a finishing view cancel a running scan.
                if (Config.ProgramPlatform == ProgramPlatform.Windows)
                {
                    if (!_cancellationtokensource.IsCancellationRequested)
                    {
                        Cancel();
                    }
                }

                CloseCompletionSource.TrySetCanceled();
            }

            base.ViewDestroy(viewFinishing);
        }

        public IMvxCommand CancelCommand
        {
            get
            {
                return new MvxCommand(() => { Cancel(); });
            }
        }

        private void Cancel()
        {
            // The check makes repeated cancel requests harmless.
            if (!_cancellationtokensource.IsCancellationRequested)
            {
                _cancellationtokensource.Cancel();
            }
        }

        private void PerformTask()
        {
            // The scan methods are started without being awaited, so the caller returns while the
            // scan runs. Connection types not listed here start nothing, and the dialog stays
            // open.
            switch (_connectiontype)
            {
                case TQConnectionTypes.BluetoothLE:
                case TQConnectionTypes.BluetoothClassic:
                    BluetoothScanTask();
                    break;
                case TQConnectionTypes.Radio:
                case TQConnectionTypes.USB:
                    DevicesScan(_connectiontype);
                    break;
                default:
                    break;
            }
        }

        private async Task BluetoothScanTask()
        {
            double _timeout = 120;

            // The 120-second timeout covers both the scan and the init step, because both use the
            // same token.
            _cancellationtokensource.CancelAfter(TimeSpan.FromSeconds(_timeout));

            int result = await TracerConnectionHelpers.BluetoothScanTask(ConfigSession.BluetoothScanType, _cancellationtokensource.Token);
            // The init step runs only when the scan returned 0, and it works on the sensors the
            // scan collected in the dialog singleton.
            if (result == 0)
            {
                result = await TracerConnectionHelpers.BluetoothInitTask(TracerMeasurementDialogObject.Instance.MeasurementSensorList.FoundMeasurementSensors, _cancellationtokensource);
            }

            // The dialog closes before the result is handled, so an error alert appears after the
            // dialog is gone.
            await this.NavigationService.Close(this, new ValueReference<bool>(true));

            // On success the token is cancelled to stop anything still listening on it. On failure
            // an alert is shown only if the token was not already cancelled, so a user cancel or
            // the timeout produces no alert.
            if (result == 0)
            {
                if (!_cancellationtokensource.IsCancellationRequested)
                {
                    _cancellationtokensource.Cancel();
                }
            }
            else
            {
                if (!_cancellationtokensource.IsCancellationRequested)
                {
                    _cancellationtokensource.Cancel();

                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(CommunicationTaskErrorsHelper.CommunicationErrorMessage(result), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                }
            }
        }

        private async Task DevicesScan(TQConnectionTypes connectiontype)
        {
            // A new communication object is created for each scan, and the setter raises a change
            // so the view binds to it.
            CommunicationObject = new TracerCommunicationTaskObject(null);

            // The already connected ports and serial addresses are passed in, along with the
            // shared token source.
            int result = await TracerCommunicationCommands.ScanDevices(_communicationobject, connectiontype, TracerMeasurementDialogObject.Instance.SensorManager.ConnectedPorts, 
                                                                        TracerMeasurementDialogObject.Instance.MeasurementSensorList.ConnectedSerialAddresses, _cancellationtokensource);

            await this.NavigationService.Close(this, new ValueReference<bool>(true));

            // Unlike the Bluetooth path, the token is cancelled here whatever the result.
            if (!_cancellationtokensource.IsCancellationRequested)
            {
                _cancellationtokensource.Cancel();
            }

            // Results 0 and 98 close silently. Any other code shows the helper's error message,
            // even if the scan was cancelled.
            switch (result)
            {
                case 0:
                case 98:
                    break;
                default:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(CommunicationTaskErrorsHelper.CommunicationErrorMessage(result), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
            }
        }
    }
}

/*
 * Runs one communication job and exposes its progress and outcome to data binding. PerformJob
 * builds a Progress<ProtocolProgress> bound to ReportProgress, makes sure a
 * CancellationTokenSource exists, then calls InitializeTasks and RunTasks, which subclasses
 * override to chain the reusable steps below (connect, wake up, scan Bluetooth, send, disconnect).
 * Failures are gathered as flag sets in Errors, Warnings and Messages, and each add also sets a
 * summary bit in Infos. Abort reads those bits, so once any step records an error or a cancel, the
 * later steps that check Abort return false without doing work. Connection state lives in the
 * ConnectionObject.Instance singleton and is shared with the connect helpers.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Progress;
using Commander.Core.Communication.Helpers.Connect;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Connection;
using Commander.Core.Connections.Models;
using Commander.Core.Lng;
using Commander.Core.Protocol;
using Commander.Core.Protocol.Models.Constants;
using MvvmCross;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Visibility;
using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Bluetooth;
using Melvato.Core.Connection.Helper.Exceptions;

namespace Commander.Core.Communication.Models
{
    public class CommunicationBaseTaskObject : MvxNotifyPropertyChanged, IDisposable
    {
        #region Events

        /// <summary>
        /// Matches the signature of OpenConnectionTask and CheckBluetoothTask, so async steps of
        /// that shape can be held and run as delegates.
        /// </summary>
        public delegate Task<bool> ControllerTaskEvent(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress);

        /// <summary>
        /// Matches the signature of InitConnection, for synchronous steps that only take a progress
        /// sink.
        /// </summary>
        public delegate bool ControllerEvent(IProgress<ProtocolProgress> progress);

        #endregion
        #region Properties

        private CommunicationJobs _job;

        public CommunicationJobs Job { get => _job;
            set {
                _job = value;
                RaisePropertyChanged(() => Job);
            }
        }

        public CommunicationInfos Infos { get; set; }
        public CommunicationTaskErrors Errors { get; set; }
        public CommunicationWarnings Warnings { get; set; }
        public CommunicationMessages Messages { get; set; }
        /// <summary>
        /// The public setter raises no change notification; ReportProgress raises it after each
        /// update.
        /// </summary>
        public int Progress { get; set; }

        public int ProgressMax { get; private set; }

        public string ProgressInfo { get; private set; } = "";

        public int ProgressWaitTime { get; private set; }

        public int ProgressMaxWaitTime { get; private set; }


        /// <summary>
        /// Derived from ProgressWaitTime, so ReportProgress raises it together with
        /// ProgressWaitTime.
        /// </summary>
        public bool ProgressWaitTimeVisible
        {
            get {
                if(ProgressWaitTime > 0) {
                    return true;
                } else {
                    return false;
                }
            }
        }

        public int ProgressRetry { get; private set; }

        public int ProgressMaxRetry { get; private set; }

        /// <summary>
        /// Derived from ProgressRetry, so ReportProgress raises it together with ProgressRetry.
        /// </summary>
        public bool ProgressRetryVisible
        {
            get {
                if(ProgressRetry > 0) {
                    return true;
                } else {
                    return false;
                }
            }
        }

        /// <summary>
        /// Merges one report into the bound properties and raises change events only for fields
        /// that changed. MaxValue can raise ProgressMax but never lower it, and IncMaxValue adds to
        /// it. A positive Value sets Progress outright and a positive IncValue adds to it; whenever
        /// Progress passes ProgressMax, the maximum is lifted to match. Example: ProgressMax 10,
        /// Progress 9, report IncValue 3 gives Progress 12 and ProgressMax 12. Zero or negative
        /// counters are ignored, so a report can carry only the fields it sets.
        /// </summary>
        public void ReportProgress(ProtocolProgress value)
        {
            if(value.MaxValue > ProgressMax) {
                ProgressMax = value.MaxValue;
                RaisePropertyChanged(() => ProgressMax);
            }
            if(value.IncMaxValue > 0) {
                ProgressMax += value.IncMaxValue;
                RaisePropertyChanged(() => ProgressMax);
            }
            if(value.Value > 0) {
                Progress = value.Value;
                if(Progress > ProgressMax) {
                    ProgressMax = Progress;
                    RaisePropertyChanged(() => ProgressMax);
                }
                RaisePropertyChanged(() => Progress);
            }
            if(value.IncValue > 0) {
                Progress += value.IncValue;
                if(Progress > ProgressMax) {
                    ProgressMax = Progress;
                    RaisePropertyChanged(() => ProgressMax);
                }
                RaisePropertyChanged(() => Progress);
            }
            // An empty Info keeps the current text, so the plain increment reports sent by
            // IncProgress leave the last step's message on screen.
            if(!string.IsNullOrEmpty(value.Info) && value.Info != ProgressInfo) {
                ProgressInfo = value.Info;
                RaisePropertyChanged(() => ProgressInfo);
            }
            // Wait times are compared without a guard. Any report that leaves WaitTime or
            // MaxWaitTime at their default, including every IncProgress report, overwrites the
            // current values.
            if(value.WaitTime != ProgressWaitTime) {
                ProgressWaitTime = value.WaitTime;
                RaisePropertyChanged(() => ProgressWaitTime);
                RaisePropertyChanged(() => ProgressWaitTimeVisible);
            }
            if(value.MaxWaitTime != ProgressMaxWaitTime) {
                ProgressMaxWaitTime = value.MaxWaitTime;
                RaisePropertyChanged(() => ProgressMaxWaitTime);
            }
            // Retry uses -1 as "not set", so a report of 0 is applied and clears
            // ProgressRetryVisible. MaxRetry is applied only when positive.
            if(value.Retry > -1 && value.Retry != ProgressRetry) {
                ProgressRetry = value.Retry;
                RaisePropertyChanged(() => ProgressRetry);
                RaisePropertyChanged(() => ProgressRetryVisible);
            }
            if(value.MaxRetry > 0 && value.MaxRetry != ProgressMaxRetry) {
                ProgressMaxRetry = value.MaxRetry;
                RaisePropertyChanged(() => ProgressMaxRetry);
            }
        }

        #endregion
        #region ProgressVisibility

        private VisibilityModes _visibilitymodeok = VisibilityModes.Visible;

        /// <summary>
        /// Controls the visibility of the "Ok" Button
        /// </summary>
        /// <value>The visibility mode ok.</value>
        public VisibilityModes VisibilityModeOk {
            get => _visibilitymodeok;
            set {
                if(_visibilitymodeok != value) {
                    _visibilitymodeok = value;
                    RaisePropertyChanged(() => VisibilityModeOk);
                }
            }
        }

        /// <summary>
        /// Starts at the enum's default value, unlike the Ok button, which starts Visible.
        /// </summary>
        private VisibilityModes _visibilitymodecancel;
        public VisibilityModes VisibilityModeCancel {
            get => _visibilitymodecancel;
            set {
                if(_visibilitymodecancel != value) {
                    _visibilitymodecancel = value;
                    RaisePropertyChanged(() => VisibilityModeCancel);
                }
            }
        }
        #endregion
        #region Connection

        private ConnectionParamObject _connection;
        /// <summary>
        /// On a change, raises Connection and also makes the new object raise all of its own
        /// properties, so bindings to its fields refresh as well.
        /// </summary>
        public ConnectionParamObject Connection { get => _connection;
            set {
                if(_connection != value) {
                    _connection = value;
                    RaisePropertyChanged(() => Connection);
                    _connection.RaiseAllPropertiesChanged();
                }
            }
        }


        public BluetoothScanTypes BluetoothScanType { get; set; } = BluetoothScanTypes.BLE;
        /// <summary>
        /// ScanBluetoothTask replaces this collection as a whole instead of mutating it, and raises
        /// the property change. Its Count decides whether a scan counts as successful.
        /// </summary>
        private ObservableCollection<IDiscoveredDevice> _bluetoothdevices = new ObservableCollection<IDiscoveredDevice>();
        public ObservableCollection<IDiscoveredDevice> BluetoothDevices { 
            get => _bluetoothdevices;
            set {
                _bluetoothdevices = value;
                RaisePropertyChanged(() => BluetoothDevices);
            }
        }

        #endregion
        #region Protocol
        public Core.Protocol.ProtocolBaseTriggerObject Protocol { get; set; }
        #endregion

        /// <summary>
        /// Created by PerformJob when none is set. ManualCancel cancels it and Dispose releases it.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get; set; }

        /// <summary>
        /// Completed by Confirm through TrySetResult, so a second Confirm does not throw.
        /// </summary>
        public TaskCompletionSource<bool> ConfirmationTaskCompletionSource { get; set; }
        public TaskCompletionSource<bool> PermissionTaskCompletionSource;

        public readonly LanguageMng LngMng = LanguageMng.Instance;

        #region Constructor
        public CommunicationBaseTaskObject()
        {
        }
        #endregion

        /// <summary>
        /// Releases only the token source; the null check allows disposal before PerformJob ever
        /// ran.
        /// </summary>
        public void Dispose()
        {
            CancellationTokenSource?.Dispose();
        }

        #region PerformJob
        /// <summary>
        /// Returns -40 when InitializeTasks refuses, 99 when anything throws during setup or
        /// execution, and otherwise whatever RunTasks returns. The progress object is created here,
        /// so ReportProgress runs on the synchronization context of the caller of PerformJob.
        /// </summary>
        public async Task<int> PerformJob()
        {
            int result;
            var progress = new Progress<ProtocolProgress>(ReportProgress);
            if(CancellationTokenSource == null)
                CancellationTokenSource = new CancellationTokenSource();

            try {
                if(!InitializeTasks(progress))
                    return -40;

                result = await RunTasks(CancellationTokenSource.Token, progress);

            } catch(Exception) {
                result = 99;
            }

            return result;
        }
        /// <summary>
        /// The base returns false, so PerformJob yields -40 unless a subclass overrides this.
        /// </summary>
        public virtual bool InitializeTasks(IProgress<ProtocolProgress> progress)
        {
            return false;
        }

        /// <summary>
        /// The base returns 99, the same code PerformJob uses for an exception.
        /// </summary>
        public virtual async Task<int> RunTasks(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            await Task.Delay(1);
            return 99;
        }


        #endregion
        #region Controller
        /// <summary>
        /// A missing Connection records an error but still returns true and counts the step. The
        /// next step that checks Abort is what stops the job.
        /// </summary>
        public virtual bool InitConnection(IProgress<ProtocolProgress> progress)
        {
            if(Abort()) {
                return false;
            }

            progress.Report(new ProtocolProgress {
                Info = LngMng.GetString("ProgressInitCommunication")
            });

            if(Connection == null) {
                AddError(CommunicationTaskErrors.Connection);
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Connects only when the shared ConnectionObject is not already connected. Parameters are
        /// validated first, and a failed check records ConnectionParam without trying to connect.
        /// </summary>
        public virtual async Task<bool> OpenConnectionTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if(Abort()) {
                return false;
            }

            progress.Report(new ProtocolProgress {
                Info = LngMng.GetString("ProgressOpenConnection")
            });

            await Task.Delay(TimeSpan.FromSeconds(0.01));

            if(!Commander.Core.Connection.ConnectionObject.Instance.IsConnected) {

                if(!ConnectHelper.CheckConnection(Connection, null, out _)) {
                    AddError(CommunicationTaskErrors.ConnectionParam);
                    return false;
                }

                try {
                    if(!await ConnectHelper.Connect(Connection, null, cancellationToken, progress)) {
                        AddError(CommunicationTaskErrors.ConnectionOpen);
                        return false;
                    }
                } catch { }

            }



            // Runs whether or not a connection was just opened, so a connected object with no
            // stream still fails the step.
            if(ConnectionObject.Instance.StreamWrapper == null) {
                AddError(CommunicationTaskErrors.Connection);
                return false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Does not check Abort, so it can still disconnect after earlier errors or a cancel. Being
        /// already disconnected counts as success.
        /// </summary>
        public async Task<bool> CloseConnectionTask(CancellationToken _cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            progress.Report(new ProtocolProgress {
                Info = LngMng.GetString("ProgressCloseConnection")
            });

            if(Commander.Core.Connection.ConnectionObject.Instance.IsConnected) {
                if(!await Commander.Core.Connection.ConnectionObject.Instance.Disconnect()) {
                    AddError(CommunicationTaskErrors.Connection);
                    return false;
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Does not check Abort. On failure the error is recorded by SendStringWait through
        /// ProtocolError.
        /// </summary>
        public async Task<bool> SendWakeUpTask(string command, bool frame, ProtocolTypes type, ProtocolMessages message, double waittime, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            progress.Report(new ProtocolProgress {
                Info = LngMng.GetString("ProgressSendWakeUp")
            });

            if(!await SendStringWait(command, frame, type, message, waittime, cancellationToken)) {
                return false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Races the scan against a progress-reporting timeout task. Both use a token linked to the
        /// caller's token that also cancels itself after 120 seconds.
        /// </summary>
        public async Task<bool> CheckBluetoothTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if(Abort()) {
                return false;
            }

            progress.Report(new ProtocolProgress {
                Info = LngMng.GetString("ProgressCheckBluetooth")
            });

            var result = true;
            using(var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken)) {
                try {
                    var s = 120d;
                    cts.CancelAfter(TimeSpan.FromSeconds(s));

                    var scantask = ScanBluetoothTask(cts.Token);
                    // Only when the scan finishes first is its result used; a false result makes
                    // the whole step return false.
                    if(await Task.WhenAny(new Task[] { scantask, Core.Base.Progress.TaskProgress.TimeOutTask(s, cts.Token, progress) }) == scantask) {
                        if(!scantask.Result) {
                            result = false;
                        }
                        await scantask;

                    }
                } finally {
                    // Cancelling in finally asks whichever task lost the race to stop before the
                    // linked source is disposed.
                    cts.Cancel();
                }
            }


            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Resolves the discovery factory from the MvvmCross IoC container and disposes the
        /// discovery object after one scan. A scan returning null or no devices keeps the previous
        /// list, which is then judged by its Count.
        /// </summary>
        private async Task<bool> ScanBluetoothTask(CancellationToken cancellationToken)
        {
            var factory = Mvx.IoCProvider.Resolve<IBluetoothDiscoveryFactory>();
            try {
                using(var discovery = factory.Create()) {
                    if(!discovery.IsBluetoothAvailable()) {
                        AddError(CommunicationTaskErrors.ConnectionOpen);
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                        return false;
                    }

                    var devices = await discovery.DiscoveryAsync(cancellationToken, BluetoothScanType);
                    if(devices != null && devices.Count() > 0) {

                        // Devices are sorted by Name before replacing the collection.
                        BluetoothDevices = new ObservableCollection<IDiscoveredDevice>(devices.OrderBy(d => d.Name));
                    }

                }
            } catch(BluetoothException e) {
                AddError(CommunicationTaskErrors.ConnectionOpen);
                if(BluetoothDevices.Count == 0) {
                    if(e is BluetoothNotFoundException) {
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                    } else if(e is BluetoothNotEnabledException) {
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                    } else if(e is BluetoothNotAuthorizedException) {
                        AddWarning(CommunicationWarnings.BluetoothNotEnabled);
                    } else if(e is BluetoothUnexpectedException) {
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                    } else if(e is BluetoothLibraryException) {
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                    } else if(e is BluetoothConnectException) {
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                    } else if(e is BluetoothProtocolNotSupportedException) {
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                    } else if(e is BluetoothCommunicationException) {
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                    }

                    return false;
                }
            }
            // Reached after a clean scan, or after an exception while devices were already listed.
            // In the latter case it returns true, but the ConnectionOpen error added above still
            // makes Abort report true.
            if(BluetoothDevices.Count < 1) {
                AddMessage(CommunicationMessages.NoBluetoothDevicesFound);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends synchronously, translates a protocol failure into a task error, then pauses for
        /// waittime seconds, so 0.5 gives a 500 ms pause. The token is checked only before the
        /// pause and is not passed to Task.Delay, so a cancel during the pause does not shorten it.
        /// A cancelled call still returns true.
        /// </summary>
        public async Task<bool> SendStringWait(string command, bool frame, ProtocolTypes type, ProtocolMessages message, double waittime, CancellationToken cancellationtoken)
        {
            if(!Protocol.SendString(command, frame, type, message)) {
                ProtocolError(Protocol.Error);
                return false;
            }

            if(!cancellationtoken.IsCancellationRequested) {
                await Task.Delay(TimeSpan.FromSeconds(waittime));
            }
            return true;
        }

        /// <summary>
        /// Waiting for the trigger and the retries are left to Protocol; this method only maps its
        /// failure into the task's error flags.
        /// </summary>
        public async Task<bool> SendStringTriggeredTask(string request, string trigger, ProtocolTypes type, ProtocolMessages message, double waittime, int retries, CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if(!await Protocol.SendStringTriggeredTask(request, trigger, type, message, waittime, retries, cancellationtoken, progress)) {
                ProtocolError(Protocol.Error);
                return false;
            }

            return true;
        }
        #endregion
        #region Task Tools

        /// <summary>
        /// Folds the protocol's detailed errors into the coarser task error flags. An error not
        /// listed here records nothing, so the step returns false while Abort may still report
        /// false.
        /// </summary>
        internal virtual void ProtocolError(ProtocolErrors error)
        {
            switch(error) {
                case ProtocolErrors.RequestTimedOut:
                case ProtocolErrors.RetriggerTimedOut:
                    AddError(Commander.Core.Communication.Helpers.Constants.CommunicationTaskErrors.ResponseTimedOut);
                    break;
                case ProtocolErrors.RequestUnknownException:
                    AddError(Commander.Core.Communication.Helpers.Constants.CommunicationTaskErrors.RequestException);
                    break;
                case ProtocolErrors.ResponseCRC16Invalid:
                case ProtocolErrors.RetriggerCRC16Invalid:
                    AddError(Commander.Core.Communication.Helpers.Constants.CommunicationTaskErrors.ResponseCRC16);
                    break;
                case ProtocolErrors.RequestTooLong:
                case ProtocolErrors.RequestComplexeKeyInvalid:
                case ProtocolErrors.RequestDeviceNumberInvalid:
                    AddError(Commander.Core.Communication.Helpers.Constants.CommunicationTaskErrors.RequestInvalid);
                    break;
                case ProtocolErrors.ResponseProtocolWrong:
                case ProtocolErrors.ResponseCommandNotAvailable:
                case ProtocolErrors.ResponseMessageIDWrong:
                case ProtocolErrors.ResponseNoFraming:
                    AddError(Commander.Core.Communication.Helpers.Constants.CommunicationTaskErrors.ResponseFrameWrong);
                    break;
                case ProtocolErrors.ResponseContentWrong:
                case ProtocolErrors.ResponseContentCommandCountWrong:
                    AddError(CommunicationTaskErrors.ResponseContentWrong);
                    break;
                case ProtocolErrors.ConnectionLost:
                    AddError(CommunicationTaskErrors.Connection);
                    break;
                case ProtocolErrors.DeviceError:
                    AddError(CommunicationTaskErrors.DeviceError);
                    break;
                case ProtocolErrors.ConnectionStreamWrapper:
                    AddError(Commander.Core.Communication.Helpers.Constants.CommunicationTaskErrors.ConnectionLost);
                    break;
            }
        }

        #endregion
        #region Error, Info, Warning


        public void AddInfo(Commander.Core.Communication.Helpers.Constants.CommunicationInfos info)
        {
            Infos |= info;
        }

        /// <summary>
        /// Errors is a flag set, so adding the same error twice changes nothing. The Error bit in
        /// Infos is what HasError and Abort test.
        /// </summary>
        public void AddError(Commander.Core.Communication.Helpers.Constants.CommunicationTaskErrors error)
        {
            Infos |= CommunicationInfos.Error;
            Errors |= error;
        }
        /// <summary>
        /// Clears the summary bit only when no error flags remain. Example: with Connection and
        /// ResponseCRC16 set, removing Connection leaves ResponseCRC16 and keeps the Error bit.
        /// </summary>
        internal void RemoveError(Commander.Core.Communication.Helpers.Constants.CommunicationTaskErrors error)
        {
            Errors &= ~error;
            if(Errors == 0) {
                Infos &= ~CommunicationInfos.Error;
            }
        }

        /// <summary>
        /// Same pattern as AddError, but the Warning bit is not tested by Abort, so warnings never
        /// stop a job.
        /// </summary>
        internal void AddWarning(Commander.Core.Communication.Helpers.Constants.CommunicationWarnings warning)
        {
            Infos |= CommunicationInfos.Warning;
            Warnings |= warning;
        }
        /// <summary>
        /// Clears the Warning bit only once every warning flag is gone.
        /// </summary>
        internal void RemoveWarning(Commander.Core.Communication.Helpers.Constants.CommunicationWarnings warning)
        {
            Warnings &= ~warning;
            if(Warnings == 0) {
                Infos &= ~CommunicationInfos.Warning;
            }
        }

        /// <summary>
        /// Messages set their own bit, which Abort does not test.
        /// </summary>
        internal void AddMessage(CommunicationMessages message)
        {
            Infos |= Core.Communication.Helpers.Constants.CommunicationInfos.Message;
            Messages |= message;
        }

        public bool HasError()
        {
            if(Infos.HasFlag(CommunicationInfos.Error)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True after a manual cancel, a timeout cancel or any recorded error. Within this class,
        /// only ManualCancel sets a cancel bit.
        /// </summary>
        public bool Abort()
        {
            if(Infos.HasFlag(CommunicationInfos.ManualCancel) ||
                Infos.HasFlag(CommunicationInfos.TimeoutCancel)) {
                return true;
            }
            if(HasError()) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike Abort, ignores timeout cancels and errors, so only a user-requested cancel is
        /// distinguished.
        /// </summary>
        public bool IsCancel()
        {
            if(Infos.HasFlag(Core.Communication.Helpers.Constants.CommunicationInfos.ManualCancel)) {
                return true;
            }
            return false;
        }

        #endregion
        #region Progress

        /// <summary>
        /// Each call adds one to Progress through ReportProgress, which raises ProgressMax as well
        /// if the count passes it.
        /// </summary>
        public void IncProgress(IProgress<ProtocolProgress> progress)
        {
            IncProgress(1, progress);
        }
        public void IncProgress(int value, IProgress<ProtocolProgress> progress)
        {
            progress.Report(new ProtocolProgress {
                IncValue = value
            });
        }
        #endregion
        #region events



        /// <summary>
        /// Needs CancellationTokenSource to be set, as PerformJob does. The token is cancelled
        /// first, so running awaits can stop, and then the ManualCancel bit makes later Abort
        /// checks return true.
        /// </summary>
        public void ManualCancel()
        {
            CancellationTokenSource.Cancel();
            AddInfo(Core.Communication.Helpers.Constants.CommunicationInfos.ManualCancel);
        }

        /// <summary>
        /// Needs ConfirmationTaskCompletionSource to be set by whoever is waiting on it.
        /// </summary>
        public void Confirm()
        {
            ConfirmationTaskCompletionSource.TrySetResult(true);
        }

        #endregion
    }
}

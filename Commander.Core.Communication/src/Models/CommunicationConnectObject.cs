/*
 * Runs one communication job as a chain of steps. StartController builds a progress reporter and
 * calls InitializeTasks, which subscribes only the step handlers the current Job needs to private
 * events. It then awaits RunControllerTasks, which raises those events in one fixed order. The
 * Bluetooth permission step is subscribed later, while InitCommunicationObjects runs, and the
 * shared cancellation source is cancelled on an unknown job or a failed permission check.
 */
using Commander.Core.Base.Progress;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Connections.Helper.Constants;
using Melvato.Core.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Commander.Core.Communication.Models
{
    public class CommunicationConnectObject : CommunicationBaseObject
    {
        #region TestProperties

        /// <summary>
        /// Indicates if the test module should be used
        /// </summary>
        public bool TestModeReplacement => false;

        #endregion

        /// <summary>
        /// The Constructor
        /// </summary>
        public CommunicationConnectObject() : base()
        {
        }

        public async override void StartController()
        {
            await Task.Delay(TimeSpan.FromSeconds(0.1));

            Progress<ProtocolProgress> ProtocolProgress = new Progress<ProtocolProgress>(ReportProgress);

            try
            {
                InitializeTasks(ProtocolProgress);
                await RunControllerTasks(cancellationtokensource.Token, ProtocolProgress);
            }
            catch (Exception e)
            {
                // The exact type is compared, so only a plain OperationCanceledException counts as
                // a normal cancellation; any other exception, subtypes included, is logged and
                // recorded as an unknown error.
                if (e.GetType() != typeof(OperationCanceledException))
                {
                    Logger.ClassedError(this, $"ControllerTask: {Environment.NewLine}{e.Message}{Environment.NewLine}{e.StackTrace}");
                    AddError(CommunicationErrors.Unknown);
                }
            }

            await Task.Delay(TimeSpan.FromSeconds(0.5));

            // Reached after success, cancellation and error alike, so the controller closes itself
            // once the job ends either way.
            Close();
        }

        public override bool InitializeTasks(IProgress<ProtocolProgress> progress)
        {
            progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressInitEvents") });
            bool success = true;
            // Counts progress steps as one for this initialisation plus one per subscribed step.
            // For example, Disconnect gives 1 + 1 + 4 = 6, and the Bluetooth check later adds one
            // more.
            int maxValue = 1;

            // Define the general task
            InitCommunicationObjectsEvent += InitCommunicationObjects;
            maxValue++;

            // Define the task run depends on the job order
            switch (Job)
            {
                case CommunicationJobs.Connect:
                    OpenConnectionTaskEvent += ConnectTask;
                    maxValue++;
                    break;

                case CommunicationJobs.Disconnect:
                    StopPollingEvent += StopPolling;
                    StopSpectrumModeEvent += StopSpectrumMode;
                    UnrouteDeviceTaskEvent += UnrouteDeviceTask;
                    CloseConnectionTaskEvent += CloseConnectionTask;

                    _keepconnected = false;
                    maxValue += 4;
                    break;

                case CommunicationJobs.Route:
                    RouteDeviceTaskEvent += RouteDeviceTask;
                    maxValue++;
                    break;

                case CommunicationJobs.RouteWithoutBeQuiet:
                    OpenConnectionTaskEvent += ConnectTask;
                    RouteDeviceTaskEvent += RouteDeviceWithoutBeQuietTask;

                    maxValue += 2;
                    break;

                case CommunicationJobs.Unroute:
                    StopPollingEvent += StopPolling;
                    StopSpectrumModeEvent += StopSpectrumMode;
                    UnrouteDeviceTaskEvent += UnrouteDeviceTask;

                    _keeprouted = false;
                    maxValue += 3;
                    break;

                default:
                    AddError(CommunicationErrors.ErrorUnknowJob);
                    // Cancelling the shared source passes this failure on through the token that
                    // StartController hands to RunControllerTasks.
                    cancellationtokensource.Cancel();
                    success = false;
                    break;
            }

            // IncValue = 1 marks this initialisation step as done within the new maximum.
            progress.Report(new ProtocolProgress() { IncMaxValue = maxValue, IncValue = 1 });
            return success;
        }

        // events
        private event ControllerEvent InitCommunicationObjectsEvent;

        private event ControllerEvent StopPollingEvent;

        private event ControllerEvent StopSpectrumModeEvent;

        /// <summary>
        /// This order, not the order of subscription, decides the sequence. For example,
        /// RouteWithoutBeQuiet always connects before routing, and Disconnect stops polling before
        /// closing. An event with no handler is null and is skipped.
        /// </summary>
        public override async Task RunControllerTasks(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (InitCommunicationObjectsEvent != null)
                InitCommunicationObjectsEvent(progress);

            // This event is only subscribed during the init step above, so it must be checked
            // after that step. A false result cancels the source, so the steps awaited afterwards
            // receive a cancelled token.
            if (CheckPermissionBluetoothTaskEvent != null && !CheckPermissionBluetoothTaskEvent(progress))
                cancellationtokensource.Cancel();

            if (OpenConnectionTaskEvent != null)
                await OpenConnectionTaskEvent(cancellationToken, progress);

            if (StopPollingEvent != null)
                StopPollingEvent(progress);

            if (StopSpectrumModeEvent != null)
                StopSpectrumModeEvent(progress);

            if (RouteDeviceTaskEvent != null)
                await RouteDeviceTaskEvent(cancellationToken, progress);

            if (UnrouteDeviceTaskEvent != null)
                await UnrouteDeviceTaskEvent(cancellationToken, progress);

            if (CloseConnectionTaskEvent != null)
                await CloseConnectionTaskEvent(cancellationToken, progress);
        }

        public override bool InitCommunicationObjects(IProgress<ProtocolProgress> progress)
        {
            bool _success = base.InitCommunicationObjects(progress);

            // Only a successful base initialisation on a Bluetooth connection adds the permission
            // step and raises the progress maximum by one.
            if (_success && _connection != null && _connection.Type == ConnectionType.Bluetooth)
            {
                CheckPermissionBluetoothTaskEvent += CheckPermissionBluetoothTask;
                progress.Report(new ProtocolProgress() { IncMaxValue = 1 });
            }

            return _success;
        }

        // Events

        private event ControllerTaskEvent OpenConnectionTaskEvent;

        private event ControllerTaskEvent CloseConnectionTaskEvent;

        private event ControllerEvent CheckPermissionBluetoothTaskEvent;

        private event ControllerTaskEvent RouteDeviceTaskEvent;

        private event ControllerTaskEvent UnrouteDeviceTaskEvent;
    }
}

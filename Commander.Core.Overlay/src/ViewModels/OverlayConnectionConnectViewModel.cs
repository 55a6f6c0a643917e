/*
 * Runs the connect step of the overlay: it connects, or first disconnects when a link is already
 * open, and then moves on. Prepare stores the connection type, station and DoJob flag from the
 * navigation parameters. StartJob then picks a disconnect or a connect job from
 * Connection.IsConnected, builds a CommunicationConnectObject, hooks OnCloseJob and starts it.
 * When a disconnect leaves the link down, OnCloseJob calls StartJob again, so the two jobs run as
 * disconnect-then-connect. After a connect, the outcome goes either to Next (device scanning) or
 * to Back, and both branch by platform: UWP navigates directly, while Android partly signals
 * through mediator messages.
 */
using System;
using System.Text;
using System.Threading.Tasks;

using MvvmCross.Commands;
using MvvmCross.Navigation;

using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;

using Commander.Core.Communication.Models;

using Commander.Core.Stations.Models;

using Commander.Core.Connections.Helper.Constants;

using Commander.Core.Overlay.Helpers.Parameter;

using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Error;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlayConnectionConnectViewModel : OverlayJobBaseViewModel, MvvmCross.ViewModels.IMvxViewModel<ConnectionNestedParameters>
    {
        /// <summary>
        /// Assigned only in StartJob; OnCloseJob and CancelJob read it, so they rely on StartJob
        /// having run first.
        /// </summary>
        private CommunicationBaseObject _communicationobject;

        public CommunicationBaseObject CommunicationObject
        {
            get => _communicationobject;
            set
            {
                _communicationobject = value;
                RaisePropertyChanged(() => CommunicationObject);
            }
        }

        /// <summary>
        /// Fetched again from StationDeviceHelper on every read instead of being cached here.
        /// </summary>
        public StationDeviceList DeviceList =>
            StationDeviceHelper.StationDeviceList();

        private ConnectionType _connectiontype;

        public ConnectionType ConnectionType =>
            _connectiontype;

        private StationObject _station;

        public OverlayConnectionConnectViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        #region MvxViewModel

        /// <summary>
        /// Prepare runs before the view appears, and the values are copied into fields so that
        /// StartJob and Next can pass them on to the scan step.
        /// </summary>
        public void Prepare(ConnectionNestedParameters parameters)
        {
            _connectiontype = parameters.ConnectionType;
            _station = parameters.Station;

            DoJob = parameters.DoJob;
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // The flag is true only while this view is visible, because ViewDisappeared resets it.
            OverlayObject.FlagConnectionDeviceInfoCollapsed = true;
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();

            OverlayObject.FlagConnectionDeviceInfoCollapsed = false;
        }

        #endregion

        /// <summary>
        /// On UWP, returns to the recorded BackViewModel only when it is the internet-type step,
        /// and otherwise to the station step; Wait blocks until navigation finishes. On Android,
        /// the direct path goes back to the station overview through the mediator, and otherwise to
        /// the connection-type step.
        /// </summary>
        internal override void Back(object args)
        {
            switch (Config.ProgramPlatform)
            {
                #region UWP
                case ProgramPlatform.UWP:
                    if (OverlayObject.BackViewModel != null && OverlayObject.BackViewModel is OverlayConnectionInternetTypeViewModel)
                    {
                        NavigationService.Navigate(OverlayObject.BackViewModel).Wait();
                    }
                    else
                    {
                        NavigationService.Navigate<OverlayConnectionStationViewModel>().Wait();
                    }
                    break;
                #endregion

                #region DROID
                case ProgramPlatform.Android:
                    if (!OverlayObject.FlagDirectPath)
                    {
                        NavigationService.Navigate<OverlayConnectionConnectionTypeViewModel>();
                    }
                    else
                    {
                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OVERLAY_DROID_STATIONOVERVIEWVIEW, null);
                    }
                    break;
                    #endregion
            }
        }

        private bool _nextcommandisenabled;

        public bool NextCommandIsEnabled
        {
            get => _nextcommandisenabled;
            set
            {
                _nextcommandisenabled = value;
                RaisePropertyChanged(() => NextCommandIsEnabled);
            }
        }

        /// <summary>
        /// A new command object is created each time this property is read.
        /// </summary>
        public IMvxAsyncCommand NextCommand
        {
            get => new MvxAsyncCommand(async () =>
            {
                await Next();
            });
        }

        /// <summary>
        /// On UWP, a live connection leads to device scanning with the same type and station, and
        /// no connection leads to the main overlay. On the Android non-direct path nothing happens
        /// unless connected. On the direct path, the mediator opens the station view when a
        /// BackViewModel is recorded, and otherwise the station overview.
        /// </summary>
        private async Task Next()
        {
            switch (Config.ProgramPlatform)
            {
                #region UWP
                case ProgramPlatform.UWP:
                    if (Connection.IsConnected)
                    {
                        await NavigationService.Navigate<OverlayConnectionDevicesScanViewModel, ConnectionNestedParameters>(new ConnectionNestedParameters()
                        {
                            ConnectionType = _connectiontype,
                            Station = _station
                        });
                    }
                    else
                    {
                        await NavigationService.Navigate<OverlayMainViewModel>();
                    }
                    break;
                #endregion

                #region DROID
                case ProgramPlatform.Android:
                    if (!OverlayObject.FlagDirectPath)
                    {
                        if (Connection.IsConnected)
                        {
                            await NavigationService.Navigate<OverlayConnectionDevicesScanViewModel, ConnectionNestedParameters>(new ConnectionNestedParameters()
                            {
                                ConnectionType = _connectiontype,
                                Station = _station
                            });
                        }
                    }
                    else
                    {
                        if (OverlayObject.BackViewModel != null)
                        {
                            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OVERLAY_DROID_STATIONVIEW, null);
                        }
                        else
                        {
                            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OVERLAY_DROID_STATIONOVERVIEWVIEW, null);
                        }
                    }
                    break;
                    #endregion
            }
        }

        public override void StartJob()
        {
            base.StartJob();

            // An open link is closed first; OnCloseJob then calls StartJob again, and because
            // IsConnected is false by then, the else branch below runs the connect job.
            if (Connection.IsConnected)
            {
                ProgressMessage = LngMng.GetString("CommunicationJobDisconnect");

                CommunicationObject = new CommunicationConnectObject
                {
                    Job = CommunicationJobs.Disconnect,
                    SpecialParam = CommunicationSpecialParam.None,
                    Command = string.Empty
                };

                CommunicationObject.OnClose += OnCloseJob;
                CommunicationObject.Start();
            }
            else
            {
                ProgressMessage = LngMng.GetString("CommunicationJobConnect");

                // The mode and selected station are set before Start so they are in place when the
                // connect job runs; without a station, plain Connection mode is used.
                if (_station != null)
                {
                    Connection.ConnectionMode = ConnectionMode.Station;
                    StationsList.SelectedStation = _station;
                }
                else
                {
                    Connection.ConnectionMode = ConnectionMode.Connection;
                }

                CommunicationObject = new CommunicationConnectObject
                {
                    Job = CommunicationJobs.Connect,
                    SpecialParam = CommunicationSpecialParam.None,
                    Command = string.Empty
                };

                CommunicationObject.OnClose += OnCloseJob;
                CommunicationObject.Start();
            }
        }

        public override void OnCloseJob(object sender, EventArgs e)
        {
            // Errors are shown before the branch, so a failed disconnect is reported before the
            // job ends without a reconnect attempt.
            CommunicationErrorHelper.ShowErrorMessage(CommunicationObject, NavigationService);

            // Job tells which of the two jobs StartJob started has just ended.
            if (CommunicationObject.Job == CommunicationJobs.Disconnect)
            {
                CommunicationObject.Dispose();

                // Still connected after a disconnect job means the disconnect did not take effect,
                // so the job ends and the view goes back instead of starting a connect.
                if (Connection.IsConnected)
                {
                    base.OnCloseJob(sender, e);

                    BackCommand.Execute();
                }
                else
                {
                    // base.OnCloseJob is skipped here, and StartJob calls base.StartJob again for
                    // the connect job.
                    StartJob();
                }
            }
            else
            {
                CommunicationObject.Dispose();

                // The field set here picks the route below: if connected, go to Next (scan step);
                // if not connected, go to Back.
                NextCommandIsEnabled = Connection.IsConnected;

                base.OnCloseJob(sender, e);

                if (_nextcommandisenabled)
                {
                    NextCommand.ExecuteAsync();
                }
                else
                {
                    BackCommand.Execute();
                }
            }
        }

        /// <summary>
        /// Only requests the cancel; the job still ends through OnCloseJob, which reports the
        /// cancel and routes from the connection state.
        /// </summary>
        public override void CancelJob()
        {
            CommunicationObject.ManualCancel();
        }
    }
}

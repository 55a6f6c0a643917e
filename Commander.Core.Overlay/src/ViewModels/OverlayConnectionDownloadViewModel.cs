/*
 * Loads the parameters of the station's devices in one communication job, then moves on to device
 * setup. Prepare stores the connection type, station and DoJob flag from the navigation
 * parameters. Initialize clears DoJob and enables Next when every flattened device already reports
 * its parameters as loaded, so StartJob runs the load only when something is missing. OnCloseJob
 * reports errors and chooses between going back, staying, or running NextCommand itself once every
 * device shows its parameters as loaded.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Communication.Models;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Overlay.Helpers.Commands;
using Commander.Core.Overlay.Helpers.Parameter;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;
using Melvato.Core.Common.Helpers.Mediators;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Commander.Core.Overlay.ViewModels
{
    public sealed class OverlayConnectionDownloadViewModel : OverlayJobBaseViewModel, IMvxViewModel<ConnectionNestedParameters>
    {
        #region Private methods

        #region Variables

        /// <summary>
        /// Holds the load job that StartJob creates, OnCloseJob disposes and CancelJob cancels.
        /// </summary>
        private CommunicationBaseObject _communicationobject;
        /// <summary>
        /// Kept from Prepare only so Back can pass the same connection type and station on to the
        /// device scan screen.
        /// </summary>
        private ConnectionType _connectiontype;
        private StationObject _station;
        private bool _nextcommandisenabled;

        #endregion

        #endregion

        public CommunicationBaseObject CommunicationObject
        {
            get { return _communicationobject; }
            set
            {
                _communicationobject = value;
                RaisePropertyChanged(() => CommunicationObject);
            }
        }

        /// <summary>
        /// Fetched from StationDeviceHelper on every read rather than cached, so each loop over
        /// FlattenDevices sees the list as it is at that moment.
        /// </summary>
        public StationDeviceList DeviceList
        {
            get { return StationDeviceHelper.StationDeviceList(); }
        }

        public OverlayConnectionDownloadViewModel(IMvxNavigationService navigationservice) : base(navigationservice) { }

        /// <summary>
        /// The DoJob value copied here is what Initialize checks and what StartJob later gates on.
        /// </summary>
        public void Prepare(ConnectionNestedParameters parameters)
        {
            _connectiontype = parameters.ConnectionType;
            _station = parameters.Station;
            this.DoJob = parameters.DoJob;
        }

        public async override Task Initialize()
        {
            await base.Initialize();

            // One device whose parameters were not loaded from the device leaves DoJob set and
            // Next disabled. For example, three devices with one still unloaded return early.
            if(this.DoJob)
            {
                foreach (StationDevice item in this.DeviceList.FlattenDevices)
                {
                    if(!item.OverlayFlags.ParameterLoadedFromDevice)
                    {
                        return;
                    }
                }

                // Every device is already loaded, which an empty list also satisfies, so the job
                // is skipped and the user may go on at once.
                this.DoJob = false;
                this.NextCommandIsEnabled = true;
            }
        }

        internal override void Back(object args)
        {
            // Station and main screens are returned to directly; any other previous screen leads
            // to the device scan instead.
            if (this.OverlayObject.BackViewModel is OverlayConnectionStationViewModel || this.OverlayObject.BackViewModel is OverlayMainViewModel)
            {
                // Not awaited because Back returns void; the navigation runs on after Back returns.
                base.NavigationService.Navigate(this.OverlayObject.BackViewModel);
            }
            else
            {
                // The scan screen receives this screen's connection type and station, with DoJob
                // false.
                ConnectionNestedParameters parameters = new ConnectionNestedParameters
                {
                    ConnectionType = _connectiontype,
                    Station = _station,
                    DoJob = false
                };

                base.NavigationService.Navigate<OverlayConnectionDevicesScanViewModel, ConnectionNestedParameters>(parameters).Wait();
            }
        }

        public bool NextCommandIsEnabled
        {
            get { return _nextcommandisenabled; }
            set
            {
                _nextcommandisenabled = value;
                RaisePropertyChanged(() => NextCommandIsEnabled);
            }
        }

        public IMvxAsyncCommand NextCommand
        {
            get { return new MvxAsyncCommand(() => Next()); }
        }
        /// <summary>
        /// Windows runs the setup command for the selected device and falls back to the main
        /// overlay screen when it reports false. Android only notifies the mediator colleagues for
        /// the station view constant, with no payload. Any other platform does nothing.
        /// </summary>
        private async Task Next()
        {
            switch (this.Config.ProgramPlatform)
            {
                case Melvato.Core.Common.Helpers.Program.ProgramPlatform.Windows:
                    if (!(await CommandHelpers.SetupCommand(DeviceList.SelectedDevice, this.NavigationService)))
                    {
                        await base.NavigationService.Navigate<OverlayMainViewModel>();
                    }
                    break;
                case Melvato.Core.Common.Helpers.Program.ProgramPlatform.Android:
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OVERLAY_DROID_STATIONVIEW, null);
                    break;
            }
        }

        public override void StartJob()
        {
            if (this.DoJob)
            {
                base.StartJob();

                this.ProgressMessage = this.LngMng.GetString("CommunicationJobLoadParamDevices");

                // The load job uses the currently selected schema. The handler is attached before
                // Start so the job's close reaches OnCloseJob.
                this.CommunicationObject = new CommunicationSchemaObject()
                {
                    Schema = Schema.Models.SchemaListObject.Instance.SelectedSchema,
                    Job = CommunicationJobs.LoadParamDevices,
                    SpecialParam = CommunicationSpecialParam.None,
                    Command = "$pt"
                };
                this.CommunicationObject.OnClose += OnCloseJob;
                this.CommunicationObject.Start();
            }
        }
        public override void OnCloseJob(object sender, EventArgs e)
        {
            bool goBack = false;

            CommunicationErrorHelper.ShowErrorMessage(this.CommunicationObject, this.NavigationService);

            // ManualCancel is only examined when some error is also set. It and
            // ErrorConnectionParam lead back only when the previous screen is the station screen.
            if (this.CommunicationObject.Errors != CommunicationErrors.None)
            {
                if (this.CommunicationObject.Errors.HasFlag(CommunicationErrors.ErrorConnectionParam)
                    && this.OverlayObject.BackViewModel is OverlayConnectionStationViewModel)
                {
                    goBack = true;
                }
                if (this.CommunicationObject.Infos.HasFlag(CommunicationInfos.ManualCancel)
                    && this.OverlayObject.BackViewModel is OverlayConnectionStationViewModel)
                {
                    goBack = true;
                }

                // A data file access error ends here. Next keeps its state, base.OnCloseJob is
                // skipped and no navigation happens.
                if (this.CommunicationObject.Errors.HasFlag(CommunicationErrors.DataFileAccess))
                {
                    this.CommunicationObject.Dispose();
                    this.IsProgress = false;
                    return;
                }
            }

            if (this.CommunicationObject.Messages != CommunicationMessages.None)
            {
                if (this.CommunicationObject.Messages.HasFlag(CommunicationMessages.NoDeviceSelected)
                    && this.OverlayObject.BackViewModel is OverlayConnectionStationViewModel)
                {
                    goBack = true;
                }
            }

            // Next is enabled after any other outcome, errors included.
            this.NextCommandIsEnabled = true;
            this.CommunicationObject.Dispose();
            base.OnCloseJob(sender, e);

            // Since NextCommandIsEnabled was just set, the else branch runs whenever goBack is
            // false. There, two of two devices loaded runs NextCommand, while one of two leaves
            // the user here.
            if (goBack)
            {
                this.Back(null);
            }
            else if (this._nextcommandisenabled)
            {
                bool found = true;
                foreach (StationDevice dev in this.DeviceList.FlattenDevices)
                {
                    if (!dev.OverlayFlags.ParameterLoaded)
                    {
                        found = false;
                        break;
                    }
                }

                if (found)
                {
                    // Not awaited, so the navigation in Next carries on after this handler
                    // returns.
                    this.NextCommand.ExecuteAsync();
                }
            }
        }

        public override void CancelJob()
        {
            this.CommunicationObject.ManualCancel();
        }
    }
}

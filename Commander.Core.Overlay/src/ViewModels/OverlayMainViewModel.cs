/*
 * Drives the overlay start page. It selects the station, exposes the connection and device list
 * for the current selection, and launches the other overlay pages. Most state lives in shared
 * singletons such as SchemaListObject, StationsListObject, ConnectionObject,
 * ConnectionParamListObject and DataFileObject. The properties therefore compute their values on
 * each read instead of caching them. Navigating commands set OverlayObject.BackViewModel to this
 * instance first. Most of them also disable the page through IsEnabled and restore it in a finally
 * block, even when navigation or file work throws. Device setup can start from the Setup commands
 * or from a mediator message that is handled only while the view is visible.
 */
using System;
using MvvmCross.Commands;
using Commander.Core.Schema.Models;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Stations.Models;
using MvvmCross;
using System.Threading.Tasks;
using Commander.Core.Communication.ViewModels;
using Commander.Core.Communication.Helpers.Constants;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Overlay.Models;
using Commander.Core.Overlay.Helpers.Events;
using Commander.Core.Connections.Models;
using Commander.Core.Base.ViewModels;
using MvvmCross.Navigation;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Data.Models;
using Commander.Core.Schema.Helper.SetupAssistant.Constants;
using Commander.Core.Schema.Helper.SetupAssistant;
using Commander.Core.Overlay.Helpers.Commands;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlayMainViewModel : OverlayBaseViewModel
    {
        #region "public"

        public SchemaListObject SchemaList
        {
            get
            {
                return SchemaListObject.Instance;
            }
        }

        /// <summary>
        /// The getter reads StationsList directly, while SelectedStation filters by mode and ID.
        /// Because the setter changes the data that both SelectedStation and DeviceList are
        /// computed from, it raises change notifications for those two properties.
        /// </summary>
        public StationObject SelectedComboStation
        {
            get { return StationsList.SelectedStation; }
            set
            {
                // The mode is switched before the selection changes, so SelectedStation and
                // ConnectionParam read station data from now on.
                Connection.ConnectionMode = ConnectionMode.Station;

                StationsList.SelectedStation = value;

                // DeviceList is read after the new selection is stored. The flags are therefore
                // cleared on the devices of the new station, including nested ones through
                // FlattenDevices.
                if (DeviceList != null)
                {
                    foreach (StationDevice station_device in DeviceList.FlattenDevices)
                    {
                        station_device.OverlayFlags.Clear();
                    }
                }

                RaisePropertyChanged(() => SelectedStation);
                RaisePropertyChanged(() => DeviceList);
            }
        }

        /// <summary>
        /// Returns the selected station only in Station mode, and only when that station's ID
        /// differs from Guid.Empty. Every other case yields null.
        /// </summary>
        public StationObject SelectedStation
        {
            get
            {
                if (ConnectionObject.Instance.ConnectionMode == ConnectionMode.Station)
                {
                    if (StationsListObject.Instance.SelectedStation != null)
                    {
                        if (!StationsListObject.Instance.SelectedStation.ID.Equals(Guid.Empty))
                        {
                            return StationsListObject.Instance.SelectedStation;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// The connection depends on the mode. In Connection mode it is the globally selected
        /// connection. In Station mode it is the Connection of the selected station's selected
        /// connection entry. The result is null when the needed selection is missing or the mode is
        /// neither of these.
        /// </summary>
        public ConnectionParamObject ConnectionParam
        {
            get
            {
                switch (ConnectionObject.Instance.ConnectionMode)
                {
                    case ConnectionMode.Connection:

                        if (ConnectionParamListObject.Instance.SelectedConnection != null)
                        {
                            return ConnectionParamListObject.Instance.SelectedConnection;
                        }

                        break;

                    case ConnectionMode.Station:

                        if (StationsListObject.Instance.SelectedStation != null)
                        {
                            if (StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnection != null)
                            {
                                return StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnection.Connection;
                            }
                        }

                        break;

                }

                return null;
            }
        }

        /// <summary>
        /// Not cached: every read asks StationDeviceHelper again, so repeated reads within one
        /// command each make their own call.
        /// </summary>
        public StationDeviceList DeviceList
        {
            get
            {
                return StationDeviceHelper.StationDeviceList();
            }
        }

        public DataFileObject DataFile
        {
            get { return DataFileObject.Instance; }
        }

        public OverlayMainViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }

        public override async Task Initialize()
        {
            await base.Initialize();

            OverlayObject.BackButtonVisible = false;
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Registered on every appearance, as ViewDisappeared unregisters it, so device changes
            // are handled again once the view returns.
            Mediator.Register(MediatorConstants.MEDIATOR_OVERLAY_SELECTEDDEVICECHANGED, SelectedDeviceChanged);

            // show release notes after an update
            if (Config.IsUpdate)
            {
                // The flag is cleared before notifying, so the release-notes message goes out once
                // per update even if the view appears again.
                Config.IsUpdate = false;
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_VERSIONINFO, null);
            }
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();

            // Pairs with the registration in ViewAppeared, so the page ignores device changes
            // while it is hidden.
            Mediator.Unregister(MediatorConstants.MEDIATOR_OVERLAY_SELECTEDDEVICECHANGED, SelectedDeviceChanged);
        }


        #region Setup

        public IMvxAsyncCommand SetupCommand => new MvxAsyncCommand(() => Setup()); // Do not use constructor with CanExecute!

        private async Task Setup()
        {
            // Passes this view model as a third argument. DeviceSetup and SelectedDeviceChanged
            // call the same helper without it.
            await CommandHelpers.SetupCommand(DeviceList.SelectedDevice, NavigationService, this);
        }

        #endregion Setup

        #region Establish Connection

        public IMvxAsyncCommand EstablishConnectionCommand => new MvxAsyncCommand(() => EstablishConnection()); // Do not use constructor with CanExecute!

        private async Task EstablishConnection()
        {
            // Recorded before navigating, as in the other navigating commands here, so the target
            // page has this page as its back target.
            OverlayObject.BackViewModel = this;
            await NavigationService.Navigate<OverlayConnectionConnectionTypeViewModel>();
        }

        #endregion Establish Connection

        #region Open Parameter

        public IMvxAsyncCommand OpenParameterCommand => new MvxAsyncCommand(() => OpenParameter()); // Do not use constructor with CanExecute!

        private async Task OpenParameter()
        {
            // IsEnabled is cleared for the whole open-and-setup sequence and restored in finally.
            IsEnabled = false;
            try
            {
                OverlayObject.FlagLoading = true;
                if (await SchemaList.OpenParamFile() == Melvato.Core.Common.Helpers.File.FileHelper.RESULT_OK)
                {
                    // FlagLoading is cleared before Setup starts. The finally block clears it
                    // again for the cases where opening does not return RESULT_OK or throws.
                    OverlayObject.FlagLoading = false;
                    await Setup();
                }
            }
            finally
            {
                OverlayObject.FlagLoading = false;
                IsEnabled = true;
            }
        }

        #endregion Open Parameter

        #region Open Data

        public IMvxAsyncCommand OpenDataCommand => new MvxAsyncCommand(() => OpenData()); // Do not use constructor with CanExecute!

        private async Task OpenData()
        {
            IsEnabled = false;

            try
            {
                // The current data file is closed first. The data page opens, with true as its
                // parameter, only when Close returns RESULT_OK and Open returns true.
                if(DataFile.Close() == Melvato.Core.Common.Helpers.File.FileHelper.RESULT_OK)
                {
                    if(DataFile.Open())
                    {
                        OverlayObject.BackViewModel = this;
                        await NavigationService.Navigate<OverlayDataViewModel, ValueReference<bool>>(new ValueReference<bool>(true));
                    }
                }
            }
            finally
            {
                IsEnabled = true;
            }
        }

        #endregion "Open Data"

        #region Open Spectrum

        public IMvxAsyncCommand OpenSpectrumCommand => new MvxAsyncCommand(() => OpenSpectrum()); // Do not use constructor with CanExecute!

        private async Task OpenSpectrum()
        {
            IsEnabled = false;

            try
            {
                // SelectedSchema is read without a null check, so a schema must be selected before
                // this command runs. The spectrum page opens only when LoadFile returns true.
                if(SchemaList.SelectedSchema.SpectrumList.LoadFile())
                {
                    OverlayObject.BackViewModel = this;
                    await NavigationService.Navigate<OverlaySpectrumViewModel, ValueReference<bool>>(new ValueReference<bool>(true));
                }
            }
            finally
            {
                IsEnabled = true;
            }
        }

        #endregion "Open Spectrum"

        #region Open Profile

        public IMvxAsyncCommand OpenProfileCommand => new MvxAsyncCommand(() => OpenProfile()); // Do not use constructor with CanExecute!

        private async Task OpenProfile()
        {
            OverlayObject.BackViewModel = this;
            await NavigationService.Navigate<OverlaySetupAssistantViewModel, ValueReference<SetupAssistantModes>>(new ValueReference<SetupAssistantModes>(SetupAssistantModes.ProfileWithoutSchema));
        }

        #endregion Open Profile

        #region Measurement Values

        public IMvxAsyncCommand MeasurementValuesCommand => new MvxAsyncCommand(() => MeasurementValues()); // Do not use constructor with CanExecute!

        private async Task MeasurementValues()
        {
            IsEnabled = false;

            try
            {
                OverlayObject.BackViewModel = this;
                await NavigationService.Navigate<OverlayMeasurementValuesViewModel>();
            }
            finally
            {
                IsEnabled = true;
            }
        }

        #endregion Measurement Values

        #region History Data

        public IMvxAsyncCommand DataCommand => new MvxAsyncCommand(() => Data()); // Do not use constructor with CanExecute!

        private async Task Data()
        {
            IsEnabled = false;

            try
            {
                OverlayObject.BackViewModel = this;
                // Opens the same data page as OpenData, but without a parameter and without
                // touching DataFile.
                await NavigationService.Navigate<OverlayDataViewModel>();
            }
            finally
            {
                IsEnabled = true;
            }
        }

        #endregion History Data

        #region Cyclic Spectrum

        public IMvxAsyncCommand SpectrumCommand => new MvxAsyncCommand(() => Spectrum()); // Do not use constructor with CanExecute!

        private async Task Spectrum()
        {
            IsEnabled = false;

            try
            {
                OverlayObject.BackViewModel = this;
                // Opens the same spectrum page as OpenSpectrum, but without a parameter and
                // without loading a file.
                await NavigationService.Navigate<OverlaySpectrumViewModel>();
            }
            finally
            {
                IsEnabled = true;
            }
        }

        #endregion Cyclic Spectrum

        #region Device Parameter

        public IMvxAsyncCommand DownloadDevicesCommand => new MvxAsyncCommand(() => DownloadDevices());

        /// <summary>
        /// Does nothing unless a station is selected and its selected connection entry carries a
        /// Connection. If so, it forces Station mode before disabling the page. Both branches below
        /// send the "$pt" command, and Setup follows only when the communication page returns a
        /// result whose Value is true.
        /// </summary>
        private async Task DownloadDevices()
        {
            if(StationsListObject.Instance.SelectedStation != null)
            {
                if(StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnection != null && StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnection.Connection != null)
                {
                    Connection.ConnectionMode = ConnectionMode.Station;
                    IsEnabled = false;
                    try
                    {
                        // With more than one device, the whole schema list is closed and
                        // LoadParamDevices runs. Otherwise only the selected schema is closed and
                        // LoadParamDevice runs. For example, a CountComplete of 3 takes the first
                        // branch, while 1 or 0 takes the second.
                        if (DeviceList.CountComplete > 1)
                        {
                            // If closing fails, nothing is downloaded and the page is simply
                            // re-enabled.
                            if (SchemaList.Close(true))
                            {
                                if ((await NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter, ValueReference<bool>>(new CommunicationParameter() { Job = CommunicationJobs.LoadParamDevices, SpecialParam = CommunicationSpecialParam.None, Command = "$pt" })).Value)
                                {
                                    await Setup();
                                }
                            }
                        }
                        else
                        {
                            if (SchemaList.SelectedSchema.Close(true) == Melvato.Core.Common.Helpers.File.FileHelper.RESULT_OK)
                            {
                                if ((await NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter, ValueReference<bool>>(new CommunicationParameter() { Job = CommunicationJobs.LoadParamDevice, SpecialParam = CommunicationSpecialParam.None, Command = "$pt" })).Value)
                                {
                                    await Setup();
                                }
                            }
                        }
                    }
                    finally
                    {
                        IsEnabled = true;
                    }
                }
            }
        }

        #endregion Device Parameter

        #region DeviceSetup

        public IMvxAsyncCommand DeviceSetupCommand => new MvxAsyncCommand(() => DeviceSetup());
        async Task DeviceSetup()
        {
            await CommandHelpers.SetupCommand(DeviceList.SelectedDevice, NavigationService);
        }

        #endregion DeviceSetup

        #endregion "public"

        #region "message handler"

        /// <summary>
        /// Mediator callback. Its args are ignored, and setup always uses whatever device is
        /// currently selected in DeviceList.
        /// </summary>
        private async void SelectedDeviceChanged(object args)
        {
            await CommandHelpers.SetupCommand(DeviceList.SelectedDevice, NavigationService);
        }

        #endregion "message handler"
    }
}

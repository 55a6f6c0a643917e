/*
 * Exposes a station's details and the commands that open a device's pages. The station, schema and
 * list properties read shared singletons, and Device picks the device whose ID matches the
 * selected schema from whichever device list the connection mode points to. Most page commands
 * first check the device's parameter-loaded flag. If the parameters are missing, they park one
 * handler on the update-fragment mediator message, start the parameter load, and let that handler
 * navigate once it is notified. The data page opens directly, and a further command sends the
 * device time.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Communication.Helpers.Commands;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper;
using Commander.Core.Connections.Models;
using Commander.Core.Data.ViewModels;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.ViewModels;
using Commander.Core.Stations.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using System;
using System.Threading.Tasks;

namespace Commander.Core.App.ViewModels
{
    public class StationDetailsViewModel : DataViewModelBase
    {
        public StationObject Station
        {
            get { return StationsList.SelectedStation; }
        }

        public ConnectionParamListObject ConnectionsList
        {
            get { return ConnectionParamListObject.Instance; }
        }

        public SchemaListObject SchemaList
        {
            get { return SchemaListObject.Instance; }
        }

        public SchemaObject Schema
        {
            get { return SchemaList.SelectedSchema; }
        }

        /// <summary>
        /// Resolves the device for the selected schema. In Connection mode it scans the flattened
        /// connection devices for one whose ID equals Schema.ID and falls back to that list's
        /// SelectedDevice. In Station mode it does the same over the selected station's device
        /// list. It returns null for any other mode, or in Station mode with no station selected.
        /// Schema.ID is read for each device scanned, so a schema must be selected whenever the
        /// list being scanned has entries.
        /// </summary>
        public StationDevice Device
        {
            get
            {
                switch (ConnectionObject.Instance.ConnectionMode)
                {
                    case Commander.Core.Connection.Helper.Constants.ConnectionMode.Connection:
                        foreach (StationDevice device in ConnectionDeviceList.Instance.FlattenDevices)
                        {
                            if (device.ID.Equals(Schema.ID))
                            {
                                return device;
                            }
                        }
                        return ConnectionDeviceList.Instance.SelectedDevice;
                    case Commander.Core.Connection.Helper.Constants.ConnectionMode.Station:
                        {
                            if (StationsListObject.Instance.SelectedStation != null)
                            {
                                foreach (StationDevice device in StationsListObject.Instance.SelectedStation.DeviceList.FlattenDevices)
                                {
                                    if (device.ID.Equals(Schema.ID))
                                    {
                                        return device;
                                    }
                                }
                                return StationsListObject.Instance.SelectedStation.DeviceList.SelectedDevice;
                            }
                            break;
                        }
                }
                return null;
            }
        }

        /// <summary>
        /// The page handler waiting for the load to finish; choosing another page replaces it, so
        /// only the last chosen page opens.
        /// </summary>
        private Action<object> _showafterload;

        public StationDetailsViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }

        /// <summary>
        /// Each read of this property builds a new command object.
        /// </summary>
        public IMvxCommand ItemPageChangedCommand
        {
            get { return new MvxCommand<SchemaPageViewModel>(ShowItemPageChanged); }
        }

        /// <summary>
        /// Changing the selected schema also changes which device Device resolves to, because the
        /// match is made on Schema.ID.
        /// </summary>
        private void ShowItemPageChanged(SchemaPageViewModel page)
        {
            SchemaList.SelectedSchema = page.Schema;
        }

        public IMvxAsyncCommand ShowParameterCommand
        {
            get { return new MvxAsyncCommand(async () => { await ShowLoadParameter(); }); }
        }

        /// <summary>
        /// Reads Device without a null check, so a device must resolve here. If parameters are not
        /// loaded, the previously parked handler is unregistered before the new one is stored and
        /// registered. Opening parameters and then measurement before the load finishes therefore
        /// leaves only ShowMeasurement waiting. Navigation then happens when the update-fragment
        /// message arrives, not when LoadParamDevice returns.
        /// </summary>
        private async Task ShowLoadParameter()
        {
            if (!Device.OverlayFlags.ParameterLoaded)
            {
                Mediator.Unregister(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, _showafterload);
                _showafterload = ShowParameter;
                Mediator.Register(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, _showafterload);
                await CommunicationCommands.LoadParamDevice(NavigationService);
            }
            else
            {
                // Parameters are already present, so no load or mediator wait is needed and the
                // page opens at once.
                ShowParameter(null);
            }
        }

        /// <summary>
        /// Serves as the mediator callback and as a direct call, which is why it takes an unused
        /// args object.
        /// </summary>
        private void ShowParameter(object args)
        {
            // Unregisters first, so a later update-fragment message does not navigate again. The
            // fresh delegate for the same method and target compares equal to the one registered
            // earlier.
            Mediator.Unregister(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, ShowParameter);
            NavigationService.Navigate<SchemaViewModel>();
        }

        public IMvxAsyncCommand ShowMeasurementCommand
        {
            get { return new MvxAsyncCommand(async () => { await ShowLoadMeasurement(); }); }
        }

        /// <summary>
        /// Follows the same park-handler-then-load pattern as ShowLoadParameter, but targets the
        /// measurement page.
        /// </summary>
        private async Task ShowLoadMeasurement()
        {
            if (!Device.OverlayFlags.ParameterLoaded)
            {
                Mediator.Unregister(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, _showafterload);
                _showafterload = ShowMeasurement;
                Mediator.Register(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, _showafterload);
                await CommunicationCommands.LoadParamDevice(NavigationService);
            }
            else
            {
                ShowMeasurement(null);
            }
        }

        private void ShowMeasurement(object args)
        {
            Mediator.Unregister(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, ShowMeasurement);
            NavigationService.Navigate<MeasurementViewModel>();
        }

        public IMvxAsyncCommand ShowSpectrumCommand
        {
            get { return new MvxAsyncCommand(async () => { await ShowLoadSpectrum(); }); }
        }

        /// <summary>
        /// Uses the same load-then-navigate pattern, with ShowSpectrum as the parked handler.
        /// </summary>
        private async Task ShowLoadSpectrum()
        {
            if (!Device.OverlayFlags.ParameterLoaded)
            {
                Mediator.Unregister(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, _showafterload);
                _showafterload = ShowSpectrum;
                Mediator.Register(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, _showafterload);
                await CommunicationCommands.LoadParamDevice(NavigationService);
            }
            else
            {
                ShowSpectrum(null);
            }
        }

        private void ShowSpectrum(object args)
        {
            Mediator.Unregister(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, ShowSpectrum);
            NavigationService.Navigate<SpectrumPageViewModel>();
        }

        public IMvxAsyncCommand ShowProfileCommand
        {
            get { return new MvxAsyncCommand(async () => { await ShowLoadProfile(); }); }
        }

        /// <summary>
        /// Uses the same load-then-navigate pattern, with ShowProfile as the parked handler.
        /// </summary>
        private async Task ShowLoadProfile()
        {
            if (!Device.OverlayFlags.ParameterLoaded)
            {
                Mediator.Unregister(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, _showafterload);
                _showafterload = ShowProfile;
                Mediator.Register(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, _showafterload);
                await CommunicationCommands.LoadParamDevice(NavigationService);
            }
            else
            {
                ShowProfile(null);
            }
        }

        private void ShowProfile(object args)
        {
            Mediator.Unregister(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, ShowProfile);
            NavigationService.Navigate<ProfileCommandsViewModel>();
        }

        public IMvxAsyncCommand ShowDataCommand
        {
            get { return new MvxAsyncCommand(async () => { await ShowLoadData(); }); }
        }

        /// <summary>
        /// Unlike the other pages, this one opens without checking or loading the device
        /// parameters.
        /// </summary>
        private async Task ShowLoadData()
        {

            await NavigationService.Navigate<DataDetailsViewModel>();

        }

        public IMvxAsyncCommand ShowRadarGunCommand
        {
            get { return new MvxAsyncCommand(async () => { await ShowLoadRadarGun(); }); }
        }

        /// <summary>
        /// Uses the same load-then-navigate pattern, with ShowRadarGun as the parked handler.
        /// </summary>
        private async Task ShowLoadRadarGun()
        {
            if (!Device.OverlayFlags.ParameterLoaded)
            {
                Mediator.Unregister(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, _showafterload);
                _showafterload = ShowRadarGun;
                Mediator.Register(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, _showafterload);
                await CommunicationCommands.LoadParamDevice(NavigationService);
            }
            else
            {
                ShowRadarGun(null);
            }
        }

        private void ShowRadarGun(object args)
        {
            Mediator.Unregister(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, ShowRadarGun);
            NavigationService.Navigate<RadarGunViewModel>();
        }

        public IMvxAsyncCommand SetDateTimeCommand
        {
            get { return new MvxAsyncCommand(async () => { await SetDateTime(); }); }
        }

        /// <summary>
        /// Passes true to DeviceTime together with the navigation service; the rest of the exchange
        /// happens inside CommunicationCommands.
        /// </summary>
        private async Task SetDateTime()
        {
            await CommunicationCommands.DeviceTime(NavigationService, true);
        }
    }
}

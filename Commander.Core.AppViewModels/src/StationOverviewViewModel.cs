/*
 * Drives the station overview screen, which connects to a station, creates, edits or filters
 * stations, scans for devices and disconnects. It reads the shared station list and connection
 * singletons. Connecting while disconnected is split in two steps: a callback is registered on a
 * mediator key, and the connect screen is opened with that same key, so the details page opens
 * only after the connection is confirmed. Other commands navigate directly or send mediator
 * messages.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.ViewModels;
using Commander.Core.Communication.Helpers.Commands;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.ViewModels;
using Commander.Core.Connection;
using Commander.Core.Overlay.Models;
using Commander.Core.Overlay.ViewModels;
using Commander.Core.Stations.Models;
using Commander.Core.Stations.ViewModels;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Threading.Tasks;

namespace Commander.Core.App.ViewModels
{
    public class StationOverviewViewModel : ViewModelBase
    {
        public StationsListObject StationsList
        {
            get { return StationsListObject.Instance; }
        }

        public ConnectionObject Connection
        {
            get { return ConnectionObject.Instance; }
        }

        public StationOverviewViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }


        public IMvxAsyncCommand ConnectStationCommand
        {
            get { return new MvxAsyncCommand(async () => { await ConnectStation(); }); }
        }

        /// <summary>
        /// When already connected, it skips the connect screen and opens the details page directly.
        /// </summary>
        private async Task ConnectStation()
        {
            if (!Connection.IsConnected)
            {
                // Registers before navigating, so the handler is in place before the connect flow
                // can send the callback.
                Mediator.Register(MediatorConstants.MEDIATOR_CALLBACK, OnConnected);
                // Sets Callback to the same mediator key that OnConnected was registered under,
                // tying the connect screen's reply to that handler.
                await NavigationService.Navigate<CommunicationConnectViewModel, CommunicationParameter>(new CommunicationParameter
                {
                    Job = CommunicationJobs.Connect,
                    Callback = MediatorConstants.MEDIATOR_CALLBACK
                });
            }
            else
            {
                await NavigationService.Navigate<StationDetailsViewModel>();
            }
        }

        /// <summary>
        /// Checks the connection again, because the callback can arrive after a failed attempt. In
        /// that case the user stays on the overview.
        /// </summary>
        private void OnConnected(object args)
        {
            if (Connection.IsConnected)
            {
                NavigationService.Navigate<StationDetailsViewModel>();
            }
        }

        public IMvxAsyncCommand NewStationCommand
        {
            get { return new MvxAsyncCommand(async () => { await NewStation(); }); }
        }

        private async Task NewStation()
        {
            // Clears FlagDirectPath on the shared overlay object before the connection-type
            // overlay opens, so that flow starts with the flag false.
            OverlayObject.Instance.FlagDirectPath = false;
            await NavigationService.Navigate<OverlayConnectionConnectionTypeViewModel>();
        }

        public IMvxAsyncCommand EditStationCommand
        {
            get { return new MvxAsyncCommand(async () => { await EditStation(); }); }
        }

        private async Task EditStation()
        {
            await NavigationService.Navigate<StationsItemViewModel>();
        }

        public IMvxCommand ScanDevicesCommand
        {
            get { return new MvxCommand(() => { ScanDevices(); }); }
        }
        
        private void ScanDevices()
        {
            CommunicationCommands.ScanDevices(NavigationService);
        }

        public IMvxAsyncCommand FilterBluetoothCommand
        {
            get { return new MvxAsyncCommand(async () => { await FilterBluetooth(); }); }
        }

        private async Task FilterBluetooth()
        {
            await NavigationService.Navigate<OverlayDialogBluetoothStationsViewModel, ValueReference<bool>>();
        }

        public IMvxCommand FilterInternetCommand
        {
            get { return new MvxCommand(() => { FilterInternet(); }); }
        }
        
        private void FilterInternet()
        {
            // Filtering runs inside the shared station list, so every view bound to that singleton
            // sees the result.
            StationsList.FilterInternet();
        }

        public IMvxCommand BackCommand
        {
            get { return new MvxCommand(() => { NavigationService.Close(this); }); }
        }
        
        internal virtual void Back(object args)
        {
        }

        public MvxCommand DisconnectCommand
        {
            // Broadcasts the disconnect message with no argument; this view model takes no further
            // step itself.
            get { return new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DISCONNECT, null); }); }
        }
    }
}

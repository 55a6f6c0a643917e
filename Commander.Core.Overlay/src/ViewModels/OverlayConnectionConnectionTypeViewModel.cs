/*
 * Connection-type picker in the overlay. Each command navigates to the setup view for serial,
 * Bluetooth, internet or station connections. Bluetooth is opened only after both permission
 * checks pass. Back returns to the startup screen or the main screen depending on
 * OverlayObject.BackViewModel.
 */
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Permission;

namespace Commander.Core.Overlay.ViewModels
{
    public sealed class OverlayConnectionConnectionTypeViewModel : OverlayBaseViewModel
    {
        #region function

        public OverlayConnectionConnectionTypeViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        #endregion

        #region intialize

        /// <summary>
        /// The base Initialize hides the Home button, so this must run after it to show the button.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
            OverlayObject.HomeButtonVisible = true;
        }

        #endregion

        #region back

        /// <summary>
        /// The navigation task is not awaited because Back returns void. The destination depends on
        /// which view model is stored as BackViewModel.
        /// </summary>
        internal override void Back(object args)
        {
            if (OverlayObject.BackViewModel is OverlayStartupViewModel)
            {
                NavigationService.Navigate<OverlayStartupViewModel>();
            }
            else
            {
                NavigationService.Navigate<OverlayMainViewModel>();
            }
        }

        #endregion

        #region commands

        public IMvxAsyncCommand SerialConnectionCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return SerialConnection();
                });
            }
        }

        private async Task SerialConnection()
        {
            await NavigationService.Navigate<OverlayConnectionSerialScanViewModel>();
        }

        public IMvxAsyncCommand BluetoothConnectionCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return BluetoothConnection();
                });
            }
        }

        /// <summary>
        /// The connect permission is checked before the scan permission. If either check returns
        /// false, the user stays on this screen and no navigation happens.
        /// </summary>
        private async Task BluetoothConnection()
        {
            if (!PermissionsHelpers.CheckBluetoothConnectPermissions())
            {
                return;
            }

            if (!PermissionsHelpers.CheckBluetoothScanPermissions())
            {
                return;
            }

            await NavigationService.Navigate<OverlayConnectionBluetoothScanViewModel>();
        }

        public IMvxAsyncCommand InternetConnectionCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return InternetConnection();
                });
            }
        }

        private async Task InternetConnection()
        {
            await NavigationService.Navigate<OverlayConnectionInternetTypeViewModel>();
        }

        public IMvxAsyncCommand StationConnectionCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return StationConnection();
                });
            }
        }

        private async Task StationConnection()
        {
            await NavigationService.Navigate<OverlayConnectionStationViewModel>();
        }

        #endregion
    }
}

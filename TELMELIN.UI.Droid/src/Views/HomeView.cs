/*
 * Main drawer screen. After the base setup, it navigates to the navigation view model and, unless
 * the external storage permission is already recorded, asks for it through the permissions
 * service; the answer comes back through BaseContentView.ConfirmPermission. It also fills the two
 * background-wait hooks, stopping the station timers and broadcasting a background disconnect
 * through the mediator.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using MvvmCross;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Views;

using Melvato.Platform.Droid.Common.Helpers.Workarounds;

using Commander.Core.Base.ViewModels;
using Commander.Core.App.ViewModels;

using Commander.Core.Stations.Helper.Station;

using TELMELIN.UI.Droid.Helpers.Colors;

using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Permission;
using Melvato.Core.Common.Services;
using Commander.Core.Base.Helpers.Mediators;

namespace TELMELIN.UI.Droid.Views
{
    /// <summary>
    /// Declaring orientation, keyboard and screen-size changes means rotation is delivered to the
    /// running activity instead of recreating it, so OnCreate and its permission request do not run
    /// again.
    /// </summary>
    [Activity(Label = "TELMELIN", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    public class HomeView : BaseContentView<HomeViewModel>
    {
        #region Ressource
        /// <summary>
        /// BaseContentView.OnCreate sets this layout, and looks up the drawer layout and navigation
        /// fragment in it.
        /// </summary>
        protected override int FragmentId { get { return Resource.Layout.homeview; } }
        protected override int NavigationId { get { return Resource.Menu.view_navigation; } }
        #endregion Ressource

        /// <summary>
        /// Runtime Bluetooth permissions used from Android 12 (API 31, "S") onward.
        /// </summary>
        public static string[] BLUETOOTH_PERMISSIONS_S =
            new string[] { Android.Manifest.Permission.BluetoothScan, Android.Manifest.Permission.BluetoothConnect };

        #region MvxActivity
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // NavigationStack
            this.ViewModel.NavigationService.Navigate<NavigationViewModel>();

            // Permissions
            if (PermissionsObject.Instance.ExternalStorage == false)
            {
                // Requested on each creation until the flag is set, which happens when
                // BaseContentView.ConfirmPermission receives request code 1 as granted.
                Mvx.IoCProvider.Resolve<IPermissions>().GetPermissions(PermissionsRequest.WRITE_EXTERNAL_STORAGE);
            }
        }
        #endregion MvxActivity

        #region Actions
        public override void StopTimers()
        {
            // Called by the background wait before deciding whether to disconnect.
            StationDeviceHelper.StopTimers();
        }

        public override void DisconnectBackground()
        {
            // The disconnect is broadcast through the mediator rather than performed here.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DISCONNECT_BACKGROUND, null);
        }
        #endregion Actions
    }
}

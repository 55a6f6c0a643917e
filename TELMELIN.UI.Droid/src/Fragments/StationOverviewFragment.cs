/*
 * Shows the station list in the home view's footer area and passes its actions to the
 * StationOverviewViewModel commands. OnCreateView wires the radar gun button to OnClick and
 * registers a back callback built from BackPressCondition and BackPressAction, so pressing back at
 * the root shows a message instead of leaving. Clicks either run the new-station command or open
 * the radar gun startup screen, and picking a list item sets the selected station. Connection
 * changes refresh the fragment through UpdateFragment only while it is visible. Several handlers
 * run a view model command and then wait a fixed delay.
 */
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Activity;
using Commander.Core.App.ViewModels;
using Commander.Core.Base.ViewModels;
using Commander.Core.Connection;
using Commander.Core.Connections.Models;
using Commander.Core.Stations.Models;
using Melvato.Core.Connection;
using MvvmCross;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Snackbar = Google.Android.Material.Snackbar.Snackbar;
using AndroidX.RecyclerView.Widget;
using Commander.Core.Lng;
using Melvato.Platform.Droid.Common.Helpers.Adapters;
using TELMELIN.UI.Droid.Helpers.Adapters;
using Android.Runtime;
using Commander.Core.Overlay.Models;
using Melvato.Platform.Droid.Common.Helpers;
using MvvmCross.Commands;
using Commander.Core.Stations.ViewModels;
using TELMELIN.UI.Droid.Helpers.Components;

namespace TELMELIN.UI.Droid.Fragments
{
    /// <summary>
    /// Station list in the footer area. Unlike the radar screens, it is added to the back stack.
    /// </summary>
    [MvxFragmentPresentation(typeof(HomeViewModel), Resource.Id.nav_area_footer_host, AddToBackStack = true)]
    [Register("TELMELIN.UI.droid.fragments.StationOverviewFragment")]
    public class StationOverviewFragment : BaseFragment<StationOverviewViewModel>, IItemSelectListener
    {
        /// <summary>
        /// Delay in milliseconds awaited by the connect, edit and scan handlers. Each of their
        /// tasks completes about 1000 ms after its command is started.
        /// </summary>
        private int _delaytime = 1000;

        protected override int FragmentId => Resource.Layout.fragment_station_overview;

        protected override int ToolbarMenuId => Resource.Menu.station_overview_toolbar;

        protected override int BottomNavigationItemId => -1;    // -1 - No Media !!!

        protected override string TitleId => "BaseOverview";

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            Button buttontoradargun = view.FindViewById<Button>(Resource.Id.station_button_gotoradargun);
            buttontoradargun.SetOnClickListener(this);

            // The callback is registered with this fragment as its lifecycle owner, so back
            // presses reach BackPressCondition only while this fragment is active.
            MyOnBackPressedCallback callback = new MyOnBackPressedCallback(BackPressCondition, ViewModel, (vm) => BackPressAction(vm), Back);
            BaseActivity.OnBackPressedDispatcher.AddCallback(this, callback);

            return view;
        }

        /// <summary>
        /// Example: with three entries and another fragment's name on top, this returns false and
        /// back goes to the normal fragment pop. With one entry it returns true.
        /// </summary>
        public override bool BackPressCondition()
        {
            // Back is intercepted only when this fragment is the root of the stack or the top
            // entry is this fragment. In that case a toast is shown instead of leaving.
            return ParentFragmentManager.BackStackEntryCount <= 1 || (ParentFragmentManager.GetBackStackEntryAt(ParentFragmentManager.BackStackEntryCount - 1).Name == "TELMELIN.UI.droid.fragments.StationOverviewFragment");
        }

        public override void BackPressAction(StationOverviewViewModel viewModel)
        {
            // A numeric cast is used as the Toast duration, not one of the ToastLength constants.
            Toast.MakeText(BaseActivity, LngMng.GetString("MsgCommunicationBackTrackRoot"), (ToastLength)2000).Show();
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnClick(View v)
        {
            // The new-station id and the radar gun button share this handler, and any other id is
            // ignored.
            switch (v.Id)
            {
                case Resource.Id.stations_toolbar_new:
                    OnNewStation();
                    break;
                case Resource.Id.station_button_gotoradargun:
                    // This opens the startup screen, not the radar screen. A connection is made
                    // there before the radar tabs open.
                    ViewModel.NavigationService.Navigate<RadarGunStartupViewModel>();
                    break;
            }
        }

        public override bool OnLongClick(View view)
        {
            return false;
        }

        public void OnItemSelect(View view, object item, int position)
        {
            // Only StationObject items change the selection; other item types are ignored.
            if (item is StationObject)
            {
                // The selection is written to the shared stations list, which the connect, edit
                // and delete handlers then act on.
                ViewModel.StationsList.SelectedStation = (StationObject)item;
            }
        }

        public void OnItemLongClick(View view, object item, int position)
        {
        }

        public override void UpdateToolbarMenu(IMenu menu)
        {
            int size = menu.Size();

            base.UpdateToolbarMenu(menu);
        }

        public override void OnConnectionChanged(object o, DataEventArgs a)
        {
            // Connection events that arrive while the fragment is hidden do not refresh it.
            if (IsVisible)
            {
                UpdateFragment(null);
            }
        }

        public override void UpdateFragment(object args)
        {
            try
            {
                int size = BaseToolbar.Menu.Size();
            }
            catch
            {

            }

            // The base update runs after the guarded toolbar access and is reached even if that
            // access throws.
            base.UpdateFragment(args);
        }

        private void OnNewStation()
        {
            ViewModel.NewStationCommand.Execute();
        }

        private async Task OnStationConnect()
        {
            // The overview is stored as the screen to return to before the connect command runs.
            OverlayObject.Instance.BackViewModel = ViewModel;
            ViewModel.ConnectStationCommand.Execute();

            // Waits _delaytime (1000 ms) after the command before the task completes.
            await Task.Delay(_delaytime);
        }

        private async Task OnStationEdit()
        {
            ViewModel.EditStationCommand.Execute();

            await Task.Delay(_delaytime);
        }

        private void OnStationDelete()
        {
            // The currently selected station is passed with OnStationDeleted as the callback,
            // which receives whether the deletion succeeded.
            ViewModel.StationsList.DeleteStation(ViewModel.StationsList.SelectedStation, OnStationDeleted);
        }

        private void OnStationDeleted(bool done)
        {
            // A toast appears only on success, and a false result shows nothing.
            if (done)
            {
                ShowToast(LngMng.GetString("MsgBaseDeleted"), ToastLength.Short);
            }
        }

        private async Task OnScanDevices()
        {
            ViewModel.ScanDevicesCommand.Execute();

            await Task.Delay(_delaytime);
        }

        private void OnStationFilterBluetooth()
        {
            // The found flags are cleared before filtering, so only stations found by this
            // Bluetooth scan are marked.
            foreach (StationObject station in ViewModel.StationsList.Stations)
            {
                station.ConnectionFound = false;
            }

            // The filter runs on the cleared flags, so stations from an earlier scan are no longer
            // marked as found.
            ViewModel.FilterBluetoothCommand.Execute();
        }

        private void OnStationFilterInternet()
        {
            ViewModel.FilterInternetCommand.Execute();
        }

        private void OnDisconnect()
        {
            // The disconnect goes through the view model command, not through the mediator used by
            // the navigation drawer.
            ViewModel.DisconnectCommand.Execute();
        }
    }
}

/*
 * Start screen for the radar gun, shown in the home footer area when navigation finds no
 * connection. Its button calls the view model's Connect and then LoadParameters. A back press
 * always navigates to the station overview. Connection events and fragment updates are overridden
 * with empty bodies, so the screen does not react to them.
 */
using Android.Bluetooth;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Activity;
using Commander.Core.App.ViewModels;
using Commander.Core.Base.ViewModels;
using Commander.Core.Connections.Models;
using Commander.Core.Lng;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Plugin.Location;
using Melvato.Core.Connection;
using Melvato.Platform.Droid.Common.Helpers.Adapters;
using TELMELIN.UI.Droid.Helpers.Adapters;
using Android.Runtime;
using TELMELIN.UI.Droid.Helpers.Components;

namespace TELMELIN.UI.Droid.Fragments
{
    [MvxFragmentPresentation(typeof(HomeViewModel), Resource.Id.nav_area_footer_host, AddToBackStack = false)]
    [Register("TELMELIN.UI.droid.fragments.RadarGunStartupFragment")]
    public class RadarGunStartupFragment : BaseFragment<RadarGunStartupViewModel>, IItemSelectListener
    {
        protected override int FragmentId => Resource.Layout.fragment_radargun_startup;

        /// <summary>
        /// UpdateToolbarMenu looks up the disconnect item in this menu to give it a localized
        /// title.
        /// </summary>
        protected override int ToolbarMenuId => Resource.Menu.station_overview_toolbar;

        protected override int BottomNavigationItemId => -1;    // -1 - No Media !!!

        protected override string TitleId => "BaseRadarGun";

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            Button button_getparameters = view.FindViewById<Button>(Resource.Id.getparameters_button_getparameters);
            button_getparameters.SetOnClickListener(this);

            // Registered with the fragment as lifecycle owner. Because BackPressCondition returns
            // true, every back press runs BackPressAction.
            MyOnBackPressedCallback callback = new MyOnBackPressedCallback(BackPressCondition, ViewModel, (vm) => BackPressAction(vm), Back);
            BaseActivity.OnBackPressedDispatcher.AddCallback(this, callback);

            return view;
        }

        public override bool BackPressCondition()
        {
            return true;
        }

        public override void BackPressAction(RadarGunStartupViewModel viewModel)
        {
            ViewModel.NavigationService.Navigate<StationOverviewViewModel>();
        }

        /// <summary>
        /// Only forwards to the base.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Connect is called before LoadParameters on the same tap. Other ids fall through, and
        /// base.OnClick is not called.
        /// </summary>
        public override void OnClick(View v)
        {
            switch (v.Id)
            {
				case Resource.Id.getparameters_button_getparameters:

					ViewModel.Connect();

					ViewModel.LoadParameters();

					break;
            }
        }

        /// <summary>
        /// Long clicks are never handled here.
        /// </summary>
        public override bool OnLongClick(View view)
        {
            return false;
        }

        public void OnItemSelect(View view, object item, int position)
        {
        }

        public void OnItemLongClick(View view, object item, int position)
        {
        }

        /// <summary>
        /// The disconnect item is reported as handled without any further action, and every other
        /// item returns false.
        /// </summary>
        public bool MenuItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.getparameters_toolbar_disconnect:
                    return true;
            }

            return false;
        }

        public override void UpdateToolbarMenu(IMenu menu)
        {
            // Skips the lookup on an empty menu. The base update runs in both cases.
            if (menu.Size() > 0)
            {
                IMenuItem item;

                item = menu.FindItem(Resource.Id.getparameters_toolbar_disconnect);
                item.SetTitle(LngMng.GetString("ButtonDisconnect"));
            }

            base.UpdateToolbarMenu(menu);
        }

        /// <summary>
        /// Empty override, so connection changes leave this screen unchanged.
        /// </summary>
        public override void OnConnectionChanged(object o, DataEventArgs a)
        {
        }

        /// <summary>
        /// Empty override, so update requests leave this screen unchanged.
        /// </summary>
        public override void UpdateFragment(object args)
        {
        }
    }
}

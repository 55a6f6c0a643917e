/*
 * Drives the navigation drawer menu inside HomeView and turns menu taps into view-model navigation
 * or program-mode changes. OnCreateView inflates the menu, caches its items, and selects the radar
 * gun entry straight away, so the first screen depends on whether a connection exists. OnResume
 * sets the localized titles again each time the fragment returns. The overview entry goes through
 * SwitchToOverview, which asks before an open connection is dropped, and drawer state changes
 * uncheck that entry while a connection stays open. The fragment casts Activity to HomeView to
 * reach its DrawerLayout, so it only works inside that activity.
 */
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.View;
using Commander.Core.App.ViewModels;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Connection;
using Commander.Core.Lng;
using Google.Android.Material.Navigation;
using MvvmCross;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Views;
using TELMELIN.UI.Droid.Views;
using AndroidX.DrawerLayout.Widget;
using Melvato.Platform.Droid.Common.Helpers.Dialogs;
using Commander.Core.Base.ViewModels;
using Commander.Core.Communication.ViewModels;
using Melvato.Core.Common.Services;
using TELMELIN.UI.Droid.Helpers.Dialogs;

namespace TELMELIN.UI.Droid.Fragments
{
    using Commander.Core.Schema.ViewModels;
    using Melvato.Core.Common.Helpers.Mediators;

    /// <summary>
    /// Shown in the navigation host area of HomeViewModel and never added to the back stack.
    /// </summary>
    [MvxFragmentPresentation(typeof(HomeViewModel), Resource.Id.nav_area_host, AddToBackStack = false)]
    [Register("TELMELIN.UI.droid.fragments.NavigationFragment")]
    public class NavigationFragment : MvxFragment<NavigationViewModel>, NavigationView.IOnNavigationItemSelectedListener, DrawerLayout.IDrawerListener
    {
        /// <summary>
        /// Shared language manager that supplies every menu title and prompt text.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        private NavigationView _navigationview;

        /// <summary>
        /// Item checked by the last selection. It is unchecked when the next item is selected, so
        /// only one item stays highlighted.
        /// </summary>
        private IMenuItem _previousmenuitem;

        /// <summary>
        /// Menu items are looked up once in OnCreateView and stay null until then. This is why the
        /// methods that use them first check _navigationview.
        /// </summary>
        private IMenuItem itemOverview;
        private IMenuItem itemCommunication;
        private IMenuItem itemMeasurement;
        private IMenuItem itemSchema;
        private IMenuItem itemSchemaInfo;
        private IMenuItem itemProfile;
        private IMenuItem itemData;
        private IMenuItem itemOptions;
        private IMenuItem itemInfo;
        private IMenuItem itemRadargun;

        public NavigationView NavigationView
        {
            get { return _navigationview; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base view is not used. The binding-inflated layout below is what the fragment
            // returns.
            View ignored = base.OnCreateView(inflater, container, savedInstanceState);

            // BindingInflate connects the layout to NavigationViewModel, and no parent container
            // is passed.
            View view = this.BindingInflate(Resource.Layout.fragment_navigation, null);

            _navigationview = view.FindViewById<NavigationView>(Resource.Id.navigation_view);
            // The fragment handles item taps itself. The next statement also registers it on the
            // HomeView drawer, so that OnDrawerStateChanged runs.
            _navigationview.SetNavigationItemSelectedListener(this);

            ((HomeView)Activity).DrawerLayout.AddDrawerListener(this);

            itemOverview = _navigationview.Menu.FindItem(Resource.Id.navigation_overview);
            itemCommunication = _navigationview.Menu.FindItem(Resource.Id.navigation_communication);
            itemMeasurement = _navigationview.Menu.FindItem(Resource.Id.navigation_measurement);
            itemSchema = _navigationview.Menu.FindItem(Resource.Id.navigation_schema);
            itemSchemaInfo = _navigationview.Menu.FindItem(Resource.Id.navigation_schemainfo);
            itemProfile = _navigationview.Menu.FindItem(Resource.Id.navigation_profile);
            itemData = _navigationview.Menu.FindItem(Resource.Id.navigation_data);
            itemOptions = _navigationview.Menu.FindItem(Resource.Id.navigation_options);
            itemInfo = _navigationview.Menu.FindItem(Resource.Id.navigation_help_info);
            itemRadargun = _navigationview.Menu.FindItem(Resource.Id.navigation_radargun);

            // Runs the full selection path for the radar gun item at startup. The item is checked
            // and the drawer is closed. The view model navigates to RadarGunViewModel if a
            // connection exists, or to RadarGunStartupViewModel otherwise.
            OnNavigationItemSelected(itemRadargun);

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Titles are applied again on every resume, so a language change made elsewhere shows
            // up when the fragment comes back.
            InitNavigationMenu();
        }

        public void InitNavigationMenu()
        {
            // Skips the update before the view exists or when the menu is empty. The radar gun
            // item is not retitled here and keeps the title from the menu resource.
            if ((_navigationview != null) && (_navigationview.Menu.Size() > 0))
            {
                itemOverview.SetTitle(LngMng.GetString("BaseOverview"));
                itemCommunication.SetTitle(LngMng.GetString("ButtonCommunication"));
                itemMeasurement.SetTitle(LngMng.GetString("ButtonModeMeasurement"));
                itemSchema.SetTitle(LngMng.GetString("ButtonModeSchema"));
                itemSchemaInfo.SetTitle(LngMng.GetString("ButtonSchemaInfo"));
                itemProfile.SetTitle(LngMng.GetString("ButtonModeProfile"));
                itemData.SetTitle(LngMng.GetString("ButtonModeData"));
                itemOptions.SetTitle(LngMng.GetString("MenuOptions"));
                itemInfo.SetTitle(LngMng.GetString("MenuHelpInfo"));
            }
        }

        /// <summary>
        /// Checks the menu item that matches a layout id, without navigating anywhere.
        /// </summary>
        public void SelectNavigationItem(int id)
        {
            if ((_navigationview != null) && (_navigationview.Menu.Size() > 0))
            {
                IMenuItem menu_item = null;

                // Only the station overview layout id is mapped. Any other id leaves menu_item
                // null, so nothing changes. An item that is already checked is left as it is.
                if (id == Resource.Layout.fragment_station_overview)
                {
                    menu_item = itemOverview;
                }

                if ((menu_item != null) && (!menu_item.IsChecked))
                {
                    menu_item.SetCheckable(true);
                    menu_item.SetChecked(true);
                }
            }
        }

        /// <summary>
        /// Checks the tapped item, unchecks the previous one, then dispatches on the item id. Mode
        /// entries set ViewModel.Mode and the other entries navigate through the view model's
        /// navigation service. It always returns true, so the NavigationView shows the item as
        /// selected.
        /// </summary>
        public bool OnNavigationItemSelected(IMenuItem item)
        {
            item.SetCheckable(true);
            item.SetChecked(true);

            _previousmenuitem?.SetChecked(false);
            _previousmenuitem = item;

            switch (item.ItemId)
            {
                case Resource.Id.navigation_overview:
                    // The overview task is started without being awaited. This case returns before
                    // the drawer-closing line, because SwitchToOverview closes the drawer itself.
                    SwitchToOverview();
                    return true;
                case Resource.Id.navigation_communication:
                    ViewModel.NavigationService.Navigate<CommunicationViewModel>();
                    break;
                case Resource.Id.navigation_measurement:
                    ViewModel.Mode = ProgramMode.Measurement;
                    break;
                case Resource.Id.navigation_schema:
                    ViewModel.Mode = ProgramMode.Schema;
                    break;
                case Resource.Id.navigation_schemainfo:
                    ViewModel.NavigationService.Navigate<SchemaInfoViewModel>();
                    break;
                case Resource.Id.navigation_profile:
                    ViewModel.Mode = ProgramMode.Profile;
                    break;
                case Resource.Id.navigation_data:
                    ViewModel.Mode = ProgramMode.Data;
                    break;
                case Resource.Id.navigation_options:
                    ViewModel.NavigationService.Navigate<OptionsViewModel>();
                    break;
                case Resource.Id.navigation_help_info:
                    ViewModel.NavigationService.Navigate<InfoViewModel>();
                    break;
                case Resource.Id.navigation_radargun:
                    // With a live connection the tap opens RadarGunViewModel. Without one it opens
                    // RadarGunStartupViewModel, where a connection can be started.
                    if (ConnectionObject.Instance.IsConnected)
                    {
                        ViewModel.NavigationService.Navigate<RadarGunViewModel>();
                    }
                    else
                    {
                        ViewModel.NavigationService.Navigate<RadarGunStartupViewModel>();
                    }
                    break;
            }

            ((HomeView)Activity).DrawerLayout.CloseDrawer(GravityCompat.Start);

            return true;
        }

        /// <summary>
        /// Closes the drawer first. If a connection is open, it asks whether to close it. Cancel
        /// returns without navigating, while OK broadcasts the disconnect notice and then
        /// navigates. Without a connection it navigates straight to the station overview.
        /// </summary>
        private async Task SwitchToOverview()
        {
            ((HomeView)Activity).DrawerLayout.CloseDrawer(GravityCompat.Start);

            if (ViewModel.Connection.IsConnected)
            {
                bool result = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgCommunicationConfirmCloseConnection"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel"));
                if (!result)
                {
                    return;
                }
                // Colleagues registered for MEDIATOR_DISCONNECT carry out the disconnect. This
                // fragment only sends the notice.
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DISCONNECT);
            }

            await ViewModel.NavigationService.Navigate<StationOverviewViewModel>();
        }

        /// <summary>
        /// Empty callbacks required by DrawerLayout.IDrawerListener.
        /// </summary>
        public void OnDrawerClosed(View drawerView)
        {
        }

        public void OnDrawerOpened(View drawerView)
        {
        }

        public void OnDrawerSlide(View drawerView, float slideOffset)
        {
        }

        /// <summary>
        /// On any drawer state change while connected, the overview item is unchecked. This way it
        /// does not stay highlighted after the disconnect prompt was cancelled and the connection
        /// remains.
        /// </summary>
        public void OnDrawerStateChanged(int newState)
        {
            if (ViewModel.Connection.IsConnected)
            {
                itemOverview.SetChecked(false);
            }
        }
    }
}

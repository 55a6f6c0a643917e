/*
 * Radar gun screen: a view pager of bound pages shown in the home footer area. The
 * viewing-direction button opens a combo dialog built from the current SchemaPageViewModel. The
 * chosen position comes back through OnFinishValueDialog and is mapped back to a dictionary key.
 * Back presses and DisconnectCommand both lead to CommunicationCommands.Disconnect and then to the
 * radar gun startup screen. A back press asks for confirmation first when it finds a live
 * connection. Connection changes only refresh the fragment while it is visible.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using AndroidX.Activity;
using Commander.Core.App.ViewModels;
using Commander.Core.Base.ViewModels;
using Commander.Core.Communication.Helpers.Commands;
using Commander.Core.Connection;
using Commander.Core.Connections.Models;
using Commander.Core.Lng;
using Commander.Core.Schema.ViewModels;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Melvato.Core.Common.Services;
using Melvato.Core.Connection;
using Melvato.Platform.Droid.Common.Helpers;
using Melvato.Platform.Droid.Common.Helpers.Dialogs;
using Melvato.Platform.Droid.Common.Services;
using TELMELIN.UI.Droid.Helpers.Adapters;
using TELMELIN.UI.Droid.Helpers.Components;
using TELMELIN.UI.Droid.Helpers.Dialogs;
using TELMELIN.UI.Droid.Helpers.Triggers;
using Commander.Core.Overlay.ViewModels;
using Commander.Core.Overlay.Models;
using RadarVelocityParameterViewingDirection = Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants.RadarVelocityParameterViewingDirection;

namespace TELMELIN.UI.Droid.Fragments
{
    /// <summary>
    /// Shown in the footer host of HomeViewModel, without a back-stack entry.
    /// </summary>
    [MvxFragmentPresentation(typeof(HomeViewModel), Resource.Id.nav_area_footer_host, AddToBackStack = false)]
    [Register("TELMELIN.UI.droid.fragments.RadarGunFragment")]
    public class RadarGunFragment : BasePagerFragment<RadarGunViewModel>, IValueDialogListener
    {

        protected override int FragmentId => Resource.Layout.fragment_radargun;

        protected override int ToolbarMenuId => Resource.Menu.radargun_toolbar;

        /// <summary>
        /// Reuses the footer item id of schema mode for this screen.
        /// </summary>
        protected override int BottomNavigationItemId => Resource.Id.footer_navigationitem_mode_schema;

        protected override string TitleId => "BaseRadarGun";

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            // The pager gets a BaseTabsAdapter that shares this fragment's binding context, and
            // the fragment listens for page changes.
            ViewPager = view.FindViewById<BindableViewPager>(Resource.Id.radargun_viewpager);
            ViewPager.Adapter = new BaseTabsAdapter(Activity, (IMvxAndroidBindingContext)BindingContext, this);

            ViewPager.AddOnPageChangeListener(this);

            // The callback is registered with this fragment as lifecycle owner. It is therefore
            // only active while the fragment is started, and it is removed when the fragment is
            // destroyed.
            MyOnBackPressedCallback callback = new MyOnBackPressedCallback(BackPressCondition, ViewModel, (vm) => BackPressAction(vm), Back);
            BaseActivity.OnBackPressedDispatcher.AddCallback(this, callback);

            return view;
        }

        /// <summary>
        /// Always true, so every back press goes to BackPressAction.
        /// </summary>
        public override bool BackPressCondition()
        {
            return true;
        }

        /// <summary>
        /// With a connection, asks before disconnecting. OK calls Disconnect, which also navigates
        /// to the startup screen, and Cancel leaves the screen as it is. Without a connection it
        /// goes straight to the startup screen.
        /// </summary>
        public override void BackPressAction(RadarGunViewModel viewModel)
        {
            if (ConnectionObject.Instance.IsConnected)
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(LngMng.GetString("MsgCommunicationConfirmCloseConnection"), x =>
                {
                    if (x)
                    {
                        Disconnect();
                    }
                },
                LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel"));
            }
            else
            {
                ViewModel.NavigationService.Navigate<RadarGunStartupViewModel>();
            }
        }

        public override void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.base_button_schemaoption_viewingdirection:
                    {
                        // The current pager page is read from the adapter. Pages that are not
                        // SchemaPageViewModel are ignored.
                        SchemaPageViewModel viewModel = ViewPager.Adapter.GetRawItem(ViewPager.CurrentItem) as SchemaPageViewModel;
                        if (viewModel != null)
                        {
                            // While a measurement runs the dialog is not opened, and this early
                            // return also skips base.OnClick.
                            if (viewModel.Schema.IsMeasuring)
                            {
                                return;
                            }

                            // Die Einträge in der ComboBox werden in der Reihenfolge
                            // eingefügt, wie Sie im World Dictionary eingefügt wurden.
                            List<string> items = new List<string>();
                            int selectedItem = -1;

                            int i = 0;
                            string title = LngMng.GetString("RadarVelocityViewingDirection");
                            // Example: with entries A, B, C and current direction B, the items are
                            // the three texts and selectedItem is 1. If the current direction is
                            // not found, selectedItem stays -1.
                            foreach (KeyValuePair<RadarVelocityParameterViewingDirection, string> viewingDirection in viewModel.RadarVelocity.ViewingDirectionComboItems)
                            {
                                items.Add(viewingDirection.Value);

                                // Setzt den momentanen Wert selektiert.
                                if (viewingDirection.Key == viewModel.ViewingDirection)
                                {
                                    selectedItem = i;
                                }
                                i++;
                            }

                            // The button id travels with the dialog and comes back in
                            // OnFinishValueDialog, where it selects the matching branch.
                            _dialog = new ComboValueDialogFragment(this, v.Id, title, items, selectedItem);
                            _dialog.Show(ParentFragmentManager, Resources.GetString(Resource.String.lbl_Dialog));
                        }
                        break;
                    }
            }

            // Runs for every click, including the viewing-direction click once its dialog has been
            // shown.
            base.OnClick(v);
        }

        /// <summary>
        /// Returns the base result. This fragment adds no long-click handling of its own.
        /// </summary>
        public override bool OnLongClick(View view)
        {
            if (base.OnLongClick(view))
            {
                return true;
            }

            return false;
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            // The adapter is notified so the pager refreshes its pages for the new configuration.
            ViewPager.Adapter.NotifyDataSetChanged();
        }

        public override void OnConnectionChanged(object o, DataEventArgs a)
        {
            // Updates are skipped while the fragment is hidden or has no view, so connection
            // events do not touch views that do not exist.
            if (IsVisible && View != null)
            {
                UpdateFragment(null);
            }
        }

        public override void UpdateFragment(object args)
        {
            // After the base update, the floating action button gets the download icon and its Tag
            // holds that icon id. It is enabled only when the schema-modified trigger is set, but
            // it stays hidden.
            base.UpdateFragment(args);
            
            // Any exception from the toolbar or button access is swallowed, so the update simply
            // stops there.
            try
            {
                bool modified = TriggerHelper.TriggerSchemaModified;
                int size = BaseToolbar.Menu.Size();
                int image_id = Resource.Drawable.base_ic_download_48dp;
                BaseFloatingActionButton.SetImageResource(image_id);
                BaseFloatingActionButton.Tag = image_id;
                BaseFloatingActionButton.Enabled = modified;
                BaseFloatingActionButton.Visibility = ViewStates.Gone;
            }
            catch { }

        }

        public override void OnFinishValueDialog(DialogTypes dialogtype, int id, string value)
        {
            if (dialogtype == DialogTypes.Combo)
            {
                // The combo result arrives as a position in string form.
                int item_pos = System.Convert.ToInt32(value);

                if (id == Resource.Id.base_button_schemaoption_viewingdirection)
                {
                    SchemaPageViewModel viewModel = ViewPager.Adapter.GetRawItem(ViewPager.CurrentItem) as SchemaPageViewModel;
                    if (viewModel != null)
                    {
                        // Positions at or past Count are ignored. ElementAt walks Keys in the same
                        // order the dialog list was built from, so position 2 of entries A, B, C
                        // selects key C.
                        if (item_pos < viewModel.RadarVelocity.ViewingDirectionComboItems.Count)
                        {
                            viewModel.ViewingDirection = viewModel.RadarVelocity.ViewingDirectionComboItems.Keys.ElementAt(item_pos);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The toolbar download action hands off to CommunicationCommands.LoadParamDevice, using
        /// this view model's navigation service.
        /// </summary>
        public override void OnDownload_Download()
        {
            CommunicationCommands.LoadParamDevice(ViewModel.NavigationService, false);
        }

        /// <summary>
        /// Each read creates a new command that runs Disconnect.
        /// </summary>
        public MvxCommand DisconnectCommand
        {
            get
            {
                return new MvxCommand(() => Disconnect());
            }
        }

        /// <summary>
        /// Disconnects first, then navigates to the startup screen, where a new connection can be
        /// started.
        /// </summary>
        private void Disconnect()
        {
            CommunicationCommands.Disconnect(ViewModel.NavigationService);
            ViewModel.NavigationService.Navigate<RadarGunStartupViewModel>();
        }
    }
}

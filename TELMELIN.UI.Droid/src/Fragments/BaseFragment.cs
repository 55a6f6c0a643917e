/*
 * Abstract MvvmCross fragment base that attaches shared screen chrome from the hosting HomeView
 * activity: toolbar, drawer toggle or back arrow, bottom navigation, floating action button and a
 * back-press callback. OnCreateView inflates the subclass layout, finds these controls, subscribes
 * to connection events and registers UpdateFragment with the mediator; OnDestroyView removes the
 * drawer listener, those subscriptions and the registration again. OnResume refreshes title, menu
 * icons and bottom-navigation labels through virtual hooks. A connection-choice flow shows a combo
 * dialog when a station has several active connections and none was chosen, and the dialog result
 * selects the connection before OnConnectionSelected runs.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Activity;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content.Resources;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using Commander.Core.App.ViewModels;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.ViewModels;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Lng;
using Commander.Core.Schema.ViewModels;
using Commander.Core.Stations;
using Commander.Core.Stations.Models;
using Commander.Core.Communication.ViewModels;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.FloatingActionButton;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.AppCompat;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Connection;
using Melvato.Platform.Droid.Common.Helpers.Dialogs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using TELMELIN.UI.Droid.Helpers.Colors;
using TELMELIN.UI.Droid.Helpers.Dialogs;
using Melvato.Platform.Droid.Common.Helpers.Workarounds;
using Commander.Core.Lng.Models;
using IMenu = Android.Views.IMenu;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using Android.Runtime;
using Google.Android.Material.Navigation;

namespace TELMELIN.UI.Droid.Fragments
{
    /// <summary>
    /// Subclasses supply the layout, toolbar menu, bottom-navigation item and title key through the
    /// abstract members, and override the empty virtual hooks to react to clicks, connection
    /// changes and back presses.
    /// </summary>
    public abstract class BaseFragment<TViewModel> : MvxFragment<TViewModel>, IValueDialogListener, View.IOnClickListener, View.IOnLongClickListener, NavigationBarView.IOnItemSelectedListener where TViewModel : class, IMvxViewModel
    {
        /// <summary>
        /// Direct cast, so reading this from any host activity other than HomeView throws
        /// InvalidCastException.
        /// </summary>
        protected Views.HomeView BaseActivity => (Views.HomeView)Activity;
        public readonly LanguageMng LngMng = LanguageMng.Instance;

        private Toolbar _basetoolbar = null;
        public Toolbar BaseToolbar => _basetoolbar;
        private bool _basetoolbarbackbutton = false;
        /// <summary>
        /// Only read in OnCreateView, so it must be set before the view is created to choose
        /// between drawer toggle and back arrow.
        /// </summary>
        public bool BaseToolbarBackButton
        {
            get { return _basetoolbarbackbutton; }
            set
            {
                if (_basetoolbarbackbutton != value)
                {
                    _basetoolbarbackbutton = value;
                }
            }
        }
        /// <summary>
        /// Used both as the layout resource inflated in OnCreateView and as the argument to
        /// SelectNavigationItem in OnResume.
        /// </summary>
        protected abstract int FragmentId { get; }
        /// <summary>
        /// Only compared with menu_main to decide HasOptionsMenu; it is not inflated here.
        /// </summary>
        protected abstract int ToolbarMenuId { get; }
        /// <summary>
        /// Menu item id marked checked by UpdateNavigationBottom.
        /// </summary>
        protected abstract int BottomNavigationItemId { get; }
        /// <summary>
        /// A language key passed to LngMng, not an Android resource id; empty or null leaves the
        /// toolbar title unchanged.
        /// </summary>
        protected abstract string TitleId { get; }

        private BottomNavigationView _basebottomnavigation = null;
        public BottomNavigationView BaseBottomNavigation => _basebottomnavigation;
        private FloatingActionButton _basefloatingactionbutton = null;
        public FloatingActionButton BaseFloatingActionButton => _basefloatingactionbutton;

        /// <summary>
        /// Kept between ShowToast calls so a new message replaces the previous one instead of
        /// queueing another toast.
        /// </summary>
        private Toast _toast = null;
        private MvxActionBarDrawerToggle _drawertoggle = null;
        /// <summary>
        /// Holds the most recent connection combo dialog shown by ComboDialog.
        /// </summary>
        internal DialogFragment _dialog = null;

        protected BaseFragment() : base()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base view is discarded; the returned view comes from BindingInflate, so bindings
            // in the layout resolve against this fragment's binding context.
            View returnview = base.OnCreateView(inflater, container, savedInstanceState);
            View view = this.BindingInflate(FragmentId, null);

            // The activity's toolbar takes precedence; the fragment layout is searched only when
            // the activity has none.
            _basetoolbar = BaseActivity.FindViewById<Toolbar>(Resource.Id.toolbar);
            if (_basetoolbar == null)
            {
                _basetoolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            }
            if (_basetoolbar != null)
            {
                // Clearing the menu stops items added by the previously shown fragment from
                // staying on the shared toolbar.
                _basetoolbar.Menu.Clear();
                BaseActivity.SetSupportActionBar(_basetoolbar);
                // Fragments using menu_main get no options-menu callbacks; any other menu id turns
                // them on.
                if (ToolbarMenuId != Resource.Menu.menu_main)
                {
                    HasOptionsMenu = true;
                }
                else
                {
                    HasOptionsMenu = false;
                }
                // Without the back-button flag a drawer toggle is created; with it, the up arrow
                // replaces the hamburger indicator.
                if (!_basetoolbarbackbutton)
                {
                    BaseActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(false);
                    _drawertoggle = new MvxActionBarDrawerToggle(Activity, BaseActivity.DrawerLayout, _basetoolbar, Resource.String.Toolbar_Drawer_OpenDrawer, Resource.String.Toolbar_Drawer_CloseDrawer);
                    // Hiding the keyboard when the drawer opens keeps it from covering the drawer
                    // content.
                    _drawertoggle.DrawerOpened += (object sender, ActionBarDrawerEventArgs e) => { BaseActivity.HideSoftKeyboard(); };
                    BaseActivity.DrawerLayout.AddDrawerListener(_drawertoggle);
                    _drawertoggle.DrawerIndicatorEnabled = true;
                }
                else
                {
                    BaseActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    // Mutate gives this icon its own state, so the colour filter does not tint
                    // other users of the same drawable resource.
                    Drawable icon = ResourcesCompat.GetDrawable(Resources, Resource.Drawable.baseline_arrow_back_24, null);
                    if (icon != null)
                    {
                        icon.Mutate();
                        DrawableWorkaround.SetColorFilter(icon, ColorsObject.Instance.Color_MenuIcon);
                        BaseActivity.SupportActionBar.SetHomeAsUpIndicator(icon);
                    }
                }
            }

            _basebottomnavigation = view.FindViewById<BottomNavigationView>(Resource.Id.bottomnavigation);
            if (_basebottomnavigation != null)
            {
                _basebottomnavigation.SetOnItemSelectedListener(this);
            }

            _basefloatingactionbutton = view.FindViewById<FloatingActionButton>(Resource.Id.floatingactionbutton);
            if (_basefloatingactionbutton != null)
            {
                _basefloatingactionbutton.SetOnClickListener(this);
                _basefloatingactionbutton.SetOnLongClickListener(this);
            }

            // The callback's enabled state is taken once from BackPressCondition here; it is
            // registered with this fragment as lifecycle owner, so it only receives back presses
            // while the fragment is at least started.
            OnBackPressedCallback callback = new MyOnBackPressedCallback(BackPressCondition, ViewModel, BackPressAction, Back);
            BaseActivity.OnBackPressedDispatcher.AddCallback(this, callback);

            // These subscriptions and the mediator registration are added on each view creation;
            // OnDestroyView removes them again.
            ConnectionObject.Instance.OnConnected += OnConnectionChanged;
            ConnectionObject.Instance.OnDisconnected += OnConnectionChanged;
            Mediator.Register(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, UpdateFragment);
            return view;
        }

        /// <summary>
        /// Default true enables the callback and sends back presses to BackPressAction; returning
        /// false at creation disables it so the dispatcher falls through to other handlers.
        /// </summary>
        public virtual bool BackPressCondition()
        {
            return true;
        }

        /// <summary>
        /// Requires the view model to derive from ViewModelBase; otherwise the null-forgiving cast
        /// leads to a NullReferenceException.
        /// </summary>
        public virtual void BackPressAction(TViewModel viewModel)
        {
            ((viewModel as ViewModelBase)!).NavigationService.Navigate<HomeViewModel>();
        }

        /// <summary>
        /// Empty hook run through BackCommand, with a null argument, when the condition is false at
        /// the moment back is pressed.
        /// </summary>
        public virtual void Back(object args)
        {

        }

        /// <summary>
        /// Mirrors the registrations made in OnCreateView so a recreated view does not add a second
        /// set of handlers.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();

            if (_drawertoggle != null)
            {
                BaseActivity.DrawerLayout.RemoveDrawerListener(_drawertoggle);
                _drawertoggle.Dispose();
                _drawertoggle = null;
            }

            ConnectionObject.Instance.OnConnected -= OnConnectionChanged;
            ConnectionObject.Instance.OnDisconnected -= OnConnectionChanged;
            Mediator.Unregister(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, UpdateFragment);
        }

        /// <summary>
        /// Runs on each return to the fragment, so title, menu icons and bottom-navigation labels
        /// pick up language or state changes made elsewhere.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            BaseActivity.SelectNavigationItem(FragmentId);

            if (_basetoolbar != null)
            {
                UpdateToolbarTitle();
                UpdateToolbarMenu(_basetoolbar.Menu);
            }
            if (_basebottomnavigation != null)
            {
                UpdateNavigationBottom();
            }
        }

        /// <summary>
        /// SyncState aligns the drawer indicator with whether the drawer is currently open, which
        /// needs the view to exist.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            if (_basetoolbar != null && _drawertoggle != null)
            {
                _drawertoggle.SyncState();
            }
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            if (_basetoolbar != null && _drawertoggle != null)
            {
                // Forwarded so the toggle can refresh its indicator after rotation or other
                // configuration changes.
                _drawertoggle.OnConfigurationChanged(newConfig);
            }
        }

        /// <summary>
        /// The default ignores the menu argument and recolours the toolbar's own menu through
        /// UpdateFragment.
        /// </summary>
        public virtual void UpdateToolbarMenu(IMenu menu)
        {
            UpdateFragment(null);
        }

        /// <summary>
        /// Each icon is mutated and tinted with the enabled or disabled menu colour according to
        /// its item's state; any exception is swallowed so colouring cannot break a fragment
        /// update.
        /// </summary>
        private void UpdateToolbarIcons(IMenu menu)
        {
            try
            {
                if (menu.Size() > 0)
                {
                    for (int u = 0; u < menu.Size(); u++)
                    {
                        Drawable drawable = menu.GetItem(u).Icon;
                        if (drawable != null)
                        {
                            drawable.Mutate();
                            if (menu.GetItem(u).IsEnabled)
                            {
                                DrawableWorkaround.SetColorFilter(drawable, ColorsObject.Instance.Color_MenuIcon);
                            }
                            else
                            {
                                DrawableWorkaround.SetColorFilter(drawable, ColorsObject.Instance.Color_MenuIcon_Disabled);
                            }
                        }
                    }
                }
            }
            catch
            {
                // do nothing
            }
        }

        /// <summary>
        /// Dereferences _basetoolbar without a check; OnResume only calls it when a toolbar was
        /// found.
        /// </summary>
        public virtual void UpdateToolbarTitle()
        {
            if (!string.IsNullOrEmpty(TitleId))
            {
                _basetoolbar.Title = LngMng.GetString(TitleId)!;
            }
        }

        public virtual void OnClick(View v)
        {
        }

        public virtual bool OnLongClick(View view)
        {
            return false;
        }

        /// <summary>
        /// Relabels the three known navigation entries in the current language, skipping any
        /// missing from this layout, then checks the entry for this fragment; assumes a bottom
        /// navigation view exists.
        /// </summary>
        public virtual void UpdateNavigationBottom()
        {
            IMenuItem item = _basebottomnavigation!.Menu!.FindItem(Resource.Id.navigation_communication);
            if (item != null)
            {
                item.SetTitle(LngMng.GetString(nameof(LngData.ButtonCommunication))!);
            }
            item = _basebottomnavigation!.Menu!.FindItem(Resource.Id.navigation_modemeasurement);
            if (item != null)
            {
                item.SetTitle(LngMng.GetString(nameof(LngData.ButtonModeMeasurement))!);
            }
            item = _basebottomnavigation!.Menu!.FindItem(Resource.Id.navigation_modeschema);
            if (item != null)
            {
                item.SetTitle(LngMng.GetString(nameof(LngData.ButtonModeSchema))!);
            }
            item = _basebottomnavigation!.Menu!.FindItem(BottomNavigationItemId);
            if (item != null)
            {
                item.SetChecked(true);
            }
        }

        /// <summary>
        /// Returning true for the three known items lets the view show the selection; false for
        /// anything else leaves the checked item unchanged.
        /// </summary>
        public bool OnNavigationItemSelected(IMenuItem item)
        {
            int itemid = item.ItemId;
            if (itemid == Resource.Id.navigation_communication)
            {
                (ViewModel as ViewModelBase)!.NavigationService.Navigate<CommunicationViewModel>();
                return true;
            }
            else if (itemid == Resource.Id.navigation_modemeasurement)
            {
                (ViewModel as ViewModelBase)!.NavigationService.Navigate<MeasurementViewModel>();
                return true;
            }
            else if (itemid == Resource.Id.navigation_modeschema)
            {
                (ViewModel as ViewModelBase)!.NavigationService.Navigate<SchemaViewModel>();
                return true;
            }
            return false;
        }

        /// <summary>
        /// A toast last positioned at the end edge by the button overload is cancelled and
        /// recreated, so this call shows at the default position again.
        /// </summary>
        public void ShowToast(string text, ToastLength duration)
        {
            if (_toast == null)
            {
                _toast = Toast.MakeText(Activity, text, duration);
            }
            else if (_toast.Gravity.HasFlag(GravityFlags.End))
            {
                _toast.Cancel();
                _toast = Toast.MakeText(Activity, text, duration);
            }
            _toast.SetText(text);
            _toast.Duration = duration;
            _toast.Show();
        }

        /// <summary>
        /// The vertical offset lifts the toast above the button: with a bigmargin of 32 px and a
        /// button 56 px high it sits 88 px above the bottom edge.
        /// </summary>
        public void ShowToast(string text, ToastLength duration, FloatingActionButton button)
        {
            if (_toast == null)
            {
                _toast = Toast.MakeText(Activity, text, duration);
            }
            _toast.SetText(text);
            _toast.Duration = duration;
            _toast.SetGravity(GravityFlags.End | GravityFlags.Bottom, 0, Resources.GetDimensionPixelSize(Resource.Dimension.bigmargin) + button.Height);
            _toast.Show();
        }

        /// <summary>
        /// Empty hook shared by the connected and disconnected events.
        /// </summary>
        public virtual void OnConnectionChanged(object o, DataEventArgs a)
        {

        }

        /// <summary>
        /// Called from the mediator and from UpdateToolbarMenu; each call also makes the floating
        /// action button visible again.
        /// </summary>
        public virtual void UpdateFragment(object args)
        {
            if (_basetoolbar != null)
            {
                UpdateToolbarIcons(_basetoolbar.Menu);
            }
            if (_basefloatingactionbutton != null)
            {
                _basefloatingactionbutton.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// The dialog id is the negated command type, for example 3 becomes -3, and
        /// OnFinishValueDialog negates it back; labels follow ActiveConnections order so the
        /// returned index maps back through ElementAt, and selectedindex stays -1 when the current
        /// connection is not in the list.
        /// </summary>
        private void ComboDialog(CommandTypes commandtype)
        {
            List<string> items = new();
            string title = LngMng.GetString("MsgConnectionSelect")!;
            int selectedindex = -1;
            int u = 0;
            int id = -(int)commandtype;
            if (StationsListObject.Instance.SelectedStation != null)
            {
                foreach (StationConnection connection in StationsListObject.Instance.SelectedStation.ConnectionList.ActiveConnections)
                {
                    items.Add(connection.Label);
                    if (connection == StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnection)
                    {
                        selectedindex = u;
                    }
                    u += 1;
                }
            }
            _dialog = new ComboValueDialogFragment(this, id, title, items, selectedindex);
            _dialog.Show(Activity.SupportFragmentManager, Resources.GetString(Resource.String.Tag_SelectConnectionDialog));
        }

        /// <summary>
        /// Only combo results for the Connect command act; Convert.ToInt32 yields 0 for a null
        /// value, and an index is applied only if it is below the active connection count.
        /// </summary>
        public virtual void OnFinishValueDialog(DialogTypes dialogtype, int id, string? value)
        {
            if (dialogtype == DialogTypes.Combo)
            {
                id = -id;
                CommandTypes commandtype = (CommandTypes)id;
                if (commandtype == CommandTypes.Connect)
                {
                    int selectedindex = Convert.ToInt32(value);
                    if (selectedindex < StationsListObject.Instance.SelectedStation.ConnectionList.ActiveConnections.Count)
                    {
                        StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnection = StationsListObject.Instance.SelectedStation.ConnectionList.ActiveConnections.ElementAt(selectedindex);
                        OnConnectionSelected((CommandTypes)id);
                    }
                }
            }
        }

        /// <summary>
        /// For example, a station with two active connections and no earlier choice gets the
        /// dialog, while one connection, another mode or an earlier choice goes straight to
        /// OnConnectionSelected.
        /// </summary>
        public virtual void OnConnectionSelect(CommandTypes commandtype)
        {
            ConnectionMode connectionmode = ConnectionObject.Instance.ConnectionMode;
            if (connectionmode == ConnectionMode.Station && StationsListObject.Instance.SelectedStation != null && StationsListObject.Instance.SelectedStation.ConnectionList.ActiveConnections.Count > 1 && !StationsListObject.Instance.SelectedStation.ConnectionSelected)
            {
                ComboDialog(commandtype);
            }
            else
            {
                OnConnectionSelected(commandtype);
            }
        }

        /// <summary>
        /// Marking ConnectionSelected makes later OnConnectionSelect calls on the same station skip
        /// the dialog.
        /// </summary>
        public virtual void OnConnectionSelected(CommandTypes commandtype)
        {
            ConnectionMode connectionmode = ConnectionObject.Instance.ConnectionMode;
            if (connectionmode == ConnectionMode.Station && StationsListObject.Instance.SelectedStation != null)
            {
                StationsListObject.Instance.SelectedStation.ConnectionSelected = true;
            }
        }

        /// <summary>
        /// Bridges the AndroidX back dispatcher to the fragment's condition, action and back
        /// delegates, captured when the view is created.
        /// </summary>
        public class MyOnBackPressedCallback : OnBackPressedCallback
        {
            private TViewModel _viewModel;
            private Action<TViewModel> _action;
            private Func<bool> _condition;
            private Action<object> _back;

            public MyOnBackPressedCallback(Func<bool> condition, TViewModel viewModel, Action<TViewModel> action, Action<object> back) : base(condition.Invoke())
            {
                _viewModel = viewModel;
                _action = action;
                _condition = condition;
                _back = back;
            }

            /// <summary>
            /// A new command is built on each access; executing it calls the back delegate with
            /// null.
            /// </summary>
            public IMvxCommand BackCommand => new MvxCommand(() => { _back.Invoke(null); });

            /// <summary>
            /// The condition is evaluated again on every press, so a callback enabled at creation
            /// still routes to Back when the condition has since become false.
            /// </summary>
            public override void HandleOnBackPressed()
            {
                if (_condition.Invoke())
                {
                    _action.Invoke(_viewModel);
                }
                else
                {
                    BackCommand.Execute();
                }
            }
        }
    }
}

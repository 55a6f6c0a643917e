/*
 * Base activity for toolbar screens. Once the view model is set, it inflates the layout, installs
 * the toolbar as action bar with an up button, and subscribes to connection events and the
 * fragment-update mediator message, all of which OnDestroy undoes. OnResume and
 * OnCreateOptionsMenu refresh the title and menu, and UpdateToolbarMenu funnels into UpdateView,
 * which tints the menu icons by enabled state. Subclasses supply the layout, menu and title key
 * and may override the connection, menu and permission hooks. Permission results for request codes
 * 1 to 6 reach ConfirmPermission with only the first grant result; other codes go to the base
 * class.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.AppCompat.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.Core.App;
using AndroidX.Fragment.App;

using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using MvvmCross.Views;

using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Permission;
using Melvato.Platform.Droid.Common.Helpers.Workarounds;

using Commander.Core.Base.Model.Config;

using TELMELIN.UI.Droid.Helpers.Colors;

namespace TELMELIN.UI.Droid.Views
{
    /// <summary>
    /// Base for toolbar screens. It sets up the toolbar, the localized title, icon tinting and
    /// permission result routing.
    /// </summary>
    public abstract class BaseView<TViewModel> : MvxActivity<TViewModel>, ActivityCompat.IOnRequestPermissionsResultCallback
            where TViewModel : class, IMvxViewModel
    {
        #region Ressource
        /// <summary>
        /// Layout resource inflated in OnViewModelSet; it is expected to contain
        /// Resource.Id.toolbar.
        /// </summary>
        protected abstract int FragmentId { get; }
        protected abstract int ToolbarMenuId { get; }
        /// <summary>
        /// A language key passed to LngMng, not an Android resource id.
        /// </summary>
        protected abstract string TitleId { get; }
        #endregion Ressource

        #region Controls
        private AndroidX.AppCompat.Widget.Toolbar _toolbar = null;
        private Toast _toast;

        public AndroidX.AppCompat.Widget.Toolbar ToolBar
        {
            get
            {
                return this._toolbar;
            }
        }
        #endregion Controls

        #region Variables
        /// <summary>
        /// Shared language singleton, captured once per activity.
        /// </summary>
        internal readonly Commander.Core.Lng.LanguageMng LngMng = Commander.Core.Lng.LanguageMng.Instance;
        #endregion Variables

        #region MvxActivity
        protected override void OnViewModelSet()
        {
            // This runs in OnViewModelSet rather than OnCreate, so the layout is inflated only
            // once the view model exists.
            this.SetContentView(this.FragmentId);

            this._toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            // SupportActionBar is available only after this call, so the two lines below must
            // follow it.
            this.SetSupportActionBar(this._toolbar);
            this.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            this.SupportActionBar.SetHomeButtonEnabled(true);

            // Connection
            Commander.Core.Connection.ConnectionObject.Instance.OnConnected += OnConnectionChanged;
            // OnDestroy unsubscribes and unregisters again.
            Commander.Core.Connection.ConnectionObject.Instance.OnDisconnected += OnConnectionChanged;

            // Toolbar
            Melvato.Core.Common.Helpers.Mediators.Mediator.Register(Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, this.UpdateView);
        }

        protected override void OnDestroy()
        {
            #region Base :: OnDestroy()
            base.OnDestroy();
            #endregion Base :: OnDestroy()

            // Connection
            Commander.Core.Connection.ConnectionObject.Instance.OnConnected -= OnConnectionChanged;
            // Both removals must match the two additions in OnViewModelSet; a handler left on the
            // connection singleton would keep this destroyed activity reachable and still be
            // invoked.
            Commander.Core.Connection.ConnectionObject.Instance.OnDisconnected -= OnConnectionChanged;

            // Toolbar
            Melvato.Core.Common.Helpers.Mediators.Mediator.Unregister(Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, this.UpdateView);

            // Controls
            if (this._toolbar != null)
            {
                // Cleared after disposal, so the null checks in OnResume and UpdateView skip the
                // toolbar once the activity is destroyed.
                this._toolbar.Dispose();
                this._toolbar = null;
            }
        }

        protected override void OnResume()
        {
            #region Base :: OnResume()
            base.OnResume();
            #endregion Base :: OnResume()

            // ToolBar
            if (this._toolbar != null)
            {
                // Title and menu are refreshed on each resume, so the title is looked up again in
                // the current language when the user returns.
                this.UpdateToolbarTitle();
                this.UpdateToolbarMenu(this._toolbar.Menu);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The base result is returned even when the menu is replaced below.
            bool result = base.OnCreateOptionsMenu(menu);

            // The empty menu resource means the inflate step is skipped and the base menu is kept.
            if (this.ToolbarMenuId != Resource.Menu.view_toolbar_empty)
            {
                // Cleared first, so repeated calls do not stack duplicate items.
                menu.Clear();
                this.MenuInflater.Inflate(this.ToolbarMenuId, menu);

                this.UpdateToolbarMenu(menu);
            }

            return result;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    // The home (up) button is handled as a back press, with the same API 33 split
                    // used in BaseContentView.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
                    {
                        this.OnBackPressedDispatcher.OnBackPressed();
                    }
                    else
                    {
                        this.OnBackPressed();
                    }
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public virtual void UpdateToolbarMenu(IMenu menu)
        {
            // The menu argument goes unused; UpdateView reads the toolbar's own menu instead.
            this.UpdateView(null);
        }

        public virtual void UpdateToolbarIcons(IMenu menu)
        {
            try
            {
                // Menu icons are recoloured according to each item's enabled state. Any exception
                // is swallowed, so tinting never breaks the screen.
                if (menu.Size() > 0)
                {
                    // Items are addressed by position, and the size is read again on each pass.
                    for (int i = 0; i < menu.Size(); i++)
                    {
                        Android.Graphics.Drawables.Drawable drawable = menu.GetItem(i).Icon;
                        if (drawable != null)
                        {             
                            // If we don't mutate the drawable, then all drawable's with this id will have a color
                            // filter applied to it.            
                            drawable.Mutate();           

                            if (menu.GetItem(i).IsEnabled == true)
                            {
                                // Enabled items get the normal icon colour from the shared colour
                                // object, and disabled items get the dimmed colour.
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
            catch { }
        }

        public virtual void UpdateToolbarTitle()
        {
            // The title is set only when a language key is given; an empty key keeps the current
            // title.
            if (string.IsNullOrEmpty(this.TitleId) == false)
            {
                // Resolved in the current language at each call, so a language switch takes effect
                // on the next resume.
                this._toolbar.Title = this.LngMng.GetString(this.TitleId);
            }
        }

        public void ShowToast(string text, ToastLength duration)
        {
            // One toast is reused, so a new message replaces the visible one instead of queueing
            // behind it.
            if (_toast == null)
            {
                // Created with this activity as context on the first call only; later calls change
                // only its text and duration.
                _toast = Toast.MakeText(this, text, duration);
            }

            _toast.SetText(text);
            _toast.Duration = duration;

            _toast.Show();
        }
        #endregion MvxActivity

        #region Events
        /// <summary>
        /// Empty hook called for both connect and disconnect events, each passing its
        /// DataEventArgs.
        /// </summary>
        public virtual void OnConnectionChanged(object o, Melvato.Core.Connection.DataEventArgs a)
        {
        }

        public virtual void UpdateView(object args)
        {
            // The size check avoids tinting before any menu has been inflated.
            if ((this._toolbar != null) && (this._toolbar.Menu.Size() > 0))
            {
                this.UpdateToolbarIcons(this._toolbar.Menu);
            }
        }
        #endregion Events

        #region Activity Permission
        private const int FirstPermissionRequestCode = 1;
        /// <summary>
        /// Codes 1 to 6 are handled here, while BaseContentView handles up to 7.
        /// </summary>
        private const int LastPermissionRequestCode = 6;

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            if ((requestCode >= FirstPermissionRequestCode) && (requestCode <= LastPermissionRequestCode))
            {
                // An empty result array, which Android gives when the request is interrupted,
                // counts as denied. With [Granted, Denied] for code 3, the result is
                // ConfirmPermission(true).
                if ((grantResults.Length > 0) && (grantResults[0] == Permission.Granted))
                {
                    this.ConfirmPermission(true);

                }
                else
                {
                    this.ConfirmPermission(false);
                }
            }
            else
            {
                // Zero, negative codes and codes 7 and above fall through to the base
                // implementation.
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }

        /// <summary>
        /// Receives no request code, so an override cannot tell which of codes 1 to 6 answered.
        /// </summary>
        public virtual void ConfirmPermission(bool result)
        {
        }
        #endregion Activity Permission
    }
}

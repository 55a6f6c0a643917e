// Stand-in for AndroidX.AppCompat.App (Xamarin.AndroidX.AppCompat, not served here): the activity
// whose action bar is a toolbar of its layout. The toolbar's menu is the activity's options menu:
// it is built by OnCreateOptionsMenu, and the choice of one of its items goes to the activity's
// OnMenuItemSelected (OnOptionsItemSelected, then the fragments').
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : FragmentActivity
    {
        private Toolbar _toolbar;

        public ActionBar SupportActionBar { get; private set; }

        /// <summary>Makes the toolbar the action bar and builds the options menu in it.</summary>
        public void SetSupportActionBar(Toolbar toolbar)
        {
            if (_toolbar != null)
            {
                _toolbar.MenuItemSelected = null;
            }
            _toolbar = toolbar;
            SupportActionBar = toolbar != null ? new ActionBar(toolbar) : null;
            if (toolbar != null)
            {
                toolbar.MenuItemSelected = item => OnMenuItemSelected(0, item);
                InvalidateOptionsMenu();
            }
        }

        /// <summary>Builds the options menu again: cleared, then OnCreateOptionsMenu.</summary>
        public void InvalidateOptionsMenu()
        {
            if (_toolbar != null)
            {
                _toolbar.Menu.Clear();
                OnCreateOptionsMenu(_toolbar.Menu);
            }
        }
    }

    /// <summary>The action bar over a toolbar; it keeps how the toolbar's home (up) button shows.</summary>
    public class ActionBar : Java.Lang.Object
    {
        internal ActionBar(Toolbar toolbar)
        {
            Toolbar = toolbar;
        }

        internal Toolbar Toolbar { get; }

        public bool DisplayHomeAsUpEnabled { get; private set; }

        public bool HomeButtonEnabled { get; private set; }

        public Drawable HomeAsUpIndicator { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
            DisplayHomeAsUpEnabled = showHomeAsUp;
        }

        public void SetHomeButtonEnabled(bool enabled)
        {
            HomeButtonEnabled = enabled;
        }

        public void SetHomeAsUpIndicator(Drawable indicator)
        {
            HomeAsUpIndicator = indicator;
        }
    }
}

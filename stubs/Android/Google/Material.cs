// Stand-in for Google.Android.Material (Xamarin.Google.Android.Material, not served here): the
// navigation views, the floating action button, the app bar and the snackbar. The host draws
// none: a navigation view keeps its menu (app:menu of its layout element fills it) and the choice
// of one of its items goes to its item-selected listener.
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.Navigation
{
    public class NavigationView : FrameLayout
    {
        private readonly HostMenu _menu = new HostMenu(null);
        private IOnNavigationItemSelectedListener _listener;

        public NavigationView(Context context) : base(context)
        {
            _menu.OnItemSelected = item => _listener != null && _listener.OnNavigationItemSelected(item);
        }

        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _menu.OnItemSelected = item => _listener != null && _listener.OnNavigationItemSelected(item);
        }

        public interface IOnNavigationItemSelectedListener
        {
            bool OnNavigationItemSelected(IMenuItem menuItem);
        }

        internal override void ReadAttributes(IAttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            ReadMenu(attrs, Menu);
        }

        public IMenu Menu => _menu;

        public void SetNavigationItemSelectedListener(IOnNavigationItemSelectedListener listener)
        {
            _listener = listener;
        }
    }

    /// <summary>A bar of navigation items; an item the listener takes becomes the checked one.</summary>
    public abstract class NavigationBarView : FrameLayout
    {
        private readonly HostMenu _menu = new HostMenu(null);
        private IOnItemSelectedListener _listener;

        protected NavigationBarView(Context context) : base(context)
        {
            _menu.OnItemSelected = Select;
        }

        protected NavigationBarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _menu.OnItemSelected = Select;
        }

        public interface IOnItemSelectedListener
        {
            bool OnNavigationItemSelected(IMenuItem item);
        }

        internal override void ReadAttributes(IAttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            ReadMenu(attrs, Menu);
        }

        public IMenu Menu => _menu;

        public void SetOnItemSelectedListener(IOnItemSelectedListener listener)
        {
            _listener = listener;
        }

        private bool Select(IMenuItem item)
        {
            bool selected = _listener == null || _listener.OnNavigationItemSelected(item);
            if (selected)
            {
                for (int i = 0; i < _menu.Size(); i++)
                {
                    _menu.GetItem(i).SetChecked(_menu.GetItem(i) == item);
                }
            }
            return selected;
        }
    }
}

namespace Google.Android.Material.BottomNavigation
{
    public class BottomNavigationView : Navigation.NavigationBarView
    {
        public BottomNavigationView(Context context) : base(context)
        {
        }

        public BottomNavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

namespace Google.Android.Material.FloatingActionButton
{
    public class FloatingActionButton : ImageView
    {
        public FloatingActionButton(Context context) : base(context)
        {
        }

        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

namespace Google.Android.Material.AppBar
{
    public class AppBarLayout : LinearLayout
    {
        public AppBarLayout(Context context) : base(context)
        {
        }

        public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

namespace Google.Android.Material.Snackbar
{
    /// <summary>A short message at the bottom of the screen.</summary>
    public class Snackbar : Java.Lang.Object
    {
        /// <summary>
        /// No Snackbar can be made with this stub, since it has only this private constructor and
        /// no Make. In the Material library, Snackbar.Make builds one from a view, a text and a
        /// duration.
        /// </summary>
        private Snackbar()
        {
        }
    }
}

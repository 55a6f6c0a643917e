// Stand-in for the widget classes of Mono.Android, AndroidX (AppCompat, DrawerLayout, ViewPager)
// and Google.Android.Material (not served here) that the setup names for layout inflation. The host
// draws no views, so they carry no members of their own.
namespace Android.Views
{
    public class View : Java.Lang.Object
    {
    }

    public class ViewGroup : View
    {
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : Android.Views.ViewGroup
    {
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    public class DrawerLayout : Android.Views.ViewGroup
    {
    }
}

namespace AndroidX.ViewPager.Widget
{
    public class ViewPager : Android.Views.ViewGroup
    {
    }

    public class PagerTitleStrip : Android.Views.ViewGroup
    {
    }

    public class PagerTabStrip : PagerTitleStrip
    {
    }
}

namespace Google.Android.Material.AppBar
{
    public class AppBarLayout : global::Android.Views.ViewGroup
    {
    }
}

namespace Google.Android.Material.BottomNavigation
{
    public class BottomNavigationView : global::Android.Views.ViewGroup
    {
    }
}

namespace Google.Android.Material.FloatingActionButton
{
    public class FloatingActionButton : global::Android.Views.View
    {
    }
}

namespace Google.Android.Material.Navigation
{
    public class NavigationView : global::Android.Views.ViewGroup
    {
    }
}

using Android.Runtime;
using Commander.Core.App.ViewModels;
using Commander.Core.Profile.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace TELMELIN.UI.Droid.Fragments
{
    /// <summary>
    /// Profile list in the footer area, opened by the drawer's profile mode: the shared profile's
    /// title and its items, bound one way by the layout.
    /// </summary>
    [MvxFragmentPresentation(typeof(HomeViewModel), Resource.Id.nav_area_footer_host, AddToBackStack = false)]
    [Register("TELMELIN.UI.droid.fragments.ProfileListFragment")]
    public class ProfileListFragment : BaseFragment<ProfileListViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_profilelist;

        protected override int ToolbarMenuId => Resource.Menu.menu_main;

        protected override int BottomNavigationItemId => -1;    // -1 - No Media !!!

        protected override string TitleId => "ButtonModeProfile";
    }
}

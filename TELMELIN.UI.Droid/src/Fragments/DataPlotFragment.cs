using Android.Runtime;
using Commander.Core.App.ViewModels;
using Commander.Core.Data.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace TELMELIN.UI.Droid.Fragments
{
    /// <summary>
    /// Data screen in the footer area, opened by the drawer's data mode: the shared data file and
    /// plot model as text, bound one way by the layout.
    /// </summary>
    [MvxFragmentPresentation(typeof(HomeViewModel), Resource.Id.nav_area_footer_host, AddToBackStack = false)]
    [Register("TELMELIN.UI.droid.fragments.DataPlotFragment")]
    public class DataPlotFragment : BaseFragment<DataPlotViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_dataplot;

        protected override int ToolbarMenuId => Resource.Menu.menu_main;

        protected override int BottomNavigationItemId => -1;    // -1 - No Media !!!

        protected override string TitleId => "ButtonModeData";
    }
}

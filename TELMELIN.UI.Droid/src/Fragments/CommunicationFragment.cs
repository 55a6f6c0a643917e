using Android.Runtime;
using Commander.Core.App.ViewModels;
using Commander.Core.Communication.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace TELMELIN.UI.Droid.Fragments
{
    /// <summary>
    /// Communication screen in the footer area: the selected connection, whether it is connected,
    /// and the buttons that connect, disconnect, scan for devices and load the device parameters.
    /// The bottom bar switches to the measurement and schema screens.
    /// </summary>
    [MvxFragmentPresentation(typeof(HomeViewModel), Resource.Id.nav_area_footer_host, AddToBackStack = false)]
    [Register("TELMELIN.UI.droid.fragments.CommunicationFragment")]
    public class CommunicationFragment : BaseFragment<CommunicationViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_communication;

        protected override int ToolbarMenuId => Resource.Menu.menu_main;

        protected override int BottomNavigationItemId => Resource.Id.navigation_communication;

        protected override string TitleId => "ButtonCommunication";
    }
}

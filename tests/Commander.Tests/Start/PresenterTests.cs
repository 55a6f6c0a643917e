/*
 * Tests two kinds of view behaviour. The lifecycle tests build a HomeView, fragments and a toolbar
 * activity in this process. They drive creation and destruction, then broadcast an update notice
 * through the Mediator and count each view's handlers on the ConnectionObject singleton. The start
 * tests run the program with input lines and check the printed view tree of each step.
 * ConnectionObject.Instance, the Mediator and PermissionsObject.Instance are shared across the
 * process, so handlers are counted per target object and the storage flag is restored after use.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Commander.Core.App.ViewModels;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.ViewModels;
using Commander.Core.Connection;
using Commander.Tests.AppViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Permission;
using TELMELIN.UI.Droid;
using TELMELIN.UI.Droid.Fragments;
using TELMELIN.UI.Droid.Views;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// The start program in a process of its own, with the user's actions as its input lines: the
    /// view presenter shows the views of the view models that the app navigates to. Home and
    /// external storage lie in a temp folder. The views' lifecycle alone runs in this process.
    /// </summary>
    public class PresenterTests : IDisposable
    {
        /// <summary>
        /// The Guid gives each test its own folder, since xUnit builds a new instance of the class
        /// for every test.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "CommanderTestsPresenter_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The lifecycle tests never hand the folder to the start, so it may not exist.
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        /// <summary>Runs the start with these input lines; gives the screen printed after each step (the start's first).</summary>
        private string[] Run(params string[] input)
        {
            // Each step's output follows a "\n> " prompt, so element 0 is the start's own screen.
            // For example, Run("tap a", "back") yields three screens: start, after the tap, after
            // back.
            return StartProgram.Run(_folder, input).Split("\n> ");
        }

        /// <summary>A screen's fragment that counts the update notices reaching it.</summary>
        private class CountingFragment : BaseFragment<ViewModelBase>
        {
            /// <summary>
            /// Raised by one on every UpdateFragment call, so the test can see whether a notice
            /// reached this fragment.
            /// </summary>
            public int Updates;
            protected override int FragmentId => Resource.Layout.fragment_radargun_startup;
            protected override int ToolbarMenuId => Resource.Menu.menu_main;
            protected override int BottomNavigationItemId => 0;
            protected override string TitleId => "";

            public CountingFragment()
            {
                ViewModel = new ViewModelBase(new RecordingNavigation());
            }

            public override void UpdateFragment(object args)
            {
                Updates++;
            }
        }

        /// <summary>A toolbar screen's activity that counts the update notices reaching it.</summary>
        private class CountingView : BaseView<ViewModelBase>
        {
            public int Updates;
            protected override int FragmentId => Resource.Layout.optionsview;
            protected override int ToolbarMenuId => Resource.Menu.view_toolbar_empty;
            protected override string TitleId => "";

            public CountingView()
            {
                ViewModel = new ViewModelBase(new RecordingNavigation());
            }

            public override void UpdateView(object args)
            {
                Updates++;
            }
        }

        /// <summary>The handlers of this target on the connection's connected event.</summary>
        private static int ConnectedHandlers(object target)
        {
            // Reads the private field behind the OnConnected event on the singleton. The field is
            // null when nothing is subscribed. Only delegates whose Target is this object count,
            // so two subscriptions by one view count as 2, and other views' handlers are ignored.
            Delegate handlers = (Delegate)typeof(ConnectionObject).GetField("OnConnected", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ConnectionObject.Instance);
            return handlers == null ? 0 : handlers.GetInvocationList().Count(d => d.Target == target);
        }

        private static void AssertShows(string screen, string container, string fragment)
        {
            // The container line must be followed directly by the fragment line, so the fragment
            // is the one hosted there. The trailing space keeps a longer fragment name from
            // matching.
            Assert.Matches(new Regex("\\n +" + container + " FrameLayout\\n +fragment " + fragment + " "), screen);
        }

        [Fact]
        public void FragmentBackFromTheBackStackHearsTheConnectionOnceAndItsSuccessorNoMore()
        {
            // The flag is saved and forced on for the HomeView's creation. It is put back before
            // the asserts, so a failing assert still leaves it restored.
            bool storage = PermissionsObject.Instance.ExternalStorage;
            PermissionsObject.Instance.ExternalStorage = true;
            HomeView home = new HomeView { ViewModel = new HomeViewModel(new RecordingNavigation()) };
            home.PerformCreate(null);
            CountingFragment first = new CountingFragment();
            CountingFragment second = new CountingFragment();

            // The first Replace is not on the back stack. The second goes on it, so the pop
            // removes the second fragment and shows the first again, creating the first one's view
            // a second time.
            home.SupportFragmentManager.BeginTransaction().Replace(Resource.Id.nav_area_footer_host, first, null).Commit();
            home.SupportFragmentManager.BeginTransaction().Replace(Resource.Id.nav_area_footer_host, second, null).AddToBackStack(null).Commit();
            home.SupportFragmentManager.PopBackStack();
            // Snapshot taken before the notice, so any change in the count comes only from the
            // notice sent next.
            int updates = second.Updates;
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT);
            // Counted while home is still alive. After PerformDestroy the first fragment must hold
            // no handler at all.
            int handlers = ConnectedHandlers(first) + ConnectedHandlers(second);
            home.PerformDestroy();
            PermissionsObject.Instance.ExternalStorage = storage;

            // the first's view was made twice, the second's is gone
            Assert.Equal(1, handlers);
            Assert.Equal(updates, second.Updates);
            Assert.Equal(0, ConnectedHandlers(first));
        }

        [Fact]
        public void DestroyedToolbarScreenHearsTheConnectionAndUpdatesNoMore()
        {
            CountingView view = new CountingView();
            // Destroying straight after creating checks that teardown drops both the mediator
            // update and the connection handler.
            view.PerformCreate(null);
            view.PerformDestroy();
            int updates = view.Updates;

            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT);

            Assert.Equal(updates, view.Updates);
            Assert.Equal(0, ConnectedHandlers(view));
        }

        [Fact]
        public void StartShowsHomeWithTheDrawerAndTheRadarGunStartup()
        {
            // With no input lines, only the start's own screen is printed.
            string start = Run()[0];

            Assert.Contains("== HomeView (HomeViewModel)", start);
            AssertShows(start, "nav_area_host", "NavigationFragment");
            AssertShows(start, "nav_area_footer_host", "RadarGunStartupFragment");
            // the startup fragment's views come from its layout, fragment_radargun_startup
            Assert.Contains("getparameters_button_getparameters Button", start);
        }

        [Fact]
        public void BackFromTheRadarGunStartupGoesToTheOverview()
        {
            // Three steps give screens 1 to 3, after the start's screen 0.
            string[] screens = Run("tap navigation_overview", "tap station_button_gotoradargun", "back");

            AssertShows(screens[1], "nav_area_footer_host", "StationOverviewFragment");
            AssertShows(screens[2], "nav_area_footer_host", "RadarGunStartupFragment");
            AssertShows(screens[3], "nav_area_footer_host", "StationOverviewFragment");
        }

        [Fact]
        public void InfoActivityGoesOnTopAndBackReturnsHome()
        {
            string[] screens = Run("tap navigation_help_info", "back");

            Assert.Contains("== InfoView (InfoViewModel)", screens[1]);
            Assert.Contains("== HomeView (HomeViewModel)", screens[2]);
            AssertShows(screens[2], "nav_area_footer_host", "RadarGunStartupFragment");
        }

        [Fact]
        public void ScanWithoutAConnectionShowsTheErrorDialogOverTheScreen()
        {
            // no connection is selected on a first start: the scan ends in the code's error
            string[] screens = Run("tap navigation_communication", "tap communication_button_scandevices", "wait 3", "tap buttonok");

            // Screen 3 follows "wait 3", when the dialog is open over the Communication fragment.
            // Screen 4, after tapping OK, must have no dialog.
            Assert.Contains("== dialog DialogErrorDialogFragment (DialogErrorViewModel)\n  error_text_header TextView \"MsgTitleError\"\n  error_text_messages TextView \"MsgCommunicationErrorUnknow\"", screens[3]);
            AssertShows(screens[3], "nav_area_footer_host", "CommunicationFragment");
            Assert.DoesNotContain("== dialog", screens[4]);
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// The start program in a process of its own, with the user's actions as its input lines: the
    /// view presenter shows the views of the view models that the app navigates to. Home and
    /// external storage lie in a temp folder.
    /// </summary>
    public class PresenterTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "CommanderTestsPresenter_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        /// <summary>Runs the start with these input lines; gives the screen printed after each step (the start's first).</summary>
        private string[] Run(params string[] input)
        {
            return StartProgram.Run(_folder, input).Split("\n> ");
        }

        private static void AssertShows(string screen, string container, string fragment)
        {
            Assert.Matches(new Regex("\\n +" + container + " FrameLayout\\n +fragment " + fragment + " "), screen);
        }

        [Fact]
        public void StartShowsHomeWithTheDrawerAndTheRadarGunStartup()
        {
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

            Assert.Contains("== dialog DialogErrorDialogFragment (DialogErrorViewModel)\n  error_text_header TextView \"MsgTitleError\"\n  error_text_messages TextView \"MsgCommunicationErrorUnknow\"", screens[3]);
            AssertShows(screens[3], "nav_area_footer_host", "CommunicationFragment");
            Assert.DoesNotContain("== dialog", screens[4]);
        }
    }
}

/*
 * Runs the start program as a separate process through StartProgram.Run, feeding it the user's
 * actions as input lines (taps, list choices, back, dialog buttons, waits), and checks the screens
 * it prints after each one. Each test gets a fresh temp folder as home and external storage, which
 * Dispose deletes. Run splits the output on the input prompt, so index 0 is the start's first
 * screen and index n is the screen after the n-th input line. The tests check which fragment fills
 * the footer host, toasts, dialogs, the run's log file, and a setting saved in one run and read by
 * the next.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Commander.Device;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// Each screen's own jobs, through the start in a process of its own with the user's actions
    /// as its input lines (the presenter, the views, their view models). Home and external storage
    /// lie in a temp folder that a second run of the start finds again.
    /// </summary>
    public class ScreenJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the GUID in "N" format (32 hex digits, no
        /// dashes) gives every test its own folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "CommanderTestsScreenJobs_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The documents folder the tests expect the start to use under the external storage folder
        /// (folder/storage). The tests read the Log folder here, and one test writes the settings
        /// file here before any run.
        /// </summary>
        private string Documents => Path.Combine(_folder, "storage", "Android", "data", "commander.start", "files", "Documents");

        /// <summary>
        /// Runs after each test. The recursive delete removes logs and settings with the folder.
        /// The Exists check covers a test that fails before anything was written.
        /// </summary>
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
            // With four input lines the split gives five screens: [0] the start, and [1] to [4]
            // one for each line.
            return StartProgram.Run(_folder, input).Split("\n> ");
        }

        private static void AssertFooter(string screen, string fragment)
        {
            // The footer host line must be followed directly by the fragment line, and the
            // fragment name must end with a space, so a longer name that starts with the same text
            // does not match.
            Assert.Matches(new Regex("\\n +nav_area_footer_host FrameLayout\\n +fragment " + fragment + " "), screen);
        }

        [Fact]
        public void DrawerItemsOpenTheirScreens()
        {
            string[] screens = Run("tap navigation_overview", "tap navigation_radargun", "tap navigation_schema", "tap navigation_options");

            AssertFooter(screens[1], "StationOverviewFragment");
            AssertFooter(screens[2], "RadarGunStartupFragment");
            AssertFooter(screens[3], "SchemaFragment");
            // The options item opens a view of its own, not a footer fragment, so its view header
            // is checked instead.
            Assert.Contains("== OptionsView (OptionsViewModel)", screens[4]);
        }

        [Fact]
        public void BackOnTheStationOverviewShowsItsToastAndStays()
        {
            string[] screens = Run("tap navigation_overview", "back");

            // screens[2] is the screen after "back": the toast appears and the footer still holds
            // the overview.
            Assert.Contains("[Toast] MsgCommunicationBackTrackRoot", screens[2]);
            AssertFooter(screens[2], "StationOverviewFragment");
        }

        [Fact]
        public void InfoShowsTheLogFolderAndTheLogFileOfThisRun()
        {
            // Steps: open info (screens[1] shows the log folder), open the file list (screens[2]),
            // choose its first entry, confirm with OK (screens[4] shows the file's content).
            string[] screens = Run("tap navigation_help_info", "tap action_file", "choose listItems 0", "tap buttonOk");

            Assert.Contains("info_text_logdirectory TextView \"" + Path.Combine(Documents, "Log") + "\"", screens[1]);
            // Single fails on zero or several matches. The folder is fresh, so only this run's
            // error log is expected.
            string log = Directory.GetFiles(Path.Combine(Documents, "Log"), "error-*.txt").Single();
            Assert.Contains("[0] " + Path.GetFileName(log), screens[2]);
            Assert.Contains(File.ReadLines(log).First(), screens[4]);
        }

        [Fact]
        public void OptionsSavesTheLanguageOnBackAndTheNextStartReadsIt()
        {
            // screens[2] is the language list after "tap language"; item 1 is chosen and "back"
            // saves it.
            string[] screens = Run("tap navigation_options", "tap language", "choose grpItems 1", "back");

            Assert.Contains("[Toast] *MsgBaseSaved*", screens[4]);
            Assert.Contains("== HomeView (HomeViewModel)", screens[4]);
            // Reads the label of list item 1 from the printed list, so the test does not depend on
            // how that language is spelled.
            string german = Regex.Match(screens[2], "\\[1\\] ([^\\n]*)\\n").Groups[1].Value;
            // A second run in the same folder must find the saved choice: item 1 is marked checked
            // in its list.
            Assert.Matches("\\[1\\] " + Regex.Escape(german) + " checked", Run("tap navigation_options", "tap language")[2]);
        }

        [Fact]
        public void LeavingAConnectionForTheOverviewWaitsForTheUsersAnswer()
        {
            // the radar gun start screen connects to port 8899 at the settings' address: a loopback address of this test
            string address = "127.0." + Random.Shared.Next(1, 255) + "." + Random.Shared.Next(1, 255);
            // No earlier run has made the documents folder. The settings file must exist before
            // the start runs so that it reads this address.
            Directory.CreateDirectory(Documents);
            File.WriteAllText(Path.Combine(Documents, "TELMELIN.UI.xml"), "<Commander><Connection><RadarGunAddress>" + address + "</RadarGunAddress></Connection></Commander>");
            using RadarSensor sensor = new RadarSensor(address, RadarSensor.DefaultPort, TextWriter.Null);

            // screens[3] is the confirm dialog. "button negative" keeps the radar gun screen
            // (screens[4]). The second overview tap opens the dialog again, and "button positive"
            // leaves for the overview with the connect dialog (screens[6]).
            string[] screens = Run("tap getparameters_button_getparameters", "wait 8", "tap navigation_overview", "button negative", "tap navigation_overview", "button positive");

            Assert.Contains("\"MsgCommunicationConfirmCloseConnection\"", screens[3]);
            AssertFooter(screens[4], "RadarGunStartupFragment");
            AssertFooter(screens[6], "StationOverviewFragment");
            Assert.Contains("== dialog CommunicationConnectDialogFragment", screens[6]);
        }
    }
}

using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// The drawer's Profile and Data items through the start (in a process of its own, its storage
    /// in a temp folder): each opens its screen in the footer area with what its model holds. The
    /// app loads no profile and no data file at start, so the shared profile is empty (no title, no
    /// items) and so are the data file and the plot (no file, channels, lines or series).
    /// </summary>
    public class ProfileDataScreenTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "CommanderTestsProfileData_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        [Fact]
        public void ProfileAndDataOpenWithWhatTheirModelsHold()
        {
            string[] screens = StartProgram.Run(_folder, "tap navigation_profile", "tap navigation_data").Split("\n> ");

            Assert.DoesNotContain("No view on this platform", screens[1] + screens[2]);
            Assert.Contains("toolbar Toolbar \"ButtonModeProfile\"", screens[1]);
            // the title, then the list with no rows
            Assert.Matches(new Regex("\\n +fragment ProfileListFragment \\(ProfileListViewModel\\)\\n +profilelist_text_title TextView \"\"\\n +profilelist_list_items MvxListView\\n +nav_area_host "), screens[1]);
            Assert.Contains("toolbar Toolbar \"ButtonModeData\"", screens[2]);
            Assert.Matches(new Regex("\\n +fragment DataPlotFragment \\(DataPlotViewModel\\)\\n +dataplot_text_filename TextView \"\"\\n +dataplot_text_channelscount TextView \"0\"\\n +dataplot_text_linescount TextView \"0\"\\n +dataplot_text_seriescount TextView \"0\"\\n"), screens[2]);
        }
    }
}

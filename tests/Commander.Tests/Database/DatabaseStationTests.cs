/*
 * Checks station handling through the shared DatabaseListModel.Instance.StationsList. Saved
 * stations must be found again after the list is cleared and reloaded from the files in the
 * configuration's stations folder. Stations whose IDs differ only after a dot must each keep their
 * own file. The combined filter must search the columns shown in the TQ session, and a station
 * without a location must be refused. The list is a process-wide singleton, so each test uses a
 * fresh ID, and the filter test removes its stations and restores its settings in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using Commander.Tests.Stations;
using Melvato.Core.Common.Helpers.Program;
using Xunit;

namespace Commander.Tests.Database
{
    public class DatabaseStationTests
    {
        [Fact]
        public async Task SavedStation_IsListedAgainFromItsFile()
        {
            var config = StationsTestEnvironment.Config;
            var list = DatabaseListModel.Instance.StationsList;
            // a new ID and folder each run: the configuration's folders may outlive the run
            string id = "P007" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var station = new DatabaseStationObject { StationID = id, Location = "Weir below the mill", Folder = id };

            // Save is the async path that writes the station's file; 0 means it was stored.
            int result = await list.Save(station);

            Assert.Equal(0, result);
            // Clearing first means the station can only come back from its file, not from memory.
            list.Clear();
            list.LoadStations(Directory.GetFiles(config.MelvatoDataStationsDirectory).ToList());
            // Single also fails if the reload lists the station twice.
            var listed = list.Stations.Single(s => s.StationID == id);
            Assert.Equal("Weir below the mill", listed.Location);
            Assert.Equal(id, listed.Folder);
        }

        [Fact]
        public async Task StationsWhoseIDsDifferAfterADot_KeepTheirOwnFiles()
        {
            var config = StationsTestEnvironment.Config;
            var list = DatabaseListModel.Instance.StationsList;
            string id = "P007" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Each station gets its own folder. The reload below checks that both station files
            // survived by reading back both locations.
            var first = new DatabaseStationObject { StationID = id + ".1", Location = "Upper weir", Folder = id + "-1" };
            var second = new DatabaseStationObject { StationID = id + ".2", Location = "Lower weir", Folder = id + "-2" };

            Assert.Equal(0, await list.Save(first));
            Assert.Equal(0, await list.Save(second));

            list.Clear();
            list.LoadStations(Directory.GetFiles(config.MelvatoDataStationsDirectory).ToList());
            Assert.Equal("Upper weir", list.Stations.Single(s => s.StationID == id + ".1").Location);
            Assert.Equal("Lower weir", list.Stations.Single(s => s.StationID == id + ".2").Location);
        }

        [Fact]
        public void CombinedFilter_WithAHiddenColumn_SearchesTheShownColumns()
        {
            var config = StationsTestEnvironment.Config;
            ProgramSession session = config.ProgramSession;
            bool site = config.TQStationColumnSite;
            var list = DatabaseListModel.Instance.StationsList;
            string id = "P007" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var matching = new DatabaseStationObject { StationID = id + ".1", Location = id + " weir" };
            var other = new DatabaseStationObject { StationID = id + ".2", Location = "Lower weir" };
            // The stations are added straight to StationObjects without saving, so no files are
            // made and finally only has to remove the two keys.
            list.StationObjects.Add(matching.StationID, matching);
            list.StationObjects.Add(other.StationID, other);
            try
            {
                // The case under test is the TQ session with the site column hidden. Both settings
                // were saved above and are restored in finally.
                config.ProgramSession = ProgramSession.TQ;
                config.TQStationColumnSite = false;

                // Only the first station's location contains the GUID-based text, so exactly one
                // station may pass the filter.
                list.FilterAll = id + " weir";

                Assert.Same(matching, list.FilteredStations.Single());
            }
            finally
            {
                // The filter is reset and the settings are restored, so later tests see the shared
                // list and configuration as they were.
                list.FilterAll = "";
                config.TQStationColumnSite = site;
                config.ProgramSession = session;
                list.StationObjects.Remove(matching.StationID);
                list.StationObjects.Remove(other.StationID);
            }
        }

        [Fact]
        public async Task StationWithoutLocation_IsNotSaved()
        {
            // Config is read only so that the test configuration is set up; the value is
            // discarded.
            _ = StationsTestEnvironment.Config;
            var station = new DatabaseStationObject { StationID = "P007-ST2", Folder = "P007ST2" };

            int result = await DatabaseListModel.Instance.StationsList.Save(station);

            // Save must return -1060 for the missing location, and the station must not have
            // entered the list.
            Assert.Equal(-1060, result);
            Assert.False(DatabaseListModel.Instance.StationsList.StationObjects.ContainsKey("P007-ST2"));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Synchronize;
using Commander.Core.Database.Helper.Synchronize;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using Commander.Tests.Stations;
using Xunit;

namespace Commander.Tests.Database
{
    public class SynchronizeTests
    {
        [Fact]
        public async Task StationExportedToAFolder_IsCopiedThere()
        {
            _ = StationsTestEnvironment.Config;
            string id = "P007" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var station = new DatabaseStationObject { StationID = id, Location = "Gauge at the ford", Folder = id };
            // The station is saved first so that its FileName exists on disk to be exported.
            Assert.Equal(0, await DatabaseListModel.Instance.StationsList.Save(station));
            // Each run gets a fresh temp folder, and the finally block deletes it even when an
            // assertion fails.
            string target = Path.Combine(Path.GetTempPath(), "Database_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(target);
            try
            {
                var items = SynchronizeHelper.ExportItemsFromItems(new ObservableCollection<DatabaseBaseObject> { station }, DataTypes.Station, SynchronizeTypes.Folder);

                int result = await SynchronizeHelper.ExportObjects(items, new List<string>(), target, DataTypes.Station, SynchronizeTypes.Folder, SynchronizeModes.Export);

                Assert.Equal(0, result);
                // The export keeps the station file's name, and the copy must have the saved
                // file's text.
                string copied = Path.Combine(target, Path.GetFileName(station.FileName));
                Assert.True(File.Exists(copied));
                Assert.Equal(File.ReadAllText(station.FileName), File.ReadAllText(copied));
            }
            finally
            {
                Directory.Delete(target, true);
            }
        }

        [Fact]
        public async Task EmptySelection_ExportsNothing()
        {
            _ = StationsTestEnvironment.Config;

            // With nothing selected, ExportObjects does not report success: it returns -1050.
            int result = await SynchronizeHelper.ExportObjects(new ObservableCollection<SynchronizeItemObject>(), new List<string>(), Path.GetTempPath(), DataTypes.Station, SynchronizeTypes.Folder, SynchronizeModes.Export);

            Assert.Equal(-1050, result);
        }
    }
}

/*
 * Exercises the station list singleton: saving a station through its copied-station workflow,
 * loading it back from the stations folder on Init, deleting it, refusing a duplicate, and
 * importing stations from zip files. A second group drives the back and next commands of a station
 * device list. The tests in this class share the list instance and the test configuration. The
 * collection attribute keeps them in one xUnit collection, so they do not run in parallel with
 * each other. Each test saves stations under its own number and ID pairs, so stations left by
 * other tests in the same list do not collide with them.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Stations.Helper.Constants;
using Commander.Core.Stations.Models;
using Commander.Tests.AppViewModels;
using Commander.Tests.Base;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Services;
using Melvato.Platform.Droid.Common.Services;
using MvvmCross;
using Xunit;

namespace Commander.Tests.Stations
{
    /// <summary>
    /// The station list: stations saved to the stations folder, loaded back on Init, deleted.
    /// </summary>
    [Collection("StationsList")]
    public class StationsListTests
    {
        /// <summary>
        /// Edits go to the list's copied station, not to a listed one. Saving must succeed. The
        /// result is looked up again by number and ID, so it is null if the station was not stored
        /// under that key.
        /// </summary>
        private static StationObject SaveNewStation(StationsListObject list, string number, uint id, string label)
        {
            list.NewStation();
            StationObject station = list.CopiedStation;
            station.Type = StationType.Logger;
            station.StationNumber = number;
            station.MelvatoID = id;
            station.Label = label;
            // Sets the station as modified before it is saved.
            station.Modified = true;
            Assert.True(list.SaveCopiedStation(false));
            return list.StationFromID(number, id);
        }

        [Fact]
        public void SavedStationIsLoadedBackFromItsFile()
        {
            var config = StationsTestEnvironment.Config;
            StationsListObject list = StationsListObject.Instance;

            StationObject saved = SaveNewStation(list, "RT01", 4711, "Round trip");

            Assert.NotNull(saved);
            Assert.True(File.Exists(saved.FileName));
            // The saved file must lie directly in the configured stations directory, not in a
            // subfolder.
            Assert.Equal(config.StationsDirectory, Path.GetDirectoryName(saved.FileName));

            // Init reloads the list from the folder, so the station found next comes from the
            // file, not from the copy saved in memory.
            list.Init();

            StationObject loaded = list.StationFromID("RT01", 4711);
            Assert.NotNull(loaded);
            Assert.Equal(saved.ID, loaded.ID);
            Assert.Equal("Round trip", loaded.Label);
            Assert.Equal(StationType.Logger, loaded.Type);
            // StationID is expected to match the number that was set as StationNumber.
            Assert.Equal("RT01", loaded.StationID);
        }

        [Fact]
        public void DeletedStationLeavesListAndFolder()
        {
            var config = StationsTestEnvironment.Config;
            StationsListObject list = StationsListObject.Instance;
            StationObject station = SaveNewStation(list, "DEL01", 815, "Deleted");
            string file = station.FileName;

            // Deleting must remove the file and the list entry, and must move the selection off
            // the deleted station.
            Assert.True(list.DeleteStation(station));

            Assert.False(File.Exists(file));
            Assert.Null(list.StationFromID("DEL01", 815));
            Assert.NotEqual(station.ID, list.SelectedID);
            // A second delete of the same station reports false.
            Assert.False(list.DeleteStation(station));
            // Because the file is gone, reloading does not bring the station back.
            list.Init();
            Assert.Null(list.StationFromID("DEL01", 815));
        }

        [Fact]
        public void SecondStationWithSameNumberAndIdIsRefused()
        {
            var config = StationsTestEnvironment.Config;
            StationsListObject list = StationsListObject.Instance;
            SaveNewStation(list, "DUP01", 99, "First");

            // Builds a second copy with the same number and ID as the saved one, but a different
            // label.
            list.NewStation();
            StationObject copy = list.CopiedStation;
            copy.Type = StationType.Logger;
            copy.StationNumber = "DUP01";
            copy.MelvatoID = 99;
            copy.Label = "Second";
            copy.Modified = true;

            // Saving is refused, and the first station keeps its label.
            Assert.False(list.SaveCopiedStation(false));
            Assert.Equal("First", list.StationFromID("DUP01", 99).Label);
        }

        [Fact]
        public void DevicesBack_FromSubDeviceHiddenInOverlay_SelectsFirstDevice()
        {
            // A device list built with a null argument, filled by hand.
            var list = new StationDeviceList(null);
            var main = new StationDevice { DeviceTypeID = DeviceConstants.DEV_BYTE_RXEX };
            list.AddDevice(main);
            // The overlay number is set on the main device after it is added. Its sub-device,
            // which is selected next, is then absent from the flattened overlay list that back
            // steps through.
            main.OverlayNumber = 1;
            var sub = new StationDevice();
            main.DeviceList.AddDevice(sub);
            list.SelectedID = sub.ID;
            Assert.DoesNotContain(sub, list.FlattenDevicesOverlay);

            // Back from a device missing from that list selects the first device, here the main
            // one.
            list.FlattenDevicesBackCommand.Execute();

            Assert.Same(main, list.SelectedDevice);
        }

        [Fact]
        public void DevicesBackAndNext_OnAnEmptyList_SelectNothing()
        {
            var list = new StationDeviceList(null);

            // On an empty list both commands leave the selection null rather than picking a
            // device.
            list.FlattenDevicesBackCommand.Execute();
            list.FlattenDevicesNextCommand.Execute();

            Assert.Null(list.SelectedDevice);
        }

        [Fact]
        public async Task StationsOfTwoZipFilesAreBothImported()
        {
            // Android gives the configuration its temp folder, into which the zips are extracted.
            string root = AppTestEnvironment.Register(ProgramPlatform.Android);
            try
            {
                // Gives the test a fresh configuration for the Android platform registered above.
                AppTestEnvironment.FreshConfig();
                DroidFileFunctions files = new DroidFileFunctions();
                // Registered as the IFileFunctions singleton, so the import uses the same file
                // functions that build the zips.
                Mvx.IoCProvider.RegisterSingleton<IFileFunctions>(files);
                StationsListObject list = StationsListObject.Instance;
                // The zips are written into the root folder, so it must exist first.
                Directory.CreateDirectory(root);
                var zips = new List<string>();
                foreach (var (number, id) in new[] { ("ZIP01", 601u), ("ZIP02", 602u) })
                {
                    // Each station is saved, zipped alone into a file named after its number, then
                    // deleted. After the loop neither station is in the list, so only the import
                    // can bring them back.
                    StationObject station = SaveNewStation(list, number, id, number);
                    string zip = Path.Combine(root, number + ".zip");
                    Assert.True(files.AddFilesToZipFile(zip, new List<string> { station.FileName }, false));
                    Assert.True(list.DeleteStation(station));
                    zips.Add(zip);
                }

                // Both zips are imported in one call, and the result must be non-null.
                Assert.NotNull(await list.ImportStationsAsync(zips.ToArray()));

                Assert.NotNull(list.StationFromID("ZIP01", 601));
                Assert.NotNull(list.StationFromID("ZIP02", 602));
            }
            finally
            {
                // Restores the shared environment and releases the root folder even if an
                // assertion failed.
                TestEnvironment.Restore();
                AppTestEnvironment.Release(root);
            }
        }
    }
}

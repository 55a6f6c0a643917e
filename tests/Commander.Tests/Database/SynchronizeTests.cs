/*
 * Exercises SynchronizeHelper and the SynchronizeObject singleton. A saved station exported to a
 * folder must arrive there as an identical file, and an empty selection must be refused with an
 * error code. Switching modes through ExportToZip or ImportFolder must keep the path picked in the
 * file dialog. The file dialogs are replaced by a DispatchProxy registered in the Mvx container,
 * whose string answers come from a static field. The assembly-wide setting that disables test
 * parallelization keeps that field from being shared by tests running at once. Mode, platform and
 * export directory are restored in finally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Synchronize;
using Commander.Core.Database.Helper.Synchronize;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using Commander.Tests.Stations;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Models;
using Melvato.Core.Common.Services;
using MvvmCross;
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
            // The station must be saved first, because the export copies the file named by its
            // FileName.
            Assert.Equal(0, await DatabaseListModel.Instance.StationsList.Save(station));
            string target = Path.Combine(Path.GetTempPath(), "Database_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(target);
            try
            {
                // The station becomes sync items for a folder export, which ExportObjects takes
                // with an empty list and the target folder.
                var items = SynchronizeHelper.ExportItemsFromItems(new ObservableCollection<DatabaseBaseObject> { station }, DataTypes.Station, SynchronizeTypes.Folder);

                int result = await SynchronizeHelper.ExportObjects(items, new List<string>(), target, DataTypes.Station, SynchronizeTypes.Folder, SynchronizeModes.Export);

                Assert.Equal(0, result);
                // The copy is expected under the station file's own name, with the same text.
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

            int result = await SynchronizeHelper.ExportObjects(new ObservableCollection<SynchronizeItemObject>(), new List<string>(), Path.GetTempPath(), DataTypes.Station, SynchronizeTypes.Folder, SynchronizeModes.Export);

            // -1050 is the code expected when nothing is selected for export.
            Assert.Equal(-1050, result);
        }

        [Fact]
        public void ExportToZip_FromImportMode_KeepsTheChosenZip()
        {
            string target = Path.Combine(Path.GetTempPath(), "Database_" + Guid.NewGuid().ToString("N") + ".zip");
            // The test starts in Import mode, with the dialog answering the zip path. The export
            // directory is read first, so finally can put it back.
            SynchronizeObject synchronize = OpenSynchronize(SynchronizeModes.Import, target, out string exportdirectory);
            try
            {
                // ExportToZip must switch to Export and take the dialog's path as Filename, with
                // the zip file type.
                synchronize.ExportToZip();

                Assert.Equal(SynchronizeModes.Export, synchronize.SynchronizeMode);
                Assert.Equal(target, synchronize.Filename);
                Assert.Equal(SynchronizeTypes.ZipFile, synchronize.SynchronizeType);
            }
            finally
            {
                // The mode is set back to Import whichever mode the test began in, and the export
                // directory is restored.
                synchronize.SynchronizeMode = SynchronizeModes.Import;
                StationsTestEnvironment.Config.ExportDirectory = exportdirectory;
            }
        }

        [Fact]
        public void ImportFolder_FromExportMode_KeepsTheChosenFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Database_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            SynchronizeObject synchronize = OpenSynchronize(SynchronizeModes.Export, folder, out string exportdirectory);
            try
            {
                // ImportFolder is given the folder directly and must return 0. Mode, name and type
                // must then follow it.
                Assert.Equal(0, synchronize.ImportFolder(folder));

                Assert.Equal(SynchronizeModes.Import, synchronize.SynchronizeMode);
                Assert.Equal(folder, synchronize.Filename);
                Assert.Equal(SynchronizeTypes.Folder, synchronize.SynchronizeType);
            }
            finally
            {
                synchronize.SynchronizeMode = SynchronizeModes.Import;
                StationsTestEnvironment.Config.ExportDirectory = exportdirectory;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void OutputNameOnUWP_WithoutAFileName_IsEmpty()
        {
            _ = StationsTestEnvironment.Config;
            SynchronizeObject synchronize = SynchronizeObject.Instance;
            ProgramPlatform platform = CommonObject.Instance.ProgramPlatform;
            try
            {
                // The platform is switched on the shared CommonObject and restored in finally.
                CommonObject.Instance.ProgramPlatform = ProgramPlatform.UWP;

                // no file name is set yet
                synchronize.Filename = null;

                // A null Filename must give a null FilenameOut on UWP.
                Assert.Null(synchronize.FilenameOut);
            }
            finally
            {
                CommonObject.Instance.ProgramPlatform = platform;
                // Afterwards Filename is left as an empty string, not null.
                synchronize.Filename = "";
            }
        }

        /// <summary>The synchronize object in the given mode, with file dialogs that choose the given path.</summary>
        private static SynchronizeObject OpenSynchronize(SynchronizeModes mode, string chosen, out string exportdirectory)
        {
            // This is read before any dialog runs, so the caller can restore it afterwards.
            exportdirectory = StationsTestEnvironment.Config.ExportDirectory;
            // DispatchProxy.Create makes an IFileDialogs object that sends every call to
            // FileDialogs.Invoke. It is registered in the Mvx container before the singleton is
            // fetched.
            Mvx.IoCProvider.RegisterSingleton<IFileDialogs>(DispatchProxy.Create<IFileDialogs, FileDialogs>());
            // Chosen is static, so the one value answers every call on any proxy instance.
            FileDialogs.Chosen = chosen;
            SynchronizeObject synchronize = SynchronizeObject.Instance;
            synchronize.SynchronizeMode = mode;
            return synchronize;
        }

        /// <summary>File dialogs whose every pick is the path in Chosen.</summary>
        public class FileDialogs : DispatchProxy
        {
            public static string Chosen;

            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                // Any method returning string gets Chosen, and every other method gets null.
                return targetMethod.ReturnType == typeof(string) ? Chosen : null;
            }
        }
    }
}

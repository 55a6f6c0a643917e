/*
 * Imports and exports database items (TQ measurements, calibration setups, sensor calibrations,
 * sensors, profiler measurements, profiler profiles and stations) between the local data
 * directories and a zip archive, a folder or single XML files, and deletes selected items from an
 * archive or a folder. The public entry points take lists of SynchronizeItemObject and ask the
 * user about missing stations and about overwriting. They then hand off to PerformImport or
 * PerformExport, which filter the items, copy, zip or extract the XML files with their pictures,
 * and reload the affected lists. Import results go into DatabaseListModel.Instance and export
 * results into SynchronizeObject.Instance, so both singletons are changed. Zip work is staged in
 * ConfigObject.Instance.TempDirectory, which is deleted again afterwards, and results are integers
 * with 0 on the success paths and 98 when the user cancels a dialog.
 */
using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Base.Helpers.Synchronize;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.Database.Parameter;
using Commander.Core.Database.Helper.Database.Station;
using Commander.Core.Database.Helper.Database.Station.Xml;
using Commander.Core.Database.Helper.Picture;
using Commander.Core.Database.Helper.Profiler.Measurement.Xml;
using Commander.Core.Database.Helper.Profiler.Profile.Xml;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Helper.TQ.CalibrationSetup.Xml;
using Commander.Core.Database.Helper.TQ.Measurement.Xml;
using Commander.Core.Database.Helper.TQ.Sensor.Xml;
using Commander.Core.Database.Helper.TQ.SensorCalibration.Xml;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Database.ViewModels;
using Commander.Core.Lng;
using MvvmCross;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;

namespace Commander.Core.Database.Helper.Synchronize
{
    /// <summary>
    /// A class of static methods with no fields of its own. All shared state lives in the
    /// singletons ConfigObject.Instance, DatabaseListModel.Instance and SynchronizeObject.Instance,
    /// and every service comes from the MvvmCross IoC container, so these methods can only run
    /// after those are in place.
    /// </summary>
    public class SynchronizeHelper
    {
        #region Import

        /// <summary>
        /// Import entry point. An empty list returns 2 without any dialog. Otherwise CheckGuid
        /// first attaches known stations to profile items, and then items lacking a station are
        /// resolved: with several items the user picks Edit (station dialog), Ignore (keep only
        /// items whose station is known) or Cancel (98), while a single item goes straight to the
        /// dialog. After that an overwrite question is asked if any target exists, the import runs,
        /// and a count alert is shown when the result is 0 or -1050.
        /// </summary>
        public static async Task<Int32> ImportObjects(ObservableCollection<SynchronizeItemObject> items, String source, DataTypes datatype, SynchronizeTypes synchronizetype, SynchronizeModes synchronizemode, IMvxNavigationService navigationservice)
        {
            // This value is what the caller gets back for an empty list, since nothing below runs
            // in that case.
            var result = 2;
            if (items.Count > 0) {
                // Must run before CheckStationsToCreate. It sets item.Station for profile items
                // whose ID is already in the database, which changes what Filename returns and so
                // which items count as lacking a station.
                CheckGuid(items);
                if (CheckStationsToCreate(items)) {
                    if (items.Count > 1) {
                        switch (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(LanguageMng.Instance.GetString("QstImportCreateOrSelectStations"), LanguageMng.Instance.GetString("MsgTitleConfirmation"), LanguageMng.Instance.GetString("ButtonEdit"), LanguageMng.Instance.GetString("ButtonIgnore"), LanguageMng.Instance.GetString("ButtonCancel"))) {
                            case ConfirmThreeButtonsResponse.Yes:
                                // Items without a usable station are dropped or get the station
                                // picked in the dialog. If the user cancels the dialog, an empty
                                // collection comes back and the import continues with nothing to
                                // do.
                                items = await ItemsWithEditedStations(items, source, datatype, synchronizetype, navigationservice);
                                break;
                            case ConfirmThreeButtonsResponse.No:
                                // Keeps only items whose target path can already be built; the
                                // others are left out without a message.
                                items = ItemsWithPresentStations(items);
                                break;
                            default:
                                return 98;
                        }
                    } else {
                        items = await ItemsWithEditedStations(items, source, datatype, synchronizetype, navigationservice);
                    }
                }
                // The check uses each item's computed target path, and a single existing file is
                // enough to ask the question for the whole batch.
                if (OverwriteCheck(items, null, synchronizemode)) {
                    result = await OverwriteQuestion(items, null, source, null, datatype, synchronizetype, synchronizemode);
                } else {
                    result = PerformImport(items, source, false, datatype, synchronizetype, synchronizemode);
                }
                // The alert counts items as they were after station handling, not after the
                // overwrite filter inside PerformImport. Example: 3 items for a Folder import, one
                // target exists and the user answers No; 2 files are copied, CopyItemsToTarget
                // returns 0, and the alert reports 3. After a cancelled station dialog it reports
                // 0.
                if (result == -1050 || result == 0) {
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LanguageMng.Instance.GetString("MsgImportNumberImported"), items.Count), null, LanguageMng.Instance.GetString("MsgTitleInfo"), LanguageMng.Instance.GetString("ButtonOk"));
                }
            }
            return result;
        }

        #endregion

        #region Export

        /// <summary>
        /// Export entry point. Folder exports write straight into target. For the zip types the
        /// files are staged in the temp directory and target is the archive path. Any other
        /// synchronize type returns 98 before any file is touched. The overwrite question is asked
        /// only when a conflict exists; otherwise PerformExport runs with overwrite false. An empty
        /// list returns -1050.
        /// </summary>
        public static async Task<Int32> ExportObjects(ObservableCollection<SynchronizeItemObject> items, List<String> presentzipfiles, String target, DataTypes datatype, SynchronizeTypes synchronizetype, SynchronizeModes synchronizemode)
        {
            if (items.Count > 0) {
                String exportdirectory;
                switch (synchronizetype) {
                    case SynchronizeTypes.Folder:
                        exportdirectory = target;
                        break;
                    case SynchronizeTypes.ZipFile:
                    case SynchronizeTypes.ZipStationFolder:
                        exportdirectory = ConfigObject.Instance.TempDirectory;
                        break;
                    default:
                        return 98;
                }
                // For the zip types, a conflict means that an item's file name equals the file
                // name of an entry in presentzipfiles; once one match is found, the remaining
                // items are no longer compared. For Folder, a conflict means that a file of the
                // same name already exists in the export directory.
                Boolean question = false;
                switch (synchronizetype) {
                    case SynchronizeTypes.ZipFile:
                    case SynchronizeTypes.ZipStationFolder:
                        foreach (SynchronizeItemObject item in items) {
                            if (!question) {
                                foreach (String presentzippfile in presentzipfiles) {
                                    if (Path.GetFileName(item.FileName).Equals(Path.GetFileName(presentzippfile))) {
                                        question = true;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        // Only Folder reaches this branch, because the first switch has already
                        // returned for every type other than Folder and the two zip types.
                        question = OverwriteCheck(items, exportdirectory, synchronizemode);
                        break;
                }
                if (question) {
                    return await OverwriteQuestion(items, presentzipfiles, target, exportdirectory, datatype, synchronizetype, synchronizemode);
                }
                // No conflict was found, so overwrite false filters nothing out here; the
                // ZipStationFolder path does not use the flag at all.
                return PerformExport(items, presentzipfiles, target, exportdirectory, false, datatype, synchronizetype, synchronizemode);
            }
            return -1050;
        }

        #endregion

        #region Import-Export

        /// <summary>
        /// Returns true as soon as one destination file already exists. Import checks the path
        /// built by Filename and skips items for which that path is null or empty. Export checks
        /// directory plus the item's bare file name, so directory must not be null there, since
        /// Path.Combine throws on null. Any other mode returns false.
        /// </summary>
        private static Boolean OverwriteCheck(ObservableCollection<SynchronizeItemObject> items, String directory, SynchronizeModes synchronizemode)
        {
            switch (synchronizemode) {
                case SynchronizeModes.Import:
                    foreach (SynchronizeItemObject item in items) {
                        var filename = Filename(item, false);
                        if (!String.IsNullOrEmpty(filename) && Melvato.Core.Common.Helpers.File.FileHelper.FileExists(filename)) {
                            return true;
                        }
                    }
                    break;
                case SynchronizeModes.Export:
                    foreach (SynchronizeItemObject item in items) {
                        if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(Path.Combine(directory, Path.GetFileName(item.FileName)))) {
                            return true;
                        }
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Asks one Yes/No/Cancel question for the whole batch, worded with the plural or the
        /// singular name of the data type depending on whether there is more than one item. Yes
        /// runs the perform step with overwrite true. No runs it with overwrite false, so only
        /// items without a conflict are processed. Cancel returns 98. zipfile is the import source
        /// or the export target, and targetdirectory is used only for export. 99 is reached only
        /// for a mode other than Import or Export.
        /// </summary>
        private static async Task<Int32> OverwriteQuestion(ObservableCollection<SynchronizeItemObject> items, List<String> presentzipfiles, String zipfile, String targetdirectory, DataTypes datatype, SynchronizeTypes synchronizetype, SynchronizeModes synchronizemode)
        {
            Boolean overwrite;
            String question = items.Count > 1
                ? string.Format(LanguageMng.Instance.GetString("QstOverwriteObjects"), new DataTypePluralValueConverter().Convert(datatype, null, null, null)) 
                : string.Format(LanguageMng.Instance.GetString("QstOverwriteObject"), new DataTypeSingularValueConverter().Convert(datatype, null, null, null));
            var response = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(question, LanguageMng.Instance.GetString("MsgTitleConfirmation"), LanguageMng.Instance.GetString("ButtonYes"), LanguageMng.Instance.GetString("ButtonNo"), LanguageMng.Instance.GetString("ButtonCancel"));
            switch (response) {
                case ConfirmThreeButtonsResponse.Yes:
                    overwrite = true; 
                    switch (synchronizemode) {
                        case SynchronizeModes.Import:
                            return PerformImport(items, zipfile, overwrite, datatype, synchronizetype, synchronizemode);
                        case SynchronizeModes.Export:
                            return PerformExport(items, presentzipfiles, zipfile, targetdirectory, overwrite, datatype, synchronizetype, synchronizemode);
                    }
                    break;
                case ConfirmThreeButtonsResponse.No:
                    overwrite = false;
                    switch (synchronizemode) {
                        case SynchronizeModes.Import:
                            return PerformImport(items, zipfile, overwrite, datatype, synchronizetype, synchronizemode);
                        case SynchronizeModes.Export:
                            return PerformExport(items, presentzipfiles, zipfile, targetdirectory, overwrite, datatype, synchronizetype, synchronizemode);
                    }
                    break;
                default:
                    return 98;
            }
            return 99;
        }

        /// <summary>
        /// Runs the import for one synchronize type after the overwrite decision. Each branch first
        /// drops items whose target exists when overwrite is false. ZipFile extracts the chosen
        /// entries into place. ZipStationFolder unpacks the whole archive to the temp directory and
        /// copies station files and station data folders. Folder and the XML file types copy the
        /// files directly and return the code from CopyItemsToTarget. Types not listed return 99.
        /// </summary>
        private static Int32 PerformImport(ObservableCollection<SynchronizeItemObject> items, String source, Boolean overwrite, DataTypes datatype, SynchronizeTypes synchronizetype, SynchronizeModes synchronizemode)
        {
            Int32 result = 99;
            switch (synchronizetype) {
                case SynchronizeTypes.ZipFile: // ZipFile to ZipFile
                    // OverwriteItems returns a new collection, so the caller's collection still
                    // holds all items.
                    items = OverwriteItems(items, null, overwrite, synchronizemode);
                    // ExtractZipFiles returns true on every path, so this branch always yields 0.
                    if (ExtractZipFiles(items, source, null, datatype, synchronizemode)) {
                        result = 0;
                    }
                    break;
                // Only items whose data object is a DatabaseStationObject are copied here; other
                // items pass the overwrite filter but are not copied.
                case SynchronizeTypes.ZipStationFolder:
                    items = OverwriteItems(items, null, overwrite, synchronizemode);
                    if (items.Count > 0) {
                        var tempdirectory = ConfigObject.Instance.TempDirectory;
                        try {
                            // The whole archive is unpacked at once into the temp directory. If
                            // extraction fails, nothing is copied, but result is still set to 0
                            // below and the finally block still removes the temp directory.
                            if (Mvx.IoCProvider.Resolve<IFileFunctions>().ExtractZipFileToDirectory(source, tempdirectory)) {
                                var sommerdatastationsdirectory = ConfigObject.Instance.MelvatoDataStationsDirectory;
                                foreach (var item in items) {
                                    var databasestationobject = item.DataObject as DatabaseStationObject;
                                    if (databasestationobject != null) {
                                        // The station file is looked up at the root of the
                                        // unpacked archive under the bare file name of its final
                                        // target path; a file stored under another name or in a
                                        // subfolder is not found.
                                        var stationfile = Filename(item, false);
                                        var stationsource = Path.Combine(tempdirectory, Path.GetFileName(stationfile));
                                        if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(stationsource)) {
                                            Melvato.Core.Common.Helpers.File.FileHelper.EnsureFolderExists(sommerdatastationsdirectory);
                                            Melvato.Core.Common.Helpers.File.FileHelper.TryCopy(stationsource, stationfile, overwrite);
                                            // The station data folder is addressed by the
                                            // station's Folder value, both inside the temp
                                            // directory and under the configured data directory.
                                            var stationfoldersourcedirectory = Path.Combine(tempdirectory, databasestationobject.Folder);
                                            var stationfolderdirectory = Path.Combine(ConfigObject.Instance.MelvatoDataDataDirectory, databasestationobject.Folder);
                                            // Both resolved folders must lie inside their base
                                            // directories. If the Folder value has relative
                                            // segments or is a rooted path that resolves
                                            // elsewhere, the folder copy is skipped. The station
                                            // file has already been copied before this check.
                                            if (IsInsideDirectory(tempdirectory, stationfoldersourcedirectory) && IsInsideDirectory(ConfigObject.Instance.MelvatoDataDataDirectory, stationfolderdirectory) && Melvato.Core.Common.Helpers.File.FileHelper.FolderExists(stationfoldersourcedirectory)) {
                                                Melvato.Core.Common.Helpers.File.FileHelper.EnsureFolderExists(stationfolderdirectory);
                                                Melvato.Core.Common.Helpers.File.FileHelper.TryCopyFolder(stationfoldersourcedirectory, stationfolderdirectory, overwrite);
                                            }
                                        }
                                        // Runs even when the station file was missing from the
                                        // archive, so the lists of every data type stored under
                                        // this station are reloaded in either case.
                                        UpdateStationFolderObjects(databasestationobject, synchronizemode);
                                    }
                                }
                                // After all stations are handled, the list for datatype is
                                // reloaded from the final paths that Filename builds. The stations
                                // directory passed here is ignored in Import mode.
                                List<String> files = FilesWithUpdatedPath(items, sommerdatastationsdirectory, synchronizemode);
                                UpdateItemFiles(datatype, files, synchronizemode);
                            }
                        } finally {
                            // Runs whether or not extraction or copying threw, so staged files are
                            // removed from the temp directory; DeleteTempDirectory only does this
                            // on Windows.
                            DeleteTempDirectory(tempdirectory);
                        }
                    }
                    // Set regardless of the extraction and copy outcome, and also when the
                    // filtered list was empty.
                    result = 0;
                    break;
                case SynchronizeTypes.Folder:
                case SynchronizeTypes.XmlFile:
                case SynchronizeTypes.XmlFendezaFile:
                    items = OverwriteItems(items, null, overwrite, synchronizemode);
                    return CopyItemsToTarget(items, null, datatype, synchronizemode);
            }
            return result;
        }

        /// <summary>
        /// Builds import items of one data type from database objects and skips objects of any
        /// other type. For the zip types only the bare file name is kept, because ExtractZipFiles
        /// looks up archive entries by item.FileName, and objects without a file name are dropped.
        /// For Folder and the XML types the full path is kept, since the files are copied from
        /// there. Any other synchronize type yields no item.
        /// </summary>
        public static ObservableCollection<SynchronizeItemObject> ImportFilesFromItems(ObservableCollection<DatabaseBaseObject> items, DataTypes datatype, SynchronizeTypes synchronizetype)
        {
            var result = new ObservableCollection<SynchronizeItemObject>();
            foreach (DatabaseBaseObject item in items) {
                if (item.DataType == datatype) {
                    String fn = item.FileName;
                    switch (synchronizetype) {
                        case SynchronizeTypes.ZipFile:
                        case SynchronizeTypes.ZipStationFolder:
                            if (String.IsNullOrEmpty(fn)) {
                                continue;
                            }
                            fn = Path.GetFileName(fn);
                            result.Add(new SynchronizeItemObject(){FileName = fn, DataObject = item});
                            continue;
                        case SynchronizeTypes.Folder:
                        case SynchronizeTypes.XmlFile:
                        case SynchronizeTypes.XmlFendezaFile:
                            result.Add(new SynchronizeItemObject(){FileName = fn, DataObject = item});
                            break;
                    }
                }
            }
            return result;
        }

        #endregion
        
        #region Export

        /// <summary>
        /// Maps a database object to its data type by its runtime type. Full objects and info
        /// objects map alike, while sensors and stations are matched by one class each, and
        /// anything else maps to None. PictureTQSource uses this to choose its path rule.
        /// </summary>
        private static DataTypes DataType(DatabaseBaseObject item)
        {
            if (item is TQMeasurementObject || item is TQMeasurementInfoObject) {
                return DataTypes.TQMeasurement;
            }
            if (item is TQCalibrationSetupObject || item is TQCalibrationSetupInfoObject) {
                return DataTypes.TQCalibrationSetup;
            }
            if (item is TQSensorCalibrationObject || item is TQSensorCalibrationInfoObject) {
                return DataTypes.TQSensorCalibration;
            }
            if (item is TQSensorObject) {
                return DataTypes.TQSensor;
            }
            if (item is ProfilerMeasurementObject || item is ProfilerMeasurementInfoObject) {
                return DataTypes.ProfilerMeasurement;
            }
            if (item is ProfilerProfileObject || item is ProfilerProfileInfoObject) {
                return DataTypes.ProfilerProfile;
            }
            if (item is DatabaseStationObject) {
                return DataTypes.Station;
            }
            return DataTypes.None;
        }

        /// <summary>
        /// Tells whether a data type may be synchronized in the current program session. The four
        /// TQ types are allowed only in the TQ session and the two profiler types only in the
        /// Profiler session. Stations are allowed in every session, and None or any other value is
        /// never allowed.
        /// </summary>
        internal static Boolean CheckDataType(DataTypes datatype) 
        {
            switch (datatype) {
                case DataTypes.TQMeasurement:
                case DataTypes.TQCalibrationSetup:
                case DataTypes.TQSensorCalibration:
                case DataTypes.TQSensor:
                    if (ConfigObject.Instance.ProgramSession == ProgramSession.TQ) {
                        return true;
                    }
                    break;
                case DataTypes.ProfilerMeasurement:
                case DataTypes.ProfilerProfile:
                    if (ConfigObject.Instance.ProgramSession == ProgramSession.Profiler) {
                        return true;
                    }
                    break;
                case DataTypes.Station:
                    return true;

            }
            return false;
        }

        /// <summary>
        /// Runs the export for one synchronize type after the overwrite decision. ZipFile removes
        /// or skips entries that already exist in the archive and adds the rest. ZipStationFolder
        /// rebuilds the archive from scratch out of a staged copy of station files and folders.
        /// Folder filters the items and copies them into targetdirectory. Other types return 99.
        /// </summary>
        private static Int32 PerformExport(ObservableCollection<SynchronizeItemObject> items, List<String> presentzipfiles, String zipfile, String targetdirectory, Boolean overwrite, DataTypes datatype, SynchronizeTypes synchronizetype, SynchronizeModes synchronizemode)
        {
            Int32 result = 99;
            switch (synchronizetype) {
                case SynchronizeTypes.ZipFile: // ZipFile to ZipFile
                    // zipfile is the archive to update and targetdirectory is the temp directory
                    // chosen by ExportObjects. Nothing is staged there on this path; AddToZipFiles
                    // adds files from their own locations, and the directory is only cleared
                    // afterwards.
                    items = OverwriteItemsZipFile(items, presentzipfiles, zipfile, overwrite);
                    result = AddToZipFiles(items, zipfile);
                    DeleteTempDirectory(targetdirectory);
                    break;
                case SynchronizeTypes.ZipStationFolder: // Directory to ZipFile
                    // The existing archive is deleted, and the staging directory is emptied and
                    // recreated before copying. The new archive therefore holds only the exported
                    // stations, and the overwrite flag plays no part on this path.
                    if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(zipfile)) {
                        Melvato.Core.Common.Helpers.File.FileHelper.DeleteFile(zipfile);
                    }
                    Melvato.Core.Common.Helpers.File.FileHelper.DeleteFolder(targetdirectory, true);
                    Melvato.Core.Common.Helpers.File.FileHelper.EnsureFolderExists(targetdirectory);
                    result = AddStationFolderToZipFiles(items, zipfile, targetdirectory, datatype, synchronizemode);
                    DeleteTempDirectory(targetdirectory);
                    break;
                case SynchronizeTypes.Folder:
                    items = OverwriteItems(items, targetdirectory, overwrite, synchronizemode);
                    result = CopyItemsToTarget(items, targetdirectory, datatype, synchronizemode);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Builds export items from database objects of one data type, or of every type when
        /// datatype is None. Each item keeps the object's full file path, because export copies
        /// from the existing location. The XML file types produce no items here, so their export
        /// list is always empty.
        /// </summary>
        public static ObservableCollection<SynchronizeItemObject> ExportItemsFromItems(ObservableCollection<DatabaseBaseObject> items, DataTypes datatype, SynchronizeTypes synchronizetype)
        {
            var result = new ObservableCollection<SynchronizeItemObject>();
            foreach (DatabaseBaseObject item in items) {
                if (item.DataType == datatype || datatype == DataTypes.None) {
                    String fn = item.FileName;
                    switch (synchronizetype) {
                        case SynchronizeTypes.ZipFile:
                        case SynchronizeTypes.ZipStationFolder:
                        case SynchronizeTypes.Folder:
                            result.Add(new SynchronizeItemObject(){FileName = fn, DataObject = item});
                            continue;

                    }
                }
            }
            return result;
        }

        #endregion

        #region Import-Export

        /// <summary>
        /// Extracts each item's XML entry and its picture entries from the archive to the places
        /// where the database expects them, then reloads the list of this data type from those
        /// paths. Items whose entry is missing from the archive are skipped without notice. Returns
        /// true in every case.
        /// </summary>
        private static Boolean ExtractZipFiles(ObservableCollection<SynchronizeItemObject> items, String zipfile, String targetdirectory, DataTypes datatype, SynchronizeModes synchronizemode)
        {
            if (items.Count > 0) {
                var filefunctions = Mvx.IoCProvider.Resolve<IFileFunctions>();
                foreach (var item in items) {
                    // Filename builds the item's final path from its data object and station, and
                    // that path can differ from the entry name held in item.FileName.
                    String itemfilename = Filename(item, false);
                    String itemdirectory = System.IO.Path.GetDirectoryName(itemfilename);
                    Melvato.Core.Common.Helpers.File.FileHelper.EnsureFolderExists(itemdirectory);
                    if (filefunctions.ContainsZipFile(zipfile, item.FileName)) {
                        if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(itemfilename)) {
                            // An existing target is deleted first so that the extracted copy takes
                            // its place.
                            Melvato.Core.Common.Helpers.File.FileHelper.DeleteFile(itemfilename);
                        }
                        if (filefunctions.ExtractZipFile(zipfile, item.FileName, itemdirectory)) {
                            // When the entry name and the target name differ, the file is
                            // extracted under the entry name and then moved to the target name.
                            // Example: entry "m1.xml" with target "C:\D\S\m1_b.xml" extracts to
                            // "C:\D\S\m1.xml", is moved to "C:\D\S\m1_b.xml", and item.FileName
                            // becomes "m1_b.xml".
                            if (!item.FileName.Equals(Path.GetFileName(itemfilename))) {
                                var fn = Path.Combine(Path.GetDirectoryName(itemfilename), item.FileName);
                                if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(fn)) {
                                    if (Melvato.Core.Common.Helpers.File.FileHelper.TryMove(fn, itemfilename, true)) {
                                        item.FileName = Path.GetFileName(itemfilename);
                                    }
                                }
                            }
                            // Pictures are handled only after the XML file is in place. Each one
                            // is looked up in the archive by its bare file name and extracted into
                            // the directory of its computed picture path, and the extraction
                            // results are not checked.
                            var pictures = Pictures(item);
                            foreach (String picture in pictures) {
                                itemfilename = System.IO.Path.GetFileName(picture);
                                itemdirectory = System.IO.Path.GetDirectoryName(picture);
                                Melvato.Core.Common.Helpers.File.FileHelper.EnsureFolderExists(itemdirectory);
                                if (filefunctions.ContainsZipFile(zipfile, itemfilename)) {
                                    if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(picture)) {
                                        Melvato.Core.Common.Helpers.File.FileHelper.DeleteFile(picture);
                                    }
                                    filefunctions.ExtractZipFile(zipfile, itemfilename, itemdirectory);
                                }
                            }
                        }
                    }
                }
                // targetdirectory is ignored in Import mode; the reload uses the paths built by
                // Filename, not item.FileName.
                List<String> files = FilesWithUpdatedPath(items, targetdirectory, synchronizemode);
                UpdateItemFiles(datatype, files, synchronizemode);
            }
            return true;
        }

        /// <summary>
        /// Adds every item's file, plus those of its pictures that exist on disk, to the archive in
        /// one call. Item files are passed as item.FileName without an existence check. Returns 0
        /// on success or for an empty list, and -23 when the archive update fails.
        /// </summary>
        private static Int32 AddToZipFiles(ObservableCollection<SynchronizeItemObject> items, String zipfile)
        {
            if (items.Count > 0) {
                var files = new List<String>();
                foreach (SynchronizeItemObject item in items) {
                    files.Add(item.FileName);
                    var pictures = Pictures(item);
                    foreach (String picture in pictures) {
                        if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(picture)) {
                            files.Add(picture);
                        }
                    }
                }
                if (Mvx.IoCProvider.Resolve<IFileFunctions>().AddFilesToZipFile(zipfile, files, true)) {
                    return 0;
                }
                return -23;
            }
            return 0;
        }

        /// <summary>
        /// Stages each station item in targetdirectory as its station file plus its data folder,
        /// then zips the whole directory into zipfile; items that are not stations are not staged.
        /// On success the export-side list of datatype is reloaded from the staged paths, before
        /// PerformExport deletes the staging directory. Returns 0 on success or for an empty list,
        /// and -23 when the archive cannot be created.
        /// </summary>
        private static Int32 AddStationFolderToZipFiles(ObservableCollection<SynchronizeItemObject> items, String zipfile, String targetdirectory, DataTypes datatype, SynchronizeModes synchronizemode)
        {
            if (items.Count > 0) {
                foreach (SynchronizeItemObject item in items) {
                    var databasestationobject = item.DataObject as DatabaseStationObject;
                    if (databasestationobject != null) {
                        var sf = item.FileName;
                        String tf = Path.Combine(targetdirectory, Path.GetFileName(sf));
                        Melvato.Core.Common.Helpers.File.FileHelper.TryCopy(sf, tf, true);
                        // The staged folder is named by GetFileNameWithoutExtension of the data
                        // folder path, which uses only the last path segment and drops its last
                        // extension. Example: Folder "Site.A" is staged as "Site", "North" stays
                        // "North", and a nested "a\b" becomes "b".
                        sf = Path.Combine(ConfigObject.Instance.MelvatoDataDataDirectory, databasestationobject.Folder);
                        tf = Path.Combine(targetdirectory, Path.GetFileNameWithoutExtension(sf));
                        Melvato.Core.Common.Helpers.File.FileHelper.TryCopyFolder(sf, tf, true);
                    }
                }
                // The archive is built from the entire staging directory, which PerformExport
                // empties just before this call, so only the files copied above end up in it.
                if (Mvx.IoCProvider.Resolve<IFileFunctions>().CreateZipFileFromDirectory(zipfile, targetdirectory)) {
                    List<String> files = FilesWithUpdatedPath(items, targetdirectory, synchronizemode);
                    UpdateItemFiles(datatype, files, synchronizemode);
                    return 0;
                }
                return -23;
            }
            return 0;
        }

        /// <summary>
        /// Tells whether path resolves to a location below basedirectory. Both are made absolute,
        /// and the base gets exactly one trailing separator so that a sibling with a longer name
        /// does not match. Example: base "C:\tmp" becomes "C:\tmp\"; "C:\tmp\S1" is inside, while
        /// "C:\tmp2\S1", "C:\tmp" itself and "C:\tmp\..\x" are not. The comparison ignores case,
        /// and an empty base stands for the current directory.
        /// </summary>
        private static Boolean IsInsideDirectory(String basedirectory, String path)
        {
            var basefull = Path.GetFullPath(String.IsNullOrEmpty(basedirectory) ? "." : basedirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var full = Path.GetFullPath(path);
            return full.StartsWith(basefull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Removes a temp directory and its files, but only when the program platform is Windows;
        /// on any other platform the directory is left as it is. Files are deleted one by one
        /// before the recursive folder delete.
        /// </summary>
        internal static void DeleteTempDirectory(String tempdirectory)
        {
            if(!ConfigObject.Instance.ProgramPlatform.Equals(ProgramPlatform.Windows)) {
                return;
            }
            String[] filter = Melvato.Core.Common.Helpers.File.FileHelper.GetFilesIn(tempdirectory);
            foreach (var file in filter) {
                Melvato.Core.Common.Helpers.File.FileHelper.DeleteFile(file);
            }
            Melvato.Core.Common.Helpers.File.FileHelper.DeleteFolder(tempdirectory, true);
        }

        /// <summary>
        /// Copies files between a folder and the database locations, then reloads the list of this
        /// data type. overwrite is fixed to true because OverwriteItems has already removed the
        /// items that must not be overwritten. A wait indicator is shown for the whole copy and
        /// hidden in the finally block, also on an early return or an exception. Returns 0 after
        /// processing, -12 when an XML file cannot be copied, and -1050 for an empty list.
        /// </summary>
        private static Int32 CopyItemsToTarget(ObservableCollection<SynchronizeItemObject> items, String exportdirectory, DataTypes datatype, SynchronizeModes synchronizemode)
        {
            if (items.Count > 0) {
                try {
                    Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);
                    var filefunctions = Mvx.IoCProvider.Resolve<IFileFunctions>();
                    var overwrite = true;
                    switch (synchronizemode) {
                        case SynchronizeModes.Import:
                            foreach (SynchronizeItemObject item in items) {
                                var itemfilename = Filename(item, false);
                                var itemdirectory = Path.GetDirectoryName(itemfilename);
                                Melvato.Core.Common.Helpers.File.FileHelper.EnsureFolderExists(itemdirectory);
                                // A failed copy stops the whole batch only for XML files; other
                                // file types carry on. Files copied before such a stop stay in
                                // place, and no list reload happens.
                                if (!Melvato.Core.Common.Helpers.File.FileHelper.TryCopy(item.FileName, itemfilename, overwrite)) {
                                    if (Commander.Core.Base.Helpers.File.FileTypesHelper.FileType(item.FileName).Equals(FileTypes.Xml)) {
                                        return -12;
                                    }
                                }
                                // A station picked in the dialog or taken over by CheckGuid is
                                // written into the copied file; the return code of ReplaceStation
                                // is not looked at.
                                if (item.Station != null) {
                                    ReplaceStation(itemfilename, item);
                                }
                                filefunctions.UpdateFile(itemfilename);
                                var pictures = Pictures(item);
                                foreach (String picture in pictures) {
                                    // Each picture is looked for first next to the source XML file
                                    // and then in the parallel TQ pictures folder. It is copied
                                    // only if a source exists, and any exception from the copy is
                                    // swallowed so that one picture cannot stop the import.
                                    String source = PictureSource(item, picture);
                                    if (!Melvato.Core.Common.Helpers.File.FileHelper.FileExists(source)) {
                                        source = PictureTQSource(item, picture);
                                    }
                                    if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(source)) {
                                        Melvato.Core.Common.Helpers.File.FileHelper.EnsureFolderExists(Path.GetDirectoryName(picture));
                                        try {
                                            if (Melvato.Core.Common.Helpers.File.FileHelper.TryCopy(source, picture, overwrite)) {
                                                filefunctions.UpdateFile(picture);
                                            }
                                        } catch { }
                                    }
                                }
                                // Refreshes a full object with the same ID that is already loaded,
                                // reading it from the new file.
                                UpdateActiveItem(itemfilename, item);
                            }
                            break;
                        case SynchronizeModes.Export:
                            foreach (SynchronizeItemObject item in items) {
                                // Export writes into a flat layout: the XML file and its pictures
                                // are copied into exportdirectory by bare file name, without
                                // subfolders.
                                String itemfilename = System.IO.Path.Combine(exportdirectory, Path.GetFileName(item.FileName));
                                if (!Melvato.Core.Common.Helpers.File.FileHelper.TryCopy(item.FileName, itemfilename, overwrite)) {
                                    if(Commander.Core.Base.Helpers.File.FileTypesHelper.FileType(itemfilename).Equals(FileTypes.Xml)) {
                                        return -12;
                                    }
                                }
                                filefunctions.UpdateFile(itemfilename);
                                var pictures = Pictures(item);
                                foreach (String picture in pictures) {
                                    if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(picture)) {
                                        String fn = System.IO.Path.Combine(exportdirectory, Path.GetFileName(picture));
                                        if (Melvato.Core.Common.Helpers.File.FileHelper.TryCopy(picture, fn, overwrite)) {
                                            filefunctions.UpdateFile(fn);
                                        }
                                    }
                                }
                            }
                            break;
                    }
                    // Runs for both modes once every copy has gone through; for Export the
                    // reloaded paths point into exportdirectory.
                    List<String> files = FilesWithUpdatedPath(items, exportdirectory, synchronizemode);
                    UpdateItemFiles(datatype, files, synchronizemode);
                }
                finally {
                    Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
                }
                return 0;
            }
            return -1050;
        }

        #endregion

        #region Import-Export

        /// <summary>
        /// Returns a new collection that keeps an item if its destination does not exist yet, or if
        /// it exists and overwrite is true. In Import mode, items with no computable destination
        /// are dropped entirely. In Export mode, the destination is exportdirectory plus the item's
        /// file name. Any other mode returns an empty collection. Example: three items, one of them
        /// with an existing target, overwrite false: two items are returned.
        /// </summary>
        private static ObservableCollection<SynchronizeItemObject> OverwriteItems(ObservableCollection<SynchronizeItemObject> items, String exportdirectory, Boolean overwrite, SynchronizeModes synchronizemode)
        {
            var result = new ObservableCollection<SynchronizeItemObject>();
            switch (synchronizemode) {
                case SynchronizeModes.Import:
                    foreach (SynchronizeItemObject item in items) {
                        String fn = Filename(item, false);
                        if (!String.IsNullOrEmpty(fn)) {
                            if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(fn)) {
                                if (overwrite) {
                                    result.Add(item);
                                }
                            }
                            else {
                                result.Add(item);
                            }
                        }
                    }
                    break;
                case SynchronizeModes.Export:
                    foreach (SynchronizeItemObject item in items) {
                        if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(System.IO.Path.Combine(exportdirectory, Path.GetFileName(item.FileName)))) {
                            if (overwrite) {
                                result.Add(item);
                            }
                        }
                        else {
                            result.Add(item);
                        }
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Decides for each item by comparing its file name with presentzipfiles. With overwrite
        /// true, a conflicting item is kept and its file and picture paths are queued for removal
        /// from the archive; with overwrite false, it is dropped. All queued entries are removed in
        /// one call, before AddToZipFiles adds the kept items again. presentzipfiles must not be
        /// null, since it is enumerated.
        /// </summary>
        private static ObservableCollection<SynchronizeItemObject> OverwriteItemsZipFile(ObservableCollection<SynchronizeItemObject> items, List<String> presentzipfiles, String zipfile, Boolean overwrite)
        {
            var add = new ObservableCollection<SynchronizeItemObject>();
            var delete = new List<String>();
            foreach (SynchronizeItemObject item in items) {
                Boolean additem = true;
                foreach (string presentzippfile in presentzipfiles) {
                    if (Path.GetFileName(item.FileName).Equals(Path.GetFileName(presentzippfile))) {
                        if (overwrite) {
                            delete.Add(item.FileName);
                            var pictures = Pictures(item);
                            foreach (String picture in pictures) {
                                delete.Add(picture);
                            }
                        }
                        else {
                            additem = false;
                        }
                        break;
                    }
                }
                if (additem) {
                    add.Add(item);
                }
            }
            if (delete.Count > 0) {
                Mvx.IoCProvider.Resolve<IFileFunctions>().RemoveFilesFromZipFile(zipfile, delete);
            }
            return add;
        }

        /// <summary>
        /// Lists the path where each item ends up: the Filename result in Import mode, or
        /// exportdirectory plus the bare file name in Export mode. UpdateItemFiles uses the result.
        /// </summary>
        private static List<String> FilesWithUpdatedPath(ObservableCollection<SynchronizeItemObject> items, String exportdirectory, SynchronizeModes synchronizemode)
        {
            var result = new List<String>();
            switch (synchronizemode) {
                case SynchronizeModes.Import:
                    foreach (SynchronizeItemObject item in items) {
                        result.Add(Filename(item, false));
                    }
                    break;
                case SynchronizeModes.Export:
                    foreach (SynchronizeItemObject item in items) {
                        result.Add(System.IO.Path.Combine(exportdirectory, Path.GetFileName(item.FileName)));
                    }
                    break;
            }
            return result;
        }

        #endregion

        #region Import

        /// <summary>
        /// An item counts as having a station when Filename can build a non-empty path for it. For
        /// info objects without item.Station, this depends on the XmlFilename helpers.
        /// </summary>
        private static Boolean CheckStationPresent(SynchronizeItemObject item)
        {
            if (String.IsNullOrEmpty(Filename(item, false))) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when at least one item lacks a station in the sense of CheckStationPresent.
        /// </summary>
        private static Boolean CheckStationsToCreate(ObservableCollection<SynchronizeItemObject> items)
        {
            foreach (SynchronizeItemObject item in items) {
                if (!CheckStationPresent(item)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves stations for items that lack one: it reads the station stored in each item's
        /// file and lets the user open or pick a station in a dialog. ZipFile sources are first
        /// extracted entry by entry to the temp directory; other sources are read in place. The
        /// result holds the items whose file exists and whose station is valid. A dialog result of
        /// false aborts everything and yields an empty collection. The finally block clears the
        /// temp directory for ZipFile only.
        /// </summary>
        private static async Task<ObservableCollection<SynchronizeItemObject>> ItemsWithEditedStations(ObservableCollection<SynchronizeItemObject> items, String ziparchive, DataTypes datatype, SynchronizeTypes synchronizetype, IMvxNavigationService navigationservice)
        {
            var list = new ObservableCollection<SynchronizeItemObject>();
            if (items.Count > 0) {
                String tempdirectory = null;
                if (synchronizetype.Equals(SynchronizeTypes.ZipFile)) {
                    tempdirectory = ConfigObject.Instance.TempDirectory;
                }
                try {
                    // The dialog starts with the currently selected station, and after a confirmed
                    // choice that ID becomes the start value for the next item.
                    String stationid = DatabaseListModel.Instance.StationsList.SelectedID; 
                    foreach (SynchronizeItemObject item in items) {
                        String tempfile = null;
                        if (synchronizetype == SynchronizeTypes.ZipFile) {
                            if (Mvx.IoCProvider.Resolve<IFileFunctions>().ExtractZipFile(ziparchive, item.FileName, tempdirectory)) {
                                tempfile = Path.Combine(tempdirectory, item.FileName);
                            }
                        } else {
                            tempfile = item.FileName;
                        }
                        if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(tempfile)) {
                            Boolean stationvalid = CheckStationPresent(item);
                            if (!stationvalid) {
                                // Station returns null for types without an embedded station or
                                // when the file does not load; such items are dropped, because
                                // stationvalid stays false.
                                DatabaseStationObject stationobject = Station(datatype, tempfile);
                                if (stationobject != null) {
                                    ValueReference<KeyValuePair<Boolean, String>> stationresult;
                                    // The picture is looked up next to the source file and then in
                                    // the TQ pictures folder. Picture is replaced only if one of
                                    // these files exists, so the station passed to the dialog
                                    // points at an existing file when one is found.
                                    if (!String.IsNullOrEmpty(stationobject.Picture)) {
                                        String picture = PictureSource(item, stationobject.PictureFile);
                                        if (!Melvato.Core.Common.Helpers.File.FileHelper.FileExists(picture)) {
                                            picture = PictureTQSource(item, stationobject.PictureFile);
                                        }
                                        if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(picture)) {
                                            stationobject.Picture = picture;
                                        }
                                    }
                                    var parameter = new DatabaseStationNestedParameter() { StationID = stationid, Station = stationobject };
                                    stationresult = await navigationservice.Navigate<DatabaseDialogOpenStationViewModel, DatabaseStationNestedParameter, ValueReference<KeyValuePair<Boolean, String>>>(parameter);
                                    // A confirmed result with an empty or unknown ID leaves the
                                    // item without a station, so that item is dropped while the
                                    // other items carry on.
                                    if (stationresult.Value.Key) {
                                        var id = stationresult.Value.Value;
                                        if (!String.IsNullOrEmpty(id) && DatabaseListModel.Instance.StationsList.StationObjects.ContainsKey(id)) {
                                            stationobject = DatabaseListModel.Instance.StationsList.StationObjects[id];
                                            stationid = id;
                                            item.Station = stationobject;
                                            stationvalid = true;
                                        }
                                    } else {
                                        // This return still runs the finally block, so the temp
                                        // directory is cleared here as well.
                                        return new ObservableCollection<SynchronizeItemObject>();
                                    }
                                }
                            }
                            if (stationvalid) {
                                list.Add(item);
                            }
                        }
                    }
                } finally {
                    if(synchronizetype == SynchronizeTypes.ZipFile) {
                        DeleteTempDirectory(tempdirectory);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Keeps only items whose station is already known, without any dialog.
        /// </summary>
        private static ObservableCollection<SynchronizeItemObject> ItemsWithPresentStations(ObservableCollection<SynchronizeItemObject> items)
        {
            var list = new ObservableCollection<SynchronizeItemObject>();
            foreach (SynchronizeItemObject item in items) {
                if (CheckStationPresent(item)) {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Loads the full object from an XML file only to read the station embedded in it. Only the
        /// five measurement, calibration and profile types are handled. Sensors, stations and None
        /// return null, as does any load that does not return 0. The TQ measurement object is not
        /// marked as loading, unlike the others.
        /// </summary>
        private static DatabaseStationObject Station(DataTypes datatype, String filename)
        {
            switch (datatype) {
                case DataTypes.TQMeasurement:
                    var measurement = new TQMeasurementObject();
                    if (XmlTQMeasurementLoad.LoadMeasurementXmlFile(filename, measurement).Equals(0)) {
                        return measurement.MeasurementSetup.Station;
                    }
                    break;
                case DataTypes.TQCalibrationSetup:
                    var calibrationsetup = new TQCalibrationSetupObject { Loading = true };
                    if (XmlTQCalibrationSetupLoad.LoadCalibrationSetupXmlFile(filename, calibrationsetup).Equals(0)) {
                        return calibrationsetup.Station;
                    }
                    break;
                case DataTypes.TQSensorCalibration:
                    var sensorcalibration = new TQSensorCalibrationObject { Loading = true };
                    if (XmlTQSensorCalibrationLoad.LoadSensorCalibrationXmlFile(filename, sensorcalibration).Equals(0)) {
                        return sensorcalibration.Station;
                    }
                    break;
                case DataTypes.ProfilerMeasurement:
                    var profilermeasurement = new ProfilerMeasurementObject { Loading = true };
                    if (XmlProfilerMeasurementLoad.LoadMeasurementXmlFile(filename, profilermeasurement).Equals(0)) {
                        return profilermeasurement.Station;
                    }
                    break;
                case DataTypes.ProfilerProfile:
                    var profilerprofile = new ProfilerProfileObject { Loading = true };
                    if (XmlProfilerProfileLoad.LoadProfileXmlFile(filename, profilerprofile).Equals(0)) {
                        return profilerprofile.Station;
                    }
                    break;
                default:
                    return null;
            }

            return null;
        }

        /// <summary>
        /// Writes item.Station into the already copied file, choosing the method by the info type
        /// of the data object. TQ measurements, calibration setups and sensor calibrations use
        /// direct replace helpers. Profiler measurements in the old format and profiles flagged
        /// QProfile are loaded in full, given the original ID and the new station, and saved again;
        /// other profiler files use replace helpers. Returns 2 when no type matches, and otherwise
        /// the code of the last helper.
        /// </summary>
        private static Int32 ReplaceStation(String filename, SynchronizeItemObject item)
        {
            Int32 result = 2;
            if (item.DataObject is TQMeasurementInfoObject) {
                result = XmlTQMeasurementLoad.ReplaceMeasurementStation(filename, item.Station);
            } else if (item.DataObject is TQCalibrationSetupInfoObject) {
                result = XmlTQCalibrationSetupLoad.ReplaceCalibrationSetupStation(filename, item.Station);
            } else if (item.DataObject is TQSensorCalibrationInfoObject) {
                result = XmlTQSensorCalibrationLoad.ReplaceSensorCalibrationStation(filename, item.Station);
            }
            else {
                ProfilerMeasurementInfoObject profilermeasurementinfo = item.DataObject as ProfilerMeasurementInfoObject;
                if (profilermeasurementinfo != null) {
                    if (profilermeasurementinfo.OldFormat) {
                        var profilermeasurementobject = new ProfilerMeasurementObject(){Loading = true};
                        try {
                            result = XmlProfilerMeasurementLoad.LoadMeasurementXmlFile(filename, profilermeasurementobject);
                        } finally {
                            // Loading is reset even if the load throws, so the object does not
                            // stay marked as loading.
                            profilermeasurementobject.Loading = false;
                        }
                        if (result.Equals(0)) {
                            profilermeasurementobject.ID = profilermeasurementinfo.ID;
                            profilermeasurementobject.Station = item.Station;
                            result = XmlProfilerMeasurementSave.SaveMeasurementXmlFile(profilermeasurementobject);
                        }
                    } else {
                        result = XmlProfilerMeasurementLoad.ReplaceMeasurementStation(filename, item.Station);
                    }
                }
                else {
                    ProfilerProfileInfoObject profilerprofileinfo = item.DataObject as ProfilerProfileInfoObject;
                    if (profilerprofileinfo != null) {
                        if (profilerprofileinfo.QProfile) {
                            var profilerprofileobject = new ProfilerProfileObject(){Loading = true};
                            try {
                                result = XmlProfilerProfileLoad.LoadProfileXmlFile(filename, profilerprofileobject);
                            } finally {
                                profilerprofileobject.Loading = false;
                            }
                            if (result.Equals(0)) {
                                profilerprofileobject.ID = profilerprofileinfo.ID;
                                profilerprofileobject.Station = item.Station;
                                // The save result is not stored, so this branch returns the load
                                // result.
                                XmlProfilerProfileSave.SaveProfileXmlFile(profilerprofileobject);
                            }
                        } else {
                            result = XmlProfilerProfileLoad.ReplaceProfileStation(filename, item.Station);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Handles profile info items flagged QProfile. If the item's ID already exists in the
        /// database profile list, and that profile's station is still in the station list, the item
        /// takes over that station info and item.Station is set to that station. Items that are
        /// full ProfilerProfileObject instances are excluded before the cast. Filename then builds
        /// their path from the existing station, so they need no station dialog.
        /// </summary>
        private static void CheckGuid(ObservableCollection<SynchronizeItemObject> items)
        {
            foreach (SynchronizeItemObject item in items) {
                if (!(item.DataObject is ProfilerProfileObject)) {
                    var profilerprofileobject = item.DataObject as ProfilerProfileInfoObject;
                    if (profilerprofileobject != null) {
                        if (profilerprofileobject.QProfile) {
                            if (DatabaseListModel.Instance.ProfilerProfilesList.ProfileInfoObjects.ContainsKey(profilerprofileobject.ID) && DatabaseListModel.Instance.StationsList.StationObjects.ContainsKey(DatabaseListModel.Instance.ProfilerProfilesList.ProfileInfoObjects[profilerprofileobject.ID].StationInfo.StationID)) {
                                profilerprofileobject.StationInfo = DatabaseListModel.Instance.ProfilerProfilesList.ProfileInfoObjects[profilerprofileobject.ID].StationInfo;
                                item.Station = DatabaseListModel.Instance.StationsList.StationObjects[DatabaseListModel.Instance.ProfilerProfilesList.ProfileInfoObjects[profilerprofileobject.ID].StationInfo.StationID];
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Export

        /// <summary>
        /// Reloads one list from the given file paths. Import updates the lists in
        /// DatabaseListModel.Instance, and each of these may be null, in which case nothing
        /// happens. Export updates the lists in SynchronizeObject.Instance, which are used without
        /// a null check. The TQ measurement reload passes false for import and true for export.
        /// None, any other type and any other mode do nothing.
        /// </summary>
        private static void UpdateItemFiles(DataTypes datatype, List<String> files, SynchronizeModes synchronizemode)
        {
            switch (synchronizemode) {
                case SynchronizeModes.Import:
                    switch (datatype) {
                        case DataTypes.TQMeasurement:
                            DatabaseListModel.Instance.TQMeasurementsList?.LoadMeasurementInfos(files, false);
                            break;
                        case DataTypes.TQCalibrationSetup:
                            DatabaseListModel.Instance.TQCalibrationSetupsList?.LoadCalibrationSetupInfos(files);
                            break;
                        case DataTypes.TQSensorCalibration:
                            DatabaseListModel.Instance.TQSensorCalibrationsList?.LoadSensorCalibrationInfos(files);
                            break;
                        case DataTypes.TQSensor:
                            DatabaseListModel.Instance.TQSensorsList?.LoadSensors(files);
                            break;
                        case DataTypes.ProfilerMeasurement:
                            DatabaseListModel.Instance.ProfilerMeasurementsList?.LoadMeasurementInfos(files);
                            break;
                        case DataTypes.ProfilerProfile:
                            DatabaseListModel.Instance.ProfilerProfilesList?.LoadProfileInfos(files);
                            break;
                        case DataTypes.Station:
                            DatabaseListModel.Instance.StationsList?.LoadStations(files);
                            break;
                    }
                    break;
                case SynchronizeModes.Export:
                    switch (datatype) {
                        case DataTypes.TQMeasurement:
                            SynchronizeObject.Instance.TQMeasurementsList.LoadMeasurementInfos(files, true);
                            break;
                        case DataTypes.TQCalibrationSetup:
                            SynchronizeObject.Instance.TQCalibrationSetupsList.LoadCalibrationSetupInfos(files);
                            break;
                        case DataTypes.TQSensorCalibration:
                            SynchronizeObject.Instance.TQSensorCalibrationsList.LoadSensorCalibrationInfos(files);
                            break;
                        case DataTypes.TQSensor:
                            SynchronizeObject.Instance.TQSensorsList.LoadSensors(files);
                            break;
                        case DataTypes.ProfilerMeasurement:
                            SynchronizeObject.Instance.ProfilerMeasurementsList.LoadMeasurementInfos(files);
                            break;
                        case DataTypes.ProfilerProfile:
                            SynchronizeObject.Instance.ProfilerProfilesList.LoadProfileInfos(files);
                            break;
                        case DataTypes.Station:
                            SynchronizeObject.Instance.StationsList.LoadStations(files);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// After a station folder import, reloads the measurement, calibration setup, sensor
        /// calibration, profiler measurement and profile files stored under that station. It covers
        /// both TQ and Profiler data regardless of the current session. Sensors and the station
        /// list are not touched here, and it acts only in Import mode with a non-null station.
        /// </summary>
        private static void UpdateStationFolderObjects(DatabaseStationObject station, SynchronizeModes synchronizemode)
        {
            if (synchronizemode.Equals(SynchronizeModes.Import) && station != null) {
                List<String> files = MelvatoDataHelpers.StationFileList(ProgramSession.TQ, DataTypes.TQMeasurement, station);
                UpdateItemFiles(DataTypes.TQMeasurement, files, synchronizemode);
                files = MelvatoDataHelpers.StationFileList(ProgramSession.TQ, DataTypes.TQCalibrationSetup, station);
                UpdateItemFiles(DataTypes.TQCalibrationSetup, files, synchronizemode);
                files = MelvatoDataHelpers.StationFileList(ProgramSession.TQ, DataTypes.TQSensorCalibration, station);
                UpdateItemFiles(DataTypes.TQSensorCalibration, files, synchronizemode);
                files = MelvatoDataHelpers.StationFileList(ProgramSession.Profiler, DataTypes.ProfilerMeasurement, station);
                UpdateItemFiles(DataTypes.ProfilerMeasurement, files, synchronizemode);
                files = MelvatoDataHelpers.StationFileList(ProgramSession.Profiler, DataTypes.ProfilerProfile, station);
                UpdateItemFiles(DataTypes.ProfilerProfile, files, synchronizemode);
            }
        }

        /// <summary>
        /// For each of the five info types: if a full object with the same ID is already loaded in
        /// the database list, it is reloaded in place from the new file, so that the loaded object
        /// reflects the imported content. The checks are separate ifs rather than else-if, and the
        /// load results are ignored.
        /// </summary>
        private static void UpdateActiveItem(String filename, SynchronizeItemObject item)
        {
            var measurement = item.DataObject as TQMeasurementInfoObject;
            if (measurement != null) {
                if (DatabaseListModel.Instance.TQMeasurementsList.MeasurementObjects.ContainsKey(measurement.ID)) {
                    XmlTQMeasurementLoad.LoadMeasurementXmlFile(filename, DatabaseListModel.Instance.TQMeasurementsList.MeasurementObjects[measurement.ID]);
                }
            }
            var calibrationsetup = item.DataObject as TQCalibrationSetupInfoObject;
            if (calibrationsetup != null) {
                if (DatabaseListModel.Instance.TQCalibrationSetupsList.CalibrationSetupObjects.ContainsKey(calibrationsetup.ID)) {
                    XmlTQCalibrationSetupLoad.LoadCalibrationSetupXmlFile(filename, DatabaseListModel.Instance.TQCalibrationSetupsList.CalibrationSetupObjects[calibrationsetup.ID]);
                }
            }
            var sensorcalibration = item.DataObject as TQSensorCalibrationInfoObject;
            if (sensorcalibration != null) {
                if (DatabaseListModel.Instance.TQSensorCalibrationsList.SensorCalibrationObjects.ContainsKey(sensorcalibration.ID)) {
                    XmlTQSensorCalibrationLoad.LoadSensorCalibrationXmlFile(filename, DatabaseListModel.Instance.TQSensorCalibrationsList.SensorCalibrationObjects[sensorcalibration.ID]);
                }
            }
            var profilermeasurement = item.DataObject as ProfilerMeasurementInfoObject;
            if (profilermeasurement != null) {
                if (DatabaseListModel.Instance.ProfilerMeasurementsList.MeasurementObjects.ContainsKey(profilermeasurement.ID)) {
                    XmlProfilerMeasurementLoad.LoadMeasurementXmlFile(filename, DatabaseListModel.Instance.ProfilerMeasurementsList.MeasurementObjects[profilermeasurement.ID]);
                }
            }
            var profilerprofile = item.DataObject as ProfilerProfileInfoObject;
            if (profilerprofile != null) {
                if (DatabaseListModel.Instance.ProfilerProfilesList.ProfileObjects.ContainsKey(profilerprofile.ID)) {
                    XmlProfilerProfileLoad.LoadProfileXmlFile(filename, DatabaseListModel.Instance.ProfilerProfilesList.ProfileObjects[profilerprofile.ID]);

                }
            }
        }

        #endregion

        #region Active

        /// <summary>
        /// Loeschen der ausgewaehlten Items im ZipFile
        /// </summary>
        public static async Task<Int32> DeleteObjectsFromZip(List<String> files, String zipfile, DataTypes datatype)
        {
            // files names the archive entries to remove and sets the wording of the question.
            // Which objects leave the lists comes from SynchronizeObject.Instance.SelectedItems,
            // so files and the selection must describe the same items. Returns -1050 for no files,
            // -14 when the archive does not exist, 98 when the user cancels, -18 when the removal
            // fails, and 0 otherwise.
            if (files.Count < 1) {
                return -1050;
            }
            if (!Melvato.Core.Common.Helpers.File.FileHelper.FileExists(zipfile)) {
                return -14;
            }
            var question = files.Count > 1
                ? string.Format(LanguageMng.Instance.GetString("QstDeleteObjects"), new DataTypePluralValueConverter().Convert(datatype, null, null, null))
                : string.Format(LanguageMng.Instance.GetString("QstDeleteObject"), new DataTypeSingularValueConverter().Convert(datatype, null, null, null));
            if (!(await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(question, LanguageMng.Instance.GetString("MsgTitleConfirmation"), LanguageMng.Instance.GetString("ButtonOk"), LanguageMng.Instance.GetString("ButtonCancel")))) {
                return 98;
            }
            if (!(Mvx.IoCProvider.Resolve<IFileFunctions>().RemoveFilesFromZipFile(zipfile, files))) {
                return -18;
            }
            // Full objects and info objects both contribute their ID. The info entry is removed
            // without a check, and the full object only when it is present. Sensors and stations
            // are keyed by SensorID and StationID instead.
            switch (datatype) {
                case DataTypes.TQMeasurement:
                    var measurementids = new List<Guid>();
                    foreach (DatabaseBaseObject item in SynchronizeObject.Instance.SelectedItems) {
                        TQMeasurementObject measurementobject = item as TQMeasurementObject;
                        if (measurementobject != null) {
                            measurementids.Add(measurementobject.ID);
                        } else {
                            TQMeasurementInfoObject measurementinfoobject = item as TQMeasurementInfoObject;
                            if (measurementinfoobject != null) {
                                measurementids.Add(measurementinfoobject.ID);
                            }
                        }
                    }
                    foreach (Guid id in measurementids) {
                        SynchronizeObject.Instance.TQMeasurementsList.MeasurementInfoObjects.Remove(id);
                        if (SynchronizeObject.Instance.TQMeasurementsList.MeasurementObjects.ContainsKey(id)) {
                            SynchronizeObject.Instance.TQMeasurementsList.MeasurementObjects.Remove(id);
                        }
                    }
                    break;
                case DataTypes.TQCalibrationSetup:
                    var calibrationids = new List<Guid>();
                    foreach (DatabaseBaseObject item in SynchronizeObject.Instance.SelectedItems) {
                        TQCalibrationSetupObject calibrationsetupobject = item as TQCalibrationSetupObject;
                        if (calibrationsetupobject != null) {
                            calibrationids.Add(calibrationsetupobject.ID);
                        } else {
                            TQCalibrationSetupInfoObject calibrationsetupinfoobject = item as TQCalibrationSetupInfoObject;
                            if (calibrationsetupinfoobject != null) {
                                calibrationids.Add(calibrationsetupinfoobject.ID);
                            }
                        }
                    }
                    foreach (Guid id in calibrationids) {
                        SynchronizeObject.Instance.TQCalibrationSetupsList.CalibrationSetupInfoObjects.Remove(id);
                        if (SynchronizeObject.Instance.TQCalibrationSetupsList.CalibrationSetupObjects.ContainsKey(id)) {
                            SynchronizeObject.Instance.TQCalibrationSetupsList.CalibrationSetupObjects.Remove(id);
                        }
                    }
                    break;
                case DataTypes.TQSensorCalibration:
                    var sensorcalibrationids = new List<Guid>();
                    foreach (DatabaseBaseObject item in SynchronizeObject.Instance.SelectedItems) {
                        TQSensorCalibrationObject sensorcalibrationobject = item as TQSensorCalibrationObject;
                        if (sensorcalibrationobject != null) {
                            sensorcalibrationids.Add(sensorcalibrationobject.ID);
                        } else {
                            TQSensorCalibrationInfoObject sensorcalibrationinfoobject = item as TQSensorCalibrationInfoObject;
                            if (sensorcalibrationinfoobject != null) {
                                sensorcalibrationids.Add(sensorcalibrationinfoobject.ID);
                            }
                        }
                    }
                    foreach (Guid id in sensorcalibrationids) {
                        SynchronizeObject.Instance.TQSensorCalibrationsList.SensorCalibrationInfoObjects.Remove(id);
                        if (SynchronizeObject.Instance.TQSensorCalibrationsList.SensorCalibrationObjects.ContainsKey(id)) {
                            SynchronizeObject.Instance.TQSensorCalibrationsList.SensorCalibrationObjects.Remove(id);
                        }
                    }
                    break;
                case DataTypes.TQSensor:
                    foreach (DatabaseBaseObject item in SynchronizeObject.Instance.SelectedItems) {
                        TQSensorObject sensorobject = item as TQSensorObject;
                        if (sensorobject != null) {
                            SynchronizeObject.Instance.TQSensorsList.SensorObjects.Remove(sensorobject.SensorID);
                        }
                    }
                    break;
                case DataTypes.ProfilerMeasurement:
                    var profilermeasurementids = new List<Guid>();
                    foreach (DatabaseBaseObject item in SynchronizeObject.Instance.SelectedItems) {
                        ProfilerMeasurementObject measurementobject = item as ProfilerMeasurementObject;
                        if (measurementobject != null) {
                            profilermeasurementids.Add(measurementobject.ID);
                        } else {
                            ProfilerMeasurementInfoObject measurementinfoobject = item as ProfilerMeasurementInfoObject;
                            if (measurementinfoobject != null) {
                                profilermeasurementids.Add(measurementinfoobject.ID);
                            }
                        }
                    }
                    foreach (Guid id in profilermeasurementids) {
                        SynchronizeObject.Instance.ProfilerMeasurementsList.MeasurementInfoObjects.Remove(id);
                        if (SynchronizeObject.Instance.ProfilerMeasurementsList.MeasurementObjects.ContainsKey(id)) {
                            SynchronizeObject.Instance.ProfilerMeasurementsList.MeasurementObjects.Remove(id);
                        }
                    }
                    break;
                case DataTypes.ProfilerProfile:
                    var profilerprofileids = new List<Guid>();
                    foreach (DatabaseBaseObject item in SynchronizeObject.Instance.SelectedItems) {
                        ProfilerProfileObject profileobject = item as ProfilerProfileObject;
                        if (profileobject != null) {
                            profilerprofileids.Add(profileobject.ID);
                        } else {
                            ProfilerProfileInfoObject profileinfoobject = item as ProfilerProfileInfoObject;
                            if (profileinfoobject != null) {
                                profilerprofileids.Add(profileinfoobject.ID);
                            }
                        }
                    }
                    foreach (Guid id in profilerprofileids) {
                        SynchronizeObject.Instance.ProfilerProfilesList.ProfileInfoObjects.Remove(id);
                        if (SynchronizeObject.Instance.ProfilerProfilesList.ProfileObjects.ContainsKey(id)) {
                            SynchronizeObject.Instance.ProfilerProfilesList.ProfileObjects.Remove(id);
                        }
                    }
                    break;
                case DataTypes.Station:
                    foreach (DatabaseBaseObject item in SynchronizeObject.Instance.SelectedItems) {
                        DatabaseStationObject stationobject = item as DatabaseStationObject;
                        if (stationobject != null) {
                            SynchronizeObject.Instance.StationsList.StationObjects.Remove(stationobject.StationID);
                        }
                    }
                    break;
            }
            // The selection is cleared only on the success path; every early return leaves it
            // untouched.
            SynchronizeObject.Instance.SelectedItems.Clear();
            return 0;
        }

        /// <summary>
        /// Loeschen der ausgewaehlten Items im Verzeichnis
        /// </summary>
        public static async Task<Int32> DeleteObjectsFromFolder(List<String> files, String folder, DataTypes datatype)
        {
            // Like DeleteObjectsFromZip, except that files is only counted and never used to
            // delete anything. The list Delete methods are called with the IDs of the selected
            // items, and folder is only checked for existence. Returns -1050 for no files, -30 for
            // a missing folder, 98 on cancel, and 0 otherwise.
            if (files.Count < 1) {
                return -1050;
            }
            if (!Melvato.Core.Common.Helpers.File.FileHelper.FolderExists(folder)) {
                return -30;
            }
            var question = files.Count > 1
                ? string.Format(LanguageMng.Instance.GetString("QstDeleteObjects"), new DataTypePluralValueConverter().Convert(datatype, null, null, null))
                : string.Format(LanguageMng.Instance.GetString("QstDeleteObject"), new DataTypeSingularValueConverter().Convert(datatype, null, null, null));
            if (!(await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(question, LanguageMng.Instance.GetString("MsgTitleConfirmation"), LanguageMng.Instance.GetString("ButtonOk"), LanguageMng.Instance.GetString("ButtonCancel")))) {
                return 98;
            }
            switch (datatype) {
                case DataTypes.TQMeasurement:
                    var measurementids = new List<Guid>();
                    foreach (DatabaseBaseObject item in SynchronizeObject.Instance.SelectedItems) {
                        TQMeasurementObject measurementobject = item as TQMeasurementObject;
                        if (measurementobject != null) {
                            measurementids.Add(measurementobject.ID);
                        } else {
                            TQMeasurementInfoObject measurementinfoobject = item as TQMeasurementInfoObject;
                            if (measurementinfoobject != null) {
                                measurementids.Add(measurementinfoobject.ID);
                            }
                        }
                    }
                    foreach (Guid id in measurementids) {
                        SynchronizeObject.Instance.TQMeasurementsList.Delete(id);
                    }
                    break;
                case DataTypes.TQCalibrationSetup:
                    var calibrationids = new List<Guid>();
                    foreach (DatabaseBaseObject item in SynchronizeObject.Instance.SelectedItems) {
                        TQCalibrationSetupObject calibrationsetupobject = item as TQCalibrationSetupObject;
                        if (calibrationsetupobject != null) {
                            calibrationids.Add(calibrationsetupobject.ID);
                        } else {
                            TQCalibrationSetupInfoObject calibrationsetupinfoobject = item as TQCalibrationSetupInfoObject;
                            if (calibrationsetupinfoobject != null) {
                                calibrationids.Add(calibrationsetupinfoobject.ID);
                            }
                        }
                    }
                    foreach (Guid id in calibrationids) {
                        SynchronizeObject.Instance.TQCalibrationSetupsList.Delete(id);
                    }
                    break;
                case DataTypes.TQSensorCalibration:
                    var sensorcalibrationids = new List<Guid>();
                    foreach (DatabaseBaseObject item in SynchronizeObject.Instance.SelectedItems) {
                        TQSensorCalibrationObject sensorcalibrationobject = item as TQSensorCalibrationObject;
                        if (sensorcalibrationobject != null) {
                            sensorcalibrationids.Add(sensorcalibrationobject.ID);
                        } else {
                            TQSensorCalibrationInfoObject sensorcalibrationinfoobject = item as TQSensorCalibrationInfoObject;
                            if (sensorcalibrationinfoobject != null) {
                                sensorcalibrationids.Add(sensorcalibrationinfoobject.ID);
                            }
                        }
                    }
                    foreach (Guid id in sensorcalibrationids) {
                        SynchronizeObject.Instance.TQSensorCalibrationsList.Delete(id);
                    }
                    break;
                case DataTypes.TQSensor:
                    foreach (DatabaseBaseObject item in SynchronizeObject.Instance.SelectedItems) {
                        TQSensorObject sensorobject = item as TQSensorObject;
                        if (sensorobject != null) {
                            SynchronizeObject.Instance.TQSensorsList.Delete(sensorobject.SensorID);
                        }
                    }
                    break;
                case DataTypes.ProfilerMeasurement:
                    var profilermeasurementids = new List<Guid>();
                    foreach (DatabaseBaseObject item in SynchronizeObject.Instance.SelectedItems) {
                        ProfilerMeasurementObject measurementobject = item as ProfilerMeasurementObject;
                        if (measurementobject != null) {
                            profilermeasurementids.Add(measurementobject.ID);
                        } else {
                            ProfilerMeasurementInfoObject measurementinfoobject = item as ProfilerMeasurementInfoObject;
                            if (measurementinfoobject != null) {
                                profilermeasurementids.Add(measurementinfoobject.ID);
                            }
                        }
                    }
                    foreach (Guid id in profilermeasurementids) {
                        SynchronizeObject.Instance.ProfilerMeasurementsList.Delete(id);
                    }
                    break;
                case DataTypes.ProfilerProfile:
                    var profilerprofileids = new List<Guid>();
                    foreach (DatabaseBaseObject item in SynchronizeObject.Instance.SelectedItems) {
                        ProfilerProfileObject profileobject = item as ProfilerProfileObject;
                        if (profileobject != null) {
                            profilerprofileids.Add(profileobject.ID);
                        } else {
                            ProfilerProfileInfoObject profileinfoobject = item as ProfilerProfileInfoObject;
                            if (profileinfoobject != null) {
                                profilerprofileids.Add(profileinfoobject.ID);
                            }
                        }
                    }
                    foreach (Guid id in profilerprofileids) {
                        SynchronizeObject.Instance.ProfilerProfilesList.Delete(id);
                    }
                    break;
                case DataTypes.Station:
                    foreach (DatabaseBaseObject item in SynchronizeObject.Instance.SelectedItems) {
                        if (item is DatabaseStationObject) {
                            SynchronizeObject.Instance.StationsList.Delete((item as DatabaseStationObject).StationID, false);
                        }
                    }
                    break;
            }
            SynchronizeObject.Instance.SelectedItems.Clear();
            return 0;
        }

        /// <summary>
        /// Identifies what kind of XML a stream holds by trying the loaders in turn (TQ measurement
        /// info, calibration setup info, sensor calibration info, station, sensor) and returning
        /// the first object whose loader returns 0. The order decides the result when more than one
        /// loader would accept the content. Profiler types are not tried, every attempt reads the
        /// same stream instance, and null means no loader accepted it.
        /// </summary>
        public static DatabaseBaseObject DataTypeFromStream(MemoryStream stream)
        {
            DatabaseBaseObject databasebaseobject = new TQMeasurementInfoObject();
            if(XmlTQMeasurementLoad.LoadMeasurementInfoXmlStream(stream, databasebaseobject as TQMeasurementInfoObject).Equals(0)) {
                return databasebaseobject;
            }
            databasebaseobject = new TQCalibrationSetupInfoObject();
            if (XmlTQCalibrationSetupLoad.LoadCalibrationSetupInfoXmlStream(stream, databasebaseobject as TQCalibrationSetupInfoObject).Equals(0)) {
                return databasebaseobject;
            }
            databasebaseobject = new TQSensorCalibrationInfoObject();
            if (XmlTQSensorCalibrationLoad.LoadSensorCalibrationInfoXmlStream(stream, databasebaseobject as TQSensorCalibrationInfoObject).Equals(0)) {
                return databasebaseobject;
            }
            databasebaseobject = new DatabaseStationObject();
            if (XmlDatabaseStationLoad.LoadStationXmlStream(stream, databasebaseobject as DatabaseStationObject).Equals(0)) {
                return databasebaseobject;
            }
            databasebaseobject = new TQSensorObject();
            if (XmlTQSensorLoad.LoadSensorXmlStream(stream, databasebaseobject as TQSensorObject).Equals(0)) {
                return databasebaseobject;
            }
            return null;
        }

        #endregion

        #region

        /// <summary>
        /// Computes the path of an item's XML file in the database. Full objects use their own
        /// helper. For info objects, a station set on the item wins; otherwise folderstation is
        /// passed on, and every caller here passes false. Unknown data object types yield null,
        /// which CheckStationPresent reads as a missing station and OverwriteItems uses to drop the
        /// item.
        /// </summary>
        private static String Filename(SynchronizeItemObject item, Boolean folderstation)
        {
            var measurement = item.DataObject as TQMeasurementObject;
            if (measurement != null) {
                return XmlTQMeasurementHelper.XmlFilename(measurement);
            }
            var measurementinfo = item.DataObject as TQMeasurementInfoObject;
            if (measurementinfo != null) {
                if(item.Station == null) {
                    return XmlTQMeasurementHelper.XmlFilename(measurementinfo, folderstation);
                }
                return XmlTQMeasurementHelper.XmlFilename(measurementinfo, item.Station);
            }
            var calibrationsetup = item.DataObject as TQCalibrationSetupObject;
            if (calibrationsetup != null) {
                return XmlTQCalibrationSetupHelper.XmlFilename(calibrationsetup);
            }
            var calibrationsetupinfo = item.DataObject as TQCalibrationSetupInfoObject;
            if (calibrationsetupinfo != null) {
                if (item.Station == null) {
                    return XmlTQCalibrationSetupHelper.XmlFilename(calibrationsetupinfo, folderstation);
                }
                return XmlTQCalibrationSetupHelper.XmlFilename(calibrationsetupinfo, item.Station);
            }
            var sensorcalibration = item.DataObject as TQSensorCalibrationObject;
            if (sensorcalibration != null) {
                return XmlTQSensorCalibrationHelper.XmlFilename(sensorcalibration);
            }
            var sensorcalibrationinfo = item.DataObject as TQSensorCalibrationInfoObject;
            if (sensorcalibrationinfo != null) {
                if (item.Station == null) {
                    return XmlTQSensorCalibrationHelper.XmlFilename(sensorcalibrationinfo, folderstation);
                }
                return XmlTQSensorCalibrationHelper.XmlFilename(sensorcalibrationinfo, item.Station);
            }
            var sensor = item.DataObject as TQSensorObject;
            if (sensor != null) {
                return XmlTQSensorHelper.XmlFilename(sensor);
            }
            var profilermeasurement = item.DataObject as ProfilerMeasurementObject;
            if (profilermeasurement != null) {
                return XmlProfilerMeasurementHelper.XmlFilename(profilermeasurement);
            }
            var profilermeasurementinfo = item.DataObject as ProfilerMeasurementInfoObject;
            if (profilermeasurementinfo != null) {
                if (item.Station == null) {
                    return XmlProfilerMeasurementHelper.XmlFilename(profilermeasurementinfo, folderstation);
                }
                return XmlProfilerMeasurementHelper.XmlFilename(profilermeasurementinfo, item.Station);
            }
            var profilerprofile = item.DataObject as ProfilerProfileObject;
            if (profilerprofile != null) {
                return XmlProfilerProfileHelper.XmlFilename(profilerprofile);
            }
            var profilerprofileinfo = item.DataObject as ProfilerProfileInfoObject;
            if (profilerprofileinfo != null) {
                if (item.Station == null) {
                    return XmlProfilerProfileHelper.XmlFilename(profilerprofileinfo, folderstation);
                }
                return XmlProfilerProfileHelper.XmlFilename(profilerprofileinfo, item.Station);
            }
            var station = item.DataObject as DatabaseStationObject;
            if (station != null) {
                return XmlDatabaseStationHelper.XmlFilename(station);
            }
            return null;
        }

        /// <summary>
        /// Collects the picture paths that belong to an item: the data picture and the station
        /// picture for TQ and profiler measurements, and the station's own picture for a station
        /// item; other types get an empty list. A station set on the item takes precedence over the
        /// one stored in the measurement. Empty paths are left out, but existence is not checked
        /// here.
        /// </summary>
        private static List<String> Pictures(SynchronizeItemObject item) 
        {
            var list = new List<String>();
            DatabaseStationObject stationobject = item.Station;
            DatabaseStationInfoObject stationinfoobject = DatabaseStationHelper.CopyStationInfo(item.Station);
            var measurementobject = item.DataObject as TQMeasurementObject;
            if (measurementobject != null) {
                if (stationobject == null) {
                    stationobject = measurementobject.MeasurementSetup.Station;
                }
                String picture = PictureHelpers.DataFilename(stationobject, measurementobject.MeasurementSetup.PictureBase, false);
                if (!String.IsNullOrEmpty(picture)) {
                    list.Add(picture);
                }
                picture = PictureHelpers.DataFilename(stationobject, stationobject.PictureFile, false);
                if (!String.IsNullOrEmpty(picture)) {
                    list.Add(picture);
                }
            } else {
                var measurementinfoobject = item.DataObject as TQMeasurementInfoObject;
                if (measurementinfoobject != null) {
                    if (stationinfoobject == null) {
                        stationinfoobject = measurementinfoobject.MeasurementSetupInfo.StationInfo;
                    }
                    String picture = PictureHelpers.DataFilename(stationinfoobject, measurementinfoobject.MeasurementSetupInfo.PictureBase);
                    if (!String.IsNullOrEmpty(picture)) {
                        list.Add(picture);
                    }
                    picture = PictureHelpers.DataFilename(stationinfoobject, stationinfoobject.PictureBase);
                    if (!String.IsNullOrEmpty(picture)) {
                        list.Add(picture);
                    }
                }
                else {
                    var profilermeasurementobject = item.DataObject as ProfilerMeasurementObject;
                    if (profilermeasurementobject != null) {
                        if (stationobject == null) {
                            stationobject = profilermeasurementobject.Station;
                        }
                        String picture = PictureHelpers.DataFilename(stationobject, profilermeasurementobject.PictureBase, false);
                        if (!String.IsNullOrEmpty(picture)) {
                            list.Add(picture);
                        }
                        picture = PictureHelpers.DataFilename(stationobject, stationobject.PictureFile, false);
                        if (!String.IsNullOrEmpty(picture)) {
                            list.Add(picture);
                        }
                    } else {
                        var profilermeasurementinfoobject = item.DataObject as ProfilerMeasurementInfoObject;
                        if (profilermeasurementinfoobject != null) {
                            if (stationinfoobject == null) {
                                stationinfoobject = profilermeasurementinfoobject.StationInfo;
                            }
                            String picture = PictureHelpers.DataFilename(stationinfoobject, profilermeasurementinfoobject.Picture);
                            if (!String.IsNullOrEmpty(picture)) {
                                list.Add(picture);
                            }
                            picture = PictureHelpers.DataFilename(stationinfoobject, stationinfoobject.PictureBase);
                            if (!String.IsNullOrEmpty(picture)) {
                                list.Add(picture);
                            }
                        } else {
                            var stationobject2 = item.DataObject as DatabaseStationObject;
                            if (stationobject2 != null) {
                                String picture = PictureHelpers.DataFilename(stationobject2, stationobject2.Picture, false);
                                if (!String.IsNullOrEmpty(picture)) {
                                    list.Add(picture);
                                }
                            }
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Builds the path a picture would have if it lay next to the item's source file. Example:
        /// item "D:\in\m1.xml" and picture "C:\Data\Pictures\S1\p.jpg" give "D:\in\p.jpg".
        /// </summary>
        private static String PictureSource(SynchronizeItemObject item, String filename)
        {
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(item.FileName), Path.GetFileName(filename));
        }

        /// <summary>
        /// Maps the source path of a TQ measurement or station to the parallel pictures folder by
        /// replacing the Measurements or Stations segment, then takes the picture's file name.
        /// Example: "D:\TQ\Data\Measurements\S1\m1.xml" with picture "p.jpg" gives
        /// "D:\TQ\Data\Pictures\S1\p.jpg". The segments are matched with backslashes only, and
        /// other types or paths without the segment give null.
        /// </summary>
        private static String PictureTQSource(SynchronizeItemObject item, String filename)
        {
            switch (DataType(item.DataObject)) {
                case DataTypes.TQMeasurement:
                    String fn = item.FileName;
                    if (fn.Contains("TQ\\Data\\Measurements")) {
                        fn = fn.Replace("TQ\\Data\\Measurements", "TQ\\Data\\Pictures");
                        fn = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fn), Path.GetFileName(filename));
                        return fn;
                    }
                    break;
                case DataTypes.Station:
                    fn = item.FileName;
                    if (fn.Contains("TQ\\Data\\Stations")) {
                        fn = fn.Replace("TQ\\Data\\Stations", "TQ\\Data\\Pictures");
                        fn = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fn), Path.GetFileName(filename));
                        return fn;
                    }
                    break;
            }
            return null;
        }

        #endregion
    }
}

/*
 * Validates and saves a station through a fixed chain of checks, exports station files to a folder
 * or a zip, and imports station files or zips into the shared station list. SaveStationAsync runs
 * CheckParameters, then CheckConnectionsAsync, CheckDevicesAsync and CheckOverwriteAsync in that
 * order. Each step either stops with an error code after alerting or asking the user, or hands the
 * station to the next step. Only Save writes a station and adds it to StationsListObject.Instance.
 * Import collects station files, lets the user import all of them or only new ones, and deletes
 * the temp directory on every exit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;
using Commander.Core.Stations.Helper.Constants;
using Commander.Core.Stations.Helper.Xml;
using Commander.Core.Stations.Models;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Services;
using File = System.IO.File;

namespace Commander.Core.Stations.Helper.Station
{
  /// <summary>
  /// Holds only static methods and no fields of its own; all shared state lives in
  /// StationsListObject.Instance and ConfigObject.Instance, and the user-interaction and file
  /// services are resolved from Mvx.IoCProvider at each call.
  /// </summary>
  public class StationsAsyncHelper
  {
    #region Save

    /// <summary>
    /// Returns ERR_STATION_STATION_INVALID when a required field is empty, ERR_CANCEL when the user
    /// backs out of a prompt, ERR_STATION_STATION_EXISTS on a duplicate, and otherwise the code
    /// from station.Save. Save adds the station to the list only when that code is 0.
    /// </summary>
    public static async Task<int> SaveStationAsync(StationObject station)
    {
      bool ok = CheckParameters(station);
      if (!ok) return ErrorConstants.ERR_STATION_STATION_INVALID;

      return await CheckConnectionsAsync(station);
    }

    /// <summary>
    /// Shows one alert for the first empty field and returns false. The station number is checked
    /// only for Logger stations and before the label, so a Logger with both fields empty reports
    /// only the number.
    /// </summary>
    private static bool CheckParameters(StationObject station)
    {
      if (station.Type == StationType.Logger)
      {
        if (String.IsNullOrEmpty(station.StationNumber))
        {
          var lngMng = LanguageMng.Instance;
          var message =
              String.Format(lngMng.GetString("MsgBaseParameterInvalid"), lngMng.GetString("StationNumber"));

          Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(message, null, "", lngMng.GetString("ButtonOk"));
          return false;
        }
      }
      // label for all stations
      if (String.IsNullOrEmpty(station.Label))
      {
        var lngMng = LanguageMng.Instance;
        var message =
            String.Format(lngMng.GetString("MsgBaseParameterInvalid"), lngMng.GetString("StationLabel"));

        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(message, null, "", lngMng.GetString("ButtonOk"));
        return false;
      }

      return true;
    }

    /// <summary>
    /// An empty connection list is allowed only after the user confirms. A station with at least
    /// one connection goes on to CheckDevicesAsync without any prompt.
    /// </summary>
    private static async Task<int> CheckConnectionsAsync(StationObject station)
    {
      if (station.ConnectionList.ConnectionObjects.Count < 1)
      {
        var lngMng = LanguageMng.Instance;
        var message = lngMng.GetString("MsgStationNoConnectionSelected") + Environment.NewLine +
                      lngMng.GetString("MsgBaseContinue");
        bool yesSave = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(message,
            lngMng.GetString("MsgTitleWarning"), lngMng.GetString("ButtonOk"), lngMng.GetString("ButtonCancel"));

        if (yesSave) return await CheckDevicesAsync(station);
        return ErrorConstants.ERR_CANCEL;
      }

      return await CheckDevicesAsync(station);
    }

    private static async Task<int> CheckDevicesAsync(StationObject station)
    {
      // With no devices there is nothing to match, so the MelvatoID check is skipped.
      if (station.DeviceList.Devices.Count > 0)
      {
        // Linear search for a device that carries the station's own MelvatoID. For example,
        // station 42 with devices 7 and 42 finds a match and skips the prompt.
        var found = false;
        foreach (var stationDevice in station.DeviceList.Devices)
        {
          if (station.MelvatoID.Equals(stationDevice.MelvatoID))
          {
            found = true;
            break;
          }
        }

        if (!found)
        {
          var lngMng = LanguageMng.Instance;
          // D8 pads the ID with leading zeros to eight digits, so 42 is shown as 00000042.
          var message = String.Format(lngMng.GetString("MsgStationMelvatoIDNotInDevices"),
                  station.MelvatoID.ToString("D8"));

          var response = await Mvx.IoCProvider.Resolve<IUserInteraction>()
                                  .ConfirmThreeButtonsAsync(message, lngMng.GetString("MsgTitleConfirmation"),
                                      lngMng.GetString("ButtonClear"), lngMng.GetString("ButtonOverwrite"),
                                      lngMng.GetString("ButtonCancel"));
          switch (response)
          {
            case ConfirmThreeButtonsResponse.Yes:
              // Yes is the Clear button, so the device list is emptied and the station keeps its
              // own MelvatoID.
              station.DeviceList.Clear();
              return await CheckOverwriteAsync(station);
            case ConfirmThreeButtonsResponse.No:
              // No is the Overwrite button, so the station takes the MelvatoID of the first
              // device. Devices is not empty here because of the Count check above.
              station.MelvatoID = station.DeviceList.Devices[0].MelvatoID;
              return await CheckOverwriteAsync(station);
            case ConfirmThreeButtonsResponse.Cancel:
            default:
              return ErrorConstants.ERR_CANCEL;
          }
        }
      }

      return await CheckOverwriteAsync(station);
    }

    /// <summary>
    /// Duplicate rules differ by type: Logger stations are matched on station number and MelvatoID,
    /// all other stations on MelvatoID alone.
    /// </summary>
    private static async Task<int> CheckOverwriteAsync(StationObject station)
    {
      if (station.Type == StationType.Logger) return await CheckOverwriteLoggerAsync(station);
      return await CheckOverwriteNotLoggerAsync(station);
    }

    /// <summary>
    /// Scans every other station once to collect flags, then decides between blocking the save,
    /// asking to overwrite, offering new-or-overwrite, or saving directly.
    /// </summary>
    private static async Task<int> CheckOverwriteLoggerAsync(StationObject station)
    {
      var foundSamestationNumberOfferNew = false;
      var foundSamesommerIDNoChanging = false;
      // Set when another station uses the same number; _stationdefaultid then keeps the ID of such
      // a station whose StationID equals its StationNumber.
      var _stationnumberexists = false;
      var _stationdefaultid = Guid.Empty;
      var foundSameLabel = false;
      foreach (var stationObject in StationsListObject.Instance.Stations)
      {
        if (station.ID != stationObject.ID)
        {
          // Same number and same MelvatoID on another station is an exact duplicate and always
          // blocks saving. All comparisons here ignore case.
          if (station.StationNumber.ToUpper() == stationObject.StationNumber.ToUpper() &&
              station.MelvatoID == stationObject.MelvatoID)
          {
            foundSamesommerIDNoChanging = true;
          }

          if (station.StationNumber.ToUpper() == stationObject.StationNumber.ToUpper())
          {
            _stationnumberexists = true;
            // A StationID equal to the station number, ignoring case, is treated as the plain
            // default ID. For example, number "A1" with StationID "a1" matches.
            if (stationObject.StationID.ToUpper() == stationObject.StationNumber.ToUpper())
            {
              _stationdefaultid = stationObject.ID;
            }
          }

          if (station.Label.ToUpper() == stationObject.Label.ToUpper())
          {
            foundSameLabel = true;
          }
        }
      }

      var lngMng = LanguageMng.Instance;
      var okSave = false;
      // This branch handles editing the currently selected station; the else branch handles any
      // other station, such as a new one.
      if (station.ID == StationsListObject.Instance.SelectedID)
      {
        if (foundSamesommerIDNoChanging)
        {
          Mvx.IoCProvider.Resolve<IUserInteraction>()
             .Alert(lngMng.GetString("MsgStationExistsNoSaving"),
                 null, lngMng.GetString("MsgTitleError"), lngMng.GetString("ButtonOk"));
          return ErrorConstants.ERR_STATION_STATION_EXISTS;
        }

        // Number and MelvatoID are unchanged from the selected station, so saving is a plain
        // overwrite once the label is unique.
        if (station.StationNumber.ToUpper() ==
            StationsListObject.Instance.SelectedStation.StationNumber.ToUpper() &&
            station.MelvatoID == StationsListObject.Instance.SelectedStation.MelvatoID)
        {
          if (foundSameLabel)
          {
            Mvx.IoCProvider.Resolve<IUserInteraction>()
               .Alert(String.Format(lngMng.GetString("MsgBaseParameterInvalid"), lngMng.GetString("StationLabel")),
                   null, lngMng.GetString("MsgTitleError"), lngMng.GetString("ButtonOk"));
            return ErrorConstants.ERR_STATION_STATION_EXISTS;
          }

          okSave = true;
        }
        else if (station.StationNumber.ToUpper() ==
                 StationsListObject.Instance.SelectedStation.StationNumber.ToUpper() ||
                 station.MelvatoID == StationsListObject.Instance.SelectedStation.MelvatoID)
        {
          // Exactly one of number or MelvatoID changed here, because the case with both unchanged
          // was handled above. For example, the number is kept and the MelvatoID changes from 5 to
          // 6.
          foundSamestationNumberOfferNew = true;
        }
        else
        {
          // Both number and MelvatoID changed. This is treated as an overwrite of the selected
          // station.
          if (foundSameLabel)
          {
            Mvx.IoCProvider.Resolve<IUserInteraction>()
               .Alert(String.Format(lngMng.GetString("MsgBaseParameterInvalid"), lngMng.GetString("StationLabel")),
                   null, lngMng.GetString("MsgTitleError"), lngMng.GetString("ButtonOk"));
            return ErrorConstants.ERR_STATION_STATION_EXISTS;
          }

          okSave = true;
        }
      }
      else
      {
        // A station that is not selected never gets the overwrite prompt. After these two checks
        // okSave and foundSamestationNumberOfferNew stay false, so it falls through to the direct
        // save at the end.
        if (foundSamesommerIDNoChanging)
        {
          Mvx.IoCProvider.Resolve<IUserInteraction>()
             .Alert(lngMng.GetString("MsgStationExistsNoSaving"),
                 null, lngMng.GetString("MsgTitleError"), lngMng.GetString("ButtonOk"));
          return ErrorConstants.ERR_STATION_STATION_EXISTS;
        }

        if (foundSameLabel)
        {
          Mvx.IoCProvider.Resolve<IUserInteraction>()
             .Alert(String.Format(lngMng.GetString("MsgBaseParameterInvalid"), lngMng.GetString("StationLabel")),
                 null, lngMng.GetString("MsgTitleError"), lngMng.GetString("ButtonOk"));
          return ErrorConstants.ERR_STATION_STATION_EXISTS;
        }
      }

      // here all ok
      if (okSave)
      {
        // The user must confirm the overwrite; Cancel returns ERR_CANCEL and nothing is saved.
        if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(lngMng.GetString("MsgStationExistsOverwrite"),
            lngMng.GetString("MsgTitleConfirmation"), lngMng.GetString("ButtonOk"), lngMng.GetString("ButtonCancel")))
        {
          // A station not yet marked StationIDFull is switched to it when another station with the
          // same number holds that number as its plain default ID. The same rule is repeated
          // before each later Save call in this method.
          if (!station.StationIDFull)
          {
            if (_stationnumberexists && _stationdefaultid != Guid.Empty && _stationdefaultid != station.ID)
            {
              station.StationIDFull = true;
            }
          }

          return Save(station);
        }

        return ErrorConstants.ERR_CANCEL;
      }

      // Reached only when editing the selected station with exactly one of number or MelvatoID
      // changed.
      if (foundSamestationNumberOfferNew)
      {
        if (foundSameLabel)
        {
          Mvx.IoCProvider.Resolve<IUserInteraction>()
             .Alert(String.Format(lngMng.GetString("MsgBaseParameterInvalid"), lngMng.GetString("StationLabel")),
                 null, lngMng.GetString("MsgTitleError"), lngMng.GetString("ButtonOk"));
          return ErrorConstants.ERR_STATION_STATION_EXISTS;
        }

        var response = await Mvx.IoCProvider.Resolve<IUserInteraction>()
                                .ConfirmThreeButtonsAsync(lngMng.GetString("MsgStationExistsOverwriteOrNew"),
                                    lngMng.GetString("MsgTitleConfirmation"), lngMng.GetString("ButtonNew"),
                                    lngMng.GetString("ButtonOverwrite"),
                                    lngMng.GetString("ButtonCancel"));

        switch (response)
        {
          // Yes is the New button. A fresh StationObject is built from
          // StationsListObject.Instance.CopiedStation, given a new ID and an empty FileName,
          // stored back as CopiedStation and saved. The edited station object itself is not saved
          // on this path.
          case ConfirmThreeButtonsResponse.Yes:
            // save as new station will be done
            station = new StationObject();
            station.CopyFrom(StationsListObject.Instance.CopiedStation, false);
            station.ID = Guid.NewGuid();
            station.FileName = "";
            StationsListObject.Instance.CopiedStation = station;
            if (!station.StationIDFull)
            {
              if (_stationnumberexists && _stationdefaultid != Guid.Empty && _stationdefaultid != station.ID)
              {
                station.StationIDFull = true;
              }
            }

            return Save(station);
          // No is the Overwrite button, so the edited station is saved under its existing ID.
          case ConfirmThreeButtonsResponse.No:
            if (!station.StationIDFull)
            {
              if (_stationnumberexists && _stationdefaultid != Guid.Empty && _stationdefaultid != station.ID)
              {
                station.StationIDFull = true;
              }
            }

            return Save(station);
          case ConfirmThreeButtonsResponse.Cancel:
          default:
            return ErrorConstants.ERR_CANCEL;
        }
      }

      // Direct save for a station that is not selected and passed the duplicate and label checks;
      // the full-ID rule applies first.
      if (!station.StationIDFull)
      {
        if (_stationnumberexists && _stationdefaultid != Guid.Empty && _stationdefaultid != station.ID)
        {
          station.StationIDFull = true;
        }
      }

      return Save(station);
    }

    /// <summary>
    /// Only other non-Logger stations are compared, so a station here may share a MelvatoID or a
    /// label with a Logger station.
    /// </summary>
    private static async Task<int> CheckOverwriteNotLoggerAsync(StationObject station)
    {
      var foundSameMelvatoID = false;
      var foundSameLabel = false;
      foreach (var stationObject in StationsListObject.Instance.Stations)
      {
        if (station.ID != stationObject.ID && stationObject.Type != StationType.Logger)
        {
          if (station.MelvatoID.Equals(stationObject.MelvatoID))
          {
            foundSameMelvatoID = true;
          }

          if (station.Label.ToUpper() == stationObject.Label.ToUpper())
          {
            foundSameLabel = true;
          }
        }
      }

      var lngMng = LanguageMng.Instance;
      var okSave = false;
      if (station.ID == StationsListObject.Instance.SelectedID)
      {
        if (foundSameMelvatoID)
        {
          Mvx.IoCProvider.Resolve<IUserInteraction>()
             .Alert(lngMng.GetString("MsgStationExistsNoSaving"),
                 null, lngMng.GetString("MsgTitleError"), lngMng.GetString("ButtonOk"));
          return ErrorConstants.ERR_STATION_STATION_EXISTS;
        }

        // Both this branch and the else branch end the same way: an already used label blocks the
        // save, and a unique label leads to the overwrite prompt.
        if (station.MelvatoID.Equals(StationsListObject.Instance.SelectedStation.MelvatoID))
        {
          if (foundSameLabel)
          {
            Mvx.IoCProvider.Resolve<IUserInteraction>()
               .Alert(String.Format(lngMng.GetString("MsgBaseParameterInvalid"), lngMng.GetString("StationLabel")),
                   null, lngMng.GetString("MsgTitleError"), lngMng.GetString("ButtonOk"));
            return ErrorConstants.ERR_STATION_STATION_EXISTS;
          }

          okSave = true;
        }
        else
        {
          // sommerid has changed
          if (foundSameLabel)
          {
            Mvx.IoCProvider.Resolve<IUserInteraction>()
               .Alert(String.Format(lngMng.GetString("MsgBaseParameterInvalid"), lngMng.GetString("StationLabel")),
                   null, lngMng.GetString("MsgTitleError"), lngMng.GetString("ButtonOk"));
            return ErrorConstants.ERR_STATION_STATION_EXISTS;
          }

          okSave = true;
        }
      }
      else
      {
        // new station
        if (foundSameMelvatoID)
        {
          Mvx.IoCProvider.Resolve<IUserInteraction>()
             .Alert(lngMng.GetString("MsgStationExistsNoSaving"),
                 null, lngMng.GetString("MsgTitleError"), lngMng.GetString("ButtonOk"));
          return ErrorConstants.ERR_STATION_STATION_EXISTS;
        }

        if (foundSameLabel)
        {
          Mvx.IoCProvider.Resolve<IUserInteraction>()
             .Alert(String.Format(lngMng.GetString("MsgBaseParameterInvalid"), lngMng.GetString("StationLabel")),
                 null, lngMng.GetString("MsgTitleError"), lngMng.GetString("ButtonOk"));
          return ErrorConstants.ERR_STATION_STATION_EXISTS;
        }
      }

      // Only the selected station reaches the overwrite prompt; any other station that passed the
      // checks is saved at once.
      if (okSave)
      {
        if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(lngMng.GetString("MsgStationExistsOverwrite"),
            lngMng.GetString("MsgTitleConfirmation"), lngMng.GetString("ButtonOk"), lngMng.GetString("ButtonCancel")))
          return Save(station);
        return ErrorConstants.ERR_CANCEL;
      }

      return Save(station);
    }

    /// <summary>
    /// Adds the station to the list only when station.Save returns 0, and passes any other code
    /// straight back to the caller.
    /// </summary>
    private static int Save(StationObject station)
    {
      int ok = station.Save();
      if (ok == 0)
      {
        StationsListObject.Instance.AddStation(station);
      }

      return ok;
    }

    #endregion

    #region Export

    /// <summary>
    /// Returns -17 for an empty list, an empty folder name or a missing folder, and 0 once the loop
    /// has run.
    /// </summary>
    public static int ExportStationsFolder(ObservableCollection<StationObject> stations, string folder)
    {
      if (stations.Count == 0) return -17;
      if (string.IsNullOrEmpty(folder)) return -17;
      if (!FileHelper.FolderExists(folder)) return -17;

      foreach (var stationObject in stations)
      {
        var filename = stationObject.FileName;
        // Only files whose type is a station XML file are copied; each copy keeps its file name
        // inside the target folder.
        if (FileTypesHelper.FileType(filename) != FileTypes.XmlStation) continue;

        var targetFilename = Path.Combine(folder, Path.GetFileName(filename));
        FileHelper.TryCopy(filename, targetFilename, true);
      }

      return 0;
    }

    /// <summary>
    /// Updates the zip in place: entries whose names match a station file name are removed first,
    /// then all station files are added. Returns -17 for an empty list, -16 for an empty zip name,
    /// -19 when the path is not a zip file, -18 when removing or adding fails, and 0 otherwise.
    /// </summary>
    public static int ExportStationsZip(ObservableCollection<StationObject> stations, string zipfile)
    {
      if (stations.Count == 0) return -17;
      if (string.IsNullOrEmpty(zipfile)) return -16;

      if (FileTypesHelper.FileType(zipfile) != FileTypes.Zip)
      {
        // it is not a zip file as selected file, no further action
        return -19;
      }

      var fileFunctions = Mvx.IoCProvider.Resolve<IFileFunctions>();
      var filesInZip = fileFunctions.FilesOfZipFile(zipfile);

      var filenames = new List<string>();
      var filesToRemove = new List<string>();
      foreach (var stationObject in stations)
      {
        var filename = stationObject.FileName;
        filenames.Add(filename);
        // Matching uses the bare file name, so a station at dir/s1.xml matches a zip entry named
        // s1.xml. Unlike the folder export, every station's file is added without a type check.
        if (filesInZip.Contains(Path.GetFileName(filename)))
          filesToRemove.Add(Path.GetFileName(filename));
      }

      // delete existing files in zip
      if (!fileFunctions.RemoveFilesFromZipFile(zipfile, filesToRemove)) return -18;

      // add files again to zip
      if (!fileFunctions.AddFilesToZipFile(zipfile, filenames, true)) return -18;

      return 0;
    }

    #endregion

    #region Import

    /// <summary>
    /// Returns the folder of the first file that imported successfully, or null when no files were
    /// given, the user cancelled, or no file imported.
    /// </summary>
    public static async Task<string> ImportStationsAsync(List<string> files)
    {
      string folder = null;
      try
      {
        if (files == null) return null;
        if (files.Count() == 0) return null;

        var allfilenames = ImportStationFilenames(files);
        var newfilenames = ImportNewStationFilenames(allfilenames);
        // Equal counts mean no file matched an existing station, so no prompt is needed. For
        // example, 3 files with 3 new ones import directly, while 3 files with 2 new ones ask the
        // user.
        if (allfilenames.Count == newfilenames.Count)
        {
          // all files are new, ok to import
          ImportFiles(allfilenames, out folder);
        }
        else
        {
          var lngMng = LanguageMng.Instance;
          var response = await Mvx.IoCProvider.Resolve<IUserInteraction>()
                              .ConfirmThreeButtonsAsync(lngMng.GetString("QstOverwriteImportStations"),
                                  lngMng.GetString("MsgTitleConfirmation"), lngMng.GetString("ButtonYes"),
                                  lngMng.GetString("ButtonNo"),  lngMng.GetString("ButtonCancel"));
          switch (response)
          {
            // Yes imports every file, and stations that already exist are updated; No imports only
            // the new files.
            case ConfirmThreeButtonsResponse.Yes:
              ImportFiles(allfilenames, out folder);
              break;
            case ConfirmThreeButtonsResponse.No:
              ImportFiles(newfilenames, out folder);
              break;
            case ConfirmThreeButtonsResponse.Cancel:
            default:
              return null;
          }
        }
      }
      finally
      {
        // Runs on every exit, including the early null returns and any exception, and removes the
        // folders extracted from zips. Stations imported before an exception stay in the station
        // list.
        FileHelper.DeleteFolder(ConfigObject.Instance.TempDirectory, true);
      }

      if (!string.IsNullOrEmpty(folder)) return folder;

      return null;
    }

    /// <summary>
    /// returns all stationfilenames from import files
    ///   for zip file all stations of zipfile are returned
    ///   for station file the station within will be checked if it is station or other file
    /// </summary>
    /// <param name="files"></param>
    /// <returns>list of station filenames</returns>
    private static List<string> ImportStationFilenames(List<string> files)
    {
      var allfilenames = new List<string>();
      // Every read of TempDirectory empties it, so it is read once for all zip files.
      var tempDirectory = ConfigObject.Instance.TempDirectory;

      foreach (var filename in files)
      {
        var filetype = FileTypesHelper.FileType(filename);
        switch (filetype)
        {
          case FileTypes.XmlStation:
            allfilenames.Add(filename);
            break;
          // Each zip file is extracted into its own folder below the temp directory, and every
          // station file found there is collected.
          case FileTypes.Zip:
            // The Guid in N format is 32 hex digits without hyphens, so each zip gets its own
            // folder name.
            var folderStation = Path.Combine(tempDirectory, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folderStation);
            var fileFunctions = Mvx.IoCProvider.Resolve<IFileFunctions>();
            if (fileFunctions.ExtractZipFile(filename, folderStation))
            {
              var stationfilenames = FileHelper.GetFilesIn(folderStation);
              foreach (var stationfilename in stationfilenames)
              {
                var ft = FileTypesHelper.FileType(stationfilename);
                if (ft == FileTypes.XmlStation) allfilenames.Add(stationfilename);
              }
            }

            break;
        }
      }

      return allfilenames;
    }

    /// <summary>
    /// A file counts as new when StationsHelper.StationOfFileName returns null for it.
    /// </summary>
    private static List<string> ImportNewStationFilenames(List<string> filenames)
    {
      var newstationfilenames = new List<string>();

      foreach (var filename in filenames)
      {
        var station = StationsHelper.StationOfFileName(filename);
        if (station == null) newstationfilenames.Add(filename);
      }

      return newstationfilenames;
    }

    private static bool ImportFiles(List<string> filenames, out string folder)
    {
      folder = null;

      // folder is set only by the first successful import and kept after that; files that fail to
      // import are skipped without a message.
      foreach (var filename in filenames)
        if (ImportFile(filename))
          if (string.IsNullOrEmpty(folder))
            folder = Path.GetDirectoryName(filename);

      return true;
    }

    /// <summary>
    /// Returns true only when both loading and saving return 0. A station whose ID is already in
    /// StationObjects has its existing entry updated with CopyFrom instead of being replaced.
    /// </summary>
    private static bool ImportFile(string filename)
    {
      var station = new StationObject();
      if (XmlStationLoad.LoadStationXmlFile(filename, station) == 0)
      {
        if (station.Save() == 0)
        {
          if (!StationsListObject.Instance.StationObjects.ContainsKey(station.ID))
          {
            StationsListObject.Instance.StationObjects.Add(station.ID, station);
          }
          else
          {
            StationsListObject.Instance.StationObjects[station.ID].CopyFrom(station, false);
          }

          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Same flow as the file-name overload but reads from a stream, returning 0 on success and -100
    /// when loading or saving fails.
    /// </summary>
    public static int ImportFile(Stream stream)
    {
      var station = new StationObject();
      if (XmlStationLoad.LoadStationXmlFile(stream, station) == 0)
      {
        if (station.Save() == 0)
        {
          if (!StationsListObject.Instance.StationObjects.ContainsKey(station.ID))
          {
            StationsListObject.Instance.StationObjects.Add(station.ID, station);
          }
          else
          {
            StationsListObject.Instance.StationObjects[station.ID].CopyFrom(station, false);
          }

          return 0;
        }
      }

      return -100;
    }

    #endregion
  }
}

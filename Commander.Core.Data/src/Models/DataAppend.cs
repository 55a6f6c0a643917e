using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Data.Helper.Append;
using Commander.Core.Data.Helper.File;
using Commander.Core.Data.Helper.Archive;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Data.Models;
using System.IO;
using Melvato.Core.Common.Helpers.File;
using Commander.Core.Stations.Models;

namespace Commander.Core.Data.Models
{
    /// <summary>
    /// Imports CSV data files into a station's archive. Results are ErrorManager codes returned as
    /// ints.
    /// </summary>
    public class DataAppend
    {
        #region Public Methods

        /// <summary>
        /// Append manual given data file
        /// </summary>
        /// <param name="filename">Data file name</param>
        /// <returns>Operation result</returns>
        public static int AppendManual(string filename)
        {
            StationObject _station = null;

            // Station ID, serial and date/time are read from the file; the station is looked up by
            // ID and serial.
            if (DataFileHelper.StationInfoFromFile(filename, out string _stationid, out uint _serial, out string _datetime))
            {
                _station = StationsHelper.StationOfStationID(_stationid, _serial);
            }

            // Covers both an unreadable header and a station that is not configured.
            if (_station == null)
                return (int)ErrorManager.StationNotExists;

            // Append is refused unless the station's setup file exists.
            if (!DataSetup.CheckSetupFile(_station))
                return (int)ErrorManager.SetupFileNotCreated;

            // If setup files doesn't correspond to the station
            if (!DataSetup.CheckSetupHash(_station))
                DataSetup.SaveSetupFile(filename, _station);

            // Append
            return Append(filename, _station);
        }

        /// <summary>
        /// Import all valid data files from a given folder path
        /// </summary>
        /// <param name="folderpath">Folder path</param>
        /// <param name="importedfiles">imported files</param>
        /// <param name="invalidfiles">invalid files</param>
        /// <returns>Operation result</returns>
        public static int ImportFolder(string folderpath, out List<string> importedfiles, out List<string> invalidfiles)
        {
            importedfiles = new List<string>();
            invalidfiles = new List<string>();

            // The output lists are created before this check, so callers get empty lists, not
            // null, even on failure.
            if (!FileHelper.FolderExists(folderpath))
                return (int)ErrorManager.DirectoryNotExists;

            foreach (string _file in FileHelper.GetFilesIn(folderpath))
            {
                // Only .csv files are processed, matched case-insensitively; other files appear in
                // neither list.
                if (string.Compare(Path.GetExtension(_file), ".csv", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Failures are recorded per file by file name only, so one bad file does not
                    // stop the import and the method still returns NoError.
                    if (AppendManual(_file) == (int)ErrorManager.NoError)
                        importedfiles.Add(Path.GetFileName(_file));
                    else
                        invalidfiles.Add(Path.GetFileName(_file));
                }
            }
            return (int)ErrorManager.NoError;
        }

        /// <summary>
        /// Append given data file corresponding to the given setup (logger described by the station object must correspond to the setup)
        /// </summary>
        /// <param name="filename">Data file name</param>
        /// <param name="station">Station Object</param>
        /// <param name="setuphash">Setup hash</param>
        /// <returns></returns>
        public static int AppendData(string filename, StationObject station, ushort setuphash)
        {
            // Update Setup files 
            if (station.DataSetupHash != setuphash)
                DataSetup.SaveSetupFile(filename, station);

            // Append
            return Append(filename, station);
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// First step of append data copy the data file in Commander data file system 
        /// </summary>
        /// <param name="filename">Data file name</param>
        /// <param name="station">Station Object</param>
        /// <returns>operation result</returns>
        static int Append(string filename, StationObject station)
        {
            int _result;

            // The archive target is derived from the station alone, so every append for a station
            // goes to the same archive base name.
            string _archivefilepath = ArchiveHelper.ArchiveBaseFileName(station);
            try
            {
                _result = AppendHelper.Append(filename, _archivefilepath, station);
            }
            catch { return (int)ErrorManager.AppendDataFileError; }

            return _result;
        }

        #endregion
    }
}

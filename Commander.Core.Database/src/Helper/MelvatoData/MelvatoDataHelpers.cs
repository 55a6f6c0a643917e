/*
 * Resolves on-disk folders and file lists for station data under the configured data directory,
 * and maps station references to the registered station objects. Paths are built as data
 * directory, then station folder, then a session folder and a data-type folder chosen by
 * Subfolder. An unsupported session or data type therefore yields null or an empty list rather
 * than a path. Station lookups go through the shared DatabaseListModel station dictionary, keyed
 * by a station ID cut to the maximum ID length.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Helper.Database.Station.Constants;
using Melvato.Core.Common.Helpers;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Program;

namespace Commander.Core.Database.Helper.MelvatoData
{
    public class MelvatoDataHelpers
    {
        #region Folder + Files

        /// <summary>
        /// Returns the matching files from every registered station, or an empty list when
        /// Subfolder gives no folder for this session and data type.
        /// </summary>
        internal static List<string> FileList(ProgramSession programsession, DataTypes datatype)
        {
            var subfolder = Subfolder(programsession, datatype);
            if (!string.IsNullOrEmpty(subfolder))
            {
                return FileList(subfolder);
            }

            return new List<string>();
        }

        private static List<string> FileList(string subfolder)
        {
            var files = new List<string>();
            // A station whose folder for this data type does not exist contributes nothing, so the
            // result can be empty without any error.
            foreach (var x in DatabaseListModel.Instance.StationsList.Stations)
            {
                files.AddRange(StationFileList(x, subfolder));
            }

            return files;
        }

        private static List<string> StationFileList(DatabaseStationObject station, string subfolder)
        {
            var dirpath = Path.Combine(ConfigObject.Instance.MelvatoDataDataDirectory, station.Folder);
            dirpath = Path.Combine(dirpath, subfolder);
            if (FileHelper.FolderExists(dirpath))
            {
                return FileHelper.GetFilesIn(dirpath).ToList();
            }

            return new List<string>();
        }

        internal static List<string> StationFileList(ProgramSession programsession, DataTypes datatype,
            DatabaseStationObject station)
        {
            var subfolder = Subfolder(programsession, datatype);
            return StationFileList(station, subfolder);
        }

        internal static string Folder(DatabaseStationObject station, ProgramSession programsession,
            DataTypes datatype)
        {
            if (station != null)
            {
                return Folder(station.Folder, programsession, datatype);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gives data directory, folder, session folder and data-type folder joined, or null when
        /// folder is empty or the session or data type has no subfolder; for example folder S with
        /// the Profiler session and ProfilerProfile gives the data directory, S, the configured
        /// Profiler session subfolder and the profiles subfolder combined.
        /// </summary>
        internal static string Folder(string folder, ProgramSession programsession, DataTypes datatype)
        {
            if (!string.IsNullOrEmpty(folder))
            {
                var subfolder = Subfolder(programsession, datatype);
                if (!string.IsNullOrEmpty(subfolder))
                {
                    return Path.Combine(Path.Combine(ConfigObject.Instance.MelvatoDataDataDirectory, folder),
                        subfolder);
                }
            }

            return null;
        }

        /// <summary>
        /// Only the Profiler and TQ sessions pick a session folder. The data type is not checked
        /// against the session, so TQ with ProfilerProfile still returns the TQ folder joined to
        /// the profiles folder.
        /// </summary>
        private static string Subfolder(ProgramSession programsession, DataTypes datatype)
        {
            string sesFolder;
            if (programsession == ProgramSession.Profiler)
            {
                sesFolder = ConfigObject.Instance.MelvatoDataRPSubfolder;
            }
            else if (programsession == ProgramSession.TQ)
            {
                sesFolder = ConfigObject.Instance.MelvatoDataTQSubfolder;
            }
            else
            {
                return null;
            }

            string subfolder;
            switch (datatype)
            {
                case DataTypes.TQMeasurement:
                // Profiler measurements share the measurements folder with the tracer measurements.
                case DataTypes.ProfilerMeasurement:
                    subfolder = ConfigObject.Instance.MelvatoDataMeasurementsSubfolder;
                    break;
                case DataTypes.TQCalibrationSetup:
                    subfolder = ConfigObject.Instance.MelvatoDataCalibrationSetupsSubfolder;
                    break;
                case DataTypes.TQSensorCalibration:
                    subfolder = ConfigObject.Instance.MelvatoDataSensorCalibrationsSubfolder;
                    break;
                case DataTypes.ProfilerProfile:
                    subfolder = ConfigObject.Instance.MelvatoDataProfilesSubfolder;
                    break;
                default:
                    return null;
            }

            // This is a relative path only: session folder A and data-type folder B give A/B with
            // the platform separator, and callers prepend the data directory and station folder.
            return Path.Combine(sesFolder, subfolder);
        }

        /// <summary>
        /// Pictures sit directly under the station folder, with no session or data-type level.
        /// </summary>
        internal static string PictureFolder(DatabaseStationObject station)
        {
            return Path.Combine(Path.Combine(ConfigObject.Instance.MelvatoDataDataDirectory, station.Folder),
                ConfigObject.Instance.MelvatoDataPicturesSubfolder);
        }

        #endregion

        #region Station

        /// <summary>
        /// Prefers the registered instance with the same ID, so callers update the shared object.
        /// When the ID is not registered it falls back to the given station, so the result is never
        /// null.
        /// </summary>
        internal static DatabaseStationObject Station(DatabaseStationObject station)
        {
            var result = Station(station.StationID);
            if (result != null)
            {
                return result;
            }

            return station;
        }

        /// <summary>
        /// Unlike the station overload, an unregistered ID gives null here, so callers must check
        /// the result.
        /// </summary>
        internal static DatabaseStationObject Station(DatabaseStationInfoObject stationinfo)
        {
            var result = Station(stationinfo.StationID);
            if (result != null)
            {
                return result;
            }

            return null;
        }

        private static DatabaseStationObject Station(string id)
        {
            // IDs longer than STATION_ID_MAXLENGTH are cut to that length before lookup, so two
            // IDs that differ only beyond that length resolve to the same station; id must not be
            // null.
            if (id.Length > DatabaseStationConstants.STATION_ID_MAXLENGTH)
            {
                id = id.Substring(0, DatabaseStationConstants.STATION_ID_MAXLENGTH);
            }

            if (DatabaseListModel.Instance.StationsList.StationObjects.ContainsKey(id))
            {
                return DatabaseListModel.Instance.StationsList.StationObjects[id];
            }
            else
            {
                return null;
            }
        }

        #endregion
    }
}

/*
 * Builds the full path of a calibration setup's XML file, from either the full object or its info
 * object. Every overload resolves a station or folder and ends in the private overload that takes
 * a folder string, a creation time and an ID. The file name is "CS_", the creation time formatted
 * by ValueHelper.DateTimeToFileISO8601, "_", and the Guid, with an .xml extension. A null or empty
 * folder yields null instead of a path.
 */
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.IO;

namespace Commander.Core.Database.Helper.TQ.CalibrationSetup.Xml
{
    class XmlTQCalibrationSetupHelper
    {
        internal static string XmlFilename(TQCalibrationSetupObject calibrationsetup)
        {
            return XmlFilename(MelvatoDataHelpers.Station(calibrationsetup.Station), calibrationsetup.CreationTime, calibrationsetup.ID);
        }

        internal static string XmlFilename(TQCalibrationSetupInfoObject calibrationsetupinfo)
        {
            return XmlFilename(calibrationsetupinfo, false);
        }

        /// <summary>
        /// When folderstation is true and no station resolves from StationInfo, the folder comes
        /// from StationInfo.Folder instead. In every other case the station, possibly null, goes to
        /// the station overload.
        /// </summary>
        internal static string XmlFilename(TQCalibrationSetupInfoObject calibrationsetupinfo, bool folderstation)
        {
            var station = MelvatoDataHelpers.Station(calibrationsetupinfo.StationInfo);
            if (station == null && folderstation == true)
            {
                return XmlFilename(MelvatoDataHelpers.Folder(calibrationsetupinfo.StationInfo.Folder, ProgramSession.TQ, DataTypes.TQCalibrationSetup), calibrationsetupinfo.CreationTime, calibrationsetupinfo.ID);
            }
            else
            {
                return XmlFilename(station, calibrationsetupinfo.CreationTime, calibrationsetupinfo.ID);
            }
        }

        /// <summary>
        /// Takes the station from the caller rather than resolving it from the info object, so the
        /// same creation time and ID can be placed under a different station's folder.
        /// </summary>
        internal static string XmlFilename(TQCalibrationSetupInfoObject calibrationsetupinfo, Models.Items.Database.DatabaseStationObject station)
        {
            return XmlFilename(station, calibrationsetupinfo.CreationTime, calibrationsetupinfo.ID);
        }

        private static string XmlFilename(Models.Items.Database.DatabaseStationObject station, DateTime creationtime, Guid id)
        {
            return XmlFilename(MelvatoDataHelpers.Folder(station, ProgramSession.TQ, DataTypes.TQCalibrationSetup), creationtime, id);
        }

        private static string XmlFilename(string folder, DateTime creationtime, Guid id)
        {
            if (string.IsNullOrEmpty(folder) == false)
            {
                string str = "CS_" + ValueHelper.DateTimeToFileISO8601(creationtime) + "_" + id;
                str = Path.ChangeExtension(str, ".xml");
                // Creating the folder is a side effect of computing the name, so merely asking for
                // a path creates the directory.
                FileHelper.EnsureFolderExists(folder);
                str = Path.Combine(folder, str);

                //Out
                return str;
            }
            else
            {
                // Returning null leaves the no-folder case to callers, who must check for it
                // before using the path.
                return null;
            }
        }
    }
}

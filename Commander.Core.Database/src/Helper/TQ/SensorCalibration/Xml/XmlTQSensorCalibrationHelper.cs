/*
 * Builds the full path of a sensor calibration's XML file. The public overloads find the station
 * for a calibration object or info and pass it on, and the private overloads turn the station into
 * the TQ calibration folder. The file name is then formed as "SC_" plus the creation time in
 * file-name ISO 8601 form, "_", the calibration GUID and ".xml". The folder is created if it is
 * missing, and null is returned when no folder can be determined.
 */
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.IO;

namespace Commander.Core.Database.Helper.TQ.SensorCalibration.Xml
{
    internal class XmlTQSensorCalibrationHelper
    {
        internal static string XmlFilename(TQSensorCalibrationObject sensorcalibration)
        {
            return XmlFilename(MelvatoDataHelpers.Station(sensorcalibration.Station), sensorcalibration.CreationTime, sensorcalibration.ID);
        }
        /// <summary>
        /// Same as calling with folderstation false, so the StationInfo folder fallback below is
        /// not used.
        /// </summary>
        internal static string XmlFilename(TQSensorCalibrationInfoObject sensorcalibrationinfo)
        {
            return XmlFilename(sensorcalibrationinfo, false);
        }
        internal static string XmlFilename(TQSensorCalibrationInfoObject sensorcalibrationinfo, bool folderstation)
        {
            var station = MelvatoDataHelpers.Station(sensorcalibrationinfo.StationInfo);
            // Only when the station lookup gives null and folderstation is true is the folder
            // taken from StationInfo.Folder; otherwise the lookup result, which may be null, is
            // passed on.
            if(station is null)
            {
                if(folderstation)
                {
                    return XmlFilename(MelvatoDataHelpers.Folder(sensorcalibrationinfo.StationInfo.Folder, ProgramSession.TQ, DataTypes.TQSensorCalibration), sensorcalibrationinfo.CreationTime, sensorcalibrationinfo.ID);
                }
            }

            return XmlFilename(MelvatoDataHelpers.Station(station), sensorcalibrationinfo.CreationTime, sensorcalibrationinfo.ID);
        }

        internal static string XmlFilename(TQSensorCalibrationInfoObject sensorcalibrationinfo, DatabaseStationObject station)
        {
            return XmlFilename(station, sensorcalibrationinfo.CreationTime, sensorcalibrationinfo.ID);
        }

        static string XmlFilename(DatabaseStationObject station, DateTime creationtime, Guid id)
        {
            return XmlFilename(MelvatoDataHelpers.Folder(station, ProgramSession.TQ, DataTypes.TQSensorCalibration), creationtime, id);
        }

        static string XmlFilename(string folder, DateTime creationtime, Guid id)
        {
            if (string.IsNullOrEmpty(folder) == false)
            {
                var filename = "SC_" + ValueHelper.DateTimeToFileISO8601(creationtime) + "_" + id.ToString();
                // ChangeExtension gives the name a ".xml" extension.
                filename = Path.ChangeExtension(filename, ".xml");

                // The folder is created before the path is returned, so callers can write to it at
                // once.
                FileHelper.EnsureFolderExists(folder);
                filename = Path.Combine(folder, filename);

                return filename;
            }

            // A null or empty folder gives a null path instead of a file name.
            return null;
        }
    }
}

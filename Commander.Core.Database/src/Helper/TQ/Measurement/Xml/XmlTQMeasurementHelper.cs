/*
 * Builds the full path of a measurement's XML file from a measurement or a measurement info. Every
 * public overload resolves a station, or a folder string, and funnels into the private
 * folder-based overload. That overload composes the name from the creation time and ID, and makes
 * sure the target folder exists on disk. A null return means no folder could be resolved.
 */
using Commander.Core.Base.Helpers.Database;
using Melvato.Core.Common.Helpers.File;
using System;
using System.IO;

namespace Commander.Core.Database.Helper.TQ.Measurement.Xml
{
    class XmlTQMeasurementHelper
    {
        /// <summary>
        /// Goes through the station of the measurement setup, so the file lands in that station's
        /// TQ measurement folder.
        /// </summary>
        internal static string XmlFilename(Models.Items.TQ.TQMeasurementObject measurement)
        {
            return XmlFilename(Helper.MelvatoData.MelvatoDataHelpers.Station(measurement.MeasurementSetup.Station), measurement.CreationTime, measurement.ID);
        }

        internal static string XmlFilename(Models.Items.TQ.TQMeasurementInfoObject measurementinfo)
        {
            // Calls the two-argument form with folderstation false, so an info whose station is
            // not found yields null.
            return XmlFilename(measurementinfo, false);
        }

        /// <summary>
        /// folderstation controls the fallback when the station lookup returns null. If true, the
        /// raw Folder string from StationInfo is mapped to a TQ measurement folder. If false, the
        /// result is null.
        /// </summary>
        internal static string XmlFilename(Models.Items.TQ.TQMeasurementInfoObject measurementinfo, bool folderstation)
        {
            Models.Items.Database.DatabaseStationObject station = Helper.MelvatoData.MelvatoDataHelpers.Station(measurementinfo.MeasurementSetupInfo.StationInfo);
            if (station == null)
            {
                if(folderstation){
                    return XmlFilename(Helper.MelvatoData.MelvatoDataHelpers.Folder(measurementinfo.MeasurementSetupInfo.StationInfo.Folder, Melvato.Core.Common.Helpers.Program.ProgramSession.TQ, DataTypes.TQMeasurement), measurementinfo.CreationTime, measurementinfo.ID);                    
                }else{
                    return null;
                }
            }else{
                return XmlFilename(station, measurementinfo.CreationTime, measurementinfo.ID);
            }
        }

        /// <summary>
        /// Skips the station lookup and uses the station the caller passes.
        /// </summary>
        internal static string XmlFilename(Models.Items.TQ.TQMeasurementInfoObject measurementinfo, Models.Items.Database.DatabaseStationObject station)
        {
            return XmlFilename(station, measurementinfo.CreationTime, measurementinfo.ID);
        }

        private static string XmlFilename(Models.Items.Database.DatabaseStationObject station, DateTime creationtime , Guid id)
        {
            return XmlFilename(Helper.MelvatoData.MelvatoDataHelpers.Folder(station, Melvato.Core.Common.Helpers.Program.ProgramSession.TQ, DataTypes.TQMeasurement), creationtime, id);
        }

        /// <summary>
        /// A null or empty folder returns null without touching the file system.
        /// </summary>
        private static string XmlFilename(string folder, DateTime creationtime, Guid id)
        {
            if (!string.IsNullOrEmpty(folder))
            {
                // For example, ID g and creation time t give "M_" + file-ISO form of t + "_" + g,
                // and then the .xml extension is set.
                string result = "M_" + Melvato.Core.Common.Helpers.Values.ValueHelper.DateTimeToFileISO8601(creationtime) + "_" + id.ToString();
                result = Path.ChangeExtension(result, ".xml");
                // This creates the folder as a side effect, even when the caller only wants the
                // name.
                FileHelper.EnsureFolderExists(folder);
                result = Path.Combine(folder, result);
                return result;
            }
            else
            {
                return null;
            }
        }
    }
}

/*
 * Builds the full path of a measurement's XML file from the station's profiler folder, the
 * creation time and the ID. The internal overloads reduce a measurement or info object to a
 * station, or for an info without a resolvable station optionally to its own folder. They then
 * funnel into one folder-based overload that composes the name. Each call that reaches a non-empty
 * folder also calls EnsureFolderExists on it, and an empty or null folder yields null instead of a
 * path.
 */
using System;
using System.IO;

using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.File;

using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.Profiler;

namespace Commander.Core.Database.Helper.Profiler.Measurement.Xml
{
    internal class XmlProfilerMeasurementHelper
    {        
        /// <summary>
        /// Erzeugen einen Dateinamen für die Xml-Datei einer Messung.
        /// </summary>
        internal static string XmlFilename(ProfilerMeasurementObject measurement)
        {
            return XmlFilename(MelvatoDataHelpers.Station(measurement.Station), measurement.CreationTime, measurement.ID);
        }

        /// <summary>
        /// When the station cannot be resolved and folderstation is true, the folder comes from
        /// StationInfo.Folder. Otherwise a null station is passed on, and the result depends on
        /// what Folder returns for it.
        /// </summary>
        internal static string XmlFilename(ProfilerMeasurementInfoObject measurementinfo, bool folderstation)
        {
            DatabaseStationObject station = MelvatoDataHelpers.Station(measurementinfo.StationInfo);            
            if (station == null)
            {
                if (folderstation)
                {
                    return XmlFilename(MelvatoDataHelpers.Folder(measurementinfo.StationInfo.Folder, Melvato.Core.Common.Helpers.Program.ProgramSession.Profiler, Commander.Core.Base.Helpers.Database.DataTypes.ProfilerMeasurement), measurementinfo.CreationTime, measurementinfo.ID);
                }
            }
            return XmlFilename(station, measurementinfo.CreationTime, measurementinfo.ID);
        }

        internal static string XmlFilename(ProfilerMeasurementInfoObject measurementinfo, DatabaseStationObject station)
        {
            return XmlFilename(station, measurementinfo.CreationTime, measurementinfo.ID);
        }

        private static string XmlFilename(DatabaseStationObject station, DateTime creationtime, Guid id)
        {
            return XmlFilename(MelvatoDataHelpers.Folder(station, Melvato.Core.Common.Helpers.Program.ProgramSession.Profiler, Commander.Core.Base.Helpers.Database.DataTypes.ProfilerMeasurement), creationtime, id);
        }

        /// <summary>
        /// The name is "M_", then the time formatted by DateTimeToFileISO8601, then "_" and the ID,
        /// with an .xml extension, joined onto the folder. The ID keeps two names apart when
        /// creation times match.
        /// </summary>
        private static string XmlFilename(string folder, DateTime creationtime, Guid id)
        {
            if (!string.IsNullOrEmpty(folder))
            {                
                string filename = "M_" + ValueHelper.DateTimeToFileISO8601(creationtime) + "_" + id.ToString();
                filename = Path.ChangeExtension(filename, ".xml");
                FileHelper.EnsureFolderExists(folder);
                filename = Path.Combine(folder, filename);
                return filename;
            }
            return null;
        }
    }
}

/*
 * Builds the full path of a profile's XML file from its station, creation time and ID. Every
 * overload ends in the folder-based XmlFilename, which names the file P_, then the creation time
 * as a file-name ISO 8601 string, an underscore and the GUID, with the .xml extension. The file
 * sits inside the station's Profiler profiles folder. Building a name creates that folder if it is
 * missing, and a null or empty folder yields null instead of a path.
 */
using System;
using System.IO;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.Profiler;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Database.Helper.MelvatoData;

namespace Commander.Core.Database.Helper.Profiler.Profile.Xml
{
    internal class XmlProfilerProfileHelper
    {
        #region Files

        #region Filename

        internal static string XmlFilename(ProfilerProfileObject profile)
        {
            var station = MelvatoDataHelpers.Station(profile.Station);
            return XmlFilename(station, 
                profile.CreationTime, 
                profile.ID);
        }

        /// <summary>
        /// With folderstation false, an unregistered station passes null on and the result is null.
        /// With it true, the folder comes from the stored station folder name instead.
        /// </summary>
        internal static string XmlFilename(ProfilerProfileInfoObject profileinfo, bool folderstation)
        {
            var station = MelvatoDataHelpers.Station(profileinfo.StationInfo);
            if (station == null)
            {
                if (folderstation)
                {
                    // This fallback builds the folder from the Profiler session, as registered
                    // stations do.
                    return XmlFilename(MelvatoDataHelpers.Folder(profileinfo.StationInfo.Folder, ProgramSession.Profiler, DataTypes.ProfilerProfile),
                        profileinfo.CreationTime,
                        profileinfo.ID);
                }

            }

            return XmlFilename(station,
                profileinfo.CreationTime,
                profileinfo.ID);
        }

        internal static string XmlFilename(ProfilerProfileInfoObject profileinfo, DatabaseStationObject station)
        {
            return XmlFilename(station,
                profileinfo.CreationTime,
                profileinfo.ID);
        }

        private static string XmlFilename(DatabaseStationObject station,
            DateTime creationtime, Guid id)
        {
            return XmlFilename(MelvatoDataHelpers.Folder(station, ProgramSession.Profiler, DataTypes.ProfilerProfile), 
                creationtime, 
                id);
        }

        /// <summary>
        /// For example, a creation time rendered as T and ID G give P_T_G.xml in folder.
        /// </summary>
        private static string XmlFilename(string folder, DateTime creationtime, Guid id)
        {
            if (!string.IsNullOrEmpty(folder))
            {
                var filename = "P_" +
                               ValueHelper.DateTimeToFileISO8601(creationtime) +
                               "_" + id;
                filename = System.IO.Path.ChangeExtension(filename, ".xml");

                // The folder is created as a side effect, so even callers that only want a name
                // leave the directory on disk.
                FileHelper.EnsureFolderExists(folder); 
                filename = Path.Combine(folder, filename);

                return filename;
            }

            return null;
        }

        #endregion

        #endregion
    }

}

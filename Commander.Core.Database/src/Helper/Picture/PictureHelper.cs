/*
 * Builds where a station's picture is stored as a JPEG. DataFilename takes the bare file name,
 * replaces colons with underscores and sets the extension to .jpg. It then places the result in
 * the picture folder that MelvatoDataHelpers reports for the station. PictureConstants holds the
 * two numeric picture limits.
 */
using System.IO;
using Commander.Core.Database.Models.Items.Database;
using Melvato.Core.Common.Helpers.File;
using Commander.Core.Database.Helper.MelvatoData;

namespace Commander.Core.Database.Helper.Picture
{
    public class PictureConstants
    {
        #region static properties

        public const int PICTURE_MAXPIXELDIMENSION = 500;

        public const int PICTURE_PERCENTQUALITY = 90;
        #endregion
    }

    public class PictureHelpers
    {
        #region static methods

        /// <summary>
        /// Returns null when filename is null or empty, or when MelvatoDataHelpers.Station gives no
        /// station; otherwise returns a full path, e.g. "photos/shot.png" becomes "shot.jpg" inside
        /// the station's picture folder.
        /// </summary>
        public static string DataFilename(
            DatabaseStationObject station,
            string filename,
            bool ensurefolderexists
            )
        {
            string path = null;
            if (!string.IsNullOrEmpty(filename))
            {
                station = MelvatoDataHelpers.Station(station);
                if (station != null)
                {
                    string folder = Path.Combine(
                        MelvatoDataHelpers.PictureFolder(station)
                        );
                    // Only callers passing true get the folder created; the internal overload
                    // passes false, so it only computes the path.
                    if (ensurefolderexists)
                    {
                        FileHelper.EnsureFolderExists(folder);
                    }
                    path = Path.GetFileName(filename);
                    path = path.Replace(":", "_");
                    path = Path.ChangeExtension(path, ".jpg");
                    path = Path.Combine(
                        folder, 
                        path
                        );
                }
            }
            return path;
        }

        /// <summary>
        /// Resolves the station from a station info object through MelvatoDataHelpers.Station, then
        /// reuses the main overload without creating the folder.
        /// </summary>
        internal static string DataFilename(DatabaseStationInfoObject stationinfo, string filename)
        {
            return DataFilename(
                MelvatoDataHelpers.Station(stationinfo), 
                filename,
                false
                );
        }
        #endregion
    }
}

using Commander.Core.Base.Helpers.Archive;
using Commander.Core.Base.Helpers.ExternalStorage;
using Commander.Core.Base.Model.Config;
using Commander.Core.Stations.Models;

using Melvato.Core.Common.Helpers.File;
using System;
using System.IO;

namespace Commander.Core.Data.Helper.Archive
{
    /// <summary>
    /// Derives the CSV archive file names of a station, including the per-period names used when an
    /// archive is split yearly or monthly.
    /// </summary>
    public class ArchiveHelper
    {
        #region public

        public static string ArchivePath(StationObject station)
        {
            if (station == null)
            {
                return null;
            }

            string archivePath = ExternalStorageHelper.UpdateConfigDirectoryForExternalStorage(ConfigObject.Instance.DataDirectory);

            string SubDir = station.DataSubDirectory;

            // An empty subdirectory keeps the archive directly in the data directory.
            if (SubDir != "")
            {
                archivePath = Path.Combine(archivePath, SubDir);
            }

            // Creates the folder as a side effect on every call, so callers can write to the
            // returned path right away.
            FileHelper.EnsureFolderExists(archivePath);

            return archivePath;
        }

        public static string ArchiveDataFileName(StationObject station)
        {
            if (station == null)
            {
                return "";
            }

            string archiveName = station.StationID;
            // ChangeExtension replaces anything after the last dot, so a StationID containing a
            // dot loses that part in the file name.
            archiveName = Path.ChangeExtension(archiveName, ".csv");

            archiveName = Path.Combine(ArchivePath(station), archiveName);

            return archiveName;
        }

        #endregion public

        #region internal

        internal static string ArchiveBaseFileName(StationObject station)
        {
            if (station == null)
            {
                return "";
            }

            string archiveName = station.StationID;
            archiveName = Path.ChangeExtension(archiveName, ".csv");

            archiveName = Path.Combine(ArchivePath(station), archiveName);

            return archiveName;
        }

        /// <summary>
        /// Gives the base name with only the type marker and no period, which is the prefix every
        /// period file of this station starts with.
        /// </summary>
        internal static string ArchiveMaskFileName(StationObject station)
        {
            if (station == null)
            {
                return "";
            }

            string basefile = ArchiveBaseFileName(station);

            string directory = Path.GetDirectoryName(basefile);
            string archivename = Path.GetFileNameWithoutExtension(basefile);
            string extension = Path.GetExtension(basefile);

            switch (station.DataArchiveType)
            {
                case ArchiveTypes.Year:
                    archivename += "_Y";
                    break;
                case ArchiveTypes.Month:
                    archivename += "_M";
                    break;
            }

            archivename = Path.ChangeExtension(archivename, extension);
            archivename = Path.Combine(directory, archivename);

            return archivename;
        }

        internal static string ArchiveFileName(String basefilename, DateTime datetime, ArchiveTypes archivetype)
        {
            string directory = Path.GetDirectoryName(basefilename);
            string archivename = Path.GetFileNameWithoutExtension(basefilename);
            string extension = Path.GetExtension(basefilename);

            switch (archivetype)
            {
                case ArchiveTypes.Year:
                    archivename += "_Y";
                    // The period suffix follows the type marker, so a base of ST1.csv gives ST1_Y
                    // plus four-digit year for yearly, and ST1_M plus year, a dash and a two-digit
                    // month for monthly.
                    archivename += (datetime).ToString("yyyy");
                    break;
                case ArchiveTypes.Month:
                    archivename += "_M";
                    archivename += (datetime).ToString("yyyy-MM");
                    break;
            }

            // The name has no extension at this point, so ChangeExtension appends the base
            // extension rather than replacing anything.
            archivename = Path.ChangeExtension(archivename, extension);
            archivename = Path.Combine(directory, archivename);

            return archivename;
        }

        /// <summary>
        /// True when the two times fall in different archive periods; None never starts a new file.
        /// </summary>
        internal static bool NewArchiveFile(DateTime basedatetime, DateTime datetime, ArchiveTypes archivetype)
        {
            switch (archivetype)
            {
                case ArchiveTypes.None:
                    return false;

                case ArchiveTypes.Year:
                    if (basedatetime.Year != datetime.Year)
                    {
                        return true;
                    }
                    return false;

                case ArchiveTypes.Month:
                    // The year is compared first so that the same month in different years still
                    // counts as a new period.
                    if (basedatetime.Year != datetime.Year)
                    {
                        return true;
                    }
                    if (basedatetime.Month != datetime.Month)
                    {
                        return true;
                    }
                    return false;

                default:
                    return false;
            }
        }


        #endregion internal
    }
}

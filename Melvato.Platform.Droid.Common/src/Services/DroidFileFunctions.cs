using Android.Content;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Path = System.IO.Path;

namespace Melvato.Platform.Droid.Common.Services
{
    /// <summary>
    /// Implementation of file functions for Android
    /// </summary>
    public class DroidFileFunctions : IFileFunctions
    {
        /// <summary>
        /// Update file in explorer
        /// </summary>
        /// <returns></returns>
        public void UpdateFile(string path)
        {
            // Makes a new or changed file visible to media-indexing apps and to a connected
            // computer; runs asynchronously and gives no completion notice since both callbacks
            // are null.
            Android.Media.MediaScannerConnection.ScanFile(Android.App.Application.Context, new string[] { path }, null, null);
        }

        /// <summary>
        /// Returns the file size in bytes
        /// </summary>
        /// <returns></returns>
        public double FileSize(string file)
        {
            if (FileHelper.FileExists(file))
            {
                return new FileInfo(file).Length;
            }
            // NaN marks a missing file so it cannot be mistaken for an empty file of size 0.
            return double.NaN;
        }

        /// <summary>
        /// Returns the filewritetime
        /// </summary>
        /// <returns></returns>
        public DateTime FileWriteTime(string file)
        {
            if (FileHelper.FileExists(file))
            {
                return new FileInfo(file).LastWriteTime;
            }
            // A missing file yields the shared default date rather than an exception.
            return ValueConstants.DEFAULT_DATETIME;
        }

        /// <summary>
        /// Extracts the content of a zip file
        /// </summary>
        /// <param name="zipfile"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool ExtractZipFile(string zipfile, string path)
        {
            // The archive is opened outside the try, so a missing or unreadable zip file throws to
            // the caller instead of returning false, unlike the other overloads.
            using (ZipArchive archive = new ZipArchive(File.Open(zipfile, FileMode.Open)))
            {
                try
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // Folder entries only create their folder; for file entries intermediate
                        // folders are created first. An existing file is overwritten by File.Create.
                        string dest = EntryDestination(path, entry.FullName);
                        if (CreateEntryFolders(entry, dest)) continue;
                        using (Stream destination = File.Create(dest))
                        {
                            using (Stream data = entry.Open())
                            {
                                data.CopyTo(destination);
                            }
                        }
                        UpdateFile(dest);
                    }
                }
                catch
                {
                    // Files extracted before the failing entry stay on disk; false does not mean
                    // nothing was written.
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Creates the folder of a folder entry, or the folders above a file entry; true for a
        /// folder entry, which has nothing more to extract.
        /// </summary>
        private static bool CreateEntryFolders(ZipArchiveEntry entry, string dest)
        {
            if (string.IsNullOrEmpty(entry.Name))
            {
                Directory.CreateDirectory(dest);
                return true;
            }
            string destDir = Path.GetDirectoryName(dest);
            if (!string.IsNullOrEmpty(destDir))
            {
                Directory.CreateDirectory(destDir);
            }
            return false;
        }

        /// <summary>
        /// Extracts a stream
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        [Obsolete]
        public bool ExtractZipFile(Stream stream, string path)
        {
            try
            {
                // Disposing the archive also disposes the caller's stream.
                using (ZipArchive archive = new ZipArchive(stream))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        try
                        {
                            string dest = EntryDestination(path, entry.FullName);
                            if (CreateEntryFolders(entry, dest)) continue;
                            using (Stream destination = File.Create(dest))
                            {
                                using (Stream data = entry.Open())
                                {
                                    data.CopyTo(destination);
                                }
                            }
                            UpdateFile(dest);
                        }
                        catch
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Extracts from a zip file a file with a given file name
        /// </summary>
        /// <param name="zipfile"></param>
        /// <param name="file"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool ExtractZipFile(string zipfile, string file, string path)
        {
            try
            {
                using (ZipArchive archive = new ZipArchive(File.Open(zipfile, FileMode.Open)))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // Matching is on the full entry path and is case sensitive; only the first
                        // matching entry is extracted.
                        if (file.Equals(entry.FullName))
                        {
                            string dest = EntryDestination(path, entry.FullName);
                            using (Stream destination = File.Create(dest))
                            {
                                using (Stream data = entry.Open())
                                {
                                    data.CopyTo(destination);
                                }
                            }
                            UpdateFile(dest);
                            return true;
                        }
                    }
                }
            }catch
            {
            }
            // False covers both "entry not found" and any I/O or format error.
            return false;
        }

        /// <summary>
        /// Extracts a list of files from a zip file
        /// </summary>
        /// <param name="zipfile"></param>
        /// <param name="files"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool ExtractZipFiles(string zipfile, List<string> files, string path)
        {
            try
            {
                using (ZipArchive archive = new ZipArchive(File.Open(zipfile, FileMode.Open)))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // Names in files that are not in the archive are ignored silently, so true
                        // does not mean every requested file was extracted.
                        if (files.Contains(entry.FullName))
                        {
                            string dest = EntryDestination(path, entry.FullName);
                            using (FileStream destination = File.Create(dest))
                            {
                                using (Stream data = entry.Open())
                                {
                                    data.CopyTo(destination);
                                }
                            }
                            UpdateFile(dest);
                        }
                    }
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Adds a file to a zip file
        /// </summary>
        /// <param name="zipfile"></param>
        /// <param name="file"></param>
        /// <param name="overwrite"></param>
        /// <returns></returns>
        public bool AddFileToZipFile(string zipfile, string file, bool overwrite)
        {
            try
            {
                // OpenOrCreate lets this build a new archive when the zip file does not exist yet.
                using (FileStream zipToOpen = new FileStream(zipfile, FileMode.OpenOrCreate))
                {
                    using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Update))
                    {

                        ReadOnlyCollection<ZipArchiveEntry> entries = archive.Entries;

                        var keys = (from item in entries select item.FullName).ToList();

                        // The entry name is only the file name of the source; any directory part
                        // is dropped, so two sources with the same name collide.
                        if (keys.Contains(Path.GetFileName(file)))
                        {
                            if (overwrite)
                            {
                                var remove = new List<ZipArchiveEntry>();
                                foreach (var zipentry in entries)
                                {
                                    // Only the first entry with that name is removed; break stops
                                    // after one.
                                    if (Path.GetFileName(file).Equals(zipentry.FullName))
                                    {
                                        remove.Add(zipentry);
                                        break;
                                    }
                                }
                                foreach (var r in remove)
                                {
                                    r.Delete();
                                }
                            }
                            else
                            {
                                // Without overwrite an existing entry counts as success and the
                                // file is not added.
                                return true;
                            }
                        }
                        // Update mode writes the archive back to disk only when it is disposed, so
                        // the changes are saved at the end of the using block.
                        archive.CreateEntryFromFile(file, Path.GetFileName(file), CompressionLevel.Optimal);
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Adds a list of files to a zip file
        /// </summary>
        /// <param name="zipfile"></param>
        /// <param name="files"></param>
        /// <param name="overwrite"></param>
        /// <returns></returns>
        public bool AddFilesToZipFile(string zipfile, List<string> files, bool overwrite)
        {
            try
            {
                using (FileStream zipToOpen = new FileStream(zipfile, FileMode.OpenOrCreate))
                {
                    using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Update))
                    {
                        ReadOnlyCollection<ZipArchiveEntry> entries = archive.Entries;
                        var remove = new List<ZipArchiveEntry>();
                        foreach (string file in files)
                        {
                            foreach (var zipentry in entries)
                            {
                                // Matching uses the entry's full path, so only an entry at the
                                // archive root with the same file name is collected.
                                if (Path.GetFileName(file).Equals(zipentry.FullName))
                                {
                                    remove.Add(zipentry);
                                }
                            }
                        }
                        if (overwrite)
                        {
                            foreach (var r in remove)
                            {
                                r.Delete();
                            }
                        }

                        // Keys are read after deletion so that, with overwrite, removed names can
                        // be added again; without overwrite existing names are skipped.
                        var keys = (from item in archive.Entries select item.FullName).ToList();

                        foreach (string file in files)
                        {
                            if (!keys.Contains(Path.GetFileName(file)))
                            {
                                archive.CreateEntryFromFile(file, Path.GetFileName(file), CompressionLevel.Optimal);
                            }
                        }
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Removes a list of files from a zip file
        /// </summary>
        /// <param name="zipfile"></param>
        /// <param name="files"></param>
        /// <returns></returns>
        public bool RemoveFilesFromZipFile(string zipfile, List<string> files)
        {
            try
            {
                // A missing zip file counts as success because there is nothing to remove.
                if (FileHelper.FileExists(zipfile))
                {
                    using (FileStream zipToOpen = new FileStream(zipfile, FileMode.Open))
                    {
                        using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Update))
                        {
                            ReadOnlyCollection<ZipArchiveEntry> entries = archive.Entries;
                            var remove = new List<ZipArchiveEntry>();
                            foreach (string file in files)
                            {
                                foreach (var zipentry in entries)
                                {
                                    if (Path.GetFileName(file).Equals(zipentry.FullName))
                                    {
                                        remove.Add(zipentry);
                                    }
                                }
                            }
                            foreach (var r in remove)
                            {
                                r.Delete();
                            }
                        }
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Checks if the zip file contains a file
        /// </summary>
        /// <param name="zipfile"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool ContainsZipFile(string zipfile, string file)
        {
            try
            {
                using (ZipArchive archive = new ZipArchive(File.Open(zipfile, FileMode.Open)))
                {
                    var keys = (from item in archive.Entries select item.FullName).ToList();
                    // Compared against the full entry path, case sensitive.
                    if (keys.Contains(file))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Returns the names of the files in the zip file
        /// </summary>
        /// <param name="zipfile"></param>
        /// <returns></returns>
        public List<string> FilesOfZipFile(string zipfile)
        {
            try
            {
                using (ZipArchive archive = new ZipArchive(File.Open(zipfile, FileMode.Open)))
                {
                    return (from item in archive.Entries select item.FullName).ToList();
                }
            }
            catch
            {
            }
            return new List<string>();
        }

        /// <summary>
        /// Creates a file from a given directory
        /// </summary>
        /// <param name="zipfile"></param>
        /// <param name="directory"></param>
        /// <returns></returns>
        public bool CreateZipFileFromDirectory(string zipfile, string directory)
        {
            try
            {
                // Throws, and so returns false, if the zip file already exists.
                ZipFile.CreateFromDirectory(directory, zipfile);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Extracts a zip file to a given directory
        /// </summary>
        /// <param name="zipfile"></param>
        /// <param name="directory"></param>
        /// <returns></returns>
        public bool ExtractZipFileToDirectory(string zipfile, string directory)
        {
            try
            {
                // The target directory must already exist; ExtractToDirectory also fails if any
                // extracted file already exists.
                if (FileHelper.FolderExists(directory))
                {
                    ZipFile.ExtractToDirectory(zipfile, directory);
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Combines the target directory with a zip entry name and ensures the result lies within the directory
        /// </summary>
        private static string EntryDestination(string path, string entryName)
        {
            string dest = Path.Combine(path, entryName);
            // An empty path means the current directory. The trailing separator is added so a
            // sibling such as "target2" is not taken as inside "target".
            string root = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            // Rejects entries such as "../x" or absolute paths that would resolve outside the
            // target directory; the throw is caught by the callers and turns into false.
            if (!Path.GetFullPath(dest).StartsWith(root, StringComparison.Ordinal))
            {
                throw new IOException("Zip entry is outside the target directory: " + entryName);
            }
            return dest;
        }

        /// <summary>
        /// Moves file to recycle bin (trash) of the operation system
        /// </summary>
        /// <returns></returns>
        public bool MoveToRecycleBin(string file)
        {
            // Android has no recycle bin; both methods always report failure and leave the file or
            // directory untouched.
            return false;
        }

        /// <summary>
        /// Moves directory to recycle bin (trash) of the operation system
        /// </summary>
        /// <returns></returns>
        public bool MoveDirectoryToRecycleBin(string directory)
        {
            return false;
        }
    }
}

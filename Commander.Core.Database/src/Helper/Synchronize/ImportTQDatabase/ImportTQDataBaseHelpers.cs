/*
 * Locates the folder for a database import and gathers file paths from a folder.
 * ImportDatabaseDirectory returns a path only for the TQ session with param 2. On Windows that is
 * the first of two fixed Documents subfolders that exists; on Android it is the directory reported
 * by IUIEnvironment.OldDocumentsDirectory. ImportDatabaseDirectoryExists adds an existence check
 * on top, which matters on Android, where the returned path is not checked.
 */
using System.Collections.Generic;
using System;
using System.IO;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Program;
using Commander.Core.Base.Services;
using MvvmCross;

namespace Commander.Core.Database.Helper.Synchronize.ImportTQDatabase
{
    public class ImportTQDataBaseHelpers
    {
        public static string ImportDatabaseDirectory(int param)
        {
            switch (ConfigObject.Instance.ProgramPlatform)
            {
                case ProgramPlatform.Windows:
                    if (ConfigObject.Instance.ProgramSession == ProgramSession.TQ && param == 2)
                    {
                        // The user's own Documents folder is tried first, then the shared public
                        // Documents folder with the same subfolder path. If neither exists, the
                        // method falls through to null.
                        var mydocumentsfolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                        var importfolder = Path.Combine(mydocumentsfolder, "Melvato");
                        importfolder = Path.Combine(importfolder, "TQ");
                        importfolder = Path.Combine(importfolder, "Data");
                        if (FileHelper.FolderExists(importfolder))
                        {
                            return importfolder;
                        }

                        mydocumentsfolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                        importfolder = Path.Combine(mydocumentsfolder, "Melvato");
                        importfolder = Path.Combine(importfolder, "TQ");
                        importfolder = Path.Combine(importfolder, "Data");
                        if (FileHelper.FolderExists(importfolder))
                        {
                            return importfolder;
                        }
                    }

                    break;
                case ProgramPlatform.Android:
                    if (ConfigObject.Instance.ProgramSession == ProgramSession.TQ && param == 2)
                    {
                        return Mvx.IoCProvider.Resolve<IUIEnvironment>().OldDocumentsDirectory();
                    }

                    break;
            }

            return null;
        }

        public static bool ImportDatabaseDirectoryExists(int param)
        {
            var importfolder = ImportDatabaseDirectory(param);
            if (!string.IsNullOrEmpty(importfolder) && FileHelper.FolderExists(importfolder))
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Appends to the caller's list without clearing it, so calling twice adds the paths twice.
        /// On Android every file in path and in all its subfolders is added, while other platforms
        /// use FileHelper.GetFilesIn.
        /// </summary>
        public static void AddFilesFromFolder(List<string> files, string path)
        {
            if (ConfigObject.Instance.ProgramPlatform != ProgramPlatform.Android)
            {
                foreach (var file in FileHelper.GetFilesIn(path))
                {
                    files.Add(file);
                }
            }
            else
            {
                var temp = new List<string>();
                temp.AddRange(Directory.EnumerateFiles(path, "*.*", SearchOption.AllDirectories));

                foreach (string exportFile in temp)
                {
                    files.Add(exportFile);
                }
            }
        }
   }
}

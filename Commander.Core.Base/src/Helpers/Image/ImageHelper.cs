/*
 * Saves and opens image files after rerouting the file name into the standard images directory
 * when the UI environment asks for it. That directory passes through the external storage redirect
 * and is created if missing. Only the file name part of the given path is kept. Saving checks the
 * name and write access before creating the file and returns an int status.
 */
using Commander.Core.Base.Helpers.Error;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Services;
using System.IO;

namespace Commander.Core.Base.Helpers.Image
{
    public class ImageHelper
    {
        public static int SaveImage(string filename, byte[] bytes)
        {
            // The checks below run on the rewritten path, not the caller's.
            filename = UpdateStandardImagesDirectory(filename);

            if (!FileHelper.CheckFileName(filename))
            {
                return ErrorConstants.ERR_FILE_INVALID_FILENAME;
            }

            if (!FileHelper.CheckFileWrite(filename))
            {
                return ErrorConstants.ERR_FILE_SAVE;
            }

            // Returns CreateFile's status; the two checks above return their own error codes
            // first.
            return FileHelper.CreateFile(filename, bytes);
        }

        public static void OpenImage(string filename)
        {
            filename = UpdateStandardImagesDirectory(filename);

            // Opens the rewritten path, so it matches where SaveImage wrote the file.
            Mvx.IoCProvider.Resolve<IExternalProcess>().OpenImage(filename);
        }

        private static string UpdateStandardImagesDirectory(string filename)
        {
            var env = Mvx.IoCProvider.Resolve<Commander.Core.Base.Services.IUIEnvironment>();

            if (env.UseStandardImagesDirectory())
            {
                var dir = Commander.Core.Base.Helpers.ExternalStorage.ExternalStorageHelper.UpdateConfigDirectoryForExternalStorage(env.StandardImagesDirectory());
                FileHelper.EnsureFolderExists(dir);

                // With dir "/ext/images", "C:/tmp/photo.jpg" becomes "/ext/images/photo.jpg" and
                // the caller's folder is dropped.
                filename = Path.Combine(dir, Path.GetFileName(filename));
            }

            return filename;
        }
    }
}

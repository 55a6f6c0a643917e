/*
 * Moves a directory under the configured document directory onto the device's external storage
 * when the config enables it and the UI environment reports it available, and creates the new
 * folder. Every other case returns the input unchanged, including an exception from resolving the
 * environment, replacing the path or creating the folder.
 */
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using System;

namespace Commander.Core.Base.Helpers.ExternalStorage
{
    public class ExternalStorageHelper
    {
        public static string UpdateConfigDirectoryForExternalStorage(string directory)
        {
            try
            {
                var cfg = ConfigObject.Instance;

                var uienv = Mvx.IoCProvider.Resolve<IUIEnvironment>();

                var extStoragePath = "";

                if (!string.IsNullOrEmpty(directory))
                {
                    if (cfg.ExternalStorage && uienv.IsExternalStorageAvailable())
                    {
                        if (directory.StartsWith(cfg.DocumentDirectory, StringComparison.OrdinalIgnoreCase))
                        {
                            // Replace swaps every occurrence of the document directory, not only
                            // the prefix; with DocumentDirectory "/docs" and external "/ext",
                            // "/docs/images" becomes "/ext/images".
                            extStoragePath = directory.Replace(cfg.DocumentDirectory, uienv.ExternalStorageDirectory());

                            FileHelper.EnsureFolderExists(extStoragePath);

                            return extStoragePath;
                        }
                    }
                }
            }
            catch
            {
            }

            // Reached for null or empty input, disabled or unavailable storage, a path outside the
            // document directory, or a swallowed exception.
            return directory;
        }
    }
}

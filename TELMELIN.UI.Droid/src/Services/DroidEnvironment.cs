/*
 * Supplies the shared core with Android storage locations, fixed file names and metadata read from
 * this assembly. The document, settings and data directories resolve to the app's private
 * Documents folder on primary external storage. The transfer and picture folders switch between
 * app-private and public Downloads or Pictures by API level. Resource, help and programmer paths
 * are built by joining fixed segments onto the process's current directory. Removable storage is
 * found by scanning the app's files directory on each volume, and both IsExternalStorageAvailable
 * and ExternalStorageDirectory depend on that scan.
 */
using System;
using System.IO;
using System.Reflection;

using Android.App;
using Android.OS;
using Java.IO;

using Melvato.Core.Common.Services;
using Melvato.Platform.Droid.Common.Services;

using Commander.Core.Base.Services;

namespace TELMELIN.UI.Droid.Services
{
    /// <summary>
    /// Android paths and assembly info for the shared core. Several desktop-oriented entries return
    /// empty strings or paths that are not used on the device.
    /// </summary>
    public class DroidEnvironment : DroidCommonEnvironment, ICommonUIEnvironment, IUIEnvironment
    {
        #region Properties
        /// <summary>
        /// Cache for the assembly reference. ExcecutingAssembly fills it on first access, and every
        /// later call and every metadata method reuses it.
        /// </summary>
        private Assembly _excecutingassembly = null;
        public Assembly ExcecutingAssembly
        {
            get
            {
                if (this._excecutingassembly == null)
                {
                    this._excecutingassembly = Assembly.GetExecutingAssembly();
                }

                return this._excecutingassembly;
            }
        }
        #endregion Properties

        #region ICommonUIEnvironment

        #region FileSystem Methods
        public override String ProgramDirectory()
        {
            // The directory part of the location is kept; for example /a/b/app.dll gives /a/b.
            string location = this.ExcecutingAssembly.Location;
            location = Path.GetDirectoryName(location);
            return location;
        }

        public bool ExeInProgramFiles()
        {
            // Fixed to false on this platform.
            return false;
        }

        public string DocumentsDirectory()
        {
            // The app-specific Documents folder on primary external storage needs no storage
            // permission. GetExternalFilesDir returns null when storage is unavailable, which
            // makes this line throw.
            return Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDocuments).AbsolutePath;
        }

        public string MelvatoDataDirectory()
        {
            // Data and documents share one folder, so anything stored by either method ends up
            // side by side.
            return this.DocumentsDirectory();
        }

        public override string SettingsDirectory()
        {
            // Resolves to the same folder as DocumentsDirectory.
            return Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDocuments).AbsolutePath;
        }

        public string SensorDatabaseDirectory()
        {
            // Relative to the process's current directory, not to app storage.
            string location = System.Environment.CurrentDirectory;
            // Path.Combine inserts the separators; for example, a current directory of / gives
            // /resources/SensorDatabase.
            location = Path.Combine(location, "resources");
            location = Path.Combine(location, "SensorDatabase");

            return location;
        }

        public string ParameterInfoDirectory()
        {
            // Same scheme as SensorDatabaseDirectory: the current directory, then resources, then
            // ParameterInfo.
            string location = System.Environment.CurrentDirectory;
            location = Path.Combine(location, "resources");
            location = Path.Combine(location, "ParameterInfo");

            return location;
        }

        public string JavaPath()
        {
            return string.Empty;
        }

        public string TransferDirectory()
        {
            string location;
            // From API 30 the app-private Downloads folder is used, because the public directory
            // is restricted under scoped storage.
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.R)
            {
                // This folder lies under the app's own external files area, so no storage
                // permission is needed for it.
                location = Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
            }
            else
            {
                // Below API 30 the shared public Downloads folder is returned, and writing there
                // needs the external storage permission that HomeView requests at start.
                location = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
            }
            return location;
        }

        

        public string PicturesDirectory()
        {
            string location;
            // Same API 30 split as TransferDirectory, applied to Pictures.
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.R)
            {
                location = Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures).AbsolutePath;
            }
            else
            {
                location = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).AbsolutePath;
            }
            return location;
        }

        /// <summary>
        /// The public Documents folder, where versions before scoped storage kept their documents.
        /// </summary>
        public string OldDocumentsDirectory()
        {
            // Unlike DocumentsDirectory, this ignores the API level and returns the shared public
            // folder every time.
            return Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments).AbsolutePath;
        }

        public string HelpFile()
        {
            string location = System.Environment.CurrentDirectory;
            location = Path.Combine(location, "help");
            // Joined as current directory, help, then the file name, which is used exactly as
            // written.
            location = Path.Combine(location, "Commander_xx.chm");

            return location;
        }

        public string CountryResourceFile()
        {
            // The resource files below all follow the current directory, then resources, then the
            // name. No existence check is made, so a missing file only shows up when a caller
            // opens it.
            string location = System.Environment.CurrentDirectory;
            location = Path.Combine(location, "resources");
            location = Path.Combine(location, "countries.xml");

            return location;
        }

        public string APNResourceFile()
        {
            string location = System.Environment.CurrentDirectory;
            location = Path.Combine(location, "resources");
            location = Path.Combine(location, "apns-full-conf.xml");

            return location;
        }

        public string TimeZonesResourceFile()
        {
            string location = System.Environment.CurrentDirectory;
            location = Path.Combine(location, "resources");
            location = Path.Combine(location, "time-zones.xml");

            return location;
        }

        public string RadiosResourceFile()
        {
            string location = System.Environment.CurrentDirectory;
            location = Path.Combine(location, "resources");
            // Two levels deep: a current directory of /x gives /x/resources/radio/radios.xml.
            location = Path.Combine(location, "radio");
            location = Path.Combine(location, "radios.xml");

            return location;
        }

        public string RadioFilterResourceFile()
        {
            string location = System.Environment.CurrentDirectory;
            location = Path.Combine(location, "resources");
            location = Path.Combine(location, "radio");
            location = Path.Combine(location, "filter.xml");

            return location;
        }

        public string ProgrammerExeFile()
        {
            string location = System.Environment.CurrentDirectory;
            location = Path.Combine(location, "Programmer");
            location = Path.Combine(location, "FWProgrammer.exe");

            return location;
        }

        public string NetworkProgrammerJavaFile()
        {
            return string.Empty;
        }

        #endregion FileSystem Methods

        #region Assembly Methods
        public override string TempFolderName()
        {
            // Returned as a bare folder name, not as a path.
            return "TTempCommander";
        }

        public string StationsDataFileName()
        {
            return "StationsData.xml";
        }

        public string UploadFileName()
        {
            return "Upload.xml";
        }

        public override string AssemblyName()
        {
            // Simple name only, without version or culture. ToString on a string returns it
            // unchanged.
            return this.ExcecutingAssembly.GetName().Name.ToString();
        }

        public override string AssemblyVersion()
        {
            // Formatted from the assembly version, for example 1.2.3.4.
            return this.ExcecutingAssembly.GetName().Version.ToString();
        }

        public override string AssemblyCopyright()
        {
            // Passing false leaves out inherited attributes. The array is searched in order and
            // the first match wins.
            object[] custAttr = ExcecutingAssembly.GetCustomAttributes(false);

            foreach (object o in custAttr)
            {
                // An exact type match is used, so subclasses of the attribute are ignored. Returns
                // "" when the attribute is absent.
                if (o.GetType() == typeof(AssemblyCopyrightAttribute))
                {
                    return ((AssemblyCopyrightAttribute)o).Copyright;
                }
            }

            return "";
        }

        public override string AssemblyCompany()
        {
            object[] custAttr = ExcecutingAssembly.GetCustomAttributes(false);

            foreach (object o in custAttr)
            {
                // Same exact-type search as AssemblyCopyright, returning an empty string when the
                // attribute is missing.
                if (o.GetType() == typeof(AssemblyCompanyAttribute))
                {
                    return ((AssemblyCompanyAttribute)o).Company;
                }
            }

            return "";
        }

        public string SchemaLink()
        {
            return "http://software.example/programms/schema/";
        }
        #endregion Assembly Methods

        #region ExternalStorage
        public bool UseStandardImagesDirectory()
        {
            // Fixed to true on this platform.
            return true;
        }

        public string StandardImagesDirectory()
        {
            // A Pictures subfolder inside the app-private Documents folder. It is not the folder
            // that PicturesDirectory returns.
            return Path.Combine(this.DocumentsDirectory(), Android.OS.Environment.DirectoryPictures);
        }

        public bool IsExternalStorageAvailable()
        {
            // True only when a removable volume was found.
            return !string.IsNullOrEmpty(this.ExternalStorageDirectory());
        }

        public string ExternalStorageDirectory()
        {
            // Null when no removable volume is found. The fixed subfolder is added only to a real
            // path, so null passes straight through to the caller.
            string result = this.GetExternalStorageRemovablePath();
            if (!string.IsNullOrEmpty(result))
            {
                // For example, /storage/ABCD-1234 gains the fixed subfolder name as its last
                // segment.
                result = Path.Combine(result, "Contoso");
            }
            
            return result;
        }

        private string GetExternalStorageRemovablePath()
        {
            // Entries can be null for an unmounted volume; those entries are skipped.
            Java.IO.File[] dirs = Android.App.Application.Context.GetExternalFilesDirs(null);
            // GetExternalFilesDirs(null) gives the app's files directory on each volume, with
            // primary storage first.
            foreach (Java.IO.File dir in dirs)
            {
                if (dir == null)
                {
                    continue;
                }
                // Keeps the volume root by cutting at "/Android". For example,
                // /storage/ABCD-1234/Android/data/pkg/files becomes /storage/ABCD-1234.
                string path = dir.Path.Split(new string[] { "/Android" }, StringSplitOptions.RemoveEmptyEntries)[0];
                // The first removable volume wins. The primary storage is normally emulated and is
                // skipped.
                if (Android.OS.Environment.InvokeIsExternalStorageRemovable(dir))
                {
                    return path;
                }
            }
            // Null rather than empty when nothing matches; the callers above test with
            // IsNullOrEmpty, so both count as no removable storage.
            return null;
        }
        #endregion ExternalStorage

        #endregion ICommonUIEnvironment
    }
}

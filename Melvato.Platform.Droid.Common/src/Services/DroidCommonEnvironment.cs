using Java.IO;
using Melvato.Core.Common.Helpers;
using Melvato.Core.Common.Helpers.Assembly;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Logging;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Melvato.Platform.Droid.Common.Services
{
    /// <summary>
    /// Implementation of ICommonUIEnvironment for Android specific platform
    /// </summary>
    public partial class DroidCommonEnvironment : ICommonUIEnvironment
    {
        /// <summary>
        /// Returns the platform target
        /// </summary>
        /// <returns></returns>
        public ProgramPlatform Platform() { return ProgramPlatform.Android; }

        /// <summary>
        /// Return the licence directory path
        /// </summary>
        /// <returns></returns>
        public virtual string LicenseDirectory()
        {
            // The licence files live in the same directory as the settings, so moving the settings
            // directory moves the licence too; subclasses may override to separate them.
            return this.SettingsDirectory();
        }

        /// <summary>
        /// Return the version info of the program
        /// </summary>
        /// <returns></returns>
        public string VersionInfoFile()
        {
            // Resolved against the process current directory at call time, so the result changes
            // if anything changes the current directory first.
            return Path.Combine(Path.Combine(Environment.CurrentDirectory, "resources"), "versioninfo.txt");
        }

        /// <summary>
        /// Return the directory for the installation of a device
        /// </summary>
        /// <returns></returns>
        public string InstallationFile()
        {
            // Relative to the current directory like the version info file, not to any settings or
            // data folder.
            return Path.Combine(Environment.CurrentDirectory, "install.ini");
        }

        /// <summary>
        /// Return the name of the schema folder
        /// </summary>
        /// <returns></returns>
        public string SchemaFolderName()
        {
            return "Schema";
        }

        /// <summary>
        /// Return the name of the setup folder
        /// </summary>
        /// <returns></returns>
        public string SetupFolderName()
        {
            return "Setup";
        }

        /// <summary>
        /// Return the name of the parameter folder
        /// </summary>
        /// <returns></returns>
        public string ParameterFolderName()
        {
            return "Parameter";
        }

        /// <summary>
        /// Return the name of the firmware folder
        /// </summary>
        /// <returns></returns>
        public string FirmwareFolderName()
        {
            return "Firmware";
        }

        /// <summary>
        /// Return the name of the Connections folder
        /// </summary>
        /// <returns></returns>
        public string ConnectionsFolderName()
        {
            return "Connections";
        }

        /// <summary>
        /// Return the name of the stations folder
        /// </summary>
        /// <returns></returns>
        public string StationsFolderName()
        {
            return "Stations";
        }

        /// <summary>
        /// Return the name of the data folder (old version 2.5 and prior)
        /// </summary>
        /// <returns></returns>
        [Obsolete("Use TempFolderName")]
        public string DataFolderName()
        {
            // Shares the value "Data" with MelvatoDataDataName, so code that still uses both
            // lands in the same folder name.
            return "Data";
        }

        /// <summary>
        /// Return the name of the data setup folder (old version 2.5 and prior)
        /// </summary>
        /// <returns></returns>
        [Obsolete("Use ConnectionsFolderName or StationsFolderName")]
        public string DataSetupFolderName()
        {
            // Same value as SetupFolderName, so the old data setup folder and the setup folder
            // cannot be told apart by name.
            return "Setup";
        }

        /// <summary>
        /// Return the name of the data images folder (old version 2.5 and prior)
        /// </summary>
        /// <returns></returns>
        [Obsolete("Use ConnectionsFolderName or StationsFolderName")]
        public string DataImagesFolderName()
        {
            return "Images";
        }

        /// <summary>
        /// Return the name of the spectrum folder
        /// </summary>
        /// <returns></returns>
        public string SpectrumFolderName()
        {
            return "Spectrum";
        }

        /// <summary>
        /// Return the name of the profile folder
        /// </summary>
        /// <returns></returns>
        public string ProfileFolderName()
        {
            return "Profile";
        }

        /// <summary>
        /// Returns the name of the data folder in the sommerdata folder
        /// </summary>
        /// <returns></returns>
        public string MelvatoDataDataName()
        {
            // Sub-folder names below the data root; callers combine them with that root
            // themselves, and renaming one breaks reading of folders already on the device.
            return "Data";
        }

        /// <summary>
        /// Returns the name of the program files folder in the sommerdata folder
        /// </summary>
        /// <returns></returns>
        public string MelvatoDataMetaDataName()
        {
            return "ProgramFiles";
        }

        /// <summary>
        /// Returns the name of the files folder in the sommerdata folder
        /// </summary>
        /// <returns></returns>
        public string MelvatoDataTQName()
        {
            return "TQ";
        }

        /// <summary>
        /// Returns the name of the files folder in the sommerdata folder
        /// </summary>
        /// <returns></returns>
        public string MelvatoDataRPName()
        {
            return "RP";
        }

        /// <summary>
        /// Returns the name of the files folder in the sommerdata folder
        /// </summary>
        /// <returns></returns>
        public string MelvatoDataPicturesName()
        {
            return "Pictures";
        }

        /// <summary>
        /// Returns the name of the files folder in the sommerdata folder
        /// </summary>
        /// <returns></returns>
        public string MelvatoDataStationsName()
        {
            return "Stations";
        }

        /// <summary>
        /// Returns the name of the files folder in the sommerdata folder
        /// </summary>
        /// <returns></returns>
        public string MelvatoDataMeasurementsName()
        {
            return "Measurements";
        }

        /// <summary>
        /// Returns the name of the files folder in the sommerdata folder
        /// </summary>
        /// <returns></returns>
        public string MelvatoDataProfilesName()
        {
            return "Profiles";
        }

        /// <summary>
        /// Returns the name of the files folder in the sommerdata folder
        /// </summary>
        /// <returns></returns>
        public string MelvatoDataCalibrationSetupsName()
        {
            return "CalibrationSetups";
        }

        /// <summary>
        /// Returns the name of the files folder in the sommerdata folder
        /// </summary>
        /// <returns></returns>
        public string MelvatoDataSensorCalibrationsName()
        {
            return "SensorCalibrations";
        }

        /// <summary>
        /// Returns the name of the files folder in the sommerdata folder
        /// </summary>
        /// <returns></returns>
        public string MelvatoDataSensorsName()
        {
            return "Sensors";
        }

        /// <summary>
        /// Returns the date of the assembly
        /// </summary>
        /// <returns></returns>
        public DateTime AssemblyDateTime()
        {
            // Gives the current time of the call, not a build or file time, so two calls never
            // report the same value.
            return DateTime.Now;
        }

        /// <summary>
        /// Returns all assemblies
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<AssemblyInfo> Assemblies()
        {
            var assemblies = new ObservableCollection<AssemblyInfo>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Assemblies without a file location, such as dynamic or in-memory ones, are
                // skipped because FileInfo needs a path.
                if (!String.IsNullOrEmpty(assembly.Location))
                {
                    var info = new AssemblyInfo();
                    var file = new FileInfo(assembly.Location);
                    info.AssemblyName = file.Name;
                    // GetName().Version is assumed to be set; an assembly without a version would
                    // throw here and abort the whole listing.
                    info.AssemblyVersion = assembly.GetName().Version.ToString();
                    info.AssemblyDateTime = ValueHelper.DateTimeToMelvatoDateTime(file.LastWriteTime);
                    assemblies.Add(info);
                }
            }
            // The list is ordered by file name and then the observable collection is reordered in
            // place with Move, so the returned instance keeps raising change events rather than
            // being replaced. Example: for B, A, C the first pass moves A from index 1 to 0,
            // giving A, B, C.
            var sorted = assemblies.OrderBy(info => info.AssemblyName).ToList();
            for (int i = 0; i < sorted.Count(); i++)
            {
                // IndexOf relies on reference equality of the AssemblyInfo objects, which holds
                // because sorted holds the same instances.
                assemblies.Move(assemblies.IndexOf(sorted[i]), i);
            }
            return assemblies;
        }

        /// <summary>
        /// Returns the user name of the platform
        /// </summary>
        /// <returns></returns>
        public string UserName()
        {
            // Not available on this platform; every identity and updater value below returns an
            // empty string rather than null, so callers should test for empty.
            return "";
        }

        /// <summary>
        /// Returns the hashed user name of the platform
        /// </summary>
        /// <returns></returns>
        public string UserHash()
        {
            return "";
        }

        /// <summary>
        /// Returns the domain name of the platform
        /// </summary>
        /// <returns></returns>
        public string DomainName()
        {
            return "";
        }

        /// <summary>
        /// Returns the machine name of the platform
        /// </summary>
        /// <returns></returns>
        public string MachineName()
        {
            return "";
        }

        /// <summary>
        /// Returns the name of the main file used for updates
        /// </summary>
        /// <returns></returns>
        public string UpdateLinkVersion()
        {
            return "";
        }

        /// <summary>
        /// Returns the exe file of the link updater
        /// </summary>
        /// <returns></returns>
        public string UpdateExe()
        {
            return "";
        }

        /// <summary>
        /// Returns the user parameter file of the link updater
        /// </summary>
        /// <returns></returns>
        public string UpdateParamUser()
        {
            return "";
        }

        /// <summary>
        /// Returns the admin parameter file of the link updater
        /// </summary>
        /// <returns></returns>
        public string UpdateParamAdmin()
        {
            return "";
        }

        /// <summary>
        /// Returns the name of the platform
        /// </summary>
        /// <returns></returns>
        public string OperatingSystem()
        {
            return "";
        }

        /// <summary>
        /// Returns the platform of the operating system of the platform
        /// </summary>
        /// <returns></returns>
        public string OperatingSystemPlatform()
        {
            // On Android this is the runtime's platform id (typically Unix), not a name such as
            // Android.
            return Environment.OSVersion.Platform.ToString();
        }

        /// <summary>
        /// Returns the service pack of the operating system of the platform
        /// </summary>
        /// <returns></returns>
        public string OperatingSystemServicePack()
        {
            return Environment.OSVersion.ServicePack;
        }
        /// <summary>
        /// Returns the version of the operating system of the platform
        /// </summary>
        /// <returns></returns>
        public string OperatingSystemVersion()
        {
            // The user-visible Android release string, unlike OperatingSystemPlatform which comes
            // from the .NET runtime.
            return Android.OS.Build.VERSION.Release;
        }

        /// <summary>
        /// Returns true if the operating system of the platform is 64 bit version
        /// </summary>
        /// <returns></returns>
        public bool OperatingSystem64Bit()
        {
            return Environment.Is64BitOperatingSystem;
        }

        /// <summary>
        /// Returns the name of the framework of the platform
        /// </summary>
        /// <returns></returns>
        public string Framework()
        {
            return Environment.Version.ToString();
        }

        /// <summary>
        /// Returns a registry value
        /// </summary>
        /// <returns></returns>
        public string RegistryValue(bool localmachine, string path, string name)
        {
            // Android has no registry; always null, unlike the empty strings above, so callers
            // must handle null.
            return null;
        }
    }
}

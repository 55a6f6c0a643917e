/*
 * Builds the folder and file paths this configuration object uses, from names supplied by the
 * IUIEnvironment resolved from the IoC container, the running platform and the program session.
 * Init(ProgramSession) puts the caller's session on the shared CommonObject only while the
 * parameterless Init runs, then resets it and keeps the session on this object. Init first reads
 * raw directories and bare folder names, then moves an old config and upload file out of the
 * settings folder's parent if the settings folder is new, and calls LoadFolders. It then roots the
 * bare names under the documents folder, or under Documents\Commander on Windows, and for the
 * Profiler and TQ sessions builds a metadata tree under the data root. Only after all paths exist
 * does Load read the config file, and the logging path is finished last. CleanUp deletes the temp
 * directory.
 */
using MvvmCross;
using MvvmCross.ViewModels;
using Commander.Core.Base.Services;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Permission;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Models;
using Melvato.Core.Logging;
using System.IO;

namespace Commander.Core.Base.Model.Config
{ 
    public sealed partial class ConfigObject : MvxNotifyPropertyChanged 
    {
        // programsession von der gui bekommen
        public void Init(ProgramSession programsession)
        {
            // The session is set before the parameterless Init runs, so anything reading
            // CommonObject during path building sees the caller's session. Afterwards it is reset
            // to CommanderNotOpen and the value is kept on this object instead.
            CommonObject.Instance.ProgramSession = programsession;
            Init();
            CommonObject.Instance.ProgramSession = ProgramSession.CommanderNotOpen;
            ProgramSession = programsession;
        }
         
        #region Id="0", Initialisierung der Variablen

        // id="00", Initialisierung
        public void Init()
        {
            // Resolved from the MvvmCross IoC container, so an IUIEnvironment must be registered
            // before Init is called. Every raw directory and name below is read from this one
            // instance.
            var envinfo = Mvx.IoCProvider.Resolve<IUIEnvironment>();
            // The platform is stored on the shared CommonObject before any of the platform
            // branches below are tested.
            CommonObject.Instance.ProgramPlatform = envinfo.Platform();
            _programdirectory = envinfo.ProgramDirectory();
            _documentdirectory = envinfo.DocumentsDirectory();
            _settingsdirectory = envinfo.SettingsDirectory();
            //Nur wenn noch nicht gesetzt
            if (string.IsNullOrEmpty(_registryjavapath))
            {
                //windows: registry, android: variable evaluation
                _registryjavapath = envinfo.JavaPath();
            }
            // These are bare folder names, not paths. They are rooted further down under the
            // documents folder, the Commander base folder or the metadata tree, depending on
            // platform and session.
            _schemadirectory = envinfo.SchemaFolderName();
            _setupdirectory = envinfo.SetupFolderName();
            _parameterdirectory = envinfo.ParameterFolderName();
            _firmwaredirectory = envinfo.FirmwareFolderName();
            _connectionsdirectory = envinfo.ConnectionsFolderName();
            _stationsdirectory = envinfo.StationsFolderName();
            _datadirectory = envinfo.DataFolderName();
            _spectrumdirectory = envinfo.SpectrumFolderName();
            _profiledirectory = envinfo.ProfileFolderName();
            
            // Reset to a relative default on every run. It is rooted later: on Windows only in the
            // permitted branch, and on other platforms under documents after Load.
            _loggingpath = "Log";

            // Only Android gets a license folder here: the environment's license directory plus
            // the Commander subfolder, created if missing and published on CommonObject.
            if ( ProgramPlatform == ProgramPlatform.Android)
            {
                var licensedirectory = envinfo.LicenseDirectory();
                licensedirectory = Path.Combine(licensedirectory, LoggerConstants.FOLDER_COMMANDER);
                FileHelper.EnsureFolderExists(licensedirectory);
                CommonObject.Instance.LicenseDirectory = licensedirectory;
            }
            
            // The Log folder of the documents, where the file log of Setup writes. On other
            // platforms the log directory is left as it was.
            switch (ProgramPlatform)
                {
                case ProgramPlatform.Android:
                    _logdirectory = Path.Combine(_documentdirectory, LoggerConstants.FOLDER_LOG);
                    break;
                case ProgramPlatform.Windows:
                    _logdirectory = Path.Combine(_documentdirectory, LoggerConstants.FOLDER_LOG);
                    break;
                }
            // Data-root path and the bare names of its data, metadata, stations and sensors
            // subfolders. The subfolders are combined into full paths only in the Profiler and TQ
            // sessions.
            MelvatoDataPath = envinfo.MelvatoDataDirectory();
            _sommerdatadatadirectory = envinfo.MelvatoDataDataName();
            _sommerdatametadatadirectory = envinfo.MelvatoDataMetaDataName();
            _sommerdatastationsdirectory = envinfo.MelvatoDataStationsName();
            _sommerdatasensorsdirectory = envinfo.MelvatoDataSensorsName();
            // Subfolder names used as the last folder segment of the RP (Profiler) and TQ metadata
            // paths below.
            MelvatoDataTQSubfolder = envinfo.MelvatoDataTQName();
            MelvatoDataRPSubfolder = envinfo.MelvatoDataRPName();
            MelvatoDataMeasurementsSubfolder = envinfo.MelvatoDataMeasurementsName();
            MelvatoDataCalibrationSetupsSubfolder =  envinfo.MelvatoDataCalibrationSetupsName();
            MelvatoDataSensorCalibrationsSubfolder =  envinfo.MelvatoDataSensorCalibrationsName();
            MelvatoDataProfilesSubfolder = envinfo.MelvatoDataProfilesName();
            MelvatoDataPicturesSubfolder = envinfo.MelvatoDataPicturesName();

            // These file fields start as bare names. The Profiler/TQ branch reuses each one as the
            // middle path segment when it turns it into a full file path; in other sessions they
            // stay bare names.
            MelvatoDataProfilerMeasurementsFile = envinfo.MelvatoDataMeasurementsName();
            MelvatoDataProfilerProfilesFile = envinfo.MelvatoDataProfilesName();
            MelvatoDataTQMeasurementsFile = envinfo.MelvatoDataMeasurementsName();
            MelvatoDataTQCalibrationSetupsFile = envinfo.MelvatoDataCalibrationSetupsName();
            MelvatoDataTQSensorCalibrationsFile = envinfo.MelvatoDataSensorCalibrationsName();

            _installationfile = envinfo.InstallationFile();
            //Nur wenn noch nicht gesetzt
            if (string.IsNullOrEmpty(_programmerexefile))
            {
                _programmerexefile = envinfo.ProgrammerExeFile();

            }
            //Nur wenn noch nicht gesetzt
            if (string.IsNullOrEmpty(_networkprogrammerjavafile))
            {
                _networkprogrammerjavafile = envinfo.NetworkProgrammerJavaFile();
            }
            _datasetupdirectory = envinfo.DataSetupFolderName();
            _dataimagesdirectory = envinfo.DataImagesFolderName();

            // True only when the program runs from the program-files location and the settings
            // folder does not exist yet. The test must come before the folder is created on the
            // next step, otherwise it could never be true.
            bool installedinexeensitive = false;
            if (envinfo.ExeInProgramFiles() && !FileHelper.FolderExists(_settingsdirectory))
            {
                installedinexeensitive = true;
            }
            FileHelper.EnsureFolderExists(_settingsdirectory);

            // The config file is named after the assembly with an .xml extension. For example,
            // assembly name "App" gives "App.xml", which becomes <settings>\App.xml on the next
            // line.
            _configfilename = Path.ChangeExtension(envinfo.AssemblyName(), ".xml");

            _configfilename = Path.Combine(_settingsdirectory, _configfilename);
            if (installedinexeensitive)
            {
                // The old config lived in the parent of the settings folder under the same file
                // name. For example, if the settings folder is X\Settings, the old file is
                // X\Commander.xml. It is copied with overwrite, deleted once the copy exists, and
                // the folders are saved before LoadFolders runs at line 130.
                var configold = Path.Combine(Path.GetDirectoryName(_settingsdirectory), Path.GetFileName(_configfilename));
                if (FileHelper.FileExists(configold))
                {
                    FileHelper.TryCopy(configold, _configfilename, true);
                    if (FileHelper.FileExists(_configfilename))
                    {
                        FileHelper.DeleteFile(configold);
                    }
                    SaveFolders();
                }
            }
            // Runs after the migration above, so a moved config file is already in place when the
            // folders are loaded.
            LoadFolders();

            if (ProgramPlatform == ProgramPlatform.Windows)
            {
                // Windows roots its folders under Documents\Commander. Path.Combine returns the
                // second argument unchanged when it is already rooted, so a field that already
                // holds an absolute path keeps it.
                var basepath = Path.Combine(_documentdirectory, "Commander");
                _schemadirectory = Path.Combine(basepath, _schemadirectory);
                FileHelper.EnsureFolderExists(_schemadirectory);

                _setupdirectory = Path.Combine(basepath, _setupdirectory);
                FileHelper.EnsureFolderExists(_setupdirectory);

                _connectionsdirectory = Path.Combine(basepath, _connectionsdirectory);
                FileHelper.EnsureFolderExists(_connectionsdirectory);

                _stationsdirectory = Path.Combine(basepath, _stationsdirectory);
                FileHelper.EnsureFolderExists(_stationsdirectory);

                // The parameter, data, spectrum, profile, logging and temp folders are rooted here
                // only outside the Profiler and TQ sessions, and only when external-storage
                // permission is granted. Otherwise they keep their bare names or their earlier
                // values.
                if (ProgramSession != ProgramSession.Profiler && ProgramSession != ProgramSession.TQ && PermissionsObject.Instance.ExternalStorage)
                {
                    _parameterdirectory = Path.Combine(basepath, _parameterdirectory);
                    _parameterdirectoryadmin = _parameterdirectory;
                    FileHelper.EnsureFolderExists(_parameterdirectory);

                    _datadirectory = Path.Combine(basepath, _datadirectory);
                    FileHelper.EnsureFolderExists(_datadirectory);

                    _spectrumdirectory = Path.Combine(basepath, _spectrumdirectory);
                    FileHelper.EnsureFolderExists(_spectrumdirectory);
                    // The spectrum PDF output shares the spectrum folder. Profile CSV import and
                    // profile PDFs share the profile folder, and quality checks share the
                    // parameter folder.
                    _spectrumpdfdirectory = _spectrumdirectory;

                    _profiledirectory = Path.Combine(basepath, _profiledirectory);
                    FileHelper.EnsureFolderExists(_profiledirectory);
                    _profilecsvimportdirectory = _profiledirectory;
                    _profilepdfdirectory = _profiledirectory;

                    _qualitycheckdirectory = _parameterdirectory;

                    _loggingpath = Path.Combine(basepath, _loggingpath);
                    FileHelper.EnsureFolderExists(_loggingpath);

                    // The temp folder is rooted under the base folder but is not created here.
                    _tempdirectory = envinfo.TempFolderName();
                    _tempdirectory = Path.Combine(basepath, _tempdirectory);
                }
            }
            else
            {
                // Other platforms root every folder directly under documents. Documents is created
                // first so the subfolders can be made inside it.
                FileHelper.EnsureFolderExists(_documentdirectory);

                _schemadirectory = Path.Combine(_documentdirectory, _schemadirectory);
                FileHelper.EnsureFolderExists(_schemadirectory);

                _setupdirectory = Path.Combine(_documentdirectory, _setupdirectory);
                FileHelper.EnsureFolderExists(_setupdirectory);

                _parameterdirectory = Path.Combine(_documentdirectory, _parameterdirectory);
                _parameterdirectoryadmin = _parameterdirectory;
                FileHelper.EnsureFolderExists(_parameterdirectory);

                // The firmware folder is rooted and created only when firmware management is on;
                // otherwise the field keeps its bare name.
                if (ConfigSession.Instance.FirmwareManagement)
                {
                    _firmwaredirectory = Path.Combine(_documentdirectory, _firmwaredirectory);
                    FileHelper.EnsureFolderExists(_firmwaredirectory);
                }
                _connectionsdirectory = Path.Combine(_documentdirectory, _connectionsdirectory);
                FileHelper.EnsureFolderExists(_connectionsdirectory);
                _stationsdirectory = Path.Combine(_documentdirectory, _stationsdirectory);
                FileHelper.EnsureFolderExists(_stationsdirectory);
                _datadirectory = Path.Combine(_documentdirectory, _datadirectory);
                FileHelper.EnsureFolderExists(_datadirectory);

                _spectrumdirectory = Path.Combine(_documentdirectory, _spectrumdirectory);
                FileHelper.EnsureFolderExists(_spectrumdirectory);
                _spectrumpdfdirectory = _spectrumdirectory;

                // The profile folder is rooted here but not created, unlike its neighbours.
                _profiledirectory = Path.Combine(_documentdirectory, _profiledirectory);
                _profilecsvimportdirectory = _profiledirectory;
                _profilepdfdirectory = _profiledirectory;

                _qualitycheckdirectory = _parameterdirectory;

                // Data import reads from the data folder. Station import and radio setup read from
                // the documents folder itself.
                _dataimportdirectory = _datadirectory;
                _stationimportdirectory = _documentdirectory;
                _radiosetupdirectory = _documentdirectory;

                // A fixed temp folder name under documents, not created here.
                _tempdirectory = "TTempC";
                _tempdirectory = Path.Combine(_documentdirectory, _tempdirectory);
            }

            // Profiler and TQ keep their data under the data root, which must already hold a path
            // because it is the base of every combine here. The layout is root\<data>,
            // root\<metadata> and root\<metadata>\<stations>.
            switch (ProgramSession)
            {
                case ProgramSession.Profiler:
                case ProgramSession.TQ:
                    FileHelper.EnsureFolderExists(_sommerdatadirectory);

                    _sommerdatadatadirectory = Path.Combine(_sommerdatadirectory, envinfo.MelvatoDataDataName());
                    FileHelper.EnsureFolderExists(_sommerdatadatadirectory);

                    _sommerdatametadatadirectory = Path.Combine(_sommerdatadirectory, envinfo.MelvatoDataMetaDataName());
                    FileHelper.EnsureFolderExists(_sommerdatametadatadirectory);

                    _sommerdatastationsdirectory = Path.Combine(_sommerdatametadatadirectory, envinfo.MelvatoDataStationsName());
                    FileHelper.EnsureFolderExists(_sommerdatastationsdirectory);

                    // Each folder is created before the file name is appended, so
                    // EnsureFolderExists always receives a directory. For example, metadata M,
                    // measurements name "Measurements" and RP subfolder "RP" give folder
                    // M\Measurements\RP and file M\Measurements\RP\Measurements.xml.
                    MelvatoDataProfilerMeasurementsFile = Path.Combine(_sommerdatametadatadirectory, MelvatoDataProfilerMeasurementsFile);
                    MelvatoDataProfilerMeasurementsFile = Path.Combine(MelvatoDataProfilerMeasurementsFile, MelvatoDataRPSubfolder);
                    FileHelper.EnsureFolderExists(MelvatoDataProfilerMeasurementsFile);
                    MelvatoDataProfilerMeasurementsFile = Path.Combine(MelvatoDataProfilerMeasurementsFile, Path.ChangeExtension(envinfo.MelvatoDataMeasurementsName(), ".xml"));

                    MelvatoDataProfilerProfilesFile = Path.Combine(_sommerdatametadatadirectory, MelvatoDataProfilerProfilesFile);
                    MelvatoDataProfilerProfilesFile = Path.Combine(MelvatoDataProfilerProfilesFile, MelvatoDataRPSubfolder);
                    FileHelper.EnsureFolderExists(MelvatoDataProfilerProfilesFile);
                    MelvatoDataProfilerProfilesFile = Path.Combine(MelvatoDataProfilerProfilesFile, Path.ChangeExtension(envinfo.MelvatoDataProfilesName(), ".xml"));

                    // The TQ files follow the same pattern, but with the TQ subfolder as the last
                    // folder segment.
                    MelvatoDataTQMeasurementsFile = Path.Combine(_sommerdatametadatadirectory, MelvatoDataTQMeasurementsFile);
                    MelvatoDataTQMeasurementsFile = Path.Combine(MelvatoDataTQMeasurementsFile, MelvatoDataTQSubfolder);
                    FileHelper.EnsureFolderExists(MelvatoDataTQMeasurementsFile);
                    MelvatoDataTQMeasurementsFile = Path.Combine(MelvatoDataTQMeasurementsFile, Path.ChangeExtension(envinfo.MelvatoDataMeasurementsName(), ".xml"));

                    MelvatoDataTQCalibrationSetupsFile = Path.Combine(_sommerdatametadatadirectory, MelvatoDataTQCalibrationSetupsFile);
                    MelvatoDataTQCalibrationSetupsFile = Path.Combine(MelvatoDataTQCalibrationSetupsFile, MelvatoDataTQSubfolder);
                    FileHelper.EnsureFolderExists(MelvatoDataTQCalibrationSetupsFile);
                    MelvatoDataTQCalibrationSetupsFile = Path.Combine(MelvatoDataTQCalibrationSetupsFile, Path.ChangeExtension(envinfo.MelvatoDataCalibrationSetupsName(), ".xml"));

                    MelvatoDataTQSensorCalibrationsFile = Path.Combine(_sommerdatametadatadirectory, MelvatoDataTQSensorCalibrationsFile);
                    MelvatoDataTQSensorCalibrationsFile = Path.Combine(MelvatoDataTQSensorCalibrationsFile, MelvatoDataTQSubfolder);
                    FileHelper.EnsureFolderExists(MelvatoDataTQSensorCalibrationsFile);
                    MelvatoDataTQSensorCalibrationsFile = Path.Combine(MelvatoDataTQSensorCalibrationsFile, Path.ChangeExtension(envinfo.MelvatoDataSensorCalibrationsName(), ".xml"));

                    // Called while _tempdirectory still holds the value from the platform branch,
                    // so that earlier folder is the one deleted. The temp path is then re-rooted
                    // under documents.
                    DeleteTempDirectory();
                    _tempdirectory = envinfo.TempFolderName();
                    _tempdirectory = Path.Combine(_documentdirectory, _tempdirectory);
                    break;
            }

            // A second pass sets the folders that differ between TQ and Profiler. It relies on the
            // metadata path built in the switch above.
            switch (ProgramSession)
            {
                case ProgramSession.TQ:
                    // path is created at runtime
                    _sommerdatasensorsdirectory = Path.Combine(_sommerdatametadatadirectory, _sommerdatasensorsdirectory);
                    _sommerdatasensorsdirectory = Path.Combine(_sommerdatasensorsdirectory, MelvatoDataTQSubfolder);
                    FileHelper.EnsureFolderExists(_sommerdatasensorsdirectory);

                    _connectionsdirectory = Path.Combine(_sommerdatametadatadirectory, envinfo.ConnectionsFolderName());
                    _connectionsdirectory = Path.Combine(_connectionsdirectory, MelvatoDataTQSubfolder);
                    FileHelper.EnsureFolderExists(_connectionsdirectory);

                    // Stations for TQ: metadata\<stations name>\<TQ subfolder>. This folder is not
                    // created in this branch.
                    _stationsdirectory = Path.Combine(_sommerdatametadatadirectory, envinfo.StationsFolderName());
                    _stationsdirectory = Path.Combine(_stationsdirectory, MelvatoDataTQSubfolder);

                    switch (ProgramPlatform)
                    {
                        case ProgramPlatform.Android:
                            // On Android, import, export and every output folder point at the
                            // transfer directory. On Windows, import and export keep the values
                            // they already had.
                            _importdirectory = envinfo.TransferDirectory();
                            _picturesimportdirectory = envinfo.PicturesDirectory();
                            _exportdirectory = envinfo.TransferDirectory();
                            _outputbiberdirectory = envinfo.TransferDirectory();
                            _outputcsvdirectory = envinfo.TransferDirectory();
                            _outputreportdirectory = envinfo.TransferDirectory();
                            break;
                        case ProgramPlatform.Windows:
                            _picturesimportdirectory = envinfo.PicturesDirectory();
                            _outputbiberdirectory = envinfo.TransferDirectory();
                            _outputcsvdirectory = envinfo.TransferDirectory();
                            _outputreportdirectory = envinfo.TransferDirectory();
                            break;
                    }
                    if (ProgramPlatform == ProgramPlatform.Windows)
                    {
                        // Set only on Windows; on Android the flag is left unchanged.
                        ShowImportTQDatabase = true;
                    }
                    break;
                case ProgramSession.Profiler:
                    // Profiler mirrors TQ with the RP subfolder, and here the stations folder is
                    // created as well.
                    _connectionsdirectory = Path.Combine(_sommerdatametadatadirectory, envinfo.ConnectionsFolderName());
                    _connectionsdirectory = Path.Combine(_connectionsdirectory, MelvatoDataRPSubfolder);
                    FileHelper.EnsureFolderExists(_connectionsdirectory);

                    _stationsdirectory = Path.Combine(_sommerdatametadatadirectory, envinfo.StationsFolderName());
                    _stationsdirectory = Path.Combine(_stationsdirectory, MelvatoDataRPSubfolder);
                    FileHelper.EnsureFolderExists(_stationsdirectory);

                    switch (ProgramPlatform)
                    {
                        case ProgramPlatform.Android:
                            _importdirectory = envinfo.TransferDirectory();
                            _picturesimportdirectory = envinfo.PicturesDirectory();
                            _profilerprofilecsvimportdirectory = envinfo.TransferDirectory();
                            _exportdirectory = envinfo.TransferDirectory();
                            _outputreportdirectory = envinfo.TransferDirectory();
                            // On both platforms the profile commander folder equals the profile
                            // folder. On Windows in this session that folder was not rooted above,
                            // so it holds whatever value it had before.
                            _profilecommanderdirectory = _profiledirectory;
                            break;
                        case ProgramPlatform.Windows:
                            _picturesimportdirectory = envinfo.PicturesDirectory();
                            _outputreportdirectory = envinfo.TransferDirectory();
                            _profilecommanderdirectory = _profiledirectory;
                            break;
                    }
                    break;
            }


            // Combined with the final stations folder, so in TQ and Profiler the stations data
            // file sits inside the metadata stations subfolder.
            _stationsdatafile = envinfo.StationsDataFileName();
            _stationsdatafile = Path.Combine(_stationsdirectory, _stationsdatafile);

            _uploadfile = envinfo.UploadFileName();
            _uploadfile = Path.Combine(_settingsdirectory, _uploadfile);
            // The upload file is migrated by the same rule as the config file: copy with
            // overwrite, then delete the old file only if the copy exists. Unlike the config
            // migration, no SaveFolders follows.
            if (installedinexeensitive)
            {
                var uploadold = Path.Combine(Path.GetDirectoryName(_settingsdirectory), Path.GetFileName(_uploadfile));
                if (FileHelper.FileExists(uploadold))
                {
                    FileHelper.TryCopy(uploadold, _uploadfile, true);
                    if (FileHelper.FileExists(_uploadfile))
                    {
                        FileHelper.DeleteFile(uploadold);
                    }
                }
            }

            // Reads the config file from _configfilename, which is built above. This is why Load
            // comes after all the path building.
            Load();

            if (ProgramPlatform == ProgramPlatform.Windows)
            {
                // On Windows a non-empty logging file name is appended to the folder. For example,
                // folder ...\Commander\Log and name "app.log" give ...\Commander\Log\app.log.
                if (!string.IsNullOrEmpty(_loggingfilename))
                {
                    _loggingpath = Path.Combine(_loggingpath, _loggingfilename);
                }
            }
            else
            {
                // Other platforms root the logging path under documents. If it ends in a file
                // name, only its folder is created. For example, "Log\app.log" gives
                // documents\Log\app.log, and documents\Log is the folder ensured.
                _loggingpath = Path.Combine(_documentdirectory, _loggingpath);
                var parentpath = _loggingpath;
                if (Path.HasExtension(parentpath))
                {
                    parentpath = Path.GetDirectoryName(parentpath);
                }
                if (!FileHelper.FileExists(parentpath))
                {
                    try
                    {
                        FileHelper.EnsureFolderExists(parentpath);
                    }
                    catch
                    {
                        // If the folder cannot be created, the path falls back to the Log folder
                        // under documents and the file name is cleared. The fallback folder itself
                        // is not created here.
                        _loggingpath = Path.Combine(_documentdirectory, "Log");
                        _loggingfilename = "";
                    }
                }
            }
        }

        public void CleanUp()
        {
            // Deletes whatever temp directory the last Init left in _tempdirectory.
            DeleteTempDirectory();
        }

        #endregion

        private void Load()
        {
            // Delegates to the path overload with the config file path that Init computed. It must
            // not run before Init has set _configfilename.
            Load(_configfilename);
        }

    }
}

/*
 * Holds the program's runtime configuration as one bindable object. It covers the active session
 * and program name, the authorization mode, language and font size, working directories, tool
 * paths and clamped numeric limits. Session, program name, platform and culture are read from or
 * written through to CommonObject.Instance. Other values live in fields here, and some setters
 * push changes on through Mediator messages and RaisePropertyChanged. Admin, Overlay and
 * AuthorizationType drive one another and depend on the order of assignment. Directory setters
 * accept only folders that already exist, and numeric setters clamp to ConfigConstants ranges.
 */
using Commander.Core.Base.Helpers.ExternalStorage;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.Roughness;
using Commander.Core.Base.Helpers.Spectrum.Constants;
using Commander.Core.Base.Services;
using Commander.Core.Lng;

using MvvmCross;
using MvvmCross.ViewModels;

using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Models;
using Melvato.Core.Common.Services;

using System;
using System.Globalization;
using System.IO;
using System.Linq.Expressions;
using System.Text;

namespace Commander.Core.Base.Model.Config
{
    public sealed partial class ConfigObject : MvxNotifyPropertyChanged
    {
        #region Properties
        #region Commander
        private string _configfilename;
        /// <summary>
        /// Set by the ProgramSession setter when the new session, the previous session or
        /// ConfigSession's initial session is Profiler or TQ. ProgramSessionInit can also overwrite
        /// it directly.
        /// </summary>
        private bool _programsessioninit;
        private ProgramMode _programmode;
        private bool _admin;
        private bool _overlay;
        /// <summary>
        /// Backing flag for AdminPointer. Admin and Overlay reset it through the property so that
        /// change notification is raised.
        /// </summary>
        public bool _adminpointer;
        private bool _isupdate;

        /// <summary>
        /// Read-only pass-through. The platform is owned by CommonObject.Instance, and
        /// LoadSchemaFromWeb checks it.
        /// </summary>
        public ProgramPlatform ProgramPlatform { get { return CommonObject.Instance.ProgramPlatform; } }
        public ProgramSession ProgramSession
        {
            // The session is stored in CommonObject.Instance, not in this object, so every reader
            // of CommonObject sees the same value.
            get { return CommonObject.Instance.ProgramSession; }
            set
            {
                // Start from false. Any of the three checks below can turn the flag on, and none
                // of them turns it off again.
                _programsessioninit = false;

                switch (value)
                {
                    case ProgramSession.Profiler:
                    case ProgramSession.TQ:
                        {
                            _programsessioninit = true;
                            break;
                        }
                }

                // This reads the session that is being replaced, because the new value is not
                // written until after the third check. Example: switching from TQ to QCommander
                // still leaves the flag true, because the old session was TQ. Moving the write
                // above this switch would lose that case.
                switch (CommonObject.Instance.ProgramSession)
                {
                    case ProgramSession.Profiler:
                    case ProgramSession.TQ:
                        {
                            _programsessioninit = true;
                            break;
                        }
                }

                // ConfigSession's initial session counts as well, so the flag stays true for the
                // whole run if the program started in Profiler or TQ mode.
                switch (ConfigSession.Instance.ProgramSessionInit)
                {
                    case ProgramSession.Profiler:
                    case ProgramSession.TQ:
                        {
                            _programsessioninit = true;
                            break;
                        }
                }

                CommonObject.Instance.ProgramSession = value;

                // Derives the display name from the session that was just stored. Assigning
                // through ProgramName also updates the main window title and raises change
                // notification.
                switch (CommonObject.Instance.ProgramSession)
                {
                    case ProgramSession.QCommander: { ProgramName = "Q-Commander"; break; }
                    case ProgramSession.RQCommanderOverlay: { ProgramName = "RQ-Commander"; break; }
                    case ProgramSession.SQCommander: { ProgramName = "SQ-Commander"; break; }
                    case ProgramSession.Profiler: { ProgramName = "RP-Commander"; break; }
                    case ProgramSession.TQ: { ProgramName = "TQ-Commander"; break; }
                    case ProgramSession.TELMELINKanal: { ProgramName = "TELMELIN-Commander"; break; }
                    // Any session not listed, including TELMELIN-Commander's siblings not named
                    // above, falls back to the generic name.
                    default: { ProgramName = "Commander"; break; }
                }
            }
        }

        /// <summary>
        /// Plain access to the flag computed by the ProgramSession setter. Writing it here raises
        /// no notification and does not change the session.
        /// </summary>
        public bool ProgramSessionInit
        {
            get { return _programsessioninit; }
            set { _programsessioninit = value; }
        }

        /// <summary>
        /// The name is kept in CommonObject.Instance. This property adds the side effects of a
        /// change.
        /// </summary>
        public string ProgramName
        {
            get { return CommonObject.Instance.ProgramName; }
            set
            {
                CommonObject.Instance.ProgramName = value;
                // Asks mediator listeners to refresh the main window title before bindings are
                // notified. The message carries no payload, so listeners must read ProgramName
                // back themselves.
                Mediator.NotifyColleagues(MediatorBaseConstants.MEDIATOR_UPDATE_MAINWINDOW_TITLE, null);
                RaisePropertyChanged(() => ProgramName);
            }
        }

        public ProgramTypes ProgramType { get { return CommonObject.Instance.ProgramType; } }

        /// <summary>
        /// Stored only here. The setter raises notification on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public ProgramMode ProgramMode
        {
            get { return _programmode; }
            set
            {
                _programmode = value;
                RaisePropertyChanged(() => ProgramMode);
            }
        }

        /// <summary>
        /// Admin and Overlay exclude each other. Turning Admin on clears the Overlay field
        /// directly, not through the Overlay property, so Overlay's own side effects do not run.
        /// </summary>
        public bool Admin
        {
            get { return _admin; }
            set
            {
                if (_admin != value)
                {
                    // The field must be set before AuthorizationType is assigned, because the
                    // AuthorizationType setter downgrades Administrator to Normal while Admin
                    // reads false.
                    _admin = value;

                    if (_admin)
                    {
                        AuthorizationType = AuthorizationType.Administrator;
                        _overlay = false;
                    }
                    else
                    {
                        // Restores the last non-special authorization remembered by the
                        // AuthorizationType setter. Example: Normal, then Admin on gives
                        // Administrator; Admin off then returns to Normal. AdminPointer is cleared
                        // so the pointer state does not outlive admin mode.
                        AuthorizationType = _adminauthorizationtype;
                        AdminPointer = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as Admin for overlay mode. Here AdminPointer is reset on every change,
        /// whether the flag turns on or off.
        /// </summary>
        public bool Overlay
        {
            get { return _overlay; }
            set
            {
                if (_overlay != value)
                {
                    // Set before AuthorizationType is assigned so that the Overlay guard in that
                    // setter accepts AuthorizationType.Overlay.
                    _overlay = value;

                    AdminPointer = false;

                    if (_overlay)
                    {
                        AuthorizationType = AuthorizationType.Overlay;
                        // Cleared through the field so that the Admin setter's restore logic does
                        // not run and overwrite the Overlay authorization just set.
                        _admin = false;
                    }
                    else
                    {
                        AuthorizationType = _adminauthorizationtype;
                    }
                }
            }
        }

        /// <summary>
        /// Notifies only on a real change. Admin and Overlay reset it through this property so
        /// bound views update.
        /// </summary>
        public bool AdminPointer
        {
            get { return _adminpointer; }
            set
            {
                if (_adminpointer != value)
                {
                    _adminpointer = value;

                    RaisePropertyChanged(() => AdminPointer);
                }
            }
        }

        /// <summary>
        /// Builds the help file path from the program directory reported by IUIEnvironment. It
        /// picks a file per session, tries the current language, then English. If the folder or
        /// both language files are missing, it returns an empty string.
        /// </summary>
        public string HelpFile
        {
            get
            {
                string helpfileFolder = Mvx.IoCProvider.Resolve<IUIEnvironment>().ProgramDirectory();
                {
                    if (FileHelper.FolderExists(helpfileFolder))
                    {
                        string helpfileName;

                        // The default file covers every session not listed in the switch below.
                        // Q-Commander and RQ-Commander have different help files.
                        string helpfile = ConfigConstants.FILE_HELP_COMMANDER;

                        switch (ProgramSession)
                        {
                            // Q-Commander sessions use the RQ help file constant.
                            case ProgramSession.QCommander: { helpfile = ConfigConstants.FILE_HELP_RQCOMMANDER; break; }
                            case ProgramSession.RQCommanderOverlay: { helpfile = ConfigConstants.FILE_HELP_RQCOMMANDER_OVERLAY; break; }
                            case ProgramSession.SQCommander: { helpfile = ConfigConstants.FILE_HELP_SQCOMMANDER; break; }
                            case ProgramSession.Profiler: { helpfile = ConfigConstants.FILE_HELP_RPCOMMANDER; break; }
                            case ProgramSession.TQ: { helpfile = ConfigConstants.FILE_HELP_TQCOMMANDER; break; }
                        }

                        // The combined path still holds the language placeholder.
                        // HelpFileOfLanguage substitutes it in the next steps.
                        helpfile = Path.Combine(helpfileFolder, helpfile);

                        helpfileName = HelpFileOfLanguage(helpfile, Language);
                        if (FileHelper.FileExists(helpfileName))
                        {
                            return helpfileName;
                        }

                        // Fallback when no help file exists for the UI language: the English
                        // variant of the same file.
                        helpfileName = HelpFileOfLanguage(helpfile, "en");
                        if (FileHelper.FileExists(helpfileName))
                        {
                            return helpfileName;
                        }
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Swaps every "xx" in the file name for the language code, leaving the folder part
        /// untouched. Example: folder\help_xx.pdf with "de" becomes folder\help_de.pdf. It returns
        /// an empty string when the folder does not exist, so the caller's FileExists check then
        /// fails.
        /// </summary>
        private string HelpFileOfLanguage(string helpfile, string language)
        {
            string helpfileFolder = System.IO.Path.GetDirectoryName(helpfile);
            {
                if (FileHelper.FolderExists(helpfileFolder))
                {
                    // Only the file name is edited, so an "xx" inside a folder name on the path is
                    // never replaced.
                    helpfile = System.IO.Path.GetFileName(helpfile);
                    helpfile = helpfile.Replace("xx", language);
                    helpfile = System.IO.Path.Combine(helpfileFolder, helpfile);

                    return helpfile;
                }
            }
            return "";
        }

        /// <summary>
        /// Unknown language codes are replaced by the default language before they are stored. The
        /// culture is then pushed to both LanguageMng and CommonObject so translations and
        /// formatting switch together.
        /// </summary>
        public string Language
        {
            get { return _language; }
            set
            {
                if (_language != value)
                {
                    // The check runs only when the value differs from the stored one. Setting the
                    // same unknown code twice therefore runs the substitution both times.
                    if (!LanguageMng.Instance.Languages.ContainsKey(value))
                    {
                        value = ConfigConstants.CONFIG_DEF_LANGUAGE;
                    }

                    _language = value;

                    // Separate CultureInfo instances are created for the two consumers, built from
                    // the same stored code.
                    LanguageMng.Instance.CultureInfo = new CultureInfo(_language);
                    CommonObject.Instance.CultureInfo = new CultureInfo(_language);

                    RaisePropertyChanged(() => Language);
                }
            }
        }

        /// <summary>
        /// Clamps to the configured range, then mirrors the size into CommonObject and asks plots
        /// to redraw through the mediator.
        /// </summary>
        public int FontSize
        {
            get { return _fontsize; }
            set
            {
                // The change test compares the unclamped input with the stored clamped value. If
                // the maximum is M and M+5 is set twice, both calls differ from M, so notification
                // and the plot update run again each time.
                if (_fontsize != value)
                {
                    _fontsize = value;

                    if (_fontsize < ConfigConstants.CONFIG_MIN_FONTSIZE)
                    {
                        _fontsize = ConfigConstants.CONFIG_MIN_FONTSIZE;
                    }
                    else if (_fontsize > ConfigConstants.CONFIG_MAX_FONTSIZE)
                    {
                        _fontsize = ConfigConstants.CONFIG_MAX_FONTSIZE;
                    }

                    RaisePropertyChanged(() => FontSize);

                    CommonObject.Instance.FontSize = _fontsize;

                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATEPLOTS, null);
                }
            }
        }

        /// <summary>
        /// Accepts Administrator only while Admin is true and Overlay only while Overlay is true;
        /// either one otherwise becomes Normal. Every other value is recorded so that leaving admin
        /// or overlay mode can return to it.
        /// </summary>
        public AuthorizationType AuthorizationType
        {
            get { return _authorizationtype; }
            set
            {
                switch (value)
                {
                    case AuthorizationType.Administrator:
                        {
                            // Example: with Admin false, assigning Administrator stores Normal.
                            // That is why the Admin setter sets its field before assigning here.
                            if (!Admin)
                            {
                                value = AuthorizationType.Normal;
                            }
                            break;
                        }
                    case AuthorizationType.Overlay:
                        {
                            if (!Overlay)
                            {
                                value = AuthorizationType.Normal;
                            }
                            break;
                        }
                }

                if (_authorizationtype != value)
                {
                    _authorizationtype = value;

                    // The Administrator and Overlay cases do nothing on purpose. Only ordinary
                    // types reach the default branch, so the restore target never becomes a
                    // special mode.
                    switch (_authorizationtype)
                    {
                        case AuthorizationType.Administrator:
                            {
                                break;
                            }
                        case AuthorizationType.Overlay:
                            {
                                break;
                            }
                        default:
                            {
                                _adminauthorizationtype = _authorizationtype;
                                break;
                            }
                    }

                    // Runs only on an actual change, in this order: extensions are refreshed,
                    // schema items re-evaluate their enabled state, and then bindings are
                    // notified.
                    ConfigSession.Instance.UpdateExtensions();

                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATESCHEMAITEMSENABLED, null);

                    RaisePropertyChanged(() => AuthorizationType);
                }
            }
        }

        /// <summary>
        /// While the authorization is Administrator, the getter always reports Commander and the
        /// setter ignores writes. The stored start-up type stays as it was for when admin mode
        /// ends.
        /// </summary>
        public StartUpTypes StartUpType
        {
            get
            {
                if (_authorizationtype == AuthorizationType.Administrator)
                {
                    return StartUpTypes.Commander;
                }
                else
                {
                    return _startuptype;
                }
            }
            set
            {
                if (_authorizationtype != AuthorizationType.Administrator)
                {
                    if (_startuptype != value)
                    {
                        switch (value)
                        {
                            // RQCommander is kept only if Q-Commander is active, and otherwise
                            // swaps to the overlay variant if that is active. If neither is active
                            // the stored value stays, but notification is still raised because the
                            // requested value differed.
                            case StartUpTypes.RQCommander:
                                {
                                    if (ConfigSession.Instance.QCommanderActive)
                                    {
                                        _startuptype = value;
                                    }
                                    else
                                    {
                                        if (ConfigSession.Instance.RQCommanderOverlayActive)
                                        {
                                            _startuptype = StartUpTypes.RQCommanderOverlay;
                                        }
                                    }
                                    break;
                                }
                            case StartUpTypes.RQCommanderOverlay:
                                {
                                    // Mirror of the case above: the overlay variant falls back to
                                    // RQCommander when only Q-Commander is active.
                                    if (ConfigSession.Instance.RQCommanderOverlayActive)
                                    {
                                        _startuptype = value;
                                    }
                                    else
                                    {
                                        if (ConfigSession.Instance.QCommanderActive)
                                        {
                                            _startuptype = StartUpTypes.RQCommander;
                                        }
                                    }
                                    break;
                                }
                            default:
                                {
                                    _startuptype = value;
                                    break;
                                }
                        }

                        RaisePropertyChanged(() => StartUpType);
                    }
                }
            }
        }

        /// <summary>
        /// Notifies bindings only when the value actually changes.
        /// </summary>
        public bool UpdateInfoShow
        {
            get { return _updateinfoshow; }
            set
            {
                if (_updateinfoshow != value)
                {
                    _updateinfoshow = value;

                    RaisePropertyChanged(() => UpdateInfoShow);
                }
            }
        }

        /// <summary>
        /// A plain flag with no change notification, so bound views do not refresh when it is
        /// written.
        /// </summary>
        public bool IsUpdate
        {
            get { return _isupdate; }
            set { _isupdate = value; }
        }
        #endregion

        #region Paths - readonly
        /// <summary>
        /// Backing fields for the directory and file properties below. Those exposed without a
        /// setter can only be assigned inside this class.
        /// </summary>
        private string _programdirectory;
        private string _documentdirectory;
        private string _sommerdatadirectory;
        private string _settingsdirectory;
        private string _logdirectory;
        private string _schemadirectory;
        private string _setupdirectory;

        private string _parameterdirectory;
        private string _parameterdirectoryadmin;
        private string _firmwaredirectory;
        private string _connectionsdirectory;
        private string _stationsdirectory;
        private string _datadirectory;
        private string _datasetupdirectory;
        private string _dataimagesdirectory;

        private string _spectrumdirectory;
        private string _spectrumpdfdirectory;
        private string _dataimportdirectory;
        private string _stationimportdirectory;

        private string _profiledirectory;
        private string _profilecsvimportdirectory;
        private string _profilepdfdirectory;

        private string _qualitycheckdirectory;

        //MelvatoData
        private string _sommerdatadatadirectory;
        private string _sommerdatametadatadirectory;
        private string _sommerdatastationsdirectory;
        private string _sommerdatasensorsdirectory;

        //Profiler
        private string _profilecommanderdirectory;
        private string _profilerprofilecsvimportdirectory;

        private string _picturesimportdirectory;
        private string _importdirectory;
        private string _exportdirectory;
        private string _outputbiberdirectory;
        private string _outputcsvdirectory;
        private string _outputreportdirectory;
        private string _tempdirectory;
        private string _radiosetupdirectory;

        private string _installationfile;
        private string _stationsdatafile;
        private string _uploadfile;

        private string _sommerdatapath;

        private string _programmerexefile;
        private string _registryjavapath;
        private string _networkprogrammerjavafile;

        public string ProgramDirectory { get { return _programdirectory; } }
        public string DocumentDirectory { get { return _documentdirectory; } }
        /// <summary>
        /// Derived from MelvatoDataPath and MelvatoDataFolder. It is recomputed whenever either of
        /// them changes.
        /// </summary>
        public string MelvatoDataDirectory { get { return _sommerdatadirectory; } }
        public string SettingsDirectory { get { return _settingsdirectory; } }
        public string LogDirectory { get { return _logdirectory; } }
        public string SchemaDirectory { get { return _schemadirectory; } }
        /// <summary>
        /// Adjusted for external storage on every read, so the stored field keeps the unadjusted
        /// path and the result follows the current storage state.
        /// </summary>
        public string SetupDirectory { get { return ExternalStorageHelper.UpdateConfigDirectoryForExternalStorage(_setupdirectory); } }
        /// <summary>
        /// Admin and non-admin users keep separate parameter folders. Both the getter and the
        /// setter pick the store by the current authorization, so switching modes switches the
        /// folder without copying anything.
        /// </summary>
        public string ParameterDirectory
        {
            get
            {
                if (_authorizationtype == AuthorizationType.Administrator)
                {
                    return _parameterdirectoryadmin;
                }
                else
                {
                    return _parameterdirectory;
                }
            }
            set
            {
                if (_authorizationtype == AuthorizationType.Administrator)
                {
                    _parameterdirectoryadmin = value;
                }
                else
                {
                    _parameterdirectory = value;
                }
            }
        }
        /// <summary>
        /// Same external-storage adjustment on read as SetupDirectory.
        /// </summary>
        public string FirmwareDirectory { get { return ExternalStorageHelper.UpdateConfigDirectoryForExternalStorage(_firmwaredirectory); } }
        public string ConnectionsDirectory { get { return _connectionsdirectory; } }
        public string StationsDirectory { get { return _stationsdirectory; } }
        public string DataDirectory { get { return _datadirectory; } }
        public string DataSetupDirectory { get { return _datasetupdirectory; } }
        public string DataImagesDirectory { get { return _dataimagesdirectory; } }

        /// <summary>
        /// Like the other settable directories below, it accepts a new path only if that folder
        /// already exists. A missing folder is ignored silently, leaving the previous value and
        /// raising no error or notification.
        /// </summary>
        public string SpectrumDirectory
        {
            get
            {
                return _spectrumdirectory;
            }
            set
            {
                if (_spectrumdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _spectrumdirectory = value;
                    }
                }
            }
        }

        public string SpectrumPdfDirectory
        {
            get
            {
                return _spectrumpdfdirectory;
            }
            set
            {
                if (_spectrumpdfdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _spectrumpdfdirectory = value;
                    }
                }
            }
        }

        public string DataImportDirectory
        {
            get
            {
                return _dataimportdirectory;
            }
            set
            {
                if (_dataimportdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _dataimportdirectory = value;
                    }
                }
            }
        }

        public string StationImportDirectory
        {
            get
            {
                return _stationimportdirectory;
            }
            set
            {
                if (_stationimportdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _stationimportdirectory = value;
                    }
                }
            }
        }

        /// <summary>
        /// A nonexistent folder is rejected without feedback, so callers that need the value
        /// applied must create the folder first.
        /// </summary>
        public string ProfileDirectory
        {
            get
            {
                return _profiledirectory;
            }
            set
            {
                if (_profiledirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _profiledirectory = value;
                    }
                }
            }
        }

        public string ProfileCSVImportDirectory
        {
            get
            {
                return _profilecsvimportdirectory;
            }
            set
            {
                if (_profilecsvimportdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _profilecsvimportdirectory = value;
                    }
                }
            }
        }

        public string ProfilePdfDirectory
        {
            get
            {
                return _profilepdfdirectory;
            }
            set
            {
                if (_profilepdfdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _profilepdfdirectory = value;
                    }
                }
            }
        }

        public string QualityCheckDirectory
        {
            get
            {
                return _qualitycheckdirectory;
            }
            set
            {
                if (_qualitycheckdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _qualitycheckdirectory = value;
                    }
                }
            }
        }

        /// <summary>
        /// Same existence check as the other directory setters. The same rule applies to the
        /// stations and sensors directories that follow.
        /// </summary>
        public string MelvatoDataDataDirectory
        {
            get
            {
                return _sommerdatadatadirectory;
            }
            set
            {
                if (_sommerdatadatadirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _sommerdatadatadirectory = value;
                    }
                }
            }
        }

        public string MelvatoDataStationsDirectory
        {
            get
            {
                return _sommerdatastationsdirectory;
            }
            set
            {
                if (_sommerdatastationsdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _sommerdatastationsdirectory = value;
                    }
                }
            }
        }

        public string MelvatoDataSensorsDirectory
        {
            get
            {
                return _sommerdatasensorsdirectory;
            }
            set
            {
                if (_sommerdatasensorsdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _sommerdatasensorsdirectory = value;
                    }
                }
            }
        }

        /// <summary>
        /// File paths that can be assigned only from inside this class. The setters do no existence
        /// check.
        /// </summary>
        public string MelvatoDataProfilerMeasurementsFile { get; private set; }

        public string MelvatoDataProfilerProfilesFile { get; private set; }

        public string MelvatoDataTQMeasurementsFile { get; private set; }

        public string MelvatoDataTQCalibrationSetupsFile { get; private set; }

        public string MelvatoDataTQSensorCalibrationsFile { get; private set; }

        public string ProfileCommanderDirectory
        {
            get
            {
                return _profilecommanderdirectory;
            }
            set
            {
                if (_profilecommanderdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _profilecommanderdirectory = value;
                    }
                }
            }
        }

        public string ProfilerProfileCSVImportDirectory
        {
            get
            {
                return _profilerprofilecsvimportdirectory;
            }
            set
            {
                if (_profilerprofilecsvimportdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _profilerprofilecsvimportdirectory = value;
                    }
                }
            }
        }

        public string PicturesImportDirectory
        {
            get
            {
                return _picturesimportdirectory;
            }
            set
            {
                if (_picturesimportdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _picturesimportdirectory = value;
                    }
                }
            }
        }

        public string ImportDirectory
        {
            get
            {
                return _importdirectory;
            }
            set
            {
                if (_importdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _importdirectory = value;
                    }
                }
            }
        }

        public string ExportDirectory
        {
            get
            {
                return _exportdirectory;
            }
            set
            {
                if (_exportdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _exportdirectory = value;
                    }
                }
            }
        }

        /// <summary>
        /// Same existence-checked setter pattern. The getter returns the field unchanged.
        /// </summary>
        public string OutputFendezaDirectory
        {
            get
            {
                return _outputbiberdirectory;
            }
            set
            {
                if (_outputbiberdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _outputbiberdirectory = value;
                    }
                }
            }
        }

        public string OutputCsvDirectory
        {
            get
            {
                return _outputcsvdirectory;
            }
            set
            {
                if (_outputcsvdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _outputcsvdirectory = value;
                    }
                }
            }
        }

        public string OutputReportDirectory
        {
            get
            {
                return _outputreportdirectory;
            }
            set
            {
                if (_outputreportdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _outputreportdirectory = value;
                    }
                }
            }
        }

        /// <summary>
        /// Each read deletes the folder with all its contents, if it exists, and recreates it
        /// empty. Two successive reads therefore lose whatever was written between them, so callers
        /// should read it once and keep the path.
        /// </summary>
        public string TempDirectory
        {
            get
            {
                if (FileHelper.FolderExists(_tempdirectory))
                {
                    FileHelper.DeleteFolder(_tempdirectory, true);
                }

                FileHelper.EnsureFolderExists(_tempdirectory);

                return _tempdirectory;
            }
        }
        /// <summary>
        /// Deletes files one at a time and reports each to IFileFunctions.UpdateFile before
        /// removing the folder recursively.
        /// </summary>
        public void DeleteTempDirectory()
        {
            if (FileHelper.FolderExists(_tempdirectory))
            {
                string[] files = FileHelper.GetFilesIn(_tempdirectory);
                foreach (string file in files)
                {
                    // Failures are swallowed per file, so one locked file does not stop the rest
                    // from being deleted. A file whose deletion throws is also not reported to
                    // UpdateFile.
                    try
                    {
                        FileHelper.DeleteFile(file);
                        Mvx.IoCProvider.Resolve<IFileFunctions>().UpdateFile(file);
                    }
                    catch { }
                }

                // The final recursive delete may still fail, for example on a file that could not
                // be removed above. That failure is ignored too, and the folder can remain.
                try
                {
                    FileHelper.DeleteFolder(_tempdirectory, true);
                }
                catch { }
            }
        }

        public string RadioSetupDirectory
        {
            get { return _radiosetupdirectory; }
            set
            {
                if (_radiosetupdirectory != value)
                {
                    if (FileHelper.FolderExists(value))
                    {
                        _radiosetupdirectory = value;
                    }
                }
            }
        }

        public string InstallationFile { get { return _installationfile; } }
        public string StationsDataFile { get { return _stationsdatafile; } }
        public string UploadFile { get { return _uploadfile; } }

        /// <summary>
        /// Setting either the path or the folder recombines the data directory. Example: "C:\Data"
        /// and "Melvato" give "C:\Data\Melvato". Path.Combine throws on a null argument, so both
        /// parts must be non-null when either setter runs.
        /// </summary>
        public string MelvatoDataPath
        {
            get { return _sommerdatapath; }
            set
            {
                if (_sommerdatapath != value)
                {
                    _sommerdatapath = value;
                    _sommerdatadirectory = Path.Combine(_sommerdatapath, _sommerdatafolder);
                }
            }
        }

        /// <summary>
        /// Path.Combine returns the second argument alone when it is rooted, so an absolute folder
        /// value replaces the path entirely.
        /// </summary>
        public string MelvatoDataFolder
        {
            get { return _sommerdatafolder; }
            set
            {
                if (_sommerdatafolder != value)
                {
                    _sommerdatafolder = value;
                    _sommerdatadirectory = Path.Combine(_sommerdatapath, _sommerdatafolder);
                }
            }
        }

        public bool MelvatoDataInfos { get; set; }

        /// <summary>
        /// An empty string, not null, signals that the configured executable is missing from disk.
        /// </summary>
        public string ProgrammerExeFile
        {
            get
            {
                if (FileHelper.FileExists(_programmerexefile))
                {
                    return _programmerexefile;
                }
                return "";
            }
        }

        /// <summary>
        /// Returns the configured jar only when it is non-empty and exists. Otherwise it returns an
        /// empty string, which also disables the two properties below.
        /// </summary>
        public string NetworkProgrammerJavaFile
        {
            get
            {
                if (!string.IsNullOrEmpty(_networkprogrammerjavafile))
                {
                    if (FileHelper.FileExists(_networkprogrammerjavafile))
                    {
                        return _networkprogrammerjavafile;
                    }
                }
                return "";
            }
        }
        /// <summary>
        /// Finds the Java executable to launch the network programmer. It prefers the configured
        /// Java folder, then the folder taken from the registry, then looks for the executable
        /// directly in the chosen folder and in its bin subfolder.
        /// </summary>
        public string NetworkProgrammerExeFile
        {
            get
            {
                if (!string.IsNullOrEmpty(NetworkProgrammerJavaFile))
                {
                    string javapath = null;

                    if (!string.IsNullOrEmpty(_javapath))
                    {
                        if (FileHelper.FolderExists(_javapath))
                        {
                            javapath = _javapath;
                        }
                    }

                    // The registry path is used only when the configured one is empty or does not
                    // exist.
                    if (string.IsNullOrEmpty(javapath))
                    {
                        if (!string.IsNullOrEmpty(_registryjavapath))
                        {
                            if (FileHelper.FolderExists(_registryjavapath))
                            {
                                javapath = _registryjavapath;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(javapath))
                    {
                        // The executable name is lowercased before lookup. Example: for folder
                        // C:\Java\jre the name is tried first as C:\Java\jre\<name> and then as
                        // C:\Java\jre\bin\<name>.
                        string javaexecutable = Path.Combine(javapath, ConfigConstants.CONFIG_JAVA_EXE.ToLower());

                        if (FileHelper.FileExists(javaexecutable))
                        {
                            return javaexecutable;
                        }

                        // Covers a Java path that points at the installation root rather than its
                        // bin folder.
                        javapath = Path.Combine(javapath, "bin");
                        javaexecutable = Path.Combine(javapath, ConfigConstants.CONFIG_JAVA_EXE.ToLower());

                        if (FileHelper.FileExists(javaexecutable))
                        {
                            return javaexecutable;
                        }
                    }
                }

                return "";
            }
        }
        /// <summary>
        /// Command-line arguments for starting the jar, quoted so that paths with spaces survive.
        /// Example: C:\My Tools\np.jar gives -jar "C:\My Tools\np.jar".
        /// </summary>
        public string NetworkProgrammerAttributes
        {
            get
            {
                if (!string.IsNullOrEmpty(NetworkProgrammerJavaFile))
                {
                    // Only checks that a Java path string is set, not that the folder exists, so
                    // this can return arguments while NetworkProgrammerExeFile returns an empty
                    // string.
                    if (!string.IsNullOrEmpty(_javapath) || !string.IsNullOrEmpty(_registryjavapath))
                    {
                        return string.Format("{0} \"{1}\"", "-jar", _networkprogrammerjavafile);
                    }
                }
                return "";
            }
        }

        private bool _externalstorage;
        /// <summary>
        /// Notifies only on change. SetupDirectory and FirmwareDirectory adjust their result for
        /// external storage on every read.
        /// </summary>
        public bool ExternalStorage
        {
            get { return _externalstorage; }
            set
            {
                if (_externalstorage != value)
                {
                    _externalstorage = value;

                    RaisePropertyChanged(() => ExternalStorage);
                }
            }
        }

        /// <summary>
        /// Clamped into the range given by the ConfigConstants minimum and maximum. No change
        /// notification is raised.
        /// </summary>
        public int DisconnectWaitTime
        {
            get { return _disconnectwaittime; }
            set
            {
                _disconnectwaittime = value;

                if (_disconnectwaittime < ConfigConstants.CONFIG_MIN_DISCONNECTWAITTIME)
                {
                    _disconnectwaittime = ConfigConstants.CONFIG_MIN_DISCONNECTWAITTIME;
                }
                else if (_disconnectwaittime > ConfigConstants.CONFIG_MAX_DISCONNECTWAITTIME)
                {
                    _disconnectwaittime = ConfigConstants.CONFIG_MAX_DISCONNECTWAITTIME;
                }
            }
        }

        /// <summary>
        /// Same clamp pattern: values below the minimum become the minimum, values above the
        /// maximum become the maximum, and nothing is notified.
        /// </summary>
        public int ProtocolMaxLength
        {
            get { return _protocolmaxlength; }
            set
            {
                _protocolmaxlength = value;

                if (_protocolmaxlength < ConfigConstants.CONFIG_MIN_PROTOCOL_MAXLENGTH)
                {
                    _protocolmaxlength = ConfigConstants.CONFIG_MIN_PROTOCOL_MAXLENGTH;
                }
                else if (_protocolmaxlength > ConfigConstants.CONFIG_MAX_PROTOCOL_MAXLENGTH)
                {
                    _protocolmaxlength = ConfigConstants.CONFIG_MAX_PROTOCOL_MAXLENGTH;
                }
            }
        }

        /// <summary>
        /// Clamped to the configured command-count range on every assignment.
        /// </summary>
        public int ProtocolMaxCommands
        {
            get { return _protocolmaxcommands; }
            set
            {
                _protocolmaxcommands = value;

                if (_protocolmaxcommands < ConfigConstants.CONFIG_MIN_PROTOCOL_MAXCOMMANDS)
                {
                    _protocolmaxcommands = ConfigConstants.CONFIG_MIN_PROTOCOL_MAXCOMMANDS;
                }
                else if (_protocolmaxcommands > ConfigConstants.CONFIG_MAX_PROTOCOL_MAXCOMMANDS)
                {
                    _protocolmaxcommands = ConfigConstants.CONFIG_MAX_PROTOCOL_MAXCOMMANDS;
                }
            }
        }

        /// <summary>
        /// Always false on the WASM platform. The setter still stores the value, so a stored true
        /// is kept and only hidden by the getter there.
        /// </summary>
        public bool LoadSchemaFromWeb
        {
            get
            {
                if (ProgramPlatform == ProgramPlatform.WASM)
                {
                    return false;
                }

                return _loadschemafromweb;
            }
            set
            {
                _loadschemafromweb = value;
            }
        }

        /// <summary>
        /// Clamped to the polling range. Values outside it are corrected, never rejected.
        /// </summary>
        public int DataPollingInterval
        {
            get { return _datapollinginterval; }
            set
            {
                _datapollinginterval = value;

                if (_datapollinginterval < ConfigConstants.CONFIG_MIN_POLLINGINTERVAL)
                {
                    _datapollinginterval = ConfigConstants.CONFIG_MIN_POLLINGINTERVAL;
                }
                else if (_datapollinginterval > ConfigConstants.CONFIG_MAX_POLLINGINTERVAL)
                {
                    _datapollinginterval = ConfigConstants.CONFIG_MAX_POLLINGINTERVAL;
                }
            }
        }
        #endregion

        #region Parameter
        //General
        private bool _showschema_rp;
        private bool _showschema_tq;
        private bool _showstation;
        private bool _showstation_rq;
        private bool _showstation_rp;
        private bool _showstation_tq;
        private bool _showconnection;
        private bool _showconnection_rq;
        private bool _showconnection_rp;
        private bool _showconnection_tq;
        private bool _showdata_rq;
        private bool _showterminal;
        private bool _showradarspectrum;
        private bool _datastationisexpanded;
        private byte _stationsorttype;

        private Encoding _utf8encoding;

        private bool _graphinvalidvalues;

        //Logging
        private bool _loggingactive;
        private string _loggingpath;

        //Spectrum
        private SpectrumDisplayMode _spectrumdisplaymode;

        //Profiler
        private RoughnessTypes _profileroughnesstype;

        private bool _profilervelocitymeasureall;

        private bool _profilermeasurementcolumnwater;
        private bool _profilermeasurementcolumnsite;
        private bool _profilermeasurementcolumndischarge;

        private bool _profilerprofilecolumnwater;
        private bool _profilerprofilecolumnsite;

        private byte _radioregion;

        //TQ-Commander
        private string _javapath;

        //TQ
        private bool _tqmeasurementcolumndischarge;
        private bool _tqmeasurementcolumntqmeasurementmode;
        private bool _tqmeasurementcolumninjectionmode;
        private bool _tqmeasurementcolumnamplifiertype;

        private bool _tqcalibrationsetupcolumntqmeasurementmode;
        private bool _tqcalibrationsetupcolumninjectionmode;
        private bool _tqcalibrationsetupcolumnsensors;
        private bool _tqcalibrationsetupcolumnbasevalue;
        private bool _tqcalibrationsetupcolumntemperature;

        private bool _tqsensorcalibrationcolumntqmeasurementmode;
        private bool _tqsensorcalibrationcolumninjectionmode;
        private bool _tqsensorcalibrationcolumnsensor;
        private bool _tqsensorcalibrationcolumncoefficient;
        private bool _tqsensorcalibrationcolumnbasevalue;
        private bool _tqsensorcalibrationcolumntemperature;

        private bool _tqstationmeasurementcolumnorigin;
        private bool _tqstationmeasurementcolumntqmeasurementmode;
        private bool _tqstationmeasurementcolumninjectionmode;

        private bool _tqsensorcolumnamplifiertype;
        private bool _tqsensorcolumnaddress;

        private bool _possibleimporttqdatabase;
        private bool _showimporttqdatabase;
        #endregion

        #endregion

        /// <summary>
        /// Public field read and written directly, with no change notification.
        /// </summary>
        public bool ProxyIsSet;
        private static ConfigObject instance = null;
    }
}

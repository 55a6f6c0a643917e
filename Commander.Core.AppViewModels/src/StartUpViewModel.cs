/*
 * A view model for the start page that lets the user choose a program session, language and
 * start-up type, and that handles licensing and updates. InitGrid builds the list of enabled
 * sessions from the session settings and gives each a row and column on the tile grid. It runs
 * once in Initialize and again on every arrange notification. The start command checks module
 * licenses before it sets the session and moves to the main view. Language and start-up type
 * changes are written straight to the shared Config and saved, and release notes from an earlier
 * update are shown once when the view first appears.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.License;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Services;
using Commander.Core.Base.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Update;
using Melvato.Core.Common.Services;
using Melvato.Core.Common.Helpers.License.Constants;
using System.Collections.Generic;

using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System.Diagnostics;
using Melvato.Core.Common.Helpers.License;

namespace Commander.Core.App.ViewModels
{
    public class StartUpViewModel : ViewModelBase
    {
        // default grid size

        private int _rowcount;
        /// <summary>
        /// Tile positions, all set only by InitGrid. Rows of placed tiles start at 1.
        /// </summary>
        private int _columncount;
        private int _rowcommander ;
        private int _columncommander;
        private int _rowqcommander;
        private int _columnqcommander;
        private int _rowrqcommanderoverlay;
        private int _columnrqcommanderoverlay;
        private int _rowsqcommander;
        private int _columnsqcommander;
        private int _rowrpcommander;
        private int _columnrpcommander;
        private int _rowtqcommander;
        private int _columntqcommander;
        private int _rowmds;
        private int _columnmds;
        /// <summary>
        /// Readonly and never assigned here, so RowInfo stays 0, the row that InitGrid leaves free
        /// above the tiles.
        /// </summary>
        private readonly int _rowinfo;

        #region Properties

        public Dictionary<StartUpTypes, string> StartUpTypeList => StartUpTypesList.Instance;

        /// <summary>
        /// Reads the current start-up type from Config rather than from a field, so it always shows
        /// the saved value.
        /// </summary>
        public KeyValuePair<StartUpTypes, string> SelectedStartUpType
        {
            get
            {
                foreach (var startuptype in StartUpTypeList)
                {
                    if (startuptype.Key == Config.StartUpType)
                    {
                        return startuptype;
                    }
                }

                // Used when Config holds a type that is not in the list: a pair is built from that
                // type and the text the converter returns for it, so the binding still gets a
                // value.
                var converter = new StartUpTypeValueConverter();
                return new KeyValuePair<StartUpTypes, string>(Config.StartUpType, (string)converter.Convert(Config.StartUpType, null, null, null));
            }

            set
            {
                // Saves only on a real change, so setting the same selection again does not write
                // the settings.
                if (Config.StartUpType != value.Key)
                {
                    Config.StartUpType = value.Key;
                    Config.Save();
                }
            }
        }

        #region Grid

        /// <summary>
        /// All grid properties are read-only, and RaiseAllPropertiesChanged at the end of InitGrid
        /// refreshes their bindings.
        /// </summary>
        public int RowCount
        {
            get
            {
                return _rowcount;
            }
        }

        public int ColumnCount
        {
            get
            {
                return _columncount;
            }
        }

        public int RowCommander
        {
            get
            {
                return _rowcommander;
            }
        }
        public int ColumnCommander
        {
            get
            {
                return _columncommander;
            }
        }
        public int RowQCommander
        {
            get
            {
                return _rowqcommander;
            }
        }
        public int ColumnQCommander
        {
            get
            {
                return _columnqcommander;
            }
        }
        public int RowRQCommanderOverlay
        {
            get
            {
                return _rowrqcommanderoverlay;
            }
        }
        public int ColumnRQCommanderOverlay
        {
            get
            {
                return _columnrqcommanderoverlay;
            }
        }

        public int RowSQCommander
        {
            get
            {
                return _rowsqcommander;
            }
        }
        public int ColumnSQCommander
        {
            get
            {
                return _columnsqcommander;
            }
        }

        public int RowRPCommander
        {
            get
            {
                return _rowrpcommander;
            }
        }
        public int ColumnRPCommander
        {
            get
            {
                return _columnrpcommander;
            }
        }

        public int RowTQCommander
        {
            get
            {
                return _rowtqcommander;
            }
        }
        public int ColumnTQCommander
        {
            get
            {
                return _columntqcommander;
            }
        }

        public int RowMDS
        {
            get
            {
                return _rowmds;
            }
        }
        public int ColumnMDS
        {
            get
            {
                return _columnmds;
            }
        }
        public int RowInfo
        {
            get
            {
                return _rowinfo;
            }
        }
        #endregion
        // language

        private string _language;

        public string Language
        {
            get { return _language; }
            // The backing field is set first, so SelectedLanguage finds the new key when its
            // change is raised below.
            set
            {
                _language = value;

                // update config
                if (Config.Language != _language)
                {
                    Config.Language = _language;
                    // The lists and main window are told to update only when the language really
                    // differs from Config. The property notifications, the start-up type list
                    // refresh and the license update below run on every assignment.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATE_LISTS, null);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATE_MAINWINDOW, null);
                }
                RaisePropertyChanged(() => Language);
                RaisePropertyChanged(() => SelectedLanguage);
                StartUpTypesList.Instance.Update();
                RaisePropertyChanged(() => StartUpTypeList);
                RaisePropertyChanged(() => SelectedStartUpType);
                UpdateLicenses();
                // Config is saved even when the language did not change.
                Config.Save();
            }
        }

        public Dictionary<string, string> LanguageList
        {
            get
            {
                return LngMng.Languages;
            }
        }

        public KeyValuePair<string, string> SelectedLanguage
        {
            get
            {
                foreach (KeyValuePair<string, string> language in LanguageList)
                {
                    if (language.Key == _language)
                    {
                        return language;
                    }
                }
                // Falls back to the first language when the stored key is not in the list;
                // ElementAt throws if the list is empty.
                return new KeyValuePair<string, string>(LngMng.Languages.ElementAt(0).Key, LngMng.Languages.ElementAt(0).Value);
            }
            set
            {
                // Goes through Language so a selection runs the same config update, notifications
                // and save.
                Language = value.Key;
            }
        }

        // license

        public LicenseObject ProgramLicense
        {
            get
            {
                return LicenseObject.Instance;
            }
        }
        /// <summary>
        /// Each module getter returns null when the license has no entry for that module, and
        /// CheckModuleLicense then refuses the session.
        /// </summary>
        public LicenseModuleObject QLicense
        {
            get
            {
                return ProgramLicense.Modules.ContainsKey("q.commander") ? ProgramLicense.Modules["q.commander"] : null;
            }
        }
        public LicenseModuleObject TQLicense
        {
            get
            {
                return ProgramLicense.Modules.ContainsKey("tq.commander") ? ProgramLicense.Modules["tq.commander"] : null;
            }
        }
        public LicenseModuleObject RPLicense
        {
            get
            {
                return ProgramLicense.Modules.ContainsKey("rp.commander") ? ProgramLicense.Modules["rp.commander"] : null;
            }
        }

        // update

        public UpdateObject Update
        {
            get
            {
                return UpdateObject.Instance;
            }
        }

        #endregion

        #region Construction

        public StartUpViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        /// <summary>
        /// The grid is built before the arrange notification is registered, so it exists when the
        /// view binds. Later notifications rebuild it through the same method.
        /// </summary>
        public override async Task Initialize()
        {
            InitGrid(null);
            _language = Config.Language;

            // reset program mode
            Config.ProgramMode = ProgramMode.None;

            Mediator.Register(MediatorConstants.MEDIATOR_STARTUPPAGE_ARRANGE, InitGrid);
            await base.Initialize();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // show release details
            if (Config.ProgramPlatform == ProgramPlatform.Windows && Config.IsUpdate)
            {
                // The flag is cleared before the notes are shown so they appear only once; the
                // closing handler saves Config, which stores the cleared flag.
                Config.IsUpdate = false;
                Task.Factory.StartNew(() =>
                {
                    ShowVersionInfo();
                });

                // register to close done
                Mediator.Register(MediatorConstants.MEDIATOR_CLOSING, OnClosing);
            }

            // An invalid program license opens the license page from a separate task each time the
            // view appears, without waiting for it.
            if (!ProgramLicense.Valid)
            {
                Task.Factory.StartNew(() =>
                {
                    return OpenLicense();
                });
            }
        }

        public override void ViewDisappeared()
        {
            // Unregisters the closing handler from ViewAppeared. If it was never registered, this
            // call has nothing to remove.
            Mediator.Unregister(MediatorConstants.MEDIATOR_CLOSING, OnClosing);
            base.ViewDisappeared();
        }

        private void OnClosing(object args)
        {
            Config.Save();
        }

        #endregion

        #region Commands

        public IMvxAsyncCommand<ProgramSession> StartCommand
        {
            get
            {
                // A new command object is made on each read of the property.
                return new MvxAsyncCommand<ProgramSession>(param => ShowCommander(param));
            }
        }

        /// <summary>
        /// Sessions that need a module license (QCommander, Profiler, TQ) set Config.ProgramSession
        /// only after CheckModuleLicense passes; on failure the method just returns and the page
        /// stays. The mode passed to MainViewModel is Stations for Commander and the default,
        /// Overlay for RQCommanderOverlay and SQCommander, and Data for Profiler and TQ.
        /// </summary>
        private async Task ShowCommander(ProgramSession session)
        {
            switch (session)
            {
                case ProgramSession.Commander:
                    Config.ProgramSession = ProgramSession.Commander;
                    await NavigationService.Navigate<MainViewModel, ValueReference<ProgramMode>>(new ValueReference<ProgramMode>(ProgramMode.Stations));
                    break;
                case ProgramSession.QCommander:
                    if (await CheckModuleLicense(session))
                    {
                        Config.ProgramSession = ProgramSession.QCommander;
                        await NavigationService.Navigate<MainViewModel, ValueReference<ProgramMode>>(new ValueReference<ProgramMode>(ProgramMode.Stations));
                    }
                    break;
                case ProgramSession.RQCommanderOverlay:
                    Config.ProgramSession = ProgramSession.RQCommanderOverlay;
                    await NavigationService.Navigate<MainViewModel, ValueReference<ProgramMode>>(new ValueReference<ProgramMode>(ProgramMode.Overlay));
                    break;
                case ProgramSession.SQCommander:
                    Config.ProgramSession = ProgramSession.SQCommander;
                    await NavigationService.Navigate<MainViewModel, ValueReference<ProgramMode>>(new ValueReference<ProgramMode>(ProgramMode.Overlay));
                    break;
                case ProgramSession.Profiler:
                    if (await CheckModuleLicense(session))
                    {
                        Config.ProgramSession = ProgramSession.Profiler;
                        await NavigationService.Navigate<MainViewModel, ValueReference<ProgramMode>>(new ValueReference<ProgramMode>(ProgramMode.Data));
                    }
                    break;
                case ProgramSession.TQ:
                    if (await CheckModuleLicense(session))
                    {
                        Config.ProgramSession = ProgramSession.TQ;
                        await NavigationService.Navigate<MainViewModel, ValueReference<ProgramMode>>(new ValueReference<ProgramMode>(ProgramMode.Data));
                    }
                    break;
                case ProgramSession.MDS:
                    // MDS opens an external page instead of navigating, and it does not change
                    // Config.ProgramSession.
                    OpenMDS();
                    break;
                default:
                    Config.ProgramSession = ProgramSession.Commander;
                    await NavigationService.Navigate<MainViewModel, ValueReference<ProgramMode>>(new ValueReference<ProgramMode>(ProgramMode.Stations));
                    break;
            }
        }

        /// <summary>
        /// Maps the session to its license module. Sessions without a module, or a module missing
        /// from the license, give false.
        /// </summary>
        private async Task<bool> CheckModuleLicense(ProgramSession session)
        {
            LicenseModuleObject module;
            switch (session)
            {
                case ProgramSession.QCommander:
                    module = QLicense;
                    break;
                case ProgramSession.Profiler:
                    module = RPLicense;
                    break;
                case ProgramSession.TQ:
                    module = TQLicense;
                    break;
                default:
                    return false;
            }

            if (module == null)
            {
                return false;
            }            
            if (module.Mode == LicenseModes.Demo)
            {
                // For a demo license, the license page opens at the start-demo step and is
                // awaited, so Valid is read after the user has gone through that page.
                await NavigationService.Navigate<LicenseViewModel, LicenseNestedParameter>(new LicenseNestedParameter { Step = LicenseSteps.StartDemo, Module = module });
            }
            return  module.Valid;
        }

        public IMvxAsyncCommand LicenseCommand
        {
            get
            {
                return new MvxAsyncCommand(() => OpenLicense());
            }
        }

        /// <summary>
        /// Popup mode is switched on while the license page is open. The finally block switches it
        /// off again even when navigation throws.
        /// </summary>
        private async Task OpenLicense()
        {
            try
            {
                ConfigSession.PopupMode = true;
                await NavigationService.Navigate<LicenseViewModel>();
            }
            finally
            {
                ConfigSession.PopupMode = false;
            }
        }

        public IMvxCommand StartUpdateCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    StartUpdate();
                });
            }
        }

        /// <summary>
        /// Stops when the update check says no. An administrator is warned but the update still
        /// goes on.
        /// </summary>
        private void StartUpdate()
        {
            // check possibility
            if (!Update.CheckUpdatePossible())
            {
                return;
            }

            // inform
            if (Config.AuthorizationType == Base.Helpers.ProgramMode.AuthorizationType.Administrator)
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgUpdateAsAuthorizationAdministrator"), null, LngMng.GetString("MsgTitleWarning"), LngMng.GetString("ButtonOk"));
            }

            // show release details
            Config.IsUpdate = true;
            // IsUpdate is saved before cleanup and before the updater starts, so the next start
            // sees it in ViewAppeared and shows the release details.
            Config.Save();

            // cleanup
            Config.CleanUp();

            // call updater
            Update.StartUpdate();
        }

        /// <summary>
        /// An async void method run from a background task in ViewAppeared, so callers cannot await
        /// it or see its exceptions. Nothing is shown when the version info file does not exist.
        /// </summary>
        private async void ShowVersionInfo()
        {
            if (FileHelper.FileExists((Mvx.IoCProvider.Resolve<IUIEnvironment>()).VersionInfoFile()))
            {
                await Task.Delay(TimeSpan.FromSeconds(0.2));                
                await NavigationService.Navigate<DialogTextFileViewModel, string>((Mvx.IoCProvider.Resolve<IUIEnvironment>()).VersionInfoFile());
            }
        }

        private void OpenMDS()
        {
            string url = "https://mds.example/panel/index.php";

            try
            {
                // Any exception from building the URL or starting the process is caught and
                // ignored, so a failed launch leaves the start page unchanged.
                if (!string.IsNullOrEmpty(url))
                {
                    // The account email is added only without a Melvato licence and only when an
                    // email exists; it is escaped for use in a query string.
                    if (!ConfigSession.MelvatoLicense && !string.IsNullOrEmpty(ProgramLicense.Email))
                    {
                        url = url + "?account=" + Uri.EscapeDataString(ProgramLicense.Email);
                    }
                    Process.Start(new ProcessStartInfo(url));
                }
            }
            catch
            {                
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Builds the enabled sessions in a fixed order, with Commander and SQCommander always
        /// present, then fills the grid row by row. Each position goes into the matching field, and
        /// a row wraps when column &gt; _columncount - 2. For example, with 3 columns, sessions
        /// Commander, QCommander, SQCommander and TQ are placed at (1,0), (1,1), (1,2) and (2,0).
        /// The args value is ignored, so the method can also serve as the arrange notification
        /// handler.
        /// </summary>
        private void InitGrid(object args)
        {
            // create program sessions list
            List<ProgramSession> sessions = new List<ProgramSession>();

            // at least one client
            sessions.Add(ProgramSession.Commander);

            // optional clients
            if (ConfigSession.QCommanderActive)
            {
                sessions.Add(ProgramSession.QCommander);
            }
            if (ConfigSession.RQCommanderOverlayActive)
            {
                sessions.Add(ProgramSession.RQCommanderOverlay);
            }

            // at least one client
            sessions.Add(ProgramSession.SQCommander);

            // optional clients
            if (ConfigSession.RPCommanderActive)
            {
                sessions.Add(ProgramSession.Profiler);
            }
            if (ConfigSession.TQCommanderActive)
            {
                sessions.Add(ProgramSession.TQ);
            }
            if (ConfigSession.MDSActive)
            {
                sessions.Add(ProgramSession.MDS);
            }

            // create grid
            _rowcount = 0;
            _columncount = 3;
            // if no RQ functionality used reduce columns count by 1
            if (!sessions.Contains(ProgramSession.QCommander) && !sessions.Contains(ProgramSession.RQCommanderOverlay))
            {
                // Without QCommander and RQCommanderOverlay, rows hold two tiles. For example,
                // Commander and SQCommander end at (1,0) and (1,1), and RowCount is 2.
                _columncount--;
            }
            int row = 1;
            int column = 0;
            foreach (var session in sessions)
            {
                if (column == 0)
                {
                    // _rowcount is reset before the loop, so each arrange notification counts
                    // from zero. Tile positions of sessions that drop out keep their old values.
                    _rowcount++;
                }
                switch (session)
                {
                    case ProgramSession.Commander:
                        _rowcommander = row;
                        _columncommander = column;
                        break;
                    case ProgramSession.QCommander:
                        _rowqcommander = row;
                        _columnqcommander = column;
                        break;
                    case ProgramSession.RQCommanderOverlay:
                        _rowrqcommanderoverlay = row;
                        _columnrqcommanderoverlay = column;
                        break;
                    case ProgramSession.SQCommander:
                        _rowsqcommander = row;
                        _columnsqcommander = column;
                        break;
                    case ProgramSession.Profiler:
                        _rowrpcommander = row;
                        _columnrpcommander = column;
                        break;
                    case ProgramSession.TQ:
                        _rowtqcommander = row;
                        _columntqcommander = column;
                        break;
                    case ProgramSession.MDS:
                        _rowmds = row;
                        _columnmds = column;
                        break;
                }
                if (column > _columncount - 2)
                {
                    column = 0;
                    row++;
                }
                else
                {
                    column++;
                }
            }
            // RowCount goes up once per row that gets a tile at column 0, and this last increment
            // adds row 0. Four sessions in three columns give 2 + 1 = 3 rows.
            _rowcount++;
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Raises change events on the program license and on each module that exists. Modules
        /// missing from the license are skipped through the null checks.
        /// </summary>
        private void UpdateLicenses()
        {
            ProgramLicense.RaiseAllPropertiesChanged();
            QLicense?.RaiseAllPropertiesChanged();
            TQLicense?.RaiseAllPropertiesChanged();
            RPLicense?.RaiseAllPropertiesChanged();
        }

        #endregion
    }
}

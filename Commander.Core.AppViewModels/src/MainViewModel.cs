/*
 * Acts as the view model of the main window: it keeps the current program mode in Config and
 * switches modes by closing the models of the outgoing mode, then navigating to the views of the
 * incoming mode. It also handles application closing, returning to the start-up page, program
 * updates, and the options, help, version and license dialogs. Navigation passes the start mode to
 * Prepare before Initialize runs. Initialize resets Config, loads the session models, picks the
 * module license, registers the mediator handlers and, on Windows, makes the first mode switch.
 * The Mode setter, ModeCommand and the switch-mode mediator message all go through SetModeAsync
 * into SetMode, which shares the _modechecked flag with them. OnClosing runs a chain of close
 * checks, and any one of them can cancel; StartUpPage and StartUpdate run it before their own
 * steps.
 */
#region

using Commander.Core.Base;
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers.Dialog;
using Commander.Core.Base.Helpers.License;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.Shortcuts;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Commander.Core.Base.ViewModels;
using Commander.Core.Communication.Helpers.Commands;
using Commander.Core.Communication.Models;
using Commander.Core.Communication.ViewModels;
using Commander.Core.Connection;
using Commander.Core.Connections.Models;
using Commander.Core.Connections.ViewModels;
using Commander.Core.Data.Models;
using Commander.Core.Data.ViewModels;
using Commander.Core.Database.Models;
using Commander.Core.Database.ViewModels;
using Commander.Core.Overlay.Helpers.Commands;
using Commander.Core.Overlay.ViewModels;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.ViewModels;
using Commander.Core.Profiler.Models;
using Commander.Core.Profiler.ViewModels;
using Commander.Core.Radio.ViewModels;
using Commander.Core.Schema.Helper.Discharge;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.ViewModels;
using Commander.Core.Stations.Models;
using Commander.Core.Stations.ViewModels;
using Commander.Core.Tracer.Models;
using Commander.Core.Tracer.ViewModels;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.License;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Options;
using Melvato.Core.Common.Helpers.Permission;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Update;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ConnectionMode = Commander.Core.Connection.Helper.Constants.ConnectionMode;
using SensorDatabaseCalculationTypes = Commander.Core.Schema.Helper.SensorDatabase.Constants.SensorDatabaseCalculationTypes;

#endregion

namespace Commander.Core.App.ViewModels
{
    /// <summary>
    /// Implements IMvxViewModel with a ValueReference of ProgramMode, so a navigation call can hand
    /// the start mode to Prepare; SetMode's Overlay branch uses this to open a fresh instance
    /// started in Schema mode.
    /// </summary>
    public class MainViewModel : ViewModelBase, IMvxViewModel<ValueReference<ProgramMode>>
    {
        #region Private Variables

        /// <summary>
        /// Set by Prepare and cleared at the end of the Windows branch of Initialize. While it is
        /// true, a switch into Overlay mode opens OverlayStartupViewModel instead of
        /// OverlayMainViewModel, so only the first switch made during start-up shows the start-up
        /// overlay page.
        /// </summary>
        private bool _startup;
        /// <summary>
        /// The mode received in Prepare, which Initialize hands to SetModeAsync on Windows; if
        /// Prepare was never called it keeps the enum's default value.
        /// </summary>
        private ProgramMode _startupmode;
        /// <summary>
        /// Set to true by SetMode only when closing the outgoing Connections, Stations or Data page
        /// is refused. While it is true, the Mode setter and SetModeAsync do not switch; they only
        /// flip the flag back. Example: in Stations mode with unsaved edits, choosing Data makes
        /// StationsListObject.CloseAsync return false, so the flag becomes true, SetModeAsync
        /// re-announces Mode (still Stations), and any set that the bound control makes during that
        /// notification is absorbed instead of starting a second switch.
        /// </summary>
        private bool _modechecked;

        #endregion

        #region Properties

        #region Mode

        /// <summary>
        /// Reads straight from Config.ProgramMode. The setter starts the mode switch through
        /// SetModeAsync, including page closing and navigation, without waiting for it.
        /// </summary>
        public ProgramMode Mode
        {
            get { return Config.ProgramMode; }
            set
            {
                // The returned task is not awaited, so when the setter returns, Config.ProgramMode
                // may still hold the old mode, for example while an outgoing page's CloseAsync is
                // pending. Code that reads Mode straight after assigning it can therefore see the
                // previous value.
                if (!_modechecked)
                {
                    // SetModeAsync raises Mode on refusal as well, so the bound control goes back
                    // to the mode actually in Config.
                    SetModeAsync(value);
                }
                else
                {
                    // Consumes the flag that SetMode set after a refused close, so this one
                    // assignment is dropped and the next one switches normally.
                    _modechecked = !_modechecked;
                }
            }
        }

        /// <summary>
        /// Awaits SetMode and announces Mode in both outcomes, because bindings must re-read
        /// Config.ProgramMode whether it changed or stayed. A refusal also clears _modechecked
        /// after the announcement, so the flag only covers the window in which the notification is
        /// raised.
        /// </summary>
        private async Task SetModeAsync(ProgramMode mode)
        {
            if (!_modechecked)
            {
                if (await SetMode(mode))
                {
                    // SetMode has already written the new mode to Config, so this notification
                    // makes the bound controls show it.
                    await RaisePropertyChanged(() => Mode);
                }
                else
                {
                    // The notification is raised while _modechecked may still be true, so a set
                    // echoed back by a two-way binding reaches the setter's else branch and is
                    // ignored; the flag is cleared only afterwards.
                    await RaisePropertyChanged(() => Mode);
                    _modechecked = false;
                }
            }
            else
            {
                // Same absorbing step as in the setter, for callers such as ModeCommand,
                // SwitchMode or Initialize that reach SetModeAsync directly while the flag is set.
                _modechecked = !_modechecked;
            }
        }

        #endregion

        #region Connection

        /// <summary>
        /// These five properties expose the shared singletons, so the main view can bind to
        /// connection, device, station and schema state through this view model; each getter reads
        /// Instance on every call and keeps no copy.
        /// </summary>
        public ConnectionObject Connection
        {
            get { return ConnectionObject.Instance; }
        }

        public ConnectionParamListObject ConnectionsList
        {
            get { return ConnectionParamListObject.Instance; }
        }

        public ConnectionDeviceList ConnectionDeviceList
        {
            get { return ConnectionDeviceList.Instance; }
        }

        public StationsListObject StationsList
        {
            get { return StationsListObject.Instance; }
        }

        public SchemaListObject SchemaList
        {
            get { return SchemaListObject.Instance; }
        }

        #endregion

        #region Mode

        /// <summary>
        /// Only the schema page starts as shown; the other page flags start false until
        /// UpdateShowPages loads all five from Config.
        /// </summary>
        private bool _showpageschema = true;

        public bool ShowPageSchema
        {
            get { return _showpageschema; }
            set
            {
                // If another mode is active, assigning the flag first requests a switch to Schema.
                // When the page is already shown, the setter returns without storing the value, so
                // clicking a visible page only activates it. Example: in Data mode with the flag
                // true, setting it to false switches to Schema and leaves the flag true. Only when
                // the page was hidden, or Schema is already the current mode, is the value stored
                // and announced.
                if (Mode != ProgramMode.Schema)
                {
                    Mode = ProgramMode.Schema;
                    if (_showpageschema)
                    {
                        return;
                    }
                }
                _showpageschema = value;
                RaisePropertyChanged(() => ShowPageSchema);
            }
        }

        private bool _showpagestation;

        public bool ShowPageStation
        {
            get { return _showpagestation; }
            set
            {
                // Same pattern as ShowPageSchema for Stations mode: the switch is requested first,
                // and the value is stored only if the page was hidden or Stations is already
                // active.
                if (Mode != ProgramMode.Stations)
                {
                    Mode = ProgramMode.Stations;
                    if (_showpagestation)
                    {
                        return;
                    }
                }
                _showpagestation = value;
                RaisePropertyChanged(() => ShowPageStation);
            }
        }

        private bool _showpageconnection;

        public bool ShowPageConnection
        {
            get { return _showpageconnection; }
            set
            {
                // Same pattern as ShowPageSchema for Connections mode.
                if (Mode != ProgramMode.Connections)
                {
                    Mode = ProgramMode.Connections;
                    if (_showpageconnection)
                    {
                        return;
                    }
                }
                _showpageconnection = value;
                RaisePropertyChanged(() => ShowPageConnection);
            }
        }

        private bool _showpagedata;

        public bool ShowPageData
        {
            get { return _showpagedata; }
            set
            {
                // Same pattern as ShowPageSchema for Data mode.
                if (Mode != ProgramMode.Data)
                {
                    Mode = ProgramMode.Data;
                    if (_showpagedata)
                    {
                        return;
                    }
                }
                _showpagedata = value;
                RaisePropertyChanged(() => ShowPageData);
            }
        }

        private bool _showpageterminal;

        public bool ShowPageTerminal
        {
            get { return _showpageterminal; }
            set
            {
                // Same pattern as ShowPageSchema for Terminal mode. SetMode refuses Terminal for
                // Normal authorization, and in that case the requested switch does nothing, while
                // a hidden page's flag is still stored.
                if (Mode != ProgramMode.Terminal)
                {
                    Mode = ProgramMode.Terminal;
                    if (_showpageterminal)
                    {
                        return;
                    }
                }
                _showpageterminal = value;
                RaisePropertyChanged(() => ShowPageTerminal);
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// Exposes the update singleton for binding; StartUpdate and CheckUpdate use the same
        /// instance.
        /// </summary>
        public UpdateObject Update
        {
            get { return UpdateObject.Instance; }
        }

        #endregion

        #region License

        /// <summary>
        /// Exposes the program license singleton; its Modules dictionary supplies the per-session
        /// module licenses in Initialize.
        /// </summary>
        public LicenseObject ProgramLicense
        {
            get { return LicenseObject.Instance; }
        }

        /// <summary>
        /// Assigned only in the Windows branch of Initialize. On Android it stays null, so
        /// ShowLicenseInfo can never change there.
        /// </summary>
        private LicenseModuleObject _modulelicense;

        public LicenseModuleObject ModuleLicense
        {
            get { return _modulelicense; }
        }

        private bool _showlicenseinfo = true;

        public bool ShowLicenseInfo
        {
            get { return _showlicenseinfo; }
            set
            {
                // The flag changes only if the value differs, a module license exists, and that
                // license is in Project mode. Example: after OpenLicense reports a change it sets
                // the flag to false, but under a module license in any other mode the assignment
                // is ignored and the info stays shown.
                if ((_showlicenseinfo != value) && (ModuleLicense != null) && (ModuleLicense.Mode == Melvato.Core.Common.Helpers.License.Constants.LicenseModes.Project))
                {
                    _showlicenseinfo = value;
                    RaisePropertyChanged(() => ShowLicenseInfo);
                }
            }
        }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Only passes the navigation service to the base class; all setup happens later in Prepare
        /// and Initialize.
        /// </summary>
        public MainViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        #endregion

        #region Public Task Methods

        /// <summary>
        /// MvvmCross calls this before Initialize when the navigation carries a parameter. It
        /// stores the requested start mode and marks the instance as starting up. A null parameter
        /// throws at parameter.Value.
        /// </summary>
        public void Prepare(ValueReference<ProgramMode> parameter)
        {
            _startupmode = parameter.Value;
            _startup = true;
        }

        #region Initialize

        /// <summary>
        /// Runs once per instance. It resets Config, prepares the session models, and on Windows
        /// selects the license, registers handlers, performs the first mode switch and opens the
        /// side views. Each awaited step finishes before the next one starts.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            // Refreshes the shared volume unit list before any page that might show volume units
            // is opened.
            UnitVolumeList.Instance.Update();

            var clear = true;

            // Config is kept as it is only for the TQ session on Android; every other platform and
            // session combination is reset.
            if ((Config.ProgramPlatform == ProgramPlatform.Android) && (Config.ProgramSession == ProgramSession.TQ))
            {
                clear = false;
            }

            if (clear)
            {
                // AuthorizationType and IsUpdate are read before Config.Init and written back
                // afterwards, so both survive the reset. IsUpdate has to survive because
                // StartUpdate sets it before saving, and ViewAppeared reads it to show the version
                // info once after an update.
                var authorizationtype = Config.AuthorizationType;
                var isupdate = Config.IsUpdate;
                Config.Init();
                Config.AuthorizationType = authorizationtype;
                Config.IsUpdate = isupdate;
            }

            // The connection and station lists are initialized only when Config.ProgramSessionInit
            // is true. Copying the session into ConfigSession records which session they were
            // initialized for.
            if (Config.ProgramSessionInit)
            {
                ConnectionParamListObject.Instance.Init();
                StationsListObject.Instance.Init();
                ConfigSession.ProgramSessionInit = Config.ProgramSession;
            }

            // The profile model starts empty on every initialization, whatever the session.
            ProfileModel.Instance.Clear();

            // The database and communication models for Profiler and TQ sessions load only when
            // external storage permission is granted. Any exception is swallowed, so a failed load
            // does not stop start-up and the models stay in whatever state the failing Init call
            // left them.
            switch (Config.ProgramSession)
            {
                case ProgramSession.Profiler:
                    if (PermissionsObject.Instance.ExternalStorage)
                    {
                        try
                        {
                            DatabaseListModel.Instance.Init();
                            ProfilerCommunicationModel.Instance.Init();
                        }
                        catch
                        {
                        }
                    }
                    break;
                case ProgramSession.TQ:
                    if (PermissionsObject.Instance.ExternalStorage)
                    {
                        try
                        {
                            DatabaseListModel.Instance.Init();
                            TracerCommunicationModel.Instance.Init();
                        }
                        catch
                        {
                        }
                    }
                    break;
            }

            switch (Config.ProgramPlatform)
            {
                case ProgramPlatform.Windows:
                {
                    // The program license is the fallback, and it is replaced by the session's
                    // module entry when the Modules dictionary contains one. Example: a TQ session
                    // whose license has a "tq.commander" key uses that entry; a session not listed
                    // here keeps the program license.
                    _modulelicense = LicenseObject.Instance;
                    switch (Config.ProgramSession)
                    {
                        case ProgramSession.QCommander:
                            if (ProgramLicense.Modules.ContainsKey("q.commander"))
                            {
                                _modulelicense = ProgramLicense.Modules["q.commander"];
                            }
                            break;
                        case ProgramSession.TQ:
                            if (ProgramLicense.Modules.ContainsKey("tq.commander"))
                            {
                                _modulelicense = ProgramLicense.Modules["tq.commander"];
                            }
                            break;
                        case ProgramSession.Profiler:
                            if (ProgramLicense.Modules.ContainsKey("rp.commander"))
                            {
                                _modulelicense = ProgramLicense.Modules["rp.commander"];
                            }
                            break;
                    }

                    // Sets up the keyboard shortcuts; this happens only on Windows.
                    ShortcutHelpers.InitShortcuts();
                    #region Mediators

                    // Each registration maps a mediator message to a handler here, so other view
                    // models can trigger these actions with NotifyColleagues without holding a
                    // reference to this instance. Windows registers the full set, while Android
                    // registers only mode switching, dialog steps and help topics.
                    Mediator.Register(MediatorConstants.MEDIATOR_CLOSING, OnClosing);
                    Mediator.Register(MediatorConstants.MEDIATOR_SWITCHMODE, SwitchMode);
                    Mediator.Register(MediatorConstants.MEDIATOR_SHOWPAGES, UpdateShowPages);
                    Mediator.Register(MediatorConstants.MEDIATOR_VERSIONINFO, ShowVersionInfo);
                    Mediator.Register(MediatorConstants.MEDIATOR_PERFORMUPDATE, StartUpdate);
                    Mediator.Register(MediatorConstants.MEDIATOR_OPENOPTIONS, Options);
                    Mediator.Register(MediatorConstants.MEDIATOR_OPENHELP, Help);
                    Mediator.Register(MediatorConstants.MEDIATOR_OPENHELPTOPIC, HelpTopic);
                    Mediator.Register(MediatorConstants.MEDIATOR_OPENINFO, Info);
                    Mediator.Register(MediatorConstants.MEDIATOR_OPENLICENSE, OpenLicense);
                    Mediator.Register(MediatorConstants.MEDIATOR_STARTUPPAGE, StartUpPage);

                    Mediator.Register(MediatorConstants.MEDIATOR_UPDATE_LISTS, UpdateLists);
                    Mediator.Register(MediatorConstants.MEDIATOR_UPDATE_MAINWINDOW_PROPERTIES, UpdateProperties);
                    Mediator.Register(MediatorConstants.MEDIATOR_DIALOG_STEP, SwitchDialogStep);
                    Mediator.Register(MediatorConstants.MEDIATOR_FIRMWARE_CHECKFIRMWARESERVER, CheckFirmwareServer);
                    Mediator.Register(MediatorConstants.MEDIATOR_FIRMWARE_UPDATEFIRMWARELOCAL, UpdateFirmwareLocal);

                    #endregion

                    // Runs before the side views are opened. If Config already holds the start
                    // mode, SetMode returns false at once, and no mode page is opened by this
                    // call.
                    await SetModeAsync(_startupmode);

                    // These four navigations open the status and communication panels on Windows,
                    // one after another, after the mode page.
                    await NavigationService.Navigate<StatusViewModel>();
                    await NavigationService.Navigate<CommunicationViewModel>();
                    await NavigationService.Navigate<CommunicationCommandsViewModel>();
                    await NavigationService.Navigate<CommunicationTerminalViewModel>();

                    // Loads the five page flags from Config; passing null is fine because the
                    // handler ignores its argument.
                    UpdateShowPages(null);

                    // Clearing the flag after the first switch means any later switch into Overlay
                    // mode opens OverlayMainViewModel.
                    if (_startup)
                    {
                        _startup = false;
                    }

                    break;
                }
                // On Android no license is selected and no mode switch or navigation happens here;
                // the three handlers are the only setup.
                case ProgramPlatform.Android:
                {
                    #region Mediators

                    Mediator.Register(MediatorConstants.MEDIATOR_SWITCHMODE, SwitchMode);
                    Mediator.Register(MediatorConstants.MEDIATOR_DIALOG_STEP, SwitchDialogStep);
                    Mediator.Register(MediatorConstants.MEDIATOR_OPENHELPTOPIC, HelpTopic);

                    #endregion

                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Runs each time the view appears. After an update on Windows, IsUpdate is cleared before
        /// the version info is shown, so the info appears once per update.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();

            if ((Config.ProgramPlatform == ProgramPlatform.Windows) && (Config.IsUpdate))
            {
                Config.IsUpdate = false;
                // Runs on a thread-pool task; ShowVersionInfo(true) waits 0.2 seconds before
                // opening the dialog, and because it is async void the started task ends at its
                // first await.
                Task.Factory.StartNew(() =>
                {
                    ShowVersionInfo(true);
                });
            }
        }

        #endregion

        #region Private Task Methods

        /// <summary>
        /// Entry point for the closing mediator message; arguments that are not CancelEventArgs are
        /// ignored.
        /// </summary>
        public void OnClosing(object args)
        {
            if (args is CancelEventArgs)
            {
                OnClosing(args as CancelEventArgs);
            }
        }

        /// <summary>
        /// Runs the close checks in a fixed order. Each refusal sets e.Cancel and returns, so later
        /// steps, including the Config save, do not run for that event. StartUpPage and StartUpdate
        /// call this with their own CancelEventArgs and continue only when Cancel stays false.
        /// </summary>
        public void OnClosing(CancelEventArgs e)
        {
            #region Measurement Request

            // Closing from Profiler mode always cancels and requests a switch to Data, so leaving
            // the application from there takes a second close once the measurement page has been
            // left.
            switch (Mode)
            {
                case ProgramMode.Profiler:
                    ModeCommand.Execute(ProgramMode.Data);
                    e.Cancel = true;
                    return;
                case ProgramMode.Tracer:
                    // With tracer sensors still connected, the app moves to the data page and
                    // cancels, and the later close steps do not run for this event.
                    if (TracerMeasurementDialogObject.Instance.MeasurementSensorList.ConnectedMeasurementSensors.Count > 0)
                    {
                        ModeCommand.Execute(ProgramMode.Data);
                        e.Cancel = true;
                        return;
                    }
                    else if (TracerMeasurementDialogObject.Instance.CloseMeasurement().Result == false)
                    {
                        // The close waits for CloseMeasurement's result on the calling thread; a
                        // false result cancels the close and leaves Tracer mode active.
                        e.Cancel = true;
                        return;
                    }
                    break;
            }

            #endregion

            #region Connection Active

            // A running job stops the close with a warning. An idle connection is disconnected,
            // and the close then continues to the list checks.
            if (ConnectionObject.Instance.IsConnected)
            {
                if (ConnectionObject.Instance.IsJobRunning)
                {
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgConnectionIsConnected"), null, LngMng.GetString("MsgTitleWarning"), LngMng.GetString("ButtonOk"));
                    e.Cancel = true;
                    return;
                }
                CommunicationCommands.Disconnect(NavigationService);
            }

            #endregion

            #region Close

            // The schema list, connection list, station list and profile model are asked in that
            // order, and the first one returning false stops the chain. Example: an unsaved
            // station makes StationsListObject.Close return false, so the profile model is never
            // asked and Config is not saved.
            if (SchemaListObject.Instance.Close(true) == false)
            {
                e.Cancel = true;
                return;
            }
            if (ConnectionParamListObject.Instance.Close() == false)
            {
                e.Cancel = true;
                return;
            }
            if (StationsListObject.Instance.Close() == false)
            {
                e.Cancel = true;
                return;
            }
            if (ProfileModel.Instance.Close(false) == false)
            {
                e.Cancel = true;
                return;
            }
            // Stores the selected station as the default; StartUpPage selects
            // Config.DefaultStationID right after this sequence has run.
            if (StationsListObject.Instance.SelectedStation != null)
            {
                Config.DefaultStationID = StationsListObject.Instance.SelectedStation.ID;
            }
            // Only Profiler and TQ sessions use the database model, so only those sessions close
            // it.
            switch (Config.ProgramSession)
            {
                case ProgramSession.Profiler:
                    DatabaseListModel.Instance.Closing();
                    break;
                case ProgramSession.TQ:
                    DatabaseListModel.Instance.Closing();
                    break;
            }
            // Save writes the settings gathered above, including the default station, before
            // CleanUp runs.
            Config.Save();
            Config.CleanUp();

            #endregion
        }

        #region Commands

        /// <summary>
        /// Each read creates a new command that calls SetModeAsync directly, so it goes through the
        /// same _modechecked handling as the Mode setter.
        /// </summary>
        public IMvxAsyncCommand<ProgramMode> ModeCommand
        {
            get { return new MvxAsyncCommand<ProgramMode>(param => SetModeAsync(param)); }
        }

        public IMvxCommand OpenParamFileCommand
        {
            // This and the following file commands only broadcast a mediator message. This class
            // registers none of these messages, so the work happens in whichever colleague
            // registered them.
            get { return new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OPENPARAMFILE, null); }); }
        }

        public IMvxCommand SaveParamFileCommand
        {
            get { return new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SAVEPARAMFILE, null); }); }
        }

        public IMvxCommand OpenSpectrumCommand
        {
            get { return new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OPENSPECTRUMFILE, null); }); }
        }

        public IMvxCommand SaveSpectrumCommand
        {
            get { return new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SAVESPECTRUMFILE, null); }); }
        }

        public IMvxCommand OpenDataFileCommand
        {
            get { return new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OPENDATAFILE, null); }); }
        }

        public IMvxCommand SaveStationCommand
        {
            get { return new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SAVESTATION, null); }); }
        }

        public IMvxCommand SaveConnectionCommand
        {
            get { return new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SAVECONNECTION, null); }); }
        }

        public IMvxCommand OpenProfileFileCommand
        {
            get { return new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OPENPROFILEFILE, null); }); }
        }

        public IMvxCommand SaveProfileFileCommand
        {
            get { return new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SAVEPROFILEFILE, null); }); }
        }

        public IMvxCommand StartUpPageCommand
        {
            // Shares StartUpPage with the start-up-page mediator message.
            get { return new MvxCommand(() => { StartUpPage(null); }); }
        }

        /// <summary>
        /// Runs the full close sequence with fresh args and continues only if nothing cancelled.
        /// The sequence saves Config, then schema, profile and database state is cleared.
        /// Administrators always return to connection mode with the default connection. Other users
        /// get station mode when stations exist, for example with three stations
        /// StationsList.SelectedID becomes the DefaultStationID just saved by OnClosing; with none
        /// they fall back to the default connection.
        /// </summary>
        private void StartUpPage(object args)
        {
            var e = new CancelEventArgs();

            OnClosing(e);

            if (e.Cancel == false)
            {
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_REMOVE_UPDATEOXYPLOT, null);
                SchemaListObject.Instance.Clear();
                ProfileModel.Instance.Clear();
                ProfileModel.Instance.UpdateCalculations(true);
                DatabaseListModel.Instance.Clear();
                if (Config.AuthorizationType == AuthorizationType.Administrator)
                {
                    Connection.ConnectionMode = ConnectionMode.Connection;
                    ConnectionsList.SelectedID = ConnectionsList.DefaultID;
                    ConnectionsList.SelectedConnection?.Clear();
                    ConnectionDeviceList.Clear();
                }
                else
                {
                    if (StationsList.StationObjects.Count > 0)
                    {
                        Connection.ConnectionMode = ConnectionMode.Station;
                        StationsList.SelectedID = Config.DefaultStationID;
                    }
                    else
                    {
                        Connection.ConnectionMode = ConnectionMode.Connection;
                        ConnectionsList.SelectedID = ConnectionsList.DefaultID;
                        ConnectionsList.SelectedConnection?.Clear();
                        ConnectionDeviceList.Clear();
                    }
                }
                // The navigation task is not awaited, so this method returns before the start-up
                // page is shown.
                NavigationService.Navigate<StartUpViewModel>();
            }
        }

        public IMvxCommand ExitCommand
        {
            get { return new MvxCommand(() => { Exit(); }); }
        }

        /// <summary>
        /// Closes this view model through the navigation service; the closing mediator handler is
        /// not called here.
        /// </summary>
        private void Exit()
        {
            NavigationService.Close(this);
        }

        /// <summary>
        /// The typed command hands an OptionsPages value to Options, which then opens that page of
        /// the dialog.
        /// </summary>
        public IMvxCommand<OptionsPages> OptionsCommand
        {
            get { return new MvxCommand<OptionsPages>(param => { Options(param); }); }
        }

        /// <summary>
        /// PopupMode stays true while the awaited options dialog is open and is reset in finally
        /// even if navigation throws. TQ sessions get TracerOptionsViewModel and all others get
        /// OptionsViewModel. A start page is passed only when args is an OptionsPages value, so the
        /// mediator can call this with null.
        /// </summary>
        private async void Options(object args)
        {
            try
            {
                ConfigSession.PopupMode = true;
                if (args is OptionsPages)
                {
                    var page = (OptionsPages)args;
                    if (Config.ProgramSession == ProgramSession.TQ)
                    {
                        await NavigationService.Navigate<TracerOptionsViewModel, ValueReference<OptionsPages>>(new ValueReference<OptionsPages>(page));
                    }
                    else
                    {
                        await NavigationService.Navigate<OptionsViewModel, ValueReference<OptionsPages>>(new ValueReference<OptionsPages>(page));
                    }
                }
                else
                {
                    if (Config.ProgramSession == ProgramSession.TQ)
                    {
                        await NavigationService.Navigate<TracerOptionsViewModel>();
                    }
                    else
                    {
                        await NavigationService.Navigate<OptionsViewModel>();
                    }
                }
            }
            finally
            {
                ConfigSession.PopupMode = false;
            }
        }

        public IMvxCommand StartProgrammerCommand
        {
            get { return new MvxCommand(() => { StartProgrammer(); }); }
        }

        /// <summary>
        /// The schema list is cleared through the mediator before the external programmer starts,
        /// which is launched with an empty argument string.
        /// </summary>
        private void StartProgrammer()
        {
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_CLEARSCHEMALIST, null);
            Mvx.IoCProvider.Resolve<IExternalProcess>().StartProgrammer(Config.ProgrammerExeFile, "");
        }

        public IMvxCommand StartNetworkProgrammerCommand
        {
            get { return new MvxCommand(() => { StartNetworkProgrammer(); }); }
        }

        /// <summary>
        /// Runs the network programmer with its configured arguments when a path is set. With no
        /// path it only shows a warning whose text is filled with two configuration constants, and
        /// the schema list is left as it is.
        /// </summary>
        private void StartNetworkProgrammer()
        {
            if (!string.IsNullOrEmpty(Config.NetworkProgrammerExeFile))
            {
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_CLEARSCHEMALIST, null);
                Mvx.IoCProvider.Resolve<IExternalProcess>().StartProgrammer(Config.NetworkProgrammerExeFile, Config.NetworkProgrammerAttributes);
            }
            else
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgBaseJavaMissing"), ConfigConstants.CONFIG_JAVA_DOWNLOAD_LINK, ConfigConstants.CONFIG_JAVA_EXE), null, LngMng.GetString("MsgTitleWarning"), LngMng.GetString("ButtonOk"));
            }
        }

        public IMvxAsyncCommand RadioViewCommand
        {
            get { return new MvxAsyncCommand(() => { return StartRadioView(); }); }
        }

        /// <summary>
        /// RadioDialogActive and PopupMode stay true for as long as the awaited radio dialog is
        /// open, and finally resets both even if navigation throws.
        /// </summary>
        private async Task StartRadioView()
        {
            try
            {
                ConfigSession.RadioDialogActive = true;
                ConfigSession.PopupMode = true;
                await NavigationService.Navigate<RadioViewModel>();
            }
            finally
            {
                ConfigSession.RadioDialogActive = false;
                ConfigSession.PopupMode = false;
            }
        }

        public IMvxCommand StartRadarAssessmentCommand
        {
            get { return new MvxCommand(() => { StartRadarAssessment(); }); }
        }

        /// <summary>
        /// Schema and Measurement modes are kept. Any other mode requests a switch to Measurement
        /// through the setter, which does not wait for it, so the radar assessment may start before
        /// the switch has finished.
        /// </summary>
        private void StartRadarAssessment()
        {
            switch (Mode)
            {
                case ProgramMode.Schema:
                case ProgramMode.Measurement:
                    break;
                default:
                    Mode = ProgramMode.Measurement;
                    break;
            }
            CommunicationCommands.RadarAssessment(NavigationService);
        }

        public IMvxCommand LoadDataDumpCommand
        {
            get { return new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_LOADDATA_DUMP, null); }); }
        }

        public IMvxCommand DeleteAllDataPointersCommand
        {
            get { return new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DELETEALLDATAPOINTERS, null); }); }
        }

        public IMvxAsyncCommand<SensorDatabaseCalculationTypes> StartSensorCalculationCommand
        {
            get { return new MvxAsyncCommand<SensorDatabaseCalculationTypes>(param => { return StartSensorCalculation(param); }); }
        }

        /// <summary>
        /// Only a SensorDatabaseCalculationTypes argument starts the calculation; any other
        /// argument is ignored.
        /// </summary>
        private async Task StartSensorCalculation(object args)
        {
            if (args is SensorDatabaseCalculationTypes)
            {
                var type = (SensorDatabaseCalculationTypes)args;
                await OverlayCommands.SensorCalculation(NavigationService, type);
            }
        }

        public IMvxCommand CheckFirmwareServerCommand
        {
            get { return new MvxCommand(() => { CheckFirmwareServer(null); }); }
        }

        private void CheckFirmwareServer(object args)
        {
        }

        public IMvxCommand UpdateFirmwareLocalCommand
        {
            get { return new MvxCommand(() => { UpdateFirmwareLocal(null); }); }
        }

        private void UpdateFirmwareLocal(object args)
        {
        }

        public IMvxCommand InfoCommand
        {
            get { return new MvxCommand(() => { Info(null); }); }
        }

        /// <summary>
        /// Unlike Options, the Navigate task is not awaited here, so finally clears PopupMode as
        /// soon as Navigate returns its task.
        /// </summary>
        private void Info(object args)
        {
            try
            {
                ConfigSession.PopupMode = true;
                NavigationService.Navigate<InfoViewModel>();
            }
            finally
            {
                ConfigSession.PopupMode = false;
            }
        }

        public IMvxCommand HelpCommand
        {
            get { return new MvxCommand(() => { Help(null); }); }
        }

        /// <summary>
        /// Opens the configured help file; when Config.HelpFile is null or empty, nothing happens.
        /// </summary>
        private void Help(object args)
        {
            string helpfile = Config.HelpFile;
            if (!string.IsNullOrEmpty(helpfile))
            {
                Mvx.IoCProvider.Resolve<IHelpDialogs>().ShowHelp(helpfile);
            }
        }

        /// <summary>
        /// Opens the help file at a topic. With a null argument the topic is chosen from the
        /// current mode, for example Terminal mode opens "Communication.htm". Modes not listed,
        /// such as Home or Overlay, keep an empty topic. Nothing happens when no help file is
        /// configured.
        /// </summary>
        private void HelpTopic(object args)
        {
            string helpfile = Config.HelpFile;
            if (!string.IsNullOrEmpty(helpfile))
            {
                var helptopic = "";
                if (args == null)
                {
                    switch (Mode)
                    {
                        case ProgramMode.Schema:
                            helptopic = "Parameter.htm";
                            break;
                        case ProgramMode.Measurement:
                            helptopic = "Measurement.htm";
                            break;
                        case ProgramMode.Connections:
                            helptopic = "Connections.htm";
                            break;
                        case ProgramMode.Stations:
                            helptopic = "Stations.htm";
                            break;
                        case ProgramMode.Data:
                            helptopic = "Data.htm";
                            break;
                        case ProgramMode.Profile:
                            helptopic = "Profile.htm";
                            break;
                        case ProgramMode.Profiler:
                            helptopic = "Profiler.htm";
                            break;
                        case ProgramMode.Tracer:
                            helptopic = "Tracer.htm";
                            break;
                        case ProgramMode.Terminal:
                            helptopic = "Communication.htm";
                            break;
                        case ProgramMode.Synchronize:
                            helptopic = "Synchronize.htm";
                            break;
                    }
                }
                Mvx.IoCProvider.Resolve<IHelpDialogs>().ShowHelpTopic(helpfile, helptopic);
            }
        }

        public IMvxCommand StartUpdateCommand
        {
            get { return new MvxCommand(() => { StartUpdate(null); }); }
        }

        /// <summary>
        /// Stops early when CheckUpdatePossible says no update can run. Administrators are warned
        /// but continue. The close sequence then runs, and a cancel aborts the update. Otherwise
        /// IsUpdate is set and saved, so the next start keeps it through Config.Init and
        /// ViewAppeared shows the version info.
        /// </summary>
        private void StartUpdate(object args)
        {
            if (UpdateObject.Instance.CheckUpdatePossible() == false)
            {
                return;
            }

            if (Config.AuthorizationType == AuthorizationType.Administrator)
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgUpdateAsAuthorizationAdministrator"), null, LngMng.GetString("MsgTitleWarning"), LngMng.GetString("ButtonOk"));
            }

            var e = new CancelEventArgs { Cancel = false };

            OnClosing(e);

            if (e.Cancel)
            {
                return;
            }

            // OnClosing has already saved Config; this second Save stores the IsUpdate flag set
            // just before it.
            Config.IsUpdate = true;
            Config.Save();
            Config.CleanUp();

            UpdateObject.Instance.StartUpdate();
        }

        public IMvxCommand CheckUpdateCommand
        {
            get { return new MvxCommand(() => { CheckUpdate(); }); }
        }

        /// <summary>
        /// Async void, so the command returns at once and the update check goes on in the
        /// background.
        /// </summary>
        private async void CheckUpdate()
        {
            await UpdateObject.Instance.CheckUpdateTask();
        }

        public IMvxCommand ShowVersionInfoCommand
        {
            get { return new MvxCommand(() => { ShowVersionInfo(null); }); }
        }

        /// <summary>
        /// A true bool argument, as passed from ViewAppeared, delays the dialog by 0.2 seconds,
        /// while null or false opens it straight away. The dialog opens only if the version info
        /// file reported by IUIEnvironment exists, and PopupMode is reset in every case.
        /// </summary>
        private async void ShowVersionInfo(object args)
        {
            try
            {
                ConfigSession.PopupMode = true;
                if (args is bool)
                {
                    var b = (bool)args;
                    if (b)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(0.2));
                    }
                }
                var file = Mvx.IoCProvider.Resolve<IUIEnvironment>().VersionInfoFile();
                if (FileHelper.FileExists(file))
                {
                    await NavigationService.Navigate<DialogTextFileViewModel, string>(file);
                }
            }
            finally
            {
                ConfigSession.PopupMode = false;
            }
        }

        public IMvxCommand LicenseCommand
        {
            get { return new MvxCommand(() => { OpenLicense(null); }); }
        }

        /// <summary>
        /// Changed is reset before the dialog opens, so after it closes the flag reports only edits
        /// made in this dialog. A change then hides the license info, subject to the conditions in
        /// the ShowLicenseInfo setter.
        /// </summary>
        private async void OpenLicense(object args)
        {
            try
            {
                ConfigSession.PopupMode = true;
                LicenseObject.Instance.Changed = false;
                await NavigationService.Navigate<LicenseViewModel>();
            }
            finally
            {
                if (LicenseObject.Instance.Changed)
                {
                    ShowLicenseInfo = false;
                }
                ConfigSession.PopupMode = false;
            }
        }

        public IMvxCommand DisconnectCommand
        {
            // Disconnecting is left to the colleagues that listen for the background disconnect
            // message; this class registers no handler for it.
            get { return new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DISCONNECT_BACKGROUND, null); }); }
        }

        public IMvxAsyncCommand ImportTQDatabaseCommand
        {
            get { return new MvxAsyncCommand(() => { return ImportTQDatabase(); }); }
        }

        /// <summary>
        /// The switch to Synchronize is awaited first, but SetModeAsync reports no result, so the
        /// import runs whether or not the switch succeeded.
        /// </summary>
        private async Task ImportTQDatabase()
        {
            await SetModeAsync(ProgramMode.Synchronize);
            await SynchronizeObject.Instance.ImportTQDatabase(NavigationService, 2);
        }

        #endregion

        /// <summary>
        /// Works in three phases. It checks whether the target mode is allowed, asks the outgoing
        /// mode to close, then stores the new mode and navigates to its pages. It returns false
        /// when the target equals the current mode, when the target is not allowed, or when the
        /// outgoing close is refused, and true after a completed switch.
        /// </summary>
        private async Task<bool> SetMode(ProgramMode mode)
        {
            if (Config.ProgramMode != mode)
            {
                // Target checks run before anything is closed, so a refused target leaves the
                // current page untouched. Example: a Normal user asking for Terminal gets false
                // here. Targets not listed, such as Home or Schema, are always allowed.
                switch (mode)
                {
                    case ProgramMode.Profile:
                        if ((Config.ProgramSession == ProgramSession.QCommander) || (Config.ProgramSession == ProgramSession.Profiler) || (Config.ProgramSession == ProgramSession.Profiler) || (Config.ProgramSession == ProgramSession.Profiler))
                        {
                            ProfileCalculationHelper.UpdateProfileDeviceUnits();
                        }
                        else
                        {
                            if (ConfigSession.ExtensionProfile)
                            {
                                ProfileCalculationHelper.UpdateProfileDeviceUnits();
                            }
                            else
                            {
                                return false;
                            }
                        }
                        break;
                    case ProgramMode.Profiler:
                        if (Config.ProgramSession != ProgramSession.Profiler)
                        {
                            return false;
                        }
                        break;
                    case ProgramMode.Tracer:
                        if (Config.ProgramSession != ProgramSession.TQ)
                        {
                            return false;
                        }
                        break;
                    case ProgramMode.Terminal:
                        if (Config.AuthorizationType == AuthorizationType.Normal)
                        {
                            return false;
                        }
                        break;
                    case ProgramMode.Overlay:
                        if (ConfigSession.OverlayMode == false)
                        {
                            return false;
                        }
                        break;
                    case ProgramMode.Synchronize:
                        if ((Config.ProgramSession != ProgramSession.Profiler) && (Config.ProgramSession != ProgramSession.TQ))
                        {
                            return false;
                        }
                        break;
                }

                // The outgoing mode gets a chance to refuse. For Connections, Stations and Data, a
                // refusal sets _modechecked so the notification in SetModeAsync is not echoed into
                // a new switch. Tracer and Profiler announce Mode themselves before returning
                // false.
                switch (Config.ProgramMode)
                {
                    case ProgramMode.Connections:
                        if (await ConnectionParamListObject.Instance.CloseAsync() == false)
                        {
                            _modechecked = true;
                            return false;
                        }
                        break;
                    case ProgramMode.Stations:
                        if (await StationsListObject.Instance.CloseAsync() == false)
                        {
                            _modechecked = true;
                            return false;
                        }
                        else
                        {
                            // Leaving Stations collapses the station panel of the data page.
                            Config.DataStationIsExpanded = false;
                        }
                        break;
                    case ProgramMode.Data:
                        switch (Config.ProgramSession)
                        {
                            case ProgramSession.Profiler:
                            case ProgramSession.TQ:
                                // Any non-zero result from CheckModified counts as a refusal; zero
                                // lets the switch continue.
                                if (await DatabaseListModel.Instance.CheckModified(false) != 0)
                                {
                                    _modechecked = true;
                                    return false;
                                }
                                break;
                            default:
                                if (await StationsListObject.Instance.CloseAsync() == false)
                                {
                                    _modechecked = true;
                                    return false;
                                }
                                else
                                {
                                    // Leaving Data in sessions without the database model closes
                                    // the station list and collapses the station panel, as leaving
                                    // Stations does.
                                    Config.DataStationIsExpanded = false;
                                }
                                break;
                        }
                        break;
                    case ProgramMode.Tracer:
                        if (!await TracerMeasurementDialogObject.Instance.CloseMeasurement())
                        {
                            await RaisePropertyChanged(() => Mode);
                            return false;
                        }
                        // After the measurement closes, filters and the measurement selection are
                        // reset and the calibration display goes back to the plot, so the next
                        // visit starts from unfiltered lists.
                        DatabaseListModel.Instance.TQMeasurementsList.ResetFilter();
                        DatabaseListModel.Instance.TQCalibrationSetupsList.ResetFilter();
                        DatabaseListModel.Instance.TQSensorCalibrationsList.ResetFilter();
                        DatabaseListModel.Instance.StationsList.ResetFilter();
                        DatabaseListModel.Instance.TQSensorsList.ResetFilter();
                        DatabaseListModel.Instance.TQMeasurementsList.SelectedMeasurementInfo = null;
                        DatabaseListModel.Instance.TQCalibrationDisplayType = TQCalibrationDisplayTypes.Plot;
                        break;
                    case ProgramMode.Profiler:
                        if (!await ProfilerMeasurementDialogObject.Instance.CloseMeasurement(NavigationService))
                        {
                            await RaisePropertyChanged(() => Mode);
                            return false;
                        }
                        DatabaseListModel.Instance.ProfilerProfilesList.ResetFilter();
                        DatabaseListModel.Instance.StationsList.ResetFilter();
                        DatabaseListModel.Instance.ProfilerMeasurementsList.SelectedMeasurementInfo = null;
                        // Leaving Profiler mode resets the profiler filters and registers the
                        // database model's calculation and view handlers with the mediator.
                        Mediator.Register(MediatorConstants.MEDIATOR_PROFILER_UPDATE_CALCULATIONS, DatabaseListModel.Instance.UpdateCalculations);
                        Mediator.Register(MediatorConstants.MEDIATOR_PROFILER_UPDATE_VIEWS, DatabaseListModel.Instance.UpdateViews);
                        break;
                    case ProgramMode.Overlay:
                        // Config.ProgramMode is set to the target before a fresh MainViewModel is
                        // opened with Schema as its start mode. The assignment after this switch
                        // writes the same value again.
                        Config.ProgramMode = mode;
                        await NavigationService.Navigate<MainViewModel, ValueReference<ProgramMode>>(new ValueReference<ProgramMode>(ProgramMode.Schema));
                        break;
                }
                // From this point the switch can no longer be refused, and the method returns true
                // at the end.
                Config.ProgramMode = mode;

                // Plot updates are turned off for every schema, the data plot and the profile. The
                // incoming mode below turns on only the plots it shows.
                foreach (var item in SchemaList.SchemaObjects)
                {
                    item.Value.UpdateOxyPlots(false);
                }

                DataPlotModel.Instance.UpdateOxyPlot(false);
                ProfileModel.Instance.UpdateOxyPlots(false);

                // Each mode opens its main view, then its info or parameter views, then its
                // command view, in that order.
                switch (Config.ProgramMode)
                {
                    case ProgramMode.Home:
                        await NavigationService.Navigate<HomeViewModel>();
                        break;
                    case ProgramMode.Schema:
                        await NavigationService.Navigate<SchemaViewModel>();
                        await NavigationService.Navigate<SchemaInfoViewModel>();
                        await NavigationService.Navigate<SchemaCommandsViewModel>();
                        break;
                    case ProgramMode.Measurement:
                        // Only the selected schema's plots are turned back on, but measurement and
                        // spectrum plots are rebuilt for every schema.
                        SchemaList.SelectedSchema?.UpdateOxyPlots(true);
                        foreach (var item in SchemaList.SchemaObjects)
                        {
                            item.Value.MeasurementList.DataPlot.CreateNewMeasurementPlot(item.Value, false);
                            item.Value.SpectrumList.PlotModel.CreateNewPlot(item.Value);
                        }
                        await NavigationService.Navigate<MeasurementViewModel>();
                        await NavigationService.Navigate<SchemaInfoViewModel>();
                        await NavigationService.Navigate<MeasurementCommandsViewModel>();
                        break;
                    case ProgramMode.Connections:
                        await NavigationService.Navigate<ConnectionsViewModel>();
                        await NavigationService.Navigate<ConnectionsCommandsViewModel>();
                        break;
                    case ProgramMode.Stations:
                        await NavigationService.Navigate<StationsViewModel>();
                        await NavigationService.Navigate<StationsCommandsViewModel>();
                        break;
                    case ProgramMode.Data:
                        switch (Config.ProgramSession)
                        {
                            case ProgramSession.TQ:
                                // Refreshes stale selections. An info row whose object is not
                                // loaded is cleared. When both are set, the info is cleared and
                                // the same ID is selected again, which makes the list reselect it.
                                // Example: measurement ID 5 with a loaded measurement is cleared
                                // and then reselected as 5.
                                if ((DatabaseListModel.Instance.TQMeasurementsList.SelectedMeasurementInfo != null) && (DatabaseListModel.Instance.TQMeasurementsList.SelectedMeasurement == null))
                                {
                                    DatabaseListModel.Instance.TQMeasurementsList.SelectedMeasurementInfo = null;
                                }
                                else if ((DatabaseListModel.Instance.TQMeasurementsList.SelectedMeasurementInfo != null) && (DatabaseListModel.Instance.TQMeasurementsList.SelectedMeasurement != null))
                                {
                                    var id = DatabaseListModel.Instance.TQMeasurementsList.SelectedID;
                                    DatabaseListModel.Instance.TQMeasurementsList.SelectedMeasurementInfo = null;
                                    DatabaseListModel.Instance.TQMeasurementsList.SelectedID = id;
                                }
                                // Same reselection for calibration setups.
                                if ((DatabaseListModel.Instance.TQCalibrationSetupsList.SelectedCalibrationSetupInfo != null) && (DatabaseListModel.Instance.TQCalibrationSetupsList.SelectedCalibrationSetup == null))
                                {
                                    DatabaseListModel.Instance.TQCalibrationSetupsList.SelectedCalibrationSetupInfo = null;
                                }
                                else if ((DatabaseListModel.Instance.TQCalibrationSetupsList.SelectedCalibrationSetupInfo != null) && (DatabaseListModel.Instance.TQCalibrationSetupsList.SelectedCalibrationSetup != null))
                                {
                                    var id = DatabaseListModel.Instance.TQCalibrationSetupsList.SelectedID;
                                    DatabaseListModel.Instance.TQCalibrationSetupsList.SelectedCalibrationSetupInfo = null;
                                    DatabaseListModel.Instance.TQCalibrationSetupsList.SelectedID = id;
                                }
                                // Same reselection for sensor calibrations.
                                if ((DatabaseListModel.Instance.TQSensorCalibrationsList.SelectedSensorCalibrationInfo != null) && (DatabaseListModel.Instance.TQSensorCalibrationsList.SelectedSensorCalibration == null))
                                {
                                    DatabaseListModel.Instance.TQSensorCalibrationsList.SelectedSensorCalibrationInfo = null;
                                }
                                else if ((DatabaseListModel.Instance.TQSensorCalibrationsList.SelectedSensorCalibrationInfo != null) && (DatabaseListModel.Instance.TQSensorCalibrationsList.SelectedSensorCalibration != null))
                                {
                                    var id = DatabaseListModel.Instance.TQSensorCalibrationsList.SelectedID;
                                    DatabaseListModel.Instance.TQSensorCalibrationsList.SelectedSensorCalibrationInfo = null;
                                    DatabaseListModel.Instance.TQSensorCalibrationsList.SelectedID = id;
                                }
                                // The selected database station is cleared and selected again by
                                // ID.
                                if (DatabaseListModel.Instance.StationsList.SelectedStation != null)
                                {
                                    var id = DatabaseListModel.Instance.StationsList.SelectedID;
                                    DatabaseListModel.Instance.StationsList.SelectedStation = null;
                                    DatabaseListModel.Instance.StationsList.SelectedID = id;
                                }
                                break;
                            case ProgramSession.Profiler:
                            {
                                // Profiler sessions apply the same reselection to measurements,
                                // profiles and stations.
                                if ((DatabaseListModel.Instance.ProfilerMeasurementsList.SelectedMeasurementInfo != null) && (DatabaseListModel.Instance.ProfilerMeasurementsList.SelectedMeasurement == null))
                                {
                                    DatabaseListModel.Instance.ProfilerMeasurementsList.SelectedMeasurementInfo = null;
                                }
                                else if ((DatabaseListModel.Instance.ProfilerMeasurementsList.SelectedMeasurementInfo != null) && (DatabaseListModel.Instance.ProfilerMeasurementsList.SelectedMeasurement != null))
                                {
                                    var id = DatabaseListModel.Instance.ProfilerMeasurementsList.SelectedID;
                                    DatabaseListModel.Instance.ProfilerMeasurementsList.SelectedMeasurementInfo = null;
                                    DatabaseListModel.Instance.ProfilerMeasurementsList.SelectedID = id;
                                }
                                if ((DatabaseListModel.Instance.ProfilerProfilesList.SelectedProfileInfo != null) && (DatabaseListModel.Instance.ProfilerProfilesList.SelectedProfile == null))
                                {
                                    DatabaseListModel.Instance.ProfilerProfilesList.SelectedProfileInfo = null;
                                }
                                else if ((DatabaseListModel.Instance.ProfilerProfilesList.SelectedProfileInfo != null) && (DatabaseListModel.Instance.ProfilerProfilesList.SelectedProfileInfo != null))
                                {
                                    var id = DatabaseListModel.Instance.ProfilerProfilesList.SelectedID;
                                    DatabaseListModel.Instance.ProfilerProfilesList.SelectedProfileInfo = null;
                                    DatabaseListModel.Instance.ProfilerProfilesList.SelectedID = id;
                                }
                                if (DatabaseListModel.Instance.StationsList.SelectedStation != null)
                                {
                                    var id = DatabaseListModel.Instance.StationsList.SelectedID;
                                    DatabaseListModel.Instance.StationsList.SelectedStation = null;
                                    DatabaseListModel.Instance.StationsList.SelectedID = id;
                                }
                                break;
                            }
                        }
                        // Profiler and TQ sessions show the database views, split into list and
                        // item views on Windows and a single view on Android. Other sessions turn
                        // the data plot back on, rebuild it and show the data views.
                        switch (Config.ProgramSession)
                        {
                            case ProgramSession.Profiler:
                            case ProgramSession.TQ:
                                switch (Config.ProgramPlatform)
                                {
                                    case ProgramPlatform.Windows:
                                        await NavigationService.Navigate<DatabaseListViewModel>();
                                        await NavigationService.Navigate<DatabaseItemViewModel>();
                                        break;
                                    case ProgramPlatform.Android:
                                        await NavigationService.Navigate<DatabaseViewModel>();
                                        break;
                                }
                                break;
                            default:
                                Data.Models.DataPlotModel.Instance.UpdateOxyPlot(true);
                                Data.Models.DataPlotModel.Instance.CreateNewDataPlot(true);
                                await NavigationService.Navigate<Commander.Core.Data.ViewModels.DataViewModel>();
                                await NavigationService.Navigate<DataCommandsViewModel>();
                                break;
                        }
                        break;
                    case ProgramMode.Profile:
                        // All three profile plots are turned on and rebuilt before the profile
                        // pages open; the null-conditional calls skip plot models that are not
                        // set.
                        ProfileModel.Instance.UpdateOxyPlots(true);
                        ProfileModel.Instance.PlotModelProfile?.CreateNewPlot();
                        ProfileModel.Instance.PlotModelKFactor?.CreateNewPlot();
                        ProfileModel.Instance.PlotModelCombined?.CreateNewPlot();
                        await NavigationService.Navigate<ProfileViewModel>();
                        await NavigationService.Navigate<ProfileParameterViewModel>();
                        // The calculation page is opened only in Commander and QCommander
                        // sessions.
                        if ((Config.ProgramSession == ProgramSession.Commander) || (Config.ProgramSession == ProgramSession.QCommander))
                        {
                            await NavigationService.Navigate<ProfileCalculationViewModel>();
                        }
                        await NavigationService.Navigate<ProfileCommandsViewModel>();
                        break;
                    case ProgramMode.Profiler:
                        // Profiler mode opens no page here; its pages are opened step by step by
                        // SwitchDialogStep.
                        ProfilerMeasurementDialogObject.Instance.Init();
                        break;
                    case ProgramMode.Tracer:
                        // The tracer dialog is initialized on every platform, but the values view
                        // opens only on Windows.
                        TracerMeasurementDialogObject.Instance.Init();
                        if (Config.ProgramPlatform == ProgramPlatform.Windows)
                        {
                            await NavigationService.Navigate<TracerValuesViewModel>();
                        }
                        break;
                    case ProgramMode.Terminal:
                        await NavigationService.Navigate<SchemaTerminalViewModel>();
                        break;
                    case ProgramMode.Overlay:
                        // Chooses the start-up overlay page only while _startup is still true,
                        // which means during the first switch of an instance.
                        if (_startup)
                        {
                            await NavigationService.Navigate<OverlayStartupViewModel>();
                        }
                        else
                        {
                            await NavigationService.Navigate<OverlayMainViewModel>();
                        }
                        break;
                    case ProgramMode.Synchronize:
                        // TQ sessions open TracerSynchronizeViewModel on both platforms and
                        // Profiler sessions open ProfilerSynchronizeViewModel; the target check
                        // has already limited Synchronize to these two sessions.
                        switch (Config.ProgramSession)
                        {
                            case ProgramSession.TQ:
                            {
                                switch (Config.ProgramPlatform)
                                {
                                    case ProgramPlatform.Windows:
                                        await NavigationService.Navigate<TracerSynchronizeViewModel>();
                                        break;
                                    case ProgramPlatform.Android:
                                        await NavigationService.Navigate<TracerSynchronizeViewModel>();
                                        break;
                                }
                                break;
                            }
                            case ProgramSession.Profiler:
                                await NavigationService.Navigate<ProfilerSynchronizeViewModel>();
                                break;
                        }
                        break;
                }

                return true;
            }
            else
            {
                // Choosing the current mode returns false without closing or navigating anything;
                // SetModeAsync still announces Mode.
                return false;
            }
        }

        /// <summary>
        /// Mediator handler for mode switches. Arguments that are not a ProgramMode are ignored,
        /// and the switch is started without waiting for it.
        /// </summary>
        private void SwitchMode(object args)
        {
            if (args is ProgramMode)
            {
                var mode = (ProgramMode)args;
                SetModeAsync(mode);
            }
        }

        /// <summary>
        /// Maps a dialog step to a page for the session's measurement dialog. Profiler steps
        /// rebuild their plot before the page opens, and Profiler switches all profile plot updates
        /// off first. Steps not listed for the session, and sessions other than Profiler and TQ, do
        /// nothing. None of the navigations is awaited.
        /// </summary>
        private void SwitchDialogStep(object args)
        {
            if (args is DialogSteps)
            {
                var steps = (DialogSteps)args;
                switch (Config.ProgramSession)
                {
                    case ProgramSession.Profiler:
                        ProfileModel.Instance.UpdateOxyPlots(false);
                        switch (steps)
                        {
                            case DialogSteps.Start:
                                NavigationService.Navigate<ProfilerMeasurementStartViewModel>();
                                break;
                            case DialogSteps.StationSelect:
                                NavigationService.Navigate<ProfilerMeasurementStationSelectViewModel>();
                                break;
                            case DialogSteps.ProfileSelect:
                                DatabaseListModel.Instance.ProfilerProfilesList.CopiedProfile?.PlotModelSections?.CreateNewPlot();
                                NavigationService.Navigate<ProfilerMeasurementProfileSelectViewModel>();
                                break;
                            case DialogSteps.Profile:
                                ProfilerMeasurementDialogObject.Instance.Measurement.Profile.Profile.PlotModelProfile?.CreateNewPlot();
                                NavigationService.Navigate<ProfilerMeasurementProfileViewModel>();
                                break;
                            case DialogSteps.Sections:
                                ProfilerMeasurementDialogObject.Instance.Measurement.PlotModelSections?.CreateNewPlot();
                                NavigationService.Navigate<ProfilerMeasurementSectionsViewModel>();
                                break;
                            case DialogSteps.Connections:
                                NavigationService.Navigate<ProfilerMeasurementConnectionsViewModel>();
                                break;
                            case DialogSteps.SchemaParameter:
                                NavigationService.Navigate<ProfilerMeasurementSchemaParameterViewModel>();
                                break;
                            case DialogSteps.MeasurementParameter:
                                NavigationService.Navigate<ProfilerMeasurementMeasurementParameterViewModel>();
                                break;
                            case DialogSteps.Measurement:
                                ProfilerMeasurementDialogObject.Instance.Measurement.PlotModelPassage?.CreateNewPlot();
                                NavigationService.Navigate<ProfilerMeasurementMeasurementViewModel>();
                                break;
                            case DialogSteps.Result:
                                ProfilerMeasurementDialogObject.Instance.Measurement.PlotModelProfiler?.CreateNewPlot();
                                NavigationService.Navigate<ProfilerMeasurementResultViewModel>();
                                break;
                        }
                        break;
                    case ProgramSession.TQ:
                        switch (steps)
                        {
                            case DialogSteps.Sensor:
                                if (TracerMeasurementDialogObject.Instance.FlagFirstTimeSensorView)
                                {
                                    NavigationService.Navigate<TracerMeasurementSensorViewModel>();
                                }
                                else
                                {
                                    NavigationService.Navigate<TracerMeasurementSensorViewModel>();
                                }
                                break;
                            case DialogSteps.Station:
                                NavigationService.Navigate<TracerMeasurementStationViewModel>();
                                break;
                            case DialogSteps.InjectionMode:
                                NavigationService.Navigate<TracerMeasurementInjectionModeViewModel>();
                                break;
                            case DialogSteps.Calibration:
                                NavigationService.Navigate<TracerMeasurementCalibrationViewModel>();
                                break;
                            case DialogSteps.MeasurementParam:
                                NavigationService.Navigate<TracerMeasurementMeasurementParamViewModel>();
                                break;
                            case DialogSteps.Measurement:
                                NavigationService.Navigate<TracerMeasurementMeasurementViewModel>();
                                break;
                            case DialogSteps.Result:
                                TracerMeasurementDialogObject.Instance.Measurement.MeasurementPlotModel?.CreateNewPlot();
                                NavigationService.Navigate<TracerMeasurementResultViewModel>();
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The fields are written directly instead of through the ShowPage setters, so loading the
        /// flags from Config never requests a mode switch. Each flag is still announced so the view
        /// updates.
        /// </summary>
        private void UpdateShowPages(object args)
        {
            _showpageschema = Config.ShowSchema;
            RaisePropertyChanged(() => ShowPageSchema);
            _showpagedata = Config.ShowData;
            RaisePropertyChanged(() => ShowPageData);
            _showpagestation = Config.ShowStation;
            RaisePropertyChanged(() => ShowPageStation);
            _showpageconnection = Config.ShowConnection;
            RaisePropertyChanged(() => ShowPageConnection);
            _showpageterminal = Config.ShowTerminal;
            RaisePropertyChanged(() => ShowPageTerminal);
        }

        /// <summary>
        /// Re-announces every property of the shared connection object so that views bound to it
        /// refresh.
        /// </summary>
        private void UpdateProperties(object args)
        {
            Connection.RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Refreshes the list sources of the communication methods, Config, connections and
        /// stations, then the profile model. The null-conditional calls skip a selected or copied
        /// connection or station when none exists.
        /// </summary>
        private void UpdateLists(object args)
        {
            CommunicationMethods.UpdateLists(null);
            Config.UpdateLists();
            ConnectionParamListObject.Instance.UpdateLists();
            ConnectionParamListObject.Instance.SelectedConnection?.UpdateLists();
            ConnectionParamListObject.Instance.CopiedConnection?.UpdateLists();
            StationsListObject.Instance.UpdateLists();
            StationsListObject.Instance.SelectedStation?.UpdateLists();
            StationsListObject.Instance.CopiedStation?.UpdateLists();
            ProfileModel.Instance?.UpdateLists();
        }

        #endregion
    }
}

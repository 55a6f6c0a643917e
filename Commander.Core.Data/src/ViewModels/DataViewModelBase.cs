/*
 * Serves as the shared base for the data screens. Its properties read singletons (plot model, data
 * file, station list, connection devices and connection), so every derived view model works on the
 * same state. Most commands only broadcast a mediator constant with a null payload and leave the
 * work to whichever colleague registered for it. The rest act directly on StationsList, Config or
 * navigation. OpenDataFile answers MEDIATOR_OPENDATAFILE messages only after RegisterCommands has
 * run on an instance, as DataCommandsViewModel does at the end of Initialize. Each command
 * property builds a new command object every time it is read.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.ViewModels;
using Commander.Core.Connection;
using Commander.Core.Data.Helper.Archive;
using Commander.Core.Data.Helper.File;
using Commander.Core.Data.Models;
using Commander.Core.Data.ViewModels;
using Commander.Core.Stations.Helper.Xml;
using Commander.Core.Stations.Models;
using Commander.Core.Stations.ViewModels;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Commander.Core.Data.ViewModels
{
    /// <summary>
    /// Holds no fields of its own; all state lives in the singletons behind the properties below,
    /// so creating several of these view models does not duplicate any data.
    /// </summary>
    public class DataViewModelBase : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Data PlotModel
        /// </summary>
        public DataPlotModel PlotModel { get { return DataPlotModel.Instance; } }

        /// <summary>
        /// Data File for plotting
        /// </summary>
        public DataFileObject DataFile { get { return DataFileObject.Instance; } }

        /// <summary>
        /// Stations List
        /// </summary>
        public StationsListObject StationsList { get { return StationsListObject.Instance; } }

        /// <summary>
        /// Selected Stations
        /// </summary>
        public IList SelectedStations
        {
            // Returns the list owned by StationsList itself, so a view bound here and one bound to
            // StationsList.SelectedStations see the same items.
            get
            {
                return StationsList.SelectedStations;
            }
            set
            {
                // The setter refills the existing list instead of replacing it, which keeps the
                // instance that other bindings hold; a null value just leaves the selection empty.
                StationsList.SelectedStations.Clear();
                if (value != null)
                {
                    // The foreach casts each item to StationObject, so a list holding any other
                    // type throws InvalidCastException after the clear above has already emptied
                    // the selection.
                    foreach (StationObject _station in value)
                    {
                        StationsList.SelectedStations.Add(_station);
                    }
                }
                // The change is raised on StationsList rather than on this view model because the
                // list belongs to it; it fires even when the selection ends up empty.
                StationsList.RaisePropertyChanged(() => StationsList.SelectedStations);
            }
        }

        /// <summary>
        /// Station ConnectionMedium Device List
        /// </summary>
        public ConnectionDeviceList ConnectionDeviceList { get { return ConnectionDeviceList.Instance; } }

        /// <summary>
        /// Data Connection Object
        /// </summary>
        public ConnectionObject Connection { get { return ConnectionObject.Instance; } }

        #endregion

        #region Constructors

        /// <summary>
        /// The navigation service goes to ViewModelBase; the NavigationService used by the Back and
        /// station commands is inherited from there.
        /// </summary>
        public DataViewModelBase(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }

        #endregion

        #region Commands
        /// <summary>
        /// Command closing Station Page and back to the parent
        /// </summary>
        public MvxCommand BackCommand
        {
            get
            {
                // Closes this view model through navigation, returning to the page that opened it.
                return new MvxCommand(() =>
                {
                    NavigationService.Close(this);
                });
            }
        }

        /// <summary>
        /// Command Load Data Archive
        /// </summary>
        public MvxCommand LoadDataArchiveCommand
        {
            get
            {
                // The payload is null, so no station or file travels with the message; the handler
                // gets nothing from this call beyond the constant.
                return new MvxCommand(() =>
                {
                    //Mediator
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_LOADDATA_ARCHIVE, null);
                });
            }
        }

        /// <summary>
        /// Command Load Data Maintenance
        /// </summary>
        public MvxCommand LoadDataMaintenanceCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    //Mediator
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_LOADDATA_MAINTENANCE, null);
                });
            }
        }

        /// <summary>
        /// Command Load Data Dump
        /// </summary>
        public MvxCommand LoadDataDumpCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    //Mediator
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_LOADDATA_DUMP, null);
                });
            }
        }

        /// <summary>
        /// Command Delete All Data Pointers
        /// </summary>
        public MvxCommand DeleteAllDataPointersCommand
        {
            get
            {
                // No confirmation is asked here before broadcasting, so any prompt before pointers
                // are deleted has to come from the colleague handling the message.
                return new MvxCommand(() =>
                {
                    //Mediator
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DELETEALLDATAPOINTERS, null);
                });
            }
        }

        /// <summary>
        /// Command Reset Data Memory
        /// </summary>
        public MvxCommand ResetDataMemoryCommand
        {
            get
            {
                // The memory reset request is sent without any check on the connection or the
                // selection in this class.
                return new MvxCommand(() =>
                {
                    //Mediator
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_RESETDATAMEMORY, null);
                });
            }
        }

        /// <summary>
        /// Command Data Import Assistant 
        /// </summary>
        public MvxCommand AssistantDataImportCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    //Mediator
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_ASSISTANT_DATAIMPORT, null);
                });
            }
        }

        /// <summary>
        /// Command Import Data File 
        /// </summary>
        public MvxCommand ImportDataFileCommand
        {
            get
            {
                // File and folder imports go out as separate constants with no path attached, so
                // choosing the file or folder is left to the receiving colleague.
                return new MvxCommand(() =>
                {
                    //Mediator
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_IMPORTDATAFILE, null);
                });
            }
        }


        /// <summary>
        /// Command Import Data Folder 
        /// </summary>
        public MvxCommand ImportDataFolderCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    //Mediator
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_IMPORTDATAFOLDER, null);
                });
            }
        }
        
        /// <summary>
        /// Command Assitant Data Upload 
        /// </summary>
        public MvxCommand AssistantDataUploadCommand
        {
            get
            {
                // Unlike the commands above, upload calls the DataCommands singleton directly
                // instead of going through the mediator.
                return new MvxCommand(() =>
                {
                    //Command
                    AssistantDataUpload();
                });
            }
        }

        void AssistantDataUpload()
        {
            DataCommands.Instance.AssistantDataUpload();
        }


        /// <summary>
        /// Command restore DataDateTime from archive in Station
        /// </summary>
        public MvxCommand DataDateTimeFromArchiveCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    //Command
                    DataDateTimeFromArchive();
                });
            }
        }

        void DataDateTimeFromArchive()
        {
            // Nothing happens unless a station copy is being edited; with CopiedStation null the
            // user is not even asked.
            if(StationsList.CopiedStation != null)
            {
                bool _confirm = false;
                // _confirm starts false and only the callback sets it, so the steps below run only
                // when the callback has reported yes by the time Confirm returns.
                Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(LngMng.GetString("MsgConfirmDataDateTimeFromFile"), (result) => { _confirm = result; },
                            LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"));
                if (_confirm)
                {
                    // Modified is saved before the broadcast and written back at the end, so the
                    // copied station's Modified state is the same afterward whatever the handlers
                    // do to that flag.
                    bool _modified = StationsList.CopiedStation.Modified;

                    //Mediator
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATETIMEFROMARCHIVE, StationsList.CopiedStation);

                    // The date-time is copied to SelectedStation only if a handler set
                    // DataDateTimeModified and a station is selected; without a selection the copy
                    // alone is touched.
                    if (StationsList.CopiedStation.DataDateTimeModified && StationsList.SelectedStation != null)
                    {
                        StationsList.SelectedStation.DataDateTime = StationsList.CopiedStation.DataDateTime;
                        // The new date-time is written straight to the station's data XML file
                        // here, outside the SaveStation path that works on the copy.
                        XmlStationSave.SaveStationDataXmlFile(StationsList.SelectedStation);

                        StationsList.RaisePropertyChanged(() => StationsList.SelectedStation);
                    }

                    // Cleared so that a later call copies a date-time only when handlers flag it
                    // again.
                    StationsList.CopiedStation.DataDateTimeModified = false;
                    StationsList.CopiedStation.Modified = _modified;
                    // Raised on StationsList so that views bound to the copy refresh after its
                    // flags change.
                    StationsList.RaisePropertyChanged(() => StationsList.CopiedStation);
                }
            }
        }

        /// <summary>
        /// Command opening the data directory of the selected Station
        /// </summary>
        public MvxCommand OpenStationDataDirectoryCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    //Command
                    OpenStationDataDirectory();
                });
            }
        }

        void OpenStationDataDirectory()
        {
            // With no selected station, or with an empty archive path, no directory is opened and
            // nothing is reported to the user.
            if (StationsList.SelectedStation != null)
            {
                string _path = ArchiveHelper.ArchivePath(StationsList.SelectedStation);
                if (!string.IsNullOrEmpty(_path))
                {
                    // The process service is resolved from the IoC container on every call.
                    Mvx.IoCProvider.Resolve<IExternalProcess>().OpenDirectory(_path);
                }
            }
        }

        /// <summary>
        /// Command expanding of the List of Stations
        /// </summary>
        public MvxCommand DataStationExpandedCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    DataStationExpanded();
                });
            }
        }

        void DataStationExpanded()
        {
            // Flips the flag in Config, so two calls bring the panel back to its starting state;
            // NewStation forces it true and DeleteStation forces it false.
            Config.DataStationIsExpanded = !Config.DataStationIsExpanded;
        }
        #region OpenDataFileCommand
        /// <summary>
        /// Command OpenDataFile API
        /// </summary>
        public MvxCommand OpenDataFileCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // Passes null because OpenDataFile ignores its argument; the object parameter
                    // exists so that the same method can be registered as a mediator handler.
                    OpenDataFile(null);
                });
            }
        }

        /// <summary>
        /// Open Data File API
        /// </summary>
        /// <param name="args">Command Aguments</param>
        void OpenDataFile(object args)
        {
            // The current file must close with NoError before a new one opens; any other result
            // leaves the old file in place and the plot untouched.
            int _result = DataFile.Close();
            if (_result == (int)ErrorManager.NoError)
            {
                DataFile.Open();

                // PlotModel always returns the DataPlotModel singleton, so this notification only
                // makes bindings read it again after the file has changed.
                RaisePropertyChanged(() => PlotModel);
            }
        }
        #endregion

        #region New Station Command
        /// <summary>
        /// Command New Station
        /// </summary>
        public MvxCommand NewStationCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    NewStation();
                });
            }
        }

        /// <summary>
        /// New Station Command
        /// </summary>
        void NewStation()
        {
            // StationsList.NewStation runs before the navigation, so the editor opens after the
            // list already holds the new station, and the panel is expanded to show it.
            StationsList.NewStation();
            Config.DataStationIsExpanded = true;
            NavigationService.Navigate<StationsItemViewModel>();
        }
        #endregion

        #region Edit Station Command
        /// <summary>
        /// Command Edit Station
        /// </summary>
        public MvxCommand EditStationCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    EditStation();
                });
            }
        }

        /// <summary>
        /// Command Edit Station Command
        /// </summary>
        void EditStation()
        {
            // Opens the same editor as NewStation but creates nothing, so the editor works on
            // whatever StationsList already holds.
            NavigationService.Navigate<StationsItemViewModel>();
        }
        #endregion

        #region Delete Station Command
        /// <summary>
        /// Command Close Station 
        /// </summary>
        public IMvxAsyncCommand DeleteStationCommand
        {
            get
            {
                // An async command, so the confirmation dialog is awaited instead of blocking.
                return new MvxAsyncCommand(() => DeleteStation());
            }
        }

        async Task DeleteStation()
        {
            // SelectedStation must be non-null here, because its StationID and Label are read to
            // build the prompt before the user can answer; all texts come from the view model's
            // indexer.
            if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(string.Format(this["MsgConnectionStationConnection"], StationsList.SelectedStation.StationID, StationsList.SelectedStation.Label),
                this["MsgTitleConfirmation"], this["ButtonOk"], this["ButtonCancel"]))
            {
                // Delete station 
                StationsList.DeleteStation(StationsList.SelectedStation);
                // The panel collapses only after a confirmed delete; cancelling leaves both the
                // station and Config unchanged.
                Config.DataStationIsExpanded = false;
            }
        }
        #endregion

        #region Save Station Command
        /// <summary>
        /// Command Save Station without closing Station Edit Page
        /// </summary>
        public MvxCommand SaveStationCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    SaveStation();
                });
            }
        }

        /// <summary>
        /// Save Station without closing Station Edit Page
        /// </summary>
        void SaveStation()
        {
            // Saves the edited copy through StationsList while the editor stays open.
            StationsList.SaveCopiedStation(true);
        }
        #endregion

        #region Connection Activation Command
        public MvxCommand<StationConnection> ConnectionActivationCommand
        {
            get
            {
                // The parameter is the StationConnection that the view binds to the command,
                // passed on unchanged.
                return new MvxCommand<StationConnection>(param =>
                {
                    ConnectionActivation(param);
                });
            }
        }

        /// <summary>
        /// Method for connection activation/diactivation
        /// </summary>
        /// <param name="connection">Connection object</param>
        void ConnectionActivation(StationConnection connection)
        {
            // CopiedStation must be set because it is used without a check; both modified flags
            // below are set on every call, even if ConnectionsActivation changed nothing.
            StationsList.CopiedStation.ConnectionList.ConnectionsActivation(connection);
            StationsList.CopiedStation.Modified = true;
            StationsList.CopiedStation.ConnectionListModified = true;

            StationsList.RaisePropertyChanged(() => StationsList.CopiedStation);
        }
        #endregion

        #region Connect Command
        /// <summary>
        /// Command to initiate port opening
        /// </summary>
        public MvxCommand ConnectCommand
        {
            get
            {
                // Connect, disconnect, the connection assistant and the device scan are all
                // mediator broadcasts with a null payload; this class holds no connection state
                // beyond the Connection and ConnectionDeviceList singletons.
                return new MvxCommand(() =>
                {
                    //Mediator
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_CONNECT, null);
                });
            }
        }
        #endregion

        #region Disconnect Command
        /// <summary>
        /// Command to initiate port closing
        /// </summary>
        public MvxCommand DisconnectCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    //Mediator
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DISCONNECT, null);
                });
            }
        }
        #endregion

        #region Assitant Connection Command

        /// <summary>
        /// Command initiate connection assistant to view closing Station Page
        /// </summary>
        public MvxCommand AssitantConnectionCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    //Mediator
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_ASSISTANT_CONNECTION, null);
                });
            }
        }
        #endregion

        #region Scan Devices Command

        /// <summary>
        /// Command to start devices scanning process 
        /// </summary>
        public MvxCommand ScanDevicesCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    //Mediator
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SCANDEVICES, null);
                });
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Registro Mediator
        /// </summary>
        internal void RegisterCommands()
        {
            // Register OpenDataFile 
            Mediator.Register(MediatorConstants.MEDIATOR_OPENDATAFILE, OpenDataFile);
        }
    }
}

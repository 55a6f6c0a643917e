/*
 * Shared base for the stations screens, exposing the stations list, connection and connection
 * device singletons for binding, along with the commands that act on them. Commands either call
 * the stations list directly, navigate to the item screen or a dialog, or send a mediator message
 * so that registered colleagues do the work. All screens deriving from it share the same singleton
 * state, so a selection or copied station set on one is seen by the others. SaveStation can also
 * be reached through the save-station mediator message once RegisterCommands has run.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.ViewModels;
using Commander.Core.Connection;
using Commander.Core.Stations.Helper.Xml;
using Commander.Core.Stations.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Dialog;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Services;
using System;
using System.Collections;
using System.Threading.Tasks;

namespace Commander.Core.Stations.ViewModels
{
    public class StationsViewModelBase : ViewModelBase
    {
        #region Variables + Properties
        #region Stations
        public StationsListObject StationsList
        {
            get
            {
                return StationsListObject.Instance;
            }
        }

        /// <summary>
        /// Setting refills the shared selection in place rather than swapping the list, so every
        /// holder of it sees the change. Null only clears it, and items that are not StationObject
        /// throw InvalidCastException. The change is raised on the stations list, because the list
        /// object itself stays the same.
        /// </summary>
        public IList SelectedStations
        {
            get
            {
                return StationsList.SelectedStations;
            }
            set
            {
                StationsList.SelectedStations.Clear();
                if (value != null)
                {
                    foreach (StationObject station in value)
                    {
                        StationsList.SelectedStations.Add(station);
                    }
                }
                StationsList.RaisePropertyChanged(() => StationsList.SelectedStations);
            }
        }
        #endregion
        #region Connection
        public ConnectionObject Connection
        {
            get
            {
                return ConnectionObject.Instance;
            }
        }
        #endregion
        #region Devices
        public ConnectionDeviceList ConnectionDeviceList
        {
            get
            {
                return ConnectionDeviceList.Instance;
            }
        }
        #endregion
        #endregion

        #region Constructors
        public StationsViewModelBase(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {
        }
        #endregion

        #region Commands
        #region BACK
        /// <summary>
        /// Each command property builds a new command object on every read.
        /// </summary>
        public MvxCommand BackCommand
        {
            get
            {
                return new MvxCommand(() => Back());
            }
        }

        private void Back()
        {
            NavigationService.Close(this);
        }
        #endregion
        #region NEWSTATION
        public MvxCommand NewStationCommand
        {
            get
            {
                return new MvxCommand(() => NewStation());
            }
        }

        private void NewStation()
        {
            // Prepares the shared stations list before navigating, so the item screen, which reads
            // the same singleton, opens on that state.
            StationsList.NewStation();
            NavigationService.Navigate<StationsItemViewModel>();
        }
        #endregion
        #region EDITSTATION
        public MvxCommand EditStationCommand
        {
            get
            {
                return new MvxCommand(() => EditStation());
            }
        }

        private void EditStation()
        {
            // Navigates without changing any state; the item screen works on whatever station the
            // shared list currently holds.
            NavigationService.Navigate<StationsItemViewModel>();
        }
        #endregion
        #region DELETE
        /// <summary>
        /// Async commands let the confirmation and the dialog be awaited before any action is
        /// taken.
        /// </summary>
        public IMvxAsyncCommand DeleteStationCommand
        {
            get
            {
                return new MvxAsyncCommand(DeleteStation);
            }
        }

        private async Task DeleteStation()
        {
            // Needs a selected station, since its StationID and Label fill the message
            // placeholders; deletion happens only after the user confirms.
            bool confirm = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(string.Format(this["MsgConnectionStationConnection"], StationsList.SelectedStation.StationID, StationsList.SelectedStation.Label), this["MsgTitleConfirmation"], this["ButtonOk"], this["ButtonCancel"]);
            if (confirm)
            {
                StationsList.DeleteStation(StationsList.SelectedStation);
            }
        }
        #endregion
        #region SAVESTATION
        public MvxCommand SaveStationCommand
        {
            get
            {
                return new MvxCommand(() => SaveStation(null));
            }
        }

        /// <summary>
        /// The argument is unused; the object parameter matches the Action&lt;object&gt; form
        /// registered with the mediator in RegisterCommands. SaveCopiedStation is always called
        /// with true.
        /// </summary>
        private void SaveStation(object args)
        {
            StationsList.SaveCopiedStation(true);
        }
        #endregion
        #region EXPORTSTATIONS
        public IMvxAsyncCommand ExportStationsCommand
        {
            get
            {
                return new MvxAsyncCommand(ExportStations);
            }
        }

        private async Task ExportStations()
        {
            // Does nothing when no station is selected.
            if (SelectedStations.Count > 0)
            {
                DialogListObject dlg = new DialogListObject();
                dlg.Header = LngMng.GetString("ButtonExportStations");
                // Item IDs 0 and 1 are the values returned in result and matched by the switch
                // below; any other value does nothing.
                dlg.AddItem(new DialogListItem(0) { Label = LngMng.GetString("ButtonExportStationsFolder"), Info = LngMng.GetString("InfoExportStationsFolder") });
                dlg.AddItem(new DialogListItem(1) { Label = LngMng.GetString("ButtonExportStationsZip"), Info = LngMng.GetString("InfoExportStationsZip") });

                ValueReference<int> result = await NavigationService.Navigate<DialogButtonListViewModel, DialogListObject, ValueReference<int>>(dlg);

                switch (result.Value)
                {
                    case 0:
                        StationsList.ExportStationsFolder();
                        break;
                    case 1:
                        StationsList.ExportStationsZip();
                        break;
                }
            }
        }
        #endregion
        #region IMPORTSTATIONS
        public IMvxAsyncCommand ImportStationsCommand
        {
            get
            {
                return new MvxAsyncCommand(ImportStations);
            }
        }

        private async Task ImportStations()
        {
            // Import is handled entirely by the stations list; this only awaits it.
            await StationsList.ImportStations();
        }
        #endregion
        #region DATETIMESTATIONREAD
        public MvxCommand DataDateTimeFromArchiveCommand
        {
            get
            {
                return new MvxCommand(() => DataDateTimeFromArchive());
            }
        }

        private void DataDateTimeFromArchive()
        {
            if (StationsList.CopiedStation != null)
            {
                bool confirm = false;
                // The answer comes through the callback, so confirm is true below only if that
                // callback has run before Confirm returns.
                Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(LngMng.GetString("MsgConfirmDataDateTimeFromFile"), result => confirm = result, LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"));
                if (confirm)
                {
                    // Modified is saved here and restored after the mediator call, so this date
                    // and time update leaves the copied station's edit state as it was.
                    bool modified = StationsList.CopiedStation.Modified;

                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATETIMEFROMARCHIVE, StationsList.CopiedStation);
                    // When a handler has flagged a changed date and time, it is copied to the
                    // selected station and that station's data XML file is written; the flag is
                    // then cleared in every case.
                    if (StationsList.CopiedStation.DataDateTimeModified)
                    {
                        if (StationsList.SelectedStation != null)
                        {
                            StationsList.SelectedStation.DataDateTime = StationsList.CopiedStation.DataDateTime;
                            XmlStationSave.SaveStationDataXmlFile(StationsList.SelectedStation);
                            StationsList.RaisePropertyChanged(() => StationsList.SelectedStation);
                        }
                    }
                    StationsList.CopiedStation.DataDateTimeModified = false;


                    StationsList.CopiedStation.Modified = modified;
                    StationsList.RaisePropertyChanged(() => StationsList.CopiedStation);
                }
            }
        }
        #endregion
        #region CONNECT
        public MvxCommand ConnectCommand
        {
            get
            {
                return new MvxCommand(() => Connect());
            }
        }

        private void Connect()
        {
            // The connect, disconnect, assistant and scan commands send their mediator key with a
            // null payload, and colleagues registered for that key do the work.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_CONNECT, null);
        }
        #endregion
        #region DISCONNECT
        public MvxCommand DisconnectCommand
        {
            get
            {
                return new MvxCommand(() => Disconnect());
            }
        }

        private void Disconnect()
        {
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DISCONNECT, null);
        }
        #endregion
        #region ASSISTANTCONNECTION
        public MvxCommand AssitantConnectionCommand
        {
            get
            {
                return new MvxCommand(() => AssitantConnection());
            }
        }

        private void AssitantConnection()
        {
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_ASSISTANT_CONNECTION, null);
        }
        #endregion
        #region SCANDEVICES
        public MvxCommand ScanDevicesCommand
        {
            get
            {
                return new MvxCommand(() => ScanDevices());
            }
        }

        private void ScanDevices()
        {
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SCANDEVICES, null);
        }
        #endregion

        #endregion

        #region Init
        internal void RegisterCommands()
        {
            // Called from StationsCommandsViewModel.Initialize after base initialization; the cast
            // selects the Action<object> overload so that SaveStation serves as the handler.
            Mediator.Register(MediatorConstants.MEDIATOR_SAVESTATION, (Action<Object>)SaveStation);
        }
        #endregion
    }
}

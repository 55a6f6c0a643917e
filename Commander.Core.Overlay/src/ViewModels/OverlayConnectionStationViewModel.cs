/*
 * Drives the station-selection step of the connection overlay. The user picks a saved station and
 * one of its connections, and can then connect, download, rename, delete or toggle connections.
 * Initialize preselects the configured default station. Next and Download both store this view
 * model in OverlayObject.BackViewModel and switch Connection.ConnectionMode to Station, then move
 * on with a ConnectionNestedParameters built from the selected station and the type of its
 * selected connection. Rename and delete set IsEnabled to false while their dialog is open. Each
 * command property builds a new command object every time it is read.
 */
#region NameSpaces

using System;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Overlay.Helpers.Parameter;
using Commander.Core.Overlay.Helpers.Stations;
using Commander.Core.Stations.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;

#endregion

namespace Commander.Core.Overlay.ViewModels
{
    public sealed class OverlayConnectionStationViewModel : OverlayBaseViewModel
    {        
        #region Creator

        public OverlayConnectionStationViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {                          
        }

        #endregion
        #region Initialize

        public override async Task Initialize()
        {
            // Initialisieren
            await base.Initialize();
            // wenn noch nich nicht verbunden ist und Station noch nicht ausgewählt wurde
            if (!Connection.IsConnected && (StationsList.SelectedID == Guid.Empty))
            {
                // A default is applied only when no connection is open and no station is selected
                // yet, so coming back to this page while connected, or after a choice was made,
                // keeps the current selection.
                StationsList.SelectedID = this.Config.DefaultStationID;
            }
        }

        #endregion

        #region Back

        /// <summary>
        /// Going back always leads to the connection-type page, whichever page opened this one.
        /// </summary>
        internal override void Back(object args)
        {
            this.NavigationService.Navigate<OverlayConnectionConnectionTypeViewModel>();
        }
        
        #endregion
        #region Next

        public IMvxAsyncCommand NextCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Next());
            }
        }

        /// <summary>
        /// Does nothing unless a station is selected and it has a selected connection; a null
        /// SelectedStation makes the ?. check yield null, so the block is skipped.
        /// </summary>
        private async Task Next()
        {
            // wenn Schnittstelle ausgewählt wurde
            if (this.StationsList.SelectedStation?.ConnectionList.SelectedConnection != null)
            {
                // aktuelle ViewModel bei einem Neustart merken
                OverlayObject.BackViewModel = this;

                this.Connection.ConnectionMode = ConnectionMode.Station;

                this.StationsList.SelectedStation.Modified = false;

                // The connection type is read from the currently selected connection and sent
                // along with the station itself.
                await this.NavigationService.Navigate<OverlayConnectionConnectViewModel, ConnectionNestedParameters>(new ConnectionNestedParameters()
                {
                    ConnectionType = StationsList.SelectedStation.ConnectionList.SelectedConnection.Connection.Type,
                    Station = StationsList.SelectedStation
                });
            }

        }

        #endregion
        #region ConnectionActivation

        public MvxCommand ConnectionActivationCommand
        {
            get
            {
                return new MvxCommand(() => ConnectionActivation());
            }
        }

        /// <summary>
        /// Toggles activation of the selected connection, saves the station, then selects the same
        /// connection again.
        /// </summary>
        private void ConnectionActivation()
        {
            // The selected ID is kept before the activation call so it can be restored afterwards.
            var selectedid = StationsList.SelectedStation.ConnectionList.SelectedConnectionID;

            StationsList.SelectedStation.ConnectionList.ConnectionsActivation(StationsList.SelectedStation.ConnectionList.SelectedConnection);

            StationsList.SelectedStation.Save();

            // Assigning Guid.Empty first means the next assignment changes the value from empty to
            // the kept ID instead of repeating the current value, so a setter that reacts only to
            // a different value still sees the reselection.
            StationsList.SelectedStation.ConnectionList.SelectedConnectionID = System.Guid.Empty;
            StationsList.SelectedStation.ConnectionList.SelectedConnectionID = selectedid;
        }

        #endregion
        #region Download

        public IMvxAsyncCommand DownloadCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Download());
            }
        }

        /// <summary>
        /// Uses the same precondition and the same two preparatory steps as Next; what happens next
        /// depends on the platform.
        /// </summary>
        private async Task Download()
        {
            // wenn Schnittstelle ausgewählt wurde
            if (this.StationsList.SelectedStation?.ConnectionList.SelectedConnection != null)
            {
                // aktuelle ViewModel bei einem Neustart merken
                OverlayObject.BackViewModel = this;

                this.Connection.ConnectionMode = ConnectionMode.Station;

                // Android opens the download page with the station and its connection type.
                // Windows only sends a mediator message with a null argument and does not navigate
                // here. Any other platform value does nothing after the mode change.
                switch (Config.ProgramPlatform)
                {
                    case ProgramPlatform.Android:
                        await this.NavigationService.Navigate<OverlayConnectionDownloadViewModel, ConnectionNestedParameters>(new ConnectionNestedParameters()
                        {
                            ConnectionType = StationsList.SelectedStation.ConnectionList.SelectedConnection.Connection.Type,
                            Station = StationsList.SelectedStation
                        });
                        break;
                    case ProgramPlatform.Windows:
                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OVERLAY_DROID_STATIONVIEW, null);
                        break;
                }
            }

        }

        #endregion
        #region RenameStation

        public IMvxAsyncCommand RenameStationCommand
        {
            get
            {
                return new MvxAsyncCommand(() => RenameStation());
            }
        }

        /// <summary>
        /// The dialog edits CopiedStation rather than SelectedStation. Both must be non-null, or
        /// nothing happens and IsEnabled is not touched.
        /// </summary>
        private async Task RenameStation()
        {
            // wenn Schnittstelle vorhanden und ausgewählt wurde
            if ((StationsList.SelectedStation != null) && (StationsList.CopiedStation != null))
            {
                // Aktion ist nicht verfügbar
                IsEnabled = false;

                // Rename
                ValueReference<ConfirmThreeButtonsResponse> response = await this.NavigationService.Navigate<OverlayDialogStationViewModel, StationObject, ValueReference<ConfirmThreeButtonsResponse>>(StationsList.CopiedStation);

                // done stays true unless the answer was Yes and SaveCopiedStation(true) returned
                // true. For example, Yes with a failed save, or a No or Cancel answer, leaves done
                // true.
                var done = true;

                if ((response.Value == ConfirmThreeButtonsResponse.Yes) && StationsList.SaveCopiedStation(true))
                {
                    done = false;
                }

                // After any outcome that was not saved, a modified copy is overwritten from the
                // selected station. This discards the dialog edits, so the next rename starts from
                // the stored values.
                if (done && StationsList.CopiedStation.Modified)
                {
                    StationsList.CopiedStation.CopyFrom(StationsList.SelectedStation, false);
                }

                // Aktion ist wieder verfügbar
                IsEnabled = true;

            }
        }

        #endregion
        #region DeleteStation

        public IMvxAsyncCommand DeleteStationCommand
        {
            get
            {
                return new MvxAsyncCommand(() => DeleteStation());
            }
        }

        /// <summary>
        /// The confirmation text is filled with the station's StationID and Label. Only an OK
        /// answer calls DeleteStation, and IsEnabled is set back to true either way.
        /// </summary>
        private async Task DeleteStation()
        {
            // wenn Schnittstelle vorhanden und ausgewählt wurde
            if (StationsList.SelectedStation != null)
            {
                // Aktion ist nicht verfügbar
                IsEnabled = false;

                // Frage Bestätigung 
                // wenn Datensatzentfernung bestätigt wurde
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(string.Format(this["MsgConnectionStationConnection"], StationsList.SelectedStation.StationID, StationsList.SelectedStation.Label), this["MsgTitleConfirmation"], this["ButtonOk"], this["ButtonCancel"]))
                {
                    // löschen
                    StationsList.DeleteStation(StationsList.SelectedStation);
                }

                // Aktion ist wieder verfügbar
                IsEnabled = true;

            }
        }

        #endregion
    }
}

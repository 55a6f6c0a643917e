/*
 * Runs a Bluetooth scan as a job dialog and marks the stored stations that were found. If a
 * connection is open, StartJob first runs a disconnect job. When that job ends with no connection
 * open, StartJob runs again and starts a check job on a Bluetooth connection it fetches or
 * creates. OnCloseJob is the completion handler for both jobs. It shows any error, disposes the
 * job, and closes the dialog with true after a finished scan. It closes with false after a cancel,
 * a connection error, or a disconnect that left the link open. Found devices are matched to
 * stations by address.
 */
#region NameSpaces

using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Communication.Models;
using Commander.Core.Connections.Helper.Connection;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Overlay.Helpers.Stations;
using Commander.Core.Stations.Models;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Connection;

#endregion

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlayDialogBluetoothStationsViewModel : OverlayJobBaseViewModel, IMvxViewModelResult<ValueReference<bool>>
    {       
        #region Properties

        // Job
        private CommunicationBaseObject _communicationobject;
        public CommunicationBaseObject CommunicationObject
        {
            set
            {
                _communicationobject = value;
                RaisePropertyChanged(() => CommunicationObject);
            }
            get
            {
                return _communicationobject;
            }
        }

        // gefundene Stationen
        public ObservableCollection<IDiscoveredDevice> BluetoothDevices
        {
            set
            {
                _bluetoothdevices = value;
                RaisePropertyChanged(() => BluetoothDevices);
            }
            get
            {
                return _bluetoothdevices;
            }
        }

        /// <summary>
        /// Starts as an empty collection so bindings have a value before any scan ends. After a
        /// scan the collection is replaced rather than appended to.
        /// </summary>
        private ObservableCollection<IDiscoveredDevice> _bluetoothdevices = new ObservableCollection<IDiscoveredDevice>();

        #endregion
        #region Creator

        public OverlayDialogBluetoothStationsViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        #endregion
        #region Initialize

        public override async System.Threading.Tasks.Task Initialize()
        {
            // Initialisieren 
            await base.Initialize();

            // gefundene löschen
            foreach (var station in StationsListObject.Instance.Stations)
            {
                station.BluetoothFound = false;
                station.IPCallFound = false;
                station.SocketFound = false;
            }

       }

        #endregion
        #region MVVMCross

        public TaskCompletionSource<object> CloseCompletionSource { set; get; }

        /// <summary>
        /// If no result was set when the view finishes, the pending result task is cancelled so the
        /// awaiting caller is released.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted &&
                !CloseCompletionSource.Task.IsFaulted)
                CloseCompletionSource.TrySetCanceled();

            base.ViewDestroy(viewFinishing);
        }

        #endregion

        #region StartJob

        public override void StartJob()
        {
            // StartJob
            base.StartJob();

            System.Threading.Tasks.Task.Delay(100);

            // wenn schon verbunden
            if (Connection.IsConnected)
            {
                // Job Disconnect (Scan)
                ProgressMessage = LngMng.GetString("CommunicationJobDisconnect");

                // Job (Scan)
                CommunicationObject = new CommunicationConnectObject()
                {
                    Job = CommunicationJobs.Disconnect,
                    SpecialParam = CommunicationSpecialParam.None,
                    Command = string.Empty
                };

                // The handler is attached before Start, so it is registered by the time the job
                // can finish.
                CommunicationObject.OnClose += OnCloseJob;

                CommunicationObject.Start();

            }
            else
            {
                // Job Check (Scan)
                ProgressMessage = LngMng.GetString("CommunicationJobCheckBluetooth");

                // Bluetooth-Schnittstelle holen oder anlegen
                var connection = ConnectionsHelpers.GetConnection(ConnectionType.Bluetooth);
                // A missing Bluetooth connection is created and saved, so later scans find it
                // through GetConnection.
                if (connection == null)
                {
                    connection = ConnectionsHelpers.CreateConnection(ConnectionType.Bluetooth);
                    ConnectionsHelpers.SaveConnection(connection);
                }

                ConnectionsList.SelectedConnection = connection;

                CommunicationObject = new CommunicationCheckObject()
                {
                    Job = CommunicationJobs.CheckBluetooth,
                    SpecialParam = CommunicationSpecialParam.None,
                    Command = string.Empty,
                };

                CommunicationObject.OnClose += OnCloseJob;

                CommunicationObject.Start();
            }
        }

        #endregion
        #region OnCloseJob

        /// <summary>
        /// Handles the end of both jobs. CommunicationObject still holds the job that just closed,
        /// and its Job value picks the branch. The error message step runs first, whatever the
        /// outcome.
        /// </summary>
        public override void OnCloseJob(object sender, EventArgs e)
        {
            // Info
            CommunicationErrorHelper.ShowErrorMessage(CommunicationObject, NavigationService);

            // nachdem getrennt wurde
            if (CommunicationObject.Job == CommunicationJobs.Disconnect)
            {
                CommunicationObject.Dispose();

                // The link can still be open after the disconnect job; in that case the dialog
                // closes with false. Otherwise StartJob runs again and, now unconnected, takes the
                // check branch: connected, then disconnect, then check, then close.
                if (Connection.IsConnected)
                {
                    base.OnCloseJob(sender, e);

                    this.NavigationService.Close(this, new ValueReference<bool>(false));
                }
                else
                {
                    // Job neu starten
                    StartJob();
                }
            }
            else
            {
                // jetzt gefundene löschen
                _bluetoothdevices.Clear();

                // wenn Job unterbrochen oder Fehler aufgetetreten sind
                if (CommunicationObject.Infos.HasFlag(CommunicationInfos.ManualCancel) || CommunicationObject.Errors.HasFlag(CommunicationErrors.ErrorConnectionOpen) || CommunicationObject.Errors.HasFlag(CommunicationErrors.ErrorConnection))
                {
                    // A manual cancel or a connection error ends the dialog with false without
                    // changing any station flags.
                    CommunicationObject.Dispose();

                    base.OnCloseJob(sender, e);

                    this.NavigationService.Close(this, new ValueReference<bool>(false));
                }
                else
                {
                    // DataSet erzeugen
                    BluetoothDevices = new ObservableCollection<IDiscoveredDevice>((CommunicationObject as CommunicationCheckObject).BluetoothDevices);

                    // gefundene Stationen übertragen
                    foreach (IDiscoveredDevice device in BluetoothDevices)
                    {
                        // Stations are matched on the device address string. A device with no
                        // stored station only appears in BluetoothDevices.
                        var station = OverlayStationsHelpers.GetStation(ConnectionType.Bluetooth, device.Address.ToString());
                        if (station != null)
                        {
                            station.BluetoothFound = true;
                            station.BluetoothType = ConnectionsHelpers.BluetoothTypeFromDevice(device);

                            // An existing Bluetooth selection is kept. Another connection type, or
                            // no selection, is replaced by a Bluetooth connection built from the
                            // device's name, its address and the type just detected.
                            if ((station.ConnectionList.SelectedConnection == null) || (station.ConnectionList.SelectedConnection.Connection.Type != ConnectionType.Bluetooth))
                            {
                                OverlayStationsHelpers.SelectStationConnectionBluetooth(station, ConnectionType.Bluetooth, station.BluetoothType, device.Name, device.Address.ToString());
                            }
                        }
                    }

                    // One notification after the loop updates ScannedStations for all changed
                    // stations at once.
                    StationsList.RaisePropertyChanged(() => StationsList.ScannedStations);

                    // Disposal comes after every read from the job, because the device list came
                    // from it.
                    CommunicationObject.Dispose();

                    base.OnCloseJob(sender, e);

                    this.NavigationService.Close(this, new ValueReference<bool>(true));

                }
            }

        }

        #endregion
        #region CancelJob - Job abbrechen

        /// <summary>
        /// Passes the cancellation to whichever job CommunicationObject currently holds; closing
        /// the dialog is left to OnCloseJob.
        /// </summary>
        public override void CancelJob()
        {
            // Job abbrechen
            CommunicationObject.ManualCancel();
        }

        #endregion

    }
}

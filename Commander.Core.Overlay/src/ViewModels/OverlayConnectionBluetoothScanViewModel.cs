/*
 * Bluetooth scanning step of the connection overlay. StartJob first runs a disconnect job if a
 * connection is open; its close handler then calls StartJob again. Otherwise it picks the scan
 * type, from Config or from a dialog, ensures a Bluetooth connection parameter exists and is
 * selected, and starts a check job. OnCloseJob shows errors, fills the device list, auto-selects a
 * single device and enables Next. Next matches the selected device to a station by address,
 * selects either that station or a bare connection, and moves on to the connect view.
 */
using Commander.Core.Communication.Models;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.Dialog;
using Melvato.Core.Connection.Helper.Bluetooth;
using Melvato.Core.Connection.Converters;
using Melvato.Core.Connection;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Base.ViewModels;
using Commander.Core.Connections.Models;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Helper.Connection;
using Commander.Core.Stations.Helper.Constants;
using Commander.Core.Overlay.ViewModels;
using Commander.Core.Overlay.Helpers.Parameter;
using MvvmCross.Navigation;
using MvvmCross.Commands;
using Commander.Core.Overlay.Helpers.Stations;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Error;
using Melvato.Core.Common.Helpers.Permission;

namespace Commander.Core.Overlay.ViewModels
{
	public class OverlayConnectionBluetoothScanViewModel : OverlayJobBaseViewModel
    {
		#region properties

		/// <summary>
		/// Holds the job currently running. It is replaced on each StartJob, and OnCloseJob and
		/// CancelJob act on whichever object it holds.
		/// </summary>
		CommunicationBaseObject _communicationobject;
        public CommunicationBaseObject CommunicationObject
        {
            get
            {
                return _communicationobject;
            }
            set
            {
                _communicationobject = value;
                RaisePropertyChanged(() => CommunicationObject);
            }
        }

        /// <summary>
        /// Starts as an empty collection so that the Clear call in OnCloseJob has something to work
        /// on before any results arrive.
        /// </summary>
        ObservableCollection<IDiscoveredDevice> _bluetoothdevices = new ObservableCollection<IDiscoveredDevice>();
        public ObservableCollection<IDiscoveredDevice> BluetoothDevices
        {
            get
            {
                return _bluetoothdevices;
            }
            set
            {
                _bluetoothdevices = value;
                RaisePropertyChanged(() => BluetoothDevices);
            }
        }

        IDiscoveredDevice _selectedbluetooth;
        /// <summary>
        /// The setter keeps NextCommandIsEnabled in step with the selection, so a null selection
        /// disables Next.
        /// </summary>
        public IDiscoveredDevice SelectedBluetooth
        {
            get
            {
                return _selectedbluetooth;
            }
            set
            {
                _selectedbluetooth = value;
                RaisePropertyChanged(() => SelectedBluetooth);
                NextCommandIsEnabled = _selectedbluetooth != null;
            }
        }

		#endregion

		#region function

		public OverlayConnectionBluetoothScanViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        /// <summary>
        /// Clears the progress flag, then blocks on Wait() until navigation to the connection-type
        /// screen completes.
        /// </summary>
        internal override void Back(object args)
        {
            base.IsProgress = false;
            base.NavigationService.Navigate<OverlayConnectionConnectionTypeViewModel>().Wait();
        }

        #endregion

        #region next

        bool _nextcommandisenabled;
        public bool NextCommandIsEnabled
        {
            get
            {
                return _nextcommandisenabled;
            }
            set
            {
                _nextcommandisenabled = value;
                RaisePropertyChanged(() => NextCommandIsEnabled);
            }
        }

        public IMvxAsyncCommand NextCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return Next();
                });
            }
        }

        /// <summary>
        /// Does nothing without a selection. The device address is turned into a string and used to
        /// look up a station. If one matches, that station is selected with the Bluetooth subtype
        /// derived from the device. Otherwise only a connection is selected. The station, which may
        /// be null, is passed on to the connect view.
        /// </summary>
        private async Task Next()
        {
            if (_selectedbluetooth != null)
            {
                var station = OverlayStationsHelpers.GetStation(ConnectionType.Bluetooth, SelectedBluetooth.Address.ToString());
                if (station != null)
                {
                    OverlayStationsHelpers.SelectStationConnectionBluetooth(station, ConnectionType.Bluetooth, ConnectionsHelpers.BluetoothTypeFromDevice(SelectedBluetooth), SelectedBluetooth.Name, SelectedBluetooth.Address.ToString());
                }
                else
                {
                    ConnectionsHelpers.SelectConnection(ConnectionType.Bluetooth, ConnectionsHelpers.BluetoothTypeFromDevice(SelectedBluetooth), SelectedBluetooth.Name, SelectedBluetooth.Address.ToString());
                }

                await NavigationService.Navigate<OverlayConnectionConnectViewModel, ConnectionNestedParameters>(new ConnectionNestedParameters { ConnectionType = ConnectionType.Bluetooth, Station = station });
            }
        }

        #endregion

        #region job

        public override void StartJob()
        {
            base.StartJob();
            // An open connection is closed first. OnCloseJob recognises the Disconnect job and
            // calls StartJob again, so the scan runs only once the connection is down.
            if (Connection.IsConnected)
            {
                ProgressMessage = LngMng.GetString("CommunicationJobDisconnect");
                CommunicationObject = new CommunicationConnectObject
                {
                    Job = CommunicationJobs.Disconnect,
                    SpecialParam = CommunicationSpecialParam.None,
                    Command = "",
                };
                CommunicationObject.OnClose += OnCloseJob;
                CommunicationObject.Start();
                return;
            }

            // Starts from the persistent setting. It is overwritten only if the dialog returns a
            // checked item.
            BluetoothScanTypes scantype = Config.BluetoothScanType;
            // The dialog only appears while the persistent Config has no scan type. The choice is
            // stored in ConfigSession, so Config stays Selection and the dialog appears again on
            // every start.
            if (Config.BluetoothScanType == BluetoothScanTypes.Selection)
            {
                // A single-choice list, since MultiSelect is false.
                DialogListObject dl = new DialogListObject
                {
                    Header = LngMng.GetString("BaseBluetoothType"),
                    Info = LngMng.GetString("AssistantInfoBluetoothScanType"),
                    MultiSelect = false,
                };
                BluetoothScanTypesValueConverter scantypeconverter = new BluetoothScanTypesValueConverter();
                // Ids 0, 1 and 2 map to BLE, Classic and BLE_Classic in the switch below, so both must
                // change together. The current session value is pre-checked.
                dl.AddItem(new DialogListItem(0)
                {
                    Label = (string)scantypeconverter.Convert(BluetoothScanTypes.BLE, null, null, null),
                    Checked = ConfigSession.BluetoothScanType == BluetoothScanTypes.BLE,
                });
                dl.AddItem(new DialogListItem(1)
                {
                    Label = (string)scantypeconverter.Convert(BluetoothScanTypes.Classic, null, null, null),
                    Checked = ConfigSession.BluetoothScanType == BluetoothScanTypes.Classic,
                });
                dl.AddItem(new DialogListItem(2)
                {
                    Label = (string)scantypeconverter.Convert(BluetoothScanTypes.BLE_Classic, null, null, null),
                    Checked = ConfigSession.BluetoothScanType == BluetoothScanTypes.BLE_Classic,
                });

                // .Result blocks until the dialog closes. A false value means it was dismissed,
                // which leads to Back and no scan job.
                if (NavigationService.Navigate<DialogCheckListViewModel, DialogListObject, ValueReference<bool>>(
                    dl).Result.Value)
                {
                    // Only the first checked item is used. If none is checked, scantype keeps the
                    // Selection value read from Config.
                    foreach (DialogListItem item in dl.List)
                    {
                        if (item.Checked)
                        {
                            switch (item.Id)
                            {
                                case 0:
                                    scantype = BluetoothScanTypes.BLE;
                                    break;
                                case 1:
                                    scantype = BluetoothScanTypes.Classic;
                                    break;
                                case 2:
                                    scantype = BluetoothScanTypes.BLE_Classic;
                                    break;
                                default:
                                    // An id outside 0 to 2 ends StartJob without starting a scan.
                                    return;
                            }

                            // Saved for this session only, so the next dialog pre-checks this
                            // choice.
                            ConfigSession.BluetoothScanType = scantype;
                            break;
                        }
                    }
                }
                else
                {
                    Back(null);
                    return;
                }
            }
            else
            {
                scantype = Config.BluetoothScanType;
            }

            ProgressMessage = LngMng.GetString("CommunicationJobCheckBluetooth");
            // Reuses the saved Bluetooth connection or creates and saves a new one, then selects
            // it in the shared ConnectionsList.
            ConnectionParamObject connection = ConnectionsHelpers.GetConnection(ConnectionType.Bluetooth);
            if (connection == null)
            {
                connection = ConnectionsHelpers.CreateConnection(ConnectionType.Bluetooth);
                ConnectionsHelpers.SaveConnection(connection);
            }

            ConnectionsList.SelectedConnection = connection;

            // The check job receives the chosen scan type. A handler is attached to each new
            // object, and the object is disposed in OnCloseJob.
            CommunicationObject = new CommunicationCheckObject
            {
                Job = CommunicationJobs.CheckBluetooth,
                SpecialParam = CommunicationSpecialParam.None,
                Command = "",
                BluetoothScanType = scantype,
            };
            CommunicationObject.OnClose += OnCloseJob;
            CommunicationObject.Start();
        }

        public override void OnCloseJob(object sender, System.EventArgs e)
        {

            // Any error carried by the finished job is shown before the job is handled according
            // to its type.
            CommunicationErrorHelper.ShowErrorMessage(CommunicationObject, NavigationService);

            // After a disconnect job there are no scan results, so it restarts the job instead.
            // A failed disconnect, with the connection still open, only ends the job.
            if (CommunicationObject.Job == CommunicationJobs.Disconnect)
            {
                CommunicationObject.Dispose();
                if (Connection.IsConnected)
                {
                    base.OnCloseJob(sender, e);
                    return;
                }
                StartJob();
                return;
            }
            // The old list is cleared before the warning check, so a missing or disabled adapter
            // also leaves the list empty.
            _bluetoothdevices.Clear();


            // With Bluetooth disabled or absent there is nothing to scan, so the job is ended and
            // the user is sent back to the connection-type screen.
            if (CommunicationObject.Warnings.HasFlag(CommunicationWarnings.BluetoothNotEnabled) ||
                CommunicationObject.Warnings.HasFlag(CommunicationWarnings.BluetoothNotFound))
            {
                CommunicationObject.Dispose();
                base.OnCloseJob(sender, e);
                Back(null);
                return;
            }

            // Replaces the collection, and the setter raises the change notification. The earlier
            // Clear acted on the previous collection.
            BluetoothDevices = new ObservableCollection<IDiscoveredDevice>((CommunicationObject as CommunicationCheckObject).BluetoothDevices);

            if (_bluetoothdevices.Count < 1)
            {
                SelectedBluetooth = null;
            }

            // Selection rules, for example: 0 devices gives null, 1 device gives that device, and
            // several devices keep the earlier selection only if it is still contained in the new
            // list, otherwise null.
            if (_bluetoothdevices.Count == 1)
            {
                SelectedBluetooth = _bluetoothdevices[0];
            }
            else if (SelectedBluetooth != null && !_bluetoothdevices.Contains(SelectedBluetooth))
            {
                SelectedBluetooth = null;
            }

            // Recomputed because the selection may not have changed, in which case the setter that
            // updates this flag did not run.
            NextCommandIsEnabled = _selectedbluetooth != null;
            CommunicationObject.Dispose();
            base.OnCloseJob(sender, e);
        }

		#endregion

		#region cancel


		/// <summary>
		/// Asks the current communication object to cancel. Its OnClose handler then runs
		/// OnCloseJob as usual.
		/// </summary>
		public override void CancelJob()
        {
            CommunicationObject.ManualCancel();
        }

        #endregion

        public delegate void NotInProgressEvent(object sender, System.EventArgs e);
    }
}

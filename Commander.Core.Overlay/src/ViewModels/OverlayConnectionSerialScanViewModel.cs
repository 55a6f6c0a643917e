/*
 * Scans the serial ports for devices and lets the user pick one to connect through. StartJob first
 * disconnects an open connection, and OnCloseJob calls StartJob again once that disconnect leaves
 * the connection closed. The scan runs as a check job under the CheckMode connection flag, which
 * OnCloseJob removes. Between scans, earlier results and the device on the selected port are
 * carried into the new check job, and FirstTime decides whether the scan is sent as a first call.
 * Next selects a serial connection from the chosen device or from the scan's own connection
 * parameters, then opens the connect screen.
 */
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Communication.Models;
using Commander.Core.Connections.Helper.Connection;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Overlay.Helpers.Parameter;
using Commander.Core.Overlay.Helpers.Stations;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System.Collections.Generic;
using System.Threading.Tasks;

using CommandNestedParameters = Commander.Core.Overlay.Helpers.Parameter.ConnectionNestedParameters;

namespace Commander.Core.Overlay.ViewModels
{
    public sealed class OverlayConnectionSerialScanViewModel : OverlayJobBaseViewModel
    {
        #region Private methods

        #region Variables

        private CommunicationBaseObject _communicationobject;
        private ScanStationDevice _selectedscandevice;
        private ConnectionParamObject _connection;
        private bool _nextcommandisenabled;
        /// <summary>
        /// Starts true so the first scan is sent as FirstCall. OnCloseJob sets it false once a scan
        /// ends with an error or finds at least one device.
        /// </summary>
        private bool _firsttime = true;

        #endregion

        #endregion

        public CommunicationBaseObject CommunicationObject
        {
            get { return _communicationobject; }
            set
            {
                _communicationobject = value;
                RaisePropertyChanged(() => CommunicationObject);
            }
        }

        /// <summary>
        /// Every assignment also updates NextCommandIsEnabled, so Next is enabled exactly while a
        /// device is selected.
        /// </summary>
        public ScanStationDevice SelectedScanDevice
        {
            get { return _selectedscandevice; }
            set
            {
                _selectedscandevice = value;
                RaisePropertyChanged(() => SelectedScanDevice);

                this.NextCommandIsEnabled = _selectedscandevice != null;
            }
        }

        /// <summary>
        /// The serial connection that StartJob creates anew for each scan; null until the first
        /// scan starts.
        /// </summary>
        public ConnectionParamObject ConnectionParam
        {
            get { return _connection; }
        }

        public bool FirstTime
        {
            get { return _firsttime; }
            set
            {
                if (_firsttime != value)
                {
                    _firsttime = value;
                    RaisePropertyChanged(() => FirstTime);
                }
            }
        }

        public OverlayConnectionSerialScanViewModel(IMvxNavigationService navigationservice) : base(navigationservice) { }

        public async override Task Initialize()
        {
            await base.Initialize();
            this.OverlayObject.HomeButtonVisible = true;
        }

        internal override void Back(object args)
        {
            // Wait blocks the caller until the navigation task completes.
            base.NavigationService.Navigate<OverlayConnectionConnectionTypeViewModel>().Wait();
        }

        #region Navigation commands

        public bool NextCommandIsEnabled
        {
            get { return _nextcommandisenabled; }
            set
            {
                _nextcommandisenabled = value;
                RaisePropertyChanged(() => NextCommandIsEnabled);
            }
        }

        public IMvxAsyncCommand NextCommand
        {
            get { return new MvxAsyncCommand(() => this.Next()); }
        }
        /// <summary>
        /// With a selected device, a station known by the device's station number and ID gets its
        /// serial connection set from the device's port, baud rate and parity/stop bits. If no
        /// station is known, a new serial connection is selected from those values. Without a
        /// selection, the values come from _connection, which StartJob must already have created,
        /// and no station is passed on.
        /// </summary>
        private async Task Next()
        {
            StationObject station = null;

            if (_selectedscandevice != null)
            {
                if (_selectedscandevice != null)
                {
                    station = OverlayStationsHelpers.GetStation(_selectedscandevice.Device.StationNumber, _selectedscandevice.Device.MelvatoID);
                }

                if (station != null)
                {
                    OverlayStationsHelpers.SelectStationConnectionSerial(station, ConnectionType.Serial, _selectedscandevice.Port, _selectedscandevice.BaudRate, _selectedscandevice.ParityStopBits, _connection);
                }
                else
                {
                    ConnectionsHelpers.SelectConnection(ConnectionType.Serial, _selectedscandevice.Port, _selectedscandevice.BaudRate, _selectedscandevice.ParityStopBits, _connection);
                }

                ConnectionNestedParameters parameters = new ConnectionNestedParameters()
                {
                    ConnectionType = ConnectionType.Serial,
                    Station = station
                };
                await base.NavigationService.Navigate<OverlayConnectionConnectViewModel, CommandNestedParameters>(parameters);
            }
            else
            {
                ConnectionsHelpers.SelectConnection(ConnectionType.Serial, _connection.Port, _connection.BaudRate, _connection.ParityStopBits, _connection);
                ConnectionNestedParameters parameters = new ConnectionNestedParameters()
                {
                    ConnectionType = ConnectionType.Serial,
                    Station = station
                };
                await base.NavigationService.Navigate<OverlayConnectionConnectViewModel, ConnectionNestedParameters>(parameters);
            }
        }

        #endregion

        public override void StartJob()
        {
            base.StartJob();

            //Disconnect
            if (this.Connection.IsConnected)
            {
                // An open connection is closed first; the scan starts only after its close, in
                // OnCloseJob.
                this.ProgressMessage = this.LngMng.GetString("CommunicationJobDisconnect");

                this.CommunicationObject = new CommunicationConnectObject()
                {
                    Job = CommunicationJobs.Disconnect,
                    SpecialParam = CommunicationSpecialParam.None,
                    Command = string.Empty
                };
                this.CommunicationObject.OnClose += OnCloseJob;
                this.CommunicationObject.Start();
                return;
            }
            //Reset
            else
            {
                this.ProgressMessage = this.LngMng.GetString("CommunicationJobCheckPortsDevices");
                this.IsProgress = true;

                // Each scan gets a new serial connection object, and the mode is set to Connection
                // before the check runs.
                _connection = ConnectionsHelpers.CreateConnection(ConnectionType.Serial);
                this.Connection.ConnectionMode = Commander.Core.Connection.Helper.Constants.ConnectionMode.Connection;


                List<ScanStationDevice> tmpscandevices = new List<ScanStationDevice>();

                // Remembers the selected device's port, or -1 when none is selected. The previous
                // check job's results are copied because CommunicationObject is replaced below.
                int port = -1;
                if (this._selectedscandevice != null)
                {
                    port = _selectedscandevice.Port;
                }
                if (this.CommunicationObject is CommunicationCheckObject)
                {
                    foreach (ScanStationDevice item in ((CommunicationCheckObject)this.CommunicationObject).ScanDevices)
                    {
                        tmpscandevices.Add(item);
                    }
                }


                // CheckMode stays set while the scan runs; OnCloseJob removes it on every close.
                Commander.Core.Connection.ConnectionObject.Instance.AddConnectionFlag(Commander.Core.Connection.Helper.Constants.ConnectionFlags.CheckMode);
                this.CommunicationObject = new CommunicationCheckObject
                {
                    Job = CommunicationJobs.CheckPortsDevices,
                    Connection = _connection,
                    SpecialParam = CommunicationSpecialParam.None,
                    Command = string.Empty
                };

                // The first scan sends FirstCall and drops old results. Later scans re-add the
                // earlier devices and reselect the one on the remembered port. For example, with
                // the port 3 device selected and results on ports 1 and 3, the new job starts with
                // both and port 3 selected again. If two share that port, the later one wins.
                if (this._firsttime)
                {
                    this.CommunicationObject.SpecialParam = CommunicationSpecialParam.FirstCall;
                }
                else
                {
                    foreach (ScanStationDevice dev in tmpscandevices)
                    {
                        ((CommunicationCheckObject)this.CommunicationObject).ScanDevices.Add(dev);
                        if (dev.Port == port)
                        {
                            this.SelectedScanDevice = dev;
                        }
                    }
                }

                this.CommunicationObject.Command = string.Empty;
                this.CommunicationObject.OnClose += OnCloseJob;
                this.CommunicationObject.Start();
            }
        }
        public override void OnCloseJob(object sender, System.EventArgs e)
        {
            // FirstTime stays true only when a first scan ends without errors and finds no device,
            // so the next scan is again sent as a first call.
            if (this._firsttime)
            {
                if (this.CommunicationObject.Errors == CommunicationErrors.None)
                {
                    if (this.CommunicationObject is CommunicationCheckObject && ((CommunicationCheckObject)this.CommunicationObject).ScanDevices.Count > 0)
                    {
                        this.FirstTime = false;
                    }
                }
                else
                {
                    this.FirstTime = false;
                }
            }

            // Removed on every close, including the disconnect close, where it was never added.
            Commander.Core.Connection.ConnectionObject.Instance.RemoveConnectionFlag(Commander.Core.Connection.Helper.Constants.ConnectionFlags.CheckMode);

            CommunicationErrorHelper.ShowErrorMessage(this.CommunicationObject, this.NavigationService);

            // The disconnect result is only used to start the scan; progress and base.OnCloseJob
            // are left to the scan's own close. A failed disconnect, with the connection still
            // open, ends the job instead.
            if (this.CommunicationObject.Job == CommunicationJobs.Disconnect)
            {
                this.CommunicationObject.Dispose();

                if (this.Connection.IsConnected)
                {
                    base.OnCloseJob(sender, e);
                }
                else
                {
                    this.StartJob();
                }
            }
            else
            {
                // The cast holds because every non-Disconnect job started here is a
                // CommunicationCheckObject. Zero devices clears the selection and exactly one is
                // selected automatically. With more, the current selection is kept only if the new
                // list contains it.
                if (((CommunicationCheckObject)this.CommunicationObject).ScanDevices.Count < 1)
                {
                    this.SelectedScanDevice = null;
                }

                if (((CommunicationCheckObject)this.CommunicationObject).ScanDevices.Count == 1)
                {
                    this.SelectedScanDevice = ((CommunicationCheckObject)this.CommunicationObject).ScanDevices[0];
                }
                else if (this.SelectedScanDevice != null)
                {
                    if (!((CommunicationCheckObject)this.CommunicationObject).ScanDevices.Contains(this.SelectedScanDevice))
                    {
                        this.SelectedScanDevice = null;
                    }
                }

                // The selection is settled before the job is disposed and the base close runs.
                this.NextCommandIsEnabled = _selectedscandevice != null;
                this.CommunicationObject.Dispose();
                base.OnCloseJob(sender, e);
            }
        }

        /// <summary>
        /// Cancels whichever job is current, the disconnect or the scan.
        /// </summary>
        public override void CancelJob()
        {
            this.CommunicationObject.ManualCancel();
        }
    }
}

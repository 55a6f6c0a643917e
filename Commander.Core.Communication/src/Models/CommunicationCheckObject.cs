/*
 * Runs connection-check jobs: it tries a saved connection, searches ports, baud rates and parity
 * settings for a device that answers, collects station devices found on serial ports, or scans for
 * Bluetooth devices and waits for the user to confirm one. InitializeTasks subscribes handlers to
 * private events according to Job and sizes the progress bar. RunControllerTasks then fires
 * whichever events have handlers in a fixed order: init, permission checks, connection check,
 * system ports, the trial copy, the origin test, the port search and the Bluetooth scan.
 * RunFinalizationTasks closes the connection and then accepts, copies or confirms the result,
 * unless the token is cancelled. Search steps change _checkconnection and record success in
 * _connectionfound, _originconnectionfound, ScanDevices or BluetoothDevices; ConfirmBlueTooth
 * completes the wait that ConfirmBluetoothTask starts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Progress;
using Commander.Core.Communication.Helpers.Connect;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connections.Converters;
using Commander.Core.Connections.Helper.Connection;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Helper.Lists;
using Commander.Core.Connections.Models;
using Commander.Core.Lng;
using Commander.Core.Stations.Models;
using MvvmCross;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Exceptions;
using Melvato.Core.Common.Services;
using Melvato.Core.Connection;
using Melvato.Core.Connection.Converters;
using Melvato.Core.Connection.Helper.Exceptions;
using Melvato.Core.Logging;

namespace Commander.Core.Communication.Models
{
    /// <summary>
    /// Class <c>CommunicationCheckObject</c> models a communication object used in the communication modules.
    /// </summary>
    public class CommunicationCheckObject : CommunicationBaseObject
    {
        #region Properties

        /// <summary>
        /// Actual checked port
        /// </summary>
        private byte _checkport = 0;
        /// <summary>
        /// Actual checked port
        /// </summary>
        public byte CheckPort
        {
            get { return _checkport; }
            set
            {
                _checkport = value;
                // SwitchPortForDeviceTask sets this for each port it probes, so the change
                // notification lets bound views follow the port being checked.
                RaisePropertyChanged(() => CheckPort);
            }
        }

        /// <summary>
        /// Actual connection to check
        /// </summary>
        private ConnectionParamObject _checkconnection = null;

        /// <summary>
        /// Flag, whether a connection was found
        /// </summary>
        private bool _connectionfound = false;

        /// <summary>
        /// Flag, whether the connection was found with the original parameters
        /// </summary>
        private bool _originconnectionfound = false;

        /// <summary>
        /// List of bluetooth devices
        /// </summary>
        private ObservableCollection<IDiscoveredDevice> _bluetoothdevices = new ObservableCollection<IDiscoveredDevice>();
        /// <summary>
        /// List of bluetooth devices
        /// </summary>
        public ObservableCollection<IDiscoveredDevice> BluetoothDevices
        {
            get { return _bluetoothdevices; }
            set
            {
                _bluetoothdevices = value;
                // ScanBluetoothTask swaps in a whole new sorted collection instead of adding
                // items, so views must pick up the new list through this property change rather
                // than through collection-change events.
                RaisePropertyChanged(() => BluetoothDevices);
            }
        }

        /// <summary>
        /// Selected bluetooth device
        /// </summary>
        private IDiscoveredDevice _selectedbluetooth = null;
        /// <summary>
        /// Selected bluetooth device
        /// </summary>
        public IDiscoveredDevice SelectedBluetooth
        {
            get { return _selectedbluetooth; }
            set
            {
                _selectedbluetooth = value;
                // Any non-null selection turns ConfirmationMode on and null turns it off.
                // ScanBluetoothTask selects the first device it finds, so a successful scan
                // enables confirmation at once.
                ConfirmationMode = _selectedbluetooth != null;
                RaisePropertyChanged(() => SelectedBluetooth);
            }
        }

        /// <summary>
        /// List of connected station devices
        /// </summary>
        private ObservableCollection<ScanStationDevice> _scandevices = new ObservableCollection<ScanStationDevice>();
        /// <summary>
        /// List of connected station devices
        /// </summary>
        public ObservableCollection<ScanStationDevice> ScanDevices
        {
            get { return _scandevices; }
            set
            {
                _scandevices = value;
                // Entries are added one at a time by SwitchPortDeviceBaudTask through this getter,
                // so bound lists update through the collection's own change events while the
                // search runs.
                RaisePropertyChanged(() => ScanDevices);
            }
        }

        /// <summary>
        /// Selected scan device
        /// </summary>
        private ScanStationDevice _selectedscandevice = null;
        /// <summary>
        /// Selected scan device
        /// </summary>
        public ScanStationDevice SelectedScanDevice
        {
            get { return _selectedscandevice; }
            set
            {
                _selectedscandevice = value;
                // SwitchPortDeviceTask clears the backing field directly on a first call, which
                // skips this setter; ConfirmationMode keeps its value then and no change is
                // raised.
                ConfirmationMode = _selectedscandevice != null;
                RaisePropertyChanged(() => SelectedScanDevice);
            }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Initialization of CommunicationCheckObject
        /// </summary>
        public CommunicationCheckObject()
        {
            // set variables
            BluetoothScanType = ConfigSession.Instance.BluetoothScanType;
        }

        /// <summary>
        /// Initializes the tasks of the current progression
        /// </summary>
        /// <param name="progress">Progress instance</param>
        public override bool InitializeTasks(IProgress<ProtocolProgress> progress)
        {
            // This report only sets the info text; the step count is sent in one report at the end
            // of the method.
            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressInitEvents") });
            bool result = true;
            // The starting 1 is the slot for this initialization step, which the final report
            // marks done through IncValue = 1.
            int maxvalue = 1;

            // These three handlers are wired for every known job, so 3 slots are reserved for them
            // whatever the job is.
            InitCommunicationObjectsEvent += InitCommunicationObjects;
            CheckConnectionEvent += CheckConnection;
            CloseConnectionTaskEvent += CloseConnectionTask;
            maxvalue += 3;

            // Only the handlers wired here run later: RunControllerTasks and RunFinalizationTasks
            // check each event for null, so a step that is not subscribed is skipped.
            switch (Job)
            {
                //
                // CheckPort
                //
                case CommunicationJobs.CheckPort:

                    CreateSerialConnectionEvent += CreateSerialConnection;
                    CheckOriginPortTaskEvent += CheckOriginPortTask;
                    CheckPortTaskEvent += CheckPortTask;
                    // Without a given connection the result is offered to the user in
                    // AcceptConnection; with one, CopyConnection writes the found settings into it
                    // without asking.
                    if (_connection == null)
                    {
                        // only use for connection check
                        AcceptConnectionEvent += AcceptConnection;
                    }
                    else
                    {
                        // local station
                        AcceptConnectionEvent += CopyConnection;
                    }
                    // One slot for each baud-rate and parity/stop-bit pair CheckResponseTask may
                    // try, plus 4 for the other CheckPort steps. With 6 rates and 3 parity
                    // entries, for example, maxvalue gains 4 + 18 = 22.
                    maxvalue += 4 + ConnectionBaudRatesList.Instance.Count * ConnectionParityStopBitsList.Instance.Count;
                    break;

                //
                // CheckPorts
                //
                case CommunicationJobs.CheckPorts:

                    CreateSerialConnectionEvent += CreateSerialConnection;
                    CheckPortTaskEvent += CheckPortsTask;
                    // Reads _connection.PortsList, so this job needs a non-null _connection; each
                    // probed port gets one slot, matching the IncProgress per port in
                    // SwitchPortTask.
                    maxvalue += 2 + _connection.PortsList.Count;
                    break;

                //
                // CheckPortsForDevice
                //
                case CommunicationJobs.CheckPortsForDevice:

                    // _keepconnected is cleared for this job before the port search, as
                    // CheckDeviceTask does for its own job.
                    _keepconnected = false;
                    CreateSerialConnectionEvent += CreateSerialConnection;
                    GetSystemPortsEvent += GetSystemPorts;
                    CheckPortTaskEvent += CheckPortsForDeviceTask;
                    // SwitchPortForDeviceTask later adds 2 * ports + 2 more slots itself, once it
                    // knows how many ports pass the filter.
                    maxvalue += 2 + _connection.PortsList.Count;
                    break;

                //
                // CheckPortsDevices
                //
                case CommunicationJobs.CheckPortsDevices:

                    GetSystemPortsEvent += GetSystemPorts;
                    CreateSerialConnectionEvent += CreateSerialConnection;
                    CheckPortTaskEvent += CheckPortsDevicesTask;
                    // GetSystemPorts takes one of the 3 fixed slots here, next to
                    // CreateSerialConnection and CheckPortsDevicesTask.
                    maxvalue += 3 + _connection.PortsList.Count;
                    break;

                //
                // CheckDevice
                //
                case CommunicationJobs.CheckDevice:

                    CreateSerialConnectionEvent += CreateSerialConnection;
                    CheckPortTaskEvent += CheckDeviceTask;
                    // Only two slots are reserved; CheckDeviceTask adds 3 more when it starts.
                    maxvalue += 2;
                    break;

                //
                // CheckBluetooth
                //
                case CommunicationJobs.CheckBluetooth:

                    // Neither Bluetooth job creates a serial copy; both check the scan and
                    // location permissions and then scan.
                    CheckPermissionBluetoothScanTaskEvent += CheckPermissionBluetoothScanTask;
                    CheckPermissionLocationTaskEvent += CheckPermissionLocationTask;
                    CheckBluetoothTaskEvent += CheckBluetoothTask;
                    ConfirmBluetoothTaskEvent += ConfirmBluetoothTask;
                    maxvalue += 4;
                    break;


                // The same as CheckBluetooth but without ConfirmBluetoothTask, so nothing waits
                // for a user selection and one slot fewer is reserved.
                case CommunicationJobs.CheckBluetoothNoConfirm:

                    CheckPermissionBluetoothScanTaskEvent += CheckPermissionBluetoothScanTask;
                    CheckPermissionLocationTaskEvent += CheckPermissionLocationTask;
                    CheckBluetoothTaskEvent += CheckBluetoothTask;
                    maxvalue += 3;
                    break;

                // error -> unknow job
                default:
                    // For an unknown job no job handler is wired; the shared token source is
                    // cancelled and false is returned, though the common handlers above stay
                    // subscribed.
                    AddError(CommunicationErrors.ErrorUnknowJob);
                    cancellationtokensource.Cancel();
                    result = false;
                    break;
            }

            // Sends the whole count at once and marks this step done. For CheckDevice, for
            // example, maxvalue is 1 + 3 + 2 = 6 before CheckDeviceTask adds its 3.
            progress.Report(new ProtocolProgress { IncMaxValue = maxvalue, IncValue = 1 });
            return result;
        }

        /// <summary>
        /// Runs the controller tasks of the current progression.
        /// These tasks maybe cancelled indepently in case of exception.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        public override async Task RunControllerTasks(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            // Must run first: InitCommunicationObjects may subscribe
            // CheckPermissionBluetoothTaskEvent for Bluetooth-type connections, and that event is
            // tested right after.
            if (InitCommunicationObjectsEvent != null)
                InitCommunicationObjectsEvent(progress);

            if (CheckPermissionBluetoothTaskEvent != null)
                if (CheckPermissionBluetoothTaskEvent(progress) == false)
                {
                    // When a permission is refused, CloseConnectionTask is removed before
                    // cancelling, so it can no longer be invoked through CloseConnectionTaskEvent.
                    CloseConnectionTaskEvent -= CloseConnectionTask;
                    cancellationtokensource.Cancel();
                }

            if (CheckPermissionBluetoothScanTaskEvent != null)
                if (CheckPermissionBluetoothScanTaskEvent(progress) == false)
                {
                    CloseConnectionTaskEvent -= CloseConnectionTask;
                    cancellationtokensource.Cancel();
                }

            if (CheckPermissionLocationTaskEvent != null)
                if (CheckPermissionLocationTaskEvent(progress) == false)
                {
                    CloseConnectionTaskEvent -= CloseConnectionTask;
                    cancellationtokensource.Cancel();
                }

            // A false result is turned into ErrorConnectionParam only in AutoStationDetection
            // mode, and it does not stop the following steps here.
            if (CheckConnectionEvent != null)
                if (CheckConnectionEvent(progress) == false)
                    if (Config.ProgramMode == Commander.Core.Base.Helpers.ProgramMode.ProgramMode.AutoStationDetection)
                        AddError(CommunicationErrors.ErrorConnectionParam);

            // The system port list is refreshed before the trial copy is made and before any port
            // search uses it.
            if (GetSystemPortsEvent != null)
                await GetSystemPortsEvent(cancellationToken, progress);

            // The search tasks change _checkconnection, so this copy has to exist before them;
            // without it the baud and port searches would work on null.
            if (CreateSerialConnectionEvent != null)
                CreateSerialConnectionEvent(progress);

            // Only a failure to open the saved port cancels the run; a port that opens but gets no
            // device answer is cleared in CheckOriginPortTask, and the baud search below then goes
            // ahead.
            if (CheckOriginPortTaskEvent != null)
                if (await CheckOriginPortTaskEvent(cancellationToken, progress) == false)
                    if (Errors.HasFlag(CommunicationErrors.ErrorConnectionOpen))
                    {
                        CloseConnectionTaskEvent -= CloseConnectionTask;
                        cancellationtokensource.Cancel();
                    }

            // The return value is ignored; the outcome reaches finalization through
            // _connectionfound, _connection, ScanDevices and the error flags.
            if (CheckPortTaskEvent != null)
                await CheckPortTaskEvent(cancellationToken, progress);

            // ScanBluetoothTask sets ErrorConnectionOpen when no Bluetooth adapter is available,
            // which cancels here; unlike the other cancellations, CloseConnectionTask stays
            // subscribed.
            if (CheckBluetoothTaskEvent != null)
                if (await CheckBluetoothTaskEvent(cancellationToken, progress) == false)
                    if (Errors.HasFlag(CommunicationErrors.ErrorConnectionOpen))
                        cancellationtokensource.Cancel();
        }

        /// <summary>
        /// Runs the finalization tasks of the current progression.
        /// These tasks always run to ensure the communication object's consistency.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        public override async Task RunFinalizationTasks(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            // Once cancelled, nothing below runs: no close, no accept or copy, and no Bluetooth
            // confirmation.
            if (cancellationToken.IsCancellationRequested == false)
            {
                // close connection
                if (CloseConnectionTaskEvent != null)
                    if (await CloseConnectionTaskEvent(cancellationToken, progress))
                        CloseConnectionTaskEvent -= CloseConnectionTask;

                // Runs after the close, so AcceptConnection's prompt or CopyConnection's copy
                // happens with the probe connection already shut.
                if (AcceptConnectionEvent != null)
                    AcceptConnectionEvent(progress);

                // Last step; it can wait up to 60 seconds for the user to confirm a Bluetooth
                // device.
                if (ConfirmBluetoothTaskEvent != null)
                    await ConfirmBluetoothTaskEvent(cancellationToken, progress);
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Each event is meant to hold a single handler: invoking a delegate with several handlers
        /// returns only the last handler's result, which the callers test.
        /// </summary>
        private event ControllerEvent InitCommunicationObjectsEvent;
        private event ControllerEvent CheckConnectionEvent;
        private event ControllerEvent CreateSerialConnectionEvent;
        private event ControllerEvent AcceptConnectionEvent;
        private event ControllerTaskEvent GetSystemPortsEvent;

        /// <summary>
        /// Initializes the communication object
        /// </summary>
        /// <param name="progress">Progress instance</param>
        public override bool InitCommunicationObjects(IProgress<ProtocolProgress> progress)
        {
            bool result = false;
            switch (Job)
            {
                case CommunicationJobs.CheckPort:

                    // CheckPort without a given connection uses the parameterless base setup; a
                    // local station's connection is passed through instead.
                    if (_connection == null)
                        // chek connection
                        result = base.InitCommunicationObjects(progress);
                    else
                        // local station
                        result = base.InitCommunicationObjects(_connection, progress);
                    break;

                case CommunicationJobs.CheckPorts:
                case CommunicationJobs.CheckPortsForDevice:
                case CommunicationJobs.CheckPortsDevices:
                case CommunicationJobs.CheckDevice:

                    // All serial port jobs set up against _connection, so it must be assigned
                    // before the run.
                    result = base.InitCommunicationObjects(_connection, progress);
                    break;

                case CommunicationJobs.CheckBluetooth:
                case CommunicationJobs.CheckBluetoothNoConfirm:

                    // Bluetooth jobs return here, so the Bluetooth permission hook below is only
                    // ever added for port jobs or the default case.
                    return base.InitCommunicationObjects(progress);

                default:
                    result = base.InitCommunicationObjects(progress);
                    break;
            }

            // A port job running on a Bluetooth-type connection also gets a Bluetooth permission
            // check, which RunControllerTasks invokes right after this method returns.
            if (result && _connection != null && _connection.Type == ConnectionType.Bluetooth)
            {
                CheckPermissionBluetoothTaskEvent += CheckPermissionBluetoothTask;
                // Adds one slot for that permission check, since InitializeTasks did not count it.
                progress.Report(new ProtocolProgress { IncMaxValue = 1 });
            }

            return result;
        }

        #endregion

        #region CheckConnection

        /// <summary>
        /// Checks whether the connection is available
        /// </summary>
        /// <param name="progress">Progress instance</param>
        private bool CheckConnection(IProgress<ProtocolProgress> progress)
        {
            // Returns false early when Abort() reports true, as does every step below; in
            // AutoStationDetection mode that false also adds ErrorConnectionParam.
            if (Abort()) return false;

            switch (Job)
            {
                case CommunicationJobs.CheckPort:
                case CommunicationJobs.CheckPorts:
                case CommunicationJobs.CheckPortsForDevice:
                case CommunicationJobs.CheckPortsDevices:
                case CommunicationJobs.CheckDevice:

                    // Port jobs only pass in Connection mode.
                    if (ConnectionObject.Instance.ConnectionMode != ConnectionMode.Connection)
                        return false;

                    switch (_connection.Type)
                    {
                        case ConnectionType.Serial:
                        case ConnectionType.Socket:
                            // Serial and socket connections pass, but CheckPortsForDevice passes
                            // only with the Profiler flag; Bluetooth and other types never pass
                            // here.
                            if (Job != CommunicationJobs.CheckPortsForDevice || SpecialParam.HasFlag(CommunicationSpecialParam.Profiler))
                                break;
                            return false;
                        default:
                            return false;
                    }
                    break;

                case CommunicationJobs.CheckBluetooth:

                    switch (ConnectionObject.Instance.ConnectionMode)
                    {
                        // In Connection mode, CheckBluetooth needs AutoStationDetection program
                        // mode and a Bluetooth connection; in Station mode only the Bluetooth type
                        // is needed; any other mode fails.
                        case ConnectionMode.Connection:
                            if (Config.ProgramMode != Commander.Core.Base.Helpers.ProgramMode.ProgramMode.AutoStationDetection)
                                return false;
                            if (_connection.Type != ConnectionType.Bluetooth)
                                return false;
                            break;
                        case ConnectionMode.Station:
                            if (_connection.Type != ConnectionType.Bluetooth)
                                return false;
                            break;
                        default:
                            return false;
                    }
                    break;

                case CommunicationJobs.CheckBluetoothNoConfirm:

                    // The no-confirm job checks only the connection type, whatever the connection
                    // mode.
                    if (_connection.Type != ConnectionType.Bluetooth)
                        return false;
                    break;

                default:
                    return false;
            }

            // Only a passing check uses its reserved progress slot.
            IncProgress(progress);
            return true;
        }
        #endregion

        #region CreateSerialConnection

        /// <summary>
        /// Creates the serial connection.
        /// </summary>
        /// <param name="progress">Progress instance</param>
        private bool CreateSerialConnection(IProgress<ProtocolProgress> progress)
        {
            if (Abort()) return false;

            // A fresh copy of _connection, so the search can change port, baud rate and parity on
            // it while _connection keeps its values until a result is accepted or copied.
            _checkconnection = new ConnectionParamObject();
            _checkconnection.CopyFrom(_connection, false);

            IncProgress(progress);
            return true;
        }
        #endregion

        #region AcceptConnection

        /// <summary>
        /// Confirms if the found connection shall be copied to the saved connection
        /// </summary>
        /// <param name="progress">Progress instance</param>
        private bool AcceptConnection(IProgress<ProtocolProgress> progress)
        {
            if (Abort()) return false;

            IUserInteraction ivc = Mvx.IoCProvider.Resolve<IUserInteraction>();
            // When the saved settings answered, the user is only told so and nothing is copied,
            // because the saved connection already works.
            if (_originconnectionfound)
                ivc.Alert(LngMng.GetString("MsgCommunicationCheckPortOriginConnectionFound"), null, LngMng.GetString("MsgTitleInfo"), LngMng.GetString("ButtonOk"));
            else
            {
                if (_connectionfound)
                {
                    // Turns the parity/stop-bit value into display text; the null-conditional call
                    // leaves that part empty if the conversion gives null.
                    ParityStopBitsValueConverter cvt = new ParityStopBitsValueConverter();

                    string msg = "";
                    msg += LanguageMng.Instance.GetString("ConnectionPort") + ": " + _checkconnection.Port.ToString();
                    msg += Environment.NewLine;
                    msg += LanguageMng.Instance.GetString("ConnectionBaudRate") + ": " + (_checkconnection.BaudRate).ToString();
                    msg += Environment.NewLine;
                    msg += LanguageMng.Instance.GetString("ConnectionParityStopBits") + ": " + ((cvt.Convert(_checkconnection.ParityStopBits, null, null, null))?.ToString());
                    msg += Environment.NewLine;
                    msg += Environment.NewLine;
                    msg += LngMng.GetString("MsgCommunicationCheckPortAcceptConnectionFound");
                    // Shows the port, baud rate and parity that answered and asks whether to keep
                    // them; the copy happens only in this callback, and only on a yes.
                    ivc.Confirm(msg,
                    result =>
                    {
                        if (result)
                        {
                            // The copied connection is updated too when one exists, so the edited
                            // copy shows the same values as the saved one.
                            if (ConnectionParamListObject.Instance.CopiedConnection != null)
                                ConnectionParamListObject.Instance.CopiedConnection.CopyFrom(_checkconnection, false);
                            // Copies the found values into _connection and saves them.
                            _connection.CopyFrom(_checkconnection, false);
                            _connection.Save();
                        }
                    }, LngMng.GetString("MsgTitleConnectionFound"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"));
                }
                else
                    ivc.Alert(LngMng.GetString("MsgCommunicationCheckPortNoConnectionFound"), null, LngMng.GetString("MsgTitleWarning"), LngMng.GetString("ButtonOk"));
            }
            // The step is counted whichever message was shown.
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Accepts and copies the found connection to the given connection
        /// </summary>
        /// <param name="progress">Progress instance</param>
        private bool CopyConnection(IProgress<ProtocolProgress> progress)
        {
            // Used when a local station's connection was given: nothing is asked, and on failure
            // _connection is set to null so no result is left on this object.
            if (_connectionfound == false)
            {
                _connection = null;
                return false;
            }

            // An abort also clears _connection and returns false without using the progress slot.
            if (Abort())
            {
                _connection = null;
                return false;
            }

            // The found port and line settings are written into the given connection but not saved
            // here.
            _connection.CopyFrom(_checkconnection, false);
            IncProgress(progress);
            return true;
        }
        #endregion

        #region Tasks

        /// <summary>
        /// Getting the available system ports
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        private async Task<bool> GetSystemPorts(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort()) return false;

            // Only the info text changes; the step is counted after the update.
            progress.Report(new ProtocolProgress { Info = LanguageMng.Instance.GetString("ProgressGetSystemPorts") });
            // Awaits 0.1 s before the port list update runs.
            await Task.Delay(TimeSpan.FromSeconds(0.1));

            // Refreshes the shared port list that PortsList and the port searches read.
            ConnectionPortsList.Instance.Update();

            IncProgress(progress);
            return true;
        }
        #endregion

        #region Tasks

        private event ControllerTaskEvent CloseConnectionTaskEvent;
        private event ControllerEvent CheckPermissionBluetoothTaskEvent;
        private event ControllerEvent CheckPermissionBluetoothScanTaskEvent;
        private event ControllerEvent CheckPermissionLocationTaskEvent;
        private event ControllerTaskEvent CheckOriginPortTaskEvent;
        private event ControllerTaskEvent CheckPortTaskEvent;
        private event ControllerTaskEvent CheckBluetoothTaskEvent;
        private event ControllerTaskEvent ConfirmBluetoothTaskEvent;

        /// <summary>
        /// Done check with original port
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        private async Task<bool> CheckOriginPortTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort()) return false;

            ParityStopBitsValueConverter cvt = new ParityStopBitsValueConverter();
            // Shows the saved baud rate and parity being tried; the values come from _connection,
            // not from the trial copy.
            progress.Report(new ProtocolProgress { Info = LanguageMng.Instance.GetString("ConnectionBaudRate") + ": " + (_connection.BaudRate).ToString() + " - " + ((cvt.Convert(_connection.ParityStopBits, null, null, null))?.ToString()) });

            bool result = false;
            // Reports from the connect and device-info calls go to ScanProgress, which does
            // nothing with them, so only the IncProgress at the end moves the caller's bar.
            IProgress<ProtocolProgress> _progress = new Progress<ProtocolProgress>(ScanProgress);

            try
            {
                // A failure to open the port adds ErrorConnectionOpen and returns false, which
                // RunControllerTasks treats as fatal and cancels; no disconnect is tried on this
                // path.
                if (await ConnectHelper.Connect(_connection, null, cancellationToken, _progress) == false)
                {
                    AddError(CommunicationErrors.ErrorConnectionOpen);
                    return false;
                }
            }
            catch (LogFileException)
            {
                // A log file problem turns logging off and adds a warning, and the check then goes
                // on as if the connection had opened.
                AddWarning(CommunicationWarnings.LogFile);
                Config.LoggingActive = false;
            }

            // when an exception occurs during opening the port -> close the connection -> maybe the port was blocked 
            // an sending the wake-up pattern block the communication
            await SendWakeUpTask(cancellationToken, _progress);

            // A device that does not answer is not reported: the Error info bit and all errors are
            // cleared so the baud search can run cleanly.
            if (await GetDeviceInfoTask(null, 0, 2, cancellationToken, _progress) == false)
            {
                Infos &= ~CommunicationInfos.Error;
                Errors = CommunicationErrors.None;
            }
            else
            {
                // Setting both flags makes CheckPortTask skip the baud search and AcceptConnection
                // only tell the user the saved settings work.
                _originconnectionfound = true;
                _connectionfound = true;
                result = true;
            }

            // A failed disconnect returns false at once, without the pause or the progress step.
            if (!await ConnectionObject.Instance.Disconnect())
                return false;

            // Waits 0.5 s after disconnecting before another connect; because the token is passed,
            // cancellation ends the wait with a TaskCanceledException.
            await Task.Delay(TimeSpan.FromSeconds(0.5), cancellationToken);
            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Checks for available ports
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        private async Task<bool> CheckPortTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort()) return false;

            // When the origin test already found the device, the baud search is skipped and the
            // step just counts.
            bool result = _connectionfound;
            if (result == false)
            {
                // switch to next baud rate
                if (await SwitchBaudRateTask(cancellationToken, progress))
                    result = true;
            }

            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Switch ports.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        async Task<bool> CheckPortsTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort()) return false;

            // For CheckPorts no origin test runs, so the port search runs unless _connectionfound
            // was already set on this object.
            bool result = _connectionfound;
            if (result == false)
            {
                // switch to next port
                if (await SwitchPortTask(cancellationToken, progress))
                    result = true;
            }

            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Switch ports - same baudrate and station behind converter
        /// </summary>
        /// <param name="cancellationToken">Cancellation token for task</param>
        /// <param name="progress">Progress instance</param>
        /// <returns>Result value if task is successful done.</returns>
        private async Task<bool> CheckPortsForDeviceTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            // No _connectionfound shortcut here: the device search always runs for this job.
            bool result = await SwitchPortForDeviceTask(cancellationToken, progress);

            // When nothing is found, a message is added rather than an error.
            if (result == false)
                AddMessage(CommunicationMessages.NoDeviceFound);

            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Switch ports
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        private async Task<bool> CheckPortsDevicesTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort()) return false;

            bool result = _connectionfound;
            if (result == false)
            {
                // switch to next port
                if (await SwitchPortDeviceTask(cancellationToken, progress))
                    result = true;
            }

            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Check one port
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        private async Task<bool> CheckDeviceTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort()) return false;

            // extend the progress
            ProtocolProgress prog = new ProtocolProgress();
            // Adds 3 slots to the 2 InitializeTasks reserved for this job.
            prog.IncMaxValue += 3;
            progress.Report(prog);

            _keepconnected = false;

            // create connection
            try
            {
                // Connects with _connection itself rather than the trial copy, and passes the
                // caller's progress, so connect reports reach the bar.
                if (await ConnectHelper.Connect(_connection, null, cancellationToken, progress) == false)
                {
                    // A failure to open adds ErrorConnectionOpen; for a Bluetooth connection
                    // BluetoothNotFound is added as well.
                    AddError(CommunicationErrors.ErrorConnectionOpen);

                    // bluetooth
                    if (_connection.Type == ConnectionType.Bluetooth)
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                    return false;
                }
            }
            catch (LogFileException)
            {
                // As in CheckOriginPortTask, a log file problem only turns logging off and the
                // device query goes ahead.
                AddWarning(CommunicationWarnings.LogFile);
                Config.LoggingActive = false;
            }

            // when an exception occurs during opening the port -> close the connection -> maybe the port was blocked 
            // an sending the wake-up pattern block the communication
            await SendWakeUpTask(cancellationToken, progress);

            // get device info
            if (await GetDeviceInfoTask(_devicelist.SelectedDevice, cancellationToken, progress) == false)
                return false;

            // Returns true only when the device info for the device selected in _devicelist was
            // read.
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Switching the baud rate
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        private async Task<bool> SwitchBaudRateTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort()) return false;
            // Tries every baud rate, and for each one every parity/stop-bit entry, stopping at the
            // first pair that answers. With rates [9600, 19200] and entries [A, B], the order is
            // 9600/A, 9600/B, 19200/A, 19200/B. The port is left as copied from _connection.
            bool result = _connectionfound;
            if (result == false)
                foreach (KeyValuePair<int, string> kvp in ConnectionBaudRatesList.Instance)
                {
                    // The rate is set on the trial copy only; SwitchParityStopBitsTask then tries
                    // each parity with it.
                    _checkconnection.BaudRate = kvp.Key;
                    if (await SwitchParityStopBitsTask(cancellationToken, progress))
                    {
                        result = true;
                        break;
                    }
                }
            return result;
        }

        /// <summary>
        /// Switching the parity and stop bits
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        private async Task<bool> SwitchParityStopBitsTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort()) return false;
            bool result = _connectionfound;
            if (result == false)
                foreach (KeyValuePair<ConnectionParityStopBits, string> kvp in ConnectionParityStopBitsList.Instance)
                {
                    // Parity and stop bits are set on the trial copy before each response test.
                    _checkconnection.ParityStopBits = kvp.Key;
                    if (await CheckResponseTask(cancellationToken, progress))
                    {
                        result = true;
                        break;
                    }
                }
            return result;
        }

        /// <summary>
        /// Check the response
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        async Task<bool> CheckResponseTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort()) return false;

            ParityStopBitsValueConverter cvt = new ParityStopBitsValueConverter();
            // Shows the pair being tried on the trial copy.
            progress.Report(new ProtocolProgress { Info = LanguageMng.Instance.GetString("ConnectionBaudRate") + ": " + (_checkconnection.BaudRate).ToString() + " - " + ((cvt.Convert(_checkconnection.ParityStopBits, null, null, null))?.ToString()) });

            bool result = false;
            IProgress<ProtocolProgress> _progress = new Progress<ProtocolProgress>(ScanProgress);

            try
            {
                // A failure to open adds ErrorConnectionOpen and returns false, and
                // SwitchParityStopBitsTask moves on to the next pair; the slot for this pair is
                // not used.
                if (await ConnectHelper.Connect(_checkconnection, null, cancellationToken, _progress) == false)
                {
                    AddError(CommunicationErrors.ErrorConnectionOpen);
                    return false;
                }
            }
            catch (LogFileException)
            {
                AddWarning(CommunicationWarnings.LogFile);
                Config.LoggingActive = false;
            }

            // get STA
            if (await GetDeviceInfoTask(null, 0, 1, cancellationToken, _progress) == false)
                {
                // No answer at this pair is not kept as an error, so the next pair starts with
                // clean flags.
                Infos &= ~CommunicationInfos.Error;
                Errors = CommunicationErrors.None;
            }
            else
            {
                // This flag ends both enclosing loops and makes AcceptConnection offer the trial
                // copy's values to the user.
                _connectionfound = true;
                result = true;
            }

            // A failed disconnect returns false, so the enclosing loop treats this pair as not
            // found.
            if (!await ConnectionObject.Instance.Disconnect())
                return false;

            // Each tried pair ends with a 0.5 s pause and one progress step, matching the rate ×
            // parity slots reserved in InitializeTasks.
            await Task.Delay(TimeSpan.FromSeconds(0.5), cancellationToken);
            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Switching the port
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        async Task<bool> SwitchPortTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort()) return false;

            bool result = false;
            // Reports from connect and device-info calls are dropped through ScanProgress; the
            // wake-up and mode commands below still report to the caller's progress.
            IProgress<ProtocolProgress> _progress = new Progress<ProtocolProgress>(ScanProgress);

            foreach (KeyValuePair<byte, string> kvp in _checkconnection.PortsList)
                if (!Abort())
                {
                    _checkconnection.Port = kvp.Key;
                    // D2 pads the port number to two digits, so port 3 is shown as "03".
                    progress.Report(new ProtocolProgress { Info = string.Format("{0}: {1}", LanguageMng.Instance.GetString("ConnectionPort"), _checkconnection.Port.ToString("D2")) });
                    await Task.Delay(TimeSpan.FromSeconds(0.01));

                    // A port that cannot be opened is not an error: the flags are cleared and the
                    // next port is tried.
                    result = await ConnectHelper.Connect(_checkconnection, null, cancellationToken, _progress);
                    if (result == false)
                    {
                        Infos &= ~CommunicationInfos.Error;
                        Errors = CommunicationErrors.None;
                    }
                    else
                    {
                        // Opening the port is not enough; from here success depends on the device
                        // answering.
                        result = false;
                        if (!Abort())
                        {
                            // The wake-up and broadcast mode commands go out before the device
                            // query, and only when not aborted.
                            await SendWakeUpTask(cancellationToken, progress);
                            await SwitchOnNormalModeBroadcastTask(null, cancellationToken, progress); // STA130+
                            await SwitchOffDataStringsBroadcastTask(null, cancellationToken, progress); // STA150+
                        }

                        if (await GetDeviceInfoTask(null, 0, 2, cancellationToken, _progress) == false)
                        {
                            Infos &= ~CommunicationInfos.Error;
                            Errors = CommunicationErrors.None;
                        }
                        else
                        {
                            // In CheckPortsForDevice a device is only accepted with the Profiler
                            // flag and when it is a profiler radar, or any radar in debug mode;
                            // the whole trial copy is then written into _connection.
                            if (Job == CommunicationJobs.CheckPortsForDevice)
                            {
                                if (CheckDeviceInfoBase(progress))
                                {
                                    if (SpecialParam.HasFlag(CommunicationSpecialParam.Profiler))
                                    {
                                        if (DeviceHelper.RadarDeviceIsProfiler(DeviceTypeID, ConfigID))
                                        {
                                            _connection.CopyFrom(_checkconnection, true);
                                            _connectionfound = true;
                                            result = true;
                                        }
                                        else if (ConfigSession.Instance.DebugMode && DeviceHelper.DeviceIsRadar(DeviceTypeID))
                                        {
                                            _connection.CopyFrom(_checkconnection, true);
                                            _connectionfound = true;
                                            result = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // For the other jobs only the port number is copied into
                                // _connection, keeping its other settings.
                                _connection.Port = kvp.Key;
                                _connectionfound = true;
                                result = true;
                            }
                            // Normal mode is switched on for every device that answered, whether
                            // or not it was accepted.
                            await SwitchOnNormalModeTask(null, cancellationToken, progress);
                        }
                    }

                    // A failed disconnect sets _connection to null and ends the search with false.
                    if (!await ConnectionObject.Instance.Disconnect())
                    {
                        _connection = null;
                        return false;
                    }

                    // One step per port tried, matching the PortsList.Count slots InitializeTasks
                    // reserved.
                    IncProgress(progress);

                    if (result)
                        return true;
                }
            // Reached only when no port gave a match, so _connection is set to null; on a match
            // the method returned above and _connection keeps the found port.
            _connection = null;
            return result;
        }

        /// <summary>
        /// Switching the port search device behind printer converter.
        /// </summary>
        /// <param name="cancellationtoken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        async Task<bool> SwitchPortForDeviceTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort()) return false;

            // default
            bool result = false;
            IProgress<ProtocolProgress> _progress = new Progress<ProtocolProgress>(ScanProgress);

            // check connection
            List<byte> ports = PortsList(_checkconnection, false);
            // Two steps per port plus two; with 3 ports, for example, 2 * 3 + 2 = 8 slots are
            // added.
            int maxprogress = (2 * ports.Count) + 2;
            progress.Report(new ProtocolProgress { IncMaxValue = maxprogress });

            // switch port
            foreach (byte port in ports)
                if (Abort() == false)
                {
                    // Published through the property so views show which port is being probed.
                    CheckPort = port;

                    _checkconnection.Port = port;
                    result = await ConnectHelper.Connect(_checkconnection, null, cancellationtoken, _progress);
                    if (result == false)
                    {
                        Infos &= ~CommunicationInfos.Error;
                        Errors = CommunicationErrors.None;
                    }

                    // After a successful open, config mode is exited before the wake-up and the
                    // device query.
                    if (result == true)
                        await ExitConfigMode(cancellationtoken);

                    if (result == true)
                    { 
                        // check device
                        result = false;
                        // The wake-up and broadcast commands are sent before the query, and only
                        // when not aborted.
                        if (!Abort())
                        {
                            await SendWakeUpTask(cancellationtoken, progress);
                            await SwitchOnNormalModeBroadcastTask(null, cancellationtoken, progress); // STA130+
                            await SwitchOffDataStringsBroadcastTask(null, cancellationtoken, progress); // STA150+
                        }

                        // get STA, ID, version, overlay number, class, pattern
                        if (await GetDeviceInfoTask(null, 0, 2, cancellationtoken, _progress) == false)
                        {
                            // A port whose device does not answer leaves no error behind, so the
                            // next port starts clean.
                            Infos &= ~CommunicationInfos.Error;
                            Errors = CommunicationErrors.None;
                        }
                        // device found
                        else
                        {
                            // Profiler
                            if (CheckDeviceInfoBase(progress))
                            {
                                // Stays false unless the Profiler flag is set, so only then can a
                                // device be accepted here; in debug mode any radar device is
                                // accepted as well.
                                bool isdevicefound = false;

                                // STA18+ device is a Profiler
                                if (SpecialParam.HasFlag(CommunicationSpecialParam.Profiler))
                                { 
                                    isdevicefound = DeviceHelper.RadarDeviceIsProfiler(DeviceTypeID, ConfigID);
                                    if (!isdevicefound && ConfigSession.Instance.DebugMode)
                                        isdevicefound = DeviceHelper.DeviceIsRadar(DeviceTypeID);
                                }

                                if (isdevicefound)
                                {
                                    // save copied connection settings
                                    _connection.CopyFrom(_checkconnection, true);

                                    // get info
                                    progress.Report(new ProtocolProgress { IncMaxValue = 4 });
                                    // Both the status query and its check must pass, then the
                                    // logger query and its check, before the device is recorded.
                                    if (await GetStatusInfoTask(null, cancellationtoken, _progress) && CheckStatusInfoBase(progress))
                                    {
                                        if (await GetLoggerInfoTask(null, cancellationtoken, _progress) && CheckLoggerInfoBase(progress))
                                        {
                                            // add device to list
                                            StationDevice device = new StationDevice();
                                            device.ComplexeKey = _protocol.ComplexeKey;
                                            device.DeviceNumber = _protocol.DeviceNumber;
                                            device.SystemID = SystemID;
                                            device.DeviceTypeID = DeviceTypeID;
                                            device.SetupID = SetupID;
                                            device.ConfigID = ConfigID;
                                            device.ConfigCount = ConfigCount;
                                            device.ParentPort = 0;
                                            device.SoftwareVersionID = SoftwareVersion;
                                            device.HardwareVersionID = HardwareVersion;
                                            device.SerialNumber = SerialNumber;
                                            device.OverlayNumber = OverlayNumber;
                                            device.ConnectionPort = ConnectionPort;
                                            device.Device = Device;
                                            device.DeviceClassID = DeviceClassID;
                                            device.PortsBitPattern = BitPattern;
                                            device.RecoveryTime = RecoveryTime;
                                            device.StationNumber = StationNumber;
                                            device.MelvatoID = MelvatoID;
                                            // Adds the device to the shared device list and raises
                                            // its property changes; result true then ends the
                                            // search after this port's disconnect.
                                            _devicelist.AddDevice(device);
                                            await _devicelist.RaiseAllPropertiesChanged();
                                            result = true;
                                        }
                                    }
                                }
                            }
                            else if (Errors.HasFlag(CommunicationErrors.ProgramSessionInvalid))
                            {
                                // remove series error
                                Errors &= ~CommunicationErrors.ProgramSessionInvalid;
                                if (Errors == CommunicationErrors.None)
                                    Infos &= ~CommunicationInfos.Error;
                            }
                            // Normal mode is restored for every device that answered the query.
                            await SwitchOnNormalModeTask(null, cancellationtoken, progress);
                        }
                    }

                    // A failed disconnect sets _connection to null and ends the search with false.
                    if (!await ConnectionObject.Instance.Disconnect())
                    {
                        _connection = null;
                        return false;
                    }

                    // One step per port tried.
                    IncProgress(progress);

                    if (result)
                        return true;
                }

            // reset connection waiting for other devices
            _connection = null;

            // Reached only when no device was recorded; _connection has been set to null just
            // above.
            return result;
        }

        /// <summary>
        /// Switching the port to search device.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        async Task<bool> SwitchPortDeviceTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort()) return false;

            bool result = false;
            IProgress<ProtocolProgress> _progress = new Progress<ProtocolProgress>(ScanProgress);

            // default BaudRate: if baud rate changed -> e.g.: data logger + corrosion cabinet -> device wasn't found
            List<Tuple<int, ConnectionParityStopBits>> checkconnections = new List<Tuple<int, ConnectionParityStopBits>>
            {
                // default
                new Tuple<int, ConnectionParityStopBits>(115200, ConnectionParityStopBits.NoParityOneStopBit),

                // STA130ff
                new Tuple<int, ConnectionParityStopBits>(9600, ConnectionParityStopBits.NoParityOneStopBit),

                // STA150ff data logger corrosion cabinet
                new Tuple<int, ConnectionParityStopBits>(19200, ConnectionParityStopBits.EvenParityOneStopBit)
            };

            // ports list
            Dictionary<byte, string> ports = _checkconnection.PortsList;
            // Only when FirstCall is the only flag set are earlier results cleared; any other call
            // removes ports that already have a scan device so only the remaining ports are
            // searched.
            if (SpecialParam == CommunicationSpecialParam.FirstCall)
            {
                _scandevices.Clear();
                _selectedscandevice = null;
            }
            else
            {
                // remove known devices
                foreach (ScanStationDevice device in _scandevices)
                    if (ports.ContainsKey(device.Port))
                        ports.Remove(device.Port);
            }



            // get application ports                                                                                      
            List<byte> apphistory = new List<byte>();
            // Collects each distinct serial port used by saved connections, to search those ports
            // first.
            foreach (ConnectionParamObject connection in ConnectionParamListObject.Instance.Connections)
            {
                // found connections with type serial
                if (connection.Type == ConnectionType.Serial && !apphistory.Contains(connection.Port))
                    apphistory.Add(connection.Port);
            }

            // put application port at first position
            if (apphistory.Count > 0)
            {
                // order in ascending order
                apphistory = apphistory.OrderBy(x => x).ToList();
                Dictionary<byte, string> sortedports = new Dictionary<byte, string>();

                // insert application port first
                foreach (byte key in apphistory)
                {
                    // Saved ports missing from the current list are left out.
                    if (ports.ContainsKey(key))
                        sortedports.Add(key, ports[key]);
                }

                // insert the remain ports
                foreach (KeyValuePair<byte, string> kvp in ports)
                {
                    if (!sortedports.ContainsKey(kvp.Key))
                        sortedports.Add(kvp.Key, kvp.Value);
                }

                // save the sorted ports
                ports = sortedports;
            }


            // switch port
            foreach (KeyValuePair<byte, string> kvp in ports)
                if (!Abort())
                {
                    // Shows the port's display name from the list rather than its number.
                    progress.Report(new ProtocolProgress() { Info = string.Format("{0} {1}", LanguageMng.Instance.GetString("ConnectionPort"), kvp.Value) });

                    // switch baud rate
                    foreach (Tuple<int, ConnectionParityStopBits> cc in checkconnections)
                    {
                        if (!Abort())
                        {
                            // Port, baud rate and parity are set together on the trial copy before
                            // each attempt.
                            _checkconnection.Port = kvp.Key;
                            _checkconnection.BaudRate = cc.Item1;
                            _checkconnection.ParityStopBits = cc.Item2;

                            // switch port and parity
                            if (await SwitchPortDeviceBaudTask(cancellationToken, _progress))
                            {
                                // find the first device if expected
                                if (SpecialParam.HasFlag(CommunicationSpecialParam.FirstCall))
                                {
                                    _connection = null;
                                    return true;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

            // _connection is cleared whenever the search finishes without an early return.
            _connection = null;
            return result;
        }

        /// <summary>
        /// Switching the port to search device.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        async Task<bool> SwitchPortDeviceBaudTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort()) return false;
            bool result = false;

            // check connection
            progress.Report(new ProtocolProgress { Info = LanguageMng.Instance.GetString("ConnectionPort") + ": " + _checkconnection.Port.ToString("D2") + ", " + (_checkconnection.BaudRate).ToString() + " " + LanguageMng.Instance.GetString("BaseBaud") });
            await Task.Delay(TimeSpan.FromSeconds(0.01));
            // Together with the line above, about 1.01 s passes before each connection attempt.
            await Task.Delay(TimeSpan.FromSeconds(1));

            // A port/pair that cannot be opened is not an error: the flags are cleared and false
            // returned, with no disconnect needed.
            if (!await ConnectHelper.Connect(_checkconnection, null, cancellationToken, progress))
            {
                Infos &= ~CommunicationInfos.Error;
                Errors = CommunicationErrors.None;
                return result;
            }
            else
            {
                // The wake-up and broadcast commands are sent before the query, and only when not
                // aborted.
                if (!Abort())
                {
                    await SendWakeUpTask(cancellationToken, progress);
                    await SwitchOnNormalModeBroadcastTask(null, cancellationToken, progress);  // STA130+
                    await SwitchOffDataStringsBroadcastTask(null, cancellationToken, progress);  // STA150+
                }

                // Both protocol values are set to 99 before the device query; they are read back
                // into the device after the status query below.
                _protocol.ComplexeKey = 99;
                _protocol.DeviceNumber = 99;

                // get STA, ID, version, overlay number, class, pattern
                if (await GetDeviceInfoTask(null, 0, 2, cancellationToken, progress) == true)
                {
                    using (StationDevice device = new StationDevice())
                    {
                        // The device's ids are filled only when the basic device check passes;
                        // otherwise nothing is listed for this port/pair.
                        if (CheckDeviceInfoBase(progress))
                        {
                            device.SystemID = SystemID;
                            device.DeviceTypeID = DeviceTypeID;
                            device.SetupID = SetupID;
                            device.ConfigID = ConfigID;
                            device.ConfigCount = ConfigCount;

                            // get info
                            if (await GetStatusInfoTask(device, cancellationToken, progress))
                            {
                                // Key and number are taken from the protocol after the status
                                // query, ahead of its check.
                                device.ComplexeKey = _protocol.ComplexeKey;
                                device.DeviceNumber = _protocol.DeviceNumber;
                                // A passing status check is enough to list the device; the logger
                                // data below is optional.
                                if (CheckStatusInfoBase(progress))
                                {
                                    device.SoftwareVersionID = SoftwareVersion;
                                    device.HardwareVersionID = HardwareVersion;
                                    device.SerialNumber = SerialNumber;
                                    device.OverlayNumber = OverlayNumber;
                                    device.Device = Device;
                                    device.DeviceClassID = DeviceClassID;
                                    device.PortsBitPattern = BitPattern;
                                    device.ConnectionPort = ConnectionPort;
                                    device.RecoveryTime = RecoveryTime;

                                    // STA150+ even when the memory is blocked (Pr / Fa / Au / Ad / Se is running)
                                    if (await GetLoggerInfoAdjustTask(device, cancellationToken, progress) && CheckLoggerInfoBase(progress))
                                    {
                                        device.StationNumber = StationNumber;
                                        device.MelvatoID = MelvatoID;
                                        device.DateTime = _datetime;
                                    }

                                    // create scan station device
                                    ScanStationDevice scandevice = new ScanStationDevice();
                                    // The scan entry keeps the exact port, baud rate and parity
                                    // that answered, next to the device data.
                                    scandevice.Port = _checkconnection.Port;
                                    scandevice.BaudRate = _checkconnection.BaudRate;
                                    scandevice.ParityStopBits = _checkconnection.ParityStopBits;
                                    scandevice.Device = device;

                                    // Goes through the public getter, so bound lists see each
                                    // device as soon as it is found.
                                    ScanDevices.Add(scandevice);
                                    result = true;
                                }
                            }

                            // Normal mode is switched on for every device that passed the basic
                            // check, whether or not it was listed.
                            await SwitchOnNormalModeTask(device, cancellationToken, progress);
                        }
                    }
                }
                else
                {
                    // A device that does not answer is not kept as an error.
                    Infos &= ~CommunicationInfos.Error;
                    Errors = CommunicationErrors.None;
                }

                // Disconnects only when the port was opened; a failed disconnect sets _connection
                // to null and returns false.
                if (!await ConnectionObject.Instance.Disconnect())
                {
                    _connection = null;
                    return false;
                }
            }
            return result;
        }

        /// <summary>
        /// Checks the available bluetooth devices
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        async Task<bool> CheckBluetoothTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            // Cleared before the scan; selecting a found device later turns it back on through the
            // SelectedBluetooth setter.
            ConfirmationMode = false;

            if (Abort()) return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressCheckBluetooth") });

            // set task
            await CheckAndWaitReconnectDelayTimer();

            // clear scan list if connection is disconnected
            if (ConnectionObject.Instance.ConnectionMode == ConnectionMode.Connection)
            {
                // In Connection mode the stored device name, address and the connection device
                // list are cleared before scanning; in Station mode they are kept.
                _connection.BluetoothDeviceName = "";
                _connection.BluetoothAddress = "";
                ConnectionDeviceList.Instance.Clear();
            }

            bool result = true;
            // The linked source ends the scan when the caller cancels or after 120 seconds,
            // whichever comes first.
            using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(new[] { cancellationToken }))
            {
                try
                {
                    double timeout = 120;
                    cts.CancelAfter(TimeSpan.FromSeconds(timeout));
                    Task<bool> scantask = ScanBluetoothTask(cts.Token);
                    // The scan races a timeout task that uses the same token; the result is read
                    // only when the scan finishes first.
                    if (await Task.WhenAny(scantask, TaskProgress.TimeOutTask(timeout, cts.Token, progress)) == scantask)
                    {
                        if (!scantask.Result)
                            result = false;
                        await scantask;
                    }
                }
                finally
                {
                    // Cancelling in finally stops whichever of the two tasks is still running,
                    // also when an exception leaves the block.
                    cts.Cancel();
                }
            }

            // The delay timer is restarted after every scan, whatever its result.
            StartReconnectDelayTimer();

            // The step is counted whether the scan succeeded or not.
            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Scanning for bluetooth devices task
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        private async Task<bool> ScanBluetoothTask(CancellationToken cancellationToken)
        {
            // The discovery factory comes from the MvvmCross IoC container; the discovery it
            // creates is disposed when the using block ends.
            IBluetoothDiscoveryFactory bluetoothdiscoveryfactory = Mvx.IoCProvider.Resolve<IBluetoothDiscoveryFactory>();

            try
            {
                using (IDeviceDiscovery discovery = bluetoothdiscoveryfactory.Create())
                {
                    // No Bluetooth available sets ErrorConnectionOpen, which makes
                    // RunControllerTasks cancel the run, plus BluetoothNotFound, which makes
                    // ConfirmBluetoothTask skip the confirmation.
                    if (discovery.IsBluetoothAvailable() == false)
                    {
                        AddError(CommunicationErrors.ErrorConnectionOpen);
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                        return false;
                    }

                    // Uses the scan type read from the session config in the constructor.
                    var foundDevices = await discovery.DiscoveryAsync(cancellationToken, BluetoothScanType);
                    if (foundDevices != null && foundDevices.Count() > 0)
                    {
                        // Found devices replace the list sorted by name; the first one is then
                        // selected, which turns ConfirmationMode on.
                        BluetoothDevices = new ObservableCollection<IDiscoveredDevice>(foundDevices.OrderBy(d => d.Name));

                        // select first bluetooth device
                        if (BluetoothDevices.Count > 0)
                            SelectedBluetooth = BluetoothDevices.First();
                    }
                }
            }
            catch (BluetoothException exc)
            {
                // Exceptions only become warnings when no devices are listed.
                // BluetoothNotAuthorizedException maps to BluetoothNotEnabled, each other listed
                // type maps to BluetoothNotFound, and exceptions that are not BluetoothException
                // are not caught here.
                if (BluetoothDevices.Count == 0)
                {
                    if (exc is BluetoothNotFoundException)
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                    else if (exc is BluetoothNotEnabledException)
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                    else if (exc is BluetoothNotAuthorizedException)
                        AddWarning(CommunicationWarnings.BluetoothNotEnabled);
                    else if (exc is BluetoothUnexpectedException)
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                    else if (exc is BluetoothLibraryException)
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                    else if (exc is BluetoothConnectException)
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                    else if (exc is BluetoothProtocolNotSupportedException)
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                    else if (exc is BluetoothCommunicationException)
                        AddWarning(CommunicationWarnings.BluetoothNotFound);
                    // Any Bluetooth exception with no devices listed ends the scan with false,
                    // whether or not it matched one of the types above.
                    return false;
                }
            }

            // A scan that lists no devices adds a message and returns false.
            if (BluetoothDevices.Count < 1)
            {
                AddMessage(CommunicationMessages.NoBluetoothDevicesFound);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Exposes the confirmation task to send a signal about the user confirmation confirmationtaskcompletionsource
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="progress">Progress instance</param>
        async Task<bool> ConfirmBluetoothTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort()) return false;

            // bluetooth error no confirmation
            if (Warnings.HasFlag(CommunicationWarnings.BluetoothNotFound) || Warnings.HasFlag(CommunicationWarnings.BluetoothNotEnabled))
                return false;

            // no bluetooth found
            if (BluetoothDevices.Count < 1)
            {
                // Without devices the message is added and false returned, so no confirmation is
                // waited for.
                AddMessage(CommunicationMessages.NoBluetoothDevicesFound);
                return false;
            }

            // drag and drop can hide other progression trys to show the confirmation box.
            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressSelectBluetooth") });

            bool result = false;
            using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(new[] { cancellationToken }))
            {
                double timeout = 60;
                cts.CancelAfter(TimeSpan.FromSeconds(timeout));
                // A new source is made for each wait; ConfirmBlueTooth completes only the source
                // created here, and a call made before this line does not answer this wait.
                confirmationtaskcompletionsource = new TaskCompletionSource<bool>();
                Task<bool> responsetask = confirmationtaskcompletionsource.Task;
                // The user's confirmation races a 60-second timeout; if the timeout finishes
                // first, ErrorConfirmationTimedOut is added and the result stays false.
                if (await Task.WhenAny(responsetask, TaskProgress.TimeOutTask(timeout, cts.Token, progress)) == responsetask)
                {
                    await responsetask;
                    result = responsetask.Result;
                }
                else
                {
                    AddError(CommunicationErrors.ErrorConfirmationTimedOut);
                    result = false;
                }
                // Cancelling stops the timeout task once the user has answered.
                cts.Cancel();
            }

            // get select bluetooth and alert confirmation box
            if (result && SelectedBluetooth != null)
            {
                // save bluetooth connection parameters in edit mode
                switch (ConnectionObject.Instance.ConnectionMode)
                {
                    // from connect view model -> modified bluetooth address must be saved with a confirmation box
                    case ConnectionMode.Connection:
                        // In Connection mode the type, name and address are written into
                        // _connection but not saved here.
                        _connection.BluetoothType = ConnectionsHelpers.BluetoothTypeFromDevice(SelectedBluetooth);
                        _connection.BluetoothDeviceName = SelectedBluetooth.Name;
                        _connection.BluetoothAddress = SelectedBluetooth.Address.ToString();
                        break;

                    // from station view model -> closed station has already a modified bluetooth address and need save
                    case ConnectionMode.Station:

                        // In Station mode on Windows the values go into _connection without a
                        // prompt; on other platforms the user is asked before the station itself
                        // is changed.
                        if (Config.ProgramPlatform == Melvato.Core.Common.Helpers.Program.ProgramPlatform.Windows)
                        {
                            // winform dont need a save without requesting
                            _connection.BluetoothType = ConnectionsHelpers.BluetoothTypeFromDevice(SelectedBluetooth);
                            _connection.BluetoothDeviceName = SelectedBluetooth.Name;
                            _connection.BluetoothAddress = SelectedBluetooth.Address.ToString();
                        }
                        else
                        {
                            IUserInteraction ivc = Mvx.IoCProvider.Resolve<IUserInteraction>();
                            if (await ivc.ConfirmAsync(LngMng.GetString("MsgCommunicationCheckBluetoothConfirmBluetooth"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo")))
                            {
                                // Only type and address are written to the station, and then it is
                                // saved.
                                _station.BluetoothType = ConnectionsHelpers.BluetoothTypeFromDevice(SelectedBluetooth);
                                _station.BluetoothAddress = SelectedBluetooth.Address.ToString();
                                _station.Save();

                                // set the changed bluetooth address to the copied station but keep the changed modified / saved state
                                bool modified = StationsListObject.Instance.CopiedStation.Modified;
                                StationsListObject.Instance.CopiedStation.BluetoothType = ConnectionsHelpers.BluetoothTypeFromDevice(SelectedBluetooth);
                                StationsListObject.Instance.CopiedStation.BluetoothAddress = SelectedBluetooth.Address.ToString();
                                StationsListObject.Instance.CopiedStation.BluetoothAddressModified = false;
                                StationsListObject.Instance.CopiedStation.Modified = modified;

                                // alert when ready
                                if (Config.ProgramPlatform == Melvato.Core.Common.Helpers.Program.ProgramPlatform.Windows)
                                    ivc.Alert(LngMng.GetString("MsgStationSaved"), null, null, LngMng.GetString("ButtonOk"));
                            }
                        }

                        break;

                    default:
                        break;
                }
            }

            // The step is counted whether or not the user confirmed.
            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Confirms bluetooth response
        /// </summary>
        public void ConfirmBlueTooth()
        {
            // Only ever completes the wait with true, so a refusal can only show up as the timeout
            // in ConfirmBluetoothTask; TrySetResult leaves an already completed wait unchanged
            // instead of throwing.
            confirmationtaskcompletionsource.TrySetResult(true);
        }
        #endregion

        #region Auxiliary functions

        /// <summary>
        /// Receives the progress of the scan steps without reporting it
        /// </summary>
        /// <param name="value">Progress value</param>
        public void ScanProgress(ProtocolProgress value)
        {
        }

        /// <summary>
        /// Creates the sorted ports list
        /// </summary>
        /// <param name="connection">Connection parameter instance</param>
        /// <param name="update">Flag, whether the port list shall be updated or not</param>
        /// <returns>Sorted port list</returns>
        List<byte> PortsList(ConnectionParamObject connection, bool update)
        {
            // Port filtering applies only to socket connections in the Profiler program session,
            // and only when the config flag enables it.
            bool profilerradioportfilter = false;
            string portfilter = null;

            // filter ports name -> only Profiler Radio 18+ port name need filtering
            if (connection.Type == ConnectionType.Socket && Config.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.Profiler)
            {
                profilerradioportfilter = ConfigObject.Instance.ProfilerRadioPortFilter;
                if (profilerradioportfilter)
                {
                    // The filter text is the USB port type as the converter renders it; a port is
                    // then kept only when its name contains that text.
                    portfilter = (string)new PortTypeValueConverter().Convert(Port_Type.USB, null, null, null);
                }
            }

            // update com ports
            if (update)
                ConnectionPortsList.Instance.Update();

            // create ports list with selected port at the first position
            List<byte> ports = new List<byte>();
            // The connection's own port, taken from the Connection property rather than the
            // parameter, goes first when the system list has it and it passes the filter.
            if (ConnectionPortsList.Instance.ContainsKey(Connection.Port))
            {
                if (profilerradioportfilter)
                {
                    // filter system ports for converter
                    if (ConnectionPortsList.Instance[Connection.Port].Contains(portfilter))
                        ports.Add(Connection.Port);
                }
                else
                {
                    ports.Add(Connection.Port);
                }
            }

            // The remaining system ports follow in list order, without duplicates. With system
            // ports {1, 4, 6} and connection port 4, for example, the result is [4, 1, 6].
            foreach (KeyValuePair<byte, string> kvp in ConnectionPortsList.Instance)
            {
                if (!ports.Contains(kvp.Key))
                {
                    if (profilerradioportfilter)
                    {
                        // filter system ports for converter
                        if (kvp.Value.Contains(portfilter))
                            ports.Add(kvp.Key);
                    }
                    else
                    {
                        ports.Add(kvp.Key);
                    }
                }
            }
            // The list can be empty when no port passes the filter, in which case
            // SwitchPortForDeviceTask probes nothing.
            return ports;
        }
        #endregion
    }
}

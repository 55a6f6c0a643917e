/*
 * Runs one job against a tracer amplifier over a text protocol. InitializeTasks reads Job,
 * TQRequestMode and Connection.Type, puts the needed step methods on a fixed set of event slots,
 * and sums how many progress steps they will report. RunTasks then runs those slots in one fixed
 * order: connection checks, scan and confirm, open, stop, info, up to five perform/after pairs,
 * then close. The step methods build requests from a command letter, the device address and
 * '|'-separated fields, and read Protocol.Response. Streamed replies go to DoStreamingResponse,
 * which fills the calibration, the measurement list or _adjustlist. Scan steps fill
 * SensorMeasurementsSelectionList for the user to choose from, and import results go to the
 * measurement's undo/redo history with both old and new values.
 */
using MvvmCross;
using Melvato.Core.Common.Helpers;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Visibility;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Connection;
using Melvato.Core.Connection.Converters;
using Melvato.Core.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Services;
using Commander.Core.Communication.Helpers;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Tracer;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Helper.Lists;
using Commander.Core.Database.Helper.TQ;
using Commander.Core.Database.Helper.TQ.Sensor;
using Commander.Core.Database.Helper.TQ.Commands;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Protocol;
using Commander.Core.Protocol.Models;
using Commander.Core.Protocol.Models.TQ;
using Commander.Core.Protocol.Models.Constants;
using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Base.Progress;
using Commander.Core.Connection;
using Commander.Core.Base.Model.Config;

namespace Commander.Core.Communication.Models
{
    /// <summary>
    /// Job, Connection, Protocol, the error and warning flags, Abort and IncProgress come from
    /// CommunicationBaseTaskObject. This class adds the tracer request formats, the steps, the port
    /// and Bluetooth scans, and the parser for streamed replies. InitializeTasks must run before
    /// RunTasks. The handlers it subscribes are never removed here, so a second call on the same
    /// instance would put every step on its slot twice. Most state lives in properties that the
    /// caller sets beforehand (Sensor, Measurement, SensorMeasurementIDs, ConnectedPorts and so on)
    /// or that the steps fill in as the job goes on.
    /// </summary>
    public class TracerCommunicationTaskObject : CommunicationBaseTaskObject
    {
        #region Properties

        /// <summary>
        /// Backing field shared by the SensorMeasurementsList property, FinishScan and the
        /// streaming code. SensorMeasurementsListTask replaces it with a new empty list before each
        /// 'g' request. DoStreamingResponse appends headers to it while _flagsensormeasurementslist
        /// is set. LoadSensorMeasurementIDTask checks a requested ID against it whenever it is not
        /// null. The scan helpers hand this same instance to each found device entry, and the next
        /// list load replaces the field rather than clearing the old list.
        /// </summary>
        private TQSensorMeasurementsListObject _sensormeasurementslist;
        private string _label;
        /// <summary>
        /// Backing fields of the mode properties below. Writing a field directly skips both the
        /// equality check and the PropertyChanged notification that the property setters perform.
        /// </summary>
        public TQMeasurementModes _tqmeasurementmode;
        public TQFluorescenceModes _tqfluorescencemode;
        public TQAmplifierTypes _tqamplifiertype;
        public TQModuleTypes _tqmoduletype;
        public TQConnectionTypes _tqconnectiontype;
        public TQRequestModes _tqrequestmode;

        /// <summary>
        /// Typed view of Protocol. The constructor always stores a ProtocolTQObject, but the 'as'
        /// cast yields null if Protocol is later set to another protocol type. Address and every
        /// step that reads ProtocolTQ would then throw NullReferenceException.
        /// </summary>
        public ProtocolTQObject ProtocolTQ => Protocol as ProtocolTQObject;

        /// <summary>
        /// Start time of the measurement being handled. StartMeasurementDateTimeTask sends it,
        /// LoadSensorMeasurementIDTask formats it into the 'f' request, and
        /// LoadSensorMeasurementsTask sets it per requested ID. FinishScan copies it from the
        /// selected measurement, and AddUpdateSensorMeasurement writes it as the new CreationTime.
        /// Inside this class the bare name DateTime means this property when a member is read
        /// through an instance, but DateTime.Now still reaches the static clock of the type.
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Parameters sent by WriteParametersTask. Only keys below 155 go to the device, each in
        /// its own 'w' request, and the rest are ignored by that step.
        /// </summary>
        public TQParametersList WriteParameters { get; set; }

        /// <summary>
        /// Works as both input and output of ReadParametersTask. Its keys choose what is read, and
        /// it is then replaced by a new list filled from the replies. ReadBluetoohAddressTask also
        /// replaces it, with a single BluetoothAddress entry.
        /// </summary>
        public TQParametersList ReadParameters { get; set; }

        /// <summary>
        /// Goes through four stages during DataAddSensorMeasurement. CreateMeasurementParameters
        /// fills it with the keys to read. ReadMeasurementParametersTask replaces it with a new
        /// list built from the device replies. UpdateMeasurementParameters keeps only values that
        /// differ, each with its earlier value through AddDummy. AddUpdateSensorMeasurement adds
        /// measurement-level entries and passes the list to the undo command.
        /// </summary>
        private TQParametersList MeasurementParameters { get; set; }

        /// <summary>
        /// Only created in AddUpdateSensorMeasurement, when a calibration exists and the selected
        /// measurement is inserted or replaced. In every other case it is still null when passed to
        /// TQAddSensorMeasurement.
        /// </summary>
        private TQParametersList CalibrationParameters { get; set; }

        public TQSensorMeasurementsListObject SensorMeasurementsList
        {
            get => _sensormeasurementslist;
            set => _sensormeasurementslist = value;
        }

        /// <summary>
        /// Measurement IDs to load, each with the start time that is sent with its 'f' request.
        /// InitializeTasks reads Count for DataLoadSensorMeasurementByID on Bluetooth, so the
        /// dictionary must be set before that call. LoadSensorMeasurementsTask loads the IDs in the
        /// dictionary's enumeration order, and ScanPortsAndLoadSensorMeasurementByID accepts a port
        /// only when at least one of them is in the port's list.
        /// </summary>
        public Dictionary<uint, DateTime> SensorMeasurementIDs { get; set; }

        /// <summary>
        /// Ports that already have an open connection, with the request mode of that connection and
        /// its stream wrapper. ScanPorts neither opens nor closes these ports. It skips them when
        /// either side runs Parallel and reuses the stored wrapper when both run Serial. It must be
        /// non-null before a ScanDevices job, because ContainsKey is called on it for every port.
        /// </summary>
        public Dictionary<byte, Tuple<TQRequestModes, IStreamWrapper>> ConnectedPorts { get; set; }

        /// <summary>
        /// Serial addresses that are already in use. ScanPorts in Serial mode does not query the
        /// addresses listed here and goes on to the next address.
        /// </summary>
        public List<string> ConnectedSerialAddresses { get; set; }

        /// <summary>
        /// Like the other notifying setters below, this returns early when the value is unchanged.
        /// Bound views therefore get PropertyChanged only for real changes.
        /// </summary>
        public string Label
        {
            get => _label;
            set
            {
                if (_label == value) return;
                _label = value;
                RaisePropertyChanged(() => Label);
            }
        }

        public TQMeasurementModes TQMeasurementMode
        {
            get => _tqmeasurementmode;
            set
            {
                if (_tqmeasurementmode == value) return;
                _tqmeasurementmode = value;
                RaisePropertyChanged(() => TQMeasurementMode);
            }
        }

        public TQFluorescenceModes TQFluorescenceMode
        {
            get => _tqfluorescencemode;
            set
            {
                if (_tqfluorescencemode == value) return;
                _tqfluorescencemode = value;
                RaisePropertyChanged(() => TQFluorescenceMode);
            }
        }

        public TQAmplifierTypes TQAmplifierType
        {
            get => _tqamplifiertype;
            set
            {
                if (_tqamplifiertype == value) return;
                _tqamplifiertype = value;
                RaisePropertyChanged(() => TQAmplifierType);
            }
        }

        public TQModuleTypes TQModuleType
        {
            get => _tqmoduletype;
            set
            {
                if (_tqmoduletype == value) return;
                _tqmoduletype = value;
                RaisePropertyChanged(() => TQModuleType);
            }
        }

        public TQConnectionTypes TQConnectionType
        {
            get => _tqconnectiontype;
            set
            {
                if (_tqconnectiontype == value) return;
                _tqconnectiontype = value;
                RaisePropertyChanged(() => TQConnectionType);
            }
        }

        /// <summary>
        /// Parallel or Serial decides much of the wiring. In InitializeTasks, Parallel often adds a
        /// StopTask on FirstTaskEvent before the job and a StartPushingTask after it. In the port
        /// scans, Parallel queries one device per port, while Serial steps through addresses 1 to 4
        /// on each port.
        /// </summary>
        public TQRequestModes TQRequestMode
        {
            get => _tqrequestmode;
            set
            {
                if (_tqrequestmode == value) return;
                _tqrequestmode = value;
                RaisePropertyChanged(() => TQRequestMode);
            }
        }

        /// <summary>
        /// ID of the measurement being transferred, sent in hex in the 'f' and 'v' requests.
        /// DoStreamingResponse compares header IDs with it to find where the wanted data starts and
        /// where it ends.
        /// </summary>
        public uint SensorMeasurementID { get; set; }

        /// <summary>
        /// Reads and writes ProtocolTQ.Address directly. Setting it changes the address that every
        /// later request is built with, and CheckInfo rejects any info reply whose first field
        /// differs from it.
        /// </summary>
        public string Address
        {
            get => ProtocolTQ.Address;
            set
            {
                if (ProtocolTQ.Address == value) return;
                ProtocolTQ.Address = value;
                RaisePropertyChanged(() => Address);
            }
        }

        /// <summary>
        /// Sensor the job works on, set by the caller or by FinishScan. InitConnection copies its
        /// stored modes, port and address into this object. ScanPortsDeviceID and
        /// ScanPortsAndLoadSensorMeasurementByID compare its DeviceID with the ID the device
        /// reports, and AddFoundPort writes the found port back into it.
        /// </summary>
        public TQSensorObject Sensor { get; set; }

        /// <summary>
        /// Calibration being recorded or loaded. CheckCalibrationInfo, UpdateCalibrationAddition,
        /// CalibrationAdditionTask and the calibration and addition branches of DoStreamingResponse
        /// use it without a null check, so the calibration jobs need it set. During
        /// DataAddSensorMeasurement, UpdateMeasurementParameters can create it, take it from the
        /// setup or clear it.
        /// </summary>
        public TQSensorCalibrationObject SensorCalibration { get; set; }

        /// <summary>
        /// Target measurement. The data jobs read and change its TimeSeries, Sensors,
        /// MeasurementSetup and SensorCalibrations, and the import steps add commands to its
        /// UndoRedo history.
        /// </summary>
        public TQMeasurementObject Measurement { get; set; }

        /// <summary>
        /// Stored series of the current sensor, chosen in InitConnection or FinishScan.
        /// DoStreamingResponse compares streamed values with it. While it is null, every streamed
        /// value is recorded as an insert.
        /// </summary>
        private TQTimeSeriesObject TimeSeries { get; set; }

        /// <summary>
        /// Set from ProtocolTQ.ErrorCode, and only when ProtocolError receives DeviceError.
        /// </summary>
        public TQErrorCodes ErrorCode { get; set; }

        /// <summary>
        /// Found devices, each with its list of measurements. The scan steps and the AddFound
        /// helpers fill it, and the user picks from it. Its selected item and that item's selected
        /// measurement drive FinishScan, AddUpdateSensorMeasurement and
        /// LoadSensorCalibrationIDTask, and ConfirmSensorMeasurementTask fails when it is empty.
        /// </summary>
        public TracerSensorMeasurementsListObject SensorMeasurementsSelectionList { get; } = new TracerSensorMeasurementsListObject();

        #endregion

        #region Constructor

        /// <summary>
        /// ProtocolTQ uses this wrapper until OpenConnectionTask or ScanPorts gives it another one.
        /// </summary>
        public TracerCommunicationTaskObject(IStreamWrapper streamwrapper)
        {
            Protocol = new ProtocolTQObject(streamwrapper);
        }

        #endregion

        #region MainMethods

        /// <summary>
        /// Subscribes the steps for Job to the slots that RunTasks runs and counts the progress
        /// steps they will report. The slot a step is placed on decides when it runs, not the order
        /// of the lines here. For example, FirstTaskEvent always runs before GetInfoTaskEvent and
        /// Perform1TaskEvent. A job this switch does not handle subscribes nothing and returns
        /// false.
        /// </summary>
        public override bool InitializeTasks(IProgress<ProtocolProgress> progress)
        {
            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressInitEvents") });

            bool result = true;
            // Starts at 1 for the initialisation step itself. The final Report marks that step
            // done with IncValue = 1, and each branch adds the number of IncProgress calls its
            // steps will make.
            int progressincrement = 1;
            switch (Job)
            {
                // In RunTasks order: check the open connection, send 'i', check the reply, then
                // set the device clock with 't'. Parallel adds a restart with 'b' afterwards, for
                // 1 + 4 + 1 = 6 steps.
                case CommunicationJobs.InitSensor:
                    InitCommunicationEvent += CheckConnection;
                    GetInfoTaskEvent += GetInfoTask;
                    CheckInfoEvent += CheckInfo;
                    Perform1TaskEvent += SetTimeTask;
                    progressincrement = progressincrement + 4;
                    if (TQRequestMode == TQRequestModes.Parallel)
                    {
                        Perform2TaskEvent += StartPushingTask;
                        progressincrement++;
                    }
                    break;
                // Only checks the connection and sends the stop command 'p'.
                case CommunicationJobs.FinishSensor:
                    InitCommunicationEvent += CheckConnection;
                    FirstTaskEvent += StopTask;
                    progressincrement = progressincrement + 2;
                    break;
                // Parallel stops the device first and then starts recording with 's' and the
                // DateTime property. Serial sends 'q' with the same time and sends no stop. A
                // request mode other than these two adds only the connection check.
                case CommunicationJobs.StartMeasurement:
                    InitCommunicationEvent += CheckConnection;
                    progressincrement++;
                    switch (TQRequestMode)
                    {
                        case TQRequestModes.Parallel:
                            FirstTaskEvent += StopTask;
                            Perform1TaskEvent += StartMeasurementPushingDateTimeTask;
                            progressincrement = progressincrement + 2;

                            break;
                        case TQRequestModes.Serial:
                            Perform1TaskEvent += StartMeasurementQuietDateTimeTask;
                            progressincrement++;
                            break;
                    }
                    break;
                // After the stop, Parallel restarts pushing with 'b', while Serial fetches the
                // recorded values through RequestValuesMeasurement ('n').
                case CommunicationJobs.StopMeasurement:
                    InitCommunicationEvent += CheckConnection;
                    FirstTaskEvent += StopTask;
                    progressincrement = progressincrement + 2;
                    switch (TQRequestMode)
                    {
                        case TQRequestModes.Parallel:
                            Perform1TaskEvent += StartPushingTask;
                            progressincrement++;
                            break;
                        case TQRequestModes.Serial:
                            Perform1TaskEvent += RequestValuesMeasurement;
                            progressincrement++;
                            break;
                    }
                    break;
                // In Parallel the stop on FirstTaskEvent runs before the writes on
                // Perform1TaskEvent, and StartPushingTask on Perform2TaskEvent runs after them.
                // The count therefore rises from 3 to 5.
                case CommunicationJobs.SendParameters:
                    InitCommunicationEvent += CheckConnection;
                    Perform1TaskEvent += WriteParametersTask;
                    progressincrement = progressincrement + 2;
                    if (TQRequestMode == TQRequestModes.Parallel)
                    {
                        FirstTaskEvent += StopTask;
                        Perform2TaskEvent += StartPushingTask;
                        progressincrement = progressincrement + 2;
                    }
                    break;
                // Reads the keys that the caller put into ReadParameters. After this job,
                // ReadParameters holds the device replies in their place.
                case CommunicationJobs.RequestParameters:
                    InitCommunicationEvent += CheckConnection;
                    Perform1TaskEvent += ReadParametersTask;
                    progressincrement = progressincrement + 2;
                    break;
                // Sends 'd' and lets DoStreamingResponse handle the streamed replies for as long
                // as the request runs.
                case CommunicationJobs.RequestValuesPushing:
                    InitCommunicationEvent += CheckConnection;
                    Perform1TaskEvent += RequestValuesPushing;
                    break;
                case CommunicationJobs.RequestValuesMeasurement:
                    InitCommunicationEvent += CheckConnection;
                    Perform1TaskEvent += RequestValuesMeasurement;
                    break;
                // Reads the Bluetooth address with 'j' and stores the reply in ReadParameters.
                case CommunicationJobs.BluetoothAddress:
                    InitCommunicationEvent += CheckConnection;
                    Perform1TaskEvent += ReadBluetoohAddressTask;
                    progressincrement = progressincrement + 2;
                    break;
                // Runs two request/check pairs. First 'c' is sent and CheckCalibrationInfo checks
                // its reply. Then 'z' requests the first addition and UpdateCalibrationAddition
                // applies it. Each after-step parses the Protocol.Response left by the task run
                // just before it, so the slot pairing must stay as it is.
                case CommunicationJobs.CalibrationStart:
                    InitCommunicationEvent += CheckConnection;
                    Perform1TaskEvent += CalibrationStartTask;
                    PerformAfter1Event += CheckCalibrationInfo;
                    Perform2TaskEvent += CalibrationAdditionTask;
                    PerformAfter2Event += UpdateCalibrationAddition;
                    progressincrement = progressincrement + 5;
                    if (TQRequestMode == TQRequestModes.Parallel)
                    {
                        FirstTaskEvent += StopTask;
                        Perform3TaskEvent += StartPushingTask;
                        progressincrement = progressincrement + 2;
                    }
                    break;
                // Sends only the next addition. The 'z' reply is applied by
                // UpdateCalibrationAddition straight afterwards, and in Parallel mode the device
                // is stopped before and restarted after.
                case CommunicationJobs.CalibrationAddition:
                    InitCommunicationEvent += CheckConnection;
                    Perform1TaskEvent += CalibrationAdditionTask;
                    PerformAfter1Event += UpdateCalibrationAddition;
                    progressincrement = progressincrement + 3;
                    if (TQRequestMode == TQRequestModes.Parallel)
                    {
                        FirstTaskEvent += StopTask;
                        Perform2TaskEvent += StartPushingTask;
                        progressincrement = progressincrement + 2;
                    }
                    break;
                // Ends the calibration with 'z' and index 99 instead of an addition index.
                case CommunicationJobs.CalibrationStop:
                    InitCommunicationEvent += CheckConnection;
                    Perform1TaskEvent += CalibrationStopTask;
                    progressincrement = progressincrement + 2;
                    if (TQRequestMode == TQRequestModes.Parallel)
                    {
                        FirstTaskEvent += StopTask;
                        Perform2TaskEvent += StartPushingTask;
                        progressincrement = progressincrement + 2;
                    }
                    break;
                // Bluetooth opens the link, sends stop and info, checks the reply and closes
                // again, for 8 steps in total. Serial and Radio instead scan all ports for the one
                // whose device ID equals Sensor.DeviceID. Any other Connection.Type adds nothing
                // beyond the base count.
                case CommunicationJobs.GetSensorInitParam:
                    switch (Connection.Type)
                    {
                        case ConnectionType.Bluetooth:
                            InitCommunicationEvent += InitConnection;
                            CheckBluetoothEvent += CheckBluetooth;
                            progressincrement = progressincrement + 2;
                            OpenConnectionTaskEvent += OpenConnectionTask;
                            FirstTaskEvent += StopTask;
                            GetInfoTaskEvent += GetInfoTask;
                            CheckInfoEvent += CheckInfo;
                            CloseConnectionTaskEvent += CloseConnectionTask;
                            progressincrement = progressincrement + 5;
                            break;
                        case ConnectionType.Serial:
                        case ConnectionType.Radio:
                            InitCommunicationEvent += InitConnection;
                            progressincrement++;
                            ScanTaskEvent += ScanPortsDeviceID;
                            progressincrement++;
                            break;
                    }
                    break;
                // Unlike SendParameters, this job opens and closes the connection itself through
                // InitConnection and the open/close slots. It therefore does not need an already
                // open stream.
                case CommunicationJobs.SendConnectParameters:
                    InitCommunicationEvent += InitConnection;
                    OpenConnectionTaskEvent += OpenConnectionTask;
                    Perform1TaskEvent += WriteParametersTask;
                    CloseConnectionTaskEvent += CloseConnectionTask;
                    progressincrement = progressincrement + 4;
                    break;
                // Bluetooth loads the measurement list and then every ID in SensorMeasurementIDs
                // over one connection. Serial and Radio do all of this inside
                // ScanPortsAndLoadSensorMeasurementByID, which reports its own larger progress
                // range per port.
                case CommunicationJobs.DataLoadSensorMeasurementByID:
                    ActivateLogFile();
                    switch (Connection.Type)
                    {
                        case ConnectionType.Bluetooth:
                            InitCommunicationEvent += InitConnection;
                            CheckBluetoothEvent += CheckBluetooth;
                            progressincrement = progressincrement + 2;
                            OpenConnectionTaskEvent += OpenConnectionTask;
                            FirstTaskEvent += StopTask;
                            GetInfoTaskEvent += GetInfoTask;
                            CheckInfoEvent += CheckInfo;
                            Perform1TaskEvent += SensorMeasurementsListTask;
                            Perform2TaskEvent += LoadSensorMeasurementsTask;
                            CloseConnectionTaskEvent += CloseConnectionTask;
                            // Seven fixed steps plus one per requested ID. With three IDs the
                            // count is 1 + 2 + 7 + 3 = 13.
                            progressincrement = progressincrement + 7 + SensorMeasurementIDs.Count;
                            break;
                        case ConnectionType.Serial:
                        case ConnectionType.Radio:
                            InitCommunicationEvent += InitConnection;
                            Perform1TaskEvent += ScanPortsAndLoadSensorMeasurementByID;
                            progressincrement = progressincrement + 2;
                            break;
                    }
                    break;
                // SetDataProgress returns at once while TimeSeries is still null. InitConnection
                // calls it again for this job once it has picked the sensor's series.
                case CommunicationJobs.DataLoadSensorMeasurementLast:
                    ActivateLogFile();
                    SetDataProgress(TimeSeries);
                    InitCommunicationEvent += InitConnection;
                    OpenConnectionTaskEvent += OpenConnectionTask;
                    FirstTaskEvent += StopTask;
                    GetInfoTaskEvent += GetInfoTask;
                    CheckInfoEvent += CheckInfo;
                    Perform1TaskEvent += LoadSensorMeasurementLastTask;
                    CloseConnectionTaskEvent += CloseConnectionTask;
                    progressincrement = progressincrement + 7;
                    break;
                // Only loads the list of measurement headers into _sensormeasurementslist, inside
                // one open/close of the connection.
                case CommunicationJobs.DataSensorMeasurementsList:
                    ActivateLogFile();
                    InitCommunicationEvent += InitConnection;
                    OpenConnectionTaskEvent += OpenConnectionTask;
                    FirstTaskEvent += StopTask;
                    GetInfoTaskEvent += GetInfoTask;
                    CheckInfoEvent += CheckInfo;
                    Perform1TaskEvent += SensorMeasurementsListTask;
                    CloseConnectionTaskEvent += CloseConnectionTask;
                    progressincrement = progressincrement + 7;
                    break;
                // This job has three phases: scan, user confirmation, then import. FinishScan
                // takes the chosen device and measurement. The key list is then created, read from
                // the device and compared with stored data, and the values and calibration are
                // streamed. Finally AddUpdateSensorMeasurement records the result as one undo
                // command.
                case CommunicationJobs.DataAddSensorMeasurement:
                    ActivateLogFile();
                    switch (Connection.Type)
                    {
                        case ConnectionType.Bluetooth:
                            // The OK button stays hidden until ConfirmSensorMeasurementTask shows
                            // it while it waits for the user.
                            VisibilityModeOk = VisibilityModes.Invisible;
                            InitCommunicationEvent += InitConnection;
                            CheckBluetoothEvent += CheckBluetooth;
                            progressincrement = progressincrement + 2;
                            // The Bluetooth device search fills BluetoothDevices, which
                            // InitSensorMeasurementsBluetooth then probes device by device.
                            ScanTaskEvent += CheckBluetoothTask;
                            AfterScanTaskEvent += InitSensorMeasurementsBluetooth;
                            ConfirmScanTaskEvent += ConfirmSensorMeasurementTask;
                            FinishScanEvent += FinishScan;
                            progressincrement = progressincrement + 4;
                            OpenConnectionTaskEvent += OpenConnectionTask;
                            GetInfoTaskEvent += GetInfoTask;
                            CheckInfoEvent += CheckInfo;
                            // No Perform1 task is registered for this job, so
                            // CreateMeasurementParameters runs directly after CheckInfo.
                            PerformAfter1Event += CreateMeasurementParameters;
                            Perform2TaskEvent += ReadMeasurementParametersTask;
                            PerformAfter2Event += UpdateMeasurementParameters;
                            Perform3TaskEvent += AddLoadSensorMeasurementTask;
                            Perform4TaskEvent += LoadSensorCalibrationIDTask;
                            // Bluetooth uses the fifth after-slot and Serial the fourth. No
                            // Perform5 task is registered, so in both cases it runs right after
                            // LoadSensorCalibrationIDTask.
                            PerformAfter5Event += AddUpdateSensorMeasurement;
                            CloseConnectionTaskEvent += CloseConnectionTask;
                            progressincrement = progressincrement + 10;
                            progressincrement++; // Visibility
                            break;
                        case ConnectionType.Serial:
                        case ConnectionType.Radio:
                            VisibilityModeOk = VisibilityModes.Invisible;
                            InitCommunicationEvent += InitConnection;
                            progressincrement++;
                            ScanTaskEvent += ScanPortsInitSensorMeasurements;
                            ConfirmScanTaskEvent += ConfirmSensorMeasurementTask;
                            FinishScanEvent += FinishScan;
                            progressincrement = progressincrement + 3;
                            OpenConnectionTaskEvent += OpenConnectionTask;
                            GetInfoTaskEvent += GetInfoTask;
                            CheckInfoEvent += CheckInfo;
                            PerformAfter1Event += CreateMeasurementParameters;
                            Perform2TaskEvent += ReadMeasurementParametersTask;
                            PerformAfter2Event += UpdateMeasurementParameters;
                            Perform3TaskEvent += AddLoadSensorMeasurementTask;
                            Perform4TaskEvent += LoadSensorCalibrationIDTask;
                            PerformAfter4Event += AddUpdateSensorMeasurement;
                            CloseConnectionTaskEvent += CloseConnectionTask;
                            progressincrement = progressincrement + 10;
                            progressincrement++; // Visibility
                            break;
                    }
                    break;
                // Only Serial and Radio connections scan here. For Bluetooth no step is added, so
                // RunTasks does nothing but check the result flags.
                case CommunicationJobs.ScanDevices:
                    switch (Connection.Type)
                    {
                        case ConnectionType.Serial:
                        case ConnectionType.Radio:
                            InitCommunicationEvent += InitConnection;
                            progressincrement++;
                            ScanTaskEvent += ScanPorts;
                            progressincrement++;
                            break;
                    }
                    break;
                // Nothing is subscribed in this branch, so RunTasks runs no step. The recorded
                // Undefined error and the cancelled token source decide its result.
                default:
                    AddError(CommunicationTaskErrors.Undefined);
                    CancellationTokenSource.Cancel();
                    result = false;
                    break;
            }
            // IncMaxValue enlarges the bar by the counted steps, and IncValue = 1 marks this
            // initialisation as done.
            progress.Report(new ProtocolProgress { IncMaxValue = progressincrement, IncValue = 1 });
            return result;
        }

        /// <summary>
        /// Runs the slots in one fixed order and skips empty ones. The bool each step returns is
        /// discarded, so a later step stops only through the Abort() check that every step method
        /// starts with. Afterwards, a cancel gives Cancel, no recorded error gives Success, and
        /// recorded errors or any thrown exception give Error.
        /// </summary>
        public override async Task<int> RunTasks(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            try
            {
                // Plain slots are raised with ?.Invoke. The task slots below need an explicit null
                // check, because calling an event delegate with no subscribers throws.
                InitCommunicationEvent?.Invoke(progress);
                CheckPermissionsEvent?.Invoke(progress);
                if (CheckPermissionBluetoothTaskEvent != null)
                    await CheckPermissionBluetoothTaskEvent(cancellationtoken, progress);
                CheckBluetoothEvent?.Invoke(progress);
                if (ScanTaskEvent != null)
                    await ScanTaskEvent(cancellationtoken, progress);
                if (AfterScanTaskEvent != null)
                    await AfterScanTaskEvent(cancellationtoken, progress);
                if (ConfirmScanTaskEvent != null)
                    await ConfirmScanTaskEvent(cancellationtoken, progress);
                FinishScanEvent?.Invoke(progress);
                if (OpenConnectionTaskEvent != null)
                    await OpenConnectionTaskEvent(cancellationtoken, progress);
                if (FirstTaskEvent != null)
                    await FirstTaskEvent(cancellationtoken, progress);
                if (GetInfoTaskEvent != null)
                    await GetInfoTaskEvent(cancellationtoken, progress);
                CheckInfoEvent?.Invoke(progress);
                if (Perform1TaskEvent != null)
                    await Perform1TaskEvent(cancellationtoken, progress);
                PerformAfter1Event?.Invoke(progress);
                if (Perform2TaskEvent != null)
                    await Perform2TaskEvent(cancellationtoken, progress);
                PerformAfter2Event?.Invoke(progress);
                if (Perform3TaskEvent != null)
                    await Perform3TaskEvent(cancellationtoken, progress);
                PerformAfter3Event?.Invoke(progress);
                if (Perform4TaskEvent != null)
                    await Perform4TaskEvent(cancellationtoken, progress);
                PerformAfter4Event?.Invoke(progress);
                if (Perform5TaskEvent != null)
                    await Perform5TaskEvent(cancellationtoken, progress);
                PerformAfter5Event?.Invoke(progress);
                // Because step results are ignored, close is reached even after an earlier step
                // failed, as long as nothing threw.
                if (CloseConnectionTaskEvent != null)
                    await CloseConnectionTaskEvent(cancellationtoken, progress);

                // Return after success
                if (IsCancel())
                    return (int) CommunicationTaskReturn.Cancel;
                if (!HasError())
                    return (int) CommunicationTaskReturn.Success;
            }
            catch
            {
                // ignored
            }
            // Reached when errors were recorded without a cancel, or after an exception that the
            // catch above swallowed.
            return (int)CommunicationTaskReturn.Error;
        }

        /// <summary>
        /// Synchronous step slots. Each handler takes the progress reporter and returns a bool that
        /// RunTasks ignores.
        /// </summary>
        private event ControllerEvent CheckPermissionsEvent;
        private event ControllerEvent CheckBluetoothEvent;
        private event ControllerEvent InitCommunicationEvent;
        private event ControllerEvent CheckInfoEvent;
        private event ControllerEvent FinishScanEvent;
        private event ControllerEvent PerformAfter1Event;
        private event ControllerEvent PerformAfter2Event;
        private event ControllerEvent PerformAfter3Event;
        private event ControllerEvent PerformAfter4Event;
        private event ControllerEvent PerformAfter5Event;

        /// <summary>
        /// Resolves the platform Bluetooth adapter through the MvvmCross IoC container. The step
        /// fails with a Connection error and a message when no adapter is available. It also fails
        /// when the adapter lacks Classic or LE support and TQConnectionType asks for that kind.
        /// Other connection types pass without a type check.
        /// </summary>
        private bool CheckBluetooth(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            var adapter = Mvx.IoCProvider.Resolve<ICoreBluetoothAdapter>();
            if (!adapter.Available())
            {
                AddError(CommunicationTaskErrors.Connection);
                AddMessage(CommunicationMessages.BluetoothAdapter);
                return false;
            }

            switch (TQConnectionType)
            {
                case TQConnectionTypes.BluetoothClassic:
                    if (!adapter.IsClassicSupported())
                    {
                        AddError(CommunicationTaskErrors.Connection);
                        AddMessage(CommunicationMessages.BluetoothType);
                        return false;
                    }
                    break;
                case TQConnectionTypes.BluetoothLE:
                    if (!adapter.IsLeSupported())
                    {
                        AddError(CommunicationTaskErrors.Connection);
                        AddMessage(CommunicationMessages.BluetoothType);
                        return false;
                    }
                    break;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Used by jobs that work on an already open stream. It switches on
        /// ProtocolTQ.ConnectionType, the type stored in ProtocolTQ, not on TQConnectionType. Only
        /// BluetoothLE, Radio and USB are accepted, and the stream wrapper must report isConnected.
        /// Otherwise an error is recorded and the step counts no progress.
        /// </summary>
        private bool CheckConnection(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressCheckCommunication") });

            switch (ProtocolTQ.ConnectionType)
            {
                case TQConnectionTypes.BluetoothLE:
                case TQConnectionTypes.Radio:
                case TQConnectionTypes.USB:
                    if (!Protocol.StreamWrapper.isConnected)
                    {
                        AddError(CommunicationTaskErrors.ConnectionAlreadyOpen);
                        return false;
                    }
                    break;
                default:
                    AddError(CommunicationTaskErrors.ConnectionInvalid);
                    return false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// The base class prepares the connection first, and its result is returned unchanged. On
        /// success, the sensor's stored settings are copied into the mode properties. Without a
        /// sensor, the mode comes from the measurement setup and the connection type from
        /// Connection. The data-load jobs then set up the time-based progress bar.
        /// </summary>
        public override bool InitConnection(IProgress<ProtocolProgress> progress)
        {
            var result = base.InitConnection(progress);
            if (result)
            {
                // Pre initialize
                if (Sensor != null)
                {
                    Label = Sensor.Label;
                    TQMeasurementMode = Sensor.TQMeasurementMode;
                    TQModuleType = Sensor.ModuleType;
                    TQAmplifierType = Sensor.AmplifierType;

                    // Nicht direkt setzen sondern erst testen ! Funkmodul
                    switch (Connection.Type)
                    {
                        // A stored USB port other than 0 replaces Connection.Port, so the job
                        // opens the port the sensor was last found on. A value of 0 leaves the
                        // current port.
                        case ConnectionType.Serial:
                            TQConnectionType = TQConnectionTypes.USB;
                            if (Connection != null)
                            {
                                if (!Sensor.UsbPort.Equals(0))
                                {
                                    if (Connection.Port != Sensor.UsbPort) Connection.Port = Sensor.UsbPort;
                                }
                            }
                            break;
                        // Radio is set only for these three jobs. For other jobs on a radio
                        // connection, TQConnectionType keeps its earlier value, so CheckInfo
                        // accepts whatever the device reports when that value is None.
                        case ConnectionType.Radio:
                            switch (Job)
                            {
                                case CommunicationJobs.GetSensorInitParam:
                                case CommunicationJobs.DataLoadSensorMeasurementLast:
                                case CommunicationJobs.DataLoadSensorMeasurementByID:
                                    TQConnectionType = TQConnectionTypes.Radio;
                                    break;
                            }
                            break;
                        default:
                            // Bluetooth and any other connection type take the type stored with
                            // the sensor.
                            TQConnectionType = Sensor.ConnectionType;
                            break;
                    }

                    // In Serial mode several devices share one port under addresses 1 to 4 (see
                    // ScanPorts), so the sensor's stored address is needed. Parallel keeps the
                    // address already set.
                    if (TQRequestMode == TQRequestModes.Serial) Address = Sensor.DeviceAddress;
                    TQFluorescenceMode = Sensor.FluorescenceMode;
                    // TimeSeries stays as it was when the measurement has no series for this
                    // sensor's ID.
                    if(Measurement != null)
                        if (Measurement.TimeSeries.ContainsKey(Sensor.SensorID))
                            TimeSeries = Measurement.TimeSeries[Sensor.SensorID];
                }
                else
                {
                    // Without a sensor, only the measurement mode and the connection type can be
                    // derived. Label, module and amplifier types keep their values.
                    if (Measurement != null)
                        TQMeasurementMode = Measurement.MeasurementSetup.TQMeasurementMode;
                    // Nicht direkt setzen sondern erst testen!
                    if (Connection != null)
                        switch (Connection.Type)
                        {
                            case ConnectionType.Bluetooth:
                                TQConnectionType = Connection.BluetoothType == BluetoothTypes.BluetoothLE ? TQConnectionTypes.BluetoothLE : TQConnectionTypes.BluetoothClassic;
                                break;
                            case ConnectionType.Radio:
                                TQConnectionType = TQConnectionTypes.Radio;
                                break;
                            case ConnectionType.Serial:
                                TQConnectionType = TQConnectionTypes.USB;
                                break;
                        }
                }

                // The data-load jobs take the progress bar's time range from the series chosen
                // above. The call does nothing when no series was found.
                switch (Job)
                {
                    case CommunicationJobs.DataLoadSensorMeasurementLast:
                    case CommunicationJobs.DataLoadSensorMeasurementByID:
                        SetDataProgress(TimeSeries);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Parses the '|'-separated reply to 'i' left in Protocol.Response. It checks the reply
        /// against the expected address, sensor type and connection type, and copies the reported
        /// values into ProtocolTQ and the mode properties. A field is used only when the reply has
        /// it. A reply with 6 fields, for example, sets fields 0 to 5 and clears RadioChannel. The
        /// step returns false at the first hard mismatch, and otherwise whenever any error is
        /// recorded.
        /// </summary>
        private bool CheckInfo(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            var response = Protocol.Response;
            if (response == null)
                return false;

            var parts = response.Split('|');

            // Index 0: Adresse
            if (parts.Length > 0)
            {
                var address = parts[0];
                // A differing address fails the step at once with Undefined, before any other
                // field is read.
                if (ProtocolTQ.Address != address)
                {
                    AddError(CommunicationTaskErrors.Undefined);
                    return false;
                }
            }

            // Index 2: Label
            if (parts.Length > 2)
            {
                // The label is trimmed and adopted without a check. It is read before the sensor
                // type, so it is stored even when the type check fails.
                var label = parts[2].Trim();
                if (ProtocolTQ.Label != label)
                {
                    ProtocolTQ.Label = label;
                }
            }

            // Index 1: SensorType
            if (parts.Length > 1)
            {
                // None means no sensor is attached to the amplifier. This is only a warning in the
                // AMP trial mode and in the scan and data jobs. In every other job it is an error.
                var sensortype = TQProtocolHelpers.SensorType(parts[1]);
                switch (sensortype)
                {
                    case TQMeasurementModes.None:
                        if (ConfigObject.Instance.AuthorizationType == Base.Helpers.ProgramMode.AuthorizationType.TracerWithAMPTrial)
                        {
                            AddWarning(CommunicationWarnings.NoSensorConnectedToAmp); // kein Fehler
                        }
                        else
                        {
                            switch (Job)
                            {
                                case CommunicationJobs.ScanDevices:
                                case CommunicationJobs.DataLoadSensorMeasurementLast:
                                case CommunicationJobs.DataLoadSensorMeasurementByID:
                                case CommunicationJobs.DataAddSensorMeasurement:
                                    AddWarning(CommunicationWarnings.NoSensorConnectedToAmp); // kein Fehler
                                    break;
                                default:
                                    AddError(CommunicationTaskErrors.Sensor);
                                    AddWarning(CommunicationWarnings.NoSensorConnectedToAmp);
                                    break;
                            }
                        }
                        break;
                    default:
                        switch (Job)
                        {
                            // Adding a measurement accepts whatever sensor type the device
                            // reports.
                            case CommunicationJobs.DataAddSensorMeasurement:
                                ProtocolTQ.SensorType = sensortype;
                                break;
                            default:
                                // The first reported type is adopted when ProtocolTQ has none yet.
                                // After that, a mismatch with a set TQMeasurementMode records an
                                // error but goes on. A change of ProtocolTQ.SensorType is adopted
                                // only when the session has no measurement mode, and otherwise
                                // fails the step at once.
                                if (ProtocolTQ.SensorType == TQMeasurementModes.None) // Ersteinstellung
                                {
                                    ProtocolTQ.SensorType = sensortype;
                                }
                                else
                                {
                                    // For example, expecting Tracer while the device reports
                                    // Fluorescence records Sensor and SensorTypeWrong, but the
                                    // rest of the reply is still parsed.
                                    if ((TQMeasurementMode != sensortype) && (TQMeasurementMode != TQMeasurementModes.None))
                                    {
                                        AddError(CommunicationTaskErrors.Sensor);
                                        AddWarning(CommunicationWarnings.SensorTypeWrong);
                                    }
                                    if (ProtocolTQ.SensorType != sensortype)
                                    {
                                        // TQMeasurementMode als Indikator sonst ist es undefined
                                        if (ConfigSession.Instance.TQMeasurementMode == TQMeasurementModes.None)
                                        {
                                            ProtocolTQ.SensorType = sensortype;
                                        }
                                        else
                                        {
                                            AddError(CommunicationTaskErrors.Sensor);
                                            AddWarning(CommunicationWarnings.SensorTypeWrong);
                                            return false;
                                        }
                                    }
                                }
                                break;
                        }
                        break;
                }
            }

            // Index 3: DeviceStatus
            if (parts.Length > 3)
                ProtocolTQ.DeviceStatus = TQProtocolHelpers.DeviceStatus(parts[3]);

            // Index 4: SensorID
            if (parts.Length > 4)
                ProtocolTQ.DeviceID = ValueHelper.HexStrToUInt(parts[4]);

            // Index 5: ConnectionType
            if (parts.Length > 5)
            {
                // The reported type replaces TQConnectionType. An expectation other than None that
                // differs fails the step. For example, expecting USB when the device reports Radio
                // gives ConnectionTypeWrong.
                ProtocolTQ.ConnectionType = TQProtocolHelpers.ConnectionType(parts[5]);
                if (ProtocolTQ.ConnectionType != TQConnectionType)
                {
                    if (TQConnectionType != TQConnectionTypes.None)
                    {
                        AddError(CommunicationTaskErrors.Sensor);
                        AddWarning(CommunicationWarnings.ConnectionTypeWrong);
                        return false;
                    }
                }
                TQConnectionType = ProtocolTQ.ConnectionType;
            }

            // Index 6: ModuleType
            if (parts.Length > 6)
                TQModuleType = TQProtocolHelpers.ModuleType(parts[6]);

            // Index 7: FluorescenceMode
            if (parts.Length > 7)
            {
                // Decoded relative to the sensor type stored just above. Both branches adopt the
                // reported mode, so TQFluorescenceMode always ends up as reported. A change from a
                // mode that was already set is also recorded as a TracerTypeWrong error.
                var fluorecencemode = TQProtocolHelpers.FluorescenceType(parts[7], ProtocolTQ.SensorType);
                ProtocolTQ.FluorescenceMode = fluorecencemode;
                if (!TQFluorescenceMode.Equals(fluorecencemode))
                {
                    if (TQFluorescenceMode == TQFluorescenceModes.None) // Ersteinstellung
                    {
                        TQFluorescenceMode = fluorecencemode;
                    }
                    else
                    {
                        TQFluorescenceMode = fluorecencemode;
                        AddError(CommunicationTaskErrors.Sensor);
                        AddWarning(CommunicationWarnings.TracerTypeWrong);
                    }
                }
            }

            // Index 8: Funkkanal
            if (parts.Length > 8)
                ProtocolTQ.RadioChannel = parts[8];
            else
                ProtocolTQ.RadioChannel = "";

            // Progress moves on before the error check, so a failed check still counts its step.
            IncProgress(progress);

            if (HasError())
                return false;
            return true;
        }

        /// <summary>
        /// Copies the user's choice from SensorMeasurementsSelectionList into Sensor, Label, the
        /// mode, Address, the port or Bluetooth address, the measurement ID and time, and the
        /// header list. If no device or no measurement is selected, the job ends with
        /// NoSensorFound.
        /// </summary>
        private bool FinishScan(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressProcessSelection") });

            if (SensorMeasurementsSelectionList.SelectedItem != null &&
                SensorMeasurementsSelectionList.SelectedItem.SensorMeasurementsList.SelectedSensorMeasurement != null)
            {
                #region Sensor

                Sensor = SensorMeasurementsSelectionList.SelectedItem.Sensor;
                Label = Sensor.Label;
                TQMeasurementMode = Sensor.TQMeasurementMode;
                // Writing Address sets ProtocolTQ.Address, so every later request goes to the
                // chosen device.
                Address = Sensor.DeviceAddress;

                // Bluetooth Classic changes neither the Bluetooth address nor the port here.
                switch (TQConnectionType)
                {
                    case TQConnectionTypes.BluetoothLE:
                        Connection.BluetoothAddress =
                            SensorMeasurementsSelectionList.SelectedItem.Sensor.BluetoothAddress;
                        break;
                    case TQConnectionTypes.Radio:
                    case TQConnectionTypes.USB:
                        Connection.Port = SensorMeasurementsSelectionList.SelectedItem.Port; // DialogMode: Port ist nur da um BluetoothLe zu erkennen
                        break;
                }

                #endregion

                #region SensorMeasurement

                SensorMeasurementID = SensorMeasurementsSelectionList.SelectedItem.SensorMeasurementsList.SelectedSensorMeasurement.SensorMeasurementID;
                DateTime = SensorMeasurementsSelectionList.SelectedItem.SensorMeasurementsList.SelectedSensorMeasurement.StartTime;
                // The chosen device's header list becomes the list that
                // LoadSensorMeasurementIDTask checks the ID against.
                _sensormeasurementslist = SensorMeasurementsSelectionList.SelectedItem.SensorMeasurementsList;
                // Measurement is used without a null check, so this job needs it set.
                if (Measurement.TimeSeries.ContainsKey(Sensor.SensorID))
                {
                    TimeSeries = Measurement.TimeSeries[Sensor.SensorID];
                    // The stored series' time span is used as the progress range only when the
                    // selected measurement is marked NoChanges.
                    if (SensorMeasurementsSelectionList.SelectedItem.SensorMeasurementsList.SelectedSensorMeasurement.Mode ==
                              UndoRedoModes.NoChanges)
                        SetDataProgress(TimeSeries);
                }

                #endregion
            }
            else
            {
                AddError(CommunicationTaskErrors.NoSensorFound);
                return false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Builds the key list that ReadMeasurementParametersTask will read from the device. The
        /// values are filled in by that later step. A list already present is kept and added to.
        /// </summary>
        private bool CreateMeasurementParameters(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            if (MeasurementParameters == null)
                MeasurementParameters = new TQParametersList();

            // Label
            MeasurementParameters.Add((byte)TQProtocolParameters.Label);
            // DeviceID
            MeasurementParameters.Add((byte)TQProtocolParameters.DeviceID);
            // Fluorescence
            MeasurementParameters.Add((byte)TQProtocolParameters.FluorescenceType);
            // StationID
            MeasurementParameters.Add((byte)TQProtocolParameters.StationID);
            // Location
            MeasurementParameters.Add((byte)TQProtocolParameters.Station_Location);
            // Water
            MeasurementParameters.Add((byte)TQProtocolParameters.Station_Water);
            // Observer
            MeasurementParameters.Add((byte)TQProtocolParameters.Observer);
            // Eingabemenge
            MeasurementParameters.Add((byte)TQProtocolParameters.TracerInputAmount);
            // Eingabeort
            MeasurementParameters.Add((byte)TQProtocolParameters.InputSite);
            // Fließstrecke
            MeasurementParameters.Add((byte)TQProtocolParameters.DissolutionDistance);
            // Wasserstand
            MeasurementParameters.Add((byte)TQProtocolParameters.WaterLevel);
            // CalibrationID
            MeasurementParameters.Add((byte)TQProtocolParameters.CalibrationID);
            // Coefficient
            MeasurementParameters.Add((byte)TQProtocolParameters.Coefficient);

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Compares each value read from the device with the stored sensor, station and calibration
        /// data. A differing value is applied to the stored object and its earlier value is kept
        /// through AddDummy, and an equal value has its key removed. MeasurementParameters
        /// therefore ends up holding only changes. A sensor-type or tracer-type conflict ends the
        /// step with false, and values handled before that point stay applied.
        /// </summary>
        private bool UpdateMeasurementParameters(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            byte key;

            #region Sensor

            if (Sensor != null)
            {
                // Sensor: SensorMeasurementMode
                if (Measurement.MeasurementSetup.TQMeasurementMode != TQMeasurementMode)
                {
                    if (Measurement.MeasurementSetup.TQMeasurementMode == TQMeasurementModes.None) // Ersteinstellung
                    {
                        Sensor.TQMeasurementMode = TQMeasurementMode;
                    }
                    else
                    {
                        AddError(CommunicationTaskErrors.Sensor);
                        AddWarning(CommunicationWarnings.SensorTypeWrong);
                        return false;
                    }
                }
                else
                {
                    if (Sensor.TQMeasurementMode != TQMeasurementMode)
                        Sensor.TQMeasurementMode = TQMeasurementMode;
                }

                // Sensor: Label
                key = (byte) TQProtocolParameters.Label;
                // Every key below follows the same pattern. If the key is present and its value
                // differs, the old value goes in through AddDummy and the new one is applied. If
                // it is present and equal, the key is removed. If it is absent, nothing happens.
                if (MeasurementParameters.ContainsKey(key))
                {
                    if (Sensor.Label != MeasurementParameters[key])
                    {
                        MeasurementParameters.AddDummy(key, Sensor.Label);
                        Sensor.Label = MeasurementParameters[key];
                    }
                    else
                        MeasurementParameters.Remove(key);
                }

                // Sensor: DeviceAddress
                key = (byte) TQProtocolParameters.Address;
                // Acts only when Address is among the keys read. CreateMeasurementParameters does
                // not add it itself.
                if (MeasurementParameters.ContainsKey(key))
                {
                    if (Sensor.DeviceAddress != MeasurementParameters[key])
                    {
                        MeasurementParameters.AddDummy(key, Sensor.DeviceAddress);
                        Sensor.DeviceAddress = MeasurementParameters[key];
                    }
                    else
                        MeasurementParameters.Remove(key);
                }

                // Sensor: DeviceID
                key = (byte) TQProtocolParameters.DeviceID;
                if (MeasurementParameters.ContainsKey(key))
                {
                    // IDs are compared as numbers, and the earlier value is kept as hex text, the
                    // same form the device sends.
                    var deviceid = ValueHelper.HexStrToUInt(MeasurementParameters[key]);
                    if (Sensor.DeviceID != deviceid)
                    {
                        MeasurementParameters.AddDummy(key, XmlHelper.UIntToHexXml(Sensor.DeviceID));
                        Sensor.DeviceID = deviceid;
                    }
                    else
                        MeasurementParameters.Remove(key);
                }

                // Sensor: FluoriscencMode
                key = (byte) TQProtocolParameters.FluorescenceType;
                if (MeasurementParameters.ContainsKey(key))
                {
                    // The mode is taken from the device before any comparison, so
                    // TQFluorescenceMode changes even when the step then fails. When a tracer
                    // measurement is being added, a calibration setup with a different mode that
                    // is not None stops the step with TracerTypeWrong.
                    TQFluorescenceMode = TQProtocolHelpers.FluorescenceType(MeasurementParameters[key], TQMeasurementModes.Tracer);
                    if (TQMeasurementMode == TQMeasurementModes.Tracer && Job == CommunicationJobs.DataAddSensorMeasurement)
                    {
                        if ((Measurement.MeasurementSetup.CalibrationSetup.FluorescenceMode != TQFluorescenceModes.None) &&
                            (Measurement.MeasurementSetup.CalibrationSetup.FluorescenceMode != TQFluorescenceMode))
                        {
                            AddError(CommunicationTaskErrors.Sensor);
                            AddWarning(CommunicationWarnings.TracerTypeWrong);
                            return false;
                        }
                    }
                    if (Sensor.FluorescenceMode != TQFluorescenceMode)
                    {
                        MeasurementParameters.AddDummy(key, XmlHelper.EnumToXml<TQFluorescenceModes>(Sensor.FluorescenceMode));
                        Sensor.FluorescenceMode = TQFluorescenceMode;
                    }
                    else
                        MeasurementParameters.Remove(key);
                }
            }

            #endregion

            #region SensorMeasurement

            if (Measurement != null)
            {
                // Station, observer and input values are taken from the device only while the
                // measurement has no sensor calibrations yet.
                if (Measurement.SensorCalibrations.Count < 1)
                {
                    #region Station

                    // StationID
                    key = (byte) TQProtocolParameters.StationID;
                    if (MeasurementParameters.ContainsKey(key))
                    {
                        if (Measurement.MeasurementSetup.Station.StationID != MeasurementParameters[key])
                        {
                            // Folder is read before and after the StationID assignment. If the
                            // assignment changed it, the new folder is added as a parameter of its
                            // own, next to the changed ID.
                            var folder = Measurement.MeasurementSetup.Station.Folder;
                            MeasurementParameters.AddDummy(key, Measurement.MeasurementSetup.Station.StationID);
                            Measurement.MeasurementSetup.Station.StationID = MeasurementParameters[key];
                            // Detailsdaten holen
                            if (folder != Measurement.MeasurementSetup.Station.Folder)
                            {
                                MeasurementParameters.Add((byte) TQProtocolParameters.Station_Folder, Measurement.MeasurementSetup.Station.Folder);
                            }
                        }
                        else
                            MeasurementParameters.Remove(key);
                    }

                    // Location
                    key = (byte) TQProtocolParameters.Station_Location;
                    if (MeasurementParameters.ContainsKey(key))
                    {
                        if (Measurement.MeasurementSetup.Station.Location != MeasurementParameters[key])
                        {
                            var folder = Measurement.MeasurementSetup.Station.Folder;
                            MeasurementParameters.AddDummy(key, Measurement.MeasurementSetup.Station.Location);
                            Measurement.MeasurementSetup.Station.Location = MeasurementParameters[key];
                            // Detailsdaten holen
                            if (folder != Measurement.MeasurementSetup.Station.Folder)
                            {
                                MeasurementParameters.Add((byte) TQProtocolParameters.Station_Folder, Measurement.MeasurementSetup.Station.Folder);
                            }
                        }
                        else
                            MeasurementParameters.Remove(key);
                    }

                    // Water
                    key = (byte) TQProtocolParameters.Station_Water;
                    if (MeasurementParameters.ContainsKey(key))
                    {
                        if (Measurement.MeasurementSetup.Station.Water != MeasurementParameters[key])
                        {
                            MeasurementParameters.AddDummy(key, Measurement.MeasurementSetup.Station.Water);
                            Measurement.MeasurementSetup.Station.Water = MeasurementParameters[key];
                        }
                        else
                            MeasurementParameters.Remove(key);
                    }

                    // Observer
                    key = (byte) TQProtocolParameters.Observer;
                    if (MeasurementParameters.ContainsKey(key))
                    {
                        if (Measurement.MeasurementSetup.Observer != MeasurementParameters[key])
                        {
                            MeasurementParameters.AddDummy(key, Measurement.MeasurementSetup.Observer);
                            Measurement.MeasurementSetup.Observer = MeasurementParameters[key];
                        }
                        else
                            MeasurementParameters.Remove(key);
                    }

                    // TracerInputAmount
                    key = (byte) TQProtocolParameters.TracerInputAmount;
                    if (MeasurementParameters.ContainsKey(key))
                    {
                        // Parsed with NaN as the fallback. NaN compares unequal to every number
                        // and to NaN itself, so unparseable text always counts as a change and is
                        // stored as NaN.
                        var value = ValueHelper.DecimalStringToFloat(MeasurementParameters[key], double.NaN);
                        if (Measurement.MeasurementSetup.TracerInputAmount != value)
                        {
                            MeasurementParameters.AddDummy(key, XmlHelper.FloatToXml(Measurement.MeasurementSetup.TracerInputAmount));
                            Measurement.MeasurementSetup.TracerInputAmount = value;
                        }
                        else
                            MeasurementParameters.Remove(key);
                    }

                    // InputSite
                    key = (byte) TQProtocolParameters.InputSite;
                    if (MeasurementParameters.ContainsKey(key))
                    {
                        if (Measurement.MeasurementSetup.InputSite != MeasurementParameters[key])
                        {
                            MeasurementParameters.AddDummy(key, Measurement.MeasurementSetup.InputSite);
                            Measurement.MeasurementSetup.InputSite = MeasurementParameters[key];
                        }
                        else
                            MeasurementParameters.Remove(key);
                    }

                    // DissolutionDistance
                    key = (byte) TQProtocolParameters.DissolutionDistance;
                    if (MeasurementParameters.ContainsKey(key))
                    {
                        var value = ValueHelper.DecimalStringToFloat(MeasurementParameters[key], double.NaN);
                        if (Measurement.MeasurementSetup.DissolutionDistance != value)
                        {
                            MeasurementParameters.AddDummy(key, XmlHelper.FloatToXml(Measurement.MeasurementSetup.DissolutionDistance));
                            Measurement.MeasurementSetup.DissolutionDistance = value;
                        }
                        else
                            MeasurementParameters.Remove(key);
                    }

                    // WaterLevel
                    key = (byte) TQProtocolParameters.WaterLevel;
                    if (MeasurementParameters.ContainsKey(key))
                    {
                        var value = ValueHelper.DecimalStringToFloat(MeasurementParameters[key], double.NaN);
                        if (Measurement.MeasurementSetup.WaterLevel != value)
                        {
                            MeasurementParameters.AddDummy(key, XmlHelper.FloatToXml(Measurement.MeasurementSetup.WaterLevel));
                            Measurement.MeasurementSetup.WaterLevel = value;
                        }
                        else
                            MeasurementParameters.Remove(key);
                    }

                    #endregion
                }

                if (Sensor != null)
                {
                    // CalibrationID
                    key = (byte) TQProtocolParameters.CalibrationID;
                    if (MeasurementParameters.ContainsKey(key))
                    {
                        var calibrationid = ValueHelper.HexStrToUInt(MeasurementParameters[key]);
                        // An ID of uint.MaxValue drops the calibration with a warning. The
                        // calibration blocks below then do nothing, because SensorCalibration is
                        // null.
                        if (calibrationid == uint.MaxValue)
                        {
                            SensorCalibration = null;
                            AddWarning(CommunicationWarnings.SensorCalibrationIDInvalid);
                        }
                        else if (Measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(Sensor.SensorID))
                        {
                            SensorCalibration = Measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[Sensor.SensorID];
                            SensorCalibration.CalibrationID = calibrationid;
                        }
                        else
                        {
                            SensorCalibration = new TQSensorCalibrationObject
                            {
                                TQMeasurementMode = Sensor.TQMeasurementMode,
                                CalibrationID = calibrationid
                            };
                        }
                    }

                    if (SensorCalibration != null)
                    {
                        // SensorCalibration CalibrationID
                        key = (byte) TQProtocolParameters.CalibrationID;
                        if (MeasurementParameters.ContainsKey(key))
                        {
                            var value = ValueHelper.HexStrToUInt(MeasurementParameters[key]);
                            if (SensorCalibration.CalibrationID != value)
                            {
                                MeasurementParameters.AddDummy(key, XmlHelper.UIntToHexXml(SensorCalibration.CalibrationID));
                                SensorCalibration.CalibrationID = value;
                            }
                            else
                                MeasurementParameters.Remove(key);
                        }

                        // SensorCalibration Coefficient
                        key = (byte) TQProtocolParameters.Coefficient;
                        if (MeasurementParameters.ContainsKey(key))
                        {
                            var value = ValueHelper.DecimalStringToFloat(MeasurementParameters[key], double.NaN);
                            if (SensorCalibration.Coefficient != value)
                            {
                                MeasurementParameters.AddDummy(key, XmlHelper.FloatToXml(SensorCalibration.Coefficient));
                                SensorCalibration.Coefficient = value;
                            }
                            else
                                MeasurementParameters.Remove(key);
                        }
                    }
                }
            }

            #endregion

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Turns the import into one undo command. Depending on the selected measurement's Mode, it
        /// adds mode, creation time and station details to MeasurementParameters. It builds
        /// CalibrationParameters when a calibration is present, then adds a TQAddSensorMeasurement
        /// command with a copy of _adjustlist. The finally block clears _adjustlist on every path.
        /// The step returns true even when no command was added.
        /// </summary>
        private bool AddUpdateSensorMeasurement(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;
            try
            {
                var result = true;
                // InsertItem adds measurement-level values. NoChanges adds a command only when
                // streamed values differed, and None adds no command. AddItem and ReplaceItem keep
                // result true and add the command without further entries.
                switch (SensorMeasurementsSelectionList.SelectedItem.SensorMeasurementsList.SelectedSensorMeasurement.Mode)
                {
                    case UndoRedoModes.InsertItem:
                        if (MeasurementParameters != null)
                        {
                            // Each pair records the measurement's current value through AddDummy
                            // and the value for the imported measurement through Add.
                            MeasurementParameters.AddDummy((byte) TQProtocolParameters.MeasurementMode,
                                XmlHelper.EnumToXml<TQMeasurementModes>(Measurement.MeasurementSetup.TQMeasurementMode));
                            MeasurementParameters.Add((byte) TQProtocolParameters.MeasurementMode, XmlHelper.EnumToXml<TQMeasurementModes>(TQMeasurementMode));
                            MeasurementParameters.AddDummy((byte) TQProtocolParameters.CreationTime,
                                XmlHelper.DateTimeToXml(Measurement.CreationTime));
                            MeasurementParameters.Add((byte) TQProtocolParameters.CreationTime, XmlHelper.DateTimeToXml(DateTime));
                            // When the station ID is known in the database and its location
                            // matches, site, coordinates, picture and comment are taken from the
                            // database entry. The folder is taken only when an earlier-folder
                            // entry exists. Otherwise the details are reset below.
                            if (DatabaseListModel.Instance.StationsList.StationObjects
                                .ContainsKey(Measurement.MeasurementSetup.Station.StationID)
                                && DatabaseListModel.Instance.StationsList.StationObjects[Measurement.MeasurementSetup.Station.StationID].Location
                                    .Equals(Measurement.MeasurementSetup.Station.Location))
                            {
                                if (Measurement.MeasurementSetup.Station.Site != DatabaseListModel.Instance.StationsList.StationObjects[Measurement.MeasurementSetup.Station.StationID].Site)
                                {
                                    MeasurementParameters.AddDummy((byte) TQProtocolParameters.Station_Site, Measurement.MeasurementSetup.Station.Site);
                                    MeasurementParameters.Add((byte) TQProtocolParameters.Station_Site, DatabaseListModel.Instance.StationsList.StationObjects[Measurement.MeasurementSetup.Station.StationID].Site);
                                }
                                if(MeasurementParameters.ContainsDummyKey((byte) TQProtocolParameters.Station_Folder))
                                    MeasurementParameters.Add((byte) TQProtocolParameters.Station_Folder, DatabaseListModel.Instance.StationsList.StationObjects[Measurement.MeasurementSetup.Station.StationID].Folder);
                                if (Measurement.MeasurementSetup.Station.Latitude != DatabaseListModel.Instance.StationsList.StationObjects[Measurement.MeasurementSetup.Station.StationID].Latitude)
                                {
                                    MeasurementParameters.AddDummy((byte) TQProtocolParameters.Station_Latitude,
                                        XmlHelper.FloatToXml(Measurement.MeasurementSetup.Station.Latitude));
                                    MeasurementParameters.Add((byte) TQProtocolParameters.Station_Latitude, DatabaseListModel.Instance.StationsList.StationObjects[Measurement.MeasurementSetup.Station.StationID].Latitude);
                                }
                                if (Measurement.MeasurementSetup.Station.Longitude != DatabaseListModel.Instance.StationsList.StationObjects[Measurement.MeasurementSetup.Station.StationID].Longitude)
                                {
                                    MeasurementParameters.Add((byte) TQProtocolParameters.Station_Longitude, DatabaseListModel.Instance.StationsList.StationObjects[Measurement.MeasurementSetup.Station.StationID].Longitude);
                                    MeasurementParameters.AddDummy((byte) TQProtocolParameters.Station_Longitude,
                                        XmlHelper.FloatToXml(Measurement.MeasurementSetup.Station.Longitude));
                                }
                                if (Measurement.MeasurementSetup.Station.Picture != DatabaseListModel.Instance.StationsList.StationObjects[Measurement.MeasurementSetup.Station.StationID].Picture)
                                {
                                    MeasurementParameters.AddDummy((byte) TQProtocolParameters.Station_Picture, Measurement.MeasurementSetup.Station.Picture);
                                    MeasurementParameters.Add((byte) TQProtocolParameters.Station_Picture, DatabaseListModel.Instance.StationsList.StationObjects[Measurement.MeasurementSetup.Station.StationID].Picture);
                                }
                                if (Measurement.MeasurementSetup.Station.Comment != DatabaseListModel.Instance.StationsList.StationObjects[Measurement.MeasurementSetup.Station.StationID].Comment)
                                {
                                    MeasurementParameters.AddDummy((byte) TQProtocolParameters.Station_Comment, Measurement.MeasurementSetup.Station.Comment);
                                    MeasurementParameters.Add((byte) TQProtocolParameters.Station_Comment, DatabaseListModel.Instance.StationsList.StationObjects[Measurement.MeasurementSetup.Station.StationID].Comment);
                                }
                            }
                            else
                            {
                                // Without a matching database station, set values are replaced by
                                // empty strings and NaN coordinates, each recorded with its
                                // earlier value.
                                if (Measurement.MeasurementSetup.Station.Site != string.Empty)
                                {
                                    MeasurementParameters.AddDummy((byte) TQProtocolParameters.Station_Site, Measurement.MeasurementSetup.Station.Site);
                                    MeasurementParameters.Add((byte) TQProtocolParameters.Station_Site, string.Empty);
                                }
                                if (MeasurementParameters.ContainsKey((byte) TQProtocolParameters.Station_Folder))
                                    MeasurementParameters.AddDummy((byte) TQProtocolParameters.Station_Folder, string.Empty);
                                if (!double.IsNaN(Measurement.MeasurementSetup.Station.Latitude))
                                {
                                    MeasurementParameters.AddDummy((byte) TQProtocolParameters.Station_Latitude,
                                        XmlHelper.FloatToXml(Measurement.MeasurementSetup.Station.Latitude));
                                    MeasurementParameters.Add((byte) TQProtocolParameters.Station_Latitude, double.NaN);
                                }
                                if (!double.IsNaN(Measurement.MeasurementSetup.Station.Longitude))
                                {
                                    MeasurementParameters.AddDummy((byte) TQProtocolParameters.Station_Longitude,
                                        XmlHelper.FloatToXml(Measurement.MeasurementSetup.Station.Longitude));
                                    MeasurementParameters.Add((byte) TQProtocolParameters.Station_Longitude, double.NaN);
                                }
                                if (Measurement.MeasurementSetup.Station.Picture != string.Empty)
                                {
                                    MeasurementParameters.AddDummy((byte) TQProtocolParameters.Station_Picture, Measurement.MeasurementSetup.Station.Picture);
                                    MeasurementParameters.Add((byte) TQProtocolParameters.Station_Picture, string.Empty);
                                }
                                if (Measurement.MeasurementSetup.Station.Comment != string.Empty)
                                {
                                    MeasurementParameters.AddDummy((byte) TQProtocolParameters.Station_Comment, Measurement.MeasurementSetup.Station.Comment);
                                    MeasurementParameters.Add((byte) TQProtocolParameters.Station_Comment, string.Empty);
                                }
                            }
                        }
                        break;
                    case UndoRedoModes.NoChanges:
                        // A measurement that is already stored yields a command only when some
                        // streamed value differed.
                        result = _adjustlist.Count > 0;
                        break;
                    case UndoRedoModes.None:
                        result = false;
                        break;
                }
                // Calibration data is recorded only for a newly inserted or replaced measurement.
                if (SensorCalibration != null)
                {
                    switch (SensorMeasurementsSelectionList.SelectedItem.SensorMeasurementsList.SelectedSensorMeasurement.Mode)
                    {
                        case UndoRedoModes.InsertItem:
                        case UndoRedoModes.ReplaceItem:
                            if (CalibrationParameters == null)
                                CalibrationParameters = new TQParametersList();

                            // MeasurementMode
                            CalibrationParameters.Add((byte)TQProtocolParameters.MeasurementMode, XmlHelper.EnumToXml<TQMeasurementModes>(TQMeasurementMode));
                            // Every calibration field is always added with its new value. The
                            // AddDummy entry with the setup's earlier value is added only when the
                            // two differ.
                            if (Measurement.MeasurementSetup.TQMeasurementMode != TQMeasurementMode)
                            {
                                CalibrationParameters.AddDummy((byte)TQProtocolParameters.MeasurementMode, XmlHelper.EnumToXml<TQMeasurementModes>(Measurement.MeasurementSetup.TQMeasurementMode));
                            }

                            // CreationTime
                            CalibrationParameters.Add((byte)TQProtocolParameters.CreationTime, XmlHelper.DateTimeToXml(SensorCalibration.CreationTime));
                            if (Measurement.MeasurementSetup.CalibrationSetup.CreationTime != SensorCalibration.CreationTime)
                            {
                                CalibrationParameters.AddDummy((byte)TQProtocolParameters.CreationTime, XmlHelper.DateTimeToXml(Measurement.MeasurementSetup.CalibrationSetup.CreationTime));
                            }

                            // InitialVolume
                            CalibrationParameters.Add((byte)TQProtocolParameters.InitialVolume, SensorCalibration.CalibrationParam.InitialVolume);
                            if (Measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.InitialVolume != SensorCalibration.CalibrationParam.InitialVolume)
                            {
                                CalibrationParameters.AddDummy((byte)TQProtocolParameters.InitialVolume, XmlHelper.FloatToXml(Measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.InitialVolume));
                            }

                            // AdditionVolume
                            CalibrationParameters.Add((byte)TQProtocolParameters.AdditionVolume, SensorCalibration.CalibrationParam.AdditionVolume);
                            if (Measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.AdditionVolume != SensorCalibration.CalibrationParam.AdditionVolume)
                            {
                                CalibrationParameters.AddDummy((byte)TQProtocolParameters.AdditionVolume, XmlHelper.FloatToXml(Measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.AdditionVolume));
                            }

                            // AdditionConcentration
                            CalibrationParameters.Add((byte)TQProtocolParameters.AdditionConcentration, SensorCalibration.CalibrationParam.AdditionConcentration, TQMeasurementMode);
                            if (Measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.AdditionConcentration != SensorCalibration.CalibrationParam.AdditionConcentration)
                            {
                                CalibrationParameters.AddDummy((byte)TQProtocolParameters.AdditionConcentration, XmlHelper.FloatToXml(Measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.AdditionConcentration));
                            }

                            // CalculationType
                            CalibrationParameters.Add((byte)TQProtocolParameters.CalculationType, XmlHelper.EnumToXml<TQCalibrationCalculationTypes>(SensorCalibration.CalibrationParam.CalculationType));
                            if (Measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.CalculationType != SensorCalibration.CalibrationParam.CalculationType)
                            {
                                CalibrationParameters.AddDummy((byte)TQProtocolParameters.CalculationType, XmlHelper.EnumToXml<TQCalibrationCalculationTypes>(Measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.CalculationType));
                            }

                            // CalibrationStation StationID
                            CalibrationParameters.Add((byte)TQProtocolParameters.StationID, SensorCalibration.Station.StationID);
                            if (Measurement.MeasurementSetup.CalibrationSetup.Station.StationID != SensorCalibration.Station.StationID)
                            {
                                CalibrationParameters.AddDummy((byte)TQProtocolParameters.StationID, Measurement.MeasurementSetup.CalibrationSetup.Station.StationID);
                            }

                            // The calibration's station details come from the measurement's own
                            // station when both have the same ID. Otherwise they come from the
                            // database entry for the calibration's station, and failing that they
                            // are set empty or NaN.
                            if (Measurement.MeasurementSetup.Station.StationID.Equals(SensorCalibration.Station.StationID))
                            {
                                // Location
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Location, Measurement.MeasurementSetup.Station.Location);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Location != Measurement.MeasurementSetup.Station.Location)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Location, Measurement.MeasurementSetup.CalibrationSetup.Station.Location);
                                }

                                // Water
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Water, Measurement.MeasurementSetup.Station.Water);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Water != Measurement.MeasurementSetup.Station.Water)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Water, Measurement.MeasurementSetup.CalibrationSetup.Station.Water);
                                }

                                // Site
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Site, Measurement.MeasurementSetup.Station.Site);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Site != Measurement.MeasurementSetup.Station.Site)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Site, Measurement.MeasurementSetup.CalibrationSetup.Station.Site);
                                }

                                // Folder
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Folder, Measurement.MeasurementSetup.Station.Folder);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Folder != Measurement.MeasurementSetup.Station.Folder)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Folder, Measurement.MeasurementSetup.CalibrationSetup.Station.Folder);
                                }

                                // Latitude
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Latitude, Measurement.MeasurementSetup.Station.Latitude);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Latitude != Measurement.MeasurementSetup.Station.Latitude)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Latitude, XmlHelper.FloatToXml(Measurement.MeasurementSetup.CalibrationSetup.Station.Latitude));
                                }

                                // Longitude
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Longitude, Measurement.MeasurementSetup.Station.Longitude);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Longitude != Measurement.MeasurementSetup.Station.Longitude)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Longitude, XmlHelper.FloatToXml(Measurement.MeasurementSetup.CalibrationSetup.Station.Longitude));
                                }

                                // Picture
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Picture, Measurement.MeasurementSetup.Station.Picture);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Picture != Measurement.MeasurementSetup.Station.Picture)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Picture, Measurement.MeasurementSetup.CalibrationSetup.Station.Picture);
                                }

                                // Comment
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Comment, Measurement.MeasurementSetup.Station.Comment);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Comment != Measurement.MeasurementSetup.Station.Comment)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Comment, Measurement.MeasurementSetup.CalibrationSetup.Station.Comment);
                                }
                            }
                            else if (DatabaseListModel.Instance.StationsList.StationObjects.ContainsKey(SensorCalibration.Station.StationID))
                            {
                                // Location
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Location,
                                    DatabaseListModel.Instance.StationsList.StationObjects[SensorCalibration.Station.StationID].Location);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Location != DatabaseListModel.Instance.StationsList.StationObjects[SensorCalibration.Station.StationID].Location)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Location, Measurement.MeasurementSetup.CalibrationSetup.Station.Location);
                                }

                                // Water
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Water, DatabaseListModel.Instance.StationsList.StationObjects[SensorCalibration.Station.StationID].Water);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Water != DatabaseListModel.Instance.StationsList.StationObjects[SensorCalibration.Station.StationID].Water)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Water, Measurement.MeasurementSetup.CalibrationSetup.Station.Water);
                                }

                                // Site
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Site, DatabaseListModel.Instance.StationsList.StationObjects[SensorCalibration.Station.StationID].Site);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Site != DatabaseListModel.Instance.StationsList.StationObjects[SensorCalibration.Station.StationID].Site)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Site, Measurement.MeasurementSetup.CalibrationSetup.Station.Site);
                                }

                                // Folder
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Folder, DatabaseListModel.Instance.StationsList.StationObjects[SensorCalibration.Station.StationID].Folder);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Folder != DatabaseListModel.Instance.StationsList.StationObjects[SensorCalibration.Station.StationID].Folder)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Folder, Measurement.MeasurementSetup.CalibrationSetup.Station.Folder);
                                }

                                // Latitude
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Latitude, DatabaseListModel.Instance.StationsList.StationObjects[SensorCalibration.Station.StationID].Latitude);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Latitude != DatabaseListModel.Instance.StationsList.StationObjects[SensorCalibration.Station.StationID].Latitude)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Latitude, XmlHelper.FloatToXml(Measurement.MeasurementSetup.CalibrationSetup.Station.Latitude));
                                }

                                // Longitude
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Longitude, DatabaseListModel.Instance.StationsList.StationObjects[SensorCalibration.Station.StationID].Longitude);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Longitude != DatabaseListModel.Instance.StationsList.StationObjects[SensorCalibration.Station.StationID].Longitude)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Longitude, XmlHelper.FloatToXml(Measurement.MeasurementSetup.CalibrationSetup.Station.Longitude));
                                }

                                // Picture
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Picture, DatabaseListModel.Instance.StationsList.StationObjects[SensorCalibration.Station.StationID].Picture);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Picture != DatabaseListModel.Instance.StationsList.StationObjects[SensorCalibration.Station.StationID].Picture)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Picture, Measurement.MeasurementSetup.CalibrationSetup.Station.Picture);
                                }

                                // Comment
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Comment, DatabaseListModel.Instance.StationsList.StationObjects[SensorCalibration.Station.StationID].Comment);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Comment != DatabaseListModel.Instance.StationsList.StationObjects[SensorCalibration.Station.StationID].Comment)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Comment, Measurement.MeasurementSetup.CalibrationSetup.Station.Comment);
                                }
                            }
                            else
                            {
                                // Location
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Location, string.Empty);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Location != string.Empty)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Location, Measurement.MeasurementSetup.CalibrationSetup.Station.Location);
                                }

                                // Water
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Water, string.Empty);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Water != string.Empty)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Water, Measurement.MeasurementSetup.CalibrationSetup.Station.Water);
                                }

                                // Site
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Site, string.Empty);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Site != string.Empty)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Site, Measurement.MeasurementSetup.CalibrationSetup.Station.Site);
                                }

                                // Folder
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Folder, string.Empty);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Folder != string.Empty)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Folder, Measurement.MeasurementSetup.CalibrationSetup.Station.Folder);
                                }

                                // Latitude
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Latitude, double.NaN);
                                if (!double.IsNaN(Measurement.MeasurementSetup.CalibrationSetup.Station.Latitude))
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Latitude, XmlHelper.FloatToXml(Measurement.MeasurementSetup.CalibrationSetup.Station.Latitude));
                                }

                                // Longitude
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Longitude, double.NaN);
                                if (!double.IsNaN(Measurement.MeasurementSetup.CalibrationSetup.Station.Longitude))
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Longitude, XmlHelper.FloatToXml(Measurement.MeasurementSetup.CalibrationSetup.Station.Longitude));
                                }

                                // Picture
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Picture, string.Empty);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Picture != string.Empty)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Picture, Measurement.MeasurementSetup.CalibrationSetup.Station.Picture);
                                }

                                // Comment
                                CalibrationParameters.Add((byte)TQProtocolParameters.Station_Comment, string.Empty);
                                if (Measurement.MeasurementSetup.CalibrationSetup.Station.Comment != string.Empty)
                                {
                                    CalibrationParameters.AddDummy((byte)TQProtocolParameters.Station_Comment, Measurement.MeasurementSetup.CalibrationSetup.Station.Comment);
                                }
                            }
                            break;
                    }
                }

                // The list is copied here because the finally block clears _adjustlist right
                // after.
                if (result)
                    Measurement.UndoRedo.AddCommand(
                        new TQAddSensorMeasurement(
                            SensorMeasurementsSelectionList.SelectedItem.SensorMeasurementsList.SelectedSensorMeasurement.Mode,
                            Measurement, SensorCalibration, Sensor, TQMeasurementMode, DateTime, SensorMeasurementID,
                            MeasurementParameters, CalibrationParameters, new List<Tuple<UndoRedoModes, TQMeasurementValueObject>>(_adjustlist)));
            }
            finally
            {
                _adjustlist.Clear();
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Parses the reply to 'c' into SensorCalibration. The creation time comes from the
        /// timestamp fields and the ID from field 3. Field 9 must equal the number of additions
        /// minus one; with one addition recorded it must read 0. A count mismatch records
        /// Undefined, but the step still returns true.
        /// </summary>
        private bool CheckCalibrationInfo(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;
 
             var response = Protocol.Response;
 
             if (response == null)
                 return false;
 
             var parts = response.Split('|');
 
             // Index 0: Adresse
             if (parts.Length > 0)
             { 
                 var address = parts[0];
                 if (ProtocolTQ.Address != address)
                 { 
                     AddError(CommunicationTaskErrors.Undefined);
                     return false;
                 }
             }

            // Kalibrierung

            // Index 2: CreationTime
            if (parts.Length > 2)
            {
                SensorCalibration.CreationTime = TQProtocolHelpers.TimeStampOfResponse(parts, TQProtocolStringTypes.Calibration);
            }

            // Index 3: CalibrationID
            if (parts.Length > 3)
            {
                SensorCalibration.CalibrationID = ValueHelper.HexStrToUInt(parts[3]);
            }

            // Index 9: Anzahl Additionen
            if (parts.Length > 9)
            {
                if (ValueHelper.StrToByte(parts[9]) != (SensorCalibration.Additions.Count - 1))
                {
                    AddError(CommunicationTaskErrors.Undefined);
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Applies the reply to 'z'. Field 1 must be the index of the newest addition,
        /// Additions.Count - 1. The reported value and temperature overwrite the last entries of
        /// Values and Temperatures, so both lists must already hold at least one entry.
        /// </summary>
        private bool UpdateCalibrationAddition(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            var response = Protocol.Response;

            if (response == null)
                return false;

            var parts = response.Split('|');

            // Index 1: Additionsnummer
            if (parts.Length > 1)
            {
                if (ValueHelper.StrToByte(parts[1]) != (SensorCalibration.Additions.Count -1))
                {
                    AddError(CommunicationTaskErrors.Undefined);
                }
            }

            // Index 2: Hauptwert
            if (parts.Length > 2)
            {
                var mainvalue = TQProtocolHelpers.BaseValueOfResponse(parts, SensorCalibration.TQMeasurementMode, TQProtocolStringTypes.Addition);
                SensorCalibration.Values[SensorCalibration.Values.Count - 1] = mainvalue;
            }

            // Index 3: Nebenwert Temperatur
            if (parts.Length > 3)
            {
                var mainvalue = TQProtocolHelpers.BaseTemperatureOfResponse(parts, TQProtocolStringTypes.Addition);
                SensorCalibration.Temperatures[SensorCalibration.Temperatures.Count - 1] = mainvalue;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Asynchronous step slots awaited by RunTasks. Each handler gets the job's token and the
        /// progress reporter.
        /// </summary>
        private event ControllerTaskEvent CheckPermissionBluetoothTaskEvent;
        private event ControllerTaskEvent ScanTaskEvent;
        private event ControllerTaskEvent AfterScanTaskEvent;
        private event ControllerTaskEvent ConfirmScanTaskEvent;
        private event ControllerTaskEvent GetInfoTaskEvent;
        private event ControllerTaskEvent FirstTaskEvent;
        private event ControllerTaskEvent Perform1TaskEvent;
        private event ControllerTaskEvent Perform2TaskEvent;
        private event ControllerTaskEvent Perform3TaskEvent;
        private event ControllerTaskEvent Perform4TaskEvent;
        private event ControllerTaskEvent Perform5TaskEvent;

        private event ControllerTaskEvent OpenConnectionTaskEvent;
        private event ControllerTaskEvent CloseConnectionTaskEvent;

        /// <summary>
        /// After the base class opens the connection, ProtocolTQ switches to the stream wrapper
        /// held by ConnectionObject.Instance. Later requests therefore use the newly opened stream,
        /// not the one given to the constructor.
        /// </summary>
        public override async Task<bool> OpenConnectionTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (!await base.OpenConnectionTask(cancellationtoken, progress))
                return false;

            ProtocolTQ.StreamWrapper = ConnectionObject.Instance.StreamWrapper;

            return true;
        }

        /// <summary>
        /// Sends 'i' followed by the address, with wait time 2 and no retry. CheckInfo parses the
        /// reply afterwards. It is not filtered by CheckDeviceStatus, so it is sent in every device
        /// state.
        /// </summary>
        private async Task<bool> GetInfoTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressDeviceInfo") });

            var command = "i";
            var address = ProtocolTQ.Address;
            var trigger = TQProtocolConstants.TRIGGER;

            if (!await SendStringTriggeredTask(command, address, trigger, 0, cancellationtoken, progress))
                return false;

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sends 't' with the current local clock in the form 'yyyy-MM-dd|HH:mm:ss'. Here
        /// DateTime.Now is the static clock, not the DateTime property.
        /// </summary>
        private async Task<bool> SetTimeTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressDataDateTime") });

            var command = "t";
            var address = ProtocolTQ.Address;
            var datetimenow = DateTime.Now;
            var trigger = TQProtocolConstants.TRIGGER;

            // A command that the device state forbids is skipped, and the step still reports
            // success and progress.
            if (CheckDeviceStatus(command))
            {
                if (!await SendStringTriggeredTask(command, address, datetimenow, trigger, cancellationtoken, progress))
                    return false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sends 'b' with one retry. It is skipped in the quiet, pause and warning states.
        /// </summary>
        private async Task<bool> StartPushingTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressStartSensor") });

            var command = "b";
            var address = ProtocolTQ.Address;
            var trigger = TQProtocolConstants.TRIGGER;

            if(CheckDeviceStatus(command)) // Zustandsabfrage
            {
                if (!await SendStringTriggeredTask(command, address, trigger, 1, cancellationtoken, progress))
                    return false;
            }

            IncProgress(progress);
            return true;
        }

        private async Task<bool> StartMeasurementPushingDateTimeTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            return await StartMeasurementDateTimeTask(true, cancellationtoken, progress);
        }

        private async Task<bool> StartMeasurementQuietDateTimeTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            return await StartMeasurementDateTimeTask(false, cancellationtoken, progress);
        }

        /// <summary>
        /// Sends 's' when pushing and 'q' otherwise, together with the measurement start time from
        /// the DateTime property. The request reads command + address + '|' + the time in
        /// 'yyyy-MM-dd|HH:mm:ss'.
        /// </summary>
        private async Task<bool> StartMeasurementDateTimeTask(bool pushing, CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressStartMeasurement") });

            var command = pushing ? "s" : "q";
            var address = ProtocolTQ.Address;
            var trigger = TQProtocolConstants.TRIGGER;

            if (CheckDeviceStatus(command))
            {
                if (!await SendStringTriggeredTask(command, address, DateTime, trigger, cancellationtoken, progress))
                    return false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sends 'p' with one retry. CheckDeviceStatus never blocks it, and it is the first request
        /// sent to each device during a scan.
        /// </summary>
        private async Task<bool> StopTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            string progressinfo;
            if (Job == CommunicationJobs.DataAddSensorMeasurement)
                progressinfo = LngMng.GetString("ProgressScanDevices");
            else
                progressinfo = LngMng.GetString("ProgressStopSensor");

            progress.Report(new ProtocolProgress { Info = progressinfo });

            var command = "p";
            var address = ProtocolTQ.Address;
            var trigger = TQProtocolConstants.TRIGGER;

            if (!await SendStringTriggeredTask(command, address, trigger, 1, cancellationtoken, progress))
                return false;

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Writes each device parameter with a key below 155 as 'w' + address + '|' + two-digit key
        /// + value; key 3 with value 'X' at address 1 gives 'w1|03X'. Successful writes of label,
        /// address, radio channel or fluorescence type are mirrored into ProtocolTQ, so later
        /// requests and checks use them. Any other failed write ends the step with false.
        /// </summary>
        private async Task<bool> WriteParametersTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressSendCommandList") });

            var command = "w";
            var address = ProtocolTQ.Address;
            var trigger = TQProtocolConstants.TRIGGER;

            if (CheckDeviceStatus(command))
            {
                foreach (var kvp in WriteParameters.Parameters)
                {
                    if (kvp.Key < 155) // Nur Geräteparameter
                    {
                        if (!await SendStringTriggeredTask(command, address, kvp.Key, kvp.Value, trigger, cancellationtoken, progress))
                        {
                            // A failed address write is still accepted when the protocol flags
                            // include the device-number mismatch. The written value becomes the
                            // address for the remaining writes, and the mismatch flag and the
                            // frame error are cleared.
                            if (kvp.Key == (byte) TQProtocolParameters.Address)
                            {
                                if (ProtocolTQ.Error.HasFlag(ProtocolErrors.ResponseDeviceNumberWrong))
                                {
                                    //Neue Adresse erwarten
                                    address = kvp.Value;
                                    ProtocolTQ.Address = kvp.Value;
                                    ProtocolTQ.Error -= (int)ProtocolErrors.ResponseDeviceNumberWrong;
                                    if (Errors.HasFlag(CommunicationTaskErrors.ResponseFrameWrong))
                                        RemoveError(CommunicationTaskErrors.ResponseFrameWrong);
                                }
                                else
                                    return false;
                            }
                            else
                                return false;
                        }
                        else
                        {
                            switch (kvp.Key)
                            {
                                case (byte) TQProtocolParameters.Label:
                                    ProtocolTQ.Label = kvp.Value;
                                    break;
                                case (byte) TQProtocolParameters.Address:
                                    ProtocolTQ.Address = kvp.Value;
                                    break;
                                case (byte) TQProtocolParameters.RadioChannel:
                                    ProtocolTQ.RadioChannel = kvp.Value;
                                    break;
                                case (byte) TQProtocolParameters.FluorescenceType:
                                    ProtocolTQ.FluorescenceMode = TQProtocolHelpers.FluorescenceType(kvp.Value, ProtocolTQ.SensorType);
                                    break;
                            }
                        }
                    }
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Reads each requested key below 155 with 'v' + address + '|' + two-digit key. Every reply
        /// goes into a new ReadParameters and is parsed with TQMeasurementMode. The keys are copied
        /// first because the list they come from is replaced. If a read fails, the new list holds
        /// only the replies received so far.
        /// </summary>
        private async Task<bool> ReadParametersTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressSendCommandList") });

            var list = new List<byte>(ReadParameters.Parameters.Keys);
            ReadParameters = new TQParametersList();
            var command = "v";
            var address = ProtocolTQ.Address;
            var trigger = TQProtocolConstants.TRIGGER;

            if (CheckDeviceStatus(command))
            {
                foreach (var param in list)
                {
                    if (param < 155) // Nur Geräteparameter
                    {
                        if (!await SendStringTriggeredTask(command, address,
                            param, trigger, cancellationtoken, progress))
                            return false;
                        ReadParameters.Add(Protocol.Response, TQMeasurementMode);
                    }
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Works like ReadParametersTask, but each request also carries SensorMeasurementID in hex,
        /// so the device is asked about that measurement. Only keys below 155 are requested. The
        /// new list is filled from the replies in key order.
        /// </summary>
        private async Task<bool> ReadMeasurementParametersTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressSendCommandList"), IncMaxValue = 6 * BluetoothDevices.Count });

            var measurementparameters = new List<byte>(MeasurementParameters.Parameters.Keys);

            MeasurementParameters = new TQParametersList();

            var command = "v";
            var address = ProtocolTQ.Address;
            var trigger = TQProtocolConstants.TRIGGER;

            if (CheckDeviceStatus(command))
            {

                // If the list entry gives no sensor type, the fluorescence type is read first and
                // the mode derived from it. Bifluorescent and Polyfluorescent mean Tracer, and
                // anything else means Fluorescence. This must happen before the loop, because
                // every later reply is parsed with TQMeasurementMode.
                if (Job == CommunicationJobs.DataAddSensorMeasurement)
                {
                    // SensorMeasurementMode und FluorescenceMode müssen separat bestimmt werden für ein Tracer das sind sie nicht immer gesetzt
                    switch (SensorMeasurementsList.SelectedSensorMeasurement.SensorType)
                    {
                        case TQMeasurementModes.None:
                            const byte key = (byte) TQProtocolParameters.FluorescenceType;
                            if (!await SendStringTriggeredTask(
                                command, address,
                                key, SensorMeasurementID,
                                trigger, cancellationtoken, progress))
                                return false;
                            byte protocolparameter;
                            string value;
                            // ParseParam splits the reply into key and value. A reply for any
                            // other key ends the step with false.
                            MeasurementParameters.ParseParam(Protocol.Response, out protocolparameter, out value);
                            if (protocolparameter == key)
                            {
                                TQFluorescenceMode = TQProtocolHelpers.FluorescenceType(value, TQMeasurementModes.Tracer);
                                switch (TQFluorescenceMode)
                                {
                                    case TQFluorescenceModes.Bifluorescent:
                                    case TQFluorescenceModes.Polyfluorescent:
                                        TQMeasurementMode = TQMeasurementModes.Tracer;
                                        break;
                                    default:
                                        TQMeasurementMode = TQMeasurementModes.Fluorescence;
                                        break;
                                }
                            }
                            else
                                return false;
                            break;
                        default:
                            TQMeasurementMode = SensorMeasurementsList.SelectedSensorMeasurement.SensorType;
                            TQFluorescenceMode = SensorMeasurementsList.SelectedSensorMeasurement.FluorescenceType;
                            break;
                    }
                }

                foreach (var param in measurementparameters)
                {
                    if (param < 155) // Nur Geräteparameter
                    {
                        if (!await SendStringTriggeredTask(command, address,
                            param, SensorMeasurementID, trigger, cancellationtoken, progress))
                            return false;
                        MeasurementParameters.Add(Protocol.Response, TQMeasurementMode);
                    }
                }
            }

            IncProgress(progress);
            return true;
        }

        private async Task<bool> RequestValuesPushing(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            return await RequestValues(false, cancellationtoken, progress);
        }

        private async Task<bool> RequestValuesMeasurement(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            return await RequestValues(true, cancellationtoken, progress);
        }

        /// <summary>
        /// Sends 'n' when recording and 'd' otherwise. DoStreamingResponse is attached only while
        /// the request runs, and the finally block detaches it again on every exit. An exception
        /// makes the step return false instead of being thrown.
        /// </summary>
        private async Task<bool> RequestValues(bool recording, CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            var command = "d";
            if (recording)
                command = "n";
            var address = ProtocolTQ.Address;
            var trigger = TQProtocolConstants.TRIGGER;

            if (CheckDeviceStatus(command))
            {
                try
                {
                    ProtocolTQ.OnStreamingResponse += DoStreamingResponse;
                    if (!await SendStringTriggeredTask(command, address, trigger, cancellationtoken, progress))
                        return false;
                }
                catch
                {
                    return false;
                }
                finally
                {
                    ProtocolTQ.OnStreamingResponse -= DoStreamingResponse;
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Loads every ID in SensorMeasurementIDs, one after another, into _adjustlist and records
        /// all changes as a single TQUpdateSensorMeasurements command. A failed single load has its
        /// SensorMeasurement error cleared unless the device answered with a wrong ID, so missing
        /// measurements are skipped. If nothing changed at all, SensorMeasurementNoNewData is
        /// recorded.
        /// </summary>
        private async Task<bool> LoadSensorMeasurementsTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressTransferData") });

            // The sensor must already have a series, because the update command is built for that
            // series' sensor ID.
            if (!Measurement.TimeSeries.ContainsKey(Sensor.SensorID))
            {
                AddError(CommunicationTaskErrors.Undefined);
                return false;
            }
            _adjustlist.Clear();
            try
            {
                foreach (var kvp in SensorMeasurementIDs)
                {
                    SensorMeasurementID = kvp.Key;
                    DateTime = kvp.Value;
                    if (!await LoadSensorMeasurementIDTask(cancellationtoken, progress))
                        if (Errors.HasFlag(CommunicationTaskErrors.SensorMeasurement) && !Warnings.HasFlag(CommunicationWarnings.SensorMeasurementIDWrong))
                            RemoveError(CommunicationTaskErrors.SensorMeasurement);
                }
            }
            finally
            {
                // This runs in finally, so values already streamed are still recorded when a load
                // throws.
                if (_adjustlist.Count > 0)
                    Measurement.UndoRedo.AddCommand(new TQUpdateSensorMeasurements(
                            Measurement, Sensor.SensorID, new List<Tuple<UndoRedoModes, TQMeasurementValueObject>>(_adjustlist)));
                else
                {
                    AddError(CommunicationTaskErrors.SensorMeasurement);
                    AddWarning(CommunicationWarnings.SensorMeasurementNoNewData);
                }
                _adjustlist.Clear();
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Loads the single selected measurement into an emptied _adjustlist for
        /// AddUpdateSensorMeasurement to use. A failure is returned as false without adding an
        /// error here.
        /// </summary>
        private async Task<bool> AddLoadSensorMeasurementTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressTransferData") });

            var result = true;
            _adjustlist.Clear();
            if (!await LoadSensorMeasurementIDTask(cancellationtoken, progress))
                // Daten müssen an dieser Stelle wirklich nicht geladen werden
                result = false;

            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Streams one measurement with 'f' + address + '|' + start time + '|' + ID in hex, using
        /// wait time 600 and no retry. DoStreamingResponse adds the values to _adjustlist. When the
        /// next measurement's header arrives, it cancels _datacancellationtokensource, which ends
        /// this request early.
        /// </summary>
        private async Task<bool> LoadSensorMeasurementIDTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            //Wenn Messung nicht vorhanden brechen

            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressTransferData") });

            // Skipped when no list has been loaded. With a list, the ID must be in it, or the step
            // fails with SensorMeasurementIDNotFound.
            if (_sensormeasurementslist != null)
            {
                if (!_sensormeasurementslist.ContainsSensorMeasurementId(SensorMeasurementID))
                {
                    AddError(CommunicationTaskErrors.SensorMeasurement);
                    AddWarning(CommunicationWarnings.SensorMeasurementIDNotFound);
                    return false;
                }
            }

            var command = "f";
            var address = ProtocolTQ.Address;
            var trigger = TQProtocolConstants.TRIGGER;
            // Here DateTime is the property holding the measurement start time, formatted as
            // 'yyyy-MM-dd|HH:mm:ss'. The ID follows as hex text.
            var parameter = DateTime.ToString("yyyy-MM-dd|HH:mm:ss") + "|" + ValueHelper.UIntToHexStr(SensorMeasurementID, false);

            if (CheckDeviceStatus(command))
            {
                try
                {
                    if (!string.IsNullOrEmpty(_logfile))
                        FileHelper.AppendLines(_logfile, new List<string> { System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });

                    ProtocolTQ.OnStreamingResponse += DoStreamingResponse;
                    // A linked source lets DoStreamingResponse stop this transfer alone, while a
                    // cancel of the job's token still reaches it.
                    _datacancellationtokensource = CancellationTokenSource.CreateLinkedTokenSource(cancellationtoken);
                    // A false result with no recorded error counts as success. This covers a
                    // transfer stopped through the linked source after the wanted data arrived.
                    if (!await SendStringTriggeredTask(command, address, parameter, trigger, 600, 0, _datacancellationtokensource.Token, progress))
                        return !HasError();
                }
                catch
                {
                    return false;
                }
                finally
                {
                    // The source is cancelled and then set to null. DoStreamingResponse checks
                    // this field and cancels the whole job's source when it is null.
                    _datacancellationtokensource.Cancel();
                    _datacancellationtokensource = null;
                    ProtocolTQ.OnStreamingResponse -= DoStreamingResponse;
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sends 'r' and streams its replies through DoStreamingResponse, with wait time 600 and no
        /// retry.
        /// </summary>
        private async Task<bool> LoadSensorMeasurementLastTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressTransferData") });

            var command = "r";
            var address = ProtocolTQ.Address;
            var trigger = TQProtocolConstants.TRIGGER;

            if (CheckDeviceStatus(command))
            {
                try
                {
                    if (!string.IsNullOrEmpty(_logfile))
                        FileHelper.AppendLines(_logfile, new List<string> { System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });

                    ProtocolTQ.OnStreamingResponse += DoStreamingResponse;
                    _datacancellationtokensource = CancellationTokenSource.CreateLinkedTokenSource(cancellationtoken);
                    // The send result is ignored, so only a thrown exception makes this step
                    // return false.
                    await SendStringTriggeredTask(command, address, trigger, 600, 0, _datacancellationtokensource.Token, progress);
                }
                catch
                {
                    return false;
                }
                finally
                {
                    _datacancellationtokensource.Cancel();
                    _datacancellationtokensource = null;
                    ProtocolTQ.OnStreamingResponse -= DoStreamingResponse;
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Streams the calibration with 'y' + address + '|' + ID in hex, only for an inserted or
        /// replaced measurement that has a calibration. DoStreamingResponse fills SensorCalibration
        /// from the 'k' and 'i' replies. A failed request adds SensorCalibrationIDNotFound.
        /// </summary>
        private async Task<bool> LoadSensorCalibrationIDTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            //Wenn Kalibrierung nicht vorhanden brechen

            if (Abort())
                return false;

            if (SensorCalibration != null)
            {
                switch(SensorMeasurementsSelectionList.SelectedItem.SensorMeasurementsList.SelectedSensorMeasurement.Mode)
                {
                    case UndoRedoModes.InsertItem:
                    case UndoRedoModes.ReplaceItem:
                        progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressTransferData") });

                        var command = "y";
                        var address = ProtocolTQ.Address;
                        var trigger = TQProtocolConstants.TRIGGER;
                        var parameter = ValueHelper.UIntToHexStr(SensorCalibration.CalibrationID, false);

                        if (CheckDeviceStatus(command))
                        {
                            try
                            {
                                ProtocolTQ.OnStreamingResponse += DoStreamingResponse;
                                _datacancellationtokensource = CancellationTokenSource.CreateLinkedTokenSource(cancellationtoken);
                                if (!await SendStringTriggeredTask(command, address, parameter, trigger, 600, 0, _datacancellationtokensource.Token, progress))
                                {
                                    AddWarning(CommunicationWarnings.SensorCalibrationIDNotFound);
                                    return false;
                                }
                            }
                            catch
                            {
                                return false;
                            }
                            finally
                            {
                                _datacancellationtokensource.Cancel();
                                _datacancellationtokensource = null;
                                ProtocolTQ.OnStreamingResponse -= DoStreamingResponse;
                            }
                        }
                        break;
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Tries every port in turn. On each port it opens, stops, requests and checks info,
        /// compares the device ID, loads the list, checks for a requested ID and loads the
        /// measurements. The first port where all of this succeeds is saved as the connection port
        /// and ends the step with true. If none succeeds, the original port is restored and
        /// NoSensorFound recorded.
        /// </summary>
        private async Task<bool> ScanPortsAndLoadSensorMeasurementByID(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("CommunicationJobCheckPorts") });
            await Task.Delay(TimeSpan.FromSeconds(0.1));

            var ports = PortsList();
            var portscount = ports.Count;

            var connectionport = Connection.Port;

            // Seven steps per port plus one per ID; 3 ports and 2 IDs give 23.
            var maxIncValue = 7 * portscount + SensorMeasurementIDs.Count;
            progress.Report(new ProtocolProgress { IncMaxValue = maxIncValue });

            var result = true;
            foreach (var port in ports)
            {
                ProtocolTQ.Reset(TQMeasurementMode);
                // The address is set for each port because ProtocolTQ.Reset runs first, and every
                // request and CheckInfo use the address.
                switch (TQRequestMode)
                {
                    case TQRequestModes.Parallel:
                        Address = "x"; // Abfragezeichen
                        break;
                    case TQRequestModes.Serial:
                        Address = Sensor.DeviceAddress;
                        break;
                }
                Connection.Port = port;

                #region Pushing and Quiet

                if (result)
                {
                    result = await OpenConnectionTask(cancellationtoken, progress);
                }

                if (result)
                {
                    result = await StopTask(cancellationtoken, progress);
                }

                if (result)
                    result = await GetInfoTask(cancellationtoken, progress);

                if (result)
                {
                    result = CheckInfo(progress);
                }

                if (result)
                {
                    // A device with another ID counts as not found. The warning is removed again
                    // once a later port matches.
                    if (!Sensor.DeviceID.Equals(ProtocolTQ.DeviceID))
                    {
                        AddWarning(CommunicationWarnings.SensorIDWrong);
                        result = false;
                    }
                }

                if (result)
                {
                    result = await SensorMeasurementsListTask(cancellationtoken, progress);
                }

                if (result)
                {
                    // Prüfen ob die Messung vorhanden ist
                    result = false;
                    // The port is accepted only when at least one requested ID appears in its
                    // list.
                    foreach (var kvp in SensorMeasurementIDs)
                    {
                        if (_sensormeasurementslist.ContainsSensorMeasurementId(kvp.Key))
                        {
                            result = true;
                            break;
                        }
                    }
                }

                if (result)
                {
                    result = await LoadSensorMeasurementsTask(cancellationtoken, progress);
                }

                #endregion

                await CloseConnectionTask(cancellationtoken, progress);

                if (result)
                {
                    Connection.Save();
                    if (Warnings.HasFlag(CommunicationWarnings.SensorIDWrong))
                        RemoveWarning(CommunicationWarnings.SensorIDWrong);
                    return true;
                }
                // Clearing these expected probe errors lets the next port be tried. If any other
                // error remains, result stays false and the remaining ports are only closed, not
                // probed.
                foreach (var etype in new List<CommunicationTaskErrors>
                { CommunicationTaskErrors.ResponseTimedOut, CommunicationTaskErrors.ConnectionOpen, CommunicationTaskErrors.Sensor })
                    if (Errors.HasFlag(etype))
                        RemoveError(etype);
                if (Errors == CommunicationTaskErrors.None)
                    result = true;
            }
            // Reached only when no port succeeded.
            Connection.Port = connectionport;
            IncProgress(progress);
            AddError(CommunicationTaskErrors.NoSensorFound);
            return false;
        }

        /// <summary>
        /// Sends 'j' and stores the whole reply as the value of the BluetoothAddress key in a new
        /// ReadParameters.
        /// </summary>
        private async Task<bool> ReadBluetoohAddressTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressSendCommandList") });

            var command = "j";
            var address = ProtocolTQ.Address;
            var trigger = TQProtocolConstants.TRIGGER;

            if (CheckDeviceStatus(command))
            {
                if (!await SendStringTriggeredTask(command, address, trigger, cancellationtoken, progress))
                    return false;
                ReadParameters = new TQParametersList();
                ReadParameters.Add((byte)TQProtocolParameters.BluetoothAddress, Protocol.Response);
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sends 'c' with wait time 2 and no retry. On failure the response is emptied, so
        /// CheckCalibrationInfo, which runs next, does not parse an earlier reply.
        /// </summary>
        private async Task<bool> CalibrationStartTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressConfirmCalibration") });

            var command = "c";
            var address = ProtocolTQ.Address;
            var trigger = TQProtocolConstants.TRIGGER;

            if (!await SendStringTriggeredTask(command, address, trigger, 2, 0, cancellationtoken, progress))
            {
                Protocol.Response = "";
                return false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sends the index of the newest calibration item with two digits; with 3 items the
        /// parameter is '02'.
        /// </summary>
        private async Task<bool> CalibrationAdditionTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressConfirmCalibration") });

            var command = "z";
            var address = ProtocolTQ.Address;
            var trigger = TQProtocolConstants.TRIGGER;
            var parameter = string.Format("{0:00}", SensorCalibration.CalibrationItemsList.CalibrationItems.Count - 1); //index

            if (!await SendStringTriggeredTask(command, address, parameter, trigger, 2, 0, cancellationtoken, progress))
                return false;

            IncProgress(progress);
            return true;
        }

        private async Task<bool> CalibrationStopTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressConfirmCalibration") });

            var command = "z";
            var address = ProtocolTQ.Address;
            var trigger = TQProtocolConstants.TRIGGER;
            // The same 'z' command as an addition, but with index 99.
            var parameter = "99"; //index

            if (!await SendStringTriggeredTask(command, address, parameter, trigger, 2, 0, cancellationtoken, progress))
                return false;

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sends 'g' and collects the streamed header replies into a new _sensormeasurementslist.
        /// _flagsensormeasurementslist tells DoStreamingResponse to add headers instead of matching
        /// IDs, and the finally block resets it. The send result is ignored, so only an exception
        /// gives false.
        /// </summary>
        private async Task<bool> SensorMeasurementsListTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressTransferMeasurementsList") });

            var command = "g";
            var address = ProtocolTQ.Address;
            var trigger = TQProtocolConstants.TRIGGER;

            if (CheckDeviceStatus(command))
            {
                _flagsensormeasurementslist = true;

                try
                {
                    if (!string.IsNullOrEmpty(_logfile))
                        FileHelper.AppendLines(_logfile, new List<string> { System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });

                    _sensormeasurementslist = new TQSensorMeasurementsListObject();

                    ProtocolTQ.OnStreamingResponse += DoStreamingResponse;
                    await SendStringTriggeredTask(command, address, trigger, 60, 0, cancellationtoken, progress);
                }
                catch
                {
                    return false;
                }
                finally
                {
                    ProtocolTQ.OnStreamingResponse -= DoStreamingResponse;
                    _flagsensormeasurementslist = false;
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Probes every device in BluetoothDevices by opening it, sending stop and info, checking
        /// the reply and loading its list. It then adds an entry with a Mode for each measurement
        /// to SensorMeasurementsSelectionList. ProtocolTQ is reset to the setup's mode before each
        /// device and again at the end, so the leftover state does not belong to the last device
        /// probed.
        /// </summary>
        private async Task<bool> InitSensorMeasurementsBluetooth(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            var bluetoothdevicecount = BluetoothDevices.Count;

            if (bluetoothdevicecount < 1)
            {
                AddMessage(CommunicationMessages.NoBluetoothDevicesFound);
                return false;
            }

            // Six progress steps per device; 3 devices widen the bar by 18.
            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressTransferData"), IncMaxValue = 6 * bluetoothdevicecount });

            var result = true;

            var activeindex = -1;
            foreach (var bluetoothdevice in BluetoothDevices)
            {
                ProtocolTQ.Reset(Measurement.MeasurementSetup.TQMeasurementMode);
                Label = ProtocolTQ.Label;
                TQMeasurementMode = ProtocolTQ.SensorType;

                #region Device

                if (result)
                {
                    Connection.BluetoothAddress = bluetoothdevice.Address.ToString();
                    result = await OpenConnectionTask(cancellationtoken, progress);
                }

                if (result)
                {
                    result = await StopTask(cancellationtoken, progress);
                }

                if (result)
                    result = await GetInfoTask(cancellationtoken, progress);

                if (result)
                {
                    result = CheckInfo(progress);
                }

                if (result)
                {
                    Label = ProtocolTQ.Label;
                    TQMeasurementMode = ProtocolTQ.SensorType;
                    result = await SensorMeasurementsListTask(cancellationtoken, progress);
                }
                if (bluetoothdevicecount > 1) // Bei einem kann permanent geöffnet bleiben
                    await CloseConnectionTask(cancellationtoken, progress);

                if (result)
                {
                    TQSensorObject sensor = null;
                    var active = false;
                    foreach (var s in Measurement.Sensors)
                    {
                        // A known sensor must match both the device ID and the Bluetooth address,
                        // and the address is compared without regard to case.
                        if (s.DeviceID.Equals(ProtocolTQ.DeviceID) &&
                            s.BluetoothAddress.Equals(Connection.BluetoothAddress, StringComparison.OrdinalIgnoreCase))
                        {
                            sensor = s;
                            active = true;
                            // activeindex starts at -1 and counts matched sensors, so the first
                            // match gets 0. An unmatched device carries the index last given out.
                            activeindex++;
                            break;
                        }
                    }
                    if (sensor == null)
                        sensor = new TQSensorObject
                        {
                            BluetoothAddress = Connection.BluetoothAddress,
                            Label = ProtocolTQ.Label,
                            DeviceID = ProtocolTQ.DeviceID,
                            DeviceAddress = ProtocolTQ.Address,
                            AmplifierType = TQAmplifierTypes.Tracer,
                            ModuleType = TQModuleTypes.None,
                            ConnectionType = TQConnectionTypes.BluetoothLE,
                            TQMeasurementMode = ProtocolTQ.SensorType,
                            FluorescenceMode = TQFluorescenceMode,
                            RadioChannel = ProtocolTQ.RadioChannel
                        };

                    var sensormeasurements = new TracerSensorMeasurementsObject
                    {
                        Active = active,
                        ActiveIndex = activeindex,
                        Sensor = sensor,
                        SensorMeasurementsList = _sensormeasurementslist
                    };

                    // SensorMeasurement Mode siehe Config.CompareSensorsDisconnected
                    foreach (var x in sensormeasurements.SensorMeasurementsList.SensorMeasurements)
                    {
                        // Mode rules, in order: a measurement without sensors gives InsertItem, a
                        // sensor without a series gives ReplaceItem, an ID missing from the series
                        // gives AddItem, and anything else gives NoChanges. For example, a sensor
                        // with a series that lacks this ID gives AddItem.
                        if (Measurement.Sensors.Count < 1)
                            x.Mode = UndoRedoModes.InsertItem;
                        else if (!Measurement.TimeSeries.ContainsKey(sensor.SensorID))
                            x.Mode = UndoRedoModes.ReplaceItem;
                        else if (!Measurement.TimeSeries[sensor.SensorID].SensorMeasurementIDs.ContainsKey(x.SensorMeasurementID))
                            x.Mode = UndoRedoModes.AddItem;
                        else
                            x.Mode = UndoRedoModes.NoChanges;
                    }
                    if (sensormeasurements.SensorMeasurementsList.SensorMeasurements.Count > 0)
                    {
                        // The first measurement is preselected, so the dialog opens with a choice
                        // already made.
                        sensormeasurements.SensorMeasurementsList.SelectedSensorMeasurement = sensormeasurements.SensorMeasurementsList.SensorMeasurements.First();
                    }
                    SensorMeasurementsSelectionList.Add(sensormeasurements);
                }
                else
                {
                    // Only timeouts and sensor errors are forgiven for each device. If other
                    // errors remain, result stays false and later devices are skipped.
                    foreach (var etype in new List<CommunicationTaskErrors> { CommunicationTaskErrors.Sensor, CommunicationTaskErrors.ResponseTimedOut })
                        if (Errors.HasFlag(etype))
                            RemoveError(etype);
                    if (Errors == CommunicationTaskErrors.None)
                        result = true;
                }

                #endregion
            }

            ProtocolTQ.Reset(Measurement.MeasurementSetup.TQMeasurementMode);
            Label = ProtocolTQ.Label;
            TQMeasurementMode = ProtocolTQ.SensorType;

            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Does for serial ports what InitSensorMeasurementsBluetooth does for Bluetooth devices.
        /// Parallel queries one device per port. Serial tries addresses 1 to 4 on each port and
        /// adds an entry for every address that answers. It returns true even when nothing was
        /// found; ConfirmSensorMeasurementTask then fails on the empty list.
        /// </summary>
        private async Task<bool> ScanPortsInitSensorMeasurements(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressScanDevices") });
            await Task.Delay(TimeSpan.FromSeconds(0.1));

            var ports = PortsList();
            var portscount = ports.Count;

            var connectionport = Connection.Port;

            // 6 steps per port in Parallel and 18 in Serial; 2 serial ports give 36.
            var maxIncValue = 6 * portscount;
            if (TQRequestMode == TQRequestModes.Serial)
                maxIncValue = 18 * portscount;

            progress.Report(new ProtocolProgress { IncMaxValue = maxIncValue });

            var result = true;

            var activeindex = -1;
            foreach (var port in ports)
            {
                ProtocolTQ.Reset(TQMeasurementMode);
                Connection.Port = port;

                #region Device

                if (result)
                {
                    result = await OpenConnectionTask(cancellationtoken, progress);
                }

                if (result)
                {
                    switch (TQRequestMode)
                    {
                        case TQRequestModes.Parallel:
                            #region Pushing

                            if (result)
                            {
                                result = await StopTask(cancellationtoken, progress);
                                // A failed step adds the progress of the steps it skipped, so the
                                // bar still reaches its end.
                                if (!result)
                                    IncProgress(4, progress);
                            }

                            if (result)
                            {
                                result = await GetInfoTask(cancellationtoken, progress);
                                if (!result)
                                    IncProgress(3, progress);
                            }

                            if (result)
                            {
                                result = CheckInfo(progress);
                            }

                            if (result)
                            {
                                result = await SensorMeasurementsListTask(cancellationtoken, progress);
                            }

                            #endregion
                            break;
                        case TQRequestModes.Serial:
                            #region Quiet

                            // The addresses are tried one after another on the same open port. A
                            // failure whose only errors are timeouts or sensor errors sets result
                            // back to true for the next address.
                            for (var address = 1; address <= 4; address++)
                            {
                                Address = address.ToString();

                                if (result)
                                {
                                    result = await StopTask(cancellationtoken, progress);
                                    if (!result)
                                        IncProgress(4, progress);
                                }

                                if (result)
                                {
                                    result = await GetInfoTask(cancellationtoken, progress);
                                    if (!result)
                                        IncProgress(3, progress);
                                }

                                if (result)
                                {
                                    result = CheckInfo(progress);
                                }

                                if (result)
                                {
                                    result = await SensorMeasurementsListTask(cancellationtoken, progress);
                                }
                                if (result)
                                {
                                    activeindex = AddFoundSensorMeasurement(port, activeindex);
                                }
                                else
                                {
                                    foreach (var etype in new List<CommunicationTaskErrors> { CommunicationTaskErrors.ResponseTimedOut, CommunicationTaskErrors.Sensor })
                                        if (Errors.HasFlag(etype))
                                            RemoveError(etype);
                                    if (Errors == CommunicationTaskErrors.None)
                                        result = true;
                                }
                            }

                            #endregion
                            break;
                    }
                }

                #endregion

                // The port is closed after all addresses are tried, whatever the outcome.
                await CloseConnectionTask(cancellationtoken, progress);

                if (result)
                {
                    if (TQRequestMode == TQRequestModes.Parallel)
                    {
                        activeindex = AddFoundSensorMeasurement(port, activeindex);
                    }
                }
                else
                {
                    foreach (var etype in new List<CommunicationTaskErrors>
                    { CommunicationTaskErrors.ResponseTimedOut, CommunicationTaskErrors.ConnectionOpen, CommunicationTaskErrors.Sensor })
                        if (Errors.HasFlag(etype))
                            RemoveError(etype);
                    if (Errors == CommunicationTaskErrors.None)
                        result = true;
                }
            }

            Connection.Port = connectionport;
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Builds an entry from the last info reply. A known sensor with the same device ID is
        /// reused and marked active; otherwise a new sensor is built from ProtocolTQ and the mode
        /// properties. Each measurement in the current list gets a Mode. The method returns the
        /// active index, which grows by one for each match.
        /// </summary>
        private int AddFoundSensorMeasurement(byte port, int activeindex)
        {
            #region Sensor

            TQSensorObject sensor = null;
            var active = false;
            foreach (var s in Measurement.Sensors)
            {
                if (s.DeviceID.Equals(ProtocolTQ.DeviceID))
                {
                    sensor = s;
                    active = true;
                    activeindex++;
                    break;
                }
            }
            if (sensor == null)
            {
                sensor = new TQSensorObject
                {
                    Label = ProtocolTQ.Label,
                    DeviceID = ProtocolTQ.DeviceID,
                    DeviceAddress = ProtocolTQ.Address,
                    ConnectionType = TQConnectionType,
                    AmplifierType = TQAmplifierTypes.Tracer,
                    ModuleType = TQModuleType,
                    TQMeasurementMode = ProtocolTQ.SensorType,
                    FluorescenceMode = TQFluorescenceMode,
                    RadioChannel = ProtocolTQ.RadioChannel
                };
                if (TQConnectionType == TQConnectionTypes.USB) // Bluetooth Adresse nachschlagen im Sensorlist
                {
                    // The database key is derived from the new sensor through
                    // TQSensorHelpers.SensorID.
                    var sensorid = TQSensorHelpers.SensorID(sensor);
                    if (DatabaseListModel.Instance.TQSensorsList.SensorObjects.ContainsKey(sensorid) &&
                        sensor.ModuleType == TQModuleTypes.None) // Funkmodul hat Vorrang
                        sensor.BluetoothAddress = DatabaseListModel.Instance.TQSensorsList.SensorObjects[sensorid].BluetoothAddress;
                }
            }

            var sensormeasurements = new TracerSensorMeasurementsObject
            {
                Active = active,
                ActiveIndex = activeindex,
                Port = port,
                Sensor = sensor,
                SensorMeasurementsList = _sensormeasurementslist
            };

            // SensorMeasurement Mode siehe Config.CompareSensorsDisconnected
            foreach (var x in sensormeasurements.SensorMeasurementsList.SensorMeasurements)
            {
                if (Measurement.Sensors.Count < 1)
                    x.Mode = UndoRedoModes.InsertItem;
                else if (!Measurement.TimeSeries.ContainsKey(sensor.SensorID))
                    x.Mode = UndoRedoModes.ReplaceItem;
                else if (!Measurement.TimeSeries[sensor.SensorID].SensorMeasurementIDs.ContainsKey(x.SensorMeasurementID))
                    x.Mode = UndoRedoModes.AddItem;
                else
                    x.Mode = UndoRedoModes.NoChanges;
            }
            if (sensormeasurements.SensorMeasurementsList.SensorMeasurements.Count > 0)
            {
                sensormeasurements.SensorMeasurementsList.SelectedSensorMeasurement = sensormeasurements.SensorMeasurementsList.SensorMeasurements.First();
            }
            SensorMeasurementsSelectionList.Add(sensormeasurements);

            #endregion
            return activeindex;
        }

        /// <summary>
        /// Shows the OK button and waits up to 120 for ConfirmationTaskCompletionSource to be
        /// completed from outside this method, and the result it carries becomes the step result. A
        /// timeout records ConfirmationTimedOut. With an empty selection list the step fails at
        /// once, adding a message only for Bluetooth types.
        /// </summary>
        private async Task<bool> ConfirmSensorMeasurementTask(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            if (SensorMeasurementsSelectionList.Count < 1)
            {
                if (TQConnectionType == TQConnectionTypes.BluetoothClassic ||
                    TQConnectionType == TQConnectionTypes.BluetoothLE)
                    AddMessage(CommunicationMessages.NoBluetoothDevicesFound);

                return false;
            }

            VisibilityModeOk = VisibilityModes.Visible;
            try
            {
                progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressConfirmSensorMeasurement") });

                bool result;

                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationtoken))
                {
                    var timeouttime = 120d;
                    cts.CancelAfter(TimeSpan.FromSeconds(timeouttime));

                    // A new completion source is made for each wait, so a result set for an
                    // earlier wait is not seen here.
                    ConfirmationTaskCompletionSource = new TaskCompletionSource<bool>();
                    var responsetask = ConfirmationTaskCompletionSource.Task;

                    // WhenAny finishes with whichever task ends first. The linked source is then
                    // cancelled, which also stops the timeout task when the user answered in time.
                    if (await Task.WhenAny(responsetask, TaskProgress.TimeOutTask(timeouttime, cts.Token, progress)) == responsetask)
                    {
                        await responsetask;
                        result = responsetask.Result;
                    }
                    else
                    {
                        AddError(CommunicationTaskErrors.ConfirmationTimedOut);
                        result = false;
                    }
                    cts.Cancel();
                }

                // Even a confirmed dialog fails with Undefined when no device or no measurement is
                // selected.
                if (SensorMeasurementsSelectionList.SelectedItem == null ||
                    SensorMeasurementsSelectionList.SelectedItem.SensorMeasurementsList.SelectedSensorMeasurement == null)
                {
                    result = false;
                    AddError(CommunicationTaskErrors.Undefined);
                }

                IncProgress(progress);
                return result;
            }
            finally 
            {
                // The finally block hides the button again on every exit, including timeout and
                // exception.
                VisibilityModeOk = VisibilityModes.Invisible;
            }
        }

        /// <summary>
        /// Lists the tracer devices on every port for ScanDevices, adding one entry per device to
        /// SensorMeasurementsSelectionList. If a device was found on a port other than the current
        /// one, the first such port is saved as the connection port. The step returns true even
        /// when nothing was found.
        /// </summary>
        private async Task<bool> ScanPorts(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressScanDevices") });
            await Task.Delay(TimeSpan.FromSeconds(0.1));

            var ports = PortsList();
            var portscount = ports.Count;

            var connectionport = Connection.Port;
            var firstportfound = (byte)0;

            // 5 steps per port in Parallel and 14 in Serial; 3 serial ports give 42.
            var maxIncValue = 5 * portscount;
            if (TQRequestMode == TQRequestModes.Serial)
                maxIncValue = 14 * portscount;

            progress.Report(new ProtocolProgress { IncMaxValue = maxIncValue });

            var result = true;
            foreach (var port in ports)
            {
                ProtocolTQ.Reset(TQMeasurementMode);
                Connection.Port = port;

                #region Device

                if (result)
                {
                    if (!ConnectedPorts.ContainsKey(port))
                        result = await OpenConnectionTask(cancellationtoken, progress);
                    else
                    {
                        switch (TQRequestMode)
                        {
                            case TQRequestModes.Parallel:
                                result = false;
                                IncProgress(5, progress);
                                break;
                            case TQRequestModes.Serial:
                                switch (ConnectedPorts[port].Item1)
                                {
                                    case TQRequestModes.Parallel:
                                        result = false;
                                        IncProgress(5, progress);
                                        break;
                                    case TQRequestModes.Serial:
                                        // The already open serial stream is used directly, so no
                                        // open request is sent for this port.
                                        ProtocolTQ.StreamWrapper = ConnectedPorts[port].Item2;
                                        IncProgress(2, progress); // einmal schon Geschehen bei Open
                                        break;
                                }
                                break;
                        }
                    }
                }

                if (result)
                {
                    switch (TQRequestMode)
                    {
                        case TQRequestModes.Parallel:
                            #region Pushing

                            if (result)
                            {
                                result = await StopTask(cancellationtoken, progress);
                                if (!result)
                                    IncProgress(3, progress);
                            }

                            if (result)
                            {
                                result = await GetInfoTask(cancellationtoken, progress);
                                if (!result)
                                    IncProgress(2, progress);
                            }

                            if (result)
                            {
                                result = CheckInfo(progress);
                            }

                            #endregion
                            break;
                        case TQRequestModes.Serial:

                            #region Quiet

                            for (var address = 1; address <= 4; address++)
                            {
                                Address = address.ToString();

                                // An address in use elsewhere fails this round only. The error
                                // cleanup below sets result back to true, so the next address is
                                // still tried.
                                if (ConnectedSerialAddresses.Contains(Address))
                                    result = false;

                                if (result)
                                {
                                    result = await StopTask(cancellationtoken, progress);
                                    if (!result)
                                        IncProgress(3, progress);
                                }

                                if (result)
                                {
                                    result = await GetInfoTask(cancellationtoken, progress);
                                    if (!result)
                                        IncProgress(2, progress);
                                }

                                if (result)
                                {
                                    result = CheckInfo(progress);
                                }

                                if (result)
                                {
                                    firstportfound = AddFoundSensor(port, firstportfound);
                                }
                                else
                                {
                                    foreach (var etype in new List<CommunicationTaskErrors>
                                    {
                                        CommunicationTaskErrors.ResponseTimedOut,
                                        CommunicationTaskErrors.Sensor
                                    })
                                    {
                                        if (Errors.HasFlag(etype))
                                            RemoveError(etype);}
                                    if (Errors == CommunicationTaskErrors.None)
                                        result = true;
                                }
                            }

                            #endregion
                            break;
                    }
                }

                #endregion

                // Ports owned by another connection stay open. Their close step is only counted
                // with IncProgress.
                if (!ConnectedPorts.ContainsKey(port))
                    await CloseConnectionTask(cancellationtoken, progress);
                else
                    IncProgress(progress);

                if (result)
                {
                    if (TQRequestMode == TQRequestModes.Parallel)
                    {
                        firstportfound = AddFoundSensor(port, firstportfound);
                    }
                }
                else
                {
                    // ResponseCRC16 is also forgiven here, unlike in the other scans.
                    foreach (var etype in new List<CommunicationTaskErrors>
                    { CommunicationTaskErrors.ResponseTimedOut, CommunicationTaskErrors.ResponseCRC16,
                        CommunicationTaskErrors.ConnectionOpen, CommunicationTaskErrors.Sensor })
                        if (Errors.HasFlag(etype))
                            RemoveError(etype);
                    if (Errors == CommunicationTaskErrors.None)
                        result = true;
                }
            }

            // 0 stands for no device found. A found port that differs from the current one becomes
            // the saved connection port.
            if (!firstportfound.Equals(0) && firstportfound != connectionport)
            {
                Connection.Port = firstportfound;
                Connection.Save();
            }
            else
                Connection.Port = connectionport;

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Records the first port on which a device answered and adds a new sensor entry built from
        /// the last info reply, without comparing it with known sensors. If no sensor is attached
        /// to the amplifier, the entry gets mode None. In the AMP trial mode that warning is then
        /// removed.
        /// </summary>
        private byte AddFoundSensor(byte port, byte firstportfound)
        {
            #region Sensor

            if (firstportfound.Equals(0))
                firstportfound = port;

            var s = new TQSensorObject
            {
                Label = ProtocolTQ.Label,
                DeviceID = ProtocolTQ.DeviceID,
                DeviceAddress = ProtocolTQ.Address,
                AmplifierType = TQAmplifierTypes.Tracer,
                ModuleType = TQModuleType,
                ConnectionType = TQConnectionType,
                TQMeasurementMode = ProtocolTQ.SensorType,
                FluorescenceMode = TQFluorescenceMode,
                RadioChannel = ProtocolTQ.RadioChannel
            };
            if (Warnings.HasFlag(CommunicationWarnings.NoSensorConnectedToAmp))
            {
                s.TQMeasurementMode = TQMeasurementModes.None;
                if (ConfigObject.Instance.AuthorizationType ==
                    Base.Helpers.ProgramMode.AuthorizationType.TracerWithAMPTrial) RemoveWarning(CommunicationWarnings.NoSensorConnectedToAmp);
            }
            var sensormeasurements = new TracerSensorMeasurementsObject
            {
                Port = port,
                Sensor = s
            };
            SensorMeasurementsSelectionList.Add(sensormeasurements);

            #endregion
            return firstportfound;
        }

        /// <summary>
        /// Looks for the port whose device ID equals Sensor.DeviceID and stores that port and its
        /// address in Sensor through AddFoundPort. It returns true at the first match. Otherwise it
        /// records NoSensorFound and restores the original port.
        /// </summary>
        private async Task<bool> ScanPortsDeviceID(CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
                return false;

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressScanDevices") });
            await Task.Delay(TimeSpan.FromSeconds(0.1));

            var ports = PortsList();
            var portscount = ports.Count;

            var connectionport = Connection.Port;

            var maxIncValue = 5 * portscount;
            if (TQRequestMode == TQRequestModes.Serial)
                maxIncValue = 14 * portscount;

            progress.Report(new ProtocolProgress { IncMaxValue = maxIncValue });

            var result = true;
            foreach (var port in ports)
            {
                ProtocolTQ.Reset(TQMeasurementMode);
                Connection.Port = port;

                #region Device

                if (result)
                {
                    result = await OpenConnectionTask(cancellationtoken, progress);
                }

                if (result)
                {
                    switch (TQRequestMode)
                    {
                        case TQRequestModes.Parallel:
                            #region Pushing

                            if (result)
                            {
                                result = await StopTask(cancellationtoken, progress);
                                if (!result)
                                    IncProgress(3, progress);
                            }

                            if (result)
                            {
                                result = await GetInfoTask(cancellationtoken, progress);
                                if (!result)
                                    IncProgress(2, progress);
                            }

                            if (result)
                            {
                                result = CheckInfo(progress);
                            }

                            if (!result)
                                break;

                            // A match leaves the switch with result true. A different ID turns
                            // into SensorIDWrong and result false.
                            if (Sensor.DeviceID.Equals(ProtocolTQ.DeviceID))
                                break;
                            AddWarning(CommunicationWarnings.SensorIDWrong);
                            result = false;

                            #endregion
                            break;
                        case TQRequestModes.Serial:
                            #region Quiet

                            for (var address = 1; address <= 4; address++)
                            {
                                // result is reset for every address, so one silent address does
                                // not stop the others.
                                result = true;
                                Address = address.ToString();

                                if (result)
                                {
                                    result = await StopTask(cancellationtoken, progress);
                                    if (!result)
                                        IncProgress(3, progress);
                                }

                                if (result)
                                {
                                    result = await GetInfoTask(cancellationtoken, progress);
                                    if (!result)
                                        IncProgress(2, progress);
                                }

                                if (result)
                                {
                                    result = CheckInfo(progress);
                                }

                                if (result)
                                {
                                    if (!Sensor.DeviceID.Equals(ProtocolTQ.DeviceID))
                                        result = false;
                                }

                                if (result)
                                {
                                    // On a serial match the port is closed here before returning,
                                    // because the close below is not reached.
                                    AddFoundPort(port);
                                    await CloseConnectionTask(cancellationtoken, progress);
                                    IncProgress(progress);
                                    return true;
                                }

                                foreach (var etype in new List<CommunicationTaskErrors>
                                {
                                    CommunicationTaskErrors.ResponseTimedOut,
                                    CommunicationTaskErrors.ConnectionOpen, CommunicationTaskErrors.Sensor
                                })
                                    if (Errors.HasFlag(etype))
                                        RemoveError(etype);
                                if (Errors == CommunicationTaskErrors.None)
                                    result = true;
                                result = false;
                            }

                            #endregion
                            break;
                    }
                }

                #endregion

                await CloseConnectionTask(cancellationtoken, progress);

                if (result)
                {
                    AddFoundPort(port);
                    IncProgress(progress);
                    return true;
                }
                foreach (var etype in new List<CommunicationTaskErrors>
                {
                    CommunicationTaskErrors.ResponseTimedOut, CommunicationTaskErrors.ConnectionOpen, CommunicationTaskErrors.Sensor
                })
                    if (Errors.HasFlag(etype))
                        RemoveError(etype);
                if (Errors == CommunicationTaskErrors.None)
                    result = true;
            }
            AddError(CommunicationTaskErrors.NoSensorFound);
            Connection.Port = connectionport;
            IncProgress(progress);
            return false;
        }

        /// <summary>
        /// Stores the port in the sensor's Radio or USB port field, according to TQConnectionType,
        /// together with the current address and radio channel. It also clears any SensorIDWrong
        /// left from ports tried earlier.
        /// </summary>
        private void AddFoundPort(byte port)
        {
            switch (TQConnectionType)
            {
                case TQConnectionTypes.Radio:
                    Sensor.RadioPort = port;
                    break;
                case TQConnectionTypes.USB:
                    Sensor.UsbPort = port;
                    break;
            }
            Sensor.DeviceAddress = Address;
            Sensor.RadioChannel = ProtocolTQ.RadioChannel;
            if (Warnings.HasFlag(CommunicationWarnings.SensorIDWrong))
                RemoveWarning(CommunicationWarnings.SensorIDWrong);
        }

        /// <summary>
        /// The request is the command followed by the address, so 'i' and '1' give 'i1'. It is sent
        /// with wait time 2 and no retry.
        /// </summary>
        public async Task<bool> SendStringTriggeredTask(string command, string address, string trigger,
            CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            var request = command + address;
            return await base.SendStringTriggeredTask(request, trigger,
                ProtocolTypes.TQAmp, ProtocolMessages.None, 2, 0, cancellationtoken, progress);
        }

        /// <summary>
        /// The same request as above, with a number of retries chosen by the caller.
        /// </summary>
        public async Task<bool> SendStringTriggeredTask(string command, string address, string trigger, int retries,
            CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            var request = command + address;
            return await base.SendStringTriggeredTask(request, trigger,
                ProtocolTypes.TQAmp, ProtocolMessages.None, 2, retries, cancellationtoken, progress);
        }

        /// <summary>
        /// Used for streamed transfers, where the caller sets the wait time and retries: 600 for
        /// measurement data, 60 for the list.
        /// </summary>
        public async Task<bool> SendStringTriggeredTask(string command, string address, string trigger, double waittime, int retries,
            CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            var request = command + address;
            return await base.SendStringTriggeredTask(request, trigger,
                ProtocolTypes.TQAmp, ProtocolMessages.None, waittime, retries, cancellationtoken, progress);
        }

        /// <summary>
        /// Appends '|' and the time in 'yyyy-MM-dd|HH:mm:ss'. The date and the time therefore
        /// arrive as two more '|'-separated fields.
        /// </summary>
        public async Task<bool> SendStringTriggeredTask(string command, string address, DateTime datetime, string trigger, CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            var request = command + address + "|" + datetime.ToString("yyyy-MM-dd|HH:mm:ss");
            return await base.SendStringTriggeredTask(request, trigger,
                ProtocolTypes.TQAmp, ProtocolMessages.None, 2, 0, cancellationtoken, progress);
        }

        /// <summary>
        /// The request parameter is reused: the given text is placed after the command, the address
        /// and '|'.
        /// </summary>
        public async Task<bool> SendStringTriggeredTask(string command, string address, string request, string trigger, double waittime, int retries,
            CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            request = command + address + "|" + request;
            return await base.SendStringTriggeredTask(request, trigger,
                ProtocolTypes.TQAmp, ProtocolMessages.None, waittime, retries, cancellationtoken, progress);
        }

        /// <summary>
        /// The index has at least two digits: 5 gives '05' and 120 gives '120'.
        /// </summary>
        public async Task<bool> SendStringTriggeredTask(string command, string address, byte index, string trigger,
            CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            var request = command + address + "|" + $"{index:00}";
            return await base.SendStringTriggeredTask(request, trigger,
                ProtocolTypes.TQAmp, ProtocolMessages.None, 2, 0, cancellationtoken, progress);
        }

        /// <summary>
        /// The value follows the index directly with no separator; index 3 and value 'X' give
        /// 'w1|03X'.
        /// </summary>
        public async Task<bool> SendStringTriggeredTask(string command, string address, byte index, string value, string trigger,
            CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            var request = command + address + "|" + $"{index:00}" + value;
            return await base.SendStringTriggeredTask(request, trigger,
                ProtocolTypes.TQAmp, ProtocolMessages.None, 2, 0, cancellationtoken, progress);
        }

        /// <summary>
        /// The measurement ID follows the index as hex text from ValueHelper.UIntToHexStr.
        /// </summary>
        public async Task<bool> SendStringTriggeredTask(string command, string address, byte index, uint sensormeasurementid, string trigger,
            CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            var request = command + address + "|" + $"{index:00}" + ValueHelper.UIntToHexStr(sensormeasurementid, false);
            return await base.SendStringTriggeredTask(request, trigger,
                ProtocolTypes.TQAmp, ProtocolMessages.None, 2, 0, cancellationtoken, progress);
        }

        /// <summary>
        /// After the base handling, the device's own error code is kept when the error is
        /// DeviceError.
        /// </summary>
        internal override void ProtocolError(ProtocolErrors error)
        {
            base.ProtocolError(error);
            if (error == ProtocolErrors.DeviceError)
                ErrorCode = ProtocolTQ.ErrorCode;
        }

        #endregion

        #region StateMethods

        /// <summary>
        /// In the MeasurementQuiet, Pause and Warnings states, only 'i', 'p' and 'w' may be sent,
        /// and in every other state all commands are allowed. Callers skip the request when this
        /// returns false but still count their step as done. For example, in Pause,
        /// StartPushingTask does not send 'b'.
        /// </summary>
        private bool CheckDeviceStatus(string command)
        {
            switch (ProtocolTQ.DeviceStatus)
            {
                case TQDeviceStatus.MeasurementQuiet:
                case TQDeviceStatus.Pause:
                case TQDeviceStatus.Warnings:
                    return command == "i" || command == "p" || command == "w";
            }
            return true;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Returns the current Connection.Port first if the system lists it, then all other listed
        /// ports in the list's order. For Radio with TQRadioPortFilter on, only ports whose
        /// description contains the USB port-type text are kept. For example, current port 4 and
        /// listed ports 3, 4, 7 give 4, 3, 7.
        /// </summary>
        private List<byte> PortsList()
        {
            var byvalue = false;
            string value = null;
            if (TQConnectionType == TQConnectionTypes.Radio)
            {
                byvalue = ConfigObject.Instance.TQRadioPortFilter;
                if (byvalue)
                    value = (string)new PortTypeValueConverter().Convert(Port_Type.USB,
                        null, null, null);
            }

            // Refreshes the system port list before it is read.
            ConnectionPortsList.Instance.Update();
            var ports = new List<byte>();
            if (ConnectionPortsList.Instance.ContainsKey(Connection.Port))
            {
                if (byvalue)
                {
                    if (ConnectionPortsList.Instance[Connection.Port].Contains(value))
                        ports.Add(Connection.Port);
                }
                else ports.Add(Connection.Port);
            }
            foreach (var kvp in ConnectionPortsList.Instance)
            {
                if (!ports.Contains(kvp.Key))
                {
                    if (byvalue)
                    {
                        if (kvp.Value.Contains(value))
                            ports.Add(kvp.Key);
                    }
                    else ports.Add(kvp.Key);
                }
            }

            return ports;
        }

        /// <summary>
        /// Uses the time span of the stored series as the 0 to 100 % range and puts the bar into
        /// IsInDataProgress. The first streamed value then makes the bar Visible. The series must
        /// hold at least one value, because First() and Last() throw on an empty set.
        /// </summary>
        private void SetDataProgress(TQTimeSeriesObject timeseries)
        {
            if (timeseries == null) return;
            DataProgressVisibility = VisibilityModes.IsInDataProgress;
            _datastarttime = timeseries.BaseMeasurementValues.Values.First().TimeStamp;
            _dataprogressseconds = (timeseries.BaseMeasurementValues.Values.Last().TimeStamp - _datastarttime).TotalSeconds;
        }

        /// <summary>
        /// DataProgress
        /// </summary>
        /// <param name="datetime"></param>
        private void UpdateDataProgress(DateTime datetime)
        {
            // The value that switches the bar to Visible sets no percentage itself. For example,
            // in a series spanning 600 s, a value 300 s after its start gives floor(300 / 600 *
            // 100) = 50.
            switch (DataProgressVisibility)
            {
                case VisibilityModes.Visible:
                    DataProgress = (int)Math.Floor((datetime - _datastarttime).TotalSeconds / _dataprogressseconds * 100);
                    break;
                case VisibilityModes.IsInDataProgress:
                    DataProgressVisibility = VisibilityModes.Visible;
                    break;
            }
        }

        /// <summary>
        /// When logging is enabled, walks up from the program directory until it reaches a folder
        /// with one of the two names checked below. It then creates TracerLog/TracerLog.txt in that
        /// folder. Reaching the root leaves _logfile empty, and nothing is logged.
        /// </summary>
        private void ActivateLogFile()
        {
            if (_logfileactive)
            {
                _logfile = Mvx.IoCProvider.Resolve<IUIEnvironment>().ProgramDirectory();
                while (!Path.GetFileNameWithoutExtension(_logfile).Equals("Commander", StringComparison.OrdinalIgnoreCase) &&
                       !Path.GetFileNameWithoutExtension(_logfile).Equals("Commander_Standard", StringComparison.OrdinalIgnoreCase))
                    {
                        _logfile = Path.GetDirectoryName(_logfile);
                        if (string.IsNullOrEmpty(_logfile))
                            return;
                    }

                _logfile = Path.Combine(_logfile, "TracerLog");
                if(!FileHelper.FolderExists(_logfile))
                    FileHelper.EnsureFolderExists(_logfile);

                _logfile = Path.Combine(_logfile, "TracerLog.txt");

                FileHelper.CreateFile(_logfile);
            }
        }
        #endregion

        #region Streaming

        /// <summary>
        /// True only while SensorMeasurementsListTask runs. It makes DoStreamingResponse add
        /// headers to the list instead of matching IDs.
        /// </summary>
        private bool _flagsensormeasurementslist;
        /// <summary>
        /// Set when a header with SensorMeasurementID arrives. From then on, a header with another
        /// ID ends the transfer.
        /// </summary>
        private bool _flagsensormeasurementidfound;
        private double _dataprogressseconds;
        private DateTime _datastarttime;
        /// <summary>
        /// Non-null only while a streamed load runs. It lets DoStreamingResponse stop just that
        /// request.
        /// </summary>
        private CancellationTokenSource _datacancellationtokensource;
        /// <summary>
        /// Value changes collected from streamed data. A new time stamp gives InsertValue, and a
        /// changed value or temperature gives ReplaceValue carrying the differences. The undo
        /// commands copy the list, and it is cleared afterwards.
        /// </summary>
        private readonly List<Tuple<UndoRedoModes, TQMeasurementValueObject>> _adjustlist = new List<Tuple<UndoRedoModes, TQMeasurementValueObject>>();
        private int _dataprogress;

        public int DataProgress
        { 
            get => _dataprogress;
            set
            {
                if (_dataprogress == value) return; 
                _dataprogress = value; 
                RaisePropertyChanged(() => DataProgress);
            }
        }

        private VisibilityModes _dataprogressvisibility = VisibilityModes.Collapsed;
        public VisibilityModes DataProgressVisibility
        { 
            get => _dataprogressvisibility;
            set
            {
                if (_dataprogressvisibility == value) return; 
                _dataprogressvisibility = value; 
                RaisePropertyChanged(() => DataProgressVisibility);
            }
        }

        private readonly bool _logfileactive = false;
        private string _logfile = null;
        /// <summary>
        /// Handles each streamed reply by its values type. Measurement values become _adjustlist
        /// entries, compared against TimeSeries. Headers either fill the measurement list or mark
        /// where the wanted measurement starts and ends. Calibration and addition replies fill
        /// SensorCalibration. A reply with the wrong first letter or too few fields is ignored, and
        /// each accepted reply is logged when a log file is set.
        /// </summary>
        private void DoStreamingResponse(object sender, string response)
        {
            if (response == null)
                return;
            var parts = response.Split('|');
            var valuestype = TQProtocolHelpers.ValuesTypeOfResponse(parts);
            switch (valuestype)
            {
                case TQValuesTypes.MeasurementMode:
                case TQValuesTypes.FluorescenceType:
                    break;
                case TQValuesTypes.Measurement:
                    if (!response.StartsWith("z")) break;
                    if(!string.IsNullOrEmpty(_logfile))
                        FileHelper.AppendLines(_logfile, new List<string>{response});
                    // At least 6 fields are needed for the time stamp, value and temperature.
                    if(parts.Length < 6) break;
                    var datetime = TQProtocolHelpers.TimeStampOfResponse(parts, TQProtocolStringTypes.Value);
                    var basevalue = TQProtocolHelpers.BaseValueOfResponse(parts, TQMeasurementMode, TQProtocolStringTypes.Value);
                    var temp = TQProtocolHelpers.BaseTemperatureOfResponse(parts, TQProtocolStringTypes.Value);
                    if (TimeSeries == null)
                    { 
                        _adjustlist.Add(new Tuple<UndoRedoModes, TQMeasurementValueObject>(UndoRedoModes.InsertValue,
                            new TQMeasurementValueObject
                            {
                                ValuesType = valuestype,
                                TimeStamp = datetime,
                                Value = basevalue,
                                Temperature = temp
                            }));
                    }
                    else
                    {
                        // A time stamp that is not yet in the series is recorded as an insert.
                        if (!TimeSeries.BaseMeasurementValues.ContainsKey(datetime))
                        {
                            _adjustlist.Add(new Tuple<UndoRedoModes, TQMeasurementValueObject>(UndoRedoModes.InsertValue,
                                new TQMeasurementValueObject
                                {
                                    ValuesType = valuestype,
                                    TimeStamp = datetime,
                                    Value = basevalue,
                                    Temperature = temp
                                }));
                        }
                        else
                        {
                            // DateTime replace wenn Value oder Temp verschieden
                            var valueadjust = double.NaN;
                            var tempadjust = double.NaN;
                            // Only a part that differs gets a number, and the other stays NaN. For
                            // example, a stored 2.5 and a received 2.7 with equal temperatures
                            // give valueadjust of about 0.2 and tempadjust NaN, so a ReplaceValue
                            // entry is added.
                            if (!ValueHelper.DoubleEqual(TimeSeries.BaseMeasurementValues[datetime].Value, basevalue))
                            {
                                valueadjust = basevalue - TimeSeries.BaseMeasurementValues[datetime].Value;
                            }
                            if (!ValueHelper.DoubleEqual(TimeSeries.BaseMeasurementValues[datetime].Temperature, temp))
                            {
                                tempadjust = temp - TimeSeries.BaseMeasurementValues[datetime].Temperature;
                            }
                            if (!double.IsNaN(valueadjust) || !double.IsNaN(tempadjust))
                                _adjustlist.Add(new Tuple<UndoRedoModes, TQMeasurementValueObject>(UndoRedoModes.ReplaceValue,
                                new TQMeasurementValueObject(valuestype, datetime, valueadjust, tempadjust)));
                        }
                    }
                    // Each handled value moves the progress bar by its time stamp.
                    UpdateDataProgress(datetime);
                    break;
                case TQValuesTypes.Header:
                    if (!response.StartsWith("h")) break;
                    if (!string.IsNullOrEmpty(_logfile))
                        FileHelper.AppendLines(_logfile, new List<string> {response});
                    // Outside a list load, headers are matched against SensorMeasurementID to
                    // bound the wanted data.
                    if (!_flagsensormeasurementslist)
                    {
                        var sensormeasurementid = TQProtocolHelpers.SensorMeasurementIDOfResponse(parts); 
                        if (sensormeasurementid.Equals(SensorMeasurementID))
                        {
                            _flagsensormeasurementidfound = true;
                            break;
                        }
                        // A different ID after the wanted one stops only this transfer when a
                        // linked source exists, and otherwise the whole job.
                        if (_flagsensormeasurementidfound && _datacancellationtokensource != null)
                        {
                            _datacancellationtokensource.Cancel();
                            break;
                        }
                        // A different ID before the wanted one counts as a wrong ID: an error, a
                        // warning and a cancel of the whole job.
                        if (_flagsensormeasurementidfound)
                            CancellationTokenSource.Cancel();
                        else
                        {
                            AddError(CommunicationTaskErrors.SensorMeasurement);
                            AddWarning(CommunicationWarnings.SensorMeasurementIDWrong);
                            CancellationTokenSource.Cancel();
                        }
                    }
                    else _sensormeasurementslist.AddHeader(response);
                    break;
                case TQValuesTypes.Calibration:
                    if (!response.StartsWith("k")) break;
                    if (!string.IsNullOrEmpty(_logfile))
                        FileHelper.AppendLines(_logfile, new List<string> {response});
                    if (parts.Length < 10) break;
                    if (!parts[0].Contains("k")) break;
                    var resposecalibrationid = ValueHelper.HexStrToUInt(parts[3]);
                    // Only the calibration being loaded is filled, and replies for other IDs are
                    // ignored.
                    if (!SensorCalibration.CalibrationID.Equals(resposecalibrationid)) break;
                    SensorCalibration.CreationTime = TQProtocolHelpers.TimeStampOfResponse(parts, TQProtocolStringTypes.Calibration);
                    SensorCalibration.Station.StationID = TQProtocolHelpers.StationIDOfResponse(parts, TQProtocolStringTypes.Calibration); 
                    SensorCalibration.CalibrationParam.InitialVolume = TQProtocolHelpers.DecodeCalibrationVolume(parts[5]);
                    SensorCalibration.CalibrationParam.AdditionVolume = TQProtocolHelpers.DecodeCalibrationVolume(parts[6]);
                    SensorCalibration.CalibrationParam.AdditionConcentration = TQProtocolHelpers.DecodeCalibrationConcentration(parts[7], TQMeasurementMode);
                    SensorCalibration.CalibrationParam.CalculationType = XmlHelper.XmlToEnum<TQCalibrationCalculationTypes>(parts[8]);
                    break;
                case TQValuesTypes.Addition:
                    if (!response.StartsWith("i")) break;
                    if (!string.IsNullOrEmpty(_logfile))
                        FileHelper.AppendLines(_logfile, new List<string> {response});
                    if (parts.Length < 4) break;
                    var addnumber = TQProtocolHelpers.AdditionNumberOfResponse(parts, TQProtocolStringTypes.Addition);
                    var x = TQProtocolHelpers.BaseValueOfResponse(parts, TQMeasurementMode, TQProtocolStringTypes.Addition);
                    var y = TQProtocolHelpers.TemperatureOfResponse(parts, TQProtocolStringTypes.Addition);
                    // A known addition number has its value and temperature updated in place. A
                    // new one is appended to all three lists, which keeps their indexes aligned.
                    if (SensorCalibration.Additions.Contains(addnumber)) // SensorMeasurement Addition Update
                    {
                        var index = SensorCalibration.Additions.IndexOf(addnumber);
                        SensorCalibration.Values[index] = x;
                        SensorCalibration.Temperatures[index] = y;
                    }
                    else
                    {
                        SensorCalibration.AddAddition(addnumber);
                        SensorCalibration.AddValue(x);
                        SensorCalibration.AddTemperature(y);
                    }
                    break;
            }
        }
        #endregion
    }
}

/*
 * Runs one communication job with a device: it reads device, status and logger information,
 * matches it against a schema, and then loads, sends or runs commands. InitializeTasks attaches to
 * private events only the handlers the chosen job needs. RunControllerTasks and
 * RunFinalizationTasks then invoke those events in a fixed order and skip any event that has no
 * handler, so whether a handler is attached decides whether its step runs. Handlers may attach or
 * detach later steps while the job runs, for a station switch, a schema transfer or a test mode
 * replacement flow. Several tasks switch Job or ProtocolType for a while and restore them in
 * finally blocks. The waits for device output and for the user's confirmation race a
 * TaskCompletionSource against a timeout.
 */
namespace Commander.Core.Communication.Models
{
    using Commander.Core.Base;
    using Commander.Core.Base.Constants;
    using Commander.Core.Base.Helpers.Device;
    using Commander.Core.Base.Helpers.DeviceClass;
    using Commander.Core.Base.Progress;
    using Commander.Core.Communication.Helpers.CommandList;
    using Commander.Core.Communication.Helpers.Constants;
    using Commander.Core.Communication.Helpers.Data;
    using Commander.Core.Communication.Helpers.Schema;
    using Commander.Core.Communication.Helpers.Web;
    using Commander.Core.Connection;
    using Commander.Core.Connection.Helper;
    using Commander.Core.Connection.Helper.Constants;
    using Commander.Core.Connections.Helper;
    using Commander.Core.Connections.Helper.Constants;
    using Commander.Core.Data.Models;
    using Commander.Core.Protocol;
    using Commander.Core.Protocol.Models.Constants;
    using Commander.Core.Protocol.Models.MelvatoProtocol;
    using Commander.Core.Schema.Helper.Schema;
    using Commander.Core.Schema.Helper.Schema.Constants;
    using Commander.Core.Schema.Helper.Schema.Events;
    using Commander.Core.Schema.Helper.Setup;
    using Commander.Core.Schema.Models;
    using Commander.Core.Schema.Models.Items;
    using Commander.Core.Stations.Helper.Station;
    using Commander.Core.Stations.Models;
    using MvvmCross;
    using MvvmCross.ViewModels;
    using Melvato.Core.Common.Helpers.CustomEncoding;
    using Melvato.Core.Common.Helpers.Program;
    using Melvato.Core.Common.Helpers.Values;
    using Melvato.Core.Common.Services;
    using Melvato.Core.Connection;
    using Melvato.Core.Logging;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Adds the schema-based steps to CommunicationBaseObject. The base class provides the shared
    /// session state used here: Job, Command, the protocol, the connection, the device list, the
    /// IDs read from the device, Abort, the error and info helpers and the progress helpers. This
    /// class chooses which of its own steps run and in what order.
    /// </summary>
    public class CommunicationSchemaObject : CommunicationBaseObject
    {
        #region Properties and events

        /// <summary>
        /// One instance is refilled by Populate for every command list. PopulateCommandList, the
        /// discharge table tasks and every task that switches Job for a while all refill it, so
        /// SendCommandListTask sends whichever list was populated last. UpdateParamTask reads its
        /// HasUnsent state as the previous send left it.
        /// </summary>
        private readonly CommandList _commandlist;
        /// <summary>
        /// Passed to each TxtBlockValue and TxtBlockValueDefault call that parses a device reply
        /// into the schema. It is also exposed through ErrorCommandList for callers outside this
        /// class.
        /// </summary>
        public readonly ErrorCommandList _errorcommandlist;

        public ErrorCommandList ErrorCommandList
        {
            get
            {
                return _errorcommandlist;
            }
        }

        #region Test mode events

        /// <summary>
        /// Completed through TrySetResult by HandleTestModeData once the prompt arrives, and by
        /// DoTestModeReplacementMeasurementValues once a measurement value arrives. A fresh
        /// instance is created before each wait, so a completion left over from an earlier wait
        /// cannot end the next one early. Further completions for the same wait are ignored.
        /// </summary>
        private TaskCompletionSource<bool> testmodetaskcompletionsource;

        #endregion

        /// <summary>
        /// 255 is the value for no test mode.
        /// </summary>
        private byte _testmode = 255;

        /// <summary>
        /// CheckCommand sets this to 255 for "$mt", "$pt" and "_ts", and to the command number of
        /// the schema item otherwise. PerformCommandTask and HandleTestModeData then branch on
        /// _testmode. For example, a command item numbered 47 makes PerformCommandTask keep the
        /// connection and attach StartLoadCameraImages.
        /// </summary>
        public byte TestMode
        {
            get
            {
                return _testmode;
            }
            set
            {
                _testmode = value;
                RaisePropertyChanged(() => TestMode);
            }
        }

        private string _testmodetext = "";

        /// <summary>
        /// HandleTestModeData appends each decoded chunk of the device stream here and evaluates
        /// the whole accumulated text again after every chunk. Markers that arrive split over
        /// several chunks are therefore still found once the text is complete.
        /// </summary>
        public string TestModeText
        {
            get
            {
                return _testmodetext;
            }
            set
            {
                _testmodetext = value;
                RaisePropertyChanged(() => TestModeText);
            }
        }

        /// <summary>
        /// The test mode wait time in seconds. It comes from the command's WaitTime and defaults to
        /// 900 when that cannot be parsed.
        /// </summary>
        private double _testmodewaittime = 900;

        /// <summary>
        /// PerformTestModeCommandTask reads this as a number of seconds, both for CancelAfter and
        /// for the TimeOutTask it races against the device's reply. Unlike most properties here,
        /// setting it raises no change notification.
        /// </summary>
        public double TestModeWaitTime
        {
            get
            {
                return _testmodewaittime;
            }
            set
            {
                _testmodewaittime = value;
            }
        }

        private bool _testmodereplacement;

        /// <summary>
        /// CheckCommand sets this when the schema defines a replacement flow for the chosen test
        /// mode. RunControllerTasks reads the backing field to choose between a plain command run
        /// and the measurement and confirmation loop. The setter also notifies type, label and
        /// unit, because CheckCommand fills those backing fields through out parameters, and out
        /// parameters raise no notification of their own.
        /// </summary>
        public bool TestModeReplacement
        {
            get
            {
                return _testmodereplacement;
            }
            set
            {
                _testmodereplacement = value;
                RaisePropertyChanged(() => TestModeReplacement);
                RaisePropertyChanged(() => TestModeReplacementType);
                RaisePropertyChanged(() => TestModeReplacementLabel);
                RaisePropertyChanged(() => TestModeReplacementUnit);
            }
        }

        /// <summary>
        /// The schema item holding the offset or sum that the replacement flows work on.
        /// TestModeReplacementConfirm reads it back from the device when it is modified and
        /// rewrites its Value in the Adjust flow. TestModeReplacementAdjustSumTask uses its Path in
        /// the "_ss" write.
        /// </summary>
        private SchemaItem _testmodereplacementoffsetitem;
        /// <summary>
        /// Filled by CheckCommand together with the other replacement fields and 255 until then. It
        /// is formatted as two digits into the "$sm" command, and it is the key looked up in
        /// measurement value events.
        /// </summary>
        private byte _testmodereplacementmeasurementnumber = 255;

        /// <summary>
        /// Decides which handlers CheckCommand attaches and which text TestModeReplacementConfirm
        /// shows. RunControllerTasks assigns the backing field directly before the second
        /// confirmation, so no change notification is raised for that assignment.
        /// </summary>
        private TestModeReplacementTypes _testmodereplacementtype;

        public TestModeReplacementTypes TestModeReplacementType
        {
            get
            {
                return _testmodereplacementtype;
            }
        }

        private string _testmodereplacementlabel = "";

        public string TestModeReplacementLabel
        {
            get
            {
                return _testmodereplacementlabel;
            }
        }

        private string _testmodereplacementunit = "";

        public string TestModeReplacementUnit
        {
            get
            {
                return _testmodereplacementunit;
            }
        }

        /// <summary>
        /// Holds the measured value, or a preset such as 0 in the sum flows. NaN means the value is
        /// not known yet.
        /// </summary>
        private double _testmodereplacementactualvalue = double.NaN;

        /// <summary>
        /// Setting a value only ever turns ConfirmationMode on. Turning it off is left to the
        /// target setter and to the finally block of TestModeReplacementConfirm.
        /// </summary>
        public double TestModeReplacementActualValue
        {
            get
            {
                return _testmodereplacementactualvalue;
            }
            set
            {
                _testmodereplacementactualvalue = value;
                RaisePropertyChanged(() => TestModeReplacementActualValue);
                // The confirmation becomes possible as soon as both values are set, that is, not
                // NaN.
                if (!double.IsNaN(_testmodereplacementactualvalue) && !double.IsNaN(_testmodereplacementtargetvalue))
                {
                    ConfirmationMode = true;
                }
            }
        }

        private double _testmodereplacementtargetvalue = double.NaN;

        /// <summary>
        /// A NaN target turns ConfirmationMode off. A real target turns it on only if an actual
        /// value is known. For example, in the Adjust flow both values start as NaN. A measurement
        /// of 10.2 leaves confirmation off, and a target of 10.0 entered afterwards switches it on.
        /// </summary>
        public double TestModeReplacementTargetValue
        {
            get
            {
                return _testmodereplacementtargetvalue;
            }
            set
            {
                _testmodereplacementtargetvalue = value;
                RaisePropertyChanged(() => TestModeReplacementTargetValue);
                if (!double.IsNaN(_testmodereplacementactualvalue) && !double.IsNaN(_testmodereplacementtargetvalue))
                {
                    ConfirmationMode = true;
                }
                else if (double.IsNaN(_testmodereplacementtargetvalue))
                {
                    ConfirmationMode = false;
                }
            }
        }

        private int _testmodereplacementdecimalplaces;

        /// <summary>
        /// The number of decimal places in the string of the measured value, set by
        /// DoTestModeReplacementMeasurementValues. It decides how many decimals the adjusted offset
        /// and the "_ss" target value are written with.
        /// </summary>
        public int TestModeReplacementDecimalPlaces
        {
            get
            {
                return _testmodereplacementdecimalplaces;
            }
            set
            {
                _testmodereplacementdecimalplaces = value;
                RaisePropertyChanged(() => TestModeReplacementDecimalPlaces);
            }
        }

        private bool _testmodereplacementactualvaluemeasured;

        /// <summary>
        /// CheckCommand resets this to false when it sets up a replacement flow.
        /// TestModeReplacementConfirm sets it to true once the confirmation step begins, after any
        /// read-back of the offset item.
        /// </summary>
        public bool TestModeReplacementActualValueMeasured
        {
            get
            {
                return _testmodereplacementactualvaluemeasured;
            }
            set
            {
                _testmodereplacementactualvaluemeasured = value;
                RaisePropertyChanged(() => TestModeReplacementActualValueMeasured);
            }
        }

        private SchemaObject _schema;

        /// <summary>
        /// Many methods here use the _schema field directly. The multi-device load and send tasks
        /// and SwitchStationTask assign SchemaListObject.Instance.SelectedSchema to that field, and
        /// those assignments raise no change notification for Schema.
        /// </summary>
        public SchemaObject Schema
        {
            get
            {
                return _schema;
            }
            set
            {
                _schema = value;
                RaisePropertyChanged(() => Schema);
            }
        }

        #endregion

        /// <summary>
        /// The two lists are created once and reused for every job this object runs.
        /// </summary>
        public CommunicationSchemaObject()
        {
            _commandlist = new CommandList();
            _errorcommandlist = new ErrorCommandList();
        }

        #region Controller

        /// <summary>
        /// Registers only the steps the job needs. count is the number of progress steps these
        /// steps add, and it must be kept in line with every handler added or removed.
        /// </summary>
        public override bool InitializeTasks(IProgress<ProtocolProgress> progress)
        {
            progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressInitEvents") });
            // Routing is kept by default. The multi-device jobs clear this flag because they route
            // each device themselves, and SwitchStationTask changes it while it switches.
            _keeprouted = true;
            bool result = true;
            // Starts at one for this initialization step, which the final report marks as done
            // through IncValue = 1. For example, LoadSchemaDevice ends with 1 + 6 + 4 = 11 steps
            // added to the maximum.
            int count = 1;

            // These six handlers are attached for every job, including an unknown one. Some cases
            // below detach the routing pair again.
            InitCommunicationObjectsEvent += InitCommunicationObjects;
            OpenConnectionTaskEvent += OpenConnectionTask;
            RouteDeviceTaskEvent += RouteDeviceTask;
            UnrouteDeviceTaskEvent += UnrouteDeviceTask;
            CloseConnectionTaskEvent += CloseConnectionTask;
            FinalizeJobEvent += FinalizeJob;
            count += 6;

            // Each case attaches only the steps its job uses and adds the same number to count,
            // because RunControllerTasks skips every event that has no handler.
            switch (Job)
            {
                case CommunicationJobs.LoadParamDevice:
                    GetDeviceInfoTaskEvent += GetDeviceInfoTask;
                    CheckDeviceInfoEvent += CheckDeviceInfo;
                    CheckProtocolAddressEvent += CheckProtocolAddress;
                    OpenSchemaEvent += OpenSchema;
                    GetStatusInfoTaskEvent += GetStatusInfoTask;
                    CheckStatusInfoEvent += CheckStatusInfo;
                    GetLoggerInfoTaskEvent += GetLoggerInfoTask;
                    CheckLoggerInfoEvent += CheckLoggerInfo;
                    CheckOpenSetupEvent += CheckOpenSetup;
                    PriorityCommandsTaskEvent += PriorityCommandsTask;
                    PopulateCommandListEvent += PopulateCommandList;
                    SendCommandListTaskEvent += SendCommandListTask;
                    UpdateMeasurementListEvent += UpdateMeasurementList;
                    UpdateModifiedEvent += UpdateModified;
                    SaveSetupEvent += SaveSetup;
                    count += 14;
                    // With a command, LoadParamDevice checks it early in RunControllerTasks but
                    // performs it only in RunFinalizationTasks, once the parameters are loaded.
                    if (!string.IsNullOrEmpty(Command))
                    {
                        CheckCommandEvent += CheckCommand;
                        PerformCommandTaskEvent += PerformCommandTask;
                        count += 2;
                    }
                    break;
                case CommunicationJobs.LoadParamDevices:
                    // The multi-device jobs route and unroute each device themselves, so the
                    // single-device routing is removed.
                    _keeprouted = false;
                    RouteDeviceTaskEvent -= RouteDeviceTask;
                    UnrouteDeviceTaskEvent -= UnrouteDeviceTask;
                    count -= 2;
                    // LoadDevicesTask routes, loads and unroutes each device of the whole list
                    // itself.
                    LoadDevicesTaskEvent += LoadDevicesTask;
                    count++;
                    if (!string.IsNullOrEmpty(Command))
                    {
                        CheckCommandEvent += CheckCommand;
                        count++;
                    }
                    CheckBundleEvent += CheckBundle;
                    count++;
                    break;
                case CommunicationJobs.LoadSchemaDevice:
                    GetDeviceInfoTaskEvent += GetDeviceInfoTask;
                    CheckDeviceInfoEvent += CheckDeviceInfo;
                    CheckProtocolAddressEvent += CheckProtocolAddress;
                    OpenSchemaEvent += OpenSchema;
                    count += 4;
                    break;
                // Unlike the load job, the send jobs neither open nor save a stored setup. They
                // add the update steps that may reload parameters after sending, and the step that
                // takes over station number and MelvatoID.
                case CommunicationJobs.SendParamDeviceComplete:
                    GetDeviceInfoTaskEvent += GetDeviceInfoTask;
                    CheckDeviceInfoEvent += CheckDeviceInfo;
                    CheckProtocolAddressEvent += CheckProtocolAddress;
                    GetStatusInfoTaskEvent += GetStatusInfoTask;
                    CheckStatusInfoEvent += CheckStatusInfo;
                    GetLoggerInfoTaskEvent += GetLoggerInfoTask;
                    CheckLoggerInfoEvent += CheckLoggerInfo;
                    PopulateCommandListEvent += PopulateCommandList;
                    SendCommandListTaskEvent += SendCommandListTask;
                    UpdateMeasurementListEvent += UpdateMeasurementList;
                    UpdateModifiedEvent += UpdateModified;
                    CheckUpdateParamTaskEvent += CheckUpdateParamTask;
                    UpdateParamTaskEvent += UpdateParamTask;
                    UpdateDeviceStationIDEvent += UpdateDeviceStationID;
                    count += 14;
                    break;
                case CommunicationJobs.SendParamDeviceModified:
                    GetDeviceInfoTaskEvent += GetDeviceInfoTask;
                    CheckDeviceInfoEvent += CheckDeviceInfo;
                    CheckProtocolAddressEvent += CheckProtocolAddress;
                    PopulateCommandListEvent += PopulateCommandList;
                    SendCommandListTaskEvent += SendCommandListTask;
                    UpdateMeasurementListEvent += UpdateMeasurementList;
                    UpdateModifiedEvent += UpdateModified;
                    CheckUpdateParamTaskEvent += CheckUpdateParamTask;
                    UpdateParamTaskEvent += UpdateParamTask;
                    UpdateDeviceStationIDEvent += UpdateDeviceStationID;
                    count += 10;
                    break;
                case CommunicationJobs.SendParamDevicesModified:
                case CommunicationJobs.SendParamSubdevicesComplete:
                case CommunicationJobs.SendParamSubdevicesModified:
                    _keeprouted = false;
                    RouteDeviceTaskEvent -= RouteDeviceTask;
                    UnrouteDeviceTaskEvent -= UnrouteDeviceTask;
                    count -= 2;
                    // SaveDevicesTask reports its own progress maximum when it starts, so only the
                    // two removed routing steps are taken off count here.
                    SendDevicesTaskEvent += SaveDevicesTask;
                    break;
                case CommunicationJobs.SetupDevice:
                    GetDeviceInfoTaskEvent += GetDeviceInfoTask;
                    CheckDeviceInfoEvent += CheckDeviceInfo;
                    CheckProtocolAddressEvent += CheckProtocolAddress;
                    GetStatusInfoTaskEvent += GetStatusInfoTask;
                    CheckStatusInfoEvent += CheckStatusInfo;
                    GetLoggerInfoTaskEvent += GetLoggerInfoTask;
                    CheckLoggerInfoEvent += CheckLoggerInfo;
                    // Setup first waits for the user's confirmation, then writes config and serial
                    // number, and only after that is the command list sent.
                    SetupDeviceConfirmationTaskEvent += SetupDeviceConfirmationTask;
                    SendConfigAndSerialNumberTaskEvent += SendConfigAndSerialNumberTask;
                    PopulateCommandListEvent += PopulateCommandList;
                    SendCommandListTaskEvent += SendCommandListTask;
                    UpdateMeasurementListEvent += UpdateMeasurementList;
                    UpdateModifiedEvent += UpdateModified;
                    CheckUpdateParamTaskEvent += CheckUpdateParamTask;
                    UpdateParamTaskEvent += UpdateParamTask;
                    DefineFactoryDefaultCommandTaskEvent += DefineFactoryDefaultCommandTask;
                    UpdateDeviceStationIDEvent += UpdateDeviceStationID;
                    count += 17;
                    break;
                case CommunicationJobs.PerformCommand:
                case CommunicationJobs.PerformReadCommand:
                    // When the device is already routed, its information is assumed current and is
                    // not read again.
                    if (!ConnectionObject.Instance.IsRouted)
                    {
                        GetDeviceInfoTaskEvent += GetDeviceInfoTask;
                        CheckDeviceInfoEvent += CheckDeviceInfo;
                        count += 2;
                    }
                    CheckProtocolAddressEvent += CheckProtocolAddress;
                    CheckCommandEvent += CheckCommand;
                    PerformCommandTaskEvent += PerformCommandTask;
                    // Example: with the device already routed, PerformCommand ends with 1 + 6 + 3
                    // = 10 steps in the maximum; without routing it ends with 12.
                    count += 3;
                    break;
                case CommunicationJobs.StartPolling:
                case CommunicationJobs.StartPollingStorage:
                    // Polling keeps the device routed, so no unroute is done afterwards.
                    UnrouteDeviceTaskEvent -= UnrouteDeviceTask;
                    GetDeviceInfoTaskEvent += GetDeviceInfoTask;
                    CheckDeviceInfoEvent += CheckDeviceInfo;
                    CheckProtocolAddressEvent += CheckProtocolAddress;
                    SwitchOnNormalModeTaskEvent += SwitchOnNormalModeTask;
                    StartPollingEvent += StartPolling;
                    // The four added here are net of the unroute step removed above: five handlers
                    // are attached and one is detached.
                    count += 4;
                    // With a command, the command run replaces the switch back to normal mode
                    // before polling starts.
                    if (!string.IsNullOrEmpty(Command))
                    {
                        SwitchOnNormalModeTaskEvent -= SwitchOnNormalModeTask;
                        count--;
                        CheckCommandEvent += CheckCommand;
                        PerformCommandTaskEvent += PerformCommandTask;
                        count += 2;
                    }
                    break;
                // Stopping polling reads no device information. It only checks the protocol
                // address before StopPolling runs.
                case CommunicationJobs.StopPolling:
                    CheckProtocolAddressEvent += CheckProtocolAddress;
                    StopPollingEvent += StopPolling;
                    count += 2;
                    break;
                case CommunicationJobs.StartSpectrumMode:
                    if (!ConnectionObject.Instance.IsRouted)
                    {
                        GetDeviceInfoTaskEvent += GetDeviceInfoTask;
                        CheckDeviceInfoEvent += CheckDeviceInfo;
                        count += 2;
                    }
                    CheckProtocolAddressEvent += CheckProtocolAddress;
                    CheckCommandEvent += CheckCommand;
                    PerformCommandTaskEvent += PerformCommandTask;
                    StartSpectrumModeEvent += StartSpectrumMode;
                    count += 4;
                    break;
                case CommunicationJobs.StopSpectrumMode:
                    CheckProtocolAddressEvent += CheckProtocolAddress;
                    StopSpectrumModeEvent += StopSpectrumMode;
                    count += 2;
                    break;
                case CommunicationJobs.StartLoadCameraImages:
                    if (!ConnectionObject.Instance.IsRouted)
                    {
                        GetDeviceInfoTaskEvent += GetDeviceInfoTask;
                        CheckDeviceInfoEvent += CheckDeviceInfo;
                        count += 2;
                    }
                    CheckProtocolAddressEvent += CheckProtocolAddress;
                    CheckCommandEvent += CheckCommand;
                    PerformCommandTaskEvent += PerformCommandTask;
                    StartLoadCameraImagesEvent += StartLoadCameraImages;
                    count += 4;
                    break;
                // The three discharge table jobs differ only in the task attached to
                // SendDischargeTableTaskEvent.
                case CommunicationJobs.SendDischargeTableWithAdopt:
                    GetDeviceInfoTaskEvent += GetDeviceInfoTask;
                    CheckDeviceInfoEvent += CheckDeviceInfo;
                    CheckProtocolAddressEvent += CheckProtocolAddress;
                    SendDischargeTableTaskEvent += SendDischargeTableWithAdoptTask;
                    count += 4;
                    break;
                case CommunicationJobs.SendDischargeTableWithoutAdopt:
                    GetDeviceInfoTaskEvent += GetDeviceInfoTask;
                    CheckDeviceInfoEvent += CheckDeviceInfo;
                    CheckProtocolAddressEvent += CheckProtocolAddress;
                    SendDischargeTableTaskEvent += SendDischargeTableWithoutAdoptTask;
                    count += 4;
                    break;
                case CommunicationJobs.SendDischargeTableToConversionTable:
                    GetDeviceInfoTaskEvent += GetDeviceInfoTask;
                    CheckDeviceInfoEvent += CheckDeviceInfo;
                    CheckProtocolAddressEvent += CheckProtocolAddress;
                    SendDischargeTableTaskEvent += SendDischargeTableToConversionTableTask;
                    count += 4;
                    break;
                // Any unknown job cancels the session before anything is sent.
                default:
                    AddError(CommunicationErrors.ErrorUnknowJob);
                    cancellationtokensource.Cancel();
                    result = false;
                    break;
            }

            // The maximum grows by count and one step is completed at once. For an unknown job the
            // common steps are still counted, and the method returns false.
            progress.Report(new ProtocolProgress() { IncMaxValue = count, IncValue = 1 });
            return result;
        }

        /// <summary>
        /// Invokes the attached steps in one fixed order and skips any step whose event has no
        /// handler. Several steps attach or detach later steps while the run is in progress, so the
        /// order here is what makes those changes take effect. Many handlers in this class begin
        /// with Abort(), so once the session is cancelled the remaining handlers return early and
        /// the sequence itself goes on.
        /// </summary>
        public override async Task RunControllerTasks(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            try
            {
                // Runs first because it may attach the Bluetooth permission check tested next, and
                // because for SetupDevice it takes the protocol address from the schema before the
                // base objects are built.
                InitCommunicationObjectsEvent?.Invoke(progress);
                // A Bluetooth permission check is present only for Bluetooth connections. If it
                // fails, the session is cancelled and there is no connection to close.
                if (CheckPermissionBluetoothTaskEvent != null && !CheckPermissionBluetoothTaskEvent(progress))
                {
                    CloseConnectionTaskEvent -= CloseConnectionTask;
                    cancellationtokensource.Cancel();
                }
                // Runs before the connection is opened because it only reads the schema. It may
                // replace PerformCommandTask with the test mode or replacement handlers and attach
                // the send steps they need, and all of these must be in place before the later
                // steps are reached.
                CheckCommandEvent?.Invoke(progress);
                if (OpenConnectionTaskEvent != null)
                {
                    // If the connection cannot be opened, the unroute and the close are dropped,
                    // because there is nothing to undo.
                    if (!await OpenConnectionTaskEvent(cancellationToken, progress))
                    {
                        UnrouteDeviceTaskEvent -= UnrouteDeviceTask;
                        CloseConnectionTaskEvent -= CloseConnectionTask;
                        cancellationtokensource.Cancel();
                    }
                }
                if (RouteDeviceTaskEvent != null)
                {
                    await RouteDeviceTaskEvent(cancellationToken, progress);
                }
                if (GetDeviceInfoTaskEvent != null)
                {
                    // The selected device is passed explicitly. CheckDeviceInfo then compares the
                    // IDs gathered for it with the schema and, for the load jobs, with the station
                    // list entry.
                    await GetDeviceInfoTaskEvent(_devicelist.SelectedDevice, cancellationToken, progress);
                }
                CheckDeviceInfoEvent?.Invoke(progress);
                CheckProtocolAddressEvent?.Invoke(progress);
                // When no schema file matches the device, a web download is tried first. Reading
                // the schema from the device itself (TransferSchemaTask) is queued only if that
                // download also fails, and it runs later, after CheckOpenSetup.
                if (OpenSchemaEvent != null && !OpenSchema(progress))
                {
                    if (!await WebTransferSchemaTask(cancellationToken, progress))
                    {
                        TransferSchemaTaskEvent += TransferSchemaTask;
                    }
                }
                // Status and logger information are read once the schema is settled, so
                // CheckStatusInfo parses the status block into the matching schema.
                if (GetStatusInfoTaskEvent != null)
                {
                    await GetStatusInfoTaskEvent(_devicelist.SelectedDevice, cancellationToken, progress);
                }
                CheckStatusInfoEvent?.Invoke(progress);
                if (GetLoggerInfoTaskEvent != null)
                {
                    await GetLoggerInfoTaskEvent(_devicelist.SelectedDevice, cancellationToken, progress);
                }
                CheckLoggerInfoEvent?.Invoke(progress);

                // SwitchStationTaskEvent is attached only by CheckLoggerInfo, when the logger
                // reports a station other than the selected one. After a successful switch, the
                // device, status and logger information of the new station must be read again
                // before any parameters are touched.
                if (SwitchStationTaskEvent != null && await SwitchStationTaskEvent(cancellationToken, progress))
                {
                    if (GetDeviceInfoTaskEvent != null)
                    {
                        await GetDeviceInfoTaskEvent(_devicelist.SelectedDevice, cancellationToken, progress);
                    }
                    CheckDeviceInfoEvent?.Invoke(progress);
                    CheckProtocolAddressEvent?.Invoke(progress);
                    if (OpenSchemaEvent != null && !OpenSchema(progress))
                    {
                        if (!await WebTransferSchemaTask(cancellationToken, progress))
                        {
                            TransferSchemaTaskEvent += TransferSchemaTask;
                        }
                    }
                    if (GetStatusInfoTaskEvent != null)
                    {
                        await GetStatusInfoTaskEvent(_devicelist.SelectedDevice, cancellationToken, progress);
                    }
                    CheckStatusInfoEvent?.Invoke(progress);
                    if (GetLoggerInfoTaskEvent != null)
                    {
                        await GetLoggerInfoTaskEvent(_devicelist.SelectedDevice, cancellationToken, progress);
                    }
                    CheckLoggerInfoEvent?.Invoke(progress);
                }

                // When a stored setup matches the device's MelvatoID and EpromCRC, the parameters
                // are taken from it and the remaining load steps are skipped. The progress bar is
                // advanced by 4 to cover those skipped steps.
                if (CheckOpenSetupEvent != null && CheckOpenSetupEvent(progress))
                {
                    IncProgress(progress, 4);
                    return;
                }

                // TransferSchemaTaskEvent is attached above only when neither a schema file nor a
                // web download was found. TransferSchemaTask runs its own information checks with
                // Job temporarily set to LoadSchemaDevice. Status and logger information are
                // therefore read and checked again here under the real job, because
                // CheckStatusInfo writes different device fields for different jobs.
                if (TransferSchemaTaskEvent != null)
                {
                    await TransferSchemaTaskEvent(cancellationToken, progress);
                    if (GetStatusInfoTaskEvent != null)
                    {
                        await GetStatusInfoTaskEvent(_devicelist.SelectedDevice, cancellationToken, progress);
                    }
                    CheckStatusInfoEvent?.Invoke(progress);
                    if (GetLoggerInfoTaskEvent != null)
                    {
                        await GetLoggerInfoTaskEvent(_devicelist.SelectedDevice, cancellationToken, progress);
                    }
                    CheckLoggerInfoEvent?.Invoke(progress);
                }

                // Only SetupDevice attaches these two events. The user confirms the setup first,
                // and only then are serial number and config written.
                if (SetupDeviceConfirmationTaskEvent != null)
                {
                    await SetupDeviceConfirmationTaskEvent(cancellationToken, progress);
                }
                if (SendConfigAndSerialNumberTaskEvent != null)
                {
                    await SendConfigAndSerialNumberTaskEvent(cancellationToken, progress);
                }

                // The two load jobs run their command ($pt) in RunFinalizationTasks, after the
                // parameters have been loaded, rather than at this point.
                if (Job != CommunicationJobs.LoadParamDevice && Job != CommunicationJobs.LoadParamDevices)
                {
                    if (!_testmodereplacement)
                    {
                        // Runs the plain command, or whatever CheckCommand attached in its place,
                        // such as PerformTestModeCommandTask.
                        if (PerformCommandTaskEvent != null)
                        {
                            await PerformCommandTaskEvent(cancellationToken, progress);
                        }
                    }
                    else
                    {
                        bool confirmed = false;
                        if (PerformCommandTaskEvent != null)
                        {
                            // In the replacement flow this is TestModeReplacementMeasurement for
                            // the Test and Adjust types. CheckCommand leaves no handler here for
                            // AdjustSum and ResetSum, so for those only the confirmation loop
                            // runs.
                            await PerformCommandTaskEvent(cancellationToken, progress);
                        }
                        // The replacement flow repeats the confirmation until the user confirms or
                        // the job is aborted. Each TestModeReplacementConfirm call waits up to 60
                        // s, and a call that is not confirmed simply starts another round.
                        while (!Abort() && !confirmed)
                        {
                            if (PerformCommandWaitTaskEvent != null)
                            {
                                confirmed = await PerformCommandWaitTaskEvent(cancellationToken, progress);
                            }
                        }
                    }
                }

                // In LoadParamDevice this sends the priority parameters before the full list. In
                // the replacement flows other than Test, CheckCommand attaches here the task that
                // sends the modified offset or writes the sum target.
                if (PriorityCommandsTaskEvent != null)
                {
                    await PriorityCommandsTaskEvent(_devicelist.SelectedDevice, cancellationToken, progress);
                }
                // An empty list cancels the session for most jobs. SendCommandListTask then
                // returns at its Abort() check.
                PopulateCommandListEvent?.Invoke(progress);
                if (SendCommandListTaskEvent != null)
                {
                    await SendCommandListTaskEvent(_devicelist.SelectedDevice, cancellationToken, progress);
                }
                if (UpdateModifiedEvent != null)
                {
                    UpdateModifiedEvent(progress);
                    // For replacement flows, once the modified parameters have been sent and the
                    // modified flags reset, a measurement and confirmation run again.
                    // _testmodereplacementtype is forced to Measurement, so this second
                    // confirmation shows "finished" and asks for no target value.
                    if (_testmodereplacement)
                    {
                        if (PerformCommandTaskEvent != null)
                        {
                            await PerformCommandTaskEvent(cancellationToken, progress);
                        }
                        if (PerformCommandWaitTaskEvent != null)
                        {
                            _testmodereplacementtype = TestModeReplacementTypes.Test;
                            await PerformCommandWaitTaskEvent(cancellationToken, progress);
                        }
                    }
                }
                if (SwitchOnNormalModeTaskEvent != null)
                {
                    await SwitchOnNormalModeTaskEvent(_devicelist.SelectedDevice, cancellationToken, progress);
                }
                // StartSpectrumMode and StartLoadCameraImages may also have been attached by
                // PerformCommandTask, for test modes 32 and 47.
                StartPollingEvent?.Invoke(progress);
                StopPollingEvent?.Invoke(progress);
                StartSpectrumModeEvent?.Invoke(progress);
                StopSpectrumModeEvent?.Invoke(progress);
                StartLoadCameraImagesEvent?.Invoke(progress);
                // The multi-device jobs do all of their per-device work inside these two tasks.
                if (LoadDevicesTaskEvent != null)
                {
                    await LoadDevicesTaskEvent(cancellationToken, progress);
                }
                if (SendDevicesTaskEvent != null)
                {
                    await SendDevicesTaskEvent(cancellationToken, progress);
                }
                if (SendDischargeTableTaskEvent != null)
                {
                    await SendDischargeTableTaskEvent(cancellationToken, progress);
                }
                // SaveStationEvent is attached at most once, by the information checks, when
                // identity fields of the selected device have changed. SwitchStationTask drops it
                // again.
                SaveStationEvent?.Invoke(progress);
                // CheckUpdateParamTask is detached after its first success, so
                // RunFinalizationTasks does not repeat it. When bit 4096 of DeviceError is set,
                // the parameter reload and the factory-default command are also dropped.
                if (CheckUpdateParamTaskEvent != null && await CheckUpdateParamTaskEvent(cancellationToken, progress))
                {
                    CheckUpdateParamTaskEvent -= CheckUpdateParamTask;
                    // The value 4096 is tested as a single bit of DeviceError. The other bits are
                    // left untouched.
                    if ((DeviceError & 4096) != 0)
                    {
                        UpdateParamTaskEvent -= UpdateParamTask;
                        DefineFactoryDefaultCommandTaskEvent -= DefineFactoryDefaultCommandTask;
                    }
                }
                // Detached after a success so RunFinalizationTasks does not reload a second time.
                // After a failure it is tried again there.
                if (UpdateParamTaskEvent != null && await UpdateParamTaskEvent(cancellationToken, progress))
                {
                    UpdateParamTaskEvent -= UpdateParamTask;
                }
                if (DefineFactoryDefaultCommandTaskEvent != null)
                {
                    await DefineFactoryDefaultCommandTaskEvent(cancellationToken, progress);
                }
                // The measurement list is updated after any reload, so it reflects the final
                // parameter values.
                UpdateMeasurementListEvent?.Invoke(progress);
                CheckBundleEvent?.Invoke(progress);
            }
            catch
            {
                // An exception from any step ends this method without running the remaining steps.
                // It is recorded only as CommunicationInfos.Error.
                AddInfo(CommunicationInfos.Error);
            }
        }

        /// <summary>
        /// Completes what the main run started: it retries the parameter update steps, performs the
        /// command of the load jobs, updates the station ID, saves the setup, unroutes and closes.
        /// Each step that can be retried or that closes something is detached once it succeeds, so
        /// a second call does not repeat it.
        /// </summary>
        public override async Task RunFinalizationTasks(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            // Cancelling is disabled while finalizing. A cancelled session skips every
            // finalization step.
            CancelButtonEnabled = false;
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            // Retries the parameter update steps that did not succeed during the main run. Steps
            // that succeed are detached.
            if (CheckUpdateParamTaskEvent != null && await CheckUpdateParamTaskEvent(cancellationToken, progress))
            {
                CheckUpdateParamTaskEvent -= CheckUpdateParamTask;
            }
            if (UpdateParamTaskEvent != null && await UpdateParamTaskEvent(cancellationToken, progress))
            {
                UpdateParamTaskEvent -= UpdateParamTask;
            }
            // The load jobs perform their command here, once all parameters are loaded. This is
            // why RunControllerTasks skips the command for them.
            if ((Job == CommunicationJobs.LoadParamDevice || Job == CommunicationJobs.LoadParamDevices) && PerformCommandTaskEvent != null)
            {
                await PerformCommandTaskEvent(cancellationToken, progress);
            }
            // Station ID and stored setup are handled after the reloads above, so they use the
            // final values.
            UpdateDeviceStationIDEvent?.Invoke(progress);
            SaveSetupEvent?.Invoke(progress);
            // Unrouting and closing were detached earlier wherever there is nothing to undo, for
            // example when the connection failed to open or when test mode 193 or 194 was run.
            if (UnrouteDeviceTaskEvent != null && await UnrouteDeviceTaskEvent(cancellationToken, progress))
            {
                UnrouteDeviceTaskEvent -= UnrouteDeviceTask;
            }
            if (CloseConnectionTaskEvent != null && await CloseConnectionTaskEvent(cancellationToken, progress))
            {
                CloseConnectionTaskEvent -= CloseConnectionTask;
            }
            // FinalizeJob returns false after errors or an abort, so in that case it stays
            // attached.
            if (FinalizeJobEvent != null && FinalizeJobEvent(progress))
            {
                FinalizeJobEvent -= FinalizeJob;
            }
        }

        #endregion

        #region Controller events

        /// <summary>
        /// Each step of a job is one of these private events, and whether it has a handler decides
        /// whether the step runs. When a bool-returning event has several handlers, they all run in
        /// order but the invocation yields only the last handler's result.
        /// </summary>
        private event ControllerEvent InitCommunicationObjectsEvent;
        private event ControllerEvent CheckDeviceInfoEvent;
        private event ControllerEvent CheckStatusInfoEvent;
        private event ControllerEvent CheckLoggerInfoEvent;
        private event ControllerEvent CheckProtocolAddressEvent;
        private event ControllerEvent CheckCommandEvent;
        private event ControllerEvent PopulateCommandListEvent;
        private event ControllerEvent OpenSchemaEvent;
        private event ControllerEvent UpdateMeasurementListEvent;
        private event ControllerEvent UpdateModifiedEvent;
        private event ControllerEvent StartPollingEvent;
        private event ControllerEvent StopPollingEvent;
        private event ControllerEvent StartSpectrumModeEvent;
        private event ControllerEvent StopSpectrumModeEvent;
        private event ControllerEvent StartLoadCameraImagesEvent;
        private event ControllerEvent FinalizeJobEvent;
        private event ControllerEvent UpdateDeviceStationIDEvent;
        private event ControllerEvent SaveStationEvent;
        private event ControllerEvent CheckOpenSetupEvent;
        private event ControllerEvent SaveSetupEvent;
        private event ControllerEvent CheckBundleEvent;

        /// <summary>
        /// The task events are awaited. The device task events also take the StationDevice to work
        /// on, and the controller methods always pass the selected device.
        /// </summary>
        private event ControllerTaskEvent OpenConnectionTaskEvent;
        private event ControllerTaskEvent CloseConnectionTaskEvent;
        /// <summary>
        /// Despite its name this is a synchronous check. InitCommunicationObjects attaches it only
        /// for Bluetooth connections.
        /// </summary>
        private event ControllerEvent CheckPermissionBluetoothTaskEvent;
        private event ControllerTaskEvent RouteDeviceTaskEvent;
        private event ControllerTaskEvent UnrouteDeviceTaskEvent;
        private event ControllerDeviceTaskEvent GetDeviceInfoTaskEvent;
        private event ControllerDeviceTaskEvent GetStatusInfoTaskEvent;
        private event ControllerDeviceTaskEvent GetLoggerInfoTaskEvent;
        private event ControllerTaskEvent PerformCommandTaskEvent;
        /// <summary>
        /// Only CheckCommand attaches this event, with TestModeReplacementConfirm, for the
        /// replacement flows.
        /// </summary>
        private event ControllerTaskEvent PerformCommandWaitTaskEvent;
        private event ControllerDeviceTaskEvent PriorityCommandsTaskEvent;
        private event ControllerDeviceTaskEvent SendCommandListTaskEvent;
        private event ControllerTaskEvent TransferSchemaTaskEvent;
        private event ControllerTaskEvent LoadDevicesTaskEvent;
        private event ControllerTaskEvent SendDevicesTaskEvent;
        private event ControllerDeviceTaskEvent SwitchOnNormalModeTaskEvent;
        private event ControllerTaskEvent CheckUpdateParamTaskEvent;
        private event ControllerTaskEvent UpdateParamTaskEvent;
        private event ControllerTaskEvent SendDischargeTableTaskEvent;
        /// <summary>
        /// CheckLoggerInfo attaches this when the logger reports a different station.
        /// LoadDevicesTask detaches it again after one switch.
        /// </summary>
        private event ControllerTaskEvent SwitchStationTaskEvent;
        private event ControllerTaskEvent SetupDeviceConfirmationTaskEvent;
        private event ControllerTaskEvent SendConfigAndSerialNumberTaskEvent;
        private event ControllerTaskEvent DefineFactoryDefaultCommandTaskEvent;

        #endregion

        #region Controller functions

        /// <summary>
        /// For SetupDevice, the protocol address is taken from schema attributes 6 and 43 before
        /// the base objects are built. A value that cannot be parsed becomes 0.
        /// </summary>
        public override bool InitCommunicationObjects(IProgress<ProtocolProgress> progress)
        {
            if (Job == CommunicationJobs.SetupDevice)
            {
                SchemaItem item = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.CHANGE_COMPLEXEKEY);
                if (item != null)
                {
                    ComplexeKey = ValueHelper.StrToByte(item.Value, 0);
                }
                item = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.CHANGE_DEVICENUMBER);
                if (item != null)
                {
                    DeviceNumber = ValueHelper.StrToByte(item.Value, 0);
                }
            }
            // The base objects are built after the protocol address has been set, so they use the
            // key and number taken from the schema.
            bool result = base.InitCommunicationObjects(progress);
            if (result && _connection != null && _connection.Type == ConnectionType.Bluetooth)
            {
                CheckPermissionBluetoothTaskEvent += CheckPermissionBluetoothTask;
                // One extra progress step covers the permission check.
                progress.Report(new ProtocolProgress() { IncMaxValue = 1 });
            }
            return result;
        }

        /// <summary>
        /// Fills _commandlist for the current Job from the schema and grows the progress maximum by
        /// the number of commands, so that SendCommandListTask can advance once per command sent.
        /// Tasks that switch Job for a while call this to build lists for other purposes. For
        /// example, a list of 12 commands adds 12 to the maximum, and one step is completed for the
        /// populate itself.
        /// </summary>
        private bool PopulateCommandList(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            _commandlist.Populate(_schema, Job, ProtocolType, SpecialParam, Command, _connection.Type);
            // An empty command list is an error, except for jobs that may have nothing to send.
            if (_commandlist.Count < 1)
            {
                switch (Job)
                {
                    case CommunicationJobs.LoadUnsentParamDevice:
                    case CommunicationJobs.PerformCommand:
                    case CommunicationJobs.StartLoadCameraImages:
                    case CommunicationJobs.LoadPriorityParamDevice:
                    case CommunicationJobs.LoadDefaultParamDevice:
                        break;
                    default:
                        AddError(CommunicationErrors.ErrorEmptyCommandList);
                        cancellationtokensource.Cancel();
                        return false;
                }
            }
            progress.Report(new ProtocolProgress() { IncMaxValue = _commandlist.Count, IncValue = 1 });
            return true;
        }

        /// <summary>
        /// Checks the device information through the base class, then compares the device's IDs
        /// with the schema and decides for each job whether a difference is fatal. Finally it
        /// parses the device information reply into the schema. Every false result comes with an
        /// error added.
        /// </summary>
        private bool CheckDeviceInfo(IProgress<ProtocolProgress> progress)
        {
            if (!CheckDeviceInfoBase(progress))
            {
                if (!HasError())
                {
                    AddError(CommunicationErrors.ErrorCheckVersions);
                }
                return false;
            }

            // A difference in device type, setup or config, or a missing main menu, marks the
            // schema as not matching the device. The checks stop at the first difference found.
            bool identical = true;
            if (_schema.DeviceTypeID != DeviceTypeID)
            {
                identical = false;
            }
            else if (_schema.SetupID != SetupID)
            {
                identical = false;
            }
            else if (_schema.MainMenu == null)
            {
                identical = false;
            }
            else if (_schema.ConfigID != ConfigID)
            {
                identical = false;
            }

            switch (Job)
            {
                case CommunicationJobs.LoadParamDevice:
                case CommunicationJobs.LoadParamDevices:
                    // When the schema does not match the device or does not come from the device,
                    // a device in the station list with a different type or config is refused and
                    // a scan is suggested. In a service session, DeviceHelper.CompareDeviceTypeIDs
                    // decides whether two type IDs count as the same. If they do, the new type ID
                    // is taken over and the station is saved.
                    if ((!identical || _schema.Source != SchemaSource.Device) && _devicelist.SelectedDevice != null)
                    {
                        // Outside service sessions, any difference in type or config between the
                        // station list entry and the device counts. Example: a stored config of 3
                        // and a device config of 4 fail here and suggest a scan, even when the
                        // types match.
                        bool different = _devicelist.SelectedDevice.DeviceTypeID != DeviceTypeID || _devicelist.SelectedDevice.ConfigID != ConfigID;
                        if (Config.ProgramSession == ProgramSession.Service)
                        {
                            different = !DeviceHelper.CompareDeviceTypeIDs(_devicelist.SelectedDevice.DeviceTypeID, DeviceTypeID) || _devicelist.SelectedDevice.ConfigID != ConfigID;
                            if (!different && _devicelist.SelectedDevice.DeviceTypeID != DeviceTypeID)
                            {
                                _devicelist.SelectedDevice.DeviceTypeID = DeviceTypeID;
                                if (SaveStationEvent == null)
                                {
                                    SaveStationEvent += SaveStation;
                                }
                            }
                        }
                        if (different)
                        {
                            AddError(CommunicationErrors.CompareDevice);
                            AddMessage(CommunicationMessages.PerformScan);
                            return false;
                        }
                        // A different setup is not an error for the load jobs. The stored entry
                        // simply takes over the device's setup.
                        if (_devicelist.SelectedDevice.SetupID != SetupID)
                        {
                            _devicelist.SelectedDevice.SetupID = SetupID;
                        }
                    }
                    break;
                // Building the schema from the device needs an empty schema, whatever it held
                // before.
                case CommunicationJobs.LoadSchemaDevice:
                    _schema.Clear();
                    break;
                case CommunicationJobs.SetupDevice:
                    // For SetupDevice a different config is allowed. Only a different device type
                    // or setup is refused.
                    if (!identical && (_schema.DeviceTypeID != DeviceTypeID || _schema.SetupID != SetupID))
                    {
                        AddError(CommunicationErrors.ErrorCheckVersions);
                        return false;
                    }
                    break;
                default:
                    // All other jobs need an exact match of type, setup and config, and a loaded
                    // main menu.
                    if (!identical)
                    {
                        AddError(CommunicationErrors.ErrorCheckVersions);
                        return false;
                    }
                    break;
            }

            // Runs for every accepted job. For LoadSchemaDevice that is right after the schema was
            // cleared, so the device information block is the first thing parsed into it.
            if (!SchemaTextHelper.TxtBlockDeviceInfo(_protocol.Response, _schema))
            {
                AddError(CommunicationErrors.ErrorCheckVersions);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the status reply through the base class, parses it into the schema and records
        /// the device's identity fields in the station's device list. What is written depends on
        /// the connection mode and the job. In station mode a save is scheduled only when a field
        /// has actually changed.
        /// </summary>
        private bool CheckStatusInfo(IProgress<ProtocolProgress> progress)
        {
            if (!CheckStatusInfoBase(progress))
            {
                if (!HasError())
                {
                    AddError(CommunicationErrors.ErrorCheckVersions);
                }
                return false;
            }

            string response = _protocol.Response;
            if (Job == CommunicationJobs.SetupDevice)
            {
                // The name before parsing, kept for the restore below.
                string device = _schema.Device;
                if (!SchemaTextHelper.TxtBlockStatusInfo(response, _schema))
                {
                    return false;
                }
                // During setup, a device name that was already set is kept as long as the station
                // list is still empty, even if the status block overwrote it.
                if (_devicelist.DeviceObjects.Count == 0 && _schema.Device != device)
                {
                    _schema.Device = device;
                }
            }
            else if (!SchemaTextHelper.TxtBlockStatusInfo(response, _schema))
            {
                return false;
            }

            switch (ConnectionObject.Instance.ConnectionMode)
            {
                case ConnectionMode.Connection:
                    // In direct mode without any known device, the connected device becomes the
                    // first entry of the list. Otherwise only the selected device is updated, and
                    // which fields are written depends on the job.
                    if (_devicelist.DeviceObjects.Count == 0)
                    {
                        // The new entry takes key and number from the protocol object and the
                        // identity fields read from the device. Its recovery data is updated right
                        // after it is added.
                        StationDevice newdevice = new StationDevice()
                        {
                            ComplexeKey = _protocol.ComplexeKey,
                            DeviceNumber = _protocol.DeviceNumber,
                            ID = _schema.ID,
                            SystemID = SystemID,
                            DeviceTypeID = DeviceTypeID,
                            SetupID = SetupID,
                            ConfigID = ConfigID,
                            ConfigCount = ConfigCount,
                            SoftwareVersionID = SoftwareVersion,
                            HardwareVersionID = HardwareVersion,
                            SerialNumber = SerialNumber,
                            OverlayNumber = OverlayNumber,
                            Device = Device,
                            DeviceClassID = DeviceClassID,
                            PortsBitPattern = BitPattern,
                            ConnectionPort = ConnectionPort,
                            RecoveryTime = RecoveryTime
                        };
                        _devicelist.AddDevice(newdevice);
                        _devicelist.UpdateRecovery(newdevice);
                    }
                    else
                    {
                        StationDevice selecteddevice = _devicelist.SelectedDevice;
                        if (selecteddevice != null)
                        {
                            // The load jobs refresh only the version, serial, overlay, system and
                            // recovery fields. Jobs other than these and SetupDevice write no
                            // identity field here, only the recovery data below.
                            if (Job == CommunicationJobs.LoadParamDevice || Job == CommunicationJobs.LoadParamDevices)
                            {
                                selecteddevice.SerialNumber = SerialNumber;
                                selecteddevice.OverlayNumber = OverlayNumber;
                                selecteddevice.SoftwareVersionID = SoftwareVersion;
                                selecteddevice.HardwareVersionID = HardwareVersion;
                                selecteddevice.SystemID = SystemID;
                                selecteddevice.RecoveryTime = RecoveryTime;
                            }
                            else if (Job == CommunicationJobs.SetupDevice)
                            {
                                // SetupDevice may have changed every identity field, so all of
                                // them are copied, just as for a new entry.
                                selecteddevice.ComplexeKey = _protocol.ComplexeKey;
                                selecteddevice.DeviceNumber = _protocol.DeviceNumber;
                                selecteddevice.ID = _schema.ID;
                                selecteddevice.SystemID = SystemID;
                                selecteddevice.DeviceTypeID = DeviceTypeID;
                                selecteddevice.SetupID = SetupID;
                                selecteddevice.ConfigID = ConfigID;
                                selecteddevice.ConfigCount = ConfigCount;
                                selecteddevice.SoftwareVersionID = SoftwareVersion;
                                selecteddevice.HardwareVersionID = HardwareVersion;
                                selecteddevice.SerialNumber = SerialNumber;
                                selecteddevice.OverlayNumber = OverlayNumber;
                                selecteddevice.Device = Device;
                                selecteddevice.DeviceClassID = DeviceClassID;
                                selecteddevice.PortsBitPattern = BitPattern;
                                selecteddevice.ConnectionPort = ConnectionPort;
                                selecteddevice.RecoveryTime = RecoveryTime;
                            }
                            _devicelist.UpdateRecovery(selecteddevice);
                        }
                    }
                    break;
                case ConnectionMode.Station:
                    if (_devicelist.SelectedDevice != null)
                    {
                        // In station mode every changed identity field is written to the selected
                        // device. SaveStation is attached once, so the station is saved only when
                        // something actually changed.
                        if (_devicelist.SelectedDevice.SerialNumber != SerialNumber)
                        {
                            _devicelist.SelectedDevice.SerialNumber = SerialNumber;
                            if (SaveStationEvent == null)
                            {
                                SaveStationEvent += SaveStation;
                            }
                        }
                        if (_devicelist.SelectedDevice.OverlayNumber != OverlayNumber)
                        {
                            _devicelist.SelectedDevice.OverlayNumber = OverlayNumber;
                            if (SaveStationEvent == null)
                            {
                                SaveStationEvent += SaveStation;
                            }
                        }
                        if (_devicelist.SelectedDevice.SoftwareVersionID != SoftwareVersion)
                        {
                            _devicelist.SelectedDevice.SoftwareVersionID = SoftwareVersion;
                            if (SaveStationEvent == null)
                            {
                                SaveStationEvent += SaveStation;
                            }
                        }
                        if (_devicelist.SelectedDevice.HardwareVersionID != HardwareVersion)
                        {
                            _devicelist.SelectedDevice.HardwareVersionID = HardwareVersion;
                            if (SaveStationEvent == null)
                            {
                                SaveStationEvent += SaveStation;
                            }
                        }
                        if (_devicelist.SelectedDevice.SystemID != SystemID)
                        {
                            _devicelist.SelectedDevice.SystemID = SystemID;
                            if (SaveStationEvent == null)
                            {
                                SaveStationEvent += SaveStation;
                            }
                        }
                        // The recovery time is written every time, but on its own it never
                        // schedules a save.
                        _devicelist.SelectedDevice.RecoveryTime = RecoveryTime;
                        _devicelist.UpdateRecovery(_devicelist.SelectedDevice);
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Checks the logger information and reconciles station number and MelvatoID between the
        /// device, the selected device entry and the station. Returning true with
        /// SwitchStationTaskEvent attached is how it asks RunControllerTasks or LoadDeviceListTask
        /// to switch station instead of failing.
        /// </summary>
        private bool CheckLoggerInfo(IProgress<ProtocolProgress> progress)
        {
            // Sensors whose SystemID is below 37000 are not asked for logger information. The step
            // counts as done and succeeds.
            if (DeviceClass == DeviceClass.Sensor && SystemID < 37000)
            {
                // Example: a sensor with SystemID 36500 skips the logger read, while one with
                // 37000 does not.
                IncProgress(progress);
                return true;
            }
            if (!CheckLoggerInfoBase(progress))
            {
                if (!HasError())
                {
                    AddError(CommunicationErrors.ErrorCheckVersions);
                }
                return false;
            }

            // Only the logger device carries the station number and MelvatoID. When the selected
            // device is the logger, those values are adopted if they are still empty, and they
            // must match the connected station. A mismatch queues a station switch instead of
            // failing.
            if (_devicelist.SelectedDevice == _devicelist.LoggerDevice)
            {
                // An empty station number means the logger entry has not been assigned yet, so it
                // takes over the values read from the device before they are compared below.
                if (_devicelist.SelectedDevice.StationNumber == "")
                {
                    _devicelist.SelectedDevice.StationNumber = StationNumber;
                    _devicelist.SelectedDevice.MelvatoID = MelvatoID;
                    // With a station open, the values taken over must match it. Without one, the
                    // station list is searched for a station with the same number and MelvatoID.
                    if (_station != null)
                    {
                        if (_station.StationNumber != StationNumber)
                        {
                            AddError(CommunicationErrors.ErrorCheckStationID);
                            return false;
                        }
                        if (_station.MelvatoID != MelvatoID)
                        {
                            AddError(CommunicationErrors.ErrorCheckStationID);
                            return false;
                        }
                    }
                    else if (!_devicelist.ConnectionStationExists)
                    {
                        foreach (StationObject station in StationsListObject.Instance.StationObjects.Values)
                        {
                            // The first match is enough to mark that the connected station exists
                            // in the list.
                            if (_devicelist.SelectedDevice.StationNumber.ToUpper() == station.StationNumber.ToUpper() && _devicelist.SelectedDevice.MelvatoID == station.MelvatoID)
                            {
                                _devicelist.ConnectionStationExists = true;
                                break;
                            }
                        }
                    }
                }
                // Station numbers are compared case-insensitively. A difference here returns true
                // so that RunControllerTasks performs the switch.
                if (StationNumber.ToUpper() != _devicelist.SelectedDevice.StationNumber.ToUpper() || MelvatoID != _devicelist.SelectedDevice.MelvatoID)
                {
                    SwitchStationTaskEvent += SwitchStationTask;
                    return true;
                }
            }
            else if (_devicelist.SelectedDevice.MelvatoID == 0)
            {
                // Devices other than the logger take the MelvatoID only when they have none yet,
                // and they never start a station switch.
                _devicelist.SelectedDevice.MelvatoID = MelvatoID;
            }

            // The device date is stored only when one was actually read, that is, when it is later
            // than DateTime.MinValue.
            if (_datetime > DateTime.MinValue)
            {
                _devicelist.SelectedDevice.DateTime = _datetime;
            }
            return true;
        }

        /// <summary>
        /// Validates Command for the current job and sets TestMode, the wait time and the quiet and
        /// normal-mode flags that apply when the command is performed. For test mode commands it
        /// also rewires the later steps: it attaches either the replacement flow handlers, or
        /// PerformTestModeCommandTask together with the send steps it needs. In both cases it
        /// raises the progress maximum to match.
        /// </summary>
        private bool CheckCommand(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            SchemaItem item;
            switch (Job)
            {
                case CommunicationJobs.LoadParamDevice:
                case CommunicationJobs.LoadParamDevices:
                    // The load jobs accept only "$pt" as their command.
                    if (Command == "$pt")
                    {
                        TestMode = 255;
                        break;
                    }
                    AddError(CommunicationErrors.ErrorCheckCommand);
                    return false;
                case CommunicationJobs.SetupDevice:
                case CommunicationJobs.PerformCommand:
                case CommunicationJobs.StartPolling:
                case CommunicationJobs.StartPollingStorage:
                case CommunicationJobs.StartSpectrumMode:
                case CommunicationJobs.StartLoadCameraImages:
                    // With _setquiet false, PerformCommandTask switches the device to normal mode
                    // before it sends the command.
                    if (Command == "$mt")
                    {
                        TestMode = 255;
                        _setquiet = false;
                        _setnormalmode = false;
                        break;
                    }
                    if (Command == "$pt")
                    {
                        TestMode = 255;
                        _setquiet = false;
                        _setnormalmode = false;
                        break;
                    }
                    // "_ts" still switches the device quietly, since only normal mode is disabled
                    // here.
                    if (Command == "_ts")
                    {
                        TestMode = 255;
                        _setnormalmode = false;
                        break;
                    }

                    // Any other command text is looked up as a menu path in the schema.
                    item = SchemaHelper.ItemOfPath(_schema.MainMenu, Command);
                    // ItemType 16 is the only item type accepted as a command.
                    if (item == null || item.ItemType != ItemTypeConstants.COMMAND)
                    {
                        AddError(CommunicationErrors.ErrorCheckCommand);
                        return false;
                    }
                    // The item is read as a SchemaItemCommand because its type was checked as a
                    // command above. Example: a WaitTime of "120" gives a 120 s test mode wait,
                    // while an empty or unparsable one gives 900 s.
                    TestMode = (item as SchemaItemCommand).Command;
                    TestModeWaitTime = ValueHelper.DecimalStringToFloat((item as SchemaItemCommand).WaitTime, 900);

                    // Commands that are not test modes are run as plain commands.
                    if (!SchemaHelper.CommandIsTestMode(_testmode))
                    {
                        break;
                    }

                    // When the schema describes a replacement flow for this test mode, the plain
                    // command is replaced by a measurement and confirmation sequence. The extra
                    // steps registered depend on the replacement type.
                    if (SchemaHelper.TestModeReplacementParameters(_schema, item, out _testmodereplacementtype, out _testmodereplacementoffsetitem, out _testmodereplacementlabel, out _testmodereplacementunit, out _testmodereplacementmeasurementnumber))
                    {
                        TestModeReplacement = true;
                        // The plain command is taken out, so only the replacement handlers run in
                        // its place.
                        PerformCommandTaskEvent -= PerformCommandTask;
                        switch (_testmodereplacementtype)
                        {
                            case TestModeReplacementTypes.Test:
                                TestModeReplacementActualValueMeasured = false;
                                TestModeReplacementActualValue = double.NaN;
                                // A measurement-only flow has no target to choose. Its target is
                                // set to 0, which differs from NaN.
                                TestModeReplacementTargetValue = 0;
                                ConfirmationMode = false;
                                PerformCommandTaskEvent += TestModeReplacementMeasurement;
                                PerformCommandWaitTaskEvent += TestModeReplacementConfirm;
                                progress.Report(new ProtocolProgress() { IncMaxValue = 1 });
                                break;
                            case TestModeReplacementTypes.Adjust:
                                TestModeReplacementActualValueMeasured = false;
                                TestModeReplacementActualValue = double.NaN;
                                TestModeReplacementTargetValue = double.NaN;
                                ConfirmationMode = false;
                                PerformCommandTaskEvent += TestModeReplacementMeasurement;
                                PerformCommandWaitTaskEvent += TestModeReplacementConfirm;
                                PriorityCommandsTaskEvent += TestModeReplacementSendModifiedTask;
                                PopulateCommandListEvent += PopulateCommandList;
                                SendCommandListTaskEvent += SendCommandListTask;
                                UpdateModifiedEvent += UpdateModified;
                                progress.Report(new ProtocolProgress() { IncMaxValue = 5 });
                                break;
                            case TestModeReplacementTypes.AdjustSum:
                                TestModeReplacementActualValueMeasured = false;
                                // In the adjust and reset flows no measurement is taken, so the
                                // actual value starts at 0. The reset flow also fixes the target
                                // at 0, so the confirmation becomes possible straight away.
                                TestModeReplacementActualValue = 0;
                                TestModeReplacementTargetValue = double.NaN;
                                ConfirmationMode = false;
                                // AdjustSum takes no measurement. The actual value is preset, the
                                // user chooses a target during the confirmation, and
                                // TestModeReplacementAdjustSumTask writes that target.
                                PerformCommandWaitTaskEvent += TestModeReplacementConfirm;
                                PriorityCommandsTaskEvent += TestModeReplacementAdjustSumTask;
                                UpdateModifiedEvent += UpdateModified;
                                progress.Report(new ProtocolProgress() { IncMaxValue = 5 });
                                break;
                            case TestModeReplacementTypes.ResetSum:
                                TestModeReplacementActualValueMeasured = false;
                                TestModeReplacementActualValue = 0;
                                TestModeReplacementTargetValue = 0;
                                ConfirmationMode = false;
                                // ResetSum needs no value from the user. Both values are preset to
                                // 0, and the same sum write then sends 0.
                                PerformCommandWaitTaskEvent += TestModeReplacementConfirm;
                                PriorityCommandsTaskEvent += TestModeReplacementAdjustSumTask;
                                progress.Report(new ProtocolProgress() { IncMaxValue = 2 });
                                break;
                        }
                    }
                    else
                    {
                        // Other test modes run through PerformTestModeCommandTask, which listens
                        // to the raw device stream until the end trigger arrives.
                        PerformCommandTaskEvent -= PerformCommandTask;
                        PerformCommandTaskEvent += PerformTestModeCommandTask;
                        PopulateCommandListEvent += PopulateCommandList;
                        SendCommandListTaskEvent += SendCommandListTask;
                        progress.Report(new ProtocolProgress() { IncMaxValue = 2 });
                    }
                    break;
                // A read command only has to exist as a path. Its item type is not checked.
                case CommunicationJobs.PerformReadCommand:
                    item = SchemaHelper.ItemOfPath(_schema.MainMenu, Command);
                    if (item == null)
                    {
                        AddError(CommunicationErrors.ErrorCheckCommand);
                        return false;
                    }
                    break;
                default:
                    AddError(CommunicationErrors.ErrorCheckCommand);
                    return false;
            }

            // Reached only for accepted commands. Every rejection above returns before progress
            // advances.
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Decides whether the current schema can be used for the device IDs read in this session,
        /// and reloads it from the schema file when it cannot. On failure the schema is left
        /// cleared but with the device IDs set. WebTransferSchemaTask relies on this, because it
        /// builds the name of the file to download from those IDs.
        /// </summary>
        private bool OpenSchema(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            bool valid = true;
            // The loaded schema is reused only if it came from the device and its type, setup and
            // config all match. Otherwise it is cleared and reloaded from the schema file for
            // these IDs. A nonzero result from LoadSchemaFile means no file was found.
            if (_schema.Source == SchemaSource.Device)
            {
                if (_schema.DeviceTypeID != DeviceTypeID)
                {
                    valid = false;
                }
                else if (_schema.SetupID != SetupID)
                {
                    valid = false;
                }
                else if (_schema.ConfigID != ConfigID)
                {
                    valid = false;
                }
                else if (_schema.MainMenu == null)
                {
                    valid = false;
                }
            }
            else
            {
                valid = false;
            }

            if (!valid)
            {
                _schema.Clear();
                _schema.SystemID = SystemID;
                _schema.DeviceTypeID = DeviceTypeID;
                _schema.SetupID = SetupID;
                _schema.ConfigID = ConfigID;
                // A missing file returns false without advancing progress. The caller then tries
                // the web download and, after that, reading the schema from the device.
                if (_schema.LoadSchemaFile() != 0)
                {
                    return false;
                }
                // SystemID is set again after loading, because the schema file may hold another
                // value.
                _schema.SystemID = SystemID;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Writes the schema built from the device to its schema file. TransferSchemaTask calls
        /// this before OpenSchema loads that file again.
        /// </summary>
        private bool SaveSchema(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            if (_schema.SaveSchemaFile() != 0)
            {
                AddError(CommunicationErrors.ErrorGenerateSchema);
                return false;
            }
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Empties the schema before it is rebuilt from the device's replies.
        /// </summary>
        private bool ClearSchema(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            _schema.Clear();
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Refreshes the parameter values first and the measurement list items second, both from
        /// the schema as the command list left it.
        /// </summary>
        private bool UpdateMeasurementList(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            _schema.Parameter.UpdateValues(_schema);
            _schema.MeasurementList.UpdateItems(_schema);
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Resets the modified state throughout the main menu, so values just sent or loaded no
        /// longer count as changed.
        /// </summary>
        private bool UpdateModified(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            SchemaHelper.UpdateModifies(_schema.MainMenu, false);
            // Records whether the overlay was set up from parameters read from the device.
            _devicelist.SelectedDevice.OverlayFlags.ParameterLoadedFromDevice = SchemaHelper.CheckOverlayInitialized(true, _schema);
            IncProgress(progress);
            return true;
        }

        private bool UpdateDeviceStationID(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            if (ConnectionObject.Instance.ConnectionMode == ConnectionMode.Connection)
            {
                if (SpecialParam.HasFlag(CommunicationSpecialParam.StationNumber))
                {
                    // Station number and MelvatoID are taken from attributes 42 and 41 only in
                    // direct mode, and only when the job's special parameters include them.
                    SchemaItem stationnumberitem = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.CHANGE_STATIONNUMBER);
                    if (stationnumberitem != null)
                    {
                        _devicelist.SelectedDevice.StationNumber = stationnumberitem.Value;
                    }
                }
                if (SpecialParam.HasFlag(CommunicationSpecialParam.MelvatoID))
                {
                    SchemaItem sommeriditem = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.CHANGE_SOMMERID);
                    if (sommeriditem != null)
                    {
                        // A MelvatoID that cannot be parsed keeps the previous value.
                        _devicelist.SelectedDevice.MelvatoID = ValueHelper.StringToUInt(sommeriditem.Value, _devicelist.SelectedDevice.MelvatoID);
                    }
                }
            }
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Saves the selected station and tells the user on Android. Unlike most steps, it advances
        /// no progress.
        /// </summary>
        private bool SaveStation(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            StationsListObject.Instance.SelectedStation.Save();
            if (Config.ProgramPlatform == ProgramPlatform.Android)
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgStationSaved"), null, null, LngMng.GetString("ButtonOk"));
            }
            return true;
        }

        /// <summary>
        /// Asks SetupHelpers for a stored setup that matches MelvatoID and EpromCRC. A true result
        /// tells the callers to skip reading the parameters from the device.
        /// </summary>
        private bool CheckOpenSetup(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            bool opened = SetupHelpers.CheckOpenSetup(_schema, MelvatoID, EpromCRC);
            if (opened)
            {
                // The overlay flag is refreshed only when a stored setup was opened.
                _devicelist.SelectedDevice.OverlayFlags.ParameterLoadedFromDevice = SchemaHelper.CheckOverlayInitialized(true, _schema);
            }
            IncProgress(progress);
            return opened;
        }

        /// <summary>
        /// Stores the schema under the same MelvatoID and EpromCRC that CheckOpenSetup looks up, so
        /// a later load can skip the device read.
        /// </summary>
        private bool SaveSetup(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            SetupHelpers.SaveSetup(_schema, MelvatoID, EpromCRC);
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sets the camera image flag on the shared connection object. A flag that is already set
        /// is left as it is.
        /// </summary>
        private bool StartLoadCameraImages(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            if (!ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.CameraImageMode))
            {
                ConnectionObject.Instance.AddConnectionFlag(ConnectionFlags.CameraImageMode);
            }
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Completes the job in the schema and station data once all steps have run. After errors
        /// or an abort it returns false, which keeps it attached, and for LoadParamDevice it also
        /// clears the partly loaded schema.
        /// </summary>
        private bool FinalizeJob(IProgress<ProtocolProgress> progress)
        {
            switch (Job)
            {
                case CommunicationJobs.LoadParamDevice:
                    if (HasError() || Abort())
                    {
                        _schema.Clear();
                        return false;
                    }
                    // Marking the schema as coming from the device lets OpenSchema reuse it next
                    // time, as long as the IDs still match.
                    if (_schema.Source != SchemaSource.Device)
                    {
                        _schema.Source = SchemaSource.Device;
                        SchemaHelper.UpdateDeviceLevelEnabled(_schema.MainMenu, _devicelist.SelectedDevice.Level);
                    }
                    SchemaHelper.UpdateOverlayEnabled(_schema);
                    break;
                case CommunicationJobs.LoadParamDevices:
                    if (HasError() || Abort())
                    {
                        try
                        {
                            // After a failed multi-device load, the first device is selected. An
                            // empty list leaves the selection as it is.
                            _devicelist.SelectedDevice = _devicelist.FlattenDevices.First();
                        }
                        catch
                        {
                        }
                        return false;
                    }
                    // Every schema in the global list is marked as loaded from the device. Its
                    // level and overlay enabling are set from its own device, when that device is
                    // still in the station.
                    foreach (KeyValuePair<Guid, SchemaObject> entry in SchemaListObject.Instance.SchemaObjects)
                    {
                        entry.Value.Source = SchemaSource.Device;
                        StationDevice stationdevice = StationDeviceHelper.StationDeviceOfID(entry.Key);
                        if (stationdevice != null)
                        {
                            SchemaHelper.UpdateDeviceLevelEnabled(entry.Value.MainMenu, stationdevice.Level);
                        }
                        SchemaHelper.UpdateOverlayEnabled(entry.Value);
                    }
                    break;
                case CommunicationJobs.SendParamDeviceComplete:
                case CommunicationJobs.SendParamDeviceModified:
                case CommunicationJobs.SetupDevice:
                case CommunicationJobs.SendDischargeTableWithAdopt:
                case CommunicationJobs.SendDischargeTableWithoutAdopt:
                case CommunicationJobs.SendDischargeTableToConversionTable:
                    if (HasError() || Abort())
                    {
                        return false;
                    }
                    if (_schema.Source != SchemaSource.Device)
                    {
                        _schema.Source = SchemaSource.Device;
                        SchemaHelper.UpdateDeviceLevelEnabled(_schema.MainMenu, _devicelist.SelectedDevice.Level);
                    }
                    SchemaHelper.UpdateOverlayEnabled(_schema);
                    // The new key and number are taken over into the device entry only when the
                    // job sends the protocol address.
                    if (SpecialParam.HasFlag(CommunicationSpecialParam.ProtocolAddress))
                    {
                        SchemaItem complexekeyitem = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.CHANGE_COMPLEXEKEY);
                        SchemaItem devicenumberitem = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.CHANGE_DEVICENUMBER);
                        if (complexekeyitem != null && devicenumberitem != null)
                        {
                            byte complexekey = ValueHelper.StrToByte(complexekeyitem.Value, 255);
                            byte devicenumber = ValueHelper.StrToByte(devicenumberitem.Value, 255);
                            // StrToByte falls back to 255, so an empty or unparsable key or number
                            // fails this check. Only addresses from 0 to 99 are taken over into
                            // the device and the station.
                            if (complexekey <= 99 && devicenumber <= 99)
                            {
                                _devicelist.SelectedDevice.ComplexeKey = complexekey;
                                _devicelist.SelectedDevice.DeviceNumber = devicenumber;
                                if (ConnectionObject.Instance.ConnectionMode == ConnectionMode.Station)
                                {
                                    // In station mode the station is saved through a copy.
                                    // AddStation runs only when Save() returns 0.
                                    StationsListObject.Instance.CopiedStation.CopyFrom(_station, false, false);
                                    if (StationsListObject.Instance.CopiedStation.Save() == 0)
                                    {
                                        StationsListObject.Instance.AddStation(StationsListObject.Instance.CopiedStation, false);
                                        if (Config.ProgramPlatform == ProgramPlatform.Android)
                                        {
                                            Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgStationSaved"), null, null, LngMng.GetString("ButtonOk"));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The self-assignment of Modified, together with the explicit notification,
                    // makes views refresh the Modified state after sending.
                    _schema.Modified = _schema.Modified;
                    ((MvxNotifyPropertyChanged)_schema).RaisePropertyChanged(() => _schema.Modified);
                    break;
                case CommunicationJobs.SendParamDevicesModified:
                case CommunicationJobs.SendParamSubdevicesComplete:
                case CommunicationJobs.SendParamSubdevicesModified:
                    if (HasError() || Abort())
                    {
                        return false;
                    }
                    foreach (KeyValuePair<Guid, SchemaObject> entry in SchemaListObject.Instance.SchemaObjects)
                    {
                        SchemaObject schema = entry.Value;
                        if (schema.Source != SchemaSource.Device)
                        {
                            schema.Source = SchemaSource.Device;
                            SchemaHelper.UpdateDeviceLevelEnabled(schema.MainMenu, _devicelist.SelectedDevice.Level);
                        }
                        SchemaHelper.UpdateOverlayEnabled(schema);
                        if (SpecialParam.HasFlag(CommunicationSpecialParam.ProtocolAddress))
                        {
                            SchemaItem complexekeyitem = SchemaHelper.ItemOfAttribute(schema.MainMenu, AttributeConstants.CHANGE_COMPLEXEKEY);
                            SchemaItem devicenumberitem = SchemaHelper.ItemOfAttribute(schema.MainMenu, AttributeConstants.CHANGE_DEVICENUMBER);
                            if (complexekeyitem != null && devicenumberitem != null)
                            {
                                byte complexekey = ValueHelper.StrToByte(complexekeyitem.Value, 255);
                                byte devicenumber = ValueHelper.StrToByte(devicenumberitem.Value, 255);
                                if (complexekey <= 99 && devicenumber <= 99)
                                {
                                    _devicelist.SelectedDevice.ComplexeKey = complexekey;
                                    _devicelist.SelectedDevice.DeviceNumber = devicenumber;
                                    if (ConnectionObject.Instance.ConnectionMode == ConnectionMode.Station)
                                    {
                                        StationsListObject.Instance.CopiedStation.CopyFrom(_station, false, false);
                                        if (StationsListObject.Instance.CopiedStation.Save() == 0)
                                        {
                                            StationsListObject.Instance.AddStation(StationsListObject.Instance.CopiedStation, false);
                                            if (Config.ProgramPlatform == ProgramPlatform.Android)
                                            {
                                                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgStationSaved"), null, null, LngMng.GetString("ButtonOk"));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        schema.Modified = schema.Modified;
                        ((MvxNotifyPropertyChanged)schema).RaisePropertyChanged(() => schema.Modified);
                    }
                    // After sending, each device's overlay flag follows the Modified state of its
                    // own schema.
                    foreach (StationDevice stationdevice in _devicelist.FlattenDevices)
                    {
                        if (SchemaListObject.Instance.SchemaObjects.ContainsKey(stationdevice.ID))
                        {
                            stationdevice.OverlayFlags.SchemaModified = SchemaListObject.Instance.SchemaObjects[stationdevice.ID].Modified;
                        }
                    }
                    break;
            }

            IncProgress(progress);
            return true;
        }

        #endregion

        #region Controller tasks

        /// <summary>
        /// OpenConnectionTaskBase does the actual opening. A false result makes RunControllerTasks
        /// drop the unroute and close steps and cancel the session.
        /// </summary>
        private async Task<bool> OpenConnectionTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            // With an open connection the IDs are taken from the schema, since no device
            // information may be read in this session.
            if (ConnectionObject.Instance.IsConnected)
            {
                SystemID = _schema.SystemID;
                DeviceTypeID = _schema.DeviceTypeID;
                SetupID = _schema.SetupID;
                ConfigID = _schema.ConfigID;
                SoftwareVersion = _schema.SoftwareVersionID;
                HardwareVersion = _schema.HardwareVersionID;
                Device = _schema.Device;
            }
            return await OpenConnectionTaskBase(cancellationToken, progress);
        }

        /// <summary>
        /// Wakes the device, switches it to normal mode unless _setquiet is set, sends the command
        /// through the base class, and then acts on the reply and on the test mode. Several test
        /// modes change which later steps run and whether the connection stays open.
        /// </summary>
        private async Task<bool> PerformCommandTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressPerformCommand") });
            await SendWakeUpTask(cancellationToken, progress);
            if (!_setquiet && !await SwitchOnNormalModeTask(_devicelist.SelectedDevice, cancellationToken, progress))
            {
                return false;
            }
            if (!await PerformCommandTaskBase(cancellationToken, progress))
            {
                return false;
            }

            if (Job == CommunicationJobs.PerformCommand)
            {
                if (Command == "$mt")
                {
                    // For "$mt" the schema is marked as measuring, and the measurement list is
                    // updated for that state.
                    Schema.IsMeasuring = true;
                    Schema.MeasurementList.UpdateOnIsMeasuring(Schema.IsMeasuring);
                }
            }
            else if (Job == CommunicationJobs.PerformReadCommand)
            {
                // The reply of the read command is parsed into the schema. Error bits accumulate
                // in DeviceError, while CodeError holds only the latest code. Example: a
                // DeviceError of 1 and a reply carrying 4 give 5.
                Tuple<ushort, ushort> errors = SchemaTextHelper.TxtBlockValue(_protocol.Response, _schema, ErrorCommandList);
                DeviceError |= errors.Item1;
                CodeError = errors.Item2;
            }

            // Test mode 255 means no test mode. In that case only "$mt" and "$pt" keep the
            // connection open.
            if (_testmode == 255)
            {
                if (Command == "$mt" || Command == "$pt")
                {
                    _keepconnected = true;
                }
            }
            else if (_testmode == 32)
            {
                // Test mode 32 keeps the connection, disables the switch to normal mode and
                // attaches StartSpectrumMode once, advancing one extra step.
                _keepconnected = true;
                _setnormalmode = false;
                if (StartSpectrumModeEvent == null)
                {
                    StartSpectrumModeEvent += StartSpectrumMode;
                }
                IncProgress(progress, 1);
            }
            else if (_testmode == 47)
            {
                _keepconnected = true;
                _setnormalmode = false;
                if (StartLoadCameraImagesEvent == null)
                {
                    StartLoadCameraImagesEvent += StartLoadCameraImages;
                }
                IncProgress(progress, 1);
            }
            else if (_testmode == 193 || _testmode == 194)
            {
                // For test modes 193 and 194 the connection is not kept, the unroute step is
                // dropped and one progress step is taken back for it.
                _keepconnected = false;
                UnrouteDeviceTaskEvent -= UnrouteDeviceTask;
                IncProgress(progress, -1);
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sends each command of _commandlist in order and parses each reply into the schema,
        /// according to the list's message type and the job. It stops at the first command that
        /// still fails after its three tries, and replies parsed before that point stay in the
        /// schema. Progress advances once per command and once at the end.
        /// </summary>
        private async Task<bool> SendCommandListTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            if (Job == CommunicationJobs.LoadSchemaDevice)
            {
                progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressTransferSchema") });
            }
            else
            {
                progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressSendCommandList") });
            }

            try
            {
                // Loading is set while the replies are parsed into the schema, and it is cleared
                // on every exit path.
                _schema.Loading = true;
                foreach (string command in _commandlist)
                {
                    switch (ProtocolType)
                    {
                        case ProtocolTypes.MelvatoProtocol:
                            string trigger = ";";
                            // Each command is tried up to three times. The first failure ends the
                            // list with a warning that it was sent incompletely.
                            if (!await SendStringTriggeredTask(device, command, trigger, ProtocolTypes.MelvatoProtocol, _commandlist.Message, _waittimenormal, 3, cancellationToken, progress))
                            {
                                AddWarning(CommunicationWarnings.WarningCommandListSentIncomplete);
                                return false;
                            }
                            break;
                        case ProtocolTypes.BatchMode:
                            // In batch mode each command is echoed. A failure ends the list
                            // without a warning.
                            if (!await SendStringEchoedTask(command, ProtocolTypes.BatchMode, _commandlist.Message, _waittimenormal, 3, cancellationToken, progress))
                            {
                                return false;
                            }
                            break;
                        default:
                            return false;
                    }

                    switch (_commandlist.Message)
                    {
                        case ProtocolMessages.Read:
                            switch (Job)
                            {
                                case CommunicationJobs.LoadSchemaDevice:
                                    if (ProtocolType == ProtocolTypes.MelvatoProtocol)
                                    {
                                        // With the standard protocol the item description is
                                        // parsed from _protocol.Data, and in batch mode from
                                        // _protocol.Response.
                                        if (!SchemaTextHelper.TxtBlockItem(command, _protocol.Data, _schema))
                                        {
                                            AddError(CommunicationErrors.ErrorGenerateSchema);
                                            return false;
                                        }
                                    }
                                    else if (ProtocolType == ProtocolTypes.BatchMode)
                                    {
                                        if (!SchemaTextHelper.TxtBlockItem(command, _protocol.Response, _schema))
                                        {
                                            AddError(CommunicationErrors.ErrorGenerateSchema);
                                            return false;
                                        }
                                    }
                                    break;
                                case CommunicationJobs.LoadDefaultParamDevice:
                                    // LoadDefaultParamDevice parses its replies through
                                    // TxtBlockValueDefault and records no error bits.
                                    SchemaTextHelper.TxtBlockValueDefault(_protocol.Response, _schema, ErrorCommandList);
                                    break;
                                case CommunicationJobs.PerformCommand:
                                    Tuple<ushort, ushort> commanderrors = SchemaTextHelper.TxtBlockValue(_protocol.Response, _schema, ErrorCommandList);
                                    DeviceError |= commanderrors.Item1;
                                    CodeError = commanderrors.Item2;
                                    break;
                                default:
                                    // Other read jobs parse the values but ignore the error bits
                                    // returned.
                                    SchemaTextHelper.TxtBlockValue(_protocol.Response, _schema, ErrorCommandList);
                                    break;
                            }
                            break;
                        case ProtocolMessages.Write:
                            // Every write reply is checked, and its error bits are added to
                            // DeviceError, which the update steps in RunControllerTasks and
                            // UpdateParamTask test later.
                            Tuple<ushort, ushort> valueerrors = SchemaTextHelper.TxtBlockValue(_protocol.Response, _schema, ErrorCommandList);
                            DeviceError |= valueerrors.Item1;
                            CodeError = valueerrors.Item2;
                            break;
                    }
                    IncProgress(progress);
                }
            }
            finally
            {
                _schema.Loading = false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sends the priority parameters before the full list. The two steps added cover the
        /// populate and the send, and this task's own step is counted in InitializeTasks. The
        /// results of populate and send are not used, so the task returns true unless it is aborted
        /// at entry.
        /// </summary>
        private async Task<bool> PriorityCommandsTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressSendCommandList"), IncMaxValue = 2 });
            CommunicationJobs tempjob = Job;
            try
            {
                // Job is switched temporarily so the command list holds only the priority
                // parameters. It is restored in the finally block.
                Job = CommunicationJobs.LoadPriorityParamDevice;
                PopulateCommandList(progress);
                await SendCommandListTask(device, cancellationToken, progress);
            }
            finally
            {
                Job = tempjob;
            }
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Reloads parameters after sending, with Job switched for a while, when the device
        /// reported errors or commands were left unsent. Example: a DeviceError of 2 reloads the
        /// full set as LoadParamDevice. A DeviceError of 8 with unsent commands builds the
        /// LoadUnsentParamDevice list, and a DeviceError of 8 with none returns true at once.
        /// </summary>
        private async Task<bool> UpdateParamTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            progress.Report(new ProtocolProgress() { IncMaxValue = 3 });
            await SwitchOffDataStringsTask(_devicelist.SelectedDevice, cancellationToken, progress);

            CommunicationJobs tempjob = Job;
            // A manual cancel flag would make Abort() stop the reload. It is cleared for the
            // duration of the reload and restored in the finally block.
            bool manualcancel = Infos.HasFlag(CommunicationInfos.ManualCancel);
            try
            {
                Infos &= ~CommunicationInfos.ManualCancel;
                // When bit 1 or bit 2 of DeviceError is set, the full parameter set is reloaded.
                // Otherwise only the commands that were not sent are repeated, and the method does
                // nothing when there are none.
                if ((DeviceError & 1) != 0 || (DeviceError & 2) != 0)
                {
                    Job = CommunicationJobs.LoadParamDevice;
                }
                else
                {
                    if (!_commandlist.HasUnsent)
                    {
                        IncProgress(progress);
                        return true;
                    }
                    Job = CommunicationJobs.LoadUnsentParamDevice;
                }
                if (!PopulateCommandList(progress))
                {
                    return false;
                }
                if (!await SendCommandListTask(_devicelist.SelectedDevice, cancellationToken, progress))
                {
                    return false;
                }
            }
            finally
            {
                Job = tempjob;
                if (manualcancel)
                {
                    Infos |= CommunicationInfos.ManualCancel;
                }
                // Change notifications are raised only when the reload ended without an error or
                // an abort.
                if (!HasError() && !Abort())
                {
                    // The self-assignment of Modified, together with the explicit notification,
                    // makes bound views re-read the Modified state after the reload.
                    _schema.Modified = _schema.Modified;
                    await ((MvxNotifyPropertyChanged)_schema).RaisePropertyChanged(() => _schema.Modified);
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Builds the schema from the device itself. It clears the schema, reads the information
        /// blocks, the parameter list, every item and the error list, saves the result as a schema
        /// file and opens it again through OpenSchema. The results of the single steps are not
        /// checked, so the method returns true unless it is aborted at entry.
        /// </summary>
        private async Task<bool> TransferSchemaTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            CommunicationJobs tempjob = Job;
            ProtocolTypes tempprotocoltype = ProtocolType;
            try
            {
                Job = CommunicationJobs.LoadSchemaDevice;
                progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressTransferSchema") });
                // Devices with a SystemID below 35000 are read in batch mode, all others with the
                // standard protocol. Job and ProtocolType are restored in the finally block,
                // whatever the outcome.
                if (_schema.SystemID < 35000)
                {
                    ProtocolType = ProtocolTypes.BatchMode;
                }
                else
                {
                    ProtocolType = ProtocolTypes.MelvatoProtocol;
                }

                switch (ProtocolType)
                {
                    case ProtocolTypes.MelvatoProtocol:
                        // These fixed step counts (14 and 15) match the number of steps that
                        // follow in each branch.
                        progress.Report(new ProtocolProgress() { IncMaxValue = 14 });
                        ClearSchema(progress);
                        await GetDeviceInfoTask(_devicelist.SelectedDevice, cancellationToken, progress);
                        CheckDeviceInfo(progress);
                        await GetStatusInfoTask(_devicelist.SelectedDevice, cancellationToken, progress);
                        CheckStatusInfo(progress);
                        await GetLoggerInfoTask(_devicelist.SelectedDevice, cancellationToken, progress);
                        CheckLoggerInfo(progress);
                        await SchemaParameterListTask(_devicelist.SelectedDevice, cancellationToken, progress);
                        PopulateCommandList(progress);
                        await SendCommandListTask(_devicelist.SelectedDevice, cancellationToken, progress);
                        await SchemaErrorListTask(_devicelist.SelectedDevice, cancellationToken, progress);
                        // Default values are read only in the standard protocol branch.
                        await DefaultValuesListTask(cancellationToken, progress);
                        SaveSchema(progress);
                        OpenSchema(progress);
                        // Over socket connections the data strings are switched off afterwards,
                        // with one extra step added for that.
                        if (_connection.Type == ConnectionType.Socket)
                        {
                            IncProgressMaxValue(progress, 1);
                            await SwitchOffDataStringsTask(_devicelist.SelectedDevice, cancellationToken, progress);
                        }
                        break;
                    case ProtocolTypes.BatchMode:
                        progress.Report(new ProtocolProgress() { IncMaxValue = 15 });
                        ClearSchema(progress);
                        // Batch mode is entered before any read and left again before the schema
                        // is reopened.
                        await SwitchOnBatchModeTask(cancellationToken, progress);
                        await GetDeviceInfoTask(_devicelist.SelectedDevice, cancellationToken, progress);
                        CheckDeviceInfo(progress);
                        await GetStatusInfoTask(_devicelist.SelectedDevice, cancellationToken, progress);
                        CheckStatusInfo(progress);
                        await GetLoggerInfoTask(_devicelist.SelectedDevice, cancellationToken, progress);
                        CheckLoggerInfo(progress);
                        await SchemaParameterListTask(_devicelist.SelectedDevice, cancellationToken, progress);
                        PopulateCommandList(progress);
                        await SendCommandListTask(_devicelist.SelectedDevice, cancellationToken, progress);
                        await SchemaErrorListTask(_devicelist.SelectedDevice, cancellationToken, progress);
                        SaveSchema(progress);
                        await SwitchOnCommandModeTask(cancellationToken, progress);
                        OpenSchema(progress);
                        break;
                    default:
                        return false;
                }
            }
            finally
            {
                Job = tempjob;
                ProtocolType = tempprotocoltype;
            }
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Downloads the schema file named after the schema's current IDs and then opens it with
        /// OpenSchema. When web loading is switched off it returns false without adding progress,
        /// so the caller falls back to reading the schema from the device.
        /// </summary>
        private async Task<bool> WebTransferSchemaTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            bool result = false;
            if (Config.LoadSchemaFromWeb)
            {
                progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressWebTransferSchema"), IncMaxValue = 1 });
                if (await WebSchemaHelper.WebTransferSchemaTask(SchemaHelper.CreateSchemaFileName(_schema), cancellationToken, progress) == 0)
                {
                    result = OpenSchema(progress);
                }
                else
                {
                    result = false;
                }
                IncProgress(progress);
            }
            return result;
        }

        /// <summary>
        /// Requests the parameter list with "/" and parses it into the schema.
        /// </summary>
        private async Task<bool> SchemaParameterListTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressParameterList") });
            string command = "/";
            switch (ProtocolType)
            {
                case ProtocolTypes.MelvatoProtocol:
                    string trigger = ";";
                    // The parameter list may take long to arrive, so the scaled wait time is at
                    // least 20 s. For example, 5 * 3 = 15 is raised to 20.
                    double waittime = _waittimenormal * _waittimemult;
                    if (waittime < 20)
                    {
                        waittime = 20;
                    }
                    if (!await SendStringTriggeredTask(command, trigger, ProtocolTypes.MelvatoProtocol, ProtocolMessages.Read, waittime, 3, cancellationToken, progress))
                    {
                        return false;
                    }
                    if (!SchemaTextHelper.TxtBlockParameterList(_protocol.Data, _schema))
                    {
                        AddError(CommunicationErrors.ErrorGenerateSchema);
                        return false;
                    }
                    break;
                case ProtocolTypes.BatchMode:
                    // Batch mode waits a fixed 60 s for the list.
                    if (!await SendStringEchoedTask(command, ProtocolTypes.BatchMode, ProtocolMessages.Read, 60, 3, cancellationToken, progress))
                    {
                        return false;
                    }
                    if (!SchemaTextHelper.TxtBlockParameterList(_protocol.Response, _schema))
                    {
                        AddError(CommunicationErrors.ErrorGenerateSchema);
                        return false;
                    }
                    break;
                default:
                    return false;
            }
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Requests the error list, with "&amp;?" in the standard protocol and "&amp;" in batch
        /// mode, and parses it into the schema. The standard protocol uses the same 20 s minimum
        /// wait as the parameter list.
        /// </summary>
        private async Task<bool> SchemaErrorListTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressErrorList") });
            string command = "&";
            switch (ProtocolType)
            {
                case ProtocolTypes.MelvatoProtocol:
                    command = "&?";
                    string trigger = ";";
                    double waittime = _waittimenormal * _waittimemult;
                    if (waittime < 20)
                    {
                        waittime = 20;
                    }
                    if (!await SendStringTriggeredTask(command, trigger, ProtocolTypes.MelvatoProtocol, ProtocolMessages.Read, waittime, 3, cancellationToken, progress))
                    {
                        return false;
                    }
                    if (!SchemaTextHelper.TxtBlockErrorList(_protocol.Data, _schema))
                    {
                        AddError(CommunicationErrors.ErrorGenerateSchema);
                        return false;
                    }
                    break;
                case ProtocolTypes.BatchMode:
                    if (!await SendStringEchoedTask(command, ProtocolTypes.BatchMode, ProtocolMessages.Read, _waittimenormal, 3, cancellationToken, progress))
                    {
                        return false;
                    }
                    if (!SchemaTextHelper.TxtBlockErrorList(_protocol.Response, _schema))
                    {
                        AddError(CommunicationErrors.ErrorGenerateSchema);
                        return false;
                    }
                    break;
                default:
                    return false;
            }
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Loads default values with Job switched to LoadDefaultParamDevice, a job for which an
        /// empty command list is allowed. Example: SystemID 39999 skips the request and only
        /// advances progress, while 40000 makes it.
        /// </summary>
        private async Task<bool> DefaultValuesListTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            // Default values are requested only from devices with a SystemID of 40000 or more.
            if (SystemID > 39999)
            {
                progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressSendCommandList"), IncMaxValue = 2 });
                CommunicationJobs tempjob = Job;
                try
                {
                    Job = CommunicationJobs.LoadDefaultParamDevice;
                    PopulateCommandList(progress);
                    await SendCommandListTask(_devicelist.SelectedDevice, cancellationToken, progress);
                }
                finally
                {
                    Job = tempjob;
                }
            }
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sends the switch with ProtocolTypes.None and waits for ":=". On failure the protocol
        /// type becomes the standard one, so the remaining steps of TransferSchemaTask's batch
        /// branch are sent with that protocol.
        /// </summary>
        private async Task<bool> SwitchOnBatchModeTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressSwitchOnBatchMode") });
            string command = "!!!";
            string trigger = ":=";
            if (!await SendStringTriggeredTask(command, trigger, ProtocolTypes.None, ProtocolMessages.Write, _waittimenormal, 3, cancellationToken, progress))
            {
                // If batch mode cannot be entered, the protocol falls back to standard.
                ProtocolType = ProtocolTypes.MelvatoProtocol;
                return false;
            }
            // A pause after entering batch mode, before the next command is sent.
            await Task.Delay(TimeSpan.FromSeconds(1));
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Leaves batch mode only when it is active, confirmed by the "--&gt;" prompt. With any
        /// other protocol it only advances progress.
        /// </summary>
        private async Task<bool> SwitchOnCommandModeTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (ProtocolType == ProtocolTypes.BatchMode)
            {
                progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressSwitchOnCommandMode") });
                string command = ProtocolConstants.COMMAND_ID_SWITCHON_COMMANDMODE;
                string trigger = "-->";
                if (!await SendStringTriggeredTask(command, trigger, ProtocolTypes.None, ProtocolMessages.Write, _waittimenormal, 3, cancellationToken, progress))
                {
                    return false;
                }
                ProtocolType = ProtocolTypes.MelvatoProtocol;
            }
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Loads the parameters of every device in the station, recursing through subdevices with
        /// LoadDeviceListTask. If the load stops because another station was detected, the station
        /// is switched once and the whole list is loaded again. The selection and _schema are
        /// restored afterwards.
        /// </summary>
        private async Task<bool> LoadDevicesTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            ProtocolProgress report = new ProtocolProgress();
            // Each device in the complete list is counted as 22 progress steps plus one for the
            // task itself. For example, 3 devices give 1 + 22 * 3 = 67.
            report.IncMaxValue += 1 + 22 * _devicelist.CountComplete;
            if (!string.IsNullOrEmpty(Command))
            {
                report.MaxValue += 1;
            }
            progress.Report(report);

            bool result = true;
            Guid selectedid = _devicelist.SelectedID;
            // The selected device is unrouted first, because LoadDeviceListTask routes each device
            // itself.
            await UnrouteDeviceTask(cancellationToken, progress);
            try
            {
                if (!await LoadDeviceListTask(_devicelist, cancellationToken, progress))
                {
                    if (SwitchStationTaskEvent != null)
                    {
                        report = new ProtocolProgress();
                        // Twelve more steps are added for the retry after the switch.
                        report.IncMaxValue += 12;
                        if (!string.IsNullOrEmpty(Command))
                        {
                            report.MaxValue += 1;
                        }
                        progress.Report(report);
                        await SwitchStationTaskEvent(cancellationToken, progress);
                        // Detached right after the switch, so a second station mismatch during the
                        // retry ends in failure instead of another switch.
                        SwitchStationTaskEvent -= SwitchStationTask;
                        await UnrouteDeviceTask(cancellationToken, progress);
                        if (!await LoadDeviceListTask(_devicelist, cancellationToken, progress))
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            finally
            {
                // After loading, the previously selected device is selected again if it still
                // exists. Otherwise the logger is selected, then the first device, and finally no
                // device.
                if (result)
                {
                    if (StationDeviceHelper.StationDeviceOfID(selectedid) != null)
                    {
                        _devicelist.SelectedID = selectedid;
                    }
                    else if (_devicelist.LoggerDevice != null)
                    {
                        _devicelist.SelectedID = _devicelist.LoggerDevice.ID;
                    }
                    else if (_devicelist.DeviceObjects.Count > 0)
                    {
                        _devicelist.SelectedID = _devicelist.Devices[0].ID;
                    }
                    else
                    {
                        _devicelist.SelectedID = Guid.Empty;
                    }
                    // The schema list is rebuilt for the restored selection, and _schema follows
                    // the selected schema.
                    SchemaListHelper.UpdateSchemaList(false);
                    _schema = SchemaListObject.Instance.SelectedSchema;
                }
            }
            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Returns false as soon as any device or subdevice fails a check, its command or its own
        /// subdevice list, and leaves the rest unloaded. Example: for a logger with two subdevices,
        /// the logger is routed, loaded and unrouted, and then the same happens for each subdevice
        /// in list order.
        /// </summary>
        private async Task<bool> LoadDeviceListTask(StationDeviceList devicelist, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            // Runs recursively: each device is routed, checked and loaded, then unrouted before
            // its own subdevice list is loaded.
            foreach (StationDevice stationdevice in devicelist.Devices)
            {
                // Selecting the device makes SchemaListObject provide that device's schema.
                // Devices without a schema are skipped.
                _devicelist.SelectedID = stationdevice.ID;
                SchemaListHelper.UpdateSchemaList(false);
                _schema = SchemaListObject.Instance.SelectedSchema;
                if (_schema == null)
                {
                    continue;
                }

                await RouteDeviceTask(cancellationToken, progress);
                await GetDeviceInfoTask(_devicelist.SelectedDevice, cancellationToken, progress);
                if (!CheckDeviceInfo(progress))
                {
                    return false;
                }
                // The station list entry must match the device's type, setup and config. Otherwise
                // loading stops and a scan is suggested.
                if (_devicelist.SelectedDevice.DeviceTypeID != _schema.DeviceTypeID || _devicelist.SelectedDevice.SetupID != _schema.SetupID || _devicelist.SelectedDevice.ConfigID != _schema.ConfigID)
                {
                    AddError(CommunicationErrors.CompareDevice);
                    AddMessage(CommunicationMessages.PerformScan);
                    return false;
                }
                CheckProtocolAddress(progress);

                bool transferschema = false;
                stationdevice.OverlayFlags.ParameterLoadedFromDevice = false;
                if (StationDeviceHelper.OverlayHasSubdevices(stationdevice))
                {
                    // ParameterLoadedWaitOverlay stays set while the subdevices of an overlay
                    // device are still being loaded. It is cleared after they have been loaded.
                    stationdevice.OverlayFlags.ParameterLoadedWaitOverlay = true;
                }
                // The schema is read from the device only when neither the file nor the web
                // download works, and that read happens after the status and logger reads below.
                if (!OpenSchema(progress) && !await WebTransferSchemaTask(cancellationToken, progress))
                {
                    transferschema = true;
                }
                await GetStatusInfoTask(_devicelist.SelectedDevice, cancellationToken, progress);
                CheckStatusInfo(progress);
                await GetLoggerInfoTask(_devicelist.SelectedDevice, cancellationToken, progress);
                CheckLoggerInfo(progress);
                // A different station was detected on the logger. The caller switches the station
                // and loads the list again.
                if (SwitchStationTaskEvent != null)
                {
                    return false;
                }

                bool setupschema = false;
                if (!transferschema)
                {
                    // A stored setup is tried only for a schema from a file or a download, not for
                    // one that must be read from the device.
                    if (CheckOpenSetup(progress))
                    {
                        // Nine progress steps are skipped because the stored setup replaces the
                        // command list load.
                        IncProgress(progress, 9);
                        setupschema = true;
                    }
                }
                else
                {
                    await TransferSchemaTask(cancellationToken, progress);
                    await GetStatusInfoTask(_devicelist.SelectedDevice, cancellationToken, progress);
                    CheckStatusInfo(progress);
                    await GetLoggerInfoTask(_devicelist.SelectedDevice, cancellationToken, progress);
                    CheckLoggerInfo(progress);
                }

                if (!setupschema)
                {
                    await PriorityCommandsTask(_devicelist.SelectedDevice, cancellationToken, progress);
                    PopulateCommandList(progress);
                    // A failed send clears the schema, so no partly loaded values remain for this
                    // device.
                    if (!await SendCommandListTask(_devicelist.SelectedDevice, cancellationToken, progress))
                    {
                        _schema.Clear();
                    }
                    else
                    {
                        UpdateMeasurementList(progress);
                        UpdateModified(progress);
                        SaveSetup(progress);
                        if (_schema.Source != SchemaSource.Device)
                        {
                            _schema.Source = SchemaSource.Device;
                            SchemaHelper.UpdateDeviceLevelEnabled(_schema.MainMenu, _devicelist.SelectedDevice.Level);
                        }
                    }
                }

                // The command goes straight to PerformCommandTaskBase for each device, without the
                // wake-up and normal-mode steps of PerformCommandTask.
                if (!string.IsNullOrEmpty(Command))
                {
                    if (!await PerformCommandTaskBase(cancellationToken, progress))
                    {
                        return false;
                    }
                    // A short pause after each command, before the device is unrouted and the next
                    // one is loaded.
                    await Task.Delay(TimeSpan.FromSeconds(2.5));
                }

                await UnrouteDeviceTask(cancellationToken, progress);
                // Subdevices are loaded only after their parent has been unrouted.
                if (!await LoadDeviceListTask(stationdevice.DeviceList, cancellationToken, progress))
                {
                    return false;
                }
                if (StationDeviceHelper.OverlayHasSubdevices(stationdevice))
                {
                    stationdevice.OverlayFlags.ParameterLoadedWaitOverlay = false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sends parameters to several devices in list order: for the subdevice jobs to the device
        /// of the current schema and its subdevices, otherwise to every device. Each chosen device
        /// is routed, checked, sent, updated and unrouted. A failed device check ends the whole
        /// task.
        /// </summary>
        private async Task<bool> SaveDevicesTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            ProtocolProgress report = new ProtocolProgress();
            // Example: 4 devices add 1 + 22 * 4 = 89 steps.
            report.IncMaxValue += 1 + 22 * _devicelist.CountComplete;
            if (!string.IsNullOrEmpty(Command))
            {
                report.MaxValue += 1;
            }
            progress.Report(report);

            bool result = true;
            Guid selectedid = _devicelist.SelectedID;
            await UnrouteDeviceTask(cancellationToken, progress);
            try
            {
                List<Guid> devicelist = new List<Guid>();
                if (Job == CommunicationJobs.SendParamSubdevicesComplete || Job == CommunicationJobs.SendParamSubdevicesModified)
                {
                    // Schema here is still the schema that was current when the task started,
                    // since the loop below reassigns _schema only later.
                    StationDevice parentdevice = StationDeviceHelper.StationDeviceOfID(Schema.ID);
                    if (parentdevice == null)
                    {
                        AddError(CommunicationErrors.ErrorDeviceNoLogger);
                        return false;
                    }
                    devicelist.Add(parentdevice.ID);
                    foreach (StationDevice subdevice in parentdevice.DeviceList.FlattenDevices)
                    {
                        devicelist.Add(subdevice.ID);
                    }
                }
                else
                {
                    foreach (StationDevice stationdevice in _devicelist.FlattenDevices)
                    {
                        devicelist.Add(stationdevice.ID);
                    }
                }

                // Iterates the whole flattened list so that devices are sent in list order.
                // devicelist only filters which devices are included: the parent and its
                // subdevices for the subdevice jobs, or every device otherwise.
                foreach (StationDevice stationdevice in _devicelist.FlattenDevices)
                {
                    if (!devicelist.Contains(stationdevice.ID))
                    {
                        continue;
                    }
                    _devicelist.SelectedID = stationdevice.ID;
                    SchemaListHelper.UpdateSchemaList(false);
                    _schema = SchemaListObject.Instance.SelectedSchema;
                    bool send = false;
                    if (_schema != null)
                    {
                        // SendParamSubdevicesComplete sends every schema. The other jobs send only
                        // the schemas that were modified.
                        if (Job == CommunicationJobs.SendParamSubdevicesComplete)
                        {
                            send = true;
                        }
                        else
                        {
                            send = _schema.Modified;
                        }
                    }
                    if (send)
                    {
                        await RouteDeviceTask(cancellationToken, progress);
                        await GetDeviceInfoTask(_devicelist.SelectedDevice, cancellationToken, progress);
                        if (!CheckDeviceInfo(progress))
                        {
                            return false;
                        }
                        CheckProtocolAddress(progress);
                        PopulateCommandList(progress);
                        await SendCommandListTask(_devicelist.SelectedDevice, cancellationToken, progress);
                        UpdateMeasurementList(progress);
                        UpdateModified(progress);
                        // The update results are not checked, so a failed reload does not stop the
                        // next device.
                        await CheckUpdateParamTask(cancellationToken, progress);
                        await UpdateParamTask(cancellationToken, progress);
                        await UnrouteDeviceTask(cancellationToken, progress);
                    }
                }
            }
            finally
            {
                if (result)
                {
                    if (StationDeviceHelper.StationDeviceOfID(selectedid) != null)
                    {
                        _devicelist.SelectedID = selectedid;
                    }
                    else if (_devicelist.LoggerDevice != null)
                    {
                        _devicelist.SelectedID = _devicelist.LoggerDevice.ID;
                    }
                    else if (_devicelist.DeviceObjects.Count > 0)
                    {
                        _devicelist.SelectedID = _devicelist.Devices[0].ID;
                    }
                    else
                    {
                        _devicelist.SelectedID = Guid.Empty;
                    }
                }
            }
            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Switches the session to the station that the logger reported. In station mode, over the
        /// connection types tested below, it unroutes, selects the matching station, carries the
        /// active connection over, rebuilds the communication objects and routes again. In direct
        /// connection mode it only stops keeping the route and ends with ErrorCheckStationID.
        /// </summary>
        private async Task<bool> SwitchStationTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            // Any pending station save refers to the old station and is dropped before switching.
            SaveStationEvent = null;
            // There is nothing to switch when the station number, ignoring case, and the MelvatoID
            // already match.
            if (StationNumber.ToUpper() == _devicelist.SelectedDevice.StationNumber.ToUpper() && MelvatoID == _devicelist.SelectedDevice.MelvatoID)
            {
                IncProgress(progress);
                return true;
            }

            switch (ConnectionObject.Instance.ConnectionMode)
            {
                case ConnectionMode.Connection:
                    _keeprouted = false;
                    break;
                case ConnectionMode.Station:
                    ConnectionType connectiontype = _connection.Type;
                    // A station switch is done only over serial, USB or TCP connections in station
                    // mode. All other cases end in ErrorCheckStationID.
                    if (connectiontype != ConnectionType.Serial && connectiontype != ConnectionType.Serial && connectiontype != ConnectionType.Socket)
                    {
                        break;
                    }
                    progress.Report(new ProtocolProgress() { IncMaxValue = 3 });
                    _keeprouted = false;
                    await UnrouteDeviceTask(cancellationToken, progress);
                    // The target station is looked up by the reported number and MelvatoID. If
                    // none is found, the switch ends with ErrorCheckStationID.
                    StationObject station = StationsListObject.Instance.StationFromID(StationNumber, MelvatoID);
                    if (station == null)
                    {
                        AddError(CommunicationErrors.ErrorCheckStationID);
                        return false;
                    }
                    if (_station.StationID != station.StationID)
                    {
                        StationsListObject.Instance.SelectedStation = station;
                        // The active connection is carried over to the new station. It is selected
                        // if the station already knows it, or added as an unmanaged connection if
                        // not.
                        if (StationsListObject.Instance.SelectedStation.ConnectionList.ContainsConnectionID(_connection.ID))
                        {
                            StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnectionID = _connection.ID;
                            StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnection.Active = true;
                        }
                        else
                        {
                            StationsListObject.Instance.SelectedStation.ConnectionList.AddConnection(_connection);
                            StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnectionID = _connection.ID;
                            StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnection.Active = true;
                            StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnection.Managed = false;
                        }
                    }
                    _keeprouted = true;
                    // _schema is taken from the newly selected station before
                    // InitCommunicationObjects uses it.
                    _schema = SchemaListObject.Instance.SelectedSchema;
                    // After the switch the communication objects are rebuilt for the new station's
                    // schema, and the device is routed again.
                    InitCommunicationObjects(progress);
                    await RouteDeviceTask(cancellationToken, progress);
                    return true;
            }

            AddError(CommunicationErrors.ErrorCheckStationID);
            return false;
        }

        /// <summary>
        /// Runs a test mode command and collects the device's stream output until the prompt, for
        /// at most TestModeWaitTime seconds. The stream handler is attached before the command is
        /// sent, so no reply text is missed, and it is removed in the finally block. The result is
        /// false when there is no stream wrapper, when the command fails or when its reply does not
        /// match the test mode.
        /// </summary>
        private async Task<bool> PerformTestModeCommandTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressTestMode") });
            await SendWakeUpTask(cancellationToken, progress);
            if (!_setquiet && !await SwitchOnNormalModeTask(_devicelist.SelectedDevice, cancellationToken, progress))
            {
                return false;
            }

            bool result = false;
            try
            {
                testmodetaskcompletionsource = new TaskCompletionSource<bool>();
                if (ConnectionObject.Instance.StreamWrapper != null)
                {
                    ConnectionObject.Instance.StreamWrapper.OnNewData += HandleTestModeData;
                    result = true;
                }
                if (result)
                {
                    result = await PerformCommandTaskBase(cancellationToken, progress);
                }
                // The immediate reply must confirm the test mode that CheckCommand chose.
                if (result && !SchemaTextHelper.TxtBlockCheckCommand(_protocol.Response, _testmode, _schema))
                {
                    AddError(CommunicationErrors.ErrorCheckCommand);
                    result = false;
                }
                if (result)
                {
                    // ProtocolType is TestMode only for the wait. The finally block sets the
                    // standard protocol again.
                    ProtocolType = ProtocolTypes.TestMode;
                    using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                    {
                        double waittime = TestModeWaitTime;
                        cts.CancelAfter(TimeSpan.FromSeconds(waittime));
                        Task<bool> responsetask = testmodetaskcompletionsource.Task;
                        // The device's reply to the test mode command arrives through
                        // HandleTestModeData, which completes testmodetaskcompletionsource. The
                        // TimeOutTask races against it. If the timeout wins, the result is false,
                        // and a TimeoutCancel info is added only when the user did not already
                        // cancel by hand.
                        if (await Task.WhenAny(responsetask, TaskProgress.TimeOutTask(waittime, cts.Token, progress)) == responsetask)
                        {
                            result = await responsetask;
                        }
                        else
                        {
                            if (!Infos.HasFlag(CommunicationInfos.ManualCancel))
                            {
                                AddInfo(CommunicationInfos.TimeoutCancel);
                            }
                            result = false;
                        }

                        if (!result)
                        {
                            // When the test mode fails or times out, the device is told to leave
                            // test mode. A one-second pause follows before anything else is sent.
                            string command = ProtocolConstants.COMMAND_ID_SWITCHOFF_TESTMODE;
                            // The switch-off command is sent without waiting for any reply.
                            _protocol.SendString(command, ProtocolTypes.None, ProtocolMessages.None);
                            await Task.Delay(TimeSpan.FromSeconds(1));
                            if (Infos.HasFlag(CommunicationInfos.ManualCancel) && Job == CommunicationJobs.PerformCommand)
                            {
                                SchemaItem item = SchemaHelper.ItemOfPath(Schema.MainMenu, Command);
                                // A manual cancel of the external protocol test data command that
                                // has already delivered protocol hex does not count as a cancel.
                                if (item != null && item.Index == "MRL_EXTERNAL_PROTOCOL_COMMAND_TESTDATA" && Schema != null && Schema.Parameter.InputSettings != null && Schema.Parameter.InputSettings.SelectedExternalProtocol != null && !string.IsNullOrEmpty(Schema.Parameter.InputSettings.SelectedExternalProtocol.ProtocolHex))
                                {
                                    Infos &= ~CommunicationInfos.ManualCancel;
                                }
                            }
                        }
                        // Cancelling the linked source stops the TimeOutTask once the wait is
                        // decided.
                        cts.Cancel();
                    }
                }
            }
            finally
            {
                // The standard protocol is always restored after a test mode, whatever the
                // outcome.
                ProtocolType = ProtocolTypes.MelvatoProtocol;
                ConnectionObject.Instance.StreamWrapper.OnNewData -= HandleTestModeData;
            }
            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Starts the measurement with "$sm" and waits for its value to arrive through the
        /// measurement list. If no value comes within the wait the device announced, values are
        /// requested with "$pt" and the wait starts again. DoTestModeReplacementMeasurementValues
        /// ends the wait and stores the value as the actual value.
        /// </summary>
        private async Task<bool> TestModeReplacementMeasurement(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressPerformCommand") });
            await SendWakeUpTask(cancellationToken, progress);
            if (!_setquiet && !await SwitchOnNormalModeTask(_devicelist.SelectedDevice, cancellationToken, progress))
            {
                return false;
            }

            bool result = false;
            bool requestvalues = true;
            try
            {
                double waittime = 5;
                // The measurement number is padded to two digits, so measurement 3 is sent as
                // "$sm03". The integer the device replies with sets how long to wait for the
                // value.
                string command = string.Format("{0}{1:D2}", "$sm", _testmodereplacementmeasurementnumber);
                string trigger = ";";
                ProtocolMessages message = ProtocolMessages.TemporaryWrite;
                // Example: SystemID 35999 sends the start as a plain write, and 36000 as a
                // temporary write.
                if (SystemID < 36000)
                {
                    message = ProtocolMessages.Write;
                }
                result = await SendStringTriggeredTask(_devicelist.SelectedDevice, command, trigger, ProtocolTypes.MelvatoProtocol, message, _waittimenormal, 3, cancellationToken, progress);
                if (result)
                {
                    string response = _protocol.Response;
                    // A reply containing "&0x" is a device error code rather than a number, so it
                    // is recorded as a device error and the measurement stops here.
                    if (response.Contains("&0x"))
                    {
                        result = false;
                        AddDeviceError(response);
                        AddInfo(CommunicationInfos.Error);
                    }
                    else
                    {
                        // Converts the device's reply into the wait time in seconds. A reply of 3
                        // gives 3 * 10 + 10 = 40 s. A reply of 0 gives the 5 s default. A negative
                        // or unparsable reply, which becomes int.MinValue, marks the measurement
                        // as failed and falls back to 5 s.
                        waittime = ValueHelper.StringToInt(response, int.MinValue);
                        if (waittime > 0)
                        {
                            waittime *= 10;
                            waittime += 10;
                        }
                        else if (waittime == 0)
                        {
                            waittime = 5;
                        }
                        else
                        {
                            result = false;
                            waittime = 5;
                        }
                    }
                }

                if (result)
                {
                    progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressWaitingForMeasurement") });
                    using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                    {
                        cts.CancelAfter(TimeSpan.FromSeconds(waittime));
                        if (ConnectionObject.Instance.StreamWrapper != null)
                        {
                            // The value handler is attached only while a stream wrapper exists,
                            // and it is removed in the finally block.
                            _schema.MeasurementList.OnNewMeasurementValues += DoTestModeReplacementMeasurementValues;
                        }
                        testmodetaskcompletionsource = new TaskCompletionSource<bool>();
                        Task<bool> responsetask = testmodetaskcompletionsource.Task;
                        if (await Task.WhenAny(responsetask, TaskProgress.TimeOutTask(waittime, cts.Token, progress)) == responsetask)
                        {
                            result = await responsetask;
                            // A value arrived in time, so no "$pt" request is needed.
                            requestvalues = false;
                        }
                        else
                        {
                            requestvalues = true;
                        }
                        cts.Cancel();
                    }
                }

                // This path runs when no measurement value arrived within the wait time. The value
                // is then requested explicitly with "$pt", and the wait starts again for values
                // from the measurement list.
                if (requestvalues)
                {
                    // A wake-up is sent again only after a wait longer than the 5 s default, since
                    // the device may have gone idle during that time.
                    if (result && waittime > 5)
                    {
                        await SendWakeUpTask(cancellationToken, progress);
                    }
                    if (result)
                    {
                        progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressPerformCommand") });
                        if (ConnectionObject.Instance.StreamWrapper != null)
                        {
                            // The handler is removed before it is added, so it is attached only
                            // once even if it was already attached above.
                            _schema.MeasurementList.OnNewMeasurementValues -= DoTestModeReplacementMeasurementValues;
                            _schema.MeasurementList.OnNewMeasurementValues += DoTestModeReplacementMeasurementValues;
                        }
                        command = "$pt";
                        trigger = ";";
                        message = ProtocolMessages.TemporaryWrite;
                        if (!await SendStringTriggeredTask(_devicelist.SelectedDevice, command, trigger, ProtocolTypes.MelvatoProtocol, message, _waittimenormal, 3, cancellationToken, progress))
                        {
                            result = false;
                        }
                    }
                    if (result)
                    {
                        progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressWaitingForValues") });
                        using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                        {
                            cts.CancelAfter(TimeSpan.FromSeconds(waittime));
                            testmodetaskcompletionsource = new TaskCompletionSource<bool>();
                            Task<bool> responsetask = testmodetaskcompletionsource.Task;
                            if (await Task.WhenAny(responsetask, TaskProgress.TimeOutTask(_waittimenormal, cts.Token, progress)) == responsetask)
                            {
                                result = await responsetask;
                            }
                            else
                            {
                                if (!Infos.HasFlag(CommunicationInfos.ManualCancel))
                                {
                                    AddInfo(CommunicationInfos.TimeoutCancel);
                                }
                                result = false;
                            }
                            cts.Cancel();
                        }
                    }
                }
            }
            finally
            {
                _schema.MeasurementList.OnNewMeasurementValues -= DoTestModeReplacementMeasurementValues;
            }
            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Offers the confirmation for the replacement flow and waits up to 60 s for Confirm. In
        /// the Adjust flow a confirmation moves the offset item by the difference between the
        /// target and the measured value. ConfirmationMode is off again after every call.
        /// </summary>
        private async Task<bool> TestModeReplacementConfirm(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            // A locally modified offset item is read back from the device first, so the
            // confirmation works on the value the device actually holds.
            if (_testmodereplacementoffsetitem.Modified)
            {
                progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressParameterList"), IncMaxValue = 1 });
                ProtocolMessages message = ProtocolMessages.Read;
                string command = _testmodereplacementoffsetitem.Path;
                string trigger = ";";
                if (!await SendStringTriggeredTask(_devicelist.SelectedDevice, command, trigger, ProtocolTypes.MelvatoProtocol, message, _waittimenormal, 3, cancellationToken, progress))
                {
                    return false;
                }
            }

            TestModeReplacementActualValueMeasured = true;
            string info;
            switch (_testmodereplacementtype)
            {
                case TestModeReplacementTypes.Test:
                    info = LngMng.GetString("ProgressFinished");
                    break;
                case TestModeReplacementTypes.Adjust:
                    info = LngMng.GetString("ProgressSelectTargetValue");
                    // When the measured value already equals the target, there is nothing to
                    // choose, so the confirmation is offered at once.
                    if (!double.IsNaN(_testmodereplacementactualvalue) && !double.IsNaN(_testmodereplacementtargetvalue) && _testmodereplacementactualvalue.Equals(_testmodereplacementtargetvalue))
                    {
                        info = LngMng.GetString("ProgressIdenticalTargetValue");
                        ConfirmationMode = true;
                    }
                    break;
                case TestModeReplacementTypes.AdjustSum:
                    info = LngMng.GetString("ProgressSelectTargetValue");
                    break;
                default:
                    // For ResetSum both values are preset, so the confirmation is offered at once.
                    ConfirmationMode = true;
                    info = LngMng.GetString("ProgressWaitingForConfirmation");
                    break;
            }
            progress.Report(new ProtocolProgress() { Info = info });

            bool confirmed = false;
            try
            {
                using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                {
                    double waittime = 60;
                    cts.CancelAfter(TimeSpan.FromSeconds(waittime));
                    confirmationtaskcompletionsource = new TaskCompletionSource<bool>();
                    Task<bool> responsetask = confirmationtaskcompletionsource.Task;
                    if (await Task.WhenAny(responsetask, TaskProgress.TimeOutTask(waittime, cts.Token, progress)) == responsetask)
                    {
                        confirmed = await responsetask;
                    }
                    else
                    {
                        AddError(CommunicationErrors.ErrorConfirmationTimedOut);
                        confirmed = false;
                    }
                    cts.Cancel();
                }
            }
            finally
            {
                ConfirmationMode = false;
            }

            // Only the Adjust flow changes the offset here. The sum flows write their value in
            // TestModeReplacementAdjustSumTask.
            if (confirmed && _testmodereplacementtype == TestModeReplacementTypes.Adjust)
            {
                try
                {
                    // An offset is only computed when both values are set and differ. Otherwise
                    // the confirmation returns false and nothing is written.
                    if (double.IsNaN(_testmodereplacementactualvalue) || double.IsNaN(_testmodereplacementtargetvalue))
                    {
                        return false;
                    }
                    if (_testmodereplacementactualvalue.Equals(_testmodereplacementtargetvalue))
                    {
                        return false;
                    }
                    double offset = ValueHelper.DecimalStringToFloat(_testmodereplacementoffsetitem.Value);
                    // Moves the stored offset by the gap between the target and the measured
                    // value. For example, an offset of 1.5, a measured value of 10.2 and a target
                    // of 10.0 give 1.5 + (10.0 - 10.2) = 1.3. The result is written back with the
                    // decimal places of the measured value.
                    offset += _testmodereplacementtargetvalue - _testmodereplacementactualvalue;
                    _testmodereplacementoffsetitem.Value = ValueHelper.FloatToString(offset, _testmodereplacementdecimalplaces, false);
                }
                catch
                {
                    // A failed conversion is recorded as an Error info and counts as not
                    // confirmed.
                    AddInfo(CommunicationInfos.Error);
                    confirmed = false;
                }
            }

            IncProgress(progress);
            return confirmed;
        }

        /// <summary>
        /// Sends the modified parameters with Job switched to SendParamDeviceModified for a while.
        /// RunControllerTasks runs it after the confirmation loop, so the list is built after
        /// TestModeReplacementConfirm has changed the offset item.
        /// </summary>
        private async Task<bool> TestModeReplacementSendModifiedTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressSendCommandList"), IncMaxValue = 2 });
            bool result = true;
            CommunicationJobs tempjob = Job;
            try
            {
                Job = CommunicationJobs.SendParamDeviceModified;
                PopulateCommandList(progress);
                result = await SendCommandListTask(device, cancellationToken, progress);
            }
            finally
            {
                Job = tempjob;
            }
            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Writes the target value to the path of the offset item with an "_ss" command, formatted
        /// with the measured decimal places and the schema's decimal separator. Example: for an
        /// offset path P in the ResetSum flow, the command is "_ss", then P, then "=", then 0 in
        /// protocol format.
        /// </summary>
        private async Task<bool> TestModeReplacementAdjustSumTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressPerformCommand") });
            await SendWakeUpTask(cancellationToken, progress);
            if (!_setquiet && !await SwitchOnNormalModeTask(device, cancellationToken, progress))
            {
                return false;
            }

            ProtocolMessages message = ProtocolMessages.Write;
            string command = "_ss";
            command = command + _testmodereplacementoffsetitem.Path + "=";
            command += MelvatoProtocol.FloatToMelvatoProtocol(_testmodereplacementtargetvalue, _testmodereplacementdecimalplaces, SchemaHelper.DecimalSeparator(_schema));
            string trigger = ";";
            if (!await SendStringTriggeredTask(device, command, trigger, ProtocolTypes.MelvatoProtocol, message, _waittimenormal, 3, cancellationToken, progress))
            {
                return false;
            }
            // Only PerformReadCommand parses this reply into the schema and adds its error bits.
            if (Job == CommunicationJobs.PerformReadCommand)
            {
                Tuple<ushort, ushort> errors = SchemaTextHelper.TxtBlockValue(_protocol.Response, _schema, ErrorCommandList);
                DeviceError |= errors.Item1;
                CodeError = errors.Item2;
            }
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Adopts the discharge table into a copy of the schema that is reloaded from its file and
        /// filled with the current parameters, so the shown schema keeps its values. Two lists are
        /// sent from that copy: first the list for the discharge job, then one built for
        /// LoadDischargeTable. An empty list or a failed send of either returns false.
        /// </summary>
        private async Task<bool> SendDischargeTableWithAdoptTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressPerformCommand"), IncMaxValue = 2 });
            SchemaObject tempschema = new SchemaObject()
            {
                SystemID = _schema.SystemID,
                DeviceTypeID = _schema.DeviceTypeID,
                SetupID = _schema.SetupID,
                ConfigID = _schema.ConfigID
            };
            // The load result is not checked. A failed copy below is reported as both a version
            // error and an empty list.
            tempschema.LoadSchemaFile();
            // Sending a discharge table uses a copy of the schema reloaded from its file with the
            // current parameters copied in, so adopting the table leaves the shown schema
            // unchanged.
            if (SchemaHelper.CopySchemaParameter(tempschema, _schema, true) != 0)
            {
                AddError(CommunicationErrors.ErrorCheckVersions);
                AddError(CommunicationErrors.ErrorEmptyCommandList);
                return false;
            }
            await tempschema.AdoptDischargeTable();

            // The first list is built for the current discharge job, with the adopted table in the
            // copy.
            _commandlist.Populate(tempschema, Job, ProtocolType, SpecialParam, Command, _connection.Type);
            if (_commandlist.Count < 1)
            {
                AddError(CommunicationErrors.ErrorEmptyCommandList);
                return false;
            }
            if (!await SendCommandListTask(_devicelist.SelectedDevice, cancellationToken, progress))
            {
                return false;
            }

            // A second command list, built for LoadDischargeTable, is then sent from the same
            // schema.
            _commandlist.Populate(tempschema, CommunicationJobs.LoadDischargeTable, ProtocolType, SpecialParam, Command, _connection.Type);
            if (_commandlist.Count < 1)
            {
                AddError(CommunicationErrors.ErrorEmptyCommandList);
                return false;
            }
            if (!await SendCommandListTask(_devicelist.SelectedDevice, cancellationToken, progress))
            {
                return false;
            }
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sends the list for the discharge job from the current schema, then the
        /// LoadDischargeTable list, without adopting the table first.
        /// </summary>
        private async Task<bool> SendDischargeTableWithoutAdoptTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressPerformCommand"), IncMaxValue = 2 });

            _commandlist.Populate(_schema, Job, ProtocolType, SpecialParam, Command, _connection.Type);
            if (_commandlist.Count < 1)
            {
                AddError(CommunicationErrors.ErrorEmptyCommandList);
                return false;
            }
            if (!await SendCommandListTask(_devicelist.SelectedDevice, cancellationToken, progress))
            {
                return false;
            }

            // An empty second list only advances progress. Sending still goes on.
            _commandlist.Populate(_schema, CommunicationJobs.LoadDischargeTable, ProtocolType, SpecialParam, Command, _connection.Type);
            if (_commandlist.Count < 1)
            {
                IncProgress(progress);
            }
            if (!await SendCommandListTask(_devicelist.SelectedDevice, cancellationToken, progress))
            {
                return false;
            }
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Works like the adopt variant, but the copy also receives versions and overlay, and the
        /// second list is built for LoadDischargeTableToConversionTable. Either list being empty,
        /// or either send failing, returns false.
        /// </summary>
        private async Task<bool> SendDischargeTableToConversionTableTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressPerformCommand"), IncMaxValue = 2 });
            SchemaObject tempschema = new SchemaObject()
            {
                SystemID = _schema.SystemID,
                DeviceTypeID = _schema.DeviceTypeID,
                SetupID = _schema.SetupID,
                ConfigID = _schema.ConfigID
            };
            tempschema.LoadSchemaFile();
            if (SchemaHelper.CopySchemaParameter(tempschema, _schema, true) != 0)
            {
                AddError(CommunicationErrors.ErrorCheckVersions);
                AddError(CommunicationErrors.ErrorEmptyCommandList);
                return false;
            }
            // The conversion table commands depend on versions and overlay, so these are copied
            // over and the parameter items are rebuilt before the table is adopted.
            tempschema.SoftwareVersion = _schema.SoftwareVersion;
            tempschema.HardwareVersion = _schema.HardwareVersion;
            tempschema.OverlayNumber = _schema.OverlayNumber;
            tempschema.Parameter.UpdateItems(tempschema);
            tempschema.Parameter.UpdateValues(tempschema);
            await tempschema.AdoptDischargeTable();

            _commandlist.Populate(tempschema, Job, ProtocolType, SpecialParam, Command, _connection.Type);
            if (_commandlist.Count < 1)
            {
                AddError(CommunicationErrors.ErrorEmptyCommandList);
                return false;
            }
            if (!await SendCommandListTask(_devicelist.SelectedDevice, cancellationToken, progress))
            {
                return false;
            }

            // The second list is built from the same copy and sends the conversion table.
            _commandlist.Populate(tempschema, CommunicationJobs.LoadDischargeTableToConversionTable, ProtocolType, SpecialParam, Command, _connection.Type);
            if (_commandlist.Count < 1)
            {
                AddError(CommunicationErrors.ErrorEmptyCommandList);
                return false;
            }
            if (!await SendCommandListTask(_devicelist.SelectedDevice, cancellationToken, progress))
            {
                return false;
            }
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Turns ConfirmationMode on and waits up to 90 s for Confirm, which for SetupDevice first
        /// writes key and number into the schema. A timeout adds ErrorConfirmationTimedOut and
        /// returns false. ConfirmationMode is turned off again in every case.
        /// </summary>
        private async Task<bool> SetupDeviceConfirmationTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressSetupDeviceConfirmation") });
            bool confirmed = false;
            ConfirmationMode = true;
            try
            {
                using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                {
                    double waittime = 90;
                    cts.CancelAfter(TimeSpan.FromSeconds(waittime));
                    confirmationtaskcompletionsource = new TaskCompletionSource<bool>();
                    Task<bool> responsetask = confirmationtaskcompletionsource.Task;
                    if (await Task.WhenAny(responsetask, TaskProgress.TimeOutTask(waittime, cts.Token, progress)) == responsetask)
                    {
                        confirmed = await responsetask;
                    }
                    else
                    {
                        AddError(CommunicationErrors.ErrorConfirmationTimedOut);
                        confirmed = false;
                    }
                    cts.Cancel();
                }
            }
            finally
            {
                ConfirmationMode = false;
            }
            IncProgress(progress);
            return confirmed;
        }

        /// <summary>
        /// Writes the serial number and the config chosen during setup to the device before the
        /// command list is sent. A failed write or recheck returns false and skips the rest of this
        /// task.
        /// </summary>
        private async Task<bool> SendConfigAndSerialNumberTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            progress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressSendCommandList") });
            await SendWakeUpTask(cancellationToken, progress);

            // Attribute 34 is optional. When it exists, the serial number is written to it.
            // Attribute 2 is required.
            SchemaItem item = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.SERIAL_NUMBER);
            if (item != null)
            {
                // One extra step covers the serial number write.
                IncProgressMaxValue(progress, 1);
                string command = item.Path + "=" + SerialNumber;
                string trigger = ";";
                ProtocolMessages message = ProtocolMessages.Write;
                if (!await SendStringTriggeredTask(_devicelist.SelectedDevice, command, trigger, ProtocolTypes.MelvatoProtocol, message, _waittimenormal, 3, cancellationToken, progress))
                {
                    return false;
                }
                _devicelist.SelectedDevice.SerialNumber = SerialNumber;
                IncProgress(progress);
            }

            item = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.CHANGE_CONFIG);
            if (item == null)
            {
                AddError(CommunicationErrors.ErrorCheckCommand);
                return false;
            }
            // Config 255 and a config string that already matches need no resend. Otherwise the
            // new config is sent, and the device, status and logger information are read again,
            // because they may change with the config.
            if (ConfigID != 255 && item.Value != ConfigString)
            {
                // The eight steps are the config send and the seven calls that follow it.
                IncProgressMaxValue(progress, 8);
                string command = item.Path + "=" + item.Value;
                string trigger = ";";
                ProtocolMessages message = ProtocolMessages.Write;
                if (!await SendStringTriggeredTask(_devicelist.SelectedDevice, command, trigger, ProtocolTypes.MelvatoProtocol, message, _waittimenormal, 3, cancellationToken, progress))
                {
                    return false;
                }
                IncProgress(progress);
                if (!await SwitchOnNormalModeTask(_devicelist.SelectedDevice, cancellationToken, progress))
                {
                    return false;
                }
                if (!await GetDeviceInfoTask(_devicelist.SelectedDevice, cancellationToken, progress))
                {
                    return false;
                }
                if (!CheckDeviceInfo(progress))
                {
                    return false;
                }
                if (!await GetStatusInfoTask(_devicelist.SelectedDevice, cancellationToken, progress))
                {
                    return false;
                }
                if (!CheckStatusInfo(progress))
                {
                    return false;
                }
                if (!await GetLoggerInfoTask(_devicelist.SelectedDevice, cancellationToken, progress))
                {
                    return false;
                }
                if (!CheckLoggerInfo(progress))
                {
                    return false;
                }
            }
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Replaces Command with the item's path, so later steps see that command. Two steps are
        /// added for the check and the run. The outcome of the test mode run is not used, and the
        /// task returns true unless it is aborted at entry.
        /// </summary>
        private async Task<bool> DefineFactoryDefaultCommandTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            bool found = false;
            // The factory default command is found by command number 5. If it exists, it is
            // checked and then run as a test mode command.
            SchemaItem item = SchemaHelper.ItemOfCommand(_schema.MainMenu, 5);
            if (item != null)
            {
                // CheckCommand may attach further handlers for this command, but the command
                // itself is run directly below.
                Command = item.Path;
                found = true;
            }
            if (found)
            {
                IncProgressMaxValue(progress, 2);
                if (CheckCommand(progress))
                {
                    await PerformTestModeCommandTask(cancellationToken, progress);
                }
            }
            IncProgress(progress);
            return true;
        }

        #endregion

        #region Test mode

        /// <summary>
        /// Handles raw stream data while a test mode runs. Each chunk is decoded and appended to
        /// TestModeText. Once the "--&gt;" prompt has arrived, the whole text is evaluated for the
        /// current test mode and the waiting task is completed. Event types other than new data are
        /// ignored.
        /// </summary>
        public void HandleTestModeData(object sender, DataEventArgs args)
        {
            if (args.eventType != EventType.newData)
            {
                return;
            }
            // Each chunk is decoded with the custom encoding used for device text.
            string text = CustomEncoding.melvatoEncoding.GetString(args.data, 0, args.data.Length);
            TestModeText += text;
            // Data is collected until the "-->" prompt arrives, and only then is the whole text
            // evaluated.
            if (!TestModeText.Contains("-->"))
            {
                return;
            }

            switch (_testmode)
            {
                // For test mode 47 only missing or incomplete images are turned into warnings.
                case 47:
                    if (MeasurementObject.Instance.ImageMissing)
                    {
                        AddWarning(CommunicationWarnings.ImageMissing);
                    }
                    if (MeasurementObject.Instance.ImageIncomplete)
                    {
                        AddWarning(CommunicationWarnings.ImageIncomplete);
                    }
                    break;
                case 7:
                case 9:
                    // For test modes 7 and 9, a "Cancel!" from the device counts as a manual
                    // cancel.
                    if (TestModeText.Contains("Cancel!"))
                    {
                        Infos |= CommunicationInfos.ManualCancel;
                    }
                    break;
                case 49:
                case 50:
                case 51:
                case 52:
                    if (Schema != null && Schema.Parameter.InputSettings != null && Schema.Parameter.InputSettings.SelectedExternalProtocol != null)
                    {
                        // Extracts the text between the "Start ExtProt" and "End ExtProt" markers
                        // with line breaks removed, and stores it as the protocol hex. If "Start
                        // ExtProtData"/"End ExtProtData" markers are present, the text between
                        // them is stored as the value lines. A reply without both markers is
                        // treated as a manual cancel.
                        if (TestModeText.Contains("Start ExtProt") && TestModeText.Contains("End ExtProt"))
                        {
                            string protocol = TestModeText;
                            // Example: "Start ExtProt", then A1, a
                            // TRIGGER_CARRIAGERETURN_LINEFEED, then B2, then "End ExtProt" stores
                            // "A1B2" as the protocol hex.
                            protocol = protocol.Remove(0, protocol.IndexOf("Start ExtProt") + "Start ExtProt".Length);
                            protocol = protocol.Remove(protocol.IndexOf("End ExtProt"));
                            protocol = protocol.Replace(ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED, "");
                            Schema.Parameter.InputSettings.SelectedExternalProtocol.ProtocolHex = protocol;
                            protocol = TestModeText;
                            if (TestModeText.Contains("Start ExtProtData") && TestModeText.Contains("End ExtProtData"))
                            {
                                protocol = protocol.Remove(0, protocol.IndexOf("Start ExtProtData") + "Start ExtProtData".Length);
                                protocol = protocol.Remove(protocol.IndexOf("End ExtProtData"));
                                Schema.Parameter.InputSettings.SelectedExternalProtocol.ValueLines = protocol;
                            }
                        }
                        else
                        {
                            AddInfo(CommunicationInfos.ManualCancel);
                        }
                    }
                    break;
                case 48:
                    if (Schema != null && Schema.Parameter.InputSettings != null && Schema.Parameter.InputSettings.SelectedExternalProtocol != null)
                    {
                        // Test mode 48 may end the protocol at "End ExtProt", "=>" or the "-->"
                        // prompt, and the first of these found is used.
                        if (TestModeText.Contains("Start ExtProt"))
                        {
                            string protocol = TestModeText;
                            protocol = protocol.Remove(0, protocol.IndexOf("Start ExtProt") + "Start ExtProt".Length);
                            if (TestModeText.Contains("End ExtProt"))
                            {
                                protocol = protocol.Remove(protocol.IndexOf("End ExtProt"));
                                protocol = protocol.Replace(ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED, "");
                                Schema.Parameter.InputSettings.SelectedExternalProtocol.ProtocolHex = protocol;
                            }
                            else if (TestModeText.Contains("=>"))
                            {
                                protocol = protocol.Remove(protocol.IndexOf("=>"));
                                protocol = protocol.Replace(ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED, "");
                                Schema.Parameter.InputSettings.SelectedExternalProtocol.ProtocolHex = protocol;
                            }
                            else if (TestModeText.Contains("-->"))
                            {
                                protocol = protocol.Remove(protocol.IndexOf("-->"));
                                protocol = protocol.Replace(ProtocolConstants.TRIGGER_CARRIAGERETURN_LINEFEED, "");
                                Schema.Parameter.InputSettings.SelectedExternalProtocol.ProtocolHex = protocol;
                            }
                            else
                            {
                                AddInfo(CommunicationInfos.ManualCancel);
                            }
                        }
                        else
                        {
                            AddInfo(CommunicationInfos.ManualCancel);
                        }
                    }
                    break;
            }
            // Any reply ending in the prompt completes the wait, even one that only produced
            // warnings or infos.
            testmodetaskcompletionsource.TrySetResult(true);
        }

        /// <summary>
        /// Receives measurement list updates during TestModeReplacementMeasurement. Example: with
        /// measurement number 3, the values {3: "10.25"} set 10.25 as the actual value, take the
        /// decimal places from that string, and complete the wait with true.
        /// </summary>
        private void DoTestModeReplacementMeasurementValues(object sender, MeasurementEventArgs e)
        {
            // Only the value of the selected measurement number is used. Other updates are
            // ignored.
            if (e.Values == null || !e.Values.ContainsKey(_testmodereplacementmeasurementnumber))
            {
                return;
            }
            // A value that is not a number completes the wait with false.
            double value = ValueHelper.DecimalStringToFloat(e.Values[_testmodereplacementmeasurementnumber], double.NaN);
            if (double.IsNaN(value))
            {
                if (testmodetaskcompletionsource != null)
                {
                    testmodetaskcompletionsource.TrySetResult(false);
                }
            }
            else
            {
                // The decimal places are set before the value, so they are already current when
                // the value's setter may turn confirmation on.
                TestModeReplacementDecimalPlaces = ValueHelper.DecimalPlacesFromDecimalString(e.Values[_testmodereplacementmeasurementnumber]);
                TestModeReplacementActualValue = value;
                if (testmodetaskcompletionsource != null)
                {
                    testmodetaskcompletionsource.TrySetResult(true);
                }
            }
        }

        /// <summary>
        /// Public entry point for the user's confirmation. It completes whichever confirmation wait
        /// is pending, either the setup confirmation or the replacement confirmation. Example:
        /// during setup, key 7 and number 12 are written as "07" and "12".
        /// </summary>
        public void Confirm()
        {
            if (Job == CommunicationJobs.SetupDevice)
            {
                // The setup confirmation is ignored while the serial number does not parse as a
                // uint. Otherwise the key and number entered are written to attributes 6 and 43 as
                // two-digit strings before confirming.
                if (ValueHelper.StringToUInt(SerialNumber, uint.MaxValue) == uint.MaxValue)
                {
                    return;
                }
                SchemaItem item = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.CHANGE_COMPLEXEKEY);
                if (item != null)
                {
                    item.Value = ComplexeKey.ToString("D2");
                }
                item = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.CHANGE_DEVICENUMBER);
                if (item != null)
                {
                    item.Value = DeviceNumber.ToString("D2");
                }
            }
            // TrySetResult ignores a second confirmation for the same wait.
            confirmationtaskcompletionsource.TrySetResult(true);
        }

        #endregion
    }
}

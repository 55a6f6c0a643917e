/*
 * Runs one communication job against a connection or station and exposes its state to data
 * binding. Start marks the job running and suspends polling. StartController then runs the
 * overridable InitializeTasks, RunControllerTasks and RunFinalizationTasks phases, and Close
 * resumes polling and disposes the cancellation source. The step methods below return false on
 * failure, and most of them begin with Abort(). In a chain of steps, the first recorded error or
 * message therefore makes the remaining steps return early. All steps share one ProtocolObject
 * whose address each targeted step rewrites, and ReportProgress merges ProtocolProgress reports
 * into the bound progress values.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using MvvmCross;
using MvvmCross.ViewModels;

using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Exceptions;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Permission;
using Melvato.Core.Common.Services;

using Melvato.Core.Logging;

using Melvato.Core.Connection.Helper.Bluetooth;
using Melvato.Core.Connection.Helper.Exceptions;

using Commander.Core.Base.Progress;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.DeviceClass;
using Commander.Core.Base.Model.Config;

using Commander.Core.Lng;
using Commander.Core.Stations.Helper.Constants;
using Commander.Core.Stations.Models;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Protocol;
using Commander.Core.Protocol.Models.Constants;
using Commander.Core.Protocol.Models.Parameter;
using Commander.Core.Communication.Helpers.Connect;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Schema;

namespace Commander.Core.Communication.Models
{
    /// <summary>
    /// Holds one job's state: the connection, the station and the device list, the identity parsed
    /// from device replies, the accumulated outcome flags and the progress values.
    /// RaisePropertyChanged comes from MvxNotifyPropertyChanged and fires only for the properties
    /// that call it. Dispose releases the cancellation source and is reached through Close at the
    /// end of StartController.
    /// </summary>
    public class CommunicationBaseObject : MvxNotifyPropertyChanged, IDisposable
    {
        #region Delegates

        /// <summary>
        /// Raised by Close with null EventArgs before polling is resumed and before IsJobRunning is
        /// cleared, so handlers still see the job as running.
        /// </summary>
        public delegate void CloseEvent(object sender, EventArgs e);
        /// <summary>
        /// Same shape as the synchronous step methods such as CheckBundle, StartPolling or
        /// CheckDeviceInfoBase(progress): they take the progress sink and return false on failure.
        /// </summary>
        public delegate bool ControllerEvent(IProgress<ProtocolProgress> progress);
        /// <summary>
        /// Same shape as the asynchronous steps without a device argument, such as RouteDeviceTask,
        /// UnrouteDeviceTask and CloseConnectionTask.
        /// </summary>
        public delegate Task<bool> ControllerTaskEvent(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress);
        /// <summary>
        /// Same shape as the per-device asynchronous steps, such as SwitchOnNormalModeTask or the
        /// public GetDeviceInfoTask overload.
        /// </summary>
        public delegate Task<bool> ControllerDeviceTaskEvent(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress);

        #endregion

        #region Instances

        /// <summary>
        /// Supplies the localized texts that the steps put into ProtocolProgress.Info, looked up by
        /// keys such as ProgressOpenConnection.
        /// </summary>
        public readonly LanguageMng LngMng = LanguageMng.Instance;
        /// <summary>
        /// Shared configuration. CheckCommunicationDeviceIsLogger reads the authorization type from
        /// it, and the connect and close steps read the program session and mode.
        /// OpenConnectionTaskBase and ConnectTask switch LoggingActive off here when connecting
        /// throws LogFileException.
        /// </summary>
        public readonly ConfigObject Config = ConfigObject.Instance;

        #endregion

        #region Variables

        /// <summary>
        /// Chooses the request style in GetDeviceInfoTaskBase and GetStatusInfoTask: triggered
        /// sends for this default type, echoed sends for BatchMode, and failure for any other type.
        /// </summary>
        private ProtocolTypes _protocoltype = ProtocolTypes.MelvatoProtocol;
        /// <summary>
        /// Many steps branch on the job: whether an empty device list or a failed normal-mode
        /// switch is tolerated, whether the protocol address is checked against the selected
        /// device, which polling command is used, and how Close resumes polling.
        /// </summary>
        private CommunicationJobs _job;
        private CommunicationSpecialParam _specialparam;
        private CommunicationInfos _infos;
        private CommunicationErrors _errors;
        private CommunicationMessages _messages;
        private CommunicationWarnings _warnings;
        /// <summary>
        /// Device error word. AddDeviceError ORs new bits into it, while SpecifyProtocolError
        /// overwrites it from the parsed reply. CheckUpdateParamTask tests bit 0x1000 of it.
        /// </summary>
        private ushort _deviceerror;
        /// <summary>
        /// Companion code to the device error word. It is parsed after ':' in AddDeviceError or
        /// taken from SchemaTextHelper.CheckCommandError, and each time it is replaced, not
        /// combined.
        /// </summary>
        private ushort _codeerror;
        private ushort _gapmessage;
        /// <summary>
        /// Filled through the out parameter of ConnectHelper.CheckConnection in
        /// OpenConnectionTaskBase and ConnectTask, and exposed read-only as ErrorMessage.
        /// </summary>
        private string _errormessage = "";
        private BluetoothScanTypes _bluetoothscantype;
        /// <summary>
        /// When false, CloseConnectionTask disconnects and UnrouteDeviceTask broadcasts the
        /// normal-mode switch and clears the routed state. OpenConnectionTaskBase sets it from the
        /// connection type and session. CloseConnectionTask forces it false after a station ID
        /// error or an embedded compare error. CheckUpdateParamTask clears it when bit 0x1000 of
        /// the device error word is set.
        /// </summary>
        internal bool _keepconnected = true;
        /// <summary>
        /// Together with _keepconnected, decides whether UnrouteDeviceTask tears down routing.
        /// StartPolling sets both flags to true once PollingObject accepts the start.
        /// </summary>
        internal bool _keeprouted = true;
        /// <summary>
        /// One-shot switch for the routed branch of both routing tasks. When it is false, the mode
        /// changes are skipped for that one call and the flag is set back to true.
        /// </summary>
        internal bool _setquiet = true;
        /// <summary>
        /// Lets UnrouteDeviceTask send its targeted normal-mode switch. CheckUpdateParamTask clears
        /// it after sending that switch itself, and UnrouteDeviceTask clears it when the schema
        /// command took the switch's place.
        /// </summary>
        internal bool _setnormalmode = true;
        /// <summary>
        /// One protocol object serves every request. Steps write ComplexeKey and DeviceNumber on it
        /// to choose the target, so the address left behind by one step is the one the next
        /// untargeted request uses. The Check methods parse _protocol.Response, which is why
        /// RouteDeviceTask calls each check directly after its matching Get request.
        /// </summary>
        internal ProtocolObject _protocol;
        /// <summary>
        /// Progress bar state, changed through ReportProgress; Progress alone also has a public
        /// setter.
        /// </summary>
        private int _progress;
        private int _progressmax;
        private bool _cancelbuttonenabled = true;
        private int _progresswaittime;
        private int _progressmaxwaittime;
        private int _progressretry;
        private int _progressmaxretry;
        private string _progressinfo = "";
        /// <summary>
        /// Identity fields start at their type's MaxValue. The checks below treat that same value
        /// as "not parsed", so an unread field and a failed parse look the same.
        /// </summary>
        private ushort _systemID = ushort.MaxValue;
        private byte _devicetypeID = byte.MaxValue;
        private ushort _setupID = ushort.MaxValue;
        private byte _configID = byte.MaxValue;
        private byte _configcount = byte.MaxValue;
        private ushort _epromcrc = ushort.MaxValue;
        private ushort _softwareversion = ushort.MaxValue;
        private byte _hardwareversion = byte.MaxValue;
        private string _serialnumber = "";
        private byte _overlaynumber = byte.MaxValue;
        private ushort _errorcode;
        private byte _connectionport = byte.MaxValue;
        private string _device = "";
        private string _deviceclassID = "";
        private ushort _bitpattern;
        /// <summary>
        /// NaN until CheckStatusInfoBase reads a recovery value, and NaN again whenever the device
        /// sends 65535.
        /// </summary>
        private double _recoverytime = double.NaN;
        private string _pushpullID = "";
        private uint _sommerid = uint.MaxValue;
        private string _stationnumber = "";
        private ushort _setuphash = ushort.MaxValue;
        /// <summary>
        /// int.MinValue until CheckLoggerInfoBase reads the ring buffer size.
        /// </summary>
        private int _ringbuffersize = int.MinValue;
        /// <summary>
        /// Holds the time this object was created until CheckLoggerInfoBase overwrites it with the
        /// value parsed from the logger reply.
        /// </summary>
        internal DateTime _datetime = DateTime.Now;
        private string _protocoladdress = "";
        /// <summary>
        /// Both start at 99, the upper bound their setters clamp to.
        /// </summary>
        private byte _complexekey = 99;
        private byte _devicenumber = 99;
        /// <summary>
        /// Wait passed to the triggered sends. InitCommunicationObjects replaces it with the
        /// connection's IP call, socket or radio wait time. In recovery mode, the device-aware send
        /// replaces it per request with the device's RecoveryTime.
        /// </summary>
        internal double _waittimenormal = 5;
        /// <summary>
        /// Set from the baud rate by the parameterless InitCommunicationObjects. It stays at its
        /// previous value for rates not listed there, and the other overloads do not touch it.
        /// </summary>
        internal double _waittimemult = 1;
        /// <summary>
        /// _connection, _station and _devicelist are set together by the InitCommunicationObjects
        /// overloads. In connection mode _station is null and the device list is the shared
        /// ConnectionDeviceList.
        /// </summary>
        internal ConnectionParamObject _connection;
        internal StationObject _station;
        internal StationDeviceList _devicelist;
        /// <summary>
        /// Request text for PerformCommandTaskBase. UnrouteDeviceTask may overwrite it with a
        /// schema item path, and Close compares it with the polling commands.
        /// </summary>
        private string _command;

        private bool _confirmationmode;
        internal TaskCompletionSource<bool> confirmationtaskcompletionsource;
        public TaskCompletionSource<bool> PermissionTaskCompletionSource;

        /// <summary>
        /// Token source for the whole job. ManualCancel cancels it. StartController replaces it
        /// with a fresh source after a cancellation so the finalization steps can still send, and
        /// Dispose releases whichever source is current.
        /// </summary>
        internal CancellationTokenSource cancellationtokensource = new CancellationTokenSource();

        #endregion

        #region Properties

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public ProtocolTypes ProtocolType
        {
            get { return _protocoltype; } 
            set
            {
                _protocoltype = value;
                RaisePropertyChanged(() => ProtocolType);
            }
        }

        /// <summary>
        /// Raises a change notification on every assignment. InitCommunicationObjects already
        /// branches on the job, so the job has to be set before that step runs.
        /// </summary>
        public CommunicationJobs Job
        {
            get { return _job; }
            set
            {
                _job = value;
                RaisePropertyChanged(() => Job);
            }
        }

        /// <summary>
        /// Its ProtocolAddress flag makes SwitchOnNormalModeTask set
        /// _protocol.SwitchProtocolAddress for its request.
        /// </summary>
        public CommunicationSpecialParam SpecialParam
        {
            get { return _specialparam; }
            set { _specialparam = value; }
        }

        /// <summary>
        /// Summary flags. The Add methods set Error, Message, Warning and Device, ManualCancel sets
        /// ManualCancel, and Abort() also reacts to TimeoutCancel.
        /// </summary>
        public CommunicationInfos Infos
        {
            get { return _infos; }
            set { _infos = value; }
        }

        /// <summary>
        /// Accumulated error flags. AddError only ORs into them, so a flag set early stays visible
        /// to later tests such as the RequestException check in UnrouteDeviceTask.
        /// </summary>
        public CommunicationErrors Errors
        {
            get { return _errors; }
            set { _errors = value; }
        }

        public CommunicationMessages Messages
        {
            get { return _messages; }
            set { _messages = value; }
        }

        public CommunicationWarnings Warnings
        {
            get { return _warnings; }
            set { _warnings = value; }
        }

        public ushort DeviceError
        {
            get { return _deviceerror; }
            set { _deviceerror = value; }
        }

        public ushort CodeError
        {
            get { return _codeerror; }
            set { _codeerror = value; }
        }

        public ushort GapMessage
        {
            get { return _gapmessage; }
            set { _gapmessage = value; }
        }

        /// <summary>
        /// Text returned through CheckConnection's out parameter; empty until a connection check
        /// has run.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errormessage; }
        }

        public bool CancelButtonEnabled
        {
            get { return _cancelbuttonenabled; }
            set
            {
                _cancelbuttonenabled = value;
                RaisePropertyChanged(() => CancelButtonEnabled);
            }
        }

        public BluetoothScanTypes BluetoothScanType
        {
            get { return _bluetoothscantype; }
            set { _bluetoothscantype = value; }
        }

        /// <summary>
        /// Exposes the shared protocol object, which is created once in the constructor.
        /// </summary>
        public ProtocolObject Protocol
        {
            get { return _protocol; }
        }

        /// <summary>
        /// Assigning Progress directly raises no change notification; ReportProgress is the path
        /// that notifies.
        /// </summary>
        public int Progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        public int ProgressMax
        {
            get { return _progressmax; }
        }

        public string ProgressInfo
        {
            get { return _progressinfo; }
        }

        public int ProgressWaitTime
        {
            get { return _progresswaittime; }
        }

        public int ProgressMaxWaitTime
        {
            get { return _progressmaxwaittime; }
        }

        public int ProgressRetry
        {
            get { return _progressretry; }
        }

        public int ProgressMaxRetry
        {
            get { return _progressmaxretry; }
        }

        /// <summary>
        /// Progress&lt;T&gt; callback that merges one report into the bar state. Each member is
        /// applied only when it carries a value. MaxValue can only raise the maximum and
        /// IncMaxValue adds to it. Value sets the position and IncValue adds to it. The maximum is
        /// pulled up whenever the position passes it, so after every report the position is at most
        /// the maximum.
        /// </summary>
        public void ReportProgress(ProtocolProgress value)
        {
            // A smaller MaxValue never shrinks the bar: with a maximum of 20, a report with
            // MaxValue 10 leaves the maximum at 20.
            if (value.MaxValue > _progressmax)
            {
                _progressmax = value.MaxValue;
                RaisePropertyChanged(() => ProgressMax);
            }
            // Steps use IncMaxValue to announce work in advance. For example, RouteDeviceTask adds
            // 11 before running the eleven calls of one routing hop.
            if (value.IncMaxValue > 0)
            {
                _progressmax += value.IncMaxValue;
                RaisePropertyChanged(() => ProgressMax);
            }
            // Value is an absolute position and is applied only when positive, so a report of 0
            // cannot reset the bar.
            if (value.Value > 0)
            {
                _progress = value.Value;
                if (_progress > _progressmax)
                {
                    _progressmax = _progress;
                    RaisePropertyChanged(() => ProgressMax);
                }
                RaisePropertyChanged(() => Progress);
            }
            // Example: with a maximum of 10 and a position of 9, an IncValue of 2 gives position
            // 11, which lifts the maximum to 11. This absorbs mismatched announcements, since
            // steps like SwitchOnNormalModeTask also announce their own units inside an already
            // announced block.
            if (value.IncValue > 0)
            {
                _progress += value.IncValue;
                if (_progress > _progressmax)
                {
                    _progressmax = _progress;
                    RaisePropertyChanged(() => ProgressMax);
                }
                RaisePropertyChanged(() => Progress);
            }
            // An empty Info keeps the previous text, and an identical text raises no notification.
            if (!string.IsNullOrEmpty(value.Info) && value.Info != _progressinfo)
            {
                _progressinfo = value.Info;
                RaisePropertyChanged(() => ProgressInfo);
            }
            // WaitTime and MaxWaitTime have no unset guard: whatever each report carries replaces
            // the current value whenever it differs.
            if (value.WaitTime != _progresswaittime)
            {
                _progresswaittime = value.WaitTime;
                RaisePropertyChanged(() => ProgressWaitTime);
            }
            if (value.MaxWaitTime != _progressmaxwaittime)
            {
                _progressmaxwaittime = value.MaxWaitTime;
                RaisePropertyChanged(() => ProgressMaxWaitTime);
            }
            // Retry is applied from 0 upward, so negative values leave it unchanged. The broadcast
            // tasks report 1, 2, 3 and so on as they walk their timing table.
            if (value.Retry > -1 && value.Retry != _progressretry)
            {
                _progressretry = value.Retry;
                RaisePropertyChanged(() => ProgressRetry);
            }
            // MaxRetry is applied only when positive. The broadcast tasks set it to the number of
            // timing entries before their first send.
            if (value.MaxRetry > 0 && value.MaxRetry != _progressmaxretry)
            {
                _progressmaxretry = value.MaxRetry;
                RaisePropertyChanged(() => ProgressMaxRetry);
            }
        }

        public ushort SystemID
        {
            get { return _systemID; }
            set { _systemID = value; }
        }

        public byte DeviceTypeID
        {
            get { return _devicetypeID; }
            set { _devicetypeID = value; }
        }

        public ushort SetupID
        {
            get { return _setupID; }
            set { _setupID = value; }
        }

        public byte ConfigID
        {
            get { return _configID; }
            set { _configID = value; }
        }

        /// <summary>
        /// Decimal text of ConfigID: an ID of 3 gives "3", and an unread ID gives "255".
        /// </summary>
        public string ConfigString
        {
            get { return _configID.ToString(); }
        }

        public byte ConfigCount
        {
            get { return _configcount; }
        }

        public ushort EpromCRC
        {
            get { return _epromcrc; }
        }

        public ushort SoftwareVersion
        {
            get { return _softwareversion; }
            set { _softwareversion = value; }
        }

        public byte HardwareVersion
        {
            get { return _hardwareversion; }
            set { _hardwareversion = value; }
        }
  
        public string SerialNumber
        {
            get { return _serialnumber; }
            set
            {
                _serialnumber = value;
                RaisePropertyChanged(() => SerialNumber);
            }
        }

        public byte OverlayNumber
        {
            get { return _overlaynumber; }
        }

        public byte ConnectionPort
        {
            get { return _connectionport; }
        }

        public string Device
        {
            get { return _device; }
            set { _device = value; }
        }

        public string DeviceClassID
        {
            get { return _deviceclassID; }
        }

        /// <summary>
        /// Derived on every read from the class ID string that CheckStatusInfoBase stores. Setting
        /// it writes the ID back through DeviceClassHelper, which GetLoggerInfoAdjustTask uses to
        /// swap the class temporarily.
        /// </summary>
        public DeviceClass DeviceClass
        {
            get { return DeviceClassHelper.DeviceClassOfID(_deviceclassID); }
            set { _deviceclassID = DeviceClassHelper.IDOfDeviceClass(value); }
        }

        public ushort BitPattern
        {
            get { return _bitpattern; }
        }

        /// <summary>
        /// The raw device value divided by 10, or NaN when the device sent 65535; see
        /// CheckStatusInfoBase.
        /// </summary>
        public double RecoveryTime
        {
            get { return _recoverytime; }
        }

        public uint MelvatoID
        {
            get { return _sommerid; }
            set { _sommerid = value; }
        }

        public string StationNumber
        {
            get { return _stationnumber; }
            set { _stationnumber = value; }
        }

        public ushort SetupHash
        {
            get { return _setuphash; }
        }

        public int RingBufferSize
        {
            get { return _ringbuffersize; }
        }

        public string ProtocolAddress
        {
            get { return _protocoladdress; }
            set { _protocoladdress = value; }
        }

        /// <summary>
        /// Values above 99 are stored as 99, so setting 120 stores 99. A notification is raised
        /// only when the new value differs from the stored one.
        /// </summary>
        public byte ComplexeKey
        {
            get { return _complexekey; }
            set
            {
                if (_complexekey!=value)
                {
                    if (value < 0)
                    {
                        value = 0;
                    }
                    else if (value > 99)
                    {
                        value = 99;
                    }
                    _complexekey = value;
                    RaisePropertyChanged(() => ComplexeKey);
                }
            }
        }

        /// <summary>
        /// Same clamping as ComplexeKey: any value above 99 is stored as 99.
        /// </summary>
        public byte DeviceNumber
        {
            get { return _devicenumber; }
            set
            {
                if (_devicenumber != value)
                {
                    if (value < 0)
                    {
                        value = 0;
                    }
                    else if (value > 99)
                    {
                        value = 99;
                    }
                    _devicenumber = value;
                    RaisePropertyChanged(() => DeviceNumber);
                }
            }
        }

        public ConnectionParamObject Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }

        public StationObject Station
        {
            get { return _station; }
            set { _station = value; }
        }

        /// <summary>
        /// Read-only here; the InitCommunicationObjects overloads assign it.
        /// </summary>
        public StationDeviceList DeviceList
        {
            get { return _devicelist; }
        }

        public string Command
        {
            get { return _command; }
            set { _command = value; }
        }

        public bool ConfirmationMode
        {
            get { return _confirmationmode; }
            set
            {
                _confirmationmode = value;
                RaisePropertyChanged(() => ConfirmationMode);
            }
        }

        public event CloseEvent OnClose;
        /// <summary>
        /// Ends a job and is reached from StartController after all phases. Polling is resumed only
        /// if it is still active. ResumePolling gets false after a PerformCommand job whose command
        /// is "$mt", "$pt" or "$st", and true in every other case. IsJobRunning is cleared and the
        /// cancellation source disposed last.
        /// </summary>
        internal void Close()
        {
            OnClose?.Invoke(this, null);
            if (ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.Polling))
            {
                if (Job == CommunicationJobs.PerformCommand)
                {
                    // "$pt" and "$st" are the commands StartPolling hands to PollingObject, so a
                    // command job that sent one of these resumes polling with false.
                    if (Command == "$mt" || Command == "$pt" || Command == "$st")
                    {
                        PollingObject.Instance.ResumePolling(false);
                    }
                    else
                    {
                        PollingObject.Instance.ResumePolling(true);
                    }
                }
                else
                {
                    PollingObject.Instance.ResumePolling(true);
                }
            }
            ConnectionObject.Instance.IsJobRunning = false;
            Dispose();
        }

        /// <summary>
        /// Virtual so a derived job can release more resources. The base disposes only the token
        /// source, after which CancellationTokenSource must not be used.
        /// </summary>
        public virtual void Dispose()
        {
            cancellationtokensource.Dispose();
        }

        public CancellationTokenSource CancellationTokenSource
        {
            get { return cancellationtokensource; }
        }

        /// <summary>
        /// Cancels the current token and records ManualCancel. Awaited operations that observe the
        /// token stop, and every step that checks Abort() returns early. UnrouteDeviceTask and
        /// SwitchTransparencyOffTask then swap in an uncancellable token so their cleanup sends
        /// still go out.
        /// </summary>
        public void ManualCancel()
        {
            cancellationtokensource.Cancel();
            AddInfo(CommunicationInfos.ManualCancel);
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Each job gets its own ProtocolObject, so the address and reply state are not shared
        /// between jobs.
        /// </summary>
        public CommunicationBaseObject()
        {
            _protocol = new ProtocolObject();
        }

        #endregion

        #region Controller

        /// <summary>
        /// Entry point. It marks the job running in the shared ConnectionObject and suspends active
        /// polling before the controller starts; Close undoes both.
        /// </summary>
        public virtual void Start()
        {
            ConnectionObject.Instance.IsJobRunning = true;
            if (ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.Polling))
            {
                PollingObject.Instance.SuspendPolling();
            }
            // StartController is async void, so Start returns at its first await and the job
            // continues without being awaited.
            StartController();
        }

        /// <summary>
        /// Runs the three overridable phases in order with one progress sink and the job's token,
        /// then always ends in Close, whether the phases succeeded, threw or were cancelled.
        /// </summary>
        public virtual async void StartController()
        {
            // Awaiting here returns control to Start's caller before any phase runs.
            await Task.Delay(TimeSpan.FromSeconds(0.1));
            // Progress<T> posts each report to the synchronization context captured here, so
            // ReportProgress and its change notifications run there rather than on the thread
            // doing the I/O.
            Progress<ProtocolProgress> progress = new Progress<ProtocolProgress>(ReportProgress);
            try
            {
                InitializeTasks(progress);
                await Task.Delay(TimeSpan.FromSeconds(0.01));

                // Finalization runs right after the controller tasks with the same token. If that
                // token has been cancelled, both phases may return early, and the block below runs
                // finalization again.
                await RunControllerTasks(cancellationtokensource.Token, progress);

                await RunFinalizationTasks(cancellationtokensource.Token, progress);
            }
            catch (Exception e)
            {
                // Cancellation that surfaces as OperationCanceledException is not recorded. Any
                // other exception is logged with its stack trace and recorded as Unknown, and
                // finalization is then skipped unless cancellation was also requested.
                if (!(e.GetType() == typeof(OperationCanceledException)))
                {
                    Logger.ClassedError(this, "ControllerTask: " + Environment.NewLine + e.Message + Environment.NewLine + e.StackTrace);
                    AddError(CommunicationErrors.Unknown);
                }
            }

            // After a cancel, a fresh source replaces the cancelled one so the finalization steps
            // can send again. When finalization already ran above, it runs a second time here.
            if (cancellationtokensource.IsCancellationRequested)
            {
                try
                {
                    cancellationtokensource = new CancellationTokenSource();

                    await RunFinalizationTasks(cancellationtokensource.Token, progress);
                    // Half-second pause after the repeated finalization, before Close.
                    await Task.Delay(TimeSpan.FromSeconds(0.5));
                }
                catch (Exception e)
                {
                    if (!(e.GetType() == typeof(OperationCanceledException)))
                    {
                        Logger.ClassedError(this, "FinalizationTasks: " + Environment.NewLine + e.Message + Environment.NewLine + e.StackTrace);
                        AddError(CommunicationErrors.Unknown);
                    }
                }
            }

            Close();
        }

        /// <summary>
        /// Hook for derived jobs; the base version does nothing and returns true.
        /// </summary>
        public virtual bool InitializeTasks(IProgress<ProtocolProgress> progress)
        {
            return true;
        }

        /// <summary>
        /// Overridable phases; the base versions only yield for one millisecond.
        /// </summary>
        public virtual async Task RunControllerTasks(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            await Task.Delay(1);
        }

        public virtual async Task RunFinalizationTasks(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            await Task.Delay(1);
        }
        #endregion

        #region Job

        /// <summary>
        /// Picks the connection, station and device list for the current connection mode, rejects
        /// unsaved edits and derives the wait settings. In station mode with no selected station it
        /// returns false without recording a message.
        /// </summary>
        public virtual bool InitCommunicationObjects(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            progress.Report(new ProtocolProgress()
            {
                Info = LngMng.GetString("ProgressInitCommunication")
            });

            ConnectionMode mode = ConnectionObject.Instance.ConnectionMode;
            switch (mode)
            {
                case ConnectionMode.Connection:
                    _connection = ConnectionParamListObject.Instance.SelectedConnection;
                    _station = null;
                    _devicelist = ConnectionDeviceList.Instance;
                    break;
                case ConnectionMode.Station:
                    _station = StationsListObject.Instance.SelectedStation;
                    if (_station == null)
                    {
                        return false;
                    }
                    _connection = ConnectHelper.ConnectionOfStation(_station);
                    _devicelist = _station.DeviceList;
                    // An empty or missing station device list is allowed for LoadDataMaintenance,
                    // ReadMemFileMaintenance, ScanDevices and ScanFirmware; any other job stops
                    // with NoDeviceSelected.
                    if (_devicelist == null || _devicelist.DeviceObjects.Count <= 0)
                    {
                        switch (_job)
                        {
                            case CommunicationJobs.LoadDataMaintenance:
                            case CommunicationJobs.ReadMemFileMaintenance:
                            case CommunicationJobs.ScanDevices:
                            case CommunicationJobs.ScanFirmware:
                                break;
                            default:
                                {
                                    AddMessage(CommunicationMessages.NoDeviceSelected);
                                    return false;
                                }
                        }
                    }
                    break;
                default:
                    // Any mode other than Connection or Station is rejected with
                    // ErrorCheckVersions.
                    AddError(CommunicationErrors.ErrorCheckVersions);
                    return false;
            }
            // Unsaved edits to the copied connection or station stop the job with a message, and
            // that message also makes Abort() true for the later steps.
            if (ConnectionParamListObject.Instance.CopiedConnection.Modified)
            {
                AddMessage(CommunicationMessages.SaveConnection);
                return false;
            }
            if (StationsListObject.Instance.CopiedStation.Modified)
            {
                AddMessage(CommunicationMessages.SaveStation);
                return false;
            }

            ConnectionType type = _connection.Type;
            switch (type)
            {
                case ConnectionType.Serial:
                    // Serial lines at 9600 baud or below scale the multiplier by integer division:
                    // 9600/2400 = 4 and 9600/1200 = 8, while 9600 gives 1. Higher rates keep the
                    // previous value.
                    switch (_connection.BaudRate)
                    {
                        case 1200:
                        case 2400:
                        case 4800:
                        case 9600:
                            _waittimemult = 9600 / _connection.BaudRate;
                            break;
                    }
                    break;
                case ConnectionType.IPCall:
                    // IP call and socket connections replace the default wait time instead of
                    // scaling it.
                    this._waittimenormal = this._connection.IPCallWaitTime;
                    break;
                case ConnectionType.Socket:
                    this._waittimenormal = this._connection.SocketWaitTime;
                    break;
                case ConnectionType.Radio:
                    // Radio: 48000/4800 = 10, 48000/9600 = 5 and 48000/1200 = 40, while 19200
                    // gives 2 and other rates keep the value. Radio also takes its own wait time.
                    switch (_connection.BaudRate)
                    {
                        case 1200:
                        case 2400:
                        case 4800:
                        case 9600:
                            _waittimemult = 48000 / _connection.BaudRate;
                            break;
                        case 19200:
                            _waittimemult = 2;
                            break;
                    }
                    this._waittimenormal = this._connection.RadioWaitTime;
                    break;
            }

            // A step counts one progress unit only when it succeeds; every early return above
            // skips the increment.
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Connection variant for when the caller supplies the connection. It forces the global
        /// connection mode to Connection, uses the shared ConnectionDeviceList, and sets only the
        /// wait time, not the baud-rate multiplier.
        /// </summary>
        internal virtual bool InitCommunicationObjects(ConnectionParamObject connection, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            progress.Report(new ProtocolProgress()
            {
                Info = LngMng.GetString("ProgressInitCommunication")
            });

            // The shared mode is changed before the unsaved-edit checks, so it stays switched even
            // when the method returns false.
            ConnectionObject.Instance.ConnectionMode = ConnectionMode.Connection;
            _connection = connection;
            _station = null;
            _devicelist = ConnectionDeviceList.Instance;
            if (ConnectionParamListObject.Instance.CopiedConnection.Modified)
            {
                AddMessage(CommunicationMessages.SaveConnection);
                return false;
            }
            if (StationsListObject.Instance.CopiedStation.Modified)
            {
                AddMessage(CommunicationMessages.SaveStation);
                return false;
            }

            switch (_connection.Type)
            {
                case ConnectionType.IPCall:
                    this._waittimenormal = this._connection.IPCallWaitTime;
                    break;
                case ConnectionType.Socket:
                    this._waittimenormal = this._connection.SocketWaitTime;
                    break;
                case ConnectionType.Radio:
                    this._waittimenormal = this._connection.RadioWaitTime;
                    break;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Station variant. It forces Station mode, derives the connection from the station and
        /// uses the station's device list. Unlike the parameterless variant, it does not reject an
        /// empty device list.
        /// </summary>
        internal virtual bool InitCommunicationObjects(StationObject station, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            progress.Report(new ProtocolProgress()
            {
                Info = LngMng.GetString("ProgressInitCommunication")
            });

            ConnectionObject.Instance.ConnectionMode = ConnectionMode.Station;
            _station = station;
            _connection = ConnectHelper.ConnectionOfStation(_station);
            _devicelist = _station.DeviceList;
            if (ConnectionParamListObject.Instance.CopiedConnection.Modified)
            {
                AddMessage(CommunicationMessages.SaveConnection);
                return false;
            }
            if (StationsListObject.Instance.CopiedStation.Modified)
            {
                AddMessage(CommunicationMessages.SaveStation);
                return false;
            }

            switch (_connection.Type)
            {
                case ConnectionType.IPCall:
                    this._waittimenormal = this._connection.IPCallWaitTime;
                    break;
                case ConnectionType.Socket:
                    this._waittimenormal = this._connection.SocketWaitTime;
                    break;
                case ConnectionType.Radio:
                    this._waittimenormal = this._connection.RadioWaitTime;
                    break;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Passes when the selected device's class is INTERMEDIATE, Logger or LOG_BATTERY. With no
        /// list or no selected device it returns false without recording anything, so Abort() does
        /// not see that failure and the caller has to act on the result.
        /// </summary>
        internal virtual bool CheckCommunicationDeviceIsLogger(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            if (_devicelist == null)
            {
                return false;
            }
            if (_devicelist.SelectedDevice == null)
            {
                return false;
            }
            switch (_devicelist.SelectedDevice.DeviceClass)
            {
                case DeviceClass.INTERMEDIATE:
                case DeviceClass.Logger:
                case DeviceClass.LOG_BATTERY:
                    {
                        break;
                    }
                default:
                    {
                        // One exception for other classes: with Pro authorization in Connection
                        // mode, a LoadDataMaintenance job on a DEV_BYTE_MAE device passes when its
                        // ConfigID is 1 or 3. The same device with ConfigID 2 gets
                        // ErrorDeviceNoLogger.
                        bool isnotlogger = true;
                        if (Config.AuthorizationType == AuthorizationType.Pro && ConnectionObject.Instance.ConnectionMode == ConnectionMode.Connection)
                        {
                            switch (Job)
                            {
                                case CommunicationJobs.LoadDataMaintenance:
                                    if (_devicelist.SelectedDevice.DeviceTypeID == DeviceConstants.DEV_BYTE_MAE)
                                    {
                                        switch (_devicelist.SelectedDevice.ConfigID)
                                        {
                                            case 1:
                                            case 3:
                                                isnotlogger = false;
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }

                        if (isnotlogger)
                        {
                            AddError(CommunicationErrors.ErrorDeviceNoLogger);
                            return false;
                        }
                        break;
                    }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Copies the protocol's address, then validates the target. Jobs that address the selected
        /// device need _protocol to point at that device, and a null selected device passes
        /// unchecked. All other jobs reject a key or device number of 99 or more, which is the
        /// value the broadcast tasks set.
        /// </summary>
        public virtual bool CheckProtocolAddress(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            _protocoladdress = _protocol.ProtocolAddress;
            StationDevice device;
            switch (Job)
            {
                case CommunicationJobs.ScanDeviceIdentify:
                case CommunicationJobs.DockingDevice:
                case CommunicationJobs.ReadRegisterFile:
                case CommunicationJobs.WriteRegisterFile:
                case CommunicationJobs.PerformCommand:
                case CommunicationJobs.PerformReadCommand:
                    device = _devicelist.SelectedDevice;
                    if (device != null)
                    {
                        if (_protocol.ComplexeKey != device.ComplexeKey || _protocol.DeviceNumber != device.DeviceNumber)
                        {
                            AddMessage(CommunicationMessages.ProtocolAddressInvalid);
                            return false;
                        }
                    }
                    break;
                default:
                    // Example: ComplexeKey 99 with any device number fails with
                    // ErrorRequestInvalid, while 12 with device number 4 passes.
                    if (_protocol.ComplexeKey >= 99)
                    {
                        AddError(CommunicationErrors.ErrorRequestInvalid);
                        return false;
                    }
                    if (_protocol.DeviceNumber >= 99)
                    {
                        AddError(CommunicationErrors.ErrorRequestInvalid);
                        return false;
                    }
                    break;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Parses the identification reply held in _protocol.Response. A required field equal to
        /// its type's MaxValue fails the check without recording an error, and fields parsed before
        /// it keep their new values. EpromCRC is stored but not validated. The
        /// DeviceProgramSessionHelper test is the one failure here that records an error.
        /// </summary>
        public bool CheckDeviceInfoBase(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            string response = _protocol.Response;
            if (String.IsNullOrEmpty(response))
            {
                return false;
            }

            _systemID = ProtocolParameter.ParameterWord(ProtocolParameters.OperatingSystem, response);
            if (_systemID == ushort.MaxValue)
            {
                return false;
            }
            _devicetypeID = ProtocolParameter.ParameterByte(ProtocolParameters.DeviceType, response);
            if (_devicetypeID == byte.MaxValue)
            {
                return false;
            }
            _setupID = ProtocolParameter.ParameterWord(ProtocolParameters.SetupVersion, response);
            if (_setupID == ushort.MaxValue)
            {
                return false;
            }
            _configID= ProtocolParameter.ParameterByte(ProtocolParameters.ConfigID, response);
            if (_configID == byte.MaxValue)
            {
                return false;
            }
            _configcount = ProtocolParameter.ParameterByte(ProtocolParameters.ConfigCount, response);
            if (_configcount == byte.MaxValue)
            {
                return false;
            }
            _epromcrc = ProtocolParameter.ParameterWord(ProtocolParameters.EpromCrc, response);
            if (!DeviceProgramSessionHelper.DeviceIsValid(_devicetypeID, _configID))
            {
                AddError(CommunicationErrors.ProgramSessionInvalid);
                return false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Runs the same parse, then requires the device type and config ID to match the stored
        /// device. A mismatch returns false without an error, and RouteDeviceTask records it as
        /// Routing.
        /// </summary>
        internal bool CheckDeviceInfoBase(StationDevice device, IProgress<ProtocolProgress> progress)
        {
            if (!CheckDeviceInfoBase(progress))
            {
                return false;
            }

            if (_devicetypeID != device.DeviceTypeID)
            {
                return false;
            }
            if (_configID != device.ConfigID)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Parses the status reply from _protocol.Response. Only the software version and the
        /// connection port are required; a missing one gives ErrorCheckVersions. The other values
        /// are stored as parsed, and SerialNumber goes through its property so a change
        /// notification fires.
        /// </summary>
        internal bool CheckStatusInfoBase(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            string response = _protocol.Response;
            _softwareversion = ProtocolParameter.ParameterWord(ProtocolParameters.SoftwareVersion, response);
            if (_softwareversion == ushort.MaxValue)
            {
                AddError(CommunicationErrors.ErrorCheckVersions);
                return false;
            }
            _hardwareversion = ProtocolParameter.ParameterByte(ProtocolParameters.HardwareVersion, response);
            SerialNumber = ProtocolParameter.ParameterString(ProtocolParameters.SerialNumber, response);
            _overlaynumber = ProtocolParameter.ParameterByte(ProtocolParameters.OverlayNumber, response);
            _errorcode = ProtocolParameter.ParameterWord(ProtocolParameters.ErrorCode, response);
            _connectionport = ProtocolParameter.ParameterByte(ProtocolParameters.ConnectionPort, response);
            if (_connectionport == byte.MaxValue)
            {
                AddError(CommunicationErrors.ErrorCheckVersions);
                return false;
            }
            _device = ProtocolParameter.ParameterString(ProtocolParameters.DeviceLabel, response);
            _deviceclassID = ProtocolParameter.ParameterString(ProtocolParameters.DeviceClass, response);
            _bitpattern = ProtocolParameter.ParameterWord(ProtocolParameters.BitPattern, response);
            // The raw word is converted to double: 25 becomes 2.5, and 65535 becomes NaN.
            _recoverytime = ProtocolParameter.ParameterWord(ProtocolParameters.Recovery, response);
            if (_recoverytime.Equals(65535.0))
            {
                _recoverytime = double.NaN;
            }
            else
            {
                _recoverytime /= 10.0;
            }
            _pushpullID = ProtocolParameter.ParameterString(ProtocolParameters.PushPull, response);

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Parses the logger reply. A device with class UNDEFINED and a system ID below 37000 skips
        /// the parse and passes. That class is derived from CheckStatusInfoBase, so the status
        /// check must have run for the current device. uint.MaxValue is passed to
        /// ValueHelper.StringToUInt as the fallback for the logger ID.
        /// </summary>
        internal bool CheckLoggerInfoBase(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            if (DeviceClass == DeviceClass.UNDEFINED && _systemID < 37000)
            {
                IncProgress(progress);
                return true;
            }

            string response = _protocol.Response;
            _stationnumber = ProtocolParameter.ParameterString(ProtocolParameters.StationNumber, response);
            _sommerid = ValueHelper.StringToUInt(ProtocolParameter.ParameterString(ProtocolParameters.MelvatoID, response), uint.MaxValue);
            _setuphash = ProtocolParameter.ParameterWord(ProtocolParameters.SetupHash, response);
            _ringbuffersize = ProtocolParameter.ParameterInt(ProtocolParameters.RingBufferSize, response);
            _datetime = ProtocolParameter.ParameterDateTime(ProtocolParameters.DateTime, response);

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Adds the comparison with the stored device after the parse. In the skip case, progress
        /// advances twice: once in the inner call and once here.
        /// </summary>
        internal bool CheckLoggerInfoBase(StationDevice device, IProgress<ProtocolProgress> progress)
        {
            if (!CheckLoggerInfoBase(progress))
            {
                return false;
            }

            if (DeviceClass == DeviceClass.UNDEFINED && _systemID < 37000)
            {
                IncProgress(progress);
                return true;
            }

            // Station numbers are compared case-insensitively. The MelvatoID must match exactly.
            // The parse default uint.MaxValue is compared like any other value.
            if (_stationnumber.ToUpper() != device.StationNumber.ToUpper())
            {
                return false;
            }
            if (_sommerid != device.MelvatoID)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts polling through the shared PollingObject unless polling is already active. The
        /// command and mode come from the job. StartPolling uses "$pt", with Values mode when
        /// Command is empty and Testmode otherwise; StartPollingStorage uses "$st" with Storage.
        /// Other jobs leave the mode at None.
        /// </summary>
        internal bool StartPolling(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            if (!ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.Polling))
            {
                PollingObject.Instance.SystemID = _systemID;
                PollingModes mode = PollingModes.None;
                switch (Job)
                {
                    case CommunicationJobs.StartPolling:
                        PollingObject.Instance.Command = "$pt";
                        if (string.IsNullOrEmpty(Command))
                        {
                            mode = PollingModes.Values;
                        }
                        else
                        {
                            mode = PollingModes.Testmode;
                        }
                        break;
                    case CommunicationJobs.StartPollingStorage:
                        PollingObject.Instance.Command = "$st";
                        mode = PollingModes.Storage;
                        break;
                }

                // Log export is requested when the selected device equals the list's logger
                // device.
                bool doLogExport = _devicelist.SelectedDevice == _devicelist.LoggerDevice;

                // Whether Command is non-empty is passed as the third argument. Only when
                // PollingObject accepts the start does the job keep the connection and routing and
                // mark the device's polling mode.
                if (PollingObject.Instance.StartPolling(_protocol.ComplexeKey, _protocol.DeviceNumber,
                    !String.IsNullOrEmpty(Command), doLogExport))
                {
                    _keepconnected = true;
                    _keeprouted = true;
                    _devicelist.SelectedDevice.PollingMode = mode;
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Stops active polling. Unlike most steps, it still runs after an abort when the recorded
        /// errors are exactly ErrorResponseTimedOut. Errors is compared as a whole value, so a
        /// timeout combined with any other error flag makes it return false.
        /// </summary>
        internal bool StopPolling(IProgress<ProtocolProgress> progress)
        {
            if (Abort() && Errors != CommunicationErrors.ErrorResponseTimedOut)
            {
                return false;
            }

            if (ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.Polling))
            {
                PollingObject.Instance.StopPolling();
                _devicelist.SelectedDevice.PollingMode = PollingModes.None;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Adds the spectrum flag to the shared connection flags. The routing tasks remove it again
        /// through StopSpectrumMode after switching the device to normal mode.
        /// </summary>
        internal bool StartSpectrumMode(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            if (!ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.SpectrumMode))
            {
                ConnectionObject.Instance.AddConnectionFlag(ConnectionFlags.SpectrumMode);
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Uses the same whole-value timeout exception as StopPolling.
        /// </summary>
        internal bool StopSpectrumMode(IProgress<ProtocolProgress> progress)
        {
            if (Abort() && Errors != CommunicationErrors.ErrorResponseTimedOut)
            {
                return false;
            }

            if (ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.SpectrumMode))
            {
                ConnectionObject.Instance.RemoveConnectionFlag(ConnectionFlags.SpectrumMode);
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Validates device bundles across the flattened device list. Unlike StopPolling it uses
        /// HasFlag, so it also runs when the timeout is one of several errors. Each device with
        /// overlay 1 and a type between DEV_BYTE_MRL7 and DEV_BYTE_MRL8 inclusive needs exactly one
        /// child of type DEV_BYTE_RXEX and a cleared ParameterLoadedWaitOverlay flag; otherwise the
        /// step fails with BundleInvalid.
        /// </summary>
        internal bool CheckBundle(IProgress<ProtocolProgress> progress)
        {
            if (Abort() && !Errors.HasFlag(CommunicationErrors.ErrorResponseTimedOut))
            {
                return false;
            }

            foreach (StationDevice device in _devicelist.FlattenDevices)
            {
                if (device.OverlayNumber == 1)
                {
                    byte id = device.DeviceTypeID;
                    if (id >= DeviceConstants.DEV_BYTE_MRL7 && id <= DeviceConstants.DEV_BYTE_MRL8)
                    {
                        if (device.Devices.Count != 1)
                        {
                            AddError(CommunicationErrors.BundleInvalid);
                            return false;
                        }
                        else
                        {
                            StationDevice underdevice = device.Devices.First();
                            if (underdevice.DeviceTypeID != DeviceConstants.DEV_BYTE_RXEX)
                            {
                                AddError(CommunicationErrors.BundleInvalid);
                                return false;
                            }
                        }
                        if (device.OverlayFlags.ParameterLoadedWaitOverlay)
                        {
                            AddError(CommunicationErrors.BundleInvalid);
                            return false;
                        }
                    }
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Makes the selected device reachable. If already routed, it wakes the line, points
        /// _protocol at the selected device and, unless a one-shot _setquiet skip is pending,
        /// leaves continuous measurement or spectrum mode and switches off data strings. If not
        /// routed, it builds the route hop by hop for devices above level 0 and broadcasts
        /// otherwise. The route is recorded only when no error or message was added.
        /// </summary>
        public virtual async Task<bool> RouteDeviceTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            if (ConnectionObject.Instance.IsRouted)
            {
                if (!await SendWakeUpTask(cancellationToken, progress))
                {
                    return false;
                }

                if (_devicelist.SelectedDevice != null)
                {
                    _protocol.ComplexeKey = _devicelist.SelectedDevice.ComplexeKey;
                    _protocol.DeviceNumber = _devicelist.SelectedDevice.DeviceNumber;
                }
                // Continuous measurement mode only needs the normal-mode switch; spectrum mode
                // also clears the SpectrumMode flag locally. Each case announces its extra
                // progress units first.
                if (_setquiet)
                {
                    if (ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.Polling))
                    {
                        if (PollingObject.Instance.PollingFlags.HasFlag(ConnectionFlags.ContinuousMeasurementMode))
                        {
                            progress.Report(new ProtocolProgress()
                            {
                                IncMaxValue = 1
                            });
                            if (!await SwitchOnNormalModeTask(_devicelist.SelectedDevice, cancellationToken, progress))
                            {
                                return false;
                            }
                        }
                    }

                    if (ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.SpectrumMode))
                    {
                        progress.Report(new ProtocolProgress()
                        {
                            IncMaxValue = 2
                        });
                        if (!await SwitchOnNormalModeTask(_devicelist.SelectedDevice, cancellationToken, progress))
                        {
                            return false;
                        }
                        if (!StopSpectrumMode(progress))
                        {
                            return false;
                        }
                    }

                    if (!await SwitchOffDataStringsTask(_devicelist.SelectedDevice, cancellationToken, progress))
                    {
                        return false;
                    }
                }
                else
                {
                    // The skip is consumed here, so the next call runs the quiet sequence again.
                    _setquiet = true;
                }
            }
            else
            {
                progress.Report(new ProtocolProgress()
                {
                    IncMaxValue = 1
                });
                if (!await SendWakeUpTask(cancellationToken, progress))
                {
                    return false;
                }

                if (_devicelist.SelectedDevice != null)
                {
                    // Above level 0: broadcast data strings off, then walk SelectedDevicePath.
                    // Each device on the path other than the target is a hop. It is switched,
                    // identified, checked against the stored device and made transparent on its
                    // SelectedPort before the next device is addressed.
                    if (_devicelist.SelectedDevice.Level > 0)
                    {
                        progress.Report(new ProtocolProgress()
                        {
                            IncMaxValue = 1
                        });
                        if (!await SwitchOffDataStringsBroadcastTask(_devicelist.SelectedDevice, cancellationToken, progress))
                        {
                            AddError(CommunicationErrors.Routing);
                            return false;
                        }

                        StationDevice transparentdevice = null;
                        // Hop failures are recorded with AddError instead of returning, so each
                        // remaining call of the hop still runs, and most of them return early
                        // through Abort(). The loop breaks after the failing hop.
                        foreach (StationDevice device in _devicelist.SelectedDevicePath)
                        {
                            if (device.ID != _devicelist.SelectedDevice.ID)
                            {
                                // Eleven units for the eleven calls of a hop. The extra units that
                                // individual calls announce are absorbed by ReportProgress.
                                progress.Report(new ProtocolProgress()
                                {
                                    IncMaxValue = 11
                                });
                                if (!await SwitchOnNormalModeAdjustTask(device, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (!await SwitchOffDataStringsAdjustTask(device, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (!await GetDeviceInfoAdjustTask(device, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                // The check steps parse _protocol.Response, so each one directly
                                // follows its Get request. A logger identity mismatch also adds
                                // ErrorCheckStationID, which later makes CloseConnectionTask
                                // disconnect.
                                if (!CheckDeviceInfoBase(device, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (!await GetStatusInfoAdjustTask(device, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (!CheckStatusInfoBase(progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (!await GetLoggerInfoAdjustTask(device, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (!CheckLoggerInfoBase(device, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                    AddError(CommunicationErrors.ErrorCheckStationID);
                                }
                                // transparentdevice remembers the last hop whose transparency
                                // switch returned true, so the rollback below knows how far the
                                // route got.
                                if (!await SwitchTransparencyOnTask(device, device.SelectedPort, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                else
                                {
                                    transparentdevice = device;
                                }
                                if (!await SendWakeUpTask(cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (!await SwitchOffDataStringsBroadcastTask(device, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (HasError())
                                {
                                    break;
                                }
                            }
                            else
                            {
                                // The target itself gets mode adjustments only when it is an
                                // intermediate device.
                                if (device.DeviceClass == DeviceClass.INTERMEDIATE)
                                {
                                    progress.Report(new ProtocolProgress()
                                    {
                                        IncMaxValue = 2
                                    });
                                    if (!await SwitchOnNormalModeAdjustTask(device, cancellationToken, progress))
                                    {
                                        AddError(CommunicationErrors.Routing);
                                    }
                                    if (!await SwitchOffDataStringsAdjustTask(device, cancellationToken, progress))
                                    {
                                        AddError(CommunicationErrors.Routing);
                                    }
                                }
                            }
                        }

                        // Rollback after a failed route. The path to the last transparent hop is
                        // walked in reverse index order, and each device is woken and switched off
                        // with the Hard variants, which skip the Abort() check and therefore still
                        // send.
                        if (transparentdevice != null && Abort())
                        {
                            ObservableCollection<StationDevice> path = _devicelist.DevicePath(transparentdevice);
                            for (int i = path.Count - 1; i >= 0; i--)
                            {
                                StationDevice device = path[i];

                                progress.Report(new ProtocolProgress()
                                {
                                    IncMaxValue = 2
                                });
                                if (!await SendWakeUpHardTask(cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Unrouting);
                                }
                                if (!await SwitchTransparencyOffHardTask(device, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Unrouting);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Target at level 0: an intermediate device gets the broadcast plus
                        // targeted mode adjustments, and any other device only the broadcast. A
                        // failed broadcast stops at once, while failed adjustments only record
                        // Routing.
                        if (_devicelist.SelectedDevice.DeviceClass == DeviceClass.INTERMEDIATE)
                        {
                            progress.Report(new ProtocolProgress()
                            {
                                IncMaxValue = 3
                            });
                            if (!await SwitchOffDataStringsBroadcastTask(_devicelist.SelectedDevice, cancellationToken, progress))
                            {
                                AddError(CommunicationErrors.Routing);
                                return false;
                            }
                            if (!await SwitchOnNormalModeAdjustTask(_devicelist.SelectedDevice, cancellationToken, progress))
                            {
                                AddError(CommunicationErrors.Routing);
                            }
                            if (!await SwitchOffDataStringsAdjustTask(_devicelist.SelectedDevice, cancellationToken, progress))
                            {
                                AddError(CommunicationErrors.Routing);
                            }
                        }
                        else
                        {
                            progress.Report(new ProtocolProgress()
                            {
                                IncMaxValue = 1
                            });
                            if (!await SwitchOffDataStringsBroadcastTask(_devicelist.SelectedDevice, cancellationToken, progress))
                            {
                                AddError(CommunicationErrors.Routing);
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    // With no selected device, both switches go out as broadcasts with a null
                    // device, so UpdateBroadcastTiming uses the non-recovery timing.
                    progress.Report(new ProtocolProgress()
                    {
                        IncMaxValue = 2
                    });
                    if (!await SwitchOnNormalModeBroadcastTask(null, cancellationToken, progress))
                    {
                        AddError(CommunicationErrors.Routing);
                        return false;
                    }
                    if (!await SwitchOffDataStringsBroadcastTask(null, cancellationToken, progress))
                    {
                        AddError(CommunicationErrors.Routing);
                        return false;
                    }
                }

                // Routed state is set only on a clean run. With more than one device in the list,
                // the protocol is pointed back at the target, because the hop and broadcast steps
                // left it at another address, such as 99.
                if (!HasError())
                {
                    ConnectionObject.Instance.IsRouted = true;
                    _devicelist.RoutedDevice = _devicelist.SelectedDevice;
                    if (_devicelist.CountComplete > 1)
                    {
                        if (_devicelist.SelectedDevice != null)
                        {
                            _protocol.ComplexeKey = _devicelist.SelectedDevice.ComplexeKey;
                            _protocol.DeviceNumber = _devicelist.SelectedDevice.DeviceNumber;
                        }
                    }
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Variant of RouteDeviceTask. In the routed branch it requires a selected device and ends
        /// with a targeted normal-mode switch instead of SwitchOffDataStringsTask. In the unrouted
        /// branch the hop walk is the same, but the target always gets a data-strings-off broadcast
        /// followed by a normal-mode switch, whatever its class.
        /// </summary>
        public virtual async Task<bool> RouteDeviceWithoutBeQuietTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            if (ConnectionObject.Instance.IsRouted)
            {
                if (!await SendWakeUpTask(cancellationToken, progress))
                {
                    return false;
                }

                _protocol.ComplexeKey = _devicelist.SelectedDevice.ComplexeKey;
                _protocol.DeviceNumber = _devicelist.SelectedDevice.DeviceNumber;
                if (_setquiet)
                {
                    if (ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.Polling))
                    {
                        if (PollingObject.Instance.PollingFlags.HasFlag(ConnectionFlags.ContinuousMeasurementMode))
                        {
                            progress.Report(new ProtocolProgress()
                            {
                                IncMaxValue = 1
                            });
                            if (!await SwitchOnNormalModeTask(_devicelist.SelectedDevice, cancellationToken, progress))
                            {
                                return false;
                            }
                        }
                    }

                    if (ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.SpectrumMode))
                    {
                        progress.Report(new ProtocolProgress()
                        {
                            IncMaxValue = 2
                        });
                        if (!await SwitchOnNormalModeTask(_devicelist.SelectedDevice, cancellationToken, progress))
                        {
                            return false;
                        }
                        if (!StopSpectrumMode(progress))
                        {
                            return false;
                        }
                    }

                    // Announces the one extra unit for the targeted normal-mode switch that closes
                    // the quiet sequence in this variant.
                    progress.Report(new ProtocolProgress()
                    {
                        IncMaxValue = 1
                    });
                    if (!await SwitchOnNormalModeAdjustTask(_devicelist.SelectedDevice, cancellationToken, progress))
                    {
                        AddError(CommunicationErrors.Routing);
                    }
                }
                else
                {
                    _setquiet = true;
                }
            }
            else
            {
                progress.Report(new ProtocolProgress()
                {
                    IncMaxValue = 1
                });
                if (!await SendWakeUpTask(cancellationToken, progress))
                {
                    return false;
                }

                if (_devicelist.SelectedDevice != null)
                {
                    if (_devicelist.SelectedDevice.Level > 0)
                    {
                        progress.Report(new ProtocolProgress()
                        {
                            IncMaxValue = 1
                        });
                        if (!await SwitchOffDataStringsBroadcastTask(_devicelist.SelectedDevice, cancellationToken, progress))
                        {
                            AddError(CommunicationErrors.Routing);
                            return false;
                        }

                        StationDevice transparentdevice = null;
                        foreach (StationDevice device in _devicelist.SelectedDevicePath)
                        {
                            if (device.ID != _devicelist.SelectedDevice.ID)
                            {
                                progress.Report(new ProtocolProgress()
                                {
                                    IncMaxValue = 11
                                });
                                if (!await SwitchOnNormalModeAdjustTask(device, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (!await SwitchOffDataStringsAdjustTask(device, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (!await GetDeviceInfoAdjustTask(device, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (!CheckDeviceInfoBase(device, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (!await GetStatusInfoAdjustTask(device, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (!CheckStatusInfoBase(progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (!await GetLoggerInfoAdjustTask(device, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (!CheckLoggerInfoBase(device, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                    AddError(CommunicationErrors.ErrorCheckStationID);
                                }
                                if (!await SwitchTransparencyOnTask(device, device.SelectedPort, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                else
                                {
                                    transparentdevice = device;
                                }
                                if (!await SendWakeUpTask(cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (!await SwitchOffDataStringsBroadcastTask(device, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                                if (HasError())
                                {
                                    break;
                                }
                            }
                            else
                            {
                                // Target on the path: a failed broadcast ends the route
                                // immediately, while a failed normal-mode switch only records
                                // Routing.
                                progress.Report(new ProtocolProgress()
                                {
                                    IncMaxValue = 2
                                });
                                if (!await SwitchOffDataStringsBroadcastTask(device, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                    return false;
                                }
                                if (!await SwitchOnNormalModeAdjustTask(device, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Routing);
                                }
                            }
                        }

                        if (transparentdevice != null && Abort())
                        {
                            ObservableCollection<StationDevice> path = _devicelist.DevicePath(transparentdevice);
                            for (int i = path.Count - 1; i >= 0; i--)
                            {
                                StationDevice device = path[i];

                                progress.Report(new ProtocolProgress()
                                {
                                    IncMaxValue = 2
                                });
                                if (!await SendWakeUpHardTask(cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Unrouting);
                                }
                                if (!await SwitchTransparencyOffHardTask(device, cancellationToken, progress))
                                {
                                    AddError(CommunicationErrors.Unrouting);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Target at level 0: the same broadcast-then-normal-mode pair as for a
                        // target on the path.
                        progress.Report(new ProtocolProgress()
                        {
                            IncMaxValue = 2
                        });
                        if (!await SwitchOffDataStringsBroadcastTask(_devicelist.SelectedDevice, cancellationToken, progress))
                        {
                            AddError(CommunicationErrors.Routing);
                            return false;
                        }
                        if (!await SwitchOnNormalModeAdjustTask(_devicelist.SelectedDevice, cancellationToken, progress))
                        {
                            AddError(CommunicationErrors.Routing);
                        }
                    }
                }
                else
                {
                    progress.Report(new ProtocolProgress()
                    {
                        IncMaxValue = 2
                    });
                    if (!await SwitchOnNormalModeBroadcastTask(null, cancellationToken, progress))
                    {
                        AddError(CommunicationErrors.Routing);
                        return false;
                    }
                    if (!await SwitchOffDataStringsBroadcastTask(null, cancellationToken, progress))
                    {
                        AddError(CommunicationErrors.Routing);
                        return false;
                    }
                } 

                if (!HasError())
                {
                    ConnectionObject.Instance.IsRouted = true;
                    _devicelist.RoutedDevice = _devicelist.SelectedDevice;
                    if (_devicelist.CountComplete > 1)
                    {
                        if (_devicelist.SelectedDevice != null)
                        {
                            _protocol.ComplexeKey = _devicelist.SelectedDevice.ComplexeKey;
                            _protocol.DeviceNumber = _devicelist.SelectedDevice.DeviceNumber;
                        }
                    }
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Restores the device side at the end of a job. Nothing is sent when disconnected or after
        /// a RequestException. If the connection or the route is not kept, a normal-mode broadcast
        /// ends the routing. Otherwise, while _setnormalmode is set, the target is switched to
        /// normal mode, through a schema command when polling runs in continuous measurement mode.
        /// </summary>
        public async Task<bool> UnrouteDeviceTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (!ConnectionObject.Instance.IsConnected)
            {
                return false;
            }

            if (HasError() && Errors.HasFlag(CommunicationErrors.RequestException))
            {
                return false;
            }

            if (Infos.HasFlag(CommunicationInfos.ManualCancel))
            {
                // After a manual cancel, the cancelled token is replaced by a default token, which
                // can never be cancelled, so these cleanup sends are not cut short.
                cancellationToken = new CancellationToken();
            }

            if (!_keepconnected || !_keeprouted)
            {
                progress.Report(new ProtocolProgress()
                {
                    IncMaxValue = 1
                });
                // The selected device is passed only for the broadcast timing; the address used is
                // 99.
                if (!await SwitchOnNormalModeBroadcastTask(_devicelist.SelectedDevice, cancellationToken, progress))
                {
                    return false;
                }

                // An Unrouting error from an earlier rollback returns before the routed state is
                // cleared.
                if (Errors.HasFlag(CommunicationErrors.Unrouting))
                {
                    return false;
                }

                ConnectionObject.Instance.IsRouted = false;
                _devicelist.RoutedDevice = null;
            }
            else
            {
                if (_keeprouted && _setnormalmode)
                {
                    // After a response timeout, no targeted normal-mode switch is attempted.
                    if (HasError() && Errors.HasFlag(CommunicationErrors.ErrorResponseTimedOut))
                    {
                        return false;
                    }
                    if (ConnectionObject.Instance.ConnectionFlags.HasFlag(ConnectionFlags.Polling))
                    {
                        if (PollingObject.Instance.PollingFlags.HasFlag(ConnectionFlags.ContinuousMeasurementMode))
                        {
                            if (SchemaListObject.Instance.SelectedSchema != null)
                            {
                                if (SchemaListObject.Instance.SelectedSchema.MainMenu != null)
                                {
                                    // Runs the path of the item that ItemOfCommand returns for
                                    // 0xC0 through PerformCommandTaskBase. This overwrites
                                    // Command, which Close reads for PerformCommand jobs. On
                                    // success _setnormalmode is cleared, so the generic switch
                                    // below is skipped.
                                    SchemaItem item = SchemaHelper.ItemOfCommand(SchemaListObject.Instance.SelectedSchema.MainMenu, 0xC0);
                                    if (item != null)
                                    {
                                        _command = item.Path;
                                        if (!await PerformCommandTaskBase(cancellationToken, progress))
                                        {
                                            return false;
                                        }
                                        else
                                        {
                                            _setnormalmode = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (_setnormalmode)
                    {
                        if (!await SwitchOnNormalModeTask(_devicelist.SelectedDevice, cancellationToken, progress))
                        {
                            return false;
                        }
                    }
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sends the normal-mode switch and inspects the reply. A reply containing "&amp;0x" is
        /// parsed by AddDeviceError and counts as success. Otherwise, success requires bit 0x1000
        /// already set in the device error word, and that case also clears _keepconnected so the
        /// connection closes at the end. Every other outcome returns false.
        /// </summary>
        internal async Task<bool> CheckUpdateParamTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (!await SwitchOnNormalModeTask(_devicelist.SelectedDevice, cancellationToken, progress))
            {
                return false;
            }
            // Cleared so that UnrouteDeviceTask does not repeat the switch this method just sent.
            _setnormalmode = false;
            string response = _protocol.Response;
            if (response.Contains("&0x"))
            {
                AddDeviceError(response);
                return true;
            }
            else
            {
                if ((_deviceerror & 0x1000) != 0)
                {
                    _keepconnected = false;
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Protocol

        /// <summary>
        /// Public wake-up: a 10 ms pause, then a one-second wait after the send.
        /// </summary>
        public async Task<bool> SendWakeUpTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            await Task.Delay(TimeSpan.FromSeconds(0.01));
            return await SendWakeUpTask(1, cancellationToken, progress);
        }

        /// <summary>
        /// Abort-aware form. The Hard forms below skip the check, and the rollback in the routing
        /// tasks calls those.
        /// </summary>
        internal async Task<bool> SendWakeUpTask(double waittime, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            return await SendWakeUpHardTask(waittime, cancellationToken, progress);
        }

        internal async Task<bool> SendWakeUpHardTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            await Task.Delay(TimeSpan.FromSeconds(0.01));
            return await SendWakeUpHardTask(1, cancellationToken, progress);
        }

        /// <summary>
        /// Sends the wake-up constant raw, with no protocol type and no message, then waits
        /// waittime seconds; no reply is read.
        /// </summary>
        internal async Task<bool> SendWakeUpHardTask(double waittime, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            progress.Report(new ProtocolProgress()
            {
                Info = LngMng.GetString("ProgressSendWakeUp")
            });

            string command = ProtocolConstants.COMMAND_ID_WAKEUP;
            if (!await SendStringWait(command, ProtocolTypes.None,
                ProtocolMessages.None, waittime, cancellationToken))
            {
                return false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Switches the device to normal mode with "_ts". It checks only for ErrorConnectionOpen
        /// rather than Abort(), so it still runs after other errors. This is what lets
        /// UnrouteDeviceTask and CheckUpdateParamTask use it late in a job.
        /// </summary>
        public async Task<bool> SwitchOnNormalModeTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (HasError() && Errors.HasFlag(CommunicationErrors.ErrorConnectionOpen))
            {
                return false;
            }

            progress.Report(new ProtocolProgress()
            {
                Info = LngMng.GetString("ProgressSwitchOnNormalMode"),
                IncMaxValue = 1
            });

            string command = "_ts";
            string trigger = ";";
            ProtocolMessages message = ProtocolMessages.TemporaryWrite;
            // System IDs below 36000 get Write instead of TemporaryWrite. The targeted writes
            // below follow the same rule, and the Adjust wrappers swap _systemID so the choice
            // follows the addressed device.
            if (_systemID < 36000)
            {
                message = ProtocolMessages.Write;
            }

            if (_specialparam.HasFlag(CommunicationSpecialParam.ProtocolAddress))
            {
                _protocol.SwitchProtocolAddress = true;
            }
            if (!await SendStringTriggeredTask(device, command, trigger, ProtocolTypes.MelvatoProtocol,
                message, _waittimenormal, 3, cancellationToken, progress))
            {
                // For LoadDataMaintenance and ReadMemFileMaintenance, a failed switch does not end
                // the step. The error recorded by SpecifyProtocolError still stands, so later
                // Abort() checks see it.
                switch (_job)
                {
                    case CommunicationJobs.LoadDataMaintenance:
                    case CommunicationJobs.ReadMemFileMaintenance:
                        break;
                    default:
                        return false;
                }
            }
            _protocol.SwitchProtocolAddress = false;

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Addresses the given device and temporarily uses its system ID, so the
        /// Write/TemporaryWrite choice follows that device. The system ID is restored afterwards;
        /// the protocol address is not.
        /// </summary>
        private async Task<bool> SwitchOnNormalModeAdjustTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            _protocol.ComplexeKey = device.ComplexeKey;
            _protocol.DeviceNumber = device.DeviceNumber;

            ushort defaultsystemid = _systemID;
            _systemID = device.SystemID;
            bool result = await SwitchOnNormalModeTask(device, cancellationToken, progress);
            _systemID = defaultsystemid;
            return result;
        }

        /// <summary>
        /// Broadcasts the normal-mode switch to address 99/99 without reading replies: each timing
        /// entry sends once and then waits its duration. It has no Abort() check, so it also serves
        /// teardown after errors.
        /// </summary>
        internal async Task<bool> SwitchOnNormalModeBroadcastTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            await Task.Delay(TimeSpan.FromSeconds(0.01));
            double extrawaittime = 0.02;
            int extraretrys = 5;

            _protocol.ComplexeKey = 99;
            _protocol.DeviceNumber = 99;

            string command = "_ts";
            ProtocolMessages message = ProtocolMessages.Silent;
            // Example without recovery on a non-radio line: a start of 0.02 s and 5 repeats give
            // waits of 0.02, 0.04, 0.08, 0.16 and 0.32.
            Dictionary<int, double> waittimes = UpdateBroadcastTiming(device, extrawaittime, extraretrys);

            progress.Report(new ProtocolProgress()
            {
                Info = LngMng.GetString("ProgressSwitchOnNormalMode"),
                MaxRetry = waittimes.Count
            });
            foreach (KeyValuePair<int, double> pair in waittimes)
            {
                progress.Report(new ProtocolProgress()
                {
                  Retry = pair.Key
                });
                if (!await SendStringWait(command, ProtocolTypes.MelvatoProtocol, message, pair.Value, cancellationToken))
                {
                    return false;
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Targeted data-strings-off request "_bq90", where 90 is formatted as two digits. It stops
        /// on any recorded error or message, but not on a cancel flag alone.
        /// </summary>
        internal async Task<bool> SwitchOffDataStringsTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (HasError())
            {
                return false;
            }

            progress.Report(new ProtocolProgress()
            {
                Info = LngMng.GetString("ProgressSwitchOffDataStrings")
            });

            string command = "_bq" + 90.ToString("D2");
            string trigger = ";";
            ProtocolMessages message = ProtocolMessages.TemporaryWrite;
            if (_systemID < 36000)
            {
                message = ProtocolMessages.Write;
            }
            if (!await SendStringTriggeredTask(device, command, trigger, ProtocolTypes.MelvatoProtocol,
                message, _waittimenormal, 3, cancellationToken, progress))
            {
                return false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Same address and system-ID swap as SwitchOnNormalModeAdjustTask.
        /// </summary>
        private async Task<bool> SwitchOffDataStringsAdjustTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            _protocol.ComplexeKey = device.ComplexeKey;
            _protocol.DeviceNumber = device.DeviceNumber;

            ushort defaultsystemid = _systemID;
            _systemID = device.SystemID;
            bool result = await SwitchOffDataStringsTask(device, cancellationToken, progress);
            _systemID = defaultsystemid;
            return result;
        }

        /// <summary>
        /// Broadcast form of the data-strings-off request. Unlike the normal-mode broadcast, it
        /// honours Abort().
        /// </summary>
        internal async Task<bool> SwitchOffDataStringsBroadcastTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            double extrawaittime = 0.02;
            int extraretrys = 5;

            _protocol.ComplexeKey = 99;
            _protocol.DeviceNumber = 99;

            string command = "_bq" + 90.ToString("D2");
            ProtocolMessages message = ProtocolMessages.Silent;
            Dictionary<int, double> waittimes = UpdateBroadcastTiming(device, extrawaittime, extraretrys);
            
            progress.Report(new ProtocolProgress()
            {
                Info = LngMng.GetString("ProgressSwitchOffDataStrings"),
                MaxRetry = waittimes.Count
            });
            foreach (KeyValuePair<int, double> pair in waittimes)
            {
                progress.Report(new ProtocolProgress()
                {
                    Retry = pair.Key
                });
                if (!await SendStringWait(command, ProtocolTypes.MelvatoProtocol, message, pair.Value, cancellationToken))
                {
                    return false;
                }
            }
            // When the last wait exceeds one second, as for radio (last wait 4 s) or a recovery
            // wait of 1.5 s, a wake-up follows and announces its own unit.
            if (waittimes.Values.Last() > 1)
            {
                progress.Report(new ProtocolProgress()
                {
                    IncMaxValue = 1
                });
                if (!await SendWakeUpTask(cancellationToken, progress))
                {
                    return false;
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sends "_hi30" to the device. Devices with a system ID below 36000 return success without
        /// a progress step.
        /// </summary>
        internal async Task<bool> HideDeviceTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            if (device.SystemID < 36000)
            {
                return true;
            }

            progress.Report(new ProtocolProgress()
            {
                Info = LngMng.GetString("ProgressHideDevice"),
                IncMaxValue = 1
            });

            _protocol.ComplexeKey = device.ComplexeKey;
            _protocol.DeviceNumber = device.DeviceNumber;

            string command = "_hi" + 30.ToString("D2");
            string trigger = ";";
            ProtocolMessages message = ProtocolMessages.TemporaryWrite;
            if (device.SystemID < 36000)
            {
                message = ProtocolMessages.Write;
            }
            if (!await SendStringTriggeredTask(device, command, trigger, ProtocolTypes.MelvatoProtocol,
                message, _waittimenormal, 3, cancellationToken, progress))
            {
                return false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sends "_t" + port + "90"; port 2 gives "_t290". Below 36000 the send is skipped but the
        /// step still returns true and counts a unit, so RouteDeviceTask records the device as
        /// transparentdevice.
        /// </summary>
        internal async Task<bool> SwitchTransparencyOnTask(StationDevice device, byte port, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            if (device.SystemID < 36000)
            {
                IncProgress(progress);
                return true;
            }

            progress.Report(new ProtocolProgress()
            {
                Info = LngMng.GetString("ProgressTransparencyOn")
            });

            _protocol.ComplexeKey = device.ComplexeKey;
            _protocol.DeviceNumber = device.DeviceNumber;

            string command = "_t" + port.ToString() + 90.ToString("D2");
            string trigger = ";";
            ProtocolMessages message = ProtocolMessages.TemporaryWrite;
            if (device.SystemID < 36000)
            {
                message = ProtocolMessages.Write;
            }
            if (!await SendStringTriggeredTask(device, command, trigger, ProtocolTypes.MelvatoProtocol,
                message, _waittimenormal, 3, cancellationToken, progress))
            {
                return false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Like the ManualCancel handling in UnrouteDeviceTask: after an abort, the token is
        /// replaced with an uncancellable one so the switch-off is still sent.
        /// </summary>
        internal async Task<bool> SwitchTransparencyOffTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                cancellationToken = new CancellationToken();
            }

            return await SwitchTransparencyOffHardTask(device, cancellationToken, progress);
        }

        /// <summary>
        /// Sends "_to" to the device regardless of recorded errors. Below 36000 it returns true
        /// without a progress step.
        /// </summary>
        internal async Task<bool> SwitchTransparencyOffHardTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (device.SystemID < 36000)
            {
                return true;
            }

            progress.Report(new ProtocolProgress()
            {
                Info = LngMng.GetString("ProgressTransparencyOff"),
                IncMaxValue = 1
            });

            _protocol.ComplexeKey = device.ComplexeKey;
            _protocol.DeviceNumber = device.DeviceNumber;

            string command = "_to";
            string trigger = ";";
            ProtocolMessages message = ProtocolMessages.TemporaryWrite;
            if (device.SystemID < 36000)
            {
                message = ProtocolMessages.Write;
            }
            if (!await SendStringTriggeredTask(device, command, trigger, ProtocolTypes.MelvatoProtocol,
                message, _waittimenormal, 3, cancellationToken, progress))
            {
                return false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Defaults to 3 retries and the normal wait time.
        /// </summary>
        public async Task<bool> GetDeviceInfoTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            return await GetDeviceInfoTask(device, 3, cancellationToken, progress);
        }

        internal async Task<bool> GetDeviceInfoTask(StationDevice device, int retries, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            return await GetDeviceInfoTask(device, retries, _waittimenormal, cancellationToken, progress);
        }

        /// <summary>
        /// Only the progress text depends on the address: ProgressDeviceInfo for a real address,
        /// and ProgressIdentifyDevices when either part is 99.
        /// </summary>
        internal async Task<bool> GetDeviceInfoTask(StationDevice device, int retries, double waittime, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            progress.Report(new ProtocolProgress()
            {
                Info = _protocol.ComplexeKey != 99 && _protocol.DeviceNumber != 99 ? LngMng.GetString("ProgressDeviceInfo") : LngMng.GetString("ProgressIdentifyDevices")
            });
            return await GetDeviceInfoTaskBase(device, retries, waittime, cancellationToken, progress);
        }

        /// <summary>
        /// Sends the identify request "*". IncProgress runs whether or not the request succeeded,
        /// so a failed identification still advances the bar. BatchMode uses the echoed send, which
        /// takes no device and so never uses a recovery wait.
        /// </summary>
        private async Task<bool> GetDeviceInfoTaskBase(StationDevice device, int retries, double waittime, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            bool result;
            ProtocolMessages message = ProtocolMessages.None;
            string command = "*";
            switch (ProtocolType)
            {
                case ProtocolTypes.MelvatoProtocol:
                    {
                        string trigger = ";";
                        message = ProtocolMessages.Identify;
                        result = await SendStringTriggeredTask(device, command, trigger, ProtocolTypes.MelvatoProtocol, message, waittime, retries, cancellationToken, progress);
                        break;
                    }
                case ProtocolTypes.BatchMode:
                    {
                        result = await SendStringEchoedTask(command, ProtocolTypes.BatchMode, message, waittime, retries, cancellationToken, progress);
                        break;
                    }
                default:
                    {
                        result = false;
                        break;
                    }
            }

            IncProgress(progress);
            return result;
        }

        internal async Task<bool> GetDeviceInfoAdjustTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            _protocol.ComplexeKey = device.ComplexeKey;
            _protocol.DeviceNumber = device.DeviceNumber;

            return await GetDeviceInfoTask(device, cancellationToken, progress);
        }

        /// <summary>
        /// The scan text shows the two-digit key and number plus the 1-based level: key 5, number 3
        /// and level 0 read as "0503" and 1.
        /// </summary>
        internal async Task<bool> ScanDeviceInfoTask(StationDevice device, int level, int retries, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            progress.Report(new ProtocolProgress()
            {
                Info = string.Format(LngMng.GetString("ProgressScanSingleDevice"), _protocol.ComplexeKey.ToString("D2") + _protocol.DeviceNumber.ToString("D2"), level+1)
            });
            return await GetDeviceInfoTaskBase(device, retries, _waittimenormal, cancellationToken, progress);
        }

        /// <summary>
        /// Same as above but with an explicit wait and the all-devices text.
        /// </summary>
        internal async Task<bool> ScanDeviceInfoTask(StationDevice device, int level, int retries, double waittime, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            progress.Report(new ProtocolProgress()
            {
                Info = string.Format(LngMng.GetString("ProgressScanAllDevices"), _protocol.ComplexeKey.ToString("D2") + _protocol.DeviceNumber.ToString("D2"), level+1)
            });
            return await GetDeviceInfoTaskBase(device, retries, waittime, cancellationToken, progress);
        }

        /// <summary>
        /// Status request "&lt;" sent as Read. Protocol types other than the default and BatchMode
        /// fail without recording anything.
        /// </summary>
        internal async Task<bool> GetStatusInfoTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            progress.Report(new ProtocolProgress()
            {
                Info = LngMng.GetString("ProgressStatusInfo")
            });
            
            string command = "<";
            switch (ProtocolType)
            {
                case ProtocolTypes.MelvatoProtocol:
                    {
                        string trigger = ";";
                        if (!await SendStringTriggeredTask(device, command, trigger, ProtocolTypes.MelvatoProtocol,
                            ProtocolMessages.Read, _waittimenormal, 3, cancellationToken, progress))
                        {
                            return false;
                        }
                        break;
                    }
                case ProtocolTypes.BatchMode:
                    {
                        if (!await SendStringEchoedTask(command, ProtocolTypes.BatchMode, 
                            ProtocolMessages.Read, _waittimenormal, 3, cancellationToken, progress))
                        {
                            return false;
                        }
                        break;
                    }
                default:
                    return false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sets only the address; unlike the other Adjust wrappers, it keeps the current system ID.
        /// </summary>
        internal async Task<bool> GetStatusInfoAdjustTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            _protocol.ComplexeKey = device.ComplexeKey;
            _protocol.DeviceNumber = device.DeviceNumber;

            return await GetStatusInfoTask(device, cancellationToken, progress);
        }

        /// <summary>
        /// Logger request "&lt;E". The skip rule matches the one in CheckLoggerInfoBase. Both read
        /// DeviceClass and _systemID, which GetLoggerInfoAdjustTask swaps to the hop device's
        /// values.
        /// </summary>
        internal async Task<bool> GetLoggerInfoTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            if (DeviceClass == DeviceClass.UNDEFINED && _systemID < 37000)
            {
                IncProgress(progress);
                return true;
            }

            progress.Report(new ProtocolProgress()
            {
                Info = LngMng.GetString("ProgressLoggerInfo")
            });

            string command = "<E";
            string trigger = ";";
            ProtocolMessages message = ProtocolMessages.Read;
            if (!await SendStringTriggeredTask(device, command, trigger, ProtocolTypes.MelvatoProtocol,
                message, _waittimenormal, 3, cancellationToken, progress))
            {
                return false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sets the address, system ID and class for the hop device, then restores the ID and
        /// class, so the job's own identity fields are left as they were.
        /// </summary>
        internal async Task<bool> GetLoggerInfoAdjustTask(StationDevice device, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            _protocol.ComplexeKey = device.ComplexeKey;
            _protocol.DeviceNumber = device.DeviceNumber;

            ushort defaultsystemid = _systemID;
            _systemID = device.SystemID;
            DeviceClass defaultclass = DeviceClass;
            DeviceClass = device.DeviceClass;
            bool result = await GetLoggerInfoTask(device, cancellationToken, progress);
            _systemID = defaultsystemid;
            DeviceClass = defaultclass;
            return result;
        }

        /// <summary>
        /// Sends Command to the selected device: Read for PerformReadCommand, otherwise
        /// TemporaryWrite, or Write below system ID 36000. It uses whatever address _protocol
        /// currently holds.
        /// </summary>
        public async Task<bool> PerformCommandTaskBase(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            progress.Report(new ProtocolProgress()
            {
                Info = LngMng.GetString("ProgressPerformCommand")
            });

            string command = _command;
            string trigger = ";";
            ProtocolMessages message = ProtocolMessages.TemporaryWrite;
            if (Job == CommunicationJobs.PerformReadCommand)
            {
                message = ProtocolMessages.Read;
            }
            else
            {
                if (_systemID < 36000)
                {
                    message = ProtocolMessages.Write;
                }
            }

            if (!await SendStringTriggeredTask(_devicelist.SelectedDevice, command, trigger, ProtocolTypes.MelvatoProtocol,
                message, _waittimenormal, 3, cancellationToken, progress))
            {
                return false;
            }

            IncProgress(progress);
            return true;
        }
        #endregion

        #region Connection

        /// <summary>
        /// Opens the connection if needed and decides whether it stays open after the job. The
        /// reconnect delay is awaited first. A LogFileException from Connect only disables logging
        /// with a warning, and the step continues. A missing StreamWrapper afterwards fails the
        /// step, even when the connection was already open.
        /// </summary>
        public async Task<bool> OpenConnectionTaskBase(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            progress.Report(new ProtocolProgress()
            {
                Info = LngMng.GetString("ProgressOpenConnection")
            });

            await Task.Delay(TimeSpan.FromSeconds(0.01));
            _keepconnected = true;
            if (!ConnectionObject.Instance.IsConnected)
            {
                if (!ConnectHelper.CheckConnection(_connection, _station, out _errormessage))
                {
                    AddError(CommunicationErrors.ErrorConnectionParam);
                    return false;
                }

                // A connect attempt on the delayed Bluetooth type waits until two seconds have
                // passed since the last disconnect; see StartReconnectDelayTimer.
                await CheckAndWaitReconnectDelayTimer();
                try
                {
                    if (!await ConnectHelper.Connect(_connection, _station, cancellationToken, progress))
                    {
                        AddError(CommunicationErrors.ErrorConnectionOpen);
                        if (_connection.Type == ConnectionType.Bluetooth)
                        {
                            AddWarning(CommunicationWarnings.BluetoothNotFound);
                        }
                        return false;
                    }
                }
                catch (LogFileException)
                {
                    AddWarning(CommunicationWarnings.LogFile);
                    Config.LoggingActive = false;
                }

                await ExitConfigMode(cancellationToken);

                // Bluetooth, IP call, socket and serial connections are kept open; any other type,
                // radio for example, is closed at the end.
                switch (_connection.Type)
                {
                    case ConnectionType.Bluetooth:
                    case ConnectionType.IPCall:
                    case ConnectionType.Socket:
                    case ConnectionType.Serial:
                        _keepconnected = true;
                        break;
                    default:
                        _keepconnected = false;
                        break;
                }
                // An embedded session over USB overrides that choice: ScanDevices closes the
                // connection, and any other job keeps it.
                if (Config.ProgramSession == ProgramSession.EMBEDDED && Config.ProgramMode == ProgramMode.ViaUsb)
                {
                    switch (Job)
                    {
                        case CommunicationJobs.ScanDevices:
                            _keepconnected = false;
                            break;
                        default:
                            _keepconnected = true;
                            break;
                    }
                }

            }

            if (ConnectionObject.Instance.StreamWrapper == null)
            {
                AddError(CommunicationErrors.ErrorConnection);
                return false;
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Same connect sequence without the keep rules or the StreamWrapper check; _keepconnected
        /// stays true.
        /// </summary>
        internal async Task<bool> ConnectTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            progress.Report(new ProtocolProgress()
            {
                Info = LngMng.GetString("ProgressOpenConnection")
            });

            _keepconnected = true;
            if (!ConnectionObject.Instance.IsConnected)
            {
                if (!ConnectHelper.CheckConnection(_connection, _station, out _errormessage))
                {
                    AddError(CommunicationErrors.ErrorConnectionParam);
                    return false;
                }

                await CheckAndWaitReconnectDelayTimer();
                try
                {
                    if (!await ConnectHelper.Connect(_connection, _station, cancellationToken, progress))
                    {
                        AddError(CommunicationErrors.ErrorConnectionOpen);
                        if (_connection.Type == ConnectionType.Bluetooth)
                        {
                            AddWarning(CommunicationWarnings.BluetoothNotFound);
                        }
                        return false;
                    }
                }
                catch (LogFileException)
                {
                    AddWarning(CommunicationWarnings.LogFile);
                    Config.LoggingActive = false;
                }

                await ExitConfigMode(cancellationToken);
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Radio only: sends "X" raw and waits one second. The method returns true whatever the
        /// send returns.
        /// </summary>
        internal async Task<bool> ExitConfigMode(CancellationToken cancellationtoken)
        {
            if (_connection.Type == ConnectionType.Radio)
            {
                await SendStringWait("X", ProtocolTypes.None, ProtocolMessages.None, 1, cancellationtoken);
            }

            return true;
        }

        /// <summary>
        /// Disconnects when the job does not keep the connection. A station ID error forces this,
        /// as does a CompareDevice error in an embedded session. A BluetoothLibraryException during
        /// the disconnect counts as disconnected; other Bluetooth exceptions end in
        /// ErrorConnection.
        /// </summary>
        public async Task<bool> CloseConnectionTask(CancellationToken _cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (HasError())
            {
                if (Errors.HasFlag(CommunicationErrors.ErrorCheckStationID))
                {
                    _keepconnected = false;
                }
                else if (Errors.HasFlag(CommunicationErrors.CompareDevice) && Config.ProgramSession == ProgramSession.EMBEDDED)
                {
                    _keepconnected = false;
                }
            }

            if (!_keepconnected)
            {
                bool disconnected = false;
                progress.Report(new ProtocolProgress()
                {
                    Info = LngMng.GetString("ProgressCloseConnection")
                });
                try
                {
                    disconnected = await ConnectionObject.Instance.Disconnect();
                }
                catch (BluetoothException x)
                {
                    if (x is BluetoothLibraryException) { disconnected = true; }
                }

                if (!disconnected)
                {
                    AddError(CommunicationErrors.ErrorConnection);
                    return false;
                }

                // After a disconnect the route is gone, so IsRouted and the device's polling mode
                // are reset and the reconnect delay starts.
                ConnectionObject.Instance.IsRouted = false;
                if (_devicelist.SelectedDevice != null)
                {
                    _devicelist.SelectedDevice.PollingMode = PollingModes.None;
                }
                StartReconnectDelayTimer();
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Fire-and-wait send with no reply read. A failed send maps the protocol error and returns
        /// false; otherwise it waits waittime seconds unless the token is already cancelled. The
        /// delay gets no token, so a cancel during the wait does not shorten it.
        /// </summary>
        internal async Task<bool> SendStringWait(string command, ProtocolTypes type, ProtocolMessages message, double waittime, CancellationToken cancellationToken)
        {
            if (!_protocol.SendString(command, type, message))
            {
                SpecifyProtocolError(_protocol.Error);
                return false;
            }
            if (!cancellationToken.IsCancellationRequested)
            {
                await Task.Delay(TimeSpan.FromSeconds(waittime));
            }
            return true;
        }

        /// <summary>
        /// Radio lines pass JoinLines = true to the protocol, and a failure is translated into the
        /// job's flags.
        /// </summary>
        internal async Task<bool> SendStringTriggeredTask(string request, string trigger, ProtocolTypes type, ProtocolMessages message, double waittime, int retries, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            bool JoinLines = false;
            if(_connection.Type == ConnectionType.Radio)
            {
                JoinLines = true;
            }
            if (!await _protocol.SendStringTriggeredTask(request, trigger, type, message, waittime, retries, JoinLines, cancellationToken, progress))
            {
                SpecifyProtocolError(_protocol.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Device-aware form: in recovery mode, a device marked Recovery replaces the wait with its
        /// RecoveryTime, for example 2.5 instead of the default 5.
        /// </summary>
        internal async Task<bool> SendStringTriggeredTask(StationDevice device, string request, string trigger, ProtocolTypes type, ProtocolMessages message, double waittime, int retries, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            bool JoinLines = false;
            if (_connection.Type == ConnectionType.Radio)
            {
                JoinLines = true;
            }
            if (ConfigSession.Instance.RecoveryMode && device != null)
            {
                if (device.Recovery)
                {
                    waittime = device.RecoveryTime;
                }
            }
            if (!await _protocol.SendStringTriggeredTask(request, trigger, type, message, waittime, retries, JoinLines, cancellationToken, progress))
            {
                SpecifyProtocolError(_protocol.Error);
                return false;
            }
            return true;
        }

        internal async Task<bool> SendStringEchoedTask(string request, ProtocolTypes type, ProtocolMessages message, double waittime, int retries, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (!await _protocol.SendStringEchoedTask(request, type, message, waittime, retries, cancellationToken, progress))
            {
                SpecifyProtocolError(_protocol.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the Bluetooth connect permission. A refusal records MissingPermission, which
        /// makes later steps abort.
        /// </summary>
        public bool CheckPermissionBluetoothTask(IProgress<ProtocolProgress> progress)
        {
            progress.Report(new ProtocolProgress()
            {
                Info = string.Format(LngMng.GetString("ProgressCheckPermission"), "CONNECT")
            });

            bool result = PermissionsHelpers.CheckBluetoothConnectPermissions();
            if (!result)
            {
                AddError(CommunicationErrors.MissingPermission);
            }

            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// Same pattern for the scan permission, with the DISCOVERY placeholder in the progress
        /// text.
        /// </summary>
        public bool CheckPermissionBluetoothScanTask(IProgress<ProtocolProgress> progress)
        {
            progress.Report(new ProtocolProgress()
            {
                Info = string.Format(LngMng.GetString("ProgressCheckPermission"), "DISCOVERY")
            });

            bool result = PermissionsHelpers.CheckBluetoothScanPermissions();
            if (!result)
            {
                AddError(CommunicationErrors.MissingPermission);
            }

            IncProgress(progress);
            return result;
        }

        /// <summary>
        /// When PermissionsObject does not yet report discovery location, a request is made first;
        /// the result of the request that follows decides the step.
        /// </summary>
        public bool CheckPermissionLocationTask(IProgress<ProtocolProgress> progress)
        {
            progress.Report(new ProtocolProgress()
            {
                Info = string.Format(LngMng.GetString("ProgressCheckPermission"), "DISCOVERY_LOCATION")
            });

            bool result = true;
            if (!PermissionsObject.Instance.BluetoothDiscoveryLocation)
            {
                Mvx.IoCProvider.Resolve<IPermissions>().GetPermissions(PermissionsRequest.BLUETOOTH_DISCOVERY);
            }
            if (!Mvx.IoCProvider.Resolve<IPermissions>().GetPermissions(PermissionsRequest.BLUETOOTH_DISCOVERY))
            {
                result = false;
                AddError(CommunicationErrors.MissingPermission);
            }

            IncProgress(progress);
            return result;
        }

        #endregion

        #region Error-Handling

        /// <summary>
        /// Infos only accumulate; OR-ing a flag that is already set changes nothing.
        /// </summary>
        public void AddInfo(CommunicationInfos info)
        {
            _infos |= info;
        }

        /// <summary>
        /// Also sets the Error summary flag, which is what HasError and Abort() test.
        /// </summary>
        public void AddError(CommunicationErrors error)
        {
            _infos |= CommunicationInfos.Error;
            _errors |= error;
        }

        /// <summary>
        /// Sets the Message summary flag, which HasError treats like an error, so a message also
        /// stops the chain.
        /// </summary>
        internal void AddMessage(CommunicationMessages message)
        {
            _infos |= CommunicationInfos.Message;
            _messages |= message;
        }

        /// <summary>
        /// Warnings do not affect HasError or Abort().
        /// </summary>
        internal void AddWarning(CommunicationWarnings warning)
        {
            _infos |= CommunicationInfos.Warning;
            _warnings |= warning;
        }

        /// <summary>
        /// True on Error or Message. Warning and Device flags do not count, so a device error
        /// reported only through AddDeviceError does not stop the steps.
        /// </summary>
        internal bool HasError()
        {
            if (_infos.HasFlag(CommunicationInfos.Error))
            {
                return true;
            }
            if (_infos.HasFlag(CommunicationInfos.Message))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True after a manual or timeout cancel, or when HasError is true. A cancelled token alone
        /// does not count, which is why ManualCancel also sets its flag.
        /// </summary>
        public bool Abort()
        {
            if (_infos.HasFlag(CommunicationInfos.ManualCancel))
            {
                return true;
            }
            if (_infos.HasFlag(CommunicationInfos.TimeoutCancel))
            {
                return true;
            }

            return this.HasError();
        }

        /// <summary>
        /// Parses a reply such as "…&amp;0x1234…". The six characters after the first '&amp;' go to
        /// HexStrToWord with 0 as fallback and are ORed into the device error word; a ":0x" part
        /// sets the code the same way. Each marker must be followed by at least six characters, or
        /// Substring throws.
        /// </summary>
        internal void AddDeviceError(string response)
        {
            _deviceerror |= ValueHelper.HexStrToWord(response.Substring(response.IndexOf("&") + "&".Length, 0x6), 0x00);
            if (response.Contains(":0x"))
            {
                _codeerror = ValueHelper.HexStrToWord(response.Substring(response.IndexOf(":") + ":".Length, 0x6), 0x00);
            }
            AddInfo(CommunicationInfos.Device);
        }

        /// <summary>
        /// Maps a protocol error onto the job's flags; values not listed record nothing.
        /// ResponseUnknownError sets only the Error summary flag, so HasError becomes true with no
        /// specific error flag set.
        /// </summary>
        internal void SpecifyProtocolError(ProtocolErrors error)
        {
            switch (error)
            {
                case ProtocolErrors.RequestTimedOut:
                case ProtocolErrors.RetriggerTimedOut:
                    // A request timeout and a retrigger timeout are both reported as a
                    // response timeout, which StopPolling and the other timeout exceptions
                    // tolerate.
                    AddError(CommunicationErrors.ErrorResponseTimedOut);
                    break;
                case ProtocolErrors.RequestUnknownException:
                    AddError(CommunicationErrors.RequestException);
                    break;
                case ProtocolErrors.ResponseCRC16Invalid:
                case ProtocolErrors.RetriggerCRC16Invalid:
                    AddError(CommunicationErrors.ErrorResponseCRC16);
                    break;
                case ProtocolErrors.RequestComplexeKeyInvalid:
                case ProtocolErrors.RequestDeviceNumberInvalid:
                case ProtocolErrors.RequestTooLong:
                    AddError(CommunicationErrors.ErrorRequestInvalid);
                    break;
                case ProtocolErrors.ResponseProtocolWrong:
                case ProtocolErrors.ResponseMessageIDWrong:
                case ProtocolErrors.ResponseComplexeKeyWrong:
                case ProtocolErrors.ResponseDeviceNumberWrong:
                    AddError(CommunicationErrors.ErrorResponseFrameWrong);
                    break;
                case ProtocolErrors.ResponseContentCommandCountWrong:
                case ProtocolErrors.ResponseContentWrong:
                    AddError(CommunicationErrors.ErrorResponseContentWrong);
                    break;
                case ProtocolErrors.ResponseCommandNotAvailable:
                    AddError(CommunicationErrors.ErrorResponseCommandNotAvailable);
                    break;
                case ProtocolErrors.ConnectionStreamWrapper:
                    AddError(CommunicationErrors.ErrorConnection);
                    break;
                case ProtocolErrors.ConnectionLost:
                    AddError(CommunicationErrors.ErrorConnectionLost);
                    break;
                // DeviceError sets only the Device info flag, so it does not make Abort() true.
                // The error and code words are replaced from the reply.
                case ProtocolErrors.DeviceError:
                    Tuple<ushort, ushort> errors = SchemaTextHelper.CheckCommandError(_protocol.Response);
                    _deviceerror = errors.Item1;
                    _codeerror = errors.Item2;
                    AddInfo(CommunicationInfos.Device);
                    break;
                case ProtocolErrors.ResponseUnknownError:
                    AddInfo(CommunicationInfos.Error);
                    break;
            }
        }

        /// <summary>
        /// Reports one unit; the step methods call it on their success path.
        /// </summary>
        public void IncProgress(IProgress<ProtocolProgress> progress)
        {
            progress.Report(new ProtocolProgress
            {
                IncValue = 1
            });
        }

        /// <summary>
        /// Reports inc units in a single report.
        /// </summary>
        internal void IncProgress(IProgress<ProtocolProgress> progress, int inc)
        {
            var progValue = new ProtocolProgress();
            progValue.IncValue += inc;
            progress.Report(progValue);
        }

        /// <summary>
        /// Raises the bar maximum by value units in a single report.
        /// </summary>
        internal void IncProgressMaxValue(IProgress<ProtocolProgress> progress, int value)
        {
            progress.Report(new ProtocolProgress
            {
                IncMaxValue = value
            });
        }

        #endregion

        #region Timing

        /// <summary>
        /// Builds the broadcast schedule as retry number → wait. Recovery timing applies in
        /// recovery mode to a device marked Recovery when the line is radio or the device sits
        /// above level 0. It then uses three equal waits of half the RecoveryTime, at least 0.5.
        /// Otherwise the waits double from the given start, with radio forced to a start of 1 and
        /// three repeats.
        /// </summary>
        internal Dictionary<int, double> UpdateBroadcastTiming(StationDevice device, double waittime, double repeats)
        {
            Dictionary<int, double> dictionary = new Dictionary<int, double>();
            bool recovery = false;
            if (ConfigSession.Instance.RecoveryMode && device != null)
            {
                if (device.Recovery)
                {
                    if (_connection.Type == ConnectionType.Radio)
                    {
                        recovery = true;
                    }
                    else
                    {
                        if (device.Level > 0)
                        {
                            recovery = true;
                        }
                    }
                }
            }

            if (recovery)
            {
                // Example: a RecoveryTime of 3 gives 1.5, 1.5, 1.5, and a RecoveryTime of 0.6
                // gives 0.3, which is raised to 0.5.
                waittime = device.RecoveryTime / 2;
                if (waittime < 0.5)
                {
                    waittime = 0.5;
                }

                repeats = 3;
                for (int count = 0; count < repeats; count++)
                {
                    dictionary.Add(count + 1, waittime);
                }
            }
            else
            {
                if (this._connection.Type == ConnectionType.Radio)
                {
                    waittime = 1;
                    repeats = 3;
                }
                // Example for radio: 1, 2, 4. repeats is a double, so a fractional value such as
                // 2.5 gives three entries.
                for (int count = 0; count < repeats; count++)
                {
                    dictionary.Add(count + 1, waittime);
                    waittime = waittime * 2;
                }
            }

            return dictionary;
        }

        #endregion

        #region Reconnect

        /// <summary>
        /// Two-second delay that StartReconnectDelayTimer stores in ConnectionObject.
        /// </summary>
        public async Task ReconnectDelayTimerTask()
        {
            await Task.Delay(TimeSpan.FromSeconds(2));
        }

        /// <summary>
        /// Called after a disconnect. Only the Bluetooth type checked here stores the delay task,
        /// so the next connect of that type happens at least two seconds after the disconnect.
        /// </summary>
        public void StartReconnectDelayTimer()
        {
            if (this._connection != null)
            {
                if (_connection.Type == ConnectionType.Bluetooth)
                {
                    if (_connection.BluetoothType == BluetoothTypes.POWERSPP)
                    {
                        ConnectionObject.Instance.ReconnectDelayTask = Task.Run(() => ReconnectDelayTimerTask());
                    }
                }
            }
        }

        /// <summary>
        /// Awaited before connecting. A finished, faulted or cancelled delay is discarded at once,
        /// and a running one is awaited; in both cases the shared task field is cleared. Other
        /// connection types never wait.
        /// </summary>
        public async Task CheckAndWaitReconnectDelayTimer()
        {
            if (this._connection.Type == ConnectionType.Bluetooth)
            {
                if (_connection.BluetoothType == BluetoothTypes.POWERSPP)
                {
                    if (ConnectionObject.Instance.ReconnectDelayTask != null)
                    {
                        switch (ConnectionObject.Instance.ReconnectDelayTask.Status)
                        {
                            case TaskStatus.RanToCompletion:
                            case TaskStatus.Faulted:
                            case TaskStatus.Canceled:
                                {
                                    ConnectionObject.Instance.ReconnectDelayTask = null;
                                    break;
                                }
                            default:
                                {
                                    await ConnectionObject.Instance.ReconnectDelayTask;
                                    ConnectionObject.Instance.ReconnectDelayTask = null;
                                    break;
                                }
                        }
                    }
                }
            }
        }

        #endregion
    }
}

/*
 * Holds the shared device connection and exposes its state to bound views through property-change
 * notifications. Connect gets a stream wrapper from the IoC stream factory. For ip_call and modem
 * it also attaches a helper (additionalWork) whose pre-init handshake must finish, and on success
 * it swaps in a logging stream from the logger factory. Stream events come back through
 * DoOnConnect, DoOnNewData and DoOnDisconnected, which raise OnConnected, OnOutput and
 * OnDisconnected for listeners. SetTokenAndProgress has to run before a modem or ip_call Connect
 * or Disconnect, because those paths read _masterToken and _masterProgress.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Exceptions;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Progress;
using Commander.Core.Connection.Converters;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connection.Helper.Lists;
using Commander.Core.Connection.ViewModels;
using Commander.Core.Lng;

namespace Commander.Core.Connection
{
    public sealed class ConnectionObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Supplies the localized progress texts reported while modem and ip_call connections are
        /// set up or hung up.
        /// </summary>
        internal readonly LanguageMng LngMng = LanguageMng.Instance;

        /// <summary>
        /// Pseudo singleton
        /// </summary>
        private ConnectionObject()
        {
        }

        private IStreamWrapper _streamwrapper;
        public IStreamWrapper StreamWrapper
        {
            get { return _streamwrapper; }
        }

        /// <summary>
        /// Each read builds a new TerminalStreamWrapper around the current stream that echoes every
        /// write to HandleCommandInput and so to OnCommandOutput. The new wrapper subscribes to the
        /// stream's events, so the caller owns it and should Dispose it when done.
        /// </summary>
        public IStreamWrapper StreamWrapperForProtocol
        {
            get { return new TerminalStreamWrapper(_streamwrapper, HandleCommandInput); }
        }

        public bool IsConnected
        {
            // False while no stream has been created, e.g. before the first Connect.
            get { return _streamwrapper != null && _streamwrapper.isConnected; }
        }

        private bool _isrouted;
        public bool IsRouted
        {
            get
            {
                return _isrouted;
            }
            set
            {
                _isrouted = value;
                // Notifies on every set, even when the value does not change, unlike IsJobRunning.
                RaisePropertyChanged(() => IsRouted);
            }
        }

        private bool _ispossible;
        public bool IsPossible
        {
            get { return _ispossible; }
            set
            {
                _ispossible = value;
                RaisePropertyChanged(() => IsPossible);
            }
        }

        /// <summary>
        /// Decides in DoOnNewData whether terminal text is decoded from a.data or from
        /// a.unfiltered_data; changing it raises no notification.
        /// </summary>
        private bool _filterTerminalOn = true;
        public bool FilterTerminalOn
        {
            get { return _filterTerminalOn; }
            set { _filterTerminalOn = value; }
        }

        private bool _isjobrunning;
        public bool IsJobRunning
        {
            get
            {
                return _isjobrunning;
            }
            set
            {
                // Only a real change raises IsJobRunning, so repeated sets of the same value stay
                // silent.
                if (_isjobrunning != value)
                {
                    _isjobrunning = value;
                    RaisePropertyChanged(() => IsJobRunning);
                }
            }
        }

        private ConnectionFlags _connectionflags;
        public ConnectionFlags ConnectionFlags => _connectionflags;
        /// <summary>
        /// Flags combine by bitwise OR, so adding a flag that is already set leaves the value as it
        /// is but still raises ConnectionFlags.
        /// </summary>
        public void AddConnectionFlag (ConnectionFlags flag)
        {
            _connectionflags |= flag;
            RaisePropertyChanged(() => ConnectionFlags);
        }
        public void RemoveConnectionFlag (ConnectionFlags flag)
        {
            // Removing Polling also clears ContinuousMeasurementMode and IntervalPulling. For
            // example, with Polling | IntervalPulling set, removing Polling clears both.
            if (flag.HasFlag(ConnectionFlags.Polling))
            {
                flag |= ConnectionFlags.ContinuousMeasurementMode;
                flag |= ConnectionFlags.IntervalPulling;
            }

            _connectionflags &= ~flag; 
            RaisePropertyChanged(() => ConnectionFlags);
        }

        private ConnectionMode _connectionmode;
        public ConnectionMode ConnectionMode
        {
            get
            {
                return _connectionmode;
            }
            set
            {
                // The change check keeps the mediator broadcast and both notifications from firing
                // when a bound view writes back the same mode.
                if (_connectionmode != value)
                {
                    _connectionmode = value;
                    RaisePropertyChanged(() => ConnectionMode);
                    // SelectedMode is derived from _connectionmode, so anything bound to it has to
                    // refresh too.
                    RaisePropertyChanged(() => SelectedMode);

                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_CONNECTIONMODECHANGED, null);
                }
            }
        }

        /// <summary>
        /// Returns the shared ConnectionModeList instance, so every caller sees the same
        /// dictionary.
        /// </summary>
        public Dictionary<ConnectionMode, string> ModesList
        {
            get
            {
                return ConnectionModeList.Instance;
            }
        }

        /// <summary>
        /// _isbusy makes a second Connect return at once while one is running. _masterToken and
        /// _masterProgress come from SetTokenAndProgress and drive the helper handshake timeouts
        /// and progress texts.
        /// </summary>
        private bool _isbusy;
        private CancellationTokenSource _masterToken;
        private IProgress<ProtocolProgress> _masterProgress;
        public KeyValuePair<ConnectionMode, string> SelectedMode
        {
            get
            {
                // Linear search of ModesList. The converter fallback below is reached only when
                // _connectionmode is not a key there, and it builds an equivalent pair on the fly.
                foreach (KeyValuePair<ConnectionMode, string> item in ModesList)
                {
                    if (item.Key == _connectionmode) return item;
                }

                ConnectionModeValueConverter conv = new ConnectionModeValueConverter();
                return new KeyValuePair<ConnectionMode, string>
                (_connectionmode, (string)conv.Convert(_connectionmode, null, null, null) );
            }
            set
            {
                // Goes through the ConnectionMode setter so its change check and mediator
                // broadcast apply.
                ConnectionMode = value.Key;
            }
        }
        
        private DataSource _datasource;
        public DataSource Datasource
        {
            get { return _datasource; }
            set
            {
                _datasource = value;
                RaisePropertyChanged(() => Datasource);
            }
        }

        private IInitPrePostDevice additionalWork;

        private bool _doProgress;

        public Task ReconnectDelayTask = null;

        public void SetTokenAndProgress (CancellationToken token, IProgress<ProtocolProgress> progress)
        {
            // The linked source is cancelled when the caller's token is, but cancelling
            // _masterToken does not cancel the caller's token. With CancellationToken.None,
            // _masterToken keeps its previous value, which is null before the first call.
            if (token != CancellationToken.None)
            {
                _masterToken = CancellationTokenSource.CreateLinkedTokenSource(token);
            }
            _masterProgress = progress;
        }

        /// <summary>
        /// Returns 0 on success. It returns 99 when already busy, when no factory or stream is
        /// available, when Open throws a BluetoothException, when the handshake times out or when
        /// an exception is caught. It returns -170 when extra is not exactly the type the source
        /// needs and -171 when the handshake reports failure; any other non-zero value comes
        /// straight from Open.
        /// </summary>
        public async Task<int> Connect (DataSource type, IStreamInitParams parameter, IInitPrePostParams extra)
        {
            var connected = 99;
            int sourceConnected = 99;

            Melvato.Core.Common.Helpers.Update.UpdateObject.Instance.ShowUpdateInfo = false;

            if (!_isbusy)
            {
                try
                {
                    IStreamFactory connectionFactory = Mvx.IoCProvider.Resolve<IStreamFactory>();
                    if (connectionFactory != null)
                    {
                        // The finally block clears _isbusy as well, so none of the early returns
                        // below can leave it set.
                        _isbusy = true;

                        Datasource = type;

                        // ip_call opens a socket stream and modem opens a bluetooth stream; the
                        // helper created below then works over that stream.
                        switch (_datasource)
                        {
                            case DataSource.ip_call:
                                _streamwrapper = connectionFactory.Create(DataSource.socket, parameter);
                                break;
                            case DataSource.modem:
                                _streamwrapper = connectionFactory.Create(DataSource.bluetooth, parameter);
                                break;
                            default:
                                _streamwrapper = connectionFactory.Create(_datasource, parameter);
                                break;
                        }

                        if (_streamwrapper == null)
                        {
                            _isbusy = false;
                            return connected;
                        }

                        switch (_datasource)
                        {
                            case DataSource.ip_call:
                                // The exact-type check rejects null and subclasses alike; the
                                // stream is then dropped without being opened.
                                if (extra == null || extra.GetType() != typeof(RegisterInformation))
                                {
                                    _streamwrapper = null;
                                    _isbusy = false;
                                    return -170;
                                }
                                additionalWork = new RegisterAtDialSwitch(_streamwrapper);
                                additionalWork.SetCredentials(extra);
                                break;
                            case DataSource.modem:
                                if (extra == null || extra.GetType() != typeof(ModemInformation))
                                {
                                    _streamwrapper = null;
                                    _isbusy = false;
                                    return -170;
                                }
                                additionalWork = new DealWithModem(_streamwrapper);
                                additionalWork.SetCredentials(extra);
                                break;
                        }

                        switch (_datasource)
                        {
                            case DataSource.bluetooth:
                            case DataSource.serial:
                            case DataSource.socket:
                            case DataSource.bluetoothle:
                                _streamwrapper.OnConnected += DoOnConnect;
                                _streamwrapper.OnDisconnected += DoOnDisconnected;
                                _streamwrapper.OnNewData += DoOnNewData;
                                break;
                            case DataSource.ip_call:
                            case DataSource.modem:
                                // Helper sources also hook OnTransparent and OnDecline, so the
                                // helper decides when the connection counts as established or gets
                                // torn down.
                                additionalWork.OnTransparent += DoOnTransparent;
                                additionalWork.OnDecline += DoOnDeclined;
                            
                                _streamwrapper.OnConnected += DoOnConnect;
                                _streamwrapper.OnDisconnected += DoOnDisconnected;
                                _streamwrapper.OnNewData += DoOnNewData;
                                break;
                        }

                        try
                        {
                            // A BluetoothException is swallowed and leaves sourceConnected at 99,
                            // which is then returned.
                            sourceConnected = await _streamwrapper.Open();
                        }
                        catch (BluetoothException)
                        {

                        }

                        if (sourceConnected != 0)
                        {
                            _isbusy = false;
                            return sourceConnected;
                        }

                        // Event-based reading starts before any helper handshake, so data that
                        // arrives during preInit already reaches DoOnNewData.
                        _streamwrapper.StartEventBasedRead();

                        switch (_datasource)
                        {
                            case DataSource.bluetooth:
                            case DataSource.serial:
                            case DataSource.socket:
                            case DataSource.bluetoothle:
                                {
                                    await RaisePropertyChanged(() => IsConnected);
                                    connected = 0;
                                    break;
                                }
                            case DataSource.ip_call:
                            case DataSource.modem:
                                {
                                    _doProgress = true;

                                    Task<bool> initialising = additionalWork.preInit(_masterToken.Token);
                                    // preInit races a timeout task of
                                    // GenerousOverallTimeoutSeconds, and if the timeout finishes
                                    // first, connected stays 99. When preInit wins, _masterToken
                                    // is cancelled, and the timeout task received that token.
                                    if (await Task.WhenAny(initialising, TaskProgress.TimeOutTask(additionalWork.GenerousOverallTimeoutSeconds, _masterToken.Token, _masterProgress)) == initialising)
                                    {
                                        if (await initialising)
                                        {
                                            connected = 0;
                                        }
                                        else
                                        {
                                            connected = -171;
                                        }
                                        _masterToken.Cancel();
                                    }
                                    break;
                                }
                        }

                        _doProgress = false;
                       
                        _isbusy = false;

                        OnOutput?.Invoke("");
                        
                        // On any non-zero result the opened stream stops reading and is closed
                        // again.
                        if (connected != 0)
                        {
                            _streamwrapper.StopEventBasedRead();
                            _streamwrapper.Close();
                        }
                        else
                        {
                            // On success the logger factory wraps the stream and
                            // SwitchLoggingStatus applies the current logging settings. If the
                            // factory returns null, the raw stream stays in use.
                            ILoggerFactory factory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
                            if (connectionFactory != null)
                            {
                                IStreamWrapper loggingStream = factory.Create(_streamwrapper);
                                if (loggingStream != null)
                                {
                                    _streamwrapper = loggingStream;
                                    SwitchLoggingStatus();
                                }
                            }
                        }
                    }
                }
                catch (Melvato.Core.Common.Helpers.Exceptions.LogFileException)
                {
                    // Log file errors propagate to the caller. Any other exception is logged below
                    // and swallowed, so Connect returns the code reached so far, 99 unless one was
                    // set.
                    throw;
                }
                catch (Exception)
                {
                    Melvato.Core.Logging.Logger.ClassedError(this, "Connect: uncaught exception in Connect() to device");
                }
                finally
                {
                    _isbusy = false;
                }
            }

            return connected;
        }

        /// <summary>
        /// Passes no extra data, so only direct sources can succeed this way; ip_call and modem
        /// return -170 when extra is null.
        /// </summary>
        public Task<int> Connect (DataSource type, IStreamInitParams parameter)
        {
            return Connect(type, parameter, null);
        }

        /// <summary>
        /// Needs a stream from an earlier Connect. Terminal output is detached first, then a helper
        /// runs postOp in the same timeout race as Connect, and finally the stream stops reading
        /// and closes. The result is Close's, and IsConnected is raised only when Close reports
        /// true.
        /// </summary>
        public async Task<bool> Disconnect()
        {
            _streamwrapper.OnNewData -= DoOnNewData;

            if (additionalWork != null)
            {
                if (_datasource == DataSource.modem)
                {
                    _masterProgress.Report(new ProtocolProgress() { Info = LngMng.GetString("ProgressHangUpModem") });
                }

                Task<bool> shutdown = additionalWork.postOp(_masterToken.Token);
                if (await Task.WhenAny(shutdown, TaskProgress.TimeOutTask(additionalWork.GenerousOverallTimeoutSeconds, _masterToken.Token, _masterProgress)) == shutdown)
                {
                    await shutdown;
                    // When the timeout wins, the helper is dropped without awaiting postOp; in
                    // both cases additionalWork is cleared.
                    _masterToken.Cancel();
                }

                _doProgress = false;

                additionalWork = null;
            }

            _streamwrapper.StopEventBasedRead();
            
            if (await _streamwrapper.Close())
            {
                await RaisePropertyChanged(() => IsConnected);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Created on first access; the private constructor makes this the only way to get an
        /// instance.
        /// </summary>
        private static ConnectionObject instance;
        public static ConnectionObject Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ConnectionObject();
                }
                return instance;
            }
        }

        /// <summary>
        /// Applies ConfigObject logging settings to the current stream and returns false when it is
        /// not a BaseStreamLogger, e.g. before a successful Connect. Outgoing data is logged only
        /// when both LoggingActive and LoggingOutgoing are on.
        /// </summary>
        public bool SwitchLoggingStatus ()
        {
            BaseStreamLogger logger = _streamwrapper as BaseStreamLogger;
            if (logger != null)
            {
                bool logsActive = ConfigObject.Instance.LoggingActive;

                logger.SetLoggingDirections(logsActive, logsActive && ConfigObject.Instance.LoggingOutgoing);
               
                if (logsActive)
                {
                    logger.SetLoggingFormat(StreamLoggingFormat.plain);
                    // Any log already open is ended before SetFilename, and only connected direct
                    // sources get a filename here; modem and ip_call do not.
                    logger.CloseLogging();

                    switch (_datasource)
                    {
                        case DataSource.ip_call:
                        case DataSource.modem:
                            break;

                        default:
                            if (_streamwrapper.isConnected)
                            {
                                logger.SetFilename(ConfigObject.Instance.LoggingPath);
                            }
                            break;
                    }
                }
                else
                {
                    logger.CloseLogging();
                }

                return true;
            }

            return false;
        }
        
        public event DataEvent OnConnected;
        public event DataEvent OnDisconnected;

        /// <summary>
        /// For modem and ip_call, the raw stream connecting is only the first stage, so only a
        /// progress text is reported and OnConnected waits for DoOnTransparent. Other sources raise
        /// OnConnected at once, with null event args.
        /// </summary>
        private void DoOnConnect(object o, DataEventArgs a)
        {
            ProtocolProgress progressInfo = new ProtocolProgress();

            switch (_datasource)
            {
                case DataSource.ip_call:
                    progressInfo.Info = LngMng.GetString("ProgressConnectedIPCall");
                    _masterProgress.Report(progressInfo);
                    break;
                case DataSource.modem:
                    progressInfo.Info = LngMng.GetString("ProgressCommunicatingWithModem");
                    _masterProgress.Report(progressInfo);
                    break;
                default:
                    OnConnected?.Invoke(o, null);
                    break;
            }
        }

        /// <summary>
        /// Cancelling _masterToken stops pending handshake or timeout work. Routing and flags are
        /// reset through their fields, without their own notifications, and
        /// RaiseAllPropertiesChanged then refreshes every bound property.
        /// </summary>
        private void DoOnDisconnected(object o, DataEventArgs a)
        {
            if (_masterToken != null)
            {
                _masterToken.Cancel();
            }

            _isrouted = false;
            _connectionflags = ConnectionFlags.None;

            OnDisconnected?.Invoke(o, null);
           
            RaisePropertyChanged(() => IsConnected);
            RaiseAllPropertiesChanged();
        }
        
        /// <summary>
        /// Raised by the helper through OnTransparent; for modem and ip_call this is where
        /// OnConnected is finally raised.
        /// </summary>
        private void DoOnTransparent(object o)
        {
            RaisePropertyChanged(() => IsConnected);
            OnOutput?.Invoke("");
            OnConnected?.Invoke(o, null);
        }

        /// <summary>
        /// A decline from the helper runs the full Disconnect sequence.
        /// </summary>
        private void DoOnDeclined(object o)
        {
            Disconnect();
        }

        public event TerminalTextInputHandler OnOutput;
        /// <summary>
        /// Only newData events produce output. The bytes are decoded with the library's custom
        /// encoding from the filtered or unfiltered buffer, and empty results are not passed to
        /// OnOutput.
        /// </summary>
        private void DoOnNewData(object o, DataEventArgs a)
        {
            string stringData = null;
            switch (a.eventType)
            {
                case EventType.newData:
                    if (_filterTerminalOn)
                    {
                        stringData = Melvato.Core.Common.Helpers.CustomEncoding.CustomEncoding.melvatoEncoding.GetString(a.data, 0, a.data.Length);
                    }
                    else
                    {
                        stringData = Melvato.Core.Common.Helpers.CustomEncoding.CustomEncoding.melvatoEncoding.GetString(a.unfiltered_data, 0, a.unfiltered_data.Length);
                    }
                    
                    if (OnOutput != null && stringData.Length > 0)
                    {
                        OnOutput.Invoke(stringData);
                    }

                    if (_doProgress)
                    {
                        ProtocolProgress progress = new ProtocolProgress();
                        switch (_datasource)
                        {
                            case DataSource.ip_call:
                                progress.Info = LngMng.GetString("ProgressWaitingForDevice");
                                break;
                            case DataSource.modem:
                                progress.Info = LngMng.GetString("ProgressCommunicationInProgress");
                                break;
                        }
                    }
                    break;
            }
        }

        public event TerminalTextInputHandler OnCommandOutput;

        /// <summary>
        /// Writes only while connected and discards any exception from Write. StreamWrapper is the
        /// plain or logging stream, so terminal input is not echoed to OnCommandOutput.
        /// </summary>
        public void HandleTerminalInput(string text)
        {
            if (IsConnected)
            {
                try
                {
                    StreamWrapper.Write(text);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Echo target of StreamWrapperForProtocol: each protocol write reaches OnCommandOutput
        /// with a line break appended.
        /// </summary>
        public void HandleCommandInput(string text)
        {
            OnCommandOutput?.Invoke(text + Environment.NewLine);
        }
    }
}

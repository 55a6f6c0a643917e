/*
 * Runs a step-by-step assistant that opens a serial link to a radio module, brings the module into
 * configuration mode, reads and writes its parameter memory, and offers terminal, test, RSSI and
 * setup-file tasks. The step list holds two fixed steps, and the rest is rebuilt from DialogMode,
 * ConfigAccessType and StickType. FinalizeStepAsync checks or prepares the current step and can
 * return false to refuse it, while PerformStepAsync does per-step preparation. Every exchange goes
 * through one shared ProtocolBytesObject, and each triggered send leaves its trimmed reply in
 * _response for the caller to read straight away. Port, baud rate, access type and region are
 * loaded from and written back to the shared ConfigObject.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Progress;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Models;
using Commander.Core.Connection;
using Commander.Core.Connections.Helper.Lists;
using Commander.Core.Lng;
using Commander.Core.Protocol;
using Commander.Core.Protocol.Models.Constants;
using Commander.Core.Protocol.Models.RC;
using Commander.Core.Radio.Helpers.Constants;
using Commander.Core.Radio.Helpers.Device;
using Commander.Core.Radio.Helpers.Filter;
using Commander.Core.Radio.Helpers.Parameter;
using Commander.Core.Radio.Helpers.Setup;
using MvvmCross;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.ByteArray;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Connection.Helper.Parameters;

namespace Commander.Core.Radio.Models
{
    /// <summary>
    /// Keeps both the values bound by the views and the device workflow in one object, so many
    /// property setters have side effects on other state (baud rate, steps, RF channel).
    /// </summary>
    public class RadioModel : AssistantBaseObject
    {
        //############################################################################################################
        //private

        private RadioDialogModes _dialogmode;
        /// <summary>
        /// Cable access is the default. The constructor replaces it from the config, or forces
        /// MicroButton in stick sessions. Changing it through the property also switches BaudRate.
        /// </summary>
        private RadioConfigAccessTypes _configaccesstype = RadioConfigAccessTypes.ConfigCable;
        /// <summary>
        /// False only in StickConfig and StickAdmin sessions. While it is false, the chosen access
        /// type is never written back to Config.RadioConfigAccessType.
        /// </summary>
        private readonly bool _configaccesstypeactive = true;
        private RadioStickTypes _sticktype;
        private readonly RadioParameterObject _parameter = new RadioParameterObject();
        private readonly RadioSetupObject _setup = new RadioSetupObject();
        /// <summary>
        /// Serial port number; the Port setter keeps it within 1 to 99.
        /// </summary>
        private byte _port = 1;
        /// <summary>
        /// Enables the baud-rate search that FinalizeStepAsync runs when cable access cannot reach
        /// configuration mode at the current rate.
        /// </summary>
        private readonly bool _switchbaudrate = true;
        /// <summary>
        /// Current serial rate. The BaudRate setter only accepts keys of _baudrateslist, so a
        /// stored rate missing from that list leaves this at 19200.
        /// </summary>
        private int _baudrate = 19200;
        /// <summary>
        /// NaN means no RSSI reading is available. UpdateRSSI fills both values, and entering the
        /// commands step forward clears them again.
        /// </summary>
        private double _rssidbm = double.NaN;
        private double _rssidec = double.NaN;
        /// <summary>
        /// RF channel behind each of the eight stick slots, or CHANNEL_OFF when a slot is unused.
        /// UpdateMelvatoChannels fills them from the TQ or RP constants.
        /// </summary>
        private byte _sommerrfchannel1 = RadioMelvatoChannelConstants.CHANNEL_OFF;
        private byte _sommerrfchannel2 = RadioMelvatoChannelConstants.CHANNEL_OFF;
        private byte _sommerrfchannel3 = RadioMelvatoChannelConstants.CHANNEL_OFF;
        private byte _sommerrfchannel4 = RadioMelvatoChannelConstants.CHANNEL_OFF;
        private byte _sommerrfchannel5 = RadioMelvatoChannelConstants.CHANNEL_OFF;
        private byte _sommerrfchannel6 = RadioMelvatoChannelConstants.CHANNEL_OFF;
        private byte _sommerrfchannel7 = RadioMelvatoChannelConstants.CHANNEL_OFF;
        private byte _sommerrfchannel8 = RadioMelvatoChannelConstants.CHANNEL_OFF;
        /// <summary>
        /// Selection flag for each slot. Setting one to true through its property copies that
        /// slot's RF channel into Parameter.RFChannel.
        /// </summary>
        private bool _sommerchannel1;
        private bool _sommerchannel2;
        private bool _sommerchannel3;
        private bool _sommerchannel4;
        private bool _sommerchannel5;
        private bool _sommerchannel6;
        private bool _sommerchannel7;
        private bool _sommerchannel8;
        /// <summary>
        /// Created anew by each StartSendTerminalRepeatedly. SendTerminalRepeatedly is true while
        /// this exists and is not cancelled.
        /// </summary>
        private CancellationTokenSource _terminaltokensource;
        private string _terminalstring = "";
        private bool _terminalcrlf = true;
        private bool _showterminal;

        /// <summary>
        /// Own copy of the shared baud-rate list. It validates BaudRate and gives the order in
        /// which the baud-rate search tries rates.
        /// </summary>
        private readonly Dictionary<int, string> _baudrateslist;
        private readonly Dictionary<RadioConfigAccessTypes, string> _configaccesstypeslist;
                
        /// <summary>
        /// One protocol object shared by every send. Its Response and DeviceType are read right
        /// after the call that filled them.
        /// </summary>
        private readonly ProtocolBytesObject _protocol = new ProtocolBytesObject();
        /// <summary>
        /// Passed to every protocol task and to the connection. Close cancels it, and because it is
        /// readonly and never replaced, the cancellation also holds for any later call on this
        /// model.
        /// </summary>
        private readonly CancellationTokenSource _cancellationtokensource = new CancellationTokenSource();
        /// <summary>
        /// Progress&lt;T&gt; posts reports through the synchronization context captured when the
        /// constructor runs; ReportProgress then ignores them.
        /// </summary>
        private readonly IProgress<ProtocolProgress> _progress;

        /// <summary>
        /// Reply of the last triggered send, cut to the bytes ahead of the trigger, or null when
        /// the trigger was not found. Every send overwrites it, so read it before starting the next
        /// one.
        /// </summary>
        private byte[] _response;

        /// <summary>
        /// Set true after a successful SwitchConfigMode(true) and false after the exit command was
        /// sent successfully.
        /// </summary>
        private bool _configmode;
        /// <summary>
        /// Test type whose On sequence was last sent. The off path uses it to find the matching Off
        /// sequence, and it resets to None when TestMode turns false.
        /// </summary>
        private RadioTestModeTypes _testmodetype;
        private bool _testmode;

        /// <summary>
        /// A single busy flag, not a counter. Nested calls such as SendParameter(byte) inside
        /// SendParameter(bool) clear it when they return and set it again on the next call.
        /// </summary>
        private bool _isprogress;
        private string _isprogressinfo = "";

        //References
        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;

        //############################################################################################################
        //Init

        public RadioModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
            //Init
            _progress = new Progress<ProtocolProgress>(ReportProgress);

            // Port and BaudRate go through their setters. The stored port is therefore clamped to
            // 1..99, and a stored baud rate outside the list is ignored.
            Port = Config.RadioPort;

            // The list must exist before BaudRate is assigned, because the setter looks up keys in
            // it.
            _baudrateslist = new Dictionary<int, string>(ConnectionRadioBaudRatesList.Instance);
            BaudRate = Config.RadioBaudRate;

            try
            {
                // The stored region is a number. Any exception while turning it into RadioRegions
                // falls back to None.
                _parameter.Region = (RadioRegions) System.Enum.ToObject(typeof(RadioRegions), Config.RadioRegion);
            }
            catch
            {
                _parameter.Region = RadioRegions.None;
            }

            _configaccesstypeslist = new Dictionary<RadioConfigAccessTypes, string>
            {
                { RadioConfigAccessTypes.ConfigCable, LngMng.GetString("RadioConfigAccessTypeConfigCable") },
                { RadioConfigAccessTypes.MicroButton, LngMng.GetString("RadioConfigAccessTypeRadioStick") } 
            };

            // Stick sessions fix access to the button and stop it from being persisted. Other
            // sessions restore the stored access type, with ConfigCable's number as the default
            // argument. A readonly field may be assigned here because this is the constructor.
            switch (Config.ProgramSession)
            {
                case ProgramSession.StickConfig:
                case ProgramSession.StickAdmin:
                    // Cleared before ConfigAccessType is set, so the setter does not write
                    // MicroButton into the stored config.
                    _configaccesstypeactive = false;
                    ConfigAccessType = RadioConfigAccessTypes.MicroButton;
                    break;
                default:
                    ConfigAccessType = ValueHelper.StringToEnum<RadioConfigAccessTypes>(ValueHelper.IntToString(Config.RadioConfigAccessType, ((int) RadioConfigAccessTypes.ConfigCable).ToString()));
                    _configaccesstypeactive = true;
                    break;
            }
            // Button access always runs at 19200, whatever rate the config holds.
            if (ConfigAccessType == RadioConfigAccessTypes.MicroButton) BaudRate = 19200;
        }

        //**************************************************************

        public override void InitializeSteps()
        {
            base.InitializeSteps();
            
            // Only startup and connection are fixed steps. The remaining steps are added by
            // AddDialogSteps, and rebuilt when the dialog mode or the stick type changes.
            AddStep(AssistantSteps.RadioStartup);
            AddStep(AssistantSteps.RadioConnection);
            
            RaisePropertyChanged(() => Steps);
        }

        //############################################################################################################
        //Properties

        public RadioDialogModes DialogMode
        {
            // Nothing in this class assigns it. FinalizeStepAsync and AddDialogSteps build the
            // remaining steps from its value.
            get { return _dialogmode; }
            set
            {
                if (_dialogmode != value)
                {
                    _dialogmode = value;
                    RaisePropertyChanged(() => DialogMode);
                }
            }
        }

        public RadioConfigAccessTypes ConfigAccessType
        {
            get => _configaccesstype;
            set
            {
                if (_configaccesstype != value)
                {
                    _configaccesstype = value;
                    // Cable access reloads the stored cable rate and button access forces 19200.
                    // The stored rate is not overwritten here, so switching back to cable brings
                    // the earlier rate back.
                    switch (_configaccesstype)
                    {
                        case RadioConfigAccessTypes.ConfigCable:
                            BaudRate = Config.RadioBaudRate;
                            break;
                        case RadioConfigAccessTypes.MicroButton:
                            BaudRate = 19200;
                            break;
                    }
                    if (ConfigAccessTypeActive) Config.RadioConfigAccessType = ValueHelper.EnumToInt(_configaccesstype, (int) RadioConfigAccessTypes.ConfigCable);
                    RaisePropertyChanged(() => ConfigAccessType);
                    // SelectedConfigAccessType is derived from the same field, so its binding must
                    // be refreshed as well.
                    RaisePropertyChanged(() => SelectedConfigAccessType);
                }

            }
        }

        public bool ConfigAccessTypeActive => _configaccesstypeactive;
        
        public RadioStickTypes StickType
        {
            get { return _sticktype; }
            set
            {
                if (_sticktype != value)
                {
                    _sticktype = value;
                    // The step list depends on StickType in the button Parameter dialog, so any
                    // change rebuilds every step after the connection step.
                    RemoveDialogSteps();
                    AddDialogSteps();
                    RaisePropertyChanged(() => StickType);
                }
            }
        }

        /// <summary>
        /// Holds the device memory, the decoded values and the per-parameter info objects that
        /// every read and write uses.
        /// </summary>
        public RadioParameterObject Parameter => _parameter;

        public RadioSetupObject Setup => _setup;

        public byte Port
        {
            get { return _port; }
            set
            {
                if (_port != value)
                {
                    // The clamp runs after the inequality test. With the port at 5, setting 0
                    // stores 1 and setting 150 stores 99.
                    if (value < 1) value = 1;
                    else if (value > 99) value = 99;
                    _port = value;
                    RaisePropertyChanged(() => Port);
                    RaisePropertyChanged(() => SelectedPort);
                }
            }
        }

        public bool SwitchBaudRate => _switchbaudrate;

        public int BaudRate
        {
            get => _baudrate;
            set
            {
                if (_baudrate != value)
                {
                    // An unknown rate is dropped, but the notifications still fire, so a bound
                    // selector reverts to the kept value. Example: with the list {9600, 19200} and
                    // 19200 current, setting 4800 keeps 19200.
                    if (_baudrateslist.ContainsKey(value)) _baudrate = value;
                    RaisePropertyChanged(() => BaudRate);
                    RaisePropertyChanged(() => SelectedBaudRate);
                }
            }
        }

        public double RSSIdBm
        {
            get => _rssidbm;
            set
            {
                _rssidbm = value;
                RaisePropertyChanged(() => RSSIdBm);
            }
        }

        public double RSSIDec
        {
            get => _rssidec;
            set
            {
                _rssidec = value;
                RaisePropertyChanged(() => RSSIDec);
            }
        }

        public byte MelvatoRFChannel1 => _sommerrfchannel1;

        /// <summary>
        /// Selecting a slot whose channel is not CHANNEL_OFF writes that channel to
        /// Parameter.RFChannel, while clearing it leaves RFChannel unchanged. The other seven slots
        /// follow the same pattern.
        /// </summary>
        public bool MelvatoChannel1
        {
            get => _sommerchannel1;
            set
            {
                if (_sommerchannel1 != value)
                {
                    _sommerchannel1 = value;
                    if (_sommerchannel1 && _sommerrfchannel1 != RadioMelvatoChannelConstants.CHANNEL_OFF) Parameter.RFChannel = _sommerrfchannel1;
                    RaisePropertyChanged(() => MelvatoChannel1);
                }
            }
        }

        public byte MelvatoRFChannel2 => _sommerrfchannel2;

        public bool MelvatoChannel2
        {
            get => _sommerchannel2;
            set
            {
                if (_sommerchannel2 != value)
                {
                    _sommerchannel2 = value;
                    if (_sommerchannel2 && _sommerrfchannel2 != RadioMelvatoChannelConstants.CHANNEL_OFF) Parameter.RFChannel = _sommerrfchannel2;
                    RaisePropertyChanged(() => MelvatoChannel2);
                }
            }
        }

        public byte MelvatoRFChannel3 => _sommerrfchannel3;

        public bool MelvatoChannel3
        {
            get => _sommerchannel3;
            set
            {
                if (_sommerchannel3 != value)
                {
                    _sommerchannel3 = value;
                    if (_sommerchannel3 && _sommerrfchannel3 != RadioMelvatoChannelConstants.CHANNEL_OFF) Parameter.RFChannel = _sommerrfchannel3;
                    RaisePropertyChanged(() => MelvatoChannel3);
                }
            }
        }

        public byte MelvatoRFChannel4 => _sommerrfchannel4;

        public bool MelvatoChannel4
        {
            get => _sommerchannel4;
            set
            {
                if (_sommerchannel4 != value)
                {
                    _sommerchannel4 = value;
                    if (_sommerchannel4 && _sommerrfchannel4 != RadioMelvatoChannelConstants.CHANNEL_OFF) Parameter.RFChannel = _sommerrfchannel4;
                    RaisePropertyChanged(() => MelvatoChannel4);
                }
            }
        }

        public byte MelvatoRFChannel5 => _sommerrfchannel5;

        public bool MelvatoChannel5
        {
            get => _sommerchannel5;
            set
            {
                if (_sommerchannel5 != value)
                {
                    _sommerchannel5 = value;
                    if (_sommerchannel5 && _sommerrfchannel5 != RadioMelvatoChannelConstants.CHANNEL_OFF) Parameter.RFChannel = _sommerrfchannel5;
                    RaisePropertyChanged(() => MelvatoChannel5);
                }
            }
        }

        public byte MelvatoRFChannel6 => _sommerrfchannel6;

        public bool MelvatoChannel6
        {
            get => _sommerchannel6;
            set
            {
                if (_sommerchannel6 != value)
                {
                    _sommerchannel6 = value;
                    if (_sommerchannel6 && _sommerrfchannel6 != RadioMelvatoChannelConstants.CHANNEL_OFF) Parameter.RFChannel = _sommerrfchannel6;
                    RaisePropertyChanged(() => MelvatoChannel6);
                }
            }
        }

        public byte MelvatoRFChannel7 => _sommerrfchannel7;

        public bool MelvatoChannel7
        {
            get => _sommerchannel7;
            set
            {
                if (_sommerchannel7 != value)
                {
                    _sommerchannel7 = value;
                    if (_sommerchannel7 && _sommerrfchannel7 != RadioMelvatoChannelConstants.CHANNEL_OFF) Parameter.RFChannel = _sommerrfchannel7;
                    RaisePropertyChanged(() => MelvatoChannel7);
                }
            }
        }

        public byte MelvatoRFChannel8 => _sommerrfchannel8;

        public bool MelvatoChannel8
        {
            get => _sommerchannel8;
            set
            {
                if (_sommerchannel8 != value)
                {
                    _sommerchannel8 = value;
                    if (_sommerchannel8 && _sommerrfchannel8 != RadioMelvatoChannelConstants.CHANNEL_OFF) Parameter.RFChannel = _sommerrfchannel8;
                    RaisePropertyChanged(() => MelvatoChannel8);
                }
            }
        }

        public string TerminalString
        {
            get => _terminalstring;
            set
            {
                if (_terminalstring != value)
                {
                    _terminalstring = value;
                    RaisePropertyChanged(() => TerminalString);
                }
            }
        }

        /// <summary>
        /// Derived from the token source, so it changes without a setter. Code that starts or stops
        /// the repetition raises its notification explicitly.
        /// </summary>
        public bool SendTerminalRepeatedly => _terminaltokensource != null && !_terminaltokensource.IsCancellationRequested;

        public bool TerminalCRLF
        {
            get => _terminalcrlf;
            set
            {
                if (_terminalcrlf != value)
                {
                    _terminalcrlf = value;
                    RaisePropertyChanged(() => TerminalCRLF);
                }
            }
        }
        
        public bool ShowTerminal
        {
            get => _showterminal;
            set
            {
                if (_showterminal != value)
                {
                    _showterminal = value;
                    RaisePropertyChanged(() => ShowTerminal);
                }
            }
        }

        public Dictionary<byte, string> PortsList => ConnectionPortsList.Instance;

        public KeyValuePair<byte, string> SelectedPort
        {
            get
            {
                // Looks the current port up in the shared ports list. A port that is not listed
                // gets a pair with its decimal number as text, so port 7 gives (7, "7").
                foreach (KeyValuePair<byte, string> item in PortsList) if (item.Key == _port) return item;
                return new KeyValuePair<byte, string>(_port, Convert.ToString(_port));
            }
            set => Port = value.Key;
        }

        public Dictionary<int, string> BaudRatesList => _baudrateslist;

        public KeyValuePair<int, string> SelectedBaudRate
        {
            get
            {
                // Same lookup for the rate. A rate not in the list yields a pair with its number
                // as text.
                foreach (KeyValuePair<int, string> item in BaudRatesList) if (item.Key == _baudrate) return item;
                return new KeyValuePair<int, string>(_baudrate, Convert.ToString(_baudrate));
            }
            set => BaudRate = value.Key;
        }

        public Dictionary<RadioConfigAccessTypes, string> ConfigAccessTypesList => _configaccesstypeslist;

        public KeyValuePair<RadioConfigAccessTypes, string> SelectedConfigAccessType
        {
            get
            {
                foreach (KeyValuePair<RadioConfigAccessTypes, string> item in ConfigAccessTypesList) if (item.Key == _configaccesstype) return item;
                return ConfigAccessTypesList.First();
            }
            set => ConfigAccessType = value.Key;
        }

        /// <summary>
        /// Shared singleton, so IsConnected may already be true when this model starts.
        /// FinalizeStepAsync treats that case separately.
        /// </summary>
        public ConnectionObject Connection => ConnectionObject.Instance;

        /// <summary>
        /// Receives protocol progress through _progress and discards it.
        /// </summary>
        public void ReportProgress(ProtocolProgress value)
        {
            //Do nothing
        }

        public bool ConfigMode
        {
            get { return _configmode; }
            set
            {
                if (_configmode != value)
                {
                    _configmode = value;
                    RaisePropertyChanged(() => ConfigMode);
                }
            }
        }

        public bool TestMode
        {
            get { return _testmode; }
            set
            {
                if (_testmode != value)
                {
                    _testmode = value;
                    // Leaving test mode forgets the test type, so a later off request finds no Off
                    // sequence for the old type.
                    if (!_testmode) _testmodetype = RadioTestModeTypes.None;
                    RaisePropertyChanged(() => TestMode);
                }
            }
        }
        
        public bool IsProgress
        {
            get { return _isprogress; }
            set
            {
                if (_isprogress != value)
                {
                    _isprogress = value;
                    if (!_isprogress) ProgressInfo = "";
                    RaisePropertyChanged(() => IsProgress);
                }
            }
        }

        public string ProgressInfo
        {
            get { return _isprogressinfo; }
            set
            {
                if (_isprogressinfo != value)
                {
                    _isprogressinfo = value;
                    RaisePropertyChanged(() => ProgressInfo);
                }
            }
        }

        //############################################################################################################
        //Public methods

        public override async Task<bool> FinalizeStepAsync(Boolean isnext)
        {
            // Returning false skips the base call, so the caller sees the step refused.
            switch (Step)
            {
                case AssistantSteps.RadioStartup:
                    // The dialog mode chosen on the startup step decides the remaining steps, so
                    // they are rebuilt here.
                    RemoveDialogSteps();
                    AddDialogSteps();
                    break;
                
                case AssistantSteps.RadioConnection:
                    if (isnext)
                    {
                        // The earlier connection state and the rate are taken before Connect. This
                        // lets the code tell a reused connection from a new one and restore the
                        // rate after a failed search.
                        Boolean deviceok = false;
                        
                        Boolean alreadyconnected = Connection.IsConnected;
                        int activebaudrate = _baudrate;

                        if (!await Connect()) return false;

                        // An existing button connection is reused when its config-mode state
                        // already suits the dialog. Commands needs the device outside
                        // configuration mode, and the other modes need it inside. Reusing it
                        // avoids asking for another button press.
                        if (alreadyconnected && ConfigAccessType == RadioConfigAccessTypes.MicroButton)
                        {
                            switch (DialogMode)
                            {
                                case RadioDialogModes.Commands:
                                    if (!ConfigMode) deviceok = true;
                                    break;
                                case RadioDialogModes.Parameter:
                                case RadioDialogModes.Analysis:
                                case RadioDialogModes.Setup:
                                    if (ConfigMode) deviceok = true;
                                    break;
                            }
                        }
                       
                        if (!deviceok)
                        {
                            // Exiting first puts the device into a known state before entering.
                            // The result of the exit is ignored.
                            await SwitchConfigMode(false);
                            if (await SwitchConfigMode(true)) deviceok = true;
                        }
                        if (!deviceok)
                        {
                            // Button access is not retried at other rates, because entry depends
                            // on the user's button press at the fixed 19200.
                            if (ConfigAccessType == RadioConfigAccessTypes.MicroButton)
                            {
                                await Disconnect();
                            }
                            else
                            {
                                await Disconnect();
                                await Task.Delay(200);

                                if (_switchbaudrate)
                                {
                                    // Tries every other listed rate in the list's order. Example:
                                    // the list {9600, 19200, 38400} with 19200 active tries 9600,
                                    // then 38400, and the first rate that reaches configuration
                                    // mode stays set. The 1000 ms pause after the exit command
                                    // comes before each entry attempt.
                                    foreach (KeyValuePair<int, string> item in _baudrateslist)
                                    {
                                        if (item.Key != activebaudrate)
                                        {
                                            //Switch to next baudrate
                                            BaudRate = item.Key;

                                            //Try sending again
                                            if (!await Connect())
                                            {
                                                // A failed open ends the search and restores the
                                                // rate the user had.
                                                BaudRate = activebaudrate;
                                                return false;
                                            }
                                            await SwitchConfigMode(false);
                                            await Task.Delay(1000);

                                            if (await SwitchConfigMode(true))
                                            {
                                                deviceok = true;
                                                break;
                                            }

                                            // Each failed rate closes the port so that the next
                                            // Connect reopens it at the new rate. Connect returns
                                            // early while a connection is still open.
                                            await Disconnect();
                                            await Task.Delay(200);
                                        }
                                    }
                                }
                            }
                        }

                        if (deviceok)
                        {
                            //Load memory config
                            switch (ConfigAccessType)
                            {
                                case RadioConfigAccessTypes.ConfigCable:
                                    // Cable access always reads the memory. With button access the
                                    // memory is read only while configuration mode is active,
                                    // which is not the case for a reused Commands connection.
                                    if (!await LoadConfigMemory()) return false;
                                    break;
                                case RadioConfigAccessTypes.MicroButton:
                                    if (ConfigMode)
                                    {
                                        if (!await LoadConfigMemory()) return false;
                                    }
                                    break;
                            }
                            
                            switch (DialogMode)
                            {
                                case RadioDialogModes.Parameter:
                                    // The steps of the Parameter dialog are rebuilt once the
                                    // device has answered and its memory has been read.
                                    RemoveDialogSteps();
                                    AddDialogSteps();
                                    break;
                                case RadioDialogModes.Commands:
                                    switch (ConfigAccessType)
                                    {
                                        case RadioConfigAccessTypes.ConfigCable:
                                            // The commands step sends plain terminal text, so
                                            // cable access leaves configuration mode here. Button
                                            // access keeps its mode, because re-entering would
                                            // need another button press.
                                            await SwitchConfigMode(false);
                                            break;
                                        case RadioConfigAccessTypes.MicroButton:
                                            break;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            //Reset baudrate
                            BaudRate = activebaudrate;

                            // Every failing branch above has closed the port or never opened it,
                            // and the rate has been reset to the one chosen before the attempt.
                            return false;
                        }
                    }
                    break;
                
                case AssistantSteps.SelectAndLoadParameterFile:
                    // The filter list follows the region picked on this step. Its result does not
                    // decide whether the step may be left.
                    if (isnext)
                    {
                        //Update filters
                        UpdateFilters(Parameter.Region);
                    }
                    break;

                case AssistantSteps.RadioStick:
                    if (isnext)
                    {
                        // Only TQ, RP or Admin lets the assistant continue. Any other type,
                        // including the None that GetStickType returns for an unknown channel,
                        // blocks it.
                        switch (StickType)
                        {
                            case RadioStickTypes.TQ:
                            case RadioStickTypes.RP:
                            case RadioStickTypes.Admin:
                                break;
                            default:
                                return false;
                        }
                    }
                    break;

                case AssistantSteps.RadioMelvatoChannel:
                    if (isnext)
                    {
                        // At least one of the eight slots must be selected to continue.
                        if (!MelvatoChannel1 && !MelvatoChannel2 && !MelvatoChannel3 && !MelvatoChannel4 && !MelvatoChannel5 && !MelvatoChannel6 && !MelvatoChannel7 && !MelvatoChannel8) return false;
                    }
                    break;

                case AssistantSteps.RadioCommands:
                    // Leaving the commands step stops any repeated terminal sending.
                    if (SendTerminalRepeatedly) StopSendTerminalRepeatedly();
                    break;
            }

            return await base.FinalizeStepAsync(isnext);
        }

        public override async Task PerformStepAsync(Boolean isnext)
        {
            switch (Step)
            {
                case AssistantSteps.RadioStartup:
                    // An open cable connection is taken out of configuration mode here. A button
                    // connection keeps its mode, since getting back in needs a new button press.
                    if (Connection.IsConnected)
                    {
                        switch (ConfigAccessType)
                        {
                            case RadioConfigAccessTypes.ConfigCable:
                                await SwitchConfigMode(false);
                                break;
                            case RadioConfigAccessTypes.MicroButton:
                                break;
                        }
                    }
                    break;
                
                case AssistantSteps.RadioConnection:
                    if (Connection.IsConnected)
                    {
                        switch (ConfigAccessType)
                        {
                            case RadioConfigAccessTypes.ConfigCable:
                                await SwitchConfigMode(false);
                                break;
                            case RadioConfigAccessTypes.MicroButton:
                                break;
                        }
                    }
                    else if (isnext)
                    {
                        // The port scan runs in the background and is not awaited, so the step
                        // appears while UpdatePortsList still reports progress.
                        Task.Run(() => UpdatePortsList());
                    }
                    break;

                case AssistantSteps.SelectAndLoadParameterFile:
                    // Drops a region that the loaded parameter set does not offer. RS232PLUS and
                    // RC232X devices also cannot keep DACH.
                    if (!Parameter.ActiveRegions.Contains(Parameter.Region)) Parameter.Region = RadioRegions.None;
                    RadioDeviceTypes devcetype = Parameter.Device.Type;
                    if ((devcetype == RadioDeviceTypes.RS232PLUS || devcetype == RadioDeviceTypes.RC232X) && Parameter.Region == RadioRegions.DACH) Parameter.Region = RadioRegions.None;
                    break;

                case AssistantSteps.RadioStick:
                    // Deriving the stick type from the current RF channel also rebuilds the steps
                    // through the StickType setter when the type changes.
                    StickType = GetStickType(Parameter.RFChannel);
                    break;

                case AssistantSteps.RadioMelvatoChannel:
                    UpdateMelvatoChannels();
                    break;

                case AssistantSteps.RadioCommands:
                    if (isnext)
                    {
                        // Entering the commands step forward clears old readings, so the view
                        // shows none until UpdateRSSI runs.
                        RSSIdBm = double.NaN;
                        RSSIDec = double.NaN;
                    }
                    break;

                case AssistantSteps.RadioSetup:
                    if (isnext)
                    {
                        // On the setup step with isnext set, an active configuration mode is left
                        // for both access types.
                        if (ConfigMode) await SwitchConfigMode(false);
                    }
                    break;

                case AssistantSteps.RadioAnalysis:
                    break;
            }

            await base.PerformStepAsync(isnext);
        }

        public override async Task StepBackAsync()
        {
            // Leaving the commands step backward stops the repetition and turns off an active test
            // mode by sending its Off sequence.
            if (Step == AssistantSteps.RadioCommands)
            {
                if (SendTerminalRepeatedly) StopSendTerminalRepeatedly();
                if (TestMode) await SwitchTestMode(RadioTestModeTypes.None);
            }
            
            await base.StepBackAsync();
        }

        public override async Task StepNextAsync()
        {
            await base.StepNextAsync();
        }

        public async Task StepHome()
        {
            // Does the same cleanup as StepBackAsync before jumping to the startup step.
            if (Step == AssistantSteps.RadioCommands)
            {
                if (SendTerminalRepeatedly) StopSendTerminalRepeatedly();
                if (TestMode) await SwitchTestMode(RadioTestModeTypes.None);
            }

            await SetStepAsync(AssistantSteps.RadioStartup);
        }

        
        //**************************************************************
        //Main
        
        public async Task<Boolean> Close()
        {
            // Unsaved parameter changes need the user's confirmation. Declining returns false and
            // neither stores the region nor cancels anything.
            if (Parameter.Modified)
            {
                if(!await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgRadioParameterChanged"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"))) return false;
            }

            Config.RadioRegion = (byte) _parameter.Region;
            // Cancels the token that every protocol task and the connection received.
            // WaitForButtonPress checks it to skip its failure alert.
            _cancellationtokensource.Cancel();
            return true;
        }

        public async Task UpdatePortsList()
        {
            IsProgress = true;
            ProgressInfo = LngMng.GetString("CommunicationJobCheckPorts");
            // The short delay lets the progress state reach the view before the port scan starts.
            await Task.Delay(10);

            try
            {
                // The shared list is refreshed only once it has been created. If the current port
                // vanished, the first listed port is chosen through SelectedPort, which runs the
                // Port setter.
                if(ConnectionPortsList.Instance.Created) ConnectionPortsList.Instance.Update();
                if (!PortsList.ContainsKey(Port) && PortsList.Count > 0) SelectedPort = PortsList.First();
                await RaisePropertyChanged(() => PortsList);
                await RaisePropertyChanged(() => Port);
                await RaisePropertyChanged(() => SelectedPort);
                Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_UPDATECONNECTIONPORTSLIST, null);
            }
            finally
            {
                IsProgress = false;
            }
        }

        //**************************************************************
        //Connection
        
        public async Task<Boolean> Connect()
        {
            // Returns at once for an open connection, so that connection keeps its port and rate
            // even if BaudRate has changed since it was opened.
            if (Connection.IsConnected) return true;

            IsProgress = true;
            ProgressInfo = LngMng.GetString("CommunicationJobConnect");
            try
            {
                // The shared connection gets this model's token and progress before each open, so
                // Close can cancel it.
                Connection.SetTokenAndProgress(_cancellationtokensource.Token, _progress);
                // The serial settings take the port and the current _baudrate, so the rate must be
                // set before the call; the baud-rate search relies on this. RTS is turned off.
                SerialParams p = new SerialParams((int)Port, _baudrate, RadioConstants.CONNECTION_DATABITS, RadioConstants.CONNECTION_STOPBITS, RadioConstants.CONNECTION_PARITY, false, false) { rtsdisabled = true };
                // A return value of 0 from the connection means it opened.
                Boolean result = await Connection.Connect(Melvato.Core.Connection.DataSource.serial, p) == 0;
                if (!result) Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgConnectionErrorOpenConnection"), (int)ConnectionModes.RS232), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                // Connection info is refreshed on failure too.
                Parameter.UpdateConnectionInfo();
                return result;
            }
            finally
            {
                IsProgress = false;
            }
        }

        public async Task<Boolean> Disconnect()
        {
            if (Connection.IsConnected)
            {
                IsProgress = true;
                ProgressInfo = LngMng.GetString("CommunicationJobDisconnect");
                try
                {
                    // The exit command goes out before the port closes, so the device is not left
                    // in configuration mode.
                    await SwitchConfigMode(false);
                    return await Connection.Disconnect();
                }
                finally
                {
                    // Re-enables the next button after every disconnect attempt, successful or
                    // not.
                    StepNextEnabled = true;
                    IsProgress = false;
                }
            }
            return true;
        }

        /// <summary>
        /// Entering uses the cable toggle or waits for a button press. Leaving sends the exit
        /// command without waiting for a reply, so its result only says the byte was sent. On
        /// success the port is stored, and for cable access the rate as well. Button access never
        /// stores its fixed 19200, which would replace the stored cable rate.
        /// </summary>
        public async Task<Boolean> SwitchConfigMode(Boolean configmode)
        {
            Boolean result = false;

            if (configmode == true)
            {
                switch (ConfigAccessType)
                {
                    case RadioConfigAccessTypes.ConfigCable:
                        result = await ToggleInterfaceModeTrigger();
                        break;
                    case RadioConfigAccessTypes.MicroButton:
                        result = await WaitForButtonPress();
                        break;
                }

                if (result)
                {
                    // Short pause after the device confirmed, before any further command.
                    await Task.Delay(100);
                    //Update status and settings
                    ConfigMode = true;
                    Config.RadioPort = Port;
                    switch (ConfigAccessType)
                    {
                        case RadioConfigAccessTypes.ConfigCable:
                            Config.RadioBaudRate = BaudRate;
                            break;
                        case RadioConfigAccessTypes.MicroButton:
                            break;
                    }
                }
            }
            else
            {
                result = SendBytes(new byte[] { (byte)RadioCommandTypes.ExitConfigMode });
                if (result)
                {
                    await Task.Delay(100);
                    //Update status and settings
                    ConfigMode = false;
                    Config.RadioPort = Port;
                    switch (ConfigAccessType)
                    {
                        case RadioConfigAccessTypes.ConfigCable:
                            Config.RadioBaudRate = BaudRate;
                            break;
                        case RadioConfigAccessTypes.MicroButton:
                            break;
                    }
                }
            }
            
            return result;
        }

        //**************************************************************
        //Dialog modes

        private void RemoveDialogSteps()
        {
            // Collects every step except the two fixed ones and removes them in one call. Nothing
            // is removed when only the fixed steps are present.
            List<AssistantSteps> steps = new List<AssistantSteps>();
            foreach (KeyValuePair<int, AssistantSteps> item in Steps) if(item.Value != AssistantSteps.RadioStartup && item.Value != AssistantSteps.RadioConnection) steps.Add(item.Value);
            if (steps.Count > 0)
            {
                AssistantSteps[] steparray = new AssistantSteps[steps.Count];
                for (int i = 0; i < steps.Count; i++) steparray[i] = steps[i];
                RemoveSteps(steparray);
            }
        }

        private void AddDialogSteps()
        {
            // Example: Parameter mode with button access and StickType None or TQ adds RadioStick,
            // RadioMelvatoChannel and Save. The Admin stick gets the same file, edit, receive,
            // send and save sequence as cable access, preceded by RadioStick.
            switch (DialogMode)
            {
                case RadioDialogModes.Parameter:
                    switch (ConfigAccessType)
                    {
                        case RadioConfigAccessTypes.ConfigCable:
                            AddStep(AssistantSteps.SelectAndLoadParameterFile);
                            AddStep(AssistantSteps.EditParameterBasic);
                            AddStep(AssistantSteps.RadioReceive);
                            AddStep(AssistantSteps.RadioSend);
                            AddStep(AssistantSteps.Save);
                            break;
                        case RadioConfigAccessTypes.MicroButton:
                            if (StickType == RadioStickTypes.Admin)
                            {
                                AddStep(AssistantSteps.RadioStick);
                                AddStep(AssistantSteps.SelectAndLoadParameterFile);
                                AddStep(AssistantSteps.EditParameterBasic);
                                AddStep(AssistantSteps.RadioReceive);
                                AddStep(AssistantSteps.RadioSend);
                                AddStep(AssistantSteps.Save);
                            }
                            else
                            {
                                AddStep(AssistantSteps.RadioStick);
                                AddStep(AssistantSteps.RadioMelvatoChannel);
                                AddStep(AssistantSteps.Save);
                            }
                            break;
                    }
                    break;
                case RadioDialogModes.Commands:
                    AddStep(AssistantSteps.RadioCommands);
                    break;
                case RadioDialogModes.Analysis:
                    AddStep(AssistantSteps.RadioAnalysis);
                    break;
                case RadioDialogModes.Setup:
                    AddStep(AssistantSteps.RadioSetup);
                    break;
            }
        }

        //**************************************************************
        //Parameter mode

        public async Task<Boolean> LoadConfigMemory()
        {
            IsProgress = true;
            ProgressInfo = LngMng.GetString("CommunicationJobLoadParamDevice");
            await Task.Delay(10);

            try
            {
                //Config
                Double waittime = 5; int retries = 0;
                // The Read reply is matched with the trigger expected at position 128, and
                // _response is trimmed to the bytes before it.
                byte[] bytes = { (byte)RadioCommandTypes.Read };
                byte[] trigger = { (byte)ProtocolRCCharacters.Configmode };
                const int triggerposition = 128;
                // Parameters are cleared first, so a failed read leaves them empty instead of
                // holding the data from the previous read.
                Parameter.Clear();
                if (!await SendBytesTriggeredPosition(bytes, trigger, triggerposition, waittime, retries)) return false;
                // The device type bytes come from the protocol object, which was filled during the
                // same exchange.
                return UpdateParameters(_response, _protocol.DeviceType);
            }
            finally
            {
                IsProgress = false;
            }
        }

        /// <summary>
        /// Identifies the device from the memory and type bytes, loads the matching parameter file,
        /// then decodes the memory. The first stage that fails returns false.
        /// </summary>
        private Boolean UpdateParameters(byte[] memorybytes, byte[] devicetype)
        {
            //Update device
            if (!RadioDeviceHelper.Device(Parameter.Device, memorybytes, devicetype)) return false;

            //Update filters
            if (!RadioParameterHelper.LoadParameterFile(Parameter)) return false;

            //Update parameter
            Parameter.Bytes = memorybytes;
            if (!RadioParameterHelper.Parameters(Parameter))
            {
                // A failed decode empties Bytes, so no half-decoded memory stays attached.
                Parameter.Bytes = new byte[] {};
                return false;
            }

            //Update melvato 869
            Parameter.UpdatePowerClass();
            
            //Update connection 
            Parameter.UpdateConnectionInfo();

            return true;
        }

        public async Task SendParameter(Boolean info)
        {
            // With info requested and nothing modified, the user is only told that there is
            // nothing to send.
            if (info && !Parameter.Modified)
            {
                IsProgress = true;
                ProgressInfo = LngMng.GetString("CommunicationJobSendParamDeviceComplete");
                await Task.Delay(10);
                try
                {
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgSchemaNotModified"), null, LngMng.GetString("MsgTitleInfo"), LngMng.GetString("ButtonOk"));
                }
                finally
                {
                    IsProgress = false;
                }
            }
            else
            {
                //Establish connection
                if( !await Connect()) return;

                //Send parameter
                IsProgress = true;
                ProgressInfo = LngMng.GetString("CommunicationJobSendParamDeviceComplete");

                try
                {
                    // Each call skips parameters that are inactive or unmodified. Their results
                    // are not checked, so one failed parameter does not stop the ones after it.
                    await SendParameter(Parameter.RFChannel, Parameter.RFChannelInfo);
                    await SendParameter(Parameter.RFPower, Parameter.RFPowerInfo);
                    await SendParameter(Parameter.RFDataRate, Parameter.RFDataRateInfo);
                    await SendParameter(RadioParameterHelper.AddressMode(Parameter.AddressMode, Parameter.Device), Parameter.AddressModeInfo);
                    await SendParameter(Parameter.UniqueID1, Parameter.UniqueID1Info);
                    await SendParameter(Parameter.UniqueID2, Parameter.UniqueID2Info);
                    await SendParameter(Parameter.UniqueID3, Parameter.UniqueID3Info);
                    await SendParameter(Parameter.UniqueID4, Parameter.UniqueID4Info);
                    await SendParameter(Parameter.SystemID1, Parameter.SystemID1Info);
                    await SendParameter(Parameter.SystemID2, Parameter.SystemID2Info);
                    await SendParameter(Parameter.SystemID3, Parameter.SystemID3Info);
                    await SendParameter(Parameter.SystemID4, Parameter.SystemID4Info);
                    await SendParameter(Parameter.DestinationID1, Parameter.DestinationID1Info);
                    await SendParameter(Parameter.DestinationID2, Parameter.DestinationID2Info);
                    await SendParameter(Parameter.DestinationID3, Parameter.DestinationID3Info);
                    await SendParameter(Parameter.DestinationID4, Parameter.DestinationID4Info);
                    await SendParameter(Parameter.BroadcastAddress, Parameter.BroadcastAddressInfo);
                    await SendParameter(Parameter.PacketTimeout, Parameter.PacketTimeoutInfo);
                    await SendParameter(Parameter.PacketEndCharacter, Parameter.PacketEndCharacterInfo);
                    await SendParameter(Parameter.ProtocolMode, Parameter.ProtocolModeInfo);
                    await SendParameter(RadioParameterHelper.DeviceType(Parameter.DeviceType, Parameter.Device), Parameter.DeviceTypeInfo);
                    await SendParameter(Parameter.UARTBaudRate, Parameter.UARTBaudRateInfo);
                }
                finally
                {
                    // Parameter.Bytes changed only where a peek confirmed the write, and the
                    // helper is run again on that state before the connection info is refreshed.
                    RadioParameterHelper.Parameters(Parameter);
                    Parameter.UpdateConnectionInfo();
                    IsProgress = false;
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgRadioParameterUploaded"), null, LngMng.GetString("MsgTitleInfo"), LngMng.GetString("ButtonOk"));
                }
            }
        }

        private async Task<Boolean> SendParameter(ushort parameter, RadioParameterInfoObject paraminfo)
        {
            // Convert.ToByte throws OverflowException for values above 255 instead of truncating
            // them.
            return await SendParameter(Convert.ToByte(parameter), paraminfo);
        }
        private async Task<Boolean> SendParameter(byte parameter, RadioParameterInfoObject paraminfo)
        {
            // Writes one parameter byte and confirms it in four steps: enter extended command
            // mode, send address and value, store to memory, then peek the address back. Each
            // triggered step must answer with the trigger alone, which leaves an empty trimmed
            // reply.
            if (!paraminfo.Active || !paraminfo.Modified) return true;
            IsProgress = true;
            try
            {
                //Config
                Double waittime = 5; int retries = 0;
                byte[] bytes = { (byte)RadioCommandTypes.ExtendedCommandMode };
                byte[] trigger = { (byte)ProtocolRCCharacters.Configmode };
                
                //Command mode
                if (!await SendBytesTriggered(bytes, trigger, waittime, retries)) return false;
                if (_response == null || _response.Length != 0) return false;

                //Set parameter
                bytes = new byte[] { paraminfo.Address, parameter };
                // The write itself is sent without waiting for an answer; the later peek is the
                // check.
                if (!SendBytes(bytes)) return false;

                //Update memory
                bytes = new byte[] { (byte)RadioCommandTypes.UpdateMemory };
                if (!await SendBytesTriggered(bytes, trigger, waittime, retries)) return false;
                if (_response == null || _response.Length != 0) return false;

                //Peek parameter
                bytes = new byte[] { (byte)RadioCommandTypes.Peek, paraminfo.Address };
                // Peek replies differ by device: RC232 and 2500 devices put the value in the
                // second byte before the trigger, and all other devices put it in the first.
                int triggerpos = 1;
                if (Parameter.Device.DeviceIsRC232) triggerpos = 2;
                else if (Parameter.Device.DeviceIsTM) triggerpos = 1;
                else if (Parameter.Device.DeviceIs2500) triggerpos = 2;
                if (!await SendBytesTriggeredPosition(bytes, trigger, triggerpos, waittime, retries)) return false;
                    
                //Evaluate result
                if (_response != null)
                {
                    if (triggerpos == 1 && _response.Length >= 1)
                    {
                        // Example: an RC232 device writing 5 returns a reply trimmed to [x, 5].
                        // triggerpos is 2 and _response[1] equals 5, so the byte is stored and
                        // Modified is cleared.
                        if (_response[0] == parameter)
                        {
                            // Parameter.Bytes is indexed by the parameter address, so it must
                            // already hold the loaded memory.
                            Parameter.Bytes[paraminfo.Address] = parameter;
                            paraminfo.Modified = false;
                            return true;
                        }
                    }
                    else if (triggerpos == 2 && _response.Length >= 2)
                    {
                        if (_response[1] == parameter)
                        {
                            Parameter.Bytes[paraminfo.Address] = parameter;
                            paraminfo.Modified = false;
                            return true;
                        }
                    }
                }
                return false;
            }
            finally
            {
                IsProgress = false;
            }
        }

        //**************************************************************
        //Setup

        private Boolean CheckConfigMemory(byte[] memorybytes)
        {
            // Returns true as soon as any known address differs between the given memory and the
            // loaded one. Both arrays are indexed by address, so each must be longer than the
            // largest address.
            foreach (byte address in Parameter.Addresses)
            {
                if (!memorybytes[address].Equals(Parameter.Bytes[address])) return true;
            }
            return false;
        }
        private async Task<Boolean> SendConfigMemory(byte[] memorybytes)
        {
            IsProgress = true;
            ProgressInfo = LngMng.GetString("ProgressSendCommandList");
            try
            {
                //Config
                Double waittime = 5; int retries = 0;
                byte[] bytes = { (byte)RadioCommandTypes.ExtendedCommandMode };
                byte[] trigger = { (byte)ProtocolRCCharacters.Configmode };

                //Command mode
                if (!await SendBytesTriggered(bytes, trigger, waittime, retries)) return false;
                if (_response == null || _response.Length != 0) return false;

                //Update parameter
                foreach (byte address in Parameter.Addresses)
                {
                    // Only differing addresses are written. A failed write stops the loop, but the
                    // memory update is still requested for what was sent.
                    if (!memorybytes[address].Equals(Parameter.Bytes[address]))
                    {
                        bytes = new byte[] { address, memorybytes[address] };
                        if (!SendBytes(bytes)) break;
                    }
                }
                // Pause after the batch of unacknowledged writes, before the device is asked to
                // store them.
                await Task.Delay(100);

                //Update memory
                bytes = new byte[] { (byte)RadioCommandTypes.UpdateMemory };
                if (!await SendBytesTriggered(bytes, trigger, waittime, retries)) return false;
                if (_response == null || _response.Length != 0) return false;

                return true; 
            }
            finally
            {
                IsProgress = false;
            }
        }

        //**************************************************************
        //Filter
        
        private Boolean UpdateFilters(RadioRegions region)
        {
            // Rebuilds Parameter.FilterItems for the region and passes the helper's success on.
            if (!RadioFilterHelper.UpdateFilterFile(Parameter.FilterItems, region)) return false;
            return true;
        }

        //**************************************************************
        //Analysis

        public async Task<Boolean> UpdateRSSI()
        {
            // Configuration mode is requested when inactive. Its result is not checked, so a
            // failed entry shows up as a failed RSSI exchange.
            if (!ConfigMode)
            {
                await SwitchConfigMode(true);
            }

            IsProgress = true;
            ProgressInfo = LngMng.GetString("ProgressPerformCommand");

            try
            {
                //Config
                Double waittime = 5; int retries = 0;
                byte[] bytes = { (byte)RadioCommandTypes.RSSI };
                byte[] trigger = { (byte)ProtocolRCCharacters.Configmode };
                // The RSSI reply is a single byte ahead of the trigger.
                const int triggerposition = 1;

                if (!await SendBytesTriggeredPosition(bytes, trigger, triggerposition, waittime, retries)) return false;
                if (_response != null && _response.Length >= 1)
                {
                    RSSIDec = _response[0];
                    // The dBm value is the raw value negated and halved in double arithmetic: raw
                    // 90 gives -45, and raw 121 gives -60.5.
                    RSSIdBm = (-RSSIDec) / 2;
                }

                return true;
            }
            finally
            {
                // Cable access leaves configuration mode after each reading. Button access stays
                // in, since re-entering would need another press.
                switch (ConfigAccessType)
                {
                    case RadioConfigAccessTypes.ConfigCable:
                        if (ConfigMode) await SwitchConfigMode(false);
                        break;
                    case  RadioConfigAccessTypes.MicroButton:
                        break;
                }

                IsProgress = false;
            }
        }

        public async Task<Boolean> SwitchTestMode(RadioTestModeTypes type)
        {
            if (!ConfigMode)
            {
                await SwitchConfigMode(true);
            }

            IsProgress = true;
            ProgressInfo = LngMng.GetString("ProgressPerformCommand");

            try
            {
                RadioSequenceTypes sequencetype = RadioSequenceTypes.None;
              
                // A type of zero means switch off, and the stored _testmodetype picks the Off
                // sequence. Any other type looks up its own On sequence.
                if (type == 0)
                {
                    //Sending sequence
                    type = _testmodetype;
                    sequencetype = RadioSequenceTypes.Off;

                    if (Parameter.TestModes.ContainsKey(type))
                    {
                        if (Parameter.TestModes[type].Sequences.ContainsKey(sequencetype))
                        {
                            // A sequence value of 255 is skipped, and nothing is sent for it.
                            if (Parameter.TestModes[type].Sequences[sequencetype].Sequence != 255)
                            {
                                RadioSequenceObject seq = Parameter.TestModes[type].Sequences[sequencetype];
                                byte[] bytes = {seq.Sequence};
                                // Prompted sequences wait for the trigger reply. Other sequences
                                // are sent and followed by a fixed 100 ms pause.
                                if (seq.Prompt)
                                {
                                    Double waittime = 5;
                                    int retries = 0;
                                    byte[] trigger = { (byte)ProtocolRCCharacters.Configmode };
                                    await SendBytesTriggered(bytes, trigger, waittime, retries);
                                }
                                else
                                {
                                    SendBytes(bytes);
                                    await Task.Delay(100);
                                }
                            }
                        }
                    }
                    
                    //Cancel
                    await CancelTestMode(false);
                }
                else
                {
                    //Sending sequence
                    sequencetype = RadioSequenceTypes.On;

                    if (Parameter.TestModes.ContainsKey(type))
                    {
                        if (Parameter.TestModes[type].Sequences.ContainsKey(sequencetype))
                        {
                            if (Parameter.TestModes[type].Sequences[sequencetype].Sequence != 255)
                            {
                                RadioSequenceObject seq = Parameter.TestModes[type].Sequences[sequencetype];
                                byte[] bytes = {seq.Sequence};
                                if (seq.Prompt)
                                {
                                    Double waittime = 5;
                                    int retries = 0;
                                    byte[] trigger = {(byte) ProtocolRCCharacters.Configmode};
                                    // With a prompt, test mode counts as active only after the
                                    // trigger arrives. Without a prompt it is set right after
                                    // sending.
                                    if (await SendBytesTriggered(bytes, trigger, waittime, retries))
                                    {
                                        TestMode = true;
                                        _testmodetype = type;
                                    }
                                }
                                else
                                {
                                    SendBytes(bytes);
                                    TestMode = true;
                                    _testmodetype = type;
                                }
                            }
                        }
                    }
                }
                // Returns true whenever no exception occurs, including when no sequence exists for
                // the type.
                return true;
            }
            finally
            {
                IsProgress = false;
            }
        }

        private async Task CancelTestMode(Boolean switchprogress)
        {
            // switchprogress is false when SwitchTestMode calls this, because that caller already
            // holds the busy flag.
            if (switchprogress)
            {
                IsProgress = true;
                ProgressInfo = LngMng.GetString("ProgressPerformCommand");
            }
            try
            {
                // The exit command is sent twice with a 100 ms gap. TestMode is then cleared
                // whatever the results, which also resets _testmodetype.
                await SwitchConfigMode(false);
                await Task.Delay(100);
                await SwitchConfigMode(false);
                TestMode = false;
            }
            finally
            {
                if(switchprogress) IsProgress = false;
            }
        }

        //**************************************************************
        //Send

        public void SwitchTerminalCommand()
        {
            ShowTerminal = !ShowTerminal;
        }
        public async Task SendTerminal(int sequence)
        {
            // Terminal text goes out as plain data, so configuration mode is left first.
            if (ConfigMode) await SwitchConfigMode(false);
            IsProgress = true;
            ProgressInfo = LngMng.GetString("ProgressPerformCommand");
            try
            {
                String str = _terminalstring;
                // Example: text "PING", sequence 7 and CRLF on sends "PING7\r\n", and sequence 0
                // adds no number. An empty text with CRLF on still sends "\r\n".
                if(sequence>0) str += sequence.ToString();
                if(_terminalcrlf) str += "\r\n";
                if (!string.IsNullOrEmpty(str)) SendString(str);
            }
            finally
            {
                IsProgress = false;
            }
        }

        public async Task StartSendTerminalRepeatedly(Boolean sequenced)
        {
            if (ConfigMode) await SwitchConfigMode(false);
            // Nothing starts for an empty text.
            if (!string.IsNullOrEmpty(TerminalString))
            {
                _terminaltokensource = new CancellationTokenSource();
                // StartNew with an async lambda is not awaited, so the loop runs on its own until
                // the token is cancelled.
                Task.Factory.StartNew(() => SendTerminalTask(sequenced, _terminaltokensource.Token));
            }
        }

        public void StopSendTerminalRepeatedly()
        {
            if (_terminaltokensource != null)
            {
                // The notification is raised here because a cancellation during Task.Delay ends
                // SendTerminalTask with an exception before its own closing notification.
                _terminaltokensource.Cancel();
                RaisePropertyChanged(() => SendTerminalRepeatedly);
            }
        }

        private async Task SendTerminalTask(Boolean sequenced, CancellationToken cancellationtoken)
        {
            await RaisePropertyChanged(() => SendTerminalRepeatedly);
            int sequence = 0;

            while (!cancellationtoken.IsCancellationRequested)
            {
                if (sequenced)
                {
                    sequence++;
                    // Sequenced numbers run from 1 to 99999 and wrap back to 1. Unsequenced sends
                    // keep 0, so no number is appended.
                    if (sequence > 99999) sequence = 1;
                }

                await SendTerminal(sequence);

                // Sends once per second.
                await Task.Delay(TimeSpan.FromSeconds(1), cancellationtoken);
            }

            await RaisePropertyChanged(() => SendTerminalRepeatedly);
        }

        //**************************************************************
        //Setup

        public Boolean OpenSetupFile()
        {
            // A result of 0 means the file was read. It is accepted only if the device decoded
            // from its bytes, using the connected device type's bytes, equals the connected
            // device. A result of 98 is also reported as success, but the setup is not marked
            // valid.
            int result = RadioSetupHelper.OpenSetupFile(Setup, Parameter);
            if (result == 0)
            {
                if (RadioDeviceHelper.Device(Setup.Device, Setup.Bytes, RadioDeviceHelper.DeviceBytes(Parameter.Device.Type)))
                {
                    if (RadioDeviceHelper.Compare(Setup.Device,Parameter.Device))
                    {
                        Config.RadioSetupDirectory = Path.GetDirectoryName(Setup.Filename);
                        Setup.Valid = true;
                        return true;
                    }
                }
            }
            else if (result == 98) return true;
            return false;
        }

        public Boolean SaveSetupFile()
        {
            switch (RadioSetupHelper.SaveSetupFile(Parameter))
            {
                case 0:
                    Config.RadioSetupDirectory = Parameter.Filename;
                    // After saving, the same file is read back into Setup.
                    RadioSetupHelper.OpenSetupFile(Setup, Parameter, Parameter.Filename);
                    return true;
                case 98:
                    return true;
                default:
                    return false;
            }
        }

        public async Task<Boolean> SendSetupFile()
        {
            // Nothing is sent when the file matches the loaded memory at every known address, and
            // this counts as success.
            if (!CheckConfigMemory(Setup.Bytes))
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgRadioConfigEqualNoSending"), null, LngMng.GetString("MsgTitleInfo"), LngMng.GetString("ButtonOk"));
                return true;
            }
            Boolean result = await SendConfigMemory(Setup.Bytes);
            // The memory is read back whatever the send result, so Parameter reflects the device
            // afterwards.
            await LoadConfigMemory();
            if(result) Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgRadioParameterUploaded"), null, LngMng.GetString("MsgTitleInfo"), LngMng.GetString("ButtonOk"));
            return result;
        }

        //**************************************************************
        //Protocol lib
        
        private Boolean SendString(String command)
        {
            // Sends over the RC protocol without waiting for a reply.
            if (!_protocol.SendString(command, ProtocolTypes.RC)) return false;
            return true;
        }
        
        private Boolean SendBytes(byte[] bytes)
        {
            if (!_protocol.SendBytes(bytes, ProtocolTypes.RC)) return false;
            return true;
        }

        private async Task<Boolean> SendBytesTriggered(byte[] bytes, byte[] trigger, Double waittime, int retries)
        {
            // When the protocol call itself fails, _response keeps its previous value. Otherwise
            // the reply is cut at the first trigger: [a, T] gives [a], and a reply of just [T]
            // gives the empty array that the extended-command steps require. A reply without the
            // trigger sets _response to null and returns false.
            if (!await _protocol.SendBytesTriggeredTask(bytes, trigger, ProtocolTypes.RC, waittime, retries, _cancellationtokensource.Token, _progress)) return false;
            _response = _protocol.Response;
            if(_response != null && _response.Length >= 1)
            {
                if (ArrayOperation.IndexOf(ref _response, trigger) > -1)
                {
                    _response = ArrayOperation.Subarray(ref _response, 0, ArrayOperation.IndexOf(ref _response, trigger));
                    return true;
                }
            }
            _response = null;
            return false;
        }

        private async Task<Boolean> SendBytesTriggeredPosition(byte[] bytes, byte[] trigger, int triggerposition, Double waittime, int retries)
        {
            if (!await _protocol.SendBytesTriggeredPositionTask(bytes, trigger, triggerposition, ProtocolTypes.RC, waittime, retries, _cancellationtokensource.Token, _progress)) return false;
            _response = _protocol.Response;
            if (_response != null && _response.Length >= 1)
            {
                // The RC helper locates the trigger at the expected position. The reply is trimmed
                // to the bytes before it, or cleared with false when the trigger is not found.
                int pos = RCProtocol.CheckResponseTriggerPosition(_protocol, _response);
                if (pos > -1)
                {
                    _response = ArrayOperation.Subarray(ref _response, 0, pos);
                    return true;
                }
            }
            _response = null;
            return false;
        }
        
        private async Task<Boolean> ToggleInterfaceModeTrigger()
        {
            // The toggle gets one second, and success requires the reply to start with the trigger
            // byte.
            Double waittime = 1; int retries = 0;
            byte[] trigger = { (byte)ProtocolRCCharacters.Configmode };
            if (!await _protocol.ToggleInterfaceModeBytesTriggeredTask(trigger, ProtocolTypes.RC, waittime, retries, _cancellationtokensource.Token, _progress)) return false;
            if (_protocol.Response != null && _protocol.Response.Length >= 1 && _protocol.Response[0].Equals((byte)ProtocolRCCharacters.Configmode)) return true;
            return false;
        }

        private async Task<Boolean> WaitForButtonPress()
        {
            IsProgress = true;
            try
            {
                Double waittime = 10;
                byte[] trigger = { (byte)ProtocolRCCharacters.Configmode };
                
                // The user must confirm first. The prompt names the Start button and the 10-second
                // wait, and cancelling returns false without listening.
                if (!await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(string.Format(LngMng.GetString("MsgRadioConfigAccessMicroButton"), LngMng.GetString("ButtonStart"), waittime), LngMng.GetString("MsgTitleInfo"), LngMng.GetString("ButtonStart"), LngMng.GetString("ButtonCancel"))) return false;
                
                if (!await _protocol.WaitBytesTriggeredTask(trigger, ProtocolTypes.RC, waittime, _cancellationtokensource.Token, _progress))
                {
                    // No alert is shown after Close has cancelled the token.
                    if (!_cancellationtokensource.IsCancellationRequested) Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgRadioConfigAccessMicroButtonFailed"), null, LngMng.GetString("MsgTitleInfo"), LngMng.GetString("ButtonOk"));
                    return false;
                }
                return true;
            }
            finally
            {
                IsProgress = false;
            }
        }

        private RadioStickTypes GetStickType(byte channel)
        {
            // Slots equal to CHANNEL_OFF are left out, so an RF channel of CHANNEL_OFF is never
            // taken for a stick channel. TQ is checked before RP, so a channel in both lists
            // counts as TQ. The same list is reused for the RP check.
            List<byte> TQChannelList = new List<byte>();
            if (RadioMelvatoChannelConstants.CHANNEL_TQ_1 != RadioMelvatoChannelConstants.CHANNEL_OFF) TQChannelList.Add(RadioMelvatoChannelConstants.CHANNEL_TQ_1);
            if (RadioMelvatoChannelConstants.CHANNEL_TQ_2 != RadioMelvatoChannelConstants.CHANNEL_OFF) TQChannelList.Add(RadioMelvatoChannelConstants.CHANNEL_TQ_2);
            if (RadioMelvatoChannelConstants.CHANNEL_TQ_3 != RadioMelvatoChannelConstants.CHANNEL_OFF) TQChannelList.Add(RadioMelvatoChannelConstants.CHANNEL_TQ_3);
            if (RadioMelvatoChannelConstants.CHANNEL_TQ_4 != RadioMelvatoChannelConstants.CHANNEL_OFF) TQChannelList.Add(RadioMelvatoChannelConstants.CHANNEL_TQ_4);
            if (RadioMelvatoChannelConstants.CHANNEL_TQ_5 != RadioMelvatoChannelConstants.CHANNEL_OFF) TQChannelList.Add(RadioMelvatoChannelConstants.CHANNEL_TQ_5);
            if (RadioMelvatoChannelConstants.CHANNEL_TQ_6 != RadioMelvatoChannelConstants.CHANNEL_OFF) TQChannelList.Add(RadioMelvatoChannelConstants.CHANNEL_TQ_6);
            if (RadioMelvatoChannelConstants.CHANNEL_TQ_7 != RadioMelvatoChannelConstants.CHANNEL_OFF) TQChannelList.Add(RadioMelvatoChannelConstants.CHANNEL_TQ_7);
            if (RadioMelvatoChannelConstants.CHANNEL_TQ_8 != RadioMelvatoChannelConstants.CHANNEL_OFF) TQChannelList.Add(RadioMelvatoChannelConstants.CHANNEL_TQ_8);
            if (TQChannelList.Contains(channel)) return RadioStickTypes.TQ;
            TQChannelList.Clear();
            
            if (RadioMelvatoChannelConstants.CHANNEL_RP_1 != RadioMelvatoChannelConstants.CHANNEL_OFF) TQChannelList.Add(RadioMelvatoChannelConstants.CHANNEL_RP_1);
            if (RadioMelvatoChannelConstants.CHANNEL_RP_2 != RadioMelvatoChannelConstants.CHANNEL_OFF) TQChannelList.Add(RadioMelvatoChannelConstants.CHANNEL_RP_2);
            if (RadioMelvatoChannelConstants.CHANNEL_RP_3 != RadioMelvatoChannelConstants.CHANNEL_OFF) TQChannelList.Add(RadioMelvatoChannelConstants.CHANNEL_RP_3);
            if (RadioMelvatoChannelConstants.CHANNEL_RP_4 != RadioMelvatoChannelConstants.CHANNEL_OFF) TQChannelList.Add(RadioMelvatoChannelConstants.CHANNEL_RP_4);
            if (RadioMelvatoChannelConstants.CHANNEL_RP_5 != RadioMelvatoChannelConstants.CHANNEL_OFF) TQChannelList.Add(RadioMelvatoChannelConstants.CHANNEL_RP_5);
            if (RadioMelvatoChannelConstants.CHANNEL_RP_6 != RadioMelvatoChannelConstants.CHANNEL_OFF) TQChannelList.Add(RadioMelvatoChannelConstants.CHANNEL_RP_6);
            if (RadioMelvatoChannelConstants.CHANNEL_RP_7 != RadioMelvatoChannelConstants.CHANNEL_OFF) TQChannelList.Add(RadioMelvatoChannelConstants.CHANNEL_RP_7);
            if (RadioMelvatoChannelConstants.CHANNEL_RP_8 != RadioMelvatoChannelConstants.CHANNEL_OFF) TQChannelList.Add(RadioMelvatoChannelConstants.CHANNEL_RP_8);
            if (TQChannelList.Contains(channel)) return RadioStickTypes.RP;

            return RadioStickTypes.None;
        }

        private void UpdateMelvatoChannels()
        {
            //Reset values
            _sommerrfchannel1 = RadioMelvatoChannelConstants.CHANNEL_OFF;
            _sommerrfchannel2 = RadioMelvatoChannelConstants.CHANNEL_OFF;
            _sommerrfchannel3 = RadioMelvatoChannelConstants.CHANNEL_OFF;
            _sommerrfchannel4 = RadioMelvatoChannelConstants.CHANNEL_OFF;
            _sommerrfchannel5 = RadioMelvatoChannelConstants.CHANNEL_OFF;
            _sommerrfchannel6 = RadioMelvatoChannelConstants.CHANNEL_OFF;
            _sommerrfchannel7 = RadioMelvatoChannelConstants.CHANNEL_OFF;
            _sommerrfchannel8 = RadioMelvatoChannelConstants.CHANNEL_OFF;
            // The reset assigns the fields directly, so it causes no RFChannel write and no
            // notification. Afterwards only the slots that match the channel change and notify
            // through their properties.
            _sommerchannel1 = false;
            _sommerchannel2 = false;
            _sommerchannel3 = false;
            _sommerchannel4 = false;
            _sommerchannel5 = false;
            _sommerchannel6 = false;
            _sommerchannel7 = false;
            _sommerchannel8 = false;

            // Any other stick type, such as Admin or None, leaves every slot at CHANNEL_OFF.
            switch (StickType)
            {
                case RadioStickTypes.TQ:
                    if (RadioMelvatoChannelConstants.CHANNEL_TQ_1 != RadioMelvatoChannelConstants.CHANNEL_OFF) _sommerrfchannel1 = RadioMelvatoChannelConstants.CHANNEL_TQ_1;
                    if (RadioMelvatoChannelConstants.CHANNEL_TQ_2 != RadioMelvatoChannelConstants.CHANNEL_OFF) _sommerrfchannel2 = RadioMelvatoChannelConstants.CHANNEL_TQ_2;
                    if (RadioMelvatoChannelConstants.CHANNEL_TQ_3 != RadioMelvatoChannelConstants.CHANNEL_OFF) _sommerrfchannel3 = RadioMelvatoChannelConstants.CHANNEL_TQ_3;
                    if (RadioMelvatoChannelConstants.CHANNEL_TQ_4 != RadioMelvatoChannelConstants.CHANNEL_OFF) _sommerrfchannel4 = RadioMelvatoChannelConstants.CHANNEL_TQ_4;
                    if (RadioMelvatoChannelConstants.CHANNEL_TQ_5 != RadioMelvatoChannelConstants.CHANNEL_OFF) _sommerrfchannel5 = RadioMelvatoChannelConstants.CHANNEL_TQ_5;
                    if (RadioMelvatoChannelConstants.CHANNEL_TQ_6 != RadioMelvatoChannelConstants.CHANNEL_OFF) _sommerrfchannel6 = RadioMelvatoChannelConstants.CHANNEL_TQ_6;
                    if (RadioMelvatoChannelConstants.CHANNEL_TQ_7 != RadioMelvatoChannelConstants.CHANNEL_OFF) _sommerrfchannel7 = RadioMelvatoChannelConstants.CHANNEL_TQ_7;
                    if (RadioMelvatoChannelConstants.CHANNEL_TQ_8 != RadioMelvatoChannelConstants.CHANNEL_OFF) _sommerrfchannel8 = RadioMelvatoChannelConstants.CHANNEL_TQ_8;
                    break;
                case RadioStickTypes.RP:
                    if (RadioMelvatoChannelConstants.CHANNEL_RP_1 != RadioMelvatoChannelConstants.CHANNEL_OFF) _sommerrfchannel1 = RadioMelvatoChannelConstants.CHANNEL_RP_1;
                    if (RadioMelvatoChannelConstants.CHANNEL_RP_2 != RadioMelvatoChannelConstants.CHANNEL_OFF) _sommerrfchannel2 = RadioMelvatoChannelConstants.CHANNEL_RP_2;
                    if (RadioMelvatoChannelConstants.CHANNEL_RP_3 != RadioMelvatoChannelConstants.CHANNEL_OFF) _sommerrfchannel3 = RadioMelvatoChannelConstants.CHANNEL_RP_3;
                    if (RadioMelvatoChannelConstants.CHANNEL_RP_4 != RadioMelvatoChannelConstants.CHANNEL_OFF) _sommerrfchannel4 = RadioMelvatoChannelConstants.CHANNEL_RP_4;
                    if (RadioMelvatoChannelConstants.CHANNEL_RP_5 != RadioMelvatoChannelConstants.CHANNEL_OFF) _sommerrfchannel5 = RadioMelvatoChannelConstants.CHANNEL_RP_5;
                    if (RadioMelvatoChannelConstants.CHANNEL_RP_6 != RadioMelvatoChannelConstants.CHANNEL_OFF) _sommerrfchannel6 = RadioMelvatoChannelConstants.CHANNEL_RP_6;
                    if (RadioMelvatoChannelConstants.CHANNEL_RP_7 != RadioMelvatoChannelConstants.CHANNEL_OFF) _sommerrfchannel7 = RadioMelvatoChannelConstants.CHANNEL_RP_7;
                    if (RadioMelvatoChannelConstants.CHANNEL_RP_8 != RadioMelvatoChannelConstants.CHANNEL_OFF) _sommerrfchannel8 = RadioMelvatoChannelConstants.CHANNEL_RP_8;
                    break;
            }

            // The Melvato properties are set here, not the fields, so a matching channel also
            // writes Parameter.RFChannel. With every slot OFF, no selection is made unless
            // RFChannel itself equals CHANNEL_OFF.
            MelvatoChannel1 = _sommerrfchannel1 == Parameter.RFChannel;
            MelvatoChannel2 = _sommerrfchannel2 == Parameter.RFChannel;
            MelvatoChannel3 = _sommerrfchannel3 == Parameter.RFChannel;
            MelvatoChannel4 = _sommerrfchannel4 == Parameter.RFChannel;
            MelvatoChannel5 = _sommerrfchannel5 == Parameter.RFChannel;
            MelvatoChannel6 = _sommerrfchannel6 == Parameter.RFChannel;
            MelvatoChannel7 = _sommerrfchannel7 == Parameter.RFChannel;
            MelvatoChannel8 = _sommerrfchannel8 == Parameter.RFChannel;

            // The RF channel values were changed through the fields, so their bindings are
            // refreshed explicitly.
            RaisePropertyChanged(() => MelvatoRFChannel1);
            RaisePropertyChanged(() => MelvatoRFChannel2);
            RaisePropertyChanged(() => MelvatoRFChannel3);
            RaisePropertyChanged(() => MelvatoRFChannel4);
            RaisePropertyChanged(() => MelvatoRFChannel5);
            RaisePropertyChanged(() => MelvatoRFChannel6);
            RaisePropertyChanged(() => MelvatoRFChannel7);
            RaisePropertyChanged(() => MelvatoRFChannel8);
        }

        public async Task ResetStick()
        {
            // Puts the stick back on its family's first channel and returns to the start. Admin
            // and None do nothing.
            switch (StickType)
            {
                case RadioStickTypes.TQ:
                    Parameter.RFChannel = RadioMelvatoChannelConstants.CHANNEL_TQ_1;
                    await SetStepAsync(AssistantSteps.RadioStartup);
                    break;
                case RadioStickTypes.RP:
                    Parameter.RFChannel = RadioMelvatoChannelConstants.CHANNEL_RP_1;
                    await SetStepAsync(AssistantSteps.RadioStartup);
                    break;
            }
        }
    }
}

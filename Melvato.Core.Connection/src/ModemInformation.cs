namespace Melvato.Core.Connection
{
    /// <summary>
    /// contains parameters for the initialisation of a modem
    /// </summary>
    public class ModemInformation : IInitPrePostParams
    {
        string _initString;
        string _dialPrefix;
        int _preInitWait;

        string _dialNumber;

        string _commandModeCommand;
        string _hangupCommand;
        int _postHangupWait;

        /// <summary>
        /// should the modem be hung up after the data session?
        /// </summary>
        bool _waitForHangup;
        /// <summary>
        /// timeout for the dialup until the device connects
        /// </summary>
        int _dialInWait;
        /// <summary>
        /// Seconds, not milliseconds; DealWithModem passes it through unchanged as its own overall
        /// timeout.
        /// </summary>
        int _generousOverallTimeoutSeconds;

        /// <summary>
        /// initialize initialisation parameters
        /// </summary>
        public ModemInformation()
        {
            // Defaults expect an AT-style modem: each command ends with a carriage return, and
            // "+++" has none because it is an escape sequence.
            _initString = "AT\r";
            _dialPrefix = "";
            // Empty by default, so DealWithModem.SetCredentials throws until a dial number is set.
            _dialNumber = "";
            _commandModeCommand = "+++";
            _hangupCommand = "ATH\r";
            // Waits are in milliseconds: 1000 before init, 500 after hangup, 60000 for the dial to
            // connect.
            _preInitWait = 1000;
            _postHangupWait = 500;
            _waitForHangup = true;
            _dialInWait = 60000;
            // Unlike the other waits this is in seconds, so 90 seconds covers the 1 s pre-wait, up
            // to 10 s for init and 60 s for dialing.
            _generousOverallTimeoutSeconds = 90;
        }

        /// <summary>
        /// AT command for the modem
        /// </summary>
        public string InitString
        {
            get { return _initString; }
            set { _initString = value; }
        }


        /// <summary>
        /// prefix to reach an additional network (often a "0")
        /// </summary>
        public string DialPrefix
        {
            get { return _dialPrefix; }
            set { _dialPrefix = value; }
        }

        /// <summary>
        /// the number to reach the destination
        /// </summary>
        public string DialNumber
        {
            get { return _dialNumber; }
            set { _dialNumber = value; }
        }

        /// <summary>
        /// modem_command to switch the modem into command mode
        /// </summary>
        public string CommandModeCommand
        {
            get { return _commandModeCommand; }
            set { _commandModeCommand = value; }
        }

        /// <summary>
        /// modem_command to terminate the data session (AT modem_command)
        /// </summary>
        public string HangupCommand
        {
            get { return _hangupCommand; }
            set { _hangupCommand = value; }
        }

        /// <summary>
        /// wait in milliseconds before sending dial up parameters
        /// </summary>
        public int PreInitWait
        {
            get { return _preInitWait; }
            set { _preInitWait = value; }
        }

        /// <summary>
        /// wait in milliseconds after sending hangup modem_command
        /// </summary>
        public int PostHangupWait
        {
            get { return _postHangupWait; }
            set { _postHangupWait = value; }
        }

        /// <summary>
        /// should the modem be hung up after the data session?
        /// </summary>
        public bool WaitForHangup
        {
            get { return _waitForHangup; }
            set { _waitForHangup = value; }
        }

        /// <summary>
        /// threshold for connecting until device connects
        /// </summary>
        public int DialInWait
        {
            get { return _dialInWait; }
            set { _dialInWait = value; }
        }

        /// <summary>
        /// overall generous timeout in seconds for all parts of dialup
        /// </summary>
        public int GenerousOverallTimeoutSeconds
        {
            get { return _generousOverallTimeoutSeconds; }
            set { _generousOverallTimeoutSeconds = value; }
        }
    }
}

/*
 * Holds one shared set of connection, IP-call and screen-state values that views bind to through
 * MvvmCross property-change notifications. The single object is created on first read of Instance,
 * and its private constructor calls Clear to set the fields to their starting values. Most setters
 * first trim or clamp the input and raise a notification only when the value differs from the
 * stored one. IsProgress, IsEnabled and several flag setters notify on every assignment.
 * BackViewModel, SettingsBackViewModel, FlagLevel and SelectedDataTransmission store values
 * without any notification, so bound views are not told when they change.
 */
using MvvmCross.ViewModels;
using System;
using System.Text.RegularExpressions;

namespace Commander.Core.Overlay.Models
{
    /// <summary>
    /// Derives from MvxNotifyPropertyChanged, which supplies the RaisePropertyChanged calls that
    /// the setters use to update bound views.
    /// </summary>
    public class OverlayObject : MvxNotifyPropertyChanged
    {
        private IMvxViewModel _backviewmodel = null;

        /// <summary>
        /// Plain stored reference: assigning it raises no notification, and Clear does not reset
        /// it.
        /// </summary>
        public IMvxViewModel BackViewModel
        {
            get { return _backviewmodel; }
            set { _backviewmodel = value; }
        }

        private IMvxViewModel _settingsbackviewmodel = null;

        public IMvxViewModel SettingsBackViewModel
        {
            get { return _settingsbackviewmodel; }
            set { _settingsbackviewmodel = value; }
        }

        private bool _internettype = true;

        public bool InternetType
        {
            get 
            {
                return _internettype; 
            }
            set
            {
                if (_internettype != value)
                {
                    _internettype = value;
                    RaisePropertyChanged(() => InternetType);
                }
            }
        }

        private string _socketaddress = "";

        public string SocketAddress
        {
            get
            {
                return _socketaddress;
            }
            set
            {
                // The equality check runs on the untrimmed input, so assigning the same over-long
                // string again passes the check, stores the same 255 characters and notifies
                // again.
                if (_socketaddress != value)
                {
                    // Longer text is cut to its first 255 characters; a 300-character address is
                    // stored as characters 0 to 254.
                    if (value.Length > 255)
                    {
                        value = value.Substring(0, 255);
                    }
                    _socketaddress = value;
                    RaisePropertyChanged(() => SocketAddress);
                }
            }
        }

        private int _socketport = 4646;

        public int SocketPort
        {
            get
            {
                return _socketport;
            }
            set
            {
                // Clamping happens after the equality check, so assigning 70000 while 65535 is
                // stored still stores 65535 and raises a notification.
                if (_socketport != value)
                {
                    // Keeps the port within 1 to 65535: 0 or -3 becomes 1, and 70000 becomes
                    // 65535.
                    if (value < 1) { value = 1; }
                    else if (value > 65535) { value = 65535; }
                    _socketport = value;
                    RaisePropertyChanged(() => SocketPort);
                }
            }
        }

        private string _ipcallserver = "mds.example";

        public string IPCallServer
        {
            get
            {
                return _ipcallserver;
            }
            set
            {
                if (_ipcallserver != value)
                {
                    if (value.Length > 255)
                    {
                        value = value.Substring(0, 255);
                    }
                    _ipcallserver = value;
                    RaisePropertyChanged(() => IPCallServer);
                }
            }
        }

        private int _ipcallport = 4646;

        public int IPCallPort
        {
            get
            {
                return _ipcallport;
            }
            set
            {
                if (_ipcallport != value)
                {
                    // Unlike SocketPort, the lower bound here is 0: -5 becomes 0 and 0 is kept.
                    if (value < 0) { value = 0; }
                    else if (value > 65535) { value = 65535; }
                    _ipcallport = value;
                    RaisePropertyChanged(() => IPCallPort);
                }
            }
        }

        private string _ipcallimsi = "";

        public string IPCallIMSI
        {
            get
            {
                return _ipcallimsi;
            }
            set
            {
                if (_ipcallimsi != value)
                {
                    if (value.Length > 255)
                    {
                        value = value.Substring(0, 255);
                    }
                    _ipcallimsi = value;
                    RaisePropertyChanged(() => IPCallIMSI);
                }
            }
        }

        private string _ipcallstationnumber = "";

        public string IPCallStationNumber
        {
            get
            {
                return _ipcallstationnumber;
            }
            set
            {
                if (_ipcallstationnumber != value)
                {
                    // Allow only letters, digits and underscores
                    Regex rgx = new Regex("[^A-Za-z0-9_]");
                    // Strips every character outside the allowed set, so "ab-12 3" becomes
                    // "ab123".
                    value = rgx.Replace(value, "");
                    // At most eight characters survive the stripping, so "123456789" becomes
                    // "12345678".
                    if (value.Length > 8)
                    {
                        value = value.Substring(0, 8);
                    }
                    int num;
                    // A purely numeric result is zero-padded to eight digits: "42" becomes
                    // "00000042". Values containing letters or an underscore fail to parse and are
                    // kept as they are, for example "AB12"; an empty result also fails to parse
                    // and is stored empty. Eight digits never exceed int range, so parsing cannot
                    // overflow.
                    if (int.TryParse(value, out num))
                    {
                        value = num.ToString("D8");
                    }

                    _ipcallstationnumber = value;
                    RaisePropertyChanged(() => IPCallStationNumber);
                }
            }
        }

        /// <summary>
        /// Backing field for IPCallMelvatoID.
        /// </summary>
        private uint _ipcallsommerid = 0;

        public uint IPCallMelvatoID
        {
            get
            {
                return _ipcallsommerid;
            }
            set
            {
                if (_ipcallsommerid != value)
                {
                    // Because the type is uint, only the upper bound changes anything: 123456789
                    // becomes 99999999, the largest eight-digit number.
                    if (value < 0) { value = 0; }
                    else if (value > 99999999) { value = 99999999; }
                    _ipcallsommerid = value;
                    RaisePropertyChanged(() => IPCallMelvatoID);
                }
            }
        }

        private bool _backbuttonvisible = true;

        public bool BackButtonVisible
        {
            get
            {
                return _backbuttonvisible;
            }
            set
            {
                if (_backbuttonvisible != value)
                {
                    _backbuttonvisible = value;
                    RaisePropertyChanged(() => BackButtonVisible);
                }
            }
        }

        private bool _homebuttonvisible = false;

        public bool HomeButtonVisible
        {
            get
            {
                return _homebuttonvisible;
            }
            set
            {
                if (_homebuttonvisible != value)
                {
                    _homebuttonvisible = value;
                    RaisePropertyChanged(() => HomeButtonVisible);
                }
            }
        }

        private bool _isprogress = false;

        public bool IsProgress
        {
            get
            {
                return _isprogress;
            }
            set
            {
                // No equality check: every assignment notifies, including IsEnabledOrProgress,
                // whose getter reads this field.
                _isprogress = value;
                RaisePropertyChanged(() => IsProgress);
                RaisePropertyChanged(() => IsEnabledOrProgress);
            }
        }

        private bool _isenabled = true;

        public bool IsEnabled
        {
            get
            {
                return _isenabled;
            }
            set
            {
                // Notifies on every assignment, and also for IsEnabledOrProgress, which depends on
                // this field.
                _isenabled = value;
                RaisePropertyChanged(() => IsEnabled);
                RaisePropertyChanged(() => IsEnabledOrProgress);
            }
        }

        /// <summary>
        /// Has no setter of its own and relies on the IsEnabled and IsProgress setters to announce
        /// its changes. It is true only when enabled and not in progress; enabled true with
        /// progress true gives false.
        /// </summary>
        public bool IsEnabledOrProgress
        {
            get
            {
                return _isenabled && !_isprogress;
            }
        }

        private bool _flagmeasurementintervalsadvancedsettings = false;

        public bool FlagMeasurementIntervalsAdvancedSettings
        {
            get { return _flagmeasurementintervalsadvancedsettings; }
            // Notifies on every assignment, even when the value is unchanged.
            set { _flagmeasurementintervalsadvancedsettings = value; RaisePropertyChanged(() => FlagMeasurementIntervalsAdvancedSettings); }
        }

        private bool _flagstorageintervalsadvancedsettings = false;

        public bool FlagStorageIntervalsAdvancedSettings
        {
            get { return _flagstorageintervalsadvancedsettings; }
            set { _flagstorageintervalsadvancedsettings = value; RaisePropertyChanged(() => FlagStorageIntervalsAdvancedSettings); }
        }

        private bool _flagmodemipcalladvancedsettings = false;

        public bool FlagModemIPCallAdvancedSettings
        {
            get { return _flagmodemipcalladvancedsettings; }
            set { _flagmodemipcalladvancedsettings = value; RaisePropertyChanged(() => FlagModemIPCallAdvancedSettings); }
        }

        private bool _flagsetupadvanced = false;

        public bool FlagSetupAdvanced
        {
            get { return _flagsetupadvanced; }
            // Unlike the three advanced-settings flags above, this one notifies only on a real
            // change.
            set
            {
                if (_flagsetupadvanced != value)
                {
                    _flagsetupadvanced = value;
                    RaisePropertyChanged(() => FlagSetupAdvanced);
                }
            }
        }

        private bool _flagconnectiondeviceinfocollapsed = false;

        public bool FlagConnectionDeviceInfoCollapsed
        {
            get { return _flagconnectiondeviceinfocollapsed; }
            set
            {
                if (_flagconnectiondeviceinfocollapsed != value)
                {
                    _flagconnectiondeviceinfocollapsed = value;
                    RaisePropertyChanged(() => FlagConnectionDeviceInfoCollapsed);
                }
            }
        }

        private bool _flagdirectpath = false;

        public bool FlagDirectPath
        {
            get { return _flagdirectpath; }
            // Notifies on every assignment and is not reset by Clear, so it keeps its initializer
            // value of false.
            set { _flagdirectpath = value; RaisePropertyChanged(() => FlagDirectPath); }
        }

        private bool _flagloading = false;

        public bool FlagLoading
        {
            get { return _flagloading; }
            set { _flagloading = value; RaisePropertyChanged(() => FlagLoading); }
        }

        private byte _flaglevel = 0;

        public byte FlagLevel
        {
            get { return _flaglevel; }
            // Stores the byte without raising a notification, so bound views are not updated when
            // it changes.
            set { _flaglevel = value; }
        }

        /// <summary>
        /// Starts at -1, the value Clear also restores.
        /// </summary>
        private int _selecteddatatransmission = -1;

        public int SelectedDataTransmission
        {
            get
            {
                return _selecteddatatransmission;
            }
            set
            {
                // No notification is raised, so views bound to this property see only the value
                // present when they first read it.
                _selecteddatatransmission = value; 
            }
        }

        /// <summary>
        /// Holds the one shared instance, which Instance creates on first access.
        /// </summary>
        private static OverlayObject instance;

        /// <summary>
        /// Private, so the only way to obtain an object is through Instance.
        /// </summary>
        private OverlayObject() 
        {
            Clear();
        }

        public static OverlayObject Instance
        {
            get
            {
                // The first read creates the instance; every later read returns that same object.
                if (instance == null)
                {
                    instance = new OverlayObject();
                }

                return instance;
            }
        }

        /// <summary>
        /// Writes the backing fields directly, bypassing the setters, so no clamping runs and no
        /// notifications are raised. It runs only from the constructor and leaves InternetType,
        /// both back view models, BackButtonVisible, HomeButtonVisible, IsProgress, IsEnabled and
        /// FlagDirectPath at their field initializers.
        /// </summary>
        private void Clear()
        {
            // These values repeat the field initializers, so a change to one default has to be
            // made in both places to stay consistent.
            _socketaddress = "";
            _socketport = 4646;
            _ipcallserver = "mds.example";
            _ipcallport = 4646;
            _ipcallimsi = "";
            _ipcallstationnumber = "";
            _ipcallsommerid = 0;
            _flagmeasurementintervalsadvancedsettings = false;
            _flagstorageintervalsadvancedsettings = false;
            _flagmodemipcalladvancedsettings = false;
            _flagsetupadvanced = false;
            _flagconnectiondeviceinfocollapsed = false;
            _flagloading = false;
            _flaglevel = 0;
            _selecteddatatransmission = -1;
        }
    }
}

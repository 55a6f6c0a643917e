/*
 * Holds the editable settings of one connection (serial line, Bluetooth, IP call, socket, modem
 * and radio values) as a bindable MvvmCross model. Most tracked setters first sanitize, truncate
 * or clamp the incoming value, then set the overall Modified flag together with a per-field flag,
 * and raise change notifications for the property and for any paired Selected* key/value property
 * that a picker binds to. Setting Modified back to false resets every per-field flag, and Save
 * does exactly that after the XML writer returns zero. Load and Save hand the object to the XML
 * helper classes, CopyFrom transfers values through the same setters so their rules apply, and the
 * option dictionaries are shared singletons refreshed by UpdateLists and UpdatePortsList.
 */
namespace Commander.Core.Connections.Models
{
    using Commander.Core.Base.Helpers.Mediators;

    using Commander.Core.Lng;

    using Commander.Core.Connections.Converters;
    using Commander.Core.Connections.Helper.Constants;
    using Commander.Core.Connections.Helper.Lists;
    using Commander.Core.Connections.Helper.Xml;

    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using Commander.Core.Connection.Helper.Constants;

    using Melvato.Core.Logging;
    using Melvato.Core.Common.Helpers.Mediators;
    using Melvato.Core.Common.Helpers.Values;
    using MvvmCross.Commands;

    using System.IO;
    using MvvmCross;
    using Melvato.Core.Common.Services;
    using MvvmCross.ViewModels;

    /// <summary>
    /// RaisePropertyChanged and RaiseAllPropertiesChanged come from the MvxNotifyPropertyChanged
    /// base, so every setter below notifies bindings through it.
    /// </summary>
    public class ConnectionParamObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Shared language manager; the indexer and the error alert in Save both read their
        /// localized texts from it.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        /// <summary>
        /// Public field with a fresh Guid per instance. CopyFrom overwrites it with the source's
        /// ID, and Save publishes it as the list's DefaultID when this connection becomes the
        /// default.
        /// </summary>
        public Guid ID = Guid.NewGuid();

        private string _label = "";
        /// <summary>
        /// The equality guard compares the raw input with the stored label, so sanitizing happens
        /// only when the raw text differs from the stored one.
        /// </summary>
        public string Label
        {
            get { return this._label; }
            set 
            {
                if (this._label != value)
                {
                    // Removes every character outside the class: ASCII letters, digits, spaces and
                    // a few punctuation marks. For example "Site #1" is stored as "Site 1", and
                    // only then is the result cut to LABEL_MAXLENGTH.
                    Regex rgx = new Regex("[^A-Za-z0-9-_ ()]");
                    value = rgx.Replace(value, "");
                    if (value.Length > ConnectionConstants.LABEL_MAXLENGTH)
                        value = value.Substring(0, ConnectionConstants.LABEL_MAXLENGTH);
                    this._label = value;
                    // Modified is set before LabelModified. Setting Modified to true never clears
                    // anything, so LabelModified stays true afterwards.
                    this.Modified = true;
                    this.LabelModified = true;
                    RaisePropertyChanged(() => this.Label);
                }
            }
        }

        private bool _labelmodified;
        /// <summary>
        /// Per-field dirty flag. It has no equality guard and always notifies, and it is reset only
        /// when Modified goes from true to false or when CopyFrom assigns it directly.
        /// </summary>
        public bool LabelModified 
        { 
            get 
            {
                return this._labelmodified; 
            }
            set 
            { 
                this._labelmodified = value;
                RaisePropertyChanged(() => this.LabelModified);
            } 
        }

        public string Version = "1.0.2";


        private ConnectionType _type = ConnectionType.None;
        /// <summary>
        /// Unlike most setters, the notifications below fire even when the value is unchanged, so
        /// SelectedType is re-read by bindings on every assignment.
        /// </summary>
        public ConnectionType Type
        {
            get { return this._type; }
            set 
            {
                if (this._type != value)
                {
                    this._type = value;
                    this.Modified = true;
                    this.TypeModified = true;
                }
                RaisePropertyChanged(() => this.Type);
                // SelectedType is derived from _type, so it has to be announced with every Type
                // change or a bound picker keeps showing the old entry.
                RaisePropertyChanged(() => this.SelectedType);
            }
        }

        private bool _typemodified;
        public bool TypeModified 
        { 
            get 
            {
                return this._typemodified; 
            }
            set 
            { 
                this._typemodified = value;
                RaisePropertyChanged(() => this.TypeModified);
            } 
        }
        


        private bool _default = false;
        /// <summary>
        /// Marks the connection as the default candidate. Save only pushes this object's ID into
        /// the list's DefaultID when both Default and DefaultModified are true.
        /// </summary>
        public bool Default
        {
            get { return this._default; }
            set 
            {
                if (this._default != value)
                {
                    this._default = value;
                    this.Modified = true;
                    this.DefaultModified = true;
                    RaisePropertyChanged(() => this.Default);
                }
            }
        }

        private bool _defaultmodified;
        public bool DefaultModified
        {
            get
            {
                return this._defaultmodified;
            }
            set
            {
                this._defaultmodified = value;
                RaisePropertyChanged(() => this.DefaultModified);
            }
        }


        private string _filename;
        /// <summary>
        /// Plain property with no notification and no dirty flag. Save uses only its file-name part
        /// in the invalid-name alert.
        /// </summary>
        public string FileName
        {
            get { return this._filename; }
            set { this._filename = value; }
        }

        private bool _modified = false;
        /// <summary>
        /// Master dirty flag. Going from true to false clears every per-field flag listed below,
        /// while going to true leaves them alone.
        /// </summary>
        public bool Modified
        {
            get { return this._modified; }
            set
            {
                // Because of this guard, assigning false when Modified is already false does not
                // clear per-field flags that were set directly, for example by CopyFrom.
                if (this._modified != value)
                {
                    this._modified = value;


                    // Resetting the per-field flags here is what lets a successful Save mark the
                    // whole object clean in a single assignment.
                    if (!this._modified)
                    {
                        this.LabelModified = false;
                        this.TypeModified = false;
                        this.DefaultModified = false;
                        this.PortModified = false;
                        this.BaudRateModified = false;
                        this.RTSCTSModified = false;
                        this.XonXoffModified = false;
                        this.ParityStopBitsModified = false;
                        this.IPCallServerModified = false;
                        this.IPCallPortModified = false;
                        this.IPCallWaitTimeModified = false;
                        this.SocketWaitTimeModified = false;
                        this.ModemInitModified = false;
                        this.ModemPrefixModified = false;
                        this.ModemConfigModified = false;
                        this.RadioWaitTimeModified = false;
                        this.DataTransferModeModified = false;
                    }

                    RaisePropertyChanged(() => this.Modified);
                }
            }
        }

        private byte _port = ConnectionConstants.PORT_DEFAULT;
        /// <summary>
        /// The equality check runs on the raw value before clamping, so an out-of-range value that
        /// clamps to the current port still marks the object modified and notifies.
        /// </summary>
        public byte Port
        {
            get { return this._port; }
            set
            {
                if (this._port != value)
                {
                    // Clamps into PORT_MINIMUM..PORT_MAXIMUM; a value below the minimum becomes
                    // the minimum and one above the maximum becomes the maximum.
                    if (value < ConnectionConstants.PORT_MINIMUM)
                        value = ConnectionConstants.PORT_MINIMUM;
                    else if (value > ConnectionConstants.PORT_MAXIMUM)
                        value = ConnectionConstants.PORT_MAXIMUM;
                    this._port = value;
                    this.Modified = true;
                    this.PortModified = true;

                    RaisePropertyChanged(() => this.Port);
                    // SelectedPort is rebuilt from _port, so the picker binding needs this extra
                    // notification.
                    RaisePropertyChanged(() => this.SelectedPort);
                }
            }
        }

        private bool _portmodified;
        public bool PortModified
        {
            get
            {
                return this._portmodified;
            }
            set
            {
                this._portmodified = value;
                RaisePropertyChanged(() => this.PortModified);
            }
        }

        private int _baudrate = ConnectionConstants.BAUDRATE_DEFAULT;
        /// <summary>
        /// Only baud rates that are keys of BaudRatesList are accepted; any other value leaves the
        /// stored rate, Modified and BaudRateModified unchanged.
        /// </summary>
        public int BaudRate
        {
            get { return this._baudrate; }
            set
            {
                if (this._baudrate != value)
                {
                    // Validation is against the shared BaudRatesList singleton, not
                    // RadioBaudRatesList, so a rate found only in the radio list is rejected here.
                    if (this.BaudRatesList.ContainsKey(value))
                    {
                        this._baudrate = value;
                        this.Modified = true;
                        this.BaudRateModified = true;
                    }

                    // These notifications fire even when the value was rejected, so a bound
                    // control that pushed an unlisted rate re-reads and shows the stored one
                    // again.
                    RaisePropertyChanged(() => this.BaudRate);
                    RaisePropertyChanged(() => this.SelectedBaudRate);
                }
            }
        }

        private bool _baudratemodified;
        public bool BaudRateModified
        {
            get
            {
                return this._baudratemodified;
            }
            set
            {
                this._baudratemodified = value;
                RaisePropertyChanged(() => this.BaudRateModified);
            }
        }

        private bool _rtscts = false;
        /// <summary>
        /// Boolean flags like this one and XonXoff follow the plain pattern: when the value
        /// changes, the value, Modified and the per-field flag are set, then the property notifies.
        /// </summary>
        public bool RTSCTS
        {
            get { return this._rtscts; }
            set
            {
                if (this._rtscts != value)
                {
                    this._rtscts = value;
                    this.Modified = true;
                    this.RTSCTSModified = true;

                    RaisePropertyChanged(() => this.RTSCTS);
                }
            }
        }

        private bool _rtsctsmodified;
        public bool RTSCTSModified
        {
            get
            {
                return this._rtsctsmodified;
            }
            set
            {
                this._rtsctsmodified = value;
                RaisePropertyChanged(() => this.RTSCTSModified);
            }
        }

        private bool _xonxoff = false;
        public bool XonXoff
        {
            get { return this._xonxoff; }
            set
            {
                if (this._xonxoff != value)
                {
                    this._xonxoff = value;
                    this.Modified = true;
                    this.XonXoffModified = true;

                    RaisePropertyChanged(() => this.XonXoff);
                }
            }
        }

        private bool _xonxoffmodified;
        public bool XonXoffModified
        {
            get
            {
                return this._xonxoffmodified;
            }
            set
            {
                this._xonxoffmodified = value;
                RaisePropertyChanged(() => this.XonXoffModified);
            }
        }

        private ConnectionParityStopBits _paritystopbits = ConnectionParityStopBits.NoParityOneStopBit;
        /// <summary>
        /// The enum value is stored as given, without any check against ParityStopBitsList.
        /// </summary>
        public ConnectionParityStopBits ParityStopBits
        {
            get { return this._paritystopbits; }
            set
            {
                if (this._paritystopbits != value)
                {
                    this._paritystopbits = value;
                    this.Modified = true;
                    this.ParityStopBitsModified = true;

                    RaisePropertyChanged(() => this.ParityStopBits);
                    // Announces the derived picker pair as well; its setter raises the pair once
                    // more on its own.
                    RaisePropertyChanged(() => this.SelectedParityStopBits);
                }
            }
        }

        private bool _paritystopbitsmodified;
        public bool ParityStopBitsModified
        {
            get
            {
                return this._paritystopbitsmodified;
            }
            set
            {
                this._paritystopbitsmodified = value;
                RaisePropertyChanged(() => this.ParityStopBitsModified);
            }
        }

        private BluetoothTypes _bluetoothtype = BluetoothTypes.Bluetooth;
        /// <summary>
        /// No equality guard and no per-field flag: every assignment, even of the same value, sets
        /// Modified to true and notifies.
        /// </summary>
        public BluetoothTypes BluetoothType
        {
            get { return this._bluetoothtype; }
            set
            {
                this._bluetoothtype = value;
                this.Modified = true;

                RaisePropertyChanged(() => this.BluetoothType);
            }
        }

        private string _bluetoothdevicename = "";
        /// <summary>
        /// The Bluetooth name, address and pin setters only store and notify. They never touch
        /// Modified, so editing them alone does not make the object dirty.
        /// </summary>
        public string BluetoothDeviceName
        {
            get { return this._bluetoothdevicename; }
            set
            {
                this._bluetoothdevicename = value;

                RaisePropertyChanged(() => this.BluetoothDeviceName);
            }
        }

        private string _bluetoothaddress = "";
        public string BluetoothAddress
        {
            get { return this._bluetoothaddress; }
            set
            {
                this._bluetoothaddress = value;

                RaisePropertyChanged(() => this.BluetoothAddress);
            }
        }

        private string _bluetoothpin = "";
        public string BluetoothPin
        {
            get { return this._bluetoothpin; }
            set
            {
                this._bluetoothpin = value;

                RaisePropertyChanged(() => this.BluetoothPin);
            }
        }

        private string _ipcallserver = "callserver.example";
        /// <summary>
        /// Only a length limit is applied here; the text is cut to IPCALL_SERVER_MAXLENGTH
        /// characters and not otherwise checked.
        /// </summary>
        public string IPCallServer
        {
            get { return this._ipcallserver; }
            set
            {
                if (this._ipcallserver != value)
                {
                    if (value.Length > ConnectionConstants.IPCALL_SERVER_MAXLENGTH)
                        value = value.Substring(0, ConnectionConstants.IPCALL_SERVER_MAXLENGTH);
                    this._ipcallserver = value;
                    this.Modified = true;
                    this.IPCallServerModified = true;

                    RaisePropertyChanged(() => this.IPCallServer);
                }
            }
        }

        private bool _ipcallservermodified;
        public bool IPCallServerModified
        {
            get
            {
                return this._ipcallservermodified;
            }
            set
            {
                this._ipcallservermodified = value;
                RaisePropertyChanged(() => this.IPCallServerModified);
            }
        }

        private int _ipcallport = ConnectionConstants.IPCALL_PORT_DEFAULT;
        /// <summary>
        /// Exposed as a string for text-box binding but stored as an int. The getter always returns
        /// the decimal form of the stored, clamped number.
        /// </summary>
        public string IPCallPort
        {
            get { return _ipcallport.ToString(); }
            set
            {
                // The text is converted with ValueHelper.StringToInt, with IPCALL_PORT_DEFAULT
                // passed as the fallback argument. The comparison on the next line uses that
                // converted value before any clamping.
                int _ipcallport_ = ValueHelper.StringToInt(value, ConnectionConstants.IPCALL_PORT_DEFAULT);
                if (this._ipcallport != _ipcallport_)
                {
                    // The converted number is clamped into
                    // IPCALL_PORT_MINIMUM..IPCALL_PORT_MAXIMUM before it is stored.
                    if (_ipcallport_ < ConnectionConstants.IPCALL_PORT_MINIMUM)
                        _ipcallport_ = ConnectionConstants.IPCALL_PORT_MINIMUM;
                    else if (_ipcallport_ > ConnectionConstants.IPCALL_PORT_MAXIMUM)
                        _ipcallport_ = ConnectionConstants.IPCALL_PORT_MAXIMUM;
                    this._ipcallport = _ipcallport_;
                    this.Modified = true;
                    this.IPCallPortModified = true;

                    RaisePropertyChanged(() => this.IPCallPort);
                }
            }
        }

        private bool _ipcallportmodified;
        public bool IPCallPortModified
        {
            get
            {
                return this._ipcallportmodified;
            }
            set
            {
                this._ipcallportmodified = value;
                RaisePropertyChanged(() => this.IPCallPortModified);
            }
        }

        private int _ipcallwaittime = ConnectionConstants.IPCALL_WAITTIME_DEFAULT;
        /// <summary>
        /// Clamped into the IPCALL_WAITTIME range. The Seek companion is notified too, because it
        /// is derived from the same field.
        /// </summary>
        public int IPCallWaitTime
        {
            get { return this._ipcallwaittime; }
            set
            {
                if (this._ipcallwaittime != value)
                {
                    if (value < ConnectionConstants.IPCALL_WAITTIME_MINIMUM)
                        value = ConnectionConstants.IPCALL_WAITTIME_MINIMUM;
                    else if (value > ConnectionConstants.IPCALL_WAITTIME_MAXIMUM)
                        value = ConnectionConstants.IPCALL_WAITTIME_MAXIMUM;
                    this._ipcallwaittime = value;
                    this.Modified = true;
                    this.IPCallWaitTimeModified = true;

                    RaisePropertyChanged(() => this.IPCallWaitTime);
                    RaisePropertyChanged(() => this.IPCallWaitTimeSeek);
                }
            }
        }

        /// <summary>
        /// Offset view of IPCallWaitTime, shifted by 5. A stored wait time of 30 reads as 25, and
        /// writing 25 stores 30 through IPCallWaitTime, so that setter's clamping and dirty flags
        /// still apply.
        /// </summary>
        public int IPCallWaitTimeSeek
        {
            get { return this._ipcallwaittime - 5; }
            set
            {
                // The comparison adds the offset back first, so writing the value the getter
                // already returns is a no-op.
                if (this._ipcallwaittime != value + 5)
                    IPCallWaitTime = value + 5;
            }
        }

        private bool _ipcallwaittimemodified;
        public bool IPCallWaitTimeModified
        {
            get
            {
                return this._ipcallwaittimemodified;
            }
            set
            {
                this._ipcallwaittimemodified = value;
                RaisePropertyChanged(() => this.IPCallWaitTimeModified);
            }
        }

        /// <summary>
        /// Station number text; changes here notify but leave Modified and every per-field flag
        /// untouched.
        /// </summary>
        private string _ipcallstationnumber = "";
        public string IPCallStationNumber
        {
            get { return this._ipcallstationnumber; }
            set
            {
                if (this._ipcallstationnumber != value)
                {
                    // Only ASCII letters, digits and underscore survive. Because the minus sign is
                    // stripped, a numeric result can never be negative.
                    Regex rgx = new Regex("[^A-Za-z0-9_]");
                    value = rgx.Replace(value, "");
                    if (value.Length > ConnectionConstants.STATIONNUMBER_MAXLENGTH)
                        value = value.Substring(0, ConnectionConstants.STATIONNUMBER_MAXLENGTH);
                    Int32 intvalue;
                    // If the cleaned text parses as an Int32, it is rewritten zero-padded to at
                    // least eight digits, so "123" becomes "00000123". Padding happens after
                    // truncation, and longer numbers keep all their digits.
                    if (Int32.TryParse(value, out intvalue))
                        value = intvalue.ToString("D8");
                    this._ipcallstationnumber = value;

                    RaisePropertyChanged(() => this.IPCallStationNumber);
                }
            }
        }

        private uint _ipcallsommerid = ConnectionConstants.SOMMERID_DEFAULT;
        /// <summary>
        /// Clamped into SOMMERID_MINIMUM..SOMMERID_MAXIMUM using a uint comparison. Like the
        /// station number, it does not mark the object modified.
        /// </summary>
        public uint IPCallMelvatoID
        {
            get { return this._ipcallsommerid; }
            set
            {
                if (this._ipcallsommerid != value)
                {
                    if (value < ConnectionConstants.SOMMERID_MINIMUM)
                        value = ConnectionConstants.SOMMERID_MINIMUM;
                    else if (value > ConnectionConstants.SOMMERID_MAXIMUM)
                        value = ConnectionConstants.SOMMERID_MAXIMUM;
                    this._ipcallsommerid = value;

                    RaisePropertyChanged(() => this.IPCallMelvatoID);
                }
            }
        }

        private string _ipcallimsi = "";
        /// <summary>
        /// Truncated to IPCALLIMSI_MAXLENGTH only. It does not mark the object modified.
        /// </summary>
        public string IPCallIMSI
        {
            get { return this._ipcallimsi; }
            set
            {
                if (this._ipcallimsi != value)
                {
                    if (value.Length > ConnectionConstants.IPCALLIMSI_MAXLENGTH)
                        value = value.Substring(0, ConnectionConstants.IPCALLIMSI_MAXLENGTH);
                    this._ipcallimsi = value;

                    RaisePropertyChanged(() => this.IPCallIMSI);
                }
            }
        }

        private string _socketaddress = "";
        /// <summary>
        /// Truncated to SOCKET_ADDRESS_MAXLENGTH. It does not mark the object modified, and Clear
        /// resets it to empty.
        /// </summary>
        public string SocketAddress
        {
            get { return this._socketaddress; }
            set
            {
                if (this._socketaddress != value)
                {
                    if (value.Length > ConnectionConstants.SOCKET_ADDRESS_MAXLENGTH)
                        value = value.Substring(0, ConnectionConstants.SOCKET_ADDRESS_MAXLENGTH);
                    this._socketaddress = value;

                    RaisePropertyChanged(() => this.SocketAddress);
                }
            }
        }

        private int _socketport = ConnectionConstants.SOCKET_PORT_DEFAULT;
        /// <summary>
        /// Same string-to-int conversion and clamping as IPCallPort, but a change here does not set
        /// Modified or any per-field flag.
        /// </summary>
        public string SocketPort
        {
            get { return _socketport.ToString(); }
            set
            {
                int _socketport_ = ValueHelper.StringToInt(value, ConnectionConstants.SOCKET_PORT_DEFAULT);
                if (this._socketport != _socketport_)
                {
                    if (_socketport_ < ConnectionConstants.SOCKET_PORT_MINIMUM)
                        _socketport_ = ConnectionConstants.SOCKET_PORT_MINIMUM;
                    else if (_socketport_ > ConnectionConstants.SOCKET_PORT_MAXIMUM)
                        _socketport_ = ConnectionConstants.SOCKET_PORT_MAXIMUM;
                    this._socketport = _socketport_;

                    RaisePropertyChanged(() => this.SocketPort);
                }
            }
        }

        private int _socketwaittime = ConnectionConstants.SOCKET_WAITTIME_DEFAULT;
        /// <summary>
        /// Clamped into the SOCKET_WAITTIME range and tracked by SocketWaitTimeModified.
        /// SocketWaitTimeSeek is notified because it reads the same field.
        /// </summary>
        public int SocketWaitTime
        {
            get { return this._socketwaittime; }
            set
            {
                if (this._socketwaittime != value)
                {
                    if (value < ConnectionConstants.SOCKET_WAITTIME_MINIMUM)
                        value = ConnectionConstants.SOCKET_WAITTIME_MINIMUM;
                    else if (value > ConnectionConstants.SOCKET_WAITTIME_MAXIMUM)
                        value = ConnectionConstants.SOCKET_WAITTIME_MAXIMUM;
                    this._socketwaittime = value;
                    this.Modified = true;
                    this.SocketWaitTimeModified = true;

                    RaisePropertyChanged(() => this.SocketWaitTime);
                    RaisePropertyChanged(() => this.SocketWaitTimeSeek);
                }
            }
        }

        /// <summary>
        /// Same offset of 5 as IPCallWaitTimeSeek: a stored 20 reads as 15, and writing 15 stores
        /// 20 through SocketWaitTime.
        /// </summary>
        public int SocketWaitTimeSeek
        {
            get { return this._socketwaittime - 5; }
            set
            {
                if (this._socketwaittime != value + 5)
                    SocketWaitTime = value + 5;
            }
        }

        private bool _socketwaittimemodified;
        public bool SocketWaitTimeModified
        {
            get
            {
                return this._socketwaittimemodified;
            }
            set
            {
                this._socketwaittimemodified = value;
                RaisePropertyChanged(() => this.SocketWaitTimeModified);
            }
        }

        private string _modeminit = "";
        /// <summary>
        /// The three modem strings follow the same rule: truncate to their own MAXLENGTH constant,
        /// then set Modified and the matching per-field flag.
        /// </summary>
        public string ModemInit
        {
            get { return this._modeminit; }
            set
            {
                if (this._modeminit != value)
                {
                    if (value.Length > ConnectionConstants.MODEM_INIT_MAXLENGTH)
                        value = value.Substring(0, ConnectionConstants.MODEM_INIT_MAXLENGTH);
                    this._modeminit = value;
                    this.Modified = true;
                    this.ModemInitModified = true;

                    RaisePropertyChanged(() => this.ModemInit);
                }
            }
        }

        private bool _modeminitmodified;
        public bool ModemInitModified
        {
            get
            {
                return this._modeminitmodified;
            }
            set
            {
                this._modeminitmodified = value;
                RaisePropertyChanged(() => this.ModemInitModified);
            }
        }

        private string _modemprefix = "";
        public string ModemPrefix
        {
            get { return this._modemprefix; }
            set
            {
                if (this._modemprefix != value)
                {
                    if (value.Length > ConnectionConstants.MODEM_PREFIX_MAXLENGTH)
                        value = value.Substring(0, ConnectionConstants.MODEM_PREFIX_MAXLENGTH);
                    this._modemprefix = value;
                    this.Modified = true;
                    this.ModemPrefixModified = true;

                    RaisePropertyChanged(() => this.ModemPrefix);
                }
            }
        }

        private bool _modemprefixmodified;
        public bool ModemPrefixModified
        {
            get
            {
                return this._modemprefixmodified;
            }
            set
            {
                this._modemprefixmodified = value;
                RaisePropertyChanged(() => this.ModemPrefixModified);
            }
        }

        private string _modemconfig = "";
        public string ModemConfig
        {
            get { return this._modemconfig; }
            set
            {
                if (this._modemconfig != value)
                {
                    if (value.Length > ConnectionConstants.MODEM_CONFIG_MAXLENGTH)
                        value = value.Substring(0, ConnectionConstants.MODEM_CONFIG_MAXLENGTH);
                    this._modemconfig = value;
                    this.Modified = true;
                    this.ModemConfigModified = true;

                    RaisePropertyChanged(() => this.ModemConfig);
                }
            }
        }

        private bool _modemconfigmodified;
        public bool ModemConfigModified
        {
            get
            {
                return this._modemconfigmodified;
            }
            set
            {
                this._modemconfigmodified = value;
                RaisePropertyChanged(() => this.ModemConfigModified);
            }
        }

        /// <summary>
        /// Clamped into the RADIO_WAITTIME range. Both RadioWaitTime and its Seek view are
        /// announced after a change.
        /// </summary>
        private int _radiowaittime = ConnectionConstants.RADIO_WAITTIME_DEFAULT;
        public int RadioWaitTime
        {
            get { return this._radiowaittime; }
            set
            {
                if (this._radiowaittime != value)
                {
                    if (value < ConnectionConstants.RADIO_WAITTIME_MINIMUM)
                        value = ConnectionConstants.RADIO_WAITTIME_MINIMUM;
                    else if (value > ConnectionConstants.RADIO_WAITTIME_MAXIMUM)
                        value = ConnectionConstants.RADIO_WAITTIME_MAXIMUM;
                    this._radiowaittime = value;
                    this.Modified = true;
                    this.RadioWaitTimeModified = true;

                    RaisePropertyChanged(() => this.RadioWaitTime);
                    RaisePropertyChanged(() => this.RadioWaitTimeSeek);
                }
            }
        }

        /// <summary>
        /// Offset view of RadioWaitTime by 5; writes go through RadioWaitTime so its clamping still
        /// applies.
        /// </summary>
        public int RadioWaitTimeSeek
        {
            get { return this._radiowaittime - 5; }
            set
            {
                if (this._radiowaittime != value + 5)
                    RadioWaitTime = value + 5;
            }
        }

        private bool _radiowaittimemodified;
        public bool RadioWaitTimeModified
        {
            get
            {
                return this._radiowaittimemodified;
            }
            set
            {
                this._radiowaittimemodified = value;
                RaisePropertyChanged(() => this.RadioWaitTimeModified);
            }
        }

        private ConnectionDataTransferMode _datatransfermode = ConnectionDataTransferMode.Streaming;
        /// <summary>
        /// Stored without validation. SelectedDataTransferMode is announced as well, because the
        /// picker pair is derived from this field.
        /// </summary>
        public ConnectionDataTransferMode DataTransferMode
        {
            get { return this._datatransfermode; }
            set
            {
                if (this._datatransfermode != value)
                {
                    this._datatransfermode = value;
                    this.Modified = true;
                    this.DataTransferModeModified = true;

                    RaisePropertyChanged(() => this.DataTransferMode);
                    RaisePropertyChanged(() => this.SelectedDataTransferMode);
                }
            }
        }

        private bool _datatransfermodemodified;
        public bool DataTransferModeModified
        {
            get
            {
                return this._datatransfermodemodified;
            }
            set
            {
                this._datatransfermodemodified = value;
                RaisePropertyChanged(() => this.DataTransferModeModified);
            }
        }

        /// <summary>
        /// Lets bindings fetch localized text by key directly from this object; each read goes to
        /// LanguageMng.GetString and nothing is cached.
        /// </summary>
        public string this[string index]
        {
            get
            {
                return LngMng.GetString(index);
            }
        }

        /// <summary>
        /// Writes backing fields directly, so no change notifications fire and Modified and the
        /// per-field flags stay as they were. Bound views will not see these resets until something
        /// raises the properties again.
        /// </summary>
        public void Clear()
        {
            _bluetoothtype = BluetoothTypes.Bluetooth;
            _bluetoothdevicename = "";
            _bluetoothaddress = "";
            _bluetoothpin = "";
            _socketaddress = "";
            _socketport = ConnectionConstants.SOCKET_PORT_DEFAULT;
        }

        /// <summary>
        /// Returns the shared ConnectionTypesList singleton, so every connection object sees the
        /// same dictionary and any Update on it.
        /// </summary>
        public Dictionary<ConnectionType, string> TypesList
        {
            get
            {
                return ConnectionTypesList.Instance;
            }
        }

        /// <summary>
        /// The setter forwards only the key to Type, so the pair's text is ignored when writing.
        /// </summary>
        public KeyValuePair<ConnectionType, string> SelectedType
        {
            set
            {
                this.Type = value.Key;
            }
            get
            {
                // Linear search of the shared list for the current type; the first entry whose key
                // matches is returned as is.
                foreach (KeyValuePair<ConnectionType, string> item in this.TypesList)
                {
                    if (item.Key == this._type)
                        return item;
                }
                // Fallback when the current type is not in the list: the display text is produced
                // by ConnectionTypeValueConverter, called with only the value.
                ConnectionTypeValueConverter itemconnectiontypevalueconverter = new ConnectionTypeValueConverter();

                return new KeyValuePair<ConnectionType, string>(this._type, (string)itemconnectiontypevalueconverter.Convert(this._type, null, null, null));
            }
        }

        /// <summary>
        /// Shared singleton; UpdatePortsList refreshes it and announces it.
        /// </summary>
        public Dictionary<byte, string> PortsList
        {
            get
            {
                return ConnectionPortsList.Instance;
            }
        }

        /// <summary>
        /// Writing forwards the key to Port, so clamping applies; reading looks the current port up
        /// in PortsList.
        /// </summary>
        public KeyValuePair<byte, string> SelectedPort
        {
            set
            {
                this.Port = value.Key;
            }
            get
            {
                foreach (KeyValuePair<byte, string> item in this.PortsList)
                {
                    if (item.Key == this._port)
                        return item;
                }

                // When the port is not listed, its decimal number is used as the display text, so
                // the getter always returns a pair.
                return new KeyValuePair<byte, string>(this._port, Convert.ToString(this._port));
            }
        }

        /// <summary>
        /// Serves both the baud-rate picker and the validity check in the BaudRate setter.
        /// </summary>
        public Dictionary<int, string> BaudRatesList
        {
            get
            {
                return ConnectionBaudRatesList.Instance;
            }
        }

        /// <summary>
        /// Exposed for binding; nothing in this object validates against it.
        /// </summary>
        public Dictionary<int, string> RadioBaudRatesList
        {
            get
            {
                return ConnectionRadioBaudRatesList.Instance;
            }
        }

        /// <summary>
        /// Writing forwards the key to BaudRate, so a key that is not in BaudRatesList is ignored
        /// and the picker snaps back.
        /// </summary>
        public KeyValuePair<int, string> SelectedBaudRate
        {
            set
            {
                this.BaudRate = value.Key;
            }
            get
            {
                foreach (KeyValuePair<int, string> item in this.BaudRatesList)
                {
                    if (item.Key == this._baudrate)
                        return item;
                }

                return new KeyValuePair<int, string>(this._baudrate, Convert.ToString(this._baudrate));
            }
        }

        public Dictionary<ConnectionParityStopBits, string> ParityStopBitsList
        {
            get
            {
                return ConnectionParityStopBitsList.Instance;
            }
        }

        /// <summary>
        /// The setter raises SelectedParityStopBits itself, so bindings are notified even when the
        /// chosen value equals the current one and the ParityStopBits setter skips its
        /// notifications.
        /// </summary>
        public KeyValuePair<ConnectionParityStopBits, string> SelectedParityStopBits
        {
            set
            {
                this.ParityStopBits = value.Key;
                RaisePropertyChanged(() => this.SelectedParityStopBits);
            }
            get
            {
                foreach (KeyValuePair<ConnectionParityStopBits, string> item in this.ParityStopBitsList)
                {
                    if (item.Key == this._paritystopbits)
                        return item;
                }
                // Fallback text for a value missing from the list comes from
                // ParityStopBitsValueConverter.
                ParityStopBitsValueConverter itemparitystopbitsvalueconverter = new ParityStopBitsValueConverter();

                return new KeyValuePair<ConnectionParityStopBits, string>(this._paritystopbits, (string)itemparitystopbitsvalueconverter.Convert(this._paritystopbits, null, null, null));
            }
        }

        public Dictionary<ConnectionDataTransferMode, string> DataTransferModeList
        {
            get
            {
                return ConnectionDataTransferModeList.Instance;
            }
        }

        /// <summary>
        /// Same lookup-then-converter pattern as SelectedType; writing forwards only the key to
        /// DataTransferMode.
        /// </summary>
        public KeyValuePair<ConnectionDataTransferMode, string> SelectedDataTransferMode
        {
            set
            {
                this.DataTransferMode = value.Key;
            }
            get
            {
                foreach (KeyValuePair<ConnectionDataTransferMode, string> item in this.DataTransferModeList)
                {
                    if (item.Key == this._datatransfermode)
                        return item;
                }
                DataTransferModeValueConverter converter = new DataTransferModeValueConverter();

                return new KeyValuePair<ConnectionDataTransferMode, string>(this._datatransfermode, (string)converter.Convert(this._datatransfermode, null, null, null));
            }
        }

        /// <summary>
        /// Hands this object to XmlConnectionLoad, which fills it from the file; the int status
        /// code is returned to the caller unchanged.
        /// </summary>
        public int Load(string filename)
        {
            return XmlConnectionLoad.LoadConnectionXmlFile(filename, this);
        }

        /// <summary>
        /// Returns the XmlConnectionSave status code. Zero clears all dirty flags,
        /// SAVE_ERROR_WRONG_NAME also shows an alert, and any other code leaves the flags in place.
        /// </summary>
        public int Save()
        {
            // Runs before the write, so the list's DefaultID points at this ID even if the save
            // then fails.
            if (this.DefaultModified && this.Default)
                ConnectionParamListObject.Instance.DefaultID = this.ID;

            int ret = XmlConnectionSave.SaveConnectionXmlFile(this);

            // On this code the user sees a localized error that names only the file part of
            // FileName; Modified stays true so the edits are not treated as saved.
            if (ret == ConnectionLoadSaveStates.SAVE_ERROR_WRONG_NAME)
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                    string.Format(this.LngMng.GetString("MsgFileErrorInvalidFileNameWithName"), Path.GetFileName(this.FileName)),
                    null,
                    this.LngMng.GetString("MsgTitleError"),
                    this.LngMng.GetString("ButtonOk"));

            }
            else if (ret == 0)
            {
                // Setting Modified to false also resets every per-field flag through the Modified
                // setter.
                this.Modified = false;
            }
            return ret;

        }

        /// <summary>
        /// Each read creates a new MvxCommand wrapping UpdatePortsList.
        /// </summary>
        public MvxCommand UpdatePortsListCommand
        {
            get
            {
                return new MvxCommand(() => this.UpdatePortsList());
            }
        }



        /// <summary>
        /// Refreshes the shared ports list, then tells bindings on this object and, through the
        /// mediator, any registered colleagues that the list may have changed.
        /// </summary>
        public void UpdatePortsList()
        {
            // Update is called only once the singleton reports Created. Otherwise the list is left
            // as is, but the notifications below still fire.
            if (ConnectionPortsList.Instance.Created)
                ConnectionPortsList.Instance.Update();

            RaisePropertyChanged(() => this.PortsList);

            // Broadcasts MEDIATOR_UPDATECONNECTIONPORTSLIST with no payload, so other views
            // holding the ports list can refresh too.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATECONNECTIONPORTSLIST, null);
        }

        /// <summary>
        /// Copies values through the public setters, so this object's own sanitizing, clamping and
        /// dirty-flag side effects apply. A null source does nothing.
        /// </summary>
        public void CopyFrom(ConnectionParamObject copyfrom, bool modified)
        {
            if (copyfrom != null)
            {
                // The target takes over the source's identity, so saving it afterwards uses the
                // source's ID.
                this.ID = copyfrom.ID;
                // Each value is followed by its per-field flag, because the value setter may have
                // just set that flag to true; the next line overwrites it with the source's state.
                this.Label = copyfrom.Label;
                this.LabelModified = copyfrom.LabelModified;
                this.Type = copyfrom.Type;
                this.TypeModified = copyfrom.TypeModified;
                this.Default = copyfrom.Default;
                this.DefaultModified = copyfrom.DefaultModified;
                this.FileName = copyfrom.FileName;
                this.Port = copyfrom.Port;
                this.PortModified = copyfrom.PortModified;
                this.BaudRate = copyfrom.BaudRate;
                this.BaudRateModified = copyfrom.BaudRateModified;
                this.RTSCTS = copyfrom.RTSCTS;
                this.RTSCTSModified = copyfrom.RTSCTSModified;
                this.XonXoff = copyfrom.XonXoff;
                this.XonXoffModified = copyfrom.XonXoffModified;
                this.ParityStopBits = copyfrom.ParityStopBits;
                this.ParityStopBitsModified = copyfrom.ParityStopBitsModified;
                this.BluetoothType = copyfrom.BluetoothType;
                this.IPCallServer = copyfrom.IPCallServer;
                this.IPCallServerModified = copyfrom.IPCallServerModified;
                this.IPCallPort = copyfrom.IPCallPort;
                this.IPCallPortModified = copyfrom.IPCallPortModified;
                this.IPCallWaitTime = copyfrom.IPCallWaitTime;
                this.IPCallWaitTimeModified = copyfrom.IPCallWaitTimeModified;
                this.SocketWaitTime = copyfrom.SocketWaitTime;
                this.SocketWaitTimeModified = copyfrom.SocketWaitTimeModified;
                this.ModemInit = copyfrom.ModemInit;
                this.ModemInitModified = copyfrom.ModemInitModified;
                this.ModemPrefix = copyfrom.ModemPrefix;
                this.ModemPrefixModified = copyfrom.ModemPrefixModified;
                this.ModemConfig = copyfrom.ModemConfig;
                this.ModemConfigModified = copyfrom.ModemConfigModified;
                this.RadioWaitTime = copyfrom.RadioWaitTime;
                this.RadioWaitTimeModified = copyfrom.RadioWaitTimeModified;
                this.DataTransferMode = copyfrom.DataTransferMode;
                // With modified false, the copy is marked clean; this clears the per-field flags
                // only if Modified was true at this point. Bluetooth name, address and pin, the
                // station number, the IPCallMelvatoID value, the IMSI, the socket address and
                // port, and DataTransferModeModified are not copied here.
                if (!modified)
                    this.Modified = false;
                else
                    this.Modified = copyfrom.Modified;
            }
        }

        /// <summary>
        /// Rebuilds the type, parity/stop-bit and transfer-mode lists, but not the ports list,
        /// which UpdatePortsList handles.
        /// </summary>
        public void UpdateLists()
        {
            ConnectionTypesList.Instance.Update();
            ConnectionParityStopBitsList.Instance.Update();
            ConnectionDataTransferModeList.Instance.Update();
            // Announces every property, so the Selected* pairs and the indexer-bound texts are
            // re-read from the refreshed lists.
            this.RaiseAllPropertiesChanged();
        }
    }
}

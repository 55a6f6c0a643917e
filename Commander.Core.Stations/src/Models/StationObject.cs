/*
 * Keeps one station's settings as a bindable MvvmCross model. Its setters normalise input, raise
 * change notifications and record edits in a master Modified flag plus one flag per field.
 * StationID and FormattedLabel are computed from type, number, numeric ID and label, so every
 * setter that feeds them notifies both. Load and Save pass the whole object to XML helpers. Save
 * first prunes unmanaged connections and copies the number and ID into the logger device, and only
 * a zero result clears the flags. CopyFrom replays another instance through the same setters, and
 * the commands hand their work to mediator channels.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.Archive;
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Base.Helpers.ExternalStorage;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connection;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Lng;
using Commander.Core.Stations.Converters;
using Commander.Core.Stations.Helper.Constants;
using Commander.Core.Stations.Helper.Lists;
using Commander.Core.Stations.Helper.Xml;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;

namespace Commander.Core.Stations.Models
{
    /// <summary>
    /// Bindable model of one station. Every editable field has a matching *Modified flag; setters
    /// that change a value also set Modified, and clearing Modified resets all per-field flags at
    /// once.
    /// </summary>
    public class StationObject : MvxNotifyPropertyChanged
    {
        #region Member

        /// <summary>
        /// Each instance gets a fresh Guid here. The Guid constructor overwrites it through the ID
        /// property, and CopyFrom copies the source's ID as well, so a copy shares its source's
        /// identity.
        /// </summary>
        private Guid _id = Guid.NewGuid();

        /// <summary>
        /// Logger is the starting type, so a new instance builds StationID from the station number
        /// alone until Type or StationIDFull changes.
        /// </summary>
        private StationType _type = StationType.Logger;

        /// <summary>
        /// TypeSpecial, BluetoothType and the three *Found flags have no per-field Modified flag.
        /// Changes to the first two show only through the master flag, and changes to the found
        /// flags are not tracked at all.
        /// </summary>
        private StationTypeSpecial _typespecial = StationTypeSpecial.None;
        private bool _typemodified = false;

        /// <summary>
        /// Stored already normalised by the StationNumber setter: either letters, digits and
        /// underscores as typed, or a number zero-padded with the D8 format.
        /// </summary>
        private string _stationnumber = "";
        private bool _stationnumbermodified = false;

        /// <summary>
        /// Backs MelvatoID. The setter keeps it between the SOMMERID_MINIMUM and SOMMERID_MAXIMUM
        /// constants.
        /// </summary>
        private uint _sommerid = StationConstants.SOMMERID_DEFAULT;
        private bool _sommeridmodified = false;

        /// <summary>
        /// Only the Logger branch of StationID reads this flag; sensors and other types ignore it.
        /// </summary>
        private bool _stationidfull = false;
        private bool _stationidfullmodified = false;

        private string _label = "";
        private bool _labelmodified = false;

        private string _comment = "";
        private bool _commentmodified = false;

        private BluetoothTypes _bluetoothtype = BluetoothTypes.Bluetooth;

        private string _bluetoothaddress = "";
        private bool _bluetoothaddressmodified = false;

        private string _bluetoothpin = "";
        private bool _bluetoothpinmodified = false;

        /// <summary>
        /// The discovery flags are runtime state. Their setters raise notifications but never set
        /// Modified, and ConnectionFound combines them.
        /// </summary>
        private bool _bluetoothfound = false;

        private string _ipcallimsi = "";
        private bool _ipcallimsimodified = false;

        private bool _ipcallfound = false;

        private string _socketaddress = "";
        private bool _socketaddressmodified = false;

        /// <summary>
        /// Held as an int even though the SocketPort property exchanges text with bindings; the
        /// conversion happens in the property.
        /// </summary>
        private int _socketport = StationConstants.SOCKET_PORT_DEFAULT;
        private bool _socketportmodified = false;

        private bool _socketfound = false;

        private string _modemnumber = "";
        private bool _modemnumbermodified = false;

        /// <summary>
        /// Both constructors create this list, so ConnectionList is non-null unless a caller
        /// assigns null through its plain setter.
        /// </summary>
        private StationConnectionList _connectionlist;
        private bool _connectionlistmodified = false;
        /// <summary>
        /// A plain field with no notification. Clearing Modified does not touch it, and CopyFrom
        /// does not copy it.
        /// </summary>
        private bool _connectionselected = false;

        /// <summary>
        /// Both constructors create it with a null argument. Save reads its LoggerDevice and
        /// LoggerID to keep the logger entry in step.
        /// </summary>
        private StationDeviceList _devicelist;

        private byte _complexekey = StationConstants.COMPLEXEKEY_DEFAULT;
        private bool _complexekeymodified = false;

        ////--------------------------------------------------
        //// LoggerInternalData

        private int _datapointernumber = StationConstants.DATA_POINTERNUMBER_DEFAULT;
        /// <summary>
        /// DataPointerNumber is the only LoggerInternalData value with clamping; DataPointer below
        /// is stored exactly as given.
        /// </summary>
        private bool _datapointernumbermodified = false;
        private int _datapointer = StationConstants.DATA_POINTER_DEFAULT;

        /// <summary>
        /// Starts at ushort.MaxValue and, like DataPointer, changes without notification or
        /// Modified.
        /// </summary>
        private ushort _datasetupHash = 65535;

        /// <summary>
        /// Compared by DateTime equality in the setter, so only a different value marks the station
        /// modified.
        /// </summary>
        private DateTime _datadatetime = StationConstants.DATA_DATETIME_DEFAULT;
        private bool _datadatetimemodified = false;

        /// <summary>
        /// Relative folder that DataUpload appends to the configured data directory; an empty
        /// string means no subfolder.
        /// </summary>
        private string _datasubdirectory = "";
        private bool _datasubdirectorymodified = false;

        /// <summary>
        /// Shown in the selector through SelectedDataArchiveType, which looks this value up in the
        /// shared archive type list.
        /// </summary>
        private ArchiveTypes _dataarchivetype = ArchiveTypes.None;
        private bool _dataarchivetypemodified = false;

        ////--------------------------------------------------

        private string _filename = null;

        /// <summary>
        /// Master dirty flag. It changes only through the Modified property, which clears every
        /// per-field flag when it goes from true to false.
        /// </summary>
        private bool _modified = false;

        /// <summary>
        /// The LanguageMng singleton is captured once; the string indexer and the error alert in
        /// Save read localized text through it.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        #endregion

        #region Properties

        /// <summary>
        /// ID has no equality check and does not set Modified, so replacing the identity never
        /// counts as an edit.
        /// </summary>
        public Guid ID
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged(() => ID);
            }
        }

        /// <summary>
        /// Computed on every read from _type, _stationnumber, _stationidfull and _sommerid. There
        /// is no backing field, which is why each of those setters raises StationID itself.
        /// </summary>
        public string StationID
        {
            get
            {
                switch (_type)
                {
                    case StationType.Logger:
                        if (_stationidfull)
                        {
                            // Full logger ID joins the station number and the ID padded to eight
                            // digits, e.g. number "00001234" and ID 42 give "00001234-00000042".
                            return _stationnumber + "-" + _sommerid.ToString("D8");
                        }
                        else
                        {
                            return _stationnumber;
                        }
                    case StationType.Sensor:
                    case StationType.SmartSensor:
                        // Sensors are identified by the padded numeric ID alone, so the station
                        // number plays no part for them.
                        return _sommerid.ToString("D8");
                    default:
                        // Other types prefix the enum name, e.g. "<TypeName>-00000042".
                        return _type.ToString() + "-" + _sommerid.ToString("D8");
                }
            }
        }

        /// <summary>
        /// A type change marks the station modified and refreshes the derived ID, label and
        /// selector entry, because StationID takes a different branch per type.
        /// </summary>
        public StationType Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    Modified = true;
                    TypeModified = true;
                    RaisePropertyChanged(() => StationID);
                    RaisePropertyChanged(() => FormattedLabel);
                    RaisePropertyChanged(() => SelectedType);
                }
                // Raised even when the value is unchanged, so a binding that pushed a rejected or
                // equal value is refreshed back to the stored type.
                RaisePropertyChanged(() => Type);
            }
        }

        /// <summary>
        /// Changes set only the master flag. There is no TypeSpecialModified, and the Modified
        /// property has no flag for it, so CopyFrom copies the value alone.
        /// </summary>
        public StationTypeSpecial TypeSpecial
        {
            get { return _typespecial; }
            set
            {
                if (_typespecial != value)
                {
                    _typespecial = value;
                    Modified = true;
                    RaisePropertyChanged(() => StationID);
                    RaisePropertyChanged(() => FormattedLabel);
                    RaisePropertyChanged(() => TypeSpecial);
                }
            }
        }

        /// <summary>
        /// Per-field flag setters like this one raise a notification on every assignment, even an
        /// unchanged one, and never touch the master flag. The master flag's setter drives them
        /// when it clears.
        /// </summary>
        public bool TypeModified
        {
            get { return _typemodified; }
            set
            {
                _typemodified = value;
                RaisePropertyChanged(() => TypeModified);
            }
        }

        /// <summary>
        /// A null value differs from the stored string and reaches regex.Replace, which throws
        /// ArgumentNullException. An empty string stays empty, because it neither matches the
        /// pattern nor parses as a number.
        /// </summary>
        public string StationNumber
        {
            get { return _stationnumber; }
            set
            {
                if (_stationnumber != value)
                {

                    // Only letters, digits and underscore survive; anything else is dropped before
                    // the length check, so "12-34" becomes "1234".
                    Regex regex = new Regex("[^A-Za-z0-9_]");
                    value = regex.Replace(value, "");

                    // Cut to eight characters before the numeric check, so a long numeric input is
                    // padded after truncation, never grown past eight.
                    if (value.Length > StationConstants.STATIONNUMBER_MAXLENGTH)
                    {
                        value = value.Substring(0, StationConstants.STATIONNUMBER_MAXLENGTH);
                    }

                    // Purely numeric numbers are zero-padded to eight digits, e.g. "1234" becomes
                    // "00001234". A value with letters is kept as typed.
                    if (int.TryParse(value, out int i))
                    {
                        // Example: input "12_34" keeps its underscore, fails int.TryParse and is
                        // stored as "12_34". Input "0042" parses to 42 and is stored as
                        // "00000042".
                        value = i.ToString("D8");
                    }

                    // The equality check above compares the raw input, so entering a value that
                    // normalises to the stored one still marks the station modified.
                    _stationnumber = value;

                    Modified = true;
                    StationNumberModified = true;
                    RaisePropertyChanged(() => StationNumber);
                    RaisePropertyChanged(() => StationID);
                    RaisePropertyChanged(() => FormattedLabel);
                }
            }
        }

        public bool StationNumberModified
        {
            get { return _stationnumbermodified; }
            set
            {
                _stationnumbermodified = value;
                RaisePropertyChanged(() => StationNumberModified);
            }
        }

        /// <summary>
        /// A new value marks the station modified and refreshes StationID and FormattedLabel, since
        /// the numeric ID appears in every StationID branch except the non-full Logger one.
        /// </summary>
        public uint MelvatoID
        {
            get { return _sommerid; }
            set
            {
                if (_sommerid != value)
                {

                    // Always false for a uint; only the upper clamp has effect. Values above eight
                    // digits are clamped to 99999999 so the "D8" format stays eight characters.
                    if (value < StationConstants.SOMMERID_MINIMUM)
                    {
                        value = StationConstants.SOMMERID_MINIMUM;
                    }
                    else if (value > StationConstants.SOMMERID_MAXIMUM)
                    {
                        // Clamped values are stored after the inequality test. If the stored value
                        // is already SOMMERID_MAXIMUM, any larger input passes the test, clamps
                        // back to the same value and still sets Modified.
                        value = StationConstants.SOMMERID_MAXIMUM;
                    }

                    _sommerid = value;
                    Modified = true;
                    MelvatoIDModified = true;
                    RaisePropertyChanged(() => MelvatoID);
                    RaisePropertyChanged(() => StationID);
                    RaisePropertyChanged(() => FormattedLabel);
                }
            }
        }

        public bool MelvatoIDModified
        {
            get { return _sommeridmodified; }
            set
            {
                _sommeridmodified = value;
                RaisePropertyChanged(() => MelvatoIDModified);
            }
        }

        /// <summary>
        /// This only matters for loggers. For every other type StationID reads the same whether it
        /// is true or false, yet a toggle still marks the station modified.
        /// </summary>
        public bool StationIDFull
        {
            get { return _stationidfull; }
            set
            {
                if (_stationidfull != value)
                {
                    _stationidfull = value;
                    Modified = true;
                    StationIDFullModified = true;
                    RaisePropertyChanged(() => StationIDFull);
                    RaisePropertyChanged(() => StationID);
                    RaisePropertyChanged(() => FormattedLabel);
                }
            }
        }

        public bool StationIDFullModified
        {
            get { return _stationidfullmodified; }
            set
            {
                _stationidfullmodified = value;
                RaisePropertyChanged(() => StationIDFullModified);
            }
        }

        public string Label
        {
            get { return _label; }
            set
            {
                // A null value passes this test and then throws a NullReferenceException at
                // value.Contains.
                if (_label != value)
                {

                    // A slash is replaced by a space before storing.
                    if (value.Contains("/"))
                    {
                        value = value.Replace("/", " ");
                    }

                    // Trimmed to LABEL_MAXLENGTH characters. The inequality test ran on the raw
                    // input, so a long label that trims to the stored one still marks the station
                    // modified.
                    if (value.Length > StationConstants.LABEL_MAXLENGTH)
                    {
                        value = value.Substring(0, StationConstants.LABEL_MAXLENGTH);
                    }

                    _label = value;
                    Modified = true;
                    LabelModified = true;
                    RaisePropertyChanged(() => Label);
                    RaisePropertyChanged(() => FormattedLabel);
                }
            }
        }

        public bool LabelModified
        {
            get { return _labelmodified; }
            set
            {
                _labelmodified = value;
                RaisePropertyChanged(() => LabelModified);
            }
        }

        /// <summary>
        /// Example: a Logger with label "Pump", number "00001234" and StationIDFull false gives
        /// "Pump (00001234)". A Logger with an empty number and StationIDFull false has an empty
        /// StationID, so it shows "" even when a label is set.
        /// </summary>
        public string FormattedLabel
        {
            get
            {
                // Empty when there is no ID text or when number, ID and label are all blank, so an
                // unset station shows nothing instead of " (…)".
                if (String.IsNullOrEmpty(StationID) || ((StationNumber == "") && (MelvatoID == 0) && (Label == "")))
                {
                    return "";
                }
                else
                {
                    return $"{_label} ({StationID})";
                }
            }
        }

        public string Comment
        {
            get { return _comment; }
            set
            {
                // A null value passes the inequality test and then throws a NullReferenceException
                // at value.Split.
                if (_comment != value)
                {

                    // Only the first two lines are kept, each cut to 255 characters; later lines
                    // are dropped. Lines are split on Environment.NewLine only, so other line
                    // endings count as one line.
                    String[] splits = value.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

                    if (splits.Length > 0)
                    {
                        for (int i = 0; i < splits.Length; i++)
                        {
                            if (i < StationConstants.COMMENT_MAXLINES)
                            {
                                if (splits[i].Length > StationConstants.COMMENT_MAXLENGTH)
                                {
                                    splits[i] = splits[i].Substring(0, StationConstants.COMMENT_MAXLENGTH);
                                }
                                // The first line replaces value outright, and each later kept line
                                // is appended after Environment.NewLine. The stored text therefore
                                // never ends with a separator unless the last kept line is itself
                                // empty.
                                if (i == 0)
                                {
                                    value = splits[0];
                                }
                                else
                                {
                                    value = value + Environment.NewLine + splits[i];
                                }
                            }
                        }
                    }

                    // After trimming, the stored text may equal the old comment, yet Modified and
                    // CommentModified are still set, because the inequality test ran on the raw
                    // input.
                    _comment = value;
                    Modified = true;
                    CommentModified = true;
                    RaisePropertyChanged(() => Comment);
                }
            }
        }

        public bool CommentModified
        {
            get { return _commentmodified; }
            set
            {
                _commentmodified = value;
                RaisePropertyChanged(() => CommentModified);
            }
        }

        public bool ConnectionFound
        {
            // True when any of the three discovery flags is set.
            get { return (_bluetoothfound | _ipcallfound | _socketfound); }
            set
            {
                // Only false is honoured, as a reset of all three flags; setting true has no
                // effect.
                if (value == false)
                {
                    _bluetoothfound = false;
                    _ipcallfound = false;
                    _socketfound = false;
                    // Only ConnectionFound is notified by this reset; BluetoothFound, IPCallFound
                    // and SocketFound receive no notification of their own here.
                    RaisePropertyChanged(() => ConnectionFound);
                }
            }
        }

        public BluetoothTypes BluetoothType
        {
            get { return _bluetoothtype; }
            set
            {
                // Unlike the other Bluetooth fields there is no length rule here, and only the
                // master flag is set.
                if (_bluetoothtype != value)
                {
                    _bluetoothtype = value;
                    Modified = true;
                    RaisePropertyChanged(() => BluetoothType);
                }
            }
        }

        public string BluetoothAddress
        {
            get { return _bluetoothaddress; }
            set
            {
                if (_bluetoothaddress != value)
                {
                    // Longer input is cut to BLUETOOTH_ADDRESS_MAXLENGTH without any check of the
                    // address format. A null value throws a NullReferenceException at
                    // value.Length.
                    if (value.Length > StationConstants.BLUETOOTH_ADDRESS_MAXLENGTH)
                    {
                        value = value.Substring(0, StationConstants.BLUETOOTH_ADDRESS_MAXLENGTH);
                    }
                    _bluetoothaddress = value;
                    Modified = true;
                    BluetoothAddressModified = true;
                    RaisePropertyChanged(() => BluetoothAddress);
                }
            }
        }

        public bool BluetoothAddressModified
        {
            get { return _bluetoothaddressmodified; }
            set
            {
                _bluetoothaddressmodified = value;
                RaisePropertyChanged(() => BluetoothAddressModified);
            }
        }

        public string BluetoothPin
        {
            get { return _bluetoothpin; }
            set
            {
                if (_bluetoothpin != value)
                {
                    // Same truncation rule as BluetoothAddress, using BLUETOOTH_PIN_MAXLENGTH.
                    if (value.Length > StationConstants.BLUETOOTH_PIN_MAXLENGTH)
                    {
                        value = value.Substring(0, StationConstants.BLUETOOTH_PIN_MAXLENGTH);
                    }
                    _bluetoothpin = value;
                    Modified = true;
                    BluetoothPinModified = true;
                    RaisePropertyChanged(() => BluetoothPin);
                }
            }
        }

        public bool BluetoothPinModified
        {
            get { return _bluetoothpinmodified; }
            set
            {
                _bluetoothpinmodified = value;
                RaisePropertyChanged(() => BluetoothPinModified);
            }
        }

        public bool BluetoothFound
        {
            get { return _bluetoothfound; }
            set
            {
                // A discovery result only: a change raises BluetoothFound and the combined
                // ConnectionFound, but never sets Modified.
                if (_bluetoothfound != value)
                {
                    _bluetoothfound = value;
                    RaisePropertyChanged(() => BluetoothFound);
                    RaisePropertyChanged(() => ConnectionFound);
                }
            }
        }

        public string IPCallIMSI
        {
            get { return _ipcallimsi; }
            set
            {
                if (_ipcallimsi != value)
                {
                    // Cut to IPCALLIMSI_MAXLENGTH characters; the content is not otherwise
                    // checked.
                    if (value.Length > StationConstants.IPCALLIMSI_MAXLENGTH)
                    {
                        value = value.Substring(0, StationConstants.IPCALLIMSI_MAXLENGTH);
                    }
                    _ipcallimsi = value;
                    Modified = true;
                    IPCallIMSIModified = true;
                    RaisePropertyChanged(() => IPCallIMSI);
                }
            }
        }

        public bool IPCallIMSIModified
        {
            get { return _ipcallimsimodified; }
            set
            {
                _ipcallimsimodified = value;
                RaisePropertyChanged(() => IPCallIMSIModified);
            }
        }

        public bool IPCallFound
        {
            get { return _ipcallfound; }
            set
            {
                // Same pattern as BluetoothFound: a notification for this flag and for
                // ConnectionFound, with no effect on Modified.
                if (_ipcallfound != value)
                {
                    _ipcallfound = value;
                    RaisePropertyChanged(() => IPCallFound);
                    RaisePropertyChanged(() => ConnectionFound);
                }
            }
        }

        public string SocketAddress
        {
            get { return _socketaddress; }
            set
            {
                if (_socketaddress != value)
                {
                    // Cut to SOCKET_ADDRESS_MAXLENGTH characters with no host or address
                    // validation.
                    if (value.Length > StationConstants.SOCKET_ADDRESS_MAXLENGTH)
                    {
                        value = value.Substring(0, StationConstants.SOCKET_ADDRESS_MAXLENGTH);
                    }
                    _socketaddress = value;
                    Modified = true;
                    SocketAddressModified = true;
                    RaisePropertyChanged(() => SocketAddress);
                }
            }
        }

        public bool SocketAddressModified
        {
            get { return _socketaddressmodified; }
            set
            {
                _socketaddressmodified = value;
                RaisePropertyChanged(() => SocketAddressModified);
            }
        }

        /// <summary>
        /// Exposed as text for bindings; the getter formats the stored int.
        /// </summary>
        public string SocketPort
        {
            get { return _socketport.ToString(); }
            set
            {
                // Unparsable text falls back to 4646. The result is clamped to 1..65535 after the
                // equality test, so an out-of-range value is stored clamped.
                int lport = ValueHelper.StringToInt(value, StationConstants.SOCKET_PORT_DEFAULT);

                // Example: with 1000 stored, text "abc" becomes the SOCKET_PORT_DEFAULT fallback,
                // which differs, so it is stored and notified. When the parsed value already
                // equals the stored port, nothing is raised, so a bound text box keeps showing
                // what was typed.
                if (_socketport != lport)
                {
                    if (lport < StationConstants.SOCKET_PORT_MINIMUM)
                    {
                        lport = StationConstants.SOCKET_PORT_MINIMUM;
                    }
                    else if (lport > StationConstants.SOCKET_PORT_MAXIMUM)
                    {
                        lport = StationConstants.SOCKET_PORT_MAXIMUM;
                    }

                    _socketport = lport;
                    Modified = true;
                    SocketPortModified = true;
                    RaisePropertyChanged(() => SocketPort);
                }
            }
        }

        public bool SocketPortModified
        {
            get { return _socketportmodified; }
            set
            {
                _socketportmodified = value;
                RaisePropertyChanged(() => SocketPortModified);
            }
        }

        public bool SocketFound
        {
            get { return _socketfound; }
            set
            {
                // Same pattern as the other discovery flags: notifications only, and Modified is
                // untouched.
                if (_socketfound != value)
                {
                    _socketfound = value;
                    RaisePropertyChanged(() => SocketFound);
                    RaisePropertyChanged(() => ConnectionFound);
                }
            }
        }

        public string ModemNumber
        {
            get { return _modemnumber; }
            set
            {
                if (_modemnumber != value)
                {
                    // Cut to MODEMNUMBER_MAXLENGTH characters; digits and symbols are kept as
                    // typed.
                    if (value.Length > StationConstants.MODEMNUMBER_MAXLENGTH)
                    {
                        value = value.Substring(0, StationConstants.MODEMNUMBER_MAXLENGTH);
                    }
                    _modemnumber = value;
                    Modified = true;
                    ModemNumberModified = true;
                    RaisePropertyChanged(() => ModemNumber);
                }
            }
        }

        public bool ModemNumberModified
        {
            get { return _modemnumbermodified; }
            set
            {
                _modemnumbermodified = value;
                RaisePropertyChanged(() => ModemNumberModified);
            }
        }

        /// <summary>
        /// A plain property: assigning a new list raises nothing and sets neither Modified nor
        /// ConnectionListModified.
        /// </summary>
        public StationConnectionList ConnectionList
        {
            get { return _connectionlist; }
            set { _connectionlist = value; }
        }

        /// <summary>
        /// Success sets only the master flag and leaves ConnectionListModified alone; failure
        /// changes nothing here.
        /// </summary>
        public bool AddConnection(ConnectionParamObject connection)
        {
            if (ConnectionList.AddConnection(connection))
            {
                Modified = true;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Always returns true. A null connection throws at connection.ID.
        /// </summary>
        public bool ActivateConnection(ConnectionParamObject connection)
        {
            // An unknown connection is added and the list refreshed first, so the selection below
            // always finds the ID.
            if (!ConnectionList.ConnectionObjects.ContainsKey(connection.ID))
            {
                if (ConnectionList.AddConnection(connection))
                {
                    Modified = true;
                }
                // ConnectionsUpdate runs only on this add path, whether or not the add succeeded.
                ConnectionList.ConnectionsUpdate();
            }
            // The ID is assigned before the activation call, because that call is passed the
            // list's SelectedConnection.
            ConnectionList.SelectedConnectionID = connection.ID;
            ConnectionList.ConnectionsActivation(ConnectionList.SelectedConnection);
            return true;
        }

        public bool ConnectionListModified
        {
            get { return _connectionlistmodified; }
            set
            {
                _connectionlistmodified = value;
                RaisePropertyChanged(() => ConnectionListModified);
            }
        }

        public bool ConnectionSelected
        {
            get { return _connectionselected; }
            set
            {
                // No notification is raised, so bindings are not told when this changes.
                _connectionselected = value;
            }
        }

        public StationDeviceList DeviceList
        {
            get { return _devicelist; }
            set { _devicelist = value; }
        }

        public byte ComplexeKey
        {
            get { return _complexekey; }
            set
            {
                if (_complexekey != value)
                {
                    // A byte cannot be negative, so only the upper clamp to 99 matters.
                    if (value < StationConstants.COMPLEXEKEY_MINIMUM)
                    {
                        value = StationConstants.COMPLEXEKEY_MINIMUM;
                    }
                    else if (value > StationConstants.COMPLEXEKEY_MAXIMUM)
                    {
                        value = StationConstants.COMPLEXEKEY_MAXIMUM;
                    }

                    // As with MelvatoID, the inequality test runs before clamping, so a clamped
                    // value equal to the stored one still marks the station modified.
                    _complexekey = value;
                    Modified = true;
                    ComplexeKeyModified = true;
                    RaisePropertyChanged(() => ComplexeKey);
                }
            }
        }

        public bool ComplexeKeyModified
        {
            get { return _complexekeymodified; }
            set
            {
                _complexekeymodified = value;
                RaisePropertyChanged(() => ComplexeKeyModified);
            }
        }

        ////-------------------------------------------------------------------------------
        //// LoggerInternalData

        public int DataPointerNumber
        {
            // Unlike most setters here, clamping happens before the inequality test, so an
            // out-of-range value that clamps to the stored one changes nothing. Example: with -1
            // stored, input -5 clamps to -1 and leaves Modified untouched.
            get { return _datapointernumber; }
            set
            {
                // Clamped to -1..16 before comparison; -1 is the initial value. The change
                // notification is raised for DataPointer, not for this property.
                if (value < -1)
                {
                    value = -1;
                }
                if (value > StationConstants.DATA_POINTERNUMBER_MAXIMUM)
                {
                    value = StationConstants.DATA_POINTERNUMBER_MAXIMUM;
                }
                if (_datapointernumber != value)
                {
                    _datapointernumber = value;
                    Modified = true;
                    DataPointerNumberModified = true;
                    RaisePropertyChanged(() => DataPointer);
                }
            }
        }

        public bool DataPointerNumberModified
        {
            get { return _datapointernumbermodified; }
            set
            {
                _datapointernumbermodified = value;
                RaisePropertyChanged(() => DataPointerNumberModified);
            }
        }

        /// <summary>
        /// DataPointer and DataSetupHash are plain stored values: they raise no notification and do
        /// not mark the station modified.
        /// </summary>
        public int DataPointer
        {
            get { return _datapointer; }
            set { _datapointer = value; }
        }

        public ushort DataSetupHash
        {
            get { return _datasetupHash; }
            set { _datasetupHash = value; }
        }

        public DateTime DataDateTime
        {
            get { return _datadatetime; }
            set
            {
                if (_datadatetime != value)
                {
                    _datadatetime = value;
                    Modified = true;
                    DataDateTimeModified = true;
                    RaisePropertyChanged(() => DataDateTime);
                }
            }
        }

        public bool DataDateTimeModified
        {
            get { return _datadatetimemodified; }
            set
            {
                _datadatetimemodified = value;
                RaisePropertyChanged(() => DataDateTimeModified);
            }
        }

        public string DataSubDirectory
        {
            get { return _datasubdirectory; }
            set
            {
                // Values rejected by FileHelper.CheckPathName are ignored silently, leaving the
                // old subdirectory. Accepted values always mark the station modified, even if
                // equal.
                if (!FileHelper.CheckPathName(value))
                {
                    return;
                }

                // DataUpload joins this value under the data directory, so only names accepted by
                // CheckPathName become path segments.
                _datasubdirectory = value;
                Modified = true;
                DataSubDirectoryModified = true;
                RaisePropertyChanged(() => DataSubDirectory);
            }
        }

        public bool DataSubDirectoryModified
        {
            get { return _datasubdirectorymodified; }
            set
            {
                _datasubdirectorymodified = value;
                RaisePropertyChanged(() => DataSubDirectoryModified);
            }
        }

        public ArchiveTypes DataArchiveType
        {
            get { return _dataarchivetype; }
            set
            {
                // No equality check: assigning the same archive type still marks the station
                // modified.
                _dataarchivetype = value;
                Modified = true;
                DataArchiveTypeModified = true;
                RaisePropertyChanged(() => DataArchiveType);
                // SelectedDataArchiveType is raised as well, so a selector bound to the key-value
                // pair follows the stored type.
                RaisePropertyChanged(() => SelectedDataArchiveType);
            }
        }

        public bool DataArchiveTypeModified
        {
            get { return _dataarchivetypemodified; }
            set
            {
                _dataarchivetypemodified = value;
                RaisePropertyChanged(() => DataArchiveTypeModified);
            }
        }

        /// <summary>
        /// Indexer lets bindings fetch localized strings by key.
        /// </summary>
        public string this[string index]
        {
            get
            {
                // The lookup goes straight to LanguageMng.GetString. The indexer has no setter, so
                // bindings can only read through it.
                return LngMng.GetString(index);
            }
        }

        ////-------------------------------------------------------------------------------

        public string FileName
        {
            // FileName raises no notification and is outside the Modified tracking. CopyFrom
            // copies it, while DataUpload builds its path from StationID instead.
            get { return _filename; }
            set
            {
                _filename = value;
            }
        }

        public bool Modified
        {
            get { return _modified; }
            set
            {
                // Because of this guard, clearing an already clean station does not reset the
                // per-field flags, and a per-field flag set true while Modified is false stays
                // set.
                if (_modified != value)
                {
                    _modified = value;

                    // Clearing Modified resets every per-field flag. Setting it true leaves them
                    // unchanged, so callers set the specific flag as well.
                    if (!_modified)
                    {
                        TypeModified = false;
                        StationNumberModified = false;
                        MelvatoIDModified = false;
                        StationIDFullModified = false;
                        LabelModified = false;
                        CommentModified = false;
                        BluetoothAddressModified = false;
                        BluetoothPinModified = false;
                        IPCallIMSIModified = false;
                        SocketAddressModified = false;
                        SocketPortModified = false;
                        ModemNumberModified = false;
                        ConnectionListModified = false;
                        ComplexeKeyModified = false;
                        DataPointerNumberModified = false;
                        DataDateTimeModified = false;
                        DataSubDirectoryModified = false;
                        DataArchiveTypeModified = false;
                    }

                    RaisePropertyChanged(() => Modified);
                }
            }
        }

        /// <summary>
        /// A public field rather than a property, so it raises no notification. CopyFrom does not
        /// copy it, so each instance keeps its initializer value unless a caller assigns it.
        /// </summary>
        public string Version = "1.0.2";

        #endregion

        #region Additional Properies - from ConnectionObject Singleton

        /// <summary>
        /// Each read returns the shared ConnectionObject singleton, so every station exposes the
        /// same connection state to bindings. Config below works the same way with ConfigObject.
        /// </summary>
        public ConnectionObject Connection
        {
            get { return ConnectionObject.Instance; }
        }

        public ConfigObject Config
        {
            get { return ConfigObject.Instance; }
        }

        public Dictionary<StationType, string> TypesList
        {
            // A shared dictionary for all stations; UpdateLists refreshes it in place.
            get { return StationTypesList.Instance; }
        }

        public KeyValuePair<StationType, string> SelectedType
        {
            get
            {
                // Falls back to a converter-built pair when the type is not in the shared list, so
                // the selector always has an entry for the current type.
                foreach (KeyValuePair<StationType, string> item in TypesList)
                {
                    if (item.Key == _type)
                    {
                        return item;
                    }
                }

                // The converter receives only the value, with the other Convert arguments null,
                // and its result is cast to string.
                StationTypeValueConverter cvt = new StationTypeValueConverter();
                return new KeyValuePair<StationType, string>(_type, (string)cvt.Convert(_type, null, null, null));
            }
            set
            {
                // Selection goes through Type, so reselecting the same entry raises Type again but
                // sets no flags.
                this.Type = value.Key;
            }
        }

        public Dictionary<ArchiveTypes, string> DataArchiveTypesList
        {
            get { return ArchiveTypesList.Instance; }
        }

        public KeyValuePair<ArchiveTypes, string> SelectedDataArchiveType
        {
            get
            {
                foreach (KeyValuePair<ArchiveTypes, string> item in DataArchiveTypesList)
                {
                    if (item.Key == _dataarchivetype)
                    {
                        return item;
                    }
                }

                ArchiveTypeValueConverter cvt = new ArchiveTypeValueConverter();
                return new KeyValuePair<ArchiveTypes, string>(_dataarchivetype, (string)cvt.Convert(_dataarchivetype, null, null, null));
            }
            set
            {
                // Forwarded to DataArchiveType, which marks the station modified even when the
                // same entry is reselected.
                this.DataArchiveType = value.Key;
            }
        }

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Both constructors create fresh, empty connection and device lists. This one keeps the
        /// random ID from the field initializer.
        /// </summary>
        public StationObject()
        {
            _connectionlist = new StationConnectionList();
            _devicelist = new StationDeviceList(null);
        }

        public StationObject(Guid id)
        {
            // ID is set through the property, so its notification fires before the lists exist;
            // the ID setter uses neither list.
            ID = id;
            _connectionlist = new StationConnectionList();
            _devicelist = new StationDeviceList(null);
        }

        #endregion

        #region Methods

        public int Load(string filename)
        {
            // The loader receives this instance to fill, and its integer status is returned
            // unchanged. Load does not clear Modified itself.
            return XmlStationLoad.LoadStationXmlFile(filename, this);
        }

        /// <summary>
        /// Returns the status from SaveStationXmlFile. Only a zero result writes the logger data
        /// file and clears Modified.
        /// </summary>
        public int Save()
        {
            // Unmanaged connections are removed and the list refreshed before writing, so only
            // managed connections reach the file.
            ConnectionList.ConnectionsRemoveUnmanaged();
            ConnectionList.ConnectionsUpdate();

            // The logger device entry is kept in step with the station's number and ID before
            // saving.
            if (DeviceList.LoggerDevice != null)
            {
                // Walks DeviceObjects for the key equal to LoggerID and stops at the first match;
                // if no key matches, no device is updated.
                foreach (KeyValuePair<Guid, StationDevice> device in DeviceList.DeviceObjects)
                {
                    if (device.Key == DeviceList.LoggerID)
                    {
                        device.Value.StationNumber = StationNumber;
                        device.Value.MelvatoID = MelvatoID;
                        break;
                    }
                }
            }

            int r = XmlStationSave.SaveStationXmlFile(this);

            switch(r)
            {
                // -16 from the save routine is reported to the user as an invalid file name; other
                // non-zero results are only returned.
                case ErrorConstants.ERR_FILE_INVALID_FILENAME:
                    {
                        // IUserInteraction is resolved from the MvvmCross IoC container when the
                        // alert is needed, so the service is only required when this error occurs.
                        IUserInteraction userInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
                        userInteraction.Alert(LngMng.GetString("MsgFileErrorInvalidFileName"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    }
                    break;

                // Logger data settings are written only after the station file saved successfully,
                // and only for loggers; then all modified flags are cleared.
                case 0:
                    {
                        if (_type == StationType.Logger)
                        {
                            // The result of SaveStationDataXmlFile is not used; the status
                            // returned is the one from the station file.
                            XmlStationSave.SaveStationDataXmlFile(this);
                        }

                        // Clearing Modified here also resets every per-field flag, and notifies
                        // only if the station was modified.
                        Modified = false;
                    }
                    break;
            }

            return r;
        }

        /// <summary>
        /// A new command instance is created on each read; the work is handed to whoever listens on
        /// the mediator channel.
        /// </summary>
        public MvxCommand LoadDataArchiveCommand
        {
            get
            {
                // Each read of the property yields a new command object. Its action sends
                // MEDIATOR_LOADDATA_ARCHIVE with a null payload.
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_LOADDATA_ARCHIVE, null);
                });
            }
        }

        public MvxCommand DataUploadCommand
        {
            get
            {
                // Built afresh on each read, like LoadDataArchiveCommand; executing it runs
                // DataUpload synchronously.
                return new MvxCommand(() =>
                {
                    DataUpload();
                });
            }
        }

        private void DataUpload()
        {
            // The file name is the station ID with ".csv" applied through Path.ChangeExtension, so
            // any dot in the ID would be treated as an extension and replaced.
            string filename = StationID;
            // Example: a sensor with ID 42 gives "00000042.csv", and a full logger ID gives
            // "00001234-00000042.csv". Path.ChangeExtension returns an empty StationID unchanged,
            // so the payload is then just the folder path.
            filename = Path.ChangeExtension(filename, ".csv");

            // The configured data directory first passes through ExternalStorageHelper. The file
            // is only named here; nothing is written before the mediator message.
            string path = ExternalStorageHelper.UpdateConfigDirectoryForExternalStorage(ConfigObject.Instance.DataDirectory);

            // An empty subdirectory leaves the file directly in the data directory.
            if (this.DataSubDirectory != "")
            {
                path = Path.Combine(path, this.DataSubDirectory);
            }

            filename = Path.Combine(path, filename);

            // The full path is the only payload. Whoever handles MEDIATOR_ASSISTANT_DATAUPLOAD
            // does the upload.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_ASSISTANT_DATAUPLOAD, filename);
        }

        public void CopyFrom(StationObject copyfrom, bool modified)
        {
            // Passes updatedevice as true; otherwise identical to the three-argument overload.
            CopyFrom(copyfrom, modified, true);
        }

        /// <summary>
        /// Values go through the normal setters, so the same clamping applies and each sets
        /// Modified; the flags copied after each value and the final Modified assignment overwrite
        /// that.
        /// </summary>
        public void CopyFrom(StationObject copyfrom, bool modified, bool updatedevice)
        {
            // A null source does nothing: no field changes and no notification is raised.
            if (copyfrom != null)
            {
                this.ID = copyfrom.ID;

                // Each value is set before its flag, because the setter raises its own flag to
                // true on a change; the copied flag then replaces it.
                this.Type = copyfrom.Type;
                this.TypeModified = copyfrom.TypeModified;

                // TypeSpecial and BluetoothType have no flags to copy, so only the master flag
                // records a change to them.
                this.TypeSpecial = copyfrom.TypeSpecial;

                this.StationNumber = copyfrom.StationNumber;
                this.StationNumberModified = copyfrom.StationNumberModified;

                this.MelvatoID = copyfrom.MelvatoID;
                this.MelvatoIDModified = copyfrom.MelvatoIDModified;

                this.StationIDFull = copyfrom.StationIDFull;
                this.StationIDFullModified = copyfrom.StationIDFullModified;

                this.Label = copyfrom.Label;
                this.LabelModified = copyfrom.LabelModified;

                this.Comment = copyfrom.Comment;
                this.CommentModified = copyfrom.CommentModified;

                this.BluetoothType = copyfrom.BluetoothType;

                this.BluetoothAddress = copyfrom.BluetoothAddress;
                this.BluetoothAddressModified = copyfrom.BluetoothAddressModified;

                this.BluetoothPin = copyfrom.BluetoothPin;
                this.BluetoothPinModified = copyfrom.BluetoothPinModified;

                this.IPCallIMSI = copyfrom.IPCallIMSI;
                this.IPCallIMSIModified = copyfrom.IPCallIMSIModified;

                this.SocketAddress = copyfrom.SocketAddress;
                this.SocketAddressModified = copyfrom.SocketAddressModified;

                // The port moves as text and is parsed again. The source's stored port is already
                // in range, so it is reproduced exactly.
                this.SocketPort = copyfrom.SocketPort;
                this.SocketPortModified = copyfrom.SocketPortModified;

                this.ModemNumber = copyfrom.ModemNumber;
                this.ModemNumberModified = copyfrom.ModemNumberModified;

                // Connection and device lists are copied through their own CopyFrom methods, and
                // updatedevice is passed only to the device list.
                this.ConnectionList.CopyFrom(copyfrom.ConnectionList);
                this.ConnectionListModified = copyfrom.ConnectionListModified;

                this.ComplexeKey = copyfrom.ComplexeKey;
                this.ComplexeKeyModified = copyfrom.ComplexeKeyModified;

                this.DeviceList.CopyFrom(copyfrom.DeviceList, updatedevice);

                ////----------------------------------------------
                //// LoggerInternalData

                this.DataPointerNumber = copyfrom.DataPointerNumber;
                // DataPointer takes the source value as is, while DataPointerNumber above went
                // through its clamping setter.
                this.DataPointer = copyfrom.DataPointer;
                this.DataSetupHash = copyfrom.DataSetupHash;

                this.DataDateTime = copyfrom.DataDateTime;
                this.DataDateTimeModified = copyfrom.DataDateTimeModified;

                // If the source's subdirectory fails CheckPathName, the setter returns early and
                // this instance keeps its own, while the next line still copies the source's flag.
                this.DataSubDirectory = copyfrom.DataSubDirectory;
                this.DataSubDirectoryModified = copyfrom.DataSubDirectoryModified;

                // DataArchiveType has no equality check, so this assignment always sets Modified
                // to true, and the branch below always starts from a modified instance.
                this.DataArchiveType = copyfrom.DataArchiveType;
                this.DataArchiveTypeModified = copyfrom.DataArchiveTypeModified;

                ////----------------------------------------------

                this.FileName = copyfrom.FileName;

                if (modified == false)
                {
                    // With modified false the copy ends clean; this also resets every per-field
                    // flag copied above.
                    this.Modified = false;
                }
                else
                {
                    // Takes the source's flag. If the source is clean, every per-field flag copied
                    // above is cleared; if it is modified, they stay as copied.
                    this.Modified = copyfrom.Modified;
                }

                // One full refresh covers properties, such as DataPointer, that were assigned
                // without notification.
                RaiseAllPropertiesChanged();
            }
        }

        public void UpdateLists()
        {
            // Refreshes the shared type and archive-type dictionaries in place. Every
            // StationObject exposes these through TypesList and DataArchiveTypesList, so all
            // instances see the update.
            StationTypesList.Instance.Update();
            ArchiveTypesList.Instance.Update();
        }

        #endregion
    }
}

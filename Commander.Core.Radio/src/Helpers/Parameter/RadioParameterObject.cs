/*
 * Holds the editable settings of one radio device as a bindable MvvmCross object. Each setting is
 * a value paired with a RadioParameterInfoObject whose Modified flag is set by the value's setter
 * and whose Active flag is cleared by ClearActivity. The Modified property ORs all of those flags.
 * Option dictionaries for channels, power levels, power classes and modes back the Selected*
 * properties used by list controls. The channel list is further narrowed by Region, FilterItems
 * and the current power level. UpdateConnectionInfo builds summary strings, and
 * UpdateRFChannelRegions runs on every RFChannelList assignment and reads Device.Type, so Device
 * should be set before the channel list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Commander.Core.Radio.Converters;
using Commander.Core.Radio.Helpers.Device;
using Commander.Core.Radio.Helpers.Constants;
using Commander.Core.Radio.Helpers.Filter;
using MvvmCross.ViewModels;

namespace Commander.Core.Radio.Helpers.Parameter
{
    /// <summary>
    /// Inherits RaisePropertyChanged from MvxNotifyPropertyChanged; every call here passes a lambda
    /// naming the property whose bound views must refresh.
    /// </summary>
    public class RadioParameterObject : MvxNotifyPropertyChanged
    {
        #region private fields

        /// <summary>
        /// Display strings for the connection summary; UpdateConnectionInfo writes them through
        /// their properties so change notifications fire.
        /// </summary>
        private string _filename;
        private string _rfchannelconnectioninfo;
        private string _rfpowerconnectioninfo;
        private string _systemidinfo;
        private string _uniqueidinfo;
        private string _destinationidinfo;

        /// <summary>
        /// Starts as a fresh instance, so Device is not null until a caller assigns null; Clear
        /// calls Device.Clear() on whatever instance is held.
        /// </summary>
        private RadioDeviceObject _device = new RadioDeviceObject();

        private byte _rfchannel;
        /// <summary>
        /// Each setting pairs a private value field with a public info object. The info object
        /// carries Modified, Active and, for the ID fields and the broadcast address, the Minimum
        /// and Maximum used for clamping.
        /// </summary>
        public RadioParameterInfoObject _rfchannelinfo = new RadioParameterInfoObject();

        private byte _rfpower;
        public RadioParameterInfoObject _rfpowerinfo = new RadioParameterInfoObject();

        private RadioPowerClasses _powerclass;

        private byte _rfdatarate;
        public RadioParameterInfoObject _rfdatarateinfo = new RadioParameterInfoObject();

        private RadioParamAddressModes _addressmode;
        public RadioParameterInfoObject _addressmodeinfo = new RadioParameterInfoObject();

        public RadioParameterInfoObject _uniqueid1info = new RadioParameterInfoObject();
        /// <summary>
        /// The unique, system and first destination IDs start at 1. The value stays at 1 until a
        /// setter runs, even if the info object's Minimum is later set higher.
        /// </summary>
        private UInt16 _uniqueid1 = 0x0001;
        public RadioParameterInfoObject _uniqueid2info = new RadioParameterInfoObject();
        private UInt16 _uniqueid2 = 0x0001;
        public RadioParameterInfoObject _uniqueid3info = new RadioParameterInfoObject();
        private UInt16 _uniqueid3 = 0x0001;
        public RadioParameterInfoObject _uniqueid4info = new RadioParameterInfoObject();
        private UInt16 _uniqueid4 = 0x0001;

        public RadioParameterInfoObject _systemid1info = new RadioParameterInfoObject();
        private UInt16 _systemid1 = 0x0001;
        public RadioParameterInfoObject _systemid2info = new RadioParameterInfoObject();
        private UInt16 _systemid2 = 0x0001;
        public RadioParameterInfoObject _systemid3info = new RadioParameterInfoObject();
        private UInt16 _systemid3 = 0x0001;
        public RadioParameterInfoObject _systemid4info = new RadioParameterInfoObject();
        private UInt16 _systemid4 = 0x0001;

        public RadioParameterInfoObject _destinationid1info = new RadioParameterInfoObject();
        private UInt16 _destinationid1 = 0x0001;

        /// <summary>
        /// Unlike DestinationID1, the second to fourth destination IDs have no initialiser and
        /// start at 0.
        /// </summary>
        private UInt16 _destinationid2;
        public RadioParameterInfoObject _destinationid2info = new RadioParameterInfoObject();

        private UInt16 _destinationid3;
        public RadioParameterInfoObject _destinationid3info = new RadioParameterInfoObject();

        private UInt16 _destinationid4;
        public RadioParameterInfoObject _destinationid4info = new RadioParameterInfoObject();

        public RadioParameterInfoObject _broadcastaddressinfo = new RadioParameterInfoObject();
        /// <summary>
        /// Starts at 0xFF; later writes through BroadcastAddress are clamped to the info object's
        /// range.
        /// </summary>
        private Byte _broadcastaddress = 0xFF;

        private byte _packettimeout;
        public RadioParameterInfoObject _packettimeoutinfo = new RadioParameterInfoObject();

        private byte _packetendcharacter;
        public RadioParameterInfoObject _packetendcharacterinfo = new RadioParameterInfoObject();

        private byte _protocolmode;
        public RadioParameterInfoObject _protocolmodeinfo = new RadioParameterInfoObject();

        public RadioParameterInfoObject _devicetypeinfo = new RadioParameterInfoObject();
        /// <summary>
        /// Default Router matches the single entry Clear puts into the device type list.
        /// </summary>
        private RadioParamDeviceTypes _devicetype = RadioParamDeviceTypes.Router;

        private byte _uartbaudrate;
        public RadioParameterInfoObject _uartbaudrateinfo = new RadioParameterInfoObject();

        private RadioRegions _region;
        /// <summary>
        /// Created in the constructor and replaced wholesale by the RFChannelList setter; keyed by
        /// channel byte.
        /// </summary>
        private Dictionary<byte, RadioRFChannelItem> _rfchannellist;
        private Dictionary<byte, RadioRFPowerItem> _rfpowerlist;
        /// <summary>
        /// Maps each power class to an item whose ID is a key of the power list; PowerClass,
        /// PowerClassText and UpdatePowerClass all rely on that link.
        /// </summary>
        private Dictionary<RadioPowerClasses, RadioRFPowerClassItem> _rfpowerclasslist;
        /// <summary>
        /// Not created in the constructor, so it stays null until RFDataRateList is assigned.
        /// </summary>
        private Dictionary<byte, String> _rfdataratelist;

        /// <summary>
        /// Readonly and refilled in place by UpdateRFChannelRegions, so a list handed out by
        /// ActiveRegions sees each refill.
        /// </summary>
        private readonly List<RadioRegions> _activeregions;
        /// <summary>
        /// These option dictionaries start null. Clear assigns single-entry dictionaries only to
        /// the address mode and device type lists.
        /// </summary>
        private Dictionary<RadioParamAddressModes, String> _addressmodelist;
        private Dictionary<byte, String> _packettimeoutlist;
        private Dictionary<byte, String> _packetendcharacterlist;
        private Dictionary<byte, String> _protocolmodelist;
        private Dictionary<RadioParamDeviceTypes, String> _devicetypelist;
        private Dictionary<byte, String> _uartbaudratelist;

        #endregion
        #region public properties

        /// <summary>
        /// Compares by reference, so assigning the same instance again raises nothing.
        /// </summary>
        public RadioDeviceObject Device
        {
            get { return _device; }
            set
            {
                if (_device != value)
                {
                    _device = value;
                    RaisePropertyChanged(() => Device);
                }
            }
        }
        /// <summary>
        /// Plain auto-property with no change notification; Clear replaces it with an empty array.
        /// </summary>
        public byte[] Bytes { get; set; } = new byte[] { };

        public String Filename
        {
            get { return _filename; }
            set
            {
                if (_filename != value)
                {
                    _filename = value;
                    RaisePropertyChanged(() => Filename);
                }
            }
        }

        public String RFChannelConnectionInfo
        {
            get { return _rfchannelconnectioninfo; }
            set
            {
                if (_rfchannelconnectioninfo != value)
                {
                    _rfchannelconnectioninfo = value;
                    RaisePropertyChanged(() => RFChannelConnectionInfo);
                }
            }
        }

        public String RFPowerConnectionInfo
        {
            get { return _rfpowerconnectioninfo; }
            set
            {
                if (_rfpowerconnectioninfo != value)
                {
                    _rfpowerconnectioninfo = value;
                    RaisePropertyChanged(() => RFPowerConnectionInfo);
                }
            }
        }
        /// <summary>
        /// Read-only labels for each power class. They are computed on every read and have no
        /// backing field or notification of their own.
        /// </summary>
        public String PowerDistanceMin { get { return this.PowerDistanceText(RadioPowerClasses.Min); } }
        public String PowerDistanceShort { get { return this.PowerDistanceText(RadioPowerClasses.Short); } }
        public String PowerDistanceMean { get { return this.PowerDistanceText(RadioPowerClasses.Mean); } }
        public String PowerDistanceLong { get { return this.PowerDistanceText(RadioPowerClasses.Long); } }
        public String PowerDistanceMax { get { return this.PowerDistanceText(RadioPowerClasses.Max); } }
        /// <summary>
        /// Builds "&lt;class label&gt;" or "&lt;class label&gt; (&lt;distance&gt;)". The distance
        /// is taken only when the class's item ID is also a key in RFPowerList. For example, if
        /// Long maps to ID 5 with Distance "1 km" and RFPowerList holds key 5, the result is the
        /// converter's label for Long followed by " (1 km)".
        /// </summary>
        private String PowerDistanceText(RadioPowerClasses powerclass)
        {
            if (this.RFPowerClassList != null && this.RFPowerClassList.ContainsKey(powerclass))
            {
                // The converter is called with null for the target type, parameter and culture,
                // and its result is cast to String.
                String classlabel = (String)(new RadioPowerClassValueConverter()).Convert(powerclass, null, null, null);
                String dist = "";
                RadioRFPowerClassItem rfpowerclassitem = this.RFPowerClassList[powerclass];
                // RFPowerList is not null-checked here, so it must be non-null whenever
                // RFPowerClassList holds this class.
                if (this.RFPowerList.ContainsKey(rfpowerclassitem.ID))
                {
                    dist = rfpowerclassitem.Distance;
                }
                return string.Format("{0}{1}", classlabel, string.IsNullOrEmpty(dist) ? "" : string.Format(" ({0})", dist));
            }
            // Without a class list, or with no entry for this class, only the converter label is
            // returned.
            return (String)(new RadioPowerClassValueConverter()).Convert(powerclass, null, null, null);
        }

        public String PowerClassMin { get { return this.PowerClassText(RadioPowerClasses.Min); } }
        public String PowerClassShort { get { return this.PowerClassText(RadioPowerClasses.Short); } }
        public String PowerClassMean { get { return this.PowerClassText(RadioPowerClasses.Mean); } }
        public String PowerClassLong { get { return this.PowerClassText(RadioPowerClasses.Long); } }
        public String PowerClassMax { get { return this.PowerClassText(RadioPowerClasses.Max); } }
        /// <summary>
        /// Returns the power level label linked to a class through its item ID, or "" when the
        /// class is unknown or its ID is missing from RFPowerList.
        /// </summary>
        private String PowerClassText(RadioPowerClasses powerclass)
        {
            if (this.RFPowerClassList != null && this.RFPowerClassList.ContainsKey(powerclass))
            {
                RadioRFPowerClassItem rfpowerclassitem = this.RFPowerClassList[powerclass];
                if (this.RFPowerList.ContainsKey(rfpowerclassitem.ID))
                {
                    return this.RFPowerList[rfpowerclassitem.ID].Label;
                }
            }
            return "";
        }

        public String SystemIDInfo
        {
            get { return _systemidinfo; }
            set
            {
                if (_systemidinfo != value)
                {
                    _systemidinfo = value;
                    RaisePropertyChanged(() => SystemIDInfo);
                }
            }
        }

        public String UniqueIDInfo
        {
            get { return _uniqueidinfo; }
            set
            {
                if (_uniqueidinfo != value)
                {
                    _uniqueidinfo = value;
                    RaisePropertyChanged(() => UniqueIDInfo);
                }
            }
        }

        public String DestinationIDInfo
        {
            get { return _destinationidinfo; }
            set
            {
                if (_destinationidinfo != value)
                {
                    _destinationidinfo = value;
                    RaisePropertyChanged(() => DestinationIDInfo);
                }
            }
        }

        /// <summary>
        /// Exposes the info object for the channel, so views can bind to its flags.
        /// </summary>
        public RadioParameterInfoObject RFChannelInfo { get { return this._rfchannelinfo; } }

        /// <summary>
        /// A real change marks the channel as modified. It also notifies Modified, the raw value,
        /// the selected list entry and the in-list flag, because all four depend on _rfchannel.
        /// </summary>
        public byte RFChannel
        {
            get { return this._rfchannel; }
            set
            {
                if (this._rfchannel != value)
                {
                    this._rfchannel = value;
                    this.RFChannelInfo.Modified = true;
                    RaisePropertyChanged(() => this.Modified);
                    RaisePropertyChanged(() => this.RFChannel);
                    RaisePropertyChanged(() => this.SelectedRFChannel);
                    RaisePropertyChanged(() => this.SelectedRFChannelInList);
                }
            }
        }

        public RadioParameterInfoObject RFPowerInfo { get { return this._rfpowerinfo; } }

        public byte RFPower
        {
            get { return this._rfpower; }
            set
            {
                if (this._rfpower != value)
                {
                    this._rfpower = value;
                    this.RFPowerInfo.Modified = true;
                    RaisePropertyChanged(() => this.Modified);
                    RaisePropertyChanged(() => this.RFPower);
                    RaisePropertyChanged(() => this.SelectedRFPower);
                }
            }
        }

        /// <summary>
        /// Choosing a class copies that class's item ID into RFPower through the property, so
        /// RFPowerInfo becomes modified and its notifications fire when the ID differs. If the
        /// class is not in the dictionary, only the class changes and RFPower keeps its value.
        /// </summary>
        public RadioPowerClasses PowerClass
        {
            get { return this._powerclass; }
            set
            {
                if (this._powerclass != value)
                {
                    this._powerclass = value;
                    if (this._rfpowerclasslist != null && this._rfpowerclasslist.ContainsKey(this._powerclass))
                    {
                        // Runs after _powerclass is updated, so the lookup uses the new class.
                        this.RFPower = this._rfpowerclasslist[this._powerclass].ID;
                    }
                    RaisePropertyChanged(() => this.PowerClass);
                }
            }
        }

        public RadioParameterInfoObject RFDataRateInfo { get { return _rfdatarateinfo; } }

        public byte RFDataRate
        {
            get { return _rfdatarate; }
            set
            {
                if (_rfdatarate != value)
                {
                    _rfdatarate = value;
                    RFDataRateInfo.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => RFDataRate);
                    RaisePropertyChanged(() => SelectedRFDataRate);
                }
            }
        }

        public RadioParameterInfoObject AddressModeInfo { get { return _addressmodeinfo; } }

        public RadioParamAddressModes AddressMode
        {
            get { return _addressmode; }
            set
            {
                if (_addressmode != value)
                {
                    _addressmode = value;
                    AddressModeInfo.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => AddressMode);
                    RaisePropertyChanged(() => SelectedAddressMode);
                }
            }
        }

        public RadioParameterInfoObject UniqueID1Info { get { return _uniqueid1info; } }

        /// <summary>
        /// Out-of-range values are clamped before the comparison. For example, with Minimum 1 and
        /// Maximum 100, setting 0 stores 1 and setting 500 stores 100. A clamped value equal to the
        /// current one raises nothing and leaves Modified unchanged.
        /// </summary>
        public UInt16 UniqueID1
        {
            get { return _uniqueid1; }
            set
            {
                if (value < _uniqueid1info.Minimum) value = (UInt16)_uniqueid1info.Minimum;
                if (value > _uniqueid1info.Maximum) value = (UInt16)_uniqueid1info.Maximum;

                if (_uniqueid1 != value)
                {
                    _uniqueid1 = value;
                    UniqueID1Info.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => UniqueID1);
                }
            }
        }
        /// <summary>
        /// Same clamp, modified flag and notification pattern as UniqueID1, using its own info
        /// object's range.
        /// </summary>
        public RadioParameterInfoObject UniqueID2Info { get { return _uniqueid2info; } }

        public UInt16 UniqueID2
        {
            get { return _uniqueid2; }
            set
            {
                if (value < _uniqueid2info.Minimum) value = (UInt16)_uniqueid2info.Minimum;
                if (value > _uniqueid2info.Maximum) value = (UInt16)_uniqueid2info.Maximum;

                if (_uniqueid2 != value)
                {
                    _uniqueid2 = value;
                    UniqueID2Info.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => UniqueID2);
                }
            }
        }
        public RadioParameterInfoObject UniqueID3Info { get { return _uniqueid3info; } }

        public UInt16 UniqueID3
        {
            get { return _uniqueid3; }
            set
            {
                if (value < _uniqueid3info.Minimum) value = (UInt16)_uniqueid3info.Minimum;
                if (value > _uniqueid3info.Maximum) value = (UInt16)_uniqueid3info.Maximum;

                if (_uniqueid3 != value)
                {
                    _uniqueid3 = value;
                    UniqueID3Info.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => UniqueID3);
                }
            }
        }
        public RadioParameterInfoObject UniqueID4Info { get { return _uniqueid4info; } }

        public UInt16 UniqueID4
        {
            get { return _uniqueid4; }
            set
            {
                if (value < _uniqueid4info.Minimum) value = (UInt16)_uniqueid4info.Minimum;
                if (value > _uniqueid4info.Maximum) value = (UInt16)_uniqueid4info.Maximum;

                if (_uniqueid4 != value)
                {
                    _uniqueid4 = value;
                    UniqueID4Info.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => UniqueID4);
                }
            }
        }

        /// <summary>
        /// The four system ID parts follow the same clamp pattern as the unique IDs, each against
        /// its own info object.
        /// </summary>
        public RadioParameterInfoObject SystemID1Info { get { return _systemid1info; } }

        public UInt16 SystemID1
        {
            get { return _systemid1; }
            set
            {
                if (value < _systemid1info.Minimum) value = (UInt16)_systemid1info.Minimum;
                if (value > _systemid1info.Maximum) value = (UInt16)_systemid1info.Maximum;

                if (_systemid1 != value)
                {
                    _systemid1 = value;
                    SystemID1Info.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => SystemID1);
                }
            }
        }

        public RadioParameterInfoObject SystemID2Info { get { return _systemid2info; } }

        public UInt16 SystemID2
        {
            get { return _systemid2; }
            set
            {
                if (value < _systemid2info.Minimum) value = (UInt16)_systemid2info.Minimum;
                if (value > _systemid2info.Maximum) value = (UInt16)_systemid2info.Maximum;

                if (_systemid2 != value)
                {
                    _systemid2 = value;
                    SystemID2Info.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => SystemID2);
                }
            }
        }

        public RadioParameterInfoObject SystemID3Info { get { return _systemid3info; } }

        public UInt16 SystemID3
        {
            get { return _systemid3; }
            set
            {
                if (value < _systemid3info.Minimum) value = (UInt16)_systemid3info.Minimum;
                if (value > _systemid3info.Maximum) value = (UInt16)_systemid3info.Maximum;

                if (_systemid3 != value)
                {
                    _systemid3 = value;
                    SystemID3Info.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => SystemID3);
                }
            }
        }

        public RadioParameterInfoObject SystemID4Info { get { return _systemid4info; } }

        public UInt16 SystemID4
        {
            get { return _systemid4; }
            set
            {
                if (value < _systemid4info.Minimum) value = (UInt16)_systemid4info.Minimum;
                if (value > _systemid4info.Maximum) value = (UInt16)_systemid4info.Maximum;

                if (_systemid4 != value)
                {
                    _systemid4 = value;
                    SystemID4Info.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => SystemID4);
                }
            }
        }

        /// <summary>
        /// The four destination ID parts also clamp to their own info objects. UpdateConnectionInfo
        /// shows only part 1 or all four, depending on AddressMode.
        /// </summary>
        public RadioParameterInfoObject DestinationID1Info { get { return _destinationid1info; } }

        public UInt16 DestinationID1
        {
            get { return _destinationid1; }
            set
            {
                if (value < _destinationid1info.Minimum) value = (UInt16)_destinationid1info.Minimum;
                if (value > _destinationid1info.Maximum) value = (UInt16)_destinationid1info.Maximum;

                if (_destinationid1 != value)
                {
                    _destinationid1 = value;
                    DestinationID1Info.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => DestinationID1);
                }
            }
        }

        public RadioParameterInfoObject DestinationID2Info { get { return _destinationid2info; } }

        public UInt16 DestinationID2
        {
            get { return _destinationid2; }
            set
            {
                if (value < _destinationid2info.Minimum) value = (UInt16)_destinationid2info.Minimum;
                if (value > _destinationid2info.Maximum) value = (UInt16)_destinationid2info.Maximum;

                if (_destinationid2 != value)
                {
                    _destinationid2 = value;
                    DestinationID2Info.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => DestinationID2);
                }
            }
        }

        public RadioParameterInfoObject DestinationID3Info { get { return _destinationid3info; } }

        public UInt16 DestinationID3
        {
            get { return _destinationid3; }
            set
            {
                if (value < _destinationid3info.Minimum) value = (UInt16)_destinationid3info.Minimum;
                if (value > _destinationid3info.Maximum) value = (UInt16)_destinationid3info.Maximum;

                if (_destinationid3 != value)
                {
                    _destinationid3 = value;
                    DestinationID3Info.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => DestinationID3);
                }
            }
        }

        public RadioParameterInfoObject DestinationID4Info { get { return _destinationid4info; } }

        public UInt16 DestinationID4
        {
            get { return _destinationid4; }
            set
            {
                if (value < _destinationid4info.Minimum) value = (UInt16)_destinationid4info.Minimum;
                if (value > _destinationid4info.Maximum) value = (UInt16)_destinationid4info.Maximum;

                if (_destinationid4 != value)
                {
                    _destinationid4 = value;
                    DestinationID4Info.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => DestinationID4);
                }
            }
        }

        public RadioParameterInfoObject BroadcastAddressInfo { get { return _broadcastaddressinfo; } }

        public Byte BroadcastAddress
        {
            get { return _broadcastaddress; }
            set
            {
                // The Minimum and Maximum are assigned to a byte without a cast here, unlike the
                // UInt16 setters.
                if (value < _broadcastaddressinfo.Minimum) value = _broadcastaddressinfo.Minimum;
                if (value > _broadcastaddressinfo.Maximum) value = _broadcastaddressinfo.Maximum;

                if (_broadcastaddress != value)
                {
                    _broadcastaddress = value;
                    BroadcastAddressInfo.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => BroadcastAddress);
                }
            }
        }

        public RadioParameterInfoObject PacketTimeoutInfo { get { return _packettimeoutinfo; } }

        /// <summary>
        /// No clamping for this setting and the ones after it. Valid values come from the matching
        /// option dictionary through the Selected* property.
        /// </summary>
        public byte PacketTimeout
        {
            get { return _packettimeout; }
            set
            {
                if (_packettimeout != value)
                {
                    _packettimeout = value;
                    PacketTimeoutInfo.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => PacketTimeout);
                    RaisePropertyChanged(() => SelectedPacketTimeout);
                }
            }
        }

        public RadioParameterInfoObject PacketEndCharacterInfo { get { return _packetendcharacterinfo; } }

        public byte PacketEndCharacter
        {
            get { return _packetendcharacter; }
            set
            {
                if (_packetendcharacter != value)
                {
                    _packetendcharacter = value;
                    PacketEndCharacterInfo.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => PacketEndCharacter);
                    RaisePropertyChanged(() => SelectedPacketEndCharacter);
                }
            }
        }

        public RadioParameterInfoObject ProtocolModeInfo { get { return _protocolmodeinfo; } }

        public byte ProtocolMode
        {
            get { return _protocolmode; }
            set
            {
                if (_protocolmode != value)
                {
                    _protocolmode = value;
                    ProtocolModeInfo.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => ProtocolMode);
                    RaisePropertyChanged(() => SelectedProtocolMode);
                }
            }
        }

        public RadioParameterInfoObject DeviceTypeInfo { get { return _devicetypeinfo; } }
        public RadioParamDeviceTypes DeviceType
        {
            get { return _devicetype; }
            set
            {
                if (_devicetype != value)
                {
                    _devicetype = value;
                    DeviceTypeInfo.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => DeviceType);
                    RaisePropertyChanged(() => SelectedDeviceType);
                }
            }
        }

        public RadioParameterInfoObject UARTBaudRateInfo { get { return _uartbaudrateinfo; } }

        public byte UARTBaudRate
        {
            get { return _uartbaudrate; }
            set
            {
                if (_uartbaudrate != value)
                {
                    _uartbaudrate = value;
                    UARTBaudRateInfo.Modified = true;
                    RaisePropertyChanged(() => Modified);
                    RaisePropertyChanged(() => UARTBaudRate);
                    RaisePropertyChanged(() => SelectedUARTBaudRate);
                }
            }
        }

        /// <summary>
        /// Plain list without notification; Clear empties it in place rather than replacing it.
        /// </summary>
        public List<Byte> Addresses { get; set; } = new List<Byte>();

        /// <summary>
        /// Readonly dictionary keyed by test mode type; callers add or remove entries directly, and
        /// Clear empties it.
        /// </summary>
        private readonly Dictionary<RadioTestModeTypes, RadioTestModeObject> _testmodes = new Dictionary<RadioTestModeTypes, RadioTestModeObject>();
        public Dictionary<RadioTestModeTypes, RadioTestModeObject> TestModes { get { return this._testmodes; } }

        /// <summary>
        /// Computed from the dictionary on each read. Adding or removing a test mode raises no
        /// notification for it.
        /// </summary>
        public bool TestModeCarrierTXActive { get { return this.TestModes.ContainsKey(RadioTestModeTypes.CarrierTX); } }

        /// <summary>
        /// Only Region itself is announced. RFChannelFilteredList and SelectedRFChannel depend on
        /// Region, but this setter does not raise them.
        /// </summary>
        public RadioRegions Region
        {
            get { return this._region; }
            set
            {
                if (this._region != value)
                {
                    this._region = value;
                    RaisePropertyChanged(() => this.Region);
                }
            }
        }

        /// <summary>
        /// Frequency bands used by GetFilteredRFChannels to decide which channels are shown; filled
        /// elsewhere and emptied by Clear.
        /// </summary>
        private readonly ObservableCollection<RadioFilterItem> _filteritems = new ObservableCollection<RadioFilterItem>();
        public ObservableCollection<RadioFilterItem> FilterItems { get { return this._filteritems; } }
        /// <summary>
        /// Assigning a new channel dictionary recomputes ActiveRegions at once. That step reads
        /// Device.Type, so the device must already be in place.
        /// </summary>
        public Dictionary<byte, RadioRFChannelItem> RFChannelList
        {
            get { return this._rfchannellist; } 
            set
            {
                this._rfchannellist = value;
                this.UpdateRFChannelRegions();
            }
        }
        /// <summary>
        /// Rebuilt from the channel dictionary on every read, so repeated reads repeat the
        /// filtering.
        /// </summary>
        public Dictionary<byte, String> RFChannelFilteredList { get { return this.GetFilteredRFChannels(this._rfchannellist); } }
        /// <summary>
        /// Returns the filtered entry whose key equals the stored channel. If the stored channel
        /// was filtered out, it returns the first filtered entry instead, without changing
        /// RFChannel.
        /// </summary>
        public KeyValuePair<byte, String> SelectedRFChannel
        {
            get
            {
                foreach (KeyValuePair<byte, String> item in this.RFChannelFilteredList)
                {
                    if (item.Key == this._rfchannel) return item;
                }
                if (this.RFChannelFilteredList.Count > 0)
                {
                    return this.RFChannelFilteredList.First();
                }
                // Fallback when the filter leaves nothing: key 255 with an empty label.
                return new KeyValuePair<byte, String>(255, "");
            }
            set
            {
                // Writes through RFChannel so the modified flag and dependent notifications are
                // handled there.
                this.RFChannel = value.Key;
            }
        }
        /// <summary>
        /// Reports whether the stored channel survives the current filter. It can be false while
        /// SelectedRFChannel shows a different, first entry.
        /// </summary>
        public bool SelectedRFChannelInList 
        {
            get { return this.RFChannelFilteredList.ContainsKey(this.RFChannel);}
        }

        /// <summary>
        /// Setter only swaps the reference. Nothing is notified, and power classes or ActiveRegions
        /// are not recomputed.
        /// </summary>
        public Dictionary<byte, RadioRFPowerItem> RFPowerList
        {
            get { return this._rfpowerlist; }
            set { this._rfpowerlist = value; }
        }
        /// <summary>
        /// Maps every power level to its label, with no filtering.
        /// </summary>
        public Dictionary<byte, String> RFPowerFilteredList { get { return this.GetFilteredRFPowerList(this._rfpowerlist); } }
        /// <summary>
        /// Same lookup and fallback as SelectedRFChannel, but over the power list: the matching
        /// entry, else the first, else (255, "").
        /// </summary>
        public KeyValuePair<byte, String> SelectedRFPower
        {
            get
            {
                foreach(KeyValuePair<byte, String> item in this.RFPowerFilteredList)
                {
                    if (item.Key == this._rfpower) return item;
                }
                if (this.RFPowerFilteredList.Count > 0)
                {
                    return this.RFPowerFilteredList.First();
                }
                return new KeyValuePair<byte, String>(255,"");
            }
            set
            {
                this.RFPower = value.Key;
            }
        }

        public Dictionary<RadioPowerClasses, RadioRFPowerClassItem> RFPowerClassList
        {
            get { return this._rfpowerclasslist; }
            set { this._rfpowerclasslist = value; }
        }

        public Dictionary<byte, String> RFDataRateList
        {
            get { return _rfdataratelist; }
            set { _rfdataratelist = value; }
        }

        /// <summary>
        /// Unlike the channel and power lookups, this one has no empty fallback. First() throws on
        /// an empty dictionary, and a null list throws as well, so RFDataRateList must hold at
        /// least one entry before this getter is read.
        /// </summary>
        public KeyValuePair<byte, String> SelectedRFDataRate
        {
            get
            {
                foreach (KeyValuePair<byte, String> item in _rfdataratelist)
                {
                    if (item.Key == _rfdatarate) return item;
                }
                return _rfdataratelist.First();
            }
            set
            {
                RFDataRate = value.Key;
            }
        }

        /// <summary>
        /// Filled by UpdateRFChannelRegions; the same list instance is returned every time.
        /// </summary>
        public List<RadioRegions> ActiveRegions { get { return this._activeregions; } }

        public Dictionary<RadioParamAddressModes, String> AddressModeList
        {
            get { return this._addressmodelist; }
            set { this._addressmodelist = value; }
        }

        /// <summary>
        /// Returns the entry matching AddressMode, else the first entry. After Clear the list holds
        /// only NoAddressing, so that entry is the fallback.
        /// </summary>
        public KeyValuePair<RadioParamAddressModes, String> SelectedAddressMode
        {
            get
            {
                foreach (KeyValuePair<RadioParamAddressModes, String> item in this._addressmodelist)
                {
                    if (item.Key == _addressmode) return item;
                }
                return this._addressmodelist.First();
            }
            set
            {
                AddressMode = value.Key;
            }
        }

        public Dictionary<byte, String> PacketTimeoutList
        {
            get { return this._packettimeoutlist; }
            set { this._packettimeoutlist = value; }
        }
        /// <summary>
        /// Same match-or-first lookup as the other Selected* properties. The packet timeout list is
        /// only set by callers, so it must be non-null and non-empty before this is read.
        /// </summary>
        public KeyValuePair<byte, String> SelectedPacketTimeout
        {
            get
            {
                foreach (KeyValuePair<byte, String> item in this._packettimeoutlist)
                {
                    if (item.Key == this._packettimeout) return item;
                }
                return this._packettimeoutlist.First();
            }
            set
            {
                PacketTimeout = value.Key;
            }
        }

        public Dictionary<byte, String> PacketEndCharacterList
        {
            get { return this._packetendcharacterlist; }
            set { this._packetendcharacterlist = value; }
        }
        public KeyValuePair<byte, String> SelectedPacketEndCharacter
        {
            get
            {
                foreach (KeyValuePair<byte, String> item in this._packetendcharacterlist)
                {
                    if (item.Key == this._packetendcharacter) return item;
                }
                return this._packetendcharacterlist.First();
            }
            set
            {
                PacketEndCharacter = value.Key;
            }
        }

        public Dictionary<byte, String> ProtocolModeList
        {
            get { return this._protocolmodelist; }
            set { this._protocolmodelist = value; }
        }
        public KeyValuePair<byte, String> SelectedProtocolMode
        {
            get
            {
                foreach (KeyValuePair<byte, String> item in this._protocolmodelist)
                {
                    if (item.Key == this._protocolmode) return item;
                }
                return this._protocolmodelist.First();
            }
            set
            {
                ProtocolMode = value.Key;
            }
        }

        public Dictionary<RadioParamDeviceTypes, String> DeviceTypeList
        {
            get { return this._devicetypelist; }
            set { this._devicetypelist = value; }
        }
        /// <summary>
        /// After Clear the only entry is Router with an empty label, which matches the default
        /// device type.
        /// </summary>
        public KeyValuePair<RadioParamDeviceTypes, String> SelectedDeviceType
        {
            get
            {
                foreach (KeyValuePair<RadioParamDeviceTypes, String> item in this._devicetypelist)
                {
                    if (item.Key == this._devicetype) return item;
                }
                return this._devicetypelist.First();
            }
            set
            {
                DeviceType = value.Key;
            }
        }

        public Dictionary<byte, String> UARTBaudRateList
        {
            get { return this._uartbaudratelist; }
            set { this._uartbaudratelist = value; }
        }
        public KeyValuePair<byte, String> SelectedUARTBaudRate
        {
            get
            {
                foreach (KeyValuePair<byte, String> item in this._uartbaudratelist)
                {
                    if (item.Key == this._uartbaudrate) return item;
                }
                return this._uartbaudratelist.First();
            }
            set
            {
                UARTBaudRate = value.Key;
            }
        }

        /// <summary>
        /// True if any of the 22 per-setting info objects is flagged. Region, PowerClass, Filename
        /// and Device are not part of this check.
        /// </summary>
        public bool Modified
        {

            get
            {
                return this._rfchannelinfo.Modified ||

                       this._rfpowerinfo.Modified ||

                       this._rfdatarateinfo.Modified ||

                       this._addressmodeinfo.Modified ||

                       this._uniqueid1info.Modified ||
                    this._uniqueid2info.Modified ||
                    this._uniqueid3info.Modified ||
                    this._uniqueid4info.Modified ||

                    this._systemid1info.Modified ||
                    this._systemid2info.Modified ||
                    this._systemid3info.Modified ||
                    this._systemid4info.Modified ||

                    this._destinationid1info.Modified ||
                    this._destinationid2info.Modified ||
                    this._destinationid3info.Modified ||
                    this._destinationid4info.Modified ||

                    this._broadcastaddressinfo.Modified ||

                    this._packettimeoutinfo.Modified ||

                    this._packetendcharacterinfo.Modified ||

                    this._protocolmodeinfo.Modified ||

                    this._devicetypeinfo.Modified ||

                    this._uartbaudrateinfo.Modified;
            }
        }

        #endregion
        #region constructor

        /// <summary>
        /// Creates only the channel, power, power class and active region collections. The other
        /// option dictionaries stay null until they are assigned or Clear runs.
        /// </summary>
        public RadioParameterObject()
        {
            this._rfchannellist = new Dictionary<byte, RadioRFChannelItem>();
            this._rfpowerlist = new Dictionary<byte, RadioRFPowerItem>();
            this._rfpowerclasslist = new Dictionary<RadioPowerClasses, RadioRFPowerClassItem>();
            this._activeregions = new List<RadioRegions>();
        }

        #endregion
        #region public functions

        /// <summary>
        /// Resets per-connection data: test modes, filter items, file name, raw bytes, addresses
        /// and device state. It also clears every Active and Modified flag. The setting values
        /// themselves and the channel, power and class dictionaries are kept.
        /// </summary>
        public void Clear()
        {
            this._testmodes.Clear();
            this._filteritems.Clear();

            this.Filename = "";
            this.Bytes = new byte[] { };
            this.Addresses.Clear();
            this.Device.Clear();
            // Single-entry lists with empty labels give SelectedAddressMode and SelectedDeviceType
            // an entry to return after a reset.
            this._addressmodelist = new Dictionary<RadioParamAddressModes, String>()
            {
                { RadioParamAddressModes.NoAddressing, "" }
            };
            this._devicetypelist = new Dictionary<RadioParamDeviceTypes, String>()
            {
                { RadioParamDeviceTypes.Router, "" }
            };

            // Flags are cleared last, after the other resets, so the object reports nothing as
            // modified once Clear returns.
            this.ClearActivity();
            this.ClearModified();
        }

        /// <summary>
        /// Resets the Active flag of all 22 settings. It does not touch the values or the Modified
        /// flags.
        /// </summary>
        public void ClearActivity()
        {
            this.RFChannelInfo.Active = false;
            this.RFPowerInfo.Active = false;
            this.RFDataRateInfo.Active = false;
            this.AddressModeInfo.Active = false;

            this.UniqueID1Info.Active = false;
            this.UniqueID2Info.Active = false;
            this.UniqueID3Info.Active = false;
            this.UniqueID4Info.Active = false;

            this.SystemID1Info.Active = false;
            this.SystemID2Info.Active = false;
            this.SystemID3Info.Active = false;
            this.SystemID4Info.Active = false;

            this.DestinationID1Info.Active = false;
            this.DestinationID2Info.Active = false;
            this.DestinationID3Info.Active = false;
            this.DestinationID4Info.Active = false;

            this.BroadcastAddressInfo.Active = false;

            this.PacketTimeoutInfo.Active = false;
            this.PacketEndCharacterInfo.Active = false;
            this.ProtocolModeInfo.Active = false;
            this.DeviceTypeInfo.Active = false;
            this.UARTBaudRateInfo.Active = false;
        }

        /// <summary>
        /// Marks all 22 settings as unmodified, so Modified becomes false. It does not raise a
        /// Modified notification itself.
        /// </summary>
        public void ClearModified()
        {
            this.RFChannelInfo.Modified = false;
            this.RFPowerInfo.Modified = false;
            this.RFDataRateInfo.Modified = false;
            this.AddressModeInfo.Modified = false;

            this.UniqueID1Info.Modified = false;
            this.UniqueID2Info.Modified = false;
            this.UniqueID3Info.Modified = false;
            this.UniqueID4Info.Modified = false;

            this.SystemID1Info.Modified = false;
            this.SystemID2Info.Modified = false;
            this.SystemID3Info.Modified = false;
            this.SystemID4Info.Modified = false;

            this.DestinationID1Info.Modified = false;
            this.DestinationID2Info.Modified = false;
            this.DestinationID3Info.Modified = false;
            this.DestinationID4Info.Modified = false;

            this.BroadcastAddressInfo.Modified = false;

            this.PacketTimeoutInfo.Modified = false;
            this.PacketEndCharacterInfo.Modified = false;
            this.ProtocolModeInfo.Modified = false;
            this.DeviceTypeInfo.Modified = false;
            this.UARTBaudRateInfo.Modified = false;
        }

        /// <summary>
        /// Rebuilds the channel, power and address summary strings from the current values and
        /// lists. When the address mode info is not Active, it also picks an address mode from the
        /// device kind.
        /// </summary>
        public void UpdateConnectionInfo()
        {
            // An unknown channel, or no channel list, gives an empty channel summary.
            if (this.RFChannelList != null && this.RFChannelList.ContainsKey(this.RFChannel))
            {
                this.RFChannelConnectionInfo = this.RFChannelList[this.RFChannel].Label;
            }
            else
            {
                this.RFChannelConnectionInfo = "";
            }

            // With no power levels at all, the power summary is empty and the class lookup is
            // skipped.
            if (this.RFPowerList != null && this.RFPowerList.Count > 0)
            {
                String classlabel = "";
                if (this.RFPowerClassList != null)
                {
                    // Takes the first class, in dictionary order, whose item ID equals the current
                    // power level. If several classes share an ID, the first one wins.
                    foreach (KeyValuePair<RadioPowerClasses, RadioRFPowerClassItem> item in this.RFPowerClassList)
                    {
                        if (item.Value.ID.Equals(this._rfpower))
                        {
                            // Passes false as the converter parameter, whereas PowerDistanceText
                            // passes null; the label text comes from the converter.
                            classlabel = (String)(new RadioPowerClassValueConverter()).Convert(item.Key, null, false, null);
                            break;
                        }
                    }
                }

                String powerlabel;
                if (this.RFPowerList != null && this.RFPowerList.ContainsKey(this._rfpower))
                {
                    powerlabel = this.RFPowerList[this._rfpower].Label;
                }
                else
                {
                    // When the stored level has no entry, the text of SelectedRFPower is used.
                    // That is the first power level's label, so the summary can name a level other
                    // than the one stored.
                    powerlabel = this.SelectedRFPower.Value;
                }

                if (!string.IsNullOrEmpty(classlabel))
                {
                    // For example, class label "Long" and power label "10 dBm" give "Long (10
                    // dBm)". Without a class label, only the power label is shown.
                    this.RFPowerConnectionInfo = string.Format("{0} ({1})", classlabel, powerlabel);
                }
                else
                {
                    this.RFPowerConnectionInfo = powerlabel;
                }
            }
            else
            {
                this.RFPowerConnectionInfo = "";
            }

            // The mode is derived only when the address mode info is not Active. RC232 devices get
            // one-byte addressing, TM devices four-byte addressing and all others none.
            if (!AddressModeInfo.Active)
            {
                if (this.Device.DeviceIsRC232)
                {
                    this.AddressMode = RadioParamAddressModes.OneByteAddressing;
                }
                else if (this.Device.DeviceIsTM)
                {
                    this.AddressMode = RadioParamAddressModes.FourByteAddressing;
                }
                else
                {
                    this.AddressMode = RadioParamAddressModes.NoAddressing;
                }
               // The derived mode is not a user edit, so its modified flag is reset after the
               // AddressMode setter set it.
               this.AddressModeInfo.Modified = false;
            }

            //set connection info
            switch (this.AddressMode)
            {
                // UseAddressing and OneByteAddressing show only the first ID of each group.
                // DestinationIDInfo is not updated for the default case, so it keeps its previous
                // text.
                case RadioParamAddressModes.UseAddressing:
                case RadioParamAddressModes.OneByteAddressing:
                    this.SystemIDInfo = string.Format("{0}", this.SystemID1);
                    this.UniqueIDInfo = string.Format("{0}", this.UniqueID1);
                    this.DestinationIDInfo = string.Format("{0}", this.DestinationID1);
                    break;
                // Joins the four parts with dashes; for example, system ID parts 1, 2, 3 and 4
                // give "1-2-3-4".
                case RadioParamAddressModes.FourByteAddressing:
                    this.SystemIDInfo = string.Format("{0}-{1}-{2}-{3}", this.SystemID1, this.SystemID2, this.SystemID3, this.SystemID4);
                    this.UniqueIDInfo = string.Format("{0}-{1}-{2}-{3}", this.UniqueID1, this.UniqueID2, this.UniqueID3, this.UniqueID4);
                    this.DestinationIDInfo = string.Format("{0}-{1}-{2}-{3}", this.DestinationID1, this.DestinationID2, this.DestinationID3, this.DestinationID4);
                    break;
                // Other modes, including NoAddressing, leave all three ID summaries unchanged.
                default:
                    break;
            }
        }

        /// <summary>
        /// Looks up which class owns the current power level. When one is found, the PowerClass
        /// setter writes the same ID back to RFPower. That causes no change, so RFPower stays
        /// unmodified. When none matches, PowerClass keeps its previous value.
        /// </summary>
        public void UpdatePowerClass()
        {
            if (this.RFPowerClassList != null)
            {
                foreach (KeyValuePair<RadioPowerClasses, RadioRFPowerClassItem> item in this.RFPowerClassList)
                {
                    if (item.Value.ID.Equals(this.RFPower))
                    {
                        this.PowerClass = item.Key;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds ActiveRegions in place. A region is added when at least one channel passes that
        /// region's band filter. Some regions are then removed by the rules below, and listeners
        /// are told once at the end.
        /// </summary>
        public void UpdateRFChannelRegions()
        {
            this._activeregions.Clear();
            // Walks every enum value, including None and All. None is never added, and All is
            // added whenever the channel dictionary is non-empty.
            foreach (RadioRegions region in Enum.GetValues(typeof(RadioRegions)))
            {
                if (this.HasFilteredRFChannels(this._rfchannellist, region))
                {
                    this._activeregions.Add(region);
                }
            }
            // DACH is dropped only for GT and TMEurope devices; it stays for other device types.
            if (this._activeregions.Contains(RadioRegions.DACH))
            {
                switch (this.Device.Type)
                {
                    case RadioDeviceTypes.GT:
                    case RadioDeviceTypes.TMEurope:
                        this._activeregions.Remove(RadioRegions.DACH);
                        break;
                    default:
                        break;
                }
            }
            // EU, NorthAmerica and India are removed for every device, so they never appear in
            // ActiveRegions.
            if (this._activeregions.Contains(RadioRegions.EU))
            {
                this._activeregions.Remove(RadioRegions.EU);
            }
            if (this._activeregions.Contains(RadioRegions.NorthAmerica))
            {
                this._activeregions.Remove(RadioRegions.NorthAmerica);
            }
            if (this._activeregions.Contains(RadioRegions.India))
            {
                this._activeregions.Remove(RadioRegions.India);
            }
            RaisePropertyChanged(() => this.ActiveRegions);
        }
        #endregion
        #region private functions

        /// <summary>
        /// Returns the channels the current Region allows, as key to label. None gives an empty
        /// result, and All passes every channel.
        /// </summary>
        private Dictionary<byte, String> GetFilteredRFChannels(Dictionary<byte, RadioRFChannelItem> items)
        {
            Dictionary<byte, String> result = new Dictionary<byte, String>();
            switch (this.Region)
            {
                case RadioRegions.None:
                    break;
                case RadioRegions.All:
                    foreach (KeyValuePair<byte, RadioRFChannelItem> item in items)
                    {
                        result.Add(item.Key, item.Value.Label);
                    }
                    break;
                default:
                    // When the current power level is known, it caps the channels that are shown.
                    // When RFPower is not a key of the power list, no power check is made.
                    RadioRFPowerItem rfpoweritem = null;
                    if (this.RFPowerList.ContainsKey(this.RFPower))
                    {
                        rfpoweritem = this.RFPowerList[this.RFPower];
                    }
                    foreach (KeyValuePair<byte, RadioRFChannelItem> item in items)
                    {
                        bool frequencyinlist = false;
                        RadioFilterItem filteritem = null;
                        foreach (RadioFilterItem fitem in this.FilterItems)
                        {
                            // Both bounds are exclusive, and the first band containing the
                            // frequency decides. For example, a channel at 868.3 falls in a band
                            // 868.0 to 868.6, while a channel at exactly 868.0 does not.
                            if (item.Value.Frequency > fitem.Min && item.Value.Frequency < fitem.Max)
                            {
                                filteritem = fitem;
                                frequencyinlist = true;
                                break;
                            }
                        }
                        // A channel whose first matching band is not a short-range band is
                        // dropped, even if a later band in the list would have allowed it.
                        if (frequencyinlist && filteritem.Type != RadioBandTypes.ShortRangeDevices)
                        {
                            frequencyinlist = false;
                        }
                        if (frequencyinlist && rfpoweritem != null)
                        {
                            // For example, a power level of 27 against a band PowerMax of 25 drops
                            // the channel; 25 itself passes.
                            if (rfpoweritem.Power > filteritem.PowerMax)
                            {
                                frequencyinlist = false;
                            }
                        }
                        if (frequencyinlist)
                        {
                            result.Add(item.Key, item.Value.Label);
                        }
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Tells whether a given region has at least one usable channel, using that region's own
        /// band list rather than FilterItems. Unlike GetFilteredRFChannels, it does not apply the
        /// power cap.
        /// </summary>
        private bool HasFilteredRFChannels(Dictionary<byte, RadioRFChannelItem> items, RadioRegions region)
        {
            switch (region)
            {
                case RadioRegions.None:
                    break;
                case RadioRegions.All:
                    if (items.Count > 0)
                    {
                        return true;
                    }
                    break;
                default:
                    foreach (KeyValuePair<byte, RadioRFChannelItem> item in items)
                    {
                        bool frequencyinlist = false;
                        RadioFilterItem filteritem = null;
                        // A fresh band collection is filled for the region inside the loop, so the
                        // region's bands are loaded once per channel checked.
                        ObservableCollection<RadioFilterItem> filteritems = new ObservableCollection<RadioFilterItem>();
                        RadioFilterHelper.UpdateFilterFile(filteritems, region);
                        foreach (RadioFilterItem fitem in filteritems)
                        {
                            if (item.Value.Frequency > fitem.Min && item.Value.Frequency < fitem.Max)
                            {
                                filteritem = fitem;
                                frequencyinlist = true;
                                break;
                            }
                        }
                        if (frequencyinlist && filteritem.Type != RadioBandTypes.ShortRangeDevices)
                        {
                            frequencyinlist = false;
                        }
                        // Stops at the first channel that passes; an empty channel dictionary
                        // gives false for every region.
                        if (frequencyinlist) return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Copies each power level's label under its key. The source is a dictionary, so Add never
        /// meets a duplicate key.
        /// </summary>
        private Dictionary<byte, String> GetFilteredRFPowerList(Dictionary<byte, RadioRFPowerItem> items)
        {
            Dictionary<byte, String> result = new Dictionary<byte, String>();
            foreach (KeyValuePair<byte, RadioRFPowerItem> item in items)
            {
                result.Add(item.Key, item.Value.Label);
            }
            return result;
        }
        #endregion
    }
}

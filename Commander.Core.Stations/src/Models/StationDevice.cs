/*
 * Holds the state of one station device in a tree of stations as a bindable model, and raises
 * change notifications so bound views refresh. Several public properties are paired views of one
 * backing field, such as a numeric ID and its string form, so writing either side updates both.
 * Each device owns a StationDeviceList of child stations. Level, OverlayNumber and RecoveryTime
 * push their values down into that list, so a change spreads through the whole subtree. A
 * background loop started by ShowDateTime refreshes the displayed device clock every second until
 * it is switched off or Dispose cancels it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using MvvmCross.ViewModels;
using MvvmCross.Commands;

using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.DeviceClass;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Overlay;
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;
using Commander.Core.Stations.Helper.Constants;
using Commander.Core.Stations.Helper.Station;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Stations.Models
{
    public class StationDevice : MvxNotifyPropertyChanged, IDisposable
    {
        #region vars - level, label, complexekey, devicenumber, protocoladdress, systemid, systemversion, devicetypeid, setupid, configid
        /// <summary>
        /// A fresh Guid per instance, so two devices with the same address and type are still told
        /// apart.
        /// </summary>
        public Guid ID = Guid.NewGuid();

        private byte _level;
        /// <summary>
        /// Setting a level also puts the child list one level deeper, e.g. a device at level 2
        /// gives its children's list level 3.
        /// </summary>
        public byte Level
        {
            set
            {
                _level = value;
                DeviceList.Level = (byte)(_level + 1);
            }
            get
            {
                return _level;
            }
        }

        /// <summary>
        /// Built from ProtocolAddress and Device, e.g. key 3, number 12 and device "X" give "0312
        /// X"; when ProtocolAddress is empty the label starts with a blank.
        /// </summary>
        public string Label
        {
            get
            {
                return string.Format("{0} {1}", ProtocolAddress, Device);
            }
        }

        private byte _complexekey = StationConstants.COMPLEXEKEY_DEFAULT;
        /// <summary>
        /// Also raises ProtocolAddress and Label, because both are computed from this field and
        /// would otherwise show stale text.
        /// </summary>
        public byte ComplexeKey
        {
            set
            {
                _complexekey = value;
                RaisePropertyChanged(() => ProtocolAddress);
                RaisePropertyChanged(() => Label);
            }
            get
            {
                return _complexekey;
            }
        }

        private byte _devicenumber = StationConstants.DEVICENUMBER_DEFAULT;
        public byte DeviceNumber
        {
            set
            {
                _devicenumber = value;
                RaisePropertyChanged(() => ProtocolAddress);
                RaisePropertyChanged(() => Label);
            }
            get
            {
                return _devicenumber;
            }
        }

        /// <summary>
        /// Setter: a string shorter than four characters is ignored; otherwise characters 0-1
        /// become ComplexeKey and 2-3 DeviceNumber, and anything after that is dropped.
        /// </summary>
        public string ProtocolAddress
        {
            set
            {
                if (value.Length >= 4)
                {
                    // The StationConstants defaults are passed to StrToByte as fallbacks, and the
                    // assignment goes through the property setters so the address and label
                    // notifications fire.
                    ComplexeKey = ValueHelper.StrToByte(value.Substring(0, 2), StationConstants.COMPLEXEKEY_DEFAULT);
                    DeviceNumber = ValueHelper.StrToByte(value.Substring(2, 2), StationConstants.DEVICENUMBER_DEFAULT);
                }
            }
            get
            {
                var protocoladdress = "";
                // Each part is written as two digits: 0..99 keep their value (7 gives "07"),
                // 100..254 are capped at 0x63, printed as "99", and 255 makes the whole address
                // empty.
                if (_complexekey <= 99)
                {
                    protocoladdress += _complexekey.ToString("D2");
                }
                else
                {
                    if (_complexekey == 0xFF)
                        return "";
                    protocoladdress += ((byte)0x63).ToString("D2");
                }
                if (_devicenumber <= 99)
                {
                    protocoladdress += _devicenumber.ToString("D2");
                }
                else
                {
                    if (_devicenumber == 0xFF)
                        return "";
                    protocoladdress += ((byte)0x63).ToString("D2");
                }

                return protocoladdress;
            }
        }

        /// <summary>
        /// Starts at 0xFFFF; the same field backs SystemVersion, which is why both properties raise
        /// only SystemID.
        /// </summary>
        private ushort _systemid = 0xFFFF;
        public ushort SystemID
        {
            set
            {
                _systemid = value;
                RaisePropertyChanged(() => SystemID);
            }
            get
            {
                return _systemid;
            }
        }

        public string SystemVersion
        {
            set
            {
                // Writes the shared field directly, so SystemID and SystemVersion always show the
                // same value in two forms.
                _systemid = ValueHelper.VersionStringToWord(value);
                RaisePropertyChanged(() => SystemID);
            }
            get
            {
                return ValueHelper.VersionWordToString(_systemid);
            }
        }

        private byte _devicetypeid;
        /// <summary>
        /// String view of _devicetypeid: the setter parses hex with 0xFF passed as fallback, the
        /// getter formats through VersionByteToString. Device and Label are raised because the
        /// device text depends on the type ID.
        /// </summary>
        public string DeviceType
        {
            set
            {
                _devicetypeid = ValueHelper.HexStrToByte(value, (byte)0xFF);
                RaisePropertyChanged(() => Device);
                RaisePropertyChanged(() => Label);
            }
            get
            {
                return ValueHelper.VersionByteToString(_devicetypeid);
            }
        }

        public byte DeviceTypeID
        {
            set
            {
                _devicetypeid = value;
                RaisePropertyChanged(() => Device);
                RaisePropertyChanged(() => Label);
            }
            get
            {
                return _devicetypeid;
            }
        }

        private ushort _setupid;
        /// <summary>
        /// String and numeric views of _setupid; both setters raise Setup only.
        /// </summary>
        public string Setup
        {
            set
            {
                _setupid = ValueHelper.VersionStringToWord(value);
                RaisePropertyChanged(() => Setup);
            }
            get
            {
                return ValueHelper.VersionWordToString(_setupid);
            }
        }

        public ushort SetupID
        {
            set
            {
                _setupid = value;
                RaisePropertyChanged(() => Setup);
            }
            get
            {
                return _setupid;
            }
        }

        private byte _configid;
        public byte ConfigID
        {
            set
            {
                _configid = value;
                RaisePropertyChanged(() => Device);
                RaisePropertyChanged(() => Label);
            }
            get
            {
                return _configid;
            }
        }

        private byte _configcount;
        public byte ConfigCount
        {
            set
            {
                _configcount = value;
            }
            get
            {
                return _configcount;
            }
        }

        private ushort _softwareversion;
        /// <summary>
        /// Goes through SoftwareVersionID so the compare-then-notify step stays in one place.
        /// </summary>
        public string SoftwareVersion
        {
            set
            {
                SoftwareVersionID = ValueHelper.VersionStringToWord(value);
            }
            get
            {
                return ValueHelper.VersionWordToString(_softwareversion);
            }
        }

        public ushort SoftwareVersionID
        {
            set
            {
                if (_softwareversion != value)
                {
                    _softwareversion = value;
                    RaisePropertyChanged(() => SoftwareVersion);
                }
            }
            get
            {
                return _softwareversion;
            }
        }

        private byte _hardwareversion = 0xFF;
        public string HardwareVersion
        {
            set
            {
                // Passes through HardwareVersionID so an unchanged value raises nothing; the
                // notification is named HardwareVersionID, not HardwareVersion.
                HardwareVersionID = ValueHelper.StrToByte(value, (byte)0xFF);
            }
            get
            {
                return ValueHelper.ByteToString(_hardwareversion, ((byte)0xFF).ToString());
            }
        }

        public byte HardwareVersionID
        {
            set
            {
                if (_hardwareversion != value)
                {
                    _hardwareversion = value;
                    RaisePropertyChanged(() => HardwareVersionID);
                }
            }
            get
            {
                return _hardwareversion;
            }
        }

        private string _serialnumber = "";
        /// <summary>
        /// Also read by MelvatoID, which can return this string parsed as a number.
        /// </summary>
        public string SerialNumber
        {
            set
            {
                if (_serialnumber != value)
                {
                    _serialnumber = value;
                    RaisePropertyChanged(() => SerialNumber);
                }
            }
            get
            {
                return _serialnumber;
            }
        }

        private byte _overlaynumber = 0xFF;
        /// <summary>
        /// Inside one overlay group every device follows the main device's number. Once the value
        /// changes, the device text may be rebuilt and the value is pushed to each child, whose own
        /// setter runs the same rule again.
        /// </summary>
        public byte OverlayNumber
        {
            set
            {
                // synchronize if own station
                var stationMainDevice = StationDeviceHelper.OverlayMainDevice(this, StationDeviceHelper.StationDeviceList());
                // When another device is the overlay main device, the caller's value is replaced
                // by that device's number, so a non-main device cannot take a different number.
                if ((stationMainDevice != null) && (stationMainDevice != this))
                    value = stationMainDevice.OverlayNumber;

                // change
                if (_overlaynumber != value)
                {
                    _overlaynumber = value;
                    RaisePropertyChanged(() => OverlayNumber);

                    // change device description according to the overlay number
                    if (DeviceHelper.DeviceOverlayChangeText(_devicetypeid, _configid, _overlaynumber))
                    {
                        _device = DeviceHelper.DeviceAsTextOverlay(_devicetypeid, _configid, _overlaynumber);
                        RaisePropertyChanged(() => Device);
                    }

                    // propagate change down the station chain
                    foreach (var station in DeviceList.Devices)
                    {
                        // This recursion stops because a child only passes the value on when its
                        // own number actually changes.
                        station.OverlayNumber = _overlaynumber;
                    }
                }
            }
            get
            {
                return _overlaynumber;
            }
        }

        private string _device;
        public string Device
        {
            // A value equal to the cached text does nothing. Otherwise the overlay text rule comes
            // first, then the constant text rule, and only when neither applies is the caller's
            // text stored.
            set
            {
                if (_device != value)
                {
                    // workarounds for some devicetype ids
                    if (DeviceHelper.DeviceOverlayChangeText(_devicetypeid, _configid, _overlaynumber))
                    {
                        _device = DeviceHelper.DeviceAsTextOverlay(_devicetypeid, _configid, _overlaynumber);
                    }
                    else if (DeviceHelper.DeviceTextWorkaroundAsConstant(_devicetypeid, _configid))
                    {
                        _device = DeviceHelper.DeviceAsText(_devicetypeid, _configid);
                    }
                    else
                    {
                        _device = value;
                    }
                    RaisePropertyChanged(() => Device);
                    RaisePropertyChanged(() => Label);
                }
            }
            get
            {
                // A null or empty cache falls back to text built from the type and config IDs, so
                // Device never depends on a prior write.
                if (string.IsNullOrEmpty(_device))
                {
                    return DeviceHelper.DeviceAsText(_devicetypeid, _configid);
                }
                else
                {
                    return _device;
                }
            }
        }

        private DeviceClass _deviceclass;
        public DeviceClass DeviceClass
        {
            set
            {
                if (_deviceclass != value)
                {
                    _deviceclass = value;
                    RaisePropertyChanged(() => DeviceClass);
                }
            }
            get
            {
                return _deviceclass;
            }
        }

        /// <summary>
        /// Write-only; the string ID is mapped to a DeviceClass, and the notification is raised by
        /// the DeviceClass setter.
        /// </summary>
        public string DeviceClassID
        {
            set
            {
                this.DeviceClass = DeviceClassHelper.DeviceClassOfID(value);
            }
        }

        #endregion

        #region vars - ports, portsbitpattern, connectionport, parentport, selectedport
        /// <summary>
        /// Keyed by port number 1.._portscount, filled with false by the constructor; only the
        /// values change afterwards.
        /// </summary>
        private readonly Dictionary<byte, bool> _ports;
        public Dictionary<byte, bool> Ports
        {
            get
            {
                return _ports;
            }
        }

        private ushort _portsbitpattern;
        /// <summary>
        /// Bit n of the pattern sets the nth port present in the dictionary. For example, 0x0005
        /// gives ports 1 and 3 true and ports 2 and 4 false, while 0xFFFF clears every port instead
        /// of setting them all.
        /// </summary>
        public ushort PortsBitPattern
        {
            set
            {
                _portsbitpattern = value;
                var index = 0;
                for (byte i = 0; i < _portscount; i++)
                {
                    // Index only advances for ports that exist, so bits stay packed even if a port
                    // key were missing; with all keys present, bit i maps to port i+1.
                    if (_ports.ContainsKey(Convert.ToByte(i + 1)))
                    {
                        _ports[Convert.ToByte(i + 1)] = (_portsbitpattern == 0xFFFF) ? false : (_portsbitpattern & (1 << index)) != 0;
                        index++;
                    }
                }
            }
            get
            {
                return _portsbitpattern;
            }
        }

        // this station is located on this port of the parent station
        private byte _connectionport = 0;
        public byte ConnectionPort
        {
            set
            {
                _connectionport = value;
                RaisePropertyChanged(() => ConnectionPort);
            }
            get
            {
                return _connectionport;
            }
        }

        // port on the parent station to locate station
        private byte _parentport = 0;
        public byte ParentPort
        {
            set
            {
                _parentport = value;
                RaisePropertyChanged(() => ParentPort);
            }
            get
            {
                return _parentport;
            }
        }

        private byte _selectedport = 0;
        /// <summary>
        /// No change notification is raised for this field, unlike ConnectionPort and ParentPort.
        /// </summary>
        public byte SelectedPort
        {
            set
            {
                _selectedport = value;
            }
            get
            {
                return _selectedport;
            }
        }
        #endregion

        #region vars - recovery, recoverytime
        /// <summary>
        /// NaN means no recovery time is known, which is what Recovery reports as false.
        /// </summary>
        private double _recoverytime = Double.NaN;
        public bool Recovery
        {
            get
            {
                return !Double.IsNaN(_recoverytime);
            }
        }

        /// <summary>
        /// NaN input is ignored and the time can only grow. With 5 stored, writing 3 keeps 5, while
        /// writing 8 stores 8 and sets 8 on every child. The notification is raised even when
        /// nothing changed.
        /// </summary>
        public double RecoveryTime
        {
            set
            {
                if (!Double.IsNaN(value))
                {
                    if ((Double.IsNaN(_recoverytime)) || (value > _recoverytime))
                    {
                        _recoverytime = value;

                        // propagate to child stations
                        foreach (var station in Devices)
                        {
                            // A child that already holds a larger value keeps it, because its own
                            // setter applies the same only-increase rule.
                            station.RecoveryTime = _recoverytime;
                        }
                    }
                }
                RaisePropertyChanged(() => RecoveryTime);
            }
            get
            {
                return _recoverytime;
            }
        }
        #endregion

        #region vars - devicelist, devices
        private StationDeviceList _devicelist;
        public StationDeviceList DeviceList
        {
            set
            {
                _devicelist = value;
            }
            get
            {
                return _devicelist;
            }
        }

        /// <summary>
        /// Shortcut to the child stations held by DeviceList, which the constructor always creates.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<StationDevice> Devices
        {
            get
            {
                return DeviceList.Devices;
            }
        }
        #endregion

        #region vars - stationnumber, sommerid, time
        private string _stationnumber = "";
        public string StationNumber
        {
            get
            {
                return _stationnumber;
            }
            set
            {
                if (_stationnumber != value)
                {
                    // Values longer than STATIONNUMBER_MAXLENGTH are cut to that length rather
                    // than rejected.
                    if (value.Length > StationConstants.STATIONNUMBER_MAXLENGTH)
                    {
                        value = value.Substring(0, StationConstants.STATIONNUMBER_MAXLENGTH);
                    }
                    _stationnumber = value;
                    RaisePropertyChanged(() => StationNumber);
                }
            }
        }

        // melvato id = melvato serial number
        private uint _sommerid = StationConstants.SOMMERID_DEFAULT;
        public uint MelvatoID
        {
            get
            {
                // firmware testcase #318: no melvato serial number if station is a command V3.5 device (version < V37.0)
                if ((_deviceclass == DeviceClass.Sensor) && (_systemid < 37000))
                {
                    if (!string.IsNullOrEmpty(_serialnumber))
                        return ValueHelper.StringToUInt(_serialnumber, 0);
                }
                return _sommerid;
            }
            set
            {
                if (_sommerid != value)
                {
                    // The value is clamped into the SOMMERID_MINIMUM..SOMMERID_MAXIMUM range
                    // instead of being rejected; the change check compares the value before
                    // clamping.
                    if (value < StationConstants.SOMMERID_MINIMUM)
                        value = StationConstants.SOMMERID_MINIMUM;
                    else if (value > StationConstants.SOMMERID_MAXIMUM)
                        value = StationConstants.SOMMERID_MAXIMUM;
                    _sommerid = value;
                    RaisePropertyChanged(() => MelvatoID);
                }
            }
        }

        private CancellationTokenSource _datetimecancellationtokensource;

        private bool _showdatetime = false;
        /// <summary>
        /// Turning this on creates a new token source and starts the refresh loop; turning it off
        /// cancels the token so the loop ends after its current one-second wait.
        /// </summary>
        public bool ShowDateTime
        {
            set
            {
                if (_showdatetime != value)
                {
                    _showdatetime = value;
                    if (_showdatetime)
                    {
                        _datetimecancellationtokensource = new CancellationTokenSource();
                        Task.Factory.StartNew(() => DateTimeTask(_datetimecancellationtokensource.Token), _datetimecancellationtokensource.Token);
                    }
                    else
                    {
                        _datetimecancellationtokensource.Cancel();
                    }
                    RaisePropertyChanged(() => ShowDateTime);
                }
            }
            get
            {
                return _showdatetime;
            }
        }

        private TimeSpan _timespan = new TimeSpan(0);
        /// <summary>
        /// Only the offset between the device time and the local clock is stored, so the value
        /// keeps running. For example, a device reporting 12:00:10 when the local clock reads
        /// 12:00:00 stores +10 s and later returns local time plus 10 s.
        /// </summary>
        public DateTime DateTime
        {
            set
            {
                // DateTime.MinValue is treated as no time and leaves the offset and display
                // unchanged.
                if (value != System.DateTime.MinValue)
                {
                    _timespan = value.Subtract(System.DateTime.Now);
                    // Any valid device time switches the clock display on, which starts the
                    // refresh loop if it was not already running.
                    ShowDateTime = true;
                    if (_showdatetime)
                    {
                        RaisePropertyChanged(() => DateTime);
                    }
                }
            }
            get
            {
                return System.DateTime.Now.Add(_timespan);
            }
        }

        /// <summary>
        /// Stops the clock loop by clearing the flag and cancelling its token; the null check
        /// covers devices whose clock was never shown.
        /// </summary>
        public void Dispose()
        {
            _showdatetime = false;
            _datetimecancellationtokensource?.Cancel();
        }

        /// <summary>
        /// Raises DateTime about once a second, so bound views see the offset clock advance. It
        /// checks the token only after each delay, so it stops within about one second of
        /// cancellation.
        /// </summary>
        private async Task DateTimeTask(CancellationToken cancellationtoken)
        {
            while (!cancellationtoken.IsCancellationRequested)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));

                if (_showdatetime == true)
                {
                    await this.RaisePropertyChanged(() => DateTime);
                }
            }
        }

        #endregion

        #region vars - pollingmode
        private PollingModes _pollingmode;
        public PollingModes PollingMode
        {
            set
            {
                if (_pollingmode != value)
                {
                    _pollingmode = value;
                    RaisePropertyChanged(() => PollingMode);
                }
            }
            get
            {
                return _pollingmode;
            }
        }
        #endregion

        #region vars - overlayflags 
        private readonly OverlayFlags _overlayflags = new OverlayFlags();
        public OverlayFlags OverlayFlags
        {
            get
            {
                return _overlayflags;
            }
        }
        #endregion

        /// <summary>
        /// Returns the shared ConfigObject and ConfigSession singletons, so bindings on a device
        /// can reach global configuration.
        /// </summary>
        public ConfigObject Config
        {
            get
            {
                return ConfigObject.Instance;
            }
        }

        public ConfigSession ConfigSession
        {
            get
            {
                return ConfigSession.Instance;
            }
        }

        #region vars - firmwareupdate
        private bool _firmwareupdate = false;
        public bool FirmwareUpdate
        {
            set
            {
                if (_firmwareupdate != value)
                {
                    _firmwareupdate = value;
                    RaisePropertyChanged(() => FirmwareUpdate);
                }
            }
            get
            {
                return _firmwareupdate;
            }
        }

        #endregion

        /// <summary>
        /// The child list is created first with this device as its owner, because Level, Devices
        /// and the propagating setters all dereference DeviceList. All ports start closed.
        /// </summary>
        public StationDevice()
        {
            _devicelist = new StationDeviceList(this);
            _ports = new Dictionary<byte, bool>();
            for (byte i = 0; i < _portscount; i++)
            {
                _ports.Add(Convert.ToByte(i + 1), false);
            }
        }

        // Languages
        #region language management methods - properties and index
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        /// <summary>
        /// Looks up localized text by key through the shared LanguageMng, so views can bind to
        /// this["key"] on the device.
        /// </summary>
        public string this[string index]
        {
            get { return LngMng.GetString(index); }
        }

        #endregion

        #region mediator colleague - command and methods
        /// <summary>
        /// Creates a new command object on each read. The action sends the check-firmware-server
        /// message to mediator colleagues with no payload.
        /// </summary>
        public IMvxCommand CheckFirmwareServerCommand
        {
            get
            {
                return new MvxCommand(() => CheckFirmwareServer());
            }
        }

        private void CheckFirmwareServer()
        {
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_FIRMWARE_CHECKFIRMWARESERVER, null);
        }
        #endregion

        #region mediator colleague - command and methods
        /// <summary>
        /// Same pattern as above, sending the local firmware update message with no payload.
        /// </summary>
        public IMvxCommand UpdateFirmwareLocalCommand
        {
            get
            {
                return new MvxCommand(() => UpdateFirmwareLocal());
            }
        }

        private void UpdateFirmwareLocal()
        {
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_FIRMWARE_UPDATEFIRMWARELOCAL, null);
        }
        #endregion

        /// <summary>
        /// Number of ports built by the constructor and scanned by PortsBitPattern; only the low
        /// four bits of the pattern are ever read.
        /// </summary>
        private const byte _portscount = 4;
    }
}

/*
 * Mirrors the modem items of one device schema as a bindable object. Each item is found in the
 * schema's main menu by its index string, and raw combo IDs are translated to and from enum
 * constants through the parameter helper classes. The expected order is CreateParameter, then
 * UpdateParameter, and later UpdateSchema. The last two skip all work while the modem-active flag
 * is false, and only CreateParameter's SIM PIN, APN address and first target-server-type checks,
 * or CopyInformation, set that flag. A second instance acts as an editing copy:
 * CopyParameterToEditor fills it and CopyParameterFromEditor brings back only what it flagged.
 * Flipping Modified in either direction raises PropertyChanged and sends a mediator message.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.TimeZones;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.ModemSettings.Constants;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace Commander.Core.Schema.Helper.Parameter.ModemSettings
{
    /// <summary>
    /// Editor model of the modem settings. Limits and "Active" flags come from the schema in
    /// CreateParameter, and values come from UpdateParameter. UpdateSchema writes the values back.
    /// Each setter clamps to the current limits, and a real change sets Modified.
    /// </summary>
    public class ModemSettingsObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Read through ModemActive, which has no setter. It is written only by Clear,
        /// CreateParameter and CopyInformation, always as a direct field write, so a change raises
        /// no PropertyChanged and does not touch Modified.
        /// </summary>
        private bool _modemactive;
        /// <summary>
        /// Has no initializer, so it holds the enum's zero value until Clear sets Off or
        /// UpdateParameter maps the schema value.
        /// </summary>
        private Constants.ModemSettingsParameterModemFunctionality _modemfunctionality;
        /// <summary>
        /// CopyInformation carries this flag across. An editing copy therefore offers the time
        /// source only if the object it copies from has already run UpdateParameter with a combo
        /// time-source item.
        /// </summary>
        private bool _timesourcetypeactive;
        /// <summary>
        /// Set by CreateParameter only when MRL_NTP_ACCESS is a combo item. While it is false,
        /// UpdateParameter does not read the NTP access value and UpdateSchema does not write it.
        /// </summary>
        private bool _ntpaccessactive;
        /// <summary>
        /// Has no initializer. Clear sets Modem, which is also the mapping UpdateSchema passes as
        /// the fallback text when it writes this value.
        /// </summary>
        private Constants.ModemSettingsParameterAccess _ntpaccess;
        /// <summary>
        /// Set by CreateParameter for an mrl-background-function item of any type. Nothing in this
        /// class reads it except CopyInformation, which copies it, and Clear, which resets it.
        /// </summary>
        private bool _remoteconfigactive;
        /// <summary>
        /// Guards both the read in UpdateParameter and the write in UpdateSchema of the second
        /// background function. The first background function has no such guard.
        /// </summary>
        private bool _backgroundfunction2active;
        private bool _ipcallpasswordactive;
        private bool _standby2active;
        /// <summary>
        /// True only when mrl-ip-call-server-2 is a text item. It switches the reading and writing
        /// of the second server, port and interval as one block, so a schema with a port item but
        /// no server item skips all three.
        /// </summary>
        private bool _ipcall2active;
        /// <summary>
        /// Set only when mrl-access is a combo item. CreateParameter also builds the shared access
        /// list from that same item.
        /// </summary>
        private bool _remoteaccessactive;
        private Constants.ModemSettingsParameterAccess _remoteaccess;
        /// <summary>
        /// Only the item type decides this flag. The second remote access has no combo list of its
        /// own and shows the entries of the shared access list.
        /// </summary>
        private bool _remoteaccess2active;
        private Constants.ModemSettingsParameterAccess _remoteaccess2;
        /// <summary>
        /// Has no initializer. Clear sets TypeAuto, and UpdateSchema passes the TypeAuto mapping as
        /// the fallback text.
        /// </summary>
        private Constants.ModemSettingsParameterConfigNetType _confignettype;
        private Constants.ModemSettingsParameterConfigOperatorSelect _configoperatorselect;
        /// <summary>
        /// True when either mrl-power-lan or mrl-power-mee exists. UpdateParameter then reads the
        /// LAN and MEE power, both warm-up times and the TCP timeout; when false, none of these are
        /// read.
        /// </summary>
        private bool _configethernetactive;
        private AnalogSettingsParameterSwitchUsages _configpowerlan;
        /// <summary>
        /// Set only when mrl-email-smtp is a text item. UpdateParameter and UpdateSchema nest the
        /// whole email block under it, including the SSL/TLS and SSL steps.
        /// </summary>
        private bool _emailsmtpactive;
        private bool _emailssltlsactive;
        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value until Clear sets Off.
        /// </summary>
        private CommonSettingsParameterOnOff _emailssltls;
        /// <summary>
        /// Set by CreateParameter only for the device type compared there, and only when custom
        /// command 1 is empty or already contains the SMTP config text. Its value is then derived
        /// from custom command 1, not from an item of its own.
        /// </summary>
        private bool _emailsslactive;
        private CommonSettingsParameterOnOff _emailssl;
        /// <summary>
        /// Set only when mrl-transmission-file-size is an integer item. It also tells
        /// CreateParameter to replace the default file size limits.
        /// </summary>
        private bool _transmissionfilesizeactive;
        /// <summary>
        /// NTP is the starting value here, the value Clear restores, and the mapping UpdateSchema
        /// passes as fallback text.
        /// </summary>
        private Constants.ModemSettingsParameterTimeSourceType _timesourcetype = Constants.ModemSettingsParameterTimeSourceType.NTP;
        /// <summary>
        /// Held as text and compared only after parsing. The setter clamps it between the two
        /// fields below, which CreateParameter replaces with the schema item's Minimum and Maximum
        /// strings.
        /// </summary>
        private string _ntpsynchronisationtime = "02:08:43";
        private string _ntpsynchronisationtimeminimum = "00:00:00";
        /// <summary>
        /// The default upper limit lies one second past "24:00:00". A parsed value above it is
        /// replaced by this exact string.
        /// </summary>
        private string _ntpsynchronisationtimemaximum = "24:00:01";
        private string _ntpserver = "mds.example";
        /// <summary>
        /// Exposed through NTPServerMaxLength for the view. The NTPServer setter itself never
        /// truncates to it.
        /// </summary>
        private int _ntpservermaxlength = 40;
        /// <summary>
        /// The same 123 is the fallback passed when UpdateParameter converts the item text, and the
        /// fallback text UpdateSchema passes to IntToString.
        /// </summary>
        private int _ntpport = 123;
        private int _ntpportminimum = 1;
        /// <summary>
        /// With these defaults the NTPPort setter stores 0 as 1 and 70000 as 65534. CreateParameter
        /// can narrow or widen both limits from mrl-ntp-port.
        /// </summary>
        private int _ntpportmaximum = 65534;
        /// <summary>
        /// The 3600 reappears as the fallback in UpdateParameter and UpdateSchema. It is also the
        /// key looked up in the time-zone list by SelectedNTPTimeZone.
        /// </summary>
        private int _ntptimezone = 3600;
        private int _ntptimezoneminimum = -43200;
        /// <summary>
        /// The limits are symmetric by default, so -50000 is stored as -43200 and 50000 as 43200.
        /// </summary>
        private int _ntptimezonemaximum = 43200;
        /// <summary>
        /// Both background functions start at TimeWindowIPCall. That value is also the fallback
        /// mapping UpdateSchema passes for each of them.
        /// </summary>
        private Constants.ModemSettingsParameterBackgroundFunction _backgroundfunction = Constants.ModemSettingsParameterBackgroundFunction.TimeWindowIPCall;
        private Constants.ModemSettingsParameterBackgroundFunction _backgroundfunction2 = Constants.ModemSettingsParameterBackgroundFunction.TimeWindowIPCall;
        private string _ipcallpassword = "";
        /// <summary>
        /// Exposed through IPCallPasswordMaxLength. It becomes the schema's MaxLength only when
        /// mrl-ip-call-password is a text item; otherwise 15 remains.
        /// </summary>
        private int _ipcallpassword_maxlength = 15;
        private string _standbystarttime = "00:00:00";
        private string _standbystarttimeminimum = "00:00:00";
        /// <summary>
        /// Upper limit for the first standby start. The second window's start defaults to a higher
        /// limit, "24:00:01".
        /// </summary>
        private string _standbystarttimemaximum = "23:59:59";
        private string _standbyduration = "01:00:00";
        private string _standbydurationminimum = "00:00:00";
        /// <summary>
        /// A standby duration that parses above "23:59:55" is stored as "23:59:55".
        /// </summary>
        private string _standbydurationmaximum = "23:59:55";
        private string _standby2starttime = "10:00:00";
        private string _standby2starttimeminimum = "00:00:00";
        private string _standby2starttimemaximum = "24:00:01";
        private string _standby2duration = "01:00:00";
        /// <summary>
        /// Unlike the first window, the second window's duration has a default lower limit of
        /// "00:00:01". A parsed "00:00:00" is therefore replaced by "00:00:01".
        /// </summary>
        private string _standby2durationminimum = "00:00:01";
        private string _standby2durationmaximum = "24:00:01";
        private string _ipcallserver = "mds.example";
        private int _ipcallserver_maxlength = 40;
        /// <summary>
        /// Default port used for both IP call targets. UpdateParameter and UpdateSchema pass 4647
        /// as their fallback for both.
        /// </summary>
        private int _ipcallport = 4647;
        private int _ipcallportminimum = 1;
        private int _ipcallportmaximum = 65534;
        private string _ipcallinterval = "00:01:00";
        /// <summary>
        /// The interval defaults allow "00:01:00" up to "00:05:00". A value that parses longer than
        /// five minutes becomes "00:05:00", and a shorter one becomes "00:01:00".
        /// </summary>
        private string _ipcallintervalminimum = "00:01:00";
        private string _ipcallintervalmaximum = "00:05:00";
        private string _ipcall2server = "mds.example";
        private int _ipcall2server_maxlength = 40;
        /// <summary>
        /// Matches the first target's default. Clear also restores it with the literal 4647, not
        /// through a named constant.
        /// </summary>
        private int _ipcall2port = 4647;
        private int _ipcall2portminimum = 1;
        private int _ipcall2portmaximum = 65534;
        private string _ipcall2interval = "00:01:00";
        /// <summary>
        /// The second target's interval limits start equal to the first's. CreateParameter replaces
        /// them only from mrl-ip-call-interval-2.
        /// </summary>
        private string _ipcall2intervalminimum = "00:01:00";
        private string _ipcall2intervalmaximum = "00:05:00";
        /// <summary>
        /// -1 is both the default and the lowest allowed value. It is also the fallback in
        /// UpdateParameter and UpdateSchema when the text does not parse.
        /// </summary>
        private int _configsimpin = -1;
        private int _configsimpinminimum = -1;
        /// <summary>
        /// With these defaults ConfigSimPin stores -5 as -1 and 12345 as 9999.
        /// </summary>
        private int _configsimpinmaximum = 9999;
        /// <summary>
        /// The field starts as NaN. Because every comparison with NaN is false, the clamp in the
        /// setter lets NaN through. As an example of the layout in the comment, 26201 splits into
        /// MCC 262 and MNC 01.
        /// </summary>
        private double _configforeignoperator = double.NaN; // MCC und MNC zusammengezogen (erste 3 Stellen sind MCC, Rest MNC)
        private double _configforeignoperatorminimum = 1;
        /// <summary>
        /// With these defaults 0.5 is stored as 1 and 1234567 as 999999. NaN passes untouched.
        /// </summary>
        private double _configforeignoperatormaximum = 999999;
        private string _configapnaddress = "";
        /// <summary>
        /// Like the other maximum lengths, this is only exposed for the view. CreateParameter reads
        /// it from mrl-apn-address when that is a text item.
        /// </summary>
        private int _configapnaddressmaxlength = 40;
        private string _configapnusername = "";
        private int _configapnusernamemaxlength = 40;
        private string _configapnpassword = "";
        private int _configapnpasswordmaxlength = 40;
        private string _configcustomcommand1 = "";
        /// <summary>
        /// The two custom commands have no maximum length fields. Custom command 1 is also
        /// rewritten by the SSL step in UpdateSchema.
        /// </summary>
        private string _configcustomcommand2 = "";
        /// <summary>
        /// The default of 60 matches the fallback used when UpdateParameter converts the warm-up
        /// text and when UpdateSchema formats it.
        /// </summary>
        private int _configwarmuplan = 60;
        /// <summary>
        /// This field starts at 0 because it has no initializer. CreateParameter may replace it
        /// from the schema.
        /// </summary>
        private int _configwarmuplanminimum;
        /// <summary>
        /// A LAN warm-up of 500 is stored as 400, and a negative value becomes the lower limit, 0
        /// unless the schema supplies another.
        /// </summary>
        private int _configwarmuplanmaximum = 400;
        /// <summary>
        /// MEE power starts at Switch2, while LAN power has no initializer. Clear sets LAN to Off
        /// and MEE to Switch2, and UpdateSchema passes those same two as fallbacks.
        /// </summary>
        private AnalogSettingsParameterSwitchUsages _configpowermee = AnalogSettingsParameterSwitchUsages.Switch2;
        private int _configwarmupmee = 60;
        private int _configwarmupmeeminimum = 0;
        /// <summary>
        /// The MEE warm-up uses the same default range as the LAN warm-up, 0 to 400. Each is
        /// replaced only from its own integer schema item.
        /// </summary>
        private int _configwarmupmeemaximum = 400;
        private int _configtcptimeout = 500;
        private int _configtcptimeoutminimum = 500;
        /// <summary>
        /// The TCP timeout default of 500 equals its lower limit, so 100 is stored as 500 and 6000
        /// as 5000.
        /// </summary>
        private int _configtcptimeoutmaximum = 5000;
        private string _emailsmtpemail = "";
        /// <summary>
        /// Only the email address length is read from mrl-email-smtp. Sender, username and password
        /// lengths come from their own items.
        /// </summary>
        private int _emailsmtpemailmaxlength = 40;
        private string _emailsmtpsender = "";
        private int _emailsmtpsendermaxlength = 40;
        private string _emailsmtpusername = "";
        private int _emailsmtpusernamemaxlength = 40;
        private string _emailsmtppassword = "";
        private int _emailsmtppasswordmaxlength = 40;
        private int _emailport = 25;
        private int _emailportminimum = 1;
        /// <summary>
        /// EmailPort is clamped to this range. UpdateSchema also passes the clamped port into the
        /// email SSL helper for custom command 1.
        /// </summary>
        private int _emailportmaximum = 65534;
        /// <summary>
        /// Starts between its limits, so clamping does not change it. UpdateParameter and
        /// UpdateSchema use 101400 as their fallback.
        /// </summary>
        private int _transmissionfilesize = 101400;
        private int _transmissionfilesizeminimum = 20000;
        private int _transmissionfilesizemaximum = 500000;
        /// <summary>
        /// The data transmission limits from here down are read only from the items ending in "-1".
        /// They are exposed for the transmission entries, and nothing in this class clamps against
        /// them.
        /// </summary>
        private string _datatransmissionintervalminimum = "00:01:00";
        /// <summary>
        /// The interval range runs from one minute up to "24:00:00" by default. The offset range
        /// below ends one second earlier, at "23:59:59".
        /// </summary>
        private string _datatransmissionintervalmaximum = "24:00:00";
        private string _datatransmissionoffsetminimum = "00:00:00";
        private string _datatransmissionoffsetmaximum = "23:59:59";
        /// <summary>
        /// Server names allow 80 characters by default, twice the 40 used for the directory below.
        /// </summary>
        private int _datatransmissionftpservermaxlength = 80;
        private int _datatransmissionftpusernamemaxlength = 20;
        private int _datatransmissionftppasswordmaxlength = 25;
        private int _datatransmissionftpdirectorymaxlength = 40;
        private int _datatransmissionftpportminimum = 1;
        private int _datatransmissionftpportmaximum = 65534;
        private int _datatransmissionhttpservermaxlength = 80;
        private int _datatransmissionhttppathmaxlength = 80;
        private int _datatransmissionhttpportminimum = 1;
        private int _datatransmissionhttpportmaximum = 65534;
        private int _datatransmissionbasicusernamemaxlength = 20;
        private int _datatransmissionbasicpasswordmaxlength = 40;

        #region Information
        /// <summary>
        /// The Active flags in this region have no setters and raise no PropertyChanged when Clear,
        /// CreateParameter, UpdateParameter or CopyInformation change them.
        /// </summary>
        public bool ModemActive
        {
            get { return _modemactive; }
        }
        public bool TimeSourceTypeActive
        {
            get { return _timesourcetypeactive; }
        }
        /// <summary>
        /// The MaxLength values here start at their field defaults and change only through
        /// CreateParameter or CopyInformation. No setter in this class enforces them.
        /// </summary>
        public int NTPServerMaxLength
        {
            get { return _ntpservermaxlength; }
        }
        public int IPCallPasswordMaxLength
        {
            get { return _ipcallpassword_maxlength; }
        }
        public int IPCallServerMaxLength
        {
            get { return _ipcallserver_maxlength; }
        }
        public int IPCall2ServerMaxLength
        {
            get { return _ipcall2server_maxlength; }
        }
        public int ConfigAPNAddressMaxLength
        {
            get { return _configapnaddressmaxlength; }
        }
        public int ConfigAPNUsernameMaxLength
        {
            get { return _configapnusernamemaxlength; }
        }
        public int ConfigAPNPasswordMaxLength
        {
            get { return _configapnpasswordmaxlength; }
        }
        public int EmailSMTPEmailMaxLength
        {
            get { return _emailsmtpemailmaxlength; }
        }
        public int EmailSMTPSenderMaxLength
        {
            get { return _emailsmtpsendermaxlength; }
        }
        public int EmailSMTPUsernameMaxLength
        {
            get { return _emailsmtpusernamemaxlength; }
        }
        public int EmailSMTPPasswordMaxLength
        {
            get { return _emailsmtppasswordmaxlength; }
        }
        public int EmailPort
        {
            get { return _emailport; }
            set
            {
                // Values out of range are pulled to the nearest limit, never rejected. For
                // example, 70000 becomes 65534 with the default limits.
                if (value < _emailportminimum)
                    value = _emailportminimum;
                else if (value > _emailportmaximum)
                    value = _emailportmaximum;
                // The setter only flags Modified and notifies when the value differs after
                // clamping.
                if (_emailport != value)
                {
                    _emailport = value;
                    Modified = true;
                    // The notification is raised after the field is written, so a handler that
                    // reads EmailPort sees the clamped value.
                    RaisePropertyChanged(() => EmailPort);
                }
            }
        }
        /// <summary>
        /// Exposed so the view can show the SSL/TLS combo only when the schema has a combo item for
        /// it.
        /// </summary>
        public bool EmailSSLTLSActive
        {
            get { return _emailssltlsactive; }
        }
        /// <summary>
        /// Kept separate from EmailSSLTLSActive. Both can be true at the same time, and the two
        /// values are stored in different schema items.
        /// </summary>
        public bool EmailSSLActive
        {
            get { return _emailsslactive; }
        }
        /// <summary>
        /// False unless CreateParameter found an integer mrl-transmission-file-size item.
        /// UpdateParameter and UpdateSchema both skip the file size while it is false.
        /// </summary>
        public bool TransmissionFileSizeActive
        {
            get { return _transmissionfilesizeactive; }
        }
        public int TransmissionFileSize
        {
            get { return _transmissionfilesize; }
            set
            {
                // The limits default to 20000 and 500000. CreateParameter replaces them from the
                // schema when that item exists.
                if (value < _transmissionfilesizeminimum)
                    value = _transmissionfilesizeminimum;
                else if (value > _transmissionfilesizemaximum)
                    value = _transmissionfilesizemaximum;
                // For example, with the default limits 600000 is stored as 500000. Setting 600000
                // again later changes nothing, because the clamped value already matches the
                // field.
                if (_transmissionfilesize != value)
                {
                    _transmissionfilesize = value;
                    Modified = true;
                    RaisePropertyChanged(() => TransmissionFileSize);
                }
            }
        }
        /// <summary>
        /// The collection instance never changes. Clear and UpdateParameter change its contents,
        /// CopyParameterToEditor adds entries by Index, and CopyParameterFromEditor reads it by
        /// position.
        /// </summary>
        public ObservableCollection<ModemDataTransmissionObject> DataTransmissions
        {
            get { return _datatransmissions; }
        }
        /// <summary>
        /// Readonly, so views bound to DataTransmissions keep the same collection for the life of
        /// the object. Only its contents vary.
        /// </summary>
        private readonly ObservableCollection<ModemDataTransmissionObject> _datatransmissions = new ObservableCollection<ModemDataTransmissionObject>();
        public ModemDataTransmissionObject SelectedDataTransmission
        {
            get { return _selecteddatatransmission; }
            set
            {
                // A value not in DataTransmissions, including null, clears the selection rather
                // than keeping the old one. The setter notifies even when nothing changed.
                if (DataTransmissions.Contains(value))
                    _selecteddatatransmission = value;
                else
                    _selecteddatatransmission = null;
                // The notification is raised even when the stored selection is unchanged, for
                // example when null is assigned while the selection is already null.
                RaisePropertyChanged(() => SelectedDataTransmission);
            }
        }
        /// <summary>
        /// Only the SelectedDataTransmission setter changes this field, so a reference written
        /// there always came from DataTransmissions at the time it was set.
        /// </summary>
        private ModemDataTransmissionObject _selecteddatatransmission = null;
        // Zeit (00:00:00 bis 24:00:00)
        public string DataTransmissionIntervalMinimum
        {
            get { return _datatransmissionintervalminimum; }
        }
        public string DataTransmissionIntervalMaximum
        {
            get { return _datatransmissionintervalmaximum; }
        }
        public string DataTransmissionOffsetMinimum
        {
            get { return _datatransmissionoffsetminimum; }
        }
        public string DataTransmissionOffsetMaximum
        {
            get { return _datatransmissionoffsetmaximum; }
        }
        /// <summary>
        /// The limits from here to the HTTP and basic authentication lengths are not clamped or
        /// checked in this class. They are values for the transmission entries and views to use.
        /// </summary>
        public int DataTransmissionFtpServerMaxLength
        {
            get { return _datatransmissionftpservermaxlength; }
        }
        public int DataTransmissionFtpUsernameMaxLength
        {
            get { return _datatransmissionftpusernamemaxlength; }
        }
        public int DataTransmissionFtpPasswordMaxLength
        {
            get { return _datatransmissionftppasswordmaxlength; }
        }
        public int DataTransmissionFtpDirectoryMaxLength
        {
            get { return _datatransmissionftpdirectorymaxlength; }
        }
        public int DataTransmissionFtpPortMinimum
        {
            get { return _datatransmissionftpportminimum; }
        }
        public int DataTransmissionFtpPortMaximum
        {
            get { return _datatransmissionftpportmaximum; }
        }
        public int DataTransmissionHttpServerMaxLength
        {
            get { return _datatransmissionhttpservermaxlength; }
        }
        public int DataTransmissionHttpPathMaxLength
        {
            get { return _datatransmissionhttppathmaxlength; }
        }
        public int DataTransmissionHttpPortMinimum
        {
            get { return _datatransmissionhttpportminimum; }
        }
        public int DataTransmissionHttpPortMaximum
        {
            get { return _datatransmissionhttpportmaximum; }
        }
        public int DataTransmissionBasicUsernameMaxLength
        {
            get { return _datatransmissionbasicusernamemaxlength; }
        }
        public int DataTransmissionBasicPasswordMaxLength
        {
            get { return _datatransmissionbasicpasswordmaxlength; }
        }
        // Daten Übertragung
        private readonly Dictionary<Constants.DataTransmissionParameterTargetServerType, string> _datatransmissiontargetservertypecomboitems = new Dictionary<Constants.DataTransmissionParameterTargetServerType, string>();
        /// <summary>
        /// The data transmission lists are filled only by CreateParameter and are not shared by
        /// CopyComboItems. An editing copy filled only through CopyParameterToEditor keeps the
        /// empty dictionaries its constructor made.
        /// </summary>
        public Dictionary<Constants.DataTransmissionParameterTargetServerType, string> DataTransmissionTargetServerTypeComboItems
        {
            get { return _datatransmissiontargetservertypecomboitems; }
        }
        private readonly Dictionary<Constants.DataTransmissionParameterContent, string> _datatransmissioncontentcomboitems = new Dictionary<Constants.DataTransmissionParameterContent, string>();
        /// <summary>
        /// Keyed by content constant and filled from mrl-content-1. IDs that map to a constant
        /// already present are skipped rather than added twice.
        /// </summary>
        public Dictionary<Constants.DataTransmissionParameterContent, string> DataTransmissionContentComboItems
        {
            get { return _datatransmissioncontentcomboitems; }
        }
        private readonly Dictionary<Constants.DataTransmissionParameterFtpMode, string> _datatransmissionftpmodecomboitems = new Dictionary<Constants.DataTransmissionParameterFtpMode, string>();
        /// <summary>
        /// Built from mrl-ftp-mode-1 only when that item is a combo. Otherwise it keeps its earlier
        /// entries or stays empty.
        /// </summary>
        public Dictionary<Constants.DataTransmissionParameterFtpMode, string> DataTransmissionFtpModeComboItems
        {
            get { return _datatransmissionftpmodecomboitems; }
        }
        private readonly Dictionary<CommonSettingsParameterOnOff, string> _datatransmissionbasicauthenticationcomboitems = new Dictionary<CommonSettingsParameterOnOff, string>();
        /// <summary>
        /// Uses the common on/off constants and helper, like the email SSL/TLS combo, but is filled
        /// from mrl-network-http-authentication-1.
        /// </summary>
        public Dictionary<CommonSettingsParameterOnOff, string> DataTransmissionBasicAuthenticationComboItems
        {
            get { return _datatransmissionbasicauthenticationcomboitems; }
        }
        private readonly Dictionary<Constants.ModemSettingsParameterAccess, string> _datatransmissionaccesscomboitems = new Dictionary<Constants.ModemSettingsParameterAccess, string>();
        /// <summary>
        /// Separate from AccessComboItems, which serves the NTP and remote access selections. This
        /// one is filled from MRL_DATA_TRANSMISSION_ACCESS_1.
        /// </summary>
        public Dictionary<Constants.ModemSettingsParameterAccess, string> DataTransmissionAccessComboItems
        {
            get { return _datatransmissionaccesscomboitems; }
        }
        #endregion

        #region Parameter
        /// <summary>
        /// Enum setters accept any value without clamping. Raising both notifications keeps a combo
        /// bound to the pair in step when code such as CopyParameter or UpdateParameter sets the
        /// enum directly.
        /// </summary>
        public Constants.ModemSettingsParameterModemFunctionality ModemFunctionality
        {
            get { return _modemfunctionality; }
            set
            {
                if (_modemfunctionality != value)
                {
                    _modemfunctionality = value;
                    Modified = true;
                    RaisePropertyChanged(() => ModemFunctionality);
                    RaisePropertyChanged(() => SelectedModemFunctionality);
                }
            }
        }
        /// <summary>
        /// When TimeSourceTypeActive is false, the time source item is not read, but UpdateSchema
        /// still writes this value to mrl-time-source whenever that item exists.
        /// </summary>
        public Constants.ModemSettingsParameterTimeSourceType TimeSourceType
        {
            get { return _timesourcetype; }
            set
            {
                if (_timesourcetype != value)
                {
                    _timesourcetype = value;
                    Modified = true;
                    RaisePropertyChanged(() => TimeSourceType);
                    RaisePropertyChanged(() => SelectedTimeSourceType);
                }
            }
        }
        public string NTPSynchronisationTime
        {
            get { return _ntpsynchronisationtime; }
            set
            {
                // A null or empty string skips the clamp and is stored as given. Only non-empty
                // strings are parsed and compared as time spans.
                if (!string.IsNullOrEmpty(value))
                {
                    // Each comparison parses value and a limit again. With the default limits, a
                    // value that parses below "00:00:00" becomes that string, and one that parses
                    // above "24:00:01" becomes that string.
                    if (ValueHelper.MelvatoTimeToTimeSpan(value) < ValueHelper.MelvatoTimeToTimeSpan(_ntpsynchronisationtimeminimum))
                        value = _ntpsynchronisationtimeminimum;
                    else if (ValueHelper.MelvatoTimeToTimeSpan(value) > ValueHelper.MelvatoTimeToTimeSpan(_ntpsynchronisationtimemaximum))
                        value = _ntpsynchronisationtimemaximum;
                }
                // This is a plain string comparison, so the same time in a different text form
                // still counts as a change.
                if (_ntpsynchronisationtime != value)
                {
                    // The stored text is written back into mrl-synchronization-time unchanged by
                    // UpdateSchema, so it keeps the form in which it was set.
                    _ntpsynchronisationtime = value;
                    Modified = true;
                    RaisePropertyChanged(() => NTPSynchronisationTime);
                }
            }
        }
        /// <summary>
        /// UpdateParameter stores the schema text here as it is, and UpdateSchema writes it back
        /// the same way. No conversion sits in between.
        /// </summary>
        public string NTPServer
        {
            get { return _ntpserver; }
            set
            {
                // Text setters enforce no length limit. The MaxLength values are only exposed for
                // the view to use.
                if (_ntpserver != value)
                {
                    _ntpserver = value;
                    Modified = true;
                    RaisePropertyChanged(() => NTPServer);
                }
            }
        }
        public int NTPPort
        {
            get { return _ntpport; }
            set
            {
                // For example, 0 is stored as 1, and 70000 as 65534 with the default limits,
                // before the change check runs.
                if (value < _ntpportminimum)
                    value = _ntpportminimum;
                else if (value > _ntpportmaximum)
                    value = _ntpportmaximum;
                if (_ntpport != value)
                {
                    _ntpport = value;
                    Modified = true;
                    RaisePropertyChanged(() => NTPPort);
                }
            }
        }
        public int NTPTimezone
        {
            get { return _ntptimezone; }
            set
            {
                // A time-zone value from the combo goes through this clamp too. A key of 50000
                // would be stored as 43200 and could then have no matching pair in the list.
                if (value < _ntptimezoneminimum)
                    value = _ntptimezoneminimum;
                else if (value > _ntptimezonemaximum)
                    value = _ntptimezonemaximum;
                if (_ntptimezone != value)
                {
                    _ntptimezone = value;
                    Modified = true;
                    RaisePropertyChanged(() => NTPTimezone);
                }
            }
        }
        public bool NTPAccessActive
        {
            get { return _ntpaccessactive; }
        }
        /// <summary>
        /// The NTP access and both remote access selections draw their labels from the one shared
        /// access list, but each keeps its own enum value.
        /// </summary>
        public Constants.ModemSettingsParameterAccess NTPAccess
        {
            get { return _ntpaccess; }
            set
            {
                if (_ntpaccess != value)
                {
                    _ntpaccess = value;
                    Modified = true;
                    RaisePropertyChanged(() => NTPAccess);
                    RaisePropertyChanged(() => SelectedNTPAccess);
                }
            }
        }
        public bool RemoteConfigActive
        {
            get { return _remoteconfigactive; }
        }
        /// <summary>
        /// The first background function has no Active flag. UpdateParameter reads it whenever its
        /// combo item exists, and UpdateSchema writes it whenever the item exists.
        /// </summary>
        public Constants.ModemSettingsParameterBackgroundFunction BackgroundFunction
        {
            get { return _backgroundfunction; }
            set
            {
                if (_backgroundfunction != value)
                {
                    _backgroundfunction = value;
                    Modified = true;
                    RaisePropertyChanged(() => BackgroundFunction);
                    RaisePropertyChanged(() => SelectedBackgroundFunction);
                }
            }
        }
        public bool BackgroundFunction2Active
        {
            get { return _backgroundfunction2active; }
        }
        /// <summary>
        /// Read only when BackgroundFunction2Active is true, and then without rebuilding the combo
        /// list, which stays the one built for the first background function.
        /// </summary>
        public Constants.ModemSettingsParameterBackgroundFunction BackgroundFunction2
        {
            get { return _backgroundfunction2; }
            set
            {
                if (_backgroundfunction2 != value)
                {
                    _backgroundfunction2 = value;
                    Modified = true;
                    RaisePropertyChanged(() => BackgroundFunction2);
                    RaisePropertyChanged(() => SelectedBackgroundFunction2);
                }
            }
        }
        public bool IPCallPasswordActive
        {
            get { return _ipcallpasswordactive; }
        }
        /// <summary>
        /// The empty string default is also what Clear restores. UpdateSchema writes the text into
        /// mrl-ip-call-password only while IPCallPasswordActive is true.
        /// </summary>
        public string IPCallPassword
        {
            get { return _ipcallpassword; }
            set
            {
                if (_ipcallpassword != value)
                {
                    _ipcallpassword = value;
                    Modified = true;
                    RaisePropertyChanged(() => IPCallPassword);
                }
            }
        }
        public string StandbyStartTime
        {
            get { return _standbystarttime; }
            set
            {
                // The same rule as the NTP time applies here: an empty value is stored unclamped,
                // and other values are clamped against the limits parsed as time spans.
                if (!string.IsNullOrEmpty(value))
                {
                    // The start time is clamped only against its own limits. Nothing here compares
                    // it with the duration or with the second standby window.
                    if (ValueHelper.MelvatoTimeToTimeSpan(value) < ValueHelper.MelvatoTimeToTimeSpan(_standbystarttimeminimum))
                        value = _standbystarttimeminimum;
                    else if (ValueHelper.MelvatoTimeToTimeSpan(value) > ValueHelper.MelvatoTimeToTimeSpan(_standbystarttimemaximum))
                        value = _standbystarttimemaximum;
                }
                if (_standbystarttime != value)
                {
                    _standbystarttime = value;
                    Modified = true;
                    RaisePropertyChanged(() => StandbyStartTime);
                }
            }
        }
        public string StandbyDuration
        {
            get { return _standbyduration; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // With the default limits, a duration that parses above "23:59:55" is stored
                    // as "23:59:55".
                    if (ValueHelper.MelvatoTimeToTimeSpan(value) < ValueHelper.MelvatoTimeToTimeSpan(_standbydurationminimum))
                        value = _standbydurationminimum;
                    else if (ValueHelper.MelvatoTimeToTimeSpan(value) > ValueHelper.MelvatoTimeToTimeSpan(_standbydurationmaximum))
                        value = _standbydurationmaximum;
                }
                if (_standbyduration != value)
                {
                    _standbyduration = value;
                    Modified = true;
                    RaisePropertyChanged(() => StandbyDuration);
                }
            }
        }
        public bool Standby2Active
        {
            get { return _standby2active; }
        }
        /// <summary>
        /// The second standby window is read and written only while Standby2Active is true. Its
        /// setter clamps whether or not that flag is set.
        /// </summary>
        public string Standby2StartTime
        {
            get { return _standby2starttime; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (ValueHelper.MelvatoTimeToTimeSpan(value) < ValueHelper.MelvatoTimeToTimeSpan(_standby2starttimeminimum))
                        value = _standby2starttimeminimum;
                    else if (ValueHelper.MelvatoTimeToTimeSpan(value) > ValueHelper.MelvatoTimeToTimeSpan(_standby2starttimemaximum))
                        value = _standby2starttimemaximum;
                }
                if (_standby2starttime != value)
                {
                    _standby2starttime = value;
                    Modified = true;
                    RaisePropertyChanged(() => Standby2StartTime);
                }
            }
        }
        public string Standby2Duration
        {
            get { return _standby2duration; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // With the default lower limit of "00:00:01", a parsed zero duration is
                    // replaced by "00:00:01", unlike the first window, whose lower limit is
                    // "00:00:00".
                    if (ValueHelper.MelvatoTimeToTimeSpan(value) < ValueHelper.MelvatoTimeToTimeSpan(_standby2durationminimum))
                        value = _standby2durationminimum;
                    else if (ValueHelper.MelvatoTimeToTimeSpan(value) > ValueHelper.MelvatoTimeToTimeSpan(_standby2durationmaximum))
                        value = _standby2durationmaximum;
                }
                if (_standby2duration != value)
                {
                    _standby2duration = value;
                    Modified = true;
                    RaisePropertyChanged(() => Standby2Duration);
                }
            }
        }
        /// <summary>
        /// The first IP call server is read and written without any Active flag, as long as the
        /// modem is active and the item exists.
        /// </summary>
        public string IPCallServer
        {
            get { return _ipcallserver; }
            set
            {
                if (_ipcallserver != value)
                {
                    _ipcallserver = value;
                    Modified = true;
                    RaisePropertyChanged(() => IPCallServer);
                }
            }
        }
        public int IPCallPort
        {
            get { return _ipcallport; }
            set
            {
                // The IP call port shares the 1 to 65534 default range with the NTP, email and
                // second IP call ports. Each range is replaced independently from its own schema
                // item.
                if (value < _ipcallportminimum)
                    value = _ipcallportminimum;
                else if (value > _ipcallportmaximum)
                    value = _ipcallportmaximum;
                if (_ipcallport != value)
                {
                    _ipcallport = value;
                    Modified = true;
                    RaisePropertyChanged(() => IPCallPort);
                }
            }
        }
        public string IPCallInterval
        {
            get { return _ipcallinterval; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // With the default limits, an interval that parses longer than "00:05:00" is
                    // stored as "00:05:00", and one shorter than "00:01:00" as "00:01:00".
                    if (ValueHelper.MelvatoTimeToTimeSpan(value) < ValueHelper.MelvatoTimeToTimeSpan(_ipcallintervalminimum))
                        value = _ipcallintervalminimum;
                    else if (ValueHelper.MelvatoTimeToTimeSpan(value) > ValueHelper.MelvatoTimeToTimeSpan(_ipcallintervalmaximum))
                        value = _ipcallintervalmaximum;
                }
                if (_ipcallinterval != value)
                {
                    _ipcallinterval = value;
                    Modified = true;
                    RaisePropertyChanged(() => IPCallInterval);
                }
            }
        }
        public bool IPCall2Active
        {
            get { return _ipcall2active; }
        }
        /// <summary>
        /// Read and written only while IPCall2Active is true. The setter itself does not check that
        /// flag.
        /// </summary>
        public string IPCall2Server
        {
            get { return _ipcall2server; }
            set
            {
                if (_ipcall2server != value)
                {
                    _ipcall2server = value;
                    Modified = true;
                    RaisePropertyChanged(() => IPCall2Server);
                }
            }
        }
        public int IPCall2Port
        {
            get { return _ipcall2port; }
            set
            {
                // The second port is clamped against its own limits, which CreateParameter reads
                // from mrl-ip-call-port-2 independently of the first port.
                if (value < _ipcall2portminimum)
                    value = _ipcall2portminimum;
                else if (value > _ipcall2portmaximum)
                    value = _ipcall2portmaximum;
                if (_ipcall2port != value)
                {
                    _ipcall2port = value;
                    Modified = true;
                    RaisePropertyChanged(() => IPCall2Port);
                }
            }
        }
        public string IPCall2Interval
        {
            get { return _ipcall2interval; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // Limits come from mrl-ip-call-interval-2 when that is a time item. Otherwise
                    // the defaults of one to five minutes apply.
                    if (ValueHelper.MelvatoTimeToTimeSpan(value) < ValueHelper.MelvatoTimeToTimeSpan(_ipcall2intervalminimum))
                        value = _ipcall2intervalminimum;
                    else if (ValueHelper.MelvatoTimeToTimeSpan(value) > ValueHelper.MelvatoTimeToTimeSpan(_ipcall2intervalmaximum))
                        value = _ipcall2intervalmaximum;
                }
                if (_ipcall2interval != value)
                {
                    _ipcall2interval = value;
                    Modified = true;
                    RaisePropertyChanged(() => IPCall2Interval);
                }
            }
        }
        public bool RemoteAccessActive
        {
            get { return _remoteaccessactive; }
        }
        /// <summary>
        /// The value is mapped from the raw mrl-access text by the access helper and mapped back
        /// the same way in UpdateSchema, with the Modem mapping as fallback text.
        /// </summary>
        public Constants.ModemSettingsParameterAccess RemoteAccess
        {
            get { return _remoteaccess; }
            set
            {
                if (_remoteaccess != value)
                {
                    _remoteaccess = value;
                    Modified = true;
                    RaisePropertyChanged(() => RemoteAccess);
                    RaisePropertyChanged(() => SelectedRemoteAccess);
                }
            }
        }
        public bool RemoteAccess2Active
        {
            get { return _remoteaccess2active; }
        }
        /// <summary>
        /// Shares the access list with RemoteAccess and NTPAccess. Its own combo item only decides
        /// whether it is active.
        /// </summary>
        public Constants.ModemSettingsParameterAccess RemoteAccess2
        {
            get { return _remoteaccess2; }
            set
            {
                if (_remoteaccess2 != value)
                {
                    _remoteaccess2 = value;
                    Modified = true;
                    RaisePropertyChanged(() => RemoteAccess2);
                    RaisePropertyChanged(() => SelectedRemoteAccess2);
                }
            }
        }
        public int ConfigSimPin
        {
            get { return _configsimpin; }
            set
            {
                // The lowest allowed value is -1, so -1 passes the clamp as a valid setting.
                if (value < _configsimpinminimum)
                    value = _configsimpinminimum;
                else if (value > _configsimpinmaximum)
                    value = _configsimpinmaximum;
                // For example, -5 is stored as -1 and 12345 as 9999 with the default limits.
                // UpdateSchema writes the stored integer through IntToString with "-1" as fallback
                // text.
                if (_configsimpin != value)
                {
                    _configsimpin = value;
                    Modified = true;
                    RaisePropertyChanged(() => ConfigSimPin);
                }
            }
        }
        /// <summary>
        /// The net type list is rebuilt in UpdateParameter just before this value is set, so the
        /// paired Selected notification can find its label.
        /// </summary>
        public Constants.ModemSettingsParameterConfigNetType ConfigNetType
        {
            get { return _confignettype; }
            set
            {
                if (_confignettype != value)
                {
                    _confignettype = value;
                    Modified = true;
                    RaisePropertyChanged(() => ConfigNetType);
                    RaisePropertyChanged(() => SelectedConfigNetType);
                }
            }
        }
        public double ConfigForeignOperator
        {
            get { return _configforeignoperator; }
            set
            {
                // NaN fails both comparisons and so is stored unchanged.
                if (value < _configforeignoperatorminimum)
                    value = _configforeignoperatorminimum;
                else if (value > _configforeignoperatormaximum)
                    value = _configforeignoperatormaximum;
                // Because NaN never equals NaN, assigning NaN while the field already holds NaN
                // still counts as a change. It sets Modified and raises a notification every time.
                if (_configforeignoperator != value)
                {
                    // A finite value always lies within the limits after the clamp. Only NaN can
                    // be stored outside them.
                    _configforeignoperator = value;
                    Modified = true;
                    RaisePropertyChanged(() => ConfigForeignOperator);
                }
            }
        }
        /// <summary>
        /// Mapped from mrl-operator-select in both directions, with the Auto mapping as fallback
        /// text when UpdateSchema writes it.
        /// </summary>
        public Constants.ModemSettingsParameterConfigOperatorSelect ConfigOperatorSelect
        {
            get { return _configoperatorselect; }
            set
            {
                if (_configoperatorselect != value)
                {
                    _configoperatorselect = value;
                    Modified = true;
                    RaisePropertyChanged(() => ConfigOperatorSelect);
                    RaisePropertyChanged(() => SelectedConfigOperatorSelect);
                }
            }
        }
        /// <summary>
        /// The APN texts are read and written whenever the modem is active and their items exist.
        /// Only the address item also turns the modem on in CreateParameter.
        /// </summary>
        public string ConfigAPNAddress
        {
            get { return _configapnaddress; }
            set
            {
                if (_configapnaddress != value)
                {
                    _configapnaddress = value;
                    Modified = true;
                    RaisePropertyChanged(() => ConfigAPNAddress);
                }
            }
        }
        public string ConfigAPNUsername
        {
            get { return _configapnusername; }
            set
            {
                if (_configapnusername != value)
                {
                    _configapnusername = value;
                    Modified = true;
                    RaisePropertyChanged(() => ConfigAPNUsername);
                }
            }
        }
        public string ConfigAPNPassword
        {
            get { return _configapnpassword; }
            set
            {
                if (_configapnpassword != value)
                {
                    _configapnpassword = value;
                    Modified = true;
                    RaisePropertyChanged(() => ConfigAPNPassword);
                }
            }
        }
        /// <summary>
        /// UpdateSchema writes this text into mrl-custom-command-1 first. When email SSL is active,
        /// the SSL helper then rewrites that same item from this text.
        /// </summary>
        public string ConfigCustomCommand1
        {
            get { return _configcustomcommand1; }
            set
            {
                if (_configcustomcommand1 != value)
                {
                    _configcustomcommand1 = value;
                    Modified = true;
                    RaisePropertyChanged(() => ConfigCustomCommand1);
                }
            }
        }
        public string ConfigCustomCommand2
        {
            get { return _configcustomcommand2; }
            set
            {
                if (_configcustomcommand2 != value)
                {
                    _configcustomcommand2 = value;
                    Modified = true;
                    RaisePropertyChanged(() => ConfigCustomCommand2);
                }
            }
        }
        public bool ConfigEthernetActive
        {
            get { return _configethernetactive; }
        }
        /// <summary>
        /// Mapped with the analog settings switch-usage helper, not the modem helpers. Its labels
        /// come from the switch-usage converter, which also receives the schema.
        /// </summary>
        public AnalogSettingsParameterSwitchUsages ConfigPowerLAN
        {
            get { return _configpowerlan; }
            set
            {
                if (_configpowerlan != value)
                {
                    _configpowerlan = value;
                    Modified = true;
                    RaisePropertyChanged(() => ConfigPowerLAN);
                    RaisePropertyChanged(() => SelectedConfigPowerLAN);
                }
            }
        }
        public int ConfigWarmUpLAN
        {
            get { return _configwarmuplan; }
            set
            {
                // With the default limits of 0 and 400, a warm-up of 500 is stored as 400 and -10
                // as 0.
                if (value < _configwarmuplanminimum)
                    value = _configwarmuplanminimum;
                else if (value > _configwarmuplanmaximum)
                    value = _configwarmuplanmaximum;
                if (_configwarmuplan != value)
                {
                    _configwarmuplan = value;
                    Modified = true;
                    RaisePropertyChanged(() => ConfigWarmUpLAN);
                }
            }
        }
        /// <summary>
        /// LAN and MEE power are stored separately but offered from one shared power list.
        /// </summary>
        public AnalogSettingsParameterSwitchUsages ConfigPowerMEE
        {
            get { return _configpowermee; }
            set
            {
                if (_configpowermee != value)
                {
                    _configpowermee = value;
                    Modified = true;
                    RaisePropertyChanged(() => ConfigPowerMEE);
                    RaisePropertyChanged(() => SelectedConfigPowerMEE);
                }
            }
        }
        public int ConfigWarmUpMEE
        {
            get { return _configwarmupmee; }
            set
            {
                // The MEE warm-up has its own limits, read from mrl-warm-up-mee, even though it
                // shares the default range with the LAN warm-up.
                if (value < _configwarmupmeeminimum)
                    value = _configwarmupmeeminimum;
                else if (value > _configwarmupmeemaximum)
                    value = _configwarmupmeemaximum;
                if (_configwarmupmee != value)
                {
                    _configwarmupmee = value;
                    Modified = true;
                    RaisePropertyChanged(() => ConfigWarmUpMEE);
                }
            }
        }
        public int ConfigTCPTimeout
        {
            get { return _configtcptimeout; }
            set
            {
                // With the default limits, 100 is stored as 500 and 6000 as 5000. The TCP timeout
                // is read inside the Ethernet block but written in UpdateSchema whenever its item
                // exists.
                if (value < _configtcptimeoutminimum)
                    value = _configtcptimeoutminimum;
                else if (value > _configtcptimeoutmaximum)
                    value = _configtcptimeoutmaximum;
                if (_configtcptimeout != value)
                {
                    _configtcptimeout = value;
                    Modified = true;
                    RaisePropertyChanged(() => ConfigTCPTimeout);
                }
            }
        }
        /// <summary>
        /// Gates the email block as a whole. Sender, username, password, port and both SSL options
        /// are read and written only while it is true.
        /// </summary>
        public bool EmailSMTPActive
        {
            get { return _emailsmtpactive; }
        }
        public string EmailSMTPEmail
        {
            get { return _emailsmtpemail; }
            set
            {
                if (_emailsmtpemail != value)
                {
                    _emailsmtpemail = value;
                    Modified = true;
                    RaisePropertyChanged(() => EmailSMTPEmail);
                }
            }
        }
        public string EmailSMTPSender
        {
            get { return _emailsmtpsender; }
            set
            {
                if (_emailsmtpsender != value)
                {
                    _emailsmtpsender = value;
                    Modified = true;
                    RaisePropertyChanged(() => EmailSMTPSender);
                }
            }
        }
        public string EmailSMTPUsername
        {
            get { return _emailsmtpusername; }
            set
            {
                if (_emailsmtpusername != value)
                {
                    _emailsmtpusername = value;
                    Modified = true;
                    RaisePropertyChanged(() => EmailSMTPUsername);
                }
            }
        }
        public string EmailSMTPPassword
        {
            get { return _emailsmtppassword; }
            set
            {
                if (_emailsmtppassword != value)
                {
                    _emailsmtppassword = value;
                    Modified = true;
                    RaisePropertyChanged(() => EmailSMTPPassword);
                }
            }
        }
        /// <summary>
        /// The SSL/TLS value is mapped with the common on/off helper and written to its own combo
        /// item, with the Off mapping as fallback text.
        /// </summary>
        public CommonSettingsParameterOnOff EmailSSLTLS
        {
            get { return _emailssltls; }
            set
            {
                if (_emailssltls != value)
                {
                    _emailssltls = value;
                    Modified = true;
                    RaisePropertyChanged(() => EmailSSLTLS);
                    RaisePropertyChanged(() => SelectedEmailSSLTLS);
                }
            }
        }
        /// <summary>
        /// This value has no schema item of its own. UpdateParameter derives it from custom command
        /// 1, and UpdateSchema folds it back into that command together with EmailPort.
        /// </summary>
        public CommonSettingsParameterOnOff EmailSSL
        {
            get { return _emailssl; }
            set
            {
                if (_emailssl != value)
                {
                    _emailssl = value;
                    Modified = true;
                    RaisePropertyChanged(() => EmailSSL);
                    RaisePropertyChanged(() => SelectedEmailSSL);
                }
            }
        }
        #endregion

        #region Combos
        /// <summary>
        /// Not readonly, unlike the data transmission lists, because CopyComboItems swaps in
        /// another object's dictionary instance.
        /// </summary>
        private Dictionary<Constants.ModemSettingsParameterModemFunctionality, string> _modemfunctionalitycomboitems;
        public Dictionary<Constants.ModemSettingsParameterModemFunctionality, string> ModemFunctionalityComboItems
        {
            get { return _modemfunctionalitycomboitems; }
        }
        public KeyValuePair<Constants.ModemSettingsParameterModemFunctionality, string> SelectedModemFunctionality
        {
            get
            {
                // A linear search over the combo list, because the getter returns the whole
                // key/label pair that the view binds to.
                foreach (KeyValuePair<Constants.ModemSettingsParameterModemFunctionality, string> i in _modemfunctionalitycomboitems)
                {
                    // Enum keys compare by value, so the first pair whose key equals the current
                    // field is returned. Keys are unique because every fill checks ContainsKey
                    // first.
                    if (i.Key == _modemfunctionality)
                        return i;
                }
                // When the current value is not in the list taken from the schema, a pair is built
                // with the converter's label, so the view still shows a text.
                Converters.Parameter.ModemSettings.ModemSettingsParameterModemFunctionalityValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterModemFunctionalityValueConverter();
                // Nothing is added to the dictionary, so the fallback pair is built again on every
                // read while the value stays outside the list.
                return new KeyValuePair<ModemSettingsParameterModemFunctionality, string>(_modemfunctionality, (string)converter.Convert(_modemfunctionality, null, null, null));
            }
            // Only the key is used. The label of the assigned pair is ignored.
            set { ModemFunctionality = value.Key; }
        }
        private Dictionary<Constants.ModemSettingsParameterTimeSourceType, string> _timesourcetypecomboitems;
        public Dictionary<Constants.ModemSettingsParameterTimeSourceType, string> TimeSourceTypeComboItems
        {
            get { return _timesourcetypecomboitems; }
        }
        /// <summary>
        /// Before UpdateParameter fills the time-source list it is empty, so every read before then
        /// takes the converter path below.
        /// </summary>
        public KeyValuePair<Constants.ModemSettingsParameterTimeSourceType, string> SelectedTimeSourceType
        {
            get
            {
                foreach (KeyValuePair<Constants.ModemSettingsParameterTimeSourceType, string> i in _timesourcetypecomboitems)
                {
                    if (i.Key == _timesourcetype)
                        return i;
                }
                Converters.Parameter.ModemSettings.ModemSettingsParameterTimeSourceTypeValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterTimeSourceTypeValueConverter();
                return new KeyValuePair<ModemSettingsParameterTimeSourceType, string>(_timesourcetype, (string)converter.Convert(_timesourcetype, null, null, null));
            }
            set { TimeSourceType = value.Key; }
        }
        private Dictionary<Constants.ModemSettingsParameterBackgroundFunction, string> _backgroundfunctioncomboitems;
        public Dictionary<Constants.ModemSettingsParameterBackgroundFunction, string> BackgroundFunctionComboItems
        {
            get { return _backgroundfunctioncomboitems; }
        }
        /// <summary>
        /// Assigning a pair goes through BackgroundFunction. A pair with a key equal to the current
        /// value therefore raises no notification and leaves Modified as it is.
        /// </summary>
        public KeyValuePair<Constants.ModemSettingsParameterBackgroundFunction, string> SelectedBackgroundFunction
        {
            get
            {
                foreach (KeyValuePair<Constants.ModemSettingsParameterBackgroundFunction, string> i in _backgroundfunctioncomboitems)
                {
                    if (i.Key == _backgroundfunction)
                        return i;
                }
                Converters.Parameter.ModemSettings.ModemSettingsParameterBackgroundFunctionValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterBackgroundFunctionValueConverter();
                return new KeyValuePair<ModemSettingsParameterBackgroundFunction, string>(_backgroundfunction, (string)converter.Convert(_backgroundfunction, null, null, null));
            }
            set { BackgroundFunction = value.Key; }
        }
        public KeyValuePair<Constants.ModemSettingsParameterBackgroundFunction, string> SelectedBackgroundFunction2
        {
            get
            {
                // This combo shares its item list with BackgroundFunction. The two differ only in
                // which field they match against.
                foreach (KeyValuePair<Constants.ModemSettingsParameterBackgroundFunction, string> i in _backgroundfunctioncomboitems)
                {
                    if (i.Key == _backgroundfunction2)
                        return i;
                }
                Converters.Parameter.ModemSettings.ModemSettingsParameterBackgroundFunctionValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterBackgroundFunctionValueConverter();
                return new KeyValuePair<ModemSettingsParameterBackgroundFunction, string>(_backgroundfunction2, (string)converter.Convert(_backgroundfunction2, null, null, null));
            }
            set { BackgroundFunction2 = value.Key; }
        }
        private Dictionary<Constants.ModemSettingsParameterConfigNetType, string> _confignettypecomboitems;
        public Dictionary<Constants.ModemSettingsParameterConfigNetType, string> ConfigNetTypeComboItems
        {
            get { return _confignettypecomboitems; }
        }
        /// <summary>
        /// The net type list is filled only in UpdateParameter. Until then, and in schemas without
        /// a combo mrl-net-type item, the converter label is returned.
        /// </summary>
        public KeyValuePair<Constants.ModemSettingsParameterConfigNetType, string> SelectedConfigNetType
        {
            get
            {
                foreach (KeyValuePair<Constants.ModemSettingsParameterConfigNetType, string> i in _confignettypecomboitems)
                {
                    if (i.Key == _confignettype)
                        return i;
                }
                Converters.Parameter.ModemSettings.ModemSettingsParameterConfigNetTypeValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterConfigNetTypeValueConverter();
                return new KeyValuePair<ModemSettingsParameterConfigNetType, string>(_confignettype, (string)converter.Convert(_confignettype, null, null, null));
            }
            set { ConfigNetType = value.Key; }
        }
        private Dictionary<Constants.ModemSettingsParameterConfigOperatorSelect, string> _configoperatorselectcomboitems;
        public Dictionary<Constants.ModemSettingsParameterConfigOperatorSelect, string> ConfigOperatorSelectComboItems
        {
            get { return _configoperatorselectcomboitems; }
        }
        /// <summary>
        /// Mirrors SelectedConfigNetType for the operator selection, with labels from its own
        /// converter when the key is missing.
        /// </summary>
        public KeyValuePair<Constants.ModemSettingsParameterConfigOperatorSelect, string> SelectedConfigOperatorSelect
        {
            get
            {
                foreach (KeyValuePair<Constants.ModemSettingsParameterConfigOperatorSelect, string> i in _configoperatorselectcomboitems)
                {
                    if (i.Key == _configoperatorselect)
                        return i;
                }
                Converters.Parameter.ModemSettings.ModemSettingsParameterConfigOperatorSelectValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterConfigOperatorSelectValueConverter();
                return new KeyValuePair<ModemSettingsParameterConfigOperatorSelect, string>(_configoperatorselect, (string)converter.Convert(_configoperatorselect, null, null, null));
            }
            set { ConfigOperatorSelect = value.Key; }
        }
        /// <summary>
        /// One dictionary serves both LAN and MEE power. UpdateParameter clears it at the start of
        /// the Ethernet block, fills it from the LAN item and uses the MEE item only if the LAN
        /// item added nothing.
        /// </summary>
        private Dictionary<AnalogSettingsParameterSwitchUsages, string> _configpowercomboitems;
        public Dictionary<AnalogSettingsParameterSwitchUsages, string> ConfigPowerComboItems
        {
            get { return _configpowercomboitems; }
        }
        public KeyValuePair<AnalogSettingsParameterSwitchUsages, string> SelectedConfigPowerLAN
        {
            get
            {
                foreach (KeyValuePair<AnalogSettingsParameterSwitchUsages, string> i in _configpowercomboitems)
                {
                    if (i.Key == _configpowerlan)
                        return i;
                }
                // Unlike the modem converters, this converter is created without any setup but is
                // handed the current _schema when called.
                Converters.Parameter.AnalogSettings.AnalogSettingsParameterSwitchUsageValueConverter converter = new Converters.Parameter.AnalogSettings.AnalogSettingsParameterSwitchUsageValueConverter();
                // The switch-usage converter is the only one here that receives the schema as its
                // parameter argument.
                return new KeyValuePair<AnalogSettingsParameterSwitchUsages, string>(_configpowerlan, (string)converter.Convert(_configpowerlan, null, _schema, null));
            }
            set { ConfigPowerLAN = value.Key; }
        }
        public KeyValuePair<AnalogSettingsParameterSwitchUsages, string> SelectedConfigPowerMEE
        {
            get
            {
                // LAN and MEE power share one item list, which is filled in UpdateParameter.
                foreach (KeyValuePair<AnalogSettingsParameterSwitchUsages, string> i in _configpowercomboitems)
                {
                    if (i.Key == _configpowermee)
                        return i;
                }
                Converters.Parameter.AnalogSettings.AnalogSettingsParameterSwitchUsageValueConverter converter = new Converters.Parameter.AnalogSettings.AnalogSettingsParameterSwitchUsageValueConverter();
                return new KeyValuePair<AnalogSettingsParameterSwitchUsages, string>(_configpowermee, (string)converter.Convert(_configpowermee, null, _schema, null));
            }
            set { ConfigPowerMEE = value.Key; }
        }
        /// <summary>
        /// Readonly and set once in the constructor from TimeZonesXml.OpenFile. Its integer keys
        /// are compared with the stored time-zone value, so both must use the same form as
        /// mrl-time-zone.
        /// </summary>
        private readonly Dictionary<int, string> _ntptimezonescomboitems;
        public Dictionary<int, string> NTPTimeZonesComboItems
        {
            get { return _ntptimezonescomboitems; }
        }
        public KeyValuePair<int, string> SelectedNTPTimeZone
        {
            get
            {
                // For example, if the list holds a key of 3600 and NTPTimezone is 3600, that pair
                // with its label is returned.
                foreach (KeyValuePair<int, string> i in _ntptimezonescomboitems)
                {
                    if (i.Key == _ntptimezone)
                        return i;
                }
                // The time zone list has no converter. An offset missing from the list is returned
                // with an empty label.
                return new KeyValuePair<int, string>(_ntptimezone, "");
            }
            // Assigning a pair goes through the NTPTimezone setter, so the key is clamped. A key
            // outside the limits is stored as the nearest limit.
            set { NTPTimezone = value.Key; }
        }
        /// <summary>
        /// Filled in CreateParameter from mrl-access, or from MRL_NTP_ACCESS when that added
        /// nothing. It is shared by the NTP and both remote access selections.
        /// </summary>
        private Dictionary<Constants.ModemSettingsParameterAccess, string> _accesscomboitems;
        public Dictionary<Constants.ModemSettingsParameterAccess, string> AccessComboItems
        {
            get { return _accesscomboitems; }
        }
        /// <summary>
        /// The NTP access selection uses the same lookup and converter fallback as the two remote
        /// access selections below. Only the field matched differs.
        /// </summary>
        public KeyValuePair<Constants.ModemSettingsParameterAccess, string> SelectedNTPAccess
        {
            get
            {
                foreach (KeyValuePair<Constants.ModemSettingsParameterAccess, string> i in _accesscomboitems)
                {
                    if (i.Key == _ntpaccess)
                        return i;
                }
                Converters.Parameter.ModemSettings.ModemSettingsParameterAccessValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterAccessValueConverter();
                return new KeyValuePair<ModemSettingsParameterAccess, string>(_ntpaccess, (string)converter.Convert(_ntpaccess, null, null, null));
            }
            set { NTPAccess = value.Key; }
        }
        public KeyValuePair<Constants.ModemSettingsParameterAccess, string> SelectedRemoteAccess
        {
            get
            {
                foreach (KeyValuePair<Constants.ModemSettingsParameterAccess, string> i in _accesscomboitems)
                {
                    if (i.Key == _remoteaccess)
                        return i;
                }
                Converters.Parameter.ModemSettings.ModemSettingsParameterAccessValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterAccessValueConverter();
                return new KeyValuePair<ModemSettingsParameterAccess, string>(_remoteaccess, (string)converter.Convert(_remoteaccess, null, null, null));
            }
            set { RemoteAccess = value.Key; }
        }
        public KeyValuePair<Constants.ModemSettingsParameterAccess, string> SelectedRemoteAccess2
        {
            get
            {
                foreach (KeyValuePair<Constants.ModemSettingsParameterAccess, string> i in _accesscomboitems)
                {
                    if (i.Key == _remoteaccess2)
                        return i;
                }
                Converters.Parameter.ModemSettings.ModemSettingsParameterAccessValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterAccessValueConverter();
                return new KeyValuePair<ModemSettingsParameterAccess, string>(_remoteaccess2, (string)converter.Convert(_remoteaccess2, null, null, null));
            }
            set { RemoteAccess2 = value.Key; }
        }
        /// <summary>
        /// Filled in UpdateParameter only when the email block and the SSL/TLS option are both
        /// active. Otherwise it stays empty and the getter below uses the converter label.
        /// </summary>
        private Dictionary<CommonSettingsParameterOnOff, string> _emailssltlscomboitems;
        public Dictionary<CommonSettingsParameterOnOff, string> EmailSSLTLSComboItems
        {
            get { return _emailssltlscomboitems; }
        }
        public KeyValuePair<CommonSettingsParameterOnOff, string> SelectedEmailSSLTLS
        {
            get
            {
                foreach (KeyValuePair<CommonSettingsParameterOnOff, string> i in _emailssltlscomboitems)
                {
                    if (i.Key == _emailssltls)
                        return i;
                }
                Converters.Parameter.CommonSettings.CommonSettingsParameterOnOffValueConverter converter = new Converters.Parameter.CommonSettings.CommonSettingsParameterOnOffValueConverter();
                return new KeyValuePair<CommonSettingsParameterOnOff, string>(_emailssltls, (string)converter.Convert(_emailssltls, null, null, null));
            }
            set { EmailSSLTLS = value.Key; }
        }
        /// <summary>
        /// Unlike the other combos, this list is filled in the constructor and never rebuilt.
        /// CopyComboItems can still replace it with another object's list.
        /// </summary>
        private Dictionary<CommonSettingsParameterOnOff, string> _emailsslcomboitems;
        public Dictionary<CommonSettingsParameterOnOff, string> EmailSSLComboItems
        {
            get { return _emailsslcomboitems; }
        }
        /// <summary>
        /// With the fixed On and Off entries built in the constructor, the lookup always finds one
        /// of them for those two values. The converter path is reached only for any other value.
        /// </summary>
        public KeyValuePair<CommonSettingsParameterOnOff, string> SelectedEmailSSL
        {
            get
            {
                foreach (KeyValuePair<CommonSettingsParameterOnOff, string> i in _emailsslcomboitems)
                {
                    if (i.Key == _emailssl)
                        return i;
                }
                Converters.Parameter.CommonSettings.CommonSettingsParameterOnOffValueConverter converter = new Converters.Parameter.CommonSettings.CommonSettingsParameterOnOffValueConverter();
                return new KeyValuePair<CommonSettingsParameterOnOff, string>(_emailssl, (string)converter.Convert(_emailssl, null, null, null));
            }
            set { EmailSSL = value.Key; }
        }
        #endregion

        private bool _advancedmode;
        /// <summary>
        /// Shown as an editor option. CopyInformation and CopyParameterFromEditor copy it, and
        /// Clear sets it back to false.
        /// </summary>
        public bool AdvancedMode
        {
            get { return _advancedmode; }
            set
            {
                // This setter has no equality check and never touches Modified, so toggling the
                // mode does not mark the settings as changed.
                _advancedmode = value;
                // Every assignment raises this notification, even when the value is unchanged,
                // because the setter has no equality check.
                RaisePropertyChanged(() => AdvancedMode);
            }
        }

        private bool _modified;
        public bool Modified
        {
            get { return _modified; }
            // The flag is shared by all value setters. The first real edit after a reset flips it
            // and notifies, and later edits find it already true and send nothing more.
            set
            {
                // The mediator is only told when the flag actually flips, not on every edit.
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    // The message carries null as its argument, so receivers learn only that the
                    // flag flipped, not its new value or which setting changed.
                    Mediator.NotifyColleagues(Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, null);
                }
            }
        }

        /// <summary>
        /// Replaced by the constructor, CreateParameter and UpdateParameter. UpdateSchema finds its
        /// items under this schema's main menu, and the switch-usage converters receive it.
        /// </summary>
        private SchemaObject _schema;

        public ModemSettingsObject(SchemaObject schema)
        {
            _schema = schema;
            // Every combo dictionary starts empty. Until CreateParameter or UpdateParameter fills
            // one, its Selected getter falls back to a converter label, or to an empty label for
            // time zones.
            _modemfunctionalitycomboitems = new Dictionary<ModemSettingsParameterModemFunctionality, string>();
            _timesourcetypecomboitems = new Dictionary<ModemSettingsParameterTimeSourceType, string>();
            _backgroundfunctioncomboitems = new Dictionary<ModemSettingsParameterBackgroundFunction, string>();
            _confignettypecomboitems = new Dictionary<ModemSettingsParameterConfigNetType, string>();
            _configoperatorselectcomboitems = new Dictionary<ModemSettingsParameterConfigOperatorSelect, string>();
            _configpowercomboitems = new Dictionary<AnalogSettingsParameterSwitchUsages, string>();
            // The time zone combo is loaded from the file once here. CopyComboItems never replaces
            // it.
            _ntptimezonescomboitems = TimeZonesXml.OpenFile();
            _accesscomboitems = new Dictionary<ModemSettingsParameterAccess, string>();
            _emailssltlscomboitems = new Dictionary<CommonSettingsParameterOnOff, string>();
            _emailsslcomboitems = new Dictionary<CommonSettingsParameterOnOff, string>();
            // The SSL on/off list is fixed to two entries here, not read from the schema.
            Commander.Core.Schema.Converters.Parameter.CommonSettings.CommonSettingsParameterOnOffValueConverter converter = new Converters.Parameter.CommonSettings.CommonSettingsParameterOnOffValueConverter();
            // Each label comes from the on/off converter, so the two entries show the same texts
            // that the converter fallback in the Selected getters would produce.
            _emailsslcomboitems.Add(CommonSettingsParameterOnOff.On, (string)converter.Convert(CommonSettingsParameterOnOff.On, null, null, null));
            _emailsslcomboitems.Add(CommonSettingsParameterOnOff.Off, (string)converter.Convert(CommonSettingsParameterOnOff.Off, null, null, null));
            // The readonly transmission dictionaries already have field initializers. These lines
            // replace them with fresh empty instances before the object is used.
            _datatransmissiontargetservertypecomboitems = new Dictionary<DataTransmissionParameterTargetServerType, string>();
            _datatransmissioncontentcomboitems = new Dictionary<DataTransmissionParameterContent, string>();
            _datatransmissionftpmodecomboitems = new Dictionary<DataTransmissionParameterFtpMode, string>();
            _datatransmissionbasicauthenticationcomboitems = new Dictionary<CommonSettingsParameterOnOff, string>();
            _datatransmissionaccesscomboitems = new Dictionary<ModemSettingsParameterAccess, string>();
        }

        public void Clear()
        {
            // Each setter below may set Modified and raise notifications while the defaults are
            // restored.
            AdvancedMode = false;
            // Active flags are written to their fields directly and raise no notification. Limits,
            // maximum lengths and combo lists are not touched here, so the setters below clamp
            // against the limits already held.
            _modemactive = false;
            ModemFunctionality = ModemSettingsParameterModemFunctionality.Off;
            _timesourcetypeactive = false;
            TimeSourceType = ModemSettingsParameterTimeSourceType.NTP;
            // The time and text defaults are written as literals, the same ones as the field
            // initializers. The numeric defaults come from ModemSettingsConstants.
            NTPSynchronisationTime = "02:08:43";
            NTPServer = "mds.example";
            NTPPort = ModemSettingsConstants.NTPPORT_DEFAULT;
            NTPTimezone = ModemSettingsConstants.NTPTIMEZONE_DEFAULT;
            _ntpaccessactive = false;
            NTPAccess = Constants.ModemSettingsParameterAccess.Modem;
            _remoteconfigactive = false;
            BackgroundFunction = ModemSettingsParameterBackgroundFunction.TimeWindowIPCall;
            _backgroundfunction2active = false;
            BackgroundFunction2 = ModemSettingsParameterBackgroundFunction.TimeWindowIPCall;
            _ipcallpasswordactive = false;
            IPCallPassword = "";
            StandbyStartTime = "00:00:00";
            StandbyDuration = "01:00:00";
            _standby2active = false;
            Standby2StartTime = "10:00:00";
            Standby2Duration = "01:00:00";
            IPCallServer = "mds.example";
            IPCallPort = ModemSettingsConstants.IPCALLPORT_DEFAULT;
            IPCallInterval = "00:01:00";
            _ipcall2active = false;
            IPCall2Server = "mds.example";
            // The second IP call port is restored with the literal 4647, while the first uses
            // IPCALLPORT_DEFAULT.
            IPCall2Port = 4647;
            IPCall2Interval = "00:01:00";
            _remoteaccessactive = false;
            RemoteAccess = Constants.ModemSettingsParameterAccess.Modem;
            _remoteaccess2active = false;
            RemoteAccess2 = Constants.ModemSettingsParameterAccess.Modem;
            ConfigSimPin = ModemSettingsConstants.CONFIGSIMPIN_DEFAULT;
            ConfigNetType = ModemSettingsParameterConfigNetType.TypeAuto;
            // Restoring NaN runs the setter. Because of the NaN comparison, this sets Modified
            // even when the field already held NaN, which the direct reset at the end undoes.
            ConfigForeignOperator = double.NaN;
            ConfigOperatorSelect = ModemSettingsParameterConfigOperatorSelect.Auto;
            ConfigAPNAddress = "";
            ConfigAPNUsername = "";
            ConfigAPNPassword = "";
            ConfigCustomCommand1 = "";
            ConfigCustomCommand2 = "";
            _configethernetactive = false;
            ConfigPowerLAN = AnalogSettingsParameterSwitchUsages.Off;
            ConfigWarmUpLAN = ModemSettingsConstants.CONFIGWARMUPLAN_DEFAULT;
            // LAN power returns to Off and MEE power to Switch2, matching the fallbacks
            // UpdateSchema passes for the two items.
            ConfigPowerMEE = AnalogSettingsParameterSwitchUsages.Switch2;
            ConfigWarmUpMEE = ModemSettingsConstants.CONFIGWARMUPMEE_DEFAULT;
            ConfigTCPTimeout = ModemSettingsConstants.CONFIGTCPTIMEOUT_DEFAULT;
            _emailsmtpactive = false;
            EmailSMTPEmail = "";
            EmailSMTPSender = "";
            EmailSMTPUsername = "";
            EmailSMTPPassword = "";
            EmailPort = 25;
            _emailssltlsactive = false;
            EmailSSLTLS = CommonSettingsParameterOnOff.Off;
            _emailsslactive = false;
            EmailSSL = CommonSettingsParameterOnOff.Off;
            _transmissionfilesizeactive = false;
            TransmissionFileSize = ModemSettingsConstants.TRANSMISSIONFILESIZE_DEFAULT;
            // Clearing the ObservableCollection raises a single reset notification for bound
            // views, instead of one per removed entry.
            _datatransmissions.Clear();
            // The backing field is written directly, so the reset to unmodified raises no
            // PropertyChanged and sends no mediator message.
            _modified = false;
        }

        /// <summary>
        /// Loads this editor from item: first the combo lists, then the limits and flags, then the
        /// values. Data transmissions are matched by Index. Missing ones are created, and existing
        /// ones are kept.
        /// </summary>
        public void CopyParameterToEditor(ModemSettingsObject item)
        {
            // The combo lists come first, so the Selected* getters raised by the value setters can
            // already find their labels.
            CopyComboItems(item);
            // The limits are copied before the values, so the values are clamped against the
            // copied limits.
            CopyInformation(item);
            CopyParameter(item);
            // Entries in this editor whose Index does not appear in item are neither removed nor
            // updated here.
            foreach (ModemDataTransmissionObject i in item.DataTransmissions)
            {
                bool found = false;
                // The match is by Index, not by position, so entries already in this editor are
                // updated in place.
                foreach (ModemDataTransmissionObject j in _datatransmissions)
                {
                    // Equals compares the Index values, so an entry with the same number is found
                    // whatever its position in either list.
                    if (j.Index.Equals(i.Index))
                    {
                        found = true;
                        break;
                    }
                }
                // A new entry is built with this editor's schema and the source Index. The second
                // loop then fills it like any existing match.
                if (!found)
                    _datatransmissions.Add(new ModemDataTransmissionObject(_schema, i.Index));
                // A second search is needed because Add returns nothing. It finds either the old
                // match or the entry just added, and stops at the first hit.
                foreach (ModemDataTransmissionObject j in _datatransmissions)
                {
                    if (j.Index.Equals(i.Index))
                    {
                        // The source entry's values go into this editor's entry, so the editor's
                        // list ends with one entry per source Index.
                        j.CopyParameterToEditor(i);
                        break;
                    }
                }
            }
            // After copying, the editor counts as unmodified, even though the setters above
            // flagged changes.
            Modified = false;
        }

        /// <summary>
        /// Writes the edits back. The main values are copied only if item is flagged Modified, and
        /// each data transmission is copied only if that one is flagged Modified.
        /// </summary>
        public void CopyParameterFromEditor(ModemSettingsObject item)
        {
            // AdvancedMode is copied before the Modified check, so a mode change made in the
            // editor is kept even when no value changed.
            AdvancedMode = item.AdvancedMode;
            // item.Modified is the editor's flag. CopyParameter then runs this object's setters,
            // which set this object's Modified for any value that differs, and nothing in this
            // method resets it.
            if (item.Modified)
                CopyParameter(item);
            // The transmissions are paired by list position, so both lists must have the same
            // order and at least as many entries on this side as in item.
            for (int i = 0; i < item.DataTransmissions.Count; i++)
            {
                // Each flagged editor entry is copied into the entry at the same position in this
                // object's list. Unflagged entries are left untouched.
                if (item.DataTransmissions[i].Modified)
                    _datatransmissions[i].CopyParameterToEditor(item.DataTransmissions[i]);
            }
        }

        /// <summary>
        /// The values are copied through the setters, so each one is clamped and flags Modified. A
        /// null item copies nothing.
        /// </summary>
        private void CopyParameter(ModemSettingsObject item)
        {
            if (item != null)
            {
                // The order follows the settings groups. No setter here reads another value,
                // because each one clamps only against its own limits, so the order does not
                // change the result.
                ModemFunctionality = item.ModemFunctionality;
                TimeSourceType = item.TimeSourceType;
                NTPSynchronisationTime = item.NTPSynchronisationTime;
                NTPServer = item.NTPServer;
                NTPPort = item.NTPPort;
                NTPTimezone = item.NTPTimezone;
                NTPAccess = item.NTPAccess;
                BackgroundFunction = item.BackgroundFunction;
                BackgroundFunction2 = item.BackgroundFunction2;
                IPCallPassword = item.IPCallPassword;
                StandbyStartTime = item.StandbyStartTime;
                StandbyDuration = item.StandbyDuration;
                Standby2StartTime = item.Standby2StartTime;
                Standby2Duration = item.Standby2Duration;
                IPCallServer = item.IPCallServer;
                IPCallPort = item.IPCallPort;
                IPCallInterval = item.IPCallInterval;
                IPCall2Server = item.IPCall2Server;
                IPCall2Port = item.IPCall2Port;
                IPCall2Interval = item.IPCall2Interval;
                RemoteAccess = item.RemoteAccess;
                RemoteAccess2 = item.RemoteAccess2;
                ConfigSimPin = item.ConfigSimPin;
                ConfigNetType = item.ConfigNetType;
                // A NaN foreign operator on item sets this object's Modified even when this object
                // already holds NaN.
                ConfigForeignOperator = item.ConfigForeignOperator;
                ConfigOperatorSelect = item.ConfigOperatorSelect;
                ConfigAPNAddress = item.ConfigAPNAddress;
                ConfigAPNUsername = item.ConfigAPNUsername;
                ConfigAPNPassword = item.ConfigAPNPassword;
                ConfigCustomCommand1 = item.ConfigCustomCommand1;
                ConfigCustomCommand2 = item.ConfigCustomCommand2;
                // The power values are plain enum assignments. A value not in the shared power
                // list is still stored and labelled by the converter.
                ConfigPowerLAN = item.ConfigPowerLAN;
                ConfigWarmUpLAN = item.ConfigWarmUpLAN;
                ConfigPowerMEE = item.ConfigPowerMEE;
                ConfigWarmUpMEE = item.ConfigWarmUpMEE;
                ConfigTCPTimeout = item.ConfigTCPTimeout;
                EmailSMTPEmail = item.EmailSMTPEmail;
                EmailSMTPSender = item.EmailSMTPSender;
                EmailSMTPUsername = item.EmailSMTPUsername;
                EmailSMTPPassword = item.EmailSMTPPassword;
                EmailPort = item.EmailPort;
                EmailSSLTLS = item.EmailSSLTLS;
                EmailSSL = item.EmailSSL;
                // Every value setter runs, so each value is clamped against this object's current
                // limits. In CopyParameterToEditor those limits have just been copied from item.
                TransmissionFileSize = item.TransmissionFileSize;
                
            }
        }
        /// <summary>
        /// The dictionary references are shared, not copied, so a later Clear or Add in one object
        /// also shows in the other. The data transmission combos and the time zones are not
        /// included.
        /// </summary>
        private void CopyComboItems(ModemSettingsObject item)
        {
            if (item != null)
            {
                // The combo lists are shared by reference, not copied. UpdateParameter later
                // clears and refills them in place, so a refill in either object also changes the
                // lists the other one sees.
                _modemfunctionalitycomboitems = item.ModemFunctionalityComboItems;
                _timesourcetypecomboitems = item.TimeSourceTypeComboItems;
                _backgroundfunctioncomboitems = item.BackgroundFunctionComboItems;
                _confignettypecomboitems = item.ConfigNetTypeComboItems;
                _configoperatorselectcomboitems = item.ConfigOperatorSelectComboItems;
                // One shared power dictionary covers both the LAN and MEE selections, so a single
                // assignment moves both.
                _configpowercomboitems = item.ConfigPowerComboItems;
                _accesscomboitems = item.AccessComboItems;
                _emailssltlscomboitems = item.EmailSSLTLSComboItems;
                // The email SSL list replaces the fixed two-entry list this object built in its
                // constructor.
                _emailsslcomboitems = item.EmailSSLComboItems;
            }
        }
        /// <summary>
        /// Copies the schema-derived limits, max lengths and Active flags, and also AdvancedMode.
        /// Values already held are not re-clamped against the new limits.
        /// </summary>
        private void CopyInformation(ModemSettingsObject item)
        {
            if (item != null)
            {
                // AdvancedMode goes through its setter and raises PropertyChanged. Everything else
                // below is written to fields directly and raises no notification.
                AdvancedMode = item.AdvancedMode;
                // Both objects are the same class, so item's private fields can be read here.
                // Where a public getter exists, as for the maximum lengths, it returns the same
                // field.
                _modemactive = item._modemactive;
                _timesourcetypeactive = item._timesourcetypeactive;
                // Time limits are plain strings and are copied as text. They are parsed only when
                // a setter compares against them.
                _ntpsynchronisationtimeminimum = item._ntpsynchronisationtimeminimum;
                _ntpsynchronisationtimemaximum = item._ntpsynchronisationtimemaximum;
                _ntpservermaxlength = item.NTPServerMaxLength;
                _ntpportminimum = item._ntpportminimum;
                _ntpportmaximum = item._ntpportmaximum;
                _ntptimezoneminimum = item._ntptimezoneminimum;
                _ntptimezonemaximum = item._ntptimezonemaximum;
                _ntpaccessactive = item._ntpaccessactive;
                _remoteconfigactive = item._remoteconfigactive;
                _backgroundfunction2active = item._backgroundfunction2active;
                _ipcallpasswordactive = item._ipcallpasswordactive;
                _ipcallpassword_maxlength = item.IPCallPasswordMaxLength ;
                _standbystarttimeminimum = item._standbystarttimeminimum;
                _standbystarttimemaximum = item._standbystarttimemaximum;
                _standbydurationminimum = item._standbydurationminimum;
                _standbydurationmaximum = item._standbydurationmaximum;
                _standby2active = item._standby2active;
                _standby2starttimeminimum = item._standby2starttimeminimum;
                _standby2starttimemaximum = item._standby2starttimemaximum;
                _standby2durationminimum = item._standby2durationminimum;
                _standby2durationmaximum = item._standby2durationmaximum;
                _ipcallserver_maxlength = item.IPCallServerMaxLength;
                _ipcallportminimum = item._ipcallportminimum;
                _ipcallportmaximum = item._ipcallportmaximum;
                _ipcallintervalminimum = item._ipcallintervalminimum;
                _ipcallintervalmaximum = item._ipcallintervalmaximum;
                _ipcall2active = item._ipcall2active;
                _ipcall2server_maxlength = item.IPCall2ServerMaxLength;
                _ipcall2portminimum = item._ipcall2portminimum;
                _ipcall2portmaximum = item._ipcall2portmaximum;
                _ipcall2intervalminimum = item._ipcall2intervalminimum;
                _ipcall2intervalmaximum = item._ipcall2intervalmaximum;
                _remoteaccessactive = item._remoteaccessactive;
                _remoteaccess2active = item._remoteaccess2active;
                // The SIM PIN, foreign operator, warm-up and TCP timeout limits are copied, but
                // the values they bound are not clamped again here.
                _configsimpinminimum = item._configsimpinminimum;
                _configsimpinmaximum = item._configsimpinmaximum;
                _configforeignoperatorminimum = item._configforeignoperatorminimum;
                _configforeignoperatormaximum = item._configforeignoperatormaximum;
                _configapnaddressmaxlength = item.ConfigAPNAddressMaxLength;
                _configapnusernamemaxlength = item.ConfigAPNUsernameMaxLength;
                _configapnpasswordmaxlength = item.ConfigAPNPasswordMaxLength;
                _configethernetactive = item._configethernetactive;
                _configwarmuplanminimum = item._configwarmuplanminimum;
                _configwarmuplanmaximum = item._configwarmuplanmaximum;
                _configwarmupmeeminimum = item._configwarmupmeeminimum;
                _configwarmupmeemaximum = item._configwarmupmeemaximum;
                _configtcptimeoutminimum = item._configtcptimeoutminimum;
                _configtcptimeoutmaximum = item._configtcptimeoutmaximum;
                _emailsmtpactive = item._emailsmtpactive;
                _emailsmtpemailmaxlength = item.EmailSMTPEmailMaxLength;
                _emailsmtpsendermaxlength = item.EmailSMTPSenderMaxLength;
                _emailsmtpusernamemaxlength = item.EmailSMTPUsernameMaxLength;
                _emailsmtppasswordmaxlength = item.EmailSMTPPasswordMaxLength;
                _emailportminimum = item._emailportminimum;
                _emailportmaximum = item._emailportmaximum;
                _emailssltlsactive = item._emailssltlsactive;
                _emailsslactive = item._emailsslactive;
                _transmissionfilesizeactive = item._transmissionfilesizeactive;
                _transmissionfilesizeminimum = item._transmissionfilesizeminimum;
                _transmissionfilesizemaximum = item._transmissionfilesizemaximum;
                // The data transmission limits are copied as well, so this object's getters report
                // the same bounds as the source object's.
                _datatransmissionintervalminimum = item.DataTransmissionIntervalMinimum;
                _datatransmissionintervalmaximum = item.DataTransmissionIntervalMaximum;
                _datatransmissionoffsetminimum = item.DataTransmissionOffsetMinimum;
                _datatransmissionoffsetmaximum = item.DataTransmissionOffsetMaximum;
                _datatransmissionftpservermaxlength = item.DataTransmissionFtpServerMaxLength;
                _datatransmissionftpusernamemaxlength = item.DataTransmissionFtpUsernameMaxLength;
                _datatransmissionftppasswordmaxlength = item.DataTransmissionFtpPasswordMaxLength;
                _datatransmissionftpdirectorymaxlength = item.DataTransmissionFtpDirectoryMaxLength;
                _datatransmissionftpportminimum = item.DataTransmissionFtpPortMinimum;
                _datatransmissionftpportmaximum = item.DataTransmissionFtpPortMaximum;
                _datatransmissionhttpservermaxlength = item.DataTransmissionHttpServerMaxLength;
                _datatransmissionhttppathmaxlength = item.DataTransmissionHttpPathMaxLength;
                _datatransmissionhttpportminimum = item.DataTransmissionHttpPortMinimum;
                _datatransmissionhttpportmaximum = item.DataTransmissionHttpPortMaximum;
                _datatransmissionbasicusernamemaxlength = item.DataTransmissionBasicUsernameMaxLength;
                _datatransmissionbasicpasswordmaxlength = item.DataTransmissionBasicPasswordMaxLength;
            }
        }
        /// <summary>
        /// Resets everything to defaults, then reads only the limits, lengths, combo lists and
        /// availability flags from the schema. The current values are read later in
        /// UpdateParameter.
        /// </summary>
        public void CreateParameter(SchemaObject schema)
        {
            // All lookups and mappings below read _schema, so it is replaced before anything else.
            _schema = schema;
            // Clear also empties the data transmissions. UpdateParameter appends to that list
            // without clearing it.
            Clear();
            // MainMenu is walked only when it is a menu. Any other root, or null, leaves the
            // object as Clear left it, with the modem inactive and every Active flag false.
            SchemaItem root = _schema.MainMenu;
            if (root != null && root is SchemaItemMenu)
            {
                // BackgroundFunction
                SchemaItem item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-background-function");
                // The presence of the background-function item, whatever its type, marks remote
                // configuration as available.
                if (item != null)
                    _remoteconfigactive = true;
                // BackgroundFunction 2
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-background-function-2");
                // Only the item's presence counts, as for the first background function, so an
                // item of any type turns the second one on.
                if (item != null)
                    _backgroundfunction2active = true;
                // IPCallPassword
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-password");
                // A missing item skips the whole block. The flag stays false and the maximum
                // length keeps its current value.
                if (item != null)
                {
                    // An item of another type is ignored, so the flag stays off and the default
                    // length of 15 remains.
                    if (item is SchemaItemText)
                    {
                        _ipcallpasswordactive = true;
                        // StringToInt falls back to 15 when MaxLength does not parse.
                        _ipcallpassword_maxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 15);
                    }
                }
                // StandbyStartTime
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-standby-start-time");
                // A missing item, or one that is not a time item, leaves the current limit strings
                // in place.
                if (item != null)
                {
                    if (item is SchemaItemTime)
                    {
                        _standbystarttimeminimum = ((SchemaItemTime)item).Minimum;
                        _standbystarttimemaximum = ((SchemaItemTime)item).Maximum;
                    }
                }
                // StandbyDuration
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-standby-duration");
                if (item != null)
                {
                    if (item is SchemaItemTime)
                    {
                        _standbydurationminimum = ((SchemaItemTime)item).Minimum;
                        _standbydurationmaximum = ((SchemaItemTime)item).Maximum;
                    }
                }
                // Standby2StartTime
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-standby-start-time-second");
                // The second standby window is enabled only through its duration item, and that
                // item is looked up only when the start-time item exists. A duration item alone
                // leaves Standby2Active false.
                if (item != null)
                {
                    if (item is SchemaItemTime)
                    {
                        _standby2starttimeminimum = ((SchemaItemTime)item).Minimum;
                        _standby2starttimemaximum = ((SchemaItemTime)item).Maximum;
                    }
                    // Standby2Duration
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-standby-duration-second");
                    if (item != null)
                    {
                        if (item is SchemaItemTime)
                        {
                            _standby2active = true;
                            _standby2durationminimum = ((SchemaItemTime)item).Minimum;
                            _standby2durationmaximum = ((SchemaItemTime)item).Maximum;
                        }
                    }
                }
                // IPCallServer
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-server");
                // Finding the first server sets no flag, unlike the second server. The first IP
                // call block is read and written whenever its items exist.
                if (item != null)
                {
                    if (item is SchemaItemText)
                        _ipcallserver_maxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 40);
                }
                // IPCallPort
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-port");
                if (item != null)
                {
                    // Minimum and Maximum are strings on the schema item, so each limit goes
                    // through StringToInt with the same number as its field default as the
                    // fallback argument.
                    if (item is SchemaItemInteger)
                    {
                        _ipcallportminimum = ValueHelper.StringToInt(((SchemaItemInteger)item).Minimum, 1);
                        _ipcallportmaximum = ValueHelper.StringToInt(((SchemaItemInteger)item).Maximum, 65534);
                    }
                }
                // IPCallInterval
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-interval");
                if (item != null)
                {
                    if (item is SchemaItemTime)
                    {
                        _ipcallintervalminimum = ((SchemaItemTime)item).Minimum;
                        _ipcallintervalmaximum = ((SchemaItemTime)item).Maximum;
                    }
                }
                // IPCall2Server
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-server-2");
                // The second IP call block depends on this server item alone. Its port and
                // interval limits below are read whether or not it is enabled.
                if (item != null)
                {
                    if (item is SchemaItemText)
                    {
                        _ipcall2active = true;
                        _ipcall2server_maxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 40);
                    }
                }
                // IPCall2Port
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-port-2");
                if (item != null)
                {
                    if (item is SchemaItemInteger)
                    {
                        _ipcall2portminimum = ValueHelper.StringToInt(((SchemaItemInteger)item).Minimum, 1);
                        _ipcall2portmaximum = ValueHelper.StringToInt(((SchemaItemInteger)item).Maximum, 65534);
                    }
                }
                // IPCall2Interval
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-interval-2");
                if (item != null)
                {
                    if (item is SchemaItemTime)
                    {
                        _ipcall2intervalminimum = ((SchemaItemTime)item).Minimum;
                        _ipcall2intervalmaximum = ((SchemaItemTime)item).Maximum;
                    }
                }
                // RemoteAccess
                _accesscomboitems.Clear();
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-access");
                if (item != null)
                {
                    if (item is SchemaItemCombo)
                    {
                        _remoteaccessactive = true;
                        Converters.Parameter.ModemSettings.ModemSettingsParameterAccessValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterAccessValueConverter();
                        foreach (Helper.Lists.ComboItem i in ((SchemaItemCombo)item).ComboItems)
                        {
                            // IDs are mapped through the helper with the schema, so the same ID
                            // can stand for different constants in different schemas.
                            Constants.ModemSettingsParameterAccess constant = ModemSettingsParameterHelpers.Access(i.ID, _schema);
                            // Several schema IDs can map to the same constant. Only the first one
                            // keeps its entry, so Add never throws on a duplicate key.
                            if (!_accesscomboitems.ContainsKey(constant))
                                _accesscomboitems.Add(constant, (string)converter.Convert(constant, null, null, null));
                        }

                    }
                }
                // RemoteAccess 2
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-access-2");
                // Only the item type matters here. Its combo entries are never read, so the second
                // remote access shows the list built from mrl-access or the NTP item.
                if (item != null)
                {
                    if (item is SchemaItemCombo)
                        _remoteaccess2active = true;
                }
                // ConfigSimPin
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-sim-pin");
                if (item != null)
                {
                    if (item is SchemaItemInteger)
                    {
                        // Any one of the SIM PIN, APN address or target server type 1 items is
                        // enough to enable the modem. Without one of them, UpdateParameter and
                        // UpdateSchema do nothing.
                        _modemactive = true; // Remote-Konfiguration vorhanden
                        // Only the limits are read here. The PIN value itself is read in
                        // UpdateParameter.
                        _configsimpinminimum = ValueHelper.StringToInt(((SchemaItemInteger)item).Minimum, -1);
                        _configsimpinmaximum = ValueHelper.StringToInt(((SchemaItemInteger)item).Maximum, 9999);
                    }
                }
                // ConfigForeignOperator 
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-foreign-operator-mcc-mnc");
                if (item != null)
                {
                    // The foreign operator is a float item, so its limits are converted with
                    // DecimalStringToFloat rather than StringToInt.
                    if (item is SchemaItemFloat)
                    {
                        // The fallback limits of 1 and 999999 are used when the schema text does
                        // not parse.
                        _configforeignoperatorminimum = ValueHelper.DecimalStringToFloat(((SchemaItemFloat)item).Minimum, 1);
                        _configforeignoperatormaximum = ValueHelper.DecimalStringToFloat(((SchemaItemFloat)item).Maximum, 999999);
                    }
                }
                // ConfigAPNAddress
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-apn-address");
                if (item != null)
                {
                    if (item is SchemaItemText)
                    {
                        _modemactive = true; // Remote-Konfiguration vorhanden
                        // The APN address is the second way to turn the modem on. Its maximum
                        // length falls back to 40, the field's default.
                        _configapnaddressmaxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 40);
                    }
                }
                // ConfigAPNUsername
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-apn-username");
                if (item != null)
                {
                    if (item is SchemaItemText)
                        _configapnusernamemaxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 40);
                }
                // ConfigAPNPassword
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-apn-password");
                if (item != null)
                {
                    if (item is SchemaItemText)
                        _configapnpasswordmaxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 40);
                }
                // ConfigEthernet
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-power-lan");
                // The presence of this item, whatever its type, switches on the Ethernet block in
                // UpdateParameter.
                if (item != null)
                    _configethernetactive = true;
                // Config Warmup ETH
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-warm-up-lan");
                // The fallback minimum of 0 matches the value the field starts with, since it has
                // no initializer.
                if (item != null)
                {
                    if (item is SchemaItemInteger)
                    {
                        _configwarmuplanminimum = ValueHelper.StringToInt(((SchemaItemInteger)item).Minimum, 0);
                        _configwarmuplanmaximum = ValueHelper.StringToInt(((SchemaItemInteger)item).Maximum, 400);
                    }
                }
                // Config Warmup MEE
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-power-mee");
                // The presence of this MEE power item alone also enables the same Ethernet block.
                // That block covers LAN, MEE and the TCP timeout.
                if (item != null)
                    _configethernetactive = true;
                // The MEE warm-up limits are read even when no power item exists, although
                // UpdateParameter reads the value only inside the Ethernet block.
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-warm-up-mee");
                if (item != null)
                {
                    if (item is SchemaItemInteger)
                    {
                        _configwarmupmeeminimum = ValueHelper.StringToInt(((SchemaItemInteger)item).Minimum, 0);
                        _configwarmupmeemaximum = ValueHelper.StringToInt(((SchemaItemInteger)item).Maximum, 400);
                    }
                }
                // ConfigTCP Timeout
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrltcp-timeout");
                // This index string is also used in UpdateParameter and UpdateSchema, so a rename
                // must be made in all three places.
                if (item != null)
                {
                    if (item is SchemaItemInteger)
                    {
                        _configtcptimeoutminimum = ValueHelper.StringToInt(((SchemaItemInteger)item).Minimum, 500);
                        _configtcptimeoutmaximum = ValueHelper.StringToInt(((SchemaItemInteger)item).Maximum, 5000);  
                    }
                }
                // NTPSynchronisationTime
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-synchronization-time");
                // Without a time item, the synchronisation time keeps the limits it already holds.
                if (item != null)
                {
                    if (item is SchemaItemTime)
                    {
                        _ntpsynchronisationtimeminimum = ((SchemaItemTime)item).Minimum;
                        _ntpsynchronisationtimemaximum = ((SchemaItemTime)item).Maximum;
                    }
                }
                // NTPServer
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ntp-server");
                if (item != null)
                {
                    if (item is SchemaItemText)
                        _ntpservermaxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 40);
                }
                // NTPPort
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ntp-port");
                if (item != null)
                {
                    if (item is SchemaItemInteger)
                    {
                        _ntpportminimum = ValueHelper.StringToInt(((SchemaItemInteger)item).Minimum, 1);
                        _ntpportmaximum = ValueHelper.StringToInt(((SchemaItemInteger)item).Maximum, 65534);
                    }
                }
                // NTPTimeZone
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-time-zone");
                // The time-zone limits are read here, but the time-zone combo list is not. That
                // list comes only from the file loaded in the constructor.
                if (item != null)
                {
                    if (item is SchemaItemInteger)
                    {
                        _ntptimezoneminimum = ValueHelper.StringToInt(((SchemaItemInteger)item).Minimum, -43200);
                        _ntptimezonemaximum = ValueHelper.StringToInt(((SchemaItemInteger)item).Maximum, 43200);
                    }
                }
                // NTPAccess
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "MRL_NTP_ACCESS");
                // The access flag is set whether or not the shared list is filled from this item's
                // entries.
                if (item != null)
                {
                    if (item is SchemaItemCombo)
                    {
                        _ntpaccessactive = true;
                        // NTP access reuses the shared access list. It fills the list from its own
                        // items only when the mrl-access item added nothing.
                        if (_accesscomboitems.Count == 0)
                        {
                            Converters.Parameter.ModemSettings.ModemSettingsParameterAccessValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterAccessValueConverter();
                            foreach (Helper.Lists.ComboItem i in ((SchemaItemCombo)item).ComboItems)
                            {
                                Constants.ModemSettingsParameterAccess constant = ModemSettingsParameterHelpers.Access(i.ID, _schema);
                                if (!_accesscomboitems.ContainsKey(constant))
                                    _accesscomboitems.Add(constant, (string)converter.Convert(constant, null, null, null));
                            }
                        }
                    }
                }
                // EmailSMTP
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-email-smtp");
                // Only the email address item decides whether the email block is read and written.
                // The sender, username, password and port items below only supply limits.
                if (item != null)
                {
                    if (item is SchemaItemText)
                    {
                        _emailsmtpactive = true;
                        _emailsmtpemailmaxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 40);
                    }
                }
                // Sender
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-sender");
                if (item != null)
                {
                    if (item is SchemaItemText)
                        _emailsmtpsendermaxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 40);
                }
                // Username
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-username");
                if (item != null)
                {
                    if (item is SchemaItemText)
                        _emailsmtpusernamemaxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 40);
                }
                // EmailSMTPPassword
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-password");
                if (item != null)
                {
                    if (item is SchemaItemText)
                        _emailsmtppasswordmaxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 40);
                }
                // EmailPort
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-port");
                // The email port limits are read even when the email block is inactive. They still
                // bound the EmailPort setter.
                if (item != null)
                {
                    if (item is SchemaItemInteger)
                    {
                        _emailportminimum = ValueHelper.StringToInt(((SchemaItemInteger)item).Minimum, 1);
                        _emailportmaximum = ValueHelper.StringToInt(((SchemaItemInteger)item).Maximum, 65534);
                    }
                }
                // EmailSSLTLS
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "MRL_MODEM_EMAILSMTP_SSL_TLS");
                // Only the item type is checked here. The SSL/TLS entries are read later in
                // UpdateParameter, and only when the email block is active too.
                if (item != null)
                {
                    if (item is SchemaItemCombo)
                        _emailssltlsactive = true;
                }
                // EmailSSL
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-custom-command-1");
                // The device type is compared on the schema passed in, which is the same object as
                // _schema after the assignment at the start. The contains check lowers both sides,
                // so the command text in upper case also counts.
                if (item != null)
                {
                    // The SSL option is offered only for device type 65. For that type, custom
                    // command 1 must be empty or already contain the SMTP config command, so user
                    // text in that field is not overwritten.
                    if (schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL7)
                    {
                        // Equals is called on Value without a null check.
                        if (item.Value.Equals(""))
                            _emailsslactive = true;
                        else if (item.Value.ToLower().Contains("at{}smtpcfg=".ToLower()))
                            _emailsslactive = true;
                    }
                }
                // TransmissionFileSize
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-transmission-file-size");
                // The file size flag needs an integer item. Otherwise the limits stay at their
                // current values and the value is neither read nor written.
                if (item != null)
                {
                    if (item is SchemaItemInteger)
                    {
                        _transmissionfilesizeactive = true;
                        _transmissionfilesizeminimum = ValueHelper.StringToInt(((SchemaItemInteger)item).Minimum, 20000);
                        _transmissionfilesizemaximum = ValueHelper.StringToInt(((SchemaItemInteger)item).Maximum, 500000);
                    }
                }
                // TargetServerType
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-target-server-type-1");
                // Only the first transmission's items supply the combo lists and limits. All
                // transmission entries share them.
                if (item != null)
                {
                    // The target-server-type combo is the third way to turn the modem on. Its
                    // entries also become the target server type list offered to every
                    // transmission entry.
                    if (item is SchemaItemCombo)
                    {
                        _modemactive = true; // Remote-Konfiguration vorhanden
                        // The list is cleared only inside the combo check, just before it is
                        // refilled from this item's entries.
                        _datatransmissiontargetservertypecomboitems.Clear();
                        Commander.Core.Schema.Converters.Parameter.ModemSettings.DataTransmissionParameterTargetServerTypeValueConverter converter = new Converters.Parameter.ModemSettings.DataTransmissionParameterTargetServerTypeValueConverter();
                        foreach (Helper.Lists.ComboItem i in ((SchemaItemCombo)item).ComboItems)
                        {
                            // Mapped through the data transmission helper with the schema, then
                            // skipped if the constant is already present, so Add never sees a
                            // duplicate key.
                            Constants.DataTransmissionParameterTargetServerType constant = ModemSettingsParameterHelpers.DataTransmissionTargetServerType(i.ID, _schema);
                            if (!_datatransmissiontargetservertypecomboitems.ContainsKey(constant))
                                _datatransmissiontargetservertypecomboitems.Add(constant, (string)converter.Convert(constant, null, null, null));
                        }

                    }
                }
                // DataTransmissionInterval
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-interval-1");
                // The transmission interval and offset limits are stored as text, as the other
                // time limits are, and only the items for transmission 1 are read.
                if (item != null)
                {
                    if (item is SchemaItemTime)
                    {
                        _datatransmissionintervalminimum = ((SchemaItemTime)item).Minimum;
                        _datatransmissionintervalmaximum = ((SchemaItemTime)item).Maximum;
                    }
                }
                // DataTransmissionOffset
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-data-transmission-offset-1");
                if (item != null)
                {
                    if (item is SchemaItemTime)
                    {
                        _datatransmissionoffsetminimum = ((SchemaItemTime)item).Minimum;
                        _datatransmissionoffsetmaximum = ((SchemaItemTime)item).Maximum;
                    }
                }
                // Content
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-content-1");
                if (item != null)
                {
                    if (item is SchemaItemCombo)
                    {
                        // The content list is rebuilt only when mrl-content-1 is a combo. Its
                        // labels come from the content converter.
                        _datatransmissioncontentcomboitems.Clear();
                        Commander.Core.Schema.Converters.Parameter.ModemSettings.DataTransmissionParameterContentValueConverter converter = new Converters.Parameter.ModemSettings.DataTransmissionParameterContentValueConverter();
                        foreach (Helper.Lists.ComboItem i in ((SchemaItemCombo)item).ComboItems)
                        {
                            Constants.DataTransmissionParameterContent constant = ModemSettingsParameterHelpers.DataTransmissionContent(i.ID, _schema);
                            if (!_datatransmissioncontentcomboitems.ContainsKey(constant))
                                _datatransmissioncontentcomboitems.Add(constant, (string)converter.Convert(constant, null, null, null));
                        }
                    }
                }
                // FtpServerName
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ftp-server-name-1");
                if (item != null)
                {
                    if (item is SchemaItemText)
                        _datatransmissionftpservermaxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 80);
                }
                // FtpUser
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ftp-user-name-1");
                if (item != null)
                {
                    if (item is SchemaItemText)
                        _datatransmissionftpusernamemaxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 20);
                }
                // FtpPassword
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ftp-password-1");
                if (item != null)
                {
                    if (item is SchemaItemText)
                        _datatransmissionftppasswordmaxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 25);
                }
                // FtpDirectory
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ftp-directory-1");
                if (item != null)
                {
                    if (item is SchemaItemText)
                        _datatransmissionftpdirectorymaxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 40);
                }
                // FtpPort
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ftp-port-1");
                if (item != null)
                {
                    // The FTP port range falls back to 1 and 65534, the same range as the other
                    // ports.
                    if (item is SchemaItemInteger)
                    {
                        _datatransmissionftpportminimum = ValueHelper.StringToInt(((SchemaItemInteger)item).Minimum, 1);
                        _datatransmissionftpportmaximum = ValueHelper.StringToInt(((SchemaItemInteger)item).Maximum, 65534);
                    }
                }
                // FtpMode
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ftp-mode-1");
                if (item != null)
                {
                    if (item is SchemaItemCombo)
                    {
                        _datatransmissionftpmodecomboitems.Clear();
                        Commander.Core.Schema.Converters.Parameter.ModemSettings.DataTransmissionParameterFtpModeValueConverter converter = new Converters.Parameter.ModemSettings.DataTransmissionParameterFtpModeValueConverter();
                        foreach (Helper.Lists.ComboItem i in ((SchemaItemCombo)item).ComboItems)
                        {
                            Constants.DataTransmissionParameterFtpMode constant = ModemSettingsParameterHelpers.DataTransmissionFtpMode(i.ID, _schema);
                            if (!_datatransmissionftpmodecomboitems.ContainsKey(constant))
                                _datatransmissionftpmodecomboitems.Add(constant, (string)converter.Convert(constant, null, null, null));
                        }

                    }
                }
                // HttpServerName
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-http-server-name-1");
                if (item != null)
                {
                    if (item is SchemaItemText)
                        _datatransmissionhttpservermaxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 80);
                }
                // HttpUrl
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-http-path-1");
                if (item != null)
                {
                    if (item is SchemaItemText)
                        _datatransmissionhttppathmaxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 80);
                }
                // HttpPort
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-http-port-1");
                if (item != null)
                {
                    if (item is SchemaItemInteger)
                    {
                        _datatransmissionhttpportminimum = ValueHelper.StringToInt(((SchemaItemInteger)item).Minimum, 1);
                        _datatransmissionhttpportmaximum = ValueHelper.StringToInt(((SchemaItemInteger)item).Maximum, 65534);
                    }
                }
                // HttpAuthentication
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-network-http-authentication-1");
                if (item != null)
                {
                    if (item is SchemaItemCombo)
                    {
                        // The authentication options use the common on/off helper and converter,
                        // so their labels match the other on/off combos.
                        _datatransmissionbasicauthenticationcomboitems.Clear();
                        Commander.Core.Schema.Converters.Parameter.CommonSettings.CommonSettingsParameterOnOffValueConverter converter = new Converters.Parameter.CommonSettings.CommonSettingsParameterOnOffValueConverter();
                        foreach (Helper.Lists.ComboItem i in ((SchemaItemCombo)item).ComboItems)
                        {
                            CommonSettingsParameterOnOff constant = CommonSettingsParameterHelpers.OnOff(i.ID, _schema);
                            if (!_datatransmissionbasicauthenticationcomboitems.ContainsKey(constant))
                                _datatransmissionbasicauthenticationcomboitems.Add(constant, (string)converter.Convert(constant, null, null, null));
                        }
                    }
                }
                // HttpUser
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-http-basic-user-name-1");
                if (item != null)
                {
                    if (item is SchemaItemText)
                        _datatransmissionbasicusernamemaxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 20);
                }
                // HttpPassword
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-http-basic-password-1");
                if (item != null)
                {
                    if (item is SchemaItemText)
                        _datatransmissionbasicpasswordmaxlength = ValueHelper.StringToInt(((SchemaItemText)item).MaxLength, 40);
                }
                // DataTransmissionAccess
                item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "MRL_DATA_TRANSMISSION_ACCESS_1");
                if (item != null)
                {
                    if (item is SchemaItemCombo)
                    {
                        // This list belongs to the data transmissions alone. It is filled from its
                        // own item and never merged with the NTP and remote access list.
                        _datatransmissionaccesscomboitems.Clear();
                        Commander.Core.Schema.Converters.Parameter.ModemSettings.ModemSettingsParameterAccessValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterAccessValueConverter();
                        foreach (Helper.Lists.ComboItem i in ((SchemaItemCombo)item).ComboItems)
                        {
                            Constants.ModemSettingsParameterAccess constant = ModemSettingsParameterHelpers.Access(i.ID, _schema);
                            if (!_datatransmissionaccesscomboitems.ContainsKey(constant))
                                _datatransmissionaccesscomboitems.Add(constant, (string)converter.Convert(constant, null, null, null));
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Reads the current values from the schema into this object. It also rebuilds most combo
        /// lists. It does nothing unless CreateParameter has found the modem available.
        /// </summary>
        public void UpdateParameter(SchemaObject schema)
        {
            // _schema is replaced even when the modem is inactive, so a later UpdateSchema looks
            // up items in this schema.
            _schema = schema;
            if (_modemactive)
            {
                SchemaItem root = _schema.MainMenu;
                // With a non-menu or missing root nothing is read, and Modified is not reset
                // either, because that reset sits at the end of this block.
                if (root != null && root is SchemaItemMenu)
                {
                    // Modem-Funktionen
                    SchemaItem item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-modem-functionality");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            // The list is rebuilt before the value is set, so the Selected*
                            // notification raised by the setter finds the new labels.
                            _modemfunctionalitycomboitems.Clear();
                            Commander.Core.Schema.Converters.Parameter.ModemSettings.ModemSettingsParameterModemFunctionalityValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterModemFunctionalityValueConverter();
                            foreach (Helper.Lists.ComboItem i in ((SchemaItemCombo)item).ComboItems)
                            {
                                // The list entries are mapped from the item's combo IDs, while the
                                // value below is mapped from the item's current Value text.
                                Constants.ModemSettingsParameterModemFunctionality constant = ModemSettingsParameterHelpers.ModemFunctionality(i.ID, _schema);
                                if (!_modemfunctionalitycomboitems.ContainsKey(constant))
                                    _modemfunctionalitycomboitems.Add(constant, (string)converter.Convert(constant, null, null, null));
                            }
                            // The value is mapped with the schema passed in, while the list
                            // entries above use _schema. Both are the same object after the
                            // assignment at the start of this method.
                            ModemFunctionality = ModemSettingsParameterHelpers.ModemFunctionality(item.Value, schema);
                        }
                    }
                    // BackgroundFunction
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-background-function");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            _backgroundfunctioncomboitems.Clear();
                            Commander.Core.Schema.Converters.Parameter.ModemSettings.ModemSettingsParameterBackgroundFunctionValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterBackgroundFunctionValueConverter();
                            foreach (Helper.Lists.ComboItem i in ((SchemaItemCombo)item).ComboItems)
                            {
                                Constants.ModemSettingsParameterBackgroundFunction constant = ModemSettingsParameterHelpers.BackgroundFunction(i.ID, _schema);
                                if (!_backgroundfunctioncomboitems.ContainsKey(constant))
                                    _backgroundfunctioncomboitems.Add(constant, (string)converter.Convert(constant, null, null, null));
                            }
                            BackgroundFunction = ModemSettingsParameterHelpers.BackgroundFunction(item.Value, schema);
                        }
                    }
                    // BackgroundFunction2
                    if (_backgroundfunction2active)
                    {
                        // Only the value is read for the second background function. Its list is
                        // the one just rebuilt from the first.
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-background-function-2");
                        if (item != null)
                        {
                            if (item is SchemaItemCombo)
                                BackgroundFunction2 = ModemSettingsParameterHelpers.BackgroundFunction(item.Value, schema);
                        }
                    }
                    // IPCallPassword
                    if (_ipcallpasswordactive)
                    {
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-password");
                        if (item != null)
                            IPCallPassword = item.Value;
                    }
                    // StandbyStartTime
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-standby-start-time");
                    // The text goes through the setter. A value outside the limits is stored as
                    // the limit string, for example a start that parses above "23:59:59" becomes
                    // "23:59:59", and the reset at the end clears the Modified this causes.
                    if (item != null)
                        StandbyStartTime = item.Value;
                    // StandbyDuration
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-standby-duration");
                    if (item != null)
                        StandbyDuration = item.Value;
                    // Standby-Window 2
                    if (_standby2active)
                    {
                        // Standby2StartTime
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-standby-start-time-second");
                        if (item != null)
                            Standby2StartTime = item.Value;
                        // Standby2Duration
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-standby-duration-second");
                        if (item != null)
                            Standby2Duration = item.Value;
                    }
                    // IPCallServer
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-server");
                    if (item != null)
                        IPCallServer = item.Value;
                    // IPCallPort
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-port");
                    // Text that cannot be converted gives the 4647 passed here, which still goes
                    // through the port clamp.
                    if (item != null)
                        IPCallPort = ValueHelper.StringToInt(item.Value, 4647);
                    // IPCallInterval
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-interval");
                    if (item != null)
                        IPCallInterval = item.Value;
                    // IPCall-Call 2
                    if (_ipcall2active)
                    {
                        // IPCall2Server
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-server-2");
                        if (item != null)
                            IPCall2Server = item.Value;
                        // IPCall2Port
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-port-2");
                        if (item != null)
                            IPCall2Port = ValueHelper.StringToInt(item.Value, 4647);
                        // IPCall2Interval
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-interval-2");
                        if (item != null)
                            IPCall2Interval = item.Value;
                    }
                    // RemoteAccess
                    if (_remoteaccessactive)
                    {
                        // The raw value is mapped with the same access helper used to build the
                        // shared list, so a matching entry shows its label there.
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-access");
                        if (item != null)
                            RemoteAccess = ModemSettingsParameterHelpers.Access(item.Value, schema);
                    }
                    // RemoteAccess2
                    if (_remoteaccess2active)
                    {
                        // Access 2
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-access-2");
                        if (item != null)
                            RemoteAccess2 = ModemSettingsParameterHelpers.Access(item.Value, schema);
                    }
                    // ConfigSimPin
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-sim-pin");
                    // The PIN is converted with -1 as the fallback argument, so the setter stores
                    // -1 or a value between the limits.
                    if (item != null)
                        ConfigSimPin = ValueHelper.StringToInt(item.Value, -1);
                    // ConfigNetType
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-net-type");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            _confignettypecomboitems.Clear();
                            Commander.Core.Schema.Converters.Parameter.ModemSettings.ModemSettingsParameterConfigNetTypeValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterConfigNetTypeValueConverter();
                            foreach (Helper.Lists.ComboItem i in ((SchemaItemCombo)item).ComboItems)
                            {
                                Constants.ModemSettingsParameterConfigNetType constant = ModemSettingsParameterHelpers.ConfigNetType(i.ID, _schema);
                                if (!_confignettypecomboitems.ContainsKey(constant))
                                    _confignettypecomboitems.Add(constant, (string)converter.Convert(constant, null, null, null));
                            }
                            // The list above is rebuilt first, so the SelectedConfigNetType
                            // notification raised by this setter already finds the new label.
                            ConfigNetType = ModemSettingsParameterHelpers.ConfigNetType(item.Value, schema);
                        }
                    }
                    // ConfigForeignOperator
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-foreign-operator-mcc-mnc");
                    // With NaN as the fallback, text that cannot be converted leaves the value
                    // unset rather than forcing it to the minimum of 1.
                    if (item != null)
                        ConfigForeignOperator = ValueHelper.DecimalStringToFloat(item.Value, double.NaN);
                    // ConfigOperatorSelect
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-operator-select");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            _configoperatorselectcomboitems.Clear();
                            Commander.Core.Schema.Converters.Parameter.ModemSettings.ModemSettingsParameterConfigOperatorSelectValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterConfigOperatorSelectValueConverter();
                            foreach (Helper.Lists.ComboItem i in ((SchemaItemCombo)item).ComboItems)
                            {
                                Constants.ModemSettingsParameterConfigOperatorSelect constant = ModemSettingsParameterHelpers.ConfigOperatorSelect(i.ID, _schema);
                                if (!_configoperatorselectcomboitems.ContainsKey(constant))
                                    _configoperatorselectcomboitems.Add(constant, (string)converter.Convert(constant, null, null, null));
                            }
                            ConfigOperatorSelect = ModemSettingsParameterHelpers.ConfigOperatorSelect(item.Value, schema);
                        }
                    }
                    // ConfigAPNAddress
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-apn-address");
                    // The APN texts and custom commands below are read whenever their items exist,
                    // with no Active flag and no length check.
                    if (item != null)
                        ConfigAPNAddress = item.Value;
                    // ConfigAPNUsername
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-apn-username");
                    if (item != null)
                        ConfigAPNUsername = item.Value;
                    // ConfigAPNPassword
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-apn-password");
                    if (item != null)
                        ConfigAPNPassword = item.Value;
                    // ConfigCustom1
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-custom-command-1");
                    if (item != null)
                        ConfigCustomCommand1 = item.Value;
                    // ConfigCustom2
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-custom-command-2");
                    if (item != null)
                        ConfigCustomCommand2 = item.Value;
                    // ConfigEthernet
                    if (_configethernetactive)
                    {
                        // ConfigPowerLAN
                        _configpowercomboitems.Clear();
                        // The power list was emptied just above even if this LAN item turns out to
                        // be missing, so the MEE branch can still fill it.
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-power-lan");
                        if (item != null)
                        {
                            if (item is SchemaItemCombo)
                            {
                                Converters.Parameter.AnalogSettings.AnalogSettingsParameterSwitchUsageValueConverter converter = new Converters.Parameter.AnalogSettings.AnalogSettingsParameterSwitchUsageValueConverter();
                                foreach (Helper.Lists.ComboItem i in ((SchemaItemCombo)item).ComboItems)
                                {
                                    // The switch-usage helper lives in the analog settings
                                    // namespace. The same helper maps the Value text into
                                    // ConfigPowerLAN below.
                                    AnalogSettingsParameterSwitchUsages constant = Commander.Core.Schema.Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.SwitchUsage(i.ID, _schema);
                                    if (!_configpowercomboitems.ContainsKey(constant))
                                        _configpowercomboitems.Add(constant, (string)converter.Convert(constant, null, _schema, null));
                                }
                                ConfigPowerLAN = Commander.Core.Schema.Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.SwitchUsage(item.Value, schema);
                            }
                        }
                        // The warm-up text falls back to 60 and is then clamped against the LAN
                        // warm-up limits.
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-warm-up-lan");
                        if (item != null)
                            ConfigWarmUpLAN = ValueHelper.StringToInt(item.Value, 60);
                        // ConfigPowerMEE
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-power-mee");
                        if (item != null)
                        {
                            if (item is SchemaItemCombo)
                            {
                                // The MEE items are used only when the LAN item added nothing, so
                                // both combos show the same list.
                                if (_configpowercomboitems.Count == 0)
                                {
                                    Converters.Parameter.AnalogSettings.AnalogSettingsParameterSwitchUsageValueConverter converter = new Converters.Parameter.AnalogSettings.AnalogSettingsParameterSwitchUsageValueConverter();
                                    foreach (Helper.Lists.ComboItem i in ((SchemaItemCombo)item).ComboItems)
                                    {
                                        AnalogSettingsParameterSwitchUsages constant = Commander.Core.Schema.Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.SwitchUsage(i.ID, _schema);
                                        if (!_configpowercomboitems.ContainsKey(constant))
                                            _configpowercomboitems.Add(constant, (string)converter.Convert(constant, null, _schema, null));
                                    }
                                }
                                // MEE power is set even when its list entries were skipped. Its
                                // label then comes from the shared list or from the converter.
                                ConfigPowerMEE = Commander.Core.Schema.Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.SwitchUsage(item.Value, schema);
                            }
                        }
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-warm-up-mee");
                        if (item != null)
                            ConfigWarmUpMEE = ValueHelper.StringToInt(item.Value, 60);
                        // ConfigTCPTimeout
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrltcp-timeout");
                        if (item != null)
                            ConfigTCPTimeout = ValueHelper.StringToInt(item.Value, 500);
                    }
                    // TimeSourceType
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-time-source");
                    if (item != null)
                    {
                        if (item is SchemaItemCombo)
                        {
                            // This flag is set here, not in CreateParameter, so before this call
                            // TimeSourceTypeActive is false.
                            _timesourcetypeactive = true;
                            // The time-source list is rebuilt before the value is set, as for the
                            // other combos, so the paired Selected notification finds its label.
                            _timesourcetypecomboitems.Clear();
                            Commander.Core.Schema.Converters.Parameter.ModemSettings.ModemSettingsParameterTimeSourceTypeValueConverter converter = new Converters.Parameter.ModemSettings.ModemSettingsParameterTimeSourceTypeValueConverter();
                            foreach (Helper.Lists.ComboItem i in ((SchemaItemCombo)item).ComboItems)
                            {
                                Constants.ModemSettingsParameterTimeSourceType constant = ModemSettingsParameterHelpers.TimeSourceType(i.ID, _schema);
                                if (!_timesourcetypecomboitems.ContainsKey(constant))
                                    _timesourcetypecomboitems.Add(constant, (string)converter.Convert(constant, null, null, null));
                            }
                            TimeSourceType = ModemSettingsParameterHelpers.TimeSourceType(item.Value, schema);
                        }
                    }
                    // NTPSynchronisationTime
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-synchronization-time");
                    // The NTP values are read whether or not a time-source item exists. Only the
                    // NTP access below has its own flag.
                    if (item != null)
                        NTPSynchronisationTime = item.Value;
                    // NTPServer
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ntp-server");
                    if (item != null)
                        NTPServer = item.Value;
                    // NTPPort
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ntp-port");
                    if (item != null)
                        NTPPort = ValueHelper.StringToInt(item.Value, 123);
                    // NTPTimeZone
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-time-zone");
                    // The time zone falls back to 3600 and is then clamped. A value missing from
                    // the time-zone file shows an empty label in SelectedNTPTimeZone.
                    if (item != null)
                        NTPTimezone = ValueHelper.StringToInt(item.Value, 3600);
                    // NTPAccess
                    if (_ntpaccessactive)
                    {
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "MRL_NTP_ACCESS");
                        if (item != null)
                            NTPAccess = ModemSettingsParameterHelpers.Access(item.Value, schema);
                    }
                    // EmailSMTP
                    if (_emailsmtpactive)
                    {
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-email-smtp");
                        if (item != null)
                            EmailSMTPEmail = item.Value;
                        // EmailSender
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-sender");
                        if (item != null)
                            EmailSMTPSender = item.Value;
                        // EmailUsername
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-username");
                        if (item != null)
                            EmailSMTPUsername = item.Value;
                        // EmailPassword
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-password");
                        if (item != null)
                            EmailSMTPPassword = item.Value;
                        // EmailPort
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-port");
                        // The email port is read before the SSL value, but the two are independent
                        // here. They meet only when UpdateSchema builds custom command 1.
                        if (item != null)
                            EmailPort = ValueHelper.StringToInt(item.Value, 25);
                        // EmailSSLTLS
                        if (_emailssltlsactive)
                        {
                            item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "MRL_MODEM_EMAILSMTP_SSL_TLS");
                            if (item != null)
                            {
                                if (item is SchemaItemCombo)
                                {
                                    // The SSL/TLS list is rebuilt only here. CreateParameter
                                    // checks the item type but does not touch this list.
                                    _emailssltlscomboitems.Clear();
                                    Commander.Core.Schema.Converters.Parameter.CommonSettings.CommonSettingsParameterOnOffValueConverter converter = new Converters.Parameter.CommonSettings.CommonSettingsParameterOnOffValueConverter();
                                    foreach (Helper.Lists.ComboItem i in ((SchemaItemCombo)item).ComboItems)
                                    {
                                        CommonSettingsParameterOnOff constant = CommonSettingsParameterHelpers.OnOff(i.ID, _schema);
                                        if (!_emailssltlscomboitems.ContainsKey(constant))
                                            _emailssltlscomboitems.Add(constant, (string)converter.Convert(constant, null, null, null));
                                    }
                                    EmailSSLTLS = CommonSettingsParameterHelpers.OnOff(item.Value, schema);
                                }
                            }
                        }
                        // EmailSSL
                        if (_emailsslactive)
                        {
                            item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-custom-command-1");
                            // The SSL state is derived from the text of custom command 1, not from
                            // its own schema item.
                            if (item != null)
                                EmailSSL = ModemSettingsParameterHelpers.EmailSSL(item.Value, schema);
                        }
                    }
                    // TransmissionFileSize
                    if (_transmissionfilesizeactive)
                    {
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-transmission-file-size");
                        if (item != null)
                            TransmissionFileSize = ValueHelper.StringToInt(item.Value, 101400);
                    }
                    // Daten-Übertragung
                    // Daten-Übertragung 1
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-target-server-type-1");
                    // Up to four transmissions are appended, one for each target-server-type item
                    // found. The list is not cleared here.
                    if (item != null)
                    {
                        // Each entry gets this object's _schema when it is built and reads its
                        // values from the passed schema. Its number is the Index that
                        // CopyParameterToEditor matches on.
                        ModemDataTransmissionObject modem = new ModemDataTransmissionObject(_schema, 1);
                        modem.UpdateParameter(schema);
                        _datatransmissions.Add(modem);
                    }
                    // Daten-Übertragung 2
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-target-server-type-2");
                    if (item != null)
                    {
                        // Entries are appended in the order 1 to 4, and a missing item is skipped.
                        // With items 1 and 3 only, the list holds Index 1 and Index 3 at positions
                        // 0 and 1.
                        ModemDataTransmissionObject modem = new ModemDataTransmissionObject(_schema, 2);
                        modem.UpdateParameter(schema);
                        _datatransmissions.Add(modem);
                    }
                    // Daten-Übertragung 3
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-target-server-type-3");
                    if (item != null)
                    {
                        ModemDataTransmissionObject modem = new ModemDataTransmissionObject(_schema, 3);
                        modem.UpdateParameter(schema);
                        _datatransmissions.Add(modem);
                    }
                    // Daten-Übertragung 4
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-target-server-type-4");
                    if (item != null)
                    {
                        ModemDataTransmissionObject modem = new ModemDataTransmissionObject(_schema, 4);
                        modem.UpdateParameter(schema);
                        _datatransmissions.Add(modem);
                    }
                    // Loading from the schema leaves the object unmodified, although every setter
                    // above may have flagged changes.
                    Modified = false;
                }
            }
        }

        /// <summary>
        /// Writes the values back into the schema items. The items are looked up in _schema's menu,
        /// while the passed schema is used for the constant-to-raw mappings. The write is skipped
        /// if the modem is inactive or schema is null.
        /// </summary>
        public void UpdateSchema(SchemaObject schema)
        {
            if (_modemactive && schema != null)
            {
                // The root check mirrors UpdateParameter. With no menu root nothing is written and
                // Modified stays as it was.
                SchemaItem root = _schema.MainMenu;
                if (root != null && root is SchemaItemMenu)
                {
                    // Modem-Funktionen
                    SchemaItem item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-modem-functionality");
                    // ByteToString gets the raw value mapped from the current enum. The text of
                    // the Off mapping is the second argument, the fallback given to it.
                    if (item != null)
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.ModemFunctionality(ModemFunctionality, schema), ModemSettingsParameterHelpers.ModemFunctionality(ModemSettingsParameterModemFunctionality.Off, schema).ToString());
                    // BackgroundFunction
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-background-function");
                    // No item type is checked anywhere in this method. Any item found under an
                    // index receives the text.
                    if (item != null)
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.BackgroundFunction(BackgroundFunction, schema), ModemSettingsParameterHelpers.BackgroundFunction(ModemSettingsParameterBackgroundFunction.TimeWindowIPCall, schema).ToString());
                    // BackgroundFunction 2
                    if (_backgroundfunction2active)
                    {
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-background-function-2");
                        if (item != null)
                            item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.BackgroundFunction(BackgroundFunction2, schema), ModemSettingsParameterHelpers.BackgroundFunction(ModemSettingsParameterBackgroundFunction.TimeWindowIPCall, schema).ToString());
                    }
                    // IPCallPassword
                    if (_ipcallpasswordactive)
                    {
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-password");
                        if (item != null)
                            item.Value = IPCallPassword;
                    }
                    // StandbyStartTime
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-standby-start-time");
                    // Both standby texts are written as stored. Clamped values were already
                    // replaced by their limit strings in the setters.
                    if (item != null)
                        item.Value = StandbyStartTime;
                    // StandbyDuration
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-standby-duration");
                    if (item != null)
                        item.Value = StandbyDuration;
                    // Standby-Window 2
                    if (_standby2active)
                    {
                        // Standby2StartTime
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-standby-start-time-second");
                        if (item != null)
                            item.Value = Standby2StartTime;
                        // Standby2Duration
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-standby-duration-second");
                        if (item != null)
                            item.Value = Standby2Duration;
                    }
                    // IPCallServer
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-server");
                    if (item != null)
                        item.Value = IPCallServer;
                    // IPCallPort
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-port");
                    // The port is formatted with IntToString, with the text "4647" as its fallback
                    // argument. The other integers below follow the same pattern with their own
                    // defaults.
                    if (item != null)
                        item.Value = ValueHelper.IntToString(IPCallPort, 4647.ToString());
                    // IPCallInterval
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-interval");
                    if (item != null)
                        item.Value = IPCallInterval;
                    // IPCall-Call 2
                    if (_ipcall2active)
                    {
                        // IPCall2Server
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-server-2");
                        if (item != null)
                            item.Value = IPCall2Server;
                        // IPCall2Port
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-port-2");
                        if (item != null)
                            item.Value = ValueHelper.IntToString(IPCall2Port, 4647.ToString());
                        // IPCall2Interval
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ip-call-interval-2");
                        if (item != null)
                            item.Value = IPCall2Interval;
                    }
                    // Access
                    if (_remoteaccessactive)
                    {
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-access");
                        // The remote access value is mapped back to its raw form with the schema
                        // passed in. The Modem mapping is the fallback text.
                        if (item != null)
                            item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.Access(RemoteAccess, schema), ModemSettingsParameterHelpers.Access(ModemSettingsParameterAccess.Modem, schema).ToString());
                    }
                    // Access 2
                    if (_remoteaccess2active)
                    {
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-access-2");
                        if (item != null)
                            item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.Access(RemoteAccess2, schema), ModemSettingsParameterHelpers.Access(ModemSettingsParameterAccess.Modem, schema).ToString());
                    }
                    // ConfigSimPin
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-sim-pin");
                    // The PIN is written as an integer string, and the text "-1" is the fallback
                    // argument.
                    if (item != null)
                        item.Value = ValueHelper.IntToString(ConfigSimPin, (-1).ToString());
                    // ConfigNetType
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-net-type");
                    if (item != null)
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.ConfigNetType(ConfigNetType, schema), ModemSettingsParameterHelpers.ConfigNetType(ModemSettingsParameterConfigNetType.TypeAuto, schema).ToString());
                    // ConfigForeignOperator
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-foreign-operator-mcc-mnc");
                    // The foreign operator is formatted by FloatToString, and a NaN value is
                    // handed to it unchanged.
                    if (item != null)
                        item.Value = ValueHelper.FloatToString(ConfigForeignOperator, 0, true);
                    // ConfigOperatorSelect
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-operator-select");
                    if (item != null)
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.ConfigOperatorSelect(ConfigOperatorSelect, schema), ModemSettingsParameterHelpers.ConfigOperatorSelect(ModemSettingsParameterConfigOperatorSelect.Auto, schema).ToString());
                    // ConfigAPNAddress
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-apn-address");
                    if (item != null)
                        item.Value = ConfigAPNAddress;
                    // ConfigAPNUsername
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-apn-username");
                    if (item != null)
                        item.Value = ConfigAPNUsername;
                    // ConfigAPNPassword
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-apn-password");
                    if (item != null)
                        item.Value = ConfigAPNPassword;
                    // ConfigCustom1
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-custom-command-1");
                    // Custom command 1 is written here first. The SSL step further down then
                    // rewrites the same item, starting from this value.
                    if (item != null)
                        item.Value = ConfigCustomCommand1;
                    // ConfigCustom2
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-custom-command-2");
                    if (item != null)
                        item.Value = ConfigCustomCommand2;
                    // ConfigEthernet
                    // ConfigPowerLAN
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-power-lan");
                    // LAN and MEE power, both warm-ups and the TCP timeout are written whenever
                    // their items exist, without the Ethernet flag check that UpdateParameter
                    // uses.
                    if (item != null)
                        item.Value = ValueHelper.ByteToString(Commander.Core.Schema.Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.SwitchUsage(ConfigPowerLAN, schema), Commander.Core.Schema.Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.SwitchUsage(AnalogSettingsParameterSwitchUsages.Off, schema).ToString());
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-warm-up-lan");
                    if (item != null)
                        item.Value = ValueHelper.IntToString(ConfigWarmUpLAN, 60.ToString());
                    // ConfigPowerMEE
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-power-mee");
                    if (item != null)
                        item.Value = ValueHelper.ByteToString(Commander.Core.Schema.Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.SwitchUsage(ConfigPowerMEE, schema), Commander.Core.Schema.Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.SwitchUsage(AnalogSettingsParameterSwitchUsages.Switch2, schema).ToString());
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-warm-up-mee");
                    if (item != null)
                        item.Value = ValueHelper.IntToString(ConfigWarmUpMEE, 60.ToString());
                    // ConfigTCPTimeout
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrltcp-timeout");
                    if (item != null)
                        item.Value = ValueHelper.IntToString(ConfigTCPTimeout, 500.ToString());
                    // TimeSourceType
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-time-source");
                    // The time source is written whenever its item exists, even while
                    // TimeSourceTypeActive is false and the value is still the default NTP.
                    if (item != null)
                        item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.TimeSourceType(TimeSourceType, schema), ModemSettingsParameterHelpers.TimeSourceType(ModemSettingsParameterTimeSourceType.NTP, schema).ToString());
                    // NTPSynchronisationTime
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-synchronization-time");
                    if (item != null)
                        item.Value = NTPSynchronisationTime;
                    // NTPServer
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ntp-server");
                    if (item != null)
                        item.Value = NTPServer;
                    // NTPPort
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-ntp-port");
                    if (item != null)
                        item.Value = ValueHelper.IntToString(NTPPort, 123.ToString());
                    // NTPTimeZone
                    item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-time-zone");
                    // The time zone is written as an integer string, with "3600" as the fallback
                    // argument.
                    if (item != null)
                        item.Value = ValueHelper.IntToString(NTPTimezone, 3600.ToString());
                    // NTPAccess
                    if (_ntpaccessactive)
                    {
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "MRL_NTP_ACCESS");
                        if (item != null)
                            item.Value = ValueHelper.ByteToString(ModemSettingsParameterHelpers.Access(NTPAccess, schema), ModemSettingsParameterHelpers.Access(ModemSettingsParameterAccess.Modem, schema).ToString());
                    }
                    // EmailSMTP
                    if (_emailsmtpactive)
                    {
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-email-smtp");
                        if (item != null)
                            item.Value = EmailSMTPEmail;
                        // EmailSender
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-sender");
                        if (item != null)
                            item.Value = EmailSMTPSender;
                        // EmailUsername
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-username");
                        if (item != null)
                            item.Value = EmailSMTPUsername;
                        // EmailPassword
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-password");
                        if (item != null)
                            item.Value = EmailSMTPPassword;
                        // EmailPort
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-port");
                        // The port is written before the SSL step below, which also receives
                        // EmailPort when it rebuilds custom command 1.
                        if (item != null)
                            item.Value = ValueHelper.IntToString(EmailPort, 25.ToString());
                        // EmailSSLTLS
                        if (_emailssltlsactive)
                        {
                            item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "MRL_MODEM_EMAILSMTP_SSL_TLS");
                            if (item != null)
                                item.Value = ValueHelper.ByteToString(CommonSettingsParameterHelpers.OnOff(EmailSSLTLS, schema), CommonSettingsParameterHelpers.OnOff(CommonSettingsParameterOnOff.Off, schema).ToString());
                        }
                        // EmailSSL
                        if (_emailsslactive)
                        {
                            // The item's current text is the ConfigCustomCommand1 written above.
                            // The helper's result, built from that text, EmailSSL and EmailPort,
                            // replaces it.
                            item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-custom-command-1");
                            if (item != null)
                                item.Value = ModemSettingsParameterHelpers.EmailSSL(item.Value, EmailSSL, EmailPort, schema);
                        }
                    }
                    // TransmissionFileSize
                    if (_transmissionfilesizeactive)
                    {
                        item = Helper.Schema.SchemaHelper.ItemOfIndex(root, "mrl-transmission-file-size");
                        // The file size is written only while its flag is set, with "101400" as
                        // the fallback argument.
                        if (item != null)
                            item.Value = ValueHelper.IntToString(TransmissionFileSize, 101400.ToString());
                    }
                    // Daten-Übertragung
                    foreach (ModemDataTransmissionObject i in _datatransmissions)
                    {
                        // Each entry writes its own values with the passed schema. The entries
                        // come from UpdateParameter or CopyParameterToEditor, in list order.
                        i.UpdateSchema(schema);
                    }
                    // After writing back, the object counts as unmodified and the mediator is
                    // told.
                    Modified = false;
                }
            }
        }

    }
}

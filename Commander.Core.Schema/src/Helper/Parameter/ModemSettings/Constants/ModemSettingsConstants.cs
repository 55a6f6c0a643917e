/*
 * Collects the default values, minimum and maximum bounds and maximum text lengths of the modem
 * settings parameters, with one region per parameter. Counts, ports and sizes are ints. Choices
 * are enum values from this group and from the analog and common settings groups, and clock times
 * and intervals are "HH:MM:SS" strings. Every member is a public const, so other assemblies copy
 * the values in when they are compiled and must be rebuilt to see a change.
 */
using System;

using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;

namespace Commander.Core.Schema.Helper.Parameter.ModemSettings.Constants
{
    /// <summary>
    /// Holds only constants; C# allows enum values as const, so the enum-typed defaults are fixed
    /// at compile time just like the numbers.
    /// </summary>
    public class ModemSettingsConstants
    {
        #region Public members
        #region Parameter: MODEMFUNCTIONALITY

        public const ModemSettingsParameterModemFunctionality MODEMFUNCTIONALITY_DEFAULT = ModemSettingsParameterModemFunctionality.Off;

        #endregion
        #region Parameter: TIMESOURCETYPE

        public const ModemSettingsParameterTimeSourceType TIMESOURCETYPE_DEFAULT = ModemSettingsParameterTimeSourceType.NTP;

        #endregion
        #region Parameter: NTPSYNCHRONISATIONTIME

        /// <summary>
        /// If these times are compared as text, the fixed two-digit fields make ordinal order match
        /// time order, as with "00:00:00" &lt; "02:08:43" &lt; "24:00:01".
        /// </summary>
        public const string NTPSYNCHRONISATIONTIME_DEFAULT = "02:08:43";

        public const string NTPSYNCHRONISATIONTIME_MINIMUM = "00:00:00";

        public const string NTPSYNCHRONISATIONTIME_MAXIMUM = "24:00:01";

        #endregion
        #region Parameter: NTPSERVER

        public const string NTPSERVER_DEFAULT = "datahost.example";
        public const int NTPSERVER_MAXLENGTH = 40;

        #endregion
        #region Parameter: NTPPORT

        /// <summary>
        /// 123 lies within the 1 to 65534 range below.
        /// </summary>
        public const int NTPPORT_DEFAULT = 123;

        public const int NTPPORT_MINIMUM = 1;

        public const int NTPPORT_MAXIMUM = 65534;
        /// <summary>
        /// Five characters fit the largest allowed port, 65534; the same pairing recurs for every
        /// port parameter here.
        /// </summary>
        public const int NTPPORT_MAXLENGTH = 5;

        #endregion
        #region Parameter: NTPTIMEZONE

        /// <summary>
        /// The default 3600 lies inside the symmetric range -43200 to 43200.
        /// </summary>
        public const int NTPTIMEZONE_DEFAULT = 3600;

        public const int NTPTIMEZONE_MINIMUM = -43200;

        public const int NTPTIMEZONE_MAXIMUM = 43200;
        /// <summary>
        /// Six characters are needed for the minimum "-43200", sign included.
        /// </summary>
        public const int NTPTIMEZONE_MAXLENGTH = 6;

        #endregion
        #region Parameter: BACKGROUNDFUNCTION

        public const ModemSettingsParameterBackgroundFunction BACKGROUNDFUNCTION_DEFAULT = ModemSettingsParameterBackgroundFunction.TimeWindowIPCall;

        #endregion
        #region Parameter: IPCALLPASSWORD

        public const string IPCALLPASSWORD_DEFAULT = "";
        /// <summary>
        /// Unlike the 40-character server names, the IP call password field is limited to 15
        /// characters.
        /// </summary>
        public const int IPCALLPASSWORD_MAXLENGTH = 15;

        #endregion
        #region Parameter: STANDBY1_STARTTIME

        /// <summary>
        /// The STANDBY_ names belong to the first standby window, while the second window uses a
        /// STANDBY_2_ prefix.
        /// </summary>
        public const string STANDBY_STARTTIME_DEFAULT = "00:00:00";

        public const string STANDBY_STARTTIME_MINIMUM = "00:00:00";

        public const string STANDBY_STARTTIME_MAXIMUM = "23:59:59";

        #endregion
        #region Parameter: STANDBY1_DURATION

        public const string STANDBY_DURATION_DEFAULT = "01:00:00";

        public const string STANDBY_DURATION_MINIMUM = "00:00:00";

        /// <summary>
        /// The first window's duration tops out at "23:59:55", four seconds below its start-time
        /// maximum.
        /// </summary>
        public const string STANDBY_DURATION_MAXIMUM = "23:59:55";

        #endregion
        #region Parameter: STANDBY2_STARTTIME

        public const string STANDBY_2_STARTTIME_DEFAULT = "10:00:00";
        public const string STANDBY_2_STARTTIME_MINIMUM = "00:00:00";

        /// <summary>
        /// The second window's start maximum matches the NTP synchronisation maximum rather than
        /// the first window's "23:59:59".
        /// </summary>
        public const string STANDBY_2_STARTTIME_MAXIMUM = "24:00:01";

        #endregion
        #region Parameter: STANDBY2_DURATION

        public const string STANDBY_2_DURATION_DEFAULT = "01:00:00";

        /// <summary>
        /// Unlike the first window, the second window's duration must be at least one second.
        /// </summary>
        public const string STANDBY_2_DURATION_MINIMUM = "00:00:01";

        public const string STANDBY_2_DURATION_MAXIMUM = "24:00:01";

        #endregion
        #region Parameter: IPCALLSERVER

        public const string IPCALLSERVER_DEFAULT = "datahost.example";
        public const int IPCALLSERVER_MAXLENGTH = 40;

        #endregion
        #region Parameter: IPCALLPORT

        /// <summary>
        /// The default 4647 lies inside the 1 to 65534 range.
        /// </summary>
        public const int IPCALLPORT_DEFAULT = 4647;

        public const int IPCALLPORT_MINIMUM = 1;

        public const int IPCALLPORT_MAXIMUM = 65534;
        public const int IPCALLPORT_MAXLENGTH = 5;

        #endregion
        #region Parameter: IPCALLINTERVAL

        /// <summary>
        /// The default equals the minimum, and with the maximum the interval spans one to five
        /// minutes.
        /// </summary>
        public const string IPCALLINTERVAL_DEFAULT = "00:01:00";

        public const string IPCALLINTERVAL_MINIMUM = "00:01:00";

        public const string IPCALLINTERVAL_MAXIMUM = "00:05:00";

        #endregion
        #region Parameter: CONFIGSIMPIN

        /// <summary>
        /// The default -1 equals the minimum and lies below every value from 0 to 9999, so it can
        /// be told apart from any entered number; four characters hold both "-1" and "9999".
        /// </summary>
        public const int CONFIGSIMPIN_DEFAULT = -1;

        public const int CONFIGSIMPIN_MINIMUM = -1;

        public const int CONFIGSIMPIN_MAXIMUM = 9999;
        public const int CONFIGSIMPIN_MAXLENGTH = 4;

        #endregion
        #region Parameter: CONFIGNETTYPE

        public const ModemSettingsParameterConfigNetType CONFIGNETTYPE_DEFAULT = ModemSettingsParameterConfigNetType.TypeAuto;

        #endregion
        #region Parameter: CONFIGFOREIGNOPERATOR

        /// <summary>
        /// NaN compares unequal to every double, itself included, so a check such as value ==
        /// CONFIGFOREIGNOPERATOR_DEFAULT is always false; double.IsNaN detects it.
        /// </summary>
        public const double CONFIGFOREIGNOPERATOR_DEFAULT = Double.NaN;

        public const double CONFIGFOREIGNOPERATOR_MINIMUM = 1;

        public const double CONFIGFOREIGNOPERATOR_MAXIMUM = 999999;
        /// <summary>
        /// Typed double like its neighbours; six characters fit the maximum 999999.
        /// </summary>
        public const double CONFIGFOREIGNOPERATOR_MAXLENGTH = 6;

        #endregion
        #region Parameter: CONFIGOPERATORSELECT

        public const ModemSettingsParameterConfigOperatorSelect CONFIGOPERATORSELECT_DEFAULT = ModemSettingsParameterConfigOperatorSelect.Auto;

        #endregion
        #region Parameter: CONFIGAPNADDRESS

        public const string CONFIGAPNADDRESS_DEFAULT = "";
        public const int CONFIGAPNADDRESS_MAXLENGTH = 40;

        #endregion
        #region Parameter: CONFIGAPNUSERNAME

        public const string CONFIGAPNUSERNAME_DEFAULT = "";
        public const int CONFIGAPNUSERNAME_MAXLENGTH = 40;

        #endregion
        #region Parameter: CONFIGAPNPASSWORD

        public const string CONFIGAPNPASSWORD_DEFAULT = "";
        public const int CONFIGAPNPASSWORD_MAXLENGTH = 40;

        #endregion
        #region Parameter: CONFIGCUSTOMCOMMAND1

        public const string CONFIGCUSTOMCOMMAND1_DEFAULT = "";

        #endregion
        #region Parameter: CONFIGCUSTOMCOMMAND2

        public const string CONFIGCUSTOMCOMMAND2_DEFAULT = "";

        #endregion
        #region Parameter: CONFIGPOWERLAN

        /// <summary>
        /// Enum taken from the analog settings group; the MEE counterpart below defaults to Switch2
        /// instead of Off.
        /// </summary>
        public const AnalogSettingsParameterSwitchUsages CONFIGPOWERLAN_DEFAULT = AnalogSettingsParameterSwitchUsages.Off;

        #endregion
        #region Parameter: CONFIGWARMUPLAN

        public const int CONFIGWARMUPLAN_DEFAULT = 60;

        public const int CONFIGWARMUPLAN_MINIMUM = 0;

        public const int CONFIGWARMUPLAN_MAXIMUM = 400;
        /// <summary>
        /// Three characters fit the maximum 400; the MEE warm-up below uses the same 0 to 400
        /// range, default of 60 and length.
        /// </summary>
        public const int CONFIGWARMUPLAN_MAXLENGTH = 3;

        #endregion
        #region Parameter: CONFIGPOWERMEE

        public const AnalogSettingsParameterSwitchUsages CONFIGPOWERMEE_DEFAULT = AnalogSettingsParameterSwitchUsages.Switch2;

        #endregion
        #region Parameter: CONFIGWARMUPMEE

        public const int CONFIGWARMUPMEE_DEFAULT = 60;

        public const int CONFIGWARMUPMEE_MINIMUM = 0;

        public const int CONFIGWARMUPMEE_MAXIMUM = 400;
        public const int CONFIGWARMUPMEE_MAXLENGTH = 3;

        #endregion
        #region Parameter: CONFIGTCPTIMEOUT

        /// <summary>
        /// The default equals the minimum 500; four characters fit the maximum 5000.
        /// </summary>
        public const int CONFIGTCPTIMEOUT_DEFAULT = 500;

        public const int CONFIGTCPTIMEOUT_MINIMUM = 500;

        public const int CONFIGTCPTIMEOUT_MAXIMUM = 5000;
        public const int CONFIGTCPTIMEOUT_MAXLENGTH = 4;

        #endregion
        #region Parameter: EMAILSMTPEMAIL

        public const string EMAILSMTPEMAIL_DEFAULT = "";
        public const int EMAILSMTPEMAIL_MAXLENGTH = 40;

        #endregion
        #region Parameter: EMAILSMTPSENDER

        public const string EMAILSMTPSENDER_DEFAULT = "";
        public const int EMAILSMTPSENDER_MAXLENGTH = 40;

        #endregion
        #region Parameter: EMAILSMTPUSERNAME

        public const string EMAILSMTPUSERNAME_DEFAULT = "";
        public const int EMAILSMTPUSERNAME_MAXLENGTH = 40;

        #endregion
        #region Parameter: EMAILSMTPPASSWORD

        public const string EMAILSMTPPASSWORD_DEFAULT = "";
        public const int EMAILSMTPPASSWORD_MAXLENGTH = 40;

        #endregion
        #region Parameter: EMAILSMTPPORT

        /// <summary>
        /// 25 lies within the same 1 to 65534 range as the other ports.
        /// </summary>
        public const int EMAILSMTPPORT_DEFAULT = 25;

        public const int EMAILSMTPPORT_MINIMUM = 1;

        public const int EMAILSMTPPORT_MAXIMUM = 65534;
        public const int EMAILSMTPPORT_MAXLENGTH = 5;

        #endregion
        #region Parameter: EMAILSSLTLS

        /// <summary>
        /// Both SSL/TLS switches use the common settings on/off enum and default to Off.
        /// </summary>
        public const CommonSettingsParameterOnOff EMAILSSLTLS_DEFAULT = CommonSettingsParameterOnOff.Off;

        #endregion
        #region Parameter: EMAILSSL

        public const CommonSettingsParameterOnOff EMAILSSL_DEFAULT = CommonSettingsParameterOnOff.Off;

        /// <summary>
        /// Unlike its neighbours, this member holds command text, not a default, bound or length.
        /// </summary>
        public const string EMAILSSL_COMMAND = "at{}smtpcfg=";

        #endregion
        #region Parameter: ACCESS

        /// <summary>
        /// DATATRANSMISSION_ACCESS_DEFAULT below uses the same Modem value.
        /// </summary>
        public const ModemSettingsParameterAccess ACCESS_DEFAULT = ModemSettingsParameterAccess.Modem;

        #endregion
        #region Parameter: TRANSMISSIONFILESIZE

        /// <summary>
        /// 101400 lies within 20000 to 500000; six characters fit the maximum 500000.
        /// </summary>
        public const int TRANSMISSIONFILESIZE_DEFAULT = 101400;

        public const int TRANSMISSIONFILESIZE_MINIMUM = 20000;

        public const int TRANSMISSIONFILESIZE_MAXIMUM = 500000;
        public const int TRANSMISSIONFILESIZE_MAXLENGTH = 6;

        #endregion
        #region Parameter: DATATRANSMISSION.TARGETSEVERTYPE

        public const DataTransmissionParameterTargetServerType DATATRANSMISSION_TARGETSEVERTYPE_DEFAULT = DataTransmissionParameterTargetServerType.Off;

        #endregion
        #region Parameter: DATATRANSMISSION.INTERVAL

        public const string DATATRANSMISSION_INTERVAL_DEFAULT = "01:00:00";

        public const string DATATRANSMISSION_INTERVAL_MINIMUM = "00:01:00";

        /// <summary>
        /// The interval runs from one minute up to a full "24:00:00", while the offset below stops
        /// at "23:59:59".
        /// </summary>
        public const string DATATRANSMISSION_INTERVAL_MAXIMUM = "24:00:00";

        #endregion
        #region Parameter: DATATRANSMISSION.OFFSET

        public const string DATATRANSMISSION_OFFSET_DEFAULT = "00:01:19";

        public const string DATATRANSMISSION_OFFSET_MINIMUM = "00:00:00";

        public const string DATATRANSMISSION_OFFSET_MAXIMUM = "23:59:59";

        #endregion
        #region Parameter: DATATRANSMISSION.CONTENT

        public const DataTransmissionParameterContent DATATRANSMISSION_CONTENT_DEFAULT = DataTransmissionParameterContent.Data;

        #endregion
        #region Parameter: DATATRANSMISSION.FTPSERVER

        public const string DATATRANSMISSION_FTPSERVER_DEFAULT = "datahost.example";
        /// <summary>
        /// FTP and HTTP server names allow 80 characters, twice the 40 allowed for the NTP and IP
        /// call servers.
        /// </summary>
        public const int DATATRANSMISSION_FTPSERVER_MAXLENGTH = 80;

        #endregion
        #region Parameter: DATATRANSMISSION.FTPUSERNAME

        public const string DATATRANSMISSION_FTPUSERNAME_DEFAULT = "";
        /// <summary>
        /// The FTP user name and password limits differ, at 20 and 25 characters.
        /// </summary>
        public const int DATATRANSMISSION_FTPUSERNAME_MAXLENGTH = 20;

        #endregion
        #region Parameter: DATATRANSMISSION.FTPPASSWORD

        public const string DATATRANSMISSION_FTPPASSWORD_DEFAULT = "";
        public const int DATATRANSMISSION_FTPPASSWORD_MAXLENGTH = 25;

        #endregion
        #region Parameter: DATATRANSMISSION.FTPDIRECTORY

        public const string DATATRANSMISSION_FTPDIRECTORY_DEFAULT = "";
        public const int DATATRANSMISSION_FTPDIRECTORY_MAXLENGTH = 40;

        #endregion
        #region Parameter: DATATRANSMISSION.FTPPORT

        /// <summary>
        /// 21 lies within the 1 to 65534 range below.
        /// </summary>
        public const int DATATRANSMISSION_FTPPORT_DEFAULT = 21;
        public const int DATATRANSMISSION_FTPPORT_MINIMUM = 1;

        public const int DATATRANSMISSION_FTPPORT_MAXIMUM = 65534;
        public const int DATATRANSMISSION_FTPPORT_MAXLENGTH = 5;

        #endregion
        #region Parameter: DATATRANSMISSION.FTPMODE

        public const DataTransmissionParameterFtpMode DATATRANSMISSION_FTPMODE_DEFAULT = DataTransmissionParameterFtpMode.Active;

        #endregion
        #region Parameter: DATATRANSMISSION.HTTPSERVER

        public const string DATATRANSMISSION_HTTPSERVER_DEFAULT = "datahost.example";
        public const int DATATRANSMISSION_HTTPSERVER_MAXLENGTH = 80;

        #endregion
        #region Parameter: DATATRANSMISSION.HTTPPATH

        /// <summary>
        /// The default path has 28 characters, within the 80-character limit.
        /// </summary>
        public const string DATATRANSMISSION_HTTPPATH_DEFAULT = "/Web-Service/uploadDaten.php";
        public const int DATATRANSMISSION_HTTPPATH_MAXLENGTH = 80;

        #endregion
        #region Parameter: DATATRANSMISSION.HTTPPORT

        /// <summary>
        /// 80 lies within the 1 to 65534 range below.
        /// </summary>
        public const int DATATRANSMISSION_HTTPPORT_DEFAULT = 80;

        public const int DATATRANSMISSION_HTTPPORT_MINIMUM = 1;

        public const int DATATRANSMISSION_HTTPPORT_MAXIMUM = 65534;
        public const int DATATRANSMISSION_HTTPPORT_MAXLENGTH = 5;

        #endregion
        #region Parameter: DATATRANSMISSION.BASICAUTHENTICATION

        public const CommonSettingsParameterOnOff DATATRANSMISSION_BASICAUTHENTICATION_DEFAULT = CommonSettingsParameterOnOff.Off;

        #endregion
        #region Parameter: DATATRANSMISSION.BASICUSERNAME

        public const string DATATRANSMISSION_BASICUSERNAME_DEFAULT = "";
        /// <summary>
        /// Basic authentication allows a 20-character user name but a 40-character password.
        /// </summary>
        public const int DATATRANSMISSION_BASICUSERNAME_MAXLENGTH = 20;

        #endregion
        #region Parameter: DATATRANSMISSION.BASICPASSWORD

        public const string DATATRANSMISSION_BASICPASSWORD_DEFAULT = "";
        public const int DATATRANSMISSION_BASICPASSWORD_MAXLENGTH = 40;

        #endregion
        #region Parameter: DATATRANSMISSION.ACCESS

        public const ModemSettingsParameterAccess DATATRANSMISSION_ACCESS_DEFAULT = ModemSettingsParameterAccess.Modem;
        #endregion
        #endregion
    }
}

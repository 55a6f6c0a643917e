/*
 * Translates general modem settings between enum values and the one-byte codes of the device
 * configuration: modem functionality, time source, background function, network type, operator
 * selection and access. It also reads and writes an SSL flag held inside an email command string.
 * Each setting has an enum-to-byte encoder, a byte-to-enum decoder, and a string overload that
 * parses with StrToByte and then calls the decoder. Several tables depend on the schema:
 * DeviceTypeID equal to DEV_BYTE_MRL8 selects a longer table, and for modem functionality ConfigID
 * 3 or 5 is required as well. The same byte can therefore mean different values on different
 * devices, so the schema passed in must describe the target device. Input not in a table falls
 * back to a fixed default for that setting instead of failing.
 */
using Commander.Core.Base.Helpers.Device;
using System;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Values;
using CmdHelper = Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using MSetHelper = Commander.Core.Schema.Helper.Parameter.ModemSettings.Constants;

namespace Commander.Core.Schema.Helper.Parameter.ModemSettings
{
    public partial class ModemSettingsParameterHelpers
    {
        #region ModemFunctionality

        /// <summary>
        /// On an MRL8 schema with ConfigID 3 or 5, the table has five codes: it adds ModemOnly as
        /// 0x03 and EthernetOnly as 0x04 and moves Unknown to 0x05. On every other schema, Unknown
        /// is 0x03.
        /// </summary>
        public static byte ModemFunctionality(MSetHelper.ModemSettingsParameterModemFunctionality functiontype, SchemaObject schema)
        {
            if (schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL8 && (schema.ConfigID == 3 || schema.ConfigID == 5))
                switch (functiontype)
                {
                    case MSetHelper.ModemSettingsParameterModemFunctionality.Off:
                        return 0x01;
                    case MSetHelper.ModemSettingsParameterModemFunctionality.On:
                        return 0x02;
                    case MSetHelper.ModemSettingsParameterModemFunctionality.ModemOnly:
                        return 0x03;
                    case MSetHelper.ModemSettingsParameterModemFunctionality.EthernetOnly:
                        return 0x04;
                    case MSetHelper.ModemSettingsParameterModemFunctionality.Unknown:
                        return 0x05;
                    default:
                        // Values not in this table re-enter with Off, which is listed, so the
                        // recursion ends after one step and returns 0x01.
                        return ModemFunctionality(MSetHelper.ModemSettingsParameterModemFunctionality.Off, schema);
                }
            else
                switch (functiontype)
                {
                    case MSetHelper.ModemSettingsParameterModemFunctionality.Off:
                        return 0x01;
                    case MSetHelper.ModemSettingsParameterModemFunctionality.On:
                        return 0x02;
                    case MSetHelper.ModemSettingsParameterModemFunctionality.Unknown:
                        return 0x03;
                    default:
                        // ModemOnly and EthernetOnly are not in the short table. For example,
                        // ModemOnly on an MRL8 schema with ConfigID 4 falls back to Off and
                        // encodes as 0x01.
                        return ModemFunctionality(MSetHelper.ModemSettingsParameterModemFunctionality.Off, schema);
                }
        }

        /// <summary>
        /// Uses the same schema test as the encoder. The condition must stay identical in both
        /// overloads, or a code written with one table would be read with the other.
        /// </summary>
        public static MSetHelper.ModemSettingsParameterModemFunctionality ModemFunctionality(byte id, SchemaObject schema)
        {
            if (schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL8 && (schema.ConfigID == 3 || schema.ConfigID == 5))
            {
                switch (id)
                {
                    case 0x01:
                        return MSetHelper.ModemSettingsParameterModemFunctionality.Off;
                    case 0x02:
                        return MSetHelper.ModemSettingsParameterModemFunctionality.On;
                    case 0x03:
                        return MSetHelper.ModemSettingsParameterModemFunctionality.ModemOnly;
                    case 0x04:
                        return MSetHelper.ModemSettingsParameterModemFunctionality.EthernetOnly;
                    case 0x05:
                        // 0x05 means Unknown only on the long table. On the short table the same
                        // byte falls to the default and reads as Off.
                        return MSetHelper.ModemSettingsParameterModemFunctionality.Unknown;
                    default:
                        return MSetHelper.ModemSettingsParameterModemFunctionality.Off;
                }
            }
            else
            {
                switch (id)
                {
                    case 0x01:
                        return MSetHelper.ModemSettingsParameterModemFunctionality.Off;
                    case 0x02:
                        return MSetHelper.ModemSettingsParameterModemFunctionality.On;
                    case 0x03:
                        return MSetHelper.ModemSettingsParameterModemFunctionality.Unknown;
                    default:
                        // Bytes 0x04 and 0x05, which the long table uses for EthernetOnly and
                        // Unknown, read as Off here.
                        return MSetHelper.ModemSettingsParameterModemFunctionality.Off;
                }
            }
        }

        /// <summary>
        /// Parses the text with StrToByte and decodes it with the byte overload, so the result also
        /// depends on DeviceTypeID and ConfigID.
        /// </summary>
        public static MSetHelper.ModemSettingsParameterModemFunctionality ModemFunctionality(string id, SchemaObject schema)
        {
            return ModemFunctionality(id.StrToByte(), schema);
        }

        #endregion

        #region TimeSourceType

        /// <summary>
        /// Time source codes are the same on every device, running from Off as 0x01 to Unknown as
        /// 0x05.
        /// </summary>
        public static byte TimeSourceType(MSetHelper.ModemSettingsParameterTimeSourceType timesourcetype, SchemaObject schema)
        {
            switch (timesourcetype)
            {
                case MSetHelper.ModemSettingsParameterTimeSourceType.Off:
                    return 0x01;
                case MSetHelper.ModemSettingsParameterTimeSourceType.Provider:
                    return 0x02;
                case MSetHelper.ModemSettingsParameterTimeSourceType.Satellite:
                    return 0x03;
                case MSetHelper.ModemSettingsParameterTimeSourceType.NTP:
                    return 0x04;
                case MSetHelper.ModemSettingsParameterTimeSourceType.Unknown:
                    return 0x05;
                default:
                    // Unlike most settings here, the fallback is NTP rather than the first member,
                    // so an unlisted value encodes as 0x04.
                    return TimeSourceType(MSetHelper.ModemSettingsParameterTimeSourceType.NTP, schema);
            }
        }

        public static MSetHelper.ModemSettingsParameterTimeSourceType TimeSourceType(byte id, SchemaObject schema)
        {
            var device = schema.DeviceTypeID;
            switch (id)
            {
                case 0x01:
                    return MSetHelper.ModemSettingsParameterTimeSourceType.Off;
                case 0x02:
                    return MSetHelper.ModemSettingsParameterTimeSourceType.Provider;
                case 0x03:
                    return MSetHelper.ModemSettingsParameterTimeSourceType.Satellite;
                case 0x04:
                    return MSetHelper.ModemSettingsParameterTimeSourceType.NTP;
                case 0x05:
                    return MSetHelper.ModemSettingsParameterTimeSourceType.Unknown;
                default:
                    // The decoder shares the NTP fallback, so 0x00 or 0x06 reads as NTP rather
                    // than Off.
                    return MSetHelper.ModemSettingsParameterTimeSourceType.NTP;
            }
        }

        public static MSetHelper.ModemSettingsParameterTimeSourceType TimeSourceType(string id, SchemaObject schema)
        {
            // Parses the text with StrToByte and decodes it with the byte overload.
            return TimeSourceType(id.StrToByte(), schema);
        }
        #endregion

        #region BackgroundFunction

        /// <summary>
        /// MRL8 devices use a four-entry table: Off, IPCall, Socket and Unknown as 0x01 to 0x04.
        /// Other devices use a five-entry table of Off, three TimeWindow variants and Unknown at
        /// 0x05.
        /// </summary>
        public static byte BackgroundFunction(MSetHelper.ModemSettingsParameterBackgroundFunction backgroundfunction, SchemaObject schema)
        {
            if (schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL8)
                switch (backgroundfunction)
                {
                    case MSetHelper.ModemSettingsParameterBackgroundFunction.Off:
                        return 0x01;
                    case MSetHelper.ModemSettingsParameterBackgroundFunction.IPCall:
                        return 0x02;
                    case MSetHelper.ModemSettingsParameterBackgroundFunction.Socket:
                        return 0x03;
                    case MSetHelper.ModemSettingsParameterBackgroundFunction.Unknown:
                        return 0x04;
                    default:
                        // On MRL8 the TimeWindow values are not listed and fall back to Off, so
                        // TimeWindowSocket encodes as 0x01.
                        return BackgroundFunction(MSetHelper.ModemSettingsParameterBackgroundFunction.Off, schema);
                }
            else
                switch (backgroundfunction)
                {
                    case MSetHelper.ModemSettingsParameterBackgroundFunction.Off:
                        return 0x01;
                    case MSetHelper.ModemSettingsParameterBackgroundFunction.TimeWindow:
                        return 0x02;
                    case MSetHelper.ModemSettingsParameterBackgroundFunction.TimeWindowIPCall:
                        return 0x03;
                    case MSetHelper.ModemSettingsParameterBackgroundFunction.TimeWindowSocket:
                        return 0x04;
                    case MSetHelper.ModemSettingsParameterBackgroundFunction.Unknown:
                        return 0x05;
                    default:
                        // Other devices fall back to TimeWindowIPCall, so IPCall or Socket on a
                        // non-MRL8 schema both encode as 0x03.
                        return BackgroundFunction(MSetHelper.ModemSettingsParameterBackgroundFunction.TimeWindowIPCall, schema);
                }
        }

        /// <summary>
        /// Reverses the two device-specific tables. For example, 0x04 reads as Unknown on MRL8 but
        /// as TimeWindowSocket on any other device.
        /// </summary>
        public static MSetHelper.ModemSettingsParameterBackgroundFunction BackgroundFunction(byte id, SchemaObject schema)
        {
            if (schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL8)
            {
                switch (id)
                {
                    case 0x01:
                        return MSetHelper.ModemSettingsParameterBackgroundFunction.Off;
                    case 0x02:
                        return MSetHelper.ModemSettingsParameterBackgroundFunction.IPCall;
                    case 0x03:
                        return MSetHelper.ModemSettingsParameterBackgroundFunction.Socket;
                    case 0x04:
                        return MSetHelper.ModemSettingsParameterBackgroundFunction.Unknown;
                    default:
                        // Unrecognised bytes read as Off on MRL8, matching that table's encoder
                        // fallback.
                        return MSetHelper.ModemSettingsParameterBackgroundFunction.Off;
                }
            }
            else
            {
                switch (id)
                {
                    case 0x01:
                        return MSetHelper.ModemSettingsParameterBackgroundFunction.Off;
                    case 0x02:
                        return MSetHelper.ModemSettingsParameterBackgroundFunction.TimeWindow;
                    case 0x03:
                        return MSetHelper.ModemSettingsParameterBackgroundFunction.TimeWindowIPCall;
                    case 0x04:
                        return MSetHelper.ModemSettingsParameterBackgroundFunction.TimeWindowSocket;
                    case 0x05:
                        return MSetHelper.ModemSettingsParameterBackgroundFunction.Unknown;
                    default:
                        // On other devices, unrecognised bytes read as TimeWindowIPCall, the same
                        // default that table's encoder uses.
                        return MSetHelper.ModemSettingsParameterBackgroundFunction.TimeWindowIPCall;
                }
            }
        }

        /// <summary>
        /// Parses the text with StrToByte and decodes it with the byte overload, so the device type
        /// decides which table applies.
        /// </summary>
        public static MSetHelper.ModemSettingsParameterBackgroundFunction BackgroundFunction(string id, SchemaObject schema)
        {
            return BackgroundFunction(id.StrToByte(), schema);
        }
        #endregion

        #region ConfigNetType

        /// <summary>
        /// MRL8 adds Type4G at 0x04 and TypeAutoUSCA at 0x05 and moves Unknown to 0x06. Other
        /// devices stop at Unknown as 0x04. Both tables fall back to TypeAuto, which is 0x01.
        /// </summary>
        public static byte ConfigNetType(MSetHelper.ModemSettingsParameterConfigNetType confignettype, SchemaObject schema)
        {
            if (schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL8)
                switch (confignettype)
                {
                    case MSetHelper.ModemSettingsParameterConfigNetType.TypeAuto:
                        return 0x01;
                    case MSetHelper.ModemSettingsParameterConfigNetType.Type3G:
                        return 0x02;
                    case MSetHelper.ModemSettingsParameterConfigNetType.Type2G:
                        return 0x03;
                    case MSetHelper.ModemSettingsParameterConfigNetType.Type4G:
                        return 0x04;
                    case MSetHelper.ModemSettingsParameterConfigNetType.TypeAutoUSCA:
                        return 0x05;
                    case MSetHelper.ModemSettingsParameterConfigNetType.Unknown:
                        return 0x06;
                    default:
                        return ConfigNetType(MSetHelper.ModemSettingsParameterConfigNetType.TypeAuto, schema);
                }
            else
                switch (confignettype)
                {
                    case MSetHelper.ModemSettingsParameterConfigNetType.TypeAuto:
                        return 0x01;
                    case MSetHelper.ModemSettingsParameterConfigNetType.Type3G:
                        return 0x02;
                    case MSetHelper.ModemSettingsParameterConfigNetType.Type2G:
                        return 0x03;
                    case MSetHelper.ModemSettingsParameterConfigNetType.Unknown:
                        return 0x04;
                    default:
                        // Type4G and TypeAutoUSCA are not listed for non-MRL8 schemas, so they
                        // encode here as 0x01.
                        return ConfigNetType(MSetHelper.ModemSettingsParameterConfigNetType.TypeAuto, schema);
                }
        }

        /// <summary>
        /// Decodes with the table picked by DeviceTypeID alone. For example, 0x04 reads as Type4G
        /// on MRL8 but as Unknown on any other device.
        /// </summary>
        public static MSetHelper.ModemSettingsParameterConfigNetType ConfigNetType(byte id, SchemaObject schema)
        {
            if (schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL8)
                switch (id)
                {
                    case 0x01:
                        return MSetHelper.ModemSettingsParameterConfigNetType.TypeAuto;
                    case 0x02:
                        return MSetHelper.ModemSettingsParameterConfigNetType.Type3G;
                    case 0x03:
                        return MSetHelper.ModemSettingsParameterConfigNetType.Type2G;
                    case 0x04:
                        return MSetHelper.ModemSettingsParameterConfigNetType.Type4G;
                    case 0x05:
                        return MSetHelper.ModemSettingsParameterConfigNetType.TypeAutoUSCA;
                    case 0x06:
                        return MSetHelper.ModemSettingsParameterConfigNetType.Unknown;
                    default:
                        return MSetHelper.ModemSettingsParameterConfigNetType.TypeAuto;
                }
            else
                switch (id)
                {
                    case 0x01:
                        return MSetHelper.ModemSettingsParameterConfigNetType.TypeAuto;
                    case 0x02:
                        return MSetHelper.ModemSettingsParameterConfigNetType.Type3G;
                    case 0x03:
                        return MSetHelper.ModemSettingsParameterConfigNetType.Type2G;
                    case 0x04:
                        return MSetHelper.ModemSettingsParameterConfigNetType.Unknown;
                    default:
                        // On non-MRL8 schemas, 0x05 and 0x06 are not recognised and read as
                        // TypeAuto.
                        return MSetHelper.ModemSettingsParameterConfigNetType.TypeAuto;
                }
        }

        /// <summary>
        /// Parses the text with StrToByte and decodes it with the byte overload.
        /// </summary>
        public static MSetHelper.ModemSettingsParameterConfigNetType ConfigNetType(string id, SchemaObject schema)
        {
            return ConfigNetType(id.StrToByte(), schema);
        }
        #endregion

        #region ConfigOperatorSelect

        /// <summary>
        /// Operator selection uses one table on every device: Auto 0x01, Home 0x02, PreferHome 0x03
        /// and Unknown 0x04. Auto is the fallback, so other values encode as 0x01.
        /// </summary>
        public static byte ConfigOperatorSelect(MSetHelper.ModemSettingsParameterConfigOperatorSelect configoperatorselect, SchemaObject schema)
        {
            switch (configoperatorselect)
            {
                case MSetHelper.ModemSettingsParameterConfigOperatorSelect.Auto:
                    return 0x01;
                case MSetHelper.ModemSettingsParameterConfigOperatorSelect.Home:
                    return 0x02;
                case MSetHelper.ModemSettingsParameterConfigOperatorSelect.PreferHome:
                    return 0x03;
                case MSetHelper.ModemSettingsParameterConfigOperatorSelect.Unknown:
                    return 0x04;
                default:
                    return ConfigOperatorSelect(MSetHelper.ModemSettingsParameterConfigOperatorSelect.Auto, schema);
            }
        }

        public static MSetHelper.ModemSettingsParameterConfigOperatorSelect ConfigOperatorSelect(byte id, SchemaObject schema)
        {
            var device = schema.DeviceTypeID;
            switch (id)
            {
                case 0x01:
                    return MSetHelper.ModemSettingsParameterConfigOperatorSelect.Auto;
                case 0x02:
                    return MSetHelper.ModemSettingsParameterConfigOperatorSelect.Home;
                case 0x03:
                    return MSetHelper.ModemSettingsParameterConfigOperatorSelect.PreferHome;
                case 0x04:
                    return MSetHelper.ModemSettingsParameterConfigOperatorSelect.Unknown;
                default:
                    // Bytes outside 0x01 to 0x04 read as Auto, matching the encoder's fallback.
                    return MSetHelper.ModemSettingsParameterConfigOperatorSelect.Auto;
            }
        }

        public static MSetHelper.ModemSettingsParameterConfigOperatorSelect ConfigOperatorSelect(string id, SchemaObject schema)
        {
            // Parses the text with StrToByte and decodes it with the byte overload.
            return ConfigOperatorSelect(id.StrToByte(), schema);
        }
        #endregion

        #region Access

        /// <summary>
        /// Access uses one table on every device. Anything other than Modem, Ethernet and Unknown
        /// encodes as the Modem code 0x01.
        /// </summary>
        public static byte Access(MSetHelper.ModemSettingsParameterAccess access, SchemaObject schema)
        {
            switch (access)
            {
                case MSetHelper.ModemSettingsParameterAccess.Modem:
                    return 0x01;
                case MSetHelper.ModemSettingsParameterAccess.Ethernet:
                    return 0x02;
                case MSetHelper.ModemSettingsParameterAccess.Unknown:
                    return 0x03;
                default:
                    return Access(MSetHelper.ModemSettingsParameterAccess.Modem, schema);
            }
        }

        public static MSetHelper.ModemSettingsParameterAccess Access(byte id, SchemaObject schema)
        {
            var device = schema.DeviceTypeID;
            switch (id)
            {
                case 0x01:                    
                    return MSetHelper.ModemSettingsParameterAccess.Modem;
                case 0x02:
                    return MSetHelper.ModemSettingsParameterAccess.Ethernet;
                case 0x03:
                    return MSetHelper.ModemSettingsParameterAccess.Unknown;
                default:
                    // Bytes other than 0x01 to 0x03 read as Modem.
                    return MSetHelper.ModemSettingsParameterAccess.Modem;
            }
        }

        public static MSetHelper.ModemSettingsParameterAccess Access(string id, SchemaObject schema)
        {
            // Parses the text with StrToByte and decodes it with the byte overload.
            return Access(id.StrToByte(), schema);
        }
        #endregion

        #region EmailSSL

        /// <summary>
        /// Reports On only for an MRL7 schema whose value contains at{}smtpcfg= in any letter case,
        /// since both strings are lowered before the search. An empty value, any other text, and
        /// every other device type give Off. On MRL7, value must not be null, because Equals is
        /// called on it.
        /// </summary>
        public static CmdHelper.CommonSettingsParameterOnOff EmailSSL(string value, SchemaObject schema)
        {
            if (schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL7)
            {
                if (value.Equals(""))
                    return CmdHelper.CommonSettingsParameterOnOff.Off;
                else if (value.ToLower().Contains("at{}smtpcfg=".ToLower()))
                    return CmdHelper.CommonSettingsParameterOnOff.On;
            }
            return CmdHelper.CommonSettingsParameterOnOff.Off;
        }

        /// <summary>
        /// Rewrites the email command for the chosen SSL state, but only on MRL7 and only when
        /// value is empty or already holds at{}smtpcfg=. Any other value, and every value on other
        /// devices, is returned unchanged, so unrelated command text is kept.
        /// </summary>
        public static string EmailSSL(string value, CmdHelper.CommonSettingsParameterOnOff emailssl, int port, SchemaObject schema)
        {
            if (schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL7)
            {
                if (value.Equals("") || value.ToLower().Contains("at{}smtpcfg=".ToLower()))
                {
                    switch (emailssl)
                    {
                        case CmdHelper.CommonSettingsParameterOnOff.Off:
                            // Off clears the command to an empty string, which the reader above
                            // then reports as Off.
                            return "";
                        case CmdHelper.CommonSettingsParameterOnOff.On:
                            // On builds the prefix followed by 1, the port and 1. For port 465 the
                            // result is at{}smtpcfg=1,465,1, which the reader above reports as On.
                            return string.Format("{0}1,{1},1", "at{}smtpcfg=", port);
                    }
                }
            }
            // Also reached when emailssl is neither Off nor On, which leaves value as it was.
            return value;
        }
        #endregion

    }
}

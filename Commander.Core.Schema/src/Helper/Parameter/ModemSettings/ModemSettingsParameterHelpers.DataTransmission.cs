/*
 * Converts three data transmission settings (target server type, content and FTP mode) between
 * their enum values and one-byte codes. Each setting also has a string overload that parses the
 * text to a byte first. For each setting, the enum-to-byte and byte-to-enum overloads share one
 * table numbered from 0x01. A listed code that is read and then written back therefore yields the
 * same code. Input not in a table falls back to that table's first member, Off, Data or Active, in
 * both directions rather than failing.
 */
using System;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Values;
using MSetHelper = Commander.Core.Schema.Helper.Parameter.ModemSettings.Constants;

namespace Commander.Core.Schema.Helper.Parameter.ModemSettings
{
    public partial class ModemSettingsParameterHelpers
    {
        #region Target Server Type

        /// <summary>
        /// Encodes Off through Unknown as 0x01 to 0x06. Any enum value outside the table re-enters
        /// with Off, which is listed, so the recursion ends after one step and returns 0x01.
        /// </summary>
        public static byte DataTransmissionTargetServerType(MSetHelper.DataTransmissionParameterTargetServerType switchtype, SchemaObject schema)
        {
            switch (switchtype)
            {
                case MSetHelper.DataTransmissionParameterTargetServerType.Off:
                    return 0x01;
                case MSetHelper.DataTransmissionParameterTargetServerType.Http:
                    return 0x02;
                case MSetHelper.DataTransmissionParameterTargetServerType.Ftp:
                    return 0x03;
                case MSetHelper.DataTransmissionParameterTargetServerType.Https:
                    return 0x04;
                case MSetHelper.DataTransmissionParameterTargetServerType.Ftps:
                    return 0x05;
                case MSetHelper.DataTransmissionParameterTargetServerType.Unknown:
                    return 0x06;
                default:
                    return DataTransmissionTargetServerType(MSetHelper.DataTransmissionParameterTargetServerType.Off, schema);
            }            
        }

        /// <summary>
        /// Decodes 0x01 to 0x06 to the matching server type. Any other byte, such as 0x00 or 0x07,
        /// yields Off, the same fallback the encoder uses.
        /// </summary>
        public static MSetHelper.DataTransmissionParameterTargetServerType DataTransmissionTargetServerType(byte id, SchemaObject schema)
        {
            var device = schema.DeviceTypeID;
            switch (id)
            {
                case 0x01:
                    return MSetHelper.DataTransmissionParameterTargetServerType.Off;
                case 0x02:
                    return MSetHelper.DataTransmissionParameterTargetServerType.Http;
                case 0x03:
                    return MSetHelper.DataTransmissionParameterTargetServerType.Ftp;
                case 0x04:
                    return MSetHelper.DataTransmissionParameterTargetServerType.Https;
                case 0x05:
                    return MSetHelper.DataTransmissionParameterTargetServerType.Ftps;
                case 0x06:
                    return MSetHelper.DataTransmissionParameterTargetServerType.Unknown;
                default:
                    return MSetHelper.DataTransmissionParameterTargetServerType.Off;
            }
        }

        /// <summary>
        /// Parses the text with StrToByte and decodes the byte like the overload above, so text
        /// that parses to 0x04 gives Https.
        /// </summary>
        public static MSetHelper.DataTransmissionParameterTargetServerType DataTransmissionTargetServerType(string id, SchemaObject schema)
        {
            return DataTransmissionTargetServerType(id.StrToByte(), schema);
        }
        #endregion

        #region Content

        /// <summary>
        /// Encodes Data, Camera and Unknown as 0x01, 0x02 and 0x03. Any other value recurses with
        /// Data and so gives 0x01.
        /// </summary>
        public static byte DataTransmissionContent(MSetHelper.DataTransmissionParameterContent switchtype, SchemaObject schema)
        {
            switch (switchtype)
            {
                case MSetHelper.DataTransmissionParameterContent.Data:
                    return 0x01;
                case MSetHelper.DataTransmissionParameterContent.Camera:
                    return 0x02;
                case MSetHelper.DataTransmissionParameterContent.Unknown:
                    return 0x03;
                default:
                    return DataTransmissionContent(MSetHelper.DataTransmissionParameterContent.Data, schema);
            }
        }

        /// <summary>
        /// Only 0x01 to 0x03 are recognised. Any other byte becomes Data, matching the encoder's
        /// fallback.
        /// </summary>
        public static MSetHelper.DataTransmissionParameterContent DataTransmissionContent(byte id, SchemaObject schema)
        {
            var device = schema.DeviceTypeID;
            switch (id)
            {
                case 0x01:
                    return MSetHelper.DataTransmissionParameterContent.Data;
                case 0x02:
                    return MSetHelper.DataTransmissionParameterContent.Camera;
                case 0x03:
                    return MSetHelper.DataTransmissionParameterContent.Unknown;
                default:
                    return MSetHelper.DataTransmissionParameterContent.Data;
            }
        }

        /// <summary>
        /// Parses the text with StrToByte and decodes it with the byte overload.
        /// </summary>
        public static MSetHelper.DataTransmissionParameterContent DataTransmissionContent(string id, SchemaObject schema)
        {
            return DataTransmissionContent(id.StrToByte(), schema);
        }
        #endregion

        #region Ftp-Mode

        /// <summary>
        /// Maps Active to 0x01, Passive to 0x02 and Unknown to 0x03. Any other value recurses with
        /// Active and returns 0x01.
        /// </summary>
        public static byte DataTransmissionFtpMode(MSetHelper.DataTransmissionParameterFtpMode switchtype, SchemaObject schema)
        {
            switch (switchtype)
            {
                case MSetHelper.DataTransmissionParameterFtpMode.Active:
                    return 0x01;
                case MSetHelper.DataTransmissionParameterFtpMode.Passive:
                    return 0x02;
                case MSetHelper.DataTransmissionParameterFtpMode.Unknown:
                    return 0x03;
                default:
                    return DataTransmissionFtpMode(MSetHelper.DataTransmissionParameterFtpMode.Active, schema);
            }
        }

        /// <summary>
        /// Bytes outside 0x01 to 0x03 decode to Active, so a code written by the encoder's fallback
        /// reads back as the same mode.
        /// </summary>
        public static MSetHelper.DataTransmissionParameterFtpMode DataTransmissionFtpMode(byte id, SchemaObject schema)
        {
            var device = schema.DeviceTypeID;
            switch (id)
            {
                case 0x01:
                    return MSetHelper.DataTransmissionParameterFtpMode.Active;
                case 0x02:
                    return MSetHelper.DataTransmissionParameterFtpMode.Passive;
                case 0x03:
                    return MSetHelper.DataTransmissionParameterFtpMode.Unknown;
                default:
                    return MSetHelper.DataTransmissionParameterFtpMode.Active;
            }
        }

        /// <summary>
        /// Parses the text with StrToByte and decodes it with the byte overload.
        /// </summary>
        public static MSetHelper.DataTransmissionParameterFtpMode DataTransmissionFtpMode(string id, SchemaObject schema)
        {
            return DataTransmissionFtpMode(id.StrToByte(), schema);
        }
        #endregion
    }
}

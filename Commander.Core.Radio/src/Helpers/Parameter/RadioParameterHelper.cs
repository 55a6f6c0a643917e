/*
 * Turns a raw parameter byte image into the typed fields of a RadioParameterObject, and converts
 * address-mode and device-type settings between their enum and byte forms. Parameters reads each
 * setting through its paired descriptor: it takes a value only when that descriptor is active and
 * its address falls inside Bytes. The address-mode and device-type bytes are decoded through the
 * byte-to-enum overloads further down. The enum-to-byte overloads use the same codes in the other
 * direction. LoadParameterFile turns the device type into a string and hands it to the XML loader.
 */
using System;


using Commander.Core.Base.Helpers;

using Commander.Core.Base.Helpers.Xml;
using Commander.Core.Radio.Converters;
using Commander.Core.Radio.Helpers.Constants;
using Commander.Core.Radio.Helpers.Device;
using Commander.Core.Radio.Helpers.Xml;

namespace Commander.Core.Radio.Helpers.Parameter {
    public class RadioParameterHelper {

        /// <summary>
        /// Copies one byte per setting from parameter.Bytes into the matching property, using the
        /// Address held in the setting's Info descriptor. The steps are independent, so a skipped
        /// setting does not stop the rest. Any exception is caught and turned into a false return.
        /// In that case the properties already assigned keep their new values and ClearModified is
        /// not reached.
        /// </summary>
        internal static bool Parameters(RadioParameterObject parameter) {
            try {
                // The length check guards each read: with 10 bytes and an Address of 12, the read
                // is skipped and RFChannel keeps its earlier value. The descriptor's default
                // Address of 255 needs at least 256 bytes before it is read.
                if (parameter.RFChannelInfo.Active && (parameter.Bytes.Length > parameter.RFChannelInfo.Address))
                    parameter.RFChannel = parameter.Bytes[parameter.RFChannelInfo.Address];
                if (parameter.RFPowerInfo.Active && (parameter.Bytes.Length > parameter.RFPowerInfo.Address))
                    parameter.RFPower = parameter.Bytes[parameter.RFPowerInfo.Address];
                if (parameter.RFDataRateInfo.Active && (parameter.Bytes.Length > parameter.RFDataRateInfo.Address))
                    parameter.RFDataRate = parameter.Bytes[parameter.RFDataRateInfo.Address];
                // The stored byte is decoded according to the device model, so the same byte can
                // give different modes on different devices.
                if (parameter.AddressModeInfo.Active && (parameter.Bytes.Length > parameter.AddressModeInfo.Address))
                    parameter.AddressMode = RadioParameterHelper.AddressMode(parameter.Bytes[parameter.AddressModeInfo.Address], parameter.Device);
                if (parameter.UniqueID1Info.Active && (parameter.Bytes.Length > parameter.UniqueID1Info.Address))
                    parameter.UniqueID1 = parameter.Bytes[parameter.UniqueID1Info.Address];
                if (parameter.UniqueID2Info.Active && (parameter.Bytes.Length > parameter.UniqueID2Info.Address))
                    parameter.UniqueID2 = parameter.Bytes[parameter.UniqueID2Info.Address];
                if (parameter.UniqueID3Info.Active && (parameter.Bytes.Length > parameter.UniqueID3Info.Address))
                    parameter.UniqueID3 = parameter.Bytes[parameter.UniqueID3Info.Address];
                if (parameter.UniqueID4Info.Active && (parameter.Bytes.Length > parameter.UniqueID4Info.Address))
                    parameter.UniqueID4 = parameter.Bytes[parameter.UniqueID4Info.Address];
                if (parameter.SystemID1Info.Active && (parameter.Bytes.Length > parameter.SystemID1Info.Address))
                    parameter.SystemID1 = parameter.Bytes[parameter.SystemID1Info.Address];
                if (parameter.SystemID2Info.Active && (parameter.Bytes.Length > parameter.SystemID2Info.Address))
                    parameter.SystemID2 = parameter.Bytes[parameter.SystemID2Info.Address];
                if (parameter.SystemID3Info.Active && (parameter.Bytes.Length > parameter.SystemID3Info.Address))
                    parameter.SystemID3 = parameter.Bytes[parameter.SystemID3Info.Address];
                if (parameter.SystemID4Info.Active && (parameter.Bytes.Length > parameter.SystemID4Info.Address))
                    parameter.SystemID4 = parameter.Bytes[parameter.SystemID4Info.Address];
                if (parameter.DestinationID1Info.Active && (parameter.Bytes.Length > parameter.DestinationID1Info.Address))
                    parameter.DestinationID1 = parameter.Bytes[parameter.DestinationID1Info.Address];
                if (parameter.DestinationID2Info.Active && (parameter.Bytes.Length > parameter.DestinationID2Info.Address))
                    parameter.DestinationID2 = parameter.Bytes[parameter.DestinationID2Info.Address];
                if (parameter.DestinationID3Info.Active && (parameter.Bytes.Length > parameter.DestinationID3Info.Address))
                    parameter.DestinationID3 = parameter.Bytes[parameter.DestinationID3Info.Address];
                if (parameter.DestinationID4Info.Active && (parameter.Bytes.Length > parameter.DestinationID4Info.Address))
                    parameter.DestinationID4 = parameter.Bytes[parameter.DestinationID4Info.Address];
                if (parameter.BroadcastAddressInfo.Active && (parameter.Bytes.Length > parameter.BroadcastAddressInfo.Address))
                    parameter.BroadcastAddress = parameter.Bytes[parameter.BroadcastAddressInfo.Address];
                if (parameter.PacketTimeoutInfo.Active && (parameter.Bytes.Length > parameter.PacketTimeoutInfo.Address))
                    parameter.PacketTimeout = parameter.Bytes[parameter.PacketTimeoutInfo.Address];
                if (parameter.PacketEndCharacterInfo.Active && (parameter.Bytes.Length > parameter.PacketEndCharacterInfo.Address))
                    parameter.PacketEndCharacter = parameter.Bytes[parameter.PacketEndCharacterInfo.Address];
                if (parameter.ProtocolModeInfo.Active && (parameter.Bytes.Length > parameter.ProtocolModeInfo.Address))
                    parameter.ProtocolMode = parameter.Bytes[parameter.ProtocolModeInfo.Address];
                // Codes other than 1, 2 and 3 decode to Router.
                if (parameter.DeviceTypeInfo.Active && (parameter.Bytes.Length > parameter.DeviceTypeInfo.Address))
                    parameter.DeviceType = RadioParameterHelper.DeviceType(parameter.Bytes[parameter.DeviceTypeInfo.Address], parameter.Device);
                if (parameter.UARTBaudRateInfo.Active && (parameter.Bytes.Length > parameter.UARTBaudRateInfo.Address))
                    parameter.UARTBaudRate = parameter.Bytes[parameter.UARTBaudRateInfo.Address];
                // Reached only after every read above has finished without throwing.
                parameter.ClearModified();
                return true;
            } catch { return false; }
        }

        /// <summary>
        /// Returns true only when the converter gives a non-null string for the device type and
        /// OpenRadioXmlFile reports 0.
        /// </summary>
        internal static bool LoadParameterFile(RadioParameterObject parameter) {
            RadioDeviceTypesValueConverter conv = new RadioDeviceTypesValueConverter();
            // The converter is called with null target type, parameter and culture; a null result
            // means the type has no string form and the load stops with false.
            string devicetype = (string)conv.Convert(parameter.Device.Type, null, null, null);
            if (devicetype == null) return false;
            else {
                if (XmlRadioOpen.OpenRadioXmlFile(parameter, devicetype) == 0) return true;
                else return false;
            }
        }

        /// <summary>
        /// Encodes an address mode as the byte stored for it. For a 2500 device: NoAddressing gives
        /// 0, OneByteAddressing gives 2 and FourByteAddressing gives 8. For other devices:
        /// NoAddressing gives 0 and UseAddressing gives 2. Any other mode falls to 0.
        /// </summary>
        public static byte AddressMode(RadioParamAddressModes addressmode, RadioDeviceObject device) {
          if (device.DeviceIs2500) {
            switch (addressmode) {
              case RadioParamAddressModes.NoAddressing:
                return 0;
              case RadioParamAddressModes.OneByteAddressing:
                return 2;
              case RadioParamAddressModes.FourByteAddressing:
                return 8;
              default:
                return 0;
            }
          } else {
            switch (addressmode) {
              case RadioParamAddressModes.NoAddressing:
                return 0;
              case RadioParamAddressModes.UseAddressing:
                return 2;
              default:
                return 0;
            }
          }
        }

        /// <summary>
        /// Decodes the inverse of the encoder above, and unmatched bytes fall back to NoAddressing.
        /// For example, byte 8 on a non-2500 device decodes to NoAddressing, and encoding that
        /// gives 0, so the stored value does not survive a round trip.
        /// </summary>
        public static RadioParamAddressModes AddressMode(byte id, RadioDeviceObject device) {
          if (device.DeviceIs2500) {
            switch (id) {
              case 0:
                return RadioParamAddressModes.NoAddressing;
              case 2:
                return RadioParamAddressModes.OneByteAddressing;
              case 8:
                return RadioParamAddressModes.FourByteAddressing;
              default:
                return RadioParamAddressModes.NoAddressing;
            }
          } else {
            switch (id) {
              case 0:
                return RadioParamAddressModes.NoAddressing;
              case 2:
                return RadioParamAddressModes.UseAddressing;
              default:
                return RadioParamAddressModes.NoAddressing;
            }
          }
        }

        /// <summary>
        /// Gateway gives 1, Router 2 and EndDevice 3. Any other value gives 2, the same byte as
        /// Router.
        /// </summary>
        public static byte DeviceType(RadioParamDeviceTypes devicetype, RadioDeviceObject device) {
            switch (devicetype) {
                case RadioParamDeviceTypes.Gateway:
                    return 1;
                case RadioParamDeviceTypes.Router:
                    return 2;
                case RadioParamDeviceTypes.EndDevice:
                    return 3;
                default:
                    return 2;
            }
        }

        /// <summary>
        /// Matches the encoder above. Byte 0, or anything above 3, decodes to Router, which encodes
        /// back as 2.
        /// </summary>
        public static RadioParamDeviceTypes DeviceType(byte id, RadioDeviceObject device) {
            switch (id) {
                case 1:
                    return RadioParamDeviceTypes.Gateway;
                case 2:
                    return RadioParamDeviceTypes.Router;
                case 3:
                    return RadioParamDeviceTypes.EndDevice;
                default:
                    return RadioParamDeviceTypes.Router;
            }
        }
    }
}

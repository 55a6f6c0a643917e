/*
 * Reads a radio's model and its hardware and firmware versions from the bytes it reports, and
 * fills a RadioDeviceObject with them. It also turns a model back into bytes and compares two
 * devices. Both directions go through RadioDeviceTypesValueConverter, so they use the same model
 * strings.
 */
using Commander.Core.Radio.Converters;
using Commander.Core.Radio.Helpers.Constants;
using Melvato.Core.Common.Helpers.ByteArray;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Text;

namespace Commander.Core.Radio.Helpers.Device
{
    internal class RadioDeviceHelper
    {
        /// <summary>
        /// Expects bytes such as "RC1190HP-RC232,1.00,2.05". It finds devicetype and reads up to
        /// the next comma as the model (14 bytes here), then removes 15 bytes and reads "1.00",
        /// then removes 5 bytes and reads "2.05". Version fields are cut to four characters, so
        /// "10.25" is read as "10.2". It returns false if devicetype is missing, the model is
        /// unknown or any step throws, and Type may already be changed when it does.
        /// </summary>
        internal static bool Device(RadioDeviceObject device, byte [] parameters, byte [] devicetype)
        {
            try
            {
                int index = ArrayOperation.IndexOf(ref parameters, devicetype);
                
                if (index < 0)
                {
                    return false;
                }

                byte[] array = ArrayOperation.Subarray(ref parameters, index);
                byte[] type = ArrayOperation.Subarray(ref array, 0, ArrayOperation.IndexOf(ref array, (byte)0x2C));

                device.Type = RadioDeviceHelper.DeviceType(type);

                if (device.Type == RadioDeviceTypes.DEVICE_NONE)
                {
                    return false;
                }

                array = ArrayOperation.Remove(ref array, 0, type.Length + 1);
                type = ArrayOperation.Subarray(ref array, 0, 4);
                device.Hardware = ValueHelper.DecimalStringToFloat(Encoding.UTF8.GetString(type, 0, type.Length));

                array = ArrayOperation.Remove(ref array, 0, type.Length + 1);
                type = ArrayOperation.Subarray(ref array, 0, 4);
                device.Firmware = ValueHelper.DecimalStringToFloat(Encoding.UTF8.GetString(type, 0, type.Length));

                return true;
            }
            catch
            {
                return false;
            }
        }

        private static RadioDeviceTypes DeviceType(byte [] bytes)
        {
            string str = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

            RadioDeviceTypesValueConverter converter = new RadioDeviceTypesValueConverter();
            // The converter is called through its untyped overload, which returns object, so the
            // result is cast.
            return (RadioDeviceTypes)converter.ConvertBack(str, null, null, null);
        }

        internal static byte[] DeviceBytes(RadioDeviceTypes type)
        {
            RadioDeviceTypesValueConverter converter = new RadioDeviceTypesValueConverter();

            string str = (string)converter.Convert(type, null, null, null);

            return Encoding.UTF8.GetBytes(str);
        }

        /// <summary>
        /// Only Type is compared; Hardware and Firmware are ignored.
        /// </summary>
        internal static bool Compare(RadioDeviceObject device1, RadioDeviceObject device2)
        {
            if(!device1.Type.Equals(device2.Type))
            {
                return false;
            }

            return true;
        }
    }
}

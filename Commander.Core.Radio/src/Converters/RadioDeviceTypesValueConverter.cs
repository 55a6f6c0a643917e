/*
 * Maps each RadioDeviceTypes value to its model string and back, for MvvmCross bindings and for
 * RadioDeviceHelper, which matches these strings against bytes a radio reports. The two switches
 * must list the same strings; a string added to only one of them breaks the round trip between
 * value and text.
 */
using System;
using System.Globalization;
using Commander.Core.Radio.Helpers.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Radio.Converters
{
    public class RadioDeviceTypesValueConverter : MvxValueConverter<RadioDeviceTypes, String>
    {
        /// <summary>
        /// Any value without a case, DEVICE_NONE included, becomes "?", so DEVICE_NONE goes to "?"
        /// and ConvertBack turns "?" back into DEVICE_NONE.
        /// </summary>
        protected override string Convert(RadioDeviceTypes value, Type targetType, Object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case RadioDeviceTypes.DEVICE_RC1190HP_RC232: return "RC1190HP-RC232";
                case RadioDeviceTypes.DEVICE_RC1190HP_TM: return "RC1190HP-TM";
                case RadioDeviceTypes.DEVICE_RC1740HP_RC232: return "RC1740HP-RC232";
                case RadioDeviceTypes.DEVICE_RC1740HP_TM: return "RC1740HP-TM";
                case RadioDeviceTypes.DEVICE_RC1780HP_RC232: return "RC1780HP-RC232";
                case RadioDeviceTypes.DEVICE_RC1780HP_TM: return "RC1780HP-TM";
                case RadioDeviceTypes.DEVICE_RC2500HP_RC232: return "RC2500HP-RC232";
                default: return "?";
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, as in any C# string switch; any other text, null
        /// included, falls to the default and yields DEVICE_NONE rather than an exception.
        /// </summary>
        protected override RadioDeviceTypes ConvertBack(String value, Type targetType, Object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case "RC1190HP-RC232": return RadioDeviceTypes.DEVICE_RC1190HP_RC232;
                case "RC1190HP-TM": return RadioDeviceTypes.DEVICE_RC1190HP_TM;
                case "RC1740HP-RC232": return RadioDeviceTypes.DEVICE_RC1740HP_RC232;
                case "RC1740HP-TM": return RadioDeviceTypes.DEVICE_RC1740HP_TM;
                case "RC1780HP-RC232": return RadioDeviceTypes.DEVICE_RC1780HP_RC232;
                case "RC1780HP-TM": return RadioDeviceTypes.DEVICE_RC1780HP_TM;
                case "RC2500HP-RC232": return RadioDeviceTypes.DEVICE_RC2500HP_RC232;
                default: return RadioDeviceTypes.DEVICE_NONE;
            }
        }
    }
}

/*
 * Two MvvmCross converters turn station data into localized display text: a port byte becomes a
 * port label with a two-digit number, and a StationType becomes its localized name. Both fetch
 * text from LanguageMng and return an empty string for values they don't handle.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;

using Commander.Core.Lng;
using Commander.Core.Stations.Helper.Constants;

namespace Commander.Core.Stations.Converters
{
    /// <summary>
    /// Device port value converter.
    /// </summary>
    public class StationDevicePortValueConverter : MvxValueConverter<byte, string>
    {
        protected override string Convert(byte value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only ports 1 to 4 get a label; 0 and 5 to 255 give an empty string.
            if (value < 1 || value > 4)
            {
                return "";
            }

            // "D2" pads to two digits, so port 3 shows as the localized word followed by "03".
            return LanguageMng.Instance.GetString("ConnectionPort") + " " + value.ToString("D2");
        }
    }

    /// <summary>
    /// Station type value converter.
    /// </summary>
    public class StationTypeValueConverter : MvxValueConverter<StationType, string>
    {
        protected override string Convert(StationType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case StationType.Logger:
                    return LanguageMng.Instance.GetString("StationTypeLogger");
                case StationType.Sensor:
                    return LanguageMng.Instance.GetString("StationTypeSensor");
                case StationType.SmartSensor:
                    return LanguageMng.Instance.GetString("StationTypeSmartSensor");
                // StationType.None and any undefined cast value fall here and show nothing.
                default:
                    return "";
            }
        }
    }
}

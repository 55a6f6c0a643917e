/*
 * Maps a RadarOutputParameterDigitalOutputLimitType member to display text for MvvmCross bindings
 * via LanguageMng.Instance keys. Overrun and Underrun have keys with a DigitalOutputParameter
 * prefix, and Unknown uses ParameterUnknown.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarOutputParameterDigitalOutputLimitTypeValueConverter : MvxValueConverter<RadarOutputParameterDigitalOutputLimitType, string>
    {
        /// <summary>
        /// targetType, parameter and culture are not read.
        /// </summary>
        protected override string Convert(RadarOutputParameterDigitalOutputLimitType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case RadarOutputParameterDigitalOutputLimitType.Overrun:
                    return LanguageMng.Instance.GetString("DigitalOutputParameterLimitTypeOverrun");
                case RadarOutputParameterDigitalOutputLimitType.Underrun:
                    return LanguageMng.Instance.GetString("DigitalOutputParameterLimitTypeUnderrun");
                case RadarOutputParameterDigitalOutputLimitType.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    // Any other value, such as an integer cast to the enum, gets a fixed "?"
                    // without a lookup.
                    return "?";
            }
        }
    }
}

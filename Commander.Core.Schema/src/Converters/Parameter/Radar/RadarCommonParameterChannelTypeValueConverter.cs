/*
 * Maps a radar channel type, open or covered, to localized display text for bound views, one
 * language key per member, with a literal question mark as the fallback.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarCommonParameterChannelTypeValueConverter : MvxValueConverter<RadarCommonParameterChannelType, string>
    {
        protected override string Convert(RadarCommonParameterChannelType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case RadarCommonParameterChannelType.Open:
                    return LanguageMng.Instance.GetString("RadarCommonParameterChannelTypeOpen");
                case RadarCommonParameterChannelType.Covered:
                    return LanguageMng.Instance.GetString("RadarCommonParameterChannelTypeCovered");
                // Unknown reads the ParameterUnknown key that the other radar parameter converters
                // also use, so all of them show the same text for it.
                case RadarCommonParameterChannelType.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    return "?";
            }
        }
    }
}

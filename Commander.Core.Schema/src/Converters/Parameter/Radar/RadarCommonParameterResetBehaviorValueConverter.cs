/*
 * Looks up the display text for the radar reset behavior, hard or soft reset, so a bound view can
 * show the configured mode in the current language.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarCommonParameterResetBehaviorValueConverter : MvxValueConverter<RadarCommonParameterResetBehavior, string>
    {
        protected override string Convert(RadarCommonParameterResetBehavior value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case RadarCommonParameterResetBehavior.HardReset:
                    return LanguageMng.Instance.GetString("RadarCommonParameterResetBehaviorHardReset");
                case RadarCommonParameterResetBehavior.SoftReset:
                    return LanguageMng.Instance.GetString("RadarCommonParameterResetBehaviorSoftReset");
                // Unknown and any unlisted enum value are handled apart: the first gets the
                // ParameterUnknown text, the second a plain question mark.
                case RadarCommonParameterResetBehavior.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    return "?";
            }
        }
    }
}

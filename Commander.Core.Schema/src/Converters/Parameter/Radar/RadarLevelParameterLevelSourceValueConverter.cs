/*
 * Maps where the radar level value comes from, internal or external, to localized text for bound
 * views.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarLevel.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarLevelParameterLevelSourceValueConverter : MvxValueConverter<RadarLevelParameterLevelSource, string>
    {
        protected override string Convert(RadarLevelParameterLevelSource value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Internal and External each read a dedicated LanguageMng key.
                case RadarLevelParameterLevelSource.Internal:
                    return LanguageMng.Instance.GetString("RadarLevelParameterLevelSourceInternal");
                case RadarLevelParameterLevelSource.External:
                    return LanguageMng.Instance.GetString("RadarLevelParameterLevelSourceExternal");
                // Unknown maps to the shared ParameterUnknown text; any value outside the three
                // named members returns a plain question mark.
                case RadarLevelParameterLevelSource.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    return "?";
            }
        }
    }
}

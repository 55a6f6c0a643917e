/*
 * Converts the radar inclination measurement setting, taken on the first measurement or on every
 * one, into localized text for bound views.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarCommonParameterInclinationMeasurementValueConverter : MvxValueConverter<RadarCommonParameterInclinationMeasurement, string>
    {
        protected override string Convert(RadarCommonParameterInclinationMeasurement value, Type targetType, object parameter, CultureInfo culture)
        {
            // Each named member maps to one language key; Unknown reuses the shared
            // ParameterUnknown key.
            switch (value)
            {
                case RadarCommonParameterInclinationMeasurement.FirstMeasurement:
                    return LanguageMng.Instance.GetString("RadarParameterInclinationMeasurementFirstMeasurement");
                case RadarCommonParameterInclinationMeasurement.EveryMeasurement:
                    return LanguageMng.Instance.GetString("RadarParameterInclinationMeasurementEveryMeasurement");
                case RadarCommonParameterInclinationMeasurement.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // Any other stored value falls through to a literal question mark without calling
                // LanguageMng.
                default:
                    return "?";
            }
        }
    }
}

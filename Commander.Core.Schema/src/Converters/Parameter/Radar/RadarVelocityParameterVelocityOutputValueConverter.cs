/*
 * Supplies display text for a RadarVelocityParameterVelocityOutput value to MvvmCross bindings.
 * SurfaceVelocity and MeanVelocity map to their own keys through LanguageMng.Instance, and Unknown
 * maps to ParameterUnknown.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarVelocityParameterVelocityOutputValueConverter : MvxValueConverter<RadarVelocityParameterVelocityOutput, string>
    {
        protected override string Convert(RadarVelocityParameterVelocityOutput value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case RadarVelocityParameterVelocityOutput.SurfaceVelocity:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterVelocityOutputSurfaceVelocity");
                case RadarVelocityParameterVelocityOutput.MeanVelocity:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterVelocityOutputMeanVelocity");
                case RadarVelocityParameterVelocityOutput.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    // Any other value, such as an integer cast to the enum, gets a fixed "?" with
                    // no lookup, so it reads the same in every language.
                    return "?";
            }
        }
    }
}

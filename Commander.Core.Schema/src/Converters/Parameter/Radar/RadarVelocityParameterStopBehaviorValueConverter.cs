/*
 * Maps a RadarVelocityParameterStopBehavior member to display text for MvvmCross bindings by
 * switching on it and returning LanguageMng.Instance.GetString for a key built from the enum name
 * and the member name.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarVelocityParameterStopBehaviorValueConverter : MvxValueConverter<RadarVelocityParameterStopBehavior, string>
    {
        /// <summary>
        /// targetType, parameter and culture are not read.
        /// </summary>
        protected override string Convert(RadarVelocityParameterStopBehavior value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case RadarVelocityParameterStopBehavior.HoldValue:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterStopBehaviorHoldValue");
                case RadarVelocityParameterStopBehavior.UseReplaceValue:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterStopBehaviorUseReplaceValue");
                case RadarVelocityParameterStopBehavior.UseLearnedValue:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterStopBehaviorUseLearnedValue");
                // Unknown is a named member with the shared ParameterUnknown key; only values
                // outside the enum's named members fall through to the literal "?".
                case RadarVelocityParameterStopBehavior.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    return "?";
            }
        }
    }
}

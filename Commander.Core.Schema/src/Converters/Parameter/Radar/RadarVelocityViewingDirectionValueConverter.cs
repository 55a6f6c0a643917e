/*
 * Gives MvvmCross bindings display text for a RadarVelocityParameterViewingDirection value. As
 * with the flow direction converter, the class name leaves out the word Parameter found in the
 * enum type's name.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarVelocityViewingDirectionValueConverter : MvxValueConverter<RadarVelocityParameterViewingDirection, string>
    {
        /// <summary>
        /// targetType, parameter and culture are not read.
        /// </summary>
        protected override string Convert(RadarVelocityParameterViewingDirection value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case RadarVelocityParameterViewingDirection.Downstream:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterViewingDirectionDownstream");
                case RadarVelocityParameterViewingDirection.Upstream:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterViewingDirectionUpstream");
                case RadarVelocityParameterViewingDirection.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    // Values outside Downstream, Upstream and Unknown get a literal "?" without a
                    // lookup.
                    return "?";
            }
        }
    }
}

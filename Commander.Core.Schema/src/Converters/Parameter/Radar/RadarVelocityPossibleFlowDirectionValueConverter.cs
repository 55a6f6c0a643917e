/*
 * Turns a RadarVelocityParameterPossibleFlowDirection member into display text for MvvmCross
 * bindings. The class name drops the word Parameter that the enum type carries, so search by the
 * enum type to find it.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarVelocityPossibleFlowDirectionValueConverter : MvxValueConverter<RadarVelocityParameterPossibleFlowDirection, string>
    {
        protected override string Convert(RadarVelocityParameterPossibleFlowDirection value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Each key is the enum type name followed by the member name, e.g. Two reads
                // RadarVelocityParameterPossibleFlowDirectionTwo.
                case RadarVelocityParameterPossibleFlowDirection.JustDownstream:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterPossibleFlowDirectionJustDownstream");
                case RadarVelocityParameterPossibleFlowDirection.Two:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterPossibleFlowDirectionTwo");
                case RadarVelocityParameterPossibleFlowDirection.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    return "?";
            }
        }
    }
}

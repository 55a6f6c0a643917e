/*
 * Gives MvvmCross bindings display text for a RadarVelocityParameterMeasurementType value:
 * Continuous and Sequenced each have their own key, Unknown uses the shared ParameterUnknown key,
 * and anything else becomes "?".
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarVelocityParameterMeasurementTypeValueConverter : MvxValueConverter<RadarVelocityParameterMeasurementType, string>
    {
        /// <summary>
        /// Only the value decides the result; targetType, parameter and culture are not read, and
        /// the text comes from LanguageMng.Instance.
        /// </summary>
        protected override string Convert(RadarVelocityParameterMeasurementType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case RadarVelocityParameterMeasurementType.Continuous:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterMeasurementTypeContinuous");
                case RadarVelocityParameterMeasurementType.Sequenced:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterMeasurementTypeSequenced");
                case RadarVelocityParameterMeasurementType.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    return "?";
            }
        }
    }
}

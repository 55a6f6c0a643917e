/*
 * Turns a RadarVelocityParameterMeasurementSpotOptimization member into display text for MvvmCross
 * bindings. The typed Convert override switches over eight named members plus Unknown and returns
 * LanguageMng.Instance.GetString for a key built from the enum name and the member name, e.g.
 * BankArea reads RadarVelocityParameterMeasurementSpotOptimizationBankArea.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarVelocityParameterMeasurementSpotOptimizationValueConverter : MvxValueConverter<RadarVelocityParameterMeasurementSpotOptimization, string>
    {
        protected override string Convert(RadarVelocityParameterMeasurementSpotOptimization value, Type targetType, object parameter, CultureInfo culture)
        {
            // C# rejects two case labels with the same constant, so each member listed here has
            // its own underlying value and the order of the cases does not change the result.
            switch (value)
            {
                case RadarVelocityParameterMeasurementSpotOptimization.VeryConstant:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterMeasurementSpotOptimizationVeryConstant");
                case RadarVelocityParameterMeasurementSpotOptimization.Standard:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterMeasurementSpotOptimizationStandard");
                case RadarVelocityParameterMeasurementSpotOptimization.BankArea:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterMeasurementSpotOptimizationBankArea");
                case RadarVelocityParameterMeasurementSpotOptimization.SplashWater:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterMeasurementSpotOptimizationSplashWater");
                case RadarVelocityParameterMeasurementSpotOptimization.Subsurface:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterMeasurementSpotOptimizationSubsurface");
                // VeryConsistent and VeryConstant are separate members with separate keys, so each
                // case must keep its own key.
                case RadarVelocityParameterMeasurementSpotOptimization.VeryConsistent:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterMeasurementSpotOptimizationVeryConsistent");
                case RadarVelocityParameterMeasurementSpotOptimization.Consistent:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterMeasurementSpotOptimizationConsistent");
                case RadarVelocityParameterMeasurementSpotOptimization.Turbulent:
                    return LanguageMng.Instance.GetString("RadarVelocityParameterMeasurementSpotOptimizationTurbulent");
                case RadarVelocityParameterMeasurementSpotOptimization.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    // Values outside the named members get "?" with no lookup, so a new member
                    // added without a case shows as "?".
                    return "?";
            }
        }
    }
}

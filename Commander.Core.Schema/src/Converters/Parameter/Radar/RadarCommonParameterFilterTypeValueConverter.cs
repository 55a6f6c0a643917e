/*
 * Gives each radar filter type a localized label for MvvmCross bindings: the switch checks the
 * value against eight named filter kinds plus Unknown and returns the text LanguageMng holds for
 * the matching key.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarCommonParameterFilterTypeValueConverter : MvxValueConverter<RadarCommonParameterFilterType, string>
    {
        protected override string Convert(RadarCommonParameterFilterType value, Type targetType, object parameter, CultureInfo culture)
        {
            // The switch matches by enum value, so case order has no effect; each member resolves
            // to its own key, e.g. MedianValue to FilterTypeMedianValue and MediumValue to
            // FilterTypeMediumValue, two distinct texts.
            switch (value)
            {
                case RadarCommonParameterFilterType.MovingAverage:
                    return LanguageMng.Instance.GetString("FilterTypeMovingAverage");
                case RadarCommonParameterFilterType.EliminateSpikes:
                    return LanguageMng.Instance.GetString("FilterTypeEliminateSpikes");
                case RadarCommonParameterFilterType.EliminatePositiveSpikes:
                    return LanguageMng.Instance.GetString("FilterTypeEliminatePositiveSpikes");
                case RadarCommonParameterFilterType.MinimumValue:
                    return LanguageMng.Instance.GetString("FilterTypeMinimumValue");
                case RadarCommonParameterFilterType.MedianValue:
                    return LanguageMng.Instance.GetString("FilterTypeMedianValue");
                case RadarCommonParameterFilterType.MediumValue:
                    return LanguageMng.Instance.GetString("FilterTypeMediumValue");
                case RadarCommonParameterFilterType.EliminateNegativeSpikes:
                    return LanguageMng.Instance.GetString("FilterTypeEliminateNegativeSpikes");
                case RadarCommonParameterFilterType.EliminateAllSpikes:
                    return LanguageMng.Instance.GetString("FilterTypeEliminateAllSpikes");
                case RadarCommonParameterFilterType.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // A value outside the listed members, for instance an out-of-range integer stored
                // in the enum, yields this fixed string rather than a language lookup.
                default:
                    return "?";
            }
        }
    }
}

/*
 * Produces the localized label for how a radar measurement is triggered: on an interval, by a
 * trigger input or over an interface.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarCommonParameterMeasurementTriggerValueConverter : MvxValueConverter<RadarCommonParameterMeasurementTrigger, string>
    {
        protected override string Convert(RadarCommonParameterMeasurementTrigger value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case RadarCommonParameterMeasurementTrigger.Interval:
                    return LanguageMng.Instance.GetString("RadarCommonParameterMeasurementTriggerInterval");
                // The TriggerInput member reads the key
                // RadarCommonParameterMeasurementTriggerInput, not one ending in TriggerInput, so
                // a search for the member name will not find its text key.
                case RadarCommonParameterMeasurementTrigger.TriggerInput:
                    return LanguageMng.Instance.GetString("RadarCommonParameterMeasurementTriggerInput");
                case RadarCommonParameterMeasurementTrigger.Interface:
                    return LanguageMng.Instance.GetString("RadarCommonParameterMeasurementTriggerInterface");
                case RadarCommonParameterMeasurementTrigger.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // Unmatched values return the question mark without a language lookup.
                default:
                    return "?";
            }
        }
    }
}

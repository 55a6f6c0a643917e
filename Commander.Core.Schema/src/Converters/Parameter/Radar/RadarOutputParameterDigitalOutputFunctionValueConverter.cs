/*
 * Produces the display text for the function of a radar digital output, off, limit monitor or
 * impulse output, looked up in the current language.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarOutputParameterDigitalOutputFunctionValueConverter : MvxValueConverter<RadarOutputParameterDigitalOutputFunction, string>
    {
        protected override string Convert(RadarOutputParameterDigitalOutputFunction value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case RadarOutputParameterDigitalOutputFunction.Off:
                    return LanguageMng.Instance.GetString("BaseOff");
                // LimitMonitor and ImpulseOutput read keys prefixed DigitalOutputParameter rather
                // than RadarOutputParameter, so their texts sit under that prefix.
                case RadarOutputParameterDigitalOutputFunction.LimitMonitor:
                    return LanguageMng.Instance.GetString("DigitalOutputParameterFunctionLimitMonitor");
                case RadarOutputParameterDigitalOutputFunction.ImpulseOutput:
                    return LanguageMng.Instance.GetString("DigitalOutputParameterFunctionImpulseOutput");
                case RadarOutputParameterDigitalOutputFunction.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    // Unlisted values return a plain question mark.
                    return "?";
            }
        }
    }
}

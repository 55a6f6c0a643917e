/*
 * Names the quantity the radar analog output carries, discharge or velocity, in the current
 * language for binding to a view.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarOutputParameterAnalogOutputOutputValueValueConverter : MvxValueConverter<RadarOutputParameterAnalogOutputOutputValue, string>
    {
        protected override string Convert(RadarOutputParameterAnalogOutputOutputValue value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // These reuse the general ParamDischarge and ParamVelocity keys, the same ones the
                // sensor database converter reads for its matching types, so their wording stays
                // in step.
                case RadarOutputParameterAnalogOutputOutputValue.Discharge:
                    return LanguageMng.Instance.GetString("ParamDischarge");
                case RadarOutputParameterAnalogOutputOutputValue.Velocity:
                    return LanguageMng.Instance.GetString("ParamVelocity");
                case RadarOutputParameterAnalogOutputOutputValue.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    return "?";
            }
        }
    }
}

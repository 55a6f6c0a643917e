/*
 * Converts the radar analog output status, off, trigger-driven or always on, into localized text
 * for MvvmCross bindings.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarOutputParameterAnalogOutputStatusValueConverter : MvxValueConverter<RadarOutputParameterAnalogOutputStatus, string>
    {
        protected override string Convert(RadarOutputParameterAnalogOutputStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Off shares the BaseOff key; Trigger and AlwaysOn read keys specific to this
                // output status.
                case RadarOutputParameterAnalogOutputStatus.Off:
                    return LanguageMng.Instance.GetString("BaseOff");
                case RadarOutputParameterAnalogOutputStatus.Trigger:
                    return LanguageMng.Instance.GetString("RadarOutputParameterAnalogOutputStatusTrigger");
                case RadarOutputParameterAnalogOutputStatus.AlwaysOn:
                    return LanguageMng.Instance.GetString("RadarOutputParameterAnalogOutputStatusAlwaysOn");
                // Unknown gets the shared ParameterUnknown text, and any other stored value falls
                // back to a literal question mark with no lookup.
                case RadarOutputParameterAnalogOutputStatus.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    return "?";
            }
        }
    }
}

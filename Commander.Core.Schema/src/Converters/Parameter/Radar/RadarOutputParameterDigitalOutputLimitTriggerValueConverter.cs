/*
 * Gives MvvmCross bindings display text for a RadarOutputParameterDigitalOutputLimitTrigger value
 * by switching on the member and returning LanguageMng.Instance.GetString for its key, with "?"
 * for values outside the named members.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarOutputParameterDigitalOutputLimitTriggerValueConverter : MvxValueConverter<RadarOutputParameterDigitalOutputLimitTrigger, string>
    {
        protected override string Convert(RadarOutputParameterDigitalOutputLimitTrigger value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Most keys here are general ones (BaseOff, ParamDischarge, ParamLevel,
                // ParamVelocity, BaseAux); only MultiPointDischarge has a key named after this
                // enum, so editing the other texts changes every place that uses those keys.
                case RadarOutputParameterDigitalOutputLimitTrigger.Off:
                    return LanguageMng.Instance.GetString("BaseOff");
                case RadarOutputParameterDigitalOutputLimitTrigger.Discharge:
                    return LanguageMng.Instance.GetString("ParamDischarge");
                case RadarOutputParameterDigitalOutputLimitTrigger.MultiPointDischarge:
                    return LanguageMng.Instance.GetString("RadarOutputParameterDigitalOutputLimitTriggerMultiPointDischarge");
                case RadarOutputParameterDigitalOutputLimitTrigger.Level:
                    return LanguageMng.Instance.GetString("ParamLevel");
                case RadarOutputParameterDigitalOutputLimitTrigger.Velocity:
                    return LanguageMng.Instance.GetString("ParamVelocity");
                case RadarOutputParameterDigitalOutputLimitTrigger.Aux:
                    return LanguageMng.Instance.GetString("BaseAux");
                // Unknown shares ParameterUnknown with the other converters rather than falling to
                // "?".
                case RadarOutputParameterDigitalOutputLimitTrigger.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    return "?";
            }
        }
    }
}

/*
 * Turns a radar auxiliary status value into display text for MvvmCross bindings by looking up one
 * language key per member through the LanguageMng singleton.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarAux.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarAuxParameterStatusValueConverter : MvxValueConverter<RadarAuxParameterStatus, string>
    {
        protected override string Convert(RadarAuxParameterStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Off and On read the generic BaseOff and BaseOn keys that other converters also
                // use, so editing those texts changes them everywhere.
                case RadarAuxParameterStatus.Off:
                    return LanguageMng.Instance.GetString("BaseOff");
                case RadarAuxParameterStatus.On:
                    return LanguageMng.Instance.GetString("BaseOn");
                case RadarAuxParameterStatus.SelfCheckOff:
                    return LanguageMng.Instance.GetString("BaseAux");
                case RadarAuxParameterStatus.SelfCheckOn:
                    return LanguageMng.Instance.GetString("BaseSelfCheck");
                case RadarAuxParameterStatus.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // Reached for any value without a named case, such as an integer cast to the enum;
                // the question mark is returned as is, without a language lookup.
                default:
                    return "?";
            }
        }
    }
}

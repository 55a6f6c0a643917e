/*
 * Turns a RadarOutputParameterDigitalOutputImpulseWidth member into display text for MvvmCross
 * bindings, switching on the member and fetching its key from LanguageMng.Instance.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarOutputParameterDigitalOutputImpulseWidthValueConverter : MvxValueConverter<RadarOutputParameterDigitalOutputImpulseWidth, string>
    {
        protected override string Convert(RadarOutputParameterDigitalOutputImpulseWidth value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // The keys use a DigitalOutputParameter prefix, not the enum's name, so a search
                // for a key must use that prefix.
                case RadarOutputParameterDigitalOutputImpulseWidth.Width500ms:
                    return LanguageMng.Instance.GetString("DigitalOutputParameterImpulseWidth500ms");
                case RadarOutputParameterDigitalOutputImpulseWidth.Width100ms:
                    return LanguageMng.Instance.GetString("DigitalOutputParameterImpulseWidth100ms");
                case RadarOutputParameterDigitalOutputImpulseWidth.Width30ms:
                    return LanguageMng.Instance.GetString("DigitalOutputParameterImpulseWidth30ms");
                case RadarOutputParameterDigitalOutputImpulseWidth.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    // Values outside the named members, such as an integer cast to the enum, get a
                    // literal "?" with no lookup.
                    return "?";
            }
        }
    }
}

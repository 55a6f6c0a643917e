/*
 * Turns the impulse volume step of a radar digital output into localized text for a bound view,
 * one key per step from Impulse001 through Impulse1000 plus Unknown.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarOutputParameterDigitalOutputImpulseVolumeValueConverter : MvxValueConverter<RadarOutputParameterDigitalOutputImpulseVolume, string>
    {
        protected override string Convert(RadarOutputParameterDigitalOutputImpulseVolume value, Type targetType, object parameter, CultureInfo culture)
        {
            // Members map one to one onto keys that keep the digit suffix, e.g. Impulse01 reads
            // DigitalOutputParameterImpulseVolume01 and Impulse1000 reads
            // DigitalOutputParameterImpulseVolume1000; a new step needs its own case here, or it
            // shows the question mark.
            switch (value)
            {
                case RadarOutputParameterDigitalOutputImpulseVolume.Impulse001:
                    return LanguageMng.Instance.GetString("DigitalOutputParameterImpulseVolume001");
                case RadarOutputParameterDigitalOutputImpulseVolume.Impulse01:
                    return LanguageMng.Instance.GetString("DigitalOutputParameterImpulseVolume01");
                case RadarOutputParameterDigitalOutputImpulseVolume.Impulse1:
                    return LanguageMng.Instance.GetString("DigitalOutputParameterImpulseVolume1");
                case RadarOutputParameterDigitalOutputImpulseVolume.Impulse10:
                    return LanguageMng.Instance.GetString("DigitalOutputParameterImpulseVolume10");
                case RadarOutputParameterDigitalOutputImpulseVolume.Impulse100:
                    return LanguageMng.Instance.GetString("DigitalOutputParameterImpulseVolume100");
                case RadarOutputParameterDigitalOutputImpulseVolume.Impulse1000:
                    return LanguageMng.Instance.GetString("DigitalOutputParameterImpulseVolume1000");
                // Unknown reads the shared ParameterUnknown key.
                case RadarOutputParameterDigitalOutputImpulseVolume.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    // Values without a case, including any enum member not listed above, return
                    // the literal question mark.
                    return "?";
            }
        }
    }
}

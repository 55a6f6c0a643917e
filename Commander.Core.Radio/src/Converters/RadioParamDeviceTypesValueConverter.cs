/*
 * Turns a RadioParamDeviceTypes value into localized display text through LanguageMng, with one
 * resource key per case; the lookup runs on every call, so the text follows the language current
 * at that moment.
 */
using System;
using System.Globalization;
using System.Text;
using Commander.Core.Lng;
using Commander.Core.Radio.Helpers.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Radio.Converters
{
    public class RadioParamDeviceTypesValueConverter : MvxValueConverter<RadioParamDeviceTypes, String>
    {
        protected override string Convert(RadioParamDeviceTypes value, Type targetType, Object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case RadioParamDeviceTypes.Gateway:
                    return LanguageMng.Instance.GetString("RadioParamDeviceTypesGateway");

                case RadioParamDeviceTypes.Router:
                    return LanguageMng.Instance.GetString("RadioParamDeviceTypesRouter");

                case RadioParamDeviceTypes.EndDevice:
                    return LanguageMng.Instance.GetString("RadioParamDeviceTypesEndDevice");

                // Any other value shows as an empty string.
                default:
                    return "";
            }
        }
    }
}

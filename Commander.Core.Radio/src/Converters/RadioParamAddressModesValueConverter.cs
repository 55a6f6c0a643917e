/*
 * Turns a RadioParamAddressModes value into display text, looked up by resource key in
 * LanguageMng, for MvvmCross bindings; no ConvertBack is defined here. The lookup runs on every
 * call, so the text follows whatever language is current when the binding refreshes.
 */
using System;
using System.Globalization;
using System.Text;
using Commander.Core.Lng;
using Commander.Core.Radio.Helpers.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Radio.Converters
{
    public class RadioParamAddressModesValueConverter : MvxValueConverter<RadioParamAddressModes, String>
    {
        protected override string Convert(RadioParamAddressModes value, Type targetType, Object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case RadioParamAddressModes.NoAddressing:
                    return LanguageMng.Instance.GetString("RadioParamAddressModeNoAddressing");

                case RadioParamAddressModes.UseAddressing:
                    return LanguageMng.Instance.GetString("RadioParamAddressModeUseAddressing");

                case RadioParamAddressModes.OneByteAddressing:
                    return LanguageMng.Instance.GetString("RadioParamAddressModeOneByteAddressing");

                case RadioParamAddressModes.FourByteAddressing:
                    return LanguageMng.Instance.GetString("RadioParamAddressModeFourByteAddressing");

                // Values without a case show as an empty string, not as a key or a number.
                default:
                    return "";
            }
        }
    }
}

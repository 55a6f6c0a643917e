/*
 * Supplies display text for an OutputSettingsParameterParityStopBits value to MvvmCross bindings
 * by switching on the member and returning LanguageMng.Instance.GetString for its key, with "?"
 * for values outside the named members.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.OutputSettings
{
    public class OutputSettingsParameterParityStopBitsValueConverter : MvxValueConverter<OutputSettingsParameterParityStopBits, string>
    {
        protected override string Convert(OutputSettingsParameterParityStopBits value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // These four keys carry a Connection prefix instead of the enum's name, so a
                // search for them must use that prefix.
                case OutputSettingsParameterParityStopBits.NoParityOneStopBit:
                    return LanguageMng.Instance.GetString("ConnectionNoParityOneStopBit");
                case OutputSettingsParameterParityStopBits.NoParityTwoStopBits:
                    return LanguageMng.Instance.GetString("ConnectionNoParityTwoStopBits");
                case OutputSettingsParameterParityStopBits.EvenParityOneStopBit:
                    return LanguageMng.Instance.GetString("ConnectionEvenParityOneStopBit");
                case OutputSettingsParameterParityStopBits.OddParityOneStopBit:
                    return LanguageMng.Instance.GetString("ConnectionOddParityOneStopBit");
                case OutputSettingsParameterParityStopBits.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    // No lookup happens here; the "?" is the same in every language.
                    return "?";
            }
        }
    }
}

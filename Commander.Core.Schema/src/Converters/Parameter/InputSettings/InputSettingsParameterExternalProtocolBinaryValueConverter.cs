/*
 * Gives localized text for the external protocol binary setting, with cases only for Off and
 * Unknown; every other value displays as a question mark.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.InputSettings.Constants;
using MvvmCross.Converters;
using System;

namespace Commander.Core.Schema.Converters.Parameter.InputSettings
{
    public class InputSettingsParameterExternalProtocolBinaryValueConverter : MvxValueConverter<InputSettingsParameterExternalProtocolBinary, String>
    {
        protected override String Convert(InputSettingsParameterExternalProtocolBinary value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case InputSettingsParameterExternalProtocolBinary.Off:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.BaseOff));

                case InputSettingsParameterExternalProtocolBinary.Unknown:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.ParameterUnknown));

                // Any value besides Off and Unknown reaches this branch, so a new enum member
                // needs a case above to get readable text.
                default:
                    return "?";
            }
        }
    }
}

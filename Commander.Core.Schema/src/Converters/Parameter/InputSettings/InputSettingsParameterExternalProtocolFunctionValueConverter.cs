/*
 * Converts the external protocol function setting into localized text for bindings, covering Off,
 * Position, Separator and Unknown and returning a question mark for anything else.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.InputSettings.Constants;
using MvvmCross.Converters;
using System;

namespace Commander.Core.Schema.Converters.Parameter.InputSettings
{
    public class InputSettingsParameterExternalProtocolFunctionValueConverter : MvxValueConverter<InputSettingsParameterExternalProtocolFunction, String>
    {
        protected override String Convert(InputSettingsParameterExternalProtocolFunction value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case InputSettingsParameterExternalProtocolFunction.Off:
                    // Off reuses the shared BaseOff text, and Position and Separator use base keys
                    // too, so their wording matches wherever else those base keys are used.
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.BaseOff));

                case InputSettingsParameterExternalProtocolFunction.Position:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.BasePosition));

                case InputSettingsParameterExternalProtocolFunction.Separator:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.BaseSeparator));

                case InputSettingsParameterExternalProtocolFunction.Unknown:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.ParameterUnknown));

                // Unmatched values end here.
                default:
                    return "?";
            }
        }
    }
}

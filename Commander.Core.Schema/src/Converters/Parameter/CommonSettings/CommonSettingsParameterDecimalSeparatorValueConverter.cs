/*
 * Turns a decimal separator setting into display text for MvvmCross bindings, putting the actual
 * separator character into a localized template so the label shows the symbol itself. Unknown gets
 * the shared unknown text, and any value with no case gets a question mark.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using MvvmCross.Converters;
using System;

namespace Commander.Core.Schema.Converters.Parameter.CommonSettings
{
    public class CommonSettingsParameterDecimalSeparatorValueConverter : MvxValueConverter<CommonSettingsParameterDecimalSeparator, String>
    {
        protected override String Convert(CommonSettingsParameterDecimalSeparator value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case CommonSettingsParameterDecimalSeparator.Comma:
                    // The localized text is used as a format string with the comma as argument 0,
                    // so the comma appears only if that text contains {0}; the dot case below
                    // works the same way.
                    return String.Format(LanguageMng.Instance.GetString(nameof(LanguageMng.LS.BaseSeparatorComma)), ",");

                case CommonSettingsParameterDecimalSeparator.Dot:
                    return String.Format(LanguageMng.Instance.GetString(nameof(LanguageMng.LS.BaseSeparatorPoint)), ".");

                case CommonSettingsParameterDecimalSeparator.Unknown:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.ParameterUnknown));

                default:
                    return "?";
            }
        }
    }
}

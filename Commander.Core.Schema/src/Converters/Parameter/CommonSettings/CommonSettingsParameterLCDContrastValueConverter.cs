/*
 * Gives the LCD contrast setting a localized label for MvvmCross bindings, with one language key
 * per contrast level. Unknown shares the generic unknown text used by the other parameter
 * converters here.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using MvvmCross.Converters;
using System;

namespace Commander.Core.Schema.Converters.Parameter.CommonSettings
{
    public class CommonSettingsParameterLCDContrastValueConverter : MvxValueConverter<CommonSettingsParameterLCDContrast, String>
    {
        protected override String Convert(CommonSettingsParameterLCDContrast value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                // Keys come from nameof, so the string passed is the member's own name, for
                // example "BaseWeak"; renaming a LanguageMng.LS member changes the key and the
                // lookup together.
                case CommonSettingsParameterLCDContrast.Weak:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.BaseWeak));

                case CommonSettingsParameterLCDContrast.Low:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.BaseLow));

                case CommonSettingsParameterLCDContrast.Medium:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.BaseMedium));

                case CommonSettingsParameterLCDContrast.High:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.BaseHigh));

                case CommonSettingsParameterLCDContrast.Unknown:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.ParameterUnknown));

                // Fallback for values no case covers.
                default:
                    return "?";
            }
        }
    }
}

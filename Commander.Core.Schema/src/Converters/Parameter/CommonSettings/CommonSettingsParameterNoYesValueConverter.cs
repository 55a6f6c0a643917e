/*
 * Shows the no/yes setting as localized text. No and Yes use keys specific to common settings
 * rather than shared base keys, Unknown uses the generic unknown key, and anything else yields a
 * question mark.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using MvvmCross.Converters;
using System;

namespace Commander.Core.Schema.Converters.Parameter.CommonSettings
{
    public class CommonSettingsParameterNoYesValueConverter : MvxValueConverter<CommonSettingsParameterNoYes, String>
    {
        /// <summary>
        /// Nothing here depends on targetType, parameter or culture; only value chooses the result.
        /// </summary>
        protected override String Convert(CommonSettingsParameterNoYes value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case CommonSettingsParameterNoYes.No:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.CommonSettingsParameterNo));

                case CommonSettingsParameterNoYes.Yes:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.CommonSettingsParameterYes));

                case CommonSettingsParameterNoYes.Unknown:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.ParameterUnknown));

                default:
                    return "?";
            }
        }
    }
}

/*
 * Maps the supply setting to localized display text. Switched, AlwaysOn and AlwaysOff each have a
 * key with the CommonSettingsParameterSupply prefix, Unknown uses the shared unknown key, and the
 * default branch returns a question mark.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using MvvmCross.Converters;
using System;

namespace Commander.Core.Schema.Converters.Parameter.CommonSettings
{
    public class CommonSettingsParameterSupplyValueConverter : MvxValueConverter<CommonSettingsParameterSupply, String>
    {
        /// <summary>
        /// Each call reads the text through LanguageMng.Instance at that moment rather than caching
        /// it in the converter.
        /// </summary>
        protected override String Convert(CommonSettingsParameterSupply value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case CommonSettingsParameterSupply.Switched:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.CommonSettingsParameterSupplySwitched));

                case CommonSettingsParameterSupply.AlwaysOn:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.CommonSettingsParameterSupplyAlwaysOn));

                case CommonSettingsParameterSupply.AlwaysOff:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.CommonSettingsParameterSupplyAlwaysOff));

                case CommonSettingsParameterSupply.Unknown:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.ParameterUnknown));

                default:
                    return "?";
            }
        }
    }
}

/*
 * Gives the text for a ModemSettingsParameterConfigOperatorSelect value in a binding, covering
 * Auto, Home, PreferHome and Unknown. Each string comes from LanguageMng.Instance by key, and the
 * converter parameter is not read.
 */
namespace Commander.Core.Schema.Converters.Parameter.ModemSettings
{
    using System;
    using System.Globalization;
    using Helper.Parameter.ModemSettings.Constants;
    using Lng;
    using MvvmCross.Converters;

    public class ModemSettingsParameterConfigOperatorSelectValueConverter : MvxValueConverter<ModemSettingsParameterConfigOperatorSelect, string>
    {
        protected override string Convert(ModemSettingsParameterConfigOperatorSelect value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Auto shares the BaseAutomatic key with TypeAuto in the network-type converter.
                case ModemSettingsParameterConfigOperatorSelect.Auto:
                    return LanguageMng.Instance.GetString("BaseAutomatic");
                case ModemSettingsParameterConfigOperatorSelect.Home:
                    return LanguageMng.Instance.GetString("ModemSettingsParameterConfigOperatorSelectHome");
                case ModemSettingsParameterConfigOperatorSelect.PreferHome:
                    return LanguageMng.Instance.GetString("ModemSettingsParameterConfigOperatorSelectPreferHome");
                case ModemSettingsParameterConfigOperatorSelect.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // Any other value shows the placeholder "?".
                default:
                    return "?";
            }
        }
    }
}

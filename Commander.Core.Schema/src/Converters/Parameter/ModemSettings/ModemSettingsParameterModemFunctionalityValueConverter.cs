/*
 * Converts a ModemSettingsParameterModemFunctionality value into the text a binding shows. Off and
 * On use the shared BaseOff and BaseOn keys, and ModemOnly and EthernetOnly have
 * ModemFunctionality keys. Unknown uses ParameterUnknown, and every string is fetched from
 * LanguageMng.Instance.
 */
namespace Commander.Core.Schema.Converters.Parameter.ModemSettings
{
    using System;
    using System.Globalization;
    using Helper.Parameter.ModemSettings.Constants;
    using Lng;
    using MvvmCross.Converters;

    public class ModemSettingsParameterModemFunctionalityValueConverter : MvxValueConverter<ModemSettingsParameterModemFunctionality, string>
    {
        protected override string Convert(ModemSettingsParameterModemFunctionality value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case ModemSettingsParameterModemFunctionality.Off:
                    return LanguageMng.Instance.GetString("BaseOff");
                case ModemSettingsParameterModemFunctionality.On:
                    return LanguageMng.Instance.GetString("BaseOn");
                // These keys omit the ModemSettingsParameter prefix that the enum name carries, so
                // searching the language entries by enum name will not find them.
                case ModemSettingsParameterModemFunctionality.ModemOnly:
                    return LanguageMng.Instance.GetString("ModemFunctionalityModemOnly");
                case ModemSettingsParameterModemFunctionality.EthernetOnly:
                    return LanguageMng.Instance.GetString("ModemFunctionalityEthernetOnly");
                case ModemSettingsParameterModemFunctionality.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // Values outside the listed cases return "?".
                default:
                    return "?";
            }
        }
    }
}

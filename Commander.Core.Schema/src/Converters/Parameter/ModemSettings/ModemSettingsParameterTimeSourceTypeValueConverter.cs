/*
 * Maps the modem's time source setting, a ModemSettingsParameterTimeSourceType value, to display
 * text for a binding. Off uses BaseOff, the Provider, Satellite and NTP sources use
 * ModemTimeSourceType keys, and Unknown uses ParameterUnknown. Each string is looked up in
 * LanguageMng.Instance.
 */
namespace Commander.Core.Schema.Converters.Parameter.ModemSettings
{
    using System;
    using System.Globalization;
    using Helper.Parameter.ModemSettings.Constants;
    using Lng;
    using MvvmCross.Converters;

    public class ModemSettingsParameterTimeSourceTypeValueConverter : MvxValueConverter<ModemSettingsParameterTimeSourceType, string>
    {
        protected override string Convert(ModemSettingsParameterTimeSourceType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case ModemSettingsParameterTimeSourceType.Off:
                    return LanguageMng.Instance.GetString("BaseOff");
                // As in the modem functionality converter, the source keys use a shorter prefix
                // than the enum name.
                case ModemSettingsParameterTimeSourceType.Provider:
                    return LanguageMng.Instance.GetString("ModemTimeSourceTypeProvider");
                case ModemSettingsParameterTimeSourceType.Satellite:
                    return LanguageMng.Instance.GetString("ModemTimeSourceTypeSatellite");
                case ModemSettingsParameterTimeSourceType.NTP:
                    return LanguageMng.Instance.GetString("ModemTimeSourceTypeNTP");
                case ModemSettingsParameterTimeSourceType.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // Unlisted values return "?".
                default:
                    return "?";
            }
        }
    }
}

/*
 * Gives the display text for a ModemSettingsParameterAccess value. Modem and Ethernet access use
 * the shared BaseModem and BaseEthernet keys in LanguageMng.Instance, and Unknown uses
 * ParameterUnknown.
 */
namespace Commander.Core.Schema.Converters.Parameter.ModemSettings
{
    using System;
    using System.Globalization;
    using Helper.Parameter.ModemSettings.Constants;
    using Lng;
    using MvvmCross.Converters;

    public class ModemSettingsParameterAccessValueConverter : MvxValueConverter<ModemSettingsParameterAccess, string>
    {
        protected override string Convert(ModemSettingsParameterAccess value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case ModemSettingsParameterAccess.Modem:
                    return LanguageMng.Instance.GetString("BaseModem");
                case ModemSettingsParameterAccess.Ethernet:
                    return LanguageMng.Instance.GetString("BaseEthernet");
                case ModemSettingsParameterAccess.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // Values not named in the switch produce "?", so a raw enum value with no case
                // still shows something.
                default:
                    return "?";
            }
        }
    }
}

/*
 * Converts the configured network type, a ModemSettingsParameterConfigNetType value, into display
 * text for a binding. Each case looks up a key in LanguageMng.Instance. TypeAuto shares
 * BaseAutomatic, the 2G, 3G, 4G and TypeAutoUSCA choices have their own
 * ModemSettingsParameterConfigNetType keys, and Unknown uses ParameterUnknown.
 */
namespace Commander.Core.Schema.Converters.Parameter.ModemSettings
{
    using System;
    using System.Globalization;
    using Helper.Parameter.ModemSettings.Constants;
    using Lng;
    using MvvmCross.Converters;

    public class ModemSettingsParameterConfigNetTypeValueConverter : MvxValueConverter<ModemSettingsParameterConfigNetType, string>
    {
        protected override string Convert(ModemSettingsParameterConfigNetType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // TypeAuto uses the general BaseAutomatic key, so it shows the same text as Auto
                // in the operator-select converter.
                case ModemSettingsParameterConfigNetType.TypeAuto:
                    return LanguageMng.Instance.GetString("BaseAutomatic");
                case ModemSettingsParameterConfigNetType.Type3G:
                    return LanguageMng.Instance.GetString("ModemSettingsParameterConfigNetType3G");
                case ModemSettingsParameterConfigNetType.Type2G:
                    return LanguageMng.Instance.GetString("ModemSettingsParameterConfigNetType2G");
                case ModemSettingsParameterConfigNetType.Type4G:
                    return LanguageMng.Instance.GetString("ModemSettingsParameterConfigNetType4G");
                case ModemSettingsParameterConfigNetType.TypeAutoUSCA:
                    return LanguageMng.Instance.GetString("ModemSettingsParameterConfigNetTypeAutoUSCA");
                case ModemSettingsParameterConfigNetType.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // Unlisted values return "?".
                default:
                    return "?";
            }
        }
    }
}

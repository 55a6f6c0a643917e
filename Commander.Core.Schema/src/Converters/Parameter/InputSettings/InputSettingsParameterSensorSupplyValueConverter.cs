/*
 * Turns the sensor supply choice for an input into localized text for bound views. Off uses the
 * shared off key, the three supply variants use their own keys, Unknown uses the common unknown
 * key, and other values show a question mark.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.InputSettings.Constants;
using MvvmCross.Converters;
using System;

namespace Commander.Core.Schema.Converters.Parameter.InputSettings
{
    public class InputSettingsParameterSensorSupplyValueConverter : MvxValueConverter<InputSettingsParameterSensorSupply, String>
    {
        protected override String Convert(InputSettingsParameterSensorSupply value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case InputSettingsParameterSensorSupply.Off:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.BaseOff));

                case InputSettingsParameterSensorSupply.SupplySW2:
                    // The key names spell "InpuSettings" as they stand, and nameof compiles only
                    // if LanguageMng.LS has members with exactly these names.
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.InpuSettingsLabelSensorSupplySW2));

                case InputSettingsParameterSensorSupply.Supply12V_14V:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.InpuSettingsLabelSensorSupply12V14V));

                case InputSettingsParameterSensorSupply.Supply12V_14V_SW2:
                    // The combined choice has its own key rather than joining the texts of the two
                    // single choices.
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.InpuSettingsLabelSensorSupply12V14VSW2));

                case InputSettingsParameterSensorSupply.Unknown:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.ParameterUnknown));

                default:
                    return "?";
            }
        }
    }
}

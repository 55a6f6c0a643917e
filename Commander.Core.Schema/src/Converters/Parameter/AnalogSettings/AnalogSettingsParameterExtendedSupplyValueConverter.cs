/*
 * Gives the extended supply setting a localized label by mapping each enum member to a resource
 * key through the language manager; unmatched values become "?".
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Schema.Converters.Parameter.AnalogSettings
{
    public class AnalogSettingsParameterExtendedSupplyValueConverter : MvxValueConverter<AnalogSettingsParameterExtendedSupplies, string>
    {
        #region Protected

        protected override string Convert(AnalogSettingsParameterExtendedSupplies value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Off reuses the generic BaseOff key instead of a supply-specific one.
                case AnalogSettingsParameterExtendedSupplies.Off:

                    return LanguageMng.Instance.GetString("BaseOff");

                // The remaining keys are AnalogSettingsParameterExtendedSupply plus the member
                // name, e.g. U12V looks up AnalogSettingsParameterExtendedSupplyU12V.
                case AnalogSettingsParameterExtendedSupplies.U2_5V:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterExtendedSupplyU2_5V");

                case AnalogSettingsParameterExtendedSupplies.I0_5mA:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterExtendedSupplyI0_5mA");

                // The combined member has its own case and key, so its text is never assembled
                // from the U2_5V and I0_5mA labels.
                case AnalogSettingsParameterExtendedSupplies.U2_5V_I0_5mA:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterExtendedSupplyU2_5V_I0_5mA");

                case AnalogSettingsParameterExtendedSupplies.U12V:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterExtendedSupplyU12V");

                case AnalogSettingsParameterExtendedSupplies.U14V:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterExtendedSupplyU14V");

                case AnalogSettingsParameterExtendedSupplies.Unknown:

                    return LanguageMng.Instance.GetString("ParameterUnknown");

                // Unknown maps to the shared ParameterUnknown text.
                default:

                    // Any value without a case, such as an out-of-range cast, shows as the literal
                    // "?".
                    return "?";
            }
        }

        #endregion
    }
}

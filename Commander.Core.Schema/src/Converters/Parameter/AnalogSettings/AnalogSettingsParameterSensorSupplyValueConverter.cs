/*
 * Produces the localized label for the sensor supply mode by switching on the enum and fetching
 * one resource key per member from the language manager. Off and Unknown use shared keys; the
 * other members use supply-specific keys.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Schema.Converters.Parameter.AnalogSettings
{
    public class AnalogSettingsParameterSensorSupplyValueConverter : MvxValueConverter<AnalogSettingsParameterSensorSupplies, string>
    {
        #region Protected

        protected override string Convert(AnalogSettingsParameterSensorSupplies value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Off shares the BaseOff key used across the converters.
                case AnalogSettingsParameterSensorSupplies.Off:

                    return LanguageMng.Instance.GetString("BaseOff");

                case AnalogSettingsParameterSensorSupplies.Switched:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterSensorSupplySwitched");

                case AnalogSettingsParameterSensorSupplies.AlwaysOn:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterSensorSupplyAlwaysOn");

                // Here the key drops the underscore in the member name: Switched_5V looks up
                // AnalogSettingsParameterSensorSupplySwitched5V, so keys cannot be derived by
                // appending the member name unchanged.
                case AnalogSettingsParameterSensorSupplies.Switched_5V:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterSensorSupplySwitched5V");

                case AnalogSettingsParameterSensorSupplies.Switched_12V:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterSensorSupplySwitched12V");

                case AnalogSettingsParameterSensorSupplies.AlwaysOn_5V:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterSensorSupplyAlwaysOn5V");

                // Same rule as above: AlwaysOn_12V looks up
                // AnalogSettingsParameterSensorSupplyAlwaysOn12V.
                case AnalogSettingsParameterSensorSupplies.AlwaysOn_12V:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterSensorSupplyAlwaysOn12V");

                // Unknown maps to the shared ParameterUnknown text.
                case AnalogSettingsParameterSensorSupplies.Unknown:

                    return LanguageMng.Instance.GetString("ParameterUnknown");

                default:

                    // Fallback for values with no case; the literal is not localized.
                    return "?";
            }
        }

        #endregion
    }
}

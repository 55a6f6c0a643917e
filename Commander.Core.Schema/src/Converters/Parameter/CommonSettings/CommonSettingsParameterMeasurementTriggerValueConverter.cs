/*
 * Converts the measurement trigger setting to localized text for bound views. Interval, Trigger,
 * SDI12RS485 and All each have a dedicated key with the CommonSettingsParameterMeasurementTrigger
 * prefix. Unknown reuses the generic key, and every other value shows a question mark.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using MvvmCross.Converters;
using System;

namespace Commander.Core.Schema.Converters.Parameter.CommonSettings
{
    public class CommonSettingsParameterMeasurementTriggerValueConverter : MvxValueConverter<CommonSettingsParameterMeasurementTriggers, String>
    {
        protected override String Convert(CommonSettingsParameterMeasurementTriggers value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case CommonSettingsParameterMeasurementTriggers.Interval:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.CommonSettingsParameterMeasurementTriggerInterval));

                case CommonSettingsParameterMeasurementTriggers.Trigger:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.CommonSettingsParameterMeasurementTriggerTrigger));

                case CommonSettingsParameterMeasurementTriggers.SDI12RS485:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.CommonSettingsParameterMeasurementTriggerSDI12RS485));

                case CommonSettingsParameterMeasurementTriggers.All:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.CommonSettingsParameterMeasurementTriggerAll));

                case CommonSettingsParameterMeasurementTriggers.Unknown:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.ParameterUnknown));

                // The switch compares exact values, so any combination or undefined number ends up
                // here and is shown as a question mark.
                default:
                    return "?";
            }
        }
    }
}

/*
 * Maps each ADC sampling-rate member to its localized label, with one resource key per rate,
 * looked up through LanguageMng.Instance.GetString; MvvmCross hands the returned string to the
 * bound view.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Schema.Converters.Parameter.AnalogSettings
{
    /// <summary>
    /// Holds no fields; every call asks the language manager singleton again, so nothing is cached
    /// in the converter.
    /// </summary>
    public class AnalogSettingsParameterADCRateValueConverter : MvxValueConverter<AnalogSettingsParameterADCRates, string>
    {
        #region Protected

        protected override string Convert(AnalogSettingsParameterADCRates value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Each case pairs one rate with one key, e.g. Frequency_62Hz looks up
                // AnalogSettingsParameterADCRate62Hz; a new enum member without its own case and
                // key would show as "?".
                case AnalogSettingsParameterADCRates.Frequency_2Hz:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterADCRate2Hz");

                case AnalogSettingsParameterADCRates.Frequency_3Hz:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterADCRate3Hz");

                case AnalogSettingsParameterADCRates.Frequency_5Hz:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterADCRate5Hz");

                case AnalogSettingsParameterADCRates.Frequency_8Hz:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterADCRate8Hz");

                case AnalogSettingsParameterADCRates.Frequency_25Hz:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterADCRate25Hz");

                case AnalogSettingsParameterADCRates.Frequency_62Hz:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterADCRate62Hz");

                case AnalogSettingsParameterADCRates.Frequency_125Hz:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterADCRate125Hz");

                case AnalogSettingsParameterADCRates.Frequency_250Hz:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterADCRate250Hz");

                case AnalogSettingsParameterADCRates.Unknown:

                    // Unknown gets the common ParameterUnknown text that every converter in this
                    // set uses.
                    return LanguageMng.Instance.GetString("ParameterUnknown");

                default:

                    // Catches any value with no case, for example a number outside the enum's
                    // defined range that was cast to it.
                    return "?";
            }
        }

        #endregion
    }
}

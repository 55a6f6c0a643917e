/*
 * Turns an ADC filter setting into display text by switching on the enum value and looking up a
 * fixed resource key through the language manager singleton. Only Convert is overridden, so the
 * converter works in one direction, from AnalogSettingsParameterADCFilters to string.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Schema.Converters.Parameter.AnalogSettings
{
    public class AnalogSettingsParameterADCFilterValueConverter : MvxValueConverter<AnalogSettingsParameterADCFilters, string>
    {
        #region Protected

        protected override string Convert(AnalogSettingsParameterADCFilters value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case AnalogSettingsParameterADCFilters.Off:

                    // Off uses the shared BaseOff key, the same one the other Off-capable
                    // converters use, not a filter-specific key.
                    return LanguageMng.Instance.GetString("BaseOff");

                case AnalogSettingsParameterADCFilters.MinimumOf3:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterADCFilterMinimumOf3");

                case AnalogSettingsParameterADCFilters.MediumOf3:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterADCFilterMediumOf3");

                case AnalogSettingsParameterADCFilters.MeanOf3:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterADCFilterMeanOf3");

                case AnalogSettingsParameterADCFilters.Unknown:

                    // Unknown is a named member, so it gets the shared ParameterUnknown text
                    // rather than the fallback below.
                    return LanguageMng.Instance.GetString("ParameterUnknown");

                default:

                    // Reached only by values outside the named members, such as an integer cast to
                    // the enum; the question mark is a literal and is not localized.
                    return "?";
            }
        }

        #endregion
    }
}

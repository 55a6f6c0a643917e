/*
 * Gives bindings display text for an OutputSettingsParameterDigitalOutputOutput value. The
 * MvvmCross base class calls this typed Convert override when converting toward the view, and the
 * override switches on the member and returns LanguageMng.Instance.GetString for its key.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.OutputSettings
{
    public class OutputSettingsParameterDigitalOutputOutputValueConverter : MvxValueConverter<OutputSettingsParameterDigitalOutputOutput, string>
    {
        protected override string Convert(OutputSettingsParameterDigitalOutputOutput value, Type targetType, object parameter,
            CultureInfo culture)
        {
            switch (value)
            {
                case OutputSettingsParameterDigitalOutputOutput.MeasurementValue:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterDigitalOutputOutputMeasurementValue");
                case OutputSettingsParameterDigitalOutputOutput.StatisticValue:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterDigitalOutputOutputStatisticValue");
                case OutputSettingsParameterDigitalOutputOutput.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // Any value not named above, such as an integer cast to the enum, lands here and
                // gets a literal "?" with no lookup.
                default:
                    return "?";
            }
        }
    }
}

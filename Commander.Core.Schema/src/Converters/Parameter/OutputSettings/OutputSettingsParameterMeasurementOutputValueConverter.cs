/*
 * Turns an OutputSettingsParameterMeasurementOutput member into display text for MvvmCross
 * bindings. The typed Convert override switches over nine named members plus Unknown and looks
 * each key up through LanguageMng.Instance; anything else falls to a literal "?".
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.OutputSettings
{
    public class OutputSettingsParameterMeasurementOutputValueConverter : MvxValueConverter<OutputSettingsParameterMeasurementOutput, string>
    {
        /// <summary>
        /// The MvvmCross base class calls this with value already typed; targetType, parameter and
        /// culture play no part in the result.
        /// </summary>
        protected override string Convert(OutputSettingsParameterMeasurementOutput value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Off uses the shared BaseOff key rather than one named after this enum, so its
                // text follows every other converter that shows BaseOff.
                case OutputSettingsParameterMeasurementOutput.Off:
                    return LanguageMng.Instance.GetString("BaseOff");
                // Each remaining member has a key formed from the enum name plus the member name,
                // e.g. PositiveTRIGSlope reads
                // OutputSettingsParameterMeasurementOutputPositiveTRIGSlope; the keys are literal
                // strings, so renaming a member does not change them.
                case OutputSettingsParameterMeasurementOutput.JustPerCommand:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterMeasurementOutputJustPerCommand");
                case OutputSettingsParameterMeasurementOutput.MeasuredAutomatic:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterMeasurementOutputMeasuredAutomatic");
                case OutputSettingsParameterMeasurementOutput.StorageAutomatic:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterMeasurementOutputStorageAutomatic");
                case OutputSettingsParameterMeasurementOutput.AfterMeasurement:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterMeasurementOutputAfterMeasurement");
                case OutputSettingsParameterMeasurementOutput.PositiveTRIGSlope:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterMeasurementOutputPositiveTRIGSlope");
                case OutputSettingsParameterMeasurementOutput.MeasuredValuesPush:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterMeasurementOutputMeasuredValuesPush");
                case OutputSettingsParameterMeasurementOutput.StorageValuesPush:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterMeasurementOutputStorageValuesPush");
                case OutputSettingsParameterMeasurementOutput.StatisticPush:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterMeasurementOutputStatisticPush");
                case OutputSettingsParameterMeasurementOutput.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    return "?";
            }
        }
    }
}

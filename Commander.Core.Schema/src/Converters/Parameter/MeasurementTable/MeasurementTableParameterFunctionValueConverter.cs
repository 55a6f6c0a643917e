/*
 * Gives the display text for a MeasurementTableParameterFunctions value in an MvvmCross binding.
 * Convert switches on the value and looks up a string from LanguageMng.Instance. Off, Minimum and
 * Maximum use shared Base keys, the remaining functions use MeasurementParameterFunction keys, and
 * Unknown uses ParameterUnknown.
 */
namespace Commander.Core.Schema.Converters.Parameter.MeasurementTable
{
    using System;
    using System.Globalization;
    using Helper.Parameter.MeasurementTable.Constants;
    using Lng;
    using MvvmCross.Converters;

    public class MeasurementTableParameterFunctionValueConverter : MvxValueConverter<MeasurementTableParameterFunctions, string>
    {
        protected override string Convert(MeasurementTableParameterFunctions value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Off reuses the BaseOff key that several other converters here use for their Off
                // members, so they all show the same string.
                case MeasurementTableParameterFunctions.Off:
                    return LanguageMng.Instance.GetString("BaseOff");
                case MeasurementTableParameterFunctions.Actual:
                    return LanguageMng.Instance.GetString("MeasurementParameterFunctionActual");
                case MeasurementTableParameterFunctions.MeanValue:
                    return LanguageMng.Instance.GetString("MeasurementParameterFunctionMeanValue");
                // Minimum and Maximum use the shared BaseMinimum and BaseMaximum keys instead of
                // measurement-specific ones.
                case MeasurementTableParameterFunctions.Minimum:
                    return LanguageMng.Instance.GetString("BaseMinimum");
                case MeasurementTableParameterFunctions.Maximum:
                    return LanguageMng.Instance.GetString("BaseMaximum");
                case MeasurementTableParameterFunctions.Sum:
                    return LanguageMng.Instance.GetString("MeasurementParameterFunctionSum");
                case MeasurementTableParameterFunctions.Intensity:
                    return LanguageMng.Instance.GetString("MeasurementParameterFunctionIntensity");
                case MeasurementTableParameterFunctions.Difference:
                    return LanguageMng.Instance.GetString("MeasurementParameterFunctionDifference");
                // Each custom function has its own key, so the two labels can be set
                // independently.
                case MeasurementTableParameterFunctions.Custom1:
                    return LanguageMng.Instance.GetString("MeasurementParameterFunctionCustom1");
                case MeasurementTableParameterFunctions.Custom2:
                    return LanguageMng.Instance.GetString("MeasurementParameterFunctionCustom2");
                case MeasurementTableParameterFunctions.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // A value that matches none of the cases returns "?" without touching the language
                // manager.
                default:
                    return "?";
            }
        }
    }
}

/*
 * Converts a MeasurementTableParameterLimitViolations value into the text a binding shows. Only
 * the GreaterThan and LessThan directions are handled, each through a LanguageMng.Instance lookup.
 */
namespace Commander.Core.Schema.Converters.Parameter.MeasurementTable
{
    using System;
    using System.Globalization;
    using Helper.Parameter.MeasurementTable.Constants;
    using Lng;
    using MvvmCross.Converters;

    public class MeasurementTableParameterLimitViolationValueConverter : MvxValueConverter<MeasurementTableParameterLimitViolations, string>
    {
        protected override string Convert(MeasurementTableParameterLimitViolations value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case MeasurementTableParameterLimitViolations.GreaterThan:
                    return LanguageMng.Instance.GetString("MeasurementTableLimitViolationGreaterThan");
                case MeasurementTableParameterLimitViolations.LessThan:
                    return LanguageMng.Instance.GetString("MeasurementTableLimitViolationLessThan");
                // Unlike most converters here, this one has no Unknown case, so every value other
                // than the two directions returns "?".
                default:
                    return "?";
            }
        }
    }
}

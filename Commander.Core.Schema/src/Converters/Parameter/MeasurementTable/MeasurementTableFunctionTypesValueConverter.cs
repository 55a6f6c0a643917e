/*
 * Turns a MeasurementTableFunctionTypes value into the text an MvvmCross binding shows for it. The
 * single Convert override switches on the value. For each of the eleven cases, it fetches a string
 * from LanguageMng.Instance by a key made of "MeasurementTableFunction" plus the member name. The
 * converter keeps no state between calls.
 */
namespace Commander.Core.Schema.Converters.Parameter.MeasurementTable
{
    using System;
    using System.Globalization;
    using Helper.Parameter.MeasurementTable.Constants;
    using Lng;
    using MvvmCross.Converters;

    public class MeasurementTableFunctionTypesValueConverter : MvxValueConverter<MeasurementTableFunctionTypes, string>
    {
        /// <summary>
        /// The binding calls this with the source value. targetType, parameter and culture are not
        /// read, so the result depends only on value and on what the language manager returns for
        /// the key.
        /// </summary>
        protected override string Convert(MeasurementTableFunctionTypes value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case MeasurementTableFunctionTypes.Copy:
                    return LanguageMng.Instance.GetString("MeasurementTableFunctionCopy");
                case MeasurementTableFunctionTypes.Addition:
                    return LanguageMng.Instance.GetString("MeasurementTableFunctionAddition");
                case MeasurementTableFunctionTypes.Subtraction:
                    return LanguageMng.Instance.GetString("MeasurementTableFunctionSubtraction");
                case MeasurementTableFunctionTypes.Multiplication:
                    return LanguageMng.Instance.GetString("MeasurementTableFunctionMultiplication");
                case MeasurementTableFunctionTypes.Division:
                    return LanguageMng.Instance.GetString("MeasurementTableFunctionDivision");
                case MeasurementTableFunctionTypes.MaxMin:
                    return LanguageMng.Instance.GetString("MeasurementTableFunctionMaxMin");
                case MeasurementTableFunctionTypes.Power:
                    return LanguageMng.Instance.GetString("MeasurementTableFunctionPower");
                case MeasurementTableFunctionTypes.Exponential:
                    return LanguageMng.Instance.GetString("MeasurementTableFunctionExponential");
                case MeasurementTableFunctionTypes.LookupTableA:
                    return LanguageMng.Instance.GetString("MeasurementTableFunctionLookupTableA");
                case MeasurementTableFunctionTypes.LookupTableB:
                    return LanguageMng.Instance.GetString("MeasurementTableFunctionLookupTableB");
                case MeasurementTableFunctionTypes.LimitStatus:
                    return LanguageMng.Instance.GetString("MeasurementTableFunctionLimitStatus");
                // A value with no case here, such as an integer cast to the enum that matches no
                // listed member, yields the fixed placeholder "?" without any lookup.
                default:
                    return "?";
            }
        }
    }
}

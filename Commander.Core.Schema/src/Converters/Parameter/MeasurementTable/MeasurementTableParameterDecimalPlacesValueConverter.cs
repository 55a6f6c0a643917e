/*
 * Maps a MeasurementTableParameterDecimalPlaces value to the text a binding displays. DP1 to DP5
 * return their digit as a literal string with no lookup. None, Source and Unknown go through
 * LanguageMng.Instance by key.
 */
namespace Commander.Core.Schema.Converters.Parameter.MeasurementTable
{
    using System;
    using System.Globalization;
    using Helper.Parameter.MeasurementTable.Constants;
    using Lng;
    using MvvmCross.Converters;

    public class MeasurementTableParameterDecimalPlacesValueConverter : MvxValueConverter<MeasurementTableParameterDecimalPlaces, string>
    {
        protected override string Convert(MeasurementTableParameterDecimalPlaces value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // The digits are fixed strings, so they do not change with the language manager;
                // e.g. DP3 gives "3".
                case MeasurementTableParameterDecimalPlaces.DP1:
                    return "1";
                case MeasurementTableParameterDecimalPlaces.DP2:
                    return "2";
                case MeasurementTableParameterDecimalPlaces.DP3:
                    return "3";
                case MeasurementTableParameterDecimalPlaces.DP4:
                    return "4";
                case MeasurementTableParameterDecimalPlaces.DP5:
                    return "5";
                case MeasurementTableParameterDecimalPlaces.None:
                    return LanguageMng.Instance.GetString("MeasurementTableDecimalPlacesNone");
                case MeasurementTableParameterDecimalPlaces.Source:
                    return LanguageMng.Instance.GetString("MeasurementTableDecimalPlacesSource");
                // Unknown uses the generic ParameterUnknown key, which the other converters here
                // also use, rather than a table-specific key.
                case MeasurementTableParameterDecimalPlaces.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // Values outside the listed cases fall back to "?".
                default:
                    return "?";
            }
        }
    }
}

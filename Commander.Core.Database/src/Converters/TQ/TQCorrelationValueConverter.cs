/*
 * Formats a correlation coefficient for display with 4 as the decimal argument, and passes finite
 * numbers back unchanged.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Values;


namespace Commander.Core.Database.Converters.TQ
{
    public class TQCorrelationValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double v = ValueHelper.ObjectToFloat(value);
            if (double.IsNaN(v) || double.IsInfinity(v))
            {
                return "";
            }

            string r = ValueHelper.FloatToString(v, 4, false);
            // Text beginning with 1, such as a value that formats as one, is replaced by the
            // formatted 0.9999 so the shown value stays below one.
            if (r.StartsWith("1"))
            {
                r = ValueHelper.FloatToString(0.9999, 4, false);
            }
            return r;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double v = ValueHelper.ObjectToFloat(value);
            if (double.IsNaN(v) || double.IsInfinity(v))
            {
                // Non-finite input returns NaN.
                return double.NaN;
            }
            return v;
        }
    }
}

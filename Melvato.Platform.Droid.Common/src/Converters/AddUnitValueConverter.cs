using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Melvato.Platform.Droid.Common.Converters
{
    /// <summary>
    /// The value followed by the unit of the parameter: 12.5 and "m/s" give "12.5 m/s".
    /// </summary>
    public class AddUnitValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value?.ToString() ?? "";
            string unit = parameter?.ToString();
            return string.IsNullOrEmpty(unit) || text.Length == 0 ? text : text + " " + unit;
        }
    }
}

using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Melvato.Platform.Droid.Common.Converters
{
    /// <summary>
    /// True for a number, false for NaN (or no value).
    /// </summary>
    public class NaNToBooleanValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && !double.IsNaN(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }
    }
}

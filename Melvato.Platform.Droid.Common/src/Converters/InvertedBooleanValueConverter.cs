/*
 * Negates a bound boolean in both directions. Anything that is not a boolean true, such as null or
 * another type, counts as false and so gives true.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Melvato.Platform.Droid.Common.Converters
{
    /// <summary>
    /// The opposite of a boolean, both ways.
    /// </summary>
    public class InvertedBooleanValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }
    }
}

/*
 * Passes the value through unless it is null or its ToString() is empty. For example, "" is
 * replaced by the converter parameter.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Melvato.Platform.Droid.Common.Converters
{
    public class NullReplacementValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (string.IsNullOrEmpty((value != null) ? value.ToString() : null)) ? parameter : value;
        }
    }
}

using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Melvato.Platform.Droid.Common.Converters
{
    /// <summary>
    /// Visible for true, Gone for false (or no value).
    /// </summary>
    public class BooleanVisibilityValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}

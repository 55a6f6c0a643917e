using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Melvato.Platform.Droid.Common.Converters
{
    /// <summary>
    /// Visible when the enum value is the member the parameter names, else Gone.
    /// </summary>
    public class EnumVisibilityValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && parameter != null && value.ToString() == parameter.ToString() ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}

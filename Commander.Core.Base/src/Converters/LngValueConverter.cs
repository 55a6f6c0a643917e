/*
 * Treats the bound string as a resource key and returns the language manager's text for it, so
 * views can bind keys directly.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;

namespace Commander.Core.Base.Converters
{
    public class LngValueConverter : MvxValueConverter<String, String>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return Commander.Core.Lng.LanguageMng.Instance.GetString(value);
        }
    }
}

/*
 * Labels a bool flag as localized Copy text when true and Original text when false.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

using Commander.Core.Lng;

namespace Commander.Core.Database.Converters.TQ
{
    public class TQCopyValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is cast directly, so the binding has to supply a bool.
            if ((bool)value)
            {
                return LanguageMng.Instance.GetString("BaseCopy");
            }
            return LanguageMng.Instance.GetString("BaseOriginal");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the presence of text is checked, so any non-empty string, including the
            // Original label, gives true.
            if (string.IsNullOrEmpty((string)value))
            {
                return false;
            }
            return true;
        }
    }
}

using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Melvato.Platform.Droid.Common.Converters
{
    /// <summary>
    /// The value followed by the comment of the parameter in brackets: "Level" and "m" give "Level (m)".
    /// </summary>
    public class AddCommentInBracketsValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value?.ToString() ?? "";
            string comment = parameter?.ToString();
            return string.IsNullOrEmpty(comment) ? text : text + " (" + comment + ")";
        }
    }
}

using System;
using System.Globalization;
using System.Collections;
using MvvmCross.Converters;

namespace Melvato.Platform.Droid.Common.Converters
{
    /// <summary>
    /// True when a collection (or a count) holds at least one item.
    /// </summary>
    public class CountToBooleanValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ICollection collection = value as ICollection;
            if (collection != null)
            {
                return collection.Count > 0;
            }
            return value != null && System.Convert.ToInt64(value, CultureInfo.InvariantCulture) > 0;
        }
    }
}

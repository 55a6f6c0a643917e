using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Melvato.Platform.Droid.Common.Converters
{
    /// <summary>
    /// True when the value is greater than the parameter (0 when none is given).
    /// </summary>
    public class GreaterThanToBooleanValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }
            double limit = parameter == null ? 0.0 : System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
            return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) > limit;
        }
    }
}

using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Melvato.Platform.Droid.Common.Converters
{
    /// <summary>
    /// True when the enum value is the member the parameter names; back, true gives that member.
    /// </summary>
    public class EnumToBooleanValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && parameter != null && value.ToString() == parameter.ToString();
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && (bool)value && parameter != null)
            {
                return Enum.Parse(targetType, parameter.ToString());
            }
            return MvxBindingConstant.DoNothing;
        }
    }
}

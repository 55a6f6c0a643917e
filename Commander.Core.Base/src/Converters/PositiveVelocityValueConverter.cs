/*
 * Displays a velocity as its magnitude by taking the absolute value and passing it to a new
 * VelocityValueConverter with the same parameter.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Base.Converters
{
	public class PositiveVelocityValueConverter : IMvxValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double val = ValueHelper.ObjectToFloat(value);

			// Non-finite input is caught here, before the sign is dropped.
			if (Double.IsNaN(val) || Double.IsInfinity(val))
			{
				return "";
			}

			// ensure val is positive
			val = Math.Abs(val);

			VelocityValueConverter velocityconverter = new VelocityValueConverter();
			return velocityconverter.Convert(val, targetType, parameter, culture);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Editing has no effect, because DoNothing tells MvvmCross to leave the source
			// property unchanged.
			return MvvmCross.Converters.MvxBindingConstant.DoNothing;
		}
	}
}

/*
 * Formats a non-negative integer with zero padding, and the parameter gives the minimum digit
 * count.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Base.Converters
{
	public class DigitsValueConverter : IMvxValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			int val = ValueHelper.ObjectToInt(value);

			// Negative numbers are clamped to zero, so the D format never emits a minus sign.
			if (val < 0)
			{
				val = 0;
			}

			int size = ValueHelper.ObjectToInt(parameter);

			if (size < 0)
			{
				size = 8; // default
			}
			else if (size > 16)
			{
				size = 16; // max
			}

			// For example, value 42 with parameter 5 builds format D5 and gives 00042. A parameter
			// of 20 is capped to D16.
			string format = "D" + size.ToString();

			return val.ToString(format);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}

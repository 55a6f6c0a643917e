/*
 * Shows a stored factor scaled by 100 and converts edited text back by dividing by 100.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Base.Converters
{
	public class KFactorValueConverter : IMvxValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double valueinbase = ValueHelper.ObjectToFloat(value);
			if (double.IsNaN(valueinbase) || double.IsInfinity(valueinbase))
			{
				return "";
			}

			// For example, a stored 0.25 becomes 25 before being formatted with two decimal places
			// requested.
			valueinbase = valueinbase * 100;
			return ValueHelper.FloatToString(valueinbase, 2, true);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double valueinbase = ValueHelper.ObjectToFloat(value);
			if (double.IsNaN(valueinbase) || double.IsInfinity(valueinbase))
			{
				return Double.NaN;
			}

			// Dividing by 100 reverses Convert, so an entered 25 is stored as 0.25.
			return valueinbase = valueinbase / 100;
		}
	}
}

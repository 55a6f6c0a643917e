using System;
using System.Globalization;
using Melvato.Core.Common.Helpers.Values;
using MvvmCross.Converters;

namespace Melvato.Core.Common.Converters
{
	/// <summary>
	/// A number as display text with the culture's decimal separator (current culture when none
	/// is given): an int parameter gives that many decimal places, otherwise the shortest form with
	/// up to ValueConstants.DEF_FLOAT_MAXDECIMALPLACES places; NaN is an empty text. Back, '.' and
	/// ',' are both read as separator, and an empty or unreadable text gives NaN.
	/// </summary>
	public class FloatValueConverter : MvxValueConverter<double, string>
	{
		protected override string Convert(double value, Type targetType, object parameter, CultureInfo culture)
		{
			string text = parameter is int decimalplaces ? ValueHelper.FloatToString(value, decimalplaces, false) : ValueHelper.FloatToString(value);
			return text.Replace(".", (culture ?? CultureInfo.CurrentCulture).NumberFormat.NumberDecimalSeparator);
		}

		protected override double ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
		{
			return ValueHelper.DecimalStringToFloat(value, double.NaN);
		}
	}
}

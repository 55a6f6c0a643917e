using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Melvato.Core.Common.Converters
{
	/// <summary>
	/// A time stamp as display text in the culture's form (current culture when none is given):
	/// parameter true gives the date, false the time, no parameter date and time.
	/// </summary>
	public class DateTimeValueConverter : MvxValueConverter<DateTime, string>
	{
		protected override string Convert(DateTime value, Type targetType, object parameter, CultureInfo culture)
		{
			culture = culture ?? CultureInfo.CurrentCulture;
			if (parameter is bool date)
			{
				return value.ToString(date ? "d" : "T", culture);
			}
			return value.ToString("G", culture);
		}
	}
}

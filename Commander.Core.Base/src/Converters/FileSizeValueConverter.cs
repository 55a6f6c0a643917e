/*
 * Formats a byte count as text in bytes or kilobytes with localized unit labels. The parameter
 * picks the divisor: 1000 forces kB, 1 forces B, and any other number picks the unit by size.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;

using Commander.Core.Lng;

using Values = Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Base.Converters
{
	public class FileSizeValueConverter : IMvxValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double valueinbyte = Values.ValueHelper.ObjectToFloat(value);
			if (Double.IsNaN(valueinbyte) || Double.IsInfinity(valueinbyte))
			{
				return "";
			}

			double div = Values.ValueHelper.ObjectToFloat(parameter);
			// A parameter that converts to NaN yields kB with one decimal place requested. For
			// example, 2500 bytes is divided to 2.5 before formatting.
			if (Double.IsNaN(div))
			{
				return String.Format("{0} {1}", 
					Values.ValueHelper.FloatToString(valueinbyte / 1000, 1, false),
					LanguageMng.Instance.GetString("UnitFileSize_kB"));
			}
			else
			{
				// Exact equality is used, so only 1000 and 1 select a fixed unit. A parameter such
				// as 1024 falls through to the size-based choice.
				if (div.Equals(1000))
				{
					return String.Format("{0} {1}", 
						Values.ValueHelper.FloatToString(valueinbyte / div, 1, false),
						LanguageMng.Instance.GetString("UnitFileSize_kB"));
				}
				else if (div.Equals(1))
				{
					return String.Format("{0} {1}", 
						Values.ValueHelper.FloatToString(valueinbyte, 0, true),
						LanguageMng.Instance.GetString("UnitFileSize_B"));
				}
				// Below 1000 bytes the count is shown whole in B. Otherwise it is divided by 1000
				// with two decimal places requested, so 1500 becomes 1.5 before formatting in kB.
				if (valueinbyte < 1000)
				{
					return String.Format("{0} {1}",
						Values.ValueHelper.FloatToString(valueinbyte, 0, true),
						LanguageMng.Instance.GetString("UnitFileSize_B"));
				}
				else
				{
					return String.Format("{0} {1}", 
						Values.ValueHelper.FloatToString(valueinbyte / 1000, 2, true),
						LanguageMng.Instance.GetString("UnitFileSize_kB"));
				}
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Text is not parsed back into a size; NaN is returned for every input.
			return Double.NaN;
		}
	}
}

/*
 * Turns a paper size into the name shown in lists; PrintPageSizesList calls it once for each size.
 */
using System;
using System.Globalization;
using Melvato.Core.Common.Helpers.Print.Constants;
using MvvmCross.Converters;

namespace Melvato.Core.Common.Helpers.Print.Lists
{
	/// <summary>
	/// Name of a paper size.
	/// </summary>
	public class PrintPageSizesValueConverter : MvxValueConverter<PrintPageSizes, string>
	{
		protected override string Convert(PrintPageSizes value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				case PrintPageSizes.A4:
					return "A4";
				case PrintPageSizes.LETTER:
					return "Letter";
			}
			// Fallback for a value outside both cases, e.g. (PrintPageSizes)5, which gives "5".
			return value.ToString();
		}
	}
}

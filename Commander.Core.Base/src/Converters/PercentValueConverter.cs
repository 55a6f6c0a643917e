/*
 * Formats a percentage held in base units as text through UnitPercentList, and turns edited text
 * back into a base-unit value.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Base.Helpers.Unit;

namespace Commander.Core.Base.Converters
{
	public class PercentValueConverter : IMvxValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double valueinbase = ValueHelper.ObjectToFloat(value);
			// NaN or infinite values yield an empty string before any unit work is done.
			if (double.IsNaN(valueinbase) || double.IsInfinity(valueinbase))
			{
				return "";
			}
			// A UnitTypes parameter declares the unit of the bound value, which is rebased before
			// formatting.
			if (parameter is UnitTypes)
			{
				UnitTypes unit = (UnitTypes) parameter;
				valueinbase = UnitPercentList.Instance.ValueToBaseAsFloat(valueinbase, unit);
			}
			return UnitPercentList.Instance.ValueFromBaseAsString(valueinbase);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double valueinbase = ValueHelper.ObjectToFloat(value);
			// Unusable text maps to NaN. A finite number goes through the one-argument
			// ValueToBaseAsFloat.
			if (double.IsNaN(valueinbase) || double.IsInfinity(valueinbase))
			{
				return double.NaN;
			}
			return UnitPercentList.Instance.ValueToBaseAsFloat(valueinbase);
		}
	}
}

/*
 * Formats a distance kept in base units as text through UnitDistanceList, and turns typed text
 * back into a base-unit number.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Base.Helpers.Unit;

namespace Commander.Core.Base.Converters
{
	public class DistanceValueConverter : IMvxValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double valueinbase = ValueHelper.ObjectToFloat(value);
			// Values that are not finite display as an empty string.
			if (double.IsNaN(valueinbase) || double.IsInfinity(valueinbase))
			{
				return "";
			}
			// When the parameter is a UnitTypes, the incoming number is read as being in that unit
			// and is rebased first.
			if (parameter is UnitTypes)
			{
				UnitTypes unit = (UnitTypes) parameter;
				valueinbase = UnitDistanceList.Instance.ValueToBaseAsFloat(valueinbase, unit);
			}
			return UnitDistanceList.Instance.ValueFromBaseAsString(valueinbase);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double valueinbase = ValueHelper.ObjectToFloat(value);
			// Non-finite input gives NaN. Anything else is rebased using the list's one-argument
			// conversion.
			if (double.IsNaN(valueinbase) || double.IsInfinity(valueinbase))
			{
				return double.NaN;
			}
			return UnitDistanceList.Instance.ValueToBaseAsFloat(valueinbase);
		}
	}
}

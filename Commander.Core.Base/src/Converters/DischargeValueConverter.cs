/*
 * Formats a discharge held in base units as display text through UnitDischargeList, and parses
 * edited text back into base units.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Base.Helpers.Unit;

namespace Commander.Core.Base.Converters
{
	public class DischargeValueConverter : IMvxValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double valueinbase = ValueHelper.ObjectToFloat(value);

			// NaN and infinity become an empty string instead of reaching the unit list.
			if (double.IsNaN(valueinbase) || double.IsInfinity(valueinbase))
			{
				return "";
			}

			// With a UnitTypes parameter, the bound value is taken to be in that unit and is
			// rebased before formatting.
			if (parameter is UnitTypes)
			{
				UnitTypes unit = (UnitTypes) parameter;
				valueinbase = UnitDischargeList.Instance.ValueToBaseAsFloat(valueinbase, unit);
			}

			return UnitDischargeList.Instance.ValueFromBaseAsString(valueinbase);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double valueinbase = ValueHelper.ObjectToFloat(value);

			// ConvertBack reports unusable input as NaN. A finite number is rebased by the
			// one-argument ValueToBaseAsFloat.
			if (double.IsNaN(valueinbase) || double.IsInfinity(valueinbase))
			{
				return double.NaN;
			}

			return UnitDischargeList.Instance.ValueToBaseAsFloat(valueinbase);
		}
	}
}

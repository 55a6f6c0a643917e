/*
 * Formats an area held in base units as display text through the UnitAreaList singleton, and
 * parses edited text back into base units.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Base.Helpers.Unit;

namespace Commander.Core.Base.Converters
{
	public class AreaValueConverter : IMvxValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double valueinbase = ValueHelper.ObjectToFloat(value);
			// A NaN or infinite value is shown as an empty string and never reaches the unit list.
			if (double.IsNaN(valueinbase) || double.IsInfinity(valueinbase))
			{
				return "";
			}
			// A UnitTypes parameter means the bound value is in that unit, so it is first rebased
			// and then formatted like an unparameterised value.
			if (parameter is UnitTypes)
			{
				UnitTypes unit = (UnitTypes) parameter;
				valueinbase = UnitAreaList.Instance.ValueToBaseAsFloat(valueinbase, unit);
			}
			return UnitAreaList.Instance.ValueFromBaseAsString(valueinbase);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double valueinbase = ValueHelper.ObjectToFloat(value);
			// ConvertBack returns NaN for unusable input. A finite number is rebased through the
			// one-argument ValueToBaseAsFloat.
			if (double.IsNaN(valueinbase) || double.IsInfinity(valueinbase))
			{
				return double.NaN;
			}
			return UnitAreaList.Instance.ValueToBaseAsFloat(valueinbase);
		}
	}
}

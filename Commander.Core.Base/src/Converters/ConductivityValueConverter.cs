/*
 * Formats conductivity values held in base units through UnitConductivityList and converts edited
 * text back to base units. The binding parameter decides how the bound value is read.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;

using Commander.Core.Base.Helpers.Unit;
using CommonHelpers = Melvato.Core.Common.Helpers;

namespace Commander.Core.Base.Converters
{
	public class ConductivityValueConverter : IMvxValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double valueinbase = CommonHelpers.Values.ValueHelper.ObjectToFloat(value);
			if (Double.IsNaN(valueinbase) || Double.IsInfinity(valueinbase))
			{
				return "";
			}
			// A UnitTypes parameter means the value arrives in that unit, so it is converted to
			// base before the default formatting.
			if (parameter is CommonHelpers.Unit.Constants.UnitTypes)
			{
				var unit = (CommonHelpers.Unit.Constants.UnitTypes)parameter;
				valueinbase = UnitConductivityList.Instance.ValueToBaseAsFloat(valueinbase, unit);
			}
			else if (parameter is bool)
			{
				var auto = (bool)parameter;
				return UnitConductivityList.Instance.ValueFromBaseAsString(valueinbase, auto);
			}
			return UnitConductivityList.Instance.ValueFromBaseAsString(valueinbase);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double valueinbase = CommonHelpers.Values.ValueHelper.ObjectToFloat(value);
			// Text that does not give a finite number becomes NaN. Otherwise the value is rebased
			// with the one-argument overload.
			if (Double.IsNaN(valueinbase) || Double.IsInfinity(valueinbase))
			{
				return Double.NaN;
			}
			return UnitConductivityList.Instance.ValueToBaseAsFloat(valueinbase);
		}
	}
}

using Commander.Core.Base.Helpers.Unit;
using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
	/// <summary>
	/// Converter converts float value to UnitTQDistanceLevelList string
	/// </summary>
	public class TQDistanceLevelValueConverter : IMvxValueConverter
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts float value to UnitTQDistanceLevelList string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			// The bound value is read as a float whatever its boxed type.
			var _value = ValueHelper.ObjectToFloat(value);
			// NaN or infinity shows as an empty field instead of a number.
			if (Double.IsNaN(_value) || Double.IsInfinity(_value)) { return string.Empty; }

			// A UnitTypes parameter marks the stored value's own unit; it is turned into the base
			// unit before display formatting.
			if (parameter is UnitTypes)
			{
				var _primaryUnits = (UnitTypes)parameter;
				_value = UnitTQDistanceLevelList.Instance.ValueToBaseAsFloat(_value, _primaryUnits);
			}

			return UnitTQDistanceLevelList.Instance.ValueFromBaseAsString(_value);
		}

		/// <summary>
		/// Convert method of MvvmCross binding engine converts UnitTQDistanceLevelList string to float value
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			// The user's text is read back as a float before unit conversion.
			var _value = ValueHelper.ObjectToFloat(value);
			// Unreadable input returns NaN, which Convert shows as an empty field.
			if (Double.IsNaN(_value) || Double.IsInfinity(_value)) { return Double.NaN; }

			// Turns the display value into the stored base unit.
			return UnitTQDistanceLevelList.Instance.ValueToBaseAsFloat(_value);
		}

	}
}

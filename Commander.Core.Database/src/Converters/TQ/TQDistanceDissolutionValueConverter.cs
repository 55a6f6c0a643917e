using Commander.Core.Base.Helpers.Unit;
using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
	/// <summary>
	/// Converter converts float value to UnitTQDistanceDissolutionList string
	/// </summary>
	public class TQDistanceDissolutionValueConverter : IMvxValueConverter
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts float value to UnitTQDistanceDissolutionList string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			// The bound value is read as a float whatever its boxed type, so one converter serves
			// every numeric property.
			var _value = ValueHelper.ObjectToFloat(value);
			// NaN or infinity means no value and shows as an empty field rather than a number.
			if (Double.IsNaN(_value) || Double.IsInfinity(_value)) { return string.Empty; }

			// A UnitTypes parameter says the stored value is in that unit; it is first brought to
			// the base unit so the list can format it in the current display unit.
			if (parameter is UnitTypes)
			{
				var _primaryUnits = (UnitTypes)parameter;
				_value = UnitTQDistanceDissolutionList.Instance.ValueToBaseAsFloat(_value, _primaryUnits);
			}

			return UnitTQDistanceDissolutionList.Instance.ValueFromBaseAsString(_value);
		}

		/// <summary>
		/// Convert method of MvvmCross binding engine converts UnitTQDistanceDissolutionList string to float value
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Text typed by the user is read back as a float before the unit conversion.
			var _value = ValueHelper.ObjectToFloat(value);
			// Unreadable input returns NaN, which Convert turns back into an empty field.
			if (Double.IsNaN(_value) || Double.IsInfinity(_value)) { return Double.NaN; }

			// Converts the entered display value to the base unit that is stored.
			return UnitTQDistanceDissolutionList.Instance.ValueToBaseAsFloat(_value);
		}

	}
}

using Commander.Core.Base.Helpers.Unit;
using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
	/// <summary>
	/// Converter converts float value to UnitTQInjectionRateList string
	/// </summary>
	public class TQInjectionRateValueConverter : IMvxValueConverter
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts float value to UnitTQInjectionRateList string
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
			// NaN or infinity shows as an empty field.
			if (Double.IsNaN(_value) || Double.IsInfinity(_value)) { return string.Empty; }

			// With a UnitTypes parameter the stored value is in that unit and is first brought to
			// base before display formatting.
			if (parameter is UnitTypes)
			{
				var _primaryUnits = (UnitTypes)parameter;
				_value = UnitTQInjectionRateList.Instance.ValueToBaseAsFloat(_value, _primaryUnits);
			}

			return UnitTQInjectionRateList.Instance.ValueFromBaseAsString(_value);
		}

		/// <summary>
		/// Convert method of MvvmCross binding engine converts UnitTQInjectionRateList string to float value
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			// The entered text is read back as a float.
			var _value = ValueHelper.ObjectToFloat(value);
			// Unreadable input becomes NaN, which Convert shows as empty.
			if (Double.IsNaN(_value) || Double.IsInfinity(_value)) { return Double.NaN; }

			// Stores the entered display value in the base unit.
			return UnitTQInjectionRateList.Instance.ValueToBaseAsFloat(_value);
		}

	}
}

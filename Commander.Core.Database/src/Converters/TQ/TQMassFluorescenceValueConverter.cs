using Commander.Core.Base.Helpers.Unit;
using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
	/// <summary>
	/// Converter converts float value to UnitTQMassFluorescenceList string
	/// </summary>
	public class TQMassFluorescenceValueConverter : IMvxValueConverter
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts float value to UnitTQMassFluorescenceList string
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

			// A UnitTypes parameter names the stored unit; the value goes to base before display
			// formatting.
			if (parameter is UnitTypes)
			{
				var _primaryUnits = (UnitTypes)parameter;
				_value = UnitTQMassFluorescenceList.Instance.ValueToBaseAsFloat(_value, _primaryUnits);
			}

			return UnitTQMassFluorescenceList.Instance.ValueFromBaseAsString(_value);
		}

		/// <summary>
		/// Convert method of MvvmCross binding engine converts UnitTQMassFluorescenceList string to float value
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

			// Converts from display unit to the stored base unit.
			return UnitTQMassFluorescenceList.Instance.ValueToBaseAsFloat(_value);
		}

	}
}

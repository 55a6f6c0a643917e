/*
 * Displays and edits velocities through UnitVelocityList.Instance, and the converter parameter
 * picks the path. A UnitTypes value marks the number as being in that unit, so it is converted to
 * base first. An int sets a number of decimal places. Anything else uses the list's default
 * string.
 */
using Melvato.Core.Common.Helpers.Unit.Constants;
using Commander.Core.Base.Helpers.Unit;
using MvvmCross.Converters;
using System;
using System.Globalization;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Base.Converters
{
    public class VelocityValueConverter : IMvxValueConverter
    {
        #region Convert

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var output = ValueHelper.ObjectToFloat(value);
            if (Double.IsNaN(output) || Double.IsInfinity(output))
                return "";

            if (parameter is UnitTypes)
            {
                var tmpType = (UnitTypes)parameter;
                output = UnitVelocityList.Instance.ValueToBaseAsFloat(output, tmpType);
            }
            else if (parameter is int)
            {
                // A boxed int never matches the UnitTypes test above, so the two branches can't
                // overlap. This path returns FloatToString output with the given number of
                // decimals, not the list's own string form.
                var tmpDisplayPrecission = (int)parameter;
                output = UnitVelocityList.Instance.ValueFromBaseAsFloat(output);
                return ValueHelper.FloatToString(output, tmpDisplayPrecission, false);
            }

            return UnitVelocityList.Instance.ValueFromBaseAsString(output);
        }

        #endregion Convert

        #region ConvertBack

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var output = ValueHelper.ObjectToFloat(value);
            if (Double.IsNaN(output) || Double.IsInfinity(output))
                return double.NaN;
            return UnitVelocityList.Instance.ValueToBaseAsFloat(output);
        }

        #endregion ConvertBack
    }
}

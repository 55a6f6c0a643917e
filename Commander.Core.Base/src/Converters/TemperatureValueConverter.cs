/*
 * Binds a temperature number to text through the UnitTemperatureList singleton, and turns edited
 * text back into a number. Display goes through the list's base-unit conversions. The bound source
 * value is therefore expected in the base unit, unless a UnitTypes parameter names another unit.
 */
using Melvato.Core.Common.Helpers.Unit.Constants;
using Commander.Core.Base.Helpers.Unit;
using Melvato.Core.Common.Helpers.Values;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Base.Converters
{
    public class TemperatureValueConverter : IMvxValueConverter
    {
        #region Convert

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var output = ValueHelper.ObjectToFloat(value);
            if (Double.IsNaN(output) || Double.IsInfinity(output))
                return "";

            // With a UnitTypes parameter, the number is first converted to base from that unit and
            // then formatted like any other value.
            if (parameter is UnitTypes)
            {
                var tmpType = (UnitTypes)parameter;
                output = UnitTemperatureList.Instance.ValueToBaseAsFloat(output, tmpType);
            }

            return UnitTemperatureList.Instance.ValueFromBaseAsString(output);
        }

        #endregion Convert

        #region ConvertBack

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var output = ValueHelper.ObjectToFloat(value);
            // ConvertBack ignores the parameter and reports unparsable text as Double.NaN instead
            // of throwing.
            if (Double.IsNaN(output) || Double.IsInfinity(output))
                return Double.NaN;
            return UnitTemperatureList.Instance.ValueToBaseAsFloat(output);
        }

        #endregion ConvertBack
    }
}

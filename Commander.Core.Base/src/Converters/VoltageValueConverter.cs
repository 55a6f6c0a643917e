/*
 * Converts voltage numbers to text and back with the UnitVoltageList singleton. Each direction
 * parses the input and rejects NaN and infinity. Convert may also normalize from a given unit
 * before formatting.
 */
using Melvato.Core.Common.Helpers.Unit.Constants;
using Commander.Core.Base.Helpers.Unit;
using Melvato.Core.Common.Helpers.Values;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Base.Converters
{
    public class VoltageValueConverter : IMvxValueConverter
    {
        #region Convert

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var output = ValueHelper.ObjectToFloat(value);
            if (Double.IsNaN(output) || Double.IsInfinity(output))
                return "";

            // Only a UnitTypes parameter has any effect; other parameter types are ignored, and
            // the value is treated as already in base.
            if (parameter is UnitTypes)
            {
                var tmpType = (UnitTypes)parameter;
                output = UnitVoltageList.Instance.ValueToBaseAsFloat(output, tmpType);
            }

            return UnitVoltageList.Instance.ValueFromBaseAsString(output);
        }

        #endregion Convert

        #region ConvertBack

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var output = ValueHelper.ObjectToFloat(value);
            // Failed parsing comes back as NaN rather than an exception, leaving the caller to
            // decide what a NaN source value means.
            if (Double.IsNaN(output) || Double.IsInfinity(output))
                return double.NaN;
            return UnitVoltageList.Instance.ValueToBaseAsFloat(output);
        }

        #endregion ConvertBack
    }
}

/*
 * Binds volume values through UnitVolumeList.Instance. In Convert, the parameter chooses between
 * conversion from a named unit and a bool passed straight to the list's formatter. ConvertBack
 * parses text into a base value, or into Double.NaN when parsing fails.
 */
using Melvato.Core.Common.Helpers.Unit.Constants;
using Commander.Core.Base.Helpers.Unit;
using Melvato.Core.Common.Helpers.Values;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Base.Converters
{
    public class VolumeValueConverter : IMvxValueConverter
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
                output = UnitVolumeList.Instance.ValueToBaseAsFloat(output, tmpType);
            }
            else if (parameter is bool)
            {
                // The bool goes to ValueFromBaseAsString unchanged, and the value is not run
                // through ValueToBaseAsFloat, so this branch assumes the input is already in base.
                var tmpDisplayPrecission = (bool)parameter;
                return UnitVolumeList.Instance.ValueFromBaseAsString(output, tmpDisplayPrecission);
            }

            return UnitVolumeList.Instance.ValueFromBaseAsString(output);
        }

        #endregion Convert

        #region ConvertBack

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var output = ValueHelper.ObjectToFloat(value);
            if (Double.IsNaN(output) || Double.IsInfinity(output))
                return double.NaN;
            return UnitVolumeList.Instance.ValueToBaseAsFloat(output);
        }

        #endregion ConvertBack
    }
}

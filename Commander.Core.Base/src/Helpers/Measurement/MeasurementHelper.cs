/*
 * Screens measurement values given as text or as a double and turns rejected ones into NaN. Both
 * entry points end in the double check, which inspects the formatted digits rather than the
 * numeric value.
 */
using Melvato.Core.Common.Helpers.Values;
using System;

namespace Commander.Core.Base.Helpers.Measurement
{
    public class MeasurementHelper
    {
        public static bool CheckValue(string value)
        {
            var valueDouble = ValueHelper.DecimalStringToFloat(value, double.NaN);
            if (double.IsNaN(valueDouble))
                return false;
            return CheckValue(valueDouble);
        }

        public static bool CheckValue(double value)
        {
            // Formats with up to seven decimals in the current culture, then treats the separator
            // as a 9. For example, 9999999.99 becomes 9999999999; it starts with six 9s and its
            // last two digits are 99 > 49, so it is rejected. By contrast, 9999990.25 ends in 25
            // and passes, and negative values start with a minus and always pass.
            var sValue = value.ToString(".#######");
            // Sonderfall wegnahme FAZ auf linken Flanke
            if (sValue.Length > 6 && sValue.StartsWith("9"))
            {
                sValue = sValue.Replace(".", "9");
                sValue = sValue.Replace(",", "9");
                if (sValue.StartsWith("999999") && Convert.ToInt32(sValue.Substring(sValue.Length - 2, 2)) > 49)
                    return false;
            }
            return true;
        }

        public static double IgnoreInvalidValues(double value)
        {
            if (!double.IsNaN(value))
                if (CheckValue(value))
                    return value;
            // Both NaN input and a value rejected by CheckValue come back as NaN, so callers see a
            // single marker for anything unusable.
            return double.NaN;
        }
    }
}

/*
 * Converts temperature strings between scales chosen by string index codes, and maps unit names to
 * unit lists and to numeric multipliers. The temperature conversions parse the text, convert it
 * into the scale of index "1" using TemperatureMult and TemperatureOffset, then convert from there
 * into the target scale. Unparsable text or an unknown index code returns the input text
 * unchanged.
 */
using Commander.Core.Lng;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Base.Helpers.Unit
{
    /// <summary>
    /// Содержит вспомогательные функции для работы с единицами измерения
    /// </summary>
    public static class UnitHelper
    {
        /// <summary>
        /// Checks the velocity list first, so it wins for a unit found in both lists. When neither
        /// list matches, a new UnitList is built for the unit, and unittype keeps the value set by
        /// the voltage lookup.
        /// </summary>
        public static UnitList UnitListOfUnit (string unit, out UnitTypes unittype)
        {
            if (UnitVelocityList.Instance.UnitDictionary.HasUnit (unit, out unittype))
                return UnitVelocityList.Instance;
            else if (UnitVoltageList.Instance.UnitDictionary.HasUnit (unit, out unittype))
                return UnitVoltageList.Instance;
            else
                return new UnitList (unit);
        }

        /// <summary>
        /// For example, text "100" with indexin "1" and indexto "2" gives (100 - 0) / 1 = 100, then
        /// 100 * 1.8 + 32 = 212, which is formatted by ValueHelper.FloatToString.
        /// </summary>
        public static string CalcTemperature (string text, string indexin, string indexto)
        {
            var val = ValueHelper.DecimalStringToFloat (text, double.NaN);

            if (!double.IsNaN (val))
            {
                var mult = TemperatureMult (indexin);
                var offset = TemperatureOffset (indexin);

                if (double.IsNaN (mult) || double.IsNaN (offset))
                    return text;

                // Undoes the source scale's linear mapping, which gives the value in the scale of
                // code "1" (multiplier 1, offset 0).
                val = (val - offset) / mult;

                mult = TemperatureMult (indexto);
                offset = TemperatureOffset (indexto);

                if (double.IsNaN (mult) || double.IsNaN (offset))
                    return text;

                val = val * mult + offset;

                text = ValueHelper.FloatToString (val, 4, true);
            }

            return text;
        }

        /// <summary>
        /// Scales by the ratio of the multipliers only and ignores offsets, so "10" from code "1"
        /// to code "2" gives 18, and codes "1" and "3" leave the value unchanged.
        /// </summary>
        public static string CalcTemperatureNoOffset (string text, string indexin, string indexto)
        {
            var val = ValueHelper.DecimalStringToFloat (text, double.NaN);

            if (!double.IsNaN (val))
            {
                var mult = TemperatureMult (indexin);

                if (double.IsNaN (mult))
                    return text;

                val = val / mult;

                mult = TemperatureMult (indexto);

                if (double.IsNaN (mult))
                    return text;

                val = val * mult;

                text = ValueHelper.FloatToString (val, 4, true);
            }

            return text;
        }

        /// <summary>
        /// Null or empty input, and any unit that matches none of the names, gives 1.
        /// </summary>
        public static double MultOfUnit (string unit)
        {
            if (string.IsNullOrEmpty (unit))
                return 1;

            // Unit names come from LanguageMng, so the input must match the localized string,
            // ignoring case.
            if (unit.Equals (LanguageMng.Instance.GetString ("UnitVoltage_V"), System.StringComparison.OrdinalIgnoreCase))
                return 1;

            if (unit.Equals (LanguageMng.Instance.GetString ("UnitVoltage_mV"), System.StringComparison.OrdinalIgnoreCase))
                return 1E-3;

            if (unit.Equals (LanguageMng.Instance.GetString ("UnitCurrent_A"), System.StringComparison.OrdinalIgnoreCase))
                return 1;

            if (unit.Equals (LanguageMng.Instance.GetString ("UnitCurrent_mA"), System.StringComparison.OrdinalIgnoreCase))
                return 1E-3;

            if (unit.Equals (LanguageMng.Instance.GetString ("UnitCurrent_uA"), System.StringComparison.OrdinalIgnoreCase))
                return 1E-6;

            if (unit.Equals (LanguageMng.Instance.GetString ("UnitResistance_ohm"), System.StringComparison.OrdinalIgnoreCase))
                return 1;

            // For example, "kohm" in the current language gives 1000.
            if (unit.Equals (LanguageMng.Instance.GetString ("UnitResistance_kohm"), System.StringComparison.OrdinalIgnoreCase))
                return 1000;

            return 1;
        }

        /// <summary>
        /// Any code other than "1", "2" or "3" yields NaN, which callers treat as an unknown scale.
        /// </summary>
        private static double TemperatureMult (string value)
        {
            switch (value)
            {
                case "1":
                    return 1;
                
                case "2":
                    return 1.8;

                case "3":
                    return 1.0;

                default:
                    return double.NaN;
            }
        }

        private static double TemperatureOffset (string value)
        {
            switch (value)
            {
                case "1":
                    return 0.0;

                case "2":
                    return 32;

                case "3":
                    return 273.15;
                
                default:
                    return double.NaN;
            }
        }
    }
}

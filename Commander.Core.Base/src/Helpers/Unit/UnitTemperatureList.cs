/*
 * Manages the temperature units Celsius, Fahrenheit and Kelvin and converts between the base value
 * and the unit chosen for the current program session. Only a TQ session has a configured
 * temperature unit; any other session resolves to NONE, which the properties answer with fallback
 * values. Fahrenheit conversion is done in this class from the entry's factor and offset, while
 * every other type is passed to the UnitList implementation. A single lazily built instance fills
 * its dictionary through Update in the constructor.
 */
using System;
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;

namespace Commander.Core.Base.Helpers.Unit
{
    public class UnitTemperatureList : UnitList
    {
        #region properties
        public string Unit
        {
            get
            {
                // The unit type is looked up from the session on every read, so a change of
                // session or configuration shows up at once.
                var type = UnitTypeSession();
                return UnitDictionary.ContainsKey(type) 
                    ? UnitDictionary[type].Unit 
                    : "";
            }
        }

        public double Factor
        {
            get
            {
                // Factor, Offset and DecimalPlaces follow the same pattern as Unit, with 1, 0 and
                // 2 as fallbacks when the session's type has no entry.
                var type = UnitTypeSession();
                return UnitDictionary.ContainsKey(type) 
                    ? UnitDictionary[type].Factor 
                    : 1;
            }
        }

        public double Offset
        {
            get
            {
                var type = UnitTypeSession();
                return UnitDictionary.ContainsKey(type)
                    ? UnitDictionary[type].Offset
                    : 0;
            }
        }

        public int DecimalPlaces
        {
            get
            {
                var type = UnitTypeSession();
                return UnitDictionary.ContainsKey(type) 
                    ? UnitDictionary[type].DecimalPlaces 
                    : 2;
            }
        }

        private static UnitTemperatureList instance;

        /// <summary>
        /// Created on first read and reused, so every caller shares one dictionary.
        /// </summary>
        public static UnitTemperatureList Instance
        {
            get
            {
                if (instance == null)
                    instance = new UnitTemperatureList();

                return instance;
            }
        }

        private UnitTemperatureList() 
        {
            Update();
        }
        #endregion

        /// <summary>
        /// Update never adds NONE, so outside a TQ session the properties take their fallbacks: an
        /// empty unit, factor 1, offset 0 and 2 decimal places.
        /// </summary>
        private UnitTypes UnitTypeSession()
        {
            if (ConfigObject.Instance.ProgramSession == ProgramSession.TQ)
                return Config.UnitTypeTQTemperature;

            return UnitTypes.NONE;
        }

        #region override functions
        public override double ValueFromBaseAsFloat(double value, UnitTypes type)
        {
            if (type == UnitTypes.Fahrenheit)
            {
                // Fahrenheit is computed as value times factor plus offset; with 1.8 and 32 from
                // Update, 20 becomes 20 × 1.8 + 32 = 68. NaN is returned as NaN without touching
                // the dictionary.
                return !double.IsNaN(value)
                    ? value * UnitDictionary[type].Factor + UnitDictionary[type].Offset
                    : double.NaN;
            }

            // Celsius, Kelvin and NONE go to the base implementation.
            return base.ValueFromBaseAsFloat(value, type);
        }
        #endregion

        #region public functions
        public double ValueFromBaseAsFloat(double value)
        {
            // The short overloads take the session's unit type at call time, so outside a TQ
            // session they pass NONE to the overloads above.
            return ValueFromBaseAsFloat(value, UnitTypeSession());
        }

        public double ValueFromBaseAsFloat(string value)
        {
            return ValueFromBaseAsFloat(value, UnitTypeSession());
        }

        public string ValueFromBaseAsString(double value)
        {
            return ValueFromBaseAsString(value, UnitTypeSession());
        }

        public override double ValueToBaseAsFloat(double value, UnitTypes type)
        {
            if (type == UnitTypes.Fahrenheit)
            {
                // This inverts the Fahrenheit formula above: 68 gives (68 − 32) / 1.8 = 20, and
                // NaN passes through unchanged.
                return !double.IsNaN(value)
                    ? (value - UnitDictionary[type].Offset) / UnitDictionary[type].Factor
                    : double.NaN;
            }

            return base.ValueToBaseAsFloat(value, type);
        }

        public double ValueToBaseAsFloat(double value)
        {
            return ValueToBaseAsFloat(value, UnitTypeSession());
        }

        public void Update()
        {
            Type = UnitListTypes.Temperature;
            // Clearing first lets a repeated call rebuild the three entries without adding a unit
            // type twice.
            UnitDictionary.Clear();
            // These entries carry an explicit offset besides the factor: Celsius has 1 and 0,
            // Fahrenheit 1.8 and 32, Kelvin 1 and 273.15.
            UnitDictionary.AddUnit(UnitTypes.Celsius, LngMng.GetString("UnitTemperature_C"), 1, 0, 1);
            UnitDictionary.AddUnit(UnitTypes.Fahrenheit, LngMng.GetString("UnitTemperature_F"), 1.8, 32, 1);
            UnitDictionary.AddUnit(UnitTypes.Kelvin, LngMng.GetString("UnitTemperature_K"), 1, 273.15, 1);
        }

        public override UnitTypes TypeFromFactor(double value)
        {
            // A factor the base cannot match returns NONE and is replaced with Celsius.
            var res = base.TypeFromFactor(value);
            return res != UnitTypes.NONE 
                ? res 
                : UnitTypes.Celsius;
        }

        /// <summary>
        /// This list also overrides the offset lookup, because offset is what tells these
        /// temperature entries apart; Celsius is the fallback here as well.
        /// </summary>
        public override UnitTypes TypeFromOffset(double value)
        {
            var res = base.TypeFromOffset(value);
            return res != UnitTypes.NONE 
                ? res 
                : UnitTypes.Celsius;
        }

        public override UnitTypes TypeFromUnit(string value)
        {
            // Unrecognized unit text resolves to Celsius, so none of these overrides returns NONE.
            var res = base.TypeFromUnit(value);
            return res != UnitTypes.NONE 
                ? res 
                : UnitTypes.Celsius;
        }
        #endregion
    }
}

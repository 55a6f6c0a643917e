/*
 * Provides grams per liter and milligrams per liter as the unit choices for this concentration
 * value and converts between the base representation and the unit stored in
 * Config.UnitTypeTQConcentrationConductivity. The single shared instance is created on first use
 * and populated by Update from its constructor. Every property and short conversion overload reads
 * the configured type anew, so settings changes apply immediately, while the arithmetic is left to
 * the UnitList overloads that accept a type.
 */
using System;
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;

namespace Commander.Core.Base.Helpers.Unit
{
    public class UnitTQConcentrationConductivityList : UnitList
    {
        #region properties
        public string Unit
        {
            get
            {
                // Without an entry for the configured type the getter yields an empty string and
                // does not touch the dictionary indexer.
                return UnitDictionary.ContainsKey(Config.UnitTypeTQConcentrationConductivity)
                    ? UnitDictionary[Config.UnitTypeTQConcentrationConductivity].Unit
                    : "";
            }
        }

        /// <summary>
        /// Factor, Offset and DecimalPlaces repeat Unit's guard and fall back to 1, 0 and 2
        /// respectively.
        /// </summary>
        public double Factor
        {
            get
            {
                return UnitDictionary.ContainsKey(Config.UnitTypeTQConcentrationConductivity)
                    ? UnitDictionary[Config.UnitTypeTQConcentrationConductivity].Factor
                    : 1;
            }
        }

        public double Offset
        {
            get
            {
                return UnitDictionary.ContainsKey(Config.UnitTypeTQConcentrationConductivity)
                    ? UnitDictionary[Config.UnitTypeTQConcentrationConductivity].Offset
                    : 0;
            }
        }

        public int DecimalPlaces
        {
            get
            {
                return UnitDictionary.ContainsKey(Config.UnitTypeTQConcentrationConductivity)
                    ? UnitDictionary[Config.UnitTypeTQConcentrationConductivity].DecimalPlaces
                    : 2;
            }
        }

        private static UnitTQConcentrationConductivityList instance;

        /// <summary>
        /// Built on first access and then reused, so all callers see the same entries.
        /// </summary>
        public static UnitTQConcentrationConductivityList Instance
        {
            get
            {
                if (instance == null)
                    instance = new UnitTQConcentrationConductivityList();

                return instance;
            }
        }

        private UnitTQConcentrationConductivityList()
        {
            // Populating the dictionary in the constructor ensures the instance is never handed
            // out empty.
            Update();
        }
        #endregion

        #region public functions
        public double ValueFromBaseAsFloat(double value)
        {
            // The configured type is fetched on each call and passed to the inherited overload
            // that does the conversion.
            return ValueFromBaseAsFloat(value, Config.UnitTypeTQConcentrationConductivity);
        }

        public double ValueFromBaseAsFloat(string value)
        {
            return ValueFromBaseAsFloat(value, Config.UnitTypeTQConcentrationConductivity);
        }

        public string ValueFromBaseAsString(double value)
        {
            return ValueFromBaseAsString(value, Config.UnitTypeTQConcentrationConductivity);
        }

        public double ValueToBaseAsFloat(double value)
        {
            return ValueToBaseAsFloat(value, Config.UnitTypeTQConcentrationConductivity);
        }

        public void Update()
        {
            Type = UnitListTypes.TQConcentration;
            // Clearing first means a repeated call replaces the entries rather than adding the
            // same unit types again.
            UnitDictionary.Clear();
            // The milligram factor that follows is one thousandth of the gram factor.
            UnitDictionary.AddUnit(UnitTypes.TQConcentrationGrammPerLiter, 
                                    LngMng.GetString("UnitConcentration_g_per_l"), 
                                    0.9999999999999998, 
                                    2);
            UnitDictionary.AddUnit(UnitTypes.TQConcentrationMilligrammPerLiter, 
                                    LngMng.GetString("UnitConcentration_mg_per_l"), 
                                    0.0009999999999999998, 
                                    2);
        }

        public override UnitTypes TypeFromFactor(double value)
        {
            // A factor the base cannot match comes back as NONE and is replaced with grams per
            // liter, so this override never returns NONE.
            var res = base.TypeFromFactor(value);
            return res != UnitTypes.NONE 
                ? res 
                : UnitTypes.TQConcentrationGrammPerLiter;
        }

        public override UnitTypes TypeFromUnit(string value)
        {
            // Unknown unit text falls back to grams per liter in the same way.
            var res = base.TypeFromUnit(value);
            return res != UnitTypes.NONE 
                ? res 
                : UnitTypes.TQConcentrationGrammPerLiter;
        }
        #endregion
    }
}

/*
 * Holds the two unit choices for this concentration measurement, grams per liter and milligrams
 * per liter, and converts values between the base representation and whichever unit
 * Config.UnitTypeTQConcentrationAdditionConductivity currently names. One shared instance is built
 * on first access, and its constructor fills the dictionary through Update. The properties and the
 * one-argument conversion methods read the configured unit type again on every call, so a changed
 * setting takes effect without rebuilding the list. The conversion arithmetic itself is done by
 * the two-argument methods inherited from UnitList.
 */
using System;
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;

namespace Commander.Core.Base.Helpers.Unit
{
    public class UnitTQConcentrationAdditionConductivityList : UnitList
    {
        #region properties
        public string Unit
        {
            get
            {
                // If the configured type is not among the entries Update added, an empty string is
                // returned instead of indexing the dictionary with a missing key.
                return UnitDictionary.ContainsKey(Config.UnitTypeTQConcentrationAdditionConductivity)
                    ? UnitDictionary[Config.UnitTypeTQConcentrationAdditionConductivity].Unit
                    : "";
            }
        }

        /// <summary>
        /// Factor, Offset and DecimalPlaces use the same guard as Unit and fall back to 1, 0 and 2
        /// when the configured type has no entry.
        /// </summary>
        public double Factor
        {
            get
            {
                return UnitDictionary.ContainsKey(Config.UnitTypeTQConcentrationAdditionConductivity)
                    ? UnitDictionary[Config.UnitTypeTQConcentrationAdditionConductivity].Factor
                    : 1;
            }
        }

        public double Offset
        {
            get
            {
                return UnitDictionary.ContainsKey(Config.UnitTypeTQConcentrationAdditionConductivity)
                    ? UnitDictionary[Config.UnitTypeTQConcentrationAdditionConductivity].Offset
                    : 0;
            }
        }

        public int DecimalPlaces
        {
            get
            {
                return UnitDictionary.ContainsKey(Config.UnitTypeTQConcentrationAdditionConductivity)
                    ? UnitDictionary[Config.UnitTypeTQConcentrationAdditionConductivity].DecimalPlaces
                    : 2;
            }
        }

        private static UnitTQConcentrationAdditionConductivityList instance;

        /// <summary>
        /// Created on first read and reused afterwards, so every caller works with the same
        /// dictionary.
        /// </summary>
        public static UnitTQConcentrationAdditionConductivityList Instance
        {
            get
            {
                if (instance == null)
                    instance = new UnitTQConcentrationAdditionConductivityList();

                return instance;
            }
        }

        private UnitTQConcentrationAdditionConductivityList() 
        {
            // Filling the dictionary here means Instance never hands out a list without entries.
            Update();
        }
        #endregion

        #region public functions
        public double ValueFromBaseAsFloat(double value)
        {
            // These wrappers only supply the configured unit type, which is read at call time, and
            // leave the conversion to the inherited overloads.
            return ValueFromBaseAsFloat(value, Config.UnitTypeTQConcentrationAdditionConductivity);
        }

        public double ValueFromBaseAsFloat(string value)
        {
            return ValueFromBaseAsFloat(value, Config.UnitTypeTQConcentrationAdditionConductivity);
        }

        public string ValueFromBaseAsString(double value)
        {
            return ValueFromBaseAsString(value, Config.UnitTypeTQConcentrationAdditionConductivity);
        }

        public double ValueToBaseAsFloat(double value)
        {
            return ValueToBaseAsFloat(value, Config.UnitTypeTQConcentrationAdditionConductivity);
        }

        public void Update()
        {
            Type = UnitListTypes.TQConcentration;
            // Clearing first lets Update be called again to rebuild the entries, for example with
            // new strings from LngMng, without adding the same unit type twice.
            UnitDictionary.Clear();
            // The milligram factor below is one thousandth of the gram factor, in line with 1000
            // mg per gram.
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
            // When the base lookup finds no entry for the factor and returns NONE, grams per liter
            // is used, so this override never returns NONE.
            var res = base.TypeFromFactor(value);
            return res != UnitTypes.NONE 
                ? res 
                : UnitTypes.TQConcentrationGrammPerLiter;
        }

        public override UnitTypes TypeFromUnit(string value)
        {
            // An unrecognized unit string likewise resolves to grams per liter instead of NONE.
            var res = base.TypeFromUnit(value);
            return res != UnitTypes.NONE 
                ? res 
                : UnitTypes.TQConcentrationGrammPerLiter;
        }
        #endregion
    }
}

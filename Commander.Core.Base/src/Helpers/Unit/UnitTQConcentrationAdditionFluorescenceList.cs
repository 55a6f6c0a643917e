/*
 * Keeps the unit choices for this concentration measurement, grams, milligrams and micrograms per
 * liter, and converts values to and from the unit that
 * Config.UnitTypeTQConcentrationAdditionFluorescence currently selects. A single lazily created
 * instance fills its dictionary through Update when it is constructed. The properties and the
 * short conversion overloads look up the configured type on every call and hand the real
 * conversion to the UnitList overloads that take an explicit type. Unlike the two conductivity
 * lists, it offers micrograms and falls back to milligrams per liter when a unit cannot be
 * identified.
 */
using System;
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;

namespace Commander.Core.Base.Helpers.Unit
{
    public class UnitTQConcentrationAdditionFluorescenceList : UnitList
    {
        #region properties
        public string Unit
        {
            get
            {
                // Returns an empty string rather than indexing the dictionary when the configured
                // type is not one of the three entries.
                return UnitDictionary.ContainsKey(Config.UnitTypeTQConcentrationAdditionFluorescence)
                    ? UnitDictionary[Config.UnitTypeTQConcentrationAdditionFluorescence].Unit
                    : "";
            }
        }

        /// <summary>
        /// Factor, Offset and DecimalPlaces share Unit's guard, with 1, 0 and 2 as the fallbacks
        /// for an unknown configured type.
        /// </summary>
        public double Factor
        {
            get
            {
                return UnitDictionary.ContainsKey(Config.UnitTypeTQConcentrationAdditionFluorescence)
                    ? UnitDictionary[Config.UnitTypeTQConcentrationAdditionFluorescence].Factor
                    : 1;
            }
        }

        public double Offset
        {
            get
            {
                return UnitDictionary.ContainsKey(Config.UnitTypeTQConcentrationAdditionFluorescence)
                    ? UnitDictionary[Config.UnitTypeTQConcentrationAdditionFluorescence].Offset
                    : 0;
            }
        }

        public int DecimalPlaces
        {
            get
            {
                return UnitDictionary.ContainsKey(Config.UnitTypeTQConcentrationAdditionFluorescence)
                    ? UnitDictionary[Config.UnitTypeTQConcentrationAdditionFluorescence].DecimalPlaces
                    : 2;
            }
        }

        private static UnitTQConcentrationAdditionFluorescenceList instance;

        /// <summary>
        /// The instance is created on first access only, so every caller shares one dictionary.
        /// </summary>
        public static UnitTQConcentrationAdditionFluorescenceList Instance
        {
            get
            {
                if (instance == null)
                    instance = new UnitTQConcentrationAdditionFluorescenceList();

                return instance;
            }
        }

        private UnitTQConcentrationAdditionFluorescenceList() 
        {
            // Running Update here guarantees the three entries exist before Instance returns.
            Update();
        }
        #endregion

        #region public functions
        public double ValueFromBaseAsFloat(double value)
        {
            // Each short overload passes the configured type as read at that moment, so a change
            // in Config applies to the very next call.
            return ValueFromBaseAsFloat(value, Config.UnitTypeTQConcentrationAdditionFluorescence);
        }

        public double ValueFromBaseAsFloat(string value)
        {
            return ValueFromBaseAsFloat(value, Config.UnitTypeTQConcentrationAdditionFluorescence);
        }

        public string ValueFromBaseAsString(double value)
        {
            return ValueFromBaseAsString(value, Config.UnitTypeTQConcentrationAdditionFluorescence);
        }

        public double ValueToBaseAsFloat(double value)
        {
            return ValueToBaseAsFloat(value, Config.UnitTypeTQConcentrationAdditionFluorescence);
        }

        public void Update()
        {
            Type = UnitListTypes.TQConcentration;
            // Clearing before adding allows a later call to rebuild all entries, such as with new
            // strings from LngMng, without duplicating a unit type.
            UnitDictionary.Clear();
            // Each factor below is one thousandth of the one before it: gram, then milligram, then
            // microgram.
            UnitDictionary.AddUnit(UnitTypes.TQConcentrationGrammPerLiter, 
                                   LngMng.GetString("UnitConcentration_g_per_l"), 
                                   0.9999999999999998, 
                                   2);
            UnitDictionary.AddUnit(UnitTypes.TQConcentrationMilligrammPerLiter, 
                                   LngMng.GetString("UnitConcentration_mg_per_l"), 
                                   0.0009999999999999998, 
                                   2);
            UnitDictionary.AddUnit(UnitTypes.TQConcentrationMicrogrammPerLiter, 
                                   LngMng.GetString("UnitConcentration_ug_per_l"), 
                                   9.999999999999997E-07, 
                                   2);
        }

        public override UnitTypes TypeFromFactor(double value)
        {
            // Where the base finds no unit for the factor and returns NONE, milligrams per liter
            // is used, not grams as in the conductivity lists.
            var res = base.TypeFromFactor(value);
            return res != UnitTypes.NONE 
                ? res 
                : UnitTypes.TQConcentrationMilligrammPerLiter;
        }

        public override UnitTypes TypeFromUnit(string value)
        {
            // Unrecognized unit text also resolves to milligrams per liter, so NONE is never
            // returned.
            var res = base.TypeFromUnit(value);
            return res != UnitTypes.NONE 
                ? res 
                : UnitTypes.TQConcentrationMilligrammPerLiter;
        }
        #endregion
    }
}

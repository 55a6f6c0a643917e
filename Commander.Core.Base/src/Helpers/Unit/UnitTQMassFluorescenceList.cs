/*
 * Keeps one shared list of mass units (kg, g, mg, ug, lb, oz) for the TQ mass fluorescence
 * setting, and resolves the unit currently chosen in Config.UnitTypeTQMassFluorescence. The first
 * access to Instance builds the list through Update, which fills UnitDictionary with a localized
 * label, a factor and a number of decimal places for each unit. The Unit, Factor, Offset and
 * DecimalPlaces getters and the conversion wrappers all look up that configured type. When the
 * configured type is missing from the dictionary, the getters return neutral defaults, and type
 * lookups by factor or by unit fall back to grams.
 */
using System;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Unit;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Base.Helpers.Unit
{
    public class UnitTQMassFluorescenceList : UnitList
    {
        /// <summary>
        /// Created on the first read of Instance and reused for every later read.
        /// </summary>
        private static UnitTQMassFluorescenceList instance;

        public string Unit
        {
            get
            {
                // Returns an empty string rather than failing when the configured type is not one
                // of the entries Update added.
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQMassFluorescence))
                {
                    return UnitDictionary[Config.UnitTypeTQMassFluorescence].Unit;
                }

                return "";
            }
        }

        public double Factor
        {
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQMassFluorescence))
                {
                    return UnitDictionary[Config.UnitTypeTQMassFluorescence].Factor;
                }

                // A factor of 1 and an offset of 0 act as neutral defaults when the configured
                // entry is absent; the 1f literal is widened to double.
                return 1f;
            }
        }

        public double Offset
        {
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQMassFluorescence))
                {
                    return UnitDictionary[Config.UnitTypeTQMassFluorescence].Offset;
                }

                return 0;
            }
        }

        public int DecimalPlaces
        {
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQMassFluorescence))
                {
                    return UnitDictionary[Config.UnitTypeTQMassFluorescence].DecimalPlaces;
                }

                // Two decimal places is the fallback when the configured type is absent.
                return 2;
            }
        }

        public static UnitTQMassFluorescenceList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UnitTQMassFluorescenceList();
                }

                return instance;
            }
        }

        private UnitTQMassFluorescenceList()
        {
            // Filling the dictionary here means Instance never hands out an empty list.
            Update();
        }

        public double ValueFromBaseAsFloat(double value)
        {
            // Each wrapper passes the configured type to the UnitList overload that takes a type,
            // so a conversion uses whichever unit Config holds at the moment of the call.
            return ValueFromBaseAsFloat(value, Config.UnitTypeTQMassFluorescence);
        }

        public double ValueFromBaseAsFloat(string value)
        {
            return ValueFromBaseAsFloat(value, Config.UnitTypeTQMassFluorescence);
        }

        public string ValueFromBaseAsString(double value)
        {
            return ValueFromBaseAsString(value, Config.UnitTypeTQMassFluorescence);
        }

        public double ValueToBaseAsFloat(double value)
        {
            return ValueToBaseAsFloat(value, Config.UnitTypeTQMassFluorescence);
        }

        public void Update()
        {
            Type = UnitListTypes.Mass;

            // Clearing first lets Update run again without duplicate keys; labels are fetched from
            // LngMng on each run, so a re-run takes the strings it returns at that time.
            UnitDictionary.Clear();

            // The two numbers are the factor and then the decimal places; kg has factor 1, so each
            // factor is the unit's size in kilograms, e.g. 1 lb = 0.45359237 kg and 1 g = 0.001
            // kg.
            UnitDictionary.AddUnit(UnitTypes.UnitTypeTQMassFluorescence_kg, LngMng.GetString("UnitMass_kg"), 1, 3);
            UnitDictionary.AddUnit(UnitTypes.UnitTypeTQMassFluorescence_g, LngMng.GetString("UnitMass_g"), 0.001, 3);
            UnitDictionary.AddUnit(UnitTypes.UnitTypeTQMassFluorescence_mg, LngMng.GetString("UnitMass_mg"), 0.000001, 1);
            UnitDictionary.AddUnit(UnitTypes.UnitTypeTQMassFluorescence_ug, LngMng.GetString("UnitMass_ug"), 0.000000001, 0);
            UnitDictionary.AddUnit(UnitTypes.UnitTypeTQMassFluorescence_lb, LngMng.GetString("UnitMass_lb"), 0.45359237, 3);
            UnitDictionary.AddUnit(UnitTypes.UnitTypeTQMassFluorescence_oz, LngMng.GetString("UnitMass_oz"), 0.028349523125, 3);

            // Raised only once all six entries are in place.
            RaiseAllPropertiesChanged();
        }

        public override UnitTypes TypeFromFactor(double value)
        {
            // When the base lookup yields NONE, grams are returned instead, so callers always
            // receive a mass type; e.g. a factor of 0.5, which matches no entry, maps to g.
            UnitTypes type = base.TypeFromFactor(value);

            if (type != UnitTypes.NONE)
            {
                return type;
            }

            return UnitTypes.UnitTypeTQMassFluorescence_g;
        }

        public override UnitTypes TypeFromUnit(string value)
        {
            UnitTypes type = base.TypeFromUnit(value);

            if (type != UnitTypes.NONE)
            {
                return type;
            }

            return UnitTypes.UnitTypeTQMassFluorescence_g;
        }
    }
}

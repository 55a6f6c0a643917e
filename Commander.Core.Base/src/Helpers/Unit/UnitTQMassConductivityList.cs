/*
 * Holds the one shared list of mass units for conductivity-based values, keyed by
 * Config.UnitTypeTQMassConductivity. The private constructor fills five entries through Update,
 * and Instance returns the single object. The properties and the single-argument conversions look
 * up the configured type on every call. Lookups by factor or label that find nothing fall back to
 * kilograms.
 */
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;

namespace Commander.Core.Base.Helpers.Unit
{
    public class UnitTQMassConductivityList : UnitList
    {
        #region Member Definition
        /// <summary>
        /// Shared instance, created on the first read of Instance and not replaced by any code in
        /// this class.
        /// </summary>
        private static UnitTQMassConductivityList instance;
        #endregion


        #region Properties
        public string Unit
        {
            // Gives the configured unit's label, or an empty string when that type is not among
            // the five mass entries.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQMassConductivity))
                    return UnitDictionary[Config.UnitTypeTQMassConductivity].Unit;

                return "";
            }
        }


        public double Factor
        {
            // A missing configured type gives 1.0, the kilogram factor.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQMassConductivity))
                    return UnitDictionary[Config.UnitTypeTQMassConductivity].Factor;

                return 1.0;
            }
        }


        public double Offset
        {
            // Update passes no offsets, so this is the entry's stored offset, or 0.0 when the type
            // is absent.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQMassConductivity))
                    return UnitDictionary[Config.UnitTypeTQMassConductivity].Offset;

                return 0.0;
            }
        }


        public int DecimalPlaces
        {
            // The fallback of 2 decimals is not used by any entry registered below.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQMassConductivity))
                    return UnitDictionary[Config.UnitTypeTQMassConductivity].DecimalPlaces;

                return 2;
            }
        }


        public static UnitTQMassConductivityList Instance
        {
            // Built lazily on first access; every later read returns the same object.
            get
            {
                if (instance == null)
                    instance = new UnitTQMassConductivityList();

                return instance;
            }
        }
        #endregion


        #region Constructors
        /// <summary>
        /// Update runs in the constructor so the table is filled before use.
        /// </summary>
        private UnitTQMassConductivityList() { Update(); }
        #endregion


        #region Methods
        /// <summary>
        /// The wrappers forward to the base conversions with the configured mass type.
        /// </summary>
        public double ValueFromBaseAsFloat(double value) { return ValueFromBaseAsFloat(value, Config.UnitTypeTQMassConductivity); }
        public double ValueFromBaseAsFloat(string value) { return ValueFromBaseAsFloat(value, Config.UnitTypeTQMassConductivity); }
        public string ValueFromBaseAsString(double value) { return ValueFromBaseAsString(value, Config.UnitTypeTQMassConductivity); }
        public double ValueToBaseAsFloat(double value) { return ValueToBaseAsFloat(value, Config.UnitTypeTQMassConductivity); }


        /// <summary>
        /// Rebuilds the mass table with labels from LngMng; a repeated call refreshes the texts.
        /// </summary>
        public void Update()
        {
            Type = UnitListTypes.Mass;


            // Cleared first so that rebuilding does not add the units twice.
            UnitDictionary.Clear();
            // The factors are relative to the kilogram: g is 0.001, and mg is 0.000001. The ounce
            // is a sixteenth of the pound: 0.45359237 / 16 = 0.028349523125.
            UnitDictionary.AddUnit(UnitTypes.Mass_kg, LngMng.GetString("UnitMass_kg"), 1.0, 3);
            UnitDictionary.AddUnit(UnitTypes.Mass_g, LngMng.GetString("UnitMass_g"), 0.001, 3);
            UnitDictionary.AddUnit(UnitTypes.Mass_mg, LngMng.GetString("UnitMass_mg"), 0.000001, 1);
            UnitDictionary.AddUnit(UnitTypes.Mass_lb, LngMng.GetString("UnitMass_lb"), 0.45359237, 3);
            UnitDictionary.AddUnit(UnitTypes.Mass_oz, LngMng.GetString("UnitMass_oz"), 0.028349523125, 3);

            // Raised after the table is complete.
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Uses the base lookup first; NONE becomes kilograms, so callers always get a type that is
        /// in this list.
        /// </summary>
        public override UnitTypes TypeFromFactor(double value)
        {
            UnitTypes type = base.TypeFromFactor(value);

            if (type != UnitTypes.NONE) return type;

            return UnitTypes.Mass_kg;
        }

        /// <summary>
        /// A label that is not in the list resolves to kilograms as well.
        /// </summary>
        public override UnitTypes TypeFromUnit(string value)
        {
            UnitTypes type = base.TypeFromUnit(value);

            if (type != UnitTypes.NONE) return type;

            return UnitTypes.Mass_kg;
        }
        #endregion
    }
}

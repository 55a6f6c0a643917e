/*
 * Holds the one shared list of distance units for dissolution values. It reports the unit chosen
 * in Config.UnitTypeTQDistanceDissolution, with a label, factor, offset and decimal places for it.
 * The private constructor calls Update, so the nine entries exist before Instance returns the
 * object. The properties and conversion wrappers read the configured type on every call. Lookups
 * by factor or by label that find nothing fall back to metres.
 */
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;

namespace Commander.Core.Base.Helpers.Unit
{
    public class UnitTQDistanceDissolutionList : UnitList
    {
        #region Member Definition
        /// <summary>
        /// Shared instance, created on the first read of Instance and not replaced by any code in
        /// this class.
        /// </summary>
        private static UnitTQDistanceDissolutionList instance;
        #endregion


        #region Properties
        public string Unit
        {
            // Gives the label of the configured unit, or an empty string when that type is not
            // among the nine distance entries.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQDistanceDissolution))
                    return UnitDictionary[Config.UnitTypeTQDistanceDissolution].Unit;

                return "";
            }
        }


        public double Factor
        {
            // A configured type that is missing from the dictionary gives 1.0, the same factor the
            // metre entry has.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQDistanceDissolution))
                    return UnitDictionary[Config.UnitTypeTQDistanceDissolution].Factor;

                return 1.0;
            }
        }


        public double Offset
        {
            // Update passes no offsets, so this returns the entry's stored offset, or 0.0 when the
            // configured type is absent.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQDistanceDissolution))
                    return UnitDictionary[Config.UnitTypeTQDistanceDissolution].Offset;

                return 0.0;
            }
        }


        public int DecimalPlaces
        {
            // The fallback of 2 is the same count that the dm entry registers.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQDistanceDissolution))
                    return UnitDictionary[Config.UnitTypeTQDistanceDissolution].DecimalPlaces;

                return 2;
            }
        }


        public static UnitTQDistanceDissolutionList Instance
        {
            // Built lazily on first access; every later read returns the same object.
            get
            {
                if (instance == null)
                    instance = new UnitTQDistanceDissolutionList();

                return instance;
            }
        }
        #endregion


        #region Constructors
        /// <summary>
        /// Update runs in the constructor so the list is complete before anyone can use it.
        /// </summary>
        private UnitTQDistanceDissolutionList() { Update(); }
        #endregion


        #region Methods
        /// <summary>
        /// These wrappers add the configured type to the base overloads, converting between base
        /// values and the chosen unit.
        /// </summary>
        public double ValueFromBaseAsFloat(double value) { return ValueFromBaseAsFloat(value, Config.UnitTypeTQDistanceDissolution); }
        public double ValueFromBaseAsFloat(string value) { return ValueFromBaseAsFloat(value, Config.UnitTypeTQDistanceDissolution); }
        public string ValueFromBaseAsString(double value) { return ValueFromBaseAsString(value, Config.UnitTypeTQDistanceDissolution); }
        public double ValueToBaseAsFloat(double value) { return ValueToBaseAsFloat(value, Config.UnitTypeTQDistanceDissolution); }


        /// <summary>
        /// Rebuilds the distance table. The labels come from LngMng, so calling this again picks up
        /// changed texts.
        /// </summary>
        public void Update()
        {
            Type = UnitListTypes.Distance;


            // Clearing first keeps a repeated call from adding the units a second time.
            UnitDictionary.Clear();
            // The factors are relative to the metre at 1.0: km is 1000, mm is 0.001, and ft is
            // 0.3048. Decimal places shrink as the unit gets smaller (km 4, m 3, dm 2, cm 1, mm
            // 0), so a displayed length keeps about the same resolution in any metric unit.
            UnitDictionary.AddUnit(UnitTypes.Distance_m, LngMng.GetString("UnitDistance_m"), 1.0, 3);
            UnitDictionary.AddUnit(UnitTypes.Distance_km, LngMng.GetString("UnitDistance_km"), 1000.0, 4);
            UnitDictionary.AddUnit(UnitTypes.Distance_dm, LngMng.GetString("UnitDistance_dm"), 0.1, 2);
            UnitDictionary.AddUnit(UnitTypes.Distance_cm, LngMng.GetString("UnitDistance_cm"), 0.01, 1);
            UnitDictionary.AddUnit(UnitTypes.Distance_mm, LngMng.GetString("UnitDistance_mm"), 0.001, 0);
            UnitDictionary.AddUnit(UnitTypes.Distance_ft, LngMng.GetString("UnitDistance_ft"), 0.3048, 3);
            UnitDictionary.AddUnit(UnitTypes.Distance_in, LngMng.GetString("UnitDistance_in"), 0.0254, 1);
            UnitDictionary.AddUnit(UnitTypes.Distance_yd, LngMng.GetString("UnitDistance_yd"), 0.9144000000000001, 3);
            UnitDictionary.AddUnit(UnitTypes.Distance_mi, LngMng.GetString("UnitDistance_mi"), 1609.344, 4);

            // Raised only after all nine entries are in place, so anything that reacts to it reads
            // the complete list.
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Uses the base lookup first; NONE becomes metres, so callers always get a type that is in
        /// this list.
        /// </summary>
        public override UnitTypes TypeFromFactor(double value)
        {
            UnitTypes type = base.TypeFromFactor(value);

            if (type != UnitTypes.NONE) return type;

            return UnitTypes.Distance_m;
        }

        /// <summary>
        /// A label that is not in the list resolves to metres, the same fallback as TypeFromFactor.
        /// </summary>
        public override UnitTypes TypeFromUnit(string value)
        {
            UnitTypes type = base.TypeFromUnit(value);

            if (type != UnitTypes.NONE) return type;

            return UnitTypes.Distance_m;
        }
        #endregion
    }
}

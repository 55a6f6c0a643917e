/*
 * Holds the one shared list of fluorescence concentration units and answers questions about the
 * unit chosen in Config.UnitTypeTQConcentrationFluorescence. The constructor is private and fills
 * the list through Update, so outside code reaches the list only through Instance. The properties
 * and single-argument conversion wrappers look up the configured type on every call, so a changed
 * setting takes effect without rebuilding the list. Lookups by factor or by label fall back to
 * mg/l instead of returning NONE.
 */
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;

namespace Commander.Core.Base.Helpers.Unit
{
    public class UnitTQConcentrationFluorescenceList : UnitList
    {
        #region Member Definition
        /// <summary>
        /// Shared instance, created on the first read of Instance and not replaced by any code in
        /// this class.
        /// </summary>
        private static UnitTQConcentrationFluorescenceList instance;
        #endregion


        #region Properties
        public string Unit
        {
            // Gives the label of the configured unit, or an empty string when the configured type
            // is not one of the three entries in the dictionary.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQConcentrationFluorescence))
                    return UnitDictionary[Config.UnitTypeTQConcentrationFluorescence].Unit;

                return "";
            }
        }


        public double Factor
        {
            // A configured type that is missing from the dictionary yields 1.0, the neutral
            // factor.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQConcentrationFluorescence))
                    return UnitDictionary[Config.UnitTypeTQConcentrationFluorescence].Factor;

                return 1.0;
            }
        }


        public double Offset
        {
            // None of the AddUnit calls in Update passes an offset, so this returns whatever the
            // entry holds by default, or 0.0 when the type is missing.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQConcentrationFluorescence))
                    return UnitDictionary[Config.UnitTypeTQConcentrationFluorescence].Offset;

                return 0.0;
            }
        }


        public int DecimalPlaces
        {
            // The fallback of 2 matches the decimal places that every entry in Update registers.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQConcentrationFluorescence))
                    return UnitDictionary[Config.UnitTypeTQConcentrationFluorescence].DecimalPlaces;

                return 2;
            }
        }


        public static UnitTQConcentrationFluorescenceList Instance
        {
            // Built lazily on first access; later reads return the same object.
            get
            {
                if (instance == null)
                    instance = new UnitTQConcentrationFluorescenceList();

                return instance;
            }
        }
        #endregion


        #region Constructors
        /// <summary>
        /// Update runs inside the constructor, so the dictionary is already filled when Instance
        /// hands the object out.
        /// </summary>
        private UnitTQConcentrationFluorescenceList() { Update(); }
        #endregion


        #region Methods
        /// <summary>
        /// Each wrapper passes the configured type to the matching base overload, so callers
        /// convert without naming a unit.
        /// </summary>
        public double ValueFromBaseAsFloat(double value) { return ValueFromBaseAsFloat(value, Config.UnitTypeTQConcentrationFluorescence); }
        public double ValueFromBaseAsFloat(string value) { return ValueFromBaseAsFloat(value, Config.UnitTypeTQConcentrationFluorescence); }
        public string ValueFromBaseAsString(double value) { return ValueFromBaseAsString(value, Config.UnitTypeTQConcentrationFluorescence); }
        public double ValueToBaseAsFloat(double value) { return ValueToBaseAsFloat(value, Config.UnitTypeTQConcentrationFluorescence); }


        /// <summary>
        /// Rebuilds the three entries. The labels come from LngMng, so calling this again refreshes
        /// them to the current texts.
        /// </summary>
        public void Update()
        {
            Type = UnitListTypes.Concentration;


            // Cleared first, so a repeated call rebuilds the list instead of adding entries on top
            // of the old ones.
            UnitDictionary.Clear();
            // The factors keep fixed ratios: mg/l is a thousandth of g/l (0.0009999999999999998 /
            // 0.9999999999999998 ≈ 0.001), and µg/l is a millionth.
            UnitDictionary.AddUnit(UnitTypes.ConcentrationFluorescence_g_per_l, LngMng.GetString("UnitConcentration_g_per_l"), 0.9999999999999998, 2);
            UnitDictionary.AddUnit(UnitTypes.ConcentrationFluorescence_mg_per_l, LngMng.GetString("UnitConcentration_mg_per_l"), 0.0009999999999999998, 2);
            UnitDictionary.AddUnit(UnitTypes.ConcentrationFluorescence_ug_per_l, LngMng.GetString("UnitConcentration_ug_per_l"), 9.999999999999997E-07, 2);
        }

        /// <summary>
        /// Uses the base lookup first and maps NONE to mg/l, so callers always get a type that this
        /// list contains.
        /// </summary>
        public override UnitTypes TypeFromFactor(double value)
        {
            UnitTypes type = base.TypeFromFactor(value);

            if (type != UnitTypes.NONE) return type;

            return UnitTypes.ConcentrationFluorescence_mg_per_l;
        }

        /// <summary>
        /// Same fallback as TypeFromFactor: a label that is not in the list resolves to mg/l.
        /// </summary>
        public override UnitTypes TypeFromUnit(string value)
        {
            UnitTypes type = base.TypeFromUnit(value);

            if (type != UnitTypes.NONE) return type;

            return UnitTypes.ConcentrationFluorescence_mg_per_l;
        }
        #endregion
    }
}

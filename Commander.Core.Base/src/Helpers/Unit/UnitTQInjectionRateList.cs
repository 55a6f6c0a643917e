/*
 * Holds the one shared list of discharge units for injection rates, keyed by
 * Config.UnitTypeTQInjectionRate. The private constructor fills six entries through Update, and
 * Instance hands out the single object. The properties and single-argument conversions read the
 * configured type on every call. When a label is not in this list, TypeFromUnit asks the shared
 * discharge list as a second source, but accepts its answer only if this list contains that type.
 * Lookups that still find nothing fall back to m³/s.
 */
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;

namespace Commander.Core.Base.Helpers.Unit
{
    public class UnitTQInjectionRateList : UnitList
    {
        #region Member Definition
        /// <summary>
        /// Shared instance, created on the first read of Instance and not replaced by any code in
        /// this class.
        /// </summary>
        private static UnitTQInjectionRateList instance;
        #endregion


        #region Properties
        public string Unit
        {
            // Gives the configured unit's label, or an empty string when that type is not among
            // the six entries.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQInjectionRate))
                    return UnitDictionary[Config.UnitTypeTQInjectionRate].Unit;

                return "";
            }
        }


        public double Factor
        {
            // A missing configured type gives 1.0, the factor of the m³/s entry.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQInjectionRate))
                    return UnitDictionary[Config.UnitTypeTQInjectionRate].Factor;

                return 1.0;
            }
        }


        public double Offset
        {
            // No offsets are passed in Update, so this is the stored default, or 0.0 when the type
            // is absent.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQInjectionRate))
                    return UnitDictionary[Config.UnitTypeTQInjectionRate].Offset;

                return 0.0;
            }
        }


        public int DecimalPlaces
        {
            // The fallback of 2 decimals is not used by any registered entry, which all use 1 or
            // 3.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQInjectionRate))
                    return UnitDictionary[Config.UnitTypeTQInjectionRate].DecimalPlaces;

                return 2;
            }
        }


        public static UnitTQInjectionRateList Instance
        {
            // Built lazily on first access; later reads return the same object.
            get
            {
                if (instance == null)
                    instance = new UnitTQInjectionRateList();

                return instance;
            }
        }
        #endregion


        #region Constructors
        /// <summary>
        /// Update runs in the constructor so the six entries exist before Instance returns.
        /// </summary>
        private UnitTQInjectionRateList() { Update(); }
        #endregion


        #region Methods
        /// <summary>
        /// The wrappers pass the configured injection-rate type to the base conversions.
        /// </summary>
        public double ValueFromBaseAsFloat(double value) { return ValueFromBaseAsFloat(value, Config.UnitTypeTQInjectionRate); }
        public double ValueFromBaseAsFloat(string value) { return ValueFromBaseAsFloat(value, Config.UnitTypeTQInjectionRate); }
        public string ValueFromBaseAsString(double value) { return ValueFromBaseAsString(value, Config.UnitTypeTQInjectionRate); }
        public double ValueToBaseAsFloat(double value) { return ValueToBaseAsFloat(value, Config.UnitTypeTQInjectionRate); }


        /// <summary>
        /// Rebuilds the discharge table with labels from LngMng; calling it again refreshes the
        /// texts.
        /// </summary>
        public void Update()
        {
            Type = UnitListTypes.Discharge;


            // Cleared first so a rebuild does not add the entries a second time.
            UnitDictionary.Clear();
            // The factors are relative to m³/s at 1.0: l/s is 0.001, m³/h is 1/3600 ≈ 0.000278,
            // and l/min is 0.001/60 ≈ 1.667E-05.
            UnitDictionary.AddUnit(UnitTypes.Discharge_m3_per_s, LngMng.GetString("UnitDischarge_m3_per_s"), 1.0, 3);
            UnitDictionary.AddUnit(UnitTypes.Discharge_l_per_s, LngMng.GetString("UnitDischarge_l_per_s"), 0.0010000000000000002, 1);
            UnitDictionary.AddUnit(UnitTypes.Discharge_l_per_min, LngMng.GetString("UnitDischarge_l_per_min"), 1.666666666666667E-05, 3);
            UnitDictionary.AddUnit(UnitTypes.Discharge_m3_per_h, LngMng.GetString("UnitDischarge_m3_per_h"), 0.0002777777777777778, 1);
            UnitDictionary.AddUnit(UnitTypes.Discharge_ft3_per_s, LngMng.GetString("UnitDischarge_ft3_per_s"), 0.028316846592000004, 3);
            UnitDictionary.AddUnit(UnitTypes.Discharge_usgal_per_min, LngMng.GetString("UnitDischarge_usgal_per_min"), 6.309019639999999E-05, 3);

            // Raised once all six entries are present.
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Uses the base lookup first; NONE becomes m³/s, so callers always get a type that is in
        /// this list.
        /// </summary>
        public override UnitTypes TypeFromFactor(double value)
        {
            UnitTypes type = base.TypeFromFactor(value);

            if (type != UnitTypes.NONE) return type;

            return UnitTypes.Discharge_m3_per_s;
        }

        /// <summary>
        /// Tries three steps in order: this list's own labels, then the shared discharge list, then
        /// m³/s. The containment check keeps a discharge type that this list does not register from
        /// leaking out; such a label ends at m³/s instead.
        /// </summary>
        public override UnitTypes TypeFromUnit(string value)
        {
            UnitTypes type = base.TypeFromUnit(value);

            if (type != UnitTypes.NONE) return type;

            type = UnitDischargeList.Instance.TypeFromUnit(value);
            if (type != UnitTypes.NONE && UnitDictionary.ContainsKey(type))
                return type;

            return UnitTypes.Discharge_m3_per_s;
        }
        #endregion
    }
}

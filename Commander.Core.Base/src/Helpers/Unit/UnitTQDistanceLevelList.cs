/*
 * Holds the one shared list of distance units for level values, read through the unit chosen in
 * Config.UnitTypeTQDistanceLevel. Its table is the same nine units, factors and decimal places as
 * the dissolution distance list. The only difference is that lookups by factor or by label that
 * find nothing fall back to centimetres. The private constructor fills the list through Update.
 * The properties and conversion wrappers re-read the configured type on every call.
 */
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;

namespace Commander.Core.Base.Helpers.Unit
{
    public class UnitTQDistanceLevelList : UnitList
    {
        #region Member Definition
        /// <summary>
        /// Shared instance, created on the first read of Instance and not replaced by any code in
        /// this class.
        /// </summary>
        private static UnitTQDistanceLevelList instance;
        #endregion


        #region Properties
        public string Unit
        {
            // Gives the configured unit's label, or an empty string when that type is not one of
            // the distance entries.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQDistanceLevel))
                    return UnitDictionary[Config.UnitTypeTQDistanceLevel].Unit;

                return "";
            }
        }


        public double Factor
        {
            // Falls back to 1.0 when the configured type is missing. That matches the metre entry,
            // not the centimetre entry that the type lookups fall back to.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQDistanceLevel))
                    return UnitDictionary[Config.UnitTypeTQDistanceLevel].Factor;

                return 1.0;
            }
        }


        public double Offset
        {
            // Update registers no offsets, so this is the entry's stored offset, or 0.0 when the
            // type is absent.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQDistanceLevel))
                    return UnitDictionary[Config.UnitTypeTQDistanceLevel].Offset;

                return 0.0;
            }
        }


        public int DecimalPlaces
        {
            // The fallback is 2 decimals, not the 1 decimal that the centimetre entry registers.
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeTQDistanceLevel))
                    return UnitDictionary[Config.UnitTypeTQDistanceLevel].DecimalPlaces;

                return 2;
            }
        }


        public static UnitTQDistanceLevelList Instance
        {
            // Built lazily on first access; later reads return the same object.
            get
            {
                if (instance == null)
                    instance = new UnitTQDistanceLevelList();

                return instance;
            }
        }
        #endregion


        #region Constructors
        /// <summary>
        /// The constructor calls Update so the table is filled before Instance returns.
        /// </summary>
        private UnitTQDistanceLevelList() { Update(); }
        #endregion


        #region Methods
        /// <summary>
        /// The wrappers forward to the base overloads with the configured level unit.
        /// </summary>
        public double ValueFromBaseAsFloat(double value) { return ValueFromBaseAsFloat(value, Config.UnitTypeTQDistanceLevel); }
        public double ValueFromBaseAsFloat(string value) { return ValueFromBaseAsFloat(value, Config.UnitTypeTQDistanceLevel); }
        public string ValueFromBaseAsString(double value) { return ValueFromBaseAsString(value, Config.UnitTypeTQDistanceLevel); }
        public double ValueToBaseAsFloat(double value) { return ValueToBaseAsFloat(value, Config.UnitTypeTQDistanceLevel); }


        /// <summary>
        /// Rebuilds the table with labels from LngMng, so a repeated call refreshes the texts.
        /// </summary>
        public void Update()
        {
            Type = UnitListTypes.Distance;


            // Cleared first so that rebuilding does not add the entries twice.
            UnitDictionary.Clear();
            // The factors are relative to the metre: 1 cm is 0.01, and 1 in is 0.0254. The decimal
            // places step down from km (4) to mm (0).
            UnitDictionary.AddUnit(UnitTypes.Distance_m, LngMng.GetString("UnitDistance_m"), 1.0, 3);
            UnitDictionary.AddUnit(UnitTypes.Distance_km, LngMng.GetString("UnitDistance_km"), 1000.0, 4);
            UnitDictionary.AddUnit(UnitTypes.Distance_dm, LngMng.GetString("UnitDistance_dm"), 0.1, 2);
            UnitDictionary.AddUnit(UnitTypes.Distance_cm, LngMng.GetString("UnitDistance_cm"), 0.01, 1);
            UnitDictionary.AddUnit(UnitTypes.Distance_mm, LngMng.GetString("UnitDistance_mm"), 0.001, 0);
            UnitDictionary.AddUnit(UnitTypes.Distance_ft, LngMng.GetString("UnitDistance_ft"), 0.3048, 3);
            UnitDictionary.AddUnit(UnitTypes.Distance_in, LngMng.GetString("UnitDistance_in"), 0.0254, 1);
            UnitDictionary.AddUnit(UnitTypes.Distance_yd, LngMng.GetString("UnitDistance_yd"), 0.9144000000000001, 3);
            UnitDictionary.AddUnit(UnitTypes.Distance_mi, LngMng.GetString("UnitDistance_mi"), 1609.344, 4);

            // Raised after the table is complete, so anything that reacts to it sees all entries.
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Uses the base lookup first; NONE becomes centimetres instead of metres.
        /// </summary>
        public override UnitTypes TypeFromFactor(double value)
        {
            UnitTypes type = base.TypeFromFactor(value);

            if (type != UnitTypes.NONE) return type;

            return UnitTypes.Distance_cm;
        }
        

        /// <summary>
        /// A label that is not in the list also resolves to centimetres.
        /// </summary>
        public override UnitTypes TypeFromUnit(string value)
        {
            UnitTypes type = base.TypeFromUnit(value);

            if (type != UnitTypes.NONE) return type;

            return UnitTypes.Distance_cm;
        }
        #endregion
    }
}

/*
 * Holds one shared, lazily created list of area units (m², dm², cm², mm², ft², in², yd²). Each
 * unit's factor is its size in square metres, so m² is the reference with factor 1. The properties
 * and single-argument conversions read the unit chosen in Config.UnitTypeArea and use defaults
 * when that type is not in the list. Text is matched to a unit by the base lookup, then by exact
 * symbols, then by normalised aliases. Factors and standard symbols also have fixed tables that
 * work for types missing from the list.
 */
using System;
using Melvato.Core.Common.Helpers.Unit;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Base.Helpers.Unit
{
    public class UnitAreaList : UnitList
    {
        #region Properties

        /// <summary>
        /// Each property falls back when the configured type is absent: empty unit text, factor 1,
        /// offset 0 and 2 decimal places.
        /// </summary>
        public string Unit { get { if (UnitDictionary.ContainsKey(Config.UnitTypeArea)) return UnitDictionary[Config.UnitTypeArea].Unit; else return ""; } }

        public double Factor { get { if (UnitDictionary.ContainsKey(Config.UnitTypeArea)) return UnitDictionary[Config.UnitTypeArea].Factor; else return 1; } }

        public double Offset { get { if (UnitDictionary.ContainsKey(Config.UnitTypeArea)) return UnitDictionary[Config.UnitTypeArea].Offset; else return 0; } }

        public int DecimalPlaces { get { if (UnitDictionary.ContainsKey(Config.UnitTypeArea)) return UnitDictionary[Config.UnitTypeArea].DecimalPlaces; else return 2; } }
        #endregion

        #region Singleton

        private static UnitAreaList instance = null;
        /// <summary>
        /// Created on first read; the private constructor runs Update, so the instance is populated
        /// before it is returned.
        /// </summary>
        public static UnitAreaList Instance
        {
            get
            {
                if (UnitAreaList.instance == null)
                {
                    UnitAreaList.instance = new UnitAreaList();
                }
                return UnitAreaList.instance;
            }
        }

        #endregion

        private UnitAreaList()
        {
            Update();
        }

        #region Public Methods
        /// <summary>
        /// These overloads pass the configured area unit to the base conversions, so their results
        /// follow whatever Config.UnitTypeArea currently holds.
        /// </summary>
        public double ValueFromBaseAsFloat(double value)
        {
            return ValueFromBaseAsFloat(value, Config.UnitTypeArea);
        }

        public double ValueFromBaseAsFloat(string value)
        {
            return ValueFromBaseAsFloat(value, Config.UnitTypeArea);
        }

        public string ValueFromBaseAsString(double value)
        {
            return ValueFromBaseAsString(value, Config.UnitTypeArea);
        }

        public double ValueToBaseAsFloat(double value)
        {
            return ValueToBaseAsFloat(value, Config.UnitTypeArea);
        }

        public void Update()
        {
            Type = UnitListTypes.Area;
            UnitDictionary.Clear();
            UnitDictionary.AddUnit(UnitTypes.AreaM2, LngMng.GetString("UnitArea_m2"), 1, 4);
            // Factors are square metres per unit, built as the square of the length factor: dm² is
            // 0.1 × 0.1 = 0.01, and ft² is 0.3048 × 0.3048 = 0.09290304.
            UnitDictionary.AddUnit(UnitTypes.AreaDM2, LngMng.GetString("UnitArea_dm2"), (1.0 / 10.0) * (1.0 / 10.0), 2);
            UnitDictionary.AddUnit(UnitTypes.AreaCM2, LngMng.GetString("UnitArea_cm2"), 1.0 / 10000.0, 1);
            UnitDictionary.AddUnit(UnitTypes.AreaMM2, LngMng.GetString("UnitArea_mm2"), 1.0 / 1000000.0, 0);
            UnitDictionary.AddUnit(UnitTypes.AreaFT2, LngMng.GetString("UnitArea_ft2"), 0.304800 * 0.304800, 2);
            UnitDictionary.AddUnit(UnitTypes.AreaIN2, LngMng.GetString("UnitArea_in2"), (2.54 / 100.0) * (2.54 / 100.0), 2);
            UnitDictionary.AddUnit(UnitTypes.AreaYD2, LngMng.GetString("UnitArea_yd2"), 0.9144 * 0.9144, 2);
            // Called after the list is rebuilt, because Unit, Factor, Offset and DecimalPlaces
            // read the new entries and may now return different values.
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// A factor the base list cannot match yields AreaM2 rather than NONE.
        /// </summary>
        public override UnitTypes TypeFromFactor(double value)
        {
            var result = base.TypeFromFactor(value);
            if (result != UnitTypes.NONE)
                return result;
            else
                return UnitTypes.AreaM2;
        }

        public override UnitTypes TypeFromUnit(string value)
        {
            var result = base.TypeFromUnit(value);
            if (result != UnitTypes.NONE)
                return result;
            // Exact, case-sensitive symbols are checked before any normalisation.
            switch (value)
            {
                case "m²": return UnitTypes.AreaM2;
                case "dm²": return UnitTypes.AreaDM2;
                case "cm²": return UnitTypes.AreaCM2;
                case "mm²": return UnitTypes.AreaMM2;
                case "ft²": return UnitTypes.AreaFT2;
                case "in²": return UnitTypes.AreaIN2;
                case "yd²": return UnitTypes.AreaYD2;
            }
            // Trimming, lower-casing and dropping inner spaces let loose spellings match: " Sq. Ft
            // " becomes "sq.ft" and yields AreaFT2. Text that matches none of the aliases gives
            // NONE.
            value = value.Trim().ToLower().Replace(" ", "");
            switch (value)
            {
                case "m^2":
                case "m²":
                case "m2":
                case "sqm":
                case "sq.m": return UnitTypes.AreaM2;
                case "dm^2":
                case "dm²":
                case "dm2":
                case "sqdm":
                case "sq.dm": return UnitTypes.AreaDM2;
                case "cm^2":
                case "cm²":
                case "cm2":
                case "sqcm":
                case "sq.cm": return UnitTypes.AreaCM2;
                case "mm^2":
                case "mm²":
                case "mm2":
                case "sqmm":
                case "sq.mm": return UnitTypes.AreaMM2;
                case "ft^2":
                case "ft²":
                case "ft2":
                case "sqft":
                case "sq.ft":
                case "sq.ft.": return UnitTypes.AreaFT2;
                case "in^2":
                case "in²":
                case "in2":
                case "sqin":
                case "sq.in":
                case "sq.in.": return UnitTypes.AreaIN2;
                case "yd^2":
                case "yd²":
                case "yd2":
                case "sqyd":
                case "sq.yd":
                case "sq.yd.": return UnitTypes.AreaYD2;
            }
            return UnitTypes.NONE;
        }

        /// <summary>
        /// Types in the list use the base factor; other area types get the same constants as
        /// Update, and any non-area type gets 1.
        /// </summary>
        public override double FactorOfType(UnitTypes type)
        {
            if (UnitDictionary.ContainsKey(type))
                return base.FactorOfType(type);
            switch (type)
            {
                case UnitTypes.AreaM2: return 1;
                case UnitTypes.AreaDM2: return (1.0 / 10.0) * (1.0 / 10.0);
                case UnitTypes.AreaCM2: return 1.0 / 10000.0;
                case UnitTypes.AreaMM2: return 1.0 / 1000000.0;
                case UnitTypes.AreaFT2: return 0.304800 * 0.304800;
                case UnitTypes.AreaIN2: return (2.54 / 100.0) * (2.54 / 100.0);
                case UnitTypes.AreaYD2: return 0.9144 * 0.9144;
                default: return 1;
            }
        }

        /// <summary>
        /// These symbols are fixed and do not depend on the localised names in the list; types
        /// outside the area set are left to the base class.
        /// </summary>
        public override string StandardUnitOfType(UnitTypes type)
        {
            switch (type)
            {
                case UnitTypes.AreaM2: return "m²";
                case UnitTypes.AreaDM2: return "dm²";
                case UnitTypes.AreaCM2: return "cm²";
                case UnitTypes.AreaMM2: return "mm²";
                case UnitTypes.AreaFT2: return "ft²";
                case UnitTypes.AreaIN2: return "in²";
                case UnitTypes.AreaYD2: return "yd²";
                default: return base.StandardUnitOfType(type);
            }
        }
        #endregion
    }
}

/*
 * Holds four density units as one lazily created shared list with kg/m³ as the base, factor 1.
 * Every property and single-argument conversion is fixed to that unit rather than a configured
 * one. Update refills the dictionary and then raises change notification for all properties,
 * unlike the other lists shown. Unit text parsing accepts many spellings. FactorOfType and
 * StandardUnitOfType answer for known density types even when the dictionary lacks them.
 */
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;
using Melvato.Core.Common.Helpers.Unit.Constants;
using System;
using System.Text;

namespace Commander.Core.Base.Helpers.Unit {
    public class UnitDensityList : UnitList {
        private static UnitDensityList instance;
        /// <summary>
        /// Unit, Factor, Offset and DecimalPlaces are those of kg/m³, the base unit, as there is no
        /// density unit setting. Without a kg/m³ entry they return "", 1, 0 and 2.
        /// </summary>
        public string Unit {
            get {
                if (UnitDictionary.ContainsKey(UnitTypes.DENSITY_KG_PER_M3)) {
                    return UnitDictionary[UnitTypes.DENSITY_KG_PER_M3].Unit;
                }
                return "";
            }
        }
        public double Factor {
            get {
                if (UnitDictionary.ContainsKey(UnitTypes.DENSITY_KG_PER_M3)) {
                    return UnitDictionary[UnitTypes.DENSITY_KG_PER_M3].Factor;
                }
                return 1;
            }
        }
        public double Offset {
            get {
                if (UnitDictionary.ContainsKey(UnitTypes.DENSITY_KG_PER_M3)) {
                    return UnitDictionary[UnitTypes.DENSITY_KG_PER_M3].Offset;
                }
                return 0;
            }
        }
        public int DecimalPlaces {
            get {
                if (UnitDictionary.ContainsKey(UnitTypes.DENSITY_KG_PER_M3)) {
                    return UnitDictionary[UnitTypes.DENSITY_KG_PER_M3].DecimalPlaces;
                }
                return 2;
            }
        }
        /// <summary>
        /// Created on first access. The constructor runs Update, so the entries exist before any
        /// property is read.
        /// </summary>
        public static UnitDensityList Instance {
            get {
                if (instance == null) {
                    instance = new UnitDensityList();
                }
                return instance;
            }
        }
        private UnitDensityList() {
            Update();
        }


        /// <summary>
        /// These overloads convert with kg/m³.
        /// </summary>
        public double ValueFromBaseAsFloat(double value) {
            return ValueFromBaseAsFloat(value, UnitTypes.DENSITY_KG_PER_M3);
        }
        public double ValueFromBaseAsFloat(string value) {
            return ValueFromBaseAsFloat(value, UnitTypes.DENSITY_KG_PER_M3);
        }
        public string ValueFromBaseAsString(double value) {
            return ValueFromBaseAsString(value, UnitTypes.DENSITY_KG_PER_M3);
        }
        public double ValueToBaseAsFloat(double value) {
            return ValueToBaseAsFloat(value, UnitTypes.DENSITY_KG_PER_M3);
        }

        /// <summary>
        /// Factors are relative to kg/m³. g/cm³ and kg/l are about 1000, since 1 g/cm³ equals 1
        /// kg/l equals 1000 kg/m³, and mg/l is about 1/1000. g/cm³ and kg/m³ show no decimal
        /// places, kg/l three and mg/l two.
        /// </summary>
        public void Update() {
            Type = UnitListTypes.DENSITY;
            UnitDictionary.Clear();
            UnitDictionary.AddUnit(UnitTypes.DENSITY_G_PER_CM3, LngMng.GetString("UnitDensity_g_per_cm3"), /**/ 1.0d * 999.9999999999999d, 0);
            UnitDictionary.AddUnit(UnitTypes.DENSITY_KG_PER_M3, LngMng.GetString("UnitDensity_kg_per_m3"), /**/ 1.0d * 1d, 0);
            UnitDictionary.AddUnit(UnitTypes.DENSITY_KG_PER_L, LngMng.GetString("UnitDensity_kg_per_l"), /**/ 1.0d * 999.9999999999998d, 3);
            UnitDictionary.AddUnit(UnitTypes.DENSITY_MG_PER_L, LngMng.GetString("UnitDensity_mg_per_l"), /**/ 1.0d/1000.0d * 0.9999999999999998d, 2);
            // Raised after all four entries are added, so notified listeners read a complete
            // dictionary.
            RaiseAllPropertiesChanged();
        }
        /// <summary>
        /// Unknown factors fall back to kg/m³ rather than NONE.
        /// </summary>
        public override UnitTypes TypeFromFactor(double value) {
            UnitTypes result = base.TypeFromFactor(value);
            if (result != UnitTypes.NONE) { return result; }
            return UnitTypes.DENSITY_KG_PER_M3;
        }

        public override UnitTypes TypeFromUnit(string value) {
            UnitTypes result = base.TypeFromUnit(value);
            if (result != UnitTypes.NONE) { return result; }
            switch (value) {
                case "g/cm³": return UnitTypes.DENSITY_G_PER_CM3;
                case "kg/m³": return UnitTypes.DENSITY_KG_PER_M3;
                case "kg/l": return UnitTypes.DENSITY_KG_PER_L;
                case "mg/l": return UnitTypes.DENSITY_MG_PER_L;
                default:
                    // After trimming, lowering and removing spaces, the second pass accepts plain
                    // and caret exponents and equivalent names. " KG / DM^3 " becomes "kg/dm^3"
                    // and maps to kg/l, and "g/ml" maps to g/cm³.
                    value = value.Trim().ToLower().Replace(" ", "");
                    switch (value) {
                        case "g/cm³": return UnitTypes.DENSITY_G_PER_CM3;
                        case "g/cm3": return UnitTypes.DENSITY_G_PER_CM3;
                        case "kg/m³": return UnitTypes.DENSITY_KG_PER_M3;
                        case "kg/m3": return UnitTypes.DENSITY_KG_PER_M3;
                        case "g/cm^3": return UnitTypes.DENSITY_G_PER_CM3;
                        case "kg/m^3": return UnitTypes.DENSITY_KG_PER_M3;
                        case "kg/dm³": return UnitTypes.DENSITY_KG_PER_L;
                        case "kg/dm3": return UnitTypes.DENSITY_KG_PER_L;
                        case "g/ml": return UnitTypes.DENSITY_G_PER_CM3;
                        case "kg/l": return UnitTypes.DENSITY_KG_PER_L;
                        case "mg/l": return UnitTypes.DENSITY_MG_PER_L;
                        case "kg/dm^3": return UnitTypes.DENSITY_KG_PER_L;
                    }
                    break;
            }
            return UnitTypes.NONE;
        }

        /// <summary>
        /// Dictionary entries win; the switch only answers when the type is not in it. mg/l has no
        /// case there, so without an entry it gets the default 1.0, as does any non-density type.
        /// </summary>
        public override double FactorOfType(UnitTypes type) {
            if (UnitDictionary.ContainsKey(type)) {
                return base.FactorOfType(type);
            }
            switch (type) {
                case UnitTypes.DENSITY_G_PER_CM3: return 1.0d * 999.9999999999999d;
                case UnitTypes.DENSITY_KG_PER_M3: return 1.0d;
                case UnitTypes.DENSITY_KG_PER_L: return 1.0d * 999.9999999999998d;
                default: return 1.0d;
            }
        }

        /// <summary>
        /// Fixed, non-localized symbols, unlike the labels from LngMng. Each one is an exact case
        /// in TypeFromUnit, so a symbol from here maps back to its own type whenever the base
        /// lookup returns NONE. Other types go to the base class.
        /// </summary>
        public override string StandardUnitOfType(UnitTypes type) {
            switch (type) {
                case UnitTypes.DENSITY_G_PER_CM3: return "g/cm³";
                case UnitTypes.DENSITY_KG_PER_M3: return "kg/m³";
                case UnitTypes.DENSITY_KG_PER_L: return "kg/l";
                case UnitTypes.DENSITY_MG_PER_L: return "mg/l";
                default: return base.StandardUnitOfType(type);
            }
        }
    }
}

/*
 * Holds the four conductivity units as one lazily created shared list and converts values for the
 * unit chosen in the configuration. Each property and single-argument conversion overload reads
 * the session type through UnitTypeSession on every call. A change to the session or to Config
 * therefore takes effect without rebuilding the list. The inherited conversions do the arithmetic;
 * this class only supplies the type. Parsing of unit text and factors asks the base class first
 * and falls back here.
 */
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Unit.Constants;
using System;
using System.Text;

namespace Commander.Core.Base.Helpers.Unit {
    public class UnitConductivityList : UnitList {
        private static UnitConductivityList instance;
        /// <summary>
        /// Unit, Factor, Offset and DecimalPlaces use the session type. Outside TQ-Commander that type is
        /// NONE, which is never a key, so they return "", 1, 0 and 2.
        /// </summary>
        public string Unit {
            get {
                UnitTypes type = UnitTypeSession();
                if (UnitDictionary.ContainsKey(type)) {
                    return UnitDictionary[type].Unit;
                }
                return "";
            }
        }
        public double Factor {
            get {
                UnitTypes type = UnitTypeSession();
                if (UnitDictionary.ContainsKey(type)) {
                    return UnitDictionary[type].Factor;
                }
                return 1;
            }
        }
        public double Offset {
            get {
                UnitTypes type = UnitTypeSession();
                if (UnitDictionary.ContainsKey(type)) {
                    return UnitDictionary[type].Offset;
                }
                return 0;
            }
        }
        public int DecimalPlaces {
            get {
                UnitTypes type = UnitTypeSession();
                if (UnitDictionary.ContainsKey(type)) {
                    return UnitDictionary[type].DecimalPlaces;
                }
                return 2;
            }
        }

        /// <summary>
        /// Created on first access. The private constructor fills the dictionary, so the list is
        /// never seen before Update has run once.
        /// </summary>
        public static UnitConductivityList Instance {
            get {
                if (instance == null) {
                    instance = new UnitConductivityList();
                }
                return instance;
            }
        }
        private UnitConductivityList() {
            Update();
        }

        /// <summary>
        /// Only the TQ-Commander session uses the configured conductivity unit; every other session gets
        /// NONE.
        /// </summary>
        private UnitTypes UnitTypeSession() {
            if (ConfigObject.Instance.ProgramSession == ProgramSession.TQ) {
                return Config.UnitTypeTQConductivity;
            } else {
                return UnitTypes.NONE;
            }
        }

        /// <summary>
        /// These overloads pass the session type, so outside TQ-Commander the base conversion receives
        /// NONE.
        /// </summary>
        public double ValueFromBaseAsFloat(double value) {
            return ValueFromBaseAsFloat(value, UnitTypeSession());
        }
        public double ValueFromBaseAsFloat(string value) {
            return ValueFromBaseAsFloat(value, UnitTypeSession());
        }
        public string ValueFromBaseAsString(double value) {
            return ValueFromBaseAsString(value, UnitTypeSession(), false);
        }
        public string ValueFromBaseAsString(double value, bool trim) {
            return ValueFromBaseAsString(value, UnitTypeSession(), trim);
        }
        public double ValueToBaseAsFloat(double value) {
            return ValueToBaseAsFloat(value, UnitTypeSession());
        }
        /// <summary>
        /// Factors are relative to S/cm, whose factor is 1: µS/cm is 0.000001, mS/cm 0.001 and S/m
        /// 0.01, since 1 S/m equals 0.01 S/cm. Clearing first lets a later call replace the entries
        /// and re-read the localized labels rather than duplicate them.
        /// </summary>
        public void Update() {
            Type = UnitListTypes.CONDUCTIVITY;
            UnitDictionary.Clear();
            UnitDictionary.AddUnit(UnitTypes.CONDUCTIVITY_US_PER_CM, LngMng.GetString("UnitConductivity_us_per_cm"), /**/ 0.000001d, 2);
            UnitDictionary.AddUnit(UnitTypes.CONDUCTIVITY_S_PER_M, LngMng.GetString("UnitConductivity_s_per_m"), /**/ 0.01d, 3);
            UnitDictionary.AddUnit(UnitTypes.CONDUCTIVITY_S_PER_CM, LngMng.GetString("UnitConductivity_s_per_cm"), /**/ 1.0d, 3);
            UnitDictionary.AddUnit(UnitTypes.CONDUCTIVITY_MS_PER_CM, LngMng.GetString("UnitConductivity_ms_per_cm"), /**/ 0.001d, 3);
        }

        /// <summary>
        /// Unknown factors fall back to µS/cm instead of NONE; TypeFromOffset below does the same.
        /// </summary>
        public override UnitTypes TypeFromFactor(double value) {
            UnitTypes result = base.TypeFromFactor(value);
            if (result != UnitTypes.NONE) { return result; }
            return UnitTypes.CONDUCTIVITY_US_PER_CM;
        }
        public override UnitTypes TypeFromOffset(double value) {
            UnitTypes result = base.TypeFromOffset(value);
            if (result != UnitTypes.NONE) { return result; }
            return UnitTypes.CONDUCTIVITY_US_PER_CM;
        }
        public override UnitTypes TypeFromUnit(string value) {
            UnitTypes result = base.TypeFromUnit(value);
            if (result != UnitTypes.NONE) { return result; }
            // Exact symbols are tried before any normalizing, so "mS/cm" is matched as written.
            switch (value) {
                case "µS/cm": return UnitTypes.CONDUCTIVITY_US_PER_CM;
                case "S/m": return UnitTypes.CONDUCTIVITY_S_PER_M;
                case "S/cm": return UnitTypes.CONDUCTIVITY_S_PER_CM;
                case "mS/cm": return UnitTypes.CONDUCTIVITY_MS_PER_CM;
                
                default:
                    // Trimming, lowering and removing spaces makes casing irrelevant in this pass:
                    // " MS / CM " becomes "ms/cm" and maps to mS/cm, and "S/M" maps to S/m.
                    value = value.Trim().ToLower().Replace(" ", "");
                    switch (value) {
                        case "μs/cm": return UnitTypes.CONDUCTIVITY_US_PER_CM;
                        case "s/m": return UnitTypes.CONDUCTIVITY_S_PER_M;
                        case "s/cm": return UnitTypes.CONDUCTIVITY_S_PER_CM;
                        case "ms/cm": return UnitTypes.CONDUCTIVITY_MS_PER_CM;
                        
                    }
                    break;
            }
            // Unmatched text gives NONE, unlike TypeFromFactor, which callers must handle.
            return UnitTypes.NONE;
        }
    }
}

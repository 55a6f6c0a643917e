/*
 * Holds the concentration units g/l and mg/l as one lazily created shared list. It fills the
 * inherited dictionary with localized labels, factors and decimal places, and maps factors or unit
 * text back to a unit type. Lookups ask the base class first and use this file's fallbacks only
 * when it returns NONE.
 */
using Commander.Core.Lng;
using Melvato.Core.Common.Helpers.Unit.Constants;
using System;
using System.Text;

namespace Commander.Core.Base.Helpers.Unit {
    public class UnitConcentrationList : UnitList {
        private static UnitConcentrationList instance;
        public static UnitConcentrationList Instance {
            get {
                if (instance == null) {
                    instance = new UnitConcentrationList();
                }
                return instance;
            }
        }
        private UnitConcentrationList() {
            Update();
        }

        /// <summary>
        /// Clears before adding, so calling it again rebuilds both entries and re-reads their
        /// labels from LngMng instead of adding duplicates.
        /// </summary>
        public void Update() {
            Type = UnitListTypes.Concentration;
            UnitDictionary.Clear();
            UnitDictionary.AddUnit(UnitTypes.CONCENTRATION_G_PER_L, LngMng.GetString("UnitConcentration_g_per_l"), /**/ 1.0d * 0.9999999999999998d, 2);
            UnitDictionary.AddUnit(UnitTypes.CONCENTRATION_MG_PER_L, LngMng.GetString("UnitConcentration_mg_per_l"), /**/ 1.0d/1000.0d * 0.9999999999999998d, 2);
        }

        /// <summary>
        /// Falls back to g/l, so no factor ever yields NONE here.
        /// </summary>
        public override UnitTypes TypeFromFactor(double value) {
            UnitTypes result = base.TypeFromFactor(value);
            if(result != UnitTypes.NONE) { return result; }
            return UnitTypes.CONCENTRATION_G_PER_L;
        }

        public override UnitTypes TypeFromUnit(string value) {
            UnitTypes result = base.TypeFromUnit(value);
            if(result != UnitTypes.NONE) { return result; }
            switch (value) {
                case "g/l": return UnitTypes.CONCENTRATION_G_PER_L;
                case "mg/l": return UnitTypes.CONCENTRATION_MG_PER_L;
                default:
                    // Second pass on normalized text: " MG / L " becomes "mg/l" and maps to mg/l.
                    value = value.Trim().ToLower().Replace(" ", "");
                    switch (value) {
                        case "g/l": return UnitTypes.CONCENTRATION_G_PER_L;
                        case "mg/l": return UnitTypes.CONCENTRATION_MG_PER_L;
                    }
                    break;
            }
            return UnitTypes.NONE;
        }
    }
}

/*
 * Holds decibel and bel as one lazily created shared list, with a factor of 1 for decibel and 10
 * for bel, both shown with one decimal place. Factor and offset lookups fall back to decibel,
 * while unit text is resolved only by the base class.
 */
using Commander.Core.Lng;
using Melvato.Core.Common.Helpers.Unit.Constants;
using System;
using System.Text;

namespace Commander.Core.Base.Helpers.Unit {
    public class UnitDecibelList : UnitList {
        private static UnitDecibelList instance;
        public static UnitDecibelList Instance {
            get {
                if (instance == null) {
                    instance = new UnitDecibelList();
                }
                return instance;
            }
        }
        private UnitDecibelList() {
            Update();
        }

        /// <summary>
        /// Clearing first makes repeated calls rebuild the two entries with freshly read labels
        /// rather than duplicate them.
        /// </summary>
        public void Update() {
            Type = UnitListTypes.DECIBEL;
            UnitDictionary.Clear();
            UnitDictionary.AddUnit(UnitTypes.DECIBEL, LngMng.GetString("UnitDecibel_Decibel"), 1, 1);
            UnitDictionary.AddUnit(UnitTypes.BEL, LngMng.GetString("UnitDecibel_Bel"), 10, 1);
        }

        public override UnitTypes TypeFromFactor(double value) {
            UnitTypes result = base.TypeFromFactor(value);
            if(result != UnitTypes.NONE) { return result; }
            return UnitTypes.DECIBEL;
        }
        public override UnitTypes TypeFromOffset(double value) {
            UnitTypes result = base.TypeFromOffset(value);
            if (result != UnitTypes.NONE) { return result; }
            return UnitTypes.DECIBEL;
        }

        public override UnitTypes TypeFromUnit(string value) {
            UnitTypes result = base.TypeFromUnit(value);
            if (result != UnitTypes.NONE) { return result; }
            // No text fallback exists here, so whatever the base returns, NONE included, is the
            // result.
            return UnitTypes.NONE;
        }
    }
}

/*
 * Maps each UnitTypes key to one UnitObject, built from a symbol, a factor, an optional offset and
 * a decimal-places count. It can also search back from a symbol to its key.
 */
using Melvato.Core.Common.Helpers.Unit.Constants;
using System;
using System.Collections.Generic;

namespace Melvato.Core.Common.Helpers.Unit.Items {
    public class UnitDictionary : Dictionary<UnitTypes, UnitObject> {
        public void AddUnit(UnitTypes type, string unit, double factor, int decimalplaces) {
            Add(type, new UnitObject(unit, factor, decimalplaces));
        }

        public void AddUnit(UnitTypes type, string unit, double factor, double offset, int decimalplaces) {
            Add(type, new UnitObject(unit, factor, offset, decimalplaces));
        }

        /// <summary>
        /// Scans the entries in enumeration order and returns the first symbol that matches,
        /// ignoring case. With no match it reports UnitTypes.NONE and false.
        /// </summary>
        public bool HasUnit(string unit, out UnitTypes unittype) {
            foreach (var kv in this) {
                if (kv.Value.Unit.Equals(unit, StringComparison.OrdinalIgnoreCase)) {
                    unittype = kv.Key;
                    return true;
                }
            }
            unittype = UnitTypes.NONE;
            return false;
        }
    }
}

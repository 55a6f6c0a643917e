/*
 * Sorts a UnitTypes value into a UnitSystems group. The metric Distance types give SI;
 * Distance_ft, _in, _yd and _mi give IMPERIAL.
 */
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Melvato.Core.Common.Helpers.Unit{
    public class UnitTypesHelper {
        public static UnitSystems UnitSystem(UnitTypes unittype) {
            switch (unittype) {
                case UnitTypes.Distance_m:
                case UnitTypes.Distance_km:
                case UnitTypes.Distance_dm:
                case UnitTypes.Distance_cm:
                case UnitTypes.Distance_mm:
                    return UnitSystems.SI;
                case UnitTypes.Distance_ft:
                case UnitTypes.Distance_in:
                case UnitTypes.Distance_yd:
                case UnitTypes.Distance_mi:
                    return UnitSystems.IMPERIAL;
                // Every other type falls here, including velocity and area types, and yields NONE.
                default:
                    return UnitSystems.NONE;
            }
        }
    }
}

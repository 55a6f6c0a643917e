using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Melvato.Core.Common.Helpers.Unit{
    public class UnitTypesHelper {
        /// <summary>
        /// Maps each unit type to a unit system; any type not listed, including NONE, falls through
        /// to UnitSystems.NONE rather than throwing.
        /// </summary>
        public static UnitSystems UnitSystem(UnitTypes unittype) {
            switch (unittype) {
                case UnitTypes.DISTRANCE:
                case UnitTypes.VELOCITY:
                case UnitTypes.DISCHARGE:
                case UnitTypes.AREA:
                case UnitTypes.VOLUME:
                    return UnitSystems.SI;
                case UnitTypes.DEGF:
                case UnitTypes.MGD:
                case UnitTypes.USGPD:
                case UnitTypes.PCTY:
                    return UnitSystems.IMPERIAL;
                default:
                    return UnitSystems.NONE;
            }
        }
    }
}

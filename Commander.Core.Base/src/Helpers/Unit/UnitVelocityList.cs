/*
 * Keeps one shared list of velocity units and resolves the unit chosen in Config.UnitTypeVelocity;
 * Instance builds it once through Update, and the getters and conversion wrappers look up that
 * configured type. Besides the six units Update adds, the parsing and factor code also knows in/s
 * and kn, which never enter UnitDictionary. TypeFromUnit tries the base lookup, then an exact
 * symbol match, then a normalized match that accepts abbreviation variants. FactorOfType and
 * StandardUnitOfType supply fixed factors and ASCII symbols, so types that are absent from the
 * dictionary can still be converted and labelled.
 */
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Unit;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Base.Helpers.Unit
{
    public class UnitVelocityList : UnitList
    {
        /// <summary>
        /// Created on the first read of Instance and reused for every later read.
        /// </summary>
        private static UnitVelocityList instance;

        public string Unit
        {
            get
            {
                // Returns an empty string rather than failing when the configured type is not one
                // of the dictionary entries.
                if (UnitDictionary.ContainsKey(Config.UnitTypeVelocity))
                {
                    return UnitDictionary[Config.UnitTypeVelocity].Unit;
                }

                return "";
            }
        }

        public double Factor
        {
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeVelocity))
                {
                    return UnitDictionary[Config.UnitTypeVelocity].Factor;
                }

                // A factor of 1 and an offset of 0 act as neutral defaults when the configured
                // entry is absent.
                return 1f;
            }
        }

        public double Offset
        {
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeVelocity))
                {
                    return UnitDictionary[Config.UnitTypeVelocity].Offset;
                }

                return 0;
            }
        }

        public int DecimalPlaces
        {
            get
            {
                if (UnitDictionary.ContainsKey(Config.UnitTypeVelocity))
                {
                    return UnitDictionary[Config.UnitTypeVelocity].DecimalPlaces;
                }

                // Two decimal places is the fallback when the configured type is absent.
                return 2;
            }
        }

        public static UnitVelocityList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UnitVelocityList();
                }

                return instance;
            }
        }

        private UnitVelocityList()
        {
            // Filling the dictionary here means Instance never hands out an empty list.
            Update();
        }
        public double ValueFromBaseAsFloat(double value)
        {
            // Each wrapper passes the configured type to the UnitList overload that takes a type,
            // so a conversion uses whichever unit Config holds at the moment of the call.
            return ValueFromBaseAsFloat(value, Config.UnitTypeVelocity);
        }

        public double ValueFromBaseAsFloat(string value)
        {
            return ValueFromBaseAsFloat(value, Config.UnitTypeVelocity);
        }

        public string ValueFromBaseAsString(double value)
        {
            return ValueFromBaseAsString(value, Config.UnitTypeVelocity);
        }

        public double ValueToBaseAsFloat(double value)
        {
            return ValueToBaseAsFloat(value, Config.UnitTypeVelocity);
        }

        public double ValueToBaseAsFloat(string value)
        {
            return ValueToBaseAsFloat(value, Config.UnitTypeVelocity);
        }

        public void Update()
        {
            Type = UnitListTypes.Velocity;
            // Clearing first lets Update run again without duplicate keys and picks up fresh
            // labels from LngMng.
            UnitDictionary.Clear();
            
            // Factors are relative to m/s, which has factor 1; e.g. 1 km/h = 1/3.6 ≈ 0.2778 m/s
            // and 1 mph = 0.44704 m/s. The last number sets the decimal places, from 3 for m/s
            // down to 0 for mm/s.
            UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_m_per_s, LngMng.GetString("UnitVelocity_m_per_s"), 1, 3);
            UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_km_per_h, LngMng.GetString("UnitVelocity_km_per_h"), 1 / 3.6, 2);
            UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_ft_per_s, LngMng.GetString("UnitVelocity_ft_per_s"), 0.3048, 3);
            UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_mph, LngMng.GetString("UnitVelocity_mi_per_h"), 0.44704, 2);
            UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_mm_per_s, LngMng.GetString("UnitVelocity_mm_per_s"), 0.001, 0);
            UnitDictionary.AddUnit(UnitTypes.UnitTypeVelocity_cm_per_s, LngMng.GetString("UnitVelocity_cm_per_s"), 0.01, 1);
            RaiseAllPropertiesChanged();
        }

        public override UnitTypes TypeFromFactor(double value)
        {
            // When the base lookup yields NONE, m/s is returned instead, so this method never
            // returns NONE.
            UnitTypes type = base.TypeFromFactor(value);

            if (type != UnitTypes.NONE)
            {
                return type;
            }

            return (UnitTypes.UnitTypeVelocity_m_per_s);
        }

        public override UnitTypes TypeFromUnit(string value)
        {
            // A match found by the base lookup wins over both switches below.
            UnitTypes type = base.TypeFromUnit(value);

            if (type != UnitTypes.NONE)
            {
                return type;
            }
            else
            {
                // This first switch compares the raw string exactly, so it only matches symbols
                // written as shown, e.g. "kn" but not "KN" or " kn".
                switch (value)
                {
                    case "m/s":
                        return UnitTypes.UnitTypeVelocity_m_per_s;
                    case "cm/s":
                        return UnitTypes.UnitTypeVelocity_cm_per_s;
                    case "mm/s":
                        return UnitTypes.UnitTypeVelocity_mm_per_s;
                    case "km/h":
                        return UnitTypes.UnitTypeVelocity_km_per_h;
                    case "ft/s":
                        return UnitTypes.UnitTypeVelocity_ft_per_s;
                    case "in/s":
                        return UnitTypes.UnitTypeVelocity_in_per_s;
                    case "mph":
                        return UnitTypes.UnitTypeVelocity_mph;
                    case "kn":
                        return UnitTypes.UnitTypeVelocity_kn;
                }
            }

            // Normalization makes the second switch ignore case and spaces and accept dotted
            // forms; e.g. " Ft./ S " becomes "ft./s" and maps to ft/s, and "MI/H" becomes "mi/h"
            // and maps to mph.
            value = value.Trim().ToLower().Replace(" ", "");
            switch (value)
            {
                case "mm/s":
                        return UnitTypes.UnitTypeVelocity_mm_per_s;
                case "m/s":
                    return UnitTypes.UnitTypeVelocity_m_per_s;
                case "km/h":
                    return UnitTypes.UnitTypeVelocity_km_per_h;
                case "ft/s":
                case "ft./s":
                    return UnitTypes.UnitTypeVelocity_ft_per_s;
                case "in/s":
                case "in./s":
                    return UnitTypes.UnitTypeVelocity_in_per_s;
                case "mi/h":
                case "mph":
                case "mi./h":
                    return UnitTypes.UnitTypeVelocity_mph;
                case "kn":
                    return UnitTypes.UnitTypeVelocity_kn;
            }

            // Unlike TypeFromFactor, unrecognized text yields NONE rather than a default type.
            return UnitTypes.NONE;
        }

        public override double FactorOfType(UnitTypes type)
        {
            // Types that Update added use the factor stored in the dictionary.
            if (UnitDictionary.ContainsKey(type))
            {
                return base.FactorOfType(type);
            }
            // Fallback table for types outside the dictionary, including in/s (0.0254) and kn
            // (1852/3600 ≈ 0.5144). Any other type gets factor 1, the same as m/s.
            switch (type)
            {
                case UnitTypes.UnitTypeVelocity_m_per_s:
                    return 1;
                case UnitTypes.UnitTypeVelocity_cm_per_s:
                    return 0.01;
                case UnitTypes.UnitTypeVelocity_mm_per_s:
                    return 0.001;
                case UnitTypes.UnitTypeVelocity_km_per_h:
                    return 1 / 3.6;
                case UnitTypes.UnitTypeVelocity_ft_per_s:
                    return 0.3048;
                case UnitTypes.UnitTypeVelocity_mph:
                    return 0.44704;
                case UnitTypes.UnitTypeVelocity_in_per_s:
                    return 0.0254;
                case UnitTypes.UnitTypeVelocity_kn:
                    return 1852.0 / 3600.0;
                default:
                    return 1;
            }
        }

        public override string StandardUnitOfType(UnitTypes type)
        {
            // Fixed ASCII symbols independent of the localized labels; each one is matched by the
            // exact-match switch in TypeFromUnit and maps back to the same type.
            switch (type)
            {
                case UnitTypes.UnitTypeVelocity_m_per_s:
                    return "m/s";
                case UnitTypes.UnitTypeVelocity_cm_per_s:
                    return "cm/s";
                case UnitTypes.UnitTypeVelocity_mm_per_s:
                    return "mm/s";
                case UnitTypes.UnitTypeVelocity_km_per_h:
                    return "km/h";
                case UnitTypes.UnitTypeVelocity_ft_per_s:
                    return "ft/s";
                case UnitTypes.UnitTypeVelocity_mph:
                    return "mph";
                case UnitTypes.UnitTypeVelocity_in_per_s:
                    return "in/s";
                case UnitTypes.UnitTypeVelocity_kn:
                    return "kn";
                default:
                    // Types that are not velocities are left to the base implementation.
                    return base.StandardUnitOfType(type);
            }
        }
    }
}

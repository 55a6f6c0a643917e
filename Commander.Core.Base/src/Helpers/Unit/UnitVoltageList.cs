/*
 * Keeps one shared list of voltage units and answers unit, factor, offset and decimal-place
 * queries for whichever unit type the current program session selects. The type is looked up again
 * on every property read and conversion call, so the same instance serves both sessions. Instance
 * creates the list on first use, and the constructor calls Update to fill the dictionary before
 * anything can read it. The conversion methods add no arithmetic of their own; each passes the
 * session's type to the matching UnitList method.
 */
using System;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Unit;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Base.Helpers.Unit
{
    /// <summary>
    /// Singleton list of voltage units. Which configured unit applies depends on the active program
    /// session.
    /// </summary>
    public class UnitVoltageList : UnitList
    {
        /// <summary>
        /// Stays null until the first read of Instance and then holds the single list for the rest
        /// of the process.
        /// </summary>
        private static UnitVoltageList instance;

        public string Unit
        {
            get
            {
                // The type is resolved on each read, so after a session switch the next read
                // already returns the other configured unit.
                UnitTypes type = UnitTypeSession();

                if (UnitDictionary.ContainsKey(type))
                {
                    return UnitDictionary[type].Unit;
                }

                return "";
            }
        }

        public double Factor
        {
            get
            {
                UnitTypes type = UnitTypeSession();

                if (UnitDictionary.ContainsKey(type))
                {
                    return UnitDictionary[type].Factor;
                }

                // If the configured type has no entry, the getters fall back to an empty unit,
                // factor 1, offset 0 and two decimals, so values pass through as plain volts.
                return 1f;
            }
        }


        public double Offset
        {
            get
            {
                UnitTypes type = UnitTypeSession();

                if (UnitDictionary.ContainsKey(type))
                {
                    return UnitDictionary[type].Offset;
                }

                return 0;
            }
        }


        public int DecimalPlaces
        {
            get
            {
                UnitTypes type = UnitTypeSession();

                if (UnitDictionary.ContainsKey(type))
                {
                    return UnitDictionary[type].DecimalPlaces;
                }

                return 2;
            }
        }
        
        public static UnitVoltageList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UnitVoltageList();
                }

                return instance;
            }
        }

        private UnitVoltageList()
        {
            // Filling the dictionary here means Instance never hands out an empty list.
            Update();
        }

        /// <summary>
        /// TQ-Commander uses Config.UnitTypeTQVoltage, and every other session
        /// uses Config.UnitTypeVoltage. This is evaluated on every call, so a session change takes
        /// effect without rebuilding the list.
        /// </summary>
        private UnitTypes UnitTypeSession()
        {
            if (ConfigObject.Instance.ProgramSession == ProgramSession.TQ)
            {
                return Config.UnitTypeTQVoltage;
            }
            
            return Config.UnitTypeVoltage;
        }
        
        public double ValueFromBaseAsFloat(double value)
        {
            // These wrappers differ from the base overloads only in supplying UnitTypeSession(),
            // so a conversion and a property read made in the same session use the same unit.
            return ValueFromBaseAsFloat(value, UnitTypeSession());
        }

        public double ValueFromBaseAsFloat(string value)
        {
            return ValueFromBaseAsFloat(value, UnitTypeSession());
        }

        public string ValueFromBaseAsString(double value)
        {
            return ValueFromBaseAsString(value, UnitTypeSession());
        }

        public double ValueToBaseAsFloat(double value)
        {
            return ValueToBaseAsFloat(value, UnitTypeSession());
        }
        
        public void Update()
        {
            Type = UnitListTypes.UnitListTypeVoltage;
            // Clearing first means a repeated Update replaces the two entries and re-reads their
            // labels from LngMng instead of adding duplicates.
            UnitDictionary.Clear();

            // Factors are volts per unit: 1 mV = 0.001 V.
            UnitDictionary.AddUnit(UnitTypes.UnitTypeVoltage_mV, LngMng.GetString("UnitVoltage_mV"), 0.001, 2);
            // Volts show four decimals and millivolts two, so 0.0015 V and 1.50 mV present the
            // same reading.
            UnitDictionary.AddUnit(UnitTypes.UnitTypeVoltage_V, LngMng.GetString("UnitVoltage_V"), 1, 4);
        }

        public override UnitTypes TypeFromFactor(double value)
        {
            var type = base.TypeFromFactor(value);

            if (type != UnitTypes.NONE)
            {
                return type;
            }

            // An unmatched factor falls back to mV.
            return UnitTypes.UnitTypeVoltage_mV;
        }

        public override UnitTypes TypeFromUnit(string value)
        {
            var type = base.TypeFromUnit(value);

            if (type != UnitTypes.NONE)
            {
                return type;
            }

            // Unlike TypeFromFactor, an unmatched unit string is not defaulted, so callers must
            // handle UnitTypeNone.
            return UnitTypes.NONE;
        }
    }
}

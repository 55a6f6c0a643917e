/*
 * Manages time units, seconds and milliseconds, and converts between the base value and the unit
 * configured for the current program session. Unlike the temperature list, every session has a
 * configured type: TQ sessions use their own setting and all others use the general one. The
 * properties and short conversion overloads read that type on every call, and the conversion
 * itself is left to UnitList. TypeFromUnit goes beyond the base lookup and also accepts common
 * spellings after normalizing the text.
 */
using System;
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;

namespace Commander.Core.Base.Helpers.Unit
{
    public class UnitTimeList : UnitList
    {
        #region properties
        public string Unit
        {
            get
            {
                // The session's type is resolved on each read; Factor, Offset and DecimalPlaces
                // use the same guard with 1, 0 and 2 as fallbacks.
                var type = UnitTypeSession();
                return UnitDictionary.ContainsKey(type)
                    ? UnitDictionary[type].Unit
                    : "";
            }
        }

        public double Factor
        {
            get
            {
                var type = UnitTypeSession();
                return UnitDictionary.ContainsKey(type)
                    ? UnitDictionary[type].Factor
                    : 1;
            }
        }

        public double Offset
        {
            get
            {
                var type = UnitTypeSession();
                return UnitDictionary.ContainsKey(type)
                    ? UnitDictionary[type].Offset
                    : 0;
            }
        }

        public int DecimalPlaces
        {
            get
            {
                var type = UnitTypeSession();
                return UnitDictionary.ContainsKey(type)
                    ? UnitDictionary[type].DecimalPlaces
                    : 2;
            }
        }

        private static UnitTimeList instance;

        /// <summary>
        /// Built lazily on first access and then shared by all callers.
        /// </summary>
        public static UnitTimeList Instance
        {
            get
            {
                if (instance == null)
                    instance = new UnitTimeList();

                return instance;
            }
        }

        private UnitTimeList()
        {
            Update();
        }
        #endregion

        private UnitTypes UnitTypeSession()
        {
            // Non-TQ sessions get the general configured time unit rather than NONE.
            return ConfigObject.Instance.ProgramSession == ProgramSession.TQ 
                ? Config.UnitTypeTQTime 
                : Config.UnitTypeTime;
        }

        #region public functions
        public double ValueFromBaseAsFloat(double value)
        {
            // Each short overload passes the session's unit type as it is at call time.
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
            Type = UnitListTypes.Time;
            // Clearing first allows a repeated call to rebuild the entries without adding a unit
            // type twice.
            UnitDictionary.Clear();
            UnitDictionary.AddUnit(UnitTypes.Second, LngMng.GetString("UnitTime_s"), 1, 3);
            // The millisecond factor, 0.001, is one thousandth of the second's factor of 1.
            UnitDictionary.AddUnit(UnitTypes.Millisecond, LngMng.GetString("UnitTime_ms"), 0.001, 0);
        }

        public override UnitTypes TypeFromFactor(double value)
        {
            // A factor the base cannot match falls back to Second instead of NONE.
            var res = base.TypeFromFactor(value);
            return res != UnitTypes.NONE
                ? res
                : UnitTypes.Second;
        }

        public override UnitTypes TypeFromUnit(string value)
        {
            var res = base.TypeFromUnit(value);
            // Whatever the base lookup recognizes wins; the switch below only sees text it did not
            // match.
            if (res != UnitTypes.NONE)
                return res;

            switch (value)
            {
                // Exact abbreviations are matched first without any string processing.
                case "s":
                    return UnitTypes.Second;

                case "ms":
                    return UnitTypes.Millisecond;

                default:
                    // Otherwise the text is trimmed, lowercased and stripped of all spaces, so " M
                    // Sec " becomes "msec" and maps to Millisecond.
                    value = value.Trim()
                                    .ToLower()
                                    .Replace(" ", "");

                    switch (value)
                    {
                        case "s":
                        case "sec":
                            return UnitTypes.Second;

                        case "ms":
                        case "msec":
                            return UnitTypes.Millisecond;
                    }
                    break;
            }

            // Text still unrecognized after normalizing, such as "min", falls back to Second, so
            // this method never returns NONE.
            return UnitTypes.Second;
        }
        #endregion
    }
}

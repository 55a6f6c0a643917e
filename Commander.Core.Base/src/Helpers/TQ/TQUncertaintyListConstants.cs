/*
 * Percent values for uncertainty list operators and limits, converted from percent to the base
 * unit of UnitPercentList when the static fields are first initialized.
 */
using Commander.Core.Base.Helpers.Unit;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Base.Helpers.TQ
{
    public class TQUncertaintyListConstants
    {
        public TQUncertaintyListConstants()
        {}
        /// <summary>
        /// Every value needs UnitPercentList.Instance to work during static initialization. An
        /// exception there surfaces as a TypeInitializationException on the first use of this
        /// class.
        /// </summary>
        public static double UNCERTAINTYLIST_OPERATOR_2_PERCENT = UnitPercentList.Instance.ValueToBaseAsFloat(2d, UnitTypes.PCN);
        public static double UNCERTAINTYLIST_OPERATOR_5_PERCENT = UnitPercentList.Instance.ValueToBaseAsFloat(5d, UnitTypes.PCN);
        /// <summary>
        /// This limit uses the same call as UNCERTAINTYLIST_OPERATOR_5_PERCENT, so both hold the
        /// same value.
        /// </summary>
        public static double UNCERTAINTYLIST_LIMIT_5_PERCENT = UnitPercentList.Instance.ValueToBaseAsFloat(5d, UnitTypes.PCN);
        public static double UNCERTAINTYLIST_LIMIT_10_PERCENT = UnitPercentList.Instance.ValueToBaseAsFloat(10d, UnitTypes.PCN);
        public static double UNCERTAINTYLIST_LIMIT_20_PERCENT = UnitPercentList.Instance.ValueToBaseAsFloat(20d, UnitTypes.PCN);
    }
}

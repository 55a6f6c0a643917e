/*
 * Holds the operator uncertainty steps in one shared dictionary that maps each constant to text
 * from UnitPercentList.
 */
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using System.Collections.Generic;

namespace Commander.Core.Database.Helper.TQ.Lists
{
    public sealed class TQUncertaintyOperatorList : Dictionary<double, string>
    {
        private static TQUncertaintyOperatorList instance = null;
        public static TQUncertaintyOperatorList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TQUncertaintyOperatorList();
                }
                return instance;
            }
        }
        /// <summary>
        /// Populated on first access through Instance.
        /// </summary>
        private TQUncertaintyOperatorList()
        {
            Update();
        }
        /// <summary>
        /// Clears before adding, so repeated calls don't throw on existing keys. The texts come
        /// from UnitPercentList at call time, so calling Update again picks up its current
        /// formatting.
        /// </summary>
        public void Update()
        {
            Clear();
            Add(TQUncertaintyListConstants.UNCERTAINTYLIST_OPERATOR_2_PERCENT, UnitPercentList.Instance.ValueFromBaseAsString(TQUncertaintyListConstants.UNCERTAINTYLIST_OPERATOR_2_PERCENT));
            Add(TQUncertaintyListConstants.UNCERTAINTYLIST_OPERATOR_5_PERCENT, UnitPercentList.Instance.ValueFromBaseAsString(TQUncertaintyListConstants.UNCERTAINTYLIST_OPERATOR_5_PERCENT));
        }
    }
}

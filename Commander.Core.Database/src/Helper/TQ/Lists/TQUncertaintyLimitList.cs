/*
 * Holds the selectable uncertainty limits in one shared dictionary that maps each limit constant
 * to the display text made by TQUncertaintyLimitValueConverter.
 */
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Database.Converters.TQ;
using Melvato.Core.Common.Helpers.Values;
using System.Collections.Generic;

namespace Commander.Core.Database.Helper.TQ.Lists
{
    public sealed class TQUncertaintyLimitList : Dictionary<double, string>
    {
        private static TQUncertaintyLimitList instance = null;
        public static TQUncertaintyLimitList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TQUncertaintyLimitList();
                }
                return instance;
            }
        }
        /// <summary>
        /// Fills the entries on first access, so Instance is never returned empty.
        /// </summary>
        private TQUncertaintyLimitList()
        {
            Update();
        }
        /// <summary>
        /// Rebuilds all three entries. Clear must come first because Dictionary.Add throws on a key
        /// already present. Calling it again refreshes the texts from the converter's current
        /// output.
        /// </summary>
        public void Update()
        {
            Clear();
            var converter = new TQUncertaintyLimitValueConverter();
            Add(TQUncertaintyListConstants.UNCERTAINTYLIST_LIMIT_5_PERCENT, ((string)converter.Convert(TQUncertaintyListConstants.UNCERTAINTYLIST_LIMIT_5_PERCENT, null, null, null)));
            Add(TQUncertaintyListConstants.UNCERTAINTYLIST_LIMIT_10_PERCENT, ((string)converter.Convert(TQUncertaintyListConstants.UNCERTAINTYLIST_LIMIT_10_PERCENT, null, null, null)));
            Add(TQUncertaintyListConstants.UNCERTAINTYLIST_LIMIT_20_PERCENT, ((string)converter.Convert(TQUncertaintyListConstants.UNCERTAINTYLIST_LIMIT_20_PERCENT, null, null, null)));
        }
    }
}

/*
 * Extends the parameter info record with an options table: a header row plus a list of option
 * rows, both created empty so callers can fill them without null checks.
 */
using System.Collections.Generic;
using Commander.Core.Schema.Helper.ParameterInfo.Constants;
using MvvmCross.ViewModels;

namespace Commander.Core.Schema.Helper.ParameterInfo.Items
{
    public class ParameterInfoItemOptions : ParameterInfoItem
    {
        #region properties
        public ParameterInfoItemOptionItem Header { get; set; }
        public List<ParameterInfoItemOptionItem> Options { get; set; }
        #endregion

        #region construction, destruction
        public ParameterInfoItemOptions(string id, ParameterInfoTypes type, string language) : base(id, type, language)
        {
            // The header uses the same three-field row type as each option.
            this.Header = new ParameterInfoItemOptionItem();
            this.Options = new List<ParameterInfoItemOptionItem>();
        }
        #endregion
    }
}

/*
 * Extends the parameter info record with a range table of three header captions (range, default,
 * unit) and their three matching values. All six start as empty strings.
 */
using Commander.Core.Schema.Helper.ParameterInfo.Constants;

namespace Commander.Core.Schema.Helper.ParameterInfo.Items
{
    public class ParameterInfoItemRange : ParameterInfoItem
    {
        #region properties
        public string HeaderRange { get; set; }
        public string HeaderDefault { get; set; }
        public string HeaderUnit { get; set; }
        public string ValueRange { get; set; }
        public string ValueDefault { get; set; }
        public string ValueUnit { get; set; }
        #endregion

        #region construction, destruction
        public ParameterInfoItemRange(string id, ParameterInfoTypes type, string language) : base(id, type, language)
        {
            this.HeaderRange = "";
            this.HeaderDefault = "";
            this.HeaderUnit = "";
            this.ValueRange = "";
            this.ValueDefault = "";
            this.ValueUnit = "";
        }
        #endregion
    }
}

/*
 * One row of a parameter's options table: an ID, the option text and its description. All three
 * are null until set.
 */
using MvvmCross.ViewModels;

namespace Commander.Core.Schema.Helper.ParameterInfo.Items
{
    public class ParameterInfoItemOptionItem : MvxNotifyPropertyChanged
    {
        #region properties
        public string ID { get; set; }
        public string Option { get; set; }
        public string Description { get; set; }
        #endregion

        #region construction, destruction
        public ParameterInfoItemOptionItem()
        {
        }
        #endregion
    }
}

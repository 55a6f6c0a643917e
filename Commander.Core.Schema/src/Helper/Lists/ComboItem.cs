/*
 * Holds one selectable entry: a byte ID, a numeric multiplier and a LanguageList of texts keyed by
 * language ID. Label is computed on each read from that list using the current LanguageID.
 * Changing LanguageID raises a change notification for Label so that bound views re-read the text.
 */
using System.Linq.Expressions;
using MvvmCross.ViewModels;

namespace Commander.Core.Schema.Helper.Lists
{
    public class ComboItem : MvxNotifyPropertyChanged
    {
        #region members
        private byte _id;
        /// <summary>
        /// Starts at 1, the key that every new LanguageList already contains.
        /// </summary>
        private byte _languageid = 1;
        private LanguageList _languageList;
        /// <summary>
        /// Neutral factor of 1, so a ComboItem created without AddMult leaves
        /// ComboItemList.CalcMult ratios unchanged.
        /// </summary>
        private double _mult = 1;
        #endregion

        #region properties
        public byte ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public byte LanguageID
        {
            get { return _languageid; }
            set
            {
                _languageid = value;
                // Only Label is notified because it is the value views display, and it depends on
                // this ID.
                RaisePropertyChanged(() => Label);
            }
        }

        public LanguageList LanguageList
        {
            get { return _languageList; }
            set { _languageList = value; }
        }

        public double Mult
        {
            get { return _mult; }
            set { _mult = value; }
        }

        public string Label
        {
            // LanguageList.Label falls back to the first non-empty text when this language has
            // none, so a missing translation still shows something.
            get { return _languageList.Label(_languageid); }
        }
        #endregion

        #region construction, destruction
        public ComboItem()
        {
            _languageList = new LanguageList();
        }
        #endregion
    }
}

/*
 * Keeps an ordered, observable list of reference items with one selected position, for binding in
 * an MvvmCross view. The parameterless add, insert and remove methods change the collection, then
 * mark the owning profile modified and ask it to recalculate. AddItem(ReferenceItem) only appends
 * and selects. UpdateLists re-raises change notifications so bound views pick up recalculated
 * values.
 */
using System.Collections.ObjectModel;
using Commander.Core.Profile.Models.Items;
using MvvmCross.ViewModels;

namespace Commander.Core.Profile.Models
{
    /// <summary>
    /// Represents a bearing reference list.
    /// </summary>
    public class ReferenceListModel : MvxNotifyPropertyChanged
    {
        #region --------------------------------------------> PRIVATE VARIABLES

        private readonly ObservableCollection<ReferenceItem> _referenceitems;
        /// <summary>
        /// -1 means no selection; in this class only the initializer and RemoveItem put the field
        /// at -1, since the SelectedIndex setter never accepts it.
        /// </summary>
        private int _selectedindex = -1;
        /// <summary>
        /// Owning profile; new items are built against it, and it is flagged modified and
        /// recalculated after the parameterless edits.
        /// </summary>
        private readonly ProfileModel _profile;

        #endregion

        #region --------------------------------------------> PUBLIC PROPERTIES

        /// <summary>
        /// List of reference items.
        /// </summary>
        public ObservableCollection<ReferenceItem> ReferenceItems
        {
            get { return _referenceitems; }
        }

        /// <summary>
        /// Currently selected item index.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedindex; }
            set
            {
                // Rejects unchanged values, -1 and anything past the end, so the selection cannot
                // be cleared here; a change notifies SelectedItem, not SelectedIndex.
                if (_selectedindex != value && value > -1 && value < ReferenceItems.Count)
                {
                    _selectedindex = value;
                    RaisePropertyChanged(() => SelectedItem);
                }
            }
        }

        /// <summary>
        /// Currently selected item.
        /// </summary>
        public ReferenceItem SelectedItem
        {
            get
            {
                if (SelectedIndex > -1 && SelectedIndex < ReferenceItems.Count)
                {
                    return ReferenceItems[SelectedIndex];
                }
                return null;
            }
            set
            {
                // Null and items not in this list are ignored; a match selects the first position
                // holding that item.
                if (value != null && ReferenceItems.Contains(value))
                {
                    SelectedIndex = ReferenceItems.IndexOf(value);
                }
            }
        }

        #endregion

        #region --------------------------------------------> CONSTRUCTORS AND DESTRUCTORS

        /// <summary>
        /// Constructor.
        /// </summary>
        public ReferenceListModel(ProfileModel profile)
        {
            _profile = profile;
            _referenceitems = new ObservableCollection<ReferenceItem>();
            Clear();
        }

        #endregion

        #region --------------------------------------------> PUBLIC METHODS

        /// <summary>
        /// Resets all items to default.
        /// </summary>
        public void Clear()
        {
            _referenceitems.Clear();
            SelectedIndex = -1;
        }

        #endregion

        #region --------------------------------------------> INTERNAL METHODS

        /// <summary>
        /// Appends a new item.
        /// </summary>
        /// <returns></returns>
        internal int AddItem()
        {
            // Passing Count makes InsertItem(int) take its append branch, which also selects the
            // new item.
            InsertItem(ReferenceItems.Count);
            _profile.Modified = true;
            _profile.UpdateCalculations(false);
            return ReferenceItems.Count;
        }

        /// <summary>
        /// Appends an item.
        /// </summary>
        /// <returns></returns>
        internal int AddItem(ReferenceItem _referenceitem)
        {
            // Unlike the parameterless overload, this neither flags the profile modified nor
            // triggers recalculation.
            _referenceitems.Add(_referenceitem);
            SelectedIndex = _referenceitems.Count - 1;
            return ReferenceItems.Count;
        }

        /// <summary>
        /// Inserts a new item at selected index.
        /// </summary>
        /// <returns></returns>
        internal int InsertItem()
        {
            // With nothing selected (-1) the index is clamped to 0, so the new item goes first.
            InsertItem(_selectedindex);
            _profile.Modified = true;
            _profile.UpdateCalculations(false);
            return ReferenceItems.Count;
        }

        /// <summary>
        /// Inserts a new item at specified position.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        internal int InsertItem(int index)
        {
            ReferenceItem _item = new ReferenceItem(_profile);
            if (index < 0) index = 0;
            if (_referenceitems.Count == 0)
            {
                _referenceitems.Add(_item);
                SelectedIndex = _referenceitems.Count - 1;
            }
            else if (index > _referenceitems.Count - 1)
            {
                // Positions past the end append and move the selection to the new item.
                _referenceitems.Add(_item);
                SelectedIndex = _referenceitems.Count - 1;
            }
            else
            {
                // The selection index is left unchanged and now points at the new item: with A, B,
                // C and index 1, inserting at 1 gives A, new, B, C with index still 1.
                _referenceitems.Insert(index, _item);
            }
            return ReferenceItems.Count;
        }

        /// <summary>
        /// Removes an item at selected index.
        /// </summary>
        /// <returns></returns>
        internal int RemoveItem()
        {
            if (ReferenceItems.Count > 0)
            {
                // Removes the selected item; the index is kept, so the item that followed becomes
                // selected.
                ReferenceItems.RemoveAt(_selectedindex);
                if (ReferenceItems.Count == 0)
                {
                    _selectedindex = -1;
                }
                else if (_selectedindex > ReferenceItems.Count - 1)
                {
                    // If the removed item was last the index steps back, e.g. three items at index
                    // 2 leave two items at index 1; the field is written directly, so no
                    // notification is raised.
                    _selectedindex = ReferenceItems.Count - 1;
                }
            }

            _profile.Modified = true;
            _profile.UpdateCalculations(false);
            return ReferenceItems.Count;
        }

        /// <summary>
        /// Updates calculation results.
        /// </summary>
        public void UpdateLists()
        {
            // Raises every property on each item and then on the list itself, so bound views
            // re-read calculated values.
            foreach (var item in ReferenceItems)
            {
                item.RaiseAllPropertiesChanged();
            }

            this.RaiseAllPropertiesChanged();
        }

        #endregion
    }
}

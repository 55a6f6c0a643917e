/*
 * Keeps an ordered, observable list of roughness items, each covering a vertical span from YFrom
 * to YTo, with one selected position for binding in an MvvmCross view. InsertItem(int) copies a
 * roughness from a neighbour or the profile default and fits the new span against its neighbours
 * and the profile list's YMin and YMax. RemoveItem re-links the span of the item that takes over
 * the selection. The parameterless add, insert and remove methods then flag the owning profile
 * modified and recalculate it. RoughnessAt looks up the roughness at a vertical position by
 * walking the spans in list order.
 */
using System;
using System.Collections.ObjectModel;
using Commander.Core.Profile.Models.Items;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Profile.Models
{
    /// <summary>
    /// Represents a surface roughness list.
    /// </summary>
    public class RoughnessListModel : MvxNotifyPropertyChanged
    {
        #region --------------------------------------------> PRIVATE VARIABLES

        private readonly ObservableCollection<RoughnessItem> _roughnessitems;
        /// <summary>
        /// -1 means no selection; the SelectedIndex setter never accepts it, so Clear and
        /// RemoveItem write the field directly.
        /// </summary>
        private int _selectedindex = -1;
        private readonly ProfileModel _profile;

        #endregion

        #region --------------------------------------------> PUBLIC PROPERTIES

        /// <summary>
        /// List of roughness items.
        /// </summary>
        public ObservableCollection<RoughnessItem> RoughnessItems
        {
            get { return _roughnessitems; }
        }

        /// <summary>
        /// Currently selected item index.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedindex; }
            set
            {
                // Rejects unchanged values, -1 and anything past the end; a change notifies
                // SelectedItem, not SelectedIndex.
                if (_selectedindex != value && value > -1 && value < RoughnessItems.Count)
                {
                    _selectedindex = value;
                    RaisePropertyChanged(() => SelectedItem);
                }
            }
        }

        /// <summary>
        /// Currently selected item.
        /// </summary>
        public RoughnessItem SelectedItem
        {
            get
            {
                if (SelectedIndex > -1 && SelectedIndex < RoughnessItems.Count)
                {
                    return RoughnessItems[SelectedIndex];
                }
                return null;
            }
            set
            {
                if (value != null && RoughnessItems.Contains(value))
                {
                    SelectedIndex = RoughnessItems.IndexOf(value);
                }
            }
        }

        #endregion

        #region --------------------------------------------> CONSTRUCTORS AND DESTRUCTORS

        /// <summary>
        /// Constructor.
        /// </summary>
        public RoughnessListModel(ProfileModel profile)
        {
            _profile = profile;
            _roughnessitems = new ObservableCollection<RoughnessItem>();
            Clear();
        }

        #endregion

        #region --------------------------------------------> PUBLIC METHODS

        /// <summary>
        /// Resets all items to default.
        /// </summary>
        public void Clear()
        {
            _roughnessitems.Clear();
            // Writes the field directly because the SelectedIndex setter rejects -1, then
            // announces the cleared selection by hand.
            _selectedindex = -1;
            RaisePropertyChanged(() => SelectedItem);
        }

        /// <summary>
        /// Appends a new item.
        /// </summary>
        /// <returns></returns>
        public int AddItem()
        {
            InsertItem(RoughnessItems.Count);
            _profile.Modified = true;
            _profile.UpdateCalculations(false);
            return RoughnessItems.Count;
        }

        /// <summary>
        /// Appends a rougness item.
        /// </summary>
        /// <returns></returns>
        internal int AddItem(RoughnessItem roughnessitem)
        {
            // Unlike the parameterless overload, this neither flags the profile modified nor
            // triggers recalculation.
            _roughnessitems.Add(roughnessitem);
            SelectedIndex = _roughnessitems.Count - 1;
            return RoughnessItems.Count;
        }

        /// <summary>
        /// Inserts a new item at selected index.
        /// </summary>
        /// <returns></returns>
        public int InsertItem()
        {
            // With nothing selected (-1) the index is clamped to 0, so the new item goes first.
            InsertItem(_selectedindex);
            _profile.Modified = true;
            _profile.UpdateCalculations(false);
            return RoughnessItems.Count;
        }

        /// <summary>
        /// Inserts a new item at specified position.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        internal int InsertItem(int index)
        {
            RoughnessItem _item = new RoughnessItem(_profile);
            if (index < 0) index = 0;
            if (_roughnessitems.Count == 0)
            {
                // The first item of an empty list takes the profile's own roughness.
                _item.Roughness = _profile.Roughness;
                _roughnessitems.Add(_item);
                SelectedIndex = _roughnessitems.Count - 1;
            }
            else if (index > _roughnessitems.Count - 1)
            {
                // An appended item copies the roughness of the current last item.
                _item.Roughness = _roughnessitems[_roughnessitems.Count - 1].Roughness;
                _roughnessitems.Add(_item);
                SelectedIndex = _roughnessitems.Count - 1;
            }
            else
            {
                // An inserted item copies the roughness of the item it pushes down; the selection
                // index is left as is and now points at the new item.
                _item.Roughness = _roughnessitems[index].Roughness;
                _roughnessitems.Insert(index, _item);
            }

            // A first item starts at the profile list's YMin and ends where the next item begins;
            // a lone item also meets the next check, so it spans YMin to YMax.
            if (index == 0)
            {
                _item.YFrom = _profile.ProfileList.YMin;
                if (_roughnessitems.Count > 1)
                {
                    _item.YTo = _roughnessitems[index + 1].YFrom;
                }
            }

            // A last item ends at YMax and starts where its predecessor ends, e.g. appending after
            // a 0–10 span gives 10 to YMax. AddItem lands here because the index it passes equals
            // the old Count.
            if (index == _roughnessitems.Count - 1)
            {
                _item.YTo = _profile.ProfileList.YMax;
                if (_roughnessitems.Count > 1)
                {
                    _item.YFrom = _roughnessitems[index - 1].YTo;
                }
            }

            // An item between two others starts where its predecessor ends.
            if (index > 0 && index < _roughnessitems.Count - 1)
            {
                _item.YFrom = _roughnessitems[index - 1].YTo;
                _item.YTo = _roughnessitems[index - 1].YTo;
            }

            return RoughnessItems.Count;
        }

        /// <summary>
        /// Removes an item at selected index.
        /// </summary>
        /// <returns></returns>
        public int RemoveItem()
        {
            if (RoughnessItems.Count > 0)
            {
                // Removes the selected item; the following item moves up and keeps the index,
                // unless the removed one was last, in which case the index steps back.
                RoughnessItems.RemoveAt(_selectedindex);
                if (RoughnessItems.Count == 0)
                {
                    _selectedindex = -1;
                }
                else if (_selectedindex > RoughnessItems.Count - 1)
                {
                    _selectedindex = RoughnessItems.Count - 1;
                }

                // Closes the gap: a non-first selection now starts where its predecessor ends; a
                // first selection instead ends where the next item starts, but only when at least
                // three items remain.
                if (_selectedindex > 0)
                {
                    SelectedItem.YFrom = RoughnessItems[_selectedindex - 1].YTo;
                }
                else if (_selectedindex < RoughnessItems.Count - 2)
                {
                    SelectedItem.YTo = RoughnessItems[_selectedindex + 1].YFrom;
                }
            }

            _profile.Modified = true;
            _profile.UpdateCalculations(false);
            return RoughnessItems.Count;
        }

        /// <summary>
        /// Returns roughness-value at given position.
        /// </summary>
        /// <param name="ypos"></param>
        /// <returns></returns>
        public double RoughnessAt(double ypos)
        {
            double roughness = double.NaN;
            if (RoughnessItems.Count > 0)
            {
                int count = 0;
                // Items are checked in list order: a position at or before an item's YFrom returns
                // that item's roughness, as does a position strictly inside the first item
                // reached. With spans 0–10 at 1 and 10–20 at 2, ypos 5 returns 1, and ypos 10
                // returns 2 because it matches the second item's YFrom.
                foreach (var item in RoughnessItems)
                {
                    if (ValueHelper.DoubleEqual(ypos, item.YFrom))
                    {
                        return item.Roughness;
                    }
                    else
                    {
                        if (ypos < item.YFrom) return item.Roughness;
                    }

                    if (ValueHelper.DoubleEqual(ypos, item.YTo))
                    {
                        roughness += item.Roughness;
                        count++;
                    }
                    else if (ypos < item.YTo)
                    {
                        if (double.IsNaN(roughness)) return item.Roughness;
                        roughness += item.Roughness;
                        count++;
                        break;
                    }
                }

                // A position past every span falls back to the last item, so ypos 25 in that
                // example returns 2.
                if (double.IsNaN(roughness)) return RoughnessItems[RoughnessItems.Count - 1].Roughness;
                return roughness / count;
            }
            // An empty list yields 0.
            return 0; //Should never happen really.
        }

        /// <summary>
        /// Updates calculation results.
        /// </summary>
        public void UpdateLists()
        {
            // Each item refreshes its own calculated lists before the list raises all its
            // properties.
            foreach (var item in RoughnessItems)
            {
                item.UpdateLists();
            }

            if (SelectedItem != null)
            {
                SelectedItem.UpdateLists();
            }

            this.RaiseAllPropertiesChanged();
        }

        #endregion
    }
}

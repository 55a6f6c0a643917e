/*
 * Keeps the ordered list of discharge items for a ProfileModel, shows it to the view in several
 * orderings and filters, tracks the selection, and adds, inserts, removes and re-types items. The
 * backing collection is kept ascending by ZPos. Every insertion replaces it with a freshly sorted
 * collection and then reselects the new item by its z, which calls back into the profile through
 * UpdateDischarges. The derived lists (sorted, displayed, active) are rebuilt on every read from
 * the profile's ZInversion and DischargeLinesMode and the local ActiveItemsOnly and ItemsReverse
 * flags. Edits mark the profile Modified and run UpdateCalculations, and BottomKFactor and
 * TopKFactor interpolate k-factors from the active items.
 */
using MvvmCross.ViewModels;
using Commander.Core.Profile.Converters;
using Commander.Core.Profile.Helper;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Equations;
using Commander.Core.Profile.Models.Items;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Commander.Core.Profile.Models
{
    public class DischargeListModel : MvxNotifyPropertyChanged
    {
        #region "Fields"
        private bool _activeitemsonly;
        private bool _itemsreverse;
        /// <summary>
        /// -1 means no selection. The SelectedIndex setter never stores -1, so only this
        /// initializer and Clear put it back.
        /// </summary>
        private int _selectedindex = -1;
        /// <summary>
        /// SortDischargeItems replaces this collection rather than changing it, so a reference
        /// taken from DischargeItems before a sort still points at the old collection afterwards.
        /// </summary>
        private ObservableCollection<DischargeItem> _dischargeitems;
        private bool _allitemsdistributed = true;
        private readonly CalculationItem _calculationitem;
        private bool _calculationitemselected;
        /// <summary>
        /// Both bounds start unlimited, and Clear restores them to that.
        /// </summary>
        private double _mousemovemin = Double.NegativeInfinity;
        private double _mousemovemax = Double.PositiveInfinity;
        private bool _mousemoveshift;

        private readonly ProfileModel _profile;
        #endregion "Fields"

        #region "Properties"
        /// <summary>
        /// DisplayedDischargeItems is announced as well because its content depends on this flag.
        /// In MouseMove mode the flag has no effect there.
        /// </summary>
        public bool ActiveItemsOnly
        {
            get { return _activeitemsonly; }
            set
            {
                if (_activeitemsonly != value)
                {
                    _activeitemsonly = value;
                    RaisePropertyChanged(() => ActiveItemsOnly);
                    RaisePropertyChanged(() => DisplayedDischargeItems);
                }
            }
        }
        /// <summary>
        /// Flips the order of SortedDischargeItems. ActiveDischargeItems ignores it.
        /// </summary>
        public bool ItemsReverse
        {
            get { return _itemsreverse; }
            set
            {
                if (_itemsreverse != value)
                {
                    _itemsreverse = value;
                    RaisePropertyChanged(() => ItemsReverse);
                    RaisePropertyChanged(() => DisplayedDischargeItems);
                }
            }
        }

        public ObservableCollection<DischargeItem> DischargeItems { get { return _dischargeitems; } }

        /// <summary>   
        /// returns sorted discharge items by zpos, depending on zmode, false->normal, true -> reverse
        /// </summary>
        public ObservableCollection<DischargeItem> SortedDischargeItems
        {
            // Each read builds a new collection. With ItemsReverse false the order is descending
            // ZPos, or ascending when ZInversion is set, and ItemsReverse flips either case. For
            // example, items at 10, 20 and 30 without inversion come out as 30, 20, 10.
            get
            {
                if (_profile.ZInversion)
                {
                    if (!_itemsreverse)
                    {
                        return new ObservableCollection<DischargeItem>(_dischargeitems.OrderBy((DischargeItem item) => item.ZPos));
                    }
                    else
                    {
                        return new ObservableCollection<DischargeItem>(_dischargeitems.OrderByDescending((DischargeItem item) => item.ZPos));
                    }
                }
                else if (!_itemsreverse)
                {
                    return new ObservableCollection<DischargeItem>(_dischargeitems.OrderByDescending((DischargeItem item) => item.ZPos));
                }
                else
                {
                    return new ObservableCollection<DischargeItem>(_dischargeitems.OrderBy((DischargeItem item) => item.ZPos));
                }
            }
        }
        /// <summary>
        /// returns discharge items depending on zmode and activeitemsonly
        /// </summary>
        public ObservableCollection<DischargeItem> DisplayedDischargeItems
        {
            get
            {
                // MouseMove mode ignores ActiveItemsOnly and shows only items that are both Active
                // and IsEnabled. When all items are shown, the sorted collection is returned as it
                // is.
                if (_profile.DischargeLinesMode == DischargeLinesModes.MouseMove)
                {
                    return new ObservableCollection<DischargeItem>(GetMouseMoveDischargeItems(SortedDischargeItems));
                }
                else if (!_activeitemsonly)
                {
                    return SortedDischargeItems;
                }
                else
                {
                    return new ObservableCollection<DischargeItem>(GetActiveDischargeItems(SortedDischargeItems));
                }
            }
        }
        /// <summary>
        /// returns active discharge items depending on zmode
        /// </summary>
        public ObservableCollection<DischargeItem> ActiveDischargeItems
        {
            get
            {
                // This order is the opposite of SortedDischargeItems' default and ignores
                // ItemsReverse: ascending ZPos without ZInversion, descending with it.
                // BottomKFactor and TopKFactor walk the items in this order. MouseMove mode also
                // requires IsEnabled.
                if (_profile.ZInversion)
                {
                    if (_profile.DischargeLinesMode == DischargeLinesModes.MouseMove)
                    {
                        return new ObservableCollection<DischargeItem>(GetMouseMoveDischargeItems(DischargeItems).OrderByDescending((DischargeItem item) => item.ZPos));
                    }
                    else
                    {
                        return new ObservableCollection<DischargeItem>(GetActiveDischargeItems(DischargeItems).OrderByDescending((DischargeItem item) => item.ZPos));
                    }
                }
                else
                {
                    if (_profile.DischargeLinesMode == DischargeLinesModes.MouseMove)
                    {
                        return new ObservableCollection<DischargeItem>(GetMouseMoveDischargeItems(DischargeItems).OrderBy((DischargeItem item) => item.ZPos));
                    }
                    else
                    {
                        return new ObservableCollection<DischargeItem>(GetActiveDischargeItems(DischargeItems).OrderBy((DischargeItem item) => item.ZPos));
                    }
                }
            }
        }

        /// <summary>
        /// Values outside 0..Count-1, including -1, are ignored, so this setter cannot clear the
        /// selection. A change raises SelectedItem (not SelectedIndex) and asks the profile to
        /// UpdateDischarges.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedindex; }
            set
            {
                if (_selectedindex != value)
                {
                    if (value > -1 && value < DischargeItems.Count)
                    {
                        _selectedindex = value;
                        RaisePropertyChanged(() => SelectedItem);
                        _profile.UpdateDischarges();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when nothing valid is selected. Setting null, or an item not in the
        /// collection, is ignored.
        /// </summary>
        public DischargeItem SelectedItem
        {
            get
            {
                if (SelectedIndex > -1 && SelectedIndex < DischargeItems.Count)
                {
                    return DischargeItems[SelectedIndex];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value != null && DischargeItems.Contains(value))
                {
                    // IndexOf works on the backing collection, which is in ascending ZPos order
                    // and not in the order of the displayed list.
                    SelectedIndex = DischargeItems.IndexOf(value);
                }
            }
        }
        /// <summary>
        /// True when no active item still has a KFactorType of Edit. An empty active list gives
        /// true.
        /// </summary>
        public bool AllKFactorsCalculated
        {
            get
            {
                foreach (DischargeItem item in ActiveDischargeItems)
                {
                    if (item.KFactorType == KFactorTypes.Edit)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        public bool AllItemsDistributed
        {
            get { return _allitemsdistributed; }
            set
            {
                if (_allitemsdistributed != value)
                {
                    _allitemsdistributed = value;
                    RaisePropertyChanged(() => AllItemsDistributed);
                }
            }
        }
        public CalculationItem CalculationItem { get { return _calculationitem; } }
        /// <summary>
        /// Changing the value refreshes the profile views but raises no property change of its own.
        /// </summary>
        public bool CalculationItemSelected
        {
            get { return _calculationitemselected; }
            set
            {
                if (_calculationitemselected != value)
                {
                    _calculationitemselected = value;
                    _profile.UpdateViews(false);
                }
            }
        }
        public double MouseMoveMin
        {
            get { return _mousemovemin; }
            set
            {
                if (_mousemovemin != value)
                {
                    _mousemovemin = value;
                    RaisePropertyChanged(() => MouseMoveMin);
                }
            }
        }
        public double MouseMoveMax
        {
            get { return _mousemovemax; }
            set
            {
                if (_mousemovemax != value)
                {
                    _mousemovemax = value;
                    RaisePropertyChanged(() => MouseMoveMax);
                }
            }
        }
        /// <summary>
        /// A plain flag with no change notification.
        /// </summary>
        public bool MouseMoveShift
        {
            get { return _mousemoveshift; }
            set { _mousemoveshift = value; }
        }
        #endregion "Properties"

        #region "Constructor"
        public DischargeListModel(ProfileModel profile)
        {
            _profile = profile;
            _dischargeitems = new ObservableCollection<DischargeItem>();
            // The collection and the CalculationItem must exist before Clear, which empties both.
            _calculationitem = new CalculationItem(_profile);
            Clear();
        }
        #endregion "Constructor"

        /// <summary>
        /// Fields are reset directly, so apart from SelectedItem no change notifications are
        /// raised here.
        /// </summary>
        public void Clear()
        {
            _dischargeitems.Clear();
            _calculationitem.Clear();
            _selectedindex = -1;
            RaisePropertyChanged(() => SelectedItem);
            _calculationitemselected = false;
            _activeitemsonly = false;
            _itemsreverse = false;
            _allitemsdistributed = true;
            _mousemovemin = Double.NegativeInfinity;
            _mousemovemax = Double.PositiveInfinity;
            _mousemoveshift = false;
        }

        #region "Add Item"
        /// <summary>
        /// Acts only in AreaRedMode and always returns the item count. The new item's z and reduced
        /// area come from the reference list when the list is empty, from the single item when
        /// there is one, and otherwise by linear extrapolation past whichever end is selected. With
        /// a middle selection, or none, nothing is added. The index arithmetic relies on
        /// _dischargeitems being ascending in ZPos.
        /// </summary>
        public int AddItem()
        {
            if (_profile.AreaRedMode)
            {
                DischargeItem di = new DischargeItem(_profile) { ItemType = DischargeItemTypes.AreaRed };
                double zpos;
                double ared;
                if (_dischargeitems.Count == 0)
                {
                    // Precondition: ReferenceList has a selected item. A NaN radar z falls back to
                    // 0.0.
                    zpos = _profile.ReferenceList.SelectedItem.RadarZPos;
                    ared = _profile.ReferenceList.SelectedItem.AreaRed;
                    if (Double.IsNaN(zpos))
                    {
                        zpos = 0.0;
                    }
                }
                else if (_dischargeitems.Count == 1)
                {
                    zpos = _dischargeitems[0]._zpos + _profile.ZInversionMult * 1.0; //Set a second profile 1 cm above the first profile
                    ared = _dischargeitems[0].Area;
                }
                else if (SelectedIndex == 0)
                {
                    // Extrapolates one step below the first item, using the spacing of the first
                    // two: z values 10 and 12 give 8, and areas 5.0 and 6.0 give 4.0.
                    zpos = _dischargeitems[0]._zpos - (_dischargeitems[1]._zpos - _dischargeitems[0]._zpos);
                    ared = _dischargeitems[0].Area - (_dischargeitems[1].Area - _dischargeitems[0].Area);
                }
                else if (SelectedIndex == _dischargeitems.Count - 1)
                {
                    // The same step above the last item: last two z values 10 and 12 give 14.
                    zpos = _dischargeitems[_dischargeitems.Count - 1]._zpos + (_dischargeitems[_dischargeitems.Count - 1]._zpos - _dischargeitems[_dischargeitems.Count - 2]._zpos);
                    ared = _dischargeitems[_dischargeitems.Count - 1].Area + (_dischargeitems[_dischargeitems.Count - 1].Area - _dischargeitems[_dischargeitems.Count - 2].Area);
                }
                else
                {
                    // Reached with a middle selection, or with no selection (-1) when there are
                    // two or more items; nothing is added.
                    return DischargeItems.Count;
                }
                di._zpos = zpos;
                di.Area = ared;
                _dischargeitems.Add(di);
                // Re-sorts and selects the new item by its z. This changes SelectedIndex and so
                // calls the profile's UpdateDischarges before the calculations run.
                SortDischargeItems(zpos);
                _profile.Modified = true;
                _profile.UpdateCalculations(true);
            }
            return DischargeItems.Count;
        }
        /// <summary>
        /// Returns the item at zpos. It reuses an existing item when both z values give the same
        /// text through ProfileHeightValueConverter, and otherwise adds a new one. It then sets the
        /// item's type and mode flags from the arguments, or, with DischargeItemTypes.None, from
        /// the profile's ProfileMode.
        /// </summary>
        internal DischargeItem InsertItem(DischargeItemTypes itemtype, DischargeItemModes itemmode, double zpos)
        {
            DischargeItem newdischargeitem = null;
            Boolean add = true;
            Boolean changetoauto = false;
            ProfileHeightValueConverter hvc = new ProfileHeightValueConverter();
            // The round trip through the display text rounds zpos to what the height input can
            // show, so matches are judged at display precision.
            String stringvalue = (String)hvc.Convert(zpos, null, _profile, null);
            double checkvalue = (double)hvc.ConvertBack(stringvalue, null, _profile, null);
            // Only a match that is Automatic and of type Point, Shape or Sediment stops the loop
            // and sets changetoauto. Otherwise the search goes on, and a later match replaces an
            // earlier one.
            foreach (DischargeItem di in _dischargeitems)
            {
                stringvalue = (String)hvc.Convert(di.ZPos, null, _profile, null);
                if (Melvato.Core.Common.Helpers.Values.ValueHelper.DoubleEqual(checkvalue, (double)hvc.ConvertBack(stringvalue, null, _profile, null)))
                {
                    newdischargeitem = di;
                    add = false;
                    if (di.ItemMode.HasFlag(DischargeItemModes.Automatic))
                    {
                        switch (di.ItemType)
                        {
                            case DischargeItemTypes.Point:
                            case DischargeItemTypes.Shape:
                            case DischargeItemTypes.Sediment:
                                changetoauto = true;
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                }
            }
            if (add)
            {
                // The new item keeps the unrounded zpos, not checkvalue.
                newdischargeitem = new DischargeItem(_profile) { _zpos = zpos };
                _dischargeitems.Add(newdischargeitem);
            }
            if (itemtype != DischargeItemTypes.None)
            {
                switch (itemtype)
                {
                    case DischargeItemTypes.Point:
                    case DischargeItemTypes.Shape:
                    case DischargeItemTypes.Form:
                    case DischargeItemTypes.AreaRed:
                        // Profile mode always sets the type and adds the Profile flag. Manual adds
                        // the Manual flag but changes the type only for a new item or an automatic
                        // match. Automatic leaves an existing non-automatic item untouched. Modes
                        // are compared with ==, so a combined flag value matches none of these
                        // branches, and any other item type is left as it is.
                        if (itemmode == DischargeItemModes.Profile)
                        {
                            newdischargeitem._itemtype = itemtype;
                            newdischargeitem._itemmode |= itemmode;
                        }
                        else if (itemmode == DischargeItemModes.Manual)
                        {
                            if (add || changetoauto)
                            {
                                newdischargeitem._itemtype = itemtype;
                            }
                            newdischargeitem._itemmode |= itemmode;
                        }
                        else if (itemmode == DischargeItemModes.Automatic)
                        {
                            if (add || changetoauto)
                            {
                                newdischargeitem._itemtype = itemtype;
                                newdischargeitem._itemmode |= itemmode;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (_dischargeitems.Count > 0)
            {
                // Without an explicit type, the profile's mode decides. Form sets the type only on
                // a new item, so an automatic match keeps its type. In Shape mode under MouseMove,
                // an existing item gains the Manual flag. A ProfileMode not listed leaves the item
                // unchanged.
                switch (_profile.ProfileMode)
                {
                    case ProfileModes.Points:
                        if (add || changetoauto)
                        {
                            newdischargeitem._itemtype = DischargeItemTypes.Point;
                            newdischargeitem._itemmode |= DischargeItemModes.Manual;
                        }
                        break;
                    case ProfileModes.Shape:
                        if (add || changetoauto)
                        {
                            newdischargeitem._itemtype = DischargeItemTypes.Shape;
                            newdischargeitem._itemmode |= DischargeItemModes.Manual;
                        }
                        else if (_profile.DischargeLinesMode == DischargeLinesModes.MouseMove)
                        {
                            newdischargeitem._itemmode |= DischargeItemModes.Manual;
                        }
                        break;
                    case ProfileModes.Form:
                        if (add)
                        {
                            newdischargeitem._itemtype = DischargeItemTypes.Form;
                            newdischargeitem._itemmode |= DischargeItemModes.Manual;
                        }
                        break;
                    case ProfileModes.None:
                        if (add || changetoauto)
                        {
                            newdischargeitem._itemtype = DischargeItemTypes.AreaRed;
                            newdischargeitem._itemmode |= DischargeItemModes.Manual;
                        }
                        break;
                }
            }
            // Selection by zpos happens only for new or converted items. Otherwise the list is
            // just re-sorted and the stored index number is kept.
            if (add || changetoauto)
            {
                SortDischargeItems(zpos);
            }
            else
            {
                SortDischargeItems();
            }
            return newdischargeitem;
        }
        /// <summary>
        /// Inserts a manual item halfway between the selected item and its neighbour, and returns
        /// the count. The neighbour is the next item, or with DistanceToGround input the previous
        /// one. If there is no neighbour on that side, nothing happens.
        /// </summary>
        public int InsertItem()
        {
            DischargeItem currentitem = null;
            DischargeItem nextitem = null;
            if (_profile.HeightInput != ProfileInputTypes.DistanceToGround)
            {
                if (_selectedindex < 0 || _selectedindex > DischargeItems.Count - 2)
                {
                    return DischargeItems.Count;
                }
                currentitem = DischargeItems[_selectedindex];
                nextitem = DischargeItems[_selectedindex + 1];
            }
            else if (_profile.HeightInput == ProfileInputTypes.DistanceToGround)
            {
                if (_selectedindex < 1)
                {
                    return DischargeItems.Count;
                }
                currentitem = DischargeItems[_selectedindex];
                nextitem = DischargeItems[_selectedindex - 1];
            }

            double inserted_item_zpos;
            String inserted_item_zpos_str = "";
            Boolean use_model_value = false;
            ProfileHeightValueConverter hvc = new ProfileHeightValueConverter();
            // When both the selected item and its neighbour are automatic Point, Shape or Sediment
            // items, the selected item's own z is used. The InsertItem call below then finds that
            // item as an automatic match and turns it into a manual item instead of adding a new
            // one.
            if (currentitem.ItemMode.HasFlag(DischargeItemModes.Automatic))
            {
                switch (currentitem.ItemType)
                {
                    case DischargeItemTypes.Point:
                    case DischargeItemTypes.Shape:
                    case DischargeItemTypes.Sediment:
                        if (nextitem.ItemMode.HasFlag(DischargeItemModes.Automatic))
                        {
                            switch (nextitem.ItemType)
                            {
                                case DischargeItemTypes.Point:
                                case DischargeItemTypes.Shape:
                                case DischargeItemTypes.Sediment:
                                    inserted_item_zpos = DischargeItems[_selectedindex].ZPos;
                                    inserted_item_zpos_str = (String)hvc.Convert(inserted_item_zpos, null, _profile, null);
                                    use_model_value = true;
                                    break;
                            }
                        }
                        break;
                }
            }

            if (!use_model_value)
            {
                // Midpoint: current 10.0 and neighbour 12.0 give 11.0. This works in either
                // direction, since the neighbour may lie below.
                inserted_item_zpos = currentitem.ZPos + ((nextitem.ZPos - currentitem.ZPos) / 2.0);
                inserted_item_zpos_str = (String)hvc.Convert(inserted_item_zpos, null, _profile, null);
                String current_string = (String)hvc.Convert(currentitem.ZPos, null, _profile, null);
                String next_string = (String)hvc.Convert(nextitem.ZPos, null, _profile, null);
                if (inserted_item_zpos_str.Equals(current_string) || inserted_item_zpos_str.Equals(next_string))
                {
                    //Wenn der Wert in der TextBox auf beiden Seiten gleich ist, dann wird das Item nicht eingefügt
                    return DischargeItems.Count;
                }
            }

            // Parsing the display text back stores the z at display precision, and the same value
            // is passed on, so the DoubleEqual lookup in SortDischargeItems finds the item and
            // selects it.
            inserted_item_zpos = (double)hvc.ConvertBack(inserted_item_zpos_str, null, _profile, null);

            InsertItem(DischargeItemTypes.None, DischargeItemModes.Manual, inserted_item_zpos);
            // SelectedItem is the inserted or converted item here, because InsertItem selected it
            // by z. If the new index equals the old one, the index simply stays and already points
            // at the new item.
            SelectedItem.KFactorType = KFactorTypes.Model;
            if (_profile.AreaRedMode)
            {
                // In AreaRedMode the area is the mean of both neighbours: 4.0 and 6.0 give 5.0.
                SelectedItem.Area = (nextitem.Area + currentitem.Area) / 2.0;
            }
            _profile.Modified = true;
            _profile.UpdateCalculations(false);

            //Set Selected KFactor to it's Value
            SelectedItem.KFactor = SelectedItem.KFactor;
            // Model is set again after the KFactor assignment, so it stays the item's KFactorType
            // whatever that setter changed.
            SelectedItem.KFactorType = KFactorTypes.Model;

            return DischargeItems.Count;
        }
        #endregion "Add Item"

        #region "Remove Item"
        /// <summary>
        /// Out-of-range indexes are ignored. If the selection now lies past the end, it moves to
        /// the new last item. When the list becomes empty, the setter rejects -1, so _selectedindex
        /// keeps its old value and SelectedItem returns null through its range check.
        /// </summary>
        internal int RemoveItem(int index)
        {
            if (_dischargeitems.Count > 0)
            {
                if (index > -1 && index < _dischargeitems.Count)
                {
                    _dischargeitems.RemoveAt(index);
                    if (_selectedindex > _dischargeitems.Count - 1)
                    {
                        SelectedIndex = _dischargeitems.Count - 1;
                    }
                }
            }
            return _dischargeitems.Count;
        }
        /// <summary>
        /// Handles the selection the same way as the index overload, but finds the item by
        /// reference.
        /// </summary>
        internal int RemoveItem(DischargeItem dischargeitem)
        {
            if (_dischargeitems.Contains(dischargeitem))
            {
                _dischargeitems.Remove(dischargeitem);
                if (_selectedindex > _dischargeitems.Count - 1)
                {
                    SelectedIndex = _dischargeitems.Count - 1;
                }
            }
            return _dischargeitems.Count;
        }
        public int RemoveItem()
        {
            // Only items carrying the Manual or Automatic flag are removed here. An item with
            // neither, such as one with only Profile, stays.
            if (SelectedItem != null && (SelectedItem.ItemMode.HasFlag(DischargeItemModes.Manual) || SelectedItem.ItemMode.HasFlag(DischargeItemModes.Automatic)))
            {
                RemoveItem(_selectedindex);
                _profile.Modified = true;
                _profile.UpdateCalculations(false);
            }
            return DischargeItems.Count;
        }
        #endregion "Remove Item"

        #region "Change Item"
        /// <summary>
        /// Sets Active on every item while Loading is raised, and restores the previous Loading in
        /// finally even if a setter throws. A mode of exactly Automatic gains Manual, and exactly
        /// Manual|Automatic loses it; other combinations are untouched. Deactivating also resets
        /// ActiveItemsOnly without notification. Calculations then run once.
        /// </summary>
        public void ActivateAllItems(bool active)
        {
            Boolean orgloading = _profile.Loading;
            try
            {
                _profile.Loading = true;
                foreach (DischargeItem item in DischargeItems)
                {
                    item.Active = active;
                    switch (item.ItemMode)
                    {
                        case DischargeItemModes.Automatic:
                            item.ItemMode |= DischargeItemModes.Manual;
                            break;
                        case DischargeItemModes.Manual | DischargeItemModes.Automatic:
                            item.ItemMode &= ~DischargeItemModes.Manual; //Flag entfernen
                            break;
                    }
                }
            }
            finally
            {
                _profile.Loading = orgloading;
            }
            if (!active)
            {
                _activeitemsonly = false;
            }
            _profile.UpdateCalculations(false);
        }
        /// <summary>
        /// Loading is set to false afterwards whatever it was before, and then only the views are
        /// refreshed.
        /// </summary>
        public void KFactorToAutoAllItems(bool auto)
        {
            _profile.Loading = true;
            foreach (DischargeItem item in DischargeItems)
            {
                item.KFactorIsAuto = auto;
            }
            _profile.Loading = false;
            _profile.UpdateViews(false);
        }
        /// <summary>
        /// Precondition: an item is selected, since SelectedItem is dereferenced without a null
        /// check. Only an item with the Manual flag is switched.
        /// </summary>
        public void SetItemAutomatic()
        {
            if (SelectedItem.ItemMode.HasFlag(DischargeItemModes.Manual))
            {
                SelectedItem.ItemMode &= ~DischargeItemModes.Manual; //Flag entfernen
                SelectedItem.ItemMode |= DischargeItemModes.Automatic;
                RaiseAllPropertiesChanged();
            }
        }
        public void DistributeAutomaticItems()
        {
            _profile.UpdateCalculations(false);
        }
        /// <summary>
        /// Manual items without the Profile flag become exactly Automatic and lose any other flags,
        /// while profile items only lose Manual. Calculations run only if something changed, but
        /// AllItemsDistributed is set in every case.
        /// </summary>
        public void DistributeAllItems()
        {
            Boolean changed = false;
            foreach (DischargeItem item in DischargeItems)
            {
                if (item.ItemMode.HasFlag(DischargeItemModes.Manual))
                {
                    changed = true;
                    if (!item.ItemMode.HasFlag(DischargeItemModes.Profile))
                    {
                        item.ItemMode = DischargeItemModes.Automatic;
                    }
                    else
                    {
                        item.ItemMode &= ~DischargeItemModes.Manual; //Flag entfernen
                    }
                }
            }
            if (changed)
            {
                _profile.Modified = true;
                _profile.UpdateCalculations(false);
            }
            AllItemsDistributed = true;
        }
        #endregion "Change Item"

        #region "Filter Items"
        /// <summary>
        /// Builds a new collection ascending by ZPos instead of sorting in place, and raises no
        /// change for DischargeItems.
        /// </summary>
        internal void SortDischargeItems()
        {
            _dischargeitems = new ObservableCollection<DischargeItem>(_dischargeitems.OrderBy((DischargeItem item) => item.ZPos));
        }
        /// <summary>
        /// Selects the first item whose ZPos equals zpos within DoubleEqual. If none matches, the
        /// selection index stays as it was.
        /// </summary>
        internal void SortDischargeItems(double zpos)
        {
            SortDischargeItems();
            for (int i = 0; i < _dischargeitems.Count; i++)
            {
                if (Melvato.Core.Common.Helpers.Values.ValueHelper.DoubleEqual(zpos, _dischargeitems[i].ZPos))
                {
                    SelectedIndex = i;
                    break;
                }
            }
        }
        private ObservableCollection<DischargeItem> GetActiveDischargeItems(ObservableCollection<DischargeItem> dischargeitems)
        {
            ObservableCollection<DischargeItem> result = new ObservableCollection<DischargeItem>();
            foreach (DischargeItem dischargeitem in dischargeitems.Where(p => FilterActive(p, true)))
            {
                result.Add(dischargeitem);
            }
            return result;
        }
        /// <summary>
        /// Keeps items that are both Active and IsEnabled. Null entries are dropped by the filters.
        /// </summary>
        private ObservableCollection<DischargeItem> GetMouseMoveDischargeItems(ObservableCollection<DischargeItem> dischargeitems)
        {
            ObservableCollection<DischargeItem> result = new ObservableCollection<DischargeItem>();
            foreach (DischargeItem dischargeitem in dischargeitems.Where(p => FilterActive(p, true) && FilterEnabled(p, true)))
            {
                result.Add(dischargeitem);
            }
            return result;
        }
        private Boolean FilterActive(DischargeItem dischargeitem, Boolean active)
        {
            if (dischargeitem == null)
            {
                return false;
            }
            return dischargeitem.Active == active;
        }
        private Boolean FilterEnabled(DischargeItem dischargeitem, Boolean enabled)
        {
            if (dischargeitem == null)
            {
                return false;
            }
            return dischargeitem.IsEnabled == enabled;
        }
        /// <summary>
        /// Walks ActiveDischargeItems in their order. The first item beyond zpos in that direction
        /// with a non-zero KFactorModel becomes the first point, and the very next item the second,
        /// unless its KFactorModel is zero. Returns NaN with no first point, the first item's
        /// KFactor with no second point, and NaN for a negative interpolated value.
        /// </summary>
        internal double BottomKFactor(double zpos)
        {
            Double result = 0.0;
            DischargeItem bottomzpos = null;
            DischargeItem topzpos = null;
            foreach (DischargeItem item in ActiveDischargeItems)
            {
                if (bottomzpos != null)
                {
                    if (Melvato.Core.Common.Helpers.Values.ValueHelper.DoubleEqual(item.KFactorModel, 0.0))
                    {
                        break;
                    }
                    topzpos = item;
                    break;
                }
                // Example with ZInversionMult 1 and items at z 5, 8 and 12: for zpos 3, the item
                // at 5 is the first above 3 and the item at 8 follows. The result is
                // LinearInterpolationZ through their (KFactor, ZPos) points, evaluated at z 3.
                if ((zpos * _profile.ZInversionMult) < (item.ZPos * _profile.ZInversionMult) && !Melvato.Core.Common.Helpers.Values.ValueHelper.DoubleEqual(item.KFactorModel, 0.0))
                {
                    bottomzpos = item;
                }
            }

            if (bottomzpos == null)
            {
                return Double.NaN;
            }
            if (topzpos == null)
            {
                return bottomzpos.KFactor;
            }
            if (bottomzpos != topzpos)
            {
                result = ProfileEquations.LinearInterpolationZ(new ProfilePoint(bottomzpos.KFactor, bottomzpos.ZPos), new ProfilePoint(topzpos.KFactor, topzpos.ZPos), zpos);
            }
            if (result < 0.0)
            {
                result = Double.NaN;
            }
            return result;
        }
        /// <summary>
        /// Walks the reversed active list. The first non-Extrapolation item lying before zpos
        /// becomes one point, and the next non-Extrapolation item after it becomes the other,
        /// skipping extrapolated items in between. Unlike BottomKFactor, KFactorModel is not
        /// checked. The results for no point, one point or a negative value are the same.
        /// </summary>
        internal double TopKFactor(double zpos)
        {
            Double result = 0.0;
            DischargeItem bottomzpos = null;
            DischargeItem topzpos = null;
            foreach (DischargeItem item in ActiveDischargeItems.Reverse())
            {
                if (bottomzpos != null)
                {
                    if (!item.Extrapolation)
                    {
                        topzpos = item;
                        break;
                    }
                }
                else if ((zpos * _profile.ZInversionMult) > (item.ZPos * _profile.ZInversionMult) && !item.Extrapolation)
                {
                    bottomzpos = item;
                }

            }

            if (bottomzpos == null)
            {
                return Double.NaN;
            }
            if (topzpos == null)
            {
                return bottomzpos.KFactor;
            }
            if (bottomzpos != topzpos)
            {
                result = ProfileEquations.LinearInterpolationZ(new ProfilePoint(bottomzpos.KFactor, bottomzpos.ZPos), new ProfilePoint(topzpos.KFactor, topzpos.ZPos), zpos);
            }
            if (result < 0.0)
            {
                result = Double.NaN;
            }
            return result;
        }

        #endregion "Filter Items"
    }
}

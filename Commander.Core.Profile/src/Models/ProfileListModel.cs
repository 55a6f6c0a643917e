/*
 * Keeps the ordered list of profile items that make up one ProfileModel, together with the
 * selected index and cached Y/Z bounds of those items. Items are appended with AddItem or placed
 * after the current selection with InsertItem. For circle, rectangle and trapeze items, the new
 * item copies its position and width from its neighbour so the stacked shapes stay connected,
 * while a form type wipes the list and starts over. After each change the new item is selected and
 * computes its points, the parent is flagged modified and recalculated, and the selected index is
 * broadcast through the Mediator. The read-only views and the bounds rebuild depend on the
 * parent's ProfileMode, and many methods write settings and raise notifications on the shared
 * parent _profile.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Profile;
using Commander.Core.Profile.Models.Items;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Commander.Core.Profile.Models
{
    /// <summary>
    /// Represents a model for managing a list of profile items.
    /// </summary>
    /// <remarks>
    /// This class provides methods for adding, removing, and updating profile items, as well as managing
    /// the selected index and calculating minimum and maximum values for profile items.
    /// </remarks>
    public class ProfileListModel : MvxNotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// The selected index.
        /// </summary>
        private int _selectedindex = -1;

        /// <summary>
        /// The ProfileItems Y-coordinate minimum.
        /// </summary>
        private double _ymin = Double.NaN;

        /// <summary>
        /// The ProfileItems Y-coordinate maximum.
        /// </summary>
        private double _ymax = Double.NaN;

        /// <summary>
        /// The ProfileItems Z-coordinate minimum.
        /// </summary>
        private double _zmin = Double.NaN;

        /// <summary>
        /// The ProfileItems Z-coordinate maximum.
        /// </summary>
        private double _zmax = Double.NaN;

        /// <summary>
        /// The ProfileItems Y-coordinate at Z-coordinate minimum.
        /// </summary>
        private double _yzmin = Double.NaN;

        /// <summary>
        /// The profile items
        /// </summary>
        private ObservableCollection<ProfileItem> _profileitems;

        /// <summary>
        /// The parent profile object which contains this object as its list.
        /// </summary>
        private readonly ProfileModel _profile;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the profile items.
        /// </summary>
        /// <value>
        /// The profile items.
        /// </value>
        public ObservableCollection<ProfileItem> ProfileItems { get => _profileitems; set => _profileitems = value; }

        /// <summary>
        /// Gets the sorted profile items.  The point items are returned in 
        /// the same order as they were added, while all other profile item types
        /// are returned sorted descending by the index (z-pos) of each item.
        /// </summary>
        /// <value>
        /// The sorted profile items.
        /// </value>
        public ObservableCollection<ProfileItem> SortedProfileItems
        {
            // Only Shape mode builds a new collection ordered by ItemIndex descending, so adding
            // to or removing from that result leaves the list untouched. Points, Form and any
            // other mode hand back the live backing collection itself, so changes made through the
            // result do change the list.
            get
            {
                #region description
                // The point items are returned in 
                // the same order as they were added, while all other profile item types
                // are returned sorted by the index (z-pos) of each item.
                #endregion description

                // determine which type of profile mode is active
                switch (_profile.ProfileMode)
                {
                    case ProfileModes.Points:
                        return _profileitems;

                    case ProfileModes.Shape:
                        // Example: items with ItemIndex 0, 1, 2 come back as 2, 1, 0;
                        // OrderByDescending is a stable sort, so items with equal ItemIndex keep
                        // their insertion order, and the copy is rebuilt on every get.
                        return new ObservableCollection<ProfileItem>(_profileitems.OrderByDescending(item => item.ItemIndex));

                    case ProfileModes.Form:
                        return _profileitems;

                    default:
                        return _profileitems;
                }
            }
        }

        /// <summary>
        /// Gets the sorted & active profile items.<br />
        /// For point profiles, the profile items which are hidden will be filtered out.
        /// </summary>
        /// <value>
        /// The sorted & active profile items.
        /// </value>
        public ObservableCollection<ProfileItem> SortedActiveProfileItems
        {
            // UpdateMinMax() walks this view, so the mode decides which items feed the bounds:
            // Points mode drops inactive points, Shape mode uses the descending copy, and Form or
            // other modes use the live list.
            get
            {
                // determine which type of profile mode is active
                switch (_profile.ProfileMode)
                {
                    case ProfileModes.Points:
                        // Example: three points where the middle one has Active set to false give
                        // a new two-item collection holding the first and third point in their
                        // original order.
                        return GetFilteredActiveItems(_profileitems);

                    case ProfileModes.Shape:
                        return SortedProfileItems;

                    case ProfileModes.Form:
                        return _profileitems;

                    default:
                        return _profileitems;
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected profile item in the profile items list.
        /// </summary>
        /// <value>
        /// The index of the selected profile item in the profile items list.
        /// </value>
        public int SelectedIndex
        {
            get => _selectedindex;
            // A value equal to the current one does nothing, so no notifications and no plot
            // update are sent. Out-of-range values collapse to -1 instead of throwing: with Count
            // 3, setting 2 selects the third item, while setting 5 or -7 clears the selection.
            set
            {
                if (_selectedindex != value)
                {
                    if (value > -1 && value < _profileitems.Count)
                    {
                        _selectedindex = value;
                    }
                    else
                    {
                        _selectedindex = -1;
                    }
                    // SelectedItem and IsTopItemSelected are both derived from the index, so their
                    // notifications go out together with it before the parent's plot redraws the
                    // selected point.
                    RaisePropertyChanged(() => SelectedIndex);
                    RaisePropertyChanged(() => SelectedItem);
                    RaisePropertyChanged(() => IsTopItemSelected);
                    _profile.PlotModelProfile.UpdateProfileSelectedPoint();
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected profile item.
        /// </summary>
        /// <value>
        /// The selected profile item.
        /// </value>
        public ProfileItem SelectedItem
        {
            // The range is checked again here, so an index left stale by direct changes to
            // ProfileItems yields null instead of an out-of-range exception.
            get => SelectedIndex > -1 && SelectedIndex < _profileitems.Count ? _profileitems[SelectedIndex] : null;
            // Null or an item not in the list is ignored and the selection stays as it was;
            // IndexOf returns the first match, so an instance held twice is selected at its lower
            // index.
            set { if (value != null && _profileitems.Contains(value)) { SelectedIndex = _profileitems.IndexOf(value); } }
        }

        /// <summary>
        /// Gets the profile item top.
        /// </summary>
        /// <value>
        /// The profile item top.
        /// </value>
        public ProfileItem ProfileItemTop
        {
            // Only Shape and Form modes report a top item, which is the last element of the list;
            // Points mode, any other mode and an empty list give null.
            get
            {
                if (_profileitems.Count > 0)
                {
                    switch (_profile.ProfileMode)
                    {
                        case ProfileModes.Shape:
                            return _profileitems[_profileitems.Count - 1];

                        case ProfileModes.Form:
                            return _profileitems[_profileitems.Count - 1];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the top item is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is top item selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsTopItemSelected
        {
            get
            {
                // Unlike ProfileItemTop, this ignores the profile mode. Example: Count 4 with
                // index 3 gives true. An empty list with index -1 would match Count - 1 = -1,
                // which is why the Count > 0 guard comes first.
                if (_profileitems.Count > 0 && _selectedindex == _profileitems.Count - 1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets the ProfileItems Y-coordinate minimum.
        /// </summary>
        /// <value>
        /// The ProfileItems Y-coordinate minimum.
        /// </value>
        public double YMin => _ymin;

        /// <summary>
        /// Gets the ProfileItems Y-coordinate maximum.
        /// </summary>
        /// <value>
        /// The ProfileItems Y-coordinate maximum.
        /// </value>
        public double YMax => _ymax;

        /// <summary>
        /// Gets the ProfileItems Z-coordinate minimum.
        /// </summary>
        /// <value>
        /// The ProfileItems Z-coordinate minimum.
        /// </value>
        public double ZMin => _zmin;

        /// <summary>
        /// Gets the ProfileItems Z-coordinate maximum.
        /// </summary>
        /// <value>
        /// The ProfileItems Z-coordinate maximum.
        /// </value>
        public double ZMax => _zmax;

        /// <summary>
        /// Gets the Y-coordinate at Z-coordinate minimum.
        /// </summary>
        /// <value>
        /// The ProfileItems Y-coordinate at Z minimum.
        /// </value>
        public double YZMin => _yzmin;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileListModel" /> class.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public ProfileListModel(ProfileModel profile)
        {
            // The parent is stored before Clear runs, because Clear assigns SelectedIndex and that
            // setter reads _profile.
            _profile = profile;
            _profileitems = new ObservableCollection<ProfileItem>();
            // The field already starts at -1, so Clear's SelectedIndex = -1 is no change and the
            // constructor neither raises notifications nor touches the parent's PlotModelProfile.
            this.Clear();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            // NaN marks a bound as not yet known, so the next per-item UpdateMinMax takes that
            // item's values without comparing.
            _profileitems.Clear();
            #region Initialize MinMax values
            _ymin = Double.NaN;
            _ymax = Double.NaN;
            _zmin = Double.NaN;
            _zmax = Double.NaN;
            _yzmin = Double.NaN;
            #endregion

            // If nothing was selected, the setter sees no change and sends neither notifications
            // nor a plot update.
            SelectedIndex = -1;
        }

        /// <summary>
        /// Adds a profile item to the profile list.
        /// </summary>
        /// <param name="profileitem">The profile item.</param>
        /// <param name="update">If true, after adding the item it will update the min/max values, 
        /// radar top &amp; bottom sizes.</param>
        internal void AddItem(ProfileItem profileitem, bool update)
        {
            // The item is appended as given; unlike the public AddItem overload, nothing is
            // autofitted to the previous item and CalcPoints is not called here.
            _profileitems.Add(profileitem);
            // With update false, the cached bounds and the parent's radar sizes keep their old
            // values until UpdateMinMax() rebuilds the bounds.
            if (update)
            {
                // This only widens the current bounds by the new item, so it relies on earlier
                // items already being folded in; the radar bottom and top are then updated on the
                // parent from that state.
                UpdateMinMax(profileitem);
                ProfileHelper.UpdateRadarBottom(_profile);
                ProfileHelper.UpdateRadarTop(_profile);
            }
            // Selecting the appended item raises the selection notifications and moves the plot's
            // selected point to it.
            this.SelectedIndex = _profileitems.Count - 1;

            // Runs only when the list has just gone from empty to one item, so the first item
            // decides the parent's initial input settings.
            if (_profileitems.Count == 1)
            {
                #region Initialize _profile properties
                // Point items and any other types match no case here, so HeightInput and HCorr on
                // the parent keep their previous values.
                switch (profileitem.ItemType)
                {
                    case ProfileItemTypes.Circle:
                    case ProfileItemTypes.CircleSegment:
                    case ProfileItemTypes.Rectangle:
                    case ProfileItemTypes.Trapeze:
                        _profile.HeightInput = ProfileInputTypes.Height;
                        _profile.HCorr = 0.0;
                        break;

                    case ProfileItemTypes.FormCircle:
                    case ProfileItemTypes.FormOvoid:
                    case ProfileItemTypes.FormOvoidLinzer:
                    case ProfileItemTypes.FormArch:
                    case ProfileItemTypes.FormHorseshoe:
                    case ProfileItemTypes.FormEllipse:
                        _profile.HeightInput = ProfileInputTypes.Height;
                        _profile.HCorr = 0.0;
                        break;
                }
                if (_profileitems.Count < 2)
                {
                    // Count is one inside this block, so the parent raises ItemType and then
                    // ProfileMode, letting bindings on those react to the first item.
                    _profile.RaisePropertyChanged(() => _profile.ItemType);
                }
                _profile.RaisePropertyChanged(() => _profile.ProfileMode);
                #endregion Initialize _profile properties
            }

            // In Shape and Form modes the appended item is the new top item, so its binding is
            // refreshed.
            this.RaisePropertyChanged(() => this.ProfileItemTop);
        }

        /// <summary>
        /// Adds an item to the profileslist.
        /// </summary>
        /// <param name="itemtype">The itemtype.</param>
        /// <returns>The index of the added profile item.</returns>
        public int AddItem(ProfileItemTypes itemtype)
        {
            // The parent's discharge list is emptied before the first item of a new profile is
            // created.
            if (_profileitems.Count == 0)
            {
                _profile.DischargeList.Clear();
            }
            else if (_profileitems.Count > 1 && ValueHelper.DoubleEqual(_profileitems[_profileitems.Count - 1].ZPos, _profileitems[_profileitems.Count - 2].ZPos) && ValueHelper.DoubleEqual(_profileitems[_profileitems.Count - 1].YPos, _profileitems[_profileitems.Count - 2].YPos))
            {
                // Reached when there are at least two items and the last two share ZPos and YPos
                // by ValueHelper.DoubleEqual; nothing is created or selected and the current count
                // is returned.
                return this._profileitems.Count; // Not possible to add additional item to form!
            }

            // Stays null only on the early-return paths below, so the common tail always receives
            // a created item.
            ProfileItem profileItem = null;

            // Every closed-shape branch resets the parent's HeightInput to Height and HCorr to
            // zero, then stacks the new item directly on the last one: ZPos becomes the last
            // item's ZPos plus its Height.
            switch (itemtype)
            {
                case ProfileItemTypes.Circle:
                case ProfileItemTypes.CircleSegment:

                    #region Profile Item Circle

                    profileItem = new ProfileItemCircle(_profile);
                    _profile.HeightInput = ProfileInputTypes.Height;
                    _profile.HCorr = 0.0;

                    #region Autofit new item to be connected to the previous one
                    // With no previous item, the new circle keeps its constructor defaults,
                    // including its Basin value; any circle stacked on another item gets Basin
                    // false.
                    if (_profileitems.Count > 0)
                    {
                        #region Initialize ProfileItemCircle
                        (profileItem as ProfileItemCircle).Basin = false;
                        #endregion Initialize ProfileItemCircle

                        // If the last item is a Point or a form type, no case matches and the
                        // circle keeps its default size and position.
                        switch (_profileitems[_profileitems.Count - 1].ItemType)
                        {
                            case ProfileItemTypes.Circle:
                            case ProfileItemTypes.CircleSegment:
                                (profileItem as ProfileItemCircle).ChordBottom = (_profileitems[_profileitems.Count - 1] as ProfileItemCircle).Chord;
                                (profileItem as ProfileItemCircle).Diameter = (_profileitems[_profileitems.Count - 1] as ProfileItemCircle).Chord;
                                profileItem.YPos = _profileitems[_profileitems.Count - 1].YPos;
                                // Circle on circle keeps the same YPos and carries the lower
                                // circle's Chord into both ChordBottom and Diameter, so the widths
                                // meet at the seam.
                                profileItem.ZPos = _profileitems[_profileitems.Count - 1].ZPos + _profileitems[_profileitems.Count - 1].Height;
                                break;

                            case ProfileItemTypes.Rectangle:
                                (profileItem as ProfileItemCircle).ChordBottom = _profileitems[_profileitems.Count - 1].Width;
                                (profileItem as ProfileItemCircle).Diameter = _profileitems[_profileitems.Count - 1].Width;
                                // Example: a rectangle with YPos 2, Width 4, ZPos 0 and Height 3
                                // gives a circle with ChordBottom 4, Diameter 4, YPos 2 + 4 / 2 =
                                // 4 and ZPos 3.
                                profileItem.YPos = _profileitems[_profileitems.Count - 1].YPos + _profileitems[_profileitems.Count - 1].Width / 2d;
                                profileItem.ZPos = _profileitems[_profileitems.Count - 1].ZPos + _profileitems[_profileitems.Count - 1].Height;
                                break;

                            case ProfileItemTypes.Trapeze:
                                (profileItem as ProfileItemCircle).ChordBottom = (_profileitems[_profileitems.Count - 1] as ProfileItemTrapeze).WidthTop;
                                (profileItem as ProfileItemCircle).Diameter = (_profileitems[_profileitems.Count - 1] as ProfileItemTrapeze).WidthTop;
                                // The trapeze's top edge is used: YPosTop plus half of WidthTop
                                // gives the circle's YPos, and WidthTop becomes its chord and
                                // diameter.
                                profileItem.YPos = (_profileitems[_profileitems.Count - 1] as ProfileItemTrapeze).YPosTop + (_profileitems[_profileitems.Count - 1] as ProfileItemTrapeze).WidthTop / 2d;
                                profileItem.ZPos = _profileitems[_profileitems.Count - 1].ZPos + _profileitems[_profileitems.Count - 1].Height;
                                break;
                        }
                    }
                    #endregion Autofit new item to be connected to the previous one

                    #endregion Profile Item Circle

                    break;

                case ProfileItemTypes.Rectangle:

                    #region Profile Item Rectangle

                    // The rectangle's Width is matched to the top width of the item below, and the
                    // half-width shift turns a circle's YPos into the rectangle's YPos.
                    profileItem = new ProfileItemRectangle(_profile);
                    _profile.HeightInput = ProfileInputTypes.Height;
                    _profile.HCorr = 0.0;

                    #region Autofit new item to be connected to the previous one
                    if (_profileitems.Count > 0)
                    {
                        switch (_profileitems[_profileitems.Count - 1].ItemType)
                        {
                            case ProfileItemTypes.Circle:
                            case ProfileItemTypes.CircleSegment:
                                profileItem.Width = (_profileitems[_profileitems.Count - 1] as ProfileItemCircle).Chord;
                                // Example: a circle with YPos 5, Chord 4, ZPos 0 and Height 2
                                // gives a rectangle with Width 4, YPos 5 - 4 / 2 = 3 and ZPos 2.
                                profileItem.YPos = _profileitems[_profileitems.Count - 1].YPos - (_profileitems[_profileitems.Count - 1] as ProfileItemCircle).Chord / 2d;
                                profileItem.ZPos = _profileitems[_profileitems.Count - 1].ZPos + _profileitems[_profileitems.Count - 1].Height;
                                break;

                            case ProfileItemTypes.Rectangle:
                                profileItem.Width = _profileitems[_profileitems.Count - 1].Width;
                                profileItem.YPos = _profileitems[_profileitems.Count - 1].YPos;
                                profileItem.ZPos = _profileitems[_profileitems.Count - 1].ZPos + _profileitems[_profileitems.Count - 1].Height;
                                break;

                            case ProfileItemTypes.Trapeze:
                                profileItem.Width = (_profileitems[_profileitems.Count - 1] as ProfileItemTrapeze).WidthTop;
                                // On top of a trapeze, the rectangle takes its WidthTop and
                                // YPosTop unchanged, with no half-width shift.
                                profileItem.YPos = (_profileitems[_profileitems.Count - 1] as ProfileItemTrapeze).YPosTop;
                                profileItem.ZPos = _profileitems[_profileitems.Count - 1].ZPos + _profileitems[_profileitems.Count - 1].Height;
                                break;
                        }
                    }
                    #endregion Autofit new item to be connected to the previous one

                    #endregion Profile Item Rectangle

                    break;

                case ProfileItemTypes.Trapeze:

                    #region Profile Item Trapeze

                    // Only the trapeze's bottom side (Width and YPos) is fitted to the item below;
                    // its top width and position stay at the constructor defaults.
                    profileItem = new ProfileItemTrapeze(_profile);
                    _profile.HeightInput = ProfileInputTypes.Height;
                    _profile.HCorr = 0.0;

                    #region Autofit new item to be connected to the previous one
                    if (_profileitems.Count > 0)
                    {
                        switch (_profileitems[_profileitems.Count - 1].ItemType)
                        {
                            case ProfileItemTypes.Circle:
                            case ProfileItemTypes.CircleSegment:
                                (profileItem as ProfileItemTrapeze).Width = (_profileitems[_profileitems.Count - 1] as ProfileItemCircle).Chord;
                                (profileItem as ProfileItemTrapeze).YPos = _profileitems[_profileitems.Count - 1].YPos - (_profileitems[_profileitems.Count - 1] as ProfileItemCircle).Chord / 2d;
                                profileItem.ZPos = _profileitems[_profileitems.Count - 1].ZPos + _profileitems[_profileitems.Count - 1].Height;
                                break;

                            case ProfileItemTypes.Rectangle:
                                (profileItem as ProfileItemTrapeze).Width = _profileitems[_profileitems.Count - 1].Width;
                                (profileItem as ProfileItemTrapeze).YPos = _profileitems[_profileitems.Count - 1].YPos;
                                profileItem.ZPos = _profileitems[_profileitems.Count - 1].ZPos + _profileitems[_profileitems.Count - 1].Height;
                                break;

                            case ProfileItemTypes.Trapeze:
                                (profileItem as ProfileItemTrapeze).Width = (_profileitems[_profileitems.Count - 1] as ProfileItemTrapeze).WidthTop;
                                (profileItem as ProfileItemTrapeze).YPos = (_profileitems[_profileitems.Count - 1] as ProfileItemTrapeze).YPosTop;
                                profileItem.ZPos = _profileitems[_profileitems.Count - 1].ZPos + _profileitems[_profileitems.Count - 1].Height;
                                break;
                        }
                    }
                    #endregion Autofit new item to be connected to the previous one

                    #endregion Profile Item Trapeze

                    break;

                case ProfileItemTypes.Point:

                    #region Profile Item Point

                    // A point added after another point copies that point's YPos and ZPos; after a
                    // shape or into an empty list it keeps its defaults.
                    profileItem = new ProfileItemPoint(_profile);
                    if (_profileitems.Count > 0)
                    {
                        // if PointType ProfileItemPoint is the same type as the last ProfileItem, they should have the same y & z position
                        if (_profileitems[_profileitems.Count - 1].ItemType == ProfileItemTypes.Point)
                        {
                            // Example: appending point A and then point B puts B at A's
                            // coordinates, so the next AddItem meets the check above and returns
                            // early until one of the two points is moved.
                            profileItem.YPos = _profileitems[_profileitems.Count - 1].YPos;
                            profileItem.ZPos = _profileitems[_profileitems.Count - 1].ZPos;
                        }
                    }

                    #endregion Profile Item Point

                    break;

                case ProfileItemTypes.FormCircle:
                case ProfileItemTypes.FormOvoid:
                case ProfileItemTypes.FormOvoidLinzer:
                case ProfileItemTypes.FormArch:
                case ProfileItemTypes.FormHorseshoe:
                case ProfileItemTypes.FormEllipse:

                    #region Profile Item Form

                    // A form item replaces the whole profile: Clear empties the list, bounds and
                    // selection, then the parent's distortion, roughness, height input and line
                    // spacing are reset and its roughness and discharge lists emptied.
                    Clear();
                    _profile.Distortion = false;
                    _profile.Roughness = 0.0001;
                    _profile.HeightInput = ProfileInputTypes.Height;
                    _profile.LineSpacingActive = false;
                    _profile.RoughnessList.Clear();
                    _profile.DischargeList.Clear();

                    switch (itemtype)
                    {
                        case ProfileItemTypes.FormCircle:
                            profileItem = new ProfileItemFormCircle(_profile);
                            break;

                        case ProfileItemTypes.FormOvoid:
                            profileItem = new ProfileItemFormOvoid(_profile);
                            break;

                        case ProfileItemTypes.FormOvoidLinzer:
                            profileItem = new ProfileItemFormOvoidLinzer(_profile);
                            break;

                        case ProfileItemTypes.FormArch:
                            profileItem = new ProfileItemFormArch(_profile);
                            break;

                        case ProfileItemTypes.FormHorseshoe:
                            profileItem = new ProfileItemFormHorseshoe(_profile);
                            break;

                        case ProfileItemTypes.FormEllipse:
                            profileItem = new ProfileItemFormEllipse(_profile);
                            break;

                        default:
                            return this._profileitems.Count;
                    }

                    #endregion Profile Item Form

                    break;

                // Any other item type adds nothing and returns the unchanged count.
                default:
                    return this._profileitems.Count;
            }

            // The item is appended and selected first, then CalcPoints computes its points before
            // the parent is marked modified and recalculated with UpdateCalculations(true).
            _profileitems.Add(profileItem);
            this.SelectedIndex = _profileitems.Count - 1;
            profileItem.CalcPoints();
            _profile.Modified = true;
            _profile.UpdateCalculations(true);

            switch (itemtype)
            {
                case ProfileItemTypes.FormCircle:
                case ProfileItemTypes.FormOvoid:
                case ProfileItemTypes.FormOvoidLinzer:
                case ProfileItemTypes.FormArch:
                case ProfileItemTypes.FormHorseshoe:
                case ProfileItemTypes.FormEllipse:
                    // For form items, the last entry of the parent's discharge list is selected;
                    // Last() throws InvalidOperationException on an empty sequence, so
                    // DischargeItems must hold at least one entry after the recalculation.
                    _profile.DischargeList.SelectedItem = _profile.DischargeList.DischargeItems.Last();
                    break;
            }

            this.RaisePropertyChanged(() => this.ProfileItemTop);

            // Other colleagues registered for MEDIATOR_PROFILE_SELECT_ITEM receive the new
            // selected index so they can follow the selection.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_PROFILE_SELECT_ITEM, this.SelectedIndex);

            // Returns the new count, which for an appended item is its index plus one.
            return this._profileitems.Count;
        }

        /// <summary>
        /// Inserts the item.
        /// </summary>
        /// <param name="itemtype">The itemtype.</param>
        /// <returns>The index of the inserted profile item.</returns>
        public int InsertItem(ProfileItemTypes itemtype)
        {
            if (_profileitems.Count == 0)
            {
                _profile.DischargeList.Clear();
            }

            // If PointType ProfileItemPoint is the same type as any of its two connected next/previous ProfileItems, 
            // they should have the same y & z position.  In this case not possible to add additional ProfileItemPoint!
            if (_selectedindex > 0 && ValueHelper.DoubleEqual(_profileitems[_selectedindex].ZPos, _profileitems[_selectedindex - 1].ZPos) && ValueHelper.DoubleEqual(_profileitems[_selectedindex].YPos, _profileitems[_selectedindex - 1].YPos))
            {
                // Returns unchanged when the selected item shares ZPos and YPos with its
                // predecessor by ValueHelper.DoubleEqual; nothing is inserted, selected or
                // recalculated.
                return this._profileitems.Count;
            }
            // Compares with the successor only while the selected index is below Count - 2; for
            // example, with Count 5 it checks indices 0 to 2.
            if (_selectedindex < _profileitems.Count - 2 && ValueHelper.DoubleEqual(_profileitems[_selectedindex].ZPos, _profileitems[_selectedindex + 1].ZPos) && ValueHelper.DoubleEqual(_profileitems[_selectedindex].YPos, _profileitems[_selectedindex + 1].YPos))
            {
                return this._profileitems.Count;
            }

            ProfileItem profileItem = null;

            // Each closed-shape branch places the new item on top of the selected item and, when a
            // successor exists, sets Height to fill the gap up to it, so later items keep their
            // ZPos and are not shifted.
            switch (itemtype)
            {
                case ProfileItemTypes.Circle:
                case ProfileItemTypes.CircleSegment:

                    #region Profile Item Circle

                    profileItem = new ProfileItemCircle(_profile);
                    _profile.HeightInput = ProfileInputTypes.Height;
                    _profile.HCorr = 0.0;

                    #region Autofit new item to be connected to the previous one
                    // Unlike AddItem, the inserted circle is set as a segment with Basin false,
                    // and the selected item's top width goes into both ChordBottom and ChordTop
                    // instead of Diameter.
                    if (_selectedindex > -1)
                    {
                        #region Initialize ProfileItemCircle
                        (profileItem as ProfileItemCircle).Basin = false;
                        (profileItem as ProfileItemCircle).Segment = true;
                        #endregion

                        switch (_profileitems[_selectedindex].ItemType)
                        {
                            case ProfileItemTypes.Circle:
                            case ProfileItemTypes.CircleSegment:
                                (profileItem as ProfileItemCircle).ChordBottom = (_profileitems[_selectedindex] as ProfileItemCircle).Chord;
                                (profileItem as ProfileItemCircle).ChordTop = (_profileitems[_selectedindex] as ProfileItemCircle).Chord;
                                profileItem.YPos = _profileitems[_selectedindex].YPos;
                                profileItem.ZPos = _profileitems[_selectedindex].ZPos + _profileitems[_selectedindex].Height;
                                break;

                            case ProfileItemTypes.Rectangle:
                                (profileItem as ProfileItemCircle).ChordBottom = _profileitems[_selectedindex].Width;
                                (profileItem as ProfileItemCircle).ChordTop = _profileitems[_selectedindex].Width;
                                profileItem.YPos = _profileitems[_selectedindex].YPos + _profileitems[_selectedindex].Width / 2d;
                                profileItem.ZPos = _profileitems[_selectedindex].ZPos + _profileitems[_selectedindex].Height;
                                break;

                            case ProfileItemTypes.Trapeze:
                                (profileItem as ProfileItemCircle).ChordBottom = (_profileitems[_selectedindex] as ProfileItemTrapeze).WidthTop;
                                (profileItem as ProfileItemCircle).ChordTop = (_profileitems[_selectedindex] as ProfileItemTrapeze).WidthTop;
                                profileItem.YPos = (_profileitems[_selectedindex] as ProfileItemTrapeze).YPosTop + (_profileitems[_selectedindex] as ProfileItemTrapeze).WidthTop / 2d;
                                profileItem.ZPos = _profileitems[_selectedindex].ZPos + _profileitems[_selectedindex].Height;
                                break;

                            case ProfileItemTypes.Point:
                                // On top of a point, the circle is shifted left by half the
                                // point's Width and raised by the point's Height.
                                profileItem.YPos = _profileitems[_selectedindex].YPos - (_profileitems[_selectedindex].Width / 2d);
                                profileItem.ZPos = _profileitems[_selectedindex].ZPos + _profileitems[_selectedindex].Height;
                                break;
                        }
                    }
                    if (_selectedindex < _profileitems.Count - 1)
                    {
                        // Example: a selected item at ZPos 0 with Height 2 puts the new item at
                        // ZPos 2; with the successor at ZPos 5, Height becomes 5 - 2 = 3.
                        profileItem.Height = _profileitems[_selectedindex + 1].ZPos - profileItem.ZPos;
                    }
                    #endregion Autofit new item to be connected to the previous one

                    #endregion Profile Item Circle

                    break;

                case ProfileItemTypes.Rectangle:

                    #region Profile Item Rectangle

                    profileItem = new ProfileItemRectangle(_profile);
                    _profile.HeightInput = ProfileInputTypes.Height;
                    _profile.HCorr = 0.0;

                    #region Autofit new item to be connected to the previous one
                    if (_selectedindex > -1)
                    {
                        switch (_profileitems[_selectedindex].ItemType)
                        {
                            case ProfileItemTypes.Circle:
                            case ProfileItemTypes.CircleSegment:
                                // Here the circle's ChordTop, not Chord, gives the rectangle's
                                // width and its half-width shift.
                                profileItem.Width = (_profileitems[_selectedindex] as ProfileItemCircle).ChordTop;
                                profileItem.YPos = _profileitems[_selectedindex].YPos - (_profileitems[_selectedindex] as ProfileItemCircle).ChordTop / 2d;
                                profileItem.ZPos = _profileitems[_selectedindex].ZPos + _profileitems[_selectedindex].Height;
                                break;

                            case ProfileItemTypes.Rectangle:
                                profileItem.Width = _profileitems[_selectedindex].Width;
                                profileItem.YPos = _profileitems[_selectedindex].YPos;
                                profileItem.ZPos = _profileitems[_selectedindex].ZPos + _profileitems[_selectedindex].Height;
                                break;

                            case ProfileItemTypes.Trapeze:
                                profileItem.Width = (_profileitems[_selectedindex] as ProfileItemTrapeze).WidthTop;
                                profileItem.YPos = (_profileitems[_selectedindex] as ProfileItemTrapeze).YPosTop;
                                profileItem.ZPos = _profileitems[_selectedindex].ZPos + _profileitems[_selectedindex].Height;
                                break;

                            case ProfileItemTypes.Point:
                                // On top of a point only YPos and ZPos are set, so the rectangle's
                                // Width keeps its default.
                                profileItem.YPos = _profileitems[_selectedindex].YPos;
                                profileItem.ZPos = _profileitems[_selectedindex].ZPos + _profileitems[_selectedindex].Height;
                                break;
                        }
                    }
                    if (_selectedindex < _profileitems.Count - 1)
                    {
                        profileItem.Height = _profileitems[_selectedindex + 1].ZPos - profileItem.ZPos;
                    }
                    #endregion Autofit new item to be connected to the previous one

                    #endregion Profile Item Rectangle

                    break;

                case ProfileItemTypes.Trapeze:

                    #region Profile Item Trapeze

                    profileItem = new ProfileItemTrapeze(_profile);
                    _profile.HeightInput = ProfileInputTypes.Height;
                    _profile.HCorr = 0.0;

                    #region Autofit new item to be connected to the previous one
                    if (_selectedindex > -1)
                    {
                        switch (_profileitems[_selectedindex].ItemType)
                        {
                            case ProfileItemTypes.Circle:
                            case ProfileItemTypes.CircleSegment:
                                (profileItem as ProfileItemTrapeze).Width = (_profileitems[_selectedindex] as ProfileItemCircle).Chord;
                                (profileItem as ProfileItemTrapeze).YPos = _profileitems[_selectedindex].YPos - (_profileitems[_selectedindex] as ProfileItemCircle).Chord / 2d;
                                profileItem.ZPos = _profileitems[_selectedindex].ZPos + _profileitems[_selectedindex].Height;
                                break;

                            case ProfileItemTypes.Rectangle:
                                (profileItem as ProfileItemTrapeze).Width = _profileitems[_selectedindex].Width;
                                (profileItem as ProfileItemTrapeze).YPos = _profileitems[_selectedindex].YPos;
                                profileItem.ZPos = _profileitems[_selectedindex].ZPos + _profileitems[_selectedindex].Height;
                                break;

                            case ProfileItemTypes.Trapeze:
                                (profileItem as ProfileItemTrapeze).Width = (_profileitems[_selectedindex] as ProfileItemTrapeze).WidthTop;
                                (profileItem as ProfileItemTrapeze).YPos = (_profileitems[_selectedindex] as ProfileItemTrapeze).YPosTop;
                                profileItem.ZPos = _profileitems[_selectedindex].ZPos + _profileitems[_selectedindex].Height;
                                break;

                            case ProfileItemTypes.Point:
                                (profileItem as ProfileItemTrapeze).YPos = _profileitems[_selectedindex].YPos;
                                profileItem.ZPos = _profileitems[_selectedindex].ZPos + _profileitems[_selectedindex].Height;
                                break;
                        }
                    }
                    // With a successor, the trapeze's top side is matched to that successor's
                    // bottom: a circle's ChordBottom, centred back to its left edge, a rectangle's
                    // Width and YPos, a trapeze's WidthBottom and YPosBottom, or only a point's
                    // YPos.
                    if (_selectedindex < _profileitems.Count - 1)
                    {
                        switch (_profileitems[_selectedindex + 1].ItemType)
                        {
                            case ProfileItemTypes.Circle:
                            case ProfileItemTypes.CircleSegment:
                                (profileItem as ProfileItemTrapeze).WidthTop = (_profileitems[_selectedindex + 1] as ProfileItemCircle).ChordBottom;
                                (profileItem as ProfileItemTrapeze).YPosTop = _profileitems[_selectedindex + 1].YPos - (_profileitems[_selectedindex + 1] as ProfileItemCircle).ChordBottom / 2d;
                                break;

                            case ProfileItemTypes.Rectangle:
                                (profileItem as ProfileItemTrapeze).WidthTop = _profileitems[_selectedindex + 1].Width;
                                (profileItem as ProfileItemTrapeze).YPosTop = _profileitems[_selectedindex + 1].YPos;
                                break;

                            case ProfileItemTypes.Trapeze:
                                (profileItem as ProfileItemTrapeze).WidthTop = (_profileitems[_selectedindex + 1] as ProfileItemTrapeze).WidthBottom;
                                (profileItem as ProfileItemTrapeze).YPosTop = (_profileitems[_selectedindex + 1] as ProfileItemTrapeze).YPosBottom;
                                break;

                            case ProfileItemTypes.Point:
                                (profileItem as ProfileItemTrapeze).YPosTop = _profileitems[_selectedindex + 1].YPos;
                                break;
                        }
                    }
                    if (_selectedindex < _profileitems.Count - 1)
                    {
                        // As for the other shapes, Height closes the gap between the new trapeze's
                        // ZPos and the successor's ZPos.
                        profileItem.Height = _profileitems[_selectedindex + 1].ZPos - profileItem.ZPos;
                    }
                    #endregion Autofit new item to be connected to the previous one

                    #endregion Profile Item Trapeze

                    break;

                case ProfileItemTypes.Point:

                    #region Profile Item Point

                    // An inserted point after a selected point copies its coordinates; after a
                    // shape or with no selection it keeps its defaults.
                    profileItem = new ProfileItemPoint(_profile);
                    // if PointType ProfileItemPoint is the same type as the currently selected ProfileItem, they should have the same y & z position
                    if (_selectedindex > -1 && _profileitems[_selectedindex].ItemType == ProfileItemTypes.Point)
                    {
                        profileItem.YPos = _profileitems[_selectedindex].YPos;
                        profileItem.ZPos = _profileitems[_selectedindex].ZPos;
                    }

                    #endregion Profile Item Point

                    break;

                case ProfileItemTypes.FormCircle:
                case ProfileItemTypes.FormOvoid:
                case ProfileItemTypes.FormOvoidLinzer:
                case ProfileItemTypes.FormArch:
                case ProfileItemTypes.FormHorseshoe:
                case ProfileItemTypes.FormEllipse:
                    // Form types cannot be inserted, and the count is returned unchanged. On an
                    // empty list, though, the discharge list has already been cleared at the top
                    // of the method.
                    return this._profileitems.Count;

                default:
                    return this._profileitems.Count;
            }

            if (_profileitems.Count > 0)
            {
                // Example: Count 3 with index 1 selected inserts at index 2, the old item 2 moves
                // to 3, and the selection moves to 2.
                _profileitems.Insert(_selectedindex + 1, profileItem);
                this.SelectedIndex = _selectedindex + 1;
            }
            else
            {
                // An empty list just receives the item, which becomes index 0 and is selected.
                _profileitems.Add(profileItem);
                this.SelectedIndex = _profileitems.Count - 1;
            }

            // Same tail as AddItem: the item's points are computed before the parent is marked
            // modified and recalculated, but no discharge entry is selected.
            profileItem.CalcPoints();
            _profile.Modified = true;
            _profile.UpdateCalculations(true);

            this.RaisePropertyChanged(() => this.ProfileItemTop);

            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_PROFILE_SELECT_ITEM, this.SelectedIndex);

            return this._profileitems.Count;
        }

        /// <summary>
        /// Removes the currently selected profile item.
        /// </summary>
        /// <returns>The index of the removed profile item.</returns>
        public int RemoveItem()
        {
            if (_profileitems.Count > 0)
            {
                // lower all upper neighbors of the removed profile item by its height
                double deltaH = _profileitems[this.SelectedIndex].Height;
                // Items above the removed one move down by its height, so the stack stays closed.
                // Example: ZPos 0 (Height 2), 2 (Height 3), 5; removing index 1 moves the top item
                // to 5 - 3 = 2, leaving ZPos 0 and 2.
                if (deltaH > 0d && _selectedindex < _profileitems.Count - 1)
                {
                    for (int i = _selectedindex + 1; i < _profileitems.Count; i++)
                    {
                        _profileitems[i].ZPos = _profileitems[i].ZPos - deltaH;
                    }
                }

                // Removal happens after the shift so the loop can still index the items above by
                // their old positions.
                _profileitems.RemoveAt(_selectedindex);
                if (_profileitems.Count > 0)
                {
                    // if first profile item is a circle or circlesegment, on removing the selected item, 
                    // the new first visible profile item should be a basin
                    switch (_profileitems[0].ItemType)
                    {
                        case ProfileItemTypes.Circle:
                        case ProfileItemTypes.CircleSegment:
                            (_profileitems[0] as ProfileItemCircle).Basin = true;
                            break;
                    }
                }
                // Only removing the last item moves the selection: Count 3 with index 2 selected
                // leaves Count 2, so the index becomes 1; emptying the list gives -1.
                if (this._selectedindex > (this._profileitems.Count - 1))
                {
                    this.SelectedIndex = this._profileitems.Count - 1;
                }
            }

            _profile.Modified = true;
            // The recalculation runs with false here, while the add and insert paths pass true.
            _profile.UpdateCalculations(false);
            this.RaisePropertyChanged(() => this.ProfileItemTop);
            if (_profileitems.Count < 1)
            {
                // The parent's ItemType is only re-announced once the list is empty.
                _profile.RaisePropertyChanged(() => _profile.ItemType);
            }
            _profile.RaisePropertyChanged(() => _profile.ProfileMode);
            // When the removed item was not last, the index is unchanged and the setter stayed
            // silent even though a different item now sits there, so both notifications are raised
            // explicitly.
            RaisePropertyChanged(() => SelectedItem);
            RaisePropertyChanged(() => SelectedIndex);

            // Colleagues receive the selected index after removal, which is -1 once the list is
            // empty.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_PROFILE_SELECT_ITEM, this.SelectedIndex);

            // Returns the remaining count, not the removed item's index.
            return this._profileitems.Count;
        }

        /// <summary>
        /// Removes all items from the profileslist.
        /// </summary>
        /// <returns>After process, the number of items (should be zero).</returns>
        public int RemoveAllItems()
        {
            if (_profileitems.Count > 0)
            {
                // RemoveAllItems does not reset the min/max values, unlike Clear.
                this._profileitems.Clear();
                // Resetting to -1 sends the selection notifications and plot update only if an
                // item was selected.
                this.SelectedIndex = -1;
            }

            _profile.Modified = true;
            // The parent is marked modified and recalculated even when the list was already empty.
            _profile.UpdateCalculations(true);
            this.RaisePropertyChanged(() => this.ProfileItemTop);
            // The parent's ItemType and ProfileMode are re-announced regardless of whether
            // anything was removed.
            _profile.RaisePropertyChanged(() => _profile.ItemType);
            _profile.RaisePropertyChanged(() => _profile.ProfileMode);

            // Returns the count after clearing, which is zero.
            return this._profileitems.Count;
        }

        /// <summary>
        /// Widens the cached bounds by one item; a NaN field takes the item's value without
        /// comparing. The shape cases only extend the bounds, while the form cases overwrite all
        /// five fields.
        /// </summary>
        private void UpdateMinMax(ProfileItem profileitem)
        {
            switch (profileitem.ItemType)
            {
                case ProfileItemTypes.Point:
                    if (Double.IsNaN(_ymin) || _ymin > profileitem.YPos)
                    {
                        _ymin = profileitem.YPos;
                    }
                    if (Double.IsNaN(_ymax) || _ymax < profileitem.YPos)
                    {
                        _ymax = profileitem.YPos;
                    }
                    // Both sides are multiplied by ZInversionMult, so a negative multiplier
                    // reverses the order. Example: with -1, _zmin 3 and ZPos 5, -3 > -5 holds and
                    // 5 becomes _zmin.
                    if (Double.IsNaN(_zmin) || _zmin * _profile.ZInversionMult > profileitem.ZPos * _profile.ZInversionMult)
                    {
                        _zmin = profileitem.ZPos;
                        // _yzmin follows whichever item set _zmin; the strict comparison means a
                        // later item with an equal ZPos does not replace it.
                        _yzmin = profileitem.YPos;
                    }
                    if (Double.IsNaN(_zmax) || _zmax * _profile.ZInversionMult < profileitem.ZPos * _profile.ZInversionMult)
                    {
                        _zmax = profileitem.ZPos;
                    }
                    break;

                case ProfileItemTypes.Circle:
                case ProfileItemTypes.CircleSegment:
                    // The Y extent is read from the outer corner points, the smaller left Y and
                    // the larger right Y, and Z runs from ZPos to ZPos + Height.
                    double ymin = Math.Min(profileitem.PointLeftTop.Y, profileitem.PointLeftBottom.Y);
                    double ymax = Math.Max(profileitem.PointRightTop.Y, profileitem.PointRightBottom.Y);

                    if (Double.IsNaN(_ymin) || _ymin > ymin)
                    {
                        _ymin = ymin;
                    }
                    if (Double.IsNaN(_ymax) || _ymax < ymax)
                    {
                        _ymax = ymax;
                    }
                    // Unlike points, circles and the other shapes compare Z directly, without
                    // ZInversionMult.
                    if (Double.IsNaN(_zmin) || _zmin > profileitem.ZPos)
                    {
                        _zmin = profileitem.ZPos;
                        _yzmin = profileitem.YPos;
                    }
                    if (Double.IsNaN(_zmax) || _zmax < profileitem.ZPos + profileitem.Height)
                    {
                        _zmax = profileitem.ZPos + profileitem.Height;
                    }
                    break;

                case ProfileItemTypes.Rectangle:
                    if (Double.IsNaN(_ymin) || _ymin > profileitem.PointLeftTop.Y)
                    {
                        _ymin = profileitem.PointLeftTop.Y;
                    }
                    if (Double.IsNaN(_ymax) || _ymax < profileitem.PointRightTop.Y)
                    {
                        _ymax = profileitem.PointRightTop.Y;
                    }
                    if (Double.IsNaN(_zmin) || _zmin > profileitem.ZPos)
                    {
                        _zmin = profileitem.ZPos;
                        // For a rectangle, _yzmin is the middle of its bottom edge; bottom corners
                        // at Y 2 and 6 give 4.
                        _yzmin = (profileitem.PointLeftBottom.Y + profileitem.PointRightBottom.Y) / 2;
                    }
                    if (Double.IsNaN(_zmax) || _zmax < profileitem.ZPos + profileitem.Height)
                    {
                        _zmax = profileitem.ZPos + profileitem.Height;
                    }
                    break;

                case ProfileItemTypes.Trapeze:
                    // Entered when either left corner lies below the current minimum; the minimum
                    // is then set to the top corner and lowered to the bottom corner if that is
                    // smaller. Example: _ymin 3, left top 5, left bottom 2 ends with 2.
                    if (Double.IsNaN(_ymin) || _ymin > profileitem.PointLeftTop.Y || _ymin > profileitem.PointLeftBottom.Y)
                    {
                        _ymin = profileitem.PointLeftTop.Y;
                        if (_ymin > profileitem.PointLeftTop.Y)
                        {
                            _ymin = profileitem.PointLeftTop.Y;
                        }
                        if (_ymin > profileitem.PointLeftBottom.Y)
                        {
                            _ymin = profileitem.PointLeftBottom.Y;
                        }
                    }
                    // Mirrors the minimum: if either right corner exceeds the current maximum, the
                    // result is the larger of the two right corners.
                    if (Double.IsNaN(_ymax) || _ymax < profileitem.PointRightTop.Y || _ymax < profileitem.PointRightBottom.Y)
                    {
                        _ymax = profileitem.PointRightTop.Y;
                        if (_ymax < profileitem.PointRightTop.Y)
                        {
                            _ymax = profileitem.PointRightTop.Y;
                        }
                        if (_ymax < profileitem.PointRightBottom.Y)
                        {
                            _ymax = profileitem.PointRightBottom.Y;
                        }
                    }
                    if (Double.IsNaN(_zmin) || _zmin > profileitem.ZPos)
                    {
                        _zmin = profileitem.ZPos;
                        _yzmin = (profileitem.PointLeftBottom.Y + profileitem.PointRightBottom.Y) / 2;
                    }
                    if (Double.IsNaN(_zmax) || _zmax < profileitem.ZPos + profileitem.Height)
                    {
                        _zmax = profileitem.ZPos + profileitem.Height;
                    }
                    break;

                case ProfileItemTypes.FormCircle:
                case ProfileItemTypes.FormEllipse:
                    // FormCircle and FormEllipse are both read through ProfileItemFormCircle's
                    // PointLeft and PointRight for the Y extent; Z comes from the smaller bottom
                    // and larger top corner.
                    _ymin = (profileitem as ProfileItemFormCircle).PointLeft.Y;
                    _ymax = (profileitem as ProfileItemFormCircle).PointRight.Y;
                    _zmin = Math.Min(profileitem.PointLeftBottom.Z, profileitem.PointRightBottom.Z);
                    _zmax = Math.Max(profileitem.PointLeftTop.Z, profileitem.PointRightTop.Z);
                    _yzmin = (profileitem.PointLeftBottom.Y + profileitem.PointRightBottom.Y) / 2;
                    break;

                case ProfileItemTypes.FormOvoid:
                case ProfileItemTypes.FormOvoidLinzer:
                    // The Y extent takes the smaller of the upper and lower left points and the
                    // larger of the right ones through ProfileItemFormBase.
                    _ymin = ((profileitem as ProfileItemFormBase).PointLeftUpper.Y < (profileitem as ProfileItemFormBase).PointLeftLower.Y) ? (profileitem as ProfileItemFormBase).PointLeftUpper.Y : (profileitem as ProfileItemFormBase).PointLeftLower.Y;
                    _ymax = ((profileitem as ProfileItemFormBase).PointRightUpper.Y > (profileitem as ProfileItemFormBase).PointRightLower.Y) ? (profileitem as ProfileItemFormBase).PointRightUpper.Y : (profileitem as ProfileItemFormBase).PointRightLower.Y;
                    // _zmin is the smaller of the two bottom Z values.
                    _zmin = (profileitem.PointLeftBottom.Z > profileitem.PointRightBottom.Z) ? profileitem.PointRightBottom.Z : profileitem.PointLeftBottom.Z;
                    _zmax = (profileitem.PointLeftTop.Z > profileitem.PointRightTop.Z) ? profileitem.PointRightTop.Z : profileitem.PointLeftTop.Z;
                    _yzmin = (profileitem.PointLeftBottom.Y + profileitem.PointRightBottom.Y) / 2;
                    break;

                case ProfileItemTypes.FormArch:
                    // The arch uses Math.Min and Math.Max over its upper and lower side points for
                    // the Y extent.
                    _ymin = Math.Min((profileitem as ProfileItemFormArch).PointLeftUpper.Y, (profileitem as ProfileItemFormArch).PointLeftLower.Y);
                    _ymax = Math.Max((profileitem as ProfileItemFormArch).PointRightUpper.Y, (profileitem as ProfileItemFormArch).PointRightLower.Y);
                    _zmin = (profileitem.PointLeftBottom.Z > profileitem.PointRightBottom.Z) ? profileitem.PointRightBottom.Z : profileitem.PointLeftBottom.Z;
                    _zmax = (profileitem.PointLeftTop.Z > profileitem.PointRightTop.Z) ? profileitem.PointRightTop.Z : profileitem.PointLeftTop.Z;
                    _yzmin = (profileitem.PointLeftBottom.Y + profileitem.PointRightBottom.Y) / 2;
                    break;

                case ProfileItemTypes.FormHorseshoe:
                    // The horseshoe takes its Y extent from the side points and its Z extent from
                    // the bottom and top corners; _yzmin is the middle of the bottom edge.
                    ProfileItemFormHorseshoe item = (profileitem as ProfileItemFormHorseshoe);
                    _ymin = Math.Min(item.PointLeftUpper.Y, item.PointLeftLower.Y);
                    _ymax = Math.Max(item.PointRightUpper.Y, item.PointRightLower.Y);
                    _zmin = Math.Min(item.PointLeftBottom.Z, item.PointRightBottom.Z);
                    _zmax = Math.Max(item.PointLeftTop.Z, item.PointRightTop.Z);
                    _yzmin = (item.PointLeftBottom.Y + item.PointRightBottom.Y) / 2;
                    break;
            }
        }

        /// <summary>
        /// Update the minimum and maximum values of the profile items.<br />
        /// This is a forced update, while manipulating the profileitems value, method UpdateMinMax(Commander.Core.Profile.Models.Items.ProfileItem profileitem) is used.
        /// </summary>
        public void UpdateMinMax()
        {
            // All bounds go back to NaN, so the first visited item seeds them and hidden items
            // cannot leave stale values.
            _ymin = Double.NaN;
            _ymax = Double.NaN;
            _zmin = Double.NaN;
            _zmax = Double.NaN;
            _yzmin = Double.NaN;
            // the min/max calculation has only to be performed on the active items
            foreach (ProfileItem item in SortedActiveProfileItems)
            {
                UpdateMinMax(item);
            }
        }

        /// <summary>
        /// Filters the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        private bool FilterActiveMethod(ProfileItem item)
        {
            // Null entries are left out of the filtered view.
            if (item == null)
            {
                return false;
            }

            // Points are kept only when Active is true; every other item type passes.
            ProfileItemPoint connectionItem = item as ProfileItemPoint;
            if (connectionItem != null)
            {
                // Filter non active items.
                return (connectionItem.Active);
            }
            // If connectionItem is not set and item is not empty return always true!
            // eg. ProfileItemCircle, ProfileItemTrapeze, ProfileItemRectangle
            return true;
        }

        /// <summary>
        /// All connections of the list are added again (internal use)
        /// </summary>
        /// <param name="connections">The parent (unfiltered) connections</param>
        /// <returns></returns>
        private ObservableCollection<ProfileItem> GetFilteredActiveItems(ObservableCollection<ProfileItem> connections)
        {
            // A new collection is built on each call, so later additions to the backing list do
            // not show up in an earlier result.
            ObservableCollection<ProfileItem> result = new ObservableCollection<ProfileItem>();
            foreach (var item in connections.Where(p => FilterActiveMethod(p)))
            {
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Raises the property changed (internal method for property notify).
        /// </summary>
        public void UpdateLists()
        {
            // Each item re-announces all its own properties first; then the list raises all of its
            // properties, which covers the derived views, the selection and the bounds.
            foreach (ProfileItem item in _profileitems)
            {
                item.RaiseAllPropertiesChanged();
            }
            RaiseAllPropertiesChanged();
        }

        #endregion Methods
    }
}

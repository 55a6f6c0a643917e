/*
 * Models one vertical section of a flow cross-section, owned either by a measurement, which gives
 * it a velocity list, or by a bare profile, which does not. Changing Active or YPos marks the
 * owner modified and asks it to recalculate. UpdateDischargeItem is the internal entry point: it
 * derives the section's bottom and its left and right bounds from neighbouring active sections,
 * then builds the wetted DischargeAreaItem polygons for the current water level. For measurements
 * it goes on through radar flags, perimeter, hydraulic radius, roughness, wall distance and
 * modelled velocities. Many of these steps write backing fields directly and read fields set by
 * earlier steps, so their order matters. Discharge is Area × KFactor × measured Velocity, and
 * UpdateValues re-raises every property for bindings.
 */
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Profile.Helper.Converter;
using Commander.Core.Profile.Helper.Profile;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Equations;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.Models.Items;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Geometry;
using Melvato.Core.Common.Helpers.Geometry.Constants;

namespace Commander.Core.Database.Models.Items.Profiler
{
    public class ProfilerSectionObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Null for profile-only sections; CopyFrom replaces it with a newly built list for
        /// measurement sections.
        /// </summary>
        ProfilerVelocitiesListObject _velocitieslist;
        /// <summary>
        /// Set only by the measurement constructor; every owner-dependent branch tests it first, so
        /// a non-null value makes this a measurement section.
        /// </summary>
        private readonly ProfilerMeasurementObject _measurement;
        /// <summary>
        /// The measurement constructor also fills this from the measurement's Profile, which is why
        /// branches check _measurement before _profile.
        /// </summary>
        private readonly ProfilerProfileObject _profile;

        /// <summary>
        /// Wetted polygons for the current water level, cleared and rebuilt by UpdateAreasPoint and
        /// UpdateAreasShapes; while it is empty, WaterLevel, Area and KFactor read NaN and
        /// RadarArea reads 0.
        /// </summary>
        private readonly ObservableCollection<DischargeAreaItem> _dischargeareas;
        /// <summary>
        /// These function and point fields are written only as out parameters of the circle/ovoid
        /// calls in UpdateAreasShapes: basin shapes fill the bottom ones, other circles the top
        /// ones.
        /// </summary>
        private Func<double, double> _functionbottom;
        private ProfilePoint _functionbottomleftpoint;
        private ProfilePoint _functionbottomrightpoint;
        private Func<double, double> _functiontopleft;
        private Func<double, double> _functiontopright;

        /// <summary>
        /// -1 means not yet placed in a list, which skips the neighbour checks in YPos. Otherwise
        /// it must match this section's position in the passage's SectionItems, because YPos and
        /// UpdateSectionLeft/Right index that list with it.
        /// </summary>
        private int _index = -1;
        public int Index
        {
            get { return _index; }
            set
            {
                if (_index != value)
                {
                    _index = value;
                    RaisePropertyChanged(() => Index);
                }
            }
        }

        /// <summary>
        /// Never written after initialisation, so IsEnabled always reads true.
        /// </summary>
        private readonly Boolean _isenabled = true;
        public Boolean IsEnabled
        {
            get { return _isenabled; }
        }

        private Boolean _active = true;
        public Boolean Active
        {
            get
            {
                // A section with no position (NaN YPos) reads as inactive whatever the stored flag
                // says.
                return !double.IsNaN(_ypos) && _active;
            }
            set
            {
                if (_active != value)
                {
                    _active = value;
                    // Marks the owner modified and hands the recalculation to it; with neither
                    // owner set, only the flag changes.
                    if (_measurement != null)
                    {
                        _measurement.Modified = true;
                        _measurement.UpdateCalculations();
                    }
                    else if (_profile != null)
                    {
                        _profile.Modified = true;
                        _profile.UpdateCalculations();
                    }
                    RaisePropertyChanged(() => Active);
                }
            }
        }

        double _ypos = double.NaN;
        public double YPos
        {
            get
            {
                return _ypos;
            }
            set
            {
                // Positions must stay ordered within the passage: with neighbours at 2.0 and 5.0,
                // a new value of 4.0 is accepted and 6.0 is rejected.
                if (_ypos != value)
                {
                    bool check = true;

                    if (_measurement != null)
                    {
                        // Neighbours are read from the owner's selected passage, not from
                        // PassageItem, so the check assumes this section belongs to that passage.
                        // Both comparisons are strict, so a value equal to a neighbour's passes.
                        if (_index > 0 && value < _measurement.PassagesList.SelectedItem.SectionsList.SectionItems[_index - 1].YPos)
                        {
                            check = false;
                        }

                        if (_index > -1 && _index < _measurement.PassagesList.SectionsCount - 1 && value > _measurement.PassagesList.SelectedItem.SectionsList.SectionItems[_index + 1].YPos)
                        {
                            check = false;
                        }
                    }
                    else if (_profile != null)
                    {
                        if (_index > 0 && value < _profile.PassagesList.SelectedItem.SectionsList.SectionItems[_index - 1].YPos)
                        {
                            check = false;
                        }

                        if (_index > -1 && _index < _profile.PassagesList.SelectedItem.SectionsList.SectionItems.Count - 1 && value > _profile.PassagesList.SelectedItem.SectionsList.SectionItems[_index + 1].YPos)
                        {
                            check = false;
                        }
                    }

                    // On a rejected value the field and the owner are left untouched, but
                    // PropertyChanged is still raised below, so a bound editor re-reads and shows
                    // the old position.
                    if (check)
                    {
                        _ypos = value;

                        if (_measurement != null)
                        {
                            _measurement.Modified = true;
                            _measurement.UpdateCalculations();
                        }
                        else if (_profile != null)
                        {
                            _profile.Modified = true;
                            _profile.UpdateCalculations();
                        }
                    }

                    RaisePropertyChanged(() => YPos);
                }
            }
        }

        /// <summary>
        /// Falls back to DEFAULT_DATETIME for profile-only sections, which have no velocity list.
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                if (VelocitiesList != null)
                {
                    return VelocitiesList.DateTime;
                }
                return ValueConstants.DEFAULT_DATETIME;
            }
        }

        public double Velocity
        {
            get
            {
                if (VelocitiesList != null)
                {
                    return VelocitiesList.Velocity;
                }
                return double.NaN;
            }
        }

        public int VelocityCount
        {
            get
            {
                if (VelocitiesList != null)
                {
                    return VelocitiesList.VelocityCount;
                }
                return 0;
            }
            set
            {
                // Unlike the getter, this has no null check, so setting it needs a velocity list,
                // which only measurement sections have.
                VelocitiesList.VelocityCount = value;
            }
        }

        public Boolean Selected
        {
            get
            {
                // True when this section's Index equals the SelectedIndex of the passage found by
                // PassageItem; DoSelectionChanging raises the change notification.
                if (PassageItem != null && PassageItem.SectionsList.SelectedIndex == Index)
                {
                    return true;
                }

                return false;
            }
        }

        public ProfilerVelocitiesListObject VelocitiesList
        {
            get { return _velocitieslist; }
        }

        /// <summary>
        /// Geometry model that every update method works against; it reads null with neither owner
        /// set, and those methods dereference it without a check.
        /// </summary>
        private ProfileModel Profile
        {
            get
            {
                if (_measurement != null)
                {
                    return _measurement.Profile.Profile;
                }
                else if (_profile != null)
                {
                    return _profile.Profile;
                }
                return null;
            }
        }

        public ProfilerPassageObject PassageItem
        {
            get
            {
                if (_measurement != null)
                {
                    // Scans every passage of the measurement for the one holding this exact
                    // instance; returns null if no passage contains it.
                    foreach (ProfilerPassageObject passageItem in _measurement.PassagesList.PassageItems)
                    {
                        foreach (ProfilerSectionObject sectionItem in passageItem.SectionsList.SectionItems)
                        {
                            if (sectionItem == this)
                            {
                                return passageItem;
                            }
                        }
                    }
                }
                else if (_profile != null)
                {
                    // For profile-only sections the selected passage is taken to be the owner,
                    // without checking membership.
                    return _profile.PassagesList.SelectedItem;
                }
                return null;
            }
        }

        public ObservableCollection<DischargeAreaItem> DischargeAreas
        {
            get { return _dischargeareas; }
        }

        public Func<double, double> FunctionBottom
        {
            get { return _functionbottom; }
        }

        public ProfilePoint FunctionBottomLeftPoint
        {
            get { return _functionbottomleftpoint; }
        }

        public ProfilePoint FunctionBottomRightPoint
        {
            get { return _functionbottomrightpoint; }
        }

        public Func<double, double> FunctionTopLeft
        {
            get { return _functiontopleft; }
        }

        public Func<double, double> FunctionTopRight
        {
            get { return _functiontopright; }
        }

        /// <summary>
        /// Stays NaN until ShapeCircleTop writes it in UpdateAreasShapes.
        /// </summary>
        private double _functiontopleftvalue = double.NaN;
        public double FunctionTopLeftValue
        {
            get { return _functiontopleftvalue; }
        }

        private double _functiontoprightvalue = double.NaN;
        public double FunctionTopRightValue
        {
            get { return _functiontoprightvalue; }
        }

        /// <summary>
        /// Water level in profile heights; the area, distance and velocity methods read this field
        /// directly, even while WaterLevel reports NaN for lack of areas.
        /// </summary>
        internal double _zpos = double.NaN;
        public double WaterLevel
        {
            get
            {
                // With no wetted areas yet the level is reported as NaN, although _zpos may
                // already hold a value.
                if (DischargeAreas.Count < 1)
                {
                    return double.NaN;
                }

                return _zpos;
            }
            set
            {
                if (_zpos != value)
                {
                    _zpos = value;
                    RaisePropertyChanged(() => WaterLevel);
                    // Depth is derived from WaterLevel, so bindings on it are notified here and in
                    // the SectionBottom setter.
                    RaisePropertyChanged(() => Depth);
                }
            }
        }

        Double _sectionbottom = double.NaN;
        public Double SectionBottom
        {
            get
            {
                return _sectionbottom;
            }
            set
            {
                if (_sectionbottom != value)
                {
                    _sectionbottom = value;
                    RaisePropertyChanged(() => SectionBottom);
                    RaisePropertyChanged(() => Depth);
                }
            }
        }

        double _sectionleft = double.NaN;
        public double SectionLeft
        {
            get
            {
                return _sectionleft;
            }
            set
            {
                if (_sectionleft != value)
                {
                    _sectionleft = value;
                    RaisePropertyChanged(() => SectionLeft);
                }
            }
        }

        double _sectionright = double.NaN;
        public double SectionRight
        {
            get
            {
                return _sectionright;
            }
            set
            {
                if (_sectionright != value)
                {
                    _sectionright = value;
                    RaisePropertyChanged(() => SectionRight);
                }
            }
        }

        public double Depth
        {
            get
            {
                // Example: water level 2.5 and bottom 1.0 give 1.5. When heights are entered as
                // distance to ground, the values grow downward, so water 0.5 and bottom 2.0 give
                // -1.5, which is negated to 1.5.
                double depth = WaterLevel - SectionBottom;

                if (Profile.HeightInput == ProfileInputTypes.DistanceToGround)
                {
                    depth *= -1;
                }

                // Negative depths clamp to 0; a NaN depth fails this comparison and is returned as
                // NaN.
                if (depth < 0)
                {
                    return 0;
                }

                return depth;
            }
        }

        private Double _area = double.NaN;
        public Double Area
        {
            get
            {
                if (DischargeAreas.Count < 1)
                {
                    return double.NaN;
                }

                return _area;
            }
            set
            {
                if (_area != value)
                {
                    _area = value;
                    RaisePropertyChanged(() => Area);
                }
            }
        }

        public Double RadarArea
        {
            get
            {
                // A single area counts whole, whatever its IsRadarArea flag. With several, only
                // the flagged areas are summed, so areas of 0.3 (flagged) and 0.2 (not flagged)
                // give 0.3. With none the result is 0.
                if (_dischargeareas.Count == 1)
                {
                    return _area;
                }

                if (_dischargeareas.Count > 1)
                {
                    double areas = 0;
                    foreach (DischargeAreaItem item in _dischargeareas)
                    {
                        if (item.IsRadarArea)
                        {
                            areas += item.Area;
                        }
                    }
                    return areas;
                }

                return 0;
            }
        }

        private Double _width = double.NaN;
        public Double Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    RaisePropertyChanged(() => Width);
                }
            }
        }

        private Double _perimeter = double.NaN;
        public Double Perimeter
        {
            get
            {
                return _perimeter;
            }
            set
            {
                if (_perimeter != value)
                {
                    _perimeter = value;
                    RaisePropertyChanged(() => Perimeter);
                }
            }
        }

        private Double _roughness = double.NaN;
        public Double Roughness
        {
            get { return _roughness; }
            set
            {
                if (_roughness != value)
                {
                    _roughness = value;
                    RaisePropertyChanged(() => Roughness);
                }
            }
        }

        private Double _hydraulicradius = double.NaN;
        public Double HydraulicRadius
        {
            get
            {
                return _hydraulicradius;
            }
            set
            {
                if (_hydraulicradius != value)
                {
                    _hydraulicradius = value;
                    RaisePropertyChanged(() => HydraulicRadius);
                }
            }
        }

        private Double _shortestdistance = double.NaN;
        public Double ShortestDistance
        {
            get
            {
                return _shortestdistance;
            }
            set
            {
                if (_shortestdistance != value)
                {
                    _shortestdistance = value;
                    RaisePropertyChanged(() => ShortestDistance);
                }
            }
        }

        private Double _velocitymean = double.NaN;
        public Double VelocityMean
        {
            get { return _velocitymean; }
            set
            {
                if (_velocitymean != value)
                {
                    _velocitymean = value;
                    RaisePropertyChanged(() => VelocityMean);
                }
            }
        }

        private Double _velocitypoint = double.NaN;
        public Double VelocityPoint
        {
            get { return _velocitypoint; }
            set
            {
                if (_velocitypoint != value)
                {
                    _velocitypoint = value;
                    RaisePropertyChanged(() => VelocityPoint);
                }
            }
        }

        public Double KFactor
        {
            get
            {
                if (DischargeAreas.Count < 1)
                {
                    return double.NaN;
                }

                Double kfactor = 1;
                if (_measurement != null)
                {
                    // For profile-only sections, or other calculation types, the factor stays 1.
                    switch (_measurement.CalculationType)
                    {
                        case ProfilerCalculationTypes.Percent:
                            kfactor = _measurement.CalculationPercent;
                            break;
                        case ProfilerCalculationTypes.PointVelocity:
                            // Zero guard: a point velocity of 0 leaves the factor at 1 rather than
                            // dividing by zero. Otherwise, a mean of 2.0 and a point value of 2.25
                            // give about 0.89.
                            if (_velocitypoint == 0) return kfactor;
                            kfactor = _velocitymean / _velocitypoint;
                            break;
                    }
                }
                return kfactor;
            }
        }

        public Double Discharge
        {
            get
            {
                // Example: area 0.5, factor 0.9 and velocity 1.2 give 0.54. Any NaN input, such as
                // a profile-only section's velocity or a missing area, makes the result NaN.
                return Area * KFactor * Velocity;
            }
        }

        public ProfilerSectionObject(ProfilerMeasurementObject measurement)
            : base()
        {
            _measurement = measurement;
            // Dereferences the measurement at once, so this constructor needs a non-null
            // measurement.
            _profile = _measurement.Profile;

            _dischargeareas = new ObservableCollection<DischargeAreaItem>();

            // The new list is sized by the measurement's configured VelocityCount.
            _velocitieslist = new ProfilerVelocitiesListObject(_measurement, this, _measurement.VelocityCount);

            Clear();
        }

        public ProfilerSectionObject(ProfilerProfileObject profile)
            : base()
        {
            _measurement = null;
            _profile = profile;

            _dischargeareas = new ObservableCollection<DischargeAreaItem>();

            // Profile-only sections have no velocity list. DateTime then reads DEFAULT_DATETIME and
            // Velocity reads NaN, so Discharge reads NaN as well.
            _velocitieslist = null;

            Clear();
        }

        /// <summary>
        /// Event handler so a change of the passage's selected index refreshes the Selected
        /// binding.
        /// </summary>
        public void DoSelectionChanging(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => Selected);
        }

        private void Clear()
        {
        }

        /// <summary>
        /// Copies position, active flag and, for measurement sections, the velocities from another
        /// section; a null reference leaves this section unchanged.
        /// </summary>
        public void CopyFrom(ProfilerSectionObject reference)
        {
            if (reference != null)
            {
                // Writes the fields directly, so there is no neighbour check, no owner
                // recalculation and no change notification. Because reference.Active reads false
                // when the reference has no position, that inactive state is copied as well.
                _active = reference.Active;
                _ypos = reference.YPos;
                if (_measurement != null)
                {
                    // Starts from an empty list and adds copied velocities, so the count is set
                    // only after the items are in place.
                    _velocitieslist = new ProfilerVelocitiesListObject(_measurement, this, 0);
                    if (reference.VelocitiesList != null)
                    {
                        foreach (ProfilerVelocityObject referenceVelocity in reference.VelocitiesList.VelocityItems)
                        {
                            ProfilerVelocityObject velocity = new ProfilerVelocityObject(this);
                            velocity.CopyFrom(referenceVelocity);
                            // Each copied velocity subscribes to the new list's index changes, so
                            // its selected state follows the list.
                            _velocitieslist.OnIndexChanging += velocity.DoSelectionChanging;
                            _velocitieslist.AddItem(velocity);
                        }
                        // Uses the reference's count when it had a list; otherwise it falls back
                        // to the measurement default.
                        _velocitieslist.VelocityCount = reference.VelocityCount;
                    }
                    else
                    {
                        _velocitieslist.VelocityCount = _measurement.VelocityCount;
                    }
                    // Selects the first active velocity, or index 0 if none is active.
                    _velocitieslist.SelectedIndex = 0;
                    for (int i = 0; i < _velocitieslist.VelocityItems.Count; i++)
                    {
                        if (_velocitieslist.VelocityItems[i].Active)
                        {
                            _velocitieslist.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes all derived values of the section for the current water level and position,
        /// choosing the path by the profile's item type.
        /// </summary>
        internal void UpdateDischargeItem()
        {
            // The bounds come first because the area calculations read SectionLeft/SectionRight
            // and the shape distance reads _sectionbottom.
            UpdateSectionBottom();
            UpdateSectionLeft();
            UpdateSectionRight();

            switch (Profile.ItemType)
            {
                case ProfileItemTypes.Circle:
                case ProfileItemTypes.FormOvoid:
                case ProfileItemTypes.Rectangle:
                case ProfileItemTypes.Trapeze:
                    UpdateAreasShapes(Profile.ProfileList.ProfileItems);

                    // Profile-only sections stop after the areas; only measurements need the
                    // velocity model.
                    if (_measurement != null)
                    {
                        UpdateShapeRadarDevice();
                        UpdateHydraulicRadius();
                        UpdatePointRoughness();
                        UpdateShortestDistanceShapes();
                        // Velocities come last because the mean reads the hydraulic radius and
                        // roughness, and the point value reads ShortestDistance.
                        UpdateVelocities();
                    }
                    break;
                case ProfileItemTypes.Point:
                    UpdateAreasPoint(Profile.ProfileList.SortedActiveProfileItems);

                    if (_measurement != null)
                    {
                        UpdatePointRadarDevice();
                        UpdatePointWidth();

                        // With other calculation types, point profiles stop after width, leaving
                        // perimeter, roughness and velocities at their earlier values.
                        if (_measurement.CalculationType == ProfilerCalculationTypes.PointVelocity)
                        {
                            UpdatePointPerimeter();
                            UpdateHydraulicRadius();
                            UpdatePointRoughness();
                            UpdateShortestDistancePoints();
                            UpdateVelocities();
                        }
                    }
                    break;
                default:
                    // Unsupported item types return here, so Depth is not re-notified and the
                    // areas are not rebuilt.
                    return;
            }

            RaisePropertyChanged(() => Depth);
        }

        private void UpdateSectionBottom()
        {
            // Bottom height of the profile at this section's position, via BottomOfYPos.
            SectionBottom = BottomOfYPos(_ypos);
        }

        private void UpdateSectionLeft()
        {
            double sectionleft = double.NaN;
            try
            {
                // An inactive section, including one without a position, gets a NaN bound.
                if (Active)
                {
                    bool found = false;
                    int index = -1;

                    ProfilerPassageObject passageItem = PassageItem;
                    if (passageItem != null)
                    {
                        // The loop does not break, so it ends on the nearest active section before
                        // this one.
                        for (int i = 0; i < _index; i++)
                        {
                            if (passageItem.SectionsList.SectionItems[i].Active)
                            {
                                found = true;
                                index = i;
                            }
                        }
                    }

                     // The first active section extends to the profile's left edge (YMin in
                     // display width), unless it lies further left than that edge or the profile
                     // has no discharge items, in which cases the bound is the section's own
                     // position.
                     if (!found)
                    {
                        if (Profile.DischargeList.DischargeItems.Count < 1)
                        {
                            sectionleft = YPos;
                        }
                        else if (YPos < ProfileConverterHelper.ProfileWidthConvert(Profile, Profile.ProfileList.YMin))
                        {
                            sectionleft = YPos;
                        }
                        else
                        {
                            sectionleft = ProfileConverterHelper.ProfileWidthConvert(Profile, Profile.ProfileList.YMin);
                        }
                    }
                    else
                    {
                        if (index >= 0 && index < passageItem.SectionsList.SectionItems.Count)
                        {
                            // Bounds split halfway to the neighbour: with this section at 4.0 and
                            // the previous active one at 2.0, the left bound is 3.0.
                            sectionleft = (YPos + passageItem.SectionsList.SectionItems[index].YPos) / 2;
                        }
                    }
                }
            }
            catch { }
            // An exception inside the try block leaves NaN here.
            SectionLeft = sectionleft;
        }

        private void UpdateSectionRight()
        {
            double sectionright = double.NaN;
            try
            {
                if (Active)
                {
                    bool found = false;
                    int index = -1;

                    ProfilerPassageObject passageItem = PassageItem;
                    if (passageItem != null)
                    {
                        // Counts down and keeps overwriting, so it ends on the nearest active
                        // section after this one.
                        for (int i = passageItem.SectionsList.SectionItems.Count - 1; i > _index; i--)
                        {
                            if (passageItem.SectionsList.SectionItems[i].Active)
                            {
                                found = true;
                                index = i;
                            }
                        }
                    }

                    // Mirrors the left case: the last active section extends to the profile's
                    // right edge (YMax) unless it already lies beyond it.
                    if (!found)
                    {
                        if (Profile.DischargeList.DischargeItems.Count < 1)
                        {
                            sectionright = YPos;
                        }
                        else if (YPos > ProfileConverterHelper.ProfileWidthConvert(Profile, Profile.ProfileList.YMax))
                        {
                            sectionright = YPos;
                        }
                        else
                        {
                            sectionright = ProfileConverterHelper.ProfileWidthConvert(Profile, Profile.ProfileList.YMax);
                        }
                    }
                    else
                    {
                        if (index >= 0 && index < passageItem.SectionsList.SectionItems.Count)
                        {
                            sectionright = (YPos + passageItem.SectionsList.SectionItems[index].YPos) / 2;
                        }
                    }
                }
            }
            catch { }
            SectionRight = sectionright;
        }

        internal void ClearAreas()
        {
            _dischargeareas.Clear();
        }

        internal void UpdateAreasPoint(ObservableCollection<ProfileItem> profileitems)
        {
            ClearAreas();

            // An inactive section keeps an empty area list and an Area of 0.
            if (Active)
            {
                ProfileCalculations.CalcPoints(_zpos, _sectionleft, _sectionright, _dischargeareas, profileitems, Profile);
            }

            double area = 0;

            foreach (DischargeAreaItem item in _dischargeareas)
            {
                // Areas without points add nothing to the total.
                if (item.Points.Count > 0)
                {
                    area += item.Area;
                }
            }
            Area = area;
        }

        /// <summary>
        /// Walks the profile items in their given order, clipping each to the water level and the
        /// section bounds, and accumulates area and perimeter. Consecutive items that yield points
        /// are joined into one polygon.
        /// </summary>
        internal void UpdateAreasShapes(ObservableCollection<ProfileItem> profileitems)
        {
            ClearAreas();

            // These are reset through the fields, so no change notifications are raised for them
            // here.
            _width = 0;
            _perimeter = 0;
            _area = 0;

            if (Active)
            {
                double waterlevel = _zpos;
                double left = SectionLeft;
                double right = SectionRight;

                double height = double.NaN;

                // The shape functions are cleared only for active sections; an inactive one keeps
                // the previous values.
                _functionbottom = null;

                _functiontopleft = null;
                _functiontopright = null;

                // True while the previous processed item contributed points; a new polygon starts
                // only after such a run has been broken.
                bool linecheck = false;
                DischargeAreaItem dischargeArea = new DischargeAreaItem(Profile);
                foreach (ProfileItem profileitem in profileitems)
                {
                    // The water level is compared with the item's lower edge (ZPos) and its upper
                    // edge (ZPos + Height).
                    VerticalComparison fromTop = GeometryComparisonHelpers.GetVerticalComparision(waterlevel, profileitem.ZPos);
                    VerticalComparison fromBottom = GeometryComparisonHelpers.GetVerticalComparision(waterlevel, profileitem.ZPos + profileitem.Height);

                    bool continueBool = true;
                    switch (fromTop)
                    {
                        //Wasserspiegel unter dem Profilabschnitt
                        case VerticalComparison.Bottom:
                            // Height 0 still runs the shape and connection calculations for this
                            // item.
                            height = 0;
                            break;
                        //Wasserspiegel im Profilabschnitt
                        case VerticalComparison.Equal:
                            switch (fromBottom)
                            {
                                case VerticalComparison.Bottom:
                                case VerticalComparison.Equal:
                                    height = profileitem.Height;
                                    break;
                                case VerticalComparison.Top:
                                    height = waterlevel - profileitem.ZPos;
                                    break;
                            }
                            break;
                        //Wasserspiegel über dem Profilabschnitt
                        case VerticalComparison.Top:
                            // An item in this case is skipped entirely and contributes nothing.
                            continueBool = false;
                            break;
                    }

                    if (continueBool)
                    {
                        List<ProfilePoint> leftList = new List<ProfilePoint>();
                        List<ProfilePoint> rightList = new List<ProfilePoint>();

                        Double area = 0, perimeter = 0, width = 0;

                        switch (profileitem.ItemType)
                        {
                            case ProfileItemTypes.Circle:
                            case ProfileItemTypes.FormOvoid:
                                if ((profileitem as ProfileItemCircle).Basin)
                                {
                                    ProfileCalculations.ShapeCircleBasin(profileitem as ProfileItemCircle, left, right, height, out area, out perimeter, out width, leftList, rightList, out _functionbottom, out _functionbottomleftpoint, out _functionbottomrightpoint);
                                }
                                else
                                {
                                    ProfileCalculations.ShapeCircleTop(profileitem as ProfileItemCircle, left, right, height, out area, out perimeter, out width, leftList, rightList, out _functiontopleft, out _functiontopright, out _functiontopleftvalue, out _functiontoprightvalue);
                                }
                                break;
                            case ProfileItemTypes.Rectangle:
                                ProfileCalculations.ShapeRectangle(profileitem as ProfileItemRectangle, left, right, height, out area, out perimeter, out width, leftList, rightList);
                                break;
                            case ProfileItemTypes.Trapeze:
                                ProfileCalculations.ShapeTrapeze(profileitem as ProfileItemTrapeze, left, right, height, out area, out perimeter, out width, leftList, rightList);
                                break;
                        }

                        // Area and perimeter add up across items, but width is overwritten, so it
                        // holds the last processed item's width.
                        _area += area;
                        _width = width;
                        _perimeter += perimeter;

                        // Adds the connection perimeter between this item and the rest of the
                        // profile for each item that is not skipped.
                        _perimeter += ProfileCalculations.ShapePerimeterConnection(profileitem, left, right, waterlevel, profileitems);

                        if (leftList.Count > 0 || rightList.Count > 0)
                        {
                            // Closes the current polygon when points resume after a gap, so
                            // separate wetted regions become separate DischargeAreaItems.
                            if (dischargeArea.Points.Count > 0 && !linecheck)
                            {
                                ProfileCalculations.RemoveDoubleProfilePoints(dischargeArea.Points);
                                _dischargeareas.Add(dischargeArea);
                                dischargeArea = new DischargeAreaItem(Profile);
                            }
                            foreach (ProfilePoint leftPoint in leftList)
                            {
                                // Each left point is inserted at the front, so left points end up
                                // reversed ahead of earlier points, while right points are
                                // appended in order.
                                dischargeArea.InsertPoint(0, leftPoint);
                                linecheck = true;
                            }
                            foreach (ProfilePoint rightPoint in rightList)
                            {
                                dischargeArea.AddPoint(rightPoint);
                                linecheck = true;
                            }
                        }
                        else
                        {
                            // An item with no points breaks the run, so the next item that has
                            // points starts a new polygon.
                            linecheck = false;
                        }
                    }
                }
                // The last open polygon is closed after the loop, with duplicate points removed as
                // for the others.
                if (dischargeArea.Points.Count > 0)
                {
                    ProfileCalculations.RemoveDoubleProfilePoints(dischargeArea.Points);
                    _dischargeareas.Add(dischargeArea);
                }
            }
        }

        private double BottomOfYPos(double ypos)
        {
            // Converts the display position back to profile width before looking up the bottom
            // height there.
            return ProfileHelper.UpdateRadarBottom(Profile, ProfileConverterHelper.ProfileWidthConvertBack(Profile, ypos));
        }

        internal void UpdatePointWidth()
        {
            // Stays NaN when there are no areas; otherwise the widths of all areas are summed.
            Double width = Double.NaN;
            foreach (DischargeAreaItem item in _dischargeareas)
            {
                if (Double.IsNaN(width))
                {
                    width = 0;
                }
                width += item.Width;
            }
            Width = width;
        }

        private void UpdatePointRadarDevice()
        {
            foreach (DischargeAreaItem item in _dischargeareas)
            {
                item.IsRadarArea = false;
                if (item.Points.Count > 0)
                {
                    // An area is flagged when its first or last point lies at the section's
                    // position (within DoubleEqual tolerance), or when the position lies strictly
                    // between the first and last point in increasing order.
                    if (ValueHelper.DoubleEqual(item.Points[0].Y, _ypos))
                    {
                        item.IsRadarArea = true;
                    }
                    else if (ValueHelper.DoubleEqual(item.Points[item.Points.Count - 1].Y, _ypos))
                    {
                        item.IsRadarArea = true;
                    }
                    else if (item.Points[0].Y < _ypos && item.Points[item.Points.Count - 1].Y > _ypos)
                    {
                        item.IsRadarArea = true;
                    }
                }
            }
        }

        private void UpdateShapeRadarDevice()
        {
            foreach (DischargeAreaItem item in _dischargeareas)
            {
                // For shape profiles every area counts toward RadarArea.
                item.IsRadarArea = true;
            }
        }

        /// <summary>
        /// Sums the perimeters of flagged areas, then removes the vertical gap between each end
        /// point and the bottom at that point's position.
        /// </summary>
        internal void UpdatePointPerimeter()
        {
            _perimeter = 0;
            foreach (DischargeAreaItem item in _dischargeareas)
            {
                if (item.IsRadarArea)
                {
                    _perimeter += item.Perimeter;

                    // Example: a perimeter of 3.0 with the left end on the bottom (gap 0) and the
                    // right end 0.4 above it gives 2.6.
                    double tmp = Math.Abs(BottomOfYPos(item.Points[0].Y) - item.Points[0].Z);
                    if (!ValueHelper.DoubleEqual(tmp, 0))
                    {
                        _perimeter -= tmp;
                    }

                    tmp = Math.Abs(BottomOfYPos(item.Points[item.Points.Count - 1].Y) - item.Points[item.Points.Count - 1].Z);
                    if (!ValueHelper.DoubleEqual(tmp, 0))
                    {
                        _perimeter -= tmp;
                    }
                }
            }
            Perimeter = _perimeter;
        }

        internal void UpdateHydraulicRadius()
        {
            // Uses the _perimeter field, which UpdateAreasShapes or UpdatePointPerimeter must have
            // set first. Example: radar area 0.6 and perimeter 2.0 give 0.3; a zero perimeter
            // gives 0.
            if (_perimeter > 0)
            {
                HydraulicRadius = RadarArea / _perimeter;
            }
            else
            {
                HydraulicRadius = 0;
            }
        }

        /// <summary>
        /// The profile's base roughness is used when no roughness items exist, and the single
        /// item's value when there is one. With several items the value comes from the wetted
        /// areas.
        /// </summary>
        internal void UpdatePointRoughness()
        {
            _roughness = 0;
            if (Profile.RoughnessList.RoughnessItems.Count < 1)
            {
                _roughness = Profile.Roughness;
            }
            else if (Profile.RoughnessList.RoughnessItems.Count == 1)
            {
                _roughness = Profile.RoughnessList.RoughnessItems[0].Roughness;
            }
            else
            {
                // With one area, its IsRadarArea flag is not checked; the area is rebuilt in
                // profile widths and its own roughness is taken.
                if (_dischargeareas.Count == 1)
                {
                    DischargeAreaItem area01 = _dischargeareas[0];
                    DischargeAreaItem area02 = new DischargeAreaItem(Profile);
                    for (int i = 0; i < area01.Points.Count; i++)
                    {
                        double width = ProfileConverterHelper.ProfileWidthConvertBack(Profile, area01.Points[i].Y);
                        if (i == 0 || i == area01.Points.Count - 1)
                        {
                            // Interior points are always kept, but end points only when they lie
                            // on the bottom, so cut edges above the bottom do not affect the
                            // roughness.
                            if (ValueHelper.DoubleEqual(Math.Abs(ProfileHelper.UpdateRadarBottom(Profile, width) - area01.Points[i].Z), 0))
                            {
                                area02.AddPoint(new ProfilePoint(width, area01.Points[i].Z));
                            }
                        }
                        else
                        {
                            area02.AddPoint(new ProfilePoint(width, area01.Points[i].Z));
                        }
                    }
                    // _roughness was reset to 0 above, so this equals area02's roughness.
                    _roughness += area02.Roughness;
                }
                else if (_dischargeareas.Count > 0)
                {
                    double area = 0;
                    foreach (DischargeAreaItem dischargeArea in _dischargeareas)
                    {
                        if (dischargeArea.IsRadarArea)
                        {
                            DischargeAreaItem tmparea = new DischargeAreaItem(Profile);
                            for (int i = 0; i < dischargeArea.Points.Count; i++)
                            {
                                double width = ProfileConverterHelper.ProfileWidthConvertBack(Profile, dischargeArea.Points[i].Y);
                                if (i == 0 || i == dischargeArea.Points.Count - 1)
                                {
                                    if (ValueHelper.DoubleEqual(Math.Abs(ProfileHelper.UpdateRadarBottom(Profile, width) - dischargeArea.Points[i].Z), 0))
                                    {
                                        tmparea.AddPoint(new ProfilePoint(width, dischargeArea.Points[i].Z));
                                    }
                                }
                                else
                                {
                                    tmparea.AddPoint(new ProfilePoint(width, dischargeArea.Points[i].Z));
                                }
                            }
                            // Each flagged area weighs its roughness by its perimeter.
                            area += (tmparea.Perimeter * tmparea.Roughness);
                        }
                    }

                    if (area > 0 && _perimeter > 0)
                    {
                        // Example: perimeters 1.0 and 2.0 with roughness 0.01 and 0.04 sum to
                        // 0.09; divided by a total perimeter of 3.0 this gives 0.03.
                        _roughness = area / _perimeter;
                    }
                    else
                    {
                        // With no weighted sum or no perimeter, the roughness at the section's own
                        // position is used instead.
                        Roughness = Profile.RoughnessList.RoughnessAt(ProfileConverterHelper.ProfileWidthConvertBack(Profile, _ypos));
                        return;
                    }
                }
                else
                {
                    Roughness = Profile.RoughnessList.RoughnessAt(ProfileConverterHelper.ProfileWidthConvertBack(Profile, _ypos));
                    return;
                }
            }

            Roughness = _roughness;
        }

        internal void UpdateShortestDistancePoints()
        {
            // MaxValue marks "no segment found", which happens when fewer than two active profile
            // points exist, and is turned into NaN below.
            double result = double.MaxValue;
            for (int i = 1; i < Profile.ProfileList.SortedActiveProfileItems.Count; i++)
            {
                // Distance from the section point (position, water level) to each pair of
                // consecutive sorted profile points, converted to display width; the smallest
                // distance wins.
                double twovectors = ProfileEquations.LineDistanceOfPoint(new ProfilePoint(_ypos, _zpos), new ProfilePoint(ProfileConverterHelper.ProfileWidthConvert(Profile, Profile.ProfileList.SortedActiveProfileItems[i - 1].YPos), Profile.ProfileList.SortedActiveProfileItems[i - 1].ZPos), new ProfilePoint(ProfileConverterHelper.ProfileWidthConvert(Profile, Profile.ProfileList.SortedActiveProfileItems[i].YPos), Profile.ProfileList.SortedActiveProfileItems[i].ZPos));
                if (twovectors < result)
                {
                    result = twovectors;
                }
            }
            if (result != double.MaxValue)
            {
                ShortestDistance = result;
            }
            else
            {
                ShortestDistance = double.NaN;
            }
        }

        internal void UpdateShortestDistanceShapes()
        {
            // Shape profiles delegate to the geometry helper, using profile width, water level and
            // section bottom.
            ShortestDistance = ProfileCalculations.ShapeShortestDistance(ProfileConverterHelper.ProfileWidthConvertBack(Profile, _ypos), _zpos, _sectionbottom, Profile.ProfileList);
        }

        internal void UpdateVelocities()
        {
            // The mean must be computed first: the point velocity reads _velocitymean. Both are
            // stored without notifications until UpdateValues.
            _velocitymean = CalculationVelocityMean();
            _velocitypoint = CalculationVelocityPoint();
        }

        /// <summary>
        /// Darcy–Weisbach mean velocity for a hydraulic radius R, using a rough-wall friction
        /// factor with diameter 4R. It returns 0 when R or the roughness is not positive or NaN, or
        /// when anything throws.
        /// </summary>
        private double CalculationVelocityMean()
        {
            double velocity = 0;

            try
            {
                double g = 9.81;
                double slope = ProfileConstants.DEFAULT_CALCULATION_SLOPE;
                // Profile.Slope is in percent, so 0.5 becomes 0.005; a slope of 0 or less uses the
                // default constant.
                if (Profile.Slope > 0)
                {
                    slope = Profile.Slope / 100;
                }

                double hydraulicradius = _hydraulicradius;

                double roughness = Roughness;

                if (hydraulicradius > 0 && roughness > 0)
                {
                    // Example: roughness 0.001, R 0.25, slope 0.005 give a factor of about 0.0196
                    // and a velocity of about 20.18 × 0.1107 ≈ 2.24.
                    double roughnessfactor = 0.25 / Math.Pow((Math.Log((roughness / (4 * hydraulicradius)) / 3.70, 10)), 2);
                    velocity = (Math.Sqrt(8) / Math.Sqrt(roughnessfactor)) * Math.Sqrt(g * hydraulicradius * slope);
                }
            }
            catch { }

            return velocity;
        }

        /// <summary>
        /// Adds 2.5 times a shear velocity, sqrt(g × slope × wall distance), to the mean; returns 0
        /// unless the mean is positive.
        /// </summary>
        private double CalculationVelocityPoint() //Geschwindigkeitspunktmessung
        {
            double velocity = 0;

            try
            {
                if (_velocitymean > 0)
                {
                    double g = 9.81;
                    double ro = 1000;

                    double p = g * ro;

                    double viscosity = 0.0000001;
                    // Same percent conversion as the slope in the mean calculation; the fallback
                    // here is 1e-7.
                    if (Profile.Slope > 0)
                    {
                        viscosity = Profile.Slope / 100;
                    }

                    double shortestdistance = ShortestDistance;
                    // A negative distance returns 0; a NaN distance passes this check and makes
                    // the result NaN.
                    if (shortestdistance < 0)
                    {
                        return 0;
                    }

                    double shearingstress = Math.Sqrt(p * viscosity * shortestdistance / ro);

                    // Example: a mean of 2.0, slope 0.005 and distance 0.2 give sqrt(0.00981) ≈
                    // 0.099, so 2.0 + 0.248 ≈ 2.25.
                    velocity = _velocitymean + 2.5 * shearingstress;
                }
            }
            catch { }

            return velocity;
        }

        /// <summary>
        /// Publishes the values that the update steps wrote to fields without notifications, then
        /// refreshes each velocity item.
        /// </summary>
        public void UpdateValues()
        {
            RaiseAllPropertiesChanged();

            if (VelocitiesList != null)
            {
                foreach (ProfilerVelocityObject velocity in VelocitiesList.VelocityItems)
                {
                    velocity.UpdateValues();
                }
            }
        }
    }
}

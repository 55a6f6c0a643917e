/*
 * Keeps one discharge calculation for a profile: a water level (ZPos) and a velocity, from which
 * area, depth, k-factor and discharge are derived. The level is rounded to the displayed precision
 * and clamped to the Z range of the profile's discharge items. It is then used both to rebuild the
 * wetted polygons in DischargeAreas from the profile items and to pick or interpolate area, depth
 * and k-factor from the discharge items around it. Discharge is area times velocity, with the
 * k-factor as an extra factor when the profile's handling flags include CalcKFactor. Setting ZPos
 * runs UpdateAreas before UpdateCalculation and then refreshes the profile's views, while setting
 * Velocity only recalculates.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Unit;
using Constants = Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Converters;
using Commander.Core.Profile.Converters;
using Commander.Core.Profile.Helper.Equations;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Converter;
using Melvato.Core.Common.Helpers.Program;

namespace Commander.Core.Profile.Models.Items
{
    /// <summary>
    /// Klasse für ProfilDaten
    /// </summary>
    public class CalculationItem : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Wetted polygons at the current level. UpdatePointAreas may fill several, and the shape
        /// and form variants each fill exactly one.
        /// </summary>
        private readonly ObservableCollection<DischargeAreaItem> _dischargeareas;
        /// <summary>
        /// Owning profile. Every update reads its discharge list, profile items, mode, handling
        /// flags and ZInversionMult from here.
        /// </summary>
        internal ProfileModel _profile;
        /// <summary>
        /// NaN marks an unset level; UpdateCalculation replaces a NaN level with the last discharge
        /// item's ZPos.
        /// </summary>
        private double _zpos = double.NaN;
        private double _velocity = double.NaN;
        private double _area = double.NaN;
        private double _depth = double.NaN;
        private double _kfactor = double.NaN;
        private double _discharge = double.NaN;
        /// <summary>
        /// Used only to round a level through its text form when device units are inactive.
        /// </summary>
        private readonly ProfileHeightValueConverter heightconverter = new ProfileHeightValueConverter();
        private readonly VelocityValueConverter velocityconverter = new VelocityValueConverter();

        /// <summary>
        /// Wasserstandshöhe
        /// </summary>
        public double ZPos
        {
            get
            {
                return _zpos;
            }
            set
            {
                // A NaN input is discarded: the stored level stays unchanged and only a change
                // notification is raised, so bound views re-read the old value.
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => ZPos);
                    return;
                }
                // Converts to the device distance unit, formats with the device's decimal places
                // and parses back, so the stored level is exactly what the device display shows.
                // ProfileHeightConvert and ProfileHeightConvertBack wrap this, so the rounding
                // applies to the converted height and the result returns in the form _zpos holds.
                if (_profile.DeviceUnitActive)
                {
                    double _value = ProfileConverterHelper.ProfileHeightConvert(_profile, value);
                    _value = ((UnitList)UnitDistanceList.Instance).ValueFromBaseAsFloat(_value, ProfileModel.Instance.DeviceUnitTypeDistance);
                    var _valuestr = ValueHelper.FloatToString(_value, ProfileModel.Instance.DeviceDecimalPlacesDistance, true);
                    _value = ((UnitList)UnitDistanceList.Instance).ValueToBaseAsFloat(_valuestr, ProfileModel.Instance.DeviceUnitTypeDistance);
                    value = ProfileConverterHelper.ProfileHeightConvertBack(_profile, _value);
                }
                else
                {
                    // Without device units the same round trip goes through the height converter's
                    // text form, so the level keeps only the precision that converter displays.
                    var _valuestr = (string)heightconverter.Convert(value, null, _profile, null);
                    value = (double)heightconverter.ConvertBack(_valuestr, null, _profile, null);
                }
                // The comparison uses the rounded value, but clamping happens afterwards. A value
                // that rounds to something new and then clamps back to the current level still
                // triggers the full recalculation and view update.
                if (_zpos != value)
                {
                    _zpos = value;

                    // Same item selection as in UpdateCalculation, so the clamp here matches the
                    // range used for interpolation.
                    ObservableCollection<DischargeItem> _dischargeitems = _profile.DischargeList.ActiveDischargeItems;
                    // In the RemoteView session, fewer than two active items cannot bracket a level, so the
                    // full item list is used instead.
                    if ((ConfigObject.Instance.ProgramSession == ProgramSession.RemoteView) && (_dischargeitems.Count < 2))
                        _dischargeitems = _profile.DischargeList.DischargeItems;

                    if (_dischargeitems.Count > 0)
                    {
                        // The items are treated as ordered, with First as the low end and Last as
                        // the high end after multiplying by ZInversionMult; a negative multiplier
                        // reverses the comparison. Example with multiplier 1 and items from 0.5 to
                        // 2.0: setting 2.5 stores 2.0, and setting 0.2 stores 0.5.
                        if ((_zpos * _profile.ZInversionMult) > (_dischargeitems.Last().ZPos * _profile.ZInversionMult))
                            _zpos = _dischargeitems.Last().ZPos;
                        else if ((_zpos * _profile.ZInversionMult) < (_dischargeitems.First().ZPos * _profile.ZInversionMult))
                            _zpos = _dischargeitems.First().ZPos;
                    }

                    // Areas are rebuilt before the calculation so that the polygons and the
                    // looked-up values refer to the same clamped level.
                    RaisePropertyChanged(() => ZPos);
                    UpdateAreas();
                    UpdateCalculation();

                    // Views are refreshed last, after all derived values are current.
                    _profile.UpdateViews(false);
                }
            }
        }
        /// <summary>
        /// Fließgeschwindigkeit
        /// </summary>
        public double Velocity
        {
            get
            {
                return _velocity;
            }
            set
            {
                // As for ZPos, a NaN velocity is ignored apart from a notification.
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Velocity);
                    return;
                }
                // Rounds the velocity to the device unit and decimal places by formatting and
                // parsing back, so the calculation uses the displayed value.
                if (_profile.DeviceUnitActive)
                {
                    var _valuestr = ValueHelper.FloatToString(((UnitList)UnitVelocityList.Instance).ValueFromBaseAsFloat(value, ProfileModel.Instance.DeviceUnitTypeVelocity), ProfileModel.Instance.DeviceDecimalPlacesVelocity, true);
                    value = ((UnitList)UnitVelocityList.Instance).ValueToBaseAsFloat(_valuestr, ProfileModel.Instance.DeviceUnitTypeVelocity);
                }
                else
                {
                    var _valuestr = (string)velocityconverter.Convert(value, null, null, null);
                    value = (double)velocityconverter.ConvertBack(_valuestr, null, null, null);
                }
                // Only the discharge product depends on velocity, so UpdateAreas is not called
                // here.
                if (_velocity != value)
                {
                    _velocity = value;
                    RaisePropertyChanged(() => Velocity);
                    UpdateCalculation();
                }
            }
        }

        /// <summary>
        /// Querschnitt
        /// </summary>
        public double Area
        {
            get
            {
                return _area;
            }
        }
        public double Depth
        {
            get
            {
                return _depth;
            }
        }

        /// <summary>
        /// k-Faktor
        /// </summary>
        public double KFactor
        {
            get
            {
                return _kfactor;
            }
        }
        /// <summary>
        /// Abfluss
        /// </summary>
        public double Discharge
        {
            get
            {
                return _discharge;
            }
        }

        /// <summary>
        /// Liste der Teil-Querschnitte
        /// </summary>
        public ObservableCollection<DischargeAreaItem> DischargeAreas
        {
            get
            {
                return _dischargeareas;
            }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public CalculationItem(ProfileModel profile)
        {
            _profile = profile;
            _dischargeareas = new ObservableCollection<DischargeAreaItem>();
            // Clear sets the starting velocity from the configured velocity unit; the fields are
            // written directly, so no rounding or recalculation runs yet.
            Clear();
        }

        /// <summary>
        /// alle Properties löschen
        /// </summary>
        public void Clear()
        {
            ClearAreas();

            _zpos = double.NaN;
            // Writes the fields directly and bypasses the rounding setters. For a velocity unit
            // other than the two listed, _velocity keeps its previous value, which is NaN on a new
            // instance, and UpdateCalculation then computes nothing until Velocity is set.
            switch (ConfigObject.Instance.UnitTypeVelocity)
            {
                case Constants.UnitTypes.UnitTypeVelocity_m_per_s:
                    _velocity = 1.0;
                    break;
                case Constants.UnitTypes.UnitTypeVelocity_ft_per_s:
                    _velocity = Math.Round(0.3048, 6);
                    break;
            }
            _area = double.NaN;
            _depth = double.NaN;
            _kfactor = double.NaN;
            _discharge = double.NaN;

            // One notification for every property, since the fields were changed without going
            // through the setters.
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Berechnungen ausführen
        /// </summary>
        internal void UpdateCalculation()
        {
            //zpos prüfen und auf von DischargeItem zu setzen
            ObservableCollection<DischargeItem> _dischargeitems = _profile.DischargeList.ActiveDischargeItems;
            if ((ConfigObject.Instance.ProgramSession == ProgramSession.RemoteView) && (_dischargeitems.Count < 2))
                _dischargeitems = _profile.DischargeList.DischargeItems;

            // With no discharge items nothing can be looked up, so the level and every derived
            // value are reset to NaN while velocity is kept.
            if (_dischargeitems.Count < 1)
            {
                _zpos = double.NaN;
                _area = double.NaN;
                _depth = double.NaN;
                _kfactor = double.NaN;
                _discharge = double.NaN;
                RaiseAllPropertiesChanged();
                return;
            }
            else
            {
                // An unset level defaults to the last item's level. Each branch that changes the
                // level rebuilds the areas so that they match it.
                if (double.IsNaN(_zpos))
                {
                    _zpos = _dischargeitems.Last().ZPos;
                    UpdateAreas();
                }
                else if ((_zpos * _profile.ZInversionMult) > (_dischargeitems.Last().ZPos * _profile.ZInversionMult))
                {
                    _zpos = _dischargeitems.Last().ZPos;
                    UpdateAreas();
                }
                else if ((_zpos * _profile.ZInversionMult) < (_dischargeitems.First().ZPos * _profile.ZInversionMult))
                {
                    _zpos = _dischargeitems.First().ZPos;
                    UpdateAreas();
                }

                // Velocity can still be NaN here after Clear with an unlisted unit; in that case
                // area, depth, k-factor and discharge keep the values they had.
                if ((!double.IsNaN(_zpos)) && (!double.IsNaN(_velocity)))
                {
                    // A single item gives no range to interpolate in, so its values are used at
                    // any level.
                    if (_dischargeitems.Count == 1)
                    {
                        _area = _dischargeitems.First().Area;
                        _depth = _dischargeitems.First().RadarHeight;
                        _kfactor = _dischargeitems.First().KFactor;

                        UpdateDischargeCalculation();
                    }
                    else
                    {
                        DischargeItem _itemr = null;

                        // Walks down from the high end. An item exactly at the level supplies its
                        // values directly and ends the method; otherwise the first item below the
                        // level becomes the lower bracket _itemr.
                        foreach (var _item in _dischargeitems.Reverse())
                        {
                            if (ValueHelper.DoubleEqual(_zpos, _item.ZPos))
                            {
                                _area = _item.Area;
                                _depth = _item.RadarHeight;
                                _kfactor = _item.KFactor;

                                UpdateDischargeCalculation();
                                return;
                            }
                            
                            if ((_zpos * _profile.ZInversionMult) > (_item.ZPos * _profile.ZInversionMult))
                            {
                                _itemr = _item;
                                break;
                            }
                            
                        }
                        // Walks up from the low end to find the first item above the level, which
                        // becomes the upper bracket _itemf.
                        DischargeItem _itemf = null;

                        foreach (var _item in _dischargeitems)
                        {
                            if ((_zpos * _profile.ZInversionMult) < (_item.ZPos * _profile.ZInversionMult))
                            {
                                _itemf = _item;
                                break;
                            }
                        }

                        // Both brackets are needed to interpolate. Each value is interpolated
                        // along Z between them, with the value placed in the Y slot of
                        // ProfilePoint. If only one bracket is found, area, depth and k-factor
                        // keep their previous values, but discharge is still recomputed below.
                        if ((_itemr != null) || (_itemf != null))
                        {
                            if ((_itemf != null) && (_itemr != null))
                            {
                                _area = ProfileEquations.LinearInterpolationZ(new ProfilePoint(_itemr.Area, _itemr.ZPos),
                                                                              new ProfilePoint(_itemf.Area, _itemf.ZPos),
                                                                              _zpos);
                                _depth = ProfileEquations.LinearInterpolationZ(new ProfilePoint(_itemr.RadarHeight, _itemr.ZPos),
                                                                               new ProfilePoint(_itemf.RadarHeight, _itemf.ZPos),
                                                                               _zpos);
                                _kfactor = ProfileEquations.LinearInterpolationZ(new ProfilePoint(_itemr.KFactor, _itemr.ZPos),
                                                                               new ProfilePoint(_itemf.KFactor, _itemf.ZPos),
                                                                               _zpos);
                            }
                        }
                        UpdateDischargeCalculation();
                    }
                }
            }
        }

        private void UpdateDischargeCalculation()
        {
            // Example: area 2.5, k-factor 0.8 and velocity 1.2 give 2.4 with the CalcKFactor flag
            // and 3.0 without it. Any NaN operand makes the discharge NaN.
            if (_profile.HandlingTypes.HasFlag(ProfileHandlingTypes.CalcKFactor))
            {
                _discharge = _area * _kfactor * _velocity;
            }
            else
            {
                _discharge = _area * _velocity;
            }
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="reference"></param>
        public void CopyFrom(CalculationItem reference)
        {
            // Copies the raw level and velocity fields without rounding, clamping, notification or
            // recalculation, so the derived values stay as they were until UpdateAreas and
            // UpdateCalculation run. A null reference leaves the item unchanged.
            if (reference != null)
            {
                _zpos = reference.ZPos;
                _velocity = reference.Velocity;
            }
        }

        internal void ClearAreas()
        {
            _dischargeareas.Clear();
        }
        
        public void UpdateAreas()
        {
            // Any other profile mode leaves DischargeAreas untouched. Point mode uses only the
            // sorted active items, while shape and form use all profile items in list order.
            switch (_profile.ProfileMode)
            {
                case ProfileModes.Points:
                    UpdatePointAreas(_profile.ProfileList.SortedActiveProfileItems);
                    break;
                case ProfileModes.Shape:
                    UpdateShapeAreas(_profile.ProfileList.ProfileItems);
                    break;
                case ProfileModes.Form:
                    UpdateFormAreas(_profile.ProfileList.ProfileItems);
                    break;
            }
        }

        /// <summary>
        /// Traces the profile in item order and cuts it at the water level, with "below" meaning
        /// below after multiplying by ZInversionMult. Each run of points lying below the level
        /// becomes one polygon. The run is bounded by items exactly on the level or by crossings
        /// interpolated between a point above and a point below. A polygon that is still open when
        /// the items run out is not added.
        /// </summary>
        internal void UpdatePointAreas(ObservableCollection<ProfileItem> profileitems)
        {
            ClearAreas();

            // _profilepoint is the last point recorded, and _dischargearea is the polygon being
            // built, which is null between runs.
            ProfilePoint _profilepoint = null;
            DischargeAreaItem _dischargearea = null;

            foreach (ProfileItem _item in profileitems)
            {
                // A point that repeats the previous point's Y and Z is skipped entirely, so it
                // neither adds an edge nor opens or closes a polygon.
                bool _checkitem = true;
                if (_profilepoint != null)
                {
                    if ((ValueHelper.DoubleEqual(_profilepoint.Y, _item.YPos)) && (ValueHelper.DoubleEqual(_profilepoint.Z, _item.ZPos)))
                        _checkitem = false;
                }

                if (_checkitem)
                {
                    // A point on the level starts a polygon. If the open polygon already has more
                    // than one point, this point closes it and stores it, and a new empty polygon
                    // is started. If the open polygon has only one point, as with two level points
                    // in a row, it restarts from this one.
                    if (ValueHelper.DoubleEqual(_zpos, _item.ZPos) == true)
                    {
                        if (_dischargearea == null)
                        {
                            _dischargearea = new DischargeAreaItem(_profile);
                            _dischargearea.AddPoint(_item.YPos, _item.ZPos);
                        }
                        else
                        {
                            if (_dischargearea.Points.Count > 1)
                            {
                                _dischargearea.AddPoint(_item.YPos, _item.ZPos);
                                _dischargeareas.Add(_dischargearea);
                                _dischargearea = new DischargeAreaItem(_profile);
                            }
                            else
                            {
                                _dischargearea = new DischargeAreaItem(_profile);
                                _dischargearea.AddPoint(_item.YPos, _item.ZPos);
                            }
                        }

                        _profilepoint = new ProfilePoint(_item.YPos, _item.ZPos);
                    }
                    else if ((_zpos * _profile.ZInversionMult).CompareTo(_item.ZPos * _profile.ZInversionMult) > 0)
                    {
                        // A point below the level is ignored while no earlier point exists. The
                        // previous point is added first when it lies on the level. When the
                        // previous point lies above the level, the crossing at the level is
                        // interpolated between the two points and added first instead.
                        if (_profilepoint != null)
                        {
                            if (_dischargearea == null)
                                _dischargearea = new DischargeAreaItem(_profile);

                            if (ValueHelper.DoubleEqual(_zpos, _profilepoint.Z))
                                _dischargearea.AddPoint(_profilepoint.Y, _profilepoint.Z);
                            else if ((_zpos * _profile.ZInversionMult).CompareTo(_profilepoint.Z * _profile.ZInversionMult) < 0)
                                _dischargearea.AddPoint(ProfileEquations.LinearInterpolationZ(
                                                        _profilepoint, new ProfilePoint(_item.YPos, _item.ZPos), _zpos),
                                                        _zpos);
                            _dischargearea.AddPoint(_item.YPos, _item.ZPos);
                            _profilepoint = new ProfilePoint(_item.YPos, _item.ZPos);
                        }
                    }
                    else
                    {
                        // A point above the level ends the open run. A polygon with several points
                        // is closed with the interpolated crossing and kept. A lone single point
                        // is kept only when no polygon exists yet and the previous point lies
                        // higher than this one. The open polygon is then dropped either way.
                        if (_dischargearea != null)
                        {
                            if (_dischargearea.Points.Count > 1)
                            {
                                _dischargearea.AddPoint(ProfileEquations.LinearInterpolationZ(
                                                        _profilepoint, new ProfilePoint(_item.YPos, _item.ZPos), _zpos),
                                                        _zpos);
                                _dischargeareas.Add(_dischargearea);
                            }
                            else if ((_dischargearea.Points.Count == 1) && (_dischargeareas.Count == 0))
                            {
                                if ((_profilepoint.Z * _profile.ZInversionMult) > (_item.ZPos * _profile.ZInversionMult))
                                    _dischargeareas.Add(_dischargearea);
                            }
                            _dischargearea = null;
                        }
                        // Recorded even above the level, so the next crossing can be interpolated
                        // from it.
                        _profilepoint = new ProfilePoint(_item.YPos, _item.ZPos);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one polygon from stacked shape items, each spanning ZPos up to ZPos + Height;
        /// unlike point mode, these comparisons ignore ZInversionMult. An item whose span contains
        /// the level above its base adds the left waterline end, left bottom, right bottom and
        /// right waterline end, in that order. The loop stops at the first item whose base equals
        /// the level.
        /// </summary>
        internal void UpdateShapeAreas(ObservableCollection<ProfileItem> profileitems)
        {
            DischargeAreaItem _dischargearea = new DischargeAreaItem(_profile);
            _dischargeareas.Clear();
            _dischargeareas.Add(_dischargearea);

            foreach (ProfileItem _item in profileitems)
            {
                if (ValueHelper.DoubleEqual(_zpos, _item.ZPos) == true)
                {
                    // For a later item when points are already collected, its left bottom corner
                    // is put in front only if its Y exceeds the current first point's Y. Its right
                    // bottom corner is appended only if its Y is below the last point's Y.
                    // Otherwise the item supplies both bottom corners as a flat line.
                    if ((_item.ItemIndex > 0) && (_dischargearea.Points.Count > 0))
                    {
                        if (_item.PointLeftBottom.Y > _dischargearea.Points[0].Y)
                        {
                            _dischargearea.InsertPoint(0, _item.PointLeftBottom);
                        }
                        if (_item.PointRightBottom.Y < _dischargearea.Points[_dischargearea.Points.Count - 1].Y)
                        {
                            _dischargearea.AddPoint(_item.PointRightBottom);
                        }
                        break;
                    }
                    else
                    {
                        _dischargearea.AddPoint(_item.PointLeftBottom);
                        _dischargearea.AddPoint(_item.PointRightBottom);
                        break;
                    }
                }
                else if (_zpos > _item.ZPos && _zpos <= _item.ZPos + _item.Height)
                {
                    // Circle and trapeze items take the waterline ends from their side functions
                    // evaluated at the level; a rectangle takes the Y of its top corners.
                    switch (_item.ItemType)
                    {
                        case ProfileItemTypes.Circle:
                        case ProfileItemTypes.CircleSegment:
                            _dischargearea.AddPoint((_item as ProfileItemCircle).YLeftFunction(_zpos), _zpos);
                            _dischargearea.AddPoint(_item.PointLeftBottom);
                            _dischargearea.AddPoint(_item.PointRightBottom);
                            _dischargearea.AddPoint((_item as ProfileItemCircle).YRightFunction(_zpos), _zpos);
                            break;
                        case ProfileItemTypes.Rectangle:
                            _dischargearea.AddPoint(_item.PointLeftTop.Y, _zpos);
                            _dischargearea.AddPoint(_item.PointLeftBottom);
                            _dischargearea.AddPoint(_item.PointRightBottom);
                            _dischargearea.AddPoint(_item.PointRightTop.Y, _zpos);
                            break;
                        case ProfileItemTypes.Trapeze:
                            _dischargearea.AddPoint((_item as ProfileItemTrapeze).YLeftFunction(_zpos), _zpos);
                            _dischargearea.AddPoint(_item.PointLeftBottom);
                            _dischargearea.AddPoint(_item.PointRightBottom);
                            _dischargearea.AddPoint((_item as ProfileItemTrapeze).YRightFunction(_zpos), _zpos);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one polygon for form profiles from each item in list order; item types not listed
        /// here add nothing.
        /// </summary>
        internal void UpdateFormAreas(ObservableCollection<ProfileItem> profileitems)
        {
            DischargeAreaItem _dischargearea = new DischargeAreaItem(_profile);
            _dischargeareas.Clear();
            _dischargeareas.Add(_dischargearea);

            foreach (ProfileItem _item in profileitems)
            {
                switch (_item.ItemType)
                {
                    case ProfileItemTypes.FormCircle:
                    case ProfileItemTypes.FormEllipse:
                        // A level at the base gives a flat bottom line. A level inside the item's
                        // span gives the four-point outline, with the waterline ends from the side
                        // functions.
                        if (ValueHelper.DoubleEqual(_zpos, _item.ZPos) == true)
                        {
                            _dischargearea.AddPoint(_item.PointLeftBottom);
                            _dischargearea.AddPoint(_item.PointRightBottom);
                        }
                        else if (_zpos > _item.ZPos && _zpos <= _item.ZPos + _item.Height)
                        {
                            _dischargearea.AddPoint((_item as ProfileItemFormCircle).YLeftFunction(_zpos), _zpos);
                            _dischargearea.AddPoint(_item.PointLeftBottom);
                            _dischargearea.AddPoint(_item.PointRightBottom);
                            _dischargearea.AddPoint((_item as ProfileItemFormCircle).YRightFunction(_zpos), _zpos);
                        }
                        else
                        {
                            // Reached whenever the level is neither at the base nor inside the
                            // span, so both when it is above the top and when it is below the
                            // base. The full outline from left top round to right top is added,
                            // passing through PointLeft and PointRight.
                            _dischargearea.AddPoint(_item.PointLeftTop);
                            _dischargearea.AddPoint((_item as ProfileItemFormCircle).PointLeft);
                            _dischargearea.AddPoint(_item.PointLeftBottom);
                            _dischargearea.AddPoint(_item.PointRightBottom);
                            _dischargearea.AddPoint((_item as ProfileItemFormCircle).PointRight);
                            _dischargearea.AddPoint(_item.PointRightTop);
                        }
                        break;
                    case ProfileItemTypes.FormOvoid:
                    case ProfileItemTypes.FormOvoidLinzer:
                    case ProfileItemTypes.FormArch:
                    case ProfileItemTypes.FormHorseshoe:
                        if (ValueHelper.DoubleEqual(_zpos, _item.ZPos) == true)
                        {
                            _dischargearea.AddPoint(_item.PointLeftBottom);
                            _dischargearea.AddPoint(_item.PointRightBottom);
                        }
                        else if (_zpos > _item.ZPos && _zpos <= _item.ZPos + _item.Height)
                        {
                            _dischargearea.AddPoint((_item as ProfileItemFormBase).YLeftFunction(_zpos), _zpos);
                            _dischargearea.AddPoint(_item.PointLeftBottom);
                            _dischargearea.AddPoint(_item.PointRightBottom);
                            _dischargearea.AddPoint((_item as ProfileItemFormBase).YRightFunction(_zpos), _zpos);
                        }
                        else
                        {
                            // These forms add two side points on each side between the top and
                            // bottom corners, keeping the same order from top left round to top
                            // right.
                            _dischargearea.AddPoint(_item.PointLeftTop);
                            _dischargearea.AddPoint((_item as ProfileItemFormBase).PointLeftUpper);
                            _dischargearea.AddPoint((_item as ProfileItemFormBase).PointLeftLower);
                            _dischargearea.AddPoint(_item.PointLeftBottom);
                            _dischargearea.AddPoint(_item.PointRightBottom);
                            _dischargearea.AddPoint((_item as ProfileItemFormBase).PointRightLower);
                            _dischargearea.AddPoint((_item as ProfileItemFormBase).PointRightUpper);
                            _dischargearea.AddPoint(_item.PointRightTop);
                        }
                        break;
                }
            }
        }
    }
}

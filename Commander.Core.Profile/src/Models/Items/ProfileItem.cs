/*
 * Base model for one item in a profile's ordered item list, holding its kind, height, width and
 * vertical (z) and horizontal (y) position. Each setter rounds incoming values through a distance
 * converter and ignores NaN or negative input. Changes take effect only while the item is in the
 * owning profile's list, where a change recomputes corner points through the overridable
 * CalcPoints, can shift later items and asks the profile to rerun its calculations. The profile
 * object, with its item and discharge lists, is the state shared by all items.
 */
using MvvmCross.ViewModels;
using System;
using ProfileItemTypes = Commander.Core.Profile.Helper.Constants.ProfileItemTypes;
using Commander.Core.Lng;
using Commander.Core.Profile.Converters;
using System.Xml.Linq;

namespace Commander.Core.Profile.Models.Items
{
    /// <summary>
    /// Overridable geometry members default to zero, NaN or no action, so an item that does not
    /// override them adds nothing to area, perimeter or radar results.
    /// </summary>
    public class ProfileItem : MvxNotifyPropertyChanged
    {
        #region const

        /// <summary>
        /// Singleton used only by the string indexer below to look up localized text by key.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        #endregion
        #region var

        /// <summary>
        /// Fields are internal so that neighbouring items can write _zpos directly when shifting
        /// the stack, which skips the rounding and propagation in the ZPos setter.
        /// </summary>
        internal ProfileItemTypes _itemtype;
        internal double _height;
        internal double _width;
        /// <summary>
        /// The NaN initializers last only until the constructor runs, because Clear sets both
        /// positions to zero.
        /// </summary>
        internal double _zpos = double.NaN;
        internal double _ypos = double.NaN;
        private readonly ProfileModel _profile;
        /// <summary>
        /// The four corner points are refreshed by CalcPoints after every geometry change.
        /// </summary>
        internal ProfilePoint _pointlefttop = new ProfilePoint();
        internal ProfilePoint _pointleftbottom = new ProfilePoint();
        internal ProfilePoint _pointrighttop = new ProfilePoint();
        internal ProfilePoint _pointrightbottom = new ProfilePoint();
        /// <summary>
        /// Rounds a distance to the display precision by formatting it to text and parsing the text
        /// back.
        /// </summary>
        internal ProfileDistanceValueConverter distanceconverter = new ProfileDistanceValueConverter();

        #endregion
        #region properties

        public ProfileItemTypes ItemType
        {
            get
            {
                return _itemtype;
            }
            set
            {
                if (_itemtype != value)
                {
                    // The corner recalculation and the change notification both happen only when
                    // the item is already in the list; before insertion the new type is stored
                    // silently.
                    _itemtype = value;                    if (ItemIndex > -1)
                        {
                            CalcPoints();
                        RaisePropertyChanged(() => ItemType);
                    }
                }
            }
        }
        /// <summary>
        /// Returns -1 for an item not in the list, and every setter checks this so that a detached
        /// item never touches the profile.
        /// </summary>
        public int ItemIndex => _profile.ProfileList.ProfileItems.Contains(this) ? _profile.ProfileList.ProfileItems.IndexOf(this) : -1;
        public int ItemsCount => _profile.ProfileList.ProfileItems.Count;
        public virtual double Height
        {
            get
            {
                return _height;
            }
            set
            {
                // NaN-Wert: ViewModel wird aktualisiert
                if (double.IsNaN(value))
                {
                    // NaN makes no change; the notification makes the bound view read back the
                    // stored value.
                    RaisePropertyChanged(() => Height);
                    return;                }
                // Rundung des Wertes bezüglich der dezimal Genauigkeit
                var text = (string)distanceconverter.Convert(value, null, null, null);
                // For example, if the converter shows two decimals, 1.234 becomes "1.23" and then
                // 1.23, so changes below the display precision count as no change.
                value = (double)distanceconverter.ConvertBack(text, null, null, null);
                if (_height != value)
                {
                    // Prüfen, ob der Wert größer oder gleich Null
                    if (value < 0)
                    {
                        // A negative value is refused; raising the notification pushes the old
                        // height back to the view.
                        RaisePropertyChanged(() => Height);
                        return;
                    }
                    var delta = value - _height;
                    _height = value;
                    if (ItemIndex > -1)
                    {
                        Modified = true;
                        CalcPoints();
                        // Later items sit on top of this one, so each moves by the same delta:
                        // height 2.0 to 2.5 gives delta 0.5, and an item at z 2.0 moves to 2.5.
                        // Writing _zpos directly keeps each item from shifting the rest again.
                        for (var i = ItemIndex + 1; i < _profile.ProfileList.ProfileItems.Count; i++)
                        {
                            var item = _profile.ProfileList.ProfileItems[i];                            item._zpos = item._zpos + delta;
                            item.CalcPoints();
                        }
                        // Runs once, after all items have been moved.
                        _profile.UpdateCalculations(true);
                        // Called after the profile update so that the discharge list has been
                        // refreshed before its last entry is compared.
                        SelectDischargeItem();
                    }                }
            }
        }
        public virtual double Width
        {
            get
            {
                return _width;
            }
            set
            {
                // NaN-Wert: ViewModel wird aktualisiert
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Width);
                    return;                }
                // Rundung des Wertes bezüglich der dezimal Genauigkeit
                var text = (string)distanceconverter.Convert(value, null, null, null);
                value = (double)distanceconverter.ConvertBack(text, null, null, null);
                if (_width != value)
                {
                    // Prüfen, ob der Wert größer oder gleich Null
                    if (value < 0)
                    {
                        RaisePropertyChanged(() => Width);
                        return;
                    }
                    _width = value;
                    switch (_itemtype)
                    {
                        case ProfileItemTypes.FormCircle:
                        case ProfileItemTypes.FormOvoid:
                        case ProfileItemTypes.FormOvoidLinzer:
                        case ProfileItemTypes.FormArch:
                        case ProfileItemTypes.FormHorseshoe:
                        case ProfileItemTypes.FormEllipse:
                            break;
                        default:
                            // A non-form item that is the only, selected item is centred on y = 0:
                            // width 3.0 sets _ypos to -1.5. Unlike height, a width change does not
                            // move other items.
                            if (_profile.ProfileList.ProfileItems.Count == 1 && _profile.ProfileList.SelectedIndex == 0 && _profile.ProfileList.SelectedItem == this)
                            {
                                _ypos = ((-1) * _width) / 2;
                            }
                            break;
                    }                    if (ItemIndex > -1)
                    {
                        Modified = true;
                        CalcPoints();
                        _profile.UpdateCalculations(true);
                    }                }
            }
        }
        public double ZPos
        {
            get
            {
                return _zpos;
            }
            set
            {
                // NaN-Wert: ViewModel wird aktualisiert
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => ZPos);
                    return;                }
                // Rundung des Wertes bezüglich der dezimal Genauigkeit
                var text = (string)distanceconverter.Convert(value, null, null, null);
                value = (double)distanceconverter.ConvertBack(text, null, null, null);
                if (_zpos != value)
                {
                    // Form types ignore the new z entirely, so their stored value stays as it was.
                    switch (_itemtype)
                    {
                        // keine Aktion für
                        case ProfileItemTypes.FormCircle:
                        case ProfileItemTypes.FormOvoid:
                        case ProfileItemTypes.FormOvoidLinzer:
                        case ProfileItemTypes.FormArch:
                        case ProfileItemTypes.FormHorseshoe:
                        case ProfileItemTypes.FormEllipse:
                            break;
                        // Verschiebung aller vorhandenen Items
                        case ProfileItemTypes.Circle:
                        case ProfileItemTypes.CircleSegment:
                        case ProfileItemTypes.Rectangle:
                        case ProfileItemTypes.Trapeze:
                            // Moving the first item moves the whole stack: changing z from 0.0 to
                            // 1.0 adds 1.0 to every item, this one included, through the loop.
                            if (ItemIndex == 0)
                            {
                                var delta = value - _zpos;
                                foreach (var item in _profile.ProfileList.ProfileItems)
                                {
                                    item._zpos = item._zpos + delta;
                                    item.CalcPoints();
                                }
                                Modified = true;
                                _profile.UpdateCalculations(true);
                            }
                            else if (ItemIndex > 0)
                            {
                                _zpos = value;
                                CalcPoints();
                            }
                            else
                            {
                                _zpos = value;
                            }
                            break;
                        // A point item stores the value, and only when it is in the list does it
                        // update the profile and the discharge selection.
                        case ProfileItemTypes.Point:
                            _zpos = value;
                            if (ItemIndex > -1)
                            {
                                CalcPoints();
                                Modified = true;
                                _profile.UpdateCalculations(true);
                                SelectDischargeItem();
                            }
                            break;
                    }
                }
            }
        }
        public double YPos
        {
            get
            {
                return _ypos;
            }
            set
            {
                // NaN-Wert: ViewModel wird aktualisiert
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => YPos);
                    return;
                }
                // Rundung des Wertes bezüglich der dezimal Genauigkeit
                var text = (string)distanceconverter.Convert(value, null, null, null);
                value = (double)distanceconverter.ConvertBack(text, null, null, null);
                if (_ypos != value)
                {
                    _ypos = value;
                    if (ItemIndex > -1)
                    {
                        Modified = true;
                        CalcPoints();
                        // Passes false where the height, width and z setters pass true.
                        _profile.UpdateCalculations(false);
                    }
                }
            }
        }
        /// <summary>
        /// Write-only; it forwards to the profile's own flag, so any item marks the whole profile.
        /// </summary>
        public bool Modified
        {
            set
            {
                _profile.Modified = value;
            }
        }
        public ProfilePoint PointLeftTop => _pointlefttop;
        public ProfilePoint PointLeftBottom => _pointleftbottom;
        public ProfilePoint PointRightTop => _pointrighttop;
        public ProfilePoint PointRightBottom => _pointrightbottom;
        public ProfileModel Profile => _profile;
        /// <summary>
        /// Returns the localized string for the given key.
        /// </summary>
        public string this[string index] => LngMng.GetString(index);

        #endregion

        #region constructor

        /// <summary>
        /// The profile must not be null, because ItemIndex and every setter dereference it.
        /// </summary>
        public ProfileItem(ProfileModel profile)
        {
            _profile = profile;
            Clear();
        }

        #endregion

        #region internal methods

        /// <summary>
        /// Resets the type to None and all sizes and positions to zero by writing the fields
        /// directly, so nothing is raised or recalculated.
        /// </summary>
        internal virtual void Clear()
        {
            _itemtype = ProfileItemTypes.None;
            _height = 0.0d;
            _width = 0.0d;
            _zpos = 0.0d;
            _ypos = 0.0d;
        }

        /// <summary>
        /// The default does nothing, so the corner points stay at their initial values unless a
        /// derived item fills them.
        /// </summary>
        internal virtual void CalcPoints()
        {
            // new ist von der abgeleiteten Klasse zu implementieren
        }

        /// <summary>
        /// Uses the non-full variant of the overridable area calculation.
        /// </summary>
        internal double Area(double zpos)
        {
            return Area(zpos, false);
        }

        internal virtual double Area(double zpos, bool full)
        {
            return 0.0d;
        }

        internal virtual double Perimeter(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // new ist von der abgeleiteten Klasse zu implementieren
            return 0.0d;
        }

        internal virtual double Perimeter(double zpos, int roughnessindex, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // new ist von der abgeleiteten Klasse zu implementieren
            return 0.0d;
        }

        internal virtual double RadarLeft(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // new ist von der abgeleiteten Klasse zu implementieren
            return 0.0d;
        }

        internal virtual double RadarRight(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // new ist von der abgeleiteten Klasse zu implementieren
            return 0.0d;
        }

        internal virtual double RadarBottom(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // new ist von der abgeleiteten Klasse zu implementieren
            return 0.0d;
        }

        /// <summary>
        /// Unlike the other radar defaults, this returns NaN rather than zero.
        /// </summary>
        internal virtual double RadarTop(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // new ist von der abgeleiteten Klasse zu implementieren
            return double.NaN;
        }
        /// <summary>
        /// Inclusive range check from z up to z plus height: with z 2.0 and height 1.0, values from
        /// 2.0 to 3.0 both pass.
        /// </summary>
        internal bool CheckZPos(double zpos)
        {
            if (zpos < _zpos || zpos > _zpos + _height)
            {
                return false;
            }
            return true;
        }

        internal double ConvertDistance(double value)
        {
            // Unlike the setters, this passes the profile to the converter as its parameter.
            var text = (string)distanceconverter.Convert(value, null, _profile, null);
            return (double)distanceconverter.ConvertBack(text, null, _profile, null);
        }

        #endregion

        #region private methods

        /// <summary>
        /// When this item is last in the list and the last discharge entry starts exactly at this
        /// item's top, that entry is selected. For example, z 1.0 and height 2.0 match a discharge
        /// entry at z 3.0.
        /// </summary>
        private void SelectDischargeItem()
        {
            switch (ItemType)
            {
                case ProfileItemTypes.Circle:
                case ProfileItemTypes.CircleSegment:
                case ProfileItemTypes.Rectangle:
                case ProfileItemTypes.Trapeze:
                case ProfileItemTypes.Point:
                    if (_profile.ProfileList.ProfileItems.Count > 0 && _profile.ProfileList.ProfileItems[_profile.ProfileList.ProfileItems.Count - 1] == this)
                    {
                        if (_profile.DischargeList.DischargeItems.Count > 0 && _profile.DischargeList.DischargeItems[_profile.DischargeList.DischargeItems.Count - 1].ZPos == ZPos + Height)
                        {
                            _profile.DischargeList.SelectedItem = _profile.DischargeList.DischargeItems[_profile.DischargeList.DischargeItems.Count - 1];
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The default writes nothing into the given root element.
        /// </summary>
        internal virtual void SaveItemXml(XElement xroot)
        {
        }

        /// <summary>
        /// Copies the reference's values into the fields directly, so no rounding, item shifting or
        /// notifications occur. Corners are then rebuilt and the profile's modified flag is
        /// cleared. A null reference leaves everything unchanged.
        /// </summary>
        public virtual void CopyFrom(ProfileItem reference)
        {
            if (reference != null)
            {
                _itemtype = reference.ItemType;
                _height = reference.Height;
                _width = reference.Width;
                _zpos = reference.ZPos;
                _ypos = reference.YPos;
                CalcPoints();
                Modified = false;
            }        }
        #endregion
    }}

/*
 * Models a circular profile item that is either the lower part of a circle opening upward (basin)
 * or the upper part forming an arch. The Circle type derives a single chord on its open side from
 * height and diameter, while CircleSegment works from a top and a bottom chord. The setters for
 * Height, Diameter and the chords normalize their input and reconcile the dependent values through
 * CalcSegment or CalcSegmentDiameter. For items with ItemIndex above -1 they then rebuild the
 * outline with CalcPoints and ask the profile to recalculate. CalcPoints places the circle centre,
 * which the Y and Z functions use to trace the arc; the area, perimeter and radar queries build on
 * those functions and the chord-angle segment formulas. OpenItemXml and SaveItemXml map this state
 * to XML elements.
 */
using System;
using System.Linq.Expressions;
using System.Xml.Linq;
using Commander.Core.Profile.Helper.Constants;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using Commander.Core.Profile.Helper.Roughness;
using Commander.Core.Profile.Helper.Equations;

namespace Commander.Core.Profile.Models.Items
{
    /// <summary>
    /// profilitem circle.
    /// </summary>
    public class ProfileItemCircle : ProfileItemSedimentBase
    {
        /// <summary>
        /// Circle diameter. Zero marks an item whose size is not set yet, and the Height and chord
        /// setters then treat their input as the first size and derive the diameter from it.
        /// </summary>
        private double _diameter;
        /// <summary>
        /// Kept at half of _diameter by every setter that changes the diameter, and resynced in
        /// CalcPoints; the NaN start value is replaced by 0 in Clear, which both constructors call.
        /// </summary>
        private double _radius = double.NaN;
        /// <summary>
        /// True when the shape is the lower part of a circle opening upward, from zpos to the top
        /// chord; false when it is the upper part, an arch with its open chord at the bottom. The
        /// chord setters flip it so that the wider chord is on the open side.
        /// </summary>
        private bool _basin = true;

        /// <summary>
        /// Cap height cut off above the top chord, r - sqrt(r² - c²/4); CalcPoints uses it to place
        /// the centre of an arch.
        /// </summary>
        private double _segmentheighttop;
        /// <summary>
        /// Top chord width; for a basin this is the open width at zpos + height.
        /// </summary>
        private double _chordtop;

        /// <summary>
        /// Cap height cut off below the bottom chord; CalcPoints uses it to place the centre of a
        /// basin.
        /// </summary>
        private double _segmentheightbottom;
        /// <summary>
        /// Bottom chord width at zpos; zero when the arc reaches down to a single point.
        /// </summary>
        private double _chordbottom;

        /// <summary>
        /// Circle centre computed by CalcPoints. YLeftFunction, YRightFunction, ZFunctionTop and
        /// ZFunctionBottom all measure from it, so it must be current before they run.
        /// </summary>
        private ProfilePoint _pointcenter = new ProfilePoint();

        /// <summary>
        /// get boolean value segmant. 
        /// </summary>
        public bool Segment
        {
            // True only for CircleSegment; any other item type reads as false.
            get
            {
                if (_itemtype == ProfileItemTypes.CircleSegment)
                    return true;
                else
                    return false;
            }
            // Switching an arch back to a plain circle first clears the top chord through the
            // ChordTop setter, so the circle keeps only its bottom chord. The item is marked
            // modified, but no geometry is recomputed here.
            set
            {
                if (value)
                {
                    ItemType = ProfileItemTypes.CircleSegment;
                }
                else
                {
                    if (!_basin)
                    {
                        ChordTop = 0;
                    }
                    ItemType = ProfileItemTypes.Circle;
                }
                Modified = true;
                RaisePropertyChanged(() => Segment);
            }
        }

        /// <summary>
        /// get or set height of circle or segment.
        /// </summary>
        public double Height
        {
            get { return _height; }
            // Normalizes the value, then reconciles it with diameter and chords before storing it.
            // A first height on an empty item sets the diameter to twice the height, a zero height
            // collapses the shape onto one chord, and other values are clamped so the outline
            // stays on the circle. After storing, CalcSegment rederives the chords and the width
            // becomes the wider chord. For a placed item the points and the profile calculations
            // are then refreshed.
            set
            {
                // NaN is refused. Raising the change notification lets bound views read the
                // unchanged value again.
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Height);
                    return;
                }
                // The comparison and the checks below run on the value after ConvertDistance, so a
                // value that converts to the current height does nothing.
                value = ConvertDistance(value);
                if (_height != value)
                {
                    // Negative heights are ignored the same way as NaN.
                    if (value < 0)
                    {
                        RaisePropertyChanged(() => Height);
                        return;
                    }
                    // Empty item: the height becomes the radius. For example, height 0.5 gives
                    // diameter 1 and radius 0.5, a half circle.
                    if (_diameter == 0)
                    {
                        _diameter = ConvertDistance(value * 2);
                        _radius = _diameter / 2;
                    }
                    else
                    {
                        // A zero height flattens the item to its open chord. The diameter takes
                        // that chord, and the setter returns without CalcSegment or a points
                        // update.
                        if (value == 0)
                        {
                            // For a plain circle only the diameter follows the chord on the open
                            // side; the other chord is left as it is.
                            if (_itemtype == ProfileItemTypes.Circle)
                            {
                                if (_basin)
                                    _diameter = _chordtop;
                                else
                                    _diameter = _chordbottom;
                                base.Height = value;
                                return;
                            }
                            else
                            {
                                // For a segment both chords are set to the same width, which is
                                // the state the chord setters recognise as a zero-height item.
                                if (_basin)
                                {
                                    _diameter = _chordtop;
                                    _chordbottom = _diameter;
                                }
                                else
                                {
                                    _diameter = _chordbottom;
                                    _chordtop = _diameter;
                                }
                                base.Height = value;
                                return;
                            }
                        }
                        // A segment that still has equal chords, left from a zero height, now gets
                        // a real height. The open chord becomes the diameter and the opposite
                        // chord is cleared, so CalcSegment takes its single-chord branch.
                        if (_itemtype == ProfileItemTypes.CircleSegment && _chordtop == _chordbottom)
                        {
                            if (_basin)
                            {
                                _diameter = _chordtop;
                                _radius = _diameter / 2;
                                _chordbottom = 0;
                            }
                            else
                            {
                                _diameter = _chordbottom;
                                _radius = _diameter / 2;
                                _chordtop = 0;
                            }
                        }
                        // Clamp for a plain circle: the height plus the cap on the opposite side
                        // may not exceed the radius. With radius 1, a basin whose bottom cap is 0
                        // and a requested height of 1.5, the value becomes 1.
                        if (_itemtype == ProfileItemTypes.Circle)
                        {
                            if (_basin)
                            {
                                if (_segmentheightbottom + value > _radius)
                                {
                                    value = ConvertDistance(_radius - _segmentheightbottom);
                                }
                            }
                            else
                            {
                                if (_segmentheighttop + value > _radius)
                                {
                                    value = ConvertDistance(_radius - _segmentheighttop);
                                }
                            }
                        }
                        else if (_itemtype == ProfileItemTypes.CircleSegment)
                        {
                            // Clamp for a segment: the height may not exceed half the open chord,
                            // so a top chord of 2 limits the height to 1.
                            if (_basin)
                            {
                                if (value > _chordtop / 2)
                                {
                                    value = ConvertDistance(_chordtop / 2);
                                }
                            }
                            else
                            {
                                if (value > _chordbottom / 2)
                                {
                                    value = ConvertDistance(_chordbottom / 2);
                                }
                            }
                        }
                    }
                    // Stored through the base property before CalcSegment, because CalcSegment
                    // reads _height.
                    base.Height = value;

                    // Through CalcDiameterFromChords, CalcSegment may assign Height again, so this
                    // setter can be reentered with a corrected value.
                    CalcSegment();

                    _width = Math.Max(_chordtop, _chordbottom);
                    // Only items with ItemIndex above -1 mark themselves modified, recompute their
                    // points and trigger the profile update.
                    if (ItemIndex > -1)
                    {
                        Modified = true;
                        CalcPoints();
                        Profile.UpdateCalculations(true);
                    }
                }
            }
        }
        /// <summary>
        /// get or set diameter value of circle or segment.
        /// </summary>
        public double Diameter
        {
            get { return _diameter; }
            // Sets diameter and radius, then fits the height to the new size. A zero height
            // becomes the radius through the Height setter, a height above the radius is cut back
            // to it, and the chord on the open side is recomputed with CalcChord. For a basin only
            // the top chord is recomputed; for an arch the top chord is cleared and the bottom
            // chord recomputed.
            set
            {
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Diameter);
                    return;
                }
                value = ConvertDistance(value);
                if (_diameter != value)
                {
                    if (value < 0)
                    {
                        RaisePropertyChanged(() => Diameter);
                        return;
                    }
                    _diameter = value;
                    _radius = _diameter / 2;
                    // Zero height: the Height assignment runs the full Height setter, which also
                    // does the chord and points update, so the else branch is not needed here.
                    if (_height == 0)
                        Height = _diameter / 2;
                    else
                    {
                        // Assigning through Height runs its own clamping and updates before the
                        // chord is recomputed below.
                        if (_height > _diameter / 2)
                            Height = _diameter / 2;
                        if (_basin)
                        {
                            // CalcChord uses the current _height and _diameter: diameter 2 and
                            // height 0.5 give 2·sqrt(0.5·1.5) ≈ 1.732.
                            _chordtop = CalcChord();
                        }
                        else
                        {
                            _chordtop = 0;
                            _chordbottom = CalcChord();
                        }

                        _width = Math.Max(_chordtop, _chordbottom);
                        if (ItemIndex > -1)
                        {
                            Modified = true;
                            CalcPoints();
                            Profile.UpdateCalculations(true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// get radius value of circle or segmant.
        /// </summary>
        public double Radius
        {
            get { return _radius; }
        }


        /// <summary>
        /// The "Chord" property.
        /// </summary>
        public double Chord
        {
            // Single-chord view used by the UI and by CopyFrom. A plain-circle arch exposes its
            // bottom chord and every other case the top chord, so a CircleSegment arch still reads
            // and writes ChordTop here.
            get
            {
                if (_itemtype == ProfileItemTypes.Circle && !_basin)
                {
                    return _chordbottom;
                }
                return _chordtop;
            }
            set
            {
                if (_itemtype == ProfileItemTypes.Circle && !_basin)
                {
                    ChordBottom = value;
                }
                else
                {
                    ChordTop = value;
                }
            }
        }
        /// <summary>
        /// get or set value of segment chord.
        /// </summary>
        public double ChordTop
        {
            get { return _chordtop; }
            // Normalizes and stores a new top chord, then rederives the shape from it, and the
            // order of the cases matters. A zero-height item may flip orientation first, and an
            // empty item becomes a half circle of the chord's width. Equal chords collapse the
            // height, and the orientation then follows whichever chord is wider. A basin chord
            // narrower than twice the height resets diameter and height. Only in the remaining
            // cases does CalcSegmentDiameter compute the diameter from the chords.
            set
            {
                // NaN and negative values are refused. Chord is notified too because it reads the
                // same field.
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => ChordTop);
                    RaisePropertyChanged(() => Chord);
                    return;
                }
                value = ConvertDistance(value);
                if (_chordtop != value)
                {
                    if (value < 0)
                    {
                        RaisePropertyChanged(() => ChordTop);
                        RaisePropertyChanged(() => Chord);
                        return;
                    }

                    // With zero height and equal chords the item is a flat band across the circle.
                    // A narrower top chord turns it into an arch; a wider one keeps both chords
                    // equal by widening the bottom as well.
                    if (_height == 0)
                    {
                        if (_chordtop == _chordbottom)
                        {
                            if (value < _chordtop)
                            {
                                _basin = false;
                            }
                            else
                            {
                                _chordbottom = value;
                            }
                        }
                    }
                    _chordtop = value;
                    // Empty item: the chord becomes the diameter and the height its radius, so a
                    // chord of 3 gives diameter 3 and height 1.5. The Height setter then clamps
                    // and does the updates.
                    if (_height == 0 && _diameter == 0)
                    {
                        _diameter = _chordtop;
                        _radius = _diameter / 2;
                        Height = _radius;
                        return;
                    }
                    // Equal chords mean zero height, so the chord becomes the diameter. A non-zero
                    // height is reset through Height = 0, which handles the collapse; an already
                    // flat item is only refreshed.
                    if (_chordtop == _chordbottom)
                    {
                        _diameter = _chordtop;
                        _radius = _diameter / 2;
                        if(_height != 0)
                        {
                            Height = 0;
                            return;
                        }
                        Modified = true;
                        CalcPoints();
                        Profile.UpdateCalculations(true);
                        return;
                    }

                    // Orientation follows the chords: a basin whose top becomes narrower than its
                    // bottom turns into an arch, and an arch whose bottom becomes narrower turns
                    // into a basin.
                    if (_basin && _chordtop < _chordbottom)
                    {
                        _basin = false;
                    }
                    if (!_basin && _chordbottom < _chordtop)
                    {
                        _basin = true;
                    }

                    // chord topwidth is very small, create a new height
                    if (_basin && _chordtop < _height * 2)
                    {
                        // Example: height 0.6 with a new top chord of 1 gives diameter 1 and
                        // height 0.5, the half circle of that chord.
                        _diameter = _chordtop;
                        _radius = _diameter / 2;
                        Height = _radius;
                        return;
                    }

                    // In every other case the diameter comes from the chords and the current
                    // height.
                    CalcSegmentDiameter();

                    _width = Math.Max(_chordtop, _chordbottom);
                    if (ItemIndex > -1)
                    {
                        Modified = true;
                        CalcPoints();
                        Profile.UpdateCalculations(true);
                    }
                }
            }
        }
        /// <summary>
        /// get or set value of segment chord.
        /// </summary>
        public double ChordBottom
        {
            get { return _chordbottom; }
            // Mirror of ChordTop for the bottom chord. The zero-height band turns into a basin
            // when the bottom becomes narrower, and the orientation follows the wider chord. An
            // arch whose bottom chord is narrower than twice its height becomes the half circle of
            // that chord.
            set
            {
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => ChordBottom);
                    RaisePropertyChanged(() => Chord);
                    return;
                }
                value = ConvertDistance(value);
                if (_chordbottom != value)
                {
                    if (value < 0)
                    {
                        RaisePropertyChanged(() => ChordBottom);
                        RaisePropertyChanged(() => Chord);
                        return;
                    }
                    if (_height == 0)
                    {
                        if (_chordtop == _chordbottom)
                        {
                            if (value < _chordbottom)
                            {
                                _basin = true;
                            }
                            else
                            {
                                _chordtop = value;
                            }
                        }
                    }
                    _chordbottom = value;
                    // Empty item: as in ChordTop, the chord becomes the diameter and the height
                    // its radius, and the Height setter does the rest.
                    if (_height == 0 && _diameter == 0)
                    {
                        _diameter = _chordbottom;
                        _radius = _diameter / 2;
                        Height = _radius;
                        return;
                    }
                    if (_chordtop == _chordbottom)
                    {
                        _diameter = _chordbottom;
                        _radius = _diameter / 2;
                        if (_height != 0)
                        {
                            Height = 0;
                            return;
                        }
                        Modified = true;
                        CalcPoints();
                        Profile.UpdateCalculations(true);
                        return;
                    }

                    if (_basin && _chordtop < _chordbottom)
                    {
                        _basin = false;
                    }
                    if (!_basin && _chordbottom < _chordtop)
                    {
                        _basin = true;
                    }

                    // chord bottomwidth is very small, create a new height
                    if (!_basin && _chordbottom < _height * 2)
                    {
                        // Example: an arch of height 2 with a new bottom chord of 3 gets diameter
                        // 3 and height 1.5.
                        _diameter = _chordbottom;
                        _radius = _diameter / 2;
                        Height = _radius;
                        return;
                    }

                    CalcSegmentDiameter();

                    _width = Math.Max(_chordtop, _chordbottom);
                    if (ItemIndex > -1)
                    {
                        Modified = true;
                        CalcPoints();
                        Profile.UpdateCalculations(true);
                    }
                }
            }
        }
        /// <summary>
        /// Changing Basin moves the outline points; for a plain circle the chords and segment
        /// heights are also re-derived on the new side.
        /// </summary>
        public bool Basin
        {
            get { return _basin; }
            set
            {
                if (_basin != value)
                {
                    _basin = value;
                    if (_itemtype == ProfileItemTypes.Circle)
                    {
                        CalcSegment();
                        // The width follows the rederived chord, which now lies on the other side.
                        // A CircleSegment keeps its chords, and only its centre and corners move.
                        _width = Math.Max(_chordtop, _chordbottom);
                    }
                    // For items with ItemIndex at -1 the points are not recomputed here, so they
                    // keep their previous values.
                    if (ItemIndex > -1)
                    {
                        Modified = true;
                        CalcPoints();
                        Profile.UpdateCalculations(true);
                    }
                }
            }
        }

        /// <summary>
        /// get top width
        /// </summary>
        public double WidthTop
        {
            // Returns NaN regardless of state, so no top width is reported for this shape.
            get { return double.NaN; }
        }

        /// <summary>
        /// create instance class <see cref="ProfileItemCircle"/>.
        /// </summary>
        /// <param name="profile">reference <see cref="ProfileModel"/>.</param>
        public ProfileItemCircle(ProfileModel profile)
            : base(profile)
        {
            // Clear sets the Circle defaults: zero sizes, basin orientation.
            Clear();
        }

        /// <summary>
        /// create instance class <see cref="ProfileItemCircle"/>.
        /// </summary>
        /// <param name="profile">reference <see cref="ProfileModel"/>.</param>
        public ProfileItemCircle(ProfileModel profile, XElement xroot, ProfileItemTypes itemtype)
            : base(profile)
        {
            // Clear runs first, so any element missing from the XML keeps the defaults.
            // OpenItemXml then overwrites what it finds and computes the points.
            Clear();
            OpenItemXml(xroot, itemtype);
        }

        /// <summary>
        /// clear item.
        /// </summary>
        internal override void Clear()
        {
            // Resets the base state, then the circle fields. The segment heights are left as they
            // were.
            base.Clear();
            _itemtype = ProfileItemTypes.Circle;
            _diameter = 0;
            _radius = 0;
            _chordtop = 0;
            _chordbottom = 0;
            _basin = true;
        }


        #region calcs segmant circle

        /// <summary>
        /// Rederives the dependent values from the current height, diameter and chords, by item
        /// type and orientation. A plain circle gets its open chord from CalcChord and that chord's
        /// cap from CalcSegmentHeight, with the opposite chord zeroed. A segment with one chord
        /// gets its diameter from that chord and the height; with two chords,
        /// CalcDiameterFromChords decides. Any exception resets all sizes to zero.
        /// </summary>
        private void CalcSegment()
        {
            try
            {
                switch (_itemtype)
                {
                    case ProfileItemTypes.Circle:
                        if (_basin)
                        {
                            //top
                            _chordtop = CalcChord();
                            // Example: diameter 2 and height 0.5 give a chord of ≈1.732 and a cap
                            // of 1 - sqrt(1 - 0.75) = 0.5. The cap equals the height because the
                            // basin is the minor segment below that chord.
                            _segmentheighttop = CalcSegmentHeight(_chordtop);

                            _chordbottom = 0;
                            _segmentheightbottom = 0;
                        }
                        else
                        {
                            //bottom
                            _chordbottom = CalcChord();
                            _segmentheightbottom = CalcSegmentHeight(_chordbottom);

                            _chordtop = 0;
                            _segmentheighttop = 0;
                        }
                        break;
                    case ProfileItemTypes.CircleSegment:
                        if (_basin)
                        {
                            // Single top chord: the diameter is h + c²/(4h), so height 0.5 and
                            // chord 1.732 give diameter 2.
                            if(_chordbottom == 0)
                            {
                                _diameter = CalcChordDiameter(_chordtop);
                                _radius = _diameter / 2;
                                _segmentheighttop = CalcSegmentHeight(_chordtop);

                                _chordbottom = 0;
                                _segmentheightbottom = 0;
                            }
                            else
                            {
                                // Two chords: CalcDiameterFromChords may also change Height.
                                CalcDiameterFromChords(_chordtop, _chordbottom);
                            }
                        }
                        else
                        {
                            if(_chordtop == 0)
                            {
                                _diameter = CalcChordDiameter(_chordbottom);
                                _radius = _diameter / 2;
                                _segmentheightbottom = CalcSegmentHeight(_chordbottom);

                                _chordtop = 0;
                                _segmentheighttop = 0;
                            }
                            else if(_chordtop == _chordbottom)
                            {
                                // Equal chords on an arch: the chord is taken as the diameter and
                                // both caps become the radius.
                                _diameter = _chordtop;
                                _radius = _diameter / 2;
                                _segmentheighttop = _radius;
                                _segmentheightbottom = _radius;
                            }
                            else
                            {
                                CalcDiameterFromChords(_chordtop, _chordbottom);
                            }
                        }
                        break;
                }
            }
            catch
            {
                // Any exception from these calculations, or from the Height assignments they make,
                // leaves the item with all sizes zero.
                _diameter = 0;
                _radius = 0;
                _chordtop = 0;
                _segmentheighttop = 0;
                _chordbottom = 0;
                _segmentheightbottom = 0;
            }
        }

        /// <summary>
        /// Used by the chord setters and acts only on CircleSegment, leaving a plain circle
        /// untouched. It follows the same single-chord and two-chord rules as CalcSegment. It adds
        /// a zero-height case in which both chords are set to the current diameter and both caps to
        /// the radius, a flat band at the circle's widest line.
        /// </summary>
        private void CalcSegmentDiameter()
        {
            try
            {
                if (_itemtype == ProfileItemTypes.CircleSegment)
                {
                    if (_basin)
                    {
                        if (_chordbottom == 0)
                        {
                            _diameter = CalcChordDiameter(_chordtop);
                            _radius = _diameter / 2;
                            _segmentheighttop = CalcSegmentHeight(_chordtop);

                            _chordbottom = 0;
                            _segmentheightbottom = 0;
                        }
                        else
                        {
                            if (_height == 0)
                            {
                                _chordtop = _diameter; 
                                _chordbottom = _diameter;
                                _segmentheighttop = _radius;
                                _segmentheightbottom = _radius;
                            }
                            else
                            {
                                CalcDiameterFromChords(_chordtop, _chordbottom);
                            }
                        }
                    }
                    else
                    {
                        if(_chordtop == 0)
                        {
                            _diameter = CalcChordDiameter(_chordbottom);
                            _radius = _diameter / 2;
                            _segmentheightbottom = CalcSegmentHeight(_chordbottom);

                            _chordtop = 0;
                            _segmentheighttop = 0;
                        }
                        else
                        {
                            if (_height == 0)
                            {
                                _chordtop = _diameter;
                                _chordbottom = _diameter;
                                _segmentheighttop = _radius;
                                _segmentheightbottom = _radius;
                            }
                            else
                            {
                                CalcDiameterFromChords(_chordtop, _chordbottom);
                            }
                        }
                    }
                }
            }

            catch
            {
                _diameter = 0;
                _radius = 0;
                _chordtop = 0;
                _segmentheighttop = 0;
                _chordbottom = 0;
                _segmentheightbottom = 0;
            }
        }

        /// <summary>
        /// Chord at a distance of height from the circle's end: 2·sqrt(h·d - h²), the same as
        /// 2·sqrt(2rh - h²). Diameter 2 with height 0.5 gives about 1.732, and a height equal to
        /// the radius gives a chord equal to the diameter.
        /// </summary>
        private double CalcChord()
        {
            return ConvertDistance(2 * Math.Sqrt(2 * _height * _diameter / 2 - Math.Pow(_height, 2)));
        }

        /// <summary>
        /// Cap height of a chord, r - sqrt(r² - c²/4). Chord 0 gives 0 and a chord equal to the
        /// diameter gives the radius; diameter 2 with chord 1.732 gives 0.5.
        /// </summary>
        private double CalcSegmentHeight(double chord)
        {
            return ConvertDistance(_diameter / 2 - 0.5 * Math.Sqrt(4 * Math.Pow(_diameter / 2, 2) - Math.Pow(chord, 2)));
        }

        /// <summary>
        /// Diameter from the height and one chord, (h² + c²/4) / h: height 0.5 and chord 1.732 give
        /// (0.25 + 0.75) / 0.5 = 2.
        /// </summary>
        private double CalcChordDiameter(double chord)
        {
            return (Math.Pow(_height, 2) + Math.Pow(chord, 2) / 4) / _height;
        }

        /// <summary>
        /// Works out the circle for two parallel chords that lie the height apart. It first tests
        /// whether, with the current radius, the narrower chord lies less than the height from the
        /// centre. If so, the wider chord is taken as the diameter and the height is cut to that
        /// distance through the Height setter. Otherwise the radius is computed from the two half
        /// chords and the height, and the same test is repeated with it. If that test fails too,
        /// the diameter is set from the new radius and both caps are recomputed.
        /// </summary>
        private void CalcDiameterFromChords(double chord1, double chord2)
        {
            double c1, c2;
            c1 = Math.Max(chord1, chord2);
            c2 = Math.Min(chord1, chord2);
            double a = c1 / 2;
            double b = c2 / 2;
            // Distance from the centre to the narrower chord for the current radius. It is NaN
            // when the half chord exceeds the radius, and NaN fails both comparisons, so the else
            // branch runs.
            double _calcheight = Math.Sqrt(Math.Pow(_radius, 2) - Math.Pow(b, 2));
            if (_calcheight > 0 && _calcheight < _height)
            {
                _diameter = c1;
                _radius = _diameter / 2;
                Height = _calcheight;
            }
            else
            {
                //radius from chords formula
                _radius = Math.Abs(Math.Sqrt(Math.Pow(_height, 4) + 2 * Math.Pow(_height, 2) * Math.Pow(a, 2) + 2 * Math.Pow(_height, 2) * Math.Pow(b, 2) + Math.Pow(a, 4) - 2 * Math.Pow(a, 2) * Math.Pow(b, 2) + Math.Pow(b, 4)) / (2 * _height));
                //height check
                _calcheight = Math.Sqrt(Math.Pow(_radius, 2) - Math.Pow(b, 2));
                // The radius above solves r² = a² + d1² = b² + (d1 + h)² for two chords on the
                // same side of the centre. Example: half chords 4 and 3 with height 1 give sqrt(1
                // + 32 + 18 + 256 - 288 + 81) / 2 = 5. The narrower chord then lies sqrt(25 - 9) =
                // 4 from the centre, which is not under 1, so the diameter becomes 10.
                if (_calcheight < _height)
                {
                    _diameter = c1;
                    _radius = _diameter / 2;
                    Height = _calcheight;
                }
                else
                {
                    // The diameter goes through ConvertDistance and the radius is taken from it
                    // again, so the two stay consistent.
                    _diameter = ConvertDistance(_radius * 2);
                    _radius = _diameter / 2;

                    _segmentheighttop = CalcSegmentHeight(_chordtop);
                    _segmentheightbottom = CalcSegmentHeight(_chordbottom);
                }
            }
        }

        #endregion

        #region functions

        /// <summary>
        /// calculate item fixed points.
        /// </summary>
        internal override void CalcPoints()
        {
            // The radius is resynced first because the centre and all four corners below depend on
            // it.
            _radius = _diameter / 2;
            if (Basin)
            {
                // Basin: the circle's lowest point lies the bottom cap below zpos, so the centre
                // is at zpos - cap + r. With zpos 0, diameter 2 and no bottom chord the centre is
                // (ypos, 1). A zero height puts the centre at the anchor point.
                if (_height > 0)
                    _pointcenter = new ProfilePoint(_ypos, _zpos - _segmentheightbottom + _radius);
                else
                    _pointcenter = new ProfilePoint(_ypos, _zpos);
                // The corners are placed after the centre because YLeftFunction and YRightFunction
                // read it. In the example, height 0.5 puts the top corners at ypos ∓ 0.866 and
                // both bottom corners at ypos, where the arc reaches its lowest point.
                _pointlefttop = new ProfilePoint(YLeftFunction(_zpos + _height), _zpos + _height);
                _pointrighttop = new ProfilePoint(YRightFunction(_zpos + _height), _zpos + _height);
                _pointleftbottom = new ProfilePoint(YLeftFunction(_zpos), _zpos);
                _pointrightbottom = new ProfilePoint(YRightFunction(_zpos), _zpos);
            }
            else
            {
                // Arch: the top of the circle lies the top cap above zpos + height, so the centre
                // is that point minus the radius.
                if (_height > 0)
                    _pointcenter = new ProfilePoint(_ypos, _zpos + _height + _segmentheighttop - _radius);
                else
                    _pointcenter = new ProfilePoint(_ypos, _zpos);
                _pointlefttop = new ProfilePoint(YLeftFunction(_zpos + _height), _zpos + _height);
                _pointrighttop = new ProfilePoint(YRightFunction(_zpos + _height), _zpos + _height);
                _pointleftbottom = new ProfilePoint(YLeftFunction(_zpos), _zpos);
                _pointrightbottom = new ProfilePoint(YRightFunction(_zpos), _zpos);
            }
        }

        /// <summary>
        /// calculate surface area.
        /// </summary>
        /// <param name="zpos">height</param>
        /// <returns></returns>
        internal override double CalcArea(double zpos, bool full)
        {
            // Unless a full area is requested, an arch that closes to a point at the top
            // contributes nothing when it is not the profile's top item.
            if (!full && !_basin &&
                ValueHelper.DoubleEqual(_chordtop, 0) && ItemIndex != Profile.ProfileList.ProfileItemTop.ItemIndex)
                return 0;
            double height;
            // The level is clipped to the item's top; below it, the partial height is zpos -
            // _zpos.
            if (zpos < _zpos + _height)
            {
                height = zpos - _zpos;
            }
            else
            {
                height = _height;
            }
            double result;
            // Areas use the circular segment formula r²/2·(θ - sin θ) with θ = 2·asin(c/d), and
            // asin caps θ at π, so each term is at most a half circle. On diameter 2, chord 2
            // gives π/2, and chord 1.732 gives θ = 2π/3 and an area of about 0.614.
            if (_basin)
            {
                if (ValueHelper.DoubleEqual(height, 0))
                {
                    result = 0;
                }
                else if (ValueHelper.DoubleEqual(height, _height))
                {
                    // Full basin: the segment under the top chord minus the segment under the
                    // bottom chord, which leaves the band between them.
                    double angle = 2 * Math.Asin(_chordtop / _diameter);
                    result = Math.Pow(_radius, 2) / 2 * (angle - Math.Sin(angle));
                    if (_chordbottom > 0)
                    {
                        angle = 2 * Math.Asin(_chordbottom / _diameter);
                        result -= Math.Pow(_radius, 2) / 2 * (angle - Math.Sin(angle));
                    }
                }
                else
                {
                    // Partial basin: the chord at the level is the width of the arc at that
                    // height.
                    double chord = YRightFunction(_zpos + height) - YLeftFunction(_zpos + height);
                    double angle = 2 * Math.Asin(chord / _diameter);
                    result = Math.Pow(_radius, 2) / 2 * (angle - Math.Sin(angle));
                    if (_chordbottom > 0)
                    {
                        angle = 2 * Math.Asin(_chordbottom / _diameter);
                        result -= Math.Pow(_radius, 2) / 2 * (angle - Math.Sin(angle));
                    }
                }
            }
            else
            {
                if (ValueHelper.DoubleEqual(height, 0))
                {
                    result = 0;
                }
                else if (ValueHelper.DoubleEqual(height, _height))
                {
                    // Full arch: the segment above the bottom chord minus the cap above the top
                    // chord.
                    double angle = 2 * Math.Asin(_chordbottom / _diameter);
                    result = Math.Pow(_radius, 2) / 2 * (angle - Math.Sin(angle));
                    if (_chordtop > 0)
                    {
                        angle = 2 * Math.Asin(_chordtop / _diameter);
                        result -= Math.Pow(_radius, 2) / 2 * (angle - Math.Sin(angle));
                    }
                }
                else
                {
                    // Partial arch: the segment above the bottom chord minus the segment above the
                    // level chord, which leaves the band from the bottom up to the level.
                    double angle = 2 * Math.Asin(_chordbottom / _diameter);
                    result = Math.Pow(_radius, 2) / 2 * (angle - Math.Sin(angle));
                    double chord = YRightFunction(_zpos + height) - YLeftFunction(_zpos + height);
                    angle = 2 * Math.Asin(chord / _diameter);
                    result -= Math.Pow(_radius, 2) / 2 * (angle - Math.Sin(angle));
                }
            }
            return result;
        }

        /// <summary>
        /// calculate perimeter.
        /// </summary>
        /// <param name="zpos">height</param>
        /// <returns></returns>
        internal override double CalcPerimeter(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // The arc length follows the same cases as CalcArea, with r·θ in place of the segment
            // area; diameter 2 and chord 2 give θ = π and a length of π.
            double height;
            if (zpos < _zpos + _height)
            {
                height = zpos - _zpos;
            }
            else
            {
                height = _height;
            }
            double result;
            if (_basin)
            {
                if (ValueHelper.DoubleEqual(height, 0))
                {
                    result = 0;
                }
                else if (ValueHelper.DoubleEqual(height, _height))
                {
                    double angle = 2 * Math.Asin(_chordtop / _diameter);
                    result = _radius * angle;
                    if (_chordbottom > 0)
                    {
                        angle = 2 * Math.Asin(_chordbottom / _diameter);
                        result -= _radius * angle;
                    }
                }
                else
                {
                    double chord = YRightFunction(_zpos + height) - YLeftFunction(_zpos + height);
                    double angle = 2 * Math.Asin(chord / _diameter);
                    result = _radius * angle;
                    if (_chordbottom > 0)
                    {
                        angle = 2 * Math.Asin(_chordbottom / _diameter);
                        result -= _radius * angle;
                    }
                }
            }
            else
            {
                if (ValueHelper.DoubleEqual(height, 0))
                {
                    result = 0;
                }
                else if (ValueHelper.DoubleEqual(height, _height))
                {
                    double angle = 2 * Math.Asin(_chordbottom / _diameter);
                    result = _radius * angle;
                    if (_chordtop > 0)
                    {
                        angle = 2 * Math.Asin(_chordtop / _diameter);
                        result -= _radius * angle;
                    }
                }
                else
                {
                    double angle = 2 * Math.Asin(_chordbottom / _diameter);
                    result = _radius * angle;
                    double chord = YRightFunction(_zpos + height) - YLeftFunction(_zpos + height);
                    angle = 2 * Math.Asin(chord / _diameter);
                    result -= _radius * angle;
                }
            }
            // With no bottom change points the bottom chord is added as a flat floor. Otherwise
            // only the horizontal runs from the bottom corners to the given points are added.
            if (double.IsNaN(pointleft.Y) && double.IsNaN(pointright.Y))
                result += _chordbottom;
            else
            {
                result += Math.Abs(pointleft.Y - _pointleftbottom.Y);
                result += Math.Abs(pointright.Y - _pointrightbottom.Y);
            }
            return result;
        }

        /// <summary>
        /// Roughness-weighted variant. For each side, RoughnessHelper.RoughnessWidthCircle returns
        /// a value and, through roughleft and roughright, the Y range it applies to. That range
        /// becomes a chord between points on ZFunctionTop and then an arc length r·θ. The bottom
        /// part comes from RoughnessHelper.RoughnessWidth, either across the whole bottom chord or
        /// between the bottom corners and the given points. NaN results are skipped.
        /// </summary>
        internal override double CalcPerimeter(double zpos, int index, ProfilePoint pointleft, ProfilePoint pointright)
        {
            double result = 0;
            double height;
            if (zpos < _zpos + _height)
            {
                height = zpos - _zpos;
            }
            else
            {
                height = _height;
            }
            double roughness;
            // Arc parts are added only for a positive height at the level; the bottom part further
            // down is added in every case.
            if (height > 0)
            {
                double roughleft, roughright;
                if (ValueHelper.DoubleEqual(height, 0))
                {
                    result += 0;
                }
                else if (_basin)
                {
                    //BASIN LEFT
                    roughness = RoughnessHelper.RoughnessWidthCircle(Profile, index, _pointlefttop, _pointleftbottom, zpos, this, true, out roughleft, out roughright);
                    // A NaN or zero roughness adds no arc length for this side.
                    if (!double.IsNaN(roughness) && roughness != 0)
                    {
                        double z1 = ZFunctionTop(roughleft);
                        double z2 = ZFunctionTop(roughright);
                        double chord = ProfileEquations.LineSegment(new ProfilePoint(roughleft, z1), new ProfilePoint(roughright, z2));
                        double angle = 2 * Math.Asin(chord / _diameter);
                        result += _radius * angle;
                    }
                }
                else
                {
                    // For an arch the corners are passed in the reverse order of the basin call.
                    roughness = RoughnessHelper.RoughnessWidthCircle(Profile, index, _pointleftbottom, _pointlefttop, zpos, this, true, out roughleft, out roughright);
                    if (!double.IsNaN(roughness) && roughness != 0)
                    {
                        double z1 = ZFunctionTop(roughleft);
                        double z2 = ZFunctionTop(roughright);
                        double chord = ProfileEquations.LineSegment(new ProfilePoint(roughleft, z1), new ProfilePoint(roughright, z2));
                        double angle = 2 * Math.Asin(chord / _diameter);
                        result += _radius * angle;
                    }
                }
                if (ValueHelper.DoubleEqual(height, 0))
                {
                    result += 0;
                }
                else if (_basin)
                {
                    //BASIN RIGHT
                    roughness = RoughnessHelper.RoughnessWidthCircle(Profile, index, _pointrightbottom, _pointrighttop, zpos, this, false, out roughleft, out roughright);
                    if (!double.IsNaN(roughness) && roughness != 0)
                    {
                        double z1 = ZFunctionTop(roughleft);
                        double z2 = ZFunctionTop(roughright);
                        double chord = ProfileEquations.LineSegment(new ProfilePoint(roughleft, z1), new ProfilePoint(roughright, z2));
                        double angle = 2 * Math.Asin(chord / _diameter);
                        result += _radius * angle;
                    }
                }
                else
                {
                    roughness = RoughnessHelper.RoughnessWidthCircle(Profile, index, _pointrighttop, _pointrightbottom, zpos, this, false, out roughleft, out roughright);
                    if (!double.IsNaN(roughness) && roughness != 0)
                    {
                        double z1 = ZFunctionTop(roughleft);
                        double z2 = ZFunctionTop(roughright);
                        double chord = ProfileEquations.LineSegment(new ProfilePoint(roughleft, z1), new ProfilePoint(roughright, z2));
                        double angle = 2 * Math.Asin(chord / _diameter);
                        result += _radius * angle;
                    }
                }

            }

            if (double.IsNaN(pointleft.Y) && double.IsNaN(pointright.Y))
            {
                roughness = RoughnessHelper.RoughnessWidth(Profile, index, _pointleftbottom.Y, _pointrightbottom.Y, false);
                if (!double.IsNaN(roughness))
                    result += roughness;
            }
            else
            {
                roughness = RoughnessHelper.RoughnessWidth(Profile, index, _pointleftbottom.Y, pointleft.Y, false);
                if (!double.IsNaN(roughness))
                    result += roughness;
                roughness = RoughnessHelper.RoughnessWidth(Profile, index, pointright.Y, _pointrightbottom.Y, false);
                if (!double.IsNaN(roughness))
                    result += roughness;
            }
            return result;
        }

        /// <summary>
        /// Calculate left surface radar.
        /// </summary>
        /// <param name="zpos">height</param>
        /// <returns></returns>
        internal override double RadarLeft(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // Returns NaN when CheckZPos rejects the level; otherwise the Y of the left arc at
            // that z.
            if (!CheckZPos(zpos))
            {
                return double.NaN;
            }
            return YLeftFunction(zpos);
        }

        /// <summary>
        /// Calculate right surface radar.
        /// </summary>
        /// <param name="zpos">height</param>
        /// <returns></returns>
        internal override double RadarRight(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // Same as RadarLeft for the right arc.
            if (!CheckZPos(zpos))
            {
                return double.NaN;
            }
            return YRightFunction(zpos);
        }

        /// <summary>
        /// calculate left bottom surface for proposed bottom line.
        /// </summary>
        /// <param name="ypos">surface width</param>
        /// <param name="pointleft">point change bottom left (y)</param>
        /// <param name="pointright">point change bottom right (y)</param>
        /// <returns></returns>
        internal override double CalcRadarBottom(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // Returns the Z of the item's lower outline at a given Y, or NaN when Y is not under
            // this item. Corner Y values return their corner Z directly. For a basin, the arcs
            // between the top and bottom corners use ZFunctionBottom. The flat bottom runs between
            // the bottom corners, or between each bottom corner and its change point when those
            // are set.
            if (ValueHelper.DoubleEqual(ypos, _pointleftbottom.Y)) return _pointleftbottom.Z;
            if (ValueHelper.DoubleEqual(ypos, _pointrightbottom.Y)) return _pointrightbottom.Z;
            if (_basin)
            {
                if (ValueHelper.DoubleEqual(ypos, _pointlefttop.Y)) return _pointlefttop.Z;
                // Both top corners lie at zpos + height, so the left top Z serves for the right
                // one as well.
                if (ValueHelper.DoubleEqual(ypos, _pointrighttop.Y)) return _pointlefttop.Z;
                if (ypos > _pointlefttop.Y && ypos < _pointleftbottom.Y)
                    return ZFunctionBottom(ypos);
                if (ypos > _pointrightbottom.Y && ypos < _pointrighttop.Y)
                    return ZFunctionBottom(ypos);
                // A NaN pointleft means there are no change points, and the whole bottom chord is
                // flat at zpos.
                if (double.IsNaN(pointleft.Y))
                {
                    if (ypos > _pointleftbottom.Y && ypos < _pointrightbottom.Y)
                        return _pointleftbottom.Z;
                }
                else
                {
                    if (ValueHelper.DoubleEqual(ypos, pointleft.Y)) return _pointleftbottom.Z;
                    if (ValueHelper.DoubleEqual(ypos, pointright.Y)) return _pointrightbottom.Z;
                    if (ypos > _pointleftbottom.Y && ypos < pointleft.Y)
                        return _pointleftbottom.Z;
                    if (ypos < _pointrightbottom.Y && ypos > pointright.Y)
                        return _pointrightbottom.Z;
                }
            }
            else
            {
                // An arch has no lower arc; its lower outline is the flat bottom chord only.
                if (double.IsNaN(pointleft.Y))
                {
                    if (ypos > _pointleftbottom.Y && ypos < _pointrightbottom.Y)
                        return _pointleftbottom.Z;
                }
                else
                {
                    if (ValueHelper.DoubleEqual(ypos, pointleft.Y)) return _pointleftbottom.Z;
                    if (ValueHelper.DoubleEqual(ypos, pointright.Y)) return _pointrightbottom.Z;
                    if (ypos > _pointleftbottom.Y && ypos < pointleft.Y)
                        return _pointleftbottom.Z;
                    if (ypos < _pointrightbottom.Y && ypos > pointright.Y)
                        return _pointrightbottom.Z;
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// calculate left top surface for proposed top line.
        /// </summary>
        /// <param name="ypos">surface width</param>
        /// <param name="pointleft">point change top left (y)</param>
        /// <param name="pointright">point change top right (y)</param>
        /// <returns></returns>
        internal override double RadarTop(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // Counterpart of CalcRadarBottom for the upper outline. An arch's arcs use
            // ZFunctionTop, and in both orientations the top is flat between the top corners and
            // the given change points.
            if (!_basin)
            {
                if (ValueHelper.DoubleEqual(ypos, _pointlefttop.Y)) return _pointlefttop.Z;
                if (ValueHelper.DoubleEqual(ypos, _pointrighttop.Y)) return _pointrighttop.Z;
                if (ValueHelper.DoubleEqual(ypos, _pointleftbottom.Y)) return _pointleftbottom.Z;
                if (ValueHelper.DoubleEqual(ypos, _pointrightbottom.Y)) return _pointrightbottom.Z;
                if (ypos > _pointleftbottom.Y && ypos < _pointlefttop.Y)
                    return ZFunctionTop(ypos);
                if (ypos > _pointrighttop.Y && ypos < _pointrightbottom.Y)
                    return ZFunctionTop(ypos);
            }
            if (ValueHelper.DoubleEqual(ypos, pointleft.Y)) return _pointlefttop.Z;
            if (ValueHelper.DoubleEqual(ypos, pointright.Y)) return _pointrighttop.Z;
            if (ypos > _pointlefttop.Y && ypos < pointleft.Y)
                return _pointlefttop.Z;
            if (ypos < pointright.Y && ypos > _pointrighttop.Y)
                return _pointrighttop.Z;
            return double.NaN;
        }

        /// <summary>
        /// Variant without change points, where positive infinity stands for no upper outline at
        /// that Y. It is returned for every basin and for positions off the arch.
        /// </summary>
        internal double RadarTop(double ypos)
        {
            if (!_basin)
            {
                // An arch closed to one point at the top, with both top corners on the same Y,
                // also returns infinity at that point rather than the apex Z.
                if (ValueHelper.DoubleEqual(_pointlefttop.Y, _pointrighttop.Y) && ValueHelper.DoubleEqual(ypos, _pointlefttop.Y))
                {
                    return double.PositiveInfinity;
                }
                if (ValueHelper.DoubleEqual(ypos, _pointlefttop.Y)) return _pointlefttop.Z;
                if (ValueHelper.DoubleEqual(ypos, _pointrighttop.Y)) return _pointrighttop.Z;
                if (ValueHelper.DoubleEqual(ypos, _pointleftbottom.Y)) return _pointleftbottom.Z;
                if (ValueHelper.DoubleEqual(ypos, _pointrightbottom.Y)) return _pointrightbottom.Z;
                if (ypos > _pointleftbottom.Y && ypos < _pointlefttop.Y)
                    return ZFunctionTop(ypos);
                if (ypos > _pointrighttop.Y && ypos < _pointrightbottom.Y)
                    return ZFunctionTop(ypos);
            }
            return double.PositiveInfinity;
        }

        /// <summary>
        /// calculate surface for segment and half chord.
        /// </summary>
        /// <param name="chord">chord</param>
        /// <returns></returns>
        public double CalcSegmentArea(double chord)
        {
            // A zero chord short-circuits to 0; otherwise this is the same segment formula as
            // CalcArea, so chord 2 on diameter 2 gives π/2.
            if (ValueHelper.DoubleEqual(chord, 0)) return 0;
            double angle = 2 * Math.Asin(chord / _diameter);
            return Math.Pow(_radius, 2) / 2 * (angle - Math.Sin(angle));
        }

        public double CalcSegmentPerimeter(double chord)
        {
            // Arc length r·θ for the chord; chord 0 gives 0, and chord 2 on diameter 2 gives π.
            if (ValueHelper.DoubleEqual(chord, 0)) return 0;
            double angle = 2 * Math.Asin(chord / _diameter);
            return _radius * angle;
        }

        /// <summary>
        /// calculate z diameter.
        /// </summary>
        /// <param name="y">diameter value</param>
        /// <returns>z height</returns>
        public double ZFunctionBottom(double y)
        {
            //point position center circle
            if (ValueHelper.DoubleEqual(_pointcenter.Y - _radius, y) ||
                    ValueHelper.DoubleEqual(_pointcenter.Y + _radius, y))
                return _pointcenter.Z;
            // Z on the lower half of the circle: the two side points at centre height return the
            // centre Z, and the point under the centre returns Z - r. In between the result is Z -
            // sqrt(r² - (y - cY)²); centre (0,1), r 1 and y 0.6 give 1 - 0.8 = 0.2. Outside the
            // circle the result is NaN, and a NaN from the root falls back to the centre Z.
            if (ValueHelper.DoubleEqual(_pointcenter.Y, y))
                return _pointcenter.Z - _radius;
            if ((_pointcenter.Y - _radius < y) &&
                (_pointcenter.Y + _radius > y))
            {
                double result = _pointcenter.Z - Math.Sqrt(Math.Pow(_radius, 2) - Math.Pow(y - _pointcenter.Y, 2));
                if (double.IsNaN(result)) return _pointcenter.Z;
                return result;
            }
            else
                return double.NaN;
        }

        /// <summary>
        /// calculate z diameter.
        /// </summary>
        /// <param name="y">diameter value</param>
        /// <returns>z height</returns>
        public double ZFunctionTop(double y)
        {
            //point position center circle
            if (ValueHelper.DoubleEqual(_pointcenter.Y - _radius, y) ||
                    ValueHelper.DoubleEqual(_pointcenter.Y + _radius, y))
                return _pointcenter.Z;
            // Upper-half counterpart of ZFunctionBottom: the centre Z plus the root, with the top
            // point at Z + r.
            if (ValueHelper.DoubleEqual(_pointcenter.Y, y))
                return _pointcenter.Z + _radius;
            if ((_pointcenter.Y - _radius < y) &&
                (_pointcenter.Y + _radius > y))
            {
                double result = _pointcenter.Z + Math.Sqrt(Math.Pow(_radius, 2) - Math.Pow(y - _pointcenter.Y, 2));
                if (double.IsNaN(result)) return _pointcenter.Z;
                return result;
            }
            else
                return double.NaN;
        }

        /// <summary>
        /// calcualte left Y diameter.
        /// </summary>
        /// <param name="z">diameter value</param>
        /// <returns>Y width value</returns>
        public double YLeftFunction(double z)
        {
            // Y on the left half at height z: the top and bottom points return the centre Y, and
            // the centre height returns Y - r. In between the result is Y - sqrt(r² - (z - cZ)²);
            // centre (0,1), r 1 and z 0.5 give about -0.866. Outside the circle's height range the
            // result is NaN.
            if (ValueHelper.DoubleEqual(_pointcenter.Z - _radius, z) ||
                    ValueHelper.DoubleEqual(_pointcenter.Z + _radius, z))
                return _pointcenter.Y;
            if (ValueHelper.DoubleEqual(_pointcenter.Z, z))
                return _pointcenter.Y - _radius;
            if ((_pointcenter.Z - _radius < z) &&
                (_pointcenter.Z + _radius > z))
            {
                double result = _pointcenter.Y - Math.Sqrt(Math.Pow(_radius, 2) - Math.Pow(z - _pointcenter.Z, 2));
                if (double.IsNaN(result)) return _pointcenter.Y;
                return result;
            }
            else
                return double.NaN;
        }

        /// <summary>
        /// calcualte right Y diameter.
        /// </summary>
        /// <param name="z">diameter value</param>
        /// <returns>Y width</returns>
        public double YRightFunction(double z)
        {
            // Right-half counterpart of YLeftFunction, adding the root to the centre Y.
            if (ValueHelper.DoubleEqual(_pointcenter.Z - _radius, z) ||
                    ValueHelper.DoubleEqual(_pointcenter.Z + _radius, z))
                return _pointcenter.Y;
            if (ValueHelper.DoubleEqual(_pointcenter.Z, z))
                return _pointcenter.Y + _radius;
            if ((_pointcenter.Z - _radius < z) &&
                (_pointcenter.Z + _radius > z))
            {
                double result = _pointcenter.Y + Math.Sqrt(Math.Pow(_radius, 2) - Math.Pow(z - _pointcenter.Z, 2));
                if (double.IsNaN(result)) return _pointcenter.Y;
                return result;
            }
            else
                return double.NaN;
        }
        #endregion

        #region save open

        /// <summary>
        /// open item from xml.
        /// </summary>
        /// <param name="xroot">xml Element item</param>
        /// <param name="itemtype"><see cref="ProfileItemTypes"/> item type</param>
        private void OpenItemXml(XElement xroot, ProfileItemTypes itemtype)
        {
            // The shared elements are read first because later steps depend on them. Height feeds
            // CalcChord, Width is the fallback for a zero Chord, and Basin decides which side a
            // chord belongs to. Elements that are missing keep the values Clear set.
            XElement data;
            data = XmlHelper.SelectXElement(xroot, "Height");
            if (data != null)
            {
                // Distances pass through ConvertDistance as they do in the setters.
                _height = ConvertDistance(XmlHelper.XmlToFloat(data.Value));
            }
            data = XmlHelper.SelectXElement(xroot, "PosHeight");
            if (data != null)
            {
                _zpos = ConvertDistance(XmlHelper.XmlToFloat(data.Value));
            }
            data = XmlHelper.SelectXElement(xroot, "PosWidth");
            if (data != null)
            {
                _ypos = ConvertDistance(XmlHelper.XmlToFloat(data.Value));
            }
            data = XmlHelper.SelectXElement(xroot, "Width");
            if (data != null)
            {
                _width = ConvertDistance(XmlHelper.XmlToFloat(data.Value));
            }
            data = XmlHelper.SelectXElement(xroot, "Basin");
            if (data != null)
            {
                _basin = XmlHelper.XmlToBoolean(data.Value);
            }
            // The item type comes from the caller, not from the Type element that SaveItemXml
            // writes.
            switch (itemtype)
            {
                case ProfileItemTypes.Circle:
                    _itemtype = ProfileItemTypes.Circle;
                    // For a plain circle, a diameter derives the open chord from the loaded
                    // height. TopChord and BottomChord elements read afterwards override it.
                    data = XmlHelper.SelectXElement(xroot, "Diameter");
                    if (data != null)
                    {
                        _diameter = ConvertDistance(XmlHelper.XmlToFloat(data.Value));
                        _radius = _diameter / 2;
                        if (_basin)
                        {
                            _chordtop = CalcChord();
                            _chordbottom = 0;
                        }
                        else
                        {
                            _chordtop = 0;
                            _chordbottom = CalcChord();
                        }
                    }
                    data = XmlHelper.SelectXElement(xroot, "TopChord");
                    if (data != null)
                    { _chordtop = ConvertDistance(XmlHelper.XmlToFloat(data.Value)); }
                    data = XmlHelper.SelectXElement(xroot, "BottomChord");
                    if (data != null)
                    { _chordbottom = ConvertDistance(XmlHelper.XmlToFloat(data.Value)); }

                    // The caps are computed from the final chords and diameter.
                    _segmentheighttop = CalcSegmentHeight(_chordtop);
                    _segmentheightbottom = CalcSegmentHeight(_chordbottom);
                    break;
                case ProfileItemTypes.CircleSegment:
                    _itemtype = ProfileItemTypes.CircleSegment;
                    data = XmlHelper.SelectXElement(xroot, "Diameter");
                    if (data != null)
                    {
                        _diameter = ConvertDistance(XmlHelper.XmlToFloat(data.Value));
                        _radius = _diameter / 2;
                    }
                    // A single Chord element goes to the open side, and a value of 0 falls back to
                    // the stored Width.
                    data = XmlHelper.SelectXElement(xroot, "Chord");
                    if (data != null)
                    {
                        if (_basin)
                        {
                            _chordtop = ConvertDistance(XmlHelper.XmlToFloat(data.Value));
                            if (_chordtop == 0)
                                _chordtop = _width;
                            _chordbottom = 0;
                        }
                        else
                        {
                            _chordtop = 0;
                            _chordbottom = ConvertDistance(XmlHelper.XmlToFloat(data.Value));
                            if (_chordbottom == 0)
                                _chordbottom = _width;
                        }
                    }
                    // TopChord and BottomChord, when present, override the values taken from Chord
                    // because they are read later.
                    data = XmlHelper.SelectXElement(xroot, "TopChord");
                    if (data != null)
                    { _chordtop = ConvertDistance(XmlHelper.XmlToFloat(data.Value)); }
                    data = XmlHelper.SelectXElement(xroot, "BottomChord");
                    if (data != null)
                    { _chordbottom = ConvertDistance(XmlHelper.XmlToFloat(data.Value)); }

                    _segmentheighttop = CalcSegmentHeight(_chordtop);
                    _segmentheightbottom = CalcSegmentHeight(_chordbottom);
                    break;
            }
            // The points are built from the loaded values; no profile recalculation is triggered
            // here.
            CalcPoints();
        }

        /// <summary>
        /// save item to xml.
        /// </summary>
        /// <param name="xroot">ref xml Element item</param>
        internal override void SaveItemXml(XElement xroot)
        {
            // Writes one Item element under xroot. A segment also writes its open chord as Chord
            // next to TopChord and BottomChord; OpenItemXml reads these in that order, so the
            // explicit pair wins on load.
            XElement profileitem;
            profileitem = XmlHelper.AddXElement(xroot, "Item");
            switch (_itemtype)
            {
                case ProfileItemTypes.Circle:
                    XmlHelper.AddXElement(profileitem, "Type", "Circle");
                    XmlHelper.AddXElement(profileitem, "Height", XmlHelper.FloatToXml(_height));
                    XmlHelper.AddXElement(profileitem, "PosHeight", XmlHelper.FloatToXml(_zpos));
                    XmlHelper.AddXElement(profileitem, "PosWidth", XmlHelper.FloatToXml(_ypos));
                    XmlHelper.AddXElement(profileitem, "Diameter", XmlHelper.FloatToXml(_diameter));
                    XmlHelper.AddXElement(profileitem, "TopChord", XmlHelper.FloatToXml(_chordtop));
                    XmlHelper.AddXElement(profileitem, "BottomChord", XmlHelper.FloatToXml(_chordbottom));
                    XmlHelper.AddXElement(profileitem, "Width", XmlHelper.FloatToXml(_width));
                    XmlHelper.AddXElement(profileitem, "Basin", XmlHelper.BooleanToXml(_basin));
                    break;
                case ProfileItemTypes.CircleSegment:
                    XmlHelper.AddXElement(profileitem, "Type", "Circlesegment");
                    XmlHelper.AddXElement(profileitem, "Height", XmlHelper.FloatToXml(_height));
                    XmlHelper.AddXElement(profileitem, "PosHeight", XmlHelper.FloatToXml(_zpos));
                    XmlHelper.AddXElement(profileitem, "PosWidth", XmlHelper.FloatToXml(_ypos));
                    XmlHelper.AddXElement(profileitem, "Diameter", XmlHelper.FloatToXml(_diameter));
                    if (_basin)
                    {
                        XmlHelper.AddXElement(profileitem, "Chord", XmlHelper.FloatToXml(_chordtop));
                    }
                    else
                    {
                        XmlHelper.AddXElement(profileitem, "Chord", XmlHelper.FloatToXml(_chordbottom));
                    }
                    XmlHelper.AddXElement(profileitem, "TopChord", XmlHelper.FloatToXml(_chordtop));
                    XmlHelper.AddXElement(profileitem, "BottomChord", XmlHelper.FloatToXml(_chordbottom));
                    XmlHelper.AddXElement(profileitem, "Width", XmlHelper.FloatToXml(_width));
                    XmlHelper.AddXElement(profileitem, "Basin", XmlHelper.BooleanToXml(_basin));
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Copy From Overide
        /// </summary>
        /// <param name="reference">ProfileItem to copy</param>
        public override void CopyFrom(ProfileItem reference)
        {
            // Copies the base state, then the circle values from the reference cast to
            // ProfileItemCircle.
            base.CopyFrom(reference);
            if (reference != null)
            {
                _diameter = (reference as ProfileItemCircle).Diameter;
                _radius = (reference as ProfileItemCircle).Radius;
                // Chord is assigned through its setter, so the ChordTop or ChordBottom logic runs
                // against this item's current state. The direct field copies that follow then
                // overwrite the chords, caps and orientation with the reference's values.
                Chord = (reference as ProfileItemCircle).Chord;
                _segmentheighttop = (reference as ProfileItemCircle)._segmentheighttop;
                _chordtop = (reference as ProfileItemCircle).ChordTop;
                _segmentheightbottom = (reference as ProfileItemCircle)._segmentheightbottom;
                _chordbottom = (reference as ProfileItemCircle).ChordBottom;
                _basin = (reference as ProfileItemCircle).Basin;

                // The points are rebuilt from the copied values and Modified is cleared, so the
                // copy starts unmodified even if the Chord setter set it.
                CalcPoints();
                Modified = false;
            }
        }
    }
}

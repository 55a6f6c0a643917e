/*
 * Describes a closed cross-section made of circle arcs that is 4r tall and 2r wide, all scaled
 * from one radius r = height / 4: a small invert circle of radius 0.5r at the bottom, two side
 * arcs of radius 7r, and a half circle of radius r on top. The Width and Height setters keep the
 * height at twice the width. CalcPoints turns _ypos, _zpos and _height into the junction points
 * that ZFunctionBottom, ZFunctionMiddle, ZFunctionTop and YLeftFunction test against. CalcArea and
 * CalcPerimeter work through the same outline band by band, up to a given level, using the circle
 * helpers. CalcPoints has to run after any change of position or size, because the outline and
 * radar functions read the stored points.
 */
using System;
using System.Xml.Linq;
using Commander.Core.Profile;
using Commander.Core.Profile.Models;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Geometry;
using Commander.Core.Profile.Helper.Constants;

namespace Commander.Core.Profile.Models.Items
{
    public class ProfileItemFormOvoidLinzer : ProfileItemFormBase
    {
        /// <summary>
        /// A new width resizes the whole shape: the radius becomes width / 2 and the height becomes
        /// 4 × radius, so a width of 1 gives radius 0.5 and height 2.
        /// </summary>
        public override double Width
        {
            get => base.Width;
            set
            {
                // NaN is refused, but PropertyChanged is still raised so that listeners re-read
                // the unchanged width.
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Width);
                    return;
                }
                // The comparison and every later step use the value returned by ConvertDistance,
                // not the raw input.
                value = ConvertDistance(value);
                if (_width != value)
                {
                    // A negative width is refused in the same way as NaN: the old value stays and
                    // a change notification is raised.
                    if (value < 0)
                    {
                        RaisePropertyChanged(() => Width);
                        return;
                    }
                    _radius = value / 2.0;
                    _height = _radius * 4.0;
                    RaisePropertyChanged(() => Height);
                    base.Width = value;
                }
            }
        }

        /// <summary>
        /// Setting the height passes height / 2 on to Width. A height of 3 becomes a width of 1.5,
        /// and the Width setter then sets radius 0.75 and height 3 again and raises Height.
        /// </summary>
        public override double Height
        {
            get => base.Height;
            set
            {
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Height);
                    return;
                }
                value = ConvertDistance(value);
                if (_height != value)
                {
                    if (value < 0)
                    {
                        RaisePropertyChanged(() => Height);
                        return;
                    }
                    _height = value;
                    Width = _height * 2.0 / 4.0;
                }
            }
        }

        /// <summary>
        /// These are the centres of the top circle (at zpos + 3r) and of the invert circle (at zpos
        /// + 0.5r). CalcPoints sets both, and the outline functions measure their arcs from them.
        /// </summary>
        private ProfilePoint _pointcenterupper = new ProfilePoint();
        private ProfilePoint _pointcenterlower = new ProfilePoint();

        public ProfileItemFormOvoidLinzer(ProfileModel profile) : base(profile)
        {
            CreateNominalSizeList();
        }

        /// <summary>
        /// The size is read from XML only after CreateNominalSizeList has run. OpenItemXml then
        /// builds the points from the loaded height.
        /// </summary>
        public ProfileItemFormOvoidLinzer(ProfileModel profile, XElement xroot) : base(profile)
        {
            CreateNominalSizeList();
            OpenItemXml(xroot);
        }

        /// <summary>
        /// Height 2 is set first, and when it changes its setter already sets width 1 through
        /// Width, so the following Width = 1 finds no change.
        /// </summary>
        internal override void Clear()
        {
            base.Clear();
            _itemtype = ProfileItemTypes.FormOvoidLinzer;
            Height = 2.0;
            Width = 1.0;
        }

        /// <summary>
        /// Adds a single entry, keyed 0.58, to the list that the base class builds.
        /// </summary>
        internal override void CreateNominalSizeList()
        {
            base.CreateNominalSizeList();
            NominalSizeList.Add(0.58, "580/1160 ");
        }

        /// <summary>
        /// r is taken from _height, so _width is not read here. With _ypos 0, _zpos 0 and height 4,
        /// r is 1. The top and bottom points fall on the axis at z 4 and z 0, the upper junctions
        /// sit at (∓1, 3), and the lower junctions sit at about (∓0.4615, 0.3077).
        /// </summary>
        internal override void CalcPoints()
        {
            _radius = _height / 4.0;
            // Left and right top points are the same point, as are the two bottom points, because
            // the outline closes onto the axis at each end.
            _pointlefttop = new ProfilePoint(_ypos, (_zpos + (_radius * 4)));
            _pointrighttop = new ProfilePoint(_ypos, (_zpos + (_radius * 4)));
            double height = _zpos + (_radius * 3);
            _pointcenterupper = new ProfilePoint(_ypos, height);
            _pointleftupper = new ProfilePoint((_ypos - (_radius * 1)), height);
            _pointrightupper = new ProfilePoint((_ypos + (_radius * 1)), height);
            _pointcenterlower = new ProfilePoint(_ypos, (_zpos + (_radius * 0.5)));
            // The lower junctions lie on both the 0.5r invert circle and the 7r side arcs whose
            // centres are 6r across. At y = ∓0.4615r each of these circles gives z ≈ 0.3077r, so
            // the pieces meet.
            height = (_zpos + (_radius * 0.3076923076923077));
            _pointleftlower = new ProfilePoint((_ypos - (_radius * 0.46153846153846156)), height);
            _pointrightlower = new ProfilePoint((_ypos + (_radius * 0.46153846153846156)), height);
            _pointleftbottom = new ProfilePoint(_ypos, _zpos);
            _pointrightbottom = new ProfilePoint(_ypos, _zpos);
        }

        /// <summary>
        /// Returns the area filled up to level zpos, measured from the bottom and capped at the
        /// full height. It adds the pieces band by band: the invert segment, then the side-arc
        /// band, then the top half circle.
        /// </summary>
        internal override double CalcArea(double zpos, bool full)
        {
            double height;
            // Levels at or above the top use the full height, so the last branch returns the whole
            // area.
            if (zpos < (_zpos + _height))
            {
                height = (zpos - _zpos);
            }
            else
            {
                height = _height;
            }
            double result;
            if ((height < 0) || (ValueHelper.DoubleEqual(height, 0.0)))
            {
                result = 0.0;
            }
            else if (ValueHelper.DoubleEqual(height, (_radius * 0.3076923076923077)))
            {
                // Exactly at the lower junction, the invert segment's chord is the full junction
                // width of 2 × 0.4615r, so no chord needs to be computed.
                double secantlength = ((_radius * 0.46153846153846156) * 2);
                result = GeometryCircleHelpers.SegmentArea((_radius * 0.5), secantlength);
            }
            else if (height < (_radius * 0.3076923076923077))
            {
                // Below the junction only the invert circle is filled. Its chord comes from the
                // 0.5r circle at depth height.
                double zpos2 = GeometryCircleHelpers.SegmentChord((_radius * 0.5), height);
                result = GeometryCircleHelpers.SegmentArea((_radius * 0.5), zpos2);
            }
            else if (ValueHelper.DoubleEqual(height, (_radius * 3.0)))
            {
                // At 3r the side-arc band is filled to its widest point. Its area is half the 7r
                // circle's area, minus that circle's segment up to the junction depth, minus a
                // 12r-wide strip over the band's 2.6923r height. The last two lines together
                // subtract 2.6923r × (chord − 0.923r).
                double chord = (_radius * 0.46153846153846156) * 2;
                result = GeometryCircleHelpers.SegmentArea((_radius * 0.5), chord); // Segment lower section
                result = result + (GeometryCircleHelpers.Area(_radius * 7 / 1) / 2);
                chord = GeometryCircleHelpers.SegmentChord((_radius * 7), (_radius * 4.3076923076923075));
                result = result - GeometryCircleHelpers.SegmentArea((_radius * 7), chord);
                result = result - ((_radius * 2.6923076923076925) * chord);
                chord = (_radius * 0.46153846153846156) * 2;
                result = result + ((_radius * 2.6923076923076925) * chord);
            }
            else if (height < (_radius * 3.0))
            {
                // Between the junction and 3r, the width at each level equals the chord of a
                // single axis-centred 7r circle minus 12r, because the side arcs are 7r circles
                // centred 6r either side. That circle's bottom lies 4r below zpos, so the band
                // area is the difference of its segments at depths height + 4r and 4.3077r, minus
                // a 12r-wide strip. With r = 1 the junction chord is about 12.923, and 12.923 −
                // 0.923 gives the 12.
                double secantlength = (_radius * 0.46153846153846156) * 2;
                result = GeometryCircleHelpers.SegmentArea((_radius * 0.5), secantlength);
                secantlength = GeometryCircleHelpers.SegmentChord((_radius * 7), (height + (_radius * 4.0)));
                result = result + GeometryCircleHelpers.SegmentArea((_radius * 7), secantlength);
                secantlength = GeometryCircleHelpers.SegmentChord((_radius * 7.0), (_radius * 4.3076923076923075));
                result = result - GeometryCircleHelpers.SegmentArea((_radius * 7), secantlength);
                result = result - ((height - (_radius * 0.3076923076923077)) * (secantlength - ((_radius * 0.46153846153846156) * 2)));
            }
            else if (height < (_radius * 4.0))
            {
                // Between 3r and 4r the whole lower part is added, then the top half circle of
                // radius r, minus the dry cap of depth 4r − height above the level.
                double chord = (_radius * 0.46153846153846156) * 2;
                result = GeometryCircleHelpers.SegmentArea((_radius * 0.5), chord); // Segment lower section
                result = result + (GeometryCircleHelpers.Area(_radius * 7 / 1) / 2);
                chord = GeometryCircleHelpers.SegmentChord((_radius * 7.0), (_radius * 4.3076923076923075));
                result = result - GeometryCircleHelpers.SegmentArea((_radius * 7.0), chord);
                result = result - ((_radius * 2.6923076923076925) * chord);
                chord = (_radius * 0.46153846153846156) * 2;
                result = result + ((_radius * 2.6923076923076925) * chord);
                result = result + (GeometryCircleHelpers.Area(_radius * 1 / 1) / 2);
                chord = GeometryCircleHelpers.SegmentChord((_radius * 1), ((_radius * 4) - height));
                result = result - GeometryCircleHelpers.SegmentArea((_radius * 1), chord);
            }
            else
            {
                // For the full shape, the same lower part is added together with the whole top
                // half circle.
                double chord = (_radius * 0.46153846153846156) * 2;
                result = GeometryCircleHelpers.SegmentArea((_radius * 0.5), chord); // Segment lower section
                result = result + (GeometryCircleHelpers.Area(_radius * 7 / 1) / 2);
                chord = GeometryCircleHelpers.SegmentChord((_radius * 7), (_radius * 4.3076923076923075));
                result = result - GeometryCircleHelpers.SegmentArea((_radius * 7), chord);
                result = result - ((_radius * 2.6923076923076925) * chord);
                chord = (_radius * 0.46153846153846156) * 2;
                result = result + ((_radius * 2.6923076923076925) * chord);
                result = result + (GeometryCircleHelpers.Area(_radius * 1 / 1) / 2);
            }
            return result;
        }

        /// <summary>
        /// Returns the outline length below level zpos, clipped to the full height. It is built
        /// from the same bands as CalcArea: the invert arc, the two side arcs and the top half
        /// circle.
        /// </summary>
        internal override double CalcPerimeter(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            double height;
            if (zpos < (_zpos + _height))
            {
                height = (zpos - _zpos);
            }
            else
            {
                height = _height;
            }
            double result;
            if ((height < 0) || (ValueHelper.DoubleEqual(height, 0.0)))
            {
                result = 0.0;
            }
            else if (ValueHelper.DoubleEqual(height, (_radius * 0.3076923076923077)))
            {
                // SegmentArcLength is given the circle radius and a depth. The invert arc up to
                // the junction has depth 0.3077r.
                result = GeometryCircleHelpers.SegmentArcLength(_radius * 0.5, _radius * 0.3076923076923077);
            }
            else if (height < (_radius * 0.3076923076923077))
            {
                result = GeometryCircleHelpers.SegmentArcLength(_radius * 0.5, height); // Segment arc length lower
            }
            else if (ValueHelper.DoubleEqual(height, (_radius * 3)))
            {
                // Both side arcs together are measured as one arc of the axis-centred 7r circle:
                // half its circumference minus its arc up to the junction depth of 4.3077r.
                result = GeometryCircleHelpers.SegmentArcLength(_radius * 0.5, _radius * 0.3076923076923077); // Segment arc length lower
                result = result + (GeometryCircleHelpers.Circumference(_radius * 7) / 2); // Half circle upper
                result = result - GeometryCircleHelpers.SegmentArcLength(_radius * 7, _radius * 4.3076923076923075);
            }
            else if (height < (_radius * 3.0))
            {
                result = GeometryCircleHelpers.SegmentArcLength(_radius * 0.5, _radius * 0.3076923076923077); // Segment arc length lower
                // The side-arc length is the arc of the 7r circle to depth height + 4r, minus its
                // arc to the junction.
                result = result + GeometryCircleHelpers.SegmentArcLength(_radius * 7, _radius * 4.0 + height);
                result = result - GeometryCircleHelpers.SegmentArcLength(_radius * 7, _radius * 4.3076923076923075);
            }
            else if (height < (_radius * 4.0))
            {
                // Above 3r the top half circle is added, and the dry arc above the level, of depth
                // 4r − height, is taken off.
                result = GeometryCircleHelpers.SegmentArcLength(_radius * 0.5, _radius * 0.3076923076923077);    // Segment arc length lower
                result = result + (GeometryCircleHelpers.Circumference(_radius * 7) / 2);    // Half circle upper
                result = result - GeometryCircleHelpers.SegmentArcLength(_radius * 7, _radius * 4.3076923076923075);
                result = result + (GeometryCircleHelpers.Circumference(_radius * 1) / 2);    // Half circle lower
                result = result - GeometryCircleHelpers.SegmentArcLength((_radius / (1.0 / 1)), ((_radius * 4) - height));
            }
            else
            {
                result = GeometryCircleHelpers.SegmentArcLength(_radius * 0.5, _radius * 0.3076923076923077); // Segment arc length lower
                result = result + (GeometryCircleHelpers.Circumference(_radius * 7) / 2); // Half circle upper
                result = result - GeometryCircleHelpers.SegmentArcLength(_radius * 7, _radius * 4.3076923076923075);
                result = result + (GeometryCircleHelpers.Circumference(_radius * 1) / 2); // Half circle lower
            }
            return result;
        }

        /// <summary>
        /// The width at level zpos is the right wall minus the left wall. Outside the shape both
        /// walls are NaN, so the width is NaN.
        /// </summary>
        internal override double CalcWidth(double zpos)
        {
            return (YRightFunction(zpos) - YLeftFunction(zpos));
        }

        /// <summary>
        /// Returns NaN when CheckZPos rejects the level; otherwise returns the left wall at that
        /// level.
        /// </summary>
        internal override double RadarLeft(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            if (!CheckZPos(zpos))
            {
                return double.NaN;
            }
            return YLeftFunction(zpos);
        }

        internal override double RadarRight(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            if (!CheckZPos(zpos))
            {
                return double.NaN;
            }
            return YRightFunction(zpos);
        }

        /// <summary>
        /// Finds the bottom z for a horizontal position ypos. If ypos matches either caller point,
        /// zpos is returned. When the caller's left point has no Y, the item's own outline is used:
        /// the axis gives zpos, and positions within r either side of it go through
        /// ZFunctionBottom. Comparisons against a NaN caller Y are false, so otherwise the result
        /// is NaN.
        /// </summary>
        internal override double CalcRadarBottom(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            if (ValueHelper.DoubleEqual(ypos, pointleft.Y))
            {
                return _pointleftbottom.Z;
            }
            if (ValueHelper.DoubleEqual(ypos, pointright.Y))
            {
                return _pointrightbottom.Z;
            }
            if (double.IsNaN(pointleft.Y))
            {
                if (ValueHelper.DoubleEqual(ypos, _pointleftbottom.Y))
                {
                    return _pointleftbottom.Z;
                }
                if (ValueHelper.DoubleEqual(ypos, _pointrightbottom.Y))
                {
                    return _pointrightbottom.Z;
                }
                if ((ypos > _pointleftbottom.Y) && (ypos < _pointrightbottom.Y))
                {
                    return _pointleftbottom.Z;
                }
                if ((ypos > _pointleftupper.Y) && (ypos < _pointleftbottom.Y))
                {
                    return ZFunctionBottom(ypos);
                }
                if ((ypos > _pointrightbottom.Y) && (ypos < _pointrightupper.Y))
                {
                    return ZFunctionBottom(ypos);
                }
            }
            // Positions between the bottom point and a caller point get the bottom's z.
            if ((ypos > _pointleftbottom.Y) && (ypos < pointleft.Y))
            {
                return _pointleftbottom.Z;
            }
            if ((ypos < pointright.Y) && (ypos > _pointrightbottom.Y))
            {
                return _pointrightbottom.Z;
            }
            return double.NaN;
        }

        /// <summary>
        /// No top is reported: NaN is returned for every ypos.
        /// </summary>
        internal override double RadarTop(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            return double.NaN;
        }

        /// <summary>
        /// Lower outline as z(y). The invert circle is used within ±0.4615r of the centre. Outside
        /// that, the 7r side arcs are used, whose centres lie 6r across. When rounding makes the
        /// square root negative, the result falls back to the centre height and NaN is not passed
        /// on.
        /// </summary>
        public override double ZFunctionBottom(double y)
        {
            // At the lower junctions the stored point's z is returned instead of the circle
            // formula, so both outline pieces give the same value there.
            if (ValueHelper.DoubleEqual(_pointleftlower.Y, y) || ValueHelper.DoubleEqual(_pointrightlower.Y, y))
            {
                return _pointleftlower.Z;
            }
            // On the axis the result is zpos, the lowest point of the invert circle.
            if (ValueHelper.DoubleEqual(_pointcenterlower.Y, y))
            {
                return _pointleftbottom.Z;
            }
            if ((_pointcenterlower.Y - (_radius * 0.46153846153846156) < y) &&
                (_pointcenterlower.Y + (_radius * 0.46153846153846156) > y))
            {
                double result = _pointcenterlower.Z - Math.Sqrt(Math.Pow(_radius * 0.5, 2) - Math.Pow(y - _pointcenterlower.Y, 2));
                if (double.IsNaN(result))
                {
                    return _pointcenterlower.Z;
                }
                return result;
            }
            // Within r to the left of the axis, the arc centred 6r to the right is used, which is
            // the same centre ZFunctionMiddle uses for the left wall.
            if ((_pointcenterupper.Y - (_radius * 1) < y) &&
                (_pointcenterupper.Y > y))
            {
                double result = _pointcenterupper.Z - Math.Sqrt(Math.Pow(_radius * 7.0, 2) - Math.Pow(y - (_pointcenterupper.Y + (_radius * 6.0)), 2));
                if (double.IsNaN(result))
                {
                    return _pointcenterupper.Z;
                }
                return result;
            }
            // Within r to the right of the axis, the arc centred 6r to the left is used.
            if ((_pointcenterupper.Y < y) && (_pointcenterupper.Y + (_radius * 1) > y))
            {
                double result = _pointcenterupper.Z - Math.Sqrt(Math.Pow(_radius * 7, 2) - Math.Pow(y - (_pointcenterupper.Y - (_radius * 6)), 2));
                if (double.IsNaN(result))
                {
                    return _pointcenterupper.Z;
                }
                return result;
            }
            return double.NaN;
        }

        /// <summary>
        /// Gives the upper outline as z(y): the half circle of radius r above the centre at (axis,
        /// zpos + 3r). With r = 1 and the axis at 0, y = 0.6 gives 3 + √(1 − 0.36) = 3.8. Outside
        /// ±r the result is NaN, and a negative square root caused by rounding falls back to the
        /// centre height.
        /// </summary>
        public override double ZFunctionTop(double y)
        {
            // The upper junctions lie level with the top circle's centre.
            if (ValueHelper.DoubleEqual(_pointleftupper.Y, y) || ValueHelper.DoubleEqual(_pointrightupper.Y, y))
            {
                return _pointcenterupper.Z;
            }
            if (ValueHelper.DoubleEqual(_pointcenterupper.Y, y))
            {
                return _pointcenterupper.Z + (_radius * 1);
            }
            if ((_pointcenterupper.Y - (_radius * 1) < y) && (_pointcenterupper.Y + (_radius * 1) > y))
            {
                double result = _pointcenterupper.Z + Math.Sqrt(Math.Pow(_radius * 1, 2) - Math.Pow(y - _pointcenterupper.Y, 2));
                if (double.IsNaN(result))
                {
                    return _pointcenterupper.Z;
                }
                return result;
            }
            return double.NaN;
        }

        /// <summary>
        /// Gives the side walls as z(y), defined only between the upper junction (axis ∓ r) and the
        /// lower junction (axis ∓ 0.4615r) on each side. The left wall uses the 7r arc centred 6r
        /// right of the axis, and the right wall uses the one centred 6r left; both centres are
        /// level with the top circle's centre. With r = 1, the axis at 0 and zpos 0, y = −0.7 gives
        /// 3 − √(49 − 44.89) ≈ 0.973.
        /// </summary>
        public override double ZFunctionMiddle(double y)
        {
            if (ValueHelper.DoubleEqual(_pointleftupper.Y, y))
            {
                return _pointleftupper.Z;
            }
            if (ValueHelper.DoubleEqual(_pointleftlower.Y, y))
            {
                return _pointleftlower.Z;
            }
            if ((_pointleftupper.Y < y) && (_pointleftlower.Y > y))
            {
                double result = _pointcenterupper.Z - Math.Sqrt(Math.Pow(_radius * 7, 2) - Math.Pow(y - (_pointcenterupper.Y + (_radius * 6)), 2));
                if (double.IsNaN(result))
                {
                    return _pointcenterupper.Z;
                }
                return result;
            }
            if (ValueHelper.DoubleEqual(_pointrightupper.Y, y))
            {
                // The right junctions return the left points' z, which is equal by symmetry.
                return _pointleftupper.Z;
            }
            if (ValueHelper.DoubleEqual(_pointrightlower.Y, y))
            {
                return _pointleftlower.Z;
            }
            if ((_pointrightlower.Y < y) && (_pointrightupper.Y > y))
            {
                double result = _pointcenterupper.Z - Math.Sqrt(Math.Pow(_radius * 7, 2) - Math.Pow(y - (_pointcenterupper.Y - (_radius * 6)), 2));
                if (double.IsNaN(result))
                {
                    return _pointcenterupper.Z;
                }
                return result;
            }
            return double.NaN;
        }

        /// <summary>
        /// Gives the left wall as y(z), chosen by the band that z lies in. Below zpos the result is
        /// NaN; up to the lower junction it comes from the invert circle; up to 3r from the 7r arc
        /// centred 6r right of the axis; up to 4r from the top circle; above that it is NaN. With r
        /// = 1, axis 0, zpos 0 and z = 2, the side arc gives 6 − √48 ≈ −0.928.
        /// </summary>
        internal override double YLeftFunction(double z)
        {
            if (double.IsNaN(z))
            {
                return double.NaN;
            }
            // At the very bottom and the very top the wall meets the axis, so the axis Y is
            // returned.
            if (ValueHelper.DoubleEqual(_pointleftbottom.Z, z) || ValueHelper.DoubleEqual(_pointlefttop.Z, z))
            {
                return _pointcenterupper.Y;
            }
            if (_pointleftbottom.Z > z)
            {
                return double.NaN;
            }
            if (ValueHelper.DoubleEqual(_pointleftlower.Z, z))
            {
                return _pointleftlower.Y;
            }
            if (_pointleftlower.Z > z)
            {
                double result = _pointcenterlower.Y - Math.Sqrt(Math.Pow(_radius * 0.5, 2) - Math.Pow(z - _pointcenterlower.Z, 2));
                if (double.IsNaN(result))
                {
                    return _pointcenterlower.Y;
                }
                return result;
            }
            if (ValueHelper.DoubleEqual(_pointleftupper.Z, z)) return _pointleftupper.Y;
            if (_pointleftupper.Z > z)
            {
                double result = _pointcenterupper.Y + (_radius * 6.0) - Math.Sqrt(Math.Pow(_radius * 7.0, 2) - Math.Pow(z - _pointcenterupper.Z, 2));
                if (double.IsNaN(result))
                {
                    return _pointcenterupper.Y;
                }
                return result;
            }
            if (_pointlefttop.Z > z)
            {
                double result = _pointcenterupper.Y - Math.Sqrt(Math.Pow(_radius * 1, 2) - Math.Pow(z - _pointcenterupper.Z, 2));
                if (double.IsNaN(result))
                {
                    return _pointcenterupper.Y;
                }
                return result;
            }
            return double.NaN;
        }

        /// <summary>
        /// Mirrors the left wall about the item axis.
        /// </summary>
        internal override double YRightFunction(double z)
        {
            double result = YLeftFunction(z);
            // A NaN from the left wall is passed on as is and is not mirrored.
            if (double.IsNaN(result))
            {
                return result;
            }
            return (2.0 * _pointcenterupper.Y) - result;
        }

        #region XML File handling

        /// <summary>
        /// Reads Height and Width straight into the fields, bypassing the setters' checks and
        /// notifications. An absent element leaves its field unchanged. CalcPoints then derives r
        /// from _height alone, so the loaded Width does not shape the points.
        /// </summary>
        private void OpenItemXml(XElement xroot)
        {
            XElement xelement = xroot.SelectXElement("Height");
            if (xelement != null)
            {
                _height = ConvertDistance(xelement.Value.XmlToFloat());
            }
            xelement = xroot.SelectXElement("Width");
            if (xelement != null)
            {
                _width = ConvertDistance(xelement.Value.XmlToFloat());
            }
            CalcPoints();
        }

        /// <summary>
        /// Writes the same Height and Width element names that OpenItemXml reads, inside an Item
        /// element tagged with the type.
        /// </summary>
        internal override void SaveItemXml(XElement xroot)
        {
            XElement xelement = xroot.AddXElement("Item");
            xelement.AddXElement("Type", "FormOvoidLinzer");
            xelement.AddXElement("Height", _height.FloatToXml());
            xelement.AddXElement("Width", _width.FloatToXml());
        }

        #endregion

        /// <summary>
        /// After the base copy, the points are rebuilt and Modified is reset to false. CalcPoints
        /// sets _radius again from _height, so the final radius follows the copied height.
        /// </summary>
        public override void CopyFrom(ProfileItem reference)
        {
            base.CopyFrom(reference);
            if ((reference != null))
            {
                _radius = (reference as ProfileItemFormBase).Radius;
                CalcPoints();
                Modified = false;
            }
        }
    }
}

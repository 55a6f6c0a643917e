/*
 * Models an arch-shaped cross section built from four circular arcs: a bottom arc of radius 2r,
 * left and right side arcs of radius 0.375r, and a top half circle of radius r, where r is half
 * the width. The Width and Height setters keep height at 0.75 of width and update _radius to
 * match. CalcPoints turns _height and the invert position (_ypos, _zpos) into the arc centres and
 * junction points. CalcArea and CalcPerimeter add arc segments band by band up to a fill level.
 * YLeftFunction, YRightFunction and the ZFunction methods trace the outline at a given z or y. All
 * of these read the points CalcPoints last stored, so they reflect a new size only after it runs.
 */
using System;
using System.Linq.Expressions;
using System.Xml.Linq;

using Commander.Core.Profile.Helper.Constants;

using Melvato.Core.Common.Helpers.Geometry;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;

namespace Commander.Core.Profile.Models.Items
{
    public class ProfileItemFormArch : ProfileItemFormBase
    {

        /// <summary>
        /// Derives the other sizes from the width: r = width / 2 and height = 1.5 r, so width 2.0
        /// gives r 1.0 and height 1.5. NaN and negative input is not stored; the setter raises a
        /// change notification for the unchanged property instead.
        /// </summary>
        public override double Width
        {
            get { return base.Width; }
            set
            {
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Width);
                    return;
                }

                //Convert Distance
                value = ConvertDistance(value);

                // The comparison uses the converted value, so input that equals the stored width
                // after conversion changes nothing and raises no Height notification.
                if (_width != value)
                {
                    if (value < 0.0)
                    {
                        RaisePropertyChanged(() => Width);
                        return;
                    }
                    _radius = value / 2;
                    _height = 1.5 * _radius;

                    // Height changes here only as a side effect, so its notification is raised by
                    // hand; the base setter in ProfileItemFormBase also announces
                    // SelectedNominalSize.
                    RaisePropertyChanged(() => Height);
                    base.Width = value;
                }
            }
        }

        /// <summary>
        /// Inverse of Width: stores the new height, then assigns Width = 2 h / 1.5, whose setter
        /// recomputes _radius and sets _height back to 1.5 r, the same value. Height 1.5 gives
        /// width 2.0 and r 1.0.
        /// </summary>
        public override double Height
        {
            get { return base.Height; }
            set
            {
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Height);
                    return;
                }

                //Convert Distance
                value = ConvertDistance(value);

                if (_height != value)
                {
                    if (value < 0.0)
                    {
                        RaisePropertyChanged(() => Height);
                        return;
                    }
                    _height = value;
                    // Goes through the Width property rather than the field, so radius, nominal
                    // size and notifications stay in step; if the derived width equals the current
                    // one, the Width setter does nothing more.
                    Width = 2 * _height / 1.5;
                }
            }
        }

        /// <summary>
        /// Centres of the arcs, set only by CalcPoints: the top half circle, the left and right
        /// side arcs, and the bottom arc.
        /// </summary>
        private ProfilePoint _pointcenterupper = new ProfilePoint();
        private ProfilePoint _pointcenterleftlower = new ProfilePoint();
        private ProfilePoint _pointcenterrightlower = new ProfilePoint();
        private ProfilePoint _pointcenterbottom = new ProfilePoint();

        public ProfileItemFormArch(ProfileModel profile) : base(profile)
        {
            CreateNominalSizeList();
        }

        public ProfileItemFormArch(ProfileModel profile, XElement xroot) : base(profile)
        {
            CreateNominalSizeList();
            OpenItemXml(xroot);
        }

        internal override void Clear()
        {
            base.Clear();

            _itemtype = ProfileItemTypes.FormArch;
            // Height 1.5 runs through the Height setter, which drives Width to 2 × 1.5 / 1.5 =
            // 2.0; the Width assignment after it names the same default pair.
            Height = 1.50;
            Width = 2.0;
        }

        internal override void CreateNominalSizeList()
        {
            base.CreateNominalSizeList();

            // Keys are widths, and each label gives the width times 1000 with the matching height
            // of 0.75 × width, e.g. key 2.0 → 2000⁄1500. SelectedNominalSize matches Width against
            // these keys exactly.
            NominalSizeList.Add(1.6, "1600⁄1200");
            NominalSizeList.Add(1.8, "1800⁄1350");
            NominalSizeList.Add(2.0, "2000⁄1500");
            NominalSizeList.Add(2.4, "2400⁄1800");
            NominalSizeList.Add(2.8, "2800⁄2100");
            NominalSizeList.Add(3.2, "3200⁄2400");
            NominalSizeList.Add(3.6, "3600⁄2700");
            NominalSizeList.Add(4.0, "4000⁄3000");
        }

        /// <summary>
        /// Derives r from _height (r = h / 1.5) and places every outline point relative to the
        /// invert at (_ypos, _zpos), with y horizontal and z upward. With r = 1 and the invert at
        /// (0, 0), this gives: crown (0, 1.5); top circle centre (0, 0.5) with springings at y ±1;
        /// side arc centres (±0.625, 0.5); lower junctions (±0.7692308, 0.1538462); bottom arc
        /// centre (0, 2).
        /// </summary>
        internal override void CalcPoints()
        {
            _radius = _height / 1.5;

            // The left and right top points coincide at the crown; the bottom pair set at the end
            // coincides at the invert.
            _pointlefttop = new ProfilePoint(_ypos, _zpos + _radius * 1.5);
            _pointrighttop = new ProfilePoint(_ypos, _zpos + _radius * 1.5);
            double zupper = _zpos + _radius * 0.5;

            _pointcenterupper = new ProfilePoint(_ypos, zupper);
            _pointleftupper = new ProfilePoint(_ypos - _radius * 1.0, zupper);
            _pointrightupper = new ProfilePoint(_ypos + _radius * 1.0, zupper);
            // The side arcs have radius 0.375 r; with centres at ±0.625 r they reach ±r at
            // springing height, where they meet the top circle.
            _pointcenterleftlower = new ProfilePoint(_ypos - _radius * 0.625, zupper);
            _pointcenterrightlower = new ProfilePoint(_ypos + _radius * 0.625, zupper);
            // These constants fit the arcs together: (±0.7692308 r, 0.1538462 r) lies 2 r from the
            // bottom centre (0, 2 r) and 0.375 r from the side centres (±0.625 r, 0.5 r), so it is
            // where each side arc meets the bottom arc.
            double zlower = _zpos + _radius * 0.1538462;
            _pointleftlower = new ProfilePoint(_ypos - _radius * 0.7692308, zlower);
            _pointrightlower = new ProfilePoint(_ypos + _radius * 0.7692308, zlower);
            // The bottom arc centre sits 2 r above the invert, so the radius-2 r arc passes
            // through (_ypos, _zpos).
            _pointcenterbottom = new ProfilePoint(_ypos, _zpos + _radius * 2.0);
            _pointleftbottom = new ProfilePoint(_ypos, _zpos);
            _pointrightbottom = new ProfilePoint(_ypos, _zpos);
        }

        /// <summary>
        /// Returns the area filled from the invert up to zpos. The fill depth hw is clamped to the
        /// full height, and the area is built band by band: the bottom circle segment up to
        /// 0.1538462 r, the side band up to 0.5 r, then the top half circle up to 1.5 r. Each
        /// branch re-adds all the full bands below its own.
        /// </summary>
        internal override double CalcArea(double zpos, bool full)
        {
            double hw;
            if (zpos < _zpos + _height)
            {
                hw = zpos - _zpos;
            }
            else
            {
                hw = _height;
            }

            double area;
            // Fill at or below the invert holds no area.
            if (hw < 0 || ValueHelper.DoubleEqual(hw, 0))
            {
                area = 0.0;
            }
            else if (ValueHelper.DoubleEqual(hw, _radius * 0.1538462))
            {
                //Area of the center circle
                double segmentchord = GeometryCircleHelpers.SegmentChord(_radius * 2, _radius * 0.1538462);
                area = GeometryCircleHelpers.SegmentArea(_radius * 2, segmentchord);
            }
            else if (hw < _radius * 0.1538462)
            {
                // Within the bottom band the area is just the segment of the radius-2 r circle
                // with height hw; its chord is computed first and passed to SegmentArea.
                double segmentchord = GeometryCircleHelpers.SegmentChord(_radius * 2, hw);
                area = GeometryCircleHelpers.SegmentArea(_radius * 2, segmentchord);
            }
            else if (ValueHelper.DoubleEqual(hw, _radius * 0.5))
            {
                //Area of the center circle
                double segmentchord = GeometryCircleHelpers.SegmentChord(_radius * 2, _radius * 0.1538462);
                // Full side band. Half the radius-0.375 r circle covers the lower quarters of both
                // side arcs together. The segment of height 0.375 r − 0.3461538 r = 0.0288462 r is
                // the part of that circle below the junction at 0.1538462 r, since the circle's
                // lowest point is 0.125 r. The 1.25 r × 0.3461538 r rectangle fills the middle
                // between the two side-arc centres.
                area = GeometryCircleHelpers.SegmentArea(_radius * 2, segmentchord);

                //Area of the center lower circle
                area += GeometryCircleHelpers.Area(_radius * 0.375) / 2;

                //Area part for center lower cirle at the top of the lower area
                segmentchord = GeometryCircleHelpers.SegmentChord(_radius * 0.375, _radius * (0.375 - 0.3461538));
                area -= GeometryCircleHelpers.SegmentArea(_radius * 0.375, segmentchord);

                //Area for bottom area under the center circle
                area += 2 * _radius * 0.625 * _radius * 0.3461538;
            }
            else if (hw < _radius * 0.5)
            {
                //Area of the center circle
                double segmentchord = GeometryCircleHelpers.SegmentChord(_radius * 2, _radius * 0.1538462);
                area = GeometryCircleHelpers.SegmentArea(_radius * 2, segmentchord);

                //Area of the center lower circle part
                segmentchord = GeometryCircleHelpers.SegmentChord(_radius * 0.375, hw - _radius * 0.125);
                // A partial side band uses one segment of the side circle with height hw − 0.125
                // r, measured from that circle's lowest point; split down its middle, it gives the
                // left and right side pieces at once. The rectangle below then grows with hw above
                // the junction: for r = 1 and hw = 0.3 it adds 1.25 × 0.1461538.
                area += GeometryCircleHelpers.SegmentArea(_radius * 0.375, segmentchord);

                //Area part for center lower cirle at the top of the lower area
                segmentchord = GeometryCircleHelpers.SegmentChord(_radius * 0.375, _radius * (0.375 - 0.3461538));
                area -= GeometryCircleHelpers.SegmentArea(_radius * 0.375, segmentchord);

                //Area for bottom area under the center circle
                area += 2 * _radius * 0.625 * (hw - _radius * 0.1538462);
            }
            else if (hw < 1.5 * _radius)
            {
                //Area of the center circle
                double segmentchord = GeometryCircleHelpers.SegmentChord(_radius * 2, _radius * 0.1538462);
                area = GeometryCircleHelpers.SegmentArea(_radius * 2, segmentchord);

                //Area of the center lower circle
                area += GeometryCircleHelpers.Area(_radius * 0.375) / 2;

                //Area part for center lower cirle at the top of the lower area
                segmentchord = GeometryCircleHelpers.SegmentChord(_radius * 0.375, _radius * (0.375 - 0.3461538));
                area -= GeometryCircleHelpers.SegmentArea(_radius * 0.375, segmentchord);

                //Area for bottom area under the center circle
                area += 2 * _radius * 0.625 * _radius * 0.3461538;

                //Area top circle
                area += GeometryCircleHelpers.Area(_radius) / 2;

                //Area top circle part
                segmentchord = GeometryCircleHelpers.SegmentChord(_radius, _radius * 1.5 - hw);
                // The top half circle above springing height 0.5 r is added whole, then the
                // unfilled cap of height 1.5 r − hw is subtracted; for r = 1 and hw = 1.0 a cap of
                // height 0.5 is removed.
                area -= GeometryCircleHelpers.SegmentArea(_radius, segmentchord);
            }
            else
            {
                //Area of the center circle
                double segmentchord = GeometryCircleHelpers.SegmentChord(_radius * 2, _radius * 0.1538462);
                // From hw = 1.5 r, the crown, the whole section is filled, and this sum is the
                // full area.
                area = GeometryCircleHelpers.SegmentArea(_radius * 2, segmentchord);

                //Area of the center lower circle
                area += (GeometryCircleHelpers.Area(_radius * 0.375) / 2);

                //Area part for center lower cirle at the top of the lower area
                segmentchord = GeometryCircleHelpers.SegmentChord(_radius * 0.375, _radius * (0.375 - 0.3461538));
                area -= GeometryCircleHelpers.SegmentArea(_radius * 0.375, segmentchord);

                //Area for bottom area under the center circle
                area += 2 * _radius * 0.625 * _radius * 0.3461538;

                //Area top circle
                area += GeometryCircleHelpers.Area(_radius) / 2;
            }
            return area;
        }

        /// <summary>
        /// Returns the boundary length from the invert up to zpos. It uses the same bands and
        /// clamping as CalcArea, but with SegmentArcLength of a radius and a segment height; the
        /// rectangle and horizontal chords of the area add no boundary.
        /// </summary>
        internal override double CalcPerimeter(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            double hw;
            if (zpos < _zpos + _height)
            {
                hw = zpos - _zpos;
            }
            else
            {
                hw = _height;
            }

            double perimeter;
            if (hw < 0 || ValueHelper.DoubleEqual(hw, 0.0))
            {
                perimeter = 0.0;
            }
            else if (ValueHelper.DoubleEqual(hw, _radius * 0.1538462))
            {
                perimeter = GeometryCircleHelpers.SegmentArcLength(_radius * 2, _radius * 0.1538462);
            }
            else if (hw < _radius * 0.1538462)
            {
                perimeter = GeometryCircleHelpers.SegmentArcLength(_radius * 2, hw);
            }
            else if (ValueHelper.DoubleEqual(hw, _radius * 0.5))
            {
                perimeter = GeometryCircleHelpers.SegmentArcLength(_radius * 2, _radius * 0.1538462);
                // SegmentArcLength with height equal to the radius gives half that circle's
                // circumference, i.e. the two lower quarter side arcs; the arc below the junction
                // is taken off again.
                perimeter += GeometryCircleHelpers.SegmentArcLength(_radius * 0.375, _radius * 0.375);
                perimeter -= GeometryCircleHelpers.SegmentArcLength(_radius * 0.375, _radius * (0.375 - 0.3461538));
            }
            else if (hw < _radius * 0.5)
            {
                perimeter = GeometryCircleHelpers.SegmentArcLength(_radius * 2, _radius * 0.1538462);
                // The side-arc segment height is hw - 0.125 r, the same as in the area branch.
                perimeter += GeometryCircleHelpers.SegmentArcLength(_radius * 0.375, hw - _radius * 0.125);
                perimeter -= GeometryCircleHelpers.SegmentArcLength(_radius * 0.375, _radius * (0.375 - 0.3461538));
            }
            else if (hw < _radius * 1.5)
            {
                perimeter = GeometryCircleHelpers.SegmentArcLength(_radius * 2, _radius * 0.1538462);
                perimeter += GeometryCircleHelpers.SegmentArcLength(_radius * 0.375, _radius * 0.375);
                perimeter -= GeometryCircleHelpers.SegmentArcLength(_radius * 0.375, _radius * (0.375 - 0.3461538));
                // The top half circle arc is added whole, then the dry cap arc of height 1.5 r −
                // hw is removed.
                perimeter += GeometryCircleHelpers.SegmentArcLength(_radius * 1, _radius * 1.0);
                perimeter -= GeometryCircleHelpers.SegmentArcLength(_radius * 1, _radius * 1.5 - hw);
            }
            else
            {
                perimeter = GeometryCircleHelpers.SegmentArcLength(_radius * 2, _radius * 0.1538462);
                perimeter += GeometryCircleHelpers.SegmentArcLength(_radius * 0.375, _radius * 0.375);
                perimeter -= GeometryCircleHelpers.SegmentArcLength(_radius * 0.375, _radius * (0.375 - 0.3461538));
                perimeter += GeometryCircleHelpers.SegmentArcLength(_radius * 1, _radius * 1.0);
            }

            return perimeter;
        }

        /// <summary>
        /// Horizontal width at height zpos from the two outline functions; the result is NaN
        /// whenever either side is NaN, e.g. below the invert or above the crown.
        /// </summary>
        internal override double CalcWidth(double zpos)
        {
            return YRightFunction(zpos) - YLeftFunction(zpos);
        }

        /// <summary>
        /// Left wall y at zpos; CheckZPos gates the height, and NaN marks a position outside the
        /// profile.
        /// </summary>
        internal override double RadarLeft(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            //Are we inside the profile?
            if (!CheckZPos(zpos))
            {
                return double.NaN;
            }

            return YLeftFunction(zpos);
        }

        internal override double RadarRight(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            //Are we inside the profile?
            if (!CheckZPos(zpos))
            {
                return double.NaN;
            }

            return YRightFunction(zpos);
        }

        /// <summary>
        /// Finds the bottom z under the horizontal position ypos. An exact match with the given
        /// left or right point returns the invert height. When pointleft.Y is NaN, the section's
        /// own points decide: ypos at the invert gives the invert z, and ypos between a lower
        /// junction and the invert follows the bottom arc through ZFunctionBottom. Other positions
        /// fall through to the range checks against pointleft and pointright, and otherwise give
        /// NaN.
        /// </summary>
        internal override double CalcRadarBottom(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            if (ValueHelper.DoubleEqual(ypos, pointleft.Y))
            {
                return _pointleftbottom.Z;
            }
            else if (ValueHelper.DoubleEqual(ypos, pointright.Y))
            {
                return _pointrightbottom.Z;
            }
            else if (double.IsNaN(pointleft.Y))
            {
                if (ValueHelper.DoubleEqual(ypos, _pointleftbottom.Y))
                {
                    return _pointleftbottom.Z;
                }
                else if (ValueHelper.DoubleEqual(ypos, _pointrightbottom.Y))
                {
                    return _pointrightbottom.Z;
                }
                else if (ypos > _pointleftbottom.Y && ypos < _pointrightbottom.Y)
                {
                    return _pointleftbottom.Z;
                }
                else if ((ypos > _pointleftlower.Y && ypos < _pointleftbottom.Y) || (ypos > _pointrightbottom.Y && ypos < _pointrightlower.Y))
                {
                    return ZFunctionBottom(ypos);
                }
            }
            if (ypos > _pointleftbottom.Y && ypos < pointleft.Y)
            {
                return _pointleftbottom.Z;
            }
            else if (ypos < pointright.Y && ypos > _pointrightbottom.Y)
            {
                return _pointrightbottom.Z;
            }
            return double.NaN;
        }

        internal override double RadarTop(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            return double.NaN;
        }

        #region Calculation Functions

        /// <summary>
        /// Height of the bottom arc at y: z = centre z − √((2 r)² − (y − centre y)²). For r = 1 and
        /// y at the centre, z = 2 − 2 = 0, the invert. Exact junction or centre positions return
        /// stored z values, and y outside the two lower junctions gives NaN.
        /// </summary>
        public override double ZFunctionBottom(double y)
        {
            if (ValueHelper.DoubleEqual(_pointleftlower.Y, y) ||
                ValueHelper.DoubleEqual(_pointrightlower.Y, y))
            {
                return _pointleftlower.Z;
            }
            if (ValueHelper.DoubleEqual(_pointcenterbottom.Y, y))
            {
                return _pointleftbottom.Z;
            }
            if (_pointleftlower.Y < y && _pointrightlower.Y > y)
            {
                double result = _pointcenterbottom.Z - Math.Sqrt(Math.Pow(2 * _radius, 2) - Math.Pow(y - _pointcenterbottom.Y, 2));
                //Mathamatical Limitation
                if (double.IsNaN(result))
                {
                    // Math.Sqrt of a negative radicand yields NaN; that case falls back to the
                    // invert height.
                    return _pointleftbottom.Z;
                }
                else
                {
                    return result;
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Height of the top half circle at y: centre z + √(r² − dy²). At the springings (±r) this
        /// is the centre height 0.5 r above the invert; at the centre it is the crown at 1.5 r.
        /// Positions outside (−r, r) around the centre give NaN.
        /// </summary>
        public override double ZFunctionTop(double y)
        {
            if (ValueHelper.DoubleEqual(_pointleftupper.Y, y) ||
                ValueHelper.DoubleEqual(_pointrightupper.Y, y))
            {
                return _pointcenterupper.Z;
            }
            if (ValueHelper.DoubleEqual(_pointcenterupper.Y, y))
            {
                return _pointcenterupper.Z + _radius * 1.0;
            }
            if (_pointcenterupper.Y - _radius * 1.0 < y && _pointcenterupper.Y + _radius * 1.0 > y)
            {
                double result = _pointcenterupper.Z + Math.Sqrt(Math.Pow(1.0 * _radius, 2) - Math.Pow(y - _pointcenterupper.Y, 2));
                //Mathamatical Limitation
                if (double.IsNaN(result))
                {
                    // Near ±r, rounding can make r² − dy² slightly negative; Math.Sqrt then
                    // returns NaN and the springing height is used.
                    return _pointcenterupper.Z;
                }
                else
                {
                    return result;
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Height of a side arc at y, using the lower half of the radius-0.375 r circle. The left
        /// wall covers y between −r and −0.7692308 r from the centre, and the right wall mirrors
        /// it. For r = 1, y = −1 gives the springing z 0.5 and y = −0.7692308 gives the junction z
        /// 0.1538462. Right-side exact matches reuse the left points' z, which are equal by
        /// symmetry.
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
            if (_pointleftupper.Y < y && _pointleftlower.Y > y)
            {
                double result = _pointcenterleftlower.Z - Math.Sqrt(Math.Pow(0.375 * _radius, 2) - Math.Pow(y - _pointcenterleftlower.Y, 2));
                //Mathamatical Limitation
                if (double.IsNaN(result))
                {
                    return _pointcenterleftlower.Z;
                }
                else
                {
                    return result;
                }
            }

            if (ValueHelper.DoubleEqual(_pointrightupper.Y, y))
            {
                return _pointleftupper.Z;
            }
            if (ValueHelper.DoubleEqual(_pointrightlower.Y, y))
            {
                return _pointleftlower.Z;
            }
            if (_pointrightlower.Y < y && _pointrightupper.Y > y)
            {
                double result = _pointcenterrightlower.Z - Math.Sqrt(Math.Pow(0.375 * _radius, 2) - Math.Pow(y - _pointcenterrightlower.Y, 2));
                //Mathamatical Limitation
                if (double.IsNaN(result))
                {
                    return _pointcenterrightlower.Z;
                }
                else
                {
                    return result;
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Left wall y at height z, choosing the arc by z band: the bottom arc up to the lower
        /// junction, the side arc up to the springing, and the top circle up to the crown, each as
        /// centre y − √(radius² − dz²). Exact band boundaries return the stored points, and z below
        /// the invert or above the crown gives NaN. For r = 1, z = 1.0 gives 0 − √(1 − 0.25) ≈
        /// −0.866 on the top circle.
        /// </summary>
        internal override double YLeftFunction(double z)
        {
            //Invalid z pos
            if (double.IsNaN(z))
            {
                return double.NaN;
            }
            if (_pointrightbottom.Z > z)
            {
                return double.NaN;
            }
            if (ValueHelper.DoubleEqual(_pointleftbottom.Z, z))
            {
                return _pointleftbottom.Y;
            }
            if (ValueHelper.DoubleEqual(_pointleftlower.Z, z))
            {
                return _pointleftlower.Y;
            }
            else if (_pointleftlower.Z > z)
            {
                double result = _pointcenterbottom.Y - Math.Sqrt(Math.Pow(2 * _radius, 2) - Math.Pow(z - _pointcenterbottom.Z, 2));
                // A NaN from a negative radicand falls back to the arc centre's y.
                if (double.IsNaN(result))
                {
                    return _pointcenterbottom.Y;
                }
                else
                {
                    return result;
                }
            }
            else if (ValueHelper.DoubleEqual(_pointleftupper.Z, z))
            {
                return _pointleftupper.Y;
            }
            else if (_pointleftupper.Z > z)
            {
                double result = _pointcenterleftlower.Y - Math.Sqrt(Math.Pow(0.375 * _radius, 2) - Math.Pow(z - _pointcenterleftlower.Z, 2));
                if (double.IsNaN(result))
                {
                    return _pointcenterleftlower.Y;
                }
                else
                {
                    return result;
                }
            }
            else if (ValueHelper.DoubleEqual(_pointlefttop.Z, z))
            {
                return _pointlefttop.Y;
            }
            else if (_pointlefttop.Z > z)
            {
                double result = _pointcenterupper.Y - Math.Sqrt(Math.Pow(1.0 * _radius, 2) - Math.Pow(z - _pointcenterupper.Z, 2));
                if (double.IsNaN(result))
                {
                    return _pointcenterupper.Y;
                }
                else
                {
                    return result;
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Mirror of YLeftFunction that adds the square root instead; CalcWidth subtracts the two,
        /// so for r = 1 at z = 1.0 the width is about 1.732.
        /// </summary>
        internal override double YRightFunction(double z)
        {

            //Invalid z pos
            if (double.IsNaN(z))
            {
                return double.NaN;
            }
            if (_pointrightbottom.Z > z)
            {
                return double.NaN;
            }
            if (ValueHelper.DoubleEqual(_pointrightbottom.Z, z))
            {
                return _pointrightbottom.Y;
            }
            if (ValueHelper.DoubleEqual(_pointrightlower.Z, z))
            {
                return _pointrightlower.Y;
            }
            else if (_pointrightlower.Z > z)
            {
                double result = _pointcenterbottom.Y + Math.Sqrt(Math.Pow(2 * _radius, 2) - Math.Pow(z - _pointcenterbottom.Z, 2));
                if (double.IsNaN(result))
                {
                    return _pointcenterbottom.Y;
                }
                else
                {
                    return result;
                }
            }
            else if (ValueHelper.DoubleEqual(_pointrightupper.Z, z))
            {
                return _pointrightupper.Y;
            }
            else if (_pointrightupper.Z > z)
            {
                double result = _pointcenterrightlower.Y + Math.Sqrt(Math.Pow(0.375 * _radius, 2) - Math.Pow(z - _pointcenterrightlower.Z, 2));
                if (double.IsNaN(result))
                {
                    return _pointcenterrightlower.Y;
                }
                else
                {
                    return result;
                }
            }
            else if (ValueHelper.DoubleEqual(_pointrighttop.Z, z))
            {
                return _pointrighttop.Y;
            }
            else if (_pointrighttop.Z > z)
            {
                double result = _pointcenterupper.Y + Math.Sqrt(Math.Pow(1.0 * _radius, 2) - Math.Pow(z - _pointcenterupper.Z, 2));
                if (double.IsNaN(result))
                {
                    return _pointcenterupper.Y;
                }
                else
                {
                    return result;
                }
            }
            return double.NaN;
        }

        #endregion //Calculation Functions

        /// <summary>
        /// Reads the Height and Width children of xroot straight into the fields, bypassing the
        /// setters, so no notifications are raised and the 0.75 height-to-width link is not
        /// applied. A missing element leaves its field as it was. CalcPoints then derives r from
        /// the loaded height.
        /// </summary>
        private void OpenItemXml(XElement xroot)
        {
            XElement xitem = XmlHelper.SelectXElement(xroot, "Height");
            if (xitem != null)
            {
                _height = ConvertDistance(XmlHelper.XmlToFloat(xitem.Value));
            }
            xitem = XmlHelper.SelectXElement(xroot, "Width");
            if (xitem != null)
            {
                _width = ConvertDistance(XmlHelper.XmlToFloat(xitem.Value));
            }

            CalcPoints();
        }

        /// <summary>
        /// Appends an Item element holding Type FormArch plus the stored Height and Width; no
        /// radius is written, because CalcPoints derives it from the height.
        /// </summary>
        internal override void SaveItemXml(XElement xroot)
        {
            XElement xitem = XmlHelper.AddXElement(xroot, "Item");
            XmlHelper.AddXElement(xitem, "Type", "FormArch");
            XmlHelper.AddXElement(xitem, "Height", XmlHelper.FloatToXml(_height));
            XmlHelper.AddXElement(xitem, "Width", XmlHelper.FloatToXml(_width));
        }

        public override void CopyFrom(ProfileItem reference)
        {
            base.CopyFrom(reference);
            if (reference != null)
            {
                ProfileItemFormBase formark = reference as ProfileItemFormBase;
                _radius = formark.Radius;
                // CalcPoints rebuilds every point and sets _radius from _height.
                CalcPoints();
                Modified = false; //Should not be marked as modified after CopyFrom();  
            }
        }
    }
}

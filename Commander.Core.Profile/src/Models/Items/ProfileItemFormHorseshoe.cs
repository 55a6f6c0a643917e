/*
 * Models a horseshoe-shaped profile cross-section in the Y (horizontal) and Z (vertical) plane,
 * whose height equals its width and whose outline is scaled entirely from one radius, half the
 * height. The outline has three parts: a flat-bottom arc of radius 2.5r, two side arcs of radius
 * 2r, and a top half-circle of radius r. CalcRatio must run first, because it fixes the
 * dimensionless ratios that place the points where the bottom arc meets the side arcs. CalcPoints
 * then turns the current position and radius into the outline points. The area, perimeter, width,
 * radar and Z/Y functions all read those shared points, so they are only meaningful after
 * CalcPoints has run.
 */
using System;
using System.Xml.Linq;
using Melvato.Core.Common.Helpers.Geometry;
using Commander.Core.Profile.Helper;
using Constants = Commander.Core.Profile.Helper.Constants;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;

namespace Commander.Core.Profile.Models.Items
{
    public class ProfileItemFormHorseshoe : ProfileItemFormBase
    {
        #region Variablen (private)

        /// <summary>
        /// Y and Z offsets, as multiples of the radius, of the points where the bottom arc meets
        /// the side arcs. They stay NaN until CalcRatio runs, and while NaN they make the lower
        /// points and every bottom calculation NaN.
        /// </summary>
        private double _radiusratio_yposbottom = Double.NaN;
        private double _radiusratio_zposbottom = Double.NaN;
        /// <summary>
        /// Center of the top half-circle, which lies at zpos + r on the axis and is also the axis
        /// the right wall is mirrored about. It is refreshed by CalcPoints.
        /// </summary>
        private ProfilePoint _pointcenterupper = new ProfilePoint();
        /// <summary>
        /// Center of the radius-2.5r bottom arc, which lies at zpos + 2.5r on the axis so that the
        /// arc touches zpos at its lowest point. It is refreshed by CalcPoints.
        /// </summary>
        private ProfilePoint _pointcenterlower = new ProfilePoint();

        public double RadiusRatio_ZPosBottom
        {
            get
            {
                return _radiusratio_zposbottom;
            }
        }

        #endregion

        #region Variablen (public)

        public override double Width
        {
            get { return base.Width; }
            set
            {
                // A NaN input is rejected, but the change notification is still raised so that a
                // bound view reverts to the stored value.
                if (Double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Width);
                    return;
                }
                value = ConvertDistance(value);
                if (_width == value)
                    return;
                if (value < 0)
                {
                    RaisePropertyChanged(() => Width);
                    return;
                }
                // Width and height are kept equal. A width of 6.23 gives _radius 3.115 and _height
                // 6.23. _height is updated here, ahead of base.Width, so that any Height read
                // triggered by the notifications already sees the new value.
                _radius = value / 2;
                _height = _radius * 2;
                RaisePropertyChanged(() => Height);
                base.Width = value;
            }
        }

        public override double Height
        {
            get { return base.Height; }
            set
            {
                if (Double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Height);
                    return;
                }
                value = ConvertDistance(value);
                if (_height == value)
                    return;
                if (value < 0)
                {
                    RaisePropertyChanged(() => Height);
                    return;
                }
                // _height is stored first and then routed through the Width setter, which sets
                // _radius and the width to the same value. _height * 2 / 2 is simply _height.
                _height = value;
                Width = _height * 2 / 2;
            }
        }

        #endregion

        #region Konstruktor

        public ProfileItemFormHorseshoe(ProfileModel profile)
            : base(profile)
        {
            // The ratios have to exist before any points are computed, because the lower points
            // depend on them.
            CreateNominalSizeList();
            CalcRatio();
        }

        public ProfileItemFormHorseshoe(ProfileModel profile, XElement xroot)
            : base(profile)
        {
            CreateNominalSizeList();
            CalcRatio();
            // Loading the XML calls CalcPoints, so this object has points as soon as construction
            // finishes.
            OpenItemXml(xroot);
        }

        #endregion

        #region Clear, CreateNominalSizeList, LoadPics

        internal override void Clear()
        {
            base.Clear();
            _itemtype = Constants.ProfileItemTypes.FormHorseshoe;
            // This default diameter matches the single nominal size registered in
            // CreateNominalSizeList.
            Width = 6.23;
        }

        internal override void CreateNominalSizeList()
        {
            base.CreateNominalSizeList();
            NominalSizeList.Add(6.23, "6230");
        }

        /// <summary>
        /// Intersects the bottom circle (center 1.5d above the origin, radius 2.5d) with the right
        /// side circle (center d to the side, radius 2d). Both are laid out relative to the
        /// top-circle center. Dividing by d makes the ratios independent of d, so they scale with
        /// any _radius. The Z ratio adds 1 because CalcPoints measures from zpos, which lies one
        /// radius below that center.
        /// </summary>
        private void CalcRatio()
        {
            double d = 3.115;
            Point2D center = new Point2D { X = 0, Y = 1.5 * d };
            double r1 = d * 5 / 2;
            Point2D center2 = new Point2D { X = d, Y = 0 };
            double r2 = d * 2;
            Point2D i1, i2;
            GeometryCircleHelpers.Intersections(center, r1, center2, r2, out i1, out i2);
            _radiusratio_zposbottom = 1 + i2.Y / d;
            _radiusratio_yposbottom = -i2.X / d;
        }

        #endregion

        #region Berechnung Punkte, Flächen, Umfang, Breite

        internal override void CalcPoints()
        {
            #region _pointY

            // _radius is derived again from _height here, so the points follow whichever of Width
            // or Height was set last. The top and bottom are single points on the axis, which is
            // why the left and right versions of each are identical.
            _radius = _height / 2;
            _pointlefttop = new ProfilePoint(_ypos, _zpos + _radius * 2);
            _pointrighttop = new ProfilePoint(_ypos, _zpos + _radius * 2);
            double temp = _zpos + _radius * 1;
            _pointcenterupper = new ProfilePoint(_ypos, temp);
            _pointleftupper = new ProfilePoint(_ypos - _radius * 1, temp);
            _pointrightupper = new ProfilePoint(_ypos + _radius * 1, temp);
            _pointcenterlower = new ProfilePoint(_ypos, _zpos + _radius * 5 / 2d);
            // The lower junction points sit r * zposbottom above the invert and r * yposbottom to
            // either side of the axis.
            temp = _zpos + _radius * _radiusratio_zposbottom;
            _pointleftlower = new ProfilePoint(_ypos - _radius * _radiusratio_yposbottom, temp);
            _pointrightlower = new ProfilePoint(_ypos + _radius * _radiusratio_yposbottom, temp);
            _pointleftbottom = new ProfilePoint(_ypos, _zpos);
            _pointrightbottom = new ProfilePoint(_ypos, _zpos);

            #endregion
        }

        internal override double CalcArea(double zpos, bool full)
        {
            #region Variable

            double height;
            double area;

            // A zpos above the crown is clamped to the full height, so any level at or above the
            // top gives the full-section area.
            if (zpos < _zpos + _height)
            {
                height = zpos - _zpos;
            }
            else
            {
                height = _height;
            }

            #endregion

            #region Flächenberechnung

            // The exact-equality branches come before the matching less-than branches, so boundary
            // heights use the fixed junction chord rather than recomputing it. Heights of zero or
            // below give zero area.
            if (height < 0 || ValueHelper.DoubleEqual(height, 0))
                area = 0;
            else if (ValueHelper.DoubleEqual(height, _radius * _radiusratio_zposbottom))
            {
                double chord = GeometryCircleHelpers.SegmentChord(_radius * 5 / 2, _radius * _radiusratio_zposbottom);
                area = CalcAreaBottom(chord);
            }
            else if (height < _radius * _radiusratio_zposbottom)
            {
                double chord = GeometryCircleHelpers.SegmentChord(_radius * 5 / 2, height);
                area = CalcAreaBottom(chord);
            }
            else if (ValueHelper.DoubleEqual(height, _radius))
            {
                double chord = GeometryCircleHelpers.SegmentChord(_radius * 5 / 2, _radius * _radiusratio_zposbottom);
                area = CalcAreaBottom(chord);
                // At height r the chord is 4r, the full diameter of the radius-2r side circle, so
                // the middle part is complete.
                chord = 2 * _radius * 2;
                area = area + CalcAreaMiddle(chord);
            }
            else if (height < _radius)
            {

                double chord = GeometryCircleHelpers.SegmentChord(_radius * 5 / 2, _radius * _radiusratio_zposbottom);
                area = CalcAreaBottom(chord);
                // The side-circle segment height is measured as r plus the fill height, passed to
                // SegmentChord on the radius-2r circle.
                chord = GeometryCircleHelpers.SegmentChord(_radius * 2, _radius * 1 + height);
                area = area + CalcAreaMiddle(chord);
            }
            else if (height < 2 * _radius)
            {
                double chord = GeometryCircleHelpers.SegmentChord(_radius * 5 / 2, _radius * _radiusratio_zposbottom);
                area = CalcAreaBottom(chord);
                chord = 2 * _radius * 2;
                area = area + CalcAreaMiddle(chord);
                // The top cap is passed the chord of the empty segment that remains above the
                // water level. That segment height is 2r minus the fill height.
                chord = GeometryCircleHelpers.SegmentChord(_radius, (2 * _radius) - height);
                area = area + CalcAreaTop(chord);
            }
            else
            {
                double chord = GeometryCircleHelpers.SegmentChord(_radius * 5 / 2, _radius * _radiusratio_zposbottom);
                area = CalcAreaBottom(chord);
                chord = 2 * _radius * 2;
                area = area + CalcAreaMiddle(chord);
                // A chord of 0 tells CalcAreaTop to return the whole half-circle.
                area = area + CalcAreaTop(0);
            }

            #endregion

            return area;
        }

        /// <summary>
        /// The area of the radius-2.5r bottom-arc segment that is cut off by the given chord.
        /// </summary>
        private double CalcAreaBottom(double chord)
        {
            return GeometryCircleHelpers.SegmentArea(_radius * 5 / 2, chord);
        }

        /// <summary>
        /// Takes the segment of the radius-2r circle for the given chord, subtracts the segment at
        /// the junction chord 2r(1 + yposbottom), and subtracts a 2r-wide strip of height (segment
        /// height minus r(1 + zposbottom)).
        /// </summary>
        private double CalcAreaMiddle(double chord)
        {
            double height1 = GeometryCircleHelpers.SegmentHeight(2 * _radius, chord);
            double temp = GeometryCircleHelpers.SegmentArea(2 * _radius, chord);
            double chord2 = 2 * (_radius * (1 + _radiusratio_yposbottom));
            return temp - GeometryCircleHelpers.SegmentArea(2 * _radius, chord2) - 2 * _radius * 1 * (height1 - _radius * (1 + _radiusratio_zposbottom));
        }

        private double CalcAreaTop(double chord)
        {
            // Starts from the half-disc of radius r and removes the unfilled segment above the
            // cut. A chord of 0 or less leaves the whole half-disc.
            double area = GeometryCircleHelpers.Area(_radius) / 2;
            if (chord > 0)
                area = area - GeometryCircleHelpers.SegmentArea(_radius, chord);
            return area;
        }

        internal override double CalcPerimeter(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            double height;
            double perimeter;

            #region Variable

            // The height is clamped in the same way as in CalcArea, and the cases below use the
            // same order and boundaries, so area and perimeter stay paired for any zpos.
            if (zpos < _zpos + _height)
            {
                height = zpos - _zpos;
            }
            else
            {
                height = _height;
            }

            #endregion

            #region Umfangsberechung

            if (height < 0 || ValueHelper.DoubleEqual(height, 0))
                perimeter = 0;
            else if (ValueHelper.DoubleEqual(height, _radius * _radiusratio_zposbottom))
            {
                perimeter = CalcPerimeterBottom(_radius * _radiusratio_zposbottom);
            }
            else if (height < _radius * _radiusratio_zposbottom)
            {
                perimeter = CalcPerimeterBottom(height);
            }
            else if (ValueHelper.DoubleEqual(height, _radius))
            {
                perimeter = CalcPerimeterBottom(_radius * _radiusratio_zposbottom);
                // At exactly height r the side arcs are complete, so the top cap contributes
                // nothing.
                perimeter = perimeter + CalcPerimeterMiddle(_radius);
            }
            else if (height < _radius)
            {
                perimeter = CalcPerimeterBottom(_radius * _radiusratio_zposbottom);
                perimeter = perimeter + CalcPerimeterMiddle(height);
            }
            else if (height < 2 * _radius)
            {
                perimeter = CalcPerimeterBottom(_radius * _radiusratio_zposbottom);
                perimeter = perimeter + CalcPerimeterMiddle(_radius);
                // The top cap is given only the part of the height above r, that is the rise into
                // the half-circle.
                perimeter = perimeter + CalcPerimeterTop(height - _radius);
            }
            else
            {
                perimeter = CalcPerimeterBottom(_radius * _radiusratio_zposbottom);
                perimeter = perimeter + CalcPerimeterMiddle(_radius);
                perimeter = perimeter + CalcPerimeterTop(_radius);
            }

            #endregion

            return perimeter;
        }

        private double CalcPerimeterBottom(double height)
        {
            // The arc length of the bottom circle (radius 2.5r) up to the given rise above the
            // invert.
            return GeometryCircleHelpers.SegmentArcLength(_radius * 5 / 2, height);
        }

        private double CalcPerimeterMiddle(double height)
        {
            // The side arc up to rise r + height on the radius-2r circle, minus the part already
            // counted below the junction at r(1 + zposbottom).
            return GeometryCircleHelpers.SegmentArcLength(_radius * 2, _radius * 1 + height) - GeometryCircleHelpers.SegmentArcLength(_radius * 2, _radius * (1 + _radiusratio_zposbottom));
        }

        private double CalcPerimeterTop(double height)
        {
            // A segment of height r on a circle of radius r is a half-circle, so the starting
            // value is the arc length of the full cap. Any height below r removes the arc still
            // above the water level.
            double alpha = GeometryCircleHelpers.SegmentArcLength(_radius * 1, _radius * 1);
            if (height < _radius)
                alpha = alpha - GeometryCircleHelpers.SegmentArcLength(_radius * 1, _radius - height);
            return alpha;
        }

        internal override double CalcWidth(double zpos)
        {
            // Both walls are evaluated at the same z, so the result is NaN whenever the level lies
            // below the invert or above the crown.
            return YRightFunction(zpos) - YLeftFunction(zpos);
        }

        #endregion

        #region Funktion zur ZPos, Radarberechnung

        internal override double RadarLeft(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // Levels rejected by CheckZPos give NaN instead of a wall position.
            if (!CheckZPos(zpos))
                return Double.NaN;
            return YLeftFunction(zpos);
        }

        internal override double RadarRight(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            if (!CheckZPos(zpos))
                return Double.NaN;
            return YRightFunction(zpos);
        }

        /// <summary>
        /// The corner points passed in are checked first. When pointleft.Y is NaN, the item falls
        /// back to its own bottom points and uses ZFunctionBottom on each side. Anything that
        /// matches no case yields NaN.
        /// </summary>
        internal override double CalcRadarBottom(Double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            //Ecke LinksBottom
            if (ValueHelper.DoubleEqual(ypos, pointleft.Y))
                return _pointleftbottom.Z;
            // Ecke RechtsBottom
            if (ValueHelper.DoubleEqual(ypos, pointright.Y))
                return _pointrightbottom.Z;
            if (Double.IsNaN(pointleft.Y))
            {
                if (ValueHelper.DoubleEqual(ypos, _pointleftbottom.Y))
                    return _pointleftbottom.Z;
                if (ValueHelper.DoubleEqual(ypos, _pointrightbottom.Y))
                    return _pointrightbottom.Z;
                //Links Unten von _PointLeft bis _PointRight
                if (ypos > _pointleftbottom.Y && ypos < _pointrightbottom.Y)
                    return _pointleftbottom.Z;
                //Links zwischen unten und oben, zwischen MaxZ und MaxY
                if (ypos > _pointleftupper.Y && ypos < _pointleftbottom.Y)
                    return ZFunctionBottom(ypos);
                //Rechts zwischen unten und oben, zwischen MaxZ und MaxY
                if (ypos > _pointrightbottom.Y && ypos < _pointrightupper.Y)
                    return ZFunctionBottom(ypos);
            }
            //Links Unten von _PointLeft bis _PointRight
            if (ypos > _pointleftbottom.Y && ypos < pointleft.Y)
                return _pointleftbottom.Z;
            //Rechts Unten von _PointLeft bis _PointRight
            if (ypos < pointright.Y && ypos > _pointrightbottom.Y)
                return _pointrightbottom.Z;
            return Double.NaN;
        }

        internal override double RadarTop(Double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // This shape reports no top radar value for any Y.
            return Double.NaN;
        }

        public override double ZFunctionBottom(double y)
        {
            // Both junction points share the same Z, so the left Z serves either side.
            if (ValueHelper.DoubleEqual(_pointleftlower.Y, y) || ValueHelper.DoubleEqual(_pointrightlower.Y, y))
                return _pointleftlower.Z;
            if (ValueHelper.DoubleEqual(_pointcenterlower.Y, y))
                return _pointleftbottom.Z;
            // Inside the junction span the bottom arc is used. It is the lower branch of the
            // radius-2.5r circle, z = center.Z − √((2.5r)² − dy²). A negative root argument gives
            // NaN, which falls back to the center Z.
            if ((_pointcenterlower.Y - (_radius * _radiusratio_yposbottom) < y) && (_pointcenterlower.Y + (_radius * _radiusratio_yposbottom) > y))
            {
                double temp = _pointcenterlower.Z - Math.Sqrt(Math.Pow(_radius * 5 / 2, 2) - Math.Pow(y - _pointcenterlower.Y, 2));
                if (Double.IsNaN(temp))
                    return _pointcenterlower.Z;
                return temp;
            }
            // Outside the junction span but within one radius of the axis, a circle of radius 3r
            // centered 2r above the upper center is used, with the same NaN fallback. Because the
            // inner span is tested first, it takes precedence where the two ranges overlap.
            if ((_pointcenterupper.Y - _radius) < y && _pointcenterupper.Y > y)
            {
                double temp = _pointcenterupper.Z + 2 * _radius - Math.Sqrt(Math.Pow(3 * _radius, 2) - Math.Pow(y - _pointcenterupper.Y, 2));
                if (Double.IsNaN(temp))
                    return _pointcenterupper.Z;
                return temp;
            }
            if ((_pointcenterupper.Y < y) && (_pointcenterupper.Y + _radius > y))
            {
                double temp = _pointcenterupper.Z + 2 * _radius - Math.Sqrt(Math.Pow(3 * _radius, 2) - Math.Pow(y - _pointcenterupper.Y, 2));
                if (Double.IsNaN(temp))
                    return _pointcenterupper.Z;
                return temp;
            }
            return Double.NaN;
        }

        public override double ZFunctionTop(double y)
        {
            // The ends of the top half-circle lie level with its center. The center itself is the
            // crown, one radius higher.
            if (ValueHelper.DoubleEqual(_pointleftupper.Y, y) || ValueHelper.DoubleEqual(_pointrightupper.Y, y))
                return _pointcenterupper.Z;
            if (ValueHelper.DoubleEqual(_pointcenterupper.Y, y))
                return _pointcenterupper.Z + _radius;
            if ((_pointcenterupper.Y - (_radius * 1) < y) && (_pointcenterupper.Y + (_radius * 1) > y))
            {
                // The upper branch of the radius-r top circle. A NaN root falls back to the center
                // height.
                double temp = _pointcenterupper.Z + Math.Sqrt(Math.Pow(_radius * 1, 2) - Math.Pow(y - _pointcenterupper.Y, 2));
                if (Double.IsNaN(temp))
                    return _pointcenterupper.Z;
                return temp;
            }
            return Double.NaN;
        }

        public override double ZFunctionMiddle(double y)
        {
            if (ValueHelper.DoubleEqual(_pointleftupper.Y, y))
                return _pointleftupper.Z;
            if (ValueHelper.DoubleEqual(_pointleftlower.Y, y))
                return _pointleftlower.Z;
            // The left wall is the lower branch of the radius-2r circle whose center lies one
            // radius right of the axis, at the height of the upper center.
            if (_pointleftupper.Y < y && _pointleftlower.Y > y)
            {
                double temp = _pointcenterupper.Z - Math.Sqrt(Math.Pow(_radius * 2, 2) - Math.Pow((y - (_pointcenterupper.Y + _radius * 1)), 2));
                if (Double.IsNaN(temp))
                    return _pointcenterupper.Z;
                return temp;
            }
            // The right-side junction Z values equal the left ones by symmetry, so the left points
            // are reused.
            if (ValueHelper.DoubleEqual(_pointrightupper.Y, y))
                return _pointleftupper.Z;
            if (ValueHelper.DoubleEqual(_pointrightlower.Y, y))
                return _pointleftlower.Z;
            if (_pointrightlower.Y < y && _pointrightupper.Y > y)
            {
                // The right wall mirrors the left by using the circle centered one radius left of
                // the axis.
                double temp = _pointcenterupper.Z - Math.Sqrt(Math.Pow(_radius * 2, 2) - Math.Pow(y - (_pointcenterupper.Y - _radius * 1), 2));
                if (Double.IsNaN(temp))
                    return _pointcenterupper.Z;
                return temp;
            }
            return Double.NaN;
        }

        internal override double YLeftFunction(double z)
        {
            if (Double.IsNaN(z))
                return Double.NaN;
            // The invert and the crown are single points on the axis, so both return the axis Y.
            // With r = 1, ypos = 0 and zpos = 0, both z = 0 and z = 2 return 0.
            if (ValueHelper.DoubleEqual(_pointleftbottom.Z, z) || ValueHelper.DoubleEqual(_pointlefttop.Z, z))
                return _pointcenterupper.Y;
            if (_pointleftbottom.Z > z)
                return Double.NaN;
            if (ValueHelper.DoubleEqual(_pointleftlower.Z, z))
                return _pointleftlower.Y;
            // The checks run upward through the sections in order. Each test only has to compare
            // against the upper limit of its section, because the lower limits were handled by the
            // earlier checks.
            if (_pointleftlower.Z > z)
            {
                double temp = _pointcenterlower.Y - Math.Sqrt(Math.Pow(_radius * 5 / 2, 2) - Math.Pow(z - _pointcenterlower.Z, 2));
                if (Double.IsNaN(temp))
                    return _pointcenterlower.Y;
                return temp;
            }
            if (ValueHelper.DoubleEqual(_pointleftupper.Z, z))
                return _pointleftupper.Y;
            if (_pointleftupper.Z > z)
            {
                // Side-wall example with r = 1 at the origin: z = 1 gives (0 + 1) − √(4 − 0) = −1,
                // which matches _pointleftupper.Y.
                double temp = (_pointcenterupper.Y + _radius * 1) - Math.Sqrt(Math.Pow(_radius * 2, 2) - Math.Pow(z - _pointcenterupper.Z, 2));
                if (Double.IsNaN(temp))
                    return _pointcenterupper.Y;
                return temp;
            }
            if (_pointlefttop.Z > z)
            {
                // Top-cap example with r = 1 at the origin: z = 1.5 gives 0 − √(1 − 0.25) ≈
                // −0.866.
                double temp = _pointcenterupper.Y - Math.Sqrt(Math.Pow(_radius * 1, 2) - Math.Pow(z - _pointcenterupper.Z, 2));
                if (Double.IsNaN(temp))
                    return _pointcenterupper.Y;
                return temp;
            }
            return Double.NaN;
        }

        internal override double YRightFunction(double z)
        {
            // The section is symmetric about its axis, so the right wall is the left wall mirrored
            // about that axis.
            var temp = YLeftFunction(z);
            if (Double.IsNaN(temp))
                return temp;
            // Continuing the top-cap example, a left Y of −0.866 about an axis at 0 gives a right
            // Y of 0.866.
            return 2 * _pointcenterupper.Y - temp;
        }

        #endregion

        #region OpenItemXml

        /// <summary>
        /// Reads the element written by SaveItemXml under the name "Diameter". If it is absent, the
        /// width keeps its current value. Points are recomputed in both cases.
        /// </summary>
        private void OpenItemXml(XElement xroot)
        {
            XElement xtemp = XmlHelper.SelectXElement(xroot, "Diameter");
            if (xtemp != null)
                Width = ConvertDistance(XmlHelper.XmlToFloat(xtemp.Value));
            CalcPoints();
        }

        #endregion

        #region SaveItemXml

        internal override void SaveItemXml(XElement xroot)
        {
            // Only the type tag and the width are stored, because every other dimension is derived
            // from the width.
            XElement xItem = XmlHelper.AddXElement(xroot, "Item");
            XmlHelper.AddXElement(xItem, "Type", "FormHorseshoe");
            XmlHelper.AddXElement(xItem, "Diameter", XmlHelper.FloatToXml(Width));
        }

        #endregion

        #region CopyFrom

        public override void CopyFrom(ProfileItem reference)
        {
            base.CopyFrom(reference);
            if (reference != null)
            {
                // Taking the radius alone is enough to rebuild every point, and the copy ends
                // marked as unmodified.
                _radius = (reference as ProfileItemFormBase).Radius;
                CalcPoints();
                Modified = false;
            }
        }

        #endregion
    }
}

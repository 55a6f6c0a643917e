/*
 * Models an egg-shaped cross-section of height 3r and width 2r, where r is one third of the
 * height. The shape is built from three kinds of arc: a semicircle of radius r on top, two side
 * arcs of radius 3r whose centres sit 2r across the axis, and a small arc of radius r/2 at the
 * bottom. The pieces meet at 2r and at 0.2r above the base. CalcPoints turns _ypos, _zpos and
 * _height into the key points. The outline functions read those points, and the area and perimeter
 * routines read the same points and _radius, so point-based results stay stale until CalcPoints
 * runs again. The Height and Width setters keep the 2:3 ratio by driving each other, and items are
 * either built empty or read from an XML element and saved back as an Item element.
 */
using Commander.Core.Profile.Helper;
using Constants = Commander.Core.Profile.Helper.Constants;
using Melvato.Core.Common.Helpers.Geometry;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using System;
using System.Xml.Linq;

namespace Commander.Core.Profile.Models.Items
{
    public class ProfileItemFormOvoid : ProfileItemFormBase
    {
        /// <summary>
        /// Centre of the top semicircle, 2r above the base; the upper outline and both side arcs
        /// are measured from it.
        /// </summary>
        private ProfilePoint _pointcenterupper = new ProfilePoint();
        /// <summary>
        /// Centre of the bottom arc of radius r/2, r/2 above the base.
        /// </summary>
        private ProfilePoint _pointcenterlower = new ProfilePoint();

        #region "Constructors"

        /// <summary>
        /// Builds only the nominal size list; no points are calculated by this constructor.
        /// </summary>
        public ProfileItemFormOvoid(ProfileModel profile) : base(profile)
        {
            CreateNominalSizeList();
        }

        public ProfileItemFormOvoid(ProfileModel profile, XElement xroot) : base(profile)
        {
            CreateNominalSizeList();
            // Runs after the size list is built; OpenItemXml ends with CalcPoints, so an item
            // loaded this way has its points ready.
            OpenItemXml(xroot);
        }

        #endregion

        internal override void Clear()
        {
            base.Clear();

            _itemtype = Constants.ProfileItemTypes.FormOvoid;
            // Height 1.5 with Width 1 keeps the 2:3 ratio the setters enforce, giving r = 0.5.
            Height = 1.5;
            Width = 1;
        }

        internal override void CreateNominalSizeList()
        {
            base.CreateNominalSizeList();

            // Each label pairs key × 1000 with 1.5 times that figure, joined by a fraction slash,
            // so every entry follows the same 2:3 width-to-height ratio.
            NominalSizeList.Add(0.5, "500\u2044750");
            NominalSizeList.Add(0.6, "600\u2044900");
            NominalSizeList.Add(0.7, "700\u20441050");
            NominalSizeList.Add(0.8, "800\u20441200");
            NominalSizeList.Add(0.9, "900\u20441350");
            NominalSizeList.Add(1.0, "1000\u20441500");
            NominalSizeList.Add(1.2, "1200\u20441800");
            NominalSizeList.Add(1.4, "1400\u20442100");
            NominalSizeList.Add(1.6, "1600\u20442400");
        }

        internal override void CalcPoints()
        {
            // All geometry scales with r = height / 3; height 1.5 gives r = 0.5, so the top is
            // 1.5, the widest level 1.0 and the joints 0.1 above _zpos.
            _radius = _height / 3.0;

            // Top and bottom points on each side coincide on the axis, so the outline closes in a
            // single point at each end.
            _pointlefttop = new ProfilePoint(_ypos, _zpos + _radius * 3);
            _pointrighttop = new ProfilePoint(_ypos, _zpos + _radius * 3);
            double zposmid = _zpos + _radius * 2;
            _pointcenterupper = new ProfilePoint(_ypos, zposmid);
            // Widest level at ±r, where the top semicircle meets the side arcs.
            _pointleftupper = new ProfilePoint(_ypos - _radius * 1, zposmid);
            _pointrightupper = new ProfilePoint(_ypos + _radius * 1, zposmid);
            _pointcenterlower = new ProfilePoint(_ypos, _zpos + _radius / 2);
            // The joints sit 0.2r up and ±0.4r across. From a side arc's centre (2r across, 2r up)
            // a joint is 2.4r across and 1.8r down, and 2.4² + 1.8² = 3². From (0, r/2) it is 0.4r
            // across and 0.3r down, and 0.4² + 0.3² = 0.5².
            zposmid = _zpos + _radius * (1 - 0.8);
            _pointleftlower = new ProfilePoint(_ypos - _radius * 0.4, zposmid);
            _pointrightlower = new ProfilePoint(_ypos + _radius * 0.4, zposmid);
            _pointleftbottom = new ProfilePoint(_ypos, _zpos);
            _pointrightbottom = new ProfilePoint(_ypos, _zpos);
        }

        /// <summary>
        /// Area from the base up to zpos, summed piece by piece: bottom segment, side band, then
        /// top semicircle.
        /// </summary>
        internal override double CalcArea(double zpos, bool full)
        {
            double height;
            // Height is measured from _zpos and capped at _height, so any zpos at or above the top
            // falls into the last branch.
            if (zpos < _zpos + _height) height = zpos - _zpos; else height = _height;

            if (height < 0 || ValueHelper.DoubleEqual(height, 0))
                return 0;
            // At exactly 0.2r the cut runs through both joints, so only the bottom segment of the
            // r/2 circle with chord 2 × 0.4r = 0.8r counts.
            if (ValueHelper.DoubleEqual(height, _radius * (1 - 0.8)))
            {
                double ychord = _radius * 0.4 * 2;
                return GeometryCircleHelpers.SegmentArea(_radius / 2, ychord);
            }
            else if (height < _radius * (1 - 0.8))
            {
                // Below the joints only the bottom arc is cut, and the chord comes from the r/2
                // circle at this depth.
                double yzCenterCS = GeometryCircleHelpers.SegmentChord(_radius / 2, height);
                return GeometryCircleHelpers.SegmentArea(_radius / 2, yzCenterCS);
            }
            else if (ValueHelper.DoubleEqual(height, _radius * 2.0))
            {
                double ychord = _radius * 0.4 * 2;
                double area = GeometryCircleHelpers.SegmentArea(_radius / 2, ychord);
                // Half the 3r disc minus its cap below the joint line gives the band from 0.2r to
                // 2r as if both side arcs shared the axis. The 1.2r is the distance from that
                // circle's lowest point at −r up to 0.2r.
                area += GeometryCircleHelpers.Area(_radius * 3) / 2;
                double hypotenuse = GeometryCircleHelpers.SegmentChord(_radius * 3, _radius * 1.2);
                area -= GeometryCircleHelpers.SegmentArea(_radius * 3, hypotenuse);
                // The chord at the joint line is 2 × 2.4r = 4.8r. Subtracting 1.8r × 4.8r and
                // adding 1.8r × 0.8r removes a net strip 1.8r × 4r, the gap left by the two
                // centres standing 2r either side of the axis.
                area -= _radius * 1.8 * hypotenuse;
                hypotenuse = _radius * 0.4 * 2;
                area += _radius * 1.8 * hypotenuse;
                return area;
            }
            else if (height < _radius * 2)
            {
                double yUpper = _radius * 0.4 * 2;
                double area = GeometryCircleHelpers.SegmentArea(_radius / 2, yUpper);

                // r + height is the cut's depth above the 3r circle's lowest point, so the two
                // segments differ by the side band from 0.2r up to the cut.
                yUpper = GeometryCircleHelpers.SegmentChord(_radius * 3, height + _radius);
                area += GeometryCircleHelpers.SegmentArea(_radius * 3, yUpper);
                yUpper = GeometryCircleHelpers.SegmentChord(_radius * 3, _radius * 1.2);
                area -= GeometryCircleHelpers.SegmentArea(_radius * 3, yUpper);

                // Removes the 4r-wide strip over the band's height; for r = 0.5 and height 0.6
                // that is (0.6 − 0.1) × 2.0 = 1.0.
                area -= (height - _radius * (1 - 0.8)) * (yUpper - _radius * 0.4 * 2);
                return area;
            }
            else if (height < _radius * 3)
            {
                double yUpper = _radius * 0.4 * 2;
                double area = GeometryCircleHelpers.SegmentArea(_radius / 2, yUpper);
                area += GeometryCircleHelpers.Area(_radius * 3) / 2;

                yUpper = GeometryCircleHelpers.SegmentChord(_radius * 3, _radius * 1.2);
                area -= GeometryCircleHelpers.SegmentArea(_radius * 3, yUpper);
                area -= _radius * 1.8 * yUpper;
                yUpper = _radius * 0.4 * 2;
                area += _radius * 1.8 * yUpper;
                // Above 2r the top semicircle of radius r is added whole, then its cap above the
                // cut, 3r − height deep, is taken off.
                area += GeometryCircleHelpers.Area(_radius) / 2;

                yUpper = GeometryCircleHelpers.SegmentChord(_radius, _radius * 3 - height);
                area -= GeometryCircleHelpers.SegmentArea(_radius, yUpper);
                return area;
            }
            else
            {
                // At or above the top: bottom segment, full side band and whole top semicircle.
                double yUpper = _radius * 0.4 * 2;
                double area = GeometryCircleHelpers.SegmentArea(_radius / 2, yUpper);
                area += GeometryCircleHelpers.Area(_radius * 3) / 2;
                yUpper = GeometryCircleHelpers.SegmentChord(_radius * 3, _radius * 1.2);
                area -= GeometryCircleHelpers.SegmentArea(_radius * 3, yUpper);
                area -= _radius * 1.8 * yUpper;
                yUpper = _radius * 0.4 * 2;
                area += _radius * 1.8 * yUpper;
                area += GeometryCircleHelpers.Area(_radius) / 2;
                return area;
            }
        }

        /// <summary>
        /// Outline length from the base up to zpos, with the same branch points as CalcArea but arc
        /// lengths in place of areas. The outline is arcs only, so the 4r strip has no counterpart
        /// here.
        /// </summary>
        internal override double CalcPerimeter(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            double height;
            if (zpos < _zpos + _height) height = zpos - _zpos; else height = _height;

            if (height < 0 || ValueHelper.DoubleEqual(height, 0))
                return 0;
            if (ValueHelper.DoubleEqual(height, _radius * (1 - 0.8)))
            {
                // Arc of the r/2 circle up to the joints, which are 0.2r deep.
                return GeometryCircleHelpers.SegmentArcLength(_radius / 2, _radius * (1 - 0.8));
            }
            else if ((height < _radius * (1 - 0.8)))
            {
                return GeometryCircleHelpers.SegmentArcLength(_radius / 2, height);
            }
            else if (ValueHelper.DoubleEqual(height, _radius * 2.0))
            {
                double perimeter = GeometryCircleHelpers.SegmentArcLength(_radius / 2, _radius * (1 - 0.8));
                // Half the 3r circumference minus the arc below the joint line (depth 1.2r) gives
                // both side arcs from 0.2r to 2r.
                perimeter += GeometryCircleHelpers.Circumference(_radius * 3) / 2;
                perimeter -= GeometryCircleHelpers.SegmentArcLength(_radius * 3, _radius * 1.2);
                return perimeter;
            }
            else if (height < _radius * 2)
            {
                double perimeter = GeometryCircleHelpers.SegmentArcLength(_radius / 2, _radius * (1 - 0.8));
                // r + height is the cut's depth above the lowest point of the 3r circle.
                perimeter += GeometryCircleHelpers.SegmentArcLength(_radius * 3, _radius + height);
                perimeter -= GeometryCircleHelpers.SegmentArcLength(_radius * 3, _radius * 1.2);
                return perimeter;
            }
            else if ((height < _radius * 3))
            {
                double perimeter = GeometryCircleHelpers.SegmentArcLength(_radius / 2, _radius * (1 - 0.8));
                perimeter += GeometryCircleHelpers.Circumference(_radius * 3) / 2;
                perimeter -= GeometryCircleHelpers.SegmentArcLength(_radius * 3, _radius * 1.2);
                // Adds the top semicircle, then removes its arc above the cut, 3r − height deep.
                perimeter += GeometryCircleHelpers.Circumference(_radius) / 2;
                perimeter -= GeometryCircleHelpers.SegmentArcLength(_radius, _radius * 3 - height);
                return perimeter;
            }
            else
            {
                double perimeter = GeometryCircleHelpers.SegmentArcLength(_radius / 2, _radius * (1 - 0.8));
                perimeter += GeometryCircleHelpers.Circumference(_radius * 3) / 2;
                perimeter -= GeometryCircleHelpers.SegmentArcLength(_radius * 3, _radius * 1.2);
                perimeter += GeometryCircleHelpers.Circumference(_radius) / 2;
                return perimeter;
            }
        }

        internal override double CalcWidth(double zpos)
        {
            // Distance between the two outline functions at zpos; NaN from either side passes
            // through.
            return YRightFunction(zpos) - YLeftFunction(zpos);
        }

        internal override double RadarLeft(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // When CheckZPos rejects zpos, NaN is reported instead of an outline position.
            if (!CheckZPos(zpos))
                return double.NaN;

            return YLeftFunction(zpos);
        }

        internal override double RadarRight(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            if (!CheckZPos(zpos))
                return double.NaN;

            return YRightFunction(zpos);
        }

        /// <summary>
        /// Exact matches with the passed points return the base z. When no left point is passed
        /// (its Y is NaN), the item's own bottom and upper points choose between the base z and
        /// ZFunctionBottom. Otherwise ypos between the bottom point and the passed points gives the
        /// base z, and anything else NaN.
        /// </summary>
        internal override double CalcRadarBottom(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            if (ValueHelper.DoubleEqual(ypos, pointleft.Y))
                return _pointleftbottom.Z;
            if (ValueHelper.DoubleEqual(ypos, pointright.Y))
                return _pointrightbottom.Z;
            if (double.IsNaN(pointleft.Y))
            {
                if (ValueHelper.DoubleEqual(ypos, _pointleftbottom.Y))
                    return _pointleftbottom.Z;
                if (ValueHelper.DoubleEqual(ypos, _pointrightbottom.Y))
                    return _pointrightbottom.Z;

                if (ypos > _pointleftbottom.Y && ypos < _pointrightbottom.Y)
                    return _pointleftbottom.Z;
                if (ypos > _pointleftupper.Y && ypos < _pointleftbottom.Y)
                    return ZFunctionBottom(ypos);
                if (ypos > _pointrightbottom.Y && ypos < _pointrightupper.Y)
                    return ZFunctionBottom(ypos);
            }
            if (ypos > _pointleftbottom.Y && ypos < pointleft.Y)
                return _pointleftbottom.Z;
            if (ypos < pointright.Y && ypos > _pointrightbottom.Y)
                return _pointrightbottom.Z;

            return double.NaN;
        }

        internal override double RadarTop(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // NaN for every ypos; no top position is offered here.
            return double.NaN;
        }

        /// <summary>
        /// Lower outline: the bottom arc for |y − axis| &lt; 0.4r is checked first, then the side
        /// arcs out to ±r; NaN beyond.
        /// </summary>
        public override double ZFunctionBottom(double y)
        {
            if (ValueHelper.DoubleEqual(_pointleftlower.Y, y) || ValueHelper.DoubleEqual(_pointrightlower.Y, y))
                return _pointleftlower.Z;

            if (ValueHelper.DoubleEqual(_pointcenterlower.Y, y))
                return _pointleftbottom.Z;
            if ((_pointcenterlower.Y - _radius * 0.4 < y) && (_pointcenterlower.Y + _radius * 0.4 > y))
            {
                double result = _pointcenterlower.Z - Math.Sqrt(Math.Pow(_radius / 2, 2) - Math.Pow(y - _pointcenterlower.Y, 2));
                // A negative root from rounding at an arc end makes Math.Sqrt return NaN, so the
                // centre z is used instead.
                if (double.IsNaN(result)) return _pointcenterlower.Z;
                return result;
            }

            if ((_pointcenterupper.Y - _radius * 1 < y) && (_pointcenterupper.Y > y))
            {
                // The left side arc is centred 2r to the right of the axis with radius 3r, so z =
                // zc - sqrt(9r² - dy²), with dy measured from that centre.
                double result = _pointcenterupper.Z - Math.Sqrt(Math.Pow(_radius * 3, 2) - Math.Pow(y - (_pointcenterupper.Y + _radius * 2), 2));
                if (double.IsNaN(result)) return _pointcenterupper.Z;
                return result;
            }
            if ((_pointcenterupper.Y < y) && (_pointcenterupper.Y + _radius * 1 > y))
            {
                // Mirror of the left arc: centre 2r to the left of the axis.
                double result = _pointcenterupper.Z - Math.Sqrt(Math.Pow(_radius * 3, 2) - Math.Pow(y - (_pointcenterupper.Y - _radius * 2), 2));
                if (double.IsNaN(result)) return _pointcenterupper.Z;
                return result;
            }
            return double.NaN;
        }

        public override double ZFunctionTop(double y)
        {
            // At ±r the top semicircle meets its centre height; inside that it follows the circle
            // of radius r, and outside it NaN.
            if (ValueHelper.DoubleEqual(_pointleftupper.Y, y) || ValueHelper.DoubleEqual(_pointrightupper.Y, y))
                return _pointcenterupper.Z;

            if (ValueHelper.DoubleEqual(_pointcenterupper.Y, y))
                return _pointcenterupper.Z + _radius;
            if ((_pointcenterupper.Y - _radius < y) && (_pointcenterupper.Y + _radius > y))
            {
                double result = _pointcenterupper.Z + Math.Sqrt(Math.Pow(_radius, 2) - Math.Pow(y - _pointcenterupper.Y, 2));
                if (double.IsNaN(result)) return _pointcenterupper.Z;
                return result;
            }
            return double.NaN;
        }

        /// <summary>
        /// Side arcs between the joints (±0.4r) and the widest points (±r), each side on the 3r
        /// circle centred 2r across the axis. The right-hand exact matches return the left points'
        /// z, which is the same height by symmetry.
        /// </summary>
        public override double ZFunctionMiddle(double y)
        {
            if (ValueHelper.DoubleEqual(_pointleftupper.Y, y))
                return _pointleftupper.Z;
            if (ValueHelper.DoubleEqual(_pointleftlower.Y, y))
                return _pointleftlower.Z;
            if ((_pointleftupper.Y < y) && (_pointleftlower.Y > y))
            {
                double result = _pointcenterupper.Z - Math.Sqrt(Math.Pow(_radius * 3, 2) - Math.Pow(y - (_pointcenterupper.Y + _radius * 2), 2));
                if (double.IsNaN(result)) return _pointcenterupper.Z;
                return result;
            }

            if (ValueHelper.DoubleEqual(_pointrightupper.Y, y))
                return _pointleftupper.Z;
            if (ValueHelper.DoubleEqual(_pointrightlower.Y, y))
                return _pointleftlower.Z;
            if ((_pointrightlower.Y < y) && (_pointrightupper.Y > y))
            {
                double result = _pointcenterupper.Z - Math.Sqrt(Math.Pow(_radius * 3, 2) - Math.Pow(y - (_pointcenterupper.Y - _radius * 2), 2));
                if (double.IsNaN(result)) return _pointcenterupper.Z;
                return result;
            }
            return double.NaN;
        }

        /// <summary>
        /// Left outline y for height z, by band: small arc up to 0.2r, side arc up to 2r, top
        /// semicircle up to 3r; NaN below the base or above the top. With r = 0.5, z = _zpos + 1.0
        /// gives _ypos − 0.5.
        /// </summary>
        internal override double YLeftFunction(double z)
        {
            if (double.IsNaN(z)) return double.NaN;

            if (ValueHelper.DoubleEqual(_pointleftbottom.Z, z) || ValueHelper.DoubleEqual(_pointlefttop.Z, z))
                return _pointcenterupper.Y;
            if (_pointleftbottom.Z > z)
                return double.NaN;
            if (ValueHelper.DoubleEqual(_pointleftlower.Z, z))
                return _pointleftlower.Y;
            if (_pointleftlower.Z > z)
            {
                double result = _pointcenterlower.Y - Math.Sqrt(Math.Pow(_radius / 2, 2) - Math.Pow(z - _pointcenterlower.Z, 2));
                if (double.IsNaN(result)) return _pointcenterlower.Y;
                return result;
            }
            if (ValueHelper.DoubleEqual(_pointleftupper.Z, z))
                return _pointleftupper.Y;
            if (_pointleftupper.Z > z)
            {
                // Side arc solved for y: its centre is 2r right of the axis, so y = yc + 2r −
                // sqrt(9r² − dz²).
                double result = _pointcenterupper.Y + _radius * 2 - Math.Sqrt(Math.Pow(_radius * 3, 2) - Math.Pow(z - _pointcenterupper.Z, 2));
                if (double.IsNaN(result)) return _pointcenterupper.Y;
                return result;
            }
            if (_pointlefttop.Z > z)
            {
                double result = _pointcenterupper.Y - Math.Sqrt(Math.Pow(_radius * 1, 2) - Math.Pow(z - _pointcenterupper.Z, 2));
                if (double.IsNaN(result)) return _pointcenterupper.Y;
                return result;
            }
            return double.NaN;
        }

        internal override double YRightFunction(double z)
        {
            double result = YLeftFunction(z);
            // NaN from the left side passes through unchanged.
            if (double.IsNaN(result)) return result;
            return -(result);
        }

        /// <summary>
        /// Writes the fields directly, so the setters' 2:3 coupling and change notifications are
        /// bypassed, and a missing element leaves its field as it was. CalcPoints derives
        /// everything from _height, so the loaded width does not shape the points.
        /// </summary>
        private void OpenItemXml(XElement xroot)
        {
            var xel = XmlHelper.SelectXElement(xroot, "Height");
            if (xel != null) _height = ConvertDistance(XmlHelper.XmlToFloat(xel.Value));
            xel = XmlHelper.SelectXElement(xroot, "Width");
            if (xel != null) _width = ConvertDistance(XmlHelper.XmlToFloat(xel.Value));
            CalcPoints();
        }

        internal override void SaveItemXml(XElement xroot)
        {
            // Appends one Item element holding the type name and the stored _height and _width;
            // ConvertDistance is not applied on the way out.
            var xel = XmlHelper.AddXElement(xroot, "Item");
            XmlHelper.AddXElement(xel, "Type", "FormOvoid");
            XmlHelper.AddXElement(xel, "Height", XmlHelper.FloatToXml(_height));
            XmlHelper.AddXElement(xel, "Width", XmlHelper.FloatToXml(_width));
        }

        #region "Properties"

        public override double Width
        {
            get { return base.Width; }
            set
            {
                // NaN is refused, but a change notification still goes out so a bound view reads
                // back the unchanged width.
                if (double.IsNaN(value))
                {
                    base.RaisePropertyChanged(() => Width);
                    return;
                }
                value = ConvertDistance(value);

                if (_width != value)
                {
                    // Negative widths are refused the same way.
                    if (value < 0)
                    {
                        base.RaisePropertyChanged(() => Width);
                        return;
                    }
                    // A valid width fixes everything else: r = w / 2 and height = 3r, so width 0.8
                    // gives r 0.4 and height 1.2.
                    _radius = value / 2;
                    _height = _radius * 3;
                    // Height is notified before base.Width stores the new width, since _height was
                    // written directly above.
                    base.RaisePropertyChanged(() => Height);
                    base.Width = value;
                }
            }
        }

        public override double Height
        {
            get { return base.Height; }
            set
            {
                if (double.IsNaN(value)) { base.RaisePropertyChanged(() => Height); return; }
                value = ConvertDistance(value);

                if (_height != value)
                {
                    if (value < 0)
                    {
                        base.RaisePropertyChanged(() => Height);
                        return;
                    }
                    _height = value;
                    // Hands off to the Width setter, which recomputes r and resets _height to 3r;
                    // height 1.5 gives width 1.0 and r 0.5. If the derived width equals the
                    // current one, that setter changes nothing, so only _height is updated here.
                    Width = _height * 2/ 3;
                }
            }
        }

        #endregion

        public override void CopyFrom(ProfileItem reference)
        {
            base.CopyFrom(reference);

            if (reference != null)
            {
                // Radius is taken from the reference, then CalcPoints rebuilds every point from
                // the copied state.
                _radius = (reference as ProfileItemFormBase).Radius;
                CalcPoints();
                // Cleared after the copy so the copy itself is not reported as a change.
                Modified = false;
            }
        }
    }
}

/*
 * Models a trapezoid-shaped item in a cross-section profile, where the top and bottom edges each
 * have their own left position and width, and height and base level come from the base class. Each
 * setter checks its input, rounds it through the distance converter and keeps the overall width
 * and left fields in step. Once the item sits in a profile (ItemIndex > -1), a setter also marks
 * the item modified, rebuilds the four corner points with CalcPoints and asks the profile to
 * recalculate. The area, perimeter and radar methods read only those cached corners, so CalcPoints
 * must run after every change to the geometry fields. XML load and save and CopyFrom carry the
 * same fields.
 */
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Equations;
using Commander.Core.Profile.Helper.Roughness;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using System;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace Commander.Core.Profile.Models.Items
{
    public class ProfileItemTrapeze : ProfileItemSedimentBase
    {
        /// <summary>
        /// Width of the top edge, measured rightward from _ypostop.
        /// </summary>
        private double _widthtop = 0;

        private double _widthbottom = 0;

        /// <summary>
        /// Left Y of the top and bottom edges; the NaN starting values are replaced by 0 in Clear
        /// before either constructor returns.
        /// </summary>
        private double _ypostop = double.NaN;

        private double _yposbottom = double.NaN;

        /// <summary>
        /// Returns the full horizontal extent, from the leftmost left edge to the rightmost right
        /// edge. Example: top at 0 with width 2 and bottom at 1 with width 3 gives 0+2 &gt; 1+3
        /// false, so 1-0+3 = 4. Setting a value makes top and bottom equally wide, which turns the
        /// item into a rectangle.
        /// </summary>
        public double Width
        {
            get
            {
                if (_ypostop < _yposbottom)
                {
                    if (_ypostop + _widthtop > _yposbottom + _widthbottom)
                        return _widthtop;
                    return _yposbottom - _ypostop + _widthbottom;
                }
                else
                {
                    if (_yposbottom + _widthbottom > _ypostop + _widthtop)
                        return _widthbottom;
                    return _ypostop - _yposbottom + _widthtop;
                }
            }

            set
            {
                _width = value;
                _widthbottom = value;
                _widthtop = value;

                // A negative ItemIndex means the item is not yet in the profile list, so there are
                // no points or profile totals to refresh.
                if (ItemIndex > -1)
                {
                    Modified = true;
                    CalcPoints();
                    Profile.UpdateCalculations(true);
                }
            }
        }

        public double WidthTop
        {
            get
            {
                return _widthtop;
            }

            set
            {
                // A NaN input is rejected, and the change notification lets bound controls show
                // the stored value again.
                if (Double.IsNaN(value))
                {
                    RaisePropertyChanged(() => WidthTop);
                    return;
                }
                // Converting to the display string and back rounds the value to the precision the
                // converter shows, so the equality check below compares like with like.
                string v = (string)distanceconverter.Convert(value, null, null, null);
                value = (double)distanceconverter.ConvertBack(v, null, null, null);

                if (_widthtop != value)
                {
                    if (value < 0)
                    {
                        RaisePropertyChanged(() => WidthTop);
                        return;
                    }

                    // When the edges were equally wide, or the bottom is zero, the top is kept
                    // centred by moving its left end half the change. Example: width 2 to 4 moves
                    // _ypostop left by 1.
                    if (_widthtop == _widthbottom || _widthbottom == 0)
                    {
                        _ypostop -= (value - _widthtop) / 2;
                        RaisePropertyChanged(() => YPosTop);
                    }

                    _widthtop = value;

                    // _width is only raised here; narrowing the top does not lower it.
                    if (_widthtop > _widthbottom)
                    {
                        _width = _widthtop;
                        RaisePropertyChanged(() => Width);
                    }

                    if (ItemIndex > -1)
                    {
                        Modified = true;
                        CalcPoints();
                        Profile.UpdateCalculations(true);
                    }

                }
            }
        }

        public double WidthBottom
        {
            get
            {
                return _widthbottom;
            }

            set
            {
                if (Double.IsNaN(value))
                {
                    RaisePropertyChanged(() => WidthBottom);
                    return;
                }
                string v = (string)distanceconverter.Convert(value, null, null, null);
                value = (double)distanceconverter.ConvertBack(v, null, null, null);

                if (_widthbottom != value)
                {
                    if (value < 0)
                    {
                        RaisePropertyChanged(() => WidthBottom);
                        return;
                    }

                    // Same centring rule as WidthTop, applied to the bottom edge. Example: width 4
                    // to 2 moves _yposbottom right by 1.
                    if (_widthbottom == _widthtop || _widthbottom == 0)
                    {
                        _yposbottom -= (value - _widthbottom) / 2;
                        RaisePropertyChanged(() => YPosBottom);
                    }

                    _widthbottom = value;

                    if (_widthbottom > _widthtop)
                    {
                        _width = _widthbottom;
                        RaisePropertyChanged(() => Width);
                    }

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
        /// Moves both edges to the same left position and gives no getter here. It passes false to
        /// UpdateCalculations, where the width and edge setters pass true.
        /// </summary>
        public double YPos
        {
            set
            {
                _ypos = value;
                _yposbottom = value;
                _ypostop = value;

                if (ItemIndex > -1)
                {
                    Modified = true;
                    CalcPoints();
                    Profile.UpdateCalculations(false);
                }
            }
        }


        public double YPosTop
        {
            get
            {
                return _ypostop;
            }

            set
            {
                if (Double.IsNaN(value))
                {
                    RaisePropertyChanged(() => YPosTop);
                    return;
                }
                string v = (string)distanceconverter.Convert(value, null, null, null);
                value = (double)distanceconverter.ConvertBack(v, null, null, null);

                if (_ypostop != value)
                {
                    _ypostop = value;

                    // _ypos follows the top edge only when that edge becomes the leftmost.
                    if (_ypostop < _yposbottom)
                        _ypos = _ypostop;

                    _ypostop = value;

                    if (ItemIndex > -1)
                    {
                        Modified = true;
                        CalcPoints();
                        Profile.UpdateCalculations(true);
                    }
                }
            }
        }

        public double YPosBottom
        {
            get
            {
                return _yposbottom;
            }

            set
            {
                if (Double.IsNaN(value))
                {
                    RaisePropertyChanged(() => YPosBottom);
                    return;
                }
                string v = (string)distanceconverter.Convert(value, null, null, null);
                value = (double)distanceconverter.ConvertBack(v, null, null, null);

                if (_yposbottom != value)
                {
                    _yposbottom = value;

                    // _ypos follows the bottom edge only when that edge becomes the leftmost.
                    if (_yposbottom < _ypostop)
                        _ypos = _yposbottom;

                    if (ItemIndex > -1)
                    {
                        Modified = true;
                        CalcPoints();
                        Profile.UpdateCalculations(true);
                    }
                }
            }
        }

        public ProfileItemTrapeze(ProfileModel profile) : base(profile)
        {
            Clear();
        }

        public ProfileItemTrapeze(ProfileModel profile, XElement xroot) : base(profile)
        {
            Clear();
            // Clear runs first, so any element missing from the XML keeps a zero value.
            OpenItemXml(xroot);
        }

        internal override void Clear()
        {
            base.Clear();
            _itemtype = ProfileItemTypes.Trapeze;
            _widthtop = 0;
            _widthbottom = 0;
            _ypostop = 0;
            _yposbottom = 0;
        }

        /// <summary>
        /// Y is horizontal and Z vertical. The bottom corners sit at _zpos and the top corners at
        /// _zpos + _height, and each right corner is its left corner plus that edge's width.
        /// </summary>
        internal override void CalcPoints()
        {
            _pointlefttop = new ProfilePoint(_ypostop, _zpos + _height);
            _pointleftbottom = new ProfilePoint(_yposbottom, _zpos);
            _pointrighttop = new ProfilePoint(_ypostop + _widthtop, _zpos + _height);
            _pointrightbottom = new ProfilePoint(_yposbottom + _widthbottom, _zpos);
        }

        /// <summary>
        /// Returns the area of the part of the item below the level zpos, or the whole area once
        /// zpos reaches the top. Example: bottom 2, top 4, height 2, base 0, zpos 1 gives a cut
        /// width of 3 and (2+3)/2*1 = 2.5. The full item gives (2+4)/2*2 = 6.
        /// </summary>
        internal override double CalcArea(double zpos, bool full)
        {

            // IF it is not a full item  
            // IF top and bottom is zero this item is louted - retrun no area - it is not part of the profile
            if (!full && ValueHelper.DoubleEqual(_widthtop, 0) && ValueHelper.DoubleEqual(_widthbottom, 0))
                return 0;

            // IF it is not a full item and top is zero but this item is not the top item - retrun no area - it is not part of the profile
            if (!full && ValueHelper.DoubleEqual(_widthtop, 0) && ItemIndex != Profile.ProfileList.ProfileItemTop.ItemIndex)
                return 0;

            double height;

            // The height is clipped to the item. A zpos under the base gives a negative height and
            // no area.
            if (zpos < _zpos + _height)
                height = zpos - _zpos;
            else
                height = _height;

            if (height < 0)
                return 0;

            double area;
            if (height < _height)
            {
                // The width at the cut level comes from interpolating both slanted edges, so the
                // part below is itself a trapezoid.
                double width = YRightFunction(zpos) - YLeftFunction(zpos);
                area = (_widthbottom + width) / 2 * height;
            }
            else
            {
                area = ((_widthbottom + _widthtop) / 2) * _height;
            }

            return area;
        }

        /// <summary>
        /// Adds the lengths of both side edges up to zpos, then the bottom. If neither neighbouring
        /// point is set (both Y are NaN), the full bottom width is added. Otherwise only the
        /// horizontal gaps between each given point and the matching bottom corner are added.
        /// </summary>
        internal override double CalcPerimeter(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // These are the same exclusion rules as CalcArea, but here they apply whether or not
            // the item is full.
            if (ValueHelper.DoubleEqual(_widthtop, 0) && ValueHelper.DoubleEqual(_widthbottom, 0))
                return 0;
            else if (ValueHelper.DoubleEqual(_widthtop, 0) && ItemIndex != Profile.ProfileList.ProfileItemTop.ItemIndex)
                return 0;

            double perimeter;

            double height;

            if (zpos < _zpos + _height)
                height = zpos - _zpos;
            else
                height = _height;

            if (height < 0)
                return 0;

            if (height < _height)
            {
                perimeter = ProfileEquations.LineSegment(new ProfilePoint(this.YLeftFunction(zpos), zpos), _pointleftbottom);
                perimeter += ProfileEquations.LineSegment(new ProfilePoint(this.YRightFunction(zpos), zpos), _pointrightbottom);
            }
            else
            {
                perimeter = ProfileEquations.LineSegment(_pointlefttop, _pointleftbottom);
                perimeter += ProfileEquations.LineSegment(_pointrighttop, _pointrightbottom);
            }

            //perimeter
            if (Double.IsNaN(pointleft.Y) && Double.IsNaN(pointright.Y))
            {
                perimeter = perimeter + _widthbottom;
            }
            else
            {
                perimeter += Math.Abs(pointleft.Y - _pointleftbottom.Y);
                perimeter += Math.Abs(pointright.Y - _pointrightbottom.Y);
            }

            return perimeter;
        }

        /// <summary>
        /// This is the roughness-aware variant of the perimeter. For each side, a NaN result from
        /// RoughnessHelper skips that side. A zero result adds the clipped height only if the side
        /// is vertical. Any other result adds the length of the edge piece between the two returned
        /// Y values, with their Z taken from the edge. The bottom adds RoughnessWidth results, for
        /// the whole bottom or for the two gaps next to the neighbouring points.
        /// </summary>
        internal override double CalcPerimeter(double zpos, int index, ProfilePoint pointleft, ProfilePoint pointright)
        {
            double perimeter = 0;

            if (ValueHelper.DoubleEqual(_widthtop, 0) && ValueHelper.DoubleEqual(_widthbottom, 0))
                return 0;
            else if (ValueHelper.DoubleEqual(_widthtop, 0) && ItemIndex != Profile.ProfileList.ProfileItemTop.ItemIndex)
                return 0;

            double height;

            if (zpos < _zpos + _height)
                height = zpos - _zpos;
            else
                height = _height;

            if (height < 0)
                return 0;


            double roughness, ypos, zpos2;

            // Left
            roughness = RoughnessHelper.RoughnessWidthTrapeze(Profile, index, _pointlefttop, _pointleftbottom, zpos, out ypos, out zpos2);
            if (!Double.IsNaN(roughness))
            {
                if (ValueHelper.DoubleEqual(roughness, 0))
                {
                    if (ValueHelper.DoubleEqual(_pointleftbottom.Y, _pointlefttop.Y))
                        perimeter = perimeter + height;
                }
                else
                {
                    // calc y-value for start and stop of the part inside the item
                    double y1 = ProfileEquations.LinearInterpolationY(_pointlefttop, _pointleftbottom, ypos);
                    double y2 = ProfileEquations.LinearInterpolationY(_pointlefttop, _pointleftbottom, zpos2);

                    perimeter = perimeter + ProfileEquations.LineSegment(new ProfilePoint(ypos, y1), new ProfilePoint(zpos2, y2));
                }


            }

            // Right
            roughness = RoughnessHelper.RoughnessWidthTrapeze(Profile, index, _pointrightbottom, _pointrighttop, zpos, out ypos, out zpos2);
            if (!Double.IsNaN(roughness))
            {
                if (ValueHelper.DoubleEqual(roughness, 0))
                {
                    if (ValueHelper.DoubleEqual(_pointrightbottom.Y, _pointrighttop.Y))
                        perimeter = perimeter + height;
                }
                else
                {
                    // calc y-value for start and stop of the part inside the item
                    double y1 = ProfileEquations.LinearInterpolationY(_pointrightbottom, _pointrighttop, ypos);
                    double y2 = ProfileEquations.LinearInterpolationY(_pointrightbottom, _pointrighttop, zpos2);

                    perimeter = perimeter + ProfileEquations.LineSegment(new ProfilePoint(ypos, y1), new ProfilePoint(zpos2, y2));
                }
            }

            // Bottom
            if (Double.IsNaN(pointleft.Y) && Double.IsNaN(pointright.Y))
            {
                roughness = RoughnessHelper.RoughnessWidth(Profile, index, _pointleftbottom.Y, _pointrightbottom.Y, false);
                if (!Double.IsNaN(roughness))
                    perimeter = perimeter + roughness;
            }
            else
            {
                roughness = RoughnessHelper.RoughnessWidth(Profile, index, pointleft.Y,  _pointleftbottom.Y, false);
                if (!Double.IsNaN(roughness))
                    perimeter = perimeter + roughness;

                roughness = RoughnessHelper.RoughnessWidth(Profile, index, pointright.Y, _pointrightbottom.Y, false);
                if (!Double.IsNaN(roughness))
                    perimeter = perimeter + roughness;
            }

            return perimeter;
        }

        /// <summary>
        /// Returns the left edge's Y at height zpos, or NaN when CheckZPos rejects the height.
        /// </summary>
        internal override double RadarLeft(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            if (CheckZPos(zpos) == false)
                return Double.NaN;

            return YLeftFunction(zpos);
        }

        internal override double RadarRight(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            if (CheckZPos(zpos) == false)
                return Double.NaN;

            return YRightFunction(zpos);
        }

        /// <summary>
        /// Returns the Z of the item's lower boundary at ypos, or NaN if no lower boundary lies
        /// there. Where a top corner overhangs its bottom corner, the slanted edge between them is
        /// the lower boundary. Otherwise the flat bottom is used: across its full width when no
        /// left neighbour point is given, or only between each bottom corner and the given
        /// neighbour point.
        /// </summary>
        internal override double CalcRadarBottom(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // Both top corners share the same Z, so returning the left top Z also fits the right
            // corner.
            if (ValueHelper.DoubleEqual(ypos, _pointlefttop.Y) && _pointlefttop.Y < _pointleftbottom.Y)
                return _pointlefttop.Z;

            if (ValueHelper.DoubleEqual(ypos, _pointrighttop.Y) && _pointrighttop.Y > _pointrightbottom.Y)
                return _pointlefttop.Z;

            if (_pointlefttop.Y < _pointleftbottom.Y)
            {
                if (ValueHelper.DoubleEqual(ypos, _pointleftbottom.Y))
                    return _pointleftbottom.Z;
                else if(ypos > _pointlefttop.Y && ypos < _pointleftbottom.Y)
                    return ProfileEquations.LinearInterpolationY(_pointlefttop, _pointleftbottom, ypos);
            }
                

            if (_pointrighttop.Y > _pointrightbottom.Y)
            {
                if (ValueHelper.DoubleEqual(ypos, _pointrightbottom.Y))
                    return _pointrightbottom.Z;
                else if (ypos > _pointrightbottom.Y && ypos < _pointrighttop.Y)
                    return ProfileEquations.LinearInterpolationY(_pointrighttop, _pointrightbottom, ypos);
            }
                
            // Only pointleft.Y is checked for NaN; in the else branch pointright is used as well.
            if (Double.IsNaN(pointleft.Y))
            {
                if (ypos > _pointleftbottom.Y && ypos < _pointrightbottom.Y)
                    return _pointleftbottom.Z;
            }
            else
            {
                if (ValueHelper.DoubleEqual(ypos, pointleft.Y))
                    return _pointleftbottom.Z;
                if (ValueHelper.DoubleEqual(ypos, pointright.Y))
                    return _pointrightbottom.Z;
                if (ypos > _pointleftbottom.Y && ypos < pointleft.Y)
                    return _pointleftbottom.Z;
                if (ypos < _pointrightbottom.Y && ypos>pointright.Y)
                    return _pointrightbottom.Z;
            }

            return Double.NaN;
        }

        /// <summary>
        /// Returns the Z of the upper boundary along a side that leans inward, where the bottom
        /// corner lies outside the top corner, by interpolating that slanted edge. It returns NaN
        /// elsewhere, including over the flat top.
        /// </summary>
        internal override double RadarTop(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            // left
            if (PointLeftBottom.Y < PointLeftTop.Y)
            {
                if (ValueHelper.DoubleEqual(PointLeftBottom.Y, ypos))
                    return PointLeftBottom.Z;
                else if (PointLeftBottom.Y < ypos && ypos < PointLeftTop.Y)
                    return ProfileEquations.LinearInterpolationY(PointLeftBottom, PointLeftTop, ypos);
            }

            // right
            if (PointRightTop.Y < PointRightBottom.Y)
            {
                // Both bottom corners share the same Z, so the left bottom Z also fits the right
                // corner here.
                if (ValueHelper.DoubleEqual(PointRightBottom.Y, ypos))
                    return PointLeftBottom.Z;
                else if (PointRightTop.Y < ypos && ypos < PointRightBottom.Y)
                    return ProfileEquations.LinearInterpolationY(PointRightTop, PointRightBottom, ypos);
            }

            return Double.NaN;
        }

        /// <summary>
        /// The function is describing the left border of the item
        /// </summary>
        /// <param name="z">The height</param>
        /// <returns></returns>
        public double YLeftFunction(double z)
        {
            return ProfileEquations.LinearInterpolationZ(_pointlefttop, _pointleftbottom, z);
        }
        /// <summary>
        /// The function is describing the right border of the item
        /// </summary>
        /// <param name="z">The height</param>
        /// <returns></returns>
        public double YRightFunction(double z)
        {
            return ProfileEquations.LinearInterpolationZ(_pointrighttop, _pointrightbottom, z);
        }

        /// <summary>
        /// A vertical edge has no single Z for a given Y, so the top Z is returned. That check uses
        /// exact equality, not DoubleEqual.
        /// </summary>
        public double ZLeftFunction(double y)
        {
            if (_pointlefttop.Y.Equals(_pointleftbottom.Y))
                return _pointlefttop.Z;
            else
                return ProfileEquations.LinearInterpolationY(_pointlefttop, _pointleftbottom, y);

        }
        public double ZRightFunction(double y)
        {
            if (_pointrighttop.Y.Equals(_pointrightbottom.Y))
                return _pointrighttop.Z;
            else
                return ProfileEquations.LinearInterpolationY(_pointrighttop, _pointrightbottom, y);
        }
        /// <summary>
        /// Each element is optional and goes through ConvertDistance. TopLeft and BottomLeft hold
        /// the left Y of each edge. _ypos is not read here. The points are rebuilt at the end
        /// because the fields are set directly, bypassing the setters.
        /// </summary>
        private void OpenItemXml(XElement xroot)
        {
            XElement xitem = XmlHelper.SelectXElement(xroot, "Height");
            if (xitem != null)
                _height = ConvertDistance(XmlHelper.XmlToFloat(xitem.Value));

            xitem = XmlHelper.SelectXElement(xroot, "PosHeight");
            if (xitem != null)
                _zpos = ConvertDistance(XmlHelper.XmlToFloat(xitem.Value));

            xitem = XmlHelper.SelectXElement(xroot, "TopWidth");
            if (xitem != null)
                _widthtop = ConvertDistance(XmlHelper.XmlToFloat(xitem.Value));

            xitem = XmlHelper.SelectXElement(xroot, "BottomWidth");
            if (xitem != null)
                _widthbottom = ConvertDistance(XmlHelper.XmlToFloat(xitem.Value));

            xitem = XmlHelper.SelectXElement(xroot, "TopLeft");
            if (xitem != null)
                _ypostop = ConvertDistance(XmlHelper.XmlToFloat(xitem.Value));

            xitem = XmlHelper.SelectXElement(xroot, "BottomLeft");
            if (xitem != null)
                _yposbottom = ConvertDistance(XmlHelper.XmlToFloat(xitem.Value));

            xitem = XmlHelper.SelectXElement(xroot, "Width");
            if (xitem != null)
                _width = ConvertDistance(XmlHelper.XmlToFloat(xitem.Value));

            CalcPoints();
        }
        /// <summary>
        /// Writes the same element names that OpenItemXml reads, plus a Type element, so a saved
        /// item loads back with the same geometry.
        /// </summary>
        internal override void SaveItemXml(XElement xroot)
        {
            XElement tag = XmlHelper.AddXElement(xroot, "Item");
            XmlHelper.AddXElement(tag, "Type", "Trapeze");
            XmlHelper.AddXElement(tag, "Height", XmlHelper.FloatToXml(_height));
            XmlHelper.AddXElement(tag, "PosHeight", XmlHelper.FloatToXml(_zpos));
            XmlHelper.AddXElement(tag, "TopWidth", XmlHelper.FloatToXml(_widthtop));
            XmlHelper.AddXElement(tag, "BottomWidth", XmlHelper.FloatToXml(_widthbottom));
            XmlHelper.AddXElement(tag, "TopLeft", XmlHelper.FloatToXml(_ypostop));
            XmlHelper.AddXElement(tag, "BottomLeft", XmlHelper.FloatToXml(_yposbottom));
            XmlHelper.AddXElement(tag, "Width", XmlHelper.FloatToXml(_width));
        }

        /// <summary>
        /// Copies the four edge fields through their getters after the base copy. It then rebuilds
        /// the points, and clears Modified so the copy does not count as an edit.
        /// </summary>
        public override void CopyFrom(ProfileItem reference)
        {
            base.CopyFrom(reference);

            if (reference is null) { return; }
            _widthtop = (reference as ProfileItemTrapeze).WidthTop;
            _widthbottom = (reference as ProfileItemTrapeze).WidthBottom;
            _ypostop = (reference as ProfileItemTrapeze).YPosTop;
            _yposbottom = (reference as ProfileItemTrapeze).YPosBottom;

            CalcPoints();
            Modified = false;
        }
    }
}

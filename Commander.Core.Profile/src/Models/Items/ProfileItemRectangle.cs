/*
 * Models an axis-aligned rectangular profile element from a left edge _ypos, a bottom _zpos, a
 * width and a height, and answers the base class's geometric queries at a given level. CalcPoints
 * derives the four corners from those values, and it has to run after loading or copying because
 * the area, perimeter and radar methods read the corners. Area and perimeter clip the element at
 * the queried level zpos, and the base class wraps them to take out sediment. When the Y values of
 * pointleft and pointright are not NaN, they limit which part of the bottom is counted or
 * reported. The four dimensions round-trip through an XML Item element.
 */
using System;
using System.Xml.Linq;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Roughness;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;

namespace Commander.Core.Profile.Models.Items
{
    public class ProfileItemRectangle : ProfileItemSedimentBase
    {
        #region properties


        public double WidthTop
        {
            get
            {
                return double.NaN;
            }
        }

        public double WidthBottom
        {
            get
            {
                return double.NaN;
            }
        }

        #endregion

        #region init

        public ProfileItemRectangle(ProfileModel profile) : base(profile)
        {
            Clear();
        }

        public ProfileItemRectangle(ProfileModel profile, XElement xroot) : base(profile)
        {
            // Reset first so that any of the four XML elements that is absent leaves the value set
            // by Clear.
            Clear();
            OpenItemXml(xroot);
        }

        internal override void Clear()
        {
            base.Clear();
            // Set after the base reset so the type ends as Rectangle whatever the base assigns.
            _itemtype = ProfileItemTypes.Rectangle;
        }

        #endregion

        #region calc

        /// <summary>
        /// Y grows rightward from _ypos and Z upward from _zpos; e.g. _ypos=1, _zpos=2, width 3,
        /// height 4 give corners (1,6), (1,2), (4,6), (4,2).
        /// </summary>
        internal override void CalcPoints()
        {
            _pointlefttop = new ProfilePoint(_ypos, _zpos + _height);
            _pointleftbottom = new ProfilePoint(_ypos, _zpos);
            _pointrighttop = new ProfilePoint(_ypos + _width, _zpos + _height);
            _pointrightbottom = new ProfilePoint(_ypos + _width, _zpos);
        }

        internal override double CalcArea(double zpos, bool full)
        {
            if (!full && ValueHelper.DoubleEqual(_width, 0)) { return 0d; }

            // Wetted height is the level minus the bottom, capped at the full height; e.g. bottom
            // 2, height 4: level 4 gives 2, level 7 gives 4.
            double height;
            if (zpos < _zpos + _height) { height = zpos - _zpos; }
            else { height = _height; }

            // A level at or below the bottom yields no area.
            if (height <= 0d) { return 0d; }

            // With width 3 the two cases above give 6 and 12.
            return _width * height;
        }

        internal override double CalcPerimeter(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            if (ValueHelper.DoubleEqual(_width, 0)) { return 0d; }

            double height;
            if (zpos < _zpos + _height) { height = zpos - _zpos; }
            else { height = _height; }

            // Strictly below the bottom gives 0; a level exactly at the bottom still counts the
            // bottom, with no wall length.
            if (height < 0d) { return 0d; }

            double result = 0d;
            
            if (height > 0d) { result = 2 * height; }
            // Without limiting points the whole bottom counts; e.g. width 3 and wetted height 2
            // give 4 + 3 = 7.
            if (double.IsNaN(pointleft.Y) && double.IsNaN(pointright.Y))
            {
                result += _width;
            }
            else
            {
                // Otherwise only the stretch from each point to its bottom corner counts; with
                // corners at Y 1 and 4 and points at 1.5 and 3.5 the bottom adds 0.5 + 0.5.
                result += Math.Abs(pointleft.Y - _pointleftbottom.Y);
                result += Math.Abs(pointright.Y - _pointrightbottom.Y);
            }
            return result;
        }

        /// <summary>
        /// Same clipping as the overload above, but each wall and bottom stretch is added only
        /// where RoughnessHelper.RoughnessWidth for the roughness index returns a number, and
        /// bottom stretches add that returned width instead of the plain distance.
        /// </summary>
        internal override double CalcPerimeter(double zpos, int index, ProfilePoint pointleft, ProfilePoint pointright)
        {
            double result = 0;

            if (ValueHelper.DoubleEqual(_width, 0)) { return 0d; }

            double height;
            if (zpos < _zpos + _height) { height = zpos - _zpos; }
            else { height = _height; }

            if (height < 0d) { return 0d; }

            double width;

            if (height > 0d)
            {
                // A zero-length span at the wall's Y, with the last argument true, decides whether
                // the wall counts; only whether the result is NaN matters, not its value.
                width = RoughnessHelper.RoughnessWidth(this.Profile, index, _pointleftbottom.Y, _pointleftbottom.Y, true);
                if (!double.IsNaN(width))
                {
                    result += height;
                }

                width = RoughnessHelper.RoughnessWidth(this.Profile, index, _pointrightbottom.Y, _pointrightbottom.Y, true);
                if (!double.IsNaN(width))
                {
                    result += height;
                }
            }

            if (double.IsNaN(pointleft.Y) && double.IsNaN(pointright.Y))
            {
                width = RoughnessHelper.RoughnessWidth(this.Profile, index, _pointleftbottom.Y, _pointrightbottom.Y, false);
                if (!double.IsNaN(width))
                {
                    result += width;
                }
            }
            else
            {
                width = RoughnessHelper.RoughnessWidth(this.Profile, index, pointleft.Y, _pointleftbottom.Y, false);
                if (!double.IsNaN(width)) { result += width; }
                width = RoughnessHelper.RoughnessWidth(this.Profile, index, pointright.Y, _pointrightbottom.Y, false);
                if (!double.IsNaN(width)) { result += width; }
            }

            return result;
        }

        /// <summary>
        /// Sides are vertical, so the left edge is _ypos at every level CheckZPos accepts, and NaN
        /// otherwise.
        /// </summary>
        internal override double RadarLeft(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            if (!CheckZPos(zpos)) { return double.NaN; }
            return _ypos;
        }

        internal override double RadarRight(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            if (!CheckZPos(zpos)) { return double.NaN; }
            return _ypos + _width;
        }

        /// <summary>
        /// Gives the Z of the boundary below ypos: the top Z at either side wall, the bottom Z
        /// inside the counted bottom stretches, NaN elsewhere.
        /// </summary>
        internal override double CalcRadarBottom(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            if (ValueHelper.DoubleEqual(ypos, _pointlefttop.Y))
            {
                return this._pointlefttop.Z;
            }

            if (ValueHelper.DoubleEqual(ypos, _pointrighttop.Y))
            {
                return this._pointlefttop.Z;
            }
            
            // Only pointleft.Y is tested for NaN; when it is NaN, any ypos strictly between the
            // walls maps to the bottom.
            if (double.IsNaN(pointleft.Y))
            {
                if (ypos > _pointleftbottom.Y && ypos < _pointrightbottom.Y) { return this._pointleftbottom.Z; }
            }
            else
            {
                // With points set, the bottom is hit only from the left wall to pointleft or from
                // pointright to the right wall, the same stretches CalcPerimeter counts.
                if (ValueHelper.DoubleEqual(ypos, pointleft.Y)) { return _pointleftbottom.Z; }
                if (ValueHelper.DoubleEqual(ypos, pointright.Y)) { return _pointrightbottom.Z; }
                
                if (ypos > _pointleftbottom.Y && ypos < pointleft.Y) { return this._pointleftbottom.Z; }
                if (ypos < _pointrightbottom.Y && ypos > pointright.Y) { return this._pointrightbottom.Z; }
            }
            return double.NaN;
        }

        /// <summary>
        /// Uses the bottom ranges with the top Z; comparisons with a NaN point Y are false, so
        /// those range tests fail.
        /// </summary>
        internal override double RadarTop(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            if (ValueHelper.DoubleEqual(ypos, pointleft.Y))
            {
                return _pointlefttop.Z;
            }

            if (ValueHelper.DoubleEqual(ypos, pointright.Y))
            {
                return _pointrighttop.Z;
            }

            if (ypos > _pointlefttop.Y && ypos < pointleft.Y) { return this._pointlefttop.Z; }
            if (ypos < pointright.Y && ypos > _pointrighttop.Y) { return this._pointrighttop.Z; }

            return double.NaN;
        }

        #endregion

        #region file

        /// <summary>
        /// Distances pass through ConvertDistance on read, and missing elements keep their prior
        /// values; PosHeight maps to the bottom _zpos and PosWidth to the left _ypos.
        /// </summary>
        private void OpenItemXml(XElement xroot)
        {
            XElement el;

            el = XmlHelper.SelectXElement(xroot, "Height");
            if (el != null) { _height = ConvertDistance(XmlHelper.XmlToFloat(el.Value)); }

            el = XmlHelper.SelectXElement(xroot, "Width");
            if (el != null) { _width = ConvertDistance(XmlHelper.XmlToFloat(el.Value)); }

            el = XmlHelper.SelectXElement(xroot, "PosHeight");
            if (el != null) { _zpos = ConvertDistance(XmlHelper.XmlToFloat(el.Value)); }

            el = XmlHelper.SelectXElement(xroot, "PosWidth");
            if (el != null) { _ypos = ConvertDistance(XmlHelper.XmlToFloat(el.Value)); }

            // Corners are rebuilt because the calculations read them rather than the raw fields.
            CalcPoints();
        }

        /// <summary>
        /// Writes the stored values directly under the same element names OpenItemXml reads.
        /// </summary>
        internal override void SaveItemXml(XElement xroot)
        {
            XElement el;

            el = XmlHelper.AddXElement(xroot, "Item");
            XmlHelper.AddXElement(el, "Type", "Rectangle");
            XmlHelper.AddXElement(el, "Height", XmlHelper.FloatToXml(_height));
            XmlHelper.AddXElement(el, "Width", XmlHelper.FloatToXml(_width));
            XmlHelper.AddXElement(el, "PosHeight", XmlHelper.FloatToXml(_zpos));
            XmlHelper.AddXElement(el, "PosWidth", XmlHelper.FloatToXml(_ypos));
        }

        public override void CopyFrom(ProfileItem reference)
        {
            base.CopyFrom(reference);

            if(reference != null)
            {
                // The copied dimensions leave the corners stale until recomputed; the copy is then
                // marked unmodified.
                this.CalcPoints();
                this.Modified = false;
            }
        }

        #endregion
    }
}

/*
 * Models an elliptical free-form profile item by extending the circle item. When CalcPoints finds
 * equal semi-axes, it lets the circle code compute the points and leaves _radius set, so IsCircle
 * sends area, perimeter, width, radar and contour queries to the circle base. Otherwise _radius is
 * NaN, and ellipse formulas use the two semi-axes around a center placed half the height above
 * (_ypos, _zpos). The Width and Height setters also reduce the dimensions to a whole-number aspect
 * ratio, exposed as RelationWidth and RelationHeight. Loading from XML sets height and width, then
 * recomputes points and ratio.
 */
using Commander.Core.Profile.Helper;
using Commander.Core.Profile.Helper.Constants;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Geometry;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Commander.Core.Profile.Models.Items
{
  public class ProfileItemFormEllipse : ProfileItemFormCircle
  {
    #region Felder

    /// <summary>
    /// Horizontale Halbachse (Ellipse)
    /// </summary>
    private double _semiaxishorizontal = double.NaN;

    /// <summary>
    /// Vertikale Halbachse (Ellipse)
    /// </summary>
    private double _semiaxisvertical = double.NaN;

    /// <summary>
    /// Aspect ratio of width to height reduced to whole numbers where possible, e.g. 1 m by 1.5 m
    /// gives 2 and 3. Both are NaN when a dimension is NaN or zero.
    /// </summary>
    private double _relationwidth;
    private double _relationheight;

    /// <summary>
    /// Primzahlen
    /// </summary>
    private List<double> _primes = new List<double>()
    {
      2, 3, 5, 7, 11, 13, 17, 19, 23, 29, 31, 37, 41, 43, 47
    };

    /// <summary>
    /// Factors used to scale non-integer dimensions up to integers. They are applied cumulatively
    /// in this order for up to three rounds, so the running products are 2, 6, 30, 60, 180 and so
    /// on.
    /// </summary>
    private List<double> _primesincrease = new List<double>
    {
      2, 3, 5
    };

    #endregion

    #region Eigenschaften

    /// <summary>
    /// Item Breite in m
    /// </summary>
    public override double Width
    {
      get
      {
        return base.Width;
      }
      set
      {
        // The circle setter skips its radius and height updates for an ellipse, so width and
        // height stay independent here.
        base.Width = value;
        // The ratio is recomputed on every assignment, even when the base setter leaves the width
        // unchanged.
        CalcRelation();
      }
    }

    /// <summary>
    /// Item Höhe in m
    /// </summary>
    public override double Height
    {
      get
      {
        return base.Height;
      }
      set
      {
        base.Height = value;
        CalcRelation();
      }
    }

    /// <summary>
    /// Ellipse ist Kreis
    /// </summary>
		private bool IsCircle
    {
      get
      {
        // True only while _radius holds a number, which is when CalcPoints found equal semi-axes;
        // a NaN radius selects the ellipse formulas throughout.
        return !double.IsNaN(_radius);
      }
    }

    public double RelationWidth
    {
      get
      {
        return _relationwidth;
      }
    }

    public double RelationHeight
    {
      get
      {
        return _relationheight;
      }
    }
    #endregion

    #region Konstruktoren

    /// <summary>
    /// The circle constructor builds the nominal size list; the circle's own XML loader is not
    /// involved.
    /// </summary>
    public ProfileItemFormEllipse(ProfileModel profile) : base(profile)
		{
		}

		public ProfileItemFormEllipse(ProfileModel profile, XElement xroot)
      : base(profile)
    {
      // Uses this class's loader, which reads Height and Width rather than the circle's Diameter
      // element.
      OpenItemXml(xroot);
    }
    #endregion
    
    #region Methoden

    /// <summary>
    /// Neustart des Items
    /// </summary>
    internal override void Clear()
    {
      // The circle's Clear assigns Width through this override, so the ratio is already computed
      // once before the values below replace it.
      base.Clear();

      _itemtype = ProfileItemTypes.FormEllipse;
      Width = 1.0;
      // With width 1.0 and height 1.5, the ratio ends as 2:3.
      Height = 1.5;
    }

    /// <summary>
    /// Berechnet die weiteren Punkte.
    /// </summary>
    internal override void CalcPoints()
    {
      _semiaxishorizontal = _width / 2;
      _semiaxisvertical = _height / 2;

      // Exact comparison, so values that differ only by rounding are treated as an ellipse.
      if (_semiaxishorizontal == _semiaxisvertical)
      {
        _radius = _semiaxisvertical / 2;

        // The circle CalcPoints overwrites _radius with Width / 2, which leaves IsCircle true.
        base.CalcPoints();
        return;
      }

      // A NaN radius makes IsCircle false for all later queries.
      _radius = double.NaN;

      //Punkte
      _pointcenter = new ProfilePoint(_ypos, _zpos + _semiaxisvertical);
      // For width 1 and height 1.5 placed at (0, 0), the center is (0, 0.75), the left point is
      // (-0.5, 0.75) and the right point is (0.5, 0.75).
      _pointleft = new ProfilePoint(_ypos - _semiaxishorizontal, _zpos + _semiaxisvertical);
      _pointright = new ProfilePoint(_ypos + _semiaxishorizontal, _zpos + _semiaxisvertical);
      _pointlefttop = new ProfilePoint(_ypos, _zpos + _height);
      _pointrighttop = new ProfilePoint(_ypos, _zpos + _height);
      // Both bottom points share the bottom-center position, just as both top points share the
      // top-center position.
      _pointleftbottom = new ProfilePoint(_ypos, _zpos);
      _pointrightbottom = new ProfilePoint(_ypos, _zpos);
    }

    internal override double CalcArea(double zpos, bool full)
    {
      if (IsCircle)
      {
        return base.CalcArea(zpos, full);
      }

      //Prüfung ob auf der Höhe
      double positionHeight;
      // Heights above the top are clamped to the full height, so the area stops growing there.
      if (zpos < (_zpos + _height))
      {
        positionHeight = zpos - _zpos;
      }
      else
      {
        positionHeight = _height;
      }

      //Abschnittsfläche
      double area;
      if (positionHeight < 0 || ValueHelper.DoubleEqual(positionHeight, 0))
      {
        area = 0.0;
      }
      else if (positionHeight < _semiaxisvertical)
      {
        // The area is the cap from the bottom up to positionHeight. For a = 0.5 and b = 0.75,
        // halfway up gives π·0.5·0.75/2 ≈ 0.589 m².
        area = GeometryEllipseHelpers.SegmentArea(_semiaxishorizontal, _semiaxisvertical, positionHeight);
      }
      else if (ValueHelper.DoubleEqual(positionHeight, _semiaxisvertical))
      {
        area = GeometryEllipseHelpers.Area(_semiaxishorizontal, _semiaxisvertical) / 2;
      }
      else if (positionHeight < _height)
      {
        // Above the middle, the filled area is the whole ellipse minus the empty cap on top, whose
        // height is _height - positionHeight.
        area = GeometryEllipseHelpers.Area(_semiaxishorizontal, _semiaxisvertical) - GeometryEllipseHelpers.SegmentArea(_semiaxishorizontal, _semiaxisvertical, _height - positionHeight);
      }
      else
      {
        area = GeometryEllipseHelpers.Area(_semiaxishorizontal, _semiaxisvertical);
      }
      return area;
    }

    internal override double CalcPerimeter(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
    {
      if (IsCircle)
      {
        return base.CalcPerimeter(zpos, pointleft, pointright);
      }

      //Prüfung ob auf der Höhe
      double positionHeight;
      if (zpos < (_zpos + _height))
      {
        positionHeight = zpos - _zpos;
      }
      else
      {
        positionHeight = _height;
      }

      //Abschnittslänge
      double perimeter;
      if (positionHeight < 0 || ValueHelper.DoubleEqual(positionHeight, 0))
      {
        perimeter = 0;
      }
      else if (positionHeight < _semiaxisvertical)
      {
        // The arc is wetted from the bottom up; the parts above the middle mirror the area cases,
        // using the circumference.
        perimeter = GeometryEllipseHelpers.SegmentArcLength(_semiaxishorizontal, _semiaxisvertical, positionHeight);
      }
      else if (ValueHelper.DoubleEqual(positionHeight, _semiaxisvertical))
      {
        perimeter = GeometryEllipseHelpers.Circumference(_semiaxishorizontal, _semiaxisvertical) / 2;
      }
      else if (positionHeight < _height)
      {
        perimeter = GeometryEllipseHelpers.Circumference(_semiaxishorizontal, _semiaxisvertical) - GeometryEllipseHelpers.SegmentArcLength(_semiaxishorizontal, _semiaxisvertical, _height - positionHeight);
      }
      else
      {
        perimeter = GeometryEllipseHelpers.Circumference(_semiaxishorizontal, _semiaxisvertical);
      }

      return perimeter;
    }

    internal override double CalcWidth(double zpos)
    {
      if (IsCircle)
      {
        return base.CalcWidth(zpos);
      }
      // This can be NaN when zpos lies outside the vertical extent, because both contour functions
      // return NaN there.
      return YRightFunction(zpos) - YLeftFunction(zpos);
    }

    internal override double RadarLeft(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
    {
      // CheckZPos is the shared range gate; when it fails, the radar caller gets NaN instead of a
      // coordinate.
      if (!CheckZPos(zpos))
      {
        return double.NaN;
      }

      if (IsCircle)
      {
        return base.YLeftFunction(zpos);
      }
      return YLeftFunction(zpos);
    }

    internal override double RadarRight(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
    {
      if (!CheckZPos(zpos))
      {
        return double.NaN;
      }

      if (IsCircle)
      {
        return base.YRightFunction(zpos);
      }
      return YRightFunction(zpos);
    }


    internal override double CalcRadarBottom(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
    {
      if (IsCircle)
      {
        return base.CalcRadarBottom(ypos, pointleft, pointright);
      }

      // The logic matches the circle version. Exact hits on the given left or right limits return
      // the bottom height.
      if (ValueHelper.DoubleEqual(ypos, pointleft.Y))
      {
        return _pointleftbottom.Z;
      }

      if (ValueHelper.DoubleEqual(ypos, pointright.Y))
      {
        return _pointrightbottom.Z;
      }

      // A NaN left limit means no limit was given. The bottom height then follows the lower
      // contour between the extreme left or right point and the bottom center.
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

        // Both bottom points share one Y as CalcPoints sets them, so this open range only matches
        // if they were placed apart.
        if (ypos > _pointleftbottom.Y && ypos < _pointrightbottom.Y)
        {
          return _pointleftbottom.Z;
        }

        if (ypos > _pointleft.Y && ypos < _pointleftbottom.Y)
        {
          return ZFunctionBottom(ypos);
        }

        if (ypos > _pointrightbottom.Y && ypos < _pointright.Y)
        {
          return ZFunctionBottom(ypos);
        }
      }

      // Between the bottom point and a given limit, the flat bottom height is returned.
      if (ypos > _pointleftbottom.Y && ypos < pointleft.Y)
      {
        return _pointleftbottom.Z;
      }

      if (ypos < pointright.Y && ypos > _pointrightbottom.Y)
      {
        return _pointrightbottom.Z;
      }

      return double.NaN;
    }


    internal override double RadarTop(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
    {
      // The top contour never feeds the radar image for this shape.
      return double.NaN;
    }

    /// <summary>
    /// Z-Koordinaten von unten nach oben durch y-Wert
    /// </summary>
    public override double ZFunctionBottom(double y)
    {
      if (IsCircle)
      {
        return base.ZFunctionBottom(y);
      }

      // At the left and right extremes, the contour meets the center height.
      if (ValueHelper.DoubleEqual(_pointcenter.Y - _semiaxishorizontal, y) || ValueHelper.DoubleEqual(_pointcenter.Y + _semiaxishorizontal, y))
      {
        return _pointcenter.Z;
      }

      if (ValueHelper.DoubleEqual(_pointcenter.Y, y))
      {
        return _pointcenter.Z - _semiaxisvertical;
      }

      if ((_pointcenter.Y - _semiaxishorizontal) < y && (_pointcenter.Y + _semiaxishorizontal) > y)
      {
        // Lower half of the ellipse: z = cz − b/a·√(a² − (y − cy)²). For a = 0.5, b = 0.75 and
        // center (0, 0.75), y = 0.3 gives √0.16 = 0.4, then 0.75/0.5·0.4 = 0.6, so z = 0.15.
        double z = _pointcenter.Z - (_semiaxisvertical / _semiaxishorizontal * Math.Sqrt(Math.Pow(_semiaxishorizontal, 2) - Math.Pow(y - _pointcenter.Y, 2)));
        // If the root produces NaN, the center height is returned instead of propagating NaN.
        if (double.IsNaN(z))
        {
          return _pointcenter.Z;
        }
        return z;
      }
      return double.NaN;
    }

    /// <summary>
    /// Z-Koordinaten von oben nach unten durch y-Wert
    /// </summary>
    public override double ZFunctionTop(double y)
    {
      if (IsCircle)
      {
        return base.ZFunctionTop(y);
      }

      if (ValueHelper.DoubleEqual(_pointcenter.Y - _semiaxishorizontal, y) || ValueHelper.DoubleEqual(_pointcenter.Y + _semiaxishorizontal, y))
      {
        return _pointcenter.Z;
      }

      if (ValueHelper.DoubleEqual(_pointcenter.Y, y))
      {
        return _pointcenter.Z + _semiaxisvertical;
      }

      if ((_pointcenter.Y - _semiaxishorizontal) < y && (_pointcenter.Y + _semiaxishorizontal) > y)
      {
        // Upper half is the mirror image: with the same numbers, y = 0.3 gives z = 1.35.
        double z = _pointcenter.Z + (_semiaxisvertical / _semiaxishorizontal * Math.Sqrt(Math.Pow(_semiaxishorizontal, 2) - Math.Pow(y - _pointcenter.Y, 2)));
        if (double.IsNaN(z))
        {
          return _pointcenter.Z;
        }
        return z;
      }
      return double.NaN;
    }

    /// <summary>
    /// y-Koordinaten von links nach rechts durch z-Wert
    /// </summary>
    internal override double YLeftFunction(double z)
    {
      if (IsCircle)
      {
        return base.YLeftFunction(z);
      }
      //Prüfungen ob zu Punkten
      if (ValueHelper.DoubleEqual(_pointcenter.Z - _semiaxisvertical, z) || ValueHelper.DoubleEqual(_pointcenter.Z + _semiaxisvertical, z))
      {
        return _pointcenter.Y;
      }

      if (ValueHelper.DoubleEqual(_pointcenter.Z, z))
      {
        return _pointcenter.Y - _semiaxishorizontal;
      }

      //y-Koordinate mittels Ellipsenformel
      if ((_pointcenter.Z - _semiaxisvertical) < z && (_pointcenter.Z + _semiaxisvertical) > z)
      {
        // Inverse contour: y = cy − a/b·√(b² − (z − cz)²). With a = 0.5, b = 0.75 and cz = 0.75, z
        // = 1.2 gives √0.36 = 0.6, then 0.5/0.75·0.6 = 0.4, so y = −0.4.
        double y = _pointcenter.Y - (_semiaxishorizontal / _semiaxisvertical * Math.Sqrt(Math.Pow(_semiaxisvertical, 2) - Math.Pow(z - _pointcenter.Z, 2)));
        if (double.IsNaN(y))
        {
          return _pointcenter.Y;
        }
        return y;
      }
      return double.NaN;
    }

    /// <summary>
    /// y-Koordinaten von rechts nach links durch z-Wert
    /// </summary>
    internal override double YRightFunction(double z)
    {
      if (IsCircle)
      {
        return base.YRightFunction(z);
      }
      //Prüfungen ob zu Punkten
      if (ValueHelper.DoubleEqual(_pointcenter.Z - _semiaxisvertical, z) || ValueHelper.DoubleEqual(_pointcenter.Z + _semiaxisvertical, z))
      {
        return _pointcenter.Y;
      }

      if (ValueHelper.DoubleEqual(_pointcenter.Z, z))
      {
        return _pointcenter.Y + _semiaxishorizontal;
      }

      //y-Koordinate mittels Ellipsenformel
      if ((_pointcenter.Z - _semiaxisvertical) < z && (_pointcenter.Z + _semiaxisvertical) > z)
      {
        // Right side mirrors the left: the same z = 1.2 gives y = 0.4, so CalcWidth is 0.8 m
        // there.
        double y = _pointcenter.Y + (_semiaxishorizontal / _semiaxisvertical * Math.Sqrt(Math.Pow(_semiaxisvertical, 2) - Math.Pow(z - _pointcenter.Z, 2)));
        if (double.IsNaN(y))
        {
          return _pointcenter.Y;
        }
        return y;
      }
      return double.NaN;
    }

    private void CalcRelation()
    {
      CalcRelation(Width, Height);
    }

    private void CalcRelation(double width, double height)
    {
      try
      {
        _relationwidth = double.NaN;
        _relationheight = double.NaN;

        // NaN or zero dimensions leave both relations NaN; the finally block still raises the
        // change events.
        if (double.IsNaN(width) || double.IsNaN(height) || width == 0 || height == 0)
        {
          _relationwidth = double.NaN;
          _relationheight = double.NaN;

          return;
        }

        if (ValueHelper.DoubleEqual(width, height))
        {
          _relationwidth = 1;
          _relationheight = 1;

          return;
        }

        // The loop scales both values by 2, 3, 5 repeatedly until both are integers. Example: 1
        // and 1.5 become 2 and 3 after the first factor. If no product within nine steps works,
        // the unscaled values are kept.
        if (!IsInt(width) || !IsInt(height))
        {
          double doublewidth = width;
          double doubleheight = height;
          for (int i = 0; i < 3; i++)
          {
            foreach (double primesincrease in _primesincrease)
            {
              doublewidth = doublewidth * primesincrease;
              doubleheight = doubleheight * primesincrease;

              if (IsInt(doublewidth) && IsInt(doubleheight))
              {
                width = doublewidth;
                height = doubleheight;
                break;
              }
            }
            if (IsInt(doublewidth) && IsInt(doubleheight))
            {
              break;
            }
          }
        }

        // Divides out each prime while both results stay integers. Example: 15 and 60 become 5 and
        // 20 by 3, then 1 and 4 by 5. min is not updated inside this loop, so each while only ends
        // through a non-integer result.
        if (IsInt(width) || IsInt(height))
        {
          foreach (double prime in _primes)
          {
            double min = Math.Min(width, height);
            double doublewidth = width;
            double doubleheight = height;

            while (min >= prime)
            {
              doublewidth = doublewidth / prime;
              doubleheight = doubleheight / prime;

              if (!IsInt(doublewidth) || !IsInt(doubleheight))
              {
                break;
              }

              width = doublewidth;
              height = doubleheight;
            }

            if (min < prime)
            {
              break;
            }
          }
        }

        // A side of 1 means the ratio is fully reduced and can be used as is.
        if (Math.Min(width, height) == 1)
        {
          _relationwidth = width;
          _relationheight = height;

          return;
        }

        // This pass divides until the smaller side drops below the prime, then accepts a result
        // whose smaller side is 1 or a listed prime. Example: 2 and 3 become 1 and 1.5; 1.5 is not
        // whole, so both are multiplied back to 2 and 3, and 3 has no fraction, so that is stored.
        foreach (double prime in _primes)
        {
          double doublewidth = width;
          double doubleheight = height;
          double min = Math.Min(doublewidth, doubleheight);

          while (min >= prime)
          {
            doublewidth = doublewidth / prime;
            doubleheight = doubleheight / prime;

            min = Math.Min(doublewidth, doubleheight);
          }

          if (min == 1 || _primes.Contains(min))
          {
            double max = Math.Max(doublewidth, doubleheight);
            if (IsInt(max))
            {
              _relationwidth = doublewidth;
              _relationheight = doubleheight;

              return;
            }

            doublewidth = doublewidth * prime;
            doubleheight = doubleheight * prime;

            _relationwidth = doublewidth;
            _relationheight = doubleheight;

            max = Math.Max(doublewidth, doubleheight);
            double checkhalfmax = max - Math.Floor(max);

            if (checkhalfmax == 0 || checkhalfmax == 0.5)
            {
              return;
            }
          }
        }

        if (IsInt(width) && IsInt(height))
        {
          _relationwidth = width;
          _relationheight = height;

          return;
        }

        // Falls back to the raw width and height fields, not the scaled local values.
        _relationwidth = _width;
        _relationheight = _height;
      }
      finally
      {
        // Raised in the finally block so listeners hear of every recalculation, including the
        // early returns.
        RaisePropertyChanged(() => RelationWidth);
        RaisePropertyChanged(() => RelationHeight);
      }
    }

    private bool IsInt(double d)
    {
      // The int cast truncates toward zero; a gap within 1e-10 counts as a whole number, which
      // absorbs rounding from the scaling steps.
      return Math.Abs(d - (int)(d)) < 0.0000000001;
    }
    #endregion

    #region Xml

    /// <summary>
    /// Öffnet ein Item aus einer Xml-Datei.
    /// </summary>
    /// <param name="xroot">Xml-Datei</param>
    private void OpenItemXml(XElement xroot)
    {
      // Height and width are written to the fields directly, skipping the setters, so the relation
      // is computed once after loading.
      XElement xitem = XmlHelper.SelectXElement(xroot, "Height");
      if (xitem != null)
      {
        // If an element is absent, the field keeps whatever value it held before.
        _height = ConvertDistance(XmlHelper.XmlToFloat(xitem.Value));
      }

      xitem = XmlHelper.SelectXElement(xroot, "Width");
      if (xitem != null)
      {
        _width = ConvertDistance(XmlHelper.XmlToFloat(xitem.Value));
      }

      //Neuberechnung
      CalcPoints();
      // CalcPoints runs first so the semi-axes and the IsCircle state match the loaded size before
      // the ratio is raised.
      CalcRelation();
    }

    /// <summary>
    /// Speichert ein Item in eine Xml-Datei.
    /// </summary>
    /// <param name="xroot">Xml-Datei</param>
    internal override void SaveItemXml(XElement xroot)
    {
      XElement xitem = XmlHelper.AddXElement(xroot, "Item");
      XmlHelper.AddXElement(xitem, "Type", "FormEllipse");
      // The raw fields are written under the same element names that OpenItemXml reads, where they
      // pass through ConvertDistance again.
      XmlHelper.AddXElement(xitem, "Height", XmlHelper.FloatToXml(_height));
      XmlHelper.AddXElement(xitem, "Width", XmlHelper.FloatToXml(_width));
    }
    #endregion
  }
}

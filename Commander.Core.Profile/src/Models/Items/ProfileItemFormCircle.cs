using System;
using Commander.Core.Profile.Helper;
using Commander.Core.Profile.Helper.Constants;
using Melvato.Core.Common.Helpers.Geometry;
using Melvato.Core.Common.Helpers.Xml;
using System.Xml.Linq;
using Melvato.Core.Common.Helpers.Values;
using MvvmCross.ViewModels;

namespace Commander.Core.Profile.Models.Items
{
	/// <summary>
	/// Freiform - Kreis
	/// </summary>
	public class ProfileItemFormCircle : ProfileItemFormBase
	{
		#region Felder
		/// <summary>
		/// Mittelpunkt Item in m
		/// </summary>
		internal ProfilePoint _pointcenter = new ProfilePoint();

		/// <summary>
		/// Item Punkt ganz links in m
		/// </summary>
		internal ProfilePoint _pointleft = new ProfilePoint();

		/// <summary>
		/// Item Punkt ganz rechts in m
		/// </summary>
		internal ProfilePoint _pointright = new ProfilePoint();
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
				// NaN is rejected without changing anything, but the change notification still
				// fires so a bound view reverts to the stored width.
				if (double.IsNaN(value))
				{
					RaisePropertyChanged(() => Width);
					return;
				}

				// The value is converted before it is compared and checked, so a rejected or
				// unchanged value raises no further change beyond the base setter.
				value = ConvertDistance(value);
				if (_width != value)
				{
					// Negative widths are rejected the same way: the old value stays and the view
					// is told to refresh.
					if (value < 0)
					{
						RaisePropertyChanged(() => Width);
						return;
					}

					// A circle keeps height equal to width and radius at half of it, e.g. width
					// 0.8 gives radius 0.4 and height 0.8. The ellipse subclass keeps its height
					// independent.
					if (!((this is ProfileItemFormEllipse)))
					{
						_radius = value / 2;
						_height = value;
					}

					base.Width = value;
				}
			}
		}

		/// <summary>
		/// Item Punkt ganz links in m
		/// </summary>
		public ProfilePoint PointLeft
		{
			get
			{
				return _pointleft;
			}
		}

		/// <summary>
		/// Item Punkt ganz rechts in m
		/// </summary>
		public ProfilePoint PointRight
		{
			get
			{
				return _pointright;
			}
		}
		#endregion 

		#region Konstruktoren
		/// <summary>
		/// Erstellt ein neues leeres Item
		/// </summary>
		/// <param name="profile">Profil</param>
		public ProfileItemFormCircle(ProfileModel profile)
			: base(profile)
		{
			// The nominal size list must exist before the XML is read, because the XML load
			// assigns Width.
			CreateNominalSizeList();
		}

		/// <summary>
		/// Erstellt ein neues Item aus einer Xml-Datei
		/// </summary>
		/// <param name="profile">Profil</param>
		/// <param name="xroot">Xml-Datei</param>
		public ProfileItemFormCircle(ProfileModel profile, XElement xroot)
			: base(profile)
		{
			CreateNominalSizeList();
			// The diameter is read after the base constructor has run, so the loaded width
			// replaces the default.
			OpenItemXml(xroot);
		}
		#endregion

		#region Methoden
		/// <summary>
		/// Neustart Item
		/// </summary>
		internal override void Clear()
		{
			base.Clear();

			// The type is set before Width, so the Width setter already runs with this item's
			// type.
			_itemtype = ProfileItemTypes.FormCircle;
			Width = 1.0;
		}

		/// <summary>
		/// Erstent eine Liste der Nenngrößen.
		/// </summary>
		internal override void CreateNominalSizeList()
		{
			// The base list is filled first and these sizes are added to it. The keys are
			// diameters in m and the labels are the same sizes in mm.
			base.CreateNominalSizeList();

			NominalSizeList.Add(0.1, "100");
			NominalSizeList.Add(0.125, "125");
			NominalSizeList.Add(0.15, "150");
			NominalSizeList.Add(0.2, "200");
			NominalSizeList.Add(0.25, "250");
			NominalSizeList.Add(0.3, "300");
			NominalSizeList.Add(0.35, "350");
			NominalSizeList.Add(0.4, "400");
			NominalSizeList.Add(0.45, "450");
			NominalSizeList.Add(0.5, "500");
			NominalSizeList.Add(0.6, "600");
			NominalSizeList.Add(0.7, "700");
			NominalSizeList.Add(0.8, "800");
			NominalSizeList.Add(0.9, "900");
			NominalSizeList.Add(1.0, "1000");
			NominalSizeList.Add(1.2, "1200");
			NominalSizeList.Add(1.4, "1400");
			NominalSizeList.Add(1.6, "1600");
			NominalSizeList.Add(1.8, "1800");
			NominalSizeList.Add(2.0, "2000");
			NominalSizeList.Add(2.2, "2200");
			NominalSizeList.Add(2.4, "2400");
			NominalSizeList.Add(2.6, "2600");
			NominalSizeList.Add(2.8, "2800");
			NominalSizeList.Add(3.0, "3000");
			NominalSizeList.Add(3.2, "3200");
			NominalSizeList.Add(3.4, "3400");
			NominalSizeList.Add(3.6, "3600");
			NominalSizeList.Add(3.8, "3800");
			NominalSizeList.Add(4.0, "4000");
		}

		/// <summary>
		/// Berechnet die sonstigen Punkte.
		/// </summary>
		internal override void CalcPoints()
		{
			// The radius is derived from the current width here, so the points stay consistent
			// even if _radius was set elsewhere.
			double width = Width;
			_radius = width / 2;

			//Punkte
			_pointcenter = new ProfilePoint(_ypos, _zpos + _radius);
			// The left and right points lie at the height of the centre, which is the widest place
			// of the circle.
			_pointleft = new ProfilePoint(_ypos - _radius, _zpos + _radius);
			_pointright = new ProfilePoint(_ypos + _radius, _zpos + _radius);
			// The top and bottom corner points all collapse onto the vertical axis because a
			// circle has no corners.
			_pointlefttop = new ProfilePoint(_ypos, _zpos + width);
			_pointrighttop = new ProfilePoint(_ypos, _zpos + width);
			_pointleftbottom = new ProfilePoint(_ypos, _zpos);
			_pointrightbottom = new ProfilePoint(_ypos, _zpos);
		}

		/// <summary>
		/// Berechnet die Fläche bis zu einer Höhe.
		/// </summary>
		/// <param name="zpos">Höhe in m</param>
		/// <param name="full">Vollgefüllt betrachtet</param>
		/// <returns>Fläche in m²</returns>
		internal override double CalcArea(double zpos, bool full)
		{
			double diameter = Width;

			//Prüfung ob auf der Höhe
			double positionHeight;
			// The level is clamped to the item's top, so any level above the crown counts as
			// completely full.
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
			// A level at or below the invert, within the DoubleEqual tolerance, gives zero area
			// instead of a negative segment.
			if (positionHeight < 0 || ValueHelper.DoubleEqual(positionHeight, 0))
			{
				area = 0.0;
			}
			else if (positionHeight < _radius)
			{
				double c = GeometryCircleHelpers.SegmentChord(_radius, positionHeight);
				area = GeometryCircleHelpers.SegmentArea(_radius, c);
			}
			else if (ValueHelper.DoubleEqual(positionHeight, _radius))
			{
				// Exactly at the centre the area is a half circle, e.g. radius 0.5 gives 0.3927
				// m².
				area = Math.Pow(_radius, 2) * Math.PI / 2;
			}
			else if (positionHeight < diameter)
			{
				// Above the centre the empty segment at the top (height diameter - positionHeight)
				// is subtracted from the full circle.
				double c = GeometryCircleHelpers.SegmentChord(_radius, diameter - positionHeight);
				area = GeometryCircleHelpers.Area(_radius) - GeometryCircleHelpers.SegmentArea(_radius, c);
			}
			else
			{
				area = GeometryCircleHelpers.Area(_radius);
			}
			return area;
		}

		/// <summary>
		/// Berechnet den Umfang bis zu einer Höhe.
		/// </summary>
		/// <param name="zpos">Höhe in m</param>
		/// <param name="pointleft">Position Punkt ganz links in m</param>
		/// <param name="pointright">Position Punkt ganz rechts in m</param>
		/// <returns>Umfang in m</returns>
		internal override double CalcPerimeter(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
		{
			#region Umfang
			//Prüfung ob auf der Höhe
			double positionHeight;
			// The level is clamped to the top in the same way as in CalcArea.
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
			else if (positionHeight < 2 * _radius)
			{
				perimeter = GeometryCircleHelpers.SegmentArcLength(_radius, positionHeight);
			}
			else
			{
				perimeter = GeometryCircleHelpers.Circumference(_radius);
			}
			#endregion

      return perimeter;
		}

		/// <summary>
		/// Width of the water surface at a level is the distance between the right and left circle
		/// edges. Outside the circle both edges are NaN, so the result is NaN.
		/// </summary>
		internal override double CalcWidth(double zpos)
		{
			return YRightFunction(zpos) - YLeftFunction(zpos);
		}

		/// <summary>
		/// Berechnet den Punkt links im Radarbild.
		/// </summary>
		/// <param name="zpos">Höhe in m</param>
		/// <param name="pointleft">Item Punkt ganz links in m</param>
		/// <param name="pointright">Item Punkt ganz rechts in m</param>
		/// <returns>Item Punkt ganz links in m</returns>
    internal override double RadarLeft(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
    {
      // Levels that CheckZPos rejects give NaN, so no radar point is drawn for them.
      if (!CheckZPos(zpos))
      {
        return double.NaN;
      }

      return YLeftFunction(zpos);
    }

		/// <summary>
		/// Berechnet den Punkt rechts im Radarbild
		/// </summary>
		/// <param name="zpos">Höhe in m</param>
		/// <param name="pointleft">Item Punkt ganz links in m</param>
		/// <param name="pointright">Item Punkt ganz rechts in m</param>
		/// <returns>Item Punkt ganz rechts in m</returns>
    internal override double RadarRight(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
    {
      if (!CheckZPos(zpos))
      {
        return double.NaN;
      }

			return YRightFunction(zpos);
    }

    internal override double CalcRadarBottom(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
    {
      // An exact match with either bound point returns the invert height of that side.
      if (ValueHelper.DoubleEqual(ypos, pointleft.Y))
      {
        return _pointleftbottom.Z;
      }

      if (ValueHelper.DoubleEqual(ypos, pointright.Y))
      {
        return _pointrightbottom.Z;
      }

      // A NaN left bound means no bound points were supplied, so only this item's own corner
      // points are checked.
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

        // The corner points coincide for a circle, so ranges between them are usually empty.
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

      if (ypos > _pointleftbottom.Y && ypos < pointleft.Y)
      {
        return _pointleftbottom.Z;
      }

      if (ypos < pointright.Y && ypos > _pointrightbottom.Y)
      {
        return _pointrightbottom.Z;
      }

			// Positions outside all ranges give NaN, so no bottom point is drawn.
			return double.NaN;
    }

    internal override double RadarTop(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
    {
			// No top edge is drawn in the radar view for this form.
			return double.NaN;
    }

    /// <summary>
    /// Z-Koordinaten von unten nach oben durch y-Wert
    /// </summary>
    public override double ZFunctionBottom(double y)
    {
      // At the outer left and right edges the bottom lies at centre height. This is handled before
      // the square root to avoid rounding trouble.
      if (ValueHelper.DoubleEqual(_pointcenter.Y - _radius, y) || ValueHelper.DoubleEqual(_pointcenter.Y + _radius, y))
      {
        return _pointcenter.Z;
      }

      if (ValueHelper.DoubleEqual(_pointcenter.Y, y))
      {
        return _pointcenter.Z - _radius;
      }

      if ((_pointcenter.Y - _radius) < y && (_pointcenter.Y + _radius) > y)
      {
				double z = _pointcenter.Z - Math.Sqrt(Math.Pow(_radius, 2) - Math.Pow(y - _pointcenter.Y, 2));
				// Rounding right at the edge can leave a negative value under the root. The NaN
				// that results falls back to the centre height.
				if ( double.IsNaN(z))
				{
					return _pointcenter.Z;
				}
				return z;
      }
      // Positions outside the circle give NaN.
      return double.NaN;
    }

    /// <summary>
    /// Z-Koordinaten von oben nach unten durch y-Wert
    /// </summary>
    public override double ZFunctionTop(double y)
    {
      if (ValueHelper.DoubleEqual(_pointcenter.Y - _radius, y) || ValueHelper.DoubleEqual(_pointcenter.Y + _radius, y))
      {
        return _pointcenter.Z;
      }

      if (ValueHelper.DoubleEqual(_pointcenter.Y, y))
      {
        return _pointcenter.Z + _radius;
      }

      if ((_pointcenter.Y - _radius) < y && (_pointcenter.Y + _radius) > y)
      {
				// Upper half of the circle: the centre height plus the vertical distance to the
				// edge.
				double z = _pointcenter.Z + Math.Sqrt(Math.Pow(_radius, 2) - Math.Pow(y - _pointcenter.Y, 2));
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
			//Prüfungen ob zu Punkten
			if (ValueHelper.DoubleEqual(_pointcenter.Z - _radius, z) || ValueHelper.DoubleEqual(_pointcenter.Z + _radius, z))
			{
				return _pointcenter.Y;
			}

			// At centre height the left edge is a full radius out from the centre.
			if (ValueHelper.DoubleEqual(_pointcenter.Z, z))
			{
				return _pointcenter.Y - _radius;
			}

			//y-Koordinate mittels Kreisformel
			if ((_pointcenter.Z - _radius) < z && (_pointcenter.Z + _radius) > z)
			{
				// Left half: y = cy - sqrt(r² - (z - cz)²). For example r 0.5, z 0.3 above centre
				// gives cy - 0.4.
				double y = _pointcenter.Y - Math.Sqrt(Math.Pow(_radius, 2) - Math.Pow(z - _pointcenter.Z, 2));
				if (double.IsNaN(y))
				{
					return _pointcenter.Y;
				}
				return y;
			}

			// Levels outside the circle give NaN, and that carries into CalcWidth.
			return double.NaN;
		}

		/// <summary>
		/// y-Koordinaten von rechts nach links durch z-Wert
		/// </summary>
		internal override double YRightFunction(double z)
		{
			//Prüfungen ob zu Punkten
			if (ValueHelper.DoubleEqual(_pointcenter.Z - _radius, z) || ValueHelper.DoubleEqual(_pointcenter.Z + _radius, z))
			{
				return _pointcenter.Y;
			}

			if (ValueHelper.DoubleEqual(_pointcenter.Z, z))
			{
				return _pointcenter.Y + _radius;
			}

			//y-Koordinate mittels Kreisformel
			if ((_pointcenter.Z - _radius) < z && (_pointcenter.Z + _radius) > z)
			{
				// Right half, mirror of YLeftFunction.
				double y = _pointcenter.Y + Math.Sqrt(Math.Pow(_radius, 2) - Math.Pow(z - _pointcenter.Z, 2));
				if (double.IsNaN(y))
				{
					return _pointcenter.Y;
				}
				return y;
			}

			return double.NaN;
		}
		#endregion

		#region Xml
		/// <summary>
		/// Öffnet ein Item aus einer Xml-Datei.
		/// </summary>
		/// <param name="xroot">Xml-Datei</param>
		private void OpenItemXml(XElement xroot)
		{
			XElement xitem = XmlHelper.SelectXElement(xroot, "Diameter");
			if (xitem != null)
			{
				// The value passes through ConvertDistance here and again in the Width setter.
				Width = ConvertDistance(XmlHelper.XmlToFloat(xitem.Value));
			}

			// The points must be rebuilt after loading because the Width setter does not call
			// CalcPoints.
			CalcPoints();
		}

		/// <summary>
		/// Speichert ein Item in eine Xml-Datei.
		/// </summary>
		/// <param name="xroot">Xml-Datei</param>
		internal override void SaveItemXml(XElement xroot)
		{
			XElement xitem = XmlHelper.AddXElement(xroot, "Item");
			XmlHelper.AddXElement(xitem, "Type", "FormCircle");
			// The diameter is stored as the width, since width and height are equal for a circle.
			XmlHelper.AddXElement(xitem, "Diameter", XmlHelper.FloatToXml(Width));
		}
		#endregion

		#region Kopiervorgänge
		/// <summary>
		/// Übernimmt die Einstellungen des referenzierten Items.
		/// </summary>
		/// <param name="reference">Referenziertes Item</param>
		public override void CopyFrom(ProfileItem reference)
		{
			base.CopyFrom(reference);
			if (reference != null)
			{
				// The radius is taken from the reference, then CalcPoints derives it again from
				// the width.
				_radius = (reference as ProfileItemFormBase).Radius;

				//Neuberechnung
				CalcPoints();

				//Reset
				Modified = false;
			}
		}
		#endregion
	}
}

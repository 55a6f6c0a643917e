/*
 * Holds one wetted polygon as an ordered list of profile points and derives its cross-section
 * area, width, perimeter and a length-weighted roughness. The Z of the first point added fixes the
 * polygon's reference level, against which depths are measured and width points are recognised.
 * Reading Area does the geometric pass and also writes Width and Perimeter, so those two are
 * current only after Area has been read. Reading Roughness can overwrite Perimeter with the total
 * length it assigns to roughness bands.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using MvvmCross.ViewModels;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Converters;
using Commander.Core.Profile.Converters;
using Commander.Core.Profile.Helper.Equations;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Converter;
using Melvato.Core.Common.Helpers.Unit;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Program;

namespace Commander.Core.Profile.Models.Items
{
    /// <summary>
    /// Klasse für ProfilDaten
    /// </summary>
    public class DischargeAreaItem
    {
        /// <summary>
        /// Reference level, taken from the first point passed to AddPoint; it is NaN while the
        /// polygon is empty.
        /// </summary>
        private double _zpos = double.NaN;
        private readonly ObservableCollection<ProfilePoint> _points;
        private bool _isradararea;
        internal ProfileModel _profile;

        /// <summary>
        /// Liste der Profilpunkte
        /// </summary>
        public ObservableCollection<ProfilePoint> Points
        {
            get
            {
                return _points;
            }
        }
        public bool IsRadarArea
        {
            get
            {
                return _isradararea;
            }
            set
            {
                _isradararea = value;
            }
        }

        /// <summary>
        /// Gesamtquerschnitt
        /// </summary>
        public double Area
        {
            // Recomputed on every read, and every read resets and rebuilds Width and Perimeter.
            get
            {
                return AreaCalculation();
            }
        }
        /// <summary>
        /// gesamte Breite
        /// </summary>
        public double Width { get; set; }
        /// <summary>
        /// gesamter Umfang
        /// </summary>
        public double Perimeter { get; set; }

        public double Roughness
        {
            get
            {
                return RoughnessCalculation();
            }
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        public DischargeAreaItem(ProfileModel profile)
        {
            _profile = profile;
            _points = new ObservableCollection<ProfilePoint>();
        }

        public void AddPoint(ProfilePoint point)
        {
            // Only the first point sets the reference level; later points leave it unchanged.
            // Points added to Points directly bypass this method.
            if (_points.Count < 1)
                _zpos = point.Z;
            _points.Add(point);
        }

        public void AddPoint(double y, double z)
        {
            AddPoint(new ProfilePoint(y, z));
        }

        public void InsertPoint(int index, ProfilePoint point)
        {
            // Into an empty list the point goes through AddPoint, so it also sets the reference
            // level. Otherwise the point is inserted, even at index 0, and the old reference level
            // is kept.
            if (_points.Count < 1)
                AddPoint(point);
            else
                _points.Insert(index, point);
        }

        /// <summary>
        /// Sums trapezoids between consecutive points. Each uses the mean depth of its two ends
        /// below the reference level times the Y step, taken as an absolute value so the point
        /// order does not flip the sign. Example with reference level 2.0 and points (0,2), (1,1),
        /// (3,1), (4,2): 0.5 + 2.0 + 0.5 = 3.0.
        /// </summary>
        private double AreaCalculation()
        {
            double _area = 0;
            Perimeter = 0;
            Width = 0;

            ProfilePoint _ppl = null;
            ProfilePoint _zlr = null;

            foreach (ProfilePoint _p in _points)
            {
                if (_ppl != null)
                {
                    _area += Math.Abs(((Math.Abs(_ppl.Z - _zpos) + Math.Abs(_p.Z - _zpos)) / 2) * (_p.Y - _ppl.Y));
                    Perimeter += ProfileEquations.LineSegment(_ppl, _p);
                }
                _ppl = _p;

                // Width adds the Y distance between successive points lying exactly on the
                // reference level, compared with Equals rather than a tolerance. In the example
                // above, (0,2) and (4,2) give a width of 4.
                if (_p.Z.Equals(_zpos) == true)
                {
                    if (_zlr != null)
                        Width += _p.Y - _zlr.Y;

                    _zlr = _p;
                }
            }

            return _area;
        }

        private double RoughnessCalculation()
        {
            // Falls back to the profile's roughness when there are no bands or no points, and uses
            // the single band's value directly when only one band exists.
            double _roughness = _profile.Roughness;
            if (_profile.RoughnessList.RoughnessItems.Count < 1 || Points.Count < 1)
                return _roughness;
            else if (_profile.RoughnessList.RoughnessItems.Count == 1)
                return _profile.RoughnessList.RoughnessItems[0].Roughness;
            else
            {
                double area = 0;
                double perimeter = 0;

                // A single point has no length, so it takes the roughness of the band that
                // contains its Y. A match on a band edge is remembered, but later bands may still
                // replace it. A point inside a band, left of the first band or right of the last
                // band ends the search.
                if (Points.Count == 1)
                {

                    ProfilePoint _pp = Points[0];

                    for (int i = 0; i < _profile.RoughnessList.RoughnessItems.Count; i++)
                    {
                        RoughnessItem _ri = _profile.RoughnessList.RoughnessItems[i];
                        if (ValueHelper.DoubleEqual(_pp.Y, _ri.YFrom))
                        {
                            _roughness = _ri.Roughness;
                        }
                        else if (ValueHelper.DoubleEqual(_pp.Y, _ri.YTo))
                        {
                            _roughness = _ri.Roughness;
                        }
                        else if (_pp.Y > _ri.YFrom && _pp.Y < _ri.YTo)
                        {
                            _roughness = _ri.Roughness;
                            break;
                        }
                        else if (i == 0 && _pp.Y < _ri.YFrom)
                        {
                            _roughness = _ri.Roughness;
                            break;
                        }
                        else if (i == _profile.RoughnessList.RoughnessItems.Count - 1 && _pp.Y > _ri.YTo)
                        {
                            _roughness = _ri.Roughness;
                            break;
                        }
                    }
                }
                else
                {
                    // Each band gets the length of the polygon line lying inside it, with segments
                    // cut at YFrom and YTo by interpolating Z along Y. The first band also takes
                    // everything left of its YFrom, and the last band takes everything right of
                    // its YTo.
                    for (int i = 0; i < _profile.RoughnessList.RoughnessItems.Count; i++)
                    {
                        RoughnessItem _ri = _profile.RoughnessList.RoughnessItems[i];
                        // Holds a length: this band's share of the perimeter.
                        double _area = 0;
                        ProfilePoint _ppl = null;

                        foreach (ProfilePoint _ppr in Points)
                        {
                            if (_ppl != null)
                            {
                                if (ValueHelper.DoubleEqual(_ppr.Y, _ri.YFrom) || _ppr.Y < _ri.YFrom)
                                {
                                    if (i == 0)
                                        _area += ProfileEquations.LineSegment(_ppl, _ppr);
                                }
                                else if (ValueHelper.DoubleEqual(_ppr.Y, _ri.YFrom) == false)
                                {
                                    if (ValueHelper.DoubleEqual(_ppr.Y, _ri.YTo) == true)
                                    {
                                        // A segment ending on YTo is counted. In bands after the
                                        // first it starts from YFrom when its left end lies before
                                        // the band. For every band but the last, the walk over the
                                        // points stops here.
                                        _area += ProfileEquations.LineSegment(i > 0 && _ppl.Y < _ri.YFrom ? new ProfilePoint() { Y = _ri.YFrom, Z = ProfileEquations.LinearInterpolationY(_ppl, _ppr, _ri.YFrom) } : _ppl, _ppr);
                                        if (i < _profile.RoughnessList.RoughnessItems.Count - 1)
                                            break;
                                    }
                                    else if (_ppr.Y > _ri.YTo)
                                    {
                                        // Segments reaching past the last band are counted to their end
                                        // for that band; for other bands the segment is cut at
                                        // YTo.
                                        if (i == _profile.RoughnessList.RoughnessItems.Count - 1)
                                        {
                                            _area += ProfileEquations.LineSegment(i > 0 && _ppl.Y < _ri.YFrom ? new ProfilePoint() { Y = _ri.YFrom, Z = ProfileEquations.LinearInterpolationY(_ppl, _ppr, _ri.YFrom) } : _ppl, _ppr);
                                        }
                                        else
                                        {
                                            if (_ppl.Y < _ri.YTo)
                                            {
                                                ProfilePoint _ppx = new ProfilePoint() { Y = _ri.YTo, Z = ProfileEquations.LinearInterpolationY(_ppl, _ppr, _ri.YTo) };
                                                _area += ProfileEquations.LineSegment(i > 0 && _ppl.Y < _ri.YFrom ? new ProfilePoint() { Y = _ri.YFrom, Z = ProfileEquations.LinearInterpolationY(_ppl, _ppr, _ri.YFrom) } : _ppl, _ppx);
                                            }
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (_ppl.Y < _ri.YFrom)
                                        {
                                            ProfilePoint _ppx = new ProfilePoint() { Y = _ri.YFrom, Z = ProfileEquations.LinearInterpolationY(_ppl, _ppr, _ri.YFrom) };
                                            _area += ProfileEquations.LineSegment(_ppx, _ppr);
                                        }
                                        else
                                            _area += ProfileEquations.LineSegment(_ppl, _ppr);
                                    }
                                }
                            }
                            _ppl = _ppr;
                        }
                        // Weighted sum for the mean. Example: 2.0 of line in a band with roughness
                        // 0.03 and 3.0 in a band with 0.05 give (0.06 + 0.15) / 5.0 = 0.042.
                        area += _area * _ri.Roughness;
                        perimeter += _area;
                    }

                    // The summed band lengths replace Perimeter when they differ, so the mean
                    // divides by the length actually assigned. A zero total leaves the profile's
                    // default roughness.
                    if (ValueHelper.DoubleEqual(perimeter, Perimeter) == false)
                    {
                        Perimeter = perimeter;
                    }
                    if (Perimeter > 0)
                        _roughness = area / Perimeter;
                }
            }
            return _roughness;
        }

    }
}

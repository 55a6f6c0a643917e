/*
 * Linear interpolation and distance helpers for profile geometry, where a ProfilePoint's Y is the
 * horizontal and Z the vertical coordinate, and the DataPoint overloads use X in place of Y and Y
 * in place of Z. The interpolation methods solve one coordinate from the other along the line
 * through two points. When that line has no extent in the input axis, they return the mean
 * instead. LinearInterpolationYLineSeries finds the two points that bracket a value and passes
 * them to the DataPoint form of LinearInterpolationZ. No state is kept.
 */
using System;
using Commander.Core.Profile.Models.Items;
using OxyPlot;
using OxyPlot.Series;
using Value = Melvato.Core.Common.Helpers.Values.ValueHelper;

namespace Commander.Core.Profile.Helper.Equations
{
    public static class ProfileEquations
    {
        /// <summary>
        /// Returns the Y of the line through both points at height z, extrapolating outside their
        /// range; e.g. (Y 2, Z 0) and (Y 6, Z 4) at z 1 give 2 + 1 * 4 / 4 = 3.
        /// </summary>
        public static double LinearInterpolationZ(ProfilePoint point1, ProfilePoint point2, double z)
        {
            // Equal Z would divide by zero, so the mean Y is returned; the test is exact, so
            // nearly equal Z values still divide.
            if (point1.Z.Equals(point2.Z))
            {
                return ((point1.Y + point2.Y) / 2);
            }

            return point1.Y + ((z - point1.Z) * (point2.Y - point1.Y) / (point2.Z - point1.Z));
        }

        /// <summary>
        /// z is matched against the DataPoints' Y values and an X is returned.
        /// </summary>
        public static double LinearInterpolationZ(DataPoint point1, DataPoint point2, double z)
        {
            if (point1.Y.Equals(point2.Y))
            {
                return ((point1.X + point2.X) / 2);

            }
            return point1.X + ((z - point1.Y) * (point2.X - point1.X) / (point2.Y - point1.Y));
        }

        /// <summary>
        /// Inverse of LinearInterpolationZ: the Z at horizontal position y, or the mean Z when both
        /// Y values are exactly equal.
        /// </summary>
        public static double LinearInterpolationY(ProfilePoint point1, ProfilePoint point2, double y)
        {
            if (point1.Y.Equals(point2.Y))
            {
                return ((point1.Z + point2.Z) / 2);

            }
            return point1.Z + ((y - point1.Y) * (point2.Z - point1.Z) / (point2.Y - point1.Y));
        }

        public static double LinearInterpolationY(DataPoint point1, DataPoint point2, double y)
        {
            if (point1.X.Equals(point2.X))
            {
                return ((point1.Y + point2.Y) / 2);

            }
            return point1.Y + ((y - point1.X) * (point2.Y - point1.Y) / (point2.X - point1.X));
        }

        /// <summary>
        /// Euclidean length in the Y-Z plane; e.g. (0,0) to (3,4) gives 5.
        /// </summary>
        public static double LineSegment(ProfilePoint point1, ProfilePoint point2)
        {
            return Math.Sqrt(Math.Pow(point2.Y - point1.Y, 2) + Math.Pow(point2.Z - point1.Z, 2));
        }

        /// <summary>
        /// Finds the foot of the perpendicular from point onto the infinite line and uses it only
        /// if it lies inside the segment's bounding box; otherwise the nearer endpoint counts. E.g.
        /// line (0,0)-(4,4), point (0,4): m1 = 1, n1 = 0, m2 = -1, foot (2,2), distance √8 ≈ 2.83.
        /// </summary>
        public static double LineDistanceOfPoint(ProfilePoint point, ProfilePoint linepointleft, ProfilePoint linepointright)
        {
            bool intersection = false;

            double xs, ys;
            double d = linepointright.Y - linepointleft.Y;
            double t1;
            double t2;

            // A vertical segment has no slope, so the foot takes the line's Y and the point's Z.
            if (Value.DoubleEqual(d, 0))
            {
                xs = linepointleft.Y;
                ys = point.Z;
            }
            else
            {
                double m1 = (linepointright.Z - linepointleft.Z) / d;
                double n1 = linepointleft.Z - m1 * linepointleft.Y;

                // A horizontal segment would make -1/m1 infinite, so the foot takes the point's Y
                // and the line's Z.
                if (Value.DoubleEqual(m1, 0))
                {
                    xs = point.Y;
                    ys = linepointleft.Z;
                }
                else
                {
                    double m2 = -(1 / m1);

                    xs = ((point.Z - m2 * point.Y - n1) / (m1 - m2));
                    ys = (m1 * xs + n1);
                }
            }

            double tempmin = linepointleft.Y;
            double tempmax;
            if (tempmin < linepointright.Y)
            {
                tempmax = linepointright.Y;
            }
            else
            {
                tempmin = linepointright.Y;
                tempmax = linepointleft.Y;
            }
            // CompareTo > -1 and < 1 are inclusive bounds, so a foot exactly on an endpoint counts
            // as inside.
            if ((xs.CompareTo(tempmin) > -1) && (xs.CompareTo(tempmax) < 1))
            {
                tempmin = linepointleft.Z;
                if (tempmin < linepointright.Z)
                {
                    tempmax = linepointright.Z;
                }
                else
                {
                    tempmin = linepointright.Z;
                    tempmax = linepointleft.Z;
                }
                if ((ys.CompareTo(tempmin) > -1) && (ys.CompareTo(tempmax) < 1))
                {
                    intersection = true;
                }
            }

            if (intersection)
            {
                t1 = Math.Sqrt(Math.Pow(point.Y - xs, 2) + Math.Pow(point.Z - ys, 2));
            }
            else
            {
                // Foot outside the segment: the smaller endpoint distance is used; e.g. point
                // (6,6) against (0,0)-(4,4) gives √8 to (4,4).
                t1 = Math.Sqrt(Math.Pow(point.Y - linepointleft.Y, 2) + Math.Pow(point.Z - linepointleft.Z, 2));
                t2 = Math.Sqrt(Math.Pow(point.Y - linepointright.Y, 2) + Math.Pow(point.Z - linepointright.Z, 2));
                if (t1 > t2)
                {
                    t1 = t2;
                }
            }

            return t1;
        }

        public static double LinearInterpolationYLineSeries(LineSeries lineseries, double y)
        {
            // Values outside the series' MinY..MaxY give NaN.
            if ((y.CompareTo(lineseries.MaxY) > 0) || (y.CompareTo(lineseries.MinY) < 0))
            {
                return double.NaN;
            }
            DataPoint npLeft = new DataPoint();
            DataPoint npRight = new DataPoint();
            // Keeps the last point with Y <= y and stops at the first later point above it; for
            // points ordered by rising Y these two bracket y.
            foreach (DataPoint point in lineseries.Points)
            {
                if (point.Y == y)
                {
                    return point.X;
                }
                else if (point.Y <= y)
                {
                    npLeft = point;
                }
                else if (npLeft.Y != double.NaN)
                {
                    npRight = point;
                    break;
                }
            }

            if (double.IsNaN(npRight.Y))
            {
                return npLeft.X;
            }

            return LinearInterpolationZ(npLeft, npRight, y);
        }
    }
}

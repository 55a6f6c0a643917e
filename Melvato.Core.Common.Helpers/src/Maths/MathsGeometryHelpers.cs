using System;

namespace Melvato.Core.Common.Helpers.Maths
{
    public class MathsGeometryHelpers
    {
        /// <summary>
        /// Linear interpolated the Y value (3d) of a trace between two points of that trace.
        /// </summary>
        /// <param name="x1">X value (1d) of the first point of the trace.</param>
        /// <param name="y1">Y value (3d) of the first point of the trace.</param>
        /// <param name="x2">X value (1d) of the second point of the trace.</param>
        /// <param name="y2">Y value (3d) of the second point of the trace.</param>
        /// <param name="y">Y value requested.</param>
        /// <returns>X value (1d) of the requested point of the trace.</returns>
        public static double LinearInterpolationOfY(double x1, double y1, double x2, double y2, double y)
        {
            if (y1.Equals(y2))
                return (x1 + x2) / 2;
            return x1 + (y - y1) * (x2 - x1) / (y2 - y1);
        }

        /// <summary>
        /// Get X and Y values of the intersection point of two linesByPoints (<see cref="https://en.wikipedia.org/wiki/Intersection_(Euclidean_geometry)#Two_line_segments"/>).
        /// </summary>
        /// <param name="x1">X value (1d) of the first point of the first line.</param>
        /// <param name="y1">Y value (1d) of the first point of the first line.</param>
        /// <param name="x2">X value (1d) of the second point of the first line.</param>
        /// <param name="y2">Y value (1d) of the second point of the first line.</param>
        /// <param name="x3">X value (1d) of the first point of the second line.</param>
        /// <param name="y3">Y value (1d) of the first point of the second line.</param>
        /// <param name="x4">X value (1d) of the second point of the second line.</param>
        /// <param name="y4">Y value (1d) of the second point of the second line.</param>
        /// <param name="x">Returns X value (1d) of the intersection point.</param>
        /// <param name="y">Returns Y value (1d) of the intersection point.</param>
        /// <returns>False if the intersection point is invalid because both lines are parallel.</returns>
        public static bool IntersectionOfLinesByPoints(double x1, double y1,
                                                             double x2, double y2,
                                                             double x3, double y3,
                                                             double x4, double y4,
                                                             out double x, out double y)
        {
            double dx12 = x2 - x1;
            double dy12 = y2 - y1;
            double dx34 = x4 - x3;
            double dy34 = y4 - y3;

            double denominator = dy12 * dx34 - dx12 * dy34;
            double r = ((x1 - x3) * dy34 + (y3 - y1) * dx34) / denominator;

            if (double.IsInfinity(r) || double.IsNaN(r))
            {
                x = double.NaN;
                y = double.NaN;
                return false;
            }

            x = x1 + dx12 * r;
            y = y1 + dy12 * r;
            return true;
        }

        /// <summary>
        /// Get k and d values of the equation (y=kx+d) of a line defined by two points.
        /// </summary>
        /// <param name="x1">X value (1d) of the first point of the line.</param>
        /// <param name="y1">Y value (1d) of the first point of the line.</param>
        /// <param name="x2">X value (1d) of the second point of the line.</param>
        /// <param name="y2">Y value (1d) of the second point of the line.</param>
        /// <param name="k">Returns k value.</param>
        /// <param name="d">Returns d value.</param>
        /// <returns>False if the line is invalid because both points have the same x value.</returns>
        public static bool LineEquationOfPoints(double x1, double y1,
                                                double x2, double y2,
                                                out double k, out double d)
        {
            if (x2.Equals(x1))
            {
                k = double.NaN;
                d = double.NaN;
                return false;
            }
            k = (y2 - y1) / (x2 - x1);
            d = y1 - k * x1;
            return true;
        }
    }
}

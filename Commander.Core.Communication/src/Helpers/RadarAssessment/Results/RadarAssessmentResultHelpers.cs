/*
 * Builds a stacked velocity spectrum from several SpectrumObject inputs and derives assessment
 * figures from it, with Y1 used as the approaching channel and Y2 as the departing channel.
 * StackBase fills a RadarAssessmentSpectrumObject with one zero-valued point per fullpoints entry,
 * converted to the requested velocity unit, and sets its velocity bounds. StackSpectra then snaps
 * each added spectrum onto that grid, sums its Y values in and widens the bounds. The calculation
 * methods chain by their inputs: CalculatePoints cuts the velocity window, CalculateNoisePoints
 * draws a straight baseline through it, CalculateNetPeakPoints subtracts that baseline, and the
 * trapezoidal CalculateArea feeds the velocity, SNR, CSR, peak size and ratio figures. The class
 * has no fields, so all state lives in the spectrum objects the caller passes in.
 */
using System.Collections.Generic;
using Commander.Core.Communication.Helpers.RadarAssessment.Spectrum;
using Commander.Core.Schema.Helper.Spectrum;
using Commander.Core.Schema.Helper.Spectrum.Constants;
using System.Linq;
using Commander.Core.Base.Helpers.Unit;
using Melvato.Core.Common.Helpers.Maths;
using Commander.Core.Schema.Helper.Measurement;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Communication.Helpers.RadarAssessment.Results
{
    /// <summary>
    /// Only static members, so nothing is shared between calls except the objects passed in.
    /// </summary>
    public class RadarAssessmentResultHelpers
    {
        #region Velocity

        /// <summary>
        /// Treats the input as metres per second and returns it in the requested unit by converting
        /// to the base unit first and then out of it.
        /// </summary>
        private static double VelocityConvert(double value, UnitTypes unittypevelocity)
        {
            // Non-finite input is returned as NaN so that it never reaches the unit list.
            if (double.IsInfinity(value) || double.IsNaN(value)) return double.NaN;

            value = UnitVelocityList.Instance.ValueToBaseAsFloat(value, UnitTypes.UnitTypeVelocity_m_per_s);

            return UnitVelocityList.Instance.ValueFromBaseAsFloat(value, unittypevelocity);
        }

        #endregion Velocity

        #region Calculation

        /// <summary>
        /// Scans every point for the lowest value in the channel for the orientation. An empty
        /// spectrum, or an orientation other than the two handled here, returns the seed value
        /// int.MaxValue unchanged.
        /// </summary>
        public static double CalculateMinimum(RadarAssessmentSpectrumObject spectrum, SpectrumOrientation orientation)
        {
            double minimum = int.MaxValue;

            switch (orientation)
            {
                case SpectrumOrientation.Approaching:
                    foreach (RadarAssessmentSpectrumPoint point in spectrum.SpectrumPoints)
                    {
                        if (point.Y1 < minimum)
                            minimum = point.Y1;
                    }
                    break;

                case SpectrumOrientation.Departing:
                    foreach (RadarAssessmentSpectrumPoint point in spectrum.SpectrumPoints)
                    {
                        if (point.Y2 < minimum)
                            minimum = point.Y2;
                    }
                    break;
            }

            return minimum;
        }

        /// <summary>
        /// Makes a new object for each point, so callers can change the copies without touching the
        /// spectrum.
        /// </summary>
        private static List<RadarAssessmentSpectrumPoint> CalculateFullPoints(RadarAssessmentSpectrumObject spectrum)
        {
            List<RadarAssessmentSpectrumPoint> fullpoints = new List<RadarAssessmentSpectrumPoint>();

            foreach (RadarAssessmentSpectrumPoint point in spectrum.SpectrumPoints)
            {
                fullpoints.Add(new RadarAssessmentSpectrumPoint()
                {
                    X = point.X,
                    Y1 = point.Y1,
                    Y2 = point.Y2
                });
            }

            return fullpoints;
        }

        /// <summary>
        /// Keeps only the points whose X lies in the inclusive velocity window for the orientation
        /// and copies them. For example, with ApproachVelMin 2 and ApproachVelMax 5, points at X 1,
        /// 2, 5 and 6 leave only 2 and 5.
        /// </summary>
        public static List<RadarAssessmentSpectrumPoint> CalculatePoints(RadarAssessmentSpectrumObject spectrum, SpectrumOrientation orientation)
        {
            List<RadarAssessmentSpectrumPoint> points = new List<RadarAssessmentSpectrumPoint>();

            switch (orientation)
            {
                case SpectrumOrientation.Approaching:
                    foreach (RadarAssessmentSpectrumPoint point in spectrum.SpectrumPoints)
                    {
                        if (point.X >= spectrum.ApproachVelMin && point.X <= spectrum.ApproachVelMax)
                        {
                            points.Add(new RadarAssessmentSpectrumPoint()
                            {
                                X = point.X,
                                Y1 = point.Y1,
                                Y2 = point.Y2
                            });
                        }
                    }
                    break;

                case SpectrumOrientation.Departing:
                    foreach (RadarAssessmentSpectrumPoint point in spectrum.SpectrumPoints)
                    {
                        if (point.X >= spectrum.DepartVelMin && point.X <= spectrum.DepartVelMax)
                        {
                            points.Add(new RadarAssessmentSpectrumPoint()
                            {
                                X = point.X,
                                Y1 = point.Y1,
                                Y2 = point.Y2
                            });
                        }
                    }
                    break;
            }

            return points;
        }

        /// <summary>
        /// Gives a straight baseline under the peak: for each channel, the line through the first
        /// and last point, evaluated at every X.
        /// </summary>
        public static List<RadarAssessmentSpectrumPoint> CalculateNoisePoints(List<RadarAssessmentSpectrumPoint> points)
        {
            List<RadarAssessmentSpectrumPoint> noisepoints = new List<RadarAssessmentSpectrumPoint>();

            // With fewer than two points no line can be drawn, so the result is an empty list.
            if (points.Count > 1)
            {
                // Example: first (0, 2) and last (10, 6) in Y1 give slope 0.4 and intercept 2, so
                // the noise Y1 at X 5 is 4.
                MathsGeometryHelpers.LineEquationOfPoints(points.First().X, points.First().Y1, points.Last().X, points.Last().Y1,
                    out double line1slope, out double line1yintercept);
                MathsGeometryHelpers.LineEquationOfPoints(points.First().X, points.First().Y2, points.Last().X, points.Last().Y2,
                    out double line2slope, out double line2yintercept);

                foreach (RadarAssessmentSpectrumPoint point in points)
                {
                    noisepoints.Add(new RadarAssessmentSpectrumPoint()
                    {
                        X = point.X,
                        Y1 = line1slope * point.X + line1yintercept,
                        Y2 = line2slope * point.X + line2yintercept
                    });
                }
            }

            return noisepoints;
        }

        /// <summary>
        /// Subtracts the baseline from the measured values point by point, pairing them by index.
        /// </summary>
        public static List<RadarAssessmentSpectrumPoint> CalculateNetPeakPoints(List<RadarAssessmentSpectrumPoint> points, List<RadarAssessmentSpectrumPoint> noisepoints)
        {
            List<RadarAssessmentSpectrumPoint> netpeakpoints = new List<RadarAssessmentSpectrumPoint>();

            // If the two lists differ in length the result is empty; any area over an empty list
            // is then 0.
            if (points.Count.Equals(noisepoints.Count) == true)
            {
                for (int i = 0; i < points.Count; i++)
                {
                    netpeakpoints.Add(new RadarAssessmentSpectrumPoint()
                    {
                        X = points[i].X,
                        Y1 = points[i].Y1 - noisepoints[i].Y1,
                        Y2 = points[i].Y2 - noisepoints[i].Y2
                    });
                }
            }

            return netpeakpoints;
        }

        /// <summary>
        /// Trapezoid between two neighbouring points in the channel for the orientation. Example: X
        /// 0 to 2 with values 2 and 4 gives 2 * 6 / 2 = 6.
        /// </summary>
        private static double CalculateSectionArea(RadarAssessmentSpectrumPoint point1, RadarAssessmentSpectrumPoint point2, SpectrumOrientation orientation)
        {
            switch (orientation)
            {
                case SpectrumOrientation.Approaching:
                    return (point2.X - point1.X) * (point1.Y1 + point2.Y1) / 2;

                case SpectrumOrientation.Departing:
                // Any orientation other than Approaching is treated as Departing.
                default:
                    return (point2.X - point1.X) * (point1.Y2 + point2.Y2) / 2;
            }
        }

        /// <summary>
        /// Trapezoidal rule over consecutive points. It returns 0 for fewer than two points, and a
        /// step where X goes down adds a negative section.
        /// </summary>
        public static double CalculateArea(List<RadarAssessmentSpectrumPoint> points, SpectrumOrientation orientation)
        {
            double area = 0;

            if (points.Count > 1)
            {
                for (int i = 1; i < points.Count; i++)
                {
                    area += CalculateSectionArea(points[i - 1], points[i], orientation);
                }
            }

            return area;
        }

        /// <summary>
        /// Same integration as CalculateArea, under a name for the baseline list.
        /// </summary>
        public static double CalculateNoiseArea(List<RadarAssessmentSpectrumPoint> noisepoints, SpectrumOrientation orientation)
        {
            return CalculateArea(noisepoints, orientation);
        }

        /// <summary>
        /// Same integration as CalculateArea, under a name for the net-peak list.
        /// </summary>
        public static double CalculateNetPeakArea(List<RadarAssessmentSpectrumPoint> netpeakpoints, SpectrumOrientation orientation)
        {
            return CalculateArea(netpeakpoints, orientation);
        }

        /// <summary>
        /// Measures what lies under the whole spectrum, above its lowest value and outside the net
        /// peak.
        /// </summary>
        public static double CalculateNoiseContraArea(RadarAssessmentSpectrumObject spectrum, double netpeakarea, SpectrumOrientation orientation)
        {
            // Works on copies, because the loop below changes the points and the caller's spectrum
            // must stay as it is.
            List<RadarAssessmentSpectrumPoint> points = CalculateFullPoints(spectrum);

            double minimum = CalculateMinimum(spectrum, orientation);

            // Both channels are lowered by the minimum of the chosen channel only, but only the
            // chosen channel is integrated afterwards.
            foreach (RadarAssessmentSpectrumPoint point in points)
            {
                point.Y1 = point.Y1 - minimum;
                point.Y2 = point.Y2 - minimum;
            }

            double area = CalculateArea(points, orientation);

            // Example: 30 under the lowered spectrum and a net peak of 20 gives 10.
            return area - netpeakarea;
        }

        /// <summary>
        /// Gives the X at which the running net-peak area first passes 54% of netpeakarea.
        /// </summary>
        public static double CalculateVelocity(List<RadarAssessmentSpectrumPoint> netpeakpoints, double netpeakarea, SpectrumOrientation orientation)
        {
            if (netpeakpoints.Count > 1)
            {
                double sectionarea = 0;
                double previousarea = 0;

                for (int i = 1; i < netpeakpoints.Count; i++)
                {
                    sectionarea += CalculateSectionArea(netpeakpoints[i - 1], netpeakpoints[i], orientation);

                    // Example: netpeakarea 10 with running areas 4 and then 7 gives fractions 0.4
                    // and 0.7, so the second section is the first to pass 0.540.
                    if (sectionarea / netpeakarea > 0.540)
                    {
                        // Passes the two X values paired with their area fractions and asks for
                        // the X at fraction 0.540. In the example above, that X lies 0.14 / 0.3,
                        // about 47%, of the way from the earlier point to the later one.
                        return MathsGeometryHelpers.LinearInterpolationOfY(netpeakpoints[i - 1].X, previousarea / netpeakarea,
                            netpeakpoints[i].X, sectionarea / netpeakarea, 0.540);
                    }

                    previousarea = sectionarea;
                }
            }

            // NaN when there are fewer than two points or the fraction never passes 0.540.
            return double.NaN;
        }

        /// <summary>
        /// Divides the area of the other channel by the absolute area between the two channels.
        /// Approaching integrates Y2 and Departing integrates Y1.
        /// </summary>
        public static double CalculateDirectionRatio(List<RadarAssessmentSpectrumPoint> points, SpectrumOrientation orientation)
        {
            double area = 0;
            double mainarea = 0;

            // Any other orientation leaves mainarea at 0.
            switch (orientation)
            {
                case SpectrumOrientation.Approaching:
                    mainarea = CalculateArea(points, SpectrumOrientation.Departing);
                    break;

                case SpectrumOrientation.Departing:
                    mainarea = CalculateArea(points, SpectrumOrientation.Approaching);
                    break;
            }

            if (points.Count > 1)
            {
                for (int i = 1; i < points.Count; i++)
                {
                    // Difference between the channels at each end of the segment.
                    double value1 = points[i - 1].Y1 - points[i - 1].Y2;
                    double value2 = points[i].Y1 - points[i].Y2;

                    // When Y1 is above Y2 at the left point and below it at the right point, the
                    // segment is split at the crossing into two triangles.
                    if (value1 > 0 && value2 < 0)
                    {
                        if (MathsGeometryHelpers.IntersectionOfLinesByPoints(points[i - 1].X, points[i - 1].Y2, points[i].X, points[i].Y2,
                            points[i - 1].X, points[i - 1].Y1, points[i].X, points[i].Y1, out double x, out double y) == true)
                        {
                            // Example: differences 3 and -1 over X 0 to 4 cross at X 3, giving 3 *
                            // 3 / 2 + 1 * 1 / 2 = 5.
                            double difference = x - points[i - 1].X;

                            area += (System.Math.Abs(value1) * difference) / 2;

                            difference = points[i].X - x;

                            area += (System.Math.Abs(value2) * difference) / 2;
                        }
                    }
                    else
                    {
                        // Every other segment adds the absolute trapezoid of the difference. A
                        // crossing from below to above is not split here, so its two parts partly
                        // cancel before the absolute value is taken.
                        area += System.Math.Abs((points[i].X - points[i - 1].X) * (value1 + value2) / 2);
                    }
                }
            }

            // Follows plain double division, so a zero area gives infinity or NaN.
            return mainarea / area;
        }

        /// <summary>
        /// Result in decibels: ten times the base-10 logarithm of the scaled net-peak area over the
        /// noise area, with amplification entering the divisor as meanamplification / 10 + 500. A
        /// ratio of zero or below gives -infinity or NaN from Math.Log10.
        /// </summary>
        public static double CalculateSNR(double netpeakarea, double noisebasearea, double meanamplification)
        {
            return 10 * System.Math.Log10((netpeakarea * 230000 * 850) / (noisebasearea * (meanamplification / 10 + 500)));
        }

        /// <summary>
        /// Noise area as a percentage of net-peak area. Example: 5 and 20 give 25.
        /// </summary>
        public static double CalculateCSR(double noisecontraarea, double netpeakarea)
        {
            return noisecontraarea / netpeakarea * 100;
        }

        /// <summary>
        /// Width of the same inclusive velocity window that CalculatePoints uses for the
        /// orientation.
        /// </summary>
        public static double CalculatePeakWidth(RadarAssessmentSpectrumObject spectrum, SpectrumOrientation orientation)
        {
            switch (orientation)
            {
                case SpectrumOrientation.Approaching:
                    return spectrum.ApproachVelMax - spectrum.ApproachVelMin;

                case SpectrumOrientation.Departing:
                default:
                    return spectrum.DepartVelMax - spectrum.DepartVelMin;
            }
        }

        /// <summary>
        /// Example: net-peak area 50 and mean amplification 25 give 50 * 10 / 25 = 20.
        /// </summary>
        public static double CalculatePeakSize(double netpeakarea, double meanamplification)
        {
            return netpeakarea * 10 / meanamplification;
        }

        #endregion Calculation

        #region Full

        /// <summary>
        /// Starts or resets a stacked spectrum. Only the velocity bounds of addspectrum are taken
        /// here; its Y values are not added.
        /// </summary>
        public static RadarAssessmentSpectrumObject StackBase(RadarAssessmentSpectrumObject spectrum, List<int> fullpoints, SpectrumObject addspectrum, UnitTypes unittypevelocity)
        {
            // A null spectrum is replaced with a new one, so callers must use the returned object.
            if (spectrum == null)
                spectrum = new RadarAssessmentSpectrumObject();

            // A negative bound counts as unset, and the X of the first or last point is used in
            // its place. That fallback needs addspectrum to have at least one point.
            spectrum.ApproachVelMin = VelocityConvert(addspectrum.ApproachVelMin >= 0 ? addspectrum.ApproachVelMin : addspectrum.SpectrumPoints.First().X, unittypevelocity);
            spectrum.ApproachVelMax = VelocityConvert(addspectrum.ApproachVelMax >= 0 ? addspectrum.ApproachVelMax : addspectrum.SpectrumPoints.Last().X, unittypevelocity);
            spectrum.DepartVelMin = VelocityConvert(addspectrum.DepartVelMin >= 0 ? addspectrum.DepartVelMin : addspectrum.SpectrumPoints.First().X, unittypevelocity);
            spectrum.DepartVelMax = VelocityConvert(addspectrum.DepartVelMax >= 0 ? addspectrum.DepartVelMax : addspectrum.SpectrumPoints.Last().X, unittypevelocity);

            FullSpectrum(spectrum, fullpoints, unittypevelocity);

            return spectrum;
        }

        /// <summary>
        /// Same as the other overload, and also copies Level from the first measurement item whose
        /// ID is 2 + indexcorrection. For example, indexcorrection 1 looks for ID 3.
        /// </summary>
        public static RadarAssessmentSpectrumObject StackBase(RadarAssessmentSpectrumObject spectrum, List<int> fullpoints, SpectrumObject addspectrum, UnitTypes unittypevelocity, int indexcorrection)
        {
            spectrum = StackBase(spectrum, fullpoints, addspectrum, unittypevelocity);

            foreach (MeasurementItem item in addspectrum.MeasurementItems)
            {
                // If no item matches, Level keeps its earlier value.
                if (item.ID == 2 + indexcorrection)
                {
                    spectrum.Level = item.BaseValue;
                    break;
                }
            }

            return spectrum;
        }

        /// <summary>
        /// Replaces all points with one zero-valued point per fullpoints entry, converted to the
        /// requested unit, in fullpoints order.
        /// </summary>
        private static void FullSpectrum(RadarAssessmentSpectrumObject spectrum, List<int> fullpoints, UnitTypes unittypevelocity)
        {
            // Clearing first means points from any earlier stacking are discarded.
            spectrum.SpectrumPoints.Clear();

            foreach (int point in fullpoints)
            {
                spectrum.SpectrumPoints.Add(new RadarAssessmentSpectrumPoint()
                {
                    X = VelocityConvert(point, unittypevelocity),
                    Y1 = 0,
                    Y2 = 0
                });
            }
        }

        /// <summary>
        /// Snaps each raw point onto the grid by trying offsets 0, -1, +1 and -2, in that order.
        /// Points with no match are dropped. Example: grid {10, 12}: X 11 becomes 10 because -1 is
        /// tried before +1, X 14 becomes 12, and X 15 is dropped.
        /// </summary>
        private static SpectrumObject ShiftSpectrum(SpectrumObject spectrum, List<int> fullpoints)
        {
            SpectrumObject shiftedspectrum = new SpectrumObject();

            foreach (SpectrumPoint point in spectrum.SpectrumPoints)
            {
                if (fullpoints.Contains(point.X) == true)
                {
                    shiftedspectrum.Add(point.X, point.Y1, point.Y2);
                    continue;
                }

                // Stopping at the first offset that matches keeps to one output point per input
                // point, but two inputs can land on the same grid X.
                if (fullpoints.Contains(point.X - 1) == true)
                {
                    shiftedspectrum.Add(point.X - 1, point.Y1, point.Y2);
                    continue;
                }

                if (fullpoints.Contains(point.X + 1) == true)
                {
                    shiftedspectrum.Add(point.X + 1, point.Y1, point.Y2);
                    continue;
                }

                if (fullpoints.Contains(point.X - 2) == true)
                {
                    shiftedspectrum.Add(point.X - 2, point.Y1, point.Y2);
                    continue;
                }
            }

            return shiftedspectrum;
        }

        /// <summary>
        /// Adds addspectrum into basespectrum and changes basespectrum in place.
        /// </summary>
        public static void StackSpectra(RadarAssessmentSpectrumObject basespectrum, SpectrumObject addspectrum, List<int> fullpoints, UnitTypes unittypevelocity)
        {
            // The bounds only widen: the minima take the lower value and the maxima the higher,
            // using the same negative-means-unset fallback as StackBase.
            basespectrum.ApproachVelMin = System.Math.Min(basespectrum.ApproachVelMin, VelocityConvert(addspectrum.ApproachVelMin >= 0 ? addspectrum.ApproachVelMin : addspectrum.SpectrumPoints.First().X, unittypevelocity));
            basespectrum.ApproachVelMax = System.Math.Max(basespectrum.ApproachVelMax, VelocityConvert(addspectrum.ApproachVelMax >= 0 ? addspectrum.ApproachVelMax : addspectrum.SpectrumPoints.Last().X, unittypevelocity));
            basespectrum.DepartVelMin = System.Math.Min(basespectrum.DepartVelMin, VelocityConvert(addspectrum.DepartVelMin >= 0 ? addspectrum.DepartVelMin : addspectrum.SpectrumPoints.First().X, unittypevelocity));
            basespectrum.DepartVelMax = System.Math.Max(basespectrum.DepartVelMax, VelocityConvert(addspectrum.DepartVelMax >= 0 ? addspectrum.DepartVelMax : addspectrum.SpectrumPoints.Last().X, unittypevelocity));

            // Values are summed only after addspectrum has been snapped onto the grid.
            SpectrumObject spectrum = ShiftSpectrum(addspectrum, fullpoints);

            // When the counts match, points are added by index, which assumes both lists are in
            // the same X order.
            if (basespectrum.SpectrumPoints.Count == spectrum.SpectrumPoints.Count)
            {
                for (int i = 0; i < basespectrum.SpectrumPoints.Count; i++)
                {
                    basespectrum.SpectrumPoints[i].Y1 += spectrum.SpectrumPoints[i].Y1;
                    basespectrum.SpectrumPoints[i].Y2 += spectrum.SpectrumPoints[i].Y2;
                }

                return;
            }

            // Otherwise the code walks the snapped points in pairs, with index pointing at the
            // next base point that has not yet received a value.
            int index = 0;

            for (int j = 1; j < spectrum.SpectrumPoints.Count; j++)
            {
                if (index >= basespectrum.SpectrumPoints.Count)
                {
                    break;
                }

                double basepointx = basespectrum.SpectrumPoints[index].X;
                SpectrumPoint oldpoint = spectrum.SpectrumPoints[j - 1];
                SpectrumPoint newpoint = spectrum.SpectrumPoints[j];

                double oldvalue = VelocityConvert(oldpoint.X, unittypevelocity);
                double newvalue = VelocityConvert(newpoint.X, unittypevelocity);

                // Stops as soon as the converted X values stop rising strictly, because the walk
                // needs ascending order.
                if (newvalue <= oldvalue)
                {
                    break;
                }

                // On the first pair only, the base pointer is moved to the first base X that is
                // not below the old point, and the old point's values are added there before the
                // pointer steps on.
                if (j == 1)
                {
                    while (basepointx < oldvalue)
                    {
                        index += 1;
                        basepointx = basespectrum.SpectrumPoints[index].X;
                    }

                    basespectrum.SpectrumPoints[index].Y1 += oldpoint.Y1;
                    basespectrum.SpectrumPoints[index].Y2 += oldpoint.Y2;

                    index += 1;
                    basepointx = basespectrum.SpectrumPoints[index].X;
                }

                // An exact match with the next base point takes the new point's values directly.
                if (newvalue == basepointx)
                {
                    basespectrum.SpectrumPoints[index].Y1 += newpoint.Y1;
                    basespectrum.SpectrumPoints[index].Y2 += newpoint.Y2;
                    index += 1;
                    continue;
                }

                // Counts how many base points this pair fills, so that index can skip past them.
                int count = 0;

                for (int i = index; i < basespectrum.SpectrumPoints.Count; i++)
                {
                    basepointx = basespectrum.SpectrumPoints[i].X;

                    // Base points strictly between the pair get values interpolated by the
                    // arguments passed: each channel value is paired with its converted X and read
                    // at the base X.
                    if (oldvalue < basepointx && basepointx < newvalue)
                    {
                        basespectrum.SpectrumPoints[i].Y1 += MathsGeometryHelpers.LinearInterpolationOfY(oldpoint.Y1, oldvalue, newpoint.Y1, newvalue, basespectrum.SpectrumPoints[i].X);
                        basespectrum.SpectrumPoints[i].Y2 += MathsGeometryHelpers.LinearInterpolationOfY(oldpoint.Y2, oldvalue, newpoint.Y2, newvalue, basespectrum.SpectrumPoints[i].X);
                        count += 1;
                        continue;
                    }

                    // A base point equal to the new X takes the new values. Either way the inner
                    // loop ends at the first base point that is not strictly inside the pair.
                    if (basepointx == newvalue)
                    {
                        basespectrum.SpectrumPoints[i].Y1 += newpoint.Y1;
                        basespectrum.SpectrumPoints[i].Y2 += newpoint.Y2;
                        count += 1;
                    }

                    break;
                }

                // The pointer moves past every base point filled by this pair, so the next pair
                // starts after them.
                index += count;
            }
        }

        #endregion Full
    }
}

/*
 * Fits straight lines and Pearson correlations to paired x/y series. It also computes running
 * slopes and correlations over growing prefixes, successive differences, horizontal offsets from a
 * fitted line, and linear interpolation between two timestamps. LinearRegression and Correlation
 * drop any pair containing NaN and return NaN when the two lists differ in length. CalcFactors and
 * CalcCorrelations call them repeatedly on ever-longer copies of the input.
 */
using System;
using System.Collections.Generic;
using Melvato.Core.Common.Helpers.Maths;

namespace Commander.Core.Database.Helper.TQ.Maths
{
    public class TQStatisticsHelpers
    {
        /// <summary>
        /// Least-squares fit of y = k·x + d: k is the sum of centred x·y products divided by the
        /// sum of squared centred x, and d makes the line pass through the mean point. Example:
        /// points (0,1),(1,3),(2,5) have means 1 and 3 and sums 4 and 2, so k = 2 and d = 1. If
        /// every x is equal the denominator is 0, and k follows IEEE division (NaN or infinity).
        /// </summary>
        public static void LinearRegression(List<double> xaxis, List<double> yaxis, out double k, out double d)
        {
            if (xaxis.Count != yaxis.Count)
            {
                k = double.NaN;
                d = double.NaN;
                return;
            }

            var xvalues = new List<double>();
            var yvalues = new List<double>();

            // Pairs with NaN on either axis are dropped together, so the two filtered lists stay
            // index-aligned.
            for (var i = 0; i < xaxis.Count; i++)
            {
                if (double.IsNaN(xaxis[i]) || double.IsNaN(yaxis[i])) continue;

                xvalues.Add(xaxis[i]);
                yvalues.Add(yaxis[i]);
            }

            var xcount = xvalues.Count;
            var xmean = MathsStatisticsHelpers.Mean(xvalues);
            var ymean = MathsStatisticsHelpers.Mean(yvalues);

            double xsum = 0;
            double xsqrsum = 0;

            for (var i = 0; i < xcount; i++)
            {
                xsum += (xvalues[i] - xmean) * (yvalues[i] - ymean);
                xsqrsum += Math.Pow(xvalues[i] - xmean, 2);
            }
            k = xsum / xsqrsum;
            d = ymean - k * xmean;
        }

        /// <summary>
        /// Pearson coefficient: the centred cross-product sum divided by the square root of the
        /// product of both squared sums, so the result lies in [-1, 1] when both axes vary. Two
        /// points that differ on both axes give exactly +1 or -1.
        /// </summary>
        public static double Correlation(List<double> xaxis, List<double> yaxis)
        {
            if (xaxis.Count != yaxis.Count)
                return double.NaN;

            var xvalues = new List<double>();
            var yvalues = new List<double>();

            for (var i = 0; i < xaxis.Count; i++)
            {
                if (double.IsNaN(xaxis[i]) || double.IsNaN(yaxis[i])) continue;

                xvalues.Add(xaxis[i]);
                yvalues.Add(yaxis[i]);
            }

            var xcount = xvalues.Count;
            var xmean = MathsStatisticsHelpers.Mean(xvalues);
            var ymean = MathsStatisticsHelpers.Mean(yvalues);

            double xysum = 0;
            double xsqrsum = 0;
            double ysqrsum = 0;

            for (var i = 0; i < xcount; i++)
            {
                xysum += (xvalues[i] - xmean) * (yvalues[i] - ymean);
                xsqrsum += Math.Pow(xvalues[i] - xmean, 2);
                ysqrsum += Math.Pow(yvalues[i] - ymean, 2);
            }

            var sqr = Math.Sqrt(xsqrsum * ysqrsum);

            return xysum / sqr;
        }

        /// <summary>
        /// Result index i holds the slope fitted to points 0..i, and index 0 is NaN because one
        /// point has no slope. Example: x = [0,1,2], y = [1,3,5] gives [NaN, 2, 2]. Each step
        /// refits the whole prefix. yaxis is indexed by xaxis positions, so it must hold at least
        /// as many entries.
        /// </summary>
        public static List<double> CalcFactors(List<double> xaxis, List<double> yaxis)
        {
            var factors = new List<double>();

            if (xaxis.Count > 0)
            {
                var xvalues = new List<double>();
                var yvalues = new List<double>();

                xvalues.Add(xaxis[0]);
                yvalues.Add(yaxis[0]);
                factors.Add(double.NaN);

                for (var i = 1; i < xaxis.Count; i++)
                {
                    xvalues.Add(xaxis[i]);
                    yvalues.Add(yaxis[i]);

                    LinearRegression(xvalues, yvalues, out var factor, out var offset);

                    factors.Add(factor);
                }
            }

            return factors;
        }

        /// <summary>
        /// Uses the same growing-prefix scheme as CalcFactors: index i holds the correlation of
        /// points 0..i, with NaN first.
        /// </summary>
        public static List<double> CalcCorrelations(List<double> xaxis, List<double> yaxis)
        {
            var correlations = new List<double>();

            if (xaxis.Count > 0)
            {
                var xvalues = new List<double>();
                var yvalues = new List<double>();

                xvalues.Add(xaxis[0]);
                yvalues.Add(yaxis[0]);
                correlations.Add(double.NaN);

                for (var i = 1; i < xaxis.Count; i++)
                {
                    xvalues.Add(xaxis[i]);
                    yvalues.Add(yaxis[i]);

                    var correlation = Correlation(xvalues, yvalues);

                    correlations.Add(correlation);
                }
            }

            return correlations;
        }

        /// <summary>
        /// The result has the input's length; entry i is values[i] - values[i-1], with NaN at 0 so
        /// indexes line up with the source, e.g. [2,5,4] gives [NaN,3,-1].
        /// </summary>
        public static List<double> CalcDeltas(List<double> values)
        {
            var deltas = new List<double>();

            for (var i = 0; i < values.Count; i++)
            {
                if (i == 0)
                {
                    deltas.Add(double.NaN);
                }
                else
                {
                    deltas.Add(values[i] - values[i - 1]);
                }
            }

            return deltas;
        }

        /// <summary>
        /// Solves y = factor·x + offset for x and reports how far each x lies from it: x - (y -
        /// offset)/factor. Example: factor 2, offset 1 and point (3,5) give 3 - 2 = 1. A factor of
        /// 0 yields IEEE infinity or NaN.
        /// </summary>
        public static List<double> CalcDeviations(List<double> xaxis, List<double> yaxis, double factor, double offset)
        {
            var deviations = new List<double>();

            for (var i = 0; i < xaxis.Count; i++)
            {
                deviations.Add(xaxis[i] - (yaxis[i] - offset) / factor);       
            }

            return deviations;
        }

        /// <summary>
        /// Interpolates by tick position between two timestamped values, e.g. 10 and 20 with
        /// datetime halfway between gives 15. Times outside the span extrapolate along the same
        /// line.
        /// </summary>
        public static double LinearInterpolation(DateTime datetime1, double value1, DateTime datetime2, double value2, DateTime datetime)
        {
            // Equal endpoints would divide by zero ticks, so the average of the two values is
            // returned instead.
            if (datetime1.Equals(datetime2))
            {
                return (value1 + value2) / 2;
            }

            return value1 + (datetime.Ticks - datetime1.Ticks) * (value2 - value1) / (datetime2.Ticks - datetime1.Ticks);
        }
    }
}

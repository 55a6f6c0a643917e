using System;
using System.Collections.Generic;

namespace Melvato.Core.Common.Helpers.Maths
{
    public static class MathsStatisticsHelpers
    {
        /// <summary>
        /// Get the mean of a list of values.
        /// </summary>
        /// <param name="values">List of values.</param>
        /// <returns>Mean of the list of values.</returns>
        public static double Mean(List<double> values)
        {
            double mean = 0;

            foreach (double value in values)
                mean += value;

            mean /= values.Count;

            return mean;
        }

        /// <summary>
        /// Get the maximum of a list of values.
        /// </summary>
        /// <param name="values">List of values.</param>
        /// <returns>Maximum of the list of values.</returns>
        public static double Maximum(List<double> values)
        {
            double maximium = double.NaN;

            foreach (double value in values)
            {
                if (!double.IsNaN(value))
                {
                    if (double.IsNaN(maximium) || (maximium < value))
                        maximium = value;
                }
            }

            return maximium;
        }

        /// <summary>
        /// Get the median of a list of values.
        /// </summary>
        /// <param name="list">List of values.</param>
        /// <returns>Median of the list of values.</returns>
        public static double Median(List<double> list)
        {
            double median = double.NaN;

            if (list != null)
            {
                if (list.Count == 1)
                    median = list[0];

                else if (list.Count > 1)
                {
                    list = new List<double>(list);
                    list.Sort();

                    if (MathsBasicsHelpers.Even(list.Count))
                    {
                        median = list[list.Count / 2];
                        median += list[list.Count / 2 - 1];
                        median /= 2;
                    }
                    else
                        median = list[list.Count / 2];
                }
            }

            return median;
        }

        /// <summary>
        /// Get the mode of a list of values.
        /// </summary>
        /// <param name="list">List of values.</param>
        /// <returns>Mode of the list of values.</returns>
        public static double Mode(List<double> list)
        {
            double mode = double.NaN;

            if (list != null)
            {
                if (list.Count == 1)
                    mode = list[0];

                else if (list.Count > 1)
                {
                    list = new List<double>(list);
                    list.Sort();
                    Dictionary<double, int> counter = new Dictionary<double, int>();

                    foreach (double i in list)
                    {
                        if (counter.ContainsKey(i))
                            counter[i]++;
                        else
                            counter.Add(i, 1);
                    }

                    int maximum = 0;

                    foreach (KeyValuePair<double, int> counterOccurrencesOf in counter)
                    {
                        if (counterOccurrencesOf.Value > maximum)
                        {
                            mode = counterOccurrencesOf.Key;
                            maximum = counterOccurrencesOf.Value;
                        }
                    }
                }
            }

            return mode;
        }

        /// <summary>
        /// Get the standard deviation of a list of values.
        /// </summary>
        /// <param name="list">List of values.</param>
        /// <returns>Standard deviation of the list of values.</returns>
        public static double StandardDeviation(List<double> list)
        {
            double mean = 0;
            double deviationSquared = 0;
            int lenght = list.Count;

            for (int i = 0; i < lenght; i++)
                mean += list[i];

            mean /= lenght;

            for (int i = 0; i < lenght; i++)
                deviationSquared += (list[i] - mean) * (list[i] - mean);

            return Math.Sqrt(deviationSquared / lenght);
        }

        /// <summary>
        /// Get a random value in a gauss curve with a mean and a given fixed deviation.
        /// </summary>
        /// <param name="mean">Mean of the curve.</param>
        /// <param name="standarddeviation">Standard deviation of the curve, constant.</param>
        /// <returns>Random value on the curve.</returns>
        public static double RandomGauss(double mean, double standarddeviation)
        {
            return mean + standarddeviation * RandomGauss();
        }

        private static Random _rng;

        // Set to true when we have a value
        private static bool _available;

        // Set when we have a value
        private static double _nextGauss;

        /// <summary>
        /// Get a random value in a gauss curve with a mean 0 and a standard deviation 1.
        /// </summary>
        /// <returns>Random value on the curve.</returns>
        private static double RandomGauss()
        {
            if (_available)
            {
                _available = false;
                return _nextGauss;
            }

            if (_rng == null)
                _rng = new Random();

            // These are uniform(0,1) random doubles
            double u1 = _rng.NextDouble();
            double u2 = _rng.NextDouble();

            // Random normal(0,1)
            double cosinus;
            double rad = Math.Sqrt(-2.0 * Math.Log(u1));
            double theta = 2.0 * Math.PI * u2;

            _nextGauss = rad * Math.Sin(theta);
            _available = true;
            cosinus = rad * Math.Cos(theta);

            return cosinus;
        }
    }
}

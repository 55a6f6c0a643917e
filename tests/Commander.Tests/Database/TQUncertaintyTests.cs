using System;
using Commander.Core.Database.Models.Items.TQ;
using Xunit;

namespace Commander.Tests.Database
{
    /// <summary>
    /// The uncertainty of a made measurement: twice the root of the sum of squares of its parts,
    /// each part as TQUncertaintyHelpers computes it and the measurement keeps it (as shown: two
    /// decimals in %).
    /// </summary>
    [Collection("DatabaseTQ")]
    public class TQUncertaintyTests : TQSessionTest
    {
        /// <summary>Sets the measurement's uncertainty parameters (fractions; temperature in %).</summary>
        private static void Param(TQMeasurementObject measurement, double limit)
        {
            var param = measurement.MeasurementSetup.UncertaintyParam;
            param.UncertaintyResidualErrors = 0.01;
            param.UncertaintyTracerAmount = 0.005;
            param.UncertaintyIntervalTime = 0.002;
            param.UncertaintyTemperature = 1.0;
            param.UncertaintyTracerLoss = 0.1;
            param.UncertaintyFlowSteadiness = 0.02;
            param.ResolutionProbe = 0.0;
            param.UncertaintyLimit = limit;
        }

        /// <summary>
        /// Sampling part of one triangle curve (base b, peak p): only its peak (second 20) and its
        /// foot (second 30) leave the line through their neighbours; 45 = passage 10..60 less 5.
        /// </summary>
        private static double Sampling(double b, double p)
        {
            return Math.Sqrt((Math.Pow(0.1 * p / (b + p), 2) + Math.Pow(0.05 * p / b, 2)) / 1.5 / 45);
        }

        [Fact]
        public void TwoSensors_CombinedUncertaintyFromItsParts()
        {
            // discharges 5 / (0.005 × 1000) = 1 and 5 / (0.005 × 800) = 1.25, mean 1.125
            var measurement = TQTestMeasurement.Build(5.0, 0.005, 100.0, 100.0, 80.0);
            Param(measurement, 0.2);
            measurement.CalculateDischarges();

            measurement.CalculateUncertainty();

            double mean = 1.125;
            double[] parts =
            {
                0.01,                                       // residual errors
                0.005,                                      // tracer mass
                0.25 / (mean * Math.Sqrt(2)),               // mixing: spread of the probes
                0.1 / (5.0 * Math.Sqrt(3)),                 // tracer loss
                0.02 / (mean * Math.Sqrt(3)),               // flow steadiness
                0.04,                                       // calibration factor: coefficients entered by hand
                0.002,                                      // time
                0.01 * 1.0 / (2 * Math.Sqrt(3)),            // temperature, 1 %
                Math.Sqrt(Math.Pow(Sampling(100, 100), 2) + Math.Pow(Sampling(100, 80), 2)) / 2,
                // range (hand coefficients), base, limits (curves end before the calculation
                // end) and signal to noise (flat base, probe resolution 0) are 0
            };
            double expected = 0;
            foreach (double part in parts)
            {
                expected += Math.Pow(Math.Round(part, 4), 2);
            }
            Assert.Equal(1.125, measurement.DischargeMean, 9);
            Assert.Equal(2 * Math.Sqrt(expected), measurement.UncertaintyResult, 9);
        }

        [Fact]
        public void Limits_AreaMovedByShiftingTheEndByTheLimitShare()
        {
            // End at second 25, passage from 10: 20 % of 15 samples moves the end by 3 s. Areas up
            // to seconds 23, 26 and 29 are 755, 920 and 995; the larger change, 165 (summed as
            // whole trapezoid heights: twice), over the peak 100 and √2, in %.
            var measurement = TQTestMeasurement.Build(5.0, 0.005, 100.0, 100.0);
            Param(measurement, 0.2);
            measurement.CalculationEndTimestamp = TQTestMeasurement.Start.AddSeconds(25);
            measurement.CalculateDischarges();

            measurement.CalculateUncertainty();

            Assert.Equal(Math.Round(0.01 * (2 * 165.0 / 100.0) / Math.Sqrt(2), 4), measurement.UncertaintyResultLimits, 9);
        }
    }
}

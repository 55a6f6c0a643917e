using Commander.Core.Database.Helper.TQ.Measurement;
using Commander.Core.Database.Models.Items.TQ;
using Xunit;

namespace Commander.Tests.P007
{
    /// <summary>
    /// Salt dilution (slug injection): discharge = injected mass / (calibration coefficient × area
    /// of the conductivity curve above its base value).
    /// </summary>
    [Collection("P007TQ")]
    public class TQMeasurementCalculationTests : TQSessionTest
    {
        private static TQMeasurementObject Measurement(double mass, double coefficient, double basevalue, double peak)
        {
            return TQTestMeasurement.Build(mass, coefficient, basevalue, peak);
        }

        [Fact]
        public void SlugInjection_DischargeIsMassOverCoefficientTimesArea()
        {
            // area above 100 µS/cm: triangle 20 s wide, 100 high = 1000; 5 / (0.005 × 1000) = 1
            var measurement = Measurement(5.0, 0.005, 100.0, 100.0);

            TQMeasurementCalculationHelper.CalculateDischarge(measurement, "S1", false);

            Assert.Equal(1.0, measurement.MeasurementResultList["S1"].Discharge, 9);
        }

        [Theory]
        [InlineData(10.0, 0.005, 50.0, 4.0)]   // area 500
        [InlineData(2.0, 0.001, 200.0, 1.0)]   // area 2000
        public void SlugInjection_DischargeFollowsMassCoefficientAndPeak(double mass, double coefficient, double peak, double expected)
        {
            var measurement = Measurement(mass, coefficient, 120.0, peak);

            TQMeasurementCalculationHelper.CalculateDischarge(measurement, "S1", false);

            Assert.Equal(expected, measurement.MeasurementResultList["S1"].Discharge, 9);
        }

        [Fact]
        public void CurveBelowBaseValue_GivesNoDischarge()
        {
            // no area above the base value: the division gives infinity, reported as NaN
            var measurement = Measurement(5.0, 0.005, 100.0, 0.0);

            TQMeasurementCalculationHelper.CalculateDischarge(measurement, "S1", false);

            Assert.True(double.IsNaN(measurement.MeasurementResultList["S1"].Discharge));
        }
    }
}

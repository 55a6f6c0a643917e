using System;
using System.Collections.Generic;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Helper.TQ.Measurement;
using Commander.Core.Database.Models.Items.TQ;
using Xunit;

namespace Commander.Tests.Database
{
    /// <summary>
    /// Salt dilution (slug injection): discharge = injected mass / (calibration coefficient × area
    /// of the conductivity curve above its base value).
    /// </summary>
    [Collection("DatabaseTQ")]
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

        /// <summary>One value a second from the start (plus shift seconds), as f gives it.</summary>
        private static List<TQMeasurementValueObject> Values(int seconds, Func<int, double> f, double shift)
        {
            var values = new List<TQMeasurementValueObject>();
            for (int s = 0; s <= seconds; s++)
            {
                values.Add(new TQMeasurementValueObject(TQValuesTypes.Measurement, TQTestMeasurement.Start.AddSeconds(s + shift), f(s), double.NaN));
            }
            return values;
        }

        [Fact]
        public void Background_HalfASecondOff_AreaOnlyInsideTheCalculationRange()
        {
            // 10 above a background of 0, calculation from second 5 to 10: 10 × 5 = 50
            double area = TQMeasurementCalculationHelper.CalculateAreaWithBackground(new TQTimeSeriesObject(), Values(10, s => 10.0, 0),
                new TQTimeSeriesObject(), Values(10, s => 0.0, 0.5), TQTestMeasurement.Start.AddSeconds(5), TQTestMeasurement.Start.AddSeconds(10),
                out DateTime start, out DateTime end);

            Assert.Equal(50.0, area, 6);
        }

        [Fact]
        public void Background_CrossedUpwardWithinAStep_CountsTheTriangle()
        {
            // from -1 to 1 over a background of 0 in one second: crossing at half a second,
            // triangle 1 × 0.5 / 2 = 0.25
            double area = TQMeasurementCalculationHelper.CalculateAreaWithBackground(new TQTimeSeriesObject(), Values(1, s => s == 0 ? -1.0 : 1.0, 0),
                new TQTimeSeriesObject(), Values(1, s => 0.0, 0), TQTestMeasurement.Start, TQTestMeasurement.Start.AddSeconds(1),
                out DateTime start, out DateTime end);

            Assert.Equal(0.25, area, 4);
        }
    }
}

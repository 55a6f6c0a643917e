using System;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Helper.TQ.Measurement;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Tests.P015;
using Xunit;

namespace Commander.Tests.P007
{
    /// <summary>
    /// Salt dilution (slug injection): discharge = injected mass / (calibration coefficient × area
    /// of the conductivity curve above its base value).
    /// </summary>
    public class TQMeasurementCalculationTests
    {
        private static readonly DateTime Start = new DateTime(2024, 5, 1, 10, 0, 0);

        /// <summary>
        /// A measurement with one conductivity sensor whose curve stands at the base value, rises
        /// linearly to base + peak from second 10 to 20 and falls back by second 30 (one value a
        /// second, 60 seconds).
        /// </summary>
        private static TQMeasurementObject Measurement(double mass, double coefficient, double basevalue, double peak)
        {
            _ = StationsTestEnvironment.Config;
            var measurement = new TQMeasurementObject();
            measurement.MeasurementSetup.InjectionMode = TQInjectionModes.SlugInjection;
            measurement.MeasurementSetup.TracerInputAmount = mass;

            var calibration = new TQSensorCalibrationObject();
            calibration.Sensor.SensorID = "S1";
            calibration.Sensor.AmplifierType = TQAmplifierTypes.TQAmpClassic;
            calibration.Coefficient = coefficient;
            measurement.MeasurementSetup.CalibrationSetup.AddSensorCalibration(calibration);
            measurement.AddSensor(calibration.Sensor);

            var timeseries = measurement.TimeSeries["S1"];
            for (int s = 0; s <= 60; s++)
            {
                double delta = s <= 10 || s >= 30 ? 0 : s <= 20 ? peak * (s - 10) / 10.0 : peak * (30 - s) / 10.0;
                timeseries.AddValue(new TQMeasurementValueObject(TQValuesTypes.Measurement, Start.AddSeconds(s), basevalue + delta, double.NaN));
            }
            timeseries.CalculateMeasurementValues();

            measurement.MeasurementSetup.BaseValueList["S1"].Value = basevalue;
            measurement.CalculationStartTimestamp = Start;
            measurement.CalculationEndTimestamp = Start.AddSeconds(60);
            return measurement;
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

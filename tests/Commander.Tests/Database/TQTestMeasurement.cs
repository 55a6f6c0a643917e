using System;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Tests.Stations;
using Melvato.Core.Common.Helpers.Program;
using Xunit;

namespace Commander.Tests.Database
{
    /// <summary>
    /// Made salt dilution measurements: each conductivity sensor's curve stands at the base value,
    /// rises linearly to base + peak from second 10 to 20 and falls back by second 30 (one value a
    /// second, 60 seconds).
    /// </summary>
    internal static class TQTestMeasurement
    {
        public static readonly DateTime Start = new DateTime(2024, 5, 1, 10, 0, 0);

        public static TQMeasurementObject Build(double mass, double coefficient, double basevalue, params double[] peaks)
        {
            _ = StationsTestEnvironment.Config;
            var measurement = new TQMeasurementObject();
            // the mode first: choosing it sets the mode's default amount
            measurement.MeasurementSetup.TQMeasurementMode = TQMeasurementModes.Conductivity;
            measurement.MeasurementSetup.InjectionMode = TQInjectionModes.SlugInjection;
            measurement.MeasurementSetup.TracerInputAmount = mass;

            for (int p = 0; p < peaks.Length; p++)
            {
                string id = "S" + (p + 1);
                var calibration = new TQSensorCalibrationObject();
                calibration.Sensor.SensorID = id;
                calibration.Sensor.AmplifierType = TQAmplifierTypes.TQAmpClassic;
                calibration.Coefficient = coefficient;
                measurement.MeasurementSetup.CalibrationSetup.AddSensorCalibration(calibration);
                measurement.AddSensor(calibration.Sensor);

                var timeseries = measurement.TimeSeries[id];
                double peak = peaks[p];
                for (int s = 0; s <= 60; s++)
                {
                    double delta = s <= 10 || s >= 30 ? 0 : s <= 20 ? peak * (s - 10) / 10.0 : peak * (30 - s) / 10.0;
                    timeseries.AddValue(new TQMeasurementValueObject(TQValuesTypes.Measurement, Start.AddSeconds(s), basevalue + delta, double.NaN));
                }
                timeseries.CalculateMeasurementValues();
                measurement.MeasurementSetup.BaseValueList[id].Value = basevalue;
            }

            measurement.CalculationStartTimestamp = Start;
            measurement.CalculationEndTimestamp = Start.AddSeconds(60);
            return measurement;
        }
    }

    /// <summary>
    /// The TQ tests run in the TQ session, as the program computes and reports TQ measurements
    /// (its units follow the session). The session is the configuration's: they run alone.
    /// </summary>
    public abstract class TQSessionTest : IDisposable
    {
        private readonly ProgramSession _session;

        protected TQSessionTest()
        {
            ConfigObject config = StationsTestEnvironment.Config;
            _session = config.ProgramSession;
            config.ProgramSession = ProgramSession.TQ;
        }

        public void Dispose()
        {
            ConfigObject.Instance.ProgramSession = _session;
        }
    }
}

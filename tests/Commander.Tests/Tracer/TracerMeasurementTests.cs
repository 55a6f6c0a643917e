/*
 * Tests the tracer measurement dialog and its plot models. The constructor loads the TQ database
 * lists through TracerEnvironment and puts the program in tracer mode; Dispose restores the
 * previous mode. RecordedMeasurement builds a recorded measurement: framed ASCII lines go into a
 * Sensor, which raises header and data events to a MeasurementSensorObject, which feeds the time
 * series of the matching sensor ID. The base value and calculation window are then set and the
 * calculation updated, and navigating to the result view model evaluates the discharge. The
 * remaining tests cover the connected state of a USB sensor, the sensor filter with a hidden
 * column, the area series of the measurement plot and the calibration plot's redraw. The tests
 * share singletons (the dialog, the configuration, the database list) and run in one xUnit
 * collection.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Dialog;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.TQ.Events;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.Sensor;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Protocol.Models.TQ;
using Commander.Core.TQAmp;
using Commander.Core.Tracer.Helpers.MeasurementSensor;
using Commander.Core.Tracer.Helpers.MeasurementSensor.Constants;
using Commander.Core.Tracer.Models;
using Commander.Core.Tracer.Models.Plots;
using Commander.Core.Tracer.ViewModels;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Connection;
using MvvmCross;
using MvvmCross.Navigation;
using OxyPlot;
using OxyPlot.Series;
using Xunit;

namespace Commander.Tests.Tracer
{
    /// <summary>
    /// A salt dilution measurement of the tracer dialog: a TQAmp2 sensor sends its header and one
    /// conductivity value a second; the values reach the measurement's series through the
    /// measurement sensor, and the result step evaluates the discharge.
    /// </summary>
    [Collection("Tracer")]
    public class TracerMeasurementTests : IDisposable
    {
        /// <summary>
        /// The mode before the test, put back in Dispose.
        /// </summary>
        private readonly ProgramMode _mode;
        /// <summary>
        /// A navigation service on the MvvmCross IoC provider. The tests await Navigate before
        /// reading the dialog, so the result view model's navigation has completed by then.
        /// </summary>
        private readonly MvxNavigationService _navigation = new MvxNavigationService(Mvx.IoCProvider);

        /// <summary>The program is in the tracer mode while the tracer dialog runs.</summary>
        public TracerMeasurementTests()
        {
            // Loads the lists before the configuration is read and changed.
            TracerEnvironment.Init();
            _mode = ConfigObject.Instance.ProgramMode;
            ConfigObject.Instance.ProgramMode = ProgramMode.Tracer;
        }

        public void Dispose()
        {
            ConfigObject.Instance.ProgramMode = _mode;
        }

        /// <summary>
        /// The fixed time of the header and of the first value. The calculation window runs from
        /// here to 60 s later.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2024, 5, 1, 10, 0, 0);

        /// <summary>A line of the sensor at address 1, framed as the sensor sends it.</summary>
        private static byte[] Line(string content) => Encoding.ASCII.GetBytes(TQProtocolHelpers.AddFrame(content) + "\r");

        /// <summary>A measured value in µS/cm (sent in 1/10000), 20 °C, 3.5 V.</summary>
        private static byte[] Value(DateTime time, double microsiemens) => Line($"z1|{time:yyyy-MM-dd}|{time:HH:mm:ss}|{(long)Math.Round(microsiemens * 10000)}|2000|3500");

        /// <summary>
        /// A new dialog whose measurement has one calibrated conductivity sensor; the sensor
        /// sends a curve at 100 µS/cm that rises to 100 + peak from second 10 to 20 and falls back
        /// by second 30 (60 s in all).
        /// </summary>
        private static TracerMeasurementDialogObject RecordedMeasurement(double mass, double coefficient, double peak)
        {
            // The shared dialog instance; every test that uses it calls Init on it first.
            TracerMeasurementDialogObject dialog = TracerMeasurementDialogObject.Instance;
            dialog.Init();
            TQMeasurementObject measurement = dialog.Measurement;
            // A slug injection whose injected mass is the given mass.
            measurement.MeasurementSetup.InjectionMode = TQInjectionModes.SlugInjection;
            measurement.MeasurementSetup.TracerInputAmount = mass;

            var calibration = new TQSensorCalibrationObject();
            // a TQAmp2 sensor (device ID 42) measuring conductivity
            calibration.Sensor.SensorID = "0000002A";
            // Read back from the sensor; it keys the time series and the base value list below.
            string id = calibration.Sensor.SensorID;
            calibration.Coefficient = coefficient;
            measurement.MeasurementSetup.CalibrationSetup.AddSensorCalibration(calibration);
            // The sensor is added to the measurement before the wiring below, which reads
            // TimeSeries[id].
            measurement.AddSensor(calibration.Sensor);

            // wired as the connect helper and the start of the recording wire them
            var measurementsensor = new MeasurementSensorObject(calibration.Sensor);
            measurementsensor.OnNewSensorHeaderEvent += measurement.TimeSeries[id].OnNewHeaderValues;
            measurementsensor.OnNewSensorValuesEvent += measurement.TimeSeries[id].OnNewSensorValues;
            // The sensor's address "1" matches the "h1" and "z1" prefixes of the lines fed to it.
            var sensor = new Sensor(TQAmplifierTypes.TQAmpV2, TQConnectionTypes.BluetoothLE, TQRequestModes.Parallel, "sensor1", "1");
            sensor.OnNewSensorHeader += measurementsensor.OnNewSensorHeader;
            sensor.OnNewSensorData += measurementsensor.OnNewSensorData;

            // The header line carries the same ID string as the calibration, so its values reach
            // that sensor's series.
            sensor.OnNewData(null, new NewDataEventArgs(Line($"h1|{Start:yyyy-MM-dd}|{Start:HH:mm:ss}|0000002A|ST01|1")));
            // 61 values, one a second from s = 0 to s = 60.
            for (int s = 0; s <= 60; s++)
            {
                // For s up to 10 and from 30 on, delta is 0. Otherwise it rises linearly to the
                // peak at s = 20 and falls back. With peak 100: s = 15 gives 100·5/10 = 50 (150
                // µS/cm), s = 20 gives 100, s = 25 gives 50.
                double delta = s <= 10 || s >= 30 ? 0 : s <= 20 ? peak * (s - 10) / 10.0 : peak * (30 - s) / 10.0;
                sensor.OnNewData(null, new NewDataEventArgs(Value(Start.AddSeconds(s), 100.0 + delta)));
            }

            // The base value equals the flat part of the curve, 100 µS/cm in base units, so only
            // the triangle counts as area: 20 s × peak / 2.
            measurement.MeasurementSetup.BaseValueList[id].Value = UnitConductivityList.Instance.ValueToBaseAsFloat(100.0, UnitTypes.CONDUCTIVITY_US_PER_CM);
            measurement.CalculationStartTimestamp = Start;
            measurement.CalculationEndTimestamp = Start.AddSeconds(60);
            // The window covers all 61 samples.
            measurement.UpdateCalculation();
            return dialog;
        }

        /// <summary>The coefficient that gives 1 m³/s for this mass and an area of `area` µS/cm·s.</summary>
        private static double Coefficient(double mass, double area) => mass / UnitConductivityList.Instance.ValueToBaseAsFloat(area, UnitTypes.CONDUCTIVITY_US_PER_CM);

        [Fact]
        public async Task SensorSeries_ResultStepShowsDischarge()
        {
            // area above the base value: triangle 20 s wide, 100 µS/cm high = 1000 µS/cm·s
            TracerMeasurementDialogObject dialog = RecordedMeasurement(5.0, Coefficient(5.0, 1000.0), 100.0);
            // One series, holding all 61 values sent.
            Assert.Equal(61, dialog.Measurement.TimeSeries.Values.Single().BaseMeasurementValues.Count);

            var result = new TracerMeasurementResultViewModel(_navigation);
            await _navigation.Navigate(result);

            // Mass 5 and the coefficient for 5 and an area of 1000 give 1 m³/s; compared to 6
            // decimals.
            Assert.Equal(1.0, dialog.Measurement.DischargeMean, 6);
            Assert.True(dialog.FlagFinished);
            Assert.NotNull(result.MeasurementPlotModel);
        }

        /// <summary>
        /// The expected values fit discharge = mass / (coefficient × area), with the coefficient
        /// fixed for mass 5 and area 1000. Peak 50 gives area 500: 10/5 × 1000/500 = 4. Peak 100
        /// gives area 1000: 2/5 × 1 = 0.4.
        /// </summary>
        [Theory]
        [InlineData(10.0, 50.0, 4.0)]   // twice the salt, half the area: four times the discharge
        [InlineData(2.0, 100.0, 0.4)]   // less salt for the same curve
        public async Task SensorSeries_DischargeFollowsMassAndPeak(double mass, double peak, double expected)
        {
            TracerMeasurementDialogObject dialog = RecordedMeasurement(mass, Coefficient(5.0, 1000.0), peak);

            await _navigation.Navigate(new TracerMeasurementResultViewModel(_navigation));

            Assert.Equal(expected, dialog.Measurement.DischargeMean, 6);
        }

        [Fact]
        public async Task BackFromResult_RepeatsWithTheSetupButNoValues()
        {
            TracerMeasurementDialogObject dialog = RecordedMeasurement(5.0, Coefficient(5.0, 1000.0), 100.0);
            // Puts the dialog on its result step before navigating to the result view.
            dialog.Step = DialogSteps.Result;
            Assert.Equal(DialogSteps.Result, dialog.Step);
            var result = new TracerMeasurementResultViewModel(_navigation);
            await _navigation.Navigate(result);
            TQMeasurementObject recorded = dialog.Measurement;

            // Back from the result returns to the measurement parameters with a new measurement
            // object. The setup (mass, injection mode) is kept, but there is no time series and
            // the dialog is not finished.
            await result.BackCommand.ExecuteAsync();

            Assert.Equal(DialogSteps.MeasurementParam, dialog.Step);
            Assert.NotSame(recorded, dialog.Measurement);
            Assert.Equal(5.0, dialog.Measurement.MeasurementSetup.TracerInputAmount);
            Assert.Equal(TQInjectionModes.SlugInjection, dialog.Measurement.MeasurementSetup.InjectionMode);
            Assert.Empty(dialog.Measurement.TimeSeries);
            Assert.False(dialog.FlagFinished);
        }

        [Fact]
        public void ConnectedUsbSensor_StaysEnabledForItsDisconnect()
        {
            TracerMeasurementDialogObject dialog = TracerMeasurementDialogObject.Instance;
            dialog.Init();
            // A sensor that can only be reached over USB.
            var found = new TQSensorObject { Label = "usb1", DeviceID = 0x7E57, DeviceAddress = "1", ModuleType = TQModuleTypes.USBOnly };
            dialog.MeasurementSensorList.AddUSBDevice(found, 3);
            MeasurementSensorObject sensor = dialog.MeasurementSensorList.MeasurementSensors.Single(s => s.Label == "usb1");

            // connected as the connect helper connects it: polled over its USB port
            sensor.RequestMode = TQSensorHelpers.RequestMode(TQConnectionTypes.USB);
            sensor.Mode = MeasurementSensorMode.Connected;
            try
            {
                // Once connected, the sensor must be listed as connected, its mode must be
                // correct, and connect stays enabled so the user can disconnect it.
                Assert.Contains(sensor, dialog.MeasurementSensorList.ConnectedMeasurementSensors);
                Assert.True(sensor.ModeCorrect);
                Assert.True(sensor.ConnectIsEnabled);
            }
            finally
            {
                // The sensor list belongs to the shared dialog, so the sensor is set back to not
                // connected even if an assertion failed.
                sensor.Mode = MeasurementSensorMode.NotConnected;
            }
        }

        [Fact]
        public void SensorFilter_WithAHiddenColumn_SearchesTheShownColumns()
        {
            TQSensorsListObject list = DatabaseListModel.Instance.TQSensorsList;
            bool address = ConfigObject.Instance.TQSensorColumnAddress;
            var matching = new TQSensorObject { SensorID = "7E570001", Label = "weir1" };
            var other = new TQSensorObject { SensorID = "7E570002", Label = "mill2" };
            // Adds to the shared database list, so the finally block removes both sensors again.
            list.SensorObjects.Add(matching.SensorID, matching);
            list.SensorObjects.Add(other.SensorID, other);
            try
            {
                // Hides the address column during the search.
                ConfigObject.Instance.TQSensorColumnAddress = false;

                // Neither sensor ID contains "weir", so only the first sensor's label can match.
                list.FilterAll = "weir";

                Assert.Same(matching, list.FilteredSensors.Single());
            }
            finally
            {
                // Clears the filter, restores the column setting and removes the two sensors,
                // leaving the shared list as it was.
                list.FilterAll = "";
                ConfigObject.Instance.TQSensorColumnAddress = address;
                list.SensorObjects.Remove(matching.SensorID);
                list.SensorObjects.Remove(other.SensorID);
            }
        }

        [Fact]
        public void PlotArea_ReachesThePeakBetweenTwoCrossings()
        {
            // the plot shows conductivity in the unit of the tracer session
            ProgramSession session = ConfigObject.Instance.ProgramSession;
            // The previous session is put back in finally.
            ConfigObject.Instance.ProgramSession = ProgramSession.TQ;
            try
            {
                var plot = new MeasurementPerformPlotModel(TQMeasurementModes.Conductivity, TQInjectionModes.SlugInjection);
                var sensor = new TQSensorObject { SensorID = "0000002A", Label = "sensor1" };
                // Readings are compared with this base value of 100 µS/cm.
                plot.SetBaseValue(sensor.SensorID, new TQBaseValueObject { Value = MicroSiemens(100.0) });

                // below the base value, one reading above it, below again
                plot.OnNewSensorValues(sensor, new NewTQSensorValuesEventArgs(TQValuesTypes.Measurement, Start, MicroSiemens(90.0), 20.0));
                // Readings of 90, 150 and 90 µS/cm: one reading above the base value, between two
                // crossings.
                plot.OnNewSensorValues(sensor, new NewTQSensorValuesEventArgs(TQValuesTypes.Measurement, Start.AddSeconds(1), MicroSiemens(150.0), 20.0));
                plot.OnNewSensorValues(sensor, new NewTQSensorValuesEventArgs(TQValuesTypes.Measurement, Start.AddSeconds(2), MicroSiemens(90.0), 20.0));

                // In OxyPlot an AreaSeries is also a LineSeries, so area series are excluded when
                // picking the reading curve.
                double peak = plot.Plot.Series.OfType<LineSeries>().First(s => !(s is AreaSeries)).Points.Max(p => p.Y);
                AreaSeries area = plot.Plot.Series.OfType<AreaSeries>().Single();
                // The area's upper edge must reach the curve's peak, and its two edges must have
                // the same number of points.
                Assert.Equal(peak, area.Points.Max(p => p.Y), 6);
                Assert.Equal(area.Points.Count, area.Points2.Count);
            }
            finally
            {
                ConfigObject.Instance.ProgramSession = session;
            }
        }

        [Fact]
        public void CalibrationPlot_WithoutSetup_RedrawsTheClearedPlot()
        {
            var plot = new CalibrationPerformPlotModel();
            var setup = new TQCalibrationSetupObject();
            var calibration = new TQSensorCalibrationObject();
            calibration.Sensor.SensorID = "0000002A";
            setup.AddSensorCalibration(calibration);
            // The first update draws the plot for a setup with one calibration before the view is
            // attached.
            plot.UpdatePlot(setup);
            // Attached after that update, so only the redraws of the next update are counted.
            var view = new CountingPlotView(plot.Plot);

            plot.UpdatePlot(null);

            Assert.Empty(plot.Plot.Series);
            // Updating with no setup clears every series and asks the view for exactly one redraw.
            Assert.Equal(1, view.Invalidations);
        }

        /// <summary>A view that only counts the redraws its plot asks for.</summary>
        private sealed class CountingPlotView : IPlotView
        {
            public int Invalidations;
            /// <summary>
            /// Attaching through IPlotModel makes the plot's redraw requests reach this view.
            /// </summary>
            public CountingPlotView(PlotModel plot) { ActualModel = plot; ((IPlotModel)plot).AttachPlotView(this); }
            public PlotModel ActualModel { get; }
            Model IView.ActualModel => ActualModel;
            public IController ActualController => null;
            public OxyRect ClientArea => new OxyRect(0, 0, 100, 100);
            /// <summary>
            /// Each redraw the plot asks for is counted, whatever updateData is.
            /// </summary>
            public void InvalidatePlot(bool updateData = true) => Invalidations++;
            /// <summary>
            /// Tracker, zoom, clipboard and cursor calls do nothing.
            /// </summary>
            public void HideTracker() { }
            public void HideZoomRectangle() { }
            public void SetClipboardText(string text) { }
            public void SetCursorType(CursorType cursorType) { }
            public void ShowTracker(TrackerHitResult trackerHitResult) { }
            public void ShowZoomRectangle(OxyRect rectangle) { }
        }

        /// <summary>
        /// Converts µS/cm to the base unit used by series values and base values.
        /// </summary>
        private static double MicroSiemens(double value) => UnitConductivityList.Instance.ValueToBaseAsFloat(value, UnitTypes.CONDUCTIVITY_US_PER_CM);
    }
}

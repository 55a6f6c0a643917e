/*
 * Tests a profiler measurement through its calculation, the result step's view model, the PDF
 * report message, the distance converter and a communication run that fails. Measurement builds
 * every scenario on the singleton dialog object, so each call starts with the database environment
 * and the dialog's Init and then works on the measurement Init leaves there. The tests share that
 * dialog, the configuration, the station list and the IoC container, and run in the "Profiler"
 * collection, so xUnit runs them one after another. Tests that change global settings read the old
 * values first and restore them in finally blocks, so a failed assertion leaves no changed state
 * behind.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Dialog;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Base.Services;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Database.Helper.Profiler.Pdf;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Models.Items;
using Commander.Core.Profiler.Converters;
using Commander.Core.Profiler.Models;
using Commander.Core.Profiler.ViewModels;
using Commander.Core.Stations.Helper.Constants;
using Commander.Core.Stations.Models;
using Commander.Tests.Stations;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Unit.Constants;
using MvvmCross;
using MvvmCross.Navigation;
using Xunit;

namespace Commander.Tests.Profiler
{
    /// <summary>
    /// A profiler measurement of the wizard in a rectangular channel (4 m wide, 2 m deep, water at
    /// 1 m) with four sections: each passage gives area × velocity, the result step shows the mean
    /// of the passages.
    /// </summary>
    [Collection("Profiler")]
    public class ProfilerMeasurementTests
    {
        /// <summary>
        /// Built on the global IoC provider. xUnit creates a new class instance for each test, so
        /// each test gets its own service; the view models are navigated through it so that they
        /// run their navigation lifecycle.
        /// </summary>
        private readonly MvxNavigationService _navigation = new MvxNavigationService(Mvx.IoCProvider);

        /// <summary>
        /// A new wizard measurement on the channel; one passage per given velocity, measured the
        /// same in every section (one velocity a section).
        /// </summary>
        private static ProfilerMeasurementObject Measurement(params double[] velocities)
        {
            // The profiler session's database lists must be loaded before the dialog object is
            // initialised.
            ProfilerEnvironment.Init();
            ProfilerMeasurementDialogObject dialog = ProfilerMeasurementDialogObject.Instance;
            dialog.Init();
            // The measurement is read only after Init, so the test works on whatever measurement
            // Init leaves on the singleton dialog, not on one from an earlier test.
            ProfilerMeasurementObject measurement = dialog.Measurement;
            // Loading stays true while the channel and the passages are filled in. It is set to
            // false only after the last velocity, just before the explicit UpdateCalculations
            // call.
            measurement.Loading = true;
            // The points trace the left wall top, both bed corners and the right wall top: a
            // rectangle 4 m wide and 2 m deep.
            foreach (double[] point in new[] { new[] { 0.0, 2.0 }, new[] { 0.0, 0.0 }, new[] { 4.0, 0.0 }, new[] { 4.0, 2.0 } })
            {
                measurement.Profile.Profile.ProfileList.AddItem(ProfileItemTypes.Point);
                ProfileItem item = measurement.Profile.Profile.ProfileList.ProfileItems.Last();
                item.YPos = point[0];
                item.ZPos = point[1];
            }
            // One velocity per section, so VelocityItems[0] is the only velocity each section
            // holds.
            measurement.VelocityCount = 1;
            measurement.WaterLevelType = ProfilerWaterLevelTypes.StartValue;
            measurement.CalculationType = ProfilerCalculationTypes.Percent;
            measurement.CalculationPercent = 1.0;
            // Splits the channel into four sections. The NewPassage test expects the same count
            // again on the passage it adds.
            measurement.PassagesList.InsertSectionItems(0.5, 1.0, 4);
            for (int i = 0; i < velocities.Length; i++)
            {
                // The first passage already exists as the list's selected item, so AddItem runs
                // only from the second velocity on. For (0.5, 0.7) it runs once and gives two
                // passages.
                if (i > 0)
                {
                    measurement.PassagesList.AddItem(measurement);
                }
                ProfilerPassageObject passage = measurement.PassagesList.SelectedItem;
                // At 1 m water in the 4 m wide channel each passage has 4 m² of wetted area, so
                // velocity 0.5 gives 2.0 and velocity 0.7 gives 2.8.
                passage.WaterLevelStart = 1.0;
                foreach (ProfilerSectionObject section in passage.SectionsList.SectionItems)
                {
                    section.VelocitiesList.VelocityItems[0].Velocity = velocities[i];
                }
            }
            measurement.Loading = false;
            measurement.UpdateCalculations();
            return measurement;
        }

        [Fact]
        public async Task Passages_ResultStepShowsTheirMean()
        {
            ProfilerMeasurementObject measurement = Measurement(0.5, 0.7);
            var result = new ProfilerMeasurementResultViewModel(_navigation);
            // The result view model reads the passages when it is navigated to, so the assertions
            // come after the await.
            await _navigation.Navigate(result);

            // Rounded to 6 digits, because the discharge is a floating-point sum over sections.
            // Mean of 2.0 and 2.8 is 2.4; both passages have area 4, so the area mean is 4.
            Assert.Equal(new[] { 2.0, 2.8 }, result.PassagesList.PassageItems.Select(p => Math.Round(p.Discharge, 6)));
            Assert.Equal(2.4, result.DischargeMean, 6);
            Assert.Equal(4.0, result.AreaMean, 6);
        }

        [Fact]
        public async Task NewPassageOnResult_RunsBackTheOtherWay()
        {
            ProfilerMeasurementObject measurement = Measurement(0.5);
            // The direction is set explicitly so that the expected direction of the new passage is
            // fixed.
            measurement.PassagesList.SelectedItem.Direction = ProfilerPassageDirections.LeftToRight;
            // The command is run from the result step; the test expects it to go back to the
            // measurement parameter step.
            ProfilerMeasurementDialogObject.Instance.Step = DialogSteps.Result;
            var result = new ProfilerMeasurementResultViewModel(_navigation);
            await _navigation.Navigate(result);

            // The new passage is expected to run the opposite way, to get the same four sections,
            // and to have each section's water level equal to the passage's start level.
            result.PassageNewCommand.Execute();

            Assert.Equal(2, measurement.PassagesList.Count);
            ProfilerPassageObject passage = measurement.PassagesList.SelectedItem;
            Assert.Equal(ProfilerPassageDirections.RightToLeft, passage.Direction);
            Assert.Equal(4, passage.SectionsList.SectionItems.Count);
            Assert.All(passage.SectionsList.SectionItems, section => Assert.Equal(passage.WaterLevelStart, section.WaterLevel));
            Assert.Equal(DialogSteps.MeasurementParameter, ProfilerMeasurementDialogObject.Instance.Step);
        }

        [Fact]
        public void PdfReport_WrittenAndShown()
        {
            ProfilerMeasurementObject measurement = Measurement(0.5, 0.7);
            var pdf = new ReportViewer();
            // The test viewer replaces any IPdf registered before, so the report's images come
            // from it and the shown path can be read back.
            Mvx.IoCProvider.RegisterSingleton<IPdf>(pdf);
            // The communication model is initialised before the mediator message is sent. The
            // assertions expect the report to be written to the given path, stored as PdfFileName
            // and passed to ShowPdf.
            ProfilerCommunicationModel.Instance.Init();
            string file = Path.Combine(StationsTestEnvironment.Root, "Profiler_" + Guid.NewGuid().ToString("N") + ".pdf");
            try
            {
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_PROFILER_PDF_REPORT, new PdfProfilerNestedParameter { Measurement = measurement, Filename = file });

                // Every PDF file begins with the "%PDF" header, so the first four characters show
                // that a PDF was written.
                Assert.Equal("%PDF", File.ReadAllText(file).Substring(0, 4));
                Assert.Equal(file, measurement.PdfFileName);
                Assert.Equal(file, pdf.Shown);
            }
            finally
            {
                // Runs even when an assertion fails; File.Delete raises no error when the file was
                // never written.
                File.Delete(file);
            }
        }

        [Fact]
        public void DistanceWithoutActiveProfile_EditedInTheUnitShown()
        {
            ProfilerEnvironment.Init();
            // Program mode and distance unit are saved first, because both are global and are
            // restored in the finally block.
            ProgramMode mode = ConfigObject.Instance.ProgramMode;
            UnitTypes unit = ProfileModel.Instance.UnitDistance;
            ConfigObject.Instance.ProgramMode = ProgramMode.Home;
            ProfileModel.Instance.UnitDistance = UnitTypes.Centimeter;
            try
            {
                var converter = new ProfilerDistanceValueConverter();

                // Convert gives the text in the unit shown (centimetres here). ConvertBack must
                // return the model value 1.25 again, so the conversion has to be undone exactly.
                object shown = converter.Convert(1.25, typeof(string), null, null);

                Assert.Equal(1.25, (double)converter.ConvertBack(shown, typeof(double), null, null), 6);
            }
            finally
            {
                ConfigObject.Instance.ProgramMode = mode;
                ProfileModel.Instance.UnitDistance = unit;
            }
        }

        [Fact]
        public async Task RunThatThrowsOnOpening_EndsWithAnError()
        {
            // Reading Config sets up the stations test environment before the station list is
            // used.
            _ = StationsTestEnvironment.Config;
            StationsListObject list = StationsListObject.Instance;
            ConnectionMode mode = ConnectionObject.Instance.ConnectionMode;
            // the selected station has a device but no connection: the run throws on opening
            var station = new StationObject { Type = StationType.None };
            station.DeviceList.AddDevice(new StationDevice());
            list.AddStation(station);
            list.CopiedStation.Modified = false;
            ConnectionParamListObject.Instance.CopiedConnection.Modified = false;
            // The run is started with a fixed command. The test checks only that it ends and which
            // error flag it sets.
            var profiler = new CommunicationProfilerObject { Job = CommunicationJobs.PerformCommand, Command = "$mt" };
            // OnClose completes the task; TrySetResult ignores a second close instead of throwing.
            var closed = new TaskCompletionSource<bool>();
            profiler.OnClose += (sender, e) => closed.TrySetResult(true);
            try
            {
                profiler.Start();
                // WhenAny races the close against a 30-second delay. If OnClose never fires the
                // delay wins and Assert.Same fails, so the test cannot hang.
                Assert.Same(closed.Task, await Task.WhenAny(closed.Task, Task.Delay(TimeSpan.FromSeconds(30))));

                Assert.True(profiler.Errors.HasFlag(CommunicationErrors.Unknown));
            }
            finally
            {
                // Removes the added station through the list's selected station.
                list.DeleteStation(list.SelectedStation);
                // The connection mode read before the run is restored, whatever the run left.
                ConnectionObject.Instance.ConnectionMode = mode;
            }
        }

        /// <summary>The platform's PDF viewer: keeps the file it is asked to show; a 1×1 PNG for every image.</summary>
        private class ReportViewer : IPdf
        {
            /// <summary>
            /// The image bytes are decoded once and shared by every stream this viewer returns.
            /// </summary>
            private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");

            /// <summary>
            /// A public field, so the test can read which path ShowPdf was given.
            /// </summary>
            public string Shown;

            public void ShowPdf(string file) => Shown = file;

            /// <summary>
            /// Each call wraps the same bytes in a new MemoryStream, so a caller that reads or
            /// disposes one stream does not affect the next.
            /// </summary>
            public Stream ImageMelvatoLogo() => new MemoryStream(Png);

            public Stream ImageDirection(ProfilerPassageDirections direction) => new MemoryStream(Png);
        }
    }
}

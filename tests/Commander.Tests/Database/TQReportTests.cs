/*
 * Builds a two-sensor salt dilution measurement and exports it as a PDF report into a fresh
 * temporary folder. The report text is then read back to check the title, station id, location and
 * discharges. The report's images come from a registered IPdf implementation that returns the same
 * small PNG for every image. The folder is deleted in the finally block whether or not an
 * assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Base.Services;
using Commander.Core.Database.Helper.TQ.Measurement;
using Commander.Core.Lng;
using MvvmCross;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.Content;
using PdfSharpCore.Pdf.Content.Objects;
using PdfSharpCore.Pdf.IO;
using Xunit;

namespace Commander.Tests.Database
{
    /// <summary>
    /// The PDF report of a made measurement, written as the report export writes it (through the
    /// iText stand-in) and read back with PdfSharpCore.
    /// </summary>
    [Collection("DatabaseTQ")]
    public class TQReportTests : TQSessionTest
    {
        [Fact]
        public void Report_IsAPdfWithTheStationAndDischarges()
        {
            // With a base of 100, the peaks 100 and 80 give curve areas 1000 and 800. So 5 /
            // (0.005 × 1000) = 1 and 5 / (0.005 × 800) = 1.25, with a mean of 1.125.
            var measurement = TQTestMeasurement.Build(5.0, 0.005, 100.0, 100.0, 80.0);
            measurement.MeasurementSetup.Station.StationID = "P007TQ";
            measurement.MeasurementSetup.Station.Location = "Footbridge";
            // The discharges are computed before the export, because the report text checked below
            // contains them.
            measurement.CalculateDischarges();
            // the platform's images for the report (logo in the header)
            Mvx.IoCProvider.RegisterSingleton<IPdf>(new ReportImages());
            string folder = Path.Combine(Path.GetTempPath(), "Database_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string file = Path.Combine(folder, TQMeasurementAsyncHelper.PdfReportFilename(measurement));

                int result = TQMeasurementAsyncHelper.OutputMeasurementAsync(measurement, file, FileTypes.Pdf);

                Assert.Equal(0, result);
                // The file name ends with the station id and location, joined by underscores.
                Assert.EndsWith("_P007TQ_Footbridge.pdf", file);
                Assert.Equal("%PDF", File.ReadAllText(file).Substring(0, 4));
                // PdfText extracts the page text, so the checks below match readable text rather
                // than raw PDF bytes.
                string text = Commander.Tests.Base.PdfHelpersTests.PdfText(file);
                Assert.Contains(LanguageMng.Instance.GetString("ReportTitle"), text);
                Assert.Contains("P007TQ", text);
                Assert.Contains("Footbridge", text);
                // the discharges of the two sensors and their mean
                Assert.Contains(" 1.25 ", text);
                // The spaces around each number make it match only as a whole value.
                Assert.Contains(" 1.125 ", text);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>The platform's PDF service: a 1×1 PNG for every image.</summary>
        private class ReportImages : IPdf
        {
            private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");

            public void ShowPdf(string file)
            {
            }

            /// <summary>
            /// Each call wraps the bytes in a new stream, so disposing one stream leaves later
            /// images unaffected.
            /// </summary>
            public Stream ImageMelvatoLogo() => new MemoryStream(Png);

            public Stream ImageDirection(ProfilerPassageDirections direction) => new MemoryStream(Png);
        }
    }
}

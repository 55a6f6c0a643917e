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

namespace Commander.Tests.P007
{
    /// <summary>
    /// The PDF report of a made measurement, written as the report export writes it (through the
    /// iText stand-in) and read back with PdfSharpCore.
    /// </summary>
    [Collection("P007TQ")]
    public class TQReportTests : TQSessionTest
    {
        [Fact]
        public void Report_IsAPdfWithTheStationAndDischarges()
        {
            var measurement = TQTestMeasurement.Build(5.0, 0.005, 100.0, 100.0, 80.0);
            measurement.MeasurementSetup.Station.StationID = "P007TQ";
            measurement.MeasurementSetup.Station.Location = "Footbridge";
            measurement.CalculateDischarges();
            // the platform's images for the report (logo in the header)
            Mvx.IoCProvider.RegisterSingleton<IPdf>(new ReportImages());
            string folder = Path.Combine(Path.GetTempPath(), "CommanderTests007_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string file = Path.Combine(folder, TQMeasurementAsyncHelper.PdfReportFilename(measurement));

                int result = TQMeasurementAsyncHelper.OutputMeasurementAsync(measurement, file, FileTypes.Pdf);

                Assert.Equal(0, result);
                Assert.EndsWith("_P007TQ_Footbridge.pdf", file);
                Assert.Equal("%PDF", File.ReadAllText(file).Substring(0, 4));
                string text = PdfText(file);
                Assert.Contains(LanguageMng.Instance.GetString("ReportTitle"), text);
                Assert.Contains("P007TQ", text);
                Assert.Contains("Footbridge", text);
                // the discharges of the two sensors and their mean
                Assert.Contains(" 1.25 ", text);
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

            public Stream ImageMelvatoLogo() => new MemoryStream(Png);

            public Stream ImageDirection(ProfilerPassageDirections direction) => new MemoryStream(Png);
        }

        /// <summary>
        /// The text of all pages, decoded through the ToUnicode maps (bfrange) of the fonts; the
        /// stand-in sets each word on its own.
        /// </summary>
        private static string PdfText(string file)
        {
            var result = new StringBuilder();
            foreach (var page in PdfReader.Open(file, PdfDocumentOpenMode.ReadOnly).Pages)
            {
                var fonts = page.Resources.Elements.GetDictionary("/Font");
                Dictionary<int, string> map = null;
                foreach (var op in Operators(ContentReader.ReadContent(page)))
                {
                    if (op.OpCode.Name == "Tf")
                        map = ToUnicode(fonts.Elements.GetDictionary(((CName)op.Operands[0]).Name));
                    else if (op.OpCode.Name == "Tj" || op.OpCode.Name == "TJ")
                        foreach (var s in Strings(op.Operands))
                        {
                            for (int i = 0; i + 1 < s.Length; i += 2)
                                result.Append(map != null && map.TryGetValue(s[i] << 8 | s[i + 1], out var u) ? u : "");
                            result.Append(' ');
                        }
                }
                result.Append('\n');
            }
            return result.ToString();
        }

        private static IEnumerable<COperator> Operators(CSequence sequence)
        {
            foreach (var item in sequence)
            {
                if (item is COperator op)
                    yield return op;
                else if (item is CSequence inner)
                    foreach (var innerop in Operators(inner))
                        yield return innerop;
            }
        }

        private static IEnumerable<string> Strings(CSequence operands)
        {
            foreach (var item in operands)
            {
                if (item is CString s)
                    yield return s.Value;
                else if (item is CSequence inner)
                    foreach (var innerstring in Strings(inner))
                        yield return innerstring;
            }
        }

        private static Dictionary<int, string> ToUnicode(PdfDictionary font)
        {
            var map = new Dictionary<int, string>();
            var stream = font.Elements.GetDictionary("/ToUnicode")?.Stream;
            if (stream == null || !stream.TryUnfilter())
                return map;
            string text = Encoding.ASCII.GetString(stream.Value);
            foreach (Match m in Regex.Matches(text, @"<([0-9A-Fa-f]+)>\s*<([0-9A-Fa-f]+)>\s*<([0-9A-Fa-f]+)>"))
            {
                int from = Convert.ToInt32(m.Groups[1].Value, 16), to = Convert.ToInt32(m.Groups[2].Value, 16), u = Convert.ToInt32(m.Groups[3].Value, 16);
                for (int code = from; code <= to; code++)
                    map[code] = char.ConvertFromUtf32(u + code - from);
            }
            return map;
        }
    }
}

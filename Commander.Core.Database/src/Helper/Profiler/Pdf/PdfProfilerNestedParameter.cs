/*
 * Pairs a profiler measurement object with a file name so both travel together as one parameter.
 */
using Commander.Core.Database.Models.Items.Profiler;

namespace Commander.Core.Database.Helper.Profiler.Pdf
{
    public class PdfProfilerNestedParameter
    {
        public ProfilerMeasurementObject Measurement { get; set; }
        public string Filename { get; set; }
    }
}

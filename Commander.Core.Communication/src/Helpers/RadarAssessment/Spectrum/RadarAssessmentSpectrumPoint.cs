using System;

namespace Commander.Core.Communication.Helpers.RadarAssessment.Spectrum
{
    /// <summary>
    /// Точка спектра локационного объекта
    /// </summary>
    public class RadarAssessmentSpectrumPoint
    {
        /// <summary>
        /// Координата Х (скорость)
        /// </summary>
        public double X { get; set; } = Double.NaN;
        /// <summary>
        /// Координата Y1 (отражающая способность)
        /// </summary>
        public double Y1 { get; set; } = Double.NaN;

        /// <summary>
        /// Координата Y2 (отражающая способность)
        /// </summary>
        public double Y2 { get; set; } = Double.NaN;
    }
}

namespace Commander.Core.Database.Helper.TQ.Corrections.Constants
{
    /// <summary>
    /// Negative coefficients, so the corrected value falls when the temperature is above the base
    /// temperature.
    /// </summary>
    internal class TQCorrectionsConstants
    {
        /// <summary>
        /// Temperatur-Koeffizini für Fluorescein-Konzentration
        /// </summary>
        internal const double FLUORESCENSE_TEMPERATURE_COEFFICIENT_FLUORESCEIN = -0.004;

        /// <summary>
        /// Temperatur-Koeffizini für Rodamin-WT-Konzentration
        /// </summary>
        internal const double FLUORESCENSE_TEMPERATURE_COEFFICIENT_RWT = -0.021;
    }
}

/*
 * Decides whether fluorescence values get a temperature correction, looks up the coefficient for
 * the dye, and scales a value by exp(coefficient·(temperature−basetemperature)). The three steps
 * chain as activation check, coefficient lookup, then correction.
 */
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Helper.TQ.Corrections.Constants;
using System;

namespace Commander.Core.Database.Helper.TQ.Corrections
{
    internal class TQCorrectionsHelpers
    {
        /// <summary>
        /// Prüfen ob die Temperaturkorrektur gemäß aktueller Konfiguration aktiv ist 
        /// </summary>
        internal static bool TemperatureCorrectionActiv(TQMeasurementModes tqmeasurementmode, bool hastemperature)
        {
            // Forwards with configactive fixed to true.
            return TemperatureCorrectionActiv(tqmeasurementmode, hastemperature, true);
        }

        
        internal static bool TemperatureCorrectionActiv(TQMeasurementModes tqmeasurementmode, bool hastemperature, bool configactive)
        {
            // Only Fluorescence mode with the config flag set can activate; the result then
            // follows whether a temperature exists.
            if (configactive && tqmeasurementmode == TQMeasurementModes.Fluorescence)
            {
                return hastemperature;
            }

            return false;
        }

        /// <summary>
        /// Temperatur-Koeffizient für Fluoreszenz-Typ bestimmen
        /// </summary>
        internal static double FluorescenceTemperatureCoefficient(TQFluorescenceModes fluorescencemode)
        {
            switch (fluorescencemode)
            {
                case TQFluorescenceModes.Fluorescein:
                    return TQCorrectionsConstants.FLUORESCENSE_TEMPERATURE_COEFFICIENT_FLUORESCEIN;

                case TQFluorescenceModes.Rhodamine:
                    return TQCorrectionsConstants.FLUORESCENSE_TEMPERATURE_COEFFICIENT_RWT;

                default:
                    // Other modes get NaN, which makes the exponent NaN in TemperatureCorrection,
                    // so the value is returned unchanged.
                    return double.NaN;
            }
        }

        /// <summary>
        /// Temperaturkorrektur anwenden
        /// </summary>
        internal static double TemperatureCorrection(double value, double temperature, double basetemperature, double coefficient)
        {
            // Equals, unlike ==, treats NaN as equal to NaN, so a NaN input is returned untouched.
            if (!value.Equals(double.NaN))
            {
                double temperaturedif = temperature - basetemperature;
                if (!temperaturedif.Equals(0))
                {
                    // Example: coefficient −0.004, temperature 30, base 20 gives exp(−0.04) ≈
                    // 0.9608, so 100 becomes about 96.08.
                    double exponentresult = Math.Exp(coefficient * temperaturedif);
                    if (!exponentresult.Equals(double.NaN))
                    {
                        value = value * exponentresult;
                    }
                }
            }

            return value;
        }

    }
}

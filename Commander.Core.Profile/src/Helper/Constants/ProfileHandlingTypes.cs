using System;
namespace Commander.Core.Profile.Helper.Constants
{
    /// <summary>
    /// Bit flags: plot options use the low bits and calculation options start at 256, so new flags
    /// must take an unused power of two.
    /// </summary>
    [Flags]
    public enum ProfileHandlingTypes : ushort
    {
        PlotDischargeLines = 1,                         // Einfüllungen anzeigen
		PlotRadar = 2,                                  // Radar anzeigen
		PlotSelectedPoint = 4,                          // Ausgewähltes Berechnungspunkt anzeigen
		PlotCalculationDischargeLineBlue = 8,			// Einfüllungslinien der Berechnung in blau plotten (Gefälle, Sohlenlage, KFaktor)
        PlotFullArea = 16,                              // Wasserfläche über den ganzen Berg anzeigen

        CalcKFactor = 256,                              // Calculate KFactor
        CalcRadar = 512,                                // Berechne Radar

		/// <summary>
		/// Every bit of the ushort, so unknown future flags are also set in All and in masks
		/// derived from it.
		/// </summary>
		All = 0xFFFF,

        HandlingDepth = 1024,
        ProfileMode = 2048,

        /// <summary>
        /// Level-only handling (overlays 2 and 3 without a radar schema); the next unused power of two.
        /// </summary>
        Level = 4096
    }
}

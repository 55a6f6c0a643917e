using System;

namespace Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Filter Type"-Parameter Values
    /// </summary>
    public enum RadarCommonParameterFilterType
    {
        /// <summary>
        /// Implicit values from 0; legacy EliminateSpikes keeps its slot so the later values stay
        /// fixed.
        /// </summary>
        MovingAverage,              // Moving Average

        EliminateSpikes,            // Eliminate Spikes // Legacy, was used for B1.0
        EliminatePositiveSpikes,    // HPW
        MinimumValue,               // Minimum Value
        MedianValue,                // Median Value
        MediumValue,                // Medium Value

        /// <summary>
        /// Added after the original set, so the spike filters are not contiguous.
        /// </summary>
        EliminateNegativeSpikes,    // Eliminate Negative Spikes
        EliminateAllSpikes,         // Eliminate All Spikes
        Unknown,                    // Undefined
    }
    #endregion
}

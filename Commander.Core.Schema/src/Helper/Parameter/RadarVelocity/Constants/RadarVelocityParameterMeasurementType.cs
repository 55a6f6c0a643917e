using System;

namespace Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Measurement Type"-Parameter Values
    /// </summary>
    public enum RadarVelocityParameterMeasurementType
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        Continuous,     // Continuous
        Sequenced,      // Sequenced
        Unknown,        // Undefined
    }
    #endregion
}

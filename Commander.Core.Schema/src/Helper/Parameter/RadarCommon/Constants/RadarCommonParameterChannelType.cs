using System;

namespace Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Channel Type"-Parameter Values
    /// </summary>
    public enum RadarCommonParameterChannelType
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        Open,       // Open Channel
        Covered,    // Covered Channel
        Unknown,    // Undefined
    }
    #endregion
}

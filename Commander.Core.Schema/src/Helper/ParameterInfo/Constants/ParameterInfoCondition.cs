/*
 * Enumerations for parameter info conditions: the kind of notice attached, a bitmask of the
 * products a condition covers, and the kind of values a parameter takes.
 */
using System;
using System.Collections.Generic;

namespace Commander.Core.Schema.Helper.ParameterInfo.Constants
{
    #region Enumerators

    /// <summary>
    /// ParameterInfo-Condition-Notification
    /// </summary>
    public enum ParameterInfoConditionNotification
    {
        None,
        Note,
        Warning,
        Tip,
        Example,
    }

    /// <summary>
    /// ParameterInfo-Condition-Product
    /// </summary>
    [Flags]
    public enum ParameterInfoConditionProduct : uint
    {
        /// <summary>
        /// All sets all 32 bits, so it matches every flag. None is 0, and HasFlag(None) is true for
        /// any value.
        /// </summary>
        All = 0xFFFFFFFF,
        None = 0,
        SmartSensor = 1U << 0,
        Sensor = 1U << 1,
        Logger = 1U << 2,

        RQ30 = 1U << 8,
        RQ30D = 1U << 9,
        RQ30G = 1U << 10,
        RQ30L = 1U << 11,
        RG30 = 1U << 12,
        RP30 = 1U << 13,
        SQ = 1U << 14,
        SV = 1U << 15,
        SQ_ATEX = 1U << 16,
        SV_ATEX = 1U << 17,

        /// <summary>
        /// The MRL codes reuse bits already named above: MRL6 equals RQ30, MRL7 equals RQ30D, MRL7E
        /// equals RQ30G, MRL8 equals RG30, MRLIE equals SQ_ATEX and MRLIEA equals SV_ATEX, so a bit
        /// test cannot tell these pairs apart.
        /// </summary>
        MRL6 = 1U << 8,
        MRL7 = 1U << 9,
        MRL7E = 1U << 10,
        MRL8 = 1U << 12,

        MRLIE = 1U << 16,
        MRLIEA = 1U << 17,

        MRL61 = 1U << 18,
        MRL61A = 1U << 19
    }

    /// <summary>
    /// ParameterInfo-Condition-Types
    /// </summary>
    public enum ParameterInfoTypes
    {
        Normal = 0, // Normal
        Options = 1, // List (Options)
        Selection = 2, // List (Selection)
        Range = 3, // Range
    }
    #endregion
}

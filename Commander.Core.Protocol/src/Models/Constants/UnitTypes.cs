using System;

namespace Commander.Core.Protocol.Models.Constants
{
    /// <summary>
    /// Unit codes as the TQ protocol writes them behind a value ("value|code"); one byte each.
    /// They only name the unit on the wire; conversions use the unit types of the unit lists.
    /// </summary>
    public enum UnitTypes : byte
    {
        UT_SI_CM = 1,
        UT_IMP_FT = 2,
        UT_TQ_MICRO_L = 3,
        UT_TQ_MASS_COND = 4,
        UT_TQ_MASS_CALC = 5
    }
}

/*
 * Holds the constants for measurement self-check results: warning modes, numeric result IDs, the
 * names used to read check details, and symbol codes. The IDs and the symbol codes are separate
 * number ranges, so the same integer can mean different things depending on which group it is
 * compared against.
 */
namespace Commander.Core.Schema.Helper.Measurement.Constants
{
    /// <summary>
    /// Members number 0 to 2 in order, with None at 0.
    /// </summary>
    public enum MeasurementWarningModes
    {
        None,

        Warning,

        Message
    }

    public static class SelfCheckConstants
    {
        #region Fields

        /// <summary>
        /// -1 lies outside the 0 to 0x10 range of the other IDs, so it cannot equal any defined
        /// result.
        /// </summary>
        public const int ID_INVALID = -1;

        public const int ID_LEVEL_INVALID = 0x00000010;

        public const int ID_INCLINATION_INVALID = 0x0000000f;

        public const int ID_VELOCITY_TOO_HIGH = 0x0000000e;

        public const int ID_VELOCITY_MODE_PEAKDOWN_EXTRAPOLATION = 0x0000000d;

        public const int ID_LEVEL_ABOVE_FIXATION = 0x0000000c;

        public const int ID_FLOWDIRECTION_MAYBE_WRONG = 0x0000000a;

        public const int ID_VELOCITY_NOT_DETERMINABLE = 0x00000009;

        public const int ID_OPPOSITEDIRECTION_TOO_HIGH = 0x00000008;

        public const int ID_QUALITY_INSUFFICIENT = 0x00000007;

        public const int ID_DISCHARGE_NOT_CALCULABLE = 0x00000006;

        public const int ID_VELOCITY_NOT_MEASURED = 0x00000005;

        public const int ID_LEVEL_ABOVE_WMA = 0x00000004;

        public const int ID_LEVEL_BELLOW_WCF = 0x00000003;

        public const int ID_EQUAL_WCF_WLL_WMA = 0x00000002;

        public const int ID_DISCHARGETABLE_NOT_AVAILABLE = 0x00000001;

        /// <summary>
        /// 0 marks a normal result; the defined problem IDs run from 1 to 0x10 (16).
        /// </summary>
        public const int ID_NORMAL = 0x00000000;

        /// <summary>
        /// Text names, distinct from the numeric IDs, used where self-check details are looked up
        /// by name.
        /// </summary>
        public const string PARAMETER_SELFCHECK = "SelfCheck";

        public const string PARAMETER_DESCRIPTION = "Description";

        public const string PARAMETER_CAUSE = "Cause";

        public const string PARAMETER_SOLUTION = "Solution";

        /// <summary>
        /// Symbol codes 1 to 5 reuse numbers that are also IDs, e.g. 1 is both SYMBOL_DEVICEFAILURE
        /// and ID_DISCHARGETABLE_NOT_AVAILABLE, so the two groups must not be mixed.
        /// </summary>
        public const int SYMBOL_DEVICEFAILURE = 0x00000001;

        public const int SYMBOL_FUNCTIONCHECK = 0x00000002;

        public const int SYMBOL_OUTOFRANGE = 0x00000003;

        public const int SYMBOL_NORMALOPERATIONSETUP = 0x00000004;

        public const int SYMBOL_NORMALOPERATION = 0x00000005;

        #endregion
    }
}

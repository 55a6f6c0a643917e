/*
 * Shared integer constants for profiler code: three measurement timing values and one decimal
 * count.
 */
namespace Commander.Core.Profiler.Helper.Constants
{
    public class ProfilerConstants
    {
        public const int MEASUREMENTDURATION_DEFAULT = 120;
        public const int MEASUREMENT_WAIT_RESERVETIME = 10;
        public const int MEASUREMENT_CONFIRM_TIME = 120;

        public const int DECIMALS_DISCHARGE_COV = 1;
    }
}

/*
 * Three sets of uncertainty limits, MELVATO, USGS and FRANCE, each with excellent, good and fair
 * thresholds written as fractions, so 5d / 100d is 0.05.
 */
namespace Commander.Core.Base.Helpers.TQ
{
    public static class TQUncertaintyAssessmentConstants
    {
        public static double MELVATO_LIMIT_EXCELLENT = 5d / 100d;
        public static double MELVATO_LIMIT_GOOD = 8d / 100d;
        public static double MELVATO_LIMIT_FAIR = 15d / 100d;

        /// <summary>
        /// USGS is the tightest set: its good limit of 5 % equals the excellent limit of the other
        /// two sets.
        /// </summary>
        public static double USGS_LIMIT_EXCELLENT = 3d / 100d;
        public static double USGS_LIMIT_GOOD = 5d / 100d;
        public static double USGS_LIMIT_FAIR = 8d / 100d;

        /// <summary>
        /// FRANCE matches MELVATO except for fair, which is 10 % instead of 15 %.
        /// </summary>
        public static double FRANCE_LIMIT_EXCELLENT = 5d / 100d;
        public static double FRANCE_LIMIT_GOOD = 8d / 100d;
        public static double FRANCE_LIMIT_FAIR = 10d / 100d;
    }
}

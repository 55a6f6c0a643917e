/*
 * Shared constants for plot styling: stroke and marker sizes, how finely functions are sampled, an
 * axis key, and a tolerance for touch hit-testing.
 */
namespace Commander.Core.Base.Helpers.Plot
{
    public class PlotConstants
    {
        public const int STROKETHICKNESS = 2;
        public const int STROKETHICKNESS_THIN = 1;
        public const float STROKETHICKNESS_NORMAL = 1.2f;
        public const int STROKETHICKNESS_THICK = 3;
        public const int MARKERSIZE = 2;
        public const int FUNCTION_SEGMENTS = 200;
        public const double FUNCTION_MINIMUM = 0.001;
        public const string AXIS_KEY_ADDITIONAL = "Additional";
        public const double TOUCH_HITTESTRESULT_TOLERANCE = 10.0;
    }
}

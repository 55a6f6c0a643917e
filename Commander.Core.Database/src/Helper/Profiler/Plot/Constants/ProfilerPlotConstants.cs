/*
 * Holds the shared colors, alpha bytes, default axis ranges, axis placement fractions and axis
 * keys for profiler plots. ProfilerPlotHelper reads the colors and alpha values from here when it
 * builds series and annotations.
 */
using OxyPlot;

namespace Commander.Core.Database.Helper.Profiler.Plot.Constants
{
    public class ProfilerPlotConstants
    {
        // DischargeSection
        public static OxyColor COLORPROFILESECTIONAREA = OxyColors.LightSkyBlue;

        // Color Velocity
        public static readonly OxyColor[] COLORS_VELOCITY = { OxyColors.Red, OxyColors.Blue, OxyColors.Green,
            OxyColors.DarkOrange, OxyColors.DarkViolet, OxyColors.DarkTurquoise, OxyColors.Lime, OxyColors.Gold, OxyColors.DeepPink,
            OxyColors.SaddleBrown };
        /// <summary>
        /// Replaces the palette color whenever a velocity series is inactive, whatever its index.
        /// </summary>
        internal static OxyColor COLOR_VELOCITY_INACTIVE = OxyColors.Gray;

        internal static int COLORINDEX_VELOCITY_MEASUREMENT = 0;
        /// <summary>
        /// Alpha bytes on the 0 to 255 scale, passed to OxyColor.FromAColor: 128 gives unselected
        /// velocity lines about half opacity, and 32 and 64 are used for plain and effective
        /// velocity areas.
        /// </summary>
        internal static byte OPACITY_AUXILARY = 128;
        internal static byte OPACITY_AREA = 32;
        internal static byte OPACITY_AREAEFFECTIVE = 64;

        internal static OxyColor COLOR_VELOCITY_UNICOLOR = OxyColor.FromRgb(255, 223, 0); // Gold
        /// <summary>
        /// Static fields initialize in textual order, so this copies the gold value only because it
        /// is declared after COLOR_VELOCITY_UNICOLOR; placed above it, it would get the default
        /// color.
        /// </summary>
        internal static OxyColor COLOR_VELOCITY_UNICOLOR_COMBINED = COLOR_VELOCITY_UNICOLOR;
        internal static byte OPACITY_AREA_COMBINED = 64;

        internal static OxyColor COLOR_VELOCITY_UNICOLOR_STACK = OxyColors.LightYellow;
        internal static byte OPACITY_AREA_STACK = 64;

        // Axis
        // X
        public static double PROFILER_HORIZONTAL_DEFAULT_MINIMUM = 0;
        public static double PROFILER_HORIZONTAL_DEFAULT_MAXIMUM = 10;
        // Y
        public static double PROFILER_VERTICAL_DEFAULT_MINIMUM = 0;
        public static double PROFILER_VERTICAL_DEFAULT_MAXIMUM = 10;

        public static double VELOCITY_VERTICAL_DEFAULT_MINIMUM = 0;
        public static double VELOCITY_VERTICAL_DEFAULT_MAXIMUM = 5;

        /// <summary>
        /// Vertical placement as fractions of the plot height: the profile axis spans 0.01 to 0.48
        /// and the velocity axis 0.50 to 0.98, so the two stack without overlapping.
        /// </summary>
        public static double AXIS_VERTICAL_PROFILE_START = 0.01;
        public static double AXIS_VERTICAL_PROFILE_END = 0.48;

        public static double AXIS_VERTICAL_VELOCITY_START = 0.50;
        public static double AXIS_VERTICAL_VELOCITY_END = 0.98;

        /// <summary>
        /// OxyPlot series find their axes by matching these Key strings.
        /// </summary>
        public static string AXIS_HORIZONTAL_KEY = "AxisHorizontal";
        public static string AXIS_VERTICAL_PROFILE_KEY = "AxisVerticalProfile";
        public static string AXIS_VERTICAL_VELOCITY_KEY = "AxisVerticalTop";
    }
}

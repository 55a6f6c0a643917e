/*
 * Holds the shared layout and styling values for the profile plot. These are horizontal axis
 * positions given as fractions of the plot width, the keys that series and annotations use to bind
 * to an axis, default axis ranges, and the colours that ProfilePlotHelper applies to lines, areas
 * and markers. Fields declared static rather than const can be reassigned at run time, and every
 * reader then sees the new value.
 */
using OxyPlot;

namespace Commander.Core.Profile.Helper.Plot.Constants
{
    public class ProfilePlotConstants
    {
        public const double HORIZONTAL_STARTPOSITION = 0.0;
        public const double HORIZONTAL_ENDPOSITION = 1.0;

        public const double PROFILE_HORIZONTAL_STARTPOSITION = 0.0;
        /// <summary>
        /// The profile axis ends at 0.49 and the k-factor axis starts at 0.51, leaving a 0.02 gap
        /// between the two side-by-side panels.
        /// </summary>
        public const double PROFILE_HORIZONTAL_ENDPOSITION = 0.49;
        public const string PROFILE_HORIZONTAL_KEY = "AxisProfile";
        public static double PROFILE_HORIZONTAL_DEFAULT_MINIMUM = 0;
        public static double PROFILE_HORIZONTAL_DEFAULT_MAXIMUM = 10;

        public static OxyColor COLORPROFILELINE = OxyColors.Red;
        public static OxyColor COLORPROFILEBASELINE = OxyColors.Silver;
        public static OxyColor COLORROUGHNESSLINE = OxyColors.Orange;
        public static OxyColor COLORPROFILESELECTEDPOINTLINE = OxyColors.Black;

        public static OxyColor COLORDISCHARGELINE = OxyColors.Blue;
        public static OxyColor COLORDISCHARGELINEINACTIVE = OxyColors.Gray;
        public static OxyColor COLORDISCHARGELINENOTMOVABLE = OxyColors.Purple;
        /// <summary>
        /// Alpha 128 of 255 makes the fill about half transparent, so whatever lies beneath it
        /// shows through.
        /// </summary>
        public static OxyColor COLORDISCHARGEAREA = OxyColor.FromArgb(128, 192, 255, 255);
        public static OxyColor COLORSEDIMENTLINE = OxyColors.Maroon;
        public static OxyColor COLORSEDIMENTAREA = OxyColor.FromAColor(128, OxyColors.Khaki);

        public static OxyColor COLORRADARLINE = OxyColors.Green;


        public const double KFACTOR_HORIZONTAL_STARTPOSITION = 0.51;
        public const double KFACTOR_HORIZONTAL_ENDPOSITION = 1.0;
        public const string KFACTOR_HORIZONTAL_KEY = "AxisKFactor";
        /// <summary>
        /// These defaults are in percent, matching ConvertKFactor, which multiplies the fraction by
        /// 100.
        /// </summary>
        public static double KFACTOR_HORIZONTAL_DEFAULT_MINIMUM = 60;
        public static double KFACTOR_HORIZONTAL_DEFAULT_MAXIMUM = 100;

        public static OxyColor COLORKFACTORREFERENCE = OxyColors.Black;

        public const double SEPARATOR_MINIMUM = 0.0;
        public const double SEPARATOR_MAXIMUM = 1.0;
        public const string SEPARATOR_HORIZONTAL_KEY = "AxisSeparator";

        public const double VERTICAL_STARTPOSITION = 0.0;
        public const double VERTICAL_ENDPOSITION = 0.99;
        public static double PROFILE_VERTICAL_DEFAULT_MINIMUM = 0;
        public static double PROFILE_VERTICAL_DEFAULT_MAXIMUM = 10;

        public const LineStyle DISCHARGELINE_BORDER_LINESTYLE = LineStyle.Solid;
    }
}

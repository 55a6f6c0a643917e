/*
 * Holds the shared styling values that TQPlotHelper reads when it builds series and annotations:
 * marker and point sizes, a six-colour palette, alpha values for faded colours, and fixed colours
 * for background, inactive, calculation, calibration, mouse-move and text elements. Everything
 * here is a constant or a static field, so reading them needs no instance.
 */
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Annotations;

namespace Commander.Core.Database.Helper.TQ.Plot
{
    public class TQPlotConstants
    {
        internal const double MARKERSIZE = 3.0;
        internal const double SIZE_SELECTIONPOINT = 4.0;
        internal const double SIZE_POINT_BORDER = 1.0;

        /// <summary>
        /// Ist eine Messwertaufnahme zeitlich ausreichend weit vom Dialogfenstergrenzen, so dass auch z.B. Horizontalstrecken dargestellt werden können
        /// </summary>
        public const double MEASUREMENTPERFORM_FIXEDRANGE_RELATION = 0.8;

        public const string LABEL_ADDITION_NOTUSEDPOINTS = "NUP";

        public const double CALIBRATION_HORIZONTALAXIS_MINIMUMRANGE_SLUGINJECTION = 1.0;
        public const double CALIBRATION_HORIZONTALAXIS_MINIMUMRANGE_CONSTANTRATE = 0.1;

        public TQPlotConstants()
        {
        }

        /// <summary>
        /// Palette indexed by series number; TQPlotHelper wraps the index by the palette length, so
        /// index 6 reuses DarkOrange and index 7 Blue.
        /// </summary>
        public static readonly OxyColor[] COLORS =
        {
            OxyColors.DarkOrange,
            OxyColors.Blue,
            OxyColors.Green,
            OxyColors.Red,
            OxyColors.DarkViolet,
            OxyColors.DarkTurquoise
        };
        /// <summary>
        /// Alpha passed to OxyColor.FromAColor for non-main measurement lines; the palette colour
        /// keeps its hue and only its alpha changes.
        /// </summary>
        internal static byte OPACITY_AUXILARY = 0x80;

        public static OxyColor COLOR_INACTIVE = OxyColors.Gray;
        public static OxyColor COLOR_BACKGROUND = OxyColors.DimGray;
        public static OxyColor COLOR_BACKGROUND_LIGHT = OxyColors.DarkGray;
        internal static OxyColor COLOR_CALCULATIONLINE = OxyColors.Black;
        internal static OxyColor COLOR_CALCULATIONLINE_EDIT = OxyColors.Black;
        internal static OxyColor COLOR_CALIBRATIONVALUELINE = OxyColors.Yellow;
        /// <summary>
        /// Same alpha and base colour as COLOR_MOUSEMOVEAREA, so both rectangles look alike.
        /// </summary>
        internal static OxyColor COLOR_CALIBRATIONVALUERANGEAREA = OxyColor.FromAColor(0x1E, OxyColors.Yellow);
        internal static OxyColor COLOR_MOUSEMOVE_LINE = OxyColors.DarkSlateGray;
        internal static OxyColor COLOR_MOUSEMOVE_ARROW = OxyColors.DarkSlateGray;
        internal static OxyColor COLOR_MOUSEMOVEAREA = OxyColor.FromAColor(0x1E, OxyColors.Yellow);
        internal static OxyColor COLOR_TEXT_BACKGROUND = OxyColors.LightYellow;
        internal static OxyColor COLOR_TEXT_BORDER = OxyColors.Gray;
        internal static OxyColor COLOR_POINT_BORDER = OxyColor.FromRgb(0x4F, 0x4F, 0x4F);
    }
}

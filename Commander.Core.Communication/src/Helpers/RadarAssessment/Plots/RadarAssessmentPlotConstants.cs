/*
 * Defines colors, axis keys and default axis ranges for the radar assessment plots, plus a helper
 * that builds preset OxyPlot series, column items and tracker format strings from them. Velocity
 * and level readings go into LineSeries drawn in fixed colors. The mean per result goes into an
 * ErrorColumnSeries and the coefficient of variation into a ColumnSeries. The tracker format
 * methods join a localized label from LanguageMng, a numeric format from ValueHelper.FloatFormat
 * and a unit, so tracker text follows the current language. The colors are public static
 * non-readonly fields read whenever a series or item is created, so changing one affects only
 * objects created afterwards.
 */
using OxyPlot;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Lng;

namespace Commander.Core.Communication.Helpers.RadarAssessment.Plots
{
    public  class RadarAssessmentPlotConstants
    {
        /// <summary>
        /// PARAM_COLOR is the default color of a parameter column; PARAM_COLOR_YELLOW and
        /// PARAM_COLOR_GREEN are alternatives held alongside it.
        /// </summary>
        public static OxyColor VELOCITY_COLOR = OxyColors.Red;
        public static OxyColor LEVEL_COLOR = OxyColors.DarkBlue;
        public static OxyColor MEAN_COLOR = OxyColors.LightBlue;
        public static OxyColor PARAM_COLOR = OxyColors.Red;
        public static OxyColor PARAM_COLOR_YELLOW = OxyColors.Yellow;
        public static OxyColor PARAM_COLOR_GREEN = OxyColors.Green;

        public const bool RESULT_VELOCITY_ACTIVE = false;

        /// <summary>
        /// Each axis group pairs a key string with a default minimum and maximum; the horizontal
        /// velocity axis defaults to 0.5 to 1.5.
        /// </summary>
        public const string  VELOCITY_HORIZONTAL_KEY = "AxisVelocityHorizontal";
        public const double VELOCITY_HORIZONTAL_DEFAULT_MINIMUM = 0.5;
        public const double VELOCITY_HORIZONTAL_DEFAULT_MAXIMUM = 1.5;
        /// <summary>
        /// Start and end positions are fractions between 0 and 1, here 0.6 to 1 for the horizontal
        /// velocity axis and 0 to 1 for the result axis.
        /// </summary>
        public const double VELOCITY_HORIZONTAL_STARTPOSITION = 0.6;
        public const double VELOCITY_HORIZONTAL_ENDPOSITION = 1;
        
        public const string VELOCITY_VERTICAL_KEY = "VelocityAxisVertical";
        public const double VELOCITY_VERTICAL_DEFAULT_MINIMUM = 0.0;
        public const double VELOCITY_VERTICAL_DEFAULT_MAXIMUM = 2.0;

        public const string LEVEL_VERTICAL_KEY = "LevelAxisVertical";
        public const double LEVEL_VERTICAL_DEFAULT_MINIMUM = 0.0;
        public const double LEVEL_VERTICAL_DEFAULT_MAXIMUM = 10.0;

        public const string RESULT_HORIZONTAL_KEY = "AxisResultHorizontal";
        public const double RESULT_HORIZONTAL_DEFAULT_MINIMUM = 0.0;
        public const double RESULT_HORIZONTAL_DEFAULT_MAXIMUM = 5.0;
        public const double RESULT_HORIZONTAL_STARTPOSITION = 0;
        public const double RESULT_HORIZONTAL_ENDPOSITION = 1;
        
        public const string PARAM_VERTICAL_KEY = "ParamAxisVertical";
        public const double PARAM_VERTICAL_DEFAULT_MINIMUM = 0.0;
        public const double PARAM_VERTICAL_DEFAULT_MAXIMUM = 1.0;
    }

    /// <summary>
    /// helper methods for plots
    /// </summary>
    internal class RadarAssessmentPlotHelper
    {
        /// <summary>
        /// erzeugt eine velocity-linie
        /// </summary>
        /// <returns></returns>
        internal static OxyPlot.Series.LineSeries NewVelocityLineSeries()
        {
            // Tracker interpolation is off, so the tracker reports only measured points and not
            // values between them. Markers have zero stroke and are filled in the line color,
            // which gives solid diamonds of size 4.
            var line = new OxyPlot.Series.LineSeries();
            line.IsVisible = true;
            line.CanTrackerInterpolatePoints = false;
            line.Color = RadarAssessmentPlotConstants.VELOCITY_COLOR;
            line.LineStyle = LineStyle.Solid;
            line.StrokeThickness = 1.0;
            line.MarkerType = MarkerType.Diamond;
            line.MarkerStrokeThickness = 0;
            line.MarkerFill = RadarAssessmentPlotConstants.VELOCITY_COLOR;
            line.MarkerSize = 4;
            return line;
        }
        /// <summary>
        /// erzeugt eine level-linie
        /// </summary>
        /// <returns></returns>
        internal static OxyPlot.Series.LineSeries NewLevelLineSeries()
        {
            // Styled exactly like the velocity line except for LEVEL_COLOR, so the two series
            // differ only in color.
            var line = new OxyPlot.Series.LineSeries();
            line.IsVisible = true;
            line.CanTrackerInterpolatePoints = false;
            line.Color = RadarAssessmentPlotConstants.LEVEL_COLOR;
            line.LineStyle = LineStyle.Solid;
            line.StrokeThickness = 1.0;
            line.MarkerType = MarkerType.Diamond;
            line.MarkerStrokeThickness = 0;
            line.MarkerFill = RadarAssessmentPlotConstants.LEVEL_COLOR;
            line.MarkerSize = 4;
            return line;
        }

        /// <summary>
        /// erzeugt eine error-columnserie
        /// </summary>
        /// <returns></returns>
        internal static OxyPlot.Series.ErrorColumnSeries NewMeanSeries()
        {
            // Error bars are drawn at twice the thickness of the column outline; each column's
            // color comes from its item, see NewMeanColumn.
            var series = new OxyPlot.Series.ErrorColumnSeries();
            series.IsVisible = true;
            series.StrokeThickness = 1.0;
            series.ErrorStrokeThickness = 2.0;
            return series;
        }

        /// <summary>
        /// erzeugt eine param-columnserie
        /// </summary>
        /// <returns></returns>
        internal static OxyPlot.Series.ColumnSeries NewParamSeries()
        {
            var series = new OxyPlot.Series.ColumnSeries();
            series.IsVisible = true;
            series.StrokeThickness = 1.0;
            return series;
        }

        /// <summary>
        /// erzeugt eine error-column
        /// </summary>
        /// <returns></returns>
        internal static OxyPlot.Series.ErrorColumnItem NewMeanColumn()
        {
            // Each mean column carries its own color, MEAN_COLOR; its value and error are left for
            // the caller to set.
            var column = new OxyPlot.Series.ErrorColumnItem();
            column.Color = RadarAssessmentPlotConstants.MEAN_COLOR;
            return column;
        }

        /// <summary>
        /// erzeugt eine param-column
        /// </summary>
        /// <returns></returns>
        internal static OxyPlot.Series.ColumnItem NewParamColumn()
        {
            // Starts in PARAM_COLOR, red by default; the value is left for the caller.
            var column = new OxyPlot.Series.ColumnItem();
            column.Color = RadarAssessmentPlotConstants.PARAM_COLOR;
            return column;
        }

        /// <summary>
        /// tracker format for velocity
        /// </summary>
        /// <returns></returns>
        public static string VelocityTrackerFormatString(string unit, int decimalplaces)
        {
            // In a LineSeries tracker, {2} is the X value and {4} the Y value. The text therefore
            // reads: localized label, X value, Y value with the requested decimals, then the unit.
            var faktor = ValueHelper.FloatFormat(decimalplaces, true);
            return LanguageMng.Instance.GetString("ParamVelocity") + " {2}: {4:" + faktor + "} " + unit;
        }

        /// <summary>
        /// tracker format for level
        /// </summary>
        /// <returns></returns>
        public static string LevelTrackerFormatString(string unit, int decimalplaces)
        {
            // Same layout as the velocity tracker, with the localized water level label instead.
            var faktor = ValueHelper.FloatFormat(decimalplaces, true);
            return LanguageMng.Instance.GetString("MeasurementValueWaterLevel") + " {2}: {4:" + faktor + "} " + unit;
        }

        /// <summary>
        /// tracker format for mean
        /// </summary>
        /// <returns></returns>
        public static string MeanTrackerFormatString(string unit)
        {
            // Column trackers use {1} for the category and {2} for the value; the mean is always
            // formatted with 4 decimals, whatever the unit.
            var faktor = ValueHelper.FloatFormat(4, true);
            return LanguageMng.Instance.GetString("BaseMean") + " {1}: {2:" + faktor + "} " + unit;
        }

        /// <summary>
        /// tracker format for coefficient of variation
        /// </summary>
        /// <returns></returns>
        public static string ParamTrackerFormatString()
        {
            // Uses two decimals with the flag set to false, followed by the localized percent
            // unit, which suits values already scaled to percent, as CoefficientVariation is.
            var faktor = ValueHelper.FloatFormat(2, false);
            return LanguageMng.Instance.GetString("BaseCoefficientOfVariation") + " {1}: {2:" + faktor + "} " + LanguageMng.Instance.GetString("UnitPercent_Percent");
        }
    }
}

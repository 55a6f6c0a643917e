/*
 * Builds OxyPlot series and annotations for TQ measurement and calibration plots, picks
 * unit-dependent number formats and conversions by measurement mode, and offers small line
 * geometry helpers. Each factory returns a new object styled from TQPlotConstants and from
 * ConfigObject.Instance line thickness and font size, so later setting changes reach only objects
 * created afterwards; points and positions are left unset. Colour indices are wrapped by the
 * palette length before lookup.
 */
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Series;
using System;

namespace Commander.Core.Database.Helper.TQ.Plot
{
    public class TQPlotHelper
    {
        #region Serie

        /// <summary>
        /// Creates the line for a recorded measurement. With isbackground the two background greys
        /// are used, DimGray for main and DarkGray otherwise; without it the palette colour is
        /// used, and non-main lines get the auxiliary alpha, so the same index gives a faded
        /// variant of the main colour.
        /// </summary>
        public static LineSeries MeasurementSeries(int index, string labelx, string formaty, string unity, bool main, bool isbackground)
        {
            // With six palette colours, index 8 wraps to 2 and selects Green; the wrap also runs
            // for background lines, where the index is not used.
            index %= TQPlotConstants.COLORS.Length;
            OxyColor color;
            if (!isbackground)
            {
                color = TQPlotConstants.COLORS[index];
                color = main ? color : OxyColor.FromAColor(TQPlotConstants.OPACITY_AUXILARY, color);
            }
            else
            {
                color = main ? TQPlotConstants.COLOR_BACKGROUND : TQPlotConstants.COLOR_BACKGROUND_LIGHT;
            }
            LineSeries lineserie = new LineSeries
            {
                Color = color,
                StrokeThickness = ConfigObject.Instance.PlotLineThickness,
                LineStyle = LineStyle.Solid,
                MarkerType = MarkerType.None,
                TrackerFormatString =
                    "{0}" + Environment.NewLine +
                    labelx + " " + "{2:HH:mm:ss} " + Environment.NewLine +
                    "{3} {4:" + formaty + "} " + unity + " ",
                CanTrackerInterpolatePoints = false
            };
            return lineserie;
        }

        /// <summary>
        /// Creates a calibration line with filled circle markers in the line colour, so single
        /// points stay visible; its tracker shows both axis titles and both values with the
        /// caller's formats and units.
        /// </summary>
        public static LineSeries CalibrationSeries(int index,
            string formatx, string formaty, string unitx, string unity, bool isedit, bool isbackground)
        {
            index %= TQPlotConstants.COLORS.Length;
            OxyColor color;
            // isedit wins over isbackground: a series that is both gets the inactive grey.
            if (isedit)
            {
                color = TQPlotConstants.COLOR_INACTIVE;
            }
            else if (isbackground)
            {
                color = TQPlotConstants.COLOR_BACKGROUND;
            }
            else
            {
                color = TQPlotConstants.COLORS[index];
            }

            LineSeries lineserie = new LineSeries
            {
                Color = color,
                StrokeThickness = ConfigObject.Instance.PlotLineThickness,
                LineStyle = LineStyle.Solid,
                MarkerSize = TQPlotConstants.MARKERSIZE,
                MarkerFill = color,
                MarkerType = MarkerType.Circle,
                TrackerFormatString =
                    "{0}" + Environment.NewLine +
                    "{1} {2:" + formatx + "} " + unitx + " " + Environment.NewLine +
                    "{3} {4:" + formaty + "} " + unity + " ",
                CanTrackerInterpolatePoints = false
            };
            return lineserie;
        }

        /// <summary>
        /// noline removes only the connecting line, leaving the circle markers as a scatter of
        /// points.
        /// </summary>
        public static LineSeries CalibrationSeries(int index, string formatx, string formaty, string unitx, string unity, bool isedit, bool isbackground, bool noline)
        {
            LineSeries lineserie = CalibrationSeries(index, formatx, formaty, unitx, unity, isedit, isbackground);
            if (noline)
            {
                lineserie.LineStyle = LineStyle.None;
            }
            return lineserie;
        }

        /// <summary>
        /// Creates the fitted regression line without markers. Unlike CalibrationSeries, isedit
        /// does not change the colour here; it switches the dashed style to solid, while
        /// isbackground alone picks the background colour.
        /// </summary>
        internal static LineSeries RegressionSeries(int index, string coeff, bool isedit, bool isbackground)
        {
            index %= TQPlotConstants.COLORS.Length;
            OxyColor color;
            if (isbackground)
            {
                color = TQPlotConstants.COLOR_BACKGROUND;
            }
            else
            {
                color = TQPlotConstants.COLORS[index];
            }
            LineStyle linestyle;
            if (isedit)
            {
                linestyle = LineStyle.Solid;
            }
            else
            {
                linestyle = LineStyle.Dash;
            }

            LineSeries lineserie = new LineSeries
            {
                Color = color,
                StrokeThickness = ConfigObject.Instance.PlotLineThickness,
                LineStyle = linestyle,
                MarkerType = MarkerType.None,
                TrackerFormatString =
                    "{0} " + Environment.NewLine +
                    coeff,
                CanTrackerInterpolatePoints = false
            };
            return lineserie;
        }

        #endregion

        #region SerieCalibration

        /// <summary>
        /// Transparent line without markers and with an empty tracker string, so nothing of it is
        /// drawn or shown on hover.
        /// </summary>
        public static LineSeries CalibrationValueRangeSeries()
        {
            LineSeries lineserie = new LineSeries
            {
                Color = OxyColors.Transparent,
                MarkerType = MarkerType.None,
                TrackerFormatString = "",
                CanTrackerInterpolatePoints = false
            };
            return lineserie;
        }

        /// <summary>
        /// Creates a filled area in the palette colour with no outline or markers, using the same
        /// tracker layout as MeasurementSeries.
        /// </summary>
        public static AreaSeries MeasurementAreaSeries(int index, string labelx, string formaty, string unity)
        {
            index %= TQPlotConstants.COLORS.Length;
            AreaSeries areaserie = new AreaSeries
            {
                Color = TQPlotConstants.COLORS[index],
                StrokeThickness = 0.0,
                LineStyle = LineStyle.None,
                MarkerType = MarkerType.None,
                TrackerFormatString =
                "{0}" + Environment.NewLine +
                    labelx + " " + "{2:HH:mm:ss} " + Environment.NewLine +
                    "{3} {4:" + formaty + "} " + unity + " ",
                CanTrackerInterpolatePoints = false,

                Fill = OxyColor.FromAColor((byte)20, TQPlotConstants.COLORS[index])
            };
            return areaserie;
        }

        #endregion

        #region Annotation

        /// <summary>
        /// Creates a black vertical marker for a calculation boundary, labelled along the line at
        /// its middle. Start and end markers differ only in text vertical alignment, Top for start
        /// and Bottom otherwise.
        /// </summary>
        public static LineAnnotation CalculationAnnotation(bool start)
        {
            LineAnnotation lineannotation = new LineAnnotation
            {
                Color = TQPlotConstants.COLOR_CALCULATIONLINE,
                StrokeThickness = ConfigObject.Instance.PlotLineThickness,
                Type = LineAnnotationType.Vertical,
                FontSize = ConfigObject.Instance.FontSize,
                TextOrientation = AnnotationTextOrientation.AlongLine,
                TextLinePosition = 0.5,
                TextHorizontalAlignment = OxyPlot.HorizontalAlignment.Center,
                TextVerticalAlignment = start ? OxyPlot.VerticalAlignment.Top : OxyPlot.VerticalAlignment.Bottom,
                TextPadding = 0,
                TextMargin = 0
            };
            return lineannotation;
        }

        public static LineAnnotation BaseValueAnnotation(int index)
        {
            index %= TQPlotConstants.COLORS.Length;
            LineAnnotation lineannotation = new LineAnnotation
            {
                Color = TQPlotConstants.COLORS[index],
                StrokeThickness = ConfigObject.Instance.PlotLineThickness,
                Type = LineAnnotationType.Horizontal
            };
            return lineannotation;
        }

        /// <summary>
        /// Diamond marker filled with the palette colour and outlined in dark grey;
        /// ValuePointAnnotation builds the same marker for any fill colour.
        /// </summary>
        internal static PointAnnotation BasePointAnnotation(int index)
        {
            index %= TQPlotConstants.COLORS.Length;
            PointAnnotation lineannotation = new PointAnnotation
            {
                Size = TQPlotConstants.SIZE_SELECTIONPOINT,
                Stroke = TQPlotConstants.COLOR_POINT_BORDER,
                StrokeThickness = TQPlotConstants.SIZE_POINT_BORDER,
                Shape = MarkerType.Diamond,
                Fill = TQPlotConstants.COLORS[index],
            };
            return lineannotation;
        }

        internal static PointAnnotation ValuePointAnnotation(OxyColor color)
        {
            PointAnnotation lineannotation = new PointAnnotation
            {
                Size = TQPlotConstants.SIZE_SELECTIONPOINT,
                Stroke = TQPlotConstants.COLOR_POINT_BORDER,
                StrokeThickness = TQPlotConstants.SIZE_POINT_BORDER,
                Shape = MarkerType.Diamond,
                Fill = color,
            };
            return lineannotation;
        }

        /// <summary>
        /// Horizontal line in the fixed calibration yellow; the overload below uses the palette or
        /// background colour for an index instead.
        /// </summary>
        public static LineAnnotation CalibrationValueRangeLineAnnotation()
        {
            LineAnnotation lineannotation = new LineAnnotation
            {
                Color = TQPlotConstants.COLOR_CALIBRATIONVALUELINE,
                StrokeThickness = ConfigObject.Instance.PlotLineThickness,
                Type = LineAnnotationType.Horizontal,
            };
            return lineannotation;
        }

        public static LineAnnotation CalibrationValueRangeLineAnnotation(int index, bool isbackground)
        {
            index %= TQPlotConstants.COLORS.Length;
            OxyColor color;

            if (isbackground)
            {
                color = TQPlotConstants.COLOR_BACKGROUND;
            }
            else
            {
                color = TQPlotConstants.COLORS[index];
            }
            LineAnnotation lineannotation = new LineAnnotation
            {
                Color = color,
                StrokeThickness = ConfigObject.Instance.PlotLineThickness,
                Type = LineAnnotationType.Horizontal,
            };
            return lineannotation;
        }

        /// <summary>
        /// Only the translucent yellow fill is set; no stroke or bounds are assigned here.
        /// </summary>
        public static RectangleAnnotation CalibrationValueRangeAreaAnnotation()
        {
            RectangleAnnotation lineannotation = new RectangleAnnotation
            {
                Fill = TQPlotConstants.COLOR_CALIBRATIONVALUERANGEAREA,
            };
            return lineannotation;
        }

        #endregion Annotation

        #region Annotation Other

        /// <summary>
        /// Vertical mouse-position line with a label centred along it. move adds 1.0 to the
        /// configured thickness: with PlotLineThickness 2.0 the line is 2.0 at rest and 3.0 while
        /// moving.
        /// </summary>
        public static LineAnnotation MouseMoveAnnotation(bool move)
        {
            LineAnnotation lineannotation = new LineAnnotation
            {
                Color = TQPlotConstants.COLOR_MOUSEMOVE_LINE,
                StrokeThickness = ConfigObject.Instance.PlotLineThickness + (move ? 1.0 : 0.0),
                Type = LineAnnotationType.Vertical,
                FontSize = ConfigObject.Instance.FontSize,
                TextOrientation = AnnotationTextOrientation.AlongLine,
                TextLinePosition = 0.5,
                TextHorizontalAlignment = OxyPlot.HorizontalAlignment.Center,
                TextVerticalAlignment = OxyPlot.VerticalAlignment.Top,
                TextPadding = 0,
                TextMargin = 0
            };
            return lineannotation;
        }

        public static RectangleAnnotation MouseMoveAreaAnnotation()
        {
            RectangleAnnotation lineannotation = new RectangleAnnotation
            {
                Fill = TQPlotConstants.COLOR_MOUSEMOVEAREA,
                StrokeThickness = 0.0,
                FontSize = ConfigObject.Instance.FontSize,
            };
            return lineannotation;
        }

        /// <summary>
        /// Arrow with a fixed head 3.0 wide and 8.0 long; its start and end points are not set
        /// here.
        /// </summary>
        public static ArrowAnnotation MouseMoveArrowAnnotation()
        {
            ArrowAnnotation lineannotation = new ArrowAnnotation
            {
                LineStyle = LineStyle.Solid,
                Color = TQPlotConstants.COLOR_MOUSEMOVE_ARROW,
                HeadWidth = 3.0,
                HeadLength = 8.0,
            };
            return lineannotation;
        }

        public static TextAnnotation TextAnnotation()
        {
            TextAnnotation lineannotation = new TextAnnotation
            {
                Background = TQPlotConstants.COLOR_TEXT_BACKGROUND,
                FontSize = ConfigObject.Instance.FontSize,
                Stroke = TQPlotConstants.COLOR_TEXT_BORDER,
            };
            return lineannotation;
        }

        #endregion

        #region Format

        /// <summary>
        /// Builds a custom numeric format with one optional digit per decimal place: 3 gives
        /// "0.###", so 1.5 prints as "1.5" and 1.23456 as "1.235". Zero or a negative count leaves
        /// "0.".
        /// </summary>
        private static string Format(int decimalplaces)
        {
            string result = "0.";
            for (int i = 0; i < decimalplaces; i++)
            {
                result += "#";
            }
            return result;
        }

        /// <summary>
        /// Takes the decimal places from the conductivity list or, for fluorescence, the voltage
        /// list; any other mode falls back to two optional decimals.
        /// </summary>
        public static string FormatValue(TQMeasurementModes tqmeasurementmode)
        {
            switch (tqmeasurementmode)
            {
                case TQMeasurementModes.Conductivity:
                    // Einheiten, die float nutzen
                    return Format(UnitConductivityList.Instance.DecimalPlaces);
                case TQMeasurementModes.Fluorescence:
                    // Einheiten, die float nutzen
                    return Format(UnitVoltageList.Instance.DecimalPlaces);
            }
            return "0.##";
        }

        /// <summary>
        /// Same pattern as FormatValue, but reads the decimal places from each mode's concentration
        /// unit list.
        /// </summary>
        public static string FormatConcentration(TQMeasurementModes tqmeasurementmode)
        {
            switch (tqmeasurementmode)
            {
                case TQMeasurementModes.Conductivity:
                    // Einheiten, die float nutzen
                    return Format(UnitTQConcentrationConductivityList.Instance.DecimalPlaces);
                case TQMeasurementModes.Fluorescence:
                    // Einheiten, die float nutzen
                    return Format(UnitTQConcentrationFluorescenceList.Instance.DecimalPlaces);
            }
            return "0.##";
        }

        /// <summary>
        /// Uses ValueFromBaseAsFloat of the same list FormatValue picks, so converted value and
        /// format come from one unit list; other modes return the value unchanged.
        /// </summary>
        public static double ConvertValue(double value, TQMeasurementModes tqmeasurementmode)
        {
            switch (tqmeasurementmode)
            {
                case TQMeasurementModes.Conductivity:
                    // Einheiten, die float nutzen
                    return UnitConductivityList.Instance.ValueFromBaseAsFloat(value);
                case TQMeasurementModes.Fluorescence:
                    // Einheiten, die float nutzen
                    return UnitVoltageList.Instance.ValueFromBaseAsFloat(value);
            }
            return value;
        }

        /// <summary>
        /// Runs the other direction, ValueToBaseAsFloat, with the same lists as ConvertValue; other
        /// modes return the value unchanged.
        /// </summary>
        internal static double ConvertBackValue(double value, TQMeasurementModes tqmeasurementmode)
        {
            switch (tqmeasurementmode)
            {
                case TQMeasurementModes.Conductivity:
                    // Einheiten, die float nutzen
                    return UnitConductivityList.Instance.ValueToBaseAsFloat(value);
                case TQMeasurementModes.Fluorescence:
                    // Einheiten, die float nutzen
                    return UnitVoltageList.Instance.ValueToBaseAsFloat(value);
            }
            return value;
        }

        /// <summary>
        /// Concentration counterpart of ConvertValue, using the lists FormatConcentration reads.
        /// </summary>
        public static double ConvertConcentration(double value, TQMeasurementModes tqmeasurementmode)
        {
            switch (tqmeasurementmode)
            {
                case TQMeasurementModes.Conductivity:
                    // Einheiten, die float nutzen
                    return UnitTQConcentrationConductivityList.Instance.ValueFromBaseAsFloat(value);
                case TQMeasurementModes.Fluorescence:
                    // Einheiten, die float nutzen
                    return UnitTQConcentrationFluorescenceList.Instance.ValueFromBaseAsFloat(value);
            }
            return value;
        }

        /// <summary>
        /// Discharge and temperature each use a single unit list and do not depend on the
        /// measurement mode.
        /// </summary>
        public static double ConvertDischarge(double value)
        {
            return UnitDischargeList.Instance.ValueFromBaseAsFloat(value);
        }

        internal static double ConvertTemperature(double value)
        {
            return UnitTemperatureList.Instance.ValueFromBaseAsFloat(value);
        }

        /// <summary>
        /// Passes a coefficient through two lists in turn: first ValueFromBaseAsFloat of the mode's
        /// concentration list, then ValueToBaseAsFloat of its value list; other modes return it
        /// unchanged.
        /// </summary>
        internal static double ConvertCoefficient(double value, TQMeasurementModes tqmeasurementmode)
        {
            switch (tqmeasurementmode)
            {
                case TQMeasurementModes.Conductivity:
                    value = UnitTQConcentrationConductivityList.Instance.ValueFromBaseAsFloat(value);
                    value = UnitConductivityList.Instance.ValueToBaseAsFloat(value);
                    return value;
                case TQMeasurementModes.Fluorescence:
                    value = UnitTQConcentrationFluorescenceList.Instance.ValueFromBaseAsFloat(value);
                    value = UnitVoltageList.Instance.ValueToBaseAsFloat(value);
                    return value;
            }
            return value;
        }

        #endregion

        #region Equation

        /// <summary>
        /// Moves one end of a straight line annotation to height y and keeps the other end on the
        /// current line. With start the end at MinimumX moves and the end at MaximumX is taken from
        /// Slope and Intercept; otherwise the roles swap. Slope and Intercept are then recomputed
        /// through both points, and Y is set to the moved end's height.
        /// </summary>
        internal static void CalcLineEquation(LineAnnotation annotation, double y, bool start)
        {
            DataPoint point1, point2;
            if (start)
            {
                // Example: MinimumX 0, MaximumX 10, Slope 1, Intercept 0, start with y 5 gives
                // points (0,5) and (10,10), so Slope becomes 0.5 and Intercept 5.
                point1 = new DataPoint(annotation.MinimumX, y);
                point2 = new DataPoint(annotation.MaximumX, annotation.Slope * annotation.MaximumX + annotation.Intercept);
                annotation.Y = point1.Y;
            }
            else
            {
                point1 = new DataPoint(annotation.MinimumX, annotation.Slope * annotation.MinimumX + annotation.Intercept);
                point2 = new DataPoint(annotation.MaximumX, y);
                annotation.Y = point2.Y;
            }
            // MinimumX must differ from MaximumX; equal values make the divisor zero, and double
            // division then yields an infinite or NaN slope rather than an exception.
            annotation.Slope = (point2.Y - point1.Y) / (point2.X - point1.X);
            annotation.Intercept = point2.Y - annotation.Slope * point2.X;
        }

        /// <summary>
        /// Returns the X at which the line through both points reaches y, without clamping, so a y
        /// outside the two Y values extrapolates. For (0,0), (10,20) and y 5 the result is 0 + 5 ×
        /// 10 / 20 = 2.5.
        /// </summary>
        public static double LinearInterpolationY(DataPoint point1, DataPoint point2, double y)
        {
            // A horizontal segment gives no single X for y, so the midpoint X is returned instead
            // of dividing by zero.
            if (point1.Y.Equals(point2.Y))
            {
                return (point1.X + point2.X) / 2.0;
            }
            else
            {
                return point1.X + ((y - point1.Y) * (point2.X - point1.X) / (point2.Y - point1.Y));
            }
        }

        /// <summary>
        /// Mirror of LinearInterpolationY: returns Y at x, with the same points and x 5 giving 10;
        /// a vertical segment returns the midpoint Y.
        /// </summary>
        public static double LinearInterpolationX(DataPoint point1, DataPoint point2, double x)
        {
            if (point1.X.Equals((point2.X)))
            {
                return (point1.Y + point2.Y) / 2.0;
            }
            else
            {
                return point1.Y + ((x - point1.X) * (point2.Y - point1.Y) / (point2.X - point1.X));
            }
        }

        /// <summary>
        /// Intersects the two infinite lines through P1–P2 and P3–P4, so the point may lie outside
        /// both segments. Each line is written as a·x + b·y = c and solved by Cramer's rule. For
        /// (0,0)–(2,2) and (0,2)–(2,0): a1 −2, b1 2, c1 0, a2 2, b2 2, c2 4, determinant −8, giving
        /// (1,1).
        /// </summary>
        public static DataPoint Intersection(DataPoint P1, DataPoint P2, DataPoint P3, DataPoint P4)
        {
            // http://mathworld.wolfram.com/Line-LineIntersection.html
            double n1a = P1.Y - P2.Y;
            double n1b = P2.X - P1.X;
            double n1c = P2.X * P1.Y - P1.X * P2.Y;

            double n2a = P3.Y - P4.Y;
            double n2b = P4.X - P3.X;
            double n2c = P4.X * P3.Y - P3.X * P4.Y;

            double xnenner = (n1c * n2b - n2c * n1b);
            double ynenner = (n1a * n2c - n2a * n1c);
            // Determinant of the two line equations; it is zero for parallel or coincident lines,
            // and the divisions below then give infinite or NaN coordinates.
            double nenner = (n1a * n2b - n2a * n1b);

            double x = xnenner / nenner;
            double y = ynenner / nenner;

            return new DataPoint(x, y);
        }

        #endregion

    }
}

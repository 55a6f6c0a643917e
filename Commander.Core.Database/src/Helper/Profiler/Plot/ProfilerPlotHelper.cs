/*
 * Builds preconfigured OxyPlot series, annotations and axes for profiler plots, styling them from
 * ProfilePlotConstants and ProfilerPlotConstants. The series and axes it creates carry no data
 * points, so callers fill them and attach them to a plot model. The velocity factories choose a
 * palette color by index, switch to gray when the series is inactive, and lower the alpha for
 * unselected or non-effective states. The tracker format strings combine localized labels with
 * number formats whose decimal places come from the unit lists. The converters map base-unit
 * values to the display units.
 */
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Database.Helper.Profiler.Plot.Constants;
using Commander.Core.Lng;
using Commander.Core.Profile.Helper.Converter;
using Commander.Core.Profile.Helper.Plot;
using Commander.Core.Profile.Helper.Plot.Constants;
using Commander.Core.Profile.Models;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;

namespace Commander.Core.Database.Helper.Profiler.Plot
{
    internal class ProfilerPlotHelper
    {
        // LineSeries ProfileLine
        public static LineSeries NewProfileLineSeries(ProfileModel profile)
        {
            LineSeries series = new LineSeries();

            series.IsVisible = true;

            // The tracker snaps to real data points instead of interpolating between them; every
            // series factory here sets the same.
            series.CanTrackerInterpolatePoints = false;

            series.LineStyle = LineStyle.Solid;
            series.Color = ProfilePlotConstants.COLORPROFILELINE;
            series.StrokeThickness = 2;

            series.MarkerType = MarkerType.None;
            series.MarkerFill = ProfilePlotConstants.COLORPROFILELINE;
            series.MarkerSize = 2;

            // The tracker text is built once here from the profile's distance unit and decimal
            // places, so a later unit change does not reach an existing series unless its format
            // string is set again.
            series.TrackerFormatString = ProfileTrackerFormatString(profile);

            return series;
        }

        // AreaSeries DischargeSection
        public static AreaSeries NewDischargeAreaSeries()
        {
            AreaSeries series = new AreaSeries();

            series.IsVisible = true;

            series.CanTrackerInterpolatePoints = false;

            // With no line style and transparent line colors, only the fill is drawn, which gives
            // shading without an outline.
            series.LineStyle = LineStyle.None;
            series.Color = OxyColors.Transparent;
            series.Color2 = OxyColors.Transparent;
            series.StrokeThickness = 2;

            series.MarkerType = MarkerType.None;
            series.Fill = ProfilePlotConstants.COLORDISCHARGEAREA;

            return series;
        }

        // LineSeries DischargeLine
        public static LineSeries NewDischargeLineSeries(bool selected, bool active)
        {
            LineSeries series = new LineSeries();

            series.IsVisible = true;

            series.CanTrackerInterpolatePoints = false;

            // The two flags are independent: active chooses the color, and selected chooses a
            // solid or a dashed line.
            series.Color = active ? ProfilePlotConstants.COLORDISCHARGELINE : ProfilePlotConstants.COLORDISCHARGELINEINACTIVE;
            series.LineStyle = selected ? LineStyle.Solid : LineStyle.Dash;
            series.StrokeThickness = 1;

            series.MarkerType = MarkerType.None;

            return series;
        }

        // AreaSeries ProfileSectionArea
        public static AreaSeries NewProfileSectionAreaSeries()
        {
            AreaSeries series = new AreaSeries();

            series.IsVisible = true;

            series.CanTrackerInterpolatePoints = false;

            // Unlike the discharge area, this area keeps a dashed outline in the discharge line
            // color around its light blue fill.
            series.LineStyle = LineStyle.Dash;
            series.Color = ProfilePlotConstants.COLORDISCHARGELINE;
            series.Color2 = OxyColors.Transparent;
            series.StrokeThickness = 1;

            series.MarkerType = MarkerType.None;
            series.Fill = ProfilerPlotConstants.COLORPROFILESECTIONAREA;

            return series;
        }

        // LineSeries ProfileSectionLine
        public static LineSeries NewProfileSectionLineSeries()
        {
            LineSeries series = new LineSeries();

            series.IsVisible = true;

            series.CanTrackerInterpolatePoints = false;

            series.Color = ProfilePlotConstants.COLORDISCHARGELINE;
            series.LineStyle = LineStyle.Dash;
            series.StrokeThickness = 1;

            series.MarkerType = MarkerType.None;

            return series;
        }

        // AreaSeries VelocitySection
        public static AreaSeries NewVelocitySectionAreaSeries(int index, bool active)
        {
            // The index wraps around the 10-color palette, e.g. index 12 gives 12 % 10 = 2, which
            // is Green. A negative index gives a negative remainder and falls outside the array,
            // so the index must be 0 or more. Inactive series ignore the index.
            OxyColor color = active ? ProfilerPlotConstants.COLORS_VELOCITY[index % ProfilerPlotConstants.COLORS_VELOCITY.Length] : ProfilerPlotConstants.COLOR_VELOCITY_INACTIVE;
            // The fill reuses the outline color at alpha 32, so the outline stays opaque while the
            // area is faint.
            OxyColor fill = OxyColor.FromAColor(ProfilerPlotConstants.OPACITY_AREA, color);

            AreaSeries series = new AreaSeries();

            series.IsVisible = true;

            series.CanTrackerInterpolatePoints = false;

            series.LineStyle = LineStyle.Solid;
            series.Color = color;
            series.Color2 = OxyColors.Transparent;
            series.StrokeThickness = 1;

            series.MarkerType = MarkerType.None;
            series.Fill = fill;

            return series;
        }

        // LineSeries VelocityLine
        public static LineSeries NewVelocityLineSeries(bool selected, int index, bool active)
        {
            OxyColor color = active ? ProfilerPlotConstants.COLORS_VELOCITY[index % ProfilerPlotConstants.COLORS_VELOCITY.Length] : ProfilerPlotConstants.COLOR_VELOCITY_INACTIVE;
            // Unselected lines, active or not, are redrawn at alpha 128; selected lines keep the
            // full palette or gray color.
            color = selected ? color : OxyColor.FromAColor(ProfilerPlotConstants.OPACITY_AUXILARY, color);

            LineSeries series = new LineSeries();

            series.IsVisible = true;

            series.CanTrackerInterpolatePoints = false;

            series.Color = color;
            series.LineStyle = LineStyle.Solid;
            series.StrokeThickness = 2;

            series.MarkerType = MarkerType.None;

            return series;
        }

        // LineSeries VelocitySectionLine
        public static LineSeries NewVelocitySectionLineSeries(int index, bool active, bool unicolor)
        {
            // Inactive takes precedence over unicolor: an inactive line is gray even when unicolor
            // is set, and an active unicolor line ignores the index.
            OxyColor color = active ? (unicolor ? ProfilerPlotConstants.COLOR_VELOCITY_UNICOLOR : ProfilerPlotConstants.COLORS_VELOCITY[index % ProfilerPlotConstants.COLORS_VELOCITY.Length]) : ProfilerPlotConstants.COLOR_VELOCITY_INACTIVE;

            LineSeries series = new LineSeries();

            series.IsVisible = true;

            series.CanTrackerInterpolatePoints = false;

            series.Color = color;
            series.LineStyle = LineStyle.Dash;
            series.StrokeThickness = 1;

            series.MarkerType = MarkerType.None;

            return series;
        }

        // AreaSeries VelocityArea
        public static AreaSeries NewVelocityAreaSeries(bool effective, int index, bool active)
        {
            OxyColor color = active ? ProfilerPlotConstants.COLORS_VELOCITY[index % ProfilerPlotConstants.COLORS_VELOCITY.Length] : ProfilerPlotConstants.COLOR_VELOCITY_INACTIVE;
            OxyColor fill = OxyColor.FromAColor(ProfilerPlotConstants.OPACITY_AREA, color);
            // Effective areas use alpha 64 instead of 32, so they appear twice as opaque as plain
            // areas with the same index.
            if (effective)
            {
                fill = OxyColor.FromAColor(ProfilerPlotConstants.OPACITY_AREAEFFECTIVE, color);
            }

            AreaSeries series = new AreaSeries();

            series.IsVisible = true;

            series.CanTrackerInterpolatePoints = false;

            series.LineStyle = LineStyle.None;
            series.Color = OxyColors.Transparent;
            series.Color2 = OxyColors.Transparent;
            series.StrokeThickness = 2;

            series.MarkerType = MarkerType.None;
            series.Fill = fill;

            return series;
        }

        /// <summary>
        /// Uses one fixed light yellow at alpha 64, independent of any index or active state.
        /// </summary>
        public static AreaSeries NewVelocityStackAreaSeries()
        {
            OxyColor color = ProfilerPlotConstants.COLOR_VELOCITY_UNICOLOR_STACK;
            OxyColor fill = OxyColor.FromAColor(ProfilerPlotConstants.OPACITY_AREA_STACK, color);

            AreaSeries series = new AreaSeries();

            series.IsVisible = true;

            series.CanTrackerInterpolatePoints = false;

            series.LineStyle = LineStyle.None;
            series.Color = OxyColors.Transparent;
            series.Color2 = OxyColors.Transparent;
            series.StrokeThickness = 2;

            series.MarkerType = MarkerType.None;
            series.Fill = fill;

            return series;
        }

        /// <summary>
        /// Same construction as the stack area, but in the unicolor gold, also at alpha 64.
        /// </summary>
        public static AreaSeries NewVelocityCombinedAreaSeries()
        {
            OxyColor color = ProfilerPlotConstants.COLOR_VELOCITY_UNICOLOR_COMBINED;
            OxyColor fill = OxyColor.FromAColor(ProfilerPlotConstants.OPACITY_AREA_COMBINED, color);

            AreaSeries series = new AreaSeries();

            series.IsVisible = true;

            series.CanTrackerInterpolatePoints = false;

            series.LineStyle = LineStyle.None;
            series.Color = OxyColors.Transparent;
            series.Color2 = OxyColors.Transparent;
            series.StrokeThickness = 2;

            series.MarkerType = MarkerType.None;
            series.Fill = fill;

            return series;
        }

        // LineSeries RadarLine
        public static LineSeries NewRadarLineSeries()
        {
            LineSeries series = new LineSeries();

            series.IsVisible = true;

            series.CanTrackerInterpolatePoints = false;

            series.LineStyle = LineStyle.Solid;
            series.Color = ProfilePlotConstants.COLORRADARLINE;
            series.StrokeThickness = 1;

            series.MarkerType = MarkerType.None;

            return series;
        }

        // PolygonAnnotation
        public static PolygonAnnotation NewProfileAreaAnnotation()
        {
            // Reuses ProfilePlotHelper's discharge area annotation instead of defining a separate
            // style.
            return ProfilePlotHelper.NewDischargeAreaAnnotation();
        }

        // PolygonAnnotation
        public static PolygonAnnotation NewSectionAreaAnnotation()
        {
            // The polygon has no points until the caller adds them; the BelowAxes layer draws it
            // under the axes and series.
            PolygonAnnotation annotation = new PolygonAnnotation
            {
                LineStyle = LineStyle.Solid,
                Stroke = ProfilePlotConstants.COLORDISCHARGELINE,
                StrokeThickness = 1,
                Fill = ProfilerPlotConstants.COLORPROFILESECTIONAREA,
                Layer = AnnotationLayer.BelowAxes,
            };

            return annotation;
        }

        // LineAnnotation
        public static LineAnnotation NewRadarAnnotation()
        {
            // Only the orientation and style are set here; the X position stays at its default
            // until the caller sets it.
            LineAnnotation annotation = new LineAnnotation
            {
                Type = LineAnnotationType.Vertical,
                LineStyle = LineStyle.Solid,
                Color = ProfilePlotConstants.COLORRADARLINE,
                StrokeThickness = 1,
            };

            return annotation;
        }

        // PointAnnotation
        public static PointAnnotation NewRadarDeviceAnnotation(bool center)
        {
            double size = 1.0;
            ScreenPoint[] custom;
            if (center)
            {
                custom = new ScreenPoint[] {
                    new ScreenPoint(-size, -size),
                    new ScreenPoint(size, -size),
                    new ScreenPoint(size, size),
                    new ScreenPoint(-size, size)
                };
            }
            else
            {
                custom = new ScreenPoint[] {
                    new ScreenPoint(-size, -size),
                    new ScreenPoint(size, -size),
                    new ScreenPoint(size, size),
                    new ScreenPoint(-size, size)
                };
            }

            // The custom outline is a square with corners at plus and minus 1, which OxyPlot
            // scales by Size 3; it has a white fill and a radar-colored stroke.
            PointAnnotation annotation = new PointAnnotation
            {
                Shape = MarkerType.Custom,
                CustomOutline = custom,
                Fill = OxyColors.White,
                StrokeThickness = 1,
                Stroke = ProfilePlotConstants.COLORRADARLINE,
                Size = 3.0,
                TextVerticalAlignment = OxyPlot.VerticalAlignment.Top,
            };

            return annotation;
        }

        public static LinearAxis NewHorizontalAxis()
        {
            LinearAxis axis = new LinearAxis();

            axis.Title = "";
            axis.Position = AxisPosition.Bottom;
            axis.MajorGridlineStyle = LineStyle.None;
            axis.MinorGridlineStyle = LineStyle.None;
            // Major and minor gridlines are off, so only the extra gridlines the caller lists in
            // ExtraGridlines appear, dashed and in the major gridline color.
            axis.ExtraGridlineStyle = LineStyle.Dash;
            // A MinorTickSize of 0 hides minor ticks, and an IntervalLength of 100 asks OxyPlot
            // for major ticks about 100 screen units apart.
            axis.MinorTickSize = 0;
            axis.IntervalLength = 100;
            axis.StartPosition = 0;
            axis.EndPosition = 1;
            axis.ExtraGridlineColor = axis.MajorGridlineColor;

            return axis;
        }

        public static LinearAxis NewVerticalAxis()
        {
            LinearAxis axis = new LinearAxis();

            axis.Title = "";
            axis.Position = AxisPosition.Left;
            axis.MajorGridlineStyle = LineStyle.Solid;
            axis.MinorGridlineStyle = LineStyle.Dot;
            axis.StartPosition = 0;
            // Ending at 0.99 instead of 1 leaves a small margin above the axis.
            axis.EndPosition = 0.99;

            return axis;
        }

        // Unit
        public static string UnitDistance(ProfileModel profile)
        {
            return profile.UnitDistanceLabel;
        }
        public static string UnitVelocity(ProfileModel profile)
        {
            return profile.UnitVelocityLabel;
        }

        /// <summary>
        /// Builds the .NET custom format "0." followed by one "#" per decimal place of the
        /// profile's distance unit. For example, 3 places give "0.###", which shows up to three
        /// decimals and drops trailing zeros.
        /// </summary>
        public static string DistanceFormat(ProfileModel profile)
        {
            string format = "0.";
            for (int i = 0; i < UnitDistanceList.Instance.DecimalPlacesOfType(profile.UnitDistance); i++)
                format += "#";
            return format;
        }
        internal static string VelocityFormat()
        {
            // Same pattern as DistanceFormat, but the decimal places come from the velocity unit
            // list rather than from the profile.
            string format = "0.";
            for (int i = 0; i < UnitVelocityList.Instance.DecimalPlaces; i++)
                format += "#";
            return format;
        }

        public static string ProfileTrackerFormatString(ProfileModel profile)
        {
            string unit_length = UnitDistance(profile);
            string format_length = DistanceFormat(profile);

            // OxyPlot fills {2} with the X value and {4} with the Y value, so the vertical value
            // is labeled as the Z position and the horizontal value as the position, both in the
            // distance unit.
            return LanguageMng.Instance.GetString("ProfileItemZPos") + ": {4:" + format_length + "} " + unit_length + " " + Environment.NewLine +
                LanguageMng.Instance.GetString("ProfileItemPosition") + ": {2:" + format_length + "} " + unit_length + " ";
        }

        public static string VelocityTrackerFormatString(ProfileModel profile)
        {
            // {3} and {1} take the Y and X axis titles and {4} and {2} their values, so the
            // velocity is labeled by the vertical axis title and the distance by the horizontal
            // one.
            return "{3}: {4:" + VelocityFormat() + "} " + UnitVelocity(profile) + " " + Environment.NewLine +
                "{1}: {2:" + DistanceFormat(profile) + "} " + UnitDistance(profile) + " ";
        }

        public static string ProfilerWaterLevelTrackerFormatString(ProfileModel profile)
        {
            // Shows only the Y value {4}, labeled as the water level and formatted in the distance
            // unit.
            return LanguageMng.Instance.GetString("ParamWaterLevel") + ": {4:" + DistanceFormat(profile) + "} " + UnitDistance(profile) + " ";
        }

        public static string RadarTrackerFormatString(ProfileModel profile)
        {
            string unit_length = UnitDistance(profile);
            string format_length = DistanceFormat(profile);

            // Shows only the X value {2}, labeled as the position.
            return LanguageMng.Instance.GetString("ProfileItemPosition") + ": {2:" + format_length + "} " + unit_length + " ";
        }

        public static double ConvertDistance(ProfileModel profile, double value)
        {
            // Maps a base-unit value into the profile's selected distance unit as a double.
            return UnitDistanceList.Instance.ValueFromBaseAsFloat(value, profile.UnitDistance);
        }

        public static double ConvertHeight(ProfileModel profile, double value)
        {
            // The profile's height conversion runs on the base value first, and the unit
            // conversion is applied to its result.
            value = ProfileConverterHelper.ProfileHeightConvert(profile, value);
            return ConvertDistance(profile, value);
        }

        public static double ConvertWidth(ProfileModel profile, double value)
        {
            // Same two steps as ConvertHeight, using the profile's width conversion.
            value = ProfileConverterHelper.ProfileWidthConvert(profile, value);
            return ConvertDistance(profile, value);
        }

        public static double ConvertVelocity(double value)
        {
            // No profile is involved; the unit list's own velocity unit decides the result, which
            // matches VelocityFormat.
            return UnitVelocityList.Instance.ValueFromBaseAsFloat(value);
        }
    }
}

/*
 * Builds the OxyPlot series and annotations used to draw a profile, formats tracker tooltips and
 * axis labels, and converts values between model units and the units shown on the plot. Each
 * factory method returns a new, preconfigured object coloured from ProfilePlotConstants, and the
 * caller adds the points. Tracker strings use OxyPlot's placeholders, where {2} is the X value and
 * {4} the Y value, so horizontal position sits on X and height on Y. The conversion pairs mirror
 * each other: each ConvertBack applies its Convert's steps in reverse order.
 */
using Commander.Core.Base.Helpers.Unit;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Series;
using System;
using Commander.Core.Lng;
using Commander.Core.Profile.Models;

namespace Commander.Core.Profile.Helper.Plot
{
    public static class ProfilePlotHelper
    {
        /// <summary>
        /// Creates the red profile outline. CanTrackerInterpolatePoints is false, so the tracker
        /// snaps to real points. The format string is built once here and reflects the distance
        /// unit in force at this call.
        /// </summary>
        public static LineSeries NewProfileLineSeries(ProfileModel profile)
        {
            LineSeries lineSeries = new LineSeries()
            {
                IsVisible = true,
                CanTrackerInterpolatePoints = false,
                LineStyle = LineStyle.Solid,
                Color = Constants.ProfilePlotConstants.COLORPROFILELINE,
                StrokeThickness = 2,
                MarkerType = MarkerType.None,
                MarkerFill = Constants.ProfilePlotConstants.COLORPROFILELINE,
                MarkerSize = 2,
                TrackerFormatString = ProfileTrackerFormatString(profile)
            };
            return lineSeries;
        }

        /// <summary>
        /// Draws only hollow black circles, with no line and a transparent fill, to mark selected
        /// points. It sets no tracker format, so OxyPlot's default applies.
        /// </summary>
        internal static LineSeries NewProfileSelectedPointSeries()
        {
            LineSeries ProfileSelectedSeries = new LineSeries()
            {
                IsVisible = true,
                CanTrackerInterpolatePoints = false,
                LineStyle = LineStyle.None,
                MarkerType = MarkerType.Circle,
                MarkerStroke = Constants.ProfilePlotConstants.COLORPROFILESELECTEDPOINTLINE,
                MarkerStrokeThickness = 1,
                MarkerFill = OxyColors.Transparent
            };
            return ProfileSelectedSeries;
        }

        /// <summary>
        /// Uses the same styling as the profile line but in silver, for the baseline.
        /// </summary>
        public static LineSeries NewProfileBaseLineSeries(ProfileModel profile)
        {
            LineSeries lineSeries = new LineSeries()
            {
                IsVisible = true,
                CanTrackerInterpolatePoints = false,
                LineStyle = LineStyle.Solid,
                Color = Constants.ProfilePlotConstants.COLORPROFILEBASELINE,
                StrokeThickness = 2,
                MarkerType = MarkerType.None,
                MarkerFill = Constants.ProfilePlotConstants.COLORPROFILEBASELINE,
                MarkerSize = 2,
                TrackerFormatString = ProfileTrackerFormatString(profile)
            };
            return lineSeries;
        }

        /// <summary>
        /// Reuses the profile line settings and changes only visibility and colour. Marker fill,
        /// thickness and tracker therefore stay those of the red profile line. The series stays
        /// hidden until IsVisible is set to true.
        /// </summary>
        public static LineSeries NewSedimentLineSeries(ProfileModel profile)
        {
            LineSeries lineSeries = NewProfileLineSeries(profile);
            lineSeries.IsVisible = false;
            lineSeries.Color = Constants.ProfilePlotConstants.COLORSEDIMENTLINE;
            return lineSeries;
        }

        /// <summary>
        /// Shows reference values as filled black diamonds without connecting lines. Its tracker
        /// reuses the profile format, so the X value is labelled as a position in distance units.
        /// </summary>
        internal static LineSeries NewKFactorReferenceLineSeries(ProfileModel profile)
        {
            LineSeries lineSeries = new LineSeries
            {
                IsVisible = true,
                CanTrackerInterpolatePoints = false,
                LineStyle = LineStyle.None,
                MarkerType = MarkerType.Diamond,
                MarkerStroke = Constants.ProfilePlotConstants.COLORKFACTORREFERENCE,
                MarkerStrokeThickness = 1,
                MarkerFill = Constants.ProfilePlotConstants.COLORKFACTORREFERENCE,
                TrackerFormatString = ProfileTrackerFormatString(profile)
            };
            return lineSeries;
        }

        /// <summary>
        /// A thin green line with no markers and no tracker format of its own.
        /// </summary>
        public static LineSeries NewRadarLineSeries()
        {
            LineSeries lineSeries = new LineSeries()
            {
                IsVisible = true,
                CanTrackerInterpolatePoints = false,
                LineStyle = LineStyle.Solid,
                Color = Constants.ProfilePlotConstants.COLORRADARLINE,
                StrokeThickness = 1,
                MarkerType = MarkerType.None
            };
            return lineSeries;
        }

        /// <summary>
        /// A horizontal discharge level drawn above the series so the profile never hides it.
        /// Example: active true and selected false give a blue dashed line, and active false gives
        /// grey.
        /// </summary>
        public static LineAnnotation NewDischargeAnnotation(bool selected, bool active)
        {
            LineAnnotation dischargeLine = new LineAnnotation()
            {
                Type = LineAnnotationType.Horizontal,
                Layer = AnnotationLayer.AboveSeries,
                Color = active ? Constants.ProfilePlotConstants.COLORDISCHARGELINE : Constants.ProfilePlotConstants.COLORDISCHARGELINEINACTIVE,
                LineStyle = selected ? LineStyle.Solid : LineStyle.Dash,
                StrokeThickness = 1,
            };
            return dischargeLine;
        }

        /// <summary>
        /// A filled polygon with zero stroke, so only the half-transparent fill shows. It is drawn
        /// below the series so the profile line stays on top. The caller supplies the polygon
        /// points.
        /// </summary>
        public static PolygonAnnotation NewDischargeAreaAnnotation()
        {
            PolygonAnnotation dischargeArea = new PolygonAnnotation()
            {
                LineStyle = LineStyle.Solid,
                StrokeThickness = 0,
                Fill = Constants.ProfilePlotConstants.COLORDISCHARGEAREA,
                Layer = AnnotationLayer.BelowSeries
            };
            return dischargeArea;
        }

        /// <summary>
        /// Same as the discharge area, but with the half-transparent khaki sediment fill.
        /// </summary>
        public static PolygonAnnotation NewSedimentAreaAnnotation()
        {
            PolygonAnnotation sedimentArea = new PolygonAnnotation()
            {
                LineStyle = LineStyle.Solid,
                StrokeThickness = 0,
                Fill = Constants.ProfilePlotConstants.COLORSEDIMENTAREA,
                Layer = AnnotationLayer.BelowSeries
            };
            return sedimentArea;
        }

        /// <summary>
        /// A vertical green line that the caller positions.
        /// </summary>
        public static LineAnnotation NewRadarAnnotation()
        {
            LineAnnotation radarBottom = new LineAnnotation()
            {
                Type = LineAnnotationType.Vertical,
                LineStyle = LineStyle.Solid,
                Color = Constants.ProfilePlotConstants.COLORRADARLINE,
                StrokeThickness = 1.2f,
            };
            return radarBottom;
        }

        /// <summary>
        /// Marks the radar device with a small white square outlined in green. The custom outline
        /// has corners at plus and minus 1, which OxyPlot scales by Size 3. Any text is aligned by
        /// its top edge.
        /// </summary>
        public static PointAnnotation NewRadarDeviceAnnotation()
        {
            double a = 1;
            ScreenPoint[] Outline = new ScreenPoint[4]
            {
                new ScreenPoint(-a, -a),
                new ScreenPoint(+a, -a),
                new ScreenPoint(+a, +a),
                new ScreenPoint(-a, +a),
            };

            PointAnnotation radarDevice = new PointAnnotation()
            {
                Shape = MarkerType.Custom,
                CustomOutline = Outline,
                Size = 3,
                Fill = OxyColors.White,
                StrokeThickness = 1,
                Stroke = Constants.ProfilePlotConstants.COLORRADARLINE,
                TextVerticalAlignment = VerticalAlignment.Top
            };
            return radarDevice;
        }

        /// <summary>
        /// A red diamond without stroke, in the profile line colour.
        /// </summary>
        public static PointAnnotation NewDischargePointAnnotation()
        {
            PointAnnotation dischargePoint = new PointAnnotation()
            {
                Shape = MarkerType.Diamond,
                Size = 3,
                Fill = Constants.ProfilePlotConstants.COLORPROFILELINE,
                StrokeThickness = 0
            };
            return dischargePoint;
        }

        /// <summary>
        /// Labels the secondary vertical axis in unconverted heights. The axis value goes from
        /// display to base units, passes through the inverse height conversion, and then returns to
        /// display units before formatting.
        /// </summary>
        public static string VerticalAxis2LabelFormatter(ProfileModel profile, double value)
        {
            value = UnitDistanceList.Instance.ValueToBaseAsFloat(value, profile.UnitDistance);
            value = Converter.ProfileConverterHelper.ProfileHeightConvertBack(profile, value);
            value = UnitDistanceList.Instance.ValueFromBaseAsFloat(value, profile.UnitDistance);
            return Melvato.Core.Common.Helpers.Values.ValueHelper.FloatToString(value, 8, true);
        }

        public static string UnitDistance(ProfileModel profile)
        {
            return profile.UnitDistanceLabel;
        }

        internal static string UnitArea(ProfileModel profile)
        {
            return profile.UnitAreaLabel;
        }

        /// <summary>
        /// Builds a .NET custom numeric format with one optional digit per decimal place of the
        /// distance unit. For example, 3 places gives "0.###", so 1.5 prints as 1.5 and 1.23456 as
        /// 1.235.
        /// </summary>
        public static string DistanceFormat(ProfileModel profile)
        {
            string DistanceFormatStr = "0.";
            for (int i = 0; i < UnitDistanceList.Instance.DecimalPlacesOfType(profile.UnitDistance); i++) DistanceFormatStr += "#";
            return DistanceFormatStr;
        }

        /// <summary>
        /// Works like DistanceFormat, but the digit count comes from UnitAreaList and does not
        /// depend on the profile.
        /// </summary>
        internal static string AreaFormat()
        {
            string DistanceFormatStr = "0.";
            for (int i = 0; i < UnitAreaList.Instance.DecimalPlaces; i++) DistanceFormatStr += "#";
            return DistanceFormatStr;
        }

        /// <summary>
        /// Produces a two-line tooltip: height from the Y value {4} and position from the X value
        /// {2}, each followed by the distance unit label. The labels come from LanguageMng, so the
        /// string uses the language current at the time of the call.
        /// </summary>
        public static string ProfileTrackerFormatString(ProfileModel profile)
        {
            string UnitDistanceStr = UnitDistance(profile);
            string DistanceFormatStr = DistanceFormat(profile);
            return LanguageMng.Instance.GetString("ProfileItemZPos") +
                ": {4:" + DistanceFormatStr + "} " + UnitDistanceStr + " " +
                Environment.NewLine + LanguageMng.Instance.GetString("ProfileItemPosition") +
                ": {2:" + DistanceFormatStr + "} " + UnitDistanceStr + " ";
        }

        /// <summary>
        /// Picks the tooltip for the k-factor panel, whose X value {2} carries the shown quantity.
        /// AreaRedMode overrides displaymode and shows X as an area. Otherwise, Area mode shows an
        /// area, while KFactor and any other mode show X as a percent with up to two decimals. When
        /// kfactorshow is false, those modes show only the height.
        /// </summary>
        internal static string KFactorTrackerFormatString(ProfileModel profile, Constants.KFactorDisplayModes displaymode, bool kfactorshow)
        {
            if (profile.AreaRedMode)
            {
                return LanguageMng.Instance.GetString("ProfileItemZPos") +
                       ": {4:" + DistanceFormat(profile) + "} " + UnitDistance(profile) + " " +
                       Environment.NewLine + LanguageMng.Instance.GetString("ParamAreaRed") +
                       ": {2:" + AreaFormat() + "} " + UnitArea(profile) + " ";
            }
            else
            {
                switch (displaymode)
                {
                    case Constants.KFactorDisplayModes.KFactor:
                        if (kfactorshow)
                        {
                            return LanguageMng.Instance.GetString("ProfileItemZPos") +
                                ": {4:" + DistanceFormat(profile) + "} " + UnitDistance(profile) + " " +
                                Environment.NewLine + LanguageMng.Instance.GetString("ParamKFactor") +
                                ": {2:0.##} " + LanguageMng.Instance.GetString("UnitPercent_Percent") + " ";
                        }
                        else
                        {
                            return LanguageMng.Instance.GetString("ProfileItemZPos") +
                                ": {4:" + DistanceFormat(profile) + "} " + UnitDistance(profile);
                        }
                    case Constants.KFactorDisplayModes.Area:
                        return LanguageMng.Instance.GetString("ProfileItemZPos") +
                            ": {4:" + DistanceFormat(profile) + "} " + UnitDistance(profile) + " " +
                            Environment.NewLine + LanguageMng.Instance.GetString("ParamArea") +
                            ": {2:" + AreaFormat() + "} " + UnitArea(profile) + " ";
                    default:
                        if (kfactorshow)
                        {
                            return LanguageMng.Instance.GetString("ProfileItemZPos") +
                                ": {4:" + DistanceFormat(profile) + "} " + UnitDistance(profile) + " " +
                                Environment.NewLine + LanguageMng.Instance.GetString("ParamKFactor") +
                                ": {2:0.##} " + LanguageMng.Instance.GetString("UnitPercent_Percent") + " ";
                        }
                        else
                        {
                            return LanguageMng.Instance.GetString("ProfileItemZPos") +
                                ": {4:" + DistanceFormat(profile) + "} " + UnitDistance(profile);
                        }
                }
            }
        }

        /// <summary>
        /// Shows only the X value, labelled as the radar position.
        /// </summary>
        public static string RadarTrackerFormatString(ProfileModel profile)
        {
            string UnitDistanceStr = UnitDistance(profile);
            string DistanceFormatStr = DistanceFormat(profile);
            return LanguageMng.Instance.GetString("ProfileParamRadarPosition") +
                ": {2:" + DistanceFormatStr + "} " + UnitDistanceStr + " ";
        }

        /// <summary>
        /// Converts a base-unit distance to the profile's display unit; ConvertBackDistance is its
        /// inverse.
        /// </summary>
        public static double ConvertDistance(ProfileModel profile, double value)
        {
            return UnitDistanceList.Instance.ValueFromBaseAsFloat(value, profile.UnitDistance);
        }
        
        internal static double ConvertBackDistance(ProfileModel profile, double value)
        {
            return UnitDistanceList.Instance.ValueToBaseAsFloat(value, profile.UnitDistance);
        }

        /// <summary>
        /// Applies the height conversion in base units first and the unit change second.
        /// ConvertBackHeight undoes the unit first and the height conversion second, so a round
        /// trip returns the input provided the two ProfileConverterHelper calls invert each other.
        /// </summary>
        public static double ConvertHeight(ProfileModel profile, double value)
        {
            value = Converter.ProfileConverterHelper.ProfileHeightConvert(profile, value);
            return ConvertDistance(profile, value);
        }

        internal static double ConvertBackHeight(ProfileModel profile, double value)
        {
            value = ConvertBackDistance(profile, value);
            value = Converter.ProfileConverterHelper.ProfileHeightConvertBack(profile, value);
            return value;
        }

        /// <summary>
        /// Follows the same order as ConvertHeight, using the width conversion.
        /// </summary>
        public static double ConvertWidth(ProfileModel profile, double value)
        {
            value = Converter.ProfileConverterHelper.ProfileWidthConvert(profile, value);
            return ConvertDistance(profile, value);
        }

        internal static double ConvertBackWidth(ProfileModel profile, double value)
        {
            value = ConvertBackDistance(profile, value);
            value = Converter.ProfileConverterHelper.ProfileWidthConvertBack(profile, value);
            return value;
        }

        /// <summary>
        /// Scales by 100 for display, so 0.85 becomes 85; ConvertBackKFactor turns 85 back into
        /// 0.85.
        /// </summary>
        internal static double ConvertKFactor(double value)
        {
            return value * 100;
        }

        internal static double ConvertBackKFactor(double value)
        {
            return value / 100;
        }

        /// <summary>
        /// Uses UnitAreaList's current unit rather than a unit stored on the profile, unlike the
        /// distance conversions.
        /// </summary>
        internal static double ConvertArea(double value)
        {
            return UnitAreaList.Instance.ValueFromBaseAsFloat(value);
        }

        internal static double ConvertBackArea(double value)
        {
            return UnitAreaList.Instance.ValueToBaseAsFloat(value);
        }
    }
}

/*
 * Draws a cross-section chart of a channel profile with OxyPlot, using either a measurement (with
 * its own profile) or a profile object alone. The constructor builds two axes. UpdatePlot then
 * checks that nothing is loading, resets the model, and rebuilds every layer in a fixed order:
 * profile outline, roughness, discharge areas, section lines, selected-section areas, water levels
 * and radar line. Closed shapes and point lists use separate paths. Each rebuilt layer is tracked
 * in a list so the next pass can remove it. DistortionChanged can zoom one axis so both axes show
 * the same scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.Profiler.Plot;
using Commander.Core.Database.Helper.Profiler.Plot.Constants;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Lng;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Converter;
using Commander.Core.Profile.Helper.Plot.Constants;
using Commander.Core.Profile.Helper.Profile;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.Models.Items;
using MvvmCross.ViewModels;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Database.Models.Plots.Profiler {
    /// <summary>
    /// Only Plot raises change notifications. Every other piece of state is private and is changed
    /// only through the public update methods.
    /// </summary>
    public class ProfilerSectionsPlotModel : MvxNotifyPropertyChanged
    {        
        /// <summary>
        /// Replaced by CreateNewPlot. All axes and series below are attached to whichever instance
        /// is current.
        /// </summary>
        private PlotModel _plot = new PlotModel();
        /// <summary>
        /// The profile outline series lives across updates. UpdateModel creates it only while it is
        /// null. Roughness, area and radar layers read its Points, so it must be filled before
        /// them.
        /// </summary>
        private LineSeries _profilelineseries;

        /// <summary>
        /// Area series added by the last area pass. They are kept here so the next pass can take
        /// exactly these out of Plot.Series.
        /// </summary>
        private readonly List<AreaSeries> _profilearealist = new List<AreaSeries>();

        /// <summary>
        /// Polygon annotations for the selected section. They are tracked for removal the same way
        /// as the area series.
        /// </summary>
        private readonly List<PolygonAnnotation> _profilesectionarealist = new List<PolygonAnnotation>();

        /// <summary>
        /// Section boundary lines added by the sections passes and inserted from _seriesindex
        /// onward.
        /// </summary>
        private readonly List<LineSeries> _profilesectionserieslist = new List<LineSeries>();

        private LineSeries _roughnesslineseries;

        /// <summary>
        /// Vertical radar lines for each section. They are cleared and rebuilt together with the
        /// section boundary lines.
        /// </summary>
        private readonly List<LineSeries> _radarlineserieslist = new List<LineSeries>();

        /// <summary>
        /// Radar line of the selected section. It is nulled whenever there is no section or fewer
        /// than two radar points, so the next pass creates a new one.
        /// </summary>
        private LineSeries _profileradarline;
        /// <summary>
        /// Marker placed at the start of the radar line. It is created, positioned and discarded
        /// together with _profileradarline.
        /// </summary>
        private PointAnnotation _profileradardeviceannotation;

        private readonly List<LineSeries> _waterlevellineserieslist = new List<LineSeries>();

        /// <summary>
        /// Set only by the measurement constructor. When it is set, Passage, Profile and the
        /// loading checks read through it first.
        /// </summary>
        private readonly ProfilerMeasurementObject _measurement;
        private readonly ProfilerProfileObject _profile;

        /// <summary>
        /// Index at which water-level and section lines are inserted. After UpdateModel, index 0
        /// holds the profile outline and index 1 holds the roughness line. Inserting at 1 places
        /// these layers between the two.
        /// </summary>
        private readonly int _seriesindex = 1;

        /// <summary>
        /// Stays empty until UpdateAxes runs. UpdateModel calls UpdateAxes before any series reads
        /// this value.
        /// </summary>
        private string _profiletrackerformatstring = "";
        private string _waterleveltrackerformatstring = "";

        private readonly LanguageMng LngMng = LanguageMng.Instance;

        private readonly ConfigObject Config = ConfigObject.Instance;

        public PlotModel Plot
        {
            get { return _plot; }

            // Raising PropertyChanged lets a bound view pick up a model created by CreateNewPlot.
            set {
                _plot = value;
                RaisePropertyChanged(() => Plot);
            }
        }

        private LinearAxis HorizontalAxis { get; set; }

        private LinearAxis VerticalAxisProfile { get; set; }

        /// <summary>
        /// The measurement's selected passage wins over the profile's. With neither object set, the
        /// result is null, and the passes that need a passage skip their work.
        /// </summary>
        private ProfilerPassageObject Passage {
            get {
                if (_measurement != null) {
                    return _measurement.PassagesList.SelectedItem;
                } else if (_profile != null) {
                    return _profile.PassagesList.SelectedItem;
                }
                return null;
            }
        }

        /// <summary>
        /// The selected section of the current passage, or null if there is no passage.
        /// UpdateRadarProfile removes its radar layer when this is null.
        /// </summary>
        private ProfilerSectionObject Section {
            get {
                if (Passage != null) {
                    return Passage.SectionsList.SelectedItem;
                }
                return null;
            }
        }

        /// <summary>
        /// For a measurement, the profile model sits one level deeper
        /// (measurement.Profile.Profile). Most members dereference this without a null check, so
        /// one of the two objects must be set.
        /// </summary>
        private ProfileModel Profile {
            get {
                if (_measurement != null) {
                    return _measurement.Profile.Profile;
                } else if (_profile != null) {
                    return _profile.Profile;
                }

                return null;
            }
        }

        /// <summary>
        /// The measurement constructor also stores the measurement's profile object. Because both
        /// fields are set, the measurement branch of each property is the one taken.
        /// </summary>
        public ProfilerSectionsPlotModel(ProfilerMeasurementObject measurement)
        {
            _measurement = measurement;
            _profile = _measurement.Profile;

            InitModel();
        }

        public ProfilerSectionsPlotModel(ProfilerProfileObject profile)
        {
            _measurement = null;
            _profile = profile;

            InitModel();
        }

        /// <summary>
        /// Builds a fresh PlotModel with new axes. The held series and radar objects are nulled
        /// after InitModel and before UpdateModel, so UpdateModel creates new instances for the new
        /// model instead of reusing the old ones. UpdatePlot then repeats UpdateModel and draws the
        /// data if nothing is loading.
        /// </summary>
        public void CreateNewPlot()
        {
            Plot = new PlotModel();

            InitModel();

            _profilelineseries = null;
            _roughnesslineseries = null;
            _profileradarline = null;
            _profileradardeviceannotation = null;

            UpdateModel();
            UpdatePlot();
        }

        /// <summary>
        /// Empties every layer and hides both persistent line series through UpdateModel. It does
        /// not check the loading flags. InvalidatePlot then either rescales to the data or zooms to
        /// the default ranges.
        /// </summary>
        public void Clear()
        {
            UpdateModel();
            InvalidatePlot();
        }

        /// <summary>
        /// Must run before UpdateModel, because UpdateModel sets font size, title and unit on these
        /// axes. The vertical start and end set here are overwritten by UpdateAxes to 0.0 and 0.99.
        /// </summary>
        private void InitModel()
        {
            Plot.IsLegendVisible = false;

            HorizontalAxis = ProfilerPlotHelper.NewHorizontalAxis();
            // Every series and annotation binds to the axes through these two keys. A changed key
            // must match in ProfilerPlotConstants.
            HorizontalAxis.Key = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
            Plot.Axes.Add(HorizontalAxis);

            VerticalAxisProfile = ProfilerPlotHelper.NewVerticalAxis();
            VerticalAxisProfile.StartPosition = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_START;
            VerticalAxisProfile.EndPosition = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_END;
            VerticalAxisProfile.Key = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
            Plot.Axes.Add(VerticalAxisProfile);

        }

        /// <summary>
        /// Resets the plot to a base state. Series and annotations are emptied, the tracking lists
        /// are forgotten, and the outline and roughness series are re-added hidden at indices 0 and
        /// 1. The layer passes then fill in data and make series visible.
        /// </summary>
        private void UpdateModel()
        {
            _waterleveltrackerformatstring = ProfilerPlotHelper.ProfilerWaterLevelTrackerFormatString(Profile);

            HorizontalAxis.FontSize = Config.FontSize;
            VerticalAxisProfile.FontSize = Config.FontSize;
            
            UpdateAxes();
            
            // A margin of NaN makes OxyPlot calculate each margin from the axis labels instead of
            // using a fixed thickness.
            Plot.PlotMargins = new OxyThickness(double.NaN);

            // Clearing the series also detaches the radar line. Because _profileradarline is not
            // nulled here, UpdateRadarProfile finds it missing from Plot.Series and inserts it
            // again.
            Plot.Series.Clear();
            
            // The area, section and water-level series were already removed by Series.Clear, so
            // the lists only need to be emptied.
            _profilearealist.Clear();

            _profilesectionarealist.Clear();
            _profilesectionserieslist.Clear();

            _waterlevellineserieslist.Clear();

            _radarlineserieslist.Clear();
            
            // The outline series is created once per plot and reused. Only its points, tracker
            // text and visibility change from pass to pass.
            if (_profilelineseries == null)
            {
                _profilelineseries = ProfilerPlotHelper.NewProfileLineSeries(Profile);
                _profilelineseries.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                _profilelineseries.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
            }
            _profilelineseries.TrackerFormatString = _profiletrackerformatstring;
            // The series stays hidden until a points or shapes pass gives it at least one point.
            _profilelineseries.IsVisible = false;
            Plot.Series.Add(_profilelineseries);
            
            if (_roughnesslineseries == null)
            {
                _roughnesslineseries = ProfilerPlotHelper.NewProfileLineSeries(Profile);
                _roughnesslineseries.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                _roughnesslineseries.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                _roughnesslineseries.StrokeThickness = _roughnesslineseries.StrokeThickness * 1.1;
                _roughnesslineseries.Color = ProfilePlotConstants.COLORROUGHNESSLINE;
            }
            _roughnesslineseries.TrackerFormatString = _profiletrackerformatstring;
            _roughnesslineseries.IsVisible = false;
            Plot.Series.Add(_roughnesslineseries);

            // This also drops the section annotations and the radar marker. Their passes re-add
            // them, the marker through a Contains check.
            Plot.Annotations.Clear();

            // Undoes any user zoom or pan so the next render takes its ranges from the new data.
            Plot.ResetAllAxes();
        }

        /// <summary>
        /// With profile items, both axes are reset so their range follows the data, the series data
        /// is refreshed, and DistortionChanged can then even out the scale. With no items, the axes
        /// are zoomed to the default ranges and the render reuses the current data.
        /// </summary>
        public void InvalidatePlot()
        {
            if (Profile.ProfileList.ProfileItems.Count > 0)
            {
                HorizontalAxis.Reset();
                VerticalAxisProfile.Reset();
                Plot.InvalidatePlot(true);
                DistortionChanged();
            }
            else
            {
                HorizontalAxis.Zoom(ProfilerPlotConstants.PROFILER_HORIZONTAL_DEFAULT_MINIMUM, ProfilerPlotConstants.PROFILER_HORIZONTAL_DEFAULT_MAXIMUM);
                VerticalAxisProfile.Zoom(ProfilerPlotConstants.PROFILER_VERTICAL_DEFAULT_MINIMUM, ProfilerPlotConstants.PROFILER_VERTICAL_DEFAULT_MAXIMUM);
                Plot.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Nothing is drawn while the measurement or its profile is loading, which keeps
        /// half-loaded data off the chart. If the item type is neither a shape type nor Point, only
        /// UpdateModel runs, leaving an empty chart.
        /// </summary>
        public void UpdatePlot()
        {
            var DoUpdate = false;
            if (_measurement != null)
            {
                DoUpdate = !_measurement.Loading && !Profile.Loading;
            }
            else if (_profile != null)
            {
                DoUpdate = !Profile.Loading;
            }

            if (DoUpdate)
            {
                UpdateModel();
                // Circle, segment, rectangle and trapeze profiles are computed as closed shapes;
                // Point profiles are computed from their point list. Both chains keep the same
                // order, because roughness, area and radar use the outline points filled first.
                switch (Profile.ItemType)
                {
                    case ProfileItemTypes.Circle:
                    case ProfileItemTypes.CircleSegment:
                    case ProfileItemTypes.Rectangle:
                    case ProfileItemTypes.Trapeze:
                        UpdateProfileShapes();
                        UpdateRoughness();
                        UpdateAreaShapes();
                        UpdateSectionsShapes();
                        UpdateSectionShapes();
                        UpdateWaterLevel();
                        // Passing false skips the radar pass's own invalidate, since the full
                        // invalidate below covers every layer at once.
                        UpdateRadarProfile(false);
                        break;
                    case ProfileItemTypes.Point:
                        UpdateProfilePoints();
                        UpdateRoughness();
                        UpdateAreaPoints();
                        UpdateSectionsPoints();
                        UpdateSectionPoints();
                        UpdateWaterLevel();
                        UpdateRadarProfile(false);
                        break;
                }
                // Passing true makes OxyPlot re-read the series points that were just replaced.
                Plot.InvalidatePlot(true);
                DistortionChanged();
            }

        }

        /// <summary>
        /// Replaces the outline points with those computed from the point list. The series is shown
        /// only if at least one point came back.
        /// </summary>
        private void UpdateProfilePoints()
        {
            _profilelineseries.Points.Clear();
            _profilelineseries.Points.AddRange(ProfilerPlotCalculations.ProfilePoints(Profile));
            _profilelineseries.IsVisible = _profilelineseries.Points.Count > 0;
        }

        private void UpdateProfileShapes()
        {
            _profilelineseries.Points.Clear();
            _profilelineseries.Points.AddRange(ProfilerPlotCalculations.ProfileShapes(Profile));
            _profilelineseries.IsVisible = _profilelineseries.Points.Count > 0;
        }

        /// <summary>
        /// Recomputes the roughness line along the current outline points. With zero or one
        /// roughness item, the line is left empty and hidden.
        /// </summary>
        private void UpdateRoughness()
        {
            _roughnesslineseries.Points.Clear();
            if (Profile.RoughnessList.RoughnessItems.Count > 1)
            {
                _roughnesslineseries.Points.AddRange(ProfilerPlotCalculations.ProfileRoughness(Profile, _profilelineseries));
            }
            _roughnesslineseries.IsVisible = _roughnesslineseries.Points.Count > 0;
        }

        /// <summary>
        /// Removes the previous area series, then adds one filled series for each point list.
        /// Per-passage areas come first; if there are none, the profile's calculation-item area is
        /// used as a single fallback list.
        /// </summary>
        private void UpdateAreaPoints()
        {
            foreach (var AreaItem in _profilearealist)
            {
                if (Plot.Series.Contains(AreaItem))
                {
                    Plot.Series.Remove(AreaItem);
                }
            }
            _profilearealist.Clear();

            var PointsListMulti = ProfilerPlotCalculations.ProfileAreaPointsMulti(Profile, Passage);
            if (PointsListMulti.Count == 0)
            {
                var PointsList = ProfilerPlotCalculations.ProfileAreaPointsCalculationItem(Profile);
                if (PointsList.Count > 0)
                {
                    PointsListMulti.Add(PointsList);
                }
            }
            foreach (var PointsList in PointsListMulti)
            {
                if (PointsList.Count > 0)
                {
                    var ProfileSectionsArea = ProfilerPlotHelper.NewDischargeAreaSeries();
                    ProfileSectionsArea.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    ProfileSectionsArea.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    ProfileSectionsArea.TrackerFormatString = _profiletrackerformatstring;

                    // Points follow the full boundary, while Points2 holds only its first and last
                    // point. The fill therefore closes against the straight chord between the
                    // ends. For a five-point list, Points gets all five and Points2 gets points 0
                    // and 4. A one-point list puts that single point in both.
                    for (int i = 0; i < PointsList.Count; i++)
                    {
                        ProfileSectionsArea.Points.Add(PointsList[i]);
                        if (i == 0)
                        {
                            ProfileSectionsArea.Points2.Add(PointsList[i]);
                        }
                        else if (i == PointsList.Count - 1)
                        {
                            ProfileSectionsArea.Points2.Add(PointsList[i]);
                        }
                    }

                    _profilearealist.Add(ProfileSectionsArea);
                    Plot.Series.Add(ProfileSectionsArea);
                }
            }
        }

        /// <summary>
        /// Same layout as UpdateAreaPoints, but the area is computed as a closed shape. The
        /// fallback area is derived from the outline series points, so UpdateProfileShapes must
        /// already have run.
        /// </summary>
        private void UpdateAreaShapes()
        {
            foreach (var AreaItem in _profilearealist)
            {
                if (Plot.Series.Contains(AreaItem))
                {
                    Plot.Series.Remove(AreaItem);
                }
            }
            _profilearealist.Clear();

            var PointsListMulti = ProfilerPlotCalculations.ProfileAreaShapesMulti(Profile, Passage);
            if (PointsListMulti.Count == 0)
            {
                // Uses the outline points already in the series rather than recomputing the shape.
                var PointsList = ProfilerPlotCalculations.ProfileAreaShapesCalculationItem(Profile, _profilelineseries.Points);
                if (PointsList.Count > 0)
                {
                    PointsListMulti.Add(PointsList);
                }
            }
            foreach (var PointsList in PointsListMulti)
            {
                if (PointsList.Count > 0)
                {
                    var ProfileSectionsArea = ProfilerPlotHelper.NewDischargeAreaSeries();
                    ProfileSectionsArea.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    ProfileSectionsArea.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    ProfileSectionsArea.TrackerFormatString = _profiletrackerformatstring;

                    for (int i = 0; i < PointsList.Count; i++)
                    {
                        ProfileSectionsArea.Points.Add(PointsList[i]);
                        if (i == 0)
                        {
                            ProfileSectionsArea.Points2.Add(PointsList[i]);
                        }
                        else if (i == PointsList.Count - 1)
                        {
                            ProfileSectionsArea.Points2.Add(PointsList[i]);
                        }
                    }

                    _profilearealist.Add(ProfileSectionsArea);
                    Plot.Series.Add(ProfileSectionsArea);
                }
            }
        }

        /// <summary>
        /// A lighter refresh for a change of section selection. Only the selected-section
        /// annotations and the radar line are rebuilt, under the same loading checks as UpdatePlot.
        /// Other layers stay as they are, and DistortionChanged is not run.
        /// </summary>
        internal void UpdateSection() {
            var DoUpdate = false;
            if (_measurement != null) {
                DoUpdate = !_measurement.Loading && !Profile.Loading;
            } else if (_profile != null) {
                DoUpdate = !Profile.Loading;
            }

            if (DoUpdate) {
                switch (Profile.ItemType) {
                    case ProfileItemTypes.Circle:
                    case ProfileItemTypes.CircleSegment:
                    case ProfileItemTypes.Rectangle:
                    case ProfileItemTypes.Trapeze:
                        UpdateSectionShapes();
                        UpdateRadarProfile(false);
                        Plot.InvalidatePlot(true);
                        break;
                    case ProfileItemTypes.Point:
                        UpdateSectionPoints();
                        UpdateRadarProfile(false);
                        Plot.InvalidatePlot(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the section boundary and radar lines for the point-list profile. Both tracked
        /// lists are emptied first. Each active section of the current passage is then walked, and
        /// new series are appended to the end of Plot.Series.
        /// </summary>
        private void UpdateSectionsPoints()
        {
            foreach (var SectionProfileLine in _profilesectionserieslist)
            {
                if (Plot.Series.Contains(SectionProfileLine))
                {
                    Plot.Series.Remove(SectionProfileLine);
                }
            }
            _profilesectionserieslist.Clear();

            foreach (var SectionRadarLine in _radarlineserieslist)
            {
                if (Plot.Series.Contains(SectionRadarLine))
                {
                    Plot.Series.Remove(SectionRadarLine);
                }
            }
            _radarlineserieslist.Clear();

            if (Passage != null)
            {
                foreach (var Section in Passage.SectionsList.SectionItems)
                {
                    if (Section.Active)
                    {
                        foreach (DischargeAreaItem DischargeArea in Section.DischargeAreas)
                        {
                            // A boundary line is drawn only when the area's first two points share
                            // the same Y. Y is mapped to the horizontal axis, so these two points
                            // give a vertical line at that position, running between their
                            // heights.
                            if ((DischargeArea.Points.Count > 1) && (ValueHelper.DoubleEqual(DischargeArea.Points[0].Y, DischargeArea.Points[1].Y)))
                            {
                                var SectionProfileLine = ProfilerPlotHelper.NewProfileSectionAreaSeries();
                                SectionProfileLine.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                                SectionProfileLine.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                                SectionProfileLine.TrackerFormatString = _profiletrackerformatstring;
                                SectionProfileLine.Points.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(Profile, DischargeArea.Points[0].Y), ProfilerPlotHelper.ConvertHeight(Profile, DischargeArea.Points[0].Z)));
                                SectionProfileLine.Points.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(Profile, DischargeArea.Points[1].Y), ProfilerPlotHelper.ConvertHeight(Profile, DischargeArea.Points[1].Z)));
                                _profilesectionserieslist.Add(SectionProfileLine);
                                Plot.Series.Add(SectionProfileLine);
                            }
                        }
                        // The radar line is drawn at the section's YPos, from the section's water
                        // level down to the radar end height. ProfileWidthConvertBack turns YPos
                        // back into a width before the radar end height is looked up.
                        if (Section.DischargeAreas.Count > 0)
                        {
                            double RadarEnd = ProfileHelper.UpdateRadarBottom(Profile, ProfileConverterHelper.ProfileWidthConvertBack(Profile, Section.YPos));
                            double RadarWaterLevel = Section.WaterLevel;
                            // NaN on either side skips the line. The comparison is multiplied by
                            // ZInversionMult so one test serves both directions of height. With a
                            // multiplier of 1 and an end of 0.2 below a water level of 1.5, the
                            // test 0.2 < 1.5 passes. A negative multiplier requires the opposite
                            // order.
                            if (!double.IsNaN(RadarEnd) && !double.IsNaN(RadarWaterLevel) && (RadarEnd * Profile.ZInversionMult < RadarWaterLevel * Profile.ZInversionMult))
                            {
                                var SectionRadarLine = ProfilerPlotHelper.NewRadarLineSeries();
                                SectionRadarLine.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                                SectionRadarLine.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                                SectionRadarLine.TrackerFormatString = _profiletrackerformatstring;
                                SectionRadarLine.Points.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(Profile, Section.YPos), ProfilerPlotHelper.ConvertHeight(Profile, RadarWaterLevel)));
                                SectionRadarLine.Points.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(Profile, Section.YPos), ProfilerPlotHelper.ConvertHeight(Profile, RadarEnd)));
                                _radarlineserieslist.Add(SectionRadarLine);
                                Plot.Series.Add(SectionRadarLine);
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// The shape counterpart of UpdateSectionsPoints. Lines come from ProfileSectionLineShapes
        /// at a given position and are inserted from _seriesindex onward, in the order produced,
        /// rather than appended.
        /// </summary>
        private void UpdateSectionsShapes()
        {
            foreach (var SectionProfileLine in _profilesectionserieslist)
            {
                if (Plot.Series.Contains(SectionProfileLine))
                {
                    Plot.Series.Remove(SectionProfileLine);
                }
            }
            _profilesectionserieslist.Clear();

            foreach (var SectionRadarLine in _radarlineserieslist)
            {
                if (Plot.Series.Contains(SectionRadarLine))
                {
                    Plot.Series.Remove(SectionRadarLine);
                }
            }
            _radarlineserieslist.Clear();

            if (Passage != null)
            {
                // Counts up with every insertion so the lines keep their order, starting right
                // after the outline series at index 0.
                int SeriesCount = _seriesindex;
                foreach (var Section in Passage.SectionsList.SectionItems)
                {
                    if (Section.Active)
                    {
                        foreach (DischargeAreaItem DischargeArea in Section.DischargeAreas)
                        {
                            if (DischargeArea.Points.Count > 1)
                            {
                                // The line is built from the section's left edge, not from the
                                // area. One line is added for each area that has more than one
                                // point.
                                var SectionProfileLineShapes = ProfilerPlotCalculations.ProfileSectionLineShapes(Profile, Section, Section.SectionLeft);
                                if (SectionProfileLineShapes.Count > 0)
                                {
                                    var SectionProfileLine = ProfilerPlotHelper.NewProfileSectionAreaSeries();
                                    SectionProfileLine.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                                    SectionProfileLine.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                                    SectionProfileLine.TrackerFormatString = _profiletrackerformatstring;
                                    SectionProfileLine.Points.AddRange(SectionProfileLineShapes);
                                    _profilesectionserieslist.Add(SectionProfileLine);
                                    Plot.Series.Insert(SeriesCount, SectionProfileLine);
                                    SeriesCount++;
                                }
                            }
                        }
                        // Only the last section of the passage, found by reference, also gets a
                        // line at its right edge, which closes the final section.
                        if (Section == Passage.SectionsList.SectionItems.Last())
                        {
                            var SectionProfileLineShapes = ProfilerPlotCalculations.ProfileSectionLineShapes(Profile, Section, Section.SectionRight);
                            if (SectionProfileLineShapes.Count > 0)
                            {

                                var SectionProfileLine = ProfilerPlotHelper.NewProfileSectionAreaSeries();
                                SectionProfileLine.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                                SectionProfileLine.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                                SectionProfileLine.TrackerFormatString = _profiletrackerformatstring;
                                SectionProfileLine.Points.AddRange(SectionProfileLineShapes);
                                _profilesectionserieslist.Add(SectionProfileLine);
                                Plot.Series.Insert(SeriesCount, SectionProfileLine);
                                SeriesCount++;
                            }
                        }
                        if (Section.DischargeAreas.Count > 0)
                        {
                            // The radar line uses the same shape calculation at the section's YPos
                            // and is tracked in the radar list.
                            var SectionRadarLineShapes = ProfilerPlotCalculations.ProfileSectionLineShapes(Profile, Section, Section.YPos);
                            if (SectionRadarLineShapes.Count > 0)
                            {
                                var SectionRadarLine = ProfilerPlotHelper.NewRadarLineSeries();
                                SectionRadarLine.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                                SectionRadarLine.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                                SectionRadarLine.TrackerFormatString = _profiletrackerformatstring;
                                SectionRadarLine.Points.AddRange(SectionRadarLineShapes);
                                _radarlineserieslist.Add(SectionRadarLine);
                                Plot.Series.Insert(SeriesCount, SectionRadarLine);
                                SeriesCount++;
                            }

                        }
                    }

                }
            }
        }

        /// <summary>
        /// Replaces the polygon annotations of the selected section, built from point-list
        /// geometry. If no section is selected, Section is null and the result depends on
        /// ProfileSectionPointsMulti.
        /// </summary>
        private void UpdateSectionPoints()
        {
            foreach (var SectionAnnotation in _profilesectionarealist)
            {
                if (Plot.Annotations.Contains(SectionAnnotation))
                {
                    Plot.Annotations.Remove(SectionAnnotation);
                }
            }
            _profilesectionarealist.Clear();

            var PointsListMulti =ProfilerPlotCalculations.ProfileSectionPointsMulti(Profile, Section);
            foreach (var PointsList in PointsListMulti)
            {
                if (PointsList.Count > 0)
                {
                    var SectionAnnotation = ProfilerPlotHelper.NewSectionAreaAnnotation();
                    SectionAnnotation.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    SectionAnnotation.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    SectionAnnotation.Points.AddRange(PointsList);
                    _profilesectionarealist.Add(SectionAnnotation);
                    Plot.Annotations.Add(SectionAnnotation);
                }
            }
        }

        /// <summary>
        /// Shape version of UpdateSectionPoints. Each non-empty point list returned for the
        /// selected section becomes one polygon annotation.
        /// </summary>
        private void UpdateSectionShapes()
        {
            foreach (var SectionAnnotation in _profilesectionarealist)
            {
                if (Plot.Annotations.Contains(SectionAnnotation))
                {
                    Plot.Annotations.Remove(SectionAnnotation);
                }
            }
            _profilesectionarealist.Clear();

            var PointsListMulti = ProfilerPlotCalculations.ProfileSectionAreasMulti(Profile, Section);
            foreach (var PointsList in PointsListMulti)
            {
                if (PointsList.Count > 0)
                {
                    var SectionAnnotation = ProfilerPlotHelper.NewSectionAreaAnnotation();
                    SectionAnnotation.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    SectionAnnotation.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    SectionAnnotation.Points.AddRange(PointsList);
                    _profilesectionarealist.Add(SectionAnnotation);
                    Plot.Annotations.Add(SectionAnnotation);
                }
            }
        }

        /// <summary>
        /// Removes the previous water-level lines and inserts one line for each non-empty list
        /// returned for the passage. Each line uses the water-level tracker text built in
        /// UpdateModel.
        /// </summary>
        private void UpdateWaterLevel()
        {
            foreach (var WaterLevelLine in _waterlevellineserieslist)
            {
                if (Plot.Series.Contains(WaterLevelLine))
                {
                    Plot.Series.Remove(WaterLevelLine);
                }
            }
            _waterlevellineserieslist.Clear();

            // Insertion restarts at _seriesindex. Because this pass runs after the sections pass,
            // water-level lines land before the section lines, just after the outline.
            var SeriesCount = _seriesindex;
            foreach (var WaterLevelLineShapes in ProfilerPlotCalculations.ProfileWaterLevel(Profile, Passage))
            {
                if (WaterLevelLineShapes.Count > 0)
                {
                    var WaterLevelLine = ProfilerPlotHelper.NewDischargeLineSeries(true, true);
                    WaterLevelLine.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    WaterLevelLine.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    WaterLevelLine.TrackerFormatString = _waterleveltrackerformatstring;
                    WaterLevelLine.Points.AddRange(WaterLevelLineShapes);
                    _waterlevellineserieslist.Add(WaterLevelLine);
                    Plot.Series.Insert(SeriesCount, WaterLevelLine);
                    SeriesCount++;
                }
            }
        }

        /// <summary>
        /// Shows a straight radar line from the first to the last computed radar point, with a
        /// device marker at its start. Without a section, or with fewer than two points, the line
        /// and marker are removed and nulled. The next pass then creates new ones with the current
        /// tracker text.
        /// </summary>
        private void UpdateRadarProfile(bool invalidate)
        {
            if (Section != null)
            {
                List<DataPoint> RadarPointItems = ProfilerPlotCalculations.ProfileRadar(Profile, Section, _profilelineseries.Points);

                // A line needs two ends, so one point counts the same as none.
                if (RadarPointItems.Count > 1)
                {
                    if (_profileradarline == null)
                    {
                        _profileradarline = ProfilerPlotHelper.NewRadarLineSeries();
                        _profileradarline.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                        _profileradarline.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                        _profileradarline.TrackerFormatString = ProfilerPlotHelper.RadarTrackerFormatString(Profile);
                    }
                    // Only the two end points are kept. With four radar points, the line holds
                    // points 0 and 3.
                    _profileradarline.Points.Clear();
                    _profileradarline.Points.Add(RadarPointItems[0]);
                    if (RadarPointItems.Count > 0)
                    {
                        _profileradarline.Points.Add(RadarPointItems[RadarPointItems.Count - 1]);
                    }
                    if (!Plot.Series.Contains(_profileradarline))
                    {
                        // Inserted at index 0 so the radar line comes before every other series in
                        // the collection.
                        Plot.Series.Insert(0, _profileradarline);
                    }

                    if (_profileradardeviceannotation == null)
                    {
                        _profileradardeviceannotation = ProfilerPlotHelper.NewRadarDeviceAnnotation(true);
                        _profileradardeviceannotation.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                        _profileradardeviceannotation.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    }
                    // The marker takes its X from the first radar point and its Y from the last
                    // one.
                    _profileradardeviceannotation.X = RadarPointItems[0].X;
                    _profileradardeviceannotation.Y = RadarPointItems[RadarPointItems.Count - 1].Y;
                    if (!Plot.Annotations.Contains(_profileradardeviceannotation))
                    {
                        Plot.Annotations.Add(_profileradardeviceannotation);
                    }
                }
                else
                {

                    if (Plot.Series.Contains(_profileradarline))
                    {
                        Plot.Series.Remove(_profileradarline);
                    }
                    _profileradarline = null;

                    if (Plot.Annotations.Contains(_profileradardeviceannotation))
                    {
                        Plot.Annotations.Remove(_profileradardeviceannotation);
                    }
                    _profileradardeviceannotation = null;
                }
            }
            else
            {

                if (Plot.Series.Contains(_profileradarline))
                {
                    Plot.Series.Remove(_profileradarline);
                }
                _profileradarline = null;

                if (Plot.Annotations.Contains(_profileradardeviceannotation))
                {
                    Plot.Annotations.Remove(_profileradardeviceannotation);
                }
                _profileradardeviceannotation = null;
            }

            // Every shown caller passes false and then redraws the plot itself.
            if (invalidate)
            {
                Plot.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Sets the axis titles from the language manager and uses the profile's distance unit on
        /// both axes. It also rebuilds the outline tracker text, which every later series copies.
        /// </summary>
        private void UpdateAxes()
        {
            HorizontalAxis.Title = LngMng.GetString("ProfileItemPosition");
            HorizontalAxis.Unit = ProfilerPlotHelper.UnitDistance(Profile);

            VerticalAxisProfile.Title = LngMng.GetString("ProfileItemZPos");
            VerticalAxisProfile.Unit = ProfilerPlotHelper.UnitDistance(Profile);
            
            // These fixed positions override the constants set in InitModel, so the profile axis
            // fills nearly the full height each time the model is updated.
            VerticalAxisProfile.StartPosition = 0.0;
            VerticalAxisProfile.EndPosition = 0.99;

            _profiletrackerformatstring = ProfilerPlotHelper.ProfileTrackerFormatString(Profile);
        }

        
        /// <summary>
        /// When the profile is not set to show distortion, one axis is zoomed so a unit along X and
        /// a unit along Y cover the same number of pixels. The axis whose data is too large for its
        /// frame keeps its range, and the other one grows. It uses the axes' current ActualMinimum
        /// and the plot area from the model's last layout.
        /// </summary>
        private void DistortionChanged()
        {
            if (!Profile.Distortion && (Profile.ProfileList.ProfileItems.Count > 0))
            {
                // The extent to fit runs from each axis minimum up to the profile's largest Y,
                // shown horizontally, and its largest Z, shown vertically.
                double XMax = Profile.ProfileList.YMax - HorizontalAxis.ActualMinimum;
                double YMax = Profile.ProfileList.ZMax - VerticalAxisProfile.ActualMinimum;

                double XFrameWidth = Plot.PlotArea.Width * Math.Abs(HorizontalAxis.EndPosition - HorizontalAxis.StartPosition);
                double YFrameHeight = Plot.PlotArea.Height * Math.Abs(VerticalAxisProfile.EndPosition - VerticalAxisProfile.StartPosition);
                // The frame ratio is the width over the height, in pixels, of the area the axes
                // span. For an 800 by 400 frame, the ratio is 2.
                double FrameRatio = XFrameWidth / YFrameHeight;

                // With both minimums at 0, XMax 20, YMax 5 and a 800 by 400 frame, the per-pixel
                // values are 20/800 = 0.025 and 5/400 = 0.0125. X is the tighter axis, so the
                // vertical axis grows to 0 + 20/2 = 10, and both axes then show 0.025 units per
                // pixel.
                if ((XMax / XFrameWidth) > (YMax / YFrameHeight))
                {
                    double YMaxDisplay = VerticalAxisProfile.ActualMinimum + (XMax / FrameRatio);
                    // A zero-sized plot area gives NaN or infinity, which would make Zoom fail, so
                    // the axis is left as it is.
                    if (!double.IsNaN(YMaxDisplay) && !double.IsInfinity(YMaxDisplay))
                    {
                        VerticalAxisProfile.Zoom(VerticalAxisProfile.ActualMinimum, YMaxDisplay);
                    }
                }
                else
                {
                    double XMaxDisplay = HorizontalAxis.ActualMinimum + (YMax * FrameRatio);
                    if (!double.IsNaN(XMaxDisplay) && !double.IsInfinity(XMaxDisplay))
                    {
                        HorizontalAxis.Zoom(HorizontalAxis.ActualMinimum, XMaxDisplay);
                    }
                }
            }
            // Passing false redraws with the new axis ranges without re-reading the series data.
            Plot.InvalidatePlot(false);
        }
    
    }
}

/*
 * Builds and refreshes an OxyPlot model for one profiler measurement. The model has two vertical
 * panels that share one horizontal position axis: the velocity panel holds passage lines, section
 * bands and areas, and the profile panel holds the channel outline, roughness, discharge areas,
 * section polygons and water level. The constructor and CreateNewPlot call InitModel to add the
 * three axes, and UpdateModel resets fonts, titles, tracker formats and the whole series list.
 * UpdatePlot then runs the velocity and profile builders in a fixed order, because later steps
 * read series that earlier ones filled; UpdateSection redraws only what follows the selected
 * section. Builders keep the series they create in fields and lists so each can remove its own
 * earlier output before adding new items.
 */
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.Profiler.Plot;
using Commander.Core.Database.Helper.Profiler.Plot.Constants;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Lng;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Plot.Constants;
using Commander.Core.Profile.Models;
using MvvmCross.ViewModels;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Commander.Core.Database.Models.Plots.Profiler {
    /// <summary>
    ///     Class for profiler plot of velocity
    /// </summary>
    public class ProfilerProfilerPlotModel : MvxNotifyPropertyChanged {
        /// <summary>
        /// Cached series and annotations. They survive UpdateModel so they can be reused and
        /// re-added, and CreateNewPlot sets them back to null so they are built again for the new
        /// model.
        /// </summary>
        private AreaSeries _velocityareaseries;
        private AreaSeries _velocityeffectiveareaseries;
        private AreaSeries _velocitysectionareaseries;
        private LineSeries _profilelineseries;
        private LineSeries _roughnesslineseries;
        private LineSeries _velocityradarline;
        private PointAnnotation _velocityradardeviceannotation;
        private LineSeries _profileradarline;
        private PointAnnotation _profileradardeviceannotation;
        /// <summary>
        /// The measurement is the source of passages, sections and the profile; it is read on every
        /// update and never replaced after construction.
        /// </summary>
        private readonly ProfilerMeasurementObject _measurement;
        private readonly ProfilerProfileObject _profile;

        /// <summary>
        /// Setting a new model raises the property change so a bound view swaps to it; InitModel
        /// must then run again to add axes to the new model.
        /// </summary>
        public PlotModel Plot {
            get => _plot;
            set {
                _plot = value;
                RaisePropertyChanged(() => Plot);
            }
        }

        /// <summary>
        /// One horizontal axis is shared by both panels. Each vertical axis covers its own slice of
        /// the plot height through StartPosition and EndPosition, so series choose a panel only
        /// through their YAxisKey.
        /// </summary>
        private LinearAxis HorizontalAxis { get; set; }
        private LinearAxis VerticalAxisVelocity { get; set; }
        private LinearAxis VerticalAxisProfile { get; set; }

        private PlotModel _plot = new PlotModel();

        /// <summary>
        /// Velocity line series keyed by passage index. Dictionary.Add throws on a repeated key, so
        /// passage indices must be distinct within one update. The area calculations also read this
        /// dictionary, which is why UpdateVelocities must run before UpdateAreas and
        /// UpdateCombinedArea.
        /// </summary>
        private readonly Dictionary<int, LineSeries> _velocitylineserieslist = new Dictionary<int, LineSeries>();
        /// <summary>
        /// Each list records what one builder added to the plot, so that the builder can take out
        /// exactly those items on its next run.
        /// </summary>
        private readonly List<LineSeries> _velocitysectionserieslist = new List<LineSeries>();
        private readonly List<AreaSeries> _profilearealist = new List<AreaSeries>();
        private readonly List<PolygonAnnotation> _profilesectionarealist = new List<PolygonAnnotation>();
        private readonly List<LineSeries> _profilesectionserieslist = new List<LineSeries>();
        private readonly List<LineSeries> _waterlevellineserieslist = new List<LineSeries>();
        /// <summary>
        /// Insert position for section, water level and section polygon items. Inserting at 1
        /// places them early in drawing order, so most other series are painted on top of them.
        /// </summary>
        private readonly int _seriesindex = 1;

        /// <summary>
        /// The selected passage and section follow the list selections. Section is null when no
        /// passage is selected, and the radar markers are removed in that case.
        /// </summary>
        private ProfilerPassageObject Passage => _measurement.PassagesList.SelectedItem;
        private ProfilerSectionObject Section => Passage?.SectionsList.SelectedItem;
        private ProfileModel Profile => _measurement?.Profile.Profile;

        /// <summary>
        /// Tracker formats are rebuilt from the profile's units in UpdateModel and UpdateAxes. The
        /// profile format is only refreshed while the profile is valid; otherwise it keeps its last
        /// value.
        /// </summary>
        private string _velocitytrackerformatstring = "";
        private string _profiletrackerformatstring = "";
        private string _waterleveltrackerformatstring = "";

        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;

        /// <summary>
        /// The profile object is taken once here. Its Valid flag controls axis layout and whether
        /// any profile series are drawn.
        /// </summary>
        public ProfilerProfilerPlotModel(ProfilerMeasurementObject measurement) {
            _measurement = measurement;
            _profile = _measurement.Profile;
            InitModel();
        }

        /// <summary>
        /// Replaces the whole model. The cached series and radar items are set to null so the next
        /// UpdateModel and radar updates build them again for the fresh model. UpdatePlot(true)
        /// then redraws in selected-passage mode, and it does so only when nothing is loading.
        /// </summary>
        public void CreateNewPlot() {
            Plot = new PlotModel();
            InitModel();
            _velocityareaseries = null;
            _velocityeffectiveareaseries = null;
            _velocitysectionareaseries = null;
            _profilelineseries = null;
            _roughnesslineseries = null;
            _velocityradarline = null;
            _profileradarline = null;
            _velocityradardeviceannotation = null;
            _profileradardeviceannotation = null;
            UpdateModel();
            UpdatePlot(true);
        }

        /// <summary>
        /// Rebuilds the empty base state, which leaves just the hidden profile and roughness
        /// series, and rescales the axes. This path does not check the loading flags.
        /// </summary>
        public void Clear() {
            UpdateModel();
            InvalidatePlot();
        }

        /// <summary>
        /// Adds the horizontal axis first and then the two vertical axes with their panel
        /// positions. The extra gridline at 0 marks zero velocity, which separates positive and
        /// negative flow.
        /// </summary>
        private void InitModel() {
            Plot.IsLegendVisible = false;
            HorizontalAxis = ProfilerPlotHelper.NewHorizontalAxis();
            HorizontalAxis.Key = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
            Plot.Axes.Add(HorizontalAxis);
            VerticalAxisVelocity = ProfilerPlotHelper.NewVerticalAxis();
            VerticalAxisVelocity.StartPosition = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_START;
            VerticalAxisVelocity.EndPosition = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_END;
            VerticalAxisVelocity.Key = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
            VerticalAxisVelocity.ExtraGridlines = new double[] { 0 };
            Plot.Axes.Add(VerticalAxisVelocity);
            VerticalAxisProfile = ProfilerPlotHelper.NewVerticalAxis();
            VerticalAxisProfile.StartPosition = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_START;
            VerticalAxisProfile.EndPosition = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_END;
            VerticalAxisProfile.Key = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
            Plot.Axes.Add(VerticalAxisProfile);
        }

        /// <summary>
        /// Resets the model to its base state, and every full redraw starts here. UpdateAxes runs
        /// before the series are set up because it refreshes the profile tracker format that the
        /// series then take.
        /// </summary>
        private void UpdateModel() {
            // tracker
            _velocitytrackerformatstring = ProfilerPlotHelper.VelocityTrackerFormatString(Profile);
            _waterleveltrackerformatstring = ProfilerPlotHelper.ProfilerWaterLevelTrackerFormatString(Profile);
            // axes
            HorizontalAxis.FontSize = Config.FontSize;
            // Font size comes from the global config, so a change there takes effect on the next
            // update.
            VerticalAxisVelocity.FontSize = Config.FontSize;
            VerticalAxisProfile.FontSize = Config.FontSize;
            UpdateAxes();
            // NaN margins let OxyPlot size each margin automatically from the axis labels.
            Plot.PlotMargins = new OxyThickness(double.NaN);
            // series
            Plot.Series.Clear();
            _velocitylineserieslist.Clear();
            _velocitysectionserieslist.Clear();
            _profilearealist.Clear();
            _profilesectionarealist.Clear();
            _profilesectionserieslist.Clear();
            _waterlevellineserieslist.Clear();
            // The profile and roughness series are created once and reused. They start hidden, and
            // the profile builders show them only after they receive points.
            if (_profilelineseries == null) {
                _profilelineseries = ProfilerPlotHelper.NewProfileLineSeries(Profile);
                _profilelineseries.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                _profilelineseries.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
            }
            _profilelineseries.TrackerFormatString = _profiletrackerformatstring;
            _profilelineseries.IsVisible = false;
            Plot.Series.Add(_profilelineseries);
            if (_roughnesslineseries == null) {
                _roughnesslineseries = ProfilerPlotHelper.NewProfileLineSeries(Profile);
                _roughnesslineseries.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                _roughnesslineseries.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                // The roughness line is drawn a little thicker, by a factor of 1.1, and in its own
                // colour, so it stands out when it lies over the profile line.
                _roughnesslineseries.StrokeThickness *= 1.1;
                _roughnesslineseries.Color = ProfilePlotConstants.COLORROUGHNESSLINE;
            }
            _roughnesslineseries.TrackerFormatString = _profiletrackerformatstring;
            _roughnesslineseries.IsVisible = false;
            Plot.Series.Add(_roughnesslineseries);
            // Annotations are cleared, but the radar annotation fields are kept; the radar updates
            // add them back after a Contains check.
            Plot.Annotations.Clear();
            Plot.ResetAllAxes();
        }

        /// <summary>
        ///     Plot updaten
        /// </summary>
        public void InvalidatePlot() {
            // With profile items present, the axes are reset to autoscale to the data. Without
            // items, each axis is zoomed to fixed default ranges, and InvalidatePlot(false)
            // redraws without updating series data.
            if (Profile.ProfileList.ProfileItems.Count > 0) {
                HorizontalAxis.Reset();
                VerticalAxisVelocity.Reset();
                VerticalAxisProfile.Reset();
                Plot.InvalidatePlot(true);
            } else {
                HorizontalAxis.Zoom(ProfilerPlotConstants.PROFILER_HORIZONTAL_DEFAULT_MINIMUM,
                    ProfilerPlotConstants.PROFILER_HORIZONTAL_DEFAULT_MAXIMUM);
                VerticalAxisVelocity.Zoom(ProfilerPlotConstants.VELOCITY_VERTICAL_DEFAULT_MINIMUM,
                    ProfilerPlotConstants.VELOCITY_VERTICAL_DEFAULT_MAXIMUM);
                VerticalAxisProfile.Zoom(ProfilerPlotConstants.PROFILER_VERTICAL_DEFAULT_MINIMUM,
                    ProfilerPlotConstants.PROFILER_VERTICAL_DEFAULT_MAXIMUM);
                Plot.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// The radar flag selects the mode. When true, only the selected passage is emphasized and
        /// the radar markers and section highlights are drawn. When false, all active passages are
        /// drawn together, with stacked or combined areas depending on config. Nothing happens
        /// while the measurement or the profile is still loading.
        /// </summary>
        public void UpdatePlot(bool radar) {
            bool update = false;
            if (_measurement != null) {
                // Profile is dereferenced here without a null check, so a measurement is expected
                // to always carry a profile model.
                update = !_measurement.Loading && !Profile.Loading;
            }
            if (update) {
                UpdateModel();
                // velocity
                if (radar) {
                    // The order matters: passage lines fill the dictionary that the area
                    // calculations read, and the section band is added before them.
                    UpdateSectionVelocity();
                    UpdateVelocities(true);
                    UpdateVelocitySections(true);
                    UpdateAreas(true);
                    UpdateRadarVelocity(true);
                } else {
                    UpdateVelocities(false);
                    UpdateVelocitySections(false);
                    UpdateAreas(false);
                }
                // profile
                if (_profile.Valid) {
                    // Shape types and point profiles differ only in how the outline and the
                    // discharge area are computed. In both cases the outline is built first
                    // because roughness, the area shapes and the profile radar read
                    // _profilelineseries.Points. Item types not listed here draw no profile.
                    switch (Profile.ItemType) {
                        case ProfileItemTypes.Circle:
                        case ProfileItemTypes.CircleSegment:
                        case ProfileItemTypes.Rectangle:
                        case ProfileItemTypes.Trapeze:
                            // shape
                            UpdateProfileShapes();
                            UpdateRoughness();
                            UpdateAreaShapes();
                            if (radar) {
                                UpdateSectionProfileShapes();
                            }
                            UpdateProfileSections();
                            UpdateWaterLevel();
                            if (radar) {
                                UpdateRadarProfile(true);
                            }
                            break;
                        case ProfileItemTypes.Point:
                            // points
                            UpdateProfilePoints();
                            UpdateRoughness();
                            UpdateAreaPoints();
                            if (radar) {
                                UpdateSectionProfilePoints();
                            }
                            UpdateProfileSections();
                            UpdateWaterLevel();
                            if (radar) {
                                UpdateRadarProfile(true);
                            }
                            break;
                    }
                }
                Plot.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Removes the previous passage lines, then builds one per passage that has sections and
        /// yields velocity points. In selected mode the selected passage gets the highlighted style
        /// and other active passages a plain style, while inactive unselected passages are skipped.
        /// In all-passages mode only active passages are drawn.
        /// </summary>
        private void UpdateVelocities(bool selectedpassage) {
            foreach (KeyValuePair<int, LineSeries> pair in _velocitylineserieslist) {
                if (Plot.Series.Contains(pair.Value)) {
                    Plot.Series.Remove(pair.Value);
                }
            }
            _velocitylineserieslist.Clear();
            foreach (ProfilerPassageObject passage in _measurement.PassagesList.PassageItems) {
                if (passage.SectionsList.SectionItems.Count > 0) {
                    List<DataPoint> points = ProfilerPlotCalculations.VelocityPoints(Profile, passage);
                    if (points.Count > 0) {
                        LineSeries lineserie = null;
                        if (selectedpassage) {
                            // selected
                            if (passage == Passage) {
                                lineserie = ProfilerPlotHelper.NewVelocityLineSeries(true, passage.Index, passage.Active);
                                lineserie.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                                lineserie.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                            } else if (passage.Active) {
                                // not selected and active
                                lineserie = ProfilerPlotHelper.NewVelocityLineSeries(false, passage.Index, passage.Active);
                                lineserie.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                                lineserie.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                            }
                            if (lineserie != null) {
                                lineserie.TrackerFormatString = _velocitytrackerformatstring;
                                lineserie.Points.AddRange(points);
                                _velocitylineserieslist.Add(passage.Index, lineserie);
                                // first selected then others
                                if (passage == Passage) {
                                    Plot.Series.Add(lineserie);
                                } else {
                                    Plot.Series.Insert(0, lineserie);
                                }
                            }
                        } else {
                            // all 
                            if (passage.Active) {
                                // All-passages mode sets no tracker format on these lines.
                                lineserie = ProfilerPlotHelper.NewVelocityLineSeries(true, passage.Index, passage.Active);
                                lineserie.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                                lineserie.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                                lineserie.Points.AddRange(points);
                                _velocitylineserieslist.Add(passage.Index, lineserie);
                                Plot.Series.Insert(0, lineserie);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selected mode draws the selected passage's sections in distinct colours from position 1.
        /// All-passages mode draws every active passage in one colour, each starting at position 0.
        /// </summary>
        private void UpdateVelocitySections(bool selectedpassage) {
            foreach (LineSeries lineserie in _velocitysectionserieslist) {
                if (Plot.Series.Contains(lineserie)) {
                    Plot.Series.Remove(lineserie);
                }
            }
            _velocitysectionserieslist.Clear();
            if (selectedpassage) {
                bool unicolor = false;
                int index = _seriesindex;
                UpdateVelocitySections(Passage, index, unicolor);
            } else {
                bool unicolor = true;
                int index = 0;
                // The passages are walked in reverse and each one's sections are inserted at the
                // front, so the result keeps the original order. For example, A, B, C are
                // processed as C, B, A, and each insert lands ahead of the earlier ones, which
                // leaves A's sections first.
                foreach (ProfilerPassageObject passage in _measurement.PassagesList.PassageItems.Reverse()) {
                    if (passage.Active) {
                        UpdateVelocitySections(passage, index, unicolor);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts one line per non-empty section point list at consecutive positions starting at
        /// index, so the sections of one passage stay together in calculation order.
        /// </summary>
        private void UpdateVelocitySections(ProfilerPassageObject passage, int index, bool unicolor) {
            List<List<DataPoint>> pointsections = ProfilerPlotCalculations.VelocitySections(Profile, passage);
            foreach (List<DataPoint> points in pointsections) {
                if (points.Count > 0) {
                    LineSeries lineserie = ProfilerPlotHelper.NewVelocitySectionLineSeries(passage.Index, passage.Active, unicolor);
                    lineserie.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    lineserie.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                    lineserie.Points.AddRange(points);
                    lineserie.TrackerFormatString = _velocitytrackerformatstring;
                    _velocitysectionserieslist.Add(lineserie);
                    Plot.Series.Insert(index, lineserie);
                    index++;
                }
            }
        }

        /// <summary>
        /// Selected mode draws the selected passage's areas without stacking. Otherwise the config
        /// plot type chooses between stacked areas for each active passage with sections (Line) and
        /// one combined area across passages (Bars).
        /// </summary>
        private void UpdateAreas(bool selectedpassage) {
            if (Plot.Series.Contains(_velocityareaseries)) {
                Plot.Series.Remove(_velocityareaseries);
            }
            if (Plot.Series.Contains(_velocityeffectiveareaseries)) {
                Plot.Series.Remove(_velocityeffectiveareaseries);
            }
            if (selectedpassage) {
                bool stacked = false;
                UpdateAreas(Passage, stacked);
            } else {
                switch (Config.ProfilerPlotType) {
                    case ProfilerPlotTypes.Line: {
                            bool stacked = true;
                            // The reverse walk combined with Insert(0) leaves the stacked areas in
                            // the original passage order and behind all other series.
                            foreach (ProfilerPassageObject passage in _measurement.PassagesList.PassageItems.Reverse()) {
                                if (passage.Active && passage.SectionsList.SectionItems.Count > 0) {
                                    UpdateAreas(passage, stacked);
                                }
                            }
                        }
                        break;
                    case ProfilerPlotTypes.Bars:
                        UpdateCombinedArea();
                        break;
                }
            }
        }

        /// <summary>
        /// VelocityArea returns two point lists, and both are drawn side by side with two styles
        /// when not stacked; stacked mode uses only the second list. These area series are not kept
        /// in a field, so they leave the plot only when UpdateModel clears Plot.Series. A null
        /// passage, such as when nothing is selected, draws nothing.
        /// </summary>
        private void UpdateAreas(ProfilerPassageObject passage, bool stacked) {
            if (passage != null) {
                Tuple<List<DataPoint>, List<DataPoint>> intersections = ProfilerPlotCalculations.VelocityArea(
                    Profile, passage, _velocitylineserieslist);
                if (!stacked) {
                    if (intersections.Item1.Count > 0) {
                        AreaSeries areaserie = ProfilerPlotHelper.NewVelocityAreaSeries(false, passage.Index, passage.Active);
                        areaserie.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                        areaserie.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                        areaserie.TrackerFormatString = _velocitytrackerformatstring;
                        areaserie.Points.AddRange(intersections.Item1);
                        // Visibility always ends up true here, because this branch is entered only
                        // with at least one point.
                        areaserie.IsVisible = areaserie.Points.Count > 0;
                        Plot.Series.Add(areaserie);
                    }
                    if (intersections.Item2.Count > 0) {
                        AreaSeries areaserie = ProfilerPlotHelper.NewVelocityAreaSeries(true, passage.Index, passage.Active);
                        areaserie.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                        areaserie.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                        areaserie.TrackerFormatString = _velocitytrackerformatstring;
                        areaserie.Points.AddRange(intersections.Item2);
                        areaserie.IsVisible = areaserie.Points.Count > 0;
                        Plot.Series.Add(areaserie);
                    }
                } else {
                    if (intersections.Item2.Count > 0) {
                        AreaSeries areaserie = ProfilerPlotHelper.NewVelocityStackAreaSeries();
                        areaserie.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                        areaserie.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                        areaserie.TrackerFormatString = _velocitytrackerformatstring;
                        areaserie.Points.AddRange(intersections.Item2);
                        areaserie.IsVisible = areaserie.Points.Count > 0;
                        Plot.Series.Insert(0, areaserie);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a single area from all passage lines in the dictionary, so it depends on
        /// UpdateVelocities having run first. It goes to position 0 to sit behind everything else.
        /// </summary>
        private void UpdateCombinedArea() {
            List<DataPoint> pointsstack = ProfilerPlotCalculations.VelocityAreaCombined(
                _measurement, _velocitylineserieslist);
            if (pointsstack.Count > 0) {
                AreaSeries areaserie = ProfilerPlotHelper.NewVelocityCombinedAreaSeries();
                areaserie.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                areaserie.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                areaserie.TrackerFormatString = _velocitytrackerformatstring;
                areaserie.Points.AddRange(pointsstack);
                areaserie.IsVisible = areaserie.Points.Count > 0;
                Plot.Series.Insert(0, areaserie);
            }
        }

        /// <summary>
        /// Point profiles take their outline directly from the profile points. The series is hidden
        /// when there are none, so an empty profile leaves no stray line.
        /// </summary>
        private void UpdateProfilePoints() {
            _profilelineseries.Points.Clear();
            _profilelineseries.Points.AddRange(ProfilerPlotCalculations.ProfilePoints(Profile));
            _profilelineseries.IsVisible = _profilelineseries.Points.Count > 0;
        }

        /// <summary>
        /// Shape profiles (circle, segment, rectangle, trapeze) get a computed outline instead of
        /// raw points.
        /// </summary>
        private void UpdateProfileShapes() {
            _profilelineseries.Points.Clear();
            _profilelineseries.Points.AddRange(ProfilerPlotCalculations.ProfileShapes(Profile));
            _profilelineseries.IsVisible = _profilelineseries.Points.Count > 0;
        }

        /// <summary>
        /// Roughness needs at least two roughness items to form a segment. It is derived from the
        /// profile line's current points, so it must follow the outline update; with fewer items
        /// the series is emptied and hidden.
        /// </summary>
        private void UpdateRoughness() {
            _roughnesslineseries.Points.Clear();
            if (Profile.RoughnessList.RoughnessItems.Count > 1) {
                _roughnesslineseries.Points.AddRange(ProfilerPlotCalculations.ProfileRoughness(Profile, _profilelineseries));
            }
            _roughnesslineseries.IsVisible = _roughnesslineseries.Points.Count > 0;
        }

        /// <summary>
        /// Builds the discharge areas for a point profile. Per-passage areas are used when the
        /// calculation returns any; otherwise one area comes from the profile's calculation item.
        /// </summary>
        private void UpdateAreaPoints() {
            // remove
            foreach (AreaSeries areaserie in _profilearealist) {
                if (Plot.Series.Contains(areaserie)) {
                    Plot.Series.Remove(areaserie);
                }
            }
            _profilearealist.Clear();
            List<List<DataPoint>> pointslist = ProfilerPlotCalculations.ProfileAreaPointsMulti(Profile, Passage);
            if (pointslist.Count == 0) {
                List<DataPoint> points = ProfilerPlotCalculations.ProfileAreaPointsCalculationItem(Profile);
                if (points.Count > 0) {
                    pointslist.Add(points);
                }
            }
            foreach (List<DataPoint> points in pointslist) {
                if (points.Count > 0) {
                    AreaSeries dischargearea = ProfilerPlotHelper.NewDischargeAreaSeries();
                    dischargearea.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    dischargearea.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    dischargearea.TrackerFormatString = _profiletrackerformatstring;
                    // Points holds the whole outline, and Points2 holds only its first and last
                    // point, so the fill runs between the outline and the straight line joining
                    // its ends. For P0..P3, Points2 is [P0, P3]. A single-point list puts one
                    // point in each.
                    for (int a = 0; a < points.Count; a++) {
                        dischargearea.Points.Add(points[a]);
                        if (a == 0) {
                            dischargearea.Points2.Add((points[a]));
                        } else if (a == points.Count - 1) {
                            dischargearea.Points2.Add((points[a]));
                        }
                    }
                    _profilearealist.Add(dischargearea);
                    Plot.Series.Add(dischargearea);
                }
            }
        }

        /// <summary>
        /// Same as UpdateAreaPoints, but the fallback area is computed from the shape outline
        /// points, so UpdateProfileShapes must run first.
        /// </summary>
        private void UpdateAreaShapes() {
            // remove
            foreach (AreaSeries areaserie in _profilearealist) {
                if (Plot.Series.Contains(areaserie)) {
                    Plot.Series.Remove(areaserie);
                }
            }
            _profilearealist.Clear();
            List<List<DataPoint>> pointslist = ProfilerPlotCalculations.ProfileAreaShapesMulti(Profile, Passage);
            if (pointslist.Count == 0) {
                List<DataPoint> points = ProfilerPlotCalculations.ProfileAreaShapesCalculationItem(
                    Profile, _profilelineseries.Points);
                if (points.Count > 0) {
                    pointslist.Add(points);
                }
            }
            foreach (List<DataPoint> points in pointslist) {
                if (points.Count > 0) {
                    AreaSeries dischargearea = ProfilerPlotHelper.NewDischargeAreaSeries();
                    dischargearea.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    dischargearea.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    dischargearea.TrackerFormatString = _profiletrackerformatstring;
                    for (int a = 0; a < points.Count; a++) {
                        dischargearea.Points.Add(points[a]);
                        if (a == 0) {
                            dischargearea.Points2.Add((points[a]));
                        } else if (a == points.Count - 1) {
                            dischargearea.Points2.Add((points[a]));
                        }
                    }
                    _profilearealist.Add(dischargearea);
                    Plot.Series.Add(dischargearea);
                }
            }
        }

        /// <summary>
        /// Light refresh for a change of the selected section. It rebuilds the velocity section
        /// band and both radar markers without going through UpdateModel, and it also waits for
        /// loading to finish.
        /// </summary>
        internal void UpdateSection() {
            bool update = false;
            if (_measurement != null) {
                update = !_measurement.Loading && !Profile.Loading;
            }
            if (update) {
                UpdateSectionVelocity();
                // Passing true reuses the top Y of the existing radar line rather than scanning
                // all sections again.
                UpdateRadarVelocity(true);
                if (_profile.Valid) {
                    switch (Profile.ItemType) {
                        case ProfileItemTypes.Circle:
                        case ProfileItemTypes.CircleSegment:
                        case ProfileItemTypes.Rectangle:
                        case ProfileItemTypes.Trapeze:
                            UpdateSectionProfileShapes();
                            // Passing false skips the inner invalidate because the plot is
                            // invalidated once at the end.
                            UpdateRadarProfile(false);
                            break;
                        case ProfileItemTypes.Point:
                            UpdateSectionProfilePoints();
                            UpdateRadarProfile(false);
                            break;
                    }
                }
                Plot.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Replaces the polygons that highlight the selected section on a point profile. They are
        /// annotations, not series, so they survive the series rebuilds and are only swapped here.
        /// </summary>
        private void UpdateSectionProfilePoints() {
            // remove
            foreach (PolygonAnnotation polygonannotation in _profilesectionarealist) {
                if (Plot.Annotations.Contains(polygonannotation)) {
                    Plot.Annotations.Remove(polygonannotation);
                }
            }
            _profilesectionarealist.Clear();
            int index = _seriesindex;
            // The insert position is limited to the current annotation count: with no annotations,
            // index 1 would be out of range, so inserting starts at 0.
            if (Plot.Annotations.Count < index) {
                index = Plot.Annotations.Count;
            }
            foreach (List<DataPoint> points in ProfilerPlotCalculations.ProfileSectionPointsMulti(
                Profile, Section)) {
                if (points.Count > 0) {
                    PolygonAnnotation profilesection = ProfilerPlotHelper.NewSectionAreaAnnotation();
                    profilesection.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    profilesection.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    profilesection.Points.AddRange(points);
                    _profilesectionarealist.Add(profilesection);
                    Plot.Annotations.Insert(index, profilesection);
                    index++;
                }
            }
        }

        /// <summary>
        /// Shape-profile version of UpdateSectionProfilePoints. Only the polygon calculation
        /// differs.
        /// </summary>
        private void UpdateSectionProfileShapes() {
            // remove
            foreach (PolygonAnnotation polygonannotation in _profilesectionarealist) {
                if (Plot.Annotations.Contains(polygonannotation)) {
                    Plot.Annotations.Remove(polygonannotation);
                }
            }
            _profilesectionarealist.Clear();
            int index = _seriesindex;
            if (Plot.Annotations.Count < index) {
                index = Plot.Annotations.Count;
            }
            foreach (List<DataPoint> points in ProfilerPlotCalculations.ProfileSectionAreasMulti(
                Profile, Section)) {
                if (points.Count > 0) {
                    PolygonAnnotation profilesection = ProfilerPlotHelper.NewSectionAreaAnnotation();
                    profilesection.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    profilesection.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    profilesection.Points.AddRange(points);
                    _profilesectionarealist.Add(profilesection);
                    Plot.Annotations.Insert(index, profilesection);
                    index++;
                }
            }
        }

        /// <summary>
        /// Replaces the lines that divide the profile into sections for the selected passage,
        /// inserting them from position 1.
        /// </summary>
        private void UpdateProfileSections() {
            // remove
            foreach (LineSeries lineseries in _profilesectionserieslist) {
                if (Plot.Series.Contains(lineseries)) {
                    Plot.Series.Remove(lineseries);
                }
            }
            _profilesectionserieslist.Clear();
            int index = _seriesindex;
            foreach (List<DataPoint> points in ProfilerPlotCalculations.ProfileSections(Profile, Passage)) {
                if (points.Count > 0) {
                    LineSeries profilesection = ProfilerPlotHelper.NewProfileSectionLineSeries();
                    profilesection.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    profilesection.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    profilesection.TrackerFormatString = _profiletrackerformatstring;
                    profilesection.Points.AddRange(points);
                    _profilesectionserieslist.Add(profilesection);
                    Plot.Series.Insert(index, profilesection);
                    index++;
                }
            }
        }

        /// <summary>
        /// Replaces the band for the selected section of the selected passage. The series is
        /// appended last, so it is drawn above the lines added before it; when no passage is
        /// selected the band is only removed.
        /// </summary>
        private void UpdateSectionVelocity() {
            if (Plot.Series.Contains(_velocitysectionareaseries)) {
                Plot.Series.Remove(_velocitysectionareaseries);
            }
            if (Passage != null) {
                _velocitysectionareaseries = ProfilerPlotHelper.NewVelocitySectionAreaSeries(
                    Passage.Index, Passage.Active);
                _velocitysectionareaseries.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                _velocitysectionareaseries.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                _velocitysectionareaseries.TrackerFormatString = _velocitytrackerformatstring;
                _velocitysectionareaseries.Points.AddRange(ProfilerPlotCalculations.VelocitySectionPoints(
                    Profile, Passage, Section));
                _velocitysectionareaseries.IsVisible = _velocitysectionareaseries.Points.Count > 0;
                Plot.Series.Add(_velocitysectionareaseries);
            }
        }

        /// <summary>
        /// Replaces the water level lines for the selected passage. They use the water level
        /// tracker format so hovering shows level values.
        /// </summary>
        private void UpdateWaterLevel() {
            // remove
            foreach (LineSeries lineseries in _waterlevellineserieslist) {
                if (Plot.Series.Contains(lineseries)) {
                    Plot.Series.Remove(lineseries);
                }
            }
            _waterlevellineserieslist.Clear();
            int index = _seriesindex;
            foreach (List<DataPoint> points in ProfilerPlotCalculations.ProfileWaterLevel(Profile, Passage)) {
                if (points.Count > 0) {
                    LineSeries pointserie = ProfilerPlotHelper.NewDischargeLineSeries(true, true);
                    pointserie.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    pointserie.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    pointserie.TrackerFormatString = _waterleveltrackerformatstring;
                    pointserie.Points.AddRange(points);
                    _waterlevellineserieslist.Add(pointserie);
                    Plot.Series.Insert(index, pointserie);
                    index++;
                }
            }
        }

        /// <summary>
        /// Draws a vertical line at the selected section's horizontal position across the velocity
        /// panel, with a device marker at its top. With calculate false or no existing line, the
        /// top is the highest active section velocity and the bottom the lowest, both starting from
        /// 0. For example, velocities 0.4, -0.2 and 0.8 give a top of 0.8 and a bottom of -0.2
        /// before unit conversion.
        /// </summary>
        private void UpdateRadarVelocity(bool calculate) {
            if (Section != null) {
                double height = 0;
                double heightmin = 0;
                if (!calculate || _velocityradarline == null) {
                    foreach (ProfilerPassageObject passage in _measurement.PassagesList.PassageItems) {
                        if (passage.Active) {
                            foreach (ProfilerSectionObject section in passage.SectionsList.SectionItems) {
                                if (section.Active) {
                                    if (section.Velocity > height) {
                                        height = section.Velocity;
                                    }
                                    if (section.Velocity < heightmin) {
                                        heightmin = section.Velocity;
                                    }
                                }
                            }
                        }
                    }
                    height = ProfilerPlotHelper.ConvertVelocity(height);
                    heightmin = ProfilerPlotHelper.ConvertVelocity(heightmin);
                    // If all velocities are zero, the height is set to 1 so the line still has
                    // length. If only negatives exist, the top stays at 0 and the bottom carries
                    // the extent.
                    if (height == 0 && heightmin >= 0) {
                        height = 1;
                    }
                } else {
                    // On reuse only the previous top is kept, while the bottom stays at 0.
                    height = _velocityradarline.Points[0].Y;
                }
                if (_velocityradarline == null) {
                    _velocityradarline = ProfilerPlotHelper.NewRadarLineSeries();
                    _velocityradarline.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    _velocityradarline.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                    _velocityradarline.TrackerFormatString = ProfilerPlotHelper.RadarTrackerFormatString(Profile);
                }
                _velocityradarline.Points.Clear();
                _velocityradarline.Points.Add(new DataPoint(
                    ProfilerPlotHelper.ConvertDistance(Profile, Section.YPos), height));
                _velocityradarline.Points.Add(new DataPoint(
                    ProfilerPlotHelper.ConvertDistance(Profile, Section.YPos), heightmin));
                // UpdateModel may have cleared the series and annotations while these fields still
                // hold the objects, so they are added back only when missing.
                if (!Plot.Series.Contains(_velocityradarline)) {
                    Plot.Series.Add(_velocityradarline);
                }
                if (_velocityradardeviceannotation == null) {
                    _velocityradardeviceannotation = ProfilerPlotHelper.NewRadarDeviceAnnotation(false);
                    _velocityradardeviceannotation.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    _velocityradardeviceannotation.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                }
                _velocityradardeviceannotation.X = _velocityradarline.Points[0].X;
                _velocityradardeviceannotation.Y = _velocityradarline.Points[0].Y;
                if (!Plot.Annotations.Contains(_velocityradardeviceannotation)) {
                    Plot.Annotations.Add(_velocityradardeviceannotation);
                }
            } else {
                if (Plot.Series.Contains(_velocityradarline)) {
                    Plot.Series.Remove(_velocityradarline);
                }
                _velocityradarline = null;
                if (Plot.Annotations.Contains(_velocityradardeviceannotation)) {
                    Plot.Annotations.Remove(_velocityradardeviceannotation);
                }
                _velocityradardeviceannotation = null;
            }
        }

        /// <summary>
        /// Draws the radar line in the profile panel from the first to the last point returned by
        /// ProfileRadar, which reads the current outline. The marker takes X from the first point
        /// and Y from the last. With fewer than two points, or no section, the line and marker are
        /// removed.
        /// </summary>
        private void UpdateRadarProfile(bool invalidate) {
            if (Section != null) {
                List<DataPoint> points = ProfilerPlotCalculations.ProfileRadar(Profile, Section, _profilelineseries.Points);
                if (points.Count > 1) {
                    if (_profileradarline == null) {
                        _profileradarline = ProfilerPlotHelper.NewRadarLineSeries();
                        _profileradarline.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                        _profileradarline.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                        _profileradarline.TrackerFormatString = ProfilerPlotHelper.RadarTrackerFormatString(Profile);
                    }
                    _profileradarline.Points.Clear();
                    _profileradarline.Points.Add(points[0]);
                    if (points.Count > 0) {
                        _profileradarline.Points.Add(points[points.Count - 1]);
                    }
                    if (!Plot.Series.Contains(_profileradarline)) {
                        Plot.Series.Add(_profileradarline);
                    }
                    if (_profileradardeviceannotation == null) {
                        _profileradardeviceannotation = ProfilerPlotHelper.NewRadarDeviceAnnotation(true);
                        _profileradardeviceannotation.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                        _profileradardeviceannotation.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    }
                    _profileradardeviceannotation.X = points[0].X;
                    _profileradardeviceannotation.Y = points[points.Count - 1].Y;
                    if (!Plot.Annotations.Contains(_profileradardeviceannotation)) {
                        Plot.Annotations.Add(_profileradardeviceannotation);
                    }
                } else {
                    if (Plot.Series.Contains(_profileradarline)) {
                        Plot.Series.Remove(_profileradarline);
                    }
                    _profileradarline = null;
                    if (Plot.Annotations.Contains(_profileradardeviceannotation)) {
                        Plot.Annotations.Remove(_profileradardeviceannotation);
                    }
                    _profileradardeviceannotation = null;
                }
            } else {
                if (Plot.Series.Contains(_profileradarline)) {
                    Plot.Series.Remove(_profileradarline);
                }
                _profileradarline = null;
                if (Plot.Annotations.Contains(_profileradardeviceannotation)) {
                    Plot.Annotations.Remove(_profileradardeviceannotation);
                }
                _profileradardeviceannotation = null;
            }
            // UpdatePlot passes true here even though it also invalidates at its end, while
            // UpdateSection passes false and invalidates once itself.
            if (invalidate) {
                Plot.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Sets localized titles and units. A valid profile shows the profile axis in its own panel
        /// and refreshes the profile tracker format. Otherwise the velocity axis starts at the
        /// profile panel's start position, so it stretches across both slices while the profile
        /// axis is hidden.
        /// </summary>
        private void UpdateAxes() {
            HorizontalAxis.Title = LngMng.GetString("ProfileItemPosition");
            HorizontalAxis.Unit = ProfilerPlotHelper.UnitDistance(Profile);
            VerticalAxisVelocity.Title = LngMng.GetString("ParamVelocity");
            VerticalAxisVelocity.Unit = ProfilerPlotHelper.UnitVelocity(Profile);
            if (_profile.Valid) {
                VerticalAxisVelocity.StartPosition = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_START;
                VerticalAxisProfile.IsAxisVisible = true;
                VerticalAxisProfile.Title = LngMng.GetString("ProfileItemZPos");
                VerticalAxisProfile.Unit = ProfilerPlotHelper.UnitDistance(Profile);
                VerticalAxisProfile.StartPosition = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_START;
                VerticalAxisProfile.EndPosition = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_END;
                _profiletrackerformatstring = ProfilerPlotHelper.ProfileTrackerFormatString(Profile);
            } else {
                VerticalAxisVelocity.StartPosition = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_START;
                VerticalAxisProfile.IsAxisVisible = false;
            }
        }
    }
}

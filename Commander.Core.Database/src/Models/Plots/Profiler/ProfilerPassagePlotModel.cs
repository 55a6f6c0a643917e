/*
 * Builds and refreshes an OxyPlot chart of a profiler measurement's selected passage, with a
 * velocity band and a cross-section profile band stacked over one shared horizontal position axis.
 * The constructor and CreateNewPlot set up the three axes. UpdateModel then empties the series and
 * annotations and re-adds hidden profile and roughness lines. UpdatePlot fills in velocity lines
 * and areas, section highlights, the profile outline, water level and a vertical radar marker for
 * the selected section, and UpdateSection refreshes only the section-dependent items when the
 * selection moves. Several steps read series built by earlier ones, so the call order inside
 * UpdatePlot matters.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.Profiler.Plot;
using Commander.Core.Database.Helper.Profiler.Plot.Constants;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Lng;
using MvvmCross.ViewModels;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Plot.Constants;
using Commander.Core.Profile.Models;

namespace Commander.Core.Database.Models.Plots.Profiler
{
    /// <summary>
    /// Only Plot raises a property change, so a bound view notices when the whole model is
    /// replaced; every other piece of state is a private field that the update methods rebuild in
    /// place.
    /// </summary>
    public class ProfilerPassagePlotModel : MvxNotifyPropertyChanged
    {
        public PlotModel Plot
        {
            get { return _plot; }
            set
            {
                _plot = value;
                RaisePropertyChanged(() => Plot);
            }
        }

        /// <summary>
        /// Starts with a model so the constructor's InitModel has somewhere to add axes;
        /// CreateNewPlot replaces it.
        /// </summary>
        private PlotModel _plot = new PlotModel();
        /// <summary>
        /// Cached series that UpdateModel's Series.Clear detaches from the plot while the fields
        /// keep the objects; the update methods either replace them or re-add them when Contains
        /// reports them missing.
        /// </summary>
        private LineSeries _velocitylineseries;
        private AreaSeries _velocityareaseries;
        private AreaSeries _velocityeffectiveareaseries;
        private AreaSeries _velocitysectionareaseries;
        /// <summary>
        /// Series and annotations that come in a variable count per passage or section are tracked
        /// here, so each update can remove exactly the ones it added last time before adding new
        /// ones.
        /// </summary>
        private readonly List<LineSeries> _velocitysectionserieslist = new List<LineSeries>();

        private readonly List<AreaSeries> _profilearealist = new List<AreaSeries>();
        private readonly List<PolygonAnnotation> _profilesectionarealist = new List<PolygonAnnotation>();
        private readonly List<LineSeries> _profilesectionserieslist = new List<LineSeries>();
        private LineSeries _profilelineseries;
        private LineSeries _roughnesslineseries;
        private readonly List<LineSeries> _waterlevellineserieslist = new List<LineSeries>();

        /// <summary>
        /// One radar line and device marker pair for each band; each pair is set back to null
        /// whenever no section is selected, and the profile pair also when its radar calculation
        /// returns fewer than two points.
        /// </summary>
        private LineSeries _velocityradarline;
        private PointAnnotation _velocityradardeviceannotation;
        private LineSeries _profileradarline;
        private PointAnnotation _profileradardeviceannotation;

        /// <summary>
        /// Created in InitModel and given keys, so every series and annotation below binds to one
        /// of them through XAxisKey and YAxisKey.
        /// </summary>
        private LinearAxis HorizontalAxis { get; set; }
        private LinearAxis VerticalAxisVelocity { get; set; }
        private LinearAxis VerticalAxisProfile { get; set; }

        private readonly ProfilerMeasurementObject _measurement;
        private readonly ProfilerProfileObject _profile;

        /// <summary>
        /// Insert position for the velocity-section, profile-section and water-level lines. Index 1
        /// places them right after the profile line that UpdateModel adds first, so they sit ahead
        /// of the series appended later in the collection.
        /// </summary>
        private readonly int _seriesindex = 1;
        // Tracker
        private string _velocitytrackerformatstring = "";
        /// <summary>
        /// Refreshed only by UpdateAxes while the profile is valid, so otherwise it keeps its last
        /// value.
        /// </summary>
        private string _profiletrackerformatstring = "";
        private string _waterleveltrackerformatstring = "";
        /// <summary>
        /// These read the current selection on every access, so after another passage or section is
        /// picked each update method sees the new one without being told. Section is null when no
        /// passage is selected.
        /// </summary>
        private ProfilerPassageObject Passage => _measurement.PassagesList.SelectedItem;
        private ProfilerSectionObject Section => Passage?.SectionsList.SelectedItem;
        private ProfileModel Profile => _measurement?.Profile.Profile;

        private readonly LanguageMng LngMng = LanguageMng.Instance;

        private readonly ConfigObject Config = ConfigObject.Instance;

        /// <summary>
        /// The measurement must be non-null, since its Profile is read here. The axes are added
        /// before any update because UpdateModel writes to them.
        /// </summary>
        public ProfilerPassagePlotModel(ProfilerMeasurementObject measurement)
        {
            _measurement = measurement;
            _profile = _measurement.Profile;
            InitModel();
        }

        /// <summary>
        /// Swaps in a new plot model with fresh axes, then rebuilds all content, including the
        /// section and radar items.
        /// </summary>
        public void CreateNewPlot()
        {
            // This assigns through the Plot setter, so its RaisePropertyChanged tells a bound view
            // about the new model.
            Plot = new PlotModel();
            InitModel();
            // Nulling the cached series and annotations makes UpdateModel and the update methods
            // build new objects for the new model instead of re-adding the ones attached to the
            // old model. The list-held series need no reset here because UpdateModel clears those
            // lists.
            _velocitylineseries = null;
            _velocityareaseries = null;
            _velocityeffectiveareaseries = null;
            _velocitysectionareaseries = null;
            _profilelineseries = null;
            _roughnesslineseries = null;
            _velocityradarline = null;
            _profileradarline = null;
            _velocityradardeviceannotation = null;
            _profileradardeviceannotation = null;
            // UpdateModel runs even when UpdatePlot then returns early because data is loading, so
            // the new model still gets axis titles, font sizes and the hidden base series.
            UpdateModel();
            UpdatePlot(true);
        }

        /// <summary>
        /// Empties the plot down to the hidden profile and roughness lines and redraws it, with
        /// axis ranges chosen by InvalidatePlot.
        /// </summary>
        public void Clear()
        {
            UpdateModel();
            InvalidatePlot();
        }

        /// <summary>
        /// Adds three axes: one horizontal axis shared by both bands and two vertical axes whose
        /// start and end positions split the plot height between velocity and profile.
        /// </summary>
        private void InitModel()
        {
            Plot.IsLegendVisible = false;
            HorizontalAxis = ProfilerPlotHelper.NewHorizontalAxis();
            HorizontalAxis.Key = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
            Plot.Axes.Add(HorizontalAxis);
            VerticalAxisVelocity = ProfilerPlotHelper.NewVerticalAxis();
            VerticalAxisVelocity.StartPosition = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_START;
            VerticalAxisVelocity.EndPosition = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_END;
            VerticalAxisVelocity.Key = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
            // A one-element double array holds 0.0, so an extra gridline is drawn where velocity
            // is zero.
            VerticalAxisVelocity.ExtraGridlines = new double[1];
            Plot.Axes.Add(VerticalAxisVelocity);
            VerticalAxisProfile = ProfilerPlotHelper.NewVerticalAxis();
            VerticalAxisProfile.StartPosition = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_START;
            VerticalAxisProfile.EndPosition = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_END;
            VerticalAxisProfile.Key = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
            Plot.Axes.Add(VerticalAxisProfile);
        }

        /// <summary>
        /// Resets the plot to the base state every redraw starts from: fresh tracker formats and
        /// font sizes, updated axes, no series except the hidden profile and roughness lines, no
        /// annotations, and axes reset to automatic ranges.
        /// </summary>
        private void UpdateModel()
        {
            _velocitytrackerformatstring = ProfilerPlotHelper.VelocityTrackerFormatString(Profile);
            _waterleveltrackerformatstring = ProfilerPlotHelper.ProfilerWaterLevelTrackerFormatString(Profile);
            HorizontalAxis.FontSize = Config.FontSize;
            VerticalAxisVelocity.FontSize = Config.FontSize;
            VerticalAxisProfile.FontSize = Config.FontSize;
            // UpdateAxes must run before the profile lines below get their tracker format, because
            // that is where _profiletrackerformatstring is refreshed.
            UpdateAxes();
            // NaN margins let OxyPlot size each margin automatically from the axis labels.
            Plot.PlotMargins = new OxyThickness(double.NaN);
            // Clearing Series detaches every cached series, but the fields keep their objects. The
            // radar lines are later re-added through their Contains checks, and the profile and
            // roughness lines are re-added right below.
            Plot.Series.Clear();
            _velocitysectionserieslist.Clear();
            _profilearealist.Clear();
            _profilesectionarealist.Clear();
            _profilesectionserieslist.Clear();
            _waterlevellineserieslist.Clear();
            // The profile and roughness lines are created once and reused. After the clear they
            // always sit at indexes 0 and 1, which is what lets _seriesindex insert right after
            // the profile line.
            if (_profilelineseries == null)
            {
                _profilelineseries = ProfilerPlotHelper.NewProfileLineSeries(Profile);
                _profilelineseries.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                _profilelineseries.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
            }

            _profilelineseries.TrackerFormatString = _profiletrackerformatstring;
            // Hidden until UpdateProfileShapes or UpdateProfilePoints fills it, so an invalid
            // profile or an unlisted item type leaves nothing visible.
            _profilelineseries.IsVisible = false;
            Plot.Series.Add(_profilelineseries);
            if (_roughnesslineseries == null)
            {
                _roughnesslineseries = ProfilerPlotHelper.NewProfileLineSeries(Profile);
                _roughnesslineseries.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                _roughnesslineseries.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                // Comes from the same helper as the profile line but is ten percent thicker and
                // has its own color.
                _roughnesslineseries.StrokeThickness *= 1.1d;
                _roughnesslineseries.Color = ProfilePlotConstants.COLORROUGHNESSLINE;
            }

            _roughnesslineseries.TrackerFormatString = _profiletrackerformatstring;
            _roughnesslineseries.IsVisible = false;
            Plot.Series.Add(_roughnesslineseries);
            // Clearing the annotations also removes the section highlights and radar markers until
            // a radar redraw or UpdateSection adds them again.
            Plot.Annotations.Clear();
            Plot.ResetAllAxes();
        }

        /// <summary>
        /// With valid sections the axes are reset, so OxyPlot fits them to the data, and the data
        /// is refreshed. Otherwise each axis is zoomed to its default range and the plot is redrawn
        /// without refreshing data, so an invalid passage still shows a fixed frame.
        /// </summary>
        public void InvalidatePlot()
        {
            if (_measurement.PassagesList.SectionsValid)
            {
                HorizontalAxis.Reset();
                VerticalAxisVelocity.Reset();
                VerticalAxisProfile.Reset();
                Plot.InvalidatePlot(true);
            }
            else
            {
                HorizontalAxis.Zoom(
                    ProfilerPlotConstants.PROFILER_HORIZONTAL_DEFAULT_MINIMUM,
                    ProfilerPlotConstants.PROFILER_HORIZONTAL_DEFAULT_MAXIMUM);
                VerticalAxisVelocity.Zoom(
                    ProfilerPlotConstants.VELOCITY_VERTICAL_DEFAULT_MINIMUM,
                    ProfilerPlotConstants.VELOCITY_VERTICAL_DEFAULT_MAXIMUM);
                VerticalAxisProfile.Zoom(
                    ProfilerPlotConstants.PROFILER_VERTICAL_DEFAULT_MINIMUM,
                    ProfilerPlotConstants.PROFILER_VERTICAL_DEFAULT_MAXIMUM);
                Plot.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Rebuilds everything from the current selection unless the measurement or its profile is
        /// loading, in which case the plot is left untouched. With radar true, the section velocity
        /// area, section profile annotations and radar markers are rebuilt too. With false they
        /// stay off the plot, because UpdateModel has just removed them, until UpdateSection runs.
        /// </summary>
        public void UpdatePlot(bool radar)
        {
            var busy = true;
            if (_measurement != null)
            {
                busy = _measurement.Loading || Profile.Loading;
            }

            if (!busy)
            {
                UpdateModel();
                // UpdateVelocity must come before UpdateAreas, which passes the freshly built
                // _velocitylineseries to VelocityArea.
                if (radar)
                {
                    UpdateSectionVelocity();
                    UpdateVelocity();
                    UpdateVelocitySections();
                    UpdateAreas();
                    UpdateRadarVelocity(false);
                }
                else
                {
                    UpdateVelocity();
                    UpdateVelocitySections();
                    UpdateAreas();
                }

                // Profile content is drawn only for a valid profile, and item types other than the
                // five listed add none. In each branch the profile line is filled first, because
                // UpdateRoughness, the shape-area fallback and UpdateRadarProfile read its points.
                if (_profile.Valid)
                {
                    switch (Profile.ItemType)
                    {
                        case ProfileItemTypes.Circle:
                        case ProfileItemTypes.CircleSegment:
                        case ProfileItemTypes.Rectangle:
                        case ProfileItemTypes.Trapeze:
                            UpdateProfileShapes();
                            UpdateRoughness();
                            UpdateAreaShapes();
                            if (radar)
                            {
                                UpdateSectionProfileShapes();
                            }

                            UpdateProfileSections();
                            UpdateWaterLevel();
                            if (radar)
                            {
                                UpdateRadarProfile(true);
                            }

                            break;
                        // Point profiles use the point-based calculations for the line, areas and
                        // section annotations; the section, water-level and radar steps are the
                        // same as in the shape branch.
                        case ProfileItemTypes.Point:
                            UpdateProfilePoints();
                            UpdateRoughness();
                            UpdateAreaPoints();
                            if (radar)
                            {
                                UpdateSectionProfilePoints();
                            }

                            UpdateProfileSections();
                            UpdateWaterLevel();
                            if (radar)
                            {
                                UpdateRadarProfile(true);
                            }

                            break;
                    }
                }

                Plot.InvalidatePlot(true);
            }
        }


        //Velocity Measurement
        private void UpdateVelocity()
        {
            // A new series is built on every call instead of reusing the old one, so the previous
            // instance is removed first; Contains is false for null, which covers the first call.
            if (Plot.Series.Contains(_velocitylineseries))
            {
                Plot.Series.Remove(_velocitylineseries);
            }

            if (Passage != null)
            {
                // ColorIndex gives one fixed value in Profile program mode and the passage index
                // otherwise.
                var colnr = ColorIndex();
                _velocitylineseries = ProfilerPlotHelper.NewVelocityLineSeries(true, colnr, Passage.Active);
                _velocitylineseries.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                _velocitylineseries.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                _velocitylineseries.TrackerFormatString = _velocitytrackerformatstring;
                _velocitylineseries.Points.Clear();
                _velocitylineseries.Points.AddRange(ProfilerPlotCalculations.VelocityPoints(Profile, Passage));
                // Hidden when the calculation returns no points, so an empty passage still adds a
                // series, just an invisible one.
                _velocitylineseries.IsVisible = _velocitylineseries.Points.Count > 0;
                Plot.Series.Add(_velocitylineseries);
            }
        }

        /// <summary>
        /// Removes the per-section velocity lines from the last call through the tracking list,
        /// then inserts one line per non-empty point list from index 1 on. Example: lists with 4, 0
        /// and 5 points give two series at indexes 1 and 2; the empty list uses no slot.
        /// </summary>
        private void UpdateVelocitySections()
        {
            foreach (var ser in _velocitysectionserieslist)
            {
                if (Plot.Series.Contains(ser))
                {
                    Plot.Series.Remove(ser);
                }
            }

            _velocitysectionserieslist.Clear();
            if (Passage != null)
            {
                var colnr = ColorIndex();
                int temppos = _seriesindex;
                foreach (var points in ProfilerPlotCalculations.VelocitySections(Profile, Passage))
                {
                    if (points.Count > 0)
                    {
                        var velocitylineseries =
                            ProfilerPlotHelper.NewVelocitySectionLineSeries(colnr, Passage.Active, false);
                        velocitylineseries.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                        velocitylineseries.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                        velocitylineseries.Points.AddRange(points);
                        velocitylineseries.TrackerFormatString = _velocitytrackerformatstring;
                        _velocitysectionserieslist.Add(velocitylineseries);
                        Plot.Series.Insert(temppos, velocitylineseries);
                        temppos += 1;
                    }
                }
            }
        }

        /// <summary>
        /// A single VelocityArea call supplies both areas: Item1 fills the first area and Item2 the
        /// effective area, each hidden when its list is empty. If Passage is null, the old areas
        /// are removed and nothing replaces them.
        /// </summary>
        private void UpdateAreas()
        {
            if (Plot.Series.Contains(_velocityareaseries))
            {
                Plot.Series.Remove(_velocityareaseries);
            }

            if (Plot.Series.Contains(_velocityeffectiveareaseries))
            {
                Plot.Series.Remove(_velocityeffectiveareaseries);
            }

            if (Passage != null)
            {
                var colnr = ColorIndex();
                Tuple<List<DataPoint>, List<DataPoint>> velocityarealist;
                velocityarealist = ProfilerPlotCalculations.VelocityArea(Profile, Passage, _velocitylineseries);
                _velocityareaseries = ProfilerPlotHelper.NewVelocityAreaSeries(false, colnr, Passage.Active);
                _velocityareaseries.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                _velocityareaseries.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                _velocityareaseries.TrackerFormatString = _velocitytrackerformatstring;
                _velocityareaseries.Points.AddRange(velocityarealist.Item1);
                _velocityareaseries.IsVisible = _velocityareaseries.Points.Count > 0;
                Plot.Series.Add(_velocityareaseries);
                _velocityeffectiveareaseries = ProfilerPlotHelper.NewVelocityAreaSeries(true, colnr, Passage.Active);
                _velocityeffectiveareaseries.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                _velocityeffectiveareaseries.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                _velocityeffectiveareaseries.TrackerFormatString = _velocitytrackerformatstring;
                _velocityeffectiveareaseries.Points.AddRange(velocityarealist.Item2);
                _velocityeffectiveareaseries.IsVisible = _velocityeffectiveareaseries.Points.Count > 0;
                Plot.Series.Add(_velocityeffectiveareaseries);
            }
        }


        /// <summary>
        /// Refills the reused profile line in place from the point calculation; visibility follows
        /// whether any point came back.
        /// </summary>
        private void UpdateProfilePoints()
        {
            _profilelineseries.Points.Clear();
            _profilelineseries.Points.AddRange(ProfilerPlotCalculations.ProfilePoints(Profile));
            _profilelineseries.IsVisible = _profilelineseries.Points.Count > 0;
        }


        /// <summary>
        /// Counterpart of UpdateProfilePoints that uses the shape calculation for circle, circle
        /// segment, rectangle and trapeze profiles.
        /// </summary>
        private void UpdateProfileShapes()
        {
            _profilelineseries.Points.Clear();
            _profilelineseries.Points.AddRange(ProfilerPlotCalculations.ProfileShapes(Profile));
            _profilelineseries.IsVisible = _profilelineseries.Points.Count > 0;
        }

        /// <summary>
        /// Roughness is drawn only when the roughness list has more than one item; with zero or one
        /// item the line stays empty and hidden. The calculation takes the profile line series, so
        /// the profile must be filled first.
        /// </summary>
        private void UpdateRoughness()
        {
            _roughnesslineseries.Points.Clear();
            if (Profile.RoughnessList.RoughnessItems.Count > 1)
            {
                _roughnesslineseries.Points.AddRange(
                    ProfilerPlotCalculations.ProfileRoughness(Profile, _profilelineseries));
            }

            _roughnesslineseries.IsVisible = _roughnesslineseries.Points.Count > 0;
        }

        /// <summary>
        /// Rebuilds the discharge areas for point profiles. The per-passage lists come first, and
        /// only when there are none does the single calculation-item area take their place in the
        /// same loop.
        /// </summary>
        private void UpdateAreaPoints()
        {
            foreach (var ser in _profilearealist)
            {
                if (Plot.Series.Contains(ser))
                {
                    Plot.Series.Remove(ser);
                }
            }

            _profilearealist.Clear();
            //Points
            var linelist = ProfilerPlotCalculations.ProfileAreaPointsMulti(Profile, Passage);
            if (linelist.Count == 0)
            {
                var points = ProfilerPlotCalculations.ProfileAreaPointsCalculationItem(Profile);
                if (points.Count > 0)
                {
                    linelist.Add(points);
                }
            }

            foreach (var points in linelist)
            {
                if (points.Count > 0)
                {
                    var area = ProfilerPlotHelper.NewDischargeAreaSeries();
                    area.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    area.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    area.TrackerFormatString = _profiletrackerformatstring;
                    // Points takes the whole outline, while Points2 takes only its first and last
                    // point, so the AreaSeries fills between the outline and the straight line
                    // joining its ends. Example: (0,2), (1,0), (2,2) gives Points2 (0,2), (2,2),
                    // filling the dip below y 2. A one-point list puts that point in Points2 once.
                    for (int i = 0; i < points.Count; i++)
                    {
                        area.Points.Add(points[i]);
                        if (i == 0)
                        {
                            area.Points2.Add(points[i]);
                        }
                        else if (i == points.Count - 1)
                        {
                            area.Points2.Add(points[i]);
                        }
                    }

                    _profilearealist.Add(area);
                    Plot.Series.Add(area);
                }
            }
        }

        /// <summary>
        /// Shape counterpart of UpdateAreaPoints. Its fallback calculation takes the current
        /// profile line points, so UpdateProfileShapes must run before it.
        /// </summary>
        private void UpdateAreaShapes()
        {
            foreach (var ser in _profilearealist)
            {
                if (Plot.Series.Contains(ser))
                {
                    Plot.Series.Remove(ser);
                }
            }

            _profilearealist.Clear();

            //Shapes
            var linelist = ProfilerPlotCalculations.ProfileAreaShapesMulti(Profile, Passage);
            if (linelist.Count == 0)
            {
                var points = ProfilerPlotCalculations.ProfileAreaShapesCalculationItem(Profile,
                    _profilelineseries.Points);
                if (points.Count > 0)
                {
                    linelist.Add(points);
                }
            }

            foreach (var points in linelist)
            {
                if (points.Count > 0)
                {
                    var area = ProfilerPlotHelper.NewDischargeAreaSeries();
                    area.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    area.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    area.TrackerFormatString = _profiletrackerformatstring;
                    for (int i = 0; i < points.Count; i++)
                    {
                        area.Points.Add(points[i]);
                        if (i == 0)
                        {
                            area.Points2.Add(points[i]);
                        }
                        else if (i == points.Count - 1)
                        {
                            area.Points2.Add(points[i]);
                        }
                    }

                    _profilearealist.Add(area);
                    Plot.Series.Add(area);
                }
            }
        }

        //Measurement Section
        internal void UpdateSection()
        {
            // Refreshes only what depends on the selected section, without clearing the plot
            // through UpdateModel, and skips all work while data loads. UpdateRadarProfile is
            // called without its own invalidate because the plot is invalidated once at the end.
            var busy = true;
            if (_measurement != null)
            {
                busy = _measurement.Loading || Profile.Loading;
            }

            if (!busy)
            {
                UpdateSectionVelocity();
                UpdateRadarVelocity(false);
                if (_profile.Valid)
                {
                    switch (Profile.ItemType)
                    {
                        case ProfileItemTypes.Circle:
                        case ProfileItemTypes.CircleSegment:
                        case ProfileItemTypes.Rectangle:
                        case ProfileItemTypes.Trapeze:
                            UpdateSectionProfileShapes();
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
        /// Replaces the section highlight annotations for point profiles. The insert position is
        /// capped at the annotation count because the collection can be empty after UpdateModel:
        /// with zero annotations, position 1 becomes 0 instead of an insert past the end.
        /// </summary>
        private void UpdateSectionProfilePoints()
        {
            foreach (var ser in _profilesectionarealist)
            {
                if (Plot.Annotations.Contains(ser))
                {
                    Plot.Annotations.Remove(ser);
                }
            }

            _profilesectionarealist.Clear();
            int temppos = _seriesindex;
            if (Plot.Annotations.Count < temppos)
            {
                temppos = Plot.Annotations.Count;
            }

            foreach (var points in ProfilerPlotCalculations.ProfileSectionPointsMulti(Profile, Section))
            {
                if (points.Count > 0)
                {
                    var filternrrangearea = ProfilerPlotHelper.NewSectionAreaAnnotation();
                    filternrrangearea.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    filternrrangearea.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    filternrrangearea.Points.AddRange(points);
                    _profilesectionarealist.Add(filternrrangearea);
                    Plot.Annotations.Insert(temppos, filternrrangearea);
                    temppos += 1;
                }
            }
        }

        /// <summary>
        /// Shape-profile counterpart of UpdateSectionProfilePoints, using the section area
        /// calculation and the same position cap.
        /// </summary>
        private void UpdateSectionProfileShapes()
        {
            foreach (var ser in _profilesectionarealist)
            {
                if (Plot.Annotations.Contains(ser))
                {
                    Plot.Annotations.Remove(ser);
                }
            }

            _profilesectionarealist.Clear();
            int temppos = _seriesindex;
            if (Plot.Annotations.Count < temppos)
            {
                temppos = Plot.Annotations.Count;
            }

            foreach (var points in ProfilerPlotCalculations.ProfileSectionAreasMulti(Profile, Section))
            {
                if (points.Count > 0)
                {
                    var filternrrangearea = ProfilerPlotHelper.NewSectionAreaAnnotation();
                    filternrrangearea.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    filternrrangearea.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    filternrrangearea.Points.AddRange(points);
                    _profilesectionarealist.Add(filternrrangearea);
                    Plot.Annotations.Insert(temppos, filternrrangearea);
                    temppos += 1;
                }
            }
        }

        /// <summary>
        /// Replaces the profile section lines, inserting from index 1. No cap is needed, because
        /// UpdateModel always leaves the profile and roughness lines in Series before this runs.
        /// </summary>
        private void UpdateProfileSections()
        {
            foreach (var ser in _profilesectionserieslist)
            {
                if (Plot.Series.Contains(ser))
                {
                    Plot.Series.Remove(ser);
                }
            }

            _profilesectionserieslist.Clear();
            int temppos = _seriesindex;
            foreach (var points in ProfilerPlotCalculations.ProfileSections(Profile, Passage))
            {
                if (points.Count > 0)
                {
                    var profilelineseries = ProfilerPlotHelper.NewProfileSectionLineSeries();
                    profilelineseries.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    profilelineseries.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    profilelineseries.TrackerFormatString = _profiletrackerformatstring;
                    profilelineseries.Points.AddRange(points);
                    _profilesectionserieslist.Add(profilelineseries);
                    Plot.Series.Insert(temppos, profilelineseries);
                    temppos += 1;
                }
            }
        }

        /// <summary>
        /// Rebuilds the highlighted velocity area for the selected section, passing the passage
        /// index directly rather than ColorIndex. It is appended at the end, after the per-section
        /// lines inserted near the front.
        /// </summary>
        private void UpdateSectionVelocity()
        {
            if (Plot.Series.Contains(_velocitysectionareaseries))
            {
                Plot.Series.Remove(_velocitysectionareaseries);
            }

            if (Passage != null)
            {
                _velocitysectionareaseries =
                    ProfilerPlotHelper.NewVelocitySectionAreaSeries(Passage.Index, Passage.Active);
                _velocitysectionareaseries.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                _velocitysectionareaseries.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                _velocitysectionareaseries.TrackerFormatString = _velocitytrackerformatstring;
                _velocitysectionareaseries.Points.AddRange(
                    ProfilerPlotCalculations.VelocitySectionPoints(Profile, Passage, Section));
                _velocitysectionareaseries.IsVisible = _velocitysectionareaseries.Points.Count > 0;
                Plot.Series.Add(_velocitysectionareaseries);
            }
        }

        /// <summary>
        /// Replaces the water-level lines with one per non-empty point list from the passage,
        /// inserted from index 1 like the other section-dependent lines and given their own tracker
        /// format.
        /// </summary>
        private void UpdateWaterLevel()
        {
            foreach (var ser in _waterlevellineserieslist)
            {
                if (Plot.Series.Contains(ser))
                {
                    Plot.Series.Remove(ser);
                }
            }

            _waterlevellineserieslist.Clear();
            int temppos = _seriesindex;
            foreach (var points in ProfilerPlotCalculations.ProfileWaterLevel(Profile, Passage))
            {
                if (points.Count > 0)
                {
                    var waterlevellineseries = ProfilerPlotHelper.NewDischargeLineSeries(true, true);
                    waterlevellineseries.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    waterlevellineseries.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    waterlevellineseries.TrackerFormatString = _waterleveltrackerformatstring;
                    waterlevellineseries.Points.AddRange(points);
                    _waterlevellineserieslist.Add(waterlevellineseries);
                    Plot.Series.Insert(temppos, waterlevellineseries);
                    temppos += 1;
                }
            }
        }

        /// <summary>
        /// Places a vertical line at the selected section's position on the velocity band, running
        /// from a top value down to the lowest active velocity, with a device marker at its top.
        /// With no section, both items are removed and set to null.
        /// </summary>
        private void UpdateRadarVelocity(bool calculate)
        {
            if (Section != null)
            {
                double ypos = 0;
                double maxvalue = 0;
                double minvalue = 0;
                // With calculate false, or no line yet, the range is recomputed from the sections.
                // Otherwise the existing line's top Y is kept as maxvalue and minvalue stays 0.
                if (!calculate || _velocityradarline == null)
                {
                    // Both bounds start at 0, so maxvalue is never below 0 and minvalue never
                    // above it. Example: active velocities 0.4, -0.1 and 0.8 give maxvalue 0.8
                    // before ConvertVelocity and minvalue -0.1; inactive sections are skipped.
                    foreach (var section in Passage.SectionsList.SectionItems)
                    {
                        if (section.Active)
                        {
                            if (section.Velocity > maxvalue)
                            {
                                maxvalue = section.Velocity;
                            }

                            if (section.Velocity < minvalue)
                            {
                                minvalue = section.Velocity;
                            }
                        }
                    }

                    maxvalue = ProfilerPlotHelper.ConvertVelocity(maxvalue);
                    // When no active section has a nonzero velocity, or none is active, both
                    // bounds are 0; maxvalue becomes 1 so the line still has height.
                    if (maxvalue == 0 && minvalue >= 0)
                    {
                        maxvalue = 1;
                    }
                }
                else
                {
                    // Points[0] is always the top point written below, so its Y is the previous
                    // maxvalue.
                    maxvalue = _velocityradarline.Points[0].Y;
                }

                if (_velocityradarline == null)
                {
                    _velocityradarline = ProfilerPlotHelper.NewRadarLineSeries();
                    _velocityradarline.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    _velocityradarline.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                    _velocityradarline.TrackerFormatString =
                        ProfilerPlotHelper.RadarTrackerFormatString(Profile);
                }

                // Both points share this X, the section's YPos passed through ConvertDistance for
                // the profile, so the line is vertical.
                ypos = ProfilerPlotHelper.ConvertDistance(Profile, Section.YPos);
                _velocityradarline.Points.Clear();
                _velocityradarline.Points.Add(new DataPoint(ypos, maxvalue));
                _velocityradarline.Points.Add(new DataPoint(ypos, minvalue));
                // The line object can survive UpdateModel's Series.Clear, so it is re-added only
                // when missing, which also keeps it from being added twice.
                if (!Plot.Series.Contains(_velocityradarline))
                {
                    Plot.Series.Add(_velocityradarline);
                }

                if (_velocityradardeviceannotation == null)
                {
                    _velocityradardeviceannotation = ProfilerPlotHelper.NewRadarDeviceAnnotation(false);
                    _velocityradardeviceannotation.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                    _velocityradardeviceannotation.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_KEY;
                }

                // The device marker sits on the first point, the top of the line.
                _velocityradardeviceannotation.X = _velocityradarline.Points[0].X;
                _velocityradardeviceannotation.Y = _velocityradarline.Points[0].Y;
                if (!Plot.Annotations.Contains(_velocityradardeviceannotation))
                {
                    Plot.Annotations.Add(_velocityradardeviceannotation);
                }
            }
            else
            {
                if (Plot.Series.Contains(_velocityradarline))
                {
                    Plot.Series.Remove(_velocityradarline);
                }

                _velocityradarline = null;
                if (Plot.Annotations.Contains(_velocityradardeviceannotation))
                {
                    Plot.Annotations.Remove(_velocityradardeviceannotation);
                }

                _velocityradardeviceannotation = null;
            }
        }

        /// <summary>
        /// Draws the profile-band radar line from the first to the last point that ProfileRadar
        /// returns from the current profile line points, with the device marker at the first
        /// point's X and the last point's Y. Fewer than two points, or no section, removes both
        /// items and sets them to null. With invalidate true the plot is redrawn at once.
        /// </summary>
        private void UpdateRadarProfile(bool invalidate)
        {
            if (Section != null)
            {
                var pointlist = ProfilerPlotCalculations.ProfileRadar(Profile, Section,
                    _profilelineseries.Points);
                if (pointlist.Count > 1)
                {
                    if (_profileradarline == null)
                    {
                        _profileradarline = ProfilerPlotHelper.NewRadarLineSeries();
                        _profileradarline.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                        _profileradarline.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                        _profileradarline.TrackerFormatString =
                            ProfilerPlotHelper.RadarTrackerFormatString(Profile);
                    }

                    _profileradarline.Points.Clear();
                    _profileradarline.Points.Add(pointlist[0]);
                    if (pointlist.Count > 0)
                    {
                        _profileradarline.Points.Add(pointlist[pointlist.Count - 1]);
                    }

                    if (!Plot.Series.Contains(_profileradarline))
                    {
                        Plot.Series.Add(_profileradarline);
                    }

                    if (_profileradardeviceannotation == null)
                    {
                        _profileradardeviceannotation = ProfilerPlotHelper.NewRadarDeviceAnnotation(true);
                        _profileradardeviceannotation.XAxisKey = ProfilerPlotConstants.AXIS_HORIZONTAL_KEY;
                        _profileradardeviceannotation.YAxisKey = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_KEY;
                    }

                    _profileradardeviceannotation.X = pointlist[0].X;
                    _profileradardeviceannotation.Y = pointlist[pointlist.Count - 1].Y;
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

            if (invalidate)
            {
                Plot.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Sets titles from the language manager and units from the profile. With a valid profile,
        /// both vertical axes take their own positions and the profile tracker format is refreshed.
        /// Otherwise the profile axis is hidden and the velocity axis start moves to the profile
        /// start position. The valid branch sets the velocity start back because an earlier pass
        /// may have moved it.
        /// </summary>
        private void UpdateAxes()
        {
            HorizontalAxis.Title = LngMng.GetString("ProfileItemPosition");
            HorizontalAxis.Unit = ProfilerPlotHelper.UnitDistance(Profile);
            VerticalAxisVelocity.Title = LngMng.GetString("ParamVelocity");
            VerticalAxisVelocity.Unit = ProfilerPlotHelper.UnitVelocity(Profile);
            if (_profile.Valid)
            {
                VerticalAxisVelocity.StartPosition =
                    ProfilerPlotConstants.AXIS_VERTICAL_VELOCITY_START;
                VerticalAxisProfile.IsAxisVisible = true;
                VerticalAxisProfile.Title = LngMng.GetString("ProfileItemZPos");
                VerticalAxisProfile.Unit = ProfilerPlotHelper.UnitDistance(Profile);
                VerticalAxisProfile.StartPosition = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_START;
                VerticalAxisProfile.EndPosition = ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_END;
                _profiletrackerformatstring = ProfilerPlotHelper.ProfileTrackerFormatString(Profile);
            }
            else
            {
                VerticalAxisVelocity.StartPosition =
                    ProfilerPlotConstants.AXIS_VERTICAL_PROFILE_START;
                VerticalAxisProfile.IsAxisVisible = false;
            }
        }

        /// <summary>
        /// Outside Profile program mode this reads Passage.Index, so it needs a selected passage;
        /// each caller checks Passage first.
        /// </summary>
        private int ColorIndex()
        {
            if (Config.ProgramMode == ProgramMode.Profile)
            {
                return ProfilerPlotConstants.COLORINDEX_VELOCITY_MEASUREMENT;
            }

            return Passage.Index;
        }
    }
}

/*
 * Draws a cross-section profile with OxyPlot and keeps the drawing in step with a ProfileModel. It
 * shows the profile outline, roughness zones, the water and sediment areas, discharge level lines,
 * a selected point and a radar marker. UpdatePlot is the main entry point: with rescale it first
 * rebuilds the series list through UpdateModel, then fills each series for the current profile
 * mode, and then either rescales the axes through InvalidatePlot or only redraws. The roughness
 * and area builders read the points already placed in the profile line series, so that series has
 * to be filled first. AxisChanged keeps the two vertical axes and the axes of the profile's
 * PlotModelKFactor in step. The mouse handlers let discharge lines and the radar line be dragged
 * and write the new positions back into the profile.
 */
using MvvmCross.ViewModels;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Equations;
using Commander.Core.Profile.Helper.Plot;
using Commander.Core.Profile.Helper.Plot.Constants;
using Commander.Core.Profile.Models.Items;
using Melvato.Core.Common.Helpers;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Profile.Models.Plots
{
    public class ProfilePlotModel : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// The model bound to the views. CreateNewPlot replaces it, and InitModel then adds a fresh
        /// set of axes to the new model.
        /// </summary>
        private PlotModel _plot = new PlotModel();
        /// <summary>
        /// The profile outline, filled in every mode. UpdateRoughnessShapes and
        /// UpdateAreaShapesAndForm clip its points, so it must be filled before either of them
        /// runs.
        /// </summary>
        private LineSeries _profilelineseries;
        /// <summary>
        /// Shows every profile item, inactive ones included, and only in Points mode when at least
        /// one item is inactive.
        /// </summary>
        private LineSeries _profilebaselineseries;
        /// <summary>
        /// Holds the clipped roughness runs, with one NaN point after each run so that OxyPlot
        /// draws separate pieces.
        /// </summary>
        private LineSeries _roughnesslineseries;
        /// <summary>
        /// Holds a single point at the selected profile item when selection plotting is enabled.
        /// </summary>
        private LineSeries _profileselectedpointseries;
        /// <summary>
        /// Water polygon, re-added to the annotations only when it has points after a rebuild.
        /// </summary>
        private PolygonAnnotation _profileareaannotation;
        /// <summary>
        /// Sediment polygon, filled only in Shape and Form mode when the profile has a positive
        /// sediment value.
        /// </summary>
        private PolygonAnnotation _profilesedimentareaannotation;
        /// <summary>
        /// Bottom axis keyed "AxisProfile". Every series and annotation in this class binds to it
        /// through XAxisKey.
        /// </summary>
        private LinearAxis _horizontalaxis = new LinearAxis();
        /// <summary>
        /// Top axis that exists only to show a caption. Its labels are transparent and it has no
        /// ticks.
        /// </summary>
        private LinearAxis _horizontalaxistitle = new LinearAxis();
        /// <summary>
        /// Left vertical axis. It is the reference that the right axis and the linked plot's
        /// vertical axis are zoomed to.
        /// </summary>
        private LinearAxis _verticalaxis = new LinearAxis();
        /// <summary>
        /// Right vertical axis, hidden unless UpdateAxes turns it on. It always shows the same
        /// range as the left axis, with its own labels.
        /// </summary>
        private LinearAxis _verticalaxis2 = new LinearAxis();
        /// <summary>
        /// Left-axis maximum cached at the end of InvalidatePlot. It is NaN until the first
        /// rescale, and DistortionChanged reads it.
        /// </summary>
        private double _verticalmaximum = double.NaN;
        /// <summary>
        /// Bottom-axis maximum cached together with _verticalmaximum, for the same use.
        /// </summary>
        private double _horizontalmaximum = double.NaN;
        /// <summary>
        /// Holds only those area points that lie exactly on the sediment level. Together they draw
        /// the sediment surface line.
        /// </summary>
        private LineSeries _sedimentlineseries;
        /// <summary>
        /// A single-point series at the upper end of the radar line. It has zero stroke thickness
        /// and carries the radar tracker text.
        /// </summary>
        private LineSeries _radarlineseries;
        /// <summary>
        /// Vertical line annotation for the radar. It is the line that OnMouseDown and OnMouseMove
        /// treat as the vertical, horizontally draggable line.
        /// </summary>
        private LineAnnotation _radarannotation;
        /// <summary>
        /// Marker drawn at the upper end of the radar line. OnMouseMove moves it along with the
        /// radar line.
        /// </summary>
        private PointAnnotation _radardeviceannotation;
        /// <summary>
        /// Key: a discharge line currently on the plot. Value: whether that line qualified for drag
        /// handlers when it was created. MouseIsEnabled uses the value to decide which lines to
        /// rewire.
        /// </summary>
        private readonly Dictionary<LineAnnotation, bool> _profiledischargeannotations = new Dictionary<LineAnnotation, bool>();
        /// <summary>
        /// Starts true. MouseEventsActive attaches handlers only while this is set.
        /// </summary>
        private bool _mouseisenabled = true;
        /// <summary>
        /// True only between a mouse-down on a draggable line and the next mouse-up. OnMouseUp
        /// clears it in its finally block.
        /// </summary>
        private bool _mouseactive;
        /// <summary>
        /// The line grabbed by the last left mouse-down, or null when nothing was grabbed.
        /// </summary>
        private LineAnnotation _mouselineannotation;
        /// <summary>
        /// Pointer position in data coordinates at the previous mouse event. Drags move the line by
        /// the difference from this point.
        /// </summary>
        private DataPoint _mouselastpoint = DataPoint.Undefined;
        /// <summary>
        /// True while AxisChanged is running. Zooms made by the handler itself are therefore
        /// ignored when they raise the event again.
        /// </summary>
        private bool _isinternalaxischange;
        /// <summary>
        /// Unit text for the axis titles, refreshed on every UpdateModel.
        /// </summary>
        private string _unitdistance = "";
        /// <summary>
        /// Tracker format shared by the profile-related series, refreshed on every UpdateModel.
        /// </summary>
        private string _seriestrackerprofile = "";
        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;
        /// <summary>
        /// Supplies all data, flags and modes. It is set once in the constructor.
        /// </summary>
        private readonly ProfileModel _profile;

        /// <summary>
        /// Assigning a new model raises a change notification, so bound views switch to it.
        /// </summary>
        public PlotModel Plot
        {
            get => _plot;
            set
            {
                _plot = value;
                RaisePropertyChanged(() => Plot);
            }
        }

        /// <summary>
        /// Exposed so that another plot model can reset or zoom this axis. This class does the same
        /// with the axes of PlotModelKFactor in AxisChanged.
        /// </summary>
        internal LinearAxis HorizontalAxis => _horizontalaxis;

        /// <summary>
        /// Exposed for the same cross-plot zoom syncing as HorizontalAxis.
        /// </summary>
        internal LinearAxis VerticalAxis => _verticalaxis;

        /// <summary>
        /// Toggles mouse handlers on the discharge lines that were made draggable, but only on the
        /// Windows platform. MouseEventsActive also checks _mouseisenabled, so lines created
        /// while the mouse is disabled stay inert.
        /// </summary>
        public bool MouseIsEnabled
        {
            set
            {
                // Assigning the current value does nothing, so this setter never wires the same
                // handlers twice.
                if (_mouseisenabled != value)
                {
                    _mouseisenabled = value;
                    // On other platforms only the flag changes. The stored flag still gates later
                    // calls of MouseEventsActive.
                    if (Config.ProgramPlatform == ProgramPlatform.Windows)
                    {
                        foreach (KeyValuePair<LineAnnotation, bool> item in _profiledischargeannotations)
                        {
                            // A line that did not qualify (Value false) is always sent to the
                            // detach branch. Removing a handler that was never added has no effect
                            // on a .NET event.
                            MouseEventsActive(item.Key, _mouseisenabled && item.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read by the linked plot model. While this plot is inside its own AxisChanged, the other
        /// plot does not drive this plot's axes back.
        /// </summary>
        internal bool IsInternalAxisChange => _isinternalaxischange;

        /// <summary>
        /// Only the axes are created here. The series and area annotations stay null until
        /// UpdateModel runs through UpdatePlot(true), Clear or CreateNewPlot.
        /// </summary>
        public ProfilePlotModel(ProfileModel profile)
        {
            _profile = profile;
            InitModel();
        }

        /// <summary>
        /// Replaces the PlotModel entirely, so the series and annotations are nulled to force
        /// UpdateModel to create fresh instances for the new model. The new model is assigned
        /// through Plot, so bound views get the new model.
        /// </summary>
        public void CreateNewPlot()
        {
            // InitModel creates new axis objects for the new model. The old axes and any handlers
            // still attached to them stay with the discarded model.
            Plot = new PlotModel();
            InitModel();
            _profilelineseries = null;
            _profilebaselineseries = null;
            _roughnesslineseries = null;
            _profileselectedpointseries = null;
            _sedimentlineseries = null;
            _radarlineseries = null;
            _profileareaannotation = null;
            _profilesedimentareaannotation = null;
            _radarannotation = null;
            _radardeviceannotation = null;
            // UpdatePlot(true) rebuilds and fills the series and then rescales. While the profile
            // is loading it returns at once, which leaves the new model with its series hidden.
            UpdateModel();
            UpdatePlot(true);
        }

        /// <summary>
        /// Leaves every series hidden and every annotation removed, then rescales. With no profile
        /// items the axes fall back to the default ranges.
        /// </summary>
        public void Clear()
        {
            // UpdateModel hides all series and clears the annotations. No Update method runs
            // afterwards, so nothing is shown again.
            UpdateModel();
            InvalidatePlot();
        }

        private void InitModel()
        {
            // No legend is drawn. Series are told apart by their styles and tracker texts.
            Plot.IsLegendVisible = false;

            // IntervalLength sets the target on-screen spacing between major ticks. The start and
            // end positions may later be swapped by UpdateAxes when YInversion is set.
            _horizontalaxis = new LinearAxis
            {
                Title = "",
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                IntervalLength = 100,
                StartPosition = ProfilePlotConstants.HORIZONTAL_STARTPOSITION,
                EndPosition = ProfilePlotConstants.HORIZONTAL_ENDPOSITION,
                Key = "AxisProfile"
            };
            // The axes are added in a fixed order: bottom, top, left, right.
            Plot.Axes.Add(_horizontalaxis);

            // The title distance and the zero tick sizes place the caption close above the plot
            // area. It spans the same fraction of the width as the bottom axis.
            _horizontalaxistitle = new LinearAxis
            {
                Title = "",
                AxisTitleDistance = 6,
                Position = AxisPosition.Top,
                MajorGridlineStyle = LineStyle.None,
                MinorGridlineStyle = LineStyle.None,
                MajorTickSize = 0,
                MinorTickSize = 0,
                TextColor = OxyColors.Transparent,
                StartPosition = ProfilePlotConstants.HORIZONTAL_STARTPOSITION,
                EndPosition = ProfilePlotConstants.HORIZONTAL_ENDPOSITION
            };
            Plot.Axes.Add(_horizontalaxistitle);

            _verticalaxis = new LinearAxis
            {
                Title = "",
                Position = AxisPosition.Left,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                StartPosition = ProfilePlotConstants.VERTICAL_STARTPOSITION,
                EndPosition = ProfilePlotConstants.VERTICAL_ENDPOSITION
            };
            Plot.Axes.Add(_verticalaxis);

            // The LabelFormatter hands each tick value to ProfilePlotHelper, so this axis can
            // label the same range differently from the left one.
            _verticalaxis2 = new LinearAxis
            {
                Title = "",
                Position = AxisPosition.Right,
                MajorGridlineStyle = LineStyle.None,
                MinorGridlineStyle = LineStyle.None,
                LabelFormatter = VerticalAxis2LabelFormatter,
                IsAxisVisible = false,
                StartPosition = ProfilePlotConstants.VERTICAL_STARTPOSITION,
                EndPosition = ProfilePlotConstants.VERTICAL_ENDPOSITION
            };
            Plot.Axes.Add(_verticalaxis2);
        }

        /// <summary>
        /// Rebuilds the series list and clears annotations while reusing the existing series
        /// objects; only nulled fields are recreated. Every series starts hidden, and each Update
        /// method shows its series only when there is data for it. The series are added in a fixed
        /// order, which also sets their drawing order.
        /// </summary>
        private void UpdateModel()
        {
            // Computed once per rebuild and reused by every series below. A change of units
            // appears only after the next rebuild.
            _unitdistance = ProfilePlotHelper.UnitDistance(_profile);
            _seriestrackerprofile = ProfilePlotHelper.ProfileTrackerFormatString(_profile);
            // Handlers are detached here and reattached in InvalidatePlot. Calling UpdateModel
            // without a later InvalidatePlot leaves axis syncing off.
            _horizontalaxis.AxisChanged -= AxisChanged;
            _verticalaxis.AxisChanged -= AxisChanged;
            _verticalaxis2.AxisChanged -= AxisChanged;
            // The title axis gets half the font size for its invisible labels and the full size
            // for its title, so only the caption takes up room.
            _horizontalaxis.FontSize = Config.FontSize;
            _horizontalaxistitle.FontSize = (Config.FontSize / 2);
            _horizontalaxistitle.TitleFontSize = Config.FontSize;
            _verticalaxis.FontSize = Config.FontSize;
            _verticalaxis2.FontSize = Config.FontSize;
            // UpdateAxes ends in UpdateLabels, which uses the _unitdistance value refreshed above.
            // The two assignments must therefore come first.
            UpdateAxes();
            // Clearing only detaches the series from the model. The fields still hold them with
            // their old points until each Update method clears and refills them.
            Plot.Series.Clear();
            // Each series is created once. XAxisKey binds it to the bottom axis rather than to the
            // caption axis at the top.
            if (_sedimentlineseries == null)
            {
                _sedimentlineseries = ProfilePlotHelper.NewSedimentLineSeries(_profile);
                _sedimentlineseries.XAxisKey = "AxisProfile";
            }
            // The tracker text is reassigned on every rebuild, so units changed since the last
            // rebuild also reach series that already existed.
            _sedimentlineseries.TrackerFormatString = _seriestrackerprofile;
            _sedimentlineseries.IsVisible = false;
            Plot.Series.Add(_sedimentlineseries);

            if (_profilebaselineseries == null)
            {
                _profilebaselineseries = ProfilePlotHelper.NewProfileBaseLineSeries(_profile);
                _profilebaselineseries.XAxisKey = "AxisProfile";
            }
            _profilebaselineseries.TrackerFormatString = _seriestrackerprofile;
            _profilebaselineseries.IsVisible = false;
            Plot.Series.Add(_profilebaselineseries);

            if (_profilelineseries == null)
            {
                _profilelineseries = ProfilePlotHelper.NewProfileLineSeries(_profile);
                _profilelineseries.XAxisKey = "AxisProfile";
            }
            _profilelineseries.TrackerFormatString = _seriestrackerprofile;
            _profilelineseries.IsVisible = false;
            Plot.Series.Add(_profilelineseries);

            if (_roughnesslineseries == null)
            {
                // The roughness line comes from the same factory as the profile line and is then
                // restyled. A thickness of 2, for example, becomes 2.2. Because it is added after
                // the profile line, it is drawn over it.
                _roughnesslineseries = ProfilePlotHelper.NewProfileLineSeries(_profile);
                _roughnesslineseries.XAxisKey = "AxisProfile";
                _roughnesslineseries.StrokeThickness *= 1.1;
                _roughnesslineseries.Color = ProfilePlotConstants.COLORROUGHNESSLINE;
            }
            _roughnesslineseries.TrackerFormatString = _seriestrackerprofile;
            _roughnesslineseries.IsVisible = false;
            Plot.Series.Add(_roughnesslineseries);

            if (_radarlineseries == null)
            {
                _radarlineseries = ProfilePlotHelper.NewRadarLineSeries();
                _radarlineseries.XAxisKey = "AxisProfile";
                // With zero stroke no segment is drawn. The series is still visible for its single
                // point and tracker.
                _radarlineseries.StrokeThickness = 0;
            }
            // The radar uses its own tracker format instead of the shared profile format.
            _radarlineseries.TrackerFormatString = ProfilePlotHelper.RadarTrackerFormatString(_profile);
            _radarlineseries.IsVisible = false;
            Plot.Series.Add(_radarlineseries);

            if (_profileselectedpointseries == null)
            {
                _profileselectedpointseries = ProfilePlotHelper.NewProfileSelectedPointSeries();
                _profileselectedpointseries.XAxisKey = "AxisProfile";
            }
            _profileselectedpointseries.TrackerFormatString = _seriestrackerprofile;
            _profileselectedpointseries.IsVisible = false;
            Plot.Series.Add(_profileselectedpointseries);

            // Removes every annotation, the area polygons included. The area methods add them back
            // only when they have points.
            Plot.Annotations.Clear();

            // The area polygons are created once and kept across rebuilds. Only CreateNewPlot
            // nulls them.
            if (_profileareaannotation == null)
            {
                _profileareaannotation = ProfilePlotHelper.NewDischargeAreaAnnotation();
                _profileareaannotation.XAxisKey = "AxisProfile";
            }
            if (_profilesedimentareaannotation == null)
            {
                _profilesedimentareaannotation = ProfilePlotHelper.NewSedimentAreaAnnotation();
                _profilesedimentareaannotation.XAxisKey = "AxisProfile";
            }
            // Discharge and radar annotations were removed by Annotations.Clear above, so their
            // references are dropped too. This lets later code re-add them instead of treating
            // them as still present.
            _profiledischargeannotations.Clear();
            _radarannotation = null;
            _radardeviceannotation = null;
            // On Android the axes keep their current zoom here. InvalidatePlot likewise skips the
            // axis resets on that platform.
            if (Config.ProgramPlatform != ProgramPlatform.Android)
            {
                Plot.ResetAllAxes();
            }
        }

        /// <summary>
        /// Rescales the axes after a rebuild. AxisChanged handlers are attached only at the end,
        /// after the resets and the redraw, so this method's own axis changes do not trigger the
        /// syncing logic. UpdateModel detaches them first, so after a rebuild each handler is
        /// attached exactly once.
        /// </summary>
        private void InvalidatePlot()
        {
            // With no profile items the axes fall back to the fixed default ranges instead of
            // autoscaling an empty plot.
            if (_profile.ProfileList.ProfileItems.Count > 0)
            {
                // On Android the redraw passes false to OxyPlot's InvalidatePlot. Axes are neither
                // reset nor re-read from series data, so the user's view stays as it was.
                if (Config.ProgramPlatform == ProgramPlatform.Android)
                {
                    Plot.InvalidatePlot(false);
                }
                else
                {
                    // Resetting clears any user zoom, so the next update autoscales the axes to
                    // the newly filled series.
                    _horizontalaxis.Reset();
                    _verticalaxis.Reset();
                    if (_verticalaxis2.IsAxisVisible)
                    {
                        _verticalaxis2.Reset();
                    }
                    // Passing true makes OxyPlot re-read the series data and compute the
                    // autoscaled ranges that are read below.
                    Plot.InvalidatePlot(true);
                    // The secondary vertical axis is re-zoomed after the redraw, because
                    // ActualMinimum and ActualMaximum of the primary axis are valid only once the
                    // plot has been updated.
                    if (_verticalaxis2.IsAxisVisible)
                    {
                        _verticalaxis2.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);
                    }
                }
            }
            else
            {
                // XY plot type lets each axis scale on its own, so the fixed default ranges fill
                // the plot area.
                Plot.PlotType = PlotType.XY;
                _horizontalaxis.Zoom(ProfilePlotConstants.PROFILE_HORIZONTAL_DEFAULT_MINIMUM, ProfilePlotConstants.PROFILE_HORIZONTAL_DEFAULT_MAXIMUM);
                _verticalaxis.Zoom(ProfilePlotConstants.PROFILE_VERTICAL_DEFAULT_MINIMUM, ProfilePlotConstants.PROFILE_VERTICAL_DEFAULT_MAXIMUM);
                if (_verticalaxis2.IsAxisVisible)
                {
                    _verticalaxis2.Zoom(ProfilePlotConstants.PROFILE_VERTICAL_DEFAULT_MINIMUM, ProfilePlotConstants.PROFILE_VERTICAL_DEFAULT_MAXIMUM);
                }
                Plot.InvalidatePlot(false);
            }
            // The maxima are taken after rescaling and before the handlers are reattached, so
            // DistortionChanged measures from the autoscaled spans.
            _verticalmaximum = _verticalaxis.ActualMaximum;
            _horizontalmaximum = _horizontalaxis.ActualMaximum;
            _horizontalaxis.AxisChanged += AxisChanged;
            _verticalaxis.AxisChanged += AxisChanged;
            _verticalaxis2.AxisChanged += AxisChanged;
            // Runs after the handlers are attached. Its zoom on either axis raises AxisChanged,
            // which brings the right axis and the linked plot's vertical axis along.
            DistortionChanged();
        }

        /// <summary>
        /// rescale true rebuilds the series list, refills it and rescales the axes. rescale false
        /// refills the existing series and redraws within the current zoom. Both do nothing while
        /// the profile is loading.
        /// </summary>
        public void UpdatePlot(bool rescale)
        {
            if (!_profile.Loading)
            {
                if (rescale)
                {
                    UpdateModel();
                }

                // In every mode the profile line is filled before the roughness and area methods,
                // because they read its points.
                switch (_profile.ProfileMode)
                {
                    // Only Points mode uses the base line and the selected-point marker.
                    case ProfileModes.Points:
                        UpdateProfilePoints();
                        UpdateProfileBasePoints();
                        UpdateRoughnessPoints();
                        UpdateProfilePoint();
                        UpdateAreaPoints();
                        UpdateDischargeLines();
                        UpdateRadar(false);
                        break;
                    // Shape mode draws an outline from geometric items and has no base line or
                    // selected point.
                    case ProfileModes.Shape:
                        UpdateProfileShapes();
                        UpdateRoughnessShapes();
                        UpdateAreaShapesAndForm();
                        UpdateDischargeLines();
                        UpdateRadar(false);
                        break;
                    // Form mode has no roughness line, unlike the other two modes.
                    case ProfileModes.Form:
                        UpdateProfileForm();
                        UpdateAreaShapesAndForm();
                        UpdateDischargeLines();
                        UpdateRadar(false);
                        break;
                    default:
                        // Any other mode leaves the plot empty and rescaled, even when rescale is
                        // false.
                        Clear();
                        break;
                }
                if (rescale)
                {
                    InvalidatePlot();
                }
                else
                {
                    // Passing true lets OxyPlot read the new points while the current axis ranges
                    // are kept.
                    Plot.InvalidatePlot(true);
                }
            }
        }

        /// <summary>
        /// Joins only the active items, in sorted order, into one line. The item's Y position goes
        /// on the horizontal axis and its Z position on the vertical axis, both converted through
        /// ProfilePlotHelper. With no active items the series is empty but still marked visible.
        /// </summary>
        private void UpdateProfilePoints()
        {
            _profilelineseries.Points.Clear();
            foreach (ProfileItem p in _profile.ProfileList.SortedActiveProfileItems)
            {
                _profilelineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p.YPos), ProfilePlotHelper.ConvertHeight(_profile, p.ZPos)));
            }
            _profilelineseries.IsVisible = true;
        }

        /// <summary>
        /// Builds one closed outline in Shape mode. The left-side pass is collected and then added
        /// in reverse order, and the right-side pass is appended forwards. The two passes meet at
        /// the bottom, giving one continuous line. A circle or circle segment of zero height contributes
        /// only its top point.
        /// </summary>
        private void UpdateProfileShapes()
        {
            _profilelineseries.Points.Clear();
            // Collects one side of the outline per pass. The same list is reused for the
            // right-hand pass after the reversal below.
            List<DataPoint> dataPoints0 = new List<DataPoint>();
            foreach (ProfileItem p in _profile.ProfileList.ProfileItems)
            {
                switch (p.ItemType)
                {
                    case ProfileItemTypes.Circle:
                    case ProfileItemTypes.CircleSegment:
                        // Requires every Circle and CircleSegment item to be a ProfileItemCircle.
                        // Basin selects the bottom-curve function, otherwise the top-curve
                        // function is used.
                        if ((p as ProfileItemCircle).Basin)
                        {
                            if (ValueHelper.DoubleEqual((p as ProfileItemCircle).Height, 0))
                            {
                                dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p.PointLeftTop.Y), ProfilePlotHelper.ConvertHeight(_profile, p.PointLeftTop.Z)));
                            }
                            else
                            {
                                ProfilePoint pointleft = p.PointLeftTop;
                                ProfilePoint pointright = p.PointLeftBottom;
                                // The curve is sampled in 200 steps across the item's width, with
                                // the step never below 0.001. FunctionSeries starts half a step
                                // inside each end and the exact end points are added separately,
                                // so end points are not duplicated. Example: a width of 2.0 gives
                                // step 0.01 and samples from Y+0.005 to Y2−0.005. A reversed or
                                // zero width also gets step 0.001.
                                double step = (pointright.Y - pointleft.Y) / 200;
                                if (step < 0.001)
                                {
                                    step = 0.001;
                                }
                                double d = step / 2;
                                // For a basin the bottom function is traced from right to left so
                                // that the points run in the same direction as the surrounding
                                // outline.
                                FunctionSeries lineprofile = new FunctionSeries((p as ProfileItemCircle).ZFunctionBottom, pointleft.Y + d, pointright.Y - d, step);
                                dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointright.Y), ProfilePlotHelper.ConvertHeight(_profile, pointright.Z)));
                                for (int i = lineprofile.Points.Count - 1; i >= 0; i--)
                                {
                                    dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, lineprofile.Points[i].X), ProfilePlotHelper.ConvertHeight(_profile, lineprofile.Points[i].Y)));
                                }
                                dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointleft.Y), ProfilePlotHelper.ConvertHeight(_profile, pointleft.Z)));
                            }
                        }
                        else
                        {
                            // A non-basin item of zero height also contributes only its left top
                            // point.
                            if (ValueHelper.DoubleEqual((p as ProfileItemCircle).Height, 0))
                            {
                                dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p.PointLeftTop.Y), ProfilePlotHelper.ConvertHeight(_profile, p.PointLeftTop.Z)));
                            }
                            else
                            {
                                // For a non-basin item the top curve runs from the left bottom
                                // point to the left top point. It is added forwards here and ends
                                // up reversed by the loop after this pass.
                                ProfilePoint pointleft = p.PointLeftBottom;
                                ProfilePoint pointright = p.PointLeftTop;
                                // Same sampling rule as the basin branch: 200 steps, each at least
                                // 0.001, with the end points added separately.
                                double step = (pointright.Y - pointleft.Y) / 200;
                                if (step < 0.001)
                                {
                                    step = 0.001;
                                }
                                double d = step / 2;
                                FunctionSeries lineprofile = new FunctionSeries((p as ProfileItemCircle).ZFunctionTop, pointleft.Y + d, pointright.Y - d, step);
                                dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointleft.Y), ProfilePlotHelper.ConvertHeight(_profile, pointleft.Z)));
                                foreach (DataPoint p1 in lineprofile.Points)
                                {
                                    dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.X), ProfilePlotHelper.ConvertHeight(_profile, p1.Y)));
                                }
                                dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointright.Y), ProfilePlotHelper.ConvertHeight(_profile, pointright.Z)));
                            }
                        }
                        break;
                    case ProfileItemTypes.Rectangle:
                    case ProfileItemTypes.Trapeze:
                        // Rectangles and trapezes contribute only their two left corners. The
                        // straight edges between items come from joining consecutive points.
                        dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p.PointLeftBottom.Y), ProfilePlotHelper.ConvertHeight(_profile, p.PointLeftBottom.Z)));
                        dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p.PointLeftTop.Y), ProfilePlotHelper.ConvertHeight(_profile, p.PointLeftTop.Z)));
                        break;
                }
            }
            // Example with a single rectangle: the left pass collects LeftBottom and LeftTop and
            // reverses them. The right pass then appends RightBottom and RightTop, giving LeftTop,
            // LeftBottom, RightBottom, RightTop, an open U closed along the bottom edge.
            for (int i = dataPoints0.Count - 1; i >= 0; i--)
            {
                _profilelineseries.Points.Add(dataPoints0[i]);
            }
            // The list is emptied before the right-hand pass. The right pass is appended in the
            // order collected, not reversed.
            dataPoints0.Clear();
            foreach (ProfileItem p in _profile.ProfileList.ProfileItems)
            {
                switch (p.ItemType)
                {
                    case ProfileItemTypes.Circle:
                    case ProfileItemTypes.CircleSegment:
                        if ((p as ProfileItemCircle).Basin)
                        {
                            if (ValueHelper.DoubleEqual((p as ProfileItemCircle).Height, 0))
                            {
                                dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p.PointRightTop.Y), ProfilePlotHelper.ConvertHeight(_profile, p.PointRightTop.Z)));
                            }
                            else
                            {
                                // Basin on the right: the bottom curve is sampled from the right
                                // bottom point to the right top point and added forwards, matching
                                // the forward order of this pass.
                                ProfilePoint pointleft = p.PointRightBottom;
                                ProfilePoint pointright = p.PointRightTop;
                                double step = (pointright.Y - pointleft.Y) / 200;
                                if (step < 0.001)
                                {
                                    step = 0.001;
                                }
                                double d = step / 2;
                                FunctionSeries lineprofile = new FunctionSeries((p as ProfileItemCircle).ZFunctionBottom, pointleft.Y + d, pointright.Y - d, step);
                                dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointleft.Y), ProfilePlotHelper.ConvertHeight(_profile, pointleft.Z)));
                                foreach (DataPoint p1 in lineprofile.Points)
                                {
                                    dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.X), ProfilePlotHelper.ConvertHeight(_profile, p1.Y)));
                                }
                                dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointright.Y), ProfilePlotHelper.ConvertHeight(_profile, pointright.Z)));
                            }
                        }
                        else
                        {
                            if (ValueHelper.DoubleEqual((p as ProfileItemCircle).Height, 0))
                            {
                                dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p.PointRightTop.Y), ProfilePlotHelper.ConvertHeight(_profile, p.PointRightTop.Z)));
                            }
                            else
                            {
                                // Non-basin on the right: the top curve is traced backwards from
                                // the right bottom point to the right top point, so the samples
                                // run from bottom to top.
                                ProfilePoint pointleft = p.PointRightTop;
                                ProfilePoint pointright = p.PointRightBottom;
                                double step = (pointright.Y - pointleft.Y) / 200;
                                if (step < 0.001)
                                {
                                    step = 0.001;
                                }
                                double d = step / 2;
                                FunctionSeries lineprofile = new FunctionSeries((p as ProfileItemCircle).ZFunctionTop, pointleft.Y + d, pointright.Y - d, step);
                                dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointright.Y), ProfilePlotHelper.ConvertHeight(_profile, pointright.Z)));
                                for (int i = lineprofile.Points.Count - 1; i >= 0; i--)
                                {
                                    dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, lineprofile.Points[i].X), ProfilePlotHelper.ConvertHeight(_profile, lineprofile.Points[i].Y)));
                                }
                                dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointleft.Y), ProfilePlotHelper.ConvertHeight(_profile, pointleft.Z)));
                            }
                        }
                        break;
                    case ProfileItemTypes.Rectangle:
                    case ProfileItemTypes.Trapeze:
                        dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p.PointRightBottom.Y), ProfilePlotHelper.ConvertHeight(_profile, p.PointRightBottom.Z)));
                        dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p.PointRightTop.Y), ProfilePlotHelper.ConvertHeight(_profile, p.PointRightTop.Z)));
                        break;
                }
            }
            // Appended after the reversed left side, so the outline continues from the bottom up
            // the right-hand side.
            _profilelineseries.Points.AddRange(dataPoints0);
            _profilelineseries.IsVisible = true;
        }

        /// <summary>
        /// Same two-pass outline as Shape mode, but for form profiles. Each side is built from up
        /// to three curve pieces (top, middle, bottom) whose order and direction alternate, so
        /// consecutive pieces join end to end.
        /// </summary>
        private void UpdateProfileForm()
        {
            _profilelineseries.Points.Clear();
            // Unlike Shape mode, the left pass is added in the order collected. Each piece below
            // is already ordered from the top of the item downwards.
            List<DataPoint> dataPoints0 = new List<DataPoint>();
            foreach (ProfileItem p in _profile.ProfileList.ProfileItems)
            {
                switch (p.ItemType)
                {
                    case ProfileItemTypes.FormCircle:
                    case ProfileItemTypes.FormEllipse:
                        // Circle and ellipse left side: PointLeftTop, the top curve sampled
                        // backwards towards PointLeft, then PointLeft, then the bottom curve
                        // sampled forwards from PointLeft towards PointLeftBottom.
                        ProfilePoint pointleft = (p as ProfileItemFormCircle).PointLeft;
                        ProfilePoint pointright = p.PointLeftTop;
                        double step = (pointright.Y - pointleft.Y) / 200;
                        if (step < 0.001)
                        {
                            step = 0.001;
                        }
                        double d = step / 2;
                        // Requires FormCircle and FormEllipse items to be ProfileItemFormCircle
                        // instances, which provide PointLeft, PointRight and both curve functions.
                        FunctionSeries lineprofile = new FunctionSeries((p as ProfileItemFormCircle).ZFunctionTop, pointleft.Y + d, pointright.Y - d, step);
                        dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointright.Y), ProfilePlotHelper.ConvertHeight(_profile, pointright.Z)));
                        for (int i = lineprofile.Points.Count - 1; i >= 0; i--)
                        {
                            dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, lineprofile.Points[i].X), ProfilePlotHelper.ConvertHeight(_profile, lineprofile.Points[i].Y)));
                        }

                        pointleft = (p as ProfileItemFormCircle).PointLeft;
                        pointright = p.PointLeftBottom;
                        step = (pointright.Y - pointleft.Y) / 200;
                        if (step < 0.001)
                        {
                            step = 0.001;
                        }
                        d = step / 2;
                        // The bottom curve starts at PointLeft, where the top curve ended, so the
                        // two pieces meet in one point.
                        lineprofile = new FunctionSeries((p as ProfileItemFormCircle).ZFunctionBottom, pointleft.Y + d, pointright.Y - d, step);
                        dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointleft.Y), ProfilePlotHelper.ConvertHeight(_profile, pointleft.Z)));
                        foreach (DataPoint p1 in lineprofile.Points)
                        {
                            dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.X), ProfilePlotHelper.ConvertHeight(_profile, p1.Y)));
                        }
                        break;
                    case ProfileItemTypes.FormOvoid:
                    case ProfileItemTypes.FormOvoidLinzer:
                    case ProfileItemTypes.FormArch:
                    case ProfileItemTypes.FormHorseshoe:
                        // pointleft, pointright, step, d and lineprofile are declared in the first
                        // case. A switch block shares one scope, so this case only reassigns them.
                        pointleft = (p as ProfileItemFormBase).PointLeftUpper;
                        // Ovoid, arch and horseshoe items use three pieces split at PointLeftUpper
                        // and PointLeftLower. The top piece comes first and is sampled backwards
                        // from PointLeftTop.
                        pointright = p.PointLeftTop;
                        step = (pointright.Y - pointleft.Y) / 200;
                        if (step < 0.001)
                        {
                            step = 0.001;
                        }
                        d = step / 2;
                        lineprofile = new FunctionSeries((p as ProfileItemFormBase).ZFunctionTop, pointleft.Y + d, pointright.Y - d, step);
                        dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointright.Y), ProfilePlotHelper.ConvertHeight(_profile, pointright.Z)));
                        for (int i = lineprofile.Points.Count - 1; i >= 0; i--)
                        {
                            dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, lineprofile.Points[i].X), ProfilePlotHelper.ConvertHeight(_profile, lineprofile.Points[i].Y)));
                        }

                        // Middle piece, added forwards from PointLeftUpper to PointLeftLower.
                        pointleft = (p as ProfileItemFormBase).PointLeftUpper;
                        pointright = (p as ProfileItemFormBase).PointLeftLower;
                        step = (pointright.Y - pointleft.Y) / 200;
                        if (step < 0.001)
                        {
                            step = 0.001;
                        }
                        d = step / 2;
                        lineprofile = new FunctionSeries((p as ProfileItemFormBase).ZFunctionMiddle, pointleft.Y + d, pointright.Y - d, step);
                        dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointleft.Y), ProfilePlotHelper.ConvertHeight(_profile, pointleft.Z)));
                        foreach (DataPoint p1 in lineprofile.Points)
                        {
                            dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.X), ProfilePlotHelper.ConvertHeight(_profile, p1.Y)));
                        }

                        // Bottom piece, added forwards from PointLeftLower towards
                        // PointLeftBottom.
                        pointleft = (p as ProfileItemFormBase).PointLeftLower;
                        pointright = p.PointLeftBottom;
                        step = (pointright.Y - pointleft.Y) / 200;
                        if (step < 0.001)
                        {
                            step = 0.001;
                        }
                        d = step / 2;
                        lineprofile = new FunctionSeries((p as ProfileItemFormBase).ZFunctionBottom, pointleft.Y + d, pointright.Y - d, step);
                        dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointleft.Y), ProfilePlotHelper.ConvertHeight(_profile, pointleft.Z)));
                        foreach (DataPoint p1 in lineprofile.Points)
                        {
                            dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.X), ProfilePlotHelper.ConvertHeight(_profile, p1.Y)));
                        }
                        break;
                }
            }
            // The left side is appended as collected. The right side that follows is appended
            // after it.
            _profilelineseries.Points.AddRange(dataPoints0);
            dataPoints0.Clear();
            foreach (ProfileItem p in _profile.ProfileList.ProfileItems)
            {
                switch (p.ItemType)
                {
                    case ProfileItemTypes.FormCircle:
                    case ProfileItemTypes.FormEllipse:
                        // Circle and ellipse right side: the bottom curve forwards from
                        // PointRightBottom towards PointRight, then PointRight, then the top curve
                        // backwards, ending at PointRightTop.
                        ProfilePoint pointleft = p.PointRightBottom;
                        ProfilePoint pointright = (p as ProfileItemFormCircle).PointRight;
                        double step = (pointright.Y - pointleft.Y) / 200;
                        if (step < 0.001)
                        {
                            step = 0.001;
                        }
                        double d = step / 2;
                        // Sampling starts half a step inside PointRightBottom, and no explicit
                        // point at PointRightBottom is added before the samples.
                        FunctionSeries lineprofile = new FunctionSeries((p as ProfileItemFormCircle).ZFunctionBottom, pointleft.Y + d, pointright.Y - d, step);
                        foreach (DataPoint p1 in lineprofile.Points)
                        {
                            dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.X), ProfilePlotHelper.ConvertHeight(_profile, p1.Y)));
                        }
                        dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointright.Y), ProfilePlotHelper.ConvertHeight(_profile, pointright.Z)));

                        pointleft = p.PointRightTop;
                        pointright = (p as ProfileItemFormCircle).PointRight;
                        step = (pointright.Y - pointleft.Y) / 200;
                        if (step < 0.001)
                        {
                            step = 0.001;
                        }
                        d = step / 2;
                        lineprofile = new FunctionSeries((p as ProfileItemFormCircle).ZFunctionTop, pointleft.Y + d, pointright.Y - d, step);
                        for (int i = lineprofile.Points.Count - 1; i >= 0; i--)
                        {
                            dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, lineprofile.Points[i].X), ProfilePlotHelper.ConvertHeight(_profile, lineprofile.Points[i].Y)));
                        }
                        dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointleft.Y), ProfilePlotHelper.ConvertHeight(_profile, pointleft.Z)));
                        break;
                    case ProfileItemTypes.FormOvoid:
                    case ProfileItemTypes.FormOvoidLinzer:
                    case ProfileItemTypes.FormArch:
                    case ProfileItemTypes.FormHorseshoe:
                        // Ovoid-type right side in three pieces: bottom forwards from
                        // PointRightBottom, middle forwards from PointRightLower to
                        // PointRightUpper, then the top curve backwards.
                        pointleft = p.PointRightBottom;
                        pointright = (p as ProfileItemFormBase).PointRightLower;
                        step = (pointright.Y - pointleft.Y) / 200;
                        if (step < 0.001)
                        {
                            step = 0.001;
                        }
                        d = step / 2;
                        lineprofile = new FunctionSeries((p as ProfileItemFormBase).ZFunctionBottom, pointleft.Y + d, pointright.Y - d, step);
                        dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointleft.Y), ProfilePlotHelper.ConvertHeight(_profile, pointleft.Z)));
                        foreach (DataPoint p1 in lineprofile.Points)
                        {
                            dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.X), ProfilePlotHelper.ConvertHeight(_profile, p1.Y)));
                        }

                        pointleft = (p as ProfileItemFormBase).PointRightLower;
                        pointright = (p as ProfileItemFormBase).PointRightUpper;
                        step = (pointright.Y - pointleft.Y) / 200;
                        if (step < 0.001)
                        {
                            step = 0.001;
                        }
                        d = step / 2;
                        lineprofile = new FunctionSeries((p as ProfileItemFormBase).ZFunctionMiddle, pointleft.Y + d, pointright.Y - d, step);
                        foreach (DataPoint p1 in lineprofile.Points)
                        {
                            dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.X), ProfilePlotHelper.ConvertHeight(_profile, p1.Y)));
                        }
                        dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointright.Y), ProfilePlotHelper.ConvertHeight(_profile, pointright.Z)));

                        pointleft = p.PointRightTop;
                        pointright = (p as ProfileItemFormBase).PointRightUpper;
                        step = (pointright.Y - pointleft.Y) / 200;
                        if (step < 0.001)
                        {
                            step = 0.001;
                        }
                        d = step / 2;
                        lineprofile = new FunctionSeries((p as ProfileItemFormBase).ZFunctionTop, pointleft.Y + d, pointright.Y - d, step);
                        dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pointright.Y), ProfilePlotHelper.ConvertHeight(_profile, pointright.Z)));
                        for (int i = lineprofile.Points.Count - 1; i >= 0; i--)
                        {
                            dataPoints0.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, lineprofile.Points[i].X), ProfilePlotHelper.ConvertHeight(_profile, lineprofile.Points[i].Y)));
                        }
                        break;
                }
            }
            // Completes the outline: the left side running down, followed by the right side
            // running back up.
            _profilelineseries.Points.AddRange(dataPoints0);
            _profilelineseries.IsVisible = true;
        }

        /// <summary>
        /// Called from outside when the selected point changes. It redraws only for point profiles
        /// (ItemType Point) and not while loading.
        /// </summary>
        internal void UpdateProfileSelectedPoint()
        {
            if (!_profile.Loading)
            {
                if (_profile.ItemType == ProfileItemTypes.Point)
                {
                    UpdateProfilePoint();
                    // Passing true lets OxyPlot pick up the moved marker without a rescale.
                    Plot.InvalidatePlot(true);
                }
            }
        }

        /// <summary>
        /// Needs both the PlotSelectedPoint flag and a selected item. Otherwise the marker is
        /// hidden and its old point is left in place.
        /// </summary>
        private void UpdateProfilePoint()
        {
            if (_profile.HandlingTypes.HasFlag(ProfileHandlingTypes.PlotSelectedPoint))
            {
                if (_profile.ProfileList.SelectedItem != null)
                {
                    _profileselectedpointseries.Points.Clear();
                    _profileselectedpointseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, _profile.ProfileList.SelectedItem.YPos), ProfilePlotHelper.ConvertHeight(_profile, _profile.ProfileList.SelectedItem.ZPos)));
                    _profileselectedpointseries.IsVisible = true;
                    return;
                }
            }
            _profileselectedpointseries.IsVisible = false;
        }

        /// <summary>
        /// Shows the full item list only when it is longer than the active list. Example: 10 items
        /// with 8 active draws all 10 positions, in ProfileItems order, beneath the active line.
        /// </summary>
        private void UpdateProfileBasePoints()
        {
            _profilebaselineseries.Points.Clear();
            if (_profile.ProfileList.ProfileItems.Count > _profile.ProfileList.SortedActiveProfileItems.Count)
            {
                foreach (ProfileItem p in _profile.ProfileList.ProfileItems)
                {
                    _profilebaselineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p.YPos), ProfilePlotHelper.ConvertHeight(_profile, p.ZPos)));
                }
                _profilebaselineseries.IsVisible = true;
            }
            else
            {
                _profilebaselineseries.IsVisible = false;
            }
        }

        /// <summary>
        /// Points mode clips roughness zones from the point line with the same method that Shape
        /// mode uses.
        /// </summary>
        private void UpdateRoughnessPoints()
        {
            UpdateRoughnessShapes();
        }

        /// <summary>
        /// Draws only every second roughness zone (odd ItemIndex), alternating zones visually. Each
        /// zone clips the profile line to the range [YFrom, YTo] and interpolates entry and exit
        /// points at the zone borders. Separate runs are split by a NaN point, which OxyPlot
        /// renders as a break. A run is emitted only if it has at least 2 points. Fewer than 2
        /// roughness items hide the series.
        /// </summary>
        private void UpdateRoughnessShapes()
        {
            _roughnesslineseries.Points.Clear();
            // This reads _profilelineseries points, so the profile line must already be updated
            // before this method runs.
            if (_profile.RoughnessList.RoughnessItems.Count > 1)
            {
                foreach (RoughnessItem item in _profile.RoughnessList.RoughnessItems)
                {
                    // Example: items with ItemIndex 0, 1, 2, 3 draw zones 1 and 3, so every second
                    // zone is highlighted.
                    if (item.ItemIndex % 2 == 1)
                    {
                        // Zone borders are converted the same way as the profile points, so they
                        // can be compared directly with the points' X values.
                        double minimumx = ProfilePlotHelper.ConvertWidth(_profile, item.YFrom);
                        double maximumx = ProfilePlotHelper.ConvertWidth(_profile, item.YTo);
                        List<DataPoint> dplist = new List<DataPoint>();
                        // The NaN start makes every comparison with the previous point false, so
                        // the first point never triggers an interpolated border point.
                        DataPoint dpprev = new DataPoint(double.NaN, double.NaN);
                        foreach (DataPoint dpnext in _profilelineseries.Points)
                        {
                            // A vertical wall at the zone border produces two points with the same
                            // X. The earlier collected run is then flushed and a new run starts
                            // from the wall, so the wall itself is not drawn as part of the zone.
                            // A zero-width zone instead collects the wall points.
                            if (ValueHelper.DoubleEqual(dpnext.X, minimumx))
                            {
                                if (ValueHelper.DoubleEqual(dpprev.X, minimumx))
                                {
                                    if (ValueHelper.DoubleEqual(minimumx, maximumx))
                                    {
                                        dplist.Add(dpnext);
                                    }
                                    else
                                    {
                                        if (dplist.Count > 0)
                                        {
                                            if (dplist.Count > 1)
                                            {
                                                dplist.Add(new DataPoint(double.NaN, double.NaN));
                                                _roughnesslineseries.Points.AddRange(dplist);
                                            }
                                            dplist.Clear();
                                        }
                                        dplist.Add(dpnext);
                                    }
                                }
                                else
                                {
                                    dplist.Add(dpnext);
                                }
                            }
                            else if (dpnext.X > minimumx)
                            {
                                if (ValueHelper.DoubleEqual(dpnext.X, maximumx))
                                {
                                    if (ValueHelper.DoubleEqual(dpprev.X, maximumx))
                                    {
                                        if (ValueHelper.DoubleEqual(minimumx, maximumx))
                                        {
                                            dplist.Add(dpnext);
                                        }
                                        else
                                        {
                                            if (dplist.Count > 1)
                                            {
                                                dplist.Add(new DataPoint(double.NaN, double.NaN));
                                                _roughnesslineseries.Points.AddRange(dplist);
                                            }
                                            dplist.Clear();
                                            dplist.Add(dpnext);
                                        }
                                    }
                                    else
                                    {
                                        // Entering from the left: an empty run gets a border point
                                        // at the zone start before this point. Example: outline X
                                        // values 2 then 4 with the zone [3, 5] start the run at X
                                        // 3.
                                        if (dplist.Count < 1 && dpprev.X < minimumx)
                                        {
                                            DataPoint t = new DataPoint(minimumx, ProfileEquations.LinearInterpolationY(dpprev, dpnext, minimumx));
                                            dplist.Add(t);
                                        }
                                        dplist.Add(dpnext);
                                    }
                                }
                                else if (dpnext.X < maximumx)
                                {
                                    if (dplist.Count < 1 && dpprev.X < minimumx)
                                    {
                                        DataPoint t = new DataPoint(minimumx, ProfileEquations.LinearInterpolationY(dpprev, dpnext, minimumx));
                                        dplist.Add(t);
                                    }
                                    dplist.Add(dpnext);
                                }
                                else if (dpnext.X > maximumx)
                                {
                                    // The NaN check on the previous point skips interpolation when
                                    // the first profile point already lies beyond the zone.
                                    if (!double.IsNaN(dpprev.X) && dpprev.X < maximumx)
                                    {
                                        if (!ValueHelper.DoubleEqual(minimumx, maximumx) && dpprev.X < minimumx)
                                        {
                                            DataPoint t = new DataPoint(minimumx, ProfileEquations.LinearInterpolationY(dpprev, dpnext, minimumx));
                                            dplist.Add(t);
                                        }
                                        // The exit border point lies on the segment between the
                                        // previous and the current point, at the zone end.
                                        DataPoint t1 = new DataPoint(maximumx, ProfileEquations.LinearInterpolationY(dpprev, dpnext, maximumx));
                                        dplist.Add(t1);
                                    }
                                    if (dplist.Count > 0)
                                    {
                                        if (dplist.Count > 1)
                                        {
                                            dplist.Add(new DataPoint(double.NaN, double.NaN));
                                            _roughnesslineseries.Points.AddRange(dplist);
                                        }
                                        dplist.Clear();
                                    }
                                }
                            }
                            else if (dpnext.X < minimumx)
                            {
                                if (dplist.Count > 0)
                                {
                                    if (dplist.Count > 1)
                                    {
                                        dplist.Add(new DataPoint(double.NaN, double.NaN));
                                        _roughnesslineseries.Points.AddRange(dplist);
                                    }
                                    dplist.Clear();
                                }
                            }
                            // The previous point is updated after every case, including points
                            // outside the zone.
                            dpprev = dpnext;
                        }
                        // Flushes a run that is still open when the outline ends inside the zone.
                        // A single-point run is dropped, as in every flush above.
                        if (dplist.Count > 1)
                        {
                            dplist.Add(new DataPoint(double.NaN, double.NaN));
                            _roughnesslineseries.Points.AddRange(dplist);
                        }
                    }
                }
                _roughnesslineseries.IsVisible = true;
            }
            else
            {
                _roughnesslineseries.IsVisible = false;
            }
        }

        /// <summary>
        /// Called from outside after discharge or sediment data changes, and by OnMouseUp. It
        /// redraws the areas and discharge lines without rescaling, and does nothing for other
        /// modes.
        /// </summary>
        internal void UpdateArea()
        {
            if (!_profile.Loading)
            {
                switch (_profile.ProfileMode)
                {
                    case ProfileModes.Points:
                        UpdateAreaPoints();
                        UpdateDischargeLines();
                        Plot.InvalidatePlot(true);
                        break;
                    case ProfileModes.Shape:
                        UpdateAreaShapesAndForm();
                        UpdateDischargeLines();
                        Plot.InvalidatePlot(true);
                        break;
                    case ProfileModes.Form:
                        UpdateAreaShapesAndForm();
                        UpdateDischargeLines();
                        Plot.InvalidatePlot(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the water area in Points mode from the areas the discharge items have already
        /// computed. Each area ring is closed by repeating the first point of the whole list, and
        /// consecutive duplicate points are skipped. The annotation is added only when it has
        /// points, and it needs at least 2 active profile points.
        /// </summary>
        private void UpdateAreaPoints()
        {
            // Both polygons are taken off the plot first, so re-adding below never inserts one
            // twice. Points mode does not add the sediment polygon back.
            if (_plot.Annotations.Contains(_profileareaannotation))
            {
                _plot.Annotations.Remove(_profileareaannotation);
            }
            if (_plot.Annotations.Contains(_profilesedimentareaannotation))
            {
                _plot.Annotations.Remove(_profilesedimentareaannotation);
            }
            // With fewer than two active points no area is built, and both polygons stay off the
            // plot.
            if (_profile.ProfileList.SortedActiveProfileItems.Count > 1)
            {
                _profileareaannotation.Points.Clear();
                List<DataPoint> dataPoints = new List<DataPoint>();
                // The same priority as in Shape mode: the full area of the last active discharge,
                // then a selected regular item, then the calculation item.
                if (_profile.HandlingTypes.HasFlag(ProfileHandlingTypes.PlotFullArea) && _profile.DischargeList.ActiveDischargeItems.Count > 0)
                {
                    foreach (DischargeAreaItem area in _profile.DischargeList.ActiveDischargeItems.Last().DischargeAreas)
                    {
                        foreach (ProfilePoint p in area.Points)
                        {
                            DataPoint d = new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p.Y), ProfilePlotHelper.ConvertHeight(_profile, p.Z));
                            if (dataPoints.Count > 0)
                            {
                                // DataPoint.Equals compares X and Y exactly, so only exact repeats
                                // of the previous point are skipped.
                                if (dataPoints.Last().Equals(d))
                                {
                                    continue;
                                }
                            }
                            dataPoints.Add(d);
                        }
                        if (dataPoints.Count > 0)
                        {
                            dataPoints.Add(new DataPoint(dataPoints[0].X, dataPoints[0].Y));
                        }
                    }
                    _profileareaannotation.Points.AddRange(dataPoints);
                }
                else if (_profile.DischargeList.SelectedItem != null && !_profile.DischargeList.CalculationItemSelected)
                {
                    foreach (DischargeAreaItem area in _profile.DischargeList.SelectedItem.DischargeAreas)
                    {
                        foreach (ProfilePoint p in area.Points)
                        {
                            DataPoint d = new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p.Y), ProfilePlotHelper.ConvertHeight(_profile, p.Z));
                            if (dataPoints.Count > 0)
                            {
                                if (dataPoints.Last().Equals(d))
                                {
                                    continue;
                                }
                            }
                            dataPoints.Add(d);
                        }
                        if (dataPoints.Count > 0)
                        {
                            dataPoints.Add(new DataPoint(dataPoints[0].X, dataPoints[0].Y));
                        }
                    }
                    _profileareaannotation.Points.AddRange(dataPoints);
                }
                else if (_profile.DischargeList.CalculationItemSelected)
                {
                    foreach (DischargeAreaItem area in _profile.DischargeList.CalculationItem.DischargeAreas)
                    {
                        foreach (ProfilePoint p in area.Points)
                        {
                            DataPoint d = new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p.Y), ProfilePlotHelper.ConvertHeight(_profile, p.Z));
                            if (dataPoints.Count > 0)
                            {
                                if (dataPoints.Last().Equals(d))
                                {
                                    continue;
                                }
                            }
                            dataPoints.Add(d);
                        }
                        if (dataPoints.Count > 0)
                        {
                            dataPoints.Add(new DataPoint(dataPoints[0].X, dataPoints[0].Y));
                        }
                    }
                    _profileareaannotation.Points.AddRange(dataPoints);
                }
                if (_profileareaannotation.Points.Count > 0)
                {
                    _plot.Annotations.Add(_profileareaannotation);
                }
            }
        }

        /// <summary>
        /// Builds the water polygon by cutting the profile line at the discharge level. If sediment
        /// exists, the polygon is also cut at the sediment level and split into a water part (at or
        /// above the sediment level) and a sediment part (at or below it). Points exactly on the
        /// sediment level go into both parts and also form the sediment line.
        /// </summary>
        private void UpdateAreaShapesAndForm()
        {
            if (_plot.Annotations.Contains(_profileareaannotation))
            {
                _plot.Annotations.Remove(_profileareaannotation);
            }
            if (_plot.Annotations.Contains(_profilesedimentareaannotation))
            {
                _plot.Annotations.Remove(_profilesedimentareaannotation);
            }
            // An empty profile leaves both polygons off the plot and hides the sediment line.
            if (_profile.ProfileList.ProfileItems.Count > 0)
            {
                double heightdischarge;
                // Choice of water level, in priority order: the last active discharge when the
                // full area is plotted, then the selected item, and otherwise the calculation
                // item.
                if (_profile.HandlingTypes.HasFlag(ProfileHandlingTypes.PlotFullArea) && _profile.DischargeList.ActiveDischargeItems.Count > 0)
                {
                    heightdischarge = ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.ActiveDischargeItems.Last().ZPos);
                }
                else if (_profile.DischargeList.SelectedItem != null && !_profile.DischargeList.CalculationItemSelected)
                {
                    heightdischarge = ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.SelectedItem.ZPos);
                }
                else
                {
                    // The calculation item is used whenever neither of the two cases above
                    // applies.
                    heightdischarge = ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.CalculationItem.ZPos);
                }

                double heightsediment = double.NaN;
                if (_profile.Sediment > 0)
                {
                    // The sediment top is measured from the lowest profile Z. Example: ZMin 10 and
                    // Sediment 0.5 put it at 10.5 before conversion.
                    heightsediment = ProfilePlotHelper.ConvertHeight(_profile, _profile.ProfileList.ZMin + _profile.Sediment);
                    // The water level is raised to at least the sediment top, so the water polygon
                    // never lies below the sediment.
                    if (heightdischarge < heightsediment)
                    {
                        heightdischarge = heightsediment;
                    }
                }

                _profileareaannotation.Points.Clear();
                _profilesedimentareaannotation.Points.Clear();
                _sedimentlineseries.Points.Clear();
                List<DataPoint> dataPoints = new List<DataPoint>();
                // Walks along the outline and keeps the points at or below the water level. Where
                // a segment crosses the level, a crossing point is inserted, with the X returned
                // by LinearInterpolationZ.
                DataPoint onfworkPointPrev = new DataPoint(double.NaN, double.NaN);
                foreach (DataPoint onfworkPointNext in _profilelineseries.Points)
                {
                    // The first point is kept only when it lies at or below the water level.
                    if (double.IsNaN(onfworkPointPrev.X))
                    {
                        if (ValueHelper.DoubleEqual(onfworkPointNext.Y, heightdischarge))
                        {
                            dataPoints.Add(onfworkPointNext);
                        }
                        else if (onfworkPointNext.Y < heightdischarge)
                        {
                            dataPoints.Add(onfworkPointNext);
                        }
                    }
                    else
                    {
                        if (double.IsNaN(heightsediment))
                        {
                            if (ValueHelper.DoubleEqual(onfworkPointNext.Y, heightdischarge))
                            {
                                dataPoints.Add(onfworkPointNext);
                            }
                            else if (onfworkPointPrev.Y > heightdischarge && onfworkPointNext.Y < heightdischarge)
                            {
                                dataPoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(onfworkPointPrev, onfworkPointNext, heightdischarge), heightdischarge));
                                dataPoints.Add(onfworkPointNext);
                            }
                            else if (onfworkPointPrev.Y < heightdischarge && onfworkPointNext.Y > heightdischarge)
                            {
                                dataPoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(onfworkPointPrev, onfworkPointNext, heightdischarge), heightdischarge));
                            }
                            else if (onfworkPointNext.Y < heightdischarge)
                            {
                                dataPoints.Add(onfworkPointNext);
                            }
                        }
                        else
                        {
                            // With sediment, crossings of the sediment level are also inserted, so
                            // the split below finds points exactly on that level.
                            if (ValueHelper.DoubleEqual(onfworkPointNext.Y, heightdischarge))
                            {
                                if (heightsediment < heightdischarge && onfworkPointPrev.Y > heightsediment && onfworkPointNext.Y < heightsediment)
                                {
                                    dataPoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(onfworkPointPrev, onfworkPointNext, heightsediment), heightsediment));
                                }
                                else if (heightsediment < heightdischarge && onfworkPointPrev.Y < heightsediment && onfworkPointNext.Y > heightsediment)
                                {
                                    dataPoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(onfworkPointPrev, onfworkPointNext, heightsediment), heightsediment));
                                }
                                dataPoints.Add(onfworkPointNext);
                            }
                            else if (onfworkPointPrev.Y > heightdischarge && onfworkPointNext.Y < heightdischarge)
                            {
                                // The crossing points are added in the order the segment passes
                                // the two levels. The higher level is added first when going down
                                // and the lower level first when going up, which keeps the polygon
                                // points in order along the line.
                                if (heightsediment > heightdischarge && onfworkPointPrev.Y > heightsediment && onfworkPointNext.Y < heightsediment)
                                {
                                    dataPoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(onfworkPointPrev, onfworkPointNext, heightsediment), heightsediment));
                                }
                                dataPoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(onfworkPointPrev, onfworkPointNext, heightdischarge), heightdischarge));
                                if (heightsediment < heightdischarge && onfworkPointPrev.Y > heightsediment && onfworkPointNext.Y < heightsediment)
                                {
                                    dataPoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(onfworkPointPrev, onfworkPointNext, heightsediment), heightsediment));
                                }
                                dataPoints.Add(onfworkPointNext);
                            }
                            else if (onfworkPointPrev.Y < heightdischarge && onfworkPointNext.Y > heightdischarge)
                            {
                                if (heightsediment < heightdischarge && onfworkPointPrev.Y < heightsediment && onfworkPointNext.Y > heightsediment)
                                {
                                    dataPoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(onfworkPointPrev, onfworkPointNext, heightsediment), heightsediment));
                                }
                                dataPoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(onfworkPointPrev, onfworkPointNext, heightdischarge), heightdischarge));
                                if (heightsediment > heightdischarge && onfworkPointPrev.Y < heightsediment && onfworkPointNext.Y > heightsediment)
                                {
                                    dataPoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(onfworkPointPrev, onfworkPointNext, heightsediment), heightsediment));
                                }
                                if (onfworkPointNext.Y < heightdischarge)
                                {
                                    dataPoints.Add(onfworkPointNext);
                                }
                            }
                            else if (onfworkPointNext.Y < heightdischarge)
                            {
                                if (heightsediment < heightdischarge && onfworkPointPrev.Y > heightsediment && onfworkPointNext.Y < heightsediment)
                                {
                                    dataPoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(onfworkPointPrev, onfworkPointNext, heightsediment), heightsediment));
                                }
                                if (heightsediment < heightdischarge && onfworkPointPrev.Y < heightsediment && onfworkPointNext.Y > heightsediment)
                                {
                                    dataPoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(onfworkPointPrev, onfworkPointNext, heightsediment), heightsediment));
                                }
                                dataPoints.Add(onfworkPointNext);
                            }
                        }
                    }
                    onfworkPointPrev = onfworkPointNext;
                }
                if (dataPoints.Count > 0)
                {
                    // The first point is repeated to close the polygon.
                    dataPoints.Add(new DataPoint(dataPoints[0].X, dataPoints[0].Y));
                }

                // Example with the sediment level at 4: points at Y 3, 4 and 6 go to sediment,
                // both polygons, and water in that order.
                if (!double.IsNaN(heightsediment))
                {
                    foreach (DataPoint p in dataPoints)
                    {
                        if (p.Y >= heightsediment)
                        {
                            _profileareaannotation.Points.Add(p);
                        }
                        if (p.Y <= heightsediment)
                        {
                            _profilesedimentareaannotation.Points.Add(p);
                        }
                    }
                    if (_profilesedimentareaannotation.Points.Count > 0)
                    {
                        _plot.Annotations.Add(_profilesedimentareaannotation);
                        // The sediment line is drawn through the sediment polygon's points that
                        // lie on the level, in the order the walk met them.
                        foreach (DataPoint p in _profilesedimentareaannotation.Points)
                        {
                            if (ValueHelper.DoubleEqual(p.Y, heightsediment))
                            {
                                _sedimentlineseries.Points.Add(p);
                            }
                        }
                        _sedimentlineseries.IsVisible = true;
                    }
                }
                else
                {
                    // Without sediment every collected point belongs to the water polygon.
                    foreach (DataPoint p in dataPoints)
                    {
                        _profileareaannotation.Points.Add(p);
                    }
                    _sedimentlineseries.IsVisible = false;
                }

                if (_profileareaannotation.Points.Count > 0)
                {
                    _plot.Annotations.Add(_profileareaannotation);
                }
            }
            else
            {
                _sedimentlineseries.IsVisible = false;
            }
        }

        /// <summary>
        /// Single entry for discharge lines used by UpdatePlot and UpdateArea.
        /// </summary>
        private void UpdateDischargeLines()
        {
            UpdateDischargeAnnotations();
        }

        /// <summary>
        /// Removes the old discharge line annotations and recreates them. First comes the selected
        /// or calculation item, drawn as selected. Then, with PlotDischargeLines set, come all
        /// active discharges with a positive area. Each annotation is inserted at index 0 of
        /// Plot.Annotations, so lines added later are drawn beneath those added earlier.
        /// </summary>
        private void UpdateDischargeAnnotations()
        {
            // Only lines this class tracks are removed. The area and radar annotations stay on the
            // plot.
            foreach (LineAnnotation item in _profiledischargeannotations.Keys)
            {
                if (Plot.Annotations.Contains(item))
                {
                    Plot.Annotations.Remove(item);
                }
            }
            _profiledischargeannotations.Clear();
            // Stays 0, so every line is inserted at the front of the annotation list.
            int index = 0;
            if (_profile.DischargeList.SelectedItem != null && !_profile.DischargeList.CalculationItemSelected)
            {
                foreach (DischargeAreaItem profilepointsarea in _profile.DischargeList.SelectedItem.DischargeAreas)
                {
                    if (profilepointsarea.Points.Count > 0)
                    {
                        // For a selected regular item, its own Active flag picks the line style.
                        // For the calculation item, the PlotCalculationDischargeLineBlue flag is
                        // passed in the same position.
                        AddProfileAnnotation(_profile.DischargeList.SelectedItem, profilepointsarea, index, true, _profile.DischargeList.SelectedItem.Active);
                    }
                }
            }
            else if (_profile.DischargeList.CalculationItemSelected)
            {
                foreach (DischargeAreaItem profilepointsarea in _profile.DischargeList.CalculationItem.DischargeAreas)
                {
                    if (profilepointsarea.Points.Count > 0)
                    {
                        AddProfileAnnotation(_profile.DischargeList.CalculationItem, profilepointsarea, index, true, _profile.HandlingTypes.HasFlag(ProfileHandlingTypes.PlotCalculationDischargeLineBlue));
                    }
                }
            }
            if (_profile.HandlingTypes.HasFlag(ProfileHandlingTypes.PlotDischargeLines))
            {
                foreach (DischargeItem dischargeitem in _profile.DischargeList.ActiveDischargeItems)
                {
                    // When a regular item is selected, this test is true for every active
                    // discharge. Otherwise a discharge is drawn if it is not SelectedItem, or if
                    // the calculation item is selected and its ZPos differs from the discharge's
                    // ZPos.
                    if ((_profile.DischargeList.SelectedItem != null && !_profile.DischargeList.CalculationItemSelected) ||
                        (dischargeitem != _profile.DischargeList.SelectedItem || (_profile.DischargeList.CalculationItemSelected && !ValueHelper.DoubleEqual(_profile.DischargeList.CalculationItem.ZPos, dischargeitem.ZPos))))
                    {
                        // Discharges with zero or negative area get no line, even when they have
                        // area points.
                        if (dischargeitem.Area > 0)
                        {
                            foreach (DischargeAreaItem profilepointsarea in dischargeitem.DischargeAreas)
                            {
                                if (profilepointsarea.Points.Count > 0)
                                {
                                    AddProfileAnnotation(dischargeitem, profilepointsarea, index, false, true);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a horizontal discharge line across one wetted area, from the area's first to its
        /// last point. In Division and MouseMove modes the first and last active discharges are
        /// drawn solid. The line can be dragged only in MouseMove mode outside Form mode, and only
        /// for active discharges that are neither first nor last. The dictionary records whether
        /// mouse handlers were attached, so MouseIsEnabled can toggle them later.
        /// </summary>
        private void AddProfileAnnotation(object item, DischargeAreaItem areaitem, int index, bool selected, bool active)
        {
            LineAnnotation a = ProfilePlotHelper.NewDischargeAnnotation(selected, active);
            a.XAxisKey = "AxisProfile";
            // The line spans from the first to the last area point. Its height is taken from the
            // first point's Z.
            a.MinimumX = ProfilePlotHelper.ConvertWidth(_profile, areaitem.Points[0].Y);
            a.MaximumX = ProfilePlotHelper.ConvertWidth(_profile, areaitem.Points[areaitem.Points.Count - 1].Y);
            a.Y = ProfilePlotHelper.ConvertHeight(_profile, areaitem.Points[0].Z);

            switch (_profile.DischargeLinesMode)
            {
                case DischargeLinesModes.Division:
                case DischargeLinesModes.MouseMove:
                    // Only DischargeItem lines get this restyle. The calculation item passed from
                    // UpdateDischargeAnnotations keeps the helper's style.
                    if (_profile.DischargeList.ActiveDischargeItems.Count > 0 && item is DischargeItem)
                    {
                        DischargeItem discharge = item as DischargeItem;
                        bool linelastorfirst = false;
                        if (discharge == _profile.DischargeList.ActiveDischargeItems.First())
                        {
                            linelastorfirst = true;
                        }
                        else
                        {
                            if (discharge == _profile.DischargeList.ActiveDischargeItems.Last())
                            {
                                linelastorfirst = true;
                            }
                        }
                        if (linelastorfirst)
                        {
                            a.LineStyle = LineStyle.Solid;
                        }
                    }
                    break;
            }

            bool mouseevent = false;
            if (_profile.DischargeLinesMode == DischargeLinesModes.MouseMove && _profile.ProfileMode != ProfileModes.Form)
            {
                if (item is DischargeItem)
                {
                    DischargeItem discharge = item as DischargeItem;
                    if (discharge.Active)
                    {
                        // Skipping index 0 and Count − 1 leaves the first and last active
                        // discharges fixed. Example: with 4 active items, only the items at
                        // indexes 1 and 2 can be dragged. With 2 or fewer, none can.
                        for (int i = 1; i < _profile.DischargeList.ActiveDischargeItems.Count - 1; i++)
                        {
                            if (_profile.DischargeList.ActiveDischargeItems[i] == discharge)
                            {
                                // MouseEventsActive attaches handlers only while _mouseisenabled
                                // is set. mouseevent is recorded as true either way, so
                                // MouseIsEnabled can attach them later.
                                MouseEventsActive(a, true);
                                mouseevent = true;
                            }
                        }
                    }
                }
            }
            _profiledischargeannotations.Add(a, mouseevent);
            Plot.Annotations.Insert(index, a);
        }

        /// <summary>
        /// invalidate true also redraws at once. UpdatePlot passes false because it redraws at its
        /// own end.
        /// </summary>
        internal void UpdateRadar(bool invalidate)
        {
            UpdateRadarAnotation(invalidate);
        }

        /// <summary>
        /// Shows the radar as a vertical line from its top (or the profile's maximum Z when
        /// RadarTop is NaN) to its bottom, with the device marker at the higher end. A NaN bottom
        /// collapses the line to a single point. Min and Max keep the line valid if the values are
        /// inverted.
        /// </summary>
        private void UpdateRadarAnotation(bool invalidate)
        {
            if (!_profile.Loading)
            {
                // The radar is shown only with the PlotRadar flag set and at least one active
                // profile item. Otherwise it is removed.
                if (_profile.HandlingTypes.HasFlag(ProfileHandlingTypes.PlotRadar) && _profile.ProfileList.SortedActiveProfileItems.Count > 0)
                {
                    double rx = ProfilePlotHelper.ConvertWidth(_profile, _profile.RadarYPos);
                    double ry1;
                    if (double.IsNaN(_profile.RadarTop))
                    {
                        // Without a radar top, the line starts at the highest Z of the profile.
                        ry1 = ProfilePlotHelper.ConvertHeight(_profile, _profile.ProfileList.ZMax);
                    }
                    else
                    {
                        ry1 = ProfilePlotHelper.ConvertHeight(_profile, _profile.RadarTop);
                    }
                    double ry2 = ProfilePlotHelper.ConvertHeight(_profile, _profile.RadarBottom);
                    if (double.IsNaN(ry2))
                    {
                        ry2 = ry1;
                    }

                    _radarlineseries.Points.Clear();
                    // The tracker series point sits at the upper end in plot values, the same spot
                    // as the device marker.
                    _radarlineseries.Points.Add(new DataPoint(rx, Math.Max(ry1, ry2)));
                    _radarlineseries.IsVisible = true;

                    // UpdateModel and the hidden branch below null these annotations, so each is
                    // created again after a rebuild.
                    if (_radarannotation == null)
                    {
                        _radarannotation = ProfilePlotHelper.NewRadarAnnotation();
                        _radarannotation.XAxisKey = "AxisProfile";
                    }
                    _radarannotation.X = rx;
                    _radarannotation.MinimumY = Math.Min(ry1, ry2);
                    _radarannotation.MaximumY = Math.Max(ry1, ry2);
                    // Repeated updates move the existing annotation, and the Contains check keeps
                    // it from being added twice.
                    if (!Plot.Annotations.Contains(_radarannotation))
                    {
                        Plot.Annotations.Add(_radarannotation);
                    }

                    if (_radardeviceannotation == null)
                    {
                        _radardeviceannotation = ProfilePlotHelper.NewRadarDeviceAnnotation();
                        _radardeviceannotation.XAxisKey = "AxisProfile";
                    }
                    _radardeviceannotation.X = rx;
                    _radardeviceannotation.Y = Math.Max(ry1, ry2);
                    if (!Plot.Annotations.Contains(_radardeviceannotation))
                    {
                        Plot.Annotations.Add(_radardeviceannotation);
                    }
                }
                else
                {
                    _radarlineseries.IsVisible = false;
                    if (Plot.Annotations.Contains(_radarannotation))
                    {
                        Plot.Annotations.Remove(_radarannotation);
                    }
                    // Nulling after removal means the next visible update creates and adds a fresh
                    // annotation.
                    _radarannotation = null;
                    if (Plot.Annotations.Contains(_radardeviceannotation))
                    {
                        Plot.Annotations.Remove(_radardeviceannotation);
                    }
                    _radardeviceannotation = null;
                }

                if (invalidate)
                {
                    Plot.InvalidatePlot(true);
                }
            }
        }

        /// <summary>
        /// YInversion mirrors the horizontal axis by swapping start and end positions. The
        /// right-hand axis is shown only when a height correction exists, or always for
        /// distance-to-ground input.
        /// </summary>
        private void UpdateAxes()
        {
            // Swapping the start and end fractions mirrors the horizontal axis. The top caption
            // axis keeps its normal orientation.
            if (!_profile.YInversion)
            {
                _horizontalaxis.StartPosition = ProfilePlotConstants.HORIZONTAL_STARTPOSITION;
                _horizontalaxis.EndPosition = ProfilePlotConstants.HORIZONTAL_ENDPOSITION;
            }
            else
            {
                _horizontalaxis.StartPosition = ProfilePlotConstants.HORIZONTAL_ENDPOSITION;
                _horizontalaxis.EndPosition = ProfilePlotConstants.HORIZONTAL_STARTPOSITION;
            }
            // The left axis is always visible. Only the right axis depends on the input type.
            _verticalaxis.IsAxisVisible = true;
            switch (_profile.HeightInput)
            {
                case ProfileInputTypes.Height:
                    // For Height and Sealevel input the right axis appears only when HCorr is
                    // nonzero.
                    if (!ValueHelper.DoubleEqual(_profile.HCorr, 0))
                    {
                        _verticalaxis2.IsAxisVisible = true;
                    }
                    else
                    {
                        _verticalaxis2.IsAxisVisible = false;
                    }
                    _verticalaxis.StartPosition = ProfilePlotConstants.VERTICAL_STARTPOSITION;
                    _verticalaxis.EndPosition = ProfilePlotConstants.VERTICAL_ENDPOSITION;
                    break;
                case ProfileInputTypes.Sealevel:
                    if (!ValueHelper.DoubleEqual(_profile.HCorr, 0))
                    {
                        _verticalaxis2.IsAxisVisible = true;
                    }
                    else
                    {
                        _verticalaxis2.IsAxisVisible = false;
                    }
                    _verticalaxis.StartPosition = ProfilePlotConstants.VERTICAL_STARTPOSITION;
                    _verticalaxis.EndPosition = ProfilePlotConstants.VERTICAL_ENDPOSITION;
                    break;
                case ProfileInputTypes.DistanceToGround:
                    _verticalaxis2.IsAxisVisible = true;
                    _verticalaxis.StartPosition = ProfilePlotConstants.VERTICAL_STARTPOSITION;
                    _verticalaxis.EndPosition = ProfilePlotConstants.VERTICAL_ENDPOSITION;
                    break;
                // Any other input type hides the right axis.
                default:
                    _verticalaxis2.IsAxisVisible = false;
                    _verticalaxis.StartPosition = ProfilePlotConstants.VERTICAL_STARTPOSITION;
                    _verticalaxis.EndPosition = ProfilePlotConstants.VERTICAL_ENDPOSITION;
                    break;
            }
            // UpdateLabels reads the right axis visibility set above, so this call must come last.
            UpdateLabels();
        }

        /// <summary>
        /// Keeps this plot's vertical axes and the other plot's axes in step. The
        /// _isinternalaxischange flag blocks re-entry while this handler zooms an axis itself, and
        /// the other plot's IsInternalAxisChange is checked before its axes are driven. Without
        /// these guards two linked plots would keep zooming each other in a loop. The flag is
        /// cleared in finally, so an exception cannot leave syncing switched off.
        /// </summary>
        private void AxisChanged(object sender, AxisChangedEventArgs e)
        {
            if (!_isinternalaxischange)
            {
                _isinternalaxischange = true;
                try
                {
                    switch (e.ChangeType)
                    {
                        // Each reset branch calls Reset or Zoom on axes that raise this event
                        // again. The _isinternalaxischange flag set above turns those nested calls
                        // into no-ops.
                        case AxisChangeTypes.Reset:
                            if (sender == _horizontalaxis)
                            {
                                // Only these four sessions link this plot to PlotModelKFactor.
                                // Other sessions keep the plots independent.
                                switch (Config.ProgramSession)
                                {
                                    case ProgramSession.Commander:
                                    case ProgramSession.QCommander:
                                    case ProgramSession.RQCommanderOverlay:
                                    case ProgramSession.SQCommander:
                                        if (_profile.PlotModelKFactor != null && !_profile.PlotModelKFactor.IsInternalAxisChange)
                                        {
                                            _profile.PlotModelKFactor.HorizontalAxis.Reset();
                                        }
                                        break;
                                }
                            }
                            else if (sender == _verticalaxis)
                            {
                                // After a reset of the left axis, the 1:1 scale is applied again
                                // before the range is copied. Its zoom is then what the right axis
                                // and the linked plot receive.
                                DistortionChanged();
                                if (_verticalaxis2.IsAxisVisible)
                                {
                                    _verticalaxis2.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);
                                }
                                switch (Config.ProgramSession)
                                {
                                    case ProgramSession.Commander:
                                    case ProgramSession.QCommander:
                                    case ProgramSession.RQCommanderOverlay:
                                    case ProgramSession.SQCommander:
                                        if (_profile.PlotModelKFactor != null)
                                        {
                                            _profile.PlotModelKFactor.VerticalAxis.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);
                                        }
                                        break;
                                }
                            }
                            else if (sender == _verticalaxis2)
                            {
                                if (_verticalaxis2.IsAxisVisible)
                                {
                                    _verticalaxis2.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);
                                }
                            }
                            break;
                        // A zoom on the left axis is copied to the right axis and to the linked
                        // plot's vertical axis.
                        case AxisChangeTypes.Zoom:
                            if (sender == _verticalaxis)
                            {
                                if (_verticalaxis2.IsAxisVisible)
                                {
                                    _verticalaxis2.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);
                                }
                                switch (Config.ProgramSession)
                                {
                                    case ProgramSession.Commander:
                                    case ProgramSession.QCommander:
                                    case ProgramSession.RQCommanderOverlay:
                                    case ProgramSession.SQCommander:
                                        if (_profile.PlotModelKFactor != null && !_profile.PlotModelKFactor.IsInternalAxisChange)
                                        {
                                            _profile.PlotModelKFactor.VerticalAxis.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);
                                        }
                                        break;
                                }
                            }
                            else if (sender == _verticalaxis2)
                            {
                                if (_verticalaxis2.IsAxisVisible)
                                {
                                    _verticalaxis.Zoom(_verticalaxis2.ActualMinimum, _verticalaxis2.ActualMaximum);
                                    switch (Config.ProgramSession)
                                    {
                                        case ProgramSession.Commander:
                                        case ProgramSession.QCommander:
                                        case ProgramSession.RQCommanderOverlay:
                                        case ProgramSession.SQCommander:
                                            if (_profile.PlotModelKFactor != null && !_profile.PlotModelKFactor.IsInternalAxisChange)
                                            {
                                                _profile.PlotModelKFactor.VerticalAxis.Zoom(_verticalaxis2.ActualMinimum, _verticalaxis2.ActualMaximum);
                                            }
                                            break;
                                    }
                                }
                            }
                            break;
                        // On a pan only the left axis is forwarded, and only to the linked plot.
                        case AxisChangeTypes.Pan:
                            switch (Config.ProgramSession)
                            {
                                case ProgramSession.Commander:
                                case ProgramSession.QCommander:
                                case ProgramSession.RQCommanderOverlay:
                                case ProgramSession.SQCommander:
                                    if (sender == _verticalaxis)
                                    {
                                        if (_profile.PlotModelKFactor != null && !_profile.PlotModelKFactor.IsInternalAxisChange)
                                        {
                                            _profile.PlotModelKFactor.VerticalAxis.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);
                                        }
                                    }
                                    break;
                            }
                            break;
                    }
                    // Redraws with the new ranges without re-reading series data.
                    Plot.InvalidatePlot(false);
                }
                finally
                {
                    _isinternalaxischange = false;
                }
            }
        }

        /// <summary>
        /// Bound in InitModel. The right axis mirrors the left axis range, so this formatter alone
        /// decides how the same values are labelled there.
        /// </summary>
        private string VerticalAxis2LabelFormatter(double value)
        {
            return ProfilePlotHelper.VerticalAxis2LabelFormatter(_profile, value);
        }

        /// <summary>
        /// When the second axis is hidden for Height or Sealevel input, the input type is shown in
        /// the left axis title for point or empty profiles only.
        /// </summary>
        public void UpdateLabels()
        {
            // Titles come from language keys plus the current unit text.
            _horizontalaxis.Title = $"{LngMng.GetString("ProfileItemPosition")} [{_unitdistance}]";
            // The SQCommander session hides the caption axis. All other sessions show the
            // downstream caption on it.
            if (Config.ProgramSession == ProgramSession.SQCommander)
            {
                _horizontalaxistitle.IsAxisVisible = false;
            }
            else
            {
                _horizontalaxistitle.Title = LngMng.GetString("ProfilePlotDownstream");
                _horizontalaxistitle.IsAxisVisible = true;
            }
            // Default left title. The point/empty-profile cases below may replace it.
            _verticalaxis.Title = $"{LngMng.GetString("ProfileItemZPos")} [{_unitdistance}]";
            switch (_profile.HeightInput)
            {
                case ProfileInputTypes.Height:
                    if (_verticalaxis2.IsAxisVisible)
                    {
                        _verticalaxis2.Title = $"{LngMng.GetString("ProfileInputHeight")} [{_unitdistance}]";
                    }
                    else
                    {
                        switch (_profile.ItemType)
                        {
                            case ProfileItemTypes.None:
                            case ProfileItemTypes.Point:
                                _verticalaxis.Title = $"{LngMng.GetString("ProfileItemZPos")} / {LngMng.GetString("ProfileInputHeight")} [{_unitdistance}]";
                                break;
                        }
                    }
                    break;
                case ProfileInputTypes.Sealevel:
                    if (_verticalaxis2.IsAxisVisible)
                    {
                        _verticalaxis2.Title = $"{LngMng.GetString("ProfileInputSealevel")} [{_unitdistance}]";
                    }
                    else
                    {
                        switch (_profile.ItemType)
                        {
                            case ProfileItemTypes.None:
                            case ProfileItemTypes.Point:
                                _verticalaxis.Title = $"{LngMng.GetString("ProfileItemZPos")} / {LngMng.GetString("ProfileInputSealevel")} [{_unitdistance}]";
                                break;
                        }
                    }
                    break;
                case ProfileInputTypes.DistanceToGround:
                    // For distance-to-ground input the right axis is always visible, so its title
                    // is always set.
                    _verticalaxis2.Title = $"{LngMng.GetString("ProfileInputDistanceToGround")} [{_unitdistance}]";
                    break;
            }
        }

        /// <summary>
        /// Holds a 1:1 scale between horizontal and vertical data units when distortion is off. It
        /// compares data units per pixel on each axis and widens the axis that is too tight.
        /// Example: the plot area is 400 px by 200 px, so ratioplot is 2. With a horizontal span of
        /// 40 and a vertical span of 10, 40/400 = 0.1 is greater than 10/200 = 0.05, so the
        /// vertical maximum becomes min + 40/2 = min + 20. A zero plot height gives infinity or
        /// NaN, and the guards then skip the zoom.
        /// </summary>
        private void DistortionChanged()
        {
            // With distortion on, or an empty profile, no correction is made, but the plot is
            // still redrawn below.
            if (!_profile.Distortion && _profile.ProfileList.ProfileItems.Count > 0)
            {
                // Uses the maxima cached after the last invalidate instead of ActualMaximum. A
                // correction zoom therefore always starts from the autoscaled span and does not
                // grow on every call.
                double spanhorizontalplot = _horizontalmaximum - _horizontalaxis.ActualMinimum;
                double spanverticalplot = _verticalmaximum - _verticalaxis.ActualMinimum;
                // Plot-area pixels are scaled by the fraction each axis spans. Abs keeps the
                // length positive when YInversion has swapped the start and end positions.
                double widthplot = Plot.PlotArea.Width * Math.Abs(_horizontalaxis.EndPosition - _horizontalaxis.StartPosition);
                double heightplot = Plot.PlotArea.Height * Math.Abs(_verticalaxis.EndPosition - _verticalaxis.StartPosition);
                double ratioplot = widthplot / heightplot;
                // Compares data units per pixel. The axis with fewer units per pixel is stretched
                // to match the other one.
                if (spanhorizontalplot / widthplot > spanverticalplot / heightplot)
                {
                    double maximum = _verticalaxis.ActualMinimum + (spanhorizontalplot / ratioplot);
                    if (!double.IsNaN(maximum) && !double.IsInfinity(maximum))
                    {
                        _verticalaxis.Zoom(_verticalaxis.ActualMinimum, maximum);
                    }
                }
                else
                {
                    // Example with the same 400 by 200 px area: a horizontal span of 10 and a
                    // vertical span of 20 give 0.025 versus 0.1, so the horizontal maximum becomes
                    // min + 20 × 2 = min + 40.
                    double maximum = _horizontalaxis.ActualMinimum + (spanverticalplot * ratioplot);
                    if (!double.IsNaN(maximum) && !double.IsInfinity(maximum))
                    {
                        _horizontalaxis.Zoom(_horizontalaxis.ActualMinimum, maximum);
                    }
                }
            }
            Plot.InvalidatePlot(false);
        }

        /// <summary>
        /// Handles LineSeries and LineAnnotation. Any other object is ignored. Attaching needs both
        /// active and _mouseisenabled, and every other combination detaches.
        /// </summary>
        private void MouseEventsActive(object item, bool active)
        {
            if (active && _mouseisenabled)
            {
                if (item is LineSeries)
                {
                    (item as LineSeries).MouseDown += OnMouseDown;
                    (item as LineSeries).MouseMove += OnMouseMove;
                    (item as LineSeries).MouseUp += OnMouseUp;
                }
                else if (item is LineAnnotation)
                {
                    (item as LineAnnotation).MouseDown += OnMouseDown;
                    (item as LineAnnotation).MouseMove += OnMouseMove;
                    (item as LineAnnotation).MouseUp += OnMouseUp;
                }
            }
            else
            {
                if (item is LineSeries)
                {
                    (item as LineSeries).MouseDown -= OnMouseDown;
                    (item as LineSeries).MouseMove -= OnMouseMove;
                    (item as LineSeries).MouseUp -= OnMouseUp;
                }
                else if (item is LineAnnotation)
                {
                    (item as LineAnnotation).MouseDown -= OnMouseDown;
                    (item as LineAnnotation).MouseMove -= OnMouseMove;
                    (item as LineAnnotation).MouseUp -= OnMouseUp;
                }
            }
        }

        /// <summary>
        /// A left click on a discharge line selects the matching discharge. Items are matched by
        /// the Z converted back from the line, so two discharges at the same height resolve to the
        /// first one. Loading is set while selecting so the change does not trigger a redraw.
        /// Dragging is allowed only for non-shape items, or for shape items that are neither first
        /// nor last and not tied to the profile. Otherwise the line is recoloured as not movable.
        /// </summary>
        private void OnMouseDown(object sender, OxyMouseDownEventArgs e)
        {
            // Only the left button starts a grab. Any other button falls through and clears the
            // grabbed line.
            if (e.ChangedButton == OxyMouseButton.Left)
            {
                bool mouseevent = false;
                _mouselineannotation = null;
                if (sender is LineAnnotation)
                {
                    _mouselineannotation = (sender as LineAnnotation);
                    switch (_mouselineannotation.Type)
                    {
                        case LineAnnotationType.Horizontal:
                            // The line's plot Y is converted back to profile Z and matched against
                            // each active discharge.
                            double savedzpos = ProfilePlotHelper.ConvertBackHeight(_profile, _mouselineannotation.Y);
                            foreach (DischargeItem discharge in _profile.DischargeList.ActiveDischargeItems)
                            {
                                if (ValueHelper.DoubleEqual(discharge.ZPos, savedzpos))
                                {
                                    mouseevent = true;
                                    if (_profile.DischargeList.SelectedItem != discharge)
                                    {
                                        // Loading is set so the selection change does not redraw
                                        // mid-event. The line turns solid to mark it as selected.
                                        _profile.Loading = true;
                                        _profile.DischargeList.SelectedItem = discharge;
                                        _profile.Loading = false;
                                        _mouselineannotation.LineStyle = LineStyle.Solid;
                                    }
                                    // Shape discharges can be dragged only when they lack the
                                    // Profile mode flag and are neither the first nor the last
                                    // active discharge. Other item types can always be dragged
                                    // once matched.
                                    if (discharge.ItemType == DischargeItemTypes.Shape)
                                    {
                                        if (!discharge.ItemMode.HasFlag(DischargeItemModes.Profile))
                                        {
                                            if (discharge != _profile.DischargeList.ActiveDischargeItems.First())
                                            {
                                                if (discharge != _profile.DischargeList.ActiveDischargeItems.Last())
                                                {
                                                    _mouseactive = true;
                                                    Plot.PlotView.SetCursorType(CursorType.ZoomVertical);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        _mouseactive = true;
                                        Plot.PlotView.SetCursorType(CursorType.ZoomVertical);
                                    }
                                    break;
                                }
                            }
                            break;
                        // A vertical line (the radar) can always be dragged horizontally.
                        case LineAnnotationType.Vertical:
                            mouseevent = true;
                            _mouseactive = true;
                            Plot.PlotView.SetCursorType(CursorType.ZoomHorizontal);
                            break;
                    }
                }
                if (_mouselineannotation != null)
                {
                    if (mouseevent)
                    {
                        switch (_mouselineannotation.Type)
                        {
                            case LineAnnotationType.Horizontal:
                                if (_mouseactive)
                                {
                                    // The grab point is stored in data coordinates, so the first
                                    // move is measured from where the pointer went down.
                                    _mouselastpoint = _mouselineannotation.InverseTransform(e.Position);
                                    // The horizontal extent of the line is widened during the drag
                                    // so that it stays grabbable anywhere. The extent is rebuilt
                                    // from the area points by UpdateDischargeAnnotations when the
                                    // mouse button is released.
                                    _mouselineannotation.MinimumX = double.MinValue;
                                    _mouselineannotation.MaximumX = double.MaxValue;
                                }
                                else
                                {
                                    // A matched but fixed line is recoloured to show that it
                                    // cannot move. OnMouseUp restores the normal colour.
                                    _mouselineannotation.Color = ProfilePlotConstants.COLORDISCHARGELINENOTMOVABLE;
                                }
                                break;
                            case LineAnnotationType.Vertical:
                                if (_mouseactive)
                                {
                                    _mouselastpoint = _mouselineannotation.InverseTransform(e.Position);
                                    _mouselineannotation.MinimumY = double.MinValue;
                                    _mouselineannotation.MaximumY = double.MaxValue;
                                }
                                break;
                        }
                        Plot.InvalidatePlot(false);
                        // Marking the event handled stops OxyPlot from starting its own pan or
                        // zoom for this press.
                        e.Handled = true;
                        return;
                    }
                }
            }
            // Reached when nothing was grabbed. Clearing the line makes the following move and up
            // events do nothing.
            _mouselineannotation = null;
        }

        /// <summary>
        /// Moves the line by the change since the last event instead of to the absolute cursor
        /// position, so it does not jump to the grab point. A discharge line is clamped to the
        /// visible vertical range. The radar is clamped to the profile's Y range, and the device
        /// marker moves along with it.
        /// </summary>
        private void OnMouseMove(object sender, OxyMouseEventArgs e)
        {
            // Moves happen only during a drag that OnMouseDown started.
            if (_mouselineannotation != null && _mouseactive)
            {
                DataPoint current = _mouselineannotation.InverseTransform(e.Position);
                switch (_mouselineannotation.Type)
                {
                    case LineAnnotationType.Horizontal:
                        if (current.Y < _verticalaxis.ActualMinimum)
                        {
                            current = new DataPoint(current.X, _verticalaxis.ActualMinimum);
                        }
                        else if (current.Y > _verticalaxis.ActualMaximum)
                        {
                            current = new DataPoint(current.X, _verticalaxis.ActualMaximum);
                        }
                        // Example: last pointer Y 5, line at 5.2 and pointer now at 6 give a new
                        // line Y of 6.2. The offset between line and pointer stays the same.
                        double newY = _mouselineannotation.Y + current.Y - _mouselastpoint.Y;
                        _mouselineannotation.Y = newY;
                        break;
                    case LineAnnotationType.Vertical:
                        // The pointer X is converted back to a profile Y position to check it
                        // against the profile's YMin and YMax.
                        double dy = ProfilePlotHelper.ConvertBackWidth(_profile, current.X);
                        if (dy < _profile.ProfileList.YMin)
                        {
                            current = new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, _profile.ProfileList.YMin), current.Y);
                        }
                        else if (dy > _profile.ProfileList.YMax)
                        {
                            current = new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, _profile.ProfileList.YMax), current.Y);
                        }
                        double newX = _mouselineannotation.X + current.X - _mouselastpoint.X;
                        _mouselineannotation.X = newX;
                        _radardeviceannotation.X = newX;
                        break;
                }
                // Storing the clamped point keeps the next delta measured from inside the allowed
                // range.
                _mouselastpoint = current;
                Plot.InvalidatePlot(false);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Commits a drag. A move back to the same value, or outside the allowed maximum or minimum
        /// (compared with ZInversionMult so it also works with an inverted axis), only redraws the
        /// old lines. A discharge tied to the profile is not moved; instead its flags are cleared
        /// and a new MouseMove discharge is inserted at the new height. The finally block always
        /// ends the drag state and restores the cursor, including on early returns.
        /// </summary>
        private void OnMouseUp(object sender, OxyMouseEventArgs e)
        {
            try
            {
                if (_mouselineannotation != null)
                {
                    switch (_mouselineannotation.Type)
                    {
                        case LineAnnotationType.Horizontal:
                            // The normal colour is restored before any early return, undoing the
                            // fixed-line colour from OnMouseDown.
                            _mouselineannotation.Color = ProfilePlotConstants.COLORDISCHARGELINE;
                            if (!_mouseactive)
                            {
                                // A click without a drag rebuilds the lines, which also restores
                                // the line extent widened on mouse-down.
                                UpdateDischargeAnnotations();
                                Plot.InvalidatePlot(false);
                                return;
                            }
                            // The dropped line's plot Y is converted back to a profile Z and
                            // compared with the selected discharge.
                            double newZ = ProfilePlotHelper.ConvertBackHeight(_profile, _mouselineannotation.Y);
                            if (newZ == _profile.DischargeList.SelectedItem.ZPos)
                            {
                                UpdateDischargeAnnotations();
                                Plot.InvalidatePlot(false);
                                return;
                            }
                            switch (_profile.DischargeLinesMode)
                            {
                                case DischargeLinesModes.Division:
                                case DischargeLinesModes.MouseMove:
                                    // Multiplying both sides by ZInversionMult flips the
                                    // comparison when it is −1. Example: a maximum of 10 rejects
                                    // newZ 12 when the multiplier is 1. With −1 it accepts 12 (−12
                                    // > −10 is false) and rejects 8 (−8 > −10).
                                    if (!double.IsNaN(_profile.DischargeLinesMaximum) && newZ * _profile.ZInversionMult > _profile.DischargeLinesMaximum * _profile.ZInversionMult)
                                    {
                                        UpdateDischargeAnnotations();
                                        Plot.InvalidatePlot(false);
                                        return;
                                    }
                                    if (!double.IsNaN(_profile.DischargeLinesMinimum) && newZ * _profile.ZInversionMult < _profile.DischargeLinesMinimum * _profile.ZInversionMult)
                                    {
                                        UpdateDischargeAnnotations();
                                        Plot.InvalidatePlot(false);
                                        return;
                                    }
                                    break;
                            }
                            // A discharge with the Profile flag stays at its height. Its Manual
                            // and Profile flags are cleared, a new Manual discharge is inserted at
                            // newZ, MouseMoveShift is set, and the calculations run again.
                            if (_profile.DischargeList.SelectedItem.ItemMode.HasFlag(DischargeItemModes.Profile))
                            {
                                _profile.DischargeList.SelectedItem.ItemMode &= ~DischargeItemModes.Manual;
                                _profile.DischargeList.SelectedItem.ItemMode &= ~DischargeItemModes.Profile;
                                _profile.DischargeList.InsertItem(DischargeItemTypes.None, DischargeItemModes.Manual, newZ);
                                _profile.DischargeList.MouseMoveShift = true;
                                _profile.UpdateCalculations(false);
                            }
                            else
                            {
                                // Any other discharge simply takes the new height.
                                _profile.DischargeList.SelectedItem.ZPos = newZ;
                            }
                            break;
                        case LineAnnotationType.Vertical:
                            double newX = ProfilePlotHelper.ConvertBackWidth(_profile, _mouselineannotation.X);
                            if (newX == _profile.RadarYPos)
                            {
                                UpdateRadar(false);
                                Plot.InvalidatePlot(false);
                                return;
                            }
                            // The radar's new profile Y position is stored in the profile.
                            _profile.RadarYPos = newX;
                            break;
                    }
                    // Lines and areas are rebuilt from the updated values, and the profile is
                    // marked as changed.
                    UpdateDischargeAnnotations();
                    UpdateArea();
                    Plot.InvalidatePlot(false);
                    _profile.Modified = true;
                }
            }
            finally
            {
                // The drag ends and the cursor is reset on every path, including the early returns
                // above.
                _mouseactive = false;
                Plot.PlotView.SetCursorType(CursorType.Default);
            }
        }
    }
}

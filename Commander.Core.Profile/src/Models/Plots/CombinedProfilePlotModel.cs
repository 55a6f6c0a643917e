/*
 * Builds and maintains one OxyPlot chart for a ProfileModel: the profile on the left and, on the
 * right, a k-factor, area or reduced-area curve against the same height axis. UpdateModel creates
 * or reuses every series and annotation and attaches them to the plot. The Update* methods refill
 * their points from the profile according to its mode, and InvalidatePlot rescales the axes and
 * reattaches the axis handlers that UpdateModel removed. On Windows, mouse handlers on the
 * k-factor line and on the discharge and radar lines let the user drag single points, whole
 * curves, discharge lines and the radar position, and OnMouseUp writes the result back to the
 * profile. Axis handlers keep the secondary height axis aligned with the main one and, when
 * distortion is off, force equal scales on both profile axes.
 */
using MvvmCross.ViewModels;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Equations;
using Commander.Core.Profile.Helper.Plot;
using Commander.Core.Profile.Helper.Plot.Constants;
using Commander.Core.Profile.Models.Items;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Profile.Models.Plots
{
    /// <summary>
    /// Owns one PlotModel plus every axis, series and annotation drawn on it as fields, so updates
    /// refill existing objects instead of rebuilding them. It derives from MvxNotifyPropertyChanged
    /// so a view can bind to Plot, DisplayMode and ShowArea.
    /// </summary>
    public class CombinedProfilePlotModel : MvxNotifyPropertyChanged
    {
        private PlotModel _plot = new PlotModel();
        /// <summary>
        /// Raises a change notification so a bound view switches to the new PlotModel that
        /// CreateNewPlot assigns. Assigning the same instance again still raises it.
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
        /// Write-only switch for mouse editing. Only on Windows, and only on a real change, it
        /// re-runs UpdateKFactorMouseEvents and re-evaluates each profile discharge line, attaching
        /// handlers only where the value is true and the line was recorded as movable. When false,
        /// MouseEventsActive detaches every handler, because it attaches only while _mouseisenabled
        /// holds.
        /// </summary>
        public bool MouseIsEnabled
        {
            set
            {
                if (_mouseisenabled != value)
                {
                    _mouseisenabled = value;
                    if (Config.ProgramPlatform == ProgramPlatform.Windows)
                    {
                        UpdateKFactorMouseEvents();
                        foreach (var a in _profiledischargeannotations)
                        {
                            MouseEventsActive(a.Key, _mouseisenabled && a.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changing the mode also notifies ShowArea, because ShowArea is derived from it. It then
        /// retitles the k-factor axis and refills the right-hand plot without resetting the axes.
        /// Setting the current value does nothing.
        /// </summary>
        public KFactorDisplayModes DisplayMode
        {
            get => _displaymode;
            set
            {
                if (_displaymode != value)
                {
                    _displaymode = value;
                    RaisePropertyChanged(() => DisplayMode);
                    RaisePropertyChanged(() => ShowArea);
                    UpdateLabels();
                    UpdatePlot(false);
                }
            }
        }

        /// <summary>
        /// Boolean view of DisplayMode for binding: true maps to Area and false to KFactor. The
        /// setter goes through DisplayMode, so labels and plot are refreshed there.
        /// </summary>
        public bool ShowArea
        {
            get => _displaymode == KFactorDisplayModes.Area;
            set => DisplayMode = value ? KFactorDisplayModes.Area : KFactorDisplayModes.KFactor;
        }

        /// <summary>
        /// Write-only. OnMouseDown reads the stored mode to decide whether a press on the k-factor
        /// line drags a single point (Point) or shifts the whole line (All). No redraw happens
        /// here.
        /// </summary>
        public ProfileManualCalibrationMode ManualCalibrationMode
        {
            set
            {
                if (_manualcalibrationmode != value)
                {
                    _manualcalibrationmode = value;
                }
            }
        }

        // profile
        private LinearAxis _horizontalaxis = new LinearAxis();
        private LinearAxis _horizontalaxis2 = new LinearAxis();
        /// <summary>
        /// Narrow unlabeled axis filling the gap between the profile and k-factor axes. It is fixed
        /// to 0..1 with extra gridlines at both ends, so the gap is bounded by two vertical lines.
        /// </summary>
        private LinearAxis _horizontalaxisseparator = new LinearAxis();
        /// <summary>
        /// Top axis with transparent labels and no ticks. It is used only to show a caption above
        /// the profile part.
        /// </summary>
        private LinearAxis _horizontalaxistitle = new LinearAxis();
        private LinearAxis _verticalaxis = new LinearAxis();
        private LinearAxis _verticalaxis2 = new LinearAxis();

        /// <summary>
        /// Extents read after each full InvalidatePlot. DistortionChanged uses them as fixed data
        /// ranges, so repeated corrections do not compound. They are NaN until the first
        /// InvalidatePlot.
        /// </summary>
        private double _verticalmaximum = double.NaN;
        private double _horizontalmaximum = double.NaN;

        private LineSeries _profilelineseries,
                           _profilebaselineseries;
        private PolygonAnnotation _profileareaannotation,
                                  _profilesedimentareaannotation;

        /// <summary>
        /// Profile-side discharge lines, each mapped to whether it was made draggable.
        /// MouseIsEnabled uses the flag to reattach handlers to exactly those lines.
        /// </summary>
        private readonly Dictionary<LineAnnotation, bool> _profiledischargeannotations = new Dictionary<LineAnnotation, bool>();

        // roughness
        private LineSeries _roughnesslineseries;

        // sediment
        private LineSeries _sedimentlineseries;

        // radar
        private LineSeries _radarlineseries;
        /// <summary>
        /// Vertical line marking the radar position on the profile. UpdateRadarAnotation recreates
        /// it on demand after UpdateModel nulls it.
        /// </summary>
        private LineAnnotation _radarannotation;
        private PointAnnotation _radardeviceannotation;

        // kfactor
        private LineSeries _kfactorlineseries,
                           _kfactorcalclineseries,
                           _kfactorreferencelineseries;
        private PolygonAnnotation _kfactorareaannotation;
        /// <summary>
        /// Discharge lines on the k-factor side. OnMouseDown pairs them with profile lines at the
        /// same Y, so both move together.
        /// </summary>
        private readonly List<LineAnnotation> _kfactordischargeannotations = new List<LineAnnotation>();

        private bool _mouseisenabled = true;
        /// <summary>
        /// True only while a press has started a drag that OnMouseMove may apply. OnMouseUp resets
        /// it in its finally block.
        /// </summary>
        private bool _mouseactive = false;
        private LineAnnotation _mouselineannotation,
                               _mouselineannotation2;
        private PointAnnotation _mousepointannotation;
        /// <summary>
        /// The series being shifted as a whole. It is non-null only during an All-mode drag started
        /// in OnMouseDown.
        /// </summary>
        private LineSeries _mouselineseries;
        private ScreenPoint _mousescreenpoint;
        /// <summary>
        /// Last pointer position in data coordinates during a line drag. Moves are applied as
        /// differences from it, so the line keeps its offset to the pointer instead of jumping to
        /// it.
        /// </summary>
        private DataPoint _mouselastpoint = DataPoint.Undefined;
        /// <summary>
        /// Index into _kfactorlineseries of the point being dragged, or -1 when no single-point
        /// drag is running.
        /// </summary>
        private int _indexofpointtomove = -1;

        private readonly ProfileModel _profile;

        /// <summary>
        /// Re-entrancy guard for AxisChanged: zooming one axis from inside the handler raises
        /// AxisChanged again, and this flag drops that nested call.
        /// </summary>
        private bool _isinternalaxischange = false;

        private KFactorDisplayModes _displaymode = KFactorDisplayModes.KFactor;
        /// <summary>
        /// False in trial and demo sessions. It hides the k-factor axis and is passed to the
        /// k-factor tracker format.
        /// </summary>
        private bool _kfactoraxisshow = false;

        private ProfileManualCalibrationMode _manualcalibrationmode = ProfileManualCalibrationMode.Point;

        private string _unitdistance = "";
        private string _unitarea = "";

        private string _seriestrackerprofile = "";

        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;

        /// <summary>
        /// Only the axes are created here. Every series and annotation stays null until UpdateModel
        /// runs, which happens from CreateNewPlot, Clear or UpdatePlot with rescale.
        /// </summary>
        public CombinedProfilePlotModel(ProfileModel profile)
        {
            _profile = profile;

            InitModel();
        }

        /// <summary>
        /// Replaces the whole PlotModel. InitModel adds fresh axes to the new model, and the cached
        /// series and annotations are dropped so UpdateModel creates new ones for it instead of
        /// reusing objects attached to the old model. Data is then filled and the axes rescaled.
        /// </summary>
        public void CreateNewPlot()
        {
            Plot = new PlotModel();
            InitModel();

            _profilelineseries = null;
            _profilebaselineseries = null;
            _roughnesslineseries = null;
            _sedimentlineseries = null;

            _radarlineseries = null;
            _kfactorlineseries = null;
            _kfactorcalclineseries = null;
            _kfactorreferencelineseries = null;

            _profileareaannotation = null;
            _profilesedimentareaannotation = null;

            _radarannotation = null;
            _radardeviceannotation = null;
            _kfactorareaannotation = null;

            // UpdateModel and InvalidatePlot run as a pair: the first removes the AxisChanged
            // handlers and the second adds them back. Calling InvalidatePlot alone would attach
            // each handler a second time.
            UpdateModel();
            UpdatePlot(false);
            InvalidatePlot();
        }

        /// <summary>
        /// Returns to k-factor display and rebuilds the set of series, all hidden, so nothing is
        /// drawn until UpdatePlot fills them. If the mode was Area, the DisplayMode setter also
        /// runs UpdatePlot first.
        /// </summary>
        public void Clear()
        {
            DisplayMode = KFactorDisplayModes.KFactor;
            UpdateModel();

            InvalidatePlot();
        }

        /// <summary>
        /// Creates the six axes for a fresh PlotModel. The profile and k-factor parts share the
        /// chart width through StartPosition/EndPosition fractions, while both vertical axes span
        /// the same fraction, so one height axis serves both parts. Series pick their horizontal
        /// axis by the keys AxisProfile and AxisKFactor.
        /// </summary>
        private void InitModel()
        {
            Plot.IsLegendVisible = false;

            _horizontalaxis = new LinearAxis
            {
                Title = "",
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                IntervalLength = 100,
                StartPosition = ProfilePlotConstants.PROFILE_HORIZONTAL_STARTPOSITION,
                EndPosition = ProfilePlotConstants.PROFILE_HORIZONTAL_ENDPOSITION,
                Key = "AxisProfile"
            };
            Plot.Axes.Add(_horizontalaxis);

            _horizontalaxis2 = new LinearAxis
            {
                Title = "",
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                StartPosition = ProfilePlotConstants.KFACTOR_HORIZONTAL_STARTPOSITION,
                EndPosition = ProfilePlotConstants.KFACTOR_HORIZONTAL_ENDPOSITION,
                Key = "AxisKFactor"
            };
            Plot.Axes.Add(_horizontalaxis2);

            _horizontalaxisseparator = new LinearAxis
            {
                Title = "",
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.None,
                MinorGridlineStyle = LineStyle.None,
                MajorTickSize = 0,
                MinorTickSize = 0,
                TextColor = OxyColors.Transparent,
                Minimum = 0,
                Maximum = 1,
                ExtraGridlines = new double[] { 0, 1 },
                StartPosition = ProfilePlotConstants.PROFILE_HORIZONTAL_ENDPOSITION,
                EndPosition = ProfilePlotConstants.KFACTOR_HORIZONTAL_STARTPOSITION,
                Key = "AxisSeparator"
            };
            Plot.Axes.Add(_horizontalaxisseparator);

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
                StartPosition = ProfilePlotConstants.PROFILE_HORIZONTAL_STARTPOSITION,
                EndPosition = ProfilePlotConstants.PROFILE_HORIZONTAL_ENDPOSITION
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
            // _verticalaxis is added before _verticalaxis2, which makes it the vertical axis that
            // series without a YAxisKey are drawn against.
            Plot.Axes.Add(_verticalaxis);

            // Secondary height axis on the right, hidden by default, with labels from
            // VerticalAxis2LabelFormatter. UpdateAxes decides whether it is shown, and AxisChanged
            // and InvalidatePlot keep its range equal to _verticalaxis.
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
        /// Brings the plot in line with the current profile and settings. It refreshes units and
        /// tracker formats, axis fonts and placement, then re-adds every series hidden and empties
        /// the annotations. Series and area annotations are created once and reused, and each
        /// Update* method later fills and shows what applies to the current mode.
        /// </summary>
        private void UpdateModel()
        {
            var mode = Config.ProgramSession;
            // Trial and demo sessions hide the k-factor axis; every other session shows it.
            if (mode == ProgramSession.Trial || mode == ProgramSession.DemoData)
            {
                _kfactoraxisshow = false;
            }
            else
            {
                _kfactoraxisshow = true;
            }

            _unitdistance = ProfilePlotHelper.UnitDistance(_profile);
            _unitarea = ProfilePlotHelper.UnitArea(_profile);

            _seriestrackerprofile = ProfilePlotHelper.ProfileTrackerFormatString(_profile);

            // Axis handlers are detached before the axes are reconfigured and reset below, so
            // those changes do not run AxisChanged. InvalidatePlot attaches them again.
            _horizontalaxis.AxisChanged -= AxisChanged;
            _horizontalaxis2.AxisChanged -= AxisChanged;
            _verticalaxis.AxisChanged -= AxisChanged;
            _verticalaxis2.AxisChanged -= AxisChanged;

            _horizontalaxis.FontSize = Config.FontSize;
            _horizontalaxis2.FontSize = Config.FontSize;
            // The title axis only carries a caption, so its transparent labels get half the font
            // size while the caption uses the full size.
            _horizontalaxistitle.FontSize = Config.FontSize / 2;
            _horizontalaxistitle.TitleFontSize = Config.FontSize;
            _verticalaxis.FontSize = Config.FontSize;
            _verticalaxis2.FontSize = Config.FontSize;

            // The axis is only ever hidden here. Only the fresh axes from InitModel start visible,
            // so a hidden k-factor axis stays hidden until CreateNewPlot.
            if (!_kfactoraxisshow) _horizontalaxis2.IsAxisVisible = false;

            UpdateAxes();

            // series
            Plot.Series.Clear();
            
            // sediment
            if (_sedimentlineseries == null)
            {
                // Series are created only when missing, so after the first call the same objects,
                // and their attached mouse handlers, are reused. The Add order below is also the
                // drawing order: sediment at the back and the k-factor line on top.
                _sedimentlineseries = ProfilePlotHelper.NewSedimentLineSeries(_profile);
                _sedimentlineseries.XAxisKey = "AxisProfile";
            }
            _sedimentlineseries.TrackerFormatString = _seriestrackerprofile;
            _sedimentlineseries.IsVisible = false;
            Plot.Series.Add(_sedimentlineseries);

            // profile baseline
            if (_profilebaselineseries == null)
            {
                _profilebaselineseries = ProfilePlotHelper.NewProfileBaseLineSeries(_profile);
                _profilebaselineseries.XAxisKey = "AxisProfile";
            }
            _profilebaselineseries.TrackerFormatString = _seriestrackerprofile;
            _profilebaselineseries.IsVisible = false;
            Plot.Series.Add(_profilebaselineseries);

            // profile
            if (_profilelineseries == null)
            {
                _profilelineseries = ProfilePlotHelper.NewProfileLineSeries(_profile);
                _profilelineseries.XAxisKey = "AxisProfile";
            }
            _profilelineseries.TrackerFormatString = _seriestrackerprofile;
            _profilelineseries.IsVisible = false;
            Plot.Series.Add(_profilelineseries);

            // roughness
            if (_roughnesslineseries == null)
            {
                _roughnesslineseries = ProfilePlotHelper.NewProfileLineSeries(_profile);
                _roughnesslineseries.XAxisKey = "AxisProfile";
                // The roughness series starts from a profile line and is made slightly thicker and
                // recolored, so it shows over the profile line added just before it.
                _roughnesslineseries.StrokeThickness *= 1.1;
                _roughnesslineseries.Color = ProfilePlotConstants.COLORROUGHNESSLINE;
            }
            _roughnesslineseries.TrackerFormatString = _seriestrackerprofile;
            _roughnesslineseries.IsVisible = false;
            Plot.Series.Add(_roughnesslineseries);

            // radar
            if (_radarlineseries == null)
            {
                _radarlineseries = ProfilePlotHelper.NewRadarLineSeries();
                _radarlineseries.XAxisKey = "AxisProfile";
                // With a single point and no line, this series contributes only a tracker target
                // at the radar device. The visible line and marker are annotations.
                _radarlineseries.StrokeThickness = 0;
            }
            _radarlineseries.TrackerFormatString = ProfilePlotHelper.RadarTrackerFormatString(_profile);
            _radarlineseries.IsVisible = false;
            Plot.Series.Add(_radarlineseries);

            // kfactor
            if (_kfactorcalclineseries == null)
            {
                // Dashed thin line for the model values on the k-factor axis. It reuses the
                // profile-line factory and overrides the style.
                _kfactorcalclineseries = ProfilePlotHelper.NewProfileLineSeries(_profile);
                _kfactorcalclineseries.XAxisKey = "AxisKFactor";
                _kfactorcalclineseries.LineStyle = LineStyle.Dash;
                _kfactorcalclineseries.StrokeThickness = 1;
            }
            _kfactorcalclineseries.IsVisible = false;
            Plot.Series.Add(_kfactorcalclineseries);

            if (_kfactorreferencelineseries == null)
            {
                _kfactorreferencelineseries = ProfilePlotHelper.NewKFactorReferenceLineSeries(_profile);
                _kfactorreferencelineseries.XAxisKey = "AxisKFactor";
            }
            _kfactorreferencelineseries.IsVisible = false;
            Plot.Series.Add(_kfactorreferencelineseries);

            if (_kfactorlineseries == null)
            {
                _kfactorlineseries = ProfilePlotHelper.NewProfileLineSeries(_profile);
                _kfactorlineseries.XAxisKey = "AxisKFactor";
                // Among the series, only the k-factor line gets mouse handlers, and only on
                // Windows. They are attached once here and later re-evaluated by
                // UpdateKFactorMouseEvents.
                if (Config.ProgramPlatform == ProgramPlatform.Windows) MouseEventsActive(_kfactorlineseries, true);
            }
            _kfactorlineseries.IsVisible = false;
            Plot.Series.Add(_kfactorlineseries);

            // annotation
            Plot.Annotations.Clear();

            // Area polygons are created once but not added here. The area update methods add them
            // back only when they have points, since Annotations was just cleared.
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

            if (_kfactorareaannotation == null)
            {
                _kfactorareaannotation = ProfilePlotHelper.NewDischargeAreaAnnotation();
                _kfactorareaannotation.XAxisKey = "AxisKFactor";
            }

            // These lists referred to annotations that were just cleared from the plot, so they
            // are emptied to stay in step with it.
            _profiledischargeannotations.Clear();
            _kfactordischargeannotations.Clear();

            // Nulled so UpdateRadarAnotation builds new radar annotations and adds them to the
            // cleared collection.
            _radarannotation = null;
            _radardeviceannotation = null;

            // On Android the axes are not reset here, and InvalidatePlot later
            // invalidates without updating data. The current zoom is kept there.
            if (Config.ProgramPlatform != ProgramPlatform.Android) Plot.ResetAllAxes();
        }

        /// <summary>
        /// Rescales and redraws after a rebuild. With profile items, non-Android platforms reset
        /// the axes to fit the data and then copy the main height range to the secondary axis; with
        /// no items, fixed default ranges are shown. Afterwards it stores the resulting maxima,
        /// reattaches the axis handlers that UpdateModel removed, and applies the equal-scale
        /// correction.
        /// </summary>
        private void InvalidatePlot()
        {
            if (_profile.ProfileList.ProfileItems.Count > 0)
            {
                if (Config.ProgramPlatform == ProgramPlatform.Android)
                {
                    Plot.InvalidatePlot(false);
                }
                else
                {
                    _horizontalaxis.Reset();
                    _verticalaxis.Reset();
                    if (_verticalaxis2.IsAxisVisible) _verticalaxis2.Reset();
                    Plot.InvalidatePlot(true);
                    if (_verticalaxis2.IsAxisVisible) _verticalaxis2.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);
                }
            }
            else
            {
                // With no profile items there is nothing to fit, so the plot type is forced to XY
                // and fixed default ranges are zoomed in.
                Plot.PlotType = PlotType.XY;

                _horizontalaxis.Zoom(ProfilePlotConstants.PROFILE_HORIZONTAL_DEFAULT_MINIMUM, ProfilePlotConstants.PROFILE_HORIZONTAL_DEFAULT_MAXIMUM);
                _verticalaxis.Zoom(ProfilePlotConstants.PROFILE_VERTICAL_DEFAULT_MINIMUM, ProfilePlotConstants.PROFILE_VERTICAL_DEFAULT_MAXIMUM);
                if (_verticalaxis2.IsAxisVisible) _verticalaxis2.Zoom(ProfilePlotConstants.PROFILE_VERTICAL_DEFAULT_MINIMUM, ProfilePlotConstants.PROFILE_VERTICAL_DEFAULT_MAXIMUM);
                
                Plot.InvalidatePlot(false);
            }
            
            // Read after the reset or default zoom. DistortionChanged treats these as the data
            // extents to fit.
            _verticalmaximum = _verticalaxis.ActualMaximum;
            _horizontalmaximum = _horizontalaxis.ActualMaximum;

            _horizontalaxis.AxisChanged += AxisChanged;
            _horizontalaxis2.AxisChanged += AxisChanged;
            _verticalaxis.AxisChanged += AxisChanged;
            _verticalaxis2.AxisChanged += AxisChanged;

            // Applied last, after the handlers are back, so the equal-scale zoom on the main
            // height axis also reaches the secondary axis through AxisChanged.
            DistortionChanged();
        }

        #region update plot
        /// <summary>
        /// Refills every series and annotation from the profile. rescale=true rebuilds the model
        /// first and resets the axes afterwards; false keeps the current zoom and only redraws with
        /// updated data. Nothing happens while the profile is loading.
        /// </summary>
        public void UpdatePlot(bool rescale)
        {
            if (!_profile.Loading)
            {
                if (rescale) UpdateModel();
                
                UpdateKFactorMouseEvents();

                switch (_profile.ProfileMode)
                {
                    case ProfileModes.Points:
                        // The profile line must be filled first, because roughness and area
                        // calculations read _profilelineseries.Points and would otherwise use
                        // stale points.
                        UpdateProfilePoints();
                        UpdateProfileBasePoints();
                        UpdateRoughnessPoints();
                        UpdateAreaPoints();
                        UpdateDischargeLines();
                        UpdateRadar(false);
                        break;
                    case ProfileModes.Shape:
                        UpdateProfileShapes();
                        UpdateRoughnessShapes();
                        UpdateAreaShapesAndForm();
                        UpdateDischargeLines();
                        UpdateRadar(false);
                        break;
                    case ProfileModes.Form:
                        UpdateProfileForm();
                        UpdateAreaShapesAndForm();
                        UpdateDischargeLines();
                        UpdateRadar(false);
                        break;
                    default:
                        // An unknown mode clears the plot, but the right-hand part below is still
                        // refilled.
                        Clear();
                        break;
                }

                // The right-hand part shows either k-factor/area curves or, in reduced-area mode,
                // reduced areas. Each branch fills the curve first, because the area polygon and
                // the discharge lines are derived from its points.
                if (!_profile.AreaRedMode)
                {
                    UpdateKFactors();
                    UpdateKFactorsReference();
                    UpdateKFactorArea();
                    UpdateKFactorDischargeLines();
                }
                else
                {
                    UpdateAreaRed();
                    UpdateAreaRedReference();
                    UpdateAreaRedArea();
                    UpdateAreaRedDischargeLines();
                }

                if (rescale)
                {
                    InvalidatePlot();
                }
                else
                {
                    Plot.InvalidatePlot(true);
                }
            }
        }

        /// <summary>
        /// Refreshes only the area polygons, the discharge lines and the right-hand curves, reusing
        /// the profile line as it is. The profile line must therefore already be current. It
        /// redraws after each part.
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

                if (!_profile.AreaRedMode)
                {
                    UpdateKFactors();
                    UpdateKFactorsReference();
                    UpdateKFactorArea();
                    UpdateKFactorDischargeLines();
                    Plot.InvalidatePlot(true);
                }
                else
                {
                    UpdateAreaRed();
                    UpdateAreaRedReference();
                    UpdateAreaRedArea();
                    UpdateAreaRedDischargeLines();
                    Plot.InvalidatePlot(true);
                }
            }
        }

        #region profile
        /// <summary>
        /// Points mode: the profile line is the sorted active items, each position converted to
        /// plot coordinates by ConvertWidth and ConvertHeight.
        /// </summary>
        private void UpdateProfilePoints()
        {
            _profilelineseries.Points.Clear();
            foreach (var item in _profile.ProfileList.SortedActiveProfileItems)
            {
                _profilelineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, item.YPos), ProfilePlotHelper.ConvertHeight(_profile, item.ZPos)));
            }
            _profilelineseries.IsVisible = true;
        }

        /// <summary>
        /// Shape mode traces all items into one line. The first pass collects left-side points and
        /// appends them in reverse; the second appends right-side points in order. The result runs
        /// from the last item's left top down to the first item's left bottom, then from the first
        /// item's right bottom up to the last item's right top.
        /// </summary>
        private void UpdateProfileShapes()
        {
            _profilelineseries.Points.Clear();
            var shapesitems = new List<DataPoint>();
            foreach (ProfileItem item in _profile.ProfileList.ProfileItems)
            {
                switch (item.ItemType)
                {
                    case ProfileItemTypes.Circle:
                    case ProfileItemTypes.CircleSegment:
                        // A circle item with zero height adds one point. Otherwise its arc is
                        // sampled with ZFunctionBottom (basin) or ZFunctionTop, and the points are
                        // pushed in the order that the later reversal puts into line with the rest
                        // of the left side.
                        if (((ProfileItemCircle)item).Basin)
                        {
                            if (((ProfileItemCircle)item).Height.DoubleEqual(0))
                            {
                                shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, item.PointLeftTop.Y),
                                    ProfilePlotHelper.ConvertHeight(_profile, item.PointLeftTop.Z)));
                            }
                            else
                            {
                                ProfilePoint p1 = item.PointLeftTop;
                                ProfilePoint p2 = item.PointLeftBottom;
                                // Arc sampling uses 200 steps across the item's Y span, at least
                                // 0.001 wide. The function is evaluated from half a step inside
                                // each end, and the exact endpoints are added separately. Example:
                                // p1.Y = 1 and p2.Y = 3 give step 0.01 and samples from 1.005 to
                                // 2.995. A reversed span gives a negative step, which the floor
                                // replaces with 0.001.
                                double step = (p2.Y - p1.Y) / 200;
                                if (step < 0.001) step = 0.001;
                                double strokehalf = step / 2;

                                var circle = new FunctionSeries(((ProfileItemCircle)item).ZFunctionBottom, p1.Y + strokehalf, p2.Y - strokehalf, step);

                                shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p2.Y), ProfilePlotHelper.ConvertHeight(_profile, p2.Z)));
                                for (int i = circle.Points.Count - 1; i >= 0; i--)
                                {
                                    shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, circle.Points[i].X), ProfilePlotHelper.ConvertHeight(_profile, circle.Points[i].Y)));
                                }
                                shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.Y), ProfilePlotHelper.ConvertHeight(_profile, p1.Z)));
                            }
                        }
                        else
                        {
                            if (((ProfileItemCircle)item).Height.DoubleEqual(0))
                            {
                                shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, item.PointLeftTop.Y),
                                    ProfilePlotHelper.ConvertHeight(_profile, item.PointLeftTop.Z)));
                            }
                            else
                            {
                                ProfilePoint p1 = item.PointLeftBottom;
                                ProfilePoint p2 = item.PointLeftTop;
                                double step = (p2.Y - p1.Y) / 200;
                                if (step < 0.001) step = 0.001;
                                double strokehalf = step / 2;

                                var circle = new FunctionSeries(((ProfileItemCircle)item).ZFunctionTop, p1.Y + strokehalf, p2.Y - strokehalf, step);

                                shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.Y), ProfilePlotHelper.ConvertHeight(_profile, p1.Z)));
                                foreach (var pc in circle.Points)
                                {
                                    shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pc.X), ProfilePlotHelper.ConvertHeight(_profile, pc.Y)));
                                }
                                shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p2.Y), ProfilePlotHelper.ConvertHeight(_profile, p2.Z)));
                            }
                        }
                        break;
                    case ProfileItemTypes.Rectangle:
                    case ProfileItemTypes.Trapeze:
                        shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, item.PointLeftBottom.Y), ProfilePlotHelper.ConvertHeight(_profile, item.PointLeftBottom.Z)));
                        shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, item.PointLeftTop.Y), ProfilePlotHelper.ConvertHeight(_profile, item.PointLeftTop.Z)));
                        break;
                }
            }
            // Reversing the whole left-side list, including each item's internal order, turns it
            // into a run from the last item down to the first.
            for (int i = shapesitems.Count - 1; i >= 0; i--) _profilelineseries.Points.Add(shapesitems[i]);
            shapesitems.Clear();
            foreach (ProfileItem item in _profile.ProfileList.ProfileItems)
            {
                switch (item.ItemType)
                {
                    case ProfileItemTypes.Circle:
                    case ProfileItemTypes.CircleSegment:
                        if (((ProfileItemCircle)item).Basin)
                        {
                            if (((ProfileItemCircle)item).Height.DoubleEqual(0))
                            {
                                shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, item.PointRightTop.Y),
                                    ProfilePlotHelper.ConvertHeight(_profile, item.PointRightTop.Z)));
                            }
                            else
                            {
                                ProfilePoint p1 = item.PointRightBottom;
                                ProfilePoint p2 = item.PointRightTop;
                                double step = (p2.Y - p1.Y) / 200;
                                if (step < 0.001) step = 0.001;
                                double strokehalf = step / 2;

                                var circle = new FunctionSeries(((ProfileItemCircle)item).ZFunctionBottom, p1.Y + strokehalf, p2.Y - strokehalf, step);

                                shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.Y), ProfilePlotHelper.ConvertHeight(_profile, p1.Z)));
                                foreach (var pc in circle.Points)
                                {
                                    shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pc.X), ProfilePlotHelper.ConvertHeight(_profile, pc.Y)));
                                }
                                shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p2.Y), ProfilePlotHelper.ConvertHeight(_profile, p2.Z)));
                            }
                        }
                        else
                        {
                            if (((ProfileItemCircle)item).Height.DoubleEqual(0))
                            {
                                shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, item.PointRightTop.Y),
                                    ProfilePlotHelper.ConvertHeight(_profile, item.PointRightTop.Z)));
                            }
                            else
                            {
                                ProfilePoint p1 = item.PointRightTop;
                                ProfilePoint p2 = item.PointRightBottom;
                                double step = (p2.Y - p1.Y) / 200;
                                if (step < 0.001) step = 0.001;
                                double strokehalf = step / 2;

                                var circle = new FunctionSeries(((ProfileItemCircle)item).ZFunctionTop, p1.Y + strokehalf, p2.Y - strokehalf, step);

                                shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p2.Y), ProfilePlotHelper.ConvertHeight(_profile, p2.Z)));
                                for (int i = circle.Points.Count - 1; i >= 0; i--)
                                {
                                    shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, circle.Points[i].X), ProfilePlotHelper.ConvertHeight(_profile, circle.Points[i].Y)));
                                }
                                shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.Y), ProfilePlotHelper.ConvertHeight(_profile, p1.Z)));
                            }
                        }
                        break;
                    case ProfileItemTypes.Rectangle:
                    case ProfileItemTypes.Trapeze:
                        shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, item.PointRightBottom.Y), ProfilePlotHelper.ConvertHeight(_profile, item.PointRightBottom.Z)));
                        shapesitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, item.PointRightTop.Y), ProfilePlotHelper.ConvertHeight(_profile, item.PointRightTop.Z)));
                        break;
                }
            }
            // Right-side points are appended in item order, so the line continues from the first
            // item back up to the last.
            _profilelineseries.Points.AddRange(shapesitems);
            _profilelineseries.IsVisible = true;
        }

        /// <summary>
        /// Form mode: each form item contributes a left contour, appended directly, and a right
        /// contour, appended after all left contours. Circle and ellipse forms use a top and a
        /// bottom arc meeting at PointLeft/PointRight. Ovoid, arch and horseshoe forms add a middle
        /// arc between their upper and lower points. Other item types add nothing.
        /// </summary>
        private void UpdateProfileForm()
        {
            _profilelineseries.Points.Clear();
            var formitems = new List<DataPoint>();
            foreach (ProfileItem item in _profile.ProfileList.ProfileItems)
            {
                switch (item.ItemType)
                {
                    case ProfileItemTypes.FormCircle:
                    case ProfileItemTypes.FormEllipse:
                        {
                            ProfilePoint p1 = ((ProfileItemFormCircle)item).PointLeft;
                            ProfilePoint p2 = item.PointLeftTop;
                            double step = (p2.Y - p1.Y) / 200;
                            if (step < 0.001) step = 0.001;
                            double strokehalf = step / 2;

                            var circle = new FunctionSeries(((ProfileItemFormCircle)item).ZFunctionTop, p1.Y + strokehalf, p2.Y - strokehalf, step);

                            // The top arc is walked from PointLeftTop back toward PointLeft by
                            // iterating the samples in reverse, so the left contour runs from top
                            // to bottom without a jump.
                            formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p2.Y), ProfilePlotHelper.ConvertHeight(_profile, p2.Z)));
                            for (int i = circle.Points.Count - 1; i >= 0; i--)
                            {
                                formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, circle.Points[i].X), ProfilePlotHelper.ConvertHeight(_profile, circle.Points[i].Y)));
                            }

                            p1 = ((ProfileItemFormCircle)item).PointLeft;
                            p2 = item.PointLeftBottom;
                            step = (p2.Y - p1.Y) / 200;
                            if (step < 0.001) step = 0.001;
                            strokehalf = step / 2;

                            circle = new FunctionSeries(((ProfileItemFormCircle)item).ZFunctionBottom, p1.Y + strokehalf, p2.Y - strokehalf, step);

                            formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.Y), ProfilePlotHelper.ConvertHeight(_profile, p1.Z)));
                            foreach (var pc in circle.Points)
                            {
                                formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pc.X), ProfilePlotHelper.ConvertHeight(_profile, pc.Y)));
                            }
                        }
                        break;
                    case ProfileItemTypes.FormOvoid:
                    case ProfileItemTypes.FormOvoidLinzer:
                    case ProfileItemTypes.FormArch:
                    case ProfileItemTypes.FormHorseshoe:
                        {
                            ProfilePoint p1 = ((ProfileItemFormBase)item).PointLeftUpper;
                            ProfilePoint p2 = item.PointLeftTop;
                            double step = (p2.Y - p1.Y) / 200;
                            if (step < 0.001) step = 0.001;
                            double strokehalf = step / 2;

                            var circle = new FunctionSeries(((ProfileItemFormBase)item).ZFunctionTop, p1.Y + strokehalf, p2.Y - strokehalf, step);

                            formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p2.Y), ProfilePlotHelper.ConvertHeight(_profile, p2.Z)));
                            for (int i = circle.Points.Count - 1; i >= 0; i--)
                            {
                                formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, circle.Points[i].X), ProfilePlotHelper.ConvertHeight(_profile, circle.Points[i].Y)));
                            }

                            p1 = ((ProfileItemFormBase)item).PointLeftUpper;
                            p2 = ((ProfileItemFormBase)item).PointLeftLower;
                            step = (p2.Y - p1.Y) / 200;
                            if (step < 0.001) step = 0.001;
                            strokehalf = step / 2;

                            circle = new FunctionSeries(((ProfileItemFormBase)item).ZFunctionMiddle, p1.Y + strokehalf, p2.Y - strokehalf, step);

                            formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.Y), ProfilePlotHelper.ConvertHeight(_profile, p1.Z)));
                            foreach (var pc in circle.Points)
                            {
                                formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pc.X), ProfilePlotHelper.ConvertHeight(_profile, pc.Y)));
                            }

                            p1 = ((ProfileItemFormBase)item).PointLeftLower;
                            p2 = item.PointLeftBottom;
                            step = (p2.Y - p1.Y) / 200;
                            if (step < 0.001) step = 0.001;
                            strokehalf = step / 2;

                            circle = new FunctionSeries(((ProfileItemFormBase)item).ZFunctionBottom, p1.Y + strokehalf, p2.Y - strokehalf, step);

                            formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.Y), ProfilePlotHelper.ConvertHeight(_profile, p1.Z)));
                            foreach (var pc in circle.Points)
                            {
                                formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pc.X), ProfilePlotHelper.ConvertHeight(_profile, pc.Y)));
                            }
                        }
                        break;
                }
            }
            _profilelineseries.Points.AddRange(formitems);
            formitems.Clear();
            // Right contours run the other way, bottom arc first and then the top arc reversed, so
            // each ends back at the top on the right side.
            foreach (ProfileItem item in _profile.ProfileList.ProfileItems)
            {
                switch (item.ItemType)
                {
                    case ProfileItemTypes.FormCircle:
                    case ProfileItemTypes.FormEllipse:
                        {
                            ProfilePoint p1 = item.PointRightBottom;
                            ProfilePoint p2 = ((ProfileItemFormCircle)item).PointRight;
                            double step = (p2.Y - p1.Y) / 200;
                            if (step < 0.001) step = 0.001;
                            double strokehalf = step / 2;

                            var circle = new FunctionSeries(((ProfileItemFormCircle)item).ZFunctionBottom, p1.Y + strokehalf, p2.Y - strokehalf, step);

                            foreach (var pc in circle.Points)
                            {
                                formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pc.X), ProfilePlotHelper.ConvertHeight(_profile, pc.Y)));
                            }
                            formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p2.Y), ProfilePlotHelper.ConvertHeight(_profile, p2.Z)));

                            p1 = item.PointRightTop;
                            p2 = ((ProfileItemFormCircle)item).PointRight;
                            step = (p2.Y - p1.Y) / 200;
                            if (step < 0.001) step = 0.001;
                            strokehalf = step / 2;

                            circle = new FunctionSeries(((ProfileItemFormCircle)item).ZFunctionTop, p1.Y + strokehalf, p2.Y - strokehalf, step);

                            for (int i = circle.Points.Count - 1; i >= 0; i--)
                            {
                                formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, circle.Points[i].X), ProfilePlotHelper.ConvertHeight(_profile, circle.Points[i].Y)));
                            }
                            formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.Y), ProfilePlotHelper.ConvertHeight(_profile, p1.Z)));
                        }
                        break;
                    case ProfileItemTypes.FormOvoid:
                    case ProfileItemTypes.FormOvoidLinzer:
                    case ProfileItemTypes.FormArch:
                    case ProfileItemTypes.FormHorseshoe:
                        {
                            ProfilePoint p1 = item.PointRightBottom;
                            ProfilePoint p2 = ((ProfileItemFormBase)item).PointRightLower;
                            double step = (p2.Y - p1.Y) / 200;
                            if (step < 0.001) step = 0.001;
                            double strokehalf = step / 2;

                            var circle = new FunctionSeries(((ProfileItemFormBase)item).ZFunctionBottom, p1.Y + strokehalf, p2.Y - strokehalf, step);

                            formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p1.Y), ProfilePlotHelper.ConvertHeight(_profile, p1.Z)));
                            foreach (var pc in circle.Points)
                            {
                                formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pc.X), ProfilePlotHelper.ConvertHeight(_profile, pc.Y)));
                            }

                            p1 = ((ProfileItemFormBase)item).PointRightLower;
                            p2 = ((ProfileItemFormBase)item).PointRightUpper;
                            step = (p2.Y - p1.Y) / 200;
                            if (step < 0.001) step = 0.001;
                            strokehalf = step / 2;

                            circle = new FunctionSeries(((ProfileItemFormBase)item).ZFunctionMiddle, p1.Y + strokehalf, p2.Y - strokehalf, step);

                            foreach (var pc in circle.Points)
                            {
                                formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, pc.X), ProfilePlotHelper.ConvertHeight(_profile, pc.Y)));
                            }

                            formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p2.Y), ProfilePlotHelper.ConvertHeight(_profile, p2.Z)));

                            p1 = item.PointRightTop;
                            p2 = ((ProfileItemFormBase)item).PointRightUpper;
                            step = (p2.Y - p1.Y) / 200;
                            if (step < 0.001) step = 0.001;
                            strokehalf = step / 2;

                            circle = new FunctionSeries(((ProfileItemFormBase)item).ZFunctionTop, p1.Y + strokehalf, p2.Y - strokehalf, step);

                            formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, p2.Y), ProfilePlotHelper.ConvertHeight(_profile, p2.Z)));
                            for (int i = circle.Points.Count - 1; i >= 0; i--)
                            {
                                formitems.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, circle.Points[i].X), ProfilePlotHelper.ConvertHeight(_profile, circle.Points[i].Y)));
                            }
                        }
                        break;
                }
            }
            _profilelineseries.Points.AddRange(formitems);
            _profilelineseries.IsVisible = true;
        }

        /// <summary>
        /// Draws all items, active or not, only when some items are missing from the sorted active
        /// list. The active profile line is drawn on top of it.
        /// </summary>
        private void UpdateProfileBasePoints()
        {
            _profilebaselineseries.Points.Clear();
            if (_profile.ProfileList.ProfileItems.Count > _profile.ProfileList.SortedActiveProfileItems.Count)
            {
                foreach (var item in _profile.ProfileList.ProfileItems)
                {
                    _profilebaselineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, item.YPos), ProfilePlotHelper.ConvertHeight(_profile, item.ZPos)));
                }
                _profilebaselineseries.IsVisible = true;
            }
            else
            {
                _profilebaselineseries.IsVisible = false;
            }
        }

        /// <summary>
        /// Points mode shares the shape-mode roughness logic, which works on the already filled
        /// profile line.
        /// </summary>
        private void UpdateRoughnessPoints()
        {
            UpdateRoughnessShapes();
        }

        /// <summary>
        /// Builds the roughness overlay from the profile line. For each odd-indexed roughness item
        /// it cuts out the part of the profile line between YFrom and YTo, interpolating cut points
        /// at both ends, and appends each piece followed by a NaN point so pieces are not joined.
        /// It is shown only when there are at least two roughness items.
        /// </summary>
        private void UpdateRoughnessShapes()
        {
            _roughnesslineseries.Points.Clear();
            if (_profile.RoughnessList.RoughnessItems.Count > 1)
            {
                foreach (var item in _profile.RoughnessList.RoughnessItems)
                {
                    // Only items with odd ItemIndex are drawn; even ones produce no segment.
                    if (item.ItemIndex % 2 == 1)
                    {
                        double xfrom = ProfilePlotHelper.ConvertWidth(_profile, item.YFrom);
                        double xto = ProfilePlotHelper.ConvertWidth(_profile, item.YTo);
                        var rougheslist = new List<DataPoint>();

                        DataPoint lastp = new DataPoint(double.NaN, double.NaN);
                        // Walks the profile points in line order, with lastp as the previous
                        // point. Example with points at X 0, 2, 4, 6 and range 1..5: X 0 lies left
                        // of the range; at X 2 the list is empty, so (1, interpolated Y) is
                        // inserted before (2); X 4 is added; at X 6, lastp is 4 < 5, so (5,
                        // interpolated Y) closes the piece, which is then flushed with a NaN
                        // separator.
                        foreach (DataPoint p in _profilelineseries.Points)
                        {
                            if (p.X.DoubleEqual(xfrom)) // same x
                            {
                                // A vertical wall at xfrom gives two points with the same X. The
                                // earlier piece is flushed and a new one starts at the second
                                // point, unless the range is a single X, where both are kept.
                                if (lastp.X.DoubleEqual(xfrom)) // last x also xfrom, but already added
                                {
                                    if (xfrom.DoubleEqual(xto)) // xfrom = xto, need only one point
                                    {
                                        rougheslist.Add(p);
                                    }
                                    else
                                    {
                                        if (rougheslist.Count > 0)
                                        {
                                            if (rougheslist.Count > 1)
                                            {
                                                // A piece needs at least two points to form a line;
                                                // a single point is dropped when the list is
                                                // cleared.
                                                rougheslist.Add(new DataPoint(double.NaN, double.NaN));
                                                _roughnesslineseries.Points.AddRange(rougheslist);
                                            }
                                            rougheslist.Clear();
                                        }
                                        rougheslist.Add(p);
                                    }
                                }
                                else
                                {
                                    rougheslist.Add(p);
                                }
                            }
                            else if (p.X > xfrom) // bigger x
                            {
                                if (p.X.DoubleEqual(xto)) // same x to
                                {
                                    if (lastp.X.DoubleEqual(xto)) // last x also xto
                                    {
                                        if (xfrom.DoubleEqual(xto)) // need only one point
                                        {
                                            rougheslist.Add(p);
                                        }
                                        else
                                        {
                                            if (rougheslist.Count > 1) // add sublist
                                            {
                                                rougheslist.Add(new DataPoint(double.NaN, double.NaN));
                                                _roughnesslineseries.Points.AddRange(rougheslist);
                                            }
                                            rougheslist.Clear(); // else only add point
                                            rougheslist.Add(p);
                                        }
                                    }
                                    else
                                    {
                                        if (rougheslist.Count < 1 && lastp.X < xfrom)
                                        {
                                            var insertp = new DataPoint(xfrom, ProfileEquations.LinearInterpolationY(lastp, p, xfrom));
                                            rougheslist.Add(insertp);
                                        }
                                        rougheslist.Add(p);
                                    }
                                }
                                else if (p.X < xto) // bigger x and smaller x to
                                {
                                    if (rougheslist.Count < 1 && lastp.X < xfrom)
                                    {
                                        var insertp = new DataPoint(xfrom, ProfileEquations.LinearInterpolationY(lastp, p, xfrom));
                                        rougheslist.Add(insertp);
                                    }
                                    rougheslist.Add(p);
                                }
                                else if (p.X > xto) // bigger x and bigger xto
                                {
                                    // lastp.X is NaN when the very first point already lies beyond
                                    // xto, and the NaN check stops interpolation against it.
                                    if (!double.IsNaN(lastp.X) && lastp.X < xto) // last x smaller x to
                                    {
                                        if (!xfrom.DoubleEqual(xto) && lastp.X < xfrom)
                                        {
                                            var insertp = new DataPoint(xfrom, ProfileEquations.LinearInterpolationY(lastp, p, xfrom));
                                            rougheslist.Add(insertp);
                                        }

                                        var insertp2 = new DataPoint(xto, ProfileEquations.LinearInterpolationY(lastp, p, xto));
                                        rougheslist.Add(insertp2);
                                    }
                                    if (rougheslist.Count > 0)
                                    {
                                        if (rougheslist.Count > 1) // add sublist
                                        {
                                            rougheslist.Add(new DataPoint(double.NaN, double.NaN));
                                            _roughnesslineseries.Points.AddRange(rougheslist);
                                        }
                                        rougheslist.Clear();
                                    }
                                }
                            }
                            else if (p.X < xfrom) // smaller x
                            {
                                if (rougheslist.Count > 0)
                                {
                                    if (rougheslist.Count > 1) // add sublist
                                    {
                                        rougheslist.Add(new DataPoint(double.NaN, double.NaN));
                                        _roughnesslineseries.Points.AddRange(rougheslist);
                                    }
                                    rougheslist.Clear();
                                }
                            }
                            lastp = p;
                        }
                        // Flushes the piece still open when the profile ends inside the range.
                        if (rougheslist.Count > 1) // add sublist
                        {
                            rougheslist.Add(new DataPoint(double.NaN, double.NaN));
                            _roughnesslineseries.Points.AddRange(rougheslist);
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
        /// Points mode area: removes both area polygons, then, with at least two active points,
        /// copies the polygons of one discharge item into _profileareaannotation. The polygon is
        /// added back only if it got points; the sediment polygon stays removed in this mode.
        /// </summary>
        private void UpdateAreaPoints()
        {
            if (Plot.Annotations.Contains(_profileareaannotation)) Plot.Annotations.Remove(_profileareaannotation);
            if (Plot.Annotations.Contains(_profilesedimentareaannotation)) Plot.Annotations.Remove(_profilesedimentareaannotation);

            if (_profile.ProfileList.SortedActiveProfileItems.Count > 1)
            {
                _profileareaannotation.Points.Clear();
                var tempannotationpoints = new List<DataPoint>();
                DataPoint p;

                // The item is the last active one when the full-area flag is set, otherwise the
                // selected non-calculation item, otherwise the calculation item when that is
                // selected. With none of these, the polygon stays empty.
                if (_profile.HandlingTypes.HasFlag(ProfileHandlingTypes.PlotFullArea) && _profile.DischargeList.ActiveDischargeItems.Count > 0) // full area
                {
                    var areaitems = _profile.DischargeList.ActiveDischargeItems.Last();
                    foreach (var item in areaitems.DischargeAreas)
                    {
                        foreach (var point in item.Points)
                        {
                            p = new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, point.Y),
                                ProfilePlotHelper.ConvertHeight(_profile, point.Z));

                            if (tempannotationpoints.Count != 0)
                            {
                                // Consecutive duplicate points are skipped, so a vertex shared by
                                // adjacent boundary segments appears once.
                                if (tempannotationpoints.Last().Equals(p)) continue;
                            }

                            tempannotationpoints.Add(p);
                        }
                        // After each area's points, the ring is closed by repeating the list's
                        // first point.
                        if (tempannotationpoints.Count > 0) tempannotationpoints.Add(new DataPoint(tempannotationpoints[0].X, tempannotationpoints[0].Y));
                    }
                    _profileareaannotation.Points.AddRange(tempannotationpoints);
                }
                else if (_profile.DischargeList.SelectedItem != null && !_profile.DischargeList.CalculationItemSelected) // temp area
                {
                    var areaitems = _profile.DischargeList.SelectedItem;
                    foreach (var item in areaitems.DischargeAreas)
                    {
                        foreach (var point in item.Points)
                        {
                            p = new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, point.Y),
                                ProfilePlotHelper.ConvertHeight(_profile, point.Z));

                            if (tempannotationpoints.Count != 0)
                            {
                                if (tempannotationpoints.Last().Equals(p)) continue;
                            }

                            tempannotationpoints.Add(p);
                        }
                        if (tempannotationpoints.Count > 0) tempannotationpoints.Add(new DataPoint(tempannotationpoints[0].X, tempannotationpoints[0].Y));
                    }
                    _profileareaannotation.Points.AddRange(tempannotationpoints);
                }
                else if (_profile.DischargeList.CalculationItemSelected) // calc area
                {
                    var areaitems = _profile.DischargeList.CalculationItem;
                    foreach (var item in areaitems.DischargeAreas)
                    {
                        foreach (var point in item.Points)
                        {
                            p = new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, point.Y),
                                ProfilePlotHelper.ConvertHeight(_profile, point.Z));

                            if (tempannotationpoints.Count != 0)
                            {
                                if (tempannotationpoints.Last().Equals(p)) continue;
                            }

                            tempannotationpoints.Add(p);
                        }
                        if (tempannotationpoints.Count > 0) tempannotationpoints.Add(new DataPoint(tempannotationpoints[0].X, tempannotationpoints[0].Y));
                    }
                    _profileareaannotation.Points.AddRange(tempannotationpoints);
                }

                if (_profileareaannotation.Points.Count > 0) Plot.Annotations.Add(_profileareaannotation);
            }
        }

        /// <summary>
        /// Shape and form mode area: clips the profile line at the level of the chosen discharge
        /// item, keeping the parts whose Y is at or under it. The result is split at the sediment
        /// level into a water polygon and a sediment polygon, and the sediment line is rebuilt from
        /// the cut edge.
        /// </summary>
        private void UpdateAreaShapesAndForm()
        {
            if (Plot.Annotations.Contains(_profileareaannotation)) Plot.Annotations.Remove(_profileareaannotation);
            if (Plot.Annotations.Contains(_profilesedimentareaannotation)) Plot.Annotations.Remove(_profilesedimentareaannotation);

            if (_profile.ProfileList.ProfileItems.Count > 0)
            {
                double bottom;
                // Same item choice as in UpdateAreaPoints, except that the calculation item is the
                // fallback without checking that it is selected. Only the item's height is used,
                // as the clipping level bottom.
                if (_profile.HandlingTypes.HasFlag(ProfileHandlingTypes.PlotFullArea) && _profile.DischargeList.ActiveDischargeItems.Count > 0) // full area
                {
                    var areaitems = _profile.DischargeList.ActiveDischargeItems.Last();
                    bottom = ProfilePlotHelper.ConvertHeight(_profile, areaitems.ZPos);
                }
                else if (_profile.DischargeList.SelectedItem != null && !_profile.DischargeList.CalculationItemSelected) // temp area
                {
                    var areaitems = _profile.DischargeList.SelectedItem;
                    bottom = ProfilePlotHelper.ConvertHeight(_profile, areaitems.ZPos);
                }
                else // calc area
                {
                    var areaitems = _profile.DischargeList.CalculationItem;
                    bottom = ProfilePlotHelper.ConvertHeight(_profile, areaitems.ZPos);
                }
                
                double sediment = double.NaN;
                // Sediment is measured up from the profile's ZMin. When the clipping level lies
                // under the sediment level, it is lifted to it, so the clip never ends below the
                // sediment.
                if (_profile.Sediment > 0)
                {
                    sediment = ProfilePlotHelper.ConvertHeight(_profile, _profile.ProfileList.ZMin + _profile.Sediment);
                    if (bottom < sediment) bottom = sediment;
                }

                _profileareaannotation.Points.Clear();
                _profilesedimentareaannotation.Points.Clear();
                _sedimentlineseries.Points.Clear();
                
                var tempannotationpoints = new List<DataPoint>();
                var tempsedimentpoint = new DataPoint(double.NaN, double.NaN);

                // tempsedimentpoint holds the previous profile point. Each step adds the current
                // point when it is at or under the level. When the segment from the previous point
                // crosses the level, or the sediment level, it inserts the crossing point from
                // LinearInterpolationZ, which yields the X at a given Y.
                for (int j = 0; j < _profilelineseries.Points.Count; j++)
                {
                    var current = _profilelineseries.Points[j];
                    if (double.IsNaN(tempsedimentpoint.X)) // no previous point
                    {
                        if (current.Y.DoubleEqual(bottom)) // current point on bottom, in area
                        {
                            tempannotationpoints.Add(current);
                        }
                        else if (current.Y < bottom) // current point under bottom, in area
                        {
                            tempannotationpoints.Add(current);
                        }
                    }
                    else // previous point exists
                    {
                        if (double.IsNaN(sediment)) // if sediment not set
                        {
                            if (current.Y.DoubleEqual(bottom)) // current point on bottom, in area
                            {
                                tempannotationpoints.Add(current);
                            }
                            else if (tempsedimentpoint.Y > bottom && current.Y < bottom) // last p under bottom, current point under bottom, edge of topbottom area
                            {
                                // Example: previous (2, 5), current (4, 1), level 3. The segment
                                // crosses at X = 3, so (3, 3) is added before (4, 1).
                                tempannotationpoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(tempsedimentpoint, current, bottom), bottom));
                                tempannotationpoints.Add(current);
                            }
                            else if (tempsedimentpoint.Y < bottom && current.Y > bottom) // last p over bottom, current point over bottom, edge of topbottom area
                            {
                                tempannotationpoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(tempsedimentpoint, current, bottom), bottom));
                            }
                            else if (current.Y < bottom) // current point under bottom, in area
                            {
                                tempannotationpoints.Add(current);
                            }
                        }
                        else  // if sediment also exist
                        {
                            // With sediment set, crossings of the sediment level inside the same
                            // segment are inserted as well. They are ordered along the segment, so
                            // the ring stays in walking order.
                            if (current.Y.DoubleEqual(bottom)) // current point on bottom, in area
                            {
                                if (sediment < bottom && tempsedimentpoint.Y > sediment && current.Y < sediment) // if current point on bottom is edge of sediment area
                                {
                                    tempannotationpoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(tempsedimentpoint, current, sediment), sediment));
                                }
                                else if (sediment < bottom && tempsedimentpoint.Y < sediment && current.Y > sediment) // if current point on bottom is edge of sediment area
                                {
                                    tempannotationpoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(tempsedimentpoint, current, sediment), sediment));
                                }
                                tempannotationpoints.Add(current);
                            }
                            else if (tempsedimentpoint.Y > bottom && current.Y < bottom) // last p under bottom, current point under bottom, edge of topbottom area
                            {
                                if (sediment > bottom && tempsedimentpoint.Y > sediment && current.Y < sediment) // if current point on bottom is edge of sediment area
                                {
                                    tempannotationpoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(tempsedimentpoint, current, sediment), sediment));
                                }
                                tempannotationpoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(tempsedimentpoint, current, bottom), bottom));
                                if (sediment < bottom && tempsedimentpoint.Y > sediment && current.Y < sediment) // if current point on bottom is edge of sediment area
                                {
                                    tempannotationpoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(tempsedimentpoint, current, sediment), sediment));
                                }
                                tempannotationpoints.Add(current);
                            }
                            else if (tempsedimentpoint.Y < bottom && current.Y > bottom) // last p over bottom, current point over bottom, edge of topbottom area
                            {
                                if (sediment < bottom && tempsedimentpoint.Y < sediment && current.Y > sediment) // if current point on bottom is edge of sediment area
                                {
                                    tempannotationpoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(tempsedimentpoint, current, sediment), sediment));
                                }
                                tempannotationpoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(tempsedimentpoint, current, bottom), bottom));
                                if (sediment > bottom && tempsedimentpoint.Y < sediment && current.Y > sediment) // if current point on bottom is edge of sediment area
                                {
                                    tempannotationpoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(tempsedimentpoint, current, sediment), sediment));
                                }
                                if (current.Y < bottom) tempannotationpoints.Add(current);
                            }
                            else if (current.Y < bottom) // current point under bottom, in area
                            {
                                if (sediment < bottom && tempsedimentpoint.Y > sediment && current.Y < sediment) // if current point on bottom is edge of sediment area
                                {
                                    tempannotationpoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(tempsedimentpoint, current, sediment), sediment));
                                }
                                if (sediment < bottom && tempsedimentpoint.Y < sediment && current.Y > sediment) // if current point on bottom is edge of sediment area
                                {
                                    tempannotationpoints.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(tempsedimentpoint, current, sediment), sediment));
                                }
                                tempannotationpoints.Add(current);
                            }
                        }
                    }
                    tempsedimentpoint = current;
                }

                // Closes the ring by repeating its first point.
                if (tempannotationpoints.Count > 0) tempannotationpoints.Add(new DataPoint(tempannotationpoints[0].X, tempannotationpoints[0].Y));
                
                if (!double.IsNaN(sediment))
                {
                    foreach (var p in tempannotationpoints)
                    {
                        // Points exactly at the sediment level go into both polygons, so the two
                        // share the cut edge. Those same points form the sediment line.
                        if (p.Y >= sediment) _profileareaannotation.Points.Add(p);
                        if (p.Y <= sediment) _profilesedimentareaannotation.Points.Add(p);
                    }
                    if (_profilesedimentareaannotation.Points.Count > 0)
                    {
                        Plot.Annotations.Add(_profilesedimentareaannotation);
                        foreach (var p in _profilesedimentareaannotation.Points)
                        {
                            if (p.Y.DoubleEqual(sediment)) _sedimentlineseries.Points.Add(p);
                        }
                    }
                    // The sediment line is shown whenever sediment is set, even if no point lay at
                    // the sediment level.
                    _sedimentlineseries.IsVisible = true;
                }
                else
                {
                    foreach (var p in tempannotationpoints)
                    {
                        _profileareaannotation.Points.Add(p);
                    }
                    _sedimentlineseries.IsVisible = false;
                }

                if (_profileareaannotation.Points.Count > 0) Plot.Annotations.Add(_profileareaannotation);
            }
            else
            {
                _sedimentlineseries.IsVisible = false;
            }
        }

        private void UpdateDischargeLines()
        {
            UpdateDischargeAnnotations();
        }

        /// <summary>
        /// Rebuilds the horizontal discharge lines on the profile side. The selected item or the
        /// calculation item is drawn highlighted first, then lines for active items with positive
        /// area. Each area polygon with points gets its own line.
        /// </summary>
        private void UpdateDischargeAnnotations()
        {
            foreach (LineAnnotation a in _profiledischargeannotations.Keys)
            {
                if (Plot.Annotations.Contains(a)) Plot.Annotations.Remove(a);
            }
            _profiledischargeannotations.Clear();

            // count never changes, so every line is inserted at index 0 of Annotations, ahead of
            // the annotations added before it.
            int count = 0;
            // temp profile area
            if (_profile.DischargeList.SelectedItem != null && !_profile.DischargeList.CalculationItemSelected)
            {
                foreach (var item in _profile.DischargeList.SelectedItem.DischargeAreas)
                {
                    if (item.Points.Count > 0)
                    {
                        AddProfileAnnotation(_profile.DischargeList.SelectedItem, item, count, true, _profile.DischargeList.SelectedItem.Active);
                    }
                }
            }
            // calc profile area
            else if (_profile.DischargeList.CalculationItemSelected)
            {
                foreach (var item in _profile.DischargeList.CalculationItem.DischargeAreas)
                {
                    if (item.Points.Count > 0)
                    {
                        AddProfileAnnotation(_profile.DischargeList.CalculationItem, item, count, true, true);
                    }
                }
            }

            // profile area
            foreach (var area in _profile.DischargeList.ActiveDischargeItems)
            {
                // When a non-calculation item is selected, every active item gets a line, the
                // selected one included. Otherwise the selected item is skipped, unless the
                // calculation item is selected and lies at a different height.
                if ((_profile.DischargeList.SelectedItem != null && !_profile.DischargeList.CalculationItemSelected) || 
                    (area != _profile.DischargeList.SelectedItem || (_profile.DischargeList.CalculationItemSelected && !_profile.DischargeList.CalculationItem.ZPos.DoubleEqual(area.ZPos))))
                {
                    if (area.Area > 0)
                    {
                        foreach (var item in area.DischargeAreas)
                        {
                            if (item.Points.Count > 0)
                            {
                                AddProfileAnnotation(area, item, count, false, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one horizontal line spanning the area polygon from its first point to its last, at
        /// the height of its first point. selected and active choose the style through
        /// NewDischargeAnnotation.
        /// </summary>
        private void AddProfileAnnotation(object item, DischargeAreaItem areaitem, int index, bool selected, bool active)
        {
            var dischargeannotation = ProfilePlotHelper.NewDischargeAnnotation(selected, active);
            dischargeannotation.XAxisKey = "AxisProfile";
            dischargeannotation.MinimumX = ProfilePlotHelper.ConvertWidth(_profile, areaitem.Points[0].Y);
            dischargeannotation.MaximumX = ProfilePlotHelper.ConvertWidth(_profile, areaitem.Points[areaitem.Points.Count - 1].Y);
            dischargeannotation.Y = ProfilePlotHelper.ConvertHeight(_profile, areaitem.Points[0].Z);

            // In Division and MouseMove modes, the first and last active items get solid lines.
            if ((_profile.DischargeLinesMode == DischargeLinesModes.Division || _profile.DischargeLinesMode == DischargeLinesModes.MouseMove) && _profile.DischargeList.ActiveDischargeItems.Count > 0 && item is DischargeItem)
            {
                var a = item as DischargeItem;
                if (a == _profile.DischargeList.ActiveDischargeItems.First()) // first solid line
                    dischargeannotation.LineStyle = LineStyle.Solid;
                else if (a == _profile.DischargeList.ActiveDischargeItems.Last()) // last solid line
                    dischargeannotation.LineStyle = LineStyle.Solid;
            }

            // A line is draggable only in MouseMove mode outside Form mode, and only for an active
            // item strictly between the first and last active ones. With four active items, only
            // those at indices 1 and 2 qualify.
            bool moveable = false;
            // moveable
            if (_profile.DischargeLinesMode == DischargeLinesModes.MouseMove && _profile.ProfileMode != ProfileModes.Form)
            {
                if (item is DischargeItem)
                {
                    var items = item as DischargeItem;
                    if (items.Active)
                    {
                        for (int i = 1; i < _profile.DischargeList.ActiveDischargeItems.Count - 1; i++)
                        {
                            if (_profile.DischargeList.ActiveDischargeItems[i] == items)
                            {
                                MouseEventsActive(dischargeannotation, true);
                                moveable = true;
                            }
                        }
                    }
                }
            }

            // The flag is stored so MouseIsEnabled can later reattach handlers to exactly the
            // draggable lines.
            _profiledischargeannotations.Add(dischargeannotation, moveable);
            Plot.Annotations.Insert(index, dischargeannotation);
        }

        internal void UpdateRadar(bool invalidate)
        {
            UpdateRadarAnotation(invalidate);
        }

        /// <summary>
        /// Places the radar marker: a vertical line from RadarBottom to RadarTop at RadarYPos, a
        /// device point at the higher end, and a one-point tracker series there. A NaN RadarTop
        /// falls back to the profile's ZMax, and a NaN bottom collapses the line to the top.
        /// Without active profile items, all three are hidden or removed.
        /// </summary>
        private void UpdateRadarAnotation(bool invalidate)
        {
            if (!_profile.Loading)
            {
                if (_profile.ProfileList.SortedActiveProfileItems.Count > 0)
                {
                    double radarx = ProfilePlotHelper.ConvertWidth(_profile, _profile.RadarYPos);

                    double radartop;
                    if (double.IsNaN(_profile.RadarTop)) radartop = ProfilePlotHelper.ConvertHeight(_profile, _profile.ProfileList.ZMax);
                    else radartop = ProfilePlotHelper.ConvertHeight(_profile, _profile.RadarTop);

                    double radarbottom = ProfilePlotHelper.ConvertHeight(_profile, _profile.RadarBottom);
                    if (double.IsNaN(radarbottom)) radarbottom = radartop;

                    _radarlineseries.Points.Clear();
                    // Max and Min keep the line ordered, whichever of top and bottom converts to
                    // the larger plot value.
                    _radarlineseries.Points.Add(new DataPoint(radarx, Math.Max(radartop, radarbottom)));
                    _radarlineseries.IsVisible = true;

                    if (_radarannotation == null)
                    {
                        _radarannotation = ProfilePlotHelper.NewRadarAnnotation();
                        _radarannotation.XAxisKey = "AxisProfile";
                    }
                    _radarannotation.X = radarx;
                    _radarannotation.MinimumY = Math.Min(radartop, radarbottom);
                    _radarannotation.MaximumY = Math.Max(radartop, radarbottom);
                    if (!Plot.Annotations.Contains(_radarannotation)) Plot.Annotations.Add(_radarannotation);

                    if (_radardeviceannotation == null)
                    {
                        _radardeviceannotation = ProfilePlotHelper.NewRadarDeviceAnnotation();
                        _radardeviceannotation.XAxisKey = "AxisProfile";
                    }
                    _radardeviceannotation.X = radarx;
                    _radardeviceannotation.Y = Math.Max(radartop, radarbottom);
                    if (!Plot.Annotations.Contains(_radardeviceannotation)) Plot.Annotations.Add(_radardeviceannotation);
                }
                else
                {
                    _radarlineseries.IsVisible = false;

                    if (Plot.Annotations.Contains(_radarannotation)) Plot.Annotations.Remove(_radarannotation);
                    _radarannotation = null;
                    if (Plot.Annotations.Contains(_radardeviceannotation)) Plot.Annotations.Remove(_radardeviceannotation);
                    _radardeviceannotation = null;
                }

                // UpdatePlot passes false because it invalidates once at its end.
                if (invalidate) Plot.InvalidatePlot(true);
            }
        }
        #endregion

        #region Line areared
        /// <summary>
        /// Fills the right-hand curves for the current display mode. The main line comes from
        /// enabled active items and the dashed line from all enabled items. X is the converted
        /// k-factor (the model k-factor for the dashed line) or the area, and Y is the converted
        /// height.
        /// </summary>
        private void UpdateKFactors()
        {
            if (_displaymode == KFactorDisplayModes.KFactor)
            {
                _kfactorlineseries.Points.Clear();
                foreach (var item in _profile.DischargeList.ActiveDischargeItems)
                {
                    if (item.IsEnabled) _kfactorlineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertKFactor(item.KFactor), ProfilePlotHelper.ConvertHeight(_profile, item.ZPos)));
                }
                _kfactorlineseries.IsVisible = true;

                _kfactorcalclineseries.Points.Clear();
                foreach (var item in _profile.DischargeList.DischargeItems)
                {
                    if (item.IsEnabled)
                    {
                        // Skips an extrapolated item at index 0. In Division and MouseMove modes,
                        // items outside the height range from the first to the last active item
                        // are skipped as well. Multiplying by ZInversionMult makes the comparison
                        // hold for either height direction. Example with factor 1, first at 1 and
                        // last at 4: heights 0.5 and 5 are left out, 2 is kept.
                        if (!item.Extrapolation || item.ItemIndex != 0)
                        {
                            bool add = true;

                            if ((_profile.DischargeLinesMode == DischargeLinesModes.Division ||
                                _profile.DischargeLinesMode == DischargeLinesModes.MouseMove) &&
                                _profile.DischargeList.ActiveDischargeItems.Count > 0)
                            {
                                if (item.ZPos * _profile.ZInversionMult < _profile.DischargeList.ActiveDischargeItems.First().ZPos * _profile.ZInversionMult) add = false;
                                else if (item.ZPos * _profile.ZInversionMult > _profile.DischargeList.ActiveDischargeItems.Last().ZPos * _profile.ZInversionMult) add = false;
                            }

                            if (add) _kfactorcalclineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertKFactor(item.KFactorModel), ProfilePlotHelper.ConvertHeight(_profile, item.ZPos)));
                        }
                    }
                }
                _kfactorcalclineseries.IsVisible = true;
            }

            if (_displaymode == KFactorDisplayModes.Area)
            {
                _kfactorlineseries.Points.Clear();
                foreach (var item in _profile.DischargeList.ActiveDischargeItems)
                {
                    if (item.IsEnabled) _kfactorlineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertArea(item.Area), ProfilePlotHelper.ConvertHeight(_profile, item.ZPos)));
                }
                _kfactorlineseries.IsVisible = true;

                _kfactorcalclineseries.Points.Clear();
                foreach (var item in _profile.DischargeList.DischargeItems)
                {
                    if (item.IsEnabled) _kfactorcalclineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertArea(item.Area), ProfilePlotHelper.ConvertHeight(_profile, item.ZPos)));
                }
                _kfactorcalclineseries.IsVisible = true;
            }
        }

        /// <summary>
        /// Writes a dragged k-factor point back. The point's height is converted back and matched
        /// against the enabled active items; the match is switched to an edited k-factor, and its
        /// value is set only if it changed. Without a match, the point is restored from the active
        /// item at the same index.
        /// </summary>
        private void KFactorToMouseValue(int index)
        {
            if (index >= 0)
            {
                double newkfactor = ProfilePlotHelper.ConvertBackKFactor(_kfactorlineseries.Points[index].X);
                double zpos = ProfilePlotHelper.ConvertBackHeight(_profile, _kfactorlineseries.Points[index].Y);

                foreach (var item in _profile.DischargeList.ActiveDischargeItems)
                {
                    if (item.IsEnabled && zpos.DoubleEqual(item.ZPos))
                    {
                        item.KFactorType = KFactorTypes.Edit;
                        if (!newkfactor.DoubleEqual(item.KFactor)) item.KFactor = newkfactor;
                        return;
                    }
                }

                _kfactorlineseries.Points[index] = new DataPoint(ProfilePlotHelper.ConvertKFactor(_profile.DischargeList.ActiveDischargeItems[index].KFactor), ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.ActiveDischargeItems[index].ZPos));
            }
        }

        /// <summary>
        /// Double-click path: the item at the point's height returns to its model k-factor. The
        /// point itself is left for the next redraw.
        /// </summary>
        private void KFactorToModelValue(int index)
        {
            if (index >= 0)
            {
                double zpos = ProfilePlotHelper.ConvertBackHeight(_profile, _kfactorlineseries.Points[index].Y);

                foreach (var item in _profile.DischargeList.ActiveDischargeItems)
                {
                    if (item.IsEnabled && zpos.DoubleEqual(item.ZPos))
                    {
                        item.KFactorType = KFactorTypes.Model;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Reduced-area mode: the main line plots each enabled active item's area against its
        /// height.
        /// </summary>
        private void UpdateAreaRed()
        {
            _kfactorlineseries.Points.Clear();
            foreach (var item in _profile.DischargeList.ActiveDischargeItems)
            {
                if (item.IsEnabled) _kfactorlineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertArea(item.Area), ProfilePlotHelper.ConvertHeight(_profile, item.ZPos)));
            }
            _kfactorlineseries.IsVisible = true;
        }

        /// <summary>
        /// Same write-back as KFactorToMouseValue, applied to the area value; no type change is
        /// made.
        /// </summary>
        private void AreaRedToMouseValue(int index)
        {
            if (index >= 0)
            {
                double newareared = ProfilePlotHelper.ConvertBackArea(_kfactorlineseries.Points[index].X);
                double zpos = ProfilePlotHelper.ConvertBackHeight(_profile, _kfactorlineseries.Points[index].Y);

                foreach (var item in _profile.DischargeList.ActiveDischargeItems)
                {
                    if (item.IsEnabled && zpos.DoubleEqual(item.ZPos))
                    {
                        if (!newareared.DoubleEqual(item.Area)) item.Area = newareared;
                        return;
                    }
                }

                _kfactorlineseries.Points[index] = new DataPoint(ProfilePlotHelper.ConvertArea(_profile.DischargeList.ActiveDischargeItems[index].Area), ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.ActiveDischargeItems[index].ZPos));
            }
        }

        /// <summary>
        /// Reference points are plotted at their radar height; the series is hidden when there are
        /// none.
        /// </summary>
        private void UpdateKFactorsReference()
        {
            _kfactorreferencelineseries.Points.Clear();
            if (_profile.ReferenceList.ReferenceItems.Count > 0)
            {
                foreach (var item in _profile.ReferenceList.ReferenceItems)
                {
                    _kfactorreferencelineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertKFactor(item.ReferenceKFactor), ProfilePlotHelper.ConvertHeight(_profile, item.RadarZPos)));
                }
                _kfactorreferencelineseries.IsVisible = true;
            }
            else
            {
                _kfactorreferencelineseries.IsVisible = false;
            }
        }

        private void UpdateAreaRedReference()
        {
            _kfactorreferencelineseries.Points.Clear();
            if (_profile.ReferenceList.ReferenceItems.Count > 0)
            {
                foreach (var item in _profile.ReferenceList.ReferenceItems)
                {
                    _kfactorreferencelineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertArea(item.AreaRed), ProfilePlotHelper.ConvertHeight(_profile, item.RadarZPos)));
                }
                _kfactorreferencelineseries.IsVisible = true;
            }
            else
            {
                _kfactorreferencelineseries.IsVisible = false;
            }
        }

        /// <summary>
        /// Fills the area under the k-factor curve up to the discharge level. Starting at the first
        /// curve point, it adds points whose Y is under the level, stops at a point exactly on the
        /// level, and otherwise cuts at the first crossing by interpolation. Both ends are then
        /// dropped to X = 0 to close the polygon against the axis. In reduced-area mode it only
        /// removes the old polygon.
        /// </summary>
        private void UpdateKFactorArea()
        {
            if (Plot.Annotations.Contains(_kfactorareaannotation)) Plot.Annotations.Remove(_kfactorareaannotation);
            if (!_profile.AreaRedMode && _profile.DischargeList.DischargeItems.Count > 0)
            {
                _kfactorareaannotation.Points.Clear();

                double bottom;
                if (_profile.HandlingTypes.HasFlag(ProfileHandlingTypes.PlotFullArea) && _profile.DischargeList.ActiveDischargeItems.Count > 0) // full area
                {
                    var areaitems = _profile.DischargeList.ActiveDischargeItems.Last();
                    bottom = ProfilePlotHelper.ConvertHeight(_profile, areaitems.ZPos);
                }
                else if (_profile.DischargeList.SelectedItem != null && !_profile.DischargeList.CalculationItemSelected) // temp area
                {
                    var areaitems = _profile.DischargeList.SelectedItem;
                    bottom = ProfilePlotHelper.ConvertHeight(_profile, areaitems.ZPos);
                }
                else // calc area
                {
                    var areaitems = _profile.DischargeList.CalculationItem;
                    bottom = ProfilePlotHelper.ConvertHeight(_profile, areaitems.ZPos);
                }

                // Example: points (10, 0), (20, 2), (30, 4) with level 3. The first two are added,
                // then (25, 3) is interpolated and the walk stops. Closing gives (0, 0), (10, 0),
                // (20, 2), (25, 3), (0, 3).
                var tempdp = new DataPoint(double.NaN, double.NaN);
                foreach (DataPoint p in _kfactorlineseries.Points)
                {
                    if (p.Y.DoubleEqual(bottom))
                    {
                        _kfactorareaannotation.Points.Add(p);
                        break;
                    }
                    else if (p.Y < bottom)
                    {
                        _kfactorareaannotation.Points.Add(p);
                    }
                    else
                    {
                        // A point over the level with no previous point is skipped, and the walk
                        // continues.
                        if (!double.IsNaN(tempdp.X))
                        {
                            _kfactorareaannotation.Points.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(tempdp, p, bottom), bottom));
                            break;
                        }
                    }
                    tempdp = p;
                }

                // Fewer than two curve points give no polygon.
                if (_kfactorareaannotation.Points.Count > 1)
                {
                    _kfactorareaannotation.Points.Insert(0, new DataPoint(0, _kfactorareaannotation.Points[0].Y));
                    _kfactorareaannotation.Points.Add(new DataPoint(0, _kfactorareaannotation.Points[_kfactorareaannotation.Points.Count - 1].Y));
                    // Inserted at the front of Annotations.
                    Plot.Annotations.Insert(0, _kfactorareaannotation);
                }
            }
        }

        /// <summary>
        /// Reduced-area counterpart: copies the whole curve and closes it against X = 0, with no
        /// clipping at a level.
        /// </summary>
        private void UpdateAreaRedArea()
        {
            if (_profile.AreaRedMode && _profile.DischargeList.DischargeItems.Count > 0)
            {
                if (Plot.Annotations.Contains(_kfactorareaannotation)) Plot.Annotations.Remove(_kfactorareaannotation);
                _kfactorareaannotation.Points.Clear();

                foreach (DataPoint p in _kfactorlineseries.Points)
                {
                    _kfactorareaannotation.Points.Add(p);
                }

                if (_kfactorareaannotation.Points.Count > 1)
                {
                    _kfactorareaannotation.Points.Insert(0, new DataPoint(0, _kfactorareaannotation.Points[0].Y));
                    _kfactorareaannotation.Points.Add(new DataPoint(0, _kfactorareaannotation.Points[_kfactorareaannotation.Points.Count - 1].Y));
                    Plot.Annotations.Insert(0, _kfactorareaannotation);
                }
            }
        }

        private void UpdateKFactorDischargeLines()
        {
            UpdateKFactorDischargeAnnotations();
        }

        /// <summary>
        /// Rebuilds the horizontal lines on the k-factor side, one per discharge item at its
        /// height, each running up to the item's k-factor or area. The selected or calculation item
        /// is drawn highlighted, followed by the other active items.
        /// </summary>
        private void UpdateKFactorDischargeAnnotations()
        {
            foreach (LineAnnotation a in _kfactordischargeannotations)
            {
                if (Plot.Annotations.Contains(a)) Plot.Annotations.Remove(a);
            }
            _kfactordischargeannotations.Clear();

            int count = 0;

            if (_displaymode == KFactorDisplayModes.KFactor)
            {
                // temp profile area
                if (_profile.DischargeList.SelectedItem != null && !_profile.DischargeList.CalculationItemSelected && _profile.DischargeList.SelectedItem.IsEnabled)
                {
                    // In MouseMove mode, an inactive selected item gets no line.
                    if (_profile.DischargeLinesMode != DischargeLinesModes.MouseMove ||
                        _profile.DischargeList.SelectedItem.Active)
                    {
                        double areaitem = ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.SelectedItem.ZPos);
                        double item = ProfilePlotHelper.ConvertKFactor(_profile.DischargeList.SelectedItem.KFactor);

                        // For an inactive selected item, the line reaches at least to the curve:
                        // the curve's value at that height is used when it is larger. Example:
                        // item k-factor 20 and curve value 35 at its height, so the line ends at
                        // 35.
                        if (!_profile.DischargeList.SelectedItem.Active)
                        {
                            double pkfactor = ProfileEquations.LinearInterpolationYLineSeries(_kfactorlineseries, areaitem);
                            if (!double.IsNaN(pkfactor))
                            {
                                if (pkfactor > item) item = pkfactor;
                            }
                        }

                        AddKFactorDischargeAnnotation(_profile.DischargeList.SelectedItem, count, areaitem, item, true, _profile.DischargeList.SelectedItem.Active);
                    }
                }
                // calc profile area
                else if (_profile.DischargeList.CalculationItemSelected)
                {
                    AddKFactorDischargeAnnotation(_profile.DischargeList.CalculationItem, count,
                        ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.CalculationItem.ZPos),
                        ProfilePlotHelper.ConvertKFactor(_profile.DischargeList.CalculationItem.KFactor), true, true);
                }

                // profile area
                foreach (var area in _profile.DischargeList.ActiveDischargeItems)
                {
                    // Skips the selected item, whose line was added above, unless the calculation
                    // item is selected at a different height.
                    if (area != _profile.DischargeList.SelectedItem || (_profile.DischargeList.CalculationItemSelected && !_profile.DischargeList.CalculationItem.ZPos.DoubleEqual(area.ZPos)))
                    {
                        AddKFactorDischargeAnnotation(area, count,
                            ProfilePlotHelper.ConvertHeight(_profile, area.ZPos),
                            ProfilePlotHelper.ConvertKFactor(area.KFactor), false, area.Active);
                    }
                }
            }

            if (_displaymode == KFactorDisplayModes.Area)
            {
                // temp profile area
                if (_profile.DischargeList.SelectedItem != null && !_profile.DischargeList.CalculationItemSelected && _profile.DischargeList.SelectedItem.IsEnabled)
                {
                    double areaitem = ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.SelectedItem.ZPos);
                    double item = ProfilePlotHelper.ConvertArea(_profile.DischargeList.SelectedItem.Area);

                    if (!_profile.DischargeList.SelectedItem.Active)
                    {
                        double pkfactor = ProfileEquations.LinearInterpolationYLineSeries(_kfactorlineseries, areaitem);
                        if (!double.IsNaN(pkfactor))
                        {
                            if (pkfactor > item) item = pkfactor;
                        }
                    }

                    AddKFactorDischargeAnnotation(_profile.DischargeList.SelectedItem, count, areaitem, item, true, _profile.DischargeList.SelectedItem.Active);
                }
                // calc profile area
                else if (_profile.DischargeList.CalculationItemSelected)
                {
                    AddKFactorDischargeAnnotation(_profile.DischargeList.CalculationItem, count,
                        ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.CalculationItem.ZPos),
                        ProfilePlotHelper.ConvertArea(_profile.DischargeList.CalculationItem.Area), true, true);
                }

                // profile area
                foreach (var area in _profile.DischargeList.ActiveDischargeItems)
                {
                    if (area != _profile.DischargeList.SelectedItem || (_profile.DischargeList.CalculationItemSelected && !_profile.DischargeList.CalculationItem.ZPos.DoubleEqual(area.ZPos)))
                    {
                        AddKFactorDischargeAnnotation(area, count,
                            ProfilePlotHelper.ConvertHeight(_profile, area.ZPos),
                            ProfilePlotHelper.ConvertArea(area.Area), false, area.Active);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one k-factor-side line at height zpos, ending at value; only its right end is set.
        /// A NaN value adds no line.
        /// </summary>
        private void AddKFactorDischargeAnnotation(object item, int index, double zpos, double value, bool selected, bool active)
        {
            if (!double.IsNaN(value))
            {
                var dischargeannotation = ProfilePlotHelper.NewDischargeAnnotation(selected, active);
                dischargeannotation.XAxisKey = "AxisKFactor";
                dischargeannotation.MaximumX = value;
                dischargeannotation.Y = zpos;

                if ((_profile.DischargeLinesMode == DischargeLinesModes.Division || _profile.DischargeLinesMode == DischargeLinesModes.MouseMove) && _profile.DischargeList.ActiveDischargeItems.Count > 0 && item is DischargeItem)
                {
                    var a = item as DischargeItem;
                    if (a == _profile.DischargeList.ActiveDischargeItems.First()) // first solid line
                        dischargeannotation.LineStyle = LineStyle.Solid;
                    else if (a == _profile.DischargeList.ActiveDischargeItems.Last()) // last solid line
                        dischargeannotation.LineStyle = LineStyle.Solid;
                }

                _kfactordischargeannotations.Add(dischargeannotation);
                // The callers always pass index 0, so each line goes to the front of Annotations.
                Plot.Annotations.Insert(index, dischargeannotation);
            }
        }

        private void UpdateAreaRedDischargeLines()
        {
            UpdateAreaRedDischargeAnnotations();
        }

        /// <summary>
        /// Reduced-area variant. It goes through all discharge items, not only active ones, and an
        /// inactive item takes its value from the curve at its height instead of its own area. If
        /// that interpolation gives NaN, no line is added.
        /// </summary>
        private void UpdateAreaRedDischargeAnnotations()
        {
            foreach (LineAnnotation a in _kfactordischargeannotations)
            {
                if (Plot.Annotations.Contains(a)) Plot.Annotations.Remove(a);
            }
            _kfactordischargeannotations.Clear();

            int count = 0;

            // temp profile area
            if (_profile.DischargeList.SelectedItem != null && !_profile.DischargeList.CalculationItemSelected && _profile.DischargeList.SelectedItem.IsEnabled)
            {
                double areaitem = ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.SelectedItem.ZPos);
                double item = ProfilePlotHelper.ConvertArea(_profile.DischargeList.SelectedItem.Area);

                if (!_profile.DischargeList.SelectedItem.Active)
                {
                    item = ProfileEquations.LinearInterpolationYLineSeries(_kfactorlineseries, areaitem);
                }

                AddKFactorDischargeAnnotation(_profile.DischargeList.SelectedItem, count, areaitem, item, true, _profile.DischargeList.SelectedItem.Active);
            }
            // calc profile area
            else if (_profile.DischargeList.CalculationItemSelected)
            {
                // Passed with active false here, unlike in the k-factor branch.
                AddKFactorDischargeAnnotation(_profile.DischargeList.CalculationItem, count,
                    ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.CalculationItem.ZPos),
                    ProfilePlotHelper.ConvertArea(_profile.DischargeList.CalculationItem.Area), true, false);
            }

            // profile area
            foreach (var area in _profile.DischargeList.DischargeItems)
            {
                if (area != _profile.DischargeList.SelectedItem || (_profile.DischargeList.CalculationItemSelected && !_profile.DischargeList.CalculationItem.ZPos.DoubleEqual(area.ZPos)))
                {
                    // areaitem and the line Y are converted with ConvertHeight, as in the other
                    // branches.
                    double areaitem = ProfilePlotHelper.ConvertHeight(_profile, area.ZPos);
                    double item = ProfilePlotHelper.ConvertArea(area.Area);

                    if (!area.Active)
                    {
                        item = ProfileEquations.LinearInterpolationYLineSeries(_kfactorlineseries, areaitem);
                    }

                    AddKFactorDischargeAnnotation(area, count, areaitem, item, false, area.Active);
                }
            }
        }
        #endregion
        #endregion

        #region axis
        /// <summary>
        /// Sets axis directions and visibility from the profile. YInversion swaps the profile axis
        /// start and end, so it runs right to left, and the input type decides whether the
        /// secondary height axis is shown. Titles are refreshed last because they depend on that
        /// visibility.
        /// </summary>
        private void UpdateAxes()
        {
            if (!_profile.YInversion)
            {
                _horizontalaxis.StartPosition = ProfilePlotConstants.PROFILE_HORIZONTAL_STARTPOSITION;
                _horizontalaxis.EndPosition = ProfilePlotConstants.PROFILE_HORIZONTAL_ENDPOSITION;
            }
            else
            {
                _horizontalaxis.StartPosition = ProfilePlotConstants.PROFILE_HORIZONTAL_ENDPOSITION;
                _horizontalaxis.EndPosition = ProfilePlotConstants.PROFILE_HORIZONTAL_STARTPOSITION;
            }

            _verticalaxis.IsAxisVisible = true;
            switch (_profile.HeightInput)
            {
                case ProfileInputTypes.Height:
                    // Height and sea-level input show the secondary axis only with a nonzero
                    // height correction. Distance-to-ground input always shows it, and any other
                    // input hides it.
                    if (!_profile.HCorr.DoubleEqual(0)) _verticalaxis2.IsAxisVisible = true; else _verticalaxis2.IsAxisVisible = false;
                    _verticalaxis.StartPosition = ProfilePlotConstants.VERTICAL_STARTPOSITION;
                    _verticalaxis.EndPosition = ProfilePlotConstants.VERTICAL_ENDPOSITION;
                    break;
                case ProfileInputTypes.Sealevel:
                    if (!_profile.HCorr.DoubleEqual(0)) _verticalaxis2.IsAxisVisible = true; else _verticalaxis2.IsAxisVisible = false;
                    _verticalaxis.StartPosition = ProfilePlotConstants.VERTICAL_STARTPOSITION;
                    _verticalaxis.EndPosition = ProfilePlotConstants.VERTICAL_ENDPOSITION;
                    break;
                case ProfileInputTypes.DistanceToGround:
                    _verticalaxis2.IsAxisVisible = true;
                    _verticalaxis.StartPosition = ProfilePlotConstants.VERTICAL_STARTPOSITION;
                    _verticalaxis.EndPosition = ProfilePlotConstants.VERTICAL_ENDPOSITION;
                    break;
                default:
                    _verticalaxis2.IsAxisVisible = false;
                    _verticalaxis.StartPosition = ProfilePlotConstants.VERTICAL_STARTPOSITION;
                    _verticalaxis.EndPosition = ProfilePlotConstants.VERTICAL_ENDPOSITION;
                    break;
            }

            UpdateLabels();
        }

        /// <summary>
        /// Keeps the two height axes in step. A pan or zoom on either one zooms the other to the
        /// same range when the secondary axis is visible. A reset of the main axis reapplies the
        /// equal-scale correction and then copies its range; a reset of the secondary axis is
        /// overridden by the main range.
        /// </summary>
        private void AxisChanged(object sender, AxisChangedEventArgs e)
        {
            // The Zoom calls below raise AxisChanged again, and the flag makes those nested calls
            // return at once. The finally block clears it even if a zoom throws.
            if (!_isinternalaxischange)
            {
                _isinternalaxischange = true;

                try
                {
                    switch (e.ChangeType)
                    {
                        case AxisChangeTypes.Pan:
                        case AxisChangeTypes.Zoom:
                            if (sender == _verticalaxis)
                            {
                                if (_verticalaxis2.IsAxisVisible) _verticalaxis2.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);
                            }
                            else if (sender == _verticalaxis2)
                            {
                                if (_verticalaxis2.IsAxisVisible) _verticalaxis.Zoom(_verticalaxis2.ActualMinimum, _verticalaxis2.ActualMaximum);
                            }
                            break;
                        case AxisChangeTypes.Reset:
                            if (sender == _verticalaxis)
                            {
                                DistortionChanged();
                                if (_verticalaxis2.IsAxisVisible) _verticalaxis2.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);
                            }
                            else if (sender == _verticalaxis2)
                            {
                                if (_verticalaxis2.IsAxisVisible) _verticalaxis2.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);
                            }
                            break;
                    }
                    Plot.InvalidatePlot(false);
                }
                finally
                {
                    _isinternalaxischange = false;
                }
            }
        }

        /// <summary>
        /// Delegates to the helper with the current profile, so labels follow the profile's
        /// settings each time the axis is drawn.
        /// </summary>
        private string VerticalAxis2LabelFormatter(double value)
        {
            return ProfilePlotHelper.VerticalAxis2LabelFormatter(_profile, value);
        }

        /// <summary>
        /// Sets every axis title from localized strings and the current units, and sets the tracker
        /// format of the k-factor series. Reduced-area mode overrides the display mode for the
        /// k-factor axis title.
        /// </summary>
        public void UpdateLabels()
        {
            _horizontalaxis.Title = string.Format("{0} [{1}]", LngMng.GetString("ProfileItemPosition"), _unitdistance);

            if (_profile.AreaRedMode)
            {
                _horizontalaxis2.Title = string.Format("{0} [{1}]", LngMng.GetString("ParamAreaRed"), _unitarea);
            }
            else
            {
                switch (_displaymode)
                {
                    case KFactorDisplayModes.KFactor:
                        _horizontalaxis2.Title = string.Format("{0} [{1}]", LngMng.GetString("ParamKFactor"), LanguageMng.Instance.GetString("UnitPercent_Percent"));
                        break;
                    case KFactorDisplayModes.Area:
                        _horizontalaxis2.Title = string.Format("{0} [{1}]", LngMng.GetString("ParamArea"), _unitarea);
                        break;
                }
            }

            _horizontalaxistitle.Title = LngMng.GetString("ProfilePlotDownstream");
            _verticalaxis.Title = string.Format("{0} [{1}]", LngMng.GetString("ProfileItemZPos"), _unitdistance);

            switch (_profile.HeightInput)
            {
                case ProfileInputTypes.Height:
                    // When the secondary axis is hidden, point-based profiles show both meanings
                    // in the main axis title instead.
                    if (_verticalaxis2.IsAxisVisible) _verticalaxis2.Title = string.Format("{0} [{1}]", LngMng.GetString("ProfileInputHeight"), _unitdistance);
                    else
                    {
                        switch (_profile.ItemType)
                        {
                            case ProfileItemTypes.None:
                            case ProfileItemTypes.Point:
                                _verticalaxis.Title = string.Format("{0} / {1} [{2}]",
                                    LngMng.GetString("ProfileItemZPos"),
                                    LngMng.GetString("ProfileInputHeight"), _unitdistance);
                                break;
                        }
                    }
                    break;
                case ProfileInputTypes.Sealevel:
                    if (_verticalaxis2.IsAxisVisible) _verticalaxis2.Title = string.Format("{0} [{1}]", LngMng.GetString("ProfileInputSealevel"), _unitdistance);
                    else
                    {
                        switch (_profile.ItemType)
                        {
                            case ProfileItemTypes.None:
                            case ProfileItemTypes.Point:
                                _verticalaxis.Title = string.Format("{0} / {1} [{2}]",
                                    LngMng.GetString("ProfileItemZPos"),
                                    LngMng.GetString("ProfileInputSealevel"), _unitdistance);
                                break;
                        }
                    }
                    break;
                case ProfileInputTypes.DistanceToGround:
                    _verticalaxis2.Title = string.Format("{0} [{1}]", LngMng.GetString("ProfileInputDistanceToGround"), _unitdistance);
                    break;
            }

            // The k-factor series are null until UpdateModel has created them, so each one is
            // checked.
            string trackerformatstringkfactor = ProfilePlotHelper.KFactorTrackerFormatString(_profile, _displaymode, _kfactoraxisshow);

            if (_kfactorlineseries != null) _kfactorlineseries.TrackerFormatString = trackerformatstringkfactor;
            if (_kfactorcalclineseries != null) _kfactorcalclineseries.TrackerFormatString = trackerformatstringkfactor;
            if (_kfactorreferencelineseries != null) _kfactorreferencelineseries.TrackerFormatString = trackerformatstringkfactor;
        }

        /// <summary>
        /// When distortion is off, zooms one profile axis so both show the same data units per
        /// screen unit. It compares units per pixel on each axis, using the stored maxima, and
        /// extends the axis with the finer scale, so the whole data range stays visible. Example:
        /// horizontal 0..20 over 800 px and vertical 0..5 over 400 px give 0.025 against 0.0125 per
        /// pixel, so the vertical axis is zoomed to 0..10.
        /// </summary>
        private void DistortionChanged()
        {
            if (!_profile.Distortion && _profile.ProfileList.ProfileItems.Count > 0)
            {
                double deltahvalue = _horizontalmaximum - _horizontalaxis.ActualMinimum;
                double deltavvalue = _verticalmaximum - _verticalaxis.ActualMinimum;

                // Screen lengths come from the plot area times the fraction of it each axis
                // covers. Abs handles the swapped positions of an inverted axis.
                double deltahscreen = Plot.PlotArea.Width * Math.Abs(_horizontalaxis.EndPosition - _horizontalaxis.StartPosition);
                double deltavscreen = Plot.PlotArea.Height * Math.Abs(_verticalaxis.EndPosition - _verticalaxis.StartPosition);

                double valuetoscreenratio = deltahscreen / deltavscreen;

                if (deltahvalue / deltahscreen > deltavvalue / deltavscreen)
                {
                    double maxval = _verticalaxis.ActualMinimum + deltahvalue / valuetoscreenratio;
                    // Skipped when the plot area has no size yet and the ratio becomes NaN or
                    // infinite.
                    if (!double.IsNaN(maxval) && !double.IsInfinity(maxval)) _verticalaxis.Zoom(_verticalaxis.ActualMinimum, maxval);
                }
                else
                {
                    double maxval = _horizontalaxis.ActualMinimum + deltavvalue * valuetoscreenratio;
                    if (!double.IsNaN(maxval) && !double.IsInfinity(maxval)) _horizontalaxis.Zoom(_horizontalaxis.ActualMinimum, maxval);
                }
            }
            Plot.InvalidatePlot(false);
        }
        #endregion
        #region mouse
        /// <summary>
        /// Attaches or detaches the three mouse handlers on a line series or a line annotation.
        /// Attaching happens only while mouse input is enabled; every other call detaches.
        /// Detaching handlers that are not attached has no effect, and other object types are
        /// ignored.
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
        /// Handlers are removed first, so repeated updates never attach them twice. They are added
        /// again only on Windows, and only for modes where points can be dragged:
        /// reduced area, or k-factor display.
        /// </summary>
        private void UpdateKFactorMouseEvents()
        {
            MouseEventsActive(_kfactorlineseries, false);
            if (Config.ProgramPlatform == ProgramPlatform.Windows)
            {
                bool mouseevents = false;
                if (_profile.AreaRedMode)
                {
                    mouseevents = true;
                }
                else
                {
                    switch (_displaymode)
                    {
                        case KFactorDisplayModes.KFactor:
                            mouseevents = true;
                            break;
                    }
                }

                if (mouseevents) MouseEventsActive(_kfactorlineseries, true);
            }
        }

        /// <summary>
        /// Starts a drag on a left-button press. On the k-factor line it begins a single-point drag
        /// or a whole-line shift, depending on ManualCalibrationMode. On a horizontal discharge
        /// line it selects the matching discharge item and decides whether it may move; on a
        /// vertical line it starts a radar drag. Presses that start nothing fall through to the
        /// reset at the end.
        /// </summary>
        private void OnMouseDown(object sender, OxyMouseDownEventArgs e)
        {
            if (e.ChangedButton == OxyMouseButton.Left)
            {
                bool iscalculationitem = false;

                _mouselineannotation = null;
                _mouselineannotation2 = null;
                _mousepointannotation = null;
                _mouselineseries = null;

                #region mouse down line series
                if (sender is LineSeries)
                {
                    switch (_manualcalibrationmode)
                    {
                        case ProfileManualCalibrationMode.Point:
                            #region move point
                            try
                            {
                                // The hit-test index may lie between points, so it is rounded to
                                // the nearest point, which is accepted only within 10 pixels of
                                // the pointer on screen.
                                int index = (int)Math.Round(e.HitTestResult.Index);
                                if (((_kfactorlineseries).Transform(_kfactorlineseries.Points[index]) - e.Position).Length < 10)
                                {
                                    _indexofpointtomove = index;
                                }
                                else
                                {
                                    return;
                                }

                                // selected item directly on mouse move point on profiledraw
                                if (_indexofpointtomove >= 0) 
                                {
                                    // Selects the discharge item at that point's height right
                                    // away, so the profile side highlights it during the drag.
                                    SelectDischargeItemOfKFactorPoint(_indexofpointtomove);
                                    Plot.PlotView.SetCursorType(CursorType.ZoomHorizontal);
                                }

                                // A double-click resets the item to its model k-factor (not in
                                // reduced-area mode) and ends the drag without moving anything.
                                if (e.ClickCount == 2)
                                {
                                    if (!_profile.AreaRedMode) KFactorToModelValue(_indexofpointtomove);
                                    _indexofpointtomove = -1;
                                    e.Handled = true;
                                }
                                else
                                {
                                    // A point marker follows the dragged point; OnMouseMove
                                    // updates its X and OnMouseUp removes it.
                                    _mousepointannotation = ProfilePlotHelper.NewDischargePointAnnotation();
                                    _mousepointannotation.XAxisKey = "AxisKFactor";
                                    _mousepointannotation.X = _kfactorlineseries.Points[_indexofpointtomove].X;
                                    _mousepointannotation.Y = _kfactorlineseries.Points[_indexofpointtomove].Y;
                                    _plot.Annotations.Add(_mousepointannotation);
                                    _plot.InvalidatePlot(false);
                                    e.Handled = true;
                                }
                            }
                            catch { }
                            return;
                        #endregion
                        case ProfileManualCalibrationMode.All:
                            #region move line
                            // Whole-line shift: markers are shown on the line, and the press
                            // position is stored in screen coordinates as the base for the first
                            // move.
                            _mouselineseries = sender as LineSeries;
                            _mouselineseries.MarkerType = MarkerType.Diamond;
                            _mouselineseries.MarkerSize = 3;
                            _mouselineseries.MarkerFill = ProfilePlotConstants.COLORPROFILELINE;
                            _mouselineseries.MarkerStrokeThickness = 0;
                            _mousescreenpoint = e.Position;
                            _mouseactive = true;
                            Plot.PlotView.SetCursorType(CursorType.ZoomHorizontal);
                            _plot.InvalidatePlot(false);
                            e.Handled = true;
                            return;
                            #endregion
                    }
                }
                #endregion
                else if (sender is LineAnnotation)
                {
                    _mouselineannotation = sender as LineAnnotation;

                    #region move discharge
                    if (_mouselineannotation.Type == LineAnnotationType.Horizontal)
                    {
                        // Finds the twin line on the other side at exactly the same Y, so both
                        // move together. There may be none.
                        if (_profiledischargeannotations.Keys.Contains(_mouselineannotation))
                        {
                            foreach (var k in _kfactordischargeannotations)
                            {
                                if (_mouselineannotation.Y == k.Y)
                                {
                                    _mouselineannotation2 = k;
                                    break;
                                }
                            }
                        }
                        else if (_kfactordischargeannotations.Contains(_mouselineannotation))
                        {
                            foreach (var k in _profiledischargeannotations)
                            {
                                if (_mouselineannotation.Y == k.Key.Y)
                                {
                                    _mouselineannotation2 = k.Key;
                                    break;
                                }
                            }
                        }

                        // Converts the line's height back to model units and looks for the active
                        // item at that height. No match leaves iscalculationitem false, and
                        // nothing is dragged.
                        double z = ProfilePlotHelper.ConvertBackHeight(_profile, _mouselineannotation.Y);
                        foreach (var item in _profile.DischargeList.ActiveDischargeItems)
                        {
                            if (item.ZPos.DoubleEqual(z))
                            {
                                iscalculationitem = true;
                                if (_profile.DischargeList.SelectedItem != item)
                                {
                                    // Loading is raised around the selection; UpdatePlot and
                                    // UpdateArea do nothing while it is set.
                                    _profile.Loading = true;
                                    _profile.DischargeList.SelectedItem = item;
                                    _profile.Loading = false;

                                    _mouselineannotation.LineStyle = LineStyle.Solid;
                                    _mouselineannotation.StrokeThickness = 2;

                                    if (_mouselineannotation2 != null)
                                    {
                                        _mouselineannotation2.LineStyle = LineStyle.Solid;
                                        _mouselineannotation2.StrokeThickness = 2;
                                    }
                                }

                                // allow shift
                                if (item.ItemType == DischargeItemTypes.Shape)
                                {
                                    // A shape item cannot be shifted when it is a profile-only
                                    // model item or the first or last active item; the press then
                                    // only highlights the line.
                                    if (item.ItemMode.HasFlag(DischargeItemModes.Profile)) // model on profile only
                                    {
                                        break;
                                    }
                                    else if (item == _profile.DischargeList.ActiveDischargeItems.First()) // first no shift
                                    {
                                        break;
                                    }
                                    else if (item == _profile.DischargeList.ActiveDischargeItems.Last()) // last no shift
                                    {
                                        break;
                                    }

                                    _mouseactive = true;
                                    Plot.PlotView.SetCursorType(CursorType.ZoomVertical);
                                }
                                else // allow always shift
                                {
                                    _mouseactive = true;
                                    Plot.PlotView.SetCursorType(CursorType.ZoomVertical);
                                }
                                break;
                            }
                        }
                    }
                    else if(_mouselineannotation.Type == LineAnnotationType.Vertical) // radar line, allow always shift
                    {
                        // Vertical lines are the radar line, which may always move.
                        iscalculationitem = true;
                        _mouseactive = true;
                        Plot.PlotView.SetCursorType(CursorType.ZoomHorizontal);
                    }
                    #endregion

                    if (_mouselineannotation != null && iscalculationitem)
                    {
                        if (_mouselineannotation.Type == LineAnnotationType.Horizontal)
                        {
                            if (_mouseactive)
                            {
                                // Stores the press point in data units and stretches the line
                                // across the whole axis, so it stays visible wherever it is
                                // dragged. UpdateDischargeAnnotations restores the real extent on
                                // release.
                                _mouselastpoint = _mouselineannotation.InverseTransform(e.Position);
                                _mouselineannotation.MinimumX = double.MinValue;
                                _mouselineannotation.MaximumX = double.MaxValue;

                                if (_mouselineannotation2 != null)
                                {
                                    _mouselineannotation2.MinimumX = double.MinValue;
                                    _mouselineannotation2.MaximumX = double.MaxValue;
                                }
                            }
                            else
                            {
                                // A line that cannot move is recolored until release, where
                                // OnMouseUp restores the normal color.
                                _mouselineannotation.Color = ProfilePlotConstants.COLORDISCHARGELINENOTMOVABLE;
                                if (_mouselineannotation2 != null) _mouselineannotation2.Color = ProfilePlotConstants.COLORDISCHARGELINENOTMOVABLE;
                            }
                        }
                        else if (_mouselineannotation.Type == LineAnnotationType.Vertical)
                        {
                            if (_mouseactive)
                            {
                                _mouselastpoint = _mouselineannotation.InverseTransform(e.Position);
                                _mouselineannotation.MinimumY = double.MinValue;
                                _mouselineannotation.MaximumY = double.MaxValue;
                            }
                        }

                        Plot.InvalidatePlot(false);
                        e.Handled = true;
                        return;
                    }
                }
            }
            // Reached when the press started no drag: the drag targets are cleared and any
            // leftover point marker is removed.
            _mouselineannotation = null;
            _mouselineannotation2 = null;
            _mouselineseries = null;

            if (_mousepointannotation != null)
            {
                _plot.Annotations.Remove(_mousepointannotation);
                _mousepointannotation = null;
            }
        }

        /// <summary>
        /// Applies one pointer move to whichever drag OnMouseDown started, checking single-point
        /// drag first, then whole-line shift, then line drag.
        /// </summary>
        private void OnMouseMove(object sender, OxyMouseEventArgs e)
        {
            if (_indexofpointtomove >= 0)
            {
                _plot.PlotView.HideTracker();

                // Only X follows the pointer; Y is the item's height and stays fixed.
                _kfactorlineseries.Points[_indexofpointtomove] = new DataPoint(_kfactorlineseries.InverseTransform(e.Position).X, _kfactorlineseries.Points[_indexofpointtomove].Y);
                if (_mousepointannotation != null) _mousepointannotation.X = _kfactorlineseries.Points[_indexofpointtomove].X;

                _plot.InvalidatePlot(false);
                e.Handled = true;
            }
            else if (_mouselineseries != null && _mouseactive)
            {
                // delta is the data-unit distance between the last pointer position and the
                // current one, taken with the line's own transform, and each point moves by it.
                // Example: a pointer moving from data X 40 to 42 gives delta -2, so every X grows
                // by 2.
                double delta = _mouselineseries.InverseTransform(_mousescreenpoint).X - _mouselineseries.InverseTransform(e.Position).X;
                for (int i = 0; i < _mouselineseries.Points.Count; i++)
                {
                    _mouselineseries.Points[i] = new DataPoint(_kfactorlineseries.Points[i].X - delta, _kfactorlineseries.Points[i].Y);
                }
                _mousescreenpoint = e.Position;
                _plot.InvalidatePlot(false);
                e.Handled = true;
            }
            else if (_mouselineannotation != null && _mouseactive)
            {
                var p = _mouselineannotation.InverseTransform(e.Position);

                switch (_mouselineannotation.Type)
                {
                    case LineAnnotationType.Horizontal:
                        // Clamped to the visible height range, so a line cannot be dragged off the
                        // plot.
                        if (p.Y < _verticalaxis.ActualMinimum) p = new DataPoint(p.X, _verticalaxis.ActualMinimum);
                        else if (p.Y > _verticalaxis.ActualMaximum) p = new DataPoint(p.X, _verticalaxis.ActualMaximum);

                        // Moves by the pointer's change since the last event rather than to the
                        // pointer, keeping the grab offset.
                        double y = _mouselineannotation.Y + p.Y - _mouselastpoint.Y;
                        _mouselineannotation.Y = y;
                        if (_mouselineannotation2 != null) _mouselineannotation2.Y = y;
                        break;
                    case LineAnnotationType.Vertical:
                        // The radar position is clamped to the profile's Y range in model units,
                        // then converted back to plot X.
                        double yp = ProfilePlotHelper.ConvertBackWidth(_profile, p.X);
                        if (yp < _profile.ProfileList.YMin) p = new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, _profile.ProfileList.YMin), p.Y);
                        else if (yp > _profile.ProfileList.YMax) p = new DataPoint(ProfilePlotHelper.ConvertWidth(_profile, _profile.ProfileList.YMax), p.Y);

                        double x = _mouselineannotation.X + p.X - _mouselastpoint.X;
                        _mouselineannotation.X = x;
                        _radardeviceannotation.X = x;
                        break;
                }

                _mouselastpoint = p;
                Plot.InvalidatePlot(false);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Commits the drag on release and redraws from the model. A point or line is written back
        /// only when no value goes below zero. A discharge line is rejected when it did not start a
        /// drag, did not move, or falls outside the profile's discharge line limits; it is then
        /// only redrawn. The finally block always ends the drag state and restores the cursor.
        /// </summary>
        private void OnMouseUp(object sender, OxyMouseEventArgs e)
        {
            try
            {
                if (_indexofpointtomove >= 0)
                {
                    if (_profile.AreaRedMode)
                    {
                        if (ProfilePlotHelper.ConvertBackArea(_kfactorlineseries.Points[_indexofpointtomove].X) >= 0)
                            AreaRedToMouseValue(_indexofpointtomove);
                    }
                    else
                    {
                        if (ProfilePlotHelper.ConvertBackKFactor(_kfactorlineseries.Points[_indexofpointtomove].X) >= 0)
                            KFactorToMouseValue(_indexofpointtomove);
                    }
                    
                    _indexofpointtomove = -1;
                    if (_mousepointannotation != null)
                    {
                        _plot.Annotations.Remove(_mousepointannotation);
                        _mousepointannotation = null;
                    }

                    // UpdatePlot refills the curve from the model, so a rejected negative drag
                    // snaps back to the stored value.
                    UpdatePlot(false);
                    e.Handled = true;
                }
                else if (_mouselineseries != null)
                {
                    // Loading is set while every point is written back; UpdatePlot and UpdateArea
                    // do nothing while it is set.
                    _profile.Loading = true;
                    if (_profile.AreaRedMode)
                    {
                        // test if all values not below 0
                        double valuetest = double.MaxValue;
                        // All-or-nothing check: the smallest back-converted value must be at least
                        // zero, or no point is written.
                        for (int i = 0; i < _mouselineseries.Points.Count; i++)
                        {
                            double y = ProfilePlotHelper.ConvertBackArea(_mouselineseries.Points[i].X);
                            if (valuetest > y) valuetest = y;
                        }

                        if (valuetest >= 0)
                        {
                            for (int i = 0; i < _mouselineseries.Points.Count; i++)
                            {
                                AreaRedToMouseValue(i);
                            }
                        }
                    }
                    else
                    {
                        // test if all values not below 0
                        double valuetest = double.MaxValue;
                        for (int i = 0; i < _mouselineseries.Points.Count; i++)
                        {
                            double y = ProfilePlotHelper.ConvertBackKFactor(_mouselineseries.Points[i].X);
                            if (valuetest > y) valuetest = y;
                        }

                        if (valuetest >= 0)
                        {
                            for (int i = 0; i < _mouselineseries.Points.Count; i++)
                            {
                                KFactorToMouseValue(i);
                            }
                        }
                    }
                    _profile.Loading = false;

                    _indexofpointtomove = -1;
                    _mouselineseries.MarkerType = MarkerType.None;

                    UpdatePlot(false);
                    e.Handled = true;
                }
                else if (_mouselineannotation != null)
                {
                    // test if inside horizontal min or max area
                    switch (_mouselineannotation.Type)
                    {
                        case LineAnnotationType.Horizontal:
                            _mouselineannotation.Color = ProfilePlotConstants.COLORDISCHARGELINE;
                            if (_mouselineannotation2 != null) _mouselineannotation2.Color = ProfilePlotConstants.COLORDISCHARGELINE;

                            // A line that could not move only gets its normal lines back.
                            if (!_mouseactive)
                            {
                                UpdateDischargeAnnotations();
                                UpdateKFactorDischargeAnnotations();
                                Plot.InvalidatePlot(false);
                                return;
                            }

                            double z = ProfilePlotHelper.ConvertBackHeight(_profile, _mouselineannotation.Y);
                            if (z == _profile.DischargeList.SelectedItem.ZPos)
                            {
                                UpdateDischargeAnnotations();
                                UpdateKFactorDischargeAnnotations();
                                Plot.InvalidatePlot(false);
                                return;
                            }

                            if (_profile.DischargeLinesMode == DischargeLinesModes.Division || _profile.DischargeLinesMode == DischargeLinesModes.MouseMove)
                            {
                                // Limits are compared after multiplying by ZInversionMult, so the
                                // check keeps its meaning with inverted heights. A NaN limit is
                                // not checked.
                                if (!double.IsNaN(_profile.DischargeLinesMaximum) && z * _profile.ZInversionMult > _profile.DischargeLinesMaximum * _profile.ZInversionMult)
                                {
                                    UpdateDischargeAnnotations();
                                    UpdateKFactorDischargeAnnotations();
                                    Plot.InvalidatePlot(false);
                                    return;
                                }
                                else if (!double.IsNaN(_profile.DischargeLinesMinimum) && z * _profile.ZInversionMult < _profile.DischargeLinesMinimum * _profile.ZInversionMult)
                                {
                                    UpdateDischargeAnnotations();
                                    UpdateKFactorDischargeAnnotations();
                                    Plot.InvalidatePlot(false);
                                    return;
                                }
                            }

                            // A profile-only item is not moved. Its Manual and Profile flags are
                            // cleared, and a new manual item is inserted at the new height and
                            // marked as a mouse-move shift before recalculating. Other items just
                            // take the new height.
                            if (_profile.DischargeList.SelectedItem.ItemMode.HasFlag(DischargeItemModes.Profile))
                            {
                                // clear modes of selected item and insert new shape item
                                _profile.DischargeList.SelectedItem.ItemMode &= ~DischargeItemModes.Manual;

                                _profile.DischargeList.SelectedItem.ItemMode &= ~DischargeItemModes.Profile;

                                _profile.DischargeList.InsertItem(DischargeItemTypes.None, DischargeItemModes.Manual, z);
                                _profile.DischargeList.MouseMoveShift = true;
                                _profile.UpdateCalculations(false);
                            }
                            else
                            {
                                _profile.DischargeList.SelectedItem.ZPos = z;
                            }
                            break;
                        case LineAnnotationType.Vertical:
                            // A release at the unchanged radar position only redraws the radar
                            // marker, which restores its extent.
                            double p = ProfilePlotHelper.ConvertBackWidth(_profile, _mouselineannotation.X);
                            if (p == _profile.RadarYPos)
                            {
                                UpdateRadar(false);
                                Plot.InvalidatePlot(false);
                                return;
                            }
                            _profile.RadarYPos = p;
                            break;
                    }

                    // Rebuilds lines and areas from the updated model, which replaces the
                    // stretched drag line, then marks the profile modified.
                    UpdateDischargeAnnotations();
                    UpdateKFactorDischargeAnnotations();
                    UpdateArea();
                    UpdateKFactorArea();

                    Plot.InvalidatePlot(false);

                    _profile.Modified = true;
                }
            }
            finally
            {
                // Runs on every release, including early returns, so no drag survives into the
                // next press.
                _mouseactive = false;
                Plot.PlotView.SetCursorType(CursorType.Default);
            }
        }

        /// <summary>
        /// Selects the enabled active item whose height matches the dragged point, if there is one.
        /// </summary>
        private void SelectDischargeItemOfKFactorPoint(int index)
        {
            if (index >= 0)
            {
                double zpos = ProfilePlotHelper.ConvertBackHeight(_profile, _kfactorlineseries.Points[_indexofpointtomove].Y);

                foreach (var item in _profile.DischargeList.ActiveDischargeItems)
                {
                    if (item.IsEnabled && zpos.DoubleEqual(item.ZPos))
                    {
                        _profile.DischargeList.SelectedItem = item;
                        return;
                    }
                }
            }
        }
        #endregion
    }
}

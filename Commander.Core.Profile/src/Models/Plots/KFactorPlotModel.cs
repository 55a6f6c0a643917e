/*
 * Plots discharge items against height in a chart, showing their K-factor, area or perimeter, or
 * their area-red value in area-red mode. The chart has a dashed calculated curve, a reference
 * curve, a shaded polygon and one horizontal line per item. UpdatePlot is the main entry point.
 * With rescale it first rebuilds the axes and series through UpdateModel. It then fills the
 * series, draws the plot so the axis ranges are measured, builds the polygon from those ranges and
 * adds the lines. Last, InvalidatePlot resets or zooms the axes and reattaches the axis handlers.
 * AxisChanged mirrors this chart's axis changes to the companion profile chart, and on Windows the
 * mouse handlers drag points and write the values back into the discharge items.
 */
namespace Commander.Core.Profile.Models.Plots
{
    using Base.Model.Config;
    using Helper;
    using Helper.Constants;
    using Helper.Equations;
    using Helper.Plot;
    using Helper.Plot.Constants;
    using Items;
    using Lng;
    using MvvmCross.ViewModels;
    using OxyPlot;
    using OxyPlot.Annotations;
    using OxyPlot.Axes;
    using OxyPlot.Series;
    using Melvato.Core.Common.Helpers.Program;
    using Melvato.Core.Common.Helpers.Values;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class KFactorPlotModel : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// The chart model the view binds to. CreateNewPlot swaps it through the Plot setter, which
        /// raises the change notification.
        /// </summary>
        private PlotModel _plot = new PlotModel();

        /// <summary>
        /// Bottom value axis with the key "AxisKFactor". Every series and annotation here sets
        /// XAxisKey to this key, so they bind to this axis and not to the top title axis.
        /// </summary>
        private LinearAxis _horizontalaxis = new LinearAxis();

        /// <summary>
        /// Top axis that spans the same horizontal positions as the bottom axis. It has no key, so
        /// no series binds to it.
        /// </summary>
        private LinearAxis _horizontalaxistitle = new LinearAxis();
        /// <summary>
        /// Left height axis. Its range is copied to and from the companion profile chart in
        /// InvalidatePlot and AxisChanged.
        /// </summary>
        private LinearAxis _verticalaxis = new LinearAxis();
        /// <summary>
        /// Right height axis. It always shows the same range as the left axis, relabelled through
        /// VerticalAxis2LabelFormatter, and UpdateAxes decides whether it is visible.
        /// </summary>
        private LinearAxis _verticalaxis2 = new LinearAxis();
        /// <summary>
        /// Measured, calculated and reference series. They are null after CreateNewPlot until
        /// UpdateModel creates them, and later reused so their mouse handlers stay attached.
        /// </summary>
        private LineSeries _kfactorlineseries, _kfactorcalclineseries, _kfactorreferencelineseries;
        /// <summary>
        /// Shaded polygon that is reused across updates. It is on the plot only while it has a
        /// valid outline.
        /// </summary>
        private PolygonAnnotation _kfactorareaannotation;
        /// <summary>
        /// Discharge line annotations currently on the plot. They are kept so the next rebuild can
        /// remove exactly these, and MouseIsEnabled can toggle their handlers.
        /// </summary>
        private readonly List<LineAnnotation> _kfactordischargeannotations = new List<LineAnnotation>();

        /// <summary>
        /// Set between an All-mode mouse down and the mouse up. OnMouseMove shifts the curve only
        /// while it is set.
        /// </summary>
        private bool _mouseactive;

        /// <summary>
        /// Marker drawn at the grabbed point during a Point-mode drag. It is removed on release or
        /// on the next mouse down.
        /// </summary>
        private PointAnnotation _mousepointannotation;
        /// <summary>
        /// Series being shifted in an All-mode drag, or null when no whole-curve drag is running.
        /// </summary>
        private LineSeries _mouselineseries;
        private bool _mouseisenabled = true;
        /// <summary>
        /// Index of the point grabbed in Point mode, with -1 meaning none. OnMouseMove and
        /// OnMouseUp test it before the All-mode path.
        /// </summary>
        private int _indexofpointtomove = -1;
        /// <summary>
        /// Screen position at the previous All-mode event, used to turn each move into an
        /// incremental data shift.
        /// </summary>
        private ScreenPoint _mousescreenpoint;
        /// <summary>
        /// Guard flag set while AxisChanged runs. The companion chart reads it through
        /// IsInternalAxisChange.
        /// </summary>
        private bool _isinternalaxischange;
        /// <summary>
        /// Unit labels used in the axis titles. They stay empty until UpdateModel first reads them
        /// from the profile.
        /// </summary>
        private string _unitdistance = "";
        private string _unitarea = "";
        /// <summary>
        /// Starts at the enum's default value until DisplayMode is assigned.
        /// </summary>
        private KFactorDisplayModes _displaymode;

        /// <summary>
        /// The single mode that ShowArea toggles to.
        /// </summary>
        private readonly KFactorDisplayModes _displaymodealternative = KFactorDisplayModes.Area;
        /// <summary>
        /// Selects how OnMouseDown starts a drag. Point grabs one point, and All shifts the whole
        /// measured curve.
        /// </summary>
        private readonly ProfileManualCalibrationMode _manualcalibrationmode;
        /// <summary>
        /// Hides the bottom axis in InitModel when false, and is passed to the tracker format
        /// helper in UpdateLabels.
        /// </summary>
        private readonly bool _kfactoraxisshow = true;
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        private readonly ConfigObject Config = ConfigObject.Instance;
        /// <summary>
        /// Supplies the data lists, settings, loading flag and the companion chart that this model
        /// keeps in step with.
        /// </summary>
        private readonly ProfileModel _profile;

        /// <summary>
        /// InitModel adds only the axes. The series are created later by UpdateModel, through
        /// UpdatePlot(true) or Clear.
        /// </summary>
        public KFactorPlotModel(ProfileModel profile)
        {
            this._profile = profile;
            InitModel();
        }

        #region Properties

        /// <summary>
        /// Replacing the model raises the change so a bound view switches to the new chart.
        /// </summary>
        public PlotModel Plot
        {
            get => _plot; set
            {
                _plot = value; RaisePropertyChanged(() => Plot);
            }
        }

        /// <summary>
        /// Exposed so the companion chart can reset and zoom these axes when its own axes change.
        /// </summary>
        internal LinearAxis HorizontalAxis => _horizontalaxis;
        internal LinearAxis VerticalAxis => _verticalaxis;

        /// <summary>
        /// Setter only. It acts on Windows only, and only when the value changes. Handlers are
        /// attached only while this flag is true, so lines created while it was false get none
        /// until they are rebuilt.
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
                        foreach (LineAnnotation annotation in _kfactordischargeannotations)
                        {
                            MouseEventsActive(annotation, _mouseisenabled);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The companion reads this to avoid pushing a change back while this chart is already
        /// forwarding one.
        /// </summary>
        internal bool IsInternalAxisChange => _isinternalaxischange;

        #endregion Properties

        #region DisplayMode

        /// <summary>
        /// Assigning the current value does nothing. A change updates the axis title and tracker,
        /// then refills the series with UpdatePlot(false) without rebuilding the axes.
        /// </summary>
        public KFactorDisplayModes DisplayMode
        {
            get => this._displaymode;
            set
            {
                if (_displaymode != value)
                {
                    _displaymode = value;

                    // ShowArea is derived from the mode, so both notifications are needed for
                    // bound controls to refresh.
                    RaisePropertyChanged(() => DisplayMode);
                    RaisePropertyChanged(() => ShowArea);

                    UpdateLabels();
                    UpdatePlot(false);
                }
            }
        }

        /// <summary>
        /// Toggles between the K-factor view and the fixed alternative view, which is area.
        /// </summary>
        public bool ShowArea
        {
            get => _displaymode == _displaymodealternative;
            set
            {
                // Setting false always selects KFactor. For example, while in Perimeter mode
                // ShowArea reads false, and assigning false still switches to KFactor.
                DisplayMode = value ? _displaymodealternative : KFactorDisplayModes.KFactor;
            }
        }

        #endregion DisplayMode

        #region NewPlot

        /// <summary>
        /// The series and the area annotation are set to null after InitModel, so UpdateModel
        /// creates fresh ones on the new plot model.
        /// </summary>
        public void CreateNewPlot()
        {
            // The new model is assigned before InitModel so its axes are added to the new chart
            // and not the old one.
            Plot = new PlotModel();
            InitModel();

            // The old series belong to the previous model. Nulling them makes UpdateModel build
            // fresh ones with fresh mouse subscriptions.
            _kfactorlineseries = null;
            _kfactorcalclineseries = null;
            _kfactorreferencelineseries = null;
            _kfactorareaannotation = null;

            // If the profile is loading, this does nothing and the series stay null until a later
            // rescale.
            UpdatePlot(true);
        }

        /// <summary>
        /// Only the profile sessions (Commander, Q-, RQ- and SQ-Commander) reset to the K-factor view.
        /// </summary>
        public void Clear()
        {
            // Other sessions keep the chart as it is. UpdateModel hides the series and removes
            // every annotation, then InvalidatePlot resets the axes, so the chart is empty until
            // the next UpdatePlot fills it.
            switch (Config.ProgramSession)
            {
                case ProgramSession.Commander:
                case ProgramSession.QCommander:
                case ProgramSession.RQCommanderOverlay:
                case ProgramSession.SQCommander:
                    DisplayMode = KFactorDisplayModes.KFactor;
                    UpdateModel();
                    InvalidatePlot();
                    break;
            }
        }

        #endregion NewPlot

        #region InitModel

        /// <summary>
        /// Each call creates new axis objects. Handlers attached to earlier axes stay with those
        /// objects, and UpdateModel then detaches only from the new ones.
        /// </summary>
        private void InitModel()
        {
            Plot.IsLegendVisible = false;

            this._horizontalaxis = new LinearAxis
            {
                Title = "",
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                StartPosition = ProfilePlotConstants.HORIZONTAL_STARTPOSITION,
                EndPosition = ProfilePlotConstants.HORIZONTAL_ENDPOSITION,
                Key = "AxisKFactor"
            };

            if (!_kfactoraxisshow)
            {
                _horizontalaxis.IsAxisVisible = false;
            }

            // The bottom axis is added first, so it is the chart's first horizontal axis.
            Plot.Axes.Add(_horizontalaxis);

            // Labels and ticks are transparent or zero sized, so this axis takes up only the space
            // its title needs.
            this._horizontalaxistitle = new LinearAxis
            {
                Title = "",
                TitleColor = OxyColors.Transparent,
                AxisTitleDistance = 6d,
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

            this._verticalaxis = new LinearAxis
            {
                Title = "",
                Position = AxisPosition.Left,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                StartPosition = ProfilePlotConstants.VERTICAL_STARTPOSITION,
                EndPosition = ProfilePlotConstants.VERTICAL_ENDPOSITION,
            };

            Plot.Axes.Add(_verticalaxis);

            // Starts hidden. UpdateAxes shows it only for the input types and height corrections
            // that give it a distinct scale.
            this._verticalaxis2 = new LinearAxis
            {
                Title = "",
                Position = AxisPosition.Right,
                MajorGridlineStyle = LineStyle.None,
                MinorGridlineStyle = LineStyle.None,
                LabelFormatter = VerticalAxis2LabelFormatter,
                IsAxisVisible = false,
                StartPosition = ProfilePlotConstants.VERTICAL_STARTPOSITION,
                EndPosition = ProfilePlotConstants.VERTICAL_ENDPOSITION,
            };

            Plot.Axes.Add(_verticalaxis2);
        }

        #endregion InitModel

        #region UpdatePlot

        /// <summary>
        /// Rebuilds the axes and re-adds the series in a fixed order: the dashed calculated line,
        /// then the reference line, then the measured line. Later series draw on top, so the
        /// editable measured line stays hit-testable above the others. Existing series objects are
        /// reused so their mouse handlers survive.
        /// </summary>
        private void UpdateModel()
        {
            // The units are read first because UpdateAxes calls UpdateLabels, which puts them into
            // the titles.
            this._unitdistance = ProfilePlotHelper.UnitDistance(_profile);
            this._unitarea = ProfilePlotHelper.UnitArea(_profile);

            // The axis handlers are removed before axes are reset, and InvalidatePlot adds them
            // back. This avoids duplicate subscriptions and echoes to the companion chart.
            _horizontalaxis.AxisChanged -= AxisChanged;
            _verticalaxis.AxisChanged -= AxisChanged;
            _verticalaxis2.AxisChanged -= AxisChanged;

            // The top axis font is halved so its invisible labels take little room, while its
            // title keeps the full size.
            this._horizontalaxis.FontSize = Config.FontSize;
            this._horizontalaxistitle.FontSize = Config.FontSize / 2;
            this._horizontalaxistitle.TitleFontSize = Config.FontSize;
            this._verticalaxis.FontSize = Config.FontSize;
            this._verticalaxis2.FontSize = Config.FontSize;

            // The right axis visibility is decided here, before the series and the resets that
            // depend on IsAxisVisible.
            UpdateAxes();

            // Clearing and re-adding the series fixes their drawing order even when they are
            // reused.
            Plot.Series.Clear();

            if (_kfactorcalclineseries == null)
            {
                _kfactorcalclineseries = ProfilePlotHelper.NewProfileLineSeries(_profile);
                _kfactorcalclineseries.XAxisKey = "AxisKFactor";
                _kfactorcalclineseries.LineStyle = LineStyle.Dash;
                _kfactorcalclineseries.StrokeThickness = 1d;
            }
            // Each series stays hidden until a fill method makes it visible, so stale points from
            // a previous mode are not drawn.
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

                // Handlers are subscribed once, when the series is created.
                // UpdateKFactorMouseEvents later detaches and reattaches them per mode.
                if (Config.ProgramPlatform == ProgramPlatform.Windows)
                {
                    MouseEventsActive(_kfactorlineseries, true);
                }
            }
            _kfactorlineseries.IsVisible = false;
            Plot.Series.Add(_kfactorlineseries);

            // This removes the polygon, all discharge lines and any leftover drag marker. The
            // tracking list is cleared below to match.
            Plot.Annotations.Clear();

            // The polygon is created but not added here. The area methods insert it only when it
            // has at least two points.
            if (_kfactorareaannotation == null)
            {
                _kfactorareaannotation = ProfilePlotHelper.NewDischargeAreaAnnotation();
                _kfactorareaannotation.XAxisKey = "AxisKFactor";
            }
            // The lines were already removed by Annotations.Clear, so only the tracking list needs
            // emptying.
            _kfactordischargeannotations.Clear();

            if (Config.ProgramPlatform != ProgramPlatform.Android)
            {
                // Android keeps its current axis ranges on rebuild.
                Plot.ResetAllAxes();
            }
        }

        /// <summary>
        /// Called only on the rescale path, after the series and annotations have been filled.
        /// </summary>
        private void InvalidatePlot()
        {
            // With no data, the axes are pinned to the default ranges instead of autoscaling to an
            // empty range.
            if (_profile.DischargeList.DischargeItems.Count > 0 || _profile.ReferenceList.ReferenceItems.Count > 0)
            {
                // On Android the ranges are left alone and the chart is redrawn without updating
                // data.
                if (Config.ProgramPlatform == ProgramPlatform.Android)
                {
                    Plot.InvalidatePlot(false);
                }
                else
                {
                    // After autoscaling, the vertical range is copied from the companion profile
                    // chart, unless that chart still shows its default limits, so both charts
                    // start at the same heights. The comparison is exact, so any zoom on the
                    // companion counts as non-default.
                    _horizontalaxis.Reset();
                    _verticalaxis.Reset();
                    if (_verticalaxis2.IsAxisVisible) _verticalaxis2.Reset();

                    // Updating the data makes ActualMinimum and ActualMaximum reflect the
                    // autoscaled ranges before they are compared with the companion.
                    Plot.InvalidatePlot(true);

                    // In area-red mode the left axis keeps its own autoscaled range, and only the
                    // right axis is aligned to it.
                    if (!_profile.AreaRedMode)
                    {
                        if (_profile.PlotModelProfile.VerticalAxis.ActualMinimum !=
                            ProfilePlotConstants.PROFILE_VERTICAL_DEFAULT_MINIMUM &&
                            _profile.PlotModelProfile.VerticalAxis.ActualMaximum !=
                            ProfilePlotConstants.PROFILE_VERTICAL_DEFAULT_MAXIMUM)
                        {
                            _verticalaxis.Zoom(_profile.PlotModelProfile.VerticalAxis.ActualMinimum,
                                _profile.PlotModelProfile.VerticalAxis.ActualMaximum);
                            if (_verticalaxis2.IsAxisVisible)
                            {
                                _verticalaxis2.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);
                            }
                        }
                    }
                    else if (_verticalaxis2.IsAxisVisible)
                    {
                        _verticalaxis2.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);
                    }
                }
            }
            else
            {
                // With no discharge or reference items, the horizontal axis uses the K-factor
                // defaults in every display mode, and the height axes use the same defaults as the
                // profile chart.
                _horizontalaxis.Zoom(ProfilePlotConstants.KFACTOR_HORIZONTAL_DEFAULT_MINIMUM,
                    ProfilePlotConstants.KFACTOR_HORIZONTAL_DEFAULT_MAXIMUM);
                _verticalaxis.Zoom(ProfilePlotConstants.PROFILE_VERTICAL_DEFAULT_MINIMUM,
                    ProfilePlotConstants.PROFILE_VERTICAL_DEFAULT_MAXIMUM);
                if (_verticalaxis2.IsAxisVisible)
                {
                    _verticalaxis2.Zoom(ProfilePlotConstants.PROFILE_VERTICAL_DEFAULT_MINIMUM,
                        ProfilePlotConstants.PROFILE_VERTICAL_DEFAULT_MAXIMUM);
                }

                Plot.InvalidatePlot(false);
            }

            // Handlers are reattached only here. UpdateModel detaches them so that the resets and
            // zooms above do not echo to the companion chart. A rescale path that skips this
            // method leaves the axes unlinked.
            _horizontalaxis.AxisChanged += AxisChanged;
            _verticalaxis.AxisChanged += AxisChanged;
            _verticalaxis2.AxisChanged += AxisChanged;
        }

        /// <summary>
        /// Does nothing while the profile is loading. The plot is invalidated between steps because
        /// the area polygon reads the horizontal axis minimum and data minimum, which are refreshed
        /// only after the series are measured.
        /// </summary>
        public void UpdatePlot(bool rescale)
        {
            // While Loading is set, nothing is redrawn. OnMouseUp uses this to batch many item
            // writes into one redraw.
            if (!_profile.Loading)
            {
                if (rescale)
                {
                    UpdateModel();
                }

                // Dragging depends on the display mode and on area-red mode, so the subscription
                // is re-evaluated on every update.
                this.UpdateKFactorMouseEvents();

                if (!_profile.AreaRedMode)
                {
                    // The discharge lines come last because the lines of inactive items
                    // interpolate on the measured series filled just before.
                    UpdateKFactors();
                    UpdateKFactorsReference();
                    Plot.InvalidatePlot(true);
                    UpdateKFactorArea();
                    Plot.InvalidatePlot(true);
                    UpdateKFactorDischargeLines();
                }
                else
                {
                    // Area-red mode refills only the measured and reference series. The calculated
                    // series is not touched here.
                    UpdateAreaRed();
                    UpdateAreaRedReference();
                    Plot.InvalidatePlot(true);
                    UpdateAreaRedArea();
                    Plot.InvalidatePlot(true);
                    UpdateAreaRedDischargeLines();
                }

                // Only a rescale resets the axes and reattaches the axis handlers. Otherwise the
                // chart is just redrawn with the new data.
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
        /// Fills the measured series from the active items and the calculated series from all
        /// items, in list order. The area polygon and the interpolations rely on that order.
        /// </summary>
        private void UpdateKFactors()
        {
            switch (_displaymode)
            {
                // The measured curve shows each item's K-factor and the calculated curve shows its
                // model K-factor, both converted for display.
                case KFactorDisplayModes.KFactor:
                    _kfactorlineseries.Points.Clear();
                    // Disabled items are skipped, so the points do not line up one to one with
                    // ActiveDischargeItems when any active item is disabled.
                    foreach (DischargeItem item in _profile.DischargeList.ActiveDischargeItems)
                    {
                        if (item.IsEnabled)
                        {
                            _kfactorlineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertKFactor(item.KFactor),
                                ProfilePlotHelper.ConvertHeight(_profile, item.ZPos)));
                        }
                    }

                    _kfactorlineseries.IsVisible = true;

                    // Built from every discharge item, not only the active ones, so it can extend
                    // beyond the measured curve unless clipped below.
                    _kfactorcalclineseries.Points.Clear();
                    foreach (DischargeItem item in _profile.DischargeList.DischargeItems)
                    {
                        if (item.IsEnabled)
                        {
                            // The first item is left out of the calculated curve when it is an
                            // extrapolated item.
                            if (!item.Extrapolation || item.ItemIndex != 0)
                            {
                                bool visible = true;
                                switch (_profile.DischargeLinesMode)
                                {
                                    case DischargeLinesModes.Division:
                                    case DischargeLinesModes.MouseMove:
                                        // In these line modes the calculated curve is clipped to
                                        // the height span of the active items. ZInversionMult
                                        // flips the comparison for inverted height axes.
                                        if (_profile.DischargeList.ActiveDischargeItems.Count > 0)
                                        {
                                            // With ZInversionMult 1 and active items from 2 to 5,
                                            // an item at 1 or 6 is hidden and one at 3 is kept.
                                            // With -1 and active items from 5 down to 2, an item
                                            // at 6 gives -6 < -5 and is hidden.
                                            if ((item.ZPos * _profile.ZInversionMult) < (_profile.DischargeList.ActiveDischargeItems.First().ZPos * _profile.ZInversionMult)) visible = false;
                                            else if ((item.ZPos * _profile.ZInversionMult) > (_profile.DischargeList.ActiveDischargeItems.Last().ZPos * _profile.ZInversionMult)) visible = false;
                                        }
                                        break;
                                }

                                if (visible) _kfactorcalclineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertKFactor(item.KFactorModel),
                                    ProfilePlotHelper.ConvertHeight(_profile, item.ZPos)));
                            }
                        }
                    }

                    _kfactorcalclineseries.IsVisible = true;

                    break;
                // In area and perimeter modes both series show the same quantity. The calculated
                // curve is not clipped to the active span here.
                case KFactorDisplayModes.Area:
                case KFactorDisplayModes.Perimeter:
                    _kfactorlineseries.Points.Clear();
                    foreach (DischargeItem item in _profile.DischargeList.ActiveDischargeItems)
                    {
                        if (item.IsEnabled)
                        {
                            // This repeats the outer case so one loop body serves both modes.
                            switch (_displaymode)
                            {
                                case KFactorDisplayModes.Area:
                                    _kfactorlineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertArea(item.Area),
                                        ProfilePlotHelper.ConvertHeight(_profile, item.ZPos)));
                                    break;
                                case KFactorDisplayModes.Perimeter:
                                    _kfactorlineseries.Points.Add(
                                        new DataPoint(ProfilePlotHelper.ConvertDistance(_profile, item.Perimeter),
                                            ProfilePlotHelper.ConvertHeight(_profile, item.ZPos)));
                                    break;
                            }
                        }
                    }

                    _kfactorlineseries.IsVisible = true;

                    _kfactorcalclineseries.Points.Clear();
                    foreach (DischargeItem item in _profile.DischargeList.DischargeItems)
                    {
                        if (item.IsEnabled)
                        {
                            switch (_displaymode)
                            {
                                case KFactorDisplayModes.Area:
                                    _kfactorcalclineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertArea(item.Area),
                                        ProfilePlotHelper.ConvertHeight(_profile, item.ZPos)));
                                    break;
                                case KFactorDisplayModes.Perimeter:
                                    _kfactorcalclineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertDistance(_profile, item.Perimeter),
                                            ProfilePlotHelper.ConvertHeight(_profile, item.ZPos)));
                                    break;
                            }
                        }
                    }

                    _kfactorcalclineseries.IsVisible = true;
                    break;
            }
        }

        /// <summary>
        /// Writes a dragged K-factor back to the item whose height matches the point. A match marks
        /// the item as edited. If no height matches, the point snaps back to the model value of the
        /// item at the same index, which assumes the points and the active items line up one to
        /// one.
        /// </summary>
        private void KFactorToMouseValue(int index)
        {
            if (index >= 0)
            {
                // The point is converted back from display units before it is compared with the
                // model values.
                double kfactor = ProfilePlotHelper.ConvertBackKFactor(_kfactorlineseries.Points[index].X);
                double z = ProfilePlotHelper.ConvertBackHeight(_profile, _kfactorlineseries.Points[index].Y);
                foreach (DischargeItem item in _profile.DischargeList.ActiveDischargeItems)
                {
                    // Items are matched by height within the DoubleEqual tolerance, and the first
                    // match wins.
                    if (item.IsEnabled && ValueHelper.DoubleEqual(z, item.ZPos))
                    {
                        // The item is marked as edited even when the value is unchanged. The value
                        // itself is assigned only when it differs.
                        item.KFactorType = KFactorTypes.Edit;
                        if (!ValueHelper.DoubleEqual(kfactor, item.KFactor))
                        {
                            item.KFactor = kfactor;
                        }

                        return;
                    }
                }

                // With no height match, the point at this index is reset from ActiveDischargeItems
                // at the same index. For example, index 2 takes the K-factor and height of the
                // third active item.
                _kfactorlineseries.Points[index] = new DataPoint(
                    ProfilePlotHelper.ConvertKFactor(_profile.DischargeList.ActiveDischargeItems[index].KFactor),
                    ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.ActiveDischargeItems[index].ZPos));
            }
        }

        /// <summary>
        /// A double click returns the item at that height to the model K-factor.
        /// </summary>
        private void KFactorToModelValue(int index)
        {
            if (index >= 0)
            {
                // Only the height of the point is used. The dragged X position is ignored.
                double z = ProfilePlotHelper.ConvertBackHeight(_profile, _kfactorlineseries.Points[index].Y);
                foreach (DischargeItem item in _profile.DischargeList.ActiveDischargeItems)
                {
                    if (item.IsEnabled && ValueHelper.DoubleEqual(z, item.ZPos))
                    {
                        // Only the type changes here. The following UpdatePlot in OnMouseUp
                        // redraws the point from the item's K-factor.
                        item.KFactorType = KFactorTypes.Model;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Area-red mode plots each enabled active item's area-red value, which is read from Area,
        /// against its height.
        /// </summary>
        private void UpdateAreaRed()
        {
            _kfactorlineseries.Points.Clear();
            foreach (DischargeItem item in _profile.DischargeList.ActiveDischargeItems)
            {
                if (item.IsEnabled)
                {
                    _kfactorlineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertArea(item.Area),
                        ProfilePlotHelper.ConvertHeight(_profile, item.ZPos)));
                }
            }

            _kfactorlineseries.IsVisible = true;
        }

        /// <summary>
        /// Works like KFactorToMouseValue but writes Area and does not change any item type.
        /// </summary>
        private void AreaRedToMouseValue(int index)
        {
            if (index >= 0)
            {
                double area = ProfilePlotHelper.ConvertBackArea(_kfactorlineseries.Points[index].X);
                double z = ProfilePlotHelper.ConvertBackHeight(_profile, _kfactorlineseries.Points[index].Y);
                foreach (DischargeItem item in _profile.DischargeList.ActiveDischargeItems)
                {
                    if (item.IsEnabled && ValueHelper.DoubleEqual(z, item.ZPos))
                    {
                        // The value is written only when it differs, so releasing a point without
                        // moving it leaves the item untouched.
                        if (!ValueHelper.DoubleEqual(area, item.Area))
                        {
                            item.Area = area;
                        }

                        return;
                    }
                }

                _kfactorlineseries.Points[index] = new DataPoint(
                    ProfilePlotHelper.ConvertArea(_profile.DischargeList.ActiveDischargeItems[index].Area),
                    ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.ActiveDischargeItems[index].ZPos));
            }
        }

        /// <summary>
        /// Reference points use RadarZPos for their height, not ZPos.
        /// </summary>
        private void UpdateKFactorsReference()
        {
            _kfactorreferencelineseries.Points.Clear();
            // An empty reference list hides the series so no stale curve remains.
            if (_profile.ReferenceList.ReferenceItems.Count > 0)
            {
                foreach (ReferenceItem item in _profile.ReferenceList.ReferenceItems)
                {
                    _kfactorreferencelineseries.Points.Add(
                        new DataPoint(ProfilePlotHelper.ConvertKFactor(item.ReferenceKFactor),
                            ProfilePlotHelper.ConvertHeight(_profile, item.RadarZPos)));
                }

                _kfactorreferencelineseries.IsVisible = true;
            }
            else
            {
                _kfactorreferencelineseries.IsVisible = false;
            }
        }

        /// <summary>
        /// The same as UpdateKFactorsReference, but plotting AreaRed for area-red mode.
        /// </summary>
        private void UpdateAreaRedReference()
        {
            _kfactorreferencelineseries.Points.Clear();
            if (_profile.ReferenceList.ReferenceItems.Count > 0)
            {
                foreach (ReferenceItem item in _profile.ReferenceList.ReferenceItems)
                {
                    this._kfactorreferencelineseries.Points.Add(new DataPoint(ProfilePlotHelper.ConvertArea(item.AreaRed),
                        ProfilePlotHelper.ConvertHeight(_profile, item.RadarZPos)));
                }

                _kfactorreferencelineseries.IsVisible = true;
            }
            else
            {
                _kfactorreferencelineseries.IsVisible = false;
            }
        }

        /// <summary>
        /// Refreshes the data and annotations without rebuilding or rescaling the axes.
        /// </summary>
        internal void UpdateArea()
        {
            switch (Config.ProgramSession)
            {
                case ProgramSession.Commander:
                case ProgramSession.QCommander:
                case ProgramSession.RQCommanderOverlay:
                case ProgramSession.SQCommander:

                    if (!_profile.Loading)
                    {
                        if (!_profile.AreaRedMode)
                        {
                            // The chart is drawn only once, at the end. The polygon is therefore
                            // built from axis ranges measured at the previous draw, unlike
                            // UpdatePlot, which draws before and after the series fill.
                            UpdateKFactors();
                            UpdateKFactorsReference();
                            UpdateKFactorArea();
                            UpdateKFactorDischargeLines();
                            Plot.InvalidatePlot(true);
                        }
                        else
                        {
                            this.UpdateAreaRed();
                            this.UpdateAreaRedReference();
                            this.UpdateAreaRedArea();
                            UpdateAreaRedDischargeLines();
                            Plot.InvalidatePlot(true);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the shaded polygon from the bottom of the K-factor curve up to a target height.
        /// The target is the top active item when the full area is requested, otherwise the
        /// selected item, or the calculation item when it is selected or nothing is. Points below
        /// the target are taken as they are. At the first point above the target, a point
        /// interpolated to the target height is added and the walk stops. This relies on the series
        /// points being ordered by rising Y.
        /// </summary>
        private void UpdateKFactorArea()
        {
            // With no discharge items at all, the method returns and leaves the polygon as it was.
            if (!_profile.AreaRedMode && _profile.DischargeList.DischargeItems.Count > 0)
            {
                // The polygon is taken off first, so it stays off the chart if the new outline has
                // fewer than two points.
                if (Plot.Annotations.Contains(_kfactorareaannotation))
                    Plot.Annotations.Remove(_kfactorareaannotation);

                _kfactorareaannotation.Points.Clear();

                double targetY;
                // Even with the full-area flag set, an empty active list falls through to the
                // selected item or the calculation item.
                if (_profile.HandlingTypes.HasFlag(ProfileHandlingTypes.PlotFullArea) && _profile.DischargeList.ActiveDischargeItems.Count > 0)
                {
                    targetY = ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.ActiveDischargeItems.Last().ZPos);
                }
                else
                {
                    // A non-null selection is used unless the calculation item is the one
                    // selected.
                    if (_profile.DischargeList.SelectedItem != null && !_profile.DischargeList.CalculationItemSelected)
                    {
                        targetY = ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.SelectedItem.ZPos);
                    }
                    else
                    {
                        targetY = ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.CalculationItem.ZPos);
                    }
                }

                // The NaN marker means no earlier point exists. If the very first point is already
                // above the target, nothing is interpolated and that point is skipped.
                DataPoint lastInputPoint = new DataPoint(double.NaN, double.NaN);
                // Points at Y 1, 2, 3 with target 2.5 keep the first two, then add the point where
                // the segment from 2 to 3 crosses 2.5, and stop. A target of exactly 3 adds that
                // point and stops.
                foreach (DataPoint point in _kfactorlineseries.Points)
                {
                    // An exact hit, within tolerance, ends the polygon on that point with no
                    // interpolation.
                    if (ValueHelper.DoubleEqual(point.Y, targetY))
                    {
                        _kfactorareaannotation.Points.Add(point);

                        break;
                    }
                    else if (point.Y < targetY)
                    {
                        _kfactorareaannotation.Points.Add(point);
                    }
                    else if (!double.IsNaN(lastInputPoint.X))
                    {
                        _kfactorareaannotation.Points.Add(new DataPoint(ProfileEquations.LinearInterpolationZ(lastInputPoint, point, targetY), targetY));

                        break;
                    }

                    lastInputPoint = point;
                }

                // A polygon needs at least two curve points. It is closed by two corners at the
                // left edge, at the first and last heights. For example, curve points (30,1) and
                // (40,2) with the axis minimum at 0 become (0,1), (30,1), (40,2), (0,2).
                if (_kfactorareaannotation.Points.Count > 1)
                {
                    // ActualMinimum and DataMinimum reflect the last draw, which is why UpdatePlot
                    // draws before calling this.
                    double xAxisMin = _horizontalaxis.ActualMinimum;
                    // Uses whichever of the visible minimum and the data minimum is lower, so the
                    // fill still reaches the left edge when the view is zoomed in.
                    if (xAxisMin > _horizontalaxis.DataMinimum) xAxisMin = _horizontalaxis.DataMinimum;

                    _kfactorareaannotation.Points.Insert(0, new DataPoint(xAxisMin, _kfactorareaannotation.Points[0].Y));

                    _kfactorareaannotation.Points.Add(new DataPoint(xAxisMin, _kfactorareaannotation.Points[_kfactorareaannotation.Points.Count - 1].Y));

                    // The check keeps the polygon from being added twice when this runs again
                    // without an earlier removal.
                    if (!Plot.Annotations.Contains(_kfactorareaannotation))
                    {
                        // Inserted at index 0 so the fill draws beneath the discharge lines.
                        Plot.Annotations.Insert(0, _kfactorareaannotation);
                    }
                }
            }
        }

        /// <summary>
        /// In area-red mode the whole curve is shaded, with no target height.
        /// </summary>
        private void UpdateAreaRedArea()
        {
            // Runs only in area-red mode with at least one discharge item. Otherwise the polygon
            // is left as it was.
            if (_profile.AreaRedMode && _profile.DischargeList.DischargeItems.Count > 0)
            {
                if (Plot.Annotations.Contains(_kfactorareaannotation))
                    Plot.Annotations.Remove(_kfactorareaannotation);

                _kfactorareaannotation.Points.Clear();

                // The whole measured curve is copied, so the shading always spans every plotted
                // point.
                foreach (DataPoint point in _kfactorlineseries.Points)
                {
                    _kfactorareaannotation.Points.Add(point);
                }

                if (_kfactorareaannotation.Points.Count > 1)
                {
                    double xAxisMin = _horizontalaxis.ActualMinimum;
                    if (xAxisMin > _horizontalaxis.DataMinimum) xAxisMin = _horizontalaxis.DataMinimum;

                    _kfactorareaannotation.Points.Insert(0, new DataPoint(xAxisMin, _kfactorareaannotation.Points[0].Y));

                    _kfactorareaannotation.Points.Add(new DataPoint(xAxisMin, _kfactorareaannotation.Points[_kfactorareaannotation.Points.Count - 1].Y));

                    if (!Plot.Annotations.Contains(_kfactorareaannotation))
                    {
                        Plot.Annotations.Insert(0, _kfactorareaannotation);
                    }
                }
            }
        }

        /// <summary>
        /// Thin wrapper kept to match the area-red path.
        /// </summary>
        private void UpdateKFactorDischargeLines()
        {
            UpdateKFactorDischargeAnnotations();
        }

        private void UpdateKFactorDischargeAnnotations()
        {
            // Only lines this model added earlier are removed. Other annotations such as the
            // polygon stay.
            foreach (LineAnnotation item in _kfactordischargeannotations)
            {
                if (Plot.Annotations.Contains
                    (item))
                {
                    Plot.Annotations.Remove(item);
                }
            }

            _kfactordischargeannotations.Clear();

            // The index stays 0 for every call, so each new line is inserted at the front of the
            // annotation list.
            int index = 0;
            switch (_displaymode)
            {
                case KFactorDisplayModes.KFactor:
                    // The selected item gets a highlighted line only if it is enabled and is not
                    // the calculation item. In MouseMove mode it must also be active.
                    if (_profile.DischargeList.SelectedItem != null && !_profile.DischargeList.CalculationItemSelected &&
                        _profile.DischargeList.SelectedItem.IsEnabled)
                    {
                        if (_profile.DischargeLinesMode != DischargeLinesModes.MouseMove ||
                            _profile.DischargeList.SelectedItem.Active)
                        {
                            double selectedZPos =
                                ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.SelectedItem.ZPos);
                            double selectedKFactor =
                                ProfilePlotHelper.ConvertKFactor(_profile.DischargeList.SelectedItem.KFactor);
                            // For an inactive selected item, the line extends at least to the
                            // measured curve at that height, so it is not hidden inside the curve.
                            if (!_profile.DischargeList.SelectedItem.Active)
                            {
                                // For example, an inactive selected item with K-factor 0.4 at a
                                // height where the curve reads 0.6 is drawn out to 0.6. If the
                                // height is outside the curve and gives NaN, it stays at 0.4.
                                double kfactor = ProfileEquations.LinearInterpolationYLineSeries(
                                    _kfactorlineseries,
                                    selectedZPos);
                                if (!double.IsNaN(kfactor) && kfactor > selectedKFactor) selectedKFactor = kfactor;
                            }

                            AddKFactorDischargeAnnotation(_profile.DischargeList.SelectedItem,
                                    index, selectedZPos, selectedKFactor, true,
                                    _profile.DischargeList.SelectedItem.Active);
                        }
                    }
                    else if (_profile.DischargeList.CalculationItemSelected)
                    {
                        // A selected calculation item is drawn highlighted and inactive, using its
                        // own K-factor.
                        AddKFactorDischargeAnnotation(_profile.DischargeList.CalculationItem,
                            index, ProfilePlotHelper.ConvertHeight(_profile,
                                _profile.DischargeList.CalculationItem.ZPos),
                            ProfilePlotHelper.ConvertKFactor(_profile.DischargeList.CalculationItem.KFactor),
                            true, false);
                    }

                    // Only active items get lines in this view. An inactive item appears only
                    // while it is selected.
                    foreach (DischargeItem item in _profile.DischargeList.ActiveDischargeItems)
                    {
                        // Skips the selected item, which was already drawn highlighted. When the
                        // calculation item is selected, every active item is drawn except one at
                        // the same height.
                        if (item != _profile.DischargeList.SelectedItem ||
                            (_profile.DischargeList.CalculationItemSelected && !ValueHelper.DoubleEqual(
                                _profile.DischargeList.CalculationItem.ZPos, item.ZPos)))
                        {
                            AddKFactorDischargeAnnotation(item, index,
                                ProfilePlotHelper.ConvertHeight(_profile, item.ZPos),
                                ProfilePlotHelper.ConvertKFactor(item.KFactor), false, item.Active);
                        }
                    }

                    break;

                case KFactorDisplayModes.Area:
                case KFactorDisplayModes.Perimeter:
                    // The same selection rules as the K-factor view, except that MouseMove mode
                    // does not require the selected item to be active.
                    if (_profile.DischargeList.SelectedItem != null && !_profile.DischargeList.CalculationItemSelected &&
                        _profile.DischargeList.SelectedItem.IsEnabled)
                    {
                        double selectedZPos = ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.SelectedItem.ZPos);
                        double value;
                        // The default branch satisfies the compiler's definite assignment of
                        // value. This branch only runs in area and perimeter modes.
                        switch (_displaymode)
                        {
                            case KFactorDisplayModes.Area:
                                value = ProfilePlotHelper.ConvertArea(_profile.DischargeList.SelectedItem.Area);
                                break;

                            case KFactorDisplayModes.Perimeter:
                                value = ProfilePlotHelper.ConvertDistance(_profile, _profile.DischargeList.SelectedItem.Perimeter);
                                break;

                            default:
                                value = ProfilePlotHelper.ConvertArea(_profile.DischargeList.SelectedItem.Area);
                                break;
                        }

                        if (!_profile.DischargeList.SelectedItem.Active)
                        {
                            // In these modes the measured series holds areas or perimeters, so the
                            // comparison is between values of the same kind.
                            var kfactor = ProfileEquations.LinearInterpolationYLineSeries(_kfactorlineseries, selectedZPos);
                            if (!double.IsNaN(kfactor) && kfactor > value) value = kfactor;
                        }

                        AddKFactorDischargeAnnotation(_profile.DischargeList.SelectedItem, index, selectedZPos, value, true, _profile.DischargeList.SelectedItem.Active);
                    }
                    else if (_profile.DischargeList.CalculationItemSelected)
                    {
                        // In perimeter mode a selected calculation item gets no line.
                        if (_displaymode == KFactorDisplayModes.Area)
                        {
                            AddKFactorDischargeAnnotation(_profile.DischargeList.CalculationItem,
                                        index, ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.CalculationItem.ZPos),
                                        ProfilePlotHelper.ConvertArea(_profile.DischargeList.CalculationItem.Area),
                                        true, false);
                        }
                    }

                    // Like the K-factor view, only active items other than the selected one are
                    // drawn.
                    foreach (DischargeItem item in _profile.DischargeList.ActiveDischargeItems)
                    {
                        if (item != _profile.DischargeList.SelectedItem ||
                            (_profile.DischargeList.CalculationItemSelected && !ValueHelper.DoubleEqual(
                                _profile.DischargeList.CalculationItem.ZPos, item.ZPos)))
                        {
                            switch (_displaymode)
                            {
                                case KFactorDisplayModes.Area:
                                    AddKFactorDischargeAnnotation(item, index,
                                        ProfilePlotHelper.ConvertHeight(_profile, item.ZPos),
                                        ProfilePlotHelper.ConvertArea(item.Area), false, item.Active);
                                    break;

                                case KFactorDisplayModes.Perimeter:
                                    AddKFactorDischargeAnnotation(item, index,
                                        ProfilePlotHelper.ConvertHeight(_profile, item.ZPos),
                                        ProfilePlotHelper.ConvertDistance(_profile, item.Perimeter), false, item.Active);
                                    break;
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Lines with a NaN value are skipped. All lines are inserted at index 0, so later ones
        /// draw beneath earlier ones and the fill. The first and last active items are drawn solid
        /// in Division and MouseMove modes. In MouseMove mode outside Form mode, only inner active items
        /// are draggable and the endpoints never are.
        /// </summary>
        private void AddKFactorDischargeAnnotation(object item, int index, double zpos, double value, bool selected, bool active)
        {
            if (!double.IsNaN(value))
            {
                // The helper chooses the style from the selected and active flags. Endpoint lines
                // may then be switched to solid.
                LineAnnotation annotation = ProfilePlotHelper.NewDischargeAnnotation(selected, active);
                annotation.XAxisKey = "AxisKFactor";
                // MaximumX ends the line at the item's value, and Y places it at the item's
                // converted height.
                annotation.MaximumX = value;
                annotation.Y = zpos;

                // These checks need a DischargeItem. Another object type passed as item keeps the
                // helper's style and gets no drag handlers.
                if (_profile.DischargeLinesMode == DischargeLinesModes.Division || _profile.DischargeLinesMode == DischargeLinesModes.MouseMove)
                {
                    if (_profile.DischargeList.ActiveDischargeItems.Count > 0 && item is DischargeItem)
                    {
                        DischargeItem discharge = item as DischargeItem;
                        bool firstOrLast = false;
                        // The comparison is by reference against the first and last active items.
                        if (discharge == _profile.DischargeList.ActiveDischargeItems.First())
                        {
                            firstOrLast = true;
                        }
                        else if (discharge == _profile.DischargeList.ActiveDischargeItems.Last())
                        {
                            firstOrLast = true;
                        }

                        if (firstOrLast) annotation.LineStyle = LineStyle.Solid;
                    }
                }

                if (_profile.DischargeLinesMode == DischargeLinesModes.MouseMove && _profile.ProfileMode != ProfileModes.Form)
                {
                    if (item is DischargeItem)
                    {
                        DischargeItem discharge = item as DischargeItem;
                        if (discharge.Active)
                        {
                            // The loop runs from 1 to Count - 2. With four active items only the
                            // second and third become draggable, and with two or fewer none do.
                            for (int i = 1; i < _profile.DischargeList.ActiveDischargeItems.Count - 1; i++)
                            {
                                if (_profile.DischargeList.ActiveDischargeItems[i] == discharge)
                                {
                                    MouseEventsActive(annotation, true);
                                }
                            }
                        }
                    }
                }

                // The line is recorded so the next rebuild removes it and MouseIsEnabled can
                // toggle its handlers.
                _kfactordischargeannotations.Add(annotation);
                Plot.Annotations.Insert(index, annotation);
            }
        }

        private void UpdateAreaRedDischargeLines()
        {
            UpdateAreaRedDischargeAnnotations();
        }

        /// <summary>
        /// Area-red lines cover every discharge item, not only the active ones.
        /// </summary>
        private void UpdateAreaRedDischargeAnnotations()
        {
            foreach (LineAnnotation item in _kfactordischargeannotations)
            {
                if (Plot.Annotations.Contains
                    (item))
                {
                    Plot.Annotations.Remove(item);
                }
            }

            _kfactordischargeannotations.Clear();

            int index = 0;

            // This max is computed but not read below.
            double max = _kfactorlineseries.MaxX;
            if (_profile.DischargeList.CalculationItemSelected && max < _kfactorcalclineseries.MaxX) max = _kfactorcalclineseries.MaxX;
            if (max < _kfactorreferencelineseries.MaxX) max = _kfactorreferencelineseries.MaxX;

            if (_profile.DischargeList.SelectedItem != null && !_profile.DischargeList.CalculationItemSelected && _profile.DischargeList.SelectedItem.IsEnabled)
            {
                double selectedZPos = ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.SelectedItem.ZPos);
                // Uses the selected item's Area, converted for display.
                double value = ProfilePlotHelper.ConvertArea(_profile.DischargeList.SelectedItem.Area);

                if (!_profile.DischargeList.SelectedItem.Active)
                {
                    // Inactive items take their value from the curve at their height. A height
                    // outside the curve can give NaN, and the line is then dropped.
                    value = ProfileEquations.LinearInterpolationYLineSeries(_kfactorlineseries, selectedZPos);
                }

                AddKFactorDischargeAnnotation(_profile.DischargeList.SelectedItem, index, selectedZPos, value, true, _profile.DischargeList.SelectedItem.Active);
            }
            else if (_profile.DischargeList.CalculationItemSelected)
            {
                AddKFactorDischargeAnnotation(_profile.DischargeList.CalculationItem, index, ProfilePlotHelper.ConvertHeight(_profile, _profile.DischargeList.CalculationItem.ZPos), ProfilePlotHelper.ConvertArea(_profile.DischargeList.CalculationItem.Area), true, false);
            }

            // Every item in DischargeItems is visited, with no IsEnabled or Active filter.
            foreach (DischargeItem item in _profile.DischargeList.DischargeItems)
            {
                if (item != _profile.DischargeList.SelectedItem || (_profile.DischargeList.CalculationItemSelected && !ValueHelper.DoubleEqual(_profile.DischargeList.CalculationItem.ZPos, item.ZPos)))
                {
                    double zpos = ProfilePlotHelper.ConvertHeight(_profile, item.ZPos);
                    double value = ProfilePlotHelper.ConvertArea(item.Area);

                    // An inactive item's line uses the curve value at its height in place of its
                    // own area, which can be NaN.
                    if (!item.Active)
                    {
                        value = ProfileEquations.LinearInterpolationYLineSeries(_kfactorlineseries, zpos);
                    }

                    // This passes the converted height, like the selected item above.
                    AddKFactorDischargeAnnotation(item, index, zpos, value, false, item.Active);
                }
            }
        }

        #endregion UpdatePlot

        #region UpdateAxis

        /// <summary>
        /// The right axis shows only for distance-to-ground input, or when a height correction is
        /// non-zero. With a zero correction the two scales would be identical.
        /// </summary>
        private void UpdateAxes()
        {
            // The left axis is always shown, whatever the input type.
            _verticalaxis.IsAxisVisible = true;

            switch (_profile.HeightInput)
            {
                case ProfileInputTypes.Height:

                    if (!ValueHelper.DoubleEqual(_profile.HCorr, 0d))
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

                    if (!ValueHelper.DoubleEqual(_profile.HCorr, 0d))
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

                // Distance-to-ground input always shows the right axis, whatever the height
                // correction is.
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

            // The titles depend on the right axis visibility that was just set, so the labels are
            // updated last.
            UpdateLabels();
        }

        /// <summary>
        /// Keeps the right vertical axis and the companion profile chart in step with this chart.
        /// The guard flag stops Zoom calls made here from re-entering this handler. The companion's
        /// own flag stops this chart and that one from ping-ponging changes back and forth.
        /// </summary>
        private void AxisChanged(object sender, AxisChangedEventArgs e)
        {
            // A Zoom call made below raises AxisChanged again on the same thread. The flag makes
            // that nested call return at once.
            if (!_isinternalaxischange)
            {
                _isinternalaxischange = true;
                try
                {
                    switch (e.ChangeType)
                    {
                        case AxisChangeTypes.Reset:
                            if (sender == _horizontalaxis)
                            {
                                // Resets are forwarded to the companion only outside area-red
                                // mode, where both charts share a height scale.
                                if (!_profile.AreaRedMode && !_profile.PlotModelProfile.IsInternalAxisChange) _profile.PlotModelProfile.HorizontalAxis.Reset();
                            }
                            else if (sender == _verticalaxis)
                            {
                                if (!_profile.AreaRedMode && !_profile.PlotModelProfile.IsInternalAxisChange) _profile.PlotModelProfile.VerticalAxis.Reset();
                            }

                            else if (sender == _verticalaxis2)
                            {
                                // A reset of the right axis is replaced by the left axis range, so
                                // the right axis never keeps its own autoscaled range.
                                if (_verticalaxis2.IsAxisVisible) _verticalaxis2.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);
                            }

                            break;

                        case AxisChangeTypes.Zoom:
                            if (sender == _horizontalaxis)
                            {

                                // The shaded area is bounded at the axis minimum, so a horizontal
                                // zoom has to rebuild the polygon.
                                if (!_profile.AreaRedMode) UpdateKFactorArea();
                                else UpdateAreaRedArea();

                            }
                            else if (sender == _verticalaxis)
                            {
                                // The right axis follows first, then the companion, unless the
                                // companion is mid-change itself. In area-red mode the companion
                                // is not zoomed.
                                if (_verticalaxis2.IsAxisVisible) _verticalaxis2.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);

                                if (!_profile.AreaRedMode && !_profile.PlotModelProfile.IsInternalAxisChange) _profile.PlotModelProfile.VerticalAxis.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);
                            }

                            else if (sender == _verticalaxis2)
                            {
                                if (_verticalaxis2.IsAxisVisible)
                                {
                                    // Zooming the right axis drives the left axis and the
                                    // companion. The two vertical axes always show the same range
                                    // with different labels.
                                    _verticalaxis.Zoom(_verticalaxis2.ActualMinimum, _verticalaxis2.ActualMaximum);
                                    // The companion is zoomed here even in area-red mode, as long
                                    // as it is not mid-change.
                                    if (!_profile.PlotModelProfile.IsInternalAxisChange) _profile.PlotModelProfile.VerticalAxis.Zoom(_verticalaxis2.ActualMinimum, _verticalaxis2.ActualMaximum);
                                }
                            }

                            break;

                        case AxisChangeTypes.Pan:
                            if (sender == _horizontalaxis)
                            {
                                if (!_profile.AreaRedMode) UpdateKFactorArea();
                                else UpdateAreaRedArea();
                            }
                            else if (sender == _verticalaxis)
                            {
                                // The right axis follows the pan so both height scales stay
                                // aligned.
                                if (_verticalaxis2.IsAxisVisible) _verticalaxis2.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);

                                // Pans are forwarded to the companion even in area-red mode,
                                // unlike zooms.
                                if (!_profile.PlotModelProfile.IsInternalAxisChange) _profile.PlotModelProfile.VerticalAxis.Zoom(_verticalaxis.ActualMinimum, _verticalaxis.ActualMaximum);
                            }

                            break;
                    }

                    // Invalidated without updating data, since only axis ranges changed.
                    Plot.InvalidatePlot(false);
                }
                finally
                {
                    // The flag is cleared even if a companion call throws, so later axis changes
                    // are not ignored.
                    _isinternalaxischange = false;
                }
            }
        }

        private string VerticalAxis2LabelFormatter(double value)
        {
            // Delegates to the helper, which has the profile for its correction and input type.
            return ProfilePlotHelper.VerticalAxis2LabelFormatter(_profile, value);

        }

        /// <summary>
        /// Without the right axis, the left title names both height meanings for item and point
        /// profiles. The top axis exists only to show its title, with transparent ticks and labels.
        /// </summary>
        public void UpdateLabels()
        {
            // In area-red mode the bottom title shows area-red, whatever the display mode.
            if (_profile.AreaRedMode)
            {
                _horizontalaxis.Title = string.Format("{0} [{1}]", LngMng.GetString("ParamAreaRed"), _unitarea);
            }
            else
            {
                switch (_displaymode)
                {
                    case KFactorDisplayModes.KFactor:
                        _horizontalaxis.Title = string.Format("{0} [{1}]", LngMng.GetString("ParamKFactor"), LanguageMng.Instance.GetString("UnitPercent_Percent"));
                        break;

                    case KFactorDisplayModes.Area:
                        _horizontalaxis.Title = string.Format("{0} [{1}]", LngMng.GetString("ParamArea"), _unitarea);
                        break;

                    case KFactorDisplayModes.Perimeter:
                        _horizontalaxis.Title = string.Format("{0} [{1}]", LngMng.GetString("ParamPerimeter"), _unitdistance);
                        break;
                }
            }

            // In that one session the top title axis is hidden and its title is not set.
            if (Config.ProgramSession == ProgramSession.SQCommander)
            {
                _horizontalaxistitle.IsAxisVisible = false;
            }
            else
            {
                _horizontalaxistitle.Title = LngMng.GetString("ProfilePlotDownstream");
                _horizontalaxistitle.IsAxisVisible = true;
            }

            // The default left title. It is replaced below when the right axis is hidden for item
            // or point profiles.
            _verticalaxis.Title = string.Format("{0} [{1}]", LngMng.GetString("ProfileItemZPos"), _unitdistance);

            switch (_profile.HeightInput)
            {
                case ProfileInputTypes.Height:
                    if (_verticalaxis2.IsAxisVisible)
                    {
                        _verticalaxis2.Title = string.Format("{0} [{1}]", LngMng.GetString("ProfileInputHeight"), _unitdistance);
                    }
                    else
                    {
                        // Other item types keep the plain left title.
                        switch (_profile.ItemType)
                        {
                            case ProfileItemTypes.None:
                            case ProfileItemTypes.Point:
                                _verticalaxis.Title = string.Format("{0} / {1} [{2}]", LngMng.GetString("ProfileItemZPos"), LngMng.GetString("ProfileInputHeight"), _unitdistance);
                                break;
                        }
                    }

                    break;

                case ProfileInputTypes.Sealevel:
                    if (_verticalaxis2.IsAxisVisible)
                    {
                        _verticalaxis2.Title = string.Format("{0} [{1}]", LngMng.GetString("ProfileInputSealevel"), _unitdistance);
                    }
                    else
                    {
                        switch (_profile.ItemType)
                        {
                            case ProfileItemTypes.None:
                            case ProfileItemTypes.Point:
                                _verticalaxis.Title = string.Format("{0} / {1} [{2}]", LngMng.GetString("ProfileItemZPos"), LngMng.GetString("ProfileInputSealevel"), _unitdistance);
                                break;
                        }
                    }

                    break;

                case ProfileInputTypes.DistanceToGround:

                    // The right axis title is always set for this input, since UpdateAxes always
                    // shows that axis.
                    _verticalaxis2.Title = string.Format("{0} [{1}]", LngMng.GetString("ProfileInputDistanceToGround"), _unitdistance);

                    break;
            }

            // The null checks matter because UpdateModel calls this through UpdateAxes before it
            // creates the series on the first rebuild.
            string trackerformatstring = ProfilePlotHelper.KFactorTrackerFormatString(_profile, _displaymode, _kfactoraxisshow);
            if (_kfactorlineseries != null) _kfactorlineseries.TrackerFormatString = trackerformatstring;
            if (_kfactorcalclineseries != null) _kfactorcalclineseries.TrackerFormatString = trackerformatstring;
            if (_kfactorreferencelineseries != null) _kfactorreferencelineseries.TrackerFormatString = trackerformatstring;
        }

        #endregion UpdateAxis

        #region MouseEvents

        /// <summary>
        /// Subscribing requires mouse input to be enabled. Otherwise it always unsubscribes, which
        /// is harmless when the handlers were not attached.
        /// </summary>
        private void MouseEventsActive(object item, bool active)
        {
            // When active is true but mouse input is disabled, this unsubscribes, so a line
            // created while disabled ends up with no handlers.
            if (active && _mouseisenabled)
            {
                // Only line series and line annotations are handled. A null or other item falls
                // through both type checks and nothing happens.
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
                // Removing a handler that was never added has no effect in C#, so this branch is
                // safe to run more than once.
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
        /// Dragging is offered only on Windows, for the K-factor view or area-red mode. Area and
        /// perimeter values are derived and are not edited by hand.
        /// </summary>
        private void UpdateKFactorMouseEvents()
        {
            // Detaching first keeps at most one set of handlers, since adding the same handler
            // twice would run it twice per event.
            MouseEventsActive(_kfactorlineseries, false);

            if (Config.ProgramPlatform == ProgramPlatform.Windows)
            {
                // Area-red mode is draggable in every display mode. Outside it, only the K-factor
                // view is.
                bool @set = false;
                if (_profile.AreaRedMode) @set = true;
                else
                {
                    switch (_displaymode)
                    {
                        case KFactorDisplayModes.KFactor:
                            @set = true; break;
                    }
                }

                if (@set) MouseEventsActive(_kfactorlineseries, true);
            }
        }

        /// <summary>
        /// In Point mode a drag starts only within 10 pixels of the hit point. Any exception is
        /// swallowed, so a bad hit index simply starts no drag. All mode marks the series and
        /// records the start position for incremental shifts.
        /// </summary>
        private void OnMouseDown(object sender, OxyMouseDownEventArgs e)
        {
            //left button
            if (e.ChangedButton == OxyMouseButton.Left)
            {
                // Each left press starts with no marker and no series from a previous drag.
                _mousepointannotation = null;

                _mouselineseries = null;
                // Presses on a discharge line annotation skip this block, and no drag starts from
                // them.
                if (sender is LineSeries)
                {
                    switch (_manualcalibrationmode)
                    {
                        case ProfileManualCalibrationMode.Point:
                            try
                            {
                                // The hit index can fall between two points. Rounding picks the
                                // nearer one, so 2.6 selects point 3.
                                int index = (int)System.Math.Round(e.HitTestResult.Index);
                                // The distance is measured in screen pixels, between the point's
                                // screen position and the cursor.
                                if ((_kfactorlineseries.Transform(_kfactorlineseries.Points[index]) - e.Position).Length <
                                    10)
                                {
                                    _indexofpointtomove = index;
                                }
                                else
                                {
                                    // The event is left unhandled, so the chart's default mouse
                                    // handling still runs.
                                    return;
                                }

                                if (_indexofpointtomove >= 0)
                                {
                                    SelectDischargeItemOfKFactorPoint(_indexofpointtomove);
                                    Plot.PlotView.SetCursorType(CursorType.ZoomHorizontal);
                                }

                                // A double click resets the point to the model value outside
                                // area-red mode. In area-red mode it only selects the item.
                                // Clearing the index stops OnMouseMove and OnMouseUp from treating
                                // it as a drag.
                                if (e.ClickCount == 2)
                                {
                                    if (!_profile.AreaRedMode) KFactorToModelValue(_indexofpointtomove);
                                    _indexofpointtomove = -1;
                                    e.Handled = true;
                                }
                                else
                                {
                                    // The marker starts at the grabbed point, and OnMouseMove
                                    // moves its X along with the drag.
                                    _mousepointannotation = ProfilePlotHelper.NewDischargePointAnnotation();
                                    _mousepointannotation.XAxisKey = "AxisKFactor";
                                    _mousepointannotation.X = _kfactorlineseries.Points[_indexofpointtomove].X;
                                    _mousepointannotation.Y = _kfactorlineseries.Points[_indexofpointtomove].Y;

                                    _plot.Annotations.Add(_mousepointannotation);
                                    _plot.InvalidatePlot(false);
                                    e.Handled = true;
                                }
                            }
                            catch
                            {
                            }

                            // This return also runs after a swallowed exception, so the cleanup at
                            // the end of the method is skipped.
                            return;

                        case ProfileManualCalibrationMode.All:
                            // The diamond markers show which curve is being shifted. OnMouseUp
                            // turns them off again.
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
                    }
                }
            }

            // Reached for other buttons or when no drag starts. It drops any leftover marker.
            _mouselineseries = null;
            if (_mousepointannotation != null)
            {
                _plot.Annotations.Remove(_mousepointannotation);
                _mousepointannotation = null;
            }
        }

        /// <summary>
        /// Point mode moves only the grabbed point, and only horizontally, keeping its Y so its
        /// height still matches a discharge item. All mode shifts every point by the screen delta
        /// since the last event, applied to the K-factor series points, so the dragged series must
        /// be the K-factor series.
        /// </summary>
        private void OnMouseMove(object sender, OxyMouseEventArgs e)
        {
            // A point drag takes priority. Only the X value follows the cursor, converted from
            // screen to data coordinates.
            if (_indexofpointtomove >= 0)
            {
                _plot.PlotView.HideTracker();
                _kfactorlineseries.Points[_indexofpointtomove] = new DataPoint(
                    _kfactorlineseries.InverseTransform(e.Position).X,
                    _kfactorlineseries.Points[_indexofpointtomove].Y);
                if (_mousepointannotation != null) _mousepointannotation.X = _kfactorlineseries.Points[_indexofpointtomove].X;
                _plot.InvalidatePlot(false);
                e.Handled = true;
            }
            else if (_mouselineseries != null && _mouseactive)
            {
                // Starting at data X 0.50 and moving to 0.45 gives a delta of 0.05, and every
                // point moves 0.05 to the left.
                double delta = _mouselineseries.InverseTransform(_mousescreenpoint).X -
                               _mouselineseries.InverseTransform(e.Position).X;
                // Points are read from the K-factor series and written to the dragged series. When
                // these are the same series, each move adds to the shift from the last event.
                for (int i = 0; i < _mouselineseries.Points.Count; i++)
                    _mouselineseries.Points[i] = new DataPoint(_kfactorlineseries.Points[i].X - delta,
                        _kfactorlineseries.Points[i].Y);

                // Storing the new position makes the next delta relative to this event rather than
                // to the press.
                _mousescreenpoint = e.Position;
                _plot.InvalidatePlot(false);
                e.Handled = true;
            }
        }

        /// <summary>
        /// On release a dragged value is written back only when it converts to a non-negative model
        /// value. A negative drag leaves the items unchanged, and the redraw restores the points
        /// from the model.
        /// </summary>
        private void OnMouseUp(object sender, OxyMouseEventArgs e)
        {
            try
            {
                // A point drag is checked before a whole-curve drag, matching OnMouseMove.
                if (_indexofpointtomove >= 0)
                {
                    if (_profile.AreaRedMode)
                    {
                        // The value is tested after conversion back from display units, so only
                        // the model value has to be non-negative.
                        if (ProfilePlotHelper.ConvertBackArea(_kfactorlineseries.Points[_indexofpointtomove].X) >= 0d)
                            AreaRedToMouseValue(_indexofpointtomove);
                    }
                    else
                    {
                        if (ProfilePlotHelper.ConvertBackKFactor(_kfactorlineseries.Points[_indexofpointtomove].X) >= 0d)
                            KFactorToMouseValue(_indexofpointtomove);
                    }

                    // The index is cleared before UpdatePlot so that redraw sees no active drag.
                    _indexofpointtomove = -1;

                    if (_mousepointannotation != null)
                    {
                        _plot.Annotations.Remove(_mousepointannotation);
                        _mousepointannotation = null;
                    }

                    // The redraw rebuilds the points from the items, which also undoes a rejected
                    // drag.
                    UpdatePlot(false);
                    e.Handled = true;
                }
                else if (_mouselineseries != null)
                {
                    // Loading is raised while every point is written back so that UpdatePlot and
                    // UpdateArea skip redrawing per item. It is lowered before the single
                    // UpdatePlot below, which would otherwise do nothing.
                    _profile.Loading = true;
                    if (_profile.AreaRedMode)
                    {
                        // If the series is empty, the minimum stays at double.MaxValue, which
                        // passes the test, and the write loop does nothing.
                        double minareavalue = double.MaxValue;
                        for (int i = 0; i < _mouselineseries.Points.Count; i++)
                        {
                            double areavalue = ProfilePlotHelper.ConvertBackArea(_mouselineseries.Points[i].X);
                            if (minareavalue > areavalue) minareavalue = areavalue;
                        }

                        // The whole shift is accepted or rejected together. One negative value
                        // rejects it.
                        if (minareavalue >= 0d)
                        {
                            for (int i = 0; i < _mouselineseries.Points.Count; i++)
                            {
                                AreaRedToMouseValue(i);
                            }
                        }
                    }
                    else
                    {
                        // A shift of the whole curve is applied only if every shifted point stays
                        // at or above zero. For example, shifted values of 0.8, 0.1 and -0.05
                        // reject the whole move rather than clamping one point.
                        double minkrmvalue = double.MaxValue;
                        for (int i = 0; i < _mouselineseries.Points.Count; i++)
                        {
                            double krmvalue = ProfilePlotHelper.ConvertBackKFactor(_mouselineseries.Points[i].X);
                            if (minkrmvalue > krmvalue) minkrmvalue = krmvalue;
                        }

                        if (minkrmvalue >= 0d)
                        {
                            for (int i = 0; i < _mouselineseries.Points.Count; i++)
                            {
                                KFactorToMouseValue(i);
                            }
                        }
                    }

                    // Lowered before the redraw below, since UpdatePlot does nothing while Loading
                    // is set.
                    _profile.Loading = false;
                    _indexofpointtomove = -1;

                    // Removes the drag markers set in OnMouseDown.
                    _mouselineseries.MarkerType = MarkerType.None;

                    UpdatePlot(false);
                    e.Handled = true;
                }
            }
            finally
            {
                // Runs on every release, even when no drag was active or a write-back throws, so
                // the cursor and drag flag never stay stuck.
                _mouseactive = false;
                Plot.PlotView.SetCursorType(CursorType.Default);
            }
        }

        /// <summary>
        /// Selects by the height of the grabbed point, using _indexofpointtomove instead of the
        /// index argument.
        /// </summary>
        private void SelectDischargeItemOfKFactorPoint(int index)
        {
            // Items are matched by height within tolerance, and the first enabled match becomes
            // the selected item.
            if (index >= 0)
            {
                // If no height matches, the selection stays unchanged.
                double z = ProfilePlotHelper.ConvertBackHeight(_profile, _kfactorlineseries.Points[_indexofpointtomove].Y);
                foreach (DischargeItem item in _profile.DischargeList.ActiveDischargeItems)
                {
                    if (item.IsEnabled && ValueHelper.DoubleEqual(z, item.ZPos))
                    {
                        _profile.DischargeList.SelectedItem = item;
                        return;
                    }
                }
            }
        }
        #endregion MouseEvents
    }
}

/*
 * Keeps an OxyPlot model for one TQ measurement in step with that measurement and with the session
 * settings for display type and edit type. UpdatePlot is the main rebuild path: Reset empties
 * every series and annotation dictionary and the plot, and then mode, axes, calibration range,
 * series, annotations, areas and tracker are applied in a fixed order before the plot is redrawn.
 * The dictionaries hold series and annotations by key, and UpdateTracker looks some of them up by
 * the selected sensor id. ZoomRangeDefine captures the current axis extents into four public range
 * fields. Unzoom either restores that stored range or returns both axes to automatic range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Base;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.Plot;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;
using MvvmCross.ViewModels;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace Commander.Core.Database.Models.Plots.TQ
{
    public partial class TQMeasurementPlotModel : MvxNotifyPropertyChanged
    {
        #region Base

        /// <summary>
        /// Replaced by CreateNewPlot through the Plot setter, so a bound view sees the new model.
        /// </summary>
        private PlotModel _plot = new PlotModel();
        /// <summary>
        /// InitModel replaces both axes with new instances each time it runs, so these initial
        /// objects never reach a plot.
        /// </summary>
        private DateTimeAxis _horizontalaxis = new DateTimeAxis();
        private LinearAxis _verticalaxis = new LinearAxis();

        /// <summary>
        /// Reset clears these together with Plot.Series, so each rebuild starts from empty
        /// dictionaries.
        /// </summary>
        private readonly Dictionary<string, LineSeries> _lineseries = new Dictionary<string, LineSeries>();
        private readonly Dictionary<string, LineSeries> _auxlineseries = new Dictionary<string, LineSeries>();
        private readonly Dictionary<string, AreaSeries> _areaseries = new Dictionary<string, AreaSeries>();
        private readonly Dictionary<string, LineSeries> _backgroundlineseries = new Dictionary<string, LineSeries>();
        private readonly Dictionary<string, LineSeries> _constantrateoffsetlineseries = new Dictionary<string, LineSeries>();

        /// <summary>
        /// Reset sets both to NaN before each rebuild.
        /// </summary>
        private double _minx;
        private double _maxx;

        /// <summary>
        /// Reset clears Plot.Annotations and then re-adds only these two, so they survive every
        /// rebuild.
        /// </summary>
        private LineAnnotation _calcstartannotation = new LineAnnotation();
        private LineAnnotation _calcendannotation = new LineAnnotation();
        /// <summary>
        /// CreateNewPlot sets this to null so that no point from the previous model carries over.
        /// </summary>
        private PointAnnotation _valuepointannotation;
        private SortedDictionary<int, PointAnnotation> _valuepointannotations = new SortedDictionary<int, PointAnnotation>();

        /// <summary>
        /// UpdateTracker looks up the base-value and constant-rate-offset entries by
        /// _selectedsensorid.
        /// </summary>
        private readonly Dictionary<string, LineAnnotation> _basevalueannotation = new Dictionary<string, LineAnnotation>();
        private readonly Dictionary<string, PointAnnotation> _basepointstartannotation = new Dictionary<string, PointAnnotation>();
        private readonly Dictionary<string, PointAnnotation> _basepointendannotation = new Dictionary<string, PointAnnotation>();
        private readonly Dictionary<string, LineAnnotation> _constantrateoffsetannotation = new Dictionary<string, LineAnnotation>();

        /// <summary>
        /// Reset does not re-add these, so UpdateTracker decides for each edit type whether each
        /// one is on the plot.
        /// </summary>
        private TextAnnotation _lefttextannotation = new TextAnnotation();
        private TextAnnotation _righttextannotation = new TextAnnotation();

        private OxyPlot.Series.LineSeries _mouselineseries;
        private OxyPlot.Annotations.LineAnnotation _mouselineannotation;
        private OxyPlot.Annotations.PointAnnotation _mousepointannotation;
        private int _mouseindex = -1;
        private DataPoint _mousefirstpoint = DataPoint.Undefined;
        private DataPoint _mouselastpoint = DataPoint.Undefined;

        private bool _startpoint = true;
        private bool _trackerisenabled = true;

        /// <summary>
        /// The setter raises the change even when the same instance is assigned again.
        /// </summary>
        public PlotModel Plot
        {
            get { return _plot; }
            set
            {
                _plot = value;
                RaisePropertyChanged(() => Plot);
            }
        }

        private CursorType _cursortype;

        /// <summary>
        /// Write-only. The view is told only on a real change, and with no view attached only the
        /// field is updated.
        /// </summary>
        private CursorType CursorType
        {
            set
            {
                if (_cursortype != value)
                {
                    _cursortype = value;
                    Plot.PlotView?.SetCursorType(_cursortype);
                }
            }
        }

        public bool TrackerIsEnabled
        {
            get { return _trackerisenabled; }
            set
            {
                if (_trackerisenabled != value)
                {
                    _trackerisenabled = value;
                    RaisePropertyChanged(() => TrackerIsEnabled);
                }
            }
        }

        private bool _istouch;
        public bool IsTouch
        {
            get { return _istouch; }
            set
            {
                if (_istouch != value)
                {
                    _istouch = value;
                    RaisePropertyChanged(() => IsTouch);
                }
            }
        }

        /// <summary>
        /// NaN means no range has been defined. ZoomRangeDefine fills all four values at once or
        /// clears all four.
        /// </summary>
        public double TimeAxisMinimum = double.NaN;
        public double TimeAxisMaximum = double.NaN;
        public double ValueAxisMinimum = double.NaN;
        public double ValueAxisMaximum = double.NaN;

        private bool _iszoomed;
        public bool IsZoomed
        {
            get { return _iszoomed; }
            set
            {
                if (_iszoomed != value)
                {
                    _iszoomed = value;
                    RaisePropertyChanged(() => IsZoomed);
                }
            }
        }
        private bool _isfullunzoom = true;
        public bool IsFullUnzoom
        {
            get { return _isfullunzoom; }
            set
            {
                if (_isfullunzoom != value)
                {
                    _isfullunzoom = value;
                    RaisePropertyChanged(() => IsFullUnzoom);
                }
            }
        }
        /// <summary>
        /// True only when all four range fields are numbers. For example, a defined time range with
        /// ValueAxisMaximum still NaN gives false.
        /// </summary>
        public bool HasRangeZoom
        {
            get
            {
                if(double.IsNaN(ValueAxisMinimum) || double.IsNaN(ValueAxisMaximum) || double.IsNaN(TimeAxisMinimum) || double.IsNaN(TimeAxisMaximum))
                {
                    return false;
                }
                return true;
            }
        }

        private string _selectedsensorid = "";
        /// <summary>
        /// Assigning here changes neither the plot nor the tracker. SelectSensor does both.
        /// </summary>
        public string SelectedSensorId
        {
            get { return _selectedsensorid; }
            set
            {
                _selectedsensorid = value;
            }
        }

        /// <summary>
        /// The tracker is updated before the annotations because it adds or removes the text
        /// annotations based on the newly selected sensor. InvalidatePlot(true) then redraws with
        /// updated data.
        /// </summary>
        public void SelectSensor(string sensorid)
        {
            if (_selectedsensorid != sensorid)
            {
                _selectedsensorid = sensorid;
                UpdateSelection();
                UpdateTracker();
                UpdateAnnotations(true);
                Plot.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Starts from the config value at construction. A change rebuilds the whole plot.
        /// </summary>
        private bool _showrange = ConfigObject.Instance.MeasurementCalibrationRange;
        public bool ShowRange
        {
            get { return _showrange; }
            set
            {
                if (_showrange != value)
                {
                    _showrange = value;
                    UpdatePlot();
                }
            }
        }

        private TQMeasurementModes _tqmeasurementmode;

        /// <summary>
        /// A change re-applies the axes. UpdatePlot calls UpdateAxes again right after setting
        /// this, so the axes are refreshed even when the mode is unchanged.
        /// </summary>
        private TQMeasurementModes TQMeasurementMode
        {
            get { return _tqmeasurementmode; }
            set
            {
                if (_tqmeasurementmode != value)
                {
                    _tqmeasurementmode = value;
                    UpdateAxes();
                }
            }
        }

        #endregion

        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;
        private readonly ConfigSession ConfigSession = ConfigSession.Instance;

        private readonly TQMeasurementObject _measurement;

        /// <summary>
        /// The measurement may be null. The model and axes are still built, but UpdatePlot then
        /// draws nothing.
        /// </summary>
        public TQMeasurementPlotModel(TQMeasurementObject measurement)
        {
            _measurement = measurement;
            InitModel();
        }

        /// <summary>
        /// This builds a new PlotModel and re-attaches the axes, event handlers and annotations to
        /// it. Plot is assigned through its setter, so a bound view is told about the new model.
        /// </summary>
        public void CreateNewPlot()
        {
            // The old model is dropped. InitModel attaches new axes, handlers and annotations to
            // the new one.
            Plot = new PlotModel();
            InitModel();
            // These replace the annotations that InitModel has just added to the plot.
            // UpdatePlot's Reset then puts the new calculation annotations on the plot, and
            // UpdateTracker adds the new text annotations when the edit type needs them.
            _calcstartannotation = TQPlotHelper.CalculationAnnotation(true);
            _calcendannotation = TQPlotHelper.CalculationAnnotation(false);
            _valuepointannotation = null;
            _lefttextannotation = TQPlotHelper.TextAnnotation();
            _righttextannotation = TQPlotHelper.TextAnnotation();
            UpdateModel();
            UpdatePlot();
        }

        /// <summary>
        /// Full unzoom: both axes go back to automatic range, and any stored range is ignored.
        /// </summary>
        public void Unzoom()
        {
            Unzoom(true, false);
        }

        /// <summary>
        /// Restores the stored range on the time axis, and on the value axis as well when bothaxes
        /// is true. Without a stored range it behaves like a full unzoom.
        /// </summary>
        public void Unzoom(bool bothaxes)
        {
            Unzoom(false, bothaxes);
        }

        /// <summary>
        /// NaN limits let OxyPlot fit each axis to its data. ResetAllAxes then discards any pan or
        /// zoom the user applied on top.
        /// </summary>
        private void Unzoom(bool fullunzoom, bool bothaxes)
        {
            if (fullunzoom)
            {
                _horizontalaxis.Minimum = double.NaN;
                _horizontalaxis.Maximum = double.NaN;
                _verticalaxis.Minimum = double.NaN;
                _verticalaxis.Maximum = double.NaN;
            }
            else 
            {
                if (HasRangeZoom)
                {
                    _horizontalaxis.Minimum = TimeAxisMinimum;
                    _horizontalaxis.Maximum = TimeAxisMaximum;
                    if (bothaxes)
                    {
                        _verticalaxis.Minimum = ValueAxisMinimum;
                        _verticalaxis.Maximum = ValueAxisMaximum;
                    }
                    else
                    {
                        _verticalaxis.Minimum = double.NaN;
                        _verticalaxis.Maximum = double.NaN;
                    }
                }
                else
                {
                    // Without a stored range, the request falls back to a full unzoom, and
                    // IsFullUnzoom reports that below.
                    fullunzoom = true;
                    _horizontalaxis.Minimum = double.NaN;
                    _horizontalaxis.Maximum = double.NaN;
                    _verticalaxis.Minimum = double.NaN;
                    _verticalaxis.Maximum = double.NaN;
                }
            }
            Plot.ResetAllAxes();
            Plot.InvalidatePlot(true);
            IsFullUnzoom = fullunzoom;
            // HasRangeZoom is computed, so the change is announced here by hand.
            RaisePropertyChanged(() => HasRangeZoom);
        }

        /// <summary>
        /// Acts as a toggle. When fully unzoomed with a stored range, the range is cleared.
        /// Otherwise the currently visible extents are stored. For example, after zooming the time
        /// axis to [0.40, 0.45] days, calling this stores 0.40 and 0.45, and Unzoom(false) later
        /// returns to them.
        /// </summary>
        public void ZoomRangeDefine()
        {
            if(IsFullUnzoom && HasRangeZoom)
            {
                TimeAxisMinimum = double.NaN;
                TimeAxisMaximum = double.NaN;
                ValueAxisMinimum = double.NaN;
                ValueAxisMaximum = double.NaN;
            }
            else
            {
                TimeAxisMinimum = _horizontalaxis.ActualMinimum;
                TimeAxisMaximum = _horizontalaxis.ActualMaximum;
                ValueAxisMinimum = _verticalaxis.ActualMinimum;
                ValueAxisMaximum = _verticalaxis.ActualMaximum;
            }
        }

        #region Model

        /// <summary>
        /// Must run on a fresh PlotModel, because it adds axes, handlers and annotations without
        /// checking for existing ones.
        /// </summary>
        private void InitModel()
        {
            Plot.Title = "";
            Plot.IsLegendVisible = false;
            Plot.MouseDown += OnMouseDoubleClick;
            // MinimumRange on a DateTimeAxis is in days, so 10.0 / 60 / 60 / 24 (about 0.000116)
            // keeps zoom from showing less than 10 seconds.
            _horizontalaxis = new DateTimeAxis()
            {
                Title = "",
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.None,
                MinimumRange = 10.0 / 60.0 / 60.0 / 24.0,
            };
            // The same handlers serve both axes.
            _horizontalaxis.AxisChanged += OnAxisChanged;
            _horizontalaxis.TransformChanged += OnAxisTransformChanged;
            Plot.Axes.Add(_horizontalaxis);
            // MinimumRange 1.0 keeps the value axis from being zoomed to less than one unit.
            _verticalaxis = new LinearAxis()
            {
                Title = "",
                Position = AxisPosition.Left,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.None,
                MinimumRange = 1.0f,
            };
            _verticalaxis.AxisChanged += OnAxisChanged;
            _verticalaxis.TransformChanged += OnAxisTransformChanged;
            Plot.Axes.Add(_verticalaxis);
            _calcstartannotation = TQPlotHelper.CalculationAnnotation(true);
            Plot.Annotations.Add(_calcstartannotation);
            _calcendannotation = TQPlotHelper.CalculationAnnotation(false);
            Plot.Annotations.Add(_calcendannotation);
            _lefttextannotation = TQPlotHelper.TextAnnotation();
            Plot.Annotations.Add(_lefttextannotation);
            _righttextannotation = TQPlotHelper.TextAnnotation();
            Plot.Annotations.Add(_righttextannotation);
            UpdateModel();
            // false redraws without asking the series to reload their data.
            Plot.InvalidatePlot(false);
        }

        private void UpdateModel()
        {
            // The title is kept two points larger than the axis and text fonts, all taken from
            // Config.FontSize.
            Plot.TitleFontSize = Config.FontSize + 2;
            _horizontalaxis.FontSize = Config.FontSize;
            _verticalaxis.FontSize = Config.FontSize;
            _lefttextannotation.FontSize = Config.FontSize;
            _righttextannotation.FontSize = Config.FontSize;
        }

        #endregion

        /// <summary>
        /// Clears every series and annotation, and restores only the two calculation annotations.
        /// The text annotations are left to UpdateTracker.
        /// </summary>
        private void Reset()
        {
            _lineseries.Clear();
            _auxlineseries.Clear();
            _areaseries.Clear();
            _backgroundlineseries.Clear();
            _constantrateoffsetlineseries.Clear();
            Plot.Series.Clear();
            _basevalueannotation.Clear();
            _basepointstartannotation.Clear();
            _basepointendannotation.Clear();
            _constantrateoffsetannotation.Clear();
            Plot.Annotations.Clear();
            Plot.Annotations.Add(_calcstartannotation);
            Plot.Annotations.Add(_calcendannotation);
            Plot.ResetAllAxes();
            _minx = double.NaN;
            _maxx = double.NaN;
            // Concentration and Discharge get a dashed extra gridline at 0. Every other display
            // type has its extra gridlines cleared.
            switch (ConfigSession.TQMeasurementDisplayType)
            {
                case TQMeasurementDisplayTypes.Concentration:
                case TQMeasurementDisplayTypes.Discharge:
                    _verticalaxis.ExtraGridlines = new[] { 0.0 };
                    _verticalaxis.ExtraGridlineStyle = LineStyle.Dash;
                    break;
                default:
                    _verticalaxis.ExtraGridlines = new double[0];
                    break;
            }
            // Re-applies the font sizes after the clear.
            UpdateModel();
        }

        /// <summary>
        /// Order matters. Reset must come first because it empties the dictionaries that the later
        /// steps fill. UpdateTracker runs after the annotations and series exist because it checks
        /// them by sensor id.
        /// </summary>
        public void UpdatePlot()
        {
            Reset();
            if (_measurement != null)
            {
                TQMeasurementMode = _measurement.MeasurementSetup.TQMeasurementMode;
                UpdateDisplayType();
                UpdateAxes();
                switch (ConfigSession.TQMeasurementDisplayType)
                {
                    case TQMeasurementDisplayTypes.Temperature:
                    case TQMeasurementDisplayTypes.Conductivity:
                        // The calibration range is drawn only for Temperature and Conductivity,
                        // only when ShowRange is on, only when the calibration has points, and
                        // only when the calibration is not being edited.
                        if (_showrange && _measurement.MeasurementSetup.CalibrationSetup.HasPoints &&
                            !_measurement.MeasurementSetup.CalibrationSetup.IsEdit)
                        {
                            UpdateCalibrationRange();
                        }
                        break;
                }
                AddLineSeries();
                UpdateAnnotations(true);
                UpdateAreas();
                UpdateTracker();
                InvalidatePlot();
            }
        }

        /// <summary>
        /// Every edit type disables the tracker, and only the default case enables it. The text
        /// annotations follow the edit type: left for CalculationStart, right for CalculationEnd,
        /// and both for base-value edits when the selected sensor has a base-value annotation. Each
        /// Contains check keeps an annotation from being added twice.
        /// </summary>
        public void UpdateTracker()
        {
            switch (ConfigSession.TQMeasurementEditType)
            {
                case TQMeasurementEditTypes.CalculationStart:
                    TrackerIsEnabled = false;
                    if (!Plot.Annotations.Contains(_lefttextannotation))
                    {
                        Plot.Annotations.Add(_lefttextannotation);
                    }
                    if (Plot.Annotations.Contains(_righttextannotation))
                    {
                        Plot.Annotations.Remove(_righttextannotation);
                    }
                    UpdateAnnotations(true);
                    break;
                case TQMeasurementEditTypes.CalculationEnd:
                    TrackerIsEnabled = false;
                    if (Plot.Annotations.Contains(_lefttextannotation))
                    {
                        Plot.Annotations.Remove(_lefttextannotation);
                    }
                    if (!Plot.Annotations.Contains(_righttextannotation))
                    {
                        Plot.Annotations.Add(_righttextannotation);
                    }
                    UpdateAnnotations(true);
                    break;
                case TQMeasurementEditTypes.BaseValueShift:
                case TQMeasurementEditTypes.BaseValueSlope:
                    TrackerIsEnabled = false;
                    if (_basevalueannotation.ContainsKey(_selectedsensorid))
                    {
                        if (!Plot.Annotations.Contains(_lefttextannotation))
                        {
                            Plot.Annotations.Add(_lefttextannotation);
                        }
                        if (!Plot.Annotations.Contains(_righttextannotation))
                        {
                            Plot.Annotations.Add(_righttextannotation);
                        }
                    }
                    else
                    {
                        if (Plot.Annotations.Contains(_lefttextannotation))
                        {
                            Plot.Annotations.Remove(_lefttextannotation);
                        }
                        if (Plot.Annotations.Contains(_righttextannotation))
                        {
                            Plot.Annotations.Remove(_righttextannotation);
                        }
                    }
                    UpdateAnnotations(true);
                    break;
                // Value-point and background edits remove both text annotations and skip
                // UpdateAnnotations.
                case TQMeasurementEditTypes.ValuePoint:
                case TQMeasurementEditTypes.ValueTriangle:
                case TQMeasurementEditTypes.ValueRemovePoint:
                    TrackerIsEnabled = false;
                    if (Plot.Annotations.Contains(_lefttextannotation))
                    {
                        Plot.Annotations.Remove(_lefttextannotation);
                    }
                    if (Plot.Annotations.Contains(_righttextannotation))
                    {
                        Plot.Annotations.Remove(_righttextannotation);
                    }
                    break;
                case TQMeasurementEditTypes.BackgroundTimeShift:
                case TQMeasurementEditTypes.BackgroundValueOffset:
                    TrackerIsEnabled = false;
                    if (Plot.Annotations.Contains(_lefttextannotation))
                    {
                        Plot.Annotations.Remove(_lefttextannotation);
                    }
                    if (Plot.Annotations.Contains(_righttextannotation))
                    {
                        Plot.Annotations.Remove(_righttextannotation);
                    }
                    break;
                // The left text appears when the selected sensor has either an offset series or an
                // offset annotation. The right text is always removed in this mode.
                case TQMeasurementEditTypes.ConstantRateOffset:
                    TrackerIsEnabled = false;
                    if(_constantrateoffsetlineseries.ContainsKey(_selectedsensorid))
                    {
                        if(!Plot.Annotations.Contains(_lefttextannotation))
                        {
                            Plot.Annotations.Add(_lefttextannotation);
                        }
                    }
                    else if(_constantrateoffsetannotation.ContainsKey(_selectedsensorid))
                    {
                        if(!Plot.Annotations.Contains(_lefttextannotation))
                        {
                            Plot.Annotations.Add(_lefttextannotation);
                        }
                    }
                    if(Plot.Annotations.Contains(_righttextannotation))
                    {
                        Plot.Annotations.Remove(_righttextannotation);
                    }
                    UpdateAnnotations(true);
                    break;
                default:
                    TrackerIsEnabled = true;
                    if (Plot.Annotations.Contains(_lefttextannotation))
                    {
                        Plot.Annotations.Remove(_lefttextannotation);
                    }
                    if (Plot.Annotations.Contains(_righttextannotation))
                    {
                        Plot.Annotations.Remove(_righttextannotation);
                    }
                    break;
            }
        }
    }
}

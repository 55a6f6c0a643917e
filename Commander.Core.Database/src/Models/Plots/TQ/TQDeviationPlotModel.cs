/*
 * Builds and maintains an OxyPlot chart of deviation against concentration for TQ sensor
 * calibrations. Each UpdatePlot call first clears everything through Reset. It then copies the
 * measurement and injection modes, whose setters relabel the axes through UpdateAxes, and lets
 * AddLineSeries add two series per sensor. UpdateSelection then reorders those series and thickens
 * the line of the sensor chosen with SelectSensor. Axis change events keep IsZoomed current, and
 * Unzoom returns the axes to their automatic ranges.
 */
#region USING_DIRECTIVES

using System.Collections.Generic;
using MvvmCross.ViewModels;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Plot;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.Plot;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;

#endregion

namespace Commander.Core.Database.Models.Plots.TQ
{
    public class TQDeviationPlotModel : MvxNotifyPropertyChanged
    {
        #region VARIABLES

        /// <summary>
        /// Axes and their AxisChanged handlers are attached to the instance created here during
        /// InitModel, so a model assigned later through the setter does not receive them.
        /// </summary>
        private PlotModel _plot = new PlotModel();

        /// <summary>
        /// Written only by OnAxisChanged through the IsZoomed property.
        /// </summary>
        private bool _iszoomed;

        /// <summary>
        /// The initializer instances are replaced in InitModel before anything is added to the
        /// plot. AddLineSeries reads the Unit of both axes, so UpdateAxes must set those units
        /// before any series are built.
        /// </summary>
        internal LinearAxis _horizontalaxis = new LinearAxis();
        internal LinearAxis _verticalaxis = new LinearAxis();

        /// <summary>
        /// Keyed by sensor ID. Add throws on a duplicate key, so the same sensor ID appearing twice
        /// between two Reset calls raises an exception.
        /// </summary>
        private readonly Dictionary<string, LineSeries> _lineseries = new Dictionary<string, LineSeries>();
        /// <summary>
        /// Keys carry a "NUP" suffix on the sensor ID. UpdateSelection never looks a key up in this
        /// map, so the suffix does not affect selection.
        /// </summary>
        private readonly Dictionary<string, LineSeries> _pointsseries = new Dictionary<string, LineSeries>();
        
        /// <summary>
        /// An empty ID selects nothing unless a sensor really has that ID.
        /// </summary>
        private string _selectedsensorid = "";
        private TQMeasurementModes _tqmeasurementmode;
        private TQInjectionModes _injectionmode;

        /// <summary>
        /// Starts from the global config and is overwritten by every UpdatePlot call that receives
        /// a non-null argument.
        /// </summary>
        private bool _usedpoints = ConfigObject.Instance.CalibrationCalculationUsedPoints;

        #endregion
        #region PROPERTIES

        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;

        public PlotModel Plot
        {
            get { return _plot; }
            set
            {
                _plot = value;
                RaisePropertyChanged(() => Plot);
            }
        }

        public bool IsZoomed
        {
            get { return _iszoomed; }
            set
            {
                // Axis events fire repeatedly while the user drags or scrolls, and this comparison
                // keeps them from raising a notification each time.
                if (_iszoomed != value)
                {
                    _iszoomed = value;
                    RaisePropertyChanged(() => IsZoomed);
                }
            }
        }

        /// <summary>
        /// Axis titles and units are recomputed only when the value actually changes. Reset moves
        /// the mode to None first, so a new setup with a different mode always triggers UpdateAxes.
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

        private TQInjectionModes InjectionMode
        {
            get { return _injectionmode; }
            set
            {
                if (_injectionmode != value)
                {
                    _injectionmode = value;
                    UpdateAxes();
                }
            }
        }

        #endregion

        #region METHODS

        /* Constructor *****************************************************************/
        public TQDeviationPlotModel()
        {
            InitModel();
        }

        /* public SelectSensor *********************************************************/
        public void SelectSensor(string sensorid)
        {
            // Selecting the already selected sensor again skips the restyle and the redraw.
            if (_selectedsensorid != sensorid)
            {
                _selectedsensorid = sensorid;
                UpdateSelection();
                // Passing true makes OxyPlot refresh its data, which is needed after series order
                // and thickness change.
                Plot.InvalidatePlot(true);
            }
        }

        /* public Unzoom ***************************************************************/
        public void Unzoom()
        {
            // A reset is not a zoom, so OnAxisChanged clears IsZoomed for any change it raises.
            Plot.ResetAllAxes();
            Plot.InvalidatePlot(true);
        }

        /* private InitModel ***********************************************************/
        private void InitModel()
        {
            Plot.IsLegendVisible = false;

            // AbsoluteMinimum stops panning or zooming below -1, and MinimumRange keeps the
            // visible span at one unit or more. IntervalLength sets the approximate spacing
            // between major ticks.
            _horizontalaxis = new LinearAxis()
            {
                Title = "",
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.None,
                MinimumRange = 1,
                IntervalLength = 100,
                AbsoluteMinimum = -1
            };
            // Each zoom or pan on this axis updates IsZoomed through OnAxisChanged.
            _horizontalaxis.AxisChanged += OnAxisChanged;
            Plot.Axes.Add(_horizontalaxis);
            
            // The extra gridline draws a solid line at zero deviation as a reference.
            _verticalaxis = new LinearAxis()
            {
                Title = "",
                Position = AxisPosition.Left,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.None,
                ExtraGridlines = new[] { 0.0 },
                ExtraGridlineStyle = LineStyle.Solid,
                MinimumRange = 1
            };
            _verticalaxis.AxisChanged += OnAxisChanged;
            Plot.Axes.Add(_verticalaxis);

            UpdateModel();
            // False is enough here because no series exist yet, so there is no data to refresh.
            Plot.InvalidatePlot(false);
        }

        /* private UpdateModel *********************************************************/
        private void UpdateModel()
        {
            // Reapplied on every Reset, so a changed config font size takes effect on the next
            // update.
            _horizontalaxis.FontSize = Config.FontSize;
            _verticalaxis.FontSize = Config.FontSize;
        }

        /* private Reset ***************************************************************/
        private void Reset()
        {
            // These assignments run UpdateAxes whenever the old modes differed, putting the titles
            // and empty units back before the new modes arrive.
            TQMeasurementMode = TQMeasurementModes.None;
            InjectionMode = TQInjectionModes.SlugInjection;

            _lineseries.Clear();
            _pointsseries.Clear();
            // The dictionaries and Plot.Series must be cleared together, or stale series would
            // stay visible and the keys would collide on the next Add.
            Plot.Series.Clear();
            // Discards any zoom left over from the previous data.
            Plot.ResetAllAxes();
            UpdateModel();
        }

        /* public UpdatePlot ***********************************************************/
        public void UpdatePlot(TQCalibrationSetupObject calibrationsetup)
        {
            // When a non-null setup has Loading set, the whole call is skipped and the current
            // plot stays unchanged. A null setup runs Reset only, with no InvalidatePlot call.
            if (calibrationsetup == null || !calibrationsetup.Loading)
            {
                Reset();

                if (calibrationsetup != null)
                {
                    // The modes must be set before AddLineSeries, because the series formats,
                    // conversions and axis units all depend on them.
                    TQMeasurementMode = calibrationsetup.TQMeasurementMode;
                    InjectionMode = calibrationsetup.InjectionMode;
                    _usedpoints = calibrationsetup.CalibrationParam.CalculationUsedPoints;

                    AddLineSeries(calibrationsetup);
                    UpdateSelection();
                    Plot.InvalidatePlot(true);
                }
            }
        }

        /* public UpdatePlot ***********************************************************/
        public void UpdatePlot(TQSensorCalibrationObject sensorcalibration)
        {
            // Unlike the setup overload, this one does not check any loading state.
            Reset();

            if (sensorcalibration != null)
            {
                TQMeasurementMode = sensorcalibration.TQMeasurementMode;
                InjectionMode = sensorcalibration.InjectionMode;
                _usedpoints = sensorcalibration.CalibrationParam.CalculationUsedPoints;

                // Index 0 always gives the single sensor the first colour slot.
                AddLineSeries(sensorcalibration, 0);
                UpdateSelection();
                Plot.InvalidatePlot(true);
            }
        }

        /* private UpdateSelection *****************************************************/
        private void UpdateSelection()
        {
            if (_lineseries.Count > 0)
            {
                PlotHelpers.BringToFront(Plot, _lineseries);
                PlotHelpers.SendToBack(Plot, _pointsseries);
            }

            // Every line goes back to the base thickness first, so a previously selected sensor
            // loses its emphasis.
            foreach (KeyValuePair<string, LineSeries> kvp in _lineseries)
                kvp.Value.StrokeThickness = Config.PlotLineThickness;

            // With a configured thickness of 2, the selected line is drawn at 3. An ID that
            // matches no series leaves every line at the base thickness.
            if (_lineseries.ContainsKey(_selectedsensorid))
            {
                _lineseries[_selectedsensorid].StrokeThickness = Config.PlotLineThickness + 1;
                PlotHelpers.BringToFront(Plot, _lineseries[_selectedsensorid]);
            }
        }

        /* public AddLineSeries ********************************************************/
        public void AddLineSeries(TQCalibrationSetupObject calibrationsetup)
        {
            // The index also advances for inactive sensors, so each sensor's colour follows its
            // position in the list. With sensors A (active), B (inactive) and C (active), A gets 0
            // and C gets 2.
            var colorindex = 0;
            foreach (TQSensorCalibrationObject sc in calibrationsetup.SensorCalibrations)
            {
                if (sc.IsActive)
                    AddLineSeries(sc, colorindex);

                colorindex++;
            }
        }

        /* public AddLineSeries ********************************************************/
        public void AddLineSeries(TQSensorCalibrationObject sensorcalibration, int index)
        {
            var lineseries = TQPlotHelper.CalibrationSeries(index,
                                                             TQPlotHelper.FormatConcentration(TQMeasurementMode), TQPlotHelper.FormatValue(TQMeasurementMode),
                                                             _horizontalaxis.Unit, _verticalaxis.Unit,
                                                             sensorcalibration.CoefficientIsEdit, sensorcalibration.IsBackground);
          
            lineseries.Title = sensorcalibration.Sensor.Label;
            
            // The loop bound comes from Volumes, but UsedValues, Concentrations and Deviations are
            // indexed with the same i, so each must be at least as long as Volumes. A non-NaN
            // UsedValues entry only decides membership here; the plotted point is the converted
            // concentration paired with the converted deviation.
            for (var i = 0; i < sensorcalibration.Volumes.Count; i++)
            {
                if (!double.IsNaN(sensorcalibration.UsedValues[i]))
                {
                    var datapoint = new DataPoint(TQPlotHelper.ConvertConcentration(sensorcalibration.Concentrations[i], TQMeasurementMode),
                        TQPlotHelper.ConvertValue(sensorcalibration.Deviations[i], TQMeasurementMode));
                    lineseries.Points.Add(datapoint);
                }
            }

            // Inserting at position 0 puts each new series at the front of the collection, ahead
            // of every series added earlier.
            Plot.Series.Insert(0, lineseries);
            _lineseries.Add(sensorcalibration.Sensor.SensorID, lineseries);

            var pointsseries = TQPlotHelper.CalibrationSeries(index,
                                                              TQPlotHelper.FormatConcentration(TQMeasurementMode), TQPlotHelper.FormatValue(TQMeasurementMode),
                                                              _horizontalaxis.Unit, _verticalaxis.Unit,
                                                              sensorcalibration.CoefficientIsEdit, sensorcalibration.IsBackground, true);
            
            pointsseries.Title = sensorcalibration.Sensor.Label;
            
            // This loop is the exact complement of the first one. Indexes whose UsedValues entry
            // is NaN go into the points series, so every index lands in exactly one of the two
            // series.
            for (var i = 0; i < sensorcalibration.Volumes.Count; i++)
            {
                if (double.IsNaN(sensorcalibration.UsedValues[i]))
                {
                    var datapoint = new DataPoint(TQPlotHelper.ConvertConcentration(sensorcalibration.Concentrations[i], TQMeasurementMode),
                        TQPlotHelper.ConvertValue(sensorcalibration.Deviations[i], TQMeasurementMode));
                    pointsseries.Points.Add(datapoint);
                }
            }

            Plot.Series.Insert(0, pointsseries);
            _pointsseries.Add(sensorcalibration.Sensor.SensorID + "NUP", pointsseries);
        }

        /* private UpdateAxes **********************************************************/
        private void UpdateAxes()
        {
            // Only Conductivity and Fluorescence get concrete units; any other mode leaves both
            // units empty.
            switch (TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    _horizontalaxis.Title = LngMng.GetString("ParamConcentration");
                    _horizontalaxis.Unit = UnitTQConcentrationConductivityList.Instance.Unit;
                    _verticalaxis.Title = LngMng.GetString("ParamDeviation");
                    _verticalaxis.Unit = UnitConductivityList.Instance.Unit;
                    break;
                case TQMeasurementModes.Fluorescence:
                    _horizontalaxis.Title = LngMng.GetString("ParamConcentration");
                    _horizontalaxis.Unit = UnitTQConcentrationFluorescenceList.Instance.Unit;
                    _verticalaxis.Title = LngMng.GetString("ParamDeviation");
                    _verticalaxis.Unit = UnitVoltageList.Instance.Unit;
                    break;
                default:
                    _horizontalaxis.Title = LngMng.GetString("ParamConcentration");
                    _horizontalaxis.Unit = "";
                    _verticalaxis.Title = LngMng.GetString("ParamDeviation");
                    _verticalaxis.Unit = "";
                    break;
            }

            // Constant-rate injection overrides the horizontal unit, whatever the measurement
            // mode, with a ratio built from the localized volume unit over itself.
            if (InjectionMode == TQInjectionModes.ConstantRate)
            {
                _horizontalaxis.Unit = $"{LngMng.GetString("UnitVolume_l")}/{LngMng.GetString("UnitVolume_l")}";
            }

            // Constant-rate data allows zooming down to a span of 0.1 on the horizontal axis,
            // while all other modes keep the span at 1 or more.
            switch (InjectionMode)
            {
                case TQInjectionModes.ConstantRate:
                    _horizontalaxis.MinimumRange = 0.1;
                    break;
                case TQInjectionModes.SlugInjection:
                default:
                    _horizontalaxis.MinimumRange = 1;
                    break;
            }
        }

        /* private OnAxisChanged *******************************************************/
        private void OnAxisChanged(object sender, AxisChangedEventArgs e)
        {
            // Only a zoom sets the flag; a pan or a reset clears it.
            if (e.ChangeType == AxisChangeTypes.Zoom)
            {
                IsZoomed = true;
                return;
            }

            IsZoomed = false;
        }

        #endregion
    }
}

/*
 * Draws calibration data as an OxyPlot chart, with concentration on the horizontal axis against
 * measured value on the vertical. Each active sensor gets a line of its used points, a separate
 * series for points not used and, depending on settings, a regression or coefficient line. A call
 * to either UpdatePlot overload first resets the chart and sets the mode properties, which relabel
 * the axes. It then adds series keyed by sensor ID into three dictionaries and restyles them
 * through UpdateSelection, so the selected sensor is drawn thicker and on top. For a whole setup,
 * the span of the sensors' measurement ranges can also be shown as lines and a band, and axis
 * events keep IsZoomed current for Unzoom.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Base.Helpers.Plot;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Converters.TQ;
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
    /// <summary>
    /// Exposes Plot and IsZoomed as change-notifying properties for binding; ShowRange redraws
    /// directly rather than notifying.
    /// </summary>
    public class TQCalibrationPlotModel : MvxNotifyPropertyChanged
    {
        #region Private Variables

        /// <summary>
        /// Created once; InitModel adds the two axes to this instance, and later rebuilds only
        /// clear and refill its series and annotations.
        /// </summary>
        private PlotModel _plot = new PlotModel();
        private LinearAxis _horizontalaxis = new LinearAxis();
        private LinearAxis _verticalaxis = new LinearAxis();

        /// <summary>
        /// The three dictionaries mirror the series held in Plot.Series and are keyed by sensor ID
        /// (the points dictionary adds a "NUP" suffix); Dictionary.Add throws on a duplicate key,
        /// so Reset must clear them before every rebuild.
        /// </summary>
        private readonly Dictionary<string, LineSeries> _lineseries = new Dictionary<string, LineSeries>();
        private readonly Dictionary<string, LineSeries> _pointsseries = new Dictionary<string, LineSeries>();
        private readonly Dictionary<string, LineSeries> _regressionseries = new Dictionary<string, LineSeries>();
        /// <summary>
        /// Replaced on each Reset; UpdateValueRange adds one point at x = 0 for each range bound
        /// that exists.
        /// </summary>
        private LineSeries _calibrationvaluerangeseries = new LineSeries();
        
        private string _selectedsensorid = "";
        /// <summary>
        /// NaN means no active, non-edited sensor contributed a bound; once UpdatePlot has
        /// aggregated them, both hold values already converted to the plot's value units.
        /// </summary>
        private double _valuerangeminimum = double.NaN;
        private double _valuerangemaximum = double.NaN;

        private bool _iszoomed;
        private bool _showrange = ConfigObject.Instance.CalibrationMeasurementRange;
        /// <summary>
        /// Starts from the configuration but is overwritten from the calibration parameters on
        /// every UpdatePlot, and is set false when no range bound was found.
        /// </summary>
        private bool _usedpoints = ConfigObject.Instance.CalibrationCalculationUsedPoints;

        /// <summary>
        /// Last setup drawn by UpdatePlot; ShowRange redraws it and UpdateSelection looks up edited
        /// coefficients in it; the single-sensor UpdatePlot leaves it unchanged.
        /// </summary>
        private TQCalibrationSetupObject _calibrationsetup;
        private TQMeasurementModes _tqmeasurementmode;
        private TQInjectionModes _injectionmode;

        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;

        #endregion
        
        public PlotModel Plot
        {
            get => _plot;
            set
            {
                _plot = value;
                RaisePropertyChanged(() => Plot);
            }
        }

        public bool IsZoomed
        {
            get => _iszoomed;
            set
            {
                if (_iszoomed != value)
                {
                    _iszoomed = value;
                    RaisePropertyChanged(() => IsZoomed);
                }
            }
        }

        /// <summary>
        /// The setter only stores the ID and does not restyle or redraw; SelectSensor does both.
        /// </summary>
        public string SelectedSensorId
        {
            get => _selectedsensorid;
            set => _selectedsensorid = value;
        }

        public bool ShowRange
        {
            get => _showrange;
            // On a change, the remembered setup is fully rebuilt through UpdatePlot with showedit
            // true, so range lines appear or vanish without any extra call.
            set
            {
                if (_showrange != value)
                {
                    _showrange = value;
                    if (_calibrationsetup != null)
                    {
                        UpdatePlot(_calibrationsetup);
                    }
                }
            }
        }

        #region TQMeasurementMode (Property)
        
        /// <summary>
        /// Guarded so UpdateAxes runs only on a real change; Reset sets the default first, so the
        /// axes are relabelled whenever the new setup's mode differs from that default.
        /// </summary>
        private TQMeasurementModes TQMeasurementMode
        {
            get => _tqmeasurementmode;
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
        #region InjectionMode (Property)
        
        /// <summary>
        /// UpdateAxes reads both mode properties, so a change to either one recomputes titles,
        /// units and the horizontal minimum range; Reset sets this back to SlugInjection.
        /// </summary>
        private TQInjectionModes InjectionMode
        {
            get => _injectionmode;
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
        
        #region Constructor

        public TQCalibrationPlotModel()
        {
            InitModel();
        }

        #endregion
        
        /// <summary>
        /// No-op when the same ID is passed again; otherwise restyles the series and redraws with a
        /// data refresh.
        /// </summary>
        public void SelectSensor(string sensorid)
        {
            if (_selectedsensorid != sensorid)
            {
                _selectedsensorid = sensorid;

                UpdateSelection();
                Plot.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Restores the automatic axis ranges and redraws with a data refresh.
        /// </summary>
        public void Unzoom()
        {
            Plot.ResetAllAxes();
            Plot.InvalidatePlot(true);
        }

        #region InitModel/UpdateMode

        /// <summary>
        /// Both axes have an AbsoluteMinimum of -1, which bounds panning and zooming, and a
        /// MinimumRange of 1, which limits zoom depth; UpdateAxes later lowers the horizontal one
        /// for constant-rate injection. Both axes report changes to OnAxisChanged, which drives
        /// IsZoomed.
        /// </summary>
        private void InitModel()
        {
            Plot.IsLegendVisible = false;
            _horizontalaxis = new LinearAxis
            {
                Title = "",
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.None,
                MinimumRange = 1.0,
                IntervalLength = 100,
                AbsoluteMinimum = -1,
            };
            _horizontalaxis.AxisChanged += OnAxisChanged;
            Plot.Axes.Add(_horizontalaxis);
            _verticalaxis = new LinearAxis
            {
                Title = "",
                Position = AxisPosition.Left,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.None,
                MinimumRange = 1.0,
                AbsoluteMinimum = -1,
            };
            _verticalaxis.AxisChanged += OnAxisChanged;
            Plot.Axes.Add(_verticalaxis);
            UpdateModel();
            // false redraws without refreshing series data, since no series exist yet.
            Plot.InvalidatePlot(false);
        }

        /// <summary>
        /// Called at start-up and on every Reset, so a changed font size in the configuration takes
        /// effect on the next redraw.
        /// </summary>
        private void UpdateModel()
        {
            _horizontalaxis.FontSize = Config.FontSize;
            _verticalaxis.FontSize = Config.FontSize;
        }
        
        #endregion
        #region Reset

        /// <summary>
        /// Clears annotations, the series dictionaries and Plot.Series together so they stay in
        /// step. The range series is then recreated and added to the empty list, so every data
        /// series later inserted at index 0 sits ahead of it in Plot.Series.
        /// </summary>
        private void Reset()
        {
            TQMeasurementMode = default(TQMeasurementModes);
            InjectionMode = TQInjectionModes.SlugInjection;

            _valuerangeminimum = double.NaN;
            _valuerangemaximum = double.NaN;

            Plot.Annotations.Clear();
            _lineseries.Clear();
            _pointsseries.Clear();
            _regressionseries.Clear();
            Plot.Series.Clear();

            _calibrationvaluerangeseries = TQPlotHelper.CalibrationValueRangeSeries();
            Plot.Series.Add(_calibrationvaluerangeseries);

            Plot.ResetAllAxes();
            UpdateModel();
        }

        #endregion
        #region TQCalibrationSetupObject

        public void UpdatePlot(TQCalibrationSetupObject calibrationsetup)
        {
            // Draws series of sensors whose coefficient is being edited as well.
            UpdatePlot(calibrationsetup, true);
        }

        /// <summary>
        /// Skipped entirely while a non-null setup is still Loading. A null setup resets the chart
        /// to empty but keeps the previously remembered setup. The mode properties are set before
        /// AddLineSeries because the series are created with the axis units that UpdateAxes sets.
        /// </summary>
        public void UpdatePlot(TQCalibrationSetupObject calibrationsetup, bool showedit)
        {
            if (calibrationsetup == null || !calibrationsetup.Loading)
            {
                Reset();
                if (calibrationsetup != null)
                {
                    // The setup passed in is kept, so ShowRange and UpdateSelection use the one
                    // that is drawn.
                    if (_calibrationsetup != calibrationsetup)
                    {
                        _calibrationsetup = calibrationsetup;
                    }
                    TQMeasurementMode = calibrationsetup.TQMeasurementMode;
                    InjectionMode = calibrationsetup.InjectionMode;
                    _usedpoints = calibrationsetup.CalibrationParam.CalculationUsedPoints;
                    _valuerangeminimum = double.NaN;
                    _valuerangemaximum = double.NaN;

                    // Aggregates one shared range over active sensors whose coefficient is not
                    // being edited, using the smallest minimum and the largest maximum. For
                    // example, ranges [0.2, 1.5] and [0.1, 1.2] give a minimum of 0.1 and a
                    // maximum of 1.5.
                    foreach (var sensorcalibration in calibrationsetup.SensorCalibrations)
                    {
                        if (sensorcalibration.IsActive)
                        {
                            if (!sensorcalibration.CoefficientIsEdit)
                            {
                                if ((double.IsNaN(_valuerangeminimum) || (_valuerangeminimum > sensorcalibration.MeasurementMinimum)))
                                {
                                    _valuerangeminimum = sensorcalibration.MeasurementMinimum;
                                }
                                if ((double.IsNaN(_valuerangemaximum) || (_valuerangemaximum < sensorcalibration.MeasurementMaximum)))
                                {
                                    _valuerangemaximum = sensorcalibration.MeasurementMaximum;
                                }
                            }
                        }
                    }

                    // Conversion to plot units happens once, after aggregation, and only for
                    // bounds that were found.
                    if (!double.IsNaN(_valuerangeminimum))
                    {
                        _valuerangeminimum = TQPlotHelper.ConvertValue(_valuerangeminimum, TQMeasurementMode);
                    }
                    if (!double.IsNaN(_valuerangemaximum))
                    {
                        _valuerangemaximum = TQPlotHelper.ConvertValue(_valuerangemaximum, TQMeasurementMode);
                    }
                    if (double.IsNaN(_valuerangeminimum) && double.IsNaN(_valuerangemaximum))
                    {
                        _usedpoints = false;
                    }

                    AddLineSeries(calibrationsetup, showedit);

                    UpdateSelection();

                    // The range is shown only when ShowRange is on, the setup has points and it is
                    // not in edit mode. When the calculation uses points, each sensor gets its own
                    // pair of lines instead of two shared lines, while the band is still drawn.
                    if (_showrange && calibrationsetup.HasPoints && !calibrationsetup.IsEdit)
                    {
                        var multirange = false;
                        if (calibrationsetup.CalibrationParam.CalculationUsedPoints)
                        {
                            multirange = true;
                        }
                        UpdateValueRange(multirange);
                        if (multirange)
                        {
                            // The index counts inactive sensors too, so each sensor's annotations
                            // get the same index as the series AddLineSeries created for it.
                            var index = 0;
                            foreach (var sensorcalibration in calibrationsetup.SensorCalibrations)
                            {
                                if (sensorcalibration.IsActive)
                                {
                                    AddValueRangeAnnotation(sensorcalibration, index);
                                }
                                index++;
                            }
                        }
                    }

                    Plot.InvalidatePlot(true);
                }
            }
        }

        #endregion
        #region TQSensorCalibrationObject

        /// <summary>
        /// Draws one sensor at index 0, including an edited coefficient. No value range is added
        /// and the remembered setup is not touched.
        /// </summary>
        public void UpdatePlot(TQSensorCalibrationObject sensorcalibration)
        {
            Reset();
            if (sensorcalibration != null)
            {
                TQMeasurementMode = sensorcalibration.TQMeasurementMode;
                InjectionMode = sensorcalibration.InjectionMode;
                _usedpoints = sensorcalibration.CalibrationParam.CalculationUsedPoints;

                AddLineSeries(sensorcalibration, 0, true);
                AddRegressionSeries(sensorcalibration, 0, true);

                UpdateSelection();
                Plot.InvalidatePlot(true);
            }
        }

        #endregion

        /// <summary>
        /// First moves all line series to the front and the points and regression series to the
        /// back. It then restyles every line: a sensor whose coefficient is being edited in the
        /// remembered setup gets no connecting line, and all others get a solid one. Finally the
        /// selected sensor's regression and then its line are brought forward, so its line ends on
        /// top of its regression. A sensor with no line series, for example an edited one skipped
        /// because showedit is false, cannot be highlighted.
        /// </summary>
        private void UpdateSelection()
        {
            if (_lineseries.Count > 0)
            {
                PlotHelpers.BringToFront(Plot, _lineseries);
                PlotHelpers.SendToBack(Plot, _pointsseries);
                PlotHelpers.SendToBack(Plot, _regressionseries);
            }
            
            foreach (var lineseries in _lineseries)
            {
                var edit = false;
                if ((_calibrationsetup != null) && (_calibrationsetup.SensorCalibrationsList.ContainsKey(lineseries.Key)) && _calibrationsetup.SensorCalibrationsList[lineseries.Key].CoefficientIsEdit)
                {
                    edit = true;
                }

                lineseries.Value.StrokeThickness = Config.PlotLineThickness;
                if (edit)
                {
                    lineseries.Value.LineStyle = LineStyle.None;
                }
                else
                {
                    lineseries.Value.LineStyle = LineStyle.Solid;
                }
            }
            
            foreach (var regressionseries in _regressionseries)
            {
                regressionseries.Value.StrokeThickness = Config.PlotLineThickness;
            }

            if (_lineseries.ContainsKey(_selectedsensorid))
            {
                if (_regressionseries.ContainsKey(_selectedsensorid))
                {
                    PlotHelpers.BringToFront(Plot, _regressionseries[_selectedsensorid]);
                }
                // Selected line is drawn one unit thicker than the configured thickness.
                _lineseries[_selectedsensorid].StrokeThickness = Config.PlotLineThickness + 1;
                PlotHelpers.BringToFront(Plot, _lineseries[_selectedsensorid]);
            }
        }

        #region Points and Regression

        /// <summary>
        /// Runs in two passes so that every line series is inserted before any regression series.
        /// Indexes count inactive sensors so each sensor keeps the same index in both passes.
        /// </summary>
        public void AddLineSeries(TQCalibrationSetupObject calibrationsetup, bool showedit)
        {
            var index = 0;
            foreach (var sensorcalibration in calibrationsetup.SensorCalibrations)
            {
                if (sensorcalibration.IsActive)
                {
                    AddLineSeries(sensorcalibration, index, showedit);
                }
                index++;
            }

            index = 0;
            foreach (var sensorcalibration in calibrationsetup.SensorCalibrations)
            {
                if (sensorcalibration.IsActive)
                {
                    AddRegressionSeries(sensorcalibration, index, showedit);
                }
                index++;
            }

            UpdateSelection();
        }

        /// <summary>
        /// Returns early for an edited coefficient when showedit is false. The loop runs to
        /// Volumes.Count and indexes UsedValues, Concentrations and CorrectedValues, so each of
        /// those lists must be at least that long. A NaN in UsedValues marks a point as not used:
        /// UsedValues [1.0, NaN, 2.0] puts points 0 and 2 on the main line and point 1, taken from
        /// its corrected value, into the second series.
        /// </summary>
        private void AddLineSeries(TQSensorCalibrationObject sensorcalibration, int index, bool showedit)
        {
            if (sensorcalibration.CoefficientIsEdit && !showedit)
            {
                return;
            }

            var lineseries = TQPlotHelper.CalibrationSeries(index, TQPlotHelper.FormatConcentration(TQMeasurementMode), TQPlotHelper.FormatValue(TQMeasurementMode), _horizontalaxis.Unit, _verticalaxis.Unit, sensorcalibration.CoefficientIsEdit, sensorcalibration.IsBackground);
            lineseries.Title = sensorcalibration.Sensor.Label;
            for (int valueindex = 0; valueindex < sensorcalibration.Volumes.Count; valueindex++)
            {
                if (!double.IsNaN(sensorcalibration.UsedValues[valueindex]))
                {
                    var datapoint = new DataPoint(TQPlotHelper.ConvertConcentration(sensorcalibration.Concentrations[valueindex], TQMeasurementMode), TQPlotHelper.ConvertValue(sensorcalibration.UsedValues[valueindex], TQMeasurementMode));
                    lineseries.Points.Add(datapoint);
                }
            }
            // Inserting at index 0 keeps new data series ahead of the range series in Plot.Series;
            // UpdateSelection reorders them afterwards.
            Plot.Series.Insert(0, lineseries);
            _lineseries.Add(sensorcalibration.Sensor.SensorID, lineseries);

            if (sensorcalibration.UsedValues.Count > 0)
            {
                lineseries = TQPlotHelper.CalibrationSeries(index, TQPlotHelper.FormatConcentration(TQMeasurementMode), TQPlotHelper.FormatValue(TQMeasurementMode), _horizontalaxis.Unit, _verticalaxis.Unit, sensorcalibration.CoefficientIsEdit, sensorcalibration.IsBackground, true);
                lineseries.Title = sensorcalibration.Sensor.Label;
                
                for (int valueindex = 0; valueindex < sensorcalibration.Volumes.Count; valueindex++)
                {
                    if (double.IsNaN(sensorcalibration.UsedValues[valueindex]))
                    {
                        var datapoint = new DataPoint(TQPlotHelper.ConvertConcentration(sensorcalibration.Concentrations[valueindex], TQMeasurementMode), TQPlotHelper.ConvertValue(sensorcalibration.CorrectedValues[valueindex], TQMeasurementMode));
                        lineseries.Points.Add(datapoint);
                    }
                }

                // The series for points not used is added only if at least one point was skipped,
                // so its dictionary entry is optional.
                if (lineseries.Points.Count > 0)
                {
                    Plot.Series.Insert(0, lineseries);
                    _pointsseries.Add(sensorcalibration.Sensor.SensorID + "NUP", lineseries);
                }
            }
        }

        /// <summary>
        /// Edited coefficients are dropped when showedit is false, and calculated ones are dropped
        /// when regression lines are off in the configuration. An edited coefficient is therefore
        /// drawn whenever showedit allows it. A line needs more than one volume and spans from the
        /// first to the last concentration entry.
        /// </summary>
        private void AddRegressionSeries(TQSensorCalibrationObject sensorcalibration, int index, bool showedit)
        {
            if (sensorcalibration.CoefficientIsEdit && !showedit)
            {
                return;
            }

            if (!Config.CalibrationLinesRegression && !sensorcalibration.CoefficientIsEdit)
            {
                return;
            }

            if (sensorcalibration.Volumes.Count > 1)
            {
                TQCoefficientValueConverter coefficientconverter = new TQCoefficientValueConverter();

                double coefficient;
                var offset = TQPlotHelper.ConvertConcentration(sensorcalibration.Offset, TQMeasurementMode);
                var minconcentration = TQPlotHelper.ConvertConcentration(sensorcalibration.Concentrations[0], TQMeasurementMode);
                var maxconcentration = TQPlotHelper.ConvertConcentration(sensorcalibration.Concentrations[sensorcalibration.Concentrations.Count - 1], TQMeasurementMode);

                if (!sensorcalibration.CoefficientIsEdit)
                {
                    // The legend text is the calculated coefficient formatted by
                    // TQCoefficientValueConverter.
                    var regressionseries = TQPlotHelper.RegressionSeries(index, (string)coefficientconverter.Convert(sensorcalibration.CoefficientCalc, null, null, null), sensorcalibration.CoefficientIsEdit, sensorcalibration.IsBackground);
                    regressionseries.Title = $"{LngMng.GetString("ParamRegression")} {sensorcalibration.Sensor.Label}";

                    coefficient = TQPlotHelper.ConvertCoefficient(sensorcalibration.CoefficientCalc, TQMeasurementMode);
                    // Value = (concentration - offset) / coefficient, computed at both ends. With
                    // offset 0, coefficient 2 and concentrations 1 and 5, the ends are 0.5 and
                    // 2.5.
                    var value = (minconcentration - offset) / coefficient;
                    var datapoint = new DataPoint(minconcentration, value);
                    regressionseries.Points.Add(datapoint);
                    value = (maxconcentration - offset) / coefficient;
                    datapoint = new DataPoint(maxconcentration, value);
                    regressionseries.Points.Add(datapoint);

                    Plot.Series.Insert(0, regressionseries);
                    _regressionseries.Add(sensorcalibration.Sensor.SensorID, regressionseries);
                }
                else
                {
                    var regressionseries = TQPlotHelper.RegressionSeries(index, (string)coefficientconverter.Convert(sensorcalibration.Coefficient, null, null, null), sensorcalibration.CoefficientIsEdit, sensorcalibration.IsBackground);
                    regressionseries.Title = $"{LngMng.GetString("ParamCoefficient")} {sensorcalibration.Sensor.Label}";

                    // An edited coefficient ignores the stored offset. The line is anchored at the
                    // first point's corrected value, and the offset is solved back so that it
                    // passes through that point. For x0 = 1, y0 = 0.4 and coefficient 2, the
                    // offset is 0.2 and the end at x = 5 is (5 - 0.2) / 2 = 2.4.
                    coefficient = TQPlotHelper.ConvertCoefficient(sensorcalibration.Coefficient, TQMeasurementMode);
                    var valueoffset = TQPlotHelper.ConvertValue(sensorcalibration.CorrectedValues[0], TQMeasurementMode);
                    offset = minconcentration - (valueoffset * coefficient);
                    var datapoint = new DataPoint(minconcentration, valueoffset);
                    regressionseries.Points.Add(datapoint);
                    valueoffset = (maxconcentration - offset) / coefficient;
                    datapoint = new DataPoint(maxconcentration, valueoffset);
                    regressionseries.Points.Add(datapoint);

                    Plot.Series.Insert(0, regressionseries);
                    _regressionseries.Add(sensorcalibration.Sensor.SensorID, regressionseries);
                }
            }
        }

        #endregion

        #region ValueRange
        
        /// <summary>
        /// For each bound that exists, a point is added to the range series, and in single-range
        /// mode a shared line annotation at that value is added too. The band is added only when
        /// both bounds exist.
        /// </summary>
        private void UpdateValueRange(bool multirange)
        {
            //Wertebereich
            if (!double.IsNaN(_valuerangeminimum))
            {
                if (!multirange)
                {
                    var lineannotation = TQPlotHelper.CalibrationValueRangeLineAnnotation();
                    lineannotation.Y = _valuerangeminimum;
                    Plot.Annotations.Add(lineannotation);
                }

                ((DataPointSeries)_calibrationvaluerangeseries).Points.Add(new DataPoint(0, _valuerangeminimum));
            }
            if (!double.IsNaN(_valuerangemaximum))
            {
                if (!multirange)
                {
                    var lineannotation = TQPlotHelper.CalibrationValueRangeLineAnnotation();
                    lineannotation.Y = _valuerangemaximum;
                    Plot.Annotations.Add(lineannotation);
                }

                ((DataPointSeries)_calibrationvaluerangeseries).Points.Add(new DataPoint(0, _valuerangemaximum));
            }
            if (!double.IsNaN(_valuerangeminimum) && !double.IsNaN(_valuerangemaximum))
            {
                var rectangleannotation = TQPlotHelper.CalibrationValueRangeAreaAnnotation();
                rectangleannotation.MinimumY = _valuerangeminimum;
                rectangleannotation.MaximumY = _valuerangemaximum;
                Plot.Annotations.Add(rectangleannotation);
            }
        }

        /// <summary>
        /// Skips edited coefficients and sensors missing either bound. When minimum equals maximum,
        /// only one line is added. Inserting at index 0 places these lines ahead of the shared band
        /// in Plot.Annotations.
        /// </summary>
        public void AddValueRangeAnnotation(TQSensorCalibrationObject sensorcalibration, int index)
        {
            if (!sensorcalibration.CoefficientIsEdit)
            {
                if (!double.IsNaN(sensorcalibration.MeasurementMinimum) && !double.IsNaN(sensorcalibration.MeasurementMaximum))
                {
                    var lineannotation = TQPlotHelper.CalibrationValueRangeLineAnnotation(index, sensorcalibration.IsBackground);
                    lineannotation.Y = TQPlotHelper.ConvertValue(sensorcalibration.MeasurementMinimum, TQMeasurementMode);
                    Plot.Annotations.Insert(0, lineannotation);
                    if (sensorcalibration.MeasurementMinimum != sensorcalibration.MeasurementMaximum)
                    {
                        lineannotation = TQPlotHelper.CalibrationValueRangeLineAnnotation(index, sensorcalibration.IsBackground);
                        lineannotation.Y = TQPlotHelper.ConvertValue(sensorcalibration.MeasurementMaximum, TQMeasurementMode);
                        Plot.Annotations.Insert(0, lineannotation);
                    }
                }
            }
        }

        #endregion
        #region Axes

        /// <summary>
        /// Titles and units follow the measurement mode; any other mode keeps the concentration and
        /// conductivity titles but has empty units.
        /// </summary>
        private void UpdateAxes()
        {
            switch (TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    _horizontalaxis.Title = LngMng.GetString("ParamConcentration");
                    _horizontalaxis.Unit = UnitTQConcentrationConductivityList.Instance.Unit;
                    _verticalaxis.Title = LngMng.GetString("ParamConductivity");
                    _verticalaxis.Unit = UnitConductivityList.Instance.Unit;
                    break;
                case TQMeasurementModes.Fluorescence:
                    _horizontalaxis.Title = LngMng.GetString("ParamConcentration");
                    _horizontalaxis.Unit = UnitTQConcentrationFluorescenceList.Instance.Unit;
                    _verticalaxis.Title = LngMng.GetString("ParamValue");
                    _verticalaxis.Unit = UnitVoltageList.Instance.Unit;
                    break;
                default:
                    _horizontalaxis.Title = LngMng.GetString("ParamConcentration");
                    _horizontalaxis.Unit = "";
                    _verticalaxis.Title = LngMng.GetString("ParamConductivity");
                    _verticalaxis.Unit = "";
                    break;
            }

            // Constant-rate injection replaces the horizontal unit, whatever the measurement mode,
            // with a volume-per-volume unit built from the language strings.
            if (InjectionMode == TQInjectionModes.ConstantRate)
            {
                _horizontalaxis.Unit = $"{LngMng.GetString("UnitVolume_l")}/{LngMng.GetString("UnitVolume_l")}";
            }

            // Constant-rate concentrations allow zooming down to a horizontal span of 0.1; all
            // other injection modes keep a span of 1.
            switch (InjectionMode)
            {
                case TQInjectionModes.SlugInjection:
                default:
                    _horizontalaxis.MinimumRange = 1;
                    break;
                case TQInjectionModes.ConstantRate:
                    _horizontalaxis.MinimumRange = 0.1;
                    break;
            }
        }

        #endregion
        #region Events

        /// <summary>
        /// Only a Zoom change sets IsZoomed; any other change, such as a pan or a reset, clears it.
        /// </summary>
        private void OnAxisChanged(object sender, AxisChangedEventArgs e)
        {
            if (e.ChangeType == AxisChangeTypes.Zoom)
            {
                IsZoomed = true;
            }
            else
            {
                IsZoomed = false;
            }
        }

        #endregion
    }
}

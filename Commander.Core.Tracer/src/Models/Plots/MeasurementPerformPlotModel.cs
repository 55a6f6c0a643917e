/*
 * Keeps an OxyPlot chart of live sensor readings against time, with one main line and one
 * auxiliary line per sensor and, once a base value is known, a shaded area between the readings
 * and that sensor's base line. Sensor events feed OnNewSensorValues, which creates a sensor's
 * series on its first value and appends to them after that, marking gaps and extending the area.
 * SetBaseValue, SetConstantRateOffset and UpdateStartTime add horizontal or vertical line
 * annotations. UpdatePlot reapplies the session settings for scaling, range and visibility. Six of
 * the seven public mutators lock on Plot, so event-driven updates and settings changes run one at
 * a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.TQ.Events;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.Measurement.Constants;
using Commander.Core.Database.Helper.TQ.Plot;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;
using MvvmCross.ViewModels;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using Melvato.Core.Common.Helpers.Program;
using Commander.Core.Base.Helpers.Plot;
using Commander.Core.Tracer.Helpers.MeasurementSensor;

namespace Commander.Core.Tracer.Models.Plots
{
  public class MeasurementPerformPlotModel : MvxNotifyPropertyChanged
  {
    public PlotModel Plot {
      get
      {
        return _plot;
      }
      set
      {
        _plot = value;
        RaisePropertyChanged(() => Plot);
      }
    }
    public OxyThickness InfoMargin
    {
      get
      {
        return _infomargin;
      }
    }
    public string SelectedSensorId
    {
      get
      {
        return _selectedsensorid;
      }
      set
      {
        _selectedsensorid = value;
      }
    }
    /// <summary>
    /// Setting the mode also refreshes the vertical axis title and unit. Series created later copy
    /// that unit, so the mode should be set before the first sensor value arrives.
    /// </summary>
    public TQMeasurementModes TQMeasurementMode
    {
      get
      {
        return _tqmeasurementmode;
      }
      set
      {
        _tqmeasurementmode = value;
        Labels();
      }
    }

    private PlotModel _plot = new PlotModel();
    private DateTimeAxis _horizontalaxis = new DateTimeAxis();
    private LinearAxis _verticalaxis = new LinearAxis();
    /// <summary>
    /// Main reading line per sensor ID. Its key set decides whether an incoming value starts a new
    /// sensor or extends an existing one.
    /// </summary>
    private readonly Dictionary<string, LineSeries> _lineseries = new Dictionary<string, LineSeries>();
    /// <summary>
    /// Second line per sensor, created together with the main line and fed the same points. The two
    /// differ only in how gaps are marked and in the flags passed to the series factory.
    /// </summary>
    private readonly Dictionary<string, LineSeries> _auxlineseries = new Dictionary<string, LineSeries>();
    private readonly Dictionary<string, AreaSeries> _areaseries = new Dictionary<string, AreaSeries>();
    /// <summary>
    /// Last point fed into each sensor's area series. It is the "previous" point when deciding
    /// whether the readings crossed the base line.
    /// </summary>
    private readonly Dictionary<string, DataPoint> _lastpoints = new Dictionary<string, DataPoint>();
    private LineAnnotation _calcstartannotation = new LineAnnotation();
    private readonly Dictionary<string, LineAnnotation> _basevalueannotation = new Dictionary<string, LineAnnotation>();
    private readonly Dictionary<string, LineAnnotation> _constantrateoffsetannotation = new Dictionary<string, LineAnnotation>();
    /// <summary>
    /// Width of the visible time window in DateTimeAxis units, which count days. In free mode it is
    /// 0.000011574074074074073, which is 1/86400 of a day, or one second.
    /// </summary>
    private double _horizontalrange;
    private OxyThickness _infomargin = new OxyThickness(8, 8, 8, 4);
    private string _selectedsensorid = "";
    /// <summary>
    /// Shared by all sensors, so a gap is measured from the latest value of any sensor, not from
    /// this sensor's own last value.
    /// </summary>
    private DateTime _lasttimestamp = DateTime.Now;
    private TQMeasurementModes _tqmeasurementmode;
    private TQInjectionModes _injectionmode = TQInjectionModes.None;
    private readonly LanguageMng LngMng = LanguageMng.Instance;
    private readonly ConfigObject Config = ConfigObject.Instance;
    private readonly ConfigSession ConfigSession = ConfigSession.Instance;

    public MeasurementPerformPlotModel(TQMeasurementModes tqmeasurementmode, TQInjectionModes injectionmode)
    {
      // InitModel runs first because it replaces _verticalaxis. If the mode setter ran before it,
      // Labels would write the title and unit onto an axis that is then thrown away.
      InitModel();
      TQMeasurementMode = tqmeasurementmode;
      _injectionmode = injectionmode;
    }
    public void SelectSensor(string sensorid)
    {
      lock (Plot)
      {
        // Re-selecting the current sensor is a no-op, which avoids a needless reorder and redraw.
        if (_selectedsensorid != sensorid)
        {
          _selectedsensorid = sensorid;
          UpdateSelection();
          Plot.InvalidatePlot(true);
        }
      }
    }
    public void OnNewSensorValues(object sender, NewTQSensorValuesEventArgs e)
    {
      var sensor = sender as TQSensorObject;
      if (sensor != null)
      {
        lock (Plot)
        {
          // The DateTimeAxis double value of the timestamp is the X coordinate shared by every
          // point built from this event.
          var x = DateTimeAxis.ToDouble(e.TimeStamp);
          // Readings pass through the same mode-dependent ConvertValue as the base values, so the
          // lines and annotations share one vertical scale.
          var point = new DataPoint(x, Database.Helper.TQ.Plot.TQPlotHelper.ConvertValue(e.Value, TQMeasurementMode));
          if (!_lineseries.ContainsKey(sensor.SensorID))
          {
            // In free mode, the very first series pins the axis to a fixed width. The next value
            // for an existing sensor releases the pin in the else branch below.
            if ((!ConfigSession.FixedRange) && (_lineseries.Count < 1))
            {
              _horizontalaxis.MinimumRange = _horizontalrange;
              _horizontalaxis.MaximumRange = _horizontalrange;
            }
            // The series style comes from the sensor's position in the connected-sensor list, so
            // colours follow that list order and not the order in which values arrive.
            var lineseries = Database.Helper.TQ.Plot.TQPlotHelper.MeasurementSeries(IndexOfSensorID(sensor.SensorID), LngMng.GetString("ParamTime"), Database.Helper.TQ.Plot.TQPlotHelper.FormatValue(TQMeasurementMode), _verticalaxis.Unit, true, false);
            lineseries.Title = sensor.Label;
            lineseries.Points.Add(point);
            Plot.Series.Insert(0, lineseries);
            _lineseries.Add(sensor.SensorID, lineseries);
            if (!_auxlineseries.ContainsKey(sensor.SensorID))
            {
              var auxlineseries = Database.Helper.TQ.Plot.TQPlotHelper.MeasurementSeries(IndexOfSensorID(sensor.SensorID), LngMng.GetString("ParamTime"), Database.Helper.TQ.Plot.TQPlotHelper.FormatValue(TQMeasurementMode), _verticalaxis.Unit, false, false);
              auxlineseries.Title = sensor.Label;
              auxlineseries.Points.Add(point);
              Plot.Series.Insert(0, auxlineseries);
              _auxlineseries.Add(sensor.SensorID, auxlineseries);
            }
            // Fixes the drawing order after the inserts at index 0: the main lines are brought to
            // the front, and the auxiliary and area series are sent to the back.
            Base.Helpers.Plot.PlotHelpers.BringToFront(Plot, _lineseries);
            Base.Helpers.Plot.PlotHelpers.SendToBack(Plot, _auxlineseries);
            Base.Helpers.Plot.PlotHelpers.SendToBack(Plot, _areaseries);
          }
          else
          {
            // Runs once after the first series has pinned the range. It lifts the maximum range to
            // infinity and clears the limits, so the axis can autoscale over all the data.
            if ((!ConfigSession.FixedRange) && (!double.IsInfinity(_horizontalaxis.MaximumRange)))
            {
              _horizontalaxis.MinimumRange = _horizontalrange;
              _horizontalaxis.MaximumRange = double.PositiveInfinity;
              _horizontalaxis.AbsoluteMinimum = double.MinValue;
              _horizontalaxis.Minimum = double.NaN;
              _horizontalaxis.Maximum = double.NaN;
            }
            // A NaN point breaks a line. For example, with a limit of 30 s, a last value at
            // 12:00:00 and a new one at 12:00:45, a NaN is placed at 12:00:44. Grayed breaks only
            // the main line, so the auxiliary line still bridges the gap. Blank breaks both lines.
            switch (Config.MeasurementGapMode)
            {
              case TQMeasurementGapModes.Grayed:
                if (e.TimeStamp.Subtract(_lasttimestamp).TotalSeconds > Config.MeasurementGapLimit)
                {
                  DataPoint gappoint = new DataPoint(DateTimeAxis.ToDouble(e.TimeStamp.AddSeconds(-1)), double.NaN);
                  _lineseries[sensor.SensorID].Points.Add(gappoint);
                }
                break;
              case TQMeasurementGapModes.Blank:
                if (e.TimeStamp.Subtract(_lasttimestamp).TotalSeconds > Config.MeasurementGapLimit)
                {
                  DataPoint gappoint = new DataPoint(DateTimeAxis.ToDouble(e.TimeStamp.AddSeconds(-1)), double.NaN);
                  _auxlineseries[sensor.SensorID].Points.Add(gappoint);
                  _lineseries[sensor.SensorID].Points.Add(gappoint);
                }
                break;
            }
            // The main and auxiliary lines receive every real point in the same order, so they
            // stay in step apart from the gap markers.
            _lineseries[sensor.SensorID].Points.Add(point);
            _auxlineseries[sensor.SensorID].Points.Add(point);
          }
          // Called for every value. It does nothing but hide the area until the sensor has a base
          // value annotation.
          AddAreaPoint(sensor.SensorID, point);
          // FixedRange
          if (ConfigSession.FixedRange)
          {
            // Places the left edge at 80% of the window width behind the newest point. For
            // example, with a 10 minute window the left edge sits 8 minutes before the latest
            // reading.
            var xMin = x - (_horizontalrange * 0.8);
            _horizontalaxis.AbsoluteMinimum = xMin;
            _horizontalaxis.Minimum = xMin;
          }
          _lasttimestamp = e.TimeStamp;
          // Checked after each value because the plot area's position can change as the axis
          // labels change.
          UpdateInfoMargin();
        }
      }
    }

    /// <summary>
    /// Builds the axes, applies the platform limits and empties every series, annotation and
    /// tracking collection. It then applies font sizes and redraws without refreshing the data.
    /// </summary>
    private void InitModel()
    { 
      Plot.IsLegendVisible = false;
      Plot.PlotType = PlotType.XY;
      _horizontalaxis = new DateTimeAxis
      {
        Title = "",
        Position = AxisPosition.Bottom,
        MajorGridlineStyle = LineStyle.Solid,
        MinorGridlineStyle = LineStyle.None,
        StringFormat = "HH:mm:ss",
        MinimumMajorStep = 0.000011574074074074073,
        MaximumRange = double.PositiveInfinity,
        MinimumRange = 0.00011574074074074073
      };
      var now = DateTime.Now;
      if (ConfigSession.FixedRange)
      {
        // Turns PlotTimeRange minutes into axis units by subtracting the two converted timestamps.
        _horizontalrange = DateTimeAxis.ToDouble(now.AddMinutes(TracerMeasurementDialogObject.Instance.PlotTimeRange)) - DateTimeAxis.ToDouble(now);
        _horizontalaxis.AbsoluteMinimum = DateTimeAxis.ToDouble(now) - (_horizontalrange * 0.8);
      }
      else
      {
        _horizontalrange = 0.000011574074074074073;
        // Removes the whole seconds of the current time, so 12:34:56.789 becomes 12:34:00.789, and
        // uses that as the earliest point the axis can show.
        _horizontalaxis.AbsoluteMinimum = DateTimeAxis.ToDouble(now.AddSeconds(-now.Second));
        _horizontalaxis.MinimumRange = _horizontalrange;
        _horizontalaxis.MaximumRange = _horizontalrange;
      }
      Plot.Axes.Add(_horizontalaxis);
      _verticalaxis = new LinearAxis
      {
        Title = "",
        Position = AxisPosition.Left,
        MajorGridlineStyle = LineStyle.Solid,
        MinorGridlineStyle = LineStyle.None,
        MinimumRange = 1.0,
      };
      Plot.Axes.Add(_verticalaxis);
      // On WebAssembly, zoom and pan are turned off on both axes, so the view is driven only by
      // the code here.
      if (Config.ProgramPlatform == ProgramPlatform.WASM)
      {
        _horizontalaxis.IsZoomEnabled = false;
        _horizontalaxis.IsPanEnabled = false;
        _verticalaxis.IsZoomEnabled = false;
        _verticalaxis.IsPanEnabled = false;
      }
      _lineseries.Clear();
      _auxlineseries.Clear();
      _areaseries.Clear();
      Plot.Series.Clear();
      _lastpoints.Clear();
      // No calculation start marker exists until UpdateStartTime creates one.
      _calcstartannotation = null;
      _basevalueannotation.Clear();
      _constantrateoffsetannotation.Clear();
      Plot.Annotations.Clear();
      UpdateModel();
      Plot.InvalidatePlot(false);
    }
    private void UpdateModel()
    {
      _horizontalaxis.FontSize = Config.FontSize;
      _verticalaxis.FontSize = Config.FontSize;
    }
    /// <summary>
    /// Picks the vertical axis title and unit from the session display type and the measurement
    /// mode. Discharge leaves the current title and unit unchanged.
    /// </summary>
    private void Labels()
    {
      switch (ConfigSession.TQMeasurementDisplayType)
      {
        case TQMeasurementDisplayTypes.MeasurementValues:
        case TQMeasurementDisplayTypes.Conductivity:
          switch (TQMeasurementMode)
          {
            case TQMeasurementModes.Conductivity:
              _verticalaxis.Title = LngMng.GetString("ParamConductivity");
              _verticalaxis.Unit = Base.Helpers.Unit.UnitConductivityList.Instance.Unit;
              break;
            case TQMeasurementModes.Fluorescence:
              _verticalaxis.Title = LngMng.GetString("ParamValue");
              _verticalaxis.Unit = Base.Helpers.Unit.UnitVoltageList.Instance.Unit;
              break;
            default:
              _verticalaxis.Title = LngMng.GetString("ParamConductivity");
              _verticalaxis.Unit = "";
              break;
          }
          break;
        case TQMeasurementDisplayTypes.Concentration:
          _verticalaxis.Title = LngMng.GetString("ParamConcentration");
          switch (TQMeasurementMode)
          {
            case TQMeasurementModes.Conductivity:
              _verticalaxis.Unit = Base.Helpers.Unit.UnitTQConcentrationConductivityList.Instance.Unit;
              break;
            case TQMeasurementModes.Fluorescence:
              _verticalaxis.Unit = Base.Helpers.Unit.UnitTQConcentrationFluorescenceList.Instance.Unit;
              break;
            default:
              _verticalaxis.Unit = "";
              break;
          }
          break;
        case TQMeasurementDisplayTypes.Temperature:
          _verticalaxis.Title = LngMng.GetString("ParamTemperature");
          _verticalaxis.Unit = Base.Helpers.Unit.UnitTemperatureList.Instance.Unit;
          break;
        case TQMeasurementDisplayTypes.Discharge:
          break;
      }
    }
    /// <summary>
    /// Returns the sensor's position in ConnectedMeasurementSensors. If the ID is not in the list,
    /// it returns the list's count, one past the last index.
    /// </summary>
    private int IndexOfSensorID(string sensorid)
    {
      var i = 0;
      foreach (var sensor in TracerMeasurementDialogObject.Instance.MeasurementSensorList.ConnectedMeasurementSensors)
      {
        if (sensor.Sensor.SensorID.Equals(sensorid))
        {
          break;
        }
        i++;
      }
      return i;
    }
    /// <summary>
    /// Reapplies session settings: the vertical scale, the horizontal window, selection
    /// highlighting, area visibility and annotation thickness. It then refreshes the margin and
    /// redraws with a data update.
    /// </summary>
    public void UpdatePlot()
    {
      lock (Plot)
      {
        if (ConfigSession.AutoScale)
        {
          _verticalaxis.Minimum = double.NaN;
          _verticalaxis.Maximum = double.NaN;
        }
        else
        {
          // Both branches end with the configured minimum and maximum. They differ only in which
          // limit is assigned first.
          if (_verticalaxis.Minimum > ConfigSession.PlotValueMinimum)
          {
            _verticalaxis.Minimum = ConfigSession.PlotValueMinimum;
            _verticalaxis.Maximum = ConfigSession.PlotValueMaximum;
          }
          else
          {
            _verticalaxis.Maximum = ConfigSession.PlotValueMaximum;
            _verticalaxis.Minimum = ConfigSession.PlotValueMinimum;
          }
        }
        // FixedRange
        if (ConfigSession.FixedRange)
        {
          // Only the difference of the two converted values is used, so any base date gives the
          // window width for PlotTimeRange minutes.
          var now = new DateTime();
          _horizontalrange = DateTimeAxis.ToDouble(now.AddMinutes(TracerMeasurementDialogObject.Instance.PlotTimeRange)) - DateTimeAxis.ToDouble(now);
          // Both branches end with the minimum and maximum range equal to the window width, which
          // fixes the visible span exactly.
          if (_horizontalaxis.MinimumRange > _horizontalrange)
          {
            _horizontalaxis.MinimumRange = _horizontalrange;
            _horizontalaxis.MaximumRange = _horizontalrange;
          }
          else
          {
            _horizontalaxis.MaximumRange = _horizontalrange;
            _horizontalaxis.MinimumRange = _horizontalrange;
          }
          // Uses the current time rather than the last reading, so the window is placed relative
          // to the moment of the settings change.
          var xMin = (DateTimeAxis.ToDouble(DateTime.Now) - (_horizontalrange * 0.8));
          _horizontalaxis.AbsoluteMinimum = xMin;
          _horizontalaxis.Minimum = xMin;
        }
        else
        {
          _horizontalrange = 0.000011574074074074073;
          // Once any series exists, the axis autoscales from a one-second minimum span. Before
          // that, it stays pinned to one second.
          if (_lineseries.Count > 0)
          {
            _horizontalaxis.MinimumRange = _horizontalrange;
            _horizontalaxis.MaximumRange = double.PositiveInfinity;
            _horizontalaxis.AbsoluteMinimum = double.MinValue;
            _horizontalaxis.Minimum = double.NaN;
            _horizontalaxis.Maximum = double.NaN;
          }
          else
          {
            _horizontalaxis.MinimumRange = _horizontalrange;
            _horizontalaxis.MaximumRange = _horizontalrange;
          }
        }
        UpdateSelection();
        foreach (var areaseriesentry in _areaseries)
        {
          // An area is shown only when its sensor has a base value annotation and the PlotArea
          // setting allows it.
          if (!_basevalueannotation.ContainsKey(areaseriesentry.Key))
          {
            areaseriesentry.Value.IsVisible = false;
          }
          else
          {
            areaseriesentry.Value.IsVisible = Config.PlotArea;
          }
        }
        foreach (var annotation in Plot.Annotations)
        {
          if (annotation is LineAnnotation)
          {
            (annotation as LineAnnotation).StrokeThickness = Commander.Core.Base.Model.Config.ConfigObject.Instance.PlotLineThickness;
          }
        }
        UpdateInfoMargin();
        Plot.InvalidatePlot(true);
      }
    }
    /// <summary>
    /// A timestamp above CALCULATIONSTARTTIMESTAMP adds a vertical marker at that time. Any other
    /// timestamp resets the whole annotation state, including every base value and offset line and
    /// every area series.
    /// </summary>
    public void UpdateStartTime(DateTime timestamp)
    {
      lock (Plot)
      {
        if (timestamp > TQMeasurementConstants.CALCULATIONSTARTTIMESTAMP)
        {
          _calcstartannotation = TQPlotHelper.CalculationAnnotation(true);
          _calcstartannotation.X = DateTimeAxis.ToDouble(timestamp);
          Plot.Annotations.Add(_calcstartannotation);
        }
        else
        {
          // Clearing all annotations also removes any calculation start marker added earlier.
          Plot.Annotations.Clear();
          _basevalueannotation.Clear();
          _constantrateoffsetannotation.Clear();
          foreach (var areaseries in _areaseries)
          {
            if (Plot.Series.Contains(areaseries.Value))
            {
              Plot.Series.Remove(areaseries.Value);
            }
          }
          _areaseries.Clear();
        }
        Plot.InvalidatePlot(false);
      }
    }
    /// <summary>
    /// Creates a sensor's horizontal base value line, or moves an existing one. It then restarts
    /// the sensor's area from the line's start point.
    /// </summary>
    public void SetBaseValue(string sensorid, TQBaseValueObject basevalue)
    {
      lock (Plot)
      {
        LineAnnotation baseValueAnnotation;
        // For an existing line only Y and Intercept change. MinimumX keeps the start time from the
        // first call.
        if (_basevalueannotation.ContainsKey(sensorid))
        {
          baseValueAnnotation = _basevalueannotation[sensorid];
          baseValueAnnotation.Y = TQPlotHelper.ConvertValue(basevalue.Value, TQMeasurementMode);
          baseValueAnnotation.Intercept = baseValueAnnotation.Y;
        }
        else
        {
          // The style index is the number of base lines created so far. The colour is then matched
          // to the sensor's main line when that line already exists.
          baseValueAnnotation = TQPlotHelper.BaseValueAnnotation(_basevalueannotation.Count);
          if (_lineseries.ContainsKey(sensorid))
          {
            if (baseValueAnnotation.Color != _lineseries[sensorid].Color)
            {
              baseValueAnnotation.Color = _lineseries[sensorid].Color;
            }
          }
          baseValueAnnotation.Type = LineAnnotationType.Horizontal;
          baseValueAnnotation.Y = TQPlotHelper.ConvertValue(basevalue.Value, TQMeasurementMode);
          baseValueAnnotation.Slope = 0;
          baseValueAnnotation.Intercept = baseValueAnnotation.Y;
          baseValueAnnotation.MinimumX = DateTimeAxis.ToDouble(basevalue.LinePointStart.TimeStamp);
          _basevalueannotation.Add(sensorid, baseValueAnnotation);
          Plot.Annotations.Add(baseValueAnnotation);
        }
        // Clearing both edge lists and the last point makes the area begin again, instead of
        // joining old shading to the new base level.
        if (_areaseries.ContainsKey(sensorid))
        {
          if (_lastpoints.ContainsKey(sensorid))
          {
            _lastpoints.Remove(sensorid);
          }
          _areaseries[sensorid].IsVisible = false;
          _areaseries[sensorid].Points.Clear();
          _areaseries[sensorid].Points2.Clear();
        }
        // Seeds the area at the base line's start on the base level, so the first reading after it
        // is compared with the base value.
        var point = new DataPoint(baseValueAnnotation.MinimumX, baseValueAnnotation.Y);
        AddAreaPoint(sensorid, point);
        Plot.InvalidatePlot(false);
      }
    }
    /// <summary>
    /// Moves an existing base line to a new value and does nothing for a sensor without one. The
    /// area series and the redraw are left to later calls.
    /// </summary>
    public void UpdateBaseValue(string sensorid, TQBaseValueObject basevalue)
    {
      if (_basevalueannotation.ContainsKey(sensorid))
      {
        var y = TQPlotHelper.ConvertValue(basevalue.Value, TQMeasurementMode);
        if (!y.Equals(_basevalueannotation[sensorid].Intercept))
        {
          _basevalueannotation[sensorid].Y = y;
          _basevalueannotation[sensorid].Intercept = y;
        }
      }
    }
    /// <summary>
    /// Has an effect only in ConstantRate injection mode. It builds the offset line with the same
    /// factory as the base lines but counts its own indices.
    /// </summary>
    public void SetConstantRateOffset(string sensorid, double value)
    {
      if (_injectionmode == TQInjectionModes.ConstantRate)
      {
        lock (Plot)
        {
          LineAnnotation constantRateOffsetAnnotation;
          if (_constantrateoffsetannotation.ContainsKey(sensorid))
          {
            constantRateOffsetAnnotation = _constantrateoffsetannotation[sensorid];
            constantRateOffsetAnnotation.Y = TQPlotHelper.ConvertValue(value, TQMeasurementMode);
            constantRateOffsetAnnotation.Intercept = constantRateOffsetAnnotation.Y;
          }
          else
          {
            constantRateOffsetAnnotation = TQPlotHelper.BaseValueAnnotation(_constantrateoffsetannotation.Count);
            if (_lineseries.ContainsKey(sensorid))
            {
              if (constantRateOffsetAnnotation.Color != _lineseries[sensorid].Color)
              {
                constantRateOffsetAnnotation.Color = _lineseries[sensorid].Color;
              }
            }
            constantRateOffsetAnnotation.Type = LineAnnotationType.Horizontal;
            constantRateOffsetAnnotation.Y = TQPlotHelper.ConvertValue(value, TQMeasurementMode);
            constantRateOffsetAnnotation.Slope = 0;
            constantRateOffsetAnnotation.Intercept = constantRateOffsetAnnotation.Y;
            // When SetBaseValue has already run for this sensor, the offset line starts at the
            // same time as the base line. Otherwise it keeps the factory's MinimumX.
            if (_basevalueannotation.ContainsKey(sensorid))
            {
              constantRateOffsetAnnotation.MinimumX = _basevalueannotation[sensorid].MinimumX;
            }
            _constantrateoffsetannotation.Add(sensorid, constantRateOffsetAnnotation);
            Plot.Annotations.Add(constantRateOffsetAnnotation);
          }
          Plot.InvalidatePlot(false);
        }
      }
    }
    /// <summary>
    /// Resets every line to the configured thickness. It then draws the selected sensor's lines one
    /// unit thicker and brings them to the front, the auxiliary line first and then the main line.
    /// </summary>
    private void UpdateSelection()
    {
      if (_lineseries.Count > 0)
      {
        Base.Helpers.Plot.PlotHelpers.BringToFront(Plot, _lineseries);
        Base.Helpers.Plot.PlotHelpers.SendToBack(Plot, _auxlineseries);
        Base.Helpers.Plot.PlotHelpers.SendToBack(Plot, _areaseries);
      }
      foreach (var serie in _auxlineseries)
      {
        serie.Value.StrokeThickness = Config.PlotLineThickness;
      }
      if (_auxlineseries.ContainsKey(_selectedsensorid))
      {
        _auxlineseries[_selectedsensorid].StrokeThickness = Config.PlotLineThickness + 1;
        Base.Helpers.Plot.PlotHelpers.BringToFront(Plot, _auxlineseries[_selectedsensorid]);
      }
      foreach (var serie in _lineseries)
      {
        serie.Value.StrokeThickness = Config.PlotLineThickness;
      }
      if (_lineseries.ContainsKey(_selectedsensorid))
      {
        _lineseries[_selectedsensorid].StrokeThickness = Config.PlotLineThickness + 1;
        Base.Helpers.Plot.PlotHelpers.BringToFront(Plot, _lineseries[_selectedsensorid]);
      }
    }
    /// <summary>
    /// Copies the plot area's left and top edge into InfoMargin, so anything bound to it lines up
    /// with the drawing area. It is skipped while recording and until the plot has been laid out
    /// (Left above 0).
    /// </summary>
    private void UpdateInfoMargin()
    {
      if (!TracerMeasurementDialogObject.Instance.FlagRecording)
      {
        if ((_plot.PlotArea.Left > 0))
        {
          var left = _infomargin.Left;
          var top = _infomargin.Top;
          if ((!left.Equals(_plot.PlotArea.Left)) || (!top.Equals(_plot.PlotArea.Top)))
          {
            _infomargin = new OxyThickness(_plot.PlotArea.Left, _plot.PlotArea.Top, 8, 4);
            RaisePropertyChanged(() => InfoMargin);
          }
        }
      }
    }
    /// <summary>
    /// Extends the shaded area between the readings and the sensor's base line, one or two entries
    /// per call. The area appears only after it has at least two upper-edge points.
    /// </summary>
    private void AddAreaPoint(string sensorid, DataPoint point)
    {
      if (!_basevalueannotation.ContainsKey(sensorid))
      {
        if (_areaseries.ContainsKey(sensorid))
        {
          _areaseries[sensorid].IsVisible = false;
        }
        return;
      }
      // Initialization
      if (!_areaseries.ContainsKey(sensorid))
      {
        var areaseries = TQPlotHelper.MeasurementAreaSeries(IndexOfSensorID(sensorid), LngMng.GetString("ParamTime"), Database.Helper.TQ.Plot.TQPlotHelper.FormatValue(TQMeasurementMode), _verticalaxis.Unit);
        if (_lineseries.ContainsKey(sensorid))
        {
          areaseries.Title = string.Format("{0} {1}", Database.Helper.TQ.Convert.TQConvertObject.Instance.BaseValueLabel(TQMeasurementMode, false), _lineseries[sensorid].Title);
        }
        areaseries.IsVisible = false;
        Plot.Series.Insert(0, areaseries);
        _areaseries.Add(sensorid, areaseries);
        Base.Helpers.Plot.PlotHelpers.SendToBack(Plot, _areaseries);
      }
      if (_areaseries.ContainsKey(sensorid))
      {
        // With no earlier point, prev equals point, so the first call never takes the crossing
        // branch.
        var prev = point;
        if (_lastpoints.ContainsKey(sensorid))
        {
          prev = _lastpoints[sensorid];
        }
        // The shaded area fills the space between the readings and this sensor's baseline. Points
        // holds the upper edge and Points2 holds the baseline edge, so both lists must always grow
        // together, by the same number of entries per call.
        var basevalue = _basevalueannotation[sensorid].Y;
        if (Melvato.Core.Common.Helpers.Values.ValueHelper.DoubleEqual(point.Y, basevalue))
        {
          _areaseries[sensorid].Points.Add(point);
          _areaseries[sensorid].Points2.Add(new DataPoint(point.X, basevalue));
        }
        else if ((point.Y > basevalue) && (prev.Y >= basevalue))
        {
          _areaseries[sensorid].Points.Add(point);
          _areaseries[sensorid].Points2.Add(new DataPoint(point.X, basevalue));
        }
        else if ((point.Y < basevalue) && (prev.Y < basevalue))
        {
          _areaseries[sensorid].Points.Add(new DataPoint(point.X, basevalue));
          _areaseries[sensorid].Points2.Add(new DataPoint(point.X, basevalue));
        }
        else
        {
          // The value returned by LinearInterpolationY is used as the X of the crossing point.
          var intersection = new DataPoint(TQPlotHelper.LinearInterpolationY(prev, point, basevalue), basevalue);
          _areaseries[sensorid].Points.Add(intersection);
          _areaseries[sensorid].Points2.Add(intersection);
          _areaseries[sensorid].Points.Add(point.Y > basevalue ? point : new DataPoint(point.X, basevalue));
          _areaseries[sensorid].Points2.Add(new DataPoint(point.X, basevalue));
        }
        if (!_lastpoints.ContainsKey(sensorid))
        {
          _lastpoints.Add(sensorid, point);
        }
        else
        {
          _lastpoints[sensorid] = point;
        }
        // One upper-edge point cannot enclose an area, so the series stays hidden until a second
        // one arrives.
        if (_areaseries[sensorid].Points.Count > 1)
        {
          _areaseries[sensorid].IsVisible = Config.PlotArea;
        }
        else
        {
          _areaseries[sensorid].IsVisible = false;
        }
      }
    }
  }
}

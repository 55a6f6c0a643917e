/*
 * Builds the filled areas and base-value annotations of the measurement plot, sensor by sensor.
 * AddBaseValues and AddConstantRateOffset create annotations only for Conductivity and
 * MeasurementValues display. UpdateAreas creates an area series for each active, non-background
 * time series and then calls UpdateArea for every time series. UpdateArea refills the area between
 * a sensor's plotted line and a lower edge: the background sensor's line when one is available,
 * otherwise a horizontal or sloped base line built from the setup's base values. Line series, area
 * series and annotations are shared through dictionaries keyed by sensor ID, so a sensor's line
 * series must exist before its area can be filled.
 */
using System.Linq;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.Convert;
using Commander.Core.Database.Helper.TQ.Measurement;
using Commander.Core.Database.Helper.TQ.Plot;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace Commander.Core.Database.Models.Plots.TQ
{
    /// <summary>
    /// Messdaten Plot als OxyPlot MVX Model
    /// </summary>
    public partial class TQMeasurementPlotModel : MvvmCross.ViewModels.MvxNotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Runs only for Conductivity and MeasurementValues display, and only for sensors that have
        /// an entry in the setup's base value list. It creates a base line annotation and adds it
        /// to the plot, then creates a start and an end point annotation that react to mouse and
        /// touch. All three are kept in dictionaries keyed by sensor ID. Dictionary.Add throws an
        /// ArgumentException for a key that is already present, so a second call for the same
        /// sensor fails unless its entries were removed first.
        /// </summary>
        private void AddBaseValues(TQTimeSeriesObject timeseries, int index)
        {
            switch (ConfigSession.TQMeasurementDisplayType)
            {
                case TQMeasurementDisplayTypes.Conductivity:
                case TQMeasurementDisplayTypes.MeasurementValues:

                    if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(timeseries.SensorID))
                    {
                        var baseValueAnnotation = TQPlotHelper.BaseValueAnnotation(index); // annotation baseline
                        Plot.Annotations.Add(baseValueAnnotation); // add annotation to plot
                        _basevalueannotation.Add(timeseries.SensorID, baseValueAnnotation);

                        // The start and end point get identical handler sets, so dragging either
                        // one by mouse or touch goes through the same OnMouse and OnTouch methods.
                        var basePointStartAnnotation = TQPlotHelper.BasePointAnnotation(index); // annotation start point
                        basePointStartAnnotation.MouseDown += OnMouseDown;

                        basePointStartAnnotation.MouseMove += OnMouseMove;

                        basePointStartAnnotation.MouseUp += OnMouseUp;

                        basePointStartAnnotation.TouchStarted += OnTouchStarted;

                        basePointStartAnnotation.TouchDelta += OnTouchDelta;

                        basePointStartAnnotation.TouchCompleted += OnTouchCompleted;

                        // The point annotations are only registered per sensor here; this method
                        // adds just the base line to Plot.Annotations.
                        _basepointstartannotation.Add(timeseries.SensorID, basePointStartAnnotation);

                        var basePointEndAnnotation = TQPlotHelper.BasePointAnnotation(index); // annotation end point
                        basePointEndAnnotation.MouseDown += OnMouseDown;

                        basePointEndAnnotation.MouseMove += OnMouseMove;

                        basePointEndAnnotation.MouseUp += OnMouseUp;

                        basePointEndAnnotation.TouchStarted += OnTouchStarted;

                        basePointEndAnnotation.TouchDelta += OnTouchDelta;

                        basePointEndAnnotation.TouchCompleted += OnTouchCompleted;

                        _basepointendannotation.Add(timeseries.SensorID, basePointEndAnnotation);
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds an offset line only for Conductivity and MeasurementValues display, only in
        /// constant-rate injection mode, and only for sensors listed in the setup's constant rate
        /// list. The same duplicate-key rule as in AddBaseValues applies to
        /// _constantrateoffsetannotation.
        /// </summary>
        private void AddConstantRateOffset(TQTimeSeriesObject timeseries, int index)
        {
            switch (ConfigSession.TQMeasurementDisplayType)
            {
                case TQMeasurementDisplayTypes.Conductivity:
                case TQMeasurementDisplayTypes.MeasurementValues:

                    if (_measurement.MeasurementSetup.InjectionMode == TQInjectionModes.ConstantRate && _measurement.MeasurementSetup.ConstantRateList.ContainsKey(timeseries.SensorID))
                    {
                        // Reuses the base-value annotation factory, so the offset line for this
                        // index is built the same way as a base line.
                        var constantRateOffsetAnnotation = TQPlotHelper.BaseValueAnnotation(index); // annotation constant rate offset
                        Plot.Annotations.Add(constantRateOffsetAnnotation); // add annotation to plot
                        _constantrateoffsetannotation.Add(timeseries.SensorID, constantRateOffsetAnnotation);
                    }
                    break;
            }
        }

        /// <summary>
        /// Does nothing while plot areas are switched off in Config or for display types other than
        /// the four listed.
        /// </summary>
        public void UpdateAreas()
        {
            if (!Config.PlotArea)
                return;

            switch (ConfigSession.TQMeasurementDisplayType)
            {
                case TQMeasurementDisplayTypes.Conductivity:
                case TQMeasurementDisplayTypes.MeasurementValues:
                case TQMeasurementDisplayTypes.Concentration:
                case TQMeasurementDisplayTypes.Discharge:
                    
                    // i counts every time series in enumeration order, including inactive and
                    // background ones, so the index handed to MeasurementAreaSeries follows the
                    // series' position in _measurement.TimeSeries. For example, with a background
                    // series A followed by an active series B, B gets index 1.
                    var i= 0;
                    foreach (var ts in _measurement.TimeSeries)
                    {
                        // An area series is created at most once per sensor; later calls reuse the
                        // stored one.
                        if (ts.Value.IsActive && !ts.Value.IsBackground && !_areaseries.ContainsKey(ts.Key))
                        {
                            var areaserie = TQPlotHelper.MeasurementAreaSeries(i, LngMng.GetString("ParamTime"), TQPlotHelper.FormatValue(TQMeasurementMode), _verticalaxis.Unit);
                            Plot.Series.Add(areaserie);
                            _areaseries.Add(ts.Key, areaserie);
                        }

                        // Called for every series. UpdateArea returns early for sensors that lack
                        // either a line or an area series, such as inactive ones that never got an
                        // area series.
                        UpdateArea(ts.Key);
                        
                        i++;
                    }
                    
                    break;
            }
        }

        /// <summary>
        /// Rebuilds one sensor's area from its plotted line. It needs both a line series and an
        /// area series for the sensor, otherwise it returns without changes.
        /// </summary>
        public void UpdateArea(string sensorid)
        {
            if (!Config.PlotArea)
                return;

            if (!_lineseries.ContainsKey(sensorid) || !_areaseries.ContainsKey(sensorid))
                return;
            
            var lineserie = _lineseries[sensorid];
            var areaserie = _areaseries[sensorid];

            var linepoints = lineserie.Points;

            areaserie.Title = string.Format("{0} {1}", TQConvertObject.Instance.BaseValueLabel(TQMeasurementMode, false), lineserie.Title);
            // Both edges are rebuilt from scratch on every call. Points is the upper edge, taken
            // from the line, and Points2 is the lower edge. Reverse2 makes OxyPlot run the lower
            // edge backwards, so the two edges close into one polygon.
            areaserie.Points.Clear();
            areaserie.Points2.Clear();
            areaserie.Reverse2 = true;

            // A background edge is used only in Conductivity and MeasurementValues display and
            // only when the measurement has a background. The stored background line is preferred
            // and BackgroundLineSeries is the fallback. If both are missing, backgroundserie stays
            // null and the base-value path below is taken.
            LineSeries backgroundserie = null;
            switch (ConfigSession.TQMeasurementDisplayType)
            {
                case TQMeasurementDisplayTypes.Conductivity:
                case TQMeasurementDisplayTypes.MeasurementValues:

                    if (_measurement.HasBackground)
                    {
                        if (_backgroundlineseries.ContainsKey(sensorid))
                        {
                            backgroundserie = _backgroundlineseries[sensorid];
                        }
                        backgroundserie = backgroundserie ?? BackgroundLineSeries();
                    }
                    break;
            }

            if (backgroundserie == null)
            {
                // Without line points, or without base values for this sensor, the area stays
                // empty.
                if (linepoints.Count < 1)
                   return;

                // point1 holds the previous valid line point during the loops below. It starts as
                // the first point, so the first iteration compares that point with itself and adds
                // no crossing.
                var point1 = linepoints.First();

                if (!_measurement.MeasurementSetup.BaseValueList.ContainsKey(sensorid))
                    return;

                var basevaluepoints = _measurement.MeasurementSetup.BaseValueList[sensorid];

                // Zeitsynchron
                bool samepoint = false;
                double zero = double.NaN;
                // Chooses between a horizontal base line at height zero (samepoint) and a sloped
                // one. Measurement display uses the converted base value when the start and end
                // values are equal, while concentration and discharge always use 0. Any other
                // display type leaves samepoint false and takes the sloped path.
                switch (ConfigSession.TQMeasurementDisplayType)
                {
                    case TQMeasurementDisplayTypes.Conductivity:
                    case TQMeasurementDisplayTypes.MeasurementValues:

                        if (basevaluepoints.LinePointStart.Value == basevaluepoints.LinePointEnd.Value)
                        {
                            samepoint = true;
                            zero = TQPlotHelper.ConvertValue(basevaluepoints.LinePointStart.Value, TQMeasurementMode);
                        }
                        break;
                    
                    case TQMeasurementDisplayTypes.Concentration:
                    case TQMeasurementDisplayTypes.Discharge:

                        samepoint = true;
                        zero = 0;
                        break;
                }

                if (samepoint) // Zeitsynchron
                {
                    double y0 = zero;
                    
                    foreach (DataPoint point2 in linepoints)
                    {
                        // NaN points are skipped without updating point1, so any crossing is
                        // checked against the last valid point.
                        if (double.IsNaN(point2.Y))
                            continue;
                        
                        // The line rises through the base line here, so the crossing point opens
                        // the area in both edges before point2 is added. The result of
                        // LinearInterpolationY is used as the X coordinate of that crossing.
                        if (point1.Y < y0 && point2.Y > y0)
                        {
                            var newpoint = new DataPoint(TQPlotHelper.LinearInterpolationY(point1, point2, y0), y0);
                            areaserie.Points.Add(newpoint);
                            areaserie.Points2.Add(newpoint);
                        }

                        // Only points on or above the base line belong to the upper edge, while
                        // the lower edge gets the base line height at every valid X.
                        if (point2.Y >= y0)
                        {
                            areaserie.Points.Add(point2);
                        }

                        areaserie.Points2.Add(new DataPoint(point2.X, y0));
                        
                        // The line falls through the base line here, so the crossing closes the
                        // area after point2's base projection has been added.
                        if (point1.Y > y0 && point2.Y < y0)
                        {
                            var newpoint = new DataPoint(TQPlotHelper.LinearInterpolationY(point1, point2, y0), y0);
                            areaserie.Points.Add(newpoint);
                            areaserie.Points2.Add(newpoint);
                        }

                        point1 = point2;
                    }
                }
                else // Zeitversetzt
                {
                    // The base line runs through the converted start and end base values, placed
                    // at their time stamps on the date-time axis.
                    var startPoint = new DataPoint(DateTimeAxis.ToDouble(basevaluepoints.LinePointStart.TimeStamp), TQPlotHelper.ConvertValue(basevaluepoints.LinePointStart.Value, TQMeasurementMode));
                    var endPoint = new DataPoint(DateTimeAxis.ToDouble(basevaluepoints.LinePointEnd.TimeStamp), TQPlotHelper.ConvertValue(basevaluepoints.LinePointEnd.Value, TQMeasurementMode));

                    // Line
                    double a = (endPoint.Y - startPoint.Y) / (endPoint.X - startPoint.X);
                    // a is the slope and b the intercept of the base line, so a * x + b is its
                    // value at time x. For example, start (0, 1) and end (10, 3) give a = 0.2 and
                    // b = 3 - 2 = 1, which puts the base line at 2 at x = 5.
                    double b = endPoint.Y - a * endPoint.X;

                    // The lower edge starts and ends at the base points themselves, and these can
                    // lie outside the time range of the line.
                    areaserie.Points2.Add(startPoint);

                    // If the line starts above the base line, the upper edge first drops to the
                    // base line at that X, so the area starts closed.
                    var newpoint1 = linepoints.First();
                    if (newpoint1.Y > a * newpoint1.X + b)
                    {
                        areaserie.Points.Add(new DataPoint(newpoint1.X, a * newpoint1.X + b));
                    }

                    foreach (DataPoint point2 in linepoints)
                    {
                        if (double.IsNaN(point2.Y))
                            continue;

                        // Zuerst vom Rand
                        if (point2.Y > a * point2.X + b && point1.Y < a * point1.X + b)
                        {
                            // For a rising crossing, the intersection of the segment point1-point2
                            // with the base line segment opens the area in both edges.
                            var newpoint = TQPlotHelper.Intersection(point1, point2, startPoint, endPoint);
                            areaserie.Points.Add(newpoint);
                            areaserie.Points2.Add(newpoint);
                        }

                        if (point2.Y >= a * point2.X + b)
                        {
                            areaserie.Points.Add(point2);
                        }
                        
                        areaserie.Points2.Add(new DataPoint(point2.X, a * point2.X + b));

                        // Dann zum Rand
                        if (point2.Y < a * point2.X + b && point1.Y > a * point1.X + b)
                        {
                            // For a falling crossing, the same intersection closes the area after
                            // point2's projection onto the base line.
                            var newpoint = TQPlotHelper.Intersection(point1, point2, startPoint, endPoint);
                            areaserie.Points.Add(newpoint);
                            areaserie.Points2.Add(newpoint);
                        }
                        
                        point1 = point2;
                    }

                    // Closes the upper edge down to the base line at its last X when it ends above
                    // it. The Count check covers a line that never rose above the base line.
                    if (areaserie.Points.Count > 0)
                    {
                        newpoint1 = areaserie.Points.Last();
                        if (newpoint1.Y > a * newpoint1.X + b)
                        {
                            areaserie.Points.Add(new DataPoint(newpoint1.X, a * newpoint1.X + b));
                        }
                    }

                    areaserie.Points2.Add(endPoint);
                }
            }
            else
            {
                // Walks the line and background points together by time. The upper edge gets line
                // values where the line is on or above the background, and the lower edge gets the
                // matching background values. Stretches where the line is below are cut off with
                // NaN points in both edges, which separate the patches.
                var backgroundpoints = backgroundserie.Points;

                if (backgroundpoints.Count > 0)
                {
                    // k is the first background point not yet consumed and only moves forward, so
                    // the walk relies on both point lists being ordered by X. firstpoint is true
                    // while no patch is open, and lastareapoint records whether the last pair
                    // added lay on or above the background.
                    int k = 0;
                    bool firstpoint = true;
                    bool lastareapoint = false;
                    for (int i = 0; i < linepoints.Count; i++)
                    {
                        var point1 = linepoints[i];
                        var starttime = backgroundpoints.First().X;

                        // Line points earlier than the first background point are skipped.
                        if (point1.X >= starttime)
                        {
                            for (int j = k; j < backgroundpoints.Count; j++)
                            {
                                var point2 = backgroundpoints[j];

                                var difftime = point2.X - point1.X;

                                // ZeitGLEICH
                                if (difftime.Equals(0))
                                {
                                    // When both points share a time stamp, they are compared
                                    // directly.
                                    if (point1.Y >= point2.Y)
                                    {
                                        if (firstpoint)
                                        {
                                            // When a patch opens, it starts at the crossing of the
                                            // previous line and background segments if that
                                            // crossing lies between the two line points. At the
                                            // first background point, the background point itself
                                            // starts the upper edge instead.
                                            if (i > 0 && j > 0)
                                            {
                                                var intersection = TQPlotHelper.Intersection(linepoints[i - 1], point1, backgroundpoints[j - 1], point2); // Schnittpunkt
                                                if (intersection.X >= linepoints[i - 1].X && intersection.X < point1.X)
                                                {
                                                    areaserie.Points.Add(intersection);

                                                    areaserie.Points2.Add(intersection);
                                                }
                                            }
                                            else if (i > 0 && j == 0)
                                            {
                                                areaserie.Points.Add(point2);
                                            }
                                            firstpoint = false;
                                        }

                                        areaserie.Points.Add(point1);

                                        areaserie.Points2.Add(point2);

                                        lastareapoint = true;
                                    }
                                    else
                                    {
                                        // When the line is below the background, an open patch is
                                        // closed by the crossing. NaN points then end it, and
                                        // resetting firstpoint lets the next patch open.
                                        if (areaserie.Points.Count > 0)
                                        {
                                            if (lastareapoint)
                                            {
                                                var intersection = TQPlotHelper.Intersection(linepoints[i - 1], point1, backgroundpoints[j - 1], point2); // Schnittpunkt
                                                if (intersection.X < point1.X)
                                                {
                                                    areaserie.Points.Add(intersection);

                                                    areaserie.Points2.Add(intersection);
                                                }

                                                lastareapoint = false;
                                            }

                                            areaserie.Points.Add(new DataPoint(point1.X, double.NaN));

                                            areaserie.Points2.Add(new DataPoint(point2.X, double.NaN));

                                            firstpoint = true;
                                        }
                                    }

                                    // The background point is consumed and the walk moves on to
                                    // the next line point.
                                    k++;

                                    break;
                                }

                                // Background-Punkt ist frueher
                                if (difftime < 0)
                                {
                                    // The background point lies between the previous and the
                                    // current line point, so the line is interpolated at its time.
                                    // With no previous line point there is nothing to interpolate,
                                    // and the point is only consumed.
                                    if (i > 0)
                                    {
                                        // Schnittpunkt früherer Punkt
                                        if (firstpoint)
                                        {
                                            if (j > 0)
                                            {
                                                var intersection = TQPlotHelper.Intersection(linepoints[i - 1], point1, backgroundpoints[j - 1], point2); // Schnittpunkt
                                                // The crossing is accepted only inside the previous
                                                // background segment.
                                                if (intersection.X >= backgroundpoints[j - 1].X && intersection.X <= point2.X)
                                                {
                                                    areaserie.Points.Add(intersection);

                                                    areaserie.Points2.Add(intersection);

                                                    firstpoint = false;
                                                }
                                            }
                                        }

                                        // Background-Wert auf this-Zeit kommen
                                        var interpolationvalue = TQPlotHelper.LinearInterpolationX(linepoints[i - 1], point1, point2.X);
                                        // If the line is on or above the background at this time,
                                        // the interpolated line value and the background point
                                        // form one more pair of edge points.
                                        if (interpolationvalue >= point2.Y)
                                        {
                                            areaserie.Points.Add(new DataPoint(point2.X, interpolationvalue));

                                            areaserie.Points2.Add(point2);

                                            lastareapoint = true;

                                        }
                                        else
                                        {
                                            // An open patch below the background is closed by the
                                            // crossing and then ended with NaN points at the
                                            // background point's time.
                                            if (!firstpoint)
                                            {
                                                if (lastareapoint)
                                                {
                                                    var intersection = TQPlotHelper.Intersection(linepoints[i - 1], point1, backgroundpoints[j - 1], point2); // Schnittpunkt
                                                    if (intersection.X < point1.X)
                                                    {
                                                        areaserie.Points.Add(intersection);

                                                        areaserie.Points2.Add(intersection);
                                                    }

                                                    lastareapoint = false;
                                                }

                                                areaserie.Points.Add(new DataPoint(point2.X, double.NaN));

                                                areaserie.Points2.Add(new DataPoint(point2.X, double.NaN));

                                                firstpoint = true;
                                            }
                                        }

                                    }

                                    // Unlike the equal-time case, the inner loop goes on, so every
                                    // background point before the current line point is handled.
                                    k++;
                                }
                                else // Line-Punkt ist frueher
                                {
                                    // The line point lies before the background point, so the
                                    // background is interpolated between backgroundpoints[j - 1]
                                    // and point2 at the line's time. k is not advanced, so the
                                    // same background point is compared with the next line point.
                                    if (j > 0)
                                    {
                                        var interpolationvalue = TQPlotHelper.LinearInterpolationX(backgroundpoints[j - 1], point2, point1.X); // Background-Wert auf this-Zeit kommen

                                        if (interpolationvalue <= point1.Y)
                                        {
                                            // The patch starts at the segment crossing only if
                                            // that crossing lies within the previous line segment.
                                            if (firstpoint)
                                            {
                                                if (i > 0)
                                                {
                                                    var intersection = TQPlotHelper.Intersection(linepoints[i - 1], point1, backgroundpoints[j - 1], point2); // Schnittpunkt
                                                    if (intersection.X >= linepoints[i - 1].X && intersection.X <= point1.X)
                                                    {
                                                        areaserie.Points.Add(intersection);

                                                        areaserie.Points2.Add(intersection);

                                                        firstpoint = false;
                                                    }
                                                }
                                            }

                                            areaserie.Points.Add(point1);

                                            areaserie.Points2.Add(new DataPoint(point1.X, interpolationvalue));

                                            break;
                                        }
                                        else
                                        {
                                            // Below the background with no open patch, nothing is
                                            // added; otherwise the patch is ended with NaN points
                                            // at the line point's time.
                                            if (firstpoint)
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                areaserie.Points.Add(new DataPoint(point1.X, double.NaN));

                                                areaserie.Points2.Add(new DataPoint(point1.X, double.NaN));

                                                firstpoint = true;
                                            }

                                            break;
                                        }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }


                }
            }
        }

        #endregion
        
        #region Methods

        /// <summary>
        /// Finds the background time series through the calculation helper and returns the line
        /// series already plotted for its sensor. It returns null when there is no background
        /// series or when its sensor has no line series, and UpdateArea then falls back to the
        /// base-value edge.
        /// </summary>
        private LineSeries BackgroundLineSeries()
        {
            var aBg = TQMeasurementCalculationHelper.BackgroundTimeSeries(_measurement);
            if (aBg != null)
            {
                if (_lineseries.ContainsKey(aBg.SensorID))
                {
                    return _lineseries[aBg.SensorID];
                }
            }

            return null;
        }

        #endregion
    }
}

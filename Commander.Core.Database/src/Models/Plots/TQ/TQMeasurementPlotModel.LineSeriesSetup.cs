/*
 * Builds and maintains the OxyPlot line series for a tracer measurement plot. AddLineSeries walks
 * the measurement's time series and creates, per active sensor, a measurement series and an
 * auxiliary series, plus background and constant-rate offset series when settings allow,
 * registering each in a dictionary keyed by sensor ID before UpdateLineSeries fills it.
 * UpdateDisplayType switches the session display type to one the measurement supports.
 * InvalidatePlot redraws and, while either x-range field is still NaN, derives the range from the
 * plotted line series.
 */
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.Convert;
using Commander.Core.Database.Helper.TQ.Plot;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;
using MvvmCross.ViewModels;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace Commander.Core.Database.Models.Plots.TQ
{
    public partial class TQMeasurementPlotModel : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Widens _minx/_maxx over all line series, with NaN meaning unset; a series whose MinX is
        /// zero or negative is skipped entirely, its MaxX included. Example: series spanning 10–200
        /// and 5–150 give _minx 5 and _maxx 200.
        /// </summary>
        private void UpdateMinMax()
        {
            foreach (var series in Plot.Series)
            {
                var s = series as LineSeries;
                if (s == null) continue;
                if (s.MinX <= 0) continue;
                if (double.IsNaN(_minx) || _minx > s.MinX) _minx = s.MinX;
                if (double.IsNaN(_maxx) || _maxx < s.MaxX) _maxx = s.MaxX;
            }
        }

        private void UpdateDisplayType()
        {
            bool update = false;
            // Only Discharge, which needs constant-rate injection, and Temperature, which needs
            // temperature data, can be rejected here; any other display type is kept.
            switch (ConfigSession.TQMeasurementDisplayType)
            {
                case TQMeasurementDisplayTypes.Discharge:
                    if (_measurement.MeasurementSetup.InjectionMode != TQInjectionModes.ConstantRate) update = true;
                    break;
                case TQMeasurementDisplayTypes.Temperature:
                    if (!_measurement.HasTemperature) update = true;
                    break;
            }
            if (!update) return;
            // Fluorescence falls back to MeasurementValues; every other mode falls back to
            // Conductivity.
            switch (_tqmeasurementmode)
            {
                case TQMeasurementModes.None:
                case TQMeasurementModes.Conductivity:
                default:
                    ConfigSession.TQMeasurementDisplayType = TQMeasurementDisplayTypes.Conductivity;
                    break;
                case TQMeasurementModes.Fluorescence:
                    ConfigSession.TQMeasurementDisplayType = TQMeasurementDisplayTypes.MeasurementValues;
                    break;
            }
        }

        public void InvalidatePlot()
        {
            UpdateSelection();
            Plot.InvalidatePlot(true);
            // Once both bounds are set, later calls skip recomputing them, so the range reflects
            // the series present at the first successful computation.
            if (!double.IsNaN(_minx) && !double.IsNaN(_maxx)) return;
            UpdateMinMax();
        }

        private void AddLineSeries()
        {
            // seriesid advances for inactive series too, so each index matches the position in
            // TimeSeries; with the second entry inactive, the third still gets 2.
            var seriesid = 0;
            foreach (var timeseries in _measurement.TimeSeries)
            {
                if (timeseries.Value.IsActive) AddLineSeries(timeseries.Value, seriesid);
                seriesid++;
            }

            // Base values and constant-rate offsets are added only when the measurement has no
            // background and no background series exists yet.
            if (_measurement.HasBackground) return;
            seriesid = 0;
            if (BackgroundLineSeries() != null) return;
            foreach (var timeseries in _measurement.TimeSeries)
            {
                if (timeseries.Value.IsActive)
                {
                    AddBaseValues(timeseries.Value, seriesid);
                    AddConstantRateOffset(timeseries.Value, seriesid);
                }
                seriesid++;
            }
        }

        private void AddLineSeries(TQTimeSeriesObject timeseries, int index)
        {
            var sensorlabel = "";
            // The title stays empty when no sensor matches the time series' SensorID.
            foreach (var sensor in _measurement.Sensors) if (sensor.SensorID == timeseries.SensorID) { sensorlabel = sensor.Label; break; }
            
            var measurementseries = TQPlotHelper.MeasurementSeries(index, LngMng.GetString("ParamTime"), TQPlotHelper.FormatValue(TQMeasurementMode), _verticalaxis.Unit, true, timeseries.IsBackground);
            // Dictionary Add throws if this SensorID is already registered, so each sensor may
            // contribute only one time series per build.
            measurementseries.Title = sensorlabel; Plot.Series.Insert(0, measurementseries);_lineseries.Add(timeseries.SensorID, measurementseries);

            // Same as the measurement series except for the fifth argument, false instead of true.
            var lineseries = TQPlotHelper.MeasurementSeries(index, LngMng.GetString("ParamTime"), TQPlotHelper.FormatValue(TQMeasurementMode), _verticalaxis.Unit, false, timeseries.IsBackground);
            lineseries.Title = sensorlabel; Plot.Series.Insert(0, lineseries); _auxlineseries.Add(timeseries.SensorID, lineseries);

            if (ConfigSession.ModuleTracerBackground && 
                ConfigSession.ModuleTracerBackgroundValueOffset && 
                _measurement.HasBackground && !timeseries.IsBackground)
            {
                var backgroundlineseries = TQPlotHelper.MeasurementSeries(index, LngMng.GetString("ParamTime"), TQPlotHelper.FormatValue(TQMeasurementMode), _verticalaxis.Unit, true, timeseries.IsBackground);
                backgroundlineseries.Title = string.Format("{0} {1}", TQConvertObject.Instance.BaseValueLabel(TQMeasurementMode, false), sensorlabel);
                Plot.Series.Insert(0, backgroundlineseries);
                _backgroundlineseries.Add(timeseries.SensorID, backgroundlineseries);

                // The constant-rate offset series exists only alongside a background series, since
                // this check is nested inside the background condition.
                if (ConfigSession.ModuleTracerConstantRate && _measurement.MeasurementSetup.InjectionMode == TQInjectionModes.ConstantRate)
                {
                    var constantrateoffsetlineseries = TQPlotHelper.MeasurementSeries(index, LngMng.GetString("ParamTime"), TQPlotHelper.FormatValue(TQMeasurementMode), _verticalaxis.Unit, true, timeseries.IsBackground);
                    constantrateoffsetlineseries.Title = string.Format("{0} {1}", LngMng.GetString("BaseConstantRateOffset"), sensorlabel);
                    Plot.Series.Insert(0, constantrateoffsetlineseries);
                    _constantrateoffsetlineseries.Add(timeseries.SensorID, constantrateoffsetlineseries);
                }
            }
            
            // Called after every dictionary entry for this sensor has been registered.
            UpdateLineSeries(timeseries.SensorID);
        }

        public void UpdateLineSeries()
        {
            // Runs for each sensor listed in the measurement, not only those whose time series
            // were active.
            foreach (var sensor in _measurement.Sensors) UpdateLineSeries(sensor.SensorID);
        }
    }
}

/*
 * Rebuilds the OxyPlot line series that show one sensor's time series in a tracer measurement
 * plot. The session display type picks what is plotted: raw or conductivity values,
 * background-corrected concentration, a discharge rate derived from the tracer injection rate, or
 * temperature. UpdateLineSeries clears and refills two series per sensor: the aux series gets
 * every sample, while the main series gets only samples inside the measurement's calculation
 * window, with NaN points inserted so OxyPlot breaks the line at time gaps. When the background
 * module, its value offset option and the measurement's background are all present, it then
 * refreshes the background series and, from that series' points, the constant-rate offset series,
 * so those two calls must run in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MvvmCross.ViewModels;

using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;

using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Database.Helper.TQ.Plot;
using Commander.Core.Database.Helper.TQ.Measurement;

namespace Commander.Core.Database.Models.Plots.TQ
{
    public partial class TQMeasurementPlotModel : MvxNotifyPropertyChanged
    {
        #region Public Functions

        /// <summary>
        /// Refills both plotted series for sensorid. The early returns in the concentration and
        /// discharge paths happen after the series were cleared, so they leave empty series and
        /// also skip the background refresh at the end. A sensor with no series, or no time series,
        /// still reaches that refresh.
        /// </summary>
        public void UpdateLineSeries(String sensorid)
        {
            // Both dictionaries must hold the id. If either lacks it, no series is touched and
            // control goes straight to the background check at the end.
            if (_lineseries.ContainsKey(sensorid) && _auxlineseries.ContainsKey(sensorid))
            {
                LineSeries items = _lineseries[sensorid];
                // Clearing happens before any early return, so a sensor whose data cannot be
                // plotted ends up with empty series instead of keeping the points from the
                // previous call.
                items.Points.Clear();

                LineSeries aux = _auxlineseries[sensorid];
                aux.Points.Clear();

                double calculationstart = DateTimeAxis.ToDouble(_measurement.CalculationStartTimestamp);
                double calculationend = DateTimeAxis.ToDouble(_measurement.CalculationEndTimestamp);
                // gap is set when a time jump is seen and is cleared only once a NaN break has
                // been written to the main series. A jump detected before the window opens
                // therefore still produces a break before the first in-window point.
                bool gap = false;

                // last holds the previous sample for the gap test. It is assigned at the end of
                // every iteration of each gap-checking loop, so it is non-null whenever i > 0.
                TQMeasurementValueObject last = null;
                if (_measurement.TimeSeries.ContainsKey(sensorid))
                {
                    TQTimeSeriesObject tstimeseries = _measurement.TimeSeries[sensorid];
                    // The value list is rebuilt from the time series on every call. The background
                    // branch of the concentration path replaces it with an interpolated list.
                    List<TQMeasurementValueObject> tstmv = tstimeseries.CalcMeasurementValuesList();
                    // The display type decides the plotted quantity. A type not listed here falls
                    // to default and leaves both series empty.
                    switch (ConfigSession.TQMeasurementDisplayType)
                    {
                        // Raw measurement values and conductivity share one path, both converted
                        // by TQPlotHelper.ConvertValue according to TQMeasurementMode.
                        case TQMeasurementDisplayTypes.MeasurementValues:
                        case TQMeasurementDisplayTypes.Conductivity:
                            {
                                for (int i = 0; i < tstmv.Count; i++)
                                {
                                    if (i > 0)
                                    {
                                        // Gap detection compares each sample with the one before
                                        // it. Example with a limit of 60: samples at 10:00:00 and
                                        // 10:01:00 are 60 s apart, which counts as a gap in Grayed
                                        // mode (>=) but not in Blank mode (>).
                                        switch (Config.MeasurementGapMode)
                                        {
                                            // Grayed only raises the flag. The aux series stays
                                            // continuous across the jump, and only the main series
                                            // gets a break.
                                            case TQMeasurementGapModes.Grayed:
                                                {
                                                    if (tstmv[i].TimeStamp.Subtract(last.TimeStamp).TotalSeconds >= Config.MeasurementGapLimit)
                                                    {
                                                        gap = true;
                                                    }
                                                }
                                                break;

                                            // Blank also breaks the aux series by adding a NaN
                                            // point one second before the current sample, because
                                            // an OxyPlot LineSeries does not connect its line
                                            // across NaN points.
                                            case TQMeasurementGapModes.Blank:
                                                {
                                                    if (tstmv[i].TimeStamp.Subtract(last.TimeStamp).TotalSeconds > Config.MeasurementGapLimit)
                                                    {
                                                        gap = true;

                                                        DataPoint pointaux = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp.AddSeconds(-1)), Double.NaN);
                                                        aux.Points.Add(pointaux);
                                                    }
                                                }
                                                break;
                                        }
                                    }

                                    // X is the sample time on the axis scale, and Y is the value
                                    // after mode conversion.
                                    DataPoint point = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp), TQPlotHelper.ConvertValue(tstmv[i].Value, TQMeasurementMode));
                                    // The aux series takes every sample, whether or not it lies
                                    // inside the calculation window.
                                    aux.Points.Add(point);

                                    // Only samples inside the calculation window reach the main
                                    // series. Samples outside it are still used for gap detection
                                    // through last.
                                    if (point.X >= calculationstart && point.X <= calculationend)
                                    {
                                        // The NaN point lies one second before the sample, so it
                                        // falls between the two sides of the jump and the line
                                        // restarts at this sample.
                                        if (gap)
                                        {
                                            DataPoint pointaux = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp.AddSeconds(-1)), Double.NaN);
                                            items.Points.Add(pointaux);

                                            gap = false;
                                        }
                                        items.Points.Add(point);
                                    }

                                    // Updated for every sample, including samples outside the
                                    // window, so the next gap test always measures against the
                                    // immediately preceding sample.
                                    last = tstmv[i];
                                }
                            }
                            break;
                        // Concentration subtracts a baseline and scales by the sensor's
                        // calibration coefficient. The baseline comes from the background time
                        // series when the measurement has one; otherwise it comes from the
                        // sensor's base value, either flat or a straight line.
                        case TQMeasurementDisplayTypes.Concentration:
                            {
                                // Get Sensor Factor
                                double sensorfactor = 1.0;
                                // The first calibration whose sensor id matches sets the factor.
                                // With no match the factor stays 1.0, so concentrations are
                                // plotted unscaled.
                                foreach (TQSensorCalibrationObject sc in _measurement.SensorCalibrations)
                                {
                                    if (sc.Sensor.SensorID == sensorid)
                                    {
                                        sensorfactor = sc.Coefficient;
                                        break;
                                    }
                                }

                                // Get Background TimeSeries
                                TQTimeSeriesObject background = TQMeasurementCalculationHelper.BackgroundTimeSeries(_measurement);
                                // A background series switches to the sample-by-sample subtraction
                                // below. Without one, the setup's base value is used instead.
                                if (background != null)
                                {
                                    // The background time series itself gets no points on this
                                    // path, so both of its series stay empty after clearing.
                                    if (!tstimeseries.IsBackground)
                                    {
                                        List<TQMeasurementValueObject> bmv = null;

                                        // With the value offset option on, this sensor's own
                                        // background values within the calculation window are
                                        // used. Otherwise the values of the shared background
                                        // series are used.
                                        if (ConfigSession.Instance.ModuleTracerBackgroundValueOffset)
                                        {
                                            bmv = tstimeseries.BackgroundMeasurementValuesList(_measurement.CalculationStartTimestamp, _measurement.CalculationEndTimestamp);
                                        }
                                        else
                                        {
                                            bmv = background.CalcMeasurementValuesList();
                                        }

                                        // Both lists are interpolated before matching, because a
                                        // point is produced only where a sensor sample and a
                                        // background value have exactly the same timestamp.
                                        tstmv = TQMeasurementCalculationHelper.InterpolateTimeSeries(tstmv, tstimeseries);
                                        bmv = TQMeasurementCalculationHelper.InterpolateTimeSeries(bmv, background);

                                        // j is a cursor into bmv that only moves forward. The walk
                                        // relies on both lists ascending in time, so each
                                        // background value is passed over at most once in total.
                                        int j = 0;
                                        for (int i = 0; i < tstmv.Count; i++)
                                        {
                                            TQMeasurementValueObject tsv = tstmv[i];
                                            // Samples earlier than the first background time get
                                            // no point in either series. An empty background list
                                            // produces no points at all.
                                            if (bmv.Count > 0 && tsv.TimeStamp >= bmv.First().TimeStamp)
                                            {
                                                for (int k = j; k < bmv.Count; k++)
                                                {
                                                    TQMeasurementValueObject bgv = bmv[k];
                                                    // Example: samples at t1, t2 and t3, background at
                                                    // t2 and t3. t1 fails the first-timestamp test. t2
                                                    // matches bmv[0], giving (value - background) *
                                                    // factor, and j becomes 1. t3 then matches bmv[1].
                                                    if ((bgv.TimeStamp - tsv.TimeStamp).Equals(TimeSpan.Zero))
                                                    {
                                                        // No gap test is made on this path, so no NaN breaks
                                                        // are inserted, and the gap mode and limit have no
                                                        // effect on concentration with a background.
                                                        DataPoint pointaux = new DataPoint(DateTimeAxis.ToDouble(tsv.TimeStamp), TQPlotHelper.ConvertConcentration((tsv.Value - bgv.Value) * sensorfactor, TQMeasurementMode));
                                                        aux.Points.Add(pointaux);

                                                        if (pointaux.X >= calculationstart && pointaux.X <= calculationend)
                                                        {
                                                            items.Points.Add(pointaux);
                                                        }

                                                        // The matched background value cannot match a later
                                                        // sample, so the cursor moves past it before leaving
                                                        // the scan.
                                                        j = j + 1;
                                                        break;
                                                    }
                                                    else if (bgv.TimeStamp > tsv.TimeStamp)
                                                    {
                                                        // A background time after the sample means this
                                                        // sample has no exact match. The cursor stays where
                                                        // it is, so the same background value is tried
                                                        // against the next sample.
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        // A background time before the sample can never
                                                        // match this or any later sample, so it is skipped
                                                        // for good.
                                                        j = j + 1;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Without a background series, the baseline comes from the
                                    // setup's base value stored for this sensor id.
                                    TQBaseValueObject basevalue = null;
                                    if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(sensorid))
                                    {
                                        basevalue = _measurement.MeasurementSetup.BaseValueList[sensorid];
                                    }

                                    // A sensor with no base value has nothing to subtract. The
                                    // else branch returns, leaving both series empty and skipping
                                    // the background refresh.
                                    if (basevalue != null)
                                    {
                                        // Equal start and end values are taken as a flat baseline,
                                        // and basevalue.Value is subtracted from every sample. The
                                        // line point values serve only for this test.
                                        if (basevalue.LinePointStart.Value == basevalue.LinePointEnd.Value)
                                        {
                                            for (int i = 0; i < tstmv.Count; i++)
                                            {
                                                if (i > 0)
                                                {
                                                    // Same gap rule as the value path: Grayed breaks
                                                    // only the main series, and Blank breaks the aux
                                                    // series too.
                                                    switch (Config.MeasurementGapMode)
                                                    {
                                                        case TQMeasurementGapModes.Grayed:
                                                            {
                                                                if (tstmv[i].TimeStamp.Subtract(last.TimeStamp).TotalSeconds >= Config.MeasurementGapLimit)
                                                                {
                                                                    gap = true;
                                                                }
                                                            }
                                                            break;

                                                        case TQMeasurementGapModes.Blank:
                                                            {
                                                                if (tstmv[i].TimeStamp.Subtract(last.TimeStamp).TotalSeconds > Config.MeasurementGapLimit)
                                                                {
                                                                    gap = true;

                                                                    DataPoint pointaux = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp.AddSeconds(-1)), Double.NaN);
                                                                    aux.Points.Add(pointaux);
                                                                }
                                                            }
                                                            break;
                                                    }
                                                }

                                                // Concentration is (sample - base) * factor, then
                                                // converted by ConvertConcentration for the current
                                                // mode. Example: sample 2.5, base 0.5 and factor 0.8
                                                // give 1.6 before conversion.
                                                DataPoint point = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp), TQPlotHelper.ConvertConcentration(((tstmv[i].Value - basevalue.Value) * sensorfactor), TQMeasurementMode));
                                                aux.Points.Add(point);

                                                // The window filter and the NaN break before the
                                                // first in-window point after a gap match the value
                                                // path.
                                                if (point.X >= calculationstart && point.X <= calculationend)
                                                {
                                                    if (gap)
                                                    {
                                                        DataPoint pointaux = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp.AddSeconds(-1)), Double.NaN);
                                                        items.Points.Add(pointaux);

                                                        gap = false;
                                                    }

                                                    items.Points.Add(point);
                                                }

                                                last = tstmv[i];
                                            }
                                        }
                                        else
                                        {
                                            // Otherwise the baseline is the straight line through
                                            // the two line points, with X in DateTimeAxis days.
                                            // Example: points (100, 2.0) and (200, 4.0) give slope
                                            // 0.02, and offset 4.0 - 0.02 * 200 = 0.
                                            double slope = (basevalue.LinePointEnd.Value - basevalue.LinePointStart.Value) / (DateTimeAxis.ToDouble(basevalue.LinePointEnd.TimeStamp) - DateTimeAxis.ToDouble(basevalue.LinePointStart.TimeStamp));
                                            // The offset is anchored at the end point, so the line
                                            // passes exactly through LinePointEnd.
                                            double offset = basevalue.LinePointEnd.Value - (slope * DateTimeAxis.ToDouble(basevalue.LinePointEnd.TimeStamp));

                                            for (int i = 0; i < tstmv.Count; i++)
                                            {
                                                if (i > 0)
                                                {
                                                    switch (Config.MeasurementGapMode)
                                                    {
                                                        case TQMeasurementGapModes.Grayed:
                                                            {
                                                                if (tstmv[i].TimeStamp.Subtract(last.TimeStamp).TotalSeconds >= Config.MeasurementGapLimit)
                                                                {
                                                                    gap = true;
                                                                }
                                                            }
                                                            break;

                                                        case TQMeasurementGapModes.Blank:
                                                            {
                                                                if (tstmv[i].TimeStamp.Subtract(last.TimeStamp).TotalSeconds > Config.MeasurementGapLimit)
                                                                {
                                                                    gap = true;

                                                                    DataPoint pointaux = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp.AddSeconds(-1)), Double.NaN);
                                                                    aux.Points.Add(pointaux);
                                                                }
                                                            }
                                                            break;
                                                    }
                                                }

                                                // The baseline is evaluated at each sample's own
                                                // time. With the example line, a sample at x = 150
                                                // gets a base of 3.0.
                                                double base_value = (slope * DateTimeAxis.ToDouble(tstmv[i].TimeStamp)) + offset;
                                                DataPoint point = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp), TQPlotHelper.ConvertConcentration(((tstmv[i].Value - base_value) * sensorfactor), TQMeasurementMode));
                                                aux.Points.Add(point);

                                                if (point.X >= calculationstart && point.X <= calculationend)
                                                {
                                                    if (gap)
                                                    {
                                                        DataPoint pointaux = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp.AddSeconds(-1)), Double.NaN);
                                                        items.Points.Add(pointaux);

                                                        gap = false;
                                                    }
                                                    items.Points.Add(point);
                                                }

                                                last = tstmv[i];
                                            }
                                        }
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                            }
                            break;
                        // Discharge plots one rate per sample: the tracer injection rate divided
                        // by the scaled rise of the sample above its baseline. Samples outside the
                        // index range, and samples without a positive rise, are plotted as 0, not
                        // left out.
                        case TQMeasurementDisplayTypes.Discharge:
                            {
                                // Same first-match calibration lookup as the concentration path,
                                // defaulting to 1.0.
                                double sensorfactor = 1.0;
                                foreach (TQSensorCalibrationObject sc in _measurement.SensorCalibrations)
                                {
                                    if (sc.Sensor.SensorID == sensorid)
                                    {
                                        sensorfactor = sc.Coefficient;
                                        break;
                                    }
                                }

                                // beginindex and endindex mark, as positions in tstmv, the samples
                                // that get a computed rate. A negative result from either call
                                // returns at once, leaving both series empty and skipping the
                                // background refresh.
                                int beginindex = TQMeasurementCalculationHelper.ConstantRateOffsetIndex(_measurement, sensorid, TQMeasurementCalculationTypes.LinearRegressionMean, true);
                                if (beginindex < 0)
                                    return;

                                int endindex = TQMeasurementCalculationHelper.ConstantRateOffsetIndex(_measurement, sensorid, TQMeasurementCalculationTypes.LinearRegressionMean, false);
                                if (endindex < 0)
                                    return;

                                TQTimeSeriesObject background = TQMeasurementCalculationHelper.BackgroundTimeSeries(_measurement);
                                // Here the background series only selects the branch. Baseline
                                // values are read from this sensor's own
                                // BackgroundMeasurementValues by exact sample timestamp, and tstmv
                                // is used without interpolation.
                                if (background != null)
                                {
                                    // Same gap handling as the other paths. The gap marker is
                                    // named pointauxgap because pointaux is the rate point later
                                    // in the loop.
                                    for (int i = 0; i < tstmv.Count; i++)
                                    {
                                        if (i > 0)
                                        {
                                            switch (Config.MeasurementGapMode)
                                            {
                                                case TQMeasurementGapModes.Grayed:
                                                    {
                                                        if (tstmv[i].TimeStamp.Subtract(last.TimeStamp).TotalSeconds >= Config.MeasurementGapLimit)
                                                        {
                                                            gap = true;
                                                        }
                                                    }
                                                    break;

                                                case TQMeasurementGapModes.Blank:
                                                    {
                                                        if (tstmv[i].TimeStamp.Subtract(last.TimeStamp).TotalSeconds > Config.MeasurementGapLimit)
                                                        {
                                                            gap = true;

                                                            DataPoint pointauxgap = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp.AddSeconds(-1)), Double.NaN);
                                                            aux.Points.Add(pointauxgap);
                                                        }
                                                    }
                                                    break;
                                            }
                                        }

                                        // Zero is the value for samples outside the index range
                                        // and for samples whose rise is zero or negative.
                                        double constantrate = 0.0;
                                        if (i >= beginindex && i <= endindex)
                                        {
                                            double ccobackground = Double.NaN;
                                            // A sample with no background entry at its timestamp
                                            // keeps NaN, fails the check below, and so is plotted
                                            // as 0, not as a break.
                                            if (tstimeseries.BackgroundMeasurementValues.ContainsKey(tstmv[i].TimeStamp))
                                            {
                                                ccobackground = tstimeseries.BackgroundMeasurementValues[tstmv[i].TimeStamp].Value;
                                            }

                                            if (!Double.IsNaN(ccobackground))
                                            {
                                                // The rise is the sample value minus the background
                                                // value at the same timestamp.
                                                double ccodiff = tstmv[i].Value - ccobackground;
                                                // Only a positive rise is divided into the injection
                                                // rate. A zero or negative rise leaves the rate at
                                                // 0.
                                                if (ccodiff > 0.0)
                                                {
                                                    // Example: injection rate 5, factor 0.5 and rise 0.2
                                                    // give 5 / 0.1 = 50, which passes the cap and is
                                                    // converted. A rise of 0.04 gives 250, which exceeds
                                                    // 100 and is plotted as 0.
                                                    constantrate = _measurement.MeasurementSetup.TracerInjectionRate / (sensorfactor * ccodiff);
                                                    // The 100 cap is tested on the unconverted rate,
                                                    // before ConvertDischarge is applied.
                                                    if (constantrate > 100.0)
                                                    {
                                                        constantrate = 0.0;
                                                    }
                                                    else
                                                    {
                                                        constantrate = TQPlotHelper.ConvertDischarge(constantrate);
                                                    }
                                                }
                                                else if (double.IsNaN(ccodiff))
                                                {
                                                    // A NaN rise, which here can only come from a NaN
                                                    // sample value, gives a NaN point, and that breaks
                                                    // the plotted line.
                                                    constantrate = Double.NaN;
                                                }
                                            }
                                        }

                                        // The rate point goes to aux for every sample and to the
                                        // main series only inside the calculation window.
                                        DataPoint pointaux = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp), constantrate);
                                        aux.Points.Add(pointaux);

                                        if (pointaux.X >= calculationstart && pointaux.X <= calculationend)
                                        {
                                            if (gap)
                                            {
                                                DataPoint pointauxgap = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp.AddSeconds(-1)), Double.NaN);
                                                items.Points.Add(pointauxgap);

                                                gap = false;
                                            }

                                            items.Points.Add(pointaux);
                                        }

                                        last = tstmv[i];
                                    }
                                }
                                else
                                {
                                    // Without a background series, the discharge baseline comes
                                    // from the setup's base value for this sensor, as in the
                                    // concentration path.
                                    TQBaseValueObject basevalue = null;
                                    if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(sensorid))
                                    {
                                        basevalue = _measurement.MeasurementSetup.BaseValueList[sensorid];
                                    }

                                    // A missing base value returns through the else branch, again
                                    // leaving both series empty and skipping the background
                                    // refresh.
                                    if (basevalue != null)
                                    {
                                        // A flat baseline, chosen by equal line point values,
                                        // subtracts basevalue.Value from each sample.
                                        if (basevalue.LinePointStart.Value == basevalue.LinePointEnd.Value)
                                        {
                                            for (int i = 0; i < tstmv.Count; i++)
                                            {
                                                if (i > 0)
                                                {
                                                    switch (Config.MeasurementGapMode)
                                                    {
                                                        case TQMeasurementGapModes.Grayed:
                                                            {
                                                                if (tstmv[i].TimeStamp.Subtract(last.TimeStamp).TotalSeconds >= Config.MeasurementGapLimit)
                                                                {
                                                                    gap = true;
                                                                }
                                                            }
                                                            break;

                                                        case TQMeasurementGapModes.Blank:
                                                            {
                                                                if (tstmv[i].TimeStamp.Subtract(last.TimeStamp).TotalSeconds > Config.MeasurementGapLimit)
                                                                {
                                                                    gap = true;

                                                                    DataPoint pointauxgap = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp.AddSeconds(-1)), Double.NaN);
                                                                    aux.Points.Add(pointauxgap);
                                                                }
                                                            }
                                                            break;
                                                    }
                                                }

                                                double constantrate = 0.0;
                                                // The same index range as the background branch
                                                // limits which samples get a computed rate.
                                                if (i >= beginindex && i <= endindex)
                                                {
                                                    // The rise above the flat base value goes through
                                                    // the same positivity test, 100 cap and conversion
                                                    // as in the background branch.
                                                    double ccodiff = tstmv[i].Value - basevalue.Value;
                                                    if (ccodiff > 0.0)
                                                    {
                                                        constantrate = _measurement.MeasurementSetup.TracerInjectionRate / (sensorfactor * ccodiff);

                                                        if (constantrate > 100.0)
                                                        {
                                                            constantrate = 0.0;
                                                        }
                                                        else
                                                        {
                                                            constantrate = TQPlotHelper.ConvertDischarge(constantrate);
                                                        }
                                                    }
                                                    else if (double.IsNaN(ccodiff))
                                                    {
                                                        constantrate = Double.NaN;
                                                    }
                                                }

                                                DataPoint pointaux = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp), constantrate);
                                                aux.Points.Add(pointaux);

                                                if (pointaux.X >= calculationstart && pointaux.X <= calculationend)
                                                {
                                                    if (gap)
                                                    {
                                                        DataPoint pointauxgap = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp.AddSeconds(-1)), Double.NaN);
                                                        items.Points.Add(pointauxgap);

                                                        gap = false;
                                                    }

                                                    items.Points.Add(pointaux);
                                                }

                                                last = tstmv[i];
                                            }
                                        }
                                        else
                                        {
                                            // Same straight-line baseline as the concentration
                                            // path: the slope comes from the two line points, and
                                            // the offset is anchored at the end point.
                                            double slope = (basevalue.LinePointEnd.Value - basevalue.LinePointStart.Value) / (DateTimeAxis.ToDouble(basevalue.LinePointEnd.TimeStamp) - DateTimeAxis.ToDouble(basevalue.LinePointStart.TimeStamp));
                                            double offset = basevalue.LinePointEnd.Value - (slope * DateTimeAxis.ToDouble(basevalue.LinePointEnd.TimeStamp));

                                            for (int i = 0; i < tstmv.Count; i++)
                                            {
                                                if (i > 0)
                                                {
                                                    switch (Config.MeasurementGapMode)
                                                    {
                                                        case TQMeasurementGapModes.Grayed:
                                                            {
                                                                if (tstmv[i].TimeStamp.Subtract(last.TimeStamp).TotalSeconds >= Config.MeasurementGapLimit)
                                                                {
                                                                    gap = true;
                                                                }
                                                            }
                                                            break;

                                                        case TQMeasurementGapModes.Blank:
                                                            {
                                                                if (tstmv[i].TimeStamp.Subtract(last.TimeStamp).TotalSeconds > Config.MeasurementGapLimit)
                                                                {
                                                                    gap = true;

                                                                    DataPoint pointauxgap = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp.AddSeconds(-1)), Double.NaN);
                                                                    aux.Points.Add(pointauxgap);
                                                                }
                                                            }
                                                            break;
                                                    }
                                                }

                                                double constantrate = 0.0;
                                                if (i >= beginindex && i <= endindex)
                                                {
                                                    // The baseline is evaluated at the sample's own
                                                    // time. The rise, the 100 cap and the conversion
                                                    // then match the other discharge paths.
                                                    double base_value = (slope * DateTimeAxis.ToDouble(tstmv[i].TimeStamp)) + offset;
                                                    double ccodiff = tstmv[i].Value - base_value;
                                                    if (ccodiff > 0.0)
                                                    {
                                                        constantrate = _measurement.MeasurementSetup.TracerInjectionRate / (sensorfactor * ccodiff);

                                                        if (constantrate > 100.0)
                                                        {
                                                            constantrate = 0.0;
                                                        }
                                                        else
                                                        {
                                                            constantrate = TQPlotHelper.ConvertDischarge(constantrate);
                                                        }
                                                    }
                                                    else if (double.IsNaN(ccodiff))
                                                    {
                                                        constantrate = Double.NaN;
                                                    }
                                                }

                                                DataPoint pointaux = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp), constantrate);
                                                aux.Points.Add(pointaux);

                                                if (pointaux.X >= calculationstart && pointaux.X <= calculationend)
                                                {
                                                    if (gap)
                                                    {
                                                        DataPoint pointauxgap = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp.AddSeconds(-1)), Double.NaN);
                                                        items.Points.Add(pointauxgap);

                                                        gap = false;
                                                    }

                                                    items.Points.Add(pointaux);
                                                }

                                                last = tstmv[i];
                                            }
                                        }
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                            }
                            break;
                        // Temperature plots each sample's Temperature through ConvertTemperature,
                        // with the same window filter and gap breaks as the value path. No
                        // calibration factor or baseline applies.
                        case TQMeasurementDisplayTypes.Temperature:
                            {
                                for (int i = 0; i < tstmv.Count; i++)
                                {
                                    if (i > 0)
                                    {
                                        switch (Config.MeasurementGapMode)
                                        {
                                            case TQMeasurementGapModes.Grayed:
                                                {
                                                    if (tstmv[i].TimeStamp.Subtract(last.TimeStamp).TotalSeconds >= Config.MeasurementGapLimit)
                                                    {
                                                        gap = true;
                                                    }
                                                }
                                                break;

                                            case TQMeasurementGapModes.Blank:
                                                {
                                                    if (tstmv[i].TimeStamp.Subtract(last.TimeStamp).TotalSeconds > Config.MeasurementGapLimit)
                                                    {
                                                        gap = true;

                                                        DataPoint pointaux = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp.AddSeconds(-1)), Double.NaN);
                                                        aux.Points.Add(pointaux);
                                                    }
                                                }
                                                break;
                                        }
                                    }

                                    DataPoint point = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp), TQPlotHelper.ConvertTemperature(tstmv[i].Temperature));
                                    aux.Points.Add(point);

                                    if (point.X >= calculationstart && point.X <= calculationend)
                                    {
                                        if (gap)
                                        {
                                            DataPoint pointaux = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp.AddSeconds(-1)), Double.NaN);
                                            items.Points.Add(pointaux);

                                            gap = false;
                                        }
                                        items.Points.Add(point);
                                    }

                                    last = tstmv[i];
                                }
                            }

                            break;
                        // Any other display type plots nothing, but the background refresh below
                        // still runs.
                        default:
                            break;
                    }
                }
            }

            // Runs whether or not the main series were rebuilt, but not after an early return.
            // Both module flags and HasBackground must all hold.
            if (ConfigSession.ModuleTracerBackground && ConfigSession.ModuleTracerBackgroundValueOffset && _measurement.HasBackground)
            {
                // The background series must be refreshed first, because the offset series is
                // built from the background series' current points.
                UpdateBackgroundLineSeries(sensorid);
                UpdateConstantRateOffsetLineSeries(sensorid);
            }
        }

        /// <summary>
        /// Rebuilds the background series for sensorid from the sensor's background values within
        /// the calculation window. Only the measurement-value and conductivity display types draw
        /// anything; for any other type the series is left empty after clearing. This series has no
        /// aux counterpart.
        /// </summary>
        private void UpdateBackgroundLineSeries(String sensorid)
        {
            // Only this sensor's background series is cleared and refilled. A sensor without one
            // is left as it is.
            if (_backgroundlineseries.ContainsKey(sensorid))
            {
                LineSeries items = _backgroundlineseries[sensorid];
                items.Points.Clear();

                double calculationstart = DateTimeAxis.ToDouble(_measurement.CalculationStartTimestamp);
                double calculationend = DateTimeAxis.ToDouble(_measurement.CalculationEndTimestamp);
                bool gap = false;

                TQMeasurementValueObject last = null;
                if (_measurement.TimeSeries.ContainsKey(sensorid))
                {
                    var tstimeseries = _measurement.TimeSeries[sensorid];
                    // The background list is already limited to the calculation window by its
                    // arguments, and the per-point window test below still applies.
                    var tstmv = tstimeseries.BackgroundMeasurementValuesList(_measurement.CalculationStartTimestamp, _measurement.CalculationEndTimestamp);
                    switch (ConfigSession.TQMeasurementDisplayType)
                    {
                        case TQMeasurementDisplayTypes.MeasurementValues:
                        case TQMeasurementDisplayTypes.Conductivity:
                            {
                                for (int i = 0; i < tstmv.Count; i++)
                                {
                                    if (i > 0)
                                    {
                                        // Both gap modes are handled alike here, with >=, because
                                        // there is no aux series to blank.
                                        switch (Config.MeasurementGapMode)
                                        {
                                            case TQMeasurementGapModes.Grayed:
                                            case TQMeasurementGapModes.Blank:
                                                {
                                                    // Example with a limit of 60: two points 90 s apart
                                                    // count as a gap unless the earlier one is exactly
                                                    // the calculation start or the later one is exactly
                                                    // the calculation end; in that case the segment is
                                                    // drawn connected.
                                                    if (tstmv[i].TimeStamp.Subtract(last.TimeStamp).TotalSeconds >= Config.MeasurementGapLimit)
                                                    {
                                                        // check start and endpoint otherwise do not print
                                                        if (!last.TimeStamp.Equals(_measurement.CalculationStartTimestamp))
                                                        {
                                                            if (!tstmv[i].TimeStamp.Equals(_measurement.CalculationEndTimestamp))
                                                            {
                                                                gap = true;
                                                            }
                                                        }
                                                    }
                                                }
                                                break;
                                        }
                                    }

                                    // Uses the same ConvertValue call and mode as the value path
                                    // of UpdateLineSeries.
                                    DataPoint point = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp), TQPlotHelper.ConvertValue(tstmv[i].Value, TQMeasurementMode));
                                    if (point.X >= calculationstart && point.X <= calculationend)
                                    {
                                        // As in the main series, a pending gap becomes a NaN point
                                        // one second before the first in-window point after it.
                                        if (gap)
                                        {
                                            DataPoint pointaux = new DataPoint(DateTimeAxis.ToDouble(tstmv[i].TimeStamp.AddSeconds(-1)), Double.NaN);
                                            items.Points.Add(pointaux);

                                            gap = false;
                                        }

                                        items.Points.Add(point);
                                    }
                                    // last is advanced for every point, so the next gap test
                                    // measures against the immediately preceding background value.
                                    last = tstmv[i];
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the offset series with the background series' points shifted by the sensor's
        /// constant-rate Offset, converted as a measurement value. It reads the background series
        /// as it currently stands, so calling it before UpdateBackgroundLineSeries shifts the
        /// previous background.
        /// </summary>
        public void UpdateConstantRateOffsetLineSeries(String sensorid)
        {
            // Needs the offset series, the background series and a constant-rate entry for the
            // sensor. If any is missing, the offset series is left untouched, not cleared.
            if (_constantrateoffsetlineseries.ContainsKey(sensorid) && _backgroundlineseries.ContainsKey(sensorid) && _constantrateoffsetlineseries.ContainsKey(sensorid) && _measurement.MeasurementSetup.ConstantRateList.ContainsKey(sensorid) && _measurement.MeasurementSetup.ConstantRateList.ContainsKey(sensorid))
            {
                LineSeries background = _backgroundlineseries[sensorid];
                LineSeries offset = _constantrateoffsetlineseries[sensorid];
                // Only the offset series is cleared, and the background series is only read.
                offset.Points.Clear();
                // The offset is converted once with ConvertValue, so the shift uses the same
                // conversion as the background values it is added to.
                double crv = TQPlotHelper.ConvertValue((_measurement.MeasurementSetup.ConstantRateList[sensorid].Offset), TQMeasurementMode);
                foreach (DataPoint point in background.Points)
                {
                    // Example: a background Y of 1.2 and a converted offset of 0.3 give 1.5. NaN
                    // break points stay NaN after the addition, so the background's gaps carry
                    // over to the offset line.
                    DataPoint temppoint = new DataPoint(point.X, (point.Y + crv));
                    offset.Points.Add(temppoint);
                }
            }
        }

        #endregion
    }
}

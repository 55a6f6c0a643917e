/*
 * Computes per-sensor tracer-dilution results for a measurement and adjusts the reference curves
 * those results depend on. CalculateDischarge finds the sensor's calibration, time series and base
 * value, and may recompute the base value. It then gets an area from CalculateAreaTQAmpClassic,
 * CalculateAreaTQAmpV3 or CalculateAreaWithBackground, scans the values for window, passage and
 * peak indices, and writes discharge, deltas and indices into the sensor's result object. The
 * base-value, background-offset and constant-rate methods read the IndexCalculationStart and
 * IndexCalculationEnd values that CalculateDischarge stores in the result objects. They change
 * data only through commands added to measurement.UndoRedo, and each "all sensors" variant batches
 * its changes into one command. Constant-rate detection feeds sliding windows of points into
 * CheckConstantRateOffsetQueue, which carries its progress between calls through ref flags and a
 * shared mean list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.Commands;
using Commander.Core.Database.Helper.TQ.Maths;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Maths;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Database.Helper.TQ.Measurement
{
    /// <summary>
    /// Every member is static, and no fields are kept between calls. All state lives in the
    /// TQMeasurementObject passed in and in the ConfigObject and ConfigSession singletons that are
    /// read along the way.
    /// </summary>
    public class TQMeasurementCalculationHelper
    {
        #region ++++++++++ StaticMethoden - Discharge

        #region CalculateDischarge

        /// <summary>
        ///     Berechnet Ergebnisse und auch Basislinienwert.
        /// </summary>
        /// <param name="measurement"></param>
        /// <param name="sensorid"></param>
        /// <param name="calcbasevalue"></param>
        public static void CalculateDischarge(TQMeasurementObject measurement, string sensorid, bool calcbasevalue)
        {
            // The method works in three stages: it resolves its inputs, computes area and indices,
            // then writes the result. The initial values here are what the result receives when
            // the calculation block is skipped: NaN discharge, zero area and -1 for every index,
            // where -1 means not found. If MeasurementResultList has no entry for sensorid,
            // nothing is written back, although calibration min/max and base value changes made on
            // the way still take effect.
            double discharge = double.NaN;
            double area = 0.0;
            int valuecount = 0;
            // Gap count returned only by CalculateAreaTQAmpV3. On every other path it stays 0, so
            // datapercentage then works out to 1 for any series with a nonzero duration.
            int timeseriesvaluecount = 0;
            int timeseriesmeasurementidcount = 0;
            double datapercentage = double.NaN;
            int indexpassagestart = -1;
            int indexpassageend = -1;
            int indexmaximum = -1;
            int indexmaxdelta = -1;
            int indexstart = -1;
            int indexend = -1;

            #region Referenzen

            // Each lookup leaves its reference null when the key is missing. The calculation below
            // needs all three of them, and the result-writing step needs the series and the base
            // value.
            TQSensorCalibrationObject sensorcalibration = null;
            if (measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(sensorid))
            {
                sensorcalibration = measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[sensorid];
            }
            TQTimeSeriesObject timeseries = null;
            if (measurement.TimeSeries.ContainsKey(sensorid))
            {
                timeseries = measurement.TimeSeries[sensorid];
            }
            TQBaseValueObject basevalue = null;
            if (measurement.MeasurementSetup.BaseValueList.ContainsKey(sensorid))
            {
                basevalue = measurement.MeasurementSetup.BaseValueList[sensorid];
            }

            #endregion

            #region Ergebnisvariablen

            TQMeasurementValueObject firstpoint = null;
            TQMeasurementValueObject lastpoint = null;
            double firstpointbasevalue = double.NaN;
            double lastpointbasevalue = double.NaN;
            // Start and end timestamps for the result. They are set by whichever area method runs
            // or, for constant rate, from the first and last base measurement values; otherwise
            // they keep the default date.
            var dateTime = ValueConstants.DEFAULT_DATETIME;
            var dateTime1 = ValueConstants.DEFAULT_DATETIME;
            // Stays null when no active background series exists. The min/max scan and the peak
            // step test it for null to choose between the base line and background values as the
            // reference.
            List<TQMeasurementValueObject> backgroundvalueslist = null;

            #endregion

            if (sensorcalibration != null && timeseries != null && basevalue != null)
            {
                // The indices found below, and the ones later read by the base-value and offset
                // methods, are positions in this list.
                List<TQMeasurementValueObject> measurementvalueslist = timeseries.CalcMeasurementValuesList();
                // With fewer than two values, no step between points exists, so the whole
                // calculation is skipped and the defaults above are written.
                if (measurementvalueslist.Count > 1)
                {
                    // A background series, when present, replaces the base line as the reference.
                    // In that case the base line is neither re-stamped nor recomputed.
                    TQTimeSeriesObject backgroundtimeseries = BackgroundTimeSeries(measurement);
                    if (backgroundtimeseries == null)
                    {
                        // Aligns the base line's two end points in time with the current
                        // calculation window before BaseValue(t) is evaluated anywhere below.
                        basevalue.LinePointStart.TimeStamp = measurement.CalculationStartTimestamp;
                        basevalue.LinePointEnd.TimeStamp = measurement.CalculationEndTimestamp;

                        if (calcbasevalue)
                        {
                            // Only the Median and Mode settings recompute the base value here; any
                            // other configured type leaves it unchanged.
                            switch (ConfigObject.Instance.MeasurementBaseCalculationType)
                            {
                                case TQMeasurementCalculationTypes.Median:
                                case TQMeasurementCalculationTypes.Mode:
                                    // Runs only when the whole series is shorter than the
                                    // configured median range; longer series keep their current
                                    // base value. Example: with a range of 60, a 45-value series
                                    // gets its base value set to the median or mode of all 45
                                    // values, and a 90-value series is left alone.
                                    if (measurementvalueslist.Count < ConfigObject.Instance.MeasurementBaseCalculationMedianRange)
                                    {
                                        var lst = new List<double>();
                                        for (int i = 0; i < measurementvalueslist.Count; i++)
                                        {
                                            lst.Add(measurementvalueslist[i].Value);
                                        }

                                        switch (ConfigObject.Instance.MeasurementBaseCalculationType)
                                        {
                                            case TQMeasurementCalculationTypes.Median:
                                                basevalue.Value = MathsStatisticsHelpers.Median(lst);
                                                break;
                                            case TQMeasurementCalculationTypes.Mode:
                                                basevalue.Value = MathsStatisticsHelpers.Mode(lst);
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    // Slug injection, and any mode not listed, integrates the curve above the
                    // reference. Constant rate computes no area and relies on the stored
                    // constant-rate offset when discharge is computed further down.
                    switch (measurement.MeasurementSetup.InjectionMode)
                    {
                        case TQInjectionModes.SlugInjection:
                        default:

                            #region Area

                            if (backgroundtimeseries == null)
                            {
                                // Only the two listed amplifier types set area. Any other type
                                // leaves it at 0, which makes the discharge below infinite or NaN,
                                // and the later check turns that into NaN.
                                switch (sensorcalibration.Sensor.AmplifierType)
                                {
                                    case TQAmplifierTypes.TQAmpClassic:
                                        area = CalculateAreaTQAmpClassic(measurementvalueslist, basevalue,
                                            measurement.CalculationStartTimestamp, measurement.CalculationEndTimestamp,
                                            out firstpoint, out lastpoint, out firstpointbasevalue, out lastpointbasevalue,
                                            out dateTime, out dateTime1);
                                        // The amplifier area methods sum Δt × (rise1 + rise2) per
                                        // step, so halving gives the trapezoid rule. Example:
                                        // rises of 2 and 4 one second apart contribute 1 × 6 = 6,
                                        // halved to 3.
                                        area = area * 0.5;
                                        break;
                                    case TQAmplifierTypes.TQAmpV2:
                                        // This variant also returns how many whole seconds are
                                        // missing between valid points, and that count is the only
                                        // input that lowers datapercentage.
                                        area = CalculateAreaTQAmpV3(measurementvalueslist, basevalue,
                                            measurement.CalculationStartTimestamp, measurement.CalculationEndTimestamp,
                                            out firstpoint, out lastpoint, out firstpointbasevalue, out lastpointbasevalue,
                                            out dateTime, out dateTime1, out timeseriesvaluecount);
                                        area = area * 0.5;
                                        break;
                                }
                            }
                            else
                            {
                                // With the background-offset module enabled, the reference is the
                                // sensor's own background values restricted to the calculation
                                // window. Otherwise it is every calculation value of the separate
                                // background series.
                                if (ConfigSession.Instance.ModuleTracerBackgroundValueOffset)
                                {
                                    backgroundvalueslist = timeseries.BackgroundMeasurementValuesList(
                                        measurement.CalculationStartTimestamp,
                                        measurement.CalculationEndTimestamp);
                                }
                                else
                                {
                                    backgroundvalueslist = backgroundtimeseries.CalcMeasurementValuesList();
                                }
                                // Not halved, because AreaBackground already divides each slice by
                                // two.
                                area = CalculateAreaWithBackground(timeseries, measurementvalueslist, backgroundtimeseries,
                                    backgroundvalueslist, measurement.CalculationStartTimestamp,
                                    measurement.CalculationEndTimestamp, out dateTime, out dateTime1);
                            }

                            #endregion

                            break;
                        // No area is computed. Start and end come from the first and last base
                        // measurement values, and this requires that collection to be non-empty.
                        case TQInjectionModes.ConstantRate:
                            dateTime = timeseries.BaseMeasurementValues.First().Value.TimeStamp;
                            dateTime1 = timeseries.BaseMeasurementValues.Last().Value.TimeStamp;
                            break;
                    }

                    // Running extremes over the calculation window. The infinities mean that
                    // nothing has been seen yet, and they are turned into NaN after the loop.
                    double minvalue = double.PositiveInfinity;
                    double maxvalue = double.NegativeInfinity;
                    double maxbasedelta = double.NegativeInfinity;
                    // Cursor into backgroundvalueslist that is shared by all iterations, so each
                    // background value is passed over once in total. This requires both lists to
                    // be in ascending time order.
                    int getbasevaloffsetstart = 0;
                    // Sliding window of the signs of CompareTo between each value and its
                    // predecessor: positive for a rise, zero for equal, negative for a fall.
                    var calcvaluequeue = new Queue<int>();

                    for (int i = 0; i < measurementvalueslist.Count; i++)
                    {
                        #region Percent

                        // indexstart becomes the first index whose timestamp is at or after the
                        // calculation start, and it is set only once.
                        if (indexstart < 0)
                        {
                            DateTime gettimestamp = measurementvalueslist[i].TimeStamp;
                            if (gettimestamp.CompareTo(measurement.CalculationStartTimestamp) >= 0)
                            {
                                indexstart = i;
                            }
                        }

                        DateTime getdtimestamp = measurementvalueslist[i].TimeStamp;
                        // indexend keeps moving forward while timestamps stay at or before the
                        // calculation end. Example: for points at 0 to 9 s and a window from 2 to
                        // 6 s, indexstart is 2 and indexend is 6.
                        if (getdtimestamp.CompareTo(measurement.CalculationEndTimestamp) <= 0)
                        {
                            indexend = i;
                        }

                        #endregion

                        #region Passage

                        // Passage detection starts at indexstart and stops for good once
                        // indexpassagestart has been found.
                        if (indexstart > -1 && indexpassagestart < 0)
                        {
                            if (i > 0)
                            {
                                Queue<int> getpassagestart = calcvaluequeue;
                                double getvalue = measurementvalueslist[i].Value;
                                getpassagestart.Enqueue(getvalue.CompareTo(measurementvalueslist[i - 1].Value));

                                // Keeps only the newest 10 comparisons.
                                if (calcvaluequeue.Count > 10)
                                {
                                    calcvaluequeue.Dequeue();
                                }

                                // When at least 8 of the kept comparisons are rises, the leading
                                // non-rises are dropped so the window begins with a rise. The loop
                                // ends because rises remain in the queue.
                                if (calcvaluequeue.Count(p => p > 0) >= 8)
                                {
                                    while (calcvaluequeue.Peek() < 1)
                                    {
                                        calcvaluequeue.Dequeue();
                                    }

                                    // The passage start is the point just before the first rise.
                                    // Example: at i = 20 the window covers comparisons 11 to 20;
                                    // if 11 and 12 are not rises, they are dropped, 8 entries
                                    // remain, and indexpassagestart = 20 − 8 = 12.
                                    indexpassagestart = i - calcvaluequeue.Count;
                                }
                            }
                        }

                        // indexend equals i only while the current timestamp is within the window
                        // end. Min, max and delta therefore only consider indices from indexstart
                        // through indexend.
                        if (indexstart > -1 && indexend == i)
                        {
                            #endregion

                            #region MinMax

                            if (minvalue > measurementvalueslist[i].Value)
                            {
                                minvalue = measurementvalueslist[i].Value;
                            }

                            // The strict comparison keeps the first index of a repeated maximum.
                            if (maxvalue < measurementvalueslist[i].Value)
                            {
                                maxvalue = measurementvalueslist[i].Value;
                                indexmaximum = i;
                            }

                            // Height above the reference: the base line at this timestamp, or the
                            // background value with exactly the same timestamp. Without a matching
                            // background value, the height stays 0.
                            double basedelta = 0.0;
                            if (backgroundvalueslist == null)
                            {
                                basedelta = measurementvalueslist[i].Value - basevalue.BaseValue(measurementvalueslist[i].TimeStamp);
                            }
                            else
                            {
                                // Moves the shared cursor past background values earlier than the
                                // current point and stops at the first exact match or the first
                                // later value, so a missing timestamp does not trigger a rescan.
                                for (int s = getbasevaloffsetstart; s < backgroundvalueslist.Count; s++)
                                {
                                    TimeSpan timespan = backgroundvalueslist[s].TimeStamp -
                                                   measurementvalueslist[i].TimeStamp;
                                    if (timespan.Equals(TimeSpan.Zero))
                                    {
                                        basedelta = measurementvalueslist[i].Value - backgroundvalueslist[s].Value;
                                        getbasevaloffsetstart = s + 1;
                                        break;
                                    }

                                    if (timespan >= TimeSpan.Zero) break;
                                    getbasevaloffsetstart = s + 1;
                                }
                            }
                            // Only non-negative heights count, and indexmaxdelta is the first
                            // index of the largest one. A point whose height stayed 0 because no
                            // background matched can become the maximum when no other point
                            // exceeds 0.
                            if (basedelta >= 0 && maxbasedelta < basedelta)
                            {
                                maxbasedelta = basedelta;
                                indexmaxdelta = i;
                            }
                        }
                        #endregion
                    }

                    bool changed = false;

                    // If no point fell inside the window, the minimum is still +∞, and NaN is
                    // stored instead.
                    if (double.IsInfinity(minvalue))
                    {
                        minvalue = double.NaN;
                    }

                    // changed records whether the calibration's measured range moved. The
                    // calibration is recomputed below only when changed is set and
                    // CalculationUsedPoints is set.
                    if (sensorcalibration.MeasurementMinimum != minvalue)
                    {
                        sensorcalibration.MeasurementMinimum = minvalue;
                        changed = true;
                    }

                    if (double.IsInfinity(maxvalue))
                    {
                        maxvalue = double.NaN;
                    }

                    if (sensorcalibration.MeasurementMaximum != maxvalue)
                    {
                        sensorcalibration.MeasurementMaximum = maxvalue;
                        changed = true;
                    }

                    if (changed && measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.CalculationUsedPoints)
                    {
                        sensorcalibration.CalculateCalibration();
                    }

                    // Raised every time, whether or not the calibration range changed.
                    measurement.MeasurementSetup.CalibrationSetup.RaiseAllPropertiesChanged();

                    switch (measurement.MeasurementSetup.InjectionMode)
                    {
                        case TQInjectionModes.SlugInjection:
                        default:
                            // Slug injection: discharge = TracerInputAmount / (Coefficient ×
                            // area). Example: an amount of 2, a coefficient of 0.5 and an area of
                            // 40 give 2 / 20 = 0.1.
                            discharge = measurement.MeasurementSetup.TracerInputAmount /
                                (sensorcalibration.Coefficient * area);
                            break;
                        case TQInjectionModes.ConstantRate:
                            TQConstantRateObject constantrate = null;
                            if (measurement.MeasurementSetup.ConstantRateList.ContainsKey(sensorid))
                            {
                                constantrate = measurement.MeasurementSetup.ConstantRateList[sensorid];
                            }
                            if (constantrate != null)
                            {
                                // Constant rate: discharge = TracerInjectionRate / (Coefficient ×
                                // the sensor's constant-rate Offset). Without a constant-rate
                                // entry for the sensor, discharge stays NaN.
                                discharge = measurement.MeasurementSetup.TracerInjectionRate /
                                    (sensorcalibration.Coefficient * constantrate.Offset);
                            }
                            break;
                    }

                    // A negative or infinite discharge, for example from a zero area or zero
                    // offset, is reported as NaN.
                    if (discharge < 0 || double.IsInfinity(discharge))
                    {
                        discharge = double.NaN;
                    }

                    timeseriesmeasurementidcount = timeseries.SensorMeasurementIDs.Count;
                    valuecount = measurementvalueslist.Count;
                    // datapercentage is the fraction of the series' duration in seconds that is
                    // not counted as gaps. Example: 600 s with 30 gap seconds gives (600 − 30) /
                    // 600 = 0.95. With zero duration the result is NaN.
                    double timeseriesdurationseconds = ValueHelper.DateTimeDifferenceSeconds(measurementvalueslist.Last().TimeStamp,
                        measurementvalueslist.First().TimeStamp);
                    datapercentage = (timeseriesdurationseconds - timeseriesvaluecount) / timeseriesdurationseconds;
                }
            }

            // Results are written only when a result object already exists for this sensor; this
            // method never creates one.
            if (measurement.MeasurementResultList.ContainsKey(sensorid))
            {
                TQMeasurementResultObject measurementresult = measurement.MeasurementResultList[sensorid];

                measurementresult.Discharge = discharge;

                // Delta prefers the last point returned by the amplifier area method minus the
                // base value from the last pair used, and falls back to the first point. On the
                // background and constant-rate paths both stay null or NaN, so Delta becomes NaN.
                if (lastpoint != null && !double.IsNaN(lastpointbasevalue))
                {
                    measurementresult.Delta = lastpoint.Value - lastpointbasevalue;
                }
                else
                {
                    if (firstpoint != null && !double.IsNaN(firstpointbasevalue))
                    {
                        measurementresult.Delta = firstpoint.Value - firstpointbasevalue;
                    }
                    else
                    {
                        measurementresult.Delta = double.NaN;
                    }
                }

                measurementresult.Area = area;

                measurementresult.IndexCalculationStart = indexstart;
                // Without a detected rise, the passage start falls back to the calculation start,
                // which is -1 if that was not found either.
                if (indexpassagestart < 0)
                {
                    indexpassagestart = indexstart;
                }

                measurementresult.IndexPassageStart = indexpassagestart;
                measurementresult.IndexMaximum = indexmaximum;
                measurementresult.IndexMaxDelta = indexmaxdelta;
                // No passage end is computed in the code shown, so the passage end takes the
                // calculation end index.
                if (indexpassageend < 0)
                {
                    indexpassageend = indexend;
                }

                measurementresult.IndexPassageEnd = indexpassageend;
                measurementresult.IndexCalculationEnd = indexend;

                measurementresult.ClearEvaluation();

                measurementresult.ClearTracerRequirementCalculation();

                // This block also runs when the main calculation was skipped; the -1 index guards
                // then stop it from writing anything. A fresh list is built here, and each stored
                // index is bounds-checked against it.
                if (timeseries != null && basevalue != null)
                {
                    List<TQMeasurementValueObject> orginalmeasurementvalueslist = timeseries.CalcMeasurementValuesList();
                    if (indexstart > -1)
                    {
                        if (orginalmeasurementvalueslist.Count > indexstart)
                        {
                            // The start and end deltas always use the base line, even when a
                            // background series was the reference for the area.
                            measurementresult.CalculationStartDelta = orginalmeasurementvalueslist[indexstart].Value -
                                                                      basevalue.BaseValue(
                                                                          orginalmeasurementvalueslist[indexstart]
                                                                              .TimeStamp);
                        }
                    }
                    if (indexmaxdelta > -1)
                    {
                        if (orginalmeasurementvalueslist.Count > indexmaxdelta)
                        {
                            double basevalueatpeak = double.NaN;
                            // Reference at the peak: the base line at the peak time, or the
                            // background value with exactly the same timestamp. If no background
                            // value matches, basevalueatpeak stays NaN and MaximumDelta is not
                            // assigned here.
                            if (backgroundvalueslist == null)
                            {
                                basevalueatpeak = basevalue.BaseValue(orginalmeasurementvalueslist[indexmaxdelta].TimeStamp);
                                measurementresult.MaximumDelta = orginalmeasurementvalueslist[indexmaxdelta].Value - basevalueatpeak;
                            }
                            else
                            {
                                foreach (TQMeasurementValueObject backgroundvalue in backgroundvalueslist)
                                {
                                    if (backgroundvalue.TimeStamp.Equals(orginalmeasurementvalueslist[indexmaxdelta].TimeStamp))
                                    {
                                        basevalueatpeak = backgroundvalue.Value;
                                        measurementresult.MaximumDelta = orginalmeasurementvalueslist[indexmaxdelta].Value - basevalueatpeak;
                                        break;
                                    }
                                }
                            }

                            // Peak rise as a percentage of the reference. Example: a peak of 150
                            // over a reference of 120 gives 30 / 120 × 100 = 25.
                            if (measurementresult.MaximumDelta > 0 && !double.IsNaN(basevalueatpeak))
                            {
                                measurementresult.MaximumPercent = measurementresult.MaximumDelta / basevalueatpeak * 100;
                            }

                            // The raw peak value and its reference are stored even when the
                            // percentage is not computed.
                            measurementresult.TracerRequirementCalculationPeak = orginalmeasurementvalueslist[indexmaxdelta].Value;
                            measurementresult.TracerRequirementCalculationBaseValue = basevalueatpeak;

                        }
                    }
                    if (indexend > -1)
                    {
                        if (orginalmeasurementvalueslist.Count > indexend)
                        {
                            measurementresult.CalculationEndDelta = orginalmeasurementvalueslist[indexend].Value -
                                                                    basevalue.BaseValue(
                                                                        orginalmeasurementvalueslist[indexend]
                                                                            .TimeStamp);
                        }
                    }
                }
                if (!double.IsNaN(measurementresult.MaximumDelta))
                {
                    // Rise per unit of injected tracer. Example: a maximum delta of 30 and an
                    // input amount of 2 give 15.
                    measurementresult.TracerRequirementCalculationIncreaseRate = measurementresult.MaximumDelta / measurement.MeasurementSetup.TracerInputAmount;
                }

                measurementresult.MeasurementIDsCount = timeseriesmeasurementidcount;
                measurementresult.ValuesCount = valuecount;
                measurementresult.DataPercentage = datapercentage;
                measurementresult.StartTime = dateTime;
                measurementresult.EndTime = dateTime1;

                measurementresult.RaiseAllPropertiesChanged();
            }
        }

        #endregion

        #region CalculateAreaTQAmp

        /// <summary>
        /// Sums Δt × (rise1 + rise2) over consecutive pairs whose first point is at or after
        /// calcstarttime and whose second point is at or before calcendtime; the caller halves the
        /// sum. Slices that come out negative are dropped rather than subtracted. value1 and value2
        /// return the last pair visited, even outside the window. basevalue1 and basevalue2 come
        /// from the last pair actually used. starttime and endtime are the first and last
        /// timestamps of the whole list, not of the window.
        /// </summary>
        public static double CalculateAreaTQAmpClassic(List<TQMeasurementValueObject> measurementvalues, TQBaseValueObject basevaluelist, DateTime calcstarttime, DateTime calcendtime, 
            out TQMeasurementValueObject value1, out TQMeasurementValueObject value2, out double basevalue1, out double basevalue2, out DateTime starttime, out DateTime endtime)
        {
            value1 = null;
            value2 = null;
            basevalue1 = double.NaN;
            basevalue2 = double.NaN;
            starttime = ValueConstants.DEFAULT_DATETIME;
            endtime = ValueConstants.DEFAULT_DATETIME;

            double area = 0.0;
            int getvaluesstart = -1;

            for (int i = 0; i < measurementvalues.Count; i++)
            {
                if (i < measurementvalues.Count - 1)
                {
                    value1 = measurementvalues[i];
                    value2 = measurementvalues[i + 1];

                    if (value1.TimeStamp.CompareTo(calcstarttime) >= 0)
                    {
                        if (value2.TimeStamp.CompareTo(calcendtime) <= 0)
                        {
                            // Double.Equals, unlike ==, is true for NaN versus NaN, so these tests
                            // do detect missing calculation values.
                            if (!value2.CalculationValue.Equals(double.NaN))
                            {
                                // A NaN left point is replaced by the last valid right point. The
                                // gap is thereby spanned by one wider step. Example: with points
                                // at 10, 11, 12 and 13 s and a NaN at 12 s, the pairs used are
                                // 10–11 and 11–13.
                                if (value1.CalculationValue.Equals(double.NaN))
                                {
                                    if (getvaluesstart != -1)
                                    {
                                        value1 = measurementvalues[getvaluesstart];
                                    }
                                }
                                if (!value1.CalculationValue.Equals(double.NaN))
                                {
                                    basevalue1 = basevaluelist.BaseValue(value1.TimeStamp);
                                    basevalue2 = basevaluelist.BaseValue(value2.TimeStamp);

                                    // Δt comes from TimeSpanToSeconds, whose result is integral,
                                    // since it is assigned to an int in InterpolateTimeSeries.
                                    // Example: 2 s with rises of 3 and 1 gives 2 × 4 = 8, halved
                                    // to 4 by the caller.
                                    double partarea = ValueHelper.TimeSpanToSeconds(value2.TimeStamp.Subtract(value1.TimeStamp)) *
                                                      (value2.CalculationValue - basevalue2 + (value1.CalculationValue - basevalue1));
                                    if (partarea > 0)
                                    {
                                        area += partarea;
                                    }
                                    // Remembers the right point of the pair just used as the
                                    // bridge start for a later pair whose left point is NaN.
                                    getvaluesstart = i + 1;
                                }
                            }
                        }
                    }
                }
            }

            if (measurementvalues.Count > 0)
            {
                starttime = measurementvalues.First().TimeStamp;
                endtime = measurementvalues.Last().TimeStamp;
            }

            return area;
        }

        /// <summary>
        /// Pairs each point that has a valid calculation value with the previous valid one, so NaN
        /// points are bridged by a longer step. Each step longer than one second, anywhere in the
        /// list, adds to gapcount. Pairs inside the window add Δt × (rise1 + rise2) when the result
        /// is positive, with Δt in fractional seconds. value2 returns the last list element even if
        /// it is NaN. The start and end times cover the whole list.
        /// </summary>
        public static double CalculateAreaTQAmpV3(List<TQMeasurementValueObject> measurementvalues, TQBaseValueObject basevaluelist, DateTime calcstarttime, DateTime calcendtime, 
            out TQMeasurementValueObject value1, out TQMeasurementValueObject value2, out double basevalue1, out double basevalue2, out DateTime starttime, out DateTime endtime, out int gapcount)
        {
            value1 = null;
            value2 = null;
            basevalue1 = double.NaN;
            basevalue2 = double.NaN;
            starttime = ValueConstants.DEFAULT_DATETIME;
            endtime = ValueConstants.DEFAULT_DATETIME;

            gapcount = 0;

            double area = 0.0;

            for (int i = 0; i < measurementvalues.Count; i++)
            {
                value2 = measurementvalues[i];
                    if (!value2.CalculationValue.Equals(double.NaN))
                    {
                        if (value1 != null)
                        {
                            double deltaTime = (value2.TimeStamp - value1.TimeStamp).TotalSeconds;

                            // Convert.ToInt32 rounds to the nearest integer, so a 4 s step adds 3
                            // gap seconds and a 2.6 s step adds 2.
                            if (deltaTime > 1.0)
                            {
                                gapcount = gapcount + (System.Convert.ToInt32(deltaTime) - 1);
                            }

                            // The window test uses the left point's start and the right point's
                            // end, so a step that crosses either edge of the window is left out
                            // entirely.
                            if (value1.TimeStamp.CompareTo(calcstarttime) >= 0)
                            {
                                if (value2.TimeStamp.CompareTo(calcendtime) <= 0)
                                {
                                    basevalue1 = basevaluelist.BaseValue(value1.TimeStamp);
                                    basevalue2 = basevaluelist.BaseValue(value2.TimeStamp);

                                    double partarea = deltaTime *
                                                      (value2.CalculationValue - basevalue2 +
                                                       (value1.CalculationValue - basevalue1));
                                    if (partarea > 0)
                                    {
                                        area += partarea;
                                    }
                                }
                            }
                        }
                        // value1 advances only on valid points and becomes the left end of the
                        // next step.
                        value1 = value2;
                    }
            }

            if (measurementvalues.Count > 0)
            {
                starttime = measurementvalues.First().TimeStamp;
                endtime = measurementvalues.Last().TimeStamp;
            }

            return area;
        }

        #endregion

        #region CalculateAreaTimeSeries

        /// <summary>
        /// Both series are resampled to one-second steps. The measured curve is then walked point
        /// by point against the background, and the area is added where the measured curve lies
        /// above the background. Each slice is bounded by points that share a timestamp, because
        /// AreaBackground counts nothing otherwise. Measured points before the first background
        /// timestamp add no area. The returned times come from the sensor's base measurement
        /// values, not from the window.
        /// </summary>
        public static double CalculateAreaWithBackground(TQTimeSeriesObject timeseries, List<TQMeasurementValueObject> measurementvalues, TQTimeSeriesObject backgroundtimeseries, 
            List<TQMeasurementValueObject> backgroundvalues, DateTime calcstarttime, DateTime calcendtime, out DateTime starttime, out DateTime endtime)
        {
            starttime = ValueConstants.DEFAULT_DATETIME;
            endtime = ValueConstants.DEFAULT_DATETIME;

            double totalarea = 0.0;
            // With either list empty, the area stays 0; only the start and end times are still
            // filled in.
            if (measurementvalues.Count > 0 && backgroundvalues.Count > 0)
            {
                // The resampled lists replace the parameters only inside this method. Every
                // pairing below depends on exact timestamp equality.
                measurementvalues = InterpolateTimeSeries(measurementvalues, timeseries);
                backgroundvalues = InterpolateTimeSeries(backgroundvalues, backgroundtimeseries);
                // Shared cursor into backgroundvalues. Background points are consumed in time
                // order across all measured points and never revisited.
                var getstart = 0;

                // valuebackground and valuestart are the background and measured points at the
                // left edge of the current slice. Either may be an interpolated point.
                TQMeasurementValueObject valuebackground = null;
                TQMeasurementValueObject valuestart = null;

                TQMeasurementValueObject lastbackbackgroundvalue = null;
                for (int i = 0; i < measurementvalues.Count; i++)
                {
                    TQMeasurementValueObject value = measurementvalues[i];
                    if (double.IsNaN(value.CalculationValue) == false)
                    {
                        //1 Index vor IndexCalculationStart
                        if (value.TimeStamp < calcstarttime)
                        {
                            // Before the window, only the cursor advances, past background points
                            // no later than this measured point. No area is added, and
                            // valuebackground stays unset.
                            for (int j = getstart; j < backgroundvalues.Count; j++)
                            {
                                TQMeasurementValueObject newvalueend = backgroundvalues[j];
                                if (newvalueend.TimeStamp > value.TimeStamp) break;
                                lastbackbackgroundvalue = newvalueend;
                                getstart++;
                            }
                        }
                        //Fläche innerhalb der Time-Series unter der Background Time-Series
                        else if (value.TimeStamp >= backgroundvalues.First().TimeStamp)
                        {
                            // Walks the background points from the cursor until one of them
                            // reaches the current measured point's time.
                            for (int j = getstart; j < backgroundvalues.Count; j++)
                            {
                                TQMeasurementValueObject newbackgroundvalue = backgroundvalues[j];
                                // Background points with a NaN calculation value are skipped
                                // permanently.
                                if (double.IsNaN(newbackgroundvalue.CalculationValue))
                                {
                                    getstart++;
                                    continue;
                                }

                                TimeSpan differencetimestamp = newbackgroundvalue.TimeStamp - value.TimeStamp;
                                // The background point sits at the measured time. The slice from
                                // the previous measured point is added only if the measured value
                                // is at least the background here, so a slice that drops below the
                                // background contributes nothing. The first in-window point only
                                // sets valuebackground, because no left background point exists
                                // yet.
                                if (differencetimestamp.Equals(TimeSpan.Zero))
                                {
                                    if ((value.CalculationValue >= newbackgroundvalue.CalculationValue) && (valuestart != null) && (valuebackground != null))
                                    {
                                        totalarea += AreaBackground(valuestart, value, valuebackground, newbackgroundvalue);
                                    }

                                    getstart++;
                                    valuebackground = newbackgroundvalue;
                                    break;
                                }

                                // Background points that lie between the previous and the current
                                // measured point get a measured point interpolated at their time.
                                // The slice is thereby split at every background timestamp. Until
                                // a left background point exists, no area is added.
                                if (differencetimestamp < TimeSpan.Zero)
                                {
                                    if (valuestart != null && valuebackground != null)
                                    {
                                        TQMeasurementValueObject newivalue = InterpolationTimeStamp(valuestart, value, newbackgroundvalue.TimeStamp, timeseries);
                                        totalarea += AreaBackground(valuestart, newivalue, valuebackground, newbackgroundvalue);
                                        valuestart = newivalue;
                                    }
                                    getstart++;
                                    valuebackground = newbackgroundvalue;
                                    continue;
                                }

                                // The next background point lies after the measured point. A
                                // background point is interpolated at the measured time so that
                                // the slice ends on a shared timestamp. The cursor stays where it
                                // is, so the same background point is reached again for the next
                                // measured point.
                                if (valuebackground != null)
                                {
                                    TQMeasurementValueObject newbackgroundvalueend = InterpolationTimeStamp(valuebackground, newbackgroundvalue, value.TimeStamp, timeseries);
                                    totalarea += AreaBackground(valuestart, value, valuebackground, newbackgroundvalueend);
                                    valuebackground = newbackgroundvalueend;
                                }
                                break;
                            }
                        }

                        //1 Index nach IndexCalculationEnd
                        if (value.TimeStamp >= calcendtime) break;
                        // Also set for points before the window, so the first in-window step
                        // starts from the last measured point before it.
                        valuestart = value;
                    }
                }
            }

            // Requires at least one base measurement value; otherwise the times keep their
            // defaults.
            if (timeseries.BaseMeasurementValues.Count > 0)
            {
                starttime = timeseries.BaseMeasurementValues.First().Value.TimeStamp;
                endtime = timeseries.BaseMeasurementValues.Last().Value.TimeStamp;
            }

            return totalarea;
        }

        /// <summary>
        /// Area between a measured segment and a background segment, counted only when each
        /// measured point shares its timestamp with the matching background point; otherwise 0. If
        /// both measured points are at or above the background, the area is the trapezoid of the
        /// two differences. Example: differences of 1 and 3 over 2 s give (1 + 3) × 2 / 2 = 4. If
        /// the curve falls from above to below, or stays below, nothing is added.
        /// </summary>
        private static double AreaBackground(TQMeasurementValueObject valuepoint1, TQMeasurementValueObject valuepoint2, TQMeasurementValueObject backgroundpoint1, TQMeasurementValueObject backgroundpoint2)
        {
            double containsarea = 0.0;

            //Base-Punkte aus Measurementvalues größer als Baselinien, Base-Punkte aus Measurementvalues kleiner als Baselinien
            if (valuepoint1.TimeStamp.Equals(backgroundpoint1.TimeStamp))
            {
                // Both ends must match; a match at only the left end still gives 0.
                if (valuepoint2.TimeStamp.Equals(backgroundpoint2.TimeStamp))
                {
                    if (valuepoint1.CalculationValue >= backgroundpoint1.CalculationValue && valuepoint2.CalculationValue >= backgroundpoint2.CalculationValue)
                    {
                        containsarea = ((valuepoint1.CalculationValue - backgroundpoint1.CalculationValue) + (valuepoint2.CalculationValue - backgroundpoint2.CalculationValue)) * (valuepoint2.TimeStamp.Subtract(valuepoint1.TimeStamp)).TotalSeconds / 2;
                    }
                    else if (valuepoint1.CalculationValue < backgroundpoint1.CalculationValue && valuepoint2.CalculationValue >= backgroundpoint2.CalculationValue)
                    {
                        // The crossing point is needed to cut off the part of the step that lies
                        // below the background.
                        TQMeasurementValueObject intersection = Intersection(valuepoint1, valuepoint2, backgroundpoint1, backgroundpoint2);
                        double getseconds = valuepoint2.TimeStamp.Subtract(intersection.TimeStamp).TotalSeconds;
                        // After a crossing, the area is the triangle from the crossing to the
                        // second point: half the delta there times the time between them. Example:
                        // crossing 0.4 s after the first point of a 1 s step, with a delta of 2 at
                        // the second point, gives 2 × 0.6 / 2 = 0.6.
                        containsarea = (valuepoint2.CalculationValue - backgroundpoint2.CalculationValue) * getseconds / 2;

                    }
                }
            }

            // A negative slice is never returned; 0 is returned instead.
            if (containsarea < 0)
            {
                return 0.0;
            }

            return containsarea;
        }

        /// <summary>
        /// Intersects the line through P1 and P2 with the line through P3 and P4, with timestamps
        /// in ticks as x and calculation values as y. The result is a new point whose Value and
        /// CalculationValue are both the crossing height. Example: a measured segment from 0 to 4
        /// and a flat background at 2 over the same span cross halfway in time, at height 2.
        /// </summary>
        private static TQMeasurementValueObject Intersection(TQMeasurementValueObject P1, TQMeasurementValueObject P2, TQMeasurementValueObject P3, TQMeasurementValueObject P4)
        {
            double fy12dif = P1.CalculationValue - P2.CalculationValue;
            long fxt12dif = P2.TimeStamp.Ticks - P1.TimeStamp.Ticks;
            double fytxt12dif = P2.TimeStamp.Ticks * P1.CalculationValue - P1.TimeStamp.Ticks * P2.CalculationValue;

            double fy34dif = P3.CalculationValue - P4.CalculationValue;
            long fxt34dif = P4.TimeStamp.Ticks - P3.TimeStamp.Ticks;
            double fytxt34dif = P4.TimeStamp.Ticks * P3.CalculationValue - P3.TimeStamp.Ticks * P4.CalculationValue;

            // Both coordinates are ratios of 2×2 determinants with the same denominator.
            // Convert.ToInt64 rounds the x result to whole ticks.
            long xtpoint = System.Convert.ToInt64((fytxt12dif * fxt34dif - fytxt34dif * fxt12dif) / (fy12dif * fxt34dif - fy34dif * fxt12dif));
            DateTime xPoint = new DateTime(xtpoint);
            double yPoint = (fy12dif * fytxt34dif - fy34dif * fytxt12dif) / (fy12dif * fxt34dif - fy34dif * fxt12dif);

            return new TQMeasurementValueObject { TimeStamp = xPoint, Value = yPoint, CalculationValue = yPoint };
        }

        /// <summary>
        /// Linear interpolation at timestamp by the fraction of ticks elapsed from P1 to P2.
        /// Example: P1 at 10 s with value 4 and P2 at 14 s with value 8 give 5 at 11 s. Value is
        /// interpolated rather than CalculationValue, and Temperature is interpolated when the
        /// series has it. The series' temperature correction is then applied to CalculationValue or
        /// to Value, depending on its settings.
        /// </summary>
        private static TQMeasurementValueObject InterpolationTimeStamp(TQMeasurementValueObject P1, TQMeasurementValueObject P2, DateTime timestamp, TQTimeSeriesObject timeseries)
        {
            double xfactor = (double)(timestamp.Ticks - P1.TimeStamp.Ticks) / (P2.TimeStamp.Ticks - P1.TimeStamp.Ticks);

            double calcvalue = P1.Value + ((P2.Value - P1.Value) * xfactor);
            var newvalue = new TQMeasurementValueObject { TimeStamp = timestamp, Value = calcvalue, CalculationValue = calcvalue };
            if (timeseries.HasTemperature)
            {
                newvalue.Temperature = P1.Temperature + ((P2.Temperature - P1.Temperature) * xfactor);
            }
            // The correction is evaluated on the new point, so a temperature must already be in
            // place when HasTemperature is set.
            if (timeseries.TemperatureCorrectionActiv)
            {
                if (timeseries.TemperatureCorrectionOnlyInCalculation)
                {
                    newvalue.CalculationValue = timeseries.ApplyTemperatureCorrection(newvalue);
                }
                else
                {
                    newvalue.Value = timeseries.ApplyTemperatureCorrection(newvalue);
                }
            }

            return newvalue;
        }

        /// <summary>
        /// Returns a new list spaced at one second. The first point and every point exactly one
        /// second after its predecessor are kept. Longer steps are filled with interpolated points
        /// at each whole second before the next input point is added. A point less than one second
        /// after its predecessor is not added, but it still becomes the reference for the next
        /// step. Kept points are the same objects as in the input.
        /// </summary>
        public static List<TQMeasurementValueObject> InterpolateTimeSeries(List<TQMeasurementValueObject> measurementvalues, TQTimeSeriesObject timeseries)
        {
            var newlist = new List<TQMeasurementValueObject>();

            if (measurementvalues.Count > 0)
            {
                TQMeasurementValueObject value1 = measurementvalues.First();

                newlist.Add(value1);
                var timeSpan = new TimeSpan(0, 0, 1);

                for (int i = 1; i < measurementvalues.Count; i++)
                {
                    TQMeasurementValueObject value2 = measurementvalues[i];
                    TimeSpan difftimespan = value2.TimeStamp - value1.TimeStamp;

                    if (difftimespan.Equals(timeSpan))
                    {
                        newlist.Add(value2);
                    }
                    else if (difftimespan > timeSpan)
                    {
                        // Integral second count of the step. Example: points at 0 s with value 2
                        // and 3 s with value 8 give a slope of 2 per second, so points at 1 s and
                        // 2 s with values 4 and 6 are inserted.
                        int interpolationseconds = ValueHelper.TimeSpanToSeconds(difftimespan);
                        double interpolationcalculationvalue = (value2.Value - value1.Value)/ interpolationseconds;
                        double interpolationtemperaturevalue = (value2.Temperature - value1.Temperature) / interpolationseconds;

                        for (int j = 1; j < interpolationseconds; j++)
                        {
                            var newvalue = new TQMeasurementValueObject
                            {
                                TimeStamp = value1.TimeStamp.AddSeconds(j),
                                Value = value1.Value + interpolationcalculationvalue * j,
                                Temperature = value1.Temperature + interpolationtemperaturevalue * j
                            };

                            // Inserted points get the same temperature correction as
                            // InterpolationTimeStamp applies; kept points are not corrected again.
                            if (timeseries.TemperatureCorrectionActiv)
                            {
                                if (timeseries.TemperatureCorrectionOnlyInCalculation)
                                {
                                    newvalue.CalculationValue = timeseries.ApplyTemperatureCorrection(newvalue);
                                }
                                else
                                {
                                    newvalue.Value = timeseries.ApplyTemperatureCorrection(newvalue);
                                }
                            }
                            newlist.Add(newvalue);
                        }
                        newlist.Add(value2);
                    }

                    value1 = value2;
                }
            }

            return newlist;
        }


        /// <summary>
        /// Suche Background-Time-Series
        /// </summary>
        /// <param name="measurement"></param>
        public static TQTimeSeriesObject BackgroundTimeSeries(TQMeasurementObject measurement)
        {
            // Returns the first active series flagged as background, in the dictionary's
            // enumeration order, or null when HasBackground is false or no series qualifies.
            if (measurement.HasBackground)
            {
                foreach (var keypair in measurement.TimeSeries)
                {
                    if (keypair.Value.IsActive && keypair.Value.IsBackground)
                    {
                        return keypair.Value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Suche Background-Time-Series
        /// </summary>
        /// <param name="measurement"></param>
        public static string BackgroundSensorID(TQMeasurementObject measurement)
        {
            // The same search as BackgroundTimeSeries, but it returns that series' SensorID.
            if (measurement.HasBackground)
            {
                foreach (var keypair in measurement.TimeSeries)
                {
                    if (keypair.Value.IsActive && keypair.Value.IsBackground)
                    {
                        return keypair.Value.SensorID;
                    }
                }
            }
            return null;
        }
        #endregion

        #endregion

        #region CalculateBaseValue

        #region CalculateBaseValueStart
        /// <summary>
        /// Applies to every sensor, or only to the selected one; without a selected sensor, nothing
        /// happens.
        /// </summary>
        public static void CalculateBaseValueStart(TQMeasurementObject measurement, TQMeasurementCalculationTypes type, bool all)
        {
            if (all)
            {
                CalculateBaseValueStartAll(measurement, type);
            }
            else
            {
                if (measurement.SelectedSensor != null)
                {
                    CalculateBaseValueStart(measurement, measurement.SelectedSensor.SensorID, type);
                }
            }
        }

        /// <summary>
        /// Sets a flat base line for one active, non-background sensor from values at the start of
        /// the calculation window. It needs both a base value and a result entry, and a set
        /// IndexCalculationStart. The change is recorded as an undoable move command that carries,
        /// for each end of the line, the shift from its current value to the new value.
        /// </summary>
        private static void CalculateBaseValueStart(TQMeasurementObject measurement, string sensorid, TQMeasurementCalculationTypes type)
        {
            if (measurement.TimeSeries.ContainsKey(sensorid))
            {
                if (measurement.TimeSeries[sensorid].IsActive && !measurement.TimeSeries[sensorid].IsBackground)
                {
                    if (measurement.MeasurementSetup.BaseValueList.ContainsKey(sensorid) && measurement.MeasurementResultList.ContainsKey(sensorid))
                    {
                        if (measurement.MeasurementResultList[sensorid].IndexCalculationStart > -1)
                        {
                            double newbasevalue = double.NaN;
                            List<TQMeasurementValueObject> measurementvalues = measurement.TimeSeries[sensorid].CalcMeasurementValuesList();
                            TQBaseValueObject basevaluelist = measurement.MeasurementSetup.BaseValueList[sensorid];
                            switch (type)
                            {
                                case TQMeasurementCalculationTypes.First:
                                    newbasevalue = measurementvalues[measurement.MeasurementResultList[sensorid].IndexCalculationStart].Value;
                                    break;
                                case TQMeasurementCalculationTypes.Median:
                                case TQMeasurementCalculationTypes.Mode:
                                    var templist = new List<double>();
                                    // Collects values from IndexCalculationStart up to
                                    // IndexCalculationEnd, capped at the configured median range.
                                    // Example: start 5, end 100 and range 30 take indices 5 to 34;
                                    // with end 20, only indices 5 to 20 are taken.
                                    while (measurement.MeasurementResultList[sensorid].IndexCalculationStart + templist.Count <=
                                           measurement.MeasurementResultList[sensorid].IndexCalculationEnd &&
                                           templist.Count <
                                           ConfigObject.Instance.MeasurementBaseCalculationMedianRange)
                                    {
                                        templist.Add(measurementvalues[measurement.MeasurementResultList[sensorid].IndexCalculationStart + templist.Count].Value);
                                    }
                                    switch (type)
                                    {
                                        case TQMeasurementCalculationTypes.Median:
                                            newbasevalue = MathsStatisticsHelpers.Median(templist);
                                            break;
                                        case TQMeasurementCalculationTypes.Mode:
                                            newbasevalue = MathsStatisticsHelpers.Mode(templist);
                                            break;
                                    }
                                    break;
                                default:
                                    // Any type other than First, Median or Mode changes nothing.
                                    return;
                            }

                            // A command is recorded only when at least one end of the line differs
                            // from the new value.
                            if ((basevaluelist.LinePointStart.Value != newbasevalue) ||
                                (basevaluelist.LinePointEnd.Value != newbasevalue))
                            {
                                measurement.UndoRedo.AddCommand(new TQMoveBaseValueCommand(measurement, sensorid, (newbasevalue - basevaluelist.LinePointStart.Value),
                                    (newbasevalue - basevaluelist.LinePointEnd.Value)));

                                // Points the result at this base value object if it referenced a
                                // different one.
                                if (measurement.MeasurementResultList.ContainsKey(sensorid) && measurement.MeasurementResultList[sensorid].BaseValue != basevaluelist)
                                {
                                    measurement.MeasurementResultList[sensorid].BaseValue = basevaluelist;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same per-sensor rules over measurement.Sensors, but collects the shifts and
        /// records them as one command, so a single undo reverts every sensor. Sensor IDs must be
        /// unique, because Dictionary.Add throws on a repeated key. A type other than First, Median
        /// or Mode returns at the first qualifying sensor, and nothing is recorded.
        /// </summary>
        private static void CalculateBaseValueStartAll(TQMeasurementObject measurement, TQMeasurementCalculationTypes type)
        {
            var moveofffsets = new Dictionary<string, DoubleArray>();


            foreach (TQSensorObject sensor in measurement.Sensors)
            {
                string sensorid = sensor.SensorID;
                if (measurement.TimeSeries.ContainsKey(sensorid))
                {
                    if (measurement.TimeSeries[sensorid].IsActive && !measurement.TimeSeries[sensorid].IsBackground)
                    {
                        if (measurement.MeasurementSetup.BaseValueList.ContainsKey(sensorid) && measurement.MeasurementResultList.ContainsKey(sensorid))
                        {
                            if (measurement.MeasurementResultList[sensorid].IndexCalculationStart > -1)
                            {
                                double newbasevalue = double.NaN;
                                List<TQMeasurementValueObject> measurementvalues = measurement.TimeSeries[sensorid].CalcMeasurementValuesList();
                                TQBaseValueObject basevaluelist = measurement.MeasurementSetup.BaseValueList[sensorid];
                                switch (type)
                                {
                                    case TQMeasurementCalculationTypes.First:
                                        newbasevalue = measurementvalues[measurement.MeasurementResultList[sensorid].IndexCalculationStart].Value;
                                        break;
                                    case TQMeasurementCalculationTypes.Median:
                                    case TQMeasurementCalculationTypes.Mode:
                                        var templist = new List<double>();
                                        while (measurement.MeasurementResultList[sensorid].IndexCalculationStart + templist.Count <=
                                               measurement.MeasurementResultList[sensorid].IndexCalculationEnd &&
                                               templist.Count <
                                               ConfigObject.Instance.MeasurementBaseCalculationMedianRange)
                                        {
                                            templist.Add(measurementvalues[measurement.MeasurementResultList[sensorid].IndexCalculationStart + templist.Count].Value);
                                        }
                                        switch (type)
                                        {
                                            case TQMeasurementCalculationTypes.Median:
                                                newbasevalue = MathsStatisticsHelpers.Median(templist);
                                                break;
                                            case TQMeasurementCalculationTypes.Mode:
                                                newbasevalue = MathsStatisticsHelpers.Mode(templist);
                                                break;
                                        }
                                        break;
                                    default:
                                        return;
                                }

                                if ((basevaluelist.LinePointStart.Value != newbasevalue) ||
                                    (basevaluelist.LinePointEnd.Value != newbasevalue))
                                {
                                    moveofffsets.Add(sensorid, new DoubleArray(new List<double> { (newbasevalue - basevaluelist.LinePointStart.Value), (newbasevalue - basevaluelist.LinePointEnd.Value) }));

                                    if (measurement.MeasurementResultList.ContainsKey(sensorid) && measurement.MeasurementResultList[sensorid].BaseValue != basevaluelist)
                                    {
                                        measurement.MeasurementResultList[sensorid].BaseValue = basevaluelist;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (moveofffsets.Count > 0)
            {
                measurement.UndoRedo.AddCommand(new TQMoveBaseValueAllCommand(measurement, moveofffsets));
            }
        }
        #endregion

        #region CalculateBaseValueLine
        /// <summary>
        /// Applies to every sensor, or only to the selected one; without a selected sensor, nothing
        /// happens.
        /// </summary>
        public static void CalculateBaseValueLine(TQMeasurementObject measurement, TQMeasurementCalculationTypes type, bool all)
        {
            if (all)
            {
                CalculateBaseValueLineAll(measurement, type);
            }
            else
            {
                if (measurement.SelectedSensor != null)
                {
                    CalculateBaseValueLine(measurement, measurement.SelectedSensor.SensorID, type);
                }
            }
        }

        /// <summary>
        /// For LinearRegression, the base line's start is moved to the value at
        /// IndexCalculationStart and its end to the value at IndexCalculationEnd, both read from
        /// CalcMeasurementValues.Values. No fit is computed here. Example: edge values of 10 and 14
        /// with both line ends at 9 record shifts of +1 and +5. Both indices must be set; other
        /// types change nothing.
        /// </summary>
        private static void CalculateBaseValueLine(TQMeasurementObject measurement, string sensorid, TQMeasurementCalculationTypes type)
        {
            if (measurement.TimeSeries.ContainsKey(sensorid))
            {
                if (measurement.TimeSeries[sensorid].IsActive && !measurement.TimeSeries[sensorid].IsBackground)
                {
                    if (measurement.MeasurementSetup.BaseValueList.ContainsKey(sensorid) && measurement.MeasurementResultList.ContainsKey(sensorid))
                    {
                        if (measurement.MeasurementResultList[sensorid].IndexCalculationStart < 0) return;
                        if (measurement.MeasurementResultList[sensorid].IndexCalculationEnd < 0) return;

                        double newbasevaluestart;
                        double newbasevalueend;
                        switch (type)
                        {
                            case TQMeasurementCalculationTypes.LinearRegression:
                                newbasevaluestart = measurement.TimeSeries[sensorid].CalcMeasurementValues.Values[measurement.MeasurementResultList[sensorid].IndexCalculationStart].Value;
                                newbasevalueend = measurement.TimeSeries[sensorid].CalcMeasurementValues.Values[measurement.MeasurementResultList[sensorid].IndexCalculationEnd].Value;
                                break;
                            default:
                                return;
                        }

                        TQBaseValueObject basevaluelist = measurement.MeasurementSetup.BaseValueList[sensorid];

                        if ((basevaluelist.LinePointStart.Value != newbasevaluestart) ||
                            (basevaluelist.LinePointEnd.Value != newbasevalueend))
                        {
                            // The points command takes a separate shift for each end, so the line
                            // can tilt, unlike the flat move used for the start value.
                            measurement.UndoRedo.AddCommand(new TQMoveBaseValuePointsCommand(measurement, sensorid, (newbasevaluestart - basevaluelist.LinePointStart.Value),
                                (newbasevalueend - basevaluelist.LinePointEnd.Value)));

                            if (measurement.MeasurementResultList.ContainsKey(sensorid) && measurement.MeasurementResultList[sensorid].BaseValue != basevaluelist)
                            {
                                measurement.MeasurementResultList[sensorid].BaseValue = basevaluelist;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same rule to all sensors as one command. Sensors without indices are
        /// skipped, and any type other than LinearRegression returns before anything is recorded.
        /// </summary>
        private static void CalculateBaseValueLineAll(TQMeasurementObject measurement, TQMeasurementCalculationTypes type)
        {
            var moveofffsets = new Dictionary<string, DoubleArray>();

            foreach (TQSensorObject sensor in measurement.Sensors)
            {
                string sensorid = sensor.SensorID;
                if (measurement.TimeSeries.ContainsKey(sensorid))
                {
                    if (measurement.TimeSeries[sensorid].IsActive && !measurement.TimeSeries[sensorid].IsBackground)
                    {
                        if (measurement.MeasurementSetup.BaseValueList.ContainsKey(sensorid) && measurement.MeasurementResultList.ContainsKey(sensorid))
                        {
                            if (measurement.MeasurementResultList[sensorid].IndexCalculationStart < 0) continue;
                            if (measurement.MeasurementResultList[sensorid].IndexCalculationEnd < 0) continue;

                            double newbasevaluestart;
                            double newbasevalueend;
                            switch (type)
                            {
                                case TQMeasurementCalculationTypes.LinearRegression:
                                    newbasevaluestart = measurement.TimeSeries[sensorid].CalcMeasurementValues.Values[measurement.MeasurementResultList[sensorid].IndexCalculationStart].Value;
                                    newbasevalueend = measurement.TimeSeries[sensorid].CalcMeasurementValues.Values[measurement.MeasurementResultList[sensorid].IndexCalculationEnd].Value;
                                    break;
                                default:
                                    return;
                            }

                            TQBaseValueObject basevaluelist = measurement.MeasurementSetup.BaseValueList[sensorid];

                            if ((basevaluelist.LinePointStart.Value != newbasevaluestart) ||
                                (basevaluelist.LinePointEnd.Value != newbasevalueend))
                            {
                                moveofffsets.Add(sensorid, new DoubleArray(new List<double> { (newbasevaluestart - basevaluelist.LinePointStart.Value), (newbasevalueend - basevaluelist.LinePointEnd.Value) }));

                                if (measurement.MeasurementResultList.ContainsKey(sensorid) && measurement.MeasurementResultList[sensorid].BaseValue != basevaluelist)
                                {
                                    measurement.MeasurementResultList[sensorid].BaseValue = basevaluelist;
                                }
                            }
                        }
                    }
                }
            }

            if (moveofffsets.Count > 0)
            {
                measurement.UndoRedo.AddCommand(new TQMoveBaseValuePointsAllCommand(measurement, moveofffsets));
            }
        }
        #endregion

        #endregion

        #region CalculateBackGroundValue

        /// <summary>
        /// Applies to every sensor, or only to the selected one; without a selected sensor, nothing
        /// happens.
        /// </summary>
        public static void CalculateBackgroundValue(TQMeasurementObject measurement, TQMeasurementCalculationTypes type, bool all)
        {
            if (all)
            {
                CalculateBackgroundValueAll(measurement, type);
            }
            else
            {
                if (measurement.SelectedSensor != null)
                {
                    CalculateBackgroundValue(measurement, measurement.SelectedSensor.SensorID, type);
                }
            }
        }

        /// <summary>
        /// NaN from BackgroundValueOffest means there is nothing to move, which includes the case
        /// where the background-offset module is disabled.
        /// </summary>
        private static void CalculateBackgroundValue(TQMeasurementObject measurement, string sensorid, TQMeasurementCalculationTypes type)
        {
            double getoffset = BackgroundValueOffest(measurement, sensorid, type);
            if (!double.IsNaN(getoffset))
            {
                measurement.UndoRedo.AddCommand(new TQMoveBackgroundValueCommand(measurement, sensorid, getoffset));
            }
        }

        /// <summary>
        /// Only with the background-offset module enabled; the offsets for all sensors become one
        /// undoable command.
        /// </summary>
        private static void CalculateBackgroundValueAll(TQMeasurementObject measurement, TQMeasurementCalculationTypes type)
        {
            if (ConfigSession.Instance.ModuleTracerBackgroundValueOffset)
            {
                var moveofffsets = new Dictionary<string, double>();

                foreach (TQSensorObject sensor in measurement.Sensors)
                {
                    string sensorid = sensor.SensorID;
                    double getoffset = BackgroundValueOffest(measurement, sensorid, type);
                    if (!double.IsNaN(getoffset))
                    {
                        moveofffsets.Add(sensorid, getoffset);
                    }
                }
                if (moveofffsets.Count > 0)
                {
                    measurement.UndoRedo.AddCommand(new TQMoveBackgroundValueAllCommand(measurement, moveofffsets));
                }
            }
        }

        /// <summary>
        /// Returns how far to move a sensor's background values, or NaN when the module is off, or
        /// when the sensor is missing, inactive or itself background. NaN is also returned when the
        /// sensor lacks base or result entries, or when no value pair is found. First and End use
        /// the measured value minus the background value at IndexCalculationStart or
        /// IndexCalculationEnd. Reset negates the current BackgroundOffsetValue. Any other type
        /// returns NaN.
        /// </summary>
        private static double BackgroundValueOffest(TQMeasurementObject measurement, string sensorid, TQMeasurementCalculationTypes type)
        {
            double containsoffset = double.NaN;

            if (ConfigSession.Instance.ModuleTracerBackgroundValueOffset)
            {
                if (measurement.TimeSeries.ContainsKey(sensorid))
                {
                    TQTimeSeriesObject timeseries = measurement.TimeSeries[sensorid];
                    if (timeseries.IsActive)
                    {
                        if (!timeseries.IsBackground)
                        {
                            if (measurement.MeasurementSetup.BaseValueList.ContainsKey(sensorid) && measurement.MeasurementResultList.ContainsKey(sensorid))
                            {
                                switch (type)
                                {
                                    #region IndexCalculationStart

                                    case TQMeasurementCalculationTypes.First:
                                        if (measurement.MeasurementResultList[sensorid].IndexCalculationStart > -1)
                                        {
                                            TQMeasurementValueObject timeseriesvalue = null;
                                            TQMeasurementValueObject backgroundvalue = null;

                                            List<TQMeasurementValueObject> tempvalueslist = timeseries.CalcMeasurementValuesList();
                                            if (measurement.MeasurementResultList[sensorid].IndexCalculationStart < tempvalueslist.Count)
                                            {
                                                timeseriesvalue = tempvalueslist[measurement.MeasurementResultList[sensorid].IndexCalculationStart];
                                                // An exact timestamp lookup comes first. If it
                                                // fails, the one-second resampled background list is
                                                // searched for the same timestamp.
                                                if (timeseries.BackgroundMeasurementValues.ContainsKey(timeseriesvalue.TimeStamp))
                                                {
                                                    backgroundvalue = timeseries.BackgroundMeasurementValues[timeseriesvalue.TimeStamp];
                                                }
                                                else
                                                {
                                                    List<TQMeasurementValueObject> backgroundvaluelist = InterpolateTimeSeries(timeseries.BackgroundMeasurementValuesList(), timeseries);
                                                    foreach (TQMeasurementValueObject checkbackgroundvalue in backgroundvaluelist)
                                                    {
                                                        if (checkbackgroundvalue.TimeStamp.Equals(timeseriesvalue.TimeStamp))
                                                        {
                                                            backgroundvalue = checkbackgroundvalue;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            if (timeseriesvalue != null && backgroundvalue != null)
                                            {
                                                // Example: a measured value of 12.5 against a
                                                // background of 12.0 gives an offset of 0.5.
                                                containsoffset = timeseriesvalue.Value - backgroundvalue.Value;
                                            }
                                        }
                                        break;

                                    #endregion

                                    #region IndexCalculationEnd

                                    case TQMeasurementCalculationTypes.End:
                                        if (measurement.MeasurementResultList[sensorid].IndexCalculationEnd > -1)
                                        {
                                            TQMeasurementValueObject timeseriesvalue = null;
                                            TQMeasurementValueObject backgroundvalue = null;

                                            List<TQMeasurementValueObject> tempvalueslist = timeseries.CalcMeasurementValuesList();
                                            if (measurement.MeasurementResultList[sensorid].IndexCalculationEnd < tempvalueslist.Count)
                                            {
                                                timeseriesvalue = tempvalueslist[measurement.MeasurementResultList[sensorid].IndexCalculationEnd];
                                                if (timeseries.BackgroundMeasurementValues.ContainsKey(timeseriesvalue.TimeStamp))
                                                {
                                                    backgroundvalue = timeseries.BackgroundMeasurementValues[timeseriesvalue.TimeStamp];
                                                }
                                                else
                                                {
                                                    List<TQMeasurementValueObject> backgroundvaluelist = InterpolateTimeSeries(timeseries.BackgroundMeasurementValuesList(), timeseries);
                                                    foreach (TQMeasurementValueObject checkbackgroundvalue in backgroundvaluelist)
                                                    {
                                                        if (checkbackgroundvalue.TimeStamp.Equals(timeseriesvalue.TimeStamp))
                                                        {
                                                            backgroundvalue = checkbackgroundvalue;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            if (timeseriesvalue != null && backgroundvalue != null)
                                            {
                                                containsoffset = timeseriesvalue.Value - backgroundvalue.Value;
                                            }
                                        }
                                        break;
                                    #endregion

                                    #region Manuell

                                    case TQMeasurementCalculationTypes.Reset:
                                            // Reset cancels the existing offset, and when that
                                            // offset is already 0 it returns NaN, so no command is
                                            // recorded.
                                            if (timeseries.BackgroundOffsetValue != 0.0)
                                            {
                                                containsoffset = -timeseries.BackgroundOffsetValue;
                                            }
                                            break;
                                    #endregion
                                }
                            }
                        }
                    }
                }
            }

            return containsoffset;
        }
        #endregion

        #region CalculateConstantRateOffset

        #region CalculateConstantRateOffset
        /// <summary>
        /// Applies to every sensor, or only to the selected one; without a selected sensor, nothing
        /// happens.
        /// </summary>
        public static void CalculateConstantRateOffset(TQMeasurementObject measurement, TQMeasurementCalculationTypes type, bool all)
        {
            if (all)
            {
                CalculateConstantRateOffsetAll(measurement, type);
            }
            else
            {
                if (measurement.SelectedSensor != null)
                {
                    CalculateConstantRateOffset(measurement, measurement.SelectedSensor.SensorID, type);
                }
            }
        }

        /// <summary>
        /// Turns the detected offset into a change relative to the stored constant-rate Offset and
        /// records it only when the change is nonzero. Example: 3.5 detected with 3.0 stored
        /// records +0.5.
        /// </summary>
        private static void CalculateConstantRateOffset(TQMeasurementObject measurement, string sensorid, TQMeasurementCalculationTypes type)
        {
            double getoffset = ConstantRateOffset(measurement, sensorid, type);
            if (!double.IsNaN(getoffset) && measurement.MeasurementSetup.ConstantRateList.ContainsKey(sensorid))
            {
                double deltaoffset = getoffset - measurement.MeasurementSetup.ConstantRateList[sensorid].Offset;
                if (deltaoffset != 0.0)
                {
                    measurement.UndoRedo.AddCommand(new TQMoveConstantRateOffsetCommand(measurement, sensorid, deltaoffset));
                }
            }
        }

        /// <summary>
        /// Only with the constant-rate module enabled; the changes for all sensors become one
        /// undoable command.
        /// </summary>
        private static void CalculateConstantRateOffsetAll(TQMeasurementObject measurement, TQMeasurementCalculationTypes type)
        {
            if (ConfigSession.Instance.ModuleTracerConstantRate)
            {
                var moveofffsets = new Dictionary<string, double>();

                foreach (TQSensorObject sensor in measurement.Sensors)
                {
                    string sensorid = sensor.SensorID;
                    double getoffset = ConstantRateOffset(measurement, sensorid, type);
                    if (!double.IsNaN(getoffset) && measurement.MeasurementSetup.ConstantRateList.ContainsKey(sensorid))
                    {
                        double deltaoffset = getoffset - measurement.MeasurementSetup.ConstantRateList[sensorid].Offset;
                        if (deltaoffset != 0.0)
                        {
                            moveofffsets.Add(sensorid, deltaoffset);
                        }
                    }
                }

                if (moveofffsets.Count > 0)
                {
                    measurement.UndoRedo.AddCommand(new TQMoveConstantRateOffsetsAllCommand(measurement, moveofffsets));
                }
            }
        }

        /// <summary>
        /// Finds one sensor's constant-rate offset by sliding a window over the calculation values
        /// from the calculation start. Each point's elapsed seconds and calculation value enter two
        /// queues, and CheckConstantRateOffsetQueue is asked whether the offset is found. The
        /// reference value is the base line at that time, or the background value at exactly that
        /// timestamp, which is NaN if none exists. The scan ends on success or after the first
        /// point past the calculation end, and it returns what the final check wrote.
        /// </summary>
        private static double ConstantRateOffset(TQMeasurementObject measurement, string sensorid, TQMeasurementCalculationTypes type)
        {
            double containsoffset = double.NaN;

            if (ConfigSession.Instance.ModuleTracerConstantRate)
            {
                if (measurement.TimeSeries.ContainsKey(sensorid))
                {
                    TQTimeSeriesObject timeseries = measurement.TimeSeries[sensorid];
                    if (timeseries.IsActive)
                    {
                        if (!timeseries.IsBackground)
                        {
                            if (measurement.MeasurementSetup.ConstantRateList.ContainsKey(sensorid))
                            {
                                if (measurement.MeasurementSetup.BaseValueList.ContainsKey(sensorid))
                                {
                                    if (measurement.MeasurementResultList.ContainsKey(sensorid))
                                    {
                                        List<TQMeasurementValueObject> calcvaluelist = timeseries.CalcMeasurementValuesList();
                                        if (calcvaluelist.Count > 1)
                                        {
                                            var calcvaluequeue = new Queue<double>();
                                            var timequeue = new Queue<double>();
                                            var meanlist = new List<double>();

                                            double regressionlimit;
                                            // Fluorescence uses its own slope limit; every other
                                            // measurement mode uses the conductivity limit.
                                            switch (measurement.MeasurementSetup.TQMeasurementMode)
                                            {
                                                case TQMeasurementModes.Fluorescence:
                                                    regressionlimit = ConfigObject.Instance
                                                        .MeasurementConstantRateOffsetCalculationRegressionLimitFluorescence;
                                                    break;

                                                default:
                                                    regressionlimit = ConfigObject.Instance
                                                        .MeasurementConstantRateOffsetCalculationRegressionLimitConductivity;
                                                    break;
                                            }

                                            // Detection state shared by all calls for this scan.
                                            // linearincrese is set once a window's slope exceeded
                                            // the limit, and lineardone is set once the mean
                                            // variant has started averaging.
                                            bool linearincrese = false;
                                            bool lineardone = false;

                                            foreach (TQMeasurementValueObject calcvalue in calcvaluelist)
                                            {
                                                if (calcvalue.TimeStamp >= measurement.CalculationStartTimestamp)
                                                {
                                                    // x is seconds since the calculation start, so
                                                    // regression slopes are per second.
                                                    timequeue.Enqueue(calcvalue.TimeStamp.Subtract(measurement.CalculationStartTimestamp).TotalSeconds);
                                                    calcvaluequeue.Enqueue(calcvalue.CalculationValue);

                                                    // Both queues are trimmed together, so x and y stay
                                                    // paired and hold at most the configured queue size.
                                                    if (calcvaluequeue.Count > ConfigObject.Instance.MeasurementConstantRateOffsetCalculationQueueSize)
                                                    {
                                                        calcvaluequeue.Dequeue();
                                                        timequeue.Dequeue();
                                                    }

                                                    double basevalue;
                                                    if (!measurement.HasBackground)
                                                    {
                                                        basevalue = measurement.MeasurementSetup.BaseValueList[sensorid].BaseValue(calcvalue.TimeStamp);
                                                    }
                                                    else
                                                    {
                                                        if (measurement.TimeSeries[sensorid].BackgroundMeasurementValues.ContainsKey(calcvalue.TimeStamp))
                                                        {
                                                            basevalue = measurement.TimeSeries[sensorid].BackgroundMeasurementValues[calcvalue.TimeStamp].Value;
                                                        }
                                                        else
                                                        {
                                                            basevalue = double.NaN;
                                                        }
                                                    }

                                                    // containsoffset is overwritten on every call, and
                                                    // the check resets it to NaN before it decides.
                                                    if (CheckConstantRateOffsetQueue(type, timequeue, calcvaluequeue, meanlist, out containsoffset, basevalue,
                                                        regressionlimit, ref linearincrese, ref lineardone))
                                                    {
                                                        break;
                                                    }
                                                }

                                                // Checked after the point is processed, so the first
                                                // point past the calculation end still enters the
                                                // window.
                                                if (calcvalue.TimeStamp > measurement.CalculationEndTimestamp)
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
                }
            }

            return containsoffset;
        }

        /// <summary>
        /// Runs the same sliding-window detection and returns the list index at which the check
        /// first reports success, or -1. sensorid must be a key of TimeSeries and, without a
        /// background, of BaseValueList, because both are indexed directly. The offset found is
        /// discarded; only the position matters.
        /// </summary>
        public static int ConstantRateOffsetIndex(TQMeasurementObject measurement, string sensorid, TQMeasurementCalculationTypes type, bool start)
        {
            List<TQMeasurementValueObject> calcvaluelist = measurement.TimeSeries[sensorid].CalcMeasurementValuesList();
            if (calcvaluelist.Count > 1)
            {
                var calcvaluequeue = new Queue<double>();
                var timequeue = new Queue<double>();
                var meanlist = new List<double>();

                double regressionlimit;
                switch (measurement.MeasurementSetup.TQMeasurementMode)
                {
                    case TQMeasurementModes.Fluorescence:
                        regressionlimit = ConfigObject.Instance
                            .MeasurementConstantRateOffsetCalculationRegressionLimitFluorescence;
                        break;
                    default:
                        regressionlimit = ConfigObject.Instance
                            .MeasurementConstantRateOffsetCalculationRegressionLimitConductivity;
                        break;
                }

                bool linearincrese = false;
                bool lineardone = false;

                if (start)
                {
                    for (int i = 0; i < calcvaluelist.Count; i++)
                    {
                        TQMeasurementValueObject calcvalue = calcvaluelist[i];

                        if (calcvalue.TimeStamp >= measurement.CalculationStartTimestamp)
                        {
                            timequeue.Enqueue(
                                calcvalue.TimeStamp.Subtract(
                                    measurement.CalculationStartTimestamp).TotalSeconds);
                            calcvaluequeue.Enqueue(calcvalue.CalculationValue);

                            if (calcvaluequeue.Count >
                                ConfigObject.Instance
                                    .MeasurementConstantRateOffsetCalculationQueueSize)
                            {
                                calcvaluequeue.Dequeue();
                                timequeue.Dequeue();
                            }

                            double basevalue;
                            if (!measurement.HasBackground)
                            {
                                basevalue =
                                    measurement.MeasurementSetup.BaseValueList[sensorid]
                                        .BaseValue(calcvalue.TimeStamp);
                            }
                            else
                            {
                                if (
                                    measurement.TimeSeries[sensorid].BackgroundMeasurementValues
                                        .ContainsKey(calcvalue.TimeStamp))
                                {
                                    basevalue =
                                        measurement.TimeSeries[sensorid]
                                            .BackgroundMeasurementValues[calcvalue.TimeStamp].Value;
                                }
                                else
                                {
                                    basevalue = double.NaN;
                                }
                            }
                            double offset;
                            if (CheckConstantRateOffsetQueue(type, timequeue,
                                calcvaluequeue, meanlist, out offset, basevalue,
                                regressionlimit, ref linearincrese, ref lineardone))
                            {
                                return i;
                            }
                        }

                        if (calcvalue.TimeStamp > measurement.CalculationEndTimestamp)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // The backward scan starts at the calculation end and stops before index 0. x
                    // is seconds before the end, so a positive slope here means values rise toward
                    // earlier times.
                    for (int i = calcvaluelist.Count - 1; i > 0; i--)
                    {
                        TQMeasurementValueObject calcvalue = calcvaluelist[i];

                        if (calcvalue.TimeStamp <= measurement.CalculationEndTimestamp)
                        {
                            timequeue.Enqueue(
                                measurement.CalculationEndTimestamp.Subtract(
                                    calcvalue.TimeStamp).TotalSeconds);
                            calcvaluequeue.Enqueue(calcvalue.CalculationValue);

                            if (calcvaluequeue.Count >
                                ConfigObject.Instance
                                    .MeasurementConstantRateOffsetCalculationQueueSize)
                            {
                                calcvaluequeue.Dequeue();
                                timequeue.Dequeue();
                            }

                            double basevalue;
                            if (!measurement.HasBackground)
                            {
                                basevalue =
                                    measurement.MeasurementSetup.BaseValueList[sensorid]
                                        .BaseValue(calcvalue.TimeStamp);
                            }
                            else
                            {
                                if (
                                    measurement.TimeSeries[sensorid].BackgroundMeasurementValues
                                        .ContainsKey(calcvalue.TimeStamp))
                                {
                                    basevalue =
                                        measurement.TimeSeries[sensorid]
                                            .BackgroundMeasurementValues[calcvalue.TimeStamp].Value;
                                }
                                else
                                {
                                    basevalue = double.NaN;
                                }
                            }
                            double offset;
                            if (CheckConstantRateOffsetQueue(type, timequeue,
                                calcvaluequeue, meanlist, out offset, basevalue,
                                regressionlimit, ref linearincrese, ref lineardone))
                            {
                                return i;
                            }
                        }

                        // Checked after processing, so the first point before the calculation
                        // start still enters the window.
                        if (calcvalue.TimeStamp < measurement.CalculationStartTimestamp)
                        {
                            break;
                        }
                    }
                }
            }

            return -1;
        }
        #endregion

        #region CalculateConstantRateOffsetQueue

        /// <summary>
        /// Judges the current window, where x is seconds and y is calculation values, for one
        /// detection type. It reports the result through its return value, offset and the ref
        /// flags. Increase only tests for a sustained rise and leaves offset NaN. LinearRegression
        /// stops at the first falling slope after a steep rise. LinearRegressionMean, and any other
        /// type, keeps averaging the offset instead of stopping and ends when the slope falls below
        /// −limit.
        /// </summary>
        public static bool CheckConstantRateOffsetQueue(TQMeasurementCalculationTypes type, Queue<double> queuex, Queue<double> queuey, List<double> meanlist, out double offset, 
            double basevalue, double limit, ref bool increase, ref bool found)
        {
            offset = double.NaN;
            switch (type)
            {
                case TQMeasurementCalculationTypes.Increase:
                    if (queuex.Count > 3)
                    {
                        var countinrease = 0;
                        List<double> queuelist = queuey.ToList<double>();
                        for (int i = 1; i < queuelist.Count; i++)
                        {
                            if (queuelist[i] > queuelist[i - 1])
                            {
                                countinrease++;
                            }
                        }

                        // Counts rises between neighbours in the window. Example: a ratio of 0.8
                        // and a queue size of 10 need more than 8 rises, that is all 9 steps of a
                        // full window.
                        if (countinrease > (ConfigObject.Instance.MeasurementConstantRateOffsetCalculationIncreaseRatio * ConfigObject.Instance.MeasurementConstantRateOffsetCalculationQueueSize))
                        {
                            return true;
                        }
                    }
                    break;

                case TQMeasurementCalculationTypes.LinearRegression:
                    // The regression runs only on a full window.
                    if (queuex.Count == ConfigObject.Instance.MeasurementConstantRateOffsetCalculationQueueSize)
                    {
                        double slope;
                        double yintercept;
                        TQStatisticsHelpers.LinearRegression(queuex.ToList<double>(), queuey.ToList<double>(), out slope, out yintercept);
                        if (increase)
                        {
                            // After the rise, each full window reports the newest value minus the
                            // reference. The first negative slope ends the search, with that value
                            // as the offset.
                            offset = queuey.Last() - basevalue;
                            if (slope < 0)
                            {
                                return true;
                            }
                        }
                        else if (slope > limit)
                        {
                            // The call that first detects the steep rise does not report an offset
                            // yet.
                            increase = true;
                        }
                    }
                    break;

                case TQMeasurementCalculationTypes.LinearRegressionMean:
                default:
                    // Until found is set, this works like LinearRegression, except that the first
                    // negative slope starts the averaging phase instead of stopping.
                    if (!found)
                    {
                        if (queuex.Count == ConfigObject.Instance.MeasurementConstantRateOffsetCalculationQueueSize)
                        {
                            double slope;
                            double yintercept;
                            TQStatisticsHelpers.LinearRegression(queuex.ToList<double>(), queuey.ToList<double>(), out slope, out yintercept);
                            if (increase)
                            {
                                offset = queuey.Last() - basevalue;
                                if (slope < 0)
                                {
                                    // The offset at the first negative slope becomes the first
                                    // entry to be averaged, and false is returned so the scan
                                    // continues.
                                    meanlist.Add(offset);
                                    found = true;
                                    return false;
                                }
                            }
                            else if (slope > limit)
                            {
                                increase = true;
                            }
                        }
                    }
                    else
                    {
                        // In the averaging phase, every point adds its offset, and the regression
                        // runs even when the window is not full.
                        meanlist.Add(queuey.Last() - basevalue);

                        double slope;
                        double yintercept;
                        TQStatisticsHelpers.LinearRegression(queuex.ToList<double>(), queuey.ToList<double>(), out slope, out yintercept);
                        if (slope < -limit)
                        {
                            // The last queue-size − 1 entries are dropped before averaging.
                            // Example: with a size of 10 and 25 entries, the mean covers the first
                            // 16. With no more entries than the queue size, true is returned while
                            // offset stays NaN.
                            if (meanlist.Count > ConfigObject.Instance.MeasurementConstantRateOffsetCalculationQueueSize)
                            {
                                int count = ConfigObject.Instance.MeasurementConstantRateOffsetCalculationQueueSize - 1;
                                meanlist.RemoveRange(meanlist.Count - count, count);
                                offset = MathsStatisticsHelpers.Mean(meanlist);
                            }
                            return true;
                        }

                        // A flat or rising slope reports the running mean; a slope between −limit
                        // and 0 leaves offset NaN for this call.
                        if (slope >= 0)
                        {
                            offset = MathsStatisticsHelpers.Mean(meanlist);
                        }
                    }
                    break;
            }

            return false;
        }

        #endregion

        #endregion
    }
}

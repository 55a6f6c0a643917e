/*
 * Computes the separate uncertainty components of a measurement's discharge result. Each public
 * static method reads a TQMeasurementObject, or only its uncertainty parameters, and returns a
 * double. Components that span several sensors loop over the active measurement results and get
 * one value per sensor ID from a private _Sensor helper. They drop NaN entries and combine the
 * rest either as a root mean square or as the root of the summed squares divided by the squared
 * count. Several helpers integrate the calibrated time series pairwise with the trapezoid rule
 * against per-sensor base values, bridging NaN gaps from the last valid sample. No static state is
 * kept, so each call recomputes from the measurement as it currently stands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Database.Helper.TQ.Corrections;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Maths;
using Commander.Core.Database.Helper.TQ.Maths;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.Measurement;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Database.Helper.TQ.Uncertainty.Constants;

namespace Commander.Core.Database.Helper.TQ.Uncertainty
{
    public class TQUncertaintyHelpers
    {
        /// <summary>
        /// Returns the configured tracer-amount uncertainty as it is; unlike the temperature
        /// component, no scaling or unit conversion is applied.
        /// </summary>
        public static double CalculateUncertaintyMass(TQUncertaintyParamMeasurementObject uncertaintyparam)
        {
            return uncertaintyparam.UncertaintyTracerAmount;
        }

        /// <summary>
        /// The interval-time uncertainty is likewise passed through unchanged.
        /// </summary>
        public static double CalculateUncertaintyTime(TQUncertaintyParamMeasurementObject uncertaintyparam)
        {
            return uncertaintyparam.UncertaintyIntervalTime;
        }

        /// <summary>
        /// Only Fluorescence mode recomputes the component from the time series. Conductivity and
        /// every other mode fall back to the configured temperature uncertainty through the private
        /// overload.
        /// </summary>
        public static double CalculateUncertaintyTemperature(TQMeasurementObject measurement)
        {
            switch (measurement.MeasurementSetup.TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    return CalculateUncertaintyTemperature(measurement.MeasurementSetup.UncertaintyParam);
                case TQMeasurementModes.Fluorescence:
                    return CalculateUncertaintyDeltaTemperature(measurement);
                default:
                    return CalculateUncertaintyTemperature(measurement.MeasurementSetup.UncertaintyParam);
            }
        }

        /// <summary>
        /// Treats the configured value as the full width of a uniform distribution and divides by
        /// 2√3 to get its standard deviation. For example, 1.0 becomes 0.2887, which is then
        /// converted from the PCN unit to its base.
        /// </summary>
        private static double CalculateUncertaintyTemperature(TQUncertaintyParamMeasurementObject uncertaintyparam)
        {
            return UnitPercentList.Instance.ValueToBaseAsFloat((uncertaintyparam.UncertaintyTemperature) / (2.0 * Math.Sqrt(3.0)), UnitTypes.PCN);
        }

        /// <summary>
        /// Estimates the effect of a temperature offset by scaling every signal and base value by a
        /// temperature factor. It recomputes discharge from the shifted area and averages each
        /// sensor's relative deviation from its measured discharge.
        /// </summary>
        private static double CalculateUncertaintyDeltaTemperature(TQMeasurementObject measurement)
        {
            double tmpval = 0;
            // A zero delta temperature returns 0 without touching any time series.
            if (measurement.MeasurementSetup.UncertaintyParam.UncertaintyDeltaTemperature != 0)
            {
                List<double> valueuncertainty = new List<double>();
                IEnumerable<TQMeasurementResultObject> measurementresults = measurement.ActiveMeasurementResults;
                foreach (var measurementresult in measurementresults)
                {
                    string sensorid = measurementresult.Sensor.SensorID;

                    // The factor is exp(coefficient × ΔT). For example, a coefficient of 0.03 and
                    // ΔT of 1 give about 1.0305, so every height grows by roughly 3%.
                    double temperaturecorrection = Math.Exp(TQCorrectionsHelpers.FluorescenceTemperatureCoefficient(measurementresult.Sensor.FluorescenceMode) * measurement.MeasurementSetup.UncertaintyParam.UncertaintyDeltaTemperature);

                    // Sensors missing from either the time series or the result list add no entry
                    // to the average.
                    if (measurement.TimeSeries.ContainsKey(sensorid) && measurement.MeasurementResultList.ContainsKey(sensorid))
                    {
                        TQTimeSeriesObject timeserie = measurement.TimeSeries[sensorid];
                        double shiftedarea = 0;

                        DateTime calculationstart = measurement.CalculationStartTimestamp;
                        DateTime calculationend = measurement.CalculationEndTimestamp;

                        // Holds the index of the last valid "next" sample. It stays -1 until the
                        // first valid pair, so a NaN gap at the very start of the window is never
                        // bridged.
                        int lastCalcindex = -1;
                        List<TQMeasurementValueObject> measurementvalues = timeserie.CalcMeasurementValuesList();
                        int t = measurementvalues.Count - 1;
                        // Seconds per sample: the whole span divided by its count - 1
                        // intervals. A single sample divides by zero.
                        double recordinginterval = ValueHelper.DateTimeDifferenceSeconds(measurementvalues.Last().TimeStamp, measurementvalues.First().TimeStamp) / t;

                        double tmpUncVal;

                        // Each pass handles the pair (i, i+1); the last index only serves as the
                        // partner of the one before it.
                        for (int i = 0; i < measurementvalues.Count; i++)
                        {
                            if (i < measurementvalues.Count - 1)
                            {
                                TQMeasurementValueObject currentvalue = measurementvalues[i];
                                TQMeasurementValueObject nextvalue = measurementvalues[i + 1];
                                double timebase = recordinginterval;

                                // A pair counts only if it lies wholly inside the calculation
                                // window: current at or after the start, next at or before the
                                // end.
                                if (currentvalue.TimeStamp.CompareTo(calculationstart) >= 0 && nextvalue.TimeStamp.CompareTo(calculationend) <= 0)
                                {
                                    // Double.Equals treats NaN as equal to itself, unlike ==. A
                                    // NaN gap is bridged from the last valid sample, and the
                                    // timebase is stretched to the gap's length. For example, if
                                    // pair (2,3) was valid, samples 4 and 5 are NaN and 6 is
                                    // valid, then at i=5 the current sample becomes sample 3 and
                                    // timebase = (5+1-3) = 3 intervals.
                                    if (currentvalue.CalculationValue.Equals(double.NaN) && !nextvalue.CalculationValue.Equals(double.NaN) && lastCalcindex != -1)
                                    {
                                        currentvalue = measurementvalues[lastCalcindex];
                                        timebase = (i + 1 - lastCalcindex) * timebase;
                                    }

                                    if (!currentvalue.CalculationValue.Equals(double.NaN) && !nextvalue.CalculationValue.Equals(double.NaN))
                                    {
                                        double basevalue1 = measurement.MeasurementSetup.BaseValueList[sensorid].BaseValue(currentvalue.TimeStamp);
                                        double basevalue2 = measurement.MeasurementSetup.BaseValueList[sensorid].BaseValue(nextvalue.TimeStamp);

                                        // This is timebase × (sum of both heights above base),
                                        // which is twice the trapezoid area; the halving happens
                                        // once, after the loop.
                                        double tmp = timebase * ((nextvalue.CalculationValue) * temperaturecorrection - (basevalue2) * temperaturecorrection + ((currentvalue.CalculationValue) * temperaturecorrection - (basevalue1) * temperaturecorrection));

                                        // Trapezoids whose net height is negative, with the signal
                                        // below base on average, are left out rather than
                                        // subtracted.
                                        if (tmp > 0)
                                            shiftedarea = shiftedarea + tmp;

                                        // The next sample of this valid pair becomes the bridge
                                        // anchor for a later gap.
                                        lastCalcindex = i + 1;
                                    }
                                }
                            }
                        }
                        shiftedarea = shiftedarea * 0.5;
                        // Recomputes discharge as tracer input amount divided by calibration
                        // coefficient times the shifted area.
                        tmpUncVal = (measurement.MeasurementSetup.TracerInputAmount) / ((measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[sensorid].Coefficient)
                            * (shiftedarea));
                        // A negative recomputed discharge becomes NaN, which makes this sensor's
                        // entry NaN as well.
                        if (tmpUncVal < 0)
                            tmpUncVal = double.NaN;
                        // Relative deviation from the measured discharge. For example, recomputed
                        // 10.3 against measured 10.0 gives 0.03.
                        tmpUncVal = Math.Abs(tmpUncVal - measurementresult.Discharge) / measurementresult.Discharge;

                        valueuncertainty.Add(tmpUncVal);
                    }
                }

                // Averages the per-sensor deviations and divides by √3.
                tmpval = MathsStatisticsHelpers.Mean(valueuncertainty) / Math.Sqrt(3.0);
            }
            return tmpval;
        }

        /// <summary>
        /// Combines the table-based protocol uncertainty with the fit uncertainty of each measured,
        /// non-edited sensor calibration.
        /// </summary>
        public static double CalculateUncertaintyCalibrationFactor(TQMeasurementObject measurement)
        {
            double tmpval = 0;
            List<double> valueuncertainty = new List<double>();
            TQCalibrationSetupObject calibrationsetup = measurement.MeasurementSetup.CalibrationSetup;
            // Starts true only when there are active results. Any sensor with a non-edited
            // calibration clears it, while sensors without a calibration entry leave it unchanged.
            bool onlymeasuredcalibration = (measurement.ActiveMeasurementResults.Count > 0);

            foreach (var measurementresult in measurement.ActiveMeasurementResults)
            {
                string sensorid = measurementresult.Sensor.SensorID;
                if (calibrationsetup.SensorCalibrationsList.ContainsKey(sensorid))
                {
                    // Calibrations whose coefficient was edited by hand are not statistically
                    // evaluated here.
                    if (!calibrationsetup.SensorCalibrationsList[sensorid].CoefficientIsEdit)
                    {
                        onlymeasuredcalibration = false;
                        // This can return 0 for fewer than three points. That 0 is still added and
                        // counts in the mean of squares below.
                        double tmp = CalculateUncertaintyCalibrationFactorMeasured_Sensor(measurement, sensorid);
                        if (!double.IsNaN(tmp))
                            valueuncertainty.Add(tmp);
                    }
                }
            }

            // Every active sensor either had an edited coefficient or no calibration entry, so a
            // fixed constant is returned. With no active results the flag is false and the method
            // returns 0.
            if (onlymeasuredcalibration)
                return TQUncertaintyConstants.UNCERTAINTY_VALUE_CALIBRATIONFACTOR_ALL_EDITED;

            // Result = √(protocol² + mean of squared fit uncertainties). For example, a protocol
            // value of 0.01 and fits of 0.02 and 0.04 give √(0.0001 + 0.001) ≈ 0.0332.
            if (valueuncertainty.Count > 0)
            {
                double tmpuncertainty = CalculateUncertaintyCalibrationFactorProtocol_Table(measurement);

                double squareuncertainty = 0;
                foreach (double u in valueuncertainty)
                    squareuncertainty += Math.Pow(u, 2.0);

                tmpval += Math.Pow(tmpuncertainty, 2.0);
                tmpval += squareuncertainty / valueuncertainty.Count;
                tmpval = Math.Sqrt(tmpval);
            }

            return tmpval;
        }

        /// <summary>
        /// Looks up a tabulated protocol uncertainty from the largest point count among active
        /// sensors whose calibration was measured rather than edited.
        /// </summary>
        private static double CalculateUncertaintyCalibrationFactorProtocol_Table(TQMeasurementObject measurement)
        {
            double tmpval = 0;
            TQCalibrationSetupObject calibrationsetup = measurement.MeasurementSetup.CalibrationSetup;

            bool countingfirstpoint = false;
            foreach (var measurementresult in measurement.ActiveMeasurementResults)
            {
                string sensorid = measurementresult.Sensor.SensorID;
                if (calibrationsetup.SensorCalibrationsList.ContainsKey(sensorid))
                {
                    if (!calibrationsetup.SensorCalibrationsList[sensorid].CoefficientIsEdit)
                    {
                        countingfirstpoint = true;
                        break;
                    }
                }
            }

            if (!countingfirstpoint)
            {
                //no measured sensor calibration = first point of calibration
                return tmpval;
            }

            int maxpoints = 0;
            // The flag chooses between counting only the calibration points used in the fit or all
            // recorded points; the same flag chooses the value list in the per-sensor fit.
            if (calibrationsetup.CalibrationParam.CalculationUsedPoints)
            {
                //used points
                foreach (var measurementresult in measurement.ActiveMeasurementResults)
                {
                    string sensorid = measurementresult.Sensor.SensorID;
                    if (calibrationsetup.SensorCalibrationsList.ContainsKey(sensorid))
                    {
                        TQSensorCalibrationObject sensorcalibration = calibrationsetup.SensorCalibrationsList[sensorid];
                        if (!sensorcalibration.CoefficientIsEdit)
                        {
                            //sensor was calibrated
                            if (maxpoints < sensorcalibration.UsedPoints)
                                maxpoints = sensorcalibration.UsedPoints;
                        }
                    }
                }
            }
            else
            {
                foreach (var measurementresult in measurement.ActiveMeasurementResults)
                {
                    string sensorid = measurementresult.Sensor.SensorID;
                    if (calibrationsetup.SensorCalibrationsList.ContainsKey(sensorid))
                    {
                        TQSensorCalibrationObject sensorcalibration = calibrationsetup.SensorCalibrationsList[sensorid];
                        if (!sensorcalibration.CoefficientIsEdit)
                        {
                            //sensor was calibrated
                            if (maxpoints < sensorcalibration.Points)
                                maxpoints = sensorcalibration.Points;
                        }
                    }
                }
            }

            // The table receives the point count minus one together with the operator parameter.
            // For example, sensors with 5 and 7 points pass 6.
            tmpval = UncertaintyTables.UncertaintyTableCalibrationFactorProtocol(maxpoints - 1, calibrationsetup.UncertaintyParam.UncertaintyOperator);

            return tmpval;
        }

        /// <summary>
        /// Computes the standard uncertainty of the fitted slope of a linear calibration
        /// (concentration = Coefficient × value + Offset), relative to the slope itself.
        /// </summary>
        private static double CalculateUncertaintyCalibrationFactorMeasured_Sensor(TQMeasurementObject measurement, string sensorid)
        {
            double tmpval = 0;
            TQCalibrationSetupObject calibrationsetup = measurement.MeasurementSetup.CalibrationSetup;
            if (calibrationsetup.SensorCalibrationsList.ContainsKey(sensorid))
            {
                TQSensorCalibrationObject sensorcalibration = calibrationsetup.SensorCalibrationsList[sensorid];
                List<double> values;

                // Copies the list so that trimming trailing NaN entries leaves the calibration
                // object's own list untouched.
                if (calibrationsetup.CalibrationParam.CalculationUsedPoints)
                    values = new List<double>(sensorcalibration.UsedValues);
                else
                    values = new List<double>(sensorcalibration.CorrectedValues);
                //remove trailing NaN values
                while (values.Count > 0 && double.IsNaN(values[values.Count - 1]))
                    values.RemoveAt(values.Count - 1);

                //minimum 3 points for statistics
                if (values.Count < 3)
                    return tmpval;

                // Pairs each remaining value with the concentration at the same index, taking the
                // first n entries after trimming.
                List<double> concencalib = new List<double>();
                for (int i = 0; i < values.Count; i++)
                    concencalib.Add(sensorcalibration.Concentrations[i]);

                // For ThreeComponents calibrations the values are recomputed after pairing, so the
                // concentrations keep their original indices.
                if (sensorcalibration.CalibrationParam.CalculationType == TQCalibrationCalculationTypes.ThreeComponents)
                {
                    values = sensorcalibration.CalcCorrectedValues(values);
                }


                double mean = MathsStatisticsHelpers.Mean(values);
                double other_val = 0;

                //for each point
                double tmpother_val = 0;
                for (int i = 0; i < values.Count; i++)
                {
                    // The concentration predicted by the fitted line for this point.
                    double tmpfmud = sensorcalibration.Coefficient * (values[i]) + sensorcalibration.Offset;
                    other_val += Math.Pow((tmpfmud - concencalib[i]), 2.0);
                    tmpother_val += Math.Pow((values[i]) - mean, 2.0);
                }

                // Residual sum of squares over n-2 degrees of freedom (two fitted parameters),
                // divided by the spread of the values about their mean: the slope's standard
                // error. At least three points keep n-2 positive.
                double other_val2 = Math.Sqrt((other_val / (values.Count - 2)) / tmpother_val);

                // Dividing by the slope turns the standard error into a relative value; for
                // example, 0.02 on a slope of 0.5 gives 0.04.
                tmpval = other_val2 / sensorcalibration.Coefficient;
            }

            return tmpval;
        }

        /// <summary>
        /// Root mean square of the per-sensor values. For example, 0.03 and 0.04 give
        /// √((0.0009+0.0016)/2) ≈ 0.0354.
        /// </summary>
        public static double CalculateUncertaintyCalibrationRange(TQMeasurementObject measurement)
        {
            double tmpval = 0;
            List<double> valueuncertainty = new List<double>();

            foreach (var measurementresult in measurement.ActiveMeasurementResults)
            {
                string sensorid = measurementresult.Sensor.SensorID;
                double tmp = CalculateUncertaintyCalibrationRange_Sensor(measurement, sensorid);
                if (!double.IsNaN(tmp))
                    valueuncertainty.Add(tmp);
            }
            if (valueuncertainty.Count > 0)
            {

                double squareuncertainty = 0;
                foreach (double u in valueuncertainty)
                    squareuncertainty += Math.Pow(u, 2.0);

                tmpval = squareuncertainty / valueuncertainty.Count;
                tmpval = Math.Sqrt(tmpval);
            }

            return tmpval;
        }

        /// <summary>
        /// Returns NaN, which is skipped by the caller, for edited coefficients. Otherwise it
        /// measures how far the measurement exceeds the calibrated range, or how much the local
        /// slope at the measured maximum differs from the fitted one.
        /// </summary>
        private static double CalculateUncertaintyCalibrationRange_Sensor(TQMeasurementObject measurement, string sensorid)
        {
            double tmpval = 0;
            if (measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(sensorid))
            {
                TQSensorCalibrationObject sensorcalibration = measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[sensorid];
                // NaN rather than 0, so hand-edited calibrations do not count in the average at
                // all.
                if (sensorcalibration.CoefficientIsEdit)
                {
                    return double.NaN;
                }

                double maximum = sensorcalibration.MaximumValue;
                // When some points were excluded from the fit, the calibrated range ends at the
                // largest used value instead of the overall maximum.
                if (sensorcalibration.UsedPoints < sensorcalibration.Points)
                    maximum = MathsStatisticsHelpers.Maximum(sensorcalibration.UsedValues);
                // This branch runs when the series peak exceeds the calibrated range; the else
                // branch runs when the peak lies inside it.
                if (sensorcalibration.MeasurementMaximum > maximum)
                {
                    //calculation for over calibration meas = maximum
                    if (measurement.TimeSeries.ContainsKey(sensorid) && measurement.MeasurementResultList.ContainsKey(sensorid))
                    {
                        TQTimeSeriesObject timeserie = measurement.TimeSeries[sensorid];
                        TQMeasurementResultObject measurementresult = measurement.MeasurementResultList[sensorid];
                        double tmpoc = 0;

                        DateTime calculationstart = measurement.CalculationStartTimestamp;
                        DateTime calculationend = measurement.CalculationEndTimestamp;

                        int lastCalcindex = -1;
                        List<TQMeasurementValueObject> measurementvalues = timeserie.CalcMeasurementValuesList();
                        int t = measurementvalues.Count - 1;
                        double recordinginterval = ValueHelper.DateTimeDifferenceSeconds(measurementvalues.Last().TimeStamp, measurementvalues.First().TimeStamp) / t;

                        for (int i = 0; i < measurementvalues.Count; i++)
                        {
                            if (i < measurementvalues.Count - 1)
                            {
                                TQMeasurementValueObject currentvalue = measurementvalues[i];
                                TQMeasurementValueObject nextvalue = measurementvalues[i + 1];
                                double timebase = recordinginterval;

                                if (currentvalue.TimeStamp.CompareTo(calculationstart) >= 0 && nextvalue.TimeStamp.CompareTo(calculationend) <= 0)
                                {
                                    if (currentvalue.CalculationValue.Equals(double.NaN) && !nextvalue.CalculationValue.Equals(double.NaN) && lastCalcindex != -1)
                                    {
                                        currentvalue = measurementvalues[lastCalcindex];
                                        timebase = (i + 1 - lastCalcindex) * timebase;
                                    }

                                    if (!currentvalue.CalculationValue.Equals(double.NaN) && !nextvalue.CalculationValue.Equals(double.NaN))
                                    {
                                        double basevalue1 = measurement.MeasurementSetup.BaseValueList[sensorid].BaseValue(currentvalue.TimeStamp);
                                        double basevalue2 = measurement.MeasurementSetup.BaseValueList[sensorid].BaseValue(nextvalue.TimeStamp);

                                        // Raising both base values to the calibration maximum
                                        // turns the trapezoid into the part of the signal above
                                        // the calibrated range. If either base already reaches the
                                        // maximum, the real base values are kept.
                                        if (basevalue1 < maximum && basevalue2 < maximum)
                                        {
                                            basevalue1 = maximum;
                                            basevalue2 = maximum;
                                        }

                                        // Unlike the temperature variant, no temperature factor is
                                        // applied. The sum is again twice the trapezoid area,
                                        // since it is not halved before the ratio below.
                                        double tmp = timebase * ((nextvalue.CalculationValue) - (basevalue2)+((currentvalue.CalculationValue) - (basevalue1)));

                                        if (tmp > 0)
                                            tmpoc = tmpoc + tmp;

                                        lastCalcindex = i + 1;
                                    }
                                }
                            }
                        }

                        // The doubled above-range area is taken as a share of the result's Area
                        // and scaled by a constant.
                        tmpval = tmpoc / (measurementresult.Area) * TQUncertaintyConstants.UNCERTAINTY_CALC_RANGE_AREAABOVE_PERCENT;
                    }

                }
                else
                {
                    //calculation for measured calibration concentration
                    int i = -1;
                    // After the loop, i is the index of the first corrected value above the
                    // measured maximum. If none exceeds it, i is the last index; an empty list
                    // leaves i at -1.
                    foreach (double concen in sensorcalibration.CorrectedValues)
                    {
                        i += 1;
                        if (concen > sensorcalibration.MeasurementMaximum)
                            break;
                    }

                    //if no measured calibration exists
                    if (i < 1)
                        i = 1;
                    else if (i > sensorcalibration.Coefficients.Count)
                        i = sensorcalibration.Coefficients.Count - 1;

                    // The clamp above moves i to at least 1 and pulls values beyond Count down to
                    // Count-1. An i equal to Coefficients.Count passes the clamp and is caught
                    // here as NaN, as is i=1 with fewer than two coefficients.
                    if (i > sensorcalibration.Coefficients.Count - 1)
                        return double.NaN;

                    double tmpKm = sensorcalibration.Coefficient;
                    // Relative distance of the local coefficient from the fitted one. For example,
                    // Coefficient 1.00 and Coefficients[i] 1.03 give 0.03.
                    tmpval = Math.Abs(sensorcalibration.Coefficients[i] - tmpKm) / tmpKm;
                }
            }

            return tmpval;
        }

        /// <summary>
        /// Spread of the discharges across probes. For example, 10, 11 and 12 give (12−10)/(11·√2)
        /// ≈ 0.1286; a single valid probe uses a configured value instead, and none gives 0.
        /// </summary>
        public static double CalculateUncertaintyMixing(TQMeasurementObject measurement)
        {
            double tmpval = 0;

            List<double> values = new List<double>();

            foreach (TQMeasurementResultObject measurementresult in measurement.ActiveMeasurementResults)
            {
                if (!double.IsNaN(measurementresult.Discharge))
                    values.Add(measurementresult.Discharge);
            }

            if (values.Count > 1)
                tmpval = (values.Max() - values.Min()) / (MathsStatisticsHelpers.Mean(values) * Math.Sqrt(2.0));
            else if (values.Count == 1)
                tmpval = measurement.MeasurementSetup.UncertaintyParam.UncertaintyMixingOneProbeOnly;
            // A NaN result, as from a zero mean with zero spread, is reported as 0.
            if (double.IsNaN(tmpval))
                tmpval = 0;

            return tmpval;
        }

        /// <summary>
        /// Treats the configured tracer loss as the half-width of a uniform distribution, divides
        /// by √3, and makes it relative to the input amount.
        /// </summary>
        public static double CalculateUncertaintyTracer(TQMeasurementObject measurement)
        {
            return (measurement.MeasurementSetup.UncertaintyParam.UncertaintyTracerLoss) / (measurement.MeasurementSetup.TracerInputAmount * Math.Sqrt(3));
        }

        /// <summary>
        /// A NaN mean discharge returns 0. Otherwise the configured steadiness is divided by √3 and
        /// made relative to the mean discharge.
        /// </summary>
        public static double CalculateUncertaintyFlowSteadiness(TQMeasurementObject measurement)
        {
            if (double.IsNaN(measurement.DischargeMean))
                return 0;

            return measurement.MeasurementSetup.UncertaintyParam.UncertaintyFlowSteadiness / (measurement.DischargeMean * Math.Sqrt(3.0));
        }

        /// <summary>
        /// Passed through unchanged, like the mass and time components.
        /// </summary>
        public static double CalculateUncertaintyResidualSystematicErrors(TQUncertaintyParamMeasurementObject uncertaintyparam)
        {
            return uncertaintyparam.UncertaintyResidualErrors;
        }

        /// <summary>
        /// Divides the sum of squares by the squared count, i.e. √(Σu²)/n, which is smaller than a
        /// root mean square. For example, 0.03 and 0.04 give √0.0025/2 = 0.025.
        /// </summary>
        public static double CalculateUncertaintySignalToNoise(TQMeasurementObject measurement)
        {
            double tmpval = 0;
            List<double> valueuncertainty = new List<double>();

            foreach (var measurementresult in measurement.ActiveMeasurementResults)
            {
                string sensorid = measurementresult.Sensor.SensorID;
                double tmp = CalculateUncertaintySignalToNoise_Sensor(measurement, sensorid);
                if (!double.IsNaN(tmp))
                    valueuncertainty.Add(tmp);
            }

            if (valueuncertainty.Count > 0)
            {

                double squareuncertainty = 0;
                foreach (double u in valueuncertainty)
                    squareuncertainty += Math.Pow(u, 2.0);

                tmpval = squareuncertainty / Math.Pow(valueuncertainty.Count, 2.0);
                tmpval = Math.Sqrt(tmpval);
            }

            return tmpval;
        }

        /// <summary>
        /// Relative noise on the passage area: the background noise level times the passage
        /// duration, divided by the passage area.
        /// </summary>
        private static double CalculateUncertaintySignalToNoise_Sensor(TQMeasurementObject measurement, string sensorid)
        {
            double tmpval = 0;
            try
            {
                if (measurement.TimeSeries.ContainsKey(sensorid) && measurement.MeasurementResultList.ContainsKey(sensorid))
                {
                    TQTimeSeriesObject timeserie = measurement.TimeSeries[sensorid];
                    List<TQMeasurementValueObject> measurementvalues = timeserie.CalcMeasurementValuesList();
                    TQMeasurementResultObject measurementresult = measurement.MeasurementResultList[sensorid];

                    // A passage that was never located gives NaN, so the sensor is left out.
                    if (measurementresult.IndexPassageStart < 0 || measurementresult.IndexPassageEnd < 0)
                        return double.NaN;

                    DateTime TimeStampStart = measurementvalues[measurementresult.IndexPassageStart].TimeStamp;
                    DateTime TimeStampEnd = measurementvalues[measurementresult.IndexPassageEnd].TimeStamp;

                    List<double> Signals = new List<double>();
                    Signals.Clear();

                    // Collects up to 20 samples ending at the passage start, with indices start-19
                    // to start, clipped at 0.
                    int tmpSp = measurementresult.IndexPassageStart;
                    int tmpSpEnd = tmpSp - 19;
                    if (tmpSpEnd < 0)
                        tmpSpEnd = 0;

                    for (int i = tmpSpEnd; i <= tmpSp; i++)
                        Signals.Add(measurementvalues[i].CalculationValue);

                    // Collects up to 20 samples starting at the passage end, clipped at the last
                    // index.
                    tmpSp = measurementresult.IndexPassageEnd;
                    tmpSpEnd = tmpSp + 20 - 1;
                    if (tmpSpEnd > measurementvalues.Count - 1)
                        tmpSpEnd = measurementvalues.Count - 1;

                    // If the passage end is the last sample, no after-passage samples are taken.
                    if (tmpSp != tmpSpEnd)
                    {
                        for (int k = tmpSp; k <= tmpSpEnd; k++)
                            Signals.Add(measurementvalues[k].CalculationValue);
                    }

                    //standard deviation of measurements noise
                    double sdev = Math.Max(MathsStatisticsHelpers.StandardDeviation(Signals), measurement.MeasurementSetup.UncertaintyParam.ResolutionProbe / (2.0 * Math.Sqrt(3.0)));

                    //calculate area
                    double Area = 0.0;


                    // Without a separate background series, the area comes from the sensor's own
                    // base values using the amplifier-specific method.
                    TQTimeSeriesObject backgrounditerie = TQMeasurementCalculationHelper.BackgroundTimeSeries(measurement);
                    if (null == backgrounditerie)
                    {
                        TQSensorCalibrationObject sc = null;
                        if (measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(sensorid))
                            sc = measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[sensorid];

                        TQBaseValueObject bv = null;
                        if (measurement.MeasurementSetup.BaseValueList.ContainsKey(sensorid))
                            bv = measurement.MeasurementSetup.BaseValueList[sensorid];

                        if (null != sc && null != bv)
                        {
                            //using local background variables
                            TQAmplifierTypes amptype = sc.Sensor.AmplifierType;
                            // Amplifier types other than the two handled here leave Area at 0. The
                            // division then yields infinity or NaN, which the final check turns
                            // into 0.
                            switch (amptype)
                            {
                                case TQAmplifierTypes.TQAmpClassic:

                                    TQMeasurementValueObject intercept;
                                    TQMeasurementValueObject intercept2;
                                    double slope;
                                    double slope2;
                                    DateTime time0;
                                    DateTime time1;

                                    // The helper's sum is halved to give the trapezoidal area; the
                                    // out values are not used here.
                                    Area = TQMeasurementCalculationHelper.CalculateAreaTQAmpClassic(measurementvalues, bv, TimeStampStart, TimeStampEnd, out intercept, out intercept2, out slope, out slope2, out time0, out time1);
                                    //Convert to trapezoidal area
                                    Area = Area * 0.50;

                                    break;
                                case TQAmplifierTypes.TQAmpV2:

                                    int counter;
                                    // The V2 amplifier type is handled by the V3 area routine,
                                    // whose result is halved the same way.
                                    Area = TQMeasurementCalculationHelper.CalculateAreaTQAmpV3(measurementvalues, bv, TimeStampStart, TimeStampEnd, out intercept, out intercept2, out slope, out slope2, out time0, out time1, out counter);
                                    //Convert to trapezoidal area
                                    Area = Area * 0.50;

                                    break;
                            }

                        }
                    }
                    else
                    {
                        DateTime time0;
                        DateTime time1;

                        List<TQMeasurementValueObject> backgroundvalues;
                        // With the config flag set, background values come from the sensor's own
                        // series within the calculation window; otherwise they come from the
                        // background series.
                        if (ConfigSession.Instance.ModuleTracerBackgroundValueOffset)
                        {
                            backgroundvalues = timeserie.BackgroundMeasurementValuesList(measurement.CalculationStartTimestamp, measurement.CalculationEndTimestamp);
                        }
                        else
                        {
                            backgroundvalues = backgrounditerie.CalcMeasurementValuesList();
                        }
                        // This area is used as returned, without the halving applied in the
                        // branches above.
                        Area = TQMeasurementCalculationHelper.CalculateAreaWithBackground(timeserie, measurementvalues, backgrounditerie, backgroundvalues, TimeStampStart, TimeStampEnd, out time0, out time1);

                    }

                    // For example, a noise of 0.5, a passage of 200 s and an area of 10000 give
                    // 0.01.
                    tmpval = sdev * ValueHelper.DateTimeDifferenceSeconds(TimeStampStart, TimeStampEnd) / Area;
                }
            }
            catch { }

            // Any exception inside the try leaves tmpval at 0. NaN or infinite results are also
            // reported as 0 rather than skipped.
            if (double.IsNaN(tmpval) || double.IsInfinity(tmpval))
                tmpval = 0;

            return tmpval;
        }

        /// <summary>
        /// This component is always reported as zero.
        /// </summary>
        public static double CalculateUncertaintyBase()
        {
            return 0;
        }

        /// <summary>
        /// Combined the same way as signal-to-noise: √(Σu²)/n.
        /// </summary>
        public static double CalculateUncertaintySampling(TQMeasurementObject measurement)
        {
            double tmpval = 0;
            List<double> valueuncertainty = new List<double>();

            foreach (var measurementresult in measurement.ActiveMeasurementResults)
            {
                string sensorid = measurementresult.Sensor.SensorID;
                double tmp = CalculateUncertaintySampling_Sensor(measurement, sensorid);
                if (!double.IsNaN(tmp))
                    valueuncertainty.Add(tmp);
            }
            if (valueuncertainty.Count > 0)
            {

                double squareuncertainty = 0;
                foreach (double u in valueuncertainty)
                    squareuncertainty += Math.Pow(u, 2.0);

                tmpval = squareuncertainty / Math.Pow(valueuncertainty.Count, 2.0);
                tmpval = Math.Sqrt(tmpval);
            }

            return tmpval;
        }

        /// <summary>
        /// Estimates sampling uncertainty from how far each inner passage sample departs from the
        /// straight line through its two neighbours.
        /// </summary>
        private static double CalculateUncertaintySampling_Sensor(TQMeasurementObject measurement, string sensorid)
        {
            double tmpval = 0;

            if (measurement.TimeSeries.ContainsKey(sensorid) && measurement.MeasurementResultList.ContainsKey(sensorid))
            {
                TQTimeSeriesObject timeserie = measurement.TimeSeries[sensorid];
                TQMeasurementResultObject measurementresult = measurement.MeasurementResultList[sensorid];
                List<TQMeasurementValueObject> measurementvalues = timeserie.CalcMeasurementValuesList();

                int tmpS = measurementresult.IndexPassageStart;
                int tmpE = measurementresult.IndexPassageEnd;

                double deviationsum = 0;
                // Two samples are skipped at each end of the passage, so the loop visits tmpE −
                // tmpS − 3 samples.
                for (int i = tmpS + 2; i <= tmpE - 2; i++)
                {
                    double tmpLinearInterpolation = TQStatisticsHelpers.LinearInterpolation(measurementvalues[i - 1].TimeStamp, measurementvalues[i - 1].CalculationValue,
                        measurementvalues[i + 1].TimeStamp, measurementvalues[i + 1].CalculationValue, measurementvalues[i].TimeStamp);

                    // Squared deviation from the interpolated value, relative to the sample
                    // itself.
                    double squareddeviation = Math.Pow((measurementvalues[i].CalculationValue - tmpLinearInterpolation) / (measurementvalues[i].CalculationValue), 2.0);

                    // Zero deviations, and NaN from a zero sample value, are left out because NaN
                    // > 0 is false.
                    if (squareddeviation > 0)
                    {
                        // The position of sample i between its neighbours as a fraction. With even
                        // spacing tmpx = 0.5, and the weight 2·(1 − 0.5 + 0.25) = 1.5.
                        double tmpx = ValueHelper.DateTimeDifferenceSeconds(measurementvalues[i + 1].TimeStamp, measurementvalues[i].TimeStamp) / ValueHelper.DateTimeDifferenceSeconds
                            (measurementvalues[i + 1].TimeStamp,
                            measurementvalues[i - 1].TimeStamp);

                        deviationsum += squareddeviation / (2 * (1 - tmpx + Math.Pow(tmpx, 2.0)));
                    }
                }

                // The divisor is tmpE − tmpS − 5, two fewer than the samples visited. For a
                // passage span of exactly 5 the factor is infinite, giving infinity, or NaN when
                // the sum is 0.
                double deviationmean = 1.0 / (tmpE - tmpS - 5) * deviationsum;

                tmpval = Math.Sqrt(deviationmean);
            }

            // Only infinity is reset to 0; a NaN result passes through and is skipped by the
            // caller.
            if (Double.IsInfinity(tmpval))
                tmpval = 0;

            return tmpval;
        }

        /// <summary>
        /// Root mean square of the per-sensor values, the same as the calibration range component.
        /// </summary>
        public static double CalculateUncertaintyLimits(TQMeasurementObject measurement)
        {
            double tmpval = 0;

            //each measurementresult -> sensorid
            List<double> valueuncertainty = new List<double>();
            foreach (var measurementresult in measurement.ActiveMeasurementResults)
            {
                string sensorid = measurementresult.Sensor.SensorID;
                double tmp = CalculateUncertaintyLimit_Sensor(measurement, sensorid);
                if (!double.IsNaN(tmp))
                    valueuncertainty.Add(tmp);
            }
            if (valueuncertainty.Count > 0)
            {
                double squareuncertainty = 0;
                foreach (double u in valueuncertainty)
                    squareuncertainty += Math.Pow(u, 2.0);

                tmpval = squareuncertainty / valueuncertainty.Count;
                tmpval = Math.Sqrt(tmpval);
            }

            return tmpval;
        }

        /// <summary>
        /// Measures how sensitive the normalised cumulative area is to moving the integration end
        /// point by a configured fraction of the passage length.
        /// </summary>
        private static double CalculateUncertaintyLimit_Sensor(TQMeasurementObject measurement, string sensorid)
        {
            double tmpval = 0;
            if (measurement.TimeSeries.ContainsKey(sensorid) && measurement.MeasurementResultList.ContainsKey(sensorid))
            {
                TQTimeSeriesObject timeserie = measurement.TimeSeries[sensorid];
                TQMeasurementResultObject measurementresult = measurement.MeasurementResultList[sensorid];

                double Area = 0;

                // A missing passage start gives NaN, so the sensor is left out.
                if (measurementresult.IndexPassageStart < 0)
                    return double.NaN;

                //Calculation
                List<TQMeasurementValueObject> calibratedvaluelist = timeserie.CalcMeasurementValuesList();
                DateTime tStart = calibratedvaluelist[measurementresult.IndexPassageStart].TimeStamp;
                // The end point is the calculation end, not the passage end.
                DateTime tEnd = measurement.CalculationEndTimestamp;

                int lastCalcindex = -1;
                List<TQMeasurementValueObject> measurementvalues = calibratedvaluelist;
                int t = measurementvalues.Count - 1;
                double recordinginterval = ValueHelper.DateTimeDifferenceSeconds(measurementvalues.Last().TimeStamp, measurementvalues.First().TimeStamp) / t;

                // Ends as the last pair index whose current sample lies between the passage start
                // and the calculation end. It is set before the NaN check, so it may have no
                // AreaList entry.
                int tmpP = -1;
                double Max = 0;
                Dictionary<int, double> AreaList = new Dictionary<int, double>();

                for (int i = 0; i < calibratedvaluelist.Count; i++)
                {
                    if (i < calibratedvaluelist.Count - 1)
                    {
                        TQMeasurementValueObject currentvalue = calibratedvaluelist[i];
                        TQMeasurementValueObject nextvalue = calibratedvaluelist[i + 1];
                        double timebase = recordinginterval;

                        // Only a lower time bound applies here, so pairs after the calculation end
                        // still add to the running area and AreaList.
                        if (currentvalue.TimeStamp.CompareTo(tStart) >= 0)
                        {
                            if (currentvalue.TimeStamp.CompareTo(tEnd) <= 0)
                            {
                                tmpP = i;
                            }

                            if (currentvalue.CalculationValue.Equals(double.NaN) && !nextvalue.CalculationValue.Equals(double.NaN) && lastCalcindex > -1)
                            {
                                currentvalue = calibratedvaluelist[lastCalcindex];
                                timebase = (i + 1 - lastCalcindex) * timebase;
                            }

                            if (!currentvalue.CalculationValue.Equals(double.NaN) && !nextvalue.CalculationValue.Equals(double.NaN))
                            {
                                double basevalue1 = measurement.MeasurementSetup.BaseValueList[sensorid].BaseValue(currentvalue.TimeStamp);
                                double basevalue2 = measurement.MeasurementSetup.BaseValueList[sensorid].BaseValue(nextvalue.TimeStamp);

                                double tmp = timebase * ((nextvalue.CalculationValue) - (basevalue2) + ((currentvalue.CalculationValue) - (basevalue1)));

                                if (tmp > 0)
                                {
                                    Area += tmp;

                                    // Max is the largest net height above base among the
                                    // trapezoids that were added, and it normalises the areas
                                    // below.
                                    if (Max < (nextvalue.CalculationValue - basevalue2))
                                        Max = (nextvalue.CalculationValue - basevalue2);
                                }

                                // Maps each valid pair index to the running area after that pair,
                                // including pairs whose trapezoid was negative and not added.
                                AreaList.Add(i, Area);

                                lastCalcindex = i + 1;
                            }
                        }
                    }
                }


                if (AreaList.Count > 0)
                {
                    int tmpStart = AreaList.First().Key;
                    // The offset is computed before tmpP may be moved, and Math.Round rounds
                    // halves to even. For example, first key 100, tmpP 300 and a limit of 0.2 give
                    // 40, so the areas at 260 and 340 are compared.
                    int tmp20Percent = System.Convert.ToInt32(Math.Round((tmpP - tmpStart) * measurement.MeasurementSetup.UncertaintyParam.UncertaintyLimit));
                    // Falls back to the last valid pair when the end index is not in AreaList.
                    if (!AreaList.ContainsKey(tmpP))
                        tmpP = AreaList.Last().Key;

                    double areaP = AreaList[tmpP];
                    double areaStart = Double.NaN;
                    double areaEnd = Double.NaN;

                    // If the exact index is missing, the search moves outward one step at a time,
                    // checking the lower side first. It never looks above the last key, and it
                    // leaves NaN if nothing is found.
                    int tmpIndex = tmpP - tmp20Percent;
                    if (AreaList.ContainsKey(tmpIndex))
                    { areaStart = AreaList[tmpIndex]; }
                    else
                    {
                        for (int j = 1; j < AreaList.Count; j++)
                        {
                            if (AreaList.ContainsKey(tmpIndex - j))
                            {
                                areaStart = AreaList[tmpIndex - j];
                                break;
                            }
                            else if (tmpIndex + j <= AreaList.Last().Key && AreaList.ContainsKey(tmpIndex + j))
                            {
                                areaStart = AreaList[tmpIndex + j];
                                break;
                            }
                        }
                    }

                    // The same outward search for the index after the end point.
                    tmpIndex = tmpP + tmp20Percent;
                    if (AreaList.ContainsKey(tmpIndex))
                    { areaEnd = AreaList[tmpIndex]; }
                    else
                    {
                        for (int j = 1; j < AreaList.Count; j++)
                        {
                            if (AreaList.ContainsKey(tmpIndex - j))
                            {
                                areaEnd = AreaList[tmpIndex - j];
                                break;
                            }
                            else if (tmpIndex + j <= AreaList.Last().Key && AreaList.ContainsKey(tmpIndex + j))
                            {
                                areaEnd = AreaList[tmpIndex + j];
                                break;
                            }
                        }
                    }

                    // Dividing by the peak height expresses each area in seconds at peak height.
                    areaP = areaP / Max;
                    areaStart = areaStart / Max;
                    areaEnd = areaEnd / Max;

                    // Takes the larger of the two differences, or only the earlier one if no later
                    // area exists, divided by √2.
                    if (!double.IsNaN(areaEnd))
                        tmpval = Math.Max(Math.Abs(areaP - areaStart), Math.Abs(areaP - areaEnd)) / Math.Sqrt(2);
                    else
                        tmpval = Math.Abs(areaP - areaStart) / Math.Sqrt(2);
                }
            }

            // The result is converted from the PCN unit to the base unit, as in the temperature
            // component.
            return UnitPercentList.Instance.ValueToBaseAsFloat(tmpval, UnitTypes.PCN);
        }
    }
}

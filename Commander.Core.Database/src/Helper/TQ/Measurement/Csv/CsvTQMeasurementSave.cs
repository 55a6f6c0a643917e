/*
 * Builds a localized text report of a tracer measurement, one string per line, and writes it to a
 * file. SaveMeasurementCsvFile checks the file name first and then hands the lines built by
 * SaveMeasurementCsv to FileHelper.CreateLines. The report runs in a fixed order: station header,
 * setup parameters, a discharge result table, a calibration summary, one calibration table per
 * sensor, and one time series per sensor. The column and decimal separators come from the shared
 * ConfigObject. Numeric cells go through a value converter and then AdjustDecimalSeparator. Only
 * sensors with an active time series are reported. The measurement mode picks units and converters
 * in every section, and any mode other than fluorescence is handled like conductivity.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;
using Melvato.Core.Common.Converters;
using Commander.Core.Base.Converters;
using Melvato.Core.Common.Helpers.File;

namespace Commander.Core.Database.Helper.TQ.Measurement.Csv
{
	internal class CsvTQMeasurementSave
	{
		/// <summary>
		/// Returns -16 for a rejected file name. Otherwise it returns whatever
		/// FileHelper.CreateLines returns for the assembled lines.
		/// </summary>
		internal static int SaveMeasurementCsvFile(TQMeasurementObject measurement, string filename)
		{
			if (!FileHelper.CheckFileName(filename))
			{
				// Returns before any lines are built, so nothing is written for a rejected name.
				return -16;
			}

			List<string> calibrationLines = SaveMeasurementCsv(measurement);

			return FileHelper.CreateLines(filename, calibrationLines);
		}

		static List<string> SaveMeasurementCsv(TQMeasurementObject measurement)
		{
			// The separators are read once into locals, so every line of one report uses the same
			// pair.
			LanguageMng lng = LanguageMng.Instance;
			var config = ConfigObject.Instance;
			String colseperator = config.CsvColumnSeparator;
			String decseperator = config.CsvDecimalSeparator;

			// Each converter is created once per report and reused for every cell of its kind.
			// Convert is always called with null for the type, parameter and culture arguments,
			// and its result is cast to string.
			var convDistLevel = new TQDistanceLevelValueConverter();
			var convDistDissol = new TQDistanceDissolutionValueConverter();

			var convTQconduct = new TQMassConductivityValueConverter();
			var convTQfluor = new TQMassFluorescenceValueConverter();
			var convTQinjMode = new TQInjectionModeValueConverter();

			var convTQinjrate = new TQInjectionRateValueConverter();

			var convDatetime = new DateTimeValueConverter();
			var convVolume = new VolumeValueConverter();

			var convTQConcCond = new TQConcentrationConductivityValueConverter();
			var convTQConcFluor = new TQConcentrationFluorescenceValueConverter();
			var convTQConduct = new ConductivityValueConverter();
			var convTQVolt = new VoltageValueConverter();
			var convTQTemp = new TemperatureValueConverter();
			var convTQCoeff = new TQCoefficientValueConverter();
			var convTQCorr = new TQCorrelationValueConverter();

			var convTQDischarge = new DischargeValueConverter();

			List<string> lines = new List<string>();
			// The title and a blank line come first, ahead of the station block.
			lines.Add(lng.GetString("ReportTitle"));
			lines.Add("");

			// header base station
			lines.Add(lng.GetString("BaseStation"));
			lines.Add(lng.GetString("StationID") + colseperator + measurement.MeasurementSetup.Station.StationID);
			lines.Add(lng.GetString("StationLocation") + colseperator + measurement.MeasurementSetup.Station.Location);
			lines.Add(lng.GetString("StationWater") + colseperator + measurement.MeasurementSetup.Station.Water);
			lines.Add(lng.GetString("StationSite") + colseperator + measurement.MeasurementSetup.Station.Site);
			lines.Add(lng.GetString("BaseComment") + colseperator + measurement.MeasurementSetup.Station.Comment);
			lines.Add("");
			// header measurement
			lines.Add(lng.GetString("BaseMeasurement"));
			// The date text from the converter is not passed through AdjustDecimalSeparator, so it
			// keeps the converter's own punctuation.
			lines.Add(lng.GetString("BaseDateTime") + colseperator + convDatetime.Convert(measurement.MeasurementSetup.CreationTime, null, null, null));
			lines.Add(lng.GetString("MeasurementSetupOperators") + colseperator + measurement.MeasurementSetup.Observer);

			// measurement parameter
			switch (measurement.MeasurementSetup.InjectionMode)
			{
				// Slug injection and any unlisted injection mode share this branch. It writes only
				// the tracer input amount, in the mass unit of the measurement mode, and the
				// injection mode itself is not printed.
				case TQInjectionModes.SlugInjection:
				default:

					switch (measurement.MeasurementSetup.TQMeasurementMode)
					{
						case TQMeasurementModes.Conductivity:
							lines.Add(lng.GetString("MeasurementSetupTracerInputAmount") + colseperator + AdjustDecimalSeparator((string)convTQconduct.Convert(measurement.MeasurementSetup.TracerInputAmount, null, null, null), decseperator) + colseperator + config.UnitTQMassConductivity );
							break;
						case TQMeasurementModes.Fluorescence:
							lines.Add(lng.GetString("MeasurementSetupTracerInputAmount") + colseperator + AdjustDecimalSeparator((string)convTQfluor.Convert(measurement.MeasurementSetup.TracerInputAmount, null, null, null), decseperator) + colseperator + config.UnitTQMassFluorescence );
							break;
						// An unknown measurement mode falls back to conductivity formatting and
						// units, the same as every other mode switch in this method.
						default:
							lines.Add(lng.GetString("MeasurementSetupTracerInputAmount") + colseperator + AdjustDecimalSeparator((string)convTQconduct.Convert(measurement.MeasurementSetup.TracerInputAmount, null, null, null), decseperator) + colseperator + config.UnitTQMassConductivity );
							break;
					}

					break;
				// Constant-rate injection writes the injection mode text and the injection rate
				// instead of an input amount.
				case TQInjectionModes.ConstantRate:
					lines.Add(lng.GetString("BaseInjection") + colseperator + convTQinjMode.Convert(measurement.MeasurementSetup.InjectionMode, null, null, null));
					lines.Add(lng.GetString("BaseInjectionRate") + colseperator + AdjustDecimalSeparator((string)convTQinjrate.Convert(measurement.MeasurementSetup.TracerInjectionRate, null, null, null), decseperator) + colseperator + config.UnitTQInjectionRate);

					break;
			}

			// These rows follow either injection branch.
			lines.Add(lng.GetString("MeasurementSetupInputSite") + colseperator + measurement.MeasurementSetup.InputSite);

			lines.Add(lng.GetString("ParamSetupDissolutionDistance") + colseperator + AdjustDecimalSeparator((string)convDistDissol.Convert(measurement.MeasurementSetup.DissolutionDistance, null, null, null), decseperator) + colseperator + config.UnitTQDistanceDissolution);
			lines.Add(lng.GetString("ParamSetupWaterLevel") + colseperator + AdjustDecimalSeparator((string)convDistLevel.Convert(measurement.MeasurementSetup.WaterLevel, null, null, null), decseperator) + colseperator + config.UnitTQDistanceLevel);

			lines.Add(lng.GetString("BaseComment") + colseperator + measurement.MeasurementSetup.Station.Comment);
			lines.Add("");

			// result list header
			int numWorkingSensors = 0;
			// Counts sensors that have an active time series. The count decides whether the
			// deviation column and the mean row appear. With one active sensor, both are left out.
			foreach (TQSensorObject tQSensorObject in measurement.Sensors)
			{
				// ContainsKey is checked before the indexer, so a sensor with no time series is
				// skipped instead of throwing KeyNotFoundException.
				if (measurement.TimeSeries.ContainsKey(tQSensorObject.SensorID) && measurement.TimeSeries[tQSensorObject.SensorID].IsActive)
				{
					numWorkingSensors++;
				}
			}

			lines.Add(lng.GetString("ParamDischarge"));
			// The header starts with an empty first cell, because each data row puts the sensor
			// label in that column.
			string line = "";
			line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamDischargeShort"), config.UnitDischarge);
			if (numWorkingSensors > 1)
			{
				line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamDeviationShort"), "%" );
			}

			// Base value and maximum share the mode's unit: conductivity units, or voltage for
			// fluorescence.
			switch (measurement.MeasurementSetup.TQMeasurementMode)
			{
				case TQMeasurementModes.Conductivity:
					line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamBaseValueConductivityShort"), config.UnitConductivity );
					line += colseperator + string.Format("{0} [{1}]", lng.GetString("BaseMaximumShort"), config.UnitConductivity );
					break;
				case TQMeasurementModes.Fluorescence:
					line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamBaseValueFluorescenceShort"), config.UnitVoltage );
					line += colseperator + string.Format("{0} [{1}]", lng.GetString("BaseMaximumShort"), config.UnitVoltage );
					break;
				default:
					line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamBaseValueConductivityShort"), config.UnitConductivity );
					line += colseperator + string.Format("{0} [{1}]", lng.GetString("BaseMaximumShort"), config.UnitConductivity );
					break;
			}

			// The header's temperature column follows the measurement-level flag, while each row
			// below checks its own series' flag.
			if (measurement.HasTemperature)
			{
				line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamTemperatureShort"), config.UnitTemperature );
			}

			lines.Add(line);
			// calculate result
			foreach (TQSensorObject tQSensorObject in measurement.Sensors)
			{
				// A row needs an active series and an entry in MeasurementResultList. An active
				// sensor without a result is still counted in numWorkingSensors but gets no row.
				if (measurement.TimeSeries.ContainsKey(tQSensorObject.SensorID) && measurement.TimeSeries[tQSensorObject.SensorID].IsActive)
				{
					if (measurement.MeasurementResultList.ContainsKey(tQSensorObject.SensorID))
					{
						TQMeasurementResultObject result = measurement.MeasurementResultList[tQSensorObject.SensorID];

						line = tQSensorObject.Label;
						line += colseperator + AdjustDecimalSeparator((string)convTQDischarge.Convert(result.Discharge, null, null, null), decseperator);
						if (numWorkingSensors > 1)
						{
							// The deviation is formatted with ValueHelper.FloatToString instead of
							// a converter, and the row carries no unit.
							line += colseperator + AdjustDecimalSeparator(Melvato.Core.Common.Helpers.Values.ValueHelper.FloatToString(result.Deviation, 1, false), decseperator);
						}
						// BaseValueText is already text, so only its separators are rewritten.
						line += colseperator + AdjustDecimalSeparator(result.BaseValueText, decseperator);

						// NaN stays in place when a result index is -1, and that NaN is then
						// passed to the converter.
						double maxValue = Double.NaN;
						double TQTemp = Double.NaN;
						if (measurement.TimeSeries.ContainsKey(tQSensorObject.SensorID))
						{
							// maximum
							if (result.IndexMaximum > -1)
							{
								// The maximum is read from the calculated values at the result's
								// IndexMaximum.
								maxValue = measurement.TimeSeries[tQSensorObject.SensorID].CalcMeasurementValues.Values[result.IndexMaximum].Value;
							}
							// measure_temp
							if (result.IndexCalculationStart > -1)
							{
								// The temperature comes from the sample at the start of the
								// calculation, not from the sample at the maximum.
								TQTemp = measurement.TimeSeries[tQSensorObject.SensorID].CalcMeasurementValues.Values[result.IndexCalculationStart].Temperature;
							}
						}

						switch (measurement.MeasurementSetup.TQMeasurementMode)
						{
							case TQMeasurementModes.Conductivity:
								line += colseperator + AdjustDecimalSeparator((string)convTQConduct.Convert(maxValue, null, null, null), decseperator);
								break;
							case TQMeasurementModes.Fluorescence:
								line += colseperator + AdjustDecimalSeparator((string)convTQVolt.Convert( maxValue, null, null, null), decseperator);
								break;
							default:
								line += colseperator + AdjustDecimalSeparator((string)convTQConduct.Convert(maxValue, null, null, null), decseperator);
								break;
						}

						if (measurement.TimeSeries[tQSensorObject.SensorID].HasTemperature)
						{
							line += colseperator + AdjustDecimalSeparator((string)convTQTemp.Convert(TQTemp, null, null, null), decseperator);
						}
						lines.Add(line);
					}
				}
			}
			// The mean row appears only alongside the deviation column, that is, with more than
			// one active sensor.
			if (numWorkingSensors > 1)
			{
				// The mean passes through the decimal-separator rewrite, like the other
				// numeric cells.
				lines.Add(lng.GetString("BaseMeanValue") + colseperator + AdjustDecimalSeparator((string)convTQDischarge.Convert(measurement.DischargeMean, null, null, null), decseperator));
			}
			lines.Add("");

			// calibration result
			lines.Add(lng.GetString("BaseCalibration"));
			// The calibration summary header has a blank first cell, like the discharge table, for
			// the sensor label.
			line = "";
			line += colseperator + lng.GetString("ParamCoefficient");
			line += colseperator + lng.GetString("ParamCorrelation");
			switch (measurement.MeasurementSetup.TQMeasurementMode)
			{
				case TQMeasurementModes.Conductivity:
					line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamBaseValueConductivityShort"), config.UnitConductivity );
					break;
				case TQMeasurementModes.Fluorescence:
					line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamBaseValueFluorescenceShort"), config.UnitVoltage );
					break;
				default:
					line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamBaseValueConductivityShort"), config.UnitConductivity );
					break;
			}
			lines.Add(line);
			foreach (TQSensorObject tQSensorObject in measurement.Sensors)
			{
				if (measurement.TimeSeries.ContainsKey(tQSensorObject.SensorID) && measurement.TimeSeries[tQSensorObject.SensorID].IsActive)
				{
					// Active sensors with no entry in SensorCalibrationsList get no summary row.
					if (measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(tQSensorObject.SensorID))
					{
						var sensorCalibration = measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[tQSensorObject.SensorID];

						line = tQSensorObject.Label;
						// Coefficient, correlation and base value come from the sensor's
						// calibration entry, not from the measurement result.
						line += colseperator + AdjustDecimalSeparator((string)convTQCoeff.Convert(sensorCalibration.Coefficient, null, null, null), decseperator);
						line += colseperator + AdjustDecimalSeparator((string)convTQCorr.Convert(sensorCalibration.Correlation, null, null, null), decseperator);
						switch (measurement.MeasurementSetup.TQMeasurementMode)
						{
							case TQMeasurementModes.Conductivity:
								line += colseperator + AdjustDecimalSeparator((string)convTQConduct.Convert(sensorCalibration.BaseValue, null, null, null), decseperator);
								break;
							case TQMeasurementModes.Fluorescence:
								line += colseperator + AdjustDecimalSeparator((string)convTQVolt.Convert(sensorCalibration.BaseValue, null, null, null), decseperator);
								break;
							default:
								line += colseperator + AdjustDecimalSeparator((string)convTQConduct.Convert(sensorCalibration.BaseValue, null, null, null), decseperator);
								break;
						}
						lines.Add(line);
					}
				}
			}
			lines.Add("");

			// Calibration values
			foreach (TQSensorObject tQSensorObject in measurement.Sensors)
			{
				// Each active sensor gets its own table: a header row that starts with its label,
				// then one row for each calibration step that has an item for that sensor, then a
				// blank line.
				if (measurement.TimeSeries.ContainsKey(tQSensorObject.SensorID) && measurement.TimeSeries[tQSensorObject.SensorID].IsActive)
				{

					line = tQSensorObject.Label;
					line += colseperator + lng.GetString("ParamAdditionsShort");
					line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamVolumeShort"), config.UnitVolume );
					switch (measurement.MeasurementSetup.TQMeasurementMode)
					{
						case TQMeasurementModes.Conductivity:
							line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamConcentrationShort"), config.UnitTQConcentrationConductivity );
							line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamValueShort"), config.UnitConductivity );
							line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamDeviationShort"), config.UnitConductivity );
							break;
						case TQMeasurementModes.Fluorescence:
							line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamConcentrationShort"), config.UnitTQConcentrationFluorescence );
							line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamValueShort"), config.UnitVoltage );
							line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamDeviationShort"), config.UnitVoltage );
							break;
						default:
							line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamConcentrationShort"), config.UnitTQConcentrationConductivity );
							line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamValueShort"), config.UnitConductivity );
							line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamDeviationShort"), config.UnitConductivity );
							break;
					}

					// The temperature column depends on the sensor's calibration flag. The same
					// check on each item row keeps the header and the rows the same width.
					if (measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(tQSensorObject.SensorID) && measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[tQSensorObject.SensorID].HasTemperature)
					{
						line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamTemperatureShort"), config.UnitTemperature );
					}
					lines.Add(line);

					// Each TQCalibrationItems is one calibration step and holds items keyed by
					// sensor ID. A step without this sensor is skipped, so a sensor's table can
					// have fewer rows than there are steps.
					foreach (TQCalibrationItems tQCalibrationItems in measurement.MeasurementSetup.CalibrationSetup.CalibrationItemsList.CalibrationItems)
					{
						if (tQCalibrationItems.ItemsList.ContainsKey(tQSensorObject.SensorID))
						{
							TQCalibrationItem calibrationItem = tQCalibrationItems.ItemsList[tQSensorObject.SensorID];

							line = "";
							// The addition count is written with plain ToString and is not passed
							// through AdjustDecimalSeparator.
							line += colseperator + calibrationItem.Additions.ToString();
							line += colseperator + AdjustDecimalSeparator((string)convVolume.Convert(calibrationItem.Volume, null, null, null), decseperator);
							switch (measurement.MeasurementSetup.TQMeasurementMode)
							{
								case TQMeasurementModes.Conductivity:
									line += colseperator + AdjustDecimalSeparator((string)convTQConcCond.Convert(calibrationItem.Concentration, null, null, null), decseperator);
									line += colseperator + AdjustDecimalSeparator((string)convTQConduct.Convert(calibrationItem.ValueFloat, null, null, null), decseperator);
									line += colseperator + AdjustDecimalSeparator((string)convTQConduct.Convert(calibrationItem.DeviationFloat, null, null, null), decseperator);
									break;
								case TQMeasurementModes.Fluorescence:
									line += colseperator + AdjustDecimalSeparator((string)convTQConcFluor.Convert(calibrationItem.Concentration, null, null, null), decseperator);
									line += colseperator + AdjustDecimalSeparator((string)convTQVolt.Convert(calibrationItem.ValueFloat, null, null, null), decseperator);
									line += colseperator + AdjustDecimalSeparator((string)convTQVolt.Convert(calibrationItem.DeviationFloat, null, null, null), decseperator);
									break;
								default:
									line += colseperator + AdjustDecimalSeparator((string)convTQConcCond.Convert(calibrationItem.Concentration, null, null, null), decseperator);
									line += colseperator + AdjustDecimalSeparator((string)convTQConduct.Convert(calibrationItem.ValueFloat, null, null, null), decseperator);
									line += colseperator + AdjustDecimalSeparator((string)convTQConduct.Convert(calibrationItem.DeviationFloat, null, null, null), decseperator);
									break;
							}

							if (measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(tQSensorObject.SensorID) && measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[tQSensorObject.SensorID].HasTemperature)
							{
								line += colseperator + AdjustDecimalSeparator((string)convTQTemp.Convert(calibrationItem.Temperature, null, null, null), decseperator);
							}

							lines.Add(line);
						}
					}

					lines.Add("");
				}
			}

			// measure values
			lines.Add("");
			// The time-series section follows its own heading. Each sensor block below begins with
			// a blank line.
			lines.Add(lng.GetString("BaseMeasurement"));

			foreach (TQSensorObject tQSensorObject in measurement.Sensors)
			{
				if (measurement.TimeSeries.ContainsKey(tQSensorObject.SensorID) && measurement.TimeSeries[tQSensorObject.SensorID].IsActive)
				{
					lines.Add("");
					line = tQSensorObject.Label;
					line += colseperator + lng.GetString("BaseDateTime");
					line += colseperator + lng.GetString("BaseMeasurementPoint");
					switch (measurement.MeasurementSetup.TQMeasurementMode)
					{
						case TQMeasurementModes.Conductivity:
							line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamValueShort"), config.UnitConductivity );
							break;
						case TQMeasurementModes.Fluorescence:
							line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamValueShort"), config.UnitVoltage );
							break;
						default:
							line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamValueShort"), config.UnitConductivity );
							break;
					}
					if (measurement.TimeSeries[tQSensorObject.SensorID].HasTemperature)
					{
						line += colseperator + string.Format("{0} [{1}]", lng.GetString("ParamTemperatureShort"), config.UnitTemperature );
					}
					lines.Add(line);
					// Every row's elapsed time is measured from the first value in this list. For
					// example, timestamps 10:00:00, 10:00:05 and 10:00:12.5 give 0, 5 and 12.5. An
					// empty list skips the loop, so cmvalues[0] is never read.
					List<TQMeasurementValueObject> cmvalues = measurement.TimeSeries[tQSensorObject.SensorID].CalcMeasurementValuesList();
					foreach (TQMeasurementValueObject meas in cmvalues)
					{
						line = "";
						line += colseperator + convDatetime.Convert(meas.TimeStamp, null, null, null);
						// The elapsed seconds use double.ToString under the current culture and
						// are not passed through AdjustDecimalSeparator.
						line += colseperator + meas.TimeStamp.Subtract(cmvalues[0].TimeStamp).TotalSeconds.ToString();
						switch (measurement.MeasurementSetup.TQMeasurementMode)
						{
							case TQMeasurementModes.Conductivity:
								line += colseperator + AdjustDecimalSeparator( (string)convTQConduct.Convert(meas.Value, null, null, null), decseperator);
								break;
							case TQMeasurementModes.Fluorescence:
								line += colseperator + AdjustDecimalSeparator((string)convTQVolt.Convert(meas.Value, null, null, null), decseperator);
								break;
							default:
								line += colseperator + AdjustDecimalSeparator((string)convTQConduct.Convert(meas.Value, null, null, null), decseperator);
								break;
						}
						// The temperature cells follow the same per-series flag as this sensor's
						// header row, so the header and rows match.
						if (measurement.TimeSeries[tQSensorObject.SensorID].HasTemperature)
						{
							line += colseperator + AdjustDecimalSeparator((string)convTQTemp.Convert(meas.Temperature, null, null, null), decseperator);
						}
						lines.Add(line);
					}
				}
			}

			return lines;
		}

		/// <summary>
		/// Turns every dot and every comma into the configured separator. For example, "1.25" with
		/// "," becomes "1,25", and "1,25" with "." becomes "1.25". Group separators are replaced
		/// too, so "1,234.5" with "," becomes "1,234,5". A null value throws NullReferenceException
		/// at the first Replace call.
		/// </summary>
		static string AdjustDecimalSeparator(string value, string decimalseparator)
		{
			value = value.Replace(".", decimalseparator);
			value = value.Replace(",", decimalseparator);
			return value;
		}
	}
}

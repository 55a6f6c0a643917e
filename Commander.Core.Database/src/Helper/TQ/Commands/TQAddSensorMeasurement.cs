/*
 * Applies and reverts one undoable step that brings a sensor's recorded data into a TQ measurement
 * object, with the UndoRedoModes value choosing what happens. NewMeasurement and NewSensor
 * register the sensor, its calibration and its time series. NewID attaches an extra measurement id
 * to an existing time series, and Update only replays value edits. Execute runs in fixed stages:
 * sensor registration, measurement parameters, calibration parameters, time series values, then
 * recalculation and plot refresh. Unexecute walks back through parameters, calibration, sensor
 * removal, value edits and plots for the same mode. Shift edits are added in Execute and
 * subtracted in Unexecute, so the two only cancel when called in alternation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Helper.TQ.Measurement.Constants;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Database.Models.Plots.TQ;
using Commander.Core.Protocol.Models.TQ;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;

namespace Commander.Core.Database.Helper.TQ.Commands
{
	/// <summary>
	/// Every input is held in a readonly field, so what the command applies and reverts is fixed
	/// once it is constructed.
	/// </summary>
	public class TQAddSensorMeasurement : IUndoRedoCommand
	{
		/// <summary>
		/// Selects which stages of Execute and Unexecute run; a stage whose switch has no case for
		/// the mode is skipped.
		/// </summary>
		readonly Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes _mode;
		/// <summary>
		/// Measurement being changed; every stage writes into it, its MeasurementSetup or its
		/// per-sensor collections keyed by SensorID.
		/// </summary>
		readonly Commander.Core.Database.Models.Items.TQ.TQMeasurementObject _measurement;
		/// <summary>
		/// Source of the additions, values and temperatures copied into the sensor's calibration
		/// entry; when null, the calibration stage is skipped in both directions.
		/// </summary>
		readonly Commander.Core.Database.Models.Items.TQ.TQSensorCalibrationObject _sensorcalibration;
		readonly Commander.Core.Database.Models.Items.TQ.TQSensorObject _sensor;
		/// <summary>
		/// Written onto the setup for new sensors and passed to DecodeCalibrationConcentration when
		/// decoding calibration key 18.
		/// </summary>
		readonly Commander.Core.Base.Helpers.TQ.TQMeasurementModes _tqmeasurementmode;
		readonly DateTime _datetime;
		/// <summary>
		/// Stored together with _datetime in the sensor's SensorMeasurementIDs; Unexecute removes
		/// the entry by this id alone.
		/// </summary>
		readonly uint _sensormeasurementid;
		/// <summary>
		/// Keyed string parameters; Execute and Unexecute read different key sets from this list
		/// and from _calibrationparameters.
		/// </summary>
		readonly TQParametersList _measurementparameters;
		readonly TQParametersList _calibrationparameters;
		/// <summary>
		/// Value edits replayed on the time series. Item1 Shift carries a delta added to an
		/// existing point, Item1 Add carries a whole point to insert, and any other Item1 is
		/// ignored. In the new-sensor modes its first and last items also set the base value line.
		/// </summary>
		readonly List<Tuple<UndoRedoModes, TQMeasurementValueObject>> _list;

		/// <summary>
		/// Stores references only; the list and parameter objects are not copied, so changing them
		/// after construction changes what Execute and Unexecute apply.
		/// </summary>
		public TQAddSensorMeasurement(
			Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes mode,
			Commander.Core.Database.Models.Items.TQ.TQMeasurementObject measurement,
			Commander.Core.Database.Models.Items.TQ.TQSensorCalibrationObject sensorcalibration,
			Commander.Core.Database.Models.Items.TQ.TQSensorObject sensor,
			Commander.Core.Base.Helpers.TQ.TQMeasurementModes tqmeasurementmode,
			DateTime datetime,
			uint sensormeasurementid,
			TQParametersList measurementparameters,
			TQParametersList calibrationparameters,
			List<Tuple<UndoRedoModes, TQMeasurementValueObject>> list
		)
		{
			_mode = mode;
			_measurement = measurement;
			_sensorcalibration = sensorcalibration;
			_sensor = sensor;
			_tqmeasurementmode = tqmeasurementmode;
			_datetime = datetime;
			_sensormeasurementid = sensormeasurementid;
			_measurementparameters = measurementparameters;
			_calibrationparameters = calibrationparameters;
			_list = list;
		}

		#region IUndoRedoCommand implementation

		/// <summary>
		/// Order matters here. The sensor and its calibration entry must exist before the parameter
		/// stages write into SensorCalibrationsList. The time series must hold its values before
		/// CalculateMeasurementValues and the discharge and plot updates read them.
		/// </summary>
		public void Execute()
		{
			#region Add sensor

			// NewMeasurement and NewSensor share registration, NewID only records another id, and
			// Update skips this stage.
			switch (_mode)
			{
				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewMeasurement:
				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewSensor:

					// The setup and its calibration setup both get the measurement mode before the
					// new calibration entry is created with the same mode.
					_measurement.MeasurementSetup.TQMeasurementMode = _tqmeasurementmode;
					_measurement.MeasurementSetup.CalibrationSetup.TQMeasurementMode = _tqmeasurementmode;

					var sensorcalibrationobject = new Commander.Core.Database.Models.Items.TQ.TQSensorCalibrationObject
					{
						Sensor = _sensor,
						TQMeasurementMode = _tqmeasurementmode
					};

					// Later stages look this entry up in SensorCalibrationsList by SensorID.
					_measurement.MeasurementSetup.CalibrationSetup.AddSensorCalibration(sensorcalibrationobject);

					_measurement.MeasurementSetup.CalibrationSetup.UpdateValues();
					_measurement.MeasurementSetup.CalibrationSetup.UpdatePlots(true);

					_measurement.AddSensor(_sensor);
					// The indexer is used without ContainsKey, so this step depends on AddSensor
					// leaving a time series entry under the sensor's id.
					_measurement.TimeSeries[_sensor.SensorID].SensorMeasurementIDs.Add(_sensormeasurementid, _datetime);

					// The base value line runs from the first to the last timestamp in _list and
					// takes the first item's value. For example, items at t1 (value 0.4), t2 and
					// t3 give a line from t1 to t3 with Value 0.4. _list must not be empty here,
					// because First and Last throw InvalidOperationException on an empty sequence.
					if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(_sensor.SensorID))
					{
						_measurement.MeasurementSetup.BaseValueList[_sensor.SensorID].LinePointStart.TimeStamp = _list.First().Item2.TimeStamp;
						_measurement.MeasurementSetup.BaseValueList[_sensor.SensorID].LinePointEnd.TimeStamp = _list.Last().Item2.TimeStamp;
						_measurement.MeasurementSetup.BaseValueList[_sensor.SensorID].Value = _list.First().Item2.Value;
					}

					// The result is switched off while data is loaded and switched back on in the
					// plot stage only when the series ends up with more than one value.
					if (_measurement.MeasurementResultList.ContainsKey(_sensor.SensorID))
					{
						_measurement.MeasurementResultList[_sensor.SensorID].IsActive = false;
					}

					_measurement.SelectedSensor = _sensor;

					break;

				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewID:

					// Unlike the new-sensor path, NewID tolerates a missing time series and then
					// records nothing.
					if (_measurement.TimeSeries.ContainsKey(_sensor.SensorID))
					{
						_measurement.TimeSeries[_sensor.SensorID].SensorMeasurementIDs.Add(_sensormeasurementid, _datetime);
					}

					break;
			}

			#endregion

			#region Parameters

			// Only NewMeasurement applies the full set of measurement parameters; NewSensor takes
			// just the per-sensor calibration id and coefficient, and other modes skip this stage.
			switch (_mode)
			{
				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewMeasurement:

					// The calculation window is copied from the base value line set in the first
					// stage, so it also spans the first to last timestamp of _list.
					if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(_sensor.SensorID))
					{
						_measurement.CalculationStartTimestamp = _measurement.MeasurementSetup.BaseValueList[_sensor.SensorID].LinePointStart.TimeStamp;
						_measurement.CalculationEndTimestamp = _measurement.MeasurementSetup.BaseValueList[_sensor.SensorID].LinePointEnd.TimeStamp;
					}

					// Each key present is mapped to one target field, and keys without a case are
					// ignored.
					foreach (var de in _measurementparameters.Parameters)
					{
						switch (de.Key)
						{
							case 153:
								// The date parsed from XML is applied to the measurement, its
								// setup and its calibration setup alike.
								var date = XmlHelper.XmlToDateTime(_measurementparameters[de.Key]);
								_measurement.CreationTime = date;
								_measurement.MeasurementSetup.CreationTime = date;
								_measurement.MeasurementSetup.CalibrationSetup.CreationTime = date;
								break;

							case 154:
								var tqmeasurementmode = XmlHelper.XmlToEnum<Commander.Core.Base.Helpers.TQ.TQMeasurementModes>(_measurementparameters[de.Key]);
								// TracerInputAmount and TracerInjectionRate are captured before
								// the mode changes and written back afterwards, so they keep their
								// prior values whatever the mode assignment does to them.
								var tracerinputamount = _measurement.MeasurementSetup.TracerInputAmount;
								var tracerinjectionrate = _measurement.MeasurementSetup.TracerInjectionRate;
								_measurement.MeasurementSetup.TQMeasurementMode = tqmeasurementmode;
								_measurement.MeasurementSetup.TracerInputAmount = tracerinputamount;
								_measurement.MeasurementSetup.TracerInjectionRate = tracerinjectionrate;
								_measurement.MeasurementSetup.CalibrationSetup.TQMeasurementMode = tqmeasurementmode;
								break;

							case 15:
								var fluorescencemode = XmlHelper.XmlToEnum<Commander.Core.Base.Helpers.TQ.TQFluorescenceModes>(_measurementparameters[de.Key]);
								_measurement.MeasurementSetup.CalibrationSetup.FluorescenceMode = fluorescencemode;
								break;

							case 2:
								_measurement.MeasurementSetup.Station.StationID = _measurementparameters[de.Key];
								break;

							case 3:
								_measurement.MeasurementSetup.Station.Location = _measurementparameters[de.Key];
								break;

							case 4:
								_measurement.MeasurementSetup.Station.Water = _measurementparameters[de.Key];
								break;

							case 151:
								_measurement.MeasurementSetup.Station.Site = _measurementparameters[de.Key];
								break;

							case 150:
								_measurement.MeasurementSetup.Station.Folder = _measurementparameters[de.Key];
								break;

							case 149:
								// Coordinates and the numeric setup values are parsed from decimal
								// strings through DecimalStringToFloat; the other fields are
								// stored as the raw strings.
								_measurement.MeasurementSetup.Station.Latitude = ValueHelper.DecimalStringToFloat(_measurementparameters[de.Key]);
								break;

							case 148:
								_measurement.MeasurementSetup.Station.Longitude = ValueHelper.DecimalStringToFloat(_measurementparameters[de.Key]);
								break;

							case 147:
								_measurement.MeasurementSetup.Station.Picture = _measurementparameters[de.Key];
								break;

							case 146:
								_measurement.MeasurementSetup.Station.Comment = _measurementparameters[de.Key];
								break;

							case 5:
								_measurement.MeasurementSetup.Observer = _measurementparameters[de.Key];
								break;

							case 11:
								_measurement.MeasurementSetup.TracerInputAmount = ValueHelper.DecimalStringToFloat(_measurementparameters[de.Key]);
								break;

							case 6:
								_measurement.MeasurementSetup.InputSite = _measurementparameters[de.Key];
								break;

							case 9:
								_measurement.MeasurementSetup.DissolutionDistance = ValueHelper.DecimalStringToFloat(_measurementparameters[de.Key]);
								break;

							case 8:
								_measurement.MeasurementSetup.WaterLevel = ValueHelper.DecimalStringToFloat(_measurementparameters[de.Key]);
								break;

							case 10:
								// Key 10 is parsed as hexadecimal into CalibrationID. Both this
								// key and key 12 apply only when the sensor already has a
								// calibration entry.
								if (_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(_sensor.SensorID))
								{
									_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].CalibrationID = ValueHelper.HexStrToUInt(_measurementparameters[de.Key]);
								}
								break;

							case 12:
								if (_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(_sensor.SensorID))
								{
									_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Coefficient = ValueHelper.DecimalStringToFloat(_measurementparameters[de.Key]);
								}
								break;

							default:
								break;
						}
					}

					break;

				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewSensor:

					// Same per-sensor keys as above; the station and setup values stay as they
					// were when a sensor is added to an existing measurement.
					foreach (var de in _measurementparameters.Parameters)
					{
						switch (de.Key)
						{
							case 10:
								if (_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(_sensor.SensorID))
								{
									_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].CalibrationID = ValueHelper.HexStrToUInt(_measurementparameters[de.Key]);
								}
								break;

							case 12:
								if (_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(_sensor.SensorID))
								{
									_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Coefficient = ValueHelper.DecimalStringToFloat(_measurementparameters[de.Key]);
								}
								break;

							default:
								break;
						}
					}
					break;
			}

			#endregion

			#region CalibrationParameters

			// Without calibration data this stage is skipped, and the entry created in the first
			// stage keeps whatever it was constructed with.
			if (_sensorcalibration != null)
			{
				// NaN marks a value that was not supplied; if key 16, 17 or 18 is absent from
				// _calibrationparameters, its field stays NaN.
				var calibrationparam = new Commander.Core.Database.Models.Items.TQ.TQCalibrationParamObject
				{
					InitialVolume = double.NaN,
					AdditionVolume = double.NaN,
					AdditionConcentration = double.NaN,
					CalculationType = TQCalibrationCalculationTypes.None,
				};

				// Only NewMeasurement and NewSensor decode calibration parameters. In other modes
				// calibrationparam keeps its defaults and fails the check below.
				switch (_mode)
				{
					case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewMeasurement:
					case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewSensor:

						foreach (var calibrationparameter in _calibrationparameters.Parameters)
						{
							switch (calibrationparameter.Key)
							{
								case 153:
									calibrationparam.CreationTime = XmlHelper.XmlToDateTime(_calibrationparameters[calibrationparameter.Key]);
									break;

								case 16:
									// Volumes and concentration are decoded through
									// TQProtocolHelpers, and the concentration decoding also
									// depends on the measurement mode.
									calibrationparam.InitialVolume = TQProtocolHelpers.DecodeCalibrationVolume(_calibrationparameters[calibrationparameter.Key]);
									break;

								case 17:
									calibrationparam.AdditionVolume = TQProtocolHelpers.DecodeCalibrationVolume(_calibrationparameters[calibrationparameter.Key]);
									break;

								case 18:
									calibrationparam.AdditionConcentration = TQProtocolHelpers.DecodeCalibrationConcentration(_calibrationparameters[calibrationparameter.Key], _tqmeasurementmode);
									break;

								case 19:
									calibrationparam.CalculationType = XmlHelper.XmlToEnum<TQCalibrationCalculationTypes>(_calibrationparameters[calibrationparameter.Key]);
									break;

								default:
									break;
							}
						}
						break;
				}

				var isvalidcalibrationparameters = false;

				// NewMeasurement accepts whatever was decoded, NaN values included; NewSensor must
				// match the shared calibration; other modes leave the flag false.
				switch (_mode)
				{
					case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewMeasurement:
						isvalidcalibrationparameters = true;
						break;

					case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewSensor:
						isvalidcalibrationparameters = false;

						// A new sensor's calibration is accepted only when all three values are
						// present and exactly equal to the shared calibration. For example, 100, 1
						// and 10 against a setup holding 100, 1 and 10 pass, while 100, 2 and 10
						// fail and the sensor's entry stays untouched. The IsNaN tests are needed
						// because double.Equals reports NaN equal to NaN, so two missing values
						// would otherwise match.
						if (!double.IsNaN(calibrationparam.InitialVolume) && calibrationparam.InitialVolume.Equals(_measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.InitialVolume))
						{
							if (!double.IsNaN(calibrationparam.AdditionVolume) && calibrationparam.AdditionVolume.Equals(_measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.AdditionVolume))
							{
								if (!double.IsNaN(calibrationparam.AdditionConcentration) && calibrationparam.AdditionConcentration.Equals(_measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.AdditionConcentration))
								{
									isvalidcalibrationparameters = true;
								}
							}
						}
						break;
				}

				// Even a valid set is dropped when no calibration entry exists for this sensor.
				if (isvalidcalibrationparameters && _measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(_sensor.SensorID))
				{
					_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].CreationTime = calibrationparam.CreationTime;
					_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].CalibrationParam.InitialVolume = calibrationparam.InitialVolume;
					_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].CalibrationParam.AdditionVolume = calibrationparam.AdditionVolume;
					_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].CalibrationParam.AdditionConcentration = calibrationparam.AdditionConcentration;
					_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].CalibrationParam.CalculationType = calibrationparam.CalculationType;

					// Station keys 2, 3 and 4 pass through DecodeParameter here. Keys 151 to 146
					// are stored raw or parsed as decimals, while the main station above stores
					// keys 2 to 4 raw.
					foreach (var calibrationparameter in _calibrationparameters.Parameters)
					{
						switch (calibrationparameter.Key)
						{
							case 2:
								_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.StationID = TQProtocolHelpers.DecodeParameter(_calibrationparameters[calibrationparameter.Key]);
								break;

							case 3:
								_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.Location = TQProtocolHelpers.DecodeParameter(_calibrationparameters[calibrationparameter.Key]);
								break;

							case 4:
								_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.Water = TQProtocolHelpers.DecodeParameter(_calibrationparameters[calibrationparameter.Key]);
								break;

							case 151:
								_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.Site = _calibrationparameters[calibrationparameter.Key];
								break;

							case 150:
								_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.Folder = _calibrationparameters[calibrationparameter.Key];
								break;

							case 149:
								_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.Latitude = ValueHelper.DecimalStringToFloat(_calibrationparameters[calibrationparameter.Key]);
								break;

							case 148:
								_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.Longitude = ValueHelper.DecimalStringToFloat(_calibrationparameters[calibrationparameter.Key]);
								break;

							case 147:
								_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.Picture = _calibrationparameters[calibrationparameter.Key];
								break;

							case 146:
								_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.Comment = _calibrationparameters[calibrationparameter.Key];
								break;
						}
					}

					// Additions, values and temperatures are appended one at a time through the
					// entry's Add methods rather than by replacing its collections.
					foreach (var addition in _sensorcalibration.Additions)
					{
						_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].AddAddition(addition);
					}

					foreach (var value in _sensorcalibration.Values)
					{
						_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].AddValue(value);
					}

					foreach (var temperature in _sensorcalibration.Temperatures)
					{
						_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].AddTemperature(temperature);
					}

					// For a new measurement the shared calibration setup copies this sensor's
					// parameters and station, so it becomes the reference a later NewSensor must
					// match in the check above.
					if (_mode == Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewMeasurement)
					{
						_measurement.MeasurementSetup.CalibrationSetup.CreationTime = calibrationparam.CreationTime;
						_measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.InitialVolume = calibrationparam.InitialVolume;
						_measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.AdditionVolume = calibrationparam.AdditionVolume;
						_measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.AdditionConcentration = calibrationparam.AdditionConcentration;
						_measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.CalculationType = calibrationparam.CalculationType;
						_measurement.MeasurementSetup.CalibrationSetup.Station.StationID = _measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.StationID;
						_measurement.MeasurementSetup.CalibrationSetup.Station.Location = _measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.Location;
						_measurement.MeasurementSetup.CalibrationSetup.Station.Water = _measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.Water;
						_measurement.MeasurementSetup.CalibrationSetup.Station.Site = _measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.Site;
						_measurement.MeasurementSetup.CalibrationSetup.Station.Folder = _measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.Folder;
						_measurement.MeasurementSetup.CalibrationSetup.Station.Latitude = _measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.Latitude;
						_measurement.MeasurementSetup.CalibrationSetup.Station.Longitude = _measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.Longitude;
						_measurement.MeasurementSetup.CalibrationSetup.Station.Picture = _measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.Picture;
						_measurement.MeasurementSetup.CalibrationSetup.Station.Comment = _measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].Station.Comment;
					}

					// Calculated last, after parameters, additions, values and temperatures are
					// all in place.
					_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_sensor.SensorID].CalculateCalibration();
				}
			}

			#endregion

			#region TimeSeries

			// Returning here skips the value edits, the plot refresh, the SensorMeasurementIDs
			// notification and the Modified flag.
			if (!_measurement.TimeSeries.ContainsKey(_sensor.SensorID))
			{
				return;
			}

			var timeseries = _measurement.TimeSeries[_sensor.SensorID];

			// Shift adds the stored delta to the point at the same timestamp, and a NaN Value or
			// Temperature leaves that part unchanged. For example, a point at 1.5 shifted by 0.2
			// becomes 1.7, and Unexecute subtracts 0.2 to return it to 1.5. A Shift for an absent
			// timestamp is ignored.
			foreach (var measurementvalue in _list)
			{
				switch (measurementvalue.Item1)
				{
					case UndoRedoModes.Shift:

						if (timeseries.BaseMeasurementValues.ContainsKey(measurementvalue.Item2.TimeStamp))
						{
							if (!double.IsNaN(measurementvalue.Item2.Value))
							{
								timeseries.BaseMeasurementValues[measurementvalue.Item2.TimeStamp].Value += measurementvalue.Item2.Value;
							}

							if (!double.IsNaN(measurementvalue.Item2.Temperature))
							{
								timeseries.BaseMeasurementValues[measurementvalue.Item2.TimeStamp].Temperature += measurementvalue.Item2.Temperature;
							}
						}
						break;

					case UndoRedoModes.Add:

						// Add never overwrites a point already stored at the same timestamp.
						if (!timeseries.BaseMeasurementValues.ContainsKey(measurementvalue.Item2.TimeStamp))
						{
							timeseries.BaseMeasurementValues.Add(measurementvalue.Item2.TimeStamp, measurementvalue.Item2);
						}
						break;
				}
			}

			// Derived values are recomputed once after all edits rather than once per item.
			timeseries.CalculateMeasurementValues();

			#endregion

			#region Plot

			// For a new measurement the plot models are created only if absent, before UpdateLists
			// runs.
			if (_mode == UndoRedoModes.NewMeasurement)
			{
				if (_measurement.MeasurementPlotModel == null)
				{
					_measurement.MeasurementPlotModel = new TQMeasurementPlotModel(_measurement);
				}

				if (_measurement.UncertaintyPlotModel == null)
				{
					_measurement.UncertaintyPlotModel = new TQUncertaintyPlotModel(_measurement);
				}

				_measurement.UpdateLists();
			}

			switch (_mode)
			{
				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewMeasurement:
				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewSensor:

					if (timeseries != null)
					{
						// The result is reactivated and selected only when at least two base
						// values exist; with a single value it stays inactive from the first
						// stage.
						if (timeseries.BaseMeasurementValues.Count > 1)
						{
							if (_measurement.MeasurementResultList.ContainsKey(_sensor.SensorID))
							{
								_measurement.MeasurementResultList[_sensor.SensorID].IsActive = true;
								_measurement.SelectedMeasurementResult = _measurement.MeasurementResultList[_sensor.SensorID];
							}
						}
					}
					// New sensors and measurements get a full recalculation and a notification for
					// every property.
					_measurement.UpdateCalculation();
					_measurement.UpdateValues();
					_measurement.RaiseAllPropertiesChanged();
					break;
  
				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewID:

					// NewID and Update recompute discharge only for this sensor and redraw its
					// series. MeasurementPlotModel is used without a null check, so it must
					// already exist in these modes.
					_measurement.CalculateDischarge(_sensor.SensorID, false, true);
					_measurement.MeasurementPlotModel.UpdateLineSeries(_sensor.SensorID);
					_measurement.MeasurementPlotModel.UpdateArea(_sensor.SensorID);
					_measurement.UpdatePlot(true);
					break;

				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.Update:

					_measurement.CalculateDischarge(_sensor.SensorID, false, true);
					_measurement.MeasurementPlotModel.UpdateLineSeries(_sensor.SensorID);
					_measurement.MeasurementPlotModel.UpdateArea(_sensor.SensorID);
					// Update only calls InvalidatePlot(false), which redraws without asking the
					// plot to update its data, whereas NewID goes through UpdatePlot.
					_measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);
					break;
			}

			#endregion

			// Lets bindings on SensorMeasurementIDs refresh after an id was added.
			if (_measurement.TimeSeries.ContainsKey(_sensor.SensorID))
			{
				_measurement.TimeSeries[_sensor.SensorID].RaisePropertyChanged(() => _measurement.TimeSeries[_sensor.SensorID].SensorMeasurementIDs);
			}
			// Set on every path that gets past the early return above.
			_measurement.Modified = true;
		}

		/// <summary>
		/// Parameters and calibration are restored first, then the sensor is removed, then value
		/// edits are reversed, then everything is recalculated. Restored values come from keys in
		/// the same lists that differ from the keys Execute reads. If those keys are absent, the
		/// fields keep their current values.
		/// </summary>
		public void Unexecute()
		{
			#region Parameters

			switch (_mode)
			{
				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewMeasurement:

					// The calculation window is reset to fixed constants rather than to earlier
					// values, and the setup creation time is reset to DateTime.MinValue. Key 102
					// below then sets the measurement and calibration setup creation times, but
					// not the setup's.
					_measurement.CalculationStartTimestamp = TQMeasurementConstants.CALCULATIONSTARTTIMESTAMP;
					_measurement.CalculationEndTimestamp = TQMeasurementConstants.CALCULATIONENDTIMESTAMP;

					_measurement.MeasurementSetup.CreationTime = DateTime.MinValue;

					foreach (var de in _measurementparameters.Parameters)
					{
						switch (de.Key)
						{
							case 102:
								var date = XmlHelper.XmlToDateTime(_measurementparameters[de.Key]);
								_measurement.CreationTime = date;
								_measurement.MeasurementSetup.CalibrationSetup.CreationTime = date;
								break;

							case 101:
								var tqmeasurementmode = XmlHelper.XmlToEnum<Commander.Core.Base.Helpers.TQ.TQMeasurementModes>(_measurementparameters[de.Key]);
								// As in Execute, the tracer values are captured before the mode
								// changes and written back afterwards.
								var tracerinputamount = _measurement.MeasurementSetup.TracerInputAmount;
								var tracerinjectionrate = _measurement.MeasurementSetup.TracerInjectionRate;
								_measurement.MeasurementSetup.TQMeasurementMode = tqmeasurementmode;
								_measurement.MeasurementSetup.TracerInputAmount = tracerinputamount;
								_measurement.MeasurementSetup.TracerInjectionRate = tracerinjectionrate;
								_measurement.MeasurementSetup.CalibrationSetup.TQMeasurementMode = tqmeasurementmode;
								break;

							case 240:
								var fluorescencemode = XmlHelper.XmlToEnum<Commander.Core.Base.Helpers.TQ.TQFluorescenceModes>(_measurementparameters[de.Key]);
								_measurement.MeasurementSetup.CalibrationSetup.FluorescenceMode = fluorescencemode;
								break;

							case 253:
								_measurement.MeasurementSetup.Station.StationID = _measurementparameters[de.Key];
								break;

							case 252:
								_measurement.MeasurementSetup.Station.Location = _measurementparameters[de.Key];
								break;

							case 251:
								_measurement.MeasurementSetup.Station.Water = _measurementparameters[de.Key];
								break;

							case 104:
								_measurement.MeasurementSetup.Station.Site = _measurementparameters[de.Key];
								break;

							case 105:
								_measurement.MeasurementSetup.Station.Folder = _measurementparameters[de.Key];
								break;

							case 106:
								_measurement.MeasurementSetup.Station.Latitude = ValueHelper.DecimalStringToFloat(_measurementparameters[de.Key]);
								break;

							case 107:
								_measurement.MeasurementSetup.Station.Longitude = ValueHelper.DecimalStringToFloat(_measurementparameters[de.Key]);
								break;

							case 108:
								_measurement.MeasurementSetup.Station.Picture = _measurementparameters[de.Key];
								break;

							case 109:
								_measurement.MeasurementSetup.Station.Comment = _measurementparameters[de.Key];
								break;

							case 250:
								_measurement.MeasurementSetup.Observer = _measurementparameters[de.Key];
								break;

							case 244:
								_measurement.MeasurementSetup.TracerInputAmount = ValueHelper.DecimalStringToFloat(_measurementparameters[de.Key]);
								break;

							case 249:
								_measurement.MeasurementSetup.InputSite = _measurementparameters[de.Key];
								break;

							case 246:
								_measurement.MeasurementSetup.DissolutionDistance = ValueHelper.DecimalStringToFloat(_measurementparameters[de.Key]);
								break;

							case 247:
								_measurement.MeasurementSetup.WaterLevel = ValueHelper.DecimalStringToFloat(_measurementparameters[de.Key]);
								break;

							default:
								break;
						}
					}
					break;
			}

			#endregion

			#region CalibrationParameters

			// Restores the shared calibration setup rather than the sensor's entry, which the next
			// stage removes. The creation time is restored only for NewMeasurement.
			if (_sensorcalibration != null)
			{
				switch (_mode)
				{
					case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewMeasurement:
					case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewSensor:

						foreach (var calibrationparameter in _calibrationparameters.Parameters)
						{
							switch (calibrationparameter.Key)
							{
								case 102:
									if (_mode == Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewMeasurement)
									{
										_measurement.MeasurementSetup.CalibrationSetup.CreationTime = XmlHelper.XmlToDateTime(_calibrationparameters[calibrationparameter.Key]);
									}
									break;

								case 239:
									// Values here are parsed with DecimalStringToFloat and
									// StringToEnum, not the protocol decoders Execute uses.
									_measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.InitialVolume = ValueHelper.DecimalStringToFloat(_calibrationparameters[calibrationparameter.Key]);
									break;

								case 238:
									_measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.AdditionVolume = ValueHelper.DecimalStringToFloat(_calibrationparameters[calibrationparameter.Key]);
									break;

								case 237:
									_measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.AdditionConcentration = ValueHelper.DecimalStringToFloat(_calibrationparameters[calibrationparameter.Key]);
									break;

								case 236:
									_measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.CalculationType = ValueHelper.StringToEnum<Commander.Core.Base.Helpers.TQ.TQCalibrationCalculationTypes>(_calibrationparameters[calibrationparameter.Key]);
									break;

								case 253:
									_measurement.MeasurementSetup.CalibrationSetup.Station.StationID = _calibrationparameters[calibrationparameter.Key];
									break;

								case 252:
									_measurement.MeasurementSetup.CalibrationSetup.Station.Location = _calibrationparameters[calibrationparameter.Key];
									break;

								case 251:
									_measurement.MeasurementSetup.CalibrationSetup.Station.Water = _calibrationparameters[calibrationparameter.Key];
									break;

								case 104:
									_measurement.MeasurementSetup.CalibrationSetup.Station.Site = _calibrationparameters[calibrationparameter.Key];
									break;

								case 105:
									_measurement.MeasurementSetup.CalibrationSetup.Station.Folder = _calibrationparameters[calibrationparameter.Key];
									break;

								case 106:
									_measurement.MeasurementSetup.CalibrationSetup.Station.Latitude = ValueHelper.DecimalStringToFloat(_calibrationparameters[calibrationparameter.Key]);
									break;

								case 107:
									_measurement.MeasurementSetup.CalibrationSetup.Station.Longitude = ValueHelper.DecimalStringToFloat(_calibrationparameters[calibrationparameter.Key]);
									break;

								case 108:
									_measurement.MeasurementSetup.CalibrationSetup.Station.Picture = _calibrationparameters[calibrationparameter.Key];
									break;

								case 109:
									_measurement.MeasurementSetup.CalibrationSetup.Station.Comment = _calibrationparameters[calibrationparameter.Key];
									break;

								default:
									break;
							}
						}
						break;
				}
			}

			#endregion

			#region Delete sensor

			// Removes the sensor's entries from seven collections, each guarded so a missing entry
			// is skipped. Removing the time series also discards its values, so the value reversal
			// below does not run for these modes.
			switch (_mode)
			{
				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewMeasurement:
				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewSensor:

					if (_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(_sensor.SensorID))
					{
						_measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.Remove(_sensor.SensorID);
					}

					if (_measurement.MeasurementSetup.CalibrationSetup.CalibrationItemsList.SensorIds.Contains(_sensor.SensorID))
					{
						_measurement.MeasurementSetup.CalibrationSetup.CalibrationItemsList.Remove(_sensor.SensorID);
					}

					if (_measurement.MeasurementSetup.CalibrationSetup.SensorsList.ContainsKey(_sensor.SensorID))
					{
						_measurement.MeasurementSetup.CalibrationSetup.SensorsList.Remove(_sensor.SensorID);
					}

					if (_measurement.TimeSeries.ContainsKey(_sensor.SensorID))
					{
						_measurement.TimeSeries.Remove(_sensor.SensorID);
					}

					if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(_sensor.SensorID))
					{
						_measurement.MeasurementSetup.BaseValueList.Remove(_sensor.SensorID);
					}

					if (_measurement.MeasurementSetup.ConstantRateList.ContainsKey(_sensor.SensorID))
					{
						_measurement.MeasurementSetup.ConstantRateList.Remove(_sensor.SensorID);
					}

					if (_measurement.MeasurementResultList.ContainsKey(_sensor.SensorID))
					{
						_measurement.MeasurementResultList.Remove(_sensor.SensorID);
					}
					break;

				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewID:

					// NewID removes only the id it added and leaves the time series and its values
					// in place.
					if (_measurement.TimeSeries.ContainsKey(_sensor.SensorID))
					{
						var timeseries = _measurement.TimeSeries[_sensor.SensorID];
						if (timeseries.SensorMeasurementIDs.ContainsKey(_sensormeasurementid))
							timeseries.SensorMeasurementIDs.Remove(_sensormeasurementid);
					}
					break;
			}

			#endregion

			#region TimeSeries

			// Only NewID and Update reverse _list: Shift subtracts the delta and Add removes the
			// point at that timestamp. CalculateMeasurementValues then runs once.
			switch (_mode)
			{
				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewID:
				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.Update:

					if (_measurement.TimeSeries.ContainsKey(_sensor.SensorID))
					{
						var timeseries = _measurement.TimeSeries[_sensor.SensorID];

						foreach (var measurementvalue in _list)
						{
							switch (measurementvalue.Item1)
							{
								case UndoRedoModes.Shift:

									if (timeseries.BaseMeasurementValues.ContainsKey(measurementvalue.Item2.TimeStamp))
									{
										if (!double.IsNaN(measurementvalue.Item2.Value))
										{
											timeseries.BaseMeasurementValues[measurementvalue.Item2.TimeStamp].Value -= measurementvalue.Item2.Value;
										}

										if (!double.IsNaN(measurementvalue.Item2.Temperature))
										{
											timeseries.BaseMeasurementValues[measurementvalue.Item2.TimeStamp].Temperature -= measurementvalue.Item2.Temperature;
										}
									}
									break;

								case UndoRedoModes.Add:

									if (timeseries.BaseMeasurementValues.ContainsKey(measurementvalue.Item2.TimeStamp))
									{
										timeseries.BaseMeasurementValues.Remove(measurementvalue.Item2.TimeStamp);
									}
									break;
							}
						}

						timeseries.CalculateMeasurementValues();
					}
					break;
			}

			#endregion

			#region Plot

			// NewMeasurement gets a full recalculation and plot refresh. NewSensor and NewID
			// recompute this sensor's discharge and redraw its series, which again requires
			// MeasurementPlotModel to exist.
			switch (_mode)
			{
				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewMeasurement:

					_measurement.UpdateCalculation();
					_measurement.UpdateValues();
					_measurement.UpdatePlots();
					_measurement.RaiseAllPropertiesChanged();
					break;
  
				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewSensor:
				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.NewID:

					_measurement.CalculateDischarge(_sensor.SensorID, false, true);
					_measurement.RaiseAllPropertiesChanged();
					_measurement.MeasurementPlotModel.UpdateLineSeries(_sensor.SensorID);
					_measurement.MeasurementPlotModel.UpdateArea(_sensor.SensorID);
					_measurement.UpdatePlot(true);
					break;

				case Commander.Core.Base.Helpers.UndoRedo.UndoRedoModes.Update:

					// Mirrors Execute's Update path: only this sensor's discharge and series are
					// refreshed, and the plot is invalidated without a data update.
					_measurement.CalculateDischarge(_sensor.SensorID, false, true);
					_measurement.MeasurementPlotModel.UpdateLineSeries(_sensor.SensorID);
					_measurement.MeasurementPlotModel.UpdateArea(_sensor.SensorID);
					_measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);
					break;
			}

			#endregion
			
			// Notifies SensorMeasurementIDs bindings after an id removal; when the sensor's series
			// was removed above, the check skips the notification.
			if (_measurement.TimeSeries.ContainsKey(_sensor.SensorID))
			{
				_measurement.TimeSeries[_sensor.SensorID].RaisePropertyChanged(() => _measurement.TimeSeries[_sensor.SensorID].SensorMeasurementIDs);
			}
		}

		#endregion
	}
}

/*
 * Holds one sensor's measurement values keyed by timestamp and derives corrected, shifted and
 * padded copies of them. Sensor events feed AddValue, which applies temperature correction as
 * values arrive and merges readings that share a timestamp. A header event clears the base series
 * and records the measurement's start time. CalculateMeasurementValues rebuilds the calculated
 * series from the base series. CalculateBackgroundMeasurementValues copies another series'
 * calculated values with a value offset, and BackgroundMeasurementValuesList pads that background
 * to a requested time range. The reference temperature and coefficient are shared state, set on
 * the first temperature reading and read by every correction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.TQ.Events;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.Corrections;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Logging;
#pragma warning disable CS1591

namespace Commander.Core.Database.Models.Items.TQ
{
	/// <summary>
	/// Property setters that change a value set Modified and raise change notifications. CopyFrom
	/// writes most fields directly, so copying raises fewer notifications.
	/// </summary>
	public class TQTimeSeriesObject : MvxNotifyPropertyChanged
	{
		public string Version
		{
			get { return _version; }
			set { _version = value; }
		}

		public string _version = ValueHelper.VersionStringToString("2.2.0");
		private Guid _id;
		public Guid ID
		{
			get { return _id; }
			set
			{
				_id = value;
				RaisePropertyChanged(() => ID);
			}
		}

		private string _sensorid;
		public string SensorID
		{
			get { return _sensorid; }
			set
			{
				if (_sensorid != value)
				{
					_sensorid = value;
					Modified = true;
					RaisePropertyChanged(() => SensorID);
				}
			}
		}

		private TQAmplifierTypes _amplifiertype = TQAmplifierTypes.TQAmpClassic;
		public TQAmplifierTypes AmplifierType
		{
			get { return _amplifiertype; }
			set
			{
				if (_amplifiertype != value)
				{
					_amplifiertype = value;
					Modified = true;
					RaisePropertyChanged(() => AmplifierType);
				}
			}
		}

		public TQMeasurementModes TQMeasurementMode { get; set; }

		public TQFluorescenceModes FluorescenceMode { get; set; }

		public bool HasTemperature { get; set; }

		/// <summary>
		/// Maps each measurement ID from a header event to its start time. A repeated ID overwrites
		/// the stored start time.
		/// </summary>
		private readonly Dictionary<uint, System.DateTime> _sensormeasurementids = new Dictionary<uint, System.DateTime>();
		public Dictionary<uint, System.DateTime> SensorMeasurementIDs
		{
			get { return _sensormeasurementids; }
		}


		private bool _isactive = true;
		public bool IsActive
		{
			get { return _isactive; }
			set
			{
				if (_isactive != value)
				{
					_isactive = value;
					Modified = true;
					RaisePropertyChanged(() => IsActive);
				}
			}
		}


		/// <summary>
		/// Both stay NaN until a series with temperature receives its first non-NaN temperature.
		/// Until then, no correction is reported active by CheckTemperatureCorrection.
		/// </summary>
		private double _temperaturecorrectioncoefficient = double.NaN;
		private double _temperaturecorrectiontemperature = double.NaN;
		private readonly bool _temperaturecorrectiononlyincalculation = true;

		/// <summary>
		/// Combines the measurement mode, whether temperature readings exist and the global
		/// configuration flag. The result can change when HasTemperature flips during AddValue.
		/// </summary>
		public bool TemperatureCorrectionActiv
		{
			get
			{
				return TQCorrectionsHelpers.TemperatureCorrectionActiv(
					TQMeasurementMode,
					HasTemperature,
					ConfigObject.Instance.MeasurementFluorescenceTemperatureCorrection);
			}
		}

		public bool TemperatureCorrectionOnlyInCalculation => _temperaturecorrectiononlyincalculation;


		private TQMeasurementCurveTypes _measurementcurvetype = TQMeasurementCurveTypes.Values;

		/// <summary>
		/// Gives false whenever the tracer background module is switched off in the session,
		/// whatever the curve type.
		/// </summary>
		public bool IsBackground
		{
			get
			{
				if (!ConfigSession.Instance.ModuleTracerBackground)
				{
					return false;
				}

				if (_measurementcurvetype == TQMeasurementCurveTypes.Background)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Also notifies IsBackground, because that property is derived from this value.
		/// </summary>
		public TQMeasurementCurveTypes MeasurementCurveType
		{
			get { return _measurementcurvetype; }
			set
			{
				if (_measurementcurvetype != value)
				{
					_measurementcurvetype = value;
					Modified = true;
					RaisePropertyChanged(() => MeasurementCurveType);
					RaisePropertyChanged(() => IsBackground);
				}
			}
		}

		TimeSpan _backgroundoffsettime = TimeSpan.Zero;
		public TimeSpan BackgroundOffsetTime
		{
			get { return _backgroundoffsettime; }
			set
			{
				if (_backgroundoffsettime != value)
				{
					_backgroundoffsettime = value;
					Modified = true;
					RaisePropertyChanged(() => BackgroundOffsetTime);
				}
			}
		}

		private double _backgroundoffsetvalue = 0;
		public double BackgroundOffsetValue
		{
			get { return _backgroundoffsetvalue; }
			set
			{
				if (_backgroundoffsetvalue != value)
				{
					_backgroundoffsetvalue = value;
					Modified = true;
					RaisePropertyChanged(() => BackgroundOffsetValue);
				}
			}
		}

		/// <summary>
		/// These flags describe the last call to BackgroundMeasurementValuesList. Read them only
		/// after that call.
		/// </summary>
		private bool _backgroundhasstarttime = true;
		public bool BackgroundHasStartTime
		{
			get { return _backgroundhasstarttime; }
		}

		private bool _backgroundhasendtime = true;
		public bool BackgroundHasEndTime
		{
			get { return _backgroundhasendtime; }
		}

		private readonly SortedList<System.DateTime, TQMeasurementValueObject> _basemeasurementvalues = new SortedList<System.DateTime, TQMeasurementValueObject>();
		public SortedList<System.DateTime, TQMeasurementValueObject> BaseMeasurementValues
		{
			get { return _basemeasurementvalues; }
		}

		private SortedList<System.DateTime, TQMeasurementValueObject> _calcmeasurementvalues = new SortedList<System.DateTime, TQMeasurementValueObject>();
		/// <summary>
		/// In Tracer program mode this hands out the base list itself, so callers see and can
		/// change the raw values.
		/// </summary>
		public SortedList<System.DateTime, TQMeasurementValueObject> CalcMeasurementValues
		{
			get
			{
				if (ConfigObject.Instance.ProgramMode == ProgramMode.Tracer)
				{
					return _basemeasurementvalues;
				}
				return _calcmeasurementvalues;
			}
		}

		private readonly SortedList<System.DateTime, TQMeasurementValueObject> _backgroundmeasurementvalues = new SortedList<System.DateTime, TQMeasurementValueObject>();
		public SortedList<System.DateTime, TQMeasurementValueObject> BackgroundMeasurementValues
		{
			get { return _backgroundmeasurementvalues; }
		}

		/// <summary>
		/// Returns a new list, but it holds the same value objects as the sorted list.
		/// </summary>
		public List<TQMeasurementValueObject> CalcMeasurementValuesList()
		{
			return new List<TQMeasurementValueObject>(CalcMeasurementValues.Values);
		}

		/// <summary>
		/// Passing MinValue as the start time skips all padding and resets both flags to true.
		/// </summary>
		public List<TQMeasurementValueObject> BackgroundMeasurementValuesList()
		{
			return BackgroundMeasurementValuesList(System.DateTime.MinValue, System.DateTime.MinValue);
		}

		/// <summary>
		/// Pads the background curve so it spans the calculation range. For example, with
		/// background 10:00 to 10:30 and calculation 09:50 to 10:40, a point at 09:50 is put at the
		/// front and one at 10:40 at the end. Both flags become false.
		/// </summary>
		public List<TQMeasurementValueObject> BackgroundMeasurementValuesList(System.DateTime calculationstarttime, System.DateTime calculationendtime)
		{
			// The flags are reset on every call, so they reflect only this call's range.
			_backgroundhasstarttime = true;
			_backgroundhasendtime = true;

			List<TQMeasurementValueObject> result = new List<TQMeasurementValueObject>(BackgroundMeasurementValues.Values);

			// Nothing is padded when the background is empty or no start time was given.
			if ((BackgroundMeasurementValues.Count > 0) && (!calculationstarttime.Equals(DateTime.MinValue)))
			{
				// The end point is inserted at the front first. A start point inserted afterwards
				// lands ahead of it, which keeps the list in time order.
				if (calculationendtime < BackgroundMeasurementValues.First().Key)
				{
					TQMeasurementValueObject mvo = new TQMeasurementValueObject();
					// A padding point takes the calculated value at that exact time if one exists.
					// Otherwise it copies the nearest background edge point and moves it to the
					// requested time.
					if (CalcMeasurementValues.ContainsKey(calculationendtime))
					{
						mvo.CopyFrom(CalcMeasurementValues[calculationendtime]);
					}
					else
					{
						mvo.CopyFrom(BackgroundMeasurementValues.First().Value);
						mvo.TimeStamp = calculationendtime;
					}
					result.Insert(0, mvo);
					_backgroundhasendtime = false;
				}

				if (calculationstarttime < BackgroundMeasurementValues.First().Key)
				{
					TQMeasurementValueObject mvo = new TQMeasurementValueObject();
					if (CalcMeasurementValues.ContainsKey(calculationstarttime))
					{
						mvo.CopyFrom(CalcMeasurementValues[calculationstarttime]);
					}
					else
					{
						mvo.CopyFrom(BackgroundMeasurementValues.First().Value);
						mvo.TimeStamp = calculationstarttime;
					}
					result.Insert(0, mvo);
					_backgroundhasstarttime = false;
				}

				// At the back the start point is added before the end point, again keeping time
				// order.
				if (calculationstarttime > BackgroundMeasurementValues.Last().Key)
				{
					TQMeasurementValueObject mvo = new TQMeasurementValueObject();
					if (CalcMeasurementValues.ContainsKey(calculationstarttime))
					{
						mvo.CopyFrom(CalcMeasurementValues[calculationstarttime]);
					}
					else
					{
						mvo.CopyFrom(BackgroundMeasurementValues.Last().Value);
						mvo.TimeStamp = calculationstarttime;
					}
					result.Add(mvo);
					_backgroundhasstarttime = false;
				}

				if (calculationendtime > BackgroundMeasurementValues.Last().Key)
				{
					TQMeasurementValueObject mvo = new TQMeasurementValueObject();
					if (CalcMeasurementValues.ContainsKey(calculationendtime))
					{
						mvo.CopyFrom(CalcMeasurementValues[calculationendtime]);
					}
					else
					{
						mvo.CopyFrom(BackgroundMeasurementValues.Last().Value);
						mvo.TimeStamp = calculationendtime;
					}
					result.Add(mvo);
					_backgroundhasendtime = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Raised for each NaN that FillStretch passes over and lowered for each one it fills.
		/// CopyFrom overwrites it with the source's count.
		/// </summary>
		private int _gapcount = 0;
		public int GapCount
		{
			get { return _gapcount; }
		}

		private bool _modified = false;
		public bool Modified
		{
			get { return _modified; }
			set {
				if (_modified != value)
				{
					_modified = value;
					RaisePropertyChanged(() => Modified);
				}
			}
		}

		public TQTimeSeriesObject()
		{

		}

		/// <summary>
		/// Each sensor reading becomes a new value object and goes through the same path as any
		/// other added value.
		/// </summary>
		public void OnNewSensorValues(object sender, NewTQSensorValuesEventArgs e)
		{
			TQMeasurementValueObject value = new TQMeasurementValueObject(e.ValuesType, e.TimeStamp, e.Value, e.Temperature);

			AddValue(value);
		}

		/// <summary>
		/// A new measurement header discards all base values collected so far.
		/// </summary>
		public void OnNewHeaderValues(object sender, NewTQSensorHeaderEventArgs e)
		{
			if (_basemeasurementvalues.Count > 0)
			{
				_basemeasurementvalues.Clear();
			}

			if (!_sensormeasurementids.ContainsKey(e.MeasurementID))
			{
				_sensormeasurementids.Add(e.MeasurementID, e.StartTime);
			}
			else
			{
				_sensormeasurementids[e.MeasurementID] = e.StartTime;
			}
		}

		/// <summary>
		/// Only for the classic amplifier. It acts when the newest value is valid and the one
		/// before it is NaN, and fills that gap by linear interpolation. The list holds references,
		/// so the stored values change in place.
		/// </summary>
		public void FillStretch()
		{
			if (AmplifierType == TQAmplifierTypes.TQAmpClassic)
			{
				List<TQMeasurementValueObject> valuelist = new List<TQMeasurementValueObject>(_basemeasurementvalues.Values);

				if (valuelist.Count > 1)
				{
					if (!valuelist.Last().Value.Equals(double.NaN))
					{
						if (valuelist[valuelist.Count - 2].Value.Equals(double.NaN))
						{
							double gap = 0;
							// Walks back from the second-to-last value, counting NaNs until it
							// reaches a valid value.
							for (int i = valuelist.Count - 2; i >= 0; i--)
							{
								if (valuelist[i].Value.Equals(double.NaN))
								{
									gap++;
									_gapcount++;
								}
								else
								{
									// The break after five NaNs means only runs of one to four
									// NaNs reach this point. Gaps are filled only when the valid
									// points are more than one second apart.
									if (gap <= 5)
									{
										TimeSpan deltatime = valuelist.Last().TimeStamp.Subtract(valuelist[i].TimeStamp);
										if (deltatime.TotalSeconds > 1)
										{
											Logger.ClassedTrace("Commander.Core.Database.TQTimeSeriesObject", "Fill Strech " + valuelist[i].TimeStamp.ToString() + "-" + valuelist.Last().TimeStamp.ToString());

											// Slope per second between the two valid points. For
											// example, value 2 at 10 s and value 8 at 13 s gives 2
											// per second, so the NaNs at 11 s and 12 s become 4
											// and 6.
											double deltavalue = (valuelist.Last().Value - valuelist[i].Value) / deltatime.TotalSeconds;
											for (int j = 1; j <= gap; j++)
											{
												if (valuelist[i + j].Value.Equals(double.NaN))
												{
													_gapcount--;
												}
												deltatime = valuelist[i + j].TimeStamp.Subtract(valuelist[i].TimeStamp);
												valuelist[i + j].Value = (deltavalue * deltatime.TotalSeconds) + valuelist[i].Value;
											}
										}
									}
									break;
								}
								// Stops the search after the fifth NaN. That run stays unfilled
								// and remains counted in GapCount.
								if (gap > 4)
								{
									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Values of any other ValuesType are ignored.
		/// </summary>
		public void AddValue(TQMeasurementValueObject value)
		{
			if (value.ValuesType == TQValuesTypes.Measurement)
			{
				// Classic amplifiers never switch on HasTemperature here, so their series are not
				// temperature corrected by this path.
				if (!HasTemperature && !double.IsNaN(value.Temperature) && AmplifierType != TQAmplifierTypes.TQAmpClassic)
				{
					HasTemperature = true;
				}

				// The first valid temperature becomes the reference for all later corrections, and
				// the coefficient is looked up once at that moment.
				if (HasTemperature && double.IsNaN(_temperaturecorrectiontemperature) && !double.IsNaN(value.Temperature))
				{
					_temperaturecorrectiontemperature = value.Temperature;
					CheckTemperatureCorrection(out _temperaturecorrectioncoefficient);
				}

				// When correction is only for calculation, the raw Value is kept and the corrected
				// figure goes into CalculationValue.
				if (TemperatureCorrectionActiv)
				{
					if (TemperatureCorrectionOnlyInCalculation)
					{
						value.CalculationValue = ApplyTemperatureCorrection(value);
					}
					else
					{
						value.Value = ApplyTemperatureCorrection(value);
					}
				}

				// For a timestamp already present, the stored object is updated instead of
				// replaced. NaN never overwrites a stored value or temperature.
				if (!_basemeasurementvalues.ContainsKey(value.TimeStamp))
				{
					_basemeasurementvalues.Add(value.TimeStamp, value);
				}
				else
				{
					if (!double.IsNaN(value.Value) && (_basemeasurementvalues[value.TimeStamp].Value != value.Value))
					{
						_basemeasurementvalues[value.TimeStamp].Value = value.Value;
					}

					if (!double.IsNaN(value.Temperature) && (_basemeasurementvalues[value.TimeStamp].Temperature != value.Temperature))
					{
						_basemeasurementvalues[value.TimeStamp].Temperature = value.Temperature;
					}
				}
			}
		}

		/// <summary>
		/// HasTemperature is copied before the values are re-added. That way AddValue sets the
		/// reference temperature from the first copied reading and corrects each value against this
		/// object's own reference. A null reference leaves the object unchanged.
		/// </summary>
		public void CopyFrom(TQTimeSeriesObject reference)
		{
			if (reference != null)
			{
				_id = reference.ID;
				_version = reference.Version;
				_sensorid = reference.SensorID;
				_amplifiertype = reference.AmplifierType;
				TQMeasurementMode = reference.TQMeasurementMode;
				FluorescenceMode = reference.FluorescenceMode;
				HasTemperature = reference.HasTemperature;
				// Dictionary.Add is safe here because the keys come from another dictionary and so
				// are unique.
				_sensormeasurementids.Clear();
				foreach (var kvp in reference.SensorMeasurementIDs)
				{
					_sensormeasurementids.Add(kvp.Key, kvp.Value);
				}
				_isactive = reference.IsActive;
				MeasurementCurveType = reference.MeasurementCurveType;
				BackgroundOffsetTime = reference.BackgroundOffsetTime;
				BackgroundOffsetValue = reference.BackgroundOffsetValue;
				_basemeasurementvalues.Clear();
				foreach (var value in reference.BaseMeasurementValues)
				{
					// Each value is copied into a new object, so later changes to one series do
					// not affect the other.
					TQMeasurementValueObject mvo = new TQMeasurementValueObject();
					mvo.CopyFrom(value.Value);
					AddValue(mvo);
				}
				// Assigned after the values are added, so the source's gap count wins over
				// anything the copy would compute.
				_gapcount = reference.GapCount;
				CalculateMeasurementValues();
				// Clears the flag that the setters called above may have set, so a fresh copy
				// counts as unmodified.
				Modified = false;
			}
		}

		/// <summary>
		/// Refreshes the coefficient field through the out parameter on every call. If neither
		/// temperature correction nor background shift applies, the calculated list becomes a copy
		/// of the base list that shares its value objects.
		/// </summary>
		public void CalculateMeasurementValues()
		{
			bool tempcorrectionactiv = CheckTemperatureCorrection(out _temperaturecorrectioncoefficient);
			bool tempcorrectiononlyincalc = false;

			bool backgroundshiftactiv = CheckBackgroundShift();

			if (tempcorrectionactiv | backgroundshiftactiv)
			{
				// The calculated list is rebuilt from scratch on each call.
				_calcmeasurementvalues.Clear();

				int tempgaptemperaturestartindex = Int32.MinValue;
				TQMeasurementValueObject lastvalidtemperaturevalue = null;
				for (int i = 0; i < _basemeasurementvalues.Count; i++)
				{
					// Works on a copy of each base value, so the base series keeps its raw data.
					TQMeasurementValueObject calcvalue = new TQMeasurementValueObject();
					calcvalue.CopyFrom(_basemeasurementvalues.Values[i]);
					if (tempcorrectionactiv)
					{
						if (!tempcorrectiononlyincalc)
						{
							if (TemperatureCorrectionOnlyInCalculation)
							{
								calcvalue.CalculationValue = ApplyTemperatureCorrection(calcvalue);
							}
							else
							{
								calcvalue.Value = ApplyTemperatureCorrection(calcvalue);
							}
						}
						else
						{
							if (calcvalue.Temperature.Equals(double.NaN))
							{
								if (tempgaptemperaturestartindex < 0)
								{
									tempgaptemperaturestartindex = i;
								}
								if ((!(lastvalidtemperaturevalue is null)) && (!double.IsNaN(calcvalue.Value)))
								{
									TQMeasurementValueObject referencetemperaturevalue = new TQMeasurementValueObject()
									{
										Value = calcvalue.Value,
										Temperature = lastvalidtemperaturevalue.Temperature,
									};
									if (TemperatureCorrectionOnlyInCalculation)
									{
										calcvalue.CalculationValue = ApplyTemperatureCorrection(referencetemperaturevalue);
									}
									else
									{
										calcvalue.Value = ApplyTemperatureCorrection(referencetemperaturevalue);
									}
								}
							}
							else
							{
								if (tempgaptemperaturestartindex > 0)
								{
									if (!(lastvalidtemperaturevalue is null))
									{
										double gapduration = calcvalue.TimeStamp.Subtract(lastvalidtemperaturevalue.TimeStamp).TotalSeconds;
										double gaptemperaturedifference = calcvalue.Temperature - lastvalidtemperaturevalue.Temperature;
										for (int j = tempgaptemperaturestartindex; j < i; j++)
										{
											if (!double.IsNaN(_calcmeasurementvalues.Values[j].Value))
											{
												TQMeasurementValueObject referencetemperaturevalue = new TQMeasurementValueObject()
												{
													Value = _calcmeasurementvalues.Values[j].Value,
													Temperature = (lastvalidtemperaturevalue.Temperature + ((_basemeasurementvalues.Values[j].TimeStamp.Subtract(lastvalidtemperaturevalue.TimeStamp).TotalSeconds * gaptemperaturedifference) / gapduration)),
												};
												if (TemperatureCorrectionOnlyInCalculation)
												{
													_calcmeasurementvalues.Values[j].CalculationValue = ApplyTemperatureCorrection(referencetemperaturevalue);
												}
												else
												{
													_calcmeasurementvalues.Values[j].Value = ApplyTemperatureCorrection(referencetemperaturevalue);
												}
											}
										}
									}
									else
									{
										for (int j = tempgaptemperaturestartindex; j < i; j++)
										{
											if (!double.IsNaN(_calcmeasurementvalues.Values[j].Value))
											{
												TQMeasurementValueObject referencetemperaturevalue = new TQMeasurementValueObject()
												{
													Value = _calcmeasurementvalues.Values[j].Value,
													Temperature = calcvalue.Temperature,
												};
												if (TemperatureCorrectionOnlyInCalculation)
												{
													_calcmeasurementvalues.Values[j].CalculationValue = ApplyTemperatureCorrection(referencetemperaturevalue);
												}
												else
												{
													_calcmeasurementvalues.Values[j].Value = ApplyTemperatureCorrection(referencetemperaturevalue);
												}
											}
										}
									}
									tempgaptemperaturestartindex = Int32.MinValue;
								}

								if (TemperatureCorrectionOnlyInCalculation)
								{
									calcvalue.CalculationValue = ApplyTemperatureCorrection(calcvalue);
								}
								else
								{
									calcvalue.Value = ApplyTemperatureCorrection(calcvalue);
								}
								lastvalidtemperaturevalue = _basemeasurementvalues.Values[i];
							}
						}
					}

					// Shifts the timestamp by BackgroundOffsetTime. Every key moves by the same
					// amount, so the keys stay unique and in the same order for the Add below.
					if (backgroundshiftactiv)
					{
						calcvalue.TimeStamp = ApplyBackgroundShift(calcvalue);
					}
					_calcmeasurementvalues.Add(calcvalue.TimeStamp, calcvalue);
				}
			}
			else
			{
				_calcmeasurementvalues = new SortedList<DateTime, TQMeasurementValueObject>(_basemeasurementvalues);
			}
		}

		/// <summary>
		/// Uses whatever the other series' CalcMeasurementValues hold at call time. Calculate that
		/// series first if its values may be out of date. A null argument keeps the current
		/// background values.
		/// </summary>
		public void CalculateBackgroundMeasurementValues(TQTimeSeriesObject backgroundtimeseries)
		{
			if (backgroundtimeseries != null)
			{
				_backgroundmeasurementvalues.Clear();

				foreach (var value in backgroundtimeseries.CalcMeasurementValues)
				{
					TQMeasurementValueObject calcvalue = new TQMeasurementValueObject();
					calcvalue.CopyFrom(value.Value);
					// Adds the offset to the raw Value only. CalculationValue is copied unchanged.
					calcvalue.Value = calcvalue.Value + BackgroundOffsetValue;
					_backgroundmeasurementvalues.Add(calcvalue.TimeStamp, calcvalue);
				}
			}
		}

		/// <summary>
		/// Returns true only when correction is active, a reference temperature exists and the
		/// fluorescence mode has a non-NaN coefficient. In every other case the out value is NaN.
		/// </summary>
		private bool CheckTemperatureCorrection(out double tempcoefficient)
		{
			tempcoefficient = double.NaN;
			if (TemperatureCorrectionActiv && (!double.IsNaN(_temperaturecorrectiontemperature)))
			{
				tempcoefficient = TQCorrectionsHelpers.FluorescenceTemperatureCoefficient(FluorescenceMode);
				if (!double.IsNaN(tempcoefficient))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A shift applies only with the background module on, the curve marked as background and a
		/// nonzero time offset.
		/// </summary>
		private bool CheckBackgroundShift()
		{
			if (ConfigSession.Instance.ModuleTracerBackground && MeasurementCurveType == TQMeasurementCurveTypes.Background)
			{
				if (BackgroundOffsetTime.Equals(TimeSpan.Zero))
				{
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Uses the shared reference temperature and coefficient. Both are NaN until the first
		/// temperature reading arrives.
		/// </summary>
		public double ApplyTemperatureCorrection(TQMeasurementValueObject value)
		{
			return TQCorrectionsHelpers.TemperatureCorrection(value.Value, value.Temperature, _temperaturecorrectiontemperature, _temperaturecorrectioncoefficient);
		}

		/// <summary>
		/// Moves the timestamp by BackgroundOffsetTime. A negative offset shifts the point earlier.
		/// </summary>
		private DateTime ApplyBackgroundShift(TQMeasurementValueObject value)
		{
			return value.TimeStamp.Add(BackgroundOffsetTime);
		}
	}
}

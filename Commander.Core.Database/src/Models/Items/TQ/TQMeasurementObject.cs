/*
 * Holds one tracer discharge measurement and drives how it is evaluated. Time series and
 * per-sensor results sit in dictionaries keyed by sensor ID, while sensors, calibrations and the
 * current selection live in the measurement setup and are reached through it. Changes to sensor
 * activation, calibration or calculation settings recompute each discharge, then the mean and
 * deviations, then the tracer requirement averages, and finally redraw the plots. A separate path
 * computes thirteen uncertainty components and combines them into one expanded value with an
 * assessment class. Loading, saving and exports go through XML helpers, file dialogs and alerts,
 * and a change flag gathered from child objects tracks unsaved edits.
 */
using Melvato.Core.Common.Helpers.Lists;
using Commander.Core.Database.Helper.TQ;
using Commander.Core.Database.Models.Items.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.Events;
using Commander.Core.Database.Helper.TQ.Communication;
using Commander.Core.Database.Helper.TQ.Convert;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Database.Helper.TQ.Measurement;
using Commander.Core.Database.Models.Plots.TQ;
using Commander.Core.Lng;
using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Helper.TQ.Measurement.Fendeza;
using Commander.Core.Database.Helper.TQ.Measurement.Constants;
using Commander.Core.Database.Helper.TQ.Measurement.Xml;
using Commander.Core.Database.Helper.TQ.Uncertainty;
using Commander.Core.Base.Services;
using MvvmCross;
using Melvato.Core.Common.Converters;
using Melvato.Core.Common.Helpers.Evaluation;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Services;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Models;
using Commander.Core.Base.Converters;
using MvvmCross.Navigation;

namespace Commander.Core.Database.Models.Items.TQ
{
    public class TQMeasurementObject : DatabaseBaseObject
    {
        /// <summary>
        /// Version string exposed through Version and taken over from the source by CopyFrom; new
        /// objects start with this default.
        /// </summary>
        public string _version = "2.1.1";
        private Guid _id;

        private DateTime _creationtime;
        private bool _copy;
        private TQMeasurementSetupObject _measurementsetup;
        /// <summary>
        /// Time series keyed by sensor ID. The same keys index MeasurementResultList and the
        /// setup's BaseValueList and ConstantRateList, and AddSensor fills all four together, so
        /// lookups across them rely on matching keys.
        /// </summary>
        private Dictionary<string, TQTimeSeriesObject> _timeseries = new Dictionary<string, TQTimeSeriesObject>();
        /// <summary>
        /// Per-sensor results keyed by sensor ID, built by AddSensor or CopyFrom. Each result is
        /// bound to that sensor's base value and constant rate objects from this measurement's
        /// setup.
        /// </summary>
        private Dictionary<string, TQMeasurementResultObject> _measurementresultlist = new Dictionary<string, TQMeasurementResultObject>();
        /// <summary>
        /// Result of the first time series flagged as background, found by SensorActivation and
        /// CopyFrom; null when no background series exists or it has no result.
        /// </summary>
        private TQMeasurementResultObject _backgroundmeasurementresult;
        private TQUncertaintyAssessmentClasses _uncertaintyassessment;
        private EvaluationColors _uncertaintyassessmentcolor;

        /// <summary>
        /// NaN means the value has not been computed yet. UpdateUncertaintyResultList fills it from
        /// the component fields below, and a NaN in any component carries through to this value.
        /// </summary>
        private double _uncertaintyresult = double.NaN;
        /// <summary>
        /// Component values ranked from largest to smallest; null until UpdateUncertaintyResultList
        /// first runs.
        /// </summary>
        private Dictionary<TQUncertaintyTypes, double> _uncertaintylist;
        private double _uncertaintyresultmass = double.NaN;
        private double _uncertaintyresulttime = double.NaN;
        private double _uncertaintyresulttemperature = double.NaN;
        private double _uncertaintyresultcalibrationfactor = double.NaN;
        private double _uncertaintyresultcalibrationrange = double.NaN;
        private double _uncertaintyresultmixing = double.NaN;
        private double _uncertaintyresulttracerloss = double.NaN;
        private double _uncertaintyresultflowsteadiness = double.NaN;
        private double _uncertaintyresultresidualerrors = double.NaN;
        private double _uncertaintyresultsignaltonoise = double.NaN;
        private double _uncertaintyresultbase = double.NaN;
        private double _uncertaintyresultsampling = double.NaN;
        private double _uncertaintyresultlimits = double.NaN;
        /// <summary>
        /// Undo history for this measurement; CopyFrom empties it at the very end, so a freshly
        /// copied measurement has no steps to undo.
        /// </summary>
        private readonly UndoRedoObject _undoredo = new UndoRedoObject();

        /// <summary>
        /// Bounds of the calculation window. Their setters also move the start or end point of
        /// every base value line in the setup.
        /// </summary>
        private DateTime _calculationstarttimestamp = TQMeasurementConstants.CALCULATIONSTARTTIMESTAMP;
        private DateTime _calculationendtimestamp = TQMeasurementConstants.CALCULATIONENDTIMESTAMP;
        private double _dischargemean;

        /// <summary>
        /// Tracer requirement averages; they stay NaN until CalculateTracerRequirementCalculation
        /// finds at least one usable result.
        /// </summary>
        private double _tracerrequirementcalculationmaximumdelta = double.NaN;
        private double _tracerrequirementcalculationpeak = double.NaN;
        private double _tracerrequirementcalculationincreaserate = double.NaN;
        private double _tracerrequirementcalculationbasevalue = double.NaN;

        private bool _hasbackground;
        private bool _backgroundhasstarttime;
        private bool _backgroundhasendtime;

        /// <summary>
        /// Only this object's own flag. The Modified getter also reports changes in the setup and
        /// in any time series.
        /// </summary>
        private bool _modified;

        /// <summary>
        /// Shared by all uncertainty component setters to round each value through its percent text
        /// form.
        /// </summary>
        private readonly PercentValueConverter percentconverter = new PercentValueConverter();

        /// <summary>
        /// Last file name used for an XML or CSV export. Both kinds share it, and a successful
        /// export of either kind overwrites it.
        /// </summary>
        private string _outputfilename;
        /// <summary>
        /// Last PDF report file name. It is generated on the first report and replaced after each
        /// successful one.
        /// </summary>
        private string _reportfilename;

        private readonly LanguageMng LngMng = LanguageMng.Instance;

        public Guid ID
        {
            get => _id;
            set
            {
                _id = value;
                RaisePropertyChanged(() => ID);
            }
        }

        public string Version
        {
            get => _version;
            set => _version = value;
        }

        public DateTime CreationTime
        {
            get => _creationtime;
            set
            {
                _creationtime = value;
                RaisePropertyChanged(() => CreationTime);
            }
        }

        public bool Copy
        {
            get => _copy;
            set
            {
                _copy = value;
                RaisePropertyChanged(() => Copy);
            }
        }

        /// <summary>
        /// The getter creates the setup on first read, so callers never get null from it.
        /// </summary>
        public TQMeasurementSetupObject MeasurementSetup
        {
            get
            {
                if (_measurementsetup == null)
                {
                    _measurementsetup = new TQMeasurementSetupObject();
                }

                return _measurementsetup;
            }
            set
            {
                _measurementsetup = value;
                // The new setup's sensors are added only to a measurement with no time series yet.
                // AddSensor uses Dictionary.Add, which throws on an existing key, so this guard
                // also keeps a repeated assignment from adding the same sensors twice. A
                // measurement that already has time series keeps them unchanged.
                if (_timeseries.Count == 0)
                {
                    foreach (TQSensorObject p in _measurementsetup.Sensors)
                    {
                        AddSensor(p);
                    }
                }

                Modified = true;
                RaisePropertyChanged(() => MeasurementSetup);
            }
        }

        public Dictionary<string, TQTimeSeriesObject> TimeSeries
        {
            get => _timeseries;
            set
            {
                _timeseries = value;
                Modified = true;
                RaisePropertyChanged(() => TimeSeries);
            }
        }

        /// <summary>
        /// Maps the selected sensor to its time series by sensor ID; null when nothing is selected
        /// or the sensor has no time series.
        /// </summary>
        public TQTimeSeriesObject SelectedTimeSeries
        {
            get
            {
                if (SelectedSensor != null
                    && TimeSeries.ContainsKey(SelectedSensor.SensorID))
                {
                    return TimeSeries[SelectedSensor.SensorID];
                }

                return null;
            }
        }

        /// <summary>
        /// True as soon as one time series reports temperature; false for an empty dictionary.
        /// </summary>
        public bool HasTemperature
        {
            get
            {
                foreach (KeyValuePair<string, TQTimeSeriesObject> p in TimeSeries)
                {
                    if (p.Value.HasTemperature)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public Dictionary<string, TQMeasurementResultObject> MeasurementResultList
        {
            get => _measurementresultlist;
            // Replacing the dictionary also raises the two derived collections, because both are
            // rebuilt from it on every read.
            set
            {
                _measurementresultlist = value;
                Modified = true;

                RaisePropertyChanged(() => MeasurementResultList);
                RaisePropertyChanged(() => MeasurementResults);
                RaisePropertyChanged(() => ActiveMeasurementResults);
            }
        }

        /// <summary>
        /// Each read builds a new collection from the dictionary values. Bound views therefore see
        /// later additions only after a notification for this property is raised.
        /// </summary>
        public ObservableCollection<TQMeasurementResultObject> MeasurementResults => new ObservableCollection<TQMeasurementResultObject>(_measurementresultlist.Values);

        /// <summary>
        /// Same snapshot, filtered by FilterActiveMethod down to active, non-background results.
        /// </summary>
        public ObservableCollection<TQMeasurementResultObject> ActiveMeasurementResults => GetActiveMeasurementResults(MeasurementResults);

        public TQMeasurementResultObject SelectedMeasurementResult
        {
            get
            {
                if (SelectedSensor != null
                    && MeasurementResultList.ContainsKey(SelectedSensor.SensorID))
                {
                    return MeasurementResultList[SelectedSensor.SensorID];
                }

                return null;
            }
            // The selection is stored as the result's sensor in the calibration setup. It is then
            // pushed to the measurement plot and broadcast to mediator colleagues under the sensor
            // ID, and an empty ID clears the selection in both.
            set
            {
                if (value != null)
                {
                    SelectedSensor = value.Sensor;
                    MeasurementPlotModel?.SelectSensor(SelectedSensor.SensorID);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_SELECT_SENSOR, SelectedSensor.SensorID);
                }
                else
                {
                    SelectedSensor = null;
                    MeasurementPlotModel?.SelectSensor("");
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_SELECT_SENSOR, "");
                }

                // The background flags are recomputed from the new selection. Each background
                // object compares itself with the freshly read selected result or calibration, so
                // it knows whether it is the selected one.
                if (_backgroundmeasurementresult != null)
                {
                    _backgroundmeasurementresult.BackgroundSensorSelected = SelectedMeasurementResult == _backgroundmeasurementresult;
                }

                if (BackgroundSensorCalibration != null)
                {
                    BackgroundSensorCalibration.BackgroundSensorSelected = SelectedSensorCalibration == BackgroundSensorCalibration;
                }

                // Every selection-derived property is raised together, since all of them read the
                // same selected sensor.
                RaisePropertyChanged(() => SelectedMeasurementResult);
                RaisePropertyChanged(() => SelectedSensorCalibration);
                RaisePropertyChanged(() => SelectedSensor);
                RaisePropertyChanged(() => SelectedSensorIndex);
                RaisePropertyChanged(() => SelectedTimeSeries);
            }
        }

        public TQMeasurementResultObject BackgroundMeasurementResult => _backgroundmeasurementresult;

        public ObservableCollection<TQSensorCalibrationObject> SensorCalibrations => MeasurementSetup.CalibrationSetup.SensorCalibrations;

        /// <summary>
        /// The calibration selection lives in the calibration setup. The setter repeats the
        /// background flag update and the same notifications as SelectedMeasurementResult, but does
        /// not inform the plot or the mediator.
        /// </summary>
        public TQSensorCalibrationObject SelectedSensorCalibration
        {
            get => MeasurementSetup.CalibrationSetup.SelectedSensorCalibration;
            set
            {
                MeasurementSetup.CalibrationSetup.SelectedSensorCalibration = value;
                if (_backgroundmeasurementresult != null)
                {
                    _backgroundmeasurementresult.BackgroundSensorSelected = SelectedMeasurementResult == _backgroundmeasurementresult;
                }

                if (BackgroundSensorCalibration != null)
                {
                    BackgroundSensorCalibration.BackgroundSensorSelected = SelectedSensorCalibration == BackgroundSensorCalibration;
                }

                RaisePropertyChanged(() => SelectedMeasurementResult);
                RaisePropertyChanged(() => SelectedSensorCalibration);
                RaisePropertyChanged(() => SelectedSensor);
                RaisePropertyChanged(() => SelectedSensorIndex);
                RaisePropertyChanged(() => SelectedTimeSeries);
            }
        }

        /// <summary>
        /// Found by the background result's sensor ID in the calibration list; null without a
        /// background result or without a calibration for that sensor.
        /// </summary>
        public TQSensorCalibrationObject BackgroundSensorCalibration
        {
            get
            {
                if (_backgroundmeasurementresult != null
                    && MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(_backgroundmeasurementresult.Sensor.SensorID))
                {
                    return MeasurementSetup.CalibrationSetup.SensorCalibrationsList[_backgroundmeasurementresult.Sensor.SensorID];
                }

                return null;
            }
        }

        public ObservableCollection<TQSensorObject> Sensors => MeasurementSetup.CalibrationSetup.Sensors;

        /// <summary>
        /// The single selection shared by results, calibrations and time series. Setting it only
        /// raises notifications; unlike SelectedMeasurementResult, it does not update the plot or
        /// the mediator.
        /// </summary>
        public TQSensorObject SelectedSensor
        {
            get => MeasurementSetup.CalibrationSetup.SelectedSensor;
            set
            {
                MeasurementSetup.CalibrationSetup.SelectedSensor = value;
                RaisePropertyChanged(() => SelectedMeasurementResult);
                RaisePropertyChanged(() => SelectedSensorCalibration);
                RaisePropertyChanged(() => SelectedSensor);
                RaisePropertyChanged(() => SelectedSensorIndex);
                RaisePropertyChanged(() => SelectedTimeSeries);
            }
        }

        /// <summary>
        /// Position of the selected sensor in Sensors, found by a linear search with ==. Returns -1
        /// when nothing is selected or the sensor is not in the list.
        /// </summary>
        public int SelectedSensorIndex
        {
            get
            {
                if (SelectedSensor != null)
                {
                    for (int p = 0; p < Sensors.Count; p++)
                    {
                        if (Sensors[p] == SelectedSensor)
                        {
                            return p;
                        }
                    }
                }

                return -1;
            }
        }

        public double UncertaintyResult
        {
            get => _uncertaintyresult;
            set
            {
                // A new combined value re-derives the assessment class and colour. Because NaN
                // never equals NaN, assigning NaN always passes this check and refreshes the
                // assessment.
                if (_uncertaintyresult != value)
                {
                    _uncertaintyresult = value;
                    RaisePropertyChanged(() => UncertaintyResult);
                    RaisePropertyChanged(() => UncertaintyDischarge);
                    SetUncertaintyAssessment();
                }
            }
        }

        /// <summary>
        /// Absolute uncertainty of the mean discharge: a mean of 2.5 with an uncertainty result of
        /// 0.08 gives 0.2. NaN if either factor is NaN.
        /// </summary>
        public double UncertaintyDischarge => _dischargemean * _uncertaintyresult;

        public TQUncertaintyAssessmentClasses UncertaintyAssessment => _uncertaintyassessment;

        public EvaluationColors UncertaintyAssessmentColor => _uncertaintyassessmentcolor;

        public Dictionary<TQUncertaintyTypes, double> UncertaintyList => _uncertaintylist;

        public double UncertaintyResultMass
        {
            get => _uncertaintyresultmass;
            set
            {
                // Converting to text and back rounds the value to what the percent text form
                // holds. The field and the change check therefore only see values at that
                // precision, and a recalculation that differs only below it does not set Modified.
                // All the other component setters follow the same pattern.
                string text = (string)percentconverter.Convert(value, null, this, null);
                value = (double)percentconverter.ConvertBack(text, null, this, null);

                if (_uncertaintyresultmass != value)
                {
                    _uncertaintyresultmass = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyResultMass);
                }
            }
        }

        public double UncertaintyResultTime
        {
            get => _uncertaintyresulttime;
            set
            {
                string text = (string)percentconverter.Convert(value, null, this, null);
                value = (double)percentconverter.ConvertBack(text, null, this, null);

                if (_uncertaintyresulttime != value)
                {
                    _uncertaintyresulttime = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyResultTime);
                }
            }
        }

        public double UncertaintyResultTemperature
        {
            get => _uncertaintyresulttemperature;
            set
            {
                string text = (string)percentconverter.Convert(value, null, this, null);
                value = (double)percentconverter.ConvertBack(text, null, this, null);

                if (_uncertaintyresulttemperature != value)
                {
                    _uncertaintyresulttemperature = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyResultTemperature);
                }
            }
        }

        public double UncertaintyResultCalibrationFactor
        {
            get => _uncertaintyresultcalibrationfactor;
            set
            {
                string text = (string)percentconverter.Convert(value, null, this, null);
                value = (double)percentconverter.ConvertBack(text, null, this, null);

                if (_uncertaintyresultcalibrationfactor != value)
                {
                    _uncertaintyresultcalibrationfactor = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyResultCalibrationFactor);
                }
            }
        }

        public double UncertaintyResultCalibrationRange
        {
            get => _uncertaintyresultcalibrationrange;
            set
            {
                string text = (string)percentconverter.Convert(value, null, this, null);
                value = (double)percentconverter.ConvertBack(text, null, this, null);

                if (_uncertaintyresultcalibrationrange != value)
                {
                    _uncertaintyresultcalibrationrange = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyResultCalibrationRange);
                }
            }
        }

        public double UncertaintyResultMixing
        {
            get => _uncertaintyresultmixing;
            set
            {
                string text = (string)percentconverter.Convert(value, null, this, null);
                value = (double)percentconverter.ConvertBack(text, null, this, null);

                if (_uncertaintyresultmixing != value)
                {
                    _uncertaintyresultmixing = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyResultMixing);
                }
            }
        }

        public double UncertaintyResultTracerLoss
        {
            get => _uncertaintyresulttracerloss;
            set
            {
                string text = (string)percentconverter.Convert(value, null, this, null);
                value = (double)percentconverter.ConvertBack(text, null, this, null);

                if (_uncertaintyresulttracerloss != value)
                {
                    _uncertaintyresulttracerloss = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyResultTracerLoss);
                }
            }
        }

        public double UncertaintyResultFlowSteadiness
        {
            get => _uncertaintyresultflowsteadiness;
            set
            {
                string text = (string)percentconverter.Convert(value, null, this, null);
                value = (double)percentconverter.ConvertBack(text, null, this, null);

                if (_uncertaintyresultflowsteadiness != value)
                {
                    _uncertaintyresultflowsteadiness = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyResultFlowSteadiness);
                }
            }
        }

        public double UncertaintyResultResidualErrors
        {
            get => _uncertaintyresultresidualerrors;
            set
            {
                string text = (string)percentconverter.Convert(value, null, this, null);
                value = (double)percentconverter.ConvertBack(text, null, this, null);

                if (_uncertaintyresultresidualerrors != value)
                {
                    _uncertaintyresultresidualerrors = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyResultResidualErrors);
                }
            }
        }

        public double UncertaintyResultSignalToNoise
        {
            get => _uncertaintyresultsignaltonoise;
            set
            {
                string text = (string)percentconverter.Convert(value, null, this, null);
                value = (double)percentconverter.ConvertBack(text, null, this, null);

                if (_uncertaintyresultsignaltonoise != value)
                {
                    _uncertaintyresultsignaltonoise = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyResultSignalToNoise);
                }
            }
        }

        public double UncertaintyResultBase
        {
            get => _uncertaintyresultbase;
            set
            {
                string text = (string)percentconverter.Convert(value, null, this, null);
                value = (double)percentconverter.ConvertBack(text, null, this, null);

                if (_uncertaintyresultbase != value)
                {
                    _uncertaintyresultbase = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyResultBase);
                }
            }
        }

        public double UncertaintyResultSampling
        {
            get => _uncertaintyresultsampling;
            set
            {
                string text = (string)percentconverter.Convert(value, null, this, null);
                value = (double)percentconverter.ConvertBack(text, null, this, null);

                if (_uncertaintyresultsampling != value)
                {
                    _uncertaintyresultsampling = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyResultSampling);
                }
            }
        }

        public double UncertaintyResultLimits
        {
            get => _uncertaintyresultlimits;
            set
            {
                string text = (string)percentconverter.Convert(value, null, this, null);
                value = (double)percentconverter.ConvertBack(text, null, this, null);

                if (_uncertaintyresultlimits != value)
                {
                    _uncertaintyresultlimits = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyResultLimits);
                }
            }
        }

        public TQMeasurementPlotModel MeasurementPlotModel { get; set; }

        public TQUncertaintyPlotModel UncertaintyPlotModel { get; set; }

        /// <summary>
        /// The range can be shown only when the calibration has points and is not being edited.
        /// </summary>
        public bool CalibrationRangeIsVisible
        {
            get
            {
                if (_measurementsetup.CalibrationSetup.HasPoints
                    && !_measurementsetup.CalibrationSetup.IsEdit)
                {
                    return true;
                }

                return false;
            }
        }

        public bool ShowCalibrationRange
        {
            // The flag is stored in the plot model and reads false while no plot model exists. The
            // setter writes through MeasurementPlotModel, so one must be set first.
            get => MeasurementPlotModel != null && MeasurementPlotModel.ShowRange;
            set
            {
                MeasurementPlotModel.ShowRange = value;
                RaisePropertyChanged(() => ShowCalibrationRange);
                RaisePropertyChanged(() => SelectedShowCalibrationRange);
            }
        }

        public Dictionary<bool, string> ShowCalibrationRangeList => ShowHideList.Instance;

        public KeyValuePair<bool, string> SelectedShowCalibrationRange
        {
            get
            {
                // Pairs the current flag with its display text from the shared list, falling back
                // to the first entry when no key matches.
                foreach (KeyValuePair<bool, string> p in ShowCalibrationRangeList)
                {
                    if (p.Key == ShowCalibrationRange)
                    {
                        return p;
                    }
                }
                return ShowCalibrationRangeList.First();
            }
            set => ShowCalibrationRange = value.Key;
        }

        public UndoRedoObject UndoRedo => _undoredo;

        public DateTime CalculationStartTimestamp
        {
            get => _calculationstarttimestamp;
            set
            {
                // Each base value line's start point gets the new time. Its value is re-evaluated
                // with BaseValue at that time only when both end values are numbers and differ, so
                // a flat or incomplete line keeps its value and gets only the new timestamp.
                if (_calculationstarttimestamp != value)
                {
                    _calculationstarttimestamp = value;

                    foreach (KeyValuePair<string, TQBaseValueObject> p in MeasurementSetup.BaseValueList)
                    {
                        if (p.Value.LinePointStart != null
                            && p.Value.LinePointEnd != null
                            && !double.IsNaN(p.Value.LinePointStart.Value)
                            && !double.IsNaN(p.Value.LinePointEnd.Value)
                            && p.Value.LinePointStart.Value != p.Value.LinePointEnd.Value)
                        {
                            p.Value.LinePointStart.Value = p.Value.BaseValue(_calculationstarttimestamp);
                        }

                        p.Value.LinePointStart.TimeStamp = _calculationstarttimestamp;
                    }

                    Modified = true;
                }
            }
        }

        public DateTime CalculationEndTimestamp
        {
            get => _calculationendtimestamp;
            set
            {
                // Mirror of the start setter, applied to the end point of each base value line.
                if (_calculationendtimestamp != value)
                {
                    _calculationendtimestamp = value;

                    foreach (KeyValuePair<string, TQBaseValueObject> p in MeasurementSetup.BaseValueList)
                    {
                        if (p.Value.LinePointStart != null
                            && p.Value.LinePointEnd != null
                            && !double.IsNaN(p.Value.LinePointStart.Value)
                            && !double.IsNaN(p.Value.LinePointEnd.Value)
                            && p.Value.LinePointStart.Value != p.Value.LinePointEnd.Value)
                        {
                            p.Value.LinePointEnd.Value = p.Value.BaseValue(_calculationendtimestamp);
                        }

                        p.Value.LinePointEnd.TimeStamp = _calculationendtimestamp;
                    }

                    Modified = true;
                }
            }
        }

        public double DischargeMean
        {
            get => _dischargemean;
            set
            {
                // Changing the mean also raises UncertaintyDischarge, which is derived from it.
                _dischargemean = value;
                RaisePropertyChanged(() => DischargeMean);
                RaisePropertyChanged(() => UncertaintyDischarge);
            }
        }

        public double TracerRequirementCalculationMaximumDelta
        {
            get => _tracerrequirementcalculationmaximumdelta;
            set
            {
                _tracerrequirementcalculationmaximumdelta = value;

                RaisePropertyChanged(() => TracerRequirementCalculationMaximumDelta);
            }
        }

        public double TracerRequirementCalculationPeak
        {
            get => _tracerrequirementcalculationpeak;
            set
            {
                _tracerrequirementcalculationpeak = value;

                RaisePropertyChanged(() => TracerRequirementCalculationPeak);
            }
        }

        public double TracerRequirementCalculationIncreaseRate
        {
            get => _tracerrequirementcalculationincreaserate;
            set
            {
                _tracerrequirementcalculationincreaserate = value;

                RaisePropertyChanged(() => TracerRequirementCalculationIncreaseRate);
                RaisePropertyChanged(() => TracerRequirementCalculationIncreaseRateText);
            }
        }

        public string TracerRequirementCalculationIncreaseRateText
        {
            get
            {
                // The text depends on the measurement mode as well as the rate; formatting is left
                // to the conversion helper.
                return TQConvertObject.Instance.IncreaseRate(_tracerrequirementcalculationincreaserate, MeasurementSetup.TQMeasurementMode);
            }
        }

        public double TracerRequirementCalculationBaseValue
        {
            get => _tracerrequirementcalculationbasevalue;
            set
            {
                // The targets, amounts and colours all derive from the base value, so they are
                // raised here. CalculateTracerRequirementCalculation assigns the base value after
                // the increase rate, so these notifications also carry the new rate into the
                // amounts, which the rate setter itself does not raise.
                _tracerrequirementcalculationbasevalue = value;

                RaisePropertyChanged(() => TracerRequirementCalculationBaseValue);
                RaisePropertyChanged(() => TracerRequirementCalculationBaseValueIncreaseValue);
                RaisePropertyChanged(() => TracerRequirementCalculationBaseValueIncreaseValueAmount);
                RaisePropertyChanged(() => TracerRequirementCalculationBaseValueIncreaseValueColor);
                RaisePropertyChanged(() => TracerRequirementCalculationBaseValueIncreasePercent);
                RaisePropertyChanged(() => TracerRequirementCalculationBaseValueIncreasePercentAmount);
                RaisePropertyChanged(() => TracerRequirementCalculationBaseValueIncreasePercentColor);
            }
        }

        public double TracerRequirementCalculationBaseValueIncreaseValue
        {
            get
            {
                // Target reading after a fixed rise from config, chosen by mode; unknown modes use
                // the conductivity step. A base value of 120 with a configured conductivity step
                // of 50 gives 170. NaN while the base value is NaN.
                if (!double.IsNaN(_tracerrequirementcalculationbasevalue))
                {
                    switch (MeasurementSetup.TQMeasurementMode)
                    {
                        case TQMeasurementModes.Conductivity:
                            return _tracerrequirementcalculationbasevalue + Config.TracerRequirementCalculationIncreaseConductivity;
                        case TQMeasurementModes.Fluorescence:
                            return _tracerrequirementcalculationbasevalue + Config.TracerRequirementCalculationIncreaseFluorescence;
                        default:
                            return _tracerrequirementcalculationbasevalue + Config.TracerRequirementCalculationIncreaseConductivity;
                    }
                }

                return double.NaN;
            }
        }

        public double TracerRequirementCalculationBaseValueIncreasePercent
        {
            get
            {
                // Target reading after a percentage rise: a base value of 200 with 10 percent
                // gives 220. Fluorescence mode has no percentage target and yields NaN.
                if (!double.IsNaN(_tracerrequirementcalculationbasevalue))
                {
                    switch (MeasurementSetup.TQMeasurementMode)
                    {
                        case TQMeasurementModes.Conductivity:
                            return _tracerrequirementcalculationbasevalue + (_tracerrequirementcalculationbasevalue * Config.TracerRequirementCalculationPercent / 100);
                        case TQMeasurementModes.Fluorescence:
                            return double.NaN;
                        default:
                            return _tracerrequirementcalculationbasevalue + (_tracerrequirementcalculationbasevalue * Config.TracerRequirementCalculationPercent / 100);
                    }
                }

                return double.NaN;
            }
        }

        public double TracerRequirementCalculationBaseValueIncreaseValueAmount
        {
            get
            {
                // Tracer amount needed to reach the fixed target: the required rise divided by the
                // rise per unit of tracer. A target of 170, a base value of 120 and a rate of 5
                // give 10. A zero rate gives infinity and a NaN input gives NaN.
                try
                {
                    return (TracerRequirementCalculationBaseValueIncreaseValue - TracerRequirementCalculationBaseValue) / TracerRequirementCalculationIncreaseRate;
                }
                catch
                {
                    return double.NaN;
                }
            }
        }

        public double TracerRequirementCalculationBaseValueIncreasePercentAmount
        {
            get
            {
                // Same amount for the percentage target: 220 against 200 at a rate of 5 gives 4.
                // In fluorescence mode the target is NaN, so the amount is NaN and the colour is
                // None.
                try
                {
                    return (TracerRequirementCalculationBaseValueIncreasePercent - TracerRequirementCalculationBaseValue) / TracerRequirementCalculationIncreaseRate;
                }
                catch
                {
                    return double.NaN;
                }
            }
        }

        public EvaluationColors TracerRequirementCalculationBaseValueIncreaseValueColor
        {
            get
            {
                // Red when the planned tracer input is below the required amount, green otherwise,
                // and None while the amount is NaN. An infinite amount makes any finite input red.
                if (double.IsNaN(TracerRequirementCalculationBaseValueIncreaseValueAmount))
                {
                    return EvaluationColors.None;
                }

                // The planned amount comes from the setup; a value equal to the requirement counts
                // as green.
                if (MeasurementSetup.TracerInputAmount < TracerRequirementCalculationBaseValueIncreaseValueAmount)
                {
                    return EvaluationColors.Red;
                }

                return EvaluationColors.Green;
            }
        }

        public EvaluationColors TracerRequirementCalculationBaseValueIncreasePercentColor
        {
            get
            {
                if (double.IsNaN(TracerRequirementCalculationBaseValueIncreasePercentAmount))
                {
                    return EvaluationColors.None;
                }

                if (MeasurementSetup.TracerInputAmount < TracerRequirementCalculationBaseValueIncreasePercentAmount)
                {
                    return EvaluationColors.Red;
                }

                return EvaluationColors.Green;
            }
        }

        public double TracerRequirementCalculationIncreaseConductivity
        {
            get => Config.TracerRequirementCalculationIncreaseConductivity;
            set
            {
                // Writes into the object returned by ConfigObject.Instance rather than into this
                // measurement. The averages are then recalculated, and because that re-assigns the
                // base value, the targets and amounts based on the new step are raised even when
                // the averages themselves do not change.
                if (Config.TracerRequirementCalculationIncreaseConductivity != value)
                {
                    Config.TracerRequirementCalculationIncreaseConductivity = value;

                    CalculateTracerRequirementCalculation();

                    RaisePropertyChanged(() => TracerRequirementCalculationIncreaseConductivity);
                    RaisePropertyChanged(() => SelectedTracerRequirementCalculationIncreaseConductivity);
                }
            }
        }

        public double TracerRequirementCalculationIncreaseFluorescence
        {
            get => Config.TracerRequirementCalculationIncreaseFluorescence;
            set
            {
                if (Config.TracerRequirementCalculationIncreaseFluorescence != value)
                {
                    // Same flow as the conductivity step, for the fluorescence step.
                    Config.TracerRequirementCalculationIncreaseFluorescence = value;

                    CalculateTracerRequirementCalculation();

                    RaisePropertyChanged(() => TracerRequirementCalculationIncreaseFluorescence);
                    RaisePropertyChanged(() => SelectedTracerRequirementCalculationIncreaseFluorescence);
                }
            }
        }

        public double TracerRequirementCalculationPercent
        {
            get => Config.TracerRequirementCalculationPercent;
            set
            {
                if (Config.TracerRequirementCalculationPercent != value)
                {
                    // Same flow for the percentage used by the percent target.
                    Config.TracerRequirementCalculationPercent = value;

                    CalculateTracerRequirementCalculation();

                    RaisePropertyChanged(() => TracerRequirementCalculationPercent);
                    RaisePropertyChanged(() => SelectedTracerRequirementCalculationPercent);
                }
            }
        }

        public Dictionary<double, string> TracerRequirementCalculationIncreaseConductivityList => TQTracerRequirementCalculationIncreaseConductivityList.Instance;

        public KeyValuePair<double, string> SelectedTracerRequirementCalculationIncreaseConductivity
        {
            get
            {
                // Matches the configured step against the predefined list with DoubleEqual. If no
                // entry matches, it builds a pair formatted by the conductivity converter, so a
                // custom value still shows as the selection.
                foreach (KeyValuePair<double, string> p in TracerRequirementCalculationIncreaseConductivityList)
                {
                    if (p.Key.DoubleEqual(TracerRequirementCalculationIncreaseConductivity))
                    {
                        return p;
                    }
                }

                return new KeyValuePair<double, string>(TracerRequirementCalculationIncreaseConductivity, (string)new ConductivityValueConverter().Convert(TracerRequirementCalculationIncreaseConductivity, null, null, null));
            }
            set => TracerRequirementCalculationIncreaseConductivity = value.Key;
        }

        public Dictionary<double, string> TracerRequirementCalculationIncreaseFluorescenceList => TQTracerRequirementCalculationIncreaseFluorescenceList.Instance;

        public KeyValuePair<double, string> SelectedTracerRequirementCalculationIncreaseFluorescence
        {
            get
            {
                // Same lookup for the fluorescence step; a value not in the list is formatted as a
                // voltage.
                foreach (KeyValuePair<double, string> p in TracerRequirementCalculationIncreaseFluorescenceList)
                {
                    if (p.Key.DoubleEqual(TracerRequirementCalculationIncreaseFluorescence))
                    {
                        return p;
                    }
                }

                return new KeyValuePair<double, string>(TracerRequirementCalculationIncreaseFluorescence, (string)new VoltageValueConverter().Convert(TracerRequirementCalculationIncreaseFluorescence, null, null, null));
            }
            set => TracerRequirementCalculationIncreaseFluorescence = value.Key;
        }

        public Dictionary<double, string> TracerRequirementCalculationPercentList => TQTracerRequirementCalculationPercentList.Instance;

        public KeyValuePair<double, string> SelectedTracerRequirementCalculationPercent
        {
            get
            {
                // Same lookup for the percentage; a value not in the list is formatted by the
                // float converter.
                foreach (KeyValuePair<double, string> p in TracerRequirementCalculationPercentList)
                {
                    if (p.Key.DoubleEqual(TracerRequirementCalculationPercent))
                    {
                        return p;
                    }
                }

                return new KeyValuePair<double, string>(TracerRequirementCalculationPercent, (string)new FloatValueConverter().Convert(TracerRequirementCalculationPercent, null, null, null));
            }
            set => TracerRequirementCalculationPercent = value.Key;
        }

        public bool HasBackground
        {
            get
            {
                // Reads false whenever the background module is off, whatever the stored flag
                // holds. The stored value is kept, so turning the module on shows it again.
                if (!ConfigSession.Instance.ModuleTracerBackground)
                {
                    return false;
                }

                return _hasbackground;
            }
            set
            {
                if (_hasbackground != value)
                {
                    _hasbackground = value;
                    RaisePropertyChanged(() => HasBackground);
                }
            }
        }

        public bool BackgroundHasStartTime
        {
            get => _backgroundhasstarttime;
            set
            {
                if (_backgroundhasstarttime != value)
                {
                    _backgroundhasstarttime = value;
                    RaisePropertyChanged(() => BackgroundHasStartTime);
                }
            }
        }

        public bool BackgroundHasEndTime
        {
            get => _backgroundhasendtime;
            set
            {
                if (_backgroundhasendtime != value)
                {
                    _backgroundhasendtime = value;
                    RaisePropertyChanged(() => BackgroundHasEndTime);
                }
            }
        }

        /// <summary>
        /// Returns the localized string for a key, so bindings can index this object by text key.
        /// </summary>
        public string this[string index] => LngMng.GetString(index);

        public ConfigObject Config => ConfigObject.Instance;

        public ConfigSession ConfigSession => ConfigSession.Instance;

        public bool Modified
        {
            // True if this object, its setup or any time series is modified. The setter changes
            // only the own flag, so setting false does not clear the children; CopyFrom clears
            // them one by one.
            get
            {
                if (_modified)
                {
                    return true;
                }

                if (MeasurementSetup.Modified)
                {
                    return true;
                }

                foreach (KeyValuePair<string, TQTimeSeriesObject> p in TimeSeries)
                {
                    if (p.Value.Modified)
                    {
                        return true;
                    }
                }

                return false;
            }
            set
            {
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                }
            }
        }

        /// <summary>
        /// A new measurement gets its data type and the current local time; its ID stays Guid.Empty
        /// until one is assigned.
        /// </summary>
        public TQMeasurementObject()
        {
            DataType = DataTypes.TQMeasurement;
            CreationTime = DateTime.Now;
        }

        /// <summary>
        /// Fills this object from an XML file and returns the loader's status code unchanged.
        /// </summary>
        public int Load(string filename)
        {
            return XmlTQMeasurementLoad.LoadMeasurementXmlFile(filename, this);
        }

        public int Save()
        {
            // Status 0 clears the own change flag and -16 shows an invalid file name alert. Any
            // other code is returned to the caller without a message.
            int save = XmlTQMeasurementSave.SaveMeasurementXmlFile(this);

            switch (save)
            {
                case 0:
                    {
                        Modified = false;

                        break;
                    }
                case -16:
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorInvalidFileName"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));

                        break;
                    }
            }

            return save;
        }

        /// <summary>
        /// Opens a save dialog on the configured Fendeza folder and proposes the last export name
        /// or a generated one. A cancelled dialog returns an empty name and ends the method.
        /// Otherwise only an XML choice is written, and every outcome is passed to OnOutputed.
        /// </summary>
        public void OutputFendeza()
        {
            IFileDialogs fileDialogs = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fileDialogs.Clear();
            fileDialogs.Title(LngMng.GetString("DlgTitleOutputFile"));
            fileDialogs.DefaultExtension(".xml");
            fileDialogs.AddFilter(LngMng.GetString("DlgFileFilterXmlFendeza") + " (*.xml)", "*.xml");
            fileDialogs.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            var filename = Config.OutputFendezaDirectory;

            if (string.IsNullOrEmpty(_outputfilename))
            {
                // The generated name is stored at once, even if the dialog is then cancelled, so
                // later Fendeza and CSV dialogs propose it as well.
                _outputfilename = FendezaTQMeasurementHelper.FendezaFilename(this);
            }

            filename = System.IO.Path.Combine(filename, _outputfilename);

            filename = fileDialogs.SaveFile(filename);

            if (!string.IsNullOrEmpty(filename))
            {
                var filetype = FileTypesHelper.FileType(filename);

                int result;

                if (filetype == FileTypes.Xml)
                {
                    result = TQMeasurementAsyncHelper.OutputMeasurementAsync(this, filename, filetype);
                }
                else
                {
                    // A name whose type is not XML is not written. Status -13 matches no case in
                    // OnOutputed, so no alert appears and the remembered name and folder stay as
                    // they were.
                    result = -13;
                }

                OnOutputed(filename, filetype, result);
            }
        }

        /// <summary>
        /// Same dialog and status flow as OutputFendeza, limited to CSV and using the CSV folder
        /// from config.
        /// </summary>
        public void OutputCsv()
        {
            IFileDialogs fileDialogs = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fileDialogs.Clear();
            fileDialogs.Title(LngMng.GetString("DlgTitleOutputFile"));
            fileDialogs.DefaultExtension(".csv");
            fileDialogs.AddFilter(LngMng.GetString("DlgFileFilterCsv") + " (*.csv)", "*.csv");
            fileDialogs.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");


            var filename = Config.OutputCsvDirectory;

            // Unlike the other exports, no default name is created here. Without an earlier Fendeza
            // or CSV export the dialog opens on the folder only.
            if (!string.IsNullOrEmpty(_outputfilename))
            {
                filename = System.IO.Path.Combine(filename, _outputfilename);
            }

            filename = fileDialogs.SaveFile(filename);

            if (!string.IsNullOrEmpty(filename))
            {
                var filetype = FileTypesHelper.FileType(filename);

                int result;

                if (filetype == FileTypes.Csv)
                {
                    result = TQMeasurementAsyncHelper.OutputMeasurementAsync(this, filename, filetype);
                }
                else
                {
                    result = -13;
                }

                OnOutputed(filename, filetype, result);
            }
        }

        /// <summary>
        /// Report export: the name is generated once by the report helper and reused afterwards. A
        /// successful write opens the PDF through OnOutputed.
        /// </summary>
        public void OutputReport()
        {
            IFileDialogs fileDialogs = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fileDialogs.Clear();
            fileDialogs.Title(LngMng.GetString("DlgTitleSavePdfFile"));
            fileDialogs.DefaultExtension(".pdf");
            fileDialogs.AddFilter(LngMng.GetString("DlgFileFilterPdf") + " (*.pdf)", "*.pdf");
            fileDialogs.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            var filename = Config.OutputReportDirectory;

            if (string.IsNullOrEmpty(_reportfilename))
            {
                _reportfilename = TQMeasurementAsyncHelper.PdfReportFilename(this);
            }

            filename = System.IO.Path.Combine(filename, _reportfilename);

            filename = fileDialogs.SaveFile(filename);

            if (!string.IsNullOrEmpty(filename))
            {
                var filetype = FileTypesHelper.FileType(filename);

                int result;

                if (filetype == FileTypes.Pdf)
                {
                    result = TQMeasurementAsyncHelper.OutputMeasurementAsync(this, filename, filetype);
                }
                else
                {
                    result = -13;
                }

                OnOutputed(filename, filetype, result);
            }
        }

        public void OnOutputed(string filename, FileTypes filetype, int result)
        {
            // Turns a status code into an alert for the listed error codes; unlisted codes do
            // nothing. On success it remembers the name and folder by file type. XML and CSV share
            // one remembered name but keep separate folders in config, and a PDF is also opened
            // for viewing.
            switch (result)
            {
                case -31:
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LanguageMng.Instance.GetString("MsgFolderErrorNotAllowed"), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                    }
                case -21:
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LanguageMng.Instance.GetString("MsgFileErrorUsedInOtherProcess"), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                    }
                case -16:
                    {
                        // This is the only alert that includes the chosen file name.
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LanguageMng.Instance.GetString("MsgFileErrorInvalidFileNameWithName"), System.IO.Path.GetFileName(filename)), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                    }
                case -12:
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LanguageMng.Instance.GetString("MsgFileErrorSave"), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                    }
                case -10:
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LanguageMng.Instance.GetString("MsgFileErrorCreate"), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                    }
                case 0:
                    {
                        switch (filetype)
                        {
                            case FileTypes.Xml:
                                _outputfilename = System.IO.Path.GetFileName(filename);
                                Config.OutputFendezaDirectory = System.IO.Path.GetDirectoryName(filename);
                                break;
                            case FileTypes.Csv:
                                _outputfilename = System.IO.Path.GetFileName(filename);
                                Config.OutputCsvDirectory = System.IO.Path.GetDirectoryName(filename);
                                break;
                            case FileTypes.Pdf:
                                _reportfilename = System.IO.Path.GetFileName(filename);
                                Config.OutputReportDirectory = System.IO.Path.GetDirectoryName(filename);
                                Mvx.IoCProvider.Resolve<IPdf>().ShowPdf(filename);
                                break;
                        }

                        break;
                    }
            }
        }

        public void DataReloadSensor(IMvxNavigationService navigationservice, TQSensorObject sensor, TQConnectionTypes connectiontype)
        {
            // Only TQAmpV2 sensors trigger a reload; a null sensor or another amplifier type is
            // ignored. The request goes out through the mediator with the navigation service, this
            // measurement, the sensor and the connection type bundled together.
            if (sensor != null
                && sensor.AmplifierType == TQAmplifierTypes.TQAmpV2)
            {
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TRACER_COMMUNICATION_LOAD_MEASUREMENT_ID, new TQCommunicationNestedParameters() { NavigationService = navigationservice, Measurement = this, Sensor = sensor, ConnectionType = connectiontype });
            }
        }

        public void DataReloadAddSensor(IMvxNavigationService navigationservice, TQConnectionTypes connectiontype)
        {
            // Posts a mediator request to add a sensor to this measurement; unlike the reload, no
            // sensor is passed.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TRACER_COMMUNICATION_ADD_SENSOR_MEASUREMENT, new TQCommunicationNestedParameters() { NavigationService = navigationservice, Measurement = this, ConnectionType = connectiontype });
        }

        public void Undo()
        {
            // Steps back one entry in the undo history.
            UndoRedo.Undo(1);
        }

        public void Redo()
        {
            // Reapplies one undone step.
            UndoRedo.Redo(1);
        }

        public void Unzoom()
        {
            MeasurementPlotModel?.Unzoom();
        }

        public void ZoomRange()
        {
            // Runs only while the zoom range module is on. The conductivity and measurement value
            // displays call Unzoom(true) on the plot; every other display calls a plain Unzoom.
            if (ConfigSession.ModuleTracerZoomRange)
            {
                switch (ConfigSession.TQMeasurementDisplayType)
                {
                    case TQMeasurementDisplayTypes.Conductivity:
                    case TQMeasurementDisplayTypes.MeasurementValues:
                        {
                            MeasurementPlotModel?.Unzoom(true);
                            break;
                        }
                    case TQMeasurementDisplayTypes.Concentration:
                    case TQMeasurementDisplayTypes.Discharge:
                    case TQMeasurementDisplayTypes.Temperature:
                        {
                            MeasurementPlotModel?.Unzoom();
                            break;
                        }
                    default:
                        {
                            MeasurementPlotModel?.Unzoom();
                            break;
                        }
                }
            }
        }

        public void ZoomRangeDefine()
        {
            // The plot defines the range first. The four axis limits are then copied into the
            // setup so CopyFrom can restore them on a new plot model, and finally the zoom is
            // applied.
            if (ConfigSession.ModuleTracerZoomRange)
            {
                if (MeasurementPlotModel != null)
                {
                    MeasurementPlotModel.ZoomRangeDefine();
                    MeasurementSetup.TimeAxisMinimum = MeasurementPlotModel.TimeAxisMinimum;
                    MeasurementSetup.TimeAxisMaximum = MeasurementPlotModel.TimeAxisMaximum;
                    MeasurementSetup.ValueAxisMinimum = MeasurementPlotModel.ValueAxisMinimum;
                    MeasurementSetup.ValueAxisMaximum = MeasurementPlotModel.ValueAxisMaximum;
                    ZoomRange();
                }
            }
        }

        public void CalculateBaseValueStart(TQMeasurementCalculationTypes type, bool all)
        {
            // Delegates to the calculation helper, passing the calculation type and the all flag
            // through unchanged.
            TQMeasurementCalculationHelper.CalculateBaseValueStart(this, type, all);
        }

        public void CalculateBaseValueLine(TQMeasurementCalculationTypes type, bool all)
        {
            TQMeasurementCalculationHelper.CalculateBaseValueLine(this, type, all);
        }

        public void CalculateBackgroundValueStart(TQMeasurementCalculationTypes type, bool all)
        {
            // Delegates to the helper's background value calculation with the same arguments.
            TQMeasurementCalculationHelper.CalculateBackgroundValue(this, type, all);
        }

        public void CalculateConstantRateOffset(TQMeasurementCalculationTypes type, bool all)
        {
            TQMeasurementCalculationHelper.CalculateConstantRateOffset(this, type, all);
        }

        public void CalculateCalibration()
        {
            // The calibration is recalculated in the setup first. Then the calibration list is
            // raised and all discharges, the mean and the plots are recomputed.
            MeasurementSetup.CalculateCalibration();

            RaisePropertyChanged(() => SensorCalibrations);

            CalculateDischarges();
        }

        public void CalculateDischarges()
        {
            // Each discharge is computed without recalculating base values and without updating
            // the mean. The mean, deviations and calibration plots are refreshed once after the
            // loop instead of once per sensor.
            foreach (KeyValuePair<string, TQMeasurementResultObject> p in MeasurementResultList)
            {
                CalculateDischarge(p.Key, false, false);
            }

            CalculateDischargeMean();
            MeasurementSetup.CalibrationSetup.UpdatePlots(false);
        }

        public void CalculateDischarge(string sensorid, bool calcbasevalue, bool calcdischargemean)
        {
            // Single-sensor path. Callers that compute one sensor alone pass calcdischargemean
            // true so the mean and plots follow.
            TQMeasurementCalculationHelper.CalculateDischarge(this, sensorid, calcbasevalue);

            if (calcdischargemean)
            {
                CalculateDischargeMean();
                MeasurementSetup.CalibrationSetup.UpdatePlots(false);
            }
        }

        public void CalculateDischargeMean()
        {
            // Averages the discharge over results whose time series exists, is active, is not
            // background and has a numeric discharge. For example, 2.0 and 2.2 give a mean of 2.1.
            double discharge = 0;
            double counter = 0;

            foreach (KeyValuePair<string, TQMeasurementResultObject> p in MeasurementResultList)
            {
                if (TimeSeries.ContainsKey(p.Key)
                    && TimeSeries[p.Key].IsActive
                    && !TimeSeries[p.Key].IsBackground
                    && !double.IsNaN(p.Value.Discharge))
                {
                    discharge += p.Value.Discharge;
                    counter++;
                }
            }

            // No qualifying result, or a sum that reached infinity, sets the mean to NaN.
            if (counter == 0 || double.IsInfinity(discharge))
            {
                DischargeMean = double.NaN;
            }
            else
            {
                DischargeMean = discharge / counter;
            }

            // Deviations need at least two contributing results. Then every result, inactive ones
            // included, gets its percent deviation from the mean: 2.2 against 2.1 gives about
            // 4.76. A result with a NaN discharge gets NaN. With fewer than two results, all
            // deviations are NaN.
            if (counter < 2)
            {
                foreach (KeyValuePair<string, TQMeasurementResultObject> p in MeasurementResultList)
                {
                    p.Value.Deviation = double.NaN;
                }
            }
            else
            {
                foreach (KeyValuePair<string, TQMeasurementResultObject> p in MeasurementResultList)
                {
                    // Reads the field just set through DischargeMean.
                    p.Value.Deviation = (p.Value.Discharge - _dischargemean) / _dischargemean * 100;
                }
            }

            // Each flag becomes true if any active, non-background time series has it. They are
            // assigned through the properties, so notifications fire only when a flag changes.
            bool hasbackgroundstarttime = false;
            bool hasbackgroundendtime = false;

            foreach (KeyValuePair<string, TQMeasurementResultObject> p in MeasurementResultList)
            {
                if (TimeSeries.ContainsKey(p.Key)
                    && TimeSeries[p.Key].IsActive
                    && !TimeSeries[p.Key].IsBackground)
                {
                    if (TimeSeries[p.Key].BackgroundHasStartTime)
                    {
                        hasbackgroundstarttime = true;
                    }

                    if (TimeSeries[p.Key].BackgroundHasEndTime)
                    {
                        hasbackgroundendtime = true;
                    }
                }
            }

            BackgroundHasStartTime = hasbackgroundstarttime;
            BackgroundHasEndTime = hasbackgroundendtime;

            // The requirement averages read values from the results just recalculated, so this
            // step runs last.
            CalculateTracerRequirementCalculation();
        }

        public void CalculateTracerRequirementCalculation()
        {
            // Runs only while the requirement module is on; otherwise the stored averages stay as
            // they were. Maximum delta, peak and base value are averaged over active results with
            // a numeric discharge. Every result refreshes its colours and notifications, whether
            // or not it was counted.
            double counter = 0;
            double maximumdelta = 0;
            double peak = 0;
            double basevalue = 0;

            if (ConfigSession.ModuleTracerRequirementCalculation)
            {
                foreach (KeyValuePair<string, TQMeasurementResultObject> p in MeasurementResultList)
                {
                    if (p.Value.IsActive
                        && !double.IsNaN(p.Value.Discharge))
                    {
                        maximumdelta += p.Value.MaximumDelta;
                        peak += p.Value.TracerRequirementCalculationPeak;
                        basevalue += p.Value.TracerRequirementCalculationBaseValue;
                        counter++;
                    }

                    p.Value.UpdateTracerRequirementCalculationColors();
                    p.Value.RaiseAllPropertiesChanged();
                }

                // No counted result, or a maximum delta sum that reached infinity, resets all four
                // averages to NaN.
                if (counter == 0 || double.IsInfinity(maximumdelta))
                {
                    TracerRequirementCalculationMaximumDelta = double.NaN;
                    TracerRequirementCalculationPeak = double.NaN;
                    TracerRequirementCalculationIncreaseRate = double.NaN;
                    TracerRequirementCalculationBaseValue = double.NaN;
                }
                else
                {
                    TracerRequirementCalculationMaximumDelta = maximumdelta / counter;
                    TracerRequirementCalculationPeak = peak / counter;
                    // Rise per unit of tracer: mean maximum deltas of 40 and 60 give 50, and a
                    // tracer input of 10 gives a rate of 5. A zero input amount gives infinity.
                    TracerRequirementCalculationIncreaseRate = TracerRequirementCalculationMaximumDelta / MeasurementSetup.TracerInputAmount;
                    TracerRequirementCalculationBaseValue = basevalue / counter;
                }
            }
        }

        public void CalculateUncertainty()
        {
            CalculateUncertaintyCombined();
        }

        /// <summary>
        /// The setup's, the calibration setup's and each sensor calibration's uncertainty
        /// parameters are flagged IsSave first. Each of the thirteen components then goes through
        /// its setter, which rounds it and may set Modified. The combined value and ranking are
        /// built only after all are set, and then every plot is redrawn.
        /// </summary>
        private void CalculateUncertaintyCombined()
        {
            MeasurementSetup.UncertaintyParam.IsSave = true;
            MeasurementSetup.CalibrationSetup.UncertaintyParam.IsSave = true;

            foreach (TQSensorCalibrationObject p in SensorCalibrations)
            {
                p.UncertaintyParam.IsSave = true;
            }

            UncertaintyResultResidualErrors = TQUncertaintyHelpers.CalculateUncertaintyResidualSystematicErrors(MeasurementSetup.UncertaintyParam);
            UncertaintyResultMass = TQUncertaintyHelpers.CalculateUncertaintyMass(MeasurementSetup.UncertaintyParam);
            UncertaintyResultMixing = TQUncertaintyHelpers.CalculateUncertaintyMixing(this);
            UncertaintyResultTracerLoss = TQUncertaintyHelpers.CalculateUncertaintyTracer(this);
            UncertaintyResultFlowSteadiness = TQUncertaintyHelpers.CalculateUncertaintyFlowSteadiness(this);
            UncertaintyResultCalibrationFactor = TQUncertaintyHelpers.CalculateUncertaintyCalibrationFactor(this);
            UncertaintyResultCalibrationRange = TQUncertaintyHelpers.CalculateUncertaintyCalibrationRange(this);
            // The base component is computed without any input from this measurement.
            UncertaintyResultBase = TQUncertaintyHelpers.CalculateUncertaintyBase();
            UncertaintyResultLimits = TQUncertaintyHelpers.CalculateUncertaintyLimits(this);
            UncertaintyResultTime = TQUncertaintyHelpers.CalculateUncertaintyTime(MeasurementSetup.UncertaintyParam);
            UncertaintyResultTemperature = TQUncertaintyHelpers.CalculateUncertaintyTemperature(this);
            UncertaintyResultSignalToNoise = TQUncertaintyHelpers.CalculateUncertaintySignalToNoise(this);
            UncertaintyResultSampling = TQUncertaintyHelpers.CalculateUncertaintySampling(this);

            UpdateUncertaintyResultList();

            UpdatePlots();
        }

        private void UpdateUncertaintyResultList()
        {
            // Root sum of squares of the thirteen components, doubled. Components of 0.03 and 0.04
            // with all others zero give 2 × 0.05 = 0.10. A NaN component makes the result NaN,
            // which SetUncertaintyAssessment maps to no class.
            double result = Math.Pow(UncertaintyResultResidualErrors, 2);
            result += Math.Pow(UncertaintyResultMass, 2);
            result += Math.Pow(UncertaintyResultMixing, 2);
            result += Math.Pow(UncertaintyResultTracerLoss, 2);
            result += Math.Pow(UncertaintyResultFlowSteadiness, 2);
            result += Math.Pow(UncertaintyResultCalibrationFactor, 2);
            result += Math.Pow(UncertaintyResultCalibrationRange, 2);
            result += Math.Pow(UncertaintyResultBase, 2);
            result += Math.Pow(UncertaintyResultLimits, 2);
            result += Math.Pow(UncertaintyResultTime, 2);
            result += Math.Pow(UncertaintyResultTemperature, 2);
            result += Math.Pow(UncertaintyResultSignalToNoise, 2);
            result += Math.Pow(UncertaintyResultSampling, 2);
            result = 2 * Math.Sqrt(result);
            // Assigned through the property so the assessment is re-derived and
            // UncertaintyDischarge is raised.
            UncertaintyResult = result;

            Dictionary<TQUncertaintyTypes, double> list = new Dictionary<TQUncertaintyTypes, double>()
            {
                { TQUncertaintyTypes.ResidualErrors, UncertaintyResultResidualErrors },
                { TQUncertaintyTypes.Mass, UncertaintyResultMass },
                { TQUncertaintyTypes.Mixing, UncertaintyResultMixing },
                { TQUncertaintyTypes.TracerLoss, UncertaintyResultTracerLoss },
                { TQUncertaintyTypes.FlowSteadiness, UncertaintyResultFlowSteadiness },
                { TQUncertaintyTypes.CalibrationFactor, UncertaintyResultCalibrationFactor },
                { TQUncertaintyTypes.Range, UncertaintyResultCalibrationRange },
                { TQUncertaintyTypes.Base, UncertaintyResultBase },
                { TQUncertaintyTypes.Limits, UncertaintyResultLimits },
                { TQUncertaintyTypes.Time, UncertaintyResultTime },
                { TQUncertaintyTypes.Temperature, UncertaintyResultTemperature },
                { TQUncertaintyTypes.SignalToNoise, UncertaintyResultSignalToNoise },
                { TQUncertaintyTypes.Sampling, UncertaintyResultSampling }
            };

            // Built from the entries ordered by value, largest first. NaN entries come last,
            // because double comparison ranks NaN below every number.
            _uncertaintylist = list.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);

            RaisePropertyChanged(() => UncertaintyList);
        }

        public void DefaultUncertaintyParam()
        {
            // Asks for confirmation and waits for the answer. On OK, both uncertainty parameter
            // sets are reset for the current measurement mode, and components already computed
            // stay unchanged.
            if (Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgDefaultUncertaintyParam"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")).Result)
            {
                MeasurementSetup.UncertaintyParam.InitParam(MeasurementSetup.TQMeasurementMode);
                MeasurementSetup.CalibrationSetup.UncertaintyParam.InitParam(MeasurementSetup.TQMeasurementMode);
            }
        }

        public void SetUncertaintyAssessment()
        {
            // Uses config thresholds, each tested as a strict less-than in order. With limits of
            // 5, 10 and 20, a result of 12 is Fair and yellow, while exactly 20 is Poor and red.
            // Excellent and Good are both green, and NaN gives no class.
            if (double.IsNaN(UncertaintyResult))
            {
                _uncertaintyassessment = TQUncertaintyAssessmentClasses.None;
                _uncertaintyassessmentcolor = EvaluationColors.None;
            }
            else if (UncertaintyResult < Config.UncertaintyAssessmentLimitExcellent)
            {
                _uncertaintyassessment = TQUncertaintyAssessmentClasses.Excellent;
                _uncertaintyassessmentcolor = EvaluationColors.Green;
            }
            else if (UncertaintyResult < Config.UncertaintyAssessmentLimitGood)
            {
                _uncertaintyassessment = TQUncertaintyAssessmentClasses.Good;
                _uncertaintyassessmentcolor = EvaluationColors.Green;
            }
            else if (UncertaintyResult < Config.UncertaintyAssessmentLimitFair)
            {
                _uncertaintyassessment = TQUncertaintyAssessmentClasses.Fair;
                _uncertaintyassessmentcolor = EvaluationColors.Yellow;
            }
            else
            {
                _uncertaintyassessment = TQUncertaintyAssessmentClasses.Poor;
                _uncertaintyassessmentcolor = EvaluationColors.Red;
            }

            RaisePropertyChanged(() => UncertaintyAssessment);
            RaisePropertyChanged(() => UncertaintyAssessmentColor);
        }

        public void CopyFrom(TQMeasurementObject reference)
        {
            // Rebuilds this object from reference: identity, setup and fresh copies of the time
            // series, then new results bound to this object's own base value and constant rate
            // objects rather than the reference's. A null reference leaves everything unchanged.
            if (reference != null)
            {
                _id = reference.ID;
                _version = reference.Version;
                _creationtime = reference.CreationTime;
                _copy = reference.Copy;
                // Copies the raw field, so the module check in the HasBackground getter does not
                // affect what is taken over.
                _hasbackground = reference._hasbackground;
                // The setup must be copied before results are built, since each new result looks
                // up this setup's base value and constant rate lists.
                MeasurementSetup.CopyFrom(reference.MeasurementSetup);

                // Assigned through the property to raise notifications; entries then go straight
                // into the field, which now holds the same new dictionary.
                TimeSeries = new Dictionary<string, TQTimeSeriesObject>();

                foreach (KeyValuePair<string, TQTimeSeriesObject> p in reference.TimeSeries)
                {
                    TQTimeSeriesObject timeseries = new TQTimeSeriesObject();
                    timeseries.CopyFrom(p.Value);
                    _timeseries.Add(p.Key, timeseries);
                }

                MeasurementResultList = new Dictionary<string, TQMeasurementResultObject>();

                foreach (KeyValuePair<string, TQMeasurementResultObject> p in reference.MeasurementResultList)
                {
                    TQBaseValueObject basevalue = null;

                    if (MeasurementSetup.BaseValueList.ContainsKey(p.Key))
                    {
                        basevalue = MeasurementSetup.BaseValueList[p.Key];
                    }

                    TQConstantRateObject constantrate = null;

                    if (MeasurementSetup.ConstantRateList.ContainsKey(p.Key))
                    {
                        constantrate = MeasurementSetup.ConstantRateList[p.Key];
                    }

                    // Initializer properties are assigned while Loading is true, and Loading is
                    // reset right after.
                    TQMeasurementResultObject measurementresult = new TQMeasurementResultObject(p.Value.Sensor, MeasurementSetup.TQMeasurementMode, basevalue, constantrate)
                    {
                        Loading = true,
                        IsActive = p.Value.IsActive,
                        MeasurementCurveType = p.Value.MeasurementCurveType,
                        BackgroundOffsetTime = p.Value.BackgroundOffsetTime
                    };

                    measurementresult.Loading = false;

                    // The background result is found again from the new result rather than copied.
                    if (measurementresult.IsBackground)
                    {
                        _backgroundmeasurementresult = measurementresult;
                    }

                    _measurementresultlist.Add(p.Key, measurementresult);
                }

                // Both line points of each copied sensor's base value are flagged modified before
                // the timestamps below are applied.
                foreach (KeyValuePair<string, TQMeasurementResultObject> p in reference.MeasurementResultList)
                {
                    if (MeasurementSetup.BaseValueList.ContainsKey(p.Key))
                    {
                        MeasurementSetup.BaseValueList[p.Key].LinePointStart.Modified = true;
                        MeasurementSetup.BaseValueList[p.Key].LinePointEnd.Modified = true;
                    }
                }

                // Applied through the setters so the base value line points move as well. A setter
                // does nothing when the value equals the current one, for example when both
                // objects still hold the defaults.
                CalculationStartTimestamp = reference.CalculationStartTimestamp;
                CalculationEndTimestamp = reference.CalculationEndTimestamp;

                // Components go straight into the fields, skipping the setters' rounding and
                // Modified. The combined value and ranking are then rebuilt from them instead of
                // copied.
                _uncertaintyresultmass = reference.UncertaintyResultMass;
                _uncertaintyresulttime = reference.UncertaintyResultTime;
                _uncertaintyresulttemperature = reference.UncertaintyResultTemperature;
                _uncertaintyresultcalibrationfactor = reference.UncertaintyResultCalibrationFactor;
                _uncertaintyresultcalibrationrange = reference.UncertaintyResultCalibrationRange;
                _uncertaintyresultmixing = reference.UncertaintyResultMixing;
                _uncertaintyresulttracerloss = reference.UncertaintyResultTracerLoss;
                _uncertaintyresultflowsteadiness = reference.UncertaintyResultFlowSteadiness;
                _uncertaintyresultresidualerrors = reference.UncertaintyResultResidualErrors;
                _uncertaintyresultsignaltonoise = reference.UncertaintyResultSignalToNoise;
                _uncertaintyresultbase = reference.UncertaintyResultBase;
                _uncertaintyresultsampling = reference.UncertaintyResultSampling;
                _uncertaintyresultlimits = reference.UncertaintyResultLimits;

                UpdateUncertaintyResultList();

                // When a background exists and the offset module is on, every time series
                // recalculates its background-dependent values from the background series.
                if (HasBackground
                    && ConfigSession.ModuleTracerBackgroundValueOffset)
                {
                    TQTimeSeriesObject ts = TQMeasurementCalculationHelper.BackgroundTimeSeries(this);

                    if (ts != null)
                    {
                        foreach (KeyValuePair<string, TQTimeSeriesObject> p in TimeSeries)
                        {
                            p.Value.CalculateBackgroundMeasurementValues(ts);
                        }
                    }
                }

                // New plot models replace any earlier ones. They are created only after time
                // series, results and uncertainties are in place, because they are built from this
                // object.
                MeasurementPlotModel = new TQMeasurementPlotModel(this);
                UncertaintyPlotModel = new TQUncertaintyPlotModel(this);
                UpdatePlot(true);

                // Recomputes discharges, the mean, deviations and requirement values from the
                // copied data.
                UpdateCalculation();

                // Axis limits stored by ZoomRangeDefine are restored onto the new plot before any
                // zoom is applied.
                MeasurementPlotModel.TimeAxisMinimum = MeasurementSetup.TimeAxisMinimum;
                MeasurementPlotModel.TimeAxisMaximum = MeasurementSetup.TimeAxisMaximum;
                MeasurementPlotModel.ValueAxisMinimum = MeasurementSetup.ValueAxisMinimum;
                MeasurementPlotModel.ValueAxisMaximum = MeasurementSetup.ValueAxisMaximum;

                if (ConfigSession.ModuleTracerZoomRange)
                {
                    // Same display-type split as ZoomRange, but types not listed here leave the
                    // zoom unchanged.
                    switch (ConfigSession.TQMeasurementDisplayType)
                    {
                        case TQMeasurementDisplayTypes.Conductivity:
                        case TQMeasurementDisplayTypes.MeasurementValues:
                            {
                                ZoomRange();
                                break;
                            }
                        case TQMeasurementDisplayTypes.Concentration:
                        case TQMeasurementDisplayTypes.Discharge:
                        case TQMeasurementDisplayTypes.Temperature:
                            {
                                Unzoom();
                                break;
                            }
                    }
                }

                // Every change flag is cleared last, after the copy and recalculation above have
                // set them. The undo history is emptied too, so the copy starts unmodified.
                foreach (TQSensorCalibrationObject p in MeasurementSetup.CalibrationSetup.SensorCalibrations)
                {
                    p.Modified = false;
                }

                foreach (KeyValuePair<string, TQBaseValueObject> p in MeasurementSetup.BaseValueList)
                {
                    p.Value.Modified = false;
                }

                foreach (KeyValuePair<string, TQConstantRateObject> p in MeasurementSetup.ConstantRateList)
                {
                    p.Value.Modified = false;
                }

                foreach (KeyValuePair<string, TQTimeSeriesObject> p in TimeSeries)
                {
                    p.Value.Modified = false;
                }

                Modified = false;
                UndoRedo.Clear();
            }
        }

        public void SensorActivation(TQSensorActivationArgs args)
        {
            // Applies an activation or curve-type change for one sensor. Notifications and the
            // forwarded call to the calibration setup at the end run even for an unknown sensor
            // ID.
            if (TimeSeries.ContainsKey(args.SensorId))
            {
                TQTimeSeriesObject ts = TimeSeries[args.SensorId];
                // The old curve type is kept so a change can be detected after the series is
                // updated.
                TQMeasurementCurveTypes curveType = TimeSeries[args.SensorId].MeasurementCurveType;

                ts.IsActive = args.Active;
                ts.MeasurementCurveType = args.CurveType;

                // Background state is reset through the fields, so no notifications fire until the
                // explicit ones at the end. It is then rebuilt from the first time series flagged
                // as background.
                _hasbackground = false;
                _backgroundhasstarttime = false;
                _backgroundhasendtime = false;
                _backgroundmeasurementresult = null;

                foreach (KeyValuePair<string, TQTimeSeriesObject> p in TimeSeries)
                {
                    if (p.Value.IsBackground)
                    {
                        _hasbackground = true;

                        if (MeasurementResultList.ContainsKey(p.Key))
                        {
                            _backgroundmeasurementresult = MeasurementResultList[p.Key];
                        }

                        break;
                    }
                }

                if (ts.MeasurementCurveType != curveType)
                {
                    // A background series whose curve type changed feeds every series' background
                    // values, so those are recalculated before the series' own measurement values.
                    if (ts.IsBackground && _hasbackground && ConfigSession.ModuleTracerBackgroundValueOffset)
                    {
                        foreach (KeyValuePair<string, TQTimeSeriesObject> p in TimeSeries)
                        {
                            p.Value.CalculateBackgroundMeasurementValues(ts);
                        }
                    }

                    ts.CalculateMeasurementValues();
                    CalculateDischarges();
                }
                else
                {
                    // With an unchanged curve type, discharges are recomputed only for the Values
                    // curve, after an activation change.
                    if (ts.MeasurementCurveType == TQMeasurementCurveTypes.Values)
                    {
                        CalculateDischarges();
                    }
                }

                // The plots are reset in both branches, so activation changes always redraw.
                UpdatePlot(true);
            }

            RaisePropertyChanged(() => HasBackground);
            RaisePropertyChanged(() => BackgroundMeasurementResult);
            RaisePropertyChanged(() => BackgroundSensorCalibration);

            MeasurementSetup.CalibrationSetup.SensorActivation(args);
        }

        public void AddSensor(TQSensorObject sensor)
        {
            // The new time series gets a fresh ID and copies the sensor's properties.
            // Dictionary.Add throws if the sensor ID is already present, so each ID can be added
            // once.
            TQTimeSeriesObject timeseries = new TQTimeSeriesObject { ID = Guid.NewGuid(), SensorID = sensor.SensorID, AmplifierType = sensor.AmplifierType, TQMeasurementMode = sensor.TQMeasurementMode, FluorescenceMode = sensor.FluorescenceMode, HasTemperature = sensor.HasTemperature };
            _timeseries.Add(sensor.SensorID, timeseries);

            if (!MeasurementSetup.BaseValueList.ContainsKey(sensor.SensorID))
            {
                MeasurementSetup.BaseValueList.Add(sensor.SensorID, new TQBaseValueObject());

                // Rebuilt from its entries ordered by sensor ID and assigned back to the setup;
                // existing entries keep their objects.
                MeasurementSetup.BaseValueList = MeasurementSetup.BaseValueList.OrderBy(obj => obj.Key).ToDictionary(obj => obj.Key, obj => obj.Value);
            }

            TQBaseValueObject basevalue = MeasurementSetup.BaseValueList[sensor.SensorID];

            if (!MeasurementSetup.ConstantRateList.ContainsKey(sensor.SensorID))
            {
                MeasurementSetup.ConstantRateList.Add(sensor.SensorID, new TQConstantRateObject());

                // Same ordered rebuild for the constant rate list.
                MeasurementSetup.ConstantRateList = MeasurementSetup.ConstantRateList.OrderBy(obj => obj.Key).ToDictionary(obj => obj.Key, obj => obj.Value);
            }

            TQConstantRateObject constantrate = MeasurementSetup.ConstantRateList[sensor.SensorID];

            // The result starts with the new time series' activity, curve type and background
            // offset time, and is bound to the base value and constant rate entries found above.
            TQMeasurementResultObject measurementresult = new TQMeasurementResultObject(sensor, _measurementsetup.TQMeasurementMode, basevalue, constantrate)
            {
                IsActive = timeseries.IsActive,
                MeasurementCurveType = timeseries.MeasurementCurveType,
                BackgroundOffsetTime = timeseries.BackgroundOffsetTime
            };
            _measurementresultlist.Add(sensor.SensorID, measurementresult);
        }

        public void UpdateCalibrationSetup(TQCalibrationSetupObject calibrationsetup)
        {
            // Takes over an incoming calibration setup while keeping this measurement's per-sensor
            // measurement minimum and maximum. These are saved by sensor ID before the copy and
            // written back afterwards; sensors that were not present before keep the incoming
            // values.
            Dictionary<string, double> calibrationminimum = new Dictionary<string, double>();
            Dictionary<string, double> calibrationmaximum = new Dictionary<string, double>();

            foreach (TQSensorCalibrationObject p in MeasurementSetup.CalibrationSetup.SensorCalibrations)
            {
                // Dictionary.Add throws if two calibrations share a sensor ID.
                calibrationminimum.Add(p.Sensor.SensorID, p.MeasurementMinimum);
                calibrationmaximum.Add(p.Sensor.SensorID, p.MeasurementMaximum);
            }

            // The used-points and temperature-correction settings are written into the incoming
            // object before the copy, so the passed setup is changed as well.
            calibrationsetup.CalibrationParam.CalculationUsedPoints = MeasurementSetup.CalibrationSetup.CalibrationParam.CalculationUsedPoints;
            calibrationsetup.CalibrationParam.TemperatureCorrection = MeasurementSetup.CalibrationSetup.CalibrationParam.TemperatureCorrection;

            MeasurementSetup.CalibrationSetup.CopyFrom(calibrationsetup);

            foreach (TQSensorCalibrationObject p in MeasurementSetup.CalibrationSetup.SensorCalibrations)
            {
                if (calibrationminimum.ContainsKey(p.Sensor.SensorID))
                {
                    p.MeasurementMinimum = calibrationminimum[p.Sensor.SensorID];
                }

                if (calibrationmaximum.ContainsKey(p.Sensor.SensorID))
                {
                    p.MeasurementMaximum = calibrationmaximum[p.Sensor.SensorID];
                }
            }

            // The calibration is recalculated from the merged values, then the item list and the
            // calibration views are refreshed.
            MeasurementSetup.CalibrationSetup.CalculateCalibration();

            Modified = true;

            MeasurementSetup.CalibrationSetup.CalibrationItemsList.Update(MeasurementSetup.CalibrationSetup);

            RaisePropertyChanged(() => SensorCalibrations);
            MeasurementSetup.CalibrationSetup.RaisePropertyChanged(() => MeasurementSetup.CalibrationSetup.CalculatedSensorCalibrations);
            MeasurementSetup.CalibrationSetup.RaisePropertyChanged(() => MeasurementSetup.CalibrationSetup.ActiveSensorCalibrations);
            MeasurementSetup.CalibrationSetup.RaisePropertyChanged(() => MeasurementSetup.CalibrationSetup.ActiveCalculatedSensorCalibrations);
        }

        /// <summary>
        /// Excludes null, background and inactive results.
        /// </summary>
        private bool FilterActiveMethod(TQMeasurementResultObject measurementresult)
        {
            if (measurementresult == null)
            {
                return false;
            }

            if (measurementresult.IsBackground)
            {
                return false;
            }

            return measurementresult.IsActive;
        }

        private ObservableCollection<TQMeasurementResultObject> GetActiveMeasurementResults(ObservableCollection<TQMeasurementResultObject> measurementresults)
        {
            ObservableCollection<TQMeasurementResultObject> results = new ObservableCollection<TQMeasurementResultObject>();

            foreach (TQMeasurementResultObject p in measurementresults.Where(p => FilterActiveMethod(p)))
            {
                results.Add(p);
            }

            return results;
        }

        public void UpdateCalculation()
        {
            CalculateDischarges();
        }

        public void UpdatePlot(bool reset)
        {
            // With reset, both plots are rebuilt and their properties raised. Without it, the
            // measurement plot only refreshes its tracker and redraws, and the uncertainty plot
            // only redraws.
            if (MeasurementPlotModel != null)
            {
                if (reset)
                {
                    MeasurementPlotModel.UpdatePlot();
                    RaisePropertyChanged(() => MeasurementPlotModel);
                }
                else
                {
                    MeasurementPlotModel.UpdateTracker();
                    MeasurementPlotModel.InvalidatePlot();
                }
            }

            if (UncertaintyPlotModel != null)
            {
                if (reset)
                {
                    UncertaintyPlotModel.UpdatePlot();
                    RaisePropertyChanged(() => UncertaintyPlotModel);
                }
                else
                {
                    UncertaintyPlotModel.InvalidatePlot();
                }
            }
        }

        public void UpdatePlots()
        {
            // Rebuilds the measurement, calibration and uncertainty plots without raising the plot
            // model properties.
            MeasurementPlotModel?.UpdatePlot();
            MeasurementSetup.CalibrationSetup.UpdatePlots(false);
            UncertaintyPlotModel?.UpdatePlot();
        }

        public void UpdateLists()
        {
            // Recomputes the combined uncertainty and ranking from the current component values,
            // without recalculating the components.
            UpdateUncertaintyResultList();
        }

        public void UpdateValues()
        {
            // The setup updates first, then each result in dictionary order.
            MeasurementSetup.UpdateValues();

            foreach (KeyValuePair<string, TQMeasurementResultObject> p in _measurementresultlist)
            {
                p.Value.UpdateValues();
            }
        }
    }
}

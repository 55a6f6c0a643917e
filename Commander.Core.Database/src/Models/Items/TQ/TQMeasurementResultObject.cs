/*
 * Holds one sensor's tracer measurement result for data binding and grades its values into
 * evaluation colors. Numeric setters store a value, compare it with limits read from the
 * ConfigObject singleton for the current measurement mode, set a matching color field and raise
 * PropertyChanged for both. MaximumDelta and MaximumPercent share a combined MaximumIncreaseColor,
 * which either setter recomputes with the same rule. Changes to activation, curve type and
 * background offset are also broadcast through the Mediator with the sensor's ID, so Sensor must
 * be set before those setters run. Text properties format values by mode through the unit lists
 * and TQConvertObject.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.TQ;
using Commander.Core.Database.Helper.TQ.Convert;
using Commander.Core.Database.Helper.TQ.Events;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Lng;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Evaluation;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;

namespace Commander.Core.Database.Models.Items.TQ
{
    public class TQMeasurementResultObject : MvxNotifyPropertyChanged
    {
        #region Members

        /// <summary>
        /// Language manager used by the string indexer so bindings can look up localized texts by
        /// key.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        #endregion

        #region Properties

        #region Base Values

        /// <summary>
        /// NaN marks "no discharge yet"; several text and color members check for it and treat the
        /// result as unavailable.
        /// </summary>
        private double _discharge = double.NaN;
        public double Discharge
        {
            get { return _discharge; }
            set
            {
                // Any value of 100000.0 or more is stored as NaN, and NaN itself also ends up as
                // NaN because the comparison is false; negative values pass through unchanged.
                _discharge = value < 100000.0 ? value : double.NaN;
                RaisePropertyChanged(() => Discharge);
            }
        }

        private double _delta = double.NaN;
        public double Delta
        {
            get { return _delta; }
            set
            {
                _delta = value;
                RaisePropertyChanged(() => Delta);
            }
        }

        /// <summary>
        /// Deviation is graded by absolute size, larger being worse; the color is only recomputed
        /// here, not when the limits in Config change later.
        /// </summary>
        private double _deviation = double.NaN;
        public double Deviation
        {
            get { return _deviation; }
            set
            {
                // The guard skips equal values, but NaN != NaN is true, so assigning NaN always
                // runs the body and resets the color to White.
                if (_deviation != value)
                {
                    _deviation = value;
                    if (!double.IsNaN(_deviation))
                    {
                        // Start from Green and let each exceeded limit overwrite it; Red is
                        // checked last so it wins. With a yellow limit of 5 and a red limit of 10,
                        // a deviation of -7 has absolute value 7 and ends Yellow.
                        _deviationcolor = EvaluationColors.Green;
                        if (System.Math.Abs(_deviation) >= Config.EvaluationLimitDeviationYellow) _deviationcolor = EvaluationColors.Yellow;
                        if (System.Math.Abs(_deviation) >= Config.EvaluationLimitDeviationRed) _deviationcolor = EvaluationColors.Red;
                    }
                    else _deviationcolor = EvaluationColors.White;
                    RaisePropertyChanged(() => Deviation);
                    // DeviationColor has no setter, so its change must be raised here for bindings
                    // to refresh.
                    RaisePropertyChanged(() => DeviationColor);
                }
            }
        }

        private double _area = double.NaN;
        public double Area
        {
            get { return _area; }
            set
            {
                _area = value;
                RaisePropertyChanged(() => Area);
            }
        }

        #endregion

        #region Extra Infos

        private int _measurementidscount = 0;
        public int MeasurementIDsCount
        {
            get { return _measurementidscount; }
            set
            {
                _measurementidscount = value;
                RaisePropertyChanged(() => MeasurementIDsCount);
            }
        }

        private int _valuescount = 0;
        public int ValuesCount
        {
            get { return _valuescount; }
            set
            {
                _valuescount = value;
                RaisePropertyChanged(() => ValuesCount);
            }
        }

        /// <summary>
        /// Defaults to NaN, but the setter turns any NaN into 0, so once assigned the value is
        /// never NaN.
        /// </summary>
        private double _datapercentage = double.NaN;
        public double DataPercentage
        {
            get { return _datapercentage; }
            set
            {
                if (double.IsNaN(value)) value = 0;
                _datapercentage = value;
                RaisePropertyChanged(() => DataPercentage);
            }
        }

        private DateTime _starttime = ValueConstants.DEFAULT_DATETIME;
        public DateTime StartTime
        {
            get { return _starttime; }
            set
            {
                _starttime = value;
                RaisePropertyChanged(() => StartTime);
                // Duration is computed from both times, so each time setter also raises it.
                RaisePropertyChanged(() => Duration);
            }
        }

        private DateTime _endtime = ValueConstants.DEFAULT_DATETIME;
        public DateTime EndTime
        {
            get { return _endtime; }
            set
            {
                _endtime = value;
                RaisePropertyChanged(() => EndTime);
                RaisePropertyChanged(() => Duration);
            }
        }

        /// <summary>
        /// Returns zero when either time is still the default placeholder; otherwise EndTime minus
        /// StartTime, which is negative if the end lies before the start.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                if (_endtime.Equals(ValueConstants.DEFAULT_DATETIME) || _starttime.Equals(ValueConstants.DEFAULT_DATETIME))
                    return System.TimeSpan.Zero;
                else return _endtime.Subtract(_starttime);
            }
        }

        /// <summary>
        /// False without a sensor; true for any amplifier type other than TQAmpV2, and for TQAmpV2
        /// only once at least one measurement ID is counted. No change notification is raised for
        /// this property, so bindings only reread it when asked.
        /// </summary>
        public bool HasDataInfo { get { return Sensor != null ? ((Sensor.AmplifierType != TQAmplifierTypes.TQAmpV2) || (MeasurementIDsCount > 0)) : false; } }

        #endregion

        #region Sensor

        private TQSensorObject _sensor = null;
        public TQSensorObject Sensor
        {
            get { return _sensor; }
            set
            {
                _sensor = value;
                RaisePropertyChanged(() => Sensor);
            }
        }

        /// <summary>
        /// Starts active; the field is internal so code in the same assembly can change it without
        /// the mediator broadcasts the setter sends.
        /// </summary>
        internal bool _isactive = true;
        public bool IsActive
        {
            get { return _isactive; }
            set
            {
                // Only a real change broadcasts, so reassigning the current state sends nothing.
                if (_isactive != value)
                {
                    _isactive = value;

					//// Send notifition for actual visible curve type
					Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_SENSOR_ACTIVATION, new TQSensorActivationArgs() { SensorId = Sensor.SensorID, Active = _isactive, CurveType = _measurementcurvetype });
					// The same arguments, carrying the sensor ID, new state and currently shown
					// curve type, are sent on three mediator channels before the property change
					// is raised; Sensor must be non-null here.
					Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_SENSOR_UPDATE, new TQSensorActivationArgs() { SensorId = Sensor.SensorID, Active = _isactive, CurveType = _measurementcurvetype });
					Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_SENSOR_ACTIVATION, new TQSensorActivationArgs() { SensorId = Sensor.SensorID, Active = _isactive, CurveType = _measurementcurvetype });

                    RaisePropertyChanged(() => IsActive);
                }
            }
        }

        /// <summary>
        /// True only when the session enables the background tracer module and the shown curve type
        /// is Background; the setter of MeasurementCurveType raises it on change.
        /// </summary>
        public bool IsBackground { get { return (ConfigSession.ModuleTracerBackground ? (_measurementcurvetype == TQMeasurementCurveTypes.Background) : false); } }

        private TQMeasurementCurveTypes _measurementcurvetype = TQMeasurementCurveTypes.Values;
        public TQMeasurementCurveTypes MeasurementCurveType
        {
            get { return _measurementcurvetype; }
            set
            {
                // On a real change only the sensor activation channel is notified, unlike
                // IsActive, which uses three channels.
                if (_measurementcurvetype != value)
                {
                    _measurementcurvetype = value;
					//// Send notifition for new visible curve type
					Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_SENSOR_ACTIVATION, new TQSensorActivationArgs() { SensorId = Sensor.SensorID, Active = _isactive, CurveType = _measurementcurvetype });
					
					RaisePropertyChanged(() => MeasurementCurveType);
                    // SelectedMeasurementCurveType and IsBackground are derived from this field,
                    // so both are raised with it.
                    RaisePropertyChanged(() => SelectedMeasurementCurveType);
                    RaisePropertyChanged(() => IsBackground);
                }
            }
        }

        /// <summary>
        /// Shared lookup of curve types to display texts, used as the item source for curve type
        /// selection.
        /// </summary>
        public Dictionary<TQMeasurementCurveTypes, string> MeasurementCurveTypesList { get { return TQMeasurementCurveTypesList.Instance; } }

        /// <summary>
        /// Maps the stored curve type to the matching list entry so a selector bound to the list
        /// finds an equal item.
        /// </summary>
        public KeyValuePair<TQMeasurementCurveTypes, string> SelectedMeasurementCurveType
        {
            get
            {
                // Linear search over the shared list; returns the list's own pair when the key is
                // present.
                foreach (KeyValuePair<TQMeasurementCurveTypes, string> i in MeasurementCurveTypesList)
                {
                    if (i.Key == _measurementcurvetype)
                        return i;
                }
                // For a type absent from the list, a pair is built with a display text from the
                // value converter; the converter is called with null target type, parameter and
                // culture.
                TQMeasurementCurveTypesValueConverter cc = new TQMeasurementCurveTypesValueConverter();
                return new KeyValuePair<TQMeasurementCurveTypes, string>(_measurementcurvetype, (string)cc.Convert(_measurementcurvetype, null, null, null));
            }
            set
            {
                // Goes through MeasurementCurveType so the change check, mediator broadcast and
                // notifications all apply.
                MeasurementCurveType = value.Key;
            }
        }

        private TimeSpan _backgroundoffsettime = TimeSpan.Zero;
        public TimeSpan BackgroundOffsetTime
        {
            get { return _backgroundoffsettime; }
            set
            {
                if (_backgroundoffsettime != value)
                {
                    // While Loading is set, a restored offset is stored without a mediator
                    // broadcast, so listeners do not shift the curve a second time.
                    if (Loading)
                    {
                        _backgroundoffsettime = value;
                        RaisePropertyChanged(() => BackgroundOffsetTime);
                    }
                    else
                    {
                        // Listeners receive only the change, not the new offset. Going from 10 s
                        // to 25 s sends +15 s; going back to 10 s sends -15 s.
                        TimeSpan delta = value.Subtract(_backgroundoffsettime);
                        _backgroundoffsettime = value;
                        RaisePropertyChanged(() => BackgroundOffsetTime);
                        // Needs a non-null Sensor for its ID, like the other mediator calls.
                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_SENSOR_BACKGROUNDSHIFT, new TQSensorBackgroundShiftArgs() { SensorId = Sensor.SensorID, DeltaOffset = delta });
                    }
                }
            }
        }

        private bool _backgroundsensorselected = false;
        public bool BackgroundSensorSelected
        {
            get { return _backgroundsensorselected; }
            set
            {
                // A value differing from the stored one always raises the notification, but it is
                // stored only for a background curve; otherwise a bound control rereads the
                // unchanged value.
                if (_backgroundsensorselected != value)
                {
                    if (IsBackground)
                        _backgroundsensorselected = value;
                    RaisePropertyChanged(() => BackgroundSensorSelected);
                }
            }
        }

        #endregion

        #region Result Content

        /// <summary>
        /// The six index properties default to -1 and are stored as given, with no check of range
        /// or of their order relative to each other.
        /// </summary>
        private int _indexcalculationstart = -1;
        public int IndexCalculationStart
        {
            get { return _indexcalculationstart; }
            set
            {
                _indexcalculationstart = value;
                RaisePropertyChanged(() => IndexCalculationStart);
            }
        }

        private int _indexpassagestart = -1;
        public int IndexPassageStart
        {
            get { return _indexpassagestart; }
            set
            {
                _indexpassagestart = value;
                RaisePropertyChanged(() => IndexPassageStart);
            }
        }

        private int _indexmaximum = -1;
        public int IndexMaximum
        {
            get { return _indexmaximum; }
            set
            {
                _indexmaximum = value;
                RaisePropertyChanged(() => IndexMaximum);
            }
        }

        private int _indexmaxdelta = -1;
        public int IndexMaxDelta
        {
            get { return _indexmaxdelta; }
            set
            {
                _indexmaxdelta = value;
                RaisePropertyChanged(() => IndexMaxDelta);
            }
        }

        private int _indexpassageend = -1;
        public int IndexPassageEnd
        {
            get { return _indexpassageend; }
            set
            {
                _indexpassageend = value;
                RaisePropertyChanged(() => IndexPassageEnd);
            }
        }

        private int _indexcalculationend = -1;
        public int IndexCalculationEnd
        {
            get { return _indexcalculationend; }
            set
            {
                _indexcalculationend = value;
                RaisePropertyChanged(() => IndexCalculationEnd);
            }
        }

        #region Deviation

        /// <summary>
        /// Written only by the Deviation setter and reset by ClearEvaluation; read-only to callers.
        /// </summary>
        private EvaluationColors _deviationcolor = EvaluationColors.White;
        public EvaluationColors DeviationColor { get { return _deviationcolor; } }

        #endregion

        #region Tracer Evaluation

        #region Maximum Delta

        /// <summary>
        /// Unlike deviation, a smaller maximum delta is worse: the limits are compared with &lt;=,
        /// so the color drops from Green to Yellow to Red as the absolute value shrinks.
        /// </summary>
        private double _maximumdelta = double.NaN;
        public double MaximumDelta
        {
            get { return _maximumdelta; }
            set
            {
                // NaN always passes this guard because NaN != NaN, so a NaN assignment always
                // resets the colors.
                if (_maximumdelta != value)
                {
                    _maximumdelta = value;
                    if (!double.IsNaN(_maximumdelta))
                    {
                        _maximumdeltacolor = EvaluationColors.Green;

                        // Limits depend on the measurement mode current at assignment; changing
                        // TQMeasurementMode later does not regrade a stored value. Any mode other
                        // than the two named ones yields White.
                        switch (_tqmeasurementmode)
                        {
                            case TQMeasurementModes.Conductivity:
                                // With a yellow limit of 20 and a red limit of 5, a delta of 12 is
                                // at most 20 and ends Yellow, while 3 meets both and ends Red.
                                if (System.Math.Abs(_maximumdelta) <= Config.EvaluationLimitMaximumDeltaConductivityYellow) _maximumdeltacolor = EvaluationColors.Yellow;
                                if (System.Math.Abs(_maximumdelta) <= Config.EvaluationLimitMaximumDeltaConductivityRed) _maximumdeltacolor = EvaluationColors.Red;
                                break;

                            case TQMeasurementModes.Fluorescence:
                                if (System.Math.Abs(_maximumdelta) <= Config.EvaluationLimitMaximumDeltaFluorescenceYellow) _maximumdeltacolor = EvaluationColors.Yellow;
                                if (System.Math.Abs(_maximumdelta) <= Config.EvaluationLimitMaximumDeltaFluorescenceRed) _maximumdeltacolor = EvaluationColors.Red;
                                break;

                            default:
                                _maximumdeltacolor = EvaluationColors.White;
                                break;
                        }
                    }
                    else _maximumdeltacolor = EvaluationColors.White;
                    // Combines this color with the percent color: the better of the two wins, and
                    // a White one counts as absent. Delta Green gives Green; delta Yellow gives
                    // Green if percent is Green, else Yellow; delta Red takes percent Yellow or
                    // Green, else Red; delta White takes the percent color as is.
                    switch (_maximumdeltacolor)
                    {
                        case EvaluationColors.Green:
                            _maximumincreasecolor = EvaluationColors.Green;
                            break;

                        case EvaluationColors.Yellow:
                            if (_maximumpercentcolor == EvaluationColors.Green) _maximumincreasecolor = EvaluationColors.Green;
                            else _maximumincreasecolor = EvaluationColors.Yellow;
                            break;

                        case EvaluationColors.Red:
                            switch (_maximumpercentcolor)
                            {
                                case EvaluationColors.Yellow:
                                    _maximumincreasecolor = EvaluationColors.Yellow;
                                    break;

                                case EvaluationColors.Green:
                                    _maximumincreasecolor = EvaluationColors.Green;
                                    break;

                                default:
                                    _maximumincreasecolor = EvaluationColors.Red;
                                    break;
                            }
                            break;

                        default:
                            // No usable delta color, so the combined color is whatever the percent
                            // grading gave, possibly White.
                            _maximumincreasecolor = _maximumpercentcolor;
                            break;
                    }
                    RaisePropertyChanged(() => MaximumDelta);
                    RaisePropertyChanged(() => MaximumDeltaColor);
                    RaisePropertyChanged(() => MaximumIncreaseColor);
                }
            }
        }

        private EvaluationColors _maximumdeltacolor = EvaluationColors.White;
        /// <summary>
        /// Written only in the MaximumDelta and ClearEvaluation paths; read-only to callers.
        /// </summary>
        public EvaluationColors MaximumDeltaColor { get { return _maximumdeltacolor; } }

        private double _maximumpercent = double.NaN;
        public double MaximumPercent
        {
            get { return _maximumpercent; }
            set
            {
                if (_maximumpercent != value)
                {
                    _maximumpercent = value;
                    // Infinite values are treated like NaN and graded White, so they never fall
                    // into the colored ranges.
                    if (!double.IsNaN(_maximumpercent) && !double.IsInfinity(_maximumpercent))
                    {
                        _maximumpercentcolor = EvaluationColors.Green;
                        // Same <= rule as MaximumDelta: a smaller absolute percentage is worse,
                        // and Red, checked last, overrides Yellow.
                        if (System.Math.Abs(_maximumpercent) <= Config.EvaluationLimitMaximumPercentYellow) _maximumpercentcolor = EvaluationColors.Yellow;
                        if (System.Math.Abs(_maximumpercent) <= Config.EvaluationLimitMaximumPercentRed) _maximumpercentcolor = EvaluationColors.Red;
                    }
                    else _maximumpercentcolor = EvaluationColors.White;
                    // Mirrors the combination in the MaximumDelta setter with the roles swapped,
                    // so MaximumIncreaseColor is the same whichever of the two setters runs last.
                    switch (_maximumpercentcolor)
                    {
                        case EvaluationColors.Green:
                            _maximumincreasecolor = EvaluationColors.Green;
                            break;

                        case EvaluationColors.Yellow:
                            if (_maximumdeltacolor == EvaluationColors.Green) _maximumincreasecolor = EvaluationColors.Green;
                            else _maximumincreasecolor = EvaluationColors.Yellow;
                            break;

                        case EvaluationColors.Red:
                            switch (_maximumdeltacolor)
                            {
                                case EvaluationColors.Yellow:
                                    _maximumincreasecolor = EvaluationColors.Yellow;
                                    break;

                                case EvaluationColors.Green:
                                    _maximumincreasecolor = EvaluationColors.Green;
                                    break;

                                default:
                                    _maximumincreasecolor = EvaluationColors.Red;
                                    break;
                            }
                            break;

                        default:
                            // No usable percent color, so the combined color follows the delta
                            // grading.
                            _maximumincreasecolor = _maximumdeltacolor;
                            break;
                    }
                    RaisePropertyChanged(() => MaximumPercent);
                    RaisePropertyChanged(() => MaximumPercentColor);
                    RaisePropertyChanged(() => MaximumIncreaseColor);
                }
            }
        }

        private EvaluationColors _maximumpercentcolor = EvaluationColors.White;
        public EvaluationColors MaximumPercentColor { get { return _maximumpercentcolor; } }

        private EvaluationColors _maximumincreasecolor = EvaluationColors.White;
        /// <summary>
        /// Combined grade of MaximumDelta and MaximumPercent; it is written only by their setters
        /// and by ClearEvaluation.
        /// </summary>
        public EvaluationColors MaximumIncreaseColor { get { return _maximumincreasecolor; } }

        #endregion

        #region Calculation

        /// <summary>
        /// Graded like Deviation: limits are compared with &gt;=, so a larger absolute start delta
        /// is worse, and the limit set depends on the measurement mode at assignment.
        /// </summary>
        private double _calculationstartdelta = double.NaN;
        public double CalculationStartDelta
        {
            get { return _calculationstartdelta; }
            set
            {
                if (_calculationstartdelta != value)
                {
                    _calculationstartdelta = value;
                    if (!double.IsNaN(_calculationstartdelta))
                    {
                        _calculationstartdeltacolor = EvaluationColors.Green;
                        switch (_tqmeasurementmode)
                        {
                            case TQMeasurementModes.Conductivity:
                                // With a yellow limit of 2 and a red limit of 5, a start delta of
                                // -3 has absolute value 3 and ends Yellow; 6 ends Red.
                                if (System.Math.Abs(_calculationstartdelta) >= Config.EvaluationLimitStartDeltaConductivityYellow) _calculationstartdeltacolor = EvaluationColors.Yellow;
                                if (System.Math.Abs(_calculationstartdelta) >= Config.EvaluationLimitStartDeltaConductivityRed) _calculationstartdeltacolor = EvaluationColors.Red;
                                break;

                            case TQMeasurementModes.Fluorescence:
                                if (System.Math.Abs(_calculationstartdelta) >= Config.EvaluationLimitStartDeltaFluorescenceYellow) _calculationstartdeltacolor = EvaluationColors.Yellow;
                                if (System.Math.Abs(_calculationstartdelta) >= Config.EvaluationLimitStartDeltaFluorescenceRed) _calculationstartdeltacolor = EvaluationColors.Red;
                                break;

                            default:
                                _calculationstartdeltacolor = EvaluationColors.White;
                                break;
                        }
                    }
                    else _calculationstartdeltacolor = EvaluationColors.White;
                    RaisePropertyChanged(() => CalculationStartDelta);
                    RaisePropertyChanged(() => CalculationStartDeltaColor);
                }
            }
        }

        private EvaluationColors _calculationstartdeltacolor = EvaluationColors.White;
        public EvaluationColors CalculationStartDeltaColor { get { return _calculationstartdeltacolor; } }

        /// <summary>
        /// Same grading rule as CalculationStartDelta, using the end-delta limits for each mode.
        /// </summary>
        private double _calculationenddelta = double.NaN;
        public double CalculationEndDelta
        {
            get { return _calculationenddelta; }
            set
            {
                if (_calculationenddelta != value)
                {
                    _calculationenddelta = value;
                    if (!double.IsNaN(_calculationenddelta))
                    {
                        _calculationenddeltacolor = EvaluationColors.Green;
                        switch (_tqmeasurementmode)
                        {
                            case TQMeasurementModes.Conductivity:
                                // Red is tested after Yellow, so a value past both limits ends
                                // Red; a mode other than the two named ones gives White.
                                if (System.Math.Abs(_calculationenddelta) >= Config.EvaluationLimitEndDeltaConductivityYellow) _calculationenddeltacolor = EvaluationColors.Yellow;
                                if (System.Math.Abs(_calculationenddelta) >= Config.EvaluationLimitEndDeltaConductivityRed) _calculationenddeltacolor = EvaluationColors.Red;
                                break;

                            case TQMeasurementModes.Fluorescence:
                                if (System.Math.Abs(_calculationenddelta) >= Config.EvaluationLimitEndDeltaFluorescenceYellow) _calculationenddeltacolor = EvaluationColors.Yellow;
                                if (System.Math.Abs(_calculationenddelta) >= Config.EvaluationLimitEndDeltaFluorescenceRed) _calculationenddeltacolor = EvaluationColors.Red;
                                break;

                            default:
                                _calculationenddeltacolor = EvaluationColors.White;
                                break;
                        }
                    }
                    else _calculationenddeltacolor = EvaluationColors.White;
                    RaisePropertyChanged(() => CalculationEndDelta);
                    RaisePropertyChanged(() => CalculationEndDeltaColor);
                }
            }
        }

        private EvaluationColors _calculationenddeltacolor = EvaluationColors.White;
        public EvaluationColors CalculationEndDeltaColor { get { return _calculationenddeltacolor; } }

        #endregion

        #endregion

        #region Tracer Requirement Calculation

        /// <summary>
        /// Empty when the sensor is inactive or no maximum delta is set, so inactive rows show no
        /// figures.
        /// </summary>
        public string TracerRequirementCalculationMaxDeltaText
        {
            get
            {
                if (IsActive && !double.IsNaN(MaximumDelta)) return TQConvertObject.Instance.ValueText(MaximumDelta, _tqmeasurementmode);
                else return string.Empty;
            }
        }

        /// <summary>
        /// Setting the property also recomputes the two requirement colors; no notification is
        /// raised for the peak value or its text.
        /// </summary>
        public double _tracerrequirementcalculationpeak = double.NaN;
        public double TracerRequirementCalculationPeak
        {
            get { return _tracerrequirementcalculationpeak; }
            set
            {
                _tracerrequirementcalculationpeak = value;
                UpdateTracerRequirementCalculationColors();
            }
        }

        public string TracerRequirementCalculationPeakText
        {
            get
            {
                // Formatted in the unit of the current mode; empty when inactive or not set.
                if (IsActive && !double.IsNaN(TracerRequirementCalculationPeak)) return TQConvertObject.Instance.ValueText(TracerRequirementCalculationPeak, _tqmeasurementmode);
                else return string.Empty;
            }
        }

        /// <summary>
        /// Auto-property without change notification; bindings on its text only refresh when asked.
        /// </summary>
        public double TracerRequirementCalculationIncreaseRate { get; set; } = double.NaN;

        public string TracerRequirementCalculationIncreaseRateText
        {
            get
            {
                // Only activity is checked here, so a NaN rate is passed to the formatter as is.
                if (IsActive) return TQConvertObject.Instance.IncreaseRate(TracerRequirementCalculationIncreaseRate, _tqmeasurementmode);
                else return string.Empty;
            }
        }

        /// <summary>
        /// Like the peak, assigning this recomputes and raises the requirement colors but raises no
        /// notification for the value itself.
        /// </summary>
        private double _tracerrequirementcalculationbasevalue = double.NaN;
        public double TracerRequirementCalculationBaseValue
        {
            get { return _tracerrequirementcalculationbasevalue; }
            set
            {
                _tracerrequirementcalculationbasevalue = value;
                UpdateTracerRequirementCalculationColors();
            }
        }

        public string TracerRequirementCalculationBaseValueText
        {
            get
            {
                if (IsActive && !double.IsNaN(TracerRequirementCalculationBaseValue))
                {
                    double baseValue = TracerRequirementCalculationBaseValue;
                    return TQConvertObject.Instance.ValueText(baseValue, _tqmeasurementmode);
                }
                else return string.Empty;
            }
        }

        public string TracerRequirementCalculationBaseValueIncreaseValueText
        {
            get
            {
                // All three conditions must hold: a base value, a positive maximum delta and a
                // discharge. A NaN maximum delta fails the > 0 test, so the text is then empty.
                if (IsActive && !double.IsNaN(TracerRequirementCalculationBaseValue) && MaximumDelta > 0 && !double.IsNaN(Discharge))
                {
                    double newBaseValue = TracerRequirementCalculationBaseValue;
                    // Adds the configured fixed increase for the mode; modes other than the two
                    // named ones use the conductivity increase. A base of 200 with an increase of
                    // 50 shows 250.
                    switch (_tqmeasurementmode)
                    {
                        case TQMeasurementModes.Conductivity:
                            newBaseValue += Config.TracerRequirementCalculationIncreaseConductivity;
                            break;

                        case TQMeasurementModes.Fluorescence:
                            newBaseValue += Config.TracerRequirementCalculationIncreaseFluorescence;
                            break;

                        default:
                            newBaseValue += Config.TracerRequirementCalculationIncreaseConductivity;
                            break;
                    }
                    return TQConvertObject.Instance.ValueText(newBaseValue, _tqmeasurementmode);
                }
                else return string.Empty;
            }
        }

        public string TracerRequirementCalculationBaseValueIncreasePercentText
        {
            get
            {
                // Same preconditions as the fixed-increase text.
                if (IsActive && !double.IsNaN(TracerRequirementCalculationBaseValue) && MaximumDelta > 0 && !double.IsNaN(Discharge))
                {
                    double newBaseValue = TracerRequirementCalculationBaseValue;
                    switch (_tqmeasurementmode)
                    {
                        case TQMeasurementModes.Conductivity:
                            // Raises the base value by the configured percentage: 200 with 10
                            // percent gives 200 + 200 × 10 / 100 = 220.
                            newBaseValue += newBaseValue * Config.TracerRequirementCalculationPercent / 100.0;
                            break;

                        case TQMeasurementModes.Fluorescence:
                            // Fluorescence has no percentage requirement, so the text is always
                            // empty in that mode.
                            return string.Empty;

                        default:
                            newBaseValue += newBaseValue * Config.TracerRequirementCalculationPercent / 100.0;
                            break;
                    }
                    return TQConvertObject.Instance.ValueText(newBaseValue, _tqmeasurementmode);
                }
                else return string.Empty;
            }
        }

        /// <summary>
        /// Set only by UpdateTracerRequirementCalculationColors; White means not graded.
        /// </summary>
        private EvaluationColors _tracerrequirementcalculationbasevalueincreasevaluecolor = EvaluationColors.White;
        public EvaluationColors TracerRequirementCalculationBaseValueIncreaseValueColor { get { return _tracerrequirementcalculationbasevalueincreasevaluecolor; } }

        private EvaluationColors _tracerrequirementcalculationbasevalueincreasepercentcolor = EvaluationColors.White;
        public EvaluationColors TracerRequirementCalculationBaseValueIncreasePercentColor { get { return _tracerrequirementcalculationbasevalueincreasepercentcolor; } }

        #endregion

        #region Curve Lines

        /// <summary>
        /// BaseValueText dereferences this object and its line points, so it must be non-null
        /// before that text is read.
        /// </summary>
        private TQBaseValueObject _basevalue = null;
        public TQBaseValueObject BaseValue
        {
            get { return _basevalue; }
            set
            {
                _basevalue = value;
                RaisePropertyChanged(() => BaseValue);
                // The text is derived from this object, so it is raised with it.
                RaisePropertyChanged(() => BaseValueText);
            }
        }

        public string BaseValueText
        {
            get
            {
                // Equal start and end values show one value; otherwise a "bottom - top" range is
                // shown.
                if (_basevalue.LinePointStart.Value == _basevalue.LinePointEnd.Value)
                {
                    switch (_tqmeasurementmode)
                    {
                        case TQMeasurementModes.Conductivity:
                            // Conductivity values are formatted with trim: true, voltage values
                            // without it.
                            return UnitConductivityList.Instance.ValueFromBaseAsString(_basevalue.LinePointStart.Value, trim: true);

                        case TQMeasurementModes.Fluorescence:
                            return UnitVoltageList.Instance.ValueFromBaseAsString(_basevalue.LinePointStart.Value);

                        default:
                            return UnitConductivityList.Instance.ValueFromBaseAsString(_basevalue.LinePointStart.Value, trim: true);
                    }
                }
                else
                {
                    string bottom = string.Empty, top = string.Empty;
                    switch (_tqmeasurementmode)
                    {
                        case TQMeasurementModes.Conductivity:
                            bottom = UnitConductivityList.Instance.ValueFromBaseAsString(_basevalue.LinePointStart.Value, trim: true);
                            top = UnitConductivityList.Instance.ValueFromBaseAsString(_basevalue.LinePointEnd.Value, trim: true);
                            break;

                        case TQMeasurementModes.Fluorescence:
                            bottom = UnitVoltageList.Instance.ValueFromBaseAsString(_basevalue.LinePointStart.Value);
                            top = UnitVoltageList.Instance.ValueFromBaseAsString(_basevalue.LinePointEnd.Value);
                            break;

                        default:
                            bottom = UnitConductivityList.Instance.ValueFromBaseAsString(_basevalue.LinePointStart.Value, trim: true);
                            top = UnitConductivityList.Instance.ValueFromBaseAsString(_basevalue.LinePointEnd.Value, trim: true);
                            break;
                    }
                    // Both ends empty gives an empty text. If only one end is empty, Trim removes
                    // the outer space only: an empty bottom and top "5" give " - 5", trimmed to "-
                    // 5".
                    if (string.IsNullOrEmpty(bottom) && string.IsNullOrEmpty(top)) return "";
                    else return string.Format("{0} - {1}", bottom, top).Trim();
                }
            }
        }

        /// <summary>
        /// ConstantRateText reads Offset from this object, so it must be non-null before that text
        /// is read.
        /// </summary>
        private TQConstantRateObject _constantrate = null;
        public TQConstantRateObject ConstantRate
        {
            get { return _constantrate; }
            set
            {
                _constantrate = value;
                RaisePropertyChanged(() => ConstantRate);
                RaisePropertyChanged(() => ConstantRateText);
            }
        }

        public string ConstantRateText
        {
            get
            {
                // Only the offset is shown, in conductivity units, or voltage units for
                // fluorescence; modes other than the two named ones fall back to conductivity.
                switch (_tqmeasurementmode)
                {
                    case TQMeasurementModes.Conductivity:
                        return UnitConductivityList.Instance.ValueFromBaseAsString(_constantrate.Offset);

                    case TQMeasurementModes.Fluorescence:
                        return UnitVoltageList.Instance.ValueFromBaseAsString(_constantrate.Offset);

                    default:
                        return UnitConductivityList.Instance.ValueFromBaseAsString(_constantrate.Offset);
                }
            }
        }

        #endregion

        /// <summary>
        /// Chooses limits, units and formulas throughout; changing it does not regrade stored
        /// values or raise the text properties that depend on it.
        /// </summary>
        private TQMeasurementModes _tqmeasurementmode = TQMeasurementModes.Conductivity;
        public TQMeasurementModes TQMeasurementMode
        {
            get { return _tqmeasurementmode; }
            set
            {
                _tqmeasurementmode = value;
                RaisePropertyChanged(() => TQMeasurementMode);
            }
        }

        #endregion

        /// <summary>
        /// Lets bindings fetch localized texts by key through the object itself.
        /// </summary>
        public string this[string index] { get { return LngMng.GetString(index); } }

        /// <summary>
        /// Read on every access, so every grading uses the limits current at that moment.
        /// </summary>
        public ConfigObject Config { get { return ConfigObject.Instance; } }

        public ConfigSession ConfigSession { get { return ConfigSession.Instance; } }

        #endregion

        #region Construction

        /// <summary>
        /// Sensor is set first because the mediator-broadcasting setters read its ID, and the mode
        /// is set before BaseValue and ConstantRate so their texts use the right units when read.
        /// </summary>
        public TQMeasurementResultObject(TQSensorObject sensor, TQMeasurementModes tqmeasurementmode, TQBaseValueObject basevalue, TQConstantRateObject constantrate)
        {
            Sensor = sensor;
            TQMeasurementMode = tqmeasurementmode;
            BaseValue = basevalue;
            ConstantRate = constantrate;
        }

        /// <summary>
        /// Lets bindings reread BaseValueText when the line points of the current BaseValue change,
        /// since its setter only reports a replaced object.
        /// </summary>
        public void UpdateValues()
        {
            RaisePropertyChanged(() => BaseValueText);
        }

        /// <summary>
        /// Writes the backing fields directly, so no PropertyChanged is raised and bindings keep
        /// showing old values until the next notification. Because NaN != NaN, the next assignment
        /// to any of these setters, NaN included, passes their change guards and regrades.
        /// </summary>
        public void ClearEvaluation()
        {
            _deviationcolor = EvaluationColors.White;

            _calculationstartdelta = double.NaN;

            _maximumdelta = double.NaN;
            _maximumdeltacolor = EvaluationColors.White;
            _maximumpercent = double.NaN;
            _maximumpercentcolor = EvaluationColors.White;
            _maximumincreasecolor = EvaluationColors.White;

            _calculationenddelta = double.NaN;
            _calculationenddeltacolor = EvaluationColors.White;
        }

        public void ClearTracerRequirementCalculation()
        {
            // The increase rate is an auto-property, so clearing it raises no notification.
            TracerRequirementCalculationIncreaseRate = double.NaN;

            // Goes through the setter, so the requirement colors are reset to White and raised.
            TracerRequirementCalculationBaseValue = double.NaN;
        }

        /// <summary>
        /// Set while restoring stored results so BackgroundOffsetTime stores offsets without
        /// broadcasting a shift.
        /// </summary>
        public bool Loading { get; set; } = false;

        /// <summary>
        /// Grades whether the peak reaches the required level above the base value: Red when it
        /// falls short, Green when it reaches or passes it.
        /// </summary>
        public void UpdateTracerRequirementCalculationColors()
        {
            // Both colors start White so any early return or unhandled mode leaves them ungraded.
            _tracerrequirementcalculationbasevalueincreasevaluecolor = EvaluationColors.White;
            _tracerrequirementcalculationbasevalueincreasepercentcolor = EvaluationColors.White;

            // The finally block raises both colors even after the early return, so bindings also
            // see a reset to White.
            try
            {
                // Any missing input ends grading with both colors White. A change in Discharge
                // alone does not rerun this method.
                if (double.IsNaN(TracerRequirementCalculationBaseValue) || double.IsNaN(TracerRequirementCalculationPeak) || double.IsNaN(Discharge)) return;
                double newBaseValue = TracerRequirementCalculationBaseValue;
                switch (_tqmeasurementmode)
                {
                    case TQMeasurementModes.Conductivity:
                        newBaseValue += Config.TracerRequirementCalculationIncreaseConductivity;
                        // With base 200, increase 50 and peak 240, the required level is 250 and
                        // 240 < 250 gives Red.
                        if (TracerRequirementCalculationPeak < newBaseValue) _tracerrequirementcalculationbasevalueincreasevaluecolor = EvaluationColors.Red;
                        else _tracerrequirementcalculationbasevalueincreasevaluecolor = EvaluationColors.Green;

                        newBaseValue = TracerRequirementCalculationBaseValue;
                        // Recomputed from the unchanged base: with 10 percent the level is 220,
                        // and the peak of 240 reaches it, giving Green.
                        newBaseValue += newBaseValue * Config.TracerRequirementCalculationPercent / 100.0;
                        if (TracerRequirementCalculationPeak < newBaseValue) _tracerrequirementcalculationbasevalueincreasepercentcolor = EvaluationColors.Red;
                        else _tracerrequirementcalculationbasevalueincreasepercentcolor = EvaluationColors.Green;
                        break;

                    case TQMeasurementModes.Fluorescence:
                        // Fluorescence grades only the fixed increase; the percent color stays
                        // White. Modes other than the two named ones leave both colors White.
                        newBaseValue += Config.TracerRequirementCalculationIncreaseFluorescence;
                        if (TracerRequirementCalculationPeak < newBaseValue) _tracerrequirementcalculationbasevalueincreasevaluecolor = EvaluationColors.Red;
                        else _tracerrequirementcalculationbasevalueincreasevaluecolor = EvaluationColors.Green;
                        break;
                }
            }
            finally
            {
                RaisePropertyChanged(() => TracerRequirementCalculationBaseValueIncreaseValueColor);
                RaisePropertyChanged(() => TracerRequirementCalculationBaseValueIncreasePercentColor);
            }
        }

        #endregion
    }
}

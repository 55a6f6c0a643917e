/*
 * Holds the user settings for calibration evaluation, tracer requirement calculation, uncertainty
 * inputs and assessment limits. It also holds the column visibility toggles of the measurement and
 * calibration-setup data grids. All of these are bindable properties on the MvvmCross notify base.
 * Each setter stores into a backing field and raises PropertyChanged, and some setters skip that
 * when the value is unchanged. Two kinds of getter return false while a module flag on the shared
 * ConfigSession singleton is off, the three effective assessment limits are derived from the
 * assessment mode, and most grid toggles also broadcast a filter-update message tagged with the
 * grid's data type.
 */
using MvvmCross.ViewModels;
using Commander.Core.Base.Helpers.TQ;
using Melvato.Core.Common.Helpers.Mediators;

namespace Commander.Core.Base.Model.Config
{
    public sealed partial class ConfigObject : MvxNotifyPropertyChanged
    {
        #region Evaluation Calibration (was "Calibration Setup" previously)

        /// <summary>
        /// The evaluation calibration setters in this region assign and notify on every set, with
        /// no equality check. A binding that writes back an unchanged value therefore still raises
        /// PropertyChanged each time.
        /// </summary>
        public double EvaluationCalibrationRangePercentRed
        {
            get { return _evaluationcalibrationrangepercentred; }
            set
            {
                _evaluationcalibrationrangepercentred = value;
                RaisePropertyChanged(() => EvaluationCalibrationRangePercentRed);
            }
        }

        /// <summary>
        /// The yellow percent is a separate field from the red percent above. No ordering between
        /// the two, and no 0 to 100 range, is enforced here.
        /// </summary>
        public double EvaluationCalibrationRangePercentYellow
        {
            get { return _evaluationcalibrationrangepercentyellow; }
            set
            {
                _evaluationcalibrationrangepercentyellow = value;
                RaisePropertyChanged(() => EvaluationCalibrationRangePercentYellow);
            }
        }

        /// <summary>
        /// Base values exist for conductivity and fluorescence, each in a red and a yellow variant,
        /// giving four base settings. Any double, including negatives or NaN, is stored as given.
        /// </summary>
        public double EvaluationCalibrationBaseValueConductivityRed
        {
            get { return _evaluationcalibrationbasevalueconductivityred; }
            set
            {
                _evaluationcalibrationbasevalueconductivityred = value;
                RaisePropertyChanged(() => EvaluationCalibrationBaseValueConductivityRed);
            }
        }
        /// <summary>
        /// Yellow counterpart of the red conductivity base value; it is independent of the red one
        /// and of the conductivity maximum values below.
        /// </summary>
        public double EvaluationCalibrationBaseValueConductivityYellow
        {
            get { return _evaluationcalibrationbasevalueconductivityyellow; }
            set
            {
                _evaluationcalibrationbasevalueconductivityyellow = value;
                RaisePropertyChanged(() => EvaluationCalibrationBaseValueConductivityYellow);
            }
        }

        /// <summary>
        /// Fluorescence base values follow the same red/yellow split as conductivity and, like
        /// them, are stored without checks.
        /// </summary>
        public double EvaluationCalibrationBaseValueFluorescenceRed
        {
            get { return _evaluationcalibrationbasevaluefluorescencered; }
            set
            {
                _evaluationcalibrationbasevaluefluorescencered = value;
                RaisePropertyChanged(() => EvaluationCalibrationBaseValueFluorescenceRed);
            }
        }
        public double EvaluationCalibrationBaseValueFluorescenceYellow
        {
            get { return _evaluationcalibrationbasevaluefluorescenceyellow; }
            set
            {
                _evaluationcalibrationbasevaluefluorescenceyellow = value;
                RaisePropertyChanged(() => EvaluationCalibrationBaseValueFluorescenceYellow);
            }
        }

        /// <summary>
        /// Maximum values mirror the four base values. No check here keeps a maximum above its
        /// matching base value, so a reversed pair is stored as entered.
        /// </summary>
        public double EvaluationCalibrationMaximumValueConductivityRed
        {
            get { return _evaluationcalibrationmaximumvalueconductivityred; }
            set
            {
                _evaluationcalibrationmaximumvalueconductivityred = value;
                RaisePropertyChanged(() => EvaluationCalibrationMaximumValueConductivityRed);
            }
        }
        public double EvaluationCalibrationMaximumValueConductivityYellow
        {
            get { return _evaluationcalibrationmaximumvalueconductivityyellow; }
            set
            {
                _evaluationcalibrationmaximumvalueconductivityyellow = value;
                RaisePropertyChanged(() => EvaluationCalibrationMaximumValueConductivityYellow);
            }
        }

        /// <summary>
        /// Fluorescence maximum values complete the four maximum settings; each setter raises only
        /// its own property name.
        /// </summary>
        public double EvaluationCalibrationMaximumValueFluorescenceRed
        {
            get { return _evaluationcalibrationmaximumvaluefluorescencered; }
            set
            {
                _evaluationcalibrationmaximumvaluefluorescencered = value;
                RaisePropertyChanged(() => EvaluationCalibrationMaximumValueFluorescenceRed);
            }
        }
        public double EvaluationCalibrationMaximumValueFluorescenceYellow
        {
            get { return _evaluationcalibrationmaximumvaluefluorescenceyellow; }
            set
            {
                _evaluationcalibrationmaximumvaluefluorescenceyellow = value;
                RaisePropertyChanged(() => EvaluationCalibrationMaximumValueFluorescenceYellow);
            }
        }

        #endregion

        #region Tracer Requirement Calculation

        /// <summary>
        /// The tracer requirement setters compare with != before storing, so reassigning the same
        /// value raises nothing. Because != between two NaN doubles is true, assigning NaN over NaN
        /// still stores and raises.
        /// </summary>
        public double TracerRequirementCalculationIncreaseConductivity
        {
            get { return _tracerrequirementcalculationincreaseconductivity; }
            set
            {
                if(_tracerrequirementcalculationincreaseconductivity != value)
                {
                    _tracerrequirementcalculationincreaseconductivity = value;
                    RaisePropertyChanged(() => TracerRequirementCalculationIncreaseConductivity);
                }
            }
        }

        /// <summary>
        /// Fluorescence counterpart of the conductivity increase above, with the same change-only
        /// notification.
        /// </summary>
        public double TracerRequirementCalculationIncreaseFluorescence
        {
            get { return _tracerrequirementcalculationincreasefluorescence; }
            set
            {
                if (_tracerrequirementcalculationincreasefluorescence != value)
                {
                    _tracerrequirementcalculationincreasefluorescence = value;
                    RaisePropertyChanged(() => TracerRequirementCalculationIncreaseFluorescence);
                }
            }
        }

        /// <summary>
        /// Stored as given; nothing clamps it to a percent range or ties it to the two increase
        /// values.
        /// </summary>
        public double TracerRequirementCalculationPercent
        {
            get { return _tracerrequirementcalculationpercent; }
            set
            {
                if (_tracerrequirementcalculationpercent != value)
                {
                    _tracerrequirementcalculationpercent = value;
                    RaisePropertyChanged(() => TracerRequirementCalculationPercent);
                }
            }
        }

        #endregion

        #region Uncertainty

        /// <summary>
        /// The getter reads the ConfigSession singleton's ModuleUncertainty flag on every access,
        /// so the visible value depends on state held outside this object.
        /// </summary>
        public bool UncertaintyShow
        {
            get
            {
                //---------------------------------------------
                //DO NOT ALLOW UNCERTAINTY IF NOT UNLOCKED
                //---------------------------------------------
                if (!ConfigSession.Instance.ModuleUncertainty) return false;
                // The stored value survives while the module is locked. Example: set true while
                // ModuleUncertainty is false, and reads return false; once the flag becomes true,
                // the next read returns true. This class raises no notification when the flag
                // itself changes, so bound views only see it on their next read.
                return _uncertaintyshow;
            }
            set
            {
                // The setter does not consult the module flag. The notification therefore fires
                // even when the getter will keep returning false.
                _uncertaintyshow = value;
                RaisePropertyChanged(() => UncertaintyShow);
            }
        }

        public bool UncertaintyShowParamList
        {
            get { return _uncertaintyshowparamlist; }
            set
            {
                _uncertaintyshowparamlist = value;
                // The session copy is written before the notification is raised, so a handler that
                // reads ConfigSession.Instance.UncertaintyShowParamList during the event already
                // sees the new value.
                ConfigSession.Instance.UncertaintyShowParamList = value;
                RaisePropertyChanged(() => UncertaintyShowParamList);
            }
        }

        /// <summary>
        /// From here the uncertainty inputs come in conductivity/fluorescence pairs where both
        /// apply. Like the evaluation values, they store and notify on every assignment without
        /// range checks.
        /// </summary>
        public double UncertaintyConductivityUncertaintyTracerAmount
        {
            get { return _uncertaintyconductivityuncertaintytraceramount; }
            set
            {
                _uncertaintyconductivityuncertaintytraceramount = value;
                RaisePropertyChanged(() => UncertaintyConductivityUncertaintyTracerAmount);
            }
        }

        public double UncertaintyFluorescenceUncertaintyTracerAmount
        {
            get { return _uncertaintyFluorescenceuncertaintytraceramount; }
            set
            {
                _uncertaintyFluorescenceuncertaintytraceramount = value;
                RaisePropertyChanged(() => UncertaintyFluorescenceUncertaintyTracerAmount);
            }
        }

        /// <summary>
        /// A single limit shared by both measurement types, unlike the paired inputs around it.
        /// </summary>
        public double UncertaintyLimit
        {
            get { return _uncertaintylimit; }
            set
            {
                _uncertaintylimit = value;
                RaisePropertyChanged(() => UncertaintyLimit);
            }
        }

        /// <summary>
        /// A plain stored value; the getter applies no module gating, unlike UncertaintyShow.
        /// </summary>
        public double UncertaintyMixingOneProbeOnly
        {
            get
            {
                return _uncertaintymixingoneprobeonly;
            }
            set
            {
                _uncertaintymixingoneprobeonly = value;
                RaisePropertyChanged(() => UncertaintyMixingOneProbeOnly);
            }
        }

        /// <summary>
        /// The interval time, tracer loss, flow steadiness and residual error inputs that follow
        /// are single values, not split by measurement type.
        /// </summary>
        public double UncertaintyIntervalTime
        {
            get { return _uncertaintyintervaltime; }
            set
            {
                _uncertaintyintervaltime = value;
                RaisePropertyChanged(() => UncertaintyIntervalTime);
            }
        }

        public double UncertaintyTracerLoss
        {
            get { return _uncertaintytracerloss; }
            set
            {
                _uncertaintytracerloss = value;
                RaisePropertyChanged(() => UncertaintyTracerLoss);
            }
        }

        public double UncertaintyFlowSteadiness
        {
            get { return _uncertaintyflowsteadiness; }
            set
            {
                _uncertaintyflowsteadiness = value;
                RaisePropertyChanged(() => UncertaintyFlowSteadiness);
            }
        }

        public double UncertaintyResidualErrors
        {
            get { return _uncertaintyresidualerrors; }
            set
            {
                _uncertaintyresidualerrors = value;
                RaisePropertyChanged(() => UncertaintyResidualErrors);
            }
        }

        /// <summary>
        /// UncertaintyTemperature and UncertaintyDeltaTemperature are independent fields, and no
        /// relation between them is enforced here.
        /// </summary>
        public double UncertaintyTemperature
        {
            get { return _uncertaintytemperature; }
            set
            {
                _uncertaintytemperature = value;
                RaisePropertyChanged(() => UncertaintyTemperature);
            }
        }

        public double UncertaintyDeltaTemperature
        {
            get { return _uncertaintydeltatemperature; }
            set
            {
                _uncertaintydeltatemperature = value;
                RaisePropertyChanged(() => UncertaintyDeltaTemperature);
            }
        }

        /// <summary>
        /// The resolution properties expose the backing fields under their own spelling, so code
        /// that touches the fields directly must use the field names, not the property names.
        /// </summary>
        public double UncertaintyConductivityResolutionProbe
        {
            get { return _uncertaintyconductivityresultionprobe; }
            set
            {
                _uncertaintyconductivityresultionprobe = value;
                RaisePropertyChanged(() => UncertaintyConductivityResolutionProbe);
            }
        }

        public double UncertaintyFluorescenceResolutionProbe
        {
            get { return _uncertaintyFluorescenceresultionprobe; }
            set
            {
                _uncertaintyFluorescenceresultionprobe = value;
                RaisePropertyChanged(() => UncertaintyFluorescenceResolutionProbe);
            }
        }

        /// <summary>
        /// The flask and pipette tolerances are kept separately per measurement type, giving four
        /// tolerance settings in all.
        /// </summary>
        public double UncertaintyConductivityToleranceFlask
        {
            get { return _uncertaintyconductivitytoleranceflask; }
            set
            {
                _uncertaintyconductivitytoleranceflask = value;
                RaisePropertyChanged(() => UncertaintyConductivityToleranceFlask);
            }
        }

        public double UncertaintyFluorescenceToleranceFlask
        {
            get { return _uncertaintyfluorescencetoleranceflask; }
            set
            {
                _uncertaintyfluorescencetoleranceflask = value;
                RaisePropertyChanged(() => UncertaintyFluorescenceToleranceFlask);
            }
        }

        public double UncertaintyConductivityTolerancePipette
        {
            get { return _uncertaintyconductivitytolerancepipette; }
            set
            {
                _uncertaintyconductivitytolerancepipette = value;
                RaisePropertyChanged(() => UncertaintyConductivityTolerancePipette);
            }
        }

        public double UncertaintyFluorescenceTolerancePipette
        {
            get { return _uncertaintyfluorescencetolerancepipette; }
            set
            {
                _uncertaintyfluorescencetolerancepipette = value;
                RaisePropertyChanged(() => UncertaintyFluorescenceTolerancePipette);
            }
        }

        /// <summary>
        /// The operator uncertainty is paired per measurement type, like the calibration solution
        /// uncertainty that follows.
        /// </summary>
        public double UncertaintyConductivityUncertaintyOperator
        {
            get { return _uncertaintyconductivityuncertaintyoperator; }
            set
            {
                _uncertaintyconductivityuncertaintyoperator = value;
                RaisePropertyChanged(() => UncertaintyConductivityUncertaintyOperator);
            }
        }
        public double UncertaintyFluorescenceUncertaintyOperator
        {
            get { return _uncertaintyfluorescenceuncertaintyoperator; }
            set
            {
                _uncertaintyfluorescenceuncertaintyoperator = value;
                RaisePropertyChanged(() => UncertaintyFluorescenceUncertaintyOperator);
            }
        }

        /// <summary>
        /// The calibration solution uncertainty is stored per measurement type and notifies on
        /// every set, like the other uncertainty inputs.
        /// </summary>
        public double UncertaintyConductivityUncertaintyCalibrationSolution
        {
            get { return _uncertaintyconductivityuncertaintycalibrationsolution; }
            set
            {
                _uncertaintyconductivityuncertaintycalibrationsolution = value;
                RaisePropertyChanged(() => UncertaintyConductivityUncertaintyCalibrationSolution);
            }
        }

        public double UncertaintyFluorescenceUncertaintyCalibrationSolution
        {
            get { return _uncertaintyfluorescenceuncertaintycalibrationsolution; }
            set
            {
                _uncertaintyfluorescenceuncertaintycalibrationsolution = value;
                RaisePropertyChanged(() => UncertaintyFluorescenceUncertaintyCalibrationSolution);
            }
        }

        #region Assessment

        /// <summary>
        /// Changing the mode also re-announces the three effective limits, because their getters
        /// switch on the mode. Without those notifications, bound views would keep showing the
        /// previous mode's limits. When the value is unchanged, none of the four notifications is
        /// raised.
        /// </summary>
        public TQUncertaintyAssessmentModes UncertaintyAssessmentMode
        {
            get { return _uncertaintyassessmentmode; }
            set
            {
                if (_uncertaintyassessmentmode != value)
                {
                    _uncertaintyassessmentmode = value;
                    RaisePropertyChanged(() => UncertaintyAssessmentMode);
                    RaisePropertyChanged(() => UncertaintyAssessmentLimitExcellent);
                    RaisePropertyChanged(() => UncertaintyAssessmentLimitGood);
                    RaisePropertyChanged(() => UncertaintyAssessmentLimitFair);
                }
            }
        }

        /// <summary>
        /// Raises both the custom name and the effective name, because the effective getter returns
        /// this field whenever the mode is outside the three fixed modes. In a fixed mode the
        /// effective value does not actually move, but the notification is still sent.
        /// </summary>
        public double UncertaintyAssessmentCustomLimitExcellent
        {
            get { return _uncertaintyassessmentcustomlimitexcellent; }
            set
            {
                if (_uncertaintyassessmentcustomlimitexcellent != value)
                {
                    _uncertaintyassessmentcustomlimitexcellent = value;
                    RaisePropertyChanged(() => UncertaintyAssessmentCustomLimitExcellent);
                    RaisePropertyChanged(() => UncertaintyAssessmentLimitExcellent);
                }
            }
        }
        /// <summary>
        /// This is the limit actually applied. The Melvato, USGS and France modes always return
        /// their fixed constant. Any other mode falls through to the custom field.
        /// </summary>
        public double UncertaintyAssessmentLimitExcellent
        {
            get
            {
                // Only three modes map to fixed constants. There is no default branch, so every
                // other mode value falls through to the custom field below.
                switch (_uncertaintyassessmentmode)
                {
                    case TQUncertaintyAssessmentModes.Melvato:
                        return TQUncertaintyAssessmentConstants.MELVATO_LIMIT_EXCELLENT;
                    case TQUncertaintyAssessmentModes.USGS:
                        return TQUncertaintyAssessmentConstants.USGS_LIMIT_EXCELLENT;
                    case TQUncertaintyAssessmentModes.France:
                        return TQUncertaintyAssessmentConstants.FRANCE_LIMIT_EXCELLENT;
                }
                // Example: in a mode outside the three fixed cases, with a custom excellent value
                // of 2.5, this getter returns 2.5; switching to one of the fixed modes makes it
                // return that mode's constant instead.
                return _uncertaintyassessmentcustomlimitexcellent;
            }
            set
            {
                // Writing the effective limit stores into the custom field even in a fixed mode,
                // where the getter keeps returning the constant. Example: in a fixed mode, set
                // this to 3; the custom field becomes 3, reads still give the constant, and after
                // switching to a non-fixed mode reads give 3. Only the effective name is raised
                // here.
                if (_uncertaintyassessmentcustomlimitexcellent != value)
                {
                    _uncertaintyassessmentcustomlimitexcellent = value;
                    RaisePropertyChanged(() => UncertaintyAssessmentLimitExcellent);
                }
            }
        }

        /// <summary>
        /// Same pattern as the custom excellent limit: a change raises both the custom and the
        /// effective good-limit names.
        /// </summary>
        public double UncertaintyAssessmentCustomLimitGood
        {
            get { return _uncertaintyassessmentcustomlimitgood; }
            set
            {
                if (_uncertaintyassessmentcustomlimitgood != value)
                {
                    _uncertaintyassessmentcustomlimitgood = value;
                    RaisePropertyChanged(() => UncertaintyAssessmentCustomLimitGood);
                    RaisePropertyChanged(() => UncertaintyAssessmentLimitGood);
                }
            }
        }
        public double UncertaintyAssessmentLimitGood
        {
            get
            {
                // Uses the same three fixed modes and the same fall-through as the excellent
                // limit, so the mode-to-limit mapping stays parallel across all three tiers.
                switch (_uncertaintyassessmentmode)
                {
                    case TQUncertaintyAssessmentModes.Melvato:
                        return TQUncertaintyAssessmentConstants.MELVATO_LIMIT_GOOD;
                    case TQUncertaintyAssessmentModes.USGS:
                        return TQUncertaintyAssessmentConstants.USGS_LIMIT_GOOD;
                    case TQUncertaintyAssessmentModes.France:
                        return TQUncertaintyAssessmentConstants.FRANCE_LIMIT_GOOD;
                }
                // Reached only for modes outside the three fixed cases.
                return _uncertaintyassessmentcustomlimitgood;
            }
            set
            {
                // As with the excellent limit, this writes the custom field whatever the mode, and
                // raises only the effective name.
                if (_uncertaintyassessmentcustomlimitgood != value)
                {
                    _uncertaintyassessmentcustomlimitgood = value;
                    RaisePropertyChanged(() => UncertaintyAssessmentLimitGood);
                }
            }
        }

        /// <summary>
        /// A change raises both the custom and the effective fair-limit names, since the effective
        /// getter may return this field.
        /// </summary>
        public double UncertaintyAssessmentCustomLimitFair
        {
            get { return _uncertaintyassessmentcustomlimitfair; }
            set
            {
                if (_uncertaintyassessmentcustomlimitfair != value)
                {
                    _uncertaintyassessmentcustomlimitfair = value;
                    RaisePropertyChanged(() => UncertaintyAssessmentCustomLimitFair);
                    RaisePropertyChanged(() => UncertaintyAssessmentLimitFair);
                }
            }
        }
        public double UncertaintyAssessmentLimitFair
        {
            get
            {
                // Fair-limit counterpart of the switches above; a new fixed mode would need a case
                // in all three getters to avoid falling through to the custom values.
                switch (_uncertaintyassessmentmode)
                {
                    case TQUncertaintyAssessmentModes.Melvato:
                        return TQUncertaintyAssessmentConstants.MELVATO_LIMIT_FAIR;
                    case TQUncertaintyAssessmentModes.USGS:
                        return TQUncertaintyAssessmentConstants.USGS_LIMIT_FAIR;
                    case TQUncertaintyAssessmentModes.France:
                        return TQUncertaintyAssessmentConstants.FRANCE_LIMIT_FAIR;
                }
                // Custom fair value, returned only outside the three fixed modes.
                return _uncertaintyassessmentcustomlimitfair;
            }
            set
            {
                // The custom fair field is stored regardless of mode, and only the effective name
                // is announced.
                if (_uncertaintyassessmentcustomlimitfair != value)
                {
                    _uncertaintyassessmentcustomlimitfair = value;
                    RaisePropertyChanged(() => UncertaintyAssessmentLimitFair);
                }
            }
        }

        #endregion

        #endregion

        #region Data Grid

        #region TQ Measurement

        /// <summary>
        /// The measurement-grid column toggles store, raise PropertyChanged and then send
        /// MEDIATOR_DATA_UPDATE_FILTER tagged with DataTypes.TQMeasurement. The data type tells
        /// receivers which grid's column set changed. All of this is skipped when the value is
        /// unchanged, which avoids redundant broadcasts.
        /// </summary>
        public bool TQMeasurementColumnDateTime
        {
            get { return _tqmeasurementcolumndatetime; }
            set
            {
                if (_tqmeasurementcolumndatetime != value)
                {
                    _tqmeasurementcolumndatetime = value;
                    RaisePropertyChanged(() => TQMeasurementColumnDateTime);
                    // Sent after the property notification, so a receiver that reads this property
                    // back gets the new value.
                    Mediator.NotifyColleagues(Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, Helpers.Database.DataTypes.TQMeasurement);
                }
            }
        }

        public bool TQMeasurementColumnOrigin
        {
            get { return _tqmeasurementcolumnorigin; }
            set
            {
                if (_tqmeasurementcolumnorigin != value)
                {
                    _tqmeasurementcolumnorigin = value;
                    RaisePropertyChanged(() => TQMeasurementColumnOrigin);
                    Mediator.NotifyColleagues(Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, Helpers.Database.DataTypes.TQMeasurement);
                }
            }
        }

        public bool TQMeasurementColumnLocation
        {
            get { return _tqmeasurementcolumnlocation; }
            set
            {
                if (_tqmeasurementcolumnlocation != value)
                {
                    _tqmeasurementcolumnlocation = value;
                    RaisePropertyChanged(() => TQMeasurementColumnLocation);
                    Mediator.NotifyColleagues(Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, Helpers.Database.DataTypes.TQMeasurement);
                }
            }
        }

        /// <summary>
        /// The backing field's name differs from the property's; code that touches the field
        /// directly must use the field's spelling.
        /// </summary>
        public bool TQMeasurementColumnWater
        {
            get { return _tqmeasurementcolumnwatern; }
            set
            {
                if (_tqmeasurementcolumnwatern != value)
                {
                    _tqmeasurementcolumnwatern = value;
                    RaisePropertyChanged(() => TQMeasurementColumnWater);
                    Mediator.NotifyColleagues(Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, Helpers.Database.DataTypes.TQMeasurement);
                }
            }
        }

        public bool TQMeasurementColumnSite
        {
            get { return _tqmeasurementcolumnsite; }
            set
            {
                if (_tqmeasurementcolumnsite != value)
                {
                    _tqmeasurementcolumnsite = value;
                    RaisePropertyChanged(() => TQMeasurementColumnSite);
                    Mediator.NotifyColleagues(Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, Helpers.Database.DataTypes.TQMeasurement);
                }
            }
        }

        public bool TQMeasurementColumnDischarge
        {
            get { return _tqmeasurementcolumndischarge; }
            set
            {
                if (_tqmeasurementcolumndischarge != value)
                {
                    _tqmeasurementcolumndischarge = value;
                    RaisePropertyChanged(() => TQMeasurementColumnDischarge);
                }
            }
        }

        /// <summary>
        /// Like the other measurement-grid toggles, it broadcasts the filter update with the
        /// TQMeasurement data type.
        /// </summary>
        public bool TQMeasurementColumnTQMeasurementMode
        {
            get { return _tqmeasurementcolumntqmeasurementmode; }
            set
            {
                if (_tqmeasurementcolumntqmeasurementmode != value)
                {
                    _tqmeasurementcolumntqmeasurementmode = value;
                    RaisePropertyChanged(() => TQMeasurementColumnTQMeasurementMode);
                    Mediator.NotifyColleagues(Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, Helpers.Database.DataTypes.TQMeasurement);
                }
            }
        }

        public bool TQMeasurementColumnInjectionMode
        {
            get
            {
                // While the ModuleTracerConstantRate flag on the session is off, the column reads
                // as hidden whatever was stored.
                if (!ConfigSession.Instance.ModuleTracerConstantRate) return false;
                else return _tqmeasurementcolumninjectionmode;
            }
            set
            {
                // Compares against the stored field, not the gated getter. Example: with the
                // module off and true stored, assigning false changes the field and broadcasts,
                // even though reads returned false before and after.
                if (_tqmeasurementcolumninjectionmode != value)
                {
                    _tqmeasurementcolumninjectionmode = value;
                    RaisePropertyChanged(() => TQMeasurementColumnInjectionMode);
                    Mediator.NotifyColleagues(Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, Helpers.Database.DataTypes.TQMeasurement);
                }
            }
        }

        /// <summary>
        /// The last measurement-grid toggle; it follows the same store, notify and broadcast
        /// sequence.
        /// </summary>
        public bool TQMeasurementColumnAmplifierType
        {
            get { return _tqmeasurementcolumnamplifiertype; }
            set
            {
                if (_tqmeasurementcolumnamplifiertype != value)
                {
                    _tqmeasurementcolumnamplifiertype = value;
                    RaisePropertyChanged(() => TQMeasurementColumnAmplifierType);
                    Mediator.NotifyColleagues(Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, Helpers.Database.DataTypes.TQMeasurement);
                }
            }
        }

        #endregion

        #region TQ Calibration Setup

        /// <summary>
        /// The calibration-setup grid toggles use the same pattern as the measurement grid, but tag
        /// the broadcast with DataTypes.TQCalibrationSetup so only receivers for that grid need to
        /// react.
        /// </summary>
        public bool TQCalibrationSetupColumnDateTime
        {
            get { return _tqcalibrationsetupcolumndatetime; }
            set
            {
                if (_tqcalibrationsetupcolumndatetime != value)
                {
                    _tqcalibrationsetupcolumndatetime = value;
                    RaisePropertyChanged(() => TQCalibrationSetupColumnDateTime);
                    Mediator.NotifyColleagues(Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, Helpers.Database.DataTypes.TQCalibrationSetup);
                }
            }
        }

        public bool TQCalibrationSetupColumnLocation
        {
            get { return _tqcalibrationsetupcolumnlocation; }
            set
            {
                if (_tqcalibrationsetupcolumnlocation != value)
                {
                    _tqcalibrationsetupcolumnlocation = value;
                    RaisePropertyChanged(() => TQCalibrationSetupColumnLocation);
                    Mediator.NotifyColleagues(Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, Helpers.Database.DataTypes.TQCalibrationSetup);
                }
            }
        }

        /// <summary>
        /// Separate from the measurement grid's water column, so the two grids can show different
        /// column sets.
        /// </summary>
        public bool TQCalibrationSetupColumnWater
        {
            get { return _tqcalibrationsetupcolumnwater; }
            set
            {
                if (_tqcalibrationsetupcolumnwater != value)
                {
                    _tqcalibrationsetupcolumnwater = value;
                    RaisePropertyChanged(() => TQCalibrationSetupColumnWater);
                    Mediator.NotifyColleagues(Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, Helpers.Database.DataTypes.TQCalibrationSetup);
                }
            }
        }

        public bool TQCalibrationSetupColumnSite
        {
            get { return _tqcalibrationsetupcolumnsite; }
            set
            {
                if (_tqcalibrationsetupcolumnsite != value)
                {
                    _tqcalibrationsetupcolumnsite = value;
                    RaisePropertyChanged(() => TQCalibrationSetupColumnSite);
                    Mediator.NotifyColleagues(Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, Helpers.Database.DataTypes.TQCalibrationSetup);
                }
            }
        }

        /// <summary>
        /// Measurement-mode column for the calibration-setup grid; it broadcasts with the
        /// calibration-setup data type.
        /// </summary>
        public bool TQCalibrationSetupColumnTQMeasurementMode
        {
            get { return _tqcalibrationsetupcolumntqmeasurementmode; }
            set
            {
                if (_tqcalibrationsetupcolumntqmeasurementmode != value)
                {
                    _tqcalibrationsetupcolumntqmeasurementmode = value;
                    RaisePropertyChanged(() => TQCalibrationSetupColumnTQMeasurementMode);
                    Mediator.NotifyColleagues(Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, Helpers.Database.DataTypes.TQCalibrationSetup);
                }
            }
        }

        public bool TQCalibrationSetupColumnInjectionMode
        {
            get
            {
                // Gated by the same ModuleTracerConstantRate flag as the measurement grid's
                // injection-mode column, so both read as hidden while that module is off.
                if (!ConfigSession.Instance.ModuleTracerConstantRate) return false;
                else return _tqcalibrationsetupcolumninjectionmode;
            }
            set
            {
                // As in the measurement grid, the comparison uses the stored field, so a change
                // made while the module is off is still stored and broadcast.
                if (_tqcalibrationsetupcolumninjectionmode != value)
                {
                    _tqcalibrationsetupcolumninjectionmode = value;
                    RaisePropertyChanged(() => TQCalibrationSetupColumnInjectionMode);
                    Mediator.NotifyColleagues(Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, Helpers.Database.DataTypes.TQCalibrationSetup);
                }
            }
        }

        /// <summary>
        /// The sensors column exists only on the calibration-setup grid and follows the same store,
        /// notify and broadcast sequence.
        /// </summary>
        public bool TQCalibrationSetupColumnSensors
        {
            get { return _tqcalibrationsetupcolumnsensors; }
            set
            {
                if (_tqcalibrationsetupcolumnsensors != value)
                {
                    _tqcalibrationsetupcolumnsensors = value;
                    RaisePropertyChanged(() => TQCalibrationSetupColumnSensors);
                    Mediator.NotifyColleagues(Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, Helpers.Database.DataTypes.TQCalibrationSetup);
                }
            }
        }

        /// <summary>
        /// Base-value column toggle; like every calibration-setup toggle, it broadcasts only when
        /// the stored value actually changes.
        /// </summary>
        public bool TQCalibrationSetupColumnBaseValue
        {
            get { return _tqcalibrationsetupcolumnbasevalue; }
            set
            {
                if (_tqcalibrationsetupcolumnbasevalue != value)
                {
                    _tqcalibrationsetupcolumnbasevalue = value;
                    RaisePropertyChanged(() => TQCalibrationSetupColumnBaseValue);
                    Mediator.NotifyColleagues(Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, Helpers.Database.DataTypes.TQCalibrationSetup);
                }
            }
        }
        #endregion

        #endregion
    }
}

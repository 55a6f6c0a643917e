/*
 * Exposes the measurement, calibration and evaluation settings of an options page as bindable
 * properties on the partial view model. Each setter writes a backing field, sets Modified to true
 * and raises property-changed notifications. Where a setting is picked from a combo box, a
 * matching Selected property turns the raw value into a key/text pair from a lookup dictionary,
 * and writes back through the raw property, so the flag and the notifications are handled in one
 * place. The measurement gap limit is the only value clamped here; it also appears as a zero-based
 * Seek value for a slider, and both are kept in step.
 */
using MvvmCross.Navigation;
using MvvmCross.Converters;
using MvvmCross.Commands;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using Melvato.Core.Common.Helpers.Options;
using Melvato.Core.Common.Helpers.Lists;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.ViewModels;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Database.Converters.TQ;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.App.ViewModels
{
    public partial class TracerOptionsViewModel : ViewModelBase, MvvmCross.ViewModels.IMvxViewModel<ValueReference<OptionsPages>>
    {
        // #########################################
        // PUBLIC PROPERTIES - MEASUREMENT SETTINGS
        // #########################################

        public Boolean MeasurementShowInformation
        {
            // Most options below follow this getter/setter shape: store the value in the field,
            // set Modified, then notify the raw property and, where one exists, its Selected pair.
            // A bound combo box therefore redraws whichever of the two properties the change came
            // through.
            get
            {
                return _measurementshowinformation;
            }
            set
            {
                _measurementshowinformation = value;
                // Modified becomes true on every assignment, even when the new value equals the
                // old one, because nothing here compares the two before writing.
                Modified = true;

                RaisePropertyChanged(() => MeasurementShowInformation);
                // SelectedMeasurementShowInformation has no field of its own and is computed from
                // this Boolean. It must be notified here, or a bound combo box would keep showing
                // the old entry.
                RaisePropertyChanged(() => SelectedMeasurementShowInformation);
            }
        }

        /// <summary>
        /// Returns the shared ShowHideList singleton, which maps each Boolean to its display text.
        /// The same instance backs several other show/hide options in this class.
        /// </summary>
        public Dictionary<Boolean, String> MeasurementShowInformationList
        {
            get
            {
                return ShowHideList.Instance;
            }
        }

        public KeyValuePair<Boolean, String> SelectedMeasurementShowInformation
        {
            get
            {
                // Linear scan for the entry whose key equals the field. A dictionary keyed by
                // Boolean holds at most two entries, so the scan is at most two steps.
                foreach (var i in MeasurementShowInformationList)
                {
                    if (i.Key == _measurementshowinformation)
                    {
                        return i;
                    }
                }

                // Fallback when no key matches. First() returns the first entry the dictionary
                // enumerates and throws if the dictionary is empty. The field is not changed, so
                // the shown entry and the stored value can then differ.
                return MeasurementShowInformationList.First();
            }
            set
            {
                // Only the pair's key is used and its text is ignored. Writing through the public
                // property rather than the field makes sure Modified is set and both notifications
                // fire.
                MeasurementShowInformation = value.Key;
            }
        }

        public TQMeasurementGapModes MeasurementGapMode
        {
            get
            {
                return _measurementgapmode;
            }
            set
            {
                // Same store, flag and notify sequence as the Boolean options, with an enum value
                // in place of a Boolean.
                _measurementgapmode = value;
                Modified = true;

                RaisePropertyChanged(() => MeasurementGapMode);
                RaisePropertyChanged(() => SelectedMeasurementGapMode);
            }
        }

        public Dictionary<TQMeasurementGapModes, String> MeasurementGapModesList
        {
            get
            {
                // Display names for each gap mode come from the shared TQMeasurementGapModesList
                // singleton, keyed by the enum value.
                return TQMeasurementGapModesList.Instance;
            }
        }

        public KeyValuePair<TQMeasurementGapModes, String> SelectedMeasurementGapMode
        {
            get
            {
                foreach (var i in MeasurementGapModesList)
                {
                    // Compares against the MeasurementGapMode property, whose getter just returns
                    // the field, so the outcome is the same as comparing the field directly.
                    if (i.Key == MeasurementGapMode)
                    {
                        return i;
                    }
                }

                // No entry for the current mode: the first dictionary entry is returned, and
                // First() throws if the list is empty.
                return MeasurementGapModesList.First();
            }
            set
            {
                // Assigning a pair goes through MeasurementGapMode, which raises notifications for
                // both the mode and this pair.
                MeasurementGapMode = value.Key;
            }
        }

        public Int32 MeasurementGapLimit
        {
            get
            {
                return _measurementgaplimit;
            }
            set
            {
                // The incoming value is stored first and clamped right after, so the field is
                // always within range by the time notifications fire. For example, if the minimum
                // were 5 and the maximum 60, assigning 70 would store 60 and assigning 2 would
                // store 5.
                _measurementgaplimit = value;

                if (_measurementgaplimit < ConfigConstants.CONFIG_MIN_MEASUREMENT_GAP_LIMIT)
                {
                    _measurementgaplimit = ConfigConstants.CONFIG_MIN_MEASUREMENT_GAP_LIMIT;
                }
                else if (_measurementgaplimit > ConfigConstants.CONFIG_MAX_MEASUREMENT_GAP_LIMIT)
                {
                    _measurementgaplimit = ConfigConstants.CONFIG_MAX_MEASUREMENT_GAP_LIMIT;
                }

                // Modified is set even when clamping leaves the value that was already held.
                Modified = true;

                RaisePropertyChanged(() => MeasurementGapLimit);
                // MeasurementGapLimitSeek is derived from the same field, so it is notified
                // together with the limit to keep a bound slider in step.
                RaisePropertyChanged(() => MeasurementGapLimitSeek);
            }
        }

        public Int32 MeasurementGapLimitSeek
        {
            get
            {
                // Zero-based offset from the minimum, which suits a slider whose range starts at
                // 0. With a minimum of 5, a stored limit of 20 reads as 15, and a stored limit
                // equal to the minimum reads as 0.
                return _measurementgaplimit - ConfigConstants.CONFIG_MIN_MEASUREMENT_GAP_LIMIT;
            }
            set
            {
                // Converts the slider position back to an absolute limit and skips the write when
                // it matches the current one. This avoids setting Modified and raising
                // notifications when nothing changed.
                if (_measurementgaplimit != (value + ConfigConstants.CONFIG_MIN_MEASUREMENT_GAP_LIMIT))
                {
                    // Out-of-range positions are clamped by the MeasurementGapLimit setter, so
                    // reading Seek afterwards can give a different number from the one assigned.
                    MeasurementGapLimit = value + ConfigConstants.CONFIG_MIN_MEASUREMENT_GAP_LIMIT;
                }
            }
        }

        public Boolean MeasurementFluorescenceTemperatureCorrection
        {
            get
            {
                return _measurementfluorescencetemperaturecorrection;
            }
            set
            {
                // Follows the same pattern as the other Boolean options; only its lookup list
                // differs.
                _measurementfluorescencetemperaturecorrection = value;
                Modified = true;

                RaisePropertyChanged(() => MeasurementFluorescenceTemperatureCorrection);
                RaisePropertyChanged(() => SelectedMeasurementFluorescenceTemperatureCorrection);
            }
        }

        public Dictionary<Boolean, String> MeasurementFluorescenceTemperatureCorrectionList
        {
            get
            {
                // Uses the shared OnOffList wording rather than the show/hide texts used by the
                // other Boolean options in this class.
                return OnOffList.Instance;
            }
        }

        public KeyValuePair<Boolean, String> SelectedMeasurementFluorescenceTemperatureCorrection
        {
            get
            {
                // Picks the entry whose key matches the field; a Boolean-keyed dictionary has at
                // most two.
                foreach (var i in MeasurementFluorescenceTemperatureCorrectionList)
                {
                    if (i.Key == _measurementfluorescencetemperaturecorrection)
                    {
                        return i;
                    }
                }

                // Fallback to the first entry when nothing matches; this throws if the list is
                // empty.
                return MeasurementFluorescenceTemperatureCorrectionList.First();
            }
            set
            {
                // Routes through the property so Modified and both notifications are raised.
                MeasurementFluorescenceTemperatureCorrection = value.Key;
            }
        }

        // #########################################
        // PUBLIC PROPERTIES - CALIBRATION SETTINGS
        // #########################################

        public int CalibrationAssistantWaitingDuration
        {
            get
            {
                return _calibrationassistantwaitingduration;
            }
            set
            {
                // The calibration durations, volumes, concentrations and minimum increases below
                // are stored exactly as given. They have no range check and no Selected pair, and
                // apart from Modified they raise only their own notification.
                _calibrationassistantwaitingduration = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationAssistantWaitingDuration);
            }
        }

        public int CalibrationAssistantMixingDuration
        {
            get
            {
                return _calibrationassistantmixingduration;
            }
            set
            {
                _calibrationassistantmixingduration = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationAssistantMixingDuration);
            }
        }

        public double CalibrationConductivityInitialVolume
        {
            get
            {
                return _calibrationconductivityinitialvolume;
            }
            set
            {
                // Any double is accepted here, including zero, negative values or NaN, since this
                // setter performs no validation.
                _calibrationconductivityinitialvolume = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationConductivityInitialVolume);
            }
        }

        public double CalibrationConductivityAdditionVolume
        {
            get
            {
                return _calibrationconductivityadditionvolume;
            }
            set
            {
                // Addition volume and addition concentration are separate fields, and neither
                // setter reads or updates the other.
                _calibrationconductivityadditionvolume = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationConductivityAdditionVolume);
            }
        }

        public double CalibrationConductivityAdditionConcentration
        {
            get
            {
                return _calibrationconductivityadditionconcentration;
            }
            set
            {
                _calibrationconductivityadditionconcentration = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationConductivityAdditionConcentration);
            }
        }

        public double CalibrationFluorescenceInitialVolume
        {
            get
            {
                return _calibrationfluorescenceinitialvolume;
            }
            set
            {
                // The fluorescence values mirror the conductivity ones above, with their own
                // fields and notifications.
                _calibrationfluorescenceinitialvolume = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationFluorescenceInitialVolume);
            }
        }

        public double CalibrationFluorescenceAdditionVolume
        {
            get
            {
                return _calibrationfluorescenceadditionvolume;
            }
            set
            {
                _calibrationfluorescenceadditionvolume = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationFluorescenceAdditionVolume);
            }
        }

        public double CalibrationFluorescenceAdditionConcentration
        {
            get
            {
                return _calibrationfluorescenceadditionconcentration;
            }
            set
            {
                _calibrationfluorescenceadditionconcentration = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationFluorescenceAdditionConcentration);
            }
        }

        public double CalibrationConductivitySecondaryInitialVolume
        {
            get
            {
                return _calibrationconductivitysecondaryinitialvolume;
            }
            set
            {
                // The secondary initial volume and injection solution volume are kept apart from
                // the primary initial volume; setting one leaves the others untouched.
                _calibrationconductivitysecondaryinitialvolume = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationConductivitySecondaryInitialVolume);
            }
        }

        public double CalibrationConductivityInjectionSolutionVolume
        {
            get
            {
                return _calibrationconductivityinjectionsolutionvolume;
            }
            set
            {
                _calibrationconductivityinjectionsolutionvolume = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationConductivityInjectionSolutionVolume);
            }
        }

        public double CalibrationFluorescenceSecondaryInitialVolume
        {
            get
            {
                return _calibrationfluorescencesecondaryinitialvolume;
            }
            set
            {
                // Fluorescence counterpart of the secondary conductivity volume, stored without
                // checks.
                _calibrationfluorescencesecondaryinitialvolume = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationFluorescenceSecondaryInitialVolume);
            }
        }

        public double CalibrationFluorescenceInjectionSolutionVolume
        {
            get
            {
                return _calibrationfluorescenceinjectionsolutionvolume;
            }
            set
            {
                _calibrationfluorescenceinjectionsolutionvolume = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationFluorescenceInjectionSolutionVolume);
            }
        }

        public double CalibrationConductivityMinimumIncrease
        {
            get
            {
                return _calibrationconductivityminimumincrease;
            }
            set
            {
                // Minimum increase for conductivity; the fluorescence minimum increase and both
                // constant-rate variants are stored independently of it.
                _calibrationconductivityminimumincrease = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationConductivityMinimumIncrease);
            }
        }

        public double CalibrationFluorescenceMinimumIncrease
        {
            get
            {
                return _calibrationfluorescenceminimumincrease;
            }
            set
            {
                _calibrationfluorescenceminimumincrease = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationFluorescenceMinimumIncrease);
            }
        }

        public double CalibrationConductivityMinimumIncreaseConstantRate
        {
            get
            {
                return _calibrationconductivityminimumincreaseconstantrate;
            }
            set
            {
                // Constant-rate minimum increase, stored alongside the plain minimum increase with
                // no relation enforced between the two.
                _calibrationconductivityminimumincreaseconstantrate = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationConductivityMinimumIncreaseConstantRate);
            }
        }

        public double CalibrationFluorescenceMinimumIncreaseConstantRate
        {
            get
            {
                return _calibrationfluorescenceminimumincreaseconstantrate;
            }
            set
            {
                _calibrationfluorescenceminimumincreaseconstantrate = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationFluorescenceMinimumIncreaseConstantRate);
            }
        }

        public TQCalibrationCalculationTypes CalibrationCalculationType
        {
            get
            {
                return _calibrationcalculationtype;
            }
            set
            {
                // Stores the calculation type. SelectedCalibrationCalculationType is computed from
                // this field each time it is read.
                _calibrationcalculationtype = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationCalculationType);
            }

        }

        public Dictionary<TQCalibrationCalculationTypes, String> CalibrationCalculationTypesComboList
        {
            get
            {
                // Display names for each calculation type come from the shared
                // TQCalibrationCalculationTypesList singleton.
                return TQCalibrationCalculationTypesList.Instance;
            }
        }

        public KeyValuePair<TQCalibrationCalculationTypes, String> SelectedCalibrationCalculationType
        {
            get
            {
                // Returns the list entry whose key matches the stored calculation type, when there
                // is one.
                foreach (var i in CalibrationCalculationTypesComboList)
                {
                    if (i.Key == _calibrationcalculationtype)
                    {
                        return i;
                    }
                }

                // When the stored type has no list entry, a pair is built on the fly instead of
                // falling back to the first entry, so the view never shows a different type from
                // the one stored.
                var converter = new TQCalibrationCalculationTypesValueConverter();

                // The text comes from the value converter, called with no target type, parameter
                // or culture. If the converter returns anything other than a string, the "as" cast
                // yields null text while the key still holds the stored type.
                return new KeyValuePair<TQCalibrationCalculationTypes, String>(_calibrationcalculationtype, (converter.Convert(_calibrationcalculationtype, null, null, null)) as string);
            }
            set
            {
                // Writes the key through CalibrationCalculationType so Modified is set.
                CalibrationCalculationType = value.Key;
            }
        }

        public Boolean CalibrationCalculationUsedPoints
        {
            get
            {
                return _calibrationcalculationusedpoints;
            }
            set
            {
                // Same Boolean pattern as above; the Selected pair is notified alongside the raw
                // value.
                _calibrationcalculationusedpoints = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationCalculationUsedPoints);
                RaisePropertyChanged(() => SelectedCalibrationCalculationUsedPoints);
            }
        }

        public int CalibrationMinimumAdditionsNumber
        {
            get
            {
                return _calibrationminimumadditionsnumber;
            }
            set
            {
                // Only the field and the Modified flag are updated here, with no change
                // notification.
                _calibrationminimumadditionsnumber = value;
                Modified = true;
            }
        }

        public Dictionary<Boolean, String> CalibrationCalculationUsedPointsList
        {
            get
            {
                // Returns the instance held in a backing field rather than a shared singleton like
                // the other options, so its entries are whatever that field was given.
                return _calibrationcalculationusedpointslist;
            }
        }

        public KeyValuePair<Boolean, String> SelectedCalibrationCalculationUsedPoints
        {
            get
            {
                // Scan for the entry keyed by the stored Boolean.
                foreach (var i in CalibrationCalculationUsedPointsList)
                {
                    if (i.Key == _calibrationcalculationusedpoints)
                    {
                        return i;
                    }
                }

                // Fallback to the first entry when no key matches; this throws if the dictionary
                // is empty.
                return CalibrationCalculationUsedPointsList.First();
            }
            set
            {
                CalibrationCalculationUsedPoints = value.Key;
            }
        }

        public Boolean CalibrationLinesRegression
        {
            get
            {
                return _calibrationlinesregression;
            }
            set
            {
                // Boolean option with a Selected pair, notified together so a bound combo box
                // follows changes made through either property.
                _calibrationlinesregression = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationLinesRegression);
                RaisePropertyChanged(() => SelectedCalibrationLinesRegression);
            }
        }

        public Dictionary<Boolean, String> CalibrationLinesRegressionList
        {
            get
            {
                // Shares the ShowHideList singleton with the other show/hide options.
                return ShowHideList.Instance;
            }
        }

        public KeyValuePair<Boolean, String> SelectedCalibrationLinesRegression
        {
            get
            {
                foreach (var i in CalibrationLinesRegressionList)
                {
                    if (i.Key == _calibrationlinesregression)
                    {
                        return i;
                    }
                }

                // First entry is returned when the stored value has no key in the list.
                return CalibrationLinesRegressionList.First();
            }
            set
            {
                CalibrationLinesRegression = value.Key;
            }
        }

        public Boolean CalibrationMeasurementRange
        {
            get
            {
                return _calibrationmeasurementrange;
            }
            set
            {
                // Same store, flag and dual-notify sequence as the other Boolean options.
                _calibrationmeasurementrange = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationMeasurementRange);
                RaisePropertyChanged(() => SelectedCalibrationMeasurementRange);
            }
        }

        public Dictionary<Boolean, String> CalibrationMeasurementRangeList
        {
            get
            {
                // Again the shared ShowHideList, so its texts match the other show/hide settings.
                return ShowHideList.Instance;
            }
        }

        public KeyValuePair<Boolean, String> SelectedCalibrationMeasurementRange
        {
            get
            {
                foreach (var i in CalibrationMeasurementRangeList)
                {
                    if (i.Key == _calibrationmeasurementrange)
                    {
                        return i;
                    }
                }

                // Fallback to the first entry; throws if the list is empty.
                return CalibrationMeasurementRangeList.First();
            }
            set
            {
                CalibrationMeasurementRange = value.Key;
            }
        }

        public Boolean CalibrationColumnsDelta
        {
            get
            {
                return _calibrationcolumnsdelta;
            }
            set
            {
                // Boolean option without a list or Selected pair, so only its own name is
                // notified.
                _calibrationcolumnsdelta = value;
                Modified = true;

                RaisePropertyChanged(() => CalibrationColumnsDelta);
            }
        }

        // ########################################
        // PUBLIC PROPERTIES - EvaluationShow SETTINGS
        // ########################################

        public Boolean EvaluationShow
        {
            get
            {
                return _evaluationshow;
            }
            set
            {
                // Controls the evaluation setting; as with the other Boolean options, the Selected
                // pair is notified with it.
                _evaluationshow = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationShow);
                RaisePropertyChanged(() => SelectedEvaluationShow);
            }
        }

        public Dictionary<Boolean, String> EvaluationShowList
        {
            get
            {
                // Uses the shared ShowHideList for its display texts.
                return ShowHideList.Instance;
            }
        }

        public KeyValuePair<Boolean, String> SelectedEvaluationShow
        {
            get
            {
                foreach (var i in EvaluationShowList)
                {
                    if (i.Key == _evaluationshow)
                    {
                        return i;
                    }
                }

                // First entry is returned when no key matches the stored Boolean.
                return EvaluationShowList.First();
            }
            set
            {
                // Writes only the key, through the property, so Modified and both notifications
                // are raised.
                EvaluationShow = value.Key;
            }
        }

        public Double EvaluationLimitDeviationRed
        {
            get
            {
                return _evaluationlimitdeviationred;
            }
            set
            {
                // The evaluation limits come in Red and Yellow pairs. Each setter stores its own
                // value without checking it against its partner, so any ordering between the two
                // thresholds depends on whoever sets them.
                _evaluationlimitdeviationred = value;
                Modified = true;
                RaisePropertyChanged(() => EvaluationLimitDeviationRed);
            }
        }

        public Double EvaluationLimitDeviationYellow
        {
            get
            {
                return _evaluationlimitdeviationyellow;
            }
            set
            {
                _evaluationlimitdeviationyellow = value;
                // Yellow counterpart of the deviation limit; setting it does not touch or
                // re-notify the Red value.
                Modified = true;

                RaisePropertyChanged(() => EvaluationLimitDeviationYellow);
            }
        }

        public Double EvaluationLimitMaximumDeltaConductivityRed
        {
            get
            {
                return _evaluationlimitmaximumdeltaconductivityred;
            }
            set
            {
                _evaluationlimitmaximumdeltaconductivityred = value;
                // Maximum-delta limits for conductivity, one field per colour, stored unchecked.
                Modified = true;

                RaisePropertyChanged(() => EvaluationLimitMaximumDeltaConductivityRed);
            }
        }

        public Double EvaluationLimitMaximumDeltaConductivityYellow
        {
            get
            {
                return _evaluationlimitmaximumdeltaconductivityyellow;
            }
            set
            {
                _evaluationlimitmaximumdeltaconductivityyellow = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationLimitMaximumDeltaConductivityYellow);
            }
        }

        public Double EvaluationLimitMaximumDeltaFluorescenceRed
        {
            get
            {
                return _evaluationlimitmaximumdeltafluorescencered;
            }
            set
            {
                _evaluationlimitmaximumdeltafluorescencered = value;
                // The fluorescence maximum-delta limits mirror the conductivity pair with separate
                // fields.
                Modified = true;

                RaisePropertyChanged(() => EvaluationLimitMaximumDeltaFluorescenceRed);
            }
        }

        public Double EvaluationLimitMaximumDeltaFluorescenceYellow
        {
            get
            {
                return _evaluationlimitmaximumdeltafluorescenceyellow;
            }
            set
            {
                _evaluationlimitmaximumdeltafluorescenceyellow = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationLimitMaximumDeltaFluorescenceYellow);
            }
        }

        public Double EvaluationLimitMaximumPercentRed
        {
            get
            {
                return _evaluationlimitmaximumpercentred;
            }
            set
            {
                _evaluationlimitmaximumpercentred = value;
                // Percentage limits are plain doubles; nothing here restricts them to 0 to 100.
                Modified = true;

                RaisePropertyChanged(() => EvaluationLimitMaximumPercentRed);
            }
        }

        public Double EvaluationLimitMaximumPercentYellow
        {
            get
            {
                return _evaluationlimitmaximumpercentyellow;
            }
            set
            {
                _evaluationlimitmaximumpercentyellow = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationLimitMaximumPercentYellow);
            }
        }

        public Double EvaluationLimitStartDeltaConductivityRed
        {
            get
            {
                return _evaluationlimitstartdeltaconductivityred;
            }
            set
            {
                _evaluationlimitstartdeltaconductivityred = value;
                // Start-delta limits for conductivity, one field per colour.
                Modified = true;

                RaisePropertyChanged(() => EvaluationLimitStartDeltaConductivityRed);
            }
        }

        public Double EvaluationLimitStartDeltaConductivityYellow
        {
            get
            {
                return _evaluationlimitstartdeltaconductivityyellow;
            }
            set
            {
                _evaluationlimitstartdeltaconductivityyellow = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationLimitStartDeltaConductivityYellow);
            }
        }

        public Double EvaluationLimitStartDeltaFluorescenceRed
        {
            get
            {
                return _evaluationlimitstartdeltafluorescencered;
            }
            set
            {
                _evaluationlimitstartdeltafluorescencered = value;
                // Start-delta limits for fluorescence, independent of the conductivity ones.
                Modified = true;

                RaisePropertyChanged(() => EvaluationLimitStartDeltaFluorescenceRed);
            }
        }

        public Double EvaluationLimitStartDeltaFluorescenceYellow
        {
            get
            {
                return _evaluationlimitstartdeltafluorescenceyellow;
            }
            set
            {
                _evaluationlimitstartdeltafluorescenceyellow = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationLimitStartDeltaFluorescenceYellow);
            }
        }

        public Double EvaluationLimitEndDeltaConductivityRed
        {
            get
            {
                return _evaluationlimitenddeltaconductivityred;
            }
            set
            {
                _evaluationlimitenddeltaconductivityred = value;
                // End-delta limits for conductivity; no relation to the start-delta values is
                // enforced.
                Modified = true;

                RaisePropertyChanged(() => EvaluationLimitEndDeltaConductivityRed);
            }
        }

        public Double EvaluationLimitEndDeltaConductivityYellow
        {
            get
            {
                return _evaluationlimitenddeltaconductivityyellow;
            }
            set
            {
                _evaluationlimitenddeltaconductivityyellow = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationLimitEndDeltaConductivityYellow);
            }
        }

        public Double EvaluationLimitEndDeltaFluorescenceRed
        {
            get
            {
                return _evaluationlimitenddeltafluorescencered;
            }
            set
            {
                _evaluationlimitenddeltafluorescencered = value;
                // End-delta limits for fluorescence, stored the same way.
                Modified = true;

                RaisePropertyChanged(() => EvaluationLimitEndDeltaFluorescenceRed);
            }
        }

        public Double EvaluationLimitEndDeltaFluorescenceYellow
        {
            get
            {
                return _evaluationlimitenddeltafluorescenceyellow;
            }
            set
            {
                _evaluationlimitenddeltafluorescenceyellow = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationLimitEndDeltaFluorescenceYellow);
            }
        }

        public Double EvaluationCoefficientMinimumConductivityRed
        {
            get
            {
                return _evaluationcoefficientminimumconductivityred;
            }
            set
            {
                // Coefficient limits come in minimum and maximum groups per measurement type.
                // Nothing here keeps a minimum below its maximum or relates the Red and Yellow
                // values.
                _evaluationcoefficientminimumconductivityred = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationCoefficientMinimumConductivityRed);
            }
        }

        public Double EvaluationCoefficientMinimumConductivityYellow
        {
            get
            {
                return _evaluationcoefficientminimumconductivityyellow;
            }
            set
            {
                _evaluationcoefficientminimumconductivityyellow = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationCoefficientMinimumConductivityYellow);
            }
        }

        public Double EvaluationCoefficientMaximumConductivityRed
        {
            get
            {
                return _evaluationcoefficientmaximumconductivityred;
            }
            set
            {
                // Maximum coefficient limit for conductivity, independent of the minimum limits
                // above.
                _evaluationcoefficientmaximumconductivityred = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationCoefficientMaximumConductivityRed);
            }
        }

        public Double EvaluationCoefficientMaximumConductivityYellow
        {
            get
            {
                return _evaluationcoefficientmaximumconductivityyellow;
            }
            set
            {
                _evaluationcoefficientmaximumconductivityyellow = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationCoefficientMaximumConductivityYellow);
            }
        }

        public Double EvaluationCoefficientMinimumFluorescenceRed
        {
            get
            {
                return _evaluationcoefficientminimumfluorescencered;
            }
            set
            {
                // Fluorescence coefficient limits mirror the conductivity ones with their own
                // fields.
                _evaluationcoefficientminimumfluorescencered = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationCoefficientMinimumFluorescenceRed);
            }
        }

        public Double EvaluationCoefficientMinimumFluorescenceYellow
        {
            get
            {
                return _evaluationcoefficientminimumfluorescenceyellow;
            }
            set
            {
                _evaluationcoefficientminimumfluorescenceyellow = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationCoefficientMinimumFluorescenceYellow);
            }
        }

        public Double EvaluationCoefficientMaximumFluorescenceRed
        {
            get
            {
                return _evaluationcoefficientmaximumfluorescencered;
            }
            set
            {
                // Maximum coefficient limit for fluorescence, stored unchecked.
                _evaluationcoefficientmaximumfluorescencered = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationCoefficientMaximumFluorescenceRed);
            }
        }

        public Double EvaluationCoefficientMaximumFluorescenceYellow
        {
            get
            {
                return _evaluationcoefficientmaximumfluorescenceyellow;
            }
            set
            {
                _evaluationcoefficientmaximumfluorescenceyellow = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationCoefficientMaximumFluorescenceYellow);
            }
        }

        public Double EvaluationCorrelationRed
        {
            get
            {
                return _evaluationcorrelationred;
            }
            set
            {
                // Correlation thresholds are doubles stored as given, with no range applied.
                _evaluationcorrelationred = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationCorrelationRed);
            }
        }

        public Double EvaluationCorrelationYellow
        {
            get
            {
                return _evaluationcorrelationyellow;
            }
            set
            {
                // Yellow correlation threshold, set independently of the Red one.
                _evaluationcorrelationyellow = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationCorrelationYellow);
            }
        }

        public Int32 EvaluationCalibrationPointsRed
        {
            get
            {
                return _evaluationcalibrationpointsred;
            }
            set
            {
                // Integer count limit, stored unchecked. Among these properties it has only a Red
                // value and no Yellow counterpart.
                _evaluationcalibrationpointsred = value;
                Modified = true;

                RaisePropertyChanged(() => EvaluationCalibrationPointsRed);
            }
        }
    }
}

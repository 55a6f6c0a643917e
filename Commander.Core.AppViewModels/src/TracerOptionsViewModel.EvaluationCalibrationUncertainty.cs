/*
 * Exposes the tracer profile's evaluation calibration, tracer requirement calculation and
 * uncertainty settings as bindable properties on a partial view model. Each setter writes its
 * backing field, sets Modified to true and raises PropertyChanged, so the view refreshes and the
 * options page knows there is unsaved work. Values picked from a combo box come as a trio: the raw
 * property, a dictionary of choices from a shared singleton list, and a Selected* property that
 * maps the raw value to a dictionary entry or builds a fallback entry with formatted text when the
 * value is not in the list. The three assessment limits read either a fixed constant or a custom
 * field, depending on the assessment mode. Changing the mode re-raises all three limits so bound
 * views pick up the switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.ViewModels;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Lng;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Converters;
using Melvato.Core.Common.Helpers.Lists;
using Melvato.Core.Common.Helpers.Options;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.App.ViewModels
{
    public partial class TracerOptionsViewModel : ViewModelBase,
        IMvxViewModel<ValueReference<OptionsPages>>
    {
        #region Profile - Tracer - EvaluationCalibration

        /// <summary>
        /// Setters in this region assign without comparing to the old value. Writing the same
        /// number again, as a binding may do when focus leaves a field, still sets Modified and
        /// raises PropertyChanged.
        /// </summary>
        public int EvaluationCalibrationPointsYellow
        {
            get { return _evaluationcalibrationpointsyellow; }
            set
            {
                _evaluationcalibrationpointsyellow = value;

                this.Modified = true;

                RaisePropertyChanged(() => EvaluationCalibrationPointsYellow);
            }
        }

        /// <summary>
        /// Red and yellow are held in separate fields and set independently. The setter accepts any
        /// double as given, with no range or ordering check against the yellow value.
        /// </summary>
        public double EvaluationCalibrationRangeConductivityRed
        {
            get { return _evaluationcalibrationrangeconductivityred; }
            set
            {
                _evaluationcalibrationrangeconductivityred = value;

                this.Modified = true;

                RaisePropertyChanged(() => EvaluationCalibrationRangeConductivityRed);
            }
        }

        /// <summary>
        /// Yellow counterpart of the conductivity range. It follows the same unconditional
        /// set-and-notify pattern as its red sibling.
        /// </summary>
        public double EvaluationCalibrationRangeConductivityYellow
        {
            get { return _evaluationcalibrationrangeconductivityyellow; }
            set
            {
                _evaluationcalibrationrangeconductivityyellow = value;

                this.Modified = true;

                RaisePropertyChanged(() => EvaluationCalibrationRangeConductivityYellow);
            }
        }

        /// <summary>
        /// Fluorescence range for the red level. It is stored as given and notifies only itself.
        /// </summary>
        public double EvaluationCalibrationRangeFluorescenceRed
        {
            get { return _evaluationcalibrationrangefluorescencered; }
            set
            {
                _evaluationcalibrationrangefluorescencered = value;

                this.Modified = true;

                RaisePropertyChanged(() => EvaluationCalibrationRangeFluorescenceRed);
            }
        }

        public double EvaluationCalibrationRangeFluorescenceYellow
        {
            get { return _evaluationcalibrationrangefluorescenceyellow; }
            set
            {
                _evaluationcalibrationrangefluorescenceyellow = value;

                this.Modified = true;

                RaisePropertyChanged(() => EvaluationCalibrationRangeFluorescenceYellow);
            }
        }

        /// <summary>
        /// Percent range for the red level. Like the other range values, nothing here converts or
        /// clamps the number.
        /// </summary>
        public double EvaluationCalibrationRangePercentRed
        {
            get { return _evaluationcalibrationrangepercentred; }
            set
            {
                _evaluationcalibrationrangepercentred = value;

                this.Modified = true;

                RaisePropertyChanged(() => EvaluationCalibrationRangePercentRed);
            }
        }

        public double EvaluationCalibrationRangePercentYellow
        {
            get { return _evaluationcalibrationrangepercentyellow; }
            set
            {
                _evaluationcalibrationrangepercentyellow = value;

                this.Modified = true;

                RaisePropertyChanged(() => EvaluationCalibrationRangePercentYellow);
            }
        }

        /// <summary>
        /// Base values follow the same red/yellow split as the ranges, one field per measurement
        /// kind and level.
        /// </summary>
        public double EvaluationCalibrationBaseValueConductivityRed
        {
            get { return _evaluationcalibrationbasevalueconductivityred; }
            set
            {
                _evaluationcalibrationbasevalueconductivityred = value;

                this.Modified = true;

                RaisePropertyChanged(() => EvaluationCalibrationBaseValueConductivityRed);
            }
        }

        public double EvaluationCalibrationBaseValueConductivityYellow
        {
            get { return _evaluationcalibrationbasevalueconductivityyellow; }
            set
            {
                _evaluationcalibrationbasevalueconductivityyellow = value;

                this.Modified = true;

                RaisePropertyChanged(() => EvaluationCalibrationBaseValueConductivityYellow);
            }
        }

        public double EvaluationCalibrationBaseValueFluorescenceRed
        {
            get { return _evaluationcalibrationbasevaluefluorescencered; }
            set
            {
                _evaluationcalibrationbasevaluefluorescencered = value;

                this.Modified = true;

                RaisePropertyChanged(() => EvaluationCalibrationBaseValueFluorescenceRed);
            }
        }

        public double EvaluationCalibrationBaseValueFluorescenceYellow
        {
            get { return _evaluationcalibrationbasevaluefluorescenceyellow; }
            set
            {
                _evaluationcalibrationbasevaluefluorescenceyellow = value;

                this.Modified = true;

                RaisePropertyChanged(() => EvaluationCalibrationBaseValueFluorescenceYellow);
            }
        }

        /// <summary>
        /// Maximum values complete the red/yellow sets. No dependent property is raised, so other
        /// bindings do not re-read when these change.
        /// </summary>
        public double EvaluationCalibrationMaximumValueConductivityRed
        {
            get { return _evaluationcalibrationmaximumvalueconductivityred; }
            set
            {
                _evaluationcalibrationmaximumvalueconductivityred = value;

                this.Modified = true;

                RaisePropertyChanged(() => EvaluationCalibrationMaximumValueConductivityRed);
            }
        }

        public double EvaluationCalibrationMaximumValueConductivityYellow
        {
            get { return _evaluationcalibrationmaximumvalueconductivityyellow; }
            set
            {
                _evaluationcalibrationmaximumvalueconductivityyellow = value;

                this.Modified = true;

                RaisePropertyChanged(() => EvaluationCalibrationMaximumValueConductivityYellow);
            }
        }

        public double EvaluationCalibrationMaximumValueFluorescenceRed
        {
            get { return _evaluationcalibrationmaximumvaluefluorescencered; }
            set
            {
                _evaluationcalibrationmaximumvaluefluorescencered = value;

                this.Modified = true;

                RaisePropertyChanged(() => EvaluationCalibrationMaximumValueFluorescenceRed);
            }
        }

        public double EvaluationCalibrationMaximumValueFluorescenceYellow
        {
            get { return _evaluationcalibrationmaximumvaluefluorescenceyellow; }
            set
            {
                _evaluationcalibrationmaximumvaluefluorescenceyellow = value;

                this.Modified = true;

                RaisePropertyChanged(() => EvaluationCalibrationMaximumValueFluorescenceYellow);
            }
        }

        #endregion

        #region Profile - Tracer - TracerRequirementCalculation
        
		/// <summary>
		/// Unlike the evaluation calibration setters, this setter compares with the old value and
		/// returns early when they are equal. A redundant write therefore neither marks the page
		/// modified nor raises notifications.
		/// </summary>
		public double TracerRequirementCalculationIncreaseConductivity
		{
			get { return _tracerrequirementcalculationincreaseconductivity; }
			set {
				// The change test is exact double inequality, while the Selected getter matches
				// list keys with ValueHelper.DoubleEqual. A value within that helper's tolerance
				// of a list key can still count as a change here.
				if (this._tracerrequirementcalculationincreaseconductivity != value) {
					this._tracerrequirementcalculationincreaseconductivity = value;
					
					this.Modified = true;
					
					this.RaisePropertyChanged(() => this.TracerRequirementCalculationIncreaseConductivity);
                    // Raising the Selected property as well makes a bound combo box re-run its
                    // lookup and show the entry for the new value.
                    this.RaisePropertyChanged(() => this.SelectedTracerRequirementCalculationIncreaseConductivity);
                }
			}
		}

        /// <summary>
        /// Returns the shared singleton instance on every get, so all bindings see the same
        /// dictionary of choices.
        /// </summary>
        public Dictionary<double, string> TracerRequirementCalculationIncreaseConductivityList
        {
            get { return TQTracerRequirementCalculationIncreaseConductivityList.Instance; }
        }

        /// <summary>
        /// Scans the list in enumeration order and returns the first entry whose key matches the
        /// current value under ValueHelper.DoubleEqual. If none matches, it builds a new pair from
        /// the raw value, so a stored value outside the list still shows in the combo box with
        /// formatted text.
        /// </summary>
        public KeyValuePair<double, string> SelectedTracerRequirementCalculationIncreaseConductivity
        {
            get
            {
                foreach (KeyValuePair<double, string> item in this.TracerRequirementCalculationIncreaseConductivityList)
                {
                    if (ValueHelper.DoubleEqual(item.Key, this.TracerRequirementCalculationIncreaseConductivity))
                        return item;
                }
                
                // Fallback example: a stored value that no list key matches yields the pair
                // (value, conductivity-formatted text of that value). The converter is called with
                // null target type, parameter and culture, and its result is cast to string.
                return new KeyValuePair<double, string>(this.TracerRequirementCalculationIncreaseConductivity, (string)new ConductivityValueConverter().Convert(this.TracerRequirementCalculationIncreaseConductivity, null, null, null));
            }
            // Only the key is used. The write goes through the raw property, so its change check,
            // Modified flag and both notifications apply.
            set { this.TracerRequirementCalculationIncreaseConductivity = value.Key; }
        }

		/// <summary>
		/// Same guarded set-and-notify pattern as the conductivity increase, backed by its own
		/// field.
		/// </summary>
		public double TracerRequirementCalculationIncreaseFluorescence
		{
			get { return _tracerrequirementcalculationincreasefluorescence; }
			set {
				if (this._tracerrequirementcalculationincreasefluorescence != value) {
					this._tracerrequirementcalculationincreasefluorescence = value;
					
					this.Modified = true;
					
					this.RaisePropertyChanged(() => this.TracerRequirementCalculationIncreaseFluorescence);
                    // Keeps the fluorescence combo box selection in step with the raw value.
                    this.RaisePropertyChanged(() => this.SelectedTracerRequirementCalculationIncreaseFluorescence);
                }
			}
		}

        public Dictionary<double, string> TracerRequirementCalculationIncreaseFluorescenceList
        {
            get { return TQTracerRequirementCalculationIncreaseFluorescenceList.Instance; }
        }

        /// <summary>
        /// Same lookup as the conductivity selection, against the fluorescence list.
        /// </summary>
        public KeyValuePair<double, string> SelectedTracerRequirementCalculationIncreaseFluorescence
        {
            get
            {
                foreach (KeyValuePair<double, string> item in this.TracerRequirementCalculationIncreaseFluorescenceList)
                {
                    if (ValueHelper.DoubleEqual(item.Key, this.TracerRequirementCalculationIncreaseFluorescence))
                        return item;
                }
                
                // The fallback text comes from VoltageValueConverter, not the conductivity
                // converter, so an unmatched fluorescence value is shown in that converter's
                // format.
                return new KeyValuePair<double, string>(this.TracerRequirementCalculationIncreaseFluorescence, (string)new VoltageValueConverter().Convert(this.TracerRequirementCalculationIncreaseFluorescence, null, null, null));
            }
            set { this.TracerRequirementCalculationIncreaseFluorescence = value.Key; }
        }

		/// <summary>
		/// Guarded setter: equal values are ignored and no notification is sent.
		/// </summary>
		public double TracerRequirementCalculationPercent
		{
			get { return _tracerrequirementcalculationpercent; }
			set {
				if (this._tracerrequirementcalculationpercent != value) {
					this._tracerrequirementcalculationpercent = value;
					
					this.Modified = true;
					
					this.RaisePropertyChanged(() => this.TracerRequirementCalculationPercent);
                    this.RaisePropertyChanged(() => this.SelectedTracerRequirementCalculationPercent);
                }
			}
		}

        public Dictionary<double, string> TracerRequirementCalculationPercentList
        {
            get { return TQTracerRequirementCalculationPercentList.Instance; }
        }

        public KeyValuePair<double, string> SelectedTracerRequirementCalculationPercent
        {
            get
            {
                foreach (KeyValuePair<double, string> item in this.TracerRequirementCalculationPercentList)
                {
                    if (ValueHelper.DoubleEqual(item.Key, this.TracerRequirementCalculationPercent))
                        return item;
                }
                
                // The fallback pair's text is produced by FloatValueConverter with null target
                // type, parameter and culture.
                return new KeyValuePair<double, string>(this.TracerRequirementCalculationPercent, (string)new FloatValueConverter().Convert(this.TracerRequirementCalculationPercent, null, null, null));
            }
            // Forwards the chosen key to the raw property, which runs the change check.
            set { this.TracerRequirementCalculationPercent = value.Key; }
        }

		#endregion

		#region Profile - Tracer - Uncertainty

		/// <summary>
		/// Unconditional setter: writing the current value still sets Modified and raises both
		/// notifications.
		/// </summary>
		public bool UncertaintyShow
		{
			get { return _uncertaintyshow; }
			set {
				this._uncertaintyshow = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyShow);
                this.RaisePropertyChanged(() => this.SelectedUncertaintyShow);
            }
		}

        /// <summary>
        /// The same ShowHideList instance backs both show/hide choices in this region.
        /// </summary>
        public Dictionary<bool, string> UncertaintyShowList
        {
            get { return ShowHideList.Instance; }
        }

        /// <summary>
        /// Matches with exact bool equality against the backing field. If no key matches, it
        /// returns the list's first entry, so the combo box always shows something. First() throws
        /// InvalidOperationException if the dictionary is empty.
        /// </summary>
        public KeyValuePair<bool, string> SelectedUncertaintyShow
		{
            get
            {
                foreach (KeyValuePair<bool, string> item in this.UncertaintyShowList)
                {
                    if (item.Key == _uncertaintyshow)
                        return item;
                }
                return this.UncertaintyShowList.First();
            }
            // Routes through UncertaintyShow so Modified is set and both properties are re-raised.
            set { this.UncertaintyShow = value.Key; }
        }

		/// <summary>
		/// Second show/hide flag, same pattern as UncertaintyShow, with its own field.
		/// </summary>
		public bool UncertaintyShowParamList
		{
			get { return _uncertaintyshowparamlist; }
			set {
				this._uncertaintyshowparamlist = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyShowParamList);
                this.RaisePropertyChanged(() => this.SelectedUncertaintyShowParamList);
            }
		}

        public Dictionary<bool, string> UncertaintyShowParamListList
        {
            get { return ShowHideList.Instance; }
        }

        /// <summary>
        /// Lookup against the shared show/hide list; it falls back to the first entry when nothing
        /// matches.
        /// </summary>
        public KeyValuePair<bool, string> SelectedUncertaintyShowParamList
		{
            get
            {
                foreach (KeyValuePair<bool, string> item in this.UncertaintyShowParamListList)
                {
                    if (item.Key == _uncertaintyshowparamlist)
                        return item;
                }
                return this.UncertaintyShowParamListList.First();
            }
            set { this.UncertaintyShowParamList = value.Key; }
        }

		/// <summary>
		/// Plain numeric setting with no choice list. Only its own property is raised.
		/// </summary>
		public double UncertaintyConductivityUncertaintyTracerAmount
		{
			get { return _uncertaintyconductivityuncertaintytraceramount; }
			set {
				this._uncertaintyconductivityuncertaintytraceramount = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyConductivityUncertaintyTracerAmount);
			}
		}

		/// <summary>
		/// Fluorescence counterpart of the tracer amount uncertainty, stored in its own field.
		/// </summary>
		public double UncertaintyFluorescenceUncertaintyTracerAmount
		{
			get { return _uncertaintyFluorescenceuncertaintytraceramount; }
			set {
				this._uncertaintyFluorescenceuncertaintytraceramount = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyFluorescenceUncertaintyTracerAmount);
			}
		}

		/// <summary>
		/// Raw limit value. Its setter raises only UncertaintyLimit itself.
		/// </summary>
		public double UncertaintyLimit
		{
			get { return _uncertaintylimit; }
			set {
				this._uncertaintylimit = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyLimit);
            }
		}

        /// <summary>
        /// Choices for the limit combo box come from the TQUncertaintyLimitList singleton.
        /// </summary>
        public Dictionary<double, string> UncertaintyLimitComboList
        {
            get { return TQUncertaintyLimitList.Instance; }
        }

        /// <summary>
        /// Unlike the tracer requirement selections, this lookup uses exact == on doubles rather
        /// than ValueHelper.DoubleEqual. A value that differs from a list key only by rounding
        /// falls through to the fallback pair.
        /// </summary>
        public KeyValuePair<double, string> SelectedUncertaintyLimit
        {
            get
            {
                foreach (KeyValuePair<double, string> item in this.UncertaintyLimitComboList)
                {
                    if (item.Key == _uncertaintylimit)
                        return item;
                }
                // Fallback text is the raw value formatted by
                // UnitPercentList.ValueFromBaseAsString, so an unlisted limit is shown in that
                // list's percent form.
                return new KeyValuePair<double, string>(this._uncertaintylimit, UnitPercentList.Instance.ValueFromBaseAsString(this._uncertaintylimit));
            }
            // Writes the key through UncertaintyLimit, which stores it unconditionally and sets
            // Modified.
            set { this.UncertaintyLimit = value.Key; }
        }

		/// <summary>
		/// The remaining uncertainty inputs up to the operator settings are free numeric values.
		/// Each uses the unconditional set, mark-modified and notify-self pattern.
		/// </summary>
		public double UncertaintyMixingOneProbeOnly
		{
			get { return _uncertaintymixingoneprobeonly; }
			set {
				this._uncertaintymixingoneprobeonly = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyMixingOneProbeOnly);
			}
		}

		public double UncertaintyIntervalTime
		{
			get { return _uncertaintyintervaltime; }
			set {
				this._uncertaintyintervaltime = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyIntervalTime);
			}
		}

		public double UncertaintyTracerLoss
		{
			get { return _uncertaintytracerloss; }
			set {
				this._uncertaintytracerloss = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyTracerLoss);
			}
		}

		public double UncertaintyFlowSteadiness
		{
			get { return _uncertaintyflowsteadiness; }
			set {
				this._uncertaintyflowsteadiness = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyFlowSteadiness);
			}
		}

		public double UncertaintyResidualErrors
		{
			get { return _uncertaintyresidualerrors; }
			set {
				this._uncertaintyresidualerrors = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyResidualErrors);
			}
		}

		public double UncertaintyTemperature
		{
			get { return _uncertaintytemperature; }
			set {
				this._uncertaintytemperature = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyTemperature);
			}
		}

		public double UncertaintyDeltaTemperature
		{
			get { return _uncertaintydeltatemperature; }
			set {
				this._uncertaintydeltatemperature = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyDeltaTemperature);
			}
		}

		/// <summary>
		/// Flask and pipette tolerances come in conductivity and fluorescence pairs, each held in
		/// an independent field.
		/// </summary>
		public double UncertaintyConductivityToleranceFlask
		{
			get { return _uncertaintyconductivitytoleranceflask; }
			set {
				this._uncertaintyconductivitytoleranceflask = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyConductivityToleranceFlask);
			}
		}

		public double UncertaintyFluorescenceToleranceFlask
		{
			get { return _uncertaintyfluorescencetoleranceflask; }
			set {
				this._uncertaintyfluorescencetoleranceflask = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyFluorescenceToleranceFlask);
			}
		}

		public double UncertaintyConductivityTolerancePipette
		{
			get { return _uncertaintyconductivitytolerancepipette; }
			set {
				this._uncertaintyconductivitytolerancepipette = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyConductivityTolerancePipette);
			}
		}

		public double UncertaintyFluorescenceTolerancePipette
		{
			get { return _uncertaintyfluorescencetolerancepipette; }
			set {
				this._uncertaintyfluorescencetolerancepipette = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyFluorescenceTolerancePipette);
			}
		}

		/// <summary>
		/// Besides itself, this raises the conductivity operator selection so its combo box
		/// re-resolves.
		/// </summary>
		public double UncertaintyConductivityUncertaintyOperator
		{
			get { return _uncertaintyconductivityuncertaintyoperator; }
			set {
				this._uncertaintyconductivityuncertaintyoperator = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyConductivityUncertaintyOperator);
                this.RaisePropertyChanged(() => this.SelectedUncertaintyConductivityUncertaintyOperator);
            }
		}

		/// <summary>
		/// Fluorescence operator uncertainty. It notifies its own Selected property, not the
		/// conductivity one.
		/// </summary>
		public double UncertaintyFluorescenceUncertaintyOperator
		{
			get { return _uncertaintyfluorescenceuncertaintyoperator; }
			set {
				this._uncertaintyfluorescenceuncertaintyoperator = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyFluorescenceUncertaintyOperator);
                this.RaisePropertyChanged(() => this.SelectedUncertaintyFluorescenceUncertaintyOperator);
            }
		}

        /// <summary>
        /// A single TQUncertaintyOperatorList dictionary backs both the conductivity and the
        /// fluorescence operator combo boxes.
        /// </summary>
        public Dictionary<double, string> UncertaintyUncertaintyOperatorComboList
        {
            get { return TQUncertaintyOperatorList.Instance; }
        }

        /// <summary>
        /// Exact-equality lookup over the shared operator list. If the key is missing, it builds a
        /// pair with percent text from UnitPercentList.
        /// </summary>
        public KeyValuePair<double, string> SelectedUncertaintyConductivityUncertaintyOperator
        {
            get
            {
                foreach (KeyValuePair<double, string> item in this.UncertaintyUncertaintyOperatorComboList)
                {
                    if (item.Key == _uncertaintyconductivityuncertaintyoperator)
                        return item;
                }
                return new KeyValuePair<double, string>(this._uncertaintyconductivityuncertaintyoperator, UnitPercentList.Instance.ValueFromBaseAsString(this._uncertaintyconductivityuncertaintyoperator));
            }
            set { this.UncertaintyConductivityUncertaintyOperator = value.Key; }
        }

        /// <summary>
        /// Same lookup as the conductivity operator, but reading the fluorescence field.
        /// </summary>
        public KeyValuePair<double, string> SelectedUncertaintyFluorescenceUncertaintyOperator
        {
            get
            {
                foreach (KeyValuePair<double, string> item in this.UncertaintyUncertaintyOperatorComboList)
                {
                    if (item.Key == _uncertaintyfluorescenceuncertaintyoperator)
                        return item;
                }
                return new KeyValuePair<double, string>(this._uncertaintyfluorescenceuncertaintyoperator, UnitPercentList.Instance.ValueFromBaseAsString(this._uncertaintyfluorescenceuncertaintyoperator));
            }
            set { this.UncertaintyFluorescenceUncertaintyOperator = value.Key; }
        }

		/// <summary>
		/// Calibration solution uncertainties are plain numeric pairs without choice lists.
		/// </summary>
		public double UncertaintyConductivityUncertaintyCalibrationSolution
		{
			get { return _uncertaintyconductivityuncertaintycalibrationsolution; }
			set {
				this._uncertaintyconductivityuncertaintycalibrationsolution = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyConductivityUncertaintyCalibrationSolution);
			}
		}

		public double UncertaintyFluorescenceUncertaintyCalibrationSolution
		{
			get { return _uncertaintyfluorescenceuncertaintycalibrationsolution; }
			set {
				this._uncertaintyfluorescenceuncertaintycalibrationsolution = value;
				
				this.Modified = true;
				
				this.RaisePropertyChanged(() => this.UncertaintyFluorescenceUncertaintyCalibrationSolution);
			}
		}

		/// <summary>
		/// The mode decides where the three assessment limits read from, so a mode change has to
		/// notify those limits as well as the mode and its selection.
		/// </summary>
		public TQUncertaintyAssessmentModes UncertaintyAssessmentMode
		{
			get { return _uncertaintyassessmentmode; }
			set {
				if (this._uncertaintyassessmentmode != value) {
					this._uncertaintyassessmentmode = value;
					
					this.Modified = true;
					
					this.RaisePropertyChanged(() => this.UncertaintyAssessmentMode);
                    this.RaisePropertyChanged(() => this.SelectedUncertaintyAssessmentMode);
                    
                    // Without these three notifications, views bound to the limits would keep
                    // showing the previous mode's values after the mode changes.
                    RaisePropertyChanged(() => UncertaintyAssessmentLimitExcellent);
                    RaisePropertyChanged(() => UncertaintyAssessmentLimitGood);
                    RaisePropertyChanged(() => UncertaintyAssessmentLimitFair);
                }
			}
		}

        public Dictionary<TQUncertaintyAssessmentModes, string> UncertaintyAssessmentModeComboList
        {
            get { return TQUncertaintyAssessmentModesList.Instance; }
        }

        /// <summary>
        /// Looks up the current mode in the mode list. If the mode is absent, the pair's text comes
        /// from TQUncertaintyAssessmentModeValueConverter.
        /// </summary>
        public KeyValuePair<TQUncertaintyAssessmentModes, string> SelectedUncertaintyAssessmentMode
        {
            get
            {
                foreach (KeyValuePair<TQUncertaintyAssessmentModes, string> item in this.UncertaintyAssessmentModeComboList)
                {
                    if (item.Key == _uncertaintyassessmentmode)
                        return item;
                }

                TQUncertaintyAssessmentModeValueConverter converter = new TQUncertaintyAssessmentModeValueConverter();
                
                return new KeyValuePair<TQUncertaintyAssessmentModes, string>(this._uncertaintyassessmentmode, (string)converter.Convert(this._uncertaintyassessmentmode, null, null, null));
            }
            set { this.UncertaintyAssessmentMode = value.Key; }
        }

		/// <summary>
		/// The getter returns a fixed constant for the Melvato, USGS and France modes and the
		/// stored custom value for any other mode. The setter always writes the custom field,
		/// whatever the mode. Example: in USGS mode, setting 5 stores 5 and marks the page
		/// modified, but the getter keeps returning the USGS constant. After switching to a mode
		/// that hits the default case, the getter returns 5.
		/// </summary>
		public double UncertaintyAssessmentLimitExcellent
		{
			get
            {
                switch (this._uncertaintyassessmentmode)
                {
                    case TQUncertaintyAssessmentModes.Melvato:
                        return TQUncertaintyAssessmentConstants.MELVATO_LIMIT_EXCELLENT;
                    case TQUncertaintyAssessmentModes.USGS:
                        return TQUncertaintyAssessmentConstants.USGS_LIMIT_EXCELLENT;
                    case TQUncertaintyAssessmentModes.France:
                        return TQUncertaintyAssessmentConstants.FRANCE_LIMIT_EXCELLENT;
                    default:
                        return _uncertaintyassessmentcustomlimitexcellent;
                }
            }
			set {
                // The change check compares against the custom field, not the value the getter
                // currently returns. In a named mode, writing the shown constant still counts as a
                // change if the custom field holds something else.
                if (this._uncertaintyassessmentcustomlimitexcellent != value)
                {
                    this._uncertaintyassessmentcustomlimitexcellent = value;

                    this.Modified = true;

                    this.RaisePropertyChanged(() => this.UncertaintyAssessmentLimitExcellent);
                }
			}
		}

		/// <summary>
		/// Same mode-dependent read and custom-only write as the excellent limit, using the GOOD
		/// constants.
		/// </summary>
		public double UncertaintyAssessmentLimitGood
		{
			get
            {
                switch (this._uncertaintyassessmentmode)
                {
                    case TQUncertaintyAssessmentModes.Melvato:
                        return TQUncertaintyAssessmentConstants.MELVATO_LIMIT_GOOD;
                    case TQUncertaintyAssessmentModes.USGS:
                        return TQUncertaintyAssessmentConstants.USGS_LIMIT_GOOD;
                    case TQUncertaintyAssessmentModes.France:
                        return TQUncertaintyAssessmentConstants.FRANCE_LIMIT_GOOD;
                    default:
                        return _uncertaintyassessmentcustomlimitgood;
                }
            }
			set {
                // Compared against the stored custom value, so an edit is recorded even while a
                // named mode hides it.
                if (this._uncertaintyassessmentcustomlimitgood != value)
                {
                    this._uncertaintyassessmentcustomlimitgood = value;

                    this.Modified = true;

                    this.RaisePropertyChanged(() => this.UncertaintyAssessmentLimitGood);
                }
			}
		}

		/// <summary>
		/// Same structure for the fair limit, using the FAIR constants and the custom fair field as
		/// the default.
		/// </summary>
		public double UncertaintyAssessmentLimitFair
		{
			get
            {
                switch (this._uncertaintyassessmentmode)
                {
                    case TQUncertaintyAssessmentModes.Melvato:
                        return TQUncertaintyAssessmentConstants.MELVATO_LIMIT_FAIR;
                    case TQUncertaintyAssessmentModes.USGS:
                        return TQUncertaintyAssessmentConstants.USGS_LIMIT_FAIR;
                    case TQUncertaintyAssessmentModes.France:
                        return TQUncertaintyAssessmentConstants.FRANCE_LIMIT_FAIR;
                    default:
                        return _uncertaintyassessmentcustomlimitfair;
                }
            }
			set {
                // The edit stays stored while a named mode is active and takes effect once the
                // mode falls to the default case.
                if (this._uncertaintyassessmentcustomlimitfair != value)
                {
                    this._uncertaintyassessmentcustomlimitfair = value;

                    this.Modified = true;

                    this.RaisePropertyChanged(() => this.UncertaintyAssessmentLimitFair);
                }
			}
		}

		#endregion
    }
}

/*
 * Exposes the unit choices and measurement settings of the tracer options as bindable view-model
 * properties. Each unit category uses three members: a UnitTypes property backed by a private
 * field, a combo list read from a singleton unit dictionary, and a Selected pair property that
 * looks the stored key up in that dictionary and writes back only the key. Injection mode, plot
 * time range mode and calibration range use the same lookup pattern over their own dictionaries.
 * Setters assign their backing field, set Modified and raise change notifications for the affected
 * properties. The plot time range is clamped to configured bounds and mirrored by a zero-based
 * seek value for slider-style controls.
 */
using Commander.Core.Base.Helpers.TQ;
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.ViewModels;
using Commander.Core.Base.ViewModels;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Helpers;
using System.Linq.Expressions;
using Melvato.Core.Common.Helpers.Lists;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.TQ.Lists;
using Melvato.Core.Common.Helpers.Options;

namespace Commander.Core.App.ViewModels
{
    public partial class TracerOptionsViewModel : ViewModelBase, IMvxViewModel<ValueReference<OptionsPages>>
    {
        /// <summary>
        /// Holds the chosen discharge unit; the getter returns the field unchanged even if that key
        /// is absent from the combo list.
        /// </summary>
        public UnitTypes UnitTypeDischarge
        {
            get { return _unittypedischarge; }
            set
            {
                _unittypedischarge = value;
                // Modified is set on every assignment, including when the new value equals the old
                // one, so re-selecting the same unit still marks the options as changed.
                Modified = true;
                // Only SelectedUnitDischarge is notified, so views bound to the pair re-read it
                // and find the new entry in the dictionary.
                RaisePropertyChanged(() => SelectedUnitDischarge);
            }
        }

        /// <summary>
        /// Read from UnitDischargeList.Instance on each access; nothing is cached in this view
        /// model.
        /// </summary>
        public Dictionary<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> UnitDischargeComboList
        {
            get { return UnitDischargeList.Instance.UnitDictionary; }
        }

        /// <summary>
        /// Pairs the stored unit key with its dictionary entry so a combo box can bind to key and
        /// display object together.
        /// </summary>
        public KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> SelectedUnitDischarge
        {
            get
            {
                // A linear scan is used instead of the indexer, so a missing key yields the
                // fallback below rather than a KeyNotFoundException.
                foreach (var x in UnitDischargeComboList)
                {
                    if (x.Key == _unittypedischarge)
                        return x;
                }
                // Fallback when the stored key is not listed: a new pair with key FlowLtSec and a
                // freshly built UnitObject whose label comes from LngMng, created again on every
                // call. The field is not changed, so a later lookup repeats the fallback.
                return new KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject>(UnitTypes.FlowLtSec, new Melvato.Core.Common.Helpers.Unit.Items.UnitObject(LngMng.GetString("UnitDischarge_l_per_s"), 0.0010000000000000002, 1));
            }
            set
            {
                // Only the key of the incoming pair is kept; its UnitObject is ignored, and the
                // call goes through UnitTypeDischarge so Modified and the notification are
                // applied.
                UnitTypeDischarge = value.Key;
            }
        }

        /// <summary>
        /// Stores the volume unit; same pattern as discharge, with notification raised for
        /// SelectedUnitVolume.
        /// </summary>
        public UnitTypes UnitTypeVolume
        {
            get { return _unittypevolume; }
            set
            {
                _unittypevolume = value;
                Modified = true;
                RaisePropertyChanged(() => SelectedUnitVolume);
            }
        }

        public Dictionary<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> UnitVolumeComboList
        {
            get { return UnitVolumeList.Instance.UnitDictionary; }
        }

        public KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> SelectedUnitVolume
        {
            get
            {
                // If _unittypevolume is listed in UnitVolumeList, that entry is returned as is;
                // otherwise the VolumeL fallback below is returned.
                foreach (var x in UnitVolumeComboList)
                {
                    if (x.Key == _unittypevolume)
                        return x;
                }
                // The fallback uses key VolumeL and a new UnitObject with a localized label; the
                // stored field keeps whatever key it had.
                return new KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject>(UnitTypes.VolumeL, new Melvato.Core.Common.Helpers.Unit.Items.UnitObject(LngMng.GetString("UnitVolume_l"), 0.0010000000000000002, 4));
            }
            set
            {
                UnitTypeVolume = value.Key;
            }
        }

        /// <summary>
        /// Stores the temperature unit; assignments raise a notification for
        /// SelectedUnitTemperature only.
        /// </summary>
        public UnitTypes UnitTypeTemperature
        {
            get { return _unittypetemperature; }
            set
            {
                _unittypetemperature = value;
                Modified = true;
                RaisePropertyChanged(() => SelectedUnitTemperature);
            }
        }

        public Dictionary<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> UnitTemperatureComboList
        {
            get { return UnitTemperatureList.Instance.UnitDictionary; }
        }

        public KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> SelectedUnitTemperature
        {
            get
            {
                foreach (var x in UnitTemperatureComboList)
                {
                    if (x.Key == _unittypetemperature)
                        return x;
                }
                // Fallback for an unlisted temperature key; unlike the other fallbacks it calls
                // the four-argument UnitObject constructor.
                return new KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject>(UnitTypes.Celsius, new Melvato.Core.Common.Helpers.Unit.Items.UnitObject(LngMng.GetString("UnitTemperature_C"), 1.0, 0.0, 1));
            }
            set
            {
                UnitTypeTemperature = value.Key;
            }
        }

        /// <summary>
        /// Stores the mass unit used for conductivity tracer quantities, with the same set,
        /// mark-modified and notify sequence.
        /// </summary>
        public UnitTypes UnitTypeTQMassConductivity
        {
            get { return _unittypetqmassconductivity; }
            set
            {
                _unittypetqmassconductivity = value;
                Modified = true;
                RaisePropertyChanged(() => SelectedUnitTQMassConductivity);
            }
        }

        public Dictionary<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> UnitTQMassConductivityComboList
        {
            get { return UnitTQMassConductivityList.Instance.UnitDictionary; }
        }

        public KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> SelectedUnitTQMassConductivity
        {
            get
            {
                foreach (var x in UnitTQMassConductivityComboList)
                {
                    if (x.Key == _unittypetqmassconductivity)
                        return x;
                }
                // Fallback pair keyed Mass_kg with a newly built UnitObject labelled from LngMng.
                return new KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject>(UnitTypes.Mass_kg, new Melvato.Core.Common.Helpers.Unit.Items.UnitObject(LngMng.GetString("UnitMass_kg"), 1.0, 3));
            }
            set
            {
                UnitTypeTQMassConductivity = value.Key;
            }
        }

        /// <summary>
        /// Stores the mass unit for fluorescence tracer quantities; it is separate from the
        /// conductivity mass unit and can be set independently.
        /// </summary>
        public UnitTypes UnitTypeTQMassFluorescence
        {
            get { return _unittypetqmassfluorescence; }
            set
            {
                _unittypetqmassfluorescence = value;
                Modified = true;
                RaisePropertyChanged(() => SelectedUnitTQMassFluorescence);
            }
        }

        public Dictionary<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> UnitTQMassFluorescenceComboList
        {
            get { return UnitTQMassFluorescenceList.Instance.UnitDictionary; }
        }

        public KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> SelectedUnitTQMassFluorescence
        {
            get
            {
                foreach (var x in UnitTQMassFluorescenceComboList)
                {
                    if (x.Key == _unittypetqmassfluorescence)
                        return x;
                }
                // Fallback pair keyed UnitTypeTQMassFluorescence_g, returned only when the stored
                // key is missing from UnitTQMassFluorescenceList.
                return new KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject>(UnitTypes.UnitTypeTQMassFluorescence_g, new Melvato.Core.Common.Helpers.Unit.Items.UnitObject(LngMng.GetString("UnitMass_g"), 0.001, 3));
            }
            set
            {
                UnitTypeTQMassFluorescence = value.Key;
            }
        }

        /// <summary>
        /// Stores the concentration unit for conductivity measurements.
        /// </summary>
        public UnitTypes UnitTypeTQConcentrationConductivity
        {
            get { return _unittypetqconcentrationconductivity; }
            set
            {
                _unittypetqconcentrationconductivity = value;
                Modified = true;
                RaisePropertyChanged(() => SelectedUnitTQConcentrationConductivity);
            }
        }

        public Dictionary<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> UnitTQConcentrationConductivityComboList
        {
            get { return UnitTQConcentrationConductivityList.Instance.UnitDictionary; }
        }

        public KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> SelectedUnitTQConcentrationConductivity
        {
            get
            {
                foreach (var x in UnitTQConcentrationConductivityComboList)
                {
                    if (x.Key == _unittypetqconcentrationconductivity)
                        return x;
                }
                // Fallback pair keyed TQConcentrationMilligrammPerLiter; the same key is also the
                // fallback for the addition-fluorescence concentration further down.
                return new KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject>(UnitTypes.TQConcentrationMilligrammPerLiter, new Melvato.Core.Common.Helpers.Unit.Items.UnitObject(LngMng.GetString("UnitConcentration_mg_per_l"), 0.0009999999999999998, 2));
            }
            set
            {
                UnitTypeTQConcentrationConductivity = value.Key;
            }
        }

        /// <summary>
        /// Stores the concentration unit for fluorescence measurements.
        /// </summary>
        public UnitTypes UnitTypeTQConcentrationFluorescence
        {
            get { return _unittypetqconcentrationfluorescence; }
            set
            {
                _unittypetqconcentrationfluorescence = value;
                Modified = true;
                RaisePropertyChanged(() => SelectedUnitTQConcentrationFluorescence);
            }
        }

        public Dictionary<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> UnitTQConcentrationFluorescenceComboList
        {
            get { return UnitTQConcentrationFluorescenceList.Instance.UnitDictionary; }
        }

        public KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> SelectedUnitTQConcentrationFluorescence
        {
            get
            {
                foreach (var x in UnitTQConcentrationFluorescenceComboList)
                {
                    if (x.Key == _unittypetqconcentrationfluorescence)
                        return x;
                }
                // Fallback pair keyed ConcentrationFluorescence_ug_per_l with a localized label.
                return new KeyValuePair<UnitTypes,Melvato.Core.Common.Helpers.Unit.Items.UnitObject>(UnitTypes.ConcentrationFluorescence_ug_per_l, new Melvato.Core.Common.Helpers.Unit.Items.UnitObject(LngMng.GetString("UnitConcentration_ug_per_l"), 9.999999999999997E-07, 2));
            }
            set
            {
                UnitTypeTQConcentrationFluorescence = value.Key;
            }
        }

        /// <summary>
        /// Stores the concentration unit used for conductivity additions, kept apart from the
        /// measured conductivity concentration unit.
        /// </summary>
        public UnitTypes UnitTypeTQConcentrationAdditionConductivity
        {
            get { return _unittypetqconcentrationadditionconductivity; }
            set
            {
                _unittypetqconcentrationadditionconductivity = value;
                Modified = true;
                RaisePropertyChanged(() => SelectedUnitTQConcentrationAdditionConductivity);
            }
        }

        public Dictionary<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> UnitTQConcentrationAdditionConductivityComboList
        {
            get { return UnitTQConcentrationAdditionConductivityList.Instance.UnitDictionary; }
        }

        public KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> SelectedUnitTQConcentrationAdditionConductivity
        {
            get
            {
                foreach (var x in UnitTQConcentrationAdditionConductivityComboList)
                {
                    if (x.Key == _unittypetqconcentrationadditionconductivity)
                        return x;
                }
                // Fallback pair keyed TQConcentrationGrammPerLiter when the stored key is not in
                // the addition-conductivity list.
                return new KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject>(UnitTypes.TQConcentrationGrammPerLiter, new Melvato.Core.Common.Helpers.Unit.Items.UnitObject(LngMng.GetString("UnitConcentration_g_per_l"), 0.9999999999999998, 2));
            }
            set
            {
                UnitTypeTQConcentrationAdditionConductivity = value.Key;
            }
        }

        /// <summary>
        /// Stores the concentration unit for fluorescence additions.
        /// </summary>
        public UnitTypes UnitTypeTQConcentrationAdditionFluorescence
        {
            get { return _unittypetqconcentrationadditionfluorescence; }
            set
            {
                _unittypetqconcentrationadditionfluorescence = value;
                Modified = true;
                RaisePropertyChanged(() => SelectedUnitTQConcentrationAdditionFluorescence);
            }
        }

        public Dictionary<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> UnitTQConcentrationAdditionFluorescenceComboList
        {
            get { return UnitTQConcentrationAdditionFluorescenceList.Instance.UnitDictionary; }
        }

        public KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> SelectedUnitTQConcentrationAdditionFluorescence
        {
            get
            {
                foreach (var x in UnitTQConcentrationAdditionFluorescenceComboList)
                {
                    if (x.Key == _unittypetqconcentrationadditionfluorescence)
                        return x;
                }
                // Falls back to the same mg-per-litre key and label as the conductivity
                // concentration fallback.
                return new KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject>(UnitTypes.TQConcentrationMilligrammPerLiter, new Melvato.Core.Common.Helpers.Unit.Items.UnitObject(LngMng.GetString("UnitConcentration_mg_per_l"), 0.0009999999999999998, 2));
            }
            set
            {
                UnitTypeTQConcentrationAdditionFluorescence = value.Key;
            }
        }

        /// <summary>
        /// Stores the injection rate unit; this setter raises the notification for
        /// UnitTypeTQInjectionRate itself, not for SelectedUnitTQInjectionRate.
        /// </summary>
        public UnitTypes UnitTypeTQInjectionRate
        {
            get { return _unittypetqinjectionrate; }
            set
            {
                _unittypetqinjectionrate = value;
                Modified = true;
                RaisePropertyChanged(() => UnitTypeTQInjectionRate);
            }
        }

        public Dictionary<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> UnitTQInjectionRateComboList
        {
            get { return UnitTQInjectionRateList.Instance.UnitDictionary; }
        }

        public KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject> SelectedUnitTQInjectionRate
        {
            get
            {
                foreach (var x in UnitTQInjectionRateComboList)
                {
                    if (x.Key == _unittypetqinjectionrate)
                        return x;
                }
                // Fallback pair keyed Discharge_l_per_min with a label from LngMng.
                return new KeyValuePair<UnitTypes, Melvato.Core.Common.Helpers.Unit.Items.UnitObject>(UnitTypes.Discharge_l_per_min, new Melvato.Core.Common.Helpers.Unit.Items.UnitObject(LngMng.GetString("UnitDischarge_l_per_min"), 1.666666666666667E-05, 3));
            }
            set
            {
                UnitTypeTQInjectionRate = value.Key;
            }
        }

        /// <summary>
        /// Stores the injection mode and notifies both the raw mode and the selected pair, so
        /// bindings to either are refreshed.
        /// </summary>
        public TQInjectionModes MeasurementInjectionMode
        {
            get { return _measurementinjectionmode; }
            set
            {
                _measurementinjectionmode = value;
                Modified = true;
                RaisePropertyChanged(() => MeasurementInjectionMode);
                RaisePropertyChanged(() => SelectedMeasurementInjectionMode);
            }
        }

        /// <summary>
        /// TQInjectionModesList.Instance is itself the mode-to-label dictionary and is returned
        /// directly.
        /// </summary>
        public Dictionary<TQInjectionModes, string> MeasurementInjectionModesComboList
        {
            get { return TQInjectionModesList.Instance; }
        }

        public KeyValuePair<TQInjectionModes, string> SelectedMeasurementInjectionMode
        {
            get
            {
                // Returns the listed entry whose key equals the stored mode.
                foreach (var x in MeasurementInjectionModesComboList)
                {
                    if (x.Key == _measurementinjectionmode)
                        return x;
                }
                // When the stored mode is not listed, the key is kept as the real stored mode
                // (unlike the unit fallbacks, which substitute a default key) and its label is
                // produced by TQInjectionModeValueConverter, called with null target type,
                // parameter and culture.
                TQInjectionModeValueConverter converter = new TQInjectionModeValueConverter();
                // The (string) cast throws InvalidCastException if the converter returns a
                // non-string object; a null result passes through as a null label.
                return new KeyValuePair<TQInjectionModes, string>(_measurementinjectionmode, (string)converter.Convert(_measurementinjectionmode, null, null, null));
            }
            set
            {
                MeasurementInjectionMode = value.Key;
            }
        }

        /// <summary>
        /// Tracer amount for conductivity measurements; any double is stored as given, with no
        /// range check, unlike MeasurementPlotTimeRange.
        /// </summary>
        public double MeasurementConductivityTracerAmount
        {
            get { return _measurementconductivitytraceramount; }
            set
            {
                _measurementconductivitytraceramount = value;
                Modified = true;
                RaisePropertyChanged(() => MeasurementConductivityTracerAmount);
            }
        }

        /// <summary>
        /// Tracer amount for fluorescence measurements, stored unchecked.
        /// </summary>
        public double MeasurementFluorescenceTracerAmount
        {
            get { return _measurementfluorescencetraceramount; }
            set
            {
                _measurementfluorescencetraceramount = value;
                Modified = true;
                RaisePropertyChanged(() => MeasurementFluorescenceTracerAmount);
            }
        }

        /// <summary>
        /// Injection rate for conductivity measurements; the value is stored as given, with no
        /// conversion here.
        /// </summary>
        public double MeasurementConductivityInjectionRate
        {
            get { return _measurementconductivityinjectionrate; }
            set
            {
                _measurementconductivityinjectionrate = value;
                Modified = true;
                RaisePropertyChanged(() => MeasurementConductivityInjectionRate);
            }
        }

        /// <summary>
        /// Injection rate for fluorescence measurements, stored unchecked.
        /// </summary>
        public double MeasurementFluorescenceInjectionRate
        {
            get { return _measurementfluorescenceinjectionrate; }
            set
            {
                _measurementfluorescenceinjectionrate = value;
                Modified = true;
                RaisePropertyChanged(() => MeasurementFluorescenceInjectionRate);
            }
        }


        /// <summary>
        /// Operator name; null and empty strings are stored as given.
        /// </summary>
        public string MeasurementOperator
        {
            get { return _measurementoperator; }
            set
            {
                _measurementoperator = value;
                Modified = true;
                RaisePropertyChanged(() => MeasurementOperator);
            }
        }

        /// <summary>
        /// Switches between fixed and variable plot time range; both the flag and its selected pair
        /// are notified.
        /// </summary>
        public bool MeasurementPlotTimeRangeFixed
        {
            get { return _measurementplottimerangefixed; }
            set
            {
                _measurementplottimerangefixed = value;
                Modified = true;
                RaisePropertyChanged(() => MeasurementPlotTimeRangeFixed);
                RaisePropertyChanged(() => SelectedMeasurementPlotTimeRangeFixed);
            }
        }

        /// <summary>
        /// Returns the _measurementplottimerangefixedlist field directly; its entries are filled
        /// elsewhere in the class.
        /// </summary>
        public Dictionary<bool, string> MeasurementPlotTimeRangeFixedList
        {
            get { return _measurementplottimerangefixedlist; }
        }

        /// <summary>
        /// Maps the boolean flag to its labelled entry for a two-option picker.
        /// </summary>
        public KeyValuePair<bool, string> SelectedMeasurementPlotTimeRangeFixed
        {
            get
            {
                // Since the dictionary is keyed by bool it holds at most two entries; when both
                // true and false are present, the loop always finds a match.
                foreach(var x in _measurementplottimerangefixedlist)
                {
                    if(x.Key == MeasurementPlotTimeRangeFixed)
                    {
                        return x;
                    }
                }
                // Reached only if the current flag has no entry; First() throws
                // InvalidOperationException when the list is empty.
                return _measurementplottimerangefixedlist.First();
            }
            set
            {
                MeasurementPlotTimeRangeFixed = value.Key;
            }
        }

        /// <summary>
        /// Plot time range, kept between CONFIG_MIN_PLOT_TIMERANGE and CONFIG_MAX_PLOT_TIMERANGE
        /// inclusive.
        /// </summary>
        public int MeasurementPlotTimeRange
        {
            get { return _measurementplottimerange; }
            set
            {
                // The raw value is assigned first and then corrected, so the field never keeps an
                // out-of-range value once the setter returns: MIN minus 5 becomes MIN, MAX plus 1
                // becomes MAX.
                _measurementplottimerange = value;
                if (_measurementplottimerange < ConfigConstants.CONFIG_MIN_PLOT_TIMERANGE)
                {
                    _measurementplottimerange = ConfigConstants.CONFIG_MIN_PLOT_TIMERANGE;
                }
                else if (_measurementplottimerange > ConfigConstants.CONFIG_MAX_PLOT_TIMERANGE)
                {
                    _measurementplottimerange = ConfigConstants.CONFIG_MAX_PLOT_TIMERANGE;
                }
                // Modified is set even when clamping leaves the field at its previous value.
                Modified = true;
                RaisePropertyChanged(() => MeasurementPlotTimeRange);
                // The seek value is derived from the range, so it must be notified here or a bound
                // slider would keep its old position.
                RaisePropertyChanged(() => MeasurementPlotTimeRangeSeek);
            }
        }

        /// <summary>
        /// Zero-based offset of the range from its minimum: a stored range of MIN plus 30 reads as
        /// 30, and the slider span runs from 0 to MAX minus MIN.
        /// </summary>
        public int MeasurementPlotTimeRangeSeek
        {
            get { return _measurementplottimerange - ConfigConstants.CONFIG_MIN_PLOT_TIMERANGE; }
            set
            {
                // Skips the write when the mapped value already equals the stored range, so an
                // unchanged slider value neither sets Modified nor raises notifications again.
                if(_measurementplottimerange != value + ConfigConstants.CONFIG_MIN_PLOT_TIMERANGE)
                {
                    // Goes through MeasurementPlotTimeRange so clamping applies; a seek of MAX
                    // minus MIN plus 10 stores MAX and then reads back as MAX minus MIN.
                    this.MeasurementPlotTimeRange = value + ConfigConstants.CONFIG_MIN_PLOT_TIMERANGE;
                }
            }
        }

        /// <summary>
        /// Flag for the calibration range setting; both it and its selected pair are notified.
        /// </summary>
        public bool MeasurementCalibrationRange
        {
            get { return _measurementcalibrationrange; }
            set
            {
                _measurementcalibrationrange = value;
                Modified = true;
                RaisePropertyChanged(() => MeasurementCalibrationRange);
                RaisePropertyChanged(() => SelectedMeasurementCalibrationRange);
            }
        }

        public Dictionary<bool, string> MeasurementCalibrationRangeList
        {
            // ShowHideList.Instance supplies the bool-to-label dictionary used for this picker.
            get { return ShowHideList.Instance; }
        }

        public KeyValuePair<bool, string> SelectedMeasurementCalibrationRange
        {
            get
            {
                foreach (var x in MeasurementCalibrationRangeList)
                {
                    if (x.Key == _measurementcalibrationrange)
                    {
                        return x;
                    }
                }
                // Fallback when no entry matches the flag; throws InvalidOperationException if
                // ShowHideList is empty.
                return MeasurementCalibrationRangeList.First();
            }
            set
            {
                // Only the key is kept; the label in the incoming pair is discarded.
                MeasurementCalibrationRange = value.Key;
            }
        }

    }
}

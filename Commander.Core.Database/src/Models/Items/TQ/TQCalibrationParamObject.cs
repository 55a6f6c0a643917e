/*
 * Holds the editable parameters of a calibration: the volumes, the addition concentration, the
 * calculation type, the used-points mode, temperature correction and the injection mode. Most edit
 * setters change state and set Modified only when the value really differs, with doubles compared
 * through ValueHelper.DoubleEqual. Each change of Modified is broadcast through the mediator. The
 * Selected* properties map enum and bool values to and from the dictionaries that list their
 * display labels. SecondaryRelativeConcentration is derived from two volumes. CopyFrom writes
 * fields directly, then clears Modified and raises all properties at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.TQ.Corrections;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Lng;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Lists;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Database.Models.Items.TQ
{
    public class TQCalibrationParamObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Read and written through Version without a notification and without marking Modified.
        /// </summary>
        public string _version = "2.1.1";
        private Guid _id;
        private DateTime _creationtime;
        private double _initialvolume;
        private double _additionvolume;
        private double _additionconcentration;
        private double _secondaryinitialvolume;
        private double _injectionsolutionvolume;
        /// <summary>
        /// Stays NaN until CalcRelativeConcentration runs, which happens only from the two volume
        /// setters that feed it or from CopyFrom.
        /// </summary>
        private double _secondaryrelativeconcentration = double.NaN;
        private TQCalibrationCalculationTypes _calculationtype;
        private bool _calculationusedpoints;
        private bool _temperaturecorrection;

        /// <summary>
        /// Built in the constructor with localized labels for the true and false options.
        /// </summary>
        private readonly Dictionary<bool, string> _calculationusedpointslist;

        private TQMeasurementModes _tqmeasurementmode;
        private bool _hastemperature;
        private bool _temperaturecorrectionactive;
        /// <summary>
        /// Used only while the constant-rate module is enabled; otherwise InjectionMode reads the
        /// session setting.
        /// </summary>
        private TQInjectionModes _injectionmode = TQInjectionModes.SlugInjection;
        private bool _modified = false;

        public Guid ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                RaisePropertyChanged(() => ID);
            }
        }

        public String Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        public DateTime CreationTime
        {
            get
            {
                return _creationtime;
            }
            set
            {
                _creationtime = value;
                RaisePropertyChanged(() => CreationTime);
            }
        }

        public double InitialVolume
        {
            get
            {
                return _initialvolume;
            }
            set
            {
                // Assigning an equal value neither marks Modified nor raises a notification.
                if (!ValueHelper.DoubleEqual(_initialvolume, value))
                {
                    _initialvolume = value;
                    Modified = true;
                    RaisePropertyChanged(() => InitialVolume);
                }
            }
        }

        public double AdditionVolume
        {
            get
            {
                return _additionvolume;
            }
            set
            {
                if (!ValueHelper.DoubleEqual(_additionvolume, value))
                {
                    _additionvolume = value;
                    Modified = true;
                    RaisePropertyChanged(() => AdditionVolume);
                }
            }
        }

        public double AdditionConcentration
        {
            get
            {
                return _additionconcentration;
            }
            set
            {
                if (!ValueHelper.DoubleEqual(_additionconcentration, value))
                {
                    _additionconcentration = value;
                    Modified = true;
                    RaisePropertyChanged(() => AdditionConcentration);
                }
            }
        }

        public double SecondaryInitialVolume
        {
            get
            {
                return _secondaryinitialvolume;
            }
            set
            {
                if (!ValueHelper.DoubleEqual(_secondaryinitialvolume, value))
                {
                    _secondaryinitialvolume = value;
                    Modified = true;
                    RaisePropertyChanged(() => SecondaryInitialVolume);

                    // Recomputes the derived value; for example, a secondary initial volume of 90
                    // with an injection volume of 10 gives 10 / (90 + 10) = 0.1.
                    CalcRelativeConcentration();
                    RaisePropertyChanged(() => SecondaryRelativeConcentration);
                }
            }
        }

        public double InjectionSolutionVolume
        {
            get
            {
                return _injectionsolutionvolume;
            }
            set
            {
                if (!ValueHelper.DoubleEqual(_injectionsolutionvolume, value))
                {
                    _injectionsolutionvolume = value;
                    Modified = true;
                    RaisePropertyChanged(() => InjectionSolutionVolume);

                    // Same recomputation as for SecondaryInitialVolume, because both volumes feed
                    // the ratio.
                    CalcRelativeConcentration();
                    RaisePropertyChanged(() => SecondaryRelativeConcentration);
                }
            }
        }

        public double SecondaryRelativeConcentration
        {
            get
            {
                return _secondaryrelativeconcentration;
            }
        }

        public TQCalibrationCalculationTypes CalculationType
        {
            get
            {
                return _calculationtype;
            }
            set
            {
                // There is no equality check here, so every assignment, including one through
                // SelectedCalculationType, sets Modified and raises both properties.
                _calculationtype = value;
                Modified = true;
                RaisePropertyChanged(() => CalculationType);
                RaisePropertyChanged(() => SelectedCalculationType);
            }
        }

        public bool CalculationUsedPoints
        {
            get
            {
                return _calculationusedpoints;
            }
            set
            {
                // Raises SelectedCalculationUsedPoints as well, so the bound combo selection
                // follows the change.
                if (_calculationusedpoints != value)
                {
                    _calculationusedpoints = value;
                    Modified = true;
                    RaisePropertyChanged(() => CalculationUsedPoints);
                    RaisePropertyChanged(() => SelectedCalculationUsedPoints);
                }
            }
        }

        public bool TemperatureCorrection
        {
            get
            {
                return _temperaturecorrection;
            }
            set
            {
                if (_temperaturecorrection != value)
                {
                    _temperaturecorrection = value;
                    Modified = true;
                    RaisePropertyChanged(() => TemperatureCorrection);
                    RaisePropertyChanged(() => SelectedTemperatureCorrection);
                }
            }
        }

        public Dictionary<TQCalibrationCalculationTypes, string> CalculationTypesComboList
        {
            get
            {
                return TQCalibrationCalculationTypesList.Instance;
            }
        }

        public KeyValuePair<TQCalibrationCalculationTypes, string> SelectedCalculationType
        {
            get
            {
                // Searches the shared list for the current type. If the type is not listed, it
                // builds a pair whose label comes from the value converter instead.
                foreach (KeyValuePair<TQCalibrationCalculationTypes, string> item in CalculationTypesComboList)
                {
                    if (item.Key == _calculationtype)
                    {
                        return item;
                    }
                }
                var converter = new TQCalibrationCalculationTypesValueConverter();
                return new KeyValuePair<TQCalibrationCalculationTypes, string>(_calculationtype, (string)converter.Convert(_calculationtype, null, null, null));
            }
            set
            {
                CalculationType = value.Key;
            }
        }

        public Dictionary<bool, string> CalculationUsedPointsList
        {
            get
            {
                return _calculationusedpointslist;
            }
        }

        public KeyValuePair<bool, string> SelectedCalculationUsedPoints
        {
            get
            {
                // The list holds both true and false, so this loop matches for either value.
                foreach (KeyValuePair<bool, string> item in CalculationUsedPointsList)
                {
                    if (item.Key == _calculationusedpoints)
                    {
                        return item;
                    }
                }
                return CalculationUsedPointsList.First();
            }
            set
            {
                CalculationUsedPoints = value.Key;
            }
        }

        public Dictionary<bool, string> TemperatureCorrectionsList
        {
            get
            {
                return OnOffList.Instance;
            }
        }

        public KeyValuePair<bool, string> SelectedTemperatureCorrection
        {
            get
            {
                // Falls back to the first entry of the shared on/off list when no key matches.
                foreach (KeyValuePair<bool, string> item in TemperatureCorrectionsList)
                {
                    if (item.Key == _temperaturecorrection)
                    {
                        return item;
                    }
                }
                return TemperatureCorrectionsList.First();
            }
            set
            {
                TemperatureCorrection = value.Key;
            }
        }

        public TQMeasurementModes TQMeasurementMode
        {
            get
            {
                return _tqmeasurementmode;
            }
            set
            {
                // The measurement mode and HasTemperature together decide
                // TemperatureCorrectionActive. Neither change marks Modified.
                if (_tqmeasurementmode != value)
                {
                    _tqmeasurementmode = value;
                    RaisePropertyChanged(() => TQMeasurementMode);
                    TemperatureCorrectionActive = TQCorrectionsHelpers.TemperatureCorrectionActiv(TQMeasurementMode, HasTemperature);
                }
            }
        }

        public TQInjectionModes InjectionMode
        {
            get
            {
                // Without the constant-rate module, the session's injection mode is returned, but
                // the setter still stores _injectionmode and sets Modified.
                if (!ConfigSession.Instance.ModuleTracerConstantRate)
                {
                    return ConfigSession.Instance.InjectionMode;
                }
                else
                {
                    return _injectionmode;
                }
            }
            set
            {
                if (_injectionmode != value)
                {
                    _injectionmode = value;
                    Modified = true;
                    RaisePropertyChanged(() => InjectionMode);
                }
            }
        }

        public bool HasTemperature
        {
            get
            {
                return _hastemperature;
            }
            set
            {
                if (_hastemperature != value)
                {
                    _hastemperature = value;
                    RaisePropertyChanged(() => HasTemperature);
                    TemperatureCorrectionActive = TQCorrectionsHelpers.TemperatureCorrectionActiv(TQMeasurementMode, HasTemperature);
                }
            }
        }

        /// <summary>
        /// Recomputed when the measurement mode or HasTemperature change. Direct assignments and
        /// CopyFrom can still set it independently.
        /// </summary>
        public bool TemperatureCorrectionActive
        {
            get
            {
                return _temperaturecorrectionactive;
            }
            set
            {
                if (_temperaturecorrectionactive != value)
                {
                    _temperaturecorrectionactive = value;
                    RaisePropertyChanged(() => TemperatureCorrectionActive);
                }
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the localized labels built in the
        /// constructor can use this instance.
        /// </summary>
        readonly LanguageMng LngMng = LanguageMng.Instance;

        /// <summary>
        /// Lets bindings fetch localized strings by key from this object.
        /// </summary>
        public string this[string index]
        {
            get
            {
                return LngMng.GetString(index);
            }
        }

        public ConfigObject Config
        {
            get
            {
                return ConfigObject.Instance;
            }
        }

        public ConfigSession ConfigSession
        {
            get
            {
                return ConfigSession.Instance;
            }
        }

        /// <summary>
        /// Every change, including a reset to false, notifies colleagues with
        /// MEDIATOR_DATA_UPDATE_MODIFIED.
        /// </summary>
        public bool Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    Mediator.NotifyColleagues(Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_DATA_UPDATE_MODIFIED, null);
                }
            }
        }

        /// <summary>
        /// CreationTime and ID are set through their properties, which raise notifications but do
        /// not mark Modified. The calculation defaults come from the global config and are written
        /// to fields, so a new instance starts unmodified.
        /// </summary>
        public TQCalibrationParamObject()
        {
            CreationTime = DateTime.Now;
            ID = Guid.NewGuid();
            _calculationusedpointslist = new Dictionary<bool, string>()
            {
                {true, LngMng.GetString("OptionsCalibrationModeUsedPoints")},
                {false, LngMng.GetString("OptionsCalibrationModeAllPoints")},
            };
            _calculationtype = Config.CalibrationCalculationType;
            _calculationusedpoints = Config.CalibrationCalculationUsedPoints;
            _temperaturecorrection = Config.MeasurementFluorescenceTemperatureCorrection;
        }

        /// <summary>
        /// A null reference is ignored. ID and Version are not copied, so this instance keeps its
        /// own identity. Fields are written directly, so no per-property Modified marking occurs,
        /// and TemperatureCorrectionActive is copied rather than recomputed.
        /// </summary>
        public void CopyFrom(TQCalibrationParamObject reference)
        {
            if (reference != null)
            {
                _creationtime = reference.CreationTime;
                _injectionmode = reference.InjectionMode;
                _additionconcentration = reference.AdditionConcentration;
                _additionvolume = reference.AdditionVolume;
                _initialvolume = reference.InitialVolume;
                _secondaryinitialvolume = reference.SecondaryInitialVolume;
                _injectionsolutionvolume = reference.InjectionSolutionVolume;
                _calculationtype = reference.CalculationType;
                _calculationusedpoints = reference.CalculationUsedPoints;
                _temperaturecorrection = reference.TemperatureCorrection;
                _tqmeasurementmode = reference.TQMeasurementMode;
                _hastemperature = reference.HasTemperature;
                _temperaturecorrectionactive = reference.TemperatureCorrectionActive;
                CalcRelativeConcentration();
                // Notifies the mediator only if Modified was true before.
                Modified = false;
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Double division yields NaN or infinity instead of throwing; for example, 0 / (0 + 0)
        /// gives NaN, and a secondary volume of -5 with an injection volume of 5 gives positive
        /// infinity.
        /// </summary>
        private void CalcRelativeConcentration()
        {
            try
            {
                _secondaryrelativeconcentration = InjectionSolutionVolume / (SecondaryInitialVolume + InjectionSolutionVolume);
            }
            catch
            {
                _secondaryrelativeconcentration = double.NaN;
            }
        }

        /// <summary>
        /// Raises notifications for the volume and concentration values and the derived ratio
        /// without changing any value or Modified.
        /// </summary>
        public void UpdateValues()
        {
            RaisePropertyChanged(() => AdditionConcentration);
            RaisePropertyChanged(() => AdditionVolume);
            RaisePropertyChanged(() => InitialVolume);
            RaisePropertyChanged(() => SecondaryInitialVolume);
            RaisePropertyChanged(() => InjectionSolutionVolume);
            RaisePropertyChanged(() => SecondaryRelativeConcentration);
        }
    }
}

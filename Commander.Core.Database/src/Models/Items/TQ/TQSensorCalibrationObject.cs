using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using MvvmCross;
using MvvmCross.ViewModels;
using OxyPlot;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.TQ.Events;
using Commander.Core.Database.Helper.TQ.SensorCalibration.Xml;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Plots.TQ;
using Commander.Core.Database.Helper.TQ.Events;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.TQ.Convert;
using Melvato.Core.Common.Services;
using Melvato.Core.Common.Helpers.Evaluation;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Database.Helper.TQ.Corrections;
using Commander.Core.Lng;
using Commander.Core.Database.Helper.TQ.Maths;
using Commander.Core.Database.Helper.TQ.Lists;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Commander.Core.Database.Helper.TQ.SensorCalibration.Constants;

namespace Commander.Core.Database.Models.Items.TQ
{
    /// <summary>
    /// Object of <see cref="TQSensorCalibration"/>.
    /// </summary>
    public class TQSensorCalibrationObject : DatabaseBaseObject
    {
        #region member

        /// <summary>
        /// Die Unique ID der Sensor-Kalibrierung.
        /// </summary>
        private Guid _id;

        /// <summary>
        /// Die Version der Sensor-Kalibrierung.
        /// </summary>
        public string _version = "";

        /// <summary>
        /// Die VersionID (await... bei XML-Bug...) der Sensor-Kalibrierung.
        /// </summary>
        private ushort _versionid;

        /// <summary>
        /// Die Erstellungzeit der Sensor-Kalibrierung.
        /// </summary>
        private DateTime _creationtime;

        /// <summary>
        /// Der Sensor der Sensor-Kalibrierung.
        /// </summary>
        private TQSensorObject _sensor;

        /// <summary>
        /// Alle Sensoren der Sensor-Kalibrierung für XML-Serializierung.
        /// </summary>
        private readonly List<TQSensorObject> _sensors = new List<TQSensorObject>();

        /// <summary>
        /// Die Kalibrierungsparameter der Sensor-Kalibrierung mit der Unique ID des gleichnamigen Feldes.
        /// </summary>
        private TQCalibrationParamObject _calibrationparam;

        /// <summary>
        /// Die Stationsdaten am ende eines einfachen Tages-Zyklus der Sensor-Kalibrierung.
        /// </summary>
        private DatabaseStationObject _station;

        /// <summary>
        /// Die Unsicherheitsparameters der Sensor-Kalibrierung.
        /// </summary>
        private TQUncertaintyParamCalibrationObject _uncertaintyparam;

        /// <summary>
        /// Das <see cref="PlotModel"/> mit Kalibriergerade der Messung.
        /// </summary>
        private TQCalibrationPlotModel _calibrationplotmodel;

        /// <summary>
        /// Das <see cref="PlotModel"/> mit Auswertung der Kalibrierungsabweichung.
        /// </summary>
        private TQDeviationPlotModel _deviationplotmodel;

        /// <summary>
        /// Der Modus der Tracermessung der Sensor-Kalibrierung.
        /// </summary>
        private TQMeasurementModes _tqmeasurementmode;

        /// <summary>
        /// Der Injektionmodus der Tracermessung der Sensor-Kalibrierung.
        /// </summary>
        internal TQInjectionModes _injectionmode = TQInjectionModes.SlugInjection;

        /// <summary>
        /// True wenn Temperatur-Daten in der Sensor-Kalibrierung vorhanden sind.
        /// </summary>
        private bool _hastemperature;

        /// <summary>
        /// True wenn Temperatur-Korrektur in der Sensor-Kalibrierung aktiv ist.
        /// </summary>
        private bool _temperaturecorrectionactive;

        /// <summary>
        /// Die genutzte Kalibriersteigung der Sensor-Kalibrierung aus Berechnung.
        /// </summary>
        private double _coefficient_calc = double.NaN;

        /// <summary>
        /// Die Kalibriersteigung der Sensor-Kalibrierung aus Eingabe.
        /// </summary>
        private double _coefficient_edit = double.NaN;

        /// <summary>
        /// True wenn Kalibriersteigung manuell eingegeben wurde.
        /// </summary>
        private bool _coefficientisedit;

        /// <summary>
        /// Der Korellationskoeffizient der Sensor-Kalibrierung.
        /// </summary>
        private double _correlation = double.NaN;

        /// <summary>
        /// Der Offset der Sensor-Kalibrierung.
        /// </summary>
        private double _offset = double.NaN;

        /// <summary>
        /// Der erweiterte Status der Sensor-Kalibrierung.
        /// </summary>
        private uint _calibrationid = TQSensorCalibrationConstants.CALIBRATIONID_DEFAULT;

        /// <summary>
        /// Der Unterschied zum letzten Wert der Sensor-Kalibrierung.
        /// </summary>
        private double _delta = double.NaN;

        /// <summary>
        /// True wenn Sensor-Kalibrierung aktiv ist.
        /// </summary>
        private bool _isactive = true;

        /// <summary>
        /// True wenn Sensor als Hintergrund-Sensor verwendet wird.
        /// </summary>
        private bool _isbackground;

        /// <summary>
        /// True wenn Sensor als aktiver Hintergrund-Sensor verwendet wird.
        /// </summary>
        private bool _backgroundsensorselected;

        /// <summary>
        /// Der Minimumwert für die Auswertung.
        /// </summary>
        private double _measurementminimum = double.NaN;

        /// <summary>
        /// Der Maximumwert für die Auswertung.
        /// </summary>
        private double _measurementmaximum = double.NaN;

        /// <summary>
        /// <see cref="EvaluationColors"/> für die Kalibriersteigung der Sensor-Kalibrierung.
        /// </summary>
        private EvaluationColors _coefficientcolor;

        /// <summary>
        /// <see cref="EvaluationColors"/> für den Korellationskoeffizient der Sensor-Kalibrierung.
        /// </summary>
        private EvaluationColors _correlationcolor;

        /// <summary>
        /// <see cref="EvaluationColors"/> für die Anzahl genutzter Punkte der Sensor-Kalibrierung.
        /// </summary>
        private EvaluationColors _pointscolor;

        /// <summary>
        /// <see cref="EvaluationColors"/> für die Spannweite der Sensor-Kalibrierung.
        /// </summary>
        private EvaluationColors _rangecolor;

        /// <summary>
        /// <see cref="EvaluationColors"/> für die Spannweite in Prozent der Sensor-Kalibrierung.
        /// </summary>
        private EvaluationColors _rangepercentcolor;

        /// <summary>
        /// <see cref="EvaluationColors"/> für die Regression der Sensor-Kalibrierung.
        /// </summary>
        private readonly EvaluationColors _deltacolor;

        /// <summary>
        /// The list of measurement values used for sensor calibration (calibration points).
        /// </summary>
        private List<double> _values = new List<double>();

        /// <summary>
        /// The list of measurement values after correction used for sensor calibration (corrected calibration points).
        /// </summary>
        private List<double> _correctedvalues = new List<double>();

        /// <summary>
        /// The list of measurement values used for sensor calibration (used calibration points).
        /// </summary>
        private List<double> _usedvalues = new List<double>();

        /// <summary>
        /// The list of concentration al values used for sensor calibration.
        /// </summary>
        private List<double> _concentrations = new List<double>();

        /// <summary>
        /// The list of activities values used for sensor calibration.
        /// </summary>
        private List<bool> _activities = new List<bool>();

        /// <summary>
        /// The list of addition values used for sensor calibration.
        /// </summary>
        private List<int> _additions = new List<int>();

        /// <summary>
        /// The list of volume values used for sensor calibration.
        /// </summary>
        private List<double> _volumes = new List<double>();

        /// <summary>
        /// The list of temperature values used for sensor calibration.
        /// </summary>
        private List<double> _temperatures = new List<double>();

        /// <summary>
        /// The list of deviation values used for sensor calibration.
        /// </summary>
        private List<double> _deltas = new List<double>();

        /// <summary>
        /// The list of deviation values used for sensor calibration.
        /// </summary>
        private List<double> _deviations = new List<double>();

        /// <summary>
        /// The list of calibration factors used for sensor calibration.
        /// </summary>
        private List<double> _coefficients = new List<double>();

        /// <summary>
        /// The list of correlations used for sensor calibration.
        /// </summary>
        private List<double> _correlations = new List<double>();

        /// <summary>
        /// <see cref="LanguageMng"/>
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        /// <summary>
        /// Object of <see cref="ConfigSession"/>.
        /// </summary>
        private readonly ConfigSession ConfigSession = ConfigSession.Instance;
        
        /// <summary>
        /// Object of <see cref="TQConvertObject"/>.
        /// </summary>
        private readonly TQConvertObject ConvertObject = TQConvertObject.Instance;

        /// <summary>
        /// True wenn Date geändert wurde.
        /// </summary>
        private bool _modified;

        /// <summary>
        /// Die Quelltextsperre für Initialisierung von Daten.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Die <see cref="TQSensorCalibrationObject"/>-Itemlist für die Themagraphanzeige.
        /// </summary>
        private TQCalibrationItemsList _calibrationitemslist;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TQSensorCalibrationObject"/>.
        /// </summary>
        public TQSensorCalibrationObject()
        {
            // The Version setter also derives _versionid, which CalcUsedValues compares against
            // 200 to decide whether its extra limit handling runs, so a newly created calibration
            // takes its version id from this fixed string.
            DataType = DataTypes.TQSensorCalibration;
            Version = "2.1.1";
            CreationTime = DateTime.Now;
            // A fresh Guid is assigned through the property, so the constructor already raises a
            // change notification for ID.
            ID = Guid.NewGuid();
            // CoefficientIsEdit starts false so that Coefficient and Correlation report the
            // calculated values; because the field is already false, this assignment raises no
            // notification.
            CoefficientIsEdit = false;
        }

        #endregion

        #region property

        public Guid ID
        {
            get { return _id; }
            set
            {
                // Unlike most setters here, ID notifies on every assignment, even an equal one,
                // and does not mark the object as modified; CopyFrom writes _id directly and so
                // raises no notification at all.
                _id = value;
                RaisePropertyChanged(() => ID);
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Version"/>.
        /// </summary>
        public string Version
        {
            get { return _version; }
            set
            {
                if (_version != value)
                {
                    _version = value;
                    // The dots are removed and the remaining digits are converted to the
                    // word-sized _versionid. Only the string and the id change: no notification
                    // and no Modified flag are raised, yet the id changes which branch
                    // CalcUsedValues takes.
                    _versionid = ValueHelper.StringToWord(_version.Replace(".", ""));
                }
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.CreationTime"/>.
        /// </summary>
        public DateTime CreationTime
        {
            get { return _creationtime; }
            set
            {
                _creationtime = value;
                RaisePropertyChanged(() => CreationTime);
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Sensor"/> and <see cref="TQSensorCalibrationObject.Sensors"/>.
        /// </summary>
        public TQSensorObject Sensor
        {
            get 
            {
                // The first read on a fresh object creates a default sensor and also appends it to
                // _sensors, so Sensors contains it as well. Modified reads Sensor, so even
                // checking Modified creates the sensor.
                if (_sensor == null)
                {
                    _sensor = new TQSensorObject();
                    _sensors.Add(_sensor);
                }
                return _sensor; 
            }
            set 
            { 
                _sensor = value;
                // The list is cleared before the new sensor is added, so after assignment Sensors
                // holds exactly this one sensor and both properties are notified.
                _sensors.Clear();
                _sensors.Add(_sensor);
                Modified = true;
                RaisePropertyChanged(() => Sensor);
                RaisePropertyChanged(() => Sensors);
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Sensor"/> and <see cref="TQSensorCalibrationObject.Sensors"/>.
        /// </summary>
        public List<TQSensorObject> Sensors
        {
            get { return _sensors; }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject._calibrationparam"/>.
        /// </summary>
        public TQCalibrationParamObject CalibrationParam
        {
            get 
            {
                if (_calibrationparam == null)
                {
                    // The lazily created parameter object starts with the current measurement and
                    // injection modes. InjectionMode may return the session mode rather than the
                    // field, so the copied value depends on ModuleTracerConstantRate at the moment
                    // of first access.
                    _calibrationparam = new TQCalibrationParamObject()
                    {
                        TQMeasurementMode = TQMeasurementMode,
                        InjectionMode = InjectionMode
                    };
                }
                return _calibrationparam;
            }
            set
            {
                _calibrationparam = value;
                Modified = true;
                RaisePropertyChanged(() => CalibrationParam);
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject._station"/>.
        /// </summary>
        public DatabaseStationObject Station
        {
            get 
            {
                if (_station == null)
                {
                    // Created on first read without setting Modified; only assigning a station
                    // through the setter marks this object as changed.
                    _station = new DatabaseStationObject();
                }
                return _station; 
            }
            set
            {
                _station = value;
                Modified = true;
                RaisePropertyChanged(() => Station);
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject._uncertaintyparam"/>.
        /// </summary>
        public TQUncertaintyParamCalibrationObject UncertaintyParam
        {
            get 
            {
                if (_uncertaintyparam == null)
                {
                    // Built with the measurement mode current at first access; the
                    // TQMeasurementMode setter does not pass later mode changes on to this object.
                    _uncertaintyparam = new TQUncertaintyParamCalibrationObject(_tqmeasurementmode);
                }
                return _uncertaintyparam;
            }
            set
            {
                _uncertaintyparam = value;
                Modified = true;
                RaisePropertyChanged(() => UncertaintyParam);
            }
        }

        /// <summary>
        /// Null until CopyFrom or UpdatePlots(true) creates it; Unzoom, CalculateValues and
        /// UpdatePlots all check for null before use.
        /// </summary>
        public TQCalibrationPlotModel CalibrationPlotModel
        {
            get { return _calibrationplotmodel; }
        }

        /// <summary>
        /// Null until CopyFrom or UpdatePlots(true) creates it, so callers must check for null just
        /// as they do for CalibrationPlotModel.
        /// </summary>
        public TQDeviationPlotModel DeviationPlotModel
        {
            get { return _deviationplotmodel; }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.TQMeasurementMode"/>.
        /// </summary>
        public TQMeasurementModes TQMeasurementMode
        {
            get { return _tqmeasurementmode; }
            set
            {
                // The mode is written to this object, to CalibrationParam and to the session
                // configuration, so all three share it. Conductivity forces HasTemperature to
                // true, while other modes leave it as it is. TemperatureCorrectionActive is
                // recomputed last, after HasTemperature may have changed.
                _tqmeasurementmode = value;
                CalibrationParam.TQMeasurementMode = _tqmeasurementmode;
                ConfigSession.TQMeasurementMode = _tqmeasurementmode;
                if (_tqmeasurementmode == TQMeasurementModes.Conductivity)
                {
                    HasTemperature = true;
                }
                Modified = true;
                RaisePropertyChanged(() => TQMeasurementMode);
                TemperatureCorrectionActive = TQCorrectionsHelpers.TemperatureCorrectionActiv(TQMeasurementMode, HasTemperature);
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQMeasurementSetupObject.InjectionMode"/>.
        /// </summary>
        public TQInjectionModes InjectionMode
        {
            get 
            { 
                // When the constant-rate module is off, the session's injection mode is returned
                // and the field is ignored for reading. The setter writes both the field and the
                // session, so after an accepted assignment both agree.
                if (ConfigSession.Instance.ModuleTracerConstantRate == false)
                {
                    return ConfigSession.Instance.InjectionMode;
                }
                return _injectionmode; 
            }
            set 
            { 
                // The comparison uses the field, not the getter, so assigning the value already in
                // the field does nothing even when the session currently holds another mode.
                if (_injectionmode != value)
                {
                    _injectionmode = value;
                    CalibrationParam.InjectionMode = _injectionmode;
                    ConfigSession.InjectionMode = _injectionmode;
                    Modified = true;
                    RaisePropertyChanged(() => InjectionMode);
                    RaisePropertyChanged(() => SelectedInjectionMode);
                }
            }
        }

        /// <summary>
		/// Gets <see cref="TQInjectionModesList"/>.
		/// </summary>
        public Dictionary<TQInjectionModes, string> InjectionModesComboList
        {
            get { return TQInjectionModesList.Instance; }
        }

        /// <summary>
		/// Gets and Sets <see cref="TQInjectionModes"/> from Combo-List <see cref="TQInjectionModesComboList"/>.
		/// </summary>
        public KeyValuePair<TQInjectionModes, string> SelectedInjectionMode
        {
            get
            {
                // The entry is looked up by the field _injectionmode, not by InjectionMode. When
                // the combo list has no key for it, a pair is built with the converter's display
                // text so the binding still receives a value.
                foreach (KeyValuePair<TQInjectionModes, string> mode in InjectionModesComboList)
                {
                    if (mode.Key == _injectionmode)
                        return mode;
                }
                TQInjectionModeValueConverter injectionmodevalueconverter = new TQInjectionModeValueConverter();
                return new KeyValuePair<TQInjectionModes, string>(_injectionmode, (string)injectionmodevalueconverter.Convert(_injectionmode, null, null, null));
            }
            set
            {
                // Selecting a combo entry goes through InjectionMode, so the same equality check,
                // session update and notifications apply.
                InjectionMode = value.Key;
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQCalibrationParamObject.HasTemperature"/>.
        /// </summary>
        public bool HasTemperature
        {
            get { return CalibrationParam.HasTemperature; }
            set
            {
                // The comparison uses the getter, which reads CalibrationParam, so it checks
                // against the parameter object's flag. After a change, TemperatureCorrectionActive
                // is recomputed from the current mode and HasTemperature.
                if (HasTemperature != value)
                {
                    _hastemperature = value;
                    if (_hastemperature)
                    {
                        CalibrationParam.HasTemperature = _hastemperature;
                    }
                    RaisePropertyChanged(() => HasTemperature);
                    TemperatureCorrectionActive = TQCorrectionsHelpers.TemperatureCorrectionActiv(TQMeasurementMode, HasTemperature);
                }
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.TemperatureCorrectionActive"/>.
        /// </summary>
        public bool TemperatureCorrectionActive
        {
            get
            {
                return _temperaturecorrectionactive;
            }
            set
            {
                // Only notifies when the value actually changes; it does not mark the calibration
                // as modified or trigger a recalculation.
                if (_temperaturecorrectionactive != value)
                {
                    _temperaturecorrectionactive = value;
                    RaisePropertyChanged(() => TemperatureCorrectionActive);
                }
            }
        }

        /// <summary>
        /// Gets <see cref="TQSensorCalibrationObject.Values"/>.
        /// </summary>
        public double BaseValue
        {
            get 
            {
                // This is the first entry of Values, which may itself be NaN; an empty list also
                // gives NaN, and RangePercent and BaseValueColor depend on it.
                if (_values.Count > 0)
                    return _values[0];
                return double.NaN; 
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.CoefficientIsEdit"/>.
        /// True wenn Kalibriersteigung manuell eingegeben wurde.
        /// </summary>
        public bool CoefficientIsEdit
        {
            get { return _coefficientisedit; }
            set
            {
                if (_coefficientisedit != value)
                {
                    _coefficientisedit = value;
                    RaisePropertyChanged(() => CoefficientIsEdit);
                }
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Coefficient"/>. 
        /// </summary>
        public double Coefficient
        {
            get
            {
                // While CoefficientIsEdit is set the manual value is returned, otherwise the
                // calculated slope; Correlation follows the same flag and reports NaN for an
                // edited coefficient.
                if (CoefficientIsEdit)
                    return _coefficient_edit;

                return _coefficient_calc; 
            }
            set
            {
                // The setter acts only when ConvertObject.CheckCoefficient returns false for the
                // stored edit value and the new value. Otherwise nothing is stored or notified.
                if (!ConvertObject.CheckCoefficient(_coefficient_edit, value))
                {
                    _coefficient_edit = value;
                    // The flag is derived here: if CheckCoefficient returns true for the new value
                    // against the calculated one, the entry is not treated as manual. Otherwise it
                    // counts as an edit, the item list is rebuilt and a dialog update message is
                    // sent.
                    if (ConvertObject.CheckCoefficient(_coefficient_edit, _coefficient_calc))
                    {
                        CoefficientIsEdit = false;
                    }
                    else
                    {
                        CoefficientIsEdit = true;
                        CalibrationItemsList.Update(this);
                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DIALOG_UPDATE, null);
                    }
                    Modified = true;
                    if (!double.IsNaN(_coefficient_edit))
                    {
                        // The colour checks run in sequence and each may overwrite the result, so
                        // the last matching test wins. With invented limits of Yellow minimum 2
                        // and Red minimum 1, a magnitude of 1.5 ends Orange and 0.8 ends Red.
                        // Modes other than Conductivity and Fluorescence, and a NaN value, give
                        // None.
                        _coefficientcolor = EvaluationColors.Black;
                        switch (_tqmeasurementmode)
                        {
                            case TQMeasurementModes.Conductivity:
                                if (Math.Abs(_coefficient_edit) <= Config.EvaluationCoefficientMinimumConductivityYellow)
                                    _coefficientcolor = EvaluationColors.Orange;
                                if (Math.Abs(_coefficient_edit) <= Config.EvaluationCoefficientMinimumConductivityRed)
                                    _coefficientcolor = EvaluationColors.Red;
                                if (Math.Abs(_coefficient_edit) >= Config.EvaluationCoefficientMaximumConductivityYellow)
                                    _coefficientcolor = EvaluationColors.Orange;
                                if (Math.Abs(_coefficient_edit) >= Config.EvaluationCoefficientMaximumConductivityRed)
                                    _coefficientcolor = EvaluationColors.Red;
                                break;
                            case TQMeasurementModes.Fluorescence:
                                if (Math.Abs(_coefficient_edit) <= Config.EvaluationCoefficientMinimumFluorescenceYellow)
                                    _coefficientcolor = EvaluationColors.Orange;
                                if (Math.Abs(_coefficient_edit) <= Config.EvaluationCoefficientMinimumFluorescenceRed)
                                    _coefficientcolor = EvaluationColors.Red;
                                if (Math.Abs(_coefficient_edit) >= Config.EvaluationCoefficientMaximumFluorescenceYellow)
                                    _coefficientcolor = EvaluationColors.Orange;
                                if (Math.Abs(_coefficient_edit) >= Config.EvaluationCoefficientMaximumFluorescenceRed)
                                    _coefficientcolor = EvaluationColors.Red;
                                break;
                            default:
                                _coefficientcolor = EvaluationColors.None;
                                break;
                        }
                    }
                    else
                    {
                        _coefficientcolor = EvaluationColors.None;
                    }
                    // Correlation is notified as well because its getter depends on
                    // CoefficientIsEdit, which may just have changed.
                    RaisePropertyChanged(() => Coefficient);
                    RaisePropertyChanged(() => Correlation);
                    RaisePropertyChanged(() => CoefficientIsEdit);
                    RaisePropertyChanged(() => CoefficientColor);
                    // While Loading is true the value, colour and local notifications are still
                    // updated, but no mediator message, dependent recalculation or list plot
                    // refresh is triggered.
                    if (!_loading)
                    {
                        // In Tracer mode only a mediator message is sent. In Measurement mode the
                        // session data type selects the copied measurement or copied calibration
                        // setup in DatabaseListModel, whose calibration lists are re-notified.
                        // Every non-loading path ends with UpdateListsPlots.
                        switch (Config.ProgramMode)
                        {
                            case ProgramMode.Tracer:
                                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_SENSORCALIBRATION, null);
                                break;
                            case ProgramMode.Measurement:
                                switch (ConfigSession.DataType)
                                {
                                    case DataTypes.TQMeasurement:
                                        if (DatabaseListModel.Instance.TQMeasurementsList.CopiedMeasurement != null)
                                        {
                                            // The copied measurement recalculates first, so the
                                            // three calibration-list notifications that follow
                                            // reflect the new coefficient.
                                            DatabaseListModel.Instance.TQMeasurementsList.CopiedMeasurement.UpdateCalculation();
                                            if (DatabaseListModel.Instance.TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup != null)
                                            {
                                                DatabaseListModel.Instance.TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.RaisePropertyChanged(() => DatabaseListModel.Instance.TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.CalculatedSensorCalibrations);
                                                DatabaseListModel.Instance.TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.RaisePropertyChanged(() => DatabaseListModel.Instance.TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.ActiveSensorCalibrations);
                                                DatabaseListModel.Instance.TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.RaisePropertyChanged(() => DatabaseListModel.Instance.TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.ActiveCalculatedSensorCalibrations);
                                            }
                                        }
                                        break;
                                    case DataTypes.TQCalibrationSetup:
                                        if (DatabaseListModel.Instance.TQCalibrationSetupsList.CopiedCalibrationSetup != null)
                                        {
                                            DatabaseListModel.Instance.TQCalibrationSetupsList.CopiedCalibrationSetup.RaisePropertyChanged(() => DatabaseListModel.Instance.TQCalibrationSetupsList.CopiedCalibrationSetup.CalculatedSensorCalibrations);
                                            DatabaseListModel.Instance.TQCalibrationSetupsList.CopiedCalibrationSetup.RaisePropertyChanged(() => DatabaseListModel.Instance.TQCalibrationSetupsList.CopiedCalibrationSetup.ActiveSensorCalibrations);
                                            DatabaseListModel.Instance.TQCalibrationSetupsList.CopiedCalibrationSetup.RaisePropertyChanged(() => DatabaseListModel.Instance.TQCalibrationSetupsList.CopiedCalibrationSetup.ActiveCalculatedSensorCalibrations);
                                        }
                                        break;
                                }
                                break;
                        }
                        DatabaseListModel.Instance.UpdateListsPlots();
                    }
                }
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject._coefficient_calc"/>.
        /// </summary>
        public double CoefficientCalc
        {
            get { return _coefficient_calc; }
            set { 
                // The calculated value is stored before the flag is cleared and the Coefficient
                // setter runs, so that setter already compares against the new slope. If its
                // CheckCoefficient test rejects the value, the old edit value stays, but with the
                // flag false Coefficient still returns this calculated slope.
                _coefficient_calc = value;
                CoefficientIsEdit = false;
                Coefficient = value;
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Correlation"/>.
        /// </summary>
        public double Correlation
        {
            get 
            {
                // A manually entered slope has no matching correlation, so NaN is reported while
                // CoefficientIsEdit is set, although _correlation keeps the last calculated value.
                if (CoefficientIsEdit)
                    return double.NaN;

                return _correlation; 
            }
            set 
            {
                // ValueHelper.DoubleEqual decides whether anything changed, so an equal assignment
                // changes no colour and raises no notification.
                if (!ValueHelper.DoubleEqual(_correlation, value))
                {
                    _correlation = value;
                    if (!double.IsNaN(_correlation))
                    {
                        _correlationcolor = EvaluationColors.Black;
                        // Rounding to four decimals happens before the comparison, so 0.99996 is
                        // graded as 1.0 and 0.99994 as 0.9999. Red is tested after Orange, so a
                        // value at or below both limits ends Red.
                        double correlation = Math.Round(_correlation, 4);
                        if (correlation <= Config.EvaluationCorrelationYellow)
                            _correlationcolor = EvaluationColors.Orange;
                        if (correlation <= Config.EvaluationCorrelationRed)
                            _correlationcolor = EvaluationColors.Red;
                    }
                    else
                    {
                        _correlationcolor = EvaluationColors.None;
                    }
                    Modified = true;
                    RaisePropertyChanged(() => Correlation);
                    RaisePropertyChanged(() => CorrelationColor);
                }
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Offset"/>.
        /// </summary>
        public double Offset
        {
            get 
            { 
                return _offset; 
            }
            set 
            {
                // DoubleEqual guards the change, so Modified is set only for a real difference;
                // CalculateCoefficient sets this through the property on every run.
                if (!ValueHelper.DoubleEqual(_offset, value))
                {
                    _offset = value;
                    Modified = true;
                    RaisePropertyChanged(() => Offset);
                }
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.CalibrationID"/>.
        /// </summary>
        public UInt32 CalibrationID
        {
            get { return _calibrationid; }
            set
            {
                // Only a changed id marks the object as modified and notifies; CopyFrom writes the
                // field directly without either.
                if (_calibrationid != value)
                {
                    _calibrationid = value;
                    Modified = true;
                    RaisePropertyChanged(() => CalibrationID);
                }
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Delta"/>.
        /// </summary>
        public double Delta
        {
            get 
            { 
                return _delta; 
            }
            set 
            {
                // Compared with !=, and NaN != NaN is true, so assigning NaN while the field is
                // already NaN still raises a notification.
                if (_delta != value)
                {
                    _delta = value;
                    RaisePropertyChanged(() => Delta);
                }
            }
        }

        public double Temperature
        {
            get
            {
                // The first non-NaN temperature is returned, so when HasTemperature is true this
                // is the earliest recorded reading; it is NaN when HasTemperature is false or
                // every entry is NaN.
                if (HasTemperature)
                {
                    foreach (double temperature in _temperatures)
                    {
                        if (!double.IsNaN(temperature))
                            return temperature;
                    }
                }
                return double.NaN;
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Range"/>.
        /// </summary>
        public double Range
        {
            get 
            { 
                // The span runs from the first value to the last, or to the one before the last
                // when the last is NaN. Values 2, 5, 8 give 6; values 2, 5, NaN give 3; two values
                // ending in NaN give NaN.
                if (_values.Count > 1)
                {
                    if (!double.IsNaN(_values[_values.Count - 1]))
                        return (_values[_values.Count - 1] - _values[0]);
                    if (_values.Count > 2)
                        return (_values[_values.Count - 2] - _values[0]);
                }
                return double.NaN; 
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Range"/> relativ to <see cref="TQSensorCalibrationObject.BaseValue"/>.
        /// </summary>
        public double RangePercent
        {
            get 
            { 
                // For values 2, 5, 8 this is 6 / 2 * 100 = 300. A BaseValue of 0 makes the
                // division yield an infinity or NaN, which then decides the RangePercentColor
                // branch.
                return (Range / BaseValue * 100);
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Range"/> relativ to <see cref="TQSensorCalibrationObject.BaseValue"/>.
        /// </summary>
        public double MaximumValue
        {
            get
            {
                // Unlike Range, this takes the last entry without falling back, so a trailing NaN
                // gives NaN and MaximumValueColor then returns None.
                if (_values.Count > 0)
                    return _values[_values.Count - 1];
                return double.NaN;
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.IsActive"/>.
        /// </summary>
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
        /// Gets <see cref="TQSensorCalibrationObject.Volumes"/>.
        /// </summary>
        public int Points
        {
            // Counts volumes rather than values, so points without a measured value are included.
            get { return _volumes.Count; }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject._usedvalues"/>.
        /// </summary>
        public int UsedPoints
        {
            get
            {
                // _usedvalues is replaced on each CalculateCoefficient run, so this count reflects
                // the latest calculation; points excluded as inactive or outside the limits appear
                // as NaN and are not counted.
                return _usedvalues.Count(x => !double.IsNaN(x));
            }
        }

        public bool HasPoints
        {
            get
            {
                // Based on volumes, like Points; the Volumes setter notifies this property, and
                // CalculateValues and CopyFrom notify it too.
                return _volumes.Count > 0;
            }
        }

        public bool HasCoefficient
        {
            get
            {
                // Follows Coefficient, so a manually entered slope counts even when no calculated
                // slope exists.
                return !double.IsNaN(Coefficient);
            }
        }

        public double MeasurementMinimum
        {
            get
            {
                return _measurementminimum;
            }
            set
            {
                // Only BaseValueColor is re-notified; the used-point selection and PointsColor
                // also depend on this limit but change only on the next CalculateValues.
                if (_measurementminimum != value)
                {
                    _measurementminimum = value;
                    RaisePropertyChanged(() => MeasurementMinimum);
                    RaisePropertyChanged(() => BaseValueColor);
                }
            }
        }

        public double MeasurementMaximum
        {
            get
            {
                return _measurementmaximum;
            }
            set
            {
                if (_measurementmaximum != value)
                {
                    // Only MaximumValueColor is re-notified; the used-point filtering picks up the
                    // new limit only when CalculateValues runs again.
                    _measurementmaximum = value;
                    RaisePropertyChanged(() => MeasurementMaximum);
                    RaisePropertyChanged(() => MaximumValueColor);
                }
            }
        }

        public bool IsBackground
        {
            get { return _isbackground; }
            set 
            {
                if (_isbackground != value)
                {
                    // Marks the object as modified; BackgroundSensorSelected only accepts a value
                    // while this flag is true.
                    _isbackground = value;
                    Modified = true;
                    RaisePropertyChanged(() => IsBackground);
                }
            }
        }

        public bool BackgroundSensorSelected
        {
            get { return _backgroundsensorselected; }
            set 
            {
                if (_backgroundsensorselected != value)
                {
                    // The value is kept only while IsBackground is true, but the notification is
                    // raised either way, so a bound control falls back to the stored value.
                    if (IsBackground)
                    {
                        _backgroundsensorselected = value;
                    }
                    RaisePropertyChanged(() => BackgroundSensorSelected);
                }
            }
        }
        
        /// <summary>
        /// Gets <see cref="TQSensorCalibrationObject._coefficientcolor"/>.
        /// </summary>
        public EvaluationColors CoefficientColor { get { return _coefficientcolor; } }

        /// <summary>
        /// Gets <see cref="TQSensorCalibrationObject._correlationcolor"/>.
        /// </summary>
        public EvaluationColors CorrelationColor { get { return _correlationcolor; } }

        /// <summary>
        /// Gets <see cref="TQSensorCalibrationObject._pointscolor"/>.
        /// </summary>
        public EvaluationColors PointsColor { get { return _pointscolor; } }

        /// <summary>
        /// Gets <see cref="TQSensorCalibrationObject._rangecolor"/>.
        /// </summary>
        public EvaluationColors RangeColor { get { return _rangecolor; } }

        /// <summary>
        /// Gets <see cref="TQSensorCalibrationObject._rangepercentcolor"/>.
        /// </summary>
        public EvaluationColors RangePercentColor { get { return _rangepercentcolor; } }

        /// <summary>
        /// Gets <see cref="TQSensorCalibrationObject._deltacolor"/>.
        /// </summary>
        public EvaluationColors DeltaColor { get { return _deltacolor; } }

        public EvaluationColors BaseValueColor
        {
            get
            {
                // Only a first value above the minimum is graded, by its distance to the minimum:
                // minimum 0.5 and first value 1.2 give 0.7, tested against the Red limit first and
                // then Orange, with early returns. A first value at or below the minimum, or
                // another mode, gives Black; NaN on either side gives None.
                if (!double.IsNaN(BaseValue) && !double.IsNaN(_measurementminimum))
                {
                    double value = BaseValue - _measurementminimum;
                    if (value > 0)
                    {
                        value = Math.Abs(value);
                        switch (_tqmeasurementmode)
                        {
                            case TQMeasurementModes.Conductivity:
                                if (value >= Config.EvaluationCalibrationBaseValueConductivityRed)
                                    return EvaluationColors.Red;
                                if (value >= Config.EvaluationCalibrationBaseValueConductivityYellow)
                                    return EvaluationColors.Orange;
                                break;
                            case TQMeasurementModes.Fluorescence:
                                if (value >= Config.EvaluationCalibrationBaseValueFluorescenceRed)
                                    return EvaluationColors.Red;
                                if (value >= Config.EvaluationCalibrationBaseValueFluorescenceYellow)
                                    return EvaluationColors.Orange;
                                break;
                        }
                    }
                    return EvaluationColors.Black;

                }
                return EvaluationColors.None;
            }
        }

        public EvaluationColors MaximumValueColor
        {
            get
            {
                if (!double.IsNaN(MaximumValue) && !double.IsNaN(_measurementmaximum))
                {
                    // This mirrors BaseValueColor: only a last value below the maximum is graded,
                    // by its distance to the maximum. A last value at or above the maximum gives
                    // Black, and NaN on either side gives None.
                    double value = MaximumValue - _measurementmaximum;
                    if (value < 0)
                    {
                        value = Math.Abs(value);
                        switch (_tqmeasurementmode)
                        {
                            case TQMeasurementModes.Conductivity:
                                if (value >= Config.EvaluationCalibrationMaximumValueConductivityRed)
                                    return EvaluationColors.Red;
                                if (value >= Config.EvaluationCalibrationMaximumValueConductivityYellow)
                                    return EvaluationColors.Orange;
                                break;
                            case TQMeasurementModes.Fluorescence:
                                if (value >= Config.EvaluationCalibrationMaximumValueFluorescenceRed)
                                    return EvaluationColors.Red;
                                if (value >= Config.EvaluationCalibrationMaximumValueFluorescenceYellow)
                                    return EvaluationColors.Orange;
                                break;
                        }
                    }
                    return EvaluationColors.Black;

                }
                return EvaluationColors.None;
            }
        }

        /// <summary>
        /// Collection with <see cref="TQSensorCalibrationObject"/> for calibration evaluation.
        /// </summary>
        public TQCalibrationItemsList CalibrationItemsList
        {
            get
            {
                if (_calibrationitemslist == null)
                {
                    // Created on first use; CalculateValues, CopyFrom, UpdateValues and the
                    // Coefficient setter fill it through Update(this).
                    _calibrationitemslist = new TQCalibrationItemsList();
                }
                return _calibrationitemslist;
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Values"/>.
        /// </summary>
        public List<double> Values
        {
            get { return _values; }
            set 
            { 
                // Replaces the list reference without recalculating, so concentrations, used
                // values and statistics keep their old content until CalculateValues runs.
                _values = value;
                Modified = true;
                RaisePropertyChanged(() => Values);
            }
        }

        /// <summary>
        /// Gets <see cref="TQSensorCalibrationObject.LastValue"/>.
        /// </summary>
        public double LastValue
        {
            get
            {
                // Returns the entry before the last one; lists with fewer than two entries give
                // 0.0, not NaN.
                if (_values == null || _values.Count < 2)
                    return 0.0;
                return _values[_values.Count - 2];
            }
        }

        /// <summary>
        /// Gets <see cref="TQSensorCalibrationObject.LastValue"/>.
        /// </summary>
        public bool LastValueIsNaN
        {
            // double.Equals treats NaN as equal to NaN, unlike ==, so this is true when the
            // second-to-last value is NaN.
            get { return LastValue.Equals(double.NaN); }
        }

        /// <summary>
        /// Gets <see cref="TQSensorCalibrationObject.Values"/> without NaN.
        /// </summary>
        public int NbNumberValues
        {
            get 
            {
                int counter = 0;
                for (int i = 0; i < _values.Count; i++)
                {
                    // Equals is used for the same reason as in LastValueIsNaN: NaN == NaN would be
                    // false, while Equals detects NaN entries so they are not counted.
                    if (!_values[i].Equals(double.NaN))
                    {
                        counter++;
                    }
                }
                return counter;
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Values"/>.
        /// </summary>
        public string LastValueString
        {
            get
            {
                // The unit follows the mode held in CalibrationParam; Convert.ToString formats
                // with the current culture, and any other mode yields an empty string.
                if (CalibrationParam.TQMeasurementMode == TQMeasurementModes.Conductivity)
                {
                    return Convert.ToString(LastValue) + Config.UnitTQAreaConductivity;
                }
                else if (CalibrationParam.TQMeasurementMode == TQMeasurementModes.Fluorescence)
                {
                    return Convert.ToString(LastValue) + Config.UnitTQAreaFluorescence;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.CorrectedValues"/>.
        /// </summary>
        public List<double> CorrectedValues
        {
            get { return _correctedvalues; }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.UsedValues"/>.
        /// </summary>
        public List<double> UsedValues
        {
            get { return _usedvalues; }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Concentrations"/>.
        /// </summary>
        public List<double> Concentrations
        {
            get { return _concentrations; }
            set 
            { 
                _concentrations = value;
                Modified = true;
                RaisePropertyChanged(() => Concentrations);
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Activities"/>.
        /// </summary>
        public List<bool> Activities
        {
            get { return _activities; }
            set 
            { 
                _activities = value;
                Modified = true;
                RaisePropertyChanged(() => Activities);
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Additions"/>.
        /// </summary>
        public int NbAdditions
        {
            get 
            {
                // Guards against a null list assigned through the Additions setter.
                if (Additions == null)
                {
                    return 0;
                }
                return Additions.Count; 
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Additions"/>.
        /// </summary>
        public List<int> Additions
        {
            get { return _additions; }
            set 
            { 
                _additions = value;
                Modified = true;
                RaisePropertyChanged(() => Additions);
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.LastAddition"/>.
        /// </summary>
        public int LastAddition
        {
            get 
            {
                // Requires at least two entries but then returns the last entry, not the one
                // before it as LastValue does.
                if (Additions == null || Additions.Count < 2)
                {
                    return 0;
                }
                return Additions[Additions.Count - 1]; 
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Volumes"/>.
        /// </summary>
        public List<double> Volumes
        {
            get { return _volumes; }
            set 
            { 
                _volumes = value;
                Modified = true;
                RaisePropertyChanged(() => Volumes);
                RaisePropertyChanged(() => HasPoints);
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Temperatures"/>.
        /// </summary>
        public List<double> Temperatures
        {
            get { return _temperatures; }
            set 
            { 
                _temperatures = value;
                Modified = true;
                RaisePropertyChanged(() => Temperatures);
            }
        }

        public double LastTemperature
        {
            get 
            {
                // Starts at the second-to-last entry and walks back over NaN entries. Temperatures
                // 20.1, NaN, 20.5, NaN give 20.5; 20.1, NaN, NaN give 20.1; all NaN give NaN,
                // while fewer than two entries give 0.0.
                if (Temperatures == null || Temperatures.Count < 2)
                {
                    return 0.0;
                }
                int index = Temperatures.Count - 2;
                while (index >= 0 && Temperatures[index].Equals(double.NaN))
                {
                    index--;
                }
                return index >= 0 ? Temperatures[index] : double.NaN; 
            }
        }

        public string LastTemperatureString
        {
            get
            {
                // A NaN temperature is formatted with the culture's NaN symbol, followed by the
                // configured unit.
                return Convert.ToString(LastTemperature) + Config.UnitTemperature;
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Deltas"/>.
        /// </summary>
        public List<double> Deltas
        {
            get { return _deltas; }
            set 
            { 
                _deltas = value;
                Modified = true;
                RaisePropertyChanged(() => Deltas);
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.LastDelta"/>.
        /// </summary>
        public double LastDelta
        {
            get 
            {
                // Like LastValue, this returns the second-to-last delta, or 0.0 when there are
                // fewer than two.
                if (Deltas == null || Deltas.Count < 2)
                {
                    return 0.0;
                }
                return Deltas[Deltas.Count - 2]; 
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Deviations"/>.
        /// </summary>
        public List<double> Deviations
        {
            get { return _deviations; }
            set 
            { 
                _deviations = value;
                Modified = true;
                RaisePropertyChanged(() => Deviations);
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Coefficients"/>.
        /// </summary>
        public List<double> Coefficients
        {
            get { return _coefficients; }
            set 
            { 
                _coefficients = value;
                Modified = true;
                RaisePropertyChanged(() => Coefficients);
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.LastCoefficient"/>.
        /// </summary>
        public double LastCoefficient
        {
            get 
            {
                // Returns the second-to-last per-point factor; CalculateValues sets the factors of
                // points without a value to NaN.
                if (Coefficients == null || Coefficients.Count < 2)
                {
                    return 0.0;
                }
                return Coefficients[Coefficients.Count - 2]; 
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.Correlations"/>.
        /// </summary>
        public List<double> Correlations
        {
            get { return _correlations; }
            set 
            { 
                _correlations = value;
                Modified = true;
                RaisePropertyChanged(() => Correlations);
            }
        }

        /// <summary>
        /// Gets and Sets <see cref="TQSensorCalibrationObject.LastCorrelation"/>.
        /// </summary>
        public double LastCorrelation
        {
            get 
            {
                // Returns the second-to-last per-point correlation, or 0.0 for fewer than two
                // entries.
                if (Correlations == null || Correlations.Count < 2)
                {
                    return 0.0;
                }
                return Correlations[Correlations.Count - 2]; 
            }
        }

        public string this[string index]
        {
            // Lets bindings fetch localised text by key directly on this object through
            // LanguageMng.
            get { return LngMng.GetString(index); }
        }

        public ConfigObject Config
        {
            // Returns the shared configuration instance on every access, so evaluation limits and
            // units are read live rather than cached.
            get { return ConfigObject.Instance; }
        }

        public bool Modified
        {
            get
            {
                // Reading this creates any missing Sensor, Station, CalibrationParam or
                // UncertaintyParam through their lazy getters. The setter changes only the
                // object's own flag, so after Save or CopyFrom sets it false the getter can still
                // return true while a child reports changes.
                if (_modified) return true;
                if (Sensor.Modified) return true;
                if (Station.Modified) return true;
                if (CalibrationParam.Modified) return true;
                if (UncertaintyParam.Modified) return true;
                return false;
            }
            set 
            { 
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    // The mediator message goes out only when the own flag actually flips, so
                    // repeated assignments of true send it once.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_MODIFIED, null);
                }
            }
        }

        public bool Loading
        {
            get { return _loading; }
            // A plain flag with no notification; while it is true, the Coefficient setter skips
            // its outward mediator and list updates.
            set { _loading = value; }
        }

        #endregion

        #region method

        /// <summary>
        /// Method for Load Database.Sensor.Calibration XML-Files.
        /// </summary>
        /// <param name="filename">File name.</param>
        /// <returns>Result code of loading.</returns>
        public int Load(string filename)
        {
            // The helper fills this object and its result code is returned unchanged.
            return XmlTQSensorCalibrationLoad.LoadSensorCalibrationXmlFile(filename, this);
        }

        /// <summary>
        /// Method for Save Database.Sensor.Calibration XML-Files.
        /// </summary>
        /// <returns>Result code of saving.</returns>
        public int Save()
        {
            int result = XmlTQSensorCalibrationSave.SaveSensorCalibrationXmlFile(this);
            switch (result)
            {
                // A result of -16 shows an error alert through the resolved IUserInteraction, 0
                // clears the own Modified flag, and every other code is returned without further
                // action.
                case -16:
                    IUserInteraction _userInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
                    _userInteraction.Alert(LngMng.GetString("MsgFileErrorInvalidFileName"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case 0:
                    Modified = false;
                    break;
            }
            return result;
        }

        public void CalculateCalibration()
        {
            // Public entry point for the private recalculation, used when the raw lists or
            // parameters have changed.
            CalculateValues();
        }

        /// <summary>
        /// Method for delete item in all lists.
        /// </summary>
        /// <param name="index">Index of value in list</param>
        public void DeleteListItem(int index)
        {
            // Each removal is guarded by its list's length, so shorter lists are skipped instead
            // of throwing. Derived lists are not touched here because CalculateValues rebuilds
            // concentrations and either additions or volumes, then recalculates the statistics.
            if (_additions.Count > index)
            {
                _additions.RemoveAt(index);
            }
            if (_volumes.Count > index)
            {
                _volumes.RemoveAt(index);
            }
            if (_concentrations.Count > index)
            {
                _concentrations.RemoveAt(index);
            }
            if (_activities.Count > index)
            {
                _activities.RemoveAt(index);
            }
            if (_values.Count > index)
            {
                _values.RemoveAt(index);
            }
            if (_temperatures.Count > index)
            {
                _temperatures.RemoveAt(index);
            }
            CalculateValues();
        }

        public void Unzoom()
        {
            // Only the plot shown by the session's display type is reset; any other display type
            // does nothing.
            switch (ConfigSession.TQCalibrationDisplayType)
            {
                case TQCalibrationDisplayTypes.Plot:
                    if (CalibrationPlotModel != null)
                        CalibrationPlotModel.Unzoom();
                    break;
                case TQCalibrationDisplayTypes.Deviation:
                    if (DeviationPlotModel != null)
                        DeviationPlotModel.Unzoom();
                    break;
            }
        }

        /// <summary>
        /// Handler for changed sensor values.
        /// </summary>
        /// <param name="sender">Sender of event.</param>
        /// <param name="e">Actual sensor value.</param>
        public void OnNewSensorValues(object sender, NewTQSensorValuesEventArgs e)
        {
            // Only readings from a sensor whose SensorID matches this calibration's sensor are
            // used, and at least two values are needed. Delta is the new reading minus the last
            // value, or minus the one before it when the last is NaN: values 1.0, 1.4, NaN and a
            // reading of 1.9 give 0.5.
            if (sender is TQSensorObject && (sender as TQSensorObject).SensorID == Sensor.SensorID)
            {
                if (_values.Count > 1)
                {
                    if (!double.IsNaN(_values[_values.Count - 1]))
                    {
                        Delta = e.Value - _values[_values.Count - 1];
                        return;
                    }
                    else if (!double.IsNaN(_values[_values.Count - 2]))
                    {
                        Delta = e.Value - _values[_values.Count - 2];
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Method for <see cref="TQCalibrationItemsList.OnActivityChanged"/>.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CalibrationItemActivityChanged(object sender, TQCalibrationItemChangedArgs e)
        {
            // The item's Additions number serves as the index into _activities; out-of-range items
            // are ignored, and no recalculation runs here.
            if (e.CalibrationItem.Additions < _activities.Count)
            {
                _activities[e.CalibrationItem.Additions] = e.CalibrationItem.Activity;
                Modified = true;
            }
        }

        /// <summary>
        /// Method for <see cref="TQCalibrationItemsList.OnValueChanged"/>.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CalibrationItemValueChanged(object sender, TQCalibrationItemChangedArgs e)
        {
            if (e.CalibrationItem.Additions < _values.Count)
            {
                // Replaces the stored value without setting Modified or recalculating, so the
                // caller must trigger CalculateValues for the statistics to follow.
                _values[e.CalibrationItem.Additions] = e.CalibrationItem.ValueFloat;
            }
        }

        /// <summary>
        /// Method for Addition the volume in list.
        /// </summary>
        /// <param name="value">Addition value</param>
        public void AddAddition(int value)
        {
            // Each appender adds to one list only and raises nothing; the lists are aligned and
            // the derived values rebuilt only when CalculateValues runs.
            _additions.Add(value);
        }

        /// <summary>
        /// Method for Addition the volume in list.
        /// </summary>
        /// <param name="value">Volume value</param>
        public void AddVolume(double value)
        {
            // Volumes are ignored by CalculateValues when Additions is non-empty, because the
            // volumes are then recomputed from the additions.
            _volumes.Add(value);
        }

        /// <summary>
        /// Method for Addition the value in list.
        /// </summary>
        /// <param name="value">Calibration value</param>
        public void AddValue(double value)
        {
            // Appended values are matched to volumes by position, so values must be added in the
            // same order as additions or volumes.
            _values.Add(value);
        }

        /// <summary>
        /// Method for Addition the temperature in list.
        /// </summary>
        /// <param name="value">Temperature value</param>
        public void AddTemperature(double value)
        {
            _temperatures.Add(value);
            // The first non-NaN temperature enables HasTemperature in CalibrationParam, except for
            // a classic amplifier; NaN entries never switch it on and nothing here switches it
            // off.
            if (!CalibrationParam.HasTemperature && !double.IsNaN(value) && Sensor.AmplifierType != TQAmplifierTypes.TQAmpClassic)
            {
                CalibrationParam.HasTemperature = true;
            }
        }

        #endregion

        #region private Method

        /// <summary>
        /// Method for Calculate Calibration Values.
        /// </summary>
        private void CalculateValues()
        {
            // The injection mode is resolved the same way as the InjectionMode getter, so the
            // calculation uses the session mode when the constant-rate module is off.
            TQInjectionModes injectionmode = _injectionmode;
            if (ConfigSession.ModuleTracerConstantRate == false)
            {
                injectionmode = ConfigSession.Instance.InjectionMode;
            }

            // Concentrations are always rebuilt from scratch, one per addition, so they stay
            // aligned with the additions and volumes produced below.
            _concentrations.Clear();
            // Wenn keine Zugaben (bei Tracersensor) gegeben sind, berechne diese:
            if (_additions.Count == 0)
            {
                // With no additions, each volume is converted to an addition count: volume 1030,
                // initial volume 1000 and addition volume 10 give 3. Math.Round rounds halves to
                // even, and an addition volume of 0 gives an infinite or NaN quotient, for which
                // Convert.ToInt32 throws OverflowException.
                _additions.Clear();
                int addition = 0;
                foreach (double volume in _volumes)
                {
                    addition = Convert.ToInt32(Math.Round((volume - CalibrationParam.InitialVolume) / CalibrationParam.AdditionVolume));
                    _additions.Add(addition);
                    _concentrations.Add(CalculateConcentration(injectionmode, addition));
                }
            }
            // Sonst: berechne dafür die Zugabe-Volumen neu (bei Tracermessung):
            else
            {
                // With additions present, the volumes are rebuilt from them: initial volume 1000,
                // addition volume 10 and addition 3 give 1030, so any previously stored volumes
                // are discarded.
                _volumes.Clear();
                foreach (int addition in _additions)
                {
                    double volume = CalibrationParam.InitialVolume + addition * CalibrationParam.AdditionVolume;
                    _volumes.Add(volume);
                    _concentrations.Add(CalculateConcentration(injectionmode, addition));
                }
            }
            // Activities are padded with true until they match the volume count, whereas values
            // and temperatures receive at most one NaN each per call.
            while (_activities.Count < _volumes.Count)
            {
                _activities.Add(true);
            }
            if (_values.Count < _volumes.Count)
            {
                _values.Add(double.NaN);
            }
            if (_temperatures.Count < _volumes.Count)
            {
                _temperatures.Add(double.NaN);
            }
            // Temperature correction runs only when it is both active for the mode and data and
            // enabled in the calibration parameters.
            CalculateCoefficient(injectionmode, CalibrationParam.CalculationType, CalibrationParam.CalculationUsedPoints, TemperatureCorrectionActive && CalibrationParam.TemperatureCorrection);
            // Points without a measured value get NaN in all four per-point result lists, so the
            // table and plots show no factor, correlation or deviation for them.
            for( int i = 0; i < _values.Count; i++)
            {
                if (double.IsNaN(_values[i]))
                {
                    _coefficients[i] = double.NaN;
                    _correlations[i] = double.NaN;
                    _deviations[i] = double.NaN;
                    _deltas[i] = double.NaN;
                }
            }
            // The range is graded by its magnitude with mode-specific limits; Red is tested after
            // Orange so it wins when both match, and other modes or a NaN range give None.
            if (!double.IsNaN(Range))
            {
                _rangecolor = EvaluationColors.Black;
                switch (_tqmeasurementmode)
                {
                    case TQMeasurementModes.Conductivity:
                        if (Math.Abs(Range) <= Config.EvaluationCalibrationRangeConductivityYellow)
                            _rangecolor = EvaluationColors.Orange;
                        if (Math.Abs(Range) <= Config.EvaluationCalibrationRangeConductivityRed)
                            _rangecolor = EvaluationColors.Red;
                        break;
                    case TQMeasurementModes.Fluorescence:
                        if (Math.Abs(Range) <= Config.EvaluationCalibrationRangeFluorescenceYellow)
                            _rangecolor = EvaluationColors.Orange;
                        if (Math.Abs(Range) <= Config.EvaluationCalibrationRangeFluorescenceRed)
                            _rangecolor = EvaluationColors.Red;
                        break;
                    default:
                        _rangecolor = EvaluationColors.None;
                        break;
                }
            }
            else
            {
                _rangecolor = EvaluationColors.None;
            }
            // The percentage is graded without regard to the mode; a NaN BaseValue or Range gives
            // None.
            if (!double.IsNaN(RangePercent))
            {
                _rangepercentcolor = EvaluationColors.Black;
                if (RangePercent <= Config.EvaluationCalibrationRangePercentYellow)
                    _rangepercentcolor = EvaluationColors.Orange;
                if (RangePercent <= Config.EvaluationCalibrationRangePercentRed)
                    _rangepercentcolor = EvaluationColors.Red;
            }
            else
            {
                _rangepercentcolor = EvaluationColors.None;
            }
            // The used-point count is graded only when used-points calculation is on and both
            // limits are set, matching the condition CalculateCoefficient uses; otherwise all
            // points count.
            _pointscolor = EvaluationColors.Black;
            if (CalibrationParam.CalculationUsedPoints && !double.IsNaN(_measurementminimum) && !double.IsNaN(_measurementmaximum))
            {
                if (UsedPoints <= Config.EvaluationCalibrationPointsYellow)
                    _pointscolor = EvaluationColors.Orange;
                if (UsedPoints <= Config.EvaluationCalibrationPointsRed)
                    _pointscolor = EvaluationColors.Red;
            }
            else
            {
                if (Points <= Config.EvaluationCalibrationPointsYellow)
                    _pointscolor = EvaluationColors.Orange;
                if (Points <= Config.EvaluationCalibrationPointsRed)
                    _pointscolor = EvaluationColors.Red;
            }

            // Consumers are refreshed only after all results and colours are final; the plot
            // models are updated only if they already exist.
            CalibrationItemsList.Update(this);
            if (CalibrationPlotModel != null)
            {
                CalibrationPlotModel.UpdatePlot(this);
            }
            if (DeviationPlotModel != null)
            {
                DeviationPlotModel.UpdatePlot(this);
            }
            // These derived properties have no setters of their own, so they are notified
            // explicitly after each recalculation.
            RaisePropertyChanged(() => BaseValue);
            RaisePropertyChanged(() => BaseValueColor);
            RaisePropertyChanged(() => MaximumValue);
            RaisePropertyChanged(() => MaximumValueColor);
            RaisePropertyChanged(() => Range);
            RaisePropertyChanged(() => RangeColor);
            RaisePropertyChanged(() => RangePercent);
            RaisePropertyChanged(() => RangePercentColor);
            RaisePropertyChanged(() => HasPoints);
            RaisePropertyChanged(() => Points);
            RaisePropertyChanged(() => UsedPoints);
            RaisePropertyChanged(() => MeasurementMinimum);
            RaisePropertyChanged(() => MeasurementMaximum);
        }

        /// <summary>
        /// Method to calculate the calibration coefficient with <see cref="StatisticsHelper"/>.
        /// </summary>
        /// <param name="injectionmode">Injection mode of calculated measurement. Type: <see cref="TQInjectionModes"/>.</param>
        /// <param name="calculationtype">Calculation type of calibration coefficient. Type: <see cref="TQCalibrationCalculationTypes"/>.</param>
        /// <param name="calculationusedpoints">Calculation only with used calibration points of calibration coefficient. Type: <see cref="bool"/>.</param>
        /// <param name="temperaturecorrection">Calculation with temperature correction of calibration coefficient. Type: <see cref="bool"/>.</param>
        private void CalculateCoefficient(TQInjectionModes injectionmode, TQCalibrationCalculationTypes calculationtype, bool calculationusedpoints, bool temperaturecorrection)
        {
            // With no values, every result becomes NaN and the per-point result lists are emptied,
            // which also makes the NaN loop in CalculateValues a no-op.
            if (_values.Count < 1)
            {
                _coefficient_calc = double.NaN;
                Offset = double.NaN;
                Correlation = double.NaN;
                Coefficients.Clear();
                Correlations.Clear();
                Deviations.Clear();
                Deltas.Clear();
                return;
            }
            double slope;
            double intersept;
            _usedvalues = new List<double>(new double[_values.Count]);

            // Constant-rate injection always uses the two-component path, whatever calculation
            // type the parameters request.
            if (injectionmode == TQInjectionModes.ConstantRate)
            {
                calculationtype = TQCalibrationCalculationTypes.TwoComponents;
            }
            if (calculationtype != TQCalibrationCalculationTypes.ThreeComponents)
            {
                // The raw values are copied so that correction never alters _values;
                // CalcTemperatureCorrection returns the same list when no correction applies.
                _correctedvalues = new List<double>(_values.ToArray());
                _correctedvalues = CalcTemperatureCorrection(_correctedvalues, temperaturecorrection);
                // Limit filtering needs both limits to be numbers; otherwise only inactive points
                // are removed before the regression.
                if (calculationusedpoints && !double.IsNaN(_measurementminimum) && !double.IsNaN(_measurementmaximum))
                {
                    _usedvalues = CalcActiveValues(_correctedvalues, Activities);
                    _usedvalues = CalcUsedValues(_usedvalues);
                    TQStatisticsHelpers.LinearRegression(_usedvalues, _concentrations, out slope, out intersept);

                    // Assigning CoefficientCalc runs the Coefficient setter, so every
                    // recalculation also recolours the slope and, unless Loading is true, sends
                    // the mediator and list updates.
                    CoefficientCalc = slope;
                    Offset = intersept;
                    Correlation = TQStatisticsHelpers.Correlation(_usedvalues, _concentrations);
                }
                else
                {
                    _usedvalues = CalcActiveValues(_correctedvalues, Activities);
                    TQStatisticsHelpers.LinearRegression(_usedvalues, _concentrations, out slope, out intersept);

                    CoefficientCalc = slope;
                    Offset = intersept;
                    Correlation = TQStatisticsHelpers.Correlation(_usedvalues, _concentrations);
                }
                // Per-point factors, correlations and deviations use all corrected values, not
                // only the used ones, while Deltas are taken from the uncorrected raw values.
                Coefficients = TQStatisticsHelpers.CalcFactors(_correctedvalues, _concentrations);
                Correlations = TQStatisticsHelpers.CalcCorrelations(_correctedvalues, _concentrations);
                Deviations = TQStatisticsHelpers.CalcDeviations(_correctedvalues, _concentrations, slope, intersept);
                Deltas = TQStatisticsHelpers.CalcDeltas(_values);
            }
            else
            {
                _correctedvalues = new List<double>(_values.ToArray());
                _correctedvalues = CalcTemperatureCorrection(_correctedvalues, temperaturecorrection);
                // The three-component path adds a mixing correction after the temperature
                // correction; both paths otherwise select, fit and fill the per-point lists in the
                // same way.
                _correctedvalues = CalcCorrectedValues(_correctedvalues);
                if (calculationusedpoints && !double.IsNaN(_measurementminimum) && !double.IsNaN(_measurementmaximum))
                {
                    TQStatisticsHelpers.LinearRegression(_correctedvalues, _concentrations, out slope, out intersept);
                    _usedvalues = CalcActiveValues(_correctedvalues, Activities);
                    _usedvalues = CalcUsedValues(_usedvalues);
                    TQStatisticsHelpers.LinearRegression(_usedvalues, _concentrations, out slope, out intersept);

                    CoefficientCalc = slope;
                    Offset = intersept;
                    Correlation = TQStatisticsHelpers.Correlation(_usedvalues, _concentrations);
                }
                else
                {
                    _usedvalues = CalcActiveValues(_correctedvalues, Activities);
                    TQStatisticsHelpers.LinearRegression(_usedvalues, _concentrations, out slope, out intersept);

                    CoefficientCalc = slope;
                    Offset = intersept;
                    Correlation = TQStatisticsHelpers.Correlation(_usedvalues, _concentrations);
                }
                Coefficients = TQStatisticsHelpers.CalcFactors(_correctedvalues, _concentrations);
                Correlations = TQStatisticsHelpers.CalcCorrelations(_correctedvalues, _concentrations);
                Deviations = TQStatisticsHelpers.CalcDeviations(_correctedvalues, _concentrations, slope, intersept);
                Deltas = TQStatisticsHelpers.CalcDeltas(_values);
            }
        }

        /// <summary>
        /// Method to calculate the concentration.
        /// </summary>
        /// <param name="injectionmode">Volume count of measurement calculation.</param>
        /// <param name="addition">Count of measurement calculation.</param>
        /// <returns><see cref="double"/></returns>
        private double CalculateConcentration(TQInjectionModes injectionmode, int addition)
        {
            // For constant rate with initial volume 1000, addition volume 10, addition 2 and
            // relative concentration 1, the result is 1 * 20 / 1020, about 0.0196. Every other
            // mode falls through to the slug formula.
            switch (injectionmode)
            {
                case TQInjectionModes.ConstantRate:
                    double acceptorvolume = addition * CalibrationParam.AdditionVolume;
                    return (CalibrationParam.SecondaryRelativeConcentration * acceptorvolume / (CalibrationParam.InitialVolume + acceptorvolume));
            }
            double donorvolume = CalibrationParam.InitialVolume;
            donorvolume += addition * CalibrationParam.AdditionVolume;
            // Slug case: with concentration 5, addition volume 10, addition 2 and initial volume
            // 1000, the result is 5 * 10 * 2 / 1020, about 0.098; addition 0 gives 0.
            return (CalibrationParam.AdditionConcentration * CalibrationParam.AdditionVolume * addition / donorvolume);
        }

        /// <summary>
        /// Calculates the temperature correction of the measured values.
        /// </summary>
        /// <param name="values">List of measuring values</param>
        /// <param name="temperaturecorrection">To use Temperature correction. Type: <see cref="Boolean"/></param>
        /// <returns>List of corrected measuring values</returns>
        private List<double> CalcTemperatureCorrection(List<double> values, bool temperaturecorrection)
        {
            // Correction needs one temperature per value; when the counts differ, or no
            // coefficient or base temperature is available, the input list is returned unchanged.
            if (temperaturecorrection && values.Count == _temperatures.Count)
            {
                double coefficient = TQCorrectionsHelpers.FluorescenceTemperatureCoefficient(Sensor.FluorescenceMode);
                double basetemperature = double.NaN;
                for (int i = 0; i < values.Count; i++)
                {
                    // The base temperature is the first non-NaN reading, so every value is
                    // corrected relative to the temperature of the earliest valid point.
                    if (!double.IsNaN(_temperatures[i]))
                    {
                        basetemperature = _temperatures[i];
                        break;
                    }
                }
                if (!double.IsNaN(coefficient) && !double.IsNaN(basetemperature))
                {
                    List<double> temperaturevalues = new List<double>();
                    for (int i = 0; i < values.Count; i++)
                    {
                        temperaturevalues.Add(TQCorrectionsHelpers.TemperatureCorrection(values[i], _temperatures[i], basetemperature, coefficient));
                    }
                    return temperaturevalues;
                }
            }
            return values;
        }

        /// <summary>
        /// Calculates the calibration corrected of the measured values.
        /// </summary>
        /// <param name="values">List of measuring values</param>
        /// <returns>List of corrected measuring values</returns>
        public List<double> CalcCorrectedValues(List<double> values)
        {
            List<double> values_calibration_corrected = new List<double>();
            // The starting value is replaced in every branch: a fixed amount is converted to the
            // base unit of the mode, and other modes use a fixed small value.
            double injectionconcentration = 0.1;
            switch (TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    injectionconcentration = UnitConductivityList.Instance.ValueToBaseAsFloat(injectionconcentration, UnitTypes.CONDUCTIVITY_US_PER_CM);
                    break;
                case TQMeasurementModes.Fluorescence:
                    injectionconcentration = UnitVoltageList.Instance.ValueToBaseAsFloat(injectionconcentration, UnitTypes.UnitTypeVoltage_mV);
                    break;
                default:
                    injectionconcentration = 1e-7;
                    break;
            }
            for (int i = 0; i < values.Count; i++)
            {
                if (i == 0)
                {
                    values_calibration_corrected.Add(values[0]);
                }
                else
                {
                    // The list position i is used as the addition count, not the Additions list.
                    // With initial volume 1000, addition volume 10, first value 2 and an injection
                    // value of 1, point 1 gains 2 - 2010 / 1010, about 0.0099; point 0 stays
                    // unchanged.
                    values_calibration_corrected.Add(values[i] + (values[0] - (CalibrationParam.InitialVolume * values[0] + i * CalibrationParam.AdditionVolume * injectionconcentration) / (CalibrationParam.InitialVolume + i * CalibrationParam.AdditionVolume)));
                }
            }
            return values_calibration_corrected;
        }

        /// <summary>
        /// Method for used value list.
        /// </summary>
        /// <param name="values">List of measuring values</param>
        /// <returns>List of active measuring values.<see cref="List{T}"/></returns>
        private List<double> CalcUsedValues(List<double> values)
        {
            // At or below the configured minimum number of points, all values are used unchanged
            // and no limit filtering happens.
            if (values.Count <= Config.CalibrationCalculationUsedPointsMinNumber)
                return values;

            int valuescount = values.Count;
            int usecount = valuescount;
            List<bool> useable = new List<bool>(new bool[valuescount]);
            List<double> usedvalues = new List<double>(values);
            for (int i = 0; i < valuescount; i++)
            {
                useable[i] = true;
            }
            for (int i = 0; i < valuescount; i++)
            {
                double value = values[i];
                bool use = true;
                if (double.IsNaN(value))
                {
                    use = false;
                }
                else
                {
                    // A point below the minimum is dropped only if the next point is NaN or also
                    // below it, and the last two points are never dropped this way. With minimum
                    // 1, values 0.2, 0.5, 1.5 drop 0.2 but keep 0.5 as the point leading into the
                    // range.
                    if (value < _measurementminimum && i < valuescount - 2)
                    {
                        if (double.IsNaN(values[i + 1]) || values[i + 1] < _measurementminimum)
                        {
                            use = false;
                        }
                    }
                    // Symmetrically, a point above the maximum is kept when the point before it
                    // lies within the limit, so the first point beyond the maximum stays in use;
                    // index 0 is never dropped this way.
                    if (value > _measurementmaximum && i > 0)
                    {
                        if (double.IsNaN(values[i - 1]) || values[i - 1] > _measurementmaximum)
                        {
                            use = false;
                        }
                    }
                }
                if (use == false)
                {
                    useable[i] = false;
                    usecount--;
                    usedvalues[i] = double.NaN;
                }
            }
            // Special programming for version < 2.1.0 by the calculation of values which are lying partially beyond the min./max. measuring limit:
            if (_versionid <= 200)
            {
                // Only the first still-usable point below the minimum is examined for removal, if
                // more than half of its step to the next point lies below the limit. With minimum
                // 1, value 0.4 and next 1.4, 0.6 * 2 > 1.0 drops it; value 0.5 and next 1.5 give
                // 1.0, which is not greater, so it stays.
                for (int i = 0; i < valuescount - 1; i++)
                {
                    if (values[i] < _measurementminimum && useable[i])
                    {
                        double difference = values[i + 1] - values[i];
                        if ((_measurementminimum - values[i]) * 2 > difference)
                        {
                            useable[i] = false;
                            usecount--;
                            usedvalues[i] = double.NaN;
                            break;
                        }
                    }
                }
                // The same half-step rule is applied from the top end to the last usable point
                // above the maximum, and at most one point is removed.
                for (int i = valuescount - 1; i > 0; i--)
                {
                    if (values[i] > _measurementmaximum && useable[i])
                    {
                        double difference = values[i] - values[i - 1];
                        if ((values[i] - _measurementmaximum) * 2 > difference)
                        {
                            useable[i] = false;
                            usecount--;
                            usedvalues[i] = double.NaN;
                            break;
                        }
                    }
                }
            }

            // While too few points remain, points excluded for lying outside the limits are
            // re-admitted one per pass. NaN and inactive points never qualify because comparisons
            // with NaN are false, so the loop ends once no candidate is left.
            while (usecount < Config.CalibrationCalculationUsedPointsMinNumber)
            {
                int difference_upper_index = -1;
                double difference_upper_value = double.NaN;
                int difference_lower_index = -1;
                double difference_lower_value = double.NaN;
                for (int i = valuescount - 1; i >= 0; i--)
                {
                    if (!useable[i] && values[i] < _measurementminimum)
                    {
                        difference_upper_value = _measurementminimum - values[i];
                        difference_upper_index = i;
                        break;
                    }
                }
                for (int i = 0; i < valuescount - 1; i++)
                {
                    if (!useable[i] && values[i] > _measurementmaximum)
                    {
                        difference_lower_value = values[i] - _measurementmaximum;
                        difference_lower_index = i;
                        break;
                    }
                }
                // When both kinds of candidate exist, only their indices decide: the one with the
                // higher index is re-admitted, while the stored distances serve merely as found
                // markers.
                if ( double.IsNaN(difference_upper_value) && double.IsNaN(difference_lower_value) )
                {
                    break;
                }
                else if (double.IsNaN(difference_upper_value))
                {
                    useable[difference_lower_index] = true;
                    usecount++;
                    usedvalues[difference_lower_index] = values[difference_lower_index];
                }
                else if ( double.IsNaN(difference_lower_value) )
                {
                    useable[difference_upper_index] = true;
                    usecount++;
                    usedvalues[difference_upper_index] = values[difference_upper_index];
                }
                else if (difference_upper_index > difference_lower_index)
                {
                    useable[difference_upper_index] = true;
                    usecount++;
                    usedvalues[difference_upper_index] = values[difference_upper_index];
                } 
                else
                {
                    useable[difference_lower_index] = true;
                    usecount++;
                    usedvalues[difference_lower_index] = values[difference_lower_index];
                }
            }
            return usedvalues;
        }

        /// <summary>
        /// Method for active value list.
        /// </summary>
        /// <param name="values">List of measuring values</param>
        /// <param name="activities">List of activity values</param>
        /// <returns>List of active measuring values.<see cref="List{T}"/></returns>
        private List<double> CalcActiveValues(List<double> values, List<bool> activities)
        {
            // Inactive points are replaced by NaN only when the edit-calibration module is
            // enabled; activities must have at least as many entries as values, which
            // CalculateValues ensures by padding.
            List<double> activevalues = new List<double>(values);
            if (ConfigSession.ModuleTracerEditCalibration)
            {
                for (int i = 0; i < activevalues.Count; i++)
                {
                    if (!activities[i])
                    {
                        activevalues[i] = double.NaN;
                    }
                }
            }
            return activevalues;
        }

        internal void CalculationTypeOfCoefficient(double coefficient)
        {
            // A known coefficient is matched against candidate calculations to work out which
            // calculation type produced it; the injection mode is resolved as in the getter.
            TQInjectionModes injectionmode = _injectionmode;
            if (ConfigSession.ModuleTracerConstantRate == false)
            {
                injectionmode = ConfigSession.Instance.InjectionMode;
            }
            // The field is read directly, so _calibrationparam must already exist. Types already
            // set to Two or Three components are kept without any recalculation.
            switch (_calibrationparam.CalculationType)
            {
                case TQCalibrationCalculationTypes.TwoComponents:
                case TQCalibrationCalculationTypes.ThreeComponents:
                    break;
                default:
                    // If the current slope already matches, it is taken to be two-component.
                    // Otherwise a three-component calculation with temperature correction forced
                    // on is tried, and without a match the configured default type is applied and
                    // recalculated unless it is the three-component type.
                    if (ValueHelper.DoubleEqual(Coefficient, coefficient))
                    {
                        _calibrationparam.CalculationType = TQCalibrationCalculationTypes.TwoComponents;
                        break;
                    }
                    CalculateCoefficient(injectionmode, TQCalibrationCalculationTypes.ThreeComponents, _calibrationparam.CalculationUsedPoints, true);
                    if (ValueHelper.DoubleEqual(Coefficient, coefficient))
                    {
                        _calibrationparam.CalculationType = TQCalibrationCalculationTypes.ThreeComponents;
                    }
                    else
                    {
                        _calibrationparam.CalculationType = Config.CalibrationCalculationType;
                        if (_calibrationparam.CalculationType != TQCalibrationCalculationTypes.ThreeComponents)
                        {
                            CalculateCoefficient(injectionmode, _calibrationparam.CalculationType, _calibrationparam.CalculationUsedPoints, true);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Method for CopyDataFrom other object.
        /// </summary>
        /// <param name="reference"></param>
        public void CopyFrom(TQSensorCalibrationObject reference)
        {
            // Scalars go through their setters, so notifications fire and Modified may be set, and
            // the order matters: CoefficientCalc first, then the edit value, then the flag. ID,
            // offset, calibration id and colours are written to the fields directly.
            if (reference != null)
            {
                _id = reference.ID;
                Version = reference.Version;
                _creationtime = reference.CreationTime;
                Sensor.CopyFrom(reference.Sensor);
                CalibrationParam.CopyFrom(reference.CalibrationParam);
                Station.CopyFromWithStationFolder(reference.Station);
                UncertaintyParam.CopyFrom(reference.UncertaintyParam);
                TQMeasurementMode = reference.TQMeasurementMode;
                InjectionMode = reference.InjectionMode;
                HasTemperature = reference.HasTemperature;
                // Update coefficient.
                CoefficientCalc = reference._coefficient_calc;
                // Assigning the calculated value first lets the Coefficient setter compare the
                // reference's edit value against the correct calculated slope.
                Coefficient = reference._coefficient_edit;
                CoefficientIsEdit = reference.CoefficientIsEdit;
                Correlation = reference.Correlation;
                _offset = reference._offset;
                _calibrationid = reference.CalibrationID;
                _rangecolor = reference._rangecolor;
                _rangepercentcolor = reference._rangepercentcolor;
                RaisePropertyChanged(() => Coefficient);
                RaisePropertyChanged(() => Correlation);
                RaisePropertyChanged(() => CoefficientIsEdit);
                _isactive = reference.IsActive;
                _isbackground = reference.IsBackground;
                MeasurementMinimum = reference.MeasurementMinimum;
                MeasurementMaximum = reference.MeasurementMaximum;

                // Update List-Properties.
                _values = new List<double>(reference.Values.ToArray());
                _usedvalues = new List<double>(reference.UsedValues.ToArray());
                _correctedvalues = new List<double>(reference.CorrectedValues.ToArray());
                _concentrations = new List<double>(reference.Concentrations.ToArray());
                _activities = new List<bool>(reference.Activities.ToArray());
                _volumes = new List<double>(reference.Volumes.ToArray());
                _additions = new List<int>(reference.Additions.ToArray());
                _temperatures = new List<double>(reference.Temperatures.ToArray());
                _deltas = new List<double>(reference.Deltas.ToArray());
                _deviations = new List<double>(reference.Deviations.ToArray());
                _coefficients = new List<double>(reference.Coefficients.ToArray());
                _correlations = new List<double>(reference.Correlations.ToArray());
                // The lists are copied element by element, then CalculateValues rebuilds every
                // derived list and result from the copied raw data.
                CalibrationItemsList.Update(this);
                CalculateValues();
                // CalculateValues has just replaced the coefficient with a freshly calculated one,
                // so the reference's effective coefficient is restored afterwards.
                Coefficient = reference.Coefficient;
                // Update Models.
                _calibrationplotmodel = new TQCalibrationPlotModel();
                // New plot models are created here, so a copied calibration always has plots even
                // if the reference had none.
                _calibrationplotmodel.UpdatePlot(this);
                RaisePropertyChanged(() => CalibrationPlotModel);
                _deviationplotmodel = new TQDeviationPlotModel();
                _deviationplotmodel.UpdatePlot(this);
                RaisePropertyChanged(() => DeviationPlotModel);
                // Cleared last because the setters above set the flag; children whose own flags
                // are set still make the Modified getter return true.
                Modified = false;
                RaisePropertyChanged(() => HasPoints);

            }
        }

        /// <summary>
        /// Method for remove items in all lists.
        /// </summary>
        /// <param name="index">Index of value in list</param>
        public void RemoveListItems(int index)
        {
            // Removes the same index from eleven parallel lists without bounds checks, so an index
            // beyond any of them throws ArgumentOutOfRangeException. _usedvalues is left as it is
            // and no recalculation follows.
            Additions.RemoveAt(index);
            Volumes.RemoveAt(index);
            Concentrations.RemoveAt(index);
            Activities.RemoveAt(index);
            Values.RemoveAt(index);
            CorrectedValues.RemoveAt(index);
            Temperatures.RemoveAt(index);
            Deltas.RemoveAt(index);
            Deviations.RemoveAt(index);
            Coefficients.RemoveAt(index);
            Correlations.RemoveAt(index);
        }

        public void UpdateValues()
        {
            // Re-announces the derived values without recalculating anything, then refreshes the
            // parameter children and the item list from the current state.
            RaisePropertyChanged(() => Coefficient);
            RaisePropertyChanged(() => CoefficientIsEdit);
            RaisePropertyChanged(() => Correlation);
            RaisePropertyChanged(() => Offset);
            RaisePropertyChanged(() => BaseValue);
            RaisePropertyChanged(() => Delta);
            RaisePropertyChanged(() => Temperature);
            RaisePropertyChanged(() => Range);
            RaisePropertyChanged(() => RangePercent);
            RaisePropertyChanged(() => MaximumValue);
            RaisePropertyChanged(() => Points);
            CalibrationParam.UpdateValues();
            UncertaintyParam.UpdateValues();
            CalibrationItemsList.Update(this);
        }

        public void UpdatePlots(bool create)
        {
            // With create set, both plot models are replaced before being filled; otherwise only
            // existing models are updated and missing ones stay null.
            if (create)
            {
                _calibrationplotmodel = new TQCalibrationPlotModel();
                _deviationplotmodel = new TQDeviationPlotModel();
            }
            if (_calibrationplotmodel != null)
            {
                _calibrationplotmodel.UpdatePlot(this);
            }
            if (_deviationplotmodel != null)
            {
                _deviationplotmodel.UpdatePlot(this);
            }
        }
        #endregion
    }
}

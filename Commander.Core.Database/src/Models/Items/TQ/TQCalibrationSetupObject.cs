/*
 * Holds one tracer calibration setup: per-sensor calibrations and their sensors in two
 * dictionaries keyed by sensor ID, plus shared calibration parameters, uncertainty parameters,
 * station data and two plot models. Mutating calls (adding, removing or activating sensors,
 * editing table items, recalculating) change the dictionaries or children first, then rebuild
 * CalibrationItemsList and the plots from this object, then raise change notifications so bound
 * views re-read the derived collections. Selection is held as a sensor ID string and, once
 * accepted, drives either a mediator message in Tracer mode or the plots' own sensor selection.
 * Modified combines a local flag with the flags of every child object, and Save clears the local
 * flag on success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.TQ;
using Commander.Core.Database.Helper.TQ.CalibrationSetup.Xml;
using Commander.Core.Database.Helper.TQ.Events;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Plots.TQ;
using Commander.Core.Lng;
using MvvmCross;
using MvvmCross.Commands;
using Melvato.Core.Common.Helpers.Lists;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Services;

namespace Commander.Core.Database.Models.Items.TQ;

public class TQCalibrationSetupObject : DatabaseBaseObject
{
    private Guid _id;
    private string _version = "2.1.1";
    private DateTime _creationtime;
    private DatabaseStationObject _station;
    private TQCalibrationParamObject _calibrationparam;
    /// <summary>
    /// Keyed by each calibration's Sensor.SensorID. AddSensorCalibration uses Dictionary.Add, so a
    /// second calibration with the same ID throws; CopyFrom swaps in a new dictionary instance, so
    /// a reference taken from SensorCalibrationsList before the copy no longer sees updates.
    /// </summary>
    private Dictionary<string, TQSensorCalibrationObject> _sensorcalibrationslist = new Dictionary<string, TQSensorCalibrationObject>();
    private TQCalibrationItemsList _calibrationitemslist;
    /// <summary>
    /// Sensors keyed by SensorID, kept alongside the calibrations; AddSensorCalibration adds a
    /// sensor only when its ID is not yet present, so an existing sensor object is kept.
    /// </summary>
    private Dictionary<string, TQSensorObject> _sensorslist = new Dictionary<string, TQSensorObject>();
    /// <summary>
    /// Empty string means nothing is selected; the selection getters return null whenever this ID
    /// is missing from their dictionary, including after the sensor is removed.
    /// </summary>
    private string _selectedsensorid = "";
    /// <summary>
    /// Recomputed by SensorActivation from the IsBackground flags of the calibrations; read only
    /// through HasBackground, which also checks the module setting.
    /// </summary>
    private bool _hasbackground;
    private TQUncertaintyParamCalibrationObject _uncertaintyparam;
    private string _comment;
    private TQMeasurementModes _tqmeasurementmode;
    private TQFluorescenceModes _fluorescencemode;
    /// <summary>
    /// Overwritten on every read of BaseValue, so a value assigned through the setter only lasts
    /// until the next get.
    /// </summary>
    private double _basevalue;
    private bool _modified;
    internal TQInjectionModes _injectionmode = TQInjectionModes.SlugInjection;

    /// <summary>
    /// Written only by SensorActivation, with the label of the first background calibration found
    /// in dictionary order.
    /// </summary>
    private string _sensorLabelbg = "";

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
        // Unlike most setters in this class, assigning Version raises no change notification and
        // does not set Modified.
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

    public DatabaseStationObject Station
    {
        // Created on first access, so the Modified getter, which reads Station, never meets null.
        get
        {
            if (_station == null)
            {
                _station = new DatabaseStationObject();
            }
            return _station;
        }
        set
        {
            // Setting the station marks the setup modified even when the same instance is assigned
            // again.
            _station = value;
            Modified = true;
            RaisePropertyChanged(() => Station);
        }
    }

    public TQCalibrationParamObject CalibrationParam
    {
        get
        {
            // A lazily created parameter object starts with the current measurement mode and with
            // InjectionMode as the getter reports it, which may be the session's mode rather than
            // the field.
            if (_calibrationparam == null)
            {
                _calibrationparam = new TQCalibrationParamObject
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

    public Dictionary<string, TQSensorCalibrationObject> SensorCalibrationsList => _sensorcalibrationslist;

    /// <summary>
    /// Builds a new collection on every read, in dictionary enumeration order, so adding to or
    /// removing from the returned collection leaves the dictionaries unchanged; raised
    /// notifications tell views to read it again.
    /// </summary>
    public ObservableCollection<TQSensorCalibrationObject> SensorCalibrations => new ObservableCollection<TQSensorCalibrationObject>(_sensorcalibrationslist.Values);

    /// <summary>
    /// Keeps calibrations with at least one point whose coefficients are not hand-edited
    /// (FilterCalculatedMethod).
    /// </summary>
    public ObservableCollection<TQSensorCalibrationObject> CalculatedSensorCalibrations => GetCalculatedSensorCalibrations(SensorCalibrations);

    public ObservableCollection<TQSensorCalibrationObject> ActiveSensorCalibrations => GetActiveSensorCalibrations(SensorCalibrations);

    /// <summary>
    /// Applies both filters: calculated first, then active and not background.
    /// </summary>
    public ObservableCollection<TQSensorCalibrationObject> ActiveCalculatedSensorCalibrations => GetActiveSensorCalibrations(CalculatedSensorCalibrations);

    public TQSensorCalibrationObject SelectedSensorCalibration
    {
        get
        {
            if (_sensorcalibrationslist.ContainsKey(_selectedsensorid))
            {
                return _sensorcalibrationslist[_selectedsensorid];
            }
            return null;
        }
        set
        {
            // The setter goes through SelectedSensorID, which only accepts an ID present in both
            // dictionaries or in neither.
            if (value != null)
            {
                SelectedSensorID = value.Sensor.SensorID;
            }
            else
            {
                SelectedSensorID = string.Empty;
            }
        }
    }

    /// <summary>
    /// Always null; the background state is carried by HasBackground and SensorLabelBG, which
    /// SensorActivation sets.
    /// </summary>
    public TQSensorCalibrationObject BackgroundSensorCalibration => null;

    public int SensorCalibrationsVolumesCount
    {
        get
        {
            // Uses the first calibration in dictionary order as representative for all; returns 0
            // when there are none.
            if (SensorCalibrations.Count > 0)
            {
                return SensorCalibrations[0].Volumes.Count;
            }
            return 0;
        }
    }

    public TQCalibrationItemsList CalibrationItemsList
    {
        get
        {
            // Created on first access; every Update(this) call rebuilds its rows from this
            // object's calibrations.
            if (_calibrationitemslist == null)
            {
                _calibrationitemslist = new TQCalibrationItemsList();
            }
            return _calibrationitemslist;
        }
    }

    public Dictionary<string, TQSensorObject> SensorsList => _sensorslist;

    public ObservableCollection<TQSensorObject> Sensors
    {
        get => new ObservableCollection<TQSensorObject>(_sensorslist.Values);
        set
        {
            // Replaces all sensors at once; a duplicate SensorID in value makes Add throw after
            // the dictionary was cleared, leaving it partly filled. Calibrations and the selection
            // are not touched.
            _sensorslist.Clear();
            foreach (TQSensorObject sensor in value)
            {
                _sensorslist.Add(sensor.SensorID, sensor);
            }
            Modified = true;
            RaisePropertyChanged(() => Sensors);
        }
    }

    /// <summary>
    /// Write-only. Accepts the ID when both dictionaries contain it, or when neither does (which
    /// covers string.Empty for clearing). An ID known to only one dictionary is ignored, e.g. a
    /// sensor in Sensors without a calibration leaves the selection unchanged.
    /// </summary>
    private string SelectedSensorID
    {
        set
        {
            if (_selectedsensorid != value)
            {
                if (_sensorslist.ContainsKey(value) && _sensorcalibrationslist.ContainsKey(value))
                {
                    _selectedsensorid = value;
                    RaisePropertyChanged(() => Sensors);
                    RaisePropertyChanged(() => SensorCalibrations);
                    RaisePropertyChanged(() => CalculatedSensorCalibrations);
                    RaisePropertyChanged(() => ActiveSensorCalibrations);
                    RaisePropertyChanged(() => ActiveCalculatedSensorCalibrations);
                    RaisePropertyChanged(() => SelectedSensor);
                    RaisePropertyChanged(() => SelectedSensorCalibration);
                    // Makes the copied measurement, when present, re-read its selected result for
                    // the newly selected sensor.
                    DatabaseListModel.Instance.TQMeasurementsList.CopiedMeasurement?.RaisePropertyChanged(() => DatabaseListModel.Instance.TQMeasurementsList.CopiedMeasurement.SelectedMeasurementResult);
                    // In Tracer mode the selection is broadcast through the mediator and the plots
                    // here are not told; the return skips the plot calls below.
                    if (ConfigObject.Instance.ProgramMode == ProgramMode.Tracer)
                    {
                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_SELECT_SENSOR, SelectedSensor.SensorID);
                        return;
                    }
                    // Outside Tracer mode both plots highlight the selected sensor.
                    CalibrationPlotModel.SelectSensor(SelectedSensor.SensorID);
                    DeviationPlotModel.SelectSensor(SelectedSensor.SensorID);
                }
                else if (!_sensorcalibrationslist.ContainsKey(value) && !_sensorslist.ContainsKey(value))
                {
                    _selectedsensorid = value;
                    RaiseAllPropertiesChanged();
                    CalibrationPlotModel?.SelectSensor("");
                    DeviationPlotModel?.SelectSensor("");
                }
            }
        }
    }

    public TQSensorObject SelectedSensor
    {
        get
        {
            if (_sensorslist.ContainsKey(_selectedsensorid))
            {
                return _sensorslist[_selectedsensorid];
            }
            return null;
        }
        set
        {
            if (value != null)
            {
                // Passes the ID on when it differs and either dictionary knows it;
                // SelectedSensorID then also requires the other dictionary, so the stricter check
                // there decides.
                if (_selectedsensorid != value.SensorID && (_sensorslist.ContainsKey(value.SensorID) || _sensorcalibrationslist.ContainsKey(value.SensorID)))
                {
                    SelectedSensorID = value.SensorID;
                }
            }
            else
            {
                SelectedSensorID = string.Empty;
            }
        }
    }

    /// <summary>
    /// Position of the selected sensor in Sensors (dictionary order), matched by reference; -1 when
    /// nothing is selected. Each loop step rebuilds the Sensors collection.
    /// </summary>
    public int SelectedSensorIndex
    {
        get
        {
            if (SelectedSensor != null)
            {
                for (int i = 0; i < Sensors.Count; i++)
                {
                    if (Sensors[i] == SelectedSensor)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// Comma-joined labels in sorted order, e.g. labels "B" and "A" give "A, B". The separator is
    /// only added once text is non-empty, so leading empty labels contribute nothing.
    /// </summary>
    public string SensorLabels
    {
        get
        {
            string text = "";
            List<string> list = new List<string>();
            foreach (TQSensorObject sensor in Sensors)
            {
                list.Add(sensor.Label);
            }
            foreach (string item in list.OrderBy((string x) => x).ToList())
            {
                if (!string.IsNullOrEmpty(text))
                {
                    text += ", ";
                }
                text += item;
            }
            return text;
        }
    }

    public List<string> SensorIDs
    {
        get
        {
            List<string> list = new List<string>();
            foreach (TQSensorObject sensor in Sensors)
            {
                list.Add(sensor.SensorID);
            }
            // Sorted with the default string comparer, so the order may differ from Sensors, which
            // follows dictionary order.
            return list.OrderBy((string x) => x).ToList();
        }
    }

    public bool HasBackground
    {
        get
        {
            // Without the tracer background module this reports false whatever SensorActivation
            // stored; the setter still stores the value.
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

    /// <summary>
    /// Label slots 0 to 5 follow Sensors order; a slot beyond the sensor count yields an empty
    /// string.
    /// </summary>
    public string SensorLabel0 => GetSensorLabel(0);

    public string SensorLabel1 => GetSensorLabel(1);

    public string SensorLabel2 => GetSensorLabel(2);

    public string SensorLabel3 => GetSensorLabel(3);

    public string SensorLabel4 => GetSensorLabel(4);

    public string SensorLabel5 => GetSensorLabel(5);

    private string GetSensorLabel(int index)
    {
        if (Sensors.Count > index)
        {
            return Sensors[index].Label;
        }
        return "";
    }

    public string SensorLabelBG => _sensorLabelbg;

    public bool SensorIsVisible0 => GetSensorIsVisible(0);

    public bool SensorIsVisible1 => GetSensorIsVisible(1);

    public bool SensorIsVisible2 => GetSensorIsVisible(2);

    public bool SensorIsVisible3 => GetSensorIsVisible(3);

    public bool SensorIsVisible4 => GetSensorIsVisible(4);

    public bool SensorIsVisible5 => GetSensorIsVisible(5);

    /// <summary>
    /// Slot index refers to CalibrationItemsList.SensorIds. A slot past SensorCount is hidden; a
    /// slot whose calibration is inactive is hidden; otherwise it is shown unless the first
    /// calibration item marks that slot as background. Any exception, such as Items being shorter
    /// than index, makes the slot visible.
    /// </summary>
    private bool GetSensorIsVisible(int index)
    {
        if (CalibrationItemsList.SensorCount > index)
        {
            try
            {
                if (SensorCalibrationsList.ContainsKey(CalibrationItemsList.SensorIds[index]) && !SensorCalibrationsList[CalibrationItemsList.SensorIds[index]].IsActive)
                {
                    return false;
                }
                if (CalibrationItemsList.CalibrationItems.Count > 0)
                {
                    return !CalibrationItemsList.CalibrationItems[0].Items[index].IsBackground;
                }
                return true;
            }
            catch
            {
                return true;
            }
        }
        return false;
    }

    public bool SensorIsVisibleBG
    {
        get
        {
            try
            {
                if (CalibrationItemsList.CalibrationItems.Count > 0)
                {
                    // Index 6 is the entry after the six per-sensor slots 0 to 5 exposed above;
                    // any exception or an empty item list reports false.
                    return CalibrationItemsList.CalibrationItems[0].Items[6].IsBackground;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
    }

    public bool SensorHasTemperature0 => GetSensorHasTemperature(0);

    public bool SensorHasTemperature1 => GetSensorHasTemperature(1);

    public bool SensorHasTemperature2 => GetSensorHasTemperature(2);

    public bool SensorHasTemperature3 => GetSensorHasTemperature(3);

    public bool SensorHasTemperature4 => GetSensorHasTemperature(4);

    public bool SensorHasTemperature5 => GetSensorHasTemperature(5);

    /// <summary>
    /// Returns the calibration's HasTemperature for the sensor ID in this slot; when the ID has no
    /// calibration or the lookup throws, the slot reports true, and slots past SensorCount report
    /// false.
    /// </summary>
    private bool GetSensorHasTemperature(int index)
    {
        if (CalibrationItemsList.SensorCount > index)
        {
            try
            {
                if (SensorCalibrationsList.ContainsKey(CalibrationItemsList.SensorIds[index]))
                {
                    return SensorCalibrationsList[CalibrationItemsList.SensorIds[index]].HasTemperature;
                }
                return true;
            }
            catch
            {
                return true;
            }
        }
        return false;
    }

    public bool SensorHasTemperatureBG
    {
        get
        {
            try
            {
                if (CalibrationItemsList.CalibrationItems.Count > 0)
                {
                    // Same slot 6 as SensorIsVisibleBG; failures and empty item lists report
                    // false.
                    return CalibrationItemsList.CalibrationItems[0].Items[6].HasTemperature;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
    }

    public TQUncertaintyParamCalibrationObject UncertaintyParam
    {
        get
        {
            if (_uncertaintyparam == null)
            {
                // Created with the current measurement-mode field; a later mode change does not
                // recreate it.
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
    /// Stays null until CopyFrom or UpdatePlots(create: true) creates it, which is why most callers
    /// use null-conditional calls.
    /// </summary>
    public TQCalibrationPlotModel CalibrationPlotModel { get; private set; }

    public TQDeviationPlotModel DeviationPlotModel { get; private set; }

    public string Comment
    {
        get => _comment;
        set
        {
            if (_comment != value)
            {
                _comment = value;
                Modified = true;
                RaisePropertyChanged(() => Comment);
            }
        }
    }

    public TQMeasurementModes TQMeasurementMode
    {
        get => _tqmeasurementmode;
        set
        {
            // Pushes the new mode to the session, the shared parameters and every sensor
            // calibration. HasTemperature on the shared parameters can only turn true here, copied
            // from the first sensor calibration that has it; it is never reset to false.
            _tqmeasurementmode = value;
            ConfigSession.TQMeasurementMode = _tqmeasurementmode;
            CalibrationParam.TQMeasurementMode = value;
            foreach (TQSensorCalibrationObject sensorCalibration in SensorCalibrations)
            {
                sensorCalibration.TQMeasurementMode = value;
                if (!CalibrationParam.HasTemperature)
                {
                    CalibrationParam.HasTemperature = sensorCalibration.CalibrationParam.HasTemperature;
                }
            }
            Modified = true;
            RaisePropertyChanged(() => TQMeasurementMode);
        }
    }

    public TQFluorescenceModes FluorescenceMode
    {
        get => _fluorescencemode;
        set
        {
            _fluorescencemode = value;
            Modified = true;
            RaisePropertyChanged(() => FluorescenceMode);
        }
    }

    public double BaseValue
    {
        get
        {
            if (_sensorcalibrationslist.Count > 0)
            {
                // Taken from the first calibration in dictionary order; NaN when there are none.
                _basevalue = _sensorcalibrationslist.Values.First().BaseValue;
            }
            else
            {
                _basevalue = double.NaN;
            }
            return _basevalue;
        }
        set => _basevalue = value;
    }

    public TQInjectionModes InjectionMode
    {
        get
        {
            // When the constant-rate module is off, the session's injection mode is reported and
            // the stored field is ignored.
            if (!ConfigSession.Instance.ModuleTracerConstantRate)
            {
                return ConfigSession.Instance.InjectionMode;
            }
            return _injectionmode;
        }
        set
        {
            // Compares with the stored field, not the getter, then pushes the mode to the session,
            // the shared parameters and every sensor calibration.
            if (_injectionmode != value)
            {
                _injectionmode = value;
                ConfigSession.InjectionMode = _injectionmode;
                CalibrationParam.InjectionMode = value;
                foreach (TQSensorCalibrationObject sensorCalibration in SensorCalibrations)
                {
                    sensorCalibration.InjectionMode = value;
                }
                Modified = true;
                RaisePropertyChanged(() => InjectionMode);
                RaisePropertyChanged(() => SelectedInjectionMode);
            }
        }
    }

    public Dictionary<TQInjectionModes, string> InjectionModesComboList
    {
        get
        {
            return TQInjectionModesList.Instance;
        }
    }

    public KeyValuePair<TQInjectionModes, string> SelectedInjectionMode
    {
        get
        {
            // Looks up the stored field in the combo list; when the list lacks it, a pair is built
            // with the converter's display text so the combo box still has a value.
            foreach (KeyValuePair<TQInjectionModes, string> injectionModesCombo in InjectionModesComboList)
            {
                if (injectionModesCombo.Key == _injectionmode)
                {
                    return injectionModesCombo;
                }
            }
            TQInjectionModeValueConverter tQInjectionModeValueConverter = new TQInjectionModeValueConverter();
            return new KeyValuePair<TQInjectionModes, string>(_injectionmode, (string)tQInjectionModeValueConverter.Convert(_injectionmode, null, null, null));
        }
        set
        {
            InjectionMode = value.Key;
        }
    }

    public bool HasCoefficients
    {
        get
        {
            // True for an empty setup, since no calibration fails the check.
            foreach (TQSensorCalibrationObject sensorCalibration in SensorCalibrations)
            {
                if (!sensorCalibration.HasCoefficient)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public bool HasPoints
    {
        get
        {
            // False for an empty setup.
            foreach (TQSensorCalibrationObject sensorCalibration in SensorCalibrations)
            {
                if (sensorCalibration.HasPoints)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public int Points
    {
        get
        {
            // Largest point count among the calibrations, 0 when there are none.
            int result = 0;
            foreach (TQSensorCalibrationObject sensorCalibration in SensorCalibrations)
            {
                if (result < sensorCalibration.Points)
                {
                    result = sensorCalibration.Points;
                }
            }
            return result;
        }
    }

    public bool IsEdit
    {
        get
        {
            // True only when every calibration has edited coefficients, including the empty case.
            foreach (TQSensorCalibrationObject sensorCalibration in SensorCalibrations)
            {
                if (!sensorCalibration.CoefficientIsEdit)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public bool HasTemperature => CalibrationParam.HasTemperature;

    public double MeasurementMinimum
    {
        get
        {
            // Starts at NaN so the first calibration's value is taken as is; e.g. minima 2, 0.5
            // and 3 give 0.5. An empty setup stays NaN.
            double num = double.NaN;
            foreach (TQSensorCalibrationObject sensorCalibration in SensorCalibrations)
            {
                if (double.IsNaN(num) || sensorCalibration.MeasurementMinimum < num)
                {
                    num = sensorCalibration.MeasurementMinimum;
                }
            }
            return num;
        }
    }

    public double MeasurementMaximum
    {
        get
        {
            // Mirror of MeasurementMinimum: e.g. maxima 4, 9 and 7 give 9; NaN when empty.
            double num = double.NaN;
            foreach (TQSensorCalibrationObject sensorCalibration in SensorCalibrations)
            {
                if (double.IsNaN(num) || sensorCalibration.MeasurementMaximum > num)
                {
                    num = sensorCalibration.MeasurementMaximum;
                }
            }
            return num;
        }
    }

    public bool MeasurementRangeIsVisible
    {
        get
        {
            // Shown only when some calibration has points, not all coefficients are edited, and
            // both range bounds are numbers.
            if (!HasPoints || IsEdit)
            {
                return false;
            }
            if (double.IsNaN(MeasurementMinimum) || double.IsNaN(MeasurementMaximum))
            {
                return false;
            }
            return true;
        }
    }

    public bool ShowMeasurementRange
    {
        get
        {
            // The flag lives on the calibration plot, so it reads false until a plot exists; the
            // setter writes straight to that plot.
            if (CalibrationPlotModel != null)
            {
                return CalibrationPlotModel.ShowRange;
            }
            return false;
        }
        set
        {
            CalibrationPlotModel.ShowRange = value;
            RaisePropertyChanged(() => ShowMeasurementRange);
            RaisePropertyChanged(() => SelectedShowMeasurementRange);
        }
    }

    public Dictionary<bool, string> ShowMeasurementRangeList
    {
        get
        {
            return ShowHideList.Instance;
        }
    }

    public KeyValuePair<bool, string> SelectedShowMeasurementRange
    {
        get
        {
            foreach (KeyValuePair<bool, string> showMeasurementRange in ShowMeasurementRangeList)
            {
                if (showMeasurementRange.Key == ShowMeasurementRange)
                {
                    return showMeasurementRange;
                }
            }
            // Falls back to the first entry of the show/hide list when none matches.
            return ShowMeasurementRangeList.First();
        }
        set
        {
            ShowMeasurementRange = value.Key;
        }
    }

    private readonly LanguageMng LngMng = LanguageMng.Instance;

    /// <summary>
    /// Indexer used by bindings to fetch localized strings by key.
    /// </summary>
    public string this[string index] => LngMng.GetString(index);

    public ConfigObject Config => ConfigObject.Instance;

    public bool Modified
    {
        get
        {
            // Combines its own flag with those of the station, shared parameters, every
            // calibration, every sensor and the uncertainty parameters; reading it creates any
            // lazily built child that is still null.
            if (_modified)
            {
                return true;
            }
            if (Station.Modified)
            {
                return true;
            }
            if (CalibrationParam.Modified)
            {
                return true;
            }
            foreach (KeyValuePair<string, TQSensorCalibrationObject> sensorCalibrations in SensorCalibrationsList)
            {
                if (sensorCalibrations.Value.Modified)
                {
                    return true;
                }
            }
            foreach (KeyValuePair<string, TQSensorObject> sensor in _sensorslist)
            {
                if (sensor.Value.Modified)
                {
                    return true;
                }
            }
            if (UncertaintyParam.Modified)
            {
                return true;
            }
            return false;
        }
        set
        {
            // Writes only the local flag; a child still reporting Modified keeps the getter true
            // after Modified = false.
            if (_modified != value)
            {
                _modified = value;
                RaisePropertyChanged(() => Modified);
            }
        }
    }

    private bool _loading;
    public bool Loading
    {
        get => _loading;
        set
        {
            // While true, UpdatePlots returns without touching the plots.
            _loading = value;
            RaisePropertyChanged(() => Loading);
        }
    }

    public ConfigSession ConfigSession => ConfigSession.Instance;

    public TQCalibrationSetupObject()
    {
        // New setups get a fresh ID and the current local time as creation time.
        DataType = DataTypes.TQCalibrationSetup;
        CreationTime = DateTime.Now;
        ID = Guid.NewGuid();
    }

    public int Load(string filename)
    {
        // Fills this object from the file and passes on the loader's result code unchanged.
        return XmlTQCalibrationSetupLoad.LoadCalibrationSetupXmlFile(filename, this);
    }

    public int Save()
    {
        int num = XmlTQCalibrationSetupSave.SaveCalibrationSetupXmlFile(this);
        // Result -16 shows an invalid-filename alert and 0 clears the local Modified flag; any
        // other code is only returned to the caller.
        switch (num)
        {
            case -16:
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorInvalidFileName"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                break;
            case 0:
                Modified = false;
                break;
        }
        return num;
    }

    public void CalculateCalibration()
    {
        CalculateValues();
    }

    public void Unzoom()
    {
        // Plot display unzooms the calibration plot and table display unzooms the deviation plot;
        // other display types do nothing.
        switch (ConfigSession.TQCalibrationDisplayType)
        {
            case TQCalibrationDisplayTypes.Plot:
                CalibrationPlotModel?.Unzoom();
                break;
            case TQCalibrationDisplayTypes.Table:
                DeviationPlotModel?.Unzoom();
                break;
        }
    }

    /// <summary>
    /// A new command instance is created on every read; executing it only sends the delete-line
    /// message through the mediator.
    /// </summary>
    public IMvxCommand CalibrationTableDeleteLineCommand => new MvxCommand(delegate
    {
        CalibrationTableDeleteLine();
    });

    private void CalibrationTableDeleteLine()
    {
        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_DATA_CALIBRATIONTABLE_DELETELINE, null);
    }

    public void AddSensorCalibration(TQSensorCalibrationObject sensorcalibration)
    {
        // Null is ignored. The calibration takes this setup's measurement mode before being
        // stored, and its sensor is added to the sensor dictionary only when that ID is new.
        if (sensorcalibration != null)
        {
            sensorcalibration.TQMeasurementMode = _tqmeasurementmode;
            sensorcalibration.CalibrationParam.TQMeasurementMode = _tqmeasurementmode;
            _sensorcalibrationslist.Add(sensorcalibration.Sensor.SensorID, sensorcalibration);
            if (!_sensorslist.ContainsKey(sensorcalibration.Sensor.SensorID))
            {
                _sensorslist.Add(sensorcalibration.Sensor.SensorID, sensorcalibration.Sensor);
            }
            // Same one-way rule as in the measurement-mode setter: shared HasTemperature turns
            // true if any added calibration has it.
            if (!CalibrationParam.HasTemperature)
            {
                CalibrationParam.HasTemperature = sensorcalibration.CalibrationParam.HasTemperature;
            }
            Modified = true;
            RaisePropertyChanged(() => SensorCalibrations);
            RaisePropertyChanged(() => CalculatedSensorCalibrations);
            RaisePropertyChanged(() => ActiveSensorCalibrations);
            RaisePropertyChanged(() => ActiveCalculatedSensorCalibrations);
            RaisePropertyChanged(() => Sensors);
            RaisePropertyChanged(() => HasTemperature);
        }
    }

    /// <summary>
    /// Unknown IDs are tolerated. Modified is set only when a calibration was actually removed,
    /// while the item list is rebuilt and notifications are raised in every case; the stored
    /// selection ID is not cleared.
    /// </summary>
    public void RemoveSensorCalibration(string sensorid)
    {
        if (SensorCalibrationsList.ContainsKey(sensorid))
        {
            SensorCalibrationsList.Remove(sensorid);
            Modified = true;
        }
        if (SensorsList.ContainsKey(sensorid))
        {
            SensorsList.Remove(sensorid);
        }
        CalibrationItemsList.Update(this);
        RaisePropertyChanged(() => SensorCalibrations);
        RaisePropertyChanged(() => ActiveSensorCalibrations);
        RaisePropertyChanged(() => CalculatedSensorCalibrations);
        RaisePropertyChanged(() => ActiveCalculatedSensorCalibrations);
        RaisePropertyChanged(() => Sensors);
        RaisePropertyChanged(() => SensorIDs);
    }

    /// <summary>
    /// Shared parameters are copied into each calibration before it recalculates, so every sensor
    /// uses the same settings; the item list and plots are rebuilt afterwards from the new results.
    /// </summary>
    private void CalculateValues()
    {
        foreach (TQSensorCalibrationObject sensorCalibration in SensorCalibrations)
        {
            sensorCalibration.CalibrationParam.CopyFrom(CalibrationParam);
            sensorCalibration.CalculateCalibration();
        }
        CalibrationItemsList.Update(this);
        CalibrationPlotModel?.UpdatePlot(this);
        DeviationPlotModel?.UpdatePlot(this);
        RaisePropertyChanged(() => CalculatedSensorCalibrations);
        RaisePropertyChanged(() => ActiveSensorCalibrations);
        RaisePropertyChanged(() => ActiveCalculatedSensorCalibrations);
        RaisePropertyChanged(() => HasPoints);
    }

    /// <summary>
    /// Fields are written directly so the mode setters' pushes to the session and to child
    /// calibrations do not run. Calibrations are deep-copied into new dictionaries through
    /// AddSensorCalibration, child flags and Modified are then cleared, and both plot models are
    /// recreated. The selection ID is kept.
    /// </summary>
    public void CopyFrom(TQCalibrationSetupObject reference)
    {
        if (reference != null)
        {
            _id = reference.ID;
            _version = reference.Version;
            _creationtime = reference.CreationTime;
            _tqmeasurementmode = reference.TQMeasurementMode;
            FluorescenceMode = reference.FluorescenceMode;
            // Reads the reference's InjectionMode getter, so with the constant-rate module off the
            // session's mode is copied rather than the reference's field.
            _injectionmode = reference.InjectionMode;
            _comment = reference.Comment;
            Station.CopyFromWithStationFolder(reference.Station);
            CalibrationParam.CopyFrom(reference.CalibrationParam);
            _sensorslist = new Dictionary<string, TQSensorObject>();
            _sensorcalibrationslist = new Dictionary<string, TQSensorCalibrationObject>();
            foreach (TQSensorCalibrationObject sensorCalibration in reference.SensorCalibrations)
            {
                TQSensorCalibrationObject tQSensorCalibrationObject = new TQSensorCalibrationObject();
                tQSensorCalibrationObject.CopyFrom(sensorCalibration);
                AddSensorCalibration(tQSensorCalibrationObject);
                // In fluorescence mode with no fluorescence mode set yet, the first copied
                // calibration's sensor supplies it; e.g. mode None plus a sensor set to some mode
                // adopts that sensor's mode.
                if (TQMeasurementMode == TQMeasurementModes.Fluorescence && FluorescenceMode == TQFluorescenceModes.None)
                {
                    FluorescenceMode = sensorCalibration.Sensor.FluorescenceMode;
                }
            }
            foreach (TQSensorCalibrationObject sensorCalibration2 in SensorCalibrations)
            {
                sensorCalibration2.Modified = false;
            }
            CalibrationItemsList.Update(this);
            UncertaintyParam.CopyFrom(reference.UncertaintyParam);
            CalibrationPlotModel = new TQCalibrationPlotModel();
            CalibrationPlotModel.UpdatePlot(this);
            RaisePropertyChanged(() => CalibrationPlotModel);
            DeviationPlotModel = new TQDeviationPlotModel();
            DeviationPlotModel.UpdatePlot(this);
            RaisePropertyChanged(() => DeviationPlotModel);
            Modified = false;
            RaisePropertyChanged(() => HasPoints);
        }
    }

    /// <summary>
    /// Updates the named calibration's active and background flags, then rescans all calibrations:
    /// the first background one in dictionary order sets the background label and HasBackground.
    /// Plots are rebuilt, and every binding is refreshed even when the ID is unknown.
    /// </summary>
    public void SensorActivation(TQSensorActivationArgs args)
    {
        if (SensorCalibrationsList.ContainsKey(args.SensorId))
        {
            SensorCalibrationsList[args.SensorId].IsActive = args.Active;
            SensorCalibrationsList[args.SensorId].IsBackground = args.IsBackground;
            _hasbackground = false;
            foreach (KeyValuePair<string, TQSensorCalibrationObject> sensorCalibrations in _sensorcalibrationslist)
            {
                if (sensorCalibrations.Value.IsBackground)
                {
                    _sensorLabelbg = sensorCalibrations.Value.Sensor.Label;
                    _hasbackground = true;
                    break;
                }
            }
            CalibrationItemsList.Update(this);
            UpdatePlots(create: true);
        }
        RaiseAllPropertiesChanged();
    }

    public void CalibrationItemActivityChanged(object sender, TQCalibrationItemChangedArgs e)
    {
        if (SensorCalibrationsList.ContainsKey(e.SensorId))
        {
            foreach (TQSensorCalibrationObject sensorCalibration in SensorCalibrations)
            {
                // An activity edit in a table row is written to every calibration at the row's
                // addition index, skipping calibrations whose activity list is shorter.
                if (e.CalibrationItem.Additions < sensorCalibration.Activities.Count)
                {
                    sensorCalibration.Activities[e.CalibrationItem.Additions] = e.CalibrationItem.Activity;
                }
            }
            Modified = true;
            CalibrationItemsList.Update(this);
        }
    }

    public void CalibrationItemValueChanged(object sender, TQCalibrationItemChangedArgs e)
    {
        // Unlike the activity handler, a value edit changes only the named sensor's calibration;
        // the item list is rebuilt even when the ID is unknown.
        if (SensorCalibrationsList.ContainsKey(e.SensorId))
        {
            TQSensorCalibrationObject tQSensorCalibrationObject = SensorCalibrationsList[e.SensorId];
            if (e.CalibrationItem.Additions < tQSensorCalibrationObject.Values.Count)
            {
                tQSensorCalibrationObject.Values[e.CalibrationItem.Additions] = e.CalibrationItem.ValueFloat;
            }
        }
        CalibrationItemsList.Update(this);
    }

    private bool FilterCalculatedMethod(TQSensorCalibrationObject sensorcalibration)
    {
        if (sensorcalibration == null)
        {
            return false;
        }
        // Calibrations without points or with hand-edited coefficients are excluded from the
        // calculated set.
        if (sensorcalibration.Points < 1)
        {
            return false;
        }
        if (sensorcalibration.CoefficientIsEdit)
        {
            return false;
        }
        return true;
    }

    private bool FilterActiveMethod(TQSensorCalibrationObject sensorcalibration)
    {
        if (sensorcalibration == null)
        {
            return false;
        }
        // Background calibrations count as inactive whatever their IsActive flag says.
        if (sensorcalibration.IsBackground)
        {
            return false;
        }
        return sensorcalibration.IsActive;
    }

    private ObservableCollection<TQSensorCalibrationObject> GetCalculatedSensorCalibrations(ObservableCollection<TQSensorCalibrationObject> sensorcalibrations)
    {
        ObservableCollection<TQSensorCalibrationObject> observableCollection = new ObservableCollection<TQSensorCalibrationObject>();
        foreach (TQSensorCalibrationObject item in sensorcalibrations.Where((TQSensorCalibrationObject p) => FilterCalculatedMethod(p)))
        {
            observableCollection.Add(item);
        }
        return observableCollection;
    }

    private ObservableCollection<TQSensorCalibrationObject> GetActiveSensorCalibrations(ObservableCollection<TQSensorCalibrationObject> sensorcalibrations)
    {
        ObservableCollection<TQSensorCalibrationObject> observableCollection = new ObservableCollection<TQSensorCalibrationObject>();
        foreach (TQSensorCalibrationObject item in sensorcalibrations.Where((TQSensorCalibrationObject p) => FilterActiveMethod(p)))
        {
            observableCollection.Add(item);
        }
        return observableCollection;
    }

    public void UpdateValues()
    {
        // Refreshes the shared parameters, the uncertainty parameters and then each sensor
        // calibration before the item list is rebuilt.
        CalibrationParam.UpdateValues();
        UncertaintyParam.UpdateValues();
        foreach (TQSensorCalibrationObject sensorCalibration in SensorCalibrations)
        {
            sensorCalibration.UpdateValues();
        }
        CalibrationItemsList.Update(this);
    }

    public void UpdatePlots(bool create)
    {
        if (_loading)
        {
            return;
        }
        if (create)
        {
            // Recreating the calibration plot would reset its range flag, so the current value is
            // read first and written back to the new plot.
            if (CalibrationPlotModel != null)
            {
                bool showMeasurementRange = ShowMeasurementRange;
                CalibrationPlotModel = new TQCalibrationPlotModel();
                ShowMeasurementRange = showMeasurementRange;
            }
            else
            {
                CalibrationPlotModel = new TQCalibrationPlotModel();
            }
            DeviationPlotModel = new TQDeviationPlotModel();
        }
        // Both plots are filled from this object whether or not they were just recreated.
        CalibrationPlotModel?.UpdatePlot(this);
        DeviationPlotModel?.UpdatePlot(this);
    }
}

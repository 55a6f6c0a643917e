/*
 * Holds the editable state for picking a sensor and one of its measurements from the sensor
 * database, and exposes that measurement's settings for data binding. Setting InputType resets the
 * option lists through UpdateInputType. Setting SensorID or MeasurementID calls UpdateSensor,
 * which takes the sensor from the shared SensorDatabaseListObject instance, loading it first if it
 * is absent, and copies its calculation type, function, label, unit, decimal places, scale, offset
 * and add-ons into the properties. The list and selection properties are rebuilt on every read
 * from internal collections, which are filled through UpdateMeasurements, UpdateParamTypes and
 * _basesensorinfolist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Schema.Converters.SensorDatabase;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Settings.Param;
using Commander.Core.Schema.Models;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Converters;

namespace Commander.Core.Schema.Helper.SensorDatabase.Input
{
  public class SensorDatabaseBaseInputObject : MvxNotifyPropertyChanged
  {
    private SensorDatabaseInputTypes _inputtype = new SensorDatabaseInputTypes();
    private SensorDatabaseParamTypes _paramtype = new SensorDatabaseParamTypes();
    private MeasurementTableParameterSensorTypes _sensortype = new MeasurementTableParameterSensorTypes();
    private SensorDatabaseCalculationTypes _calculationtype = new SensorDatabaseCalculationTypes();
    private SensorDatabaseObject _sensor;
    /// <summary>
    /// Starts at SENSOR_NONE, the same key UpdateInputType puts into the sensor list as its blank
    /// entry, so SelectedSensorInfo resolves to that entry until a sensor is chosen.
    /// </summary>
    private ushort _sensorid = SensorDatabaseConstants.SENSOR_NONE;
    private ushort _measurementid = SensorDatabaseConstants.MEASUREMENT_NONE;
    private MeasurementTableParameterFunctions _function = new MeasurementTableParameterFunctions();
    private string _label = "";
    private string _unit = "";
    private MeasurementTableParameterDecimalPlaces _decimalplaces = MeasurementTableParameterDecimalPlaces.Source;
    private double _scale = 1D;
    private double _offset;
    private string _addons = "";
    private readonly Dictionary<SensorDatabaseParamTypes, string> _paramtypeslist = new Dictionary<SensorDatabaseParamTypes, string>();
    /// <summary>
    /// Maps sensor IDs to display names. GetFilteredSensorInfoList looks up every key other than
    /// SENSOR_NONE in SensorInfoObjects, so those keys must exist there.
    /// </summary>
    internal readonly Dictionary<ushort, string> _basesensorinfolist = new Dictionary<ushort, string>();
    private readonly MvxObservableCollection<SensorDatabaseInputMeasurement> _measurementlist = new MvxObservableCollection<SensorDatabaseInputMeasurement>();
    private readonly SchemaObject _schema;
    /// <summary>
    /// Used only to round-trip Scale and Offset through their string form before they are compared
    /// and stored.
    /// </summary>
    internal readonly FloatValueConverter floatconverter = new FloatValueConverter();
    internal readonly SensorDatabaseParamTypesValueConverter paramtypeconverter = new SensorDatabaseParamTypesValueConverter();

    public SchemaObject Schema => _schema;

    public SensorDatabaseInputTypes InputType
    {
      get { return _inputtype; }
      // This setter does not raise InputType itself; UpdateInputType ends with
      // RaiseAllPropertiesChanged, which covers it.
      set { if (_inputtype != value) { _inputtype = value; UpdateInputType(); } }
    }

    public SensorDatabaseParamTypes ParamType
    {
      get { return _paramtype; }
      set
      {
        if (_paramtype != value)
        {
          _paramtype = value;
          // SelectedParamType and SensorInfoList are both computed from _paramtype, so the bound
          // views must be told to re-read them.
          RaisePropertyChanged(() => ParamType);
          RaisePropertyChanged(() => SelectedParamType);
          RaisePropertyChanged(() => SensorInfoList);
        }
      }
    }

    public MeasurementTableParameterSensorTypes SensorType
    {
      get { return _sensortype; }
      set { if (_sensortype != value) { _sensortype = value; RaisePropertyChanged(() => SensorType); } }
    }

    public SensorDatabaseCalculationTypes CalculationType
    {
      get { return _calculationtype; }
      set { if (_calculationtype != value) { _calculationtype = value; RaisePropertyChanged(() => CalculationType); } }
    }

    public ushort SensorID
    {
      get { return _sensorid; }
      set
      {
        if (_sensorid != value)
        {
          _sensorid = value;
          // Resets the measurement to 1 through the field rather than the MeasurementID property.
          // This avoids a second UpdateSensor call, so the single call below reads the first
          // measurement of the new sensor.
          _measurementid = 1;
          UpdateSensor();
          RaisePropertyChanged(() => SensorID);
          RaisePropertyChanged(() => SelectedSensorInfo);
          RaisePropertyChanged(() => MeasurementList);
          RaisePropertyChanged(() => SelectedMeasurement);
        }
      }
    }

    public SensorDatabaseObject Sensor
    {
      get { return _sensor; }
      set { if (_sensor != value) { _sensor = value; RaisePropertyChanged(() => Sensor); } }
    }

    public ushort MeasurementID
    {
      get { return _measurementid; }
      set
      {
        if (_measurementid != value)
        {
          _measurementid = value;
          UpdateSensor();
          RaisePropertyChanged(() => MeasurementID);
          RaisePropertyChanged(() => SelectedMeasurement);
        }
      }
    }

    public bool HasSubsensors { get; set; }

    public MeasurementTableParameterFunctions Function
    {
      get { return _function; }
      set { if (_function != value) { _function = value; RaisePropertyChanged(() => Function); } }
    }

    public string Label
    {
      get { return _label; }
      set { if (_label != value) { _label = value; RaisePropertyChanged(() => Label); } }
    }

    public string Unit
    {
      get { return _unit; }
      set { if (_unit != value) { _unit = value; RaisePropertyChanged(() => Unit); } }
    }

    public MeasurementTableParameterDecimalPlaces DecimalPlaces
    {
      get { return _decimalplaces; }
      set { if (_decimalplaces != value) { _decimalplaces = value; RaisePropertyChanged(() => DecimalPlaces); } }
    }

    public double Scale
    {
      get { return _scale; }
      set
      {
        // A NaN input is dropped, and the previous scale is kept.
        if (Double.IsNaN(value)) return;
        // Formatting the value to a string and parsing it back gives the value the converter's
        // string form represents. The change check and the stored value then match what that form
        // shows.
        var value1 = (string) floatconverter.Convert(value, null, null, null);
        value = (double) floatconverter.ConvertBack(value1, null, null, null);
        if (_scale != value)
        {
          // The value is clamped to the range -999999.9 to 9999999.9. For example, 12345678 is
          // stored as 9999999.9. The clamp runs after the change check.
          if (value < -999999.9) value = -999999.9;
          else if (value > 9999999.9) value = 9999999.9;
          _scale = value;
          RaisePropertyChanged(() => Scale);
        }
      }
    }

    public double Offset
    {
      get { return _offset; }
      set
      {
        // The same NaN rejection, round-trip and clamping as Scale.
        if (Double.IsNaN(value)) return;
        var value1 = (string) floatconverter.Convert(value, null, null, null);
        value = (double) floatconverter.ConvertBack(value1, null, null, null);
        if (_offset != value)
        {
          if (value < -999999.9) value = -999999.9;
          else if (value > 9999999.9) value = 9999999.9;
          _offset = value;
          RaisePropertyChanged(() => Offset);
        }
      }
    }
    
    public string AddOns
    {
      get { return _addons; }
      set { if (_addons != value) { _addons = value; RaisePropertyChanged(() => AddOns); } }
    }

    public Dictionary<SensorDatabaseParamTypes, string> ParamTypesList
    {
      get
      {
        // OrderBy on a bool puts false before true, so Other sorts last. The rest are ordered by
        // display text, which puts the None entry with its empty text first. A new dictionary is
        // built on every read.
        return _paramtypeslist.OrderBy(x => x.Key == SensorDatabaseParamTypes.Other).ThenBy(x => x.Value).ToDictionary(x => x.Key, x => x.Value);
      }
    }

    public KeyValuePair<SensorDatabaseParamTypes, string> SelectedParamType
    {
      get
      {
        // This is a linear search over the sorted copy. If ParamType has no entry, a None pair
        // with empty text is returned instead of throwing.
        foreach (var paramtype in ParamTypesList)
          if (paramtype.Key == _paramtype)
            return paramtype;
        return new KeyValuePair<SensorDatabaseParamTypes, string>(SensorDatabaseParamTypes.None, ""); ;
      }
      // Goes through ParamType so that its change notifications fire.
      set { ParamType = value.Key; }
    }

    public Dictionary<ushort, string> SensorInfoList
    {
      // Filters by the current ParamType and then orders by name, so the SENSOR_NONE entry with
      // its empty name comes first. The result is rebuilt on every read.
      get { return GetFilteredSensorInfoList(_basesensorinfolist).OrderBy(x => x.Value).ToDictionary(x => x.Key, x => x.Value); }
    }

    public KeyValuePair<ushort, string> SelectedSensorInfo
    {
      get
      {
        foreach (var sensorinfo in SensorInfoList)
          if (sensorinfo.Key == _sensorid)
            return sensorinfo;
        // Used when the current SensorID was filtered out or never listed, so the selection shows
        // the blank entry.
        return new KeyValuePair<ushort, string>(SensorDatabaseConstants.SENSOR_NONE, "");
      }
      set { SensorID = value.Key; }
    }

    public MvxObservableCollection<SensorDatabaseInputMeasurement> MeasurementList => _measurementlist;

    public SensorDatabaseInputMeasurement SelectedMeasurement
    {
      get
      {
        foreach (var measurement in MeasurementList)
          if (measurement.ID == _measurementid)
            return measurement;
        // Returns a fresh placeholder instead of null when no measurement matches _measurementid.
        return new SensorDatabaseInputMeasurement();
      }
      // A null selection is ignored, and the current measurement stays.
      set { if (value != null) MeasurementID = value.ID; }
    }

    public SensorDatabaseBaseInputObject(SchemaObject schema)
    {
      _schema = schema;
    }

    /// <summary>
    /// Clears all three lists and seeds each with a placeholder: SENSOR_NONE with empty text, an
    /// empty measurement, and None with empty text. _sensorid and _measurementid are left as they
    /// are.
    /// </summary>
    internal virtual void UpdateInputType()
    {
      _basesensorinfolist.Clear();
      _basesensorinfolist.Add(SensorDatabaseConstants.SENSOR_NONE, "");
      _measurementlist.Clear();
      _measurementlist.Add(new SensorDatabaseInputMeasurement());

      _paramtypeslist.Clear();
      _paramtypeslist.Add(SensorDatabaseParamTypes.None, "");
      
      RaiseAllPropertiesChanged();
    }

    public virtual void UpdateSensor()
    {
      // Checks the cache, asks for a load when the sensor is missing, then checks again, because
      // the load may still not add the sensor. With no sensor, Sensor becomes null and the other
      // settings keep their previous values.
      if (!SensorDatabaseListObject.Instance.SensorObjects.ContainsKey(_sensorid))
        SensorDatabaseListObject.Instance.LoadSensor(_sensorid);
      if (SensorDatabaseListObject.Instance.SensorObjects.ContainsKey(_sensorid))
        Sensor = SensorDatabaseListObject.Instance.SensorObjects[_sensorid];
      else
      {
        Sensor = null;
        _measurementlist.Clear();
        _measurementlist.Add(new SensorDatabaseInputMeasurement());
      }
      if (Sensor != null)
      {
        // Every value is read for the current _sensortype and the schema's device type, so Schema
        // must not be null here. Each assignment goes through its property setter. That means
        // Scale and Offset are round-tripped and clamped, and each changed value raises its own
        // notification.
        CalculationType = Sensor.CalculationType(_sensortype, Schema.DeviceTypeID);
        Function = Sensor.MeasurementFunction(_sensortype, Schema.DeviceTypeID, MeasurementID);
        Label = Sensor.MeasurementLabel(_sensortype, Schema.DeviceTypeID, MeasurementID);
        Unit = Sensor.MeasurementUnit(_sensortype, Schema.DeviceTypeID, MeasurementID);
        DecimalPlaces = Sensor.MeasurementDecimalPlaces(_sensortype, Schema.DeviceTypeID, MeasurementID);
        Scale = Sensor.MeasurementScale(_sensortype, Schema.DeviceTypeID, MeasurementID);
        Offset = Sensor.MeasurementOffset(_sensortype, Schema.DeviceTypeID, MeasurementID);
        AddOns = Sensor.MeasurementAddOns(_sensortype, Schema.DeviceTypeID, MeasurementID);
        // The measurement list is reset to its single placeholder even when a sensor is found. Its
        // real entries come only from UpdateMeasurements.
        _measurementlist.Clear();
        _measurementlist.Add(new SensorDatabaseInputMeasurement());
      }
      RaiseAllPropertiesChanged();
    }

    /// <summary>
    /// An empty dictionary leaves MeasurementList as it is. Otherwise the list is cleared and
    /// rebuilt in the dictionary's enumeration order.
    /// </summary>
    internal void UpdateMeasurements(Dictionary<ushort, SensorDatabaseParamMeasurement> _measurements)
    {
      if (_measurements.Count > 0)
      {
        MeasurementList.Clear();
        var twicenames = false;
        // For SBP and SDI12 input the measurement name is always used as the label. For other
        // inputs the name is used only when two measurements share a ParamType, because then the
        // param text cannot tell them apart.
        switch (InputType)
        {
          case SensorDatabaseInputTypes.SBP:
          case SensorDatabaseInputTypes.SDI12:
            twicenames = true;
            break;
        }
        if (!twicenames)
        {
          var tempparamtypes = new List<SensorDatabaseParamTypes>();
          // For example, two measurements that both have ParamType Temperature set twicenames, so
          // both are labelled by Name.
          foreach (var measurement in _measurements)
          {
            if (tempparamtypes.Contains(measurement.Value.ParamType))
              twicenames = true;
            tempparamtypes.Add(measurement.Value.ParamType);
          }
        }
        foreach (var measurement in _measurements)
        {
          // Measurements with ParamType None always use their name and get no ParamType. The
          // others are labelled by name when twicenames is set and by Param otherwise.
          if (measurement.Value.ParamType == SensorDatabaseParamTypes.None)
            MeasurementList.Add(new SensorDatabaseInputMeasurement
            {
              ID = measurement.Key,
              Label = measurement.Value.Name,
              Unit = measurement.Value.Unit,
              SensorType = measurement.Value.SensorType,
              Active = true,
              Subsensor = HasSubsensors,
              SensorMeasurement = measurement.Value.SensorMeasurementNumber
            });
          else if (twicenames)
            MeasurementList.Add(new SensorDatabaseInputMeasurement
            {
              ID = measurement.Key,
              Label = measurement.Value.Name,
              Unit = measurement.Value.Unit,
              ParamType = measurement.Value.ParamType,
              SensorType = measurement.Value.SensorType,
              Active = true,
              Subsensor = HasSubsensors,
              SensorMeasurement = measurement.Value.SensorMeasurementNumber
            });
          else
            MeasurementList.Add(new SensorDatabaseInputMeasurement
            {
              ID = measurement.Key,
              Label = measurement.Value.Param,
              Unit = measurement.Value.Unit,
              ParamType = measurement.Value.ParamType,
              SensorType = measurement.Value.SensorType,
              Active = true,
              Subsensor = HasSubsensors,
              SensorMeasurement = measurement.Value.SensorMeasurementNumber
            });
        }
      }
    }

    /// <summary>
    /// Adds entries without clearing the list first, so repeated calls build up a union. Duplicates
    /// are skipped. The intensity types are listed under their base type: PrecipitationIntensity
    /// adds Precipitation, and HailIntensity adds Hail.
    /// </summary>
    internal void UpdateParamTypes(List<SensorDatabaseParamTypes> paramtypes)
    {
      foreach (var paramtype in paramtypes)
        switch (paramtype)
        {
          case SensorDatabaseParamTypes.PrecipitationIntensity:
            if (!_paramtypeslist.ContainsKey(SensorDatabaseParamTypes.Precipitation)) _paramtypeslist.Add(SensorDatabaseParamTypes.Precipitation, (string) paramtypeconverter.Convert(SensorDatabaseParamTypes.Precipitation, null, null, null));
            break;
          case SensorDatabaseParamTypes.HailIntensity:
            if (!_paramtypeslist.ContainsKey(SensorDatabaseParamTypes.Hail)) _paramtypeslist.Add(SensorDatabaseParamTypes.Hail, (string) paramtypeconverter.Convert(SensorDatabaseParamTypes.Hail, null, null, null));
            break;
          default:
            if (!_paramtypeslist.ContainsKey(paramtype)) _paramtypeslist.Add(paramtype, (string) paramtypeconverter.Convert(paramtype, null, null, null));
            break;
        }
      // An empty input list adds Other. This matches the filter's Other case, which keeps the
      // sensors that have no param types.
      if (paramtypes.Count < 1)
      {
        var paramtype = SensorDatabaseParamTypes.Other;
        if (!_paramtypeslist.ContainsKey(paramtype)) _paramtypeslist.Add(paramtype, (string) paramtypeconverter.Convert(paramtype, null, null, null));
      }
    }

    /// <summary>
    /// With ParamType None the list is returned unfiltered. Otherwise a new dictionary keeps the
    /// SENSOR_NONE entry plus each sensor that matches the selected type.
    /// </summary>
    internal virtual Dictionary<ushort, string> GetFilteredSensorInfoList(Dictionary<ushort, string> sensorinfolist)
    {
      if (ParamType == SensorDatabaseParamTypes.None)
        return sensorinfolist;

      var newsensorinfolist = new Dictionary<ushort, string>();
      foreach (var sensorinfo in sensorinfolist)
        if (sensorinfo.Key == SensorDatabaseConstants.SENSOR_NONE)
          newsensorinfolist.Add(sensorinfo.Key, sensorinfo.Value);
        else
          switch (ParamType)
          {
            case SensorDatabaseParamTypes.Other:
              if (SensorDatabaseListObject.Instance.SensorInfoObjects[sensorinfo.Key].ParamTypes.Count < 1)
                newsensorinfolist.Add(sensorinfo.Key, sensorinfo.Value);
              break;
            // For both Precipitation and PrecipitationIntensity, a sensor is kept when it lists
            // the selected type or PrecipitationIntensity. For example, choosing Precipitation
            // keeps a sensor that lists only PrecipitationIntensity, matching the folding done in
            // UpdateParamTypes.
            case SensorDatabaseParamTypes.Precipitation:
            case SensorDatabaseParamTypes.PrecipitationIntensity:
              if (SensorDatabaseListObject.Instance.SensorInfoObjects[sensorinfo.Key].ParamTypes.Contains(ParamType))
                newsensorinfolist.Add(sensorinfo.Key, sensorinfo.Value);
              else if (SensorDatabaseListObject.Instance.SensorInfoObjects[sensorinfo.Key].ParamTypes.Contains(SensorDatabaseParamTypes.PrecipitationIntensity))
                newsensorinfolist.Add(sensorinfo.Key, sensorinfo.Value);
              break;
            // Hail works the same way as precipitation: a sensor is kept when it lists the
            // selected type or HailIntensity.
            case SensorDatabaseParamTypes.Hail:
            case SensorDatabaseParamTypes.HailIntensity:
              if (SensorDatabaseListObject.Instance.SensorInfoObjects[sensorinfo.Key].ParamTypes.Contains(ParamType))
                newsensorinfolist.Add(sensorinfo.Key, sensorinfo.Value);
              else if (SensorDatabaseListObject.Instance.SensorInfoObjects[sensorinfo.Key].ParamTypes.Contains(SensorDatabaseParamTypes.HailIntensity))
                newsensorinfolist.Add(sensorinfo.Key, sensorinfo.Value);
              break;
            default:
              // Any other type keeps a sensor only when that exact type is in its ParamTypes.
              if (SensorDatabaseListObject.Instance.SensorInfoObjects[sensorinfo.Key].ParamTypes.Contains(ParamType))
                newsensorinfolist.Add(sensorinfo.Key, sensorinfo.Value);
              break;
          }
      return newsensorinfolist;
    }
  }
}

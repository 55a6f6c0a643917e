/*
 * Keeps the linear calibration of one sensor input, where the output is the input times scale plus
 * offset. Views can edit it through bindable properties, and it stays consistent with its
 * calibration points, range, shunt and output unit. The constructor reads scale, offset and shunt
 * from the input, looks up the sensor and picks unit labels by calculation type. It creates three
 * calibration points for some types, with fixed default inputs and scale when no sensor is found,
 * and only then turns recalculation on. After that, each numeric setter rounds its value through
 * the float converter, stores it and calls one Update method. Scale and offset push forward into
 * point outputs and Range, while point edits, shunt, range and unit changes feed back into scale
 * and offset. Every Update method clears the shared _update flag while it runs, so the setter
 * writes it makes only store values and cannot start another round.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Input;
using Commander.Core.Schema.Models;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Converters;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;

namespace Commander.Core.Schema.Helper.SensorDatabase.Calculation
{
    // Bsp.
    // 4 bis 20 mA für 0 bis 100 bar
    // Input: 4, 20 mA
    // Output: 0, 100 bar
    // Scale: 6,25
    // Offset: -25

    public class SensorDatabaseCalculationObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Device type id from the input's schema, passed along with the measurement id when asking
        /// the sensor for its unit list.
        /// </summary>
        private readonly byte _devicetype = byte.MaxValue;
        internal readonly LanguageMng LngMng = LanguageMng.Instance;
        /// <summary>
        /// Taken from the input and fixed after construction; it also goes into the unit list
        /// lookup.
        /// </summary>
        private readonly ushort _measurementid = ushort.MaxValue;
        private SensorDatabaseObject _sensor;
        /// <summary>
        /// Key into _subsensors; with the MaxValue default, SelectedSubsensor falls back to the
        /// first entry unless an entry uses that key.
        /// </summary>
        private ushort _subsensor = ushort.MaxValue;
        // Sensor Calculation
        private readonly SensorDatabaseCalculationTypes _calculationtype;
        /// <summary>
        /// Turns the raw reading into the quantity multiplied by the shunt; it is set for
        /// VoltageShunt, and for VoltageConstantShunt only when a sensor is found, and stays NaN
        /// otherwise.
        /// </summary>
        private readonly double _scaleinputmeasurement = double.NaN;
        /// <summary>
        /// Stays empty when a sensor is found; only the sensorless defaults fill it.
        /// </summary>
        private readonly string _unitinputmeasurement = "";
        private readonly string _unitoutputmeasurement = "";
        /// <summary>
        /// Physical output unit; "*" until the input or a setter gives one, the same neutral unit
        /// SelectedUnit falls back to.
        /// </summary>
        private string _unitoutputphysical = "*";
        /// <summary>
        /// Follows _unitoutputphysical only while the unit list has entries; otherwise it keeps its
        /// earlier value.
        /// </summary>
        private UnitTypes _unittype;
        /// <summary>
        /// Empty unless the constructor finds a sensor and replaces it with that sensor's unit
        /// list.
        /// </summary>
        private readonly UnitList _unitlist = new UnitList();
        private double _scale = 1.0;
        private double _offset;
        /// <summary>
        /// Used only by VoltageConstantShunt to recompute scale on shunt edits; it is fixed at load
        /// and after a unit change.
        /// </summary>
        private double _sensorconstant = double.NaN;
        /// <summary>
        /// Output span from the first to the last point; NaN until CalcRange runs for a type it
        /// handles.
        /// </summary>
        private double _range = double.NaN;
        /// <summary>
        /// Used as the shunt resistance; it keeps the default of 100 when the input is not an
        /// analog input object.
        /// </summary>
        private double _shunt = 100.0;
        /// <summary>
        /// Gate for all recalculation: it is false during construction and while any Update method
        /// runs, so nested setter writes only store values.
        /// </summary>
        private bool _update;

        public SensorDatabaseCalculationTypes CalculationType => _calculationtype;

        public SensorDatabaseObject Sensor
        {
            get => _sensor;
            set
            {
                // Only stores and announces the sensor; units and calculation are not reloaded.
                if (_sensor != value)
                {
                    _sensor = value;
                    RaisePropertyChanged(() => Sensor);
                }
            }
        }

        public ushort MeasurementID => _measurementid;

        public ushort Subsensor
        {
            get => _subsensor;
            set
            {
                if (_subsensor != value)
                {
                    _subsensor = value;
                    // Copies the subsensor's scale and offset through their setters before raising
                    // SelectedSubsensor; no change is raised for Subsensor itself.
                    UpdateSubsensor();
                    RaisePropertyChanged(() => SelectedSubsensor);
                }
            }
        }

        public string UnitInputMeasurement => _unitinputmeasurement;

        public string UnitOutputMeasurement => _unitoutputmeasurement;

        public string UnitOutputPhysical
        {
            get => _unitoutputphysical;
            set
            {
                if (_unitoutputphysical != value)
                {
                    _unitoutputphysical = value;
                    // With an empty unit list only the string changes, and _unittype and
                    // SelectedUnit stay as they were.
                    if (_unitlist.UnitDictionary.Count > 0)
                    {
                        _unittype = _unitlist.TypeFromUnit(value);
                        RaisePropertyChanged(() => SelectedUnit);
                    }

                    RaisePropertyChanged(() => UnitOutputPhysical);
                }
            }
        }

        public string Unit
        {
            get
            {
                // Null when no sensor was found, even though an empty unit list exists.
                if (Sensor != null && _unitlist != null)
                {
                    return _unitlist.UnitOfType(_unittype);
                }

                return null;
            }
        }

        public UnitList UnitList => _unitlist;

        public KeyValuePair<UnitTypes, UnitObject> SelectedUnit
        {
            get
            {
                foreach (var item in _unitlist.UnitDictionary)
                {
                    if (item.Key == _unittype)
                    {
                        return item;
                    }
                }

                // Fallback when the unit type is not in the list: a neutral unit "*" with factor 1
                // and offset 0.
                return new KeyValuePair<UnitTypes, UnitObject>(0, new UnitObject("*", 1.0, 0));
            }
            set
            {
                // The old unit type has to be read before UnitOutputPhysical changes _unittype, or
                // the conversion would run from the new unit to itself.
                var unitfrom = _unittype;
                UnitOutputPhysical = value.Value.Unit;
                UpdateUnit(unitfrom, _unittype);
            }
        }

        public double Scale
        {
            get => _scale;
            set
            {
                // NaN keeps the stored scale and only re-raises the change, so bound views read
                // the old value again.
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Scale);
                    return;
                }

                // Round-tripping through the display converter makes the stored value equal what
                // the UI shows, so a re-entered identical value is seen as no change.
                string str = (string) floatconverter.Convert(value, null, null, null);
                value = (double) floatconverter.ConvertBack(str, null, null, null);
                // A value that rounds to the current scale stops here; the clamp below applies
                // only to changed values.
                if (_scale != value)
                {
                    // Scale is clamped to the range -999999.9 to 9999999.9.
                    if (value < -999999.9)
                    {
                        value = -999999.9;
                    }
                    else if (value > 9999999.9)
                    {
                        value = 9999999.9;
                    }

                    _scale = value;
                    // Refreshes point outputs and Range for the types UpdateMultOffset lists,
                    // unless a recalculation is already running.
                    UpdateMultOffset();
                    RaisePropertyChanged(() => Scale);
                }
            }
        }

        public double Offset
        {
            get => _offset;
            set
            {
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Offset);
                    return;
                }

                string str = (string) floatconverter.Convert(value, null, null, null);
                value = (double) floatconverter.ConvertBack(str, null, null, null);
                if (_offset != value)
                {
                    // Same limits as Scale.
                    if (value < -999999.9)
                    {
                        value = -999999.9;
                    }
                    else if (value > 9999999.9)
                    {
                        value = 9999999.9;
                    }

                    _offset = value;
                    UpdateMultOffset();
                    RaisePropertyChanged(() => Offset);
                }
            }
        }

        public double Range
        {
            get => _range;
            set
            {
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Range);
                    return;
                }

                string str = (string) floatconverter.Convert(value, null, null, null);
                value = (double) floatconverter.ConvertBack(str, null, null, null);
                // Range is not clamped; UpdateRange moves the third point's output and refits
                // scale and offset from it.
                if (_range != value)
                {
                    _range = value;
                    UpdateRange();
                    RaisePropertyChanged(() => Range);
                }
            }
        }

        public double Shunt
        {
            get => _shunt;
            set
            {
                if (double.IsNaN(value))
                {
                    RaisePropertyChanged(() => Shunt);
                    return;
                }

                string str = (string) floatconverter.Convert(value, null, null, null);
                value = (double) floatconverter.ConvertBack(str, null, null, null);
                if (_shunt != value)
                {
                    // Zero or negative shunt values are refused and the old value is re-announced,
                    // so the later check for values below zero cannot be reached.
                    if (value <= 0.0)
                    {
                        RaisePropertyChanged(() => Shunt);
                        return;
                    }

                    if (value < 0.0)
                    {
                        value = 0.0;
                    }
                    else if (value > 99999999.0)
                    {
                        value = 99999999.0;
                    }

                    _shunt = value;
                    // Keeps the point outputs at the new shunt. For VoltageShunt with points 4 mA
                    // to 0 and 20 mA to 100 at 200 ohm: inputdelta is 16 × 0.001 × 200 = 3.2,
                    // scale becomes 31.25 and offset 0 − 31.25 × 0.8 = −25.
                    UpdateShunt();
                    RaisePropertyChanged(() => Shunt);
                }
            }
        }

        /// <summary>
        /// Returns the internal collection itself, so changes made through it are seen by the
        /// calculations.
        /// </summary>
        public ObservableCollection<SensorDatabaseCalculationPoint> Points => _points;

        public Dictionary<ushort, SensorDatabaseSubsensorObject> Subsensors => _subsensors;

        public KeyValuePair<ushort, SensorDatabaseSubsensorObject> SelectedSubsensor
        {
            get
            {
                foreach (var item in Subsensors)
                {
                    if (item.Key == _subsensor)
                    {
                        return item;
                    }
                }

                // Throws when there are no subsensors, since First needs at least one entry.
                return _subsensors.First();
            }
            // Goes through Subsensor so that the subsensor's scale and offset are applied.
            set => Subsensor = value.Key;
        }

        private readonly ObservableCollection<SensorDatabaseCalculationPoint> _points =
            new ObservableCollection<SensorDatabaseCalculationPoint>();

        private readonly Dictionary<ushort, SensorDatabaseSubsensorObject> _subsensors =
            new Dictionary<ushort, SensorDatabaseSubsensorObject>();

        readonly FloatValueConverter floatconverter = new FloatValueConverter();

        public SensorDatabaseCalculationObject(SensorDatabaseBaseInputObject input)
        {
            _devicetype = input.Schema.DeviceTypeID;
            _update = false;
            // Null when the list has no sensor for the id; the sensor branch below is then skipped
            // in favour of fixed defaults.
            _sensor = SensorDatabaseListObject.Instance.GetSensor(input.SensorID);
            if (_sensor != null)
            {
                // Writes the input's measurement id onto the sensor object the list returned.
                _sensor.MeasurementID = input.MeasurementID;
            }

            _calculationtype = input.CalculationType;
            // 1. Analog-/Digital Input
            _measurementid = input.MeasurementID;
            // Kept when a sensor is found; for the sensorless VoltageShunt, Voltage and Current
            // defaults below, these are overwritten.
            _scale = input.Scale;
            _offset = input.Offset;

            // 2. Analog Input Shunt
            if (input is SensorDatabaseInputAnalogObject inputAnalog)
            {
                _shunt = inputAnalog.Shunt;
            }

            // 3. Calculation
            if (_sensor != null)
            {
                // Unit list for analog inputs of this device type and measurement.
                _unitlist =
                    Sensor.MeasurementUnitList(MeasurementTableParameterSensorTypes.AIN, _devicetype, _measurementid);
                var unittype = _unitlist.TypeFromUnit(input.Unit);
                // A result of 0 counts as no match; a non-empty unknown unit is still shown, while
                // _unittype stays at its default.
                if (unittype != 0)
                {
                    _unittype = unittype;
                    _unitoutputphysical = input.Unit;
                }
                else if (string.IsNullOrEmpty(input.Unit) == false)
                {
                    _unitoutputphysical = input.Unit;
                }

                // Picks the label of the measured quantity from the calculation type, and for
                // Simple from the sensor kind; other combinations leave it empty.
                switch (_calculationtype)
                {
                    case SensorDatabaseCalculationTypes.VoltageShunt:
                    case SensorDatabaseCalculationTypes.VoltageConstantShunt:
                    case SensorDatabaseCalculationTypes.VoltageConstant:
                    case SensorDatabaseCalculationTypes.VoltageMult:
                    case SensorDatabaseCalculationTypes.VoltageMultOffset:
                        _unitoutputmeasurement = LngMng.GetString("UnitVoltage_V");
                        break;
                    case SensorDatabaseCalculationTypes.Simple:
                        var type = SensorDatabaseHelper.GetSensorFromID(_sensor.ID);
                        if (type == SensorDatabaseSensors.Temperature100 ||
                            type == SensorDatabaseSensors.T_Pt1000)
                        {
                            _unitoutputmeasurement = LngMng.GetString("UnitTemperature_C");
                            break;
                        }
                        else if (type == SensorDatabaseSensors.TemperatureThermocouple_J ||
                                 type == SensorDatabaseSensors.TemperatureThermocouple_K ||
                                 type == SensorDatabaseSensors.TemperatureThermocouple_T ||
                                 type == SensorDatabaseSensors.TemperatureThermocouple_N)
                        {
                            _unitoutputmeasurement = LngMng.GetString("UnitVoltage_V");
                            break;
                        }
                        else if (_sensor.ID == 20)
                        {
                            _unitoutputmeasurement = LngMng.GetString("UnitVoltage_V");
                        }
                        else if (_sensor.ID == 23)
                        {
                            _unitoutputmeasurement = LngMng.GetString("UnitResistance_ohm");
                        }

                        break;
                }

                // Voltage Constant Shunt 
                if (_calculationtype == SensorDatabaseCalculationTypes.VoltageConstantShunt)
                {
                    if (_sensor.ID == 3)
                    {
                        // Sensor ID 3 takes a further factor of 0.001 on its input measurement
                        // compared with the other sensors.
                        _scaleinputmeasurement = 0.001 * 0.001;
                    }
                    else
                    {
                        _scaleinputmeasurement = 0.001;
                    }

                    // The sensor constant is derived from the loaded scale so that a later shunt
                    // change can recompute Scale and keep scale times shunt fixed, e.g. 1 / (62.5
                    // * 0.001 * 100) = 0.16.
                    _sensorconstant = 1.0 / (_scale * _scaleinputmeasurement * _shunt);
                }
                else if (_calculationtype == SensorDatabaseCalculationTypes.VoltageShunt)
                {
                    // VoltageShunt gets the input scaling but no sensor constant, because its
                    // scale is refitted from the points instead.
                    _scaleinputmeasurement = 0.001;
                }

                // Werte der Punkte berechnen
                switch (_calculationtype)
                {
                    // Only these three types get points when a sensor is found; the others,
                    // Current included, keep an empty collection.
                    case SensorDatabaseCalculationTypes.VoltageShunt:
                    case SensorDatabaseCalculationTypes.Voltage:
                    case SensorDatabaseCalculationTypes.Resistance:
                        _points.Clear();
                        // Inputs stay as the point object creates them; only the sensorless branch
                        // sets default inputs.
                        for (var j = 0; j < 3; j++)
                        {
                            var item = new SensorDatabaseCalculationPoint();
                            // Each point reports edits through PointValueChanging, which refits
                            // scale and offset only once _update is true.
                            item.OnValueChanging += new SensorDatabaseCalculationPoint.ChangingEvent(PointValueChanging);
                            // Index is the point's position in _points, 0 to 2.
                            item.Index = _points.Count;
                            _points.Add(item);
                        }

                        break;
                }
            }
            else
            {
                // Types not listed here get no points and keep the scale and offset from the
                // input.
                switch (_calculationtype)
                {
                    case SensorDatabaseCalculationTypes.VoltageShunt:
                        _unitinputmeasurement = LngMng.GetString("UnitCurrent_mA");
                        _unitoutputmeasurement = LngMng.GetString("UnitVoltage_V");
                        _scaleinputmeasurement = 0.001;
                        // With 0.001 input scaling and a 100 ohm shunt, 4 mA gives 0.4 V and 20 mA
                        // gives 2 V; scale 62.5 and offset -25 map these to 0 and 100.
                        _scale = 62.5;
                        _offset = -25.0;
                        _sensorconstant = 1.0 / (_scale * _scaleinputmeasurement * _shunt);
                        _points.Clear();
                        for (var i = 0; i < 3; i++)
                        {
                            var item = new SensorDatabaseCalculationPoint();
                            item.OnValueChanging += new SensorDatabaseCalculationPoint.ChangingEvent(PointValueChanging);
                            item.Index = _points.Count;
                            _points.Add(item);
                        }

                        // PointValueChanging acts only through UpdatePoints, which does nothing
                        // while _update is false, so these default inputs cannot refit scale and
                        // offset during construction.
                        Points[0].Input = 4.0;
                        Points[1].Input = 10.0;
                        Points[2].Input = 20.0;
                        break;
                    case SensorDatabaseCalculationTypes.Voltage:
                        _unitinputmeasurement = LngMng.GetString("UnitVoltage_V");
                        _unitoutputmeasurement = LngMng.GetString("UnitVoltage_V");
                        _scale = 1.0;
                        _offset = 0.0;
                        _points.Clear();
                        for (var k = 0; k < 3; k++)
                        {
                            var item = new SensorDatabaseCalculationPoint();
                            item.OnValueChanging += new SensorDatabaseCalculationPoint.ChangingEvent(PointValueChanging);
                            item.Index = _points.Count;
                            _points.Add(item);
                        }

                        // The identity line makes the outputs equal the inputs, 0, 1 and 2.5, so
                        // Range becomes 2.5 once UpdateMultOffset runs.
                        Points[0].Input = 0.0;
                        Points[1].Input = 1.0;
                        Points[2].Input = 2.5;
                        break;
                    case SensorDatabaseCalculationTypes.Current:
                        _unitinputmeasurement = LngMng.GetString("UnitCurrent_mA");
                        _unitoutputmeasurement = LngMng.GetString("UnitCurrent_mA");
                        // Matches the 4 to 20 mA for 0 to 100 example above: 4 * 6.25 - 25 = 0 and
                        // 20 * 6.25 - 25 = 100.
                        _scale = 6.25;
                        _offset = -25.0;
                        _points.Clear();
                        for (var l = 0; l < 3; l++)
                        {
                            var item = new SensorDatabaseCalculationPoint();
                            item.OnValueChanging += new SensorDatabaseCalculationPoint.ChangingEvent(PointValueChanging);
                            item.Index = _points.Count;
                            _points.Add(item);
                        }

                        // The outputs come out as 0, 37.5 and 100, but CalcRange does not handle
                        // Current, so Range stays NaN.
                        Points[0].Input = 4.0;
                        Points[1].Input = 10.0;
                        Points[2].Input = 20.0;
                        break;
                }
            }

            // Recalculation stays off until here so that the property writes above do not trigger
            // each other with half-initialised fields.
            _update = true;
            // Fills point outputs and Range from the loaded scale and offset once everything else
            // is set.
            UpdateMultOffset();
        }

        /// <summary>
        /// The _update flag is cleared while recalculating so that Scale, Offset, Range and point
        /// setters called from here do not re-enter the other update methods and loop.
        /// </summary>
        private void UpdateMultOffset()
        {
            if (_update)
            {
                _update = false;
                // Only these types derive point outputs from scale and offset. Resistance and the
                // constant types are not listed, so a scale or offset edit leaves their point
                // outputs unchanged.
                switch (_calculationtype)
                {
                    case SensorDatabaseCalculationTypes.VoltageShunt:
                    case SensorDatabaseCalculationTypes.Voltage:
                    case SensorDatabaseCalculationTypes.VoltageMult:
                    case SensorDatabaseCalculationTypes.VoltageMultOffset:
                    case SensorDatabaseCalculationTypes.Current:
                        CalcValues();
                        break;
                }

                _update = true;
            }
        }

        /// <summary>
        /// Called from the Range setter; the refit runs with _update cleared.
        /// </summary>
        private void UpdateRange()
        {
            if (_update)
            {
                _update = false;
                switch (_calculationtype)
                {
                    case SensorDatabaseCalculationTypes.VoltageShunt:
                    case SensorDatabaseCalculationTypes.Voltage:
                    case SensorDatabaseCalculationTypes.VoltageMult:
                    case SensorDatabaseCalculationTypes.VoltageMultOffset:
                        // Normalized
                        if (_points.Count == 3)
                        {
                            // Range moves only the third point; the first point stays fixed and
                            // scale and offset are refitted through points 0 and 2, leaving point
                            // 1 unused.
                            _points[2].Output = _points[0].Output + _range;
                            // With _update false, the refit's Scale and Offset writes do not
                            // refresh point outputs, so point 1 keeps its old output.
                            CalcScaleOffset(_points[0], _points[2]);
                        }

                        break;
                }

                _update = true;
            }
        }

        /// <summary>
        /// Called for every point edit; the refit's own Scale, Offset and Range writes skip their
        /// recalculation because _update is cleared.
        /// </summary>
        private void UpdatePoints()
        {
            if (_update)
            {
                _update = false;
                CalcScaleOffset();
                _update = true;
            }
        }

        private void UpdateShunt()
        {
            if (_update)
            {
                _update = false;
                // VoltageShunt refits from points 0 and 2 so their outputs survive the new shunt,
                // while VoltageConstantShunt rescales from the sensor constant; other types ignore
                // shunt changes.
                switch (_calculationtype)
                {
                    case SensorDatabaseCalculationTypes.VoltageShunt:
                        CalcScaleOffset();
                        break;
                    case SensorDatabaseCalculationTypes.VoltageConstantShunt:
                        CalcScaleOffset();
                        break;
                }

                _update = true;
            }
        }

        /// <summary>
        /// Converts scale and offset from one output unit to another by undoing the old unit's
        /// factor and offset and applying the new one's; both units must be in the unit list or
        /// nothing changes.
        /// </summary>
        private void UpdateUnit(UnitTypes unitfrom, UnitTypes unitto)
        {
            if (_update)
            {
                _update = false;
                switch (_calculationtype)
                {
                    // VoltageShunt and the multiplier types are not listed, so a unit change
                    // leaves their scale and offset as they are.
                    case SensorDatabaseCalculationTypes.Voltage:
                    case SensorDatabaseCalculationTypes.VoltageConstantShunt:
                    case SensorDatabaseCalculationTypes.Current:
                    case SensorDatabaseCalculationTypes.Resistance:
                        if (_unitlist.UnitDictionary.ContainsKey(unitfrom) == true &&
                            _unitlist.UnitDictionary.ContainsKey(unitto) == true)
                        {
                            // Example: factor 1 to factor 1000 turns scale 2, offset 5 into scale
                            // 2000, offset 5000 when both unit offsets are 0.
                            var scale = _scale / _unitlist.UnitDictionary[unitfrom].Factor;
                            var offset = (_offset - _unitlist.UnitDictionary[unitfrom].Offset) /
                                         _unitlist.UnitDictionary[unitfrom].Factor;
                            scale *= _unitlist.UnitDictionary[unitto].Factor;
                            offset = (offset * _unitlist.UnitDictionary[unitto].Factor) +
                                     _unitlist.UnitDictionary[unitto].Offset;
                            // These setters still round and clamp, but with _update false they do
                            // not refresh point outputs.
                            Scale = scale;
                            Offset = offset;
                            if (_calculationtype == SensorDatabaseCalculationTypes.VoltageConstantShunt)
                            {
                                // Recomputed from the converted scale, so later shunt edits keep
                                // the new unit.
                                _sensorconstant = 1.0 / (_scale * _scaleinputmeasurement * _shunt);
                            }
                        }

                        break;
                }

                _update = true;
            }
        }

        private void CalcValues()
        {
            switch (_calculationtype)
            {
                case SensorDatabaseCalculationTypes.Voltage:
                case SensorDatabaseCalculationTypes.VoltageShunt:
                case SensorDatabaseCalculationTypes.VoltageMult:
                case SensorDatabaseCalculationTypes.VoltageMultOffset:
                case SensorDatabaseCalculationTypes.Current:
                    // Each point's output is recomputed from its own input, then Range is taken
                    // from the new outputs.
                    foreach (var point in _points)
                    {
                        point.Output = CalcOutputValue(point.Input);
                    }

                    CalcRange();
                    break;
            }
        }

        private double CalcOutputValue(double inputvalue)
        {
            // A NaN input, or a type outside this switch, gives NaN.
            double outputvalue = double.NaN;
            if (double.IsNaN(inputvalue) == false)
            {
                switch (_calculationtype)
                {
                    case SensorDatabaseCalculationTypes.Voltage:
                    case SensorDatabaseCalculationTypes.Current:
                    case SensorDatabaseCalculationTypes.Resistance:
                        outputvalue = inputvalue * _scale + _offset;
                        break;
                    case SensorDatabaseCalculationTypes.VoltageShunt:
                        // Without a positive shunt the output stays NaN, and the point setter
                        // ignores NaN, so the previous output is kept.
                        if (double.IsNaN(_shunt) == false && _shunt > 0.0)
                        {
                            // For VoltageShunt with scale 62.5, offset −25 and shunt 100: 10 mA
                            // gives 10 × 0.001 × 100 = 1, and then 1 × 62.5 − 25 = 37.5.
                            outputvalue = inputvalue * _scaleinputmeasurement * _shunt * _scale + _offset;
                        }

                        break;
                }
            }

            return outputvalue;
        }

        private void CalcScaleOffset()
        {
            switch (_calculationtype)
            {
                // Scale und Offset berechnen
                case SensorDatabaseCalculationTypes.Voltage:
                case SensorDatabaseCalculationTypes.VoltageShunt:
                case SensorDatabaseCalculationTypes.Current:
                case SensorDatabaseCalculationTypes.Resistance:
                    // Normalized
                    CalcScaleOffset(_points[0], _points[2]);
                    CalcRange();
                    break;
                case SensorDatabaseCalculationTypes.VoltageConstantShunt:
                    // With sensor constant 0.16, input scaling 0.001 and shunt 200, this gives 1 /
                    // 0.032 = 31.25, half of the 62.5 at 100 ohm, so scale times shunt stays
                    // fixed.
                    Scale = 1.0 / (_sensorconstant * _scaleinputmeasurement * _shunt);
                    break;
            }
        }

        /// <summary>
        /// Fits a straight line through two points; equal inputs make inputdelta zero and the scale
        /// infinite or NaN, and a NaN scale is ignored by the Scale setter.
        /// </summary>
        private void CalcScaleOffset(SensorDatabaseCalculationPoint point1, SensorDatabaseCalculationPoint point2)
        {
            double inputdelta;
            double outputdelta;
            switch (_calculationtype)
            {
                case SensorDatabaseCalculationTypes.Voltage:
                case SensorDatabaseCalculationTypes.Current:
                case SensorDatabaseCalculationTypes.Resistance:
                    // Example: points 4 → 0 and 20 → 100 give scale 100 / 16 = 6.25 and offset 0 −
                    // 6.25 × 4 = −25.
                    inputdelta = point2.Input - point1.Input;
                    outputdelta = point2.Output - point1.Output;
                    Scale = outputdelta / inputdelta;
                    // Uses _scale, which the Scale setter above has already rounded and clamped,
                    // so offset fits the stored scale.
                    Offset = point1.Output - (_scale * point1.Input);
                    break;
                case SensorDatabaseCalculationTypes.VoltageShunt:
                    // For a shunt input the mA reading is first turned into volts, so the fitted
                    // scale applies to volts, matching CalcOutputValue.
                    inputdelta = (point2.Input - point1.Input) * _scaleinputmeasurement * _shunt;
                    outputdelta = point2.Output - point1.Output;
                    Scale = outputdelta / inputdelta;
                    // With 4 mA at 100 ohm and scale 62.5 this gives 0 − 62.5 × 0.4 = −25.
                    Offset = point1.Output - (_scale * point1.Input * _scaleinputmeasurement * _shunt);
                    break;
            }
        }

        private void CalcRange()
        {
            // Current and Resistance are not listed, so their Range is never derived here.
            switch (_calculationtype)
            {
                case SensorDatabaseCalculationTypes.Voltage:
                case SensorDatabaseCalculationTypes.VoltageShunt:
                case SensorDatabaseCalculationTypes.VoltageMult:
                case SensorDatabaseCalculationTypes.VoltageMultOffset:
                    // Normalized
                    if (_points.Count > 0)
                    {
                        // Every caller has _update cleared, so this write only stores and
                        // announces Range without moving point 2 again.
                        Range = _points[_points.Count - 1].Output - _points[0].Output;
                    }
                    break;
            }
        }

        private void UpdateSubsensor()
        {
            // A key missing from the dictionary changes nothing.
            if (_subsensors.ContainsKey(_subsensor))
            {
                Scale = _subsensors[_subsensor].Scale;
                // Each write recalculates on its own, so between the two writes the outputs use
                // the new scale with the old offset.
                Offset = _subsensors[_subsensor].Offset;
            }
        }

        /// <summary>
        /// Any edit to a point's input or output refits scale and offset from the first and last
        /// points.
        /// </summary>
        private void PointValueChanging(object sender, EventArgs e)
        {
            // Events from any other sender are ignored.
            if (sender is SensorDatabaseCalculationPoint)
            {
                UpdatePoints();
            }
        }
    }
}

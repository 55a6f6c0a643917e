/*
 * Describes one measured value of a sensor database entry: parameter type, name, unit, limits,
 * sensor type and measurement slot. Setting ParamType derives the Param display text through
 * SensorDatabaseParamTypesValueConverter. Setting UnitType rebuilds UnitList from that unit and
 * the current parameter type, so ParamType should be set before UnitType.
 */
using System.Collections.Generic;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Schema.Converters.SensorDatabase;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Schema.Helper.SensorDatabase.Settings.Param
{
    public class SensorDatabaseParamMeasurement
    {
        public ushort ID { get; set; }

        public SensorDatabaseParamTypes _paramtype;
        public SensorDatabaseParamTypes ParamType
        {
            get
            {
                return _paramtype;
            }
            set
            {
                if (_paramtype != value)
                {
                    _paramtype = value;
                    // Param is refreshed only when the type actually changes, so setting the
                    // enum's default value first leaves Param as "". A "?" from the converter
                    // falls back to Name as it stands at that moment, which is null until Name is
                    // assigned.
                    _param = new SensorDatabaseParamTypesValueConverter().Convert(_paramtype, null, null, null).ToString();
                    if (_param.Equals("?"))
                    {
                        _param = Name;
                    }
                }
            }
        }

        public string _param = "";
        public string Param
        {
            get
            {
                return _param;
            }
        }

        public string Name { get; set; }

        private UnitTypes _unittype;
        public UnitTypes UnitType
        {
            get
            {
                return _unittype;
            }
            set
            {
                if (_unittype != value)
                {
                    // UnitList is replaced even when the requested unit is then rejected.
                    // Assigning the current unit again does nothing, even if ParamType has changed
                    // since.
                    UnitList = SensorDatabaseHelper.GetUnitList(value, _paramtype);
                    // A unit that is not in the list for this parameter type is stored as
                    // UnitTypes.NONE instead of the requested unit.
                    if (UnitList.UnitDictionary.ContainsKey(value))
                    {
                        _unittype = value;
                    }
                    else
                    {
                        _unittype = UnitTypes.NONE;
                    }
                }
            }
        }

        public string Unit { get; set; }
        /// <summary>
        /// NaN marks an unset limit, and Range is then NaN as well.
        /// </summary>
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;

        public UnitList UnitList { get; set; } = new UnitList();

        public MeasurementTableParameterSensorTypes SensorType { get; set; }

        private readonly Dictionary<string, SensorDatabaseSchemaParam> _params = new Dictionary<string, SensorDatabaseSchemaParam>();
        public Dictionary<string, SensorDatabaseSchemaParam> Params { get { return _params; } }

        public MeasurementTableParameterSensorMeasurements SensorMeasurement { get; set; }
        public byte SensorMeasurementNumber { get; set; }

        /// <summary>
        /// Example: Minimum -40 and Maximum 85 give a Range of 125.
        /// </summary>
        public double Range { get { return Maximum - Minimum; } }
    }
}

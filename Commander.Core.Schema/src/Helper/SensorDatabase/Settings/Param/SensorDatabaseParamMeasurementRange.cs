/*
 * Describes a measurement range for one parameter type. Setting UnitType rebuilds UnitList from
 * the current ParamType and falls back to UnitTypes.NONE for units the list lacks. Minimum and
 * Maximum are converted to the base unit on assignment through UnitList.ValueToBaseAsFloat, so the
 * getters return base-unit values and the unit must be set before the limits.
 */
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Schema.Helper.SensorDatabase.Settings.Param
{
    public class SensorDatabaseParamMeasurementRange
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
                    // Changing ParamType does not rebuild UnitList. Only the next UnitType change
                    // picks up the new type.
                    _paramtype = value;
                }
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
                    UnitList = SensorDatabaseHelper.GetUnitList(value, _paramtype);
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

        public UnitList UnitList { get; set; } = new UnitList();

        public string Unit { get; set; }

        private double _minimum;
        public double Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                // Stores the converted value using the unit and list current at this moment.
                // Changing UnitType later does not reconvert a limit already stored.
                _minimum = UnitList.ValueToBaseAsFloat(value, _unittype);
            }
        }

        private double _maximum;
        public double Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                _maximum = UnitList.ValueToBaseAsFloat(value, _unittype);
            }
        }
    }
}

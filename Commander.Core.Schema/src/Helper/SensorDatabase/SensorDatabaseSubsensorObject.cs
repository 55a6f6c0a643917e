/*
 * Extends the entry metadata with a scale, an offset and a measurement unit, and ties the set of
 * allowed units to the parameter type. Setting ParamType calls the UpdateUnitList override, which
 * swaps in the velocity or angle unit list for wind speed or wind direction. It then drops the
 * current unit to NONE if the new list lacks it. The Unit setter also stores NONE for any unit
 * missing from the current list, so UnitList must be set before Unit. SelectedUnit and
 * SelectedParamType expose the same values as key/value pairs for combo boxes and write back
 * through Unit and ParamType.
 */
using System.Collections.Generic;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Schema.Converters.SensorDatabase;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;

namespace Commander.Core.Schema.Helper.SensorDatabase
{
    public class SensorDatabaseSubsensorObject : SensorDatabaseInfoObject
    {
        private double _scale = 1;
        public double Scale {
            get { return _scale; }
            set {
                if (_scale != value) {
                    _scale = value;
                    Modified = true;
                    RaisePropertyChanged(() => Scale);
                }
            }
        }

        private double _offset;
        public double Offset {
            get { return _offset; }
            set {
                if (_offset != value) {
                    _offset = value;
                    Modified = true;
                    RaisePropertyChanged(() => Offset);
                }
            }
        }

        #region Values

        private UnitList _unitlist = new UnitList();

        public UnitList UnitList
        {
            get { return _unitlist; }
            set
            {
                // Acts only when the value differs by !=; the current Unit is not rechecked here,
                // so it can remain a unit that is absent from the new list.
                if (_unitlist != value)
                {
                    _unitlist = value;
                    Modified = true;
                    RaisePropertyChanged(() => UnitList);
                }
            }
        }

        private UnitTypes _unit;
        public UnitTypes Unit {
            get { return _unit; }
            set {
                if (_unit != value) {
                    // Checks against the current list: a unit that is not among its keys is stored
                    // as NONE, and even that fallback still sets Modified and raises the
                    // notification.
                    if (_unitlist.UnitDictionary.ContainsKey(value))
                    {
                        _unit = value;
                    }
                    else
                    {
                        _unit = UnitTypes.NONE;
                    }
                    Modified = true;
                    RaisePropertyChanged(() => Unit);
                }
            }
        }

        public KeyValuePair<UnitTypes, UnitObject> SelectedUnit
        {
            get
            {
                // Linear search for the entry whose key equals Unit; with no match, a NONE pair
                // holding a new UnitObject with an empty name is returned.
                foreach (var o in UnitList.UnitDictionary)
                {
                    if (o.Key == Unit)
                    {
                        return o;
                    }
                }

                return new KeyValuePair<UnitTypes, UnitObject>(UnitTypes.NONE, new UnitObject("", 1, 0, 0));
            }
            set
            {
                // Goes through Unit, so a key missing from the list is stored as NONE.
                Unit = value.Key;
            }
        }
        #endregion

        private readonly Dictionary<SensorDatabaseParamTypes, string> _paramtypescomboitems = new Dictionary<SensorDatabaseParamTypes, string>();
        public Dictionary<SensorDatabaseParamTypes, string> ParamTypesComboItems => _paramtypescomboitems;

        public KeyValuePair<SensorDatabaseParamTypes, string> SelectedParamType
        {
            get
            {
                foreach (var o in ParamTypesComboItems)
                {
                    if (o.Key == ParamType)
                    {
                        return o;
                    }
                }
                // Reached when no combo item matches; it falls back to None with the converter's
                // text for None, built fresh on each such read.
                var paramtypesvalueconverter = new SensorDatabaseParamTypesValueConverter();
                return new KeyValuePair<SensorDatabaseParamTypes, string>(SensorDatabaseParamTypes.None,
                    (string) paramtypesvalueconverter.Convert(SensorDatabaseParamTypes.None, null, null,
                        null));
            }
            set
            {
                // Routes through ParamType, so choosing a combo item also triggers UpdateUnitList.
                ParamType = value.Key;
            }
        }

        public SensorDatabaseSubsensorObject()
        {
            var paramtypesvalueconverter = new SensorDatabaseParamTypesValueConverter();
            // Only these two types are offered as combo items; each display text comes from the
            // converter and is cast to string.
            _paramtypescomboitems.Add(SensorDatabaseParamTypes.WindSpeed, (string)paramtypesvalueconverter.Convert(SensorDatabaseParamTypes.WindSpeed, null, null, null));
            _paramtypescomboitems.Add(SensorDatabaseParamTypes.WindDirection, (string)paramtypesvalueconverter.Convert(SensorDatabaseParamTypes.WindDirection, null, null, null));
        }

        public void CopyFrom(SensorDatabaseSubsensorObject copyfrom)
        {
            if (copyfrom != null)
            {
                ID = copyfrom.ID;
                // Order matters: ParamType may replace UnitList and reset Unit, then the copied
                // UnitList overrides that, and Unit is assigned last so it is checked against the
                // copied list. Labels, descriptions, Manufacturer and Filename are not copied, and
                // a null source does nothing.
                ParamType = copyfrom.ParamType;
                Scale = copyfrom.Scale;
                Offset = copyfrom.Offset;
                UnitList = copyfrom.UnitList;
                Unit = copyfrom.Unit;
            }
        }

        internal override void UpdateUnitList(SensorDatabaseParamTypes value)
        {
            switch (value)
            {
                case SensorDatabaseParamTypes.WindSpeed:
                    UnitList = UnitVelocityList.Instance;
                    break;
                case SensorDatabaseParamTypes.WindDirection:
                    UnitList = UnitAngleList.Instance;
                    break;
            }

            // Any other type keeps the current list; in every case, a unit that is not among the
            // list's keys falls back to NONE.
            if (!_unitlist.UnitDictionary.ContainsKey(_unit))
            {
                Unit = UnitTypes.NONE;
            }
        }
    }
}

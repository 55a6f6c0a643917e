/*
 * Offers a choice of water-level sensors for the first measurement-table entry of a schema and
 * writes the choice back into that schema, but only for the OverlayWaterLevelSensor step. The
 * constructor calls UpdateParameter with create set, which fills the sensor list (database sensors
 * plus a custom entry keyed 65535) and the sensor-type list, then binds to table item 0 and picks
 * the matching sensor key. The UI then changes SensorMeasurementID or SensorType. When the item is
 * modified, UpdateSchema copies the sensor's ID, type, unit and scale, and possibly the first
 * analog output's minimum and span, rescaled into the unit already set, then lets the measurement
 * table and output settings push their own changes.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.SensorDatabase;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Settings.Param;
using Commander.Core.Schema.Helper.SetupAssistant.Constants;
using Commander.Core.Schema.Models;
// ReSharper disable VirtualMemberCallInContructor

#endregion

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
    public class SetupAssistantStepOverlaySpecialItem : SetupAssistantStepBaseItem
    {
        #region Private Variables

        /// <summary>
        /// Keyed by the sensor database ID, while each value's ID holds the ID of the measurement
        /// inside that sensor; the custom entry uses 65535 for both.
        /// </summary>
        private readonly Dictionary
            <ushort, SensorDatabaseParamMeasurement> _sensormeasurements = new Dictionary
                <ushort, SensorDatabaseParamMeasurement>();
        /// <summary>
        /// 65535 selects the custom entry; it is also used when the stored SensorID is not among
        /// the offered sensors.
        /// </summary>
        private ushort _sensormeasurementid = 65535;

        /// <summary>
        /// Display names for the sensor types offered; filled with AIN and SDI-12 only when
        /// UpdateParameter runs with create set.
        /// </summary>
        private readonly Dictionary<MeasurementTableParameterSensorTypes, string> _sensortypes =
            new Dictionary<MeasurementTableParameterSensorTypes, string>();

        /// <summary>
        /// Item 0 of the schema's measurement table; SensorType and SelectedSensorType read it
        /// without a null check, so they need UpdateParameter to have found an item.
        /// </summary>
        private Parameter.MeasurementTable.MeasurementTableObject _measurement;

        /// <summary>
        /// Set only by the SensorMeasurementID setter; sensor type changes are seen through the
        /// measurement's own Modified flag instead.
        /// </summary>
        private bool _modified;

        #endregion

        #region Public Properties

        public Dictionary<ushort, SensorDatabaseParamMeasurement> SensorMeasurements
        {
            get { return _sensormeasurements; }
        }

        public SensorDatabaseParamMeasurement Sensor
        {
            // Yields null when the selected key has no list entry, which UpdateSchema relies on
            // not happening for non-custom keys.
            get { return _sensormeasurements.ContainsKey(_sensormeasurementid) ? _sensormeasurements[_sensormeasurementid] : null; }
        }

        public ushort SensorMeasurementID
        {
            get { return _sensormeasurementid; }
            set
            {
                // The equality check keeps a binding that writes back the same key from marking
                // the item modified.
                if (_sensormeasurementid != value)
                {
                    _sensormeasurementid = value;
                    _modified = true;
                    RaisePropertyChanged(() => SensorMeasurementID);
                    // SelectedSensorMeasurement is derived from the key, so it must be
                    // re-announced too.
                    RaisePropertyChanged(() => SelectedSensorMeasurement);
                }
            }
        }

        public KeyValuePair<ushort, SensorDatabaseParamMeasurement> SelectedSensorMeasurement
        {
            get
            {
                foreach (var setting in _sensormeasurements)
                {
                    if (setting.Key == _sensormeasurementid)
                    {
                        return setting;
                    }
                }
                // An unknown key still comes back as a pair with a null value, so a bound selector
                // keeps the key.
                return new KeyValuePair<ushort, SensorDatabaseParamMeasurement>(_sensormeasurementid, null);
            }
            // Routed through SensorMeasurementID so the modified flag and notifications follow.
            set { SensorMeasurementID = value.Key; }
        }

        public Parameter.MeasurementTable.MeasurementTableObject Measurement
        {
            get { return _measurement; }
        }

        public MeasurementTableParameterSensorTypes SensorType
        {
            get { return _measurement.SensorType; }
            set
            {
                // No _modified here: the measurement records the change itself and GetModified
                // reads it.
                if (_measurement.SensorType != value)
                {
                    _measurement.SensorType = value;
                    RaisePropertyChanged(() => SensorType);
                    RaisePropertyChanged(() => SelectedSensorType);
                }
            }
        }

        public Dictionary<MeasurementTableParameterSensorTypes, string> SensorTypes
        {
            get { return _sensortypes; }
        }

        public KeyValuePair<MeasurementTableParameterSensorTypes, string> SelectedSensorType
        {
            get
            {
                foreach (var item in _sensortypes)
                {
                    if (item.Key == _measurement.SensorType)
                    {
                        return item;
                    }
                }
                // A type loaded from the schema but not offered in the list, for example one other
                // than AIN or SDI-12, still gets display text from the converter.
                var converter = new MeasurementTableParameterSensorTypeValueConverter();
                return new KeyValuePair<MeasurementTableParameterSensorTypes, string>(_measurement.SensorType, (string) converter.Convert(_measurement.SensorType, null, null, null));
            }
            // Writes the measurement directly, bypassing the equality check and notifications of
            // SensorType.
            set { _measurement.SensorType = value.Key; }
        }

        #endregion

        #region Constructor, Destructor

        public SetupAssistantStepOverlaySpecialItem(SchemaObject schema, SchemaObject baseschema, SetupAssistantSteps step)
            : base(schema, baseschema)
        {
            // Step must be set first because UpdateParameter branches on it.
            Step = step;
            UpdateParameter(schema, true);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// With create set the lists are rebuilt; without it only the measurement binding and the
        /// selected key are refreshed.
        /// </summary>
        public override void UpdateParameter(SchemaObject schema, bool create)
        {
            if (Step == SetupAssistantSteps.OverlayWaterLevelSensor)
            {
                if (create)
                {
                    // Cleared first because AddSensorToList uses Add, which throws on a key
                    // already present.
                    _sensormeasurements.Clear();
                    AddSensorToList(SensorDatabaseSensors.SOMLEVEL_8, SensorDatabaseInputTypes.MRL_Analog, SensorDatabaseParamTypes.WaterLevel);
                    AddSensorToList(SensorDatabaseSensors.SOMLEVEL_15, SensorDatabaseInputTypes.MRL_Analog, SensorDatabaseParamTypes.WaterLevel);
                    AddSensorToList(SensorDatabaseSensors.Level_PTM, SensorDatabaseInputTypes.SDI12, SensorDatabaseParamTypes.WaterLevel);
                    // Adds the custom entry with key 65535 last.
                    AddSensorToList(SensorDatabaseSensors.None, SensorDatabaseInputTypes.None, SensorDatabaseParamTypes.None);

                    _sensortypes.Clear();
                    _sensortypes.Add(MeasurementTableParameterSensorTypes.AIN, LngMng.GetString("BaseAnalog"));
                    _sensortypes.Add(MeasurementTableParameterSensorTypes.SDI12, LngMng.GetString("BaseSDI12"));
                }

                // Measurements

                _measurement = schema.Parameter.MeasurementTableList.TableItemOfIndex(0);
                // If the table yields no item 0, the selected key keeps its previous value.
                if (_measurement != null)
                {
                    if (_sensormeasurements.ContainsKey(_measurement.SensorID))
                    {
                        _sensormeasurementid = _measurement.SensorID;
                    }
                    else
                    {
                        _sensormeasurementid = 65535;
                    }
                    // A distance unit list is put in place so UpdateSchema can compute unit
                    // factors from it.
                    if (_measurement.UnitList == null)
                    {
                        _measurement.UnitList = UnitDistanceList.Instance;
                    }
                }
            }
        }

        public override void UpdateSchema(SchemaObject schema)
        {
            // Nothing is written unless the item reports changes, including the trailing table and
            // output updates.
            if (Modified)
            {
                if (Step == SetupAssistantSteps.OverlayWaterLevelSensor)
                {
                    if (_measurement != null)
                    {
                        // The custom choice only clears the sensor ID and, for analog input,
                        // re-derives the measurement type; unit and scale stay as the user set
                        // them.
                        if (SensorMeasurementID == 65535)
                        {
                            _measurement.SensorID = 65535;
                            if (_measurement.SensorType == MeasurementTableParameterSensorTypes.AIN)
                            {
                                _measurement.SensorMeasurementType = MeasurementTableParameterHelpers.SensorMeasurement(0, schema);
                            }
                        }
                        else
                        {
                            // SensorMeasurementID is the database ID, the key under which
                            // AddSensorToList stored the entry.
                            var sensor = SensorDatabaseListObject.Instance.GetSensor(SensorMeasurementID);
                            if (sensor != null)
                            {
                                // The database unit is applied only while the scale and output
                                // range are read in the sensor's own unit; the saved unit is
                                // restored below after rescaling.
                                var oldunits = _measurement.Unit;
                                _measurement.SensorID = sensor.ID;
                                // Sensor is the list entry, so its ID is the measurement ID within
                                // the sensor, which the database lookups take along with the
                                // device type.
                                _measurement.SensorType = Sensor.SensorType;
                                _measurement.Unit = sensor.MeasurementUnit(_measurement.SensorType, schema.DeviceTypeID, Sensor.ID);
                                _measurement.Scale = sensor.MeasurementScale(_measurement.SensorType, schema.DeviceTypeID, Sensor.ID);
                                if (schema.Parameter.OutputSettings.AnalogOutputsActive)
                                {
                                    schema.Parameter.OutputSettings.AnalogOutputItems[0].Value = sensor.MeasurementMinimum(_measurement.SensorType, schema.DeviceTypeID, Sensor.ID);
                                    schema.Parameter.OutputSettings.AnalogOutputItems[0].Span = sensor.MeasurementRange(_measurement.SensorType, schema.DeviceTypeID, Sensor.ID);
                                }
                                // Example: if FactorOfType gives 1 for the sensor's unit type and
                                // 0.01 for the old unit's type, factor is 100, so a scale of 2.5
                                // becomes 250 and the output minimum and span are also multiplied
                                // by 100.
                                var factor = _measurement.UnitList.FactorOfType(Sensor.UnitType) / _measurement.UnitList.FactorOfType(_measurement.UnitList.TypeFromUnit(oldunits));
                                _measurement.Scale = _measurement.Scale * factor;
                                if (schema.Parameter.OutputSettings.AnalogOutputsActive)
                                {
                                    schema.Parameter.OutputSettings.AnalogOutputItems[0].Value = schema.Parameter.OutputSettings.AnalogOutputItems[0].Value * factor;
                                    schema.Parameter.OutputSettings.AnalogOutputItems[0].Span = schema.Parameter.OutputSettings.AnalogOutputItems[0].Span * factor;
                                }
                                // The user's earlier unit comes back, now matching the rescaled
                                // scale and output range.
                                _measurement.Unit = oldunits;
                                // Other sensor types keep their existing measurement fields.
                                switch (_measurement.SensorType)
                                {
                                    case MeasurementTableParameterSensorTypes.AIN:
                                        _measurement.SensorMeasurementType = MeasurementTableParameterHelpers.SensorMeasurement(0, schema);
                                        break;
                                    case MeasurementTableParameterSensorTypes.SDI12:
                                        // SDI-12 is reset to sensor address 0, measurement 1.
                                        _measurement.SensorNumber = 0;
                                        _measurement.SensorMeasurement = 1;
                                        break;
                                }
                            }
                        }
                    }
                }
                // Runs for any step once the item is modified, pushing table and output changes
                // made here or elsewhere.
                if ((schema.Parameter.MeasurementTableList != null) && (schema.Parameter.MeasurementTableList.Modified))
                {
                    schema.Parameter.MeasurementTableList.UpdateSchema(schema);
                }
                if ((schema.Parameter.OutputSettings != null) && (schema.Parameter.OutputSettings.Modified))
                {
                    schema.Parameter.OutputSettings.UpdateSchema(schema);
                }
            }
        }

        public override bool GetModified()
        {
            // Combines the sensor selection flag with the measurement's own change tracking.
            return _modified || (_measurement != null && _measurement.Modified);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds at most one entry per call: the first measurement of the requested parameter type
        /// for the given input type. Nothing is added if the sensor is not in the database, the
        /// mapped device type has no settings for that input, or no measurement matches.
        /// </summary>
        private void AddSensorToList(SensorDatabaseSensors id, SensorDatabaseInputTypes inputtype, SensorDatabaseParamTypes parametertype)
        {
            SensorDatabaseParamMeasurement param;
            if (id == SensorDatabaseSensors.None)
            {
                // The custom entry has no database sensor behind it and uses 65535 as its ID.
                param = new SensorDatabaseParamMeasurement
                    {
                        Name = LngMng.GetString("BaseCustomSensor"),
                        ID = 65535
                    };
                _sensormeasurements.Add(param.ID, param);
            }
            else
            {
                var sensor = SensorDatabaseListObject.Instance.GetSensor(id);
                if (sensor != null)
                {
                    // Settings are stored per mapped device type, so the schema's device type is
                    // translated before the lookups.
                    var devicetype = SensorDatabaseHelper.SwitchDeviceTypeID(Schema.DeviceTypeID);
                    switch (inputtype)
                    {
                        case SensorDatabaseInputTypes.MRL_Analog:
                            if (sensor.AnalogSettings.ContainsKey(devicetype))
                            {
                                foreach (var setting in sensor.AnalogSettings[devicetype].MeasurementTable.Measurements)
                                {
                                    if (setting.Value.ParamType == parametertype)
                                    {
                                        param = new SensorDatabaseParamMeasurement
                                            {
                                                ID = setting.Value.ID,
                                                Name = sensor.Label,
                                                UnitType = setting.Value.UnitType,
                                                SensorType = setting.Value.SensorType
                                            };
                                        // Returning after the first match keeps each sensor to one
                                        // entry; a second call for the same sensor would throw on
                                        // the duplicate key.
                                        _sensormeasurements.Add(sensor.ID, param);
                                        return;
                                    }
                                }
                            }
                            break;
                        case SensorDatabaseInputTypes.SDI12:
                            if (sensor.SDI12Settings.ContainsKey(devicetype))
                            {
                                foreach (var setting in sensor.SDI12Settings[devicetype].MeasurementTable.Measurements)
                                {
                                    if (setting.Value.ParamType == parametertype)
                                    {
                                        param = new SensorDatabaseParamMeasurement
                                            {
                                                ID = setting.Value.ID,
                                                Name = sensor.Label,
                                                UnitType = setting.Value.UnitType,
                                                SensorType = setting.Value.SensorType
                                            };
                                        _sensormeasurements.Add(sensor.ID, param);
                                        return;
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        #endregion
    }
}

/*
 * Holds the analog-input settings for a sensor-database entry and keeps them consistent with the
 * selected sensor. UpdateInputType rebuilds the selectable sensor list from
 * SensorDatabaseListObject.Instance for the current InputType. UpdateSensor copies the chosen
 * sensor's per-device analog setup (warm-up holdback, ADC rate and filter, shunt, subsensors,
 * measurements) into the properties. Setters raise a change notification only when the value
 * differs, except Shunt, which also notifies on rejected input so a bound view re-reads the stored
 * value. CounterInput is write-only and feeds CounterInputType, which can clear SensorID when the
 * sensor is no longer listed.
 */
namespace Commander.Core.Schema.Helper.SensorDatabase.Input
{
    using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
    using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
    using Commander.Core.Schema.Helper.SensorDatabase.Constants;
    using Commander.Core.Schema.Helper.SensorDatabase.Settings.Param;
    using Commander.Core.Schema.Models;
    using System;

    public class SensorDatabaseInputAnalogObject : SensorDatabaseBaseInputObject
    {
        private AnalogSettingsParameterAnalogTypes _analogtype;
        private AnalogSettingsParameterADCFilters _adcfilter;

        public AnalogSettingsParameterAnalogTypes AnalogType
        {
            get
            {
                return _analogtype;
            }
            set
            {
                if (_analogtype != value)
                {
                    _analogtype = value;
                    RaisePropertyChanged(() => AnalogType);
                }
            }
        }
        /// <summary>
        /// Starts as Counter, the type that CounterInput picks for every counter measurement except
        /// Counter2ab.
        /// </summary>
        private SensorDatabaseInputTypes _counterinputtype = SensorDatabaseInputTypes.Counter;
        public SensorDatabaseInputTypes CounterInputType
        {
            get
            {
                return _counterinputtype;
            }
            set
            {
                if (_counterinputtype != value)
                {
                    _counterinputtype = value;
                    // Notifies bindings that SensorInfoList may have changed, then drops the
                    // selection if the current SensorID is not in that list, setting it to
                    // SENSOR_NONE.
                    RaisePropertyChanged(() => SensorInfoList);
                    if (!SensorInfoList.ContainsKey(SensorID))
                    {
                        SensorID = SensorDatabaseConstants.SENSOR_NONE;
                    }
                }
            }
        }
        /// <summary>
        /// Write-only mapper: the four plain counter measurements select Counter, Counter2ab
        /// selects CounterEncoder, and any other value leaves CounterInputType unchanged.
        /// </summary>
        public MeasurementTableParameterSensorMeasurements CounterInput
        {
            set
            {
                switch (value)
                {
                    case MeasurementTableParameterSensorMeasurements.Counter:
                    case MeasurementTableParameterSensorMeasurements.Counter2:
                    case MeasurementTableParameterSensorMeasurements.Counter2a:
                    case MeasurementTableParameterSensorMeasurements.Counter1:
                        CounterInputType = SensorDatabaseInputTypes.Counter;
                        break;
                    case MeasurementTableParameterSensorMeasurements.Counter2ab:
                        CounterInputType = SensorDatabaseInputTypes.CounterEncoder;
                        break;
                }
            }
        }

        private double _shunt = 100.0;
        public double Shunt
        {
            get
            {
                return _shunt;
            }
            set
            {
                if (Double.IsNaN(value)) // Refuses NaN values.
                {
                    RaisePropertyChanged(() => Shunt); // For the GUI.
                    return;
                }
                // Round-trips the value through floatconverter's text form, so the value compared
                // and stored is the one that text parses back to, not the raw input.
                var text = (string)floatconverter.Convert(value, null, null, null);
                var val = (double)floatconverter.ConvertBack(text, null, null, null);
                if (_shunt != val)
                {
                    // Zero and negative shunts are rejected: the old value stays, and the
                    // notification makes a bound view show it again.
                    if (val <= 0)
                    {
                        RaisePropertyChanged(() => Shunt); // For the GUI.
                    }
                    else
                    {
                        // Caps the shunt at 99999999; for example 150000000 is stored as 99999999.
                        if (val < 0)
                            val = 0;
                        else if (val > 99999999)
                            val = 99999999;
                        _shunt = val;
                        RaisePropertyChanged(() => Shunt);
                    }
                }
            }
        }

        private double _holdbacktime = 0.1;
        public double HoldbackTime
        {
            get
            {
                return _holdbacktime;
            }
            set
            {
                if (_holdbacktime != value)
                {
                    _holdbacktime = value;
                    RaisePropertyChanged(() => HoldbackTime);
                }
            }
        }
        private AnalogSettingsParameterADCRates _adcrate = AnalogSettingsParameterADCRates.Frequency_62Hz;
        public AnalogSettingsParameterADCRates ADCRate
        {
            get
            {
                return _adcrate;
            }
            set
            {
                if (_adcrate != value)
                {
                    _adcrate = value;
                    RaisePropertyChanged(() => ADCRate);
                }
            }

        }
        public AnalogSettingsParameterADCFilters ADCFilter
        {
            get
            {
                return _adcfilter;
            }
            set
            {
                if (_adcfilter != value)
                {
                    _adcfilter = value;
                    RaisePropertyChanged(() => ADCFilter);
                }
            }
        }

        public SensorDatabaseInputAnalogObject(SchemaObject schema)
            : base(schema)
        {
            SensorType = MeasurementTableParameterSensorTypes.AIN;
        }

        internal override void UpdateInputType()
        {
            // The base update runs first. This loop then adds every database sensor whose analog
            // types accept InputType, with its label, and merges its parameter types.
            base.UpdateInputType();

            foreach (var k in SensorDatabaseListObject.Instance.SensorInfos)
            {
                if (k.AnalogTypes.InputTypes.ContainsKey(InputType))
                {
                    _basesensorinfolist.Add(k.ID, k.Label);
                    UpdateParamTypes(k.ParamTypes);
                }
                else if ((InputType == SensorDatabaseInputTypes.Counter) 
                    && k.AnalogTypes.InputTypes.ContainsKey(SensorDatabaseInputTypes.CounterEncoder))
                {
                    // A Counter input also lists sensors whose analog types offer CounterEncoder,
                    // so encoder sensors stay selectable while the counter type is still Counter.
                    _basesensorinfolist.Add(k.ID, k.Label);
                    UpdateParamTypes(k.ParamTypes);
                }
            }

            // If the merged parameter types no longer offer the current ParamType, it falls back
            // to None.
            if (!ParamTypesList.ContainsKey(ParamType))
            {
                ParamType = SensorDatabaseParamTypes.None;
            }
            RaiseAllPropertiesChanged();
        }


        public override void UpdateSensor()
        {
            base.UpdateSensor();
            if (Sensor != null)
            {
                // Sensor settings are looked up by the device type ID mapped through
                // SwitchDeviceTypeID, not by Schema.DeviceTypeID directly.
                byte devicetypeid = SensorDatabaseHelper.SwitchDeviceTypeID(Schema.DeviceTypeID);

                if (Sensor.AnalogSettings.ContainsKey(devicetypeid))
                {
                    foreach (var p in Sensor.AnalogSettings[devicetypeid].AnalogSetup.ParamList)
                    {
                        switch (p.Index)
                        {
                            case "generic-warm-up-time": // Warm-up time.
                                double warmuptime = Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.HoldbackTime(p.Value, 0.1, Schema);
                                // Warm-up only ever raises HoldbackTime. With HoldbackTime 0.5 and
                                // a warm-up of 0.2 the value stays 0.5, while a warm-up of 2.0
                                // sets it to 2.0.
                                if (HoldbackTime < warmuptime)
                                    HoldbackTime = warmuptime;
                                break;
                            case "mrl-adc-conversion-rate":
                                ADCRate = Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.ADCRate(p.Value, Schema);
                                break;
                            case "mrl-adc-filter":
                                ADCFilter = Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.ADCFilter(p.Value, Schema);
                                break;
                        }
                    }
                }

                // Goes through the Shunt setter, so a NaN or non-positive value from the sensor
                // keeps the previous shunt, and a value above 99999999 is capped.
                Shunt = Sensor.Shunt(SensorType, devicetypeid);
                if (Sensor.AnalogSettings.ContainsKey(devicetypeid))
                {
                    // The subsensor flag and measurements come only from this device's analog
                    // settings; without an entry for the device they keep their earlier values.
                    HasSubsensors = Sensor.AnalogSettings[devicetypeid].HasSubsensors;
                    UpdateMeasurements(Sensor.AnalogSettings[devicetypeid].MeasurementTable.Measurements);
                }
            }
            // Runs even when Sensor is null, so bindings refresh after the base update.
            RaiseAllPropertiesChanged();
        }
    }
}

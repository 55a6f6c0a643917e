/*
 * Holds the settings for a sensor-database entry read over an external protocol. UpdateInputType
 * fills the sensor list from the database for the current InputType and resets ParamType to None
 * when it is no longer offered. UpdateSensor then loads the selected sensor's measurements for the
 * mapped device type.
 */
namespace Commander.Core.Schema.Helper.SensorDatabase.Input
{
    using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
    using Commander.Core.Schema.Helper.SensorDatabase.Constants;
    using Commander.Core.Schema.Helper.SensorDatabase.Settings.Param;
    using Commander.Core.Schema.Models;
    using System;

    public class SensorDatabaseInputExternalProtocolObject : SensorDatabaseBaseInputObject
    {
        public SensorDatabaseInputExternalProtocolObject(SchemaObject schema)
            : base(schema)
        {
            SensorType = MeasurementTableParameterSensorTypes.EXT;
        }
        internal override void UpdateInputType()
        {
            // The base update runs first. Then each database sensor whose external-protocol types
            // accept InputType is added with its label, and its parameter types are merged. Unlike
            // the analog input, a Counter input is not widened to CounterEncoder sensors.
            base.UpdateInputType();

            foreach (var k in SensorDatabaseListObject.Instance.SensorInfos)
            {
                if (k.ExternalProtocolTypes.InputTypes.ContainsKey(InputType))
                {
                    _basesensorinfolist.Add(k.ID, k.Label);
                    UpdateParamTypes(k.ParamTypes);
                }
            }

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
                byte devicetypeid = SensorDatabaseHelper.SwitchDeviceTypeID(Schema.DeviceTypeID);

                if (Sensor.ExternalProtocolSettings.ContainsKey(devicetypeid))
                {
                    foreach (var p in Sensor.ExternalProtocolSettings[devicetypeid].ExternalProtocol.ParamList)
                    {
                        switch (p.Index)
                        {
                            default:
                                break;
                        }
                    }
                }

                // Measurements are copied only when this device has external-protocol settings
                // with a measurement table. Shunt, holdback and subsensor values are not touched
                // here.
                if (Sensor.ExternalProtocolSettings.ContainsKey(devicetypeid) && Sensor.ExternalProtocolSettings[devicetypeid].MeasurementTable != null)
                {
                    UpdateMeasurements(Sensor.ExternalProtocolSettings[devicetypeid].MeasurementTable.Measurements);
                }
            }
            RaiseAllPropertiesChanged();
        }
    }
}

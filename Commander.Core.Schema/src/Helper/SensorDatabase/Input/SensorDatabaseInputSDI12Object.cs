/*
 * Input object for SDI-12 sensors. UpdateInputType keeps the shared sensors whose SDI-12 input
 * types include the current InputType, merges their parameter types and drops a parameter type no
 * longer offered. UpdateSensor then loads the chosen sensor's measurement table for this schema's
 * device, and each step finishes by raising change notifications for every property.
 */
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Settings.Param;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.SensorDatabase.Input
{
    public class SensorDatabaseInputSDI12Object : SensorDatabaseBaseInputObject
    {
        #region Properties

        public byte DeviceNumber { get; set; } = 1;
        #endregion

        #region Constructors

        public SensorDatabaseInputSDI12Object(SchemaObject schema) : base(schema)
        {
            SensorType = Helper.Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.SDI12;
        }

        #endregion

        #region Internal Methods

        internal override void UpdateInputType()
        {
            base.UpdateInputType();

            foreach (SensorDatabaseInfoObject sensor in SensorDatabaseListObject.Instance.SensorInfos)
            {
                // Only sensors listing the current InputType in their SDI-12 types are added, and
                // only those contribute parameter types.
                if (sensor.SDI12Types.InputTypes.ContainsKey(InputType))
                {
                    _basesensorinfolist.Add(sensor.ID, sensor.Label);

                    UpdateParamTypes(sensor.ParamTypes);
                }
            }

            // Resets ParamType to None when no qualifying sensor offers it, keeping the selection
            // within the list.
            if (!ParamTypesList.ContainsKey(ParamType))
            {
                ParamType = SensorDatabaseParamTypes.None;
            }

            RaiseAllPropertiesChanged();
        }
        #endregion

        #region Public Methods
        public override void UpdateSensor()
        {
            base.UpdateSensor();

            if (Sensor != null)
            {
                //read settings
                byte id = SensorDatabaseHelper.SwitchDeviceTypeID(Schema.DeviceTypeID);
                // Keyed by the id derived from the schema's device type. A sensor with no entry
                // for that id keeps its current measurements, while an entry present is read
                // without checking MeasurementTable for null.
                if (Sensor.SDI12Settings.ContainsKey(id))
                {
                    UpdateMeasurements(Sensor.SDI12Settings[id].MeasurementTable.Measurements);
                }
            }
            RaiseAllPropertiesChanged();
        }
        #endregion
    }
}

/*
 * Input object for SBP and MIO sensors. After the base class runs, UpdateInputType offers only the
 * shared sensors that support the current input type and merges their parameter types.
 * UpdateSensor then loads the measurement table that the chosen Sensor stores for this schema's
 * device. Both methods end by raising change notifications for all properties, so they can be
 * called in either order without leaving bound views stale.
 */
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Settings.Param;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.SensorDatabase.Input
{
    public class SensorDatabaseInputMelvatoObject : SensorDatabaseBaseInputObject
    {
        #region Properties

        public byte DeviceNumber { get; set; } = 1;
        #endregion

        #region Constructors

        public SensorDatabaseInputMelvatoObject(SchemaObject schema) : base(schema)
        {
            // Fixed to SBP even when the factory created this object for an MIO sensor type.
            SensorType = Helper.Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.SBP;
        }

        #endregion

        #region Internal Methods

        internal override void UpdateInputType()
        {
            base.UpdateInputType();

            foreach (SensorDatabaseInfoObject sensor in SensorDatabaseListObject.Instance.SensorInfos)
            {
                // A sensor qualifies only if its SBP input-type map has the current InputType as a
                // key, and only qualifying sensors contribute parameter types.
                if (sensor.SBPTypes.InputTypes.ContainsKey(InputType))
                {
                    _basesensorinfolist.Add(sensor.ID, sensor.Label);

                    UpdateParamTypes(sensor.ParamTypes);
                }
            }

            // Clears a previously selected parameter type that none of the qualifying sensors
            // offers, so the selection always refers to a listed entry.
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
                // Settings are keyed by the id that SwitchDeviceTypeID derives from the schema's
                // device type. A missing entry or a null table leaves the measurements untouched.
                if (Sensor.SBPSettings.ContainsKey(id))
                {
                    if (Sensor.SBPSettings[id].MeasurementTable != null)
                    {
                        UpdateMeasurements(Sensor.SBPSettings[id].MeasurementTable.Measurements);
                    }
                }
            }
            RaiseAllPropertiesChanged();
        }
        #endregion
    }
}

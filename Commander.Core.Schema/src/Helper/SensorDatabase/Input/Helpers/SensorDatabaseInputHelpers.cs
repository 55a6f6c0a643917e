/*
 * Maps a schema's device type together with a measurement-table sensor type or measurement to the
 * matching sensor-database input object or SensorDatabaseInputTypes value. CreateInputObject
 * chooses the concrete input class. The InputTypeFrom methods turn a single measurement into an
 * input type. All methods are static and keep no state. When a device or measurement has no case,
 * they return null or SensorDatabaseInputTypes.None, which callers must handle.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.SensorDatabase.Input.Helpers
{
    public class SensorDatabaseInputHelpers
    {
        #region Static Methods

        /// <summary>
        /// Returns null for Unknown and for any sensor type not listed. It also returns null for
        /// AIN, COUNT or WIND on a device other than MRL6, MRL7, MRL8 or MAE. For example, COUNT on
        /// MAE gives a SensorDatabaseInputMAEObject, while COUNT on any other unlisted device gives
        /// null.
        /// </summary>
        public static SensorDatabaseBaseInputObject CreateInputObject(SchemaObject schema, MeasurementTableParameterSensorTypes sensortype)
        {
            switch (sensortype)
            {
                // Unknown breaks out to the null return at the end.
                case MeasurementTableParameterSensorTypes.Unknown:
                    break;
                case MeasurementTableParameterSensorTypes.AIN:
                case MeasurementTableParameterSensorTypes.COUNT:
                case MeasurementTableParameterSensorTypes.WIND:
                    // Analog, counter and wind inputs share one class per device family, so only
                    // the device type decides here, and the sensor type is not passed to the
                    // constructor.
                    switch (schema.DeviceTypeID)
                    {
                        case DeviceConstants.DEV_BYTE_MRL6:
                        case DeviceConstants.DEV_BYTE_MRL7:
                        case DeviceConstants.DEV_BYTE_MRL8:
                            return new SensorDatabaseInputMRLObject(schema);
                        case DeviceConstants.DEV_BYTE_MAE:
                            return new SensorDatabaseInputMAEObject(schema);
                    }
                    // Reached only for an unlisted device, which ends in the null return.
                    break;
                // SBP and MIO both get the Melvato object, whose constructor sets SensorType to
                // SBP in either case.
                case MeasurementTableParameterSensorTypes.SBP:
                case MeasurementTableParameterSensorTypes.MIO:
                    return new SensorDatabaseInputMelvatoObject(schema) { };
                case MeasurementTableParameterSensorTypes.SDI12:
                    return new SensorDatabaseInputSDI12Object(schema) { };
                case MeasurementTableParameterSensorTypes.EXT:
                    return new SensorDatabaseInputExternalProtocolObject(schema);
            }
            return null;
        }

        /// <summary>
        /// MRL6, MRL7 and MRL8 share one mapping and MAE has another, and any other device or
        /// measurement yields None. For example, Analog3Type on MRL7 gives MRL7_Analog_N, on MAE it
        /// gives MRL_Analog, and Analog1Type on MRL7 gives None because only Analog1 and Analog2
        /// match there.
        /// </summary>
        public static SensorDatabaseInputTypes InputTypeFromAnalogInput(MeasurementTableParameterSensorMeasurements measurement, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MRL8:
                    switch (measurement)
                    {
                        case MeasurementTableParameterSensorMeasurements.Analog1:
                        case MeasurementTableParameterSensorMeasurements.Analog2:
                            return SensorDatabaseInputTypes.MRL7_Analog;
                        case MeasurementTableParameterSensorMeasurements.Analog3N:
                        case MeasurementTableParameterSensorMeasurements.Analog3Type:
                            return SensorDatabaseInputTypes.MRL7_Analog_N;
                        case MeasurementTableParameterSensorMeasurements.Analog4D:
                        case MeasurementTableParameterSensorMeasurements.Analog4Type:
                            return SensorDatabaseInputTypes.MRL7_Analog_D;
                    }
                    break;
                case DeviceConstants.DEV_BYTE_MAE:
                    switch (measurement)
                    {
                        case MeasurementTableParameterSensorMeasurements.Analog1Type:
                        case MeasurementTableParameterSensorMeasurements.Analog2Type:
                        case MeasurementTableParameterSensorMeasurements.Analog3Type:
                        case MeasurementTableParameterSensorMeasurements.Analog4Type:
                        case MeasurementTableParameterSensorMeasurements.Analog5Type:
                        case MeasurementTableParameterSensorMeasurements.Analog6Type:
                        case MeasurementTableParameterSensorMeasurements.Analog7Type:
                        case MeasurementTableParameterSensorMeasurements.Analog8Type:
                            return SensorDatabaseInputTypes.MRL_Analog;
                    }
                    break;
            }
            return SensorDatabaseInputTypes.None;
        }
        /// <summary>
        /// Takes no arguments, so every wind input maps to Wind whatever the device or measurement.
        /// </summary>
        public static SensorDatabaseInputTypes InputTypeFromWindInput()
        {
            return SensorDatabaseInputTypes.Wind;
        }

        /// <summary>
        /// MRL6 and MAE accept only Counter1 and Counter2. MRL7 and MRL8 also accept Counter and
        /// Counter2a, and they map Counter2ab to CounterEncoder. For example, Counter on MRL6 falls
        /// through to None.
        /// </summary>
        public static SensorDatabaseInputTypes InputTypeFromCounterInput(MeasurementTableParameterSensorMeasurements measurement, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                    switch (measurement)
                    {
                        case MeasurementTableParameterSensorMeasurements.Counter1:
                        case MeasurementTableParameterSensorMeasurements.Counter2:
                            return SensorDatabaseInputTypes.Counter;
                    }
                    break;
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MRL8:
                    switch (measurement)
                    {
                        case MeasurementTableParameterSensorMeasurements.Counter:
                        case MeasurementTableParameterSensorMeasurements.Counter1:
                            return SensorDatabaseInputTypes.Counter;
                        case MeasurementTableParameterSensorMeasurements.Counter2:
                        case MeasurementTableParameterSensorMeasurements.Counter2a:
                            return SensorDatabaseInputTypes.Counter;
                        case MeasurementTableParameterSensorMeasurements.Counter2ab:
                            return SensorDatabaseInputTypes.CounterEncoder;
                    }
                    break;
                case DeviceConstants.DEV_BYTE_MAE:
                    switch (measurement)
                    {
                        case MeasurementTableParameterSensorMeasurements.Counter1:
                        case MeasurementTableParameterSensorMeasurements.Counter2:
                            return SensorDatabaseInputTypes.Counter;
                    }
                    break;
            }
            return SensorDatabaseInputTypes.None;
        }
        #endregion
    }
}

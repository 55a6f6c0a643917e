/*
 * Bundles the analog setup, wiring and measurement table of one device type, each assigned after
 * construction. HasSubsensors collects the SensorMeasurement of each table entry. It reports true
 * only when the collected values include both Analog1 and Analog2, or both Analog1Type and
 * Analog2Type.
 */
using System;
using Commander.Core.Schema.Helper.SensorDatabase.Settings.Param;

namespace Commander.Core.Schema.Helper.SensorDatabase.Settings
{
    public class SensorDatabaseSettingsAnalog
    {
        public byte DeviceType { get; set; } = 255;

        public bool HasSubsensors
        {
            get
            {
                // MeasurementTable must be assigned before HasSubsensors is read, because it is
                // dereferenced here without a null check.
                if (MeasurementTable.Measurements.Count > 0)
                {
                    System.Collections.Generic.List<Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorMeasurements> MeasurementLis = new System.Collections.Generic.List<Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorMeasurements>();

                    foreach (var item in MeasurementTable.Measurements)
                    {
                        MeasurementLis.Add(item.Value.SensorMeasurement);
                    };

                    // Example: entries Analog1, Analog2 and a third give true. Entries Analog1 and
                    // Analog2Type give false, and so do two Analog1 entries, because a pair must
                    // be complete.
                    if (MeasurementLis.Count > 1)
                    {
                        if (MeasurementLis.Contains(Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorMeasurements.Analog1) && MeasurementLis.Contains(Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorMeasurements.Analog2))
                        {
                            return true;
                        }
                        if (MeasurementLis.Contains(Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorMeasurements.Analog1Type) && MeasurementLis.Contains(Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorMeasurements.Analog2Type))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public SensorDatabaseSettingsAnalog(byte devicetype)
        {
            DeviceType = devicetype;
        }

        public SensorDatabaseParamAnalog AnalogSetup { get; set; }
        public SensorDatabaseParamWiring Wiring { get; set; }
        public SensorDatabaseParamMeasurements MeasurementTable { get; set; }
    }
}

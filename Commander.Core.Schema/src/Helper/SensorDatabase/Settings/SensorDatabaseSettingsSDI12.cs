/*
 * Pairs the wiring and measurement table of one SDI12 device type. Both start null, and DeviceType
 * is taken from the constructor argument.
 */
using Commander.Core.Schema.Helper.SensorDatabase.Settings.Param;

namespace Commander.Core.Schema.Helper.SensorDatabase.Settings
{
    public class SensorDatabaseSettingsSDI12
    {
        public byte DeviceType { get; set; } = 255;

        public SensorDatabaseSettingsSDI12(byte devicetype)
        {
            DeviceType = devicetype;
        }

        public SensorDatabaseParamWiring Wiring { get; set; }
        public SensorDatabaseParamMeasurements MeasurementTable { get; set; }
    }
}

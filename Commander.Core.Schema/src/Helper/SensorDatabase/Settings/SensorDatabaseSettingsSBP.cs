/*
 * Pairs the wiring and measurement table of one SBP device type. Both start null, and DeviceType
 * is taken from the constructor.
 */
using Commander.Core.Schema.Helper.SensorDatabase.Settings.Param;

namespace Commander.Core.Schema.Helper.SensorDatabase.Settings
{
    public class SensorDatabaseSettingsSBP
    {
        public byte DeviceType { get; set; } = 255;

        public SensorDatabaseSettingsSBP(byte devicetype)
        {
            DeviceType = devicetype;
        }

        public SensorDatabaseParamWiring Wiring { get; set; }
        public SensorDatabaseParamMeasurements MeasurementTable { get; set; }
    }
}

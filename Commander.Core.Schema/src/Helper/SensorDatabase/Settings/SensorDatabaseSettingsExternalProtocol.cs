/*
 * Bundles the external-protocol parameters, wiring and measurement table of one device type. These
 * parts are plain properties left null until assigned, and DeviceType comes from the constructor.
 */
using Commander.Core.Schema.Helper.SensorDatabase.Settings.Param;

namespace Commander.Core.Schema.Helper.SensorDatabase.Settings
{
    public class SensorDatabaseSettingsExternalProtocol
    {
        public byte DeviceType { get; set; } = 255;

        public SensorDatabaseSettingsExternalProtocol(byte devicetype)
        {
            DeviceType = devicetype;
        }

        public SensorDatabaseParamExternalProtocol ExternalProtocol { get; set; }
        public SensorDatabaseParamWiring Wiring { get; set; }
        public SensorDatabaseParamMeasurements MeasurementTable { get; set; }
    }
}

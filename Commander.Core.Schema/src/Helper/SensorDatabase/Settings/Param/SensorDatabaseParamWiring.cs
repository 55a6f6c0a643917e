/*
 * Holds the wiring image string for one device type, whose number comes from the constructor.
 */
namespace Commander.Core.Schema.Helper.SensorDatabase.Settings.Param
{
    public class SensorDatabaseParamWiring
    {
        public byte DeviceType { get; set; } = 255;

        public SensorDatabaseParamWiring(byte devicetype)
        {
            DeviceType = devicetype;
        }

        public string Image { get; set; }
    }
}

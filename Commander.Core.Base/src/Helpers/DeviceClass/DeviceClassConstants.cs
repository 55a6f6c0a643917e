/*
 * Lists the single-letter ids stored for each device class, which DeviceClassHelper translates to
 * and from DeviceClass values.
 */
namespace Commander.Core.Base.Helpers.DeviceClass
{
	public class DeviceClassConstants
	{
		public const string DEVICECLASS_SENSOR                = "S";
		public const string DEVICECLASS_LOGGER                = "L";
		public const string DEVICECLASS_SMARTSENSOR           = "M";
		public const string DEVICECLASS_SENSOR_WITH_MEASLIST  = "A";
	}
}

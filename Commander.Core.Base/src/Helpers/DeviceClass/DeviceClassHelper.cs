/*
 * Translates between the single-letter device class ids and DeviceClass values in both directions,
 * and defaults to Sensor whenever an id or value is not recognised.
 */
namespace Commander.Core.Base.Helpers.DeviceClass
{
	public class DeviceClassHelper
	{
		#region Convert

		/// <summary>
		/// Matching is exact and case-sensitive, so a lowercase "s", an empty id and a null id all
		/// map to Sensor. Round-tripping an unknown id therefore yields "S".
		/// </summary>
		public static DeviceClass DeviceClassOfID(string id)
		{
			if (!string.IsNullOrEmpty(id))
			{
				switch (id)
				{
					case DeviceClassConstants.DEVICECLASS_SENSOR:
						return DeviceClass.Sensor;

					case DeviceClassConstants.DEVICECLASS_LOGGER:
						return DeviceClass.Logger;

					case DeviceClassConstants.DEVICECLASS_SMARTSENSOR:
						return DeviceClass.SmartSensor;

					case DeviceClassConstants.DEVICECLASS_SENSOR_WITH_MEASLIST:
						return DeviceClass.SensorWithMeasList;
				}
			}
			return DeviceClass.Sensor;
		}

		public static string IDOfDeviceClass(DeviceClass deviceclass)
		{
			switch (deviceclass)
			{
				case DeviceClass.Sensor:
					return DeviceClassConstants.DEVICECLASS_SENSOR;

				case DeviceClass.Logger:
					return DeviceClassConstants.DEVICECLASS_LOGGER;

				case DeviceClass.SmartSensor:
					return DeviceClassConstants.DEVICECLASS_SMARTSENSOR;

				case DeviceClass.SensorWithMeasList:
					return DeviceClassConstants.DEVICECLASS_SENSOR_WITH_MEASLIST;
			} 
			// Unlisted DeviceClass values are written as the Sensor id.
			return DeviceClassConstants.DEVICECLASS_SENSOR;
		}
		#endregion Convert
	}
}

/*
 * Gives the localized display name of a DeviceClass, the values that DeviceClassHelper produces
 * from the stored single-letter ids.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;

using Commander.Core.Base.Helpers.DeviceClass;

using Commander.Core.Lng;

namespace Commander.Core.Base.Converters
{
	public class DeviceClassValueConverter : MvxValueConverter<DeviceClass, string>
	{
		protected override string Convert(DeviceClass value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				// Sensor and SensorWithMeasList share one label, so the two classes cannot be told
				// apart by this text.
				case DeviceClass.Sensor:
				case DeviceClass.SensorWithMeasList:
					return LanguageMng.Instance.GetString("BaseSensor");

				case DeviceClass.Logger:
					return LanguageMng.Instance.GetString("BaseLogger");

				case DeviceClass.SmartSensor:
					return LanguageMng.Instance.GetString("BaseSmartSensor");

				// Other values show nothing.
				default:
					return "";
			}
		}
	}
}

/*
 * Maps each DataTypes value to the localized plural name of that kind of record, for labels that
 * refer to several items at once.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;

using Commander.Core.Base.Helpers.Database;

using Commander.Core.Lng;

namespace Commander.Core.Base.Converters
{
    public class DataTypePluralValueConverter : MvxValueConverter<DataTypes, string>
	{
		protected override string Convert(DataTypes value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				case DataTypes.TQMeasurement:
					return LanguageMng.Instance.GetString("DataTypeTracerMeasurements");

				case DataTypes.TQCalibrationSetup:
					return LanguageMng.Instance.GetString("DataTypeTracerCalibrationSetups");

				case DataTypes.TQSensorCalibration:
					return LanguageMng.Instance.GetString("DataTypeTracerSensorCalibrations");

				case DataTypes.TQSensor:
					return LanguageMng.Instance.GetString("DataTypeTracerSensors");

				case DataTypes.ProfilerMeasurement:
					return LanguageMng.Instance.GetString("DataTypeProfilerMeasurements");

				case DataTypes.ProfilerProfile:
					return LanguageMng.Instance.GetString("DataTypeProfilerProfiles");

				case DataTypes.Station:
					return LanguageMng.Instance.GetString("DataTypeStations");

				// Any value without a case yields an empty string. A newly added data type
				// therefore shows no label until a case is added here.
				default:
					return "";
			}
		}
	}
}

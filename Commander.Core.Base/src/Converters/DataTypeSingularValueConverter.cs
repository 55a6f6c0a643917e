/*
 * Maps each DataTypes value to a localized name for a single record of that kind, with the same
 * cases as DataTypePluralValueConverter.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;

using Commander.Core.Base.Helpers.Database;

using Commander.Core.Lng;

namespace Commander.Core.Base.Converters
{
	public class DataTypeSingularValueConverter : MvxValueConverter<DataTypes, string>
	{
		protected override string Convert(DataTypes value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				case DataTypes.TQMeasurement:
					return LanguageMng.Instance.GetString("DataTypeTracerMeasurements");

				case DataTypes.TQCalibrationSetup:
					return LanguageMng.Instance.GetString("DataTypeTracerCalibrationSetup");

				case DataTypes.TQSensorCalibration:
					return LanguageMng.Instance.GetString("DataTypeTracerSensorCalibration");

				case DataTypes.TQSensor:
					return LanguageMng.Instance.GetString("DataTypeTracerSensor");

				case DataTypes.ProfilerMeasurement:
					return LanguageMng.Instance.GetString("DataTypeProfilerMeasurement");

				case DataTypes.ProfilerProfile:
					return LanguageMng.Instance.GetString("DataTypeProfilerProfile");

				case DataTypes.Station:
					return LanguageMng.Instance.GetString("DataTypeStation");

				// Unlisted values give an empty string rather than a fallback name, so the label
				// simply stays blank.
				default:
					return "";
			}
		}
	}
}

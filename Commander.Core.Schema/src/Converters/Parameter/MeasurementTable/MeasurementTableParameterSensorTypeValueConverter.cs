/*
 * Maps a sensor type enum value to its localized display name with one resource lookup per member.
 * Unknown shares the ParameterUnknown key with the measurement converter. The parameter, target
 * type and culture are ignored, so the text depends only on the value and the active language
 * resources.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;

using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;

namespace Commander.Core.Schema.Converters.Parameter.MeasurementTable
{
    public class MeasurementTableParameterSensorTypeValueConverter : MvxValueConverter<MeasurementTableParameterSensorTypes, string>
    {
        protected override string Convert(MeasurementTableParameterSensorTypes value, Type targetType, object parameter, CultureInfo culture)
        {
            // Each named member has its own key, and no language-specific tag is appended, unlike
            // the system measurement titles.
            switch (value)
            {
                case MeasurementTableParameterSensorTypes.AIN:
                    return LanguageMng.Instance.GetString("MeasurementTableSensorTypeAnalogInput");
                case MeasurementTableParameterSensorTypes.WIND:
                    return LanguageMng.Instance.GetString("MeasurementTableSensorTypeWind");
                case MeasurementTableParameterSensorTypes.COUNT:
                    return LanguageMng.Instance.GetString("MeasurementTableSensorTypeCounter");
                case MeasurementTableParameterSensorTypes.SDI12:
                    return LanguageMng.Instance.GetString("MeasurementTableSensorTypeSDI12");
                case MeasurementTableParameterSensorTypes.SBP:
                    return LanguageMng.Instance.GetString("MeasurementTableSensorTypeMelvatoBusProtocol");
                case MeasurementTableParameterSensorTypes.MIO:
                    return LanguageMng.Instance.GetString("MeasurementTableSensorTypeMio");
                case MeasurementTableParameterSensorTypes.SYS:
                    return LanguageMng.Instance.GetString("MeasurementTableSensorTypeSystem");
                case MeasurementTableParameterSensorTypes.RECYC:
                    return LanguageMng.Instance.GetString("MeasurementTableSensorTypeRecycling");
                case MeasurementTableParameterSensorTypes.RECYCM:
                    return LanguageMng.Instance.GetString("MeasurementTableSensorTypeRecyclingM");
                case MeasurementTableParameterSensorTypes.GPS:
                    return LanguageMng.Instance.GetString("MeasurementTableSensorTypeGPS");
                case MeasurementTableParameterSensorTypes.EXT:
                    return LanguageMng.Instance.GetString("MeasurementTableSensorTypeEXT");
                case MeasurementTableParameterSensorTypes.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
            }

            // Fallback for values with no case above, such as an integer cast to the enum that
            // matches no named member.
            return "?";
        }
    }
}

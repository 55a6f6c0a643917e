/*
 * Decides whether a measurement table row should show its sensor number. It returns false when the
 * row's function is Off or its sensor type is one of five listed types, and true otherwise.
 */
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using MvvmCross.Converters;
using System;

namespace Commander.Core.Schema.Converters.Parameter.MeasurementTable
{
    public class MeasurementTableSensorNumberBoolVisibilityConverter : MvxValueConverter<MeasurementTableObject, Boolean>
    {
        protected override Boolean Convert(MeasurementTableObject value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Checked first, so an Off row is hidden whatever its sensor type.
            if (value.Function == MeasurementTableParameterFunctions.Off)
                return false;

            switch (value.SensorType)
            {
                case MeasurementTableParameterSensorTypes.Frequency:
                case MeasurementTableParameterSensorTypes.Period:
                case MeasurementTableParameterSensorTypes.SDI12_SerialString:
                case MeasurementTableParameterSensorTypes.SYS:
                case MeasurementTableParameterSensorTypes.GPS:
                    return false;

                // Every sensor type not among the five above shows the number when the function is
                // not Off.
                default:
                    return true;
            }
        }
    }
}

/*
 * Shows the moving-average setting, held as a byte count, as text for a binding. Only the counts
 * listed in the switch are recognised.
 */
namespace Commander.Core.Schema.Converters.Parameter.MeasurementTable
{
    using System;
    using System.Globalization;
    using Lng;
    using MvvmCross.Converters;

    public class MeasurementTableMovingAverageValueConverter : MvxValueConverter<byte, string>
    {
        protected override string Convert(byte value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // A count of 1 means no averaging, so it gets its own fixed text instead of the
                // count format.
                case 1:
                    return LanguageMng.Instance.GetString("MeasurementTableMovingAverageNone");
                case 5:
                case 12:
                case 24:
                case 48:
                case 96:
                    // An accepted count, e.g. 24, is passed as the only argument to the format
                    // string stored under MeasurementTableMovingAverageValues; any other byte,
                    // such as 0 or 10, gives "?".
                    return string.Format(LanguageMng.Instance.GetString("MeasurementTableMovingAverageValues"), value);
                default:
                    return "?";
            }
        }
    }
}

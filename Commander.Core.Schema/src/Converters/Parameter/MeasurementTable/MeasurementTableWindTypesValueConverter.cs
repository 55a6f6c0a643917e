/*
 * Converts a wind measurement type to localized text for bindings. It has keys for speed and
 * direction together, maximum speed with direction, speed alone and direction alone.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using MvvmCross.Converters;
using System;

namespace Commander.Core.Schema.Converters.Parameter.MeasurementTable
{
    public class MeasurementTableWindTypesValueConverter : MvxValueConverter<MeasurementTableWindTypes, String>
    {
        protected override String Convert(MeasurementTableWindTypes value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case MeasurementTableWindTypes.SpeedAndDirection:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.MeasurementTableWindTypeSpeedAndDirection));

                case MeasurementTableWindTypes.MaxSpeedAndDirection:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.MeasurementTableWindTypeMaxSpeedAndDirection));

                case MeasurementTableWindTypes.Speed:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.MeasurementTableWindTypeSpeed));

                case MeasurementTableWindTypes.Direction:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.MeasurementTableWindTypeDirection));

                // With no Unknown case, only the four listed types get readable text; everything
                // else is shown as a question mark.
                default:
                    return "?";
            }
        }
    }
}

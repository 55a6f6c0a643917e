/*
 * Maps a measurement table time base to localized text: None, Second, Minute, Hour and Day each
 * have their own key, and anything else shows a question mark. Unlike the settings converters
 * here, there is no case for an unknown value, so every value other than the five listed shows the
 * question mark.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using MvvmCross.Converters;
using System;
using System.Text;

namespace Commander.Core.Schema.Converters.Parameter.MeasurementTable
{
    public class MeasurementTableTimeBaseTypesValueConverter : MvxValueConverter<MeasurementTableTimeBaseTypes, String>
    {
        protected override String Convert(MeasurementTableTimeBaseTypes value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                // None has its own localized label rather than an empty string, so a row with no
                // time base still displays text.
                case MeasurementTableTimeBaseTypes.None:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.MeasurementTableTimeBaseNone));

                case MeasurementTableTimeBaseTypes.Second:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.MeasurementTableTimeBaseSecond));

                case MeasurementTableTimeBaseTypes.Minute:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.MeasurementTableTimeBaseMinute));

                case MeasurementTableTimeBaseTypes.Hour:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.MeasurementTableTimeBaseHour));

                case MeasurementTableTimeBaseTypes.Day:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.MeasurementTableTimeBaseDay));

                default:
                    return "?";
            }
        }
    }
}

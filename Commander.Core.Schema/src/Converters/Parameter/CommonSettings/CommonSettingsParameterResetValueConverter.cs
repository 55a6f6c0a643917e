/*
 * Renders the reset setting: Off as localized text, the two timed choices as a number followed by
 * the localized seconds unit, Unknown as the generic unknown text, and anything else as a question
 * mark.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using MvvmCross.Converters;
using System;

namespace Commander.Core.Schema.Converters.Parameter.CommonSettings
{
    public class CommonSettingsParameterResetValueConverter : MvxValueConverter<CommonSettingsParameterReset, String>
    {
        protected override String Convert(CommonSettingsParameterReset value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case CommonSettingsParameterReset.Off:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.BaseOff));

                case CommonSettingsParameterReset.S10:
                    // The 10 is hard coded in this case; with a unit text of s the result is 10 s,
                    // number first and one space before the unit.
                    return String.Format("{0} {1}", 10, LanguageMng.Instance.GetString(nameof(LanguageMng.LS.UnitTime_s)));

                case CommonSettingsParameterReset.S30:
                    // Same pattern with 30, giving 30 s for that unit text.
                    return String.Format("{0} {1}", 30, LanguageMng.Instance.GetString(nameof(LanguageMng.LS.UnitTime_s)));

                case CommonSettingsParameterReset.Unknown:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.ParameterUnknown));

                default:
                    return "?";
            }
        }
    }
}

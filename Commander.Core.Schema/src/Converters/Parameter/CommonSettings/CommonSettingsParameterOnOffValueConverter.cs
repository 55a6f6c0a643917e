/*
 * Renders an on/off setting as localized text through the shared BaseOff and BaseOn keys, the same
 * Off key the exposure lock converter uses. Unknown gets the generic unknown key and anything
 * unmatched gets a question mark.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using MvvmCross.Converters;
using System;

namespace Commander.Core.Schema.Converters.Parameter.CommonSettings
{
    public class CommonSettingsParameterOnOffValueConverter : MvxValueConverter<CommonSettingsParameterOnOff, String>
    {
        protected override String Convert(CommonSettingsParameterOnOff value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case CommonSettingsParameterOnOff.Off:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.BaseOff));

                case CommonSettingsParameterOnOff.On:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.BaseOn));

                case CommonSettingsParameterOnOff.Unknown:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.ParameterUnknown));

                // Only values other than Off, On and Unknown land here.
                default:
                    return "?";
            }
        }
    }
}

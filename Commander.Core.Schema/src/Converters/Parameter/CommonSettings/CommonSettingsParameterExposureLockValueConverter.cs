/*
 * Maps the exposure lock setting to localized display text for MvvmCross bindings. Each named
 * state reads a string from LanguageMng.Instance by a key built with nameof, and anything else
 * becomes a question mark.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using MvvmCross.Converters;
using System;

namespace Commander.Core.Schema.Converters.Parameter.CommonSettings
{
    public class CommonSettingsParameterExposureLockValueConverter : MvxValueConverter<CommonSettingsParameterExposureLock, String>
    {
        /// <summary>
        /// The culture argument is not used, and neither are targetType and parameter; the language
        /// comes from LanguageMng.Instance.
        /// </summary>
        protected override String Convert(CommonSettingsParameterExposureLock value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case CommonSettingsParameterExposureLock.Off:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.BaseOff));

                case CommonSettingsParameterExposureLock.Display:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.ParameterExposureLockDisplay));

                case CommonSettingsParameterExposureLock.DisplayData:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.ParameterExposureLockDisplayData));

                case CommonSettingsParameterExposureLock.Unknown:
                    return LanguageMng.Instance.GetString(nameof(LanguageMng.LS.ParameterUnknown));

                // Reached for values no case above matches, such as an integer cast to the enum
                // that equals none of the listed members.
                default:
                    return "?";
            }
        }
    }
}

/*
 * Produces display text for an OutputSettingsParameterInformation value in MvvmCross bindings:
 * each of the four value kinds has its own key, and Unknown uses the ParameterUnknown key shared
 * across these converters.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.OutputSettings
{
    public class OutputSettingsParameterInformationValueConverter : MvxValueConverter<OutputSettingsParameterInformation, string>
    {
        protected override string Convert(OutputSettingsParameterInformation value, Type targetType, object parameter, CultureInfo culture)
        {
            // Each case returns at once, so there is no fall-through; a member added to the enum
            // without a case here shows as "?".
            switch (value)
            {
                case OutputSettingsParameterInformation.MainValues:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterInformationMainValues");
                case OutputSettingsParameterInformation.SpecialValues:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterInformationSpecialValues");
                case OutputSettingsParameterInformation.AnalysisValues:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterInformationAnalysisValues");
                case OutputSettingsParameterInformation.AuxValues:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterInformationAuxValues");
                // ParameterUnknown is the same key that every converter here uses for its Unknown
                // member.
                case OutputSettingsParameterInformation.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    return "?";
            }
        }
    }
}

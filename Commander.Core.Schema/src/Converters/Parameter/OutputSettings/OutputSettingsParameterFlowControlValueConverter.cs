/*
 * Maps an OutputSettingsParameterFlowControl member to display text for MvvmCross bindings by
 * switching on it and fetching the matching key from LanguageMng.Instance; only the forward
 * direction is written here.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.OutputSettings
{
    public class OutputSettingsParameterFlowControlValueConverter : MvxValueConverter<OutputSettingsParameterFlowControl, string>
    {
        /// <summary>
        /// The result depends only on value; targetType, parameter and culture are not read, so the
        /// language comes from LanguageMng rather than from the binding's culture.
        /// </summary>
        protected override string Convert(OutputSettingsParameterFlowControl value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // BaseOff is a key that other converters here also use for their Off members, so
                // changing its text changes all of them.
                case OutputSettingsParameterFlowControl.Off:
                    return LanguageMng.Instance.GetString("BaseOff");
                case OutputSettingsParameterFlowControl.XonXoff:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterFlowControlXonXoff");
                case OutputSettingsParameterFlowControl.RTSCTS:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterFlowControlRTSCTS");
                case OutputSettingsParameterFlowControl.RTSlow:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterFlowControlRTSlow");
                case OutputSettingsParameterFlowControl.XoffXonBlocking:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterFlowControlXoffXonBlocking");
                case OutputSettingsParameterFlowControl.DFMRC:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterFlowControlDFMRC");
                case OutputSettingsParameterFlowControl.DFMTM:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterFlowControlDFMTM");
                case OutputSettingsParameterFlowControl.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // Unknown is a named member with its own key; only values outside the enum's named
                // members reach this fixed "?".
                default:
                    return "?";
            }
        }
    }
}

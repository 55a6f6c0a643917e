/*
 * Maps an OutputSettingsParameterWakeupSequence member to display text for MvvmCross bindings
 * through LanguageMng.Instance keys. Off shares the BaseOff key, and Unknown shares the
 * ParameterUnknown key, with the other converters.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.OutputSettings
{
    public class OutputSettingsParameterWakeupSequenceValueConverter : MvxValueConverter<OutputSettingsParameterWakeupSequence, string>
    {
        protected override string Convert(OutputSettingsParameterWakeupSequence value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case OutputSettingsParameterWakeupSequence.Off:
                    return LanguageMng.Instance.GetString("BaseOff");
                case OutputSettingsParameterWakeupSequence.Sync:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterWakeupSequenceSync");
                case OutputSettingsParameterWakeupSequence.Prefix:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterWakeupSequencePrefix");
                // PrefixSync is a member of its own with its own key; its text is not built from
                // the Prefix and Sync texts.
                case OutputSettingsParameterWakeupSequence.PrefixSync:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterWakeupSequencePrefixSync");
                case OutputSettingsParameterWakeupSequence.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    // Only values outside the named members reach this literal "?".
                    return "?";
            }
        }
    }
}

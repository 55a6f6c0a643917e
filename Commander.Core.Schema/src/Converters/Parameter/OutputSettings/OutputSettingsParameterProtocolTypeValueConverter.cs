/*
 * Gives MvvmCross bindings display text for an OutputSettingsParameterProtocolType value. Most
 * members map to a key of their own, fetched from LanguageMng.Instance; the three CompatibleRQ24
 * variants share one key and differ only in a letter appended in code.
 */
using System;
using System.Text;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.OutputSettings
{
    public class OutputSettingsParameterProtocolTypeValueConverter : MvxValueConverter<OutputSettingsParameterProtocolType, string>
    {
        /// <summary>
        /// CultureInfo is written with its namespace because System.Globalization is not imported
        /// here; culture, targetType and parameter are not read.
        /// </summary>
        protected override string Convert(OutputSettingsParameterProtocolType value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case OutputSettingsParameterProtocolType.Melvato:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterProtocolTypeMelvato");
                case OutputSettingsParameterProtocolType.Standard:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterProtocolTypeStandard");
                case OutputSettingsParameterProtocolType.MelvatoNew:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterProtocolTypeMelvatoNew");
                // The shared key's text is followed by a space and the letter, so if the lookup
                // returns "X", CompatibleRQ24_A becomes "X A" and CompatibleRQ24_C becomes "X C";
                // the letters are not looked up and stay the same in every language.
                case OutputSettingsParameterProtocolType.CompatibleRQ24_A:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterProtocolTypeCompatibleRQ24") + " " + "A";
                case OutputSettingsParameterProtocolType.CompatibleRQ24_B:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterProtocolTypeCompatibleRQ24") + " " + "B";
                case OutputSettingsParameterProtocolType.CompatibleRQ24_C:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterProtocolTypeCompatibleRQ24") + " " + "C";
                case OutputSettingsParameterProtocolType.Modbus:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterProtocolTypeModbus");
                // MelvatoOld and MelvatoNew are separate members from Melvato, and each has a
                // key of its own.
                case OutputSettingsParameterProtocolType.MelvatoOld:
                    return LanguageMng.Instance.GetString("OutputSettingsParameterProtocolTypeMelvatoOld");
                case OutputSettingsParameterProtocolType.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    // Values outside the named members get "?" without a lookup.
                    return "?";
            }
        }
    }
}

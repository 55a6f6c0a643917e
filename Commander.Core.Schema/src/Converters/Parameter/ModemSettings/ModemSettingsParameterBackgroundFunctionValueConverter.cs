/*
 * Maps a ModemSettingsParameterBackgroundFunction value to text for a binding. The three
 * TimeWindow variants have keys under ModemSettingsParameterBackgroundFunction. Plain IPCall and
 * Socket use the ConnectionTypeIPCall and ConnectionSocket keys, and Off and Unknown use the
 * shared BaseOff and ParameterUnknown keys.
 */
namespace Commander.Core.Schema.Converters.Parameter.ModemSettings
{
    using System;
    using System.Globalization;
    using Helper.Parameter.ModemSettings.Constants;
    using Lng;
    using MvvmCross.Converters;

    public class ModemSettingsParameterBackgroundFunctionValueConverter : MvxValueConverter<ModemSettingsParameterBackgroundFunction, string>
    {
        protected override string Convert(ModemSettingsParameterBackgroundFunction value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case ModemSettingsParameterBackgroundFunction.Off:
                    return LanguageMng.Instance.GetString("BaseOff");
                case ModemSettingsParameterBackgroundFunction.TimeWindow:
                    return LanguageMng.Instance.GetString("ModemSettingsParameterBackgroundFunctionTimeWindow");
                // TimeWindowIPCall and TimeWindowSocket each get a key of their own instead of
                // joining the TimeWindow text with the IPCall or Socket text.
                case ModemSettingsParameterBackgroundFunction.TimeWindowIPCall:
                    return LanguageMng.Instance.GetString("ModemSettingsParameterBackgroundFunctionTimeWindowIPCall");
                case ModemSettingsParameterBackgroundFunction.TimeWindowSocket:
                    return LanguageMng.Instance.GetString("ModemSettingsParameterBackgroundFunctionTimeWindowSocket");
                // IPCall and Socket read from the ConnectionTypeIPCall and ConnectionSocket keys,
                // so any change to those entries also changes these labels.
                case ModemSettingsParameterBackgroundFunction.IPCall:
                    return LanguageMng.Instance.GetString("ConnectionTypeIPCall");
                case ModemSettingsParameterBackgroundFunction.Socket:
                    return LanguageMng.Instance.GetString("ConnectionSocket");
                case ModemSettingsParameterBackgroundFunction.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // Other values give "?".
                default:
                    return "?";
            }
        }
    }
}

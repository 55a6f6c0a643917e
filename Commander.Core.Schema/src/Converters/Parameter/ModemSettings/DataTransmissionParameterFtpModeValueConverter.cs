/*
 * Turns the FTP transfer mode of a data transmission parameter (Active, Passive or Unknown) into
 * display text for a binding. Each text comes from a key lookup in LanguageMng.Instance, and
 * Unknown uses the shared ParameterUnknown key.
 */
namespace Commander.Core.Schema.Converters.Parameter.ModemSettings
{
    using System;
    using System.Globalization;
    using Helper.Parameter.ModemSettings.Constants;
    using Lng;
    using MvvmCross.Converters;

    public class DataTransmissionParameterFtpModeValueConverter : MvxValueConverter<DataTransmissionParameterFtpMode, string>
    {
        protected override string Convert(DataTransmissionParameterFtpMode value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case DataTransmissionParameterFtpMode.Active:
                    return LanguageMng.Instance.GetString("DataTransmissionParameterFtpModeActive");
                case DataTransmissionParameterFtpMode.Passive:
                    return LanguageMng.Instance.GetString("DataTransmissionParameterFtpModePassive");
                case DataTransmissionParameterFtpMode.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // Any other value gives "?" and involves no lookup.
                default:
                    return "?";
            }
        }
    }
}

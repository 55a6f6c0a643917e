/*
 * Converts a DataTransmissionParameterTargetServerType value to display text for an MvvmCross
 * binding. Http, Ftp, Https and Ftps each have their own DataTransmissionParameterTargetServerType
 * key in LanguageMng.Instance. Off and Unknown reuse the shared BaseOff and ParameterUnknown keys.
 */
namespace Commander.Core.Schema.Converters.Parameter.ModemSettings
{
    using System;
    using System.Globalization;
    using Helper.Parameter.ModemSettings.Constants;
    using Lng;
    using MvvmCross.Converters;

    public class DataTransmissionParameterTargetServerTypeValueConverter : MvxValueConverter<DataTransmissionParameterTargetServerType, string>
    {
        protected override string Convert(DataTransmissionParameterTargetServerType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Off maps to the shared BaseOff key rather than a server-type key, so it shows
                // the same text as the Off entries of the other converters here.
                case DataTransmissionParameterTargetServerType.Off:
                    return LanguageMng.Instance.GetString("BaseOff");
                case DataTransmissionParameterTargetServerType.Http:
                    return LanguageMng.Instance.GetString("DataTransmissionParameterTargetServerTypeHttp");
                case DataTransmissionParameterTargetServerType.Ftp:
                    return LanguageMng.Instance.GetString("DataTransmissionParameterTargetServerTypeFtp");
                // The secure variants have separate keys from Http and Ftp, so their labels can be
                // changed independently.
                case DataTransmissionParameterTargetServerType.Https:
                    return LanguageMng.Instance.GetString("DataTransmissionParameterTargetServerTypeHttps");
                case DataTransmissionParameterTargetServerType.Ftps:
                    return LanguageMng.Instance.GetString("DataTransmissionParameterTargetServerTypeFtps");
                case DataTransmissionParameterTargetServerType.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // Unlisted values return "?".
                default:
                    return "?";
            }
        }
    }
}

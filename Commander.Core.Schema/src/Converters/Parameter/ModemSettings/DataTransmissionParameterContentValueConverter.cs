/*
 * Maps a DataTransmissionParameterContent value (Data, Camera or Unknown) to the string a binding
 * shows. Each string is fetched from LanguageMng.Instance by key, and the converter parameter and
 * culture are not read.
 */
namespace Commander.Core.Schema.Converters.Parameter.ModemSettings
{
    using System;
    using System.Globalization;
    using Helper.Parameter.ModemSettings.Constants;
    using Lng;
    using MvvmCross.Converters;

    public class DataTransmissionParameterContentValueConverter : MvxValueConverter<DataTransmissionParameterContent, string>
    {
        protected override string Convert(DataTransmissionParameterContent value, Type targetType, object parameter, CultureInfo culture)
        {
            switch(value)
            {
                case DataTransmissionParameterContent.Data:
                    return LanguageMng.Instance.GetString("DataTransmissionParameterContentData");
                case DataTransmissionParameterContent.Camera:
                    return LanguageMng.Instance.GetString("DataTransmissionParameterContentCamera");
                case DataTransmissionParameterContent.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // Values outside the three cases return the placeholder "?" instead of a looked-up
                // string.
                default:
                    return "?";
            }
        }
    }
}

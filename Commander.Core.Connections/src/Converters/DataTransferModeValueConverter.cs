/*
 * Maps a ConnectionDataTransferMode to localized display text for MvvmCross bindings. Unlike the
 * other converters, it never returns an empty string.
 */
using Commander.Core.Connections.Helper.Constants;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Text;

namespace Commander.Core.Connections.Converters
{
    public class DataTransferModeValueConverter : MvxValueConverter<ConnectionDataTransferMode, string>
    {
        protected override string Convert(ConnectionDataTransferMode value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case ConnectionDataTransferMode.Blockwise:
                    return Core.Lng.LanguageMng.Instance.GetString("ConnectionDataTransferModeBlockwise");
                case ConnectionDataTransferMode.Streaming:
                    return Core.Lng.LanguageMng.Instance.GetString("ConnectionDataTransferModeStreaming");
                case ConnectionDataTransferMode.All:
                    return Core.Lng.LanguageMng.Instance.GetString("ConnectionDataTransferModeAll");
            }
            // Any value without a case, for example an undefined number cast to the enum, falls
            // back to the Blockwise text.
            return Core.Lng.LanguageMng.Instance.GetString("ConnectionDataTransferModeBlockwise");
        }
    }
}

/*
 * Maps each ConnectionType to its localized name for display through MvvmCross bindings. Each of
 * the six handled types has its own language key, looked up through the shared LanguageMng
 * instance every time the binding converts.
 */
using Commander.Core.Connections.Helper.Constants;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Text;

namespace Commander.Core.Connections.Converters
{
    public class ConnectionTypeValueConverter : MvxValueConverter<ConnectionType, string>
    {
        protected override string Convert(ConnectionType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case ConnectionType.Serial:
                    return Core.Lng.LanguageMng.Instance.GetString("ConnectionTypeSerial");
                case ConnectionType.Bluetooth:
                    return Core.Lng.LanguageMng.Instance.GetString("ConnectionTypeBluetooth");
                case ConnectionType.IPCall:
                    return Core.Lng.LanguageMng.Instance.GetString("ConnectionTypeIPCall");
                case ConnectionType.Socket:
                    return Core.Lng.LanguageMng.Instance.GetString("ConnectionTypeSocket");
                case ConnectionType.Modem:
                    return Core.Lng.LanguageMng.Instance.GetString("ConnectionTypeModem");
                case ConnectionType.Radio:
                    return Core.Lng.LanguageMng.Instance.GetString("ConnectionTypeRadio");
            }
            // Values with no case, including ConnectionType.None, produce an empty string, so an
            // unset type shows as a blank entry rather than a key name.
            return "";
        }
    }
}

/*
 * Supplies MvvmCross bindings with a localized name for each Port_Type: Convert switches on the
 * enum and fetches the string for a fixed key from the MelvatoLngMng singleton. Each of the six
 * named members has its own case, and a value made by casting an unlisted integer falls to default
 * and shows as empty text. A new Port_Type member needs both a case here and a resource key.
 */
using MvvmCross;
using MvvmCross.Converters;
using System;
using System.Globalization;
using Melvato.Core.Lng;
using Melvato.Core.Connection;

namespace Melvato.Core.Connection.Converters
{
    /// <summary>
    /// Converter PortType ValueConverter.
    /// </summary>
    public class PortTypeValueConverter : MvxValueConverter<Port_Type, string>
    {
        protected override string Convert(Port_Type value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case Port_Type.undefined:
                    return (MelvatoLngMng.Instance.GetString("PortTypeUndefined"));
                case Port_Type.Serial:
                    return (MelvatoLngMng.Instance.GetString("PortTypeSerial"));
                case Port_Type.USB:
                    return (MelvatoLngMng.Instance.GetString("PortTypeUSB"));
                case Port_Type.Bluetooth:
                    return (MelvatoLngMng.Instance.GetString("PortTypeBluetooth"));
                case Port_Type.NPort:
                    return (MelvatoLngMng.Instance.GetString("PortTypeNPort"));
                case Port_Type.com0com:
                    return (MelvatoLngMng.Instance.GetString("PortTypecom0com"));
                default:
                    return ("");

            }

        }
    }
}

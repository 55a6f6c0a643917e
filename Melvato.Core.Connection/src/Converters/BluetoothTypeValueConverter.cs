/*
 * Gives MvvmCross bindings a short localized label for a BluetoothType by looking up one resource
 * key per member in MelvatoLngMng. The undefined member reuses the PortTypeUndefined key that
 * PortTypeValueConverter also uses, so editing that text changes both. A cast value outside the
 * named members gives an empty string.
 */
using MvvmCross;
using MvvmCross.Converters;
using System;
using System.Globalization;
using Melvato.Core.Lng;


namespace Melvato.Core.Connection.Converters
{
    /// <summary>
    /// Converter BluetoothType ValueConverter.
    /// </summary>
    public class BluetoothTypeValueConverter : MvxValueConverter<BluetoothType, string>

    {
        protected override string Convert(BluetoothType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case BluetoothType.le:
                    return (MelvatoLngMng.Instance.GetString("BluetoothTypeBLEShort"));
                case BluetoothType.classic:
                    return (MelvatoLngMng.Instance.GetString("BluetoothTypeClassicShort"));
                case BluetoothType.undefined:
                    return (MelvatoLngMng.Instance.GetString("PortTypeUndefined"));
                default:
                    return ("");

            }

        }
    }
}

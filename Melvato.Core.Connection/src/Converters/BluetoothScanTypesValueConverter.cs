/*
 * Turns a BluetoothScanTypes value into display text for MvvmCross data binding. The framework
 * calls Convert with the bound enum, and each named member is looked up by a fixed resource key in
 * the MelvatoLngMng singleton, so the text follows whatever language that manager serves. A value
 * outside the four named members, which an integer cast can produce, yields an empty string rather
 * than an error.
 */
using MvvmCross;
using MvvmCross.Converters;
using System;
using System.Globalization;
using Melvato.Core.Lng;
using Melvato.Core.Connection.Helper.Bluetooth;

namespace Melvato.Core.Connection.Converters
{
    /// <summary>
    /// Converter BluetoothScanTypes ValueConverter.
    /// </summary>
    public class BluetoothScanTypesValueConverter : MvxValueConverter<BluetoothScanTypes, string>
    {
        /// <summary>
        /// Maps each scan type to a localized label through MelvatoLngMng.
        /// </summary>
        protected override string Convert(BluetoothScanTypes value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case BluetoothScanTypes.BLE_Classic:
                    return (MelvatoLngMng.Instance.GetString("BluetoothTypeBLEClassic"));
                case BluetoothScanTypes.BLE:
                    return (MelvatoLngMng.Instance.GetString("BluetoothTypeBLE"));
                case BluetoothScanTypes.Classic:
                    return (MelvatoLngMng.Instance.GetString("BluetoothTypeClassic"));
                case BluetoothScanTypes.Selection:
                    return (MelvatoLngMng.Instance.GetString("BluetoothTypeSelection"));
                default:
                    return ("");

            }

        }
    }
}

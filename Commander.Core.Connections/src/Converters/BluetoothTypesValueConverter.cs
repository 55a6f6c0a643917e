/*
 * Turns a BluetoothTypes value into localized display text for MvvmCross bindings. Each handled
 * value has its own language key.
 */
using Commander.Core.Connections.Helper.Constants;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Text;

namespace Commander.Core.Connections.Converters
{
    public class BluetoothTypesValueConverter : MvxValueConverter<BluetoothTypes, string>
    {
        protected override string Convert(BluetoothTypes value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case BluetoothTypes.Bluetooth:
                    return Core.Lng.LanguageMng.Instance.GetString("BluetoothTypeClassic");
                case BluetoothTypes.BluetoothLE:
                    return Core.Lng.LanguageMng.Instance.GetString("BluetoothTypeBLE");
            }
            // Any value without a case, such as POWERSPP, shows as an empty string.
            return "";
        }
    }
}

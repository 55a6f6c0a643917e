/*
 * Turns a connection type into its localized display name for MvvmCross bindings, looking up each
 * listed value by a fixed resource key in the shared language manager.
 */
using System;
using MvvmCross.Converters;

using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Lng;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
    /// <summary>
    /// Maps connection types to localized names. Any other value gives an empty string.
    /// </summary>
    public class TQConnectionTypeValueConverter : MvxValueConverter<TQConnectionTypes, string>
    {
        protected override string Convert(TQConnectionTypes value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                // Classic Bluetooth and BLE use separate keys, so the two stay distinguishable in
                // the displayed text.
                case TQConnectionTypes.BluetoothClassic:
                    return LanguageMng.Instance.GetString("BluetoothTypeClassic");
                case TQConnectionTypes.BluetoothLE:
                    return LanguageMng.Instance.GetString("BluetoothTypeBLE");
                case TQConnectionTypes.Radio:
                    return LanguageMng.Instance.GetString("ConnectionRadio");
                case TQConnectionTypes.USB:
                    return LanguageMng.Instance.GetString("PortTypeUSB");
                // None gets the generic undefined text rather than an empty string, so an unset
                // connection still shows a visible label.
                case TQConnectionTypes.None:
                    return LanguageMng.Instance.GetString("BaseUndefined");
            }
            return "";
        }
    }
}

/*
 * Gives the localized display name of each TargetDevices value. Each member has its own resource
 * key, formed as TargetDevice plus the member name, except RadarDevice, which uses
 * TargetDeviceRadar. It pairs with TargetDeviceInfoValueConverter, which adds the model list or
 * hint for the same value.
 */
using System;
using System.Globalization;
using System.Text;
using MvvmCross.Converters;
using Commander.Core.Lng;
using Commander.Core.Communication.Helpers.Constants;

namespace Commander.Core.Communication.Converters
{
    public class TargetDeviceValueConverter : MvxValueConverter<TargetDevices, string>
    {
        protected override string Convert(TargetDevices value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case TargetDevices.MRL:
                    return LanguageMng.Instance.GetString("TargetDeviceMRL");
                case TargetDevices.RadarDevice:
                    return LanguageMng.Instance.GetString("TargetDeviceRadar");
                case TargetDevices.RQADMS:
                    return LanguageMng.Instance.GetString("TargetDeviceRQADMS");
                case TargetDevices.Logger:
                    return LanguageMng.Instance.GetString("TargetDeviceLogger");
                case TargetDevices.Sensor:
                    return LanguageMng.Instance.GetString("TargetDeviceSensor");
                case TargetDevices.Modbus:
                    return LanguageMng.Instance.GetString("TargetDeviceModbus");
                case TargetDevices.Check:
                    return LanguageMng.Instance.GetString("TargetDeviceCheck");
                // An integer cast to TargetDevices that matches no member gives an empty string
                // instead of throwing.
                default:
                    return "";
            }
        }
    }
}

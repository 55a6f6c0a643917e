/*
 * Supplies a short hint for each TargetDevices value, shown beside the device name. It is mostly a
 * bracketed list of model names. The model names are fixed literals; only the RQADMS, Modbus and
 * Check texts come from LanguageMng.
 */
using System;
using System.Globalization;
using System.Text;
using MvvmCross.Converters;
using Commander.Core.Lng;
using Commander.Core.Communication.Helpers.Constants;

namespace Commander.Core.Communication.Converters
{
    public class TargetDeviceInfoValueConverter : MvxValueConverter<TargetDevices, string>
    {
        protected override string Convert(TargetDevices value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case TargetDevices.MRL:
                    // For example, MRL becomes "(MRL-6, MRL-7)".
                    return string.Format("({0}, {1})", "MRL-6", "MRL-7");
                case TargetDevices.RadarDevice:
                    return string.Format("({0}, {1}, {2}, {3})", "RQ-30", "RG-30", "SQ-X", "SV-a");
                case TargetDevices.RQADMS:
                    return string.Format("({0})", LanguageMng.Instance.GetString("TargetDeviceRQADMS"));
                case TargetDevices.Logger:
                    // Logger lists both MRL models plus the localized RQADMS text, giving "(MRL-6,
                    // MRL-7, " followed by that text and ")".
                    return string.Format("({0}, {1}, {2})", "MRL-6", "MRL-7", LanguageMng.Instance.GetString("TargetDeviceRQADMS"));
                case TargetDevices.Sensor:
                    // The format has five placeholders, one for each model name passed.
                    return string.Format("({0}, {1}, {2}, {3}, {4})", "RQ-30", "RG-30", "SQ-X", "SV-a", "SPA-2");
                case TargetDevices.Modbus:
                    return string.Format("({0})", LanguageMng.Instance.GetString("TargetDeviceModbusInfo"));
                case TargetDevices.Check:
                    // Check has no brackets. It joins the baud-rate and parity/stop-bits labels
                    // with a comma, naming what is checked rather than which models.
                    return  string.Format("{0}, {1}", LanguageMng.Instance.GetString("ConnectionBaudRate"), LanguageMng.Instance.GetString("ConnectionParityStopBits"));
                // Integers cast to TargetDevices that match no member give an empty hint.
                default:
                    return "";
            }
        }
    }
}

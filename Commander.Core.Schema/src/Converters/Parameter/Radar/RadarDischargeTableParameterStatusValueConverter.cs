/*
 * Gives the discharge table status of a radar, off, theoretical or calibrated, a localized label
 * for display through bindings.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarDischargeTable.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarDischargeTableParameterStatusValueConverter : MvxValueConverter<RadarDischargeTableParameterStatus, string>
    {
        protected override string Convert(RadarDischargeTableParameterStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Off reads the generic BaseOff key, which the aux status, analog output status
                // and digital output function converters also use, while the other states read
                // table-specific keys.
                case RadarDischargeTableParameterStatus.Off:
                    return LanguageMng.Instance.GetString("BaseOff");
                case RadarDischargeTableParameterStatus.Theoretical:
                    return LanguageMng.Instance.GetString("RadarDischargeTableParameterStatusTheoretical");
                case RadarDischargeTableParameterStatus.Calibrated:
                    return LanguageMng.Instance.GetString("RadarDischargeTableParameterStatusCalibrated");
                case RadarDischargeTableParameterStatus.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    // Any value without a named case returns a literal question mark.
                    return "?";
            }
        }
    }
}

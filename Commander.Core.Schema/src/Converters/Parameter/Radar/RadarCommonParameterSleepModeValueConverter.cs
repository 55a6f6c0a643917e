/*
 * Translates the radar sleep mode setting into localized text for MvvmCross bindings, covering the
 * two Modbus modes, Standard and Unknown.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.Parameter.Radar
{
    public class RadarCommonParameterSleepModeValueConverter : MvxValueConverter<RadarCommonParameterSleepMode, string>
    {
        protected override string Convert(RadarCommonParameterSleepMode value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Each Modbus mode has its own key, so the fast and slow variants can be worded
                // differently per language.
                case RadarCommonParameterSleepMode.ModbusFast:
                    return LanguageMng.Instance.GetString("RadarCommonParameterSleepModeModbusFast");
                case RadarCommonParameterSleepMode.ModbusSlow:
                    return LanguageMng.Instance.GetString("RadarCommonParameterSleepModeModbusSlow");
                case RadarCommonParameterSleepMode.Standard:
                    return LanguageMng.Instance.GetString("RadarCommonParameterSleepModeStandard");
                case RadarCommonParameterSleepMode.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                // Values with no case here give a question mark instead of a lookup.
                default:
                    return "?";
            }
        }
    }
}

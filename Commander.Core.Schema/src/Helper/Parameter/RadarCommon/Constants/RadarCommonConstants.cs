/*
 * Holds the default values and input limits for the shared radar parameters. These are the enum
 * defaults for each setting, plus bounds for the measurement interval, the SDI-12 address pattern
 * and length, and the range of the area correction.
 */
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;

namespace Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants
{
    public class RadarCommonConstants
    {
        public const RadarCommonParameterMeasurementTrigger MEASUREMENTTRIGGER_DEFAULT = RadarCommonParameterMeasurementTrigger.Interval;

        public const int MEASUREMENTINTERVAL_DEFAULT = 20;

        public const int MEASUREMENTINTERVAL_MINIMUM = 1;

        public const int MEASUREMENTINTERVAL_MAXIMUM = 18000;

        /// <summary>
        /// Five characters is just enough for the largest allowed interval, 18000, so this length
        /// bound and the MAXIMUM bound agree.
        /// </summary>
        public const int MEASUREMENTINTERVAL_MAXLENGTH = 5;

        public const RadarCommonParameterChannelType CHANNELTYPE_DEFAULT = RadarCommonParameterChannelType.Open;

        public const string SDI12ADDRESS_DEFAULT = "0";

        public static string SDI12ADDRESS_REGEX = "^[A-Za-z0-9]+$";

        /// <summary>
        /// Combined with the pattern above, which accepts only letters and digits, this limit
        /// allows exactly one alphanumeric character, such as the default "0".
        /// </summary>
        public const int SDI12ADDRESS_MAXLENGTH = 1;

        public const CommonSettingsParameterNoYes WVPRIORITY_DEFAULT = CommonSettingsParameterNoYes.No;

        public const double AREACORRECTION_DEFAULT = 0.0;

        public const double AREACORRECTION_MINIMUM = -99999.99;

        public const double AREACORRECTION_MAXIMUM = 999999.99;

        public const RadarCommonParameterResetBehavior RESETBEHAVIOR_DEFAULT = RadarCommonParameterResetBehavior.HardReset;

        public const RadarCommonParameterSleepMode SLEEPMODE_DEFAULT = RadarCommonParameterSleepMode.Standard;

        public const RadarCommonParameterInclinationMeasurement INCLINATIONMEASUREMENT_DEFAULT = RadarCommonParameterInclinationMeasurement.FirstMeasurement;

        public const CommonSettingsParameterOnOff TOTALDISCHARGEVOLUMESTATUS_DEFAULT = CommonSettingsParameterOnOff.Off;
    }
}

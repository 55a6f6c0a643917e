/*
 * Holds default values and limits for the common settings. The enum defaults are the fallbacks the
 * parameter helpers return or re-encode for unmatched input. Time-like intervals are kept as
 * colon-separated strings, and numeric settings have minimum, maximum and input-length values.
 */
namespace Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants
{
    public class CommonSettingsConstants
    {
        public const string STATIONNUMBER_DEFAULT = "";
        public const string STATIONLABEL_DEFAULT = "";

        /// <summary>
        /// Every measurement-trigger table for RX and MAE devices must have a case for this value.
        /// Otherwise the encoder's default branch calls itself without end.
        /// </summary>
        public const CommonSettingsParameterMeasurementTriggers MEASUREMENTTRIGGER_DEFAULT = CommonSettingsParameterMeasurementTriggers.Interval;

        public const string MEASUREMENTINTERVAL_DEFAULT = "";
        public const string MEASUREMENTINTERVAL_MINIMUM = "00:00:01";
        public const string MEASUREMENTINTERVAL_MAXIMUM = "12:00:00";

        public const string STORAGEINTERVAL_DEFAULT = "";
        /// <summary>
        /// The storage interval and the statistics interval share a lower bound of 00:00:10, above
        /// the measurement interval's 00:00:01. All three share the 12:00:00 upper bound.
        /// </summary>
        public const string STORAGEINTERVAL_MINIMUM = "00:00:10";
        public const string STORAGEINTERVAL_MAXIMUM = "12:00:00";

        public const string INTERVALSTATISTICSFUNCTION_DEFAULT = "";
        public const string INTERVALSTATISTICSFUNCTION_MINIMUM = "00:00:10";
        public const string INTERVALSTATISTICSFUNCTION_MAXIMUM = "12:00:00";

        public const int SOMMERID_DEFAULT = 0;
        public const int SOMMERID_MINIMUM = 0;
        public const int SOMMERID_MAXIMUM = 99999999;

        public const byte LANGUAGE_DEFAULT = 1;

        public const CommonSettingsParameterDecimalSeparator DECIMALSEPARATOR_DEFAULT = CommonSettingsParameterDecimalSeparator.Dot;

        /// <summary>
        /// The default equals the maximum, 250. MAXLENGTH 3 matches the digit count of 250.
        /// </summary>
        public const int BLOCKSIZEDATALOAD_DEFAULT = 250;
        public const int BLOCKSIZEDATALOAD_MINIMUM = 50;
        public const int BLOCKSIZEDATALOAD_MAXIMUM = 250;
        public const int BLOCKSIZEDATALOAD_MAXLENGTH = 3;

        /// <summary>
        /// A double range from 5 to 11, with the default of 9.5 inside it.
        /// </summary>
        public const double INTERNALLOWVOLTAGEDISCONNECT_DEFAULT = 9.5;
        public const double INTERNALLOWVOLTAGEDISCONNECT_MINIMUM = 5;
        public const double INTERNALLOWVOLTAGEDISCONNECT_MAXIMUM = 11;

        public const CommonSettingsParameterOnOff SOMMERXFWITHBOM_DEFAULT = CommonSettingsParameterOnOff.On;

        public const CommonSettingsParameterExposureLock EXPOSURELOCK_DEFAULT = CommonSettingsParameterExposureLock.Off;

        public const CommonSettingsParameterLCDContrast LCDCONTRAST_DEFAULT = CommonSettingsParameterLCDContrast.Low;

        public const int LCDBRIGHTNESS_DEFAULT = 40;
        public const int LCDBRIGHTNESS_MINIMUM = 0;
        public const int LCDBRIGHTNESS_MAXIMUM = 3000;
        public const int LCDBRIGHTNESS_MAXLENGTH = 3;

        public const CommonSettingsParameterOnOff NETWORKSCANEXTENSION_DEFAULT = CommonSettingsParameterOnOff.Off;

        public const CommonSettingsParameterReset X20RESET_DEFAULT = CommonSettingsParameterReset.Off;

        /// <summary>
        /// Fallback for the on/off helpers. Off maps to byte 1, so unmatched input encodes as 1.
        /// </summary>
        public const CommonSettingsParameterOnOff ONOFF_DEFAULT = CommonSettingsParameterOnOff.Off;

        public const CommonSettingsParameterSupply SUPPLY_DEFAULT = CommonSettingsParameterSupply.Switched;
        
        public const CommonSettingsParameterNoYes NOYES_DEFAULT = CommonSettingsParameterNoYes.No;
    }
}

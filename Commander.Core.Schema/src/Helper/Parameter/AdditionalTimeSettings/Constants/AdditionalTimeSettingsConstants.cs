/*
 * Holds default, minimum and maximum values for a group of time-related parameters, plus a maximum
 * length for each integer one. The class has only constants, so callers read them directly without
 * an instance.
 */
namespace Commander.Core.Schema.Helper.Parameter.AdditionalTimeSettings.Constants
{
    public class AdditionalTimeSettingsConstants
    {
        /// <summary>
        /// Time-of-day bounds are strings in hours:minutes:seconds form, not counts of seconds.
        /// </summary>
        public const string SUMRESETTIME_DEFAULT = "";
        public const string SUMRESETTIME_MINIMUM = "00:00:00";
        public const string SUMRESETTIME_MAXIMUM = "24:00:01";

        /// <summary>
        /// Each MAXLENGTH equals the digit count of its maximum: 31 has two digits, so 2.
        /// </summary>
        public const int MONTHLYRESETDAY_DEFAULT = 1;      
        public const int MONTHLYRESETDAY_MINIMUM = 1;      
        public const int MONTHLYRESETDAY_MAXIMUM = 31;  
        public const int MONTHLYRESETDAY_MAXLENGTH = 2;  

        /// <summary>
        /// Unlike the reset-time bounds, this range ends at 23:59:59.
        /// </summary>
        public const string CONDITIONALSTORAGEINTERVAL_DEFAULT = "";
        public const string CONDITIONALSTORAGEINTERVAL_MINIMUM = "00:00:00";
        public const string CONDITIONALSTORAGEINTERVAL_MAXIMUM = "23:59:59";

        /// <summary>
        /// Minimum and default coincide at 5; the maximum 250 has three digits.
        /// </summary>
        public const int MINHOLDONMESSAGE_DEFAULT = 5;
        public const int MINHOLDONMESSAGE_MINIMUM = 5;
        public const int MINHOLDONMESSAGE_MAXIMUM = 250;
        public const int MINHOLDONMESSAGE_MAXLENGTH = 3;
        
        /// <summary>
        /// Default and minimum are both 0; the maximum 240 has three digits.
        /// </summary>
        public const int MAXHOLDONMESSAGE_DEFAULT = 0;
        public const int MAXHOLDONMESSAGE_MINIMUM = 0;
        public const int MAXHOLDONMESSAGE_MAXIMUM = 240;
        public const int MAXHOLDONMESSAGE_MAXLENGTH = 3;

        public const int HOLDCOM1_DEFAULT = 8;
        public const int HOLDCOM1_MINIMUM = 1;
        public const int HOLDCOM1_MAXIMUM = 30;
        public const int HOLDCOM1_MAXLENGTH = 2;

        public const string LOGGERREBOOTTIME_DEFAULT = "";
        public const string LOGGERREBOOTTIME_MINIMUM = "00:00:00";
        public const string LOGGERREBOOTTIME_MAXIMUM = "24:00:01";

        /// <summary>
        /// The default 1000 lies within 500 to 2000; the maximum's four digits give MAXLENGTH 4.
        /// </summary>
        public const int WINDSPEEDMEASUREMENTDURATION_DEFAULT = 1000;
        public const int WINDSPEEDMEASUREMENTDURATION_MINIMUM = 500;
        public const int WINDSPEEDMEASUREMENTDURATION_MAXIMUM = 2000;
        public const int WINDSPEEDMEASUREMENTDURATION_MAXLENGTH = 4;

        /// <summary>
        /// All three measurement-interval groups share the same bounds, from one second up to
        /// twelve hours.
        /// </summary>
        public const string MEASUREMENTINTERVALWIND_DEFAULT = "";
        public const string MEASUREMENTINTERVALWIND_MINIMUM = "00:00:01";
        public const string MEASUREMENTINTERVALWIND_MAXIMUM = "12:00:00";

        public const string MEASUREMENTINTERVALRS485_DEFAULT = "";
        public const string MEASUREMENTINTERVALRS485_MINIMUM = "00:00:01";
        public const string MEASUREMENTINTERVALRS485_MAXIMUM = "12:00:00";

        public const string MEASUREMENTINTERVALSDI12_DEFAULT = "";
        public const string MEASUREMENTINTERVALSDI12_MINIMUM = "00:00:01";
        public const string MEASUREMENTINTERVALSDI12_MAXIMUM = "12:00:00";
    }
}

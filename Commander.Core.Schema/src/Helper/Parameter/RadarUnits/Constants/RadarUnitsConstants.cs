/*
 * Holds compile-time defaults and limits for radar measurement display settings. For each quantity
 * it gives a default unit, plus a default, minimum and maximum number of decimal places and a
 * field length for entering that number.
 */
namespace Commander.Core.Schema.Helper.Parameter.RadarUnits.Constants
{
    public class RadarUnitsConstants
    {
        /// <summary>
        /// The auxiliary unit is free text of at most 6 characters and defaults to empty, while the
        /// other quantities take a byte unit value.
        /// </summary>
        public const string AUX_UNIT_DEFAULT = "";
        public const int AUX_UNIT_MAXLENGTH = 6;

        /// <summary>
        /// Each decimals default lies within its quantity's minimum and maximum; here 1 falls
        /// within 0 to 6.
        /// </summary>
        public const byte AUX_DECIMALS_DEFAULT = 1;
        public const byte AUX_DECIMALS_MINIMUM = 0;
        public const byte AUX_DECIMALS_MAXIMUM = 6;

        /// <summary>
        /// One character is enough because every decimals maximum in this class is a single digit,
        /// 6 or 3.
        /// </summary>
        public const int AUX_DECIMALS_MAXLENGTH = 1;

        public const byte LEVEL_UNIT_DEFAULT = 2;

        public const byte LEVEL_DECIMALS_DEFAULT = 1;
        public const byte LEVEL_DECIMALS_MINIMUM = 0;
        public const byte LEVEL_DECIMALS_MAXIMUM = 6;

        public const int LEVEL_DECIMALS_MAXLENGTH = 1;

        public const byte VELOCITY_UNIT_DEFAULT = 2;

        public const byte VELOCITY_DECIMALS_DEFAULT = 3;
        public const byte VELOCITY_DECIMALS_MINIMUM = 0;
        public const byte VELOCITY_DECIMALS_MAXIMUM = 6;

        public const int VELOCITY_DECIMALS_MAXLENGTH = 1;

        public const byte DISCHARGE_UNIT_DEFAULT = 2;

        public const byte DISCHARGE_DECIMALS_DEFAULT = 3;
        public const byte DISCHARGE_DECIMALS_MINIMUM = 0;
        public const byte DISCHARGE_DECIMALS_MAXIMUM = 6;

        public const int DISCHARGE_DECIMALS_MAXLENGTH = 1;

        public const byte TOTALDISCHARGEVOLUME_UNIT_DEFAULT = 2;

        /// <summary>
        /// Total discharge volume defaults to no decimals and is capped at 3, narrower than the 0
        /// to 6 range the other quantities use.
        /// </summary>
        public const byte TOTALDISCHARGEVOLUME_DECIMALS_DEFAULT = 0;
        public const byte TOTALDISCHARGEVOLUME_DECIMALS_MINIMUM = 0;
        public const byte TOTALDISCHARGEVOLUME_DECIMALS_MAXIMUM = 3;

        public const int TOTALDISCHARGEVOLUME_DECIMALS_MAXLENGTH = 1;

        public const byte AREA_UNIT_DEFAULT = 2;

        public const byte AREA_DECIMALS_DEFAULT = 2;
        public const byte AREA_DECIMALS_MINIMUM = 0;
        public const byte AREA_DECIMALS_MAXIMUM = 6;

        public const int AREA_DECIMALS_MAXLENGTH = 1;
    }
}

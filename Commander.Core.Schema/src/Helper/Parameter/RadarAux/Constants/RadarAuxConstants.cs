/*
 * Default values and allowed ranges for the radar auxiliary input settings: mean value count,
 * status, supply, warm-up time, input span and the input value. The maximum-length values match
 * the digit counts of the integer maximums, since 120 and 255 each have three digits. The double
 * ranges allow two decimal places.
 */
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;

namespace Commander.Core.Schema.Helper.Parameter.RadarAux.Constants
{
    public class RadarAuxConstants
    {
        public const int MEANVALUENUMBER_DEFAULT = 1;
        public const int MEANVALUENUMBER_MINIMUM = 1;
        public const int MEANVALUENUMBER_MAXIMUM = 120;
        public const int MEANVALUENUMBER_MAXLENGTH = 3;

        public const RadarAuxParameterStatus STATUS_DEFAULT = RadarAuxParameterStatus.Off;

        public const CommonSettingsParameterSupply SUPPLY_DEFAULT = CommonSettingsParameterSupply.Switched;

        public const int WARMUPTIME_DEFAULT = 3;
        public const int WARMUPTIME_MINIMUM = 0;
        public const int WARMUPTIME_MAXIMUM = 255;
        public const int WARMUPTIME_MAXLENGTH = 3;

        public const double INPUTSPAN_DEFAULT = 100;
        public const double INPUTSPAN_MINIMUM = -99999.99;
        public const double INPUTSPAN_MAXIMUM = 999999.99;

        public const double INPUTVALUE_DEFAULT = -20;
        public const double INPUTVALUE_MINIMUM = -99999.99;
        public const double INPUTVALUE_MAXIMUM = 999999.99;

    }
}

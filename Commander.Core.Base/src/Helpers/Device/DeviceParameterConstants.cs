/*
 * Groups four switch label strings; the SW values contain a space and a zero-padded two-digit
 * number.
 */
namespace Commander.Core.Base.Helpers.Device
{
    public class DeviceParameterConstants
    {
        public const string MRL_SWITCH_X21 = "X21";
        public const string MRL_SWITCH_SW1 = "SW 01";
        public const string MRL_SWITCH_SW2 = "SW 02";
        public const string MRL_SWITCH_SW3 = "SW 03";
    }
}

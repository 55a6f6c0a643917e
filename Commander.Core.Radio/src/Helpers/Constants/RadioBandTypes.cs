/*
 * Band categories a radio setting can belong to, with None as zero.
 */
namespace Commander.Core.Radio.Helpers.Constants
{
    public enum RadioBandTypes
    {
        None,
        ShortRangeDevices,
        Alarms,
        SocialAlarms,
        Cellular
    }
}

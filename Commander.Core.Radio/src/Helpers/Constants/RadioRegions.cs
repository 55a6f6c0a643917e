/*
 * Regions numbered 0 to 4, with All set apart at 0xFF.
 */
namespace Commander.Core.Radio.Helpers.Constants
{
    public enum RadioRegions
    {
        None = 0,
        DACH,
        EU,
        NorthAmerica,
        India,
        All = 0xFF
    }
}

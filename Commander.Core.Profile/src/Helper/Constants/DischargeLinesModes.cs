/*
 * Modes for placing discharge lines. The values are implicit, starting at zero.
 */
namespace Commander.Core.Profile.Helper.Constants
{
    public enum DischargeLinesModes
    {
		Standard,
		Division,
		MouseMove,
    }
}

/*
 * Fluorescence modes numbered 0 to 4 explicitly, with None as zero.
 */
namespace Commander.Core.Base.Helpers.TQ
{
	public enum TQFluorescenceModes
	{
		None = 0,
		Fluorescein = 1,
		Rhodamine = 2,
		Bifluorescent = 3,
		Polyfluorescent = 4
	}
}

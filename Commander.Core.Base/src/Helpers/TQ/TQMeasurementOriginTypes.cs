/*
 * Marks data as original or copy, with None as zero.
 */
namespace Commander.Core.Base.Helpers.TQ
{
	public enum TQMeasurementOriginTypes
	{
		None,
		Original,
		Copy
	}
}

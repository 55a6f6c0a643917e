/*
 * Requests run in parallel (0) or serially (1), by explicit value.
 */
namespace Commander.Core.Base.Helpers.TQ
{
	public enum TQRequestModes
	{
		Parallel = 0,
		Serial = 1
	}
}

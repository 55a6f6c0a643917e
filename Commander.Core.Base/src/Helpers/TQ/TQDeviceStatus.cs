/*
 * Device states numbered 0 to 5 explicitly, with None meaning zero.
 */
namespace Commander.Core.Base.Helpers.TQ
{
	public enum TQDeviceStatus
	{
		None = 0,
		Pushing = 1,
		MeasurementQuiet = 2,
		MeasurementPushing = 3,
		Pause = 4,
		Warnings = 5
	}
}

/*
 * Two profiler calculation types; Percent is the zero default value.
 */
namespace Commander.Core.Base.Helpers.Profiler
{
	public enum ProfilerCalculationTypes
	{
		Percent,
		PointVelocity
	}
}

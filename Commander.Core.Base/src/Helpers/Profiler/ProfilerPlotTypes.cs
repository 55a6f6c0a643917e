/*
 * Two profiler plot styles, lines or bars, with Line as value zero.
 */
namespace Commander.Core.Base.Helpers.Profiler
{
	public enum ProfilerPlotTypes
	{
		Line,
		Bars
	}
}

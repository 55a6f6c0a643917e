/*
 * Passage directions; Undefined is zero, the value any unassigned field holds.
 */
namespace Commander.Core.Base.Helpers.Profiler
{
	public enum ProfilerPassageDirections
	{
		Undefined,
		LeftToRight,
		RightToLeft,
	}
}

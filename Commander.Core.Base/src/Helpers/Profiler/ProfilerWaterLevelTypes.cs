/*
 * Five water level choices: two interpolations, plus mean, start and end values.
 */
namespace Commander.Core.Base.Helpers.Profiler
{
	public enum ProfilerWaterLevelTypes
	{
		InterpolationTemporal,
		Mean,
		StartValue,
		EndValue,
		InterpolationSpatial
	}
}

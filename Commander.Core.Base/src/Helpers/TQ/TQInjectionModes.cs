/*
 * Tracer injection as a slug or at a constant rate, with None as zero.
 */
namespace Commander.Core.Base.Helpers.TQ
{
	public enum TQInjectionModes
	{
		None,
		SlugInjection,
		ConstantRate
	}
}

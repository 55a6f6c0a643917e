/*
 * Quantity choices for the spectrum x axis; Direct is the zero default.
 */
namespace Commander.Core.Base.Helpers.Spectrum.Constants
{
	public enum SpectrumXAxisType
	{
		Direct,
		Frequency,
		Velocity,
		Time,
		Distance
	}
}

/*
 * Spectrum display choices named by count, One to Ten, plus All.
 */
namespace Commander.Core.Base.Helpers.Spectrum.Constants
{
	public enum SpectrumDisplayMode
	{
		One,
		Two,
		Five,
		Ten,
		All
	}
}

/*
 * Four assessment schemes, with Custom as the zero default value.
 */
namespace Commander.Core.Base.Helpers.TQ
{
	public enum TQUncertaintyAssessmentModes
	{
		Custom,
		Melvato,
		USGS,
		France
	}
}

/*
 * Quality grades from Excellent to Poor, with None as zero.
 */
namespace Commander.Core.Base.Helpers.TQ
{
	public enum TQUncertaintyAssessmentClasses
	{
		None,
		Excellent,
		Good,
		Fair,
		Poor
	}
}

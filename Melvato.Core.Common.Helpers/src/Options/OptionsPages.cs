namespace Melvato.Core.Common.Helpers.Options
{
	/// <summary>
	/// The pages of the options screen, in their order on screen.
	/// </summary>
	public enum OptionsPages
	{
		Connection,
		LineMeasurement,
		LineCalibration,
		LineEvaluation,
		LineUncertainty
	}
}

/*
 * Calibration calculated with two or three components, or None as zero.
 */
namespace Commander.Core.Base.Helpers.TQ
{
	public enum TQCalibrationCalculationTypes
	{
		None,
		TwoComponents,
		ThreeComponents
	}
}

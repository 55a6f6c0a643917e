/*
 * Three calibration views, plot, deviation or table, with Plot as zero.
 */
namespace Commander.Core.Base.Helpers.TQ
{
	public enum TQCalibrationDisplayTypes
	{
		Plot,
		Deviation,
		Table
	}
}

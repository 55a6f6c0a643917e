/*
 * Curve kinds, none, measured values or background, numbered 0 to 2.
 */
namespace Commander.Core.Base.Helpers.TQ
{
	public enum TQMeasurementCurveTypes
	{
		None,
		Values,
		Background
	}
}

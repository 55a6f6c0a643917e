/*
 * Nine calculation choices numbered 0 to 8, First through Increase in order.
 */
namespace Commander.Core.Base.Helpers.TQ
{
	public enum TQMeasurementCalculationTypes
	{
		First,
		Median,
		Mode,
		Reset,
		End,
		Line,
		LinearRegression,
		LinearRegressionMean,
		Increase
	}
}

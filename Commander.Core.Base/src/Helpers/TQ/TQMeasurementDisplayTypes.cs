/*
 * Five display quantities; Conductivity is the zero default value.
 */
namespace Commander.Core.Base.Helpers.TQ
{
	public enum TQMeasurementDisplayTypes
	{
		Conductivity,
		MeasurementValues,
		Concentration,
		Discharge,
		Temperature
	}
}

/*
 * Lists the steps a dialog can be in, with None as the zero default value.
 */
namespace Commander.Core.Base.Helpers.Dialog
{
	public enum DialogSteps
	{
		None,
		Sensor,
		Station,
		InjectionMode,
		Calibration,
		MeasurementParam,
		Start,
		StationSelect,
		ProfileSelect,
		Profile,
		Sections,
		Connections,
		SchemaParameter,
		MeasurementParameter,
		Measurement,
		Result
	}
}

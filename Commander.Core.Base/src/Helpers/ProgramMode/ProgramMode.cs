/*
 * Lists the program modes from None to Running, numbered 0 to 16 in declared order.
 */
namespace Commander.Core.Base.Helpers.ProgramMode
{
	public enum ProgramMode
	{
		None,
		Home,
		Schema,
		Measurement,
		Connections,
		Stations,
		Data,
		Profile,
		Profiler,
		Tracer,
		Terminal,
		Overlay,
		Synchronize,
		Mobile,
		AutoStationDetection,
		ViaUsb,
		Running
	}
}

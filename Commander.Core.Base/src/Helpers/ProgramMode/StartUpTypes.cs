/*
 * Start types: StartUpPage 0, Commander 1, RQCommander 2, then explicit 6, 3, 4 and 5.
 */
namespace Commander.Core.Base.Helpers.ProgramMode
{
	public enum StartUpTypes
	{
		StartUpPage,
		Commander,
		RQCommander,
		RQCommanderOverlay = 6,
		SQCommander = 3,
		RPCommander = 4,
		TQCommander = 5
	}
}

namespace Melvato.Core.Common.Helpers.Program
{
	/// <summary>
	/// Kind of program: the desktop Commander or the TQ (tracer) program.
	/// </summary>
	public enum ProgramTypes
	{
		Unknown,
		Desktop,
		TQ
	}
}

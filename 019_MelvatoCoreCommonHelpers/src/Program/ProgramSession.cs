namespace Melvato.Core.Common.Helpers.Program
{
	/// <summary>
	/// The program variant (session) that runs; it decides the program name and which parts
	/// are offered.
	/// </summary>
	public enum ProgramSession
	{
		CommanderNotOpen,
		QKanal,
		RQKanal,
		SKanal,
		RPKanal,
		TQKanal,
		TELMELINKanal,
		RemoteView
	}
}

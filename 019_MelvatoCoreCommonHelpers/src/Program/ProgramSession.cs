namespace Melvato.Core.Common.Helpers.Program
{
	/// <summary>
	/// The program variant (session) that runs; it decides the program name and which parts
	/// are offered.
	/// </summary>
	public enum ProgramSession
	{
		/// <summary>
		/// No session opened yet.
		/// </summary>
		CommanderNotOpen,
		/// <summary>
		/// Commander (the plain client).
		/// </summary>
		Commander,
		/// <summary>
		/// Q-Commander (module "q.commander").
		/// </summary>
		QCommander,
		/// <summary>
		/// RQ-Commander (overlay).
		/// </summary>
		RQCommanderOverlay,
		/// <summary>
		/// SQ-Commander.
		/// </summary>
		SQCommander,
		/// <summary>
		/// RP-Commander, the profiler client (module "rp.commander").
		/// </summary>
		Profiler,
		/// <summary>
		/// TQ-Commander, the tracer client (module "tq.commander").
		/// </summary>
		TQ,
		/// <summary>
		/// MDS web portal.
		/// </summary>
		MDS,
		/// <summary>
		/// TELMELIN-Commander.
		/// </summary>
		TELMELINKanal,
		RemoteView,
		/// <summary>
		/// Radio stick configuration (micro-button access).
		/// </summary>
		StickConfig,
		/// <summary>
		/// Radio stick administration (micro-button access).
		/// </summary>
		StickAdmin,
		QuickCheck,
		EMBEDDED,
		Restricted,
		Service,
		SessionManual
	}
}

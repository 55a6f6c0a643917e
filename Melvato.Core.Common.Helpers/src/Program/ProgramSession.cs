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
		/// <summary>
		/// Trial session; the profile plots hide the k-factor axis.
		/// </summary>
		Trial,
		/// <summary>
		/// Session on demo data; the profile plots hide the k-factor axis.
		/// </summary>
		DemoData,
		/// <summary>
		/// NACTR session: the discharge point calculation keeps only two discharge lines.
		/// </summary>
		NACTR,
		Environment,
		Station,
		XPress,
		Field,
		Lab,
		ShowParametrisationComplete,
		ShowAssistantSelectMeasurement,
		/// <summary>
		/// Quick check session; communication errors are shown without error numbers.
		/// </summary>
		QuickCheck,
		/// <summary>
		/// Embedded session; the link stays open over USB and closes on a device mismatch.
		/// </summary>
		EMBEDDED,
		/// <summary>
		/// Restricted session: only connect and disconnect.
		/// </summary>
		Restricted,
		/// <summary>
		/// Service session; device type IDs are compared by DeviceHelper.CompareDeviceTypeIDs.
		/// </summary>
		Service,
		/// <summary>
		/// Manual session; the callback is notified even after a cancel or an error.
		/// </summary>
		SessionManual
	}
}

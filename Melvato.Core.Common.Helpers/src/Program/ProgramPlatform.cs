namespace Melvato.Core.Common.Helpers.Program
{
	/// <summary>
	/// The platform the program runs on, as the platform's environment service reports it.
	/// </summary>
	public enum ProgramPlatform
	{
		Unknown,
		/// <summary>
		/// Windows desktop (WPF).
		/// </summary>
		Windows,
		/// <summary>
		/// Windows store app.
		/// </summary>
		UWP,
		Android,
		/// <summary>
		/// Browser (WebAssembly).
		/// </summary>
		WASM,
		TAM2,
		Learning
	}
}

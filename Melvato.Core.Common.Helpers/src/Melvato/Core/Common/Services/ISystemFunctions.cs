namespace Melvato.Core.Common.Services
{
	/// <summary>
	/// Functions of the device the program runs on.
	/// </summary>
	public interface ISystemFunctions
	{
		/// <summary>
		/// value false keeps the screen on, true lets the device sleep again; message tells the
		/// user.
		/// </summary>
		void SleepMode(bool value, bool message);
	}
}

namespace Melvato.Core.Common.Helpers.Commands
{
	/// <summary>
	/// Edit commands on a text selection.
	/// </summary>
	public enum ClipboardCommands
	{
		Copy,
		Cut,
		Paste,
		Delete,
		BackSpace
	}
}

namespace Melvato.Core.Common.Helpers.Visibility
{
	/// <summary>
	/// How a view part is shown. Visible, Invisible (hidden, keeps its space) and Collapsed
	/// (hidden, takes no space); Full (editable) and ReadOnly for input parts; Opened, Closed and
	/// Inactive (cannot be opened) for expandable panels; IsInDataProgress for a progress bar that
	/// is armed but shows from the next update on.
	/// </summary>
	public enum VisibilityModes
	{
		Visible,
		Invisible,
		Collapsed,
		Full,
		ReadOnly,
		Opened,
		Closed,
		Inactive,
		IsInDataProgress
	}
}

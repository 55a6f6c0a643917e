namespace Melvato.Core.Common.Helpers.UserInteraction
{
	/// <summary>
	/// The answer of a three-button question: first (positive) button, second (negative) button,
	/// or the third button / dismissal.
	/// </summary>
	public enum ConfirmThreeButtonsResponse
	{
		Yes,
		No,
		Cancel
	}
}

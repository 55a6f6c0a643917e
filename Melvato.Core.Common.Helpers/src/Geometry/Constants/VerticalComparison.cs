namespace Melvato.Core.Common.Helpers.Geometry.Constants
{
	/// <summary>
	/// Height of a value against a reference height: below (Bottom), level (Equal) or above (Top).
	/// </summary>
	public enum VerticalComparison
	{
		Bottom,
		Equal,
		Top
	}
}

namespace Melvato.Core.Common.Helpers.Sort
{
	/// <summary>
	/// Sort direction of a list column; None when the column does not sort the list.
	/// </summary>
	public enum SortOrder
	{
		None,
		Ascending,
		Descending
	}
}

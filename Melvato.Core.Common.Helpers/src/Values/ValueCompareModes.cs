namespace Melvato.Core.Common.Helpers.Values
{
	/// <summary>
	/// How a value is compared with a limit: value = limit, value != limit, value &gt; limit,
	/// value &gt;= limit, value &lt; limit, value &lt;= limit.
	/// </summary>
	public enum ValueCompareModes
	{
		Equal,
		NotEquals,
		Larger,
		LargerEqual,
		Smaller,
		SmallerEqual
	}
}

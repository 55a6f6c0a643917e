namespace Melvato.Core.Common.Helpers.Print.Constants
{
	/// <summary>
	/// Paper size of printed reports.
	/// </summary>
	public enum PrintPageSizes
	{
		A4,
		LETTER
	}
}

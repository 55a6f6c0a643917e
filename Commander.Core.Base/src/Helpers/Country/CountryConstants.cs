/*
 * Holds the XML element and attribute names that CountryObject reads when it loads the country
 * resource file.
 */
namespace Commander.Core.Base.Helpers.Country
{
	public class CountryConstants
	{
		#region Internal

		internal const string ITEM = "country";
		internal const string ISO = "iso";
		internal const string MCC = "mcc";

		#endregion
	}
}

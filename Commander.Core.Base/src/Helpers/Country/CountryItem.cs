/*
 * Holds one country record: the Iso and Mcc codes plus a display name for each language field, all
 * starting as empty strings.
 */
namespace Commander.Core.Base.Helpers.Country
{
	public class CountryItem
	{
		#region Public

		public string Iso = "";
		public string Mcc = "";
		public string EN = "";
		public string DE = "";
		public string FR = "";
		public string ES = "";
		public string RU = "";
		public string PL = "";
		public string JA = "";
		public string ZH = "";

		#endregion
	}
}

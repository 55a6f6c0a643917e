/*
 * Holds the XML element and attribute names the APN loader reads, plus the MCC value and the type
 * value that make it drop an entry.
 */
namespace Commander.Core.Schema.Helper.APN
{
	public class APNConstants
	{
		internal const string ITEM = "apn";

		internal const string CARRIER = "carrier";
		internal const string MCC = "mcc";
		internal const string MNC = "mnc";
		internal const string APN = "apn";
		internal const string USER = "user";
		internal const string PASSWORD = "password";
		internal const string TYPE = "type";

		internal const string TYPE_MMS = "mms";

		internal const string MCC_TEST = "001";
	}
}

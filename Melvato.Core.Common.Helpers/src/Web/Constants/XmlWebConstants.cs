/*
 * XML element names for stored web items; WebItemFtp and WebItemWebserver read and write their
 * fields under these names, and XML_ROOT names the root element. Secure is used only by the web
 * server item, FtpMode and FtpType only by the FTP item.
 */
namespace Melvato.Core.Common.Helpers.Web.Constants
{
	public class XmlWebConstants
	{
		public const string XML_ROOT = "CommanderWeb";
		public const string XML_WEB_ITEMS = "Items";
		public const string XML_WEB_ITEM = "Item";
		public const string XML_WEB_ID = "Id";
		public const string XML_WEB_TYPE = "Type";
		public const string XML_WEB_LABEL = "Label";
		public const string XML_WEB_HOST = "Host";
		public const string XML_WEB_SECURE = "Secure";
		public const string XML_WEB_USER = "User";
		public const string XML_WEB_PASSWORD = "Password";
		public const string XML_WEB_PORT = "Port";
		public const string XML_WEB_DIRECTORY = "Directory";
		public const string XML_WEB_FTPMODE = "FtpMode";
		public const string XML_WEB_FTPTYPE = "FtpType";
	}
}

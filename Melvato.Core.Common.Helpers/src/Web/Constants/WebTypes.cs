namespace Melvato.Core.Common.Helpers.Web.Constants
{
	/// <summary>
	/// Kind of a web item; stored as its number in the web XML.
	/// </summary>
	public enum WebTypes
	{
		None,
		Webserver,
		Ftp
	}
}

namespace Melvato.Core.Common.Helpers.Web.Constants
{
	/// <summary>
	/// Plain or TLS-secured HTTP; stored as its number in the web XML.
	/// </summary>
	public enum WebSecureTypes
	{
		HTTP,
		HTTPS
	}
}

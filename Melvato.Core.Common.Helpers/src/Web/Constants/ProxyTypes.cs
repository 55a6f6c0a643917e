namespace Melvato.Core.Common.Helpers.Web.Constants
{
	/// <summary>
	/// Which proxy the web calls use: none, or the system's global proxy.
	/// </summary>
	public enum ProxyTypes
	{
		NoProxy,
		GlobalProxy
	}
}

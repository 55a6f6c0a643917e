namespace Melvato.Core.Common.Helpers.Web.Items
{
	/// <summary>
	/// HTTP method of a webserver request.
	/// </summary>
	public enum WebHttpMethods
	{
		Get,
		Post,
		Put
	}
}

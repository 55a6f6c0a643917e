using Melvato.Core.Common.Helpers.Web.Constants;

namespace Melvato.Core.Common.Helpers.Web.Items
{
	/// <summary>
	/// Content type asked for in the Accept header; None sends no Accept header.
	/// </summary>
	public enum WebAcceptTypes
	{
		None,
		ApplicationJson
	}

	public static class WebAcceptTypesHelpers
	{
		/// <summary>
		/// The header text of the type ("application/json"), empty for None.
		/// </summary>
		public static string HeaderValue(this WebAcceptTypes accept)
		{
			switch (accept)
			{
				case WebAcceptTypes.ApplicationJson:
					return WebConstants.ACCEPT_APPLICATION_JSON;
				default:
					return string.Empty;
			}
		}
	}
}

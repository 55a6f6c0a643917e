/*
 * Fixed strings and limits for web access: HTTP header values, URL scheme prefixes, an upload
 * path, field length caps and an accept type.
 */
namespace Melvato.Core.Common.Helpers.Web.Constants
{
	public class WebConstants
	{
		public const string HTTP_PARAM_CONTENTTYPE = "text/plain; encoding='utf-8'";
		public const string HTTP_PARAM_USERAGENT = "Melvato";

		public const string SCHEME_ID_HTTP = "http://";
		public const string SCHEME_ID_HTTPS = "https://";
		public const string SCHEME_ID_FTP = "ftp://";

		/// <summary>
		/// Path relative to a host, with no scheme and no leading slash.
		/// </summary>
		public const string MDS_UPLOAD = "Web-Service/melvatoDaten.php";

		public const string STATUSCODE = "HTTP status";

		public const int LABEL_MAXLENGTH = 64;
		public const int HOST_MAXLENGTH = 64;
		public const int USER_MAXLENGTH = 64;
		public const int PASSWORD_MAXLENGTH = 64;
		public const int PORT_MAXLENGTH = 6;
		public const int DIRECTORY_MAXLENGTH = 64;

		public const string ACCEPT_APPLICATION_JSON = "application/json";
	}
}

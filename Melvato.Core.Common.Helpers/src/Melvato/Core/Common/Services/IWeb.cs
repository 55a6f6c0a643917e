using System.Threading;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.Web;
using Melvato.Core.Common.Helpers.Web.Items;

namespace Melvato.Core.Common.Services
{
	/// <summary>
	/// HTTP and FTP transfers of the platform. The results are 0 on success, 98 when cancelled,
	/// or the program's web error codes.
	/// </summary>
	public interface IWeb
	{
		/// <summary>
		/// Applies the system proxy to the web calls.
		/// </summary>
		void GlobalProxy();
		Task<int> HttpWebRequest(WebItemWebserver item, string url, byte[] content, WebStreamObject streamobject, CancellationToken cancellationtoken);
		Task<int> SendHttpWebRequest(WebItemWebserver item, string url, byte[] content, CancellationToken cancellationtoken);
		Task<int> GetHttpWebRequest(WebItemWebserver item, string url, WebStreamObject streamobject, CancellationToken cancellationtoken);
		Task<int> UploadFtpWebRequest(WebItemFtp item, string filename, byte[] content, CancellationToken cancellationtoken);
		Task<int> DownloadFtpWebRequest(WebItemFtp item, string ftpfilename, WebStreamObject streamobject, CancellationToken cancellationtoken);
		int ListDirectoryFtpWebRequest(WebItemFtp item, WebStreamObject streamobject, CancellationToken cancellationtoken);
	}
}

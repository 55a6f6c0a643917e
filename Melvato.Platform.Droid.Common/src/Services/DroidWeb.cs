/*
 * Runs the web calls of the IWeb service: HTTP requests through HttpClient, and FTP upload,
 * download and listing through FtpWebRequest. Every call reports an integer result code instead of
 * throwing. The three HTTP entry points only choose the method and whether content is sent, then
 * share one Send routine. The FTP entry points share CreateFtpRequest to build the request and
 * FtpFailure to map exceptions to codes. GlobalProxy sets the only shared state, a proxy that
 * later HTTP calls pick up; FTP requests always go without a proxy.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.Web;
using Melvato.Core.Common.Helpers.Web.Constants;
using Melvato.Core.Common.Helpers.Web.Items;
using Melvato.Core.Common.Services;
using Melvato.Core.Logging;

namespace Melvato.Platform.Droid.Common.Services
{
    /// <summary>
    /// HTTP through HttpClient and FTP through FtpWebRequest. Results: 0 success, 98 cancelled,
    /// -121 the server answered with an error status (its answer is still handed over), -132 the
    /// answer could not be read, -133 no connection to the server, -134 FTP file or folder not
    /// available, -135 FTP login refused, -130 any other failure.
    /// </summary>
    public class DroidWeb : IWeb
    {
        /// <summary>
        /// Null until GlobalProxy runs; while it is null, Send turns off proxy use in the handler,
        /// so HTTP goes direct.
        /// </summary>
        private IWebProxy _proxy;

        /// <summary>
        /// Sends the calls through the system's proxy (as the platform's settings give it), with
        /// the user's default credentials.
        /// </summary>
        public void GlobalProxy()
        {
            // Credentials are set before the proxy is stored, so the first HTTP call after this
            // one already uses them.
            IWebProxy proxy = HttpClient.DefaultProxy;
            proxy.Credentials = CredentialCache.DefaultCredentials;
            _proxy = proxy;
        }

        #region HTTP

        /// <summary>
        /// Sends content with the item's method (a GET sends no content) and hands over the answer.
        /// </summary>
        public Task<int> HttpWebRequest(WebItemWebserver item, string url, byte[] content, WebStreamObject streamobject, CancellationToken cancellationtoken)
        {
            // The item's method is mapped through Method. For a GET the content is dropped even
            // when it is given, so a GET never carries a body.
            return Send(item, Method(item.Method), url, item.Method == WebHttpMethods.Get ? null : content, streamobject, cancellationtoken);
        }

        /// <summary>
        /// Sends content (PUT when the item says so, else POST); the answer is not kept.
        /// </summary>
        public Task<int> SendHttpWebRequest(WebItemWebserver item, string url, byte[] content, CancellationToken cancellationtoken)
        {
            // Any method other than Put, Get included, is sent as POST here.
            HttpMethod method = item.Method == WebHttpMethods.Put ? HttpMethod.Put : HttpMethod.Post;
            return Send(item, method, url, content, null, cancellationtoken);
        }

        public Task<int> GetHttpWebRequest(WebItemWebserver item, string url, WebStreamObject streamobject, CancellationToken cancellationtoken)
        {
            return Send(item, HttpMethod.Get, url, null, streamobject, cancellationtoken);
        }

        private static HttpMethod Method(WebHttpMethods method)
        {
            switch (method)
            {
                case WebHttpMethods.Put:
                    return HttpMethod.Put;
                case WebHttpMethods.Post:
                    return HttpMethod.Post;
                default:
                    return HttpMethod.Get;
            }
        }

        private async Task<int> Send(WebItemWebserver item, HttpMethod method, string url, byte[] content, WebStreamObject streamobject, CancellationToken cancellationtoken)
        {
            // A new handler and client are made for each call, so each call picks up the current
            // _proxy. Disposing the client also disposes the handler.
            HttpClientHandler handler = new HttpClientHandler { UseProxy = _proxy != null, Proxy = _proxy };
            using (HttpClient client = new HttpClient(handler))
            using (HttpRequestMessage request = new HttpRequestMessage(method, url))
            {
                request.Headers.UserAgent.ParseAdd(WebConstants.HTTP_PARAM_USERAGENT);
                string accept = item.Accept.HeaderValue();
                if (!string.IsNullOrEmpty(accept))
                {
                    request.Headers.Accept.ParseAdd(accept);
                }
                if (!string.IsNullOrEmpty(item.User))
                {
                    // Basic authentication: the user and password are joined with a colon, encoded
                    // as UTF-8, then as Base64; e.g. user "a" and password "b" give "a:b", which
                    // is sent as "YTpi".
                    string credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(item.User + ":" + item.Password));
                    request.Headers.Authorization = new AuthenticationHeaderValue("Basic", credentials);
                }
                if (content != null)
                {
                    request.Content = new ByteArrayContent(content);
                    // TryAddWithoutValidation sends the configured content type as it stands,
                    // without the header parser rejecting or reshaping it.
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", WebConstants.HTTP_PARAM_CONTENTTYPE);
                }

                HttpResponseMessage response;
                try
                {
                    response = await client.SendAsync(request, cancellationtoken);
                }
                catch (Exception exception)
                {
                    // The send failed before any answer arrived; Failure sorts cancellation,
                    // connection trouble and other errors into codes.
                    return Failure(exception, cancellationtoken);
                }

                using (response)
                {
                    try
                    {
                        // The body is read before the status is checked, which is what lets an
                        // error body reach the stream object.
                        byte[] answer = await response.Content.ReadAsByteArrayAsync(cancellationtoken);
                        if (streamobject != null)
                        {
                            streamobject.Stream = new MemoryStream(answer);
                        }
                    }
                    catch (Exception exception)
                    {
                        // A read that breaks because the token fired is reported as cancellation,
                        // not as an unreadable answer.
                        if (cancellationtoken.IsCancellationRequested)
                        {
                            return 98;
                        }
                        Logger.ClassedError(this, "HTTP answer of " + url + ": " + exception.Message);
                        return -132;
                    }
                    if (!response.IsSuccessStatusCode)
                    {
                        Logger.ClassedError(this, url + ": " + WebHelpers.StatusCodeMessage(response.StatusCode));
                        return -121;
                    }
                    return 0;
                }
            }
        }

        private int Failure(Exception exception, CancellationToken cancellationtoken)
        {
            // Cancellation is checked first, because a cancelled SendAsync throws
            // TaskCanceledException, which would otherwise give -130.
            if (cancellationtoken.IsCancellationRequested)
            {
                return 98;
            }
            Logger.ClassedError(this, exception.Message);
            // HttpRequestException covers failures to reach the server, such as name resolution or
            // a refused connection. Other exceptions, including a client timeout, give -130.
            if (exception is HttpRequestException)
            {
                return -133;
            }
            return -130;
        }

        #endregion

        #region FTP

        public async Task<int> UploadFtpWebRequest(WebItemFtp item, string filename, byte[] content, CancellationToken cancellationtoken)
        {
            FtpWebRequest request;
            // Only the file name of the local path is used on the server, e.g. "/data/out/log.txt"
            // is uploaded as log.txt into the item's directory.
            int result = CreateFtpRequest(item, Path.GetFileName(filename), WebRequestMethods.Ftp.UploadFile, out request);
            if (result != 0)
            {
                return result;
            }
            // The token aborts the request, which makes the pending FTP call throw; FtpFailure
            // then sees the token set and returns 98. The registration is removed when the block
            // ends.
            using (cancellationtoken.Register(request.Abort))
            {
                try
                {
                    request.ContentLength = content.Length;
                    using (Stream stream = await request.GetRequestStreamAsync())
                    {
                        // A null content throws inside the try and ends as -130, unless the token
                        // is set.
                        await stream.WriteAsync(content, 0, content.Length, cancellationtoken);
                    }
                    // The server's final answer arrives with the response, so success is reported
                    // only once it is received, not when the stream closes.
                    using (WebResponse response = await request.GetResponseAsync())
                    {
                        return 0;
                    }
                }
                catch (Exception exception)
                {
                    return FtpFailure(exception, cancellationtoken);
                }
            }
        }

        public async Task<int> DownloadFtpWebRequest(WebItemFtp item, string ftpfilename, WebStreamObject streamobject, CancellationToken cancellationtoken)
        {
            FtpWebRequest request;
            int result = CreateFtpRequest(item, ftpfilename, WebRequestMethods.Ftp.DownloadFile, out request);
            if (result != 0)
            {
                return result;
            }
            using (cancellationtoken.Register(request.Abort))
            {
                try
                {
                    using (WebResponse response = await request.GetResponseAsync())
                    using (Stream stream = response.GetResponseStream())
                    {
                        // The whole file is copied into memory, so the response and network stream
                        // can close before the caller reads. The position is reset to 0 for the
                        // reader.
                        MemoryStream memory = new MemoryStream();
                        await stream.CopyToAsync(memory, cancellationtoken);
                        memory.Position = 0;
                        streamobject.Stream = memory;
                        return 0;
                    }
                }
                catch (Exception exception)
                {
                    return FtpFailure(exception, cancellationtoken);
                }
            }
        }

        /// <summary>
        /// The names in the item's folder, one per line (platform newline).
        /// </summary>
        public int ListDirectoryFtpWebRequest(WebItemFtp item, WebStreamObject streamobject, CancellationToken cancellationtoken)
        {
            FtpWebRequest request;
            // An empty file name makes the uri point at the item's directory itself, which is what
            // a listing needs.
            int result = CreateFtpRequest(item, "", WebRequestMethods.Ftp.ListDirectory, out request);
            if (result != 0)
            {
                return result;
            }
            using (cancellationtoken.Register(request.Abort))
            {
                try
                {
                    // Unlike the other FTP calls, this one blocks the calling thread; the token
                    // can still abort it through the registration above.
                    using (WebResponse response = request.GetResponse())
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        // Splits on CRLF or LF and drops empty entries, so a trailing newline does
                        // not become a name; e.g. "a\r\nb\r\n" gives a and b.
                        string[] names = reader.ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                        // The names are joined again with the platform newline and stored as
                        // UTF-8; with no names the stream is empty.
                        streamobject.Stream = new MemoryStream(Encoding.UTF8.GetBytes(string.Join(Environment.NewLine, names)));
                        return 0;
                    }
                }
                catch (Exception exception)
                {
                    return FtpFailure(exception, cancellationtoken);
                }
            }
        }

        /// <summary>
        /// ftp://host[:port]/directory/file with the item's login, mode and TLS (FTPS and FTPES as
        /// explicit TLS). SFTP needs SSH, which this platform does not speak: -130.
        /// </summary>
        private int CreateFtpRequest(WebItemFtp item, string file, string method, out FtpWebRequest request)
        {
            request = null;
            // SFTP is refused before any uri is built, so the caller gets -130 without any network
            // attempt.
            if (item.FtpType == WebFtpTypes.Sftp)
            {
                Logger.ClassedError(this, "SFTP is not supported: " + item.Host);
                return -130;
            }
            try
            {
                UriBuilder uri = new UriBuilder("ftp", item.Host);
                int port;
                // A port that is missing, unreadable, zero or negative leaves the uri on the
                // default FTP port.
                if (int.TryParse(item.Port, out port) && port > 0)
                {
                    uri.Port = port;
                }
                // Slashes are trimmed from both ends so that joining never doubles them; e.g.
                // directory "/in/" and file "a.txt" give path "in/a.txt".
                string path = (item.Directory ?? "").Trim('/');
                if (!string.IsNullOrEmpty(file))
                {
                    path = string.IsNullOrEmpty(path) ? file : path + "/" + file;
                }
                uri.Path = path;
#pragma warning disable SYSLIB0014
                request = (FtpWebRequest)WebRequest.Create(uri.Uri);
#pragma warning restore SYSLIB0014
                request.Method = method;
                request.Credentials = new NetworkCredential(item.User, item.Password);
                request.UsePassive = item.FtpMode != WebFtpModes.Active;
                request.EnableSsl = item.FtpType == WebFtpTypes.Ftps || item.FtpType == WebFtpTypes.Ftpes;
                // Binary mode keeps the file bytes unchanged, with no translation of line endings.
                request.UseBinary = true;
                // A null proxy keeps FTP direct, whatever GlobalProxy has set.
                request.Proxy = null;
                return 0;
            }
            catch (Exception exception)
            {
                // Failures while building the request, such as a host that cannot form a valid
                // uri, are logged and reported as -130.
                Logger.ClassedError(this, "FTP " + item.Host + ": " + exception.Message);
                return -130;
            }
        }

        private int FtpFailure(Exception exception, CancellationToken cancellationtoken)
        {
            // Cancellation wins over any error, because an aborted request surfaces as a
            // WebException that would otherwise be mapped below.
            if (cancellationtoken.IsCancellationRequested)
            {
                return 98;
            }
            Logger.ClassedError(this, "FTP: " + exception.Message);
            WebException webexception = exception as WebException;
            if (webexception == null)
            {
                return -130;
            }
            // When the server answered, its FTP status code decides. A WebException without a
            // response is sorted by its transport status below.
            FtpWebResponse response = webexception.Response as FtpWebResponse;
            if (response != null)
            {
                switch (response.StatusCode)
                {
                    case FtpStatusCode.NotLoggedIn:
                        return -135;
                    case FtpStatusCode.ActionNotTakenFileUnavailable:
                    case FtpStatusCode.ActionNotTakenFilenameNotAllowed:
                        return -134;
                    default:
                        // Any other server status counts as an error answer, e.g. 451 (local
                        // processing error) gives -121.
                        return -121;
                }
            }
            switch (webexception.Status)
            {
                case WebExceptionStatus.ConnectFailure:
                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.Timeout:
                    // Failing to resolve the host, to connect, or to get an answer in time all
                    // mean the server was not reached.
                    return -133;
                default:
                    return -130;
            }
        }

        #endregion
    }
}

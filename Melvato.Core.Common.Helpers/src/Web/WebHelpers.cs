/*
 * A static front end for HTTP and FTP transfers. Each method turns its input (a string, a list of
 * lines or a file) into UTF-8 bytes or a stream holder. It passes that to the IWeb service from
 * the MvvmCross IoC container, so IWeb must be registered before any transfer. It returns the
 * service's integer result code. The download and directory-list paths also work on the stream
 * that IWeb puts into a WebStreamObject, and they map exceptions to fixed codes: 98 when
 * cancellation was requested, -14 for FileNotFoundException and 99 otherwise. The class also
 * covers IPv4 checks, URL building and status-code text.
 */
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Mail;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Melvato.Core.Common.Helpers.Web
{
	public class WebHelpers
	{
		public static bool ValidateIPv4(string address)
		{
			if (string.IsNullOrWhiteSpace(address))
			{
				return false;
			}

			string[] parts = address.Split('.');

			if (parts.Length != 4)
			{
				return false;
			}

			return parts.All(r => byte.TryParse(r, out byte b));
		}

		public static string UrlCombine(bool secure, string host, string path)
		{
			string pre = "http://";

			if (secure)
			{
				pre = "https://";
			}

			if (host.StartsWith("http://"))
			{
				host = host.Replace("http://", "");
			}
			else
			{
				if (host.StartsWith("https://"))
				{
					host = host.Replace("https://", "");
				}
			}

			UriBuilder uri = new UriBuilder
			{
				Scheme = pre,
				Host = host,
				Path = path
			};

			return uri.Uri.AbsoluteUri;
		}

		#region HttpWebRequest

		public async static Task<int> HttpWebRequest(Helpers.Web.Items.WebItemWebserver item, string url, string content, WebStreamObject streamobject, CancellationToken cancellationtoken)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(content);
			// IWeb does the transfer and its result code is passed through unchanged.
			return await Mvx.IoCProvider.Resolve<IWeb>().HttpWebRequest(item, url, bytes, streamobject, cancellationtoken);
		}

		public async static Task<int> SendHttpWebRequest(Helpers.Web.Items.WebItemWebserver item, string url, List<string> lines, CancellationToken cancellationtoken)
		{
			// Every line, including the last, gets Environment.NewLine appended before UTF-8
			// encoding, so the line ending depends on the platform.
			byte[] bytes = lines.SelectMany(s => Encoding.UTF8.GetBytes(s + Environment.NewLine)).ToArray();
			return await SendHttpWebRequest(item, url, bytes, cancellationtoken);
		}

		public async static Task<int> SendHttpWebRequest(Helpers.Web.Items.WebItemWebserver item, string url, byte[] bytes, CancellationToken cancellationtoken)
		{
			return await Mvx.IoCProvider.Resolve<IWeb>().SendHttpWebRequest(item, url, bytes, cancellationtoken);
		}

		public async static Task<int> GetHttpWebRequest(string url, WebStreamObject streamobject, CancellationToken cancellationtoken)
		{
			Helpers.Web.Items.WebItemWebserver item = new Helpers.Web.Items.WebItemWebserver();

			// Security follows the URL prefix. A URL with no scheme is treated as plain HTTP.
			if (url.StartsWith("http://"))
			{
				item.Secure = Constants.WebSecureTypes.HTTP;
			}
			else if (url.StartsWith("https://"))
			{
				item.Secure = Constants.WebSecureTypes.HTTPS;
			}
			else
			{
				item.Secure = Constants.WebSecureTypes.HTTP;
			}

			return await Mvx.IoCProvider.Resolve<IWeb>().GetHttpWebRequest(item, url, streamobject, cancellationtoken);
		}

		#endregion

		#region FTP

		public async static Task<int> SendFtpWebRequest(Helpers.Web.Items.WebItemFtp item, string filename, CancellationToken cancellationtoken)
		{
			byte[] bytes;

			try
			{
				if (!FileHelper.FileExists(filename))
				{
					// -14 means the file is missing and -11 means it could not be read.
					return -14;
				}

				using (StreamReader sr = new StreamReader(FileHelper.OpenRead(filename)))
				{
					// The file is decoded as text (a BOM, if present, chooses the encoding,
					// otherwise UTF-8) and encoded again as UTF-8, so the uploaded bytes are the
					// text, not the raw file bytes.
					bytes = Encoding.UTF8.GetBytes(sr.ReadToEnd());
				}
			}
			catch
			{
				return -11;
			}

			return await SendFtpWebRequest(item, filename, bytes, cancellationtoken);
		}

		public async static Task<int> SendFtpWebRequest(Helpers.Web.Items.WebItemFtp item, string filename, List<string> lines, CancellationToken cancellationtoken)
		{
			byte[] bytes = lines.SelectMany(s => Encoding.UTF8.GetBytes(s + Environment.NewLine)).ToArray();
			return await SendFtpWebRequest(item, filename, bytes, cancellationtoken);
		}

		public async static Task<int> SendFtpWebRequest(Helpers.Web.Items.WebItemFtp item, string filename, byte[] bytes, CancellationToken cancellationtoken)
		{
			return await Mvx.IoCProvider.Resolve<IWeb>().UploadFtpWebRequest(item, filename, bytes, cancellationtoken);
		}

		public async static Task<int> DownloadFtpWebRequest(Helpers.Web.Items.WebItemFtp item, string ftpfilename, string storefilename, CancellationToken cancellationtoken)
		{
			int result;

			try
			{
				WebStreamObject streamobject = new WebStreamObject();

				result = await Mvx.IoCProvider.Resolve<IWeb>().DownloadFtpWebRequest(item, ftpfilename, streamobject, cancellationtoken);

				// Only a zero result from IWeb leads to the local file being written.
				if (result == 0)
				{
					// copy file

					// delete local file first

					if (FileHelper.FileExists(storefilename))
					{
						// The old local file is deleted first, so CreateFile, called with false,
						// starts from no file.
						FileHelper.DeleteFile(storefilename);
					}

					result = FileHelper.CreateFile(storefilename, streamobject.Stream, false);
				}
			}
			catch (Exception exception)
			{
				if (cancellationtoken.IsCancellationRequested)
				{
					return 98;
				}

				// The type is compared exactly, so subclasses of FileNotFoundException give 99 and
				// not -14.
				if (exception.GetType() == typeof(FileNotFoundException))
				{
					return -14;
				}

				return 99;
			}

			return result;
		}

		public static int ListDirectoryFtpWebRequest(Helpers.Web.Items.WebItemFtp item, out List<string> content, CancellationToken cancellationtoken)
		{
			// Content is set before any failure path, so the caller always gets a list, empty
			// unless the listing succeeded.
			content = new List<string>();   // return empty list

			int result;

			try
			{
				WebStreamObject streamobject = new WebStreamObject();

				result = Mvx.IoCProvider.Resolve<IWeb>().ListDirectoryFtpWebRequest(item, streamobject, cancellationtoken);

				if (result == 0)
				{
					try
					{
						// The using disposes the stream that IWeb provided.
						using (Stream stream = streamobject.Stream)
						{
							string text = FileHelper.StreamToString(stream);

							// The listing is split on Environment.NewLine only, and blank entries
							// are dropped.
							content = new List<string>(text.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
						}
					}
					catch
					{
						// -35 means the listing stream could not be read or split.
						return -35;
					}
				}
			}
			catch (Exception exception)
			{
				if (cancellationtoken.IsCancellationRequested)
				{
					return 98;
				}

				if (exception.GetType() == typeof(FileNotFoundException))
				{
					return -14;
				}

				return 99;
			}

			return result;
		}

		#endregion

		#region Status Codes

		public static HttpStatusCode StatusCode(int value)
		{
			// Any int is cast with no range check. For example, 404 gives HttpStatusCode.NotFound.
			return (HttpStatusCode)value;
		}

		private static string StatusCodeReasonPhrase(HttpStatusCode statuscode)
		{
			// HttpResponseMessage supplies the standard reason phrase for the code.
			return (new HttpResponseMessage(statuscode)).ReasonPhrase;
		}

		public static string StatusCodeMessage(HttpStatusCode statuscode)
		{
			// For example, 404 gives "HTTP status 404:", a newline, then " Not Found".
			return (String.Format("{0} {1}:" + Environment.NewLine + " {2}", "HTTP status", (int)statuscode, StatusCodeReasonPhrase(statuscode)));
		}

		#endregion
	}
}

/*
 * Exercises the Android platform's DroidWeb request methods against an HttpListener on a loopback
 * port picked at run time. Listen gets a free port from FreePort and starts a listener on it.
 * ServeOnce runs alongside the request, answers exactly one request and hands back the method,
 * body and Accept header it saw. The tests check the returned codes: 0 on success, -121 on an
 * error status (the server's body is still delivered), -133 when nothing listens and 98 when the
 * request is cancelled.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.Web;
using Melvato.Core.Common.Helpers.Web.Items;
using Melvato.Platform.Droid.Common.Services;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// HTTP of the Android platform, against a server on this machine.
    /// </summary>
    public class DroidWebTests
    {
        /// <summary>
        /// Port 0 lets the operating system choose an unused port; the listener only reserves it
        /// long enough to read the number, then releases it for the HttpListener.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The endpoint holds the chosen port only after Start, so the read must come after it.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Answers one request with the status and body, and hands back what it got.</summary>
        private static async Task<(string Method, string Body, string Accept)> ServeOnce(HttpListener listener, int status, string body)
        {
            // The returned task completes only once a client request arrives, so callers start
            // ServeOnce before sending.
            HttpListenerContext context = await listener.GetContextAsync();
            string received;
            // For a GET the body read here is empty.
            using (StreamReader reader = new StreamReader(context.Request.InputStream))
            {
                received = await reader.ReadToEndAsync();
            }
            context.Response.StatusCode = status;
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            await context.Response.OutputStream.WriteAsync(bytes);
            // Close ends the response, so the client sees the complete body and status.
            context.Response.Close();
            // The Accept value is null when the client sent no such header.
            return (context.Request.HttpMethod, received, context.Request.Headers["Accept"]);
        }

        private static HttpListener Listen(out string url)
        {
            // HttpListener prefixes must end in a slash, and any path under this prefix (such as
            // check_user) reaches the same listener.
            url = "http://" + IPAddress.Loopback + ":" + FreePort() + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            return listener;
        }

        [Fact]
        public async Task PostSendsTheContentAndHandsOverTheAnswer()
        {
            using HttpListener listener = Listen(out string url);
            // Not awaited here, so the listener is already waiting when the request goes out; the
            // result is awaited after the call.
            Task<(string Method, string Body, string Accept)> served = ServeOnce(listener, 200, "{\"State\":\"active\"}");
            WebItemWebserver item = new WebItemWebserver { Method = WebHttpMethods.Post, Accept = WebAcceptTypes.ApplicationJson };
            WebStreamObject answer = new WebStreamObject();

            int result = await new DroidWeb().HttpWebRequest(item, url + "check_user", Encoding.UTF8.GetBytes("{\"User\":1}"), answer, CancellationToken.None);

            Assert.Equal(0, result);
            Assert.Equal(("POST", "{\"User\":1}", "application/json"), await served);
            Assert.Equal("{\"State\":\"active\"}", new StreamReader(answer.Stream).ReadToEnd());
        }

        [Fact]
        public async Task ErrorStatusGivesMinus121WithTheServersAnswer()
        {
            using HttpListener listener = Listen(out string url);
            Task served = ServeOnce(listener, 404, "{\"Error\":8}");
            WebStreamObject answer = new WebStreamObject();

            int result = await new DroidWeb().GetHttpWebRequest(new WebItemWebserver(), url + "missing", answer, CancellationToken.None);
            // Awaiting the server side first makes sure the answer was fully written before the
            // asserts.
            await served;

            Assert.Equal(-121, result);
            Assert.Equal("{\"Error\":8}", new StreamReader(answer.Stream).ReadToEnd());
        }

        [Fact]
        public async Task NoServerGivesMinus133()
        {
            // Nothing is started on this port, so the connection is refused.
            string url = "http://" + IPAddress.Loopback + ":" + FreePort() + "/";

            Assert.Equal(-133, await new DroidWeb().SendHttpWebRequest(new WebItemWebserver(), url, new byte[] { 1 }, CancellationToken.None));
        }

        [Fact]
        public async Task CancelledRequestGives98()
        {
            using HttpListener listener = Listen(out string url);
            using CancellationTokenSource cancel = new CancellationTokenSource();
            Task<int> request = new DroidWeb().GetHttpWebRequest(new WebItemWebserver(), url, new WebStreamObject(), cancel.Token);
            // Waiting until the request reaches the server makes the cancellation hit a request in
            // flight rather than one not yet sent.
            HttpListenerContext pending = await listener.GetContextAsync();

            cancel.Cancel();

            Assert.Equal(98, await request);
            // Aborting the pending response releases the server-side context before the listener
            // is disposed.
            pending.Response.Abort();
        }
    }
}

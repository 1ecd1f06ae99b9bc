/*
 * Runs an HttpListener on a free loopback port with a background thread that answers each request
 * with "method|query|body|cookie". The thread sets a SESSION cookie on /login and gzip-compresses
 * the answer on /gzip. One HttpMethods instance makes a POST and two GETs, so the cookie set by
 * the first call must be sent by the later ones. The test also checks that Get writes the URL it
 * built back into the Uri passed by reference.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SoftwareErp.Lib.Web;
using Xunit;

namespace Tests.Part005
{
    /// <summary>HttpMethods GET and POST against a local HTTP server that sets and reads a cookie.</summary>
    public class HttpMethodsTests : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string baseUrl;

        public HttpMethodsTests()
        {
            // Port 0 makes the system pick a free port; the probe is stopped so the HttpListener
            // can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            baseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            // A background thread does not keep the test process alive after the run.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        // Answers every request with its method, query, body and the session cookie it carried;
        // the login page sets that cookie.
        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, and returning then ends the
                // thread.
                try { context = listener.GetContext(); } catch (Exception) { return; }
                // The body is read as ISO-8859-1, one character per byte, so percent escapes
                // arrive unchanged.
                string body = new StreamReader(context.Request.InputStream, Encoding.GetEncoding("iso-8859-1")).ReadToEnd();
                if (context.Request.Url.AbsolutePath == "/login")
                    context.Response.Headers.Add("Set-Cookie", "SESSION=abc123; path=/");
                // The cookie is null when the request carried none, which leaves the last field
                // empty, as in the first POST's answer.
                Cookie session = context.Request.Cookies["SESSION"];
                byte[] answer = Encoding.UTF8.GetBytes(context.Request.HttpMethod + "|" + context.Request.Url.Query + "|" + body + "|" + (session == null ? "" : session.Value));
                if (context.Request.Url.AbsolutePath == "/gzip")
                {
                    MemoryStream packed = new MemoryStream();
                    using (GZipStream zip = new GZipStream(packed, CompressionMode.Compress))
                        zip.Write(answer, 0, answer.Length);
                    // ToArray is called after the GZipStream is disposed, because disposing writes
                    // the final gzip block; MemoryStream.ToArray still works on the closed stream.
                    answer = packed.ToArray();
                    context.Response.AddHeader("Content-Encoding", "gzip");
                }
                context.Response.ContentType = "text/plain";
                // On /gzip the declared length is the compressed size, not the size of the text it
                // unpacks to.
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        private static string Read(Stream stream) { return new StreamReader(stream, Encoding.UTF8).ReadToEnd(); }

        [Fact]
        public void GetAndPost_SendParameters_AndKeepTheCookies()
        {
            HttpMethods http = new HttpMethods();
            Uri uri = new Uri(baseUrl + "login");
            string contentType = null;

            // The cookie field is empty because the cookie only arrives with this response. The
            // expected body shows "@" as %40, and "ç" and "ã" each as a single Latin-1 byte (%e7,
            // %e3) in lowercase hex.
            string answer = Read(http.Post(ref uri, ref contentType, new NameValueCollection { { "email", "a@b.example" }, { "senha", "ção" } }));
            Assert.Equal("POST||email=a%40b.example&senha=%e7%e3o|", answer);
            Assert.StartsWith("text/plain", contentType);
            // The Set-Cookie header from /login must be the one cookie kept.
            Assert.Equal(1, http.Cookies.Count);

            uri = new Uri(baseUrl + "busca");
            answer = Read(http.Get(ref uri, ref contentType, new NameValueCollection { { "q", "dipirona 500" } }));
            // "abc123" shows the kept cookie was sent, and the space in the value is encoded as
            // "+".
            Assert.Equal("GET|?q=dipirona+500||abc123", answer);
            // Get replaces the Uri passed by reference with the address that includes the query
            // string.
            Assert.Equal(baseUrl + "busca?q=dipirona+500", uri.AbsoluteUri);

            // A compressed page unpacks to fewer bytes than its declared length; the read still ends.
            uri = new Uri(baseUrl + "gzip");
            // Running Get on a task lets a read that never ends show as a failed Wait after 10
            // seconds instead of blocking the test; null parameters leave the query field empty.
            Task<Stream> download = Task.Run(() => http.Get(ref uri, ref contentType, null));
            Assert.True(download.Wait(10000), "the download of a compressed page does not end");
            Assert.Equal("GET|||abc123", Read(download.Result));
        }

        /// <summary>
        /// Closing the listener makes GetContext throw, which stops the serving thread.
        /// </summary>
        public void Dispose() { listener.Close(); }
    }
}

/*
 * Sends HTTP GET and POST requests with browser-like headers and a single cookie container per
 * instance, so cookies set by one response go out with later requests from the same object. Both
 * verbs build the request in CreateWebRequest and encode parameters with MountQuery. They then
 * copy the whole response body into memory through DownloadStream before closing the response.
 * Their ref arguments return the final response URI, which differs after a redirect, along with
 * its content type.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.IO;

using SoftwareErp.Lib;

namespace SoftwareErp.Lib.Web
{
    public class HttpMethods
    {
        /// <summary>
        /// Every request this instance creates shares this container; the Cookies property lets
        /// callers seed or inspect session cookies.
        /// </summary>
        private CookieContainer cookieContainer = new CookieContainer();

        public HttpMethods()
        {
        }

        public CookieContainer Cookies
        {
            get { return cookieContainer; }
        }

        #region CreateRequest
        private HttpWebRequest CreateWebRequest(Uri uri)
        {
            System.Net.HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uri);
            // Requests go out as HTTP/1.0 and ask for Portuguese first; the timeout of 300000 ms
            // is five minutes.
            webRequest.ProtocolVersion = HttpVersion.Version10;

            webRequest.UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 5.1; pt-BR. rv:1.8.0.12) Gecko/20070508 Firefox/1.5.0.12";
            webRequest.Accept = "text/xml,application/xml,application/xhtml+xml,text/html;q=0.9,text/plain;q=0.8,image/png,*/*;q=0.5";
            webRequest.Headers["Accept-Language"] = "pt-br,pt;q=0.8,en-us;q=0.5,en;q=0.3";
            webRequest.Headers["Accept-Charset"] = "ISO-8859-1,utf-8;q=0.7,*;q=0.7";
            webRequest.Headers["UA-CPU"] = "x86";
            webRequest.KeepAlive = true;
            webRequest.Timeout = 300000;
            // The framework decompresses gzip and deflate bodies, so DownloadStream receives plain
            // bytes.
            webRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            webRequest.CookieContainer = cookieContainer;

            return webRequest;
        }
        #endregion

        #region RCV
        public Stream DownloadStream(HttpWebResponse webResponse)
        {
            // The body is buffered in memory because Get and Post close the response as soon as
            // this returns; the caller owns the returned stream.
            Stream stmResultado = new MemoryStream();
            using (Stream st = webResponse.GetResponseStream())
            {
                int bytes = 0;
                byte[] buf = new byte[1024];
                while ((bytes = st.Read(buf, 0, buf.Length)) > 0)
                {
                    stmResultado.Write(buf, 0, bytes);
                }
            }
            // Rewinds the stream so the caller reads from the first byte, not from the end left by
            // the writes.
            stmResultado.Position = 0;

            return stmResultado;
        }
        #endregion

        #region MountQuery
        private string MountQuery(NameValueCollection keyValues)
        {
            StringBuilder strBuilder = new StringBuilder();
            // This flag turns true after the first pair, so & goes between pairs but never before
            // the first. For a="x y" and b="ç" the result is a=x+y&b=%e7: values are URL-encoded
            // as ISO-8859-1, keys are appended as they are, and an empty collection gives "".
            bool first = false;
            foreach (string key in keyValues.Keys)
            {
                if (first)
                {
                    strBuilder.Append("&");
                }

                first = true;
                strBuilder.Append(key).Append("=").Append(HttpUtility.UrlEncode(keyValues[key], System.Text.Encoding.GetEncoding("iso-8859-1")));
            }

            return strBuilder.ToString();
        }
        #endregion

        #region Get
        public Stream Get(ref Uri uri, ref string contentType, NameValueCollection requestParameters)
        {
            try
            {
                // With a null collection the URI is requested unchanged; otherwise the encoded
                // query follows a new ?.
                if (requestParameters != null)
                {
                    string query = MountQuery(requestParameters);
                    uri = new Uri(uri.AbsoluteUri + "?" + query);
                }

                HttpWebRequest httpRequest = CreateWebRequest(uri);
                httpRequest.Method = "GET";

                HttpWebResponse resp = (HttpWebResponse)httpRequest.GetResponse();
                // ResponseUri reflects any redirects, so the caller learns which address actually
                // answered.
                uri = resp.ResponseUri;
                contentType = resp.ContentType;

                try
                {
                    return DownloadStream(resp);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    resp.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Post
        public Stream Post(ref Uri uri, ref string contentType, NameValueCollection requestParameters)
        {

            try
            {
                System.Net.HttpWebRequest httpRequest = CreateWebRequest(uri);
                httpRequest.Method = "POST";
                httpRequest.ContentType = "application/x-www-form-urlencoded";
                httpRequest.AllowWriteStreamBuffering = true;

                // requestParameters must not be null here, unlike in Get, because MountQuery
                // iterates it without a check.
                string query = MountQuery(requestParameters);

                // ASCII is enough for the values because MountQuery has already percent-encoded
                // them.
                byte[] data = System.Text.Encoding.ASCII.GetBytes(query);

                // HttpWebRequest needs ContentLength set before GetRequestStream is opened.
                httpRequest.ContentLength = data.Length;
                Stream newStream = httpRequest.GetRequestStream();
                newStream.Write(data, 0, data.Length);

                HttpWebResponse resp = (HttpWebResponse)httpRequest.GetResponse();
                uri = resp.ResponseUri;
                contentType = resp.ContentType;

                try
                {
                    return DownloadStream(resp);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // These closes run only after DownloadStream has copied the body, so the
                    // returned stream stays readable.
                    newStream.Close();
                    resp.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}

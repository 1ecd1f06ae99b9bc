// Stand-in for HttpUtil of the private library ControlsLib (not in this repository), written from
// its one caller, SoftwareERPLib/src/Web/Email/EmailSender.cs; compiled into 005.
using System;
using System.Web;

namespace ControlsLib.WebControls
{
    public class HttpUtil
    {
        /// <summary>
        /// The base address of the running web application (scheme, host, port and application
        /// path), ending in "/". Needs a current web request.
        /// </summary>
        public static string GetApplicationUrl()
        {
            HttpRequest objRequest = HttpContext.Current.Request;
            string strPath = objRequest.ApplicationPath ?? "/";
            if (!strPath.EndsWith("/"))
                strPath += "/";
            return objRequest.Url.GetLeftPart(UriPartial.Authority) + strPath;
        }
    }
}

using System;
using System.Net;
using System.Web;

namespace Caldazo.Psicotropicos.Lib.Net {
    public class HttpWebRequestConfigurator {

        /// <summary>
        /// HTTP 1.0 is applied to every configured request.
        /// </summary>
        private static readonly Version DEFAULT_VERSION = HttpVersion.Version10; // force http 1.0

        public static void ConfigureHttpWebRequest(HttpWebRequest httpWebRequest) {
            httpWebRequest.ProtocolVersion = DEFAULT_VERSION;

            //true or false; after a response is returned, persist the T    
            //underlying connection or drop the connection if true, persist the connection; if false, drop the connection.
            httpWebRequest.KeepAlive = false;

            //timeout in 10 minutes
            httpWebRequest.Timeout = 600000; 
        }
    }
}

/*
 * A WebClient whose requests use a settable timeout in milliseconds, 5000 by default.
 */
using System;
using System.Net;

namespace Elroto.Tools.SystemCheck.Misc {
    public class WebClientEx : WebClient {
        public int Timeout { get; set; }

        public WebClientEx()  {
            Timeout = 5000;
        }

        protected override WebRequest GetWebRequest(Uri address) {
            var request = base.GetWebRequest(address);
            // Applied at the moment each request is created, so changing Timeout affects later
            // requests only.
            request.Timeout = Timeout;
            return request;
        }
    }

}

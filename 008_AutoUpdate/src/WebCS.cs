/*
 * WebClient whose requests time out after five minutes (300000 ms), both while waiting for a
 * response and between stream reads or writes.
 */
using System;
using System.Net;

namespace AutoUpdate
{
    public class WebCS : WebClient
    {
        protected override WebRequest GetWebRequest(Uri address)
        {
            HttpWebRequest request = (HttpWebRequest)base.GetWebRequest(address);

            request.Timeout = 300000;
            request.ReadWriteTimeout = 5 * 60000;

            return request;
        }
    }
}

// Stand-in for Chilkat's Http, HttpRequest and HttpResponse (the Chilkat library is not served): only the members
// the project calls, on HttpWebRequest. Also the host setting shared by Http, Rest and OAuth2: the environment
// variable CHILKAT_HOST_MAP="host=base;host=base" (e.g. "api.dropboxapi.com=http://127.0.0.1:8080/dropbox")
// sends requests for a named host to that base address; other hosts are reached as named.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Chilkat
{
    internal static class HostMap
    {
        // The base address a host is reached at: the mapped one, else scheme://host:port.
        public static string BaseOf(string strHost, int nPort, bool bTls)
        {
            foreach (string strPair in (Environment.GetEnvironmentVariable("CHILKAT_HOST_MAP") ?? "").Split(';'))
            {
                int nEq = strPair.IndexOf('=');
                if (nEq > 0 && string.Equals(strPair.Substring(0, nEq).Trim(), strHost, StringComparison.OrdinalIgnoreCase))
                {
                    return strPair.Substring(nEq + 1).Trim().TrimEnd('/');
                }
            }
            return (bTls ? "https://" : "http://") + strHost + ":" + nPort;
        }

        public static string Map(string strUrl)
        {
            Uri uri = new Uri(strUrl.Trim());
            return BaseOf(uri.Host, uri.Port, uri.Scheme == "https") + uri.PathAndQuery;
        }

        // Sends the request and returns the response, also for an error status; null when none arrives.
        public static HttpWebResponse Send(HttpWebRequest request, byte[] body, ref string rstrErrText)
        {
            try
            {
                if (body != null)
                {
                    request.ContentLength = body.Length;
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(body, 0, body.Length);
                    }
                }
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                return (HttpWebResponse)ex.Response;
            }
            catch (Exception ex)
            {
                rstrErrText = ex.Message;
                return null;
            }
        }

        public static byte[] ReadAll(HttpWebResponse response)
        {
            using (response)
            using (MemoryStream memory = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(memory);
                return memory.ToArray();
            }
        }
    }

    public class HttpRequest
    {
        internal readonly List<KeyValuePair<string, string>> m_params = new List<KeyValuePair<string, string>>();

        public void AddParam(string strName, string strValue)
        {
            m_params.Add(new KeyValuePair<string, string>(strName, strValue));
        }

        internal string UrlEncoded()
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, string> param in m_params)
            {
                parts.Add(Uri.EscapeDataString(param.Key) + "=" + Uri.EscapeDataString(param.Value ?? ""));
            }
            return string.Join("&", parts);
        }
    }

    public class HttpResponse
    {
        internal string m_strBody;

        public int StatusCode { get; internal set; }

        public bool GetBodySb(StringBuilder sb)
        {
            sb.Append(m_strBody);
            return true;
        }
    }

    public class Http
    {
        public string Login { get; set; }
        public string Password { get; set; }
        public bool LastMethodSuccess { get; private set; }
        public string LastErrorText { get; private set; } = "";

        public HttpResponse PostUrlEncoded(string strUrl, HttpRequest req)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(HostMap.Map(strUrl));
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            if (!string.IsNullOrEmpty(Login))
            {
                request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(Login + ":" + Password));
            }
            string strErr = "";
            HttpWebResponse response = HostMap.Send(request, Encoding.UTF8.GetBytes(req.UrlEncoded()), ref strErr);
            // Here LastErrorText holds only the message of a request that got no response and is
            // empty otherwise; Chilkat fills it with a log of each call.
            LastErrorText = strErr;
            LastMethodSuccess = response != null;
            if (response == null)
            {
                return null;
            }
            int nStatus = (int)response.StatusCode;
            // The body is always decoded as UTF-8, whatever charset the response names.
            return new HttpResponse { StatusCode = nStatus, m_strBody = Encoding.UTF8.GetString(HostMap.ReadAll(response)) };
        }
    }
}

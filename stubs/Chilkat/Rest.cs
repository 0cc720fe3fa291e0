// Stand-in for Chilkat's Rest (the Chilkat library is not served): only the members the project calls, on
// HttpWebRequest. Connect checks that the host (or its mapped base address, see HostMap in Http.cs) takes a
// connection; each request then goes to that base. Full* return true once a response arrives, whatever its status.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Chilkat
{
    public class Rest
    {
        private string m_strBase;
        private readonly Dictionary<string, string> m_headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public int ConnectFailReason { get; private set; }
        public int ResponseStatusCode { get; private set; }
        public string ResponseHeader { get; private set; } = "";
        public bool LastMethodSuccess { get; private set; }
        public string LastErrorText { get; private set; } = "";
        public bool EnableEvents { get; set; }
        public int HeartbeatMs { get; set; }

        public bool Connect(string strHost, int nPort, bool bTls, bool bAutoReconnect)
        {
            m_strBase = HostMap.BaseOf(strHost.Trim().TrimEnd('/'), nPort, bTls);
            Uri uri = new Uri(m_strBase);
            try
            {
                // The socket is opened only to test the host and is closed at once, and
                // bAutoReconnect is ignored; Chilkat's Rest keeps the connection for the requests
                // that follow.
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(uri.Host, uri.Port);
                }
                ConnectFailReason = 0;
                LastMethodSuccess = true;
            }
            catch (SocketException ex)
            {
                // Every socket failure other than an unknown host gives 7 here, while Chilkat also
                // reports other reasons, such as timeouts.
                ConnectFailReason = ex.SocketErrorCode == SocketError.HostNotFound ? 2 : 7;
                LastErrorText = ex.Message;
                LastMethodSuccess = false;
            }
            return LastMethodSuccess;
        }

        public bool AddHeader(string strName, string strValue)
        {
            m_headers[strName] = strValue;
            return true;
        }

        public bool FullRequestSb(string strVerb, string strUri, StringBuilder sbRequest, StringBuilder sbResponse)
        {
            byte[] response = Request(strVerb, strUri, Encoding.UTF8.GetBytes(sbRequest.GetAsString()));
            if (response != null)
            {
                sbResponse.Clear();
                sbResponse.Append(Encoding.UTF8.GetString(response));
            }
            return LastMethodSuccess;
        }

        public bool FullRequestNoBodyBd(string strVerb, string strUri, BinData binData)
        {
            byte[] response = Request(strVerb, strUri, new byte[0]);
            if (response != null)
            {
                binData.AppendEncoded(Convert.ToBase64String(response), "base64");
            }
            return LastMethodSuccess;
        }

        private byte[] Request(string strVerb, string strUri, byte[] body)
        {
            strUri = strUri.Trim();
            string strUrl = strUri.StartsWith("/") ? m_strBase + strUri : HostMap.Map(strUri);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strUrl);
            request.Method = strVerb;
            foreach (KeyValuePair<string, string> header in m_headers)
            {
                if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    request.ContentType = header.Value;
                }
                else if (string.Equals(header.Key, "Range", StringComparison.OrdinalIgnoreCase))
                {
                    string[] range = header.Value.Substring(header.Value.IndexOf('=') + 1).Split('-');
                    request.AddRange(long.Parse(range[0]), long.Parse(range[1]));
                }
                else
                {
                    request.Headers[header.Key] = header.Value;
                }
            }
            string strErr = "";
            HttpWebResponse response = HostMap.Send(request, body, ref strErr);
            LastErrorText = strErr;
            LastMethodSuccess = response != null;
            if (response == null)
            {
                return null;
            }
            ResponseStatusCode = (int)response.StatusCode;
            ResponseHeader = response.Headers.ToString();
            return HostMap.ReadAll(response);
        }
    }
}

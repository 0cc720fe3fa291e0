// Stand-in for Chilkat's OAuth2 (the Chilkat library is not served): only the members the project calls.
// StartAuth returns the authorization URL (its host mapped as in Http.cs) and listens on ListenPort for the
// browser's redirect; the code it brings is exchanged at TokenEndpoint, and the browser is sent on to Chilkat's
// "allowed" page (or "denied" page on failure), as the real library does.
// AuthFlowState: 1 waiting for the redirect, 2 exchanging the code, 3 done, 4 refused in the browser, 5 exchange failed.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace Chilkat
{
    public class OAuth2
    {
        private readonly List<string> m_authQueryParams = new List<string>();
        private HttpListener m_listener;
        private volatile int m_nAuthFlowState;

        public int ListenPort { get; set; }
        public string AuthorizationEndpoint { get; set; }
        public string TokenEndpoint { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        /// <summary>
        /// CodeChallenge is never read, so the authorization URL carries no PKCE code_challenge,
        /// unlike Chilkat, which adds one when this is true.
        /// </summary>
        public bool CodeChallenge { get; set; }
        public bool LastMethodSuccess { get; private set; }
        /// <summary>
        /// Only an exception message lands here, where Chilkat's LastErrorText holds a fuller log
        /// of the call.
        /// </summary>
        public string LastErrorText { get; private set; } = "";
        public int AuthFlowState => m_nAuthFlowState;
        public string AccessTokenResponse { get; private set; } = "";
        public string RefreshToken { get; private set; } = "";

        public void AddAuthQueryParam(string strName, string strValue)
        {
            m_authQueryParams.Add(Uri.EscapeDataString(strName) + "=" + Uri.EscapeDataString(strValue));
        }

        public string StartAuth()
        {
            string strRedirect = "http://localhost:" + ListenPort + "/";
            string strState = Guid.NewGuid().ToString("N");
            try
            {
                m_listener = new HttpListener();
                m_listener.Prefixes.Add(strRedirect);
                m_listener.Start();
            }
            catch (Exception ex)
            {
                LastErrorText = ex.Message;
                LastMethodSuccess = false;
                return null;
            }
            m_nAuthFlowState = 1;
            new Thread(() => TakeRedirect(strRedirect, strState)) { IsBackground = true }.Start();
            LastMethodSuccess = true;
            List<string> query = new List<string> { "response_type=code", "client_id=" + Uri.EscapeDataString(ClientId), "redirect_uri=" + Uri.EscapeDataString(strRedirect), "state=" + strState };
            query.AddRange(m_authQueryParams);
            return HostMap.Map(AuthorizationEndpoint) + "?" + string.Join("&", query);
        }

        private void TakeRedirect(string strRedirect, string strState)
        {
            try
            {
                HttpListenerContext context = m_listener.GetContext();
                string strCode = context.Request.QueryString["code"];
                bool bAllowed = false;
                if (strCode == null || context.Request.QueryString["state"] != strState)
                {
                    AccessTokenResponse = context.Request.Url.Query;
                    m_nAuthFlowState = 4;
                }
                else
                {
                    m_nAuthFlowState = 2;
                    Http http = new Http();
                    HttpRequest req = new HttpRequest();
                    req.AddParam("grant_type", "authorization_code");
                    req.AddParam("code", strCode);
                    req.AddParam("redirect_uri", strRedirect);
                    req.AddParam("client_id", ClientId);
                    req.AddParam("client_secret", ClientSecret);
                    HttpResponse resp = http.PostUrlEncoded(TokenEndpoint, req);
                    AccessTokenResponse = resp == null ? http.LastErrorText : resp.m_strBody;
                    JsonObject json = new JsonObject();
                    bAllowed = resp != null && resp.StatusCode == 200 && json.Load(resp.m_strBody) && json.StringOf("access_token") != null;
                    RefreshToken = bAllowed ? json.StringOf("refresh_token") : "";
                }
                context.Response.Redirect(bAllowed ? "https://www.chilkatsoft.com/oauth2_allowed.html" : "https://www.chilkatsoft.com/oauth2_denied.html");
                context.Response.Close();
                if (m_nAuthFlowState == 2)
                {
                    m_nAuthFlowState = bAllowed ? 3 : 5;
                }
            }
            catch (Exception ex)
            {
                LastErrorText = ex.Message;
            }
            finally
            {
                Cancel();
            }
        }

        public void SleepMs(int nMs)
        {
            Thread.Sleep(nMs);
        }

        public bool Cancel()
        {
            try
            {
                m_listener?.Close();
            }
            catch (ObjectDisposedException)
            {
            }
            return true;
        }

        public void Dispose()
        {
            Cancel();
        }
    }
}

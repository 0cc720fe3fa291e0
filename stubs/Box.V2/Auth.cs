// Stand-in for the Box.V2 SDK's sign-in (Box.V2.Config, Box.V2.JWTAuth, Box.V2.CCGAuth, Box.V2.Auth; not served):
// only the members the project calls. The credentials are checked against <root>/app.json (see BoxClient.cs);
// a mismatch fails with the texts Box's token service gives.
using System;
using System.IO;
using System.Threading.Tasks;
using Box.V2.Auth;
using Box.V2.Config;
using Box.V2.Exceptions;
using Newtonsoft.Json.Linq;

namespace Box.V2.Config
{
    public interface IBoxConfig
    {
        Uri BoxAccountApiHostUri { get; }
    }

    internal class BoxConfig : IBoxConfig
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string EnterpriseId { get; set; }
        public string JWTPublicKeyId { get; set; }
        public TimeSpan? Timeout { get; set; }
        public Uri BoxAccountApiHostUri { get; } = new Uri("https://account.box.com/api/");
    }

    public class BoxConfigBuilder
    {
        readonly BoxConfig m_config = new BoxConfig();

        public BoxConfigBuilder(string clientId, string clientSecret)
        {
            m_config.ClientId = clientId;
            m_config.ClientSecret = clientSecret;
        }

        /// <summary>
        /// This stub drops the private key and its password, so nothing is signed; Box's SDK keeps
        /// them to sign the JWT assertion.
        /// </summary>
        public BoxConfigBuilder(string clientId, string clientSecret, string enterpriseId, string jwtPrivateKey, string jwtPrivateKeyPassword, string jwtPublicKeyId)
            : this(clientId, clientSecret)
        {
            m_config.EnterpriseId = enterpriseId;
            m_config.JWTPublicKeyId = jwtPublicKeyId;
        }

        // The app's JSON config as Box's developer console writes it; a file that is not JSON throws Newtonsoft's exception.
        public static BoxConfigBuilder CreateFromJsonFile(Stream jsonFile)
        {
            JObject json;
            using (var reader = new StreamReader(jsonFile))
                json = JObject.Parse(reader.ReadToEnd());
            return new BoxConfigBuilder((string)json.SelectToken("boxAppSettings.clientID"), (string)json.SelectToken("boxAppSettings.clientSecret"),
                (string)json.SelectToken("enterpriseID"), (string)json.SelectToken("boxAppSettings.appAuth.privateKey"),
                (string)json.SelectToken("boxAppSettings.appAuth.passphrase"), (string)json.SelectToken("boxAppSettings.appAuth.publicKeyID"));
        }

        public BoxConfigBuilder SetTimeout(TimeSpan timeout) { m_config.Timeout = timeout; return this; }

        public BoxConfigBuilder SetEnterpriseId(string enterpriseId) { m_config.EnterpriseId = enterpriseId; return this; }

        public IBoxConfig Build() { return m_config; }
    }
}

namespace Box.V2.Auth
{
    public class OAuthSession
    {
        public string AccessToken { get; }
        public OAuthSession(string accessToken) { AccessToken = accessToken; }
    }

    public class SessionAuthenticatedEventArgs : EventArgs
    {
        public OAuthSession Session { get; }
        public SessionAuthenticatedEventArgs(OAuthSession session) { Session = session; }
    }

    public interface IAuthRepository
    {
        event EventHandler<SessionAuthenticatedEventArgs> SessionAuthenticated;
    }

    /// <summary>
    /// The event is never raised in this stub, whereas Box's SDK raises it when a session is
    /// authenticated.
    /// </summary>
    internal class AuthRepository : IAuthRepository
    {
        public event EventHandler<SessionAuthenticatedEventArgs> SessionAuthenticated;
    }

    // The token service: checks a config against <root>/app.json and hands out a token valid in this process.
    internal static class BoxTokenService
    {
        internal static Task<string> AdminToken(IBoxConfig boxConfig, bool bJwt)
        {
            var config = (BoxConfig)boxConfig;
            return BoxStore.Run(() =>
            {
                JObject app = JObject.Parse(File.ReadAllText(Path.Combine(BoxStore.Root(), "app.json")));
                if (config.ClientId != (string)app["clientID"] || config.ClientSecret != (string)app["clientSecret"])
                    throw new BoxException("BadRequest", "invalid_client", "The client credentials are invalid");
                if (bJwt && (bool?)app["blocked"] == true)
                    throw new BoxException("Forbidden", "service_blocked", "The application is blocked by your administrator");
                if (bJwt && config.EnterpriseId != (string)app["enterpriseID"])
                    throw new BoxException("BadRequest", "unauthorized_client", "This app is not authorized by the enterprise admin");
                if (config.EnterpriseId != (string)app["enterpriseID"] || (bJwt && config.JWTPublicKeyId != (string)app["publicKeyID"]))
                    throw new BoxException("BadRequest", "invalid_grant", "Grant credentials are invalid");
                string strToken = Guid.NewGuid().ToString("N");
                lock (BoxStore.s_tokens) BoxStore.s_tokens.Add(strToken);
                return strToken;
            });
        }
    }
}

namespace Box.V2.JWTAuth
{
    public class BoxJWTAuth
    {
        readonly IBoxConfig m_config;
        public BoxJWTAuth(IBoxConfig boxConfig) { m_config = boxConfig; }

        public Task<string> AdminTokenAsync() { return BoxTokenService.AdminToken(m_config, true); }

        /// <summary>
        /// suppressNotifications is ignored in this stub; in Box's SDK it makes the client ask Box
        /// not to send notification emails for its changes.
        /// </summary>
        public BoxClient AdminClient(string adminToken, string asUser = null, bool? suppressNotifications = null)
        {
            return new BoxClient(adminToken, asUser);
        }
    }
}

namespace Box.V2.CCGAuth
{
    public class BoxCCGAuth
    {
        readonly IBoxConfig m_config;
        public BoxCCGAuth(IBoxConfig boxConfig) { m_config = boxConfig; }

        public Task<string> AdminTokenAsync() { return BoxTokenService.AdminToken(m_config, false); }

        public IBoxClient AdminClient(string adminToken, string asUser = null, bool? suppressNotifications = null)
        {
            return new BoxClient(adminToken, asUser);
        }
    }
}

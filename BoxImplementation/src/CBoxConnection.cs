/*
 * Authenticates to Box through the Box.V2 SDK and keeps the resulting clients for later calls.
 * Connect picks one of five paths from which credential fields are set. With no user id it builds
 * a service-account admin client, from a JWT config file or from client credentials (CCG). With a
 * user id it builds a per-user client, from a config file, from key material held in the
 * credential, or through CCG. The admin token fetched by one path is kept in m_strtoken and reused
 * by the user paths, per-user clients are cached by user id, and failures end as false with a
 * message in the ref string.
 */
using Box.V2;
using CloudInterfaces;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BoxImplementation
{
    public class CBoxConnection : ICloudConnection
    {
        /// <summary>
        /// Set by each service-account Connect, to null when that authentication fails; user-id
        /// connects leave it unchanged.
        /// </summary>
        BoxClient m_boxClient;
        CBoxCredential m_cBoxCredential;
        /// <summary>
        /// Service-account methods always overwrite this admin token. The user methods fetch one
        /// only while it is null, so a token from any earlier connect is reused for every later
        /// user client.
        /// </summary>
        string m_strtoken;
        /// <summary>
        /// Per-user clients keyed by user id. Entries are only added, never replaced or removed, so
        /// each user id authenticates once per instance.
        /// </summary>
        private readonly Dictionary<String, BoxClient> m_userClients = new Dictionary<string, BoxClient>();

        public bool Connect(ICloudCredential cloudCredential, ref string rstrErrMsg, int nTimeOut = 10)
        {
            try
            {
                // ServicePointManager is process-wide, so this forces TLS 1.2 for every connection
                // in the process, not only Box ones.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                // The cast throws InvalidCastException for any other credential type, which the
                // catch below turns into false with the exception text in rstrErrMsg.
                m_cBoxCredential = (CBoxCredential)cloudCredential;

                var clientId = m_cBoxCredential.GetClientId();

                var clientSecret = m_cBoxCredential.GetClientSecret();

                var enterpriseId = m_cBoxCredential.GetEnterpriseId();

                var configFilePath = m_cBoxCredential.GetConfigFilePath();

                // Only null selects the service-account branch; an empty string still counts as a
                // user id and takes the per-user branch.
                if (m_cBoxCredential.GetUserId() == null)
                {
                    // A non-null path wins over client id and secret. An empty path also counts as
                    // set and then fails the .json check with a message.
                    if (configFilePath != null)
                    {
                        m_boxClient = AuthenticationUsingJWTForServiceAccount(configFilePath, ref rstrErrMsg, nTimeOut);
                    }
                    else
                    {
                        m_boxClient = AuthenticationUsingCCGForServiceAccount(clientId, clientSecret, enterpriseId, ref rstrErrMsg, nTimeOut);
                    }
                    // The helpers catch their own errors and return null with rstrErrMsg set, so a
                    // null here falls through to return false.
                    if (m_boxClient != null)
                        return true;
                }
                else
                {
                    // Both JWT variants require a non-null config path, even the one that takes
                    // its key material from the credential rather than the file.
                    if (configFilePath != null)
                    {
                        if (!string.IsNullOrEmpty(m_cBoxCredential.GetPublicKey()))
                        {
                            if (AuthenticateUserUsingJWTWithoutFile(ref rstrErrMsg, nTimeOut))
                                return true;
                        }
                        else
                        {
                            if (AuthenticationUsingJWTForUser(ref rstrErrMsg, nTimeOut))
                                return true;
                        }
                    }

                    else
                    {
                        if (AuthenticationUsingCCGForUser(ref rstrErrMsg, nTimeOut))
                            return true;
                    }

                }

            }

            catch (Exception exception)
            {
                var errMsg = exception.Message;

                // With no network interface up, the exception text is dropped for a fixed message
                // and nothing is logged.
                if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                    rstrErrMsg = "Internet connection not available";
                }
                else
                {
                    // Appends each inner message, outermost first, with no separator; exception
                    // ends at the innermost one, so that is whose stack trace gets appended.
                    while (exception.InnerException != null)
                    {
                        errMsg += exception.InnerException.Message;
                        exception = exception.InnerException;
                    }
                    errMsg = errMsg + " And StackTrace " + exception.StackTrace;

                    CloudInterfaces.CLogger.GetInstance().WriteErrorLog(" " + errMsg);

                    rstrErrMsg = errMsg;
                }
            }
            return false;
        }

        /// <summary>
        /// Null until a service-account Connect succeeds, and null again after one fails.
        /// </summary>
        public BoxClient GetBoxClient()
        {
            return m_boxClient;

        }

        public CBoxCredential GetCBoxCredential()
        {
            return m_cBoxCredential;
        }

        /// <summary>
        /// Returns null for a user id that has not connected; a null userId makes the dictionary
        /// lookup throw ArgumentNullException.
        /// </summary>
        public BoxClient GetUserClient(String userId)
        {
            if (m_userClients.ContainsKey(userId))
            {
                return m_userClients[userId];
            }
            return null;
        }

        /// <summary>
        /// Replaces the credential without connecting; cached clients and the admin token are kept.
        /// </summary>
        public void SetBoxCredentials(CBoxCredential cBoxCredential)
        {
            m_cBoxCredential = cBoxCredential;
        }

        private BoxClient AuthenticationUsingJWTForServiceAccount(String configFilePath, ref string rstrErrMsg, int nTimeOut)
        {
            BoxClient adminClient = null;
            try
            {
                // The comparison is case-sensitive, so a file ending in ".JSON" is rejected
                // without being opened.
                if (System.IO.Path.GetExtension(configFilePath) == ".json")
                {
                    Box.V2.Config.IBoxConfig boxconfigbuilder;
                    using (var configStream = new System.IO.FileStream(configFilePath, System.IO.FileMode.Open))
                    {
                        // The timeout is nTimeOut minutes given in milliseconds: the default 10
                        // gives 10 * 60 * 1000 = 600000 ms.
                        boxconfigbuilder = Box.V2.Config.BoxConfigBuilder.CreateFromJsonFile(configStream).SetTimeout(TimeSpan.FromMilliseconds(nTimeOut * 60 * 1000)).Build();
                    }
                    var boxJWT = new Box.V2.JWTAuth.BoxJWTAuth(boxconfigbuilder);

                    var req = new Box.V2.BoxRequest(boxconfigbuilder.BoxAccountApiHostUri);
                    // Blocking on .Result wraps failures in an AggregateException, which is why
                    // the catch walks InnerException to find the API error text.
                    m_strtoken = boxJWT.AdminTokenAsync().Result;
                    adminClient = boxJWT.AdminClient(m_strtoken);
                }
                else
                {
                    rstrErrMsg = "Selected file is unsupported. Please select a configuration file with a .json extension";
                }
            }
            catch (Exception exception)
            {
                bool invalid_Client = false;
                bool blocked_Service = false;
                // Exact matches on the SDK message text identify two admin-side refusals; any
                // other wording falls to the generic branches. On a match the loop stops at the
                // parent of the matching exception, otherwise at the innermost one.
                while (exception.InnerException != null)
                {
                    if (exception.InnerException.Message == "The API returned an error [BadRequest] unauthorized_client - This app is not authorized by the enterprise admin")
                    {
                        invalid_Client = true;
                        break;
                    }
                    else if (exception.InnerException.Message == "The API returned an error [Forbidden] service_blocked - The application is blocked by your administrator")
                    {
                        blocked_Service = true;
                        break;
                    }
                    exception = exception.InnerException;
                }
                if (invalid_Client)
                {
                    rstrErrMsg = "Error: Unauthorized app. Please verify the app is authorized by the enterprise admin and try again.";
                }
                else if (blocked_Service)
                {
                    rstrErrMsg = "Error: App does not exists. The enterprise admin has either deleted or disabled it. Please verify the app status and try again.";
                }
                else if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                    // Only this branch returns before logging; the others fall through to the log
                    // below with adminClient still null.
                    rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                    return null;
                }
                else if (exception.Source == "Newtonsoft.Json")
                {
                    // With no match the first loop reached the end of the chain, so Source is read
                    // from the innermost exception and a Newtonsoft.Json error there is reported
                    // as a bad config file.
                    rstrErrMsg = "Error: Invalid configuration file";
                }
                else
                {
                    rstrErrMsg = "Error: Authentication timed out due to slow internet or server issues. Please try again.";
                }
                // The log text and its stack trace start from wherever the first loop stopped, not
                // from the top-level exception.
                var errMsg = exception.Message;
                var excpetionRootCause = exception;
                while (exception.InnerException != null)
                {

                    errMsg += exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                errMsg = errMsg + "And StackTrace " + excpetionRootCause.StackTrace;
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(errMsg);

            }
            return adminClient;
        }

        /// <summary>
        /// Same flow as the JWT service-account method, with the config built from client id,
        /// secret and enterprise id and the same millisecond timeout.
        /// </summary>
        private BoxClient AuthenticationUsingCCGForServiceAccount(String clientId, String clientSecret, String enterpriseId,ref string rstrErrMsg, int nTimeOut)
        {
            BoxClient adminClient = null;
            try
            {
                var config = new Box.V2.Config.BoxConfigBuilder(clientId, clientSecret).SetEnterpriseId(enterpriseId).SetTimeout(TimeSpan.FromMilliseconds(nTimeOut * 60 * 1000)).Build();
                var ccgAuth = new Box.V2.CCGAuth.BoxCCGAuth(config);
                m_strtoken = ccgAuth.AdminTokenAsync().Result;

                adminClient = (BoxClient)ccgAuth.AdminClient(m_strtoken);
                adminClient.Auth.SessionAuthenticated += (o, e) =>
                {
                    var accessToken = e.Session.AccessToken;
                };

            }
            catch (Exception exception)
            {
                bool invalidClient = false;
                bool invalidGrant = false;

                while (exception.InnerException != null)
                {
                    if (exception.InnerException.Message == "The API returned an error [BadRequest] invalid_client - The client credentials are invalid")
                    {
                        invalidClient = true;
                        break;
                    }
                    else if (exception.InnerException.Message == "The API returned an error [BadRequest] invalid_grant - Grant credentials are invalid")
                    {
                        invalidGrant = true;
                        break;
                    }
                    exception = exception.InnerException;
                }
                // invalid_grant is reported as a bad enterprise id; the loop breaks on the first
                // match, so at most one flag is set.
                if (invalidGrant)
                {
                    rstrErrMsg = "Error: Invalid Enterprise ID";
                }
                else if (invalidClient)
                {
                    rstrErrMsg = "Error: Invalid Client ID or Client Secret. Please verify the credentials and try again.";
                }
                else if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                    rstrErrMsg = rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                    return null;
                }
                else
                {
                    rstrErrMsg = "Error: Authentication timed out due to slow internet or server issues. Please try again.";
                }
                var errMsg = exception.Message;
                var exceptionRootCause = exception;
                while (exception.InnerException != null)
                {
                    errMsg += exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                errMsg = errMsg + "And StackTrace " + exceptionRootCause.StackTrace;
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(errMsg);

            }
            return adminClient;
        }

        /// <summary>
        /// Builds a client for the credential's user id from the config file, reusing m_strtoken.
        /// It returns false with no message when the SDK gives a null client. Unlike the
        /// service-account method it does not check the .json extension, and it does not log
        /// errors.
        /// </summary>
        private bool AuthenticationUsingJWTForUser(ref string strErrMsg, int nTimeOut)
        {
            try
            {
                if (m_userClients.ContainsKey(m_cBoxCredential.GetUserId()))
                {
                    return true;
                }
                Box.V2.Config.IBoxConfig boxconfigbuilder;
                using (var configStream = new System.IO.FileStream(m_cBoxCredential.GetConfigFilePath(), System.IO.FileMode.Open))
                {
                    // FromMinutes gives the same 10 minutes for the default as the millisecond
                    // form in the service-account methods.
                    boxconfigbuilder = Box.V2.Config.BoxConfigBuilder.CreateFromJsonFile(configStream).SetTimeout(TimeSpan.FromMinutes(nTimeOut)).Build();
                }
                var boxJWT = new Box.V2.JWTAuth.BoxJWTAuth(boxconfigbuilder);

                if (m_strtoken == null)
                {
                    var token = boxJWT.AdminTokenAsync().Result;
                    m_strtoken = token;

                }
                // Every user client on this instance is built on the one shared admin token, with
                // the user id passed next to it.
                var userClient = boxJWT.AdminClient(m_strtoken, m_cBoxCredential.GetUserId());

                // An already cached user has returned true above, as in the CCG and key-material
                // variants.
                if (userClient != null && !m_userClients.ContainsKey(m_cBoxCredential.GetUserId()))
                {

                    m_userClients.Add(m_cBoxCredential.GetUserId(), userClient);

                    return true;
                }
            }
            catch (Exception exception)
            {
                // An offline machine gets a fixed message. Otherwise the message is the chained
                // inner messages plus the outermost stack trace, and nothing is logged.
                if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                    strErrMsg = "Internet connection not available";
                }
                else
                {
                    var errMsg = exception.Message;
                    var exceptionRootCause = exception;

                    while (exception.InnerException != null)
                    {
                        errMsg += exception.InnerException.Message;
                        exception = exception.InnerException;
                    }
                    errMsg = errMsg + "And StackTrace " + exceptionRootCause.StackTrace;
                    strErrMsg = errMsg;
                }
            }
            return false;
        }

        /// <summary>
        /// CCG counterpart of AuthenticationUsingJWTForUser, taking client id, secret and
        /// enterprise id from the credential instead of a file.
        /// </summary>
        private bool AuthenticationUsingCCGForUser(ref string strErrMsg, int nTimeOut)
        {
            BoxClient userClient = null;
            try
            {
                if (m_userClients.ContainsKey(m_cBoxCredential.GetUserId()))
                {
                    return true;
                }

                var config = new Box.V2.Config.BoxConfigBuilder(m_cBoxCredential.GetClientId(), m_cBoxCredential.GetClientSecret()).SetEnterpriseId(m_cBoxCredential.GetEnterpriseId()).SetTimeout(TimeSpan.FromMinutes(nTimeOut)).Build();
                var ccgAuth = new Box.V2.CCGAuth.BoxCCGAuth(config);

                if (m_strtoken == null)
                {
                    var token = ccgAuth.AdminTokenAsync().Result;
                    m_strtoken = token;
                }

                // The cast throws InvalidCastException if AdminClient returns another IBoxClient
                // type; the catch turns that into false.
                userClient = (BoxClient)ccgAuth.AdminClient(m_strtoken, m_cBoxCredential.GetUserId());
                userClient.Auth.SessionAuthenticated += (o, e) =>
                {
                    var accessToken = e.Session.AccessToken;
                };
                if (userClient != null && !m_userClients.ContainsKey(m_cBoxCredential.GetUserId()))
                {

                    m_userClients.Add(m_cBoxCredential.GetUserId(), userClient);

                    return true;
                }
            }
            catch (Exception exception)
            {
                if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                    strErrMsg = "Internet connection not available";
                }
                else
                {
                    var errMsg = exception.Message;
                    var exceptionRootCause = exception;

                    while (exception.InnerException != null)
                    {
                        errMsg += exception.InnerException.Message;
                        exception = exception.InnerException;
                    }
                    errMsg = errMsg + "And StackTrace " + exceptionRootCause.StackTrace;
                    strErrMsg = errMsg;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 1 whatever the connection state.
        /// </summary>
        public int GetImageIndex()
        {
            return 1;
        }

        /// <summary>
        /// Builds the JWT config from the credential's client id, secret, enterprise id, encrypted
        /// private key, password and public key rather than a file; Connect reaches it only when a
        /// public key is set. Called directly, it needs a credential from Connect or
        /// SetBoxCredentials first, and with none the resulting NullReferenceException ends in
        /// false.
        /// </summary>
        public bool AuthenticateUserUsingJWTWithoutFile(ref string strErrMsg, int nTimeOut)
        {
            try
            {
                if (m_userClients.ContainsKey(m_cBoxCredential.GetUserId()))
                {
                    return true;
                }
                var config = new Box.V2.Config.BoxConfigBuilder(m_cBoxCredential.GetClientId(), m_cBoxCredential.GetClientSecret(), m_cBoxCredential.GetEnterpriseId(), m_cBoxCredential.GetEncryptedPrivateKey(), m_cBoxCredential.GetPassword(), m_cBoxCredential.GetPublicKey()).SetTimeout(TimeSpan.FromMinutes(nTimeOut)).Build();
                var boxJWT = new Box.V2.JWTAuth.BoxJWTAuth(config);

                if (m_strtoken == null)
                {
                    var token = boxJWT.AdminTokenAsync().Result;
                    m_strtoken = token;

                }
                var userClient = boxJWT.AdminClient(m_strtoken, m_cBoxCredential.GetUserId());

                if (userClient != null && !m_userClients.ContainsKey(m_cBoxCredential.GetUserId()))
                {

                    m_userClients.Add(m_cBoxCredential.GetUserId(), userClient);

                    return true;
                }
            }
            catch (Exception exception)
            {
                if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                    strErrMsg = "Internet connection not available";
                }
                else
                {
                    var errMsg = exception.Message;
                    var exceptionRootCause = exception;

                    while (exception.InnerException != null)
                    {
                        errMsg += exception.InnerException.Message;
                        exception = exception.InnerException;
                    }
                    errMsg = errMsg + "And StackTrace " + exceptionRootCause.StackTrace;
                    strErrMsg = errMsg;
                }
            }
            return false;
        }
    }
}

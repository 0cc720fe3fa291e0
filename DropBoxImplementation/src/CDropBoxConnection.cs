/*
 * Connects to Dropbox through Chilkat OAuth2 and keeps a bearer access token for other calls to
 * use. Connect stores the credential, then GetAccessToken either reads an encrypted refresh token
 * cached in a file beside the executable or runs the interactive sign-in (GetRefreshToken, with
 * ShowBrowser on its own thread) and caches the result through EncryptFile. The refresh token is
 * then exchanged for an access token, which is stored with the time it was fetched, and the
 * parameterless GetAccessToken renews it after four hours. GetAuthenticatedAdmin sends the stored
 * token, so Connect must succeed first. Failures come back as false plus a message in a ref
 * string, not as exceptions.
 */
namespace DropBoxImplementation
{

    using Chilkat;
    using CloudInterfaces;
    using DropBoxBrowser;
    using Newtonsoft.Json.Linq;
    using ProjectAttributes;
    using System;
    using System.IO;
    using System.Windows.Forms;



    public class CDropBoxConnection : CloudInterfaces.ICloudConnection
    {
        /// <summary>
        /// Bearer token from the last successful refresh; it is null while the parameterless
        /// GetAccessToken renews it, and stays null if that renewal fails.
        /// </summary>
        private string m_strAccessToken;
        /// <summary>
        /// Time of the last successful refresh. It stays DateTime.MinValue until one succeeds, so
        /// before that the four-hour check in GetAccessToken() is always true.
        /// </summary>
        private DateTime m_dtTokenTimer;
        /// <summary>
        /// Kept from Connect so GetAccessToken() can refresh without the caller passing the
        /// credential again.
        /// </summary>
        private ICloudCredential m_cloudCredential;
        /// <summary>
        /// Used for the title of the WebView2 message boxes shown during a first-time sign-in.
        /// </summary>
        private CProjectAttribute m_projectAttribute;


        /// <summary>
        /// Returns true only when an access token was obtained; on false, rstrErrMsg holds the
        /// reason.
        /// </summary>
        public bool Connect(ICloudCredential cloudCredential, ref string rstrErrMsg,int nTimeOut = 10)
        {
            try
            {

                // Set before GetAccessToken runs, because a first-time sign-in may show a message
                // box whose title comes from it.
                m_projectAttribute = CProjectAttribute.GetObject();
                m_cloudCredential = cloudCredential;

                return GetAccessToken(cloudCredential, ref rstrErrMsg);
            }
            catch (Exception eX)
            {
                // Joins the messages of the whole inner-exception chain into one string: an outer
                // "A" wrapping "B" gives "AB". eX walks down the chain while currenteX keeps the
                // outer exception, so the outer stack trace is the one that gets logged.
                string strErrorMessage = eX.Message;
                Exception currenteX = eX;
                while (eX.InnerException != null)
                {
                    strErrorMessage += eX.InnerException.Message;
                    eX = eX.InnerException;
                }
                // The caller gets only the joined messages; the stack trace goes to the log alone.
                rstrErrMsg = strErrorMessage;
                strErrorMessage = strErrorMessage + "And StackTrace " + currenteX.StackTrace;
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(strErrorMessage, @"D:\Dev Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\DropBoxClasses\CDropBoxConnection.cs", "Connect", 60);
                return false;
            }
        }

        private bool GetAccessToken(ICloudCredential cloudCredential, ref string rstrErrMsg)
        {
            try
            {

                // This sets ServicePointManager's protocol list for the whole process, so it
                // affects every later .NET web request, not just this one.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                // A credential of any other type throws InvalidCastException here, and the catch
                // below turns it into false with the cast message.
                CDropBoxCredential dropBoxCredential = (CDropBoxCredential)cloudCredential;
                string clientId = dropBoxCredential.GetClientId();
                string clientSecret = dropBoxCredential.GetClientSecret();

                Chilkat.Global global = new Chilkat.Global();

                // The Chilkat classes used below need the bundle unlocked, so a failed unlock
                // stops before any network call.
                bool success = global.UnlockBundle("CHILKAT_UNLOCK_CODE");
                if (success != true)
                {
                    rstrErrMsg = global.LastErrorText;
                    return false;
                }


                // Only an UnlockStatus of 2 goes on; any other value, including a trial unlock,
                // ends the connect with a message.
                int status = global.UnlockStatus;
                if (status == 2)
                {
                }
                else
                {
                    rstrErrMsg = "Unlocked in trial mode.";
                    return false;
                }

                Chilkat.Http http = new Chilkat.Http();
                // Client ID and secret are sent as HTTP basic-auth credentials on the token
                // request, not as form fields.
                http.Login = clientId;
                http.Password = clientSecret;

                Chilkat.JsonObject accesstokenJsonObj = new Chilkat.JsonObject();

                Chilkat.HttpRequest req = new Chilkat.HttpRequest();
                string refreshToken = string.Empty;


                // Refresh tokens are cached per client ID in a fixed subfolder next to the
                // executable, so a later Connect with the same client ID skips the browser
                // sign-in.
                string resourcePath = Path.GetDirectoryName(Application.ExecutablePath) +  @"\" + guid;

                if (!Directory.Exists(resourcePath))
                {
                    Directory.CreateDirectory(resourcePath);
                }

                string refreshTokenFilePath = resourcePath+ @"\" + clientId + ".txt";

                // With no cached file the interactive browser flow runs. That covers first use and
                // a file deleted after a 4xx response further down.
                if (!System.IO.File.Exists(refreshTokenFilePath))
                {
                    if (!GetRefreshToken(cloudCredential, ref rstrErrMsg, ref refreshToken))
                    {
                        return false;
                    }

                    // If EncryptFile fails it returns an empty string, and that is what gets
                    // written. DecryptFile later turns it into an empty token.
                    string encrypteRefresetoken = EncryptFile(refreshToken);
                    System.IO.File.WriteAllText(refreshTokenFilePath, encrypteRefresetoken);
                }
                else
                {
                    // The file holds cipher text from EncryptFile, so DecryptFile must derive the
                    // same key or the token it returns will not be the one stored.
                    refreshToken = System.IO.File.ReadAllText(refreshTokenFilePath);
                    refreshToken = DecryptFile(refreshToken);
                }

                // Refresh grant: the form body carries only the grant type and the token. The
                // client is authenticated by the Login/Password set above.
                req.AddParam("grant_type", "refresh_token");
                req.AddParam("refresh_token", refreshToken);

                Chilkat.HttpResponse resp = http.PostUrlEncoded("https://api.dropbox.com/oauth2/token", req);
                // This catches failures to get any response; an HTTP error status is checked
                // below, after the body has been read.
                if (http.LastMethodSuccess != true)
                {
                    rstrErrMsg = http.LastErrorText;
                    return false;
                }

                Chilkat.StringBuilder sb = new Chilkat.StringBuilder();

                resp.GetBodySb(sb);

                Chilkat.JsonObject json = new Chilkat.JsonObject();
                json.LoadSb(sb);
                json.EmitCompact = false;

                // A 4xx response deletes the cached refresh token, so the next connect starts a
                // fresh browser sign-in. A 5xx (for example 503) keeps the file, and the same
                // token is tried again next time.
                if (resp.StatusCode >= 400)
                {
                    if (resp.StatusCode < 500)
                    {
                        System.IO.File.Delete(refreshTokenFilePath);
                    }
                    // The raw body is compared as exact text, so any difference in spacing or
                    // wording from the server goes to the else branch, which returns the body
                    // itself as the message.
                    if (sb.ToString()== "{\"error\": \"invalid_client: Invalid client_id or client_secret\"}")
                    {
                        rstrErrMsg = "Error: Invalid Client Secret";
                    }
                    else
                    {
                        rstrErrMsg = sb.GetAsString();
                    }
                        return false;
                }

                // The four-hour check in GetAccessToken() counts from this timestamp, which is
                // taken only after success.
                m_dtTokenTimer = DateTime.Now;

                m_strAccessToken = json.StringOf("access_token");
                accesstokenJsonObj.UpdateString("access_token", m_strAccessToken);

                // The path is relative, so it is resolved against the process's current working
                // directory.
                accesstokenJsonObj.WriteFile("qa_data/tokens/dropbox.json");


                return true;
            }
            catch (Exception eX)
            {
                string strErrorMessage = eX.Message;
                Exception currenteX = eX;
                while (eX.InnerException != null)
                {
                    strErrorMessage += eX.InnerException.Message;
                    eX = eX.InnerException;
                }
                rstrErrMsg = strErrorMessage;
                strErrorMessage = strErrorMessage + "And StackTrace " + currenteX.StackTrace;
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(strErrorMessage, @"D:\Dev Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\DropBoxClasses\CDropBoxConnection.cs", "GetAccessToken", 163);
                return false;
            }
        }

        /// <summary>
        /// Runs on the STA thread that GetRefreshToken starts, and ShowDialog blocks that thread
        /// until the form closes. Errors are only logged, because GetRefreshToken reads the outcome
        /// from the OAuth2 flow state instead.
        /// </summary>
        private void ShowBrowser(string strUrl)
        {

            try
            {

                CFormDropBoxBrowser cFormDropBox = new CFormDropBoxBrowser(strUrl);
                cFormDropBox.ShowDialog();
            }
            catch (Exception eX)
            {
                string strErrorMessage = eX.Message;
                Exception currenteX = eX;
                while (eX.InnerException != null)
                {
                    strErrorMessage += eX.InnerException.Message;
                    eX = eX.InnerException;
                }

                strErrorMessage = strErrorMessage + "And StackTrace " + currenteX.StackTrace;
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(strErrorMessage, @"D:\Dev Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\DropBoxClasses\CDropBoxConnection.cs", "ShowBrowser", 184);
            }
        }

        /// <summary>
        /// Runs the interactive OAuth2 authorization-code flow and, on success, puts the refresh
        /// token in rstrRefreshToken. Chilkat listens locally for the provider's redirect while the
        /// sign-in page is shown in a separate window, and this thread polls the flow state until
        /// it finishes or times out.
        /// </summary>
        private bool GetRefreshToken(ICloudCredential cloudCredential, ref string rstrErrMsg, ref string rstrRefreshToken)
        {
            try
            {

                CDropBoxAuthServicesCheck cDropBoxAuthServices = new CDropBoxAuthServicesCheck();

                // The WebView2 check is chosen by operating-system bitness. If the component is
                // missing, the user is told, the installer download is opened, and the method
                // returns false without starting the sign-in.
                if (Environment.Is64BitOperatingSystem)
                {


                    if (!cDropBoxAuthServices.WebViewIsInstalled64())
                    {

                        MessageBox.Show("Microsoft Edge webview2 is a required component that is either missing or there is older version in your system.Please download and install it.", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        System.Diagnostics.Process.Start("https://msedge.sf.dl.delivery.mp.microsoft.com/filestreamingservice/files/4af8eb86-208b-4fb7-952b-af2a783d5c14/MicrosoftEdgeWebview2Setup.exe");

                        rstrErrMsg = "Microsoft edge installed";
                        return false;
                    }
                }
                else
                {

                    if (!cDropBoxAuthServices.WebViewIsInstalled32())
                    {

                        MessageBox.Show("Microsoft Edge webview2 is a required component that is either missing or there is older version in your system.Please download and install it.", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        System.Diagnostics.Process.Start("https://msedge.sf.dl.delivery.mp.microsoft.com/filestreamingservice/files/4af8eb86-208b-4fb7-952b-af2a783d5c14/MicrosoftEdgeWebview2Setup.exe");
                        rstrErrMsg = "Microsoft edge installed";
                        return false;
                    }

                }

                OAuth2 oauth2 = new OAuth2();
                CDropBoxCredential dropBoxCredential = (CDropBoxCredential)cloudCredential;
                string clientId = dropBoxCredential.GetClientId();
                string clientSecret = dropBoxCredential.GetClientSecret();

                // Listen for the provider's redirect on the following port.
                oauth2.ListenPort = 3017;

                // Provider's authorization endpoint
                oauth2.AuthorizationEndpoint = "https://www.dropbox.com/oauth2/authorize";

                // Provider's token endpoint
                oauth2.TokenEndpoint = "https://api.dropboxapi.com/oauth2/token";

                // Get the Client ID and Client Secret from your app settings on the OAuth2 provider's website.
                oauth2.ClientId = clientId;
                oauth2.ClientSecret = clientSecret;

                // No PKCE code challenge is sent; the client secret set above authenticates the
                // code exchange instead.
                oauth2.CodeChallenge = false;

                // Causes &token_access_type=offline to be added to the querystring so that a refresh token is returned:
                oauth2.AddAuthQueryParam("token_access_type", "offline");

                // Build the URL for redirecting the user so that she can login
                // and grant authorization to this app.
                string url = oauth2.StartAuth();
                // The browser form gets its own STA thread because Windows Forms dialogs need a
                // single-threaded apartment, and ShowDialog on this thread would block the polling
                // loop below.
                System.Threading.Thread task = new System.Threading.Thread(() => { ShowBrowser(url); });
                task.SetApartmentState(System.Threading.ApartmentState.STA);

                task.Start();

                if (oauth2.LastMethodSuccess != true)
                {
                    rstrErrMsg = oauth2.LastErrorText;
                    return false;

                }

                // Wait for the user to approve this app (or not) from within
                // the web browser control.
                int numMsSlept = 0;
                // Polls every 100 ms until the flow state reaches 3 or more, or until 1*1000*100 =
                // 100,000 ms pass (100 seconds, at most 1000 polls).
                while ((numMsSlept < (1 * 1000 * 100)) && (oauth2.AuthFlowState < 3))
                {
                    oauth2.SleepMs(100);
                    numMsSlept = numMsSlept + 100;

                }

                // A flow still at state 1 after the wait is reported as an authentication failure,
                // and the OAuth2 object is disposed.
                if (oauth2.AuthFlowState == 1)
                {
                    rstrErrMsg = "Authentication Failed!\n Maybe your session is over or you have typed wrong Client_ID or Client_Secret";
                    oauth2.Dispose();
                    return false;
                }

                // Any other state below 3 left after the timeout cancels the pending flow before
                // reporting no response.
                if (oauth2.AuthFlowState < 3)
                {
                    oauth2.Cancel();
                    rstrErrMsg = "No response from the browser!";
                    return false;
                }

                // For state 5 the token response is parsed with Newtonsoft. Only the
                // invalid-client error sets a message; otherwise rstrErrMsg keeps whatever the
                // caller passed in. A response that is not JSON throws, and the catch reports the
                // parse error.
                if (oauth2.AuthFlowState == 5)
                {

                    if ((string)JObject.Parse(oauth2.AccessTokenResponse)["error"] == "invalid_client: Invalid client_id or client_secret")
                    {
                        rstrErrMsg = "Error: Invalid Client Secret";
                    }
                    return false;

                }

                // For state 4 the raw token response text is returned as the message.
                if (oauth2.AuthFlowState == 4)
                {

                    rstrErrMsg = oauth2.AccessTokenResponse;

                    return false;
                }

                // Only state 3 gets past this point; values above 5 end here, with their number in
                // the message.
                if (oauth2.AuthFlowState != 3)
                {
                    rstrErrMsg = "Unexpected AuthFlowState:" + Convert.ToString(oauth2.AuthFlowState);

                    return false;
                }

                Chilkat.JsonObject accesstokenJsonObj = new Chilkat.JsonObject();
                accesstokenJsonObj.Load(oauth2.AccessTokenResponse);
                accesstokenJsonObj.EmitCompact = false;

                // GetAccessToken then exchanges this refresh token for the access token it stores.
                rstrRefreshToken = oauth2.RefreshToken;


            }
            catch (Exception eX)
            {
                string strErrorMessage = eX.Message;
                Exception currenteX = eX;
                while (eX.InnerException != null)
                {
                    strErrorMessage += eX.InnerException.Message;
                    eX = eX.InnerException;
                }
                rstrErrMsg = strErrorMessage;
                strErrorMessage = strErrorMessage + "And StackTrace " + currenteX.StackTrace;
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(strErrorMessage, @"D:\Dev Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\DropBoxClasses\CDropBoxConnection.cs", "GetRefreshToken", 305);

                return false;
            }

            return true;
        }
        /// <summary>
        /// Returns the cached token, renewing it first when more than four hours have passed since
        /// the last refresh. A token fetched at 09:00 is renewed on a call at 13:01 but not at
        /// 12:59. The token is set to null before renewal, so a failed renewal returns null and its
        /// error text is dropped. Before any successful Connect there is no stored credential, so
        /// that renewal fails and null is returned.
        /// </summary>
        public string GetAccessToken()
        {
            if (m_dtTokenTimer.AddHours(4) < DateTime.Now)
            {
                m_strAccessToken = null;
                string rstrErrMsg = "";
                GetAccessToken(m_cloudCredential, ref rstrErrMsg);

            }
            return m_strAccessToken;
        }

        /// <summary>
        /// Asks the team API for the admin tied to the current token and returns its team member ID
        /// in strAdmin. It sends m_strAccessToken as it is, without the four-hour check of
        /// GetAccessToken(), so the token must already be current.
        /// </summary>
        public bool GetAuthenticatedAdmin(ref string rstrErrMsg, ref string strAdmin )
        {

            bool retVal = true;

            try
            {

                Chilkat.StringBuilder sbResp;
                sbResp = new Chilkat.StringBuilder();
                Chilkat.StringBuilder sbReqBody;

                sbReqBody = new Chilkat.StringBuilder();

                Chilkat.Rest rest = new Chilkat.Rest();

                bool bTls = true;
                int port = 443;
                bool bAutoReconnect = true;
                // Opens a TLS connection on port 443 with auto-reconnect enabled for this Rest
                // object.
                bool success = rest.Connect("api.dropboxapi.com/", port, bTls, bAutoReconnect);

                if (success != true)
                {
                    rstrErrMsg = "Error while making connection with dropbox before Authenticating Admin ";
                    rstrErrMsg += "ConnectFailReason: " + Convert.ToString(rest.ConnectFailReason) + " \n " + rest.LastErrorText;
                    return false;
                }

                Chilkat.JsonObject json0 = new Chilkat.JsonObject();
                rest.AddHeader("Authorization", "Bearer " + m_strAccessToken);

                // The endpoint takes a POST with a JSON body, so an empty JsonObject is emitted as
                // "{}" and sent.
                json0.EmitSb(sbReqBody);

                // Send the HTTP POST and return the response in sbResp.
                success = rest.FullRequestSb("POST", "https://api.dropboxapi.com/2/team/token/get_authenticated_admin", sbReqBody, sbResp);
                if (success == false)
                {
                    rstrErrMsg = rest.LastErrorText;
                    return false;
                }

                // A status of 400 or more puts both the response body and the headers in the
                // message; lower statuses are parsed as success.
                if (rest.ResponseStatusCode >= 400)
                {
                    rstrErrMsg = "Response Body: " + sbResp.GetAsString();
                    rstrErrMsg += "\nResponse Header: " + rest.ResponseHeader;
                    return false;
                }

                Chilkat.JsonObject jResp = new Chilkat.JsonObject();
                jResp.LoadSb(sbResp);

                // The dotted path reads team_member_id nested inside admin_profile.
                string strAdmiristratorId = jResp.StringOf("admin_profile.team_member_id");
                strAdmin = strAdmiristratorId;

            }
            catch (Exception eX)
            {
                string strErrorMessage = eX.Message;
                Exception currenteX = eX;
                while (eX.InnerException != null)
                {
                    strErrorMessage += eX.InnerException.Message;
                    eX = eX.InnerException;
                }
                rstrErrMsg = strErrorMessage;
                strErrorMessage = strErrorMessage + "And StackTrace " + currenteX.StackTrace;
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(strErrorMessage, @"D:\Dev Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\DropBoxClasses\CDropBoxConnection.cs", "GetAuthenticatedAdmin", 377);

                return false;
            }

            return retVal;
        }


        /// <summary>
        /// Fixed folder name under the executable's directory that holds the per-client
        /// refresh-token files.
        /// </summary>
        string guid = "CB76D1B3-97A9-4C08-995D-5189B7E00E3E";
        /// <summary>
        /// Passphrase from which EncryptFile and DecryptFile derive the cipher key. If it changes,
        /// existing cached files no longer decrypt to the stored token.
        /// </summary>
        string strPasswordKey = "ENCRYPTION_KEY_PLACEHOLDER";
        /// <summary>
        /// Encrypts a refresh token for the cache file. The key is the MD5 hash of strPasswordKey
        /// as 32 hex characters (16 bytes), used for 3DES in ECB mode, and the result is the
        /// encoded text from EncryptStringENC. An empty string comes back on unlock failure, on
        /// empty input, on any exception, and when useHashing is false, because only the hashing
        /// branch returns cipher text.
        /// </summary>
        private string EncryptFile(string strEncrypt, bool useHashing = true)
        {

            try
            {

                Chilkat.Global global = new Global();

                bool success = global.UnlockBundle("CHILKAT_UNLOCK_CODE");
                if (!success)
                {
                    return "";
                }

                if (string.IsNullOrEmpty(strEncrypt)) return "";

                string toEncrypt = strEncrypt;
                string key = strPasswordKey;

                if (useHashing)
                {
                    string hashkey = key;
                    Crypt2 _crypt = new Crypt2
                    {
                        HashAlgorithm = "md5",
                        EncodingMode = "Hex"
                    };

                    string hashStr = _crypt.HashStringENC(hashkey);
                    key = hashStr;

                    Crypt2 crypt = new Crypt2
                    {
                        CryptAlgorithm = "3des",
                        CipherMode = "ecb",
                        PaddingScheme = 1
                    };

                    crypt.SetEncodedKey(key, "hex");

                    string encStr = crypt.EncryptStringENC(toEncrypt);

                    return encStr;
                }
            }
            catch (Exception eX)
            {
                string strErrorMessage = eX.Message;
                Exception currenteX = eX;
                while (eX.InnerException != null)
                {
                    strErrorMessage += eX.InnerException.Message;
                    eX = eX.InnerException;
                }

                strErrorMessage = strErrorMessage + "And StackTrace " + currenteX.StackTrace;
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(strErrorMessage, @"D:\Dev Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\DropBoxClasses\CDropBoxConnection.cs", "EncryptFile", 468);
            }

            return "";
        }
        /// <summary>
        /// Reverses EncryptFile using the same MD5-derived 3DES key. It returns an empty string on
        /// unlock failure, on empty input or on any exception.
        /// </summary>
        private string DecryptFile(string CipherText, bool useHashing = true)
        {
            try
            {

                Chilkat.Global global = new Global();

                bool success = global.UnlockBundle("CHILKAT_UNLOCK_CODE");
                if (!success)
                {
                    return "";
                }

                if (string.IsNullOrEmpty(CipherText)) return "";
                string strDecrypted = "";

                // Text that is not valid Base64 throws FormatException here, so such a file yields
                // an empty string through the catch.
                Convert.FromBase64String(CipherText);
                string key = strPasswordKey;

                Crypt2 _crypt = new Crypt2
                {
                    HashAlgorithm = "md5",
                    EncodingMode = "Hex"
                };

                string hashStr = _crypt.HashStringENC(key);
                strDecrypted = hashStr;

                Crypt2 crypt = new Crypt2
                {
                    CryptAlgorithm = "3des",
                    CipherMode = "ecb",
                    PaddingScheme = 1
                };

                // This must match EncryptFile step for step (same passphrase, MD5, hex key) or the
                // decrypted text will not be the stored token.
                crypt.SetEncodedKey(strDecrypted, "hex");

                string decryptstr = crypt.DecryptStringENC(CipherText);
                return decryptstr;
            }
            catch (Exception eX)
            {
                string strErrorMessage = eX.Message;
                Exception currenteX = eX;
                while (eX.InnerException != null)
                {
                    strErrorMessage += eX.InnerException.Message;
                    eX = eX.InnerException;
                }

                strErrorMessage = strErrorMessage + "And StackTrace " + currenteX.StackTrace;
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(strErrorMessage, @"D:\Dev Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\DropBoxClasses\CDropBoxConnection.cs", "DecryptFile", 560);
            }


            return "";
        }

        public int GetImageIndex()
        {
            return 2;
        }

    }
}

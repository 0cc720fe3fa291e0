/*
 * Obtains OAuth2 client-credentials access tokens for one tenant and caches them on the instance:
 * one for the management resource and one for the storage resource. Connect keeps the credential
 * and fetches the management token. The blob token is fetched on demand by GetTokenForBlob, which
 * reuses the credential stored by Connect, so Connect must run first. Failures are logged, and the
 * requests that build an error text return it through the ref string argument.
 */
using CloudInterfaces;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;

namespace AzureBlobImplementation
{
    public class CAzureBlobConnection : ICloudConnection 
    {
        /// <summary>
        /// Management bearer token, written only on a successful GetTokenForStorageAccount and
        /// returned by GetTokenForStorageAccounts; null until then.
        /// </summary>
        private string m_strTokenToAccessAllStorageAccount;
        private string m_strTokenToAccessBlob;
        private CAzureBlobCredential m_cAzureBlobCredential;
        /// <summary>
        /// Local-time expiry of m_strTokenToAccessBlob; it defaults to DateTime.MinValue, so the
        /// first GetTokenForBlob call always requests a token.
        /// </summary>
        private DateTime m_TokenValidTime;
        /// <summary>
        /// Request timeout in milliseconds given to each RestClient: 300000 ms is five minutes.
        /// </summary>
        private int m_nTimeOut = 300000;

        /// <summary>
        /// Returns true only when the credential is flagged for storage accounts and the management
        /// token request succeeds. A credential of another type fails the cast, and the resulting
        /// exception is logged and yields false.
        /// </summary>
        public bool Connect(ICloudCredential iCloudCredential, ref string rstrErrMsg, int nTimeOut = 10)
        {
            try
            {
                // Kept for later use by GenerateTokenForBlob and GetCAzureBlobCredential.
                m_cAzureBlobCredential = (CAzureBlobCredential)iCloudCredential;
                if (m_cAzureBlobCredential.GetIsForStorageAccount())
                {
                 
                    if (GetTokenForStorageAccount(m_cAzureBlobCredential ,ref rstrErrMsg))
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                WriteErrorLog(e);
            }
            return false;
        }
        public int GetImageIndex()
        {
            return 3;
        }
        /// <summary>
        /// Posts a form to the login host URL followed by the tenant ID and "/oauth2/token", and on
        /// success stores the access_token field of the JSON reply.
        /// </summary>
        private bool GetTokenForStorageAccount(CAzureBlobCredential cAzureBlobCredential, ref string rstrErrMsg)
        {
            try
            {
                var client = new RestClient(CAzureBlobService.GetLoginHostUrl() + cAzureBlobCredential.GetTenantId() + "/oauth2/token");
                var request = new RestRequest();
                client.Timeout = m_nTimeOut;
                request.Method = Method.POST;
                
                request.AddParameter("client_id", cAzureBlobCredential.GetClientId());
                request.AddParameter("client_secret", cAzureBlobCredential.GetClientSecret());
                request.AddParameter("grant_type", "client_credentials");
                // The resource parameter sets the token's audience; GenerateTokenForBlob sends the
                // same grant but asks for the storage resource.
                request.AddParameter("resource", "https://management.azure.com/");
                
                IRestResponse response = client.Execute(request);
                
                JObject jObject = null;
               
                if (response.IsSuccessful)
                {
                    jObject = JObject.Parse(response.Content);
                    m_strTokenToAccessAllStorageAccount = (string)jObject["access_token"];
               
                    return true;
                }
                else
                {
                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                    }

                    // The error body's error_description is matched by substring against known
                    // texts that embed the client ID or tenant ID; any other text logs the status
                    // code and yields the generic timeout message.
                    jObject = JObject.Parse(response.Content);
                    string strErrorDescription = (string)jObject["error_description"];
                    if (strErrorDescription.Contains("Invalid client secret"))
                    {
                        rstrErrMsg = "Error: Invalid Client Secret ";
                    }
                    else if (strErrorDescription.Contains("Application with identifier '" + cAzureBlobCredential.GetClientId() + "' was not found"))
                    {
                        rstrErrMsg = "Error: Invalid Client ID ";
                    }
                    else if (strErrorDescription.Contains("Specified tenant identifier '" + cAzureBlobCredential.GetTenantId() + "' is neither a valid DNS name, nor a valid external domain"))
                    {
                        rstrErrMsg = "Error: Invalid Tenant ID ";
                    }
                    else
                    {
                        CLogger.GetInstance().WriteErrorLog(string.Format(" Error while getting Token to Get Storage Account with Status Code {0}", response.StatusCode));
                        rstrErrMsg = "Error: Authentication timed out due to slow internet or server issues. Please try again.";
                    }
                }
            }
            catch (Exception exception)
            {
                WriteErrorLog(exception);
 
                // Joins the messages down the inner-exception chain with spaces, so "A" wrapping
                // "B" gives "A B".
                string strMsg = exception.Message; 
                while (exception.InnerException != null)
                {
                    strMsg = strMsg + " " + exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                rstrErrMsg = "Error while creating connection with Azure Blob \n"
                    + "Error: " + strMsg;
            }
            return false;
        }
        /// <summary>
        /// Same client-credentials grant as GetTokenForStorageAccount but for the storage resource;
        /// on failure the message carries response.ErrorMessage, and exceptions are only logged.
        /// </summary>
        private bool GenerateTokenForBlob(ref string strErrMsg)
        {
            try
            {
                var client = new RestClient(CAzureBlobService.GetLoginHostUrl() + m_cAzureBlobCredential.GetTenantId() + "/oauth2/token");
                var request = new RestRequest();
                client.Timeout = m_nTimeOut;
                request.Method = Method.POST;
                request.AddParameter("client_id", m_cAzureBlobCredential.GetClientId());
                request.AddParameter("client_secret", m_cAzureBlobCredential.GetClientSecret());
                request.AddParameter("grant_type", "client_credentials");
                request.AddParameter("resource", "https://storage.azure.com/");
                IRestResponse response = client.Execute(request);
                if (response.IsSuccessful)
                {
                    JObject jObject = JObject.Parse(response.Content);
                    m_strTokenToAccessBlob = (string)jObject["access_token"];
                    // Validity is fixed at 40 minutes from now; the reply's own lifetime field is
                    // not read.
                    m_TokenValidTime = DateTime.Now.AddMinutes(40);
                 
                    return true;
                }
                else
                {
                    strErrMsg = "Error While Getting Access Token And Error is : \n" + response.ErrorMessage;
                }
                
            }
            catch (Exception exception)
            {
                WriteErrorLog(exception);
            }
            return false;
        }
        public string GetTokenForStorageAccounts()
        {
            return m_strTokenToAccessAllStorageAccount;
        }
        /// <summary>
        /// A negative difference between expiry and now means the token has expired. A call 39
        /// minutes after a fetch returns the cached token, while a call at 41 minutes fetches a new
        /// one, and null comes back if that fetch fails.
        /// </summary>
        public string GetTokenForBlob(ref string strErrMsg)
        {
            if (m_TokenValidTime.Subtract(DateTime.Now) < TimeSpan.Zero)
            {
                if (!GenerateTokenForBlob(ref strErrMsg))
                {
                    return null;
                }
                return m_strTokenToAccessBlob;
            }
            else
            {
                return m_strTokenToAccessBlob;
            }
        }
        /// <summary>
        /// The caller-info attributes fill in the calling file, member and line. Messages of the
        /// exception chain are appended with no separator, followed by "StackTrace" and the
        /// outermost stack trace.
        /// </summary>
        private void WriteErrorLog(Exception exception, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            try
            {
                string errorMessage = exception.Message;
                // Keeps the outermost exception, because the loop reassigns exception to each
                // inner one.
                var e1 = exception;
                while (exception.InnerException != null)
                {
                    errorMessage += exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                errorMessage += "StackTrace" + e1.StackTrace;
                CLogger.GetInstance().WriteErrorLog(errorMessage, file, member, line);
            }
            catch (Exception e)
            {
                // If logging itself throws, the failure is written to the trace output instead.
                System.Diagnostics.Trace.WriteLine(e);
            }
        }
        /// <summary>
        /// Null until Connect has stored a credential.
        /// </summary>
        public CAzureBlobCredential GetCAzureBlobCredential()
        {
            return m_cAzureBlobCredential;
        }
    }
}

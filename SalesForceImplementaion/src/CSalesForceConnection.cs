/*
 * Gets an OAuth access token from Salesforce with the client-credentials grant, posting the client
 * id and secret to the domain URL plus "/services/oauth2/token". On success it keeps the token and
 * the credentials object, which the backup engine reads through GetAccessToken and the
 * CSalesForceCredtionals field. On failure it turns the response body or the exception into
 * readable text in Error and returns false. Exceptions are also logged with the calling file,
 * member and line.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using CloudInterfaces;
using System;
using System.Runtime.CompilerServices;

namespace SalesForceImplementaion
{
    public class CSalesForceConnection : ICloudConnection
    {
        /// <summary>
        /// Stays "" until a Connect succeeds. A later failed Connect does not clear it, so an
        /// earlier token and earlier credentials remain.
        /// </summary>
        string m_AccessToken = "";
        private IRestResponse response;
        /// <summary>
        /// Set only when a token is obtained; it stays null after a failed first Connect, and the
        /// backup engine then fails when it reads the domain URL.
        /// </summary>
        public CSalesForceCredtionals CSalesForceCredtionals;

        /// <summary>
        /// The credential must be a CSalesForceCredtionals, or the cast throws and the exception
        /// message goes into Error. If the response fails with an empty body and no ErrorException,
        /// Error is left as the caller passed it.
        /// </summary>
        public bool Connect(ICloudCredential salesForceCreditionals, ref string Error, int TimeOut = 0)

        {
            bool bSuccess = false;
            try
            {
                string domainURL = ((CSalesForceCredtionals)salesForceCreditionals).GetDomainUrl();
                string clientId = ((CSalesForceCredtionals)salesForceCreditionals).GetClientId();
                string clientSecret = ((CSalesForceCredtionals)salesForceCreditionals).GetClientSecret();

                // ServicePointManager is process-wide, so this forces TLS 1.2 for every later HTTP
                // connection in the process.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                var client = new RestClient(domainURL + "/services/oauth2/token");
                // Timeout in milliseconds: 300000 ms is 5 minutes.
                client.Timeout = 300000;
                var request = new RestRequest(Method.POST);
                // On a POST these parameters go into the request body as form fields.
                request.AddParameter("grant_type", "client_credentials");
                request.AddParameter("client_id", clientId);
                request.AddParameter("client_secret", clientSecret);

                response = client.Execute(request);

                if (response.IsSuccessful)
                {
                    // Throws if the body is not JSON or has no access_token; the catch reports
                    // that exception in Error.
                    JObject json = JObject.Parse(response.Content);
                    m_AccessToken = json.GetValue("access_token").ToString();
                    bSuccess = true;
                    CSalesForceCredtionals = (CSalesForceCredtionals)salesForceCreditionals;
                }
                else
                {
                    // The raw body is stored first and is replaced only when the JSON has a
                    // non-empty "error" field. A body that is not JSON throws, and the catch
                    // reports that exception instead.
                    if (!string.IsNullOrEmpty(response.Content))
                    {
                        Error = (response.Content).ToString();
                        dynamic deserializedProduct = JsonConvert.DeserializeObject((response.Content));
                        string salesforce_error = "";
                        string salesforce_error_description = "";
                        salesforce_error = deserializedProduct["error"];
                        salesforce_error_description = deserializedProduct["error_description"];
                        if (!string.IsNullOrEmpty(salesforce_error))
                        {
                            // Maps known OAuth error codes to friendly text; for example,
                            // {"error":"invalid_client"} gives "Error: Invalid Client Secret".
                            // Unknown codes pass through as "Error: " plus the code.
                            if (salesforce_error == "invalid_client")
                            {
                                salesforce_error = "Invalid Client Secret";
                            }
                            else if (salesforce_error == "invalid_client_id")
                            {
                                salesforce_error = "Invalid Client ID";
                            }
                            else if (salesforce_error == "invalid_grant")
                            {
                                salesforce_error = "Invalid Grant ,Error Description: " + salesforce_error_description;
                            }
                            Error = "Error: " + salesforce_error;
                        }
                    }
                    else if (response.ErrorException != null)
                    {
                        // Reached when there is no body but a transport error occurred, for
                        // example a host name that cannot be resolved.
                        Error = response.ErrorException.Message + "\nExpected Reason: Invalid Domain URL";
                    }
                }
            }

            catch (Exception exception)
            {
                if (exception.Message != null)
                {
                    // Matches the exact text thrown for a malformed URI, so only that wording is
                    // shown as an invalid domain.
                    if (exception.Message == "Invalid URI: The format of the URI could not be determined.")
                    {
                        Error = "Invalid Domain URL.";
                    }
                    else if (exception.InnerException != null)
                    {
                        Exception innerException = exception;
                        // Each pass overwrites Error, so it ends up holding only the innermost
                        // message.
                        while (innerException.InnerException != null)
                        {
                            Error = innerException.InnerException.Message;
                            innerException = innerException.InnerException;
                        }
                    }
                    else
                    {
                        Error = exception.Message;
                    }
                }
                // Every caught exception is logged, whatever message was chosen for Error.
                WriteErrorLog(exception);
            }
            return bSuccess;
        }
        public string GetAccessToken()
        {
            return m_AccessToken;
        }

        public int GetImageIndex()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The Caller* attributes are filled in by the compiler at the call site, so the log names
        /// Connect's catch block as the place of the failure.
        /// </summary>
        void WriteErrorLog(Exception exception, [CallerFilePath] String file = "",
                [CallerMemberName] String member = "", [CallerLineNumber] int line = 0)
        {
            try
            {
                string ErrorText = exception.Message;
                // Messages are joined without separators, and because exception is reassigned, the
                // stack trace logged is the innermost one's.
                while (exception.InnerException != null)
                {
                    ErrorText = ErrorText + exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                ErrorText = ErrorText + "StackTrace" + exception.StackTrace;
                CLogger cLogger = CLogger.GetInstance();
                cLogger.WriteErrorLog(ErrorText, file, member, line);
            }

            catch (Exception exception1)
            {
                // If logging itself throws, the failure is written to the trace output instead.
                System.Diagnostics.Trace.WriteLine(exception1);
            }
        }
    }
}

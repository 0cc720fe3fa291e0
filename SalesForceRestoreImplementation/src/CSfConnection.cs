/*
 * Obtains a Salesforce OAuth access token with the client-credentials grant and turns failures
 * into readable error text. Connect reads the domain URL, client id and secret from the instance
 * passed in, posts them to that org's token endpoint, and on success stores the token in
 * m_AccessToken of the instance it is called on. Failures come back as a false return, usually
 * with text in the ref Error string, rather than as exceptions.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace SalesForceRestoreImplementation
{
    public class CSfConnection
    {
        public String DomainUrl { get; set; }
        public String ClientId { get; set; }
        public String ClientSecret { get; set; }
          
        /// <summary>
        /// Holds the bearer token from the last successful Connect; a failed call leaves any
        /// earlier value in place.
        /// </summary>
        public string m_AccessToken;

        /// <summary>
        /// Settings come from the argument, but the token is written to this instance, so passing a
        /// different object splits the two.
        /// </summary>
        public bool Connect(CSfConnection cSfConnection,ref string Error)
        {


            bool Result = false;

            try
            {


                String sDomainUrl = cSfConnection.DomainUrl;

                String sClientId = cSfConnection.ClientId;
                String sClientSecret = cSfConnection.ClientSecret;


                // Security Protocol for API Connection To Salesforce
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;


                            var loginclient = new RestClient(sDomainUrl + "/services/oauth2/token");

                         // RestSharp takes this in milliseconds, so the login waits up to five
                         // minutes.
                         loginclient.Timeout = 300000;

                       
                            
                         var loginrequest = new RestRequest(Method.POST);
                        loginrequest.AddParameter("grant_type", "client_credentials");
                        loginrequest.AddParameter("client_id", sClientId);
                        loginrequest.AddParameter("client_secret", sClientSecret);


                        IRestResponse loginresponse = loginclient.Execute(loginrequest);
            


            // Result is set only once the token is stored, so a body without access_token
            // throws into the catch below and returns false.
            if (loginresponse.IsSuccessful)
                        {
                            JObject jObject = JObject.Parse(loginresponse.Content);
                            m_AccessToken = jObject.GetValue("access_token").ToString();
                            Result = true;

              
                        
                    }
            else
            {
                if (!string.IsNullOrEmpty(loginresponse.Content))
                {
                    Error =loginresponse.Content;
                    
                    // A non-JSON error body makes this throw; the catch below then overwrites the
                    // raw body already stored in Error.
                    dynamic json = JsonConvert.DeserializeObject(loginresponse.Content);

                    string Status="";
                    string Error_Descr="";

                    Status = json["error"];
                    Error_Descr = json["error_description"];

                    // Codes other than the three mapped ones pass through as they are, so
                    // "unsupported_grant_type" becomes "Error: unsupported_grant_type".
                    if (!string.IsNullOrEmpty(Status))
                    {
                        if(Status == "invalid_client")
                        {
                            Status = "Invalid Client Secret";
                        }
                        else if(Status == "invalid_client_id")
                        {
                            Status = "Invalid Client ID";
                        }
                        else if (Status == "invalid_grant")
                        {
                            Status = "Invalid Grant ,Error Description: " + Error_Descr;
                        }
                        Error = "Error: " + Status;
                    }
                }
                else if(loginresponse.ErrorException !=null)
                {
                    Error = loginresponse.ErrorException.Message +"\nExpected Reason: Invalid Domain URL";
                }
              
            }
        }
        catch(Exception ex)
            {
                if (ex.Message != null)
                {
                    // Only this exact message text is recognised, which is what a malformed
                    // DomainUrl produces when the client is built.
                    if (ex.Message == "Invalid URI: The format of the URI could not be determined.")
                    {
                        Error = "Error: Invalid Domain URL";
                        
                    }
                    else
                    {
                        if (ex.InnerException != null)
                        {
                            Exception inner = ex.InnerException;
                            // Each pass overwrites Error, so the innermost exception's message is
                            // what remains.
                            while (inner != null)
                            {
                                Error = inner.Message;
                                inner = inner.InnerException;
                            }
                        }
                        else
                        {
                            Error = ex.Message;
                        }
                    }

                }
            }
            return Result;

        }

       
    }
}

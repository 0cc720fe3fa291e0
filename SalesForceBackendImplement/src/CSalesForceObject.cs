/*
 * Fetches the list of Salesforce object descriptions from the REST API's sobjects endpoint and
 * returns them in a new CSalesForceObject. On success the JSON body is deserialized into this same
 * class and its sobjects list is copied over. On an HTTP failure the body is read as a RecordError
 * and its message is stored in Error. Exceptions are logged through the CLogger singleton with
 * their inner messages appended, and the method returns normally unless no network is available,
 * in which case it throws.
 */
using CloudInterfaces;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.NetworkInformation;

namespace SalesForceBackendImplement
{
    public class CSalesForceObject
    {
        /// <summary>
        /// Filled from the "sobjects" array of the response JSON and left null when the call fails.
        /// </summary>
        public List<CSalesforceObjectAtrributes> sobjects { get; set; }

        /// <summary>
        /// Holds a readable message for the caller; the rate-limit error code is replaced by a
        /// fixed text.
        /// </summary>
        public string Error { get; set; }

        public CSalesForceObject GetDataObject(string DomainURl, string AccessToken, string strBackupLogWriteOrNot, string strProjectGuid, string strJobGuid, int sessionId)
        {
            // A fresh object is returned rather than this instance, so callers read sobjects and
            // Error from the result.
            CSalesForceObject obj = new CSalesForceObject();
            try
            {
                var uri = new Uri("" + DomainURl + "/services/data/v61.0/sobjects");

                var client = new RestClient(uri);
                // Milliseconds, so 300000 is five minutes.
                client.Timeout = 300000;

                var request1 = new RestRequest(Method.GET);
                request1.AddParameter("Content-Type", "application/json");
                request1.AddHeader("Authorization", "Bearer " + AccessToken + "");

                IRestResponse response1 = client.Execute(request1);

                if (response1.IsSuccessful)
                {
                    // The response has the same shape as this class, so the class itself serves as
                    // the deserialization target and only its list is kept.
                    CSalesForceObject objfromserver = JsonConvert.DeserializeObject<CSalesForceObject>(response1.Content);
                    obj.sobjects = objfromserver.sobjects;
                }
                else
                {
                    // If the failure body does not parse as a RecordError, the exception falls
                    // into the catch block below.
                    RecordError ERObject = JsonConvert.DeserializeObject<RecordError>(response1.Content);
                    obj.Error = ERObject.message;
                    if (ERObject.errorCode == "REQUEST_LIMIT_EXCEEDED")
                    {
                        obj.Error = "Request Limit Exceeded";
                    }

                    Error = response1.Content;
                }
            }
            catch (Exception ex)
            {
                string strErrorMsg = ex.Message;
                CLogger Logger = CLogger.GetInstance();
                // The method throws only when no network interface is up; in every other case it
                // logs the error and returns obj with sobjects null.
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    strErrorMsg = strErrorMsg + "Your Internet Connection is Lost";

                    Logger.WriteErrorLog(strErrorMsg, strProjectGuid, strJobGuid, Convert.ToString(sessionId),
                     @"D:\Galnovel Projects\Source\ZalleZo Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\SalesForceBackendImplement\CSalesForceObject.cs", "GetDataObject", 51);


                    // Callers see connectivity loss as an exception, while other failures come
                    // back only as a logged, empty result.
                    throw new Exception("No Internet");

                }

                Exception exOriginal = ex;
                // For example, an outer exception with one inner exception gives the outer message
                // followed by the inner message, then the stack trace.
                while (ex.InnerException != null)
                {
                    strErrorMsg = strErrorMsg + ex.InnerException.Message;
                    ex = ex.InnerException;

                }
                // The stack trace is taken from the outermost exception, kept in exOriginal
                // because the loop reassigned ex.
                strErrorMsg = strErrorMsg + "StackTrace" + exOriginal.StackTrace;
                Logger.WriteErrorLog(strErrorMsg, strProjectGuid, strJobGuid, Convert.ToString(sessionId),
                @"D:\Galnovel Projects\Source\ZalleZo Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\SalesForceBackendImplement\CSalesForceObject.cs", "GetDataObject", 63);

            }
            finally
            {

            }
            return obj;
        }
    }
}

/*
 * Opens an authenticated Amazon S3 client from a credential object and keeps it so the enumerator
 * can fetch it through GetAWSConnection once Connect has returned true. Connect builds the client
 * from the access key, secret key and region name, and checks it with a bucket listing before
 * storing it. On failure it puts a user-facing text in the caller's message and logs the whole
 * exception chain.
 */
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using CloudInterfaces;
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace S3Implementation
{
    public class CS3Connection : ICloudConnection
    {
        /// <summary>
        /// Stays null until a Connect call gets a non-null bucket listing back; a later failed
        /// Connect leaves any earlier client in place.
        /// </summary>
        private AmazonS3Client m_objAWSConnection;

        public bool Connect(ICloudCredential cloudCredential, ref string rstrErrMsg, int nTimeOut = 10)
        {
            try
            {
                // This is process-wide: it changes the protocol for every
                // ServicePointManager-based connection, not only this client.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // The credential must be a CS3Credential; any other type throws here and is
                // handled by the catch below.
                CS3Credential objCloudCredential = (CS3Credential)cloudCredential;
                string strAccessKey = objCloudCredential.GetAccessKey();
                string strSecurityKey = objCloudCredential.GetSecretKey();
                string strRegionEndPoint = objCloudCredential.GetRegionEndPoint();

                BasicAWSCredentials objCredentials = new BasicAWSCredentials(strAccessKey, strSecurityKey);
                RegionEndpoint objRegionEndpoint = RegionEndpoint.GetBySystemName(strRegionEndPoint);
                // Timeout is read as minutes, so the default nTimeOut of 10 gives a ten-minute
                // request timeout.
                AmazonS3Config objConfig = new AmazonS3Config()
                {
                    RegionEndpoint = objRegionEndpoint,
                    ConnectionLimit = int.MaxValue,
                    Timeout = TimeSpan.FromMinutes(nTimeOut)
                };

                AmazonS3Client objAWSConnection = new AmazonS3Client(objCredentials, objConfig);
                // The listing only checks that the keys and region are accepted; its buckets are
                // discarded.
                var bucketTest= objAWSConnection.ListBuckets();
                if (bucketTest != null)
                {
                    m_objAWSConnection = objAWSConnection;
                }
            }
            catch (Exception e)

            {
                // Check for network connection
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                }
                // Check for invalid keys
                else if (e.Message == "The request signature we calculated does not match the signature you provided. Check your key and signing method.")
                {
                    rstrErrMsg = "Error: Invalid Secret key";
                }
                else if (e.Message ==
                         "The AWS Access Key Id you provided does not exist in our records.")
                {
                    rstrErrMsg = "Error: Invalid Access key";
                }
                else
                {
                    // Timeout message
                    rstrErrMsg = "Error: Authentication timed out due to slow internet or server issues. Please try again.";
                }
                // By here rstrErrMsg is set. The two key errors are recognised only by an exact
                // match on the service's message text, and any other failure while the network is
                // up is reported as a timeout.
                string errorMessage = e.Message;
                Exception exception = e;
                // Inner messages are appended outermost first with no separator, while the stack
                // trace comes from the outermost exception kept in exception.
                while (e.InnerException != null)
                {

                    errorMessage += e.InnerException.Message;
                    e = e.InnerException; 
                }

                errorMessage = errorMessage + "And StackTrace " + exception.StackTrace;

                CLogger.GetInstance().WriteErrorLog(errorMessage);
                return false;
            }
            return true;
        }
        public AmazonS3Client GetAWSConnection()
        {
            return m_objAWSConnection;
        }

        public int GetImageIndex()
        {
            return 0;
        }
    }
}

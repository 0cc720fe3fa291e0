/*
 * Lists what an S3 connection can see, one level at a time: buckets at the root, then the folder
 * prefixes and the files directly under a chosen bucket or folder. Each method takes the
 * connection made by CS3Connection.Connect and a CS3Object from an earlier listing, builds new
 * CS3Object entries and appends them to the caller's list. Bucket and folder entries carry the
 * prefix the next call needs, so browsing goes down a level by passing a returned entry back in.
 * Failures during listing are caught, described in rstrErrMsg and written to the log, and the
 * method returns false.
 */
using CloudInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Amazon.S3.Model;

namespace S3Implementation
{
    public class CS3ObjectEnumarator : ICloudObjectEnumarator
    {
        /// <summary>
        /// Appends one entry per bucket the keys can list, using the bucket name as both name and
        /// id and setting no bucket name or path, so the later calls treat it as a whole bucket.
        /// </summary>
        public bool GetRootObjectList(ICloudConnection cloudConnection, List<ICloudObject> listCloudObjects, ref string rstrErrMsg)
        {
            bool bTaskResult = true;
            try
            {
                // If Connect never stored a client, this throws a NullReferenceException, which
                // the catch handles.
                List<Amazon.S3.Model.S3Bucket> cS3Buckets = ((CS3Connection)cloudConnection).GetAWSConnection().ListBuckets().Buckets.ToList();
                foreach (var cS3Bucket in cS3Buckets)
                {
                    CS3Object cloudObject = new CS3Object();
                    cloudObject.SetName(cS3Bucket.BucketName);
                    cloudObject.SetTypeString("Bucket");
                    cloudObject.SetId(cS3Bucket.BucketName);
                    listCloudObjects.Add(cloudObject);                    
                }

            }
            catch (Exception ex)
            {
                // Check for network connection
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                    return false;
                }

                // Reached only when the network is up: the generic text is followed by the joined
                // exception messages, with no separator between them.
                rstrErrMsg = "Something went wrong. Please try again. If the issue persist, check your internet connection or restart the application.\n Error: ";
                string errorMessage = ex.Message;
                Exception exception = ex;
                while (ex.InnerException != null)
                {
                    errorMessage += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                rstrErrMsg += errorMessage;

                // The log line holds the joined messages, the outermost stack trace and the local
                // time, in that order.
                CLogger.GetInstance().WriteErrorLog(
                    string.Format(" {0} {1}  {2}", errorMessage, exception.StackTrace, DateTime.Now));
                return false;
            }
            return bTaskResult;
        }

        /// <summary>
        /// Appends the folder prefixes directly under a bucket or folder entry; files at that level
        /// are left to GetFileObjectList.
        /// </summary>
        public bool GetSubFolderObjectList(ICloudConnection cloudConnection, ICloudObject cloudObject, List<ICloudObject> listCloudObjects, ref string rstrErrMsg)
        {
            bool bTaskResult = true;
                try
                {
                var s3Client = ((CS3Connection)cloudConnection).GetAWSConnection();
                    CS3Object cS3Object = (CS3Object)cloudObject;
                    string sBucketName = string.Empty;
                    /*AWS user can have access of multiple buckets, hence check does 
                     * the project contain multiple buckets or single bucket. If bucketname exists 
                     then it's single bucket, else multiple*/
                    if (cS3Object.GetBucketName() is null)//multiuple Bucket
                    {
                    sBucketName = cS3Object.GetName();
                    }
                    else//single Bucket
                    {
                    sBucketName = cS3Object.GetBucketName();
                }
                    // With Delimiter '/', keys more than one level below Prefix are grouped into
                    // CommonPrefixes, one per child folder, rather than returned one by one.
                    var listObjectRequest = new ListObjectsV2Request
                    {
                        BucketName = sBucketName,
                        Prefix = cS3Object.GetPath(),
                        Delimiter = "/"
                    };

                    // Each page's continuation token goes into the next request until IsTruncated
                    // is false; entries from earlier pages stay in the caller's list even if a
                    // later page fails.
                    ListObjectsV2Response response;
                    do
                    {
                        // Result blocks until the request finishes; a failure then arrives wrapped
                        // in an AggregateException, whose inner messages the catch appends.
                        response = s3Client.ListObjectsV2Async(listObjectRequest).Result;

                        foreach (string commonPrefix in response.CommonPrefixes)
                        {
                            var s3Object = new CS3Object();
                        //The below code will fetch the name for the folder that they are not displayed in the prefixes folder
                        var folderNameFromPath = commonPrefix.Split('/');
                        // A prefix ends in '/', so Split leaves an empty last element and the name
                        // is the element before it: 'photos/raw/' gives 'photos', 'raw', '' and
                        // lastIndex 1, so the name is 'raw'.
                        int lastIndex = folderNameFromPath.Length-2;
                        string actualName = folderNameFromPath[lastIndex];
                        s3Object.SetBucketName(sBucketName);
                            s3Object.SetTypeString("Folder");
                            // The whole prefix is stored as the path, so passing this entry back
                            // lists the folder's own contents.
                            s3Object.SetPath(commonPrefix);
                        s3Object.SetName(actualName);
                        listCloudObjects.Add(s3Object);

                        }
                        // Now, set the continuation token for the next request
                        listObjectRequest.ContinuationToken = response.NextContinuationToken;

                    } while (response.IsTruncated);
                }

                catch (Exception ex)
                {
                // Check for network connection
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                    return false;
                }

                rstrErrMsg = "Something went wrong. Please try again. If the issue persist, check your internet connection or restart the application.\n Error: ";
                    string errorMessage = ex.Message;
                    Exception exception = ex;
                    while (ex.InnerException != null)
                    {
                        errorMessage += ex.InnerException.Message;
                        ex = ex.InnerException;
                    }
                rstrErrMsg += errorMessage;
                    CLogger.GetInstance().WriteErrorLog(
                        string.Format(" {0} {1}  {2}", errorMessage, exception.StackTrace, DateTime.Now));
                    return false;
                }
            return bTaskResult;
        }

        /// <summary>
        /// Appends the files directly under a bucket or folder entry, with their size and
        /// last-modified time. The casts and client lookup run before the try, so a wrong argument
        /// type throws to the caller instead of returning false.
        /// </summary>
        public bool GetFileObjectList(ICloudConnection cloudConnection, ICloudObject cloudObject, List<ICloudObject> listCloudObjects, ref string rstrErrMsg)
        {
            bool bTaskResult = true;
            var s3Client = ((CS3Connection)cloudConnection).GetAWSConnection();
            CS3Object cS3Object = (CS3Object)cloudObject;
            string strBucketName = cS3Object.GetBucketName(); //for requesting objectlist in a bucket
            string sBucketName = cS3Object.GetBucketName(); //for constructing 'Path' in a bucket
            // IsNullOrEmpty treats an empty bucket name like a null one, so the entry's own name
            // is used as the bucket.
            if (string.IsNullOrEmpty(strBucketName))
            {
                sBucketName = cS3Object.GetName();
            }
            try
            {

                var listObjectRequest = new ListObjectsV2Request
                {
                    BucketName = sBucketName,
                    Prefix = cS3Object.GetPath(),
                    Delimiter = "/"
                };

                ListObjectsV2Response response;
                do
                {
                    response = s3Client.ListObjectsV2Async(listObjectRequest).Result;

                    foreach (Amazon.S3.Model.S3Object file in response.S3Objects)
                    {
                        // Keys ending in '/' name a folder, not a file, so they are skipped.
                        if (!file.Key.EndsWith("/"))
                        {
                            var s3Object = new CS3Object();
                            //The below code will fetch the name for the object/file that they are not displayed in the S3objects folder
                            var fileNameFromPath = file.Key.Split('/');
                            // The name is the text after the last '/': key 'photos/raw/a.jpg'
                            // gives 'a.jpg', and a key with no slash is its own name.
                            int lastIndex = fileNameFromPath.Length - 1;
                            string actualFileName = fileNameFromPath[lastIndex];
                            s3Object.SetBucketName(file.BucketName);
                            s3Object.SetSize(file.Size);
                            s3Object.SetLastModification(file.LastModified);
                            s3Object.SetTypeString("File");
                            // Unlike a folder path, a file path includes the bucket: bucket 'b1'
                            // and key 'photos/a.jpg' give 'b1/photos/a.jpg'.
                            s3Object.SetPath(file.BucketName + '/' + file.Key);
                            s3Object.SetName(actualFileName);
                            listCloudObjects.Add(s3Object);
                        }
                    }
                    // Now, set the continuation token for the next request
                    listObjectRequest.ContinuationToken = response.NextContinuationToken;

                } while (response.IsTruncated);
            }
            catch (Exception ex)
            {

                // Check for network connection
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                    return false;
                }

                rstrErrMsg = "Something went wrong. Please try again. If the issue persist, check your internet connection or restart the application.\n Error: ";
                string errorMessage = ex.Message;
                Exception exception = ex;
                while (ex.InnerException != null)
                {
                    errorMessage += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                rstrErrMsg += errorMessage;
                CLogger.GetInstance().WriteErrorLog(
                    string.Format(" {0} {1}  {2}", errorMessage, exception.StackTrace, DateTime.Now));
                return false;
            }
            return bTaskResult;
        }      
    }
}

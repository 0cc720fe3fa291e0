/*
 * Uploads folders and files from a migration job into Amazon S3 buckets, with retries and waits
 * for the network to return. CreateDirectory and CreateFile are the entry points, and each
 * connects the shared S3 client on its first call. CreateFile sends files under 50 MiB through
 * UploadSmallFile as one timed upload. Larger files go through UploadLargeFile, which reads 50 MiB
 * parts and runs UploadChunk for each on its own task, limited by a semaphore. Each chunk records
 * its outcome in a shared dictionary, and the upload is then either completed or aborted. Because
 * that dictionary is cleared at the start of every large upload, each instance can carry only one
 * large upload at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CloudInterfaces;
using S3Implementation;
using System.Threading;
using Amazon.S3;
using Amazon.S3.Model;
using System.Threading.Tasks;
using Amazon.S3.Transfer;
using ReadWriteXml;
using System.Runtime.CompilerServices;
using System.Net.NetworkInformation;

namespace DestinationImplementation
{
    /// <summary>
    /// Holds one S3 connection and the multipart bookkeeping, so its methods depend on instance
    /// state rather than being independent helpers.
    /// </summary>
    public class CAWSDestinationImplementation : ICloudDestinationImplementation
    {
        /// <summary>
        /// Set once in the constructor and used on every lazy connect.
        /// </summary>
        CS3Credential m_s3Credential;
        /// <summary>
        /// Every method reaches S3 through this single connection, including the parallel chunk
        /// uploads.
        /// </summary>
        CS3Connection m_S3Connection = new CS3Connection();
        /// <summary>
        /// Becomes true after the first successful Connect, so later calls reuse the client. A
        /// failed connect leaves it false, so the next call tries again.
        /// </summary>
        private bool bIsClientCreated = false;
        /// <summary>
        /// Static, so error-log writes from every instance and every chunk task are serialized on
        /// one lock.
        /// </summary>
        private static object lockErrorLogFile = new object();
        /// <summary>
        /// Maps part number to (succeeded, response). Each entry is null from the moment its part
        /// is queued until UploadChunk records an outcome. UploadLargeFile treats any entry still
        /// null, or marked false, as a failed upload.
        /// </summary>
        private volatile Dictionary<int, Tuple<bool, UploadPartResponse>> lReaponseResults = new Dictionary<int, Tuple<bool, UploadPartResponse>>();
        /// <summary>
        /// The initial count of 4 caps concurrent chunk uploads at four. UploadLargeFile takes a
        /// slot before starting each chunk task, and UploadChunk returns it in its finally block.
        /// </summary>
        private Semaphore m_SemaphoreForFileUpload = new Semaphore(4, 8);

        /// <summary>
        /// The cast throws InvalidCastException for any credential that is not a CS3Credential, so
        /// this class works only with S3 credentials.
        /// </summary>
        public CAWSDestinationImplementation(ICloudCredential cloudCredential)
        {
            m_s3Credential = (CS3Credential)cloudCredential;
        }

        /// <summary>
        /// Creates a folder marker in S3 by putting an empty object whose key ends in '/'. It
        /// returns destcloudObject on success and null otherwise, and it sets strErrmsg only when
        /// the connect fails or all five attempts fail.
        /// </summary>
        public ICloudObject CreateDirectory(ref String strPath, ICloudObject destcloudObject, ICloudObject sourceObject, CMigrationFilter cFilterInfo, ref String strErrmsg, String strProjectGuid, String strJobGuid, String strSessionId, CancellationTokenSource cancellationTokenSource)
        {
            ICloudObject cloudObject = null;
            try
            {
                // Lazy connect; on failure the method returns before touching S3, and the Connect
                // error is included in strErrmsg.
                if (!bIsClientCreated)
                {
                    if (m_S3Connection.Connect(m_s3Credential, ref strErrmsg, 10))
                    {
                        bIsClientCreated = true;
                    }
                    else
                    {
                        strErrmsg = "Error while creating Amazon S3 client to Create Directory Or Folder" + "\nError : " + strErrmsg;
                        return null;
                    }
                }

                // Drops everything up to the first ':' and then up to the first '/', leaving the
                // key inside the bucket. For "S3:bucket/a/b" this gives "bucket/a/b", then "a/b".
                // When a character is missing, IndexOf returns -1, so the +1 makes Substring start
                // at 0 and keep the whole string.
                String strPrefix = strPath;
                strPrefix = strPrefix.Substring(strPrefix.IndexOf(':') + 1);
                strPrefix = strPrefix.Substring(strPrefix.IndexOf('/') + 1);

                // The trailing '/' makes S3 consoles list the empty object as a folder; "a/b"
                // becomes key "a/b/".
                strPrefix = strPrefix + "/";

                // A "Bucket" object names the bucket directly. Any other object must be a
                // CS3Object, or the cast throws and the outer catch logs it and returns null.
                String bucketName = "";
                if (destcloudObject.GetTypeString() == "Bucket")
                {
                    bucketName = destcloudObject.GetName();
                }
                else
                {
                    bucketName = ((CS3Object)(destcloudObject)).GetBucketName();
                }

                // RetryCount counts attempts from 1, and each failure raises it and sleeps 5
                // seconds. The loop therefore makes at most five attempts, leaving RetryCount at 6
                // after the fifth failure.
                int RetryCount = 1;
                bool bRetry = false;
                do
                {
                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }                    
                    try
                    {
                        // Blocking on Result turns a failed request into an AggregateException,
                        // which the catch below handles like any other error.
                        var PutFolderRequestResult = m_S3Connection.GetAWSConnection().PutObjectAsync(new PutObjectRequest()
                        {
                            BucketName = bucketName,
                            Key = strPrefix
                        }, default(CancellationToken)).Result;

                        // A null result with no exception leaves bRetry unchanged, so the loop
                        // ends unless an earlier attempt had already failed.
                        if (PutFolderRequestResult != null)
                        {
                            return destcloudObject;
                        }
                    }
                    catch (Exception ex)
                    {
                        // If the network is down, the job is marked PausedNoInternet and this
                        // thread polls once per second until the network returns or the job is
                        // cancelled. It then waits a further 5 seconds before going back to
                        // Running.
                        if (!NetworkInterface.GetIsNetworkAvailable())
                        {
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, strSessionId);
                            CReadWriteJobStatus m_readWriteJobStatus = new CReadWriteJobStatus();
                            m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (!cancellationTokenSource.IsCancellationRequested)
                            {
                                Thread.Sleep(1000);
                                if (NetworkInterface.GetIsNetworkAvailable())
                                {
                                    WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, strSessionId);
                                    Thread.Sleep(5000);
                                    break;
                                }
                            }
                            m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                        }
                        else
                            WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
                        WriteErrorLog(new Exception("Error while Creating folder at Path " + bucketName + "/" + strPrefix + " in Retry Count " + RetryCount), strProjectGuid, strJobGuid, strSessionId);
                        bRetry = true;
                        RetryCount++;
                        System.Threading.Thread.Sleep(5000);
                    }
                }
                while (RetryCount <= 5 && bRetry);

                // Only five failed attempts reach 6. A cancelled loop stops earlier, so it returns
                // null with strErrmsg left unchanged.
                if (RetryCount == 6)
                {
                    strErrmsg = "Error while creating folder at Path " + bucketName + "/" + strPrefix + " in all Retries";
                }

            }
            catch (Exception ex)
            {
                // Errors outside the retry loop, such as a bad cast or a null destcloudObject, are
                // logged only, and the method returns null.
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
            // cloudObject is never assigned, so every path other than the successful put returns
            // null.
            return cloudObject;
        }

        /// <summary>
        /// Uploads one local file to the key derived from strPath. It returns a new, empty
        /// CS3Object on success and null on failure. Files below 52428800 bytes use a single
        /// retried upload; anything at or above that size, including exactly 50 MiB, goes to the
        /// multipart path.
        /// </summary>
        public ICloudObject CreateFile(string strPath, ICloudObject cloudObject, string strFileSourcePath, CMigrationFilter cFilterInfo, ref String strErrmsg, String strProjectGuid, String strJobGuid, String strSessionId, ref bool bIsPaused, System.Threading.CancellationTokenSource cancellationTokenSource)
        {
            FileStream fs = null;
            ICloudObject FileObject = null;
            bool bFlag = false;
            try
            {
                if (!bIsClientCreated)
                {
                    if (m_S3Connection.Connect(m_s3Credential, ref strErrmsg, 10))
                    {
                        bIsClientCreated = true;
                    }
                    else
                    {
                        strErrmsg = "Error while creating Amazon S3 client to Create file" + "\nError : " + strErrmsg;
                        return null;
                    }
                }

                // Derived from strPath the same way as in CreateDirectory but without the trailing
                // '/'. For example, "S3:bucket/a/f.txt" gives "a/f.txt".
                String strKey = strPath;

                strKey = strKey.Substring(strKey.IndexOf(':') + 1);
                strKey = strKey.Substring(strKey.IndexOf('/') + 1);

                // FileShare.ReadWrite lets the source be opened while another process still has it
                // open for writing.
                fs = new FileStream(strFileSourcePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);  // strFileSourcePath: full path of the file
                long fileSize = fs.Length;

                // For example, a 10 MiB file (10485760 bytes) takes this branch, while a 50 MiB
                // file (52428800 bytes) does not.
                if (fileSize < 50 * 1024 * 1024)    //52428800
                {
                    int RetryCount = 1;
                    bool bRetry = false;
                    do
                    {
                        if (cancellationTokenSource.IsCancellationRequested)
                        {
                            break;
                        }

                        // The same FileStream is passed in on every retry and is rewound to the
                        // start before each attempt.
                        fs.Position = 0;
                        // Convert.ToInt32 throws FormatException for a non-numeric session id,
                        // which the catch logs before returning null.
                        bool bSuccess = this.UploadSmallFile(cloudObject, strKey, fs, cancellationTokenSource, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId), cFilterInfo);
                        if (bSuccess)
                            return new CS3Object();
                        else
                        {
                            if (!NetworkInterface.GetIsNetworkAvailable())
                            {
                                WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, strSessionId);
                                CReadWriteJobStatus m_readWriteJobStatus = new CReadWriteJobStatus();
                                m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                                while (!cancellationTokenSource.IsCancellationRequested)
                                {
                                    Thread.Sleep(1000);
                                    if (NetworkInterface.GetIsNetworkAvailable())
                                    {
                                        WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, strSessionId);
                                        Thread.Sleep(5000);
                                        break;
                                    }
                                }
                                m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            }
                            // Recomputed on each failure only for the log message; UploadSmallFile
                            // finds the bucket name again by itself.
                            String strBucketName = "";
                            if (cloudObject.GetTypeString() == "Bucket")
                            {
                                strBucketName = cloudObject.GetName();
                            }
                            else
                            {
                                strBucketName = ((CS3Object)(cloudObject)).GetBucketName();
                            }

                            WriteErrorLog(new Exception(string.Format("Error while Uploading file to Path {0}/{1} in retry count {2}", strBucketName, strKey, RetryCount)), strProjectGuid, strJobGuid, strSessionId);

                            RetryCount++;
                            bRetry = true;
                            System.Threading.Thread.Sleep(5000);
                        }
                    }
                    while (RetryCount <= 5 && bRetry);

                    // A cancelled loop exits with RetryCount below 6, so strErrmsg stays unset and
                    // the method returns null.
                    if (RetryCount == 6)
                    {
                        String strBucketName = "";
                        if (cloudObject.GetTypeString() == "Bucket")
                        {
                            strBucketName = cloudObject.GetName();
                        }
                        else
                        {
                            strBucketName = ((CS3Object)(cloudObject)).GetBucketName();
                        }
                        strErrmsg = "Error while Uploading file in all Retries at path " + strBucketName + "/" + strKey + " ";
                    }
                }
                else
                {
                    // bFlag records that fs is already closed, so the finally block does not close
                    // it a second time. UploadLargeFile opens its own stream.
                    bFlag = true;
                    fs.Close(); // Closing file since it is not going to be used
                    // A false result falls through to return FileObject, which is null;
                    // UploadLargeFile may already have filled strErrmsg or changed bIsPaused
                    // through the refs.
                    if (this.UploadLargeFile((CS3Object)cloudObject, strKey, fileSize, cancellationTokenSource, strFileSourcePath, strProjectGuid, strJobGuid, strSessionId, strPath, ref strErrmsg, ref bIsPaused))
                        return new CS3Object();
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
                return null;
            }
            finally
            {
                // Closes the stream on every small-file path, including exceptions and the early
                // return after a failed connect, where fs is still null.
                if (!bFlag && fs != null)
                    fs.Close();
            }

            return FileObject;
        }

        /// <summary>
        /// Runs a multipart upload: initiate, then upload 50 MiB parts in parallel, then complete.
        /// Any part that failed or never finished causes an abort. It returns true only when
        /// CompleteMultipartUpload answers OK.
        /// </summary>
        private bool UploadLargeFile(CS3Object cS3Object, string strKey, long fileSize, CancellationTokenSource cancellationTokenSource, String strFileSourcePath, String strProjectGuid, String strJobGuid, String strSessionId, String strDestinationPath, ref String strErrmsg, ref bool bIsPaused)
        {
            try
            {
                // Clearing the shared results here is why two large uploads on the same instance
                // cannot overlap.
                lReaponseResults.Clear();
                String strBucketName = "";
                if (cS3Object.GetTypeString() == "Bucket")
                {
                    strBucketName = cS3Object.GetName();
                }
                else
                {
                    strBucketName = cS3Object.GetBucketName();                    
                }

                InitiateMultipartUploadRequest initRequestVar = new InitiateMultipartUploadRequest
                {
                    BucketName = strBucketName,
                    Key = strKey
                };

                // An exception here, such as a network failure, goes to the outer catch, so no
                // upload id exists to abort.
                InitiateMultipartUploadResponse initResponse = m_S3Connection.GetAWSConnection().InitiateMultipartUploadAsync(initRequestVar, cancellationTokenSource.Token).Result;

                // The first part always spans 0 to 52428800. That is valid because only files of
                // at least that size reach this method.
                long rangeStart = 0;
                int rangeFinal = 52428800;
                long rangeEnd = rangeFinal; // Assuming chunk size of 50 MB

                int partNumber = 1;

                using (FileStream fileStream = new FileStream(strFileSourcePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var tasksList = new List<Task>();

                    do
                    {
                        // Before each part is queued, the method waits here while the job is
                        // paused and stops queuing on cancellation. Its path argument is the
                        // destination's parent folder, so strDestinationPath must contain '/'.
                        // Otherwise Substring(0, -1) throws, and the outer catch returns false.
                        if (!CheckCancellationAndPauseStatus(cancellationTokenSource, strDestinationPath.Substring(0, strDestinationPath.LastIndexOf('/')), strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId), ref bIsPaused, ref strErrmsg))
                            break;

                        // A fresh copy for each iteration, so each lambda captures its own part
                        // number rather than the shared counter.
                        int partNumberTemp = partNumber++;

                        // Each part is read into its own buffer. Reading happens before the
                        // semaphore wait, so up to four uploading buffers plus one waiting buffer
                        // can be in memory at once.
                        int size = (int)(rangeEnd - rangeStart);
                        Byte[] bytes = new byte[size];
                        fileStream.Read(bytes, 0, size);

                        // Copied so each task captures this part's range, because rangeStart and
                        // rangeEnd change on the next iteration.
                        long endoffset = rangeEnd;
                        long startoffset = rangeStart;

                        // The placeholder is added before the task starts, so a part that never
                        // records an outcome still appears as null in the final check.
                        lock (lReaponseResults)
                        {
                            lReaponseResults.Add(partNumberTemp, null);
                        }

                        // Blocks the reading thread once four chunks are uploading. It resumes
                        // when UploadChunk's finally block releases a slot.
                        m_SemaphoreForFileUpload.WaitOne();
                        tasksList.Add(Task.Run(() => UploadChunk(bytes, cS3Object, strKey, partNumberTemp, initResponse, cancellationTokenSource, strProjectGuid, strJobGuid, strSessionId, endoffset, startoffset, strDestinationPath, fileSize)));

                        // For a 120 MiB file (125829120 bytes), parts cover 0–52428800 and
                        // 52428800–104857600. The last part is 104857600–125829120, 20971520
                        // bytes, and then rangeEnd equals fileSize.
                        if (rangeEnd == fileSize)
                            break;

                        // Each next part is the full 50 MiB unless fewer bytes remain, in which
                        // case it ends exactly at fileSize.
                        rangeStart = rangeEnd;
                        if (fileSize - rangeEnd < rangeFinal)
                            rangeEnd = rangeEnd + (fileSize - rangeEnd);
                        else
                            rangeEnd = rangeEnd + rangeFinal;
                    }
                    while (rangeEnd <= fileSize);

                    // Waits for every queued part, including those still retrying, before the
                    // results are read.
                    var task = Task.WhenAll(tasksList);
                    task.Wait();
                }

                // Cancellation that stopped the loop while rangeEnd was still short of fileSize
                // returns here, and no abort is sent for the initiated upload.
                if (rangeEnd < fileSize)
                    return false;

                List<UploadPartResponse> uploadResponses = new List<UploadPartResponse>();
                // Every queued part must have recorded true. A null means the part was never
                // recorded, for example because UploadChunk stopped on cancellation, and false
                // means all five attempts failed.
                foreach (var result in lReaponseResults.Values)
                {
                    if (result == null)
                    {
                        // The result is false whether or not the abort succeeds; the abort's own
                        // retries and logging are all that differ.
                        if (!AbortMultiPartRequest(strBucketName, strKey, initResponse.UploadId, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId), cancellationTokenSource))
                            return false;

                        return false;
                    }
                    else if (!result.Item1)
                    {
                        if (!AbortMultiPartRequest(strBucketName, strKey, initResponse.UploadId, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId), cancellationTokenSource))
                            return false;

                        return false;
                    }
                    else
                    {
                        uploadResponses.Add(result.Item2);
                    }
                }

                CompleteMultipartUploadRequest completeRequest = new CompleteMultipartUploadRequest
                {
                    BucketName = strBucketName,
                    Key = strKey,
                    UploadId = initResponse.UploadId
                };
                // Builds the part list from the recorded responses, each of which carries its part
                // number and ETag.
                completeRequest.AddPartETags(uploadResponses);

                CompleteMultipartUploadResponse completeUploadResponse = null;
                int RetryCount = 1;
                bool bRetry = false;
                // Up to five commit attempts, counted like the other retry loops. A non-OK status
                // and an exception are both retried after a 5-second sleep.
                do 
                {                    
                    try
                    {
                        completeUploadResponse = m_S3Connection.GetAWSConnection().CompleteMultipartUploadAsync(completeRequest, cancellationTokenSource.Token).Result;
                        // Only HTTP 200 counts as a committed upload and returns true at once.
                        if (completeUploadResponse.HttpStatusCode != System.Net.HttpStatusCode.OK)
                        {
                            if (!NetworkInterface.GetIsNetworkAvailable())
                            {
                                WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, strSessionId);
                                CReadWriteJobStatus m_readWriteJobStatus = new CReadWriteJobStatus();
                                m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                                while (!cancellationTokenSource.IsCancellationRequested)
                                {
                                    Thread.Sleep(1000);
                                    if (NetworkInterface.GetIsNetworkAvailable())
                                    {
                                        WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, strSessionId);
                                        Thread.Sleep(5000);
                                        break;
                                    }
                                }
                                m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            }

                            WriteErrorLog(new Exception(string.Format("Error while Commiting Multipart Request to Upload file in Retry Count {0}", RetryCount)), strProjectGuid, strJobGuid, strSessionId);
                            RetryCount++;
                            bRetry = true;
                            System.Threading.Thread.Sleep(5000);
                        }
                        else
                            return true;
                    }
                    catch (Exception ex)
                    {
                        /////Check Internet is available or not
                        if (!NetworkInterface.GetIsNetworkAvailable())
                        {
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, strSessionId);
                            CReadWriteJobStatus m_readWriteJobStatus = new CReadWriteJobStatus();
                            m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (!cancellationTokenSource.IsCancellationRequested)
                            {
                                Thread.Sleep(1000);
                                if (NetworkInterface.GetIsNetworkAvailable())
                                {
                                    WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, strSessionId);
                                    Thread.Sleep(5000);
                                    break;
                                }
                            }
                            m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                        }

                        // The network wait above does not log the original exception, so it is
                        // logged here for both the offline and the online case.
                        WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);

                        RetryCount++;
                        bRetry = true;
                        System.Threading.Thread.Sleep(5000);
                        continue;
                    }
                }
                while (RetryCount <= 5 && bRetry);

                // After five failed commits the upload is aborted. Both outcomes of the abort then
                // reach the final return false.
                if (RetryCount == 6)
                {
                    WriteErrorLog(new Exception("Error while Committing Multipart Request to Upload file " + strBucketName + "/" + strKey + " in All Retries"), strProjectGuid, strJobGuid, strSessionId);

                    if (!AbortMultiPartRequest(strBucketName, strKey, initResponse.UploadId, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId), cancellationTokenSource))
                        return false;
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Uploads one part with up to five attempts, then records success or failure in
        /// lReaponseResults under that part's number. It returns nothing, so the dictionary entry
        /// is its only result.
        /// </summary>
        private void UploadChunk(byte[] bytes, CS3Object cS3Object, string strKey, int partNumber, InitiateMultipartUploadResponse initiateMultipartUploadResponse, CancellationTokenSource cancellationTokenSource, String strProjectGuid, String strJobGuid, String strSessionId, long endoffset, long startoffset, String strDestinationPath, long fileSize)
        {
            try
            {
                String strBucketName = "";
                if (cS3Object.GetTypeString() == "Bucket")
                {
                    strBucketName = cS3Object.GetName();
                }
                else
                {
                    strBucketName = cS3Object.GetBucketName();
                }
                // The same MemoryStream goes into every retry of this part and is rewound to
                // the start before each attempt.
                MemoryStream stream = new MemoryStream(bytes);
                // The same request object is reused on every attempt; only the stream position is
                // reset.
                UploadPartRequest uploadRequest = new UploadPartRequest
                {
                    BucketName = strBucketName,
                    Key = strKey,
                    UploadId = initiateMultipartUploadResponse.UploadId,
                    PartNumber = partNumber,
                    InputStream = stream
                };

                // If cancellation comes before a success, the loop breaks and the entry stays
                // null. The final check in UploadLargeFile then treats that part as failed.
                int RetryCount = 1;
                bool bRetry = false;
                do
                {
                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }

                    try
                    {
                        stream.Position = 0;
                        UploadPartResponse result = m_S3Connection.GetAWSConnection().UploadPartAsync(uploadRequest, cancellationTokenSource.Token).Result;
                        // On success, progress for the destination path grows by this part's size,
                        // endoffset - startoffset. For a full part that is 52428800, before the
                        // result is stored under the lock.
                        if (result.HttpStatusCode == System.Net.HttpStatusCode.OK)
                        {
                            CReadWriteCurrentProcessingDetails m_readWriteCurr = new CReadWriteCurrentProcessingDetails();
                            m_readWriteCurr.UpdateFileDetail(strDestinationPath, "0", (endoffset - startoffset).ToString(), strProjectGuid, strJobGuid, true);
                            lock (lReaponseResults)
                            {
                                lReaponseResults[partNumber] = new Tuple<bool, UploadPartResponse>(true, result);
                            }
                            break;
                        }
                        else
                        {
                            /////Check Internet is available or not
                            if (!NetworkInterface.GetIsNetworkAvailable())
                            {
                                WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, strSessionId);
                                CReadWriteJobStatus m_readWriteJobStatus = new CReadWriteJobStatus();
                                m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                                while (!cancellationTokenSource.IsCancellationRequested)
                                {
                                    Thread.Sleep(1000);
                                    if (NetworkInterface.GetIsNetworkAvailable())
                                    {
                                        WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, strSessionId);
                                        Thread.Sleep(5000);
                                        break;
                                    }
                                }
                                m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            }
                            // For a non-OK response, this logs the byte range and attempt number
                            // and then retries after 5 seconds.
                            String strErrorMsg = string.Format("Error while Uploading Part from {0} to {1} of ", startoffset, endoffset) + string.Format("File {0}/{1} In Retry Count {2}" , cS3Object.GetBucketName(), strKey, RetryCount);
                            WriteErrorLog(new Exception(strErrorMsg), strProjectGuid, strJobGuid, strSessionId);
                            bRetry = true;
                            RetryCount++;
                            System.Threading.Thread.Sleep(5000);
                        }
                    }
                    catch (Exception ex)
                    {
                        /////Check Internet is available or not
                        if (!NetworkInterface.GetIsNetworkAvailable())
                        {
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, strSessionId);
                            CReadWriteJobStatus m_readWriteJobStatus = new CReadWriteJobStatus();
                            m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (!cancellationTokenSource.IsCancellationRequested)
                            {
                                Thread.Sleep(1000);
                                if (NetworkInterface.GetIsNetworkAvailable())
                                {
                                    WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, strSessionId);
                                    Thread.Sleep(5000);
                                    break;
                                }
                            }
                            m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                            bRetry = true;
                            RetryCount++;
                            System.Threading.Thread.Sleep(5000);
                            continue;
                        }

                        // Joins the messages of the whole exception chain, which puts the real
                        // cause inside an AggregateException from Result into the log.
                        String strErrorMsg = ex.Message;
                        while (ex.InnerException != null)
                        {
                            strErrorMsg += ex.InnerException.Message;
                            ex = ex.InnerException;
                        }
                        String strCustomError = string.Format("Error while Uploading Part from {0} to {1} of ", startoffset, endoffset) + string.Format("File {0}/{1} In Retry Count {2}\n", cS3Object.GetBucketName(), strKey, RetryCount) + "Error :" + strErrorMsg;
                        Exception ecustomException = new Exception(strCustomError);

                        WriteErrorLog(ecustomException, strProjectGuid, strJobGuid, strSessionId);
                        bRetry = true;
                        RetryCount++;
                        System.Threading.Thread.Sleep(5000);
                    }
                }
                while (bRetry && RetryCount <= 5);
                // Reaching 6 means five failed attempts, recorded as false. A break for
                // cancellation leaves the entry null instead.
                if (RetryCount > 5)
                {
                    String strCustomError = string.Format("Error while Uploading Part from {0} to {1} of ", startoffset, endoffset) + "File " + cS3Object.GetBucketName() + "/" + strKey + " In All Retries";
                    Exception ecustomException = new Exception(strCustomError);

                    WriteErrorLog(ecustomException, strProjectGuid, strJobGuid, strSessionId);
                    lock (lReaponseResults)
                    {
                        lReaponseResults[partNumber] = new Tuple<bool, UploadPartResponse>(false, null);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
            finally
            {
                // Runs on every path, including exceptions, so every WaitOne in UploadLargeFile is
                // matched by exactly one Release.
                m_SemaphoreForFileUpload.Release();
            }
        }

        /// <summary>
        /// Logs an exception through CLogger. The caller-info parameters are filled in by the
        /// compiler with the calling file, member and line unless a caller passes them.
        /// </summary>
        internal static void WriteErrorLog(Exception exception, String strProjectGuid, String strJobGuid, String strSessionId,
                               [CallerFilePath] string file = "",
                            [CallerMemberName] string member = "",
                            [CallerLineNumber] int line = 0)
        {
            try
            {
                // Appends each inner message straight after the outer one with no separator. For
                // example, an outer "A" wrapping "B" gives "AB".
                String strErrorMessage = exception.Message;
                Exception outerException = exception;
                while ((exception.InnerException) != null)
                {
                    strErrorMessage += exception.InnerException.Message;
                    exception = exception.InnerException;
                }

                // Exceptions created here with new Exception and never thrown have a null
                // StackTrace, so for them only the word "StackTrace" is appended.
                strErrorMessage = strErrorMessage + "StackTrace" + outerException.StackTrace;

                // The lock is static, so concurrent chunk tasks from any instance never write
                // through the logger at the same time.
                lock (lockErrorLogFile)
                {
                    CLogger Logger = CLogger.GetInstance();
                    Logger.WriteErrorLogForDestination(strErrorMessage, strProjectGuid, strJobGuid, strSessionId, file, member, line);
                }
            }
            catch (Exception ex)
            {
                // If logging itself throws, the failure is written to the trace output instead.
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Gives false only when cancellation has been requested, setting strErrmsg to "Aborted By
        /// User". Pausing is handled by blocking inside this method, and the result is true even
        /// after a logged exception.
        /// </summary>
        internal static bool CheckCancellationAndPauseStatus(CancellationTokenSource cancellationTokenSource, String strDestinationPath, String strProjectGuid, String strJobGuid, int sessionId, ref bool bIsPaused, ref String strErrmsg)
        {
            try
            {
                if (cancellationTokenSource.IsCancellationRequested)
                {
                    strErrmsg = "Aborted By User";
                    return false;
                }
                // bIsPaused is a ref parameter, so the loop below re-reads the caller's variable
                // and sees the change when another thread resumes the job.
                if (bIsPaused)
                {
                    CReadWriteBackupSummary m_ReadWriteBackupSummary = new CReadWriteBackupSummary();
                    // The folder and session are shown as "Paused" for as long as this thread is
                    // blocked.
                    m_ReadWriteBackupSummary.UpdateFolderStatus(strDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Paused", "");
                    CReadWriteJobHistory m_ReadWriteJobHistory = new CReadWriteJobHistory();
                    m_ReadWriteJobHistory.UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Paused");
                    // Polls every 2 seconds until the pause is lifted or the job is cancelled.
                    while (bIsPaused && !cancellationTokenSource.IsCancellationRequested)
                    {
                        Thread.Sleep(2000);
                    }
                    // Statuses are restored only on resume. Cancellation during the pause still
                    // leads to return true, and the chunk's own cancellation check stops the
                    // queued part.
                    if (!cancellationTokenSource.IsCancellationRequested)
                    {
                        m_ReadWriteJobHistory.UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Running");
                        m_ReadWriteBackupSummary.UpdateFolderStatus(strDestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Processing", "");
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            return true;
        }

        /// <summary>
        /// Uploads a stream as one object with TransferUtility, bounded by the filter's timeout. It
        /// returns true only when the upload task ran to completion, and false on timeout,
        /// cancellation or error.
        /// </summary>
        private bool UploadSmallFile(ICloudObject cloudObject, String strFilePath, FileStream fileStream, System.Threading.CancellationTokenSource cancellationTokenSource, String strProjectGuid, String strJobGuid, int sessionId, CMigrationFilter cFilterInfo)
        {
            try
            {
                // Built on every call around the shared connection.
                TransferUtility fileTransferUtility = new TransferUtility(m_S3Connection.GetAWSConnection());
                String bucketName = "";
                if (cloudObject.GetTypeString() == "Bucket")
                {
                    bucketName = cloudObject.GetName();
                }
                else
                {
                    bucketName = ((CS3Object)(cloudObject)).GetBucketName();
                }

                // AutoCloseStream = false keeps the caller's FileStream open, so CreateFile can
                // rewind it for the next attempt and close it itself.
                TransferUtilityUploadRequest request = new TransferUtilityUploadRequest()
                {
                    BucketName = bucketName,
                    Key = strFilePath,  
                    InputStream = fileStream,
                    AutoCloseStream = false
                };

                // The linked source lets a timeout cancel only this upload. The caller's
                // cancellation still reaches it, but cancelling here does not cancel the caller's
                // source.
                using (CancellationTokenSource timeoutTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationTokenSource.Token))
                {
                    Task task = fileTransferUtility.UploadAsync(request, timeoutTokenSource.Token);
                    // The timeout is in minutes, so GetTimeOut() returning 2 gives a 120000 ms wait.
                    // Only a task that has finished counts as success, and a task still running when
                    // the time runs out is cancelled and counts as a failure.
                    var bSuccess = task.Wait(cFilterInfo.GetTimeOut() * 60 * 1000);
                    if (!bSuccess)
                    {
                        // After cancelling, the task is awaited and its AggregateException
                        // swallowed, so the upload has stopped before the token source is disposed
                        // and the stream reused.
                        timeoutTokenSource.Cancel();
                        try
                        {
                            task.Wait();
                        }
                        catch (AggregateException)
                        {
                        }
                    }

                    // A timed-out, cancelled or faulted task is not RanToCompletion, so it falls
                    // through to return false.
                    if (task.Status == TaskStatus.RanToCompletion)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
                return false;
            }
            return false;
        }

        /// <summary>
        /// Aborts a multipart upload so its stored parts are discarded. It returns true once an
        /// abort call succeeds and false after five failed attempts.
        /// </summary>
        private bool AbortMultiPartRequest(String strBucketName, String strKey, String strUploadId, String strProjectGuid, String strJobGuid, int sessionId, CancellationTokenSource cancellationTokenSource)
        {
            try
            {
                int RetryCount = 1;
                bool bRetry = false;
                do
                {
                    try
                    {
                        // Uses the synchronous SDK call, so any failure shows up directly as an
                        // exception in this catch.
                        AbortMultipartUploadResponse response = m_S3Connection.GetAWSConnection().AbortMultipartUpload(strBucketName, strKey, strUploadId);
                        bRetry = false;
                    }
                    catch (Exception ex)
                    {
                        /////Check Internet is available or not
                        if (!NetworkInterface.GetIsNetworkAvailable())
                        {
                            WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, sessionId.ToString());
                            CReadWriteJobStatus m_readWriteJobStatus = new CReadWriteJobStatus();
                            m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                            while (!cancellationTokenSource.IsCancellationRequested)
                            {
                                Thread.Sleep(1000);
                                if (NetworkInterface.GetIsNetworkAvailable())
                                {
                                    WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, sessionId.ToString());
                                    Thread.Sleep(5000);
                                    break;
                                }
                            }
                            m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                        }
                        else
                            WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());

                        // Unlike the other retry loops, this one has no 5-second sleep, so an
                        // online failure is retried at once. Only the offline wait adds delay.
                        RetryCount++;
                        bRetry = true;
                        continue;

                    }

                }
                while (RetryCount <= 5 && bRetry);

                // RetryCount reaches 6 only after the fifth failure. An earlier success leaves
                // bRetry false and ends the loop sooner.
                if (RetryCount == 6)
                {
                    String strErrorMsg = "Error while Aborting Multipart Request to Upload file in All Retries";
                    Exception ecustomException = new Exception(strErrorMsg);
                    WriteErrorLog(ecustomException, strProjectGuid, strJobGuid, sessionId.ToString());
                    return false;
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, sessionId.ToString());
                return false;
            }
            // Reached after any successful abort attempt.
            return true;
        }
    }
}

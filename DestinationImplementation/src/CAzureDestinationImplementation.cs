/*
 * Writes backup files to Azure Blob storage. CreateDirectory only makes sure the container exists,
 * and CreateFile reduces the path to a blob name and uploads the file whole or in blocks. Every
 * request takes its bearer token from GetToken, which shares one connection per credential across
 * all instances through a static dictionary under a lock. Each network step gets up to five
 * attempts five seconds apart, and a failure may block in WaitForInternetOrLog until the network
 * returns. The request timeout is set only by the filter-based GetToken that both public methods
 * call first, so they must come before any upload step.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AzureBlobImplementation;
using CloudInterfaces;
using ReadWriteXml;
using static DestinationImplementation.CAWSDestinationImplementation;

namespace DestinationImplementation
{
    /// <summary>
    /// Uploads to an Azure Blob container: the container and storage account come from the
    /// destination object, the blob name from the path after its first segment (as the AWS class
    /// takes the key). Files below one block go up with Put Blob, larger ones in blocks, 4 at a time,
    /// committed with Put Block List.
    /// </summary>
    public class CAzureDestinationImplementation : ICloudDestinationImplementation
    {
        // A new instance is made per file: one connection per sign-in host and credential keeps the blob token until it expires.
        private static Dictionary<string, CAzureBlobConnection> m_dictConnections = new Dictionary<string, CAzureBlobConnection>();
        /// <summary>
        /// 4 × 1024 × 1024 = 4,194,304 bytes. A file of exactly this size takes the block path with
        /// a single block.
        /// </summary>
        private const int m_nBlockSize = 4 * 1024 * 1024;
        CAzureBlobCredential m_AzureBlobCredential;
        /// <summary>
        /// Milliseconds, derived from the filter's minutes: a filter value of 5 gives 300,000.
        /// </summary>
        private int m_nTimeOut;
        /// <summary>
        /// Holds one success flag per block id for the large upload in progress. All block tasks
        /// share it, and it is cleared at the start of each large upload.
        /// </summary>
        private ConcurrentDictionary<string, bool> lResponseResults = new ConcurrentDictionary<string, bool>();
        /// <summary>
        /// An initial count of 4 caps block tasks at four at once. Each WaitOne in UploadLargeFile
        /// is matched by the Release in UploadChunk's finally.
        /// </summary>
        private Semaphore m_SemaphoreForFileUpload = new Semaphore(4, 8);

        public CAzureDestinationImplementation(ICloudCredential cloudCredential)
        {
            // The cast throws InvalidCastException if the credential is of another type.
            m_AzureBlobCredential = (CAzureBlobCredential)cloudCredential;
        }

        public ICloudObject CreateDirectory(ref String strPath, ICloudObject destcloudObject, ICloudObject sourceObject, CMigrationFilter cFilterInfo, ref String strErrmsg, String strProjectGuid, String strJobGuid, String strSessionId, CancellationTokenSource cancellationTokenSource)
        {
            try
            {
                // Besides the token, this call sets m_nTimeOut for the request below.
                string strToken = GetToken(cFilterInfo, "Create Directory Or Folder", ref strErrmsg);
                if (strToken == null)
                    return null;
                CAzureBlobObject cAzureBlobObject = (CAzureBlobObject)destcloudObject;
                // Blob folders are only name prefixes, so a folder needs no request of its own; the
                // container is created if it is missing.
                int RetryCount = 1;
                do
                {
                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }
                    try
                    {
                        // Creates the container named by the destination object. strPath is never
                        // sent and appears only in the log and error text.
                        CAzureBlobService.Send("PUT", CAzureBlobService.GetBlobUrl(cAzureBlobObject.GetStorageAccountName(), cAzureBlobObject.GetContainerName(), null, "restype=container"), strToken, null, 0, -1, false, m_nTimeOut).Close();
                        return destcloudObject;
                    }
                    catch (WebException ex) when (ex.Response != null && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.Conflict)
                    {
                        return destcloudObject;
                    }
                    catch (Exception ex)
                    {
                        WaitForInternetOrLog(ex, strProjectGuid, strJobGuid, strSessionId, cancellationTokenSource);
                        WriteErrorLog(new Exception("Error while Creating folder at Path " + cAzureBlobObject.GetContainerName() + "/" + strPath + " in Retry Count " + RetryCount), strProjectGuid, strJobGuid, strSessionId);
                        RetryCount++;
                        Thread.Sleep(5000);
                    }
                }
                while (RetryCount <= 5);
                // RetryCount reaches 6 only after five failed attempts. A cancel breaks out
                // earlier, leaving strErrmsg unset while null is still returned.
                if (RetryCount == 6)
                {
                    strErrmsg = "Error while creating folder at Path " + cAzureBlobObject.GetContainerName() + "/" + strPath + " in all Retries";
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
            return null;
        }

        public ICloudObject CreateFile(string strPath, ICloudObject cloudObject, string strFileSourcePath, CMigrationFilter cFilterInfo, ref String strErrmsg, String strProjectGuid, String strJobGuid, String strSessionId, ref bool bIsPaused, CancellationTokenSource cancellationTokenSource)
        {
            try
            {
                string strToken = GetToken(cFilterInfo, "Create file", ref strErrmsg);
                if (strToken == null)
                    return null;
                String strBlobName = strPath;
                // Drops everything up to the first ':' and then up to the next '/', so
                // "c:box/a/b.txt" becomes "box/a/b.txt" and then "a/b.txt". Without a ':', IndexOf
                // gives -1 and the first step keeps the whole string.
                strBlobName = strBlobName.Substring(strBlobName.IndexOf(':') + 1);
                strBlobName = strBlobName.Substring(strBlobName.IndexOf('/') + 1);
                CAzureBlobObject cAzureBlobObject = (CAzureBlobObject)cloudObject;
                long fileSize = new FileInfo(strFileSourcePath).Length;

                // Files below 4,194,304 bytes, empty ones included, go up in one request; all
                // others go up in blocks.
                if (fileSize < m_nBlockSize)
                {
                    int RetryCount = 1;
                    do
                    {
                        if (cancellationTokenSource.IsCancellationRequested)
                        {
                            break;
                        }
                        if (UploadSmallFile(cAzureBlobObject, strBlobName, strFileSourcePath, strToken, strProjectGuid, strJobGuid, strSessionId))
                        {
                            // Progress is recorded once, with the file's full size.
                            new CReadWriteCurrentProcessingDetails().UpdateFileDetail(strPath, "0", fileSize.ToString(), strProjectGuid, strJobGuid, true);
                            // Success returns a new empty object; every failure path returns null.
                            return new CAzureBlobObject();
                        }
                        // Passes no exception, because UploadSmallFile has already logged it; this
                        // step only waits for the network when it is down.
                        WaitForInternetOrLog(null, strProjectGuid, strJobGuid, strSessionId, cancellationTokenSource);
                        WriteErrorLog(new Exception(string.Format("Error while Uploading file to Path {0}/{1} in retry count {2}", cAzureBlobObject.GetContainerName(), strBlobName, RetryCount)), strProjectGuid, strJobGuid, strSessionId);
                        RetryCount++;
                        Thread.Sleep(5000);
                    }
                    while (RetryCount <= 5);

                    if (RetryCount == 6)
                    {
                        strErrmsg = "Error while Uploading file in all Retries at path " + cAzureBlobObject.GetContainerName() + "/" + strBlobName + " ";
                    }
                }
                else if (UploadLargeFile(cAzureBlobObject, strBlobName, fileSize, cancellationTokenSource, strFileSourcePath, strProjectGuid, strJobGuid, strSessionId, strPath, ref strErrmsg, ref bIsPaused))
                {
                    return new CAzureBlobObject();
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
            return null;
        }

        private bool UploadSmallFile(CAzureBlobObject cAzureBlobObject, String strBlobName, String strFileSourcePath, String strToken, String strProjectGuid, String strJobGuid, String strSessionId)
        {
            try
            {
                // The whole file is read into memory, which is bounded by the block size on this
                // path.
                CAzureBlobService.Send("PUT", CAzureBlobService.GetBlobUrl(cAzureBlobObject.GetStorageAccountName(), cAzureBlobObject.GetContainerName(), strBlobName, null), strToken, File.ReadAllBytes(strFileSourcePath), 0, -1, true, m_nTimeOut).Close();
                return true;
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
            return false;
        }

        /// <summary>
        /// Reads the file in blocks; each block is uploaded by its own task, at most four at once
        /// (the semaphore), and the block list is committed only when every block is in.
        /// </summary>
        private bool UploadLargeFile(CAzureBlobObject cAzureBlobObject, string strBlobName, long fileSize, CancellationTokenSource cancellationTokenSource, String strFileSourcePath, String strProjectGuid, String strJobGuid, String strSessionId, String strDestinationPath, ref String strErrmsg, ref bool bIsPaused)
        {
            try
            {
                // Removes the flags left by a previous large upload on this instance.
                lResponseResults.Clear();
                List<string> lstBlockIds = new List<string>();
                long rangeStart = 0;
                using (FileStream fileStream = new FileStream(strFileSourcePath, FileMode.Open, FileAccess.Read))
                {
                    var tasksList = new List<Task>();
                    // Blocks are read one after another on the calling thread; only the sends run
                    // in parallel.
                    for (; rangeStart < fileSize; rangeStart += m_nBlockSize)
                    {
                        // The check receives the destination's parent folder, the text before the
                        // last '/'. A false result stops reading, which leaves rangeStart below
                        // fileSize.
                        if (!CheckCancellationAndPauseStatus(cancellationTokenSource, strDestinationPath.Substring(0, strDestinationPath.LastIndexOf('/')), strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId), ref bIsPaused, ref strErrmsg))
                            break;
                        // Every block is 4 MiB except the last: a 10 MiB file gives blocks of 4, 4
                        // and 2 MiB.
                        int size = (int)Math.Min(m_nBlockSize, fileSize - rangeStart);
                        Byte[] bytes = new byte[size];
                        fileStream.Read(bytes, 0, size);
                        // Block ids of one blob must all have the same length.
                        string strBlockId = Convert.ToBase64String(Encoding.UTF8.GetBytes(lstBlockIds.Count.ToString("d6")));
                        // The list keeps file order, and the commit below uses that order to
                        // rebuild the blob.
                        lstBlockIds.Add(strBlockId);
                        // The flag starts false, so a block whose task never succeeds keeps the
                        // upload from committing.
                        lResponseResults[strBlockId] = false;
                        // Blocks here while four sends are in flight. Because a block is read
                        // before this wait, about five blocks can be in memory at once.
                        m_SemaphoreForFileUpload.WaitOne();
                        // bytes and strBlockId are declared inside the loop body, so each task
                        // captures its own block and id.
                        tasksList.Add(Task.Run(() => UploadChunk(bytes, cAzureBlobObject, strBlobName, strBlockId, cancellationTokenSource, strProjectGuid, strJobGuid, strSessionId, strDestinationPath)));
                    }
                    // Waits for every task that was started, even after an early stop, before the
                    // flags are read.
                    Task.WaitAll(tasksList.ToArray());
                }
                // Nothing is committed if reading stopped early or any block failed all its
                // attempts.
                if (rangeStart < fileSize || lResponseResults.Values.Contains(false))
                    return false;

                // The block list names each id as Latest, in upload order.
                byte[] blockList = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><BlockList>" + string.Concat(lstBlockIds.Select(strId => "<Latest>" + strId + "</Latest>")) + "</BlockList>");
                int RetryCount = 1;
                do
                {
                    try
                    {
                        // A token is fetched on each attempt, so a token that expired during a
                        // long upload is replaced.
                        CAzureBlobService.Send("PUT", CAzureBlobService.GetBlobUrl(cAzureBlobObject.GetStorageAccountName(), cAzureBlobObject.GetContainerName(), strBlobName, "comp=blocklist"), GetToken(ref strErrmsg), blockList, 0, -1, false, m_nTimeOut).Close();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        WaitForInternetOrLog(ex, strProjectGuid, strJobGuid, strSessionId, cancellationTokenSource);
                        WriteErrorLog(new Exception(string.Format("Error while Commiting Block List to Upload file in Retry Count {0}", RetryCount)), strProjectGuid, strJobGuid, strSessionId);
                        RetryCount++;
                        Thread.Sleep(5000);
                    }
                }
                while (RetryCount <= 5 && !cancellationTokenSource.IsCancellationRequested);
                // Reached after five failed commit attempts, or earlier on a cancel.
                WriteErrorLog(new Exception("Error while Committing Block List to Upload file " + cAzureBlobObject.GetContainerName() + "/" + strBlobName + " in All Retries"), strProjectGuid, strJobGuid, strSessionId);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, strProjectGuid, strJobGuid, strSessionId);
            }
            return false;
        }

        private void UploadChunk(byte[] bytes, CAzureBlobObject cAzureBlobObject, string strBlobName, string strBlockId, CancellationTokenSource cancellationTokenSource, String strProjectGuid, String strJobGuid, String strSessionId, String strDestinationPath)
        {
            try
            {
                // Up to five attempts, ending early on cancel; after the last failure the flag
                // stays false.
                for (int RetryCount = 1; RetryCount <= 5 && !cancellationTokenSource.IsCancellationRequested; RetryCount++)
                {
                    try
                    {
                        string strErrmsg = "";
                        // The id is URL-escaped because Base64 text can contain '+', '/' and '='.
                        CAzureBlobService.Send("PUT", CAzureBlobService.GetBlobUrl(cAzureBlobObject.GetStorageAccountName(), cAzureBlobObject.GetContainerName(), strBlobName, "comp=block&blockid=" + Uri.EscapeDataString(strBlockId)), GetToken(ref strErrmsg), bytes, 0, -1, false, m_nTimeOut).Close();
                        // Progress grows by each block's length as that block succeeds, so blocks
                        // can be counted out of order.
                        new CReadWriteCurrentProcessingDetails().UpdateFileDetail(strDestinationPath, "0", bytes.Length.ToString(), strProjectGuid, strJobGuid, true);
                        lResponseResults[strBlockId] = true;
                        break;
                    }
                    catch (Exception ex)
                    {
                        WaitForInternetOrLog(ex, strProjectGuid, strJobGuid, strSessionId, cancellationTokenSource);
                        WriteErrorLog(new Exception(string.Format("Error while Uploading Block {0} of File {1}/{2} In Retry Count {3}", strBlockId, cAzureBlobObject.GetContainerName(), strBlobName, RetryCount)), strProjectGuid, strJobGuid, strSessionId);
                        Thread.Sleep(5000);
                    }
                }
            }
            finally
            {
                // The slot is freed on success, failure or cancel alike, so the reading loop never
                // waits forever.
                m_SemaphoreForFileUpload.Release();
            }
        }

        private string GetToken(CMigrationFilter cFilterInfo, string strFor, ref string strErrmsg)
        {
            // Converts minutes to milliseconds; every later request on this instance uses the
            // result.
            m_nTimeOut = cFilterInfo.GetTimeOut() * 60 * 1000;
            string strToken = GetToken(ref strErrmsg);
            if (strToken == null)
                strErrmsg = "Error while getting Azure Blob token to " + strFor + "\nError : " + strErrmsg;
            return strToken;
        }

        private string GetToken(ref string strErrmsg)
        {
            // The lock on the static dictionary serialises lookups and token fetches across all
            // instances and block tasks, including GetTokenForBlob.
            lock (m_dictConnections)
            {
                // The key joins the login host, tenant, client id and secret, so each distinct
                // credential gets one connection for the life of the process.
                string strKey = CAzureBlobService.GetLoginHostUrl() + "|" + m_AzureBlobCredential.GetTenantId() + "|" + m_AzureBlobCredential.GetClientId() + "|" + m_AzureBlobCredential.GetClientSecret();
                CAzureBlobConnection cAzureBlobConnection;
                if (!m_dictConnections.TryGetValue(strKey, out cAzureBlobConnection))
                {
                    // Connect keeps the credential for the blob token even when it returns false
                    // (a destination credential is not marked for storage accounts).
                    string strConnectErrMsg = "";
                    cAzureBlobConnection = new CAzureBlobConnection();
                    cAzureBlobConnection.Connect(m_AzureBlobCredential, ref strConnectErrMsg, 10);
                    m_dictConnections[strKey] = cAzureBlobConnection;
                }
                return cAzureBlobConnection.GetTokenForBlob(ref strErrmsg);
            }
        }

        /// <summary>
        /// With the network down the job is marked NoInternet until it returns (or the job is
        /// cancelled), then Running again, as the AWS class does; otherwise the error is logged.
        /// </summary>
        private void WaitForInternetOrLog(Exception exception, String strProjectGuid, String strJobGuid, String strSessionId, CancellationTokenSource cancellationTokenSource)
        {
            // Only a missing network triggers the wait; any other failure is just logged.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                WriteErrorLog(new Exception("No Internet"), strProjectGuid, strJobGuid, strSessionId);
                CReadWriteJobStatus m_readWriteJobStatus = new CReadWriteJobStatus();
                m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, strProjectGuid, strJobGuid);
                // Polls once a second until the network is back or the job is cancelled.
                while (!cancellationTokenSource.IsCancellationRequested)
                {
                    Thread.Sleep(1000);
                    if (NetworkInterface.GetIsNetworkAvailable())
                    {
                        WriteErrorLog(new Exception("Internet Avilable"), strProjectGuid, strJobGuid, strSessionId);
                        // Waits five more seconds after the network is reported back before
                        // retrying.
                        Thread.Sleep(5000);
                        break;
                    }
                }
                // Running is written even when the wait ended because the job was cancelled.
                m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
            }
            else if (exception != null)
            {
                // A null exception, as passed from the small-file path, logs nothing here.
                WriteErrorLog(exception, strProjectGuid, strJobGuid, strSessionId);
            }
        }
    }
}
